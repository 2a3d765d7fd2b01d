/*
 * Fits label text into a width by squeezing it horizontally, truncates long strings with an
 * ellipsis, and strips characters the font can't show.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// NGUI 共通 : 幅に収める文字列表示、入力文字列の検査
/// (幅はフォントの高さ単位、つまり全角文字数くらい)
/// </summary>
public class NGUICommon
{
	// 文字列を設定し、width を超えるなら横方向だけ縮める
	public static void SetStringWithScaleAuto(UILabel label, string str, float width)
	{
		label.text = str;
		Vector3 scale = label.transform.localScale;
		float size = label.relativeSize.x;
		// Example: width 10, text 12.5 wide and scale.y 20 give scale.x 16; text within width gets
		// scale.x equal to scale.y, undoing an earlier squeeze.
		scale.x = (size > width) ? scale.y * width / size : scale.y;
		label.transform.localScale = scale;
	}

	// Font01 (英語表示) : 元の文字列が占めていた幅に収める
	public static void SetStringWithScaleAuto_Font01(UILabel label, string str)
	{
		// relativeSize is read before the new text is set, so the width kept is that of the old
		// text.
		SetStringWithScaleAuto(label, str, label.relativeSize.x);
	}

	// width 文字に収まらない文字列は切り詰めて「…」を付ける (ポップアップの項目用)
	public static string GetStringScaleAuto(UIFont font, string str, float scale, int width = 10)
	{
		// With width 10, a 12-character string becomes its first 9 characters plus the ellipsis,
		// 10 in all.
		return (str.Length <= width) ? str : str.Substring(0, width - 1) + "…";
	}

	// フォントで表示できない文字 (絵文字などサロゲートペア、制御文字) を除いた文字列
	public static string GetValidString(UIInput input)
	{
		return GetValidString(input.text);
	}

	public static string GetValidString(UILabel label)
	{
		return GetValidString(label.text);
	}

	private static string GetValidString(string str)
	{
		StringBuilder sb = new StringBuilder();
		foreach (char c in str)
		{
			// Drops both halves of surrogate pairs and every control character except newline.
			if (!char.IsSurrogate(c) && (!char.IsControl(c) || c == '\n'))
			{
				sb.Append(c);
			}
		}
		return sb.ToString();
	}
}
