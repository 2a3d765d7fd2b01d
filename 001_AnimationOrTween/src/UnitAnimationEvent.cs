/*
 * Passes the model's OnChangeCamera animation event on to eventReceiver by SendMessage; with no
 * receiver set, or no script there handling it, nothing happens.
 */
using UnityEngine;

// モデルのアニメーションイベントを受けて eventReceiver へ伝える
public class UnitAnimationEvent : MonoBehaviour
{
	public GameObject	eventReceiver;
	public float		repeatRate;		// イベントを繰り返す間隔

	// 必殺技モーション中のカメラ切り替え
	void OnChangeCamera()
	{
		if (eventReceiver) {
			eventReceiver.SendMessage("OnChangeCamera", SendMessageOptions.DontRequireReceiver);
		}
	}
}
