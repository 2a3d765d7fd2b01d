/*
 * Sets up the HUD menu root. Awake caches the MenuState on this object, initializes MenuCommon,
 * loads the menu localization file and adds the build, help and level-up children for each prefab
 * that is assigned. OnDestroy calls MenuCommon.End to match the Init call. Its menu state handler
 * takes no action for any state.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{	
	public GameObject			prefabBuildMan		= null;
	public GameObject			prefabHelpMan		= null;
	public GameObject			prefabLevelUpMan	= null;

	private MenuState			mMenuState;
	
	//----------------------------------------------------
	void Awake()
	{			
		mMenuState				= gameObject.GetComponent< MenuState >();
		
		// Init runs before the children are added, so their own Awake methods can use it.
		MenuCommon.Init();
		
		// The text table is loaded here so the Localize.GetString calls in the menu panels can
		// find their keys.
		Localize.LoadFile( "LocalizeText_AssetHUDMenu" );	

    	if( prefabBuildMan != null )
		{
			MenuTools.AddChild( this.gameObject, prefabBuildMan, "BuildMan" );
		}
		if( prefabHelpMan != null )
		{
			MenuTools.AddChild( this.gameObject, prefabHelpMan, "HelpMan" );
		}
		if( prefabLevelUpMan != null )
		{
			MenuTools.AddChild( this.gameObject, prefabLevelUpMan, "LevelUpMan" );
		}
		
	}
	//----------------------------------------------------
	void Start()
	{
	}
	//----------------------------------------------------
	void OnDestroy()
	{
		MenuCommon.End();
	}
	//----------------------------------------------------
	void Update()
	{		
    }
	//----------------------------------------------------
	void MesChangeMenuState( MenuState.State state )
	{
		switch( state )
		{
		}
	}
}
