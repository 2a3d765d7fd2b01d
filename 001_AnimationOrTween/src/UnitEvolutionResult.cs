/*
 * Shows the result screen after a unit evolves. Start reads the evolved unit's ID from
 * UnitEvolutionTmp, fills the level, attack, defense, cost and special-attack labels from
 * DB_UnitData, and places the 3D unit model; an ID of -1 skips all of this and goes straight to
 * the loading screen. Start then runs the Effect coroutine, which reveals the message animation,
 * plays a jingle and spawns two effect prefabs with timed gaps. A click on the Result object runs
 * OnClickTouchScreen, which activates the collision mask, plays a sound and enters the loading
 * screen.
 */
using UnityEngine;
using System.Collections;

public class UnitEvolutionResult : MonoBehaviour {

	public GameObject prefabEffect_GetNewcomer01 = null;
	public GameObject prefabEffect_GetNewcomer02 = null;

	/// <summary>
	/// Must be assigned in the inspector, because Start and OnClickTouchScreen both set its active
	/// flag without a null check.
	/// </summary>
	public GameObject gameObjectCollisionMask = null;

	// SE再生
	private AudioSE	mAudioSE = null;

	// ジングル再生
	private AudioJingle	mAudioJingle = null;

	/// <summary>
	/// logoWait is the number of seconds between showing the message and the jingle with the first
	/// effect. effectWait is the gap in seconds between the first and second effects.
	/// </summary>
	public float	logoWait	= 0.5f;
	public float	effectWait	= 0.5f;

	void Awake()
	{
		// ローカライズ情報読み込み開始.
		Localize.Init();
		Localize.LoadFile( "LocalizeText_UnitEvolution" );
	}

	// Use this for initialization
	void Start () {
		// SE,ジングル再生作成.
		mAudioSE		= FindObjectOfType( typeof( AudioSE ) ) as AudioSE;
		mAudioJingle	= FindObjectOfType( typeof( AudioJingle ) ) as AudioJingle;

		int unitID = UnitEvolutionTmp.afterUnitID;
		// With -1, Start returns here, so no labels are filled, no click handler is attached and
		// no effect runs.
		if ( unitID == -1 )
		{
			SeqList.Map.EntryLoading( true );	// ロード画面へ.
			return;
		}

		UIEventListener uiEvent = MenuTools.FindComponent<UIEventListener>( transform, "Camera/Anchor/Result" );
		if ( uiEvent != null )
		{
			uiEvent.onClick = (GameObject go) => {
				// The coroutine is started by name, so each click starts a new run of
				// OnClickTouchScreen.
				StartCoroutine( "OnClickTouchScreen" );
			};
		}

		DB_UnitDataTbl unitData = DB_UnitData.tbl[ unitID ];

		// キャラクタ情報を設定.
		MenuUnitSelected3D menuUnit	= MenuTools.FindObject<MenuUnitSelected3D>();
		if ( menuUnit != null )
		{
			menuUnit.Selected( unitData );
			Vector3 menuUnitPos = menuUnit.transform.localPosition;
			// Only x is overwritten; the model keeps its current local y and z.
			menuUnitPos.x = -260.0f;
			menuUnit.transform.localPosition = menuUnitPos;
		}

		// Ｌｖ

		UILabel uiLv = MenuTools.FindComponent<UILabel>( transform, "Camera/Anchor/Result/Lv.Number" );
		if ( uiLv != null )
		{
			// The level always shows as 1 out of the unit's maximum, so maxLevels 50 displays
			// "1/50".
			uiLv.text = "1/" + unitData.maxLevels;
		}

		// Ｌｖ

		// ATK

		UILabel uiATK = MenuTools.FindComponent<UILabel>( transform, "Camera/Anchor/Result/AttackNumber" );
		if ( uiATK != null )
		{
			uiATK.text = unitData.baseATK.ToString();
		}

		// ATK

		// DEF

		UILabel uiDEF = MenuTools.FindComponent<UILabel>( transform, "Camera/Anchor/Result/DefenseNum" );
		if ( uiDEF != null )
		{
			uiDEF.text = unitData.baseDEF.ToString();
		}

		// DEF

		// Cost

		UILabel uiCost = MenuTools.FindComponent<UILabel>( transform, "Camera/Anchor/Result/CostNumber" );
		if ( uiCost != null )
		{
			uiCost.text = unitData.costs.ToString();
		}

		// Cost

		// 特攻名

		UILabel uiSpecialName = MenuTools.FindComponent<UILabel>( transform, "Camera/Anchor/Result/Info_Special_Name" );
		if ( uiSpecialName != null )
		{
			// Language 0 sets the text directly. Any other language goes through
			// SetStringWithScaleAuto with 12.0f.
			if ( Define.language == 0 )
			{
				uiSpecialName.text = unitData.specialName;
			}
			else
			{
				NGUICommon.SetStringWithScaleAuto( uiSpecialName, unitData.specialName, 12.0f );
			}
		}

		// 特攻名

		// 特攻条件テキスト

		UILabel uiSpecialCond = MenuTools.FindComponent<UILabel>( transform, "Camera/Anchor/Result/Info_Condition_Text" );
		if ( uiSpecialCond != null )
		{
			string nameStr_1 = null;
			string nameStr_2 = null;
			string nameStr_3 = null;

			if ( unitData.specialUnitId_1 >= 0 )
			{
				nameStr_1 = DB_UnitData.tbl[ unitData.specialUnitId_1 ].displayName;
			}
			if ( unitData.specialUnitId_2 >= 0 )
			{
				nameStr_2 = DB_UnitData.tbl[ unitData.specialUnitId_2 ].displayName;
			}
			if ( unitData.specialUnitId_3 >= 0 )
			{
				nameStr_3 = DB_UnitData.tbl[ unitData.specialUnitId_3 ].displayName;
			}

			// The condition text starts with the unit's own name. Each partner with a non-negative
			// ID is appended after " +" and a line break. For example, IDs 5, -1 and 7 give the
			// own name, then the name of unit 5, then the name of unit 7, on three lines.
			string specialCondName = unitData.displayName;
			if ( unitData.specialUnitId_1 >= 0 )
			{
				specialCondName = specialCondName + " +\n" + nameStr_1;
			}
			if ( unitData.specialUnitId_2 >= 0 )
			{
				specialCondName = specialCondName + " +\n" + nameStr_2;
			}
			if ( unitData.specialUnitId_3 >= 0 )
			{
				specialCondName = specialCondName + " +\n" + nameStr_3;
			}
			if ( Define.language == 0 )
			{
				uiSpecialCond.text = specialCondName;
			}
			else
			{
				NGUICommon.SetStringWithScaleAuto( uiSpecialCond, specialCondName, 12.0f );
			}
		}

		// 特攻条件テキスト

		// 進化テキスト.

		Transform tf = transform.FindChild( "Camera/Anchor/Result/Message/SlicedSprite (EvolutionResult_Message)" );
		if ( tf != null )
		{
			// Hidden here so that Effect can reactivate it and play its animation from the start.
			tf.gameObject.active = false;
		}

		// 進化テキスト.

		gameObjectCollisionMask.active = false;

		// エフェクト作成.
		StartCoroutine( "Effect" );
	}

	void OnDestroy()
	{
	}

	// Update is called once per frame
	void Update () {
	}

	private IEnumerator	Effect()
	{
		{
			// 進化テキスト.

			Transform tf = transform.FindChild( "Camera/Anchor/Result/Message/SlicedSprite (EvolutionResult_Message)" );
			if ( tf != null )
			{
				tf.gameObject.active = true;
				Animation comp = tf.animation;
				if ( comp != null )
				{
					comp.Play();
				}
			}

			// 進化テキスト.
		}

		yield return new WaitForSeconds( logoWait );

		// ジングル再生.
		if ( mAudioJingle != null )
		{
			mAudioJingle.Play( 3 );
		}

		// Both effects are parented under Result at local y 250. The first sits at z -1 and has
		// its ParticleSystem played explicitly; the second sits at z -10 and is only instantiated.
		if ( prefabEffect_GetNewcomer01 != null )
		{
			Transform tf = transform.FindChild( "Camera/Anchor/Result" );
			if ( tf != null )
			{
				GameObject go = MenuTools.AddChild( tf.gameObject, prefabEffect_GetNewcomer01, "Effect_GetNewcomer01" );
				if ( go != null )
				{
					go.transform.localPosition = new Vector3( 0.0f, 250.0f, -1.0f );
					ParticleSystem comp = go.GetComponent<ParticleSystem>();
					if ( comp != null )
					{
						comp.Play();
					}
				}
			}
		}

		yield return new WaitForSeconds( effectWait );

		if ( prefabEffect_GetNewcomer02 != null )
		{
			Transform tf = transform.FindChild( "Camera/Anchor/Result" );
			if ( tf != null )
			{
				GameObject go = MenuTools.AddChild( tf.gameObject, prefabEffect_GetNewcomer02, "Effect_GetNewcomer02" );
				if ( go != null )
				{
					go.transform.localPosition = new Vector3( 0.0f, 250.0f, -10.0f );
				}
			}
		}
	}

	private IEnumerator OnClickTouchScreen()
	{
		// The mask is activated before the wait, so it is already active during the 0.2 seconds
		// before the loading screen.
		gameObjectCollisionMask.active = true;

		if ( mAudioSE != null )
		{
			mAudioSE.Play(1);
		}

		yield return new WaitForSeconds( 0.2f );

		SeqList.Map.EntryLoading( true );	// ロード画面へ.
	}
}
