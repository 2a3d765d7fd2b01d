/*
 * Shows one organization's details and its member list, and carries a join request. MafiaInfos
 * sets the organization ID, join-button mode, callbacks and init mode, and OnIOPOn then starts
 * step 1. Step 1 requests the organization. Step 2 waits for that download and, on ErrorCode 1,
 * starts the member download. Step 3 checks whether the player is already a member, sets the join
 * button and builds the rows, and step 4 resets the scroll. Joining runs through OnJoin, OnJoinOK
 * and steps 10 to 13, and OnReturn leaves through step 30. Most handlers do nothing while
 * dbMafiaState reports an unfinished download.
 */
using UnityEngine;
using System;

public class MafiaInfoSetting : MonoBehaviour {

    public     DB_MafiaState       dbMafiaState;
    public  MafiaFamilyInfoDownloadSub dbMafiaSub;
    public     GameObject         goMemberTemplate;
    public     GameObject         goPanelsRool;
    public     GameObject         gobjJoinBtn;

    public     UILabel            labelMafiaNameInJoin;
    public     UILabel            labelMafiaNameInFixedNum;

    public     DialogInOut        dioFixedNum;
    public     DialogInOut        dioJoin;
    public     DialogInOut        dioMafiaErr;             // エラーダイアログ
    private    InOutPanelUnion    iop_me;

    public     InOutPanelUnion    iop_rboard;
    public     InOutPanelUnion    iop_finfo;
    public     InOutPanelUnion    iop_MainBoard;           // メインボード
    public     InOutPanelUnion    iop_MafiaData;           // 組織個人情報

    public     GameObject         gobjJoinBtnSetA;
    public     GameObject         gobjJoinBtnSetB;

    // join : 0 - no button , 1 - join available button , 2 - might not available join button
    private    int                gobjJoinBtnMode;        // 参加ボタンのタイプ
    /// <summary>
    /// CreatePanel also reads 2, which turns the league button off on the main board; sortInit acts
    /// only on 1.
    /// </summary>
    private    int                InitMode;               // 0:デフォルト 1:リーグ表示
    private    int                m_MafiaID;
    /// <summary>
    /// CreatePanel itself resets this to 0, so each step that calls it must set the next step
    /// afterwards.
    /// </summary>
    private    int                step = 0;
    public     UIScrollBar      scb;


    public     GameObject  SendMessageObj;
    public     string      SendFuncOnReturn;
    public     GameObject  BackGround;

    /// <summary>
    /// OnClose, step 11 and step 30 each check for null before calling, so callers may leave these
    /// unset.
    /// </summary>
    private System.Action actionOnClose;
    private System.Action actionOnBack;
    private System.Action actionOnJoin;
    
    private IdxResExcelReader       idxResText;
    
    void Start()
    {
        iop_me = GetComponent<InOutPanelUnion>();
        dbMafiaState = GameObject.Find("MafiaState0").GetComponent<DB_MafiaState>();
        dbMafiaSub   = GameObject.Find("MafiaState0").GetComponent<MafiaFamilyInfoDownloadSub>();
        // Resources.Load returns null when the asset is missing, and reading bytes from it would
        // then throw.
        TextAsset textAsset      = Resources.Load( "IdxResData/SwitchingText_MafiaMenu" ) as TextAsset;
        byte[]    binaryData     = textAsset.bytes;
        idxResText               = new IdxResExcelReader();
        idxResText.Initialize( binaryData, 20 );

        // Both boards are looked up by their clone names, so they must exist when Start runs; the
        // null checks elsewhere only matter if these fields are later cleared.
        iop_MainBoard = GameObject.Find("MafiaMainBoard(Clone)").GetComponent<InOutPanelUnion>();
        iop_MafiaData = GameObject.Find("MafiaMainData(Clone)").GetComponent<InOutPanelUnion>();

        step = 0;
    }
	
	// Update is called once per frame
	void Update () {

        // メインループ
        switch (step) {
        case 0:                                     // 非表示期間
            break;
		case 1:										// ダウンロード開始
			// パネル消す
			dbMafiaState.ClearOneMafia();
			// Builds the panel from the cleared data before OneMafia starts the request for
			// m_MafiaID; step 2 is set after it because CreatePanel reset the step to 0.
			CreatePanel();
			dbMafiaState.OneMafia(m_MafiaID);
			gobjJoinBtn.SetActiveRecursively(false);
			step = 2;
			break;
		case 2:
			if (dbMafiaState.IsDownloadFinish()) {
				// Any other ErrorCode leaves the step at 2, so this check repeats every frame.
				if (dbMafiaState.ErrorCode == 1){
					Debug.Log("One MafiaID : " + dbMafiaState.oneMafia.m_MafiaID);
					dbMafiaSub.LoadStart(1);
					step ++;
				}
				else if (dbMafiaState.ErrorCode == 0) {
					// OnReturn is passed as the dialog callback, so closing the dialog leaves this
					// screen.
					dbMafiaState.ShowErrorDialog(0,OnReturn,Localize.GetString("MN_NotExistTeam"));
					CreatePanel();
					step = 0;
				}
			}
			break;
		case 3:											// 組織メンバーのダウンロード終了待ち
			if (dbMafiaSub.isLoadEnd()) {
				// Skipped in league mode. The loop does not stop at the first match, and a match
				// forces mode 0, which hides the join button.
				if(InitMode != 1){
					for(int num = (int)dbMafiaState.oneMafiaMember.Length, i = 0; i < num; ++i){
						if(dbMafiaState.oneMafiaMember[i].m_UserID == GangJalsato.GetUserID()){
							dbMafiaState.ShowErrorDialog(0,OnReturn,Localize.GetString("MN_AlreadyJoin"));
							gobjJoinBtnMode = 0;
						}
					}
				}
				// Mode 0 deactivates the button, mode 1 shows it enabled and mode 2 shows it
				// disabled.
				gobjJoinBtn.SetActiveRecursively((0 != gobjJoinBtnMode));
				// なければ、参加ボタン
				if (gobjJoinBtnMode == 1) {
					gobjJoinBtn.GetComponent<ButtonDisabler>().EnableButton(true);
				}
				// あるなら
				else if (gobjJoinBtnMode == 2) {
					gobjJoinBtn.GetComponent<ButtonDisabler>().EnableButton(false);
				}

				CreatePanel();
				step = 4;
			}
			break;
		case 4:											// スクロール位置初期化
			scb.scrollValue = 0.01f;
			step = 0;
			break;
        case 10:                                        // 参加アップロード開始
            if (dbMafiaState.IsUploadFinish()) {
                // When anyone may join, no request is sent, yet step 11 still reads m_retJoin.
                if (dbMafiaState.oneMafia.m_joinPermission == 0) {// 誰でも入れるとき
                }else{
                    dbMafiaState.JoinRequest(m_MafiaID, "aaa");
                }
                step = 11;
            }
            break;
        case 11:                                        // 参加アップロード終了
            if (dbMafiaState.IsUploadFinish()) {
                // Step 13 is set first; the full and error results overwrite it with 12 so step 12
                // can close the join dialog first.
                step = 13;
                gobjJoinBtnSetA.SetActiveRecursively(false);
                // Result 1 locks the button into mode 2, shows set B and calls actionOnJoin.
                // Results 13 and 11 open their dialogs, and any other value only hides set A.
                if (dbMafiaState.m_retJoin == 1) {                // 参加できた=1
                    gobjJoinBtn.GetComponent<ButtonDisabler>().EnableButton(false);
                    gobjJoinBtnMode = 2;
                    gobjJoinBtnSetB.SetActiveRecursively(true);
                    if (actionOnJoin != null) {
                        actionOnJoin();
                    }
                } else if (dbMafiaState.m_retJoin == 13) {        // 組織定員満員
                    dioFixedNum.InFast();
                    labelMafiaNameInFixedNum.text = "[00c4f8]" + dbMafiaState.oneMafia.m_Name;
                    dioJoin.OutFast();
                    step = 12;
                } else if (dbMafiaState.m_retJoin == 11) {
                    dioMafiaErr.InFast();
                    step = 12;
                }
            }
            break;
        case 12:
            dioJoin.OutFast();
            step ++;
            break;
        case 13:
            step = 0;
            break;
            
        case 30:
            // Waits until this panel is fully off before running actionOnBack, then parks at step
            // 31.
            if (iop_me.IsOff()) {
				if (actionOnBack != null) {
					actionOnBack();
				}
                step = 31;
            }
            break;
            
        case 31:
            break;

        }
	}

    void OnIOPOn() {
        // The whole download restarts every time the panel comes on.
        step = 1;
    }
    void OnIOPOff() {
        DeletePanel();
    }

	// 表示パネルを作り直し
    void CreatePanel() {
        step = 0;
        // 古いのを削除
        DeletePanel();
        // メンバー人数
        int num = dbMafiaState.oneMafiaMember.Length;

        iop_MainBoard.GetComponent<MafiaMainBoard>().
			SetMainBoardData(dbMafiaState.oneMafia, false, !(InitMode==2) );
		iop_MainBoard.InStart();
		MafiaSwitchingCommon.SendMessageLocalize ( this.transform , 
		                                          dbMafiaState.oneMafia.m_Lv >= GameResData.MafiaData.MafiaRankUpLevel );
        iop_MafiaData.GetComponent<MafiaMainData>().SetMainData(dbMafiaState.oneMafia, false);
		iop_MafiaData.GetComponent<MafiaMainData>().SetWriteBtnEnable(false);
		iop_MafiaData.InStart();
		// 表示順の準備
		sortInit();
		int[] tmp = dbMafiaSub.sortedIndexFamily(1);

         // メンバーの数だけ、パネル作成
        for (int i = 0; i < num; i ++) {
			int j = tmp[i];
			// メンバー生成
            GameObject go = (GameObject)Instantiate(goMemberTemplate);
            go.transform.parent        = goPanelsRool.transform;
            go.transform.localScale    = Vector3.one;
            // Rows are 200 units apart, for example the second row (i = 1) sits at y = -200.
            go.transform.localPosition = new Vector3(0.0f, -i*200, 0.0f);
			MafiaFamilyOne mfone  = go.GetComponent<MafiaFamilyOne>();
			int				myLv;
			string			switchedPostName;
			int				postType;
			// ギルド親分の強さ講道SWITCHING
			myLv = dbMafiaState.oneMafiaMember[j].m_Lv;
			switchedPostName = dbMafiaState.oneMafiaMember[j].m_PostName;
			postType = dbMafiaState.oneMafiaMember[j].m_Post;
			// Only posts 1 and 2 get a level-based name from GetSwitchingPost; every other post
			// keeps m_PostName.
			if ( postType == 1 || postType == 2 ) {
				switchedPostName = MafiaSwitchingCommon.GetSwitchingPost(postType,false,myLv);
			}

				if (mfone) {
					mfone.Init(
							   j, 															// int           index
							   (i == 0)?0:1,    											// int           buttonType
							   i,															// int           num
							   myLv,      													// int           memberlv
							   dbMafiaState.oneMafiaMember[j].m_MP, 						// int           mp
							   dbMafiaState.oneMafiaMember[j].m_Atk,     					// int           atk
							   dbMafiaState.oneMafiaMember[j].m_Def,     					// int           def
							   dbMafiaState.oneMafiaMember[j].m_Name,    					// string        name
								switchedPostName,
							   dbMafiaState.oneMafiaMember[j].m_BestUnit,					// int           bestUnit
							   true,                                                        // bool   isNameBtn
							   1);										// int      pageindex

				}
        }
    }
    
	// Delete CreatePanel Panels
    public void DeletePanel() {
        foreach (Transform childTransform in goPanelsRool.transform) {
            Destroy(childTransform.gameObject);
        }
    }

    // （ホントは）参加ボタン
    void OnJoin() {
        // Every handler below starts with this guard, so button presses are dropped while a
        // download is running.
        if (!dbMafiaState.IsDownloadFinish()) {
            return;
        }
        dioJoin.InStart();
        gobjJoinBtnSetA.SetActiveRecursively(true);
        gobjJoinBtnSetB.SetActiveRecursively(false);
        string str = Localize.GetString("MN_RecruitJoinMess");
        // The format placeholder gets the name in the highlight color, followed by a switch back
        // to white.
        labelMafiaNameInJoin.text = string.Format(str , "[00c4f8]" + dbMafiaState.oneMafia.m_Name + "[ffffff]" );
    }
    // 参加キャンセル
    void OnJoinCancel() {
        if (!dbMafiaState.IsDownloadFinish()) {
            return;
        }
        dioJoin.OutStart();
    }
    // 参加実行
    void OnJoinOK() {
        if (!dbMafiaState.IsDownloadFinish()) {
            return;
        }
        // Only starts step 10; the join dialog stays open until step 12 or OnJoinOKOK closes it.
        step = 10;
    }
    // 参加返事（成功、もう入ってた<-処理止める）
    void OnJoinOKOK() {
        if (!dbMafiaState.IsDownloadFinish()) {
            return;
        }
        step = 0;
        dioJoin.OutStart();
    }
    // 人数制限返事
    void OnFixedNumOK() {
        if (!dbMafiaState.IsDownloadFinish()) {
            return;
        }
        dioFixedNum.OutFast();
    }
    // 組織者不在
    void OnMafiaErrOK() {
        if (!dbMafiaState.IsDownloadFinish()) {
            return;
        }
        dioMafiaErr.OutFast();
    }
    
	// 閉じる
	void OnClose() {
        if (!dbMafiaState.IsDownloadFinish()) {
            return;
        }
        // Unlike OnReturn, this calls its callback at once instead of waiting for the panel to
        // turn off.
        iop_me.OutStart(true);
        if (actionOnClose != null) {
            actionOnClose();
        }
        if (iop_MainBoard != null) {
            iop_MainBoard.OutStart(true);
            iop_MafiaData.OutStart(true);
            Debug.Log("MafiaInfoSetting : OnClose");
        }
	}

	void OnReturn() {
        if (!dbMafiaState.IsDownloadFinish()) {
            return;
        }
        // Step 30 calls actionOnBack once the slide-out completes.
        step = 30;
        iop_me.OutStart(true);
        if (iop_MainBoard != null) {
            iop_MainBoard.OutStart(true);
            iop_MafiaData.OutStart(true);
            Debug.Log("MafiaInfoSetting : OnReturn");
        }
        // メインメニュー　ON
        GameObject main = GameObject.Find ( "MafiaStateMain" );
        if ( main != null ) {
            main.GetComponent<MafiaStateMain>().SetMainBoardBtnIn();
        }
	}

	void OnUnitInfoReturn() {						// ユニットショーケースから帰る
        if (!dbMafiaState.IsDownloadFinish()) {
            return;
        }
        // Brings this panel and both boards back after the family info screen's back button.
        iop_me.InStart();
        if (iop_MainBoard != null) {
            iop_MainBoard.InStart();
            iop_MafiaData.InStart();
        }
	}

	void OnNameBtn(int id) {						// 名前ボタンを押した
        if (!dbMafiaState.IsDownloadFinish()) {
            return;
        }
		iop_me.OutStart(true);
		// Opens the family info in mode 4 with the viewed member's user ID; its back button
		// returns through OnUnitInfoReturn and its close button runs actionOnClose.
		iop_finfo.InStart(4,true);
        iop_finfo.GetComponent<MafiaFamilyInfo>().SetParamUser(4,
                                                               m_MafiaID,
                                                               dbMafiaState.oneMafiaMember[id].m_UserID,
                                                               false,
                                                               true);
        iop_finfo.GetComponent<MafiaFamilyInfo>().SetBackBtnCallback(OnUnitInfoReturn);
        iop_finfo.GetComponent<MafiaFamilyInfo>().SetCloseBtnCallback(actionOnClose);
        // The flag tells whether the viewed organization is the player's own, and its level is
        // passed along with it.
        MafiaSwitchingCommon.SendMessageLocalize ( iop_finfo.transform , 
		                                           dbMafiaState.oneMafia.m_MafiaID == dbMafiaState.myMafia.m_MafiaID , 
		                                           dbMafiaState.oneMafia.m_Lv );
        
        if (iop_MainBoard != null) {
            iop_MainBoard.OutStart(true);
            iop_MafiaData.OutStart(true);
        }
        // 背景消す
        if (BackGround != null) {
            BackGround.SetActiveRecursively(false);
        }

        // メインメニュー　OFF
        GameObject main = GameObject.Find ( "MafiaStateMain" );
        if ( main != null ) {
            main.GetComponent<MafiaStateMain>().SetMainBoardBtnOut();
        }
        Debug.Log("OnNameBtn -------------------------------> ");
	}

	public void SetMafiaId(int id) {
		m_MafiaID = id;
	}
    public void SetBackCallback(System.Action func) {
        actionOnBack = func;
    }

    public void SetCloseCallback(System.Action func) {
        actionOnClose = func;
    }
    
    /// <summary>
    /// Mode 0 hides the join button, 1 shows it enabled and 2 shows it disabled; funcJoin runs
    /// after a successful join.
    /// </summary>
    public void SetJoinReqButtonMode(int mode,System.Action funcJoin) {
        gobjJoinBtnMode = mode;
        actionOnJoin = funcJoin;
    }

	public void SetInitMode(int mode) {
		InitMode = mode;
	}

	/// <summary>
	/// In league mode the first m_FamilyNum members get m_LeagueMP copied over m_MP, so rows show
	/// league MP; m_FamilyNum above the array length would throw IndexOutOfRangeException.
	/// </summary>
	private void	sortInit(){
		// リーグ状態では、リーグポイントを登録しておく
		if (InitMode == 1) {
			int num = dbMafiaState.oneMafia.m_FamilyNum;
			for (int i = 0; i < num; ++ i) {
				dbMafiaState.oneMafiaMember[i].m_MP = dbMafiaState.oneMafiaMember[i].m_LeagueMP;
			}
		}
	}
	
	public void	SwitchMafiaGang ( int level ) {
	}

}
