/*
 * Holds the player's downloaded state as static fields and fixed-size slot arrays, plus helpers
 * that read and edit them. Init runs from the static constructor and can run again to reset; it
 * replaces every array with freshly built objects, so any reference kept from before that call
 * points at discarded data. The arrays never shrink. Free entries are marked by a sentinel: unitID
 * -1 for units, btlType -1 for attack balloons, and position (0,0) for the timer lists. Only the
 * first plantNum entries of plantData are live. Lookups return a list index, or -1 when nothing
 * matches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲームの資源データ : サーバーから取得したプレイヤーのデータ (DB_* が入れ、各画面が読む)
/// </summary>
public class GameResData
{
	/// <summary>
	/// These slot counts size the arrays built in Init. Those arrays never grow, so when every slot
	/// is taken the Add and Set helpers return -1 or leave the data unchanged.
	/// </summary>
	public const int DECK_NUM				= BattleDef.FORM_DECK_MAX;
	public const int STOCK_PLANT_DATA_NUM	= 30;
	public const int STORAGE_DATA_NUM		= 10;
	public const int UNIT_PRODUCT_DATA_NUM	= 20;
	public const int UNIT_EVOLUTION_DATA_NUM	= 1;
	public const int ATTACK_BALLOON_NUM		= 30;
	public const int MENU_BTN_NUM			= 6;
	/// <summary>
	/// Only IsGetVintageWine compares against this cap. AddBillingItem and SetBillingItem write
	/// vintageWine without checking it.
	/// </summary>
	public const int VINTAGE_WINE_MAX		= 9999;

	//----------------------------------------------------------------
	// データの型
	//----------------------------------------------------------------
	public class GameResource
	{
		/// <summary>
		/// Six members, the same count as MENU_BTN_NUM, which sizes MenuBtnUnlock.
		/// </summary>
		public enum MenuBtnKind
		{
			UNIT,
			AVATAR,
			MAFIA,
			LEAGUE,
			SHOP,
			RANKING,
		}
	}

	// 所持ユニット : battleUnitData[コントロールID]、unitID が -1 なら空き
	public class BattleUnitData
	{
		/// <summary>
		/// Always equal to the slot's index in battleUnitData; BattleUnitDataInit sets it.
		/// </summary>
		public int		controllID;
		/// <summary>
		/// Every counting helper below treats -1 as an empty slot, so a freshly built entry counts
		/// as unused.
		/// </summary>
		public int		unitID = -1;
		public int		level;
		public int		exp;
		/// <summary>
		/// Same form as the static levelExp: level plus fraction. ChangeBattleUnitData sets 1f for
		/// a new level-1 unit.
		/// </summary>
		public float	levelExp;
		public int		atk;
		public int		def;
		public int		spAttack;
		public string	time;
	}

	// デッキ : units にコントロールIDを前から詰める (-1 で終わり)
	public class DeckData
	{
		/// <summary>
		/// Starts filled with -1, so a new deck reports unitNum 0.
		/// </summary>
		public int[] units = NewFilled(BattleDef.UNIT_NUM_MAX_IN_DECK, -1);

		/// <summary>
		/// Counts entries from the front and stops at the first negative one. Example: {3, 7, -1,
		/// 5} gives 2, and the 5 after the gap is never counted.
		/// </summary>
		public int unitNum {
			get {
				int num = 0;
				while (num < units.Length && units[num] >= 0) {
					num++;
				}
				return num;
			}
		}
	}

	public class AvaterData
	{
		public enum eGender
		{
			Male,
			Female,
		}

		public eGender	genderId;
		public int		skinId;
		public int		eyeId;
		public int		faceId;
		public int		hairId;
		public int		clothId;
		public int		weaponId;
		/// <summary>
		/// Starts at -1, while the other part ids default to 0.
		/// </summary>
		public int		bouguId = -1;
		/// <summary>
		/// A nonzero entry at an id means owned. IsGetWeapon and CountHave read it that way, and
		/// the same rule holds for have_armor.
		/// </summary>
		public int[]	have_weapon = new int[ItemDataForAvater.ALL_WEAPON_NUM];
		public int[]	have_armor = new int[ItemDataForAvater.ALL_ARMOR_NUM];
	}

	public class MafiaData
	{
		public const int MafiaRankUpLevel = 5;	// このランクからギャングがマフィアになる

		public string	mafiaName;
		public int		mafiaRank;
		public int		mafiaPoint;
		public int		mafiaMemberNum;
		public int		mafiaLeagueAreaNum;
		public int		leagueWinNum;
		public int		eventStatus;

		/// <summary>
		/// Example: rank 4 gives false and rank 5 gives true.
		/// </summary>
		public bool isMafia {
			get { return mafiaRank >= MafiaRankUpLevel; }
		}
	}

	// マップ上の位置を持つデータ : 位置 (0, 0) は空き
	public class MapPosData
	{
		/// <summary>
		/// (0,0) doubles as the free marker for the lists managed by SetPos and DeletePos, so no
		/// real entry can sit at that position in those lists.
		/// </summary>
		public int	posX;
		public int	posY;
	}

	public class TimerData : MapPosData
	{
		public int	cnd;
		public int	level;
		public long	timerNow;	// ミリ秒
		public long	timerMax;
	}

	public class PlantData : TimerData
	{
		public int	plantID;
		public int	flipType;
	}

	public class StockPlantData : TimerData
	{
		public int	type;		// 0:TG 1:SW 2:PS
	}

	public class StorageData : TimerData
	{
		public long	supAtkTimerNow;		// 不意打ちまでの時間
	}

	public class UnitProductData : TimerData
	{
		public int	unitID = -1;
	}

	public class UnitEvolutionData : TimerData
	{
		public int	unitID1 = -1;
		public int	unitID2 = -1;
		public int	evoUnitID = -1;
	}

	// ストック施設の種別ごとの資源生産
	public class StockPlantTypeData
	{
		public int	num;			// 施設の数
		public int	cnd;
		public long	timerNow;
		public long	timerMax;
		public long	boostTimerNow;
	}

	// 襲撃の吹き出し : btlType が -1 なら空き
	public class AttackBalloonData : MapPosData
	{
		/// <summary>
		/// Only btlType decides whether the slot is free. posX and posY are ignored for that test.
		/// </summary>
		public int		btlType = -1;
		public int		enemyID;
		public int		enemyLevel;
		public string	messageStr;
	}

	// 同時アップグレード数
	public class AssetSameUpgradeNumData
	{
		public int	upgradeNum;
		public int	upgradeNumMax;
		public long	timerNow;
	}

	//----------------------------------------------------------------
	// データ
	//----------------------------------------------------------------
	public static int		appVer;
	public static string	playerName;
	public static string	playerClass = string.Empty;
	public static int		tutorialID;

	public static int		coin;
	public static int		xp;
	public static int		xp_next;
	public static int		xp_next_trg;
	public static int		xp_len;
	public static int		lv = 1;
	/// <summary>
	/// Example: 3.25 means level 3 with a quarter of the way to level 4.
	/// </summary>
	public static float		levelExp;		// レベル + そのレベルの進み (0〜1)
	/// <summary>
	/// AddXp writes this value. It is capped at LEVEL_MAX once the top level is reached.
	/// </summary>
	public static float		levelExpTrg;	// 経験値を得たときの levelExp の行き先

	public static int		hp;
	public static int		hp_max;
	public static int		deckCost;
	public static int		population;
	public static int		population_trg;
	public static int		population_max;

	public static int		resTG;
	public static int		resSW;
	public static int		resPS;
	public static int		resLimit_now;
	public static int		resLimit_max;

	public static int		vintageWine;	// 課金アイテム (ゴールド)
	public static string	boostDate;

	public static int		bp;
	public static int		bp_max;
	public static int		bpRecovery;
	public static long		bp_restTime;	// ミリ秒

	public static int		expandID;
	public static int		areaExpandCertificate;
	public static int		unitNumMax;
	public static int		battleWinNum;

	public static int					deckId;
	public static DeckData[]			deckData;
	public static BattleUnitData[]		battleUnitData;
	public static AvaterData			avaterData;
	public static MafiaData				mafiaData;
	public static bool[]				MenuBtnUnlock;

	/// <summary>
	/// Indexed [x, y] with one byte per area. GetExpandAreaNum counts cells equal to
	/// MapDef.AREA_TERRITORY.
	/// </summary>
	public static byte[,]				areaData;
	/// <summary>
	/// Number of live entries at the front of plantData. GetPlantListID and the my-plant counters
	/// stop here instead of scanning the whole array.
	/// </summary>
	public static int					plantNum;
	public static PlantData[]			plantData;
	public static StockPlantData[]		stockPlantData;
	public static StockPlantTypeData[]	stockPlantTypeData;
	public static StorageData[]			storageData;
	public static UnitProductData[]		unitProductData;
	public static UnitEvolutionData[]	unitEvolutionData;
	public static AttackBalloonData[]	attackBalloonData;
	public static AssetSameUpgradeNumData	assetSameUpgradeNumData;

	public static List<DB_Tips.Tips>						tipsData;
	public static List<DB_BustUpChara.BustUpCharaData>	bustUpCharaData;

	/// <summary>
	/// Runs before any member is first used. unitNumMax is still 0 at that point, so battleUnitData
	/// starts with no slots until BattleUnitDataInit runs again after unitNumMax is set.
	/// </summary>
	static GameResData()
	{
		Init();
	}

	// ダウンロード前に全データを初期化
	public static void Init()
	{
		// Only these scalars are reset. Resources, level, bp and the other scalar fields keep
		// their values across Init.
		plantNum		= 0;
		battleWinNum	= 0;
		levelExpTrg		= 0f;
		bp_restTime		= 0;
		deckId			= 0;

		deckData				= NewArray<DeckData>(DECK_NUM);
		// Sized from the current unitNumMax, so its length changes if unitNumMax has changed since
		// the last call.
		BattleUnitDataInit();
		avaterData				= new AvaterData();
		mafiaData				= new MafiaData();
		MenuBtnUnlock			= new bool[MENU_BTN_NUM];
		areaData				= new byte[AreaDef.areaSizeMaxX, AreaDef.areaSizeMaxY];
		plantData				= NewArray<PlantData>(MapDef.PLANT_DRAW_MAX);
		stockPlantData			= NewArray<StockPlantData>(STOCK_PLANT_DATA_NUM);
		stockPlantTypeData		= NewArray<StockPlantTypeData>(DB_UniversalData.STOCK_PLANT_TYPE_NUM);
		storageData				= NewArray<StorageData>(STORAGE_DATA_NUM);
		unitProductData			= NewArray<UnitProductData>(UNIT_PRODUCT_DATA_NUM);
		unitEvolutionData		= NewArray<UnitEvolutionData>(UNIT_EVOLUTION_DATA_NUM);
		attackBalloonData		= NewArray<AttackBalloonData>(ATTACK_BALLOON_NUM);
		assetSameUpgradeNumData	= new AssetSameUpgradeNumData();
		tipsData				= new List<DB_Tips.Tips>();
		bustUpCharaData			= new List<DB_BustUpChara.BustUpCharaData>();
	}

	/// <summary>
	/// Fills every slot with a new T, so callers never see null entries. A num of 0 gives an empty
	/// array.
	/// </summary>
	private static T[] NewArray<T>(int num) where T : new()
	{
		T[] array = new T[num];
		for (int i = 0; i < num; i++) {
			array[i] = new T();
		}
		return array;
	}

	private static int[] NewFilled(int num, int value)
	{
		int[] array = new int[num];
		for (int i = 0; i < num; i++) {
			array[i] = value;
		}
		return array;
	}

	//----------------------------------------------------------------
	// 資源
	//----------------------------------------------------------------
	public static void AddCoin(int num)			{ coin += num; }
	public static void AddResTG(int num)		{ resTG += num; }
	public static void AddResSW(int num)		{ resSW += num; }
	public static void AddResPS(int num)		{ resPS += num; }
	public static void AddPopulation(int num)	{ population += num; }
	public static void AddBillingItem(int num)	{ vintageWine += num; }
	public static void SetBillingItem(int num)	{ vintageWine = num; }

	// ワインを num 個買って持てるか
	public static bool IsGetVintageWine(int num)
	{
		// Example: with 9990 held, buying 9 gives 9999 and returns true, while buying 10 gives
		// 10000 and returns false.
		return vintageWine + num <= VINTAGE_WINE_MAX;
	}

	// 経験値を加え、レベル表示の行き先 (levelExpTrg) を求める
	public static void AddXp(int num)
	{
		// Adds to xp and then recomputes levelExpTrg from the whole total. It does not change lv
		// or levelExp.
		xp += num;
		DB_UniversalData.ExpLvData[] table = DB_UniversalData.expLvData;
		int level = 1;
		// Stops at the first level whose table[level].reqExp is above xp, or at LEVEL_MAX.
		while (level < DB_UniversalData.LEVEL_MAX && xp >= table[level].reqExp) {
			level++;
		}
		// At the top of the table there is no next threshold to divide by, so the target is pinned
		// at LEVEL_MAX.
		if (level >= DB_UniversalData.LEVEL_MAX) {
			levelExpTrg = DB_UniversalData.LEVEL_MAX;
			return;
		}
		int from = table[level - 1].reqExp;
		// Example with table[1].reqExp 100, table[2].reqExp 250 and xp 175: the loop stops at
		// level 2, from is 100, and the result is 2 + 75/150 = 2.5.
		levelExpTrg = level + (float)(xp - from) / (table[level].reqExp - from);
	}

	// 報酬などで変わった資源・経験値 (送られてきた項目だけ)
	public static void SetResouce(Hashtable resource, Hashtable expData)
	{
		// A key that is missing, or a null table, keeps the current value. The server key
		// "goldBar" fills vintageWine.
		coin		= IntValue(resource, "coin", coin);
		resTG		= IntValue(resource, "resTG", resTG);
		resSW		= IntValue(resource, "resSW", resSW);
		resPS		= IntValue(resource, "resPS", resPS);
		vintageWine	= IntValue(resource, "goldBar", vintageWine);
		if (expData != null && expData["exp"] != null) {
			// The server sends a total. Passing the difference makes xp end equal to that total
			// and still runs the levelExpTrg update.
			AddXp(int.Parse(expData["exp"].ToString()) - xp);
		}
	}

	private static int IntValue(Hashtable table, string key, int now)
	{
		// Parses the value's text, so text that is not an integer throws FormatException.
		return (table != null && table[key] != null) ? int.Parse(table[key].ToString()) : now;
	}

	//----------------------------------------------------------------
	// ユニット
	//----------------------------------------------------------------
	public static void BattleUnitDataInit()
	{
		// Replaces the whole array, so every owned unit is dropped. Each slot's controllID is set
		// to its index.
		battleUnitData = NewArray<BattleUnitData>(unitNumMax);
		for (int i = 0; i < battleUnitData.Length; i++) {
			battleUnitData[i].controllID = i;
		}
	}

	// 空いているコントロールIDにユニットを加える : コントロールID、空きがなければ -1
	public static int AddBattleUnitData(int unitID)
	{
		// Takes the lowest free index. Returns -1 when every slot is filled, including when the
		// array has length 0.
		for (int i = 0; i < battleUnitData.Length; i++) {
			if (battleUnitData[i].unitID == -1) {
				ChangeBattleUnitData(i, unitID);
				return i;
			}
		}
		return -1;
	}

	// コントロールIDのユニットをレベル1の unitID にする
	public static void ChangeBattleUnitData(int controllID, int unitID)
	{
		// Overwrites the slot whatever it held before. The level-1 stats come from DB_UnitData.tbl
		// for unitID.
		BattleUnitData data = battleUnitData[controllID];
		DB_UnitDataTbl tbl = DB_UnitData.tbl[unitID];
		data.unitID		= unitID;
		data.level		= 1;
		data.exp		= 0;
		data.levelExp	= 1f;
		data.atk		= tbl.GetATK(1);
		data.def		= tbl.GetDEF(1);
		data.spAttack	= tbl.specialATK;
	}

	public static void Debug_BattleUnitDataDraw()
	{
		foreach (BattleUnitData data in battleUnitData) {
			if (data.unitID != -1) {
				Debug.Log("BattleUnitData ctrlID = " + data.controllID + " unitID = " + data.unitID + " level = " + data.level
					+ " exp = " + data.exp + " atk = " + data.atk + " def = " + data.def);
			}
		}
	}

	/// <summary>
	/// Called with -1, it counts free slots, which GetUnitNumAll relies on.
	/// </summary>
	public static int GetUnitNum(int unitID)
	{
		int num = 0;
		foreach (BattleUnitData data in battleUnitData) {
			if (data.unitID == unitID) {
				num++;
			}
		}
		return num;
	}

	public static bool IsGetUnit(int unitID)
	{
		return GetUnitNum(unitID) > 0;
	}

	public static int GetUnitNumAll()
	{
		// Example: 50 slots with 12 free gives 38 owned units.
		return battleUnitData.Length - GetUnitNum(-1);
	}

	// 所持数 + 生産中のユニット数
	public static int GetUnitNumAll_InMaking()
	{
		// Production slots whose cnd differs from UnitProduct.CND_UNUSED each add one, so units
		// still being made count against the total.
		int num = GetUnitNumAll();
		foreach (UnitProductData data in unitProductData) {
			if (data.cnd != UnitProduct.CND_UNUSED) {
				num++;
			}
		}
		return num;
	}

	// 所持ユニットの種類数
	public static int GetUnitTypeNum()
	{
		// A unitID held more than once counts once. Free slots are excluded.
		List<int> types = new List<int>();
		foreach (BattleUnitData data in battleUnitData) {
			if (data.unitID != -1 && !types.Contains(data.unitID)) {
				types.Add(data.unitID);
			}
		}
		return types.Count;
	}

	//----------------------------------------------------------------
	// アバターの武器・防具
	//----------------------------------------------------------------
	public static bool IsGetWeapon(int id)	{ return avaterData.have_weapon[id] != 0; }
	public static bool IsGetArmor(int id)	{ return avaterData.have_armor[id] != 0; }
	/// <summary>
	/// CountHave counts the nonzero entries, so owning an id counts once whatever its stored value
	/// is.
	/// </summary>
	public static int GetWeaponTypeNum()	{ return CountHave(avaterData.have_weapon); }
	public static int GetArmorTypeNum()		{ return CountHave(avaterData.have_armor); }

	private static int CountHave(int[] have)
	{
		int num = 0;
		foreach (int h in have) {
			if (h != 0) {
				num++;
			}
		}
		return num;
	}

	//----------------------------------------------------------------
	// 自分の領土の植物 (道を除く)
	//----------------------------------------------------------------
	private static bool IsMyPlant(PlantData data)
	{
		// A plant counts as the player's only if its position is inside territory and it is not a
		// road.
		return MapCmn.IsMapPosTerritory(data.posX, data.posY) && !MapCmn.IsPlantRoad(data.plantID);
	}

	public static int GetMyPlantNum()
	{
		// A threshold of 0 counts every own plant with a non-negative level.
		return GetMyPlantNumOverLevel(0);
	}

	public static int GetMyPlantNumByID(int plantID)
	{
		int num = 0;
		for (int i = 0; i < plantNum; i++) {
			if (plantData[i].plantID == plantID && IsMyPlant(plantData[i])) {
				num++;
			}
		}
		return num;
	}

	public static bool IsGetMyPlant(int plantID)
	{
		return GetMyPlantNumByID(plantID) > 0;
	}

	// plantID の植物の最高レベル
	public static int GetMyPlantMaxLvNumByID(int plantID)
	{
		int maxLv = 0;
		for (int i = 0; i < plantNum; i++) {
			if (plantData[i].plantID == plantID && IsMyPlant(plantData[i])) {
				// Returns 0 when the player has no such plant.
				maxLv = Mathf.Max(maxLv, plantData[i].level);
			}
		}
		return maxLv;
	}

	// level 以上の植物の数
	public static int GetMyPlantNumOverLevel(int level)
	{
		int num = 0;
		for (int i = 0; i < plantNum; i++) {
			if (plantData[i].level >= level && IsMyPlant(plantData[i])) {
				num++;
			}
		}
		return num;
	}

	// 最初の4エリアから広げたエリアの数
	public static int GetExpandAreaNum()
	{
		int num = 0;
		// foreach on a two-dimensional array visits every cell.
		foreach (byte area in areaData) {
			if (area == MapDef.AREA_TERRITORY) {
				num++;
			}
		}
		// Subtracts the starting four areas. The result is negative when fewer than four cells are
		// territory.
		return num - 4;
	}

	// エリアの植物配置を保存用の文字列にする : 12x12 マスそれぞれ レイアウトID(16進3桁) + 状態(16進1桁)
	public static string areaData2saveStr(int areaX, int areaY)
	{
		System.Text.StringBuilder str = new System.Text.StringBuilder();
		for (int y = 0; y < AreaDef.areaSizeMaxY; y++) {
			for (int x = 0; x < AreaDef.areaSizeMaxX; x++) {
				// Converts a cell in the area to a map position. Example: areaX 1 and x 3 gives
				// areaSpaceSizeMinX + areaSizeMaxX + 3.
				int id = GetPlantListID(AreaDef.areaSpaceSizeMinX + areaX * AreaDef.areaSizeMaxX + x,
				                        AreaDef.areaSpaceSizeMinY + areaY * AreaDef.areaSizeMaxY + y);
				if (id == -1) {
					// An empty cell still takes four characters, so every cell sits at a fixed
					// offset in the string.
					str.Append("0000");
				} else {
					// X3 pads to at least three hex digits, and the cnd digit after it is one
					// digit only while cnd is below 16. The four-character width depends on both
					// limits.
					str.Append(MapCmn.GetPlantLayoutData(plantData[id].plantID, plantData[id].flipType).ToString("X3"));
					str.Append(plantData[id].cnd.ToString("X"));
				}
			}
		}
		return str.ToString();
	}

	//----------------------------------------------------------------
	// 位置で探すデータ
	//----------------------------------------------------------------
	private static int FindPos(MapPosData[] list, int count, int posX, int posY)
	{
		// Only the first count entries are searched, which is how plantData is limited to
		// plantNum.
		for (int i = 0; i < count; i++) {
			if (list[i].posX == posX && list[i].posY == posY) {
				return i;
			}
		}
		return -1;
	}

	// 位置のデータ (なければ空きに作る) : リスト番号、空きがなければ -1
	private static int SetPos<T>(T[] list, int posX, int posY) where T : MapPosData, new()
	{
		// The first match for the position wins. If there is none, a free (0,0) slot is claimed.
		int id = FindPos(list, list.Length, posX, posY);
		if (id == -1) {
			// The claimed slot is replaced with a new T, so timer fields left from the old entry
			// start at their defaults.
			id = FindPos(list, list.Length, 0, 0);
			if (id != -1) {
				list[id] = new T();
			}
		}
		// Returns -1 when the position is absent and no slot is free. The Set callers then skip
		// their extra fields.
		if (id != -1) {
			list[id].posX = posX;
			list[id].posY = posY;
		}
		return id;
	}

	private static void MovePos(MapPosData[] list, int posX, int posY, int moveX, int moveY)
	{
		// Does nothing when no entry is at the old position.
		int id = FindPos(list, list.Length, posX, posY);
		if (id != -1) {
			list[id].posX = moveX;
			list[id].posY = moveY;
		}
	}

	private static void DeletePos<T>(T[] list, int posX, int posY) where T : MapPosData, new()
	{
		int id = FindPos(list, list.Length, posX, posY);
		if (id != -1) {
			// A fresh T has position (0,0), which marks the slot free for SetPos.
			list[id] = new T();
		}
	}

	/// <summary>
	/// Searches only the live plantNum entries. The other lists below are searched in full, with
	/// free (0,0) slots included.
	/// </summary>
	public static int GetPlantListID(int posX, int posY)			{ return FindPos(plantData, plantNum, posX, posY); }
	public static int GetStockPlantListID(int posX, int posY)		{ return FindPos(stockPlantData, stockPlantData.Length, posX, posY); }
	public static int GetStorageDataListID(int posX, int posY)		{ return FindPos(storageData, storageData.Length, posX, posY); }
	public static int GetUnitProductDataListID(int posX, int posY)	{ return FindPos(unitProductData, unitProductData.Length, posX, posY); }
	public static int GetUnitEvolutionDataListID(int posX, int posY)	{ return FindPos(unitEvolutionData, unitEvolutionData.Length, posX, posY); }

	public static void SetStockPlantData(int type, int posX, int posY)
	{
		// type is written only when a slot was found or claimed.
		int id = SetPos(stockPlantData, posX, posY);
		if (id != -1) {
			stockPlantData[id].type = type;
		}
	}

	public static void SetStorageData(int posX, int posY)
	{
		SetPos(storageData, posX, posY);
	}

	public static void SetUnitProductData(int posX, int posY, int unitID)
	{
		int id = SetPos(unitProductData, posX, posY);
		if (id != -1) {
			unitProductData[id].unitID = unitID;
		}
	}

	public static void SetUnitEvolutionData(int posX, int posY, int unitID1, int unitID2)
	{
		int id = SetPos(unitEvolutionData, posX, posY);
		if (id != -1) {
			unitEvolutionData[id].unitID1 = unitID1;
			unitEvolutionData[id].unitID2 = unitID2;
		}
	}

	public static void MovePosStockPlantData(int posX, int posY, int moveX, int moveY)		{ MovePos(stockPlantData, posX, posY, moveX, moveY); }
	public static void MovePosStorageData(int posX, int posY, int moveX, int moveY)			{ MovePos(storageData, posX, posY, moveX, moveY); }
	public static void MovePosUnitProductData(int posX, int posY, int moveX, int moveY)		{ MovePos(unitProductData, posX, posY, moveX, moveY); }
	public static void MovePosUnitEvolutionData(int posX, int posY, int moveX, int moveY)	{ MovePos(unitEvolutionData, posX, posY, moveX, moveY); }

	public static void DeleteUnitProductData(int posX, int posY)	{ DeletePos(unitProductData, posX, posY); }
	public static void DeleteUnitEvolutionData(int posX, int posY)	{ DeletePos(unitEvolutionData, posX, posY); }

	//----------------------------------------------------------------
	// 襲撃の吹き出し
	//----------------------------------------------------------------
	public static int GetAttackBalloonDataListID(int posX, int posY)
	{
		// Free entries are skipped even when their stale position matches.
		for (int i = 0; i < attackBalloonData.Length; i++) {
			AttackBalloonData data = attackBalloonData[i];
			if (data.btlType != -1 && data.posX == posX && data.posY == posY) {
				return i;
			}
		}
		return -1;
	}

	public static bool IsExistAttackBalloonData(Vector2 mapPos)
	{
		// The cast truncates each coordinate toward zero before the lookup.
		return GetAttackBalloonDataListID((int)mapPos.x, (int)mapPos.y) != -1;
	}

	// 吹き出しを加える : リスト番号、その位置にもうあるか空きがなければ -1
	public static int AddAttackBalloonData(int btlType, int posX, int posY, int enemyID, int enemyLevel, string messageStr)
	{
		// Only one balloon is allowed per position. A second add there returns -1 without changing
		// anything.
		if (GetAttackBalloonDataListID(posX, posY) != -1) {
			return -1;
		}
		for (int i = 0; i < attackBalloonData.Length; i++) {
			AttackBalloonData data = attackBalloonData[i];
			// Fills the lowest free slot.
			if (data.btlType == -1) {
				data.btlType	= btlType;
				data.posX		= posX;
				data.posY		= posY;
				data.enemyID	= enemyID;
				data.enemyLevel	= enemyLevel;
				data.messageStr	= messageStr;
				return i;
			}
		}
		return -1;
	}

	public static void DeleteAttackBalloonData(int listID)
	{
		// Resetting to a new object sets btlType back to -1, which frees the slot.
		attackBalloonData[listID] = new AttackBalloonData();
	}

	// 同じ戦闘・同じ敵の吹き出しがなく、空きがあれば置ける
	public static bool IsSetAttackBalloonData(int btlType, int enemyID)
	{
		// The scan must see every entry before it can report free space, because a duplicate found
		// later still blocks the add.
		bool isFree = false;
		foreach (AttackBalloonData data in attackBalloonData) {
			if (data.btlType == -1) {
				isFree = true;
			} else if (data.btlType == btlType && data.enemyID == enemyID) {
				// A balloon with the same btlType and enemyID blocks the add even if a free slot
				// was seen earlier.
				return false;
			}
		}
		return isFree;
	}

	//----------------------------------------------------------------
	// 同時アップグレード
	//----------------------------------------------------------------
	public static void AddAssetSameUpgradeNum(int num)
	{
		// Changes only the stored counter. GetAssetSameUpgradeNum does not read it and counts from
		// the plant states instead.
		assetSameUpgradeNumData.upgradeNum += num;
	}

	// アップグレード中 (完了を待つものも含む) の施設の数
	public static int GetAssetSameUpgradeNum()
	{
		int num = 0;
		for (int i = 0; i < plantNum; i++) {
			// Uses the MapPlantList states: 5 is upgrading and 6 is upgrade done and waiting.
			if (plantData[i].cnd == 5 || plantData[i].cnd == 6) {
				num++;
			}
		}
		// Stock plants and storages keep their upgrade state in their own lists, so they are
		// counted there.
		foreach (StockPlantData data in stockPlantData) {
			if (data.cnd == TimerStockPlant.CND_UP_UPGRADE || data.cnd == TimerStockPlant.CND_UP_CMP_WAIT) {
				num++;
			}
		}
		foreach (StorageData data in storageData) {
			if (data.cnd == TimerStorage.CND_UPGRADE || data.cnd == TimerStorage.CND_CMP_WAIT) {
				num++;
			}
		}
		return num;
	}
}
