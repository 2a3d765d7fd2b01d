/*
 * Fetches and uses paid items through one shared DB_Download, and stores the results in
 * GameResData and DB_UniversalData. It covers item counts, the wine time-reduction effect,
 * per-currency gold exchange rates, and item use. The three fetches are coroutines that can be
 * awaited. UseItem runs unawaited, and callers poll IsUseItemFinish. Each failure handler opens an
 * error dialog whose retry re-runs the last request set up on dbDownload.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 有料アイテム取得
/// </summary>
public class DB_PayItem : MonoBehaviour
{
	private DB_Download dbDownload = new DB_Download();
	/// <summary>
	/// UseItem sets this, and UseItemEndSuccess reads it to pick which counter the reply updates.
	/// </summary>
	private int payItemType;		// payItemTypeDef.csを参照

	public DB_PayItem()
	{

	}

	// 有料アイテム
	public IEnumerator GetItem()
	{
		// 送るデータはない
		Hashtable param = new Hashtable();
		param.Clear();
		// The fetch requests send a null parameter table, so the Hashtable created above is
		// discarded.
		param = null;
		string urlStr = defineURL.GANG_PAYITEM_GET;
		dbDownload.DLStart(urlStr, param, GetItemEndSuccess, GetItemEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}
	
	// 有料アイテム 取得成功時のコールバック
	public void GetItemEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("***** DB_PayItem : GetItemEndSuccess EndSuccess *****");
		if (hashTbl["returnData"] != null) {
			ArrayList list = (ArrayList)hashTbl["returnData"];
			// Only the first element of returnData is read, and both counts come from that one
			// entry.
			Hashtable retHash = (Hashtable)list[0];
			GameResData.vintageWine = int.Parse(retHash["vintageWine"].ToString());
			GameResData.bpRecovery = int.Parse(retHash["bpRecovery"].ToString());
		}
	}
	
	//有料アイテム 取得失敗時のコールバック
	public void GetItemEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_PayItem : GetItemEndFailure EndFailure !!!!! errCode = " + errCode);
		// Only these five codes open the retry dialog. Any other error code is only logged.
		switch (errCode) {
		case 403:	//.NET
		case 404:	//PHP
		case 0:		//Timeout
		case 500:	//Erorr
		case 600:	//WiFi Connection
			Debug.Log("!*!*!*! ShowErrorDialog : DB_PayItem GetItemRetryStart");
			dbDownload.ShowErrorDialog(errCode, GetItemRetryStart, null);
			break;
		}
	}

	/// <summary>
	/// This retries without calling DLStart again, so it re-runs the request currently set up on
	/// dbDownload.
	/// </summary>
	public void GetItemRetryStart()
	{
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public bool IsGetItemFinish()
	{
		return dbDownload.IsFinish();
	}

	// 有料アイテムの効果取得
	public IEnumerator GetItemEffect()
	{
		// 送るデータはない
		Hashtable param = new Hashtable();
		param.Clear();
		param = null;
		string urlStr = defineURL.GANG_PAYITEM_GET_TIMEREDUCTION;
		dbDownload.DLStart(urlStr, param, GetItemEffectEndSuccess, GetItemEffectEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}
	
	// 有料アイテムの効果 取得成功時のコールバック
	public void GetItemEffectEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("***** DB_PayItem : GetItemEffectEndSuccess EndSuccess *****");
		if (hashTbl["returnData"] != null) {
			ArrayList list = (ArrayList)hashTbl["returnData"];
			Hashtable retHash = (Hashtable)list[0];
			// Only an itemID of "wine" sets wineTimeReduction. Any other first entry leaves it
			// unchanged.
			if (retHash["itemID"].ToString() == "wine") {
				DB_UniversalData.wineTimeReduction = int.Parse(retHash["effectTime"].ToString());
			}
		}
	}
	
	// 有料アイテムの効果 取得失敗時のコールバック
	public void GetItemEffectEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_PayItem : GetItemEffectEndFailure EndFailure !!!!! errCode = " + errCode);
		switch (errCode) {
		case 403:	//.NET
		case 404:	//PHP
		case 0:		//Timeout
		case 500:	//Erorr
		case 600:	//WiFi Connection
			Debug.Log("!*!*!*! ShowErrorDialog : DB_PayItem GetItemEffectRetryStart");
			dbDownload.ShowErrorDialog(errCode, GetItemEffectRetryStart, null);
			break;
		}
	}
	
	public void GetItemEffectRetryStart()
	{
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsGetItemEffectFinish()
	{
		return dbDownload.IsFinish();
	}

	// 課金ショップ――ゴールドに対しての通貨別交換レート
	public IEnumerator GetGoldRate()
	{
		// 送るデータはない
		Hashtable param = new Hashtable();
		param.Clear();
		param = null;
		string urlStr = defineURL.GANG_GOLDRATE_GET;
		dbDownload.DLStart(urlStr, param, GetGoldRateEndSuccess, GetGoldRateEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}
	
	// 課金ショップ――ゴールドに対しての通貨別交換レート 取得成功時のコールバック
	public void GetGoldRateEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("***** DB_PayItem : GetGoldRate EndSuccess *****");
		if (hashTbl["returnData"] != null) {
			// Unlike the other replies, returnData here is a single Hashtable and not a list.
			Hashtable dat = (Hashtable)hashTbl["returnData"];
			int isCC = int.Parse(dat["chargedCoin"].ToString());
			// Only a value of exactly 1 sets isChargedCoin to true. Every other number gives
			// false.
			DB_UniversalData.goldRate.isChargedCoin = ((isCC == 1) ? (true) : (false));
			DB_UniversalData.goldRate.coin = int.Parse(dat["Coin"].ToString());
			DB_UniversalData.goldRate.resTG = int.Parse(dat["TG"].ToString());
			DB_UniversalData.goldRate.resSW = int.Parse(dat["SW"].ToString());
			DB_UniversalData.goldRate.resPS = int.Parse(dat["PS"].ToString());
		}
	}
	
	//課金ショップ――ゴールドに対しての通貨別交換レート 取得失敗時のコールバック
	public void GetGoldRateEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_PayItem : GetGoldRate EndFailure !!!!! errCode = " + errCode);
		switch (errCode) {
		case 403:	//.NET
		case 404:	//PHP
		case 0:		//Timeout
		case 500:	//Erorr
		case 600:	//WiFi Connection
			Debug.Log("!*!*!*! ShowErrorDialog : DB_PayItem GetGoldRateRetryStart");
			dbDownload.ShowErrorDialog(errCode, GetGoldRateRetryStart, null);
			break;
		}
	}
	
	public void GetGoldRateRetryStart()
	{
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsGetGoldRateFinish()
	{
		return dbDownload.IsFinish();
	}

	// 有料アイテム 利用
	public void UseItem(int itemType, int useNum)
	{
		Hashtable param = new Hashtable();
		param.Clear();
		param.Add("itemType", itemType);
		param.Add("useNum", useNum);
		string urlStr = defineURL.GANG_PAYITEM_USE;
		// This is stored before the request starts, so the success callback can match the reply to
		// this call's item type.
		payItemType = itemType;
		dbDownload.DLStart(urlStr, param, UseItemEndSuccess, UseItemEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	// 有料アイテム 利用成功時のコールバック
	public void UseItemEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("***** DB_PayItem : UseItemEndSuccess EndSuccess *****");
		if (hashTbl["returnData"] != null) {
			// The reply is the item's remaining count as one integer. For example, using wine
			// (type 0) with a reply of "3" sets vintageWine to 3.
			int num = int.Parse(hashTbl["returnData"].ToString());
			// Only types 0 and 1 update a counter. Any other type parses the reply and discards
			// it.
			if (payItemType == 0) {
				GameResData.vintageWine = num;
			} else if (payItemType == 1) {
				GameResData.bpRecovery = num;
			}
		}
	}
	
	//有料アイテム 利用失敗時のコールバック
	public void UseItemEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_PayItem : UseItemEndFailure EndFailure !!!!! errCode = " + errCode);
		switch (errCode) {
		case 403:	//.NET
		case 404:	//PHP
		case 0:		//Timeout
		case 500:	//Erorr
		case 600:	//WiFi Connection
			//--------デバッグ
			Debug.Log("!*!*!*! ShowErrorDialog : DB_Areadata DownloadRetryStart");
			// The retry goes to DownloadRetryStart, which re-runs the last request on dbDownload
			// without a new DLStart.
			dbDownload.ShowErrorDialog(errCode, DownloadRetryStart, null);
			break;
		}
	}
	
	public void DownloadRetryStart()
	{
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	/// <summary>
	/// This uses IsFinish, the same check as the fetch requests, rather than IsFinishSuccess.
	/// </summary>
	public bool IsUseItemFinish()
	{
		return dbDownload.IsFinish();
	}
}
