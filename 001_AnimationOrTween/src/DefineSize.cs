/*
 * Keeps a fixed logical screen size of 960 by 640 and the edge coordinates of a stage centred on
 * the origin. SetOrientation recomputes the edges from the size. IsRotating compares the stored
 * orientation with the real screen's proportions. All state is static, so every caller shares one
 * set of values.
 */
using UnityEngine;

public class DefineSize : UnityEngine.MonoBehaviour {

	//============================================================
	// 変数
	//============================================================

	// サイズ
	public static float GAME_HEIGHT                 = 640f;							//ゲーム高さ
	public static float GAME_WIDTH                  = 960f;							//ゲーム幅

	// 画面方向
	private static ScreenOrientation m_orientation  = ScreenOrientation.LandscapeLeft;	//画面方向

	// ステージ座標
	public static float LEFT_X                      = 0 - GAME_WIDTH / 2;	//左端
	/// <summary>
	/// Static fields initialise in the order they are written, so the size is already set here: a
	/// width of 960 gives edges at -480 and 480, and a height of 640 gives 320 and -320.
	/// </summary>
	public static float RIGHT_X                     = 0 + GAME_WIDTH / 2;	//右端
	public static float TOP_Y                       = 0 + GAME_HEIGHT / 2;	//てっぺん
	public static float BOTTOM_Y                    = 0 - GAME_HEIGHT / 2;	//下端

	//============================================================
	// コンストラクタ
	//============================================================
	public DefineSize()
	{
		// Creating the component runs SetOrientation with the screen's current orientation.
		SetOrientation( Screen.orientation );
	}

	//============================================================
	// 画面方向
	//============================================================
	//======================================================
	//!
	//! スクリーンの向きを設定
	//!
	//! @param   orientation  画面方向
	//!
	//! @retrun  なし
	//!
	//======================================================
	public static void SetOrientation( ScreenOrientation orientation )
	{
		// The argument is not stored. The orientation always becomes AutoRotation, so the branch
		// below always runs and the size resets to 960 by 640.
		m_orientation = ScreenOrientation.AutoRotation;
		if ( m_orientation == ScreenOrientation.AutoRotation )
		{
			GAME_WIDTH           = 960f;
			GAME_HEIGHT          = 640f;
		}

		// The edges are recomputed here so they always match the size just set.
		LEFT_X    = 0 - GAME_WIDTH / 2;
		RIGHT_X   = 0 + GAME_WIDTH / 2;
		TOP_Y     = 0 + GAME_HEIGHT / 2;
		BOTTOM_Y  = 0 - GAME_HEIGHT / 2;
	}

	//======================================================
	//!
	//! スクリーンの向きを取得
	//!
	//! @param   なし
	//!
	//! @retrun  ScreenOrientation  画面方向
	//!
	//======================================================
	public static ScreenOrientation GetOrientation()
	{
		// Returns LandscapeLeft until SetOrientation first runs, and AutoRotation after that.
		return m_orientation;
	}

	//======================================================
	//!
	//! 画面回転中であるかどうかを返す
	//!
	//! @param   なし
	//!
	//! @retrun  bool  回転中かどうか
	//!
	//======================================================
	public static bool IsRotating()
	{
		// The result is true when the screen's proportions disagree with the stored orientation.
		// For any orientation other than Portrait, a 1136 by 640 screen gives false and a 640 by
		// 1136 screen gives true; a square screen gives false either way.
		bool bRet = true;
		if ( m_orientation == ScreenOrientation.Portrait )
		{
			// Portrait
			if ( Screen.width <= Screen.height ){ bRet = false; }
		}
		else
		{
			if ( Screen.width >= Screen.height ){ bRet = false; }
		}
		
		// 値を返す
		return bRet;
	}
}
