// Stands in for NGUI's UIInput: a text field. While selected it takes the typed text (backspace removes a character);
// the return key submits it: the field sends functionName with the text to eventReceiver (or its own object).
// Its label shows the text, or the default text while the field is empty and not selected.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	[SerializeField] string mText = "";
	[SerializeField] string mDefaultText = "";
	bool mSelected;

	public string text { get { return mText; } set { mText = value ?? ""; UpdateLabel(); } }

	public void UpdateDefaultText(string defaultText) { mDefaultText = defaultText ?? ""; UpdateLabel(); }

	void OnSelect(bool isSelected) { mSelected = isSelected; UpdateLabel(); }

	void OnInput(string input)
	{
		if (!mSelected) return;
		foreach (char c in input)
		{
			if (c == '\b') { if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1); }
			else if (c == '\n' || c == '\r')
			{
				mSelected = false;
				UpdateLabel();
				(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
				return;
			}
			else mText += c;
		}
		UpdateLabel();
	}

	void UpdateLabel() { if (label != null) label.text = mText.Length == 0 && !mSelected ? mDefaultText : mText; }
}
