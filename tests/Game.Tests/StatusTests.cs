/*
 * Drives the town's status bar and map balloons against the local test server. ToTheTown enters
 * from the title and waits until the BP bar exists and its download is done, so labels read
 * afterwards hold the server's values. The tests then push experience past a level, tap the status
 * bar's controls, open attack balloons into battle and run BP's recovery timer to its end.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host.Commands;

namespace Game.Tests
{
	/// <summary>The town's status bar, BP, level-up, menu buttons and attack balloons.</summary>
	public class StatusTests : World
	{
		static void ToTheTown()
		{
			ToTheTitle();
			Tap(Resolve("ButtonStart"));
			// The second FindObjectOfType only runs once the first has found a bar.
			Assert.True(Player.RunUntil(() => Object.FindObjectOfType<BPbar>() != null && Object.FindObjectOfType<BPbar>().IsDownloadEnd(), 60));
			Frames(1);
		}


		[Fact]
		public void TheStatusBarShowsTheServersLevelAndBpALevelUpShowsWhatItUnlocksAndTheMenuButtonsOpenTheirScreens()
		{
			using (StartServer())
			{
				ToTheTown();
				Assert.Equal("Lv.1", Text("Menu/PlayerStatusMan/labelLv"));
				Assert.Equal("50", Text("Menu/PlayerStatusMan/labelEx"));
				Assert.Equal("3", Text("Menu/BPMan/labelNow"));
				Assert.Equal("5", Text("Menu/BPMan/labelMax"));

				GameResData.AddXp(60);	// a collection's experience: past Lv.2 (50)
				MenuState menu = Resolve("Menu").GetComponent<MenuState>();
				// The level-up window follows MenuState's state, which changes some frames after
				// the experience arrives.
				Assert.True(Player.RunUntil(() => menu.state == MenuState.State.LEVELUP, 60));
				Assert.Equal("Lv.2", Text("LevelUpMan/gobjWindow/labelLv"));
				Assert.Contains(Object.FindObjectsOfType<LevelUpUnlocked>(), u => u.transform.Find("Text").GetComponent<UILabel>().text.Contains("Bar"));
				// The status bar's level is hidden while the level-up window is up.
				Assert.False(Resolve("Menu/PlayerStatusMan/labelLv").activeInHierarchy);
				Tap(Resolve("LevelUpMan/gobjWindow/ButtonOK"));
				// OK returns the menu to REVOLVER at once; the unlocked entries are gone two
				// frames later.
				Assert.Equal(MenuState.State.REVOLVER, menu.state);
				Frames(2);
				Assert.Empty(Object.FindObjectsOfType<LevelUpUnlocked>());
				Assert.Equal("Lv.2", Text("Menu/PlayerStatusMan/labelLv"));

				Tap(Resolve("Menu/BPMan/Bar"));	// no vintage wine to recover with
				Assert.StartsWith("Not enough vintage wine.", Text("UIMapMainDialog/Title"));
				Tap(Resolve("UIMapMainDialog/Button"));

				Tap(Resolve("Menu/GangInfo/evevtListenerButton"));	// the family opens with its mission
				// The family button only queues the map sequence, so it is checked a few frames
				// on.
				Frames(5);
				Assert.Equal(SeqList.Map, Loading.nextSeq);
				Tap(Resolve("Menu/PlayerStatusMan"));
				Assert.True(Player.RunUntil(() => Loading.nextSeq == SeqList.AvatarEdit, 60));
			}
		}

		[Fact]
		public void AnAttackBalloonStandsOverItsBuildingAndItsFightButtonEntersTheBattle()
		{
			using (GameServer.Server server = StartServer())
			{
				ToTheTown();
				// Balloons are placed once the map's timer download has ended.
				Assert.True(Player.RunUntil(() => MapDef.isTimerDownloadEnd, 60));
				Frames(1);
				Assert.Equal(new Vector3(336f, 0f, -50f), Resolve("AtkBalloon_150_138").transform.localPosition);	// over the house at (150, 138)
				Tap(Resolve("AtkBalloon_150_138/Balloon"));
				Assert.True(Resolve("AtkBalloon_150_138/Window").activeInHierarchy);
				Assert.Equal("Thugs are raiding your house!", Text("AtkBalloon_150_138/Window/Label_WindowText"));
				Tap(Resolve("AtkBalloon_150_138/Window/Attack Button"));
				Assert.True(Player.RunUntil(() => Loading.nextSeq == SeqList.Battle, 60));
				Assert.Equal(BattleDef.eBattleType.SurpriseAttack, BattleEntrance.battleType);
				Assert.Equal(3, BattleEntrance.level);
				// Entering the battle posts an enemy request for ID 1 with type 2.
				Assert.True(Player.RunUntil(() => server.Log.Any(l => l.StartsWith("unit_enemy_get") && l.Contains("\"ID\":1") && l.Contains("\"type\":2")), 60));
			}
		}

		[Fact]
		public void AnOccupationBalloonsFightButtonEntersTheBattleToo()
		{
			// Replaces the server's battle info with one type 1 entry at the same house, which its
			// balloon enters as an occupation battle.
			using (StartServer(DataWith("asset_battleinfo_getall", "{\"returnData\": [{\"type\": 1, \"posX\": 150, \"posY\": 138, \"enemyID\": 1, \"enemyLevel\": 3, \"Information_JP\": \"\", \"Information_EN\": \"\"}]}")))
			{
				ToTheTown();
				Assert.True(Player.RunUntil(() => MapDef.isTimerDownloadEnd, 60));
				Frames(1);
				Tap(Resolve("AtkBalloon_150_138/Balloon"));
				Tap(Resolve("AtkBalloon_150_138/Window/Attack Button"));
				Assert.True(Player.RunUntil(() => Loading.nextSeq == SeqList.Battle, 60));
				Assert.Equal(BattleDef.eBattleType.Occupation, BattleEntrance.battleType);
			}
		}

		[Fact]
		public void BpRecoversOneAtATimeAsItsTimerRunsAndStopsAtTheMaximum()
		{
			using (StartServer())
			{
				ToTheTown();	// 3 of 5, full in 70 s, one each 60 s
				Assert.Equal(3, GameResData.bp);
				Assert.True(Resolve("Menu/BPMan/gobjHealNow").activeSelf);
				// With 70 s to full, falling to 60 s means one point recovered, 3 to 4; at 0 the
				// second point makes 5.
				Assert.True(Fast(() => GameResData.bp_restTime <= 60000, 20f));
				Assert.Equal("4", Text("Menu/BPMan/labelNow"));
				Assert.True(Fast(() => GameResData.bp_restTime == 0, 20f));
				Frames(5);
				Assert.Equal(5, GameResData.bp);
				Assert.Equal("5", Text("Menu/BPMan/labelNow"));
				// At the maximum the timer reads zero and the recovering marker hides.
				Assert.Equal("00:00", Text("Menu/BPMan/labelBPtime"));
				Assert.False(Resolve("Menu/BPMan/gobjHealNow").activeSelf);
			}
		}
	}
}
