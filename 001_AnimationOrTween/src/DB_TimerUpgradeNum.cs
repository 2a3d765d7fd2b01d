/*
 * Gets the upgrade count, its limit and the time left from the server, and writes them into
 * GameResData.assetSameUpgradeNumData. Download is a coroutine a caller can yield on, and
 * IsDownloadFinish reports when the request has ended. For the listed error codes, a failure shows
 * a dialog whose retry runs the same download again.
 */
using UnityEngine;
using System.Collections;

public class DB_TimerUpgradeNum : MonoBehaviour
{
	DB_Download dbDownload = new DB_Download();

	/*-------------------------------------------------------------------------------------------------*/
	// アップグレード数取得
	public IEnumerator Download()
	{
		// POST送信の値を作る
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable = null;
		
		// アクセス関数呼び出し
		string url_str = defineURL.GANG_UPGRADENUM_GET;
		
		dbDownload.DLStart(url_str , hashTable , DownloadEndSuccess , DownloadEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}

	// 成功
	public void DownloadEndSuccess(Hashtable hashTbl)
	{
		// Here returnData is a single Hashtable, not the ArrayList of rows used by other replies.
		Hashtable table = (Hashtable)hashTbl["returnData"];
		
		int upgradeNum = int.Parse(table["upgradeNum"].ToString());
		int restTime = int.Parse(table["restTime"].ToString());
		
		GameResData.assetSameUpgradeNumData.upgradeNumMax = upgradeNum;
		// The remaining time is scaled by 1000, so restTime 30 gives timerNow 30000.
		GameResData.assetSameUpgradeNumData.timerNow = restTime * 1000;
		// The current count is worked out locally with GetAssetSameUpgradeNum after the server
		// maximum is stored; only the limit and the timer come from the reply.
		GameResData.assetSameUpgradeNumData.upgradeNum = GameResData.GetAssetSameUpgradeNum();

		Debug.Log("upgradeNum = "+ GameResData.assetSameUpgradeNumData.upgradeNum + " upgradeMax = " + GameResData.assetSameUpgradeNumData.upgradeNumMax + " restTime = "+ restTime);
	}
	
	// 失敗
	public void DownloadEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_UpgradeNum : Download EndFailure !!!!! errCode = "+errCode);
		
		// Only these codes offer a retry; any other failure is only logged.
		switch(errCode)
		{
		case 403:
		case 404:
		case 0:		// タイムアウト
		case 500:
		case 600:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerUpgradeNum GetTimerRetryStart");
			dbDownload.ShowErrorDialog(errCode , GetTimerRetryStart);
			break;
		}
	}
	
	// アップグレード数取得リトライ
	public void GetTimerRetryStart()
	{
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	// アップグレード数取得完了チェック
	public bool IsDownloadFinish()
	{
		return dbDownload.IsFinish();
	}
	/*-------------------------------------------------------------------------------------------------*/
}
