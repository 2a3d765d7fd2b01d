using UnityEngine;

// 強化・進化演出のカメラ: ユニットの読み込みが終わってから演出し, スキップ後は演出しない
// 最後のカメラアニメーションが終わると白くフェードアウトする (シーケンスはフェードアウトの終わりを待って次へ進む)
public class TrainingEffectCamera : MonoBehaviour
{
	private static readonly string[] LAST_CLIPS = { "EvolutionEffectCamera2", "EvolutionEffectCamera10" };

	public bool isEffectSkip;
	public bool isUnitLoaded { get; private set; }

	private bool mLastClip;

	public void OnFinishUnitLoad()
	{
		isUnitLoaded = true;
	}

	void Update()
	{
		if (!isUnitLoaded || isEffectSkip) {
			return;
		}
		bool playing = System.Array.Exists(LAST_CLIPS, animation.IsPlaying);
		if (mLastClip && !playing) {
			isEffectSkip = true;
			Fade.fadeObject.fadeSeconds = 2f;
			Fade.fadeObject.color = Color.white;
			Fade.fadeObject.StartFadeOut();
		}
		mLastClip = playing;
	}
}
