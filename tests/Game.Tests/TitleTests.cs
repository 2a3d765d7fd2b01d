/*
 * These tests take the game's start-up as far as the title and check how it handles the server's
 * return codes. Answering writes a data folder whose answer.json holds only a returnCode and
 * starts a server on that folder. Download signs in, then runs a DB_Download of that endpoint as a
 * coroutine, so it advances only as the tests run frames. Each test waits for the failure
 * callback, a scene change or a new screen, then checks the download's code and that no request is
 * left in flight.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>The title and the screens DB_Download opens for the server's codes 119, 200 and 333.</summary>
	public class TitleTests : World
	{
		/// <summary>
		/// An empty component whose only use is to host DLMain's coroutine, since StartCoroutine
		/// needs a MonoBehaviour on a live GameObject.
		/// </summary>
		class Runner : MonoBehaviour { }

		static string DataDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>A server whose endpoint "answer" answers the code.</summary>
		static GameServer.Server Answering(int code)
		{
			string dir = DataDir();
			// For code 403 the file holds {"returnCode":403}, and nothing else, which is all the
			// download reads here.
			File.WriteAllText(Path.Combine(dir, "answer.json"), "{\"returnCode\":" + code + "}");
			return StartServer(dir);
		}

		/// <summary>Signs in and starts a DB_Download of "answer"; failed gets the code its failure is called with.</summary>
		static DB_Download Download(Action<int> failed)
		{
			// Both sign-in callbacks are ignored; the one frame after it lets the sign-in run
			// before the request is built.
			Jalsato.Authorizer.DirectLogin(user => { }, error => { }, Jalsato.User.UserGrade.UserGrade0);
			Frames(1);
			DB_Download download = new DB_Download();
			// StartServer has pointed defineURL.serverURL at the local port, so this requests the
			// answer endpoint; only the failure's code is kept.
			download.DLStart(defineURL.serverURL + "answer", null, table => { }, c => failed(c));
			new GameObject("download").AddComponent<Runner>().StartCoroutine(download.DLMain());
			return download;
		}

		/// <summary>
		/// 403 should reach the failure callback with 403 and load no scene; 200 should load
		/// Seq_VersionErr without calling the failure, so failed stays 0.
		/// </summary>
		[Theory]
		[InlineData(403, null)]
		[InlineData(200, "Seq_VersionErr")]
		public void AnAnswerOtherThanOneCallsTheFailureWithItsCodeUnlessTheCodeNamesAScreen(int code, string scene)
		{
			int failed = 0;
			using (Answering(code))
			{
				DB_Download download = Download(c => failed = c);
				Assert.True(Player.RunUntil(() => failed != 0 || Application.loadedLevelName == scene, 60));
				// For the screen case 0 is expected, since any call of the failure would have set
				// a nonzero code.
				Assert.Equal(scene == null ? code : 0, failed);
				Assert.Equal(code, download.returnCode);
				Assert.False(Define.isAccessingDB);
			}
		}

		[Fact]
		public void MaintenanceOpensItsNewsPageAndReloadsTheGame()
		{
			bool failed = false;
			using (Answering(119))
			{
				Download(c => failed = true);
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<WebViewObject>() != null, 60));
				Assert.False(failed);
				Assert.Equal("Seq_Maintenance", Application.loadedLevelName);
				WebViewObject page = Object.FindObjectOfType<WebViewObject>();
				Assert.Equal(defineURL.GANG_NEWS, page.url);
				// The page's left plus right margins, and its top plus bottom margins, must leave
				// part of the screen for the page itself.
				Assert.True(page.margins.x + page.margins.z < Screen.width && page.margins.y + page.margins.w < Screen.height);

				// ButtonReload must bring back Level0 within one frame, with the download's
				// in-flight flag cleared.
				Host.Commands.Tap(Host.Commands.Resolve("ButtonReload"));
				Frames(1);
				Assert.Equal("Level0", Application.loadedLevelName);
				Assert.False(Define.isAccessingDB);
			}
		}

		[Fact]
		public void OtherLoginAsksFirstAndYesSignsOutToTheLoginScreenWhoseStartSignsInAgain()
		{
			using (GameServer.Server server = StartServer())
			{
				ToTheTitle();
				Tap("ButtonOtherLogin");
				Assert.Equal("Log out and sign in with another account?", Text("LogoutDialog/Title"));
				// No must close the dialog and leave the title's web view visible.
				Tap("LogoutDialog/ButtonNo");
				Assert.True(Object.FindObjectOfType<TitleMain>().wvo.visibility);

				Tap("ButtonOtherLogin");
				Tap("LogoutDialog/ButtonYes");
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<Seq_Login>() is Seq_Login login && login.cameraMain.enabled, 60));
				Assert.False(Jalsato.Authorizer.IsAuthorized());
				// The log is locked because the server adds to it while the game runs; clearing it
				// means user_register can only count if the start tap causes it.
				lock (server.Log) server.Log.Clear();
				Tap("ButtonLoginStart");
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<TitleMain>() != null, 60));
				Assert.True(Called(server, "user_register"));
			}
		}

		[Fact]
		public void A333DuringTheDownloadShowsReturnTitleErrWhoseButtonLeadsBackToTheTitle()
		{
			string dir = DataWith();
			// The real answer is kept so it can be put back before the dialog's button is tapped.
			string file = Path.Combine(dir, "userresource_get.json"), answer = File.ReadAllText(file);
			File.WriteAllText(file, "{\"returnCode\":333}");
			using (StartServer(dir))
			{
				Load("Level0");
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<ReturnTitleErr>() != null, 60));
				Assert.Equal(Localize.GetString("DBErr_TitleReturn"), Host.Commands.Resolve("ReturnTitleErr/Dialog/Title").GetComponent<UILabel>().text);

				// With the answer restored, the download on the way back to the title succeeds, so
				// TitleMain can appear.
				File.WriteAllText(file, answer);
				Host.Commands.Tap(Host.Commands.Resolve("Dialog/Button"));
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<TitleMain>() != null, 60));
			}
		}
	}
}
