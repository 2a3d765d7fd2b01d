/*
 * Shows whether the league is in battle, with a sprite, a status text and a timer. Start turns on
 * automatic chain updates in DB_MafiaLeague. Update then redraws the status only when the open
 * state changes but updates the timer every frame. Every menu state message closes the panel.
 * Opening happens only in Update, once the state is REVOLVER and the league's download timer has
 * finished, and Open also requires menu slot 3 to be unlocked or the debug flag.
 */
using UnityEngine;

public class GangLeague : MonoBehaviour
{
	public MenuAction				menuAction		= null;
	public UISlicedSprite			slicedSpriteMark= null;
	public UILabel					labelText		= null;
	public UILabel					labelTime		= null;

	private DB_MafiaLeague 			mDB_MafiaLeague;
	
	private bool					mOpen			= false;
	/// <summary>
	/// Cached league open flag; it is compared with IsLeagueOpen each frame so the sprite and
	/// status text change only on a switch.
	/// </summary>
	private bool					mLeageOpen		= false;
	private AudioSE					mAudioSE;
	
	private MenuState		mMenuState	= null;
	
	//----
	//----------------------------------------------------
	void Awake()
	{
		mAudioSE = MenuTools.FindObject< AudioSE >();
		
		mMenuState = MenuTools.FindObject< MenuState >();
	}
	//----------------------------------------------------
	void Start()
	{
		mDB_MafiaLeague	= MenuTools.FindObject< DB_MafiaLeague >();
		if( mDB_MafiaLeague != null )
		{
			mDB_MafiaLeague.m_AutoUpdateChain	= true;
			mLeageOpen		= mDB_MafiaLeague.IsLeagueOpen();
			SetGangLeague();
			SetTime();
		}
	}
	//----------------------------------------------------
	void Update()
	{
		if( mDB_MafiaLeague != null )
		{
			if( mLeageOpen != mDB_MafiaLeague.IsLeagueOpen() )
			{
				mLeageOpen = mDB_MafiaLeague.IsLeagueOpen();
				SetGangLeague();
			}
			
			SetTime();
		}
		
		// 開くまで
		if( !mOpen && mMenuState != null )
		{
			// Opening waits for the league data download, so this panel can appear later than
			// panels that open straight from MesChangeMenuState.
			if( mMenuState.state == MenuState.State.REVOLVER && mDB_MafiaLeague != null && mDB_MafiaLeague.IsFinishDownloadTimer() )
			{
				Open();
			}
		}
	}

	//----------------------------------------------------
	void MesChangeMenuState( MenuState.State state )
	{
		switch( state )
		{
		case MenuState.State.REVOLVER:			
			Close();
			break;
			
		default:
			Close();
			break;
		}
	}
	//----------------------------------------------------
	void Open()
	{
		// When slot 3 is locked, Open returns at once, and Update keeps calling it every frame
		// while the state is REVOLVER.
		if( ! ( GameResData.MenuBtnUnlock[3] || Define.debug_menuAllOpen ) )
		{
			return;
		}
		
		if( mOpen )
		{
			return;
		}
		
		mOpen = true;		
		MenuTools.SetActive( transform, true, true, false );
		
		if( menuAction != null )
		{
			menuAction.Open( OpenFinish );
		}
		else
		{
			OpenFinish();
		}
	}
	void OpenFinish()
	{
	}
	//----------------------------------------------------
	void Close()
	{
		if( !mOpen )
		{
			return;
		}
		
		mOpen = false;
		
		if( menuAction != null )
		{
			menuAction.Close( CloseFinish );
		}
		else
		{
			CloseFinish();
		}
	}
	void CloseFinish()
	{
		MenuTools.SetActive( transform, false, true, false );
	}
	
	//----------------------------------------------------	
	void SetGangLeague()
	{
		slicedSpriteMark.spriteName		= mLeageOpen ? "MafiaLeague_MarkOpen" : "MafiaLeague_MarkClose";
		// Language 0 sets the text directly; other languages scale it to fit, with 6f as the
		// limit.
		if( Define.language == 0 )
		{
			labelText.text				= mLeageOpen ? Localize.GetString("AHMInBattle") : Localize.GetString("AHMUntilBattle");
		}
		else
		{
			NGUICommon.SetStringWithScaleAuto( labelText, mLeageOpen ? Localize.GetString("AHMInBattle") : Localize.GetString("AHMUntilBattle"), 6f );	
		}
	}
	
	void SetTime()
	{
		// During battle the timer counts to league close; otherwise it counts down to the next
		// opening.
		labelTime.text		= mLeageOpen ? mDB_MafiaLeague.GetLeagueCloseTimeString() : mDB_MafiaLeague.GetRemainingTimeString();
	}
	
	//----------------------------------------------------
	void OnClick()
	{		
		if( GameResData.MenuBtnUnlock[3] || Define.debug_menuAllOpen )
		{												
			// SE
			if( mAudioSE != null )
			{
				mAudioSE.Play( 0 );
			}			
			
			// 演出後遷移
			SeqList.MafiaLeague.EntryLoading( true );
		}
		else{			
			if( mAudioSE != null )
			{
				mAudioSE.Play( 1 );	// 開封不能のとき用のSE
			}
		}
	}
}
