/*
 * Loads a user's thumbnail from Resources/Thumbnail by user ID onto the renderer's material, and
 * hides the renderer when none is found.
 */
using UnityEngine;

// ユーザーのサムネイル画像を表示する
[RequireComponent(typeof(MeshRenderer))]
public class ThumbnailTexture : MonoBehaviour
{
	public bool isLoading { get; private set; }	// 読み込みは同期で終わる
	public bool isSuccess { get; private set; }

	public void ThumbnailLoad(string userId)
	{
		Texture2D tex = Resources.Load("Thumbnail/" + userId, typeof(Texture2D)) as Texture2D;
		// A missing asset loads as null.
		isSuccess = (tex != null);
		if (isSuccess) {
			renderer.material.mainTexture = tex;
		}
		renderer.enabled = isSuccess;
	}

	// サムネイルを表示しない
	public void notRenderTexture()
	{
		isSuccess = false;
		renderer.enabled = false;
	}
}
