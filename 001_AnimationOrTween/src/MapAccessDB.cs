/*
 * Keeps the local plant map and the server in step for one map: building, moving, selling,
 * upgrading and finishing plants, plus fetching timers and attack-balloon data. Each start method
 * changes the local layout where needed, turns the affected 12×12 area into a hex string with
 * areaData2saveData, and hands the request to one of the DB_* components. It then sets the game to
 * communication-wait mode and stores the matching *_IsFinish method in MapDef.delFuncIsFinish, so
 * only one request can be tracked at a time. The *_IsFinish methods return false until every
 * request their start method sent reports done. The *_FinishSuccess and *_FinishFailure handlers
 * apply or roll back the local result, and nothing in this class calls them. Multi-area uploads
 * collect their areas in the uploadAreaInfo buffer, which has a fixed size and skips duplicate
 * areas.
 */
using UnityEngine;
using System.IO;
using System.Text;

//##############################//
// DB接続を担当するクラス
//
//##############################//

public class MapAccessDB : MonoBehaviour {
	// 外部変数--------
    public const int    UPLOAD_AREA_INFO_MAX = 6;

    // extern function bank DB > class     
    public int uploadAreaCnt;
    /// <summary>
    /// Fixed pool of UPLOAD_AREA_INFO_MAX slots created in Start; only the first uploadAreaCnt
    /// entries hold data for the current batch, and the whole array is passed together with that
    /// count to dbPlantList.UploadAreaMulti.
    /// </summary>
    public UploadAreaInfo[] uploadAreaInfo; 

    /// <summary>
    /// Scene references used by every request; none of them is null-checked, so each must be
    /// assigned before any upload method runs.
    /// </summary>
    public MapPlant       mapPlant;
    public MapPlantList   mapPlantList;
    public DB_PlantList   dbPlantList;  
    public DB_TimerAssetBuild   dbTimerAssetBuild; 
    public DB_TimerAssetCollect dbTimerAssetCollect; 
    public DB_TimerUnitProduct  dbTimerUnitProduct;
    public DB_TimerUnitEvolution dbTimerUnitEvolution;
    public DB_TimerStorage      dbTimerStorage;   
    public DB_TimerStockPlant   dbTimerStockPlant;   
    public DB_MapBattleInfo     dbMapBattleInfo;   
    // ----

    // 内部変数--------
    private bool isUploadPlacementData;
    /// <summary>
    /// Set by the start method of a move or sell to record which DB components got a request, so
    /// the matching *_IsFinish waits only on those; each start method resets the flags its own
    /// IsFinish reads.
    /// </summary>
    private bool isExistTimerAssetCollect;
    private bool isExistTimerUnitProduct;
    private bool isExistTimerUnitEvolution;
    private bool isExistTimerStorage;
    private bool isExistTimerStockPlant;
    private bool isExistPlantSell;
    /// <summary>
    /// May be null; every use is guarded. Draw(true) is called when a sell or instant-complete
    /// begins, and SetDark(false) once that request reports done.
    /// </summary>
    private CommonLoadingIndicatorController cmnLoadingIndicatorCtrl;
	// ----


    // 初期化
    void Start() {
        // The slots are allocated once here and later reset in place by InitUploadAreaInfo, so any
        // upload method called before Start would hit a null array.
        cmnLoadingIndicatorCtrl = CommonLoadingIndicatorController.GetInstance();
        uploadAreaInfo = new UploadAreaInfo[UPLOAD_AREA_INFO_MAX];
        for(int i=0; i<UPLOAD_AREA_INFO_MAX; i++) uploadAreaInfo[i] = new UploadAreaInfo();
        uploadAreaCnt = 0;
    }

    // アップロードエリアに関する情報を初期化
    public void InitUploadAreaInfo() {
        // Clears every slot, not just the used ones, and zeroes the count; callers must run this
        // before building a new batch, because AddUploadAreaInfo appends after uploadAreaCnt.
        for(int i=0; i<UPLOAD_AREA_INFO_MAX; i++) uploadAreaInfo[i].Init();
        uploadAreaCnt = 0;
    }

    // ------------
    // areaDataを配置情報データに変換
    // ＜別モジュールだけどメモリ使いすぎるので配置DB情報送信中は区画毎データ領域開放禁止＞
    // ------------
    public string areaData2saveData(int areaX, int areaY) {
        // Serializes one 12×12 area row by row: for each cell, 3 uppercase hex digits of the
        // layout ID (from the plant ID and its flip), then the plant's cnd in hex. A cell with no
        // plant gives "0000", and a cell with layout ID 26 and cnd 3 gives "01A3". While cnd stays
        // below 16, the result is 144 × 4 = 576 characters.
        string data = string.Empty;
        int plantID, complete;

        // Area indices map to map cells with an offset of 72 and a stride of 12; for example,
        // areaX = 1 covers columns 84 to 95 and areaY = 0 covers rows 72 to 83.
        int planCenterX = 72 + (areaX*12);
        int planCenterY = 72 + (areaY*12);

        for(int i=0; i<12; i++){
            for(int j=0; j<12; j++){
                // The outer loop walks rows (Y) and the inner loop walks columns (X), so the
                // string lists cells in row-major order; -1 means the cell holds no plant.
                int listID = mapPlant.GetListIDfromLayoutData(planCenterX+j, planCenterY+i);
                if(listID != -1){
                    PlantData pData = (PlantData)mapPlantList.plantList[listID];
                    plantID = MapCmn.GetPlantLayoutData(pData.plantID, pData.flipType);
                    complete = pData.cnd;
                }
                else{
                   plantID = 0;
                   complete = 0;
                }

                // "X3" pads to at least three digits but does not truncate, and "X" has no fixed
                // width, so larger values would lengthen the record for that cell.
                data += plantID.ToString("X3");
                data += complete.ToString("X");                
            }
        }
        return data;
    }    

    // 新規配置情報送信
    public void UploadBuildNewPlant(int mapPosX, int mapPosY, int assetID, int flipType) {
        Debug.Log("#######  UploadBuildNewPlant Start ");
        // Runs before the area is serialized, so the area string is built from the layout as this
        // call leaves it.
        mapPlant.DecideBuildNewPlant();

        // The type sent to the timer is derived from the asset ID through MapCmn.GetPlantRoadID,
        // not passed through unchanged.
        int type = MapCmn.GetPlantRoadID(assetID);

        int areaNumX = MapCmn.GetAreaNumX(mapPosX);
        int areaNumY = MapCmn.GetAreaNumY(mapPosY);    
        string areaData = areaData2saveData(areaNumX, areaNumY) ;  
        dbTimerAssetBuild.SetTimer(mapPosX, mapPosY, type, flipType, areaNumX, areaNumY, areaData);   

        // Wait mode is entered and the finish check is registered only after SetTimer has been
        // called.
        MapCmn.SetGameMode_CommuWait();

        // 判定関数登録
        MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(UploadBuildNewPlant_IsFinish);
	}

    // 終了判定
    public bool UploadBuildNewPlant_IsFinish() {
        // Finished means only that the SetTimer request has completed; whether it succeeded is
        // decided by whichever of the success or failure handlers is invoked.
        if(!dbTimerAssetBuild.IsSetTimerFinish()) return false;
		Debug.Log("UploadBuildNewPlant_IsFinish");
        return true;
    }
    
    // 配置成功
    public void UploadBuildNewPlant_FinishSuccess(int posX,int posY) {
        Debug.Log("@@@@@@ UploadBuildNewPlant_FinishSuccess posX = "+posX+" posY = "+posY);

        // The plant is looked up by its layout cell; if no plant is found, nothing is saved and
        // only an error line is logged.
        int listID = mapPlant.GetListIDfromLayoutData(posX, posY);
        if(listID != -1){
            PlantData pData = (PlantData)mapPlantList.plantList[listID];
            // Starts the placed plant's timer and saves its list entry before the road and
            // non-road paths split, so both paths see the saved data.
            mapPlant.DecideNewPlant_SetTimer();
            mapPlantList.SaveSelPlantData(listID);

            //------道の場合---------
            int roadType = MapCmn.GetPlantRoadType(pData.plantID);
            if (roadType != -1) {
                // For roads, the batch is rebuilt from empty and holds only neighbouring areas
                // that the road links into; the plant's own area was already sent with the build
                // request.
                InitUploadAreaInfo();
                AddUploadAreaInfo_Road((int)pData.mapPos.x, (int)pData.mapPos.y, roadType);
                // A count above zero starts a second request, and the road follow-up waits for
                // UploadBuildNewRoad_FinishSuccess. With no neighbours to update, the road
                // follow-up runs here straight away.
                if(uploadAreaCnt>0) {
                    // 道情報をアップロード
                    dbPlantList.UploadAreaMulti(uploadAreaInfo, uploadAreaCnt, true);

                    MapCmn.SetGameMode_CommuWait();
                    // 判定関数登録
                    MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(UploadAreaMulti_IsFinish);			    
                    
                }
                else {
                    // 必要な道情報の更新が無い＝繋がっている上下左右に道のある区画が無い
                    // フラグやカメラ操作等の処理を呼び出し
                    mapPlant.SetPurchasePlantNext_Road();   // 新規成功処理(道用)
                }                
            }
            else {
                // Plants that are not roads (GetPlantRoadType returned -1) go straight to the
                // normal purchase follow-up, with no extra upload.
                mapPlant.SetPurchasePlantNext();   // 新規成功処理
            }
		}
        else {
            // Reached when GetListIDfromLayoutData returns -1 for the given position.
            Debug.Log("!$!$!$!$! UploadBuildNewPlant_FinishSuccess : listID = " + listID + " posX = "+posX+" posY = "+posY);
        } 
	}

    // 配置失敗処理
    public void UploadBuildNewPlant_FinishFailure() {
        // Removes the failed placement and leaves move mode before the HUD is reopened and menu
        // flags are cleared.
        mapPlant.FailedBuildPlant();
        mapPlant.EndMoveMode();

        MapDef.buildOKMenuFlag   = false;
        MenuCommon.OpenHUDMenu();
        mapPlant.SetClipping();
        MapDef.menuWindowFlag    = false;
        // Same value as in UploadMovePlant_FinishFailure; both failure paths leave the HUD in the
        // same state.
        MapDef.assetTouchTimer   = 5; // (sec)
	}


    // 終了判定
    public bool UploadAreaMulti_IsFinish() {
        // Used after a road build, and only when UploadBuildNewPlant_FinishSuccess started a
        // neighbour upload.
        if(!dbPlantList.IsUploadAreaMultiFinish()) return false;
		Debug.Log("UploadAreaMulti_IsFinish");
        return true;
    }                 

    // 新規道作成成功処理
    public void UploadBuildNewRoad_FinishSuccess() {
        // Only the follow-up step runs here, because the local layout was already saved in
        // UploadBuildNewPlant_FinishSuccess.
        mapPlant.SetPurchasePlantNext_Road();    // 新規成功処理(道用)
    }

    // 新規道作成失敗処理
    public void UploadBuildNewRoad_FinishFailure() {
    }    

    // 重複チェックを行いながらアップロード区画情報作成
    public void AddUploadAreaInfo(int areaNumX, int areaNumY, string areaDataStr) {
        // 区画重複チェック
        for(int i=0; i<uploadAreaCnt; i++) {
            // An area already in the batch is ignored, and its first string is kept. This is what
            // lets the road and move paths add overlapping areas freely.
            if(uploadAreaInfo[i].areaX == areaNumX && uploadAreaInfo[i].areaY == areaNumY) {
                return; // 重複
            }
        }

        Debug.Log("&&&& AddUploadAreaInfo : uploadAreaCnt = "+uploadAreaCnt+" areaNumX = "+areaNumX+" areaNumY = "+areaNumY);
        // Writes into the slot at uploadAreaCnt, so the count must have been reset by
        // InitUploadAreaInfo at the start of the batch or earlier entries stay in front.
        uploadAreaInfo[uploadAreaCnt].areaX = areaNumX;
        uploadAreaInfo[uploadAreaCnt].areaY = areaNumY;
        uploadAreaInfo[uploadAreaCnt].areaDataStr = areaDataStr;
        uploadAreaCnt++; 

    }    

    // 道の重複チェックを行いながらアップロード区画情報作成
    public void AddUploadAreaInfo_Road(int mapPosX, int mapPosY, int roadType) {
        // The road's own area, used only to exclude it from the neighbours added below.
        int areaNumX = MapCmn.GetAreaNumX(mapPosX);
        int areaNumY = MapCmn.GetAreaNumY(mapPosY);  

        // The offset used to look for neighbouring areas is 4 cells for road type 0 and 2 cells
        // for any other road type.
        int reach;
        if(roadType == 0) reach = 4;
        else reach = 2;

        // GetLinkRoadNum returns a bit mask in which bits 1, 2, 4 and 8 select the offsets +X, +Y,
        // −X and −Y by reach. For example, a mask of 5 checks only the areas at X+reach and
        // X−reach.
        int roadFlag = mapPlant.GetLinkRoadNum(mapPosX, mapPosY, 0, roadType);
        if(roadFlag > 0) {
            // 道数ビットが1：下
            if((roadFlag & 1) != 0) {
                // 道数ビットが1：下	// 区画指定
                int tmpAreaX = MapCmn.GetAreaNumX(mapPosX+reach);
                // A neighbour is added only if its index is above 0, it differs from the road's
                // own area, and GameResData.areaData holds 5 for it; an offset that stays inside
                // the same area adds nothing.
                int tmpAreaY = areaNumY;

                // The neighbour is serialized from the current local layout at the moment it is
                // added.
                if(tmpAreaX > 0 && tmpAreaX != areaNumX && GameResData.areaData[tmpAreaX, tmpAreaY] == 5) {
                    string tmpData = areaData2saveData(tmpAreaX, tmpAreaY);
                    AddUploadAreaInfo(tmpAreaX, tmpAreaY, tmpData);  
                }
            }
            // 道数ビットが1：右
            if((roadFlag & 2) != 0) {
                // 道数ビットが1：右	// 区画指定
                int tmpAreaX = areaNumX;
                // Same filter as above, applied to the Y axis.
                int tmpAreaY = MapCmn.GetAreaNumY(mapPosY+reach); 

                if(tmpAreaY > 0 && tmpAreaY != areaNumY && GameResData.areaData[tmpAreaX, tmpAreaY] == 5) {
                    string tmpData = areaData2saveData(tmpAreaX, tmpAreaY);
                    AddUploadAreaInfo(tmpAreaX, tmpAreaY, tmpData);  
                }                
            }
            // 道数ビットが1：左
            if((roadFlag & 4) != 0) {
                // 道数ビットが1：左	// 区画指定
                int tmpAreaX = MapCmn.GetAreaNumX(mapPosX-reach);
                // Same filter as above, with the X offset subtracted.
                int tmpAreaY = areaNumY;

                if(tmpAreaX > 0 && tmpAreaX != areaNumX && GameResData.areaData[tmpAreaX, tmpAreaY] == 5) {
                    string tmpData = areaData2saveData(tmpAreaX, tmpAreaY);
                    AddUploadAreaInfo(tmpAreaX, tmpAreaY, tmpData);  
                }
            }
            // 道数ビットが1：上
            if((roadFlag & 8) != 0) {
                // 道数ビットが1：上	// 区画指定
                int tmpAreaX = areaNumX;
                // Same filter as above, with the Y offset subtracted.
                int tmpAreaY = MapCmn.GetAreaNumY(mapPosY-reach);

                if(tmpAreaY > 0 && tmpAreaY != areaNumY && GameResData.areaData[tmpAreaX, tmpAreaY] == 5) {
                    string tmpData = areaData2saveData(tmpAreaX, tmpAreaY);
                    AddUploadAreaInfo(tmpAreaX, tmpAreaY, tmpData);  
                }
            }
        }
    }

    // 区画情報からプラント移動情報を送信する場合
    public void UploadMovePlant(int mapPos1X, int mapPos1Y, int mapPos2X, int mapPos2Y, int plantID, int plant_type, int flip_type) {
        // The finish check is registered before any request is sent. If plant_type matches no
        // case, no flag is set and UploadMovePlant_IsFinish reports done on its first call.
        MapCmn.SetGameMode_CommuWait();
        // 判定関数登録
        MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(UploadMovePlant_IsFinish);
        
        // フリップ状態をレイアウトに反映
        mapPlant.SetSelLayoutData(MapDef.selPlantListID, flip_type);        

        // Index 0 is the source area and index 1 is the destination; they may be the same area.
        int areaNumX0 = MapCmn.GetAreaNumX(mapPos1X);    
        int areaNumY0 = MapCmn.GetAreaNumY(mapPos1Y);    
        int areaNumX1 = MapCmn.GetAreaNumX(mapPos2X);    
        int areaNumY1 = MapCmn.GetAreaNumY(mapPos2Y);    

        // Both strings are built after SetSelLayoutData, so they reflect the layout with the new
        // flip applied.
        string areaData0 = areaData2saveData(areaNumX0, areaNumY0) ;  
        string areaData1 = areaData2saveData(areaNumX1, areaNumY1) ;                  

        // Resets every flag UploadMovePlant_IsFinish reads, so flags left over from an earlier
        // move cannot make it wait on a stale request.
        isUploadPlacementData = false;
        isExistTimerAssetCollect = false;
        isExistTimerUnitProduct = false;
        isExistTimerUnitEvolution = false;
        isExistTimerStorage = false;
        isExistTimerStockPlant = false;

        // Each plant type sends the move through a different DB component; exactly one request is
        // started per call, except for plant types no case matches.
        switch (plant_type) {
            case 0:     // 家
            case 2:     // 建物
                // Plant ID 48 uses the storage timer; every other plant of type 0 or 2 goes
                // through the asset-collect timer.
                if(plantID == 48) {
                    isExistTimerStorage = true;
                    dbTimerStorage.SetMovePos(mapPos1X, mapPos1Y, mapPos2X, mapPos2Y, plantID, flip_type, 
                                        areaNumX0, areaNumY0, areaData0, areaNumX1, areaNumY1, areaData1);                    
                }
                else {
                    isExistTimerAssetCollect = true;
                    dbTimerAssetCollect.SetMovePos(mapPos1X, mapPos1Y, mapPos2X, mapPos2Y, plantID, flip_type, 
                                        areaNumX0, areaNumY0, areaData0, areaNumX1, areaNumY1, areaData1);
                }
                
                break;
            case 1:     // 工場
                // Factories either move their unit-product or unit-evolution timer (ID 84); any
                // other factory has no timer and only uploads its placement.
                if(MapCmn.IsPlantUnitProduct(plantID)) {
                    isExistTimerUnitProduct = true;
                    dbTimerUnitProduct.SetMovePos(mapPos1X, mapPos1Y, mapPos2X, mapPos2Y, 
                                        plantID, flip_type, 
                                        areaNumX0, areaNumY0, areaData0, areaNumX1, areaNumY1, areaData1);
                }
                else if(plantID == 84) {
                    isExistTimerUnitEvolution = true;
                    dbTimerUnitEvolution.SetMovePos(mapPos1X, mapPos1Y, mapPos2X, mapPos2Y, 
                                        plantID, flip_type, 
                                        areaNumX0, areaNumY0, areaData0, areaNumX1, areaNumY1, areaData1);
                }
                else {
                    isUploadPlacementData = true;
                    InitUploadAreaInfo();
                    // When source and destination are in the same area, both strings describe the
                    // same cells, so one entry is enough.
                    if(areaNumX0==areaNumX1 && areaNumY0==areaNumY1) {
                        AddUploadAreaInfo(areaNumX1, areaNumY1, areaData0);
                    }
                    else {
                        AddUploadAreaInfo(areaNumX0, areaNumY0, areaData0);
                        AddUploadAreaInfo(areaNumX1, areaNumY1, areaData1);
                    }
                    // Sent with the final argument false, unlike the road-build upload in
                    // UploadBuildNewPlant_FinishSuccess, which passes true.
                    dbPlantList.UploadAreaMulti(uploadAreaInfo, uploadAreaCnt, false);                    
                }
                break;   

            case 5:     // 倉庫
                isExistTimerStockPlant = true;
                dbTimerStockPlant.SetMovePos(mapPos1X, mapPos1Y, mapPos2X, mapPos2Y, plantID, flip_type, 
                                    areaNumX0, areaNumY0, areaData0, areaNumX1, areaNumY1, areaData1);
                break;
            case 3:     // 道
                // Roads also rewrite neighbouring areas their links reach; these are collected
                // after the plant's own areas, and AddUploadAreaInfo drops any repeats.
                isUploadPlacementData = true;
                InitUploadAreaInfo();

                // If GetPlantRoadType returns -1, no neighbour areas are added, and only the
                // source and destination areas are uploaded.
                int roadType = MapCmn.GetPlantRoadType(plantID);
                if(areaNumX0==areaNumX1 && areaNumY0==areaNumY1) {
                    AddUploadAreaInfo(areaNumX1, areaNumY1, areaData0);
                    if(roadType != -1) {
                        AddUploadAreaInfo_Road(mapPos2X, mapPos2Y, roadType);
                    }                    
                }
                else {
                    AddUploadAreaInfo(areaNumX0, areaNumY0, areaData0);
                    AddUploadAreaInfo(areaNumX1, areaNumY1, areaData1);
                    if(roadType != -1) {
                        // Neighbours are gathered around both the old and the new position, since
                        // the links at both spots change.
                        AddUploadAreaInfo_Road(mapPos1X, mapPos1Y, roadType);
                        AddUploadAreaInfo_Road(mapPos2X, mapPos2Y, roadType);
                    }
                }
                dbPlantList.UploadAreaMulti(uploadAreaInfo, uploadAreaCnt, false); 
                break;
            default:
                break;
        }

        
	}

    // 終了判定
    public bool UploadMovePlant_IsFinish() {
        // Checks in a fixed order and returns false at the first request still pending; only
        // requests flagged by UploadMovePlant are considered.
        if (isUploadPlacementData) {
            if(!dbPlantList.IsUploadAreaMultiFinish()) return false;
        }

        if(isExistTimerAssetCollect) {
            if(!dbTimerAssetCollect.IsSetMovePosFinish()) return false;
        }
        if(isExistTimerUnitProduct) {
            if(!dbTimerUnitProduct.IsSetMovePosFinish()) return false;
        }
        if(isExistTimerUnitEvolution) {
            if(!dbTimerUnitEvolution.IsSetMovePosFinish()) return false;
        }
        if(isExistTimerStorage) {
            if(!dbTimerStorage.IsSetMovePosFinish()) return false;
        }
        if(isExistTimerStockPlant) {
            if(!dbTimerStockPlant.IsSetMovePosFinish()) return false;
        }

		Debug.Log("UploadMovePlant_IsFinish");
        return true;
    }  

    // 移動成功
    public void UploadMovePlant_FinishSuccess() {
         // Commits the move locally and saves the selected plant's list entry before running the
         // follow-up.
         mapPlant.DecideMovePlant();
         mapPlantList.SaveSelPlantData(MapDef.selPlantListID);

        mapPlant.SetMovePlantNext();    // 移動目的成功時の処理
	}

    // 失敗処理
    public void UploadMovePlant_FinishFailure() {
        // Rolls back the move: the selected plant is taken out of the layout and its selection
        // undone, then the camera and the HUD are restored.
        mapPlant.DeleteSelLayoutData();    // レイアウトから選択プラントを除外
        mapPlant.UndoSelectPlant();
        mapPlant.SetGridCameraScroll(true);

        MapDef.buildOKMenuFlag   = false;
        MenuCommon.OpenHUDMenu();
        mapPlant.SetClipping();
        MapDef.menuWindowFlag    = false;
        MapDef.assetTouchTimer   = 5; // (sec)
    }      

    // 区画情報から削除・売却プラント情報を送信する場合
    public void UploadSellPlant(int listID) {
        // listID is not range-checked; the plant's position and type are read from the list entry
        // before any request is made.
        PlantData pData = (PlantData)mapPlantList.plantList[listID];
        MapCmn.SetGameMode_CommuWait();
        // The indicator is turned dark again by UploadSellPlant_IsFinish when all sent requests
        // are done.
        if(cmnLoadingIndicatorCtrl != null) cmnLoadingIndicatorCtrl.Draw(true);

        int plantID = pData.plantID;
        int plant_type = MapCmn.GetPlantType(plantID);
        int mapPosX = (int)pData.mapPos.x;
        int mapPosY = (int)pData.mapPos.y;

        int areaNumX = MapCmn.GetAreaNumX(mapPosX);    
        int areaNumY = MapCmn.GetAreaNumY(mapPosY);    
        string areaData = areaData2saveData(areaNumX, areaNumY) ; 

        // 判定関数登録
        MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(UploadSellPlant_IsFinish);

        // Resets the flags UploadSellPlant_IsFinish reads; for plant types that no case matches,
        // nothing is sent and the check passes on its first call.
        isExistTimerAssetCollect = false;
        isExistTimerUnitProduct = false;
        isExistTimerUnitEvolution = false;
        isExistTimerStorage = false;
        isExistPlantSell = false;

        // Houses and buildings remove their timer through DestroyTimer, while factories and roads
        // are sold through dbTimerAssetCollect.Sell with the plant ID.
        switch (plant_type) {
            case 0:     // 家
            case 2:     // 建物
                if(plantID == 48) {
                    isExistTimerStorage = true;
                    dbTimerStorage.DestroyTimer(mapPosX, mapPosY, areaNumX, areaNumY, areaData);
                }
                else {
                    isExistTimerAssetCollect = true;
                    dbTimerAssetCollect.DestroyTimer(mapPosX, mapPosY, areaNumX, areaNumY, areaData);
                }                
                break;

            case 1:     // 工場
            case 3:     // 道
                // 売却する
                isExistPlantSell = true;
                // Factories and roads both use the asset-collect component for selling, so the
                // finish check polls IsSellFinish on dbTimerAssetCollect.
                dbTimerAssetCollect.Sell(mapPosX, mapPosY, areaNumX, areaNumY, areaData, plantID);                       
                break;
            default:
                break;
        }         
	}

    // 終了判定
    public bool UploadSellPlant_IsFinish() {
        // Each flagged request must be finished before the loading indicator is restored and true
        // is returned.
        if(isExistTimerAssetCollect) {
            if(!dbTimerAssetCollect.IsDestroyTimerFinish()) return false;
        }
        if(isExistTimerStorage) {
            if(!dbTimerStorage.IsDestroyTimerFinish()) return false;
        }
        if(isExistPlantSell) {
            if(!dbTimerAssetCollect.IsSellFinish()) return false;
        }        
        if(cmnLoadingIndicatorCtrl != null) cmnLoadingIndicatorCtrl.SetDark(false);


		Debug.Log("UploadSellPlant_normal_IsFinish");
        return true;
    } 

    // 成功
    public void UploadSellPlant_FinishSuccess(int posX, int posY) {
        // The plant is looked up by position in GameResData rather than by the selected list ID;
        // if none is found, nothing is deleted.
        int listID = GameResData.GetPlantListID(posX, posY);
        // 削除
        if (listID != -1) {
            mapPlant.DeletePlant(listID);
            mapPlant.SellPlant(listID);
        }
    }

    // 失敗処理
    public void UploadSellPlant_FinishFailure() {
        // 表示を元に戻す
        mapPlant.SetLayoutData(MapDef.selPlantListID);
    } 
   

    // タイマー情報を取得（建築終了時タイマーがサーバに無い）
    public void DownloadAssetBuildTimer(int listID, int mapPosX, int mapPosY, int plantID) {
        // plant_type selects the request, and only types 0, 1 and 2 get one.
        int plant_type = MapCmn.GetPlantType(plantID);

        // The plant is marked complete and put back into the layout before its area is serialized,
        // so the uploaded string carries the finished state.
        mapPlantList.SetPlantID_complete(listID);   // プラントの完了フラグを立てる
        mapPlant.SetLayoutData(listID);

        switch (plant_type) {
            case 0:     // 家
            case 1:     // 工場
            case 2:     // 建物
                int areaNumX = MapCmn.GetAreaNumX(mapPosX);
                int areaNumY = MapCmn.GetAreaNumY(mapPosY);
                string areaData = areaData2saveData(areaNumX, areaNumY) ;                    

                // Plant ID 48 registers a storage entry; every other plant of type 0 to 2,
                // factories included, requests an asset-collect timer.
                if(plantID == 48) {
                    dbTimerStorage.Entry(mapPosX, mapPosY, plantID, areaNumX, areaNumY, areaData);
                    MapCmn.SetGameMode_CommuWait();
                    // 判定関数登録
                    MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(DownloadAssetBuildTimer_Storage_IsFinish);
                }
                else {
                    dbTimerAssetCollect.SetTimer(mapPosX, mapPosY, plantID, areaNumX, areaNumY, areaData);
                    MapCmn.SetGameMode_CommuWait();
                    // 判定関数登録
                    MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(DownloadAssetBuildTimer_Normal_IsFinish);
                }
                
                break;        
            default:
                // For any other type the local completion above still happens, but no request is
                // sent, wait mode is not entered and no finish check is registered.
                Debug.LogError("!!!! Error !!! DownloadAssetBuildTimer : plantID = "+plantID+" plantType = "+plant_type);
                break;         
        }
    }

    // 終了判定
    public bool DownloadAssetBuildTimer_Storage_IsFinish() {
        // Completion of the storage entry request started by DownloadAssetBuildTimer.
        if(!dbTimerStorage.IsEntryFinish()) return false;
		Debug.Log("DownloadAssetBuildTimer_Storage_IsFinish");
        return true;
    }

    // 終了判定
    public bool DownloadAssetBuildTimer_Normal_IsFinish() {
        // Completion of the asset-collect SetTimer request started by DownloadAssetBuildTimer.
        if(!dbTimerAssetCollect.IsSetTimerFinish()) return false;
		Debug.Log("DownloadAssetBuildTimer_Normal_IsFinish");
        return true;
    }    

    //------------------------
    //  建築終了が直接完了した場合（保存開放とか高速完了とか）
    //------------------------
    public void UploadAssetBuildTimerComplete(int mapPosX, int mapPosY, int needWineNum) {
        // needWineNum is passed to the build timer unchanged, and no area data is sent for this
        // request.
        if(cmnLoadingIndicatorCtrl != null) cmnLoadingIndicatorCtrl.Draw(true);

        dbTimerAssetBuild.SetComplete(mapPosX, mapPosY, needWineNum);

        MapCmn.SetGameMode_CommuWait();

        // 判定関数登録
        MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(UploadAssetBuildTimerComplete_IsFinish);
    }

    // 終了判定
    public bool UploadAssetBuildTimerComplete_IsFinish() {
        // Restores the indicator only once the request has finished, not on the earlier calls that
        // return false.
        if(!dbTimerAssetBuild.IsSetCompleteFinish()) return false;
		Debug.Log("UploadAssetBuildTimerComplete_IsFinish");
        if(cmnLoadingIndicatorCtrl != null) cmnLoadingIndicatorCtrl.SetDark(false);
        return true;
    }                 

    // 成功
    public void UploadAssetBuildTimerComplete_FinishSuccess(int listID) {
        // A timer value of 0 marks the plant's build time as used up on the local list.
        mapPlantList.SetTimer(listID, 0L);  // プラントのタイマーを更新
    }
    
    // タイマー情報を取得
    public void DownloadAssetCollectTimer(int mapPosX, int mapPosY) {
        // Only the position is sent; no area data goes with this request.
        dbTimerAssetCollect.GetTimer(mapPosX, mapPosY);

        MapCmn.SetGameMode_CommuWait();

        // 判定関数登録
        MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(DownloadAssetCollectTimer_IsFinish);
    }

    // 終了判定
    public bool DownloadAssetCollectTimer_IsFinish() {
        // Completion of the GetTimer request sent by DownloadAssetCollectTimer.
        if(!dbTimerAssetCollect.IsGetTimerFinish()) return false;
		Debug.Log("DownloadAssetCollectTimer_IsFinish");
        return true;
    }  

    // ---------- タイマー情報(商品)を取得（アップグレード開始したらタイマーを開始するために必要）
    public void DownloadAssetUpgradeTimer(int listID, int mapPosX, int mapPosY) {
        // Sets the plant's balloon state to 3 before the request; UpgradeAsset uses 5 instead.
        mapPlantList.SetBalloonCnd(listID, 3);    // アップグレード中バルーンセット
        
        int areaNumX = MapCmn.GetAreaNumX(mapPosX);
        int areaNumY = MapCmn.GetAreaNumY(mapPosY);
        string areaData = areaData2saveData(areaNumX, areaNumY) ;             
        dbTimerAssetCollect.GetUpgradeTimer(mapPosX, mapPosY, areaNumX, areaNumY, areaData);

        MapCmn.SetGameMode_CommuWait();

        // 判定関数登録
        MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(DownloadAssetUpgradeTimer_IsFinish);
    }

    // 終了判定
    public bool DownloadAssetUpgradeTimer_IsFinish() {
        // Completion of the GetUpgradeTimer request.
        if(!dbTimerAssetCollect.IsGetUpgradeTimerFinish()) return false;
		Debug.Log("DownloadAssetUpgradeTimer_IsFinish");
        return true;
    }     

    //------------------------
    // 商品建築終了（即解放開始、アップグレード成功、おまけ）が直接完了した場合（高速完了とか）
    //------------------------

    // 高速完了処理
    public void UploadAssetCollectTimerComplete(int mapPosX, int mapPosY, int needWineNum) {
        // Follows the same pattern as UploadAssetBuildTimerComplete, but goes through the
        // asset-collect component.
        if(cmnLoadingIndicatorCtrl != null) cmnLoadingIndicatorCtrl.Draw(true);

        dbTimerAssetCollect.SetComplete(mapPosX, mapPosY, needWineNum);

        MapCmn.SetGameMode_CommuWait();

        // 判定関数登録
        MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(UploadAssetCollectTimerComplete_IsFinish);
    }

    // 終了判定
    public bool UploadAssetCollectTimerComplete_IsFinish() {
        // The indicator is restored only after the collect SetComplete request is done.
        if(!dbTimerAssetCollect.IsSetCompleteFinish()) return false;
		Debug.Log("UploadAssetCollectTimerComplete_IsFinish");
        if(cmnLoadingIndicatorCtrl != null) cmnLoadingIndicatorCtrl.SetDark(false);
        return true;
    }                 

    // 成功処理
    public void UploadAssetCollectTimerComplete_FinishSuccess(int listID) {
        // As with the build timer, a timer of 0 marks the collect time as used up locally.
        mapPlantList.SetTimer(listID, 0L);  // プラントのタイマーを更新
    }

    // ----------

    // 攻撃用バルーン取得用入口処理
    public void EntryAttackBalloonGetType(int enemyID) {
        // First of two separate requests for attack balloons; this one only fetches the enemy's
        // building type.
        dbMapBattleInfo.GetEnemyInfoBuildingType(enemyID);  // 建物タイプ取得

        MapCmn.SetGameMode_CommuWait();

        // 判定関数登録
        MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(EntryAttackBalloonGetType_IsFinish);
    }

    // 終了判定
    public bool EntryAttackBalloonGetType_IsFinish() {
        // Completion of the building-type lookup only; EntryAttackBalloon is a separate request
        // with its own check.
        if(!dbMapBattleInfo.IsGetEnemyInfoBuildingTypeFinish()) return false;       // 建物タイプ取得完了か
		Debug.Log("EntryAttackBalloonGetType_IsFinish");
        return true;
    }
    
    // 攻撃用バルーン取得用入口処理
    public void EntryAttackBalloon(int type, int posX, int posY, int enemyID, int enemyLevel) {
        // All five values are passed to the battle-info entry request without change.
        dbMapBattleInfo.Entry(type, posX, posY, enemyID, enemyLevel);

        MapCmn.SetGameMode_CommuWait();

        // 判定関数登録
        MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(EntryAttackBalloon_IsFinish);
    }

    // 終了判定
    public bool EntryAttackBalloon_IsFinish() {
        // Completion of the battle-info entry request.
        if(!dbMapBattleInfo.IsEntryFinish()) return false;
		Debug.Log("EntryAttackBalloon_IsFinish");
        return true;
    }    



    // アップグレード処理
    public void UpgradeAsset(int listID, int posX, int posY) {
        // Sets the balloon state to 5, then sends the current area layout with the upgrade timer
        // request.
        mapPlantList.SetBalloonCnd(listID, 5);    // アップグレード中バルーンセット
        int areaNumX = MapCmn.GetAreaNumX(posX);
        int areaNumY = MapCmn.GetAreaNumY(posY);
        string areaData = areaData2saveData(areaNumX, areaNumY) ;  

        dbTimerAssetCollect.SetUpgradeTimer(posX, posY, areaNumX, areaNumY, areaData);

        MapCmn.SetGameMode_CommuWait();

        // 判定関数登録
        MapDef.delFuncIsFinish = new MapDef.DelFuncIsFinish(UpgradeAsset_IsFinish);
    }

    // 終了判定
    public bool UpgradeAsset_IsFinish() {
        // Completion of the SetUpgradeTimer request.
        if(!dbTimerAssetCollect.IsSetUpgradeTimerFinish()) return false;
		Debug.Log("UpgradeAsset_IsFinish");
        return true;
    }         

    // デフォルトバイナリ吐き出し（デバッグ用）
    public void MakeDefaultAreaDataBin() {
        // Writes one file for each of four fixed areas, (5,5), (5,6), (6,5) and (6,6), from the
        // current local layout.
        WriteFileDefaultAreaData(5, 5);
        WriteFileDefaultAreaData(5, 6);
        WriteFileDefaultAreaData(6, 5);
        WriteFileDefaultAreaData(6, 6);

        Debug.Log("MakeDefaultAreaDataBin Finish");
    }

    /// <summary>
    /// Builds the default string for one area and writes it under Application.dataPath.
    /// FileMode.Create overwrites any existing file of that name, and because the content is only
    /// hex digits, the Shift_JIS encoding writes them as single bytes.
    /// </summary>
    void WriteFileDefaultAreaData(int areaX, int areaY) {
        // データをつくる
        string data = areaData2saveDataDefault(areaX, areaY);

        // ファイルパスを作成
        string path = Application.dataPath + "/default_PlacementData-areaData_areaX=" + areaX + "_areaY=" + areaY + ".bin";

        //　ファイルに書き出し
        StreamWriter writer = new StreamWriter(new FileStream(path, FileMode.Create), Encoding.GetEncoding("shift_jis"));
        // The writer is closed only on the normal path; an exception in Write would leave the file
        // open.
        writer.Write(data);
        writer.Close();        
    }

    /// <summary>
    /// Same cell layout and hex format as areaData2saveData, except that every occupied cell gets a
    /// condition of 3 instead of the plant's cnd.
    /// </summary>
    string areaData2saveDataDefault(int areaX, int areaY) {
        string data = string.Empty;
        int plantID, complete;

        int planCenterX = 72 + (areaX*12);
        int planCenterY = 72 + (areaY*12);

        for(int i=0; i<12; i++){
            for(int j=0; j<12; j++){
                int listID = mapPlant.GetListIDfromLayoutData(planCenterX+j, planCenterY+i);
                if(listID != -1){
                    PlantData pData = (PlantData)mapPlantList.plantList[listID];
                    plantID = MapCmn.GetPlantLayoutData(pData.plantID, pData.flipType);
                    // Fixed at 3 whatever the plant's actual state, so each occupied cell encodes
                    // as its layout ID followed by "3".
                    complete = 3;
                }
                else{
                   plantID = 0;
                   complete = 0;
                }

                data += plantID.ToString("X3");
                data += complete.ToString("X");                
            }
        }
        return data;
    }        

    //###########################//
    // プラント区画情報クラス
    //###########################//
    public class UploadAreaInfo {
        /// <summary>
        /// Area indices are in the same units as MapCmn.GetAreaNumX and GetAreaNumY return, and
        /// areaDataStr holds one string from areaData2saveData.
        /// </summary>
        public int   areaX;
        public int   areaY;
        public string areaDataStr;

		/// <summary>
		/// The constructor uses Init, so a new slot and a reset slot hold the same values.
		/// </summary>
		public UploadAreaInfo() {
            Init();
		}

        /// <summary>
        /// Resets a slot to areas (0,0) and an empty string; it does not change uploadAreaCnt,
        /// which the owner keeps.
        /// </summary>
        public void Init() {
            areaX = 0;
            areaY = 0;
            areaDataStr = string.Empty;
        }
    }    
}
