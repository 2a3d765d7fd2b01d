/*
 * Runs the league screen, with a main panel and a pre-battle panel that slide in and out, a
 * situation dialog, an info dialog and an embedded web view. Update refreshes the remaining-time
 * and close-time labels every frame, then advances a shared step state machine. Steps 10–15 chain
 * requests in a fixed order: own organization, tactical situation, opponent matching, pre-battle
 * info, and own organization again. Each request waits for the previous download to finish. Button
 * handlers only set step or start panel transitions, and Update does the rest on later frames.
 */
using UnityEngine;

// 組対応戦
public class MafiaLeagueMain : MonoBehaviour {
	public InOutPanelUnion				iop_main;				// 出入り管理用コンポーネント
	public InOutPanelUnion				iop_battleP;			// 出入り管理用コンポーネント
	public NGUItexAnim					texAnimOpen;
	public NGUItexAnim					texAnimClose;
	public DialogInOut					dioSituation;			// 情勢ダイアログ
	public DialogInOut					dioInfo;				// 攻略情報
	public GameObject					gobjOpenLeague;			// リーグ開催中
	public GameObject					gobjCloseLeague;		// リーグ終了
	public UILabel						labelDialogMyName;		// 自組織名
	public UILabel						labelDialogOpponentName;// 対戦組織名
	public UILabel						labelDialogMyMP;		// 自組織ポイント
	public UILabel						labelDialogOpponentMP;	// 対戦組織ポイント
	public UILabel						labelDialogYMD;			// 年月日
	public UILabel						labelDialogTime;		// 時刻
	public GameObject					gobjDialogWin;			// 勝利
	public GameObject					gobjDialogDrow;			// 引き分け
	public GameObject					gobjDialogLose;			// 敗北
	public GameObject					gobjSituationButton;	// 情勢報告ボタン
	
	//----------------
	private int							blockType = 0;
	public GameObject					MlBpre;
	
	public MafiaWebView					mWebView;
	public Transform					webviewLeftUp;			// 左上座標
	public Transform					webviewRightBottom;		// 右下座標
	
	public DB_MafiaState				dbMafiaState = null;	// データベース組織取得クラスのキャッシュ
	public DB_MafiaLeague				dbMafiaLeague = null;	// データベース組対応戦クラスのキャッシュ
	public UILabel						labelRemainingTime;
	public UILabel						labelLeagueCloseTime;
	private int							step = 0;

	
	private bool isLeagueOpen;
	private bool isBattlereturn;

	private string Url = defineURL.GANG_MAFIALEAGUE_INFO;// 組対応戦URL
	
	// --- MainProc ---
	// Use this for initialization
	void Start () {
		dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
		dbMafiaLeague = GameObject.Find("MafiaState").GetComponent<DB_MafiaLeague>();
		isLeagueOpen = false;
		Url = defineURL.GANG_MAFIALEAGUE_INFO;
	}
	
	// Update is called once per frame
	void Update () {
		// These labels refresh every frame, whatever the step.
		if(dbMafiaLeague != null)
		{
		    labelRemainingTime.text = dbMafiaLeague.GetRemainingTimeString();
			labelLeagueCloseTime.text = "[9eee00]" + dbMafiaLeague.GetLeagueCloseTimeString();
		}
		
		
		switch (step) {
		default:
		case  0:
			break;
			
		case 10:
			isLeagueOpen = false;
			
			Debug.Log("startDB league");
			// 組データの取得
			dbMafiaState.MyMafia();
			++step;
			break;
		case 11:
			// Step 11 waits on dbMafiaState. Steps 12–14 wait on dbMafiaLeague, whose request was
			// the last one issued.
			if (dbMafiaState.IsDownloadFinish()) {
				// 情勢報告
				dbMafiaLeague.TacticalSituation();
				++step;
			}
			break;
		case 12:
			if (dbMafiaLeague.IsDownloadFinish()) {
				// 対戦相手抽選
				dbMafiaLeague.MatchOpponent();
				++step;
			}
			break;
		case 13:
			if (dbMafiaLeague.IsDownloadFinish()) {
				// バトル前情報取得
				dbMafiaLeague.BeforeBattle();
				++step;
			}
			break;
		case 14:
			if (dbMafiaLeague.IsDownloadFinish()) {
				// 組データの取得
				dbMafiaState.MyMafia();
				++step;
			}
			break;
		  case 15:
		    if (dbMafiaState.IsDownloadFinish()) {
		      // A result other than 1 restarts the Mafia sequence loading. A result of 1 only
		      // refreshes the situation button.
		      if(dbMafiaState.m_retMyMafia != 1)
		      {
		      		SeqList.Mafia.EntryLoading(true);
		      }
		      else
		      {
		      	SituationBtnInit();
		      }
		      step =0;
		    }
		    break;
		case 20:
			// The web view starts only once the info dialog is fully on, so step 20 polls each
			// frame.
			if (dioInfo.IsOn())
			{
			   StartView();
			   step = 0;
			}
			break;
		case 100:
		    SeqList.Ranking.EntryLoading(true);
		    step = 0;
		    break;
		// Step 200 is set after the close button and parks the state machine, so no other step
		// runs while the screen ends.
		case 200:
		    break;
		}
	}

	// 出現演出
	public void	StartMain(){
		// エフェクト設定
		texAnimOpen.SetAnim(NGUItexAnim_ML_MarkOpenEffect.animData);
		texAnimClose.SetAnim(NGUItexAnim_ML_MarkCloseEffect.animData);
		
		MafiaStateStartEnd.goMafiaInfosActive(false);
		// When returning from battle, the main panel is snapped off and the pre-battle panel is
		// brought in by OnGoBattle. The static flag is cleared so that the next entry takes the
		// normal path.
		if (MafiaStateStartEnd.isBattlereturn) {
			iop_main.SetOff(true);
			isBattlereturn = MafiaStateStartEnd.isBattlereturn;
			OnGoBattle();
			MafiaStateStartEnd.isBattlereturn = false;
			step = 0;
		} else {
			isBattlereturn = false;
			iop_battleP.SetOff(true);
			iop_main.SetOff(true);
			step = 30;
		}
	}

	public void	OutAllPanel(){
		if (iop_main.IsOn()) {
			// 出る方向：右から左
			iop_main.SetOff(true);
			step = 0;
		}
		if (iop_battleP.IsOn()) {
			// 出る方向：左から右
			iop_battleP.OutStart(true);
			if(MlBpre.active)
			{
			MafiaLeagueBattlePre ologc = MlBpre.GetComponent<MafiaLeagueBattlePre>();
			ologc.Exit();
			}
			
		}

	}
	
	
	public void OpenMain(){
		// OpenMain is ignored while a battle return is pending. OnGoBattleInvoke or
		// InitBattleReturn clears that flag.
		if(isBattlereturn) return;
		Debug.Log ("OpenMain");
		if (iop_main.IsOff()) {
			// 出る方向：左から右
			iop_main.InStart();
			// Step 13 rejoins the request chain at the pre-battle info request, followed by the
			// own-organization refresh and the button update.
			step = 13;
			Debug.Log ("OpenMain InStart");
		}
		
		if (iop_battleP.IsOn()) {
			// 出る方向：左から右
			iop_battleP.OutStart(true);
			if(MlBpre.active)
			{
			MafiaLeagueBattlePre ologc = MlBpre.GetComponent<MafiaLeagueBattlePre>();
			ologc.Exit();
			}
		}
		BeforeBattleBtnInit();
	}
	
	void BeforeBattleBtnInit()
    {
		if(dbMafiaLeague!=null)
		{
		    // The situation button is disabled when there is no last opponent (-1) or the league
		    // is open. The open and closed markers are hidden by moving them to x=10000 instead of
		    // deactivating them.
		    if(dbMafiaLeague.m_LastBtlOpponentMafiaID == -1 ||dbMafiaLeague.IsLeagueOpen())
		    {
		      gobjSituationButton.GetComponent<CommonButtonCopier>().SetColor(true);
		      gobjSituationButton.collider.enabled = false;
		      Debug.Log("SituationButton is Deny");
		      
		      if(dbMafiaLeague.IsLeagueOpen())
		      {
		         gobjOpenLeague.transform.localPosition = Vector3.zero;
		        gobjCloseLeague.transform.localPosition = new Vector3(10000, 0, 0);
		      }
		      else
		      {
		      	gobjOpenLeague.transform.localPosition = new Vector3(10000, 0, 0);
		        gobjCloseLeague.transform.localPosition = Vector3.zero;
		      }
		    }
		    else 
		    {
		      gobjSituationButton.GetComponent<CommonButtonCopier>().SetColor(false);
		      gobjSituationButton.collider.enabled = true;
		      gobjOpenLeague.transform.localPosition = new Vector3(10000, 0, 0);
		      gobjCloseLeague.transform.localPosition = Vector3.zero;
		      Debug.Log("SituationButton is Able");
		    }
		}
    }
    
    /// <summary>
    /// This applies the same enable rule as BeforeBattleBtnInit but leaves the open and closed
    /// markers where they are.
    /// </summary>
    void SituationBtnInit()
    {
		if(dbMafiaLeague!=null)
		{
		    if(dbMafiaLeague.m_LastBtlOpponentMafiaID == -1||dbMafiaLeague.IsLeagueOpen())
		    {
		      gobjSituationButton.GetComponent<CommonButtonCopier>().SetColor(true);
		      gobjSituationButton.collider.enabled = false;
		      Debug.Log("SituationButton is Deny");
		    }
		    else 
		    {
		      gobjSituationButton.GetComponent<CommonButtonCopier>().SetColor(false);
		      gobjSituationButton.collider.enabled = true;
		      Debug.Log("SituationButton is Able");
		    }
		}
    }
	
	public void InitBattleReturn(){
		isBattlereturn = false;
	}
	
	// 閉じるボタン
	void OnCloseBtn(){
	GameObject gobj = GameObject.Find("MafiaState");
	gobj.GetComponent<MafiaStateStartEnd>().MafiaStateEnd();
		step = 200;
	}
	
	void OnGoBattle(){
		// A close time of zero or less means the league has ended, so no battle panel is opened.
		if (dbMafiaLeague.GetLeagueCloseTime() <= 0) {
			// リーグ終了
			return;
		}
		// This guard stops a second OnGoBattle call from stacking another repeating invoke.
		if (IsInvoking("OnGoBattleInvoke")) {
			return;
		}
		iop_battleP.GetComponent<MafiaLeagueBattlePre>().Init ();
		// OnGoBattleInvoke is polled immediately and then every 0.1 seconds until it cancels
		// itself.
		InvokeRepeating("OnGoBattleInvoke", 0.0f, 0.1f);
	}
	
	void OnGoBattleInvoke(){
		// A failed web check cancels the repeat, but the rest of this call still runs once.
		if(!iop_battleP.GetComponent<MafiaLeagueBattlePre>().checkWebSuccess())
		{
				CancelInvoke("OnGoBattleInvoke");
		}
		//管理ビューから帰ってきたとき
		if(isBattlereturn)
		{
				// On a battle return the main panel is already off, so only the pre-battle panel
				// slides in. The normal path also slides the main panel out.
				if (iop_battleP.GetComponent<MafiaLeagueBattlePre>().finishMafiaPre()) {
					iop_battleP.InStart();
					isBattlereturn = false;
					CancelInvoke("OnGoBattleInvoke");
				}
		}
		else
		{
			if (iop_battleP.GetComponent<MafiaLeagueBattlePre>().finishMafiaPre()) {
				iop_main.OutStart(true);
				iop_battleP.InStart();
				CancelInvoke("OnGoBattleInvoke");
			}
		}
	}
	
	void OnSituation(){
		if(dbMafiaLeague.m_LastBtlOpponentMafiaID == -1) return;
		
		dioSituation.InStart();
		labelDialogMyName.text = "[54b5ff]" + dbMafiaLeague.m_LastBtlMafiaName;
		labelDialogOpponentName.text = "[ff1e00]" + dbMafiaLeague.m_LastBtlOpponentMafiaName;
		labelDialogMyMP.text = dbMafiaLeague.m_LastBtlMafiaPoint.ToString();
		labelDialogOpponentMP.text = dbMafiaLeague.m_LastBtlOpponentMafiaPoint.ToString();
		// The first ten characters go to the date label and the five starting at index 11 go to
		// the time label. Shorter strings blank both labels.
		if (dbMafiaLeague.m_LastBtlBattleTime.Length > 18) {
			labelDialogYMD.text = "[f29d00]" + dbMafiaLeague.m_LastBtlBattleTime.Substring( 0, 10);
			labelDialogTime.text = "[f29d00]" + dbMafiaLeague.m_LastBtlBattleTime.Substring(11,  5);
		} else {
			labelDialogYMD.text = "";
			labelDialogTime.text = "";
		}
		// The three comparisons are mutually exclusive, so exactly one result object is activated.
		gobjDialogWin.SetActiveRecursively ( dbMafiaLeague.m_LastBtlMafiaPoint > dbMafiaLeague.m_LastBtlOpponentMafiaPoint);
		gobjDialogDrow.SetActiveRecursively( dbMafiaLeague.m_LastBtlMafiaPoint == dbMafiaLeague.m_LastBtlOpponentMafiaPoint);
		gobjDialogLose.SetActiveRecursively( dbMafiaLeague.m_LastBtlMafiaPoint < dbMafiaLeague.m_LastBtlOpponentMafiaPoint);
	}
	
	void OnSituationClose(){
		dioSituation.OutStart();
	}
	
	void OnInfo(){
		dioInfo.InStart();
		step = 20;
	}
	
	void OnInfoClose(){
		// Closing only acts at step 0, after step 20 has started the web view. A close tapped
		// while the dialog is still opening is ignored.
		if (step == 0) {
			EndView();
			dioInfo.OutStart();
		}
	}
	
	void OnOccupation(){
		iop_main.OutStart(true);
	}

	void OnOccupationBackBtn(){
		iop_main.InStart();
	}
	
	public void OnBackBtn(){
		iop_main.InStart();
		iop_battleP.OutStart(true);
		iop_battleP.GetComponent<MafiaLeagueBattlePre>().Exit ();
		BeforeBattleBtnInit();
	}
	
	void OnRanking(){
		step = 100;
	}
	
	//組対応戦ブラウザ表示
	public void StartView(){
		mWebView.StartWebView(webviewLeftUp.position, webviewRightBottom.position,
									Url, null);
	}
	
	//組対応戦ブラウザ非表示
	public void EndView(){
		mWebView.EndWebView();
	}
	

	void OnGUI() {
		if (defineURL.JALSATO_APP_ID != "YOUR_JALSATO_APP_ID") {
			return;
		}
	}
	
	/// <summary>
	/// The result depends only on piece. Pieces 0–2 give 1, 3–5 give 2 and anything above 5 gives
	/// 0, so piece 4 yields 2.
	/// </summary>
	public int OccupyType(int area, int piece)
	{
			if(piece>2)
			{		if(piece>5)
						return 0;//空
					else return 2;//赤
			}
			else
			  return 1;//青
	}
	
	/// <summary>
	/// ポーズINOUT
	/// </summary>
	void OnApplicationPause( bool isSleep) {
		// On resume, if the info dialog is not fully off, the web view is closed and the dialog is
		// snapped shut.
		if (isSleep) return;
		if( !dioInfo.IsOff() ) {
			EndView();
			dioInfo.OutFast();
		}
	}
}
