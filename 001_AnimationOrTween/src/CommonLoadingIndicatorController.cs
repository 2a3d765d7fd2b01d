/*
 * Shows every child while either the dark flag or the draw flag is set and hides them when both
 * are clear; Draw only sets the dark flag.
 */
using UnityEngine;

/// <summary>
/// 通信中のローディングインジケーター(くるくると暗幕) : 子を表示/非表示にする
/// Draw/SetDark で暗幕付きの表示、SetDrawFlag で表示だけを切り替える
/// </summary>
public class CommonLoadingIndicatorController : MonoBehaviour
{
	private bool mDark;
	private bool mDrawFlag;

	public static CommonLoadingIndicatorController GetInstance()
	{
		// Searches the scene on every call.
		return FindObjectOfType(typeof(CommonLoadingIndicatorController)) as CommonLoadingIndicatorController;
	}

	public void Draw(bool dark)
	{
		SetDark(dark);
	}

	public void SetDark(bool dark)
	{
		mDark = dark;
		Refresh();
	}

	public void SetDrawFlag(bool flag)
	{
		mDrawFlag = flag;
		Refresh();
	}

	private void Refresh()
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(mDark || mDrawFlag);
		}
	}
}
