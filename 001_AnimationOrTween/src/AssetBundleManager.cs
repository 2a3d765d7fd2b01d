/*
 * Keeps downloaded asset bundles in one static dictionary keyed by URL and version, so a bundle
 * fetched by downloadAssetBundle can later be looked up by getAssetBundle and released by Unload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 読み込んだアセットバンドルの管理 (URL とバージョンごと)
/// </summary>
public class AssetBundleManager
{
	private static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

	private static string Key(string url, int version)
	{
		// For "a.unity3d" at version 2 the key is "a.unity3d?v=2".
		return url + "?v=" + version;
	}

	public static AssetBundle getAssetBundle(string url, int version)
	{
		AssetBundle bundle;
		bundles.TryGetValue(Key(url, version), out bundle);
		return bundle;
	}

	public static IEnumerator downloadAssetBundle(string url, int version)
	{
		// Web経由でアセットバンドルダウン (キャッシュにあればそこから)
		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		yield return www;

		// A failed download stores nothing, so getAssetBundle still returns null for it.
		if (www.error != null)
		{
			// 落とせなかった
			Debug.Log(www.error);
			yield break;
		}
		bundles[Key(url, version)] = www.assetBundle;
	}

	public static void Unload(string url, int version, bool allObjects)
	{
		string key = Key(url, version);
		AssetBundle bundle;
		if (bundles.TryGetValue(key, out bundle)) {
			bundle.Unload(allObjects);
			bundles.Remove(key);
		}
	}
}
