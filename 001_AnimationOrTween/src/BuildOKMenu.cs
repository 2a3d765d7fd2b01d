/*
 * Drives the menu of up to four buttons shown while placing or selecting a plant on the map.
 * SetStat records which button type each slot holds, counts the slots that are not NONE, shows
 * them and lays them out in a row. It also sets the OK button's colour from MapDef.setPlantOKFlag.
 * GetSelectBtn hit-tests a touch against the visible buttons. The Push handlers act through
 * MapPlant and shared MapDef flags: Cancel undoes a new build or a selection, Flip flips the
 * selected plant, and OK commits only when placement is allowed.
 */
using UnityEngine;

public class BuildOKMenu : MonoBehaviour
{
	public AudioSE					audioSE;
	public GameObject				gobjBuildOkMenu;		// 親オブジェクト
	public CommonButtonCopier		cmnBtnOK;				// レンガ警告に合わせて色を変える必要がある
	public MapPlant					mapPlant;
	public GameObject[]				gobjBtn = null;
	public UISprite[]				sprBtn = null;

	/// <summary>
	/// Count of slots that are not NONE; SetStat recomputes it, and it picks the start x in
	/// SetBtnLocalPos.
	/// </summary>
	private int		btnNum = (int)MapDef.SelectBtnType.MAX;
	private int[]	btnType = new int[ (int)MapDef.SelectBtnType.MAX ]{ 0, 0, 0, 0 };

	private void Start ()
	{

	}

	private void Update ()
	{

	}

	public void	SetStat( int btnN1, int btnN2, int btnN3, int btnN4 )
	{
		// ボタン種別を設定
		btnType[0] = btnN1;
		btnType[1] = btnN2;
		btnType[2] = btnN3;
		btnType[3] = btnN4;

		// Counts used slots, e.g. SetStat(a, NONE, b, c) gives 3.
		btnNum = 0;
		for( int ii = 0; ii < (int)MapDef.SelectBtnType.MAX; ++ii )
		{
			if( btnType[ii] != (int)MapDef.SelectBtnType.NONE )
			{
				++btnNum;
			}
		}

		SetDrawFlag( true );

		SetBtnLocalPos();

		if( MapDef.setPlantOKFlag == false )
		{
			cmnBtnOK.SetColor(true);
		}
		else {
			cmnBtnOK.SetColor(false);
		}
	}

	// ボタン位置設定
	private void	SetBtnLocalPos()
	{
		int	start_pos;

		// Buttons sit 110 apart and the start centres the row on x=0. Two buttons sit at -55 and
		// 55; three at -110, 0 and 110; four at -165, -55, 55 and 165. Any other count, including
		// 1, starts at -165.
		if( btnNum == 2 )
		{
			start_pos = -55;
		}
		else  if( btnNum == 3 )
		{
			start_pos = -110;
		}
		else
		{
			start_pos = -165;
		}
		int		pos = 0;
		for( int ii = 0; ii < (int)MapDef.SelectBtnType.MAX; ++ii )
		{
			if( btnType[ii] != (int)MapDef.SelectBtnType.NONE )
			{
				// pos counts only visible buttons, so a NONE slot leaves no gap in the row.
				gobjBtn[ii].transform.localPosition = new Vector3( start_pos + pos * 110, 0.0f, 0.0f );
				++pos;
			}
		}
	}

	// 表示フラグ変更
	public void	SetDrawFlag( bool flag )
	{
		// Every button is hidden first, so false hides them all and true shows exactly the slots
		// that are not NONE.
		for( int ii = 0; ii < (int)MapDef.SelectBtnType.MAX; ++ii )
		{
			gobjBtn[ii].SetActiveRecursively( false );
		}
		if( flag )
		{
			for( int ii = 0; ii < (int)MapDef.SelectBtnType.MAX; ++ii )
			{
				if( btnType[ii] != (int)MapDef.SelectBtnType.NONE )
				{
					gobjBtn[ii].SetActiveRecursively( true );
				}
			}
		}
	}

	// ボタンを暗くする
	public void	SetDarkFlag( int btnN, bool darkFlag )
	{
		Color	col;

		if( darkFlag )
		{
			// Darkened buttons use half-intensity grey; btnN is a slot index, not a position in
			// the visible row.
			col = new Color( 0.5f, 0.5f, 0.5f );
		}
		else
		{
			col = new Color( 1.0f, 1.0f, 1.0f );
		}
		sprBtn[btnN].color = col;
	}

	// メニュー位置変更
	public void	SetMenuBtnPos( Vector2 pos )
	{
		gobjBuildOkMenu.transform.localPosition = new Vector3( pos.x, pos.y, -560.0f);
	}

	// ボタンタップ判定
	public int	GetSelectBtn( Vector2 touchPos )
	{
		int	x, y;
		for( int ii = 0; ii < (int)MapDef.SelectBtnType.MAX; ++ii )
		{
			if( btnType[ii] == (int)MapDef.SelectBtnType.NONE )
			{
				continue;
			}
			// Each button is a 110-unit square (±55) around its world position truncated to int,
			// open on the low side. Adjacent buttons 110 apart therefore touch without
			// overlapping. The first matching slot in index order wins, and -1 means no hit.
			x = (int)gobjBtn[ii].transform.position.x;
			y = (int)gobjBtn[ii].transform.position.y;
			if( touchPos.x > x - 55 && touchPos.x <= x + 55 &&
				touchPos.y > y - 55 && touchPos.y <= y + 55 )
			{
				return( ii );
			}
		}
		return( -1 );
	}

	// キャンセルボタン押下時
	public void	PushCancelBtn()
	{
		Debug.Log( "PushCancelBtn" );

		// A plant still being placed is cancelled and move mode ends; an existing plant is
		// deselected and grid camera scrolling is turned back on.
		if( MapDef.buildNewPlantFlag )
		{
			// キャンセル処理
			mapPlant.CanselBuildPlant();
			SetDrawFlag( false );
			mapPlant.EndMoveMode();
		}
		else
		{
			// 選択解除
			mapPlant.UndoSelectPlant();
			mapPlant.SetGridCameraScroll( true );
			SetDrawFlag( false );
		}
		// Both branches then return to NORMAL mode and reopen the HUD menu.
		MapDef.buildOKMenuFlag = false;
		MapDef.gameMode = (int)MapDef.GameMode.NORMAL;
		MenuCommon.OpenHUDMenu();

		mapPlant.SetClipping();		// クリッピング設定

		// SE再生
		audioSE.Play((int)Buzz.SoundList.SEList.SE_CLICK_04);

		MapDef.menuWindowFlag = false;
		MapDef.assetTouchTimer = 5;
	}

	// 回転ボタン押下時
	public void	PushFlipButton()
	{
		Debug.Log( "PushFlipButton" );

		mapPlant.FlipSelectPlant();

		// SE再生
		audioSE.Play((int)Buzz.SoundList.SEList.SE_CLICK_12_02);

		MapDef.assetTouchTimer = 5;
	}

	// OKボタン押下時
	public void	PushOKBtn()
	{
		Debug.Log( "PushOKBtn" );

		// When placement is not allowed, OK only plays a click and leaves the menu open.
		if( MapDef.setPlantOKFlag == false )
		{
			// SE再生
			audioSE.Play((int)Buzz.SoundList.SEList.SE_CLICK_04);

			return;
		}

		// 自動でモードを切り換える
		PushOKBtn_SetReturnMode();

		mapPlant.DecideBuildPlant();
		SetDrawFlag( false );

		mapPlant.SetClipping();		// クリッピング設定

		// SE再生
		audioSE.Play((int)Buzz.SoundList.SEList.SE_CLICK_12_01);
	}

	// リターンモードを設定
	private void	PushOKBtn_SetReturnMode()
	{
		MapDef.gameMode = (int)MapDef.GameMode.NORMAL;

		// Only a new placement with road type W or N switches to MOVE_PLANT; every other case
		// stays NORMAL.
		if( MapDef.buildNewPlantFlag )
		{
			// 新規配置プラント配置
			if( MapDef.selectRoadType == (int)MapDef.RoadType.W || MapDef.selectRoadType == (int)MapDef.RoadType.N )
			{
				MapDef.gameMode = (int)MapDef.GameMode.MOVE_PLANT;
			}
		}
	}
}
