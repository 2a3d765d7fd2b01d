/*
 * Battle-wide constants and small lookups. It defines the battle and weapon type enums, compares
 * two weapon types, gives each type's sprite name and letter suffix, and maps rarity values to
 * labels.
 */
using UnityEngine;

public class BattleDef : ScriptableObject {
	public enum eBattleType
	{
		AreaExpand      = 0,
		Occupation      = 1,
		SurpriseAttack  = 2,
		MafiaLeague     = 3,
		Mission         = 4,
		Tutorial        = 5,
	}
	
	public enum eWeaponType
	{
		Ran,
		Sha,
		Baku,
		Null
	}
	public enum eWeaponCompatibility { DOUBLE = 1 }

	public const int GRID_NUM_MAX			= 8;
	public const float GRID_WIDTH			= 1.5f;
	public const int UNIT_NUM_MAX_IN_DECK	= 8;
	public const int UNIT_NUM_MAX_IN_FIELD	= 4;
	public const int CARD_NUM_MAX_IN_FIELD	= 5;
	public const int TURN_NUM_MAX			= 3;
	public const int SPECIAL_UNIT_NUM_MAX	= 4;

	public const int FORM_DECK_MAX			= 5;


	public const int PARAUP_JANKEN_WIN = 50;
	public const int PARAUP_WIND		= 50;
	public const int PARAUP_WIND_DOUBLE = 100;
	public const int PARAUP_AVATAR_YELL = 50;

	public const int PARAUP_COMPATIBILITY = 10;

	/// <summary>
	/// Returns 0 for equal types, 1 when type1 beats type2, and -1 otherwise. The cycle is Ran over
	/// Baku, Baku over Sha and Sha over Ran. For example, (Sha, Ran) gives 1 and (Ran, Sha) gives
	/// -1. When type1 is Null the result is 0.
	/// </summary>
	public static int GetWeaponCompatibility(eWeaponType type1, eWeaponType type2)
	{
		if (type1 == type2) {
			return 0;
		}

		switch (type1) {
		case eWeaponType.Ran:
			return (type2 == eWeaponType.Baku) ? 1 : -1;

		case eWeaponType.Sha:
			return (type2 == eWeaponType.Ran) ? 1 : -1;

		case eWeaponType.Baku:
			return (type2 == eWeaponType.Sha) ? 1 : -1;
		
		}
		return 0;
	}

	/// <summary>
	/// Null and any unlisted value log an error and return null; GetAttributeSuffix below behaves
	/// the same way.
	/// </summary>
	public static string GetAttributeSpriteName(eWeaponType weaponType)
	{
		switch (weaponType) {
		case eWeaponType.Ran:
			return "Battle_AttributeR";
		case eWeaponType.Sha:
			return "Battle_AttributeS";
		case eWeaponType.Baku:
			return "Battle_AttributeH";
		case eWeaponType.Null:
			break;
		}
		Debug.LogError("weaponType is null");
		return null;
	}

	public static string GetAttributeSuffix(eWeaponType weaponType)
	{
		switch (weaponType) {
		case eWeaponType.Ran:
			return "R";
		case eWeaponType.Sha:
			return "S";
		case eWeaponType.Baku:
			return "H";
		case eWeaponType.Null:
			break;
		}
		Debug.LogError("weaponType is null");
		return null;
	}

	/// <summary>
	/// Rarity 10 and 20 map to "Rare"; every other value, including 0, maps to "Normal".
	/// </summary>
	public static string GetRarityString(int rarity)
	{
		switch (rarity) {
		case 0:
			return "Normal";
		case 10:
			return "Rare";
		case 20:
			return "Rare";
		}
		return "Normal";
	}
}
