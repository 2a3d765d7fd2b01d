/*
 * Drives the family home screen as a step-numbered state machine that Update advances one case per
 * frame. Start builds the board's web URL, finds the data components on the "MafiaState" object
 * and instantiates the main-board and main-data prefabs. Steps 8 to 15 then chain the requests:
 * offer table, own family, post check, family info download, league situation. Each request waits
 * for its matching finish flag before the panels slide in, the telop starts and the web view
 * opens. UI handlers move panels and mostly redirect step: 20 closes the web view, 10 reloads the
 * family and re-enters the chain, and 90 to 97 run boss handover and secession. The return button
 * calls actionReturn, which holds the handler of whichever sub-screen last showed that button.
 */
using System;
using UnityEngine;
using System.Linq;	// IEnumerable拡張メソッド

public class MafiaStateMain : MonoBehaviour
{
    public DB_MafiaState dbMafiaState;
    public DB_MafiaLeague dbMafiaLeague;

    public MafiaWebView	mWebView;
	public Transform webviewLeftUp;
	public Transform webviewRightBottom;

    public InOutPanelUnion  iop_Root;
    public InOutPanelUnion iop_Main;
    public InOutPanelUnion iop_MainBoard;
    public InOutPanelUnion iop_MafiaData;
	public InOutPanelUnion iop_FList;
	public InOutPanelUnion iop_PostList;
	public InOutPanelUnion iop_NewMafia;
    public InOutPanelUnion iop_FamilyRecruit;
    public InOutPanelUnion iop_FriendSearch;
    public InOutPanelUnion  iop_MafiaInfo;     // ファミリー情報
    public InOutPanelUnion iop_Close;
    public InOutPanelUnion iop_Return;

    private InOutPanelUnion iop_MafiaBoard;

    public GameObject buttonReturn;

    private Action actionReturn;

    /// <summary>
    /// Set in step 13 to 2 when m_myPost is 1, otherwise 0. The value 2 makes OnDropout open the
    /// boss drop-out dialog and lets DropoutBtnOnOff move the drop-out button.
    /// </summary>
    public int mMode;

    public MafiaInfos mafiaInfos;

    public GameObject buttonAdmin;

    public DialogInOut dioAdmin;
    public DialogInOut dioMafiaName;
    public DialogInOut dioAcceptionType;
    public DialogInOut dioRecruitComment;
    public DialogInOut dioRecruitCommentOpt;
    public DialogInOut dioRecruitCommentOK;
	public DialogInOut dioRecruitCommentErr;
	public DialogInOut dioDropOut;
	public DialogInOut dioDropOutMsg;
    public DialogInOut dioBossDropOut;

    public DialogInOut dioShareType;
    public DialogInOut dioMafiaNameChgOk;
    public DialogInOut dioMafiaNameChgFailure;
    public DialogInOut dioChgBoss;
    public DialogInOut dioChgBossOK;
    public DialogInOut dioChgBossInfo;

	public DialogInOut dioSearchFriend;

    public DialogInOut dioBbsWright;

    public MafiaFamilyOne panelChgBossOK;
    public PanelMafiaAdminSetting settingAdminPanel;
    public PanelAcceptionTypeSetting settingAcceptionTypePanel;
    public PanelNewMafiaRegSetting settingNewMafiaRegPanel;

    public GameObject leagueCircleRed;
    public GameObject leagueCircleBlue;

    public ActivityTelop aTelop;

    public GameObject gobjDropOutBtn;   //脱退ボタン

    private GameObject	prefabMainBoard;
    private GameObject	prefabMafiaData;

//脱退用ダイアログ
	public GameObject gobjDropOutOK;
	public GameObject gobjDropOutTimeErr;
	public GameObject gobjDropOutNoMember;

	/// <summary>
	/// Member index chosen in OnChgBossNext and used by steps 90 and 97 as the new boss. It is
	/// reset to -1 when plain secession is taken instead of a handover.
	/// </summary>
	private int indexNextBoss;
    /// <summary>
    /// Current case of the Update state machine. Cases 0, 16, 21 and 40 are idle waits that hold
    /// until a handler writes a new value.
    /// </summary>
    private int step;
    /// <summary>
    /// True until the first league download finishes in step 14, so the telop is started and filled
    /// only once. Later passes only resume it, unless InitTelop sets this again.
    /// </summary>
    private bool isFirst;
    private string Url = string.Empty;
    public Dialog dialog;
    /// <summary>
    /// Awake runs before Start, so the first MyMafia call in step 10 gets true. It is cleared once
    /// step 11 completes normally, so error code 10 leads to the new-family screen only while this
    /// is still true.
    /// </summary>
    private bool isAwake = false;
	/// <summary>
	/// Set to false by the list and search return handlers so that step 15 skips opening the web
	/// view once while the admin dialog is shown again. Step 15 sets it back to true.
	/// </summary>
	private bool isWebViewSet=true;

	void Awake()
	{
		isAwake = true;
	}

    void Start()
    {
        // The user id and type=0 are fixed into the query once here. OnStartWebView,
        // OnUpdateWebView and step 15 all load this same URL.
        Url = defineURL.GANG_BBS_MEMBERREAD + "?uid=" + GangJalsato.GetUserID() +"&type=0";

        // Step 8 is the entry point of the loading chain in Update.
        step = 8;
        isFirst = true;

        dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
        dbMafiaLeague = GameObject.Find("MafiaState").GetComponent<DB_MafiaLeague>();

        iop_MafiaBoard = GameObject.Find("iop_MafiaBoard").GetComponent<InOutPanelUnion>();
        // Both prefabs are created at runtime and shrunk to 0.003125 (1/320) on every axis. Their
        // InOutPanelUnion components replace whatever was assigned to iop_MainBoard and
        // iop_MafiaData.
        prefabMainBoard = Instantiate(Resources.Load("Prefabs/MafiaMainBoard")) as GameObject;
        iop_MainBoard = prefabMainBoard.GetComponent<InOutPanelUnion>();
		Vector3 scale = prefabMainBoard.transform.localScale;
		scale.x = 0.003125f;
		scale.y = 0.003125f;
		scale.z = 0.003125f;
		prefabMainBoard.transform.localScale = scale;

        prefabMafiaData = Instantiate(Resources.Load("Prefabs/MafiaMainData")) as GameObject;
        iop_MafiaData = prefabMafiaData.GetComponent<InOutPanelUnion>();
        prefabMafiaData.transform.localScale = scale;
    }

    private void WriteBtnUpdate()
    {
        // The write button is enabled under the same m_myPost == 1 condition that step 13 uses for
        // mMode 2.
        prefabMafiaData.GetComponent<MafiaMainData>().SetWriteBtnEnable(dbMafiaState.m_myPost == 1);
    }

    void Update()
    {
        switch (step)
        {
			case 0:
				break;
            case 8:
                // Each request step is followed by a step that polls IsDownloadFinish. This keeps
                // at most one request in flight and makes the next step read completed data.
                dbMafiaState.GetOfferTbl();
                step++;
                break;

            case 9:

                if (dbMafiaState.IsDownloadFinish())
                {
                    step++;
                    Debug.Log("MafiaStartDL");
                }
                break;

            case 10:

                // Step 10 is also the re-entry point for every return handler and cancel path, so
                // the family data is reloaded each time the main screen comes back.
                mafiaInfos = MafiaStateStartEnd.getMafiaInfos();
                mafiaInfos.BGOnOff(false);

                Debug.Log("MafiaStateMain:startDB");
                dbMafiaState.MyMafia(isAwake);

                mWebView.SetOnWebView();

                buttonReturn.SetActiveRecursively(false);

                step++;
                break;

            case 11:

                if (dbMafiaState.IsDownloadFinish())
                {
                    // If error 10 arrives after isAwake has already been cleared, the condition
                    // falls through to the normal path and the post check still runs.
                    if (dbMafiaState.ErrorCode == 10)
                    {
                        //脱退：マフィア一覧ではMyMafia.m_isLonelyを参照すべし
						if (isAwake) {
							DropOutMsgSet(-1);
							step = 20;
							return;
						}
                    }
                    else if (MafiaStateStartEnd.isMafiaRegisterOnly)
                    {//マフィア新規設立だけやりたい
                        // OnCloseBtn has already set step to 20, so returning here leaves the
                        // machine waiting to close the web view instead of continuing to the post
                        // check.
                        OnCloseBtn();
                        MafiaStateStartEnd.isMafiaRegisterOnly = false;
                        return;
                    }

                    isAwake = false;

                    dbMafiaState.ChkPost();

                    step++;
                }
                break;

            case 12:

                if (dbMafiaState.IsDownloadFinish())
                {
                    GameObject.Find("MafiaState").GetComponent<MafiaFamilyInfoDownloadSub>().LoadStart(0);
                    Debug.Log("MafiaFamilyInfoDownloadSub");

                    step++;
                }
                break;

            case 13:

                // Waits on the family info download that was started with LoadStart(0) in step 12
                // before any panel slides in.
                if (!GameObject.Find("MafiaState").GetComponent<MafiaFamilyInfoDownloadSub>().isLoadEnd())
                {
                        break;
                }

                iop_MainBoard.InStart();

                iop_MafiaData.InStart();
                iop_Main.InStart();

                iop_Close.InStart();
                iop_Return.InStart();

                buttonReturn.SetActiveRecursively(false);

                if (dbMafiaState.m_myPost == 1)
                {
                    mMode = 2;
                }
                else 
{
                    mMode = 0;
                }

                // StartMain must run after mMode is decided, because it passes mMode to the admin
                // settings panel.
                StartMain();
                WriteBtnUpdate();

                // Only affects the screen when mMode is 2; the button is shown when the member is
                // not alone in the family.
                DropoutBtnOnOff(!dbMafiaState.m_isLonely);
                SetMafiaParamsLabel();

                // The league request made here is what step 14 waits on before touching the telop.
                dbMafiaLeague.TacticalSituation();
                step++;
                break;

            case 14:

                if (dbMafiaLeague.IsDownloadFinish())
                {
                    if (isFirst)
                    {
                        aTelop.StartTelop();
                        UpdateTelop();
                        isFirst = false;
                    }
                    else
                    {
                        aTelop.ResumeTelop();
                    }
                    step++;
                }
                break;

            case 15:
                // Waits until this object's own panel reports fully on before the web view is
                // placed. The corner transforms supply screen positions only after the panel has
                // arrived.
                if (GetComponent<InOutPanelUnion>().IsOn())
                {
                    // GetOnWebView reflects the SetOnWebView call made in step 10.
                    if (mWebView.GetOnWebView() && isWebViewSet){
						mWebView.StartWebView(webviewLeftUp.position, webviewRightBottom.position, Url, new Action<string>(OnClickWebView));
						Debug.Log("OpenWebView");
					}

                    step = 16;
					isWebViewSet=true;
                }
                break;

            case 16:
                break;

            case 20:   //MafiaTopへ
                mWebView.EndWebView();
                step = 21;
                break;

            case 21:
                break;

            case 40:

                break;

            // Entered from OnChgBossDropOut after OnChgBossNext has stored the chosen member
            // index.
            case 90:
                //ファミリートップ次期ボスへの確認です
                Debug.Log("shift->"+dbMafiaState.myMafiaMember[indexNextBoss].m_Name);
                dbMafiaState.BossSecession(dbMafiaState.myMafiaMember[indexNextBoss].m_UserID);
                step = 91;
                break;

            case 91:
                // Waits on the upload flag, not the download flag, because the handover is a send.
                if (dbMafiaState.IsUploadFinish())
                {
                    dioChgBossOK.OutStart();
					// A result of 1, or any value not listed below, falls through to DropOutMsgSet
					// with the chosen next boss. Result 11 goes to plain secession at step 95, and
					// the other listed codes show a message and park the machine at step 0.
					if (dbMafiaState.m_retBossSecession != 1){
						if (dbMafiaState.m_retBossSecession == 11){//自分がボスに無い
							indexNextBoss = -1;
							step = 95;
							break;
						}else if (dbMafiaState.m_retBossSecession == 13 || dbMafiaState.m_retBossSecession == 15){//次期ボスがメンバーでない
							dioDropOutMsg.InStart();
							gobjDropOutOK.SetActiveRecursively(false);
							gobjDropOutTimeErr.SetActiveRecursively(false);
							gobjDropOutNoMember.SetActiveRecursively(true);
							step = 0;
							break;
						}else if (dbMafiaState.m_retBossSecession == 14){//ランキング中
							dioDropOutMsg.InStart();
							gobjDropOutOK.SetActiveRecursively(false);
							gobjDropOutTimeErr.SetActiveRecursively(true);
							gobjDropOutNoMember.SetActiveRecursively(false);
							step = 0;
							break;
						}else if (dbMafiaState.m_retBossSecession == 100){//移譲失敗
							// DialogOK is passed as the close callback, so the web view is
							// reopened once the dialog has finished closing.
							dialog.Init(Localize.GetString("MN_RemoveError"), "OK", DialogOK, null);
							dialog.Open(false);
                            step = 0;
                            break;
						}
					}
					DropOutMsgSet(indexNextBoss);
					step = 0;
				}
                break;

			case 95:
				// Reached from OnDropOutOK or from step 91 with result 11; step 96 then polls for
				// the upload result.
				dbMafiaState.Secession();
				step = 96;
				break;

			case 96:

				if (dbMafiaState.IsUploadFinish())
				{
					dioAdmin.OutStart();
					dioDropOut.OutStart();

					// Failure codes 100, 11 and 15 park the machine at step 0. Only 100 shows a
					// dialog whose close callback restores the web view.
					if (dbMafiaState.m_retSecession == 100){//脱退失敗
						dialog.Init(Localize.GetString("MN_RemoveError"), "OK", DialogOK, null);
						dialog.Open(false);
                        step = 0;
                        break;
					}else if (dbMafiaState.m_retSecession == 11){//自分がボスでない
                        step = 0;
                        break;
                    }else if (dbMafiaState.m_retSecession == 15){
                        step = 0;
                        break;
                    }
					// On success only the message is shown. The switch to the new-family screen
					// waits for OnDropOutMsgOK, which goes through step 97.
					dioDropOutMsg.InStart();
					gobjDropOutOK.SetActiveRecursively(true);
					gobjDropOutTimeErr.SetActiveRecursively(false);
					gobjDropOutNoMember.SetActiveRecursively(false);
					indexNextBoss = -1;
					step = 0;
				}
				break;

			case 97:
				// indexNextBoss is -1 whenever this is reached after step 96, so the new-family
				// panel gets no successor.
				DropOutMsgSet(indexNextBoss);
				step = 0;
				break;

        }

        // Runs every frame after the switch, whatever the step, so the league state and the
        // countdown on the main board stay current. Start has already created prefabMainBoard
        // before the first Update.
        if (dbMafiaLeague != null)
        {
            prefabMainBoard.GetComponent<MafiaMainBoard>().SetLeagueOpen(dbMafiaLeague.IsLeagueOpen());

            if (!dbMafiaLeague.IsLeagueOpen())
            {
                string time = dbMafiaLeague.GetRemainingTimeString();
                prefabMainBoard.GetComponent<MafiaMainBoard>().SetOutBreakTime(time);
            }
        }
    }

    /// <summary>
    /// Same result as the error 10 branch of step 11: the new-family screen opens and step 20
    /// closes the web view.
    /// </summary>
    private void SecessionDialogOK()
    {
        DropOutMsgSet(-1);
        step = 20;
    }

    private void OnSetNewMafiaState()
    {
        DropOutMsgSet(-1);
        step = 20;
        Debug.Log("OnSetNewMafiaState");
    }

    public void StartMain()
    {
        // Moves the admin button back to the origin, using the same placement-by-position scheme
        // as SetLeagueOpen and DropoutBtnOnOff.
        buttonAdmin.transform.localPosition = Vector3.zero;
        settingAdminPanel.SetMode(mMode);

        // Resets the acceptance-type selection to type 0 each time the main screen starts.
        settingAcceptionTypePanel.SetType(0);
    }

    private void OnCloseBtn()
    {
        // Step 20 ends the web view on the next frame while MafiaStateStartEnd tears the screen
        // down.
        step = 20;
        GameObject mafiaState = GameObject.Find("MafiaState");
        mafiaState.GetComponent<MafiaStateStartEnd>().MafiaStateEnd();
    }

    private void OnAdmin()
    {
        dioAdmin.InStart();
        // Step 20 closes the web view so the admin dialog is not covered. OnAdmnPanelClose reopens
        // it later.
        step = 20;
    }

    private void OnDropout()
    {
        // Leaving the family is refused while the league is open. The error dialog has no close
        // callback, yet step 20 still ends the web view.
        if (dbMafiaLeague.IsLeagueOpen())
        {
            dialog.Init(Localize.GetString("MN_RemoveError"), "OK", null, null);
            dialog.Open(false);
        }
        else if (mMode == 2){
            dioBossDropOut.InStart();
        }else{		//ボスでない
            dioDropOut.InStart();
        }
        Debug.Log("OnDropout");
        step = 20;
    }

    void DialogOK()
    {
        // Polling by method name every 0.1 seconds, so renaming CheckCloseDialog would silently
        // stop the web view from returning.
        InvokeRepeating("CheckCloseDialog",0,0.1f);
    }

    void CheckCloseDialog()
    {
        if (dialog.isOpen == false)
        {
            // Cancelling first makes sure the web view is started only once per dialog.
            CancelInvoke("CheckCloseDialog");
            OnStartWebView();
        }
    }

    private void OnFamilyRecruit()
    {
        step    = 20;
        // Passing true to OutStart is the convention used for every panel hidden while a
        // sub-screen opens. The matching return handler brings the same panels back in with
        // InStart.
        iop_Main.OutStart(true);
        iop_MafiaData.OutStart(true);
        iop_FamilyRecruit.InStart();
        Debug.Log("OnFamilyRecruit");
    }

    private void OnMafiaName()
    {
        step = 20;
        iop_Main.OutStart(true);
        iop_MafiaData.OutStart(true);
        iop_MainBoard.OutStart(true);
        iop_MafiaBoard.OutStart(true);
        iop_PostList.OutStart(true);
        iop_FList.OutStart(true);
          iop_MafiaInfo.OutStart(true);
        aTelop.PauseTelop();
          // Hides every main panel and pauses the telop before the family info view opens for the
          // current user. OnCloseBtn and OnMafiaInfoReturn are passed in as its close and return
          // callbacks.
          mafiaInfos.StartFamilyInfoUser(dbMafiaState.myMafia.m_MafiaID, GangJalsato.GetUserID(), false, OnCloseBtn, OnMafiaInfoReturn ,true);
    }

	private void OnMoreBoard()
	{
		step = 20;
		iop_Main.OutStart(true);
		iop_MafiaData.OutStart(true);
		buttonReturn.SetActiveRecursively(true);
		// The same return handler is stored here for the return button and also given to the board
		// itself, so either exit runs OnMafiaBoardReturn.
		actionReturn = OnMafiaBoardReturn;
		iop_MafiaBoard.InStart();
		iop_MafiaBoard.GetComponent<MafiaBoard>().SetReturnFunc(OnMafiaBoardReturn);

        iop_MafiaBoard.GetComponent<MafiaBoard>().SetBgOnOff(false);
		iop_MafiaBoard.GetComponent<MafiaBoard>().SetMode(MafiaBoard.boardType.Normal);
		iop_MafiaBoard.GetComponent<MafiaBoard>().SetInitStep();
	}

    private void OnFamilyView()
    {
        // This early return appears in almost every handler: input is ignored while the state
        // download is still pending, so no screen change can race a reload started by step 10.
        if (!dbMafiaState.IsDownloadFinish())
            return;

		step = 20;
		dioAdmin.OutStart();
		iop_Main.OutStart(true);
		iop_MafiaData.OutStart(true);
        iop_FList.InStart();
        // The list panel is shared by this view and the strike-off view; viewMode chooses NORMAL
        // here and WITHDRAWAL in OnAdmnStrikeOff.
        iop_FList.GetComponent<MafiaFamilyList>().viewMode = MafiaFamilyList.ListMode.NORMAL;
		buttonReturn.SetActiveRecursively(true);
		// OnFListReturn comes back through step 10 and reopens the admin dialog.
		actionReturn = OnFListReturn;
    }

    private void OnPostList()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        step = 20;
		dioAdmin.OutStart();
		iop_Main.OutStart(true);
		iop_MafiaData.OutStart(true);
        iop_PostList.InStart();
		buttonReturn.SetActiveRecursively(true);
		actionReturn = OnPListReturn;
    }

    private void OnAdmnMafiaName()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioAdmin.OutStart();
        dioMafiaName.InStart();
    }

    private void OnAdmnAcception()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioAcceptionType.InStart();
        dioAdmin.OutStart();
    }

    private void OnAdmnFamilyRecruit()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioAdmin.OutStart();
        iop_Main.OutStart(true);
        iop_MafiaData.OutStart(true);
        iop_MainBoard.OutStart(true);
        iop_FamilyRecruit.InStart();
        buttonReturn.SetActiveRecursively(true);
        actionReturn  = OnFamilyRecruitReturn;
        aTelop.PauseTelop();
    }

    private void OnAdmnRecruitComment()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        // Prepares the option dialog from the current state without opening any dialog itself.
        MafiaSelectBtn select = dioRecruitCommentOpt.gameObject.GetComponent<MafiaSelectBtn>();
        select.InitDialog(dbMafiaState);

        dioAdmin.OutStart();
    }

    private void OnShareType()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioShareType.InStart();
        dioAdmin.OutStart();
    }

    private void OnAdmnPanelClose()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioAdmin.OutStart();
        // A fresh league request is made and step is set to 14, so the telop resumes through the
        // normal chain.
        dbMafiaLeague.TacticalSituation();
        // The web view is restored only after the admin dialog has fully animated out, checked
        // every 0.1 seconds.
        InvokeRepeating("CheckdioAdminOut",0,0.1f);
        step = 14;
    }

	void CheckdioAdminOut()
	{
		if (dioAdmin.IsOff()) {
			CancelInvoke("CheckdioAdminOut");
			OnStartWebView();
            // SetVisible(true) is called after the web view has been started.
            mWebView.SetVisible(true);
        }
	}

    void OnSearchFriend()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioAdmin.OutStart();
		dioSearchFriend.InStart();
    }

	void OnAdmnStrikeOff(){
        if (!dbMafiaState.IsDownloadFinish())
            return;

        // Expulsion, like leaving, is refused while the league is open. Step 20 is set on both
        // paths.
        if (dbMafiaLeague.IsLeagueOpen())
        {
            dialog.Init(Localize.GetString("MN_ExpulsionError"), "OK", null, null);
            dialog.Open(false);
        }
        else
        {
            dioAdmin.OutStart();
            iop_Main.OutStart(true);
            iop_MafiaData.OutStart(true);
            iop_FList.InStart();
            iop_FList.GetComponent<MafiaFamilyList>().viewMode = MafiaFamilyList.ListMode.WITHDRAWAL;
            buttonReturn.SetActiveRecursively(true);
            actionReturn = OnFListReturn;

        }
        step = 20;
    }

    //変更する&ファミリーへの参入条件の変更
    void OnMafiaNameChange()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioMafiaName.OutStart();
        dioMafiaNameChgOk.InStart();
    }

    void OnMafiaNameChangeFailure()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioMafiaNameChgFailure.InStart();
    }

    void OnMafiaNameClancel()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioMafiaName.OutStart();
        dioAdmin.InStart();
    }

    void OnMafiaNameChgOk()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioMafiaNameChgOk.OutStart();
		// Restarts the family sequence through SeqList, so the changed name is loaded from
		// scratch.
		SeqList.Mafia.EntryLoading(true);
    }

    void OnMafiaNameChgFailure()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioMafiaNameChgFailure.OutStart();
    }

    void OnSearchFriendChange()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioSearchFriend.OutStart();
        dioAdmin.OutStart();
        iop_Main.OutStart(true);
        iop_MafiaData.OutStart(true);
        iop_FriendSearch.InStart();
        buttonReturn.SetActiveRecursively(true);
        actionReturn  = OnFriendSearchReturn;
    }

    void OnSearchFriendClancel()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioSearchFriend.OutStart();
        dioAdmin.InStart();
    }

    void OnSearchFriendChangeError()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        // Unlike the other error dialogs, this one uses a localized button label and has no close
        // callback.
        dialog.Init(Localize.GetString("MN_SearchNotFound"), Localize.GetString("Btn_Ok"), null, null);
        dialog.Open(false);
    }

    void OnAcceptionTypeA()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        settingAcceptionTypePanel.SetType(0);
    }

    void OnAcceptionTypeB()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        settingAcceptionTypePanel.SetType(1);
    }

    void OnAcceptionTypeOK()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioAcceptionType.OutStart();
        dioAdmin.InStart();
    }

    /// <summary>
    /// Left without a body; OnShareTypeOK only closes the dialog and returns to admin.
    /// </summary>
    void OnSharTypeA()
    {
    }

    void OnSharTypeB()
    {
    }

    void OnShareTypeOK()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioShareType.OutStart();
        dioAdmin.InStart();
    }

    void OnBossDropOutCancel()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioBossDropOut.OutStart();
    }

    void OnBossDropOutOK()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioBossDropOut.OutStart();
        dioAdmin.OutStart();
        // Confirming the boss drop-out does not leave the family yet; it moves to choosing a
        // successor.
        dioChgBoss.InStart();
    }

    /// <summary>
    /// id is used directly as an index into myMafiaMember and is remembered so that step 90 hands
    /// over to the same member shown in the confirmation panel.
    /// </summary>
    void OnChgBossNext(int id)
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioChgBoss.OutStart();
        dioChgBossOK.InStart();
        panelChgBossOK.Init(id, 1, id, dbMafiaState.myMafiaMember[id].m_Lv, dbMafiaState.myMafiaMember[id].m_MP, dbMafiaState.myMafiaMember[id].m_Atk, dbMafiaState.myMafiaMember[id].m_Def, dbMafiaState.myMafiaMember[id].m_Name,dbMafiaState.myMafiaMember[id].m_PostName, dbMafiaState.myMafiaMember[id].m_BestUnit,false, 1);
        indexNextBoss = id;
    }

    void OnChgBossClose()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioChgBoss.OutStart();
        // Returning to step 10 reloads the family and runs the whole chain up to the web view
        // again.
        step = 10;
    }

    void OnChgBossCancel()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioChgBossOK.OutStart();
        step = 10;
    }

    void OnChgBossDropOut()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        // Only changes the step; the actual handover request is sent from Update in case 90.
        step = 90;
    }

    void OnDropOutCancel()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioDropOut.OutStart();
        // Step 16 is the idle state after the main screen was shown, so nothing is reloaded when
        // the drop-out is cancelled.
        step = 16;
    }

    void OnDropOutOK()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        // Starts plain secession through steps 95 and 96.
        step = 95;
    }

    void OnDropOutMsgOK()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        // Step 97 opens the new-family screen on the next frame using whatever indexNextBoss
        // holds.
        step = 97;
    }

	void OnDropOutNoMemberMsgOK()
    {
		if (!dbMafiaState.IsDownloadFinish())
			return;

		dioDropOutMsg.OutStart();
		// Both message dialogs for a refused handover close and reload the family through step 10.
		step = 10;
    }

	void OnDropOutTimeErrMsgOK()
    {
		if (!dbMafiaState.IsDownloadFinish())
			return;

		dioDropOutMsg.OutStart();
		step = 10;
    }

    /// <summary>
    /// nextBoss is -1 when the member simply left, or a member index after a successful handover.
    /// Start2 receives it unchanged.
    /// </summary>
    void DropOutMsgSet(int nextBoss)
    {
        dioDropOutMsg.OutStart();
        iop_NewMafia.InStart();
        settingNewMafiaRegPanel.Start2(nextBoss);
        iop_Main.OutStart(true);
		iop_MainBoard.OutStart(true);
        iop_MafiaData.OutStart(true);
        // The telop is stopped here rather than paused, and the close and return buttons are
        // hidden, because the main screen is left behind.
        aTelop.StopTelop();
      	iop_Close.OutStart(true);
      	iop_Return.OutStart(true);
    }

    void OnRecruitCommentClancel()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioRecruitComment.OutStart();
		OnStartWebView();
    }

    void OnRecruitCommentOK()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioRecruitComment.OutStart();
        dioRecruitCommentOK.InStart();

        // The label is read back from myMafia after the change, not from the text the user typed.
        prefabMafiaData.GetComponent<MafiaMainData>().Comment.text = dbMafiaState.myMafia.m_comment.ToString();
        Debug.Log("CommentChgOk");
    }

    void OnReqCommentNgWord()
    {
        // Only closes the error dialog; the comment dialog is left as it is.
        dioRecruitCommentErr.OutStart();
    }

    void OnRecruitCommentOKOK()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioRecruitCommentOK.OutStart();
		OnStartWebView();
    }

    void OnRecruitCommentOpt()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioRecruitComment.OutStart();
        dioRecruitCommentOpt.InStart();

        // Options are initialised on the comment dialog's own component while that dialog is
        // moving out.
        dioRecruitComment.GetComponent<MafiaAdminFamilyCommentUpdate>().InitOpt();
        Debug.Log("OnRecruitCommentOpt");
    }

    void OnRecruitCommentOptOk()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        dioRecruitCommentOpt.OutStart();
        dioAdmin.InStart();

        Debug.Log("OnRecruitCommentOptOk");
    }

    void OnFListReturn()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        step = 10;
        iop_Main.InStart();
        iop_MafiaData.InStart();
        iop_FList.OutStart(true);
		// Suppresses the automatic web view at step 15 because the admin dialog reopens over the
		// main screen.
		isWebViewSet=false;
        dioAdmin.InStart();
    }

    void OnPListReturn()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        step = 10;
        iop_Main.InStart();
        iop_MafiaData.InStart();
        iop_PostList.OutStart(true);
		isWebViewSet=false;
        dioAdmin.InStart();
    }

    void OnMafiaInfoReturn()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        // Unlike the admin return handlers, this one also brings iop_MainBoard back, since
        // OnMafiaName hid it, and it does not reopen the admin dialog.
        step = 10;
        iop_Main.InStart();
        iop_MainBoard.InStart();
        iop_MafiaData.InStart();
    }

    void OnNewMafiaReturn()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        iop_NewMafia.OutStart(true);
        // The new-family panel is dismissed by restarting the whole family sequence instead of by
        // returning to step 10.
        SeqList.Mafia.EntryLoading(true);
    }

    void OnFamilyRecruitReturn()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        step = 10;
        iop_Main.InStart();
        iop_MainBoard.InStart();
        iop_MafiaData.InStart();
        iop_FamilyRecruit.OutStart(true);
		isWebViewSet=false;
        dioAdmin.InStart();
    }

    void OnMafiaBoardReturn()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        step = 10;
        iop_Main.InStart();
        iop_MafiaData.InStart();
        iop_MafiaBoard.OutStart(true);
        // EndView is called on the board as it leaves, which OnLeagueWebViewEnd also does.
        iop_MafiaBoard.GetComponent<MafiaBoard>().EndView();
    }

    void OnFriendSearchReturn()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;
        step = 10;
        iop_Main.InStart();
        iop_MafiaData.InStart();
        iop_FriendSearch.OutStart(true);
		isWebViewSet=false;
        dioAdmin.InStart();
    }

    public void SetLeagueOpen(bool open)
    {
        if (open)
        {
            // Both circles stay active; the one not wanted is moved 1000 units to the side instead
            // of being disabled.
            leagueCircleRed.transform.localPosition = Vector3.zero;
            leagueCircleBlue.transform.localPosition = new Vector3(1000, 0, 0);
        }
        else
        {
            leagueCircleRed.transform.localPosition = new Vector3(1000, 0, 0);
            leagueCircleBlue.transform.localPosition = Vector3.zero;
        }
    }

    void SetMafiaParamsLabel()
    {
        iop_MafiaBoard.GetComponent<MafiaBoard>().SetReturnFunc(OnMafiaBoardReturn);

        // MafiaMainData and MafiaMainBoard are filled from myMafia, so this must run after step 11
        // has loaded it. Step 13 calls it only after the loading chain completes.
        prefabMafiaData.GetComponent<MafiaMainData>().SetMainData(dbMafiaState.myMafia,true);

        prefabMainBoard.GetComponent<MafiaMainBoard>().MafiaName.text       = dbMafiaState.myMafia.m_Name;
        prefabMainBoard.GetComponent<MafiaMainBoard>().BossName.text        = dbMafiaState.myMafia.m_BossName;
        // The rank comes from GameResData, not from the downloaded family data.
        prefabMainBoard.GetComponent<MafiaMainBoard>().RankNum.text         = GameResData.mafiaData.mafiaRank.ToString();
		iop_MainBoard.GetComponent<MafiaMainBoard>().SetMainBoardData(dbMafiaState.myMafia,true,true);

    }

	/// <summary>
	/// Passed as the web view callback; clicks from the page are accepted and ignored.
	/// </summary>
	void OnClickWebView(string s) {
	}

	void OnGoLeague(){
      if (!dbMafiaState.IsDownloadFinish())
          return;
		// Leaves for the league sequence and closes the web view through step 20.
		SeqList.MafiaLeague.EntryLoading(true);
		step = 20;
    }

	//脱退ボタン表示処理
	void DropoutBtnOnOff(bool onoff)
	{
		Vector3 vec = new Vector3();
		// When mMode is not 2 the button is never moved, so it keeps whatever position it already
		// has.
		if (mMode == 2)
		{
			vec = gobjDropOutBtn.transform.localPosition;
			// x = 0 shows the button and x = 1000 moves it aside, matching the league circles.
			vec.x = onoff ? 0 : 1000;
			gobjDropOutBtn.transform.localPosition = vec;
		}
	}
    void OnChgBossInfo()
    {
        if (!dbMafiaState.IsDownloadFinish())
            return;

        dioChgBossInfo.OutStart();
    }

	void OnBossCommentWrite(){
        if (!dbMafiaState.IsDownloadFinish())
            return;

		// The web view is ended before the comment dialog opens. OnRecruitCommentClancel and
		// OnRecruitCommentOKOK start it again.
		mWebView.EndWebView();
		dioRecruitComment.InStart();
	}

    void OnBbsCommentBtn()
    {
		if (!dbMafiaState.IsDownloadFinish())
			return;

		dioBbsWright.InStart();
        actionReturn = OnMafiaBoardReturn;
		iop_MafiaBoard.GetComponent<MafiaBoard>().SetReturnFunc(OnMafiaBoardReturn);

		iop_MafiaBoard.GetComponent<MafiaBoard>().SetBgOnOff(false);
		// The board is switched to Comment mode without calling SetInitStep, unlike OnMoreBoard.
		iop_MafiaBoard.GetComponent<MafiaBoard>().SetMode(MafiaBoard.boardType.Comment);
		mWebView.EndWebView();
	}

    void OnReturnBtn()
    {
        // Input is dropped while any panel is moving, so actionReturn never runs in the middle of
        // an animation.
        if(InOutPanelUnion.isMove){
            return;
        }
        if(iop_MainBoard.IsMove()){
            return;
        }
        if(iop_MafiaData.IsMove()){
            return;
        }
        if(iop_MafiaInfo.IsMove()){
            return;
        }
        if (!dbMafiaState.IsDownloadFinish())
			return;
        
        // Calls whichever return handler the last sub-screen stored.
        actionReturn();
        Debug.Log("OnReturnBtn");
    }

	public void OnTelop()
	{
		aTelop.ResumeTelop();
	}

	public void OffTelop()
	{
		aTelop.PauseTelop();
	}

  public void InitTelop()
  {
      isFirst = true;
  }

    public void UpdateTelop()
    {
        // Only the first tacticalSituationNum entries are added, in order, to the telop.
        for (int i = 0; i < dbMafiaLeague.tacticalSituationNum; i++){
            aTelop.SetText(dbMafiaLeague.tacticalSituation[i]);
        }
    }

    void OnStartWebView(){
		mWebView.StartWebView(webviewLeftUp.position, webviewRightBottom.position, Url, new Action<string>(OnClickWebView));
		Debug.Log("StartWebView");
	}

    void OnUpdateWebView(){
		// Reloads the same URL inside the open web view instead of creating a new one.
		mWebView.LoadUrl(Url);
	}

	public void SetWebViewEnable(bool enable){
		// Only closing is handled; passing true does nothing, and reopening goes through
		// OnStartWebView.
		if (enable == false){
			mWebView.CloseWebView();
			Debug.Log("CloseWebView");
		}
	}

	public void OnLeagueWebViewEnd(){
		iop_MafiaBoard.GetComponent<MafiaBoard>().EndView();
	}

	/// <summary>
	/// Used by other screens to hide or restore the close and return buttons without touching the
	/// state machine.
	/// </summary>
	public void SetMainBoardBtnOut(){
		iop_Return.OutStart(true);
		iop_Close.OutStart(true);
	}

	public void SetMainBoardBtnIn(){
		iop_Return.InStart();
		iop_Close.InStart();
	}
}
