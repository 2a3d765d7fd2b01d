using UnityEngine;

// 右側のメニューシリンダー（子がメニューアイコン、０番が建設）
public class Cylinder : MonoBehaviour
{
	public Camera uiCamera;

	public static Cylinder GetInstance()
	{
		return FindObjectOfType(typeof(Cylinder)) as Cylinder;
	}

	// index 番目のアイコンの画面座標
	public Vector3 GetPos(int index)
	{
		return uiCamera.WorldToScreenPoint(transform.GetChild(index).position);
	}

	// 建設アイコン : シリンダーを閉じて建設メニューへ
	void PushBuild(GameObject icon)
	{
		gameObject.SetActiveRecursively(false);
		MapDef.gameUImode = MapDef.UIMODE_CONSTRUCTION;
		Tutorial t = Tutorial.GetInstance();
		if (t != null) t.ClearCheck(Tutorial.PUSH_MENU_ICON);
	}
}
