/*
 * Builds and drives the sprite, balloon and level label for each placed plant, keeping one
 * PlantData per plant in plantList. The list index is the listID that callers pass in, and it must
 * match the index in GameResData.plantData, because SaveSelPlantData and LoadTimerPlantList copy
 * between the two by that index. cnd is a small state number. Update counts down states 1, 3 and 5
 * and moves them to 2, 4 and 6. Once a plant is past state 2 and linked to another list through
 * otherTimerID, that list's cnd drives its balloon instead. Init must run before Update or any
 * list call, because it creates plantList.
 */
using UnityEngine;
using System.Collections;

// 街に置いた建物のリスト。GameResData.plantData と同じ並びで、建物・バルーン・レベルの表示と建物のタイマーを持つ
public class MapPlantList : MonoBehaviour {
	// DBAccess_Storage / DBAccess_StockPlant から付けるバルーンの状態
	public enum BALLOON_CND {
		E_SPEEDUP	= MapDef.PL_BAL_BUSINESS,	// 完了を受け取りに行く (営業中へ)
		E_RARITYUP	= 5,						// アップグレード開始
	}

	// バルーンのスプライト番号
	private const int BAL_SPR_BUILD			= 0;	// 建設中
	private const int BAL_SPR_BUILD_COMP	= 1;	// 建設完了
	private const int BAL_SPR_COIN			= 2;	// コイン収穫
	private const int BAL_SPR_XP			= 3;	// 経験値収穫
	private const int BAL_SPR_UPGRADE		= 4;	// アップグレード中・生産中
	private const int BAL_SPR_UPGRADE_COMP	= 5;	// アップグレード完了・生産完了
	private const int BAL_SPR_UNIT			= 6;	// ユニット生産待ち
	/// <summary>
	/// Indexed by the BAL_SPR_ constants, so the two orders must stay the same.
	/// </summary>
	private string[] balloonSprTbl = {
		"Balloon_Build", "Balloon_BuildComp", "Balloon_Coin", "Balloon_Xp", "Balloon_Upgrade", "Balloon_UpgradeComp", "Balloon_Unit",
	};

	public GameObject	parentPlant;		// 建物・バルーン・レベルの親
	public UIAtlas		atlasBalloon;
	public UIFont		fontLevel;
	public MapPlant		mapPlant;

	public ArrayList	plantList;

	private NGUItexAnimData[] animTbl;		// 動く建物 (1コマ目のスプライト名で探す)
	private float elapsedFraction;						// 経過時間の端数（ミリ秒未満）

	/// <summary>
	/// Searches the scene on every call and returns null when no instance exists.
	/// </summary>
	public static MapPlantList GetInstance() {
		return FindObjectOfType(typeof(MapPlantList)) as MapPlantList;
	}

	public void Init() {
		plantList = new ArrayList();
		animTbl = new NGUItexAnimData[] {
			NGUItexAnim_P_Business001.animData, NGUItexAnim_P_Business005.animData, NGUItexAnim_P_Business006.animData,
			NGUItexAnim_P_Business008.animData, NGUItexAnim_P_Business010.animData, NGUItexAnim_P_Business011.animData,
			NGUItexAnim_P_Business012.animData, NGUItexAnim_P_Business013.animData, NGUItexAnim_P_Business016.animData,
		};
	}

	// 建物のタイマー (建設・収穫・アップグレード)。別タイマーの建物はそれぞれのタイマーが動かす
	void Update() {
		// No plant timer moves until the download flag is set, so elapsed time before that is not
		// taken off any timer.
		if (!MapDef.isTimerDownloadEnd) {
			return;
		}
		// One delta is measured per frame and taken from every running timer.
		long delta = Timer.ElapsedMilliSec(ref elapsedFraction);
		for (int i = 0; i < plantList.Count; i++) {
			PlantData plData = (PlantData)plantList[i];
			// Only states 1, 3 and 5 count down. States 3 and 5 are also skipped when another list
			// owns the timer. Example: a linked plant in state 1 still counts down, but in state 3
			// it does not.
			if ((plData.cnd != 1 && plData.cnd != 3 && plData.cnd != 5) || (plData.cnd > 2 && plData.otherTimerID != -1)) {
				continue;
			}
			plData.timerNow -= delta;
			if (plData.timerNow > 0) {
				continue;
			}
			// Clamped at 0 and moved to the next state, so 3 becomes 4.
			plData.timerNow = 0;
			SetBalloonCnd(i, plData.cnd + 1);		// 2 建設完了 4 収穫待ち 6 アップグレード完了
			// The balloon appears only for the player's own plant whose object is active.
			SetBalloonDrawFlag(i, plData.isMine && plData.gobj.activeSelf);
		}
	}

	//------------------------------------------------------------
	// リスト
	public int AddPlantList(int plantID, int flipType, Vector2 mapPos, int cnd, int level) {
		PlantData plData = new PlantData();
		plData.plantID = plantID;
		plData.flipType = flipType;
		plData.mapPos = mapPos;
		plData.level = level;

		// The plant object holds the sprite as a child. The balloon and level label are separate
		// siblings under parentPlant, so they can be shown and moved apart from the plant.
		plData.gobj = AddObj(parentPlant);
		plData.gobjSpr = AddObj(plData.gobj);
		plData.gobjSpr.name = "Sprite";
		plData.spr = plData.gobjSpr.AddComponent<UISprite>();
		plData.texAnim = plData.gobjSpr.AddComponent<NGUItexAnim>();

		plData.blnGobj = AddObj(parentPlant);
		plData.blnSpr = plData.blnGobj.AddComponent<UISprite>();
		plData.blnSpr.atlas = atlasBalloon;
		plData.blnSpr.depth = -MapDef.PRI_BALLOON;

		plData.lvGobj = AddObj(parentPlant);
		plData.lvLabel = plData.lvGobj.AddComponent<UILabel>();
		plData.lvLabel.font = fontLevel;

		// ArrayList.Add returns the new entry's index, so a new plant always gets the last listID.
		int listID = plantList.Add(plData);
		RenamePlantList(listID, mapPos);
		SetBalloonPos(listID, mapPos);
		SetLevelSprPos(listID, mapPos);
		// The state must be set before SetTimer, because GetTimerMax picks the duration from cnd.
		SetBalloonCnd(listID, cnd);
		SetTimer(listID);
		// Both start hidden whatever the state is. Callers show them later.
		plData.blnGobj.SetActiveRecursively(false);
		plData.lvGobj.SetActiveRecursively(false);
		return listID;
	}

	private GameObject AddObj(GameObject parent) {
		GameObject gobj = new GameObject();
		// The new object takes the parent's layer and unit local scale, so it draws and scales
		// with the map.
		gobj.layer = parent.layer;
		gobj.transform.parent = parent.transform;
		gobj.transform.localScale = Vector3.one;
		return gobj;
	}

	public void RemovePlantList(int listID) {
		PlantData plData = (PlantData)plantList[listID];
		Destroy(plData.gobj);
		Destroy(plData.blnGobj);
		Destroy(plData.lvGobj);
		// RemoveAt moves every later entry down one index, so listIDs held for those plants become
		// stale.
		plantList.RemoveAt(listID);
	}

	public void RenamePlantList(int listID, Vector2 mapPos) {
		PlantData plData = (PlantData)plantList[listID];
		// Example: map position (12, 30) gives Plant_12_30, Balloon_12_30 and Level_12_30.
		string pos = (int)mapPos.x + "_" + (int)mapPos.y;
		plData.gobj.name = "Plant_" + pos;
		plData.blnGobj.name = "Balloon_" + pos;
		plData.lvGobj.name = "Level_" + pos;
	}

	public int GetListCount() {
		return plantList.Count;
	}

	public int GetListID(int posX, int posY) {
		for (int i = 0; i < plantList.Count; i++) {
			PlantData plData = (PlantData)plantList[i];
			// Positions are truncated before comparing, and the first match wins.
			if ((int)plData.mapPos.x == posX && (int)plData.mapPos.y == posY) {
				return i;
			}
		}
		return -1;
	}

	public Vector2 GetSelPlantPos() {
		return ((PlantData)plantList[MapDef.selPlantListID]).mapPos;
	}

	// GameResData.plantData へ書き戻す (売却でリストが詰まった時は全部)
	public void SaveSelPlantData(int listID) {
		// Writes to the same index in GameResData.plantData, so that array must already have an
		// entry there.
		PlantData plData = (PlantData)plantList[listID];
		GameResData.plantData[listID].plantID = plData.plantID;
		GameResData.plantData[listID].flipType = plData.flipType;
		GameResData.plantData[listID].posX = (int)plData.mapPos.x;
		GameResData.plantData[listID].posY = (int)plData.mapPos.y;
		GameResData.plantData[listID].cnd = plData.cnd;
		GameResData.plantData[listID].timerNow = plData.timerNow;
		GameResData.plantData[listID].level = plData.level;
	}

	public void SavePlantListAll() {
		for (int i = 0; i < plantList.Count; i++) {
			SaveSelPlantData(i);
		}
	}

	public void SetPlantIsMine(int listID, bool flag) {
		((PlantData)plantList[listID]).isMine = flag;
	}

	// 建設完了 : 営業中にする
	public void SetPlantID_complete(int listID) {
		// Sets the state and clears the timer. It does not change timerMax or the balloon sprite.
		PlantData plData = (PlantData)plantList[listID];
		plData.cnd = MapDef.PL_BAL_BUSINESS;
		plData.timerNow = 0;
	}

	//------------------------------------------------------------
	// タイマーとダウンロードしたデータ
	private long GetTimerMax(PlantData plData) {
		// Picks a duration in seconds from the state: 1 and 2 use the level-1 build time, 3 and 4
		// use collectTime in minutes, and 5 and 6 use the time for the next level.
		long sec = 0;
		switch (plData.cnd) {
		case 1:
		case 2:
			sec = DB_AssetData.GetUpgradeData_UpgradeTime(plData.plantID, 1);
			break;
		case 3:
		case 4:
			sec = DB_AssetData.tbl[plData.plantID].collectTime * 60;		// 分
			break;
		case 5:
		case 6:
			sec = DB_AssetData.GetUpgradeData_UpgradeTime(plData.plantID, plData.level + 1);
			break;
		}
		// Converted to milliseconds and floored at 0. Example: collectTime 15 gives 900 seconds,
		// which is 900000 ms. Any other state gives 0.
		return System.Math.Max(0L, sec * 1000);
	}

	// 今の状態 (建設・収穫・アップグレード) の時間で始める
	public void SetTimer(int listID) {
		PlantData plData = (PlantData)plantList[listID];
		// Restarts the countdown at the full duration for the current state.
		plData.timerMax = GetTimerMax(plData);
		plData.timerNow = plData.timerMax;
	}

	public void SetTimer(int listID, long timer) {
		((PlantData)plantList[listID]).timerNow = timer;
	}

	public long GetTimerNow(int listID) {
		return ((PlantData)plantList[listID]).timerNow;
	}

	public bool IsBuildTimerComplete(int listID) {
		return ((PlantData)plantList[listID]).cnd == 2;
	}

	public bool IsTimerComplete(int listID) {
		return ((PlantData)plantList[listID]).cnd == 4;
	}

	public bool IsUpgradeTimer(int listID) {
		int cnd = ((PlantData)plantList[listID]).cnd;
		return cnd == 5 || cnd == 6;
	}

	public bool IsUpgradeTimerComplete(int listID) {
		return ((PlantData)plantList[listID]).cnd == 6;
	}

	// 別タイマーの状態 : 0 動いていない 1 時間待ち PL_OMP_FINISH 完了待ち
	public int GetOtherTimerCnd(PlantData plData) {
		int id = plData.otherTimerID;
		if (id == -1) {
			return 0;
		}
		int cnd;
		if (MapCmn.IsPlantUnitProduct(plData.plantID)) {
			cnd = GameResData.unitProductData[id].cnd;
		} else if (plData.plantID == MapDef.PLANT_MILITARY_BASE) {
			cnd = GameResData.unitEvolutionData[id].cnd;
		} else if (plData.plantID == MapDef.PLANT_WAREHOUSE) {
			cnd = GameResData.storageData[id].cnd;
		} else {
			cnd = GameResData.stockPlantData[id].cnd;
		}
		// Only 1 and MapDef.PL_OMP_FINISH pass through. Every other state of the linked entry
		// reads as 0.
		return (cnd == 1 || cnd == MapDef.PL_OMP_FINISH) ? cnd : 0;
	}

	public void LoadTimerPlantList() {
		for (int i = 0; i < plantList.Count; i++) {
			PlantData plData = (PlantData)plantList[i];
			// Copied by index from GameResData.plantData. timerMax is recomputed from the loaded
			// cnd and level, not read from the data.
			plData.cnd = GameResData.plantData[i].cnd;
			plData.level = GameResData.plantData[i].level;
			plData.timerNow = GameResData.plantData[i].timerNow;
			plData.timerMax = GetTimerMax(plData);
			SetBalloonCnd(i, plData.cnd);
		}
	}

	public void LoadTimerUnitProduct() {
		foreach (PlantData plData in plantList) {
			if (MapCmn.IsPlantUnitProduct(plData.plantID)) {
				// Linked by map position. This gives -1 when no production entry sits there, and
				// the plant then runs on its own cnd.
				plData.otherTimerID = GameResData.GetUnitProductDataListID((int)plData.mapPos.x, (int)plData.mapPos.y);
				SetBalloonSpr(plData);
			}
		}
	}

	public void LoadTimerUnitEvolution() {
		foreach (PlantData plData in plantList) {
			if (plData.plantID == MapDef.PLANT_MILITARY_BASE) {
				plData.otherTimerID = GameResData.GetUnitEvolutionDataListID((int)plData.mapPos.x, (int)plData.mapPos.y);
				SetBalloonSpr(plData);
			}
		}
	}

	public void LoadTimerStorage() {
		foreach (PlantData plData in plantList) {
			if (plData.plantID == MapDef.PLANT_WAREHOUSE) {
				plData.otherTimerID = GameResData.GetStorageDataListID((int)plData.mapPos.x, (int)plData.mapPos.y);
				if (plData.otherTimerID != -1) {
					// The level comes from the storage entry, so the plant shows the storage
					// level.
					plData.level = GameResData.storageData[plData.otherTimerID].level;
				}
				SetBalloonSpr(plData);
			}
		}
	}

	public void LoadTimerStockPlant() {
		foreach (PlantData plData in plantList) {
			if (MapCmn.GetStockPlantType(plData.plantID) != MapDef.PLANT_NONE) {
				plData.otherTimerID = GameResData.GetStockPlantListID((int)plData.mapPos.x, (int)plData.mapPos.y);
				if (plData.otherTimerID != -1) {
					plData.level = GameResData.stockPlantData[plData.otherTimerID].level;
				}
				SetBalloonSpr(plData);
			}
		}
	}

	// 別タイマーが時間切れになった : 完了のバルーン
	public void CompleteTimeLimit_UnitProduct(int listID) {
		// SetBalloon picks the sprite from the linked list's state and shows the balloon. The
		// other three completions below do the same.
		SetBalloon(listID);
	}

	public void CompleteTimeLimit_UnitEvolution(int listID) {
		SetBalloon(listID);
	}

	public void CompleteTimeLimit_Storage(int listID) {
		SetBalloon(listID);
	}

	public void CompleteTimeLimit_StockPlant(int listID) {
		SetBalloon(listID);
	}

	// 倉庫に不意打ち : 攻撃バルーンが出るので倉庫のバルーンは消す
	public void CompleteSupAtk_Storage(int posX, int posY) {
		// Does nothing when no plant is at that position.
		int listID = GetListID(posX, posY);
		if (listID != -1) {
			SetBalloonDrawFlag(listID, false);
		}
	}

	//------------------------------------------------------------
	// レベル
	public int GetPlantLevel(int listID) {
		return ((PlantData)plantList[listID]).level;
	}

	public void AddPlantLevel(int listID) {
		((PlantData)plantList[listID]).level++;
	}

	public void AddPlantLevel_StockPlant(int listID, int stockListID) {
		PlantData plData = (PlantData)plantList[listID];
		// The shared entry is raised first and then mirrored into the plant. The plant is also
		// linked to that entry.
		GameResData.stockPlantData[stockListID].level++;
		plData.level = GameResData.stockPlantData[stockListID].level;
		plData.otherTimerID = stockListID;
	}

	public void AddPlantLevel_Storage(int listID, int storageListID) {
		PlantData plData = (PlantData)plantList[listID];
		GameResData.storageData[storageListID].level++;
		plData.level = GameResData.storageData[storageListID].level;
		plData.otherTimerID = storageListID;
	}

	public void SetLevelSprPos(int listID, Vector2 mapPos) {
		Vector2 glbPos = mapPlant.MapPos2globalPos(mapPos);
		((PlantData)plantList[listID]).lvGobj.transform.localPosition = new Vector3(glbPos.x, glbPos.y, MapDef.PRI_PLANT_LV);
	}

	// レベルバッジはアップグレードできる建物が営業している時だけ
	public void SetPlantLevelDrawFlag(PlantData plData, bool flag) {
		// The badge shows only when all of these hold: flag is set, the plant is the player's own,
		// its level is above 0, its state is 3 or higher, and its type can level up.
		bool draw = flag && plData.isMine && plData.level > 0 && plData.cnd >= 3 && MapCmn.IsLvupPlant(MapCmn.GetPlantType(plData.plantID));
		// The text is refreshed even when the badge stays hidden.
		plData.lvLabel.text = plData.level.ToString();
		plData.lvGobj.SetActiveRecursively(draw);
	}

	public void SetPlantLevelDrawFlag(int listID, bool flag) {
		SetPlantLevelDrawFlag((PlantData)plantList[listID], flag);
	}

	//------------------------------------------------------------
	// アニメ
	public void StartAnim(int listID) {
		PlantData plData = (PlantData)plantList[listID];
		// The plant stays still while being built, building is done, or it is upgrading or done
		// upgrading.
		if (plData.cnd < 3 || plData.cnd == 5 || plData.cnd == 6) {
			return;		// 工事中の絵は動かない
		}
		string sprName = DB_AssetData.tbl[plData.plantID].fileName;
		foreach (NGUItexAnimData anim in animTbl) {
			// Matches on the first frame's sprite name. A plant with no match keeps whatever
			// animation it had.
			if (anim.sprName[0] == sprName) {
				plData.texAnim.SetAnim(anim);
				return;
			}
		}
	}

	public void StopAnim(int listID) {
		((PlantData)plantList[listID]).texAnim.StopAnim();
	}

	//------------------------------------------------------------
	// バルーン
	private int GetBalloonSprNo(PlantData plData) {
		// Past state 2 a linked plant follows the other list. Example: a linked warehouse whose
		// storage entry is PL_OMP_FINISH shows the upgrade-complete sprite.
		if (plData.cnd > 2 && plData.otherTimerID != -1) {
			int otherCnd = GetOtherTimerCnd(plData);
			if (otherCnd == MapDef.PL_OMP_FINISH) {
				return BAL_SPR_UPGRADE_COMP;
			}
			// An idle linked entry shows the waiting-for-a-unit sprite.
			return (otherCnd != 0) ? BAL_SPR_UPGRADE : BAL_SPR_UNIT;
		}
		switch (plData.cnd) {
		case 1:	return BAL_SPR_BUILD;
		case 2:	return BAL_SPR_BUILD_COMP;
		// Shop-type plants show the XP sprite when ready to harvest. All other types show coin.
		case 4:	return (MapCmn.GetPlantType(plData.plantID) == MapDef.TYPE_SHOPS) ? BAL_SPR_XP : BAL_SPR_COIN;
		case 5:	return BAL_SPR_UPGRADE;
		case 6:	return BAL_SPR_UPGRADE_COMP;
		}
		// State 3 and unknown states have no sprite, and the caller then keeps the current one.
		return -1;
	}

	private void SetBalloonSpr(PlantData plData) {
		int sprNo = GetBalloonSprNo(plData);
		if (sprNo != -1) {
			plData.blnSpr.spriteName = balloonSprTbl[sprNo];
			// MakePixelPerfect resizes the widget to the new sprite's size.
			plData.blnSpr.MakePixelPerfect();
		}
	}

	public void SetBalloonSpr(int listID, int sprNo) {
		PlantData plData = (PlantData)plantList[listID];
		plData.blnSpr.spriteName = balloonSprTbl[sprNo];
		plData.blnSpr.MakePixelPerfect();
	}

	// 状態を変えて絵を合わせる (表示はそのまま)
	public void SetBalloonCnd(int listID, int cnd) {
		PlantData plData = (PlantData)plantList[listID];
		// Only the state and sprite change. Whether the balloon is shown stays as it was.
		plData.cnd = cnd;
		SetBalloonSpr(plData);
	}

	public void SetBalloonCnd(int listID, BALLOON_CND cnd) {
		SetBalloonCnd(listID, (int)cnd);
	}

	public void SetBalloon(int listID) {
		PlantData plData = (PlantData)plantList[listID];
		SetBalloonSpr(plData);
		// Picks the sprite from the current state and shows the balloon.
		plData.blnGobj.SetActiveRecursively(true);
	}

	public void SetBalloon_Storage(int listID, int storageListID) {
		((PlantData)plantList[listID]).otherTimerID = storageListID;
		SetBalloon(listID);
	}

	// ユニットを受け取った : 次の生産待ち
	public void SetBalloonComplete_UnitProduct(int listID) {
		// Forces the unit sprite whatever the current state is.
		SetBalloonSpr(listID, BAL_SPR_UNIT);
		SetBalloonDrawFlag(listID, true);
	}

	public void SetBalloonDrawFlag(int listID, bool flag) {
		((PlantData)plantList[listID]).blnGobj.SetActiveRecursively(flag);
	}

	public void SetBalloonPos(int listID, Vector2 mapPos) {
		Vector2 glbPos = mapPlant.MapPos2globalPos(mapPos);
		((PlantData)plantList[listID]).blnGobj.transform.localPosition =
			new Vector3(glbPos.x + MapDef.BALLOON_OFS_POS_X, glbPos.y + MapDef.BALLOON_OFS_POS_Y, MapDef.PRI_BALLOON);
	}

	// 表示中のバルーン (看板を中心に、画面上の BALLOON_HIT の大きさ。外の建物はメニューを開く) を押したか : 押した建物のマップ座標、なければ zero
	public Vector2 CheckBalloonPos(Vector2 drawPos, Vector2 worldMapPos) {
		foreach (PlantData plData in plantList) {
			if (!plData.blnGobj.activeSelf) {
				continue;
			}
			Vector2 blnPos = mapPlant.GlobalPos2drawPos(plData.blnGobj.transform.localPosition);
			// The hit box is centred on the balloon and is BALLOON_HIT_WIDTH_HALF wide on each
			// side and half of BALLOON_HIT_HEIGHT tall on each side. Among overlapping balloons,
			// the first one in the list wins.
			if (Mathf.Abs(drawPos.x - blnPos.x) <= MapDef.BALLOON_HIT_WIDTH_HALF &&
			    Mathf.Abs(drawPos.y - blnPos.y) <= MapDef.BALLOON_HIT_HEIGHT / 2) {
				return plData.mapPos;
			}
		}
		return Vector2.zero;
	}
}
