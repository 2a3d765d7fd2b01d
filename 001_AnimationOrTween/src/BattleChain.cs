/*
 * Shows the battle chain count and its remaining time. Update polls MenuState until the panel
 * opens, because Open refuses while the league data is missing or the chain count is negative and
 * must be tried again later. Once open, it redraws a label only when the count or the time string
 * from DB_MafiaLeague differs from the cached value.
 */
using UnityEngine;

public class BattleChain : MonoBehaviour
{
	public MenuAction	menuAction	= null;
	public UILabel		labelNum	= null;
	public UILabel		labelTime	= null;

	private DB_MafiaLeague 	mDB_MafiaLeague;	
	private bool			mOpen		= false;
	private MenuState		mMenuState	= null;
	
	/// <summary>
	/// Starts at -1 so the first comparison in Update never matches a real chain count.
	/// </summary>
	private int				mNum		= -1;
	private string			mTime 		= string.Empty;
	
	//----
	//----------------------------------------------------
	// Use this for initialization
	void Start()
	{
		mMenuState = MenuTools.FindObject< MenuState >();	
		mDB_MafiaLeague	= MenuTools.FindObject< DB_MafiaLeague >();	
	}
	//----------------------------------------------------
	void OnDestroy()
	{
		CancelInvoke();
	}
	//----------------------------------------------------
	void Update()
	{
		// 開くまで
		if( !mOpen && mMenuState != null )
		{
			switch( mMenuState.state )
			{
			case MenuState.State.REVOLVER:
				Open();
				break;
			}
		}
		
		// ビジュアル更新
		if( mOpen )
		{
			// The data object is not null-checked here, because mOpen only becomes true after Open
			// has checked it.
			if( mNum != mDB_MafiaLeague.m_ChainNum )
			{
				mNum	= mDB_MafiaLeague.m_ChainNum;
				SetNum();
			}
			if( mTime != mDB_MafiaLeague.GetBattleChainTimeString() )
			{
				mTime	= mDB_MafiaLeague.GetBattleChainTimeString();
				SetTime();
			}
		}
	}
	
	//----------------------------------------------------
	void MesChangeMenuState( MenuState.State state )
	{
		switch( state )
		{
		case MenuState.State.REVOLVER:
			Open();
			break;
			
		default:
			Close();
			break;
		}
	}
	//----------------------------------------------------
	void Open()
	{
		if( mDB_MafiaLeague == null )
		{
			return;
		}
		
		// A negative chain count blocks opening. Zero is allowed and shows an empty count label.
		if( mDB_MafiaLeague.m_ChainNum < 0 )
		{
			return;
		}
		
		if( mOpen )
		{
			return;
		}
		
		mOpen = true;		
		MenuTools.SetActive( transform, true, true, false );
		
		SetNum();
		SetTime();
		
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

	void SetNum()
	{
		// A count of 3 shows "3 Chain"; a count of 0 shows nothing.
		labelNum.text		= ( mDB_MafiaLeague.m_ChainNum > 0 ) ? mDB_MafiaLeague.m_ChainNum.ToString() + " Chain" : string.Empty;
	}
	
	void SetTime()
	{
		string str		= Localize.GetString("AHMBattleChainTime") + " " + mDB_MafiaLeague.GetBattleChainTimeString();
		// The time text is scaled to fit the label, with 8f as the size limit passed in.
		NGUICommon.SetStringWithScaleAuto( labelTime, str, 8f );
	}
}
