/*
 * Drives the family screens against the test server, reading from a data directory that belongs to
 * the test instance. Family rewrites mafia_get_mymafia.json, so the next entry loads a family with
 * a given name and posts. Still waits for the screen to settle before any tap, and Rows reads the
 * member list with its visible buttons. The tests cover founding a family when the server reports
 * none, and show that the player's post decides which members' buttons and which admin menu
 * appear. Dispose deletes the data directory after the base cleanup.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host.Commands;

namespace Game.Tests
{
	/// <summary>The mafia family, entered from the town as its family panel (GangInfo) enters it.</summary>
	public class MafiaTests : World, System.IDisposable
	{
		/// <summary>
		/// The server started with StartServer(data) answers from this directory; Family and the
		/// tests overwrite files in it.
		/// </summary>
		readonly string data = DataWith();

		/// <summary>What the server answers for the player's family: its name and the posts of Player, Luca and Vito (1 is the boss).</summary>
		void Family(string name, params int[] posts)
		{
			// The file is read from the test output's data folder, not from the per-test
			// directory, so each call starts again from the same default family.
			Hashtable family = (Hashtable)MiniJSON.jsonDecode(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "data", "mafia_get_mymafia.json")));
			Hashtable info = (Hashtable)family["mafiaInfo"];
			info["mafiaName"] = name;
			// posts[i] goes to the i-th member in file order. For example, Family("Famiglia Luca",
			// 2, 1, 0) gives the first member post 2, makes the second member boss and copies his
			// userID to bossID. Members beyond posts.Length keep their file posts.
			for (int i = 0; i < posts.Length; i++)
			{
				Hashtable member = (Hashtable)((ArrayList)family["memberMafiaInfo"])[i];
				member["mafiaPost"] = posts[i];
				if (posts[i] == 1) info["bossID"] = member["userID"];
			}
			// Writing into the per-test directory makes the server return this family on its next
			// mafia_get_mymafia request.
			File.WriteAllText(Path.Combine(data, "mafia_get_mymafia.json"), MiniJSON.jsonEncode(family));
		}

		static void EnterFromTheTown()
		{
			IntoTheTown();
			// Enters the family sequence directly rather than through a tap on the town's family
			// panel.
			SeqList.Mafia.EntryLoading(true);
		}

		/// <summary>Waits for the family's screen, its name on the board.</summary>
		static void Entered(string name)
		{
			Assert.True(Player.RunUntil(() => Shown("MafiaMainBoard(Clone)/MafiaName") && Text("MafiaMainBoard(Clone)/MafiaName") == name, 60));
		}

		/// <summary>
		/// The path is matched as a suffix of the object's full path, so a clone or nested object
		/// with that ending counts.
		/// </summary>
		static bool Shown(string path) { return Player.Objects.Any(g => PathOf(g).EndsWith(path) && g.activeInHierarchy); }


		/// <summary>Waits until the object shows and the screen is still (no panel moving, no call to the server), as a player would.</summary>
		static void Still(string path)
		{
			// A tap made while a panel moves, a request runs or a dialog is mid-transition can be
			// missed, so all of these must be settled.
			Assert.True(Player.RunUntil(() => Shown(path) && !InOutPanelUnion.isMove && !Define.isAccessingDB
				&& Object.FindObjectsOfType<DialogInOut>().All(d => d.IsOn() || d.IsOff()), 60));
		}

		static void TapWhenShown(string path) { Still(path); Tap(Resolve(path)); }

		[Fact]
		public void WithNoFamilyTheMafiaMenuFoundsOneNamedByThePlayerWhoBecomesItsBoss()
		{
			// Return code 10 for the player's own family is the answer that makes the menu offer
			// to found a new one.
			File.WriteAllText(Path.Combine(data, "mafia_get_mymafia.json"), "{\"returnCode\":10}");
			using (GameServer.Server server = StartServer(data))
			{
				EnterFromTheTown();
				Still("dioNewMafia/goWindow");
				// The first two taps send nothing: one with nothing typed, one with an empty name.
				// The single mafia_make_mafia check below depends on this.
				Tap(Resolve("settingNewMafiaRegPanel/btnA"));
				Type(Resolve("settingNewMafiaRegPanel/textArea"), "");
				Tap(Resolve("settingNewMafiaRegPanel/btnA"));
				Type(Resolve("settingNewMafiaRegPanel/textArea"), "Corleone");
				Tap(Resolve("settingNewMafiaRegPanel/btnA"));
				Still("dioNewMafiaOK/goWindow");
				Assert.Contains("\"mafiaName\":\"Corleone\"", Assert.Single(server.Log, l => l.StartsWith("mafia_make_mafia uid=100001")));

				// The family is written before OK is tapped, so the reload after founding finds
				// Corleone with Player as boss.
				Family("Corleone", 1, 0, 0);
				Tap(Resolve("dioNewMafiaOK/goWindow/OK"));
				Entered("Corleone");
				Assert.Equal("Player", Text("MafiaMainBoard(Clone)/BossName"));
				Assert.Equal("Corleone", GameResData.mafiaData.mafiaName);
				TapWhenShown("buttonAdmin");
				Still("buttonSetA/StrikeOff");
			}
		}

		/// <summary>The rows of the family list, in the list's order: the member's name and whether each of his buttons shows.</summary>
		static string[] Rows(string list)
		{
			// Each row becomes its name followed by the buttons that show, in btnA, btnB, btnD
			// order, e.g. "Luca btnA".
			return Resolve(list + "/goPanelsRool").transform.Cast<Transform>().Select(row => row.Find("labelName").GetComponent<UILabel>().text
				+ string.Concat(new[] { "btnA", "btnB", "btnD" }.Where(b => row.Find(b).gameObject.activeSelf).Select(b => " " + b))).ToArray();
		}

		static void OpenList(string button)
		{
			// Waits for the previous list to close before the admin menu opens it again.
			Assert.True(Player.RunUntil(() => Resolve("iop_FList").GetComponent<InOutPanelUnion>().IsOff(), 60));
			TapWhenShown("buttonAdmin");
			TapWhenShown(button);
			// The list is filled after it opens; waiting for the first row keeps Rows from reading
			// an empty list.
			Assert.True(Player.RunUntil(() => Resolve("iop_FList/goPanelsRool").transform.childCount > 0, 60));
		}

		[Fact]
		public void PostsExclusionAndLeavingGoByThePlayersPostInTheFamily()
		{
			File.WriteAllText(Path.Combine(data, "matchingbattle_remaining_time_end.json"), "{\"returnCode\": 110}");	// no one is excluded while the league runs
			using (GameServer.Server server = StartServer(data))
			{
				EnterFromTheTown();
				Entered("Famiglia Player");
				OpenList("buttonSetA/FamilyView");
				// As boss, Player's own row has no buttons, while each other member has btnA for a
				// post.
				Assert.Equal(new[] { "Player", "Luca btnA", "Vito btnA" }, Rows("iop_FList"));
				Tap(Resolve("goMemberTemplate(Clone)/btnA"));
				TapWhenShown("gobjPostOneTemplate(Clone)/btnA");
				TapWhenShown("dioRemovePost/gobjBtnA");
				// The request log shows the assignment sent for user 100002 with post 3.
				Assert.True(Player.RunUntil(() => server.Log.Any(l => l.StartsWith("mafia_assing_post") && l.Contains("\"assignUid\":\"100002\"") && l.Contains("\"post\":3")), 60));
				Assert.True(Player.RunUntil(() => !Shown("dioRemovePost/goWindow"), 60));
				TapWhenShown("buttonReturn");
				OpenList("buttonSetA/StrikeOff");
				// The strike-off list leaves out the player and offers btnD on each other member.
				Assert.Equal(new[] { "Luca btnD", "Vito btnD" }, Rows("iop_FList"));
				TapWhenShown("buttonReturn");
				TapWhenShown("buttonAdmin");
				TapWhenShown("buttonSetA/Dropout");
				TapWhenShown("dioBossDropOut/goWindow/OK");
				// A boss who drops out must first choose a successor from the two other members.
				Assert.True(Player.RunUntil(() => Resolve("dioChgBoss/goPanelsRool").transform.childCount == 2, 60));

				// Re-entering after the family file changes reloads it with Luca as boss, which
				// puts the player under the buttonSetB menus.
				Family("Famiglia Luca", 2, 1, 0);
				SeqList.Mafia.EntryLoading(true);
				Entered("Famiglia Luca");
				OpenList("buttonSetB/FamilyView");
				Assert.Equal(new[] { "Player btnA", "Luca", "Vito btnA" }, Rows("iop_FList"));

				// With no posts, the player sees no member buttons and only buttonSetB's admin
				// menu.
				Family("Luca's", 0, 1, 0);
				SeqList.Mafia.EntryLoading(true);
				Entered("Luca's");
				OpenList("buttonSetB/FamilyView");
				Assert.Equal(new[] { "Player", "Luca", "Vito" }, Rows("iop_FList"));
				TapWhenShown("buttonReturn");
				TapWhenShown("buttonAdmin");
				Still("buttonSetB/Dropout");
				Assert.False(Shown("buttonSetA"));
				Tap(Resolve("buttonSetB/Dropout"));
				TapWhenShown("dioDropOut/goWindow/OK");
				TapWhenShown("gobjDropOutOK/OK");
				Assert.True(Player.RunUntil(() => Shown("dioNewMafia/goWindow"), 60));
				// An ordinary member's leaving sends mafia_secession only, with no exclusion and
				// no boss secession.
				Assert.Single(server.Log, l => l.StartsWith("mafia_secession"));
				Assert.DoesNotContain(server.Log, l => l.StartsWith("mafia_exclude") || l.StartsWith("mafia_boss_secession"));
			}
		}

		/// <summary>
		/// This hides World.Dispose; it runs the base cleanup first and then removes the per-test
		/// data directory.
		/// </summary>
		public new void Dispose() { base.Dispose(); Directory.Delete(data, true); }
	}
}
