/*
 * Plays numbered sound effects, loaded at Awake from Resources as se_00 to se_43, through one
 * AudioSource, so starting a new effect cuts off the one playing.
 */
using UnityEngine;

/// <summary>
/// 効果音再生 : シーン内のオブジェクト "AudioSE" に持つ。番号で鳴らす
/// </summary>
public class AudioSE : MonoBehaviour
{
	public const int SE_NUM = 44;

	// 戦闘SE
	public enum eBTLSE
	{
		eBtlSE_Down = 28,
	}

	public AudioClip[]	audioClipSE;

	private AudioSource	audioSource;
	private static AudioSE instance;

	void Awake()
	{
		instance = this;
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;
		audioClipSE = new AudioClip[SE_NUM];
		for (int i = 0; i < SE_NUM; i++) {
			audioClipSE[i] = Resources.Load("Sound/SE/se_" + i.ToString("00"), typeof(AudioClip)) as AudioClip;
		}
	}

	public static AudioSE GetInstance()
	{
		// Covers calls made before this object's Awake has run by searching the scene.
		if (instance == null) {
			instance = FindObjectOfType(typeof(AudioSE)) as AudioSE;
		}
		return instance;
	}

	public void Play(int id)
	{
		audioSource.clip = audioClipSE[id];
		audioSource.Play();
	}

	public bool IsPlay()
	{
		return audioSource.isPlaying;
	}
}
