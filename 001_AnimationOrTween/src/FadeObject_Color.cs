/*
 * Moves a full-screen panel's alpha toward 1 on fade-out or toward 0 on fade-in each Update,
 * unless isStop is set. Fade-out keeps its direction at alpha 1, so isEndFadeOut stays true until
 * StartFadeIn. Fade-in resets the direction to 0 on reaching 0.
 */
using UnityEngine;

/// <summary>
/// 全画面の色フェード : フェードアウトで color に染まり(α 0→1)、フェードインで戻る(α 1→0)。isStop の間は進まない
/// </summary>
public class FadeObject_Color : MonoBehaviour {
	public Color color = Color.black;
	public float fadeSeconds = 0.5f;
	public bool isStop = false;

	private float m_alpha = 0f;
	private int m_dir = 0;		// 1 : フェードアウト中, -1 : フェードイン中
	private GameObject m_panel;

	public bool isEndFadeIn { get { return m_dir <= 0 && m_alpha <= 0f; } }
	public bool isEndFadeOut { get { return m_dir >= 0 && m_alpha >= 1f; } }
	public bool isRunningFadeOut { get { return m_dir > 0 && m_alpha < 1f; } }

	/// <summary>フェード用の幕を作る</summary>
	public void Instantiate() {
		if (m_panel == null) {
			m_panel = new GameObject("FadePanel");
			m_panel.transform.parent = transform;
			m_panel.AddComponent<UISprite>();
		}
	}

	public void StartFadeOut() {
		Instantiate();
		m_dir = 1;
	}

	public void StartFadeIn() {
		Instantiate();
		m_dir = -1;
	}

	void Update() {
		if (isStop || m_dir == 0) {
			return;
		}
		// Zero or negative fadeSeconds finishes in one frame; at 0.5 s each step is deltaTime
		// times 2.
		float step = fadeSeconds > 0f ? Time.deltaTime / fadeSeconds : 1f;
		m_alpha = Mathf.Clamp01(m_alpha + step * m_dir);
		UISprite sprite = m_panel.GetComponent<UISprite>();
		sprite.color = new Color(color.r, color.g, color.b, m_alpha);
		if (m_dir < 0 && m_alpha <= 0f) {
			m_dir = 0;
		}
	}
}
