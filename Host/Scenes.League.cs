// The MafiaLeague sequence's scene (see Scenes.cs): the league's main panel (times, open or closed, its buttons), the
// area map, the pre-battle panel with the chain, the family data (MafiaState) and the town's league button.
using System.Collections.Generic;
using System.Linq;

namespace Host
{
	public static partial class Scenes
	{
		const string L = "MafiaLeagueMain/", LMain = L + "iop_main/", Pre = L + "iop_battleP", Occ = L + "iop_OccMap", Chain = Pre + "/iop_chain";

		static readonly Dictionary<string, string[]> LeagueScenes = new Dictionary<string, string[]>
		{
			{ "MafiaLeagueMain", League() },
			{ "MafiaMain", new[] { "MafiaStateMain/buttonLeague>OnGoLeague" } },
			{ "Menu", new[] { "DB_MafiaLeague|MlMain=", "Menu/GangLeague:GangLeague", "Menu/GangLeague:MenuAction", "Menu/GangLeague/labelText:UILabel",
				"Menu/GangLeague/labelTime:UILabel", "Menu/GangLeague/slicedSpriteMark:UISlicedSprite",
				// shown when the menu opens it
				"Menu/GangLeague/labelText.active=false", "Menu/GangLeague/labelTime.active=false", "Menu/GangLeague/slicedSpriteMark.active=false" } },
		};

		// the family screen's board: its league button (red while the league is on, blue before it)
		static readonly Dictionary<string, string[]> LeaguePrefabs = new Dictionary<string, string[]>
		{
			{ "Prefabs/MafiaMainBoard", new[] { "LeagueRed>OnGoLeague", "LeagueBlue>OnGoLeague" } },
		};

		/// <summary>A button that sends function to the object at target (a second message on a button, as NGUI allows).</summary>
		static string Sends(string button, string target, string function) { return button + ":UIButtonMessage|target=" + target + "|functionName=" + function; }

		static string[] League()
		{
			List<string> e = new List<string> {
				// the first of a type stands for the fields the table does not name
				"MafiaLeagueLocalize", L + "OtherLabel:UILabel", L + "OtherPanel:InOutPanelUnion",
				"MafiaLeagueMain:InOutPanelUnion", "MafiaLeagueMain:MafiaLeagueMain|MlBpre=" + Pre, LMain + ":InOutPanelUnion",
				L + "dioSituation:DialogInOut", L + "dioInfo:DialogInOut", L + "labelRemainingTime:UILabel", L + "labelLeagueCloseTime:UILabel",
				LMain + "gobjOpenLeague/Battle>OnGoBattle", LMain + "gobjOpenLeague/texAnimOpen:NGUItexAnim", LMain + "gobjCloseLeague/texAnimClose:NGUItexAnim", LMain + "Info>OnInfo", LMain + "Ranking>OnRanking", LMain + "Close>OnCloseBtn",
				LMain + "gobjSituationButton:CommonButtonCopier", LMain + "gobjSituationButton:BoxCollider", LMain + "gobjSituationButton>OnSituation",
				LMain + "Occupation>OnOccupation", Sends(LMain + "Occupation", Occ, "InStart"),
				// the area map: each area's pieces coloured by who holds them
				Occ + ":InOutPanelUnion|SendMessageAtOnObj=" + Occ + "|SendAtOnFunc=Init|SendMessageAtOffObj=" + Occ + "|SendAtOffFunc=Exit", Occ + ":MafiaLeagueOccMap",
				Occ + "/Back>OnOccupationBackBtn", Sends(Occ + "/Back", Occ, "OutStart"), Occ + "/mapselSmall:MafiaLeagueMapSelect|gobjHitRoot=", Occ + "/mapselBig:MafiaLeagueMapSelect|gobjHitRoot=",
				Occ + "/gobjWhite:UISprite|color=1 1 1", Occ + "/gobjBlue:UISprite|color=0 0.4 1", Occ + "/gobjRed:UISprite|color=1 0.1 0", Occ + "/gobjInfoWindow:Animation",
				Occ + "/dioInfoVoid:DialogInOut", Occ + "/labelData0:UILabel", Occ + "/labelData1:UILabel",
				// the pre-battle panel: both families, the opponent, the chain, the fight and back buttons
				Pre + ":InOutPanelUnion", Pre + ":MafiaLeagueBattlePre|scrMafiainfo=|scrFamilyInfo=|iop_Main=" + LMain + "|iop_root=" + Pre, Pre + "/iop_bonus:InOutPanelUnion",
				Chain + ":InOutPanelUnion", Chain + ":MafiaLeagueChain", Chain + "/labelChainNum:UILabel", Chain + "/labelChainTime:UILabel",
				Pre + "/aTelop:ActivityTelop|labelTelop=", Pre + "/bpBa:BPbar", Pre + "/Battle>OnBattle", Pre + "/Back>OnBackBtn",
				"iop_MafiaBoard:InOutPanelUnion", "MafiaInfos|iop_MainBoard=|iop_MafiaData=",
				// the family and league data, made last: MafiaStateStartEnd finds the league's panel and MafiaInfos as it wakes
				"MafiaState:MafiaStateStartEnd|START_INOUT_LEAGUE=true", "MafiaState:DB_MafiaState", "MafiaState:DB_MafiaLeague|MlMain=MafiaLeagueMain",
				"MafiaState:MafiaFamilyInfoDownloadSub|dbMafiaState=MafiaState", "MafiaState/dialog:Dialog",
			};
			e.AddRange(new[] { "labelLeagueCloseTime", "labelMyMafiaNameWe", "labelOpponentMafiaName", "labelMyMafiaMP", "labelOpponentMafiaMP", "labelBP",
				"labelBPtime", "labelHealBtlNum", "labelBonusNum", "labelBonusUp", "labelOpponentPNum" }.Select(l => Pre + "/" + l + ":UILabel"));
			e.AddRange(Row(Pre + "/panelEneUser", "MafiaFamilyOne", ""));
			e.AddRange(new[] { "labelNow", "labelMax", "labelBP", "labelBPtime", "labelUnitHeal" }.Select(l => Pre + "/bpBa/" + l + ":UILabel"));
			e.AddRange(new[] { "MyName", "OpponentName", "MyMP", "OpponentMP", "YMD", "Time" }.Select(l => L + "dioSituation/labelDialog" + l + ":UILabel"));
			for (int i = 0; i < 5; i++) e.Add(Chain + "/gobjAvatarIcon/" + i + "/thumbnail:ThumbnailTexture");
			for (int a = 0; a < 2; a++)
				for (int p = 0; p < 3; p++)
					foreach (string map in new[] { "mapselSmall", "mapselBig" })
						e.Add(Occ + "/" + map + "/SlicedSprite (ML_Map_Pie0" + a + "_0" + p + "):UISprite");
			e.AddRange(new[] { Occ + "/gobjArea/0:Animation", Occ + "/gobjArea/1:Animation" });
			return e.ToArray();
		}
	}
}
