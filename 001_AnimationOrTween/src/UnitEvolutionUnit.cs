/*
 * One selectable unit card in the evolution list. Awake adds the card visual as a child named
 * "Card". Init copies the unit's name, level, attack, defense, icon and weapon sprite into child
 * labels and sprites, then locks the card when the level is below TRADE_LEVEL. A click passes this
 * card to the selection delegate when unlocked; otherwise it plays an error sound.
 */
using UnityEngine;

/// <summary>
/// All unit pieces evolution with individuality unit.
/// </summary>
public class UnitEvolutionUnit : MenuOwnUnitItemBase
{
	/// <summary>
	/// Cards below this level are locked: level 9 is locked, level 10 is selectable.
	/// </summary>
	private const int TRADE_LEVEL = 10;
	public GameObject prefabUnit_S0;

	public delegate void DelegateSetSelected(UnitEvolutionUnit selected);
	DelegateSetSelected mSetSelected = null;

	bool mLocked = false;
	/**
	 * SE
	 */
	AudioSE mAudioSE = null;

	void Awake()
	{
		// SE
		mAudioSE = (AudioSE)FindObjectOfType(typeof(AudioSE));

		if (prefabUnit_S0 != null)
		{
			// Init's "Card/..." lookups search under this child, so Awake must run before Init.
			GameObject resource = MenuTools.AddChild(
				gameObject,
				prefabUnit_S0,
				"Card"
			);   // 生成したゲームオブジェクトをResourceイメージ化
			if (resource != null)
			{
				resource.transform.localPosition = new Vector3(-398, 58, 0);
			}
		}
	}

	// Use this for initialization
	public void Init(GameResData.BattleUnitData data, Transform target, DelegateSetSelected setSelected)
	{
		unitData = data;

		UIDragObject dragObject = gameObject.GetComponent<UIDragObject>();
		if (dragObject != null)
		{
			// Dragging the card moves the given target instead of the card itself.
			dragObject.target = target;
		}

		mSetSelected = setSelected;

		Transform name_t = transform.FindChild("Unit Name");
		if (name_t != null)
		{
			UILabel name_l = name_t.gameObject.GetComponent<UILabel>();
			if (name_l != null)
			{
				// Every field is filled by the same pattern; a missing child or component leaves
				// that field unchanged. DB_UnitData.tbl is indexed by unitData.unitID.
				name_l.text = DB_UnitData.tbl[unitData.unitID].displayName;
			}
		}

		Transform num_t = transform.FindChild("Unit Lv.Number");
		if (num_t != null)
		{
			UILabel num_l = num_t.gameObject.GetComponent<UILabel>();
			if (num_l != null)
			{
				// Shows current over max, e.g. level 5 of 50 gives "5/50".
				num_l.text = unitData.level + "/" + DB_UnitData.tbl[unitData.unitID].maxLevels;
			}
		}

		Transform attack_t = transform.FindChild("AttackNum");
		if (attack_t != null)
		{
			UILabel attack_l = attack_t.gameObject.GetComponent<UILabel>();
			if (attack_l != null)
			{
				attack_l.text = unitData.atk.ToString();
			}
		}

		Transform defense_t = transform.FindChild("DefenseNum");
		if (defense_t != null)
		{
			UILabel defense_l = defense_t.gameObject.GetComponent<UILabel>();
			if (defense_l != null)
			{
				defense_l.text = unitData.def.ToString();
			}
		}

		Transform icon_t = transform.FindChild("Card/SlicedSprite (U_Fighter00)");
		if (icon_t != null)
		{
			UISlicedSprite icon_ss = icon_t.gameObject.GetComponent<UISlicedSprite>();
			if (icon_ss != null)
			{
				icon_ss.spriteName = DB_UnitData.tbl[unitData.unitID].fileName;
			}
		}

		Transform weapon_t = transform.FindChild("Card/SlicedSprite (Unit_AttributeRNormal)");
		if (weapon_t != null)
		{
			UISlicedSprite weapon_ss = weapon_t.gameObject.GetComponent<UISlicedSprite>();
			if (weapon_ss != null)
			{
				string weapon = MenuTools.GetUnitWeaponTypeName(DB_UnitData.tbl[unitData.unitID]);
				weapon_ss.spriteName = weapon;
			}
		}

		// Recomputes the lock from the level, which also clears any lock set earlier.
		SetLocked(unitData.level < TRADE_LEVEL);
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Reads mLocked at click time, so a lock set later by the list also blocks selection.
	/// </summary>
	void OnClick()
	{
		if (mLocked == false)
		{
			if (mSetSelected != null)
			{
				mSetSelected(this);
			}

			if (mAudioSE !=null )
			{
				mAudioSE.Play(AudioTable.AudioSEMenu.SELECT);
			}
		}
		else
		{
			if (mAudioSE != null)
			{
				mAudioSE.Play(AudioTable.AudioSEMenu.ERROR);
			}
		}
	}

	/// <summary>
	/// The tint shows the lock state, which is set either from the level in Init or by the list.
	/// </summary>
	public void SetLocked(bool locked)
	{
		mLocked = locked;

		MenuTools.SetColorTint(transform, mLocked ? MenuDefine.colorLocked : MenuDefine.colorUnlocked);
	}
}
