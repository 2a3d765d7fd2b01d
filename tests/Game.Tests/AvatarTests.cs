/*
 * Drives the avatar screens end to end and checks the equipment sums on their own. The first test
 * starts a game server and reaches the town through taps and Player.RunUntil waits. It then
 * customizes, equips and shops, checking both the scene and the request lines the server logged;
 * each step needs the screen the previous one left, so the taps must stay in order. The second
 * test replaces the weapon and armour tables with rows built by Row and calls the lookup and
 * display methods directly. The private helpers find selector buttons, buy a shop item, detect a
 * loaded avatar part and search the server log.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AvatarTests : World
	{
		[Fact]
		public void AvatarEditSavesTheNewLookEquipsArmourAndBuysOnlyWhatTheCoinsPayFor()
		{
			using GameServer.Server server = StartServer();
			Load("Level0");
			Assert.True(Player.RunUntil(() => GameObject.Find("ButtonStart") != null, 60));
			Tap("ButtonStart");
			Assert.True(Player.RunUntil(() => Application.loadedLevelName == "GameMain", 60));
			SeqList.AvatarEdit.EntryLoading(true);	// the town's status button
			// GameObject.Find gives null until the screen exists, and the ?. turns that into a
			// false condition rather than an exception.
			Assert.True(Player.RunUntil(() => GameObject.Find("AvatarEdit")?.GetComponent<AvatarEditStartEnd>().GetStep() == 20, 60));

			// customize: the downloaded look, then another hairstyle and the other gender; OK saves them
			Tap("tabInfo/Avatar");
			Assert.True(Player.RunUntil(() => Part("AvatarM_Body01") && Part("AvatarM_Hair01"), 60));
			Assert.True(Called(server, "assetbundle/AvatarM_Body01.unity3d"));	// its bundle asked of the server
			Tap(Button("AvatarEditManager/SelectHair", 7));
			Assert.True(Player.RunUntil(() => Part("AvatarM_Hair02"), 60));
			Tap(Button("AvatarEditManager/SelectGender", 1));
			Assert.True(Player.RunUntil(() => Part("AvatarF_Body01") && Part("AvatarF_Hair02"), 60));
			Tap("AvatarEditManager/Ok");
			Tap("ButtonYes");
			// All three fragments must sit on one logged avataredit_set line, so the hair and the
			// gender chosen above have to be sent together in a single save.
			Assert.True(Player.RunUntil(() => Posted(server, "avataredit_set", "\"hairId\":7", "\"genderId\":\"女\""), 60));
			Assert.True(Player.RunUntil(() => !GameObject.Find("AvatarEditManager").transform.Find("gobjBackBtn").gameObject.activeSelf, 60));

			// equipment: the owned dress raises the defence shown, equipping it saves it
			Tap("tabInfo/Equip");
			Tap("tabEquip/Armor");
			// A rise in defence is shown with the [FF1E00] colour prefix, just as
			// SetAvatarParam(30, 10) yields "[FF1E00]10" in the second test.
			Assert.True(Player.RunUntil(() => Text("Param/Def/Num_Up") == "[FF1E00]15", 60));
			Tap("tabEquip/Select/Button");
			Assert.True(Player.RunUntil(() => Posted(server, "avataredit_set", "\"bouguId\":3"), 60));
			Assert.Equal("15", Text("Param/Def/Num1"));

			// shop: the bat (2000 of 3000 coins) is bought, the katana (5000) is refused
			Tap("tabEquip/Shop");
			Assert.True(Player.RunUntil(() => Button("tabShop/Select/ButtonsSelectorRoot", 3) != null, 60));
			Frames(3);	// the list selects its first item
			Buy(3);
			Tap("ButtonYes");
			Assert.True(Player.RunUntil(() => Posted(server, "avatardata_set", "\"itemID\":3", "\"Weapon\":\"1001"), 60));
			// 3000 coins less the bat's 2000 leaves 1000, and have_weapon counts the bat once.
			Assert.Equal(1000, GameResData.coin);
			Assert.Equal(1, GameResData.avaterData.have_weapon[3]);
			Buy(6);
			// The katana's 5000 is more than the 1000 left, so the dialog shows the no-money title
			// and the coin total stays at 1000.
			Assert.Equal(Localize.GetString("AV_ShopNoMoneyText00"), Text("buyDialog/Title"));
			Assert.True(GameObject.Find("buyDialog/Button").activeSelf);
			Assert.Equal(1000, GameResData.coin);
		}

		[Fact]
		public void EquipmentParametersComeFromTheTablesAndShowTheirChange()
		{
			// Init runs first so the avatar starts from GameResData's default state, which the
			// armour check below treats as male.
			GameResData.Init();
			DB_AvatarWeaponData.tbl = new[] { Row<DB_AvatarWeaponDataTbl>(0, "BaseATK", 20) };
			DB_AvatarArmorData.tbl = new[] { Row<DB_AvatarArmorDataTbl>(0, "BaseDEF", 15, "Male"), Row<DB_AvatarArmorDataTbl>(1, "BaseDEF", 25, "Female") };
			int t = -1, k = -1, b = -1;
			// The outputs start at -1 so the assertions prove that each one is written. With these
			// rows the first argument picks the row ID and the second picks the table: (0, 0) puts
			// weapon row 0's attack of 20 in the middle slot, and (1, 3) puts armour row 1's
			// defence of 25 in the last.
			ItemDataForAvater.getItemParam(0, 0, ref t, ref k, ref b);
			Assert.Equal((0, 20, 0), (t, k, b));
			ItemDataForAvater.getItemParam(1, 3, ref t, ref k, ref b);
			Assert.Equal((0, 0, 25), (t, k, b));
			// An ID of -1 sets all three outputs to 0 rather than leaving the previous 25.
			ItemDataForAvater.getItemParam(-1, 3, ref t, ref k, ref b);
			Assert.Equal((0, 0, 0), (t, k, b));
			Assert.Equal(-1, ItemDataForAvater.getArmorModel(1));	// a female armour on a male avatar
			GameResData.avaterData.genderId = GameResData.AvaterData.eGender.Female;
			Assert.Equal(0, ItemDataForAvater.getArmorModel(1));

			GameObject go = new GameObject("Atk");
			// Builds only the two labels and the arrow sprite the component is exercised with, all
			// as children of go.
			foreach (string part in new[] { "Num1", "Num_Up" }) new GameObject(part).AddComponent<UILabel>().transform.parent = go.transform;
			UISprite arrow = new GameObject("SlicedSprite (Unit_Parameter_Up)").AddComponent<UISprite>();
			arrow.transform.parent = go.transform;
			EquipParamNum param = go.AddComponent<EquipParamNum>();
			param.SetAvatarParam(30, 10);
			// A rise shows in red as a bare number with the Up arrow. A fall, below, shows in blue
			// with its minus sign and the Down arrow, and a change of 0 hides the arrow.
			Assert.Equal(("30", "[FF1E00]10", "Unit_Parameter_Up", true), (Text(go, "Num1"), Text(go, "Num_Up"), arrow.spriteName, arrow.enabled));
			param.SetAvatarParam(20, -10);
			Assert.Equal(("[0089FF]-10", "Unit_Parameter_Down"), (Text(go, "Num_Up"), arrow.spriteName));
			param.SetAvatarParam(20, 0);
			Assert.False(arrow.enabled);
		}

		/// <summary>
		/// Builds a table row from a Hashtable holding an ID and one value, handed to T's public
		/// SetData by reflection; Gender is added only when given. If T has no public SetData,
		/// GetMethod gives null and the Invoke call throws.
		/// </summary>
		static T Row<T>(int id, string key, int value, string gender = null) where T : new()
		{
			T row = new T();
			Hashtable data = new Hashtable { { "ID", id }, { key, value } };
			if (gender != null) data["Gender"] = gender;
			typeof(T).GetMethod("SetData").Invoke(row, new object[] { data });
			return row;
		}

		static string Text(GameObject go, string child) { return go.transform.Find(child).GetComponent<UILabel>().text; }




		/// <summary>The choice button of a selector (customize options, shop items).</summary>
		static GameObject Button(string selector, int id)
		{
			SelectorRoot root = Host.Commands.Resolve(selector).GetComponent<SelectorRoot>();
			// Gives null while no matching button exists, which the wait for the shop list relies
			// on.
			return Object.FindObjectsOfType<SelectOneSprite>().FirstOrDefault(b => b.selRoot == root && b.mId == id)?.gameObject;
		}

		static void Buy(int item)
		{
			Tap(Button("tabShop/Select/ButtonsSelectorRoot", item));
			Frames(2);
			Tap("tabShop/Select/Button");
		}

		static bool Part(string name)
		{
			// Unity's Instantiate appends "(Clone)" to a copy's name, so a part counts as loaded
			// when a child has its name plus that suffix.
			return GameObject.Find("AvatarEditManager/avatarModel").GetComponentsInChildren<Transform>().Any(t => t.name == name + "(Clone)");
		}

		static bool Posted(GameServer.Server server, string endpoint, params string[] data)
		{
			// A match needs one line that starts with the endpoint and a space and contains every
			// fragment; with no fragments, any line of that endpoint matches. The lock on the log
			// list is held for the whole scan.
			lock (server.Log) return server.Log.Any(l => l.StartsWith(endpoint + " ") && data.All(l.Contains));
		}
	}
}
