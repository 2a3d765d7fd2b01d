/*
 * Loads the player's mafia status from the server once at start-up and copies it into
 * GameResData.mafiaData. Callers run Download as a coroutine, which waits for the request to end,
 * or poll IsDownloadFinish. The one DB_Download instance then calls either the success handler,
 * which parses the returned table, or the failure handler, which shows an error dialog. Retrying
 * from that dialog reuses the same instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 初期化用取得処理
/// 外部から呼ばれたら、Downloadを呼ぶ
/// </summary>
public class DB_MafiaStatusOnInit : MonoBehaviour
{
	/// <summary>
	/// Every request and retry in this class goes through this one instance, so its finish state
	/// reflects the latest attempt.
	/// </summary>
	DB_Download dbDownload = new DB_Download();

	public DB_MafiaStatusOnInit()
	{

	}

	/// <summary>
	/// The timeout counter runs alongside, and only DLMain is awaited, so a caller yielding on this
	/// coroutine resumes when the main download coroutine ends.
	/// </summary>
	public IEnumerator Download()
	{
		string urlStr = defineURL.GANG_MAFIA_GET_STATUS_ON_INIT;

		dbDownload.DLStart(urlStr, null, DownloadEndSuccess, DownloadEndFailure);

		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}

	public void DownloadEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaStatusOnInit : Download EndSuccess : END ");

		//マフィアのステータスを取得――数値はempireStatusより
		GameResData.mafiaData.mafiaPoint =
			(int)(uint.Parse(hashTbl["mafiaPoint"].ToString(), System.Globalization.NumberStyles.Integer));
		// These four values are parsed as uint and then cast to int, so a minus sign throws, and a
		// value above int.MaxValue wraps negative, e.g. "4294967295" becomes -1.
		GameResData.mafiaData.mafiaMemberNum =
			(int)(uint.Parse(hashTbl["membersNum"].ToString(), System.Globalization.NumberStyles.Integer));
		GameResData.mafiaData.mafiaLeagueAreaNum =
			(int)(uint.Parse(hashTbl["leagueAreaNum"].ToString(), System.Globalization.NumberStyles.Integer));
		GameResData.mafiaData.mafiaRank =
			(int)(uint.Parse(hashTbl["level"].ToString(), System.Globalization.NumberStyles.Integer));
		// eventStatus and numWin are parsed straight as int, so unlike the fields above they may
		// be negative.
		GameResData.mafiaData.eventStatus = int.Parse(hashTbl["eventStatus"].ToString()
			, System.Globalization.NumberStyles.Integer);
		GameResData.mafiaData.leagueWinNum = int.Parse(hashTbl["numWin"].ToString(),
			System.Globalization.NumberStyles.Integer);

		// A missing key or a null value leaves mafiaName as an empty string rather than null.
		string strMafiaName = string.Empty;
		if (hashTbl["mafiaName"] != null)
		{
			strMafiaName = hashTbl["mafiaName"].ToString();
		}
		GameResData.mafiaData.mafiaName = string.IsNullOrEmpty(strMafiaName) ? string.Empty : strMafiaName;
	}

	public void DownloadEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaStatusOnInit : Download EndFailure !!!! errCode = " + errCode);

		// Every code, listed or not, reaches the default branch, so any failure shows the retry
		// dialog.
		switch (errCode) {
		case 403:	//.NET
		case 404:	//PHP
		case 0:		//Timeout
		case 500:	//Erorr
		case 600:	//WiFi Connection
		default:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_Areadata DownloadEndFailure");
			dbDownload.ShowErrorDialog(errCode, DownloadRetryStart, null);
			break;
		}
	}

	/// <summary>
	/// This does not call DLStart again, so it relies on the request the last DLStart set up on
	/// dbDownload.
	/// </summary>
	public void DownloadRetryStart()
	{
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public bool IsDownloadFinish()
	{
		return dbDownload.IsFinish();
	}
}
