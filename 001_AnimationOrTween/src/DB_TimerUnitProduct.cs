/*
 * Sends the unit-production requests to the server (start, finish early, collect, fetch all, move
 * and remove) and applies each reply to the timer entries in GameResData.unitProductData. Every
 * request reuses one DB_Download: a start method stores the values its callbacks will need in
 * fields, calls DLStart with a success and a failure handler, then runs CountTimeout and DLMain as
 * coroutines. A success handler updates the local data, and a failure handler shows an error
 * dialog whose retry method reruns the same prepared download. Callers poll the matching
 * Is...Finish method to learn when a request has ended.
 */
using UnityEngine;
using System.Collections;

public class DB_TimerUnitProduct : MonoBehaviour
{
	/// <summary>
	/// Scene references set on the component; the callbacks use them to refresh the production
	/// display, report a collected unit, sell a removed building and confirm a move.
	/// </summary>
	public UnitProduct		unitProduct;
	public GameMain			gameMain;
	public MapPlant			mapPlant;
	public MapAccessDB		mapAccessDB;
	
	/// <summary>
	/// Set in Start and may stay null, so the mission check in GetTimerEndSuccess tests it first.
	/// </summary>
	MissionClearCounter		missionCC;	// ミッション達成カウンター
	
	/// <summary>
	/// The single download object shared by every request here; its retry methods rerun whatever
	/// DLStart prepared last.
	/// </summary>
	DB_Download				dbDownload = new DB_Download();

	/// <summary>
	/// Position of the building being removed, kept for DestroyTimerEndSuccess.
	/// </summary>
	int mapPosX;
	int mapPosY;
	
	/// <summary>
	/// Timer and unit chosen by SetTimer, read back by SetTimerEndSuccess once the server answers.
	/// </summary>
	int selTimerID;
	int selUnitID;

	/// <summary>
	/// Chosen by each start method; the failure handlers and GetTimerEndSuccess read it to decide
	/// whether to touch map state.
	/// </summary>
	bool mapFlag;		// 温泉マップにて


	void Start()
	{
		// ミッション達成カウンター
		missionCC = MissionClearCounter.GetInstance ();
	}

	/*-------------------------------------------------------------------------------------------------*/
	// ユニット作成タイマーSET
	public void SetTimer(int timerID , int unitID)
	{
		selTimerID = timerID;
		selUnitID = unitID;
		
		// Only the timer's grid position goes to the server; the server names the timer by
		// position, not by timerID.
		int posX_ = GameResData.unitProductData[timerID].posX;
		int posY_ = GameResData.unitProductData[timerID].posY;
		
		// POST送信の値を作る
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX" , posX_);
		hashTable.Add("posY" , posY_);
		hashTable.Add("unitID" , unitID);
		
		// アクセス関数呼び出し
		string url_str = defineURL.GANG_UNITPRODUCT_START;
		mapFlag = false;
		dbDownload.DLStart(url_str , hashTable , SetTimerEndSuccess , SetTimerEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	// 成功
	public void SetTimerEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerUnitProduct : SetTimer EndSuccess ****");

		// Local state changes only after the server accepts the start, so a failed request leaves
		// the timer and the resources as they were.
		SetTimerEntry(selTimerID ,selUnitID);
		// 購入コストを消費
		GameResData.AddCoin(-DB_UnitData.tbl[selUnitID].buyingCosts_1);
		// Costs 1 to 4 are charged here; buyingCosts_5 is not used. For example, buyingCosts_1 =
		// 300 calls AddCoin(-300).
		GameResData.AddResTG(-DB_UnitData.tbl[selUnitID].buyingCosts_2);
		GameResData.AddResSW(-DB_UnitData.tbl[selUnitID].buyingCosts_3);
		GameResData.AddResPS(-DB_UnitData.tbl[selUnitID].buyingCosts_4);

		// ビリングゴールド
		int useBillingItemNum = (int)MapDef.needWineNum;
		// The needWineNum value is cast to int; a result of zero or less charges no billing item.
		if(useBillingItemNum > 0) {
			GameResData.AddBillingItem(-useBillingItemNum);
		}
	}
	
	// 失敗
	public void SetTimerEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerUnitProduct : SetTimer EndFailure !!!! errCode = "+errCode);
		
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerUnitProduct SetTimerRetryStart");
		dbDownload.ShowErrorDialog(errCode , SetTimerRetryStart);
	}

	// ユニット作成タイマー登録
	public void SetTimerEntry(int timerID , int unitID)
	{
		GameResData.unitProductData[timerID].unitID = unitID;
		// Build time is scaled by 1000, and the countdown begins full: buildTime 60 gives timerMax
		// = timerNow = 60000, with cnd 1 marking the timer as running.
		GameResData.unitProductData[timerID].timerMax = DB_UnitData.tbl[unitID].buildTime * 1000;
		GameResData.unitProductData[timerID].timerNow = GameResData.unitProductData[timerID].timerMax;
		GameResData.unitProductData[timerID].cnd = 1;

		unitProduct.SetTimerMax(timerID , unitID);
		unitProduct.SetTimer(timerID);
	}
	
	// ユニット作成タイマーSETリトライ
	public void SetTimerRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	// ユニット作成タイマーSET完了チェック
	public bool IsSetTimerFinish()
	{
		return dbDownload.IsFinishSuccess();	// SUCCESS || FAILURE
	}
    /*-------------------------------------------------------------------------------------------------*/

	/*-------------------------------------------------------------------------------------------------*/
	// ユニット作成タイマーCOMPLETE
	public void SetComplete(int timerID , int useBillingItemNum , bool map_flag)
	{
		int posX_ = GameResData.unitProductData[timerID].posX;
		int posY_ = GameResData.unitProductData[timerID].posY;
		
		selTimerID = timerID;
		
		// POST送信の値を作る
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX" , posX_);
		hashTable.Add("posY" , posY_);
		hashTable.Add("useGold" , useBillingItemNum);
		
		// アクセス関数呼び出し
		string url_str = defineURL.GANG_UNITPRODUCT_COMPLETE;
		// A true map_flag makes the failure handler call MapCmn.UpDateGameMode_CommuWait before
		// showing the dialog.
		mapFlag = map_flag;
		dbDownload.DLStart(url_str , hashTable , SetCompleteEndSuccess , SetCompleteEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	// 成功
	public void SetCompleteEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerUnitProduct : SetComplete EndSuccess ****");

		if(hashTbl["returnData"] != null)
		{
			ArrayList array = null;
			array = (ArrayList)hashTbl["returnData"];
			Hashtable table = (Hashtable)array[0];

			int posX_ = int.Parse(table["posX"].ToString());
			int posY_ = int.Parse(table["posY"].ToString());
			int gold_ = int.Parse(table["gold"].ToString());

			// The timer is found again from the position in the reply rather than from selTimerID;
			// a position with no local entry (-1) leaves everything unchanged.
			int timerID = GameResData.GetUnitProductDataListID(posX_ , posY_);
			
			if(timerID != -1)
			{
				GameResData.unitProductData[timerID].timerNow = 0;
				// cnd 2 marks the production as finished; the countdown is set to zero.
				GameResData.unitProductData[timerID].cnd = 2;

				// The billing item count is replaced with the total the server returns, not
				// reduced by useGold.
				GameResData.SetBillingItem(gold_);
			}
		}
	}
	
	// 失敗
	public void SetCompleteEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerUnitProduct : SetComplete EndFailure !!!! errCode = "+errCode);

		if(mapFlag)
		{
			MapCmn.UpDateGameMode_CommuWait();
		}
		
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerUnitProduct SetCompleteRetryStart");
		dbDownload.ShowErrorDialog(errCode , SetCompleteRetryStart);
	}
	
	// ユニット作成タイマーCOMPLETEリトライ
	public void SetCompleteRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	// ユニット作成タイマーCOMPLETE完了チェック
	public bool IsSetCompleteFinish()
	{
		return dbDownload.IsFinishSuccess();	// SUCCESS || FAILURE
	}
	/*-------------------------------------------------------------------------------------------------*/
    
	/*-------------------------------------------------------------------------------------------------*/
	// ユニット作成タイマーGETTIME
	public void GetTimer(int timerID , bool map_flag)
	{
		int posX_ = GameResData.unitProductData[timerID].posX;
		int posY_ = GameResData.unitProductData[timerID].posY;
		
		selTimerID = timerID;
		
		// POST送信の値を作る
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX" , posX_);
		hashTable.Add("posY" , posY_);
		
		// アクセス関数呼び出し
		string url_str = defineURL.GANG_UNITPRODUCT_GETTIME;
		mapFlag = map_flag;

		dbDownload.DLStart(url_str , hashTable , GetTimerEndSuccess , GetTimerEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	// 成功
	public void GetTimerEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("***** DB_TimerUnitProduct : GetTimer EndSuccess");

		ArrayList array = null;
		array = (ArrayList)hashTbl["returnData"];
		Hashtable table = (Hashtable)array[0];
		
		int restTime_ = int.Parse(table["restTime"].ToString());
		int unitID_ = int.Parse(table["unitID"].ToString());
		int posX_ = int.Parse(table["posX"].ToString());
		int posY_ = int.Parse(table["posY"].ToString());

		// Only a reply with no remaining time changes local data; while time remains, the handler
		// changes nothing.
		if(restTime_ == 0)
		{
			int timerID = GameResData.GetUnitProductDataListID(posX_ , posY_);
			// restTime is 0 here, so timerNow becomes 0, and cnd 0 returns the building to idle
			// after the unit is collected.
			GameResData.unitProductData[timerID].timerNow = restTime_ * 1000;
			GameResData.unitProductData[timerID].cnd = 0;

			// ユニットをもっているリストに追加する
			int result = GameResData.AddBattleUnitData(unitID_);
			// A result of -1 from AddBattleUnitData is only logged; the timer has already been
			// reset.
			if(result == -1)
			{
				Debug.Log("!!!! Add unit failed");
			}
			else
			{
				Debug.Log("**** Add Unit Success");
			}
			
			// ミッション達成チェック---------->
			{
				if(missionCC != null)
				{
					missionCC.ClearCheck_AddUnit(unitID_);
					Debug.Log("4--------- missionCC.ClearCheck_AddUnit");
				}
			}
			// <---------------ミッション達成チェック

			if (mapFlag)
			{
				// Only for requests started with map_flag true; the reply's position is passed on
				// to the game screen.
				gameMain.TouchUnitProduct(posX_ , posY_);
			}
		}
	}
	
	// 失敗
	public void GetTimerEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerUnitProduct : GetTimer EndFailure !!!! errCode = "+errCode);
		
		if(mapFlag)
		{
			MapCmn.UpDateGameMode_CommuWait();
		}
		
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerUnitProduct GetTimerRetryStart");
		dbDownload.ShowErrorDialog(errCode , GetTimerRetryStart);
	}
	
	// ユニット作成タイマーGETTIMEリトライ
	public void GetTimerRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	// ユニット作成タイマーGETTIME完了チェック
	public bool IsGetTimerFinish()
	{
		return dbDownload.IsFinishSuccess();	// SUCCESS || FAILURE
	}
	/*-------------------------------------------------------------------------------------------------*/

	/*-------------------------------------------------------------------------------------------------*/
	// ユニット作成タイマー全取得
	public IEnumerator GetTimerAll()
	{
		// POST送信の値を作る
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		// No POST fields are sent; null is passed to DLStart as the table.
		hashTable = null;
		
		// アクセス関数呼び出し
		string url_str = defineURL.GANG_UNITPRODUCT_GETALL;
		
		dbDownload.DLStart(url_str , hashTable , GetTimerAllEndSuccess , GetTimerAllEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		// This is a coroutine, so a caller can yield on it until DLMain ends.
		yield return StartCoroutine(dbDownload.DLMain());
	}

	// 成功
	public void GetTimerAllEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("***** DB_TimerUnitProduct : GetTimerAll EndSuccess");

		if(hashTbl["returnData"] != null)
		{
			ArrayList array = null;
			array = (ArrayList)hashTbl["returnData"];

			// Each row is matched to a local timer by position, and rows with no local entry are
			// skipped. For example, restTime 90 with buildTime 120 gives timerNow 90000, timerMax
			// 120000 and cnd 1; restTime 0 gives cnd 2.
			foreach(Hashtable table in array)
			{
				int restTime_ = int.Parse(table["restTime"].ToString());
				int posX_ = int.Parse(table["posX"].ToString());
				int posY_ = int.Parse(table["posY"].ToString());
				int unitID_ = int.Parse(table["unitID"].ToString());

				int timerID = GameResData.GetUnitProductDataListID(posX_ , posY_);
				
				if(timerID != -1)
				{
					GameResData.unitProductData[timerID].posX = posX_;
					GameResData.unitProductData[timerID].posY = posY_;
					GameResData.unitProductData[timerID].unitID = unitID_;
					GameResData.unitProductData[timerID].timerNow = restTime_ * 1000;
					GameResData.unitProductData[timerID].timerMax = DB_UnitData.tbl[unitID_].buildTime * 1000;
					if(restTime_ > 0) {
						GameResData.unitProductData[timerID].cnd = 1;
					} else {
						GameResData.unitProductData[timerID].cnd = 2;
					}
				}
			}
		}
	}
	
	// 失敗
	public void GetTimerAllEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerUnitProduct : GetTimerAll EndFailure !!!! errCode = "+errCode);
		
		// Only these codes offer the retry dialog; any other code is logged and nothing more
		// happens.
		switch(errCode)
		{
		case 403:
		case 404:
		case 0:		// タイムアウト
		case 500:
		case 600:
			dbDownload.ShowErrorDialog(errCode , GetTimerAllRetryStart);
			break;
		}
	}
	
	// ユニット作成タイマー全取得リトライ
	public void GetTimerAllRetryStart()
	{
		// This retry calls Init, not RetryInit, as the other load-time downloads in this document
		// do.
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	// ユニット作成タイマー全取得完了チェック
	public bool IsGetTimerAllFinish()
	{
		return dbDownload.IsFinish();
	}
	/*-------------------------------------------------------------------------------------------------*/

	/*-------------------------------------------------------------------------------------------------*/
	// ユニット作成タイマー移動
	public void SetMovePos(int pos_x , int pos_y , int move_x , int move_y , int plantID , int flipType)
	{
		// POST送信の値を作る
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX" , pos_x);
		hashTable.Add("posY" , pos_y);
		hashTable.Add("moveX" , move_x);
		hashTable.Add("moveY" , move_y);
		hashTable.Add("assetID" , plantID);
		hashTable.Add("flipType" , flipType);
		
		// アクセス関数呼び出し
		string url_str = defineURL.GANG_UNITPRODUCT_MOVE;
		// Marks the request as a map action; the second overload does not set mapFlag.
		mapFlag = true;
		dbDownload.DLStart(url_str , hashTable , SetMovePosEndSuccess , SetMovePosEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public void SetMovePos(int pos_x , int pos_y , int move_x , int move_y , int plantID , int flipType
			     , int areaX_old , int areaY_old , string areaData_old , int areaX_now , int areaY_now , string areaData_now)
	{
		// POST送信の値を作る
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX" , pos_x);
		hashTable.Add("posY" , pos_y);
		hashTable.Add("moveX" , move_x);
		hashTable.Add("moveY" , move_y);
		hashTable.Add("assetID" , plantID);
		hashTable.Add("flipType" , flipType);

		hashTable.Add("areaX" , areaX_now);
		hashTable.Add("areaY" , areaY_now);
		hashTable.Add("areaData" , areaData_now);
		
		// The old area is sent only when the area changes. Old (1,2) and new (1,3) send both sets;
		// old and new (1,3) send only areaX, areaY and areaData.
		if(areaX_old != areaX_now || areaY_old != areaY_now)
		{
			hashTable.Add("areaX2" , areaX_old);
			hashTable.Add("areaY2" , areaY_old);
			hashTable.Add("areaData2" , areaData_old);
		}
		
		// アクセス関数呼び出し
		string url_str = defineURL.GANG_UNITPRODUCT_MOVE;
		dbDownload.DLStart(url_str , hashTable , SetMovePosEndSuccess , SetMovePosEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	// 成功
	public void SetMovePosEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerUnitProduct : SetMovePos EndSuccess ****");

		// The move is reported as accepted before the reply is read, so the map is notified even
		// when returnData is missing.
		mapAccessDB.UploadMovePlant_FinishSuccess();

		if(hashTbl["returnData"] != null)
		{
			ArrayList array = null;
			array = (ArrayList)hashTbl["returnData"];
			Hashtable table = (Hashtable)array[0];
			
			int posX_ = int.Parse(table["posX"].ToString());
			int posY_ = int.Parse(table["posY"].ToString());
			int moveX_ = int.Parse(table["moveX"].ToString());
			int moveY_ = int.Parse(table["moveY"].ToString());

			// Moves the timer entry from its old position to the new one using the coordinates the
			// server sends back.
			GameResData.MovePosUnitProductData(posX_ , posY_ , moveX_ , moveY_);
		}
	}
	
	// 失敗
	public void SetMovePosEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerUnitProduct : SetMovePos EndFailure !!!! errCode = "+errCode);
		
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerUnitProduct SetMovePosRetryStart");

		// This failure handler always calls UpDateGameMode_CommuWait, whatever mapFlag holds.
		MapCmn.UpDateGameMode_CommuWait();

		dbDownload.ShowErrorDialog(errCode , SetMovePosRetryStart);
	}
	
	// ユニット作成タイマー移動リトライ
	public void SetMovePosRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	// ユニット作成タイマー移動完了チェック
	public bool IsSetMovePosFinish()
	{
		return dbDownload.IsFinishSuccess() ;	// SUCCESS || FAILURE
	}
	/*-------------------------------------------------------------------------------------------------*/

	/*-------------------------------------------------------------------------------------------------*/
	// ユニット作成タイマー撤去
	public void DestroyTimer(int pos_x , int pos_y)
	{
		// POST送信の値を作る
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("posX" , pos_x);
		hashTable.Add("posY" , pos_y);
		
		// アクセス関数呼び出し
		string url_str = defineURL.GANG_UNITPRODUCT_DESTORY;
		
		mapPosX = pos_x;
		mapPosY = pos_y;
		mapFlag = true;
		
		dbDownload.DLStart(url_str , hashTable , DestroyTimerEndSuccess , DestroyTimerEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	// 成功
	public void DestroyTimerEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_TimerUnitProduct : DestroyTimerEndSuccess EndSuccess ****");

		// Uses the position saved in DestroyTimer to find the building and sell it; nothing local
		// changes until the server succeeds.
		int listID = GameResData.GetPlantListID(mapPosX , mapPosY);
		mapPlant.SellPlant(listID);
	}
	
	// 失敗
	public void DestroyTimerEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_TimerUnitProduct : DestroyTimerEndSuccess EndFailure !!!! errCode = "+errCode);

		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerUnitProduct DestroyTimerRetryStart");
		dbDownload.ShowErrorDialog(errCode , DestroyTimerRetryStart);
	}
	
	// ユニット作成タイマー撤去リトライ
	public void DestroyTimerRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	// ユニット作成タイマー撤去完了チェック
	public bool IsDestroyTimerFinish()
	{
		return dbDownload.IsFinishSuccess();	// SUCCESS || FAILURE
	}
	/*-------------------------------------------------------------------------------------------------*/
}
