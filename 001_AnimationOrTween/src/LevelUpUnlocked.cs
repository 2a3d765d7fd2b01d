/*
 * Fills one row of the level-up unlock list. Each Open overload takes a row index and one kind of
 * table entry (asset, unit, avatar weapon or avatar armor). It places the row, sets its icon and
 * writes a localized line with the name in a colour tag. Icons come from the atlas on a prefab,
 * and units use an instantiated unit prefab instead of the Icon child. Child objects found by name
 * are skipped when missing.
 */
using UnityEngine;

public class LevelUpUnlocked : MonoBehaviour
{
	public GameObject	prefabGUI_Icon_Asset = null;
	public GameObject	prefabGUI_Icon_Unit = null;
	public GameObject	prefabGUI_Icon_AvatarWeapon_1 = null;
	public GameObject	prefabGUI_Icon_AvatarWear_1 = null;
	public GameObject	prefabUnit_S0 = null;
		
	// Use this for initialization
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	//----------------------------------------------------
	public void Open( int idx,  DB_AssetDataTbl data )
	{
		SetPos( idx );
		
		// icon
		Transform	riconUp	= transform.FindChild( "Icon" );
		if( riconUp != null )
		{
			UISlicedSprite prefab2D		= riconUp.GetComponent< UISlicedSprite >();
			// GetComponent is called on the prefab before any null check, so prefabGUI_Icon_Asset
			// must be assigned.
			UIAtlas prefabAtlas			= prefabGUI_Icon_Asset.GetComponent< UIAtlas >();
			if( prefab2D != null && prefabAtlas != null )
			{
				prefab2D.atlas = prefabAtlas;
				prefab2D.spriteName = data.menuFileName;
			}
		}
		
		// label
		Transform	rtextUp	= transform.FindChild( "Text" );
		if( rtextUp != null )
		{
			UILabel	label = rtextUp.GetComponent< UILabel >();
			if( label != null )
			{							
				// The format receives an opening colour tag, the name and "[-]", which ends the
				// colour in NGUI markup.
				label.text = string.Format( Localize.GetString("MapLvup_AddNewAsset"), "[ff1e00]", data.displayName, "[-]" );
			}				
		}
	}				
	
	//----------------------------------------------------
	public void Open( int idx,  DB_UnitDataTbl data )
	{
		SetPos( idx );	
		
		// icon
		Transform	riconUp	= transform.FindChild( "Icon" );
		if( riconUp != null )
		{
			// The plain icon is hidden because the unit prefab added below takes its place.
			riconUp.gameObject.active = false;
		}
		
		if( prefabUnit_S0 != null )
		{
			GameObject unitIconNow	= MenuTools.AddChild( this.gameObject, prefabUnit_S0, "UnitIcon" );
			if( unitIconNow != null )
			{									
				// The unit icon is placed at a fixed offset left of the row text.
				unitIconNow.transform.localPosition	= new Vector3( -220, -8, -1 );
				
				// prefab
      			UISlicedSprite sprImage	= MenuTools.FindComponent< UISlicedSprite >( transform, "UnitIcon/SlicedSprite (U_Fighter00)" );
				if( sprImage != null )
				{
					sprImage.spriteName = data.fileName;
				}
				
				UISlicedSprite sprWeapon	= MenuTools.FindComponent< UISlicedSprite >( transform, "UnitIcon/SlicedSprite (Unit_AttributeRNormal)" );
				if( sprWeapon != null )
				{
					sprWeapon.spriteName		= MenuTools.GetUnitWeaponTypeName( data );
				}
			}			
		}
		
		// label
		Transform	rtextUp	= transform.FindChild( "Text" );
		if( rtextUp != null )
		{
			// The unit's base product ID is converted to an asset ID to name the building that
			// unlocks it; the table index is not range-checked here.
			int idAsset			= MenuTools.ConvProductBaseID2AssetID( data );
			string assetName	= DB_AssetData.tbl[ idAsset ].displayName;
			
			UILabel	label = rtextUp.GetComponent< UILabel >();
			if( label != null )
			{							
				// Two coloured spans: the asset name in the first colour and the unit name in the
				// second.
				label.text = string.Format( Localize.GetString("MapLvup_AddNewUnit"), "[0087ff]", assetName, "[-]", "[ff1e00]", data.displayName, "[-]" );
			}				
		}
	}				

	//----------------------------------------------------
	public void Open( int idx,  DB_AvatarWeaponDataTbl data )
	{
		SetPos( idx );
		
		// icon
		Transform	riconUp	= transform.FindChild( "Icon" );
		if( riconUp != null )
		{
			// Avatar icons are scaled to 100 by 100 here, while asset icons keep the scale set in
			// the scene.
			riconUp.localScale	= new Vector3( 100, 100, 1 ); 
			
			UISlicedSprite prefab2D		= riconUp.GetComponent< UISlicedSprite >();
			UIAtlas prefabAtlas			= prefabGUI_Icon_AvatarWeapon_1.GetComponent< UIAtlas >();
			if( prefab2D != null && prefabAtlas != null )
			{
				prefab2D.atlas = prefabAtlas;
				prefab2D.spriteName = data.menuFileName;
			}
		}
		
		// label
		Transform	rtextUp	= transform.FindChild( "Text" );
		if( rtextUp != null )
		{
			UILabel	label = rtextUp.GetComponent< UILabel >();
			if( label != null )
			{							
				label.text = string.Format( Localize.GetString("MapLvup_AddNewEquip"), "[ff1e00]", data.displayName, "[-]" );
			}				
		}
	}

	//----------------------------------------------------
	public void Open( int idx,  DB_AvatarArmorDataTbl data )
	{
		SetPos( idx );
		
		// icon
		Transform	riconUp	= transform.FindChild( "Icon" );
		if( riconUp != null )
		{
			riconUp.localScale	= new Vector3( 100, 100, 1 ); 
			
			UISlicedSprite prefab2D		= riconUp.GetComponent< UISlicedSprite >();
			UIAtlas prefabAtlas			= prefabGUI_Icon_AvatarWear_1.GetComponent< UIAtlas >();
			if( prefab2D != null && prefabAtlas != null )
			{
				prefab2D.atlas = prefabAtlas;
				prefab2D.spriteName = data.menuFileName;
			}
		}
		
		// label
		Transform	rtextUp	= transform.FindChild( "Text" );
		if( rtextUp != null )
		{
			UILabel	label = rtextUp.GetComponent< UILabel >();
			if( label != null )
			{							
				label.text = string.Format( Localize.GetString("MapLvup_AddNewEquip"), "[ff1e00]", data.displayName, "[-]" );
			}				
		}
	}
	
	//----------------------------------------------------
	void SetPos( int idx )
	{
		// Rows stack downward 137 units apart: index 0 sits at y 0, index 2 at y -274.
		transform.localPosition = new Vector3( 0, -137f*idx, 0 );
	}
}
