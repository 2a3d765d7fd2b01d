/*
 * Lets the user switch the mafia's join permission between two modes and saves the choice. Init
 * maps the stored m_joinPermission to a button index with ModeToBtn, and SetDisp moves the
 * matching text and on/off buttons into view. OnOK starts the step machine, which waits for
 * DB_MafiaState to report the upload finished. It then writes the mapped value back and sends
 * OnAcceptionTypeOK to the main screen.
 */
using UnityEngine;

public class PanelAcceptionTypeSetting : MonoBehaviour {

	public GameObject buttonA;	// 許可ボタン
	public GameObject buttonB;	// 申請ボタン
	public GameObject buttonAOff;
	public GameObject buttonBOff;

	public GameObject textA;	// 許可テキスト
	public GameObject textB;	// 申請テキスト

	public DB_MafiaState dbMafiaState;

	private GameObject gobjMafiaStateMain;	// マフィアステートメイン本体

	int step;
	int type;

	// Use this for initialization
	void Start () {
		step = 0;
		dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
		gobjMafiaStateMain = GameObject.Find("MafiaStateMain");
	}
	
	// Update is called once per frame
	void Update () {
		switch (step) {
		case 0:
			break;

		case 10:
			step = 11;
			break;
		
		case 11:
			if (dbMafiaState.IsUploadFinish () == true) {
				dbMafiaState.myMafia.m_joinPermission = BtnToMode (type);
				if(gobjMafiaStateMain){
					gobjMafiaStateMain.SendMessage ("OnAcceptionTypeOK");
				}
				step = 0;
			}
			break;
		}
	}

	public void SetType( int atype ){
		type = atype;
		SetDisp();
	}

	public void SetDisp(){
		Vector3 	pos;
		pos = new Vector3();
		// Hides by moving objects off-screen, not by deactivating them: type 0 shows textA,
		// buttonAOff and buttonB, and any other type shows textB, buttonA and buttonBOff.
		if (type == 0) {
			
			pos = textA.transform.localPosition;
			pos.x = 0.0f;
			textA.transform.localPosition = pos;
			pos = textB.transform.localPosition;
			pos.x = -1000.0f;
			textB.transform.localPosition = pos;

			buttonA.transform.localPosition = new Vector3 (-10000.0f, 0.0f, 0.0f);
			buttonAOff.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
			buttonB.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
			buttonBOff.transform.localPosition = new Vector3 (-10000.0f, 0.0f, 0.0f);
		} else {
			pos = textA.transform.localPosition;
			pos.x = -1000.0f;
			textA.transform.localPosition = pos;
			pos = textB.transform.localPosition;
			pos.x = 0.0f;
			textB.transform.localPosition = pos;
			
			buttonA.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
			buttonAOff.transform.localPosition = new Vector3 (-10000.0f, 0.0f, 0.0f);
			buttonB.transform.localPosition = new Vector3 (-10000.0f, 0.0f, 0.0f);
			buttonBOff.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		}
	}
	
	private void OnOK()
	{
		step = 10;
	}

	public void Init()
	{
		SetType( ModeToBtn( dbMafiaState.myMafia.m_joinPermission ) );
	}

	/// <summary>
	/// Both mappings swap 0 and 1 and treat any non-zero value as 1: join permission 0 shows type
	/// 1, and saving type 1 stores 0.
	/// </summary>
	private int BtnToMode( int btn ){
		int ret;
		if (btn == 0) {
			ret = 1;
		} else {
			ret = 0;
		}
		return ret;
	}

	private int ModeToBtn( int mode ){
		int ret;
		if (mode == 0) {
			ret = 1;
		} else {
			ret = 0;
		}
		return ret;
	}
}
