/*
 * Reuses UnitTrainingStart's unit list to choose material: the unit being trained is hidden,
 * clicks toggle material selection, and chosen units take the locked tint.
 */
using UnityEngine;

// ユニット強化: 素材にするユニットを選ぶ画面 (強化するユニット以外から最大10体)
public class UnitTrainingSelect : UnitTrainingStart
{
	void Start()
	{
		transform.FindChild("ButtonDecide").GetComponent<UIEventListener>().onClick = delegate(GameObject go) {
			SetRootState(UnitTrainingRoot.State.TRAINING_CHECK);
		};
	}

	protected override void SetActiveUnit()
	{
		mUnitList.ForEach(item => {
			MenuTools.SetActive(item.transform, item.data != UnitTrainingTmp.GetUnit());
			SetSelected(item);
		});
	}

	protected override void OnClickUnit(UnitTrainingCheckItem item)
	{
		UnitTrainingTmp.ToggleSacrifice(item.data);
		SetSelected(item);
	}

	private void SetSelected(UnitTrainingCheckItem item)
	{
		// The tint follows list membership, not the click, so a click refused at the ten-unit
		// limit leaves the item in the unlocked color.
		bool selected = UnitTrainingTmp.GetSacrifice().Contains(item.data);
		MenuTools.SetColorTint(item.transform, selected ? MenuDefine.colorLocked : MenuDefine.colorUnlocked);
	}
}
