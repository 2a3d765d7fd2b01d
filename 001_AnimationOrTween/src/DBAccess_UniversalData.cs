/*
 * Fetches unit cost tables from the server and stores them in static fields of DB_UniversalData.
 * These are the powerup base and per-level costs by rarity plus a coin reduction bonus, and the
 * evolution coin costs by rarity. Each download starts a request on the shared dbDownload with
 * success and failure callbacks. It runs the timeout counter alongside the main transfer but waits
 * only on the transfer. For the listed codes, failure opens an error dialog whose retry
 * re-initialises dbDownload and restarts both coroutines. Callers check completion with
 * IsDownloadFinish.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ユニバーサルデータ用 DB アクセスクラス
/// </summary>
public class DBAccess_UniversalData : MonoBehaviour
{
	// ダウンロードオブジェクト
	private DB_Download dbDownload = new DB_Download();

	// --- public ---------------------------------------------

	// ユニット強化価格を一括ダウンロード
	public IEnumerator DownloadPowerupValue()
	{
		// リクエストパラメータを作成する
		Hashtable htParam = new Hashtable();
		htParam.Clear();
		// The request is therefore started with null parameters, not with an empty table.
		htParam = null;

		// URLを設定
		string urlStr = defineURL.GANG_UNITREINFORCE_GETCOIN;

		// ダウンロード処理を開始
		dbDownload.DLStart(urlStr, htParam,
		                   DownloadPowerupValueEndSuccess,
		                   DownloadPowerupValueEndFailure);

		// 通信中の処理を開始
		StartCoroutine(dbDownload.CountTimeout());
		// Only DLMain is awaited; CountTimeout keeps running on its own.
		yield return StartCoroutine(dbDownload.DLMain());
	}

	/// <summary>
	/// ユニット強化価格をダウンロード終了
	/// </summary>
	/// <param name="hashTbl">Hash table.</param>
	public void DownloadPowerupValueEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_UniversalData : DownloadPowerupValue EndSuccess : END ");

		ArrayList returnData = (ArrayList)hashTbl["returnData"];

		// Each field is parsed from its ToString form, and a repeated rarity overwrites the
		// earlier entry; e.g. {rarity:2, baseCost:100, levelCost:15} sets powBaseCost[2]=100 and
		// powLvCost[2]=15.
		foreach( Hashtable data in returnData ){
			int rarity = int.Parse( data["rarity"].ToString() );

			int baseCost = int.Parse( data["baseCost"].ToString() );
			int levelCost = int.Parse( data["levelCost"].ToString() );

			// rarity is used directly as the index, so it must lie within both arrays.
			DB_UniversalData.powBaseCost[rarity] = baseCost;
			DB_UniversalData.powLvCost[rarity] = levelCost;
		}

		Hashtable bonusData = (Hashtable)hashTbl["bonusData"];
		DB_UniversalData.postBonusCoinReduction = float.Parse( bonusData["coinReduction"].ToString() );

	}

	/// <summary>
	/// ユニット強化価格一括ダウンロード失敗
	/// </summary>
	/// <param name="errCode">Err code.</param>
	public void DownloadPowerupValueEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_UniversalData : DownloadPowerupValue EndFailure !!!! errCode = " + errCode);

		// Codes not listed here are only logged: no dialog is shown and no retry happens.
		switch(errCode) {
		case 403:
		case 404:
		case 0:
		case 500:
		case 600:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_UniversalData DownloadPowerupValueRetryStart");
			dbDownload.ShowErrorDialog(errCode, DownloadPowerupValueRetryStart, null);
			break;
		}
	}

	/// <summary>
	/// ユニット強化価格をダウンロードやり直し
	/// </summary>
	public void DownloadPowerupValueRetryStart()
	{
		dbDownload.Init();

		// 通信中の処理を開始
		StartCoroutine(dbDownload.CountTimeout());
		// The retry is not yielded on by anything, so callers should poll IsDownloadFinish rather
		// than wait on the first coroutine.
		StartCoroutine(dbDownload.DLMain());
	}


	// ユニット進化価格を一括ダウンロード
	public IEnumerator DownloadEvolutionValue()
	{
		// リクエストパラメータを作成する
		Hashtable htParam = new Hashtable();
		htParam.Clear();
		htParam = null;

		// URLを設定
		string urlStr = defineURL.GANG_UNITEVOL_GETCOIN;

		// ダウンロード処理を開始
		dbDownload.DLStart(urlStr, htParam,
		                   DownloadEvolutionValueEndSuccess,
		                   DownloadEvolutionValueEndFailure);

		// 通信中の処理を開始
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}

	/// <summary>
	/// ユニット進化価格をダウンロード終了
	/// </summary>
	/// <param name="hashTbl">Hash table.</param>
	public void DownloadEvolutionValueEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_UniversalData : DownloadEvolutionValue EndSuccess : END ");

		ArrayList returnData = (ArrayList)hashTbl["returnData"];

		foreach( Hashtable data in returnData ){
			int rarity = int.Parse( data["rarity"].ToString() );
			int compCoin = int.Parse( data["compCoin"].ToString() );

			// Same rules as the powerup table: rarity indexes evoNeedCoin directly, and later
			// duplicates win.
			DB_UniversalData.evoNeedCoin[rarity] = compCoin;
		}
	}


	/// <summary>
	/// ユニット進化価格一括ダウンロード失敗
	/// </summary>
	/// <param name="errCode">Err code.</param>
	public void DownloadEvolutionValueEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_UniversalData : DownloadEvolutionValue EndFailure !!!! errCode = " + errCode);

		switch(errCode) {
		case 403:
		case 404:
		case 0:
		case 500:
		case 600:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_UniversalData DownloadEvolutionValueRetryStart");
			dbDownload.ShowErrorDialog(errCode, DownloadEvolutionValueRetryStart, null);
			break;
		}
	}

	/// <summary>
	/// ユニット進化価格をダウンロードやり直し
	/// </summary>
	public void DownloadEvolutionValueRetryStart()
	{
		dbDownload.Init();

		// 通信中の処理を開始
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}


	// --- public ---------------------------------------------

	// ダウンロードが終了したか？
	public bool IsDownloadFinish()
	{
		return dbDownload.IsFinish();
	}

}
