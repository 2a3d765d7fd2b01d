/*
 * Sends each stock-plant request to the server and copies the replies into the shared static game
 * state in GameResData and DB_UniversalData. The requests are starting a production timer, loading
 * all timers, starting an upgrade, refreshing one plant, finishing early with gold, and moving a
 * plant. Each request fills a Hashtable, passes it to DLStart with a success and a failure
 * delegate, then starts CountTimeout and DLMain as coroutines. One DB_Download object serves every
 * request, so the Is...Finish checks and the retry methods act on whichever request was started
 * last. On failure an error dialog is shown, and its retry button restarts that same request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DB_TimerStockPlant : MonoBehaviour {

	/// <summary>
	/// These three references are used with no null check: gameMain in GetTimerEndSuccess, mapPlant
	/// in SetUpgradeTimerEndSuccess and mapAccessDB in SetMovePosEndSuccess.
	/// </summary>
	public GameMain gameMain;
	public MapPlant mapPlant;
	public MapAccessDB mapAccessDB;
	
	/// <summary>
	/// Assigned only in Start, so a SetTimer success that arrives before Start has run finds it
	/// null and skips the mission count.
	/// </summary>
	MissionClearCounter missionCC;
	
	/// <summary>
	/// Shared by every request in this class. Starting a new request before the last one has
	/// finished overwrites the object that the last request's Is...Finish check and retry depend
	/// on.
	/// </summary>
	DB_Download dbDownload = new DB_Download();
	
	// Use this for initialization
	void Start () {
		
		missionCC = MissionClearCounter.GetInstance();
	}
	
	
	//================== タイマー設定開始 ===================
	public IEnumerator SetTimer(int enemy_id, int stkPlantType, int pos_x, int pos_y)
	{
		// The new table is already empty, so Clear has nothing to remove. isBuy is always sent as
		// 0 from here.
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("buildingType", stkPlantType);
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		hashTable.Add("isBuy", 0);
		hashTable.Add("enemyID",enemy_id);

		string urlStr = defineURL.GANG_RESOURCE_STOCK_START;
		
		dbDownload.DLStart( urlStr, hashTable,
		                   new DB_Download.DelFuncSuc(SetTimerEndSuccess),
		                   new DB_Download.DelFuncFai(SetTimerEndFailure));
		
		StartCoroutine(dbDownload.CountTimeout());
		// Unlike most requests here, this one can be yielded on, so a caller's coroutine resumes
		// after DLMain ends. CountTimeout runs alongside it and is not waited for.
		yield return StartCoroutine(dbDownload.DLMain());
	}
	
	//-------- 成功 ----------
	public void SetTimerEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerStockPlant : SetTimer EndSuccess ****");
		
		
		if( hashTbl["returnData"] != null ){
			
			ArrayList array = (ArrayList)hashTbl["returnData"];
			
			// Only the first entry of returnData is read. An empty list throws here, and a missing
			// key throws at the Parse calls below.
			Hashtable arrayItem = (Hashtable)array[0];
		
			int posX = int.Parse(arrayItem["posX"].ToString());
			int posY = int.Parse(arrayItem["posY"].ToString());
			int bdType = int.Parse(arrayItem["buildingType"].ToString());
		
			int enemyID = int.Parse(arrayItem["enemyID"].ToString());
			int restTime = int.Parse(arrayItem["restTime"].ToString());

			// The plant is registered at its position first, and then its type's record is
			// updated: the count goes up by one and cnd is set to 1.
			GameResData.SetStockPlantData(bdType, posX, posY);
			GameResData.stockPlantTypeData[bdType].num ++;
			GameResData.stockPlantTypeData[bdType].cnd = 1;
		
			//作成時間の最大値を取得
			long max = DB_UniversalData.GetStkPlantTimerMax(bdType);
		
			GameResData.stockPlantTypeData[bdType].timerMax = max;
		
			// The server sends seconds and the game keeps milliseconds, so a restTime of 90
			// becomes 90000. The product is computed in int, so it only fits for values up to
			// 2147483 seconds.
			GameResData.stockPlantTypeData[bdType].timerNow = restTime * 1000;
		
			//　ミッションクリア・カウント
			if(missionCC != null)
			{
				missionCC.ClearCheck_GetProductBuilding(enemyID);		//enemyID カウント
			}
		
		}
	}
	
	//-------- 失敗 ----------
	public void SetTimerEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStockPlant : SetTimer EndFailure !!!! errCode = "+errCode );
		// Only these five codes bring up the retry dialog. Any other code is logged and then
		// dropped, which leaves the request finished without a retry.
		switch(errCode)
		{
		
		case DB_Download.ERR_CODE_FORBIDDEN: 			// 403 Forbidden
		case DB_Download.ERR_CODE_NOT_FOUND: 			// 404 Not Found	
		case 0: 										// ネットワークにつながらない
		case 500: 										// ゲーム内、ロジックによるエラー
		case 600: 										// メンテナンス中
		
			Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerStockPlant SetTimerRetryStart");
		
			dbDownload.ShowErrorDialog( errCode, SetTimerRetryStart, null);
			break;
			
		}
	}
	
	//-------- リトライ ----------
	public void SetTimerRetryStart()
	{
		// This retry calls Init, while the retries for upgrade, refresh, complete and move call
		// RetryInit. Either way, the URL and callbacks set by DLStart are reused.
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	//-------終了しているかチェック------------
	public bool IsSetTimerFinish()
	{
		// Uses IsFinish, not IsFinishSuccess. Callers of SetTimer and GetTimerAll should therefore
		// not take true to mean the request succeeded.
		return dbDownload.IsFinish();
	}
	//================== タイマー設定終了 ===================
	
	
	//================== タイマーの取得、全部 ===================
	public IEnumerator GetTimerAll()
	{
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		// The table built above is thrown away, and null is passed as the parameter table, so this
		// request carries no fields.
		hashTable = null;

		string urlStr = defineURL.GANG_RESOURCE_STOCK_GETALL;
		
		dbDownload.DLStart( urlStr, hashTable,
		                   new DB_Download.DelFuncSuc(GetTimerAllEndSuccess),
		                   new DB_Download.DelFuncFai(GetTimerAllEndFailure));
		
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}
	
	//-------- 成功 ----------
	public void GetTimerAllEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("***** DB_TimerStockPlant : GetTimerAll EndSuccess");
		

		//--------------------------------
		if( hashTbl["returnData"] != null )
		{
			ArrayList array = (ArrayList)hashTbl["returnData"];
		
			// Each returnData entry describes one built stock plant. It is matched to a local
			// entry by its position.
			for(int val = 0; val < array.Count; val++)
			{
				Hashtable arrayItem = (Hashtable)array[val];
				
				int bdType = int.Parse(arrayItem["buildingType"].ToString());	//種別
				int posX = int.Parse(arrayItem["posX"].ToString());				//X位置
				int posY = int.Parse(arrayItem["posY"].ToString());				//Y位置
				int stkPlantID = GameResData.GetStockPlantListID(posX, posY);	//位置からストック工場開始位置のID（plantID）を取得
				
				int level = int.Parse(arrayItem["level"].ToString());			//ストック工場のレベル
				int isUpg = int.Parse(arrayItem["isUpgrade"].ToString());		//アップグレード動作中かどうか。
				int restTime = int.Parse(arrayItem["restTime"].ToString());		//アップグレードの残り秒数。
				
				// The upgrade length is read for the next level (level+1), because that is the
				// level the plant is working toward. The value is in seconds and is multiplied by
				// 1000 below.
				int upgTimerMax = DB_UniversalData.GetStockPlantData_UpgradeTime(bdType,level+1);
				
				// A position with no local stock plant returns -1. That entry is skipped, but its
				// upgrade time has already been looked up.
				if(stkPlantID != -1){
					
					GameResData.stockPlantData[stkPlantID].level = level;


						// The timers are written whether or not an upgrade is running. Only cnd
						// records which case applies.
						GameResData.stockPlantData[stkPlantID].timerNow = restTime * 1000;
						GameResData.stockPlantData[stkPlantID].timerMax = upgTimerMax * 1000;

					// Any value other than 1 counts as not upgrading. For example, isUpgrade 2
					// gives cnd 0.
					if( isUpg == 1){

						GameResData.stockPlantData[stkPlantID].cnd = 1;
					}
					else {
						GameResData.stockPlantData[stkPlantID].cnd = 0;
					}
				}
			}
		}
		

		//----- ストック工場の数の取得 --------
		if( hashTbl["facilityData"] != null ){
			
			ArrayList array = (ArrayList)hashTbl["facilityData"];
			
			// Exactly three entries are read, and the loop index serves as the plant type (0 to
			// 2). If facilityData has fewer than three entries, this throws.
			for(int val = 0; val < 3; val ++ )
			{
				Hashtable arrayItem = (Hashtable)array[val];
			
				int bdType = int.Parse(arrayItem["plantNum"].ToString());			//ストック工場の種別
				int restTime = int.Parse(arrayItem["restTime"].ToString());			//生成にかかるタイマー


				// plantNum is the number of plants of this type. It is stored in num, and when it
				// is above zero, cnd becomes 1.
				GameResData.stockPlantTypeData[val].num = bdType;					//ストック工場の種別を格納
					
					// The boost rate goes into DB_UniversalData's table, while the boost countdown
					// goes into GameResData's. Both are indexed by the same type.
					DB_UniversalData.stockPlantTypeData[val].boostRate = int.Parse(arrayItem["boostRate"].ToString());

					int bosttime = int.Parse(arrayItem["boostRestTime"].ToString());

					GameResData.stockPlantTypeData[val].boostTimerNow = bosttime * 1000;


				if(bdType > 0) {
					
					GameResData.stockPlantTypeData[val].cnd = 1;
					
				} else {
					GameResData.stockPlantTypeData[val].cnd = 0;
				}
				
				//作成時間の最大値を取得
					long max = DB_UniversalData.GetStkPlantTimerMax(val);
				
					GameResData.stockPlantTypeData[val].timerMax = max;
				
				
				// A restTime of 0 resets the countdown to the full production time. For example,
				// with max 60000 the countdown becomes 60000; otherwise a restTime of 45 gives
				// 45000.
				if(restTime == 0) {
						GameResData.stockPlantTypeData[val].timerNow = max;
				} else {
					
						GameResData.stockPlantTypeData[val].timerNow = restTime * 1000;					//残り時間をそのまま。
				}
			}
			Debug.Log ("JJJJJJ GetTimerAllEndSuccess : ");
			Debug.Log (" timerNow[0] = " + GameResData.stockPlantTypeData[0].timerNow + " timerMax[0] = " + GameResData.stockPlantTypeData[0].timerMax);
			Debug.Log (" timerNow[1] = " + GameResData.stockPlantTypeData[1].timerNow + " timerMax[1] = " + GameResData.stockPlantTypeData[1].timerMax);
			Debug.Log (" timerNow[2] = " + GameResData.stockPlantTypeData[2].timerNow + " timerMax[2] = " + GameResData.stockPlantTypeData[2].timerMax);
		}
		

		
		//---- ユーザー情報の取得 -----
		if( hashTbl["userData"] != null )
		{
			Hashtable tbl = (Hashtable)hashTbl["userData"];
			
			// The three resource totals are replaced with the server's values, not added to.
			GameResData.resTG = int.Parse(tbl["TG"].ToString());
			GameResData.resSW = int.Parse(tbl["SW"].ToString());
			GameResData.resPS = int.Parse(tbl["PS"].ToString());
						
		}
	}
	
	//-------- 失敗 ----------
	public void GetTimerAllEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStockPlant : GetTimerAll EndFailure !!!! errCode = "+errCode );
		switch(errCode)
		{
		
		case DB_Download.ERR_CODE_FORBIDDEN: 			// 403 Forbidden
		case DB_Download.ERR_CODE_NOT_FOUND: 			// 404 Not Found	
		case 0: 										// ネットワークにつながらない
		case 500: 										// ゲーム内、ロジックによるエラー
		case 600: 										// メンテナンス中
			dbDownload.ShowErrorDialog( errCode, GetTimerAllRetryStart, null);
			break;
			
		}
	}
	
	//-------- リトライ ----------
	public void GetTimerAllRetryStart()
	{
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	//-------終了しているかチェック------------
	public bool IsGetTimerAllFinish()
	{
		return dbDownload.IsFinish();
	}
	//================== タイマーの取得、全部 終了===================

	
	//===================== アップグレードタイマー設定開始 ===============
	public void SetUpgradeTimer(int pos_x, int pos_y, int area_x, int area_y, string areaDataStr)
	{
		// The area fields tell the server which area the plant is in, alongside its own position.
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		hashTable.Add("areaX", area_x);
		hashTable.Add("areaY", area_y);
		hashTable.Add("areaData", areaDataStr);

		string urlStr = defineURL.GANG_RESOURCE_STOCK_UPGRADE;
		
		dbDownload.DLStart( urlStr, hashTable,
		                   new DB_Download.DelFuncSuc(SetUpgradeTimerEndSuccess),
		                   new DB_Download.DelFuncFai(SetUpgradeTimerEndFailure));
		
		StartCoroutine(dbDownload.CountTimeout());
		// Nothing is returned to wait on. Callers poll IsSetUpgradeTimerFinish until the success
		// callback has run.
		StartCoroutine(dbDownload.DLMain());
	}
	
	//-------- 成功 ----------
	public void SetUpgradeTimerEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerStockPlant : SetUpgradeTimer EndSuccess ****");

		
		if(hashTbl["returnData"] != null)
		{
			ArrayList array = (ArrayList)hashTbl["returnData"];
			Hashtable arrayItem = (Hashtable)array[0];
		
			// 残リソースなどの取得
			int coin = int.Parse(arrayItem["coin"].ToString());
			int resTg = int.Parse(arrayItem["resTG"].ToString());
			int resSw = int.Parse(arrayItem["resSW"].ToString());
			int resPs = int.Parse(arrayItem["resPS"].ToString());
			int goldBar = int.Parse(arrayItem["goldBar"].ToString());
		
			//----- 座標情報 -------
			int posX = int.Parse(arrayItem["posX"].ToString());
			int posY = int.Parse(arrayItem["posY"].ToString());
		
			// 状態を更新
			GameResData.coin = coin;
			GameResData.resTG = resTg;
			GameResData.resSW = resSw;
			GameResData.resPS = resPs;
			// The gold-bar count goes through SetBillingItem, while coin and the three resources
			// are assigned directly.
			GameResData.SetBillingItem(goldBar);
			
			// Both IDs are looked up from the position and passed on without a -1 check.
			// mapPlant.UpgradeStockPlant receives them exactly as found.
			int plantID = GameResData.GetPlantListID(posX, posY);		//plantID
			int stkPlantID = GameResData.GetStockPlantListID(posX, posY);
			
			mapPlant.UpgradeStockPlant(plantID, stkPlantID);
		
		}
	}
	
	//-------- 失敗 ----------
	public void SetUpgradeTimerEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStockPlant : SetUpgradeTimer EndFailure !!!! errCode = "+errCode );
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerStockPlant SetUpgradeTimerRetryStart");
	
		// Unlike the SetTimer and GetTimerAll failures, this handler switches the game mode to the
		// communication wait. It then offers a retry for every error code.
		MapCmn.UpDateGameMode_CommuWait();
		
		dbDownload.ShowErrorDialog( errCode, SetUpgradeTimerRetryStart, null);
	}
	
	//-------- リトライ ----------
	public void SetUpgradeTimerRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	//-------終了しているかチェック------------
	public bool IsSetUpgradeTimerFinish()
	{
		// From here on, completion is checked with IsFinishSuccess. A failed attempt therefore
		// keeps the caller waiting until a retry succeeds.
		return dbDownload.IsFinishSuccess();
	}
	//===================== アップグレードタイマー設定終了 ===============
	
	
	//==================== タイマーの取得開始 =========================
	public void GetTimer(int pos_x, int pos_y, int area_x, int area_y, string areaDataStr)
	{		
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		// The fields match SetUpgradeTimer, but the request goes to the update URL and is handled
		// by different callbacks.
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		hashTable.Add("areaX", area_x);
		hashTable.Add("areaY", area_y);
		hashTable.Add("areaData", areaDataStr);

		string urlStr = defineURL.GANG_RESOURCE_STOCK_UPDATE;
		
		dbDownload.DLStart( urlStr, hashTable,
		                   new DB_Download.DelFuncSuc(GetTimerEndSuccess),
		                   new DB_Download.DelFuncFai(GetTimerEndFailure));
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	//-------- 成功 ----------
	public void GetTimerEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerStockPlant : GetTimer EndSuccess ****");
		
		
		// posData and userData are checked separately, so a reply may update the plant, the
		// resources, both or neither.
		if( hashTbl["posData"] != null )
		{
			Hashtable tbl = (Hashtable)hashTbl["posData"];
			
			int posX = int.Parse(tbl["posX"].ToString());
			int posY = int.Parse(tbl["posY"].ToString());
			
			//===========ストック施設のアップグレードの処理 ==============
			gameMain.TouchUpgradeStockPlant( posX, posY);
			
			
		}
			
		//---- ユーザー情報の取得 -----
		if( hashTbl["userData"] != null )
		{
			Hashtable tbl = (Hashtable)hashTbl["userData"];
			
			
			
			GameResData.resTG = int.Parse(tbl["TG"].ToString());
			GameResData.resSW = int.Parse(tbl["SW"].ToString());
			GameResData.resPS = int.Parse(tbl["PS"].ToString());
						
		}
	}
	
	//-------- 失敗 ----------
	public void GetTimerEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStockPlant : GetTimer EndFailure !!!! errCode = "+errCode );
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerStockPlant GetTimerRetryStart");
		
		MapCmn.UpDateGameMode_CommuWait();
		
		dbDownload.ShowErrorDialog( errCode, GetTimerRetryStart, null);
	}
	
	//-------- リトライ ----------
	public void GetTimerRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	//-------終了しているかチェック------------
	public bool IsGetTimerFinish()
	{
		return dbDownload.IsFinishSuccess();
	}
	//==================== タイマーの取得終了 =========================
	
	
	//========================== 終了コールStart ===========================
	public void SetComplete(int pos_x, int pos_y, int useBillingItemNum)
	{
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		// useBillingItemNum is sent as useGold, the amount of gold spent to finish the timer at
		// once.
		hashTable.Add("useGold", useBillingItemNum);

		string urlStr = defineURL.GANG_RESOURCE_STOCK_COMPLETE;
		
		dbDownload.DLStart( urlStr, hashTable,
		                   new DB_Download.DelFuncSuc(SetCompleteEndSuccess),
		                   new DB_Download.DelFuncFai(SetCompleteEndFailure));
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	//-------- 成功 ----------
	public void SetCompleteEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerStockPlant : SetComplete EndSuccess ****");
		
		
		if( hashTbl["returnData"] != null )
		{
			ArrayList array = (ArrayList)hashTbl["returnData"];
			
			Hashtable arrayItem = (Hashtable)array[0];
			
			int posX = int.Parse(arrayItem["posX"].ToString());
			int posY = int.Parse(arrayItem["posY"].ToString());
			
			// ゴールドバーを更新
			int goldBar = int.Parse(arrayItem["gold"].ToString());
						
			// The gold total is updated only when a local stock plant exists at the returned
			// position. Otherwise the whole reply is ignored.
			int stockPlantID = GameResData.GetStockPlantListID(posX, posY);
			
			if(stockPlantID != -1){
				// Setting the countdown to 0 marks the timer as finished on the client.
				GameResData.stockPlantData[stockPlantID].timerNow = 0;
				GameResData.SetBillingItem(goldBar);
			}
		}
	}
	
	//-------- 失敗 ----------
	public void SetCompleteEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStockPlant : SetComplete EndFailure !!!! errCode = "+errCode );
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerStockPlant SetCompleteRetryStart");
		
		MapCmn.UpDateGameMode_CommuWait();
		
		dbDownload.ShowErrorDialog( errCode, SetCompleteRetryStart, null);
	}
	
	//-------- リトライ ----------
	public void SetCompleteRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	//-------終了しているかチェック------------
	public bool IsSetCompleteFinish()
	{
		return dbDownload.IsFinishSuccess();
	}
	//========================== 終了コール終了 ===========================
	
	
	//========================== 座標移動コール================
	public void SetMovePos(
		int pos_x, int pos_y, 
		int move_x,int move_y, 
		int plantID, int flipType)
	{
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		hashTable.Add("moveX", move_x);
		hashTable.Add("moveY", move_y);
		// The plant ID is sent under the key assetID. flipType is passed through unchanged.
		hashTable.Add("assetID", plantID);
		hashTable.Add("flipType", flipType);
		
		string urlStr = defineURL.GANG_RESOURCE_STOCK_MOVE;
		
		dbDownload.DLStart( urlStr, hashTable,
		                   new DB_Download.DelFuncSuc(SetMovePosEndSuccess),
		                   new DB_Download.DelFuncFai(SetMovePosEndFailure));
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	//----------- 領土解放用---------
	public void SetMovePos(
		int pos_x, int pos_y, 
		int move_x,int move_y, 
		int plantID, int flipType, 
		int areaX_old,int areaY_old, string areaData_old,	//移動前
		int areaX_now,int areaY_now, string areaData_now)	//移動先
	{
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		hashTable.Add("moveX", move_x);
		hashTable.Add("moveY", move_y);
		hashTable.Add("assetID", plantID);
		hashTable.Add("flipType", flipType);
		hashTable.Add("areaX", areaX_now);
		hashTable.Add("areaY", areaY_now);
		hashTable.Add("areaData", areaData_now);
		// Both area coordinates are compared. For example, moving from area (1,2) to (1,3) adds
		// areaX2, areaY2 and areaData2 with the old values. A move within (1,2) sends only the
		// destination area.
		if(areaX_old != areaX_now || areaY_old != areaY_now)
		{
			hashTable.Add("areaX2", areaX_old);
			hashTable.Add("areaY2", areaY_old);
			hashTable.Add("areaData2", areaData_old);
		}
		
		string urlStr = defineURL.GANG_RESOURCE_STOCK_MOVE;
		
		// Both overloads share these success and failure handlers, so replies are handled the same
		// way.
		dbDownload.DLStart( urlStr, hashTable,
		                   new DB_Download.DelFuncSuc(SetMovePosEndSuccess),
		                   new DB_Download.DelFuncFai(SetMovePosEndFailure));
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	//-------- 成功 ----------
	public void SetMovePosEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerStockPlant : SetMovePos EndSuccess ****");

		//移動終了処理。
		mapAccessDB.UploadMovePlant_FinishSuccess();
		
		
		if( hashTbl["returnData"] != null )
		{
			ArrayList array = (ArrayList)hashTbl["returnData"];
			
			Hashtable arrayItem = (Hashtable)array[0];
			
			int posX = int.Parse(arrayItem["posX"].ToString());
			int posY = int.Parse(arrayItem["posY"].ToString());
			int mvX = int.Parse(arrayItem["moveX"].ToString());
			int mvY = int.Parse(arrayItem["moveY"].ToString());
			
			// Moves the local record from the old position to the new one, so later position
			// lookups find the plant at its new spot.
			GameResData.MovePosStockPlantData(posX,posY,mvX,mvY);
		}
	}
	
	//-------- 失敗 ----------
	public void SetMovePosEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStockPlant : SetMovePos EndFailure !!!! errCode = "+errCode );
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerStockPlant SetMovePosRetryStart");
		
		MapCmn.UpDateGameMode_CommuWait();
		
		dbDownload.ShowErrorDialog( errCode, SetMovePosRetryStart, null);
	}
	
	//-------- リトライ ----------
	public void SetMovePosRetryStart()
	{
		// RetryInit is used here, like the other move, complete, refresh and upgrade retries.
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	//-------終了しているかチェック------------
	public bool IsSetMovePosFinish()
	{
		return dbDownload.IsFinishSuccess();
	}
	//========================== 座標移動コール===================

}
