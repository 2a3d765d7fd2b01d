using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>The Mafia league, entered from the town's league button, and its entry to the ranking.</summary>
	public class LeagueTests : World
	{
		/// <summary>From the start to the town, whose league button shows once the first mission's clear has unlocked it, and
		/// that the league is on; a tap on it enters the league.</summary>
		static void EnterFromTheTown()
		{
			IntoTheTown();
			ClearTheFirstMission();
			// The tap waits for the button's AHMInBattle label and a time starting with "59:", as
			// the server's league data sets them.
			TownShows("AHMInBattle", "59:");
			Tap("Menu/GangLeague");
			Entered();
		}

		static void TownShows(string label, string time)
		{
			Assert.True(Player.RunUntil(() => Object.FindObjectOfType<GangLeague>() is GangLeague b && b.labelText.text == Localize.GetString(label)
				&& b.labelTime.text.StartsWith(time), 60));
		}

		/// <summary>Waits for the league's main panel, still, with the last battle's data read.</summary>
		static void Entered()
		{
			Assert.True(Player.RunUntil(() => Object.FindObjectOfType<MafiaLeagueMain>() is MafiaLeagueMain m && m.iop_main.IsOn()
				&& Object.FindObjectOfType<DB_MafiaState>().IsDownloadFinish() && !Define.isAccessingDB, 60));
			// Two more frames after the panel settles, before any tap.
			Frames(2);
		}

		/// <summary>
		/// A map piece's colour shows its area's owner. White means not yet coloured.
		/// </summary>
		static Color Piece(string name) { return Host.Commands.Resolve("mapselBig/SlicedSprite (ML_Map_Pie" + name + ")").GetComponent<UISprite>().color; }

		[Fact]
		public void TheTownsButtonEntersTheLeagueWhoseMapRankingAndDrawnOpponentLeadToALeagueBattle()
		{
			using (GameServer.Server server = StartServer())
			{
				EnterFromTheTown();
				Assert.StartsWith("[9eee00]59:", Text("MafiaLeagueMain/labelLeagueCloseTime"));

				Tap("iop_main/Occupation");
				// Waits for the area call and for the first piece to leave white, that is, for the
				// map to be coloured.
				Assert.True(Player.RunUntil(() => Called(server, "mafialeague_get_all_area") && Piece("00_00") != Color.white, 60));
				// 00_00 is blue, 00_01 and 01_00 are red, and 00_02 stays white, as the server's
				// areas colour them.
				Assert.Equal(new[] { new Color(0f, 0.4f, 1f), new Color(1f, 0.1f, 0f), Color.white, new Color(1f, 0.1f, 0f) },
					new[] { "00_00", "00_01", "00_02", "01_00" }.Select(Piece).ToArray());
				Tap("iop_OccMap/Back");
				Entered();

				Tap("iop_main/Ranking");
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<RankingDownload>() != null, 60));
				Tap("Ranking/CloseButton");
				Entered();

				Tap("gobjOpenLeague/Battle");
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<MafiaLeagueBattlePre>().iop_root.IsOn(), 60));
				// Names and mafia points come from the opponent call. The last entry is the chain
				// label's whole text, its markup included.
				Assert.Equal(new[] { "Famiglia Player", "Famiglia Rossi", "Gino", "240", "400", "1<0.70,0.78>Chain<->" },
					new[] { "labelMyMafiaNameWe", "labelOpponentMafiaName", "panelEneUser/labelName", "labelMyMafiaMP", "labelOpponentMafiaMP", "iop_chain/labelChainNum" }
					.Select(l => Text("iop_battleP/" + l)).ToArray());
				// Both the draw and the chain check must have reached the server before the fight.
				Assert.True(Called(server, "matchingbattle_get_opponent") && Called(server, "matchingbattle_cehck_chain"));

				Tap("iop_battleP/Battle");
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<BattleManager>() != null, 60));
				Assert.Equal(BattleDef.eBattleType.MafiaLeague, BattleEntrance.battleType);
				Assert.Equal("200002", BattleEntrance.GetMafiaEnemyData().m_opponentUserID);

				// one turn won: the result shows the mafia points the merge answers, posted after the reward
				BattleManager battle = BattleManager.GetInstance();
				// The weapon icons take taps only once they show with their colliders on.
				Assert.True(Fast(() => battle.uiJanken.goIcons[0].activeInHierarchy && battle.uiJanken.goIcons[0].collider.enabled, 10f));
				// Sha, then every shown card, then the attack mark: one whole turn.
				Tap(battle.uiJanken.goIcons[(int)BattleDef.eWeaponType.Sha]);
				Assert.True(Fast(() => battle.goAttackSetMark.activeInHierarchy, 10f));
				foreach (BattleUnitCard card in battle.unitCard.Where(c => c.gameObject.activeInHierarchy)) Tap(card.gameObject);
				Tap(battle.goAttackSetMark);
				Assert.True(Fast(() => battle.uiResult.gameObject.activeInHierarchy && Called(server, "matchingbattle_merge"), 10f));
				// 30 is the mafia points that matchingbattle_merge answers.
				Assert.Equal("30", battle.uiResult.uiCoinNum.text);
			}
		}

		/// <summary>When the league ends while its screen shows, the draw of an opponent answers the league's end message
		/// instead of a fight; then the screen and the town count down to the next league, and the league refuses a fight.</summary>
		[Fact]
		public void ALeagueEndedShowsItsMessageInsteadOfTheFightAndCountsDownToTheNext()
		{
			string data = DataWith();
			using (GameServer.Server server = StartServer(data))
			{
				EnterFromTheTown();
				// These are written after entering, so the league was open on entry. Code 110 from
				// both calls turns the next draw into the league's end message.
				File.WriteAllText(Path.Combine(data, "matchingbattle_remaining_time_end.json"), "{\"returnCode\": 110}");
				File.WriteAllText(Path.Combine(data, "matchingbattle_get_opponent.json"), "{\"returnCode\": 110}");
				Tap("gobjOpenLeague/Battle");
				Assert.True(Player.RunUntil(() => Player.Objects.Any(g => g.name == "DB_ErrorDialog"), 60));
				Assert.Equal(Localize.GetString("Ml_LeagueEnd"), Text("DB_ErrorDialog/Title"));
				// The frames give the pre-battle panel time to open if it would; it must stay off.
				Frames(5);
				Assert.False(Object.FindObjectOfType<MafiaLeagueBattlePre>().iop_root.IsOn());
				Tap("DB_ErrorDialog/Button");
				MafiaLeagueMain league = Object.FindObjectOfType<MafiaLeagueMain>();
				// The closed-league panel at the origin marks the switch. The open one has moved
				// away.
				Assert.True(Player.RunUntil(() => league.gobjCloseLeague.transform.localPosition == Vector3.zero && !Define.isAccessingDB, 60));
				Frames(2);
				Assert.NotEqual(Vector3.zero, league.gobjOpenLeague.transform.localPosition);
				Assert.Equal("24:00", league.labelRemainingTime.text);
				// The trailing space makes only the get_opponent call match. The tap below must
				// add no draw.
				int draws = server.Log.Count(l => l.StartsWith("matchingbattle_get_opponent "));
				Tap("gobjOpenLeague/Battle");
				Frames(30);
				Assert.Equal(draws, server.Log.Count(l => l.StartsWith("matchingbattle_get_opponent ")));
				Assert.Null(Object.FindObjectOfType<BattleManager>());

				Tap("iop_main/Close");
				TownShows("AHMUntilBattle", "24:00");
			}
		}
	}
}
