/*
 * Sends each server request about a placed asset at a map position through the same three steps. A
 * public starter packs the parameters into a Hashtable and passes it, with a defineURL endpoint
 * and a success/failure callback pair, to the one shared dbDownload. It then starts that object's
 * CountTimeout and DLMain coroutines. Success callbacks read the first Hashtable of the reply's
 * returnData list, write the values into GameResData and pass positions on to gameMain,
 * mapAccessDB or mapPlant. Failure callbacks mostly call MapCmn.UpDateGameMode_CommuWait and show
 * an error dialog whose retry restarts the download. Every request and every Is...Finish query
 * goes through dbDownload, so each query reads the state of the most recently started request.
 */
using UnityEngine;
using System.Collections;

public class DB_TimerAssetCollect : MonoBehaviour {

	/// <summary>
	/// Used only by SetUpgradeTimerEndSuccess to call UpgradePlant; it must be assigned from
	/// outside, for example in the Unity Inspector, or that callback throws.
	/// </summary>
	public	MapPlant		mapPlant;
	/// <summary>
	/// Receives the finish notifications for complete, move, destroy and sell replies.
	/// </summary>
	public	MapAccessDB		mapAccessDB;
	private int				mapPosX;
	private int				mapPosY;
	
	/// <summary>
	/// Receives the positions and values from start, collect and upgrade-timer replies.
	/// </summary>
	public	GameMain	gameMain;
	
	/// <summary>
	/// One downloader created with the component and reused by every request below, so its state is
	/// shared by all of them.
	/// </summary>
	private DB_Download dbDownload = new DB_Download();


	//---------------------------------------
	public void SetTimer(int pos_x, int pos_y, int asset_id, int area_x, int area_y, string areaDataStr) {
		
		// Keys are the parameter names handed to DLStart for the request; values are boxed ints or
		// strings.
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable["posX"]		= pos_x;
		hashTable["posY"]		= pos_y;
		hashTable["assetID"]	= asset_id;
		hashTable["areaX"]		= area_x;
		hashTable["areaY"]		= area_y;
		hashTable["areaData"]	= areaDataStr;
		
		string urlStr = defineURL.GANG_ASSETCOLLECT_START;
		
		// Binds the reply handlers; dbDownload calls the success one with the reply Hashtable or
		// the failure one with an int error code.
		dbDownload.DLStart( urlStr, hashTable, SetTimerEndSuccess, SetTimerEndFailure);
		
		// CountTimeout and DLMain run as two separate coroutines on this MonoBehaviour, so
		// deactivating or destroying its GameObject stops both.
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void SetTimerEndSuccess(Hashtable hashTbl) {
		Debug.Log ("**** DB_TimerAssetCollect : SetTimer EndSuccess ****");
		if(hashTbl["returnData"] != null) {
			ArrayList arrData = (ArrayList)hashTbl["returnData"];
			// Only the first element of returnData is read; an empty list throws here before any
			// state changes.
			Hashtable dataHashTbl = (Hashtable)arrData[0];
			// Each field is read through ToString, so a missing key gives null and throws, and a
			// non-numeric value makes int.Parse throw FormatException.
			int returnPosX		= int.Parse(dataHashTbl["posX"].ToString());
			int returnPosY		= int.Parse(dataHashTbl["posY"].ToString());
			int returnAssetID	= int.Parse(dataHashTbl["assetID"].ToString());
			int timerRest		= int.Parse(dataHashTbl["restTime"].ToString());
			int population		= int.Parse(dataHashTbl["population"].ToString());
			int population_trg	= int.Parse(dataHashTbl["population_trg"].ToString());

			// Only a zero restTime acts on the reply; for example, restTime 30 leaves gameMain and
			// the population values untouched.
			if(timerRest == 0) {
				gameMain.TouchConstruction(returnPosX, returnPosY, returnAssetID);
				GameResData.population		= population;
				GameResData.population_trg	= population_trg;
			}
		}
	}
	
	public void SetTimerEndFailure(int errCode) {
		Debug.Log ("!!!! DB_TimerAssetCollect : SetTimer EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerAssetCollect SetTimerRetryStart");
		// Sets the mode before the dialog appears so the game stays in that mode while the user
		// decides to retry.
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, SetTimerRetryStart, null);
	}
	
	/// <summary>
	/// RetryInit resets dbDownload for another attempt, and both coroutines are then started again,
	/// just as the starter does.
	/// </summary>
	public void SetTimerRetryStart() {
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	/// <summary>
	/// Identical to the other IsFinishSuccess-based queries, so it reflects whichever request last
	/// used dbDownload.
	/// </summary>
	public bool IsSetTimerFinish() {
		return dbDownload.IsFinishSuccess();
	}
	//---------------------------------------
	public void SetComplete(int pos_x, int pos_y, int useBillingItemNum) {
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable["posX"]		= pos_x;
		hashTable["posY"]		= pos_y;
		// The billing-item count travels under the key useGold.
		hashTable["useGold"]	= useBillingItemNum;
		
		string urlStr = defineURL.GANG_ASSETCOLLECT_COMPLETE;
		
		dbDownload.DLStart( urlStr, hashTable, SetCompleteEndSuccess, SetCompleteEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void SetCompleteEndSuccess(Hashtable hashTbl) {
		Debug.Log ("**** DB_TimerAssetCollect : SetComplete EndSuccess ****");
		if(hashTbl["returnData"] != null) {
			ArrayList arrData = (ArrayList)hashTbl["returnData"];
			Hashtable dataHashTbl = (Hashtable)arrData[0];
			int returnPosX		= int.Parse(dataHashTbl["posX"].ToString());
			int returnPosY		= int.Parse(dataHashTbl["posY"].ToString());
			int gold			= int.Parse(dataHashTbl["gold"].ToString());
			// A result of -1 means no plant is listed at that position; the completion notice and
			// the billing update are then both skipped.
			int plantID			= GameResData.GetPlantListID(returnPosX, returnPosY);
			if(plantID != -1) {
				mapAccessDB.UploadAssetCollectTimerComplete_FinishSuccess(plantID);
				// The server's gold value replaces the local billing-item count; it is not added
				// to it.
				GameResData.SetBillingItem(gold);
			}
		}
	}
	
	public void SetCompleteEndFailure(int errCode) {
		Debug.Log ("!!!! DB_TimerAssetCollect : SetComplete EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerAssetCollect SetCompleteRetryStart");
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, SetCompleteRetryStart, null);
	}
	
	public void SetCompleteRetryStart() {
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsSetCompleteFinish() {
		return dbDownload.IsFinishSuccess();
	}
	
	
	
	//---------------------------------------
	public void GetTimer(int pos_x, int pos_y) {
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable["posX"]		= pos_x;
		hashTable["posY"]		= pos_y;

		string urlStr = defineURL.GANG_ASSETCOLLECT_GETTIME;
		
		dbDownload.DLStart( urlStr, hashTable, GetTimerEndSuccess, GetTimerEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void GetTimerEndSuccess(Hashtable hashTbl) {
		Debug.Log ("**** DB_TimerAssetCollect : GetTimer EndSuccess");
		// These zero defaults mean TouchHousingAndBusiness still runs, with position (0, 0) and 0
		// coins, when the reply has no returnData.
		int getCoin = 0;
		int returnPosX = 0;
		int returnPosY = 0;
		if(hashTbl["returnData"] != null) {
			ArrayList arrData = (ArrayList)hashTbl["returnData"];
			Hashtable dataHashTbl = (Hashtable)arrData[0];
			getCoin = int.Parse(dataHashTbl["addCoin"].ToString());
			int add_exp	= int.Parse(dataHashTbl["addExp"].ToString());
			int rest_coin = int.Parse(dataHashTbl["coin"].ToString());
			returnPosX	= int.Parse(dataHashTbl["posX"].ToString());
			returnPosY	= int.Parse(dataHashTbl["posY"].ToString());
			// Experience is added as a delta, while coin is overwritten with the server's running
			// total.
			GameResData.AddXp(add_exp);
			GameResData.coin = rest_coin;
		}
		if(hashTbl["bonusData"] != null) {
			// bonusData is a single Hashtable rather than a list, and its values are parsed as
			// floats.
			Hashtable bonusData = (Hashtable)hashTbl["bonusData"];
			DB_UniversalData.postBonusGetCoin = float.Parse(bonusData["coin"].ToString());
			DB_UniversalData.postBonusGetXp   = float.Parse(bonusData["exp"].ToString());
		}

		// Runs whether or not returnData was present.
		gameMain.TouchHousingAndBusiness(returnPosX, returnPosY, getCoin);
	}
	
	public void GetTimerEndFailure(int errCode) {
		Debug.Log ("!!!! DB_TimerAssetCollect : GetTimer EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerAssetCollect GetTimerRetryStart");
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, GetTimerRetryStart, null);
	}
	
	public void GetTimerRetryStart() {
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsGetTimerFinish() {
		return dbDownload.IsFinishSuccess();
	}
	//---------------------------------------
	public void GetUpgradeTimer(int pos_x, int pos_y, int area_x, int area_y, string areaDataStr) {
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable["posX"]		= pos_x;
		hashTable["posY"]		= pos_y;
		hashTable["areaX"]		= area_x;
		hashTable["areaY"]		= area_y;
		hashTable["areaData"]	= areaDataStr;

		// Uses the same endpoint as GetTimer but also sends the area size and data; the reply is
		// handled by GetUpgradeTimerEndSuccess instead.
		string urlStr = defineURL.GANG_ASSETCOLLECT_GETTIME;
		
		dbDownload.DLStart( urlStr, hashTable, GetUpgradeTimerEndSuccess, GetUpgradeTimerEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void GetUpgradeTimerEndSuccess(Hashtable hashTbl) {
		Debug.Log ("**** DB_TimerAssetCollect : GetUpgradeTimer EndSuccess");
		if(hashTbl["returnData"] != null) {
			ArrayList arrData = (ArrayList)hashTbl["returnData"];
			Hashtable dataHashTbl = (Hashtable)arrData[0];
			int returnPosX		= int.Parse(dataHashTbl["posX"].ToString());
			int returnPosY		= int.Parse(dataHashTbl["posY"].ToString());
			// Only the returned position is used; gameMain takes over from there.
			gameMain.TouchUpgradeAsset(returnPosX, returnPosY);
		}
	}
	
	public void GetUpgradeTimerEndFailure(int errCode) {
		Debug.Log ("!!!! DB_TimerAssetCollect : GetUpgradeTimer EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerAssetCollect GetUpgradeTimerRetryStart");
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, GetUpgradeTimerRetryStart, null);
	}
	
	public void GetUpgradeTimerRetryStart() {
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsGetUpgradeTimerFinish() {
		return dbDownload.IsFinishSuccess();
	}
	//---------------------------------------
	public IEnumerator GetTimerAll() {

		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable = null;
		
		string urlStr = defineURL.GANG_ASSETCOLLECT_GETALL;
		
		dbDownload.DLStart( urlStr, hashTable, GetTimerAllEndSuccess, GetTimerAllEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}
	
	/// <summary>
	/// Applies every entry of returnData to the GameResData plant at its position and then stores
	/// any bonus values.
	/// </summary>
	public void GetTimerAllEndSuccess(Hashtable hashTbl) {
		Debug.Log ("***** DB_TimerAssetCollect : GetTimerAll EndSuccess");
		Debug.Log (" hashTbl.Count = " + hashTbl.Count);
		if(hashTbl["returnData"] != null) {
			ArrayList arrData = (ArrayList)hashTbl["returnData"];
			
			// Each list element is cast to Hashtable; an element of another type throws
			// InvalidCastException.
			foreach(Hashtable tmpHashTbl in arrData) {
				int pos_x			= int.Parse(tmpHashTbl["posX"].ToString());
				int pos_y			= int.Parse(tmpHashTbl["posY"].ToString());
				int rest_time		= int.Parse(tmpHashTbl["restTime"].ToString());
				int level			= int.Parse(tmpHashTbl["level"].ToString());
				int isUpgrade		= int.Parse(tmpHashTbl["isUpgrade"].ToString());
				int upgradeRestTime	= int.Parse(tmpHashTbl["upgradeRestTime"].ToString());
				
				int plantID = GameResData.GetPlantListID(pos_x, pos_y);
				if(plantID != -1) {
					// The level is copied for every plant that was found, before either timer
					// branch runs.
					GameResData.plantData[plantID].level = level;
					// The upgrade flag picks which timer is used. With isUpgrade 0, cnd is 4 when
					// rest_time is 0 and 3 otherwise. With any other value, cnd is 6 or 5
					// depending on upgradeRestTime. For example, isUpgrade 1 and upgradeRestTime
					// 120 give cnd 5 and timerNow 120000.
					if(isUpgrade == 0) {
						if(rest_time == 0) {
							GameResData.plantData[plantID].cnd = 4;
						}
						else {
							GameResData.plantData[plantID].cnd = 3;
						}
						// The server value is scaled by 1000, so restTime 90 becomes timerNow
						// 90000.
						GameResData.plantData[plantID].timerNow		= rest_time * 1000;
					}
					else {
						if(upgradeRestTime == 0) {
							GameResData.plantData[plantID].cnd = 6;
						}
						else {
							GameResData.plantData[plantID].cnd = 5;
						}
						GameResData.plantData[plantID].timerNow		= upgradeRestTime * 1000;
					}
				}
				else {
					// An unknown position is logged and skipped, and the loop goes on with the
					// next entry.
					Debug.Log("!!!! GetTimerAllEndSuccess : timer not found posX = " + pos_x + " posY = " + pos_y);
				}
			}
		}
		if(hashTbl["bonusData"] != null) {
			Hashtable bonusData = (Hashtable)hashTbl["bonusData"];
			DB_UniversalData.postBonusGetCoin = float.Parse(bonusData["coin"].ToString());
			DB_UniversalData.postBonusGetXp   = float.Parse(bonusData["exp"].ToString());
		}

	}
	
	public void GetTimerAllEndFailure(int errCode) {
		Debug.Log ("!!!! DB_TimerAssetCollect : GetTimerAll EndFailure !!!! errCode = " + errCode);
		// Only codes 403, 404, 0, 500 and 600 show the retry dialog; any other code is only
		// logged, and the game mode is not changed here.
		switch(errCode)
		{
		case 403: case 404: case 0: case 500: case 600:
			dbDownload.ShowErrorDialog(errCode, GetTimerAllRetryStart, null);
			break;
		}
	}
	
	public void GetTimerAllRetryStart() {
		// Uses Init where the other retries use RetryInit.
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsGetTimerAllFinish() {
		// Uses IsFinish, where the other queries use IsFinishSuccess.
		return dbDownload.IsFinish();
	}
	//---------------------------------------
	//	@param	plantID		plant id(PlantData.cs index)
	public void SetMovePos(int pos_x, int pos_y, int move_x, int move_y, int plantID, int flipType) {
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable["posX"]		= pos_x;
		hashTable["posY"]		= pos_y;
		hashTable["moveX"]		= move_x;
		hashTable["moveY"]		= move_y;
		// The plant list index is sent under the key assetID.
		hashTable["assetID"]	= plantID;
		hashTable["flipType"]	= flipType;

		string urlStr = defineURL.GANG_ASSETCOLLECT_MOVE;
		
		dbDownload.DLStart( urlStr, hashTable, SetMovePosEndSuccess, SetMovePosEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	//---------------------------------------
	//	@param	plantID		plant id(PlantData.cs index)
	//	@param	areaX_old	(x) area size
	//	@param	areaY_old	(y) area size
	//	@param	areaData_old	area data of string
	//	@param	areaX_now		(x) area size
	//	@param	areaY_now		(y) area size
	//	@param	areaData_now	area data of string
	public void SetMovePos(int pos_x, int pos_y,
							int move_x, int move_y, int plantID, int flipType,
							int areaX_old, int areaY_old, string areaData_old,
							int areaX_now, int areaY_now, string areaData_now) {
		
		// Unlike the first overload, this one also sends the current area size and data, and the
		// old area when its size changed.
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable["posX"]		= pos_x;
		hashTable["posY"]		= pos_y;
		hashTable["moveX"]		= move_x;
		hashTable["moveY"]		= move_y;
		hashTable["assetID"]	= plantID;
		hashTable["flipType"]	= flipType;

		hashTable["areaX"]		= areaX_now;
		hashTable["areaY"]		= areaY_now;
		hashTable["areaData"]	= areaData_now;
		// Only the sizes are compared. Going from 2x2 to 3x2 adds areaX2 2, areaY2 2 and the old
		// data; a 2x2 to 2x2 move with different data sends no old area.
		if(areaX_old != areaX_now || areaY_old != areaY_now) {
			hashTable["areaX2"]		= areaX_old;
			hashTable["areaY2"]		= areaY_old;
			hashTable["areaData2"]	= areaData_old;
		}
		string urlStr = defineURL.GANG_ASSETCOLLECT_MOVE;
		
		dbDownload.DLStart( urlStr, hashTable, SetMovePosEndSuccess, SetMovePosEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void SetMovePosEndSuccess(Hashtable hashTbl) {
		Debug.Log ("**** DB_TimerAssetCollect : SetMovePos EndSuccess ****");
		// The reply's content is not read; any success is enough to report the move as finished.
		mapAccessDB.UploadMovePlant_FinishSuccess();
	}
	
	public void SetMovePosEndFailure(int errCode) {
		Debug.Log ("!!!! DB_TimerAssetCollect : SetMovePos EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerAssetCollect SetMovePosRetryStart");
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, SetMovePosRetryStart, null);
	}
	
	public void SetMovePosRetryStart() {
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsSetMovePosFinish() {
		return dbDownload.IsFinishSuccess();
	}
	//---------------------------------------
	//	@param	area_x		area size
	//	@param	area_y		area size
	//	@param	areaDataStr	area data of string
	public void DestroyTimer(int pos_x, int pos_y, int area_x, int area_y, string areaDataStr) {
		
		// Sends the position and the area left behind once the asset is removed.
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable["posX"]		= pos_x;
		hashTable["posY"]		= pos_y;
		hashTable["areaX"]		= area_x;
		hashTable["areaY"]		= area_y;
		hashTable["areaData"]	= areaDataStr;
		
		string urlStr = defineURL.GANG_ASSETCOLLECT_DESTORY;
		
		dbDownload.DLStart( urlStr, hashTable, DestroyTimerEndSuccess, DestroyTimerEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void DestroyTimerEndSuccess(Hashtable hashTbl) {
		Debug.Log ("**** DB_TimerAssetCollect : DestroyTimerEndSuccess EndSuccess ****");
		// Stay 0 when returnData is absent, in which case nothing is updated or reported.
		int returnPosX = 0, returnPosY = 0;
		if(hashTbl["returnData"] != null) {
			ArrayList arrData = (ArrayList)hashTbl["returnData"];
			Hashtable dataHashTbl = (Hashtable)arrData[0];
			int coin			= int.Parse(dataHashTbl["coin"].ToString());
			int population		= int.Parse(dataHashTbl["population"].ToString());
			returnPosX			= int.Parse(dataHashTbl["posX"].ToString());
			returnPosY			= int.Parse(dataHashTbl["posY"].ToString());
			// Coin and population are overwritten with the server totals, not adjusted.
			GameResData.coin		= coin;
			GameResData.population	= population;
			// Reports through the same finish call that SellEndSuccess uses.
			mapAccessDB.UploadSellPlant_FinishSuccess(returnPosX, returnPosY);
		}
	}
	
	public void DestroyTimerEndFailure(int errCode) {
		Debug.Log ("!!!! DB_TimerAssetCollect : DestroyTimerEndSuccess EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerAssetCollect DestroyTimerRetryStart");
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, DestroyTimerRetryStart, null);
	}
	
	public void DestroyTimerRetryStart() {
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsDestroyTimerFinish() {
		return dbDownload.IsFinishSuccess();
	}
	
	//---------------------------------------
	//	@param	area_x		area size
	//	@param	area_y		area size
	//	@param	areaDataStr	area data of string
	public void SetUpgradeTimer(int pos_x, int pos_y, int area_x, int area_y, string areaDataStr) {
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable["posX"]		= pos_x;
		hashTable["posY"]		= pos_y;
		hashTable["areaX"]		= area_x;
		hashTable["areaY"]		= area_y;
		hashTable["areaData"]	= areaDataStr;
		
		// Unlike the other timer requests in this class, this one goes to the GANG_ASSET_UPGRADE
		// endpoint.
		string urlStr = defineURL.GANG_ASSET_UPGRADE;
		
		dbDownload.DLStart( urlStr, hashTable, SetUpgradeTimerEndSuccess, SetUpgradeTimerEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void SetUpgradeTimerEndSuccess(Hashtable hashTbl) {
		Debug.Log ("**** DB_TimerAssetCollect : SetUpgradeTimerEndSuccess EndSuccess ****");
		if(hashTbl["returnData"] != null) {
			ArrayList arrData		= (ArrayList)hashTbl["returnData"];
			Hashtable dataHashTbl	= (Hashtable)arrData[0];
			int coin				= int.Parse(dataHashTbl["coin"].ToString());
			int resTG				= int.Parse(dataHashTbl["resTG"].ToString());
			int resSW				= int.Parse(dataHashTbl["resSW"].ToString());
			int resPS				= int.Parse(dataHashTbl["resPS"].ToString());
			int goldBar				= int.Parse(dataHashTbl["goldBar"].ToString());
			int returnPosX2			= int.Parse(dataHashTbl["posX"].ToString());
			int returnPosY2			= int.Parse(dataHashTbl["posY"].ToString());
			// All four resources are replaced with the server's totals, and the gold bar count
			// replaces the billing-item count.
			GameResData.coin		= coin;
			GameResData.resTG		= resTG;
			GameResData.resSW		= resSW;
			GameResData.resPS		= resPS;
			GameResData.SetBillingItem(goldBar);
			
			// The returned position is mapped to a plant list index, which is handed to mapPlant
			// unchanged.
			int idx = GameResData.GetPlantListID(returnPosX2, returnPosY2);
			mapPlant.UpgradePlant(idx);
		}
	}
	
	public void SetUpgradeTimerEndFailure(int errCode) {
		Debug.Log ("!!!! DB_TimerAssetCollect : SetUpgradeTimerEndFailure EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerAssetCollect SetUpgradeTimerRetryStart");
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, SetUpgradeTimerRetryStart, null);
	}
	
	public void SetUpgradeTimerRetryStart() {
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsSetUpgradeTimerFinish() {
		return dbDownload.IsFinishSuccess();
	}
	
	
	//---------------------------------------
	//	@param	area_x		area size
	//	@param	area_y		area size
	//	@param	areaDataStr	area data of string
	public void Sell(int pos_x, int pos_y, int area_x, int area_y, string areaDataStr,int plantID) {
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable["posX"]		= pos_x;
		hashTable["posY"]		= pos_y;
		hashTable["areaX"]		= area_x;
		hashTable["areaY"]		= area_y;
		hashTable["areaData"]	= areaDataStr;
		// Sent under the same assetID key that SetTimer and SetMovePos use.
		hashTable["assetID"]	= plantID;
		
		string urlStr = defineURL.GANG_ASSET_SELL;
		
		dbDownload.DLStart( urlStr, hashTable, SellEndSuccess, SellEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	//---------------------------------------
	public void SellEndSuccess(Hashtable hashTbl) {
		Debug.Log ("**** DB_TimerAssetCollect : Se11EndSuccess EndSuccess ****");
		if(hashTbl["returnData"] != null) {
			ArrayList arrData = (ArrayList)hashTbl["returnData"];
			Hashtable dataHashTbl = (Hashtable)arrData[0];
			int coin			= int.Parse(dataHashTbl["coin"].ToString());
			int returnPosX		= int.Parse(dataHashTbl["posX"].ToString());
			int returnPosY		= int.Parse(dataHashTbl["posY"].ToString());
			// Only coin is refreshed here; unlike DestroyTimerEndSuccess, population is not read.
			GameResData.coin		= coin;
			mapAccessDB.UploadSellPlant_FinishSuccess (returnPosX,returnPosY);
		}
	}
	//---------------------------------------
	public void SellEndFailure(int errCode) {
		Debug.Log ("!!!! DB_TimerAssetCollect : SellEndFailure EndFailure !!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerAssetCollect SellRetryStart");
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, SetUpgradeTimerRetryStart, null);
	}
	//---------------------------------------
	public void SellRetryStart() {
		// Restarts the download dbDownload currently holds after RetryInit, following the same
		// pattern as the other retries.
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	//---------------------------------------
	public bool IsSellFinish() {
		return dbDownload.IsFinishSuccess();
	}
}
