using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TexAnimTests : World
	{
		[Fact]
		public void FightButtonShowsEachSpriteForItsFrameCountAndLoops()
		{
			Load("NGUItexAnim");
			NGUItexAnim anim = Object.FindObjectOfType<NGUItexAnim>();
			UISprite sprite = anim.GetComponent<UISprite>();
			anim.SetAnim(NGUItexAnim_ButtonFightOK.animData);
			Assert.Equal("Battle_ButtonFight_OK0", sprite.spriteName);
			Frames(29);
			Assert.Equal("Battle_ButtonFight_OK0", sprite.spriteName);
			Frames(1);
			Assert.Equal("Battle_ButtonFight_OK1", sprite.spriteName);
			Frames(30);
			Assert.Equal("Battle_ButtonFight_OK2", sprite.spriteName);
			Frames(30);
			Assert.Equal("Battle_ButtonFight_OK0", sprite.spriteName);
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
			Frames(13);
			Assert.Equal("Battle_Attribute_Effect0", sprite.spriteName);
			Frames(5);
			Assert.Equal("Battle_Attribute_Effect0", sprite.spriteName);
		}
	}
}
