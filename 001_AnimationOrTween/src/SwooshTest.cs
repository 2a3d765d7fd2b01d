/*
 * Stores the Animation it is given through Initialize.
 */
using UnityEngine;

// 武器の軌跡エフェクト: アバターのアニメーションに合わせて出す
public class SwooshTest : MonoBehaviour
{
	public Animation animationRoot;

	public void Initialize(Animation root)
	{
		animationRoot = root;
	}
}
