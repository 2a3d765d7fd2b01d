using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BustUpLoader : MonoBehaviour
{
	#region 静的メンバー
	// かなりデカい(100Mb以上)でDictionaryはGCが動く
	// グループがかならずセットになったAssetBundleになるのでグループを含めた比較を行う
	// キー：partsID、生賀クエストID
	private static Dictionary<string, AssetBundle> dicBustAB = new Dictionary<string, AssetBundle>();

	// ロードAssetBundleから取り出したゲームオブジェクト
	public GameObject bustUpGameObject { get { return bustAB.mainAsset as GameObject; } }
	#endregion

	#region メンバー
	// アセットバンドルの中身の部品保持する
	private AssetBundle bustAB;
	private System.Action Success;
	private System.Action Error;
	/// <summary>
	/// True while no load is running on this instance; loadBustUp clears it on entry and sets it
	/// again on both the cached and the downloaded path.
	/// </summary>
	public bool isFinish = true;
	#endregion

	void Start()
	{
		if (dicBustAB == null)
		{
			dicBustAB.Clear();
		}
	}

	/// <summary>
	/// 読み込み
	/// </summary>
	public void StartLoad(string bustupName, System.Action success, System.Action error = null)
	{
		StartCoroutine(loadBustUp(bustupName, success, error));
	}

	/// <summary>
	/// 指定アセットバンドル読み込み
	/// </summary>
	/// <returns></returns>
	private IEnumerator loadBustUp(string bustupName, System.Action success, System.Action error)
	{
		// A second StartLoad waits here one frame at a time, so overlapping loads on one instance
		// run one after another.
		while (!isFinish)
		{
			yield return isFinish;
		}
		isFinish = false;
		Success = success;
		Error = error;
		if (dicBustAB.ContainsKey(bustupName))
		{
			bustAB = dicBustAB[bustupName];
			if (Success != null)
			{
				Success();
			}
			
			isFinish = true;
			yield break;
		}
		// Web経由でアセットバンドルダウン
		WWW www = WWW.LoadFromCacheOrDownload(AssetBundleDownload.getUrl(bustupName), ((int)AssetBundleDownload.getVer(bustupName)));
		yield return www;
		
		// On failure bustAB keeps its previous value and nothing is cached, so a later call for
		// this name tries the download again.
		if (www.error != null)
		{
			// 落とせなかった
			Debug.Log(www.error);
			if (Error != null)
			{
				Error();
			}
		}
		else
		{
			// ダウンロード完了!!!
			bustAB = www.assetBundle;
			dicBustAB.Add(bustupName, bustAB);

			if (Success != null)
			{
				Success();
			}
		}
		isFinish = true;
	}
	
	/// <summary>
	/// 全データ解放
	/// </summary>
	public static void AllDataUnload()
	{
		// Unload(true) also unloads every asset already loaded from each bundle, not just the
		// bundle data.
		foreach (KeyValuePair<string, AssetBundle> n in dicBustAB)
		{
			// 完全解放
			n.Value.Unload(true);
		}
		dicBustAB.Clear();
		Debug.Log("BustUp Asset All Unload");
	}
}
