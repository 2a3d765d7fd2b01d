/*
 * Drives the town's buildings through their server-backed timers: collection, upgrade, build,
 * move, area expansion, the warehouse and the stock plant. Helpers touch a building, tap its
 * window's buttons and wait for the map to return to normal mode; Posted checks that the data
 * found for an endpoint held the building's map position. Each test asserts a building's condition
 * code and timer, the request posted, and what is shown once Fast has waited out the timer.
 */
using System.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>From the start: the town's building timers, collection and area expansion; the warehouse
	/// and the stock plant.</summary>
	public class TimerTests : World
	{
		/// <summary>
		/// Hides the inherited Tap to add two frames after each tap, so a window has opened before
		/// the next step.
		/// </summary>
		new static void Tap(string path) { Host.Commands.Tap(Host.Commands.Resolve(path)); Frames(2); }

		/// <summary>The window's upgrade button, then the check window's OK.</summary>
		static void Upgrade(int x, int y, string button)
		{
			Touch(x, y);
			Tap(button);
			Tap("gobjUpgradeOKBtn");
			// Each step helper ends only once the map is back in normal mode, so the next touch
			// reaches the map.
			Assert.True(Normal());
		}

		/// <summary>The window's move button, a drag to the new place and the OK button.</summary>
		static void Move(int x, int y, int toX, int toY)
		{
			Touch(x, y);
			Tap("gobjMoveBtn");
			Drag(x, y, toX, toY);
			Tap("gobjBtn/OK");
			Assert.True(Normal());
		}

		/// <summary>The town with no raid on the house at 150,138 (a raided building's touch goes to its raid, not its window).</summary>
		static string NoRaid() { return DataWith("mission_ver_check", "{\"returnData\": []}", "asset_battleinfo_getall", "{\"returnData\": []}"); }

		static bool Normal() { return Player.RunUntil(() => MapDef.gameMode == MapDef.GAME_MODE_NORMAL, 60f); }

		static bool Posted(GameServer.Server server, string endpoint, int x, int y)
		{
			Hashtable data = Posted(server, endpoint);
			// JSON numbers come back as doubles, so the position is compared as double; no post
			// gives false.
			return data != null && data["posX"].Equals((double)x) && data["posY"].Equals((double)y);
		}

		[Fact]
		public void BuildingsAreCollectedUpgradedAndBuiltOnTheirTimersAndANeighbouringAreaIsFoughtFor()
		{
			using (GameServer.Server server = StartServer(DataWith("mission_ver_check", "{\"returnData\": []}")))
			{
				MapPlantList list = IntoTheTown();
				PlantData office = MapTests.At(list, 138, 138);
				Assert.Equal(4, office.cnd);			// the server's collection is done
				int xp = GameResData.xp;
				Touch(138, 138, true);
				Assert.True(Normal());
				Assert.True(Posted(server, "assetcollect_gettime", 138, 138));
				// Collecting the finished office gives asset 11's level 1 collect XP and restarts
				// its collection.
				Assert.Equal(xp + DB_AssetData.GetUpgradeData_CollectXP(11, 1), GameResData.xp);
				Assert.Equal(3, office.cnd);
				// collectTime is in minutes: times 60000 gives the timer in milliseconds.
				Assert.Equal(DB_AssetData.tbl[11].collectTime * 60000L, office.timerMax);

				Upgrade(138, 138, "gobjUpgradeUI");
				Assert.True(Posted(server, "asset_upgrade", 138, 138));
				Assert.Equal(1000, GameResData.coin);
				// Condition 5 is the upgrade running and 6 its wait for a tap; the tap applies
				// level 2 and restarts collection at 3.
				Assert.Equal(5, office.cnd);
				Assert.True(Fast(() => office.cnd == 6));
				Touch(138, 138, true);
				Assert.True(Normal());
				Assert.Equal(2, office.level);
				Assert.Equal(3, office.cnd);

				Tap("Build/0/1");
				Drag(144, 144, 142, 146);		// away from the map's middle, where the card puts it, beside the office
				Tap("gobjBtn/OK");
				Assert.True(Normal());
				PlantData house = MapTests.At(list, 142, 146);
				// A new building starts at condition 1 with its balloon showing, and reaches 2
				// when its build timer ends.
				Assert.Equal(1, house.cnd);
				Assert.True(house.blnGobj.activeSelf);
				Touch(138, 138);						// the office, not the balloon of the house being built
				Assert.True(Host.Commands.Resolve("MapWindow/gobjWindow").activeSelf);
				Assert.Equal(MapTests.At(list, 138, 138), list.plantList[MapDef.selPlantListID]);
				Tap("MapWindow/gobjWindow");
				Assert.True(Fast(() => house.cnd == 2));
				Touch(142, 146, true);
				Assert.True(Normal());
				Assert.True(Posted(server, "assetcollect_start", 142, 146));
				Assert.Equal(3, house.cnd);				// collecting
				Assert.Equal(DB_AssetData.tbl[1].collectTime * 60000L, house.timerMax);
				Move(142, 146, 144, 144);
				Upgrade(144, 144, "gobjUpgradeUI");
				Assert.True(Posted(server, "asset_upgrade", 144, 144));
				// Upgrade times are in seconds, scaled by 1000, unlike collection's minutes.
				Assert.Equal(DB_AssetData.GetUpgradeData_UpgradeTime(1, 2) * 1000L, house.timerMax);	// the upgrade's timer, as the server names it

				Tap("ExpandArea");
				Assert.Equal(MapDef.GAME_MODE_EXAREA_SEL, MapDef.gameMode);
				Assert.True(Host.Commands.Resolve("Area_7_5").activeSelf);		// next to the territory
				Assert.False(Host.Commands.Resolve("Area_8_5").activeSelf);
				MapArea area = Object.FindObjectOfType<MapArea>();
				// Touching the area's centre chooses it and moves to the decide mode with its
				// balloon text.
				Touch(MapCmn.GetAreaCenterMapPos(7, 5));
				Assert.Equal(MapDef.GAME_MODE_EXAREA_DECIDE, MapDef.gameMode);
				Assert.Equal("Thugs hold the land next door.", area.labelAreaBalloon.text);
				GameResData.bp = 1;		// the status bar's battle points
				Tap("ExAreaMenu/Battle");
				// The battle starts once the enemy request is logged, and BattleEntrance then
				// holds the area fight.
				Assert.True(Player.RunUntil(() => server.Log.Exists(l => l.StartsWith("unit_enemy_get ")), 60f));
				Assert.Equal(BattleDef.eBattleType.AreaExpand, BattleEntrance.battleType);
				Assert.Equal(new Vector2(7, 5), MapDef.attackAreaPos);
				Assert.Equal(1, BattleEntrance.enemyId);
			}
		}

		[Fact]
		public void AWarehouseIsSetUpgradedAndMovedAndAStockPlantStocksIsUpgradedAndMoved()
		{
			using (GameServer.Server server = StartServer(DataWith("mission_ver_check", "{\"returnData\": []}")))
			{
				MapPlantList list = IntoTheTown();
				PlantData warehouse = MapTests.At(list, 146, 154);
				// The storage index is kept to check that the move keeps the same entry at its new
				// place.
				int st = GameResData.GetStorageDataListID(146, 154);
				Assert.Equal(1, warehouse.cnd);			// under construction
				Assert.True(Fast(() => warehouse.cnd == 2));
				Touch(146, 154, true);
				Assert.True(Normal());
				Assert.True(Posted(server, "warehouse_set", 146, 154));
				// Setting the finished warehouse raises the resource limit to 1500 and leaves its
				// storage entry unused, condition 0.
				Assert.Equal(1500, GameResData.resLimit_max);
				Assert.Equal(0, GameResData.storageData[st].cnd);

				Upgrade(146, 154, "gobjUpgradeStorageUI");
				Assert.True(Posted(server, "warehouse_upgrade", 146, 154));
				Assert.Equal(TimerStorage.CND_UPGRADE, GameResData.storageData[st].cnd);
				Assert.Equal(DB_AssetData.GetUpgradeData_UpgradeTime(DefineAsset.STORAGE, 2) * 1000L, GameResData.storageData[st].timerMax);
				// The warehouse uses TimerStorage's own condition codes, from the upgrade to its
				// wait for a tap.
				Assert.True(Fast(() => GameResData.storageData[st].cnd == TimerStorage.CND_CMP_WAIT));
				Assert.Equal("Balloon_UpgradeComp", warehouse.blnSpr.spriteName);
				Touch(146, 154, true);
				Assert.True(Normal());
				Assert.True(Posted(server, "warehouse_update", 146, 154));
				Assert.Equal(2, GameResData.storageData[st].level);
				Assert.Equal(TimerStorage.CND_UNUSED, GameResData.storageData[st].cnd);

				int tg = GameResData.resTG;
				// Waits for one unit of TG from the stock plant's stocking.
				Assert.True(Fast(() => GameResData.resTG == tg + 1));	// the stock plant's resource is stocked

				int sp = GameResData.GetStockPlantListID(150, 150);
				Upgrade(150, 150, "gobjUpgradeUI/StockPlant");
				Assert.True(Posted(server, "resource_stock_upgrade", 150, 150));
				Assert.Equal(TimerStockPlant.CND_UP_UPGRADE, GameResData.stockPlantData[sp].cnd);
				Assert.True(Fast(() => GameResData.stockPlantData[sp].cnd == TimerStockPlant.CND_UP_CMP_WAIT));
				Touch(150, 150);		// its balloon takes no touch (OpenPlantTouchMenu_PushBalloon has no stock plant case): the building does
				Assert.True(Normal());
				Assert.True(Posted(server, "resource_stock_update", 150, 150));
				Assert.Equal(2, GameResData.stockPlantData[sp].level);

				// Moves post with the old position, while the lists find the same index at the new
				// one.
				Move(146, 154, 142, 154);
				Assert.True(Posted(server, "warehouse_move", 146, 154));
				Assert.Equal(st, GameResData.GetStorageDataListID(142, 154));
				Assert.Equal(DefineAsset.STORAGE, MapTests.At(list, 142, 154).plantID);
				Move(150, 150, 152, 144);
				Assert.True(Posted(server, "resource_stock_move", 150, 150));
				Assert.Equal(sp, GameResData.GetStockPlantListID(152, 144));
				Assert.Equal(9, MapTests.At(list, 152, 144).plantID);
			}
		}

		[Fact]
		public void TheServersRestTimesCountDownWithTheGameClockAndAtZeroTheBuildingWaitsForItsTap()
		{
			using (GameServer.Server server = StartServer(NoRaid()))
			{
				MapPlantList list = IntoTheTown();
				PlantData office = MapTests.At(list, 138, 138), house = MapTests.At(list, 150, 138);
				Assert.Equal(4, office.cnd);			// rest time 0: done at once
				Assert.True(office.blnGobj.activeSelf);
				Assert.Equal("Balloon_Xp", office.blnSpr.spriteName);
				Assert.Equal(3, house.cnd);
				Assert.False(house.blnGobj.activeSelf);

				// Measures the game time over 30 frames to compare with the house's countdown.
				long before = house.timerNow;
				float from = Time.time;
				Frames(30);
				long spent = (long)((Time.time - from) * 1000f);
				Assert.InRange(before - house.timerNow, spent - 31, spent + 1);	// each frame's time, in whole milliseconds
				// The timer is still above zero and at most ten minutes less the time spent, with
				// 31 ms of rounding slack.
				Assert.InRange(house.timerNow, 1L, 600000L - spent + 31);

				Touch(150, 138);
				// The window shows 10:00 or a few seconds under, since little time has passed.
				Assert.Matches("^00:(10:00|09:5[0-9])$", Host.Commands.Resolve("MapWindow/labelTime").GetComponent<UILabel>().text);
				Tap("MapWindow/gobjWindow");
				// At zero the house waits at condition 4 with the coin balloon, as the office does
				// with its XP one.
				Assert.True(Fast(() => house.cnd == 4));
				Assert.Equal(0L, house.timerNow);
				Assert.True(house.blnGobj.activeSelf);
				Assert.Equal("Balloon_Coin", house.blnSpr.spriteName);
			}
		}

		[Fact]
		public void ASecondUpgradeWhileOneRunsIsRefusedPastTheSameTimeLimit()
		{
			using (GameServer.Server server = StartServer(NoRaid()))
			{
				MapPlantList list = IntoTheTown();
				Touch(138, 138, true);			// the office's collection, whose balloon shows
				Upgrade(138, 138, "gobjUpgradeUI");
				// While the office's upgrade runs, the house's upgrade button opens no check
				// window and no second upgrade is posted.
				Touch(150, 138);
				Tap("gobjUpgradeUI");
				Assert.False(Host.Commands.Resolve("MapWindow/gobjUpgradeCheckUI").activeSelf);
				Assert.Single(server.Log.FindAll(l => l.StartsWith("asset_upgrade ")));
				Assert.Equal(3, MapTests.At(list, 150, 138).cnd);
			}
		}
	}
}
