/*
 * Checks texture animations frame by frame: the town's gang office cycles six sprites for five
 * frames each, and the battle's wind effect waits for FadeIn, then plays once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TexAnimTests : World
	{
		[Fact]
		public void TheTownsGangOfficeShowsEachSpriteForItsFrameCountAndLoops()
		{
			using (StartServer())
			{
				IntoTheTown();
				UISprite sprite = GameObject.Find("Plant_138_138/Sprite").GetComponent<UISprite>();
				// Waiting for sprite 06 and then 01 lines the record up with the loop's first
				// frame.
				Assert.True(Player.RunUntil(() => sprite.spriteName == "P_Business001_06", 10f));
				Assert.True(Player.RunUntil(() => sprite.spriteName == "P_Business001_01", 10f));
				string[] seen = new string[30];
				for (int i = 0; i < seen.Length; i++) { seen[i] = sprite.spriteName; Frames(1); }
				// i / 5 + 1 maps frames 0 to 4 to 01, 5 to 9 to 02, up to 25 to 29 to 06; frame 30
				// wraps to 01.
				Assert.Equal(Enumerable.Range(0, 30).Select(i => "P_Business001_0" + (i / 5 + 1)), seen);
				Assert.Equal("P_Business001_01", sprite.spriteName);
			}
		}

		[Fact]
		public void WindEffectWaitsForFadeInThenPlaysOnceAndStopsOnItsLastSprite()
		{
			Load("BattleUIWind");
			BattleUIWind wind = Object.FindObjectOfType<BattleUIWind>();
			UISprite sprite = wind.texAnim.GetComponent<UISprite>();
			Frames(5);
			Assert.Equal("Battle_Attribute_Effect0", sprite.spriteName);

			wind.FadeIn();
			Frames(1);
			Assert.Equal("Battle_Attribute_Effect1", sprite.spriteName);
			// After FadeIn the effect plays through and ends on sprite 0, where five more frames
			// leave it.
			Frames(13);
			Assert.Equal("Battle_Attribute_Effect0", sprite.spriteName);
			Frames(5);
			Assert.Equal("Battle_Attribute_Effect0", sprite.spriteName);
		}
	}
}
