using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>Job 23: the town's notices, activity feed and league reminders; the telop's turn of texts.</summary>
	public class NoticeTests : World
	{
		[Fact]
		public void TheTownCountsReadsAndListsNoticesShowsActivitiesAndSchedulesReminders()
		{
			using (GameServer.Server server = StartServer())
			{
				ToTheTitle();
				new GameObject("Menu").AddComponent<MenuState>();	// the town's menu (the status bar's scene)
				Application.LoadLevelAdditive("MapNotice");	// the Map sequence's overlay (the town itself is not usable yet)
				// two notices and the presents' line
				Assert.True(Player.RunUntil(() => Object.FindObjectOfType<NoticeButton>() != null && Text("NoticeButton/Count_News") == "3", 60));
				Assert.True(Player.RunUntil(() => Text("ActivityFeed/labelText") == "Vito took the harbour.     Sonny won a battle against Barzini.     ", 60));
				Assert.Contains(net.jalsato.asdk.unity.LocalNotificationPlugin.getInstance().scheduled.Values, s => s.StartsWith("Gang League: The league battles have begun."));

				Assert.True(Player.RunUntil(() => Host.Commands.Resolve("NoticeButton").collider.enabled, 60));
				Host.Commands.Tap(Host.Commands.Resolve("NoticeButton"));
				Assert.True(Player.RunUntil(() => Host.Commands.Resolve("ItemGrid").transform.childCount == 3, 60));
				Assert.Equal("Maintenance", Text("Item001/Title"));
				Assert.Equal(string.Format(Localize.GetString("Notice_Present"), 2), Text("Item000/Title"));

				Host.Commands.Tap(Host.Commands.Resolve("Item001/ButtonOK"));
				Assert.True(Player.RunUntil(() => Host.Commands.Resolve("ItemGrid").transform.childCount == 2, 60));
				Assert.Contains(server.Log, l => l.StartsWith("ntfc_general_readed ") && l.EndsWith("data={\"ntfcID\":31}"));

				Host.Commands.Tap(Host.Commands.Resolve("Notice/ButtonClose"));
				Assert.True(Player.RunUntil(() => Text("NoticeButton/Count_News") == "2", 60));
			}
		}

		/// <summary>The telop (the family screens' ticker) starts with the latest text and brings each round in turn.</summary>
		[Fact]
		public void TheTelopBringsEachTextRoundInTurn()
		{
			GameObject go = new GameObject("Telop");
			ActivityTelop telop = go.AddComponent<ActivityTelop>();
			telop.labelTelop = new[] { "A", "B" }.Select(n => { GameObject l = new GameObject(n); l.transform.parent = go.transform; return l.AddComponent<UILabel>(); }).ToArray();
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
			Assert.Equal(new[] { "three", "one", "two", "three", "one", "two" }, shown.Take(6));
		}
	}
}
