/*
 * Button presses start producing a unit in the selected building and clear the tutorial's
 * unit-selection check; closing goes back through the map sequence's loading.
 */
using UnityEngine;

// ユニット生産メニュー（子がユニット一覧のボタン）
public class UnitMake : MonoBehaviour
{
	public Camera uiCamera;
	public UnitProduct unitProduct;		// 選んだ建物の生産タイマー (MapDef.selTimerID)

	// 一覧の index 番目のユニットボタンの画面座標
	public static Vector3 GetUnitScreenPos(int index)
	{
		UnitMake menu = FindObjectOfType(typeof(UnitMake)) as UnitMake;
		return menu.uiCamera.WorldToScreenPoint(menu.transform.GetChild(index).position);
	}

	// ユニットボタン（名前がユニットID）: 選んだ建物でそのユニットの生産を始める
	void PushUnit(GameObject button)
	{
		// A button name that is not an integer makes int.Parse throw before production starts or
		// the tutorial check is cleared.
		unitProduct.ProductNewUnit(MapDef.selTimerID, int.Parse(button.name));
		Tutorial t = Tutorial.GetInstance();
		if (t != null) t.ClearCheck(Tutorial.SELECT_UNIT);
	}

	void PushClose(GameObject button)
	{
		SeqList.Map.EntryLoading(true);
	}
}
