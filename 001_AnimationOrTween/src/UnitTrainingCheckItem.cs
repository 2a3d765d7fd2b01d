/*
 * Shows one unit as an entry in the confirmation panel's grid. Awake adds an icon card child at a
 * fixed local offset. Init then stores the unit, sets the drag target and fills the name, level,
 * attack and defense labels and the card's portrait and weapon-type sprites. Name and sprites come
 * from DB_UnitData.tbl indexed by unitID, and any child it cannot find is skipped.
 */
using UnityEngine;

public class UnitTrainingCheckItem : MenuOwnUnitItemBase
{
	public GameObject		prefabUnit_S0;			// ドラッグ用のユニットアイコンクローン用prefab

	// -------------------------------------------------------------------------
	public GameResData.BattleUnitData data {
		get {
			return unitData;
		}
	}
	// -------------------------------------------------------------------------
	void Awake ()
	{
		// ■ ユニットアイコン ■
		GameObject goUnit_S0 = MenuTools.AddChild ( this.gameObject, prefabUnit_S0, "Card");
		// The card is created in Awake, so the "Card/..." child paths exist by the time Init looks
		// them up.
		if ( goUnit_S0 != null ) {
			goUnit_S0.transform.localPosition = new Vector3 ( 40, 133, - 2 );
		}
	}

	// -------------------------------------------------------------------------
	void Start () {
    }

	// -------------------------------------------------------------------------
	void Update () {

    }

	// -------------------------------------------------------------------------
	public void Init (UnitTrainingCheck unitTrainingCheck , Transform target, GameResData.BattleUnitData data)
	{
		// Init dereferences data throughout, so callers must pass a non-null unit.
		unitData = data;

		UIDragObject dragObject = gameObject.GetComponent<UIDragObject>();
		if ( dragObject != null ) {
			// UIDragObject moves its target, so dragging this item moves the grid passed in.
			dragObject.target = target;
		}

		// -------------------------------------------
		// ■ ユニット名 ■
		Transform transformUnitName = transform.FindChild ("Unit Name");
		if (transformUnitName != null) {
			UILabel uiLabel = transformUnitName.GetComponent <UILabel> ();
			if ( uiLabel != null ) {
				// unitID is used directly as the table index, so it must be a valid entry of
				// DB_UnitData.tbl.
				uiLabel.text = DB_UnitData.tbl [ unitData.unitID ].displayName;
			}
		}

		
		// ■ ユニットレベル数値 ■
		Transform transformUnitLvNumber = transform.FindChild ("Unit Lv. Number");
		if (transformUnitLvNumber != null) {
			UILabel uiLabel = transformUnitLvNumber.GetComponent <UILabel> ();
			if ( uiLabel != null ) {
				uiLabel.text = unitData.level.ToString();
			}
		}

		// ■ ユニット攻撃力数値 ■
		Transform transformUnitAttackPowerNum = transform.FindChild ("Unit AttackPowerNum");
		if (transformUnitAttackPowerNum != null) {
			UILabel uiLabel = transformUnitAttackPowerNum.GetComponent <UILabel> ();
			if ( uiLabel != null ) {
				uiLabel.text = unitData.atk.ToString();
			}
		}

		// ■ ユニット防御力数値 ■
		Transform transformUnitDefensePowerNum = transform.FindChild ("Unit DefensePowerNum");
		if (transformUnitDefensePowerNum != null) {
			UILabel uiLabel = transformUnitDefensePowerNum.GetComponent <UILabel> ();
			if ( uiLabel != null ) {
				uiLabel.text = unitData.def.ToString();
			}
		}
		
		
		// ---------------------------------------------
		// ■ ユニットプロフィール(絵) ■
		// ■ 武器所有スキル ■
		Transform transformUnit_S0_SlicedSpriteU_Fighter00 = transform.FindChild ("Card/SlicedSprite (U_Fighter00)");
		if (transformUnit_S0_SlicedSpriteU_Fighter00 != null) {
			UISlicedSprite slicedSprite = transformUnit_S0_SlicedSpriteU_Fighter00.GetComponent <UISlicedSprite>();
			if ( slicedSprite != null ) {
				slicedSprite.spriteName = DB_UnitData.tbl [ unitData.unitID ].fileName;
			}
		}
		Transform transformUnit_S0_SlicedSpriteUnit_AttributeRNormal = transform.FindChild ("Card/SlicedSprite (Unit_AttributeRNormal)");
		if (transformUnit_S0_SlicedSpriteUnit_AttributeRNormal != null) {
			UISlicedSprite slicedSprite = transformUnit_S0_SlicedSpriteUnit_AttributeRNormal.GetComponent <UISlicedSprite>();
			if ( slicedSprite != null ) {
				// The weapon-type sprite name is derived by MenuTools from the same table row.
				slicedSprite.spriteName = MenuTools.GetUnitWeaponTypeName (DB_UnitData.tbl [ unitData.unitID ]);
			}
		}
	}
}
