// The Unity player's scene and prefab loading. Scene files are not written: a scene is made of its root scripts,
// a GameObject each, whose public inspector fields of GameObject or Component types are filled with bare objects
// (one per Component type in a scene, so scripts that name the same type share it; one per GameObject field, named
// after the field, under its script's object, unless the table already made a child of that name, or the prefab
// named after the field). Arrays are left empty. The tables give the scenes the code names otherwise than after
// their root script, and the few child objects a script finds by name: an entry is "Script" (a root object of that
// name), "Root/Child/Path:Script" (a game script or engine component), "Root/Child/Path" (a bare object), or a
// button, "Root/Child/Path>Function": a tap on it sends Function to the nearest object above it that has it
// (NGUI's UIButtonMessage, as the scene wired it), or an inspector value, "Root/Path.field=value" (for an object
// field the path of the object, none for null, paths joined by ',' for an array, else the value itself; "Path.active=
// false" starts that object inactive). A Component field takes the component on the nearest object below its script's
// object named after it when the table gave that object the type.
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
			{ "UnitTrainingRoot", UnitTraining() },
			{ "Seq_UnitTrainingEffect", Effect("Seq_UnitTrainingEffect", 10) },
			{ "UnitEvolution", UnitEvolution() },
			{ "Seq_UnitEvolutionEffect", Effect("Seq_UnitEvolutionEffect") },
			{ "Seq_UnitEvolutionEffectEnd", Effect("Seq_UnitEvolutionEffectEnd").Concat(new[] { "Seq_UnitEvolutionEffectEnd/unitMainPivot:TrainingEffectUnitMain" }).ToArray() },
			{ "UnitEvolutionResult", new[] { "UnitEvolutionResult", "AudioSE", "AudioJingle", "MenuUnitSelected3DRoot/Model:MenuUnitSelected3D",
				"UnitEvolutionResult/Camera/Anchor/Result:UIEventListener" }.Concat(new[] { "Lv.Number", "AttackNumber", "DefenseNum", "CostNumber", "Info_Special_Name",
				"Info_Condition_Text" }.Select(l => "UnitEvolutionResult/Camera/Anchor/Result/" + l + ":UILabel")).ToArray() },
		};

		/// <summary>Prefabs under Resources, or held by inspector fields of that name, with paths below the prefab's root
		/// ("Script" is on the root).</summary>
		public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
		{
			{ "LoadingSet(NGUI)", new[] { "Camera:CommonCamera", "Camera/Anchor/Panel/Tips:UILabel" } },
			{ "Prefab/DialogError", new[] { "Dialog" } },
			{ "prefabUnitTrainingCheckItem", new[] { "UnitTrainingCheckItem", "Unit Name:UILabel", "Unit Lv. Number:UILabel", "Unit AttackPowerNum:UILabel", "Unit DefensePowerNum:UILabel" } },
			{ "prefabUnit_S0", new[] { "SlicedSprite (U_Fighter00):UISlicedSprite", "SlicedSprite (Unit_AttributeRNormal):UISlicedSprite" } },
			{ "prefabUnitEvolutionUnitList", new[] { "UnitEvolutionUnitList", "UnitClip/UnitGrid:UIGrid" } },
			{ "prefabCommon_PullDown_Prefab", new[] { "UIPopupListCustom" } },
			{ "prefabUnitEvolutionUnit", new[] { "UnitEvolutionUnit", "Unit Name:UILabel", "Unit Lv.Number:UILabel", "AttackNum:UILabel", "DefenseNum:UILabel" } },
			{ "prefabUnitEvolutionUnitSelected", new[] { "UnitEvolutionUnitSelected", "ButtonChange:UIEventListener", "Text_UnitName:UILabel", "Text_LV._Num:UILabel",
				"Text_AttackPara_Num:UILabel", "Text_DefensePara_Num:UILabel" } },
			{ "prefabUnit_M0", new[] { "SlicedSprite (U_Fighter00):UISlicedSprite", "SlicedSprite (Unit_AttributeRNormal):UISlicedSprite" } },
			{ "BU_Risa", new[] { "BustUpAnime", ".FaceSprite=" } },
			{ "BU_Risa_Ja", new[] { "BustUpAnime", ".FaceSprite=" } },
			{ "prefabTitleWebView", new[] { "TitleWebView", "ButtonClose:TitleWebViewClose" } },
		};

		/// <summary>Unit evolution: the timer of the military base (TimerUnitEvo), and the request, select (both unit lists), trading and
		/// traded panels, each with its buttons and its two sliding halves.</summary>
		static string[] UnitEvolution()
		{
			const string U = "UnitEvolution/", S = U + "Camera/Anchor/Panel/Select";
			return new[] { "TimerUnitEvo:UnitEvo", "TimerUnitEvo:DBAccess_UnitEvolution", "TimerUnitEvo:DB_TimerUnitEvolution", "AudioBGM", "AudioSE",
				"TimerUnitEvo.gameMain=", "TimerUnitEvo.mapPlant=", "TimerUnitEvo.mapAccessDB=",
				"UnitEvolution", U + "eventListenerButtonClose:UIEventListener", U + "eventListenerButtonBack:UIEventListener", U + "dialog:Dialog",
				U + "transformRequest", U + "transformRequest/eventListenerButtonRequest:UIEventListener",
				S + ":MenuAction", S + "/ButtonStart:UIEventListener", S + "/ButtonStart:CommonButtonCopier", S + "/NegotiationCostNum:UILabel",
				"UnitEvolution.transformSelect=" + S, "UnitEvolution.menuActionSelect=" + S, "UnitEvolution.eventListenerSelectButtonStart=" + S + "/ButtonStart",
				U + "transformTrading", U + "transformTrading/eventListenerTradingButtonComplete:UIEventListener", U + "transformTrading/transformTradingGauge",
				U + "transformTrading/labelTradingTime:UILabel", U + "transformTrading/uilabelGangMedal:UILabel",
				U + "transformTraded", U + "transformTraded/eventListenerTradedButtonCheck:UIEventListener",
				U + "transformRequest.active=false", U + "transformTrading.active=false", U + "transformTraded.active=false" }
				.Concat(new[] { "Request", "Trading", "Traded" }.SelectMany(p => new[] { "L", "R" }.Select(h => U + "transform" + p + "/menuAction" + p + h + ":MenuAction"))).ToArray();
		}

		/// <summary>A training or evolution effect: the camera with its animation, the places of the units that go into it.</summary>
		static string[] Effect(string root, int units = 2)
		{
			IEnumerable<string> pivots = Enumerable.Range(0, units).Select(i => root + "/Sacrifice" + i);
			return new[] { root, "AudioBGM", root + "/mainCamera:Camera", root + "/mainCamera:Animation", root + "/mainCamera:TrainingEffectCamera",
				root + ".unitSacrificePivots=" + string.Join(",", pivots) }.Concat(pivots.Select(p => p + ":TrainingEffectUnitSacrifice")).ToArray();
		}

		/// <summary>Unit training: the unit to train (Start), its materials (Select), the check and its start button (Check).</summary>
		static string[] UnitTraining()
		{
			const string R = "UnitTrainingRoot/", S = R + "Camera/Anchor/MenuUnitSelected";
			return new[] { "DBUnitTraining:DBAccess_UnitTraining", "DBUnitTraining:DB_UnitTraining", "UnitTrainingRoot", R + "Camera:Camera", R + "eventListenerButtonClose:UIEventListener",
				S + ":MenuUnitSelected", S + "/labelName:UILabel", S + "/labelLv:UILabel", S + "/labelAtk:UILabel", S + "/labelDef:UILabel", S + "/spriteUnit:UISlicedSprite",
				"MenuUnitSelected3DRoot/Model:MenuUnitSelected3D", "UnitTrainingUnitLevelRoot", "UnitTrainingUnitLevelRoot/labelLv:UILabel", "UnitTrainingUnitLevelRoot/gaugeExp",
				R + "Start:UnitTrainingStart", R + "Select:UnitTrainingSelect", R + "Select/ButtonDecide:UIEventListener", R + "Check:UnitTrainingCheck",
				R + "Check/eventListenerButtonBack:UIEventListener", R + "Check/ButtonMaterialSelect:UIEventListener", R + "Check/ButtonTrainingStart:UIEventListener",
				R + "Check/ButtonTrainingStart:CommonButtonCopier", R + "Check/Training expense_Number:UILabel", R + "Check/Training Partner_Number:UILabel",
				"AudioBGM", "AudioSE", "CommonLoadingIndicatorController", R + "Select.active=false", R + "Check.active=false" }
				.Concat(new[] { "Start", "Select", "Check" }.SelectMany(p => new[] { R + p + "/UnitClip/UnitGrid:UIGrid", R + p + "/menuAction:MenuAction" })).ToArray();
		}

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
			List<string[]> values = new List<string[]>();
			foreach (string entry in entries)
			{
				int equals = entry.IndexOf('=');
				if (equals > 0)
				{
					int dot = entry.LastIndexOf('.', equals);
					values.Add(new[] { dot > 0 ? entry.Substring(0, dot) : null, entry.Substring(dot + 1, equals - dot - 1), entry.Substring(equals + 1) });
					continue;
				}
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
			foreach (Component c in scripts) Fill(c, shared, made, values.Where(v => at(v[0], null) == c.gameObject).Select(v => v[1]).ToArray());
			foreach (string[] v in values)
			{
				FieldInfo f = null;
				GameObject go = at(v[0], null);
				MonoBehaviour m = go.GetComponents<MonoBehaviour>().FirstOrDefault(b => (f = b.GetType().GetField(v[1])) != null);
				if (m == null) { go.SetActive(bool.Parse(v[2])); continue; }
				Type t = f.FieldType;
				if (!t.IsArray) { f.SetValue(m, Value(t, v[2], at)); continue; }
				string[] items = v[2].Split(',');
				Array array = Array.CreateInstance(t.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) array.SetValue(Value(t.GetElementType(), items[i], at), i);
				f.SetValue(m, array);
			}
			foreach (KeyValuePair<GameObject, string> b in buttons)
			{
				UIButtonMessage message = b.Key.AddComponent<UIButtonMessage>();
				message.functionName = b.Value;
				for (Transform t = b.Key.transform.parent; t != null && message.target == null; t = t.parent)
					if (t.GetComponents<MonoBehaviour>().Any(m => m.GetType().GetMethod(b.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null))
						message.target = t.gameObject;
			}
		}

		/// <summary>An inspector value: the object at a path for an object field, else the value itself.</summary>
		static object Value(Type t, string value, Func<string, string, GameObject> at)
		{
			return value == "" && !t.IsValueType ? null : t == typeof(GameObject) ? at(value, null) : t == typeof(Transform) ? at(value, null).transform
				: typeof(Component).IsAssignableFrom(t) ? at(value, null).GetComponent(t) : Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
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

		/// <summary>The nearest object below parent with that name.</summary>
		static Transform Named(Transform parent, string name)
		{
			foreach (Transform t in parent) if (t.name == name) return t;
			foreach (Transform t in parent) { Transform found = Named(t, name); if (found != null) return found; }
			return null;
		}

		static void Fill(Component c, Dictionary<Type, Component> shared, List<GameObject> made, string[] given)
		{
			GameObject owner = c.gameObject;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (given.Contains(f.Name)) continue;
				if (f.GetValue(c) is UnityEngine.Object existing && existing) continue;
				if (f.FieldType == typeof(GameObject))
					f.SetValue(c, Prefabs.ContainsKey(f.Name) ? LoadPrefab(f.Name) : Child(owner.transform, f.Name));
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
				{
					Transform named = Named(owner.transform, f.Name);
					Component part = named == null ? null : f.FieldType == typeof(Transform) ? named : named.GetComponent(f.FieldType);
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
