using UnityEngine;

// 右側のメニューシリンダー（子がメニューアイコン）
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
}
