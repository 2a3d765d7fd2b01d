/*
 * Runs the Level0 start-up scene against the local test server: sign-in and register, a failed
 * register retried from the error dialog, and the download that fills the player's data and leads
 * through the title into the town.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Start-up, sign-in, register, and the download into the title.</summary>
	public class StartUpTests : World
	{
		[Fact]
		public void Level0SignsInRegistersKeepsTheSessionAndStartsTheDownload()
		{
			using (GameServer.Server server = StartServer())
			{
				Load("Level0");
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<DB_DownloadAll>() != null, 60));

				Assert.Equal(SeqList.Download, Loading.nextSeq);
				Assert.Equal("5f2b9c1e", WWWManager.SESSION);
				// The register line carries the user's ID, and its data the device's OS.
				Assert.Contains(server.Log, l => l.StartsWith("user_register uid=" + GangJalsato.GetUserID()) && l.Contains("{\"os\":\"Android\"}"));
			}
		}

		[Fact]
		public void RegisterWithTheServerDownShowsTheErrorDialogAndItsButtonRetries()
		{
			// Starting a server and disposing it leaves a port that nothing answers, so register
			// fails; the same port serves the retry.
			GameServer.Server server = StartServer();
			int port = server.Port;
			server.Dispose();
			Load("Level0");
			Assert.True(Player.RunUntil(DB_Download.IsErrorDialogOpen, 60));
			Assert.Equal(Localize.GetString("DBErr_Access"), Host.Commands.Resolve("DB_ErrorDialog/Title").GetComponent<UILabel>().text);

			using (GameServer.Server again = new GameServer.Server(port))
			{
				again.Start();
				Host.Commands.Tap(Host.Commands.Resolve("DB_ErrorDialog/Button"));
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<DB_DownloadAll>() != null, 60));
				// Exactly one register reaches the restarted server, so the retry sends it once.
				Assert.Single(again.Log, l => l.StartsWith("user_register"));
			}
		}

		[Fact]
		public void TheDownloadFillsThePlayersDataAndTheLoadingShowsATipIntoTheTown()
		{
			using (GameServer.Server server = StartServer())
			{
				Load("Level0");
				Assert.True(Player.RunUntil(() => DB_DownloadAll.isEnd, 60));
				// Once the download has ended, the loading bar stands past half.
				Assert.True(Object.FindObjectOfType<UISlider>().sliderValue > 0.5f);
				Assert.Equal(1, GameResData.lv);
				Assert.Equal(5, GameResData.plantNum);
				Assert.Equal(3, GameResData.battleUnitData.Count(u => u != null && u.unitID >= 0));

				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<TitleMain>() != null, 60));
				Host.Commands.Tap(Host.Commands.Resolve("ButtonStart"));
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<GameMain>() != null, 60));
				string tip = Host.Commands.Resolve("Camera/Anchor/Panel/Tips").GetComponent<UILabel>().text;
				// The loading's tip must be the text of one of the downloaded tips.
				Assert.Contains(GameResData.tipsData, t => t.Information == tip);
			}
		}
	}
}
