// Stands in for NGUI's UILabel (a line of text in a font) and UIFont. Fonts have no glyphs here: a label measures
// its text as half an em per Latin character and an em per other character.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont font { get { return mFont; } set { mFont = value; } }
	public string processedText { get { return mText; } }

	/// <summary>The printed size in ems: the widest line's width and the number of lines.</summary>
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			float width = 0f;
			foreach (string line in lines)
			{
				float w = 0f;
				foreach (char c in line) w += c < 0x100 ? 0.5f : 1f;
				width = Mathf.Max(width, w);
			}
			return new Vector2(width, lines.Length);
		}
	}
}

public class UIFont : MonoBehaviour { }
