/*
 * Finds the active mission call-button annotation and reports its position in screen coordinates
 * through the UI camera.
 */
using UnityEngine;

// ミッション呼び出しボタンのフキダシ（CallBtnAnno0〜5、表示中のものだけ見つかる）
public class MissionAnno : MonoBehaviour
{
	public Camera uiCamera;

	public static MissionAnno GetInstance()
	{
		return FindObjectOfType(typeof(MissionAnno)) as MissionAnno;
	}

	public Vector3 GetScreenPos()
	{
		return uiCamera.WorldToScreenPoint(transform.position);
	}
}
