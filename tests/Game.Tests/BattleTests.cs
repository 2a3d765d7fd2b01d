/*
 * Runs the game against a started server and checks formation edit and battle through the UI. Each
 * end-to-end test begins at the title through AtTitle, then taps named objects and waits with
 * Player.RunUntil or Fast. The formation tests reach the editor through EnterFormation and
 * ChangeUnits, and read what was saved by decoding the last deck_upload line of server.Log. The
 * counts passed to Saved are running totals for the test, so each later save waits for one more
 * upload. The last test loads the battle scene on its own and checks every pair of janken hands.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using static BattleDef.eWeaponType;

namespace Game.Tests
{
	/// <summary>Formation edit (the town menu's UNIT icon) and the battle, entered from the town as a
	/// player enters them.</summary>
	public class BattleTests : World
	{

		/// <summary>Signs in, downloads and waits at the title, as a player would before going anywhere.</summary>
		static GameServer.Server AtTitle(string data = null)
		{
			GameServer.Server server = StartServer(data);
			ToTheTitle();
			return server;
		}

		/// <summary>Into the town, the first mission cleared (which unlocks the unit menu), the menu button and its UNIT icon.</summary>
		static void EnterFormation()
		{
			Tap("ButtonStart");
			// The first mission is cleared only once the town and the map's timer download are
			// both ready.
			Assert.True(Player.RunUntil(() => Object.FindObjectOfType<GameMain>() != null && MapDef.isTimerDownloadEnd, 60));
			ClearTheFirstMission();
			Assert.True(Player.RunUntil(() => GameResData.MenuBtnUnlock[(int)GameResData.GameResource.MenuBtnKind.UNIT] && !Define.isAccessingDB, 60));
			Tap("Revolver/MenuButton");
			Tap("Revolver/cylinder/UNIT");
			FormationEditManagerMain form = null;
			// form is assigned inside the wait, so the step check reads the editor just found; the
			// step and the base panels being on must both hold at once.
			Assert.True(Player.RunUntil(() => (form = Object.FindObjectOfType<FormationEditManagerMain>()) != null && form.getStep() == 20 && Host.Commands.Resolve("BasePanels").GetComponent<InOutPanelUnion>().IsOn(), 60));
		}

		static void ChangeUnits()
		{
			Tap("ButtonUnitChange");
			Assert.True(Player.RunUntil(() => Host.Commands.Resolve("UnitSetPanels").GetComponent<InOutPanelUnion>().IsOn(), 60));
			Frames(2);
		}

		static UintSpriteDrag Panel(int unitId)
		{
			// Single fails the test unless exactly one selectable panel with that unit ID has a
			// positive x scale, so panels scaled to zero are left out.
			return Object.FindObjectsOfType<UintSpriteDrag>().Single(p => p.selectable && p.id == unitId && p.transform.localScale.x > 0f);
		}

		/// <summary>Waits for the deck upload to be posted and its loading indicator to go.</summary>
		static void Saved(GameServer.Server server, int uploads)
		{
			// uploads is a running total for the test, for example 1 after the first decide and 3
			// after the battle deck is set.
			Assert.True(Player.RunUntil(() => server.Log.Count(l => l.StartsWith("deck_upload ")) == uploads && !Host.Commands.Resolve("indicator").activeSelf, 60));
		}

		/// <summary>The units of each deck the last deck upload posted, and the deck used in battle.</summary>
		static int[][] Uploaded(GameServer.Server server, out int usingDeck)
		{
			string line = server.Log.Last(l => l.StartsWith("deck_upload "));
			// The request data is JSON that follows "data="; the + 5 skips those five characters.
			Hashtable data = (Hashtable)MiniJSON.jsonDecode(line.Substring(line.IndexOf("data=") + 5));
			usingDeck = int.Parse(data["usingDeckID"].ToString());
			// Each deck entry gives controlID_0 to controlID_7, one int per slot, and -1 marks an
			// empty slot in the decks checked below.
			return ((ArrayList)data["deckData"]).Cast<Hashtable>().Select(d => Enumerable.Range(0, 8).Select(i => int.Parse(d["controlID_" + i].ToString())).ToArray()).ToArray();
		}

		[Fact]
		public void FormationShowsTheDownloadedDecksChangesUnitsFillsARecommendedDeckAndUploadsThem()
		{
			using (GameServer.Server server = AtTitle())
			{
				EnterFormation();
				Assert.Equal("Deck 1", Text("labelDeckName").Trim());
				Assert.Equal("7/10", Text("labelDeckCost"));

				ChangeUnits();
				Tap(Panel(0).removeBtn);
				// Removing unit 0 takes the cost from 7 to 5, so unit 0 costs 2.
				Assert.Equal("5/10", Text("labelDeckCost"));
				Tap(Panel(0).gameObject);
				Tap(Panel(0).addBtn);
				Assert.Equal("7/10", Text("labelDeckCost"));
				Tap("ButtonDecide");
				Saved(server, 1);
				int usingDeck;
				// Unit 0 was removed and added back, so it now comes last, after units 1 and 2.
				Assert.Equal(new[] { 1, 2, 0, -1, -1, -1, -1, -1 }, Uploaded(server, out usingDeck)[0]);
				Assert.Equal(new[] { 1, 2, 0, -1, -1, -1, -1, -1 }, GameResData.deckData[0].units);

				Assert.True(Player.RunUntil(() => Host.Commands.Resolve("BasePanels").GetComponent<InOutPanelUnion>().IsOn(), 60));
				Tap("FormSelBtn2");
				Assert.Equal("0/10", Text("labelDeckCost"));
				ChangeUnits();
				Tap("ButtonOsusume");
				// The recommendation fills the empty second deck with units 0, 1 and 2 at a cost
				// of 7 of 10, as the upload below confirms.
				Assert.True(Player.RunUntil(() => Text("labelDeckCost") == "7/10", 60));
				Tap("ButtonDecide");
				Saved(server, 2);
				Assert.True(Player.RunUntil(() => Host.Commands.Resolve("BasePanels").GetComponent<InOutPanelUnion>().IsOn(), 60));
				Tap("Button_SetButtleUse");
				Saved(server, 3);
				Assert.Equal(new[] { 0, 1, 2, -1, -1, -1, -1, -1 }, Uploaded(server, out usingDeck)[1]);
				// usingDeck is 1, the index of the second deck in deckData, set by the battle-use
				// button.
				Assert.Equal(1, usingDeck);
				Tap("Base/ButtonClose");
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<GameMain>() != null, 60));
			}
		}

		[Fact]
		public void ADeckOverTheCostLimitIsRefusedWithTheDialogAndTheRecommendedDeckStaysWithinIt()
		{
			using (GameServer.Server server = AtTitle())
			{
				// The limit is set before entering, so the first deck, costing 7, is over it and
				// shows as 7/5.
				GameResData.deckCost = 5;
				EnterFormation();
				Assert.Equal("7/5", Text("labelDeckCost"));
				ChangeUnits();
				Tap("ButtonDecide");
				Assert.True(Player.RunUntil(() => Host.Commands.Resolve("costOverDialog").GetComponent<DialogInOut>().IsOn(), 60));
				Tap("costOverDialog/goWindow/ButtonOk");
				Assert.True(Player.RunUntil(() => Host.Commands.Resolve("costOverDialog").GetComponent<DialogInOut>().IsOff(), 60));

				Tap("ButtonOsusume");
				// Within a limit of 5 the recommendation takes only units 0 and 1 (cost 4) and
				// leaves out unit 2.
				Assert.True(Player.RunUntil(() => Text("labelDeckCost") == "4/5", 60));
				Tap("ButtonDecide");
				Saved(server, 1);
				int usingDeck;
				Assert.Equal(new[] { 0, 1, -1, -1, -1, -1, -1, -1 }, Uploaded(server, out usingDeck)[0]);
			}
		}

		[Fact]
		public void AnAttackBalloonsBattleGoesThroughJankenTurnsDamageAndASpecialMoveToTheResultItsRewardAndBackToTheMap()
		{
			using (GameServer.Server server = AtTitle())
			{
				Tap("ButtonStart");
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<BPbar>() != null && Object.FindObjectOfType<BPbar>().IsDownloadEnd() && MapDef.isTimerDownloadEnd, 60));
				Frames(1);
				int coin = GameResData.coin;
				Tap("AtkBalloon_150_138/Balloon");
				Tap("AtkBalloon_150_138/Window/Attack Button");
				BattleManager battle = null;
				// Cards tapped on each turn: units 1 and 0 on the first, unit 2 on the second,
				// none on the third. InRange fails the test if the result has not appeared by
				// then.
				int[][] cards = { new[] { 1, 0 }, new[] { 2 }, new int[0] };
				for (int turn = 0; ; turn++)
				{
					// Waits until either the first janken icon is shown with its collider enabled
					// or the result screen is up; the loop ends on the result screen.
					Assert.True(Fast(() => (battle = BattleManager.GetInstance()) != null
						&& (battle.uiJanken.goIcons[0].activeInHierarchy && battle.uiJanken.goIcons[0].collider.enabled || battle.uiResult.gameObject.activeInHierarchy), 10f));
					if (battle.uiResult.gameObject.activeInHierarchy) break;
					Assert.InRange(turn, 0, 2);
					int enemyHp = battle.battlePlayer[1].hpNow;
					Tap(battle.uiJanken.goIcons[(int)Sha]);
					Assert.Equal(Sha, battle.uiWind.playerJanken);
					Assert.True(Fast(() => battle.goAttackSetMark.activeInHierarchy, 10f));
					foreach (int unit in cards[turn]) Tap(battle.unitCard.Single(c => c.unitId == unit).gameObject);
					Tap(battle.goAttackSetMark);
					// Damage to the enemy is checked only on turns where cards were played.
					if (cards[turn].Length > 0) Assert.True(Fast(() => battle.battlePlayer[1].hpNow < enemyHp, 10f));
				}
				Assert.True(battle.battlePlayer[1].hpNow < battle.battlePlayer[0].hpNow);
				// The HP label shows a negative HP as 0, out of a maximum of 50.
				Assert.Equal(System.Math.Max(0, battle.battlePlayer[1].hpNow) + "/50", battle.uiHPbar[1].labelHpNowMax.text);
				Assert.Contains(Text("uiSpName/Player/goName/Name"), new[] { "Knife Rush", "Quick Draw" });
				Assert.Equal("150", battle.uiResult.uiCoinNum.text);
				// The 150 coins shown on the result are added to the count taken before the
				// battle.
				Assert.True(Fast(() => GameResData.coin == coin + 150, 10f));
				Assert.Contains(server.Log, l => l.StartsWith("battle_reward_update ") && l.Contains("\"enemyID\":1") && l.Contains("\"type\":2"));
				Assert.True(Called(server, "assetbundle/BattleBG_b.unity3d"));	// the background's bundle

				Tap(battle.uiResult.uiButtonNext);
				Assert.True(Fast(() => Object.FindObjectOfType<GameMain>() != null, 10f));
			}
		}

		[Fact]
		public void JankenGivesTheWindToTheWinnerOfEachPairAndBothWeaponsAgree()
		{
			Load("BattleManager");
			BattleManager battle = BattleManager.GetInstance();
			BattleDef.eWeaponType[] all = { Ran, Sha, Baku };
			foreach (BattleDef.eWeaponType player in all)
			{
				foreach (BattleDef.eWeaponType enemy in all)
				{
					// Sha beats Ran, Ran beats Baku, Baku beats Sha
					int expected = player == enemy ? 0 : (int)player == ((int)enemy + 1) % 3 ? 1 : -1;
					battle.uiWind.playerJanken = player;
					battle.uiWind.enemyJanken = enemy;
					// Both hands are set first, because the result and the effect are computed
					// from them.
					battle.uiWind.JankenResultConst();
					battle.uiJankenCtrl.StartEffect(player, enemy);

					Assert.Equal(expected, BattleDef.GetWeaponCompatibility(player, enemy));
					Assert.Equal(-expected, BattleDef.GetWeaponCompatibility(enemy, player));
					// The wind goes to the player on a win or a draw and to the enemy only on a
					// loss; a draw also sets isAiko and isDouble.
					Assert.Equal(expected >= 0 ? player : enemy, battle.uiWind.wind);
					Assert.Equal(expected > 0, battle.uiJankenCtrl.isPlayerWin);
					Assert.Equal(expected == 0, battle.uiJankenCtrl.isAiko);
					Assert.Equal(expected == 0, battle.uiWind.isDouble);
				}
			}
		}
	}
}
