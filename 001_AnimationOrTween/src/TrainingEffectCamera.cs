using UnityEngine;

// 強化・進化演出のカメラ: ユニットの読み込みが終わってから演出し, スキップ後は演出しない
public class TrainingEffectCamera : MonoBehaviour
{
	public bool isEffectSkip;
	public bool isUnitLoaded { get; private set; }

	public void OnFinishUnitLoad()
	{
		isUnitLoaded = true;
	}
}
