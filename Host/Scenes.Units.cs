// The Host's scenes and prefabs of unit evolution and training (see Scenes.cs).
using System.Collections.Generic;
using System.Linq;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Install joins this into Table. The training effect gets ten sacrifice places and the
		/// evolution effects the default two. The end effect appends a main pivot to its generated
		/// entries, and the result screen appends its six labels under Result.
		/// </summary>
		static readonly Dictionary<string, string[]> UnitsScenes = new Dictionary<string, string[]>
		{
			{ "UnitTrainingRoot", UnitTraining() },
			{ "Seq_UnitTrainingEffect", Effect("Seq_UnitTrainingEffect", 10) },
			{ "UnitEvolution", UnitEvolution() },
			{ "Seq_UnitEvolutionEffect", Effect("Seq_UnitEvolutionEffect") },
			{ "Seq_UnitEvolutionEffectEnd", Effect("Seq_UnitEvolutionEffectEnd").Concat(new[] { "Seq_UnitEvolutionEffectEnd/unitMainPivot:TrainingEffectUnitMain" }).ToArray() },
			{ "UnitEvolutionResult", new[] { "UnitEvolutionResult", "AudioSE", "AudioJingle", "MenuUnitSelected3DRoot/Model:MenuUnitSelected3D",
				"UnitEvolutionResult/Camera/Anchor/Result:UIEventListener" }.Concat(new[] { "Lv.Number", "AttackNumber", "DefenseNum", "CostNumber", "Info_Special_Name",
				"Info_Condition_Text" }.Select(l => "UnitEvolutionResult/Camera/Anchor/Result/" + l + ":UILabel")).ToArray() },
		};

		/// <summary>
		/// Install joins this into Prefabs. Paths may contain spaces and parentheses because only
		/// the last colon splits a path from its script. In BU_Risa, the dot of ".FaceSprite="
		/// comes first, so its path is null and the field goes on the root's BustUpAnime. Because
		/// dotted entries run after all scripts are added, that script exists by then. The empty
		/// value counts as given, so Fill leaves the field alone.
		/// </summary>
		static readonly Dictionary<string, string[]> UnitsPrefabs = new Dictionary<string, string[]>
		{
			{ "prefabUnitTrainingCheckItem", new[] { "UnitTrainingCheckItem", "Unit Name:UILabel", "Unit Lv. Number:UILabel", "Unit AttackPowerNum:UILabel", "Unit DefensePowerNum:UILabel" } },
			{ "prefabUnit_S0", new[] { "SlicedSprite (U_Fighter00):UISlicedSprite", "SlicedSprite (Unit_AttributeRNormal):UISlicedSprite" } },
			{ "prefabUnitEvolutionUnitList", new[] { "UnitEvolutionUnitList", "UnitClip/UnitGrid:UIGrid" } },
			{ "prefabCommon_PullDown_Prefab", new[] { "UIPopupListCustom" } },
			{ "prefabUnitEvolutionUnit", new[] { "UnitEvolutionUnit", "Unit Name:UILabel", "Unit Lv.Number:UILabel", "AttackNum:UILabel", "DefenseNum:UILabel" } },
			{ "prefabUnitEvolutionUnitSelected", new[] { "UnitEvolutionUnitSelected", "ButtonChange:UIEventListener", "Text_UnitName:UILabel", "Text_LV._Num:UILabel",
				"Text_AttackPara_Num:UILabel", "Text_DefensePara_Num:UILabel" } },
			{ "prefabUnit_M0", new[] { "SlicedSprite (U_Fighter00):UISlicedSprite", "SlicedSprite (Unit_AttributeRNormal):UISlicedSprite" } },
			{ "BU_Risa", new[] { "BustUpAnime", ".FaceSprite=" } },
			{ "BU_Risa_Ja", new[] { "BustUpAnime", ".FaceSprite=" } },
		};

		/// <summary>Unit evolution: the timer of the military base (TimerUnitEvo), and the request, select (both unit lists), trading and
		/// traded panels, each with its buttons and its two sliding halves.</summary>
		static string[] UnitEvolution()
		{
			// U prefixes every object of the screen. S, the Select panel, serves both as a path
			// and as the value of three UnitEvolution fields.
			const string U = "UnitEvolution/", S = U + "Camera/Anchor/Panel/Select";
			// The dotted TimerUnitEvo entries set gameMain, mapPlant and mapAccessDB from an empty
			// value and mark them given, so Fill makes no bare objects for them. Dotted entries
			// run after every script is added, so the three transform panels turn inactive only
			// after all scripts below them exist. The Concat adds six MenuAction halves; for
			// example, Request with L gives
			// UnitEvolution/transformRequest/menuActionRequestL:MenuAction.
			return new[] { "TimerUnitEvo:UnitEvo", "TimerUnitEvo:DBAccess_UnitEvolution", "TimerUnitEvo:DB_TimerUnitEvolution", "AudioBGM", "AudioSE",
				"TimerUnitEvo.gameMain=", "TimerUnitEvo.mapPlant=", "TimerUnitEvo.mapAccessDB=",
				"UnitEvolution", U + "eventListenerButtonClose:UIEventListener", U + "eventListenerButtonBack:UIEventListener", U + "dialog:Dialog",
				U + "transformRequest", U + "transformRequest/eventListenerButtonRequest:UIEventListener",
				S + ":MenuAction", S + "/ButtonStart:UIEventListener", S + "/ButtonStart:CommonButtonCopier", S + "/NegotiationCostNum:UILabel",
				"UnitEvolution.transformSelect=" + S, "UnitEvolution.menuActionSelect=" + S, "UnitEvolution.eventListenerSelectButtonStart=" + S + "/ButtonStart",
				U + "transformTrading", U + "transformTrading/eventListenerTradingButtonComplete:UIEventListener", U + "transformTrading/transformTradingGauge",
				U + "transformTrading/labelTradingTime:UILabel", U + "transformTrading/uilabelGangMedal:UILabel",
				U + "transformTraded", U + "transformTraded/eventListenerTradedButtonCheck:UIEventListener",
				U + "transformRequest.active=false", U + "transformTrading.active=false", U + "transformTraded.active=false" }
				.Concat(new[] { "Request", "Trading", "Traded" }.SelectMany(p => new[] { "L", "R" }.Select(h => U + "transform" + p + "/menuAction" + p + h + ":MenuAction"))).ToArray();
		}

		/// <summary>A training or evolution effect: the camera with its animation, the places of the units that go into it.</summary>
		static string[] Effect(string root, int units = 2)
		{
			// pivots is enumerated twice, by Join and by Select, and yields the same paths each
			// time. For Effect("E", 2) this makes E/Sacrifice0 and E/Sacrifice1, each with a
			// TrainingEffectUnitSacrifice. It also makes the entry
			// E.unitSacrificePivots=E/Sacrifice0,E/Sacrifice1, which Value splits at the comma
			// into one object per path for an array field.
			IEnumerable<string> pivots = Enumerable.Range(0, units).Select(i => root + "/Sacrifice" + i);
			return new[] { root, "AudioBGM", root + "/mainCamera:Camera", root + "/mainCamera:Animation", root + "/mainCamera:TrainingEffectCamera",
				root + ".unitSacrificePivots=" + string.Join(",", pivots) }.Concat(pivots.Select(p => p + ":TrainingEffectUnitSacrifice")).ToArray();
		}

		/// <summary>Unit training: the unit to train (Start), its materials (Select), the check and its start button (Check).</summary>
		static string[] UnitTraining()
		{
			// The _On and _Off suffixes extend the last name in A, so they make two sibling
			// objects, not children.
			const string R = "UnitTrainingRoot/", S = R + "Camera/Anchor/MenuUnitSelected", A = "UnitTrainingUnitLevelRoot/Camera/Anchor/UnitTrainingCheckArrow/SlicedSprite (UnitStrengthArrow)";
			// Select and Check start inactive while Start does not. The Concat gives each of the
			// three panels a UnitClip/UnitGrid UIGrid and a menuAction MenuAction, six entries in
			// all.
			return new[] { "DBUnitTraining:DBAccess_UnitTraining", "DBUnitTraining:DB_UnitTraining", "UnitTrainingRoot", R + "Camera:Camera", R + "eventListenerButtonClose:UIEventListener",
				S + ":MenuUnitSelected", S + "/labelName:UILabel", S + "/labelLv:UILabel", S + "/labelAtk:UILabel", S + "/labelDef:UILabel", S + "/spriteUnit:UISlicedSprite",
				"MenuUnitSelected3DRoot/Model:MenuUnitSelected3D", "UnitTrainingUnitLevelRoot", "UnitTrainingUnitLevelRoot/labelLv:UILabel", "UnitTrainingUnitLevelRoot/gaugeExp",
				A + "_On:UISlicedSprite", A + "_On:NGUItexAnim", A + "_Off:UISlicedSprite",
				R + "Start:UnitTrainingStart", R + "Select:UnitTrainingSelect", R + "Select/ButtonDecide:UIEventListener", R + "Check:UnitTrainingCheck",
				R + "Check/eventListenerButtonBack:UIEventListener", R + "Check/ButtonMaterialSelect:UIEventListener", R + "Check/ButtonTrainingStart:UIEventListener",
				R + "Check/ButtonTrainingStart:CommonButtonCopier", R + "Check/Training expense_Number:UILabel", R + "Check/Training Partner_Number:UILabel",
				"AudioBGM", "AudioSE", "CommonLoadingIndicatorController", R + "Select.active=false", R + "Check.active=false" }
				.Concat(new[] { "Start", "Select", "Check" }.SelectMany(p => new[] { R + p + "/UnitClip/UnitGrid:UIGrid", R + p + "/menuAction:MenuAction" })).ToArray();
		}
	}
}
