/*
 * Lets the player rename their own organization through a text input and a confirm button. Start
 * only sets step to 1, so the first Update fills the input with the current name and sets the
 * button state. OnChange sets step 10, which uploads the validated text through dbMafiaState. Step
 * 11 then polls until the upload finishes and branches on m_retMake.
 */
using UnityEngine;

public class MafiaAdminChgName : MonoBehaviour {
	public	DB_MafiaState			dbMafiaState = null;
	
	GameObject	gobjMafiaStateMain = null;
	public UIInput		textArea;
	public GameObject	btnA;
	string				nowLavelName;
	public DialogInOut			dioCommentNgWord = null;
	
	int							step = 0;
	
	// Use this for initialization
	void Start () {
		dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
		gobjMafiaStateMain = GameObject.Find("MafiaStateMain");
		// Init runs from the next Update rather than here, once the field references above have
		// been looked up.
		step = 1;
	}
	
	public void Init() {
		textArea.label.text = dbMafiaState.myMafia.m_Name;
		// This comparison name comes from GameResData, not from the label, and UpdateButtonStat
		// tests the input against it.
		nowLavelName = GameResData.mafiaData.mafiaName;
		UpdateButtonStat();
	}
	
	void Update () {
		switch (step) {
        default:
        case  0:
			break;
		case  1:
			Init();
			textArea.UpdateDefaultText(textArea.label.text);
			step = 0;
			break;
		case 10:
			// The upload is asynchronous, so step 11 polls IsUploadFinish every frame until it
			// completes.
			dbMafiaState.Edit(NGUICommon.GetValidString(textArea), null);
			step = 11;
			break;
		case 11:
			if (dbMafiaState.IsUploadFinish()) {
				// A result of 13 shows the NG-word dialog, and 12 reports a failure to
				// MafiaStateMain. Every other value counts as success.
				if (dbMafiaState.m_retMake == 13) {
					dioCommentNgWord.InFast();
					step = 0;
					break;
				} else if (dbMafiaState.m_retMake == 12) {
					// エラー
					if (gobjMafiaStateMain) {
						gobjMafiaStateMain.SendMessage("OnMafiaNameChangeFailure");
					}
					Debug.Log("名前がまずい");
				} else {
					// On success, the new name goes to both the cached organization and
					// GameResData, so the two stay the same.
					dbMafiaState.myMafia.m_Name = NGUICommon.GetValidString(textArea);
					GameResData.mafiaData.mafiaName = dbMafiaState.myMafia.m_Name;
					if (gobjMafiaStateMain) {
						gobjMafiaStateMain.SendMessage("OnMafiaNameChange");
					}
				}
				step = 0;
			}
			break;
		}
	}
	
	void UpdateButtonStat() {
		MenuUIButtonColor menuButton = btnA.GetComponent<MenuUIButtonColor>();
		BoxCollider boxCollider = btnA.GetComponent<BoxCollider>();
		string nowStr = NGUICommon.GetValidString(textArea);
		// If GetValidString changed the text, the input is overwritten with the validated string
		// and the NG-word dialog is shown.
		if (textArea.text != nowStr) {
			textArea.text = nowStr;
			dioCommentNgWord.InFast();
		}
		// The button is enabled only for a non-empty name that differs from the current one.
		// Retyping the same name leaves it denied.
		if (!string.IsNullOrEmpty(nowStr) && nowLavelName != nowStr) {
			if (menuButton.deny) {
				menuButton.deny = false;
			}
			if (!boxCollider.enabled) {
				boxCollider.enabled = true;
			}
		} else {
			menuButton.deny = true;
			boxCollider.enabled = false;
		}
	}
	
	void OnChange(){
		step = 10;
	}
}
