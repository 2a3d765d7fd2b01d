// The Host's mission and tutorial objects of the town (GameMain), the mission talk window prefab the battle tutorial
// loads, and the talk's bust-ups (see Scenes.cs).
using System.Collections.Generic;
using System.Linq;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The talk window's setter button, relative to a MissionEvent root. The town's objects and
		/// the MissionManager and mission window m_event fields prefix it with MissionEvent/, while
		/// Prefabs/MissionEvent uses it bare.
		/// </summary>
		const string EventSetter = "Camera/Anchor/Panel/EventButton/Common_Button01";

		/// <summary>
		/// Built once when the type initialises. It holds the talk window rooted at MissionEvent/
		/// with its result and list screens named, then the 81 mission window entries, then the
		/// fixed manager, revolver, build and tutorial entries. Last comes a MissionAnno and its
		/// MissionCallBtn for each i from 0 to 5, twelve entries.
		/// </summary>
		static readonly Dictionary<string, string[]> MissionScenes = new Dictionary<string, string[]>
		{
			{ "GameMain", MissionEvent("MissionEvent/", "|result=MissionResult|list=MissionList").Concat(MissionWindows()).Concat(new[] {
				"MissionManager:MissionWindow", "MissionManager/mNewGoalAnm:Animation",
				"MissionManager/mSatCopy:MenuState", "MissionManager/mSatCopy.active=false",	// its copy of the menu state, not the one the town's menus find
				"MissionManager|missionEvent=MissionEvent|missionList=MissionList|missionResult=MissionResult|missionReward=MissionReward"
					+ "|m_event=MissionEvent/" + EventSetter + "|mBtnNewLabel=Revolver/MissionButton/New|mBtnUILabel=Revolver/MissionButton/Label"
					+ "|mBtnCntUILabel=Revolver/MissionButton/Count",
				"Revolver", "Revolver/MissionButton/New:NGUItexAnim", "Revolver/MissionButton>PushMissionBtn", "Revolver/MenuButton>PushMenuBtn", "Revolver/cylinder:Cylinder",
				"Revolver/cylinder/Build>PushBuild", "Revolver/cylinder.active=false",
				"Build/0:BuildCategoryGroup|category=0", "Build/2:BuildCategoryGroup|category=2", "Build/0/67>PushCard", "Build/0/67/Info>PushInfo",
				"Build/2/12>PushCard", "Build/2/12/Info>PushInfo", "Build/info/Use>PushInfoUse", "Build/info.active=false", "Build/Close>PushClose",
				"Tutorial", "Tutorial:DB_Tutorial" }).Concat(Enumerable.Range(0, 6).SelectMany(i => new[] {
				"MissionManager/CallBtnAnno" + i + ":MissionAnno", "MissionManager/CallBtnAnno" + i + "/CallBtn" + i + ":MissionCallBtn|mData=" })).ToArray() },
		};

		/// <summary>
		/// The prefab reuses MissionEvent with an empty root, so its paths start at Camera/ and
		/// result and list are left empty.
		/// </summary>
		static readonly Dictionary<string, string[]> MissionPrefabs = new Dictionary<string, string[]>
		{
			{ "Prefabs/MissionEvent", MissionEvent("", "|result=|list=") },
			{ "BustUp000", new[] { "BustUpAnime|BustUpName=BU_000", ".FaceSprite=" } },
			{ "BustUp001", new[] { "BustUpAnime|BustUpName=BU_001", ".FaceSprite=" } },
		};

		/// <summary>The talk window: a tap on its window turns the page; its setter names the result and list screens.</summary>
		static string[] MissionEvent(string r, string screens)
		{
			// w ends in a slash, so w + "Window" names the window itself.
			string w = r + "Camera/Anchor/Panel/EventWindow/";
			// Five entries. The setter points uiEL, GuidName, Text and bustup at the window's
			// parts, and screens is appended last, so with r empty the setter entry ends in
			// bustup=Camera/Anchor/Panel/BustUp|result=|list=.
			return new[] { w + "Window:UIEventListener", w + "Window:BoxCollider", w + "Name:UILabel", w + "Text:UILabel",
				r + EventSetter + ":MissionEventDataSetter|uiEL=" + w + "Window|GuidName=" + w + "Name|Text=" + w + "Text|bustup=" + r + "Camera/Anchor/Panel/BustUp" + screens };
		}

		/// <summary>The mission list, the reward preview and the clear result, each a root of its own as the listeners find them.</summary>
		static IEnumerable<string> MissionWindows()
		{
			// This local L hides the class constant L (MafiaLeagueMain/) inside this method only.
			// The three roots are the list panel and the reward and result windows.
			const string L = "MissionList/Camera/Anchor/Panel", R = "MissionReward/Camera/Anchor/PanelWindow", S = "MissionResult/Camera/Anchor/PanelWindow";
			// Event fills the reward listeners' fields; Screens adds missionReward and goes only
			// to the list listeners, and the result listener gets neither.
			const string Event = "|mData=|missionEvent=MissionEvent|m_event=MissionEvent/" + EventSetter, Screens = Event + "|missionReward=MissionReward";
			// ListenID numbers each screen's buttons from 0: OK is 0, event call 1, reward call 2.
			List<string> e = new List<string> {
				L + ":MissionListDataSetter|title=" + L + "/Title|workPanel=" + L + "/WorkPanel|eventBtn=" + L + "/EventCallButton|okBtn=" + L + "/OKButton|rewardBtn=" + L + "/RewardCallButton",
				L + "/OKButton:MissionListEventListener|ListenID=0" + Screens, L + "/EventCallButton:MissionListEventListener|ListenID=1" + Screens,
				L + "/RewardCallButton:MissionListEventListener|ListenID=2" + Screens,
				"MissionReward:MissionRewardDataSetter|title=" + R + "/Title|Grid=" + R + "/Clip/Grid|eventBtn=" + R + "/EventCallButton|okBtn=" + R + "/OKButton",
				R + "/OKButton:MissionRewardEventListener|ListenID=0" + Event, R + "/EventCallButton:MissionRewardEventListener|ListenID=1" + Event,
				"MissionResult:MissionResultDataSetter|title=" + S + "/Title|Grid=" + S + "/Clip/Grid|prefabEffect_MissionCmoplete01=|prefabEffect_MissionCmoplete02=",
				S + "/ResultComp/Result:UISlicedSprite", S + "/OKButton:MissionResultEventListener|ListenID=0" };
			// Each of the six listener buttons also gets a BoxCollider.
			foreach (string b in new[] { L + "/OKButton", L + "/EventCallButton", L + "/RewardCallButton", R + "/OKButton", R + "/EventCallButton", S + "/OKButton" })
				e.Add(b + ":BoxCollider");
			// Three work rows, WorkPanel00 to WorkPanel02, with three entries each.
			for (int i = 0; i < 3; i++)
				foreach (string p in new[] { "Text:UILabel", "Achievement:UILabel", "MissionIcon:UISlicedSprite" }) e.Add(L + "/WorkPanel/WorkPanel0" + i + "/" + p);
			// The reward and result windows share the same scrolling clip layout.
			foreach (string c in new[] { R + "/Clip", S + "/Clip" })
			{
				// The clip's grid is given the clip itself as dragPanel.
				e.AddRange(new[] { c + ":UIPanel", c + ":UIDraggablePanel", c + "/Grid:ScrollItemCntrl|dragPanel=" + c, c + "/Grid:UIGrid" });
				// Eight items per clip, Item0 to Item7; Unlock is listed bare, without a type.
				for (int i = 0; i < 8; i++)
					foreach (string p in new[] { "Unlock", "Label:UILabel", "Reward:UISlicedSprite" }) e.Add(c + "/Grid/Item" + i + "/" + p);
			}
			// 81 entries in all: ten listed first, six colliders, nine work-row entries and 28 per
			// clip.
			return e;
		}
	}
}
