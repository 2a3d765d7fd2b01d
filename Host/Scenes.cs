// The Unity player's scene and prefab loading. Scene files are not written: a scene is made of its root scripts,
// a GameObject each, whose public inspector fields of GameObject or Component types are filled with bare objects
// (one per Component type in a scene, so scripts that name the same type share it; one per GameObject field, named
// after the field, under its script's object, unless the table already made a child of that name, or the prefab
// named after the field). Arrays are left empty. The tables give the scenes the code names otherwise than after
// their root script, and the few child objects a script finds by name: an entry is "Script" (a root object of that
// name), "Root/Child/Path:Script" (a game script or engine component), "Root/Child/Path" (a bare object), or a
// button, "Root/Child/Path>Function": a tap on it sends Function to the nearest object above it that has it
// (NGUI's UIButtonMessage, as the scene wired it).
// A field takes instead the object of its name the table made anywhere below its script's object (with its type).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
		{
			{ "DB_DownloadAll", new[] { "DB_DownloadAll", "DB_DownloadAll/loading:UISlider", "DB_DownloadAll/loading/loading:LoadingIndicator" } },
			{ "TitleMain", new[] { "UI Root (2D):TitleMain", "UI Root (2D)/Camera:Camera", "UI Root (2D)/Camera/Anchor/Panel/Bulletin",
				"UI Root (2D)/Camera/Anchor/Panel/ButtonMessage:ButtonMessage", "UI Root (2D)/Camera/Anchor/Panel/ButtonMessage/ButtonStart>PushButton_AssetMap",
				"UI Root (2D)/Camera/Anchor/Panel/ButtonMessage/ButtonOtherLogin>PushButton_OtherLogin", "UI Root (2D)/Camera/Anchor/Panel/LogoutDialog:Dialog",
				"UI Root (2D)/Camera/Anchor/Panel/ButtonJalsato:UIEventListener", "UI Root (2D)/Camera/Anchor/Panel/ButtonHelp:TitleWebButton",
				"UI Root (2D)/gobjHelpWindow:TitleWebButton" } },
			{ "Seq_Maintenance", new[] { "MaintenanceMain", "MaintenanceWebView", "MaintenanceMain/ButtonReload>OnReload" } },
			{ "Seq_VersionErr", new string[0] },
			{ "Seq_ReturnTitleErr", new[] { "ReturnTitleErr" } },
			{ "ItemShop", new[] { "ItemShop", "ItemShop:DB_ItemShop", "ItemShop/eventListenerButtonClose:UIEventListener",
				"ItemShop/Camera/Anchor/Panel/ItemClip/ItemGrid:UIGrid", "ItemShop/prefabItemShopItem:ItemShopItem",
				"ItemShop/prefabItemShopItem/labelHaveText:UILabel", "ItemShop/prefabItemShopItem/ItemName:UILabel",
				"ItemShop/prefabItemShopItem/ButtonBuy1:UIEventListener", "ItemShop/prefabItemShopItem/ButtonBuy1/ItemNumber_0000:UILabel",
				"ItemShop/prefabItemShopItem/ButtonBuy2U:UIEventListener", "ItemShop/prefabItemShopItem/ButtonBuy2U/ItemNumber_0000:UILabel",
				"ItemShop/prefabItemShopItem/ButtonBuy2D:UIEventListener", "ItemShop/prefabItemShopItem/ButtonBuy2D/ItemNumber_0000:UILabel",
				"ItemShop/prefabItemShopBuy:ItemShopBuy", "ItemShop/prefabItemShopBuy:MenuAction", "ItemShop/prefabItemShopBuy/Text_ItemName:UILabel",
				"ItemShop/prefabItemShopBuy/ButtonBuy:UIEventListener", "ItemShop/prefabItemShopBuy/ButtonCancel:UIEventListener",
				"ItemShop/prefabDialog:Dialog" } },
			{ "Present", new[] { "Present", "Present/ItemClipUnopened/ItemGridUnopened:UIGrid", "Present/ItemClipHistory/ItemGridHistory:UIGrid",
				"Present/ButtonUnopenedUIEventListener:UIEventListener", "Present/ButtonHistoryUIEventListener:UIEventListener",
				"Present/ButtonCloseUIEventListener:UIEventListener", "Present/transformButtonGetAll/uIEventListenerButtonGetAll:UIEventListener",
				"Present/ButtonUnopenedUISlicedSprite:UISlicedSprite", "Present/ButtonHistoryUISlicedSprite:UISlicedSprite",
				"Present/CountUnopenedUILabel:UILabel", "Present/CountHistoryUILabel:UILabel", "Present/UILabelMessage:UILabel",
				"Present/UILabelButtonUnopened:UILabel", "Present/UILabelButtonHistory:UILabel", "Present/UILabelButtonGetAll:UILabel",
				"Present/ItemUnopenedEmpty/UILabelItemUnopenedEmpty:UILabel", "Present/ItemHistoryEmpty/UILabelItemHistoryEmpty:UILabel",
				"Present/prefabPresentItem:PresentItem", "Present/prefabPresentItem/ButtonGet/ButtonGetUIEventListener:UIEventListener",
				"Present/prefabPresentItem/ItemName:UILabel", "Present/prefabPresentItem/Date:UILabel", "Present/prefabPresentItem/Text:UILabel",
				"Present/prefabPresentItem/iconUISlicedSprite:UISlicedSprite" } },
		};

		/// <summary>Prefabs under Resources, or held by inspector fields of that name, with paths below the prefab's root
		/// ("Script" is on the root).</summary>
		public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
		{
			{ "LoadingSet(NGUI)", new[] { "Camera:CommonCamera", "Camera/Anchor/Panel/Tips:UILabel" } },
			{ "Prefab/DialogError", new[] { "Dialog" } },
			{ "prefabTitleWebView", new[] { "TitleWebView", "ButtonClose:TitleWebViewClose" } },
		};

		static readonly Assembly Game = Assembly.Load("Assembly-CSharp");

		/// <summary>Sets up the engine stand-in for the game: loaders and resources.</summary>
		public static void Install()
		{
			Player.SceneLoader = Load;
			Player.PrefabLoader = LoadPrefab;
			Resources.root = Path.Combine(AppContext.BaseDirectory, "Resources");
		}

		public static void Load(string scene)
		{
			string[] entries;
			if (!Table.TryGetValue(scene, out entries)) entries = new[] { scene };
			List<GameObject> made = new List<GameObject>();
			Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();
			Build(entries, (path, script) =>
			{
				string[] parts = (path ?? script).Split(new[] { '/' }, 2);
				GameObject root;
				if (!roots.TryGetValue(parts[0], out root))
				{
					root = new GameObject(parts[0]);
					root.SetActive(false);
					roots[parts[0]] = root;
					made.Add(root);
				}
				return parts.Length > 1 ? Child(root.transform, parts[1]) : root;
			}, made);
			foreach (GameObject go in made) go.SetActive(true);
		}

		static GameObject LoadPrefab(string path)
		{
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			go.SetActive(false);
			List<GameObject> made = new List<GameObject>();
			string[] entries;
			if (Prefabs.TryGetValue(path, out entries)) Build(entries, (p, script) => p == null ? go : Child(go.transform, p), made);
			Player.MakeAsset(go);
			foreach (GameObject part in made) part.SetActive(true);
			return go;
		}

		/// <summary>Adds each entry's script where its path says, then fills the public fields.</summary>
		static void Build(string[] entries, Func<string, string, GameObject> at, List<GameObject> made)
		{
			Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
			List<Component> scripts = new List<Component>();
			List<KeyValuePair<GameObject, string>> buttons = new List<KeyValuePair<GameObject, string>>();
			foreach (string entry in entries)
			{
				int arrow = entry.IndexOf('>');
				if (arrow > 0)
				{
					buttons.Add(new KeyValuePair<GameObject, string>(at(entry.Substring(0, arrow), null), entry.Substring(arrow + 1)));
					continue;
				}
				int colon = entry.LastIndexOf(':');
				if (colon < 0 && entry.Contains('/')) { at(entry, null); continue; }
				string name = entry.Substring(colon + 1);
				Type type = Game.GetType(name) ?? typeof(Camera).Assembly.GetType("UnityEngine." + name);
				if (type == null) { Debug.LogWarning("no script " + name); continue; }
				GameObject owner = at(colon < 0 ? null : entry.Substring(0, colon), name);
				Component c = owner.AddComponent(type);
				if (!shared.ContainsKey(type)) shared[type] = c;
				scripts.Add(c);
			}
			foreach (Component c in scripts) Fill(c, shared, made);
			foreach (KeyValuePair<GameObject, string> b in buttons)
			{
				UIButtonMessage message = b.Key.AddComponent<UIButtonMessage>();
				message.functionName = b.Value;
				for (Transform t = b.Key.transform.parent; t != null && message.target == null; t = t.parent)
					if (t.GetComponents<MonoBehaviour>().Any(m => m.GetType().GetMethod(b.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null))
						message.target = t.gameObject;
			}
		}

		static GameObject Child(Transform parent, string path)
		{
			foreach (string name in path.Split('/'))
			{
				Transform t = parent.Find(name);
				if (t == null) { t = new GameObject(name).transform; t.parent = parent; }
				parent = t;
			}
			return parent.gameObject;
		}

		/// <summary>The nearest object below parent named so (with a component of that type, if one is given).</summary>
		static Transform Named(Transform parent, string name, Type type)
		{
			foreach (Transform t in parent)
				if (t.name == name && (type == null || t.GetComponent(type) != null)) return t;
			foreach (Transform t in parent)
				if (Named(t, name, type) is Transform found) return found;
			return null;
		}

		static void Fill(Component c, Dictionary<Type, Component> shared, List<GameObject> made)
		{
			GameObject owner = c.gameObject;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(c) is UnityEngine.Object existing && existing) continue;
				if (f.FieldType == typeof(GameObject))
					f.SetValue(c, Prefabs.ContainsKey(f.Name) ? LoadPrefab(f.Name) : (Named(owner.transform, f.Name, null) ?? Child(owner.transform, f.Name).transform).gameObject);
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
				{
					Component part = Named(owner.transform, f.Name, f.FieldType)?.GetComponent(f.FieldType);
					if (part == null && !shared.TryGetValue(f.FieldType, out part))
					{
						GameObject obj = new GameObject(f.FieldType.Name);
						obj.transform.parent = owner.transform;
						part = f.FieldType == typeof(Transform) ? obj.transform : obj.AddComponent(f.FieldType);
						shared[f.FieldType] = part;
					}
					f.SetValue(c, part);
				}
			}
		}
	}
}
