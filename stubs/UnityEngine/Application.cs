// Stands in for Unity's Application, Time, Screen, QualitySettings and Debug.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Application
	{
		/// <summary>The game is an Android build.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string dataPath { get { return Resources.root ?? AppContext.BaseDirectory; } }
		/// <summary>Where PlayerPrefs and saved files go: the UNITY_PERSISTENT_DATA setting, or a folder under the temp path.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "game-persistent");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string temporaryCachePath { get { return persistentDataPath; } }
		public static string loadedLevelName { get { return Player.loadedLevelName; } }
		/// <summary>
		/// Always false here, while Unity gives true during a level load.
		/// </summary>
		public static bool isLoadingLevel { get { return false; } }

		public static void LoadLevel(string name) { Player.QueueLoad(name, false, null); }
		public static void LoadLevelAdditive(string name) { Player.QueueLoad(name, true, null); }
		public static AsyncOperation LoadLevelAsync(string name) { AsyncOperation op = new AsyncOperation(); Player.QueueLoad(name, false, op); return op; }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { AsyncOperation op = new AsyncOperation(); Player.QueueLoad(name, true, op); return op; }
		/// <summary>
		/// Only logs the URL, where Unity opens it in the app that handles it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static event Action<bool> Quitting;
		/// <summary>
		/// Logs and raises Quitting but does not end the process, unlike Unity's Quit in a player
		/// build.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Quitting?.Invoke(true); }
	}

	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch s_clock = System.Diagnostics.Stopwatch.StartNew();
		static double s_last;
		static double s_time;
		/// <summary>Real seconds since the previous frame (times timeScale).</summary>
		public static float deltaTime { get; private set; }
		public static float time { get { return (float)s_time; } }
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
		/// <summary>
		/// Counts from startup, not from the last level load as in Unity.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return Player.frameCount; } }
		internal static void Tick()
		{
			double now = s_clock.Elapsed.TotalSeconds;
			deltaTime = (float)(now - s_last) * timeScale;
			s_last = now;
			s_time += deltaTime;
		}
		internal static void Reset() { s_last = s_clock.Elapsed.TotalSeconds; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
		/// <summary>
		/// A fixed value here, where Unity reports the device's dpi.
		/// </summary>
		public static float dpi { get { return 240f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; } = true;
	}

	public static class QualitySettings
	{
		static int s_level = 3;
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel() { return s_level; }
		public static void SetQualityLevel(int index) { s_level = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = index; }
	}

	public static class Debug
	{
		/// <summary>Each line the log prints, for a host or test that reads it.</summary>
		public static event Action<string> Logged;
		static void Write(string level, object message)
		{
			string line = level + (message == null ? "Null" : message.ToString());
			Console.Out.WriteLine(line);
			Logged?.Invoke(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		/// <summary>One line: the exception and where it was thrown (the game's own frame).</summary>
		public static void LogException(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
			Write("Exception: ", e.GetType().Name + ": " + e.Message + " " + at);
		}
		/// <summary>
		/// The Draw and Break calls do nothing here, while in Unity they draw lines in the editor's
		/// Scene view and pause the editor.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void Break() { }
		public static bool isDebugBuild { get { return true; } }
	}
}
