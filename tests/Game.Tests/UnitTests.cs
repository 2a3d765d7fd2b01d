/*
 * These tests run unit production, evolution and training from Level0, through sign-in and the
 * download, to each feature's screens. ToTitle prepares a server data folder in which the menus
 * are unlocked and brings the game to the title. WithFactory writes a factory into the town's
 * layout, and Employ enters the town, touches a building by its map position and taps its employ
 * button. The tests then tap through the screens by object path and check the server's log for the
 * posted endpoint, the player's coins and the unit data. Waits give up after 60 seconds, and Fast
 * speeds up the game's clock so timers end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Unit production, evolution and training, each from the start (sign-in and the download) to its screen.</summary>
	public class UnitTests : World
	{
		static GameServer.Server ToTitle(string data = null)
		{
			data = data ?? DataWith();	// a player past the first mission's talk, which holds the town's touch
			// This file is overwritten on each call, including in data folders passed in by the
			// caller, so every test starts with the same mission state.
			System.IO.File.WriteAllText(System.IO.Path.Combine(data, "mission_get_clear_stat.json"), "{\"returnData\": [{\"clearData\": \"011\", \"breakData\": \"\", \"menuUnlock\": \"000010\"}]}");
			GameServer.Server server = StartServer(data);
			ToTheTitle();
			return server;
		}

		/// <summary>The server's town with a built factory (layout 1225 + 4 * plant, condition 3) at 143,132: the last cell of the area
		/// 5,5's first row, clear of the other buildings' balloons.</summary>
		static string WithFactory(int plant)
		{
			// The layout is read from the base data, not from a copy, so each call edits an
			// unchanged town.
			string town = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", "asset_placementdat_dl_all.json"));
			// The lookbehind skips the first 11 four-character cells after "areaData", so only a
			// 12th cell of "0000" matches, and the count of 1 replaces just the first such match.
			// For plant 1, 1225 + 4 = 1229, which is 4CD in hexadecimal, so the cell becomes
			// "4CD3".
			return DataWith("asset_placementdat_dl_all", new System.Text.RegularExpressions.Regex("(?<=\"areaData\": \"(....){11})0000").Replace(town, (1225 + 4 * plant).ToString("X3") + "3", 1));
		}

		static bool Until<T>() where T : Object { return Player.RunUntil(() => Object.FindObjectOfType<T>() != null, 60f); }

		/// <summary>
		/// The leading slash makes the path match only at a name boundary, so "Unit0" does not
		/// match an object named "XUnit0".
		/// </summary>
		static bool Showing(string path) { return Player.Objects.Any(g => g.activeInHierarchy && Host.Commands.PathOf(g).EndsWith("/" + path)); }
		static bool Shown(string path) { return Player.RunUntil(() => Showing(path), 60f); }

		/// <summary>
		/// The condition never holds, so RunUntil runs the full time and returns false; the
		/// negation makes this a pause that always returns true.
		/// </summary>
		static bool Wait(float seconds) { return !Player.RunUntil(() => false, seconds); }

		/// <summary>Into the town, a touch on the building at that map position, and a tap on its window's employ button.</summary>
		static void Employ(int x, int y)
		{
			Tap("ButtonStart");
			Touch(x, y);
			// The window's name must be the displayName of the plant at that layout position,
			// which proves the touch hit the intended building.
			Assert.Equal(DB_AssetData.tbl[MapPlant.GetInstance().GetPlantIDfromLayoutData(x, y)].displayName, Text("MapWindow/labelName"));
			Tap("gobjUnitMakeUI/Employ");
		}

		/// <summary>The evolution screen with the two lists of the player's units open.</summary>
		static void ToEvolutionSelect()
		{
			// 143,132 is the cell that WithFactory fills.
			Employ(143, 132);
			// This is set after the town has loaded, so the raised levels are not overwritten by
			// the download.
			GameResData.battleUnitData[0].level = GameResData.battleUnitData[1].level = 10;	// units that may trade
			Assert.True(Until<UnitEvolution>());
			Assert.True(Shown("eventListenerButtonRequest"));
			Tap("eventListenerButtonRequest");
			Assert.True(Shown("Select/UnitListL"));
		}

		static void Pick(string list, int controllID)
		{
			// First throws if no unit with that controllID is in the named list, which fails the
			// test.
			Host.Commands.Tap(Object.FindObjectsOfType<UnitEvolutionUnit>()
				.First(u => u.unitData.controllID == controllID && Host.Commands.PathOf(u.gameObject).Contains(list)).gameObject);
		}

		[Fact]
		public void AProductionBuildingStartsAUnitWhoseTimerEndsAndTouchingItAddsTheUnit()
		{
			string data = DataWith();
			using (GameServer.Server server = ToTitle(data))
			{
				// the town's production building (plant 8 at 138,150): its production menu, and the Thug's button there
				Employ(138, 150);
				Assert.True(Until<UnitMake>());
				UnitProduct product = UnitProduct.GetInstance();
				// The production button is tapped only after every timer has been downloaded.
				Assert.True(Player.RunUntil(() => product.dbTimerUnitProduct.IsGetTimerAllFinish(), 60f));
				Tap("UnitMake/0");
				Assert.True(Player.RunUntil(() => product.GetCond(0) == UnitProduct.CND_TRAINING, 60f));
				Assert.Contains(server.Log, l => l.StartsWith("unitproduct_start") && l.Contains("\"posX\":138") && l.Contains("\"unitID\":0"));
				// 3000 is the player's starting coin total in the data; the unit's cost must be
				// taken from it.
				Assert.Equal(3000 - DB_UnitData.tbl[0].buyingCosts_1, GameResData.coin);
				// The timer's maximum is kept in milliseconds, while buildTime is in seconds.
				Assert.Equal(DB_UnitData.tbl[0].buildTime * 1000L, product.GetTimerMax(0));
				Frames(3);
				// Fast runs the clock 1000 times faster, except while a request is in flight, so
				// the build time passes within the limit.
				Assert.True(Fast(() => product.GetCond(0) == UnitProduct.CND_RAISE));

				// back in the town, whose timers the server now gives with this one ended: a touch on the building takes the unit
				System.IO.File.WriteAllText(System.IO.Path.Combine(data, "unitproduct_getall.json"), "{\"returnData\": [{\"restTime\": 0, \"unitID\": 0, \"posX\": 138, \"posY\": 150}]}");
				Tap("UnitMake/Close");
				Touch(138, 150);
				// The player starts with three units, so a count of 4 means the finished unit was
				// added; it takes index 3.
				Assert.True(Player.RunUntil(() => GameResData.GetUnitNumAll() == 4, 60f));
				Assert.Contains(server.Log, l => l.StartsWith("unitproduct_gettime") && l.Contains("\"posX\":138"));
				Assert.Equal(0, GameResData.battleUnitData[3].unitID);
				Assert.Equal(UnitProduct.CND_UNUSED, GameResData.unitProductData[0].cnd);
			}
		}

		[Fact]
		public void EvolvingTwoUnitsPostsThemRunsTheEffectsAndShowsTheEvolvedUnit()
		{
			using (GameServer.Server server = ToTitle(WithFactory(DefineAsset.EVOLUTION)))
			{
				ToEvolutionSelect();
				Pick("UnitListL", 0);
				Pick("UnitListR", 1);
				// The cost label is expected to read 1000, which is why 2000 of the 3000 coins
				// remain afterwards.
				Assert.Equal("1000", Host.Commands.Resolve("Select/NegotiationCostNum").GetComponent<UILabel>().text);
				Tap("Select/ButtonStart");

				Assert.True(Until<Seq_UnitEvolutionEffect>());
				Assert.Contains(server.Log, l => l.StartsWith("unitevol_play") && l.Contains("\"controlID1\":0") && l.Contains("\"controlID2\":1"));
				Assert.Equal(2000, GameResData.coin);
				Assert.True(Until<UnitEvolution>());
				Assert.True(Fast(() => Showing("eventListenerTradedButtonCheck")));

				Tap("eventListenerTradedButtonCheck");
				Assert.True(Until<Seq_UnitEvolutionEffectEnd>());
				// The evolved unit is appended at index 3 with unitID 3.
				Assert.Equal(3, GameResData.battleUnitData[3].unitID);
				Assert.True(Until<UnitEvolutionResult>());
				Assert.True(Player.RunUntil(() => Host.Commands.Resolve("Result/AttackNumber").GetComponent<UILabel>().text == DB_UnitData.tbl[3].baseATK.ToString(), 60f));
				Assert.Equal("1/" + DB_UnitData.tbl[3].maxLevels, Host.Commands.Resolve("Result/Lv.Number").GetComponent<UILabel>().text);
			}
		}

		[Fact]
		public void EvolutionStartsOnlyWithBothUnitsChosenAndTheCoinsItNeeds()
		{
			using (GameServer.Server server = ToTitle(WithFactory(DefineAsset.EVOLUTION)))
			{
				ToEvolutionSelect();
				Pick("UnitListL", 0);
				Tap("Select/ButtonStart");
				// The half-second pause gives a wrongly started request time to reach the server's
				// log.
				Assert.True(Wait(0.5f));
				Assert.False(Called(server, "unitevol_play"));

				Pick("UnitListR", 1);
				int need = DB_UniversalData.GetEvolutionNeedCoin(new[] { DB_UnitData.tbl[0].rarity, DB_UnitData.tbl[1].rarity });
				// One coin short of the cost computed from both units' rarities must still block
				// the start.
				GameResData.coin = need - 1;
				Tap("Select/ButtonStart");
				Assert.True(Wait(0.5f));
				Assert.False(Called(server, "unitevol_play"));

				GameResData.coin = need;
				Tap("Select/ButtonStart");
				Assert.True(Until<Seq_UnitEvolutionEffect>());
				Assert.True(Called(server, "unitevol_play"));
				// With exactly the cost available, the coins must drop to 0.
				Assert.Equal(0, GameResData.coin);
			}
		}

		[Fact]
		public void TrainingAUnitWithAMaterialSpendsTheServersCoinsAndRaisesItsLevel()
		{
			using (GameServer.Server server = ToTitle(WithFactory(DefineAsset.TRAINING)))
			{
				Employ(143, 132);
				Assert.True(Until<UnitTrainingRoot>());
				Assert.True(Shown("Start/UnitClip/UnitGrid/Unit0"));
				Tap("Start/UnitClip/UnitGrid/Unit0");
				Assert.True(Shown("Check/ButtonMaterialSelect"));
				Tap("Check/ButtonMaterialSelect");
				Assert.True(Shown("Select/UnitClip/UnitGrid/Unit1"));
				Tap("Select/UnitClip/UnitGrid/Unit1");
				// The decide button gets its click handler only after the material is selected, so
				// tapping it earlier would do nothing.
				Assert.True(Player.RunUntil(() => Host.Commands.Resolve("Select/ButtonDecide").GetComponent<UIEventListener>().onClick != null, 60f));
				Tap("Select/ButtonDecide");
				Assert.True(Shown("Check/ButtonTrainingStart"));
				Assert.Equal("1/10", Host.Commands.Resolve("Check/Training Partner_Number").GetComponent<UILabel>().text);
				Assert.Equal("110", Host.Commands.Resolve("Check/Training expense_Number").GetComponent<UILabel>().text);
				Tap("Check/ButtonTrainingStart");

				Assert.True(Until<Seq_UnitTrainingEffect>());
				// The posted request must name unit 0 as the trained unit and unit 1 as the only
				// material.
				Assert.Contains(server.Log, l => l.StartsWith("unitreinforce_play") && l.Contains("\"foodControlID\":[1]") && l.Contains("\"controlID\":0"));
				Assert.Equal(3000 - 110, GameResData.coin);
				// The unit's level must rise to 3, which is the level the server's answer gives.
				Assert.Equal(3, GameResData.battleUnitData[0].level);
				Assert.True(Until<UnitTrainingRoot>());
			}
		}
	}
}
