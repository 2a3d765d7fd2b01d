/*
 * Builds the scrollable list of evolution unit cards and keeps it sorted, filtered and locked.
 * Init stores the selection callback and creates one card per occupied battle unit slot under
 * "UnitClip/UnitGrid". It then adds sort and filter pull-downs that report changes back by method
 * name. Each change re-sorts or re-filters mUnitList through MenuTools and then resets the grid.
 * SetLocked keeps at most one card locked through mLocked.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All unit pieces evolution with individuality unit list.
/// </summary>
public class UnitEvolutionUnitList : MonoBehaviour
{
	public GameObject prefabCommon_PullDown_Prefab;
	public GameObject prefabUnitEvolutionUnit;

	List<UnitEvolutionUnit> mUnitList = new List<UnitEvolutionUnit>();
	
	UnitEvolutionUnit.DelegateSetSelected mSetSelected = null;
	/// <summary>
	/// The card this list has locked, or null if none.
	/// </summary>
	UnitEvolutionUnit mLocked = null;

	UIPopupListCustom mSort = null;
	UIPopupListCustom mFilter = null;

	void Awake()
	{
	}

	public void Init(UnitEvolutionUnit.DelegateSetSelected setSelected)
	{
		mSetSelected = setSelected;

		// Cards are created before the pull-downs, so the list is filled when the sort and filter
		// controls appear.
		EntryUnit();

		if (prefabCommon_PullDown_Prefab != null)
		{
			GameObject sortGO = MenuTools.AddChild(gameObject, prefabCommon_PullDown_Prefab, "Sort");
			if (sortGO != null)
			{
				sortGO.transform.localPosition = new Vector3(-445, 154, -20);

				mSort = sortGO.GetComponent<UIPopupListCustom>();
				if (mSort != null)
				{
					string[] sortTable = MenuDefine.sortUnit;
					for (int i = 0; i < sortTable.Length; i++)
					{
						mSort.items.Add(sortTable[i]);
					}
					// The default sort is the third entry, so MenuDefine.sortUnit needs at least
					// three items; the default filter is the first.
					mSort.selection = sortTable[2];

					mSort.eventReceiver = gameObject;
					// The string must match the method name exactly; renaming
					// OnSortSelectionChange would stop sorting without an error.
					mSort.functionName = "OnSortSelectionChange";
				}
			}

			GameObject filterGO = MenuTools.AddChild(gameObject, prefabCommon_PullDown_Prefab, "Filter");
			if (filterGO != null)
			{
				filterGO.transform.localPosition = new Vector3(-220, 154, -20);

				mFilter = filterGO.GetComponent<UIPopupListCustom>();
				if (mFilter != null)
				{
					string[] filterTable = MenuDefine.filterUnit;
					for (int i = 0; i < filterTable.Length; i++)
					{
						mFilter.items.Add(filterTable[i]);
					}
					mFilter.selection = filterTable[0];

					mFilter.eventReceiver = gameObject;
					mFilter.functionName = "OnFilterSelectionChange";
				}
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

	void EntryUnit()
	{
		if (prefabUnitEvolutionUnit == null)
		{
			return;
		}

		Transform grid = transform.FindChild("UnitClip/UnitGrid");
		if (grid == null)
		{
			return;
		}

		// Scans every slot up to unitNumMax. Slots with unitID -1 are empty and skipped, so card
		// names may have gaps.
		int num = GameResData.unitNumMax;
		for (int i = 0; i < num; i++)
		{
			GameResData.BattleUnitData unitData = GameResData.battleUnitData[i];

			if (unitData.unitID == -1)
			{
				continue;
			}

			// "D3" pads to three digits, e.g. slot 7 becomes "Card007".
			GameObject item = MenuTools.AddChild(
					grid.gameObject,
					prefabUnitEvolutionUnit,
					"Card" + i.ToString("D3")
												);   // 生成したゲームオブジェクトをResourceイメージ化
			if (item != null)
			{
				// All cards start at the same spot; the layout comes from UIGrid once
				// repositionNow is set.
				item.transform.localPosition = new Vector3(0, 0, -10);

				UnitEvolutionUnit unit = item.GetComponent<UnitEvolutionUnit>();
				if (unit != null)
				{
					unit.Init(unitData, grid, mSetSelected);

					mUnitList.Add(unit);
				}
			}
		}
	}

	void Reposition()
	{
		Transform grid = transform.FindChild("UnitClip/UnitGrid");
		if (grid != null)
		{
			Vector3 pos = grid.localPosition;
			// Zeroing y resets the grid's vertical drag offset before the grid relays out.
			pos.y = 0;
			grid.localPosition = pos;

			UIGrid grid_g = grid.gameObject.GetComponent<UIGrid>();
			if (grid_g != null)
			{
				grid_g.repositionNow = true;
			}
		}
	}

	void OnSortSelectionChange(string item)
	{
		MenuTools.SortUnitOwn<UnitEvolutionUnit>(mUnitList, item);

		Reposition();
	}

	void OnFilterSelectionChange(string item)
	{
		MenuTools.FilterUnitOwn<UnitEvolutionUnit>(mUnitList, item);

		Reposition();
	}

	public void SetLocked(UnitEvolutionUnit locked)
	{
		if (locked != null)
		{
			foreach (UnitEvolutionUnit unit in mUnitList)
			{
				if (unit == null)
				{
					continue;
				}

				// The object casts compare references, so only the card holding this exact
				// BattleUnitData instance matches, not one with equal values.
				if ((object)unit.unitData == (object)locked.unitData)
				{
					// The previous lock is released first, so at most one card stays locked by
					// this method.
					if (mLocked != null)
					{
						mLocked.SetLocked(false);
						mLocked = null;
					}

					// ロック
					unit.SetLocked(true);
					mLocked = unit;
				}
			}
		}
		else
		{
			// Passing null just clears the current lock.
			if (mLocked != null)
			{
				mLocked.SetLocked(false);
				mLocked = null;
			}
		}
	}

	public void SetList()
	{
		// mSort and mFilter must already exist from Init; the list is sorted first, then filtered.
		MenuTools.SortUnitOwn<UnitEvolutionUnit>(mUnitList, mSort.selection);
		MenuTools.FilterUnitOwn<UnitEvolutionUnit>(mUnitList, mFilter.selection);

		Reposition();
	}
}
