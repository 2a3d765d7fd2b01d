// The scene tables of the ranking, the town's notices and activity feed (see Scenes.cs).
using System.Collections.Generic;
using System.Linq;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Install joins this into Table because its name ends in Scenes; a key Table already has
		/// gets these entries appended to its own. RankingBoad's entries are built when the static
		/// fields are initialized.
		/// </summary>
		static readonly Dictionary<string, string[]> RankingScenes = new Dictionary<string, string[]>
		{
			{ "RankingBoad", Ranking() },
			// the town's notice button and list, activity feed and league reminders (an overlay of the Map sequence)
			{ "MapNotice", new[] { "DB_Present", "DB_Notice", "DB_ActivityFeed", "MafiaLeagueLocalNotification",
				"NoticeButton:NoticeButton", "NoticeButton:MenuAction", "NoticeButton:BoxCollider", "NoticeButton/Count_News:UILabel",
				"Notice:Notice|gameObjectItemGrid=Notice/ItemClip/ItemGrid", "Notice:MenuAction", "Notice/ButtonClose:UIEventListener", "Notice/ItemClip/ItemGrid:UIGrid",
				"ActivityFeed:MenuAction", "ActivityFeed:ActivityFeed|menuAction=ActivityFeed", "ActivityFeed/labelText:UILabel" } },
		};

		/// <summary>
		/// Install joins this into Prefabs. NoticeItem has no path, so it goes on the prefab's
		/// root; every other entry is a child made below it.
		/// </summary>
		static readonly Dictionary<string, string[]> RankingPrefabs = new Dictionary<string, string[]>
		{
			{ "prefabNoticeItem", new[] { "NoticeItem", "Title:UILabel", "Text:UILabel", "Date:UILabel", "ButtonOK:UIEventListener", "ButtonYes:UIEventListener", "ButtonNo:UIEventListener" } },
		};

		/// <summary>The ranking: banners, categories, back and close buttons, the page buttons, five rows.</summary>
		static string[] Ranking()
		{
			// BackBtn's value is a scene path, so RankingMover gets the same BackButton object
			// that the button entries below fill.
			List<string> e = new List<string> { "Ranking:RankingLocalize", "Ranking:RankingMover|BackBtn=Ranking/BackButton", "Ranking:RankingDownload",
				"Ranking/RankingBoad:RankingBoad", "Ranking/RankingBoad:Animation", "Ranking/ScrollPanel:UIPanel", "Ranking/ScrollPanel:UIDraggablePanel",
				"Ranking/Period:UILabel", "Ranking/dialog:Dialog" };
			string[] pages = { "PageBtn0", "PageBtn1", "PageBtn2", "PageBtn3", "PageBtn4", "PageBtnL", "PageBtnR" };
			// Seven named buttons and the seven page buttons under PageBtn each get three entries
			// (14 × 3 = 42). The third is CommonButtonCopier on a page button and Animation on the
			// others.
			foreach (string b in new[] { "Banner0", "Banner1", "Banner2", "BackButton", "Category0", "Category1", "CloseButton" }.Concat(pages.Select(p => "PageBtn/" + p)))
				e.AddRange(new[] { "Ranking/" + b + ":UIEventListener", "Ranking/" + b + ":RankingBtn", "Ranking/" + b + (b.StartsWith("PageBtn/") ? ":CommonButtonCopier" : ":Animation") });
			e.AddRange(pages.Select(p => "Ranking/PageBtn/" + p + ":BoxCollider"));
			// Only the five numbered page buttons carry a page number and sprite; PageBtnL and
			// PageBtnR stop at their collider.
			foreach (string p in pages.Take(5))
				e.AddRange(new[] { "Ranking/PageBtn/" + p + ":RankingPageBtn", "Ranking/PageBtn/" + p + "/PageNum:UILabel", "Ranking/PageBtn/" + p + "/Button:UISlicedSprite" });
			e.AddRange(new[] { "Ranking/Category0/Button:UISlicedSprite", "Ranking/Category1/Button:UISlicedSprite" });
			// Each of rows Item0 to Item4 gets thirteen entries: ten labels, Crown as a bare
			// object (nothing follows its colon), and two sprites.
			for (int i = 0; i < 5; i++)
				e.AddRange(new[] { "MafiaName", "Unit_Lv", "BossName", "Unit_TotalMP", "attack", "defence", "Unit_TotalMPNum", "attackNum", "defenceNum", "RankNum" }
					.Select(l => "Ranking/ScrollPanel/Item" + i + "/" + l + ":UILabel")
					.Concat(new[] { "Ranking/ScrollPanel/Item" + i + "/Crown:", "Ranking/ScrollPanel/Item" + i + "/Unit/UnitCard:UISlicedSprite", "Ranking/ScrollPanel/Item" + i + "/Unit/TypeIcon:UISlicedSprite" }));
			// 9 + 42 + 7 + 15 + 2 + 65 = 140 entries.
			return e.ToArray();
		}
	}
}
