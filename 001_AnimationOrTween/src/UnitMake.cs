using UnityEngine;

// ユニット生産メニュー（子がユニット一覧のボタン）
public class UnitMake : MonoBehaviour
{
	public Camera uiCamera;

	// 一覧の index 番目のユニットボタンの画面座標
	public static Vector3 GetUnitScreenPos(int index)
	{
		UnitMake menu = FindObjectOfType(typeof(UnitMake)) as UnitMake;
		return menu.uiCamera.WorldToScreenPoint(menu.transform.GetChild(index).position);
	}
}
