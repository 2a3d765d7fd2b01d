/*
 * Drives the rock-paper-scissors style attribute clash as one state machine in Update, which moves
 * on by waiting for legacy Animation playback and a shared timer. StartBeforeSelectIn runs the
 * intro of the selection board and stops in SelectWait. StartEffect then runs the clash, from the
 * two icons fading in through the win message and the parameter-up effects on five unit cards.
 * Each entry point clears isEnd, and the machine sets it true when that phase ends, so callers
 * poll isEnd. The outcome fixed in StartEffect picks the animations, sounds and message set of
 * every later state, and the wind type read from uiWind decides the card effects.
 */
using UnityEngine;

public class BattleUIJankenCtrl : MonoBehaviour {
	/// <summary>
	/// Listed in run order: BaseIn to SelectWait belong to StartBeforeSelectIn, and FadeIn to End
	/// belong to StartEffect.
	/// </summary>
	private enum eProc {
		StartWait,
		BaseIn,
		WindIconIn,
		Shake,
		SelectWait,
		FadeIn,
		ToHit,
		Hit,
		SetWind,
		WindFadeIn,
		WinMessage,
		WinParamUp,
		WindParamUp0,
		WindParamUp1,
		End,
	}

	BattleManager battleMgr;

	public BattleUIJanken uiJankenSelect;
	public BattleUIWind uiWind;
	public GameObject goPlayerIcon;
	public GameObject goEnemyIcon;
	public UISlicedSprite sprPlayer;
	public UISlicedSprite sprEnemy;
	public GameObject goWindIconIn;
	public GameObject goProductionBelt;
	public GameObject goVS;
	public GameObject goLightBall;
	/// <summary>
	/// Seconds a player win's message shows before the cards get their win flag, even while the
	/// message animation is still playing.
	/// </summary>
	float winMessageDispTime = 0.5f;
	public GameObject[] goWinMessagePlayer;
	public GameObject[] goWinMessageEnemy;
	public GameObject[] goWinMessageBoth;
	/// <summary>
	/// Minimum seconds spent in WinParamUp before the wind effects are tried.
	/// </summary>
	float winParamUpDispTime = 1f;
	public GameObject goWinMessageEnemyParaUp;
	/// <summary>
	/// Seconds between the wind effect sound and SetParamUpFlagWind on the cards.
	/// </summary>
	float windParamUpDispTime = 1f;
	/// <summary>
	/// Seconds the message stays up in WindParamUp1 before it is hidden.
	/// </summary>
	float windMessageDispTime = 0.5f;
	/// <summary>
	/// Message set picked in WindFadeIn; its element 0 must carry an Animation, because every later
	/// state reads its isPlaying.
	/// </summary>
	GameObject[] goWinMessage;
	public bool isPreview = false;

	/// <summary> read only / can write </summary>
	public bool isEnd { get; private set; }
	/// <summary> read only / can write </summary>
	public bool isPlayerWin { get; private set; }
	/// <summary> read only / can write </summary>
	public bool isAiko { get; private set; }
	public BattleDef.eWeaponType playerWeaponType;
	public BattleDef.eWeaponType enemyWeaponType;
	/// <summary>
	/// The later states index this from 0 to 4, so it needs at least five cards.
	/// </summary>
	public BattleUnitCard[] uiUnitCard;

	/// <summary>
	/// Shared timer that is reset or preset whenever a state with a wait begins.
	/// </summary>
	float mTime;

	eProc proc;


	// Use this for initialization
	void Start () {
		// battle MGR
		battleMgr = BattleManager.GetInstance();

		// Preview runs the intro on its own, and SelectWait then moves straight on to the clash.
		if (isPreview)
		{
			StartBeforeSelectIn();
		}
	}

	public void StartBeforeSelectIn()
	{
		isEnd = false;

		uiJankenSelect.gameObject.SetActiveRecursively( true );
		uiJankenSelect.StartBeforeSelectIn();
		uiJankenSelect.animation.Play( "Battle_StartIN_JankenBase" );

		// StartWait is skipped; BaseIn waits for this board animation to end.
		proc = eProc.BaseIn;
	}

	public void StartEffect( BattleDef.eWeaponType playerType, BattleDef.eWeaponType enemyType )
	{
		isEnd = false;
		playerWeaponType = playerType;
		enemyWeaponType = enemyType;

		// Later states hide or fade these objects, so each clash switches them on again at full
		// alpha.
		SetActiveWithAlpha( goPlayerIcon );
		SetActiveWithAlpha( goEnemyIcon );
		sprPlayer.spriteName = BattleDef.GetAttributeSpriteName( playerType );
		sprPlayer.alpha = 1f;
		sprEnemy.alpha = 1f;
		sprEnemy.spriteName = BattleDef.GetAttributeSpriteName( enemyType );
		goPlayerIcon.animation.Play( "Battle_FadeIN_AllySide" + BattleDef.GetAttributeSuffix( playerType ) );
		goEnemyIcon.animation.Play( "Battle_FadeIN_EnemySide" );

		SetActiveWithAlpha( goProductionBelt );
		goProductionBelt.animation.Play( "Battle_ProductionBelt_IN" );
		SetActiveWithAlpha( goVS );
		goVS.animation.Play( "Battle_VS_IN" );

		// The sign decides the outcome: above 0 the player wins, 0 is a draw (aiko), below 0 the
		// enemy wins, so a value of -1 leaves both flags false.
		int compatibility = BattleDef.GetWeaponCompatibility( playerType, enemyType );
		isPlayerWin = compatibility > 0;
		isAiko = compatibility == 0;

		proc = eProc.FadeIn;
	}
	
	// Update is called once per frame
	void Update () {
		switch ( proc )
		{
		case eProc.StartWait:
			break;

		case eProc.BaseIn:
			if ( ! uiJankenSelect.animation.IsPlaying("Battle_StartIN_JankenBase") )
			{
				goWindIconIn.SetActiveRecursively( true );
				goWindIconIn.animation.Play("Battle_StartIN_Attribute");

				proc = eProc.WindIconIn;
			}
			break;

		case eProc.WindIconIn:
			if ( ! goWindIconIn.animation.IsPlaying("Battle_StartIN_Attribute") )
			{
				goWindIconIn.SetActiveRecursively( false );
				uiJankenSelect.SetActiveIcon( true );
				uiJankenSelect.animation.Play( "Battle_StartIN_Shake_JankenBase_Attribute" );

				proc = eProc.Shake;
			}
			break;

		case eProc.Shake:
			if ( ! uiJankenSelect.animation.IsPlaying("Battle_StartIN_Shake_JankenBase_Attribute") )
			{
				// The intro ends here; isEnd tells the caller a choice can be made, and the
				// machine idles until StartEffect or preview moves it on.
				proc = eProc.SelectWait;

				isEnd = true;
			}
			break;

		case eProc.SelectWait:
			if ( isPreview )
			{
				uiJankenSelect.gameObject.SetActiveRecursively(false);
				proc = eProc.FadeIn;
			}
			break;

		case eProc.FadeIn:
			// The production belt animation is not waited on here.
			if ( ! goPlayerIcon.animation.isPlaying && ! goEnemyIcon.animation.isPlaying && ! goVS.animation.isPlaying )
			{
				goPlayerIcon.animation.Play( "Battle_Match_AllySide" );
				goEnemyIcon.animation.Play( "Battle_Match_EnemySide" );
				goProductionBelt.animation.Play("Battle_ProductionBelt_OUT");
				goVS.animation.Play( "Battle_VS_OUT" );

				proc = eProc.ToHit;
			}
			break;

		case eProc.ToHit:
			if ( ! goPlayerIcon.animation.isPlaying && ! goEnemyIcon.animation.isPlaying )
			{
				// Both icons play their draw, win or lose clash, together with the light ball and
				// the hit sound.
				if ( isAiko )
				{
					goPlayerIcon.animation.Play( "Battle_Attribute_AikoMix_AllySide" );
					goEnemyIcon.animation.Play( "Battle_Attribute_AikoMix_EnemySide" );
				}
				else
				{
					if ( isPlayerWin )
					{
						goPlayerIcon.animation.Play("Battle_Match_AllySide_Win");
						goEnemyIcon.animation.Play("Battle_Match_EnemySide_Lose");
					}
					else
					{
						goPlayerIcon.animation.Play("Battle_Match_AllySide_Lose");
						goEnemyIcon.animation.Play("Battle_Match_EnemySide_Win");
					}
				}
				SetActiveWithAlpha( goLightBall );
				goLightBall.animation.Play();

				PlaySE( 18 );

				proc = eProc.Hit;
			}
			break;

		case eProc.Hit:
			if ( ! goPlayerIcon.animation.isPlaying && ! goEnemyIcon.animation.isPlaying )
			{
				// The losing icon is hidden; on a draw the enemy icon goes and the player icon
				// plays the common ending.
				if ( isAiko )
				{
					goPlayerIcon.animation.Play( "Battle_Attribute_AikoSetEnd_CommonSide" );
					goEnemyIcon.SetActiveRecursively( false );
				}
				else
				{
					if ( isPlayerWin )
					{
						goPlayerIcon.animation.Play("Battle_AttributeSetEnd_AllySide");
						goEnemyIcon.SetActiveRecursively( false );
					}
					else
					{
						goPlayerIcon.SetActiveRecursively( false );
						goEnemyIcon.animation.Play( "Battle_AttributeSetEnd_EnemySide" );
					}
				}

				proc = eProc.SetWind;
			}
			break;

		case eProc.SetWind:
			if ( ! goPlayerIcon.animation.isPlaying && ! goEnemyIcon.animation.isPlaying )
			{
				// The clash props are hidden before uiWind starts its fade-in.
				goProductionBelt.SetActiveRecursively( false );
				goVS.SetActiveRecursively( false );
				goLightBall.SetActiveRecursively( false );

				uiWind.FadeIn();

				mTime = 0f;
				proc = eProc.WindFadeIn;
			}
			break;

		// Runs for a single frame: it picks the message set and sound from the outcome, shows the
		// set and moves on without waiting for the wind fade-in.
		case eProc.WindFadeIn:
			if ( isAiko )
			{
				goWinMessage = goWinMessageBoth;
				PlaySE( 42 );
			}
			else
			{
				goWinMessage = isPlayerWin ? goWinMessagePlayer : goWinMessageEnemy;
				if ( isPlayerWin )
				{
					PlaySE( 23 );
				}
				else
				{
					PlaySE( 24 );
				}
			}
			// The messages' container is switched on through the parent of element 0.
			goWinMessage[0].transform.parent.gameObject.active = true;
			foreach ( GameObject go in goWinMessage )
			{
				go.active = true;

				// Messages without an Animation are only shown.
				if ( go.animation )
				{
					go.animation.Play();
				}
			}
			mTime = 0f;

			proc = eProc.WinMessage;
			break;

		case eProc.WinMessage:
			mTime += Time.deltaTime;
			// Leaves when message 0 stops playing, or for a player win as soon as
			// winMessageDispTime has passed.
			if ( ! goWinMessage[0].animation.isPlaying || ( !isAiko && isPlayerWin && mTime >= winMessageDispTime ) )
			{
				if ( !isAiko && isPlayerWin )
				{
					for ( int i = 0; i < 5; ++i )
					{
						uiUnitCard[i].SetParamUpFlag( BattleUnitCard.eParamUp.JankenWin, true );
					}
					mTime = 0f;
				}
				else
				{
					// Presetting mTime to the limit makes the WinParamUp time check pass on its
					// first frame, so only the message animation is waited for.
					mTime = winParamUpDispTime;	// hack 待ち時間なし
				}
				proc = eProc.WinParamUp;
			}
			break;
		case eProc.WinParamUp:
			mTime += Time.deltaTime;
			if ( ! goWinMessage[0].animation.isPlaying )
			{
				if ( mTime >= winParamUpDispTime )
				{
					bool isWindParamUp = false;
					// Every card is asked, even after one returns true, so each card can play its
					// own effect; any true sends the flow through the sound and WindParamUp0.
					for ( int i = 0; i < 5; ++i )
					{
						bool isOk = uiUnitCard[i].PlayWindEffect( uiWind.wind );
						if ( isOk )
						{
							isWindParamUp = true;
						}
					}
					if ( ! isWindParamUp )
					{
						// Presetting mTime passes the time check in WindParamUp1 at once, leaving
						// only the message animation to wait for.
						mTime = windMessageDispTime;
						proc = eProc.WindParamUp1;
					}
					else
					{
						PlaySE( 43 );
						mTime = 0f;
						proc = eProc.WindParamUp0;
					}
				}
			}
			break;
		case eProc.WindParamUp0:
			mTime += Time.deltaTime;
			if ( mTime >= windParamUpDispTime )
			{
				for ( int i = 0; i < 5; ++i )
				{
					uiUnitCard[i].SetParamUpFlagWind( uiWind.wind, isAiko );
				}
				mTime = 0f;
				proc = eProc.WindParamUp1;
			}
			break;
		case eProc.WindParamUp1:
			mTime += Time.deltaTime;
			if ( ! goWinMessage[0].animation.isPlaying )
			{
				if ( mTime >= windMessageDispTime )
				{
					// Hiding every message and setting isEnd finishes the clash; End then idles.
					foreach ( GameObject go in goWinMessage )
					{
						go.active = false;
					}

					isEnd = true;

					proc = eProc.End;
				}
			}
			break;

		case eProc.End:
			break;
		}
	}

	/** 1.0 でエフェクトする */
	public void SetActiveWithAlpha( GameObject go )
	{
		// Switches on go and its children first, so GetComponentsInChildren finds every widget,
		// then sets each to alpha 1 so widgets left faded by an earlier animation show again.
		go.SetActiveRecursively( true );

		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		foreach ( UIWidget w in widgets )
		{
			w.alpha = 1f;
		}
	}

	public void PlaySE( int seId )
	{
		// The sound is skipped when battleMgr is null or destroyed.
		if ( battleMgr )
		{
			battleMgr.audioSE.Play( seId );
		}
	}
}
