/*
 * Runs the map screen frame by frame. Update lowers a shared touch cooldown, stops early while the
 * revolver background, a menu touch or a non-map UI mode is active, and then dispatches on the
 * static MapDef.gameMode to one handler per mode. Touch handlers turn screen touches into draw
 * positions and then world map positions, find the touched plant's list entry, and either play a
 * quick effect and start a data download or open an info window through mapWindow. The public
 * Touch* methods without the _Quick suffix look plants up by map position and apply results such
 * as levels, timers, balloon state and saves. Most state is shared through static MapDef and
 * GameResData fields, and StartMission must run before the modes that use missionMng are reached.
 */
using UnityEngine;

//////////////////////////////////////////////////////////////////////////

public class GameMain : MonoBehaviour {

	/// <summary>
	/// Passed to TouchEX.GetDrawPos on every touch to turn screen coordinates into draw positions.
	/// </summary>
	public Camera				mainCamera;
	public MapCameraController	mapCameraCtrl;
    /// <summary>
    /// Receives the button position each frame while MapDef.buildOKMenuFlag is set in move mode;
    /// gobjBuildOKMenu below is hidden while a plant is being dragged.
    /// </summary>
    public BuildOKMenu          buildOKMenu;
    public GameObject           gobjBuildOKMenu;
    public MapPlant             mapPlant;
    public MapPlantList         mapPlantList;
    public MapArea              mapArea;
    public MapMob               mapMob;
    public Tutorial             tutorial;
    public MapWindow            mapWindow;
    public AudioBGM             audioBGM;
    public AudioSE              audioSE;
    public MapAccessDB          mapAccessDB;
    public MapEventReceiver     mapEventReceiver;
    public DBAccess_Storage     dbAccessStorage;
    public DBAccess_StockPlant  dbAccessStockPlant;
    public DBAccess_UnitProduct dbAccessUnitProduct;
    public TimerStorage         timerStorage;
    public TimerStockPlant      timerStockPlant;
    public UnitProduct          unitProduct;
    public UnitEvo              unitEvo;
    public ParticleCtrl         particleCtrl;
    public EffectCtrl           effectCtrl;
    public TextAssetPos         textAssetPos;



    /// <summary>
    /// Draw position recorded at touch-down in Main_Normal; the touch-up position must lie within
    /// 60 draw units of it for the gesture to count as a tap rather than a drag.
    /// </summary>
    private Vector2 firstDrawPos = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// Centre of the plant under the touch-down; the touch-up must land on the same plant before a
    /// plant menu opens.
    /// </summary>
    private Vector2 firstPlantMapPos = new Vector2(0.0f, 0.0f);

    /// <summary>
    /// Assigned only in StartMission. Main_Normal, Main_MissionClearCheck and OccurCheck_StockPlant
    /// call it directly, so StartMission has to run before those paths are reached.
    /// </summary>
    private MissionManager       missionMng;
    /// <summary>
    /// Also assigned in StartMission; most clear checks test it for null before use.
    /// </summary>
    private MissionClearCounter  missionCC;
    
    /// <summary>
    /// Camera drag offset this frame and last frame; their difference is added to
    /// MapDef.worldMapPosUp at the end of Update.
    /// </summary>
    private Vector2 ofsMapPos = new Vector2(0.0f, 0.0f);
    private Vector2 ofsMapPosOld = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// MapDef.menuUItouchFlag as it was last frame, used to detect the true-to-false edge when a
    /// menu closes. The blocking returns at the top of Update refresh it, but the returns inside
    /// the gameMode switch do not, so a close that happens during those modes is still seen once
    /// the switch falls through.
    /// </summary>
    private bool menuUItouchFlagOld = false;

    /// <summary>
    /// Draw position of the tap that opened a plant menu; ChangeMode_Move reuses it to select that
    /// same plant for moving.
    /// </summary>
    private Vector2 touchAssetDrawPos;

    /// <summary>
    /// Starts the background music whose id is held in MapDef.nowMapBgmID.
    /// </summary>
    void Start()
	{
        Debug.Log("===== GameMainBGM Play nowMapBgmID = " + MapDef.nowMapBgmID);
        audioBGM.Play(MapDef.nowMapBgmID);
	}

    /// <summary>
    /// Fetches the singletons used by Update. MissionOccurCheck runs once right away if the manager
    /// exists, so pending missions can appear before any touch.
    /// </summary>
    public void StartMission()
    {
        // ミッションに関して
        mRevolver = Revolver.GetInstance();
        missionMng = MissionManager.GetInstance();
        if (missionMng != null) {
            missionMng.MissionOccurCheck();
        }

        missionCC = MissionClearCounter.GetInstance();
    }
    //////////////////////////////////////////////////////////////////////////
    // タッチイベント
    void Update()
    {
        // Frame cooldown after a plant action: the touch handlers set it to 5, and taps are
        // refused until it reaches 0. In move mode Main_Move also lowers it, so 5 becomes 4 here
        // and 3 there in the same frame.
        if (MapDef.assetTouchTimer > 0) {
            MapDef.assetTouchTimer--;
        }

        // ミッション画面表示中に別処理をしない。。
        // ミッション画面表示中に別処理をしない。。
        if (mRevolver != null && mRevolver.GetActiveBackGround()) {
            mapCameraCtrl.SetValid(false);
            menuUItouchFlagOld = MapDef.menuUItouchFlag;
            return;
        }

        // メニュー画面表示中に別処理をしない。。
        if (MapDef.menuUItouchFlag) {
            // An open menu UI also locks the camera and skips every mode handler for this frame.
            mapCameraCtrl.SetValid(false);
            menuUItouchFlagOld = MapDef.menuUItouchFlag;
            return;
        }
        // Camera dragging is allowed only in these four UI modes; any other UI mode locks the
        // camera and ends the frame.
        if (MapDef.gameUImode == MapDef.GAME_UI_MODE_NORMAL ||
            MapDef.gameUImode == MapDef.GAME_UI_MODE_MOVEPLANT ||
            MapDef.gameUImode == MapDef.GAME_UI_MODE_EX_FLAG_MENU ||
            MapDef.gameUImode == MapDef.GAME_UI_MODE_BTL_BALOON_MENU
            ) {
            mapCameraCtrl.SetValid(true);
        }
        else {
            mapCameraCtrl.SetValid(false);
            menuUItouchFlagOld = MapDef.menuUItouchFlag;
            return;
        }

        // An open info window locks the camera but does not stop the dispatch, so window-watching
        // modes such as GAME_MODE_STOCKPLANT_GET can still see the window close.
        if (MapDef.menuWindowFlag) {
            mapCameraCtrl.SetValid(false);
        }
        
        // Each mode handler runs once per frame; most modes then fall through to the shared tail
        // below.
        switch (MapDef.gameMode) {

		// Returns before the stock plant check, the menu-close edge and the camera offset
		// tracking, so none of those run in this mode.
		case MapDef.GAME_MODE_NONE: 	//---------------------------------------------
			return;
		case MapDef.GAME_MODE_NORMAL:	//---------------------------------------------
			Main_Normal();
			break;
        case MapDef.GAME_MODE_MOVE:     //---------------------------------------------
            Main_Move();
            break;
        case MapDef.GAME_MODE_EXAREA_SEL:   //---------------------------------------------
            Main_ExAreaSel();
            break;
        case MapDef.GAME_MODE_EXAREA_DECIDE:   //---------------------------------------------
            Main_ExAreaDec();
            break;
        case MapDef.GAME_MODE_BTL_BALOON_SEL:   //---------------------------------------------
            Main_BtlBalloonSel();
            break;
        case MapDef.GAME_MODE_MISSION_CLEAR_CHECK:   //---------------------------------------------
            Main_MissionClearCheck();
            break;
        case MapDef.GAME_MODE_LEVEL_UP:   //---------------------------------------------
            Main_LevelUp();
            break;
        case MapDef.GAME_MODE_STOCKPLANT_GET:   //---------------------------------------------
            Main_GetStockPlant();
            break;
        // Nothing happens in this mode, but the frame still reaches the shared tail.
        case MapDef.GAME_MODE_BTL_EFFECT:   //---------------------------------------------
            // バトル開始演出をしない
            break;
        // Waits until MapDef.delFuncIsFinish reports the effect is done, then restores the mode
        // saved in MapDef.gameModeOld.
        case MapDef.GAME_MODE_PLANT_INSTALL:   //---------------------------------------------
            // 演出待ち
            if (!MapDef.delFuncIsFinish()) {
                return;
            }

            MapDef.gameMode = MapDef.gameModeOld;
            break;
        // After the effect finishes, the new plant with MapDef.buildNewAssetID is built; this
        // branch does not change gameMode itself.
        case MapDef.GAME_MODE_MAPPLANT_CREATE:   //---------------------------------------------
            // 演出待ち
            if (!MapDef.delFuncIsFinish()) {
                return;
            }

            mapPlant.BuildNewPlant_Main(MapDef.buildNewAssetID);
            break;
        default:
            break;
		}

        // スタックプラントのミッション発生
        OccurCheck_StockPlant();

        // ミッションウィンドウ：閉じた時の処理
        if (!MapDef.menuUItouchFlag && menuUItouchFlagOld) {
            // ミッションウィンドウ：新たに発生したミッションをすぐに実行する。
            if (missionMng != null) {
                // On the frame a menu closes, newly possible missions are checked at once. A
                // MapDef.freeBtlEnemyID other than -1 marks a free battle and enters an attack
                // balloon for that enemy.
                missionMng.MissionOccurCheck();
                Debug.Log("GameMain : MissionOccurCheck");

                // ミッションのバトル開始：フリーバトルと判定
                if (MapDef.freeBtlEnemyID != -1) {
                    Debug.Log("mission map battle entry");
                    mapAccessDB.EntryAttackBalloonGetType(MapDef.freeBtlEnemyID);
                }
            }
        }

        // Worked example: an offset of (10,4) last frame and (13,2) now adds (3,-2) to
        // MapDef.worldMapPosUp.
        ofsMapPos = mapCameraCtrl.GetCameraMove_MapPosOfset();
        Vector2 diffMapPos = ofsMapPos - ofsMapPosOld;
        MapDef.worldMapPosUp += diffMapPos;

        // Stored only after the edge test and the offset delta have both used the old values.
        menuUItouchFlagOld = MapDef.menuUItouchFlag;
        ofsMapPosOld = ofsMapPos;

        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            Vector2 pos = mapPlant.GetMyPlantPosRandom();
        }
    }

    //////////////////////////////////////////////////////////////////////////
    // タッチイベント
    void Main_Normal()
    {
        // No plant touches are handled while the mission window is open.
        if (missionMng.isMissionWindowActive()) {
            return;
        }

		//##### タッチイベント #####
		// touch down = DownBegan
		if (TouchEX.IsDownBegan(0)) {
			// Screen position, then camera draw position, then map position, in that order; the
			// same conversion chain is used by every touch handler below.
			Vector2 pos			 = TouchEX.GetPos(0);
			Vector2 drawPos 	 = TouchEX.GetDrawPos(mainCamera,pos);		// visible
			Vector2 worldMapPos  = mapPlant.DrawPos2mapPos(drawPos);     // location of drawPos in global world

            // Remembered for the touch-up comparison in a later frame.
            firstDrawPos = drawPos;
			firstPlantMapPos = mapPlant.GetPlantCenterMapPos(worldMapPos);

			// The area controller receives every touch-down, before any balloon check.
			mapArea.DownBegan(drawPos,worldMapPos);


            // Balloon taps are tested at touch-down, and only in normal UI mode with no window
            // open and the cooldown at 0.
            if (MapDef.gameUImode == MapDef.GAME_UI_MODE_NORMAL && !MapDef.menuWindowFlag && 
                MapDef.assetTouchTimer == 0 && mapPlant.IsVectorWithinDistance(firstDrawPos, drawPos, 60.0f) ) {

                Vector2 pltCenterMapPos = mapPlant.GetPlantCenterMapPos(worldMapPos);
                // Vector2.zero is the no-hit value returned by CheckBalloonPos.
                Vector2 HitMapPos = mapPlantList.CheckBalloonPos(drawPos, worldMapPos);
                if (HitMapPos != Vector2.zero) {
                    Debug.Log("hukidashi hit hitMapPos = " + HitMapPos + " plantCenterMapPos = " + pltCenterMapPos);
                    // OpenPlantTouchMenu_PushBalloon sets the cooldown to 5, so a touch-up within
                    // the next five frames falls into the "can not touch" branch instead of
                    // opening a second menu.
                    OpenPlantTouchMenu_PushBalloon(HitMapPos);
                    return;
                }
            }
		}

		// touch down = Down
		else if (TouchEX.IsDown(0))
		{

		}

		// touch up = UpBegan
		else if (TouchEX.IsUpBegan(0)) {
			Vector2 pos          = TouchEX.GetPos(0);
			Vector2 drawPos      = TouchEX.GetDrawPos(mainCamera,pos);       // visible
			Vector2 worldMapPos  = mapPlant.DrawPos2mapPos(drawPos); // location of drawPos in global world

            // The same gate as the balloon check: normal UI, no window, cooldown elapsed.
            if (MapDef.gameUImode == MapDef.GAME_UI_MODE_NORMAL && !MapDef.menuWindowFlag && MapDef.assetTouchTimer == 0) {
                // Movement of 60 draw units or more counts as a drag, which only shows position
                // text.
                if (mapPlant.IsVectorWithinDistance(firstDrawPos, drawPos, 60.0f)) {

                    Vector2 pltCenterMapPos = mapPlant.GetPlantCenterMapPos(worldMapPos);
    				// Vector2.zero means no plant was under the touch; the plant must also be the
    				// one found at touch-down.
    				if (pltCenterMapPos != Vector2.zero && 
                        mapPlant.IsTouchSamePlantMapPos(firstPlantMapPos, pltCenterMapPos)) {

                        Debug.Log("touch same pos : firstPlantMapPos = " + firstPlantMapPos + " plantCenterMapPos = " + pltCenterMapPos);

                        // The menu opens only for plants inside the player's territory that have
                        // no attack balloon record.
                        if (MapCmn.IsMapPosTerritory(pltCenterMapPos) &&
                            !GameResData.IsExistAttackBalloonData(pltCenterMapPos)) {

                            touchAssetDrawPos = drawPos;
                            OpenPlantTouchMenu(worldMapPos, pltCenterMapPos);
                            return;
                        }
                    }
                } 
                else {
                    Debug.Log("(!) not Touched Assets : worldMapPos = " + worldMapPos);
					// The codes -1 and -2 passed to TextDraw tell the drag case apart from the
					// blocked case below.
					textAssetPos.TextDraw(worldMapPos, -1);
                }
            } 
            else {
                Debug.Log("(!) can not touch Assets : worldMapPos = " + worldMapPos);
				textAssetPos.TextDraw(worldMapPos, -2);
            }
		}
    }

    void Main_Move()
    {
        // A second cooldown decrement that returns early, so touches stay ignored until it reaches
        // 0.
        if (MapDef.assetTouchTimer > 0) {
            MapDef.assetTouchTimer--;

            return;
        }
        // 建物をダブルタップ：次にタッチして確定　移動するボタン：現在破壊中建物の２つから選ぶ
        if (TouchEX.IsDownBegan(0)) {
            Vector2 pos = TouchEX.GetPos(0);
            Vector2 drawPos = TouchEX.GetDrawPos(mainCamera, pos);        // visible

            if (mapPlant.IsTouchSelectPlant(drawPos)) {
                SelectPlant(drawPos, true);
                mapCameraCtrl.SetValid(false);
            }
        }
        // touch down = Down
        else if (TouchEX.IsDown(0)) {
            Vector2 pos = TouchEX.GetPos(0);
            Vector2 drawPos = TouchEX.GetDrawPos(mainCamera, pos);        // visible

            // While the OK menu is shown, dragging does nothing to the plant.
            if (MapDef.buildOKMenuFlag) {

            }
            else if (MapDef.movePlantFlag) {
                // Each held frame moves the picked plant to the finger and hides the OK menu
                // buttons.
                mapCameraCtrl.SetValid(false);
                mapPlant.MoveSelectPlant(drawPos);
                gobjBuildOKMenu.SetActiveRecursively(false);
            }
        }

        else if (TouchEX.IsUpBegan(0)) {
            Vector2 pos = TouchEX.GetPos(0);
            Vector2 drawPos = TouchEX.GetDrawPos(mainCamera, pos);        // visible

            // 建物の移動：ドロップした位置にOKメニューがでる。
            if (MapDef.buildOKMenuFlag) 
            {

            }
            else if (MapDef.movePlantFlag)
            {
                // Releasing ends the drag and brings up the OK menu at the drop position.
                MapDef.movePlantFlag = false;
                MapDef.buildOKMenuFlag = true;
                mapPlant.SetBuilOKMenu(drawPos);
            }
        }


        // While the OK menu is active, its buttons are repositioned every frame from the plant's
        // current menu position.
        if (MapDef.buildOKMenuFlag) {
            Vector2 buildOKMenuPos = mapPlant.GetBuilOKMenuPos();
            buildOKMenu.SetMenuBtnPos(buildOKMenuPos);
        }

    }

    /// <summary>
    /// Forwards touch-down and touch-up, already converted to map positions, to mapArea for area
    /// selection.
    /// </summary>
    void Main_ExAreaSel()
    {

        //##### タッチイベント #####
        // touch down = DownBegan
        if (TouchEX.IsDownBegan(0)) {
            Vector2 pos = TouchEX.GetPos(0);
            Vector2 drawPos = TouchEX.GetDrawPos(mainCamera, pos);       // visible
            Vector2 worldMapPos = mapPlant.DrawPos2mapPos(drawPos);     // location of drawPos in global world

            mapArea.DownBegan(drawPos, worldMapPos);
        }

        // touch up = UpBegan
        else if (TouchEX.IsUpBegan(0)) {
            Vector2 pos = TouchEX.GetPos(0);
            Vector2 drawPos = TouchEX.GetDrawPos(mainCamera, pos);       // visible
            Vector2 worldMapPos = mapPlant.DrawPos2mapPos(drawPos); // location of drawPos in global world

            mapArea.UpBegan(drawPos, worldMapPos);
        }
    }

    void Main_ExAreaDec()
    {
    }

    void Main_BtlBalloonSel()
    {
    }

    /// <summary>
    /// Waits for the mission window to close, then moves on to the level-up step.
    /// </summary>
    void Main_MissionClearCheck()
    {
        if (!missionMng.isMissionWindowActive()) {
            MapDef.gameMode = MapDef.GAME_MODE_LEVEL_UP;
        }
    }

    void Main_LevelUp()
    {
        // Example: with levelExpTrg 120 and levelExp 100 the mode waits; once levelExp reaches 120
        // it continues to the stock plant window check.
        if (GameResData.levelExpTrg > GameResData.levelExp) {
            return;
        }

        CheckDrawWindow_GetStockPlant();
    }

    void Main_GetStockPlant()
    {
        // Stays in this mode until the window opened by CheckDrawWindow_GetStockPlant is closed,
        // then returns to normal.
        if (!MapDef.menuWindowFlag) {
            MapDef.gameMode = MapDef.GAME_MODE_NORMAL;
        }
    }

    private void SelectPlant(Vector2 drawPos, bool selectMovFlag)
    {
        // Selects the plant and moves it to the touch at once, then sets the flags Main_Move
        // expects: dragging and selected on, OK menu off.
        Debug.Log("SelectPlant : selectMovFlag = " + selectMovFlag);
        mapPlant.SetSelectPlant(drawPos, selectMovFlag);
        mapPlant.MoveSelectPlant(drawPos);

        MapDef.movePlantFlag = true;
        MapDef.selectPlantFlag = true;
        MapDef.buildOKMenuFlag = false;
    }

    /// <summary>
    /// Balloon tap counterpart of OpenPlantTouchMenu: it uses the same type rules but only acts
    /// when a timer has finished, never opens a window, and ends by setting the cooldown to 5.
    /// </summary>
    private void OpenPlantTouchMenu_PushBalloon(Vector2 pltCenterMapPos)
    {
        // mapPlantListID
        int mapPlantListID = mapPlant.GetListIDfromLayoutData(pltCenterMapPos);
        // The layout lookup gives the index into plantList; the cast assumes every entry is a
        // PlantData.
        PlantData plantData = (PlantData)mapPlantList.plantList[mapPlantListID];

        // get asset ID
        int assetID = plantData.plantID;
        int flipType = plantData.flipType;
        int plantType = MapCmn.GetPlantType(assetID);
        MapDef.selPlantListID = mapPlantListID;

        mapPlant.SetSelObjStatus(assetID, flipType, pltCenterMapPos);
        // A condition of 2 or less overrides the asset type, so even a shop in that state is
        // handled as a construction site.
        if (plantData.cnd <= 2) {
            plantType = MapDef.TYPE_CONSTRUCTION;
        }

        switch (plantType) {

        // 家、事務所
        case MapDef.TYPE_SHOPS:
        case MapDef.TYPE_PARKS: 
            // The warehouse uses its separate storage timer, reached through otherTimerID;
            // MapDef.selTimerID keeps that id for later steps.
            if (assetID == MapDef.PLANT_WAREHOUSE) {
                int otherTimerPltID = plantData.otherTimerID;
                int storageCnd = mapPlantList.GetOtherTimerCnd(plantData);
                MapDef.selTimerID = otherTimerPltID;
                // アップグレード終了
                if (storageCnd > 0 && storageCnd == MapDef.PL_OMP_FINISH) {
                    TouchStorage_Quick();
                    dbAccessStorage.GetTimer(mapPlantListID, (int)pltCenterMapPos.x, (int)pltCenterMapPos.y);
                }            
            }
            // アップグレード終了の判定
            else if (mapPlantList.IsUpgradeTimer(mapPlantListID)) {
                // アップグレード終了
                if (mapPlantList.IsUpgradeTimerComplete(mapPlantListID)) {
                    TouchUpgradeAsset_Quick();
                    mapAccessDB.DownloadAssetUpgradeTimer(mapPlantListID,
                        (int)pltCenterMapPos.x, (int)pltCenterMapPos.y);
                }
            }
            // みかじめ料収集
            else if (mapPlantList.IsTimerComplete(mapPlantListID)) {
                // アクセス前に演出開始
                TouchHousingAndBusiness_Quick(mapPlantListID);
                // 収集アクセス
                mapAccessDB.DownloadAssetCollectTimer((int)pltCenterMapPos.x, (int)pltCenterMapPos.y);
            }
            break;

        // 工場、軍事施設
        case MapDef.TYPE_FACTORIES:
            // アップグレード終了判定
            if (MapCmn.IsPlantUnitProduct(assetID)) {
                int otherTimerPltID = plantData.otherTimerID;
                int completeCnd = mapPlantList.GetOtherTimerCnd(plantData);
                MapDef.selTimerID = otherTimerPltID;
                if (completeCnd > 0 && completeCnd == MapDef.PL_OMP_FINISH) {
                    TouchUnitProduct_Quick(mapPlantListID);
                    dbAccessUnitProduct.GetTimer(otherTimerPltID, true);
                }
            }
            else if (assetID == MapDef.PLANT_MILITARY_BASE) {       // 育成受取
                int otherTimerPltID = plantData.otherTimerID;
                int completeCnd = mapPlantList.GetOtherTimerCnd(plantData);
                MapDef.selTimerID = otherTimerPltID;
                if (completeCnd > 0 && completeCnd == MapDef.PL_OMP_FINISH) {
                    Debug.Log("UnitEvo Local Timer == 0");
                    // Passing 0 selects the completed branch of TouchUnitEvolution.
                    TouchUnitEvolution(0);
                }
            }
            break;

        //--------
        case MapDef.TYPE_CONSTRUCTION:
            // An unfinished build does nothing here; OpenPlantTouchMenu shows its window instead.
            if (mapPlantList.IsBuildTimerComplete(mapPlantListID)) {
                mapAccessDB.DownloadAssetBuildTimer(mapPlantListID,
                    (int)pltCenterMapPos.x, (int)pltCenterMapPos.y, assetID);
            }
            break;

        //--------
        case MapDef.TYPE_FREES:
            break;
        case MapDef.TYPE_ROADS:
            break;
        case MapDef.TYPE_UTILITIES:
            break;
        }

        // Set for every plant type, including those whose branch did nothing.
        MapDef.assetTouchTimer = 5;
    }

    /// <summary>
    /// Tap handler for a plant: it classifies the plant like the balloon handler, but every state
    /// whose timer has not finished opens an info window with a sound, while finished states play
    /// their quick effect and request a download.
    /// </summary>
    private void OpenPlantTouchMenu(Vector2 worldMapPos, Vector2 pltCenterMapPos)
    {
        // mapPlantListID
        int mapPlantListID = mapPlant.GetListIDfromLayoutData(pltCenterMapPos);
        PlantData plantData = (PlantData)mapPlantList.plantList[mapPlantListID];

        // get asset ID
        int assetID = plantData.plantID;
        int flipType = plantData.flipType;
        int plantType = MapCmn.GetPlantType(assetID);
        MapDef.selPlantListID = mapPlantListID;

        mapPlant.SetSelObjStatus(assetID, flipType, pltCenterMapPos);
        if (plantData.cnd <= 2) {
            plantType = MapDef.TYPE_CONSTRUCTION;
        }

        switch (plantType) {

            // 家、事務所
        case MapDef.TYPE_SHOPS:
        case MapDef.TYPE_PARKS: 
            // A storage condition above 0 means an upgrade exists, finished or running; otherwise
            // the plain storage info window opens.
            if (assetID == MapDef.PLANT_WAREHOUSE) {
                int otherTimerPltID = plantData.otherTimerID;
                int storageCnd = mapPlantList.GetOtherTimerCnd(plantData);
                MapDef.selTimerID = otherTimerPltID;
                Debug.Log(" storageCnd = " + storageCnd);
                // アップグレード中
                if (storageCnd > 0) {
                    // アップグレード終了
                    if (storageCnd == MapDef.PL_OMP_FINISH) {
                        TouchStorage_Quick();
                        dbAccessStorage.GetTimer(mapPlantListID, (int)pltCenterMapPos.x, (int)pltCenterMapPos.y);
                    }
                    // アップグレード中
                    else {
                        Debug.Log("Storage Local Timer != 0  storageListID = " + otherTimerPltID);
                        audioSE.Play(41);
                        // The window shows the remaining storage upgrade time from timerStorage.
                        DrawAssetStorageWindow_Upgrading(assetID, plantType, timerStorage.GetTimerNow(otherTimerPltID));
                    }
                }
                else {
                    Debug.Log("Storage Not Upgrading");
                    audioSE.Play(41);
                    DrawAssetStorageWindow_Info(assetID, plantType, otherTimerPltID);
                }
            }
            // アップグレード終了の判定
            else if (mapPlantList.IsUpgradeTimer(mapPlantListID)) {
                // アップグレード終了
                if (mapPlantList.IsUpgradeTimerComplete(mapPlantListID)) {
                    TouchUpgradeAsset_Quick();
                    mapAccessDB.DownloadAssetUpgradeTimer(mapPlantListID,
                        (int)pltCenterMapPos.x, (int)pltCenterMapPos.y);
                }
                // アップグレード中
                else {
                    audioSE.Play(41);
                    DrawAssetWindow_Upgrading(assetID, plantType, mapPlantList.GetTimerNow(mapPlantListID));
                }
            }
            // みかじめ料収集
            else if (mapPlantList.IsTimerComplete(mapPlantListID)) {
                // アクセス前に演出開始
                TouchHousingAndBusiness_Quick(mapPlantListID);
                // 収集アクセス
                mapAccessDB.DownloadAssetCollectTimer((int)pltCenterMapPos.x, (int)pltCenterMapPos.y);
            }
            // 通常ウィンドウ
            else {
                audioSE.Play(41);
                DrawAssetWindow(assetID, plantType, mapPlantListID, mapPlantList.GetTimerNow(mapPlantListID));
            }

            break;

        //--------
        case MapDef.TYPE_FACTORIES:
            // This asset always gets the plain window with a timer of 0.
            if (assetID == MapDef.PLANT_NEWBIE_TRAIN) {
                audioSE.Play(41);
                DrawAssetWindow(assetID, plantType, mapPlantListID, 0);
            }
            // 育成受取
            else if (assetID == MapDef.PLANT_MILITARY_BASE) {       // 育成受取
                int otherTimerPltID = plantData.otherTimerID;
                int completeCnd = mapPlantList.GetOtherTimerCnd(plantData);
                MapDef.selTimerID = otherTimerPltID;
                // 進化アップグレード終了
                if (completeCnd > 0) {
                    if (completeCnd == MapDef.PL_OMP_FINISH) {
                        Debug.Log("UnitEvo Local Timer == 0");
                        TouchUnitEvolution(0);
                    }
                    // 進化アップグレード中
                    else {
                        Debug.Log("UnitEvo Local Timer != 0");
                        audioSE.Play(41);
                        DrawAssetWindowMilitary(assetID, plantType, true, unitEvo.GetTimerNow(otherTimerPltID));
                    }
                }
                // 通常ウィンドウ
                else {
                    Debug.Log("UnitEvo Timer not found");
                    audioSE.Play(41);
                    DrawAssetWindowMilitary(assetID, plantType, false, 0);
                }
            }
            // 軍事施設
            else {
                // Other factories follow the same pattern with unitProduct timers.
                int otherTimerPltID = plantData.otherTimerID;
                int completeCnd = mapPlantList.GetOtherTimerCnd(plantData);
                MapDef.selTimerID = otherTimerPltID;
                // 生産終了
                if (completeCnd > 0) {
                    if (completeCnd == MapDef.PL_OMP_FINISH) {
                        TouchUnitProduct_Quick(mapPlantListID);
                        dbAccessUnitProduct.GetTimer(otherTimerPltID, true);
                    }
                    // アップグレード中
                    else {
                        Debug.Log("UnitProduct Local Timer != 0");
                        audioSE.Play(41);
                        DrawAssetWindowMilitary(assetID, plantType, true, unitProduct.GetTimerNow(otherTimerPltID));
                    }
                }
                // 通常ウィンドウ
                else {
                    Debug.Log("UnitProduct Timer not found");
                    audioSE.Play(41);
                    DrawAssetWindowMilitary(assetID, plantType, false, 0);
                }
            }
            break;

        //--------
        case MapDef.TYPE_CONSTRUCTION:
            if (mapPlantList.IsBuildTimerComplete(mapPlantListID)) {
                mapAccessDB.DownloadAssetBuildTimer(mapPlantListID,
                    (int)pltCenterMapPos.x, (int)pltCenterMapPos.y, assetID);
            }
            else {
                Debug.Log("TYPE_CONSTRUCTION Local Timer != 0");
                audioSE.Play(41);
                DrawAssetWindow(assetID, plantType, mapPlantListID, mapPlantList.GetTimerNow(mapPlantListID));
            }
            break;

        //--------
        case MapDef.TYPE_FREES:
            // 空き地はウィンドウを出さない
            if (assetID == MapDef.PLANT_SPACE_PLANT || assetID == MapDef.PLANT_SPACE_PAVE) {

            }
            else {
                audioSE.Play(41);
                DrawAssetWindow(assetID, plantType, mapPlantListID, 0);
            }
            break;
        // Roads have no tap action.
        case MapDef.TYPE_ROADS:
            break;

        //--------
        case MapDef.TYPE_UTILITIES:
            // スタックプラント
            int stockPlantListID = GameResData.GetStockPlantListID((int)pltCenterMapPos.x, (int)pltCenterMapPos.y);
            int stockPltCnd = GameResData.stockPlantData[stockPlantListID].cnd;
            MapDef.selTimerID = stockPlantListID;

            // アップグレード終了
            if (stockPltCnd > 0) {
                // A finished upgrade requests the stock plant timer using the map plant list index
                // and position.
                if (stockPltCnd == MapDef.PL_OMP_FINISH) {
                    TouchUpgradeStockPlant_Quick();
                    dbAccessStockPlant.GetTimer(mapPlantListID, (int)pltCenterMapPos.x, (int)pltCenterMapPos.y);
                }
                // アップグレード中
                else {
                    audioSE.Play(41);
                    DrawAssetWindow_Upgrading(assetID, plantType, timerStockPlant.GetUpgradeTimerNow(stockPlantListID));
                }
            }
            else {
                Debug.Log(" stockPlantListID = " + stockPlantListID + " x = " + (int)pltCenterMapPos.x + " y = " + (int)pltCenterMapPos.y);
                audioSE.Play(41);
                DrawAssetStockPlantWindow_info(assetID, plantType, stockPlantListID);
            }

            break;
        }
    }

    // アセット建造タッチ：演出
    public void TouchConstruction_Quick(int listID)
    {
        // 建築演出
        PlantData plantData = (PlantData)mapPlantList.plantList[listID];
        // Finishes construction from the stored plant record: sound, completed plant at its saved
        // map position, mobs for the asset, clipping refresh, animation and then a save of the
        // entry.
        int assetID = plantData.plantID;
        int flipType = plantData.flipType;
        Vector2 pltArrMapPos = plantData.mapPos;

        // 7_建造完了
        audioSE.Play(36);
        mapPlant.BuildCompletePlant(pltArrMapPos, assetID, flipType, listID);
        mapMob.AddMob(assetID);
        mapPlant.SetClipping();

        // アップグレードの表現
        mapPlantList.StartAnim(listID);

        mapPlantList.SaveSelPlantData(listID);
    }

    // アセット建造タッチ
    public void TouchConstruction(int posX, int posY, int plantID)
    {
        // The list index is looked up by map position; -1 means no plant there, and then nothing
        // happens, including the tutorial and mission checks.
        Debug.Log("@@@@@@@ TouchConstruction : posX = " + posX + " posY = " + posY + " plantID = " + plantID);
        int listID = mapPlantList.GetListID(posX, posY);
        if (listID != -1) {
            TouchConstruction_Quick(listID);

            tutorial.ClearCheck(MapDef.ID_TUTO_ASSET_BUILD);

            // ミッションチェック：アセット建造と建造物
            if (missionCC != null) {
                missionCC.ClearCheck_AssetBuild(plantID);
            }

            // Starts the touch cooldown so that the completion tap cannot also open a menu.
            MapDef.assetTouchTimer = 5;
        }
    }

    // みかじめ料収集タッチ：演出
    public void TouchHousingAndBusiness_Quick(int listID)
    {
        // Only plays effects: the amounts come from the asset table for the plant's current level.
        // Shops show the XP effect and parks the coin effect, and no game state changes here.
        PlantData plantData = (PlantData)mapPlantList.plantList[listID];
        int assetID = plantData.plantID;
        int plantType = MapCmn.GetPlantType(assetID);
        int lv = plantData.level;
        int addCoin = DB_AssetData.GetUpgradeData_CollectCoins(assetID, lv);
        int addExp = DB_AssetData.GetUpgradeData_CollectXP(assetID, lv);
        Vector2 globalPos = mapPlant.MapPos2globalPos(plantData.mapPos);

        // 演出
        if (plantType == MapDef.TYPE_SHOPS) {
            particleCtrl.Draw(MapDef.PT_EXP_COLLECT, globalPos);
            effectCtrl.Play(MapDef.PT_EXP_COLLECT, globalPos, addExp);
            audioSE.Play(32);
        }
        if (plantType == MapDef.TYPE_PARKS) {
            particleCtrl.Draw(MapDef.PT_COIN_COLLECT, globalPos);
            effectCtrl.Play(MapDef.PT_COIN_COLLECT, globalPos, addCoin);
            audioSE.Play(31);
        }
    }

    // みかじめ料収集タッチ
    public void TouchHousingAndBusiness(int mapPosX, int mapPosY, int addCoin)
    {
        Debug.Log("@@@@@@ TouchHousingAndBusiness");
        int plantID = mapPlant.GetPlantIDfromLayoutData(mapPosX, mapPosY);
        // An out-of-range plant id is only logged; the method still goes on with it.
        if (plantID < 0 || plantID >= DB_AssetData.tblMax) {
            Debug.Log("!!!! TouchHousingAndBusiness mapPosX = " + mapPosX + " mapPosY = " + mapPosY + " plantID = " + plantID);
        }
        int plantType = MapCmn.GetPlantType(plantID);
        int listID = mapPlantList.GetListID(mapPosX, mapPosY);

        // The collect timer restarts, the balloon is hidden and reset to the business state, and
        // the entry is saved.
        mapPlantList.SetTimer(listID);
        mapPlantList.SetBalloonDrawFlag(listID, false);
        mapPlantList.SetBalloonCnd(listID, MapDef.PL_BAL_BUSINESS);
        mapPlantList.SaveSelPlantData(listID);

        // ミッションチェック：経験値収集、コイン収集
        if (plantType == MapDef.TYPE_SHOPS) {
            if (missionCC != null) {
                missionCC.ClearCheck_EXPCollect();
            }
        }
        if (plantType == MapDef.TYPE_PARKS) {
            if (missionCC != null) {
                missionCC.ClearCheck_CoinCollect();
            }
        }

        // Coins collected from an asset are reported whenever addCoin is above 0, whatever the
        // plant type.
        if (addCoin > 0) {
            missionCC.ClearCheck_CollectCoinFromAsset(addCoin);
        }
    }

    // アセットアップグレードタッチ：演出
    public void TouchUpgradeAsset_Quick()
    {
        // Lowers the count of upgrades running at the same time by one; the storage and stock
        // plant quick handlers do the same.
        GameResData.AddAssetSameUpgradeNum(-1);
    }

    // アセットアップグレードタッチ
    public void TouchUpgradeAsset(int posX, int posY)
    {
        Debug.Log("@@@@@@ TouchUpgradeAsset");
        // Applies a finished upgrade in order: balloon off, map chip refresh, animation, level up
        // by one, timer restart, then save.
        int listID = mapPlantList.GetListID(posX, posY);
        if (listID != -1) {
            // アップグレード演出
            audioSE.Play(36);
            mapPlantList.SetBalloonDrawFlag(listID, false);
            mapPlantList.SetBalloonCnd(listID, MapDef.PL_BAL_BUSINESS);
            mapPlant.UpdateMapChipParam(listID);

            // アップグレードの表現
            mapPlantList.StartAnim(listID);

            // レベルとタイマー
            mapPlantList.AddPlantLevel(listID);
            mapPlantList.SetTimer(listID);
            mapPlantList.SaveSelPlantData(listID);
        }
    }

    // アセットウィンドウ描画開始
    public void DrawAssetWindow(int plantID, int plantType, int plantListID, long timer)
    {
        // Fills the window with the plant's level from the map plant list and then shows it.
        // menuWindowFlag makes Update lock the camera until the window closes.
        mapWindow.SetDrawInitObj(plantID, plantType, false);
        mapWindow.SetText(plantID, plantType, false, timer, mapPlantList.GetPlantLevel(plantListID));
        mapWindow.SetTime(plantID, plantType);
        SetDrawWindow(true);
        MapDef.menuWindowFlag = true;

        // アップグレードボタン　グレー or 通常
        if (plantType == MapDef.TYPE_SHOPS ||
            plantType == MapDef.TYPE_PARKS)
        {
            // Only shops and parks get the upgrade check and an upgrade button that may be greyed
            // out; decorations get sell and move buttons instead.
            mapWindow.SetUpgradeCheckText(plantID, plantType, plantListID);
            mapWindow.SetUpgradeCheckFlag_Hide();
            mapWindow.SetUpgradeBtnDark_HandB(plantListID);
        }
        else if (plantType == MapDef.TYPE_FREES) {
            mapWindow.SetSellBtnDark_Deco(plantID);
            mapWindow.SetMoveSellButton_Deco(plantID);
        }
    }

    // アセットウィンドウ描画開始 アップグレード中
    public void DrawAssetWindow_Upgrading(int plantID, int plantType, long timer)
    {
        // Uses the construction layout with a limit bar, whatever the plant's real type.
        mapWindow.SetDrawInitObj(plantID, MapDef.TYPE_CONSTRUCTION, true);
        mapWindow.SetText_AssetUpgrading(plantID, timer);
        mapWindow.SetTime(plantID, plantType);
        SetDrawWindow(true);
        MapDef.menuWindowFlag = true;
    }

    // アセットウィンドウ描画開始
    public void DrawAssetStockPlantWindow_info(int plantID, int plantType, int listID)
    {
        mapWindow.SetDrawInitObj(plantID, plantType, false);
        // Here listID indexes GameResData.stockPlantData, not plantList, and the level shown comes
        // from that record.
        int plantLv = GameResData.stockPlantData[listID].level;
        mapWindow.SetText(plantID, plantType, false, 0, plantLv);
        mapWindow.SetTime(plantID, plantType);
        SetDrawWindow(true);
        mapWindow.SetUpgradeCheckText(plantID, plantType, listID);
        mapWindow.SetUpgradeCheckFlag_Hide();
        mapWindow.SetUpgradeBtnDark_StockPlant(listID);
        MapDef.menuWindowFlag = true;
    }

    public void DrawAssetStockPlantWindow_Upgrading(int plantID, int plantType, long timer)
    {
        // Set up with plant id 0 and the PLANT_WAREHOUSE upgrading text; only SetTime receives the
        // given plantID.
        mapWindow.SetDrawInitObj(0, MapDef.TYPE_CONSTRUCTION, true);
        mapWindow.SetText_AssetUpgrading(MapDef.PLANT_WAREHOUSE, timer);
        mapWindow.SetTime(plantID, plantType);
        SetDrawWindow(true);
        MapDef.menuWindowFlag = true;
    }

    // アセットアップグレードタッチ：演出
    public void TouchUpgradeStockPlant_Quick()
    {
        GameResData.AddAssetSameUpgradeNum(-1);
    }

    // アセットアップグレードタッチ
    public void TouchUpgradeStockPlant(int posX, int posY)
    {
        Debug.Log("@@@@@@ TouchUpgradeStockPlant");
        // Both the map plant entry and the stock plant record must exist for that position, or
        // nothing happens.
        int listID = mapPlantList.GetListID(posX, posY);
        int stockListID = GameResData.GetStockPlantListID(posX, posY);
        if (listID != -1 && stockListID != -1) {
            PlantData plantData = (PlantData)mapPlantList.plantList[listID];
            int spType = MapCmn.GetStockPlantType(plantData.plantID);
            // アップグレード演出
            audioSE.Play(36);
            mapPlantList.SetBalloonDrawFlag(listID, false);
            mapPlantList.SetBalloonCnd(listID, MapDef.PL_BAL_BUSINESS);
            mapPlant.UpdateMapChipParam(listID);

            // アップグレードの表現
            mapPlantList.StartAnim(listID);

            // レベルとタイマー
            mapPlantList.AddPlantLevel_StockPlant(listID, stockListID);
            // After the level rises, the stock plant upgrade timer is marked finished and its
            // maximum is reset from the stock plant type.
            timerStockPlant.SetUpgradeTimerFinish(stockListID);
            timerStockPlant.SetTimerMax(spType);
        }
    }

    public void DrawAssetStorageWindow_Info(int plantID, int plantType, int listID)
    {
        // Uses the storage window layout and storage text for the record at listID.
        mapWindow.SetDrawInitObj(plantID, MapDef.TYPE_XX_STORAGE, false);
        mapWindow.SetText_StorageInfo(plantID, plantType, listID);
        SetDrawWindow(true);
        mapWindow.SetUpgradeCheckText(plantID, plantType, listID);
        mapWindow.SetUpgradeCheckFlag_Hide();
        mapWindow.SetUpgradeBtnDark_Storage(listID);
        MapDef.menuWindowFlag = true;
    }

    public void DrawAssetStorageWindow_Upgrading(int plantID, int plantType, long timer)
    {
        // Always set up as a warehouse in construction layout with a limit bar.
        mapWindow.SetDrawInitObj(MapDef.PLANT_WAREHOUSE, MapDef.TYPE_CONSTRUCTION, true);
        mapWindow.SetText_AssetUpgrading(MapDef.PLANT_WAREHOUSE, timer);
        mapWindow.SetTime(plantID, plantType);
        SetDrawWindow(true);
        MapDef.menuWindowFlag = true;
    }

    // アセットウィンドウ描画開始 軍事施設
    public void DrawAssetWindowMilitary(int plantID, int plantType, bool limitbarFlag, long timer)
    {
        // The time row is set only when a limit bar is shown. The level passed to SetText is
        // always 0.
        mapWindow.SetDrawInitObj(plantID, MapDef.TYPE_FACTORIES, limitbarFlag);
        mapWindow.SetText(plantID, plantType, limitbarFlag, timer, 0);
        if (limitbarFlag) {
            mapWindow.SetTime(plantID, plantType);
        }
        SetDrawWindow(true);
        MapDef.menuWindowFlag = true;

        // Opening the window for plant id 34 counts as a tutorial step.
        if (plantID == 34) {
            tutorial.ClearCheck(MapDef.ID_TUTO_1ST_BATTLE_TAP_NO);
        }
        mapWindow.SetCompUnitText_Millitary(plantID, limitbarFlag);
    }

    // ユニット完成タッチ：演出
    public void TouchUnitProduct_Quick(int listID)
    {
        // Plays only a particle and a sound at the plant's world position; the unit state changes
        // in TouchUnitProduct.
        PlantData plantData = (PlantData)mapPlantList.plantList[listID];
        Vector2 globalPos = mapPlant.MapPos2globalPos(plantData.mapPos);
        particleCtrl.Draw(MapDef.PT_EXP_COLLECT, globalPos);
        audioSE.Play(40);
    }

    // ユニット完成タッチ
    public void TouchUnitProduct(int posX, int posY)
    {
        Debug.Log("@@@@@@ TouchUnitProduct");
        // Marks the balloon complete and sets the unit production record, found through
        // otherTimerID, to complete.
        int listID = mapPlantList.GetListID(posX, posY);
        if (listID != -1) {
            mapPlantList.SetBalloonComplete_UnitProduct(listID);
            mapPlantList.SetBalloonCnd(listID, MapDef.PL_BAL_BUS_COMP_UNIT_PRODUCT);
            PlantData plantData = (PlantData)mapPlantList.plantList[listID];
            unitProduct.SetCondComplete(plantData.otherTimerID);
        }
    }

    // ユニット完成タッチ
    public void TouchUnitEvolution(int timer)
    {
        // Works on MapDef.selPlantListID, which the touch handlers set, so it needs a plant to
        // have been selected first.
        int listID = MapDef.selPlantListID;
        PlantData plantData = (PlantData)mapPlantList.plantList[listID];
        int otherTimerPltID = plantData.otherTimerID;    // timerStorageID
        int assetID = plantData.plantID;
        int plantType = MapCmn.GetPlantType(assetID);

        // アップグレード完了
        if (timer == 0) {
            // A timer of 0 completes the evolution and forwards to the evolution button handler;
            // any other value reopens the military window with that time.
            audioSE.Play(40);
            mapPlantList.SetBalloonComplete_UnitProduct(listID);
            mapPlantList.SetBalloonCnd(listID, MapDef.PL_BAL_BUS_COMP_UNIT_PRODUCT);
            unitEvo.SetCondComplete(otherTimerPltID);

            mapEventReceiver.PushButton_Evolution();
        }
            // アップグレード中
        else {
            audioSE.Play(41);
            DrawAssetWindowMilitary(assetID, plantType, true, timer);
        }
    }

    // 倉庫ユニット格納タッチ：演出
    public void TouchStorage_Quick()
    {
        GameResData.AddAssetSameUpgradeNum(-1);
    }

    // 倉庫ユニット格納タッチ
    public void TouchStorage(int posX, int posY)
    {
        Debug.Log("@@@@@@ TouchStorage");
        // Needs both the map plant entry and the storage record for the position; the storage
        // record is marked complete before the level rises.
        int listID = mapPlantList.GetListID(posX, posY);
        int storageListID = GameResData.GetStorageDataListID(posX, posY);
        if (listID != -1 && storageListID != -1) {
            // アップグレード演出
            audioSE.Play(36);
            mapPlantList.SetBalloonDrawFlag(listID, false);
            mapPlantList.SetBalloonCnd(listID, MapDef.PL_BAL_BUS_COMP_UNIT_PRODUCT);
            timerStorage.SetCondComplete(storageListID);
            mapPlant.UpdateMapChipParam(listID);

            // アップグレードの表現
            mapPlantList.StartAnim(listID);

            // レベルとタイマー
            mapPlantList.AddPlantLevel_Storage(listID, storageListID);
        }
    }

    public void SetDrawWindow(bool flag)
    {
        // Shows or hides the main info window; callers set MapDef.menuWindowFlag separately.
        mapWindow.SetDrawFlag(flag);
    }

    public void SetDrawWindow_UpgradeCheck(bool flag)
    {
        mapWindow.SetDrawFlag_UpgradeCheck(flag);
    }

    public void ChangeMode_Move()
    {
        // Reuses the position of the tap that opened the plant menu, so this must follow
        // OpenPlantTouchMenu.
        Vector2 worldMapPos = mapPlant.DrawPos2mapPos(touchAssetDrawPos);
        MapDef.gameMode = MapDef.GAME_MODE_MOVE;

        MapDef.buildNewPlantFlag = false;
        mapPlant.GetMapPosPlantID(worldMapPos);

        // Selecting with selectMovFlag false, then clearing movePlantFlag, leaves the plant in
        // place with the OK menu shown at once; a later touch-down on the plant in Main_Move
        // starts dragging.
        SelectPlant(touchAssetDrawPos, false);
        MapDef.gameUImode = MapDef.GAME_UI_MODE_MOVEPLANT;
        MenuCommon.CloseHUDMenu();

        MapDef.movePlantFlag = false;
        MapDef.buildOKMenuFlag = true;
        mapPlant.SetBuilOKMenu(touchAssetDrawPos);
        Vector2 buildOKMenuPos = mapPlant.GetBuilOKMenuPos();
        buildOKMenu.SetMenuBtnPos(buildOKMenuPos);
    }

    private void OccurCheck_StockPlant()
    {
        // A one-shot request: it checks for an expansion mission at the next count, for example
        // current count 3 gives 4, and then clears the flag.
        if (MapDef.stockPlantMissionFlag) {
            int spAreaNum = GameResData.stockPlantTypeData[MapDef.attackStockPlantType].num + 1;
            // 次の解放数に該当するマス目数かを調べる。
            Debug.Log("QQQQQQQQQ OccurCheck_StockPlant : attackStockPlantType = " + MapDef.attackStockPlantType + " stockPlantAreaNum = " + spAreaNum);
            missionMng.OccurCheck_ExpansionResourcesAsset(MapDef.attackStockPlantType, spAreaNum);

            MapDef.stockPlantMissionFlag = false;
        }
    }

    private void CheckDrawWindow_GetStockPlant()
    {
        // -1 means no stock plant was taken, so play returns to normal mode; otherwise the capture
        // window opens and the game waits in STOCKPLANT_GET until it closes.
        if (MapDef.occupiedStockPlantType != -1) {

            mapWindow.SetDrawInitObj_WndGetStockPlant();
            mapWindow.SetText_WndGetStockPlant(MapDef.occupiedStockPlantType);
            SetDrawWindow(true);
            MapDef.menuWindowFlag = true;

            MapDef.gameMode = MapDef.GAME_MODE_STOCKPLANT_GET;
        }
        else {
            MapDef.gameMode = MapDef.GAME_MODE_NORMAL;
        }
    }

    public void PlayMapBGM_Attack()
    {
        // Switches the map music to the march track.
        audioBGM.PlayMapBGM(MapDef.BGM_MARCH);
    }

    public void PlayMapBGM_Next() {
        // Advances to the next map track, then plays whatever id MapDef.nowMapBgmID holds
        // afterwards.
        audioBGM.SetPlayMapBGM_Next();
        audioBGM.Play(MapDef.nowMapBgmID);
    }


    /// <summary>
    /// Null until StartMission assigns it, and Update skips the revolver check while it is null.
    /// </summary>
    private Revolver mRevolver;
}
