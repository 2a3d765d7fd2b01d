/*
 * Covers buying in the item shop, the menu's unlock by the missions, and receiving presents, each
 * against the local test server. Helpers open the revolver menu, wait for a dialog title with
 * given text, and count a grid's active rows; OpenShopAndBuy chains them to reach the buy window
 * and press buy. The present tests rewrite the server's JSON files in their own data folder
 * between taps, so each refresh of the box returns what the server would hold after the receive.
 */
using System.IO;
using System.Linq;
using net.jalsato.asdk.unity;
using UnityEngine;
using Xunit;
using static Host.Commands;

namespace Game.Tests
{
	/// <summary>The item shop and the present box, entered from the town as its menu and notices enter them;
	/// the menu's icons, locked until the missions unlock them.</summary>
	public class ShopTests : World
	{
		/// <summary>
		/// Present entries as the server returns them; each arg1 is the amount shown, e.g. Wine's 3
		/// gives "Vintage Wine  ×3".
		/// </summary>
		const string Wine = "{\"managementID\":102,\"rewardID\":6,\"arg1\":3,\"message\":\"Login bonus\",\"distributionTime\":\"2014-05-02 10:00:00\"}";
		const string Coins = "{\"managementID\":101,\"rewardID\":2,\"arg1\":500,\"message\":\"Welcome\",\"distributionTime\":\"2014-05-01 10:00:00\"}";
		const string Xp = "{\"managementID\":100,\"rewardID\":1,\"arg1\":20,\"message\":\"Thanks\",\"distributionTime\":\"2014-04-30 10:00:00\"}";

		/// <summary>The town's menu button and that icon of its cylinder.</summary>
		static void Menu(string icon)
		{
			Tap(Resolve("Revolver/MenuButton"));
			Tap(Resolve("Revolver/cylinder/" + icon));
		}


		static void Said(string text)
		{
			// The wait's result is not checked; the assertion after it lists every active title,
			// so a wrong message shows in the failure.
			Player.RunUntil(() => Player.Objects.Any(g => g.name == "Title" && g.activeInHierarchy && g.GetComponent<UILabel>().text == text), 60);
			Assert.Contains(text, Player.Objects.Where(g => g.name == "Title" && g.activeInHierarchy).Select(g => g.GetComponent<UILabel>().text));
		}

		/// <summary>
		/// Counts only active children, since a grid can keep inactive rows.
		/// </summary>
		static int Items(string grid) { return Resolve(grid).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }

		static void OpenShopAndBuy(string button, bool paid = false)
		{
			IntoTheTown();
			Menu("SHOP");
			Assert.True(Player.RunUntil(() => Object.FindObjectOfType<ItemShop>() != null && Items("ItemGrid") == 2, 60));
			Tap(Resolve(button));
			// Substring(0, 7) takes the row name, e.g. "Item000" from "Item000/ButtonBuy2U", so
			// the buy window must name that row's item.
			Assert.Equal(Text(button.Substring(0, 7) + "/ItemName"), Text("ItemShopBuy/Text_ItemName"));
			if (paid) WalletPlugin.AcceptNextPaymentInTest();	// set just before the payment it is for, never left to the next test
			Tap(Resolve("ItemShopBuy/ButtonBuy"));
		}

		[Fact]
		public void TheShopListsItsItemsWithPricesAndAPaidPurchaseIsPostedAndGiven()
		{
			using (GameServer.Server server = StartServer())
			{
				// The paid purchase of the first row's wine; the player holds 10 after it.
				OpenShopAndBuy("Item000/ButtonBuy2U", true);
				Said("Thank you for your purchase.");
				Assert.Contains(server.Log, l => l.StartsWith("shop_buy_item") && l.EndsWith("data={\"itemID\":\"1\"}"));
				Assert.Equal(10, GameResData.vintageWine);
				Frames(1);
				Assert.Equal("Owned: 10", Text("Item000/labelHaveText"));
				// Each buy button shows its price from the server's item list.
				Assert.Equal(new[] { "100", "450", "300" }, new[] { "Item000/ButtonBuy2U", "Item000/ButtonBuy2D", "Item001/ButtonBuy1" }.Select(b => Text(b + "/ItemNumber_0000")));
				Assert.Equal("TG Boost", Text("Item001/ItemName"));

				// Closing the dialog and then the shop returns to the town's GameMain.
				Tap(Resolve("Dialog/Button"));
				Tap(Resolve("eventListenerButtonClose"));
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<GameMain>() != null, 60));
			}
		}

		[Fact]
		public void WineBeyondWhatCanBeHeldIsRefusedBeforeAnyPayment()
		{
			using (GameServer.Server server = StartServer())
			{
				IntoTheTown();
				Menu("SHOP");
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<ItemShop>() != null && Items("ItemGrid") == 2, 60));
				// Leaves room for only 49, so the shop refuses the ButtonBuy2D purchase and the
				// buy window stays shut.
				GameResData.vintageWine = GameResData.VINTAGE_WINE_MAX - 49;
				Tap(Resolve("Item000/ButtonBuy2D"));
				Said("You can't hold any more of this item.");
				Assert.False(Resolve("ItemShopBuy").activeSelf);
			}
		}

		[Fact]
		public void AnUnpaidPurchaseShowsTheFailureAndGivesNothing()
		{
			using (GameServer.Server server = StartServer())
			{
				// No payment is accepted for this test, so the purchase fails.
				OpenShopAndBuy("Item001/ButtonBuy1");
				Said("The purchase failed.");
				// A few frames let any late post reach the log before it is checked.
				Frames(5);
				Assert.DoesNotContain(server.Log, l => l.StartsWith("shop_buy_item"));
				Assert.Equal("0", DB_ItemShop.timeBoostTG);
				Assert.Equal("Not in use", Text("Item001/labelHaveText"));
			}
		}

		[Fact]
		public void AMenuIconEntersItsScreenOnlyOnceTheMissionsHaveUnlockedIt()
		{
			using (GameServer.Server server = StartServer())
			{
				IntoTheTown();
				Menu("RANKING");
				// Thirty frames give the locked icon's tap time to act; it must enter no sequence.
				Frames(30);
				Assert.True(TouchEX.isTouchExEnable);	// no sequence entered: the touch stays on
				Tap(Resolve("Revolver/MenuButton"));	// closed again
				ClearTheFirstMission();
				// Clearing the first mission sets the ranking entry of MenuBtnUnlock, after which
				// the same icon enters the ranking.
				Assert.True(Player.RunUntil(() => GameResData.MenuBtnUnlock[(int)GameResData.GameResource.MenuBtnKind.RANKING], 60));
				Tap(Resolve("Revolver/MenuButton"));
				Tap(Resolve("Revolver/cylinder/RANKING"));
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<RankingBoad>() != null, 60));
			}
		}

		/// <summary>
		/// Wraps entries in the server's returnData array; with none it gives an empty list, the
		/// empty box.
		/// </summary>
		static string Presents(params string[] items) { return "{\"returnData\":[" + string.Join(",", items) + "]}"; }

		[Fact]
		public void PresentsAreReceivedOneAndAllIntoTheHistoryUntilTheBoxSaysItIsEmpty()
		{
			// The data folder this test rewrites; it is deleted once the server is closed.
			string data = DataWith();
			using (GameServer.Server server = StartServer(data))
			{
				NoticeTests.OpenTheNotices();
				Tap("Item000/ButtonOK");	// the presents' line
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<Present>() != null && Items("ItemGridUnopened") == 2, 60));
				Assert.Equal("Vintage Wine  ×3", Text("ItemGridUnopened/Item000/ItemName"));

				// what the server holds once the newest present is received
				File.WriteAllText(Path.Combine(data, "reward_get_data.json"), Presents(Coins));
				File.WriteAllText(Path.Combine(data, "reward_get_history.json"), Presents(Wine, Xp));
				// The receive makes the box refetch its lists, which now return the rewritten
				// files.
				Tap(Resolve("ItemGridUnopened/Item000/ButtonGet/ButtonGetUIEventListener"));
				Said("Vintage Wine  ×3 received.");
				Assert.Contains(server.Log, l => l.StartsWith("reward_receive ") && l.EndsWith("data={\"managementID\":102}"));
				Assert.True(Player.RunUntil(() => Text("CountHistoryUILabel") == "2/200", 60));
				Assert.Equal(3, GameResData.vintageWine);
				// Coins, the next newest, moves up to the first row.
				Assert.Equal("Coins  ×500", Text("ItemGridUnopened/Item000/ItemName"));
				Assert.Equal("1/200", Text("CountUnopenedUILabel"));

				File.WriteAllText(Path.Combine(data, "reward_get_data.json"), Presents());
				File.WriteAllText(Path.Combine(data, "reward_get_history.json"), Presents(Wine, Coins, Xp));
				Tap(Resolve("uIEventListenerButtonGetAll"));
				// Receive-all posts one request, and its message counts the one present that was
				// left.
				Said("You received 1 presents.");
				Assert.Contains(server.Log, l => l.StartsWith("reward_receive_all "));
				Assert.Equal(3500, GameResData.coin);
				Assert.True(Player.RunUntil(() => Text("CountHistoryUILabel") == "3/200", 60));
				Assert.Equal(0, Items("ItemGridUnopened"));
				Assert.True(Resolve("ItemUnopenedEmpty").activeInHierarchy);
				Assert.Equal("You have no presents.", Text("UILabelItemUnopenedEmpty"));
				// With the box empty the receive-all button hides.
				Assert.False(Resolve("transformButtonGetAll").activeSelf);

				Tap("ButtonCloseUIEventListener");
				Touch(138, 150);	// back in the town, which takes touches
				Assert.Equal(MapPlantList.GetInstance().GetListID(138, 150), MapDef.selPlantListID);
			}
			// Deleted only after the using block, once the server no longer reads the folder.
			Directory.Delete(data, true);
		}

		[Fact]
		public void TheBoxSplitsUnreceivedPresentsFromTheHistoryWhichCannotBeReceivedAgain()
		{
			using (GameServer.Server server = StartServer())
			{
				NoticeTests.OpenTheNotices();
				Tap("Item000/ButtonOK");	// the presents' line
				// Waits for the history grid as well, which fills with the box.
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<Present>() != null && Items("ItemGridHistory") == 1, 60));
				Assert.Equal(2, Items("ItemGridUnopened"));
				Assert.True(Resolve("ItemGridUnopened/Item001/ButtonGet").activeInHierarchy);
				Assert.Equal("05/01/2014 10:00:00", Text("ItemGridUnopened/Item001/Date"));
				Assert.False(Resolve("ItemClipHistory").activeSelf);
				// History rows have no get button, so a history present cannot be received again.
				Assert.Null(Resolve("ItemGridHistory/Item000").transform.Find("ButtonGet"));
				Assert.Equal("XP  ×20", Text("ItemGridHistory/Item000/ItemName"));

				// The history tab hides the unopened list and the receive-all button.
				Tap(Resolve("ButtonHistoryUIEventListener"));
				Assert.False(Resolve("ItemClipUnopened").activeSelf);
				Assert.True(Resolve("ItemGridHistory/Item000").activeInHierarchy);
				Assert.False(Resolve("ItemHistoryEmpty").activeSelf);
				Assert.False(Resolve("transformButtonGetAll").activeSelf);
				Assert.Equal("1/200", Text("CountHistoryUILabel"));
			}
		}
	}
}
