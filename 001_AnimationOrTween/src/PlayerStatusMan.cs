/*
 * Handles the player status panel, which opens in the REVOLVER state and closes in any other.
 * MenuAction is taken from the same object. Colliders stay off while the open or close animation
 * runs and come back on only after opening finishes. Tapping plays a sound and moves to the avatar
 * edit sequence.
 */
using UnityEngine;

public class PlayerStatusMan : MonoBehaviour
{	
	private MenuAction				mMenuAction		= null;
    
	private bool					mOpen			= false;
	
	private AudioSE					mAudioSE;
	
	//----------------------------------------------------
	void Awake()
	{	
		mMenuAction	= transform.GetComponent< MenuAction >();
		// Falls back to a scene-wide search; a null result only silences the tap sound.
		mAudioSE	= FindObjectOfType( typeof(AudioSE) ) as AudioSE;
	}
	
	//----
	// Use this for initialization
	void Start()
	{		
	}
	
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
		// Activation goes through SetActivePlayerStatus rather than the SetActive call used by the
		// close path.
		MenuTools.SetActivePlayerStatus( transform );
		MenuTools.SetColliderEnable( transform, false, true, true );
		
		if( mMenuAction != null )
		{
			mMenuAction.Open( MesOpenFinish );
		}
		else
		{
			MesOpenFinish();
		}
	}
	void MesOpenFinish()
	{
		MenuTools.SetColliderEnable( transform, true, true, true );
	}
	
	//----------------------------------------------------
	void Close()
	{
		if( !mOpen )
		{
			return;
		}
		
		mOpen = false;

		MenuTools.SetColliderEnable( transform, false, true, true );
		
		if( mMenuAction != null )
		{
			mMenuAction.Close( MesCloseFinish );
		}
		else
		{
			MesCloseFinish();
		}
	}
	void MesCloseFinish()
	{
		MenuTools.SetActive( transform, false, true, false );
	}
	
	/// <summary>
	/// No unlock or open-state check, so a tap always starts the avatar edit load whenever the
	/// colliders are on.
	/// </summary>
	void OnClick()
	{		
		if( mAudioSE != null )
		{
			mAudioSE.Play( 37 );	// シャキン
		}
		
		SeqList.AvatarEdit.EntryLoading( true );
	}
}
