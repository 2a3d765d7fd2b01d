// Stands in for NGUI's UISprite and UISlicedSprite: a sprite of an atlas, named by spriteName.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	/// <summary>The atlas entry of spriteName; a blank one when the art is missing.</summary>
	public UIAtlas.Sprite sprite { get { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : new UIAtlas.Sprite { name = mSpriteName }; } }
	public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } }

	/// <summary>Scales the sprite to its pixel size in the atlas (kept as it is when the art is missing).</summary>
	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = sprite;
		Rect r = mAtlas != null ? mAtlas.ToPixels(sp.outer) : sp.outer;
		if (r.width > 0f && r.height > 0f) transform.localScale = new Vector3(Mathf.Round(r.width), Mathf.Round(r.height), 1f);
	}
}

public class UISlicedSprite : UISprite { }
