/*
 * Shows the unit currently chosen for evolution. Awake adds the card visual as a child named
 * "Card". Init wires the "ButtonChange" click to the given delegate. SetSelected copies the name,
 * level over max level, attack, defense, icon and weapon sprite from a list card's unit data into
 * this panel's labels and sprites.
 */
using UnityEngine;

/// <summary>
/// All unit pieces evolution selected value.
/// </summary>
public class UnitEvolutionUnitSelected : MonoBehaviour
{
	public GameObject prefabUnit_M0;

	void Awake()
	{
		if (prefabUnit_M0 != null)
		{
			GameObject resource = MenuTools.AddChild(
				gameObject,
				prefabUnit_M0,
				"Card"
				);   // 生成したゲームオブジェクトをResourceイメージ化
			if (resource != null)
			{
				// The "Card/..." lookups in SetSelected depend on this child.
				resource.transform.localPosition = new Vector3(-335, -50, -10);
			}
		}
	}

	// Use this for initialization
	public void Init(UIEventListener.VoidDelegate clickButton)
	{
		Transform button =transform.FindChild("ButtonChange");
		if (button != null)
		{
			UIEventListener ev = button.gameObject.GetComponent<UIEventListener>();
			if (ev != null)
			{
				// Replaces any click handler already on the button.
				ev.onClick = clickButton;
			}
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void SetSelected(UnitEvolutionUnit data)
	{
		// A null selection leaves the previous display unchanged.
		if (data == null)
		{
			return;
		}

		Transform name_t = transform.FindChild("Text_UnitName");
		if (name_t != null)
		{
			UILabel name_l = name_t.gameObject.GetComponent<UILabel>();
			if (name_l != null)
			{
				// Same lookup pattern as the list card, but with this panel's child names; missing
				// children are skipped.
				name_l.text = DB_UnitData.tbl[data.unitData.unitID].displayName;
			}
		}

		Transform num_t = transform.FindChild("Text_LV._Num");
		if (num_t != null)
		{
			UILabel num_l = num_t.gameObject.GetComponent<UILabel>();
			if (num_l != null)
			{
				// Formatted as current/max, e.g. "5/50".
				num_l.text = data.unitData.level + "/" + DB_UnitData.tbl[data.unitData.unitID].maxLevels;
			}
		}

		Transform attack_t = transform.FindChild("Text_AttackPara_Num");
		if (attack_t != null)
		{
			UILabel attack_l = attack_t.gameObject.GetComponent<UILabel>();
			if (attack_l != null)
			{
				attack_l.text = data.unitData.atk.ToString();
			}
		}

		Transform defense_t = transform.FindChild("Text_DefensePara_Num");
		if (defense_t != null)
		{
			UILabel defense_l = defense_t.gameObject.GetComponent<UILabel>();
			if (defense_l != null)
			{
				defense_l.text = data.unitData.def.ToString();
			}
		}

		Transform icon_t = transform.FindChild("Card/SlicedSprite (U_Fighter00)");
		if (icon_t != null)
		{
			UISlicedSprite icon_ss = icon_t.gameObject.GetComponent<UISlicedSprite>();
			if (icon_ss != null)
			{
				icon_ss.spriteName = DB_UnitData.tbl[data.unitData.unitID].fileName;
			}
		}

		Transform weapon_t = transform.FindChild("Card/SlicedSprite (Unit_AttributeRNormal)");
		if (weapon_t != null)
		{
			UISlicedSprite weapon_ss = weapon_t.gameObject.GetComponent<UISlicedSprite>();
			if (weapon_ss != null)
			{
				string weapon = MenuTools.GetUnitWeaponTypeName(DB_UnitData.tbl[data.unitData.unitID]);
				weapon_ss.spriteName = weapon;
			}
		}
	}
}
