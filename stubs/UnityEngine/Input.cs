// Stands in for Unity's Input, GUI and the script attributes. No touch device is attached (the Host sends UI taps
// as NGUI messages instead); a key (or mouse button) is down only while the Host presses it (Press), the mouse where the Host's touch puts it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum KeyCode { None = 0, H = 104, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Escape = 27, Space = 32, Return = 13, LeftControl = 306, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly Dictionary<KeyCode, int> s_pressed = new Dictionary<KeyCode, int>();	// key -> frames it stays down
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();

		/// <summary>The Host presses a key: it goes down at the next frame and up after the given frames.</summary>
		public static void Press(KeyCode key, int frames = 1) { s_pressed[key] = Math.Max(frames, 1); }

		/// <summary>At the start of each frame: which keys went down, stay down and came up.</summary>
		internal static void NextFrame()
		{
			s_down.Clear();
			s_up.Clear();
			foreach (KeyCode key in s_pressed.Keys.ToArray())
			{
				if (s_held.Add(key)) s_down.Add(key);
				if (--s_pressed[key] < 0) { s_pressed.Remove(key); s_held.Remove(key); s_up.Add(key); }
			}
		}
		internal static void Reset() { s_pressed.Clear(); s_held.Clear(); s_down.Clear(); s_up.Clear(); }

		// the input manager's default "Fire1": left control or the left mouse button
		static bool Button(string name, HashSet<KeyCode> keys) { return name == "Fire1" && (keys.Contains(KeyCode.LeftControl) || keys.Contains(KeyCode.Mouse0)); }

		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool multiTouchEnabled { get; set; }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }
		public static Touch GetTouch(int index) { throw new IndexOutOfRangeException("Index out of bounds."); }
		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetKeyDown(string key) { return false; }
		public static bool GetButton(string name) { return Button(name, s_held); }
		public static bool GetButtonDown(string name) { return Button(name, s_down); }
		public static bool GetButtonUp(string name) { return Button(name, s_up); }
		public static bool GetMouseButton(int button) { return s_held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return s_down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return s_up.Contains(KeyCode.Mouse0 + button); }
		public static float GetAxis(string name) { return 0f; }
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, string text) { return false; }
		public static void Box(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}
	public class GUIStyle { public int fontSize { get; set; } }
	public class GUIText : Behaviour { public string text { get; set; } = ""; public Color color { get; set; } = Color.white; }

	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type a, Type b, Type c) { m_Type0 = a; m_Type1 = b; m_Type2 = c; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
