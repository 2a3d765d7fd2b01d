using UnityEngine;

/// <summary>
/// レンダラーの無い NGUI のオブジェクトでも、再生中のアニメーションを毎フレーム反映させる
/// </summary>
public class AnimationUpdater : MonoBehaviour
{
	void LateUpdate()
	{
		if (animation.isPlaying)
		{
			animation.Sample();
		}
	}
}
