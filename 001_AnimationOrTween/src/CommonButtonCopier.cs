/*
 * Tints the button with the locked color when deny is true, else unlocked.
 */
using UnityEngine;

/// <summary>
/// 共通ボタン : 押せない時は灰色、押せる時は元の色にする
/// </summary>
public class CommonButtonCopier : MonoBehaviour
{
	public void SetColor(bool deny)
	{
		MenuTools.SetColorTint(transform, deny ? MenuDefine.colorLocked : MenuDefine.colorUnlocked);
	}
}
