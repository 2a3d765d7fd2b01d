/*
 * Shows the player's BP (current, maximum and the time until it is full) and counts that time down
 * locally between server fetches. On a map it fetches BP from the server through the database
 * timer object; elsewhere it derives the remaining time from the BP already stored in the shared
 * game data. Each frame after a finished fetch, Update runs the countdown, recomputes BP from the
 * remaining time, and redraws the labels and the heal-now mark. Full recovery is a request to the
 * server: RecoveryBpAll starts it and registers a finish check for the map to poll, and
 * RecoveryBpAll_End clears the busy state afterwards.
 */
using UnityEngine;
using System.Collections;

//------------------------------------------------------------------------
public class BPbar : MonoBehaviour
{
	public	DB_TimerBP	dbTimerBP;
	
	public	UILabel		labelNow;
	public	UILabel		labelMax;
	public	UILabel		labelBP;
	public	UILabel		labelBPtime;
	public	UILabel		labelUnitHeal;		// 「回復まで」ラベル格納用
	
	public	GameObject	gobjHealNow;		// 「今すぐ回復」マークGameObject格納用
	public	GameObject	gobjHealButton;		// 「今すぐ回復」ボタンGameObject格納用

	public bool isMap;
	private bool isDownloadEnd;
	private bool isFirstDownloadEnd;	// 初めてBP通信したかどうかのフラグ
	
	public bool isAccessingFlag;

	public  bool onPauseEnable = true;
	
	private CommonLoadingIndicatorController cmnLoadingIndicatorCtrl;		// ローディングインジゲーター用
	
	/// <summary>
	/// Once set, resuming from pause no longer triggers a new BP fetch.
	/// </summary>
	private bool isCalledEntryLoading;					// EntryLoadingが呼ばれた後フラグ
	/// <summary>
	/// Passed by ref to the timer so that sub-millisecond remainders carry over between frames
	/// instead of being dropped.
	/// </summary>
	private float elapsedFraction;						// 経過時間の端数（ミリ秒未満）

	//------------------------------------------------------------------------
	private void Awake ()
	{
		Debug.Log("rrrrrrrrrrr Bpbar : Awake");
		if (isMap)
		{
			// Only map instances fetch BP when they wake; other instances rely on SetBpStatus in
			// Start.
			StartCoroutine(Download());
		}
		SetDrawFlag_HealNowIcon(false);		// とりあえず「今すぐ回復」マークは非表示に
	}
	//------------------------------------------------------------------------
	public IEnumerator Download()
	{
		yield return StartCoroutine(dbTimerBP.GetBP());
		// Polls once per frame after the fetch coroutine returns, until the timer object reports
		// the result is in.
		while(!dbTimerBP.IsGetBPFinish())
		{
			yield return 0;
		}
		
		// Lets Update start ticking and allows later re-fetches on resume.
		isDownloadEnd = true;
		
		if (!isFirstDownloadEnd)
		{
			isFirstDownloadEnd = true;
		}
		
		Debug.Log("rrrrrrrrrrr BPbar Download End : isDownloadEnd = " + isDownloadEnd);
		
	}
	//------------------------------------------------------------------------
	void Start ()
	{
		// Update does nothing while this is false, so the countdown waits until a Download has
		// finished.
		isDownloadEnd = false;
		
		if(isMap)
		{
		}
		else
		{
			SetBpStatus();
		}
		cmnLoadingIndicatorCtrl = CommonLoadingIndicatorController.GetInstance();
		
		CalBP();
		DrawStatus();
	}

	//------------------------------------------------------------------------
	void Update ()
	{
		if (!isDownloadEnd)
		{
			return;
		}
		
		TimerBP();
		CalBP();
		DrawStatus();
	}
	//------------------------------------------------------------------------
	private void SetBpStatus()
	{
		// Each missing point takes bpRecoveryTime seconds; for example max 10, bp 7 and 300 s per
		// point give 900 s, stored as 900000 ms.
		int restTime = (GameResData.bp_max -GameResData.bp)
						* DB_UniversalData.bpRecoveryTime;

		GameResData.bp_restTime = restTime* 1000;		// 単位を miriにして
	}
	//------------------------------------------------------------------------
	private void TimerBP()
	{
		if (GameResData.bp_restTime > 0)
		{
			// Subtracts the real time that has passed since the last call, so the countdown
			// follows wall time rather than the frame count.
			long elapedTime = Timer.ElapsedMilliSec(ref elapsedFraction);
			GameResData.bp_restTime -= elapedTime; 		// 単位を miriにして
			if (GameResData.bp_restTime <= 0)
			{
				GameResData.bp_restTime = 0;
			}
		}
		else
		{
			// With no time left, BP is full.
			GameResData.bp = GameResData.bp_max;
		}
	}
	//------------------------------------------------------------------------
	private void CalBP()
	{
		if (GameResData.bp_restTime <= 0)
		{
			GameResData.bp = GameResData.bp_max;
		}
		else
		{
			// Milliseconds needed to recover one point.
			long second = DB_UniversalData.bpRecoveryTime * 1000;
			// Adding divisor minus one turns the division into a ceiling, so a partly recovered
			// point still counts as missing. With 300000 ms per point, 450000 ms left gives 749999
			// / 300000 = 2 missing, and 1 ms left still gives 1 missing.
			long u = GameResData.bp_restTime + second - 1;
			int  minus = (int)( u / second);
			GameResData.bp = GameResData.bp_max - minus;
		}
	}

	//------------------------------------------------------------------------
	private void DrawStatus()
	{
		int now = GameResData.bp;
		int max = GameResData.bp_max;
	
		// Language 0 sets the label text directly; other languages scale the text to fit.
		if (Define.language == 0)
		{
			labelBP.text 		= Localize.GetString("BattleNum");		// BP
			labelUnitHeal.text	= Localize.GetString("UntilComplete");	// まで終了
		}
		else
		{
			//NGUIのlanguageがEnglish環境
			NGUICommon.SetStringWithScaleAuto(labelBP, Localize.GetString("BattleNum"), 6.0f);				// BP
			NGUICommon.SetStringWithScaleAuto(labelUnitHeal, Localize.GetString("UntilComplete"), 8.0f);	// まで終了
		}
		
		labelNow.text = now.ToString();
		labelMax.text = max.ToString();
		labelBPtime.text = Timer.ConvertString(GameResData.bp_restTime);
		
		// The mark is hidden only when BP is exactly at its maximum.
		SetDrawFlag_HealNowIcon(now, max);			// 「今すぐ回復」マークの表示フラグ格納
		
	}
	
	//------------------------------------------------------------------------
	// 「今すぐ回復」マークの表示フラグ格納
	//------------------------------------------------------------------------
	private void SetDrawFlag_HealNowIcon(bool flag)
	{
		// Maps show a mark; other screens show a clickable button instead.
		if(isMap)
		{
			gobjHealNow.SetActiveRecursively(flag);					// マップでは「今すぐ回復」マークGameObjectをフラグで表示切替
		}
		else
		{
			gobjHealButton.SetActiveRecursively(flag);			// バトルでは「今すぐ回復」ボタンGameObjectをフラグで表示切替
		}
	}
	
	//------------------------------------------------------------------------
	
	public void SetDrawFlag_HealNowIcon(int nowBP, int maxBP)			// 引数が被るが今のBPと最大BPで判定する処理
	{
		if(nowBP == maxBP)
		{
			SetDrawFlag_HealNowIcon(false);
		}
		else
		{
			SetDrawFlag_HealNowIcon(true);
		}
		
	}

	
	//------------------------------------------------------------------------
	// BP回復
	//------------------------------------------------------------------------
	public void RecoveryBpAll()
	{
		// Puts the map into its waiting mode for the length of the request.
		MapCmn.SetGameMode_CommuWait();					// 回復通信の間、待ちモードを挟む
		
		dbTimerBP.RecoveryBP();							// BP回復通信

		if( cmnLoadingIndicatorCtrl != null )
		{
			cmnLoadingIndicatorCtrl.Draw(true);			// ローディングインジゲーター表示
		}
		// While this is set, the event receiver ignores further recovery confirmations.
		isAccessingFlag = true;							// 回復処理中フラグON
		
		// The map polls this method until it returns true; RecoveryBpAll_End is then expected to
		// clear the busy state.
		MapDef.delFuncIsFinish= RecoveryBpAll_IsFinish;
	}
	
	//------------------------------------------------------------------------
	// BP回復終了待ち
	//------------------------------------------------------------------------
	public bool RecoveryBpAll_IsFinish()
	{
		if(!dbTimerBP.IsRecoveryBPFinish())
		{
			return false;
		}

		Debug.Log("RecoveryBpAll_IsFinish");
		
		return true;							// 真を返す
	}
	
	public bool IsDownloadEnd()
	{
		return isDownloadEnd;
	}
	
	//------------------------------------------------------------------------
	// BP回復処理終了
	//------------------------------------------------------------------------
	public void RecoveryBpAll_End()
	{
		
		isAccessingFlag = false;						// 回復処理中フラグOFF
		cmnLoadingIndicatorCtrl.SetDark(false);			// ローディングインジゲーター暗幕OFF
	}	
	
	//------------------------------------------------------------------------
	private void OnApplicationPause(bool isSleep)
	{
		Debug.Log("BPbar.OnApplicationPause ->" + isSleep);
		
		// Acts only on resume, and not after entry loading has been signalled.
		if( isSleep )	return;
		if( isCalledEntryLoading )	return;
		
		// Refetches only after at least one fetch has finished and none is in progress, so two
		// Download coroutines never overlap.
		if(isFirstDownloadEnd && isDownloadEnd)				// 一度BP通信に成功していて、最後の通信が終了している場合
		{
			isDownloadEnd = false;							// 今の通信が終わるまでフラグ切替はしない
			StartCoroutine(Download());
		}
	}
	
	//------------------------------------------------------------------------
	private void OnEntryLoading(){
		Debug.Log("call BPbar.OnEntryLoading()");
		isCalledEntryLoading = true;
	}
	
}
