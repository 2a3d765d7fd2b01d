/*
 * Stores an Animation reference that callers set through SetAnimationRoot.
 */
using UnityEngine;

// 武器モーションに付くエフェクト: アバターのアニメーションに合わせて出す
public class EffectAnim : MonoBehaviour
{
	public Animation animationRoot;

	public void SetAnimationRoot(Animation root)
	{
		animationRoot = root;
	}
}
