// The debug menu's and the test scenes' objects: the start with the debug settings, the battle debug's chosen enemy,
// the DB access test's button and URL input, the texture animation test's sprite.
using System.Collections.Generic;

namespace Host
{
	public static partial class Scenes
	{
		static readonly Dictionary<string, string[]> DebugScenes = new Dictionary<string, string[]>
		{
			{ "DebugSetting", new[] { "Level0", "DebugSetting|battleSkipFlag=true|menuAllOpenFlag=true" } },
			{ "BattleDebug", new[] { "BattleDebug|battleType=Mission|enemyId=1" } },
			{ "TestDBaccess", new[] { "TestDBaccess", "TestDBaccess/Button>DBAccessSet", "TestDBaccess/Url:UIInput|eventReceiver=TestDBaccess|functionName=DBAccessSet" } },
			{ "animTest", new[] { "animTest", "animTest/gobjParent/Sprite:NGUItexAnim" } },
		};
	}
}
