/*
 * Carries only the isEffectSkip flag and an OnFinishUnitLoad callback that does nothing.
 */
using UnityEngine;

// 強化・進化演出のカメラ: 演出はシーケンスがカメラのアニメーションで進め, スキップ後はその印を持つ
public class TrainingEffectCamera : MonoBehaviour
{
	public bool isEffectSkip;

	public void OnFinishUnitLoad()
	{
	}
}
