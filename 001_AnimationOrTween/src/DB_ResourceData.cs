/*
 * Fetches the player's resource values from the server and copies them into the static GameResData
 * fields. There are three requests: a full resource download, a smaller parameter refresh, and a
 * payment-distribution lookup that updates only vintageWine. Each request coroutine passes DLStart
 * its URL and a success and failure callback, starts CountTimeout alongside, and waits on DLMain.
 * On a retryable code the failure callback shows a dialog whose retry action restarts both
 * coroutines without waiting, so callers poll the matching Is...Finish method. All three requests
 * share one dbDownload, so every Is...Finish method reports on whichever request was started last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//ゲーム資源データ
public class DB_ResourceData : MonoBehaviour {
	/// <summary>
	/// Shared by all three requests and their retries; each Is...Finish method returns this one
	/// object's state.
	/// </summary>
	private DB_Download dbDownload = new DB_Download();

	public DB_ResourceData(){
	}

	//データダウンロード
	public IEnumerator Download() {
		Hashtable hashTable = new Hashtable();	//リクエスト用連想配列
		hashTable.Clear();
		// The table is dropped and null goes to DLStart as the request table, so this request
		// builds no parameters of its own.
		hashTable = null;

		string url_str = defineURL.GANG_USERRESOURCE_GET;	//リソースパラメータ取得
		dbDownload.DLStart(url_str, hashTable, DownloadEndSuccess, DownloadEndFailure);

		// Timeout counting runs as a separate coroutine that is not waited on; only DLMain is
		// yielded.
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		yield return StartCoroutine(dbDownload.DLMain ());
	}

	//データダウンロード成功呼出関数
	public void DownloadEndSuccess(Hashtable hashTbl){
		Debug.Log("**** DB_ResourceData : Download EndSuccess : END ");

		ArrayList aryList = (ArrayList)hashTbl["returnData"];
		// Only the first element of returnData is read. An empty list throws, a missing key throws
		// when ToString is called on null, and int.Parse throws on any non-integer text.
		Hashtable getData = (Hashtable)aryList[0];

		// appVer is always reset to 0 and is not taken from the response.
		GameResData.appVer		= 0;	//アプリバージョン(apkのバージョン) <未入力>

		GameResData.coin		= int.Parse(getData["coin"].ToString());		//所持手持ちCASH
		GameResData.xp			= int.Parse(getData["xp"].ToString());			//所持経験値
		GameResData.xp_next		= int.Parse(getData["xp_next"].ToString());		//経験値次レベル
		GameResData.lv			= int.Parse(getData["lv"].ToString());			//レベル
		// levelExp is the only fractional value; float.Parse reads it with the current culture's
		// decimal separator.
		GameResData.levelExp	= float.Parse(getData["levelExp"].ToString());	//レベル補正率
		
		GameResData.hp			= int.Parse(getData["hp"].ToString());			//HP
		GameResData.hp_max		= int.Parse(getData["hp_max"].ToString());		//HP Max
		
		GameResData.deckCost	= int.Parse(getData["deckCost"].ToString());		//デッキ合計コスト
		GameResData.population		= int.Parse(getData["population"].ToString());		//人口
		GameResData.population_trg	= int.Parse(getData["population_trg"].ToString());	//人口増員
		GameResData.population_max	= int.Parse(getData["population_max"].ToString());	//人口最大
		
		GameResData.resTG		= int.Parse(getData["resTG"].ToString());		//TG(タングステン)生産施設貯蔵量
		GameResData.resSW		= int.Parse(getData["resSW"].ToString());		//SW(サイリューム)生産施設貯蔵量
		GameResData.resPS		= int.Parse(getData["resPS"].ToString());		//PS(パーティーアン)生産施設貯蔵量
		GameResData.resLimit_now= int.Parse(getData["resLimit_now"].ToString());//生産施設合計貯蔵容量
		GameResData.resLimit_max= int.Parse(getData["resLimit_max"].ToString());//生産施設合計貯蔵最大容量
		
		GameResData.expandID	= int.Parse(getData["expandID"].ToString());	//拡張ID

		GameResData.unitNumMax  = int.Parse(getData["unitNumMax"].ToString());	//最大同時出撃数
		// Runs after unitNumMax has been stored from the response and before the remaining fields
		// are read.
		GameResData.BattleUnitDataInit();										//デッキ仮保存データ初期化
		
		GameResData.areaExpandCertificate  = int.Parse(getData["areaExpandCertificate"].ToString());	//拡張許可証
		
		GameResData.tutorialID				= int.Parse(getData["tutorialID"].ToString());		//チュートリアルID
		
		// The name comes locally from GangJalsato, not from the response.
		GameResData.playerName				= GangJalsato.GetUserName();
	}
	
	//データダウンロード失敗呼出関数
	public void DownloadEndFailure(int errCode){
		Debug.Log("!!!! DB_ResourceData : Download EndFailure !!!! errCode = " + errCode);
		
		// Only these five codes offer a retry dialog; any other code is only logged and no retry
		// is offered.
		switch(errCode)	{
		case 403:
		case 404:
		case  0:
		case 500:
		case 600: //通信失敗&タイムアウト(リトライ可能)
			Debug.Log("!*!*!*! ShowErrorDialog : DB_ResourceData DownloadRetryStart");
			dbDownload.ShowErrorDialog(errCode, DownloadRetryStart, null);	//リトライ選択肢表示
			break;			
		}
	}

	public void DownloadRetryStart(){
		// Only Init runs before the restart, with no new DLStart, so the retry depends on what
		// dbDownload holds from the last DLStart. The restarted DLMain is not awaited, so callers
		// poll IsDownloadFinish.
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		StartCoroutine(dbDownload.DLMain());
	}

	public bool IsDownloadFinish() {
		return dbDownload.IsFinish();
	}

	//パラメータ更新
	public IEnumerator UpdateResource() {
		Debug.Log("**** UpdateResource");
		Hashtable hashTable = new Hashtable();	//リクエスト用連想配列
		hashTable.Clear();
		hashTable = null;
		string url_str = defineURL.GANG_USERRESOURCE_GETPARAM;	//リソースパラメータ取得
		dbDownload.DLStart(url_str, hashTable, UpdateResourceSuccess, UpdateResourceFailure);
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		yield return StartCoroutine(dbDownload.DLMain ());
	}
	
	//成功呼出関数
	public void UpdateResourceSuccess(Hashtable hashTbl){
		Debug.Log("**** DB_ResourceData : UpdateResourceSuccess EndSuccess : END ");
		
		// Same layout as Download, but only coin, the three stored resources, population and the
		// billing item are refreshed.
		ArrayList aryList = (ArrayList)hashTbl["returnData"];
		Hashtable getData = (Hashtable)aryList[0];
		
		GameResData.coin		= int.Parse(getData["coin"].ToString());		//所持手持ちCASH
		
		
		GameResData.resTG		= int.Parse(getData["resTG"].ToString());		//TG(タングステン)生産施設貯蔵量
		GameResData.resSW		= int.Parse(getData["resSW"].ToString());		//SW(サイリューム)生産施設貯蔵量
		GameResData.resPS		= int.Parse(getData["resPS"].ToString());		//PS(パーティーアン)生産施設貯蔵量
		
		GameResData.population		= int.Parse(getData["population"].ToString());		//人口
		// vintageWine is read from the response key goldBar.
		GameResData.vintageWine 	= int.Parse(getData["goldBar"].ToString());
	}
	
	//失敗呼出関数
	public void UpdateResourceFailure(int errCode){
		Debug.Log("!!!! DB_ResourceData : UpdateResource EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)	{
		case 403:
		case 404:
		case  0:
		case 500:
		case 600: //通信失敗&タイムアウト(リトライ可能)
			Debug.Log("!*!*!*! ShowErrorDialog : DB_ResourceData UpdateResourceRetryStart");
			dbDownload.ShowErrorDialog(errCode, UpdateResourceRetryStart, null);	//リトライ選択肢表示
			break;			
		}
	}
	
	public void UpdateResourceRetryStart(){
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsUpdateResourceFinish() {
		return dbDownload.IsFinish();
	}


	//課金アイテム決済明細
	public IEnumerator ShopPaymentDistribution() {
		Debug.Log("**** ShopPaymentDistribution");
		Hashtable hashTable = new Hashtable();	//リクエスト用連想配列
		hashTable.Clear();
		hashTable = null;

		string url_str = defineURL.GANG_SHOP_PAYMENT_DISTRIBUTION;	//課金アイテム決済明細
		dbDownload.DLStart(url_str, hashTable, ShopPaymentDistributionSuccess, ShopPaymentDistributionFailure);
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		yield return StartCoroutine(dbDownload.DLMain ());
	}
	
	//成功呼出関数
	public void ShopPaymentDistributionSuccess(Hashtable hashTbl){
		Debug.Log("**** DB_ResourceData : ShopPaymentDistributionSuccess EndSuccess : END ");
		// Here returnData is a single value rather than a list, and its text is parsed directly; a
		// list or any non-integer value makes int.Parse throw.
		GameResData.vintageWine 	= int.Parse(hashTbl["returnData"].ToString());
	}
	
	//失敗呼出関数
	public void ShopPaymentDistributionFailure(int errCode){
		Debug.Log("!!!! DB_ResourceData : ShopPaymentDistribution EndFailure !!!! errCode = " + errCode);
		
		switch(errCode)	{
		case 403:
		case 404:
		case  0:
		case 500:
		case 600: //通信失敗&タイムアウト(リトライ可能)
			Debug.Log("!*!*!*! ShowErrorDialog : DB_ResourceData ShopPaymentDistributionRetryStart");
			dbDownload.ShowErrorDialog(errCode, ShopPaymentDistributionRetryStart, null);	//リトライ選択肢表示
			break;			
		}
	}
	
	public void ShopPaymentDistributionRetryStart(){
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsShopPaymentDistributionFinish() {
		return dbDownload.IsFinish();
	}
}
