// The town's overlays (see Scenes.cs): the menu with the player's status, BP bar and family panel, the map dialog,
// and their prefabs (the level-up window and its rows, the attack balloon).
using System.Collections.Generic;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Path prefixes of the three panels under the Menu root.
		/// </summary>
		const string MenuStatus = "Menu/PlayerStatusMan", MenuBP = "Menu/BPMan", MenuGang = "Menu/GangInfo";

		/// <summary>
		/// Install joins this into Table. A tap on Bar or gobjHealNow goes to the nearest object
		/// above it, BPMan first and then Menu, whose scripts have the named method; if none has
		/// it, the message keeps no target.
		/// </summary>
		static readonly Dictionary<string, string[]> StatusScenes = new Dictionary<string, string[]>
		{
			{ "Menu", new[] { "Menu", "Menu:MenuState", MenuStatus + ":PlayerStatusMan", MenuStatus + ":PlayerStatus", MenuStatus + "/labelPlayerName:UILabel",
				MenuStatus + "/labelLv:UILabel", MenuStatus + "/labelEx:UILabel",
				MenuBP + ":BPMan", MenuBP + ":BPbar|isMap=true", MenuBP + ":BPbarEventReceiver", MenuBP + ":DB_TimerBP", MenuBP + "/labelNow:UILabel", MenuBP + "/labelMax:UILabel",
				MenuBP + "/labelBP:UILabel", MenuBP + "/labelBPtime:UILabel", MenuBP + "/labelUnitHeal:UILabel", MenuBP + "/Bar>PushButton_BpBar", MenuBP + "/gobjHealNow>PushButton_HealNow",
				MenuGang + ":GangInfo", MenuGang + "/labelGangName:UILabel", MenuGang + "/labelRank:UILabel", MenuGang + "/sprPanel:UISlicedSprite", MenuGang + "/evevtListenerButton:UIEventListener" } },
			{ "UIMapMainDialog", new[] { "UIMapMainDialog:Dialog" } },
		};

		/// <summary>
		/// Install joins this into Prefabs. In sprAtkBalloon, gobjWindow=Window makes the child
		/// that the later Window entries reuse. The balloon's buttons look for their functions up
		/// their parent chain, ending at the root that holds AttackBalloonEventReceiver.
		/// </summary>
		static readonly Dictionary<string, string[]> StatusPrefabs = new Dictionary<string, string[]>
		{
			{ "prefabLevelUpMan", new[] { "LevelUpMan", "gobjWindow/labelLv:UILabel", "gobjWindow/labelReward:UILabel", "gobjWindow/ButtonOK>PushButton_OK" } },
			{ "prefabUnlocked", new[] { "LevelUpUnlocked", "Icon:UISlicedSprite", "Text:UILabel" } },
			{ "prefabGUI_Icon_Asset", new[] { "UIAtlas" } },
			{ "sprAtkBalloon", new[] { "AttackBalloonEventReceiver|gobjWindow=Window", "Balloon>PushButton_AttackBalloon", "Window/Label_WindowText:UILabel",
				"Window/Attack Button/Label_Button:UILabel", "Window/Attack Button>PushButton_AttackOK", "Window/Cancel Button>PushButton_AttackCancel" } },
		};
	}
}
