/*
 * Sends warehouse requests to the game server and copies each reply into the shared GameResData
 * state. Every operation follows one pattern: a public method fills a Hashtable of parameters,
 * hands it to the single dbDownload object with a success and a failure callback, and starts the
 * CountTimeout and DLMain coroutines on this MonoBehaviour. Success callbacks parse the reply's
 * tables, update storage entries found by grid position, and may notify gameMain, mapPlant,
 * attackBalloon or mapAccessDB. Failure callbacks pass a matching RetryStart method to
 * dbDownload.ShowErrorDialog, and the Is...Finish methods let callers poll the outcome.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// 倉庫タイマー
/// </summary>
public class DB_TimerStorage : MonoBehaviour
{
	//ツールチップからタイマーを起動するため
	public GameMain gameMain;
	//セカンドタイマーチェック
	public MapPlant mapPlant;
	public MapPlantList mapPlantList;
	public AttackBalloon attackBalloon;
	//倉庫の再起動復帰用に使用する。
	public MapAccessDB mapAccessDB;
	
	/// <summary>
	/// One downloader is shared by every request in this class, so all RetryStart and Is...Finish
	/// methods act on the same object, whichever operation last called DLStart on it.
	/// </summary>
	private DB_Download dbDownload = new DB_Download();

	
	/// <summary>
	/// ゲーム起動処理 建造タイマーを起動
	/// </summary>
	public void Entry(int pos_x, int pos_y, int asset_id, int area_x, int area_y, string areaDataStr)
	{
		Hashtable hashTable = new Hashtable();

		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		hashTable.Add("assetID", asset_id);
		hashTable.Add("areaX", area_x);
		hashTable.Add("areaY", area_y);
		hashTable.Add("areaData", areaDataStr);

		string urlStr = defineURL.GANG_WAREHOUSE_SET;
		// The two coroutines are started side by side and neither is awaited, so Entry returns at
		// once; the outcome arrives through the callbacks or IsEntryFinish.
		dbDownload.DLStart(urlStr, hashTable, EntryEndSuccess, EntryEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void EntryEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerStorage : Entry EndSuccess ****");
		
		// If returnData is absent, nothing is parsed and the construction is not touched, but
		// assetTouchTimer is still set to 5 at the end.
		if (hashTbl["returnData"] != null)
		{
			Hashtable retTbl = (Hashtable)hashTbl["returnData"];

			// Each value is read through ToString and int.Parse, so a missing key throws a
			// NullReferenceException and a non-integer string throws a FormatException; every
			// handler in this class parses this way.
			int posX = int.Parse(retTbl["posX"].ToString());
			int posY = int.Parse(retTbl["posY"].ToString());
			int id = GameResData.GetStorageDataListID(posX, posY);
			// GetStorageDataListID returns -1 when no storage entry matches the position; in that
			// case the limits and timer stay unchanged and only a log line is written.
			if (id != -1)
			{
				int resLimit_now		= int.Parse(retTbl["resLimit_now"].ToString());
				int resLimit_max		= int.Parse(retTbl["resLimit_max"].ToString());
				int surpriseRestTime	= int.Parse(retTbl["surpriseRestTime"].ToString());
				
				GameResData.resLimit_now	= resLimit_now;
				GameResData.resLimit_max	= resLimit_max;
				
				GameResData.storageData[id].cnd = 0;
				// The server's remaining time is multiplied by 1000 before storing, e.g. 30
				// becomes 30000; GetTimerAllEndSuccess stores timerNow and supAtkTimerNow on the
				// same scale.
				GameResData.storageData[id].supAtkTimerNow = surpriseRestTime * 1000;
			}
			else
			{
				Debug.Log("DB_TimerStorage : Entry StorageData Failed");
			}
			
			// Runs whenever returnData exists, even when the storage entry was not found above.
			gameMain.TouchConstruction(posX, posY, 48);
		}
		
		// Set on every successful reply, with or without returnData.
		MapDef.assetTouchTimer = 5;
	}
	
	public void EntryEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStorage : Entry EndFailure !!!! errCode = " + errCode);

        Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerStorage EntryRetryStart");
        MapCmn.UpDateGameMode_CommuWait();	// 通信中に戻す
		// EntryRetryStart is handed to the dialog as its callback, so a retry resends the pending
		// request instead of calling Entry again.
		dbDownload.ShowErrorDialog(errCode, EntryRetryStart);
	}
	
	public void EntryRetryStart()
	{
		// DLStart is not called again: the retry relies on the URL, parameters and callbacks
		// dbDownload still holds from the earlier DLStart.
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public bool IsEntryFinish()
	{
		// Reports the state of the shared dbDownload, not of the Entry request in particular.
		return dbDownload.IsFinishSuccess();
	}


	/// <summary>
	/// 一定時間毎の建造タイマーの更新
	/// </summary>
	public void SetTimer(int pos_x, int pos_y, int area_x, int area_y, string areaDataStr)
	{
		Hashtable hashTable = new Hashtable();
		
		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		hashTable.Add("areaX", area_x);
		hashTable.Add("areaY", area_y);
		hashTable.Add("areaData", areaDataStr);

		// Unlike Entry, no asset ID is sent with the upgrade request.
		string urlStr = defineURL.GANG_WAREHOUSE_UPGRADE;
		dbDownload.DLStart(urlStr, hashTable, SetTimerEndSuccess, SetTimerEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void SetTimerEndSuccess(Hashtable hashTbl)
	{
		if (hashTbl["returnData"] != null)
		{
			// Here returnData is a list of tables rather than a single table, and only its first
			// row is read.
			ArrayList retData = (ArrayList)hashTbl["returnData"];
			Hashtable tempTbl = (Hashtable)retData[0];

			int coin	= int.Parse(tempTbl["coin"].ToString());
			int resTG	= int.Parse(tempTbl["resTG"].ToString());
			int resSW	= int.Parse(tempTbl["resSW"].ToString());
			int resPS	= int.Parse(tempTbl["resPS"].ToString());
			int gold	= int.Parse(tempTbl["goldBar"].ToString());
			int posX	= int.Parse(tempTbl["posX"].ToString());
			// The server's posY is kept in posZ and used as the second grid coordinate in both
			// lookups below.
			int posZ	= int.Parse(tempTbl["posY"].ToString());

		    // 所持金額
		    GameResData.coin	= coin;
		    // 所持資源 Tグリーンソース
		    GameResData.resTG	= resTG;
		    // 所持資源 Sホワイトソース
		    GameResData.resSW	= resSW;
			// 所持資源 Pパープルソース
			GameResData.resPS	= resPS;
			// 使用したゴールドバーを更新
			GameResData.SetBillingItem (gold);

			// Both indexes are found from the same grid position and passed on to
			// mapPlant.UpgradeStorage exactly as returned.
			int plantListID   = GameResData.GetPlantListID(posX, posZ);			
			int storageDataID = GameResData.GetStorageDataListID(posX, posZ);
			mapPlant.UpgradeStorage(plantListID, storageDataID);		
		}		
	}
	
	public void SetTimerEndFailure(int errCode)
	 {
		Debug.Log("!!!! DB_TimerStorage : SetTimer EndFailure !!!! errCode = " + errCode);

        Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerStorage SetTimerRetryStart");
        MapCmn.UpDateGameMode_CommuWait();	// 通信中に戻す
		dbDownload.ShowErrorDialog(errCode, SetTimerRetryStart);
	}
	
	public void SetTimerRetryStart()
	{
		// Same retry pattern as EntryRetryStart: the pending request is reused without a new
		// DLStart.
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsSetTimerFinish()
	{
		return dbDownload.IsFinishSuccess();
	}


	/// <summary>
	/// ゲーム起動時 建造タイマー取得
	/// </summary>
	public void GetTimer(int pos_x, int pos_y, int area_x, int area_y, string areaDataStr)
	{
		Hashtable hashTable = new Hashtable();
		
		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		hashTable.Add("areaX", area_x);
		hashTable.Add("areaY", area_y);
		hashTable.Add("areaData", areaDataStr);

		// Shares the UPDATE URL with StartSurpriseAttack, but sends area data and uses its own
		// callbacks.
		string urlStr = defineURL.GANG_WAREHOUSE_UPDATE;
		dbDownload.DLStart(urlStr, hashTable, GetTimerEndSuccess, GetTimerEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void GetTimerEndSuccess(Hashtable hashTbl)
	{
		if (hashTbl["returnData"] != null)
		{
			// Resource limits come from returnData as a table; the storage row comes separately
			// from userData as a list.
			Hashtable retTbl = (Hashtable)hashTbl["returnData"];
			
			int resLimit_now		= int.Parse(retTbl["resLimit_now"].ToString());
			int resLimit_max		= int.Parse(retTbl["resLimit_max"].ToString());
			
			GameResData.resLimit_now	= resLimit_now;
			GameResData.resLimit_max	= resLimit_max;			
		}

		if (hashTbl["userData"] != null)
		{
			ArrayList retData = (ArrayList)hashTbl["userData"];
			// Only the first userData row is examined.
			Hashtable tempTbl = (Hashtable)retData[0];
			
			int pos_x				= int.Parse(tempTbl["posX"].ToString());
			int pos_y				= int.Parse(tempTbl["posY"].ToString());
			int restTime			= int.Parse(tempTbl["restTime"].ToString());
			
			// Only a restTime of exactly 0 triggers gameMain.TouchStorage; any other value leaves
			// the screen as it is.
			if (restTime == 0)
			{
				gameMain.TouchStorage(pos_x, pos_y);
			}
		}
	}
	
	public void GetTimerEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStorage : GetTimer EndFailure !!!! errCode = " + errCode);

        Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerStorage GetTimerRetryStart");
        MapCmn.UpDateGameMode_CommuWait();	// 通信中に戻す
		dbDownload.ShowErrorDialog(errCode, GetTimerRetryStart);
	}
	
	public void GetTimerRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsGetTimerFinish()
	{
		return dbDownload.IsFinishSuccess();
	}


	/// <summary>
    /// 不意打ちを受けた覚えがあります.... の画面で「はい」を選択
	/// </summary>
	public void StartSurpriseAttack(int pos_x, int pos_y)
	{
		Hashtable hashTable = new Hashtable();
		
		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		
		// Same URL as GetTimer, but only the grid position is sent.
		string urlStr = defineURL.GANG_WAREHOUSE_UPDATE;
		dbDownload.DLStart(urlStr, hashTable, StartSurpriseAttackEndSuccess, StartSurpriseAttackEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void StartSurpriseAttackEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerStorage : StartSurpriseAttackEndFailure EndSuccess ****");
		
		if (hashTbl["returnData"] != null)
		{
			Hashtable retTbl = (Hashtable)hashTbl["returnData"];
			
			int resLimit_now		= int.Parse(retTbl["resLimit_now"].ToString());
			int resLimit_max		= int.Parse(retTbl["resLimit_max"].ToString());
			
			GameResData.resLimit_now	= resLimit_now;
			GameResData.resLimit_max	= resLimit_max;
		}
		
		if (hashTbl["userData"] != null)
		{
		}
		
		if (hashTbl["battleInfo"] != null)
		{
			// A balloon is built only when the reply carries battleInfo; otherwise only the limits
			// are updated.
			Hashtable retTbl = (Hashtable)hashTbl["battleInfo"];
			
			int type 		= int.Parse(retTbl["type"].ToString());
			int posX 		= int.Parse(retTbl["posX"].ToString());
			int posY 		= int.Parse(retTbl["posY"].ToString());
			int enemyID 	= int.Parse(retTbl["enemyID"].ToString());
			int enemyLevel	= int.Parse(retTbl["enemyLevel"].ToString());
			
			string messageStr;
			// 表示する吹き出しの文字列を選択する言語設定とそれらの決定
			if (Define.language == (int)Language.JAPANESE) {

				messageStr = retTbl["Information_JP"].ToString();
			} else {

				messageStr = retTbl["Information_EN"].ToString();
			}
			
			// The balloon is first recorded in GameResData, and only when that returns an ID other
			// than -1 is it drawn through attackBalloon, with the integer grid position converted
			// to a Vector2.
			int retBalloonID = GameResData.AddAttackBalloonData(type, posX, posY, enemyID, enemyLevel, messageStr);
			if (retBalloonID != -1)
			{
				Vector2 bPos = new Vector2((float)posX, (float)posY);
				attackBalloon.AddBalloon(type, bPos, enemyID, enemyLevel, messageStr);
                Debug.Log("souko syugeki messageStr = " + messageStr);
			}
		}
	}
	
	public void StartSurpriseAttackEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStorage : StartSurpriseAttackEndFailure EndFailure !!!! errCode = " + errCode);

        Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerStorage StartSurpriseAttackRetryStart");
		// Unlike the other failure handlers, the game mode is not switched back to the
		// communicating state before this dialog.
		dbDownload.ShowErrorDialog(errCode, StartSurpriseAttackRetryStart);
	}
	
	public void StartSurpriseAttackRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsStartSurpriseAttackFinish()
	{
		return dbDownload.IsFinishSuccess();
	}


	/// <summary>
	/// 倉庫一括取得
	/// </summary>
	public IEnumerator GetTimerAll()
	{
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		// The table is replaced by null, so DLStart receives no parameters for this request.
		hashTable = null;
		string urlStr = defineURL.GANG_WAREHOUSE_GETALL;
		dbDownload.DLStart(urlStr, hashTable, GetTimerAllEndSuccess, GetTimerAllEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		// Only DLMain is yielded on: a caller running GetTimerAll as a coroutine resumes when
		// DLMain finishes, while CountTimeout keeps running on its own.
		yield return (StartCoroutine(dbDownload.DLMain()));
	}
	
	public void GetTimerAllEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("***** DB_TimerStorage : GetTimerAll EndSuccess");
		
		if (hashTbl["returnData"] != null)
		{
			Hashtable retTbl = (Hashtable)hashTbl["returnData"];

			int resLimit_now		= int.Parse(retTbl["resLimit_now"].ToString());
			int resLimit_max		= int.Parse(retTbl["resLimit_max"].ToString());
			
			GameResData.resLimit_now	= resLimit_now;
			GameResData.resLimit_max	= resLimit_max;
		}
		
		if (hashTbl["userData"] != null)
		{
			ArrayList retData = (ArrayList)hashTbl["userData"];

			// Each userData row describes one storage; a row whose position has no storage entry
			// is skipped entirely, including its surprise-attack data.
			for (int i = 0; i < retData.Count; i++)
			{
				Hashtable tempTbl = (Hashtable)retData[i];
				
				int pos_x				= int.Parse(tempTbl["posX"].ToString());
				int pos_y				= int.Parse(tempTbl["posY"].ToString());
				int restTime			= int.Parse(tempTbl["restTime"].ToString());
				int level				= int.Parse(tempTbl["level"].ToString());
				int isBuild				= int.Parse(tempTbl["isBuild"].ToString());
				int isSurpriseAttack	= int.Parse(tempTbl["isSurpriseAttack"].ToString());
				int surpriseRestTime	= int.Parse(tempTbl["surpriseRestTime"].ToString());
				int surpriseAtkEnemyID	= int.Parse(tempTbl["surpriseAttackEnemyID"].ToString());
				int surpriseAtkEnemyLv	= int.Parse(tempTbl["surpriseAttackEnemyLevel"].ToString());
				
				int id = GameResData.GetStorageDataListID(pos_x, pos_y);
				if (id != -1)
				{
					//☆倉庫データ追加：建造残り時間
					GameResData.storageData[id].timerNow = restTime * 1000;
					
					//☆倉庫データ追加：ユーザーのレベルの次のレベルのデータを取得(次にアップグレードする時間)
					if (level >= 10)
					{
						// The upgrade time is read for the next level, capped at 10: level 3 reads
						// level 4, level 9 reads level 10, and level 10 or higher also reads level
						// 10. The result is scaled by 1000 like the other timers.
						GameResData.storageData[id].timerMax = DB_AssetData.GetUpgradeData_UpgradeTime(48, 10) * 1000;
					}
					else
					{
						int nowLevel = level + 1;
						GameResData.storageData[id].timerMax = DB_AssetData.GetUpgradeData_UpgradeTime(48, nowLevel) * 1000;
					}
					
					//☆倉庫データ追加：レベル
					GameResData.storageData[id].level = level;
					
					//☆倉庫データ追加：不意打ち用
					GameResData.storageData[id].supAtkTimerNow	= surpriseRestTime * 1000;
					
					//☆倉庫データ追加：状態
					if (isBuild == 0)
					{
						// The order of checks matters: an unbuilt storage is CND_UNBUILD even when
						// restTime is 0; a built one with restTime 0 becomes CND_COMPLETE, and any
						// other built one CND_REST.
						GameResData.storageData[id].cnd = (int)StorageCondition.CND_UNBUILD;
					}
					else if (restTime == 0)
					{
						GameResData.storageData[id].cnd = (int)StorageCondition.CND_COMPLETE;
					}
					else
					{
						GameResData.storageData[id].cnd = (int)StorageCondition.CND_REST;
					}
					
					//☆”不意打ち”が起動していれば
					if (isSurpriseAttack == 1)
					{
						//吹き出しデータのIDを取得
						int balloonDataID = GameResData.GetAttackBalloonDataListID(pos_x, pos_y);
						//吹き出しデータが無ければ
						if (balloonDataID == -1)
						{
							//この段階では文字列が確定しないので空白
							int typeData 			= (int)BalloonType.BALLOON_TYPE_WAREHOUSE;
							// Enemy ID and level come from this row; when balloon data already
							// exists at the position nothing is added, so repeated calls do not
							// duplicate it.
							int enemyIDData			= surpriseAtkEnemyID;
							int enemyLVData			= surpriseAtkEnemyLv;
							string messageStrData	= string.Empty;
							
							// Only the data is recorded here; nothing is drawn through
							// attackBalloon, and the returned ID is not used.
							GameResData.AddAttackBalloonData(typeData, pos_x, pos_y, enemyIDData, enemyLVData, messageStrData);	
						}
					}
				}
			}
		}
		
		// Read outside both null checks, so every successful reply must carry this key or the
		// parse throws.
		DB_UniversalData.storageDefaultCapacity = int.Parse(hashTbl["wareHouseDefaultCapacity"].ToString());
	}
	
	public void GetTimerAllEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStorage : GetTimerAll EndFailure !!!! errCode = " + errCode);
		
		// ステータスごとにリトライ
		switch (errCode)
		{
			// 後でリトライ
			case 403:	// ロックがかかってる
			// Only codes 403, 404, 0, 500 and 600 open the retry dialog; any other code is logged
			// and nothing further happens. The game mode is not reset here either.
			case 404:	// ロックがかかってる
			case 0:		// キャンセルはありえないけど念のため
			case 500:	// サーバー側エラー
			case 600:	// 通信エラー
				dbDownload.ShowErrorDialog(errCode, GetTimerAllRetryStart);
				break;
		}
	}
	
	public void GetTimerAllRetryStart()
	{
		// Uses Init rather than the RetryInit that every other retry method calls.
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsGetTimerAllFinish()
	{
		// Queries IsFinish, where the other pollers query IsFinishSuccess.
		return dbDownload.IsFinish();
	}


	/// <summary>
	/// 建造完了
	/// </summary>
	public void SetComplete(int pos_x, int pos_y, int useBillingItemNum)
	{
		Hashtable hashTable = new Hashtable();
		
		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
        // The gold count to spend is sent under the key useGold.
        hashTable.Add("useGold", useBillingItemNum);

		string urlStr = defineURL.GANG_WAREHOUSE_COMPLETE;
		dbDownload.DLStart(urlStr, hashTable, SetCompleteEndSuccess, SetCompleteEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void SetCompleteEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerStorage : SetComplete EndSuccess ****");

		if (hashTbl["returnData"] != null)
		{
			ArrayList retData = (ArrayList)hashTbl["returnData"];
			Hashtable tempTbl = (Hashtable)retData[0];
			
			
			//☆倉庫データ取得：
			int pos_x				= int.Parse(tempTbl["posX"].ToString());
			int pos_y				= int.Parse(tempTbl["posY"].ToString());
			int gold				= int.Parse(tempTbl["gold"].ToString());
			
			int id = GameResData.GetStorageDataListID(pos_x, pos_y);
			// When the position has no storage entry, neither the timer nor the gold count is
			// updated.
			if (id != -1)
			{
				//☆倉庫データ追加：建造残り時間
				GameResData.storageData[id].timerNow = 0;

				//使用したゴールドバーの数を更新
				GameResData.SetBillingItem (gold);
			}
		}
	}
	
	public void SetCompleteEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStorage : SetComplete EndFailure !!!! errCode = " + errCode);
		
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerStorage SetCompleteRetryStart");
        MapCmn.UpDateGameMode_CommuWait();	// 通信中に戻す
		dbDownload.ShowErrorDialog(errCode, SetCompleteRetryStart);
	}
	
	public void SetCompleteRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsSetCompleteFinish()
	{
		return dbDownload.IsFinishSuccess();
	}


	/// <summary>
	/// 位置変更
	/// </summary>
	public void SetMovePos(int pos_x, int pos_y, int move_x, int move_y, int plantID, int flipType)
	{
		Hashtable hashTable = new Hashtable();
		
		hashTable.Clear();
		hashTable.Add("posX",		pos_x);
		hashTable.Add("posY",		pos_y);
		hashTable.Add("moveX",		move_x);
		hashTable.Add("moveY",		move_y);
		hashTable.Add("assetID",	plantID);
		hashTable.Add("flipType",	flipType);		
		
		string urlStr = defineURL.GANG_WAREHOUSE_MOVE;
		dbDownload.DLStart(urlStr, hashTable, SetMovePosEndSuccess, SetMovePosEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	// エリアデータの処理を含む場合
	public void SetMovePos(int pos_x, int pos_y, int move_x, int move_y, int plantID, int flipType,
						   int areaX_old, int areaY_old, string areaData_old, int areaX_now, int areaY_now, string areaData_now)
	{
		Hashtable hashTable = new Hashtable();
		
		hashTable.Clear();
		hashTable.Add("posX",		pos_x);
		hashTable.Add("posY",		pos_y);
		hashTable.Add("moveX",		move_x);
		hashTable.Add("moveY",		move_y);
		hashTable.Add("assetID",	plantID);
		hashTable.Add("flipType",	flipType);
		hashTable.Add("areaX",		areaX_now);
		hashTable.Add("areaY",		areaY_now);
		hashTable.Add("areaData",	areaData_now);

		// The old area fields are sent only when the area coordinates changed; when both match,
		// the server receives just the new area.
		if (areaX_old != areaX_now || areaY_old != areaY_now) {
			hashTable.Add("areaX2",		areaX_old);
			hashTable.Add("areaY2",		areaY_old);
			hashTable.Add("areaData2",	areaData_old);
		}

		
		string urlStr = defineURL.GANG_WAREHOUSE_MOVE;
		dbDownload.DLStart(urlStr, hashTable, SetMovePosEndSuccess, SetMovePosEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void SetMovePosEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerStorage : SetMovePos EndSuccess ****");

		//**********************************************************************************
		//相手ユーザーIDから訪問用植物情報変更のみに絞り込むDB関数の呼び出しを止める
		//===================================================================================
		mapAccessDB.UploadMovePlant_FinishSuccess ();

		// mapAccessDB was already notified above, so that call happens even when returnData is
		// missing.
		if (hashTbl["returnData"] != null)
		{
			ArrayList retData = (ArrayList)hashTbl["returnData"];
			Hashtable tempTbl = (Hashtable)retData[0];

			
			//☆倉庫データ取得：
			int pos_x				= int.Parse(tempTbl["posX"].ToString());
			int pos_y				= int.Parse(tempTbl["posY"].ToString());
			int move_x				= int.Parse(tempTbl["moveX"].ToString());
			int move_y				= int.Parse(tempTbl["moveY"].ToString());
			
			// The entry is moved using the from and to positions echoed in the reply, not the
			// values that were sent.
			GameResData.MovePosStorageData(pos_x, pos_y, move_x, move_y);
		}
	}
	
	public void SetMovePosEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStorage : SetMovePos EndFailure !!!! errCode = " + errCode);

        Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerStorage SetMovePosRetryStart");
        MapCmn.UpDateGameMode_CommuWait();	// 通信中に戻す
		dbDownload.ShowErrorDialog(errCode, SetMovePosRetryStart);
	}
	
	public void SetMovePosRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsSetMovePosFinish()
	{
		return dbDownload.IsFinishSuccess();
	}


	/// <summary>
	/// 倉庫破壊
	/// </summary>
	public void DestroyTimer(int pos_x, int pos_y, int area_x, int area_y, string areaDataStr)
	{
		Hashtable hashTable = new Hashtable();
		
		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		hashTable.Add("areaX", area_x);
		hashTable.Add("areaY", area_y);
		hashTable.Add("areaData", areaDataStr);

		string urlStr = defineURL.GANG_WAREHOUSE_DESTROY;
		dbDownload.DLStart(urlStr, hashTable, DestroyTimerEndSuccess, DestroyTimerEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void DestroyTimerEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerStorage : DestroyTimerEndSuccess EndSuccess ****");

		if (hashTbl["returnData"] != null)
		{
			ArrayList retData = (ArrayList)hashTbl["returnData"];
			Hashtable tempTbl = (Hashtable)retData[0];
			
			
			int coin = int.Parse(tempTbl["coin"].ToString());
			int pos_x				= int.Parse(tempTbl["posX"].ToString());
			int pos_y				= int.Parse(tempTbl["posY"].ToString());			
			GameResData.coin = coin;
			
			// mapAccessDB learns of the removal only when returnData exists, and receives the
			// position echoed by the server.
			mapAccessDB.UploadSellPlant_FinishSuccess ( pos_x, pos_y );
		}

		// Here the limits come from a separate capacity table rather than from returnData as in
		// the other handlers.
		if (hashTbl["capacity"] != null)
		{
			Hashtable retTbl = (Hashtable)hashTbl["capacity"];
			
			int resLimit_now		= int.Parse(retTbl["resLimit_now"].ToString());
			int resLimit_max		= int.Parse(retTbl["resLimit_max"].ToString());
			
			GameResData.resLimit_now	= resLimit_now;
			GameResData.resLimit_max	= resLimit_max;

			Debug.Log
			(
				"DestroyTimerEndSuccess"
				+ " : GameResData.resLimit_now = " + GameResData.resLimit_now
				+ " GameResData.resLimit_max = " + GameResData.resLimit_max
			);
		}
	}
	
	public void DestroyTimerEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerStorage : DestroyTimerEndSuccess EndFailure !!!! errCode = " + errCode);

        Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerStorage DestroyTimerRetryStart");
        MapCmn.UpDateGameMode_CommuWait();	// 通信中に戻す
		// As elsewhere, the dialog is given the matching retry method, which reuses the pending
		// destroy request held by dbDownload.
		dbDownload.ShowErrorDialog(errCode, DestroyTimerRetryStart);
	}
	
	public void DestroyTimerRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsDestroyTimerFinish()
	{
		return dbDownload.IsFinishSuccess();
	}
}
