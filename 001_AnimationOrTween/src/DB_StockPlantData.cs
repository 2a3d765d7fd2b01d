/*
 * Downloads a table of stock-plant upgrade values that does not depend on the user and writes it
 * into existing DB_UniversalData.stockPlantInfo entries. Download sends no parameters, runs
 * CountTimeout alongside, and waits on DLMain. A failure with a retryable code shows a dialog
 * whose retry restarts both coroutines on the same dbDownload, and IsDownloadFinish reports that
 * object's state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//備蓄施設強化データ
//アセットの強化の数値を取得する(ユーザに依存しない)
public class DB_StockPlantData : MonoBehaviour {
	private DB_Download dbDownload = new DB_Download();

	//データダウンロード
	public IEnumerator Download() {
		Hashtable hashTable = new Hashtable();	//リクエスト用連想配列
		hashTable.Clear();
		hashTable = null;
		string url_str = defineURL.GANG_RESOURCE_STOCK_GETTBL;
		dbDownload.DLStart(url_str, hashTable, DownloadEndSuccess, DownloadEndFailure);
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		yield return StartCoroutine(dbDownload.DLMain ());
	}

	//データダウンロード成功呼出関数
	public void DownloadEndSuccess(Hashtable hashTbl){
		ArrayList aryLv = (ArrayList)hashTbl["stockData"];

		// stockData is a list of lists, and indexes i and j address stockPlantInfo[i].data[j]
		// directly. For example, [[a,b],[c]] writes to [0].data[0], [0].data[1] and [1].data[0].
		// Both levels must already hold that many entries, because nothing is allocated here.
		for(int i = 0; i < aryLv.Count; i++){
			ArrayList aryNum = (ArrayList)aryLv[i];

			for(int j = 0; j < aryNum.Count; j++){
				Hashtable getData = (Hashtable)aryNum[j];
				// Key casing differs between fields (UnlockNum, upgradeTime, BuyingCosts_n). Each
				// value must be integer text, or int.Parse throws.
				DB_UniversalData.stockPlantInfo[i].data[j].unlockNum	 	  = int.Parse(getData["UnlockNum"].ToString());
				// The TG, SW and PS values are stored in the addResSpd fields.
				DB_UniversalData.stockPlantInfo[i].data[j].addResSpdTG	 	  = int.Parse(getData["TG"].ToString());
				DB_UniversalData.stockPlantInfo[i].data[j].addResSpdSW	 	  = int.Parse(getData["SW"].ToString());
				DB_UniversalData.stockPlantInfo[i].data[j].addResSpdPS	 	  = int.Parse(getData["PS"].ToString());
				DB_UniversalData.stockPlantInfo[i].data[j].buyingCosts_1 	  = int.Parse(getData["BuyingCosts_1"].ToString());
				DB_UniversalData.stockPlantInfo[i].data[j].buyingCosts_2 	  = int.Parse(getData["BuyingCosts_2"].ToString());
				DB_UniversalData.stockPlantInfo[i].data[j].buyingCosts_3 	  = int.Parse(getData["BuyingCosts_3"].ToString());
				DB_UniversalData.stockPlantInfo[i].data[j].buyingCosts_4 	  = int.Parse(getData["BuyingCosts_4"].ToString());
				DB_UniversalData.stockPlantInfo[i].data[j].buyingCosts_5 	  = int.Parse(getData["BuyingCosts_5"].ToString());
				DB_UniversalData.stockPlantInfo[i].data[j].upgradeTime  	  = int.Parse(getData["upgradeTime"].ToString());
			}
		}
	}
	
	//データダウンロード失敗呼出関数
	public void DownloadEndFailure(int errCode){
		Debug.Log("!!!! DB_AreaData : Download EndFailure !!!!! errCode = " + errCode);
		
		// Only these codes offer a retry dialog; any other code is only logged.
		switch(errCode)	{
		case 403:
		case 404:
		case  0:
		case 500:
		case 600: //通信失敗&タイムアウト(リトライ可能)
			Debug.Log("!*!*!*! ShowErrorDialog : DB_StockPlantData DownloadRetryStart");
			dbDownload.ShowErrorDialog(errCode, DownloadRetryStart, null);	//リトライ選択肢表示
			break;			
		}
	}
	
	public void DownloadRetryStart(){
		// The retry restarts the coroutines after Init, without a fresh DLStart and without
		// awaiting them; callers poll IsDownloadFinish.
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsDownloadFinish() {
		return dbDownload.IsFinish();
	}
}
