// The Host's scene of the town (the Map sequence's main scene; see Scenes.cs).
using System.Collections.Generic;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The town's entry list, keyed by scene name; MissionScenes in Scenes.Missions.cs uses the
		/// same "GameMain" key in a dictionary of its own. The list mixes the forms the other lists
		/// use: bare object names such as MapLand or TimerDownload, path:Type entries,
		/// path&gt;Function button entries, and path.field=value assignments. Examples of the last
		/// are TimerStockPlant.isMap=true and MapArea.gobjExAreaMenu pointing at the ExAreaMenu
		/// under MapEventReceiver. An object and its components are listed separately, as with
		/// TextAssetPos and TextAssetPos:GUIText.
		/// </summary>
		static readonly Dictionary<string, string[]> MapScenes = new Dictionary<string, string[]>
		{
			{ "GameMain", new[] { "GameMain", "GameMain:MapPlant", "GameMain/atlasPlant/0:UIAtlas", "GameMain/gobjPlantTmp:UISprite",
				"GameMain/gobjBuildOKMenu:BuildOKMenu", "GameMain/gobjBuildOKMenu/gobjBtn/Cancel>PushCancelBtn",
				"GameMain/gobjBuildOKMenu/gobjBtn/Sell:BoxCollider", "GameMain/gobjBuildOKMenu/gobjBtn/Flip>PushFlipButton",
				"GameMain/gobjBuildOKMenu/gobjBtn/OK>PushOKBtn", "MapPlantList", "MapLand", "MapLand/gobjGridTmp:UISprite",
				"MapLand/gobjLand6x6Tmp:UISprite", "MapArea", "MapMob", "MapMob/tmpSprMob/Sprite:UISprite", "MapMob/tmpSprMob/Sprite:NGUItexAnim",
				"MapCursor", "MapCursor/gobjCursorTmp:UISprite", "MapCameraController", "MapAccessDB", "DB_PlantList",
				"CommonLoadingIndicatorController", "TimerDownload", "DB_TimerAssetBuild", "DB_TimerAssetCollect", "DB_TimerAreaExp",
				"DB_TimerStockPlant", "DB_TimerStorage", "DB_TimerUnitProduct", "DB_TimerUnitEvolution", "DB_MapBattleInfo", "DBAccess_Storage",
				"DBAccess_StockPlant", "DBAccess_UnitProduct", "TimerStorage", "TimerStockPlant", "UnitProduct", "UnitEvo", "ParticleCtrl",
				"EffectCtrl", "TextAssetPos", "TextAssetPos:GUIText", "AttackBalloon", "AudioBGM", "Build", "Build/0/1>PushCard",
				"MapEventReceiver", "MapEventReceiver/MapWindow:MapWindow", "MapEventReceiver/MapWindow/labelName:UILabel",
				"MapEventReceiver/MapWindow/labelLevel:UILabel", "MapEventReceiver/MapWindow/labelTime:UILabel",
				"MapEventReceiver/MapWindow/labelCheckCost:UILabel", "MapEventReceiver/MapWindow/labelInfo:UILabel", "MapEventReceiver/MapWindow/labelUnit:UILabel",
				"MapEventReceiver/MapWindow/labelCheckTitle:UILabel", "MapEventReceiver/MapWindow/labelGetStockPlant:UILabel",
				"MapEventReceiver/MapWindow/gobjUpgradeUI/sprUpgradeBtn:UISprite", "MapEventReceiver/MapWindow/gobjSellBtn/sprSellBtn:UISprite", "MapEventReceiver/MapWindow/gobjWindow>PushButton_Close",
				"MapEventReceiver/MapWindow/gobjMoveBtn>PushButton_Move", "MapEventReceiver/MapWindow/gobjSellBtn>PushButton_Sell",
				"MapEventReceiver/MapWindow/gobjUpgradeUI>PushButton_UpgradeHandB", "MapEventReceiver/MapWindow/gobjUpgradeOKBtn>PushButton_UpgradeOK",
				"MapEventReceiver/MapWindow/gobjUpgradeUI/StockPlant>PushButton_UpgradeStockPlant",
				"MapEventReceiver/MapWindow/gobjUpgradeStorageUI>PushButton_UpgradeStorage", "TimerUpgradeNum", "GameMain/ExpandArea>StartExAreaSelMode",
				"MapArea.gobjExAreaMenu=MapEventReceiver/ExAreaMenu", "MapEventReceiver/ExAreaMenu/Battle>PushButton_ExpandArea",
				"MapEventReceiver/ExAreaMenu/Other>PushButton_OtherArea", "TimerStockPlant.isMap=true", "MapArea/gobjAreaBalloon/labelAreaBalloon:UILabel",
				"EffectCtrl/gobjResourceCoin:EffectResource",
				"EffectCtrl/gobjResourceCoin/Resource_Coin:Animation", "EffectCtrl/gobjResourceCoin/Resource_Coin/Font (Number):UILabel",
				"EffectCtrl/gobjResourceXp:EffectResource", "EffectCtrl/gobjResourceXp/Resource_XP:Animation",
				"EffectCtrl/gobjResourceXp/Resource_XP/Font (Number):UILabel" } },
		};
	}
}
