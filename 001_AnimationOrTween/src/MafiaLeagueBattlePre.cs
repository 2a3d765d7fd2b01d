/*
 * Loads and shows the pre-battle screen for a league match, using a step value that Update
 * advances each frame. Init sets step 10, which starts a chain of server requests on the
 * DB_MafiaState and DB_MafiaLeague components: own mafia, opponent, chain, opponent mafia,
 * opponent status and the tactical situation. Each step waits until both components are idle, and
 * an error sends it to step 200. Step 16 fills the labels and gauges and shows the panel, and step
 * 17 waits for the BP download before idling at step 0. Button handlers set steps 50, 60 or 100 to
 * open info screens or enter battle.
 */
using UnityEngine;

public class MafiaLeagueBattlePre : MonoBehaviour
{
	public MafiaInfoSetting scrMafiainfo;
	public MafiaFamilyInfo scrFamilyInfo;
	private MafiaInfos mafiaInfos;
	
	public DB_MafiaState dbMafiaState;
	public DB_MafiaLeague dbMafiaLeague;
	
	public MafiaFamilyOne	panelEneUser;
	public GameObject	gobjLeagueBG;
	public InOutPanelUnion	iop_bonus;	
	public InOutPanelUnion	iop_chain;	
	public InOutPanelUnion	iop_root;
	/// <summary>
	/// These three panels are not serialized. Start and OnMeeting look them up at runtime.
	/// </summary>
	private InOutPanelUnion	iop_me;
	private InOutPanelUnion	iop_MafiaBoard;
	private InOutPanelUnion	iop_MainBoard;
	public InOutPanelUnion	iop_Main;

	public ActivityTelop aTelop;
	
	public UILabel labelLeagueCloseTime;
	public UILabel labelMyMafiaNameWe;
	public UILabel labelOpponentMafiaName;
	public UILabel labelMyMafiaMP;
	public UILabel labelOpponentMafiaMP;
	public UILabel labelBP;
	public UILabel labelBPTime;
	public UILabel labelHealBtlNum;
	public UILabel labelBonusNum;
	public UILabel labelBonusUp;
	public UILabel labelChainNum;
	public UILabel labelChainTime;

	public UILabel labelOpponentPNum;
	public Transform gaugeMyMP;
	public Transform gaugeOpponentMP;
	public Transform gaugeOpponentHP;

	public GameObject	gobOpponentBoss;
	public GameObject	gobOpponentPNum;

	public bool DEBUG_SKIPBATTLE_BTN;
	public GameObject gobjDebugBtlSkipBtn;

	public BPbar bpBa;
	
	/// <summary>
	/// Index into oneMafiaMember of the opponent user, found at step 14 and read by UpdateDisp and
	/// steps 60 and 100.
	/// </summary>
	private int indexOpponent;
	/// <summary>
	/// Set by OnMyName or OnEnemyMafiaName and read at step 51 to choose which mafia's data to
	/// show.
	/// </summary>
	private int touchedMafiaID;

	/// <summary>
	/// Once set, OnApplicationPause returns without doing anything.
	/// </summary>
	private bool isCalledEntryLoading;
	/// <summary>
	/// 0 means idle or finished, 10 to 17 are loading, 50 to 70 are navigation, 100 enters battle,
	/// and 200 means error or battle entered.
	/// </summary>
	private int step;
	
	void Start () 
	{
		// Step 0 keeps Update idle until Init is called.
		step = 0;
		dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
		dbMafiaLeague = GameObject.Find("MafiaState").GetComponent<DB_MafiaLeague>();
		mafiaInfos = MafiaStateStartEnd.getMafiaInfos();
		iop_me = GetComponent<InOutPanelUnion>();
		iop_MafiaBoard = GameObject.Find("iop_MafiaBoard").GetComponent<InOutPanelUnion>();
		
	}

	void Update ()
	{
		switch(step){
		case 0:
			break;

		case 8: // 終わり
			break;
		// Reached from the debug battle handlers. After the upload ends, step 10 reloads
		// everything.
		case 9:
			if(dbMafiaLeague.IsUploadFinish()){
				step++;
			}
			break;

		case 10: // マフィア情報を取得
			if(dbMafiaState.IsDownloadFinish() && dbMafiaLeague.IsDownloadFinish()){
				dbMafiaLeague.setLoadIndicator(true, true);
				
				dbMafiaState.MyMafia();
				step++;
			}
			break;
		// Each step checks the error flag of the component whose request the previous step issued,
		// and only then issues its own request.
		case 11: // 対戦相手、かく家情報を取得
			if(dbMafiaState.isError()){
				step = 200;
			}
			else if(dbMafiaState.IsDownloadFinish() && dbMafiaLeague.IsDownloadFinish()){
				dbMafiaLeague.MatchOpponent();
				step++;
			}
			break;
		case 12: // 連戦情報を取得
			if(dbMafiaLeague.isError()){
				step = 200;
			}
			else if(dbMafiaState.IsDownloadFinish() && dbMafiaLeague.IsDownloadFinish()){
				dbMafiaLeague.BattleChain();
				dbMafiaLeague.m_AutoUpdateChain = true;
				step++;
			}
			break;
		case 13: // 対戦相手のマフィア情報を取得
			if(dbMafiaLeague.isError()){
				step = 200;
			}
			else if(dbMafiaState.IsDownloadFinish() && dbMafiaLeague.IsDownloadFinish()){
				dbMafiaState.OneMafia(dbMafiaLeague.oneOpponent.m_opponentMafiaID);
				step++;
			}
			break;
		case 14: // 対戦相手のステータスを取得
			if(dbMafiaState.isError()){
				step = 200;
			}
			else if(dbMafiaState.IsDownloadFinish() && dbMafiaLeague.IsDownloadFinish()){
				int	i;
				// If no member matches, the loop ends with i equal to m_FamilyNum, so
				// indexOpponent points one past the members. UpdateDisp guards against this with
				// its Length check.
				for(i=0; i<dbMafiaState.oneMafia.m_FamilyNum; i++){
					if(dbMafiaState.oneMafiaMember[i].m_UserID == dbMafiaLeague.oneOpponent.m_opponentUserID){
						break;
					}
				}
				indexOpponent = i;
				dbMafiaState.FamilyUserStatus(indexOpponent, 1, true);
				step++;
			}
			break;
		case 15: // 戦況を取得
			if(dbMafiaState.isError()){
				step = 200;
			}
			else if(dbMafiaState.IsDownloadFinish() && dbMafiaLeague.IsDownloadFinish()){
				dbMafiaLeague.TacticalSituation();
				step++;
			}
			break;
		case 16:
			if(dbMafiaLeague.isError()){
				step = 200;
			}
			else if(dbMafiaState.IsDownloadFinish() && dbMafiaLeague.IsDownloadFinish()){

				UpdateDisp();
				iop_me.SetActivePanels(true);
				bpDownload();	// bp情報を取得
				step++;
			}
			break;
		case 17:
			if(bpBa.IsDownloadEnd()){
				// Returning to 0 here is what makes finishMafiaPre true.
				step = 0;
				dbMafiaLeague.setLoadIndicator(false, false);
			}
			break;

		case 50:	// マフィア情報に行く
			aTelop.PauseTelop();
			step = 51;
			break;
		case 51:
			// The mafia data is set only when m_retMyMafia is 1, but the panel slides out either
			// way.
			if(dbMafiaState.m_retMyMafia == 1){
				mafiaInfos.StartMafiaInfo(touchedMafiaID, 0, OnCloseFamilyInfo, OnMafiaInfoClose, null, 1);
				if(touchedMafiaID == dbMafiaState.myMafia.m_MafiaID){
					mafiaInfos.SetMafiaData(dbMafiaState.myMafia, true, false);
				}
				else{
					mafiaInfos.SetMafiaData(dbMafiaState.oneMafia, false, false);
				}
			}
			
			iop_me.OutStart(true);
			step = 52;
			break;
		case 52:
			// Once this panel is fully off, step 70 waits for it to come back on through a close
			// callback and then resumes the telop.
			if(iop_me.IsOff()){
				step = 70;
			}
			break;

		case 53:	// 帰りを待つ
			break;
		case 60:	// かく家情報に行く
			mafiaInfos.StartFamilyInfoUser(dbMafiaState.oneMafia.m_MafiaID, dbMafiaState.oneMafiaMember[indexOpponent].m_UserID, false, OnCloseFamilyInfo, OnMafiaInfoClose, true);
			iop_me.OutStart(true);
			aTelop.PauseTelop();
			step = 61;
			break;
		case 61:	// かく家情報
			if(iop_me.IsOff()){
				step = 70;
			}
			break;

		case 70:
			if(iop_me.IsOn()){
				aTelop.ResumeTelop();
				step = 0;
			}
			break;
		case 100:	// バトルに行く
			// Step 200 afterwards only keeps the load indicator off. checkWebSuccess also reads
			// false after a battle entry.
			BattleEntrance.SetMafiaLeague(dbMafiaLeague.oneOpponent, dbMafiaState.oneUserStatus, dbMafiaState.oneMafiaMember[indexOpponent].m_Lv, dbMafiaLeague.m_ChainRate);
		    SeqList.Battle.EntryLoading(true);
			MafiaStateStartEnd.isBattlereturn = true;
			step = 200;
			break;
		// No code in this switch leaves steps 200 and 300. Init, or a handler that sets a step,
		// has to move it on.
		case 200:
		case 300:
			dbMafiaLeague.setLoadIndicator(false, false);
			break;
		}
		
		// The timer labels refresh every frame, whatever the step.
		if(dbMafiaLeague != null){
			labelLeagueCloseTime.text = Localize.GetString("Ml_RemainingTime") + " " + dbMafiaLeague.GetLeagueCloseTimeString();
			labelChainTime.text = dbMafiaLeague.GetBattleChainTimeString();
		}
	}
	
	private void OnMafiaInfoClose ()
	{
		// The panel slides back in only while the main panel is off and league time remains. Init
		// then reruns the whole load from step 10.
		if(iop_Main.IsOff() && dbMafiaLeague.GetLeagueCloseTime() > 0.0f){
			iop_me.InStart();
		}
		MafiaStateStartEnd.goMafiaInfosActive(false);
		Init();
	}

	private void bpDownload ()
	{
		StartCoroutine(bpBa.Download());
	}
	public void Init ()
	{	
		// The mafia info object is active only around the BGOnOff call and is left inactive
		// afterwards.
		step = 10;
		MafiaStateStartEnd.goMafiaInfosActive(true);
		mafiaInfos.BGOnOff(true);	
		MafiaStateStartEnd.goMafiaInfosActive(false);

		iop_chain.GetComponent<MafiaLeagueChain>().Init();
	}

	public bool finishMafiaPre ()
	{	
		// This is also true before Init has ever run and while idle after navigation.
		return (step ==0)? true: false;
	}	
	public bool checkWebSuccess ()
	{	
		return (step ==200)? false: true;
	}
	
#region 表示
	private void UpdateDisp()
	{
		int	a;
		int	b;
		a = indexOpponent;
		b = 0;

		if(DEBUG_SKIPBATTLE_BTN){
			if(gobjDebugBtlSkipBtn){
				gobjDebugBtlSkipBtn.SetActiveRecursively(true);
				gobjDebugBtlSkipBtn.transform.localPosition = Vector3.zero;
			}
		}
		else{
			gobjDebugBtlSkipBtn.transform.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
			gobjDebugBtlSkipBtn.SetActiveRecursively(false);
		}
		
		if(dbMafiaState.oneMafiaMember.Length > a){
			panelEneUser.Init(
				a, 
				0, 
				b, 
				dbMafiaState.oneMafiaMember[a].m_Lv,
				dbMafiaState.oneMafiaMember[a].m_MP,
				dbMafiaState.oneMafiaMember[a].m_Atk,
				dbMafiaState.oneMafiaMember[a].m_Def,
				dbMafiaState.oneMafiaMember[a].m_Name, 
				dbMafiaState.oneMafiaMember[a].m_PostName, 
				dbMafiaState.oneMafiaMember[a].m_BestUnit,
				true, 1
			);
			
			// bossD is the family size capped at 5. With 3 members and rank 4, the label shows 4 -
			// (5 - 3) = 2.
			int	bossD;
			bossD = 5;
			if(dbMafiaState.oneMafia.m_FamilyNum < bossD){
				bossD = dbMafiaState.oneMafia.m_FamilyNum;
			}
			// Rank 5 shows the boss marker. Otherwise the member-count label is shown, and each
			// marker that is not wanted is moved off screen.
			if(dbMafiaLeague.oneOpponent.m_opponentRank == 5){
				gobOpponentBoss.transform.localPosition = Vector3.zero;
				gobOpponentPNum.transform.localPosition = new Vector3(-1000.0f, -1000.0f, 0.0f);
			}
			else{
				gobOpponentBoss.transform.localPosition = new Vector3(-1000.0f, -1000.0f, 0.0f);
				gobOpponentPNum.transform.localPosition = Vector3.zero;
				int anp = (dbMafiaLeague.oneOpponent.m_opponentRank - (5 - bossD));
		        string anps = string.Format(Localize.GetString("Ml_NumHuman"), anp);
		        NGUICommon.SetStringWithScaleAuto(labelOpponentPNum, anps, 5.0f);
			}
		}
		
		labelMyMafiaNameWe.text = dbMafiaState.myMafia.m_Name;
		labelOpponentMafiaName.text = dbMafiaState.oneMafia.m_Name;
		
	  	labelMyMafiaMP.text = dbMafiaLeague.oneOpponent.m_myMP.ToString();
		labelOpponentMafiaMP.text = dbMafiaLeague.oneOpponent.m_opponentMP.ToString();
			
		labelBonusNum.text = string.Empty;
		labelBonusUp.text = string.Empty;

		// The two MP bars are scaled so their x scales add up to 2. For MP 300 and 100 the factor
		// is 2/400, which gives 1.5 and 0.5. A near-zero total gives 1 each.
		Vector3 sc = new Vector3(1.0f, 1.0f, 1.0f);
		Vector3 sc2 = new Vector3(1.0f, 1.0f, 1.0f);
		sc.x = dbMafiaLeague.oneOpponent.m_myMP;
		sc2.x = dbMafiaLeague.oneOpponent.m_opponentMP;
		float	aaa;
		aaa = sc.x + sc2.x;
		if(Mathf.Abs(aaa) < 0.001f){
			sc.x = 0.0005f;
			sc2.x = 0.0005f;
			aaa = sc.x + sc2.x;
		}
		aaa = 2.0f / aaa;
		sc.x *= aaa;
		sc2.x *= aaa;
		gaugeMyMP.localScale = sc;
		gaugeOpponentMP.localScale = sc2;

		// sc keeps y and z at 1, and x becomes the HP fraction. For 30 of 120 that is 0.25, and it
		// is 0 when maxHP is not positive.
		sc.x = 0.0f;
		if(0 < dbMafiaLeague.oneOpponent.m_maxHP){
			sc.x = (float)dbMafiaLeague.oneOpponent.m_HP / (float)dbMafiaLeague.oneOpponent.m_maxHP;
		}
		gaugeOpponentHP.localScale = sc;

		// The round is shown as roundNum + 1, and the bonus panel slides in only for rounds after
		// the first. Otherwise the labels stay as the empty strings set above.
		if(dbMafiaLeague.oneOpponent.m_roundNum > 0){
		    string atd = string.Format(Localize.GetString("Ml_RoundInto"), (dbMafiaLeague.oneOpponent.m_roundNum+1));
		    NGUICommon.SetStringWithScaleAuto(labelBonusNum, atd, 8.0f);
			labelBonusUp.text = dbMafiaLeague.oneOpponent.m_roundRate.ToString();
			iop_bonus.InStart();
		}
		if(dbMafiaLeague.tacticalSituation != null){
			foreach(string ta in dbMafiaLeague.tacticalSituation){
				aTelop.SetText(ta);
			}
		}
		aTelop.StartTelop();
		

	}

#endregion

	public void Exit ()
	{
		aTelop.StopTelop();
		// This turns off the chain auto-update that step 12 enabled.
		dbMafiaLeague.m_AutoUpdateChain = false;
	}
	
	private void OnMeeting ()
	{	
		iop_MafiaBoard.InStart();
		
		// The main board is found by its clone name, and its panel is cached on first use.
		GameObject	goSetup = GameObject.Find("MafiaMainBoard(Clone)");
		if(iop_MainBoard == null){
			iop_MainBoard = goSetup.GetComponent<InOutPanelUnion>();
		}
		goSetup.GetComponent<MafiaMainBoard>().SetMainBoardData(dbMafiaState.myMafia, true, false);
		mafiaInfos.SetPosition(new Vector3(0.0f, 0.0f, 0.0f));
		iop_MainBoard.InStart();
		
		Debug.Log("OnMeeting");
		iop_me.OutStart(true);
		// OnReturnFromBoard runs when the board returns.
		iop_MafiaBoard.GetComponent<MafiaBoard>().SetReturnFunc(OnReturnFromBoard);
		
		iop_MafiaBoard.GetComponent<MafiaBoard>().SetInitStep();
		Exit();
	}

	private void OnReturnFromBoard ()
	{
		if(iop_Main.IsOff() && dbMafiaLeague.GetLeagueCloseTime() > 0.0f){
			iop_me.InStart();
		}
		iop_MafiaBoard.OutStart(true);
		iop_MainBoard.OutStart(true);
		mafiaInfos.InitRootPosition();
		Init();
	}

	private void OnBattle()
	{
		// With BP left, step 100 enters battle on the next Update. Otherwise a warning dialog
		// opens, unless a dialog is already open.
		if(GameResData.bp > 0){
			step = 100;
		}
		else{
			System.Action OnOk;
			string message = "";
			Dialog	dia;
			dia = dbMafiaLeague.dialog.GetComponent<Dialog>();
			
			if(dia.isOpen){
				return;
			}
			message = Localize.GetString("Warning_CanNotBattle");
			OnOk = () => {OnClicDialog(); return;};
			dia.Init(
				message, 
				"OK", 
				OnOk,
				null
				);
	        dia.Open(true);
		}
	}

	private void OnClicDialog ()
	{
	}
		
	public void OnMyName()
	{	
		Debug.Log("OnMyName");
		touchedMafiaID = dbMafiaState.myMafia.m_MafiaID;
		MafiaStateStartEnd.goMafiaInfosActive(true);

		step = 50;
	}

	public void OnEnemyMafiaName()
	{	
		Debug.Log("OnEnemyName");
		touchedMafiaID = dbMafiaState.oneMafia.m_MafiaID;
		MafiaStateStartEnd.goMafiaInfosActive(true);
		
		step = 50;
	}

	public void OnEnemyUserName()
	{	
		Debug.Log("OnEnemyName");
		MafiaStateStartEnd.goMafiaInfosActive(true);
		
		// Step 60 opens the family info for the member at indexOpponent.
		step = 60;
	}

	private void DEBUG_BattleWin()
	{	
		if(DEBUG_SKIPBATTLE_BTN){
			// The result is merged with fixed values, and step 9 then waits for the upload before
			// reloading.
			dbMafiaLeague.BattleMerge(800, 10);
			step = 9;
		}
	}

	private void DEBUG_BattleLose()
	{	
		if(DEBUG_SKIPBATTLE_BTN){
			dbMafiaLeague.BattleMerge(10, 30);
			step = 9;
		}
	}

#region マフィア情報
	private void OnCloseMafiaInfo()
	{
		
	}
	private void OnCloseFamilyInfo()
	{
		// The close is forwarded by message to the object named MafiaLeagueMain.
		GameObject.Find("MafiaLeagueMain").SendMessage("OnCloseBtn");
	}
#endregion
	
	/// <summary>
	/// Unity calls this on both pause and resume. If a download is unfinished while the main panel
	/// is on, step 200 is set, and ReturnMe then does nothing. While a board or family info panel
	/// is shown, this returns before ReturnMe.
	/// </summary>
	private void OnApplicationPause(bool isSleep)
	{
		Debug.Log("OnApplicationPause ->" + isSleep);
		
		if(isCalledEntryLoading == true) {
			return;
		}
		
		if(iop_Main.IsOn()){
			Exit();
			if(!dbMafiaLeague.IsDownloadFinish()){
				step = 200;
			}
			if(!dbMafiaState.IsDownloadFinish()){
				step = 200;
			}
		}
		if(iop_MafiaBoard != null && iop_MafiaBoard.IsOn()){
			return;
		}
		if(iop_MainBoard != null && iop_MainBoard.IsOn()){
			return;
		}
		if(mafiaInfos != null && mafiaInfos.iop_familyInf.IsOn()){
			return;
		}
		

		ReturnMe();
	}
	
	
	private void ReturnMe()
	{
		// This runs only when idle at step 0. It hides the panel at once, reloads, and polls every
		// 0.1 seconds until the load finishes, then slides the panel back in.
		if(iop_me != null && iop_me.IsOn() && step == 0){
			iop_me.SetOff(true);

			Exit();
			Init();
			InvokeRepeating("OnGoBattleInvoke", 0.0f, 0.1f);
		}
	}
	
	private void OnGoBattleInvoke()
	{
		Debug.Log("OnGoBattleInvoke");
		if(finishMafiaPre ()){
			iop_me.InStart();
			CancelInvoke("OnGoBattleInvoke");
		}
	}
	
	private void OnGUI ()
	{
		if(defineURL.JALSATO_APP_ID != "YOUR_JALSATO_APP_ID"){
			return;
		}
	}
	
	//バトルに画面遷移するとき、DB_MafiaLeague.OnEntryLoadingが呼ばれる
	private void OnEntryLoading() {
		Debug.Log("call DB_MafiaLeague.OnEntryLoading()");
		// No code in this class resets the flag, so every later pause event is ignored.
		isCalledEntryLoading = true;
	}
	

}
