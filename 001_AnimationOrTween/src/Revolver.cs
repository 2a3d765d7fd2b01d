/*
 * Gives access to the map's revolver menu, toggles the menu cylinder and reports mission and menu
 * button presses to the tutorial.
 */
using UnityEngine;

// マップのリボルバーメニュー（左のミッションボタン、右のメニューボタンとそのシリンダー）
public class Revolver : MonoBehaviour
{
	public GameObject cylinder;		// メニューアイコンのシリンダー（メニューボタンで出し入れ）

	public static Revolver GetInstance()
	{
		return FindObjectOfType(typeof(Revolver)) as Revolver;
	}

	// ミッション画面の背景を表示中か（表示中はマップを触らせない）
	public bool GetActiveBackGround()
	{
		MissionManager mng = MissionManager.GetInstance();
		// False when no MissionManager is found.
		return mng != null && mng.MissionBackGround.active;
	}

	void PushMissionBtn(GameObject button)
	{
		Tutorial t = Tutorial.GetInstance();
		if (t != null) t.ClearCheck(Tutorial.PUSH_MISSION_BTN);
	}

	void PushMenuBtn(GameObject button)
	{
		// Toggles the cylinder and all its children together.
		cylinder.SetActiveRecursively(!cylinder.active);
		Tutorial t = Tutorial.GetInstance();
		if (t != null) t.ClearCheck(Tutorial.PUSH_MENU_BTN);
	}
}
