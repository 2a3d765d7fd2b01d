/*
 * Holds a panel whose only visible change is its colliders: they turn on after the open animation
 * finishes and off as soon as closing begins. REVOLVER opens it and every other menu state closes
 * it. mOpen makes repeated opens or closes do nothing, and without a MenuAction the finish step
 * runs at once.
 */
using UnityEngine;

public class BPMan : MonoBehaviour
{
	public MenuAction	menuAction	= null;
	
	private bool		mOpen		= false;
	
	//----------------------------------------------------
	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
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

		// Colliders go off before the close animation so the panel cannot be tapped while it
		// leaves.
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
	}
}
