/*
 * Plays one of four short clips, loaded at Awake from Resources as jingle_00 to jingle_03, on its
 * own non-looping source; callers poll IsPlayJingle to learn when it has ended.
 */
using UnityEngine;

/// <summary>
/// ジングル再生 : 勝敗・進化結果などの短い曲。鳴らしている間はBGMを止めておく
/// </summary>
public class AudioJingle : MonoBehaviour
{
	public const int JINGLE_NUM = 4;

	private AudioClip[]	audioClipJingle;
	private AudioSource	audioSource;

	void Awake()
	{
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;
		audioClipJingle = new AudioClip[JINGLE_NUM];
		for (int i = 0; i < JINGLE_NUM; i++) {
			audioClipJingle[i] = Resources.Load("Sound/Jingle/jingle_" + i.ToString("00"), typeof(AudioClip)) as AudioClip;
		}
	}

	public void Play(int id)
	{
		audioSource.clip = audioClipJingle[id];
		audioSource.loop = false;
		audioSource.Play();
	}

	public bool IsPlayJingle()
	{
		return audioSource.isPlaying;
	}
}
