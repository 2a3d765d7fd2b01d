/*
 * Keeps the client-side copy of the player's gang, other gangs, members, posts and offer boards,
 * and fills it from server replies. Each public request method buffers its arguments, builds a
 * Hashtable of parameters, passes a URL plus a success and a failure callback to the one shared
 * DB_Download, and starts that downloader's timeout and main coroutines. Success handlers parse
 * the reply Hashtable into the public structs and arrays, while result fields such as m_retMake
 * and ErrorCode go from a pending value to 1 or to an error code for callers to poll alongside
 * IsDownloadFinish. Failure handlers sort error codes three ways: set the downloader's
 * isPermissionErr flag, call SeqList.Mafia.EntryLoading(true), or show an error dialog whose
 * action replays the request from the buffered arguments. MyMafia and ChkPost both end in
 * UpadteMafiaPostRest, which needs the member roster and the post table together.
 */
using UnityEngine;
using System;
using System.Collections;

//ギャング状態保持スクリプト

public class DB_MafiaState : MonoBehaviour
{
	//ギャング情報
	public string				m_myUserID;
	/// <summary>
	/// Set together with m_myIndex by MyMafiaEndSuccess from the member row whose userID matches
	/// the logged-in user; m_myIndex is that row's position in myMafiaMember and is read right away
	/// to copy the player's points into GameResData.
	/// </summary>
	public int					m_myPost;
	public int					m_myIndex;

	/// <summary>
	/// Every request in this class and every status query (IsDownloadFinish, IsUploadFinish,
	/// ShowErrorDialog, isPermissionErr) goes through this one downloader instance, so there is a
	/// single finished state and a single permission flag for all of them.
	/// </summary>
	private DB_Download			dbDownload = new DB_Download();
	/// <summary>
	/// True exactly when the server's membersNum for the player's own gang is 1; recomputed on
	/// every MyMafia success.
	/// </summary>
	public bool					m_isLonely;
	/// <summary>
	/// The four offer settings as last read by GetMyMafiaOfferData; SetMyMafiaOfferData sends new
	/// values but does not write them back here.
	/// </summary>
	public int					m_offerLevelID;
	public int					m_offerAtmosphereID;
	public int					m_offerExperienceID;
	public int					m_isVisible;
	/// <summary>
	/// Label lists for the offer settings, resized to the server's lists and filled with the JP or
	/// EN text according to Define.language.
	/// </summary>
	public string[]				m_OfferLevelTexts;
	public string[]				m_OfferAtmosphereTexts;
	public string[]				m_OfferExperienceTexts;
	/// <summary>
	/// Rebuilt with fresh arrays on each GetOfferTbl success.
	/// </summary>
	public OfferTbl				m_offerDataList;

	/// <summary>
	/// The player's own gang and its roster, filled by MyMafiaEndSuccess; FamilyUserStatusAll and
	/// FamilyUserStatus with type 0 later add level, attack, defence and best unit to the same
	/// member slots by index.
	/// </summary>
	public MafiaInfo			myMafia;
	public MafiaMember[]		myMafiaMember;

	/// <summary>
	/// Reset to 0 when FriendSearch starts and set to the result count on success; the results
	/// themselves go into scoutFamily.
	/// </summary>
	public int					searchNum;
	public MafiaInfo[]			searchMafia;

	/// <summary>
	/// Another gang being viewed, filled by OneMafia; ClearOneMafia blanks it at the start of each
	/// OneMafia call, and GetUserInfo overwrites its name, its level and the member array with a
	/// single entry.
	/// </summary>
	public MafiaInfo			oneMafia;
	public MafiaMember[]		oneMafiaMember;
	/// <summary>
	/// Posts loaded by ChkPost. myMafiaPostNum can be smaller than myMafiaPosts.Length because rows
	/// with an ID of 100 or more are not counted, and every lookup scans only the first
	/// myMafiaPostNum slots.
	/// </summary>
	public int					myMafiaPostNum;
	public MafiaPost[]			myMafiaPosts;
	/// <summary>
	/// Detail of one user, written by AnyUserStatus, by GetUserInfo, and by FamilyUserStatus when
	/// its type is 1.
	/// </summary>
	public MafiaUserStatus		oneUserStatus;
	public MafiaInfo[]			recruitMafia;
	/// <summary>
	/// Shared result list for FriendSearch and GetScoutWaitUser; whichever succeeds last replaces
	/// it.
	/// </summary>
	public MafiaMember[]		scoutFamily;
	/// <summary>
	/// Copied from the familyNum argument of FamilyUserStatusAll and used as the loop count when
	/// its reply is parsed, instead of the reply's own list lengths.
	/// </summary>
	int							m_familyNum;

	/// <summary>
	/// Result flags polled by callers: -1 while a request is pending, 1 on success, otherwise the
	/// server error code. m_retMake is shared by Make, Edit and SetMemberBBS and also receives
	/// failure codes from FriendSearch, GetScoutWaitUser and GetFamilyRecruitMafia; m_retExclude is
	/// shared by Exclude and BossExclude.
	/// </summary>
	public int					m_retMyMafia;	//戻り値
	public int					m_retJoin;
	public int					m_retSecession;
	public int					m_retBossSecession;
	public int					m_retMake;
	public int					m_retScout;
	public int					m_retExclude;
	/// <summary>
	/// m_retFamePoint and m_retFameBossLv are parsed from BossFame's reply. Several offer and board
	/// requests reset m_retBossIsEvaluate to -1, but only BossIsEvaluate's success writes a value
	/// into it.
	/// </summary>
	public int					m_retFamePoint;
	public int					m_retFameBossLv;
	public int					m_retBossIsEvaluate;

	/// <summary>
	/// String the server returns on a successful BossExclude.
	/// </summary>
	public string				m_nextBoss;

	/// <summary>
	/// Object whose Dialog component AlertDialog opens.
	/// </summary>
	public GameObject			dialog;

	//gangextra
	int					m_indexSearchMafiaBoss;
	/// <summary>
	/// Member slot and roster chosen by the last FamilyUserStatus call (type 0 for myMafiaMember, 1
	/// for oneMafiaMember); the success handler writes into that slot and the retry replays both.
	/// FamilyUserStatusAll also sets the type.
	/// </summary>
	int					m_indexFamilyUserStatus;
	int					m_typeFamilyUserStatus;

	/// <summary>
	/// 1 means no error, and isError reports true for any other value. MyMafia, OneMafia and
	/// FamilyUserStatus set it to 1 when they start; some failure handlers copy the error code into
	/// it.
	/// </summary>
	public int					ErrorCode;

	/// <summary>
	/// Chooses how MyMafiaEndFailure handles codes 0 and 10.
	/// </summary>
	bool				isAwakeBuf;
	/// <summary>
	/// Last OneMafia argument, replayed by RetryOneMafia.
	/// </summary>
	int					MafiaID;

	/// <summary>
	/// Each field from here on holds the last argument of one request, so that its Re or Retry
	/// method can send the same request again from the error dialog. Some are shared: NameBuf by
	/// Make and Edit, mafiaNameBuf by Edit and FriendSearch, mafiaIDBuf by JoinRequest and
	/// FamilyUserStatusAll, messageBuf by Invitation and SetMemberBBS, memberUidBuf by AssignPost
	/// and CancelPost.
	/// </summary>
	string				NameBuf;
	string				mafiaNameBuf;
	string				mafiaCommentBuf;
	int					mafiaIDBuf;
	string				commentBuf;
	int					requestIDBuf;
	int					acceptBuf;
	string				shiftMemberIDBuf;
	string				exUidBuf;
	string				targetUidBuf;
	string				messageBuf;
	string				AnyUserID;
	int					familyNumBuf;
	int					typeBuf;
	/// <summary>
	/// Sent as DoA, 1 when true and 0 otherwise, by FamilyUserStatus and kept for its retry.
	/// </summary>
	bool isWAR;
	string				userID_buf;
	int					postBuf;
	string				memberUidBuf;
	int					fameTypeBuf;
	int					modeBuf;
	int					offerLevelIDBuf;
	int					offerAtmosphereIDBuf;
	int					offerExperienceIDBuf;
	int					isVisibleBuf;
	int					offerLevelBuf;
	int					menberNumBuf;
	int					atmosphereBuf;
	int					experienceBuf;

	//----------------------------------------------------------------------------

	int IntParse(Hashtable h, string key)
	{
		// Returns -1 when the key is missing, its value is null or prints as an empty string, or
		// parsing throws; a throw is also logged. Numbers arrive as boxed doubles (see the
		// returnCode and unitNum casts): 3.0 prints as "3" and parses to 3, while 12.5 prints as
		// "12.5", fails, and gives -1. A real -1 from the server can't be told apart from these
		// cases.
		try {
			if (h[key] == null || string.IsNullOrEmpty(h[key].ToString()))
				return -1;
			return int.Parse(h[key].ToString());
		}
		catch(Exception e) {
			Debug.LogWarning(key + " " + e.ToString());
			return -1;
		}
	}

	/// <summary>
	/// Unlike IntParse there is no null check first: a missing key makes ToString throw, which is
	/// caught, logged and turned into -1.
	/// </summary>
	float FloatParse(Hashtable h, string key)
	{
		try {
			return float.Parse(h[key].ToString());
		}
		catch(Exception e) {
			Debug.LogWarning(key + " " + e.ToString());
			return -1;
		}
	}

	//------------------------------------------------------------------------
	public void ClearOneMafia()
	{
		// Blanks the viewed gang before a new OneMafia request so the previous gang isn't shown
		// while the new one loads; m_MPsum becomes -1 rather than 0. m_FamilyMax, m_WinNum,
		// m_LeagueOrder, m_isRequest and the offer strings are not reset here.
		oneMafia.m_MafiaID = 0;
		oneMafia.m_Name = String.Empty;
		oneMafia.m_BossName = String.Empty;
		oneMafia.m_BossLv = 0;
		oneMafia.m_BossID = String.Empty;
		oneMafia.m_Lv = 0;
		oneMafia.m_FamilyNum = 0;
		oneMafia.m_MPsum = -1;
		oneMafia.m_bonusShare = 0;
		oneMafia.m_joinPermission = 0;
		oneMafia.m_comment = String.Empty;
		oneMafia.m_bestUnit = 0;

		// Resizing to 0 leaves an empty array, so code that reads Length needs no null check;
		// OneMafiaEndSuccess resizes it again to the member count.
		Array.Resize(ref oneMafiaMember, 0);
	}

	//----------------------------------------------------------------------------
	public void DownloadEndFailure(int errCode)
	{
		// Only logs; it sets neither ErrorCode nor any result flag.
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);

	}

	//----------------------------------------------------------------------------
	//通信が終了しているか
	//----------------------------------------------------------------------------
	public bool IsDownloadFinish()
	{


		// Delegates to the shared downloader; IsUploadFinish below does the same, so the two
		// always report the same state.
		return dbDownload.IsFinish();
	}

	/// <summary>
	/// Any value other than 1 counts as an error.
	/// </summary>
	public bool isError()
	{
		if(ErrorCode != 1)
			return true;	
		return false;
	}

	/// <summary>
	/// Passes straight through to the downloader's dialog with the caller's action and message.
	/// </summary>
	public void ShowErrorDialog(int errCode, Action action, string message)
	{
		dbDownload.ShowErrorDialog((int)errCode, action, message);
	}

	//------------------------------------------------------------------------
	//ギャング状態取得（自分のギャング情報）
	//-----------------------------------------------------------------------
	public void MyAvatar()
	{
		// Sends no parameters; success only logs, and every failure code, 0 included, opens the
		// error dialog with MyAvatar itself as the retry.
		string strURL = defineURL.GANG_AVATAREDIT_GET;

		dbDownload.DLStart(strURL, null, MyAvatarEndSuccess, MyAvatarEndFailure);

		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public void MyAvatarEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : MyAvatar EndSuccess : END ");
	}

	public void MyAvatarEndFailure(int errCode)
	{
		Debug.Log("!!!! My Avatar End Failure !!!! errCode = " + errCode);

		switch(errCode)
		{
		case 0:
		default:
			dbDownload.ShowErrorDialog(errCode, MyAvatar, null);
			break;
		}
	}
	
	//------------------------------------------------------------------------
	//ギャング状態取得（自分のギャング情報）
	//-----------------------------------------------------------------------
	public void MyMafia()
	{
		// Takes the non-awake path. It is also what the failure dialog retries, so a retried
		// request always takes the non-awake path even when the first call passed true.
		MyMafia(false);
	}

	public void MyMafia(bool isAwake)
	{
		// Kept so the failure handler, which runs later, knows which path to take.
		isAwakeBuf = isAwake;

		string strURL = defineURL.GANG_MAFIA_GET_MYMAFIA;
		
		dbDownload.DLStart(strURL, null, MyMafiaEndSuccess, MyMafiaEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		// Marks the request pending and clears ErrorCode to 1; the handlers then set m_retMyMafia
		// to 1 or to the error code.
		m_retMyMafia = -1;
		ErrorCode = 1;
	}

	/// <summary>
	/// Parses the gang header, the two member lists and the league score, then derives the player's
	/// own row, the boss name and the remaining post slots. memberBasicInfo and memberMafiaInfo are
	/// matched only by index, so the server must send them in the same order and the basic list
	/// must not be longer than the mafia list.
	/// </summary>
	public void MyMafiaEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : MyMafia EndSuccess : END ");
		m_retMyMafia = 1;
		m_myUserID = GangJalsato.GetUserID();

		Hashtable mafiaInfoTbl = (Hashtable)hashTbl["mafiaInfo"];
		Hashtable mafiaInfo = mafiaInfoTbl;
		myMafia.m_MafiaID			= IntParse(mafiaInfo, "mafiaID");
		myMafia.m_Name				= mafiaInfo["mafiaName"].ToString();
		myMafia.m_FamilyNum			= IntParse(mafiaInfo, "membersNum");
		myMafia.m_FamilyMax			= IntParse(mafiaInfo, "membersMax");
		myMafia.m_Lv				= IntParse(mafiaInfo, "level");
		myMafia.m_BossLv			= IntParse(mafiaInfo, "bossLevel");
		myMafia.m_BossID			= mafiaInfo["bossID"].ToString();
		// Placeholder; the league total a few lines down overwrites it.
		myMafia.m_MPsum				= 0;
		myMafia.m_bonusShare		= IntParse(mafiaInfo, "bonusShare");
		myMafia.m_joinPermission	= IntParse(mafiaInfo, "joinPermission");
		myMafia.m_comment			= mafiaInfo["comment"].ToString();

		ArrayList memberMafiaInfos		= (ArrayList)hashTbl["memberMafiaInfo"];
		ArrayList memberBasicInfos		= (ArrayList)hashTbl["memberBasicInfo"];
		
		Hashtable leagueMafiaScore		= (Hashtable)hashTbl["leagueMafiaScore"];

		myMafia.m_WinNum		= IntParse(leagueMafiaScore, "numWin");
		myMafia.m_MPsum			= IntParse(leagueMafiaScore, "totalMafiaPoint");
		myMafia.m_LeagueOrder	= IntParse(hashTbl, "leagueOrder");

		if(myMafiaMember == null){
			// The 25-slot array lasts only until the resize below. Array.Resize copies existing
			// elements up to the new length, so fields this method doesn't write (level, attack,
			// defence, best unit) keep their values from earlier status calls at the same index.
			myMafiaMember = new MafiaMember[25];
		}
		int tempNum = memberMafiaInfos.Count;
		Array.Resize(ref myMafiaMember, tempNum);
		
		Debug.Log("myMafia.m_FamilyNum " + myMafia.m_FamilyNum.ToString());
		// Example: membersNum 1 sets m_isLonely true; 2 or more, or -1 when the field is missing,
		// sets it false.
		if(myMafia.m_FamilyNum == 1){
			m_isLonely = true;
		} else {
			m_isLonely = false;
		}

		//ボス名前取得
		if(memberBasicInfos.Count > 0){
			for(int i=0; i<memberBasicInfos.Count; i++){
				Hashtable memberBasicInfoTbl = (Hashtable)memberBasicInfos[i];
				myMafiaMember[i].m_Name = memberBasicInfoTbl["Nickname"].ToString();
				Debug.Log("myMafiaBossName ++ :" + myMafiaMember[i].m_Name);
			}
		}

		//指示者情報
		for(int j=0; j<tempNum; j++)
		{
			Hashtable memberMafiaInfoTbl = (Hashtable)memberMafiaInfos[j];
			//basic info
			myMafiaMember[j].m_UserID	= memberMafiaInfoTbl["userID"].ToString();
			myMafiaMember[j].m_Post		= IntParse(memberMafiaInfoTbl, "mafiaPost");
			myMafiaMember[j].m_MP		= IntParse(memberMafiaInfoTbl, "mafiaPoint");
			myMafiaMember[j].m_aMafiaID	= myMafia.m_MafiaID;

			// If getPostName throws for this post and level, the member gets an empty post name
			// instead of the exception stopping the whole parse.
			try {
				myMafiaMember[j].m_PostName = DB_MafiaPost.getPostName(myMafiaMember[j].m_Post, true, myMafia.m_Lv);
			} catch(System.Exception e) {
				Debug.Log(e.ToString());
				myMafiaMember[j].m_PostName = String.Empty;
			}

			// Post 0 always shows the localized no-title label, whatever getPostName returned.
			if(myMafiaMember[j].m_Post == 0){
				myMafiaMember[j].m_PostName = Localize.GetString("MN_PostNoTitle");
			}

			if(myMafiaMember[j].m_UserID == myMafia.m_BossID){
				myMafia.m_BossName = myMafiaMember[j].m_Name;
				Debug.Log("myMafiaBossName:" + myMafia.m_BossName);
			}
			
			// Only the matching row sets m_myIndex and m_myPost; if no row matches, both keep the
			// values from an earlier call.
			if(myMafiaMember[j].m_UserID == m_myUserID)
			{
				m_myIndex = j;
				m_myPost = myMafiaMember[j].m_Post;
				GameResData.mafiaData.eventStatus = IntParse(memberMafiaInfoTbl, "eventStatus");
			}
		}

		// Mirrors the player's own points and the gang's size, name and level into the shared
		// GameResData.
		GameResData.mafiaData.mafiaPoint = myMafiaMember[m_myIndex].m_MP;
		GameResData.mafiaData.mafiaMemberNum = myMafia.m_FamilyNum;
		GameResData.mafiaData.mafiaName = myMafia.m_Name;
		GameResData.mafiaData.mafiaRank = myMafia.m_Lv;
		

		// Recounts free post slots against the fresh roster and may replace the m_PostName set
		// above with the post's displayName from myMafiaPosts; while no posts are loaded it
		// changes nothing.
		UpadteMafiaPostRest();
	}
	
	/// <summary>
	/// m_retMyMafia gets the code first. Codes 0 and 10 on an awake call set it back to -1, set the
	/// permission flag and copy the code into ErrorCode so isError turns true; on a normal call
	/// they call SeqList.Mafia.EntryLoading(true) instead. Any other code shows the dialog with
	/// MyMafia() as the retry.
	/// </summary>
	public void MyMafiaEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);
		
		m_retMyMafia = errCode;
		switch(errCode)
		{
		case 0:		//サーバーダウン
		case 10:	//権限エラー
			if(isAwakeBuf){
				m_retMyMafia = -1;
				dbDownload.isPermissionErr = true;	
				ErrorCode = errCode;
			}
			else
				SeqList.Mafia.EntryLoading(true);
			break;

		default:
			dbDownload.ShowErrorDialog(errCode, MyMafia, null);
			break;
		}
	}

	//------------------------------------------------------------------------
	//------------------------------------------------------------------------
	public void UploadEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Upload EndFailure !!!!! errCode = " + errCode);
		
		
	}
	//----------------------------------------------------------------------------
	//通信が終了しているか
	//----------------------------------------------------------------------------
	public bool IsUploadFinish()
	{
		
		return dbDownload.IsFinish();
	}
	//------------------------------------------------------------------------
	//特定ギャング情報取得
	//-----------------------------------------------------------------------
	public void OneMafia(int mafiaID)
	{
		// The ID is stored for RetryOneMafia, and the viewed gang is cleared before the request
		// starts.
		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("mafiaID", mafiaID);
		MafiaID = mafiaID;

		string strURL = defineURL.GANG_MAFIA_GET_OTHERMAFIA;

		ClearOneMafia();

		dbDownload.DLStart(strURL, sendData, OneMafiaEndSuccess, OneMafiaEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());

		ErrorCode = 1;
	}

	/// <summary>
	/// Here mafiaInfo is a list and only its first entry is read, unlike MyMafia where it is a
	/// single table. Members come from memberMafiaInfo; a name is attached only when
	/// memberBasicInfo has an entry at the same index, and the boss name only when that entry's
	/// user is the boss.
	/// </summary>
	public void OneMafiaEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : OneMafia EndSuccess ****");

		ArrayList mafiaInfos = (ArrayList)hashTbl["mafiaInfo"];
		Hashtable mafiaInfoTbl = (Hashtable)mafiaInfos[0];
		oneMafia.m_MafiaID			= IntParse(mafiaInfoTbl, "mafiaID");
		oneMafia.m_Name				= mafiaInfoTbl["mafiaName"].ToString();
		oneMafia.m_FamilyNum		= IntParse(mafiaInfoTbl, "membersNum");
		oneMafia.m_FamilyMax		= IntParse(mafiaInfoTbl, "membersMax");
		oneMafia.m_Lv				= IntParse(mafiaInfoTbl, "level");
		oneMafia.m_BossLv			= IntParse(mafiaInfoTbl, "bossLevel");
		oneMafia.m_BossID			= mafiaInfoTbl["bossID"].ToString();
		oneMafia.m_bonusShare		= IntParse(mafiaInfoTbl, "bonusShare");
		oneMafia.m_joinPermission	= IntParse(mafiaInfoTbl, "joinPermission");
		oneMafia.m_comment			= mafiaInfoTbl["comment"].ToString();
		oneMafia.m_BossName			= String.Empty;
		oneMafia.m_isRequest		= IntParse(mafiaInfoTbl, "isRequest");

		Hashtable leagueMafiaScore	= (Hashtable)hashTbl["leagueMafiaScore"];

		oneMafia.m_WinNum		= IntParse(leagueMafiaScore, "numWin");
		oneMafia.m_MPsum		= IntParse(leagueMafiaScore, "totalMafiaPoint");
		oneMafia.m_LeagueOrder	= IntParse(hashTbl, "leagueOrder");
	
		if (oneMafiaMember == null)
		{
			oneMafiaMember = new MafiaMember[25];
		}

		ArrayList memberMafiaInfo		= (ArrayList)hashTbl["memberMafiaInfo"];

		ArrayList memberBasicInfo		= (ArrayList)hashTbl["memberBasicInfo"];
		ArrayList leagueScore			= (ArrayList)hashTbl["leagueScore"];

		int tempNum	= memberMafiaInfo.Count;
		Array.Resize(ref oneMafiaMember, tempNum);
		for (int i = 0; i < tempNum; i++){

			Hashtable memberMafiaInfoTbl = (Hashtable)memberMafiaInfo[i];

			//basic info
			oneMafiaMember[i].m_UserID = memberMafiaInfoTbl["userID"].ToString();
			oneMafiaMember[i].m_Post = IntParse(memberMafiaInfoTbl, "mafiaPost");
			oneMafiaMember[i].m_MP = IntParse(memberMafiaInfoTbl, "mafiaPoint");
			oneMafiaMember[i].m_aMafiaID = oneMafia.m_MafiaID;
			
			try {
				oneMafiaMember[i].m_PostName = DB_MafiaPost.getPostName(oneMafiaMember[i].m_Post, false, oneMafia.m_Lv);
			} catch (System.Exception e) {
				Debug.Log(e.ToString());
				oneMafiaMember[i].m_PostName = String.Empty;
			}

			//名前取得
			oneMafiaMember[i].m_Name = String.Empty;
			// If memberBasicInfo is shorter than memberMafiaInfo, the extra members keep an empty
			// name.
			if(memberBasicInfo.Count > 0 && memberBasicInfo.Count > i ){
				Hashtable memberBasicInfoTbl = (Hashtable)memberBasicInfo[i];
				oneMafiaMember[i].m_Name = memberBasicInfoTbl["Nickname"].ToString();

				if(oneMafiaMember[i].m_UserID == oneMafia.m_BossID)
					oneMafia.m_BossName = memberBasicInfoTbl["Nickname"].ToString();
			}
			//リーグ用マフィアポイント初期値
			oneMafiaMember[i].m_LeagueMP = 0;
		}

		// League points default to 0 and are then matched by userID, not by index. Example: a row
		// with userID "a" and mafiaPoint 30 gives 30 to the member whose m_UserID is "a"; members
		// missing from leagueScore stay at 0, and if an ID appears twice the later row wins.
		if (leagueScore != null)
		{
			foreach (Hashtable ranking in leagueScore)
			{
				Debug.Log("UserID : " + ranking["userID"] + ", League Mafia Point : " + ranking["mafiaPoint"]);
				string tempUserID = ranking["userID"].ToString();

				for (int i = 0; i < tempNum; i++)
				{
					if (oneMafiaMember[i].m_UserID == tempUserID)
					{
						oneMafiaMember[i].m_LeagueMP = IntParse(ranking, "mafiaPoint");
					}
				}
			}
		}

		// Success sets ErrorCode back to 1 so isError is false.
		ErrorCode = 1;
	}

	/// <summary>
	/// Code 0 sets the permission flag and ErrorCode to 0; any other code shows the dialog, whose
	/// retry reloads the same gang through the stored MafiaID.
	/// </summary>
	public void OneMafiaEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Download : OneMafia EndFailure !!!! errCode = " + errCode);

		switch(errCode)
		{
		case 0:
			dbDownload.isPermissionErr = true;	
			ErrorCode = errCode;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, RetryOneMafia, null);
			break;
		}
	}

	private void RetryOneMafia()
	{
		OneMafia(MafiaID);
	}

	//------------------------------------------------------------------------
	//新規ギャング登録
	//-----------------------------------------------------------------------
	public void Make(string Name)
	{
		// A new gang always starts with the localized default comment; the name is buffered for
		// the success handler and the retry.
		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("mafiaName", Name);
		sendData.Add("comment", Localize.GetString("MN_CommentDefault"));

		string strURL = defineURL.GANG_MAFIA_MAKE_MAFIA;

		dbDownload.DLStart(strURL, sendData, MakeEndSuccess, MakeEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());

		m_retMake = -1;
		NameBuf = Name;
	}

	/// <summary>
	/// On success the chosen name becomes the player's gang name in GameResData.
	/// </summary>
	public void MakeEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : Make EndSuccess ****");

		m_retMake = 1;

		GameResData.mafiaData.mafiaName = NameBuf;
	}

	/// <summary>
	/// Codes 0, 10, 12 and 13 set the permission flag and store the code in m_retMake; other codes
	/// open the retry dialog and leave m_retMake at -1.
	/// </summary>
	public void MakeEndFailure( int errCode )
	{
		Debug.Log("!!!! DB_MafiaData : MakeEnd Failure !!!! errCode = " + errCode);

		switch(errCode)
		{
		case 10:
		case 12:
		case 13:
		case 0:
			dbDownload.isPermissionErr = true;
			m_retMake = errCode;
			break;

		default:
			dbDownload.ShowErrorDialog(errCode, ReMakeMafia, null);
			break;
		}
	}

	private void ReMakeMafia()
	{
		Make(NameBuf);
	}

	//------------------------------------------------------------------------
	//ギャング情報編集
	//-----------------------------------------------------------------------
	public void Edit(string name, string comment)
	{
		// A null or empty name or comment is left out of the request. Both values are buffered for
		// ReEdit, and NameBuf is what the success handler copies into GameResData.
		mafiaNameBuf	= name;
		mafiaCommentBuf = comment;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		if (name != null && name.Length > 0)
			sendData.Add("mafiaName", name);
		if (comment != null && comment.Length > 0)
			sendData.Add("comment", comment);

		string strURL = defineURL.GANG_MAFIA_EDIT_INFO;

		dbDownload.DLStart(strURL, sendData, EditEndSuccess, EditEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());

		NameBuf = name;
	}

	/// <summary>
	/// Reports through m_retMake, the flag Make also uses. When Edit got a null name, GameResData
	/// keeps its current name.
	/// </summary>
	public void EditEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : Edit EndSuccess ****");
		m_retMake = 1;

		if(NameBuf != null)
			GameResData.mafiaData.mafiaName = NameBuf;
	}

	/// <summary>
	/// m_retMake gets the code in every case; code 10 calls EntryLoading, anything else shows the
	/// dialog that replays both buffered values.
	/// </summary>
	public void EditEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EditEndFailure !!!! errCode = " + errCode);
		
		m_retMake = errCode;
		switch(errCode)
		{
		case 10:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReEdit, null);
			break;

		}
	}

	private void ReEdit()
	{
		Edit(mafiaNameBuf, mafiaCommentBuf);
	}

	//------------------------------------------------------------------------
	//特定ギャング情報取得（ID指定）
	//-----------------------------------------------------------------------
	public void FriendSearch(string name)
	{
		// An empty name sends no searchName. searchNum is zeroed so that a caller reading it
		// during the request sees no results.
		mafiaNameBuf	= name;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		if (name != null && name.Length > 0)
			sendData.Add("searchName", name);

		string strURL = defineURL.GANG_MAFIA_SEARCH_FRIEND;
		
		dbDownload.DLStart(strURL, sendData, FriendSearchEndSuccess, FriendSearchEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());

		searchNum = 0;
	}
	
	/// <summary>
	/// The reply's own returnCode is checked here too; anything but 1 leaves searchNum at 0 and
	/// scoutFamily as it was.
	/// </summary>
	public void FriendSearchEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : FriendSearch EndSuccess ****");
		
		double retCode	= (double)hashTbl["returnCode"];
		if(retCode != 1){
			searchNum = 0;
			Debug.Log("retCode = 1 FriendSearchEnd");
			return;
		}

		
		ArrayList	memberBasicInfos	= (ArrayList)hashTbl["returnData"];
		
		if(scoutFamily == null){
			scoutFamily = new MafiaMember[1];
		}
		// Results replace scoutFamily in full, and every entry gets post 1 and an empty post name
		// regardless of the reply.
		Array.Resize(ref scoutFamily, memberBasicInfos.Count);
		searchNum = memberBasicInfos.Count;
		
		for(int j=0; j<memberBasicInfos.Count; j++)
		{
			Hashtable memberBasicInfoTbl = (Hashtable)memberBasicInfos[j];
			scoutFamily[j].m_Name			= memberBasicInfoTbl["name"].ToString();
			scoutFamily[j].m_UserID			= memberBasicInfoTbl["userID"].ToString();
			scoutFamily[j].m_Lv				= IntParse(memberBasicInfoTbl, "level");
			scoutFamily[j].m_MP				= IntParse(memberBasicInfoTbl, "mafiaPoint");
			scoutFamily[j].m_BestUnit		= IntParse(memberBasicInfoTbl, "unitID");
			scoutFamily[j].m_Atk			= IntParse(memberBasicInfoTbl, "totalAttack");
			scoutFamily[j].m_Def			= IntParse(memberBasicInfoTbl, "totalDefence");
			scoutFamily[j].m_aMafiaID		= IntParse(memberBasicInfoTbl, "mafiaID");
			scoutFamily[j].m_isScout		= IntParse(memberBasicInfoTbl, "isScout");
			scoutFamily[j].m_Post			= 1;
			scoutFamily[j].m_PostName		= String.Empty;
		}
	}

	//----------------------------------------------------------------------------
	public void FriendSearchEndFailure(int errCode)
	{
		// m_retMake receives the code. The outer switch sends every code to the inner one: 0 sets
		// the permission flag, 10 calls EntryLoading, and any other code shows the dialog that
		// repeats the search with the buffered name.
		Debug.Log("!!!! DB_MafiaData : Download EditEndFailure !!!! errCode = " + errCode);
		
		m_retMake = errCode;
		switch(errCode)
		{
		case 0:
		default:
			switch(errCode)
			{
			case 0:
				dbDownload.isPermissionErr = true;
				break;
			case 10:
				SeqList.Mafia.EntryLoading(true);
				break;
			default:
				dbDownload.ShowErrorDialog(errCode, ReFriendSearch, null);
				break;
			}
			break;
		}
	}

	private void ReFriendSearch()
	{
		FriendSearch(mafiaNameBuf);
	}

	//------------------------------------------------------------------------
	//ギャング加入希望メッセージ送信
	//-----------------------------------------------------------------------
	public void JoinRequest(int mafiaID, string comment)
	{
		// Arguments buffered for ReJoinRequest; m_retJoin is -1 until a handler runs.
		mafiaIDBuf	= mafiaID;
		commentBuf	= comment;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("mafiaID", mafiaID);
		sendData.Add("message", comment);

		string strURL = defineURL.GANG_MAFIA_JOIN_REQEST;

		dbDownload.DLStart(strURL, sendData, JoinRequestEndSuccess, JoinRequestEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());

		m_retJoin = -1;
	}
	
	public void JoinRequestEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : JoinRequest EndSuccess ****");

		m_retJoin = 1;
	}

	/// <summary>
	/// m_retJoin holds the code in every case. Codes 0, 11, 12 and 13 only set the permission flag;
	/// any other code shows the retry dialog.
	/// </summary>
	public void JoinRequestEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);
		
		m_retJoin = errCode;
		switch(errCode)
		{
		case 11:	//参加不可
		case 12:	//定員オーバー
		case 13:
		case 0:
			dbDownload.isPermissionErr = true;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReJoinRequest, null);
			break;
		}
	}

	private void ReJoinRequest()
	{
		JoinRequest(mafiaIDBuf, commentBuf);
	}

	//------------------------------------------------------------------------
	//ギャング加入承認
	//-----------------------------------------------------------------------
	public void JoinAgree(int requestID, int accept)
	{
		// accept is sent as given. No result flag is kept, so callers learn the outcome only from
		// the shared downloader's state.
		requestIDBuf	= requestID;
		acceptBuf		= accept;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("requestID", requestID);
		sendData.Add("accept", accept);

		string strURL = defineURL.GANG_MAFIA_JOIN_AGREE;

		dbDownload.DLStart(strURL, sendData, JoinAgreeEndSuccess, JoinAgreeEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void JoinAgreeEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : JoinAgree EndSuccess ****");	
	}

	/// <summary>
	/// Codes 0, 10 to 13 and 100 set the permission flag, 18 calls EntryLoading, and others retry
	/// with the buffered requestID and accept.
	/// </summary>
	public void JoinAgreeEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : JoinAgree EndFailure !!!! errCode = " + errCode);

		switch(errCode)
		{
		case 10:	//参加不可
		case 11:	//参加不可
		case 12:	//定員オーバー
		case 13:	//指定行為権限なし、申請メンバー拒否
		case 0:
		case 100:
			dbDownload.isPermissionErr = true;
			break;
		case 18:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReJoinAgree, null);
			break;
		}
	}

	private void ReJoinAgree()
	{
		JoinAgree(requestIDBuf, acceptBuf);
	}

	//------------------------------------------------------------------------
	//ギャング脱退
	//-----------------------------------------------------------------------
	public void Secession()
	{
		// Sends no parameters; m_retSecession is -1 until a handler runs.
		string strURL = defineURL.GANG_MAFIA_SECESSION;

		dbDownload.DLStart(strURL, null, SecessionEndSuccess, SecessionEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());

		m_retSecession = -1;
	}
	
	public void SecessionEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : Secession EndSuccess ****");
		m_retSecession = 1;
	}

	/// <summary>
	/// Code 15 opens a dialog with its own message whose action sets the permission flag instead of
	/// retrying. m_retSecession is written after the switch, so it holds the code on every path.
	/// </summary>
	public void SecessionEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);

		switch(errCode)
		{
		case 11:
		case 100:
			dbDownload.isPermissionErr = true;
			break;
		case 15:
			dbDownload.ShowErrorDialog(errCode, SecessionPermissionErrOn, Localize.GetString("MN_RemoveError2"));
			break;
		case 10:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReSecession, null);
			break;
		}
		m_retSecession = errCode;
	}

	private void ReSecession()
	{
		Secession();
	}
	/// <summary>
	/// Dialog action for Secession code 15: it sets the flag and sends nothing.
	/// </summary>
	private void SecessionPermissionErrOn()
	{
		dbDownload.isPermissionErr = true;
	}


	//------------------------------------------------------------------------
	//ギャングボス脱退宣言
	//-----------------------------------------------------------------------
	public void BossSecession(string shiftMemberID)
	{
		// shiftMemberID is buffered for ReBossSecession.
		shiftMemberIDBuf	= shiftMemberID;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("shiftMemberID", shiftMemberID);

		string strURL = defineURL.GANG_MAFIA_BOSS_SECESSION;

		dbDownload.DLStart(strURL, sendData, BossSecessionEndSuccess, BossSecessionEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());

		m_retBossSecession = -1;
	}
	
	public void BossSecessionEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : BossSecession EndSuccess ****");
		m_retBossSecession = 1;
	}

	/// <summary>
	/// Codes 11 to 15 and 100 set the permission flag and 18 calls EntryLoading; others retry. As
	/// with Secession, the result flag is written after the switch.
	/// </summary>
	public void BossSecessionEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		case 11:
		case 12:			
		case 13:
		case 14:
		case 15:
		case 100:
			dbDownload.isPermissionErr = true;
			break;
		case 18:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReBossSecession, null);
			break;
		}
		m_retBossSecession = errCode;
	}

	private void ReBossSecession()
	{
		BossSecession(shiftMemberIDBuf);
	}


	//------------------------------------------------------------------------
	//ギャング脱退宣言
	//-----------------------------------------------------------------------
	public void BossExclude()
	{
		// Sends no parameters; m_retExclude is shared with Exclude.
		string strURL = defineURL.GANG_MAFIA_BOSS_EXCLUDE;

		dbDownload.DLStart(strURL, null, BossExcludeEndSuccess, BossExcludeEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());

		m_retExclude	= -1;
	}
	
	/// <summary>
	/// returnData is stored in m_nextBoss before the flag becomes 1, so a caller that sees 1 can
	/// read it.
	/// </summary>
	public void BossExcludeEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : BossExclude EndSuccess ****");

		m_nextBoss = hashTbl["returnData"].ToString();
		m_retExclude = 1;
	}

	/// <summary>
	/// Codes 10, 11, 12 and 100 show a specific message with ExcludeGLWOpen as the action, so they
	/// set the permission flag rather than retry; 18 calls EntryLoading; others retry BossExclude.
	/// The code is stored after the switch.
	/// </summary>
	public void BossExcludeEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : BossExclude EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		case 10:
		case 11:
			dbDownload.ShowErrorDialog(errCode, ExcludeGLWOpen, Localize.GetString("MN_BossExcludeErrorText01"));
			break;
		case 12:	//ギャング内にサブリーダーがいない
			dbDownload.ShowErrorDialog(errCode, ExcludeGLWOpen, Localize.GetString("MN_BossExcludeErrorText02"));
			break;
		case 100:	// 以下条件を満たしていない場合、コード100（拒否）を返す。// 指示者がギャングを脱退できる状態ではない。（EVT中）　or　サブリーダーがギャングに加入していない。
			dbDownload.ShowErrorDialog(errCode, ExcludeGLWOpen, Localize.GetString("MN_ExileError"));
			break;
		case 18:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReBossExclude, null);
			break;
		}

		m_retExclude = errCode;
	}

	private void ReBossExclude()
	{
		BossExclude();
	}


	//------------------------------------------------------------------------
	//ギャング脱退
	//-----------------------------------------------------------------------
	public void Exclude(string exUid)
	{
		// exUid is buffered for ReExclude; m_retExclude ends at -1 once the request is started.
		exUidBuf = exUid;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("exUid", exUid);

		m_retExclude	= 0;

		string strURL = defineURL.GANG_MAFIA_EXCLUDE;

		dbDownload.DLStart(strURL, sendData, ExcludeEndSuccess, ExcludeEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		m_retExclude = -1;
	}
	
	public void ExcludeEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : Exclude EndSuccess ****");
		m_retExclude = 1;
	}

	/// <summary>
	/// Codes 10 to 12 and 100 show an expulsion message and then set the permission flag through
	/// ExcludeGLWOpen; 18 calls EntryLoading; others retry with the buffered exUid. The code is
	/// stored after the switch.
	/// </summary>
	public void ExcludeEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Exclude EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		case 10:	//除名メンバーがギャング内に発見されない
		case 11:	//指示者が所属するギャング内に、指定した除名メンバーが発見できない
		case 12:	//指示者が幹部以上の指示行為権限を持っていない
			dbDownload.ShowErrorDialog(errCode, ExcludeGLWOpen, Localize.GetString("MN_ExpulsionError1"));
			break;
		case 100:	//指示者のギャングIDが１００未満の場合
			dbDownload.ShowErrorDialog(errCode, ExcludeGLWOpen, Localize.GetString("MN_ExpulsionError"));
			break;
		case 18:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReExclude, null);
			break;
		}

		m_retExclude = errCode;
	}

	private void ReExclude()
	{
		Exclude(exUidBuf);
	}
	/// <summary>
	/// Dialog action shared by the Exclude and BossExclude failure paths.
	/// </summary>
	private void ExcludeGLWOpen()
	{
		dbDownload.isPermissionErr = true;
	}

	//------------------------------------------------------------------------
	//ギャング参加無強制
	//-----------------------------------------------------------------------
	public void Invitation(string targetUid, string message)
	{
		// Both arguments buffered for ReInvitation; m_retScout is -1 until a handler runs.
		targetUidBuf	= targetUid;
		messageBuf		= message;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("targetUid", targetUid);
		sendData.Add("message", message);

		string strURL = defineURL.GANG_MAFIA_INVITATION;

		dbDownload.DLStart(strURL, sendData, InvitationEndSuccess, InvitationEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	
		m_retScout = -1;
	}
	
	public void InvitationEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : Invitation EndSuccess ****");
		m_retScout = 1;
	}

	/// <summary>
	/// m_retScout takes the code first. Code 0 only logs, with no dialog and no flag; 10 to 12 set
	/// the permission flag; 18 calls EntryLoading; others retry.
	/// </summary>
	public void InvitationEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);
		
		m_retScout = errCode;
		switch(errCode)
		{
		case 0:		//サーバーダウン
			Debug.Log("!*!*!*! ShowErrorDialog : DB_DeckData DownloadRetryStart");
			break;
		case 10:	//移籍先ギャングが発見されない
		case 11:	//スカウト対象がすでにギャングに所属している
		case 12:	//ギャングが定員リミットに達している
			dbDownload.isPermissionErr = true;
			break;
		case 18:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:	//スカウト対象が発見できない（ユーザー系統）
			Debug.Log("!*!*!*! ShowErrorDialog : DB_DeckData DownloadRetryStart");
			dbDownload.ShowErrorDialog(errCode, ReInvitation, null);
			break;
		}
	}

	private void ReInvitation()
	{
		Invitation(targetUidBuf, messageBuf);
	}

	//------------------------------------------------------------------------
	//指定ユーザー情報取得
	//-----------------------------------------------------------------------
	public void AnyUserStatus(string anyUserID)
	{
		// Sends only anyUserID; FamilyUserStatus uses the same endpoint with a DoA value and a
		// member index. ErrorCode is not touched here.
		AnyUserID = anyUserID;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("anyUserID", anyUserID);

		string strURL = defineURL.GANG_MAFIA_GET_ANY_USER_STATUS;
		
		dbDownload.DLStart(strURL, sendData, AnyUserStatusEndSuccess, AnyUserStatusFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	/// <summary>
	/// Each section is parsed only when present: a section the server sent as false prints as
	/// "False" and is skipped, leaving the matching oneUserStatus fields from the previous user.
	/// The gender field is compared with a fixed literal, giving 0 on a match and 1 otherwise; hair
	/// model and colour are always set to -1 here.
	/// </summary>
	public void AnyUserStatusEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : AnyUserStatus EndSuccess ****");

		Hashtable tempHashTbl;

		//avatar
		if(hashTbl["avatar"].ToString() != "False"){
			tempHashTbl					= (Hashtable)hashTbl["avatar"];
			oneUserStatus.m_userID		= tempHashTbl["userID"].ToString();
			oneUserStatus.m_genderId	= tempHashTbl["genderId"].ToString() == "男" ? 0 : 1;
			oneUserStatus.m_skinId		= IntParse(tempHashTbl, "skinId");
			oneUserStatus.m_eyeId		= IntParse(tempHashTbl, "eyeId");
			oneUserStatus.m_hairId		= IntParse(tempHashTbl, "hairId");
			oneUserStatus.m_hairModel	= -1;
			oneUserStatus.m_hairColor	= -1;
			oneUserStatus.m_faceId		= IntParse(tempHashTbl, "faceId");
			oneUserStatus.m_clothId		= IntParse(tempHashTbl, "clothId");
			oneUserStatus.m_bouguId		= IntParse(tempHashTbl, "bouguId");
			oneUserStatus.m_weaponId	= IntParse(tempHashTbl, "weaponId");
		}
		
		//resource（レベル・経験値）
		if(hashTbl["resource"].ToString() != "False"){
			tempHashTbl					= (Hashtable)hashTbl["resource"];
			oneUserStatus.m_lv			= IntParse(tempHashTbl, "lv");
			oneUserStatus.m_xp			= IntParse(tempHashTbl, "xp");
		}

		//battleScore
		if(hashTbl["battleScore"].ToString() != "False"){
			tempHashTbl					= (Hashtable)hashTbl["battleScore"];
			oneUserStatus.m_numWin		= IntParse(tempHashTbl, "numWin");
			oneUserStatus.m_numLose		= IntParse(tempHashTbl, "numLose");
			Debug.Log(oneUserStatus.m_numLose.ToString());
		}

		//デック
		if(hashTbl["deck"].ToString() != "False"){
			tempHashTbl					= (Hashtable)hashTbl["deck"];
			oneUserStatus.m_totalAttack	= IntParse(tempHashTbl, "totalAttack");
			oneUserStatus.m_totalDefence= IntParse(tempHashTbl, "totalDefence");
		}

		//strongestUnit
		if(hashTbl["strongestUnit"].ToString() != "False"){
			tempHashTbl					= (Hashtable)hashTbl["strongestUnit"];
			oneUserStatus.m_controlID	= IntParse(tempHashTbl, "controlID");
			oneUserStatus.m_unitID		= IntParse(tempHashTbl, "unitID");
			oneUserStatus.m_level		= IntParse(tempHashTbl, "level");
			oneUserStatus.m_exp			= IntParse(tempHashTbl, "exp");
			oneUserStatus.m_ATK			= IntParse(tempHashTbl, "ATK");
			oneUserStatus.m_DEF			= IntParse(tempHashTbl, "DEF");
			oneUserStatus.m_SpecialATK	= IntParse(tempHashTbl, "SpecialATK");
			oneUserStatus.m_timeStamp	= tempHashTbl["timeStamp"].ToString();
		}

		// unitNum arrives as a boxed double; the cast truncates toward zero, so 7.0 gives 7.
		oneUserStatus.m_unitNum				= (int)((double)hashTbl["unitNum"]);

	}

	/// <summary>
	/// Code 0 sets the permission flag; others retry with the buffered user ID.
	/// </summary>
	public void AnyUserStatusFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);

		switch(errCode)
		{
		case 0:
			dbDownload.isPermissionErr = true;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, RetryAnyUserStatus, null);
			break;
		}
	}

	private void RetryAnyUserStatus()
	{
		AnyUserStatus(AnyUserID);
	}

	//------------------------------------------------------------------------
	//ユーザー（ファミリー全員）の情報取得
	//-----------------------------------------------------------------------
	/// <summary>
	/// ファミリー全員の戦力、ベストユニットを取得する。
	/// </summary>
	/// <param name="mafiaID">Mafia identifier.</param>
	/// <param name="familyNum">Family number.</param>
	/// <param name="type">0:マイマフィア、1:一覧・ギャング情報</param>
	public void FamilyUserStatusAll(int mafiaID, int familyNum, int type)
	{
		// familyNum, not the reply, decides how many members are parsed, so the target roster
		// (myMafiaMember for type 0, oneMafiaMember for type 1) must already hold at least
		// familyNum entries from MyMafia or OneMafia. Any other type writes into neither roster.
		mafiaIDBuf		= mafiaID;
		familyNumBuf	= familyNum;
		typeBuf			= type;

		string strURL = defineURL.GANG_MAFIA_ALL_MEMBERS_STATUS;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("mafiaID", mafiaID);
		m_familyNum = familyNum;
		m_typeFamilyUserStatus = type;

		dbDownload.DLStart(strURL, sendData, FamilyUserStatusAllEndSuccess, FamilyUserStatusAllEndFailure);
		StartCoroutine( dbDownload.CountTimeout() );
		StartCoroutine( dbDownload.DLMain() );
	}

	/// <summary>
	/// For each index below m_familyNum the values start at 0 and are filled from the resource,
	/// deck and strongestUnit lists at that same index, so the server's lists must follow roster
	/// order. Only the deck list is bounds-checked; a single strongestUnit entry may itself be
	/// false.
	/// </summary>
	public void FamilyUserStatusAllEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : FamilyUserStatusAll EndSuccess *****" + m_familyNum); 
		Debug.Log(m_typeFamilyUserStatus); 

		for (int j = 0; j < m_familyNum; j++){
			Hashtable tempHashTbl;
			string		userID		= string.Empty;
			int			bestUnit	= 0;
			int			atk			= 0;
			int			def			= 0;
			int			lv			= 0;

			//resource（ユーザーレベル）
			if(hashTbl["resource"].ToString() != "False"){
				ArrayList resourceInfo	= (ArrayList)hashTbl["resource"];
				tempHashTbl				= (Hashtable)resourceInfo[j];
				userID					= tempHashTbl["userID"].ToString();
				lv						= IntParse(tempHashTbl, "lv");
			}

			//デック
			if(hashTbl["deck"].ToString() != "False"){
				ArrayList deckInfo	= (ArrayList)hashTbl["deck"];
				if(deckInfo.Count > j ){
					tempHashTbl			= (Hashtable)deckInfo[j];
					atk					= IntParse(tempHashTbl, "totalAttack");
					def					= IntParse(tempHashTbl, "totalDefence");
				}
			}

			//strongestUnit
			if(hashTbl["strongestUnit"].ToString() != "False"){
				ArrayList strongestUnitInfo		= (ArrayList)hashTbl["strongestUnit"];

				if(strongestUnitInfo[j].ToString() != "False"){
					tempHashTbl		= (Hashtable)strongestUnitInfo[j];
					bestUnit		= IntParse(tempHashTbl, "unitID");
				}
			}
			
			// Example: with type 0 and m_familyNum 3, slots 0 to 2 of myMafiaMember get level,
			// attack, defence and best unit; a member whose strongestUnit entry is false keeps
			// best unit 0.
			if(m_typeFamilyUserStatus == 0){
				myMafiaMember[j].m_BestUnit	= bestUnit;
				myMafiaMember[j].m_Atk		= atk;
				myMafiaMember[j].m_Def		= def;
				myMafiaMember[j].m_Lv		= lv;
			} else if (m_typeFamilyUserStatus == 1) {
				oneMafiaMember[j].m_BestUnit	= bestUnit;
				oneMafiaMember[j].m_Atk			= atk;
				oneMafiaMember[j].m_Def			= def;
				oneMafiaMember[j].m_Lv			= lv;
			}
		}
	}
	
	/// <summary>
	/// Code 0 sets the permission flag; others replay the request from the buffered ID, count and
	/// type.
	/// </summary>
	public void FamilyUserStatusAllEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		case 0:		//サーバーダウン
			dbDownload.isPermissionErr = true;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReFamilyUserStatusAll, null);
			break;
		}
	}

	private void ReFamilyUserStatusAll()
	{
		FamilyUserStatusAll(mafiaIDBuf, familyNumBuf, typeBuf);
	}

	//------------------------------------------------------------------------
	//ユーザー（ファミリー）の情報取得
	//-----------------------------------------------------------------------
	public void FamilyUserStatus(int userIndex, int type, bool isWar = false)
	{
		// Type 0 looks the user up in myMafiaMember and type 1 in oneMafiaMember; an index past
		// the end returns without sending anything or touching ErrorCode.
		Hashtable sendData = new Hashtable();
		sendData.Clear();
		if(type == 0){
			if(myMafiaMember.Length <= userIndex)
				return;
			sendData.Add("anyUserID", myMafiaMember[userIndex].m_UserID);
		}
		else if(type == 1){
			if(oneMafiaMember.Length <= userIndex)
				return;
			sendData.Add("anyUserID", oneMafiaMember[userIndex].m_UserID);
		}

		// Index, type and isWar are kept so the success handler knows which slot to fill and the
		// retry can resend the same request.
		m_indexFamilyUserStatus		= userIndex;
		m_typeFamilyUserStatus		= type;
		isWAR = isWar;

		if(isWAR){
			sendData.Add("DoA", 1);
		}else{
			sendData.Add("DoA", 0);
		}

		string strURL = defineURL.GANG_MAFIA_GET_ANY_USER_STATUS;
		
		dbDownload.DLStart(strURL, sendData, FamilyUserStatusEndSuccess, FamilyUserStatusEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		ErrorCode = 1;
	}

	/// <summary>
	/// Same section handling as AnyUserStatusEndSuccess, but the values go into the member slot
	/// chosen by the call, and absent sections give 0. Only type 1 also copies the avatar into
	/// oneUserStatus.
	/// </summary>
	public void FamilyUserStatusEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : FamilyUserStatus EndSuccess ****"); 

		Hashtable tempHashTbl;
		int		bestUnit	= 0;
		int		atk			= 0;
		int		def			= 0;
		int		lv			= 0;
		//resource（ユーザーレベル）
		if(hashTbl["resource"].ToString() != "False"){
			tempHashTbl		= (Hashtable)hashTbl["resource"];
			lv				= IntParse(tempHashTbl, "lv");
		}

		//デック
		if(hashTbl["deck"].ToString() != "False"){
			tempHashTbl		= (Hashtable)hashTbl["deck"];
			atk				= IntParse(tempHashTbl, "totalAttack");
			def				= IntParse(tempHashTbl, "totalDefence");
		}

		//strongestUnit
		if(hashTbl["strongestUnit"].ToString() != "False"){
			tempHashTbl		= (Hashtable)hashTbl["strongestUnit"];
			bestUnit		= IntParse(tempHashTbl, "unitID");
		}
		
		if(m_typeFamilyUserStatus == 0){
			myMafiaMember[m_indexFamilyUserStatus].m_BestUnit	= bestUnit;
			myMafiaMember[m_indexFamilyUserStatus].m_Atk		= atk;
			myMafiaMember[m_indexFamilyUserStatus].m_Def		= def;
			myMafiaMember[m_indexFamilyUserStatus].m_Lv			= lv;
		}
		else if(m_typeFamilyUserStatus == 1){
			oneMafiaMember[m_indexFamilyUserStatus].m_BestUnit	= bestUnit;
			oneMafiaMember[m_indexFamilyUserStatus].m_Atk		= atk;
			oneMafiaMember[m_indexFamilyUserStatus].m_Def		= def;
			oneMafiaMember[m_indexFamilyUserStatus].m_Lv		= lv;

			if(hashTbl["avatar"].ToString() != "False"){
				Debug.Log("アバター取得");
				tempHashTbl					= (Hashtable)hashTbl["avatar"];
				oneUserStatus.m_userID		= tempHashTbl["userID"].ToString();
				oneUserStatus.m_genderId	= tempHashTbl["genderId"].ToString() == "男" ? 0 : 1;
				oneUserStatus.m_skinId		= IntParse(tempHashTbl, "skinId");
				oneUserStatus.m_eyeId		= IntParse(tempHashTbl, "eyeId");
				oneUserStatus.m_hairId		= IntParse(tempHashTbl, "hairId");
				oneUserStatus.m_hairModel	= -1;
				oneUserStatus.m_hairColor	= -1;
				oneUserStatus.m_faceId		= IntParse(tempHashTbl, "faceId");
				oneUserStatus.m_clothId		= IntParse(tempHashTbl, "clothId");
				oneUserStatus.m_bouguId		= IntParse(tempHashTbl, "bouguId");
				oneUserStatus.m_weaponId	= IntParse(tempHashTbl, "weaponId");
			}
		}
	}
	
	/// <summary>
	/// Code 0 sets the permission flag and ErrorCode to 0; others retry through the stored index,
	/// type and isWAR.
	/// </summary>
	public void FamilyUserStatusEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Download : FamilyUserStatus EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		case 0:		//サーバーダウン
			dbDownload.isPermissionErr = true;
			ErrorCode = errCode;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, RetryFamilyUserStatus, null);
			break;
		}
	}

	private void RetryFamilyUserStatus()
	{
		FamilyUserStatus(m_indexFamilyUserStatus, m_typeFamilyUserStatus, isWAR);
	}
	
	//------------------------------------------------------------------------
	//ユーザー情報ゲット
	//------------------------------------------------------------------------
	public void GetUserInfo(string userID)
	{
		// The user ID is buffered for ReGetUserInfo.
		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("anyUserID", userID);

		userID_buf = userID;

		string strURL = defineURL.GANG_MAFIA_GET_USERINFO;
		
		dbDownload.DLStart(strURL, sendData, GetUserInfoEndSuccess, GetUserInfoEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	/// <summary>
	/// Replaces oneMafiaMember with a fresh one-element array and overwrites oneMafia's name and
	/// level, so what OneMafia loaded into those fields is replaced.
	/// </summary>
	public void GetUserInfoEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : GetUserInfo EndSuccess ****");

		ErrorCode = 1;

		oneMafiaMember = new MafiaMember[1];

		oneMafiaMember[0].m_Name = hashTbl["nickName"].ToString();
		oneMafia.m_Name		=  hashTbl["mafiaName"].ToString();
		oneUserStatus.m_unitNum				= (int)((double)hashTbl["unitNum"]);
		Hashtable tempHashTbl;
		//battleScore
		if(hashTbl["battleScore"].ToString() != "False"){
			tempHashTbl					= (Hashtable)hashTbl["battleScore"];
			oneUserStatus.m_numWin		= IntParse(tempHashTbl, "numWin");
			oneUserStatus.m_numLose		= IntParse(tempHashTbl, "numLose");
			Debug.Log(oneUserStatus.m_numLose.ToString());
		}

		//resource（レベル・経験値）
		if(hashTbl["resource"].ToString() != "False"){
			tempHashTbl					= (Hashtable)hashTbl["resource"];
			oneUserStatus.m_lv			= IntParse(tempHashTbl, "lv");
			oneUserStatus.m_xp			= IntParse(tempHashTbl, "xp");
		}

		// mafiaLv goes through int.Parse directly, so unlike the IntParse fields a missing or
		// non-integer value throws here instead of becoming -1.
		oneMafia.m_Lv = int.Parse(hashTbl["mafiaLv"].ToString());

		//avatar
		if(hashTbl["avatar"].ToString() != "False"){
			tempHashTbl					= (Hashtable)hashTbl["avatar"];
			oneUserStatus.m_userID		= tempHashTbl["userID"].ToString();
			oneUserStatus.m_genderId	= tempHashTbl["genderId"].ToString() == "男" ? 0 : 1;
			oneUserStatus.m_skinId		= IntParse(tempHashTbl, "skinId");
			oneUserStatus.m_eyeId		= IntParse(tempHashTbl, "eyeId");
			oneUserStatus.m_hairId		= IntParse(tempHashTbl, "hairId");
			oneUserStatus.m_hairModel	= -1;
			oneUserStatus.m_hairColor	= -1;
			oneUserStatus.m_faceId		= IntParse(tempHashTbl, "faceId");
			oneUserStatus.m_clothId		= IntParse(tempHashTbl, "clothId");
			oneUserStatus.m_bouguId		= IntParse(tempHashTbl, "bouguId");
			oneUserStatus.m_weaponId	= IntParse(tempHashTbl, "weaponId");
		}

		// When usMafiaInfo is false, the fresh array leaves post and points at 0, and the post-0
		// rule below then shows the no-title label.
		if(hashTbl["usMafiaInfo"].ToString() != "False"){
			tempHashTbl	= (Hashtable)hashTbl["usMafiaInfo"];
			oneMafiaMember[0].m_Post	= IntParse(tempHashTbl, "mafiaPost");
			oneMafiaMember[0].m_MP		= IntParse(tempHashTbl, "mafiaPoint");
		}

		try {
			oneMafiaMember[0].m_PostName	= DB_MafiaPost.getPostName(oneMafiaMember[0].m_Post, false, oneMafia.m_Lv);
		} catch(System.Exception e) {
			Debug.Log(e.ToString());
			oneMafiaMember[0].m_PostName	= String.Empty;
		}

		if(oneMafiaMember[0].m_Post == 0){
			oneMafiaMember[0].m_PostName	= Localize.GetString("MN_PostNoTitle");
		}
	}

	public void GetUserInfoEndFailure(int errCode)
	{
		Debug.Log("**** DB_MafiaData : GetUserInfo EndFailure ****");
		switch(errCode)
		{
		case 0:		//サーバーダウン
			dbDownload.isPermissionErr = true;
			ErrorCode = errCode;
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReGetUserInfo, null);
			break;
		}
	}

	private void ReGetUserInfo()
	{
		GetUserInfo(userID_buf);
	}
	
	//------------------------------------------------------------------------
	//マフィアポストをチェック
	//-----------------------------------------------------------------------
	public void ChkPost()
	{
		// Loads the post table; its success handler also recounts free slots against
		// myMafiaMember.
		string strURL = defineURL.GANG_MAFIA_CEHCK_POST;
		
		dbDownload.DLStart(strURL, null, ChkPostEndSuccess, ChkPostEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	/// <summary>
	/// Copies each returned post into myMafiaPosts. Rows with an ID of 100 or more are not counted
	/// in myMafiaPostNum; when GameResData.mafiaData.isMafia is false, such a row's data goes over
	/// the earlier slot whose ID is the row's ID minus 100, otherwise into its own slot. Example:
	/// IDs 1, 2, 101 give myMafiaPostNum 2; with isMafia false, row 101's names and numbers replace
	/// slot 0, which keeps ID 1; with it true they land in slot 2, which lookups never reach.
	/// </summary>
	public void ChkPostEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : ChkPost EndSuccess ****");
		if(myMafiaPosts == null){
			myMafiaPosts = new MafiaPost[1];
		}

		ArrayList returnData = (ArrayList)hashTbl["returnData"];
		int tempNum			 = returnData.Count;

		//グランドボスなしはリミット減らす
		myMafiaPostNum = tempNum;
		Debug.Log("myMafiaPostNum : " + myMafiaPostNum);

		// Resize keeps earlier entries, so fields this loop doesn't write, such as m_restnum,
		// carry over until UpadteMafiaPostRest resets them.
		Array.Resize(ref myMafiaPosts, tempNum);

		for(int i=0; i<tempNum; i++){

			Hashtable returnDataTbl = (Hashtable)returnData[i];

			myMafiaPosts[i].m_ID				= IntParse(returnDataTbl, "ID");

			int blank = i;

			// Lookups stop at myMafiaPostNum and only earlier slots are searched here, so rows
			// with ID 100 or more must come after the rows they refer to, at the end of the list.
			// If no earlier slot matches, blank stays at i.
			if(myMafiaPosts[i].m_ID >= 100){
				--myMafiaPostNum;
				Debug.Log("-- : " + myMafiaPosts[i].m_ID);

				if (!GameResData.mafiaData.isMafia) {
					int index = myMafiaPosts[i].m_ID - 100;
					for(int j=0; j<i; j++){
						if(myMafiaPosts[j].m_ID == index){
							blank = j;
						}
					}
				}
			}
			myMafiaPosts[blank].m_DisplayName_JP		= returnDataTbl["DisplayName_JP"].ToString();
			myMafiaPosts[blank].m_DisplayName_ENG		= returnDataTbl["DisplayName_ENG"].ToString();
			myMafiaPosts[blank].m_maxNum				= IntParse(returnDataTbl, "maxNum");
			myMafiaPosts[blank].m_unlock_Lv				= IntParse(returnDataTbl, "unlock_Lv");
			myMafiaPosts[blank].m_coinBonus				= IntParse(returnDataTbl, "coinBonus");
			myMafiaPosts[blank].m_expBonus				= IntParse(returnDataTbl, "expBonus");
			myMafiaPosts[blank].m_coinReduction			= IntParse(returnDataTbl, "coinReduction");
			myMafiaPosts[blank].m_famillyBonus			= FloatParse(returnDataTbl, "famillyBonus");

			myMafiaPosts[blank].m_functionLevel			= IntParse(returnDataTbl, "functionLevel");		// 各機能ごとの権限
			myMafiaPosts[blank].m_Information_JP		= returnDataTbl["Information_JP"].ToString();	// 説明文
			myMafiaPosts[blank].m_Information_EN		= returnDataTbl["Information_EN"].ToString();	// 説明文(EN)
			myMafiaPosts[blank].m_num					= IntParse(returnDataTbl, "num");				// 何人役職持てるか
		}
		// Recomputes free slots now that the posts are in place; MyMafiaEndSuccess makes the same
		// call, so whichever of the two finishes last sets the final counts.
		UpadteMafiaPostRest();
	}
	
	/// <summary>
	/// Code 18 calls EntryLoading; all other codes retry ChkPost.
	/// </summary>
	public void ChkPostEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Download : FamilyUserStatus EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		case 18:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReChkPost, null);
			break;
		}
	}
	
	private void ReChkPost()
	{
		ChkPost();
	}

	/// <summary>
	/// Returns the first counted slot with that ID, or -1; slots at myMafiaPostNum and beyond are
	/// never matched.
	/// </summary>
	public int GetMyMafiaPostIndexOfID(int postid)
	{
		for(int i=0; i<myMafiaPostNum;i++){
			if(myMafiaPosts[i].m_ID == postid){
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Same search, returning the post's displayName in the current language, or an empty string
	/// when nothing matches.
	/// </summary>
	public string GetMyMafiaPostNameOfID(int postid)
	{
		for (int i = 0; i < myMafiaPostNum; i++)
		{
			if (myMafiaPosts[i].m_ID == postid)
			{
				return myMafiaPosts[i].displayName;
			}
		}
		return String.Empty;
	}
	/// <summary>
	/// Resets every counted post's m_restnum to m_maxNum, then for each of the gang's m_FamilyNum
	/// members decrements the slot of that member's post and copies its displayName into the
	/// member. Example: a post with maxNum 3 held by two members ends with m_restnum 1. The loop
	/// runs to myMafia.m_FamilyNum, not the array length, so myMafiaMember must hold at least that
	/// many entries.
	/// </summary>
	public void UpadteMafiaPostRest()
	{
		for(int i=0; i<myMafiaPostNum;i++){
			myMafiaPosts[i].m_restnum	= myMafiaPosts[i].m_maxNum;
		}
		
		//残り人数を計算
		for(int i=0; i<myMafia.m_FamilyNum;i++){
			int result = GetMyMafiaPostIndexOfID(myMafiaMember[i].m_Post);
			if(result >= 0){
				myMafiaPosts[result].m_restnum--;
				myMafiaMember[i].m_PostName = myMafiaPosts[result].displayName;
			}
		}
	}

	//------------------------------------------------------------------------
	//部下のポジション割り当て
	//-----------------------------------------------------------------------
	public void AssignPost(int post, string memberUid)
	{
		// Both arguments buffered for ReAssignPost; success only logs, so no local roster or post
		// data changes here.
		postBuf			= post;
		memberUidBuf	= memberUid;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("post", post);
		sendData.Add("assignUid", memberUid);
		
		string strURL = defineURL.GANG_MAFIA_ASSING_POST;
		
		dbDownload.DLStart(strURL, sendData, AssignPostEndSuccess, AssignPostEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void AssignPostEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : AssignPost EndSuccess ****");
	}

	/// <summary>
	/// Codes 10 to 12 set the permission flag, 18 calls EntryLoading, and others retry with the
	/// buffered post and member.
	/// </summary>
	public void AssignPostEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		case 10:
		case 11:
		case 12:
			dbDownload.isPermissionErr = true;
			break;
		case 18:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:	//アサイン不可ポジション
			dbDownload.ShowErrorDialog(errCode, ReAssignPost, null);
			break;
		}
	}

	private void ReAssignPost()
	{
		AssignPost(postBuf, memberUidBuf);
	}

	//------------------------------------------------------------------------
	//部下のポジション外し
	//-----------------------------------------------------------------------
	public void CancelPost(string memberUid)
	{
		// Shares memberUidBuf with AssignPost, so whichever of the two was called last decides
		// what either retry sends.
		memberUidBuf	= memberUid;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("cancelUid", memberUid);
		
		string strURL = defineURL.GANG_MAFIA_CANCEL_POST;
		
		dbDownload.DLStart(strURL, sendData, CancelPostEndSuccess, CancelPostEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void CancelPostEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : CancelPost EndSuccess ****");
	}

	public void CancelPostEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);
		
		// Codes 10 and 12 set the permission flag, 18 calls EntryLoading, others retry. Like
		// AssignPost, success changes no local data.
		switch(errCode)
		{
		case 10:
		case 12:
			dbDownload.isPermissionErr = true;
			break;
		case 18:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:	//解除対象メンバーが発見されない
			dbDownload.ShowErrorDialog(errCode, ReCancelPost, null);
			break;
		}
	}

	private void ReCancelPost()
	{
		CancelPost(memberUidBuf);
	}
	
	//------------------------------------------------------------------------
	//ボス宣言設定
	//-----------------------------------------------------------------------
	public void BossFame(int fameType)
	{
		// fameType buffered for ReBossFame.
		fameTypeBuf = fameType;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("fame", fameType);
		
		string strURL = defineURL.GANG_BOSS_SET_FAME;
		
		dbDownload.DLStart(strURL, sendData, BossFameEndSuccess, BossFameEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	/// <summary>
	/// Reads bossLevel and point from the first returnData row. The two result fields are not reset
	/// before the request, so they keep the previous call's values until this runs.
	/// </summary>
	public void BossFameEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : BossFame EndSuccess ****");
		ArrayList returnData = (ArrayList)hashTbl["returnData"];
		Hashtable returnDataTbl = (Hashtable)returnData[0];
		m_retFameBossLv = IntParse(returnDataTbl, "bossLevel");
		m_retFamePoint = IntParse(returnDataTbl, "point");
	}

	////----------------------------------------------------------------------------
	public void BossFameEndFailure(int errCode)
	{
		// Code 11 calls EntryLoading and 12 sets the permission flag; others retry with the
		// buffered fameType.
		Debug.Log("!!!! DB_MafiaData : BossFame EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		case 11:
			SeqList.Mafia.EntryLoading(true);
			break;
		case 12:
			dbDownload.isPermissionErr = true;
			break;
		default:	//アサイン不可ポジション
			dbDownload.ShowErrorDialog(errCode, ReBossFame, null);
			break;
		}
	}

	private void ReBossFame()
	{
		BossFame(fameTypeBuf);
	}

	//------------------------------------------------------------------------
	//ボス宣言シェア設定
	//-----------------------------------------------------------------------
	public void ShareMode(int mode)
	{
		// mode buffered for ReShareMode; success only logs.
		modeBuf = mode;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("mode", mode);
		
		string strURL = defineURL.GANG_BOSS_CHANGE_FAME;
		
		dbDownload.DLStart(strURL, sendData, ShareModeEndSuccess, ShareModeEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public void ShareModeEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : ShareMode EndSuccess ****");
	}

	////----------------------------------------------------------------------------
	public void ShareModeEndFailure(int errCode)
	{
		// Code 11 calls EntryLoading; others retry with the buffered mode.
		Debug.Log("!!!! DB_MafiaData : ShareMode EndFailure !!!! errCode = " + errCode);
		switch(errCode)
		{
		case 11:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:	//アサイン不可ポジション
			dbDownload.ShowErrorDialog(errCode, ReShareMode, null);
			break;
		}
	}

	private void ReShareMode()
	{
		ShareMode(modeBuf);
	}
	//------------------------------------------------------------------------
	//ボス上納評価判定
	//-----------------------------------------------------------------------
	public void BossIsEvaluate()
	{
		// m_retBossIsEvaluate stays -1 until success stores the evaluate value from the first
		// returnData row.
		string strURL = defineURL.GANG_BOSS_ISEVALUATE;

		dbDownload.DLStart(strURL, null, BossIsEvaluateEndSuccess, BossIsEvaluateEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());

		m_retBossIsEvaluate	= -1;
	}
	
	public void BossIsEvaluateEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : BossIsEvaluate EndSuccess ****");

		ArrayList returnData = (ArrayList)hashTbl["returnData"];
		Hashtable returnDataTbl = (Hashtable)returnData[0];
		m_retBossIsEvaluate = IntParse(returnDataTbl, "evaluate");
	}

	/// <summary>
	/// Code 0 sets the permission flag and 11 calls EntryLoading; failure leaves
	/// m_retBossIsEvaluate at -1.
	/// </summary>
	public void BossIsEvaluateEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		case 0:
			dbDownload.isPermissionErr = true;
			break;
		case 11:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReBossIsEvaluate, null);
			break;
		}
	}

	private void ReBossIsEvaluate()
	{
		BossIsEvaluate();
	}

	//-----------------------------------------------------------------
	//
	//-----------------------------------------------------------------
	public void SetMyMafiaOfferData(int offerLevelID, int offerAtmosphereID, int offerExperienceID, int isVisible)
	{
		// All four settings buffered for ReSetMyMafiaOfferData; success only logs and doesn't
		// update m_offerLevelID and the rest.
		offerLevelIDBuf = offerLevelID;
		offerAtmosphereIDBuf = offerAtmosphereID;
		offerExperienceIDBuf = offerExperienceID;
		isVisibleBuf = isVisible;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("offerLevelID", offerLevelID);
		sendData.Add("offerAtmosphereID", offerAtmosphereID);
		sendData.Add("offerExperienceID", offerExperienceID);
		sendData.Add("isVisible", isVisible);

		string strURL				= defineURL.GANG_BBS_SETMAFIAOFFERDATA;
		
		dbDownload.DLStart(strURL, sendData, SetMyMafiaOfferDataEndSuccess, SetMyMafiaOfferDataEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		
		m_retBossIsEvaluate		= -1;
	}
	
	public void SetMyMafiaOfferDataEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : SetMyMafiaOfferData EndSuccess ****");
	}

	public void SetMyMafiaOfferDataEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : SetMyMafiaOfferData EndFailure !!!! errCode = " + errCode);
		
		// Code 11 calls EntryLoading; others retry with the buffered settings.
		switch(errCode)
		{
		case 11:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReSetMyMafiaOfferData, null);
			break;
		}
	}

	private void ReSetMyMafiaOfferData()
	{
		SetMyMafiaOfferData(offerLevelIDBuf, offerAtmosphereIDBuf, offerExperienceIDBuf, isVisibleBuf);
	}

	//-----------------------------------------------------------------
	//
	//-----------------------------------------------------------------
	public void GetMyMafiaOfferData()
	{
		// Sends no parameters.
		string strURL				= defineURL.GANG_BBS_GETMAFIAOFFERDATA;
		
		dbDownload.DLStart(strURL, null, GetMyMafiaOfferDataEndSuccess, GetMyMafiaOfferDataEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		
		m_retBossIsEvaluate		= -1;
	}

	/// <summary>
	/// returnData holds the current settings under data and three label lists. Each list reads
	/// Information_JP when Define.language is 0 and Information_EN otherwise, and each text array
	/// is created when null and then resized to exactly its list's length, so an empty list gives
	/// an empty array.
	/// </summary>
	public void GetMyMafiaOfferDataEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : GetMyMafiaOfferData EndSuccess ****");

		Hashtable returnData = (Hashtable)hashTbl["returnData"];
		Hashtable dataData = (Hashtable)returnData["data"];

		m_offerLevelID = IntParse(dataData, "offerLevelID");
		m_offerAtmosphereID = IntParse(dataData, "offerAtmosphereID");
		m_offerExperienceID = IntParse(dataData, "offerExperienceID");
		m_isVisible = IntParse(dataData, "isVisible");

		ArrayList levelList = (ArrayList)returnData["level"];
		string language = (Define.language == 0 ? "Information_JP" : "Information_EN");
		if (m_OfferLevelTexts == null)
		{
			m_OfferLevelTexts = new string[1];
		}
		
		Array.Resize(ref m_OfferLevelTexts, levelList.Count);
		
		for (int j = 0; j < levelList.Count; j++)
		{
			Hashtable tempHashtable = (Hashtable)levelList[j];
			m_OfferLevelTexts[j] = tempHashtable[language].ToString();
		}

		levelList = (ArrayList)returnData["atmosphere"];
		if (m_OfferAtmosphereTexts == null)
		{
			m_OfferAtmosphereTexts = new string[1];
		}
		
		Array.Resize(ref m_OfferAtmosphereTexts, levelList.Count);
		
		for (int j = 0; j < levelList.Count; j++)
		{
			Hashtable tempHashtable = (Hashtable)levelList[j];
			m_OfferAtmosphereTexts[j] = tempHashtable[language].ToString();
		}

		levelList = (ArrayList)returnData["experience"];
		if (m_OfferExperienceTexts == null)
		{
			m_OfferExperienceTexts = new string[1];
		}
		
		Array.Resize(ref m_OfferExperienceTexts, levelList.Count);
		
		for (int j = 0; j < levelList.Count; j++)
		{
			Hashtable tempHashtable = (Hashtable)levelList[j];
			m_OfferExperienceTexts[j] = tempHashtable[language].ToString();
		}
	}

	public void GetMyMafiaOfferDataEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : GetMyMafiaOfferData EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)
		{
		case 11:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReGetMyMafiaOfferData, null);
			break;
		}
	}

	private void ReGetMyMafiaOfferData()
	{
		GetMyMafiaOfferData();
	}

	//-----------------------------------------------------------------
	//
	//-----------------------------------------------------------------
	public void SetMemberBBS(string message)
	{
		// Message buffered for ReSetMemberBBS; m_retMake is -1 until a handler sets 1 or the code.
		messageBuf = message;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("message", message);

		string strURL				= defineURL.GANG_BBS_SETMEMBERBBS;
		
		dbDownload.DLStart(strURL, sendData, SetMemberBBSEndSuccess, SetMemberBBSEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		
		m_retMake		= -1;
		m_retBossIsEvaluate		= -1;
	}
	
	public void SetMemberBBSEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : SetMemberBBS EndSuccess ****");
		m_retMake = 1;
	}

	public void SetMemberBBSEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);
		
		// m_retMake gets the code; 11 calls EntryLoading, others retry.
		m_retMake = errCode;
		switch(errCode)
		{
		case 11:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReSetMemberBBS, null);
			break;
		}
	}

	private void ReSetMemberBBS()
	{
		SetMemberBBS(messageBuf);
	}
	
	//-----------------------------------------------------------------
	//
	//-----------------------------------------------------------------
	public void GetScoutWaitUser(int offerLevel)
	{
		// offerLevel buffered for ReGetScoutWaitUser.
		offerLevelBuf = offerLevel;
		string strURL				= defineURL.GANG_BBS_GETSCOUTWAITUSER;
		
		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("offerLevel", offerLevel);
		
		dbDownload.DLStart(strURL, sendData, GetScoutWaitUserEndSuccess, GetScoutWaitUserEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		
		m_retBossIsEvaluate		= -1;
	}
	
	/// <summary>
	/// Fills scoutFamily the same way as FriendSearchEndSuccess, but with no returnCode check and
	/// no searchNum update, so after this call searchNum can differ from scoutFamily.Length.
	/// </summary>
	public void GetScoutWaitUserEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : GetScoutWaitUser EndSuccess ****");

		ArrayList memberBasicInfos	= (ArrayList)hashTbl["returnData"];
		
		if(scoutFamily == null){
			scoutFamily = new MafiaMember[1];
		}
		Array.Resize(ref scoutFamily, memberBasicInfos.Count);
		for(int j=0; j<memberBasicInfos.Count; j++)
		{
			Hashtable memberBasicInfoTbl = (Hashtable)memberBasicInfos[j];
			scoutFamily[j].m_Name			= memberBasicInfoTbl["name"].ToString();
			scoutFamily[j].m_UserID			= memberBasicInfoTbl["userID"].ToString();
			scoutFamily[j].m_Lv				= IntParse(memberBasicInfoTbl, "level");
			scoutFamily[j].m_MP				= IntParse(memberBasicInfoTbl, "mafiaPoint");
			scoutFamily[j].m_BestUnit		= IntParse(memberBasicInfoTbl, "unitID");
			scoutFamily[j].m_Atk			= IntParse(memberBasicInfoTbl, "totalAttack");
			scoutFamily[j].m_Def			= IntParse(memberBasicInfoTbl, "totalDefence");
			scoutFamily[j].m_aMafiaID		= IntParse(memberBasicInfoTbl, "mafiaID");
			scoutFamily[j].m_isScout		= IntParse(memberBasicInfoTbl, "isScout");
			scoutFamily[j].m_Post			= 1;
			scoutFamily[j].m_PostName		= String.Empty;
		}
	}
	
	public void GetScoutWaitUserEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : GetScoutWaitUser EndFailure !!!! errCode = " + errCode);
		
		// m_retMake gets the code; 11 calls EntryLoading, others retry.
		m_retMake = errCode;
		switch(errCode)
		{
		case 11:
			SeqList.Mafia.EntryLoading(true);
			break;
		default:
			dbDownload.ShowErrorDialog(errCode, ReGetScoutWaitUser, null);
			break;
		}
	}

	private void ReGetScoutWaitUser()
	{
		GetScoutWaitUser(offerLevelBuf);
	}
	
	//-----------------------------------------------------------------
	//
	//-----------------------------------------------------------------
	public void GetFamilyRecruitMafia(int menberNum, int atmosphere, int experience)
	{
		// The three filters are sent as offerMemberNum, offerAtmosphere and offerExperience and
		// buffered for the retry.
		menberNumBuf = menberNum;
		atmosphereBuf = atmosphere;
		experienceBuf = experience;
		string strURL				= defineURL.GANG_BBS_GETFAMILYRECRUITMAFIA;

		Hashtable sendData = new Hashtable();
		sendData.Clear();
		sendData.Add("offerMemberNum", menberNum);
		sendData.Add("offerAtmosphere", atmosphere);
		sendData.Add("offerExperience", experience);

		dbDownload.DLStart(strURL, sendData, GetFamilyRecruitMafiaEndSuccess, GetFamilyRecruitMafiaEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
		m_retBossIsEvaluate		= -1;
	}
	
	/// <summary>
	/// Each entry starts from fixed defaults, its gang ID at -2, before the parsed ID replaces it;
	/// a missing mafiaID then reads as -1 through IntParse. A null name becomes an empty string,
	/// and the three offer texts come from the _JP or _EN keys according to Define.language.
	/// </summary>
	public void GetFamilyRecruitMafiaEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : GetScoutWaitUser EndSuccess ****");

		ArrayList mafiaBasicInfos	= (ArrayList)hashTbl["returnData"];
		
		if(recruitMafia == null){
			recruitMafia = new MafiaInfo[1];
		}
		Array.Resize(ref recruitMafia, mafiaBasicInfos.Count);
		for(int j=0; j<mafiaBasicInfos.Count; j++)
		{
			Hashtable mafiaBasicInfoTbl = (Hashtable)mafiaBasicInfos[j];
			recruitMafia[j].m_MafiaID		= -2;
			recruitMafia[j].m_BossName		= String.Empty;
			recruitMafia[j].m_BossLv		= 0;
			recruitMafia[j].m_BossID		= String.Empty;
			recruitMafia[j].m_MPsum			= 0;
			recruitMafia[j].m_bonusShare	= 0;
			recruitMafia[j].m_joinPermission = 0;
			if(mafiaBasicInfoTbl["mafiaName"] == null)
				recruitMafia[j].m_Name = String.Empty;
			else
				recruitMafia[j].m_Name = mafiaBasicInfoTbl["mafiaName"].ToString();
			recruitMafia[j].m_Lv			= IntParse(mafiaBasicInfoTbl, "level");
			recruitMafia[j].m_FamilyNum		= IntParse(mafiaBasicInfoTbl, "membersNum");
			recruitMafia[j].m_OfferLv		= mafiaBasicInfoTbl[Define.language == 0 ? "offerLv_JP" : "offerLv_EN"].ToString();
			recruitMafia[j].m_OfferAtmosphere = mafiaBasicInfoTbl[Define.language == 0 ? "offerAtmosphere_JP" : "offerAtmosphere_EN"].ToString();
			recruitMafia[j].m_OfferExperience = mafiaBasicInfoTbl[Define.language == 0 ? "offerExperience_JP" : "offerExperience_EN"].ToString();
			recruitMafia[j].m_MafiaID = IntParse(mafiaBasicInfoTbl, "mafiaID");
			recruitMafia[j].m_isRequest		= IntParse(mafiaBasicInfoTbl, "isRequest");
		}
	}
	
	public void GetFamilyRecruitMafiaEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : GetFamilyRecruitMafia EndFailure !!!! errCode = " + errCode);
		
		// m_retMake gets the code; 11 calls EntryLoading and anything else retries.
		m_retMake = errCode;
		if(errCode == 11)
			SeqList.Mafia.EntryLoading(true);
		else
			dbDownload.ShowErrorDialog(errCode, ReGetFamilyRecruitMafia, null);
	}

	private void ReGetFamilyRecruitMafia()
	{
		GetFamilyRecruitMafia(menberNumBuf, atmosphereBuf, experienceBuf);
	}


	//-----------------------------------------------------------------
	//
	//-----------------------------------------------------------------
	public void GetOfferTbl()
	{
		// Loads the offer label tables into m_offerDataList.
		string strURL = defineURL.GANG_BBS_GETFAMILYOFFERTBL;

		dbDownload.DLStart(strURL, null, GetOfferTblEndSuccess, GetOfferTblEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	/// <summary>
	/// Every list is rebuilt as a new array of its reply length and only textData is filled, in the
	/// language chosen by Define.language. The condLevelRange and condMemberNum lists are stored as
	/// ExperienceData arrays.
	/// </summary>
	public void GetOfferTblEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : GetOfferTbl EndSuccess ****");

		Hashtable returnData = (Hashtable)hashTbl["returnData"];
		string language = (Define.language == 0 ? "Information_JP" : "Information_EN");
		ArrayList levelList = (ArrayList)returnData["level"];
		m_offerDataList.level = new LevelData[levelList.Count];
		for (int i = 0; i < levelList.Count; i++)
		{
			Hashtable levelData = (Hashtable)levelList[i];
			m_offerDataList.level[i].textData = levelData[language].ToString();
		}
		ArrayList atmosphereList = (ArrayList)returnData["atmosphere"];
		m_offerDataList.Atmosphere = new AtmosphereData[atmosphereList.Count];
		for (int i = 0; i < atmosphereList.Count; i++)
		{
			Hashtable atmosphereData = (Hashtable)atmosphereList[i];
			m_offerDataList.Atmosphere[i].textData = atmosphereData[language].ToString();
		}
		ArrayList experienceList = (ArrayList)returnData["experience"];
		m_offerDataList.Experience = new ExperienceData[experienceList.Count];
		for (int i = 0; i < experienceList.Count; i++)
		{
			Hashtable experienceData = (Hashtable)experienceList[i];
			m_offerDataList.Experience[i].textData = experienceData[language].ToString();
		}
		ArrayList CondLevelList = (ArrayList)returnData["condLevelRange"];
		m_offerDataList.CondLevel = new ExperienceData[CondLevelList.Count];
		for (int i = 0; i < CondLevelList.Count; i++)
		{
			Hashtable CondLevelData = (Hashtable)CondLevelList[i];
			m_offerDataList.CondLevel[i].textData = CondLevelData[language].ToString();
		}
		ArrayList CondMemberList = (ArrayList)returnData["condMemberNum"];
		m_offerDataList.CondMember = new ExperienceData[CondMemberList.Count];
		for (int i = 0; i < CondMemberList.Count; i++)
		{
			Hashtable CondMemberData = (Hashtable)CondMemberList[i];
			m_offerDataList.CondMember[i].textData = CondMemberData[language].ToString();
		}
	}
	
	public void GetOfferTblEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);

		// Every failure code shows the retry dialog; no code here calls EntryLoading or sets the
		// permission flag.
		dbDownload.ShowErrorDialog(errCode, ReGetOfferTbl, null);
	}

	private void ReGetOfferTbl()
	{
		GetOfferTbl();
	}

	//--------------------------------------------
	private void AlertDialog(int returnCode)
	{
		// Opens the Dialog component of the dialog field with a fixed title and an OK button that
		// has no action; the local named dialog hides the field, hence this.dialog.
		String title				= "error";

		System.Action okAction		= null;

		Dialog dialog = this.dialog.GetComponent<Dialog>();
		dialog.Init(title, "OK", okAction);
		dialog.Open(true);
	}
	
	/// <summary>
	/// All the data types here are structs, so indexed writes such as myMafiaMember[j].m_Name
	/// change the element inside the array, while copying an element into a local gives an
	/// independent copy.
	/// </summary>
	public struct MafiaInfo
	{
		public int   m_MafiaID;

		//basic member info (表示用)
		public string	m_Name;
		public string	m_BossName;
		public int		m_BossLv;
		public string   m_BossID;
		public int		m_Lv;
		public int		m_FamilyNum;
		public int		m_FamilyMax;
		public int		m_MPsum;
		public int		m_bonusShare;
		public int		m_joinPermission;
		public string	m_comment;
		public int		m_bestUnit;
		public string	m_OfferLv;
		public string	m_OfferAtmosphere;
		public string	m_OfferExperience;

		public int				m_LeagueOrder;			//リーグ時のOrder
		public int				m_WinNum;				//勝利数
		public int				m_isRequest;
	}

	/// <summary>
	/// One roster or search entry; level, attack, defence and best unit for gang members come from
	/// the separate status requests, the rest from the list requests.
	/// </summary>
	public struct MafiaMember
	{
		public string   m_UserID;
		public string	m_Name;
		public string	m_PostName;
		public int		m_Lv;
		public int		m_MP;
		public int		m_Post;
		public int		m_LeagueMP;
		public int		m_BestUnit;	
		public int		m_Atk;
		public int		m_Def;
		public int		m_aMafiaID;
		public int		m_isScout;
	}

	/// <summary>
	/// Fields of a section the server sent as false keep their earlier values.
	/// </summary>
	public struct MafiaUserStatus
	{
		public string   m_userID;
		public int		m_genderId;
		public int		m_skinId;
		public int		m_eyeId;
		public int		m_hairId;
		public int		m_hairModel;
		public int		m_hairColor;
		public int		m_faceId;
		public int		m_clothId;
		public int		m_weaponId;
		public int		m_bouguId;
		public int		m_lv;
		public int		m_xp;
		public int		m_numWin;
		public int		m_numLose;
		public int		m_totalAttack;
		public int		m_totalDefence;
		public int		m_controlID;
		public int		m_unitID;
		public int		m_level;
		public int		m_exp;
		public int		m_ATK;
		public int		m_DEF;
		public int		m_SpecialATK;
		public string	m_timeStamp;
		public int		m_unitNum;
	}

	/// <summary>
	/// Elements made by new or Array.Resize are zeroed, not built by the constructor below, so
	/// their m_ID starts at 0 rather than -1.
	/// </summary>
	public struct MafiaPost//マフィア役職構造体
	{
		public int			m_ID;
		public string		m_DisplayName_JP;
		public string		m_DisplayName_ENG;
		public int			m_maxNum;
		public int			m_unlock_Lv;
		public int			m_coinBonus;
		public int			m_expBonus;
		public int			m_coinReduction;
		public float		m_famillyBonus;
		public int			m_functionLevel;
		public string		m_Information_JP;
		public string		m_Information_EN;
		public int			m_num;
		public int			m_restnum;

		/// <summary>
		/// Gives a post with ID -1 and every other field zero or empty.
		/// </summary>
		public MafiaPost(int _n)
		{
			m_ID				= -1;
			m_DisplayName_JP	= string.Empty;
			m_DisplayName_ENG	= string.Empty;
			m_maxNum			= 0;
			m_unlock_Lv			= 0;
			m_coinBonus			= 0;
			m_expBonus			= 0;
			m_coinReduction		= 0;
			m_famillyBonus		= 0.0f;
			m_functionLevel		= 0;
			m_Information_JP	= string.Empty;
			m_Information_EN	= string.Empty;
			m_num				= 0;
			m_restnum			= 0;
		}

		//表示名を書き出す
		public string  displayName
		{
			// Define.language 0 selects the Japanese name, any other value the English one;
			// informationText below picks the description the same way.
			get
			{
				if(Define.language == 0){
					return m_DisplayName_JP;
				}else{
					return m_DisplayName_ENG;
				}
			}
		}
		//説明文
		public string  informationText
		{
			get
			{
				if(Define.language == 0){
					return m_Information_JP;
				}else{
					return m_Information_EN;
				}
			}
		}
	}

	/// <summary>
	/// Built by GetOfferTblEndSuccess; CondLevel and CondMember reuse ExperienceData for their
	/// texts.
	/// </summary>
	public struct OfferTbl
	{
		public LevelData[] level;
		public AtmosphereData[] Atmosphere;
		public ExperienceData[] Experience; 
		public ExperienceData[] CondLevel;
		public ExperienceData[] CondMember;
	}
	/// <summary>
	/// 評判ボーナステーブル要素
	/// </summary>
	public struct LevelData
	{
		/// <summary>
		/// GetOfferTblEndSuccess sets only textData, so min and max stay 0 for the entries it
		/// loads.
		/// </summary>
		public string textData;
		public int min;
		public int max;
	}
	public struct AtmosphereData
	{
		public string textData;
	}
	public struct ExperienceData
	{
		public string textData;
	}
}
