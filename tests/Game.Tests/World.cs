using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A fresh world for each test: the engine stand-in set up as the Host sets it up.</summary>
	public abstract class World : IDisposable
	{
		protected World()
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
			PlayerPrefs.Reload();
			Player.Reset();
			Host.Scenes.Install();
			Define.isAccessingDB = Define.isUsingTimeoutTimerDB = false;	// no request left in flight by the last world
			Time.timeScale = 1f;
		}

		/// <summary>A copy of the server's data with the files given (name, contents pairs) replaced.</summary>
		protected static string DataWith(params string[] files)
		{
			string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data-" + System.Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(dir);
			foreach (string f in System.IO.Directory.GetFiles(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data"))) System.IO.File.Copy(f, System.IO.Path.Combine(dir, System.IO.Path.GetFileName(f)));
			for (int i = 0; i < files.Length; i += 2) System.IO.File.WriteAllText(System.IO.Path.Combine(dir, files[i] + ".json"), files[i + 1]);
			return dir;
		}

		/// <summary>Starts the game server stand-in on a free port (answering from dataDir if given) and points the game at it.</summary>
		protected static GameServer.Server StartServer(string dataDir = null)
		{
			System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			probe.Start();
			int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			GameServer.Server server = new GameServer.Server(port, dataDir);
			server.Start();
			defineURL.serverURL = "http://localhost:" + port + "/";
			return server;
		}

		/// <summary>Loads a scene as the game does and runs the frame that builds it.</summary>
		protected static void Load(string scene)
		{
			Application.LoadLevel(scene);
			Player.Frame();
		}

		/// <summary>Runs frames with the game's clock scale times faster until cond holds, at its own pace while a server request
		/// is in flight: the request's timeout (DB_Download.CountTimeout) counts the game's clock.</summary>
		protected static bool Fast(Func<bool> cond, float scale = 1000f)
		{
			try { return Player.RunUntil(() => { Time.timeScale = Define.isAccessingDB || Define.isUsingTimeoutTimerDB ? 1f : scale; return cond(); }, 60f); }
			finally { Time.timeScale = 1f; }
		}

		/// <summary>Loads Level0 and runs the start (sign-in and the download) to the title.</summary>
		protected static void ToTheTitle()
		{
			Load("Level0");
			Assert.True(Player.RunUntil(() => UnityEngine.Object.FindObjectOfType<TitleMain>() != null, 60));
		}

		/// <summary>From the start into the town, its timers downloaded and its map in its normal mode.</summary>
		protected static MapPlantList IntoTheTown()
		{
			ToTheTitle();
			Tap("ButtonStart");
			Assert.True(Player.RunUntil(() => UnityEngine.Object.FindObjectOfType<GameMain>() != null && MapDef.isTimerDownloadEnd && MapDef.gameMode == MapDef.GAME_MODE_NORMAL, 60));
			return MapPlantList.GetInstance();
		}

		/// <summary>Whether the game has called the endpoint (the server's log).</summary>
		protected static bool Called(GameServer.Server server, string endpoint) { lock (server.Log) return server.Log.Any(l => l.StartsWith(endpoint + " ")); }

		/// <summary>The data the game last posted to the endpoint (the server's log), or null.</summary>
		protected static Hashtable Posted(GameServer.Server server, string endpoint)
		{
			string line;
			lock (server.Log) line = server.Log.LastOrDefault(l => l.StartsWith(endpoint + " "));
			return line == null ? null : (Hashtable)MiniJSON.jsonDecode(line.Substring(line.IndexOf(" data=") + 6));
		}

		/// <summary>In the town, the first mission's talk tapped through to its clear, whose answer unlocks the menus, until the
		/// mission's windows have closed and the menu is back (it then fetches the notices, as a player would wait for).</summary>
		protected static void ClearTheFirstMission()
		{
			foreach (string b in new[] { "EventWindow/Window", "EventWindow/Window", "EventWindow/Window", "MissionResult/Camera/Anchor/PanelWindow/OKButton" })
				TapWhenTouchable(b);
			Assert.True(Player.RunUntil(() => MenuTools.FindObject<MenuState>().state == MenuState.State.REVOLVER, 60));
		}

		/// <summary>Waits for the object to take touches and taps it.</summary>
		protected static void TapWhenTouchable(string path)
		{
			Assert.True(Player.RunUntil(() => Host.Commands.Resolve(path) is GameObject b && b.activeInHierarchy && (b.collider == null || b.collider.enabled), 60));
			Tap(path);
		}

		protected static void Tap(string path) { Host.Commands.Tap(Host.Commands.Resolve(path)); }
		protected static void Tap(GameObject go) { Host.Commands.Tap(go); }
		protected static string Text(string path) { return Host.Commands.Resolve(path).GetComponent<UILabel>().text; }

		/// <summary>A finger on the town's building at that map position, or on its balloon (the screen point through the map's
		/// camera; the map is not scrolled, so it may lie past the screen's edge), once the town takes touches.</summary>
		protected static void Touch(int x, int y, bool balloon = false)
		{
			Assert.True(Player.RunUntil(() => UnityEngine.Object.FindObjectOfType<GameMain>() != null && MapDef.isTimerDownloadEnd && !MapDef.menuUItouchFlag && MapDef.gameMode == MapDef.GAME_MODE_NORMAL && MapDef.assetTouchTimer == 0, 60f));
			Vector2 at = MapPlant.GetInstance().MapPos2globalPos(new Vector2(x, y));
			if (balloon)
			{
				GameObject b = MapPlantList.GetInstance().plantList.Cast<PlantData>().First(p => p.mapPos == new Vector2(x, y)).blnGobj;
				Assert.True(b.activeSelf);
				at = b.transform.localPosition;
			}
			Host.Commands.Touch(ScreenPoint(at));
			Frames(3);
		}

		/// <summary>A finger on the map position in whatever mode the town is in.</summary>
		protected static void Touch(Vector2 mapPos) { Host.Commands.Touch(ScreenPoint(MapPlant.GetInstance().MapPos2globalPos(mapPos))); Frames(3); }

		/// <summary>A finger put down on the map position of the building being placed or moved, dragged to another and lifted
		/// (GameMain.Main_Move moves the building with it and shows the OK menu where it is dropped).</summary>
		protected static void Drag(int x, int y, int toX, int toY)
		{
			Assert.True(Player.RunUntil(() => MapDef.gameMode == MapDef.GAME_MODE_MOVE && MapDef.assetTouchTimer == 0, 60f));
			MapPlant map = MapPlant.GetInstance();
			Host.Commands.Touch(ScreenPoint(map.MapPos2globalPos(new Vector2(x, y))));
			Frames(1);
			Host.Commands.Touch(ScreenPoint(map.MapPos2globalPos(new Vector2(toX, toY))));
			Frames(2);
		}

		/// <summary>The screen point of a point in the map's global coordinates, through the town's camera.</summary>
		static Vector3 ScreenPoint(Vector2 at) { return UnityEngine.Object.FindObjectOfType<GameMain>().mainCamera.WorldToScreenPoint(MapPlant.GetInstance().GlobalPos2drawPos(at)); }

		protected static void Frames(int n) { for (int i = 0; i < n; i++) Player.Frame(); }

		public void Dispose() { Player.Reset(); }
	}
}
