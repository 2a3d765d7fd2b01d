/*
 * Sends build-start and build-complete requests for a map asset and loads all running build
 * timers. The server's replies are copied into GameResData and passed on to mapAccessDB. SetTimer
 * and SetComplete are plain methods that start the coroutines without waiting, so callers poll
 * IsSetTimerFinish or IsSetCompleteFinish, which use IsFinishSuccess. GetTimerAll is a coroutine
 * that waits on DLMain and is polled through IsFinish. All requests share one dbDownload. SetTimer
 * and SetComplete offer a retry on every failure and restart with RetryInit, while GetTimerAll
 * filters codes and restarts with Init.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

//アセットビルドタイマー
public class DB_TimerAssetBuild: MonoBehaviour {
	public MapAccessDB mapAccessDB;
	
	private DB_Download dbDownload = new DB_Download();


	//タイマー登録開始
	public void SetTimer(int pos_x, int pos_y, int asset_id, int flip_type, int areaX, int areaY, string areaDataStr){
		// Every argument is added to the request table under the server's key names; areaData is
		// sent as the string passed in.
		Hashtable hashTable = new Hashtable();	//リクエスト用連想配列
		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		hashTable.Add("assetID", asset_id);
		hashTable.Add("flipType", flip_type);
		hashTable.Add("areaX", areaX);
		hashTable.Add("areaY", areaY);
		hashTable.Add("areaData", areaDataStr);

		int wineNum = MapDef.needWineNum;
		string url_str;
		// A needWineNum of 0 selects the plain start URL; any other value, negative included,
		// selects the gold variant.
		if(wineNum == 0){
			url_str = defineURL.GANG_ASSETBUILD_START;		//アセットビルド完了タイマーセット
		}else{																				//ゴールドバーがあれば
			url_str = defineURL.GANG_ASSETBUILD_START_GOLD;	//アセットビルド完了タイマーゴールドセット		
		}
		dbDownload.DLStart(url_str, hashTable, SetTimerEndSuccess, SetTimerEndFailure);       //JSONの受信開始
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		// Not yielded: SetTimer returns at once, and IsSetTimerFinish reports when the request has
		// finished.
		StartCoroutine(dbDownload.DLMain());
	}
	
	//成功呼出関数
	public void SetTimerEndSuccess(Hashtable hashTbl){
		Debug.Log("**** DB_TimerAssetBuild : SetTimer EndSuccess ****");
		
		// Without returnData nothing is updated and mapAccessDB is not notified.
		if(hashTbl["returnData"] != null){
			ArrayList aryList = (ArrayList)hashTbl["returnData"];
			Hashtable getData = (Hashtable)aryList[0];
			
			int posX  			= int.Parse(getData["posX"].ToString());
			int posY  			= int.Parse(getData["posY"].ToString());
			int coin 			= int.Parse(getData["coin"].ToString());
			int resTG 			= int.Parse(getData["resTG"].ToString());
			int resSW 			= int.Parse(getData["resSW"].ToString());
			int resPS 			= int.Parse(getData["resPS"].ToString());
			// The billing item count arrives under the key goldBar and is stored through
			// SetBillingItem.
			int wineItemNum		= int.Parse(getData["goldBar"].ToString());
			int population		= int.Parse(getData["population"].ToString());
			int population_trg	= int.Parse(getData["population_trg"].ToString());

			GameResData.coin          = coin;
			GameResData.resTG         = resTG;
			GameResData.resSW         = resSW;
			GameResData.resPS         = resPS;
			GameResData.SetBillingItem(wineItemNum);
			GameResData.population    = population;
			GameResData.population_trg= population_trg;
			
			// Uses the coordinates returned by the server, not the ones SetTimer sent.
			mapAccessDB.UploadBuildNewPlant_FinishSuccess(posX, posY);	//結果は表示しない。成功失敗に関わらずレコードを削除する。
		}
	}
	
	//失敗呼出関数
	public void SetTimerEndFailure(int errCode){
		Debug.Log("!!!! DB_TimerAssetBuild : SetTimer EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerAssetBuild SetTimerRetryStart");
		// MapCmn.UpDateGameMode_CommuWait runs before the dialog. There is no error-code filter
		// here, so every failure code offers a retry.
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, SetTimerRetryStart, null);	//リトライ選択肢表示
	}

	public void SetTimerRetryStart(){
		// RetryInit is used here, while the GetTimerAll retry uses Init.
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsSetTimerFinish() {
		return dbDownload.IsFinishSuccess();
	}

	//ビルド完了
	public void SetComplete(int pos_x, int pos_y, int useBillingItemNum){
		Hashtable hashTable = new Hashtable();	//リクエスト用連想配列
		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		// useBillingItemNum is sent under the key useGold.
		hashTable.Add("useGold", useBillingItemNum);
		
		string url_str = defineURL.GANG_ASSETBUILD_COMPLETE;		//アセットビルド完了
		dbDownload.DLStart(url_str, hashTable, SetCompleteEndSuccess, SetCompleteEndFailure);       //JSONの受信開始
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		StartCoroutine(dbDownload.DLMain());
	}
	
	//成功呼出関数
	public void SetCompleteEndSuccess(Hashtable hashTbl){
		Debug.Log("**** DB_TimerAssetBuild : SetComplete EndSuccess ****");
		
		if(hashTbl["returnData"] != null){
			ArrayList aryList = (ArrayList)hashTbl["returnData"];
			Hashtable getData = (Hashtable)aryList[0];
			
			int posX    = int.Parse(getData["posX"].ToString());
			int posY    = int.Parse(getData["posY"].ToString());
			int gold    = int.Parse(getData["gold"].ToString());
			
			// A result of -1 from GetPlantListID skips both the record update and the gold count,
			// leaving them unchanged.
			int list_id = GameResData.GetPlantListID(posX, posY);
			if(list_id != -1){
				mapAccessDB.UploadAssetBuildTimerComplete_FinishSuccess(list_id);	//結果は表示しない。レコード内容を更新する。
				GameResData.SetBillingItem(gold);
			}
		}
	}
	
	//失敗呼出関数
	public void SetCompleteEndFailure(int errCode){
		Debug.Log("!!!! DB_TimerAssetBuild : SetComplete EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerAssetBuild SetCompleteRetryStart");
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, SetCompleteRetryStart, null);	//リトライ選択肢表示
	}

	public void SetCompleteRetryStart(){
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsSetCompleteFinish() {
		return dbDownload.IsFinishSuccess();
	}

	//アセットビルドタイマー全取得(倉庫設置時)
	public IEnumerator GetTimerAll() {
		Hashtable hashTable = new Hashtable();	//リクエスト用連想配列
		hashTable.Clear();
		// null goes to DLStart as the request table, so no parameters are built here.
		hashTable = null;
		string url_str = defineURL.GANG_ASSETBUILD_GETALL;	//アセットビルドタイマー全取得(プレイヤー所有分)
		dbDownload.DLStart(url_str, hashTable, GetTimerAllEndSuccess, GetTimerAllEndFailure);	
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		yield return StartCoroutine(dbDownload.DLMain ());
	}
	
	//データ取得の成功呼出関数
	public void GetTimerAllEndSuccess(Hashtable hashTbl){
		Debug.Log("***** DB_TimerAssetBuild : GetTimerAll EndSuccess");
		Debug.Log(" hashTbl.Count = " + hashTbl.Count);
		
		ArrayList aryList = (ArrayList)hashTbl["returnData"];
		
		// Each element must be a Hashtable. A null returnData makes the foreach throw, and an
		// empty list changes nothing.
		foreach(Hashtable getData in aryList) {
			int posX  	 = int.Parse(getData["posX"].ToString());
			int posY  	 = int.Parse(getData["posY"].ToString());
			int resttime = int.Parse(getData["restTime"].ToString());
			
			Debug.Log(" posX = " + posX + " posY = " + posY + " restTime = " + resttime);

			//施設リスト番号取得
			int list_id = GameResData.GetPlantListID(posX, posY);
			if(list_id != -1){
				// restTime is multiplied by 1000 before storing, so 90 becomes 90000. A value
				// above 2147483 overflows int and wraps in the default unchecked context. Plants
				// missing from the reply keep their previous timerNow.
				GameResData.plantData[list_id].timerNow = resttime * 1000;
			}else{
				Debug.Log("!!!! GetTimerAllEndSuccess : timer not found posX = " + posX + " posY = " + posY);
			}
		}
	}
	
	//データ取得の失敗呼出関数
	public void GetTimerAllEndFailure(int errCode){
		Debug.Log("!!!! DB_TimerAssetBuild : GetTimerAll EndFailure !!!! errCode = " + errCode);		
		// Code 0 is not in this list, so it and any other unlisted code are only logged, with no
		// retry dialog.
		switch(errCode)	{
		case 403:
		case 404:
		case  500:
		case  600: //通信失敗&タイムアウト(リトライ可能)
			dbDownload.ShowErrorDialog(errCode, GetTimerAllRetryStart, null);	//リトライ選択肢表示
			break;			
		}
	}
	
	//データ取得リトライ確認済み
	public void GetTimerAllRetryStart(){
		// Init is used here instead of RetryInit. The restarted DLMain is not awaited, so callers
		// poll IsGetTimerAllFinish.
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsGetTimerAllFinish() {
		return dbDownload.IsFinish();
	}
}
