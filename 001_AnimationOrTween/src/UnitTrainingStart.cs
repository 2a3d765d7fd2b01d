/*
 * Builds one list item per occupied battle unit slot on Awake, then shows and hides the list
 * through menuAction; mOpen makes a repeated Open or Close do nothing. Subclasses choose which
 * items show (SetActiveUnit) and what a click does (OnClickUnit); the base picks the unit to
 * train.
 */
using UnityEngine;
using System.Collections.Generic;

// ユニット強化: 強化するユニットを選ぶ画面
public class UnitTrainingStart : MonoBehaviour
{
	public GameObject	prefabUnitTrainingCheckItem;
	public MenuAction	menuAction;
	public GameObject	gameObjectCollisionMask;

	protected List<UnitTrainingCheckItem> mUnitList = new List<UnitTrainingCheckItem>();
	private bool mOpen = false;

	// -------------------------------------------------------------------------
	void Awake()
	{
		Transform transformUnitGrid = transform.FindChild("UnitClip/UnitGrid");
		for (int i = 0; i < GameResData.unitNumMax; i++) {
			GameResData.BattleUnitData data = GameResData.battleUnitData[i];
			// Slots whose unitID is -1 get no item; item names keep the slot index, so they can
			// skip numbers.
			if (data.unitID == -1) {
				continue;
			}
			GameObject goItem = MenuTools.AddChild(transformUnitGrid.gameObject, prefabUnitTrainingCheckItem, "Unit" + i);
			UnitTrainingCheckItem item = goItem.GetComponent<UnitTrainingCheckItem>();
			item.Init(null, transformUnitGrid, data);
			// item is declared inside the loop, so each listener calls OnClickUnit with its own
			// item, and virtual dispatch routes it to a subclass override.
			goItem.AddComponent<UIEventListener>().onClick = delegate(GameObject go) {
				OnClickUnit(item);
			};
			mUnitList.Add(item);
		}
	}

	// -------------------------------------------------------------------------
	public void Open(bool slide)
	{
		if (mOpen) {
			return;
		}
		mOpen = true;
		MenuTools.SetActive(transform, true);
		SetActiveUnit();
		transform.FindChild("UnitClip/UnitGrid").GetComponent<UIGrid>().repositionNow = true;
		if (slide == true) {
			menuAction.Open(OpenFinish);
		} else {
			OpenFinish();
		}
	}

	private void OpenFinish()
	{
		// The collision mask goes off once the list is fully open and back on as soon as closing
		// starts.
		gameObjectCollisionMask.active = false;
		transform.localPosition = menuAction.posOpen;
	}

	public void Close()
	{
		if (mOpen == false) {
			return;
		}
		mOpen = false;
		gameObjectCollisionMask.active = true;
		menuAction.Close(CloseFinish);
	}

	private void CloseFinish()
	{
		MenuTools.SetActive(transform, false);
	}

	// -------------------------------------------------------------------------
	// 一覧に出すユニット
	protected virtual void SetActiveUnit()
	{
	}

	// 選んだユニットを強化して, 確認画面へ
	protected virtual void OnClickUnit(UnitTrainingCheckItem item)
	{
		UnitTrainingTmp.SetUnit(item.data);
		SetRootState(UnitTrainingRoot.State.TRAINING_CHECK);
	}

	protected void SetRootState(UnitTrainingRoot.State state)
	{
		MenuTools.FindObject<UnitTrainingRoot>().state = state;
	}
}
