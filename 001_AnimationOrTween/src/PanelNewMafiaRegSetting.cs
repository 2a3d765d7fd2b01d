/*
 * Runs creation of a new mafia as a step machine driven by dialogs. Start2 records the successor
 * boss and opens the name dialog, and OnRegister takes the name so that step 10 asks DB_MafiaState
 * to make it. If the server reports membership of another mafia, the code secedes, hands the boss
 * role to the recorded member when asked, and tries Make again. Step 50 finally notifies
 * SendMessageObj.
 */
using UnityEngine;

public class PanelNewMafiaRegSetting : MonoBehaviour {

	public DB_MafiaState dbMafiaState;
	public DialogInOut	dioNewMafia;
	public DialogInOut	dioNewMafiaOK;
	public DialogInOut	dioNewMafiaNameFailure;
	public DialogInOut	dioNewMafiaNameNgWord;

	// メッセージ通知オブジェクト
	public GameObject SendMessageObj;
	// メッセージ受信関数
	public string OnRegisterSendMessageFunc;

	// マフィア名文字
	public UILabel stringInputMafiaName;
	public UILabel stringOKNewMafiaName;
	public UIInput	textArea;
	public GameObject	btnA;
	
	string newMafiaName;

	string bossSecessionShiftMember;

	private int step;

	// Use this for initialization
	void Start () {
		dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
		step = 1;
	}

	void Init () {
		textArea.UpdateDefaultText(stringInputMafiaName.text );
		UpdateButtonStat();
		step = 1;
	}

	// Update is called once per frame
	void Update () {
		switch (step) {
		case 0:
			break;
		case 1:
			textArea.UpdateDefaultText(stringInputMafiaName.text );
			step = 0;
			break;

		case 10:
			dbMafiaState.Make(newMafiaName);
			step = 11;
			Debug.Log("step="+step);
			break;
		case 11:
			if (dbMafiaState.IsUploadFinish () == true) {
				dioNewMafiaOK.OutStart ();

				// Codes 13 and 12 open an error dialog and drop to step 0, and 10 goes to
				// secession. Every other code, including 1, shows the success dialog, and only 1
				// also counts the mission.
				if( dbMafiaState.m_retMake == 13 ){			// NGワードエラー
					dioNewMafiaNameNgWord.InStart();
				}else if( dbMafiaState.m_retMake == 12 ){	// 社名が既に使われている
					dioNewMafiaNameFailure.InStart();
				}else if( dbMafiaState.m_retMake == 10 ){	// すでに他のマフィアに所属している
					step = 20;
					Debug.Log("step="+step);
					break;
				}else{
					if( dbMafiaState.m_retMake == 1 ){
						MissionClearCounter mc = MissionClearCounter.GetInstance();
						if( mc ){
							mc.ClearCheck_JoinMafia();
						}
					}

					step = 0;
					dioNewMafiaOK.InStart ();
					Debug.Log("step="+step);
					break;
				}
				
				step = 0;
			}
			break;

		case 20:
			dbMafiaState.Secession();
			step = 21;
			Debug.Log("step="+step);
			break;
		case 21:
			if (dbMafiaState.IsUploadFinish () == true) {
				if (dbMafiaState.m_retSecession == 11) {
					Debug.Log(bossSecessionShiftMember);
					dbMafiaState.BossSecession(bossSecessionShiftMember);
					step = 22;
					Debug.Log("step="+step);
					break;
				}else{
					// Any other secession result returns to step 10, so Make is called again with
					// the same name.
					step = 10;
					Debug.Log("step="+step);
				}
			}
			break;

		case 22:
			if (dbMafiaState.IsUploadFinish () == true) {
				// Only a BossSecession result of 1 retries Make; any other result goes straight to
				// step 50.
				if( dbMafiaState.m_retBossSecession!=1 ){
					step = 50;
					Debug.Log("step="+step);
				}else{
					step = 10;
					Debug.Log("step="+step);
				}
			}
			break;

		case 50:
			// The register-only flag is consumed here: while it is set, OnCloseBtn is sent instead
			// of the configured message name.
			if( MafiaStateStartEnd.isMafiaRegisterOnly )
			{
				MafiaStateStartEnd.isMafiaRegisterOnly = false;
				// 専用設定の場合
				if( SendMessageObj != null ){
					SendMessageObj.SendMessage( "OnCloseBtn" );
				}
			}
			else 
			{
				if( SendMessageObj != null && ( OnRegisterSendMessageFunc!=null && OnRegisterSendMessageFunc!=string.Empty ) ){
					SendMessageObj.SendMessage( OnRegisterSendMessageFunc );
				}
			}
			step = 0;
			if( SendMessageObj != null ){
				SendMessageObj.SendMessage("InitTelop");
			}
			Debug.Log("step="+step);
			break;
		default:
			break;
		}
	}

	private void UpdateButtonStat()
	{
		MenuUIButtonColor buttonColor = btnA.GetComponent<MenuUIButtonColor>();
		BoxCollider boxCollider = btnA.GetComponent<BoxCollider>();

		// When GetValidString's result differs from the input text, it replaces that text and the
		// NG word dialog is shown at once; empty text disables the button's collider.
		string tempstr = NGUICommon.GetValidString(textArea);
		if( textArea.text != tempstr ) {
			textArea.text = tempstr;
			dioNewMafiaNameNgWord.InFast();
		}
		if (string.IsNullOrEmpty (tempstr)) {
			buttonColor.deny = true;
			boxCollider.enabled = false;
		} else {
			if (buttonColor.deny) {
				buttonColor.deny = false;
			}
			if( boxCollider.enabled == false ){
				boxCollider.enabled = true;
			}
		}
	}

	public void OnSubmit() {
		Debug.Log("Onsubmit");
	}
	
	public void Start2(int NextBossID){
		// A negative index means no successor and stores an empty string; for example, 2 stores
		// myMafiaMember[2].m_UserID.
		if (NextBossID >= 0) {
			bossSecessionShiftMember = dbMafiaState.myMafiaMember [NextBossID].m_UserID;
		} else {
			bossSecessionShiftMember = string.Empty;
		}

		dioNewMafia.InStart( );
	}

	// OKが押された時の挙動
	private void OnRegister()
	{
		dioNewMafia.OutStart();

		// The name is read from the stringInputMafiaName label, not from textArea.
		newMafiaName = NGUICommon.GetValidString(stringInputMafiaName);
		stringOKNewMafiaName.text = newMafiaName;

		step = 10;
	}

	// 結果のOKが押された時の挙動
	private void OnRegisterOK()
	{
		print(newMafiaName);
		dioNewMafiaOK.OutStart();
		// Step 50 runs on the next frame, after the result dialog has started closing.
		step = 50;
	}

	// 結果のキャンセルが押された時の挙動
	private void OnRegisterCancel()
	{
		dioNewMafia.InStart( );
		dioNewMafiaOK.OutStart();
	}

	// 結果の失敗のOKが押された時の挙動
	private void OnRegisterFailureOK()
	{
		dioNewMafia.InStart();
		dioNewMafiaNameFailure.OutStart();
	}

	// 結果のNGOKが押された時の挙動
	private void OnRegisterNgWordOK()
	{
		dioNewMafia.InStart();
		dioNewMafiaNameNgWord.OutStart();
	}

}
