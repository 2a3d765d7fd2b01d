/*
 * Gates the submit button of a text entry window on whether any text has been entered. Start greys
 * the button and sets step 1, so the first Update copies defaultText into the input's default text
 * once. After that, Update only refreshes the button each frame.
 */
using UnityEngine;

public class MafiaWritingWindow : MonoBehaviour {

	public DB_MafiaState dbMafiaState;

	private GameObject gobjMafiaStateMain;	// マフィアステートメイン本体
	public UILabel


 labelName;
	public UILabel defaultText;
	public UIInput	textArea;

	public GameObject	btnA;
	public bool isSubmit= true;

	private int step;

	// Use this for initialization
	void Start () {
		dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
		gobjMafiaStateMain = GameObject.Find("MafiaStateMain");
		CommonButtonCopier cbCopier = btnA.gameObject.GetComponent<CommonButtonCopier>();
		cbCopier.SetColor( false );
		step = 1;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateButtonStat();
		switch( step )
		{
		case 0:
			break;

		case 1:
			textArea.UpdateDefaultText(defaultText.text);
			step = 0;
						break;

			
		case 10:
			break;
		case 11:
			break;

		}
	}

	private void UpdateButtonStat()
	{
		CommonButtonCopier cbCopier = btnA.gameObject.GetComponent<CommonButtonCopier>();
		MenuUIButtonColor buttonColor = btnA.GetComponent<MenuUIButtonColor>();

		if( textArea.text == string.Empty ) {
			buttonColor.deny = true;
			// isSubmit remembers the colour last applied, so SetColor runs only when the text
			// changes between empty and non-empty, not every frame.
			if(isSubmit){
				cbCopier.SetColor( false );
				isSubmit = false; 
			}
		} else if(  textArea.text != string.Empty ) {
			if( buttonColor.deny ) {
				buttonColor.deny = false;
			}
			if(!isSubmit){
				cbCopier.SetColor( true );
				isSubmit = true; 
			}
		}
	}

	/// <summary>
	/// Forces the denied, greyed state regardless of the current text.
	/// </summary>
	private void InitSubmitBtn()
	{
		CommonButtonCopier cbCopier = btnA.gameObject.GetComponent<CommonButtonCopier>();
		MenuUIButtonColor buttonColor = btnA.GetComponent<MenuUIButtonColor>();
		buttonColor.deny = true;
		cbCopier.SetColor( false );
		isSubmit = false;
	}

	private void OnSearchFriendChange () {
		step = 10;
	}
}
