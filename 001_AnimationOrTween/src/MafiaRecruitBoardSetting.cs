/*
 * Runs the recruiting board, listing either recruiting families (viewmode 0) or users awaiting a
 * scout (viewmode 1), with a step-number state machine in Update. Init fills the filter popups,
 * picks the view and sets step 1, which clears the rows; step 2 or 3 sends the query once any
 * earlier transfer ends, step 4 waits for the reply, step 5 builds rows when the board and
 * matching tab are in, and step 10 is the idle state where tab and info handlers act. Popup
 * handlers store a filter and jump to step 2 or 3. Scouting uses steps 50 to 52.
 */
using UnityEngine;

public class MafiaRecruitBoardSetting : MonoBehaviour {
	
	//--# 汎用 #############################################
	
	//外の世界
	public DB_MafiaState dbMafiaState = null;
	public MafiaFamilyInfoDownloadSub dbMafiaSub = null;
	public MafiaWebView mWebView = null;
	public InOutPanelUnion iop_me = null;//自分
	public InOutPanelUnion iop_root =null;
	
	//表示物
	public InOutPanelUnion iop_MainBoard = null;
	public InOutPanelUnion iop_MafiaData = null;
	public InOutPanelUnion iop_MafiaInfo = null;
	
	public MafiaInfos mafiaInfos = null;	
	
	public GameObject gobjBoard = null;
	public GameObject gobjInputComment = null;
	public GameObject gobjBtnA = null;
	public GameObject gobjBtnB = null;
	public GameObject gobjPopups = null;
	public GameObject gobjPopupsUser = null;
	
	public DialogInOut dioScout = null;
	
	public GameObject gobjBtnA_On = null;
	public GameObject gobjBtnA_Off = null;
	public GameObject gobjBtnB_On = null;
	public GameObject gobjBtnB_Off = null;
	public GameObject box = null;

	private InOutPanelUnion iop_btnA = null;
	private InOutPanelUnion iop_btnB = null;
	private InOutPanelUnion iop_btnA_On = null;
	private InOutPanelUnion iop_btnA_Off = null;
	private InOutPanelUnion iop_btnB_On = null;
	private InOutPanelUnion iop_btnB_Off = null;
	
	//--# 内部用 ##########################################
	
	public GameObject goPanelsRool = null;
	public GameObject goTemplateMafia = null;
	public GameObject goTemplateScout = null;
	
	public GameObject gobjScroll = null;
	public UIScrollBar scbA = null;
	
	public UILabel labelDialogScoutOK = null;
	public UIPopupListCustom popupExperience = null;
	public UIPopupListCustom popupAtmosphere = null;
	public UIPopupListCustom popupMemberNum = null;
	public UIPopupListCustom popupUserLevel = null;
	
	private int indexMember = 0;
	
	/// <summary>
	/// 0 shows recruiting families with the family popups, 1 shows scout candidates with the
	/// user-level popup; OnGoMafia and OnGoGang flip it only while step is 10.
	/// </summary>
	private int viewmode;//どちらが表示すられているので管理
	private int step;
	/// <summary>
	/// Set by OnScout so that the next step 1 jumps to step 5 and rebuilds rows from already loaded
	/// data without a new query.
	/// </summary>
	private bool isKeep;//ポップアップが表示されていないか
	
	private GameObject prefabMainBoard = null; 
	private GameObject prefabMafiaBoard = null;
	
	//----- 入力の条件数値 -----
	private int offerMenberNum = -1;
	/// <summary>
	/// All four filters are -1 until a popup sets them; the atmosphere, experience and user-level
	/// handlers also store -1 when the leading unspecified entry is picked.
	/// </summary>
	private int	offerAtmosphere = -1;
	private int offerExperience = -1;
	private int offerUserLevel = -1;
	
	//検索条件
	private int numConditionMafiaNum;		//マフィア人数当番表報酬数
	private int numConditionMafiaLv0;		//マフィアランク当番表報酬数
	private int numConditionMafiaLv1;		//マフィアランク当番表報酬数
	
	private int numConditionAverageLv0;		//マフィアランク当番表報酬数
	private int numConditionAverageLv1;		//マフィアランク当番表報酬数
	

	public GameObject dialogScout = null;
	public GameObject dialogScoutSuccess = null;
	public GameObject dialogScoutIgnore = null;
	//------------------------------------
	// Use this for initialization
	void Start () {
		iop_btnA= gobjBtnA.GetComponent<InOutPanelUnion>();
		iop_btnB= gobjBtnB.GetComponent<InOutPanelUnion>();
		iop_btnA_On= gobjBtnA_On.GetComponent<InOutPanelUnion>();
		iop_btnA_Off= gobjBtnA_Off.GetComponent<InOutPanelUnion>();
		iop_btnB_On= gobjBtnB_On.GetComponent<InOutPanelUnion>();
		iop_btnB_Off= gobjBtnB_Off.GetComponent<InOutPanelUnion>();
		
		dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
		dbMafiaSub = GameObject.Find("MafiaState").GetComponent<MafiaFamilyInfoDownloadSub>();
		
		//----- 隠れて置いてある背景メニュー -----
		prefabMainBoard = GameObject.Find("MafiaMainBoard(Clone)");
		// Reuses a board already in the scene, found by its clone name, and instantiates the
		// prefab only when none is found.
		if(prefabMainBoard == null){
			prefabMainBoard = Instantiate(Resources.Load( "Prefabs/MafiaMainBoard")) as GameObject;
		}
		iop_MainBoard = prefabMainBoard.GetComponent<InOutPanelUnion>();
		// Both boards are filled from dbMafiaState.oneMafia with the other-family flags;
		// OnMafiaInfo later activates the main board.
		iop_MainBoard.GetComponent<MafiaMainBoard>().SetMainBoardData(dbMafiaState.oneMafia,false,false);
		
		prefabMafiaBoard = GameObject.Find("MafiaMainData(Clone)");
		if(prefabMafiaBoard == null){
			prefabMafiaBoard = Instantiate(Resources.Load( "Prefabs/MafiaMainData")) as GameObject;
		}
		iop_MafiaData = prefabMafiaBoard.GetComponent<InOutPanelUnion>();
		iop_MafiaData.GetComponent<MafiaMainData>().SetMainData(dbMafiaState.oneMafia,false);
		
		mafiaInfos = MafiaStateStartEnd.getMafiaInfos();
		
		// Step 0 keeps Update idle until Init sets step 1.
		step = 0;
	}
	
	//-----------------------------------------------
	void Update () {
		
		switch(step){
		case  0:
			break;
		case  1://リストアップのリクエスト
			// After a scout dialog the list data is still loaded, so the query steps are skipped.
			if(isKeep){
				isKeep = false;
				step = 5;
				
			}else if(viewmode == 0){
				// Each branch shows only the popup set for the current view and clears the old
				// rows before its query step.
				gobjPopups.SetActiveRecursively(true);
				gobjPopupsUser.SetActiveRecursively(false);
				DeletePanel();
				step = 2;
			}else{
				gobjPopups.SetActiveRecursively(false);
				gobjPopupsUser.SetActiveRecursively(true);
				DeletePanel();
				step = 3;
			}
			
			break;
		case  2://通信中
			// Waits for any transfer still running before sending the query; popup handlers jump
			// straight here.
			if(dbMafiaState.IsDownloadFinish()){
				dbMafiaState.GetFamilyRecruitMafia(offerMenberNum,offerAtmosphere,offerExperience);
				step = 4;
			}
			break;
		case  3://通信中
			if(dbMafiaState.IsDownloadFinish()){
				dbMafiaState.GetScoutWaitUser(offerUserLevel);
				step = 4;
			}
			break;
		
		case  4:
			// Waits for the reply to the query sent in step 2 or 3.
			if(dbMafiaState.IsDownloadFinish()){
				step ++;
			}
			break;
		case  5://IN待ち
			// Rows are built only once the board is in and the tab for the current view is on;
			// until then step stays 5 and is checked every frame.
			if(iop_me.IsOn()){
				if(iop_btnA.IsOn() && viewmode == 0){
					gobjPopups.SetActiveRecursively(true);
					gobjPopupsUser.SetActiveRecursively(false);
					CreatePanel();
					step ++;
				}
				if(iop_btnB.IsOn() && viewmode == 1){
					gobjPopups.SetActiveRecursively(false);
					gobjPopupsUser.SetActiveRecursively(true);
					CreatePanel();
					step ++;
				}
			}
			break;
		
		case  6:
			scbA.scrollValue =0.001f;
			step = 10;
			break;
		
		
		// In idle step 10, a GetStep of 30 from this board returns to step 0, and 30 from the root
		// panel moves to step 20, which does nothing until a handler sets another step.
		case 10://待機中
			//IO中
			if(iop_me.GetStep() == 30){
				step = 0;
			}
			if(iop_root.GetStep() == 30){
				step = 20;
			}
			break;
		case 20://IN待ち
			break;
		case 50:
			// Sends the invitation to the user chosen in OnScout; step 51 then waits for the
			// upload.
			dbMafiaState.Invitation(dbMafiaState.scoutFamily[indexMember].m_UserID,"hello!");
			step++;
			break;
		case 51:
			if(dbMafiaState.IsUploadFinish()){
				dialogScoutSuccess.SetActiveRecursively(true);//スカウト完了のダイアログ表示
				// The candidate's m_isScout is set to 0 before the list is rebuilt, so the new row
				// gets the updated flag; step 52 idles until a dialog handler sets step 1.
				dbMafiaState.scoutFamily[indexMember].m_isScout = 0;
				CreatePanel();//リストを書き換え
				step = 52;
			}
			break;
		case 52:
			break;
		
			
		}
	}
	//----------------------------------------------------------
	public void Init(){
		
		// Parameter 3 opens the scout-candidate view; any other value opens the family view and
		// shows tab A as selected. Both tabs are switched on either way.
		if(iop_me.GetParam() == 3){
			viewmode = 1;//族）
			iop_btnA.SetOn(0,true);//中の世界
			iop_btnB.SetOn(0,true);//中の世界
		}else{
			viewmode = 0;//マフィア
			iop_btnA.SetOn(0,true);//中の世界
			iop_btnB.SetOn(0,true);//中の世界
			
			BtnA_On();
			Debug.Log("PanelInit");
		}
		step = 1;
		// Atmosphere, experience and user-level popups get an unspecified entry at index 0 with
		// the data entries after it, so popup index n maps to data index n-1; the member-count
		// popup has no such entry and preselects its first item.
		UIPopupListCustom pop = popupAtmosphere.GetComponent<UIPopupListCustom>();
		pop.items.Clear();
		
		int cnt = dbMafiaState.m_offerDataList.Atmosphere.Length;
		pop.items.Insert(0,Localize.GetString("MN_PopList0"));//指定しない
		for(int ii = 0; ii < cnt; ii++){
			pop.items.Insert(ii+1,dbMafiaState.m_offerDataList.Atmosphere[ii].textData);
		}
		Debug.Log(pop.items.Count);
		
		UIPopupListCustom pop2 = popupExperience.GetComponent<UIPopupListCustom>();
		pop2.items.Clear();
		
		cnt = dbMafiaState.m_offerDataList.Experience.Length;
		pop2.items.Insert(0,Localize.GetString("MN_PopList0"));//指定しない
		for(int ii = 0; ii < cnt; ii++){
			// Experience texts are shortened to fit the popup before insertion, so later
			// selections are matched against the shortened strings.
			string str = NGUICommon.GetStringScaleAuto(pop2.font,dbMafiaState.m_offerDataList.Experience[ii].textData,pop2.transform.localScale.x,8);
			pop2.items.Insert(ii+1,str);
		}
		
		UIPopupListCustom pop3 = popupMemberNum.GetComponent<UIPopupListCustom>();
		pop3.items.Clear();
		
		cnt = dbMafiaState.m_offerDataList.CondMember.Length;
		for(int ii = 0; ii < cnt; ii++){
			pop3.items.Insert(ii,dbMafiaState.m_offerDataList.CondMember[ii].textData);
		}
		pop3.selection = pop3.items[0];
		
		UIPopupListCustom pop4 = popupUserLevel.GetComponent<UIPopupListCustom>();
		pop4.items.Clear();
		
		cnt = dbMafiaState.m_offerDataList.CondLevel.Length;
		pop4.items.Insert(0,Localize.GetString("MN_PopList0"));//指定しない
		for(int ii = 0; ii < cnt; ii++){
			pop4.items.Insert(ii+1,dbMafiaState.m_offerDataList.CondLevel[ii].textData);
		}
	}
	//-----------------------------------------------
	
	private void BtnA_On(){
		// Tabs switch by moving the on and off sprites between the origin and x = 1000 instead of
		// activating them; the box goes to y 200 here and 272 in BtnB_On.
		iop_btnA_On.transform.localPosition = Vector3.zero;
		iop_btnA_Off.transform.localPosition = new Vector3(1000,0,0);
		iop_btnB_Off.transform.localPosition = Vector3.zero;
		iop_btnB_On.transform.localPosition = new Vector3(1000,0,0);
		Vector3 u = new Vector3();
		u = box.transform.localPosition;
		u.y = 200;
		box.transform.localPosition = u;
	}
	private void BtnB_On(){
		iop_btnB_On.transform.localPosition = Vector3.zero;
		iop_btnB_Off.transform.localPosition = new Vector3(1000,0,0);
		iop_btnA_Off.transform.localPosition = Vector3.zero;
		iop_btnA_On.transform.localPosition = new Vector3(1000,0,0);
		Vector3 u = new Vector3();
		u = box.transform.localPosition;
		u.y = 272;
		box.transform.localPosition = u;
	}
	private void BtnB_Off(){
	}
	
	//-----------------------------------------------
	private void CreatePanel(){
		
		// Rows are always rebuilt from scratch from the data DB_MafiaState currently holds.
		DeletePanel();
		
		int num = 0;
		if(viewmode == 0){
		
			Vector3 u = new Vector3();
			u = gobjScroll.transform.localPosition;
			u.y = -130;
			gobjScroll.transform.localPosition = u;
			
			// NGUI clipRange holds center x, center y, width and height, so only the vertical
			// center and clip height change: 5 and 325 here, 0 and 315 in the scout view.
			Vector4 v = new Vector4();
			v = gobjScroll.GetComponent<UIPanel>().clipRange;
			v.y = 5;
			v.w = 325;
			gobjScroll.GetComponent<UIPanel>().clipRange = v;
		
			
			// A missing state object or result array gives an empty list instead of an exception.
			if(dbMafiaState == null){
				num = 0;
			}else if(dbMafiaState.recruitMafia == null){
				num = 0;
			}else{
				num = dbMafiaState.recruitMafia.Length;
			}
			
			Debug.Log("CreatePanel:" + num);
			int m = 0;
			for(int i = 0 ; i < num ; i ++){
		    		// ローカル変数として宣言
		    		
		    		GameObject obj = Instantiate(goTemplateMafia) as GameObject;
		    		obj.transform.parent = goPanelsRool.transform;
		    		obj.transform.localScale = Vector3.one ;
		    		// Family rows are 150 units apart and scout rows 195. OnScout, OnScoutName and
		    		// OnMafiaInfo index the arrays with the id they receive, so the id given to
		    		// each row must stay its array index.
		    		obj.transform.localPosition = new Vector3(0,-m*150,0);
		    		
		    		MafiaPanelOne mpo = obj.GetComponent<MafiaPanelOne>();
		    		if(mpo){
		    			mpo.Init(i ,
							dbMafiaState.recruitMafia[i].m_Name,
							(int)dbMafiaState.recruitMafia[i].m_Lv,
							dbMafiaState.recruitMafia[i].m_FamilyNum,
							dbMafiaState.recruitMafia[i].m_OfferLv,
							dbMafiaState.recruitMafia[i].m_OfferAtmosphere,
							dbMafiaState.recruitMafia[i].m_OfferExperience,
							dbMafiaState.recruitMafia[i].m_Lv
						);
					}
		    		m ++;
		    	}
		}else{
			
			Vector3 u = new Vector3();
			u = gobjScroll.transform.localPosition;
			u.y = -130;
			gobjScroll.transform.localPosition = u;
			
			Vector4 v = new Vector4();
			v = gobjScroll.GetComponent<UIPanel>().clipRange;
			v.y = 0;
			v.w = 315;
			gobjScroll.GetComponent<UIPanel>().clipRange = v;
			
			if(dbMafiaState == null){
				num = 0;
			}else if(dbMafiaState.scoutFamily == null){
				num = 0;
			}else{
				num = dbMafiaState.scoutFamily.Length;
			}
			int m = 0;
			for(int i = 0 ; i < num ; i ++){
		    		// ローカル変数として宣言
		    		GameObject obj = Instantiate(goTemplateScout) as GameObject;
		    		obj.transform.parent = goPanelsRool.transform;
		    		obj.transform.localScale = Vector3.one ;
		    		obj.transform.localPosition = new Vector3(0,-m*195,0);
		    		
		    		MafiaFamilyOne mpo = obj.GetComponent<MafiaFamilyOne>();
		    		if(mpo){
		    			mpo.Init(i
						,1//0マフィア1族
						,0//アイコン
						,(int)dbMafiaState.scoutFamily[i].m_Lv
						,(int)dbMafiaState.scoutFamily[i].m_MP
						,(int)dbMafiaState.scoutFamily[i].m_Atk
						,(int)dbMafiaState.scoutFamily[i].m_Def
						,dbMafiaState.scoutFamily[i].m_Name
						,dbMafiaState.scoutFamily[i].m_PostName
						,dbMafiaState.scoutFamily[i].m_BestUnit
						,true
						,dbMafiaState.scoutFamily[i].m_isScout
					);
				}
				m ++;
			}
		}
		
		scbA.scrollValue =0.001f;
	}
	//-----------------------------------------------
	public void DeletePanel(){
		foreach (Transform ct in goPanelsRool.transform) {
			Destroy(ct.gameObject);
		}
	}
	//-----------------------------------------------
	private void OnGoMafia(){
		
		// Tab handlers act only in idle step 10, so clicks during loading are ignored; a switch
		// happens only from the other view and restarts loading at step 1.
		if(step != 10){
			return;
		}
		
		if(viewmode == 0){
			BtnB_On();
			viewmode = 1;
			step = 1;
		}
	}
	
	private void OnGoGang(){
		
		if(step != 10){
			return;
		}
		
		if(viewmode == 1){
			BtnA_On();
			viewmode = 0;
			step = 1;
		}
	}
	
	//-----------------------------------------------
	private void OnDebugScout(){
		OnScout(0);
	}
	//-----------------------------------------------
	private void OnDebugMafiaInfo(){
		OnMafiaInfo(0);
	}
	//-----------------------------------------------
	private void OnScout(int id){

		// Remembers which candidate the dialog is for; steps 50 and 51 read scoutFamily at this
		// index.
		indexMember = id;
		
		dioScout.InStart();
		dialogScout.SetActiveRecursively(true);
		dialogScoutSuccess.SetActiveRecursively(false);
		dialogScoutIgnore.SetActiveRecursively(false);
		labelDialogScoutOK.text = "[00c4f8]" + dbMafiaState.scoutFamily[indexMember].m_Name;
		
		isKeep = true;
		Debug.Log("scoutStart");
	}
	
	private void OnScoutCancel(){
		dioScout.OutStart();
		// Returning to step 1 with isKeep still set rebuilds the list from the loaded data.
		step = 1;
	}
	private void OnScoutOK(){
		dialogScout.SetActiveRecursively(false);
		// Hides the confirm dialog and starts the invitation in Update's step 50.
		step = 50;
	}
	
	private void OnScoutOKOK(){
		dioScout.OutStart();
		step = 1;
	}
	private void OnScoutIgnoreOK(){
		dioScout.OutStart();
		step = 1;
	}
	
	
	//-----------------------------------------------
	//マフィアボス情報
	private void OnScoutName(int id){
		
		// Opens the candidate's family info, passing close callbacks for this board and whether a
		// scout is still pending (m_isScout equals 1).
		mafiaInfos.StartFamilyInfoUser(dbMafiaState.scoutFamily[id].m_aMafiaID,
			dbMafiaState.scoutFamily[id].m_UserID,
			true,
			OnCloseMafiaFamilyInfo,
			OnFamilyInfoClose,
			dbMafiaState.scoutFamily[id].m_isScout == 1
		);
		iop_me.OutStart(true);
		dioScout.OutStart();
		
		//下のメニュー邪魔
		GameObject go = GameObject.Find("MafiaStateMain");
		MafiaStateMain dbInside = go.GetComponent<MafiaStateMain>();
		dbInside.SetMainBoardBtnOut();
		
		// Step 0 parks the state machine while the info screen is open; OnFamilyInfoClose brings
		// the board back in.
		step = 0;
		Debug.Log("OnScoutName");
	}//-----------------------------------------------
	private void OnCloseMafiaFamilyInfo(){
		GameObject.Find("MafiaStateMain").SendMessage("OnCloseBtn");
	}
	//-----------------------------------------------
	//マフィアボス情報
	private void OnMafiaInfo(int index){
		// Ignored unless the list is idle in step 10.
		if(step == 10){
			mafiaInfos.StartMafiaInfo(dbMafiaState.recruitMafia[index].m_MafiaID,
				dbMafiaState.m_isLonely ? 1 : 2,
				OnCloseMafiaFamilyInfo,
				OnMafiaInfoClose
			,null
			,0
			);
			
			prefabMainBoard.SetActiveRecursively(true);
			iop_MafiaInfo.GetComponent<MafiaInfoSetting>().SwitchMafiaGang(dbMafiaState.recruitMafia[index].m_Lv);
			iop_MafiaInfo.GetComponent<MafiaInfoSetting>().SetJoinReqButtonMode(
				dbMafiaState.recruitMafia[index].m_isRequest == 1 ? 1 : 2 
				,null);
			
			iop_me.OutStart(true);
			
			//下のメニュー邪魔
			GameObject go = GameObject.Find("MafiaStateMain");
			MafiaStateMain dbInside = go.GetComponent<MafiaStateMain>();
			dbInside.SetMainBoardBtnOut();
			
			Debug.Log("OnMafiaInfo");
		}
		
	}
	
	private void OnMafiaInfoClose(){
		// Parameter 0 here and 3 in OnFamilyInfoClose are the panel parameters that Init tests
		// against 3 when choosing the view.
		iop_me.InStart(0,true);
		iop_MainBoard.OutStart(true);
		iop_MafiaData.OutStart(true);
	}
	
	private void OnFamilyInfoClose(){
		iop_me.InStart(3,true);
		
		GameObject go = GameObject.Find("MafiaStateMain");
		MafiaStateMain dbInside = go.GetComponent<MafiaStateMain>();
		dbInside.SetMainBoardBtnIn();
	}
	//====================== popupメニュー ===========================
	//-----------------------------------------------
	private void OnSelectionChange_MemberNum(string str){
		
		// Ignored until the state and its offer data exist and the popup is filled. The
		// member-count index is stored unchanged, since that popup has no unspecified entry, and
		// step 2 re-queries with it.
		if(dbMafiaState == null){
			return;
		}
		
		if(dbMafiaState.m_offerDataList.level == null){
			return;
		}
		
		if(popupMemberNum.items.Count == 0) return;//アイテム数が0なら処理を戻す
		
		offerMenberNum = GetPopindex(popupMemberNum,str);
	    
		step = 2;
		Debug.Log(str + offerMenberNum);
	}
	//-----------------------------------------------
	//アットマスフィア人数
	private void OnSelectionChange_Atmosphere(string str){
		
		if(dbMafiaState == null){
			return;
		}
		
		if(dbMafiaState.m_offerDataList.Atmosphere == null){
			return;
		}
		
		if(popupAtmosphere.items.Count == 0) return;//アイテム数が0なら処理を戻す
		
		// Example: picking the third data entry, at popup index 3, stores 2; picking the
		// unspecified entry at index 0 stores -1.
		offerAtmosphere = GetPopindex(popupAtmosphere,str) - 1;
	    
		step = 2;
		Debug.Log(str + offerAtmosphere);
	}
	
	private void OnSelectionChange_Experience(string str){
		
		if(dbMafiaState == null){
			return;
		}
		
		if(dbMafiaState.m_offerDataList.Experience == null){
			return;
		}
		
		if(popupExperience.items.Count == 0) return;//アイテム数が0なら処理を戻す
		offerExperience = GetPopindex(popupExperience,str) - 1;
	    
		step = 2;
		Debug.Log(str + offerExperience);
	}
	
	private void OnSelectionChange_UserLevel(string str){
		
		if(dbMafiaState == null){
			return;
		}
		
		if(dbMafiaState.m_offerDataList.level == null){
			return;
		}
		
		if(popupUserLevel.items.Count == 0) return;//アイテム数が0なら処理を戻す
		
		offerUserLevel = GetPopindex(popupUserLevel,str) - 1;
	    
		// User level filters the scout list, so this re-queries through step 3 instead of step 2.
		step = 3;
		Debug.Log(str + offerUserLevel);
	}
	//-----------------------------------------------
	private int GetPopindex(UIPopupListCustom pop,string str){
		
		// Returns the first item equal to the text, or 0 when none matches, which the subtracting
		// handlers then turn into -1.
		for(int i = 0; i < pop.items.Count; i++){
			if(str == pop.items[i]){
				return i;
			}
		}
		return 0;
	}
	//-----------------------------------------------
}
