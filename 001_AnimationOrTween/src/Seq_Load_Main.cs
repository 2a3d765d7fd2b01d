/*
 * Runs a frame-driven loading sequence. Init creates the persistent loading screen and a bust-up
 * loader, and Load resets the state. Each Update first checks whether the current step is done,
 * then moves to the next. The steps run Rotation, Start, BustUpLoadWait, DBaccessingWait, FadeIN
 * when fading, Download, Load, an optional DownloadUserFunc, FadeOUT when fading, Next and End.
 * The static isDownloadFinish is shared with other code, and Loading.nextSeq decides whether the
 * screen shows, supplies any extra download and loads the scenes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Seq_Load_Main : MonoBehaviour
{
	private enum eProc
	{
		Rotation,
		Start,
		FadeIN,
		Download,
		DownloadUserFunc,
		Load,
		AssetBundleLoad,
		FadeOUT,
		Next,
		End,
		DBaccessingWait,
		BustUpLoadWait,
	}

	/// <summary>
	/// Set by Level0, by SetFinishInDownloadInLoading and by the Download step. The Load step
	/// clears it before a sequence's own download, which must set it again for loading to continue.
	/// </summary>
	public static bool	isDownloadFinish = false;	//DB&アセットバンドル ダウンロード終了フラグ

	private eProc proc;				//処理
	private DB_DownloadAll	dbDownloadAll;		//DB&アセットバンドル ダウンロード
	private GameObject m_loading;

	//ロード画面カメラ
	private CommonCamera	m_camera;

	//フェードを使用する
	private bool	m_fade;
	
	// バストアップ
	private GameObject m_bustup;
	
	private int		timer;

	// バストアップの親
	private Transform	tf;

	/// <summary>
	/// Update returns early while this is positive, so the first Update call does nothing.
	/// </summary>
	private int waitPreviewLoad = 1;		// ロード画面表示まで余計に待つ

	// ローディング画面の有効フラグ
	private bool		isDisplayLoading	= true;

	//DBアクセス評価中
	private const int	DBnoAccessCntMax	= 10;
	private int			dbNoAccessCnt		= 0;
	
	/// <summary>
	/// Starts true so that BustUpLoadWait passes when no bust-up load was started.
	/// </summary>
	private bool		isBustUpLoadEnd = true;
	
	private BustUpLoader bustUpLoader;

	

	public static void	SetFinishInDownloadInLoading(){
		isDownloadFinish = true;
	}

	//初期化
	public void Init()
	{
		// Init must run before Load and Update, since both use the camera and the loading object
		// without null checks. The loading object survives scene changes and starts hidden.
		if( m_loading == null ) {
			m_loading = (GameObject)Instantiate( Resources.Load("LoadingSet(NGUI)") );
			DontDestroyOnLoad( m_loading );
			m_camera = ( m_loading.GetComponentInChildren<CommonCamera>() );
			m_loading.SetActiveRecursively( false );
		}
		if(bustUpLoader == null){
			bustUpLoader = base.gameObject.AddComponent<BustUpLoader>();
		}
	}

	//ローディングセット
	void LoadingSet()
	{
		Fade.fadeObject.Instantiate();
		if( Loading.nextSeq != null ) {
			isDisplayLoading = Loading.nextSeq.isDisplayLoading;
		}
		
		proc = eProc.Rotation;
		m_fade = false;
		
		timer = 0;
		
		// 初期化
		dbNoAccessCnt = DBnoAccessCntMax;
	}
	
	void Update()
	{
		// プレビュー中は、しばらく待つ
		if( 0 < waitPreviewLoad ) {
			waitPreviewLoad--;
			return;
		}

		bool	isNext = false;

		switch( proc )
		{
		//	画面回転終了まで停止
		case eProc.Rotation:
			
			timer++;
			
			// This step ends when rotation stops or after 100 frames, whichever comes first.
			if( !DefineSize.IsRotating() ) isNext = true;
			
			//回転に失敗したらどこまでも回すので無限処理回避
			if( timer >= 100 ) isNext = true;
		
			break;
	
		//ローディングセット
		case eProc.Start:
			
			// Without a loading display the fade is stopped and the bust-up wait is marked done,
			// so the later steps skip the fade-in and fade-out.
			if( isDisplayLoading )
			{
				Fade.fadeObject.StartFadeIn();
				Fade.fadeObject.isStop = false;
				m_loading.SetActiveRecursively( true );
				
				EntryBustup();
				SetTips();
				
				m_fade = true;
			}
			else
			{
				//ロード後に幕を明ける
				Fade.fadeObject.isStop = true;
				m_fade = false;
				
				isBustUpLoadEnd = true;
			}
			isNext = true;
		
			break;
		
		
		//バストアップのプロセスに行ってしまうので存在していないときは回避
		case eProc.BustUpLoadWait:
			
			if( isBustUpLoadEnd ) {
				isNext = true;
			}
		
			break;

		case eProc.DBaccessingWait:
			
			//DBアクセス評価中をチェック
			if( Define.isAccessingDB == false ) {
				
				//送信･受信中でないと判断できるまで、指定回数間を開ける
				if( dbNoAccessCnt > 0 ) {
					// Each frame without DB access counts down, and any frame with access resets
					// the count to 10. For example, access on the fourth quiet frame means ten
					// more quiet frames are needed.
					dbNoAccessCnt--;
				}
				
			} else {
				//評価中は 続行させる
				Debug.Log("*+*+*+*+* DBaccessingWait .... !!!!! now accessing DB !!!!  isAccessingDB = " + Define.isAccessingDB);
				dbNoAccessCnt = DBnoAccessCntMax;
			}
			
			//許可したカウント値だけ（DBアクセスせずに）経過したら抜ける
			if( dbNoAccessCnt == 0 ) {
				//アクセスは行っていないので、強制リセット
				Define.isAccessingDB = false;			//アクセスフラグ
				Define.isUsingTimeoutTimerDB = false;	//タイムアウト評価中フラグ
				isNext = true;
			}
			
			break;

		case eProc.FadeIN:
			if( Fade.fadeObject.isEndFadeIn ) {
				isNext = true;
			}
			break;
			
		case eProc.Download:

			if( isDownloadFinish == false ) {
				//ダウンロードマネージャー生成
				if( dbDownloadAll == false ) {
					Debug.Log( "Seq_Load_Main:Download Start!" );

					GameObject obj = new GameObject("DB_DownloadAll");
					dbDownloadAll = obj.AddComponent<DB_DownloadAll>();
				}
				if( dbDownloadAll.IsEnd() == true ) {
					Debug.Log( "Seq_Load_Main:Download Finish!" );
					isDownloadFinish = true;
					isNext = true;
				}
			} else {
				isNext = true;
			}
			
			break;
		
		case eProc.Load:
			
			if( !m_fade )
			{
				Fade.fadeObject.StartFadeIn();
			}
			else
			{
				
			}
		
			Seq			nextSeq = Loading.nextSeq;
			Seq.FuncDownload funcdownload = null;
			
			if( nextSeq != null ) {
				funcdownload = nextSeq.GetFuncDownload();
			}
			
			
			// With a sequence's own download, proc jumps straight to DownloadUserFunc, and that
			// coroutine must set isDownloadFinish to continue. Otherwise the scenes load at once
			// and the step advances.
			if( funcdownload != null )
			{
				
				//ダウンロードは先に終了させる
				isDownloadFinish = false;
				
				StartCoroutine( funcdownload() );
				proc = eProc.DownloadUserFunc;
				Fade.fadeObject.isStop = true;
			}
			else
			{
				//アセットバンドルの展開
				Loading.nextSeq.LoadScenes();
				Fade.fadeObject.isStop = false;

				isNext = true;
			}
			
			break;

		case eProc.AssetBundleLoad:
			
			if( Loading.nextSeq.GetIsEndAssetBundleLoad() ){
				
				isNext = true;
				Fade.fadeObject.isStop = false;
				
				proc = eProc.Load;
			}
			break;
		
		case eProc.DownloadUserFunc:
			
			if( isDownloadFinish )
			{
				funcdownload = null;
				isNext = true;
				Fade.fadeObject.isStop = false;
			}
			break;
		
		case eProc.FadeOUT:
			
			m_loading.SetActiveRecursively( false );
			LeaveBustup();
			Fade.fadeObject.StartFadeIn();
			
			isNext = true;
			
			break;
		
		case eProc.Next:
			
			if( Fade.fadeObject.isEndFadeIn ) {
				isNext = true;
			}
			
			break;
		}
		
		
		//次の処理へ
		if( isNext )
		{
			// This second pass picks the next step only after the first pass marked the current
			// one done.
			switch( proc )
			{
			case eProc.Rotation:
				m_camera.init();
				proc = eProc.Start;
				break;
		
			case eProc.Start:
				proc = eProc.BustUpLoadWait;
				break;
			
			case eProc.BustUpLoadWait:
				proc = eProc.DBaccessingWait;
				break;
			
			case eProc.DBaccessingWait:
				// Fading sequences go through FadeIN first; others go straight to Download.
				if( m_fade )
				{
					proc = eProc.FadeIN;
				}
				else
				{
					proc = eProc.Download;
				}
				break;
			
			case eProc.FadeIN:
				proc = eProc.Download;
				break;
			
			case eProc.Download:
				proc = eProc.Load;
				break;
			
			case eProc.DownloadUserFunc:
				
				//アセットバンドルの展開
				Loading.nextSeq.LoadScenes();
				Fade.fadeObject.isStop = false;

				if( m_fade )
				{
					proc = eProc.FadeOUT;
				}
				else
				{
					proc = eProc.Next;
				}
				
				break;
			
			case eProc.Load:

				if( m_fade )
				{
					proc = eProc.FadeOUT;
				}
				else
				{
					proc = eProc.Next;
				}
		
				break;
			
			case eProc.FadeOUT:
				
				proc = eProc.Next;
				break;
			
			case eProc.Next:
				proc = eProc.End;
				// Touch input is re-enabled only when the whole sequence reaches End.
				TouchEX.isTouchExEnable = true;
				
				break;
			}
		}

	}

	// Load
	public void Load()
	{		
		LoadingSet();
	}
	
	// LoadingEnd
	public void LoadingEnd()
	{	
	}
	
	//ローディング画面生成
	public void LoadingVisible()
	{
		m_camera.init();
		m_loading.SetActiveRecursively( true );
		EntryBustup();
		SetTips();
	}
	
	//ローディング画面破棄
	public void LoadingInvisible()
	{
		m_loading.SetActiveRecursively( false );
		LeaveBustup();
	}
	
	
	/// <summary>
	/// バストアップのエントリー
	/// </summary>
	private void EntryBustup(){
		if(m_bustup != null){
			return;
		}
		MissionClearStatus missionClearStatus = (MissionClearStatus)FindObjectOfType(typeof(MissionClearStatus));
		tf = m_loading.transform.FindChild("Camera/Anchor/Panel");
		if(tf != null && missionClearStatus != null){
			List<DB_BustUpChara.BustUpCharaData> bustUpCharaDatas = new List<DB_BustUpChara.BustUpCharaData>();
			foreach(DB_BustUpChara.BustUpCharaData bustUpCharaData in GameResData.bustUpCharaData){
				// A character is eligible when its missionID is 0 or its mission is cleared. If
				// none are eligible, nothing is shown and the wait flag keeps its value.
				if(bustUpCharaData.missionID == 0 || missionClearStatus.GetClearFlag(bustUpCharaData.missionID)){
					bustUpCharaDatas.Add(bustUpCharaData);
				}
			}
			if(bustUpCharaDatas.Count == 0){
				return;
			}
			int r = Random.Range(0,bustUpCharaDatas.Count);
			
			string language = string.Empty;
			// For language 0, "_Ja" is appended to the file name, e.g. fileName "X" loads "X_Ja".
			if(Define.language == 0){
				language = "_Ja";
			}
			
			string bustUpName = bustUpCharaDatas[r].fileName + language;
			Debug.Log("bustup : " + bustUpName);
			
			// Cleared here so that BustUpLoadWait holds until one of the two callbacks runs.
			isBustUpLoadEnd = false;
			bustUpLoader.StartLoad(bustUpName,CallBackLoadBustUp,CallBackLoadBustUpError);
		}
	}
	
	private void CallBackLoadBustUp(){
		
		// The loaded object is copied under the panel at a fixed local offset with unit scale.
		m_bustup = Instantiate(bustUpLoader.bustUpGameObject) as GameObject;
		m_bustup.transform.parent = tf;
		m_bustup.transform.localPosition = new Vector3( -30.0f, 0.0f, -105.0f );
		m_bustup.transform.localScale = Vector3.one;
		MenuTools.CopyLayer(tf);
		
		isBustUpLoadEnd = true;
		
	}
	

	/// <summary>
	/// Loads the bust up error.
	/// </summary>
	private void CallBackLoadBustUpError(){
		
		// An error still ends the wait, so loading goes on without a bust-up.
		isBustUpLoadEnd = true;
		Debug.LogWarning("Failure Load BustUp");
	}
	

	/// <summary>
	/// バストアップの終了
	/// </summary>
	private void LeaveBustup(){
		if(m_bustup != null){
			m_bustup.SetActiveRecursively(false);
			Destroy( m_bustup );
			// クソ重い
			BustUpLoader.AllDataUnload();
			m_bustup = null;
		}
	}
	
	/// <summary>
	/// ヒントセット
	/// </summary>
	private void SetTips(){
		if(GameResData.tipsData.Count > 0){
			Transform t = m_loading.transform.FindChild("Camera/Anchor/Panel/Tips");
			if(t != null){
				UILabel label = t.GetComponent<UILabel>();
				if(label != null){
					// Picks one tip at random; an empty list leaves the label text unchanged.
					int r = Random.Range(0,GameResData.tipsData.Count);
					label.text = GameResData.tipsData[r].Information;
				}
			}
		}
	}
}
