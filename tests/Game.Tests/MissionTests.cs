/*
 * Plays missions and tutorials against the test server. Talk reads and taps through talk pages,
 * and Step waits for GameResData.tutorialID to reach a stored step. DataWith swaps the stored
 * clear state, so a test can start at a later mission. The tests follow the new player's tutorial
 * steps 1 to 11 and a move mission that is counted, cleared and paid. They also cover the battle
 * tutorial's guided weapon and card picks, tag filling in mission text, and a build mission's
 * counters in MissionClearCounter.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Missions from the server counted, cleared and rewarded on the map; the map and battle tutorials.</summary>
	public class MissionTests : World
	{
		/// <summary>
		/// The talk window's path; Talk waits on it and taps it to turn a page.
		/// </summary>
		const string Window = "MissionEvent/Camera/Anchor/Panel/EventWindow/Window";

		/// <summary>
		/// This hides World.Text and looks the label up with GameObject.Find, so a path that finds
		/// nothing ends in a null reference.
		/// </summary>
		new static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

		/// <summary>The talk window's next pages, read and tapped through.</summary>
		static string[] Talk(int pages)
		{
			// Each page waits until the window's collider is enabled, that is until the window
			// accepts a tap, and then records it as "Name: Text".
			string[] read = new string[pages];
			for (int i = 0; i < pages; i++)
			{
				Assert.True(Player.RunUntil(() => GameObject.Find(Window) is GameObject w && w.collider.enabled, 60));
				read[i] = Text("EventWindow/Name") + ": " + Text("EventWindow/Text");
				Tap(Window);
			}
			return read;
		}

		/// <summary>Waits for the tutorial step the server has stored.</summary>
		static void Step(int step)
		{
			// The failure message carries the step actually reached.
			Assert.True(Player.RunUntil(() => GameResData.tutorialID == step, 60), "tutorial step " + GameResData.tutorialID + ", not " + step);
		}

		[Fact]
		public void ANewPlayerIsLedFromTheFirstTalkThroughBuildingAShackToTheNextMission()
		{
			using (GameServer.Server server = StartServer())
			{
				IntoTheTown();
				Assert.Equal(new[] { "Don: Welcome to the family, Player.", "Tony: I'm Tony. The Don wants to see what you can do." }, Talk(2));
				Step(1);
				Assert.Equal(new[] { "Don: I expect great things, Player." }, Talk(1));		// the first mission, a talk only, clears
				TapWhenTouchable("MissionResult/Camera/Anchor/PanelWindow/OKButton");

				Assert.True(Player.RunUntil(() => GameObject.Find("CallBtnAnno0") != null, 60));	// the next mission's icon
				Tap("Revolver/MissionButton");
				Step(2);
				Tap("CallBtn0");
				Step(3);
				Assert.Equal(new[] { "Tony: First, a roof. Build a Shack from the menu." }, Talk(1));
				Step(4);
				TapWhenTouchable("MissionList/Camera/Anchor/Panel/OKButton");
				TapWhenTouchable("MissionReward/Camera/Anchor/PanelWindow/OKButton");

				Tap("Revolver/MenuButton");
				Step(5);
				Tap("Revolver/cylinder/Build");
				Step(6);
				Tap("Build/0/67/Info");
				Step(7);
				Tap("Build/info/Use");
				Step(8);
				Tap("gobjBtn/OK");
				Step(9);

				// the Shack's construction ends; a touch on it completes it, which the tutorial and the mission count
				MapPlantList list = MapPlantList.GetInstance();
				// A timer set to 0 ends the Shack's construction at once, so the test does not
				// wait out the build time.
				list.SetTimer(list.GetListID(144, 144), 0);
				Assert.True(Player.RunUntil(() => list.IsBuildTimerComplete(list.GetListID(144, 144)), 60));
				Touch(144, 144, true);
				Step(10);
				Assert.Equal(new[] { "Tony: Nice Shack, Player." }, Talk(1));
				Step(11);
				// The clear is posted for mission 2; MiniJSON reads the ID back as a double.
				Assert.Equal(2.0, Posted(server, "mission_complete_stat")["clearID"]);
			}
		}

		[Fact]
		public void AnOpenMissionCountsTheMoveItAsksForClearsAndPaysItsReward()
		{
			// The stored clear state is replaced so the town opens at the move mission; the
			// mission_set_clear_stat check below shows its ID is 3.
			string data = DataWith("mission_get_clear_stat", "{\"returnData\": [{\"clearData\": \"011\", \"breakData\": \"\", \"menuUnlock\": \"000010\"}]}");
			using (GameServer.Server server = StartServer(data))
			{
				IntoTheTown();
				Assert.True(Player.RunUntil(() => GameObject.Find("CallBtnAnno0") != null, 60));
				Frames(1);
				// The mission button counts one open mission.
				Assert.Equal("1", Text("Revolver/MissionButton/Count"));
				Tap("CallBtn0");
				Assert.Equal(new[] { "Tony: Buildings can be moved. Move one of yours." }, Talk(1));
				Assert.True(Player.RunUntil(() => GameObject.Find("WorkPanel00/Achievement") != null, 60));
				Assert.Equal(new[] { "Moving Day", "Move a building 1 time", "0/1" }, new[] { "Title", "WorkPanel/WorkPanel00/Text", "WorkPanel/WorkPanel00/Achievement" }.Select(l => Text("MissionList/Camera/Anchor/Panel/" + l)));
				TapWhenTouchable("MissionList/Camera/Anchor/Panel/OKButton");
				Assert.Equal("200", Text("MissionReward/Camera/Anchor/PanelWindow/Clip/Grid/Item0/Label"));
				TapWhenTouchable("MissionReward/Camera/Anchor/PanelWindow/OKButton");
				Assert.True(Player.RunUntil(() => Posted(server, "mission_set_clear_stat") != null, 60));
				Assert.Equal(3.0, Posted(server, "mission_set_clear_stat")["missionID_0"]);

				// the Gang Office moved (to where the move starts, the map's middle) through its window's move button and the OK button
				Vector2 office = MapPlantList.GetInstance().plantList.Cast<PlantData>().First(p => p.plantID == DefineAsset.GANG_OFFICE).mapPos;
				Touch((int)office.x, (int)office.y, true);		// its balloon first: the server's collection is done
				Touch((int)office.x, (int)office.y);
				TapWhenTouchable("gobjMoveBtn");
				Tap("gobjBtn/OK");

				Assert.Equal(new[] { "Tony: The town is yours to shape." }, Talk(1));
				Assert.Equal("200", Text("MissionResult/Camera/Anchor/PanelWindow/Clip/Grid/Item0/Label"));
				TapWhenTouchable("MissionResult/Camera/Anchor/PanelWindow/OKButton");
				Assert.Equal(3.0, Posted(server, "mission_complete_stat")["clearID"]);
				// The coin total after the move mission's reward has been paid.
				Assert.Equal(3200, GameResData.coin);
				Assert.True(Player.RunUntil(() => GameObject.Find("CallBtnAnno0") != null, 60));		// the next mission
				// Clearing mission 3 makes mission 4 the next one called.
				Assert.Equal(4, GameObject.Find("CallBtn0").GetComponent<MissionCallBtn>().getMissionID());
			}
		}

		[Fact]
		public void TheFirstFightsMissionTakesANewPlayerIntoTheBattleTutorialWhichLeadsTheJankenPick()
		{
			using (StartServer(DataWith("mission_get_clear_stat", "{\"returnData\": [{\"clearData\": \"01111\", \"breakData\": \"\", \"menuUnlock\": \"000010\"}]}")))
			{
				IntoTheTown();
				Assert.Equal(new[] { "Tony: The crew next door wants trouble. Let's go, Player!" }, Talk(1));		// mission 5 starts the tutorial battle
				BattleManager battle = null;
				Assert.True(Player.RunUntil(() => (battle = BattleManager.GetInstance()) != null && battle.tutorial.isTalking, 60));
				Assert.Equal(BattleDef.eBattleType.Tutorial, BattleEntrance.battleType);
				Assert.Equal(new[] { "Tony: Let me show you how we fight.", "Tony: First pick a weapon. The one the arrow shows." }, Talk(2));

				// The Ran icon is the weapon the tutorial expects; the arrow is checked as it
				// shows and hides around the pick.
				GameObject arrow = battle.tutorial.gobjPointArrow, ran = battle.uiJanken.goIcons[(int)BattleDef.eWeaponType.Ran];
				Assert.True(Player.RunUntil(() => battle.tutorial.mProc == BattleTutorial.eProc.T1_SelectJanken && ran.collider.enabled, 60));
				Assert.True(arrow.activeSelf && battle.tutorial.animArrow.IsPlaying("Common_CursorArrow01"));
				Assert.Equal(new[] { true, false, false }, battle.uiJanken.goIcons.Select(i => i.collider.enabled));		// only the weapon the arrow shows
				Tap(ran);
				Assert.Equal(BattleDef.eWeaponType.Ran, battle.uiWind.playerJanken);
				Assert.True(Player.RunUntil(() => !arrow.activeSelf, 60));		// the step cleared once the manager sees the pick
				Assert.Equal(new[] { "Tony: Now pick the fighter who goes in." }, Talk(1));
				Assert.True(Player.RunUntil(() => battle.tutorial.mProc == BattleTutorial.eProc.T1_SelectCard, 60));
				Assert.True(arrow.activeSelf);
				Assert.Equal(new[] { true, false, false, false, false }, battle.unitCard.Select(c => c.collider.enabled));		// the first card only
				Tap(battle.unitCard[0].gameObject);
				// After the first card is tapped, the tutorial moves on to the slash step and the
				// card can only be dragged.
				Assert.True(Player.RunUntil(() => battle.tutorial.mProc == BattleTutorial.eProc.T1_SlashCard && battle.unitCard[0].isOnlyDrag, 60));
			}
		}

		[Fact]
		public void TagsAreFilledFromTheMissionAndATeamNameCannotBreakThePages()
		{
			// teamName is filled from the global mafiaData, and the name's braces and asterisk
			// come out full-width. A tag inside a filled value is filled too, while an unknown tag
			// such as <?nobody?> stays as written.
			GameResData.mafiaData = new GameResData.MafiaData { mafiaName = "{Rossi*}" };
			Hashtable data = new Hashtable { { "work_arg_1_2", 3 }, { "target", "<?teamName?>'s bar" } };
			Assert.Equal("Take ｛Rossi＊｝'s bar 3 times <?nobody?>", MissionStrModify.TagModify("Take <?target?> <?work_arg_1_2?> times <?nobody?>", data));

			List<string> pages = new List<string>();
			List<MissionBustUpData> faces = new List<MissionBustUpData>();
			// Each {a*b}...{-} block becomes one page with character a and face b, giving "0:1"
			// and "1:2". The full-width braces keep the team name from being read as page markup.
			MissionStrModify.TagModify_SeparatePage("{0*1}Hello, <?teamName?>.{-}{1*2}Go.{-}", data, pages, faces);
			Assert.Equal(new[] { "Hello, ｛Rossi＊｝.", "Go." }, pages);
			Assert.Equal(new[] { "0:1", "1:2" }, faces.Select(f => f.charaID + ":" + f.faceID));
		}

		[Fact]
		public void ABuildMissionClearsWhenItsCountOfTheAskedBuildingReachesItsGoal()
		{
			using (StartServer())
			{
				// Default missions are loaded first, and the counter is waited on until it
				// finishes loading.
				MissionDownload.MakeDefaultData();
				MissionClearCounter.loadMissionInfo();
				MissionClearCounter counter = MissionClearCounter.GetInstance();
				Assert.True(Player.RunUntil(counter.IsFinish, 60));
				MissionData m = new GameObject().AddComponent<MissionData>();		// two Shacks (67), three buildings of any kind
				m.init(new Hashtable { { "missionID", 2 }, { "version", 1 }, { "workActionID_1", 8 }, { "work_arg_1_1", 67 }, { "work_arg_1_2", 2 },
					{ "workActionID_2", 7 }, { "work_arg_2_2", 3 } });
				counter.occurMission.Add(m);

				// Tracing it: a Shack counts for both works and building 1 only for the second, so
				// WorkCounter1 reads 1, 2, 0. The third slot has no work and already reads
				// cleared.
				counter.ClearCheck_AssetBuild(DefineAsset.SHACK);
				counter.ClearCheck_AssetBuild(1);
				Assert.Equal(new[] { 1, 2, 0 }, m.WorkCounter1);
				Assert.Equal(new[] { false, false, true }, m.WorkClear);
				Assert.True(counter.clearCheck);
				// The second Shack brings work 1 to its goal of 2 and work 2 to its goal of 3, so
				// every work reads cleared.
				counter.ClearCheck_AssetBuild(DefineAsset.SHACK);
				Assert.Equal(new[] { true, true, true }, m.WorkClear);
			}
		}
	}
}
