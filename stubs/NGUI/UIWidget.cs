// Stands in for NGUI's UIWidget: the base of what NGUI draws. Keeps its colour, alpha and depth; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public virtual Texture mainTexture { get { return null; } }
	/// <summary>Sizes the widget to its art's pixel size.</summary>
	public virtual void MakePixelPerfect() { }
}
