/*
 * Fades a set of UI widgets in or out over a fixed 0.2 seconds. StartFadeIn and StartFadeOut take
 * each widget's current color as the source color and set a state. Update then moves the fade
 * forward by the frame time and blends between the source color and a fade color chosen by `type`.
 * A finished fade-out disables the widgets. Reset puts back the source colors, and Clear drops the
 * widget and color arrays.
 */
using UnityEngine;

//===============================================
///** ゲームオブジェクトにアタッチして、子オブジェクトにUIWidgetを
//* 持つオブジェクトのフェードイン、フェードアウト
//*/
//===============================================
public class FadeObjects : MonoBehaviour
{
	/// <summary>
	/// The length of both fades is measured in Time.deltaTime, so it is counted in seconds, not
	/// frames.
	/// </summary>
	private const float defaultDuration = 0.2f;

	//================================
	// フェードの種別
	//================================
	public enum eType
	{
		Alpha = 0,	//色はそのままで、αフェード
		White,		//αフェードしながら、白に染めてからの戻す
		Black		//αフェードしながら、黒に染めてからの戻す
	}

	public UIWidget[]	uiWidgets;
	private Color[]	srcColors;
	public bool		isPlayOnStart;		// Start()時点でフェード開始
	public bool		isPlayOnEnable;		// OnEnable()時点でフェード開始
	private float	mTime;				// フェードを開始してからの時間
	private float	mTimeMax;			// フェード時間
	public	eType	type;				// フェード種別

	/// <summary>
	/// FadeInHalt lasts one Update and then becomes Nop. FadeOutHalt stays until a new fade starts.
	/// </summary>
	private enum eProc
	{
		Nop = 0,
		FadeIn,
		FadeInHalt,
		FadeOut,
		FadeOutHalt
	}
	private eProc	mProc;

	//==================================================
	/** Startの前にコールされる
	*/
	//==================================================
	void Awake()
	{
		mProc = eProc.Nop;
	}

	//==================================================
	/** 初回の Update の直前に呼ばれる
	* Awake期より遅い、false = 非アクティヴ、true = アクティヴ
	*/
	//==================================================
	void Start()
	{
		if ( isPlayOnStart )
		{
			StartFadeIn();
		}
	}

	//==================================================
	/** オブジェクトがアクティヴになったときにコールされる
	*/
	//==================================================
	void OnEnable()
	{
		// Re-enabling only starts a fade when the object is idle or its fade-out has finished, so
		// a fade already under way is not restarted.
		if ( mProc == eProc.Nop ||
			 mProc == eProc.FadeOutHalt )
		{
			if ( isPlayOnEnable )
			{
				StartFadeIn();
			}
		}	
	}

	//==================================================
	/** フェードイン開始処理
	*/
	//==================================================
	public void StartFadeIn()
	{
		if ( uiWidgets == null ||
			 uiWidgets.Length == 0 )
		{
			// When no widgets are assigned, they are collected from this object's children when a
			// fade starts.
			uiWidgets = GetComponentsInChildren< UIWidget >();
			if ( uiWidgets == null )
			{
				Debug.LogError( "FadeObjects : 子階層にUIWidgetが見つかりません。" );
			}
		}

		// Source colors are read at start time. Starting a fade midway through another one takes
		// the partly faded colors as the new source, and a fade-in assumes the widgets already
		// hold their final colors.
		srcColors = new Color[ uiWidgets.Length ];
		for ( int i = 0; i < uiWidgets.Length; ++i )
		{
			srcColors[ i ] = uiWidgets[ i ].color;
		}
		
		mTime = 0;
		mTimeMax = defaultDuration;
		mProc = eProc.FadeIn;
	}

	//==================================================
	/** フェードアウト開始処理
	*/
	//==================================================
	public void StartFadeOut()
	{
		if ( uiWidgets == null ||
			 uiWidgets.Length == 0 )
		{
			uiWidgets = GetComponentsInChildren< UIWidget >();
			
			if ( uiWidgets == null )
			{
				Debug.LogError( "FadeObjects : 子階層にUIWidgetが見つかりません。" );
			}
		}

		srcColors = new Color[ uiWidgets.Length ];
		for ( int i = 0; i < uiWidgets.Length; ++i )
		{
			srcColors[ i ] = uiWidgets[ i ].color;
		}
		
		mTime = 0;
		mTimeMax = defaultDuration;
		mProc = eProc.FadeOut;
		// If one frame's deltaTime reaches 0.2, this single call finishes the fade-out and
		// disables the widgets at once.
		FadeOutUpdate(); //アップデートが走る前にオブジェ消されたりするとこけるので、行っておく
	}

	//==================================================
	/**
	*/
	//==================================================
	void Update ()
	{
		switch ( mProc )
		{
		case eProc.Nop:
			break;
		case eProc.FadeIn:
			FadeInUpdate();
			break;
		case eProc.FadeInHalt:
				// A finished fade-in goes back to idle on the next frame.
				mProc = eProc.Nop;
			break;
		case eProc.FadeOut:
			FadeOutUpdate();
			break;
		case eProc.FadeOutHalt:
			break;
		}
	}

	//==================================================
	/** フェードイン
	*/
	//==================================================
	private void FadeInUpdate()
	{
		// Progress is mTime / mTimeMax, capped at 1. With a deltaTime of 0.05, progress is 0.5
		// after two frames, and after four frames it reaches 1 and the state becomes FadeInHalt.
		mTime += Time.deltaTime;
		
		if ( mTime >= mTimeMax )
		{
			mTime = mTimeMax;
			mProc = eProc.FadeInHalt;
		}
				
		for ( int i = 0; i < uiWidgets.Length; ++i )
		{
			Color		fadeColor;
			fadeColor = GetFadeColor( srcColors[ i ]);
			// Fade-in blends from the fade color back to the source color.
			uiWidgets[ i ].color = Color.Lerp( fadeColor, srcColors[ i ], mTime / mTimeMax );
		}
	}
		
	//==================================================
	/** フェードアウト
	*/
	//==================================================
	private void FadeOutUpdate()
	{
		mTime += Time.deltaTime;
		
		if ( mTime >= mTimeMax )
		{
			// Widgets are disabled only when the fade-out ends. The loop below still writes the
			// final fade color to them.
			for ( int i = 0; i < uiWidgets.Length; ++i )
			uiWidgets[ i ].enabled=false;
			mTime = mTimeMax;
			mProc = eProc.FadeOutHalt;
		}

		for ( int i = 0; i < uiWidgets.Length; ++i )
		{
			Color		fadeColor;
			fadeColor = GetFadeColor( srcColors[ i ]);
			uiWidgets[ i ].color = Color.Lerp( srcColors[ i ], fadeColor, mTime / mTimeMax );
		}
	}

	//==================================================
	/** フェード用の色を取得
	*/
	//==================================================
	private Color GetFadeColor(Color color)
	{
		// Alpha mode keeps the source RGB and sets alpha to 0. White and Black replace the whole
		// color, alpha included, so those modes blend toward an opaque color rather than toward
		// transparent.
		Color	col = color;

		switch ( type )
		{
		case eType.Alpha:
			col.a = 0.0f;
			break;
		case eType.White:
			col = Color.white;
			break;
		case eType.Black:
			col = Color.black;
			break;
		}
		return col;
	}

	//==================================================
	/** 初期カラーにもどす
	*/
	//==================================================
	public void Reset()
	{
		// Stops any fade and restores the captured colors. It does not re-enable widgets disabled
		// by a finished fade-out, and it does nothing if no fade has started.
		mProc = eProc.Nop;
		if ( srcColors != null )
		{
			for ( int i = 0; i < uiWidgets.Length; ++i )
			{
				uiWidgets[ i ].color = srcColors[ i ];
			}
		}
	}

	//==================================================
	/** 強制解放
	*/
	//==================================================
	public void Clear()
	{
		// After this, the next fade start collects the widgets again from the children.
		uiWidgets = null;
		srcColors = null;
	}
}
