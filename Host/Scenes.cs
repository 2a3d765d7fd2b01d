// The Unity player's scene and prefab loading. Scene files are not written: a scene is made of its root scripts,
// a GameObject each, whose public inspector fields of GameObject or Component types are filled with bare objects
// (one per Component type in a scene, so scripts that name the same type share it; one per GameObject field, named
// after the field, under its script's object, unless the table already made a child of that name, or the prefab
// named after the field). Arrays are left empty. The tables give the scenes the code names otherwise than after
// their root script, and the few child objects a script finds by name: an entry is "Script" (a root object of that
// name) or "Root/Child/Path:Script" (a game script or engine component; "Root/Child/Path" or "Root/Child/Path:" for
// the object alone), or a button, "Root/Child/Path>Function": a tap on it sends Function to
// the nearest object above it that has it (NGUI's UIButtonMessage, as the scene wired it). A script entry may end in
// "|field=value|..." for the values the scene's inspector gave it (see Value).
// A field takes instead the object of its name the table made anywhere below its script's object (with its type);
// an array field takes the children (or their components) of the child the table made under its name.
// "Root/Path.field=value" sets a field of a script on that object as "|field=value" does (or its transform's, such as
// "localPosition=x:1;y:2"); "Path.active=false" starts the object inactive. Fields marked NonSerialized are not the inspector's and are left alone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// the avatar's parts (asset bundles): what AvaterModel finds in a body, face, hair and weapon motion
		static readonly string[] Body = { "Animation", "BoneRoot/Body_Ctrl/Bust_Ctrl/Bust/Neck/Face:", "Mesh_Group:" };
		static readonly string[] Face = { "Eyes_color_Mesh:MeshRenderer", "Face_Mesh:MeshRenderer" };
		static readonly string[] Hair = { "Hair_Mesh:MeshRenderer" };
		static readonly string[] Motion = { "Animation", "Weapon_Group:" };

		public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
		{
			{ "AvatarEdit", Avatar("MODE1_INOUT") },
			{ "AvatarRegister", Avatar("MODE2_INOUT") },
			{ "DB_DownloadAll", new[] { "DB_DownloadAll", "DB_DownloadAll/loading:UISlider", "DB_DownloadAll/loading/loading:LoadingIndicator" } },
			{ "TitleMain", new[] { "UI Root (2D):TitleMain", "UI Root (2D)/Camera:Camera", "UI Root (2D)/Camera/Anchor/Panel/Bulletin",
				"UI Root (2D)/Camera/Anchor/Panel/ButtonMessage:ButtonMessage", "UI Root (2D)/Camera/Anchor/Panel/ButtonMessage/ButtonStart>PushButton_AssetMap",
				"UI Root (2D)/Camera/Anchor/Panel/ButtonMessage/ButtonOtherLogin>PushButton_OtherLogin", "UI Root (2D)/Camera/Anchor/Panel/LogoutDialog:Dialog",
				"UI Root (2D)/Camera/Anchor/Panel/ButtonJalsato:UIEventListener", "UI Root (2D)/Camera/Anchor/Panel/ButtonHelp:TitleWebButton",
				"UI Root (2D)/gobjHelpWindow:TitleWebButton" } },
			{ "Seq_Login", new[] { "Seq_Login", "Seq_Login/Camera:Camera", "Seq_Login/Camera:UICamera", "Seq_Login/Camera/ButtonLoginStart>OnPushButton_Start",
				"Seq_Login/Camera/ButtonLoginOther>OnPushButton_Other" } },
			{ "Seq_Maintenance", new[] { "MaintenanceMain", "MaintenanceWebView", "MaintenanceMain/ButtonReload>OnReload",
				"MaintenanceWebView/TopLeft.localPosition=x:-463;y:22", "MaintenanceWebView/BottomRight.localPosition=x:-83;y:-255" } },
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
			{ "MafiaMain", Mafia },
		};

		/// <summary>Prefabs under Resources, or held by inspector fields of that name, with paths below the prefab's root
		/// ("Script" is on the root).</summary>
		public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
		{
			{ "LoadingSet(NGUI)", new[] { "Camera:CommonCamera", "Camera/Anchor/Panel/Tips:UILabel" } },
			{ "Prefab/DialogError", new[] { "Dialog" } },
			{ "prefabTitleWebView", new[] { "TitleWebView", "ButtonClose:TitleWebViewClose" } },
			{ "Prefab/Dialog", new[] { "Dialog", "Camera/Anchor/Panel/ButtonR:UIButtonSound" } },
			{ "AvaterModelRes_M", AvatarRes("Male", "M") },
			{ "AvaterModelRes_F", AvatarRes("Female", "F") },
			{ "AvatarM_Body01", Body }, { "AvatarM_Body02", Body }, { "AvatarM_Wear01", Body }, { "AvatarM_Face01", Face }, { "AvatarM_Face02", Face },
			{ "AvatarF_Body01", Body }, { "AvatarF_Body02", Body }, { "AvatarF_Wear01", Body }, { "AvatarF_Face01", Face }, { "AvatarF_Face02", Face },
			{ "AvatarM_Hair01", Hair }, { "AvatarM_Hair02", Hair }, { "AvatarF_Hair01", Hair }, { "AvatarF_Hair02", Hair },
			{ "Avatar_MotionA", Motion }, { "Avatar_MotionB", Motion }, { "Avatar_MotionC", Motion },
			{ "AvatarSelectBtn", new[] { "SelectOneSprite", "BoxCollider", "UIDragPanelContents", "Sprite:UISprite" } },
			{ "AvatarItemBtn", new[] { "SelectOneSprite", "BoxCollider", "Label:UILabel", "Icon:UISprite", "Text_DetaAttackNum:UILabel", "Text_DetaDefenseNum:UILabel",
				"Image:UISprite", "GameObject/CoinMark:UISprite", "GameObject/CoinValue:UILabel", "GameObject/Locked:UISprite", "GameObject2/UnlockLevel:UILabel",
				"GameObject2/UnlockLevelText:UILabel", "GameObject2/WillUnlock:UILabel", "GameObject2/Purchased:UISprite" } },
			{ "Prefabs/MafiaMainBoard", MafiaMainBoard }, { "Prefabs/MafiaMainData", MafiaMainData },
		};

		/// <summary>Avatar edit (MODE1_INOUT set in the scene) and register (MODE2_INOUT): the edit screen with its
		/// customize selectors, info, equipment and shop tabs.</summary>
		static string[] Avatar(string mode)
		{
			const string M = "AvatarEditManager/", Eq = M + "tabEquip", Sh = M + "tabShop";
			const string Params = "|paramLabels=" + M + "Param/Atk," + M + "Param/Def," + M + "Param/Hp";
			List<string> e = new List<string> {
				"AvatarEdit:DB_MafiaState", "AvatarEdit:MafiaFamilyInfoDownloadSub",
				"AvatarEdit:AvatarEditStartEnd|AvatarEditManager=AvatarEditManager|" + mode + "=true",
				"DBAccess_Avatar", "AudioSE", M + "tabInfo:InOutPanelUnion", M + "tabInfo/Info:UILabel",	// shared by the other panel and label fields
				"AvatarEditManager:AvatarEditManager|DialogPrefab=Prefab/Dialog",
				M + "avatarModel:AvaterModel|U_Avaters=AvaterModelRes_M,AvaterModelRes_F|eventReciever=AvatarEditManager|onStartBuild=OnChangeModelStart|onFinishBuild=OnChangeModelFinish",
				M + "tab1Btn>OnTab1", M + "tab2Btn>OnTab2", M + "tab3Btn>OnTab3", M + "tab1/Random>OnRandomBtn", M + "Ok>OnOk",
				M + "gobjBackBtn>OnBackBtn", M + "BackCloseBtn>OnCloseBtn", M + "tabInfo/Avatar>OnBtnAvatar", M + "tabInfo/Equip>OnBtnEquip",
				Eq + ":AvatarEquipEdit|ip=" + Eq + "/Select|iop_Select=" + Eq + "/Select" + Params,
				Eq + "/Weapon>OnButtonA", Eq + "/Armor>OnButtonD", Eq + "/Shop>OnGoShop", Eq + "/Select/Cancel>OnCancel",
				Sh + ":AvatarShop|ip=" + Sh + "/Select|iop_Select=" + Sh + "/Select|DialogPrefab=Prefab/Dialog" + Params,
				Sh + "/tabEqRBtn>OnEqTabBtnR", Sh + "/tabEqABtn>OnEqTabBtnA",
			};
			foreach (string p in new[] { "Atk", "Def", "Hp" })
				e.AddRange(new[] { M + "Param/" + p + "/Num1:UILabel", M + "Param/" + p + "/Num_Up:UILabel", M + "Param/" + p + "/SlicedSprite (Unit_Parameter_Up):UISprite" });
			foreach (string s in new[] { "goEquipWeaponIcon", "golabelBtnTypeR", "goImageWeapon", "goImageWear" }) e.Add(Eq + "/" + s + ":UISprite");
			e.Add(Sh + "/goEquipWeaponIcon:UISprite");
			e.AddRange(new[] { "Name", "Level", "Exp", "MafiaName", "Class", "MP", "Win", "Lose", "GangNum", "GangNumMax" }.Select(l => M + "tabInfo/infoLabel_" + l + ":UILabel").Append(M + "inputName:UILabel"));
			e.AddRange(new[] { "labelBtnItemR", "labelBtnItemA", "labelWeaponAtk", "labelWeaponDef", "labelArmorAtk", "labelArmorDef" }.Select(l => Eq + "/" + l + ":UILabel"));
			// the item lists: a selector of item buttons that tells its screen OnSelectItem, and the equip/buy button
			foreach (string[] list in new[] { new[] { Eq, "OnEquip" }, new[] { Sh, "OnButtonBuy" } })
				e.AddRange(new[] { list[0] + "/Select:InOutPanelUnion", list[0] + "/Select:ItemsPanelSet|BtnPrefab=AvatarItemBtn|buttonEquip=" + list[0] + "/Select/Button",
					list[0] + "/Select/ButtonsSelectorRoot:SelectorRoot|target=" + list[0] + "|functionName=OnSelectItem",
					list[0] + "/Select/goCheckMark:UISprite", list[0] + "/Select/goEquipMark:UISprite", list[0] + "/Select/Button:UIButton",
					list[0] + "/Select/Button:CommonButtonCopier", list[0] + "/Select/Button:MenuUIButtonColor", list[0] + "/Select/Button>" + list[1] });
			// the customize selectors: buttons made by MakeBtnPanel, each telling AvatarEditManager its choice
			foreach (string[] sel in new[] { new[] { "SelectGender", "OnGender", "2" }, new[] { "SelectSkinColor", "OnSkinCol", "2" }, new[] { "SelectEyeColor", "OnEyeCol", "2" },
				new[] { "SelectFace", "OnFace", "2" }, new[] { "SelectHair", "OnHair", "10" }, new[] { "SelectCloth", "OnClothes", "2" } })
				e.AddRange(new[] { M + sel[0] + ":SelectorRoot|target=AvatarEditManager|functionName=" + sel[1],
					M + sel[0] + ":MakeBtnPanel|btnPrefab=AvatarSelectBtn|iconPrefab=|num_y=1|num_seg=5|num_x=" + sel[2] });
			return e.ToArray();
		}

		/// <summary>One gender's avatar parts: two clothes, faces and hairstyles (five hair colours), three weapon
		/// motions, one armour, two skin and eye colours.</summary>
		static string[] AvatarRes(string gender, string g)
		{
			string a = "Avatar" + g + "_";
			return new[] { "AvaterModelRes|genderId=" + gender + "|prefabBody=" + a + "Body01," + a + "Body02|prefabFace=" + a + "Face01," + a + "Face02"
				+ "|prefabHair=" + a + "Hair01," + a + "Hair02|bougu=" + a + "Wear01|weapon=prefabMotion:Avatar_MotionA,prefabMotion:Avatar_MotionB,prefabMotion:Avatar_MotionC"
				+ "|skinColors=1 0.86 0.74,0.66 0.47 0.34|eyeColors=0.3 0.2 0.1,0.2 0.4 0.7|hairColors=0.1 0.1 0.1,0.45 0.3 0.15,0.9 0.8 0.4,0.7 0.2 0.1,0.6 0.6 0.6" };
		}

		static readonly Assembly Game = Assembly.Load("Assembly-CSharp");

		static bool s_joined;

		/// <summary>Sets up the engine stand-in for the game: loaders and resources.</summary>
		public static void Install()
		{
			// an area's own tables, in a file of its own: static dictionaries named ...Scenes and ...Prefabs (entries of a
			// scene named by more than one area are joined)
			foreach (FieldInfo f in typeof(Scenes).GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				if (f.FieldType == typeof(Dictionary<string, string[]>) && f.Name != "Table" && f.Name != "Prefabs" && !s_joined)
					foreach (KeyValuePair<string, string[]> e in (Dictionary<string, string[]>)f.GetValue(null))
					{
						Dictionary<string, string[]> d = f.Name.EndsWith("Prefabs") ? Prefabs : Table;
						d[e.Key] = d.TryGetValue(e.Key, out string[] other) ? other.Concat(e.Value).ToArray() : e.Value;
					}
			s_joined = true;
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
			});
			foreach (GameObject go in made) go.SetActive(true);
		}

		static GameObject LoadPrefab(string path)
		{
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			go.SetActive(false);
			string[] entries;
			if (Prefabs.TryGetValue(path, out entries)) Build(entries, (p, script) => p == null ? go : Child(go.transform, p));
			return Player.MakeAsset(go);
		}

		/// <summary>Adds each entry's script where its path says, sets the inspector values it gives, then fills the
		/// other public fields.</summary>
		static void Build(string[] entries, Func<string, string, GameObject> at)
		{
			Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
			List<Component> scripts = new List<Component>();
			List<KeyValuePair<GameObject, string>> buttons = new List<KeyValuePair<GameObject, string>>();
			List<KeyValuePair<Component, string>> values = new List<KeyValuePair<Component, string>>();
			List<string[]> dotted = new List<string[]>();
			foreach (string line in entries)
			{
				string[] sets = line.Split('|');
				string entry = sets[0];
				int equals = entry.IndexOf('=');
				if (equals > 0)
				{
					int dot = entry.LastIndexOf('.', equals);
					dotted.Add(new[] { dot > 0 ? entry.Substring(0, dot) : null, entry.Substring(dot + 1) });
					continue;
				}
				int arrow = entry.IndexOf('>');
				if (arrow > 0)
				{
					buttons.Add(new KeyValuePair<GameObject, string>(at(entry.Substring(0, arrow), null), entry.Substring(arrow + 1)));
					continue;
				}
				int colon = entry.LastIndexOf(':');
				string name = entry.Substring(colon + 1);
				if (colon < 0 && entry.Contains('/')) { at(entry, null); continue; }
				if (name.Length == 0) { at(entry.Substring(0, colon), null); continue; }
				Type type = Game.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);
				if (type == null) { Debug.LogWarning("no script " + name); continue; }
				GameObject owner = at(colon < 0 ? null : entry.Substring(0, colon), name);
				Component c = owner.AddComponent(type);
				if (!shared.ContainsKey(type)) shared[type] = c;
				scripts.Add(c);
				foreach (string set in sets.Skip(1)) values.Add(new KeyValuePair<Component, string>(c, set));
			}
			foreach (string[] d in dotted)
			{
				GameObject go = at(d[0], null);
				string field = d[1].Substring(0, d[1].IndexOf('='));
				Component owner = go.GetComponents<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetField(field) != null) ?? (typeof(Transform).GetProperty(field) != null ? go.transform : (Component)null);
				if (owner == null) go.SetActive(bool.Parse(d[1].Substring(field.Length + 1)));
				else values.Add(new KeyValuePair<Component, string>(owner, d[1]));
			}
			HashSet<string> given = new HashSet<string>();
			foreach (KeyValuePair<Component, string> v in values)
			{
				int eq = v.Value.IndexOf('=');
				Set(v.Key, v.Value.Substring(0, eq), v.Value.Substring(eq + 1), p => at(p, null));
				given.Add(v.Key.GetHashCode() + v.Value.Substring(0, eq));
			}
			foreach (Component c in scripts) Fill(c, shared, given);
			foreach (KeyValuePair<GameObject, string> b in buttons)
			{
				UIButtonMessage message = b.Key.AddComponent<UIButtonMessage>();
				message.functionName = b.Value;
				for (Transform t = b.Key.transform.parent; t != null && message.target == null; t = t.parent)
					if (t.GetComponents<MonoBehaviour>().Any(m => m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(x => x.Name == b.Value)))
						message.target = t.gameObject;
			}
		}

		/// <summary>An inspector value: numbers, names, "r g b[ a]" colours, a path in the scene (or a prefab's name)
		/// for an object, comma-separated arrays, "field:value;field:value" for a plain serialized class.</summary>
		static void Set(object o, string name, string value, Func<string, GameObject> at)
		{
			FieldInfo f = o.GetType().GetField(name);
			PropertyInfo p = f == null ? o.GetType().GetProperty(name) : null;
			object v = Value(f != null ? f.FieldType : p.PropertyType, value, at);
			if (f != null) f.SetValue(o, v); else p.SetValue(o, v);
		}

		static object Value(Type t, string v, Func<string, GameObject> at)
		{
			if (t.IsArray)
			{
				string[] parts = v.Length == 0 ? new string[0] : v.Split(',');
				Array a = Array.CreateInstance(t.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++) a.SetValue(Value(t.GetElementType(), parts[i], at), i);
				return a;
			}
			if (t == typeof(string)) return v;
			if (t.IsEnum) return Enum.Parse(t, v);
			if (t.IsPrimitive) return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
			if (t == typeof(Color))
			{
				float[] c = v.Split(' ').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
				return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1f);
			}
			if (typeof(UnityEngine.Object).IsAssignableFrom(t))
			{
				if (v.Length == 0) return null;
				GameObject go = Prefabs.ContainsKey(v) ? LoadPrefab(v) : at(v);
				return t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t);
			}
			object o = Activator.CreateInstance(t);
			foreach (string part in v.Split(';')) Set(o, part.Substring(0, part.IndexOf(':')), part.Substring(part.IndexOf(':') + 1), at);
			return o;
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

		static void Fill(Component c, Dictionary<Type, Component> shared, HashSet<string> given)
		{
			GameObject owner = c.gameObject;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.IsNotSerialized || f.GetValue(c) is UnityEngine.Object existing && existing || given.Contains(c.GetHashCode() + f.Name)) continue;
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
