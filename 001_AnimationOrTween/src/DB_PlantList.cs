/*
 * Builds GameResData.plantData from local map defaults plus the server's per-area layout strings,
 * and uploads edited areas back. DownloadAllEndSuccess first seeds plants from MapData, then
 * appends each server cell whose code is at least 1225. The same plCnt counter feeds both phases,
 * and the final count becomes GameResData.plantNum. For each server plant, helpers also record its
 * position in the unit-production, evolution, storage and stock lists. UploadAreaMulti sends up to
 * six areas at once. Its success goes to one of two MapAccessDB callbacks, chosen by whether a new
 * plant was built.
 */
using UnityEngine;
using System.Collections;

/// <summary> 植物クラスのDB関連の処理 </summary>
public class DB_PlantList : MonoBehaviour
{
	//!!!!!!!!!!!!!!!!!!
	//↓申請時には常にfalseに設定してください
	//!!!!!!!!!!!!!!!!!!
	private const bool DebugFirstMapMake = true;
	//!!!!!!!!!!!!!!!!!!

	private DB_Download dbDownload = new DB_Download();
	/// <summary>
	/// This must be set from outside before UploadAreaMulti succeeds, because both success
	/// callbacks call into it.
	/// </summary>
	public MapAccessDB mapAccessDB = null;

	//全件取得
	public IEnumerator DownloadAll()
	{
		Hashtable param = new Hashtable();
		param.Clear();
		// DownloadAll sends no parameters, so the table is replaced by null before DLStart.
		param = null;
		string urlStr = defineURL.GANG_ASSET_PLACEMENTDAT_DL_ALL;
		dbDownload.DLStart(urlStr, param, DownloadAllEndSuccess, DownloadAllEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());    
	}

	/// <summary>
	/// 取得成功時のコールバック
	/// </summary>
	/// <param name='hashTbl'>
	/// 取得したデータ
	/// </param>
	/// <remarks>
	/// MapDataクラスを初期値として設定して、データ取得をそこに上書きしていく
	/// </remarks>
	public void DownloadAllEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_PlantList : DownloadAll EndSuccess : END ");

		//MapDataクラスを設定した値で初期化
		int plCnt = 0;
		int count;

		// The first pass runs on every successful reply and does not use hashTbl.
		int plantNum = MapData.GetMapPlantNum();
		for (count = 0; count < plantNum; ++count) {
			int tPosX = MapData.GetMapPlantData(count, 0);
			int tPosY = MapData.GetMapPlantData(count, 1);
			int tDat = MapData.GetMapPlantData(count, 2);
			int areaNumX = MapCmn.GetAreaNumX(tPosX);
			int areaNumY = MapCmn.GetAreaNumY(tPosY);

			//主要プロパティマップ外：必ず配置
			bool isSetMapPlant = false;
			// A position that GetAreaNumX or GetAreaNumY maps to -1 is outside the main areas, so
			// its default plant is always kept.
			if (areaNumX == -1
			    || areaNumY == -1) {
				isSetMapPlant = true;
			} else if (tDat >= 1225) {
				byte anX = (byte)areaNumX;
				byte anY = (byte)areaNumY;
				if (Define.debug_firstMapMake) {
					isSetMapPlant = true;
				} else if (GameResData.areaData[anX, anY] < 2) {
					isSetMapPlant = true;
				}
			}
			if (isSetMapPlant) {
				SetPlantData(plCnt, tDat, tPosX, tPosY, 3);
				++plCnt;
			}
		}

		// This checks Define.debug_firstMapMake, not the local constant. When the flag is on, the
		// server reply is ignored and only the seeded defaults remain.
		if (Define.debug_firstMapMake) {
			// DLしたデータは使用しない
		} else {
			ArrayList list = (ArrayList)hashTbl["returnData"];

			foreach (Hashtable retHash in list) {
			
				int cellX = int.Parse(retHash["areaX"].ToString());
				int cellY = int.Parse(retHash["areaY"].ToString());
				// Each area string holds 12 by 12 cells of 4 hex characters each, 576 characters
				// in total. The first 3 characters are the layout code and the last is the
				// condition.
				string areaData = (string)retHash["areaData"];

				for (int y = 0; y < 12; ++y) {
					int regStrIndex = y * 12;
					for (int x = 0; x < 12; ++x) {
						// Cells are stored row by row. For example, x=5 and y=2 gives index
						// (24+5)*4 = 116.
						int nowStrIndex = (regStrIndex + x) * 4;

						// For example, the cell "4C91" gives tDat 0x4C9 = 1225 and tCnd 1. A
						// non-hex character makes Convert.ToInt32 throw.
						int tDat = System.Convert.ToInt32(areaData.Substring(nowStrIndex
						                                                     , 3)
						                                  , 16);
						int tCnd = System.Convert.ToInt32(areaData.Substring(nowStrIndex + 3
						                                                     , 1)
						                                  , 16);

						if (tDat >= 1225) {
							// Map coordinates start 72 cells in, and each area spans 12 cells. For
							// example, cellX=2 and x=5 gives 72+24+5 = 101.
							int trPosX = 72 
								+ cellX * 12 + x;
							int trPosY = 72 
								+ cellY * 12 + y;
							SetPlantData(plCnt, tDat, trPosX, trPosY, tCnd);
							int plantID = MapCmn.GetPlantID(tDat);
							// These four calls run only for server cells. Seeded default plants
							// never enter the unit, evolution, storage or stock lists.
							SetPosUnitProduct(plantID, trPosX, trPosY);		//CharaF2.csがparent
							SetPosUnitEvo(plantID, trPosX, trPosY);			//UnitEvolution.csがparent
							SetPosStorage(plantID, trPosX, trPosY);			//Storage.csがparent
							SetPosStockPlant(plantID, trPosX, trPosY);		//ストック施設の情報
							++plCnt;
						}
					}
				}
			}
		}

		// plCnt counts both seeded and downloaded plants, so plantNum covers both passes.
		GameResData.plantNum = plCnt;
		Debug.Log(" ---- plantNum = " + GameResData.plantNum);
	}

	//工場等判定――生成位置情報
	private void SetPlantData(int plCnt, int layoutID, int pos_x, int pos_y, int cnd)
	{
		// The layout code carries both the plant ID and the flip type, and MapCmn decodes each.
		// Seeded entries pass a condition of 3.
		GameResData.plantData[plCnt].plantID = MapCmn.GetPlantID(layoutID);
		GameResData.plantData[plCnt].flipType = MapCmn.GetFlipType(layoutID);
		GameResData.plantData[plCnt].timerNow = 0;
		GameResData.plantData[plCnt].posX = pos_x;
		GameResData.plantData[plCnt].posY = pos_y;
		GameResData.plantData[plCnt].cnd = cnd;
	}

	//生産ユニット――位置情報
	private void SetPosUnitProduct(int plantID, int mapPosX, int mapPosY)
	{
		if (MapCmn.IsPlantUnitProduct(plantID)) {
			GameResData.SetUnitProductData(mapPosX, mapPosY, -1);		//初期値は-1
		}
	}

	//進化ユニット――位置情報
	private void SetPosUnitEvo(int plantID, int mapPosX, int mapPosY)
	{
		// Only plantID 84 is registered, with -1 for both extra values.
		if (plantID == 84) {
			GameResData.SetUnitEvolutionData(mapPosX, mapPosY,
			                                 -1, -1);
		}
	}

	//倉庫――位置情報
	private void SetPosStorage(int plantID, int mapPosX, int mapPosY)
	{
		// Only plantID 48 is registered as storage.
		if (plantID == 48) {
			GameResData.SetStorageData(mapPosX, mapPosY);
		}
	}

	//ストック施設――位置情報
	private void SetPosStockPlant(int plantID, int mapPosX, int mapPosY)
	{
		int matchType = MapCmn.GetStockPlantType(plantID);
		// A result of -1 means the plant is not a stock facility, so nothing is recorded.
		if(matchType != -1){			//0〜STOCK_MAXまで
			GameResData.SetStockPlantData(matchType,mapPosX, mapPosY);
		}
	}

	//全件取得処理失敗失敗時のコールバック
	public void DownloadAllEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_PlantList : DownloadAll EndFailure !!!! errCode = " + errCode);
		// Only these five codes open the retry dialog. Any other error code is only logged.
		switch (errCode) {
		case 403:	//.NET
		case 404:	//PHP
		case 0:		//Timeout
		case 500:	//Erorr
		case 600:	//WiFi Connection
			Debug.Log("!*!*!*! ShowErrorDialog : DB_PlantList DownloadAllRetryStart");
			dbDownload.ShowErrorDialog(errCode, DownloadAllRetryStart, null);
			break;
		}
	}
	
	public void DownloadAllRetryStart()
	{
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsDownloadAllFinish()
	{
		return dbDownload.IsFinish();
	}

	/// <summary>
	/// 複数エリアの更新
	/// </summary>
	/// <remarks>
	/// マップを離れた際に一度に複数のエリアに対して、プラント情報の更新処理を行う
	/// マップを離れる＝ログアウト
	/// </remarks>
	public void UploadAreaMulti(MapAccessDB.UploadAreaInfo[] uploadAreaInfo, int areaCnt
	                            , bool isBuildNewPlant)
	{
		//データの組み立て
		System.Collections.Hashtable[] area
		= new Hashtable[6];
		// The array holds 6 areas, so an areaCnt above 6, or above the length of uploadAreaInfo,
		// throws IndexOutOfRangeException.
		for (int i = 0; i < areaCnt; ++i) {
			area[i] = new Hashtable();
			area[i].Clear();
			area[i].Add("areaX", uploadAreaInfo[i].areaX);
			area[i].Add("areaY", uploadAreaInfo[i].areaY);
			area[i].Add("areaData", uploadAreaInfo[i].areaDataStr);
		}
		ArrayList areaList = new ArrayList();
		areaList.Clear();
		// The areas are sent in the same order as uploadAreaInfo under the single key "placement".
		for (int i = 0; i < areaCnt; ++i) {
			areaList.Add(area[i]);
		}
		Hashtable param = new Hashtable();
		param.Clear();
		param.Add("placement", areaList);

		//開始時に建造かな移動かなで分ける
		string urlStr = defineURL.GANG_ASSET_PLACEMENTDAT_UP_MULTI;
		// Both branches send the same URL and parameters. Only the callbacks differ: a build
		// reports to UploadBuildNewRoad_FinishSuccess, and a move reports to
		// UploadMovePlant_FinishSuccess.
		if (isBuildNewPlant) {
			dbDownload.DLStart(urlStr, param, UploadAreaMultiBuildNewRoad_EndSuccess, UploadAreaMultiBuildNewRoad_EndFailure);
		} else {
			dbDownload.DLStart(urlStr, param, UploadAreaMultiMove_EndSuccess, UploadAreaMultiMove_EndFailure);
		}
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	// 複数エリアの更新処理完了時のコールバック
	public void UploadAreaMultiBuildNewRoad_EndSuccess(Hashtable HashTbl)
	{
		Debug.Log("**** DB_PlantList : UploadAreaMultiBuildNewRoad_EndSuccess ****");
		mapAccessDB.UploadBuildNewRoad_FinishSuccess();
	}

	public void UploadAreaMultiBuildNewRoad_EndFailure(int errCode)
	{
		Debug.Log("!!!! DB_PlantList : UploadAreaMultiBuildNewRoad_EndFailure !!!!! errCode = " + errCode);
		//--------デバッグ
		Debug.Log("!*!*!*! ShowErrorDialog : DB_PlantList UploadAreaMulti_RetryStart");
		//RetryDLオーバ警告を出すので、操作ロックのため、現在のゲームモードを確認したうえで切り替え
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, UploadAreaMulti_RetryStart, null);
	}

	// 複数エリアの更新処理完了時のコールバック
	public void UploadAreaMultiMove_EndSuccess(Hashtable HashTbl)
	{
		Debug.Log("**** DB_PlantList : UploadAreaMultiMove_EndSuccess ****");
		mapAccessDB.UploadMovePlant_FinishSuccess();
	}
	
	public void UploadAreaMultiMove_EndFailure(int errCode)
	{
		Debug.Log("!!!! DB_PlantList : UploadAreaMultiMove_EndFailure !!!!! errCode = " + errCode);
		//--------デバッグ
		Debug.Log("!*!*!*! ShowErrorDialog : DB_PlantList UploadAreaMulti_RetryStart");
		//RetryDLオーバ警告を出すので、操作ロックのため、現在のゲームモードを確認したうえで切り替え
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, UploadAreaMulti_RetryStart, null);
	}

	/// <summary>
	/// Both failure paths retry through here, and the callbacks chosen in UploadAreaMulti stay in
	/// place for the retried request.
	/// </summary>
	public void UploadAreaMulti_RetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	/// <summary>
	/// This uses IsFinishSuccess, so a failed upload does not read as finished.
	/// </summary>
	public bool IsUploadAreaMultiFinish()
	{
		return dbDownload.IsFinishSuccess();
	}
}
