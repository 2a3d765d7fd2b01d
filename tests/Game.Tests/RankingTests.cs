/*
 * Drives the ranking screens against the local test server. Ranking enters the ranking sequence
 * after the title, and the Tap helper taps a control, waits until the server log shows the
 * matching endpoint and the download reports finished, then returns the JSON it posted so a test
 * can check the page it asked for. The tests compare the labels filled from each board's response,
 * and the page buttons' numbers, colliders and sprites as the page moves.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>The ranking sequence, entered after the download; notices, activity feed and local notifications in the town.</summary>
	public class RankingTests : World
	{
		/// <summary>Runs from the start through the download to the title, then enters the ranking.</summary>
		static void Ranking()
		{
			ToTheTitle();
			// Enters the ranking sequence from the title, not through the town's menu.
			SeqList.Ranking.EntryLoading(true);
			Assert.True(Player.RunUntil(() => Object.FindObjectOfType<RankingDownload>() != null, 60));
			Frames(1);
		}

		/// <summary>Taps the button and waits for the ranking it asks for; gives the data it posted.</summary>
		static string Tap(GameServer.Server server, string button, string endpoint)
		{
			// Only log lines added after this count are searched, so an earlier request to the
			// same endpoint cannot satisfy the wait.
			int calls = server.Log.Count;
			Host.Commands.Tap(Host.Commands.Resolve(button));
			// Waiting for IsDownloadFinish as well as the log line keeps the assertions from
			// reading labels before the response is applied.
			Assert.True(Player.RunUntil(() => server.Log.Skip(calls).Any(l => l.StartsWith(endpoint + " ")) && Object.FindObjectOfType<RankingDownload>().IsDownloadFinish(), 60));
			Frames(1);
			// A log line reads "endpoint ... data=JSON", so splitting on " data=" gives the body,
			// e.g. {"page":1} for the total board's first request.
			return server.Log.Skip(calls).First(l => l.StartsWith(endpoint + " ")).Split(" data=")[1];
		}

		[Fact]
		public void EachBoardShowsItsRankingFromTheServerAndCloseReturnsToTheLeague()
		{
			using (GameServer.Server server = StartServer())
			{
				Ranking();
				// Banner0 is the total board, whose first request asks for page 1.
				Assert.Equal("{\"page\":1}", Tap(server, "Ranking/Banner0", "ranking_get_total"));
				Assert.Equal("[75fcff]Corleone", Text("Item0/MafiaName"));
				Assert.Equal("：9800", Text("Item0/Unit_TotalMPNum"));
				Assert.Contains("05/01～05/31", Text("Ranking/Period"));

				// Category1 switches to the player's own family's place, served by a separate
				// endpoint.
				Tap(server, "Ranking/Category1", "ranking_get_total_my_mafia");
				Assert.Equal("[75fcff]My Family", Text("Item0/MafiaName"));
				Assert.StartsWith("<1.3>41", Text("Item0/RankNum"));

				// BackButton returns to the banners so another board can be chosen.
				Host.Commands.Tap(Host.Commands.Resolve("Ranking/BackButton"));
				Tap(server, "Ranking/Banner2", "ranking_get_weekly");
				Assert.Equal(Localize.GetString("Ra_WeeklyMP"), Text("Item0/Unit_TotalMP"));
				Assert.Equal("：980", Text("Item0/Unit_TotalMPNum"));

				Host.Commands.Tap(Host.Commands.Resolve("Ranking/BackButton"));
				Tap(server, "Ranking/Banner1", "ranking_get_area");
				Assert.Equal(Localize.GetString("Ra_TotalArea"), Text("Item0/attack"));
				Assert.Equal("：9", Text("Item0/attackNum"));
				// The area board fills the area labels and leaves the total MP number empty.
				Assert.Equal(string.Empty, Text("Item0/Unit_TotalMPNum"));

				Host.Commands.Tap(Host.Commands.Resolve("Ranking/CloseButton"));
				// Closing the ranking queues the league as the next sequence.
				Assert.Same(SeqList.MafiaLeague, Loading.nextSeq);
			}
		}

		/// <summary>Five page buttons around the current page, the current one pressed; no arrow or button past either end.</summary>
		[Fact]
		public void ThePageButtonsFollowThePageAndStopAtTheEnds()
		{
			using (GameServer.Server server = StartServer())
			{
				Ranking();
				Tap(server, "Ranking/Banner0", "ranking_get_total");
				// On page 1 the buttons run 1 to 5 and the left arrow takes no tap.
				Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Pages());
				Assert.False(Host.Commands.Resolve("PageBtnL").collider.enabled);
				Assert.Equal("Ranking_PageButton_2", Host.Commands.Resolve("PageBtn0/Button").GetComponent<UISlicedSprite>().spriteName);

				// The right arrow moves one page on; PageBtn4 then jumps to the 5 it shows, and
				// the buttons centre on it as 3 to 7.
				Assert.Equal("{\"page\":2}", Tap(server, "PageBtnR", "ranking_get_total"));
				Assert.Equal("{\"page\":5}", Tap(server, "PageBtn4", "ranking_get_total"));
				Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Pages());
				Assert.False(Host.Commands.Resolve("PageBtn2").collider.enabled);

				// At page 7 the buttons stay at 3 to 7 instead of centring, so 7 is the last page,
				// and its own button is disabled as the current one.
				Assert.Equal("{\"page\":7}", Tap(server, "PageBtn4", "ranking_get_total"));
				Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Pages());
				Assert.False(Host.Commands.Resolve("PageBtn4").collider.enabled);
				// At the last page the right arrow must post nothing: the log count stays the same
				// over five frames.
				int calls = server.Log.Count;
				Host.Commands.Tap(Host.Commands.Resolve("PageBtnR"));
				Frames(5);
				Assert.Equal(calls, server.Log.Count);
				Assert.Equal("{\"page\":6}", Tap(server, "PageBtnL", "ranking_get_total"));

				Host.Commands.Tap(Host.Commands.Resolve("Ranking/BackButton"));
				// The weekly board has fewer pages: the third button shows no number and takes no
				// tap while the second still does.
				Tap(server, "Ranking/Banner2", "ranking_get_weekly");
				Assert.Equal(string.Empty, Text("PageBtn2/PageNum"));
				Assert.False(Host.Commands.Resolve("PageBtn2").collider.enabled);
				Assert.True(Host.Commands.Resolve("PageBtn1").collider.enabled);
			}
		}

		/// <summary>
		/// Reads the five page buttons' numbers in order, PageBtn0 to PageBtn4.
		/// </summary>
		static int[] Pages()
		{
			return Enumerable.Range(0, 5).Select(i => Host.Commands.Resolve("PageBtn" + i).GetComponent<RankingPageBtn>().pageNum).ToArray();
		}
	}
}
