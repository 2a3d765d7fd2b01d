// The Host's scenes of formation edit (the FormationEdit sequence) and the battle, and their prefabs (see Scenes.cs).
using System.Collections.Generic;
using System.Linq;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Maps each scene object name to its entry strings; Formation and Battle run once, while
		/// the static fields are initialized, so these lists stay fixed afterwards. An entry is an
		/// object path with / between names, then after : a component type name (nothing after the
		/// colon, as in the background entries, names the object alone), then |name=value pairs.
		/// Other forms join a path with &gt; and a method name, or end in .active=false. A value
		/// such as iop_base's is itself a path named elsewhere in the same list.
		/// </summary>
		static readonly Dictionary<string, string[]> BattleScenes = new Dictionary<string, string[]>
		{
			{ "FormationEditManagerMain", Formation() },
			{ "BattleManager", Battle() },
			{ "BattleBG_a", new[] { "BattleBG_a/BattleBG_a:" } },	// the backgrounds, loaded from their bundles
			{ "BattleBG_b", new[] { "BattleBG_b/BattleBG_b:" } },
		};

		/// <summary>
		/// Three hand-written prefabs are merged with hit effects made from seven model names, each
		/// giving a _Hit and a _HitSp key under Prefabs/, such as Prefabs/Unit000_Hit; all fourteen
		/// map to the single EffectCombine entry, for seventeen keys in all. The outer ToDictionary
		/// rebuilds a plain dictionary from the joined pairs and throws ArgumentException on a
		/// repeated key, so a hand-written key equal to a generated one makes type initialization
		/// fail.
		/// </summary>
		static readonly Dictionary<string, string[]> BattlePrefabs = new Dictionary<string, string[]>
		{
			{ "UnitButtonPrefab", new[] { "UintSpriteDrag", "UIDragObject", "BoxCollider", "unitSp:UISprite", "iconSp:UISprite", "levelLabel:UILabel",
				"removeBtn:BoxCollider", "removeBtn>OnButtonRemove", "addBtn:BoxCollider", "addBtn>OnButtonAdd" } },
			{ "CellNoLabel", new[] { "CameraFacingBillboard", "Label:UILabel" } },
			{ "GUI3DEraseIcon", new[] { "CameraFacingBillboard", "Unit3dIcon", "BoxCollider" } },
		}.Concat(new[] { "Unit000", "Unit001", "Unit002", "Unit003", "Avatar_MotionA", "Avatar_MotionB", "Avatar_MotionC" }	// hit effects
			.SelectMany(m => new[] { "Prefabs/" + m + "_Hit", "Prefabs/" + m + "_HitSp" })
			.ToDictionary(p => p, p => new[] { "EffectCombine" })).ToDictionary(e => e.Key, e => e.Value);

		/// <summary>n entries made from patterns ({0} is the index, {1} the index from 1).</summary>
		static IEnumerable<string> Each(int n, params string[] patterns)
		{
			// Output runs index by index, every pattern for one index before the next: Each(2,
			// "A{0}", "B{1}") yields A0, B1, A1, B2. Patterns go through string.Format, so a
			// literal brace must be doubled or the call throws FormatException; n of 0 gives no
			// entries.
			return Enumerable.Range(0, n).SelectMany(i => patterns.Select(p => string.Format(p, i, i + 1)));
		}

		/// <summary>Formation edit: the manager with its dialogs and deck labels; the base panel (deck selector, buttons) and
		/// the unit panel (unit list, recommend and decide) that slide in and out in turn; the field of places. The scene
		/// starts the edit when its opening is over.</summary>
		static string[] Formation()
		{
			// B is FormationEditManagerMain/BasePanels/Base/, so B + "ButtonClose>OnCloseBtn"
			// names Base's ButtonClose. Each(5, …) with two patterns adds ten entries, button by
			// button: FormSelBtn1 with mId=0, then its BoxCollider, then FormSelBtn2 with mId=1,
			// up to FormSelBtn5 with mId=4. The unitMakeinfo entries match what UnitMakeInfo
			// reads: its five label fields and a ButtonClose child with a UIEventListener, which
			// Open finds with FindChild and GetComponent. Without that entry, GetComponent has no
			// listener to return when Open sets onClick.
			const string F = "FormationEditManagerMain", M = F + "/", B = M + "BasePanels/Base/", U = M + "UnitSetPanels/Units/";
			return new[] {
				F + ":FormationData", F + ":DB_DeckData", F + ":InOutPanelUnion", F + ":FormationLocalize",
				F + ":FormationEditManagerMain|iop_base=" + M + "BasePanels|iop_uchg=" + M + "UnitSetPanels|iop_u_type1=" + M + "WType1InOut"
					+ "|unitpanel=" + U + "UnitPanelsControl|theSetField=FormationEditField|Field3D=FormationEditField|BattleUseBtn=" + B + "Button_SetButtleUse",
				M + "Opening:TweenScale|duration=0.1|eventReceiver=" + F + "|callWhenFinished=FormationEditStart",
				M + "dio_unitinfo:DialogInOut", M + "costOverDialog:DialogInOut", M + "costOverDialog/goWindow/ButtonOk>OnCostOverOk", M + "indicator:LoadingIndicator",
				M + "labelDeckName:UILabel", M + "labelDeckAtk:UILabel", M + "labelDeckDef:UILabel", M + "labelDeckCost:UILabel",
				M + "unitMakeinfo:UnitMakeInfo", M + "unitMakeinfo/ButtonClose:UIEventListener", M + "WType1InOut:InOutPanelUnion",
				M + "BasePanels:InOutPanelUnion|InOutPanelUnder=" + M + "BasePanels/Base", B + "DeckSetMark", B + "IsBattleUsed",
				B + "Button_SetButtleUse:UIButton", B + "Button_SetButtleUse/Label:UILabel", B + "Button_SetButtleUse>OnUseBattle",
				B + "ButtonUnitChange>OnUnitChange", B + "ButtonClose>OnCloseBtn", B + "ButtonGoAhead>OnGoAhead",
				B + "FormSelect:SelectorRoot|target=" + F + "|functionName=OnDeckSelect|initFunctionName=OnFormationSelecInit",
			}.Concat(Each(5, B + "FormSelect/FormSelBtn{1}:SelectOneSprite|mId={0}|selRoot=" + B + "FormSelect", B + "FormSelect/FormSelBtn{1}:BoxCollider")).Concat(new[] {
				M + "UnitSetPanels:InOutPanelUnion|InOutPanelUnder=" + M + "UnitSetPanels/Units", U + "ButtonOsusume>OnOsusume", U + "ButtonDecide>OnDecide",
				U + "UnitPanelsControl:UnitPanelsCtrl", U + "UnitPanelsControl/infoBtn:ButtonDisabler", U + "UnitPanelsControl/infoBtn>OnUnitInfo",
				U + "UnitPanelsControl/UnitPanelA:UIPanel", U + "UnitPanelsControl/UnitPanelA/Grid:UIGrid",
				"FormationEditField:SetField", "FormationEditField:UnitModelList",
			}).Concat(new[] { "Name", "Lv", "Atk", "Def", "AP", "Cost", "SpName", "SpCond" }.Select(l => M + "dio_unitinfo/labelUnitInfo" + l + ":UILabel"))
				.Concat(new[] { "Name", "Lv", "Atk", "Def", "Cost" }.Select(l => U + "UnitPanelsControl/labelUnitParam" + l + ":UILabel"))
				.Concat(new[] { "Name", "Lv", "Atk", "Def", "SpName" }.Select(l => M + "unitMakeinfo/label" + l + ":UILabel")).ToArray();
		}

		/// <summary>The battle: the field with its places and avatars; the UI (janken, wind, unit cards, HP bars, special move
		/// names, damage, result) under the manager. A tap on the attack mark stands for the swipe of the cards.</summary>
		static string[] Battle()
		{
			// C holds a {0} placeholder, so it serves both as a pattern for Each and as the start
			// of longer patterns. The nineteen card patterns under Each(5, …) give 95 entries,
			// card 0's first, with cardIdx matching the unitCard/N name. The tutorial's unitCards
			// and the janken control's uiUnitCard list the same five names,
			// BattleScripts/unitCard/0 to /4, joined with commas, so changing the card count means
			// changing all three Each(5, …) calls. Each(8, …) alternates player and enemy pivots,
			// PlayerPivot_0, EnemyPivot_0 and so on, for 16 entries.
			const string S = "BattleScripts/", P = "BattleField/PlayerField/", C = S + "unitCard/{0}";
			return new[] {
				"BattleScripts:BattleManager", "BattleScripts:UICamera", S + "cameraMain:BattleCameraScript", S + "tutorial:BattleTutorial|unitCards=" + string.Join(",", Each(5, C)) + "|animArrow=" + S + "tutorial/gobjPointArrow", "DBAccess_Battle",
				"BattleField", P + "PlayerAvater:BattleAvatar", "BattleField/EnemyField/EnemyAvater:BattleAvatar",
				P + "PlayerAvater:AvaterModel|U_Avaters=AvaterModelRes_M,AvaterModelRes_F|eventReciever=",		// a boss takes the enemy's place as its first child
				"BattleField/EnemyField/EnemyAvater:AvaterModel|U_Avaters=AvaterModelRes_M,AvaterModelRes_F|eventReciever=",
			}.Concat(Each(8, P + "PlayerPivot_{0}", "BattleField/EnemyField/EnemyPivot_{0}")).Concat(new[] {
				S + "uiMgr:BattleUIManager", S + "uiMgr/panelTurnSides/Player:UIPanel", S + "uiMgr/panelTurnSides/Enemy:UIPanel",
				S + "uiMgr/In:TweenScale|tweenGroup=1|eventReceiver=" + S + "uiMgr|callWhenFinished=OnTweenFinished",
				S + "uiMgr/Out:TweenScale|tweenGroup=2|eventReceiver=" + S + "uiMgr|callWhenFinished=OnTweenFinished",
				S + "uiPlayer/Player:BattleUIPlayerStatus", S + "uiPlayer/Enemy:BattleUIPlayerStatus",
			}).Concat(new[] { "Player", "Enemy" }.SelectMany(side => new[] { "labelPlayerName", "labelClass", "labelLv" }.Select(l => S + "uiPlayer/" + side + "/" + l + ":UILabel")))
			.Concat(new[] { "uiFlying/panelTurn/sprTurn", "uiFlying/panelTurn/sprTurnNum", "uiWind/sprWind", "uiWind/sprColor", "uiWind/sprEffect" }.Select(s => S + s + ":UISlicedSprite")).Concat(new[] {
				S + "uiHPbar/Player:BattleUIHPbar", S + "uiHPbar/Player/labelHpNowMax:UILabel", S + "uiHPbar/Enemy:BattleUIHPbar", S + "uiHPbar/Enemy/labelHpNowMax:UILabel",
				S + "uiTurn:BattleUITurn", S + "uiTurn/SlicedSprite (Battle_Turn01):UISlicedSprite", S + "uiWind:BattleUIWind", S + "uiWind/sprEffect:NGUItexAnim",
				S + "uiJanken:BattleUIJanken", S + "uiJanken:Animation", S + "uiJanken/goSelectFrames:", S + "uiJanken/goIconBases:", S + "uiJanken/goYajirushi:",
			}).Concat(new[] { "Ran", "Sha", "Baku" }.SelectMany(w => new[] { S + "uiJanken/goIcons/" + w + ":BoxCollider", S + "uiJanken/goIcons/" + w + ">OnClickChild" })).Concat(new[] {
				S + "uiJankenCtrl:BattleUIJankenCtrl|uiUnitCard=" + string.Join(",", Each(5, S + "unitCard/{0}")),
				S + "uiJankenCtrl/sprPlayer:UISlicedSprite", S + "uiJankenCtrl/sprEnemy:UISlicedSprite",
			}).Concat(new[] { "goPlayerIcon", "goEnemyIcon", "goWindIconIn", "goProductionBelt", "goVS", "goLightBall", "goWinMessagePlayer/0", "goWinMessageEnemy/0", "goWinMessageBoth/0" }
				.Select(o => S + "uiJankenCtrl/" + o + ":Animation")).Concat(new[] {
				S + "uiFlying:BattleUIFlyingLogo", S + "uiFlying/panelTurn:UIPanel", S + "uiFlying/panelTurn:Animation",
				S + "uiFlying/sprGang:UISlicedSprite", S + "uiFlying/sprGang:Animation", S + "uiFlying/sprBattle:UISlicedSprite", S + "uiFlying/sprBattle:Animation",
			}).Concat(new[] { "Player", "Enemy" }.SelectMany(side => new[] { S + "uiSpName/" + side + ":BattleUISpName", S + "uiSpName/" + side + ".active=false",
				S + "uiSpName/" + side + "/goName/Name:UILabel", S + "uiSpName/" + side + "/goName/Name:Animation", S + "uiSpName/" + side + "/goName/Shadow:UILabel" })).Concat(new[] {
				S + "uiDamageNumSp:BattleUIDamageNum",
			}).Concat(Each(4, S + "uiDamageNumSp/spriteNums/{0}:UISlicedSprite")).Concat(Each(5,
				C + ":BattleUnitCard|cardIdx={0}|cursorColor=1 1 0,1 0 1,1 1 1", C + ":BoxCollider", C + "/Label:UILabel", C + "/Sprite (U_):UISlicedSprite",
				C + "/Unit_Attribute:UISlicedSprite", C + "/Battle_Cursor:UISlicedSprite", C + "/Empty:UISlicedSprite|enabled=false", C + "/(Battle_ParaUp):UISlicedSprite",
				C + "/(Battle_ParaUp):Animation", C + "/goParaUpMsg:Animation", C + "/goParaUpMsg/Num:UISlicedSprite", C + "/goParaUpTotalMsg:Animation",
				C + "/spriteParaUpTotalNums/0:UISlicedSprite", C + "/spriteParaUpTotalNums/1:UISlicedSprite", C + "/spriteParaUpTotalNums/2:UISlicedSprite",
				C + "/spriteParaUpEffect1:UISlicedSprite", C + "/spriteParaUpEffect1:Animation", C + "/spriteParaUpEffect2:UISlicedSprite", C + "/spriteParaUpEffect2:Animation"))
			.Concat(new[] {
				S + "goAttackSetMark:BoxCollider", S + "goAttackSetMark.active=false", S + "goAttackSetMark>OnClick_Fight",
				S + "uiResult:BattleUIResult", S + "uiResult.active=false", S + "uiResult/Panel/Result:", S + "uiResult/uiWin:UIPanel", S + "uiResult/uiLose:UIPanel",
				S + "uiResult/uiCoinNum:UILabel", S + "uiResult/uiExpNum:UILabel", S + "uiResult/sprWin:UISlicedSprite", S + "uiResult/sprWin:Animation",
				S + "uiResult/sprWin2:UISlicedSprite", S + "uiResult/sprWin2:Animation", S + "uiResult/uiWin/SlicedSprite (Icon_Coin):UISlicedSprite", S + "uiResult/uiMafiaDisps:",
				S + "uiResult/uiButtonNext:BoxCollider", S + "uiResult/uiButtonNext>OnClickNext", S + "uiResult/uiButtonNext:UIButtonMessage|target=BattleScripts|functionName=OnClickNext",
			}).ToArray();
		}
	}
}
