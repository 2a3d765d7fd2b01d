// The Unity player's scene and prefab loading. Scene files are not written: a scene is made of its root scripts,
// a GameObject each, whose public inspector fields of GameObject or Component types are filled with bare objects
// (one per Component type in a scene, so scripts that name the same type share it; one per GameObject field, named
// after the field, under its script's object, unless the table already made a child of that name; a Component field
// likewise takes the component on the child the table made under its name). An array field takes the children (or
// their components) of the child the table made under its name; otherwise it is left empty. The tables give the
// scenes the code names otherwise than after their root script, and the few child objects a script finds by name:
// an entry is "Script" (a root object of that name; an engine component such as GUIText too) or
// "Root/Child/Path:Script", or a button, "Root/Child/Path>Function": a tap on it sends Function to the nearest object
// above it that has it (NGUI's UIButtonMessage, as the scene wired it).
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
			{ "TitleMain", new[] { "TitleMain", "TitleMain/Buttons:ButtonMessage", "TitleMain/Buttons/ButtonStart>PushButton_AssetMap" } },
			{ "GameMain", new[] { "GameMain", "GameMain:MapPlant", "GameMain/atlasPlant/0:UIAtlas", "GameMain/gobjPlantTmp:UISprite",
				"GameMain/gobjBuildOKMenu:BuildOKMenu", "GameMain/gobjBuildOKMenu/gobjBtn/Cancel>PushCancelBtn",
				"GameMain/gobjBuildOKMenu/gobjBtn/Sell:BoxCollider", "GameMain/gobjBuildOKMenu/gobjBtn/Flip>PushFlipButton",
				"GameMain/gobjBuildOKMenu/gobjBtn/OK>PushOKBtn", "MapPlantList", "MapLand", "MapLand/gobjGridTmp:UISprite",
				"MapLand/gobjLand6x6Tmp:UISprite", "MapArea", "MapMob", "MapMob/tmpSprMob/Sprite:UISprite", "MapMob/tmpSprMob/Sprite:NGUItexAnim",
				"MapCursor", "MapCursor/gobjCursorTmp:UISprite", "MapCameraController", "MapAccessDB", "DB_PlantList",
				"CommonLoadingIndicatorController", "TimerDownload", "DB_TimerAssetBuild", "DB_TimerAssetCollect", "DB_TimerAreaExp",
				"DB_TimerStockPlant", "DB_TimerStorage", "DB_TimerUnitProduct", "DB_TimerUnitEvolution", "DB_MapBattleInfo", "DBAccess_Storage",
				"DBAccess_StockPlant", "DBAccess_UnitProduct", "TimerStorage", "TimerStockPlant", "UnitProduct", "UnitEvo", "ParticleCtrl",
				"EffectCtrl", "TextAssetPos", "TextAssetPos:GUIText", "AttackBalloon", "Tutorial", "AudioBGM", "Build", "Build/0/1>PushCard",
				"MapEventReceiver", "MapEventReceiver/MapWindow:MapWindow", "MapEventReceiver/MapWindow/labelName:UILabel",
				"MapEventReceiver/MapWindow/labelLevel:UILabel", "MapEventReceiver/MapWindow/labelTime:UILabel",
				"MapEventReceiver/MapWindow/labelCheckCost:UILabel", "MapEventReceiver/MapWindow/gobjWindow>PushButton_Close",
				"MapEventReceiver/MapWindow/gobjMoveBtn>PushButton_Move", "MapEventReceiver/MapWindow/gobjSellBtn>PushButton_Sell",
				"MapEventReceiver/MapWindow/gobjUpgradeUI>PushButton_UpgradeHandB", "MapEventReceiver/MapWindow/gobjUpgradeOKBtn>PushButton_UpgradeOK",
				"MissionManager", "MissionManager/mNewGoalAnm:Animation", "MissionManager/m_event:MissionEventDataSetter",
				"MissionManager/m_event/list/Camera/Anchor/Panel:MissionListDataSetter", "MissionManager/CallBtnAnno0:UISprite",
				"MissionManager/CallBtnAnno1:UISprite", "MissionManager/CallBtnAnno2:UISprite", "MissionManager/CallBtnAnno3:UISprite",
				"MissionManager/CallBtnAnno4:UISprite", "MissionManager/CallBtnAnno5:UISprite", "MissionManager/CallBtn0:MissionCallBtn",
				"MissionManager/CallBtn1:MissionCallBtn", "MissionManager/CallBtn2:MissionCallBtn", "MissionManager/CallBtn3:MissionCallBtn",
				"MissionManager/CallBtn4:MissionCallBtn", "MissionManager/CallBtn5:MissionCallBtn", "EffectCtrl/gobjResourceCoin:EffectResource",
				"EffectCtrl/gobjResourceCoin/Resource_Coin:Animation", "EffectCtrl/gobjResourceCoin/Resource_Coin/Font (Number):UILabel",
				"EffectCtrl/gobjResourceXp:EffectResource", "EffectCtrl/gobjResourceXp/Resource_XP:Animation",
				"EffectCtrl/gobjResourceXp/Resource_XP/Font (Number):UILabel" } },
		};

		/// <summary>Prefabs under Resources, with paths below the prefab's root ("Script" is on the root).</summary>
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
				string name = entry.Substring(colon + 1);
				Type type = Game.GetType(name) ?? typeof(Component).Assembly.GetType("UnityEngine." + name);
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

		static void Fill(Component c, Dictionary<Type, Component> shared, List<GameObject> made)
		{
			GameObject owner = c.gameObject;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(c) is UnityEngine.Object existing && existing) continue;
				Transform items = f.FieldType.IsArray ? owner.transform.Find(f.Name) : null;
				if (items != null)
				{
					Type item = f.FieldType.GetElementType();
					Array array = Array.CreateInstance(item, items.childCount);
					for (int i = 0; i < array.Length; i++)
						array.SetValue(item == typeof(GameObject) ? (object)items.GetChild(i).gameObject : items.GetChild(i).GetComponent(item), i);
					f.SetValue(c, array);
				}
				else if (f.FieldType == typeof(GameObject))
					f.SetValue(c, Child(owner.transform, f.Name));
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
				{
					Transform named = owner.transform.Find(f.Name);
					Component part = named != null ? named.GetComponent(f.FieldType) : null;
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
