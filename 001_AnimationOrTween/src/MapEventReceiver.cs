/*
 * Turns map-screen button presses into dialogs, server uploads and scene changes, sharing state
 * mainly through the static MapDef and GameResData fields. Scene-changing buttons do not jump at
 * once. They set isPushBtn, reset cnt and pick MapDef.nextScene, then Update's normal mode calls
 * NextSeq a frame later and switches to an end-wait mode that only logs. Shortening and upgrade
 * buttons store a cost in MapDef.needWineNum and open a dialog. That dialog's OK callback later
 * reads the cost back, together with MapDef.selPlantListID and MapDef.selTimerID, so those values
 * must not change while the dialog is open.
 */
using UnityEngine;

/// <summary>
/// Assets操作ボタンのイベントを受け取るクラス.
/// </summary>
public class MapEventReceiver : MonoBehaviour {
	
	/// <summary>
	/// Frames ModeNormal waits after a press before jumping; see the trace in ModeNormal.
	/// </summary>
	private const int WAIT = 1;
	// mode
	private const int MODE_NORMAL   = 0;
	/// <summary>
	/// Nothing in this class sets mode back to MODE_NORMAL once it is here; only Start resets it,
	/// so later presses never trigger another jump from this instance.
	/// </summary>
	private const int MODE_END_WAIT = 1;

	public MapArea mapArea;
	public GameMain gameMain;
	public MapPlant mapPlant;
	public MapPlantList mapPlantList;
	public MapAccessDB mapAccessDB;
	public MapWindow mapWindow;

	public Tutorial tutorial;

	public DBAccess_Storage dbAccessStorage;
	public DBAccess_StockPlant dbAccessStockPlant;
	public UnitProduct unitProduct;
	public UnitEvo unitEvo;

	public Dialog dialog;
	public AudioSE audioSE;

	/// <summary>
	/// Set by the scene-changing buttons and cleared in NextSeq; it stops repeat presses from
	/// restarting the countdown and makes PushButton_OtherArea refuse while a jump is pending.
	/// </summary>
	private bool isPushBtn;
	private int cnt;
	private int mode;

	/// <summary>
	/// Initialize the specified Start.
	/// </summary>
	void Start () {
		isPushBtn = false;
		cnt = 0;
		mode = MODE_NORMAL;
	}
	
	/// <summary>
	/// Raises the update event.
	/// </summary>
	void Update () {
		// Unknown mode values do nothing each frame.
		switch (mode) {
		case MODE_NORMAL:
			ModeNormal();
			break;
		case MODE_END_WAIT:
			ModeEndWait();
			break;
		}
	}

	/// <summary>
	/// 通常モード.
	/// </summary>
	private void ModeNormal() {
		// cnt is post-incremented. After a press sets cnt = 0, the first frame compares 0 >= 1
		// (false) and cnt becomes 1. The second frame compares 1 >= 1 (true), so NextSeq runs on
		// the second Update after the press. The end-wait switch and MapDef.gameMode = 4 happen
		// whatever NextSeq loaded.
		if (isPushBtn && cnt++ >= WAIT) {
			NextSeq();
			mode = MODE_END_WAIT;
			MapDef.gameMode = 4;
		}
	}
	
	/// <summary>
	/// シーケンスが切り替わるまでのウェイト.
	/// </summary>
	private void ModeEndWait() {
		// Logs every frame for as long as this object stays in end-wait mode.
		Debug.Log("%%%%%% MapEventReceiver : ModeEndWait");
	}
	
	/// <summary>
	/// 直接次のシーケンスに飛ぶ処理.
	/// </summary>
	private void NextSeq() {
		isPushBtn = false;
		
		// nextScene 0 goes to battle and 1 to 3 load the unit make, training and evolution
		// sequences. Any other value loads nothing, yet ModeNormal still enters end-wait mode.
		switch (MapDef.nextScene) {
		case 0:
			NextSeqBattle();
			break;
		case 1:
			SeqList.UnitMake.EntryLoading(true);
			break;
		case 2:
			SeqList.UnitTraining.EntryLoading(true);
			break;
		case 3:
			SeqList.UnitEvolution.EntryLoading(true);
			break;
		}
	}

	/// <summary>
	/// 戦闘シーケンスに飛ぶ処理.
	/// </summary>
	private void NextSeqBattle() {
		// MapDef.attackBattleType is stored as an int elsewhere, for example set to 0 by
		// PushButton_ExpandArea, and is cast to the enum here.
		BattleDef.eBattleType nextBtlType = (BattleDef.eBattleType)MapDef.attackBattleType;
		
		switch (nextBtlType) {
		case BattleDef.eBattleType.AreaExpand:
			// A zero vector means no stock plant was found for the attacked area; a stock plant at
			// map position (0,0) would also read as none.
			Vector2 mapPos = mapPlant.GetAreaStockPlantMapPos((int)MapDef.attackAreaPos.x, (int)MapDef.attackAreaPos.y);
			// When the area holds a stock plant, no sequence is loaded here. The plant's position
			// and stock type are recorded and stockPlantMissionFlag is raised instead. Only the
			// else branch starts an area-expand battle.
			if (mapPos != Vector2.zero) {
				int plantID = mapPlant.GetPlantIDfromLayoutData(mapPos);
				int stockPlantType = MapCmn.GetStockPlantType(plantID);
				MapDef.attackMapPos.x = (int)mapPos.x;
				MapDef.attackMapPos.y = (int)mapPos.y;
				MapDef.stockPlantMissionFlag = true;
				MapDef.attackStockPlantType = stockPlantType;
			} else {
				BattleEntrance.SetAreaExpand(MapDef.nextArea_EnemyID);
				SeqList.Battle.EntryLoading(true);
			}
			break;
		case BattleDef.eBattleType.Occupation:
			BattleEntrance.SetOccupation(MapDef.attackEnemyID);
			SeqList.Battle.EntryLoading(true);
			break;
		case BattleDef.eBattleType.SurpriseAttack:
			BattleEntrance.SetSurpriseAttack(MapDef.attackEnemyID, MapDef.attackEnemyLevel);
			SeqList.Battle.EntryLoading(true);
			break;
		case BattleDef.eBattleType.MafiaLeague:
			// This type logs an error yet still loads the battle sequence, without any
			// BattleEntrance setup call.
			Debug.LogError("!!!! error NextSeqBattle : nextBtlType = " + nextBtlType);
			SeqList.Battle.EntryLoading(true);
			break;
		case BattleDef.eBattleType.Mission:
			BattleEntrance.SetMission(MapDef.attackEnemyID);
			SeqList.Battle.EntryLoading(true);
			break;
		default:
			// Unknown types only log; no sequence loads, but the caller still switches to end-wait
			// mode.
			Debug.LogError("!!!! error NextSeqBattle : nextBtlType = " + nextBtlType);
			break;
		}
	}
	
	//      ~~~~~   main ボタンホールド ~~~~~
	
	/// <summary>
	/// バトル開始ボタンイベント.
	/// </summary>
	public void PushButton_BattleStart () {
		Debug.Log ("PushButton_Battle");
		// Ignored while a jump is pending; attackBattleType is left as set earlier.
		if (!isPushBtn) {
			cnt = 0;
			isPushBtn = true;
			MapDef.nextScene = 0;
			MapDef.assetTouchTimer = 5;
		}
	}
	
	//      ~~~~~   Area ボタンホールド ~~~~~
	
	/// <summary>
	/// UIのバトル開始ボタンが押された時処理.
	/// </summary>
	public void PushButton_ExpandArea () {
		Debug.Log("%%%%%% PushButton_ExpandArea isPushBtn = "+isPushBtn);
		
		// With no BP left, the dialog's OK leads to PushButton_SupplyBP, which only logs, and no
		// jump is queued.
		if (GameResData.bp <= 0) {
			dialog.Init(Localize.GetString("Warning_CanNotBattle"), Localize.GetString("Btn_Ok"), new System.Action(this.PushButton_SupplyBP));
			dialog.Open();
			return;
		}
		
		if (!isPushBtn) {
			cnt = 0;
			isPushBtn = true;
			MapDef.nextScene = 0;
			MapDef.assetTouchTimer = 5;
			
			MapDef.attackBattleType = 0;
		}
	}
	
	/// <summary>
	/// BPが足りないボタンが押された時処理.
	/// </summary>
	public void PushButton_SupplyBP () {
		Debug.Log("!!!! BP is missing !!!! = "+GameResData.bp);
	}

	/// <summary>
	/// 別のエリアに行くボタンが押された時処理.
	/// </summary>
	public void PushButton_OtherArea () {
		Debug.Log ("PushButton_OtherArea");
		
		// Refuses while a jump is queued or after one has happened.
		if (isPushBtn) {
			return;
		}
		if (mode == MODE_END_WAIT) {
			return;
		}
		
		mapArea.CanselExAreaDecMode();
	}

	// ~~~~~   アイテム所持画面ボタンホールド ~~~~~
	
	/// <summary>
	/// アイテム所持画面：進化ボタン.
	/// </summary>
	public void PushButton_Evolution () {
		Debug.Log ("PushEvolution");
		// Has no isPushBtn guard, so repeated presses only reset cnt and push the jump back a
		// frame.
		cnt = 0;
		isPushBtn = true;
		MapDef.nextScene = 3;
		MapDef.assetTouchTimer = 5;
	}

	// ~~~~~   アセットメニューボタンホールド ~~~~~
	
	/// <summary>
	/// アセットメニュー：建設時間短縮ボタン	(MapWindow_TimerConstUI).
	/// </summary>
	public void PushButton_FinishConstruction () {
		Debug.Log ("PushButton_FinishConstruction");

		// In gameMode 20 the button only refreshes the touch timer and opens no dialog; the same
		// check opens the other shortening buttons.
		if (MapDef.gameMode == 20) {
			MapDef.assetTouchTimer = 5;
			return;
		}


		long timerNow = 0;
		// Picks where the remaining time comes from. Type 1 uses 0, type 3 the storage timer, type
		// 2 the stock plant timer, and anything else the selected plant list entry.
		int timerType = mapWindow.GetTimerType();

		if (timerType == 1) {
			timerNow = 0;
		} else if (timerType == 3) {
			timerNow = GameResData.storageData[MapDef.selTimerID].timerNow;
		} else if (timerType == 2) {
			timerNow = GameResData.stockPlantData[MapDef.selTimerID].timerNow;
		} else {
			PlantData data = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];
			timerNow = data.timerNow;
		}

		// The cost is kept in MapDef.needWineNum because the OK callback reads it from there
		// instead of recomputing it.
		MapDef.needWineNum = DB_UniversalData.GetNeedVintageWine(timerNow);
		dialog.Init_UseBillingItem_TimerComplete(MapDef.needWineNum, new System.Action(this.FinishConstruction_ShortenOK), new System.Action(this.ShortenCancel), new System.Action(this.UnableOK));
		dialog.Open();
		
		MapDef.assetTouchTimer = 5;
	}

	/// <summary>
	/// 建設時間ショートゥン OKボタン.
	/// </summary>
	public void FinishConstruction_ShortenOK () {
		// The timer type is read again when OK is pressed, so the window must still show the same
		// timer. Type 1 uploads nothing but still plays the sound.
		int timerType = mapWindow.GetTimerType();
		
		if (timerType == 1) {
			// 未建築にTimerComplete来た場合
		} else if (timerType == 3) {
			// 倉庫のTimerComplete
			Vector2 mapPos = mapPlantList.GetSelPlantPos();
			dbAccessStorage.SetComplete((int)mapPos.x, (int)mapPos.y, MapDef.needWineNum);
		} else if (timerType == 2) {
			// たね型建物のTimerComplete
			Vector2 mapPos = mapPlantList.GetSelPlantPos();
			dbAccessStockPlant.SetComplete((int)mapPos.x, (int)mapPos.y, MapDef.needWineNum);
		} else {
			// 普通のUPLアセット
			PlantData data = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];
			// Condition values 5 and 6 complete the collect timer; every other condition completes
			// the build timer.
			if (data.cnd == 5 || data.cnd == 6) {
				mapAccessDB.UploadAssetCollectTimerComplete((int)data.mapPos.x, (int)data.mapPos.y, MapDef.needWineNum);
			} else {
				mapAccessDB.UploadAssetBuildTimerComplete((int)data.mapPos.x, (int)data.mapPos.y, MapDef.needWineNum);
			}
		}

		audioSE.Play(37);
	}

	/// <summary>
	/// Cancel callback shared by all shortening dialogs; it only refreshes the touch timer and
	/// plays the cancel sound.
	/// </summary>
	public void ShortenCancel () {
		Debug.Log ("ShortenCancel");
		MapDef.assetTouchTimer = 5;
		
		// キャンセル
		audioSE.Play(1);
	}
	
	/// <summary>
	/// Third dialog callback, passed alongside ShortenCancel; it behaves the same way.
	/// </summary>
	public void UnableOK () {
		Debug.Log ("UnableOK");
		MapDef.assetTouchTimer = 5;
		
		// キャンセル
		audioSE.Play(1);
	}
	
	/// <summary>
	/// アセットメニュー：回収時間短縮ボタン (MapWindow_TimerCollectAssetUI).
	/// </summary>
	public void PushButton_FinishCollect () {
		Debug.Log ("PushButton_FinishCollect");

		if (MapDef.gameMode == 20) {
			MapDef.assetTouchTimer = 5;
			return;
		}
		
		// The cost comes from the selected plant list entry's timer.
		PlantData data = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];
		long timerNow = data.timerNow;
		MapDef.needWineNum = DB_UniversalData.GetNeedVintageWine(timerNow);
		
		dialog.Init_UseVintageWine(MapDef.needWineNum, new System.Action(this.FinishCollect_ShortenOK), new System.Action(this.ShortenCancel), new System.Action(this.UnableOK));
		dialog.Open();
		
		MapDef.assetTouchTimer = 5;
	}

	/// <summary>
	/// 回収時間ショートゥン OKボタン.
	/// </summary>
	public void FinishCollect_ShortenOK () {
		// The position comes from GetSelPlantPos, not from the plant entry that priced the dialog.
		Vector2 mapPos = mapPlantList.GetSelPlantPos();
		mapAccessDB.UploadAssetCollectTimerComplete((int)mapPos.x, (int)mapPos.y, MapDef.needWineNum);
	}
	
	/// <summary>
	/// アセットメニュー：ユニット作成短縮ボタン (MapWindow_UnitMakeUI).
	/// </summary>
	public void PushButton_FinishUnitMake () {
		Debug.Log ("PushButton_FinishUnitMake");

		if (MapDef.gameMode == 20) {
			MapDef.assetTouchTimer = 5;
			return;
		}
		
		
		PlantData data = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];
		long timerNow;
		// Unit product and evolution timers sit in separate tables, both indexed by the plant's
		// otherTimerID.
		if(MapCmn.IsPlantUnitProduct(data.plantID)) {
			Debug.Log("  UnitProduct");
			timerNow = GameResData.unitProductData[data.otherTimerID].timerNow;
		} else {
			Debug.Log("  UnitEvolution");
			timerNow = GameResData.unitEvolutionData[data.otherTimerID].timerNow;
		}
		
		MapDef.needWineNum = DB_UniversalData.GetNeedVintageWine(timerNow);
		
		dialog.Init_UseVintageWine(MapDef.needWineNum, new System.Action(this.FinishUnitMake_ShortenOK), new System.Action(this.ShortenCancel), new System.Action(this.UnableOK));
		dialog.Open();
		
		MapDef.assetTouchTimer = 5;
	}

	/// <summary>
	/// ユニット作成時間ショートゥン OKボタン.
	/// </summary>
	public void FinishUnitMake_ShortenOK () {
		PlantData data = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];
		if(MapCmn.IsPlantUnitProduct(data.plantID)) {
			// Completion is keyed by MapDef.selTimerID, not otherTimerID. A plant that is neither
			// a unit product plant nor plantID 84 completes nothing but still refreshes the touch
			// timer.
			unitProduct.SetProductComplete(MapDef.selTimerID, true);
			mapPlantList.CompleteTimeLimit_UnitProduct(MapDef.selPlantListID);
		} else if (data.plantID == 84) {
			unitEvo.SetEvolutionComplete(MapDef.selTimerID, true);
			mapPlantList.CompleteTimeLimit_UnitEvolution(MapDef.selPlantListID);
		}
		MapDef.assetTouchTimer = 5;
	}
	
	//   Window Menu Event
	
	/// <summary>
	/// アセットメニューが外の場所を押されて閉じる処理.
	/// </summary>
	public void PushButton_Close () {
		Debug.Log ("PushButton_Close");
		
		gameMain.SetDrawWindow(false);
		MapDef.menuWindowFlag = false;
		MapDef.assetTouchTimer = 5;
	}
	
	/// <summary>
	/// アセットメニュー：移動ボタンが押された時処理.
	/// </summary>
	public void PushButton_Move () {
		Debug.Log ("PushButton_Move");
		
		// The window is closed before the move mode starts, and the balloon and level badge
		// overlays are hidden for it.
		gameMain.SetDrawWindow(false);
		MapDef.menuWindowFlag = false;
		MapDef.assetTouchTimer = 5;

		gameMain.ChangeMode_Move();
		mapPlant.SetBalloonHideAll();		// 愛情度バルーン OFF
		mapPlant.SetLevelHideAll();			// レベル丸バッジ OFF
	}
	
	/// <summary>
	/// アセットメニュー：売却ボタンが押された時処理.
	/// </summary>
	public void PushButton_Sell () {
		Debug.Log ("PushButton_Sell");
		PlantData pdata = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];
		int plantID = pdata.plantID;
		// The price is read before the sellability check, because a negative sellPrice marks the
		// asset as unsellable and returns without any dialog.
		int sellPrice = DB_AssetData.tbl[plantID].sellPrice;
		
		string plantName = string.Empty;
		if (DB_AssetData.tbl[plantID].sellPrice < 0) {
			return;
		} else if (MapCmn.IsPlantRoad4x4(plantID)) {
			plantName = DB_AssetData.tbl[27].displayName;
		} else if (MapCmn.IsPlantRoad2x2(plantID)) {
			plantName = DB_AssetData.tbl[60].displayName;
		} else {
			plantName = DB_AssetData.tbl[plantID].displayName;
		}
		
		// The localized format takes the name as {0} and the price as {1}.
		string sellInfo = string.Format(Localize.GetString("MapWnd_IsSell"), plantName, sellPrice.ToString());
		dialog.Init(sellInfo, Localize.GetString("Btn_Cancel"), new System.Action(this.PushButton_SellCancel), Localize.GetString("Btn_Ok"), new System.Action(this.PushButton_SellOK));
		dialog.Open();
		
		// SE（決定）
		audioSE.Play(41);
	}
	
	/// <summary>
	/// アセットメニュー：売却ボタン確認 OKが押された時処理.
	/// </summary>
	public void PushButton_SellOK () {
		Debug.Log ("PushButton_SellOK");
		
		// The entry is read before UploadSellPlant, because that call removes it from plantList
		// and the index would no longer point to it.
		PlantData pdata = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];
		mapPlant.DeleteLayoutData(pdata.mapPos);				// Layoutデータから削除
		mapAccessDB.UploadSellPlant(MapDef.selPlantListID);	// DBへ売却を送信 & plantList削除
		
		mapWindow.SetDrawFlag(false);
		MapDef.menuWindowFlag = false;
		MapDef.assetTouchTimer = 5;

		// SE（売却）
		audioSE.Play(31);
	}
	
	/// <summary>
	/// アセットメニュー：売却ボタン確認 キャンセルが押された時処理.
	/// </summary>
	public void PushButton_SellCancel () {
		Debug.Log ("PushButton_SellCanCel");

		PlantData pdata = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];
		int plantType = MapCmn.GetPlantType(pdata.plantID);
		
		// Cancel reopens the asset menu; decoration plants (type 3) get their move and sell
		// buttons set again.
		mapWindow.SetDrawFlag(true);

		if (plantType == 3){		// 飾りたね型
			mapWindow.SetMoveSellButton_Deco(pdata.plantID);
		}
		
		// SE（決定）
		audioSE.Play(41);
	}

	// ~~~~~ ボタンホールド ~~~~~

	/// <summary>
	/// マフィアを雇うボタンが押された時処理.
	/// </summary>
	public void PushButton_GangEmploy () {
		Debug.Log ("PushButton_GangEmploy");
		
		// Does not set nextScene, so the jump uses whatever value is already there. When that
		// value is 1, tutorial step 19 is also cleared.
		if (!isPushBtn) {
			isPushBtn = true;
			cnt = 0;
			MapDef.assetTouchTimer = 5;

			// Tutorial 
			if (MapDef.nextScene == 1) {
				tutorial.ClearCheck(19);
			}
		}
	}

	/// <summary>
	/// アセットメニュー：倉庫強化ボタン (MapWindow_UpgradeStorageUI).
	/// </summary>
	public void PushButton_UpgradeStorage () {
		Debug.Log ("PushButton_UpgradeStorage");

		// Level 10 is the cap: at or above it the button does nothing, not even a touch timer
		// refresh or sound.
		int level = GameResData.storageData[MapDef.selTimerID].level;
		if (level >= 10) {
			return;
		}

		// When the limit of simultaneous upgrades is reached, an info dialog opens instead of the
		// confirmation.
		if (GameResData.assetSameUpgradeNumData.upgradeNum >= GameResData.assetSameUpgradeNumData.upgradeNumMax) {
			string str = string.Format(Localize.GetString("MapWnd_AssetSameUpgrade"), GameResData.assetSameUpgradeNumData.upgradeNumMax);
			dialog.Init(str, Localize.GetString("Btn_Ok"), new System.Action(this.PushButton_OverUpgradeNumOK));
			dialog.Open();
		} else {
			mapWindow.SetDrawFlag(false);
			// Storage passes plantID 48 and stock type -1, which PushButton_UpgradeOK later uses
			// to route to the storage timer.
			mapWindow.SetUpgradeCheckFlag_Draw(48, -1, MapDef.selTimerID);
		}

		MapDef.assetTouchTimer = 5;
		
		// SE（決定）
		audioSE.Play(41);
	}

	/// <summary>
	/// アセットメニュー：強化ボタン (MapWindow_UpgradeUI).
	/// </summary>
	public void PushButton_UpgradeStockPlant () {
		Debug.Log ("PushButton_UpgradeStockPlant");
		
		// Same flow as the storage upgrade, but the confirmation carries the plant's stock type.
		int level = GameResData.stockPlantData[MapDef.selTimerID].level;
		if (level >= 10) {
			return;
		}

		if (GameResData.assetSameUpgradeNumData.upgradeNum >= GameResData.assetSameUpgradeNumData.upgradeNumMax) {
			string str = string.Format(Localize.GetString("MapWnd_AssetSameUpgrade"), GameResData.assetSameUpgradeNumData.upgradeNumMax);
			dialog.Init(str, Localize.GetString("Btn_Ok"), new System.Action(this.PushButton_OverUpgradeNumOK));
			dialog.Open();
		} else {
			mapWindow.SetDrawFlag(false);

			PlantData data = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];
			int plantID = data.plantID;
			int stockPlantType = MapCmn.GetStockPlantType(plantID);
			
			mapWindow.SetUpgradeCheckFlag_Draw(plantID, stockPlantType, MapDef.selTimerID);
		}

		MapDef.assetTouchTimer = 5;
		
		// SE（決定）
		audioSE.Play(41);
	}
	
	/// <summary>
	/// アセットメニュー：強化ボタン (MapWindow_UpgradeUI).
	/// </summary>
	public void PushButton_UpgradeHandB () {
		Debug.Log ("PushButton_UpgradeHandB");
		
		// The level comes from GameResData.plantData by list index, while the plant ID comes from
		// mapPlantList.plantList at the same index.
		int level = GameResData.plantData[MapDef.selPlantListID].level;
		if (level >= 10) {
			return;
		}

		if (GameResData.assetSameUpgradeNumData.upgradeNum >= GameResData.assetSameUpgradeNumData.upgradeNumMax) {
			string str = string.Format(Localize.GetString("MapWnd_AssetSameUpgrade"), GameResData.assetSameUpgradeNumData.upgradeNumMax);
			dialog.Init(str, Localize.GetString("Btn_Ok"), new System.Action(this.PushButton_OverUpgradeNumOK));
			dialog.Open();
		} else {
			mapWindow.SetDrawFlag(false);
			
			PlantData data = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];
			int plantID = data.plantID;
			mapWindow.SetUpgradeCheckFlag_Draw(plantID, -1, MapDef.selPlantListID);
		}

		MapDef.assetTouchTimer = 5;
		
		// SE（決定）
		audioSE.Play(41);
	}

	/// <summary>
	/// バイオリン・ハーモニカ の強化上限値を超えたときボタンが押された時処理.
	/// </summary>
	public void PushButton_OverUpgradeNumOK () {
		// Dismisses the upgrade-limit dialog; it changes nothing else.
		Debug.Log ("PushButton_OverUpgradeNumOK");
		MapDef.assetTouchTimer = 5;

		// キャンセル
		audioSE.Play(41);
	}


	/// <summary>
	/// アセットメニュー：強化確認 OKボタン (MapWindow_UpgradeCheckUI).
	/// </summary>
	public void PushButton_UpgradeOK () {
		Debug.Log ("PushButton_UpgradeOK");
		Debug.Log ("SameUpgradeNum = "+GameResData.assetSameUpgradeNumData.upgradeNum);
		
		// A needWineNum of -1 skips the upgrade; only the touch timer is refreshed.
		if (MapDef.needWineNum != -1) {
			PlantData data = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];
			int stockPlantType = MapCmn.GetStockPlantType(data.plantID);

			// The concurrent-upgrade counter is incremented before the upload is started.
			GameResData.AddAssetSameUpgradeNum(1);		// カウンター増やす

			// Routing: plantID 48 goes to the storage timer, any stock plant type other than -1 to
			// the stock plant timer, and everything else to the generic asset upgrade.
			if (data.plantID == 48) {
				dbAccessStorage.SetTimer(MapDef.selPlantListID, MapDef.selTimerID, (int)data.mapPos.x, (int)data.mapPos.y);
			} else if (stockPlantType != -1) {
				dbAccessStockPlant.SetUpgradeTimer(MapDef.selPlantListID, MapDef.selTimerID, (int)data.mapPos.x, (int)data.mapPos.y);
			} else {
				mapAccessDB.UpgradeAsset(MapDef.selPlantListID, (int)data.mapPos.x, (int)data.mapPos.y);		// 強化	
			}

			mapWindow.SetUpgradeCheckFlag_Hide();
			MapDef.menuWindowFlag = false;
		}
		
		MapDef.assetTouchTimer = 5;
	}

	/// <summary>
	/// アセットメニュー：強化確認 キャンセルボタン (MapWindow_UpgradeCheckUI).
	/// </summary>
	public void PushButton_UpgradeCancel () {
		Debug.Log ("PushButton_HandB_UpgradeCancel");
		
		// Hides the confirmation and releases the menu without uploading or counting.
		mapWindow.SetUpgradeCheckFlag_Hide();
		MapDef.assetTouchTimer = 5;
		MapDef.menuWindowFlag = false;
	}


	/// <summary>
	/// 強化短縮ボタン (MapWindow_UpgradeUI) について　以下処理.
	/// </summary>
	public void PushButton_FinishUpgradeSupply () {
		Debug.Log ("PushButton_FinishUpgradeSupply");
		
		if (MapDef.gameMode == 20) {
			MapDef.assetTouchTimer = 5;
			return;
		}

		// This dialog uses the needWineNum already stored before this press; it computes no cost
		// itself.
		dialog.Init_UseBillingItem_SupplyResourceUpgrade(MapDef.needWineNum, new System.Action(this.FinishUpgradeSupply_ShortenOK), new System.Action(this.ShortenCancel), new System.Action(this.UnableOK));
		dialog.Open();

		MapDef.assetTouchTimer = 5;
	}
	
	/// <summary>
	/// 強化短縮 OKボタン.
	/// </summary>
	public void FinishUpgradeSupply_ShortenOK () {

		// Delegates to the normal upgrade confirmation, so the -1 skip and the upgrade counter
		// apply here as well.
		PushButton_UpgradeOK();
		
		audioSE.Play(37);
	}
	
	/// <summary>
	/// アセットメニュー：倉庫のお知らせ追加マフィアを受け取る時処理.
	/// </summary>
	public void PushButton_GetStockPlantOK () {
		Debug.Log ("PushButton_GetStockPlantOK");

		// Closes the menu and resets state: occupiedStockPlantType returns to -1, the dialog
		// background is hidden, UI touch is released and gameMode becomes 1.
		gameMain.SetDrawWindow(false);
		MapDef.menuWindowFlag = false;
		MapDef.assetTouchTimer = 5;

		MapDef.occupiedStockPlantType = -1;
		dialog.SetActiveBackGroundBG(false);
		MapDef.menuUItouchFlag = false;
		MapDef.gameMode = 1;
	}
	
	// ~~~~~ Static ~~~~~
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static MapEventReceiver GetInstance() {
		// Looks up the object by its scene name. It returns null when no such object exists, and
		// whatever GetComponent returns when the object lacks this component.
		GameObject obj = GameObject.Find("MapEventReceiver");
		if (obj != null) {
			return obj.GetComponent<MapEventReceiver>();
		} else {
			return null;
		}
	}
}
