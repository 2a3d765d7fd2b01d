/*
 * Darkens the menu button's tint while it is held and restores it on release, unless deny is set.
 */
using UnityEngine;

/// <summary>
/// メニューのボタン色 : 押している間は暗くする。deny(押せない状態)の時は色を変えない
/// </summary>
public class MenuUIButtonColor : MonoBehaviour
{
	public bool deny = false;

	void OnPress(bool isPressed)
	{
		if (!deny)
		{
			MenuTools.SetColorTint(transform, isPressed ? MenuDefine.colorLocked : MenuDefine.colorUnlocked);
		}
	}
}
