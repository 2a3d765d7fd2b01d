// Stands in for NGUI's UIAtlas: a texture holding named sprites, each an outer and an inner rectangle
// in pixels or in texture coordinates.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public enum Coordinates { Pixels, TexCoords }

	[System.Serializable]
	public class Sprite
	{
		public string name = "";
		public Rect outer, inner;
	}

	public Material spriteMaterial;
	public List<Sprite> spriteList = new List<Sprite>();
	[SerializeField] Coordinates mCoordinates = Coordinates.Pixels;

	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }

	/// <summary>Changing it converts every sprite's rectangles to the new kind.</summary>
	public Coordinates coordinates
	{
		get { return mCoordinates; }
		set
		{
			if (mCoordinates == value) return;
			Texture tex = texture;
			if (tex != null)
				foreach (Sprite s in spriteList)
				{
					s.outer = Convert(s.outer, tex, value);
					s.inner = Convert(s.inner, tex, value);
				}
			mCoordinates = value;
		}
	}

	/// <summary>The sprite of that name; missing art is a blank sprite.</summary>
	public Sprite GetSprite(string name)
	{
		foreach (Sprite s in spriteList) if (s.name == name) return s;
		return new Sprite { name = name };
	}

	internal Rect ToPixels(Rect r) { Texture tex = texture; return mCoordinates == Coordinates.Pixels || tex == null ? r : Convert(r, tex, Coordinates.Pixels); }

	static Rect Convert(Rect r, Texture tex, Coordinates to)
	{
		float w = tex.width, h = tex.height;
		return to == Coordinates.Pixels ? new Rect(r.x * w, (1f - r.y - r.height) * h, r.width * w, r.height * h)
			: new Rect(r.x / w, 1f - (r.y + r.height) / h, r.width / w, r.height / h);
	}
}
