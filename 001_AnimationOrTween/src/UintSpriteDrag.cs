/*
 * Represents one entry in a unit list. setState fills its sprites and labels from DB_UnitData.
 * Clicks and add/remove buttons send the entry's index by SendMessage to the object named
 * FormationEditManagerMain. The remove, selected, add and frame sprites are shown or hidden by
 * scaling them to one or zero. OnCheckUnitPanel records the selected index, and setState reuses it
 * so the selection frame and add button stay correct when entries are refilled.
 */
using UnityEngine;

public class UintSpriteDrag : MonoBehaviour {
	
    private Transform   parentOrg;
    private Vector3     localPosOrg;
    public  GameObject SendMessageObj;        // unit 

    public string OnClickFunc;
    public string OnPressDownFunc;
    public string OnPressUpFunc;
    public string OnAddFunc;
    public string OnRemoveFunc;

    public GameObject   nothave;
    public GameObject   emphasis;
    public GameObject   unitIcon;
    public GameObject   nameLabel;
    public GameObject   numLabel;
    public GameObject   levelLabel;
    public GameObject   selectedSp;
    public GameObject   selectFrameSp;
    public GameObject   removeBtn;
    public GameObject   addBtn;
    public GameObject   unitSp;
    public GameObject   iconSp;
    public int          index;
    public int          id;
    public bool         selectable;
    public bool         isUsed;
    private int         selectedId;
    
	// Use this for initialization
	void Start () {
        // Replaces any inspector values with the fixed target and handler names, and clears the
        // selection.
        SendMessageObj          = GameObject.Find("FormationEditManagerMain");
        OnClickFunc             = "OnClickUnit";
        OnPressDownFunc         = "OnPressDownUnit";
        OnPressUpFunc           = "OnPressUpUnit";
        OnAddFunc               = "OnAddUnit";
        OnRemoveFunc            = "OnRemoveUnit";
        selectedId              = -1;
        isUsed                  = false;
    }
	
	// Update is called once per frame
	void Update () {
	}

   void OnDrag(Vector2 v)
    {
    }
    void OnPress(bool isDown)
    {
    }

    void OnClick()
    {
        // An entry stays inert until setState marks it selectable.
        if (this.SendMessageObj && !string.IsNullOrEmpty(this.OnClickFunc) && selectable == true) {
            this.SendMessageObj.SendMessage( this.OnClickFunc, index );
        }
    }

    public void setState(int _index, int unitID, int num1, int attr, bool beUsed, bool beEmphasis)
    {
		// unitID indexes DB_UnitData.tbl directly.
		unitSp.GetComponent<UISprite>().spriteName = DB_UnitData.tbl[unitID].fileName;		
		
		// 属性ファイル欄に使われる文字列を生成する。敵側乙は使われていないはず・・。
		string rarityString = BattleDef.GetRarityString(DB_UnitData.tbl[unitID].rarity);
		string attributeSuffix = BattleDef.GetAttributeSuffix((BattleDef.eWeaponType)DB_UnitData.tbl[unitID].type);
        // The icon name is the base name, then the attribute suffix, then the rarity string.
        iconSp.GetComponent<UISprite>().spriteName = "Unit_Attribute" + attributeSuffix + rarityString;		
		
        // num1 is shown as the level.
        levelLabel.GetComponent<UILabel>().text = "Lv." + num1.ToString();
        removeBtn.transform.localScale           = beUsed ? Vector3.one : Vector3.zero;
        selectedSp.transform.localScale          = beUsed ? Vector3.one : Vector3.zero;
        // The add button shows only on the selected entry, and only when its unit is not already
        // used.
        addBtn.transform.localScale              = (selectedId == _index && beUsed == false) ? Vector3.one : Vector3.zero;
        selectFrameSp.transform.localScale       = (selectedId == _index) ? Vector3.one : Vector3.zero;

        this.isUsed = beUsed;
        this.id = unitID;
        this.selectable = true;
        this.index = _index;
    }

    void OnButtonAdd()
    {
        if( this.SendMessageObj && !string.IsNullOrEmpty(this.OnAddFunc) && selectable == true ) {
            this.SendMessageObj.SendMessage(this.OnAddFunc, index);
        }
    }
    void OnButtonRemove()
    {
        if( this.SendMessageObj && !string.IsNullOrEmpty(this.OnRemoveFunc) && selectable == true ) {
            this.SendMessageObj.SendMessage(this.OnRemoveFunc, index);
        }
    }

    void OnCheckUnitPanel(int _id)
    {
        // The entry whose index matches shows its frame, and its add button if unused; the value
        // is kept for later setState calls.
        selectedId = _id;                
        selectFrameSp.transform.localScale = ((_id == index)              ) ? Vector3.one : Vector3.zero;
        addBtn.transform.localScale        = ((_id == index) && !isUsed  ) ? Vector3.one : Vector3.zero;
    }
}
