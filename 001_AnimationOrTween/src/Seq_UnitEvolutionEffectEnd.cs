/*
 * Runs the closing part of the unit evolution effect. The Start coroutine parks the camera
 * animation, reads the unit IDs with fallbacks, then loads the main unit and the two sacrifice
 * units in turn, each awaited. It then starts BGM and the camera, and sets mProc to FadeIn. Update
 * waits for a fade-in that this class does not start, plays two camera clips, fades out to white
 * over 2 seconds and enters SeqList.UnitEvolutionResult. A Fire1 press in Camera0 or Camera1 skips
 * to a 0.5-second fade-out.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ユニット進化画面エフェクトシーケンス.
/// </summary>
public class Seq_UnitEvolutionEffectEnd : MonoBehaviour
{
	/// <summary>
	/// シーケンス状態.
	/// </summary>
	public enum eProc
	{
		Start = 0,
		FadeIn,
		Camera0,
		Camera1,
		FadeOut,
		End,
	}
	/// <summary>
	/// Stays Start (0) until the coroutine finishes, so Update idles while the units load.
	/// </summary>
	eProc mProc;   // プロセス

	private int unitMainId;
	private int[] unitSacrificeId = new int[2];
	public GameObject unitMainPivot;
	public GameObject[] unitSacrificePivots;
	public Camera mainCamera;
	private bool isEffectSkip;
	public AudioBGM audioBGM;
	// Use this for initialization

	IEnumerator Start()
	{
		// フェードイン後にストップ、プレイすることでカメラを初期位置にもってくる。
		yield return new WaitForSeconds(0.01f);
		mainCamera.animation.Stop();        // くそったれ,myCamera.animation.Stop()ではだめだった。
		mainCamera.animation.enabled = false;

		// ユニットIDの初期化	
		unitMainId = UnitEvolutionTmp.afterUnitID;
		Debug.Log("unitMianId = " + unitMainId);
		// A stored -1 is replaced: the main unit gets 0, the sacrifices 1 and 2.
		if (unitMainId == -1)
		{
			Debug.LogWarning("unitId is non");
			unitMainId = 0;
		}

		// Sacrifuce0
		unitSacrificeId[0] = UnitEvolutionTmp.beforeUnitID0;
		Debug.Log("unitSacrificeId[0] = " + unitSacrificeId[0]);
		if (unitSacrificeId[0] == -1)
		{
			Debug.LogWarning("unitId is non");
			unitSacrificeId[0] = 1;
		}

		// Sacrifuce1
		unitSacrificeId[1] = UnitEvolutionTmp.beforeUnitID1;
		Debug.Log("unitSacrificeId[1] = " + unitSacrificeId[1]);
		if (unitSacrificeId[1] == -1)
		{
			Debug.LogWarning("unitId is non");
			unitSacrificeId[1] = 2;
		}

		// The implicit bool is false for an unassigned or destroyed object; the pivot is then
		// looked up by the scene name "UnitMainPivot".
		if (!unitMainPivot) unitMainPivot = GameObject.Find("UnitMainPivot");
		TrainingEffectUnitMain unitMainScript = unitMainPivot.GetComponent<TrainingEffectUnitMain>();	
		// The main unit is created first and awaited, then the sacrifices in order.
		yield return StartCoroutine(unitMainScript.CreateNormalUnit(unitMainId));

		for (int i = 0; i < 2; ++i)
		{
			TrainingEffectUnitSacrifice unitSacrifece = unitSacrificePivots[i].GetComponent<TrainingEffectUnitSacrifice>();
			yield return StartCoroutine(unitSacrifece.CreateUnit(unitSacrificeId[i]));
		}

		TrainingEffectCamera tec = mainCamera.GetComponent<TrainingEffectCamera>();
		// Notified only after all three units exist.
		tec.OnFinishUnitLoad();

		// BGM
		audioBGM.Play(AudioTable.AudioBGMTraining.UnitEvolutionkyoic);
		audioBGM.isFadeOut = false;

		Debug.Log("カメラ開始");
		mainCamera.animation.enabled = true;
		mainCamera.animation.Play();
		// No fade-in is started here; the FadeIn case only waits for Fade.fadeObject.isEndFadeIn.
		mProc = eProc.FadeIn;
		yield break;
	}

	private void Update()
	{
		// Skip input counts only during Camera0 and Camera1.
		if (mProc != eProc.Start && mProc != eProc.FadeIn && mProc != eProc.FadeOut && mProc != eProc.End)
		{
			SetSkipFlagWhenPlayerTouch();
		}
		
		switch (mProc)
		{
			case eProc.Start:
				break;
			case eProc.FadeIn:
				if (Fade.fadeObject.isEndFadeIn)
				{
					mainCamera.animation.Play("EvolutionEffectCamera10");
					mProc = eProc.Camera0;
				}
				break;
			case eProc.Camera0: // アニメーション再生終了までループ
				if (!mainCamera.animation.isPlaying)
				{
					mainCamera.animation.Play("EvolutionEffectCamera11");
					mProc = eProc.Camera1;
				}
				break;
			// Entered the frame after clip 11 starts. The fade-out begins at once, so the clip
			// keeps playing under the 2-second fade.
			case eProc.Camera1:
				// フェードアウト中にBGM変更したかったので、処理を追加しました。
				audioBGM.isFadeOut = true;
				Fade.fadeObject.fadeSeconds = 2f;
				Fade.fadeObject.color = Color.white;
				Fade.fadeObject.StartFadeOut();
				mProc = eProc.FadeOut;
				break;
			case eProc.FadeOut:
				if (Fade.fadeObject.isEndFadeOut)
				{
					// Runs once, since mProc then moves to End.
					SeqList.UnitEvolutionResult.EntryLoadingNoFade();
					mProc = eProc.End;

					TrainingEffectCamera tec = mainCamera.GetComponent<TrainingEffectCamera>();
					// Stops later presses from starting another fade.
					tec.isEffectSkip = true;
					isEffectSkip = true;
				}
				break;
			case eProc.End:
				break;
		}
	}

    /// <summary>
    /// One-shot Fire1 handler. It starts a 0.5-second white fade unless a fade-out is already
    /// running or done, then forces FadeOut so Update performs the scene change.
    /// </summary>
    private void SetSkipFlagWhenPlayerTouch()
    {
        if (isEffectSkip)
        {
            return;
        }

        if (Input.GetButtonDown("Fire1"))
        {
			if (!Fade.fadeObject.isRunningFadeOut  && !Fade.fadeObject.isEndFadeOut)
			{
				Fade.fadeObject.fadeSeconds = 0.5f;
				Fade.fadeObject.color = Color.white;
				Fade.fadeObject.StartFadeOut();
			}
			mProc = eProc.FadeOut;

            TrainingEffectCamera tec = mainCamera.GetComponent<TrainingEffectCamera>();
            tec.isEffectSkip = true;
            isEffectSkip = true;
        }
    }
}
