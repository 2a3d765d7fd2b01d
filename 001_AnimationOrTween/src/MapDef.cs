/*
 * Constants and static state shared by the map code. The constants fix the world grid, the 12x12
 * areas, chip and layout numbering, direction bits, mode numbers and draw priorities. The mutable
 * statics hold the current mode, selection, attack, level-up and area-unlock data that MapCmn and
 * other map code read and write. MapCmn.InitMapDef resets most fields, while
 * MapCmn.InitMapDefFirst resets the BGM fields and occupiedStockPlantType.
 */
using UnityEngine;

public class MapDef : MonoBehaviour {
	//-------------------------------
	public const int WORLD_X = 288;
	/// <summary>
	/// The world is 288 x 288 cells, and IsValidMapPos accepts 1..288 on each axis.
	/// </summary>
	public const int WORLD_Y = 288;
	/// <summary>
	/// Areas are 12 cells per side, and 12 of them per axis make up the playable block.
	/// </summary>
	public const int FIELD_X = 12;
	public const int FIELD_Y = 12;
	public const int LAND_X = 48;
	public const int LAND_Y = 48;
	private const int DRAWAREA_NUM = 27;
	
	private const int AREA_NUM = 80;
	/// <summary>
	/// AREA_X and AREA_Y are both 80, one side of the 80x80 block, which is also the span that
	/// SearchPosRound's 40 laps can reach.
	/// </summary>
	public const int AREA_X = AREA_NUM;
	public const int AREA_Y = AREA_NUM;
	/// <summary>
	/// 80 * 80 = 6400.
	/// </summary>
	public const int AREA_CHIP_MAX = AREA_X * AREA_Y;

	public const int DRAWAREA_X = DRAWAREA_NUM;
	public const int DRAWAREA_Y = DRAWAREA_NUM;
	/// <summary>
	/// 27 * 27 = 729.
	/// </summary>
	public const int DRAWAREA_CHIP_MAX = DRAWAREA_X * DRAWAREA_Y;
	
	public const int AREA_MAXLOAD_NUM = 9;

	//-------------------------------
	// ワールドマップの初期位置、到着地点
	public const int WORLD_UP_X = 72;
	/// <summary>
	/// Areas start at cell 72, so the 12 areas cover cells 72..215 on each axis.
	/// </summary>
	public const int WORLD_UP_Y = 72;
	
	// ワールドマップの中心
	public const int AREA_CENTER_X = 144;
	/// <summary>
	/// 144 is 72 + 72, the middle of the 72..215 block and half of WORLD_X.
	/// </summary>
	public const int AREA_CENTER_Y = 144;
	
	// 最初の土地を中心にもってくる
	public const int AREA_FIRST_X = 104;			// 最初の土地ポジ
	/// <summary>
	/// Cell 104 lies in area (104 - 72) / 12 = 2 on each axis.
	/// </summary>
	public const int AREA_FIRST_Y = 104;			// 最初の土地ポジ
	public const int AREA_FIRST_UP_X = 132;		// 最初の土地開始地点
	public const int AREA_FIRST_UP_Y = 132;		// 最初の土地開始地点
	
	// ヘックスの大きさ
	public const float CHIP_WIDTH  = 28.0f;
	/// <summary>
	/// These match the 28 and 14 pixel offsets used by MapCursor for one cell step.
	/// </summary>
	public const float CHIP_HEIGHT = 14.0f;
	
	// 土地のサイズ
	public const int LANDCHIP_WIDTH = 169;
	public const int LANDCHIP_HEIGHT = 85;
	
	public const int CHIP_MAX = 17;
	/// <summary>
	/// MapCursor sizes its pool as CHIP_SIDE_MAX squared, 144 pieces.
	/// </summary>
	public const int CHIP_SIDE_MAX = 12;		// 領域１辺の大きさ
	/// <summary>
	/// The four flip values 0..3 are why MapCmn packs four layout IDs per plant.
	/// </summary>
	public const int CHIP_FLIP_MAX = 4;
	public const int CHIP_FLIP_NONE = 0;
	public const int CHIP_FLIP_VERTICAL = 1;
	public const int CHIP_FLIP_HORIZON = 2;
	public const int CHIP_FLIP_REVERSE = 3;
	
	/// <summary>
	/// 80 * 28 = 2240 and 80 * 14 = 1120 pixels.
	/// </summary>
	public const int AREA_CHIP_WIDTH = AREA_X * 28;
	public const int AREA_CHIP_HEIGHT = AREA_Y * 14;

	//-------------------------------
	public const int LAND_FIRST_NUM = 1145;		// 土地IDの開始
	/// <summary>
	/// Plant layout IDs start 80 above the first land ID, 1145 + 80.
	/// </summary>
	public const int PLANT_FIRST_NUM = 1225;	// 植物IDの開始
	public const int PLANT_MAX = 30;				// 植物の種類
	public const int PLANT_DRAW_MAX = AREA_X * AREA_Y;
	public const int OUTSIDE = -10;
	/// <summary>
	/// Returned by GetPlantID, GetStockPlantType and GetPlantIdFromStkPlantType when there is no
	/// match.
	/// </summary>
	public const int PLANT_NONE = -1;
	public const int PLANT_SEL_OFFSET_Y = 10;
	public const int PLANT_SHADOW_MAX = 36;
	
	public const int PLANT_ROAD4x4_SIZE = 4;
	public const int PLANT_ROAD2x2_SIZE = 2;
	public const float PLANT_TRANSPARENT = 0.7f;

	public const int PLANT_MOVEMODE_WAIT = 60;

	// TopMenuからの道具制作ループ用
	public const int PLANT_BUILD_SEARCH_RANGE = 20;

	// 特定の建物 (DefineAsset の番号)
	public const int PLANT_WAREHOUSE = DefineAsset.STORAGE, PLANT_NEWBIE_TRAIN = DefineAsset.TRAINING, PLANT_MILITARY_BASE = DefineAsset.EVOLUTION;
	public const int PLANT_SPACE_PLANT = DefineAsset.TREE, PLANT_SPACE_PAVE = DefineAsset.MOUNTAIN_1;	// 空き地
	// 建物のタイプ (DB_AssetData.type)、建設中と倉庫ウィンドウは別の番号
	public const int TYPE_PARKS = DefineAsset.TYPE_HOUSING, TYPE_FACTORIES = DefineAsset.TYPE_MILITARY, TYPE_SHOPS = DefineAsset.TYPE_BUSINESS, TYPE_FREES = DefineAsset.TYPE_DECO;
	public const int TYPE_ROADS = DefineAsset.TYPE_EXPANSION, TYPE_UTILITIES = DefineAsset.TYPE_RESOURCE, TYPE_CONSTRUCTION = DefineAsset.TYPE_CONSTRUCTION, TYPE_XX_STORAGE = DefineAsset.TYPE_STORAGE;
	// 建物の状態 (バルーン) : 3 営業中 10 タイマーなしで営業中、別タイマー (ユニット生産・倉庫・ストック) の 2 完了待ち
	public const int PL_BAL_BUSINESS = 3, PL_BAL_BUS_COMP_UNIT_PRODUCT = 10, PL_OMP_FINISH = 2;
	public enum RoadType { W = DefineAsset.ROAD4x4, N = DefineAsset.ROAD2x2 }

	//-------------------------------
	public const float drawAreaDistance = 1500.0f;
	public const float drawAreaDstX = 1300.0f;
	public const float drawAreaDstY = 1000.0f;
	
	public const int AREA_FIRST_NUM = 4;		// 土地を敷いていない場所のAREA値

	//-------------------------------
	public const int MOB_AREA_MAX = 6;			// villageで同時に敵を出す空間タイル数
	public const int MOB_COUNT = 2;				// 上記で何体ずつ足すか

	//-------------------------------
	// 看板の位置
	public const int BALLOON_OFS_POS_X = 20;
	public const int BALLOON_OFS_POS_Y = 96;
	public const int BALLOON_ATK_OFS_POS_Y = 0;
	public const int BALLOON_AREA_OFS_POS_Y = 200;
	public const int EFFECT_OFS_POS_Y = 120;
	public const int BALLOON_HIT_WIDTH_HALF = 100;
	public const int BALLOON_HIT_HEIGHT = 210;

	//-------------------------------
	// 右下 ... 1
	// 左下 ... 2
	// 左上 ... 4
	// 右上 ... 8
	public const int DIR_RD =				1;
	public const int DIR_LD =				2;
	public const int DIR_LU =				4;
	public const int DIR_RU =				8;
	
	/// <summary>
	/// Combinations are sums of the single-direction bits, so the value names list which of the
	/// four sides are set; all four give 15.
	/// </summary>
	public const int DIR_RD_LD______ =	1 + 2;
	public const int DIR_RD____LU___ =	1 + 4;
	public const int DIR____LD_LU___ =	2 + 4;
	
	public const int DIR_RD_LD_LU___ =	1 + 2 + 4;
	public const int DIR_RD_______RU =	1 + 8;
	public const int DIR____LD____RU =	2 + 8;
	public const int DIR_RD_LD____RU =	1 + 2 + 8;
	
	public const int DIR_______LU_RU =	4 + 8;
	public const int DIR_RD____LU_RU =	1 + 4 + 8;
	public const int DIR____LD_LU_RU =	2 + 4 + 8;
	public const int DIR_RD_LD_LU_RU =	1 + 2 + 4 + 8;
	
	/// <summary>
	/// These are 0..3 indices, unlike the DIR_ bit values above.
	/// </summary>
	public const int DIR_RIGHT_DOWN = 0;
	public const int DIR_LEFT_DOWN = 1;
	public const int DIR_LEFT_UP = 2;
	public const int DIR_RIGHT_UP = 3;
	public const int DIR_MAX = 4;
	/// <summary>
	/// 16 is the next bit after 8, outside every combination (1..15).
	/// </summary>
	public const byte DIR_NONE = 16;

	
	public const int SELECT_NONE = -1;
	public const int BTN_BUILDOK_OFS_Y = 60;
	public const int BTN_BUILDOK_WIDTH = 110;
	public const int BTN_BUILDOK_HITOFS = 55;
	public const int BTN_BUILDOK_CANCEL = 0;
	public const int BTN_BUILDOK_SELL = 1;
	public const int BTN_BUILDOK_FLIP = 2;
	public const int BTN_BUILDOK_OK = 3;
	public const int BTN_BUILDOK_MAX = 4;
	public const int BTN_BUILDOK_NONE = -1;
	/// <summary>
	/// Shares -1 with BTN_BUILDOK_NONE and SELECT_NONE.
	/// </summary>
	public const int BTN_BUILDOK_NOHIT = -1;
	public enum SelectBtnType { NONE = BTN_BUILDOK_NONE, MAX = BTN_BUILDOK_MAX }

	//-------------------------------
	// フリックとして判定される距離(px)
	public const float TAP_DISTANCE = 60.0f;
	
	// 長押しになった時、タッチ判定が解除される(px)
	public const float TAP_DISTANCE_LONG = 60.0f;

	//-------------------------------
	// クリックモード
	public const int MODE_INIT = 0;
	public const int MODE_NORMAL = 1;
	public const int MODE_MOVE = 2;
	public const int MODE_EXAREA_SEL = 3;
	public const int MODE_EXAREA_DEC = 4;
	public const int MODE_BTLBALLOON_SEL = 5;
	public const int MODE_MISSION_CLEAR_CHECK = 6;
	public const int MODE_LEVEL_UP = 7;
	public const int MODE_GET_STOCKPLANT = 8;
	public const int MODE_NOTICES = 9;

	// 通信待ちモード
	public const int MODE_COMMU_WAIT = 20;
	/// <summary>
	/// The wait modes sit at 20 and 30, away from the click modes 0..9 and GAME_MODE_BTL_EFFECT
	/// (10).
	/// </summary>
	public const int MODE_COMMU_WAIT_BUILD = 30;
	// GameMain のモード (上のクリックモードと同じ値、バトル演出だけ追加)
	public const int GAME_MODE_NONE = MODE_INIT, GAME_MODE_NORMAL = MODE_NORMAL, GAME_MODE_MOVE = MODE_MOVE, GAME_MODE_EXAREA_SEL = MODE_EXAREA_SEL, GAME_MODE_EXAREA_DECIDE = MODE_EXAREA_DEC;
	public const int GAME_MODE_BTL_BALOON_SEL = MODE_BTLBALLOON_SEL, GAME_MODE_MISSION_CLEAR_CHECK = MODE_MISSION_CLEAR_CHECK, GAME_MODE_LEVEL_UP = MODE_LEVEL_UP, GAME_MODE_STOCKPLANT_GET = MODE_GET_STOCKPLANT;
	/// <summary>
	/// GAME_MODE_PLANT_INSTALL equals MODE_COMMU_WAIT (20), so code testing for either value also
	/// matches the other.
	/// </summary>
	public const int GAME_MODE_BTL_EFFECT = 10, GAME_MODE_PLANT_INSTALL = MODE_COMMU_WAIT, GAME_MODE_MAPPLANT_CREATE = MODE_COMMU_WAIT_BUILD;
	public enum GameMode { NORMAL = MODE_NORMAL, MOVE_PLANT = MODE_MOVE, BALLOON_WINDOW = MODE_BTLBALLOON_SEL }

	//-------------------------------
	// ダイアログモード
	public const int UIMODE_MAP = 0;
	public const int UIMODE_CONSTRUCTION = 1;
	public const int UIMODE_SHOOTING_RANGE = 2;
	public const int UIMODE_EVENT = 3;
	public const int UIMODE_MOVE = 4;
	public const int UIMODE_AVATOR_EDIT = 5;
	public const int UIMODE_FORMATION_EDIT = 6;
	public const int UIMODE_EXPANSION = 7;
	public const int GAME_UI_MODE_NORMAL = UIMODE_MAP, GAME_UI_MODE_BTL_BALOON_MENU = UIMODE_EVENT, GAME_UI_MODE_MOVEPLANT = UIMODE_MOVE, GAME_UI_MODE_EX_FLAG_MENU = UIMODE_EXPANSION;

	//-------------------------------
	// 量子化用プライオリティ
	// カメラから一緒に描画するもの全て同じ番号になっていないと
	// 重なりが崩れて気持ち悪くなる
	public const int PRI_CAMERA = -900;
	/// <summary>
	/// Values are used as z draw positions, for example PRI_PLANT_CURSOR in MapCursor; lower values
	/// are grouped at the top of this list.
	/// </summary>
	public const int PRI_EFFECT = -800;
	public const int PRI_MENU_WINDOW = -600;
	public const int PRI_MENU_LIMITBAR = -562;
	public const int PRI_MENU_SELL = -560;
	public const int PRI_MENU_OKCANCEL = -560;
	public const int PRI_ATK_BALLOON = -540;
	public const int PRI_BALLOON = -520;
	public const int PRI_PLANT_SELECT = -510;
	public const int PRI_PLANT_CURSOR = -500;
	public const int PRI_PLANT_LV = -490;		// 地形・植物のプライオリティよりデカければOK
	public const int PRI_PLANT_BASE_MAX = -487;		// PRI_PLANT_LV + width + height
	/// <summary>
	/// MapCmn.GetPriority lowers this base as x + y grows. For example, a 1x1 plant at (216, 216)
	/// with no flip gets -200 - 216 + 0.216 = -415.784.
	/// </summary>
	public const int PRI_PLANT_BASE = -200;
	public const int PRI_GRID = -10;
	public const int PRI_ROAD = -5;			// マップ上の全ての建物より下にすること
	public const int PRI_LAND_BASE = 0;
	public const int PRI_HIDE = 100;

	//-------------------------------
	// 領土拡大用パネルの色ID
	public const int CUR_GREEN_NORMAL = 0;
	public const int CUR_GREEN_RU = 1;
	public const int CUR_GREEN_RU_RD = 2;
	public const int CUR_GREEN_RU_LU = 3;
	public const int CUR_GREEN_RU_LU_LD = 4;
	
	// 各領域の情報
	// 黒領土なし
	// 青領土を追加できる
	// 緑領土追加準備中
	// 白領土エリア
	public const byte AREA_NO_TERRITORY = 0;
	public const byte AREA_EXTENDABLE = 1;
	public const byte AREA_EXTENDING = 2;
	public const byte AREA_EXTENDED_CMDWAIT = 3;
	public const byte AREA_STOCKPLANT_BTL_START = 4;
	/// <summary>
	/// MapCmn.IsMapPosTerritory treats only this value as owned territory.
	/// </summary>
	public const byte AREA_TERRITORY = 5;

	//-------------------------------
	public const byte AREA_SPR_NONE = 0;
	public const byte AREA_SPR_CUR_RU = 4;
	public const byte AREA_SPR_CUR_RU_RD = 5;
	public const byte AREA_SPR_CUR_RU_LU = 6;
	
	public const byte AREA_SPR_ARROW_LU = 0;
	public const byte AREA_SPR_ARROW_LD = 1;
	
	public const byte AREA_FLIP_NONE = 0;
	public const byte AREA_FLIP_VERTICAL = 1;
	public const byte AREA_FLIP_HORIZON = 2;
	public const byte AREA_FLIP_REVERSE = 3;
	
	//-------------------------------
	public const byte AREA_COL_GREEN = 0;
	public const byte AREA_COL_RED = 1;

	public const int AREA_NONE = -1;

	//-------------------------------
	public const int NEXT_SCENE_NONE             = -1;
	public const int NEXT_SCENE_BATTLE           =  0;
	public const int NEXT_SCENE_PRUDUCT          =  1;
	public const int NEXT_SCENE_TRAINING         =  2;
	public const int NEXT_SCENE_EVOLUTION        =  3;
	public const int NEXT_SCENE_EVO_RESULT       =  4;

	// 演出 (ParticleCtrl / EffectCtrl)、BGM、チュートリアル
	public const int PT_COIN_COLLECT = ParticleCtrl.TYPE_COIN, PT_EXP_COLLECT = ParticleCtrl.TYPE_XP;
	public const int BGM_MARCH = 8;		// 攻撃バルーンがある間のBGM
	public const int ID_TUTO_ASSET_BUILD = 13, ID_TUTO_1ST_BATTLE_TAP_NO = 16;	// Tutorial.SELECT_CONSTRUCTION, SELECT_GYM (ジム34のウィンドウ)

	//-------------------------------
	// 次Touch受付待ち Frame数
	public const int ASSET_TOUCH_WAIT = 5;

	//------------------------------------
	public static DelFuncIsFinish delFuncIsFinish;
	/// <summary>
	/// delFuncIsFinish stays null until some code assigns it.
	/// </summary>
	public delegate bool DelFuncIsFinish ();

	//------------------------------------
	public static int gameMode = 0;
	/// <summary>
	/// Static initializers run in textual order, so this copies gameMode's 0.
	/// </summary>
	public static int gameModeOld = gameMode;
	public static int gameUImode = 0;
	
	public static bool selectPlantFlag = false;
	public static bool movePlantFlag = false;
	public static bool setPlantOKFlag = true;
	public static bool buildNewPlantFlag = false;
	public static bool selectRoadFlag = false;
	public static int selectRoadType = -1;
	public static bool stockPlantMissionFlag = false;

	//-------------------------------
	// 土地拡張ボタンを選択している領域のポジション
	public static Vector2 worldMapPosUp = new Vector2 (AREA_FIRST_X, AREA_FIRST_Y);
	
	// 選択するプラント
	public static int selPlantListID = 0;
	public static int selTimerID = 0;

	// 配置OKメニュー
	public static bool buildOKMenuFlag = false;
	
	// Tap & Menu
	public static bool menuUItouchFlag = false;
	public static bool menuWindowFlag = false;

	// Village
	public static bool attackBalloonFlag = false;
	/// <summary>
	/// Not reset by InitMapDef, so it keeps its value across map re-initialization.
	/// </summary>
	public static bool mobDrawFlag = true;
	
	// ウィンドウOPEN中にタッチ情報を克服する
	public static int assetTouchTimer = 0;
	
	public static Vector2 attackAreaPos = new Vector2 (0f, 0f);
	/// <summary>
	/// Like attackAreaPos above, reset to zero by InitMapDef.
	/// </summary>
	public static int attackStockPlantType = 0;
	// 看板アタックの座標とイカ
	public static Vector2 attackMapPos = new Vector2 (0f, 0f);
	
	public static int attackBattleType = 0;
	public static int attackEnemyID = 0;
	public static int attackEnemyLevel = 0;

	// SetLandsTimerから呼ばれたPlantTypeをセット（Area土地購入をするとき）
	public static int occupiedStockPlantType = -1;

	/// <summary>
	/// InitMapDef resets this to 0, which is NEXT_SCENE_BATTLE rather than NEXT_SCENE_NONE.
	/// </summary>
	public static int nextScene = 0;

	public static int mobNumMax = 0;

	//-------------------------------
	// 次エリア解放時開放関係
	public static int nextArea_UnlockedLevel = 0;
	/// <summary>
	/// Cleared by InitMapDef together with the rest of the area-unlock values.
	/// </summary>
	public static int nextArea_BuyingCost1 = 0;
	public static int nextArea_BuyingCost2 = 0;
	public static int nextArea_BuyingCost3 = 0;
	public static int nextArea_ExpandTime = 0;
	public static int nextArea_EnemyID = 0;
	public static string nextArea_BalloonText = string.Empty;
	
	//-------------------------------
	// レベルアップ報酬
	public static int lvupGetCoin = 0;
	/// <summary>
	/// Filled by MapCmn.SetLevelupReward and applied by MapCmn.AddLevelupReward.
	/// </summary>
	public static int lvupChangeDeckCost = 0;
	public static int lvupChangeMaxPopulation = 0;
	public static int lvupChangeMaxHP = 0;
	
	
	//-------------------------------
	// フリーバトル
	public static int freeBtlEnemyID = -1;

	//-------------------------------
	// ミッションクリアに必要なワインの数
	public static int needWineNum = 0;
	
	//-------------------------------
	// BGM流す回数と再生中のBGM_ID
	public static int nowMapBgmRepCnt = 0;
	/// <summary>
	/// Reset only by MapCmn.InitMapDefFirst, so BGM state survives InitMapDef.
	/// </summary>
	public static int nowMapBgmID = 0;
	
	// 課金タイマー関係
	public static bool isTimerDownloadEnd = false;
	/// <summary>
	/// Neither init method in MapCmn resets this field.
	/// </summary>
	public static int buildNewAssetID = 0;
}
