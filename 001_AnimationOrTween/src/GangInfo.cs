/*
 * Displays the player's gang name and rank on a panel that opens in the REVOLVER state and closes
 * in any other. Open picks the mafia or gang background, fills the labels, and enables taps only
 * after the open animation; Close disables taps first and deactivates the object when the
 * animation ends. A tap moves to the Mafia sequence if menu slot 2 is unlocked or the debug flag
 * is set. Otherwise it plays a refusal sound.
 */
using UnityEngine;

public class GangInfo : MonoBehaviour
{
	public MenuAction			menuAction		= null;
	public UILabel				labelGangName	= null;	///< Gang名
	public UILabel				labelRank		= null;	///< Rank
	public UIEventListener		evevtListenerButton	= null;	//タップ判定
	public UISlicedSprite		sprPanel		= null;
	
	private bool				mOpen			= false;
	private AudioSE				mAudioSE;
	//----------------------------------------------------
	// Use this for initialization
	void Start()
	{
		mAudioSE = MenuTools.FindObject< AudioSE >();
		// The button listener is set in Start, so taps before Start are not handled here.
		evevtListenerButton.onClick		= ( ( GameObject go )=>{ OnClickButton(); } );
	}
	//----------------------------------------------------
	// Update is called once per frame
	void Update()
	{				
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
		if( mOpen )
		{
			return;
		}
		
		mOpen = true;
		
		MenuTools.SetActive( transform, true, true, false );		
				
		// The background is chosen again on each open, so a change in mafia status shows the next
		// time the panel opens.
		if( GameResData.mafiaData.isMafia )
		{
			sprPanel.spriteName		= "Main_Mafia";
		}
		else
		{
			sprPanel.spriteName		= "Main_Gang";
		}
		
		SetInfo();		
				
		if( menuAction != null )
		{
			menuAction.Open( OpenFinish );
		}
		else
		{
			OpenFinish();
		}
	}
	//----------------------------------------------------
	void OpenFinish()
	{
		MenuTools.SetColliderEnable( transform, true );
	}
	
	//----------------------------------------------------
	void Close()
	{
		if( !mOpen )
		{
			return;
		}
		
		mOpen = false;

		MenuTools.SetColliderEnable( transform, false );
		
		if( menuAction != null )
		{
			menuAction.Close( CloseFinish );
		}
		else
		{
			CloseFinish();
		}
	}
	//----------------------------------------------------
	void CloseFinish()
	{
		MenuTools.SetActive( transform, false, true, false );
	}
	
	//----------------------------------------------------
	public void SetInfo()
	{
		if( GameResData.mafiaData.mafiaRank > 0 )
		{
			// A null name shows the literal text "null" rather than failing.
			labelGangName.text	= ( GameResData.mafiaData.mafiaName != null ) ? GameResData.mafiaData.mafiaName : "null";
			labelRank.text		= "Rank " + GameResData.mafiaData.mafiaRank.ToString();
		}
		else
		{ // 未所属(所属無し)
			labelGangName.text	= Localize.GetString("AHMGangInfoNotBelong");
			labelRank.text		= string.Empty;
		}
	}
		
	//----------------------------------------------------
	void OnClickButton()
	{
		// Index 2 of MenuBtnUnlock gates this button; the debug flag bypasses the check.
		if( GameResData.MenuBtnUnlock[ 2 ] || Define.debug_menuAllOpen )
		{												
			// SE
			if( mAudioSE != null )
			{
				mAudioSE.Play( 37 );	// シャキン
			}
			
			// 演出後遷移
			MenuTools.SetColliderEnable( transform, false );
			SeqList.Mafia.EntryLoading( true );
		}
		else{			
			if( mAudioSE != null )
			{
				mAudioSE.Play( 1 );	// 開封不能のとき用のSE
			}
		}
	}	
}
