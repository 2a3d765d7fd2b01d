using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The town's notices, activity feed and league reminders; the telop's turn of texts.</summary>
	public class NoticeTests : World
	{
		/// <summary>From the start into the town, past the first mission's talk, and a tap on the notice button: the list
		/// of the presents' line and the server's two notices.</summary>
		internal static void OpenTheNotices()
		{
			IntoTheTown();
			ClearTheFirstMission();
			TapWhenTouchable("NoticeButton");
			Assert.True(Player.RunUntil(() => Host.Commands.Resolve("ItemGrid").transform.childCount == 3, 60));
			// RunUntil must time out here. Any change of count within half a second fails the
			// test.
			Assert.False(Player.RunUntil(() => Host.Commands.Resolve("ItemGrid").transform.childCount != 3, 0.5f), "the list closed as it opened");
		}

		[Fact]
		public void TheTownCountsReadsAndListsNoticesShowsActivitiesAndSchedulesReminders()
		{
			using (GameServer.Server server = StartServer())
			{
				OpenTheNotices();
				Assert.Equal("3", Text("NoticeButton/Count_News"));
				// The feed joins the activities, each followed by five spaces.
				Assert.True(Player.RunUntil(() => Text("ActivityFeed/labelText") == "Vito took the harbour.     Sonny won a battle against Barzini.     ", 60));
				Assert.Contains(net.jalsato.asdk.unity.LocalNotificationPlugin.getInstance().scheduled.Values, s => s.StartsWith("Gang League: The league battles have begun."));
				Assert.Equal("Maintenance", Text("Item001/Title"));
				// Item000 is the presents' line, with 2 presents filled into Notice_Present's
				// format.
				Assert.Equal(string.Format(Localize.GetString("Notice_Present"), 2), Text("Item000/Title"));

				TapWhenTouchable("Item001/ButtonOK");
				Assert.True(Player.RunUntil(() => Host.Commands.Resolve("ItemGrid").transform.childCount == 2, 60));
				// Reading a notice posts its ntfcID, 31 for the Maintenance notice.
				Assert.Contains(server.Log, l => l.StartsWith("ntfc_general_readed ") && l.EndsWith("data={\"ntfcID\":31}"));

				Tap("Notice/ButtonClose");
				Assert.True(Player.RunUntil(() => server.Log.Count(l => l.StartsWith("ntfc_all ")) == 2 && !Define.isAccessingDB, 60));	// the refresh brings no notice twice
				Frames(2);
				// Three less the notice just read.
				Assert.Equal("2", Text("NoticeButton/Count_News"));
				Touch(138, 150);	// the town takes touches again: the building is chosen
				Assert.Equal(MapPlantList.GetInstance().GetListID(138, 150), MapDef.selPlantListID);
			}
		}

		/// <summary>The telop (the family screens' ticker) starts with the latest text and brings each round in turn.</summary>
		[Fact]
		public void TheTelopBringsEachTextRoundInTurn()
		{
			GameObject go = new GameObject("Telop");
			ActivityTelop telop = go.AddComponent<ActivityTelop>();
			telop.labelTelop = new[] { "A", "B" }.Select(n => { GameObject l = new GameObject(n); l.transform.parent = go.transform; return l.AddComponent<UILabel>(); }).ToArray();
			// A high speed moves each text through in a few frames, so that six changes fit in the
			// 10-second wait.
			telop.speedTelop = 20000f;
			Frames(1);
			telop.StartTelop();
			foreach (string t in new[] { "one", "two", "three" }) telop.SetText(t);	// as the family screen sets the server's activities

			List<string> shown = new List<string>();
			string[] last = { "", " " };
			Player.RunUntil(() =>
			{
				for (int i = 0; i < 2; i++)
					if (telop.labelTelop[i].text != last[i]) shown.Add(last[i] = telop.labelTelop[i].text);
				return shown.Count >= 6;
			}, 10);
			// The latest text set, "three", comes first, then the rest in the order they were set,
			// round after round.
			Assert.Equal(new[] { "three", "one", "two", "three", "one", "two" }, shown.Take(6));
		}
	}
}
