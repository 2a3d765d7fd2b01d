/*
 * Static helpers around the world map state held in MapDef. One method group resets that shared
 * state. Another converts between plant IDs, layout IDs, 12x12 area indices and map cell
 * positions, and classifies plant IDs. The rest derives draw priorities, walks a spiral of
 * positions around a point, applies level-up rewards and moves the game mode into communication
 * wait. Every method is static and reads or writes MapDef fields directly, so the order of calls
 * decides what other map code sees.
 */
using UnityEngine;

public class MapCmn : MonoBehaviour {
	/// <summary>
	/// Resets only the BGM counters and the occupied stock plant type, which InitMapDef leaves
	/// alone, so these survive later InitMapDef calls.
	/// </summary>
	public static void InitMapDefFirst ( ) {
		MapDef.nowMapBgmRepCnt = 0;
		MapDef.nowMapBgmID = 0;
		MapDef.occupiedStockPlantType = -1;
	}
	//************************************************************
	public static void InitMapDef ( ) { 
		// Starting in MODE_INIT with gameModeOld equal to it means that a later
		// SetGameMode_CommuWait saves MODE_INIT as the mode to return to.
		MapDef.gameMode = MapDef.MODE_INIT;
		MapDef.gameModeOld = MapDef.gameMode;
		MapDef.gameUImode = MapDef.UIMODE_MAP;
		
		MapDef.selectPlantFlag = false;
		MapDef.movePlantFlag = false;
		MapDef.setPlantOKFlag = true;
		MapDef.buildNewPlantFlag = false;
		MapDef.selectRoadFlag = false;
		MapDef.selectRoadType = -1;
		MapDef.stockPlantMissionFlag = false;
		MapDef.worldMapPosUp = new Vector2 (MapDef.AREA_FIRST_X, MapDef.AREA_FIRST_Y);
		
		// Reset to -1 here, although the field initializer in MapDef gives 0.
		MapDef.selPlantListID = -1;
		MapDef.selTimerID = 0;
		MapDef.buildOKMenuFlag = false;
		MapDef.menuUItouchFlag = false;
		MapDef.menuWindowFlag = false;
		MapDef.attackBalloonFlag = false;
		MapDef.assetTouchTimer = 0;
		
		MapDef.attackAreaPos = new Vector2 (0f, 0f);
		MapDef.attackStockPlantType = 0;
		MapDef.attackMapPos = new Vector2 (0f, 0f);
		
		MapDef.attackBattleType = 0;
		MapDef.attackEnemyID = 0;
		MapDef.attackEnemyLevel = 0;
		
		MapDef.nextScene = 0;
		MapDef.mobNumMax = 0;
		
		// 次エリア解放時開放関係
		MapDef.nextArea_UnlockedLevel = 0;
		MapDef.nextArea_BuyingCost1 = 0;
		MapDef.nextArea_BuyingCost2 = 0;
		MapDef.nextArea_BuyingCost3 = 0;
		MapDef.nextArea_ExpandTime = 0;
		MapDef.nextArea_EnemyID = 0;
		MapDef.nextArea_BalloonText = string.Empty;
		
		// レベルアップ報酬
		MapDef.lvupGetCoin = 0;
		MapDef.lvupChangeDeckCost = 0;
		MapDef.lvupChangeMaxPopulation = 0;
		MapDef.lvupChangeMaxHP = 0;
		
		// フリーバトル
		MapDef.freeBtlEnemyID = -1;
		
		// ミッションクリア判定
		MapDef.needWineNum = 0;
		
		// 課金タイマー関係
		MapDef.isTimerDownloadEnd = false;
	}
	
	//************************************************
	// plantID からOLD 植物レイアウトID を求める
	public static int GetPlantLayoutData (int plantID, int flipType) {
		// Each plant gets four consecutive layout IDs, one per flip type 0 to 3, starting at 1225.
		// For example plantID 3 with flip 2 gives 1225 + 12 + 2 = 1239. GetPlantID and GetFlipType
		// invert this only while flipType stays in 0..3.
		return MapDef.PLANT_FIRST_NUM + (plantID * 4) + flipType;
	}
	
	// 植物レイアウトID から、plantIDを求める
	// -1で植物無し
	public static int GetPlantID (int pltLayoutID) {
		// Any ID below PLANT_FIRST_NUM is a land or other chip, so it maps to PLANT_NONE (-1). For
		// 1239, (1239 - 1225) / 4 = 3.
		if (pltLayoutID < MapDef.PLANT_FIRST_NUM) {
			return MapDef.PLANT_NONE;
		} 
		return ((pltLayoutID - MapDef.PLANT_FIRST_NUM) / 4);
	}
	
	// 植物レイアウトID から、植物の反転方法を求める
	// 0なら植物無し
	public static int GetFlipType (int pltLayoutID) {
		if (pltLayoutID < MapDef.PLANT_FIRST_NUM) {
			return MapDef.CHIP_FLIP_NONE;
		} 
		// For 1239, (1239 - 1225) % 4 = 2; IDs below the plant range give CHIP_FLIP_NONE (0).
		return ((pltLayoutID - MapDef.PLANT_FIRST_NUM) % 4);
	}


	//************************************************
	// plantID から植物のタイプを求める
	public static int GetPlantType (int plantID) {
		if ((plantID < 0) || (plantID >= DB_AssetData.tblMax)) {
			Debug.Log ("!!!! GetPlantType : plantID = " + plantID);
		}
		// The range check above only writes a log line; the lookup still runs with the same
		// plantID.
		return DB_AssetData.tbl [plantID].type;
	}

	//************************************************
	// 植物AreaID から、12x12の領域ID X を取得

	public static int GetAreaNumX (int mapPosX) {
		// Map cells 72 to 215 fall into areas 0 to 11. For example x = 100 gives (100 - 72) / 12 =
		// 2, while x = 216 gives 12 and is rejected as -1.
		if (mapPosX < MapDef.WORLD_UP_X) {
			return -1;
		}
		
		int uraX = mapPosX - MapDef.WORLD_UP_X;
		int areaX = uraX / MapDef.FIELD_X;

		// Compares against FIELD_X because the world also has 12 areas per side, each FIELD_X
		// cells wide.
		if ((areaX < 0) || (areaX >= MapDef.FIELD_X)) {
			return -1;
		}
		return areaX;
	}

	//************************************************
	// 植物AreaID から、12x12の領域ID Y を取得
	public static int GetAreaNumY (int mapPosY) {
		// Same mapping as GetAreaNumX on the Y axis, with cells 72 to 215 giving 0 to 11 and
		// everything else -1.
		if (mapPosY < MapDef.WORLD_UP_Y) {
			return -1;
		}
		
		int uraY = mapPosY - MapDef.WORLD_UP_Y;
		int areaY = uraY / MapDef.FIELD_Y;
		
		if ((areaY < 0) || (areaY >= MapDef.FIELD_Y)) {
			return -1;
		}
		return areaY;
	}

	/// <summary>
	/// Last cell of the area counted from 0, without the WORLD_UP offset. Area (2, 3) gives (35,
	/// 47).
	/// </summary>
	public static Vector2 GetDownMapPos (Vector2 areaPos) {
		int posX = ((int)areaPos.x + 1) * MapDef.FIELD_X - 1;
		int posY = ((int)areaPos.y + 1) * MapDef.FIELD_Y - 1;
		
		return new Vector2 ((float)posX, (float)posY);
	}

	/// <summary>
	/// Last cell of the area in world cells. Area 2 gives 3 * 12 - 1 + 72 = 107.
	/// </summary>
	public static Vector2 GetAreaDownMapPos (int areaPosX, int areaPosY) {
		int posX = (areaPosX + 1) * MapDef.FIELD_X - 1 + MapDef.WORLD_UP_X;
		int posY = (areaPosY + 1) * MapDef.FIELD_Y - 1 + MapDef.WORLD_UP_Y;
		
		return new Vector2 ((float)posX, (float)posY);
	}
	
	//************************************************
	// 植物の中心座標を求める
	public static Vector2 GetAreaCenterMapPos (int areaPosX, int areaPosY) {
		// Half an area back from the last cell. Area 2 gives 107 - 6 = 101, inside the span
		// 96..107.
		int posX = (areaPosX + 1) * MapDef.FIELD_X - 1 + MapDef.WORLD_UP_X - (MapDef.FIELD_X / 2);
		int posY = (areaPosY + 1) * MapDef.FIELD_Y - 1 + MapDef.WORLD_UP_Y - (MapDef.FIELD_Y / 2);
		
		return new Vector2 ((float)posX, (float)posY);
	}

	//************************************************
	// 植物の領域の左上端に位置するマップポジションを求める
	public static Vector2 GetAreaUpMapPos (int areaPosX, int areaPosY) {
		// First cell of the area. Area 2 gives 24 + 72 = 96, so together with GetAreaDownMapPos
		// the area spans 96..107.
		int posX = (areaPosX * MapDef.FIELD_X) + MapDef.WORLD_UP_X;
		int posY = (areaPosY * MapDef.FIELD_Y) + MapDef.WORLD_UP_Y;
		
		return new Vector2 ((float)posX, (float)posY);
	}

	//************************************************
	// Plant から StockPlantType を求める
	public static int GetStockPlantType (int plantID) {
		// Must stay the exact inverse of GetPlantIdFromStkPlantType: 9 to 0, 10 to 1, 36 to 2, and
		// every other ID to PLANT_NONE.
		switch (plantID) {
		case 9:		// 武道場
			return (0);
			
		case 10:	// ナイトクラブ
			return (1);

		case 36:	// クラッズ着メロ
			return (2);
			
		default:
			break;
		}
		
		return (MapDef.PLANT_NONE);
	}

	//************************************************
	// StockPlantType からplantに変換
	public static int GetPlantIdFromStkPlantType (int stkPlantType) {
		// Inverse of GetStockPlantType; any value outside 0..2 gives PLANT_NONE.
		switch (stkPlantType) {
		case 0:		//武道場
			return 9;
			
		case 1:		// ナイトクラブ
			return 10;
			
		case 2:	// クラッズ着メロ
			return 36;

		default:
			break;
		}
		
		return (MapDef.PLANT_NONE);
	}
	
	//-------------------------------------------------------------
	public static float GetPriority (int basePri, int mapPosX, int mapPosY, int sizeX, int sizeY, int flipType) {
		// Half of the extra cells a footprint has beyond 1x1. A 2x2 plant gives (1 + 1) / 2 = 1,
		// which pulls its priority back to that of its middle.
		float tobashi = (float)(sizeX - 1 + (sizeY - 1)) / 2.0f;
		
		float xx;
		
		// The tie-breaker x / 1000 is at most 0.288 on a 288-wide world. One step of x + y moves
		// the value by 0.5, so the tie-breaker only orders cells on the same diagonal. Its sign
		// flips for any non-zero flip type.
		float ax = (float)mapPosX / 1000.0f;
		if (flipType == MapDef.CHIP_FLIP_NONE) {
			xx = ax;
		} else {
			xx = -ax;
		}
		
		// The value falls as x + y grows. For example base -200 at (100, 100) with a 2x2 footprint
		// and no flip gives -200 - 199 / 2 + 0.1 = -299.4.
		float pri = (float)basePri - (float)(mapPosX + mapPosY - tobashi) / 2.0f + xx;
		
		return pri;
	}
	
	//------------------------------------------------------------
	// plantのプライオリティを算出
	public static float GetPlantPriority (int mapPosX, int mapPosY, int sizeX, int sizeY, int flipType) {
		return (MapCmn.GetPriority (MapDef.PRI_PLANT_BASE, mapPosX, mapPosY, sizeX, sizeY, flipType));
	}

	//------------------------------------------------------------
	// plantのプライオリティを算出
	public static float GetPlantPriority (int mapPosX, int mapPosY, int sizeX, int sizeY) {
		return (MapCmn.GetPlantPriority (mapPosX, mapPosY, sizeX, sizeY, MapDef.CHIP_FLIP_NONE));
	}

	//------------------------------------------------------------
	// plantのプライオリティを算出
	public static float GetPlantPriority (Vector2 mapPos, int sizeX, int sizeY) {
		// The float position is truncated by the int casts, so 10.9 is treated as cell 10.
		return (MapCmn.GetPlantPriority ((int)mapPos.x, (int)mapPos.y, sizeX, sizeY, MapDef.CHIP_FLIP_NONE));
	}

	//------------------------------------------------------------
	// 公道かどうかの判定
	public static bool IsPlantRoad4x4 (int plantID) {
		// Road pieces of one kind occupy a closed range of plant IDs, 18..27 here and 51..60 for
		// 2x2 roads.
		if ((plantID >= 18) && (plantID <= 27)) {
			// 公道
			return (true);
		}
		return (false);
	}

	//------------------------------------------------------------
	// 公道かどうかの判定
	public static bool IsPlantRoad2x2 (int plantID) {
		if ((plantID >= 51) && (plantID <= 60)) {
			// 公道
			return (true);
		}
		return (false);
	}
	
	//------------------------------------------------------------
	// 公道タイプ取得
	public static int GetPlantRoadType (int plantID) {
		// Returns 0 for 4x4 roads, 1 for 2x2 roads and -1 for any other plant.
		if (MapCmn.IsPlantRoad4x4 (plantID)) {
			return (0);
		}

		if (MapCmn.IsPlantRoad2x2 (plantID)) {
			return (1);
		}
		
		return (-1);
	}
	
	//------------------------------------------------------------
	// 街のすべての敷地をライトアップするためのIDを取得
	public static int GetPlantRoadID (int plantID) {
		// Every 4x4 road collapses to 27 and every 2x2 road to 60, so all pieces of one road kind
		// share a single ID. Non-road plants pass through unchanged.
		if (MapCmn.IsPlantRoad4x4 (plantID)) {
			return (27);
		}
		
		if (MapCmn.IsPlantRoad2x2 (plantID)) {
			return (60);
		}
		
		return (plantID);
	}
	
	//------------------------------------------------------------
	// 道かどうかのチェック
	// 4x4 or 2x2 の公道だったらtrueを返却し、それ以外の区画ならfalseを返却する
	public static bool IsPlantRoad (int plantID) {
		if (MapCmn.IsPlantRoad4x4 (plantID)) {
			return (true);
		}

		if (MapCmn.IsPlantRoad2x2 (plantID)) {
			return (true);
		}
		
		return (false);
	}

	//------------------------------------------------------------
	// 生産ユニット系かどうかの判定
	public static bool IsPlantUnitProduct (int plantID) {
		if ((plantID == 34) || 			// 格納庫
		    (plantID == 8) ||			// 作戦室
		    (plantID == 35)) {			// 改造工場
			return (true);
		}
		return (false);
	}

	//------------------------------------------------------------
	// 生産系or育成ユニットかどうかの判定
	public static bool IsPlantUnitWithTimer (int plantID) {
		// Same IDs as IsPlantUnitProduct plus 84.
		if ((plantID == 34) || 			// 格納庫
		    (plantID == 8) ||			// 作戦室
		    (plantID == 35) ||			// 改造工場
		    (plantID == 84)) {			// 育成室
			return (true);
		}
		return (false);
	}
	
	//------------------------------------------------------------
	// 植物の中心があるエリアタイプが領土かどうかの判定
	public static bool IsMapPosTerritory (int mapPosX, int mapPosY) {
		// 領土上にあるか判定
		int areaX = MapCmn.GetAreaNumX (mapPosX);
		int areaY = MapCmn.GetAreaNumY (mapPosY);
		// GetAreaNumX and GetAreaNumY return -1 outside the world, and this check keeps that -1
		// away from the areaData index. Only the AREA_TERRITORY state (5) counts as territory.
		if ((areaX >= 0) && (areaX < MapDef.FIELD_X) &&
			(areaY >= 0) && (areaY < MapDef.FIELD_Y) &&
		    (GameResData.areaData [areaX, areaY] == MapDef.AREA_TERRITORY)) {
			return (true);
		}
		return (false);
	}

	//------------------------------------------------------------
	// 植物の中心があるエリアタイプが領土かどうかの判定
	public static bool IsMapPosTerritory (Vector2 mapPos) {
		int mapPosX = (int)mapPos.x;
		int mapPosY = (int)mapPos.y;
		
		return (MapCmn.IsMapPosTerritory (mapPosX, mapPosY));
	}

	//------------------------------------------------------------
	// バトル敵の設定
	public static void SetFreeBattleEnemyID (int freeBtlEnemyID) {
		MapDef.freeBtlEnemyID = freeBtlEnemyID;

		Debug.Log ("!!! SetFreeBattleEnemyID : freeBtlEnemyID = " + freeBtlEnemyID);
	}

	//------------------------------------------------------------
	// レベルアップの報酬品名をセット
	public static void SetLevelupReward (int nowLv) {
		// コインと生命力はここではセットしない
		MapDef.lvupGetCoin = DB_UniversalData.expLvData [nowLv - 1].coin;
		// Levels are 1-based, so level n reads row n - 1, and nowLv must be at least 1. Only the
		// MapDef reward fields are filled; AddLevelupReward applies them.
		MapDef.lvupChangeDeckCost = DB_UniversalData.expLvData [nowLv - 1].deckCost;
		MapDef.lvupChangeMaxPopulation = DB_UniversalData.expLvData [nowLv - 1].maxPopulation;
		MapDef.lvupChangeMaxHP = DB_UniversalData.expLvData [nowLv - 1].maxHP;

		Debug.Log ("LLLL Levelup : getCoin = " + MapDef.lvupGetCoin + 
		           " lvupChangeDeckCost = " + MapDef.lvupChangeDeckCost + 
		           " changeMaxPopolation = " + MapDef.lvupChangeMaxPopulation);
	}
	
	//------------------------------------------------------------
	// レベルアップの報酬をセット
	public static void AddLevelupReward (int nowLv) {
		// レベルアップの場合
		GameResData.AddCoin (MapDef.lvupGetCoin);
		// Uses the values stored by SetLevelupReward, which must run first; nowLv is not read.
		// Coins are added, while deck cost, population and max HP are replaced, and HP is refilled
		// to the new maximum.
		GameResData.deckCost = MapDef.lvupChangeDeckCost;
		GameResData.population_max = MapDef.lvupChangeMaxPopulation;
		GameResData.hp = MapDef.lvupChangeMaxHP;
		GameResData.hp_max = MapDef.lvupChangeMaxHP;
	}
	
	//------------------------------------------------------------
	public static bool IsLvupPlant (int plantType) {
		// Plant types 0, 2, 5 and 7 return true; every other type returns false.
		switch (plantType) {
			case 0 :
			case 2 :
			case 5 :
			case 7 :
				return true;

			default :
				break;
		}
		
		return false;
	}

	//------------------------------------------------------------
	public static Vector2 SearchPosRound(Vector2 centerMapPos, int seachCnt) {
		// スパイラルで移動探索
		int[,] dirIndex_rightDelta = new int[,] {
			{0, 0},		// 右下
			{0, -1},	// 左下
			{-1, -1},	// 左上
			{-1, 0},	// 右上
		};
		
		// Row d of each table serves direction d: dirIndex_rightDelta picks the corner a side
		// starts from, in units of the side length, and dirIndex_upDelta gives the step along that
		// side.
		int[,] dirIndex_upDelta = new int[,] {
			{0, -1},	// 右下
			{-1, 0},	// 左下
			{0, 1},		// 左上
			{1, 0},		// 右上
		};

		// 現在の半径
		int lap = CalLap(seachCnt);
		// Lap L holds counts (2L)^2 to (2L+2)^2 - 1, so pos4 runs from 0 to 8L + 3.
		int pos4 = seachCnt - lap * 2 * (lap * 2);	// 半径の中の値
		int moveMax = (lap * 2 + 1);	// １辺の数
		
		// With sides of 2L + 1 positions, pos4 splits into four sides, so currDir is 0 to 3.
		int currDir = pos4 / moveMax;
		int currPos = pos4 % moveMax;

		// Trace for counts 0 to 3 (lap 0): offsets (0,0), (0,-1), (-1,-1), (-1,0), a 2x2 block.
		// Count 4 starts lap 1 at (1,1), and count 7 moves to (1,-2), ringing that block.
		int diffX = lap + (dirIndex_rightDelta[currDir, 0] * moveMax) + (dirIndex_upDelta[currDir, 0] * currPos);
		int diffY = lap + (dirIndex_rightDelta[currDir, 1] * moveMax) + (dirIndex_upDelta[currDir, 1] * currPos);
		
		Vector2 posData = new Vector2 (centerMapPos.x + diffX, centerMapPos.y + diffY);
		return posData;
	}

	/// <summary>
	/// Returns the first lap i whose ring ends past n. For example n = 5 returns 1 because 5 &lt;
	/// 16. The 40 laps cover counts below 80 * 80 = 6400, the same as AREA_X * AREA_Y; larger n
	/// returns 0.
	/// </summary>
	private static int CalLap (int n) {
		for (int i = 0; i < 40; i++) {
			int range = ((i * 2 + 2) * (i * 2 + 2));
			if (n < range) {
				return i;
			}
		}

		return 0;
	}
	
	//------------------------------------------------------------
	// ワールドマップの座標が有効ポジションかどうかを判定
	// true = 有効, false = 無効
	public static bool IsValidMapPos (Vector2 mapPos) {
		// Both coordinates must be in 1..288; 0 itself is rejected.
		if ((mapPos.x > 0) && (mapPos.y > 0) &&
			(mapPos.x <= MapDef.WORLD_X) && (mapPos.y <= MapDef.WORLD_Y)) {
			return true;
		}
		
		return false;
	}
	
	//------------------------------------------------------------
	// オブジェクトをタップした後の次Frameのタップで反応しないように
	// 規定時間で設定する
	public static void SetNoToutchWait () {
		MapDef.assetTouchTimer = MapDef.ASSET_TOUCH_WAIT; // 5 Frame待つ
	}

	//------------------------------------------------------------
	//　MAP基本モードを保存した後通信にはいる
	public static void SetGameMode_CommuWait () {
		Debug.Log ("SetGameMode_CommuWait Start : gameMode = " + MapDef.gameMode + " gameModeOld = " + MapDef.gameModeOld);
		
		// Saving only when not already waiting keeps the earlier mode in gameModeOld across
		// repeated calls. Otherwise gameModeOld would be overwritten with MODE_COMMU_WAIT itself.
		if (MapDef.gameMode != MapDef.MODE_COMMU_WAIT) {
			MapDef.gameModeOld = MapDef.gameMode;
		}
		
		MapDef.assetTouchTimer = MapDef.ASSET_TOUCH_WAIT;	// 規定時間が過ぎるまでは、次のタッチは無効
		MapDef.gameMode = MapDef.MODE_COMMU_WAIT;
		
		Debug.Log ("SetGameMode_CommuWait End : gameMode = " + MapDef.gameMode + " gameModeOld = " + MapDef.gameModeOld);
	}

	//------------------------------------------------------------
	//　MAP基本モードを変更した後通信にはいる
	public static void UpDateGameMode_CommuWait () {
		// 規定時間が過ぎるまでは、次のタッチは無効
		MapDef.assetTouchTimer = MapDef.ASSET_TOUCH_WAIT;
		
		// 通信待ち状態に設定
		MapDef.gameMode = MapDef.MODE_COMMU_WAIT;
	}

	//------------------------------------------------------------
	// メニューで使用するグレー背景描画フラグ
	public static void SetDrawDarkMaskBG (bool flag) {
		// 暗幕描画
		GameObject parentBtnMenuBG = GameObject.Find ("UIMapMainDialog/Camera/Anchor/MenuBackGround");
		// The mask is looked up by hierarchy path on every call; if it is not in the scene, the
		// call does nothing.
		if (parentBtnMenuBG != null) {
			parentBtnMenuBG.SetActiveRecursively (flag);
		}
	}
}
