// The Unity player's scene and prefab loading. Scene files are not written: a scene is made of its root scripts,
// a GameObject each, whose public inspector fields of GameObject or Component types are filled with bare objects
// (one per Component type in a scene, so scripts that name the same type share it; one per GameObject field, named
// after the field, under its script's object). Arrays are left empty.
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
		/// <summary>The scenes the code names otherwise than after their root script.</summary>
		public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
		{
		};

		/// <summary>Prefabs under Resources: the path and its scripts, each "Script" on the root or "Child/Path:Script".</summary>
		public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
		{
			{ "LoadingSet(NGUI)", new[] { "Camera:CommonCamera", "Camera/Anchor/Panel/Tips:UILabel" } },
			{ "Prefab/DialogError", new[] { "Dialog" } },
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
			string[] scripts;
			if (!Table.TryGetValue(scene, out scripts)) scripts = new[] { scene };
			Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
			List<GameObject> made = new List<GameObject>();
			foreach (string script in scripts)
			{
				Type type = Game.GetType(script);
				if (type == null) { Debug.LogWarning("Scene " + scene + ": no script " + script); continue; }
				GameObject go = new GameObject(type.Name);
				go.SetActive(false);
				made.Add(go);
				shared[type] = go.AddComponent(type);
			}
			foreach (Component c in shared.Values.ToArray()) Fill(c, c.gameObject, shared, made);
			foreach (GameObject go in made) go.SetActive(true);
		}

		static GameObject LoadPrefab(string path)
		{
			string[] scripts;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			GameObject go = new GameObject(name);
			go.SetActive(false);
			List<GameObject> made = new List<GameObject>();
			if (Prefabs.TryGetValue(path, out scripts))
				foreach (string entry in scripts)
				{
					int colon = entry.LastIndexOf(':');
					GameObject owner = colon < 0 ? go : Child(go.transform, entry.Substring(0, colon));
					Component c = owner.AddComponent(Game.GetType(entry.Substring(colon + 1)));
					Fill(c, owner, new Dictionary<Type, Component>(), made);
				}
			Player.MakeAsset(go);
			foreach (GameObject part in made) part.SetActive(true);
			return go;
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

		static void Fill(Component c, GameObject owner, Dictionary<Type, Component> shared, List<GameObject> made)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(c) is UnityEngine.Object existing && existing) continue;
				if (f.FieldType == typeof(GameObject))
				{
					GameObject child = new GameObject(f.Name);
					child.transform.parent = owner.transform;
					f.SetValue(c, child);
				}
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
				{
					Component part;
					if (!shared.TryGetValue(f.FieldType, out part))
					{
						GameObject obj = new GameObject(f.FieldType.Name);
						obj.SetActive(false);
						obj.transform.parent = owner.transform;
						made.Add(obj);
						part = f.FieldType == typeof(Transform) ? obj.transform : obj.AddComponent(f.FieldType);
						shared[f.FieldType] = part;
					}
					f.SetValue(c, part);
				}
			}
		}
	}
}
