/*
 * Runs the mission flow: it takes mission definitions, save state and the list of active missions
 * from a MissionClearCounter, decides which missions appear, tracks progress toward their clear
 * conditions, and withdraws or clears them. MissionOccurCheck starts a repeating check. Once no
 * mission dialog, download dialog or menu window is showing, that check tests the three condition
 * slots of every definition and then either fills one of six call buttons or opens the event
 * panel. Clear_DataCheck runs from Update and after each appearance pass. It writes live game
 * values into each active mission's work counters and latches each work slot that is met.
 * ClearCountCheck then clears at most one finished mission per call. The six buttons must stay in
 * step with occurMission, and progress is written out through MissionClearStatus after every close
 * or clear.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//===================================================
// ミッションマネージャー
//===================================================
public class MissionManager : MonoBehaviour
{
	/// <summary>
	/// Appearance-condition kinds. The integers in MissionData.ConditionActionID are cast straight
	/// to this enum, so members keep their default positions: event_ is 1 and
	/// ExpansionResourcesAsset is 20. Those are the raw values that checkEventAfter and
	/// OccurCheck_ExpansionResourcesAsset compare against. Inserting or reordering members would
	/// change which check each stored number selects.
	/// </summary>
	public enum OccurCheckAction
	{
		non,//なにもしない
		
		event_,//イベント
		missionClear,//ミッションクリア
		totalMissionClear,//ミッションクリア総数
		playerLv,//プレイヤーレベル
		ownCoin,//所有金額
		ownWeaponsEachID,//所有武器毎ID
		ownKindOfWeapons,//所有武器種類
		ownArmorsEachID,//所有アーマー毎ID
		ownKindOfArmors,//所有アーマー種類
		ownUnitsEachID,//所有ユニット毎ID
		allOwnUnits,//所有ユニット総数
		ownKindOfUnits,//所有ユニット種類
		battleWin,//戦闘勝利回数		
		mafiaPoint,//マフィアのポイント
		leagueArea,//本部を獲得した陣地の総数
		assetPlacement,//個人資産設置
		assetBuy,//固有資産購入
		unitProduct,//ユニットの生産
		landExpansion,//土地拡張
		ExpansionResourcesAsset,//土地拡張に伴う資源生産施設建設
		tutorial,//イベント
		changeMafiaEvent,//マフィア変動イベント
	}

	/// <summary>
	/// Follow-up actions that checkEventAfter selects from ConditionArg2[0] of a mission whose
	/// first condition is event_. Each non-zero member schedules a scene change and sets
	/// isNextGoing.
	/// </summary>
	public enum EventAfter
	{
		non,//なにもしない
		avatar_open,//あばたー編集画面起動
		tutorial_battle,//チュートリアル戦闘
		tutorial_mafia,//チュートリアルマフィア
	}
	
	/// <summary>
	/// Values of MissionData.FailureActionID, read by CheckCloseMissionSub to decide whether an
	/// active mission is withdrawn. A withdrawn mission gets its clear flag set, so
	/// MissionOccurCheck_Sub skips it afterwards.
	/// </summary>
	public enum CloseAction
	{
		non,//なにもしない
		
		Expiration,//期限が切れた
		Timeout,//タイムオーバー
		otherMissionOccur,//他のミッションが発生
		otherMissionClear,//他のミッションがクリアされた
	}
	
	
    //================================================================
    // 変数定義
    //================================================================
	private GameObject missionInfo;
	/// <summary>
	/// The four mission dialogs. While any of them is active, Update treats the mission UI as open,
	/// and the appearance and clear checks wait.
	/// </summary>
	public GameObject missionEvent;
	public GameObject missionList;
	public GameObject missionResult;
	public GameObject missionReward;
	/// <summary>
	/// Holders looked up by the names CallBtnAnno0 to CallBtnAnno5 in Start. A holder's active
	/// state is what marks its slot as occupied for GetMissionCount, CreateCallBtn and
	/// sortCallBtnMdata.
	/// </summary>
	private GameObject[] callBtn;
	/// <summary>
	/// Shown only while at least one visible button holds a mission whose IsNew is true;
	/// CheckMissionBtnNewFlag keeps it current.
	/// </summary>
	public GameObject mBtnNewLabel;
	/// <summary>
	/// Shown by Update while a dialog is open and hidden once all dialogs close.
	/// </summary>
	public GameObject MissionBackGround;
	
	/// <summary>
	/// Receives the mission for the event panel. The first argument is false when a mission appears
	/// and true when it is cleared.
	/// </summary>
	public MissionEventDataSetter m_event;
	/// <summary>
	/// Component on the MissionInfo object, set in Awake. It supplies save data, mission
	/// definitions and the active list, and its clearCheck flag asks Update for a clear pass.
	/// </summary>
	private MissionClearCounter mCCount;
	/// <summary>
	/// Entry i is the button script paired with holder callBtn[i]; both arrays are indexed by the
	/// same slot number.
	/// </summary>
	private MissionCallBtn[] callbtnSpt;
	private MissionClearStatus mSave;
	/// <summary>
	/// Menu state found on the object named Menu. It may stay null, and every use checks for that.
	/// </summary>
	private MenuState mSat;
	/// <summary>
	/// Mirrors mSat.state, copied in Start and again each frame in Update whenever the two differ.
	/// </summary>
	public MenuState mSatCopy;
	/// <summary>
	/// Every mission definition, indexed by position. MissionOccurCheck_Sub and CallEventPanel take
	/// indexes into this list.
	/// </summary>
	private List<MissionData> MData;
	
	public UILabel mBtnUILabel;
	public UILabel mBtnCntUILabel;

    /// <summary>
    /// Played each time a new call button is created for a non-event mission.
    /// </summary>
    public Animation mNewGoalAnm;
	/// <summary>
	/// Missions currently in progress, including event missions that have no button. Start replaces
	/// this list with the one held by MissionClearCounter.
	/// </summary>
	private	List<MissionData> occurMission = new List<MissionData>();
	/// <summary>
	/// Starts true, so the first frame that finds every dialog closed and the download finished
	/// runs a clear check.
	/// </summary>
	private bool isOpen = true;
	
	/// <summary>
	/// Set when checkEventAfter schedules a scene change. While it is true, the repeating
	/// appearance check keeps returning early; only Start resets it.
	/// </summary>
	private bool isNextGoing;

    //================================================================
    // セーブデータ取得
    //================================================================
	public MissionClearStatus saveData{ get { return mSave; } }
	
    //================================================================
    // オブジェクト作成時
    //================================================================
	void Awake(){

		// Reuses a MissionInfo object already in the scene. Otherwise it instantiates the prefab
		// from Resources and names it, so a later GameObject.Find("MissionInfo") locates this
		// copy.
		missionInfo = GameObject.Find("MissionInfo");
		
		if(missionInfo != null){
			mCCount = missionInfo.GetComponent<MissionClearCounter>();
		}else{
			GameObject load = Resources.Load("Prefabs/MissionInfo") as GameObject;
			missionInfo = Instantiate(load) as GameObject;
			missionInfo.name = "MissionInfo";
			mCCount = missionInfo.GetComponent<MissionClearCounter>();
		}
		
	}
	
    //================================================================
    // 開始時の初期化処理
    //================================================================
	void Start(){
	
		// All four dialogs start hidden, so Update's first frames take the closed branch once the
		// download flag allows it.
		missionEvent.SetActiveRecursively(false);
		missionList.SetActiveRecursively(false);
		missionResult.SetActiveRecursively(false);
		missionReward.SetActiveRecursively(false);
		
		// From here on, missions added or removed in this class go through the list obtained from
		// the counter.
		occurMission = mCCount.occurMission;
		
		mBtnNewLabel.active = false;   	
		// The texture animation is attached only if the label carries an NGUItexAnim component;
		// the label itself stays hidden until CheckMissionBtnNewFlag shows it.
		NGUItexAnim nt = mBtnNewLabel.GetComponent<NGUItexAnim>();
		if(nt != null){
			nt.SetAnim(NGUItexAnim_Common_New2.animData);
		}
		
		mBtnUILabel.text = "Mission";
		mNewGoalAnm.gameObject.active = false;
			
		// The mission UI has exactly six button slots; the literal 6 recurs throughout the class
		// and must match these array sizes.
		callBtn = new GameObject[6];
		callbtnSpt = new MissionCallBtn[6];
		
		for(int i=0; i<6; i++){
			// Both CallBtnAnno and CallBtn objects must exist for every index 0 to 5, because the
			// GetComponent call is made on the Find result without a null check.
			callBtn[i] = GameObject.Find("CallBtnAnno" + i);
			callbtnSpt[i] = GameObject.Find("CallBtn" + i).GetComponent<MissionCallBtn>();
			NGUITools.SetActive(callBtn[i], false);
		}
		
		GameObject menu = GameObject.Find("Menu");
		if(menu != null){
			mSat = menu.GetComponent<MenuState>();
		}
		
		// When a Menu object exists, the copy starts with its state so Update's mirror comparison
		// begins in sync.
		if(mSat != null){
			mSatCopy.state = mSat.state;			
		}
		
		MissionBackGround.active = false;

		
		// Bust-up data loads first. MissionDataCreate must come after the button arrays are filled
		// above, because SetOccurData activates and fills those buttons.
		MissionDownload.LoadBustUpData();//立ち絵データをロード
		MissionDataCreate();//ミッションデータ構築
	
		isNextGoing = false;
	}
	
    //================================================================
    // マネージャーを取る
    //================================================================
	public static MissionManager GetInstance(){
		// Looks the manager up by object name, so it returns null if no object named
		// MissionManager exists or it lacks this component.
		GameObject go = GameObject.Find("MissionManager");
		return go != null ? go.GetComponent<MissionManager>() : null;
	}
	
    //================================================================
    // 当マネージャのダイアログ表示中か？
    //================================================================
	public bool isMissionWindowActive(){
		// Reports isOpen, which is true while a dialog is up and on the frame after the last one
		// closes.
		return isOpen;
	}
	

    //================================================================
    // 毎フレーム実行する処理
    //================================================================
	void Update () {
	
		// Open branch: any dialog showing forces the menu to ALL_CLOSE, flags the UI as touched
		// and shows the backdrop.
		if(missionEvent.active || missionResult.active || missionList.active || missionReward.active){
		
			if(mSat != null && mSat.state != MenuState.State.ALL_CLOSE){
				mSat.state = MenuState.State.ALL_CLOSE;
			}
			
			isOpen = true;
			// Stays true while any dialog is open; the closed branch clears it only on the frame
			// after the dialog that had set isOpen closes.
			MapDef.menuUItouchFlag = true;
			
			if(MissionBackGround.active == false){
				MissionBackGround.active= true;
			}
			
		}else if(MapDef.isTimerDownloadEnd == true && MapDef.menuWindowFlag == false){
			
			// A clear pass runs in the closed branch for one of three reasons: a dialog has just
			// closed (isOpen still true), the counter asked for one, or a touch was released. Only
			// the first reason also hides the backdrop.
			if(isOpen == true){
				MapDef.menuUItouchFlag = false;
				MissionBackGround.active = false;
				Debug.Log("Mission Clear Check Start In isOpen");
				Clear_DataCheck();//セーブ用カウンタをチェックする
			}else if(mCCount.clearCheck == true){
				Debug.Log("Mission Clear Check Start In mCCount.clearCheck");
				Clear_DataCheck();//セーブ用カウンタをチェックする
			}else if(TouchEX.IsUpBegan(0)){
				Debug.Log("Mission Clear Check Start In TouchEX.IsUpBegan");
				Clear_DataCheck();//セーブ用カウンタをチェックする
			}
			
			// Clearing isOpen here makes the "dialog just closed" trigger fire once per closing.
			isOpen = false;
			
			if(mSat != null && mSat.state == MenuState.State.ALL_CLOSE){
				// Returns the menu from ALL_CLOSE, the state forced while a dialog was open, to
				// REVOLVER.
				mSat.state = MenuState.State.REVOLVER;
			}
			
			// Catches the case where Clear_DataCheck returned early on an empty active list
			// without reaching ClearCountCheck, which is the method that resets clearCheck.
			if(mCCount.clearCheck == true){
				ClearCountCheck();
			}
			
		}
	
		// Keeps the copy equal to the live menu state every frame, whichever branch ran above.
		if(mSat != null){
			if(mSatCopy.state != mSat.state){
				mSatCopy.state = mSat.state;
			}
		}

        // Refreshes the count label every frame from the active buttons.
        SetMissionCount();
	}
	
    //================================================================
    // ミッションアイコン数取得
    //================================================================
    public void SetMissionCount()
    {
        // Shows how many button slots are occupied, not the size of occurMission, so event
        // missions without a button are not counted.
        mBtnCntUILabel.text = GetMissionCount().ToString();
    }
    public int GetMissionCount()
    {
        // Counts active holders. For example, holders 0, 1 and 4 active gives 3.
        int retval = 0;
        for (int i = 0; i < callBtn.Length; i++)
        {
            if (callBtn[i].active)
            {
                retval++;
            }
        }
        return retval;
    }
	

    //================================================================
    // ミッションデータの初期化
    //================================================================
	void MissionDataCreate(){
		
		// Without a counter nothing is loaded, and mSave and MData stay null.
		if(mCCount != null){
			mSave = mCCount.saveData;
			MData = mCCount.MData;
			SetOccurData();
		}
		
	}
	
    //================================================================
    // データ保存
    //================================================================
	void SaveData(){
		//残ってるデータを全保存
		mSave.startUploadAllDate();
	}
	
    //================================================================
    // データ保存
    //================================================================
	void SaveClearMission(int missionID){
		//クリアしたミッション（＋残ってるデータを全保存）
		mSave.startUploadAllDate(missionID);
	}
	
    //================================================================
    // ミッション発生データチェック（マネージャーから呼び出し）
    //================================================================
	public void MissionOccurCheck(){
		// The first attempt comes after 1 s, then one every 0.1 s until MissionOccurCheckInvoke
		// cancels the invoke once all its waiting conditions are clear.
		InvokeRepeating("MissionOccurCheckInvoke",1.0f,0.1f);
	}
	private void MissionOccurCheckInvoke(){
		//セーブに使うWWWが他で動いてるのでミッションチェックは保留する
		if(mSave.checkWWW() == false){
			// Returning leaves the repeating invoke running, so the check retries 0.1 s later.
			Debug.Log("Save WWW Wake");
			return;
		}
		
		//ミッションのチェック中に次チェックしない
		if(isNextGoing == true){
			// While a scene change is pending, every tick returns here and the invoke keeps
			// repeating.
			return;
		}

		//イベントが表示されている
		if(missionEvent.active || missionResult.active || missionList.active || missionReward.active){
			//まだ写ってたら待機
			return;
		}else if(MapDef.isTimerDownloadEnd == false){
			//ダウンロードダイヤログが写ってたら待機
			return;
		}else if(MapDef.menuWindowFlag){
			// An open menu window also defers the pass, matching the condition Update uses before
			// running clear checks.
			return;
		}
		
		// Cancelled only after every gate has passed, so each MissionOccurCheck call produces
		// exactly one full pass.
		CancelInvoke("MissionOccurCheckInvoke");
		
		//ミッションが発生してるか計算し、必要あれば発生させる
		for(int i=0; i<MData.Count; i++){
			// Definitions are tested in list order, so when button slots run out, earlier
			// definitions take them first.
			MissionOccurCheck_Sub(i);
		}
		
		//引っかかったものが無かったらクリアチェック
		Clear_DataCheck();
	}
	
    //================================================================
    // ミッションが発生してるか計算し、必要あれば発生させる
    //================================================================
	private void MissionOccurCheck_Sub(int num){
		//クリア済み
		if(mSave.GetClearFlag(MData[num].MissionID) == true){
			// Cleared missions never reappear; CloseMission also sets this flag for withdrawn
			// missions.
			return;
		}
		
		//書いてない
		if(MData[num].ConditionActionID[0] == 0){
			// A zero first action means the definition has no appearance conditions and is never
			// raised by this check.
			return;
		}
		
		// The result carries over between slots. A kind with no case here leaves bl unchanged, so
		// it fails in slot 0, where bl is still false, but in a later slot it inherits the
		// previous slot's result.
		bool bl = false;//間に合わせの為に作った
		// Set by event_ and changeMafiaEvent conditions. It routes the mission to the event panel
		// instead of a call button and skips the six-slot limit.
		bool EventFlag = false;
		
		//条件
		for(int i=0; i<3; i++){
			// All three slots must pass, and non counts as a pass. For example, actions {4,0,0}
			// with ConditionArg2[0] = 5 appear once GameResData.lv reaches 5.
			switch((OccurCheckAction)MData[num].ConditionActionID[i]){
			case OccurCheckAction.non:	//なにもしない
				bl = true;
				break;
			case OccurCheckAction.event_:	//イベント
				// An event_ condition naming the mission's own ID passes at once; naming another
				// ID waits for that mission's clear flag.
				if(MData[num].ConditionArg1[i] == MData[num].MissionID){
					bl = true;
				}else{	//メインでやるミッションじゃ無かったどうする？
					bl = OccurCheck_MissionEnd(MData[num].ConditionArg1[i]);
				}
				EventFlag = true;
				break;
			case OccurCheckAction.missionClear:	//ミッションクリア
				bl = OccurCheck_MissionEnd(MData[num].ConditionArg1[i]);
				break;
			case OccurCheckAction.totalMissionClear:	//ミッションクリア総数
				bl = OccurCheck_TotalMissionClear(MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.playerLv:	//プレイヤーレベル
				bl = OccurCheck_Level(MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.ownCoin:	//所有金額
				bl = OccurCheck_Coin(MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.ownWeaponsEachID:	//所有武器毎ID
				bl = OccurCheck_Weapon(MData[num].ConditionArg1[i]);
				break;
			case OccurCheckAction.ownKindOfWeapons:	//所有武器種類
				bl = OccurCheck_WeaponKind(MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.ownArmorsEachID:	//所有アーマー毎ID
				bl = OccurCheck_Armors(MData[num].ConditionArg1[i]);
				break;
			case OccurCheckAction.ownKindOfArmors:	//所有アーマー種類
				bl = OccurCheck_ArmorsKind(MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.ownUnitsEachID:	//所有ユニット毎ID
				// Both arguments are used: the unit ID from Arg1 and the required count from Arg2.
				bl = OccurCheck_ownUnit(MData[num].ConditionArg1[i],MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.allOwnUnits:	//所有ユニット総数
				bl = OccurCheck_TotalOwnUnit(MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.ownKindOfUnits:	//所有ユニット種類
				bl = OccurCheck_UnitKind(MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.battleWin:	//戦闘勝利回数
				bl = OccurCheck_BattleWin(MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.mafiaPoint:	//マフィアのポイント
				bl = OccurCheck_MafiaPoint(MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.leagueArea:	//本部を獲得した陣地の総数
				bl = OccurCheck_LeagueDomiArea(MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.assetPlacement:	//個人資産設置
				bl = OccurCheck_AssetPlacement(MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.assetBuy:	//固有資産購入
				bl = OccurCheck_AssetBuy(MData[num].ConditionArg1[i]);
				break;
			case OccurCheckAction.unitProduct:	//ユニットの生産
				bl = OccurCheck_UnitProduction(MData[num].ConditionArg1[i]);
				break;
			case OccurCheckAction.landExpansion:	//土地拡張
				bl = OccurCheck_LandExpansion(MData[num].ConditionArg2[i]);
				break;
			case OccurCheckAction.changeMafiaEvent:	//マフィア変動イベント
				// Arg1 picks the direction (0 or 1) and Arg2 is the rank threshold; see
				// OccurCheck_ChangeMafiaEvent.
				bl = OccurCheck_ChangeMafiaEvent(MData[num].ConditionArg1[i], MData[num].ConditionArg2[i]);
				EventFlag = true;
				break;

			}
			
			//条件が満たされて無かったら終り。
			if(!bl){
				// The first failing slot stops the check, so later slots are not evaluated.
				return;
			}
		}
		
		
		//すでに発生してるミッションがが無いか探すFor文
		for(int i=0; i<occurMission.Count; i++){
			// A mission already in the active list is not raised twice.
			if(occurMission[i].MissionID == MData[num].MissionID){
				Debug.Log("Is alleady awake Mission : " + MData[num].MissionID);
				return;
			}
		}
		
		//すでに発生しているミッションがボタンに無いか探すFor文
		if(EventFlag ==false){
			// The limit counts every active mission, including event missions that have no button,
			// so those can use up button capacity.
			if(occurMission.Count >= 6){
				return;
			}
			
			for(int i=0; i<6; i++){
				// A button already showing this mission also blocks a duplicate.
				if(callBtn[i].active == true && callbtnSpt[i].getMissionID() == MData[num].MissionID){
					Debug.Log("Is alleady awake in Btn Mission : " + MData[num].MissionID);
					return;
				}
			}
			
			//ボタンを表示
			mNewGoalAnm.gameObject.active = true;
			mNewGoalAnm.Play();
		    // CreateCallBtn adds the mission to occurMission only when a holder is free; the
		    // unlock time below is recorded either way.
		    CreateCallBtn(MData[num]);
		}else{
			//もし条件にイベントが入っていたら	「登場条件イベント」含む「それ以外」とあれば終りそれ以外ならばイベントタグをつけて進む
			if(CallEventCheck(MData[num]) == true){
				//イベントを呼び出す
				CallEventPanel(num);
			}
		}
		
		
		//テーブルデータ書き込み
		mSave.startSetUnlockTime(MData[num].MissionID);
	}
	
    //================================================================
    //指定のミッションがクリアされたか
    //================================================================
	private bool OccurCheck_MissionEnd(int ID){
		// Passes once the named mission's clear flag is set, which CloseMission also sets for
		// withdrawn missions.
		return mSave.GetClearFlag(ID);
	}
	
    //================================================================
    //ミッションクリア総数
    //================================================================
	private bool OccurCheck_TotalMissionClear(int num){
		// This and each numeric check below pass when the current value is at least the threshold,
		// so a threshold of 0 always passes.
		if(mSave.GetClearMissionNum() >= num){
			return true;
		}
		return false;
	}
	
    //================================================================
    //プレイヤーレベル
    //================================================================
	private bool OccurCheck_Level(int level){
		if(GameResData.lv >= level){
			return true;
		}
		return false;
	}
	
    //================================================================
    //所有金額
    //================================================================
	private bool OccurCheck_Coin(int coin){
		if(GameResData.coin >= coin){
			return true;
		}
		return false;
	}
	
    //================================================================
    //所有武器毎ID
    //================================================================
	private bool OccurCheck_Weapon(int ID){
		// Ownership checks by ID delegate straight to GameResData and ignore Arg2.
		return GameResData.IsGetWeapon(ID);
	}
	
    //================================================================
    //所有武器種類
    //================================================================
	private bool OccurCheck_WeaponKind(int num){
		if(GameResData.GetWeaponTypeNum() >= num){
			return true;
		}
		return false;
	}
	
    //================================================================
    //所有アーマー毎ID
    //================================================================
	private bool OccurCheck_Armors(int ID){
		return GameResData.IsGetArmor(ID);
	}
	
    //================================================================
    //所有アーマー種類
    //================================================================
	private bool OccurCheck_ArmorsKind(int num){
		if(GameResData.GetArmorTypeNum() >= num){
			return true;
		}
		return false;
	}
	
    //================================================================
    //所有ユニット毎ID
    //================================================================
	private bool OccurCheck_ownUnit(int ID,int num){
		// Counts only units of the given ID. For example, 3 owned against a threshold of 2 passes.
		if(GameResData.GetUnitNum(ID) >= num){
			return true;
		}
		return false;
	}
	
    //================================================================
    //所有ユニット総数
    //================================================================
	private bool OccurCheck_TotalOwnUnit(int num){
		if(GameResData.GetUnitNumAll() >= num){
			return true;
		}
		return false;
	}
	
    //================================================================
    //所有ユニット種類
    //================================================================
	private bool OccurCheck_UnitKind(int num){
		if(GameResData.GetUnitTypeNum() >= num){
			return true;
		}
		return false;
	}

    //================================================================
    //戦闘勝利回数
    //================================================================
	private bool OccurCheck_BattleWin(int num){
		if(GameResData.battleWinNum >= num){
			return true;
		}		
		return false;
	}
	
    //================================================================
    //マフィアのポイント
    //================================================================
	private bool OccurCheck_MafiaPoint(int num){
		// Reads the mafia data object directly; the same field source feeds the clear-side checks
		// below.
		if(GameResData.mafiaData.mafiaPoint >= num){
			return true;
		}			
		return false;
	}
	
    //================================================================
    //本部を獲得した陣地の総数
    //================================================================
	private bool OccurCheck_LeagueDomiArea(int num){
		if(GameResData.mafiaData.mafiaLeagueAreaNum >= num){
			return true;
		}		
		return false;
	}

    //================================================================
    //個人資産設置
    //================================================================
	private bool OccurCheck_AssetPlacement(int num){
		if(GameResData.GetMyPlantNum() >= num){
			return true;
		}		
		return false;
	}
	
    //================================================================
    //固有資産購入
    //================================================================
	private bool OccurCheck_AssetBuy(int ID){
		return GameResData.IsGetMyPlant(ID);
	}
	
    //================================================================
    //ユニットの生産
    //================================================================
	private bool OccurCheck_UnitProduction(int ID){
		return GameResData.IsGetUnit(ID);
	}
	
    //================================================================
    //土地拡張
    //================================================================
	private bool OccurCheck_LandExpansion(int num){
		if(GameResData.GetExpandAreaNum() >= num){
			return true;
		}
		return false;
	}
	
    //================================================================
    //マフィア変動イベント
    //================================================================
	private bool OccurCheck_ChangeMafiaEvent(int to, int level){
		// Direction 0 passes when rank is at least the level and eventStatus is not 1. Direction 1
		// passes when rank is below the level and eventStatus is 1. Any other direction value
		// never passes. SetClear flips eventStatus, so each direction can fire only while the
		// status is on its side.
		if(to == 0){
			if( GameResData.mafiaData.mafiaRank >= level && GameResData.mafiaData.eventStatus != 1){
				return true;
			}
		}else if(to ==1){
			if( GameResData.mafiaData.mafiaRank < level && GameResData.mafiaData.eventStatus == 1){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// External entry point. The action value 20 is the position of ExpansionResourcesAsset in
	/// OccurCheckAction, and the caller's type and count must match a definition's arguments
	/// exactly.
	/// </summary>
	public void OccurCheck_ExpansionResourcesAsset(int type,int num){
		for(int i=0; i<MData.Count; i++){
			MissionOccurCheck_Sub2(i, type, num, 20);
		}
	}
	
	
	private void MissionOccurCheck_Sub2(int index, int arg1, int arg2, int action){
		//書いてない
		if(MData[index].ConditionActionID[0] != action){
			return;
		}
		
		//イベント中はダメ
		if(missionEvent.active || missionResult.active || missionList.active || missionReward.active){
			//まだ写ってたら待機
			return;
		}
		
		//クリア済み
		if(mSave.GetClearFlag(MData[index].MissionID) == true){
			return;
		}
		

		bool bl = false;
		
		//条件
		for(int i=0; i<3; i++){
			switch((OccurCheckAction)MData[index].ConditionActionID[i]){
			case OccurCheckAction.non:	//なにもしない
				bl = true;
				break;
			case OccurCheckAction.ExpansionResourcesAsset:	//土地の拡張
				// Both arguments must match exactly; non slots pass, and other kinds leave the
				// previous slot's result in place.
				if(MData[index].ConditionArg1[i] == arg1 && MData[index].ConditionArg2[i] == arg2){
					bl = true;
				}else{
					bl = false;
				}
				break;
			}
			
			//条件が満たされて無かったら終り。
			if(!bl){
				return;
			}
		}
		
		//イベントを呼び出す
		CallEventPanel(index);
		// An appearance raised here always opens the event panel and records the unlock time,
		// without the duplicate check or six-slot limit used by MissionOccurCheck_Sub.
		mSave.startSetUnlockTime(MData[index].MissionID);
		
	}
	
//==================================================================================================
//クリアフラグチェック
//==================================================================================================
	
    //================================================================
    //ミッション完了前処理
    //================================================================
	public static void workActionInit(MissionData data){
		// Prepares all three work slots of a mission before it is attempted; only
		// winWithFreeBattle needs preparation, passing WorkArg1 as the free-battle enemy.
		for(int i=0; i<3; i++){
			workActionInitSub(data, i);
		}
	}
	private static void workActionInitSub(MissionData data, int i){
		//クリア条件アクションを取得
		MissionClearCounter.ClearCheckAction work = (MissionClearCounter.ClearCheckAction)data.WorkActionID[i];

		
		switch(work){
		//フリーバトルで指定の敵とたたかってかつ勝利
		case MissionClearCounter.ClearCheckAction.winWithFreeBattle:
			MapCmn.SetFreeBattleEnemyID(data.WorkArg1[i]);
			break;
		}
	}
	
    //================================================================
    //完了条件チェックのメイン
    //================================================================
	public bool Clear_DataCheck(){
		
		//閉じるイベントのフラグチェック
		CheckCloseMission();
		
		// Withdrawals are handled first, so closed missions are not evaluated. With nothing
		// active, the method returns before ClearCountCheck, leaving clearCheck for Update to
		// reset.
		if(occurMission.Count <= 0){
			return false;
		}
		
		//ミッションを実行した結果クリアしているかチェック
		for(int i=0; i<occurMission.Count; i++){
			for(int j=0; j<3; j++){
				//トリガーを引いてないアクションであれば、判定
				if(occurMission[i].WorkClear[j] == false){
					// Each slot is latched: once true it is never re-evaluated, so a value that
					// later falls below its threshold does not undo the slot.
					occurMission[i].WorkClear[j] = Clear_DataCheckSub(i, j);
				}
				
			}
		}
		// ClearCountCheck returns false on every path, so this method does too.
		return ClearCountCheck();

	}
	
	
    //================================================================
    //完了条件チェック
    //================================================================
	private bool Clear_DataCheckSub(int i, int j){
		//クリア条件アクションを取得
		MissionClearCounter.ClearCheckAction work = (MissionClearCounter.ClearCheckAction)occurMission[i].WorkActionID[j];

		// Kinds not listed, including 0, yield false here, so such slots become true only when
		// WorkClear is set by other code, such as setWorkClear in SetBreakData.
		switch(work){
		//指定本部獲得
		case MissionClearCounter.ClearCheckAction.leagueGetArea:
			return Clear_DataCheck_LeagueDomiArea(i, j);
		//SW最大数
		case MissionClearCounter.ClearCheckAction.ownSW:
			return Clear_DataCheck_TotalSW(i, j);
		//PS最大数
		case MissionClearCounter.ClearCheckAction.ownPS:
			return Clear_DataCheck_TotalPS(i, j);
		//建設施設〜個
		case MissionClearCounter.ClearCheckAction.ownAssetEachID:
			return Clear_DataCheck_OwnAsset(i, j);
		//所有素材アイテム毎ID
		case MissionClearCounter.ClearCheckAction.ownItemEachID:
			return Clear_DataCheck_OwnItem(i, j);
		case MissionClearCounter.ClearCheckAction.joinMafiaCheckMemNum:	//団員数チェック（参加条件を満たしているか）
			return Clear_DataCheck_MafiaMemNum(i, j);
		case MissionClearCounter.ClearCheckAction.buildUnitNowStat:	//建造施設保持チェック（建設済み以外の状態も見る）
			return Clear_DataCheck_BuildUnitCheckNowState(i, j);
		case MissionClearCounter.ClearCheckAction.extendTotalNum:	//土地拡張数
			return Clear_DataCheck_TotalExtendNum(i, j);
		case MissionClearCounter.ClearCheckAction.levelUpAssetEachID:	//建設資産レベルアップIDさがし
			return Clear_LevelUpAsset(i, j);
		case MissionClearCounter.ClearCheckAction.buildAssetCertainLevel:	//所有陣地からIDと同じものが、「指定」レベル以上であるか
			return Clear_BuildAssetCertainLevel(i, j);
		case MissionClearCounter.ClearCheckAction.joinMafia:	//マフィアに加入しているか
			return Clear_JoinMafiaCheck();
		case MissionClearCounter.ClearCheckAction.equipmentWeaponsEachID:	//武器装備中か
			return Clear_EquipmentWeaponCheck(i, j);
		case MissionClearCounter.ClearCheckAction.equipmentArmorsEachID:	//服装備中か
			return Clear_EquipmentArmorCheck(i, j);
			
			
		}
		return false;
	}
	
    //================================================================
    //マフィアの支配している陣地チェック
    //================================================================
	public bool Clear_DataCheck_LeagueDomiArea(int i, int j){

		// The live value is stored in WorkCounter1 before the comparison, and SaveBreakData
		// persists that counter.
		occurMission[i].WorkCounter1[j] = GameResData.mafiaData.mafiaLeagueAreaNum;
		
		if(occurMission[i].WorkCounter1[j] >= occurMission[i].WorkArg2[j]){
			return true;
		}
		return false;
	}
	
    //================================================================
    //ＳＷ総額
    //================================================================
	public bool Clear_DataCheck_TotalSW(int i, int j){

		occurMission[i].WorkCounter1[j] = GameResData.resSW;
		
		if(occurMission[i].WorkCounter1[j] >= occurMission[i].WorkArg2[j]){
			return true;
		}
		return false;
	}
	
    //================================================================
    //ＰＳ総額
    //================================================================
	public bool Clear_DataCheck_TotalPS(int i, int j){
		occurMission[i].WorkCounter1[j] = GameResData.resPS;
		
		if(occurMission[i].WorkCounter1[j] >= occurMission[i].WorkArg2[j]){
			return true;
		}
		return false;
	}
	
    //================================================================
    //所有陣地からIDと同じものがあったらクリア
    //================================================================
	public bool Clear_DataCheck_OwnAsset(int i, int j){
		// The threshold is fixed at 1 and WorkArg2 is ignored: owning any plant with the WorkArg1
		// ID clears the slot.
		occurMission[i].WorkCounter1[j] = GameResData.GetMyPlantNumByID(occurMission[i].WorkArg1[j]);
		
		if(occurMission[i].WorkCounter1[j] >= 1){
			return true;
		}
		return false;
	}
	
    //================================================================
    //アイテムを持っているか → sw100個プレゼントで未使用
    //================================================================
	public bool Clear_DataCheck_OwnItem(int i, int j){
		return false;
	}
	
    //================================================================
    //団員数チェック（参加条件を満たしているか）
    //================================================================
	public bool Clear_DataCheck_MafiaMemNum(int i, int j){
		// Compares the current member count with WorkArg2. For example, 4 members against 5 keeps
		// the slot open.
		occurMission[i].WorkCounter1[j] = GameResData.mafiaData.mafiaMemberNum;
		
		if(occurMission[i].WorkCounter1[j] >= occurMission[i].WorkArg2[j]){
			return true;
		}
		
		return false;
	}
	
    //================================================================
    //建造施設保持チェック（建設済み以外の状態も見る）
    //================================================================
	public bool Clear_DataCheck_BuildUnitCheckNowState(int i, int j){
		// Same count source as Clear_DataCheck_OwnAsset, but compared against WorkArg2 instead of
		// 1.
		occurMission[i].WorkCounter1[j] = GameResData.GetMyPlantNumByID(occurMission[i].WorkArg1[j]);
		if(occurMission[i].WorkCounter1[j] >= occurMission[i].WorkArg2[j]){
			return true;
		}
		return false;
	}
	
    //================================================================
    //土地拡張回数
    //================================================================
	public bool Clear_DataCheck_TotalExtendNum(int i, int j){

		occurMission[i].WorkCounter1[j] = GameResData.GetExpandAreaNum();
		if(occurMission[i].WorkCounter1[j] >= occurMission[i].WorkArg2[j]){
			return true;
		}
		return false;
		
	}
	
    //================================================================
    //指定施設のレベルアップ
    //================================================================
	public bool Clear_LevelUpAsset(int i, int j){
		// Compares GetMyPlantMaxLvNumByID for the WorkArg1 ID with WorkArg2.
		occurMission[i].WorkCounter1[j] = GameResData.GetMyPlantMaxLvNumByID(occurMission[i].WorkArg1[j]);

		if(occurMission[i].WorkCounter1[j] >= occurMission[i].WorkArg2[j]){
			return true;
		}
		return false;
	}
	
    //================================================================
    //所有陣地からIDと同じものが、「指定」レベル以上であるか
    //================================================================
	public bool Clear_BuildAssetCertainLevel(int i, int j){
		// Compares the count returned for WorkArg1 with WorkArg2.
		occurMission[i].WorkCounter1[j] = GameResData.GetMyPlantNumOverLevel(occurMission[i].WorkArg1[j]);

		if(occurMission[i].WorkCounter1[j] >= occurMission[i].WorkArg2[j]){
			return true;
		}
		return false;
	}
	
    //================================================================
    //マフィアに加入しているかチェック
    //================================================================
	public bool Clear_JoinMafiaCheck(){
		// Any non-empty mafia name counts as having joined.
		if(string.IsNullOrEmpty(GameResData.mafiaData.mafiaName) == false){
			return true;
		}
		return false;
	}
	
    //================================================================
    //武器装備中かチェック
    //================================================================
	private bool Clear_EquipmentWeaponCheck(int i, int j){
		// Exact ID match with the equipped weapon; WorkArg2 is not used.
		if(GameResData.avaterData.weaponId == occurMission[i].WorkArg1[j]){
			return true;
		}
		return false;
	}
	
    //================================================================
    //服装備中かチェック
    //================================================================
	private bool Clear_EquipmentArmorCheck(int i, int j){
		// Either of two IDs counts: the armour ID in WorkArg1 or in WorkArg2.
		if(GameResData.avaterData.bouguId == occurMission[i].WorkArg1[j]){
			return true;
		}
		if(GameResData.avaterData.bouguId == occurMission[i].WorkArg2[j]){
			return true;
		}
		return false;
	}
	
//==================================================================================================
//ミッションクリアチェック
//==================================================================================================
	
    //================================================================
    //カウント全クリアをチェック
    //================================================================
	public bool ClearCountCheck(){
		
		//通信中はいったんスキップ
		if(MapDef.isTimerDownloadEnd == false){
			// While any of these gates holds, the method returns before resetting clearCheck, so
			// Update asks again on later frames.
			return false;
		}else if(MapDef.menuWindowFlag == true){
			return false;
		}else if(missionEvent.active == true){
			return false;
		}
		
		//全カウントチェック
		for(int i=0; i<occurMission.Count; i++){
			bool Clear = false;
			
			// Runs for every active mission before its clear test and may schedule a scene change,
			// which sets isNextGoing.
			checkEventAfter(occurMission[i]);
			// A mission counts as done only if all three WorkClear entries are true. For example,
			// {true,false,true} stops at index 1 with Clear false.
			for(int j=0; j<3; j++){
				if(occurMission[i].WorkClear[j] == true){
					Clear = true;
				}else{					
					Clear = false;
				}
				if(!Clear){
					break;
				}
			}
			
			//ClearTypeが1の場合は消していい
			if(Clear == true && occurMission[i].IsNew == false){	//Close判定中に開くと進行不能になる為IsNewがオフになるまで待つ ※SetCloseCheck()複雑化するからやめてー
				//クリアしたMissionがあったらクリアセット
				SetClear(occurMission[i]);
				// SetClear removes the mission from occurMission, so the loop stops here to avoid
				// walking shifted indexes. The next call handles any other finished mission.
				break;//ＳｅｔClear()は一度で終わらすのでここまで
			}
		}
		
		//チェックは終わらせておく
		mCCount.clearCheck = false;
		// The flag is reset even when nothing cleared.
		return false;
	}
	
    //================================================================
    //イベントが発生されているか
    //================================================================
	public bool CallEventCheck(MissionData mData){
		//アクションが０だったらFalseが返ってきてしまう
		
		for(int j=0; j<occurMission.Count; j++){
			// Returns false only for an active mission with a non-zero work slot already cleared.
			// A mission not in the active list always yields true.
			if(occurMission[j].MissionID == mData.MissionID){
				for(int i=0; i<3; i++){
					if(occurMission[j].WorkActionID[i] != 0 && occurMission[j].WorkClear[i] == true){
						return false;
					}
				}
			}
		}
		return true;
	}
	
	
//==================================================================================================
//Close判定
//==================================================================================================
	
    //================================================================
    //Close判定
    //================================================================
	public void CheckCloseMission(){
		// Each sub-call withdraws at most one mission and reports whether it did, so the loop
		// repeats until a full scan finds nothing. Data is saved once if anything changed.
		bool change = false;
		while(true){
			if(CheckCloseMissionSub()){
				change = true;
			}else{
				break;
			}
		}
		
		if(change){
			SaveData();
		}
	}
	
    //================================================================
    //Close判定
    //================================================================
	private bool CheckCloseMissionSub(){
		bool flag = false;
		for(int i=0; i<occurMission.Count; i++){
			flag = false;
			// Every active mission is tested against its failure rule in list order; a non value
			// never withdraws.
			switch((CloseAction)occurMission[i].FailureActionID){
			case CloseAction.non:
				flag = false;
				break;
			case CloseAction.Expiration:
				flag = Check_CloseMissionExpiration(occurMission[i]);
				break;
			case CloseAction.Timeout:
				flag = Check_CloseMissionTimeout(occurMission[i]);
				break;
			case CloseAction.otherMissionOccur:
				flag = Check_CloseMissionOtherMissionOccur(occurMission[i]);
				break;
			case CloseAction.otherMissionClear:
				flag = Check_CloseMissionOtherMissionClear(occurMission[i]);
				break;
			}
			
			if(flag){
				// The list has just changed, so the scan returns at once and CheckCloseMission
				// starts a fresh one.
				CloseOccurMission(occurMission[i]);
				return true;
			}
		}
		return false;
	}
	
    //================================================================
    //Close判定内
    //================================================================
	private bool Check_CloseMissionExpiration(MissionData mData){
		//未作成
		return false;
	}
	
    //================================================================
    //Close判定内
    //================================================================
	private bool Check_CloseMissionTimeout(MissionData mData){
		//未作成
		return false;
	}
	
    //================================================================
    //Close判定内
    //================================================================
	private bool Check_CloseMissionOtherMissionOccur(MissionData mData){
		// Withdraws the mission while the mission whose ID is FailureArg1 is in the active list.
		for(int i=0; i<occurMission.Count; i++){
			if(occurMission[i].MissionID == mData.FailureArg1){
				return true;
			}
		}
		return false;
	}
	
    //================================================================
    //Close判定内
    //================================================================
	private bool Check_CloseMissionOtherMissionClear(MissionData mData){
		// Withdraws the mission once the mission whose ID is FailureArg1 has its clear flag set.
		return mSave.GetClearFlag(mData.FailureArg1);
	}

    //================================================================
    //Closeミッション
    //================================================================
	private void CloseOccurMission(MissionData mData){
		//本当にクローズしたかセーブ
		CloseMission(mData);
		
		// Must follow CloseMission, because CallBtnOff hides only buttons whose mission already
		// has its clear flag.
		CallBtnOff();
		
		// Removing before SaveBreakData keeps the withdrawn mission out of the saved slots.
		occurMission.Remove(mData);		
		CheckMissionBtnNewFlag();
		SaveBreakData();
	}
	
    //================================================================
    //クローズ
    //================================================================
	private void CloseMission(MissionData mData){
		// Withdrawal reuses the clear flag, so the mission is never raised again and satisfies
		// missionClear conditions that name it.
		mSave.SetClearFlag(mData.MissionID, true);
	}
	
	
//==================================================================================================
//クリア後処理
//==================================================================================================
	
    //================================================================
    //クリア後処理
    //================================================================
	private void checkEventAfter(MissionData mData){
		
		// Returns at once when CallEventCheck is false, which means a work slot of this active
		// mission is already cleared.
		Debug.Log(mData.ConditionActionID[0]);
		//リストにないイベントの場合
		if(CallEventCheck(mData) == false){
			return;
		}
		
		//達成条件がイベント
		if(mData.ConditionActionID[0] == 1){
			// Applies only when the first condition is event_ (value 1); ConditionArg2[0] chooses
			// the follow-up.
			switch((EventAfter)mData.ConditionArg2[0]){
			case EventAfter.avatar_open:	//アバター編集画面起動
			{
					// Each follow-up uses a zero-delay repeating invoke that cancels itself on its
					// first run, so it behaves as a deferred one-shot call.
					InvokeRepeating("goAvatarEdit",0.0f,0.1f);
					// Blocks further appearance passes until Start runs again.
					isNextGoing = true;
			}
				break;
			case EventAfter.tutorial_battle:	//チュートリアルバトル
			{
					InvokeRepeating("goTutorialBattle",0.0f,0.1f);
					isNextGoing = true;
			}
				break;
			case EventAfter.tutorial_mafia:	//チュートリアルマフィア
			{
					InvokeRepeating("goTutorialMafia",0.0f,0.1f);
					isNextGoing = true;
			}
				break;
			}
		}
		
		
		
		//クリア条件が布施区領
		switch((OccurCheckAction)mData.ConditionActionID[0]){
		case OccurCheckAction.ExpansionResourcesAsset:	//土地の拡張
			for(int i=0; i<3; i++){
				// Picks the first work slot with action 36 whose counter is still 0 and not
				// cleared. The opponent is set from WorkArg1, and the battle is launched once for
				// that slot.
				if(mData.WorkActionID[i] == 36 &&
				mData.WorkCounter1[i] == 0 &&
				mData.WorkClear[i] == false){
					
					//対戦相手
					BattleEntrance.SetOccupation(mData.WorkArg1[i]);
					// Raising the counter to 1 marks the battle as launched, so later calls skip
					// this slot; checkResetEvent zeroes it on the next load.
					mData.WorkCounter1[i]++;
					
					InvokeRepeating("goFreeBattle",0.0f,0.1f);
					isNextGoing = true;
					break;
				}
			}
			break;
		}
	}
	
	
    //================================================================
    //指定した戦闘が実行済みだったら戻して戻りをなしにする
    //================================================================
	private void checkResetEvent(){
		// Nothing to reset when no missions are active.
		if(occurMission.Count <= 0){
			return;
		}
		
		List<MissionData> mList = new List<MissionData>();
		mList.Clear();
		
		//振り分けて、もし一回でも戦闘も呼んで戻りが無かったらカウントを０にする。
		for(int i=0; i<occurMission.Count; i++){
			for(int j=0; j<3; j++){
				
				MissionData m = occurMission[i];
				bool flag = false;
						
				// Scans all three condition slots; a mission qualifies if any slot is
				// ExpansionResourcesAsset.
				switch((OccurCheckAction)m.ConditionActionID[j]){
				case OccurCheckAction.ExpansionResourcesAsset:	//土地の拡張
					for(int p=0; p<3; p++){
						// A launched but uncleared battle slot has its counter put back to 0, and
						// the mission is collected; the breaks below add each mission at most
						// once.
						if(m.WorkActionID[p] == 36 &&
						m.WorkCounter1[p] != 0 &&
						m.WorkClear[p] == false){
							
							//クリア条件をコントロールしていた値を戻す
							m.WorkCounter1[p] = 0;
							//なくなってしまうのでとっておく
							mList.Add(m);
							
							flag = true;
							break;
						}
					}
					break;
				}
				
				if(flag){
					break;
				}
			}
		}
		
		if(mList.Count > 0){
			for(int i=0; i<mList.Count; i++){
				// Removal happens after the scan so the loop's indexes stay valid. Collected
				// missions leave the active list and can be raised again by the appearance check.
				occurMission.Remove(mList[i]);
			}
		}
		
	}
	
//==================================================================================================
//クリア後処理
//==================================================================================================
	
    //================================================================
    //アバター編集
    //================================================================
	void goAvatarEdit(){
		Debug.Log("Next AvatarEdit");
		
		//直接繋ぐとバグるのでワンクッション
		SeqList.AvatarRegister.EntryLoading(true);
		
		// Cancelled after the first run so the scene load is requested once.
		CancelInvoke("goAvatarEdit");
	}
	
    //================================================================
    //チュートリアル
    //================================================================
	void goTutorialBattle(){
		Debug.Log("Next TutorialBattle");
		
		// The tutorial is flagged on the battle entrance before the battle scene starts loading.
		BattleEntrance.SetTutorial();
		
		//直接繋ぐとバグるのでワンクッション
		SeqList.Battle.EntryLoading(true);
		
		CancelInvoke("goTutorialBattle");
	}
	
    //================================================================
    //戦闘
    //================================================================
	void goFreeBattle(){
		//領地設置用の戦闘
		Debug.Log("Next FreeBattle");
		
		
		//直接繋ぐとバグるのでワンクッション
		SeqList.Battle.EntryLoading(true);
		
		// One-shot like the other follow-ups; the opponent was already set in checkEventAfter.
		CancelInvoke("goFreeBattle");
	}
	
    //================================================================
    //マフィア参加
    //================================================================
	void goTutorialMafia(){
		//無国籍状態だったら死ぬのでその対処
		Debug.Log("Next TutorialMafia");	
		
		// With no mafia name, registration runs before the mafia scene loads.
		if(string.IsNullOrEmpty(GameResData.mafiaData.mafiaName)){
			MafiaStateStartEnd.MafiaStartRegisterOnly();
		}
		
		//直接繋ぐとバグるのでワンクッション
		SeqList.Mafia.EntryLoading(true);
		
		CancelInvoke("goTutorialMafia");
	}

//==================================================================================================
//ミッション表示、削除、アイコンチェック
//==================================================================================================
	
    //================================================================
    //ミッションボタン登場
    //================================================================
	private void CreateCallBtn(MissionData mData){
		
		// When all six holders are active the mission is dropped, and it is not added to
		// occurMission either. Otherwise it goes into the first inactive holder.
		int cnt = GetMissionCount();
		if(cnt < 6){
			occurMission.Add(mData);
			for(int i=0;i<6;i++){
				if(callBtn[i].active == false){
					NGUITools.SetActive(callBtn[i], true);
					callbtnSpt[i].setData(mData);
					break;
				}
			}
		}
		
		//１つでもアイコンがNewアニメ中
		CheckMissionBtnNewFlag();
	}
	
    //================================================================
    //イベントボタン表示
    //================================================================
	private void CallEventPanel(int num){
		// IsNew is cleared here because ClearCountCheck clears only missions whose IsNew is false.
		occurMission.Add(MData[num]);
		NGUITools.SetActive(missionEvent, true);
		// The panel is activated before data is passed, and isOpen is set so Update treats the UI
		// as open straight away.
		MissionWindow.SetEventOpen(missionEvent);
		
		//発生イベントデータを渡す
		m_event.setData(false, MData[num], false);
		
		MData[num].IsNew = false;
		isOpen = true;
	}
	
//==================================================================================================
//ミッションデータ操作
//==================================================================================================
	void SetOccurData(){
		//イベントがあり、かつ実行済みだったらフラグを戻して戻りをなしにする
		checkResetEvent();
		
		
		//発生ミッションにワークファイルから引っ張ってきたデータを作る
		int j = 0;
		
		//前回の記憶があったらとってくる
		for(int i=0; i<occurMission.Count; i++){
			// Only missions that checkAbleMakeBreakData accepts get a slot, and they take slots 0,
			// 1 and so on in list order. If a slot is already active, j still advances and the
			// mission gets no button.
			if(checkAbleMakeBreakData(occurMission[i])){
				if(callBtn[j].active == false){
					NGUITools.SetActive(callBtn[j], true);
					callbtnSpt[j].setData(occurMission[i]);
				}	
				j++;
			}
		}
		
		//１つでもアイコンがNewアニメ中
		CheckMissionBtnNewFlag();
	}
	
	
//==================================================================================================
//ミッションデータ操作
//==================================================================================================
	void SetBreakData(){
		// Saved slot i is restored only into an empty holder i, and an ID of -1 marks an unused
		// slot.
		for(int i=0; i<6; i++){
			MissionClearStatus.MissionBreakData data = mSave.GetBreakData(i);
			
			if(callBtn[i].active == false &&  data.ID != -1){
				for(int j=0; j<MData.Count; j++){
					// The saved state is applied only to an uncleared definition with the same ID.
					// Its IsNew, counters and per-slot clear flags are restored before it rejoins
					// occurMission.
					if( mSave.GetClearFlag(MData[j].MissionID) == false &&  data.ID == MData[j].MissionID){
						MData[j].IsNew = data.IsNew;
						MData[j].setCounter(data.Arg1, data.Arg2);
						MData[j].setWorkClear(data.Clear);
						
						NGUITools.SetActive(callBtn[i], true);
						
						occurMission.Add(MData[j]);
						callbtnSpt[i].setData(occurMission[occurMission.Count-1]);
					}
				}
			}
		}
		
		//１つでもアイコンがNewアニメ中
		CheckMissionBtnNewFlag();
	}
	
    //================================================================
    // ミッションの内容をセーブ
    //================================================================
	void SaveBreakData(){
		//全データを初期化
		MissionClearStatus.MissionBreakData data = new MissionClearStatus.MissionBreakData();
		
		// All six saved slots are first overwritten with a fresh default entry, so missions that
		// have since left occurMission do not linger.
		for(int i=0; i<6; i++){
			mSave.SetBreakData(i, data);
		}
		
		if(occurMission.Count == 0 ){
			return;
		}
		
		//引っ張ってきた物で上書き
		int j = 0;
		// Savable missions are written compactly from slot 0. For example, active [eventMission,
		// A, B] gives A in slot 0, B in slot 1, and defaults in slots 2 to 5.
		for(int i=0; i<occurMission.Count; i++){
			if(checkAbleMakeBreakData(occurMission[i])){
				MissionClearStatus.MissionBreakData d = new MissionClearStatus.MissionBreakData(
					occurMission[i].Version,
					occurMission[i].MissionID,
					occurMission[i].IsNew,
					occurMission[i].WorkCounter1,
					occurMission[i].WorkCounter2,
					occurMission[i].WorkClear);
				mSave.SetBreakData(j, d);
				j++;
			}
		}
		
	}
    //================================================================
    // ミッションの内容をセーブ可能か
    //================================================================
	public static bool checkAbleMakeBreakData(MissionData mData){
		// Missions with an event_ or ExpansionResourcesAsset condition in any slot are excluded
		// from saved slots and from button restoration.
		for(int i=0; i<3; i++){
			switch((OccurCheckAction)mData.ConditionActionID[i]){
			case OccurCheckAction.event_:	//イベント
				return false;
				
			case OccurCheckAction.ExpansionResourcesAsset:	// 土地拡張資源施設
				return false;
			}
		}	

		//無く利ん場合はTrueが返ってくる
		return true;
	}
	
	
	
    //================================================================
    //ミッションボタンチェック
    //================================================================
	void CallBtnOff(){
		//クリアしたアイコンのメニュー消す
		for(int i=0;i<6;i++){
			// Hides only buttons whose mission now has its clear flag, then compacts the remaining
			// buttons to the front.
			if(callBtn[i].active == true && mSave.GetClearFlag(callbtnSpt[i].mData.MissionID)){
				NGUITools.SetActive(callBtn[i], false);
			}
			
		}
		
		sortCallBtnMdata();
	}
	
    //================================================================
    //ミッションクリア時
    //================================================================
	void SetClear(MissionData mData){
		// Clearing runs in a fixed order: optional clear message, flag update, button removal,
		// list removal, then saves.
		Debug.Log("Set Mission Clear" + mData.MissionID);
		
				
		//完了時イベントを呼ぶか
		if(mData.ClearMssage != null){
			NGUITools.SetActive(missionEvent, true);
			MissionWindow.SetEventOpen(missionEvent);
			m_event.setData(true, mData, false);
		}
		
		// A mafia-change mission flips eventStatus between 0 and 1 instead of setting its clear
		// flag, so its condition direction decides whether it can appear again.
		switch((OccurCheckAction)mData.ConditionActionID[0]){
		case OccurCheckAction.changeMafiaEvent:	//マフィア変動イベント
			if(GameResData.mafiaData.eventStatus == 1){
				GameResData.mafiaData.eventStatus = 0;//警察軍
			}else{
				GameResData.mafiaData.eventStatus = 1;//G8
			}
			break;
		default:
			//セーブフラグをON
			mSave.SetClearFlag(mData.MissionID, true);
			break;
		}
		
		
		//クリアしたアイコンのメニュー消す
		CallBtnOff();
		
		// Removed after CallBtnOff and before SaveBreakData, so the cleared mission is not written
		// back into the saved slots.
		occurMission.Remove(mData);
		
		//１つでもアイコンがNewアニメ中
		CheckMissionBtnNewFlag();
		
		SaveBreakData();
		// Uploads with the cleared mission's ID after the slot data has been rewritten.
		SaveClearMission(mData.MissionID);
		
		//強制的にダイアログを戻す
		isOpen = true;
	}
	
    //================================================================
    //ミッションアイコンの表示フラグチェック
    //================================================================
	public bool CheckMissionBtnNewFlag(){
		// The first visible button with an IsNew mission shows the label; otherwise the label is
		// hidden.
		for(int i=0; i<6; i++){
			if(callBtn[i].active && callbtnSpt[i].mData.IsNew){
				bool bl =  true;
				mBtnNewLabel.active = bl;
				return bl;
			}
		}
		
		bool bl2 =  false;
		mBtnNewLabel.active = bl2;
		return bl2;
	}
	
    //================================================================
    //表示位置の修正
    //================================================================
	void sortCallBtnMdata(){
		// Collects the missions of active holders in slot order, hides all holders, then fills
		// holders 0 to n-1. For example, active slots 0, 2 and 5 end up in slots 0, 1 and 2.
		List<MissionData> mdata = new List<MissionData>();
		mdata.Clear();
		
		for(int i=0;i<6;i++){
			if(callBtn[i].active){
				mdata.Add(callbtnSpt[i].mData);
			}
			NGUITools.SetActive(callBtn[i], false);
		}
		
		// With no active buttons, every holder simply stays hidden.
		if(mdata.Count == 0){
			return;
		}
		

		for(int i=0; i<mdata.Count; i++){
			NGUITools.SetActive(callBtn[i], true);
			callbtnSpt[i].setData(mdata[i]);
		}
	}
	
}
