// Stands in for SpriteManager 2's SpriteRoot (the base of its sprites), CSpriteFrame (one frame of a sprite in an
// atlas) and TextureAnim (a named sequence of frames): the project's ISprite* interfaces name them and call nothing.
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
	/// <summary>Where a sprite's mesh sits against its object's position.</summary>
	public enum ANCHOR_METHOD { UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, TEXTURE_OFFSET }
}

public class CSpriteFrame { }

public class TextureAnim { }
