/*
 * Downloads the deck of a chosen user and hands it to the BattleDBEnemyInfo found through
 * BattleEntrance. Download sends the user ID with the request and runs it through dbDownload. On
 * success the enemy info is filled. Error 110 sends play back to the league sequence, and every
 * other error offers a retry dialog. IsDownloadFinish counts only an error-free finish.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 任意のユーザーのデッキデータ
/// </summary>
public class DB_AnyDeckData : MonoBehaviour
{
	// ダウンロードオブジェクト
	private DB_Download dbDownload = new DB_Download();

	// ダウンロードリクエスト
	public void Download(string userId)
	{
		// リクエストパラメータを作成する
		Hashtable htParam = new Hashtable();
		htParam.Clear();

		// 任意のユーザーのデッキをダウンロードするURL
		string urlStr = defineURL.GANG_ANY_USER_MAFIALEAGUE_DECK_DOWNLOAD;

		// 対象ユーザ
		htParam.Add("anyUserID", userId);
		htParam.Add("DoA", "1");

		// ダウンロード処理を開始
		dbDownload.DLStart(urlStr, htParam,
		                   DownloadEndSuccess,
		                   DownloadEndFailure);

		// 通信中の処理を開始
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	// ダウンロード終了
	public void DownloadEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_AnyDeckData : Download EndSuccess : END ");
		Debug.Log("DB_AnyDeckData hashTbl ->" + hashTbl);

		// 敵情報格納クラスの取得
		var enemyOrg = BattleEntrance.GetInstance();
		var battleDBEnemyInfo = enemyOrg.GetComponent<BattleDBEnemyInfo>();

		// Unity's bool check is false for a missing component; the fallback is added to this
		// object, not to enemyOrg.
		if(!battleDBEnemyInfo) {
			 battleDBEnemyInfo = gameObject.AddComponent<BattleDBEnemyInfo>();
		}

		// 敵情報をセット
		battleDBEnemyInfo.InitFromAnyDeckData(hashTbl);
	}

	public void DownloadEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_AnyDeckData : Download EndFailure !!!!! errCode = " + errCode);

		switch(errCode) {

		case 110:
			// リーグ閉鎖中ではない
			Debug.Log("マフィアリーグ非閉鎖中です。");
			ReturnToMafiaLeague();
			break;
		default:
			// リトライ
			Debug.Log("!*!*!*! ShowErrorDialog : DB_AnyDeckData DownloadRetryStart");
			// Every code other than 110 gets the retry dialog, including codes not listed
			// anywhere.
			dbDownload.ShowErrorDialog(errCode, DownloadRetryStart, null);
			break;
		}
	}

	/// <summary>
	/// ダウンロードやり直し
	/// </summary>
	public void DownloadRetryStart()
	{
		dbDownload.Init();

		// 通信中の処理を開始
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	// --- public ---------------------------------------------

	public void ReturnToMafiaLeague()
	{
		Debug.Log("DownloadInLoading Finish!");
		// Marks the loading download step finished before entering the league sequence without a
		// fade.
		Seq_Load_Main.SetFinishInDownloadInLoading();
		SeqList.MafiaLeague.EntryLoadingNoFade();
	}

	// ダウンロードが終了したか？
	public bool IsDownloadFinish()
	{
		// Returns false whenever errCode is nonzero, even if the request itself has finished.
		return ( dbDownload.IsFinish() && (dbDownload.errCode == 0) );
	}
}//end class DB_AnyDeckData
