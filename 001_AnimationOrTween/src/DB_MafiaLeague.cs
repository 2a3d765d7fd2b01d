/*
 * Talks to the league server through one shared DB_Download and keeps the league countdown timers
 * on this component. Each request method calls DLStart with a URL, optional post data and a
 * success/failure callback pair. It then starts the downloader's timeout and main coroutines and
 * resets ErrorCode to 1. The callbacks parse the returned Hashtable into public fields, or sort
 * error codes into silent flags and retry dialogs. Update runs a state machine on step that counts
 * timers down. When a refresh counter expires, it polls with InvokeRepeating until the downloader
 * is idle and then sends the next request. OnEntryLoading halts these countdowns and reloads.
 */
using UnityEngine;
using System.Collections;
using System;

public class DB_MafiaLeague : MonoBehaviour 
{
    
	/// <summary>
	/// The one downloader behind every request in this class; the reload and resume helpers wait
	/// for IsFinish before they start another request on it.
	/// </summary>
	private DB_Download dbDownload = new DB_Download();
	/// <summary>
	/// A value of 1 means no error. Each request resets it to 1, and some failure handlers store
	/// the server code here for isError to report.
	/// </summary>
	private int ErrorCode = 1;
	/// <summary>
	/// Filled by MatchOpponentEndSuccess; as a struct field it starts as default, so m_deck is null
	/// until that callback allocates it.
	/// </summary>
	public OpponentMafiaInfo oneOpponent;
	/// <summary>
	/// Set to -1 while MatchOpponent is pending and to 1 on success. Failure codes 0, 110 and 10
	/// are stored here; other codes leave -1 while the retry dialog is shown.
	/// </summary>
	public int m_retMatchOpponent;
	public string[] m_sectionName;
	public int[] m_sectionMafia;
	/// <summary>
	/// Seconds between automatic timer refreshes in Update (600 s, ten minutes).
	/// </summary>
	private const float RemainingTimeUpdateInterval = 600f;
	private bool m_isLeagueOpen = false;  //リーグ期間内かFlag
	public float m_RemainingTime = 0f;  //リーグ期間内の残り時間
	public float m_LeagueCloseTime = 0f;  //リーグ期間外の残り時間
	public float m_RemainingTimeUpdateCount;  //RemainingTime更新の為のカウント
	public float m_BpTime; //リーグ期間外になるまでの時間
	public int m_LastBtlOpponentMafiaID;  //対戦相手マフィアID
	public string m_LastBtlOpponentMafiaName;  //対戦相手マフィア名
	public int m_LastBtlWin;  //勝利側 0：敵 1：味方
	public int m_LastBtlHigher; //優劣 0：不利 1：優位
	public int m_LastBtlMafiaPoint; //味方マフィアが獲得乃ポイント
	public int m_LastBtlOpponentMafiaPoint; //敵マフィアが獲得乃ポイント
	public int m_LastBtlTermID;  //対戦期間ID
	public string m_LastBtlMafiaName;  //マフィア名
	public string m_LastBtlBattleTime;  //対戦日時
	/// <summary>
	/// Seconds between chain refreshes in step 20 when m_AutoUpdateChain is true (120 s).
	/// </summary>
	private const float RemainingTimeUpdateIntervalChain = 120f;
	/// <summary>
	/// A value of -1 means no chain; it is reset to -1 by BattleChainEndFailure and when
	/// m_ChainRemainTime runs out in Update.
	/// </summary>
	public int m_ChainNum = -1;		//連戦数
	public int m_ChainRate = 0;		//連戦係数
	public float m_ChainRemainTime = 0f; //連戦終了まで
	public string[] m_ChainUserID; //チェーンユーザID
	public string[] m_ChainUserName; //チェーンユーザ名
	public float m_RemainingTimeUpdateCountChain;  //RemainingTime更新の為のカウント
	public bool m_AutoUpdateChain = false;
	public int tacticalSituationNum = 0;
	public string[] tacticalSituation;
	/// <summary>
	/// Update state: 0 does nothing, 10 counts m_RemainingTime and 20 counts m_LeagueCloseTime and
	/// the chain; the server callbacks switch between them.
	/// </summary>
	private int step;
	/// <summary>
	/// Set true when a timer response arrives and read through IsFinishDownloadTimer; failure codes
	/// 10 and 110 in the first-round handlers set it back to false.
	/// </summary>
	private bool timeUpdate;
	/// <summary>
	/// Debug overrides read by IsLeagueOpen; DEBUG_LEAGUE_OPEN is checked first, so it wins if both
	/// are set.
	/// </summary>
	public bool DEBUG_LEAGUE_OPEN = false;
	public bool DEBUG_LEAGUE_CLOSE = false;
	public UnityEngine.GameObject dialog;
	public MafiaLeagueMain MlMain = null;
	public CommonLoadingIndicatorController LIndicator;
	/// <summary>
	/// Set by OnEntryLoading and never cleared in this class; once true, the Update countdowns and
	/// the reload helpers stop.
	/// </summary>
	private bool isCalledEntryLoading;
	/// <summary>
	/// Remembered at request time so BattleMergeEndSuccess can subtract the spent BP from
	/// GameResData.bp.
	/// </summary>
	private int UseBattleNum = 0;
	private int AttackNum = 0;
	/// <summary>
	/// Remembered so AreaInfoRetry can resend the same area.
	/// </summary>
	private int AreaID = 0;

	/// <summary>
	/// The int constructor sets both mafia IDs to -1 and allocates an eight-slot deck, whereas
	/// default(OpponentMafiaInfo) leaves m_deck null.
	/// </summary>
	public struct OpponentMafiaInfo
	{
		public string m_userID;  //MafiaLeagueエンター者ユーザーID
		public int m_mafiaID;  //MafiaLeagueエンター者マフィアID
		public int m_myMP; //マフィアポイント
		public string m_opponentUserID;  //対戦相手ユーザーID
		public int m_opponentMafiaID;  //対戦相手マフィアID
		public int m_opponentRank;  //対戦相手ランク
		public int m_HP;  //対戦相手の残りHP
		public int m_opponentMP; //対戦相手のマフィアポイント
		public int m_roundNum;  //対戦相手の連戦数
		public int m_roundRate;  //対戦相手の連戦係数
		public int m_attackNum; //攻撃回数
		public int m_maxHP;  //対戦相手の最大HP
		public int m_totalStatus;  //対戦相手のステータスの総合値
		public int m_totalAttack;  //対戦相手のステータスの攻撃力の総合値
		public int m_totalDefence;  //対戦相手のステータスの防御力の総合値
		public string m_opponentNickName;  //対戦相手のニックネーム
		/// <summary>
		/// Eight card slots, filled from controlID_0 to controlID_7.
		/// </summary>
		public int[] m_deck;  //対戦相手のデッキ情報
		public OpponentMafiaInfo(int _n)
		{
			m_userID = string.Empty;
			m_mafiaID = -1;
			m_myMP = 0;
			m_opponentUserID = string.Empty;
			m_opponentMafiaID = -1;
			m_opponentRank = 0;
			m_HP = 0;
			m_opponentMP = 0;
			m_roundNum = 0;
			m_roundRate = 0;
			m_maxHP = 0;
			m_totalStatus = 0;
			m_totalAttack = 0;
			m_totalDefence = 0;
			m_deck = new int[8];
			m_opponentNickName = string.Empty;
			m_attackNum = 0;
		}
	}
	
	/// <summary>
	/// Converts the value through ToString and int.Parse. A missing key or text that is not an
	/// integer is logged and yields -1, so -1 in a parsed field marks absent or unparsable data.
	/// For example, a double 12 becomes "12" and parses, but 12.5 becomes "12.5" and returns -1.
	/// </summary>
	int IntParse(Hashtable h, string key)
	{
		try
		{
			return int.Parse(h[key].ToString());
		}
		catch (Exception e)
		{
			Debug.LogWarning(key + " " + e.ToString());
			return -1;
		}
	}
	
	/// <summary>
	/// Same as IntParse but for floats; a real value of -1 cannot be told apart from a failure.
	/// </summary>
	float FloatParse(Hashtable h, string key)
	{
		try
		{
			return float.Parse(h[key].ToString());
		}
		catch (Exception e)
		{
			Debug.LogWarning(key + " " + e.ToString());
			return -1;
		}
	}


	//ダウンロード完了しているかどうか
	public bool IsDownloadFinish()
	{
		return dbDownload.IsFinish();
	}

	public bool IsUploadFinish()
	{
		// Reports the same downloader state as IsDownloadFinish; uploads and downloads are not
		// tracked separately.
		return dbDownload.IsFinish();
	}

	 /// <summary>
	 /// Forwards the wall flag to LIndicator.Draw.
	 /// </summary>
	 public void setLoadIndicator(bool active,bool wall = false)
    {
		LIndicator.Draw(wall);
    }

	public void StopAccess()
	{
		// Stops the downloader coroutines started by this behaviour. Reloads scheduled with
		// InvokeRepeating are not coroutines and keep running.
		StopAllCoroutines();
	}


	public bool isError()
	{
		// Any value other than 1 counts as an error, including 0, which MatchOpponentEndFailure
		// can store.
		if(ErrorCode!=1) return true;
		return false;
	}

	/// <summary>
	/// 一周連戦リーグ期間内の残り時間を得ます
	/// </summary>
	public void RemainingTime()
	{
		string url = defineURL.GANG_MATCHINGBATTLE_REMAINING_TIME;
		dbDownload.DLStart(url,null,
						   new DB_Download.DelFuncSuc(RemainingTimeEndSuccess),
						   new DB_Download.DelFuncFai(RemainingTimeEndFailure)
		                  );

		// Every request follows this order: DLStart sets up the request, then the timeout and main
		// coroutines drive it, and the callbacks fire from them later.
		StartCoroutine(dbDownload.CountTimeout());
		
		StartCoroutine(dbDownload.DLMain());
		
		ErrorCode = 1;
	}

	public void RemainingTimeEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Download : RemainingTime EndSuccess : END ");

		m_isLeagueOpen = false;	//リーグ期間内のフラグ
		float temp = m_RemainingTime;
		// returnData must arrive as a boxed double holding seconds; unboxing any other type throws
		// InvalidCastException.
		m_RemainingTime = (float)((double)hashTbl["returnData"]);
		Debug.Log("RemainingTime" + temp.ToString() + "-->" + m_RemainingTime.ToString());


		// Negative or zero times are clamped to 0. Setting the refresh counter to 2 makes Update
		// ask again about two seconds later instead of waiting the full 600 s.
		if(m_RemainingTime<=0)
		{
			m_RemainingTime=0;

			//１つに対戦のタイムアップが発生した。全ての対戦のタイムアップ情報を受信したいので
			//２回目のＲＥＭＡＩＮＩＮＧ ＴＩＭＥ処理をタイムアップ検知周期の代わりに通信を実行してもらいます。
			m_RemainingTimeUpdateCount=2;
		}

		// MlMain is optional; without it only the timer fields change.
		if(MlMain!=null)
			MlMain.OpenMain();
		
		timeUpdate=true;

	}

	public void RemainingTimeEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Download : RemainingTime EndFailure !!!! errCode = " + errCode);

		switch(errCode)
		{
		//リーグ外(リーグ期間外になった瞬間にリーグ期間内タイマー取得したばあい）
		case 10: 
			m_isLeagueOpen = true;	//リーグ期間内のフラグ
			m_RemainingTime=-1;
			m_RemainingTimeUpdateCount=1;

			step=20;
			dbDownload.isPermissionErr = true;
			timeUpdate=false;
			break;
		default:
			// Any other code shows the downloader's error dialog, whose action reissues
			// RemainingTime.
			dbDownload.ShowErrorDialog(errCode,RemainingTime);
			break;
		}
	}

	/// <summary>
	/// 一周連戦リーグ期間外の残り時間を得ます
	/// </summary>

	public void BattleEndTime()
	{
		// Start calls this first; its callbacks decide whether Update runs step 20 or step 10.
		string url = defineURL.GANG_MATCHINGBATTLE_REMAINING_TIME_END;
		dbDownload.DLStart(url,null,
						   new DB_Download.DelFuncSuc(BattleEndTimeEndSuccess),
						   new DB_Download.DelFuncFai(BattleEndTimeEndFailure)
		                  );
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		ErrorCode = 1;
	}
	
	public void BattleEndTimeEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Download : BattleEndTime EndSuccess : END ");
		float temp = m_LeagueCloseTime;

		m_isLeagueOpen = true;	//リーグ期間内のフラグ
		m_LeagueCloseTime = (float)((double)hashTbl["returnData"]) ;
		Debug.Log("BattleEndTime" + temp.ToString() + "-->" + m_LeagueCloseTime.ToString());

		if(m_LeagueCloseTime<=0)
		{
			m_LeagueCloseTime=0;
			// A zero close time triggers a refresh about two seconds later through step 20 and
			// ReloadBattleStart.
			m_RemainingTimeUpdateCount=2;
		}

		if(MlMain!=null)
			MlMain.OpenMain();
	
		timeUpdate=true;

		// Starts the close-time countdown; RemainingTimeEndSuccess does not change step, so step
		// stays 20 until a code 110 failure moves it to 10.
		step=20;


	}
	
	public void BattleEndTimeEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Download : BattleEndTime EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		//リーグ外(リーグ期間外になった瞬間にリーグ期間内タイマー取得したばあい）
		case 110: 
			m_isLeagueOpen = false;	//リーグ期間外のフラグ
			m_LeagueCloseTime=-1;
			step=10;
			m_RemainingTimeUpdateCount=1;

			dbDownload.isPermissionErr = true;
			timeUpdate=false;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode,BattleEndTime);
			break;
		}
	}

	/// <summary>
	/// 一周連戦リーグ期間外の残り時間を得ます 2周目以降、時間制をはずしました。
	/// </summary>
	
	public void BattleEndTime2()
	{
		// Used by the resume path in InvokeOnPause1. Unlike BattleEndTime, its success does not
		// call MlMain.OpenMain, and its retry dialog reissues BattleEndTime2.
		string url = defineURL.GANG_MATCHINGBATTLE_REMAINING_TIME_END;
		dbDownload.DLStart(url,null,
						   new DB_Download.DelFuncSuc(BattleEndTimeEndSuccess2),
						   new DB_Download.DelFuncFai(BattleEndTimeEndFailure2)
		                  );
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		ErrorCode = 1;
	}
	
	public void BattleEndTimeEndSuccess2(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Download : BattleEndTime EndSuccess2 : END ");

		m_isLeagueOpen = true;	//リーグ期間内のフラグ
		float temp = m_LeagueCloseTime;
		m_LeagueCloseTime = (float)((double)hashTbl["returnData"]) ;
		Debug.Log("BattleEndTime" + temp.ToString() + "-->" + m_LeagueCloseTime.ToString());

		step=20;

		if(m_LeagueCloseTime<=0)
		{
			m_LeagueCloseTime=0;
			m_RemainingTimeUpdateCount=2;
		}
		
		timeUpdate=true;

	}
	
	public void BattleEndTimeEndFailure2(int errCode)
	{
		Debug.Log("!!!! DB_Download : BattleEndTime EndFailure2 !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		//リーグ外(リーグ期間外になった瞬間にリーグ期間内タイマー取得したばあい）
		case 110:
			// Same handling as code 110 in BattleEndTimeEndFailure, except timeUpdate keeps its
			// current value.
			m_isLeagueOpen = false;	//リーグ期間外のフラグ
			m_LeagueCloseTime=-1;
			step=10;
			m_RemainingTimeUpdateCount=1;

			dbDownload.isPermissionErr = true;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode,BattleEndTime2);
			break;
		}
	}


	/// <summary>
	/// 一周連戦リーグ対戦相手のマフィアの情報を取得します
	/// </summary>
	public void MatchOpponent()
	{
		string url = defineURL.GANG_MATCHINGBATTLE_GET_OPPONENT;
		
		dbDownload.DLStart(url,null,
						   new DB_Download.DelFuncSuc(MatchOpponentEndSuccess),
						   new DB_Download.DelFuncFai(MatchOpponentEndFailure)
		                  );

		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		
		// Marks the opponent result as pending until a callback overwrites it.
		m_retMatchOpponent = -1;
		ErrorCode = 1;
	}

	public void MatchOpponentEndSuccess(Hashtable hashTbl)
	{

		Debug.Log("**** DB_MafiaData : MatchOpponent EndSuccess : END ");		
		m_retMatchOpponent = 1;
		

		// Only element 0 of each of the opponent, mafiaPoint and opponentDeck arrays is read; an
		// empty array throws ArgumentOutOfRangeException.
		ArrayList arrSkillCurrentLevelUp = (ArrayList)hashTbl["opponent"];
		Hashtable table_opponent_0 =(Hashtable)arrSkillCurrentLevelUp[0];
		
		oneOpponent.m_userID = table_opponent_0["userID"].ToString();
		oneOpponent.m_mafiaID = IntParse(table_opponent_0,"mafiaID");
		// opponentUserID is optional; when it is null, the previous value stays in the struct.
		if (table_opponent_0["opponentUserID"] != null)
			oneOpponent.m_opponentUserID = table_opponent_0["opponentUserID"].ToString();
		oneOpponent.m_opponentMafiaID = IntParse(table_opponent_0,"opponentMafiaID");
		oneOpponent.m_opponentRank = IntParse(table_opponent_0,"opponentRank");
		oneOpponent.m_HP = IntParse(table_opponent_0,"HP");
		oneOpponent.m_roundNum = IntParse(table_opponent_0,"roundNum");
		oneOpponent.m_roundRate = IntParse(table_opponent_0,"roundRate");
		oneOpponent.m_attackNum = IntParse(table_opponent_0,"attackNum");

		arrSkillCurrentLevelUp = (ArrayList)hashTbl["mafiaPoint"];
		Hashtable table_mafiaPoint_0 =(Hashtable)arrSkillCurrentLevelUp[0];
		oneOpponent.m_myMP = IntParse(table_mafiaPoint_0,"myMafia");
		oneOpponent.m_opponentMP = IntParse(table_mafiaPoint_0,"opMafia");
		
		arrSkillCurrentLevelUp = (ArrayList)hashTbl["opponentDeck"];
		Hashtable table_opponentDeck_0 =(Hashtable)arrSkillCurrentLevelUp[0];

		oneOpponent.m_maxHP = IntParse(table_opponentDeck_0,"maxHP");
		oneOpponent.m_totalStatus = IntParse(table_opponentDeck_0,"totalStatus");
		oneOpponent.m_totalAttack = IntParse(table_opponentDeck_0,"totalAttack");
		oneOpponent.m_totalDefence = IntParse(table_opponentDeck_0,"totalDefence");
		
		// Allocates the deck when oneOpponent was never built with the int constructor.
		if(oneOpponent.m_deck==null)
		{
			oneOpponent.m_deck = new int[8];
		}
		
		oneOpponent.m_deck[0] = IntParse(table_opponentDeck_0,"controlID_0");
		oneOpponent.m_deck[1] = IntParse(table_opponentDeck_0,"controlID_1");
		oneOpponent.m_deck[2] = IntParse(table_opponentDeck_0,"controlID_2");
		oneOpponent.m_deck[3] = IntParse(table_opponentDeck_0,"controlID_3");
		oneOpponent.m_deck[4] = IntParse(table_opponentDeck_0,"controlID_4");
		oneOpponent.m_deck[5] = IntParse(table_opponentDeck_0,"controlID_5");
		oneOpponent.m_deck[6] = IntParse(table_opponentDeck_0,"controlID_6");
		oneOpponent.m_deck[7] = IntParse(table_opponentDeck_0,"controlID_7");
		// This is a direct cast, so a missing Nickname leaves null rather than an empty string.
		oneOpponent.m_opponentNickName = (string)hashTbl["Nickname"];

		
		Debug.Log(string.Empty);

		m_isLeagueOpen = true;	//リーグ期間内のフラグ

	}

	public void MatchOpponentEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Download : MatchOpponent EndFailure !!!! errCode = " + errCode);
		switch(errCode)
		{
		//通信環境が４Ｇ回線で、接続できない時にＦａｉｌｕｒｅ戻りがおきる
		case 0:
			dbDownload.isPermissionErr = true;
			m_retMatchOpponent=errCode;
			ErrorCode=errCode;
			break;
		case 110:
			dbDownload.ShowErrorDialog(errCode,returnMafiaMain,Localize.GetString("Ml_LeagueEnd"));
			dbDownload.isPermissionErr = true;
			m_retMatchOpponent=errCode;
			ErrorCode=errCode;
			break;
		case 10:
			dbDownload.ShowErrorDialog(errCode,clickTimeOut,Localize.GetString("Ml_NotMatching"));
			dbDownload.isPermissionErr = true;
			m_retMatchOpponent=errCode;
			ErrorCode=errCode;
			break;
			
		default:
			// Other codes offer a retry of MatchOpponent; m_retMatchOpponent stays -1 meanwhile.
			dbDownload.ShowErrorDialog(errCode,MatchOpponent);
			break;
		}
	}


	private void returnMafiaMain()
	{
		// Refreshes the close time and, when MlMain exists, reinitialises it. setLoadIndicator
		// runs whether or not MlMain is set, since only the next statement is under the if.
		BattleEndTime();
		if(MlMain!=null)
			MlMain.InitBattleReturn();
			setLoadIndicator(false);

	}
	
	
	/// <summary>
	/// 比較をして戦闘の演出を行う
	/// </summary>
	/// <param name="attack">戦闘回数</param>
	/// <param name="useBP">消費B</param>
	
	public void BattleMerge(int attack, int useBP)
	{
		Hashtable data = new Hashtable();
		
		data.Clear();
		data.Add("attack",attack);
		data.Add("useBP",useBP);
		// The server gets the opponent's attack count plus one; for example, m_attackNum 3 sends
		// attackNum 4.
		data.Add("attackNum",BattleEntrance.GetMafiaEnemyData().m_attackNum+1);
		// BP is deducted locally only in the success callback, so a failed merge leaves
		// GameResData.bp unchanged.
		UseBattleNum = useBP;
		AttackNum = attack;
		
		string url = defineURL.GANG_MATCHINGBATTLE_MERGE;
		
		dbDownload.DLStart(url,data,
						   new DB_Download.DelFuncSuc(BattleMergeEndSuccess),
						   new DB_Download.DelFuncFai(BattleMergeEndFailure)
						  );
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		ErrorCode = 1;
	}
	
	public void BattleMergeEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Download : BattleMerge EndSuccess : END ");
		
		// Shares m_LastBtlMafiaPoint with BeforeBattle; whichever response arrives last wins.
		m_LastBtlMafiaPoint = IntParse(hashTbl,"point");
		GameResData.bp-=UseBattleNum;
		
		Debug.Log("MafiaPoint = " + m_LastBtlMafiaPoint);
		
	}
	
	public void BattleMergeEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Download : BattleMerge EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		// These codes only flag the downloader, and no dialog is shown.
		case 10:	//他の人が誰かと戦闘中
		case 11:	//制限時間過ぎ
		case 12:
		case 0:
		case 110:
			dbDownload.isPermissionErr = true;
			break;
		default:
			// Any other code offers Retry.
			dbDownload.ShowErrorDialog(errCode,Retry);
			break;
		}
	}
	private void Retry()
	{
		// Calls Init and restarts the coroutines without calling DLStart again, so the downloader
		// must still hold the last request's URL, data and callbacks.
		dbDownload.Init();
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}


	/// <summary>
	/// 連続戦闘を取得する
	/// </summary>
	public void BattleChain()
	{
		string url = defineURL.GANG_MATCHINGBATTLE_CEHCK_CHAIN;
		dbDownload.DLStart(url,null,
						   new DB_Download.DelFuncSuc(BattleChainEndSuccess),
						   new DB_Download.DelFuncFai(BattleChainEndFailure)
						  );
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		
		// The next automatic chain refresh is counted from this call, 120 s later.
		m_RemainingTimeUpdateCountChain = RemainingTimeUpdateIntervalChain; //２分ごとに実施
		ErrorCode = 1;
	}
	
	public void BattleChainEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Download : BattleChain EndSuccess : END ");
		Debug.Log("BattleChainEndSuccess -> " + hashTbl.ToString());

		int i;

		Hashtable _hashChainUserData;
		// User IDs are stored in reverse order. With three entries, j=0 goes to index 2 and j=2
		// goes to index 0. m_ChainUserName is resized to the same length but not filled here.
		ArrayList ChainUserData = (ArrayList)hashTbl["userData"];
		if (m_ChainUserID != null)
			m_ChainUserID = new string[1];
		Array.Resize(ref m_ChainUserID, ChainUserData.Count);
		if (m_ChainUserName != null)
			m_ChainUserName = new string[1];
		Array.Resize(ref m_ChainUserName, ChainUserData.Count);
		i = ChainUserData.Count - 1;
		for (int j = 0; j < ChainUserData.Count; j++)
		{
			_hashChainUserData = (Hashtable)ChainUserData[j];
			m_ChainUserID[i] = _hashChainUserData["chainUserID"].ToString();
			i--;
		}
		
		// Server numbers arrive as doubles; the chain count and rate are truncated to int.
		m_ChainNum = (int)((double)hashTbl["chainNum"]);
		m_ChainRemainTime = (float)((double)hashTbl["remainingTime"]);
		m_ChainRate = (int)((double)hashTbl["chainRate"]);
		if(m_ChainRemainTime<=0)
        {
			m_ChainRemainTime=0;
		}

	}
	
	public void BattleChainEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Download : BattleChain EndFailure !!!! errCode = " + errCode);
		// Chain state is cleared before the error code is handled, so every failure leaves no
		// active chain.
		m_ChainUserID = null;
		m_ChainNum = -1;			//連戦数
		m_ChainRemainTime = 0; //連戦終了まで
		m_ChainRate = 0;		//連戦係数
		
		switch(errCode)
		{
		//連戦終了
		case 0 :
			dbDownload.isPermissionErr = true;
			break;
		// Code 110 also records the error for isError; code 0 is flagged silently.
		case 110: 
			dbDownload.isPermissionErr = true;
			ErrorCode = errCode;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode,BattleChain);
			break;
		}
	}

	/// <summary>
	/// 局面情報取得
	/// </summary>
	public void TacticalSituation()
	{
		string url = defineURL.GANG_MATCHINGBATTLE_GET_NTFC_TF;

		dbDownload.DLStart(url,null,
						   new DB_Download.DelFuncSuc(TacticalSituationEndSuccess),
						   new DB_Download.DelFuncFai(TacticalSituationEndFailure)
						  );
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());

		ErrorCode = 1;
	}
	
	public void TacticalSituationEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Download : TacticalSituation EndSuccess : END ");
		Debug.Log(string.Empty);

		ArrayList tacticalSituationConvert = null;
		// If returnData is missing, the count becomes 0 and the previous tacticalSituation array
		// is kept.
		if (hashTbl["returnData"] != null) tacticalSituationConvert = (ArrayList)(hashTbl["returnData"]);
		if (tacticalSituationConvert == null) {
			tacticalSituationNum = 0;
			return;
		}
		tacticalSituationNum = tacticalSituationConvert.Count;
		tacticalSituation = new string[tacticalSituationConvert.Count];
		int i = 0;
		foreach (Hashtable item in tacticalSituationConvert) {
			// Each entry must be a Hashtable or the foreach cast throws; a missing message becomes
			// an empty string.
			tacticalSituation[i] = (item["message"] != null) ? item["message"].ToString() : string.Empty;
			i++;
		}
	}
	
	public void TacticalSituationEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Download : TacticalSituation EndFailure !!!! errCode = " + errCode);
		tacticalSituation = null;
		
		switch(errCode)
		{
		case 0 :
			dbDownload.isPermissionErr = true;
			break;
		case 110 : 
			dbDownload.ShowErrorDialog(errCode,returnMafiaMain,Localize.GetString("Ml_LeagueEnd"));
			dbDownload.isPermissionErr = true;
			ErrorCode = errCode;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode,TacticalSituation);
			break;
		}
	}

	/// <summary>
	/// 対戦開始前のデータ取得
	/// </summary>

	public void BeforeBattle()
	{
		string url = defineURL.GANG_MATCHINGBATTLE_GET_BEF_DATA;
		
		dbDownload.DLStart(url,null,
						   new DB_Download.DelFuncSuc(BeforeBattleEndSuccess),
						   new DB_Download.DelFuncFai(BeforeBattleEndFailure)
		                  );

		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		
		// A value of -1 marks "no previous battle data" until the callback fills it.
		m_LastBtlOpponentMafiaID = -1;
		ErrorCode = 1;
	}

	public void BeforeBattleEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Download : BeforeBattle EndSuccess : END ");
		Debug.Log(string.Empty);

		ArrayList arrSkillCurrentLevelUp = (ArrayList)hashTbl["returnData"];
		// Only the first row of returnData is used; a missing opponentMafiaName, mafiaName or
		// battleTime key throws on ToString.
		Hashtable table_0 =(Hashtable)arrSkillCurrentLevelUp[0];
		
		m_LastBtlOpponentMafiaID = IntParse(table_0,"opponentMafiaID");
		m_LastBtlOpponentMafiaName = table_0["opponentMafiaName"].ToString();
		m_LastBtlWin = IntParse(table_0,"win");
		m_LastBtlHigher = IntParse(table_0,"higher");
		m_LastBtlMafiaPoint = IntParse(table_0,"mafiaPoint");
		m_LastBtlOpponentMafiaPoint = IntParse(table_0,"opponentMafiaPoint");
		m_LastBtlTermID = IntParse(table_0,"termID");
		m_LastBtlMafiaName = table_0["mafiaName"].ToString();
		m_LastBtlBattleTime = table_0["battleTime"].ToString();
	}

	public void BeforeBattleEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Download : BeforeBattle EndFailure !!!! errCode = " + errCode);
		// Any failure resets every last-battle field to neutral values before the error code is
		// handled.
		m_LastBtlOpponentMafiaID = -1;
		m_LastBtlOpponentMafiaName = string.Empty;
		m_LastBtlWin = 0;
		m_LastBtlHigher = 0;
		m_LastBtlMafiaPoint = 0;
		m_LastBtlOpponentMafiaPoint = 0;
		m_LastBtlTermID = 0;
		m_LastBtlMafiaName = string.Empty;
		m_LastBtlBattleTime = string.Empty;
		Debug.Log("m_LastBtlOpponentMafiaID = " + m_LastBtlOpponentMafiaID);
		switch(errCode)
		{

		case 0 :	//初対戦なので前の戦闘の情報がないです
		case 110 :	//リーグ期間外です
			dbDownload.isPermissionErr = true;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode,BeforeBattle);
			break;
		}
	}

	public void AllAreaInfo()
	{
		Hashtable data = new Hashtable();
		
		data.Clear();
		// This request sends no post data.
		data=null;

		string url = defineURL.GANG_MAFIALEAGUE_GET_ALL_AREA;

		dbDownload.DLStart(url,data,
						   new DB_Download.DelFuncSuc(AllAreaInfoEndSuccess),
						   new DB_Download.DelFuncFai(AllAreaInfoEndFailure)
						  );
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		ErrorCode = 1;
	}
	
	public void AllAreaInfoEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : AllAreaInfo EndSuccess : END ");		
		
		Hashtable _table;
		ArrayList table = (ArrayList)hashTbl["returnData"];

		if (m_sectionName != null)
			m_sectionName = new string[1];
		Array.Resize(ref m_sectionName, table.Count);
		if (m_sectionMafia != null)
			m_sectionMafia = new int[1];
		Array.Resize(ref m_sectionMafia, table.Count);
		// The display language picks which name column is read.
		string DisplayName = (Define.language == Define.Language.JAPANESE) ? "DisplayName_JP" : "DisplayName_ENG";
		for (int i = 0; i < table.Count; i++) {
			_table = (Hashtable)table[i];
			// When the name key is missing, the slot keeps whatever Array.Resize left there; a
			// missing mafia ID becomes -1 through IntParse.
			if (_table[DisplayName] != null)
				m_sectionName[i] = _table[DisplayName].ToString();
			m_sectionMafia[i] = IntParse(_table,"dominateMafiaID");
		}
	}

	public void AllAreaInfoEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Download : AllAreaInfo EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		//通信環境が４Ｇ回線で、接続できない時にＦａｉｌｕｒｅ戻りがおきる
		case 0:
			dbDownload.isPermissionErr = true;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode,AllAreaInfo);
			break;
		}
	}


	
	public void AreaInfo(int areaID)
	{
		Hashtable data = new Hashtable();
		
		data.Clear();
		data.Add("areaID",areaID);
		// Kept so AreaInfoRetry can send the same area again.
		AreaID = areaID;
		
		string url = defineURL.GANG_MAFIALEAGUE_GET_AREA;
		
		dbDownload.DLStart(url,data,
						   new DB_Download.DelFuncSuc(AreaInfoEndSuccess),
						   new DB_Download.DelFuncFai(AreaInfoEndFailure)
						  );
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		ErrorCode = 1;
	}
	
	/// <summary>
	/// The response is logged but not stored.
	/// </summary>
	public void AreaInfoEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Download : AreaInfo EndSuccess : END ");
		Debug.Log(string.Empty);
	}
	
	public void AreaInfoEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Download : AreaInfo EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		//通信環境が４Ｇ回線で、接続できない時にＦａｉｌｕｒｅ戻りがおきる
		case 0:
			dbDownload.isPermissionErr = true;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode,AreaInfoRetry);
			break;
		}
	}

	void AreaInfoRetry()
	{
		AreaInfo(AreaID);
	}



	void Start()
	{
		//一周リーグ対戦が終了するまでの時間を取得する
		m_LeagueCloseTime = 3600;
		BattleEndTime();
		m_RemainingTimeUpdateCount=RemainingTimeUpdateInterval;
		m_ChainRemainTime = 0;
		m_AutoUpdateChain = false;
		m_ChainNum = -1;
		m_ChainRate = 0;
		step=0;
	}

	void Update()
	{
		// Each case counts its timers down by Time.deltaTime. When the refresh counter passes
		// zero, it starts polling every 0.1 s through InvokeRepeating and resets the counter to
		// 600 s.
		switch(step)
		{
		case 0:
			break;

		case 10:
			// Once entry loading has begun, all countdowns freeze.
			if(isCalledEntryLoading)
				break;
			//リーグ期間内の残り時間
			if(m_RemainingTime>0)
			{
				m_RemainingTime -= Time.deltaTime;
				if(m_RemainingTime<=0)
				{
					m_RemainingTime=0;
					
					//１つに対戦のタイムアップが発生した。全ての対戦のタイムアップ情報を受信したいので
					//２回目のＲＥＭＡＩＮＩＮＧ ＴＩＭＥ処理をタイムアップ検知周期の代わりに通信を実行してもらいます。
					m_RemainingTimeUpdateCount=2;
				}
			}

			//残り時間の更新
			m_RemainingTimeUpdateCount -= Time.deltaTime;
			if(m_RemainingTimeUpdateCount <= 0)
			{
				// The IsInvoking check keeps a single poller per reload method.
				if(!IsInvoking("ReloadBattleRemainingTime"))
					InvokeRepeating("ReloadBattleRemainingTime",0,0.1f);
				m_RemainingTimeUpdateCount = RemainingTimeUpdateInterval;
			}

			break;
			
		case 20:
			if(isCalledEntryLoading)
				break;
			//リーグ期間外の残り時間
			if(m_LeagueCloseTime>0)
			{
				m_LeagueCloseTime -= Time.deltaTime;
				if(m_LeagueCloseTime<=0)
				{
					m_LeagueCloseTime=0;
					
	
					// As in step 10, a finished close time schedules a refresh about two seconds
					// later.
					m_RemainingTimeUpdateCount=2;
				}
			}
			
			//連戦終了までの時間
			if(m_ChainRemainTime>0)
			{
				m_ChainRemainTime -= Time.deltaTime;
				if(m_ChainRemainTime<=0)
				{
					// A finished chain clears the chain state and zeroes its counter. If
					// m_AutoUpdateChain is on, the next frame starts a chain refresh.
					m_ChainRemainTime=0;
					m_ChainNum = -1;
					m_ChainRate = 0;
					m_RemainingTimeUpdateCountChain = 0;
				}
			}
			
			
			//残り時間の更新
			m_RemainingTimeUpdateCount -= Time.deltaTime;
			if(m_RemainingTimeUpdateCount <= 0)
			{
				if(!IsInvoking("ReloadBattleStart"))
					InvokeRepeating("ReloadBattleStart",0,0.1f);
				m_RemainingTimeUpdateCount = RemainingTimeUpdateInterval;
			}

			//リーグ期間内の連戦時間の更新
			if(m_AutoUpdateChain==true)
			{
				m_RemainingTimeUpdateCountChain -= Time.deltaTime;
				if(m_RemainingTimeUpdateCountChain <= 0)
				{
					if(!IsInvoking("ReloadBattleChain"))
						InvokeRepeating("ReloadBattleChain",0,0.1f);
					m_RemainingTimeUpdateCountChain = RemainingTimeUpdateIntervalChain;
				}
			}
			break;
		}
	
	}

	//リーグ期間外の残り時間をリロードします
	void ReloadBattleStart()
	{	
		if(isCalledEntryLoading)
		{
			CancelInvoke("ReloadBattleStart");
			return;
		}

		if(IsDownloadFinish()==true)
		{
			BattleEndTime();
			CancelInvoke("ReloadBattleStart");
		}
		
	}

	//対戦連戦リーグの連戦情報をリロードします
	void ReloadBattleChain()
	{
		if(isCalledEntryLoading)
		{
			CancelInvoke("ReloadBattleChain");
			return;
		}

		if(IsDownloadFinish()==true)
		{
			BattleChain();
			CancelInvoke("ReloadBattleChain");
		}

	}

	//リーグ期間内の残り時間をリロードします
	void ReloadBattleRemainingTime()
	{

		if(isCalledEntryLoading)
		{
			CancelInvoke("ReloadBattleRemainingTime");
			return;
		}

		if(IsDownloadFinish()==true)
		{
			RemainingTime();
			CancelInvoke("ReloadBattleRemainingTime");
		}
		
	}


	public bool IsFinishDownloadTimer()
	{
		return timeUpdate;	
	}

	//一周リーグ期間内フラグを返します
	public bool IsLeagueOpen()
	{
		// Debug flags override the server state.
		if(DEBUG_LEAGUE_OPEN)
			return true;
		if(DEBUG_LEAGUE_CLOSE)
			return false;
		return m_isLeagueOpen;
	}

	//リーグ残り時間を返します（リーグ期間内の場合にのみ有効
	public string GetRemainingTimeString()
	{			
		// Rounds the seconds up to whole minutes and shows hours:minutes. For example, 3661 s
		// becomes 3720, then 62 minutes, then "01:02"; 0 or -1 gives "00:00".
		int time = (int)m_RemainingTime;
		time += 59;
		string str = string.Empty;
		
		time /= 60;
		str = (time%60).ToString("D2")  + str;
		time /= 60;
		str = time.ToString("D2") + ":" + str;

		return str;
	}

	//リーグ終了残り時間を返します（リーグ期間外の場合にのみ有効
	public string GetLeagueCloseTimeString()
			{
		float time = m_LeagueCloseTime;
		// A value of -1 is stored after a code 110 failure; it is shown as 00:00.
		if(time < 0)
		{
			time = 0;
		}
		return GetSecondString(time);
	}
	
	//対戦から連戦終了までの時間を返します（リーグ期間内の場合にのみ有効
	public string GetBattleChainTimeString()
	{
		float time = m_ChainRemainTime;
		if(time < 0)
		{
			time = 0;
		}
		return GetSecondString(time);
	}

	//BP回復時間を返します
	public string GetBPTimeString()
	{
		float time = m_BpTime;
		if(time < 0)
		{
			time = 0;
		}
		return GetSecondString(time);
	}

	/// <summary>
	/// Shows minutes:seconds without wrapping minutes into hours. For example, 3725 s gives ":05",
	/// then 62 minutes, then "62:05".
	/// </summary>
	public string GetSecondString(float time)
	{
		int t = (int)time;
		string str = ":" + (t%60).ToString("D2");
		t /= 60;
		str = t.ToString("D2")  + str;
		return str;

	}

	public float GetLeagueCloseTime()
	{
		return m_LeagueCloseTime;
	}

	/// <summary>
	/// Returns without showing anything if there is no dialog object or it is already open. Codes
	/// 500, 600 and 700 show a localized message whose OK button hides the loading indicator; other
	/// codes show nothing.
	/// </summary>
	void AlertDialog(int returnCode)
	{
		if (dialog == null)
		{
			return ;
		}

		string message = string.Empty;
		System.Action onCallback = null;
		
		Dialog dlg = dialog.GetComponent<Dialog>();

		if (dlg.isOpen)
		{
			return;	
		}
		
		switch (returnCode)
		{
		case 500:
			message = Localize.GetString("DBErr_Access");
			onCallback = () => { clickTimeOut(); };
			dlg.Init(message, "OK", onCallback);
			dlg.Open();
			break;
		case 600:
			message = Localize.GetString("Ml_TimeOut");
			onCallback = () => { clickTimeOut(); };
			dlg.Init(message, "OK", onCallback);
			dlg.Open();
			break;
		// ３ｇ等電波悪いとき、「通信失敗」のエラーダイアログを表示、ＯＫ押すと、終了メニューに戻る
		case 700:
			message = Localize.GetString("Ml_ConnectFailure");
			onCallback = () => { clickTimeOut(); };
			dlg.Init(message, "OK", onCallback);
			dlg.Open();
			break;
		}
	}
	
	private void clickTimeOut()
    {
		 setLoadIndicator(false); //ロード中終了
    }

	/// <summary>
	/// アプリ復帰時に、実行中の通信が終わってからリーグ終了時間と連戦情報を再取得します。
	/// </summary>
	/// <param name="isSleep"></param>
	void OnApplicationPause(bool isSleep)
	{
		Debug.Log("OnApplicationPause ->" + isSleep);
		// On resume, the refresh is skipped during entry loading, without MlMain, or while
		// MafiaStateStartEnd.isBattlereturn is set.
		if(isSleep) return;

		if(isCalledEntryLoading) return;

		if(MlMain == null) return;
		if(MafiaStateStartEnd.isBattlereturn)return;

		// Starts a two-stage chain: InvokeOnPause1 sends BattleEndTime2, then InvokeOnPause2 sends
		// BattleChain, each waiting for the downloader to be idle.
		InvokeRepeating("InvokeOnPause1",0,0.1f);
	}

	void InvokeOnPause1()
	{
		// Unlike the reload helpers, this returns without cancelling during entry loading, so the
		// polling continues every 0.1 s.
		if(isCalledEntryLoading)
		{
			return;
		}

		if(dbDownload.IsFinish()==true)
		{
			BattleEndTime2();
			CancelInvoke("InvokeOnPause1");
			// The chain request is not started here directly; the second stage waits until the
			// close-time request has finished.
			InvokeRepeating("InvokeOnPause2",0,0.1f);
		}
	}

	void InvokeOnPause2()
	{
		if(isCalledEntryLoading)
		{
			return;
		}

		if(dbDownload.IsFinish()==true)
		{
			BattleChain();
			CancelInvoke("InvokeOnPause2");
		}
	}


	 /// <summary>
    /// ロード画面遷移開始前にLoadingIndicatorを停止する
    /// </summary>
    void OnEntryLoading()
    {
		Debug.Log("call DB_MafiaLeague.OnEntryLoading()");
        // A one-way switch that Update, the reload helpers and the resume path all check.
        isCalledEntryLoading = true;
    }

	void OnGUI()
    {
		if(defineURL.JALSATO_APP_ID != "YOUR_JALSATO_APP_ID") return;
		
	}
	
}
