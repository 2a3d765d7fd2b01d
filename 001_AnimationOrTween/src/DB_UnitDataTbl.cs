/*
 * Holds one row of unit data read from a Hashtable, with getters for each column. SetData fills
 * every field; a missing key falls back to a default: 0 for numbers, null for strings, 9998 for
 * No. and -1 for the three special unit IDs. ID has no fallback, so it must be present. The name,
 * special name and payment text come in Japanese or English depending on Define.language. GetATK
 * and GetDEF derive stats for a level by straight-line interpolation between the base and max
 * values.
 */
using System.Collections;

public class DB_UnitDataTbl
{
	private int _id;
	private int _unitId;
	private int _no;
	private string _displayName_JP;
	private string _displayName_EN;
	private string _fileName;
	private int _productionBase;
	private int _unlockedLevel;
	private int _gangXPValue;
	private int _buyingCosts_1;
	private int _buyingCosts_2;
	private int _buyingCosts_3;
	private int _buyingCosts_4;
	private int _buyingCosts_5;
	private int _evolutionCharge;
	private int _buildTime;
	private int _evolveTime;
	private int _size;
	private int _type;
	private int _rarity;
	private int _maxLevels;
	private int _glowType;
	private int _costs;
	private int _baseATK;
	private int _baseDEF;
	private int _maxATK;
	private int _maxDEF;
	private string _specialName_JP;
	private string _specialName_EN;
	private int _specialATK;
	private int _specialUnitId_1;
	private int _specialUnitId_2;
	private int _specialUnitId_3;
	private string _payInformation_JP;
	private string _payInformation_EN;
	private string _itemID;
	private string _iconUrl;
	
	public void SetData(Hashtable data)
	{
		_id = int.Parse(data["ID"].ToString());
		// The unit ID is the same value as the row ID.
		_unitId = _id;
		// A row with no No. value gets 9998.
		_no = (data["No."] != null ) ? int.Parse(data["No."].ToString()) : 9998;
		_displayName_JP = (data["DisplayName_JP"] != null) ? data["DisplayName_JP"].ToString() : null;
		_displayName_EN = (data["DisplayName_EN"] != null) ? data["DisplayName_EN"].ToString() : null;
		_fileName = (data["FileName"] != null) ? data["FileName"].ToString() : null;
		_productionBase = (data["ProductionBase"] != null) ? int.Parse(data["ProductionBase"].ToString()) : 0;
		_unlockedLevel = (data["UnlockedLevel"] != null) ? int.Parse(data["UnlockedLevel"].ToString()) : 0;
		_gangXPValue = (data["GangXPValue"] != null) ? int.Parse(data["GangXPValue"].ToString()) : 0;
		_buyingCosts_1 = (data["BuyingCosts_1"] != null ) ? int.Parse(data["BuyingCosts_1"].ToString()) : 0;
		_buyingCosts_2 = (data["BuyingCosts_2"] != null ) ? int.Parse(data["BuyingCosts_2"].ToString()) : 0;
		_buyingCosts_3 = (data["BuyingCosts_3"] != null ) ? int.Parse(data["BuyingCosts_3"].ToString()) : 0;
		_buyingCosts_4 = (data["BuyingCosts_4"] != null ) ? int.Parse(data["BuyingCosts_4"].ToString()) : 0;
		_buyingCosts_5 = (data["BuyingCosts_5"] != null ) ? int.Parse(data["BuyingCosts_5"].ToString()) : 0;
		_evolutionCharge = (data["EvolutionCharge"] != null ) ? int.Parse(data["EvolutionCharge"].ToString()) : 0;
		_buildTime = (data["BuildTime"] != null ) ? int.Parse(data["BuildTime"].ToString()) : 0;
		_evolveTime = (data["EvolveTime"] != null ) ? int.Parse(data["EvolveTime"].ToString()) : 0;
		_size = (data["Size"] != null ) ? int.Parse(data["Size"].ToString()) : 0;
		_type = (data["Type"] != null ) ? int.Parse(data["Type"].ToString()) : 0;
		_rarity = (data["Rarity"] != null ) ? int.Parse(data["Rarity"].ToString()) : 0;
		_maxLevels = (data["MaxLevels"] != null ) ? int.Parse(data["MaxLevels"].ToString()) : 0;
		_glowType = (data["GlowType"] != null ) ? int.Parse(data["GlowType"].ToString()) : 0;
		_costs = (data["Costs"] != null ) ? int.Parse(data["Costs"].ToString()) : 0;
		_baseATK = (data["BaseATK"] != null ) ? int.Parse(data["BaseATK"].ToString()) : 0;
		_baseDEF = (data["BaseDEF"] != null ) ? int.Parse(data["BaseDEF"].ToString()) : 0;
		_maxATK = (data["MaxATK"] != null ) ? int.Parse(data["MaxATK"].ToString()) : 0;
		_maxDEF = (data["MaxDEF"] != null ) ? int.Parse(data["MaxDEF"].ToString()) : 0;
		_specialName_JP = (data["SpecialName_JP"] != null) ? data["SpecialName_JP"].ToString() : null;
		_specialName_EN = (data["SpecialName_EN"] != null) ? data["SpecialName_EN"].ToString() : null;
		_specialATK = (data["SpecialATK"] != null ) ? int.Parse(data["SpecialATK"].ToString()) : 0;
		// -1 means no special unit; specialUnitNum counts on this.
		_specialUnitId_1 = (data["SpecialUnit_ID1"] != null ) ? int.Parse(data["SpecialUnit_ID1"].ToString()) : -1;
		_specialUnitId_2 = (data["SpecialUnit_ID2"] != null ) ? int.Parse(data["SpecialUnit_ID2"].ToString()) : -1;
		_specialUnitId_3 = (data["SpecialUnit_ID3"] != null ) ? int.Parse(data["SpecialUnit_ID3"].ToString()) : -1;
		_payInformation_JP = (data["PayInformation_JP"] != null) ? data["PayInformation_JP"].ToString() : null;
		_payInformation_EN = (data["PayInformation_EN"] != null) ? data["PayInformation_EN"].ToString() : null;
		_itemID = (data["ItemID"] != null) ? data["ItemID"].ToString() : null;
		_iconUrl = (data["IconUrl"] != null) ? data["IconUrl"].ToString() : null;
	}
	
	public int id { get { return _id; } }
	public int unitId { get { return _unitId; } }
	public int no { get {return _no; } }
	public string displayName
	{
		get
		{
			// Language 0 returns the Japanese name; any other value returns the English one.
			if(Define.language == 0) { return _displayName_JP; }
			return _displayName_EN;
		}
	}
	public string displayName_JP
	{
		get { return _displayName_JP; }
	}
	public string fileName { get { return _fileName; } }
	public int productionBase { get { return _productionBase; } }
	public int unlockedLevel { get { return _unlockedLevel; } }
	public int gangXPValue { get { return _gangXPValue; } }
	public int buyingCosts_1 { get { return _buyingCosts_1; } }
	public int buyingCosts_2 { get { return _buyingCosts_2; } }
	public int buyingCosts_3 { get { return _buyingCosts_3; } }
	public int buyingCosts_4 { get { return _buyingCosts_4; } }
	public int buyingCosts_5 { get { return _buyingCosts_5; } }
	public int evolutionCharge { get { return _evolutionCharge; } }
	public int buildTime { get { return _buildTime; } }
	public int evolveTime { get { return _evolveTime; } }
	public int size { get { return _size; } }
	public int type { get { return _type; } }
	public int rarity { get { return _rarity; } }
	public int maxLevels { get { return _maxLevels; } }
	public int glowType { get { return _glowType; } }
	public int costs { get { return _costs; } }
	public int baseATK { get { return _baseATK; } }
	public int baseDEF { get { return _baseDEF; } }
	public int maxATK { get { return _maxATK; } }
	public int maxDEF { get { return _maxDEF; } }
	public string specialName
	{
		get
		{
			if(Define.language == 0) { return _specialName_JP; }
			return _specialName_EN;
		}
	}
	public int specialATK { get { return _specialATK; } }
	public int specialUnitId_1 { get { return _specialUnitId_1; } }
	public int specialUnitId_2 { get { return _specialUnitId_2; } }
	public int specialUnitId_3 { get { return _specialUnitId_3; } }
	public int specialUnitNum
	{
		get
		{
			// Counts the special unit IDs that are not -1. For example, IDs 5, -1 and 7 give 2.
			int num = 0;
			if(_specialUnitId_1 != -1) { num = num + 1; }
			if(_specialUnitId_2 != -1) { num = num + 1; }
			if(_specialUnitId_3 != -1) { num = num + 1; }
			return num;
		}
	}
	public string specialUnit_1
	{
		get
		{
			// Looks up the linked unit in DB_UnitData.tbl by its ID and returns that unit's name
			// in the current language.
			return DB_UnitData.tbl[_specialUnitId_1].displayName;
		}
	}
	public string specialUnit_2
	{
		get
		{
			return DB_UnitData.tbl[_specialUnitId_2].displayName;
		}
	}
	public string specialUnit_3
	{
		get
		{
			return DB_UnitData.tbl[_specialUnitId_3].displayName;
		}
	}
	public string payInformation
	{
		get
		{
			if(Define.language == 0) { return _payInformation_JP; }
			return _payInformation_EN;
		}
	}
	public string itemID { get { return _itemID; } }
	public string iconUrl { get { return _iconUrl; } }
	
	// グリッド上に配置したユニーク品の攻撃力取得
	public int GetATK(int level)
	{
		// Adds an equal step per level from base to max. For example, base 100, max 400 and
		// maxLevels 4 give a step of 100, so level 1 gives 100 and level 4 gives 400. The cast
		// truncates: base 10, max 20, maxLevels 4 at level 2 gives 13.
		float value = (float)(_maxATK - _baseATK) / (float)(_maxLevels - 1);
		int result = (int)(_baseATK + (level -1)*value);
		return result;
	}
	
	// グリッド上に配置したユニーク品の防御力取得
	public int GetDEF(int level)
	{
		// Uses the same linear steps as GetATK, applied to the base and max defence values.
		float value = (float)(_maxDEF - _baseDEF) / (float)(_maxLevels - 1);
		int result = (int)(_baseDEF + (level -1)*value);
		return result;
	}
}
