/*
 * Tracks which weapons and armor pieces the avatar owns, and answers static lookups about items by
 * id. Ownership lives in two int arrays indexed by item id, where any positive entry means owned,
 * and InitData must run before the counting and ownership queries. The static helpers read
 * DB_AvatarWeaponData.tbl and DB_AvatarArmorData.tbl; when that access throws, most of them fall
 * back to built-in tables or formulas. Type 3 selects armor throughout and every other type is
 * treated as a weapon. Armor queries are filtered against the player's gender from GameResData.
 */
using UnityEngine;

public class ItemDataForAvater : ScriptableObject {

	/// <summary>
	/// Weapon ownership by weapon id; getHaveItemNum scans the first ALL_WEAPON_NUM entries.
	/// </summary>
	public	int[]	weapon_r_have;
	/// <summary>
	/// Armor ownership by armor id, despite the weapon prefix; it is read whenever type is 3.
	/// </summary>
	public	int[]	weapon_a_have;

	private struct WeaponState {
		private	int	id;
		private	int	userhave;
		private	int	locked;
	}
	/// <summary>
	/// Used as the allocation length in InitData and as the weapon count scanned by getHaveItemNum;
	/// ItemsPanelSet also uses it as a fallback list length.
	/// </summary>
	public	static	int ALL_WEAPON_NUM = 66;
	public	static	int ALL_ARMOR_NUM = 72;

	/// <summary>
	/// Allocates a table only when it is null, then zeroes every entry, so an existing array keeps
	/// its length but loses all ownership.
	/// </summary>
	public void InitData()
	{
		if( null == weapon_r_have ){
			weapon_r_have = new int[ALL_WEAPON_NUM];
		}
		if( null == weapon_a_have ){
			weapon_a_have = new int[ALL_ARMOR_NUM];
		}
		for( int i = 0; i < weapon_r_have.Length; i++ ){
			weapon_r_have[i] = 0;
		}
		for( int i = 0; i < weapon_a_have.Length; i++ ){
			weapon_a_have[i] = 0;
		}
	}

	public int getHaveWeapon_R( int index ){
		return index;
	}

	/// <summary>
	/// Clamps a negative index to 0; a non-negative index comes back unchanged.
	/// </summary>
	public int getHaveWeapon_A( int index ){
		if( 0 > index ){
			return 0;
		}
		return index;
	}

	public bool isHaveWeapon_R( int index ){
		return ( 0 < weapon_r_have[ index ] );
	}

	public bool isHaveWeapon_A( int index ){
		if( 0 > index ){
			return false;
		}
		return ( 0 < weapon_a_have[ index ] );
	}

	/// <summary>
	/// Routes type 3 to the armor table and any other type to the weapon table.
	/// </summary>
	public bool isHaveWeaponArmor( int type, int index )
	{
		if( type == 3 ){
			return isHaveWeapon_A( index );
		}
		return isHaveWeapon_R( index );
	}

	/// <summary>
	/// Counts owned items for type 0 (weapons) or 3 (armor). Any other type leaves ALL_NUM at 0 and
	/// returns 0, and armor only counts when it matches the player's gender.
	/// </summary>
	public	int getHaveItemNum( int type )
	{
		int ALL_NUM = 0;
		int num = 0;
		int[] table = weapon_r_have;

		switch( type ){
		case 0:
			ALL_NUM = ALL_WEAPON_NUM;
			table = weapon_r_have;
			break;
		case 3:
			ALL_NUM = ALL_ARMOR_NUM;
			table = weapon_a_have;
			break;
		default:
			break;
		}
		if( type == 3 ){
			for( int i = 0; i < ALL_NUM; i++ ){
				if( table[ i ] > 0 ){
					if( isEqualArmorAvatarGender( i ) ){
						num++;
					}
				}
			}
		}else{
			for( int i = 0; i < ALL_NUM; i++ ){
				if( table[ i ] > 0  ){
					num++;
				}
			}			
		}
		return num;
	}

	/// <summary>
	/// Splits an id into a model number, a number within its weapon group, and a rarity from 0 to
	/// 2. Armor packs three rarities per model, so id 7 gives itemId 2 and rarity 1. Weapons look
	/// both values up in the two tables, and itemIdinType subtracts 18 or 9 so numbering restarts
	/// per group; for example, a model number of 20 becomes 2.
	/// </summary>
	private static void idToItemidRarity( int type, int id, out int itemId, out int itemIdinType, out int rarity )
	{
		int[]	item_num		= { 0, 0, 0, 1,1,1, 2,2,2, 3,3,3, 4,4,4, 5,5,5, 6,6,6, 7, 8 ,9,9,9, 10,10,10,  11,11,11, 12,12,12, 13,13,13, 
							 14,14,14, 15,15,15, 16, 17, 18,18,18, 19,19,19, 20,20,20, 21,21,21, 22,22,22, 23,23,23, 24, 25 };
		int[]	item_rare		= { 0, 1, 2, 0,1,2, 0,1,2, 0,1,2, 0,1,2, 0,1,2, 0,1,2, 0, 0 ,0,1,2, 0,1,2,  0,1,2, 0,1,2, 0,1,2, 0,1,2, 
							 0,1,2, 0,1,2, 0, 0, 0,1,2, 0,1,2, 0,1,2, 0,1,2, 0,1,2, 0,1,2, 0 ,0};
		if( type == 3 ){
			itemId = ( id / 3 );
			itemIdinType = ( id / 3 );
			rarity = ( id % 3 );
		}else{
			itemId = item_num[ id ];
			itemIdinType = item_num[ id ];
			if( itemIdinType >= 18 ){
				itemIdinType -= 18;
			}else if( itemIdinType >= 9){
				itemIdinType -= 9;
			}
			rarity = item_rare[ id ];		
		}
		return ;
	}

	/// <summary>
	/// Prefers the database display name. If that lookup throws, it builds a label from the type
	/// word, a three-digit model number and one '+' per rarity step, so armor id 7 gives the armor
	/// word followed by "[002]+".
	/// </summary>
	public static	string getItemName( int type, int id )
	{
		string name;
		string[] typeName = { " 乱 ", " 射 ", " 砲 ", " 防具 ", };
		int itemId;
		int rarity;
		int itemIdinType;
		idToItemidRarity( type, id, out itemId, out itemIdinType, out rarity );
		if( type == 3 ){
			try{
				name = DB_AvatarArmorData.tbl[ id ].displayName;
			}catch( System.Exception ){
				name = typeName[3] + "[" + itemId.ToString("000") + "]";
				if( rarity == 1 ){
					name += "+";
				}else if( rarity == 2 ){
					name += "++";
				}			
			}
		}else{
			try{
				name = DB_AvatarWeaponData.tbl[ id ].displayName;
			}catch( System.Exception ){
				name = typeName[ getWeaponType( id ) ] + "[" + itemId.ToString("000") + "]";
				if( rarity == 1 ){
					name += "+";
				}else if( rarity == 2 ){
					name += "++";
				}			
			}
		}
		return name;		
	}

	/// <summary>
	/// When the database read throws, falls back to id ranges: ids 0–22 are type 0, 23–45 are type
	/// 1, and 46 and above are type 2.
	/// </summary>
	public static int getWeaponType( int id )
	{
		try{
			return DB_AvatarWeaponData.tbl[ id ].type;
		}catch( System.Exception ){
			if( id < 23 ){
				return 0;
			}else if( id < 46 ){
				return 1;
			}else{
				return 2;
			}
		}	
	}

	/// <summary>
	/// Uses the same mapping as the weapon model numbers in idToItemidRarity; an id outside its 66
	/// entries throws.
	/// </summary>
	public static	int	getWeaponModel( int weaponid )
	{
		int[]	tbl = { 0, 0, 0, 1,1,1, 2,2,2, 3,3,3, 4,4,4, 5,5,5, 6,6,6, 7, 8 ,9,9,9, 10,10,10,  11,11,11, 12,12,12, 13,13,13, 
							 14,14,14, 15,15,15, 16, 17, 18,18,18, 19,19,19, 20,20,20, 21,21,21, 22,22,22, 23,23,23, 24, 25 };
		return tbl[ weaponid ];
	}

	/// <summary>
	/// A negative id returns -1. In the fallback tables (72 armor entries, 66 weapon entries), only
	/// the first of each three carries a level and -1 marks the rest; ItemsPanelSet skips ids with
	/// a negative level. The weapon table's two-entry rows put group boundaries at 23 and 46,
	/// matching getWeaponType.
	/// </summary>
	public static int	getWeaponUnlockLevel( int type, int id )
	{
		if( 0 > id ){
			return -1;
		}

		if( type == 3 ){
			try{
				return DB_AvatarArmorData.tbl[ id ].unlockLevel;		
			}catch( System.Exception ){
				int[]	tbl = {
					 3,-1,-1,
					 3,-1,-1,
					 6,-1,-1,
					 6,-1,-1,
					 9,-1,-1,
					 9,-1,-1,
					12,-1,-1,
					12,-1,-1,
					15,-1,-1,
					15,-1,-1,
					18,-1,-1,
					18,-1,-1,
					21,-1,-1,
					21,-1,-1,
					24,-1,-1,
					24,-1,-1,
					27,-1,-1,
					27,-1,-1,
					30,-1,-1,
					30,-1,-1,
					33,-1,-1,
					33,-1,-1,
					36,-1,-1,
					36,-1,-1,
				};
				return tbl[ id ];
			}
		}
		try{
			return DB_AvatarWeaponData.tbl[ id ].unlockLevel;		
		}catch( System.Exception ){
			int[]	tbl = {
				0,-1,-1,
				3,-1,-1,
				6,-1,-1,
				9,-1,-1,
				12,-1,-1,
				15,-1,-1,
				18,-1,-1,
				-1,-1,
				3,-1,-1,
				6,-1,-1,
				9,-1,-1,
				12,-1,-1,
				15,-1,-1,
				18,-1,-1,
				21,-1,-1,
				-1,-1,
				3,-1,-1,
				6,-1,-1,
				9,-1,-1,
				12,-1,-1,
				15,-1,-1,
				18,-1,-1,
				-1,-1,
			};
			return tbl[ id ];
		}
	}

	/// <summary>
	/// The fallback armor price grows by 100 per id, so id 2 costs 1000 + 200 - 20 = 1180. The
	/// fallback weapon price is a flat 1000.
	/// </summary>
	public static	int	getWeaponPrice( int type, int id )
	{
		if( type == 3 ){
			try{
				return DB_AvatarArmorData.tbl[ id ].buyingCosts1;		
			}catch( System.Exception ){
				return 1000 + id * 100 - 20;
			}
		}
		try{
			return DB_AvatarWeaponData.tbl[ id ].buyingCosts1;		
		}catch( System.Exception ){
			return 1000;
		}
	}

	public	static	int	getArmorModel( int armorid )
	{
		return getArmorModel( armorid, GetGameResDataGender() );
	}

	/// <summary>
	/// Returns -1 for a negative id or when the armor's gender differs from the one given.
	/// Otherwise six ids share one model, so id 13 maps to model 2.
	/// </summary>
	public	static	int	getArmorModel( int armorid, eAvaterGender gender )
	{
		if( 0 > armorid ){
			return -1;
		}
		if( GetArmorGender( armorid ) != gender ){
			return -1;
		}
		return ( armorid / 6 );
	}

	/// <summary>
	/// This has no fallback: any exception from the database read reaches the caller.
	/// </summary>
	public static int getItemBaseAtk( int id )
	{
		return DB_AvatarWeaponData.tbl[ id ].baseATK ;
	}

	public static int getItemBaseDef( int id )
	{
		return DB_AvatarArmorData.tbl[ id ].baseDEF;
	}

	/// <summary>
	/// Fills t, k and b as (0, baseATK, 0) for weapons or (0, 0, baseDEF) for armor; a negative id
	/// or a failed read yields zeros.
	/// </summary>
	public static	void getItemParam( int id, int type, ref int t, ref int k, ref int b )
	{
		if( 0 > id ){
			t = 0;
			k = 0;
			b = 0;
		}else if( type == 3 ){
			t = 0;
			k = 0;
			try{
				b = DB_AvatarArmorData.tbl[ id ].baseDEF;
			}catch( System.Exception ){
				b = 0;
			}
		}else{
			t = 0;
			try{
				k = DB_AvatarWeaponData.tbl[ id ].baseATK ;
			}catch( System.Exception ){
				k = 0;
			}
			b = 0;
		}
		return ;
	}

	public static eAvaterGender		GetGameResDataGender()
	{
		// genderId 0 maps to 0 and every other value to 1.
		return (eAvaterGender)(((int)GameResData.avaterData.genderId==0) ? 0 : 1 );
	}

	/// <summary>
	/// The fallback alternates gender every three ids: ids 0–2 give 0, 3–5 give 1, 6–8 give 0, and
	/// so on.
	/// </summary>
	public static eAvaterGender		GetArmorGender( int id )
	{
		try{
			return DB_AvatarArmorData.tbl[ id ].gender;
		}catch( System.Exception ){
			return (eAvaterGender)((((id / 3)&1)==0) ? 0 : 1 );
		}
	}

	public static bool	isEqualArmorAvatarGender( int id )
	{
		return ( GetArmorGender( id ) == GetGameResDataGender() );
	}

	/// <summary>
	/// type must be 0–3; any other value throws.
	/// </summary>
	public		static string	GetAttrbuteIconSpriteName( int type )
	{
		string[] tbl = { "Unit_IconAttributeR", "Unit_IconAttributeS", "Unit_IconAttributeH", "Unit_IconDefensePower" };
		return tbl[ type ];
	}

	/// <summary>
	/// Builds a sprite name ending in a three-digit number and a rarity forced to "00". For armor
	/// the mf argument is recomputed from the id, so id 9 gives model 1 and gender index 1, which
	/// yields "A_WearF002_00". Weapons use the per-group number, so itemIdinType 2 ends in
	/// "003_00".
	/// </summary>
	public		static string	GetItemImageSpriteName( int type, int id, int mf )
	{
		int itemId;
		int rarity;
		int itemIdinType;
		idToItemidRarity( type, id, out itemId, out itemIdinType, out rarity );
		rarity = 0;

		string	spStr;
		if( type == 3 ){
			string[] tbl = { "A_WearM", "A_WearF" };
			itemId = id / 6;
			mf = ( id / 3 ) % 2;
			rarity = 0;
			spStr = tbl[ mf ] + ( itemId + 1 ).ToString( "D3") + "_" + rarity.ToString( "D2" );

		}else{
			int typ = getWeaponType( id );
			string[] tbl = {"A_WeaponA", "A_WeaponB", "A_WeaponC"};
			spStr = tbl[ typ ] + ( itemIdinType + 1 ).ToString( "D3") + "_" + rarity.ToString( "D2" );
		}
		return spStr;
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
