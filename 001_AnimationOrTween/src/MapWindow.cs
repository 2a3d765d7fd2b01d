/*
 * Drives the asset window for a tapped building. It chooses which sub-panels show, fills the name,
 * info, level and timer labels, picks the timer that Update keeps refreshing, and prepares the
 * upgrade confirmation. The SetDrawInitObj variants only record the panel choice and reset the
 * timer type, and SetDrawFlag applies that record. So SetDrawFlag must come after them, and
 * SetTime after SetDrawInitObj. Timer lookups read MapDef.selTimerID and MapDef.selPlantListID,
 * which must already point at the selected building's data.
 */
using UnityEngine;

// 建物をタップした時のウィンドウ (アセットメニュー)。ボタンは MapEventReceiver が受ける
public class MapWindow : MonoBehaviour {
	// タイマーの種類 (MapEventReceiver の時間短縮が見る)
	private const int TIMER_ASSET		= 0;	// 建物のタイマー (建設・収穫・アップグレード)
	private const int TIMER_NONE		= 1;	// タイマーなし
	private const int TIMER_STOCKPLANT	= 2;	// ストック施設のアップグレード
	private const int TIMER_STORAGE		= 3;	// 倉庫のアップグレード
	private const int TIMER_UNIT		= 4;	// ユニット生産・育成

	public MapPlantList	mapPlantList;

	public GameObject	gobjWindow;				// アセットウィンドウ
	public GameObject	gobjTimerConstUI;		// 建設・アップグレードの残り時間と短縮 (MapWindow_TimerConstUI)
	public GameObject	gobjTimerCollectUI;		// 収穫までの時間と短縮 (MapWindow_TimerCollectAssetUI)
	public GameObject	gobjUnitMakeUI;			// ユニット生産 (MapWindow_UnitMakeUI)
	public GameObject	gobjUpgradeUI;			// 強化 (MapWindow_UpgradeUI)
	public GameObject	gobjUpgradeStorageUI;	// 倉庫強化 (MapWindow_UpgradeStorageUI)
	public GameObject	gobjMoveBtn;
	public GameObject	gobjSellBtn;
	public GameObject	gobjGetStockPlantUI;	// ストック施設を手に入れた

	public GameObject	gobjUpgradeCheckUI;		// 強化確認 (MapWindow_UpgradeCheckUI)
	public GameObject	gobjUpgradeOKBtn;
	public GameObject	gobjUpgradeSupplyBtn;	// 足りない分をワインで

	public UILabel		labelName;
	public UILabel		labelInfo;
	public UILabel		labelLevel;
	public UILabel		labelTime;
	public UILabel		labelUnit;
	public UILabel		labelGetStockPlant;
	public UILabel		labelCheckTitle;
	public UILabel		labelCheckCost;
	public UISprite		sprUpgradeBtn;
	public UISprite		sprSellBtn;

	/// <summary>
	/// subObj and subDraw are parallel arrays: subDraw[i] says whether subObj[i] shows while the
	/// window is open.
	/// </summary>
	private GameObject[]	subObj;
	private bool[]			subDraw;
	/// <summary>
	/// Starts as TIMER_NONE, so Update leaves labelTime alone until SetTime picks a timer.
	/// </summary>
	private int				timerType = TIMER_NONE;
	private int				timerPlantID;

	void Awake() {
		// Both arrays are built here, so SetSub and SetDrawFlag need Awake to have run first.
		subObj = new GameObject[] { gobjTimerConstUI, gobjTimerCollectUI, gobjUnitMakeUI, gobjUpgradeUI, gobjUpgradeStorageUI, gobjMoveBtn, gobjSellBtn, gobjGetStockPlantUI };
		subDraw = new bool[subObj.Length];
	}

	void Update() {
		// Refreshes every frame, but only while the window is active and a timer type is set.
		if (gobjWindow.activeSelf && timerType != TIMER_NONE) {
			labelTime.text = GetTimeStr(GetTimerNow());
		}
	}

	private long GetTimerNow() {
		// Storage, stock-plant and unit timers index their own arrays by MapDef.selTimerID.
		// TIMER_ASSET falls through to the plant list, read by MapDef.selPlantListID.
		switch (timerType) {
		case TIMER_STORAGE:		return GameResData.storageData[MapDef.selTimerID].timerNow;
		case TIMER_STOCKPLANT:	return GameResData.stockPlantData[MapDef.selTimerID].timerNow;
		case TIMER_UNIT:
			// The military base shows evolution progress; other unit buildings show production
			// progress.
			if (timerPlantID == MapDef.PLANT_MILITARY_BASE) {
				return GameResData.unitEvolutionData[MapDef.selTimerID].timerNow;
			}
			return GameResData.unitProductData[MapDef.selTimerID].timerNow;
		}
		return mapPlantList.GetTimerNow(MapDef.selPlantListID);
	}

	private string GetTimeStr(long msec) {
		// Rounds up to whole seconds, so 1 ms shows 00:00:01 and 61000 ms shows 00:01:01. Hours
		// are not capped, so 360000000 ms prints 100:00:00.
		long sec = (msec + 999) / 1000;
		return string.Format("{0:00}:{1:00}:{2:00}", sec / 3600, sec / 60 % 60, sec % 60);
	}

	public int GetTimerType() {
		return timerType;
	}

	//------------------------------------------------------------
	// 表示するもの
	private void SetSub(params GameObject[] objs) {
		for (int i = 0; i < subObj.Length; i++) {
			// A panel shows only if it was passed in, so each call replaces the whole previous
			// set.
			subDraw[i] = System.Array.IndexOf(objs, subObj[i]) != -1;
		}
	}

	public void SetDrawInitObj(int plantID, int plantType, bool limitbarFlag) {
		// Reset here so a building without a timer never keeps the previous building's timer;
		// SetTime sets a new one afterwards.
		timerType = TIMER_NONE;
		switch (plantType) {
		case MapDef.TYPE_CONSTRUCTION:	SetSub(gobjTimerConstUI);											break;
		case MapDef.TYPE_SHOPS:
		case MapDef.TYPE_PARKS:			SetSub(gobjTimerCollectUI, gobjUpgradeUI, gobjMoveBtn, gobjSellBtn);	break;
		case MapDef.TYPE_FACTORIES:		// 雇うボタン (PushButton_GangEmploy) の行き先は建物で決まる
			SetSub(gobjUnitMakeUI, gobjMoveBtn, gobjSellBtn);
			// Also sets the shared MapDef.nextScene: training for the newbie building, evolution
			// for the military base, production for any other factory.
			MapDef.nextScene = (plantID == MapDef.PLANT_NEWBIE_TRAIN) ? MapDef.NEXT_SCENE_TRAINING
				: (plantID == MapDef.PLANT_MILITARY_BASE) ? MapDef.NEXT_SCENE_EVOLUTION : MapDef.NEXT_SCENE_PRUDUCT;
			break;
		case MapDef.TYPE_UTILITIES:		SetSub(gobjUpgradeUI, gobjMoveBtn);								break;
		case MapDef.TYPE_XX_STORAGE:	SetSub(gobjUpgradeStorageUI, gobjMoveBtn);							break;
		default:						SetSub(gobjMoveBtn, gobjSellBtn);									break;
		}
		// Cleared so text from the last building does not linger until the text setters run.
		labelTime.text = string.Empty;
		labelUnit.text = string.Empty;
	}

	public void SetDrawInitObj_WndGetStockPlant() {
		timerType = TIMER_NONE;
		SetSub(gobjGetStockPlantUI);
	}

	public void SetDrawFlag(bool flag) {
		gobjWindow.SetActiveRecursively(flag);
		for (int i = 0; i < subObj.Length; i++) {
			// Sub-panels show only while the window does, so SetDrawFlag(false) hides all of them
			// and leaves subDraw as it was.
			subObj[i].SetActiveRecursively(flag && subDraw[i]);
		}
	}

	// 飾り : 移動と売却
	public void SetMoveSellButton_Deco(int plantID) {
		subDraw[System.Array.IndexOf(subObj, gobjMoveBtn)] = true;
		subDraw[System.Array.IndexOf(subObj, gobjSellBtn)] = true;
		gobjMoveBtn.SetActiveRecursively(gobjWindow.activeSelf);
		gobjSellBtn.SetActiveRecursively(gobjWindow.activeSelf);
	}

	//------------------------------------------------------------
	// テキストと時間
	public void SetText(int plantID, int plantType, bool limitbarFlag, long timer, int level) {
		labelName.text = DB_AssetData.tbl[plantID].displayName;
		labelInfo.text = DB_AssetData.tbl[plantID].information;
		labelLevel.text = (level > 0) ? "Lv." + level : string.Empty;
		// With limitbarFlag set, the time shows even at 0, as 00:00:00.
		labelTime.text = (timer > 0 || limitbarFlag) ? GetTimeStr(timer) : string.Empty;
	}

	public void SetText_AssetUpgrading(int plantID, long timer) {
		labelName.text = DB_AssetData.tbl[plantID].displayName;
		labelInfo.text = string.Empty;
		labelLevel.text = string.Empty;
		labelTime.text = GetTimeStr(timer);
	}

	// 倉庫 : レベルと容量
	public void SetText_StorageInfo(int plantID, int plantType, int listID) {
		int level = GameResData.storageData[listID].level;
		labelName.text = DB_AssetData.tbl[plantID].displayName;
		labelInfo.text = DB_AssetData.GetUpgradeData_Capacity(plantID, level).ToString();
		labelLevel.text = "Lv." + level;
	}

	public void SetText_WndGetStockPlant(int stockPlantType) {
		labelGetStockPlant.text = DB_AssetData.tbl[MapCmn.GetPlantIdFromStkPlantType(stockPlantType)].displayName;
	}

	// 軍事施設 : 生産・育成中のユニット名
	public void SetCompUnitText_Millitary(int plantID, bool limitbarFlag) {
		if (!limitbarFlag) {
			labelUnit.text = string.Empty;
		} else if (plantID == MapDef.PLANT_MILITARY_BASE) {
			labelUnit.text = DB_UnitData.tbl[GameResData.unitEvolutionData[MapDef.selTimerID].evoUnitID].displayName;
		} else {
			labelUnit.text = DB_UnitData.tbl[GameResData.unitProductData[MapDef.selTimerID].unitID].displayName;
		}
	}

	// どのタイマーを表示するか
	public void SetTime(int plantID, int plantType) {
		timerPlantID = plantID;
		// Checks run in order, so a building under construction uses the asset timer even if it is
		// the warehouse. A warehouse not under construction gets TIMER_STORAGE before the
		// utilities check is reached.
		if (plantType == MapDef.TYPE_CONSTRUCTION) {
			timerType = TIMER_ASSET;
		} else if (plantID == MapDef.PLANT_WAREHOUSE) {
			timerType = TIMER_STORAGE;
		} else if (plantType == MapDef.TYPE_UTILITIES) {
			timerType = TIMER_STOCKPLANT;
		} else if (MapCmn.IsPlantUnitWithTimer(plantID)) {
			timerType = TIMER_UNIT;
		} else if (plantType == MapDef.TYPE_SHOPS || plantType == MapDef.TYPE_PARKS) {
			timerType = TIMER_ASSET;
		} else {
			timerType = TIMER_NONE;
		}
	}

	//------------------------------------------------------------
	// 強化
	private int GetLevel(int plantID, bool isStockPlant, int listID) {
		if (isStockPlant) {
			return GameResData.stockPlantData[listID].level;
		}
		if (plantID == MapDef.PLANT_WAREHOUSE) {
			return GameResData.storageData[listID].level;
		}
		return mapPlantList.GetPlantLevel(listID);
	}

	private void SetBtnDark(UISprite spr, bool darkFlag) {
		spr.color = darkFlag ? new Color(0.5f, 0.5f, 0.5f) : new Color(1f, 1f, 1f);
	}

	public void SetUpgradeBtnDark_HandB(int listID) {
		SetBtnDark(sprUpgradeBtn, mapPlantList.GetPlantLevel(listID) >= DefineAsset.ASSET_LV_MAX);
	}

	public void SetUpgradeBtnDark_StockPlant(int listID) {
		SetBtnDark(sprUpgradeBtn, GameResData.stockPlantData[listID].level >= DefineAsset.STOCKPLANT_LV_MAX);
	}

	public void SetUpgradeBtnDark_Storage(int listID) {
		SetBtnDark(sprUpgradeBtn, GameResData.storageData[listID].level >= DefineAsset.STORAGE_LV_MAX);
	}

	// 売れない飾り (売却額がマイナス) は売却ボタンを暗く
	public void SetSellBtnDark_Deco(int plantID) {
		SetBtnDark(sprSellBtn, DB_AssetData.tbl[plantID].sellPrice < 0);
	}

	public void SetUpgradeCheckText(int plantID, int plantType, int listID) {
		// Utilities are looked up as stock plants for the level; the title shows current and next
		// level, e.g. Lv.3 > Lv.4.
		int level = GetLevel(plantID, plantType == MapDef.TYPE_UTILITIES, listID);
		labelCheckTitle.text = DB_AssetData.tbl[plantID].displayName + " Lv." + level + " > Lv." + (level + 1);
	}

	// 次のレベルの費用を出す。足りない分はワインの数 (MapDef.needWineNum)、強化データがなければ -1
	public void SetUpgradeCheckFlag_Draw(int plantID, int stockPlantType, int listID) {
		// stockPlantType -1 means a regular building; any other value selects the stock-plant
		// table.
		int level = GetLevel(plantID, stockPlantType != -1, listID);
		int[] cost;
		if (stockPlantType != -1) {
			// Indexing by the current level reads the next level's costs, e.g. level 2 reads
			// data[2], which is level 3.
			var data = DB_UniversalData.stockPlantInfo[stockPlantType].data[level];	// data[j] はレベル j+1
			cost = new int[] { data.buyingCosts_1, data.buyingCosts_2, data.buyingCosts_3, data.buyingCosts_4 };
		} else {
			cost = new int[] {
				DB_AssetData.GetUpgradeData_BuyingCosts1(plantID, level + 1), DB_AssetData.GetUpgradeData_BuyingCosts2(plantID, level + 1),
				DB_AssetData.GetUpgradeData_BuyingCosts3(plantID, level + 1), DB_AssetData.GetUpgradeData_BuyingCosts4(plantID, level + 1),
			};
		}
		labelCheckCost.text = string.Join(" / ", System.Array.ConvertAll(cost, c => c.ToString()));
		// Any negative cost means there is no upgrade data and is recorded as -1, which keeps both
		// the OK and supply buttons hidden.
		if (System.Array.Exists(cost, c => c < 0)) {
			MapDef.needWineNum = -1;
		} else {
			// Passes cost minus holdings for coin and three resources; each is negative when the
			// player has more than needed. A result of 0 shows OK, and a result above 0 shows the
			// supply button.
			MapDef.needWineNum = DB_UniversalData.GetNeedBillingItemNum(cost[0] - GameResData.coin, cost[1] - GameResData.resTG,
			                                                            cost[2] - GameResData.resSW, cost[3] - GameResData.resPS);
		}

		SetDrawFlag_UpgradeCheck(true);
		gobjUpgradeOKBtn.SetActiveRecursively(MapDef.needWineNum == 0);
		gobjUpgradeSupplyBtn.SetActiveRecursively(MapDef.needWineNum > 0);
	}

	public void SetUpgradeCheckFlag_Hide() {
		SetDrawFlag_UpgradeCheck(false);
	}

	public void SetDrawFlag_UpgradeCheck(bool flag) {
		gobjUpgradeCheckUI.SetActiveRecursively(flag);
	}
}
