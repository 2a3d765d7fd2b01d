/*
 * Holds one battle unit's combat values (type, id, level, attack, defence, weapon type, special
 * attack data and BP cost). One setter exists for each way a unit is made: deck unit, avatar,
 * boss, or a plain unit from id and level with percentage modifiers. Most values come from the
 * unit, weapon or armor tables indexed by id.
 */
using UnityEngine;
using GameDataEnum;

public class BattleUnitData : MonoBehaviour
{
	public enum eUnitType
	{
		Avater,
		Normal,
		Boss
	}
	
	public eUnitType unitType = 0;
			
	public int 	unitId 			= 0;
	public int 	level			= 1;
	public int	atk 			= 0;
	public	int def				= 0;
	public BattleDef.eWeaponType weaponType 	= 0;
	
	public string	specialName 	= null;
	public float	specialAtk	 	= 0f;
	public int[]	specialUnits	= null;
	
	public int bpCost 			= 0;
	public float	squareSize 		= 3.0f;
	
	private void Awake()
	{
	}

	private void Start()
	{
	}

	//------------------------------------------------------------------------
	public void SetParamNormalUnit(GameResData.BattleUnitData data)
	{
		unitType = eUnitType.Normal;
		if (unitId < 0)
		{
			Debug.LogWarning("不正なデッキデータです。");
		}
		unitId = data.unitID;
		level = data.level;
		atk = (int)data.atk;
		def = (int)data.def;
		
		// Size, weapon type, cost and special data come from the unit table; attack and defence
		// come from the deck data.
		DB_UnitDataTbl tbl = DB_UnitData.tbl[unitId];
		squareSize = tbl.size;
		weaponType = (BattleDef.eWeaponType)tbl.type;
		bpCost = tbl.costs;
		specialName = tbl.specialName;
		specialAtk = tbl.specialATK;
		
		SetSpecialUnits(tbl);
	}
	//------------------------------------------------------------------------
	public void SetParamAvatarUnit(BattleAvatar battleAvatar)
	{
		DB_AvatarWeaponDataTbl dbWeapon = DB_AvatarWeaponData.tbl[battleAvatar.weaponId];
		DB_AvatarArmorDataTbl dbArmor = null;
		// A negative armor id means no armor, which gives defence 0.
		if( battleAvatar.bouguId >= 0 ){
			dbArmor = DB_AvatarArmorData.tbl[battleAvatar.bouguId];
		}
		
		unitType = eUnitType.Avater;
		unitId = 0;
		// The player's avatar uses the player's level; the enemy avatar uses the boss level from
		// the enemy info.
		if (battleAvatar.side == BattleField.eSide.Player)
		{
			level = GameResData.lv;
		}
		else
		{
			BattleDBEnemyInfo info = BattleDBEnemyInfo.GetInstance();
			level = info.bosslevel;
		}

		atk = dbWeapon.baseATK;
		def = dbArmor != null ? dbArmor.baseDEF : 0;
		weaponType = (BattleDef.eWeaponType)dbWeapon.type;
		bpCost = 0;
		specialName = dbWeapon.specialName;
		specialAtk = dbWeapon.specialATK;
		specialUnits = null;
	}
	//------------------------------------------------------------------------
	public void SetParamBossUnit(BattleDBEnemyInfo dbEnemy)
	{
		unitId		= dbEnemy.bossUnitId;
		level		= dbEnemy.bosslevel;
		unitType 	= eUnitType.Boss;
		
		DB_UnitDataTbl tbl = DB_UnitData.tbl[unitId];
		
		atk 		= tbl.GetATK(level);
		def 		= tbl.GetDEF(level);
		// The modifier is a percentage in integer math, with the multiplication done before the
		// division: atk 33 and atkCal 10 give 33 + 330 / 100 = 36.
		atk 		= atk+atk* dbEnemy.atkCal/100;
		def 		= def+def* dbEnemy.defCal/100;
		weaponType 	= (BattleDef.eWeaponType)tbl.type;
		bpCost		= 0;
		specialName	= tbl.specialName;
		specialAtk	= tbl.specialATK;
		specialUnits	= null;
	}
	//------------------------------------------------------------------------
	public void SetParam(int unitId, int level, int atkCal, int defCal)
	{
		this.unitId	= unitId;
		this.level	= level;
		unitType 	= eUnitType.Normal;
		
		DB_UnitDataTbl tbl = DB_UnitData.tbl[unitId];
		
		atk 		= tbl.GetATK(level);
		def 		= tbl.GetDEF(level);
		atk 		= atk+atk* atkCal/100;
		def 		= def+def* defCal/100;
		weaponType 	= (BattleDef.eWeaponType)tbl.type;
		specialName	= tbl.specialName;
		specialAtk	= tbl.specialATK;
		
		SetSpecialUnits(tbl);
	}
	//------------------------------------------------------------------------
	private void SetSpecialUnits(DB_UnitDataTbl db)
	{
		// With a count of zero, specialUnits keeps its previous value. The count can be at most 3,
		// because only three ids are available to copy.
		if (db.specialUnitNum > 0)
		{
			int[] idArray = new int[]{ db.specialUnitId_1, db.specialUnitId_2, db.specialUnitId_3 };
			specialUnits = new int[db.specialUnitNum];
			for (int i = 0; i < db.specialUnitNum; i++)
			{
				specialUnits[i] = idArray[i];
			}
		}
	}

}
