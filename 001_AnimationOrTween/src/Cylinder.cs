/*
 * Handles the right-side menu icons: the build icon hides the cylinder and switches to the build
 * UI, and other icons open their screen if unlocked.
 */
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

	// メニューアイコン（名前が MenuBtnKind）: 解放済みならそのシーケンスへ
	void PushMenu(GameObject icon)
	{
		// The icon's name is parsed as a MenuBtnKind, and that number indexes both the unlock
		// table and the six screens below in order.
		int kind = (int)System.Enum.Parse(typeof(GameResData.GameResource.MenuBtnKind), icon.name);
		AudioSE se = MenuTools.FindObject<AudioSE>();
		if (GameResData.MenuBtnUnlock[kind] || Define.debug_menuAllOpen) {
			if (se != null) se.Play(37);	// シャキン
			new Seq[] { SeqList.FormationEdit, SeqList.AvatarEdit, SeqList.Mafia, SeqList.MafiaLeague, SeqList.ItemShop, SeqList.Ranking }[kind].EntryLoading(true);
		} else if (se != null) {
			se.Play(1);	// 開封不能のとき用のSE
		}
	}
}
