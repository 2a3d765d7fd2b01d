/*
 * Holds the current wind attribute and shows it as icon and colour sprites. JankenResult or
 * JankenResultConst decide the wind from the player and enemy choices, and SetWind maps a type to
 * its sprites. FadeIn reveals the sprites with a texture animation and sets isEndFadeIn a second
 * later. TurnUpdate clears the wind.
 */
using UnityEngine;

public class BattleUIWind : MonoBehaviour {
	public BattleDef.eWeaponType wind;
	public UISlicedSprite sprWind;
	public UISlicedSprite sprColor;
	public UISlicedSprite sprEffect;

	// ここから生ジャンケンを管理する変数
	public BattleDef.eWeaponType playerJanken;
	public BattleDef.eWeaponType enemyJanken;
	public bool isPlayerWon;
	public bool isDouble;

	public bool isEndFadeIn;

	public NGUItexAnim texAnim;

	void Awake()
	{
		SetWind( BattleDef.eWeaponType.Null );
	}

	// Use this for initialization
	void Start () {
		sprEffect.gameObject.active = true;
		sprEffect.enabled = true;
		// テクスチャアニメーション設定
		texAnim.SetAnim( NGUItexAnim_Battle_AttributeEffect.animData );
		texAnim.StopAnim();
	}

	public void JankenResult()
	{
		// じゃんけん考えとす
		enemyJanken = (BattleDef.eWeaponType)UnityEngine.Random.Range( 0,3 );
		
		JankenResultConst();
	}

	public void JankenResultConst()
	{
		// ジャンケンよりここの優劣を判定

		if ( playerJanken == enemyJanken )
		{
			// A draw makes the shared type the wind and sets isDouble.
			SetWind( playerJanken );
			isDouble = true;
		}
		else
		{
			isDouble = false;
			// Sha beats Ran, Ran beats Baku and Baku beats Sha; a player Ran against Sha loses, so
			// the wind becomes Sha.
			switch ( playerJanken )
			{
			case BattleDef.eWeaponType.Sha :
				if ( enemyJanken == BattleDef.eWeaponType.Baku )
				{
					isPlayerWon = false;
				}
				if ( enemyJanken == BattleDef.eWeaponType.Ran )
				{
					isPlayerWon = true;
				}
				break;
			case BattleDef.eWeaponType.Ran :
				if ( enemyJanken == BattleDef.eWeaponType.Sha )
				{
					isPlayerWon = false;
				}
				if ( enemyJanken == BattleDef.eWeaponType.Baku )
				{
					isPlayerWon = true;
				}
				break;
			case BattleDef.eWeaponType.Baku :
				if ( enemyJanken == BattleDef.eWeaponType.Ran )
				{
					isPlayerWon = false;
				}
				if ( enemyJanken == BattleDef.eWeaponType.Sha )
				{
					isPlayerWon = true;
				}
				break;
			default :
				// In this case, or when the enemy type is neither listed rival, isPlayerWon keeps
				// its value from the previous call.
				Debug.LogError( "JankenResult error : " + playerJanken );
				break;
			}

			SetWind( isPlayerWon ? playerJanken : enemyJanken );
		}
	}

	public void SetWind( BattleDef.eWeaponType windType )
	{
		wind = windType;

		switch ( windType )
		{
		case BattleDef.eWeaponType.Ran :
			sprWind.spriteName = "Battle_AttributeR";
			sprColor.spriteName = "Battle_AttributeColor_Red";
			break;
		case BattleDef.eWeaponType.Sha :
			sprWind.spriteName = "Battle_AttributeS";
			sprColor.spriteName = "Battle_AttributeColor_Blue";
			break;
		case BattleDef.eWeaponType.Baku :
			sprWind.spriteName = "Battle_AttributeH";	// 混乱避けのために Baku ではなく H
			sprColor.spriteName = "Battle_AttributeColor_Yellow";
			break;
		case BattleDef.eWeaponType.Null :
			// Null disables both sprites, and FadeIn enables them again.
			sprWind.enabled = false;
			sprColor.enabled = false;
			break;
		}
	}
	public void FadeIn()
	{
		isEndFadeIn = false;
		sprWind.enabled = true;
		sprColor.enabled = true;
		// SetEndFade sets isEndFadeIn one second later.
		Invoke( "SetEndFade", 1f );

		texAnim.ResetAnim();
		texAnim.PlayAnim();
	}
	void SetEndFade()
	{
		isEndFadeIn = true;
	}

	public void TurnUpdate()
	{
		// とりあえず一旦消してみる hack
		SetWind( BattleDef.eWeaponType.Null );
	}

}
