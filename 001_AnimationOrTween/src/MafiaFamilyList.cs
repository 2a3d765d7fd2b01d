/*
 * Shows the player's own family as one instantiated row per member and runs member management
 * through a step machine in Update. Handlers set indexMember, indexPost, postsetmode or fametype
 * and then jump to a step. Those steps call a DB_MafiaState request and poll IsUploadFinish or
 * IsDownloadFinish before reloading with MyMafia and rebuilding the rows with CreatePanel. Start
 * needs a "MafiaState" object that carries DB_MafiaState, DB_MafiaLeague and
 * MafiaFamilyInfoDownloadSub.
 */
using UnityEngine;
using System;

public class MafiaFamilyList : MonoBehaviour
{
	public DB_MafiaState dbMafiaState;
	public MafiaFamilyInfoDownloadSub dbMafiaSub;
	public DB_MafiaLeague dbMafiaLeague;
	public GameObject goMemberTemplate;
	public GameObject goPanelsRool;
	public UILabel labelFamilyName;
	public DialogInOut dioBossFameUP;
	public DialogInOut dioBossPraise;
	public DialogInOut dioRemovePost;
	public DialogInOut dioChgPost;
	public DialogInOut dioBossDropOut;
	public MafiaFamilyOne panelChgBossOK;
	private InOutPanelUnion iop_me;
	
	public InOutPanelUnion iop_MainBoard;
	
	private MafiaInfos mafiaInfos;
	
	int indexMember;			/// 任命対象
	int indexPost;				/// 新しい役職
	/// <summary>
	/// Starts at -1 and only a dialog handler changes it; 1 sends OnRemovePostOK to step 10
	/// (assign) and 0 sends it to step 20 (cancel).
	/// </summary>
	int postsetmode;			/// 任命　or 任命解除
	/// <summary>
	/// Passed to BossFame; 0 and 1 pick the Great and Good texts, and any other value picks Normal.
	/// </summary>
	int fametype;
	private int step;
	/// <summary>
	/// Blocks repeated OK presses. Update clears it on every frame spent in step 0, so it only
	/// holds while a request is running.
	/// </summary>
	private bool isPush;
	
	/// <summary>
	/// In ListMode.WITHDRAWAL (1) the boss row is skipped, other rows get type 3 when the viewer is
	/// boss, and ranks are hidden.
	/// </summary>
	public int viewMode;
	public static class ListMode { public const int NORMAL = 0; public const int WITHDRAWAL = 1; }
	public UILabel labelFameUpText;
	public UILabel labelFameUpPoint;
	public UILabel labelFameUpPointText;
	public UIScrollBar scbA;
	public GameObject box;
	public Dialog dialog;
	
	// Use this for initialization
	void Start()
	{
		iop_me = GetComponent<InOutPanelUnion>();
		dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
		dbMafiaLeague = GameObject.Find("MafiaState").GetComponent<DB_MafiaLeague>();
		dbMafiaSub = GameObject.Find("MafiaState").GetComponent<MafiaFamilyInfoDownloadSub>();
		postsetmode = -1;
	}

	// Update is called once per frame
	void Update()
	{
		switch(step) {
		case 0:
			if(iop_MainBoard == null){
				GameObject a = GameObject.Find("MafiaMainBoard(Clone)");
				iop_MainBoard = a.GetComponent<InOutPanelUnion>();
			}
			isPush = false;
			break;

		case 1:
			mafiaInfos = GameObject.Find("MafiaInfos").GetComponent<MafiaInfos>();
			dbMafiaState.BossIsEvaluate();
			step ++;
			break;
		case 2: // ---- 勢力データを読み込む
			if(dbMafiaState.IsDownloadFinish()) {
				CreatePanel();
				step ++;
			}
			break;
		// Steps 3 and 4 each set the scroll value, so it is applied on two frames in a row before
		// step 5.
		case 3:
		case 4:
			scbA.scrollValue = 0.001f;
			step ++;
			break;
		case 5:
			// Step 5 holds until this panel's own InOutPanelUnion reaches step 20.
			if(iop_me.GetStep() == 20) {	// 登場済み
				GameObject.Find("MafiaStateMain").SendMessage("OnTelop");
				step = 0;
			}
			break;
		case 10:
			dbMafiaState.AssignPost(dbMafiaState.myMafiaPosts[indexPost].m_ID,dbMafiaState.myMafiaMember[indexMember].m_UserID);
			step = 21;
			break;
		case 20:
			dbMafiaState.CancelPost(dbMafiaState.myMafiaMember[indexMember].m_UserID);
			step = 21;
			break;
		// Step 21 is shared by assign, cancel and OnRemoveEndOK: after the upload it reloads the
		// family, and step 22 closes the dialog and rebuilds.
		case 21:
			if(dbMafiaState.IsUploadFinish()) {
				dbMafiaState.MyMafia();
				step = 22;
			}
			break;
		case 22:
			if(dbMafiaState.IsDownloadFinish()) {
				dioRemovePost.OutStart();
				CreatePanel();
				step = 0;
			}
			break;
			
		case 30:
			dbMafiaState.BossFame(fametype);
			step = 31;
			break;
		case 31:
			if(dbMafiaState.IsUploadFinish()) {
				dioBossFameUP.InStart();
				if (fametype == 0) {
					labelFameUpText.text = Localize.GetString("MN_BossEvaluationEndGreat");
				}
				else if (fametype == 1) {
					labelFameUpText.text = Localize.GetString("MN_BossEvaluationEndGood");
				}
				else {
					labelFameUpText.text = Localize.GetString("MN_BossEvaluationEndNormal");
				}
				dioBossPraise.OutStart();
				// Going back to step 1 runs BossIsEvaluate again, so the boss row's buttons
				// reflect the new evaluation.
				step = 1;
			}
			break;
			
			
		case 41:
			dbMafiaState.Exclude(dbMafiaState.myMafiaMember[indexMember].m_UserID);
			// Rows are cleared at once; they are rebuilt in step 52 after the reload.
			DeletePanel();
			step ++;
			break;
		case 42:
			if(dbMafiaState.IsUploadFinish()) {
				// On a result other than 1 the dialog closes at once; on 1 it switches to setting
				// 3 and stays open. Both paths reload and go to step 52.
				if(dbMafiaState.m_retExclude != 1) {
					dbMafiaState.MyMafia();
					dioRemovePost.OutFast();
					step = 52;
				}
				else {
					dioRemovePost.GetComponent<MafiaRemovePostSetting>().Setting(3);
					dbMafiaState.MyMafia();
					step = 52;
				}
			}
			break;
			
			
		case 50:
			dbMafiaState.BossExclude();
			step ++;
			break;
		case 51:
			if(dbMafiaState.IsDownloadFinish()) {
				// Only a result of 1 goes on to step 53 to pick the next boss; anything else just
				// reloads through step 52.
				if(dbMafiaState.m_retExclude != 1) {
					dbMafiaState.MyMafia();
					step = 52;
				}
				else {
					dbMafiaState.MyMafia();
					step = 53;
				}
			}
			break;
		case 53:
			if(dbMafiaState.IsDownloadFinish()) {
				PanelMafiaAdminSetting adminsetting = GameObject.Find("MafiaStateMain").GetComponent<MafiaStateMain>().settingAdminPanel;
				if(dbMafiaState.m_myPost == 1) {
					adminsetting.SetMode(2);
				}
				else {
					adminsetting.SetMode(0);
				}
				setNextBoss();
				CreatePanel();
				// Step 100 has no case, so Update does nothing until a handler sets step again.
				step = 100;
			}
			break;
			
		case 52:	// 退兵処理
			if(dbMafiaState.IsDownloadFinish()) {
				CreatePanel();
				step = 0;
			}
			break;
			
		case 60:	// 権限変更ダイアログ
			if(dbMafiaState.IsDownloadFinish()) {
				dioChgPost.InStart();
				// indexMember was stored by OnPostChg, and step 60 waits for its ChkPost download
				// before opening the dialog.
				dioChgPost.GetComponent<MafiaFamilyChgPostSetting>().CreatePanel(indexMember);
				step = 0;
			}
			break;
		}
	}
	
	void RemoveErrorDialogOK()
	{
		dbMafiaState.MyMafia();
		step = 52;
	}

	void OnReturn()
	{
	}

	void OnIOPOn()
	{
		step = 1;
	}

	void OnIOPOff()
	{
		DeletePanel();
	}

	public void CreatePanel()
	{
		DeletePanel();

		if(dbMafiaState.m_retMyMafia != 1) {
			return;
		}

		int iFamilyNum = dbMafiaState.myMafia.m_FamilyNum;
		labelFamilyName.text = dbMafiaState.myMafia.m_Name;
		// familyIndexs has myMafiaMember.Length entries and the loop runs to m_FamilyNum, so
		// m_FamilyNum must not exceed that length.
		int[] familyIndexs = dbMafiaSub.sortedIndexFamily(0);
		
		int maxy_num = 0;
		for(int i = 0;i < iFamilyNum;i++) {
			int index = familyIndexs[i];
			if(dbMafiaState.myMafiaMember[index].m_Post == 1 && viewMode == 1) {
				continue;
			}
			GameObject go_m = (GameObject)UnityEngine.Object.Instantiate(goMemberTemplate);
			go_m.transform.parent = goPanelsRool.transform;
			go_m.transform.localScale = Vector3.one;
			// maxy_num counts only placed rows, so a skipped boss leaves no gap: the third placed
			// row sits at y -400.
			go_m.transform.localPosition = new Vector3(0f, -maxy_num * 200.0f, 0f);
			MafiaFamilyOne script = go_m.GetComponent<MafiaFamilyOne>();
			// type selects the buttons in MafiaFamilyOne.Init. A boss viewer gets 0 on their own
			// row and 1 elsewhere (3 in withdrawal mode). The boss row seen by others gets 2
			// before evaluation (m_retBossIsEvaluate 0) and 0 after it; when BossLv is below -4
			// these become 4 and 5. For example, BossLv -5 and not yet evaluated gives 4. A viewer
			// with post 2 gets 1, and everyone else gets 0.
			int type;
			if(dbMafiaState.m_myPost == 1) {			// 自分が惣長
				if(dbMafiaState.m_myIndex == index) {	// 自分の情報
					type = 0;
				}
				else {
					if(viewMode == 1) {		// 追放モード
						type = 3;
					}
					else {
						type = 1;
					}
				}
			}
			else if (dbMafiaState.myMafiaMember[index].m_Post == 1) { // 相手が惣長
				if (dbMafiaState.m_retBossIsEvaluate == 0 ) {
					if(dbMafiaState.myMafia.m_BossLv < -4) {
						type = 4;
					}
					else {
						type = 2;
					}
				}
				else {
					if(dbMafiaState.myMafia.m_BossLv < -4) {
						type = 5;
					}
					else {
						type = 0;
					}
				}
			}
			else if (dbMafiaState.m_myPost == 2) {
				type = 1;
			}
			else {
				type = 0;
			}

			string postname = dbMafiaState.myMafiaMember[index].m_PostName;
			// Posts 1 and 2 show a name from GetSwitchingPost for the current mafiaRank instead of
			// the stored post name.
			if (dbMafiaState.myMafiaMember[index].m_Post == 1 || dbMafiaState.myMafiaMember[index].m_Post == 2) {
				postname = MafiaSwitchingCommon.GetSwitchingPost (dbMafiaState.myMafiaMember [index].m_Post, true, GameResData.mafiaData.mafiaRank);
			}

			if(script) {
			// i is the sorted position, so the strongest member gets rank 0.
			script.Init(index,
				            type,
				            i,
				            dbMafiaState.myMafiaMember[index].m_Lv,
				            dbMafiaState.myMafiaMember[index].m_MP,
				            dbMafiaState.myMafiaMember[index].m_Atk,
				            dbMafiaState.myMafiaMember[index].m_Def,
				            dbMafiaState.myMafiaMember[index].m_Name,
				            postname,
				            dbMafiaState.myMafiaMember[index].m_BestUnit,
				            viewMode == 0
				);
				// A template without MafiaFamilyOne is still instantiated but takes no slot, so
				// the next row is placed at the same position.
				maxy_num ++;
			}
		}
	}
	
	public void DeletePanel()
	{
		// Destroy is deferred to the end of the frame, so the old rows are still children when
		// CreatePanel adds new ones in the same frame.
		foreach(Transform obj in goPanelsRool.transform)
		{
			UnityEngine.Object.Destroy(obj.gameObject);
		}
	}

	private void OnPostChg(int id)
	{
		indexMember = id;
		// ChkPost starts a download that step 60 waits for before showing the post dialog.
		dbMafiaState.ChkPost();
		step = 60;
		Debug.Log("OnPostChg"+ id);
	}
	private void OnMsgToBoss(int id)	// ボスを評価するのボタンが押された
	{
		Debug.Log("OnMsgToBoss"+ id);
		dioBossPraise.InStart();
	}
	
	private void OnStrikeOff(int id)
	{
		// While a league is open, exclusion is refused with an error dialog.
		if(dbMafiaLeague.IsLeagueOpen()) {
			dialog.Init(Localize.GetString("MN_ExpulsionError"), "OK", DummyOK, null);
			dialog.Open(false);
		}
		else {
			indexMember = id;
			dioRemovePost.InStart();
			dioRemovePost.GetComponent<MafiaRemovePostSetting>().Setting(2);
			dioRemovePost.GetComponent<MafiaRemovePostSetting>().SetName(dbMafiaState.myMafiaMember[id].m_Name);
		}
	}

	public void RetryInit()
	{
	}
	
	private void OnBossPraiseClose()
	{
		dioBossPraise.OutStart();
	}
	private void OnBossPraiseSend(int n)	// ボスの評価
	{
		MissionClearCounter _misCnt = MissionClearCounter.GetInstance();
		if (_misCnt) {
			_misCnt.ClearCheck_EvaluateBoss();
		}
		fametype = n;
		step = 30;
	}
	
	private void OnFameUpOK()
	{
		dioBossFameUP.OutStart();
	}
	
	private void OnRemovePostOK()		// 任命解除ダイアログのOK
	{
		if(isPush) {
			return;
		}
		isPush = true;
		// viewMode is checked first, so in withdrawal mode OK always excludes, whatever
		// postsetmode holds.
		if(viewMode == 1) {
			Debug.Log("indexMember : " + indexMember);
			step = 41;
		}
		else if(postsetmode == 1) {
			step = 10;
		}
		else if(postsetmode == 0) {
			step = 20;
		}
	}
	
	private void OnRemoveEndOK()		// 任命解除ダイアログのOK
	{
		if(isPush) {
			return;
		}
		isPush = true;
		// Skips the request and goes straight to the upload wait and reload of step 21.
		step = 21;
	}
	
	private void OnRemovePostCancel()		// 任命解除ダイアログのキャンセル
	{
		dioRemovePost.OutStart();
	}
	
	private void OnChgPostClose()		// 任命ダイアログ
	{
		dioChgPost.OutStart();
	}
	
	private void OnRemovePost()		// 任命ダイアログ
	{
		dioChgPost.OutStart();
		dioRemovePost.InStart();
		dioRemovePost.GetComponent<MafiaRemovePostSetting>().Setting(0);
		postsetmode = 0;
	}
	
	private void OnChgPost(int postid)		// 任命ダイアログ
	{
		// Used in step 10 as an index into myMafiaPosts.
		indexPost = postid;
		dioChgPost.OutStart();
		dioRemovePost.InStart();
		dioRemovePost.GetComponent<MafiaRemovePostSetting>().Setting(1);
		postsetmode = 1;
	}

	private void OnFamilyListBack()
	{
		iop_MainBoard.InStart();
		iop_me.InStart();
		GameObject a = GameObject.Find("MafiaStateMain");
		a.GetComponent<MafiaStateMain>().SetMainBoardBtnIn();
	}

	private void OnNameBtn(int id)
	{
		// OnFamilyListBack is passed as the back callback, so closing the info view brings the
		// list and the main board back in.
		mafiaInfos.StartFamilyInfoUser(dbMafiaState.myMafia.m_MafiaID, dbMafiaState.myMafiaMember[id].m_UserID, false, OnCloseFamilyInfo, OnFamilyListBack, true);
		MafiaSwitchingCommon.SendMessageLocalize(mafiaInfos.transform, true, dbMafiaState.myMafia.m_Lv);
		iop_me.OutStart(true);
		iop_MainBoard.OutStart(true);
		GameObject a = GameObject.Find("MafiaStateMain");
		a.GetComponent<MafiaStateMain>().SetMainBoardBtnOut();
		GameObject.Find("MafiaStateMain").SendMessage("OffTelop");
	}
	private void OnCloseFamilyInfo()
	{
		GameObject.Find("MafiaStateMain").SendMessage("OnCloseBtn");
	}

	private void OnBossExile(int id)
	{
		if(dbMafiaLeague.IsLeagueOpen()) {
			dialog.Init(Localize.GetString("MN_ExileError"), "OK", DummyOK, null);
			dialog.Open(false);
		}
		else {
			Debug.Log ("setdialog");
			// Yes calls DialogOK, which starts the boss exclusion at step 50.
			dialog.Init(Localize.GetString("MN_BossExcludeText00"), Localize.GetString("Btn_No"), DialogCancel, Localize.GetString("Btn_Yes"), DialogOK, null);
			dialog.Open(false);
		}
	}

	private void DummyOK()
	{
	}

	private void DialogOK()
	{
		step = 50;
	}

	private void setNextBoss()
	{
		dioBossDropOut.InStart();
		int familyNum = dbMafiaState.myMafia.m_FamilyNum;

		// Linear search for m_nextBoss among the first m_FamilyNum members; the last match wins.
		// If there is no match, idx stays -1 and the reads below fail.
		int idx = -1;
		for(int i = 0; i<familyNum;i++)
		{
			if(dbMafiaState.myMafiaMember[i].m_UserID == dbMafiaState.m_nextBoss)
			{
				idx = i;
			}
		}
		// Type 1 shows only btnA, and isRank false hides the rank.
		panelChgBossOK.Init(idx,
			                1,
			                idx,
			                dbMafiaState.myMafiaMember[idx].m_Lv,
			                dbMafiaState.myMafiaMember[idx].m_MP,
			                dbMafiaState.myMafiaMember[idx].m_Atk,
			                dbMafiaState.myMafiaMember[idx].m_Def,
			                dbMafiaState.myMafiaMember[idx].m_Name,
			                dbMafiaState.myMafiaMember[idx].m_PostName,
			                dbMafiaState.myMafiaMember[idx].m_BestUnit,
			                false
		);
	}

	private void DialogCancel()
	{
		dialog.Close();
	}
	
}
