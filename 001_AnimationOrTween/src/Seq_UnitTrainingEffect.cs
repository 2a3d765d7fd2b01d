/*
 * Start loads the sacrifice units one at a time, then starts the BGM, camera animation and fade-in
 * and sets mStart; Update waits for the camera to stop, fades to white and enters UnitTraining
 * once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユニット強化画面エフェクトシーケンス : 素材のユニットを並べてカメラを動かし, 白くフェードアウトして強化画面へ戻る.
/// </summary>
public class Seq_UnitTrainingEffect : MonoBehaviour
{
	public GameObject[] unitSacrificePivots;
	public Camera mainCamera;
	public AudioBGM audioBGM;

	private bool mStart;
	private bool mEnd;

	IEnumerator Start()
	{
		List<int> sacrificeID = UnitTrainingTmp.GetSacrificeID();
		// Shows at most as many units as there are pivots; each load finishes before the next
		// starts.
		for (int i = 0; i < sacrificeID.Count && i < unitSacrificePivots.Length; ++i)
		{
			TrainingEffectUnitSacrifice unitSacrifice = unitSacrificePivots[i].GetComponent<TrainingEffectUnitSacrifice>();
			yield return StartCoroutine(unitSacrifice.CreateUnit(sacrificeID[i]));
		}
		mainCamera.GetComponent<TrainingEffectCamera>().OnFinishUnitLoad();

		// BGM
		audioBGM.Play(AudioTable.AudioBGMTraining.UnitEvolutionkyoic);
		audioBGM.isFadeOut = false;

		mainCamera.animation.Play();
		Fade.fadeObject.StartFadeIn();
		mStart = true;
	}

	private void Update()
	{
		if (!mStart || mEnd)
		{
			return;
		}

		// カメラが終わったら白くフェードアウト
		if (!mainCamera.animation.isPlaying && !Fade.fadeObject.isRunningFadeOut && !Fade.fadeObject.isEndFadeOut)
		{
			audioBGM.isFadeOut = true;
			Fade.fadeObject.fadeSeconds = 2f;
			Fade.fadeObject.color = Color.white;
			Fade.fadeObject.StartFadeOut();
		}
		if (Fade.fadeObject.isEndFadeOut)
		{
			SeqList.UnitTraining.EntryLoadingNoFade();
			mEnd = true;
		}
	}
}
