// The Mafia sequence's scene (see Scenes.cs): the family's screens under MafiaStateMain (its panels and dialogs as the
// scene wired them, each list's row template whose buttons call the list), another family's page (MafiaInfos) and the
// family data (MafiaState).
using System.Collections.Generic;
using System.Linq;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Path prefixes joined by plain concatenation. M and NewMafia end in a slash and take
		/// child names directly. FList, ChgPost, Admin, Recruit, Search, Info and Board do not, so
		/// their uses add "/", "." or ":" themselves. Info and Board start at roots of their own,
		/// not under M. ChgPost expands to MafiaStateMain/iop_FList/dioChgPost.
		/// </summary>
		const string M = "MafiaStateMain/", NewMafia = M + "settingNewMafiaRegPanel/", FList = M + "iop_FList", ChgPost = FList + "/dioChgPost",
			Admin = M + "dioAdmin/goWindow/settingAdminPanel", Recruit = M + "iop_FamilyRecruit", Search = M + "iop_FriendSearch",
			Info = "MafiaInfos/iop_mafiaInf", Board = "iop_MafiaBoard";

		/// <summary>A dialog that sends open to the object at target when it opens.</summary>
		static string Dialog(string path, string target, string open) { return path + ":DialogInOut|SendMessageObj=" + target + "|SendOnOpenFunc=" + open; }

		/// <summary>A panel that tells its script when it comes in (and goes out).</summary>
		static string[] Panel(string path, string script, string on, string off = null)
		{
			// Two entries. The InOutPanelUnion names the panel itself as the receiver, and the off
			// fields are appended only when off is given. For example, Panel(M + "iop_PostList",
			// "MafiaPostList", "OnIOPOn") yields
			// MafiaStateMain/iop_PostList:InOutPanelUnion|SendMessageAtOnObj=MafiaStateMain/iop_PostList|SendAtOnFunc=OnIOPOn
			// and MafiaStateMain/iop_PostList:MafiaPostList.
			return new[] { path + ":InOutPanelUnion|SendMessageAtOnObj=" + path + "|SendAtOnFunc=" + on
				+ (off == null ? "" : "|SendMessageAtOffObj=" + path + "|SendAtOffFunc=" + off), path + ":" + script };
		}

		/// <summary>A list's row template (MafiaFamilyOne, MafiaPanelOne, MafiaPostOne), its labels, and its buttons that send
		/// the list's functions (button, function, ...) to target.</summary>
		static string[] Row(string path, string script, string target, params string[] buttons)
		{
			// Collects one SendFunc field per button pair; the fields are appended to the script's
			// entry after the loop, so the script entry carries the function for each of its
			// buttons.
			string sends = "";
			// Entries come out in a fixed order: button entries, the script entry, the two sprites
			// (MafiaFamilyOne only), then the labels.
			List<string> e = new List<string>();
			// buttons is read as (name, function) pairs, and the i + 1 bound drops a trailing
			// unpaired name. With no buttons the loop is skipped, leaving a script entry with only
			// SendMessageObj, as for the rows called with an empty target here and in League().
			for (int i = 0; i + 1 < buttons.Length; i += 2)
			{
				// The button's letter is its name after the first three characters, so "btnA"
				// gives "A"; a name shorter than three characters makes Substring throw
				// ArgumentOutOfRangeException.
				string letter = buttons[i].Substring(3);
				// The button calls its row script's OnButton plus that letter, for example
				// btnD>OnButtonD.
				e.Add(path + "/" + buttons[i] + ">OnButton" + letter);
				// MafiaPostOne takes the field as SendFunc plus the letter, every other script as
				// SendFuncBtn plus the letter. The FList member row gives
				// |SendFuncBtnA=OnPostChg|SendFuncBtnB=OnMsgToBoss|..., while the dioChgPost post
				// template gives |SendFuncA=OnChgPostOne.
				sends += "|SendFunc" + (script == "MafiaPostOne" ? "" : "Btn") + letter + "=" + buttons[i + 1];
			}
			// Written even when target is empty and no buttons were paired.
			e.Add(path + ":" + script + "|SendMessageObj=" + target + sends);
			// Label sets by script: MafiaPostOne gets two, MafiaPanelOne starts from labelName and
			// labelNum, and any other script, MafiaFamilyOne included, gets the six member labels.
			string[] labels = script == "MafiaPostOne" ? new[] { "labelPostName", "labelNum" } : script == "MafiaPanelOne"
				? new[] { "labelName", "labelNum" } : new[] { "labelName", "labelNickname", "labelLv", "labelMP", "labelAtk", "labelDef" };
			// MafiaPanelOne adds six more, eight labels in all.
			if (script == "MafiaPanelOne") labels = labels.Concat(new[] { "labelLv", "labelCond", "labelOfferLv", "labelOfferAtm", "labelOfferExp", "labelMafiaOrGang" }).ToArray();
			// Only MafiaFamilyOne rows get the unit sprite and its attribute sprite, placed
			// between the script entry and the labels.
			if (script == "MafiaFamilyOne") e.AddRange(new[] { path + "/spriteUnit:UISprite", path + "/spriteUnitAttr:UISprite" });
			// MafiaFamilyOne ends with eight labels. These are the same eight that the
			// panelChgBossOK list at the end of Mafia writes out by hand, as that panel has no Row
			// call.
			if (script == "MafiaFamilyOne") labels = labels.Concat(new[] { "labelRank", "labelRankText" }).ToArray();
			// Each label becomes a UILabel entry under the row's path, appended last.
			return e.Concat(labels.Select(l => path + "/" + l + ":UILabel")).ToArray();
		}

		/// <summary>A button its script enables and disables (a collider and its colour).</summary>
		static string[] Guarded(string path, string function) { return new[] { path + ":BoxCollider", path + ":MenuUIButtonColor", path + ">" + function }; }

		/// <summary>
		/// An expression-bodied property, so each read builds a new array. The hand-written entries
		/// come first, then five Guarded buttons, six Panel pairs, nine Row templates and the
		/// panelChgBossOK labels, in that order. MafiaInfos|iop_MainBoard=|iop_MafiaData= and the
		/// MafiaState entries also appear in League(), but here DB_MafiaLeague's MlMain is left
		/// empty.
		/// </summary>
		static string[] Mafia => new[]
		{
			// the dialogs and labels the scene's other screens show (the first of a type stands for the fields the table does not name)
			"MafiaStateLocalize", "MafiaStateMain:InOutPanelUnion", M + "OtherDialog:DialogInOut", M + "OtherLabel:UILabel",
			"MafiaStateMain", M + "aTelop:ActivityTelop|labelTelop=", M + "mWebView:MafiaWebView", M + "buttonAdmin>OnAdmin", M + "buttonReturn>OnReturnBtn",
			M + "MoreBoard>OnMoreBoard", M + "BbsComment>OnBbsCommentBtn", M + "iop_Close/Close>OnCloseBtn", "MafiaStateMain.dioBbsWright=" + Board + "/dioCommentWright",
			"MafiaStateMain.iop_MafiaInfo=" + Info, M + "iop_Main:InOutPanelUnion", M + "iop_NewMafia:InOutPanelUnion", M + "iop_Close:InOutPanelUnion",
			M + "iop_Return:InOutPanelUnion",
			// the boss's and a member's menu
			Dialog(M + "dioAdmin", Admin, "SetDisp"), Admin + ":PanelMafiaAdminSetting", M + "settingAcceptionTypePanel:PanelAcceptionTypeSetting",
			Admin + "/buttonSetA/FamilyView>OnFamilyView", Admin + "/buttonSetA/PostList>OnPostList", Admin + "/buttonSetA/MafiaName>OnAdmnMafiaName",
			Admin + "/buttonSetA/FamilyRecruit>OnAdmnFamilyRecruit", Admin + "/buttonSetA/SearchFriend>OnSearchFriend",
			Admin + "/buttonSetA/StrikeOff>OnAdmnStrikeOff", Admin + "/buttonSetA/Dropout>OnDropout", Admin + "/buttonSetA/Close>OnAdmnPanelClose",
			Admin + "/buttonSetB/FamilyView>OnFamilyView", Admin + "/buttonSetB/PostList>OnPostList", Admin + "/buttonSetB/FamilyRecruit>OnFamilyRecruit",
			Admin + "/buttonSetB/Dropout>OnDropout", Admin + "/buttonSetB/Close>OnAdmnPanelClose",
			// no family: found one
			M + "dioDropOutMsg:DialogInOut", M + "dioDropOutMsg/goWindow/gobjDropOutOK/OK>OnDropOutMsgOK",
			M + "settingNewMafiaRegPanel:PanelNewMafiaRegSetting|SendMessageObj=MafiaStateMain|OnRegisterSendMessageFunc=OnNewMafiaReturn",
			Dialog(NewMafia + "dioNewMafia", M + "settingNewMafiaRegPanel", "Init"), NewMafia + "dioNewMafiaOK:DialogInOut",
			NewMafia + "dioNewMafiaOK/goWindow/OK>OnRegisterOK", NewMafia + "stringInputMafiaName:UILabel", NewMafia + "stringOKNewMafiaName:UILabel",
			NewMafia + "textArea:UIInput|label=" + NewMafia + "stringInputMafiaName|eventReceiver=" + M + "settingNewMafiaRegPanel|functionName=Init",
			// the name and the comment
			M + "dioMafiaName:DialogInOut", M + "dioMafiaName:MafiaAdminChgName", M + "dioMafiaName/textArea:UIInput|eventReceiver=" + M + "dioMafiaName|functionName=Init",
			M + "dioMafiaNameChgOk:DialogInOut", M + "dioMafiaNameChgOk/goWindow/OK>OnMafiaNameChgOk",
			Dialog(M + "dioRecruitComment", M + "dioRecruitComment", "Init"), M + "dioRecruitComment:MafiaAdminFamilyCommentUpdate",
			M + "dioRecruitComment/labelComment:UILabel", M + "dioRecruitComment/labelNum:UILabel", M + "dioRecruitComment/seleVisible:MafiaSelectBtn",
			M + "dioRecruitComment/textArea:UIInput|label=" + M + "dioRecruitComment/labelComment|eventReceiver=" + M + "dioRecruitComment|functionName=UpdateButtonStat",
			M + "dioRecruitComment/btnA:BoxCollider|enabled=false", M + "dioRecruitCommentOK:DialogInOut", M + "dioRecruitCommentOK/goWindow/OK>OnRecruitCommentOKOK",
			// the family's members: posts, exclusion, a new boss
			M + "dioBossDropOut:DialogInOut", M + "dioBossDropOut/goWindow/OK>OnBossDropOutOK", M + "dioDropOut:DialogInOut", M + "dioDropOut/goWindow/OK>OnDropOutOK",
			Dialog(M + "dioChgBoss", M + "dioChgBoss", "OnIOPOn"), M + "dioChgBoss:MafiaChgBossSetting", M + "dioChgBossOK:DialogInOut",
			M + "dioChgBossOK/goWindow/OK>OnChgBossDropOut", M + "panelChgBossOK:MafiaFamilyOne",
			FList + "/labelFamilyName:UILabel", FList + "/dioBossFameUP/labelFameUpText:UILabel", Info + "/labelMafiaNameInJoin:UILabel", Info + "/labelMafiaNameInFixedNum:UILabel",
			FList + ".iop_MainBoard=", FList + "/dioRemovePost:DialogInOut", FList + "/dioRemovePost:MafiaRemovePostSetting", FList + "/dioRemovePost/gobjBtnA>OnRemovePostOK",
			FList + "/dioRemovePost/gobjBtnB>OnRemovePostCancel", FList + "/dioRemovePost/gobjBtnC>OnRemoveEndOK", ChgPost + ":DialogInOut",
			ChgPost + ":MafiaFamilyChgPostSetting|me=" + ChgPost + "|panelRoot=" + ChgPost + "/panelRoot|SendMessageObj=" + FList
				+ "|SendFuncChgPost=OnChgPost|SendFuncRemovePost=OnRemovePost",
			// other families: the recruiting board and a family's page with its join button; a player search
			Recruit + ".iop_me=" + Recruit, Recruit + ".iop_root=MafiaStateMain", Recruit + ".iop_MafiaInfo=" + Info, Recruit + "/gobjScroll:UIPanel",
			Recruit + "/gobjBtnA:InOutPanelUnion", Recruit + "/gobjBtnB:InOutPanelUnion", Recruit + "/gobjBtnA_On:InOutPanelUnion", Recruit + "/gobjBtnA_Off:InOutPanelUnion",
			Recruit + "/gobjBtnB_On:InOutPanelUnion", Recruit + "/gobjBtnB_Off:InOutPanelUnion",
			M + "dioSearchFriend:DialogInOut", M + "dioSearchFriend:MafiaSearchFriend", M + "dioSearchFriend/labelName:UILabel",
			M + "dioSearchFriend/textArea:UIInput|label=" + M + "dioSearchFriend/labelName", Search + ".iop_me=" + Search, Search + ".iop_root=MafiaStateMain",
			Search + "/gobjScroll:UIPanel",
			"MafiaInfos|iop_MainBoard=|iop_MafiaData=", "MafiaInfos/MafiaState0:DB_MafiaState", "MafiaInfos/MafiaState0:MafiaFamilyInfoDownloadSub|dbMafiaState=MafiaInfos/MafiaState0",
			Info + "/gobjJoinBtn:ButtonDisabler", Info + "/gobjJoinBtn:BoxCollider", Info + "/gobjJoinBtn>OnJoin", Info + "/dioJoin:DialogInOut", Info + "/dioJoin/goWindow/OK>OnJoinOK",
			Info + "/Close>OnClose", Info + "/Return>OnReturn",
			// the family data, and the family's board
			"MafiaState:MafiaStateStartEnd|START_INOUT_MAFIA=true", "MafiaState:DB_MafiaState", "MafiaState:DB_MafiaLeague|MlMain=",
			"MafiaState:MafiaFamilyInfoDownloadSub|dbMafiaState=MafiaState",
			Board + ".iop_me=" + Board, Board + "/mWebView:MafiaWebView", Board + "/gobjBoard:InOutPanelUnion", Board + "/gobjInputComment:InOutPanelUnion",
			Board + "/InputComment>OnInputComment", Board + "/labelInputText:UILabel", Board + "/dioCommentWright:DialogInOut", Board + "/dioCommentWright:MafiaWritingWindow",
			Board + "/dioCommentWright/textArea:UIInput|label=" + Board + "/labelInputText", Board + "/dioCommentWright/btnA:CommonButtonCopier",
			Board + "/dioCommentSendOK:DialogInOut", Board + "/dioCommentSendOK/goBack:UISprite", Board + "/dioCommentSendOK/goWindow/OK>OnCommentUploadOK", "MafiaMain",
		}
			.Concat(Guarded(NewMafia + "btnA", "OnRegister")).Concat(Guarded(M + "dioMafiaName/btnA", "OnChange")).Concat(Guarded(M + "dioRecruitComment/btnA", "OnChange"))
			.Concat(Guarded(M + "dioSearchFriend/btnA", "OnSearchFriendChange")).Concat(Guarded(Board + "/dioCommentWright/btnA", "OnCommentUpload"))
			.Concat(Panel(FList, "MafiaFamilyList", "OnIOPOn", "OnIOPOff")).Concat(Panel(M + "iop_PostList", "MafiaPostList", "OnIOPOn"))
			.Concat(Panel(Recruit, "MafiaRecruitBoardSetting", "Init")).Concat(Panel(Search, "MafiaFriendSearchBoardSetting", "Init"))
			.Concat(Panel(Info, "MafiaInfoSetting", "OnIOPOn", "OnIOPOff")).Concat(Panel(Board, "MafiaBoard", "Init"))
			.Concat(Row(FList + "/goMemberTemplate", "MafiaFamilyOne", FList, "btnA", "OnPostChg", "btnB", "OnMsgToBoss", "btnD", "OnStrikeOff", "btnE", "OnBossExile"))
			.Concat(Row(M + "dioChgBoss/goMemberTemplate", "MafiaFamilyOne", "MafiaStateMain", "btnA", "OnChgBossNext")).Concat(Row(M + "iop_PostList/goMemberTemplate", "MafiaPostOne", ""))
			.Concat(Row(ChgPost + "/gobjPostOneTemplate", "MafiaPostOne", ChgPost, "btnA", "OnChgPostOne")).Concat(Row(ChgPost + "/gobjNowPost", "MafiaPostOne", ChgPost, "btnA", "OnRemovePost"))
			.Concat(Row(Recruit + "/goTemplateMafia", "MafiaPanelOne", Recruit, "btnA", "OnMafiaInfo")).Concat(Row(Recruit + "/goTemplateScout", "MafiaFamilyOne", ""))
			.Concat(Row(Search + "/goTemplateScout", "MafiaFamilyOne", "")).Concat(Row(Info + "/goMemberTemplate", "MafiaFamilyOne", ""))
			.Concat(new[] { "labelName", "labelNickname", "labelLv", "labelMP", "labelAtk", "labelDef", "labelRank", "labelRankText" }.Select(l => M + "panelChgBossOK/" + l + ":UILabel"))
			.ToArray();

		/// <summary>
		/// Six entries, built anew on each read: the board's name, InOutPanelUnion and four UILabel
		/// entries whose names carry no parent path, unlike the path-qualified entries of Mafia.
		/// </summary>
		static string[] MafiaMainBoard => new[] { "MafiaMainBoard", "InOutPanelUnion" }.Concat(new[] { "MafiaName", "BossName", "RankNum", "OutBreakTime" }
			.Select(l => l + ":UILabel")).ToArray();
		/// <summary>
		/// Twelve entries in the same form: the name, InOutPanelUnion, the write button sending
		/// OnBossCommentWrite, and nine UILabel entries.
		/// </summary>
		static string[] MafiaMainData => new[] { "MafiaMainData", "InOutPanelUnion", "gobjWriteBtn>OnBossCommentWrite" }.Concat(new[] { "BossLevel", "MafiaLevel",
			"FamilyNum", "BPTotal", "Comment", "WinNum", "labelFamily", "labelBossRank", "labelMafiaRank" }.Select(l => l + ":UILabel")).ToArray();
	}
}
