/*
 * Lazily creates one persistent "Fade" GameObject, found by name or else made and marked
 * DontDestroyOnLoad. On first access each property adds its component to that object and caches it
 * in a static field, and the load component gets Init once right after it is added.
 */
using UnityEngine;

/// <summary>
/// 画面フェードとロード処理 : シーンをまたいで残るオブジェクト "Fade" に持つ
/// </summary>
public class Fade {
	private static FadeObject_Color s_fadeObject;
	private static Seq_Load_Main s_loadObject;

	private static GameObject Root() {
		GameObject go = GameObject.Find("Fade");
		if (go == null) {
			go = new GameObject("Fade");
			Object.DontDestroyOnLoad(go);
		}
		return go;
	}

	public static FadeObject_Color fadeObject {
		get {
			if (s_fadeObject == null) {
				s_fadeObject = Root().AddComponent<FadeObject_Color>();
			}
			return s_fadeObject;
		}
	}

	public static Seq_Load_Main loadObject {
		get {
			if (s_loadObject == null) {
				s_loadObject = Root().AddComponent<Seq_Load_Main>();
				s_loadObject.Init();
			}
			return s_loadObject;
		}
	}
}
