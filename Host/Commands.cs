// The typed commands that stand in for touches (see Program.cs).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Commands
	{
		/// <summary>Runs one command; gives the number of frames to run before the next.</summary>
		public static int Run(string command, TextWriter output)
		{
			string[] words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return 0;
			string path = words.Length > 2 ? words[1] + " " + words[2] : words.Length > 1 ? words[1] : null;	// names may hold spaces
			switch (words[0])
			{
				case "frames":
					return int.Parse(words[1]);
				case "tap":
					Tap(Resolve(path));
					return 0;
				case "type":
					Type(Resolve(words[1]), words.Length > 2 ? words[2] : "");
					return 0;
				case "key":
					Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), words.Length > 2 ? int.Parse(words[2]) : 1);
					return 0;
				case "touch":
					words = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					Touch(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f), words.Length > 3 ? int.Parse(words[3]) : 1);
					return 0;
				case "load":
					Application.LoadLevel(words[1]);
					return 0;
				case "show":
					foreach (GameObject go in path != null ? new[] { Resolve(path) } : Player.Objects.Where(g => g.transform.parent == null))
						Show(go, output);
					return 0;
				default:
					throw new ArgumentException("unknown command: " + words[0]);
			}
		}

		/// <summary>A path of names from a root ("Root/Child"), or an object's name; "PATH#n" is the n-th (from 0) of
		/// the objects on that path (rows made from one prefab).</summary>
		public static GameObject Resolve(string path)
		{
			int hash = path.LastIndexOf('#'), nth = hash > 0 ? int.Parse(path.Substring(hash + 1)) : 0;
			if (hash > 0) path = path.Substring(0, hash);
			GameObject found = Player.Objects.Where(g => g.activeInHierarchy && (PathOf(g) == path || PathOf(g).EndsWith("/" + path))).Skip(nth).FirstOrDefault()
				?? Player.Objects.Where(g => PathOf(g) == path || PathOf(g).EndsWith("/" + path)).Skip(nth).FirstOrDefault();
			if (found == null) throw new ArgumentException("no object " + path);
			return found;
		}

		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
			return path;
		}

		/// <summary>What NGUI's UICamera sends for a touch that presses and releases on the object (none on an object
		/// hidden, scaled to nothing, or whose collider is off).</summary>
		public static void Tap(GameObject go)
		{
			if (!go.activeInHierarchy || go.collider != null && !go.collider.enabled || go.transform.lossyScale.x == 0f) { Console.Out.WriteLine("(" + PathOf(go) + " is not touchable now)"); return; }
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>A finger on the screen at that point (pixels from the bottom left) for the given frames: the mouse's position
		/// and its button, which the game reads when no touch device is attached. A touch while one is held moves it (a drag).</summary>
		public static void Touch(Vector3 at, int frames = 1)
		{
			Input.mousePosition = at;
			Input.Press(KeyCode.Mouse0, frames);
		}

		/// <summary>Selects the input, sends the typed text and the return key (submit), as UICamera does.</summary>
		public static void Type(GameObject go, string text)
		{
			go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnInput", text, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnInput", "\n", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Prints each object under go that has a component with text or a sprite name.</summary>
		public static void Show(GameObject go, TextWriter output)
		{
			foreach (Component c in go.GetComponentsInChildren<Component>(true))
			{
				foreach (string prop in new[] { "text", "spriteName" })
				{
					PropertyInfo p = c.GetType().GetProperty(prop, BindingFlags.Public | BindingFlags.Instance);
					if (p == null || p.PropertyType != typeof(string)) continue;
					output.WriteLine("{0}{1} [{2}] {3}: {4}", PathOf(c.gameObject), c.gameObject.activeInHierarchy ? "" : " (inactive)",
						c.GetType().Name, prop, p.GetValue(c));
				}
			}
		}
	}
}
