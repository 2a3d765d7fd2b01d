/*
 * Records the clicked tab's category in one static field shared by every tab, so the last click
 * wins.
 */
using UnityEngine;

// 建設メニューのカテゴリタブ（押されたタブのカテゴリが選択中になる）
public class BuildCategoryGroup : MonoBehaviour
{
	public int category;

	private static int selected;

	public static int GetCategory()
	{
		return selected;
	}

	void OnClick()
	{
		selected = category;
		Tutorial t = Tutorial.GetInstance();
		if (t != null) t.ClearCheck(Tutorial.PUSH_BUILD_TAB, category);
	}
}
