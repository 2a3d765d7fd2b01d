/*
 * Sends the unit-evolution timer requests to the server and writes each reply into GameResData.
 * The requests cover finishing a timer early, reading one or all remaining times, starting an
 * evolution from two owned units, moving the building and deleting it. Each request builds a
 * Hashtable of parameters and passes it to DLStart with a success and a failure callback, then
 * starts the CountTimeout and DLMain coroutines on this component. All requests share one
 * dbDownload instance and the sel, mapPos and mapFlag fields, so each callback and each
 * Is...Finish poll reflects what the most recent start stored. Failure handlers show an error
 * dialog whose retry callback re-runs the request held in dbDownload.
 */
using UnityEngine;
using System.Collections;

public class DB_TimerUnitEvolution : MonoBehaviour
{
	/// <summary>
	/// One downloader serves every request below; starting a new request reuses it, and the
	/// Is...Finish methods all read its state.
	/// </summary>
	private DB_Download dbDownload = new DB_Download();
	
	public UnitEvo unitEvo;
	public GameMain gameMain;
	
	public MapPlant mapPlant;	//建物のデータセーブ/ロード用
	public MapAccessDB mapAccessDB;
	
	/// <summary>
	/// Fetched in Start; GetTimerEndSuccess skips the mission check while this is null.
	/// </summary>
	MissionClearCounter	missionCC;

	int mapPosX;
	int mapPosY;

	/// <summary>
	/// Index into GameResData.unitEvolutionData kept for the success callbacks of GetTimer and
	/// GetData, which read it instead of the reply's coordinates.
	/// </summary>
	int selTimerID;
	int selUnitID;
	int selUnitID2;
	int selCtrlID1;
	int selCtrlID2;
	int evolID;
	
	/// <summary>
	/// Read by the SetComplete and GetTimer failure handlers to decide whether the map's game mode
	/// is updated before the error dialog.
	/// </summary>
	bool mapFlag;
	
	// Use this for initialization
	void Start ()
	{
		missionCC	= MissionClearCounter.GetInstance();
	}

// TimerComplete【通信】
	public void SetComplete(int timerID, int useBillingItemNum, bool map_flag)
	{
		// The server identifies the timer by its building position, so the list index is turned
		// into map coordinates here.
		int tmpPosX = GameResData.unitEvolutionData[timerID].posX;
		int tmpPosY = GameResData.unitEvolutionData[timerID].posY;
		
		selTimerID = timerID;
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX", tmpPosX);
		hashTable.Add("posY", tmpPosY);
		// useGold carries the count of billing items spent to finish early.
		hashTable.Add("useGold", useBillingItemNum);
		string urlStr = defineURL.GANG_UNITEVOL_TIMER_COMPLETE;
		mapFlag = map_flag;
		dbDownload.DLStart(urlStr, hashTable, SetCompleteEndSuccess, SetCompleteEndFailure);
		StartCoroutine (dbDownload.CountTimeout ());
		StartCoroutine(dbDownload.DLMain());
	}
	/// <summary>
	/// Looks up the slot by the coordinates in the reply rather than by selTimerID; a reply whose
	/// position matches no slot (-1) changes nothing, not even the billing-item count.
	/// </summary>
	public void SetCompleteEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerUnitEvolution : SetComplete EndSuccess ****");
		
		if(hashTbl["returnData"] != null)
		{
			ArrayList returnData = (ArrayList)hashTbl["returnData"];
			Hashtable returnDataHashTable = (Hashtable)returnData[0];
			
			int posX = int.Parse(returnDataHashTable["posX"].ToString());	
			int posY = int.Parse(returnDataHashTable["posY"].ToString());	
			int gold = int.Parse(returnDataHashTable["gold"].ToString());
			
			int listID = GameResData.GetUnitEvolutionDataListID(posX, posY);	//対象の座標からリストの番号を取得
			if(listID != -1)
			{
				// Zero remaining time plus condition 2 marks the evolution as ready without
				// waiting for the countdown.
				GameResData.unitEvolutionData[listID].timerNow = 0;
				GameResData.unitEvolutionData[listID].cnd = 2;		//完成状態に変更
				
				// The reply's gold value is passed to SetBillingItem as the player's billing-item
				// count.
				GameResData.SetBillingItem(gold);
				
			}
		}
	}
	
	public void SetCompleteEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerUnitEvolution : SetComplete EndFailure !!!! errCode = " + errCode);
		// Only calls that were started with map_flag true update the map's game mode before the
		// dialog.
		if(mapFlag)
			MapCmn.UpDateGameMode_CommuWait();
		
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerUnitEvolution SetCompleteRetryStart");
		dbDownload.ShowErrorDialog(errCode, SetCompleteRetryStart);
	}

	/// <summary>
	/// RetryInit re-arms the download started in SetComplete; the timeout and download coroutines
	/// are started again exactly as in the first attempt.
	/// </summary>
	public void SetCompleteRetryStart(){
		dbDownload.RetryInit ();
		StartCoroutine (dbDownload.CountTimeout ());
		StartCoroutine(dbDownload.DLMain());
	}
	
	/// <summary>
	/// Reports success of whichever request last used dbDownload, not specifically SetComplete.
	/// </summary>
	public bool IsSetCompleteFinish()
	{
		return dbDownload.IsFinishSuccess();
	}

// TimerのGetTime【通信】
	public void GetTimer(int timerID, bool map_flag)
	{
		int tmpPosX = GameResData.unitEvolutionData[timerID].posX;
		int tmpPosY = GameResData.unitEvolutionData[timerID].posY;
		
		selTimerID = timerID;
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX", tmpPosX);
		hashTable.Add("posY", tmpPosY);
		string urlStr = defineURL.GANG_UNITEVOL_TIMER_GETTIME;
		mapFlag = map_flag;
		dbDownload.DLStart(urlStr, hashTable, GetTimerEndSuccess, GetTimerEndFailure);
		StartCoroutine (dbDownload.CountTimeout ());
		StartCoroutine(dbDownload.DLMain());
	}
	/// <summary>
	/// Indexes returnData[0] without a null check, unlike the SetComplete handler.
	/// </summary>
	public void GetTimerEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("***** DB_TimerUnitEvolution : GetTimer EndSuccess");
		
		ArrayList returnData = (ArrayList)hashTbl["returnData"];
		Hashtable returnDataHashTable = (Hashtable)returnData[0];
		
		int restTime = int.Parse(returnDataHashTable["restTime"].ToString());	

		// A remaining time of zero means the server has finished the evolution, so the new unit is
		// granted here.
		if(restTime == 0)
		{
			GameResData.unitEvolutionData[selTimerID].timerNow = restTime*1000;		//ミリ秒に合わせる
			GameResData.unitEvolutionData[selTimerID].cnd = 0;		//建設完了
			
			int unitID = GameResData.unitEvolutionData[selTimerID].evoUnitID;
			// Adds the evolved unit to the player's battle units, then reports it to the mission
			// counter.
			GameResData.AddBattleUnitData(unitID);	//ユニット増加（今回作ったユニットを）
			
			//ミッションクリアチェック（ユニット合成）
			if(missionCC != null)
			{
				missionCC.ClearCheck_EvolutionUnit(unitID);
			}
		}
		else
		{
			// Seconds from the server become milliseconds, for example a restTime of 45 stores
			// 45000.
			GameResData.unitEvolutionData[selTimerID].timerNow = restTime*1000;		//ミリ秒に合わせる
			Debug.Log("restTime = " + GameResData.unitEvolutionData[selTimerID].timerNow);
		}
	}
	
	public void GetTimerEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerUnitEvolution : GetTimer EndFailure !!!! errCode = " + errCode);
		if(mapFlag)
			MapCmn.UpDateGameMode_CommuWait();

		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerUnitEvolution GetTimerRetryStart");
		dbDownload.ShowErrorDialog(errCode, GetTimerRetryStart);
	}

	public void GetTimerRetryStart(){
		dbDownload.RetryInit ();
		StartCoroutine (dbDownload.CountTimeout ());
		StartCoroutine(dbDownload.DLMain());
	}
	/// <summary>
	/// Reads the same shared downloader state as the other Is...Finish methods.
	/// </summary>
	public bool IsGetTimerFinish()
	{
		return dbDownload.IsFinishSuccess();
	}

// TimerのGetTimeAll【通信】
	public IEnumerator GetTimerAll()
	{
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
    // The table is replaced by null, so the GetAll request is sent with no parameters.
    hashTable = null;
		string urlStr = defineURL.GANG_UNITEVOL_TIMER_GETALL;
		dbDownload.DLStart(urlStr, hashTable, GetTimerAllEndSuccess, GetTimerAllEndFailure);
		StartCoroutine (dbDownload.CountTimeout ());
		// Yielding on DLMain lets a caller wait inside its own coroutine until the download ends.
		yield return StartCoroutine(dbDownload.DLMain());
	}
	
	/// <summary>
	/// Refreshes every evolution slot the server lists; records whose coordinates match no local
	/// slot are skipped.
	/// </summary>
	public void GetTimerAllEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("***** DB_TimerUnitEvolution : GetTimerAll EndSuccess");
		
		if(hashTbl["returnData"] != null)
		{		
			ArrayList returnData = (ArrayList)hashTbl["returnData"];
			
			foreach(Hashtable returnDataHashTable in returnData)
			{
				int restTime = int.Parse(returnDataHashTable["restTime"].ToString());	//タイマーの残り時間（秒）
				int posX = int.Parse(returnDataHashTable["posX"].ToString());			//建築物配置位置Ｘ
				int posY = int.Parse(returnDataHashTable["posY"].ToString());			//建築物配置位置Ｙ
				int unitID = int.Parse(returnDataHashTable["unitID"].ToString());		//ユニットID
				int unitID1 = int.Parse(returnDataHashTable["baseID1"].ToString());		//ベースユニットID
				int unitID2 = int.Parse(returnDataHashTable["baseID2"].ToString());		//ベースユニットID
				
				int listID = GameResData.GetUnitEvolutionDataListID(posX, posY);	//対象の座標からリストの番号を取得
				if(listID != -1)
				{
					GameResData.unitEvolutionData[listID].posX		= posX;
					GameResData.unitEvolutionData[listID].posY		= posY;
					GameResData.unitEvolutionData[listID].unitID1		= unitID1;
					GameResData.unitEvolutionData[listID].unitID2		= unitID2;
					GameResData.unitEvolutionData[listID].evoUnitID	= unitID;
					GameResData.unitEvolutionData[listID].timerNow	= restTime*1000;		//ミリ秒に合わせる
					// The maximum comes from the evolved unit's evolveTime in the unit table,
					// while the current value comes from the server; for example evolveTime 600
					// and restTime 120 give timerMax 600000 and timerNow 120000.
					GameResData.unitEvolutionData[listID].timerMax	= DB_UnitData.tbl[unitID].evolveTime*1000;		//開発完了までのタイマー
					
					// Any remaining time above zero keeps the slot in progress (1); zero marks it
					// complete (2).
					if(restTime > 0)
					{
						GameResData.unitEvolutionData[listID].cnd		= 1;			//進化開発中に変更
					}
					else
					{
						GameResData.unitEvolutionData[listID].cnd		= 2;			//完成に変更
					}
					
				}
			}
			
		}
		
	}
	
	public void GetTimerAllEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerUnitEvolution : GetTimerAll EndFailure !!!! errCode = " + errCode);
		// Only error codes 403, 404, 0, 500 and 600 open a retry dialog; any other code is just
		// logged.
		switch(errCode)
		{
			case 403:
			case 404:
			case 0:
			case 500:
			case 600:
			dbDownload.ShowErrorDialog(errCode, GetTimerAllRetryStart);
			break;
		}
	}

	/// <summary>
	/// Calls Init rather than the RetryInit used by the other retry methods.
	/// </summary>
	public void GetTimerAllRetryStart(){
		dbDownload.Init ();
		StartCoroutine (dbDownload.CountTimeout ());
		StartCoroutine(dbDownload.DLMain());
	}
	/// <summary>
	/// Uses IsFinish rather than IsFinishSuccess.
	/// </summary>
	public bool IsGetTimerAllFinish()
	{
		return dbDownload.IsFinish();
	}
	
// 進化合成データ【通信】
	public void GetData(int timerID, int ctrlID1, int ctrlID2)
	{
		// Sends the two control IDs of the base units and the building position of the chosen
		// timer slot.
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("controlID1", ctrlID1);
		hashTable.Add("controlID2", ctrlID2);

		selTimerID = timerID;
		int tmpPosX = GameResData.unitEvolutionData[timerID].posX;			//建築物配置位置Ｘ
		int tmpPosY = GameResData.unitEvolutionData[timerID].posY;			//建築物配置位置Ｙ
		hashTable.Add("posX", tmpPosX);
		hashTable.Add("posY", tmpPosY);
		string urlStr = defineURL.GANG_UNITEVOL_PLAY;
		selCtrlID1 = ctrlID1;
		selCtrlID2 = ctrlID2;
		// Reset so GetEvolID returns -1 until the server reply arrives.
		evolID = -1;
		// The GetData failure handler never checks mapFlag, so this only clears a value left by an
		// earlier request.
		mapFlag = false;
		dbDownload.DLStart(urlStr, hashTable, GetDataEndSuccess, GetDataEndFailure);
		StartCoroutine (dbDownload.CountTimeout ());
		StartCoroutine(dbDownload.DLMain());
	}
	/// <summary>
	/// Stores the evolved unit ID from the reply, fills the timer slot, starts its countdown on
	/// unitEvo and then charges the coin cost.
	/// </summary>
	public void GetDataEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("***** DB_TimerUnitEvolution : GetData EndSuccess");
		
		ArrayList returnData = (ArrayList)hashTbl["returnData"];
		Hashtable returnDataHashTable = (Hashtable)returnData[0];
		
		evolID = int.Parse(returnDataHashTable["evolID"].ToString());
		
		// The base unit IDs are resolved from the control IDs saved in GetData, because the reply
		// carries only evolID.
		selUnitID = GameResData.battleUnitData[selCtrlID1].unitID;
		selUnitID2 = GameResData.battleUnitData[selCtrlID2].unitID;
		
		// Only the unit IDs are written under this guard; the timer fields below use selTimerID
		// unconditionally.
		if(selTimerID != -1)
		{
			GameResData.unitEvolutionData[selTimerID].unitID1 = GameResData.battleUnitData[selCtrlID1].unitID;
			GameResData.unitEvolutionData[selTimerID].unitID2 = GameResData.battleUnitData[selCtrlID2].unitID;
			GameResData.unitEvolutionData[selTimerID].evoUnitID = evolID;
		}
		// The full duration comes from the evolved unit's evolveTime in seconds, for example 300
		// becomes 300000 ms.
		GameResData.unitEvolutionData[selTimerID].timerMax = DB_UnitData.tbl[evolID].evolveTime * 1000;	//開発に必要なタイマーのセット
		// Starting timerNow at timerMax makes the countdown begin full.
		GameResData.unitEvolutionData[selTimerID].timerNow = GameResData.unitEvolutionData[selTimerID].timerMax;

		GameResData.unitEvolutionData[selTimerID].cnd = 1;	//生産中のセット
     
		// Called after the slot's fields are set, so SetTimer sees the new evolution data.
		unitEvo.SetTimer(selTimerID);
		
		//保持コインを減らす
		int[] tmpRarity = new int[]{DB_UnitData.tbl[selUnitID].rarity,DB_UnitData.tbl[selUnitID2].rarity};
		int tmpNeedCoin = DB_UniversalData.GetEvolutionNeedCoin( tmpRarity);
		GameResData.AddCoin( -tmpNeedCoin);
	}
	
	public void GetDataEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerUnitEvolution : GetData EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerUnitEvolution GetDataRetryStart");
		dbDownload.ShowErrorDialog(errCode, GetDataRetryStart);
	}

	public void GetDataRetryStart(){
		dbDownload.RetryInit ();
		StartCoroutine (dbDownload.CountTimeout ());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsGetDataFinish()
	{
		return dbDownload.IsFinishSuccess();
	}
	
	public int GetEvolID()
	{
		return evolID;
	}

	//TimerのMove
	public void SetMovePos(int pos_x, int pos_y, int move_x, int move_y, int plantID, int flipType)
	{
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		hashTable.Add("moveX", move_x);
		hashTable.Add("moveY", move_y);
		hashTable.Add("assetID", plantID);
		hashTable.Add("flipType", flipType);
		
		string urlStr = defineURL.GANG_UNITEVOL_TIMER_MOVE;
		// Marks the request as map-driven; the move failure handler updates the map's game mode
		// either way.
		mapFlag = true;
		dbDownload.DLStart(urlStr, hashTable, SetMovePosEndSuccess, SetMovePosEndFailure);
		StartCoroutine (dbDownload.CountTimeout ());
		StartCoroutine(dbDownload.DLMain());
	}
	
	/// <summary>
	/// Same move request, extended with the area data of the building's current area.
	/// </summary>
	public void SetMovePos(int pos_x, int pos_y, int move_x, int move_y, int plantID, int flipType, 
	                       	int areaX_old, int areaY_old, string areaData_old,
							int areaX_now, int areaY_now, string areaData_now)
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
		
		// The old area is sent as the second area only when the move crosses areas; for example
		// old (1,2) and new (1,3) add areaX2 1 and areaY2 2.
		if(areaX_old != areaX_now || areaY_old != areaY_now)
		{
			hashTable.Add("areaX2", areaX_old);
			hashTable.Add("areaY2", areaY_old);
			hashTable.Add("areaData2", areaData_old);
		}
		
		string urlStr = defineURL.GANG_UNITEVOL_TIMER_MOVE;
		dbDownload.DLStart(urlStr, hashTable, SetMovePosEndSuccess, SetMovePosEndFailure);
		StartCoroutine (dbDownload.CountTimeout ());
		StartCoroutine(dbDownload.DLMain());
	}
	
	/// <summary>
	/// Tells mapAccessDB the upload finished before reading the reply, then moves the local
	/// evolution record from the returned old position to the returned new one.
	/// </summary>
	public void SetMovePosEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerUnitEvolution : SetMovePos EndSuccess ****");
		mapAccessDB.UploadMovePlant_FinishSuccess ();

		if(hashTbl["returnData"] != null)
		{
			ArrayList returnData = (ArrayList)hashTbl["returnData"];
			Hashtable returnDataHashTable = (Hashtable)returnData[0];
			
			int posX = int.Parse(returnDataHashTable["posX"].ToString());	
			int posY = int.Parse(returnDataHashTable["posY"].ToString());	
			int moveX = int.Parse(returnDataHashTable["moveX"].ToString());	
			int moveY = int.Parse(returnDataHashTable["moveY"].ToString());	
			
			GameResData.MovePosUnitEvolutionData(posX, posY, moveX, moveY);
			
			
		}
	}
	
	/// <summary>
	/// Unlike the SetComplete and GetTimer handlers, this updates the map's game mode without
	/// checking mapFlag.
	/// </summary>
	public void SetMovePosEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerUnitEvolution : SetMovePos EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerUnitEvolution SetMovePosRetryStart");
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, SetMovePosRetryStart);
	}
	
	public void SetMovePosRetryStart(){
		dbDownload.RetryInit ();
		StartCoroutine (dbDownload.CountTimeout ());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsSetMovePosFinish()
	{
		return dbDownload.IsFinishSuccess();
	}

	//TimerのDestroy　建物の削除
	public void DestroyTimer(int pos_x, int pos_y)
	{
		// The position is also saved in mapPosX and mapPosY because the success callback needs it
		// and the reply is not read.
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX", pos_x);
		hashTable.Add("posY", pos_y);
		string urlStr = defineURL.GANG_UNITEVOL_TIMER_DESTORY;
		
		mapPosX = pos_x;
		mapPosY = pos_y;
		mapFlag = true;
		dbDownload.DLStart(urlStr, hashTable, DestroyTimerEndSuccess, DestroyTimerEndFailure);
		StartCoroutine (dbDownload.CountTimeout ());
		StartCoroutine(dbDownload.DLMain());
	}
	
	/// <summary>
	/// The building is removed from the town map only after the server has confirmed the deletion;
	/// the plant is found by the saved coordinates.
	/// </summary>
	public void DestroyTimerEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerUnitEvolution : DestroyTimerEndSuccess EndSuccess ****");

		int plantListID =  GameResData.GetPlantListID(mapPosX, mapPosY);
		mapPlant.SellPlant(plantListID);		//ＤＢの削除が終わったら街マップの建物消す処理開始
	}
	
	public void DestroyTimerEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerUnitEvolution : DestroyTimerEndSuccess EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerUnitEvolution DestroyTimerRetryStart");
		dbDownload.ShowErrorDialog(errCode, DestroyTimerRetryStart);
	}
	
	public void DestroyTimerRetryStart(){
		dbDownload.RetryInit ();
		StartCoroutine (dbDownload.CountTimeout ());
		StartCoroutine(dbDownload.DLMain());
	}
	
	/// <summary>
	/// True only when the most recent request on the shared downloader succeeded.
	/// </summary>
	public bool IsDestroyTimerFinish()
	{
		return dbDownload.IsFinishSuccess();
	}
	
}
