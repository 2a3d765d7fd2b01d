/*
 * Holds one weapon row from the server's weapon catalog, exposing read-only values that only
 * SetData fills. Names are kept in both languages. The displayName and specialName getters return
 * the Japanese text when Define.language is 0 and the English text for any other value.
 */
using System.Collections;

public class DB_AvatarWeaponDataTbl {

	private int _id;

	private string _displayName_JP;
	private string _displayName_EN;

	public int id {
		get {
			return this._id;
		}
	}
	public string displayName {
		get {
			return Define.language == 0 ? this._displayName_JP : this._displayName_EN;
		}
	}

	private string _fileName;
	public string fileName {
		get {
			return this._fileName;
		}
	}

	private string _menuFileName;
	public string menuFileName {
		get {
			return this._menuFileName;
		}
	}

	private int _unlockLevel;
	public int unlockLevel {
		get {
			return this._unlockLevel;
		}
	}

	private int _buyingCosts1;
	public int buyingCosts1 {
		get {
			return this._buyingCosts1;
		}
	}

	private int _type;
	public int type {
		get {
			return this._type;
		}
	}

	private int _rarity;
	public int rarity {
		get {
			return this._rarity;
		}
	}

	private int _baseATK;
	public int baseATK {
		get {
			return this._baseATK;
		}
	}

	private string _specialName_JP;
	private string _specialName_EN;
	public string specialName {
		get {
			return Define.language == 0 ? this._specialName_JP : this._specialName_EN;
		}
	}

	private int _specialATK;
	public int specialATK {
		get {
			return this._specialATK;
		}
	}

	public DB_AvatarWeaponDataTbl() {
	}
	
	/// <summary>
	/// データのセット
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetData(Hashtable data) {
		// ID has no null check, so a row without it throws. Every other key falls back to null for
		// strings and 0 for numbers when it is absent. Values are turned into strings before
		// int.Parse, so text that is not a whole number throws FormatException.
		this._id = int.Parse(data["ID"].ToString());
		this._displayName_JP = data["DisplayName_JP"] != null ? data["DisplayName_JP"].ToString() : null;
		this._displayName_EN = data["DisplayName_EN"] != null ? data["DisplayName_EN"].ToString() : null;
		this._fileName = data["FileName"] != null ? data["FileName"].ToString() : null;
		this._menuFileName = data["MenuFileName"] != null ? data["MenuFileName"].ToString() : null;
		this._unlockLevel = data["UnlockLevel"] != null ? int.Parse(data["UnlockLevel"].ToString()) : 0;
		this._buyingCosts1 = data["BuyingCosts_1"] != null ? int.Parse(data["BuyingCosts_1"].ToString()) : 0;
		this._type = data["Type"] != null ? int.Parse(data["Type"].ToString()) : (int)0;
		// Rarity is read from the key Rerity. If this key string is changed, rows that send Rerity
		// leave _rarity at 0.
		this._rarity = data["Rerity"] != null ? int.Parse(data["Rerity"].ToString()) : (int)0;
		this._baseATK = data["BaseATK"] != null ? int.Parse(data["BaseATK"].ToString()) : 0;
		this._specialName_JP = data["SpecialName_JP"] != null ? data["SpecialName_JP"].ToString() : null;
		this._specialName_EN = data["SpecialName_EN"] != null ? data["SpecialName_EN"].ToString() : null;
		this._specialATK = data["SpecialATK"] != null ? int.Parse(data["SpecialATK"].ToString()) : 0;
	}
}
