/*
 * Logs in directly and loads the BattleDebug scene, then uses the test server's request log to
 * check that it asks for enemy 1 as a Mission battle and fields that enemy.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The battle debug scene starts the battle sequence against the enemy its inspector chose.</summary>
	public class DebugTests : World
	{
		[Fact]
		public void BattleDebugEntersTheBattleAndAsksForTheChosenEnemy()
		{
			using (GameServer.Server server = StartServer())
			{
				Jalsato.Authorizer.DirectLogin(user => { }, error => { }, Jalsato.User.UserGrade.UserGrade0);
				Frames(1);
				Load("BattleDebug");
				Assert.True(Player.RunUntil(() => server.Log.Exists(l => l.StartsWith("unit_enemy_get")), 60));
				string asked = server.Log.Find(l => l.StartsWith("unit_enemy_get"));
				Assert.Contains("\"ID\":1", asked);
				Assert.Contains("\"type\":" + (int)BattleDef.eBattleType.Mission, asked);
				BattleManager battle = null;
				// Waiting for a positive hpMax means waiting until the downloaded unit data has
				// filled battlePlayer[1], whose name is checked next.
				Assert.True(Player.RunUntil(() => (battle = BattleManager.GetInstance()) != null && battle.battlePlayer != null && battle.battlePlayer[1].hpMax > 0, 60));
				Assert.Equal("Thug Family", battle.battlePlayer[1].dispName);
			}
		}
	}
}
