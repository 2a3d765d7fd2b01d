// The Host's town menu: the menu cylinder's icons and the factories' employ button (GameMain; its production timers counted
// from the town's timer download), and the unit production
// menu (the UnitMake sequence) with the production timers and a button for each unit plant 8 makes (see Scenes.cs).
using System.Collections.Generic;

namespace Host
{
	public static partial class Scenes
	{
		static readonly Dictionary<string, string[]> TownScenes = new Dictionary<string, string[]>
		{
			{ "GameMain", new[] { "Revolver/cylinder/UNIT>PushMenu", "Revolver/cylinder/AVATAR>PushMenu", "Revolver/cylinder/SHOP>PushMenu",
				"Revolver/cylinder/RANKING>PushMenu", "MapEventReceiver/MapWindow/gobjUnitMakeUI/Employ>PushButton_GangEmploy", "UnitProduct.isMap=true" } },
			{ "UnitMake", new[] { "UnitMake", "UnitMake/0>PushUnit", "UnitMake/1>PushUnit", "UnitMake/2>PushUnit", "UnitMake/Close>PushClose",
				"TimerUnitProduct:UnitProduct", "TimerUnitProduct:DBAccess_UnitProduct", "TimerUnitProduct:DB_TimerUnitProduct",
				"TimerUnitProduct.gameMain=", "TimerUnitProduct.mapPlant=", "TimerUnitProduct.mapAccessDB=" } },
		};
	}
}
