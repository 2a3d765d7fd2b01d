/*
 * Switches a button's colliders and tint between the unlocked and locked colors.
 */
using UnityEngine;

/// <summary>
/// ボタンの有効/無効 : 無効ならコライダーを切って灰色にする
/// </summary>
public class ButtonDisabler : MonoBehaviour
{
	public void EnableButton(bool enable)
	{
		MenuTools.SetColliderEnable(transform, enable);
		MenuTools.SetColorTint(transform, enable ? MenuDefine.colorUnlocked : MenuDefine.colorLocked);
	}
}
