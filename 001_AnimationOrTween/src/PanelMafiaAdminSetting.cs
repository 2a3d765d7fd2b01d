/*
 * Shows one of two button sets: SetMode only stores the mode, and SetDisp then activates
 * buttonSetA when it is 2 and buttonSetB for any other value.
 */
using UnityEngine;

public class PanelMafiaAdminSetting : MonoBehaviour {
	
	public GameObject buttonSetA;
	public GameObject buttonSetB;
	int mode;

	// メッセージ通知オブジェクト
	public GameObject SendMessageObj;
	// メッセージ
	public string OnPanelCloseFunc;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetMode( int amode ){
		mode = amode;
	}

	public void SetDisp(){
		if (mode == 2) {
			buttonSetA.SetActiveRecursively( true );
			buttonSetB.SetActiveRecursively( false );
		} else {
			buttonSetA.SetActiveRecursively( false );
			buttonSetB.SetActiveRecursively( true );
		}


	}

	private void OnPanelClose()
	{
	}
}
