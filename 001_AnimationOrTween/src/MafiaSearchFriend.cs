/*
 * Runs a friend-search dialog as a per-frame step machine. Step 1 copies the default text into the
 * input once. An OnSearchFriendChange message starts a search, and step 11 polls the DB_MafiaState
 * download. It then reports success or an empty result to the MafiaStateMain object by message.
 * Each frame the search button is enabled only while the input holds text.
 */
using UnityEngine;

public class MafiaSearchFriend : MonoBehaviour {
	public DB_MafiaState dbMafiaState;
	private GameObject gobjMafiaStateMain;
	
	public UILabel labelName;			//入力する名前
	public UILabel defaultText;			//名前が入っていない時に入っている文字（空文字推奨）
	public UIInput textArea;			//実際に書く部分
	public GameObject btnA;				//検索ボタン
	
	int step;
	//------------------------------------------------------------------------
	private void Start() {
		dbMafiaState=GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
		gobjMafiaStateMain=GameObject.Find("MafiaStateMain");
		// Starting at 1 makes the first Update push the default text into the input field, then
		// idle at 0.
		step = 1;
	}
	//------------------------------------------------------------------------
	public void Init() {
	}
	//------------------------------------------------------------------------
	private void Update () {
		// This runs before the step switch on every frame, so the button follows the text even
		// while a search is pending.
		UpdateButtonStat();
		
		switch(step) {
		case 0:			
			break;
		case 1:	
			textArea.UpdateDefaultText(defaultText.text);
			step = 0;
			break;
			
		case 10:		//検索
			dbMafiaState.FriendSearch(labelName.text);
			step = 11;
			break;
		case 11:		//結果取得待ち&成否判定
			if(dbMafiaState.IsDownloadFinish() == true) {
				// A finished download with searchNum 0 counts as no match. Any other count is
				// reported as success.
				if(dbMafiaState.searchNum == 0) {
					if(gobjMafiaStateMain != null) {
						gobjMafiaStateMain.SendMessage("OnSearchFriendChangeError");
					}
					Debug.Log("データが見つかりませんでした");
				}
				else {
					if(gobjMafiaStateMain != null) {
						gobjMafiaStateMain.SendMessage("OnSearchFriendChange");
					}
				}
				step = 0;
			}
			break;
		}
	}
	//------------------------------------------------------------------------
	//検索ボタンの有効無効を切り替える
	//------------------------------------------------------------------------
	private void UpdateButtonStat() {
		MenuUIButtonColor buttonColor=btnA.GetComponent<MenuUIButtonColor>();
		BoxCollider boxCollider= btnA.GetComponent<BoxCollider>();
		//文字が入力されていないとボタンを無効に
		if( textArea.text == string.Empty ) {	
			buttonColor.deny = true;
			boxCollider.enabled = false;			
		}
		//文字が入力されているとボタンを有効に
		else if( textArea.text != string.Empty ) {	
			if(buttonColor.deny == true) {
				buttonColor.deny = false;
			}
			if(boxCollider.enabled == false) {
				boxCollider.enabled = true;
			}
		}
	}
	//------------------------------------------------------------------------
	private void OnSearchFriendChange(){
		step = 10;
	}
}
