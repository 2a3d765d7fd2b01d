using UnityEngine;

/// <summary>
/// スクロールバーの上下ボタン : 押すと num 段のうち1段ぶんスクロールバーを動かす
/// </summary>
public class ScrollBarBtn : MonoBehaviour
{
	public UIScrollBar	scrollBar;
	public bool			up;			// 上ボタンなら true
	public int			num = 1;	// スクロールできる段数

	void OnClick()
	{
		scrollBar.scrollValue = Mathf.Clamp01(scrollBar.scrollValue + (up ? -1f : 1f) / num);
	}
}
