/*
 * Plays background music by index into bgmAssetBundleKey and fades the volume in or out over one
 * second in Update. The map music cycles through tracks 4, 5 and 6: the current track and its
 * repeat count live in MapDef, while the cycle position is a static field shared by every
 * instance.
 */
using UnityEngine;

/// <summary>
/// BGM再生 : 番号で鳴らす。マップでは街の曲を順に流す (MapDef.nowMapBgmID)
/// </summary>
public class AudioBGM : MonoBehaviour
{
	// BGM名 (アセットバンドルのキー) : 番号順
	public static string[] bgmAssetBundleKey = new string[] {
		"bgm_title",		// 0 タイトル
		"bgm_battle01",		// 1 戦闘
		"bgm_menu",			// 2 メニュー
		"bgm_battle02",		// 3 戦闘
		"bgm_map01",		// 4 街
		"bgm_map02",		// 5 街
		"bgm_map03",		// 6 街
		"bgm_mafia",		// 7 マフィア
		"bgm_march",		// 8 襲撃 (MapDef.BGM_MARCH)
		"bgm_training",		// 9 強化・進化
	};

	// 街で順に流す曲
	private static readonly int[] mapBgmID = new int[] { 4, 5, 6 };
	private static int mapBgmNo = 0;

	private const float FADE_SECONDS = 1.0f;

	public AudioSource	audioSourceBGM;
	public bool			isFadeIn	= false;
	public bool			isFadeOut	= false;

	void Awake()
	{
		audioSourceBGM = gameObject.AddComponent<AudioSource>();
		audioSourceBGM.playOnAwake = false;
		audioSourceBGM.loop = true;
	}

	void Update()
	{
		if (isFadeOut) {
			// Fade-out wins over fade-in; at 60 fps each frame lowers volume by about 0.017, and
			// reaching 0 calls Stop, which clears isFadeOut.
			audioSourceBGM.volume -= Time.deltaTime / FADE_SECONDS;
			if (audioSourceBGM.volume <= 0f) {
				audioSourceBGM.volume = 0f;
				Stop();
			}
		} else if (isFadeIn) {
			audioSourceBGM.volume += Time.deltaTime / FADE_SECONDS;
			if (audioSourceBGM.volume >= 1f) {
				audioSourceBGM.volume = 1f;
				isFadeIn = false;
			}
		}
	}

	public void Play(int id)
	{
		audioSourceBGM.clip = Resources.Load("Sound/BGM/" + bgmAssetBundleKey[id], typeof(AudioClip)) as AudioClip;
		// isFadeIn must be set before Play for the track to start silent and rise.
		audioSourceBGM.volume = isFadeIn ? 0f : 1f;
		audioSourceBGM.Play();
	}

	public void Stop()
	{
		audioSourceBGM.Stop();
		isFadeOut = false;
	}

	// 街のBGMを変える (襲撃など)
	public void PlayMapBGM(int id)
	{
		MapDef.nowMapBgmID = id;
		MapDef.nowMapBgmRepCnt = 0;
		Play(id);
	}

	// 街のBGMをもう一度流す
	public void PlayMapBGM_Repeat()
	{
		MapDef.nowMapBgmRepCnt++;
		Play(MapDef.nowMapBgmID);
	}

	// 次の街のBGMにする
	public void SetPlayMapBGM_Next()
	{
		// Only picks the next track, with 6 wrapping back to 4; PlayMapBGM_Repeat or Play starts
		// it.
		mapBgmNo = (mapBgmNo + 1) % mapBgmID.Length;
		MapDef.nowMapBgmID = mapBgmID[mapBgmNo];
		MapDef.nowMapBgmRepCnt = 0;
	}

	// ゲーム開始時 : 街の最初のBGMから
	public static void SetRepeatMapBGM_StartBgmID()
	{
		mapBgmNo = 0;
		MapDef.nowMapBgmID = mapBgmID[mapBgmNo];
		MapDef.nowMapBgmRepCnt = 0;
	}
}
