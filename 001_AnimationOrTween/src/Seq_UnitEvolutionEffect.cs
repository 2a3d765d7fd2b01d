/*
 * Runs the intro of the unit evolution effect, in two phases. The coroutine Start first parks the
 * camera animation, reads the three unit IDs from UnitEvolutionTmp and loads the two sacrifice
 * units one after the other. It then starts BGM, the camera clip and a fade-in, and sets mProc to
 * FadeIn. After that, Update advances mProc once per frame: wait for the fade-in, chain three
 * camera clips, start a 2-second white fade-out, then enter SeqList.UnitEvolution. During the
 * camera states, a Fire1 press jumps straight to a shorter fade-out.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ユニット進化画面エフェクトシーケンス.
/// </summary>
public class Seq_UnitEvolutionEffect : MonoBehaviour 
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
		Camera2,
		Camera3,
		Attack,
		FadeOut,
		End,
	}
	/// <summary>
	/// Starts at the enum default Start (0), so Update does nothing until the Start coroutine has
	/// finished loading and sets FadeIn.
	/// </summary>
	eProc mProc;   // プロセス
	
	private int unitMainId;
	private int[] unitSacrificeId = new int[2];
	public GameObject unitMainPivot;
	public GameObject[] unitSacrificePivots;
	public Camera mainCamera;
	private bool isEffectSkip;
	public AudioBGM audioBGM;

	IEnumerator Start()
	{
		// フェードイン後にストップ、プレイすることでカメラを初期位置にもってくる。
		yield return new WaitForSeconds(0.01f);
		mainCamera.animation.Stop();        // くそったれ,myCamera.animation.Stop()ではだめだった。
		// Kept disabled while the units load; it is re-enabled just before the fade-in.
		mainCamera.animation.enabled = false;

		// ユニットIDの初期化	
		unitMainId = UnitEvolutionTmp.afterUnitID;
		Debug.Log("unitMianId = " + unitMainId);
		// -1 means no ID was stored, so fixed fallback IDs are used instead: 0 for the main unit,
		// 1 and 2 for the sacrifices.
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

		// ユニットメインは今回出ません。

		// ユニット進化では、使用ユニットが二体しか選択できないので、決め打ちする。
		for (int i = 0; i < 2; ++i)
		{
			// Each of the first two pivots must carry TrainingEffectUnitSacrifice. Each creation
			// is awaited, so unit 1 starts loading only after unit 0 is done.
			TrainingEffectUnitSacrifice unitSacrifece = unitSacrificePivots[i].GetComponent<TrainingEffectUnitSacrifice>();
			yield return StartCoroutine(unitSacrifece.CreateUnit(unitSacrificeId[i]));
		}

		TrainingEffectCamera tec = mainCamera.GetComponent<TrainingEffectCamera>();
		tec.OnFinishUnitLoad();

		// BGM
		audioBGM.Play(AudioTable.AudioBGMTraining.UnitEvolutionkyoic);
		// Set back to true in the Attack state, when the white fade-out begins.
		audioBGM.isFadeOut = false;

		Debug.Log("カメラ開始");
		mainCamera.animation.enabled = true;
		mainCamera.animation.Play();
		// フェードイン処理追加
		Fade.fadeObject.StartFadeIn();
		mProc = eProc.FadeIn;

		Debug.Log("Start終了！");
		yield break;
	}

	private void Update()
	{
		// Skip input is read only in Camera0–Camera2 and Attack. It is ignored before loading
		// ends, while fading, and after the end.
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
					mainCamera.animation.Play("EvolutionEffectCamera0");
					mProc = eProc.Camera0;
				}
				break;
			// Polled every frame; once isPlaying turns false, the next clip starts.
			case eProc.Camera0: // アニメーション再生終了までループ
				if (!mainCamera.animation.isPlaying)
				{
					mainCamera.animation.Play("EvolutionEffectCamera1");
					mProc = eProc.Camera1;
				}
				break;
			case eProc.Camera1:
				if (!mainCamera.animation.isPlaying)
				{
					mainCamera.animation.Play("EvolutionEffectCamera2");
					mProc = eProc.Camera2;
				}
				break;
			case eProc.Camera2:
				if (!mainCamera.animation.isPlaying)
				{
					mProc = eProc.Attack;
				}
				break;
			// Lasts a single frame: it starts the 2-second fade and moves straight to FadeOut.
			case eProc.Attack:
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
					// Runs once, because End does nothing further.
					SeqList.UnitEvolution.EntryLoadingNoFade();
					mProc = eProc.End;

					TrainingEffectCamera tec = mainCamera.GetComponent<TrainingEffectCamera>();
					// Marks the skip as used, so the skip handler cannot start another fade.
					tec.isEffectSkip = true;
					isEffectSkip = true;
				}
				break;
			case eProc.End:
				break;
		}
	}

    /// <summary>
    /// Acts on the first Fire1 press only, because isEffectSkip makes it one-shot. It forces mProc
    /// to FadeOut, so Update's FadeOut case waits for the fade to end and then loads the next
    /// sequence.
    /// </summary>
    private void SetSkipFlagWhenPlayerTouch()
    {
        if (isEffectSkip == true)
        {
            return;
        }

        if (Input.GetButtonDown("Fire1"))
        {
			// Only starts a fade if none is running or finished. Example: a press during Attack
			// runs before the switch, so a 0.5-second fade starts, mProc becomes FadeOut and the
			// Attack 2-second fade never starts.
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
