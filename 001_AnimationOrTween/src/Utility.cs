/*
 * Sets a label's text and squeezes it horizontally to fit a width.
 */
using UnityEngine;

/// <summary>
/// 汎用処理
/// </summary>
public class Utility
{
	// ラベルに文字列を入れ、幅 width に収まらなければ横だけ縮める (縦のスケールが文字の大きさ)
	public static void LabelSetWidthScaleFormat(GameObject labelObj, string text, float width)
	{
		UILabel label = labelObj.GetComponent<UILabel>();
		label.text = text;
		Vector3 scale = labelObj.transform.localScale;
		float textWidth = label.relativeSize.x * scale.y;
		// relativeSize.x 200 at y scale 20 is 4000 wide; with width 3000 the x scale becomes 15,
		// otherwise it matches y.
		scale.x = (textWidth > width) ? width / label.relativeSize.x : scale.y;
		labelObj.transform.localScale = scale;
	}
}
