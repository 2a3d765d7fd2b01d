/*
 * Finishes the start-up asset bundle step at once: DLStart fills the loading bar and sets isFinish
 * without fetching anything, while getUrl and getVer give each bundle's address and version.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ゲーム開始時のアセットバンドル一括ダウンロードと、各アセットバンドルの URL・バージョン
/// この環境で配るアセットバンドルはない : すべてキャッシュ済みのときと同じく、落とすものなしで終わる
/// </summary>
public class AssetBundleDownload : MonoBehaviour
{
	private const int VERSION = 1;

	public bool isFinish = false;

	private UISlider slider;

	public void GetLoadingBar(GameObject loading)
	{
		if (loading != null) {
			slider = loading.GetComponent<UISlider>();
		}
	}

	public IEnumerator DLStart()
	{
		if (slider != null) {
			slider.sliderValue = 1f;
		}
		isFinish = true;
		yield break;
	}

	public static string getUrl(string name)
	{
		// For name "x" this gives serverURL followed by "assetbundle/x.unity3d".
		return defineURL.serverURL + "assetbundle/" + name + ".unity3d";
	}

	public static int getVer(string name)
	{
		return VERSION;
	}
}
