/*
 * Holds server-supplied game tables and rates as static fields and computes costs and timings from
 * them: upgrade time, per-resource production interval, wine needed to finish a timer, gold needed
 * to cover shortages, and unit training and evolution coin. Tables are preallocated so indexing
 * works before the server data is filled in.
 */
using System.Collections.Generic;

/// <summary>
/// ゲーム共通データ (サーバーから取得するテーブル・係数)
/// </summary>
public class DB_UniversalData
{
	public const int LEVEL_MAX					= 100;
	public const int STOCK_PLANT_TYPE_NUM		= 3;	// 0:TG 1:SW 2:PS
	public const int STOCK_PLANT_LEVEL_MAX		= 10;

	// 経験値レベル : expLvData[lv - 1] がレベル lv のデータ (reqExp はそのレベルになる累計経験値)
	public struct ExpLvData
	{
		public int level;
		public int reqExp;
		public int coin;
		public int deckCost;
		public int maxPopulation;
		public int maxHP;
	}

	// ゴールド1個と交換できる量
	public struct GoldRate
	{
		public bool isChargedCoin;	// コインと交換できるか
		public int coin;
		public int resTG;
		public int resSW;
		public int resPS;
	}

	// ストック施設のレベルごとのデータ (addResSpd は1時間に作る数)
	public struct StockPlantLevelData
	{
		public int unlockNum;
		public int addResSpdTG;
		public int addResSpdSW;
		public int addResSpdPS;
		public int buyingCosts_1;
		public int buyingCosts_2;
		public int buyingCosts_3;
		public int buyingCosts_4;
		public int buyingCosts_5;
		public int upgradeTime;		// 秒
	}

	// stockPlantInfo[種別].data[レベル - 1]
	public struct StockPlantInfo
	{
		public StockPlantLevelData[] data;
	}

	public struct StockPlantTypeData
	{
		public int boostRate;		// ブースト中に増える生産速度 (%)
	}

	public static ExpLvData[]			expLvData			= new ExpLvData[LEVEL_MAX];
	public static GoldRate				goldRate;
	public static StockPlantInfo[]		stockPlantInfo		= NewStockPlantInfo();
	public static StockPlantTypeData[]	stockPlantTypeData	= new StockPlantTypeData[STOCK_PLANT_TYPE_NUM];

	// ユニット強化・進化のコイン (レアリティごと)
	public static Dictionary<int, int>	powBaseCost	= new Dictionary<int, int>();
	public static Dictionary<int, int>	powLvCost	= new Dictionary<int, int>();
	public static Dictionary<int, int>	evoNeedCoin	= new Dictionary<int, int>();

	public static int	bpRecoveryTime;				// BP1回復の秒数
	public static int	wineTimeReduction;			// ワイン1個で短縮する秒数
	public static int	storageDefaultCapacity;
	public static float	postBonusGetCoin;			// 役職ボーナス
	public static float	postBonusGetXp;
	public static float	postBonusCoinReduction;		// 強化コインの割引率

	private static StockPlantInfo[] NewStockPlantInfo()
	{
		// Every type gets a ten-level data array up front.
		StockPlantInfo[] info = new StockPlantInfo[STOCK_PLANT_TYPE_NUM];
		for (int i = 0; i < info.Length; i++) {
			info[i].data = new StockPlantLevelData[STOCK_PLANT_LEVEL_MAX];
		}
		return info;
	}

	// ストック施設のアップグレード時間 (秒)
	public static int GetStockPlantData_UpgradeTime(int type, int level)
	{
		// Levels above 10 use the level 10 entry; e.g. level 12 reads data[9].
		return stockPlantInfo[type].data[System.Math.Min(level, STOCK_PLANT_LEVEL_MAX) - 1].upgradeTime;
	}

	// 資源1個を作るミリ秒 : その種別の施設全部の生産速度から (ブースト中は速くなる)。施設がなければ0
	public static long GetStkPlantTimerMax(int type)
	{
		int speed = 0;
		foreach (GameResData.StockPlantData plant in GameResData.stockPlantData) {
			// Plants of other types and those at position 0,0 add nothing.
			if (plant.type != type || (plant.posX == 0 && plant.posY == 0)) {
				continue;
			}
			// Levels below 1 are read as level 1.
			StockPlantLevelData data = stockPlantInfo[type].data[System.Math.Max(plant.level, 1) - 1];
			speed += (type == 0) ? data.addResSpdTG : (type == 1) ? data.addResSpdSW : data.addResSpdPS;
		}
		if (GameResData.stockPlantTypeData[type].boostTimerNow > 0) {
			// The timer comes from GameResData but the rate from this class; with speed 30 and
			// rate 50, integer math gives 45.
			speed += speed * stockPlantTypeData[type].boostRate / 100;
		}
		// Speed 45 gives 3600000 / 45 = 80000 ms per unit; no speed gives 0.
		return (speed > 0) ? 3600L * 1000L / speed : 0;
	}

	// 残り時間 (ミリ秒) を無くすのに要るワインの数
	public static int GetNeedVintageWine(long timerNow)
	{
		long reduction = wineTimeReduction * 1000L;
		// Rounds up: with 60 s per wine, 125000 ms needs (125000 + 59999) / 60000 = 3; 0 ms needs
		// 0.
		return (int)((timerNow + reduction - 1) / reduction);
	}

	// 足りない資源をゴールドで補う数 (足りない分を渡す : 0以下は足りている)。コインと交換できないときは -1
	public static int GetNeedBillingItemNum(int coin, int resTG, int resSW, int resPS)
	{
		// A coin shortage with no coin exchange returns -1 before any sum.
		if (coin > 0 && !goldRate.isChargedCoin) {
			return -1;
		}
		return NeedGold(coin, goldRate.coin) + NeedGold(resTG, goldRate.resTG)
			+ NeedGold(resSW, goldRate.resSW) + NeedGold(resPS, goldRate.resPS);
	}

	private static int NeedGold(int shortage, int rate)
	{
		// Rounds up: shortage 250 at rate 100 needs 3 gold.
		return (shortage > 0) ? (shortage + rate - 1) / rate : 0;
	}

	// ユニット強化のコイン : (基本 + レベル分) x 素材数、役職ボーナスで割引
	public static int GetPowerNeedCoin(int rarity, int level, int num)
	{
		int coin = (powBaseCost[rarity] + powLvCost[rarity] * level) * num;
		// E.g. base 100, per-level 10, level 5, 3 materials: 450 coins, and a 0.1 reduction gives
		// 405, truncated toward zero.
		return (int)(coin * (1f - postBonusCoinReduction));
	}

	// ユニット進化のコイン : 素材ユニットそれぞれのレアリティの合計
	public static int GetEvolutionNeedCoin(int[] rarity)
	{
		int coin = 0;
		foreach (int r in rarity) {
			// An empty array costs 0; each rarity must be a key in evoNeedCoin.
			coin += evoNeedCoin[r];
		}
		return coin;
	}
}
