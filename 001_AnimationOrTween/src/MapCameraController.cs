/*
 * Turns touch input into a camera centre (cameraPos) and a zoom (scale). Every LateUpdate then
 * applies them to gobjMap as position -cameraPos × scale with a uniform scale. cameraPos is
 * clamped to ±RANGE_X and ±RANGE_Y, and scale to scaleMin through scaleMax. updateFrame records
 * the frame of the last real change for IsCameraUpdate.
 */
using UnityEngine;

// 街マップのカメラ : ドラッグで移動、ピンチで拡大縮小。
// 建物などを置いた親 (gobjMap) を、カメラ位置の分ずらして拡大率を掛ける (地面は MapLand が同じ計算で置く)
public class MapCameraController : MonoBehaviour {
	public GameObject	gobjMap;				// 動かすマップの親
	public float		scaleMin = 1.0f;
	public float		scaleMax = 3.0f;
	public float		scale = 2.0f;

	// カメラが動ける範囲 (マップの端、グローバル座標)
	private const float RANGE_X = MapDef.CHIP_WIDTH * MapDef.WORLD_X / 2;
	private const float RANGE_Y = MapDef.CHIP_HEIGHT * MapDef.WORLD_Y / 2;

	private Vector2	cameraPos = Vector2.zero;		// 画面の中心のグローバル座標 (最初は AREA_CENTER)
	private bool	isValid = true;
	private bool	isDrag = false;
	private int		updateFrame = 0;				// 最後に動いたフレーム
	private Vector2	touchStartPos;
	private Vector2	touchOldPos;
	private float	pinchOldDist = 0f;

	void Update() {
		if (!isValid) {
			isDrag = false;
			pinchOldDist = 0f;
			return;
		}

		// ピンチ
		if (Input.touchCount >= 2) {
			// The first pinch frame only stores the distance. Later frames scale by the ratio.
			// Example: fingers going from 100 to 150 pixels apart at scale 2 ask for 3, which is
			// then clamped.
			float dist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
			if (pinchOldDist > 0f) {
				SetScale(scale * dist / pinchOldDist);
			}
			pinchOldDist = dist;
			isDrag = false;
			return;
		}
		bool wasPinch = pinchOldDist > 0f;
		pinchOldDist = 0f;

		// ドラッグ : フリック距離を超えたら動かす
		Vector2 pos = TouchEX.GetPos(0);
		// After a pinch the remaining finger becomes the new drag origin, so the map does not jump
		// by the distance the fingers moved.
		if (wasPinch) {
			touchStartPos = pos;
			touchOldPos = pos;
		}
		if (TouchEX.IsDownBegan(0)) {
			touchStartPos = pos;
			touchOldPos = pos;
			isDrag = false;
		} else if (TouchEX.IsDown(0)) {
			if (!isDrag && Vector2.Distance(touchStartPos, pos) >= MapDef.TAP_DISTANCE) {
				isDrag = true;
			}
			if (isDrag) {
				// Dividing by scale keeps the map under the finger. Example: a 40-pixel drag at
				// scale 2 moves the camera 20 units the opposite way.
				SetCameraPos(cameraPos - (pos - touchOldPos) / scale);
			}
			touchOldPos = pos;
		} else {
			isDrag = false;
		}
	}

	void LateUpdate() {
		Vector2 range = GetRangeFromBasePos();
		gobjMap.transform.localPosition = new Vector3(range.x * scale, range.y * scale, gobjMap.transform.localPosition.z);
		gobjMap.transform.localScale = new Vector3(scale, scale, 1f);
	}

	private void SetCameraPos(Vector2 pos) {
		pos.x = Mathf.Clamp(pos.x, -RANGE_X, RANGE_X);
		pos.y = Mathf.Clamp(pos.y, -RANGE_Y, RANGE_Y);
		if (pos != cameraPos) {
			cameraPos = pos;
			updateFrame = Time.frameCount;
		}
	}

	private void SetScale(float newScale) {
		newScale = Mathf.Clamp(newScale, scaleMin, scaleMax);
		if (newScale != scale) {
			scale = newScale;
			updateFrame = Time.frameCount;
		}
	}

	// タッチでの移動・拡大縮小の有効/無効
	public void SetValid(bool flag) {
		isValid = flag;
	}

	// 一番引いた大きさ (領土拡張の選択)
	public void SetScaleMin() {
		SetScale(scaleMin);
	}

	public float GetScale() {
		return scale;
	}

	// 画面の中心のグローバル座標
	public Vector2 GetCameraPos() {
		return cameraPos;
	}

	// グローバル座標の原点から見た描画の基準 (描画座標 = (グローバル座標 + これ) * 拡大率)
	public Vector2 GetRangeFromBasePos() {
		return -cameraPos;
	}

	// このフレームか前のフレームで動いたか (Update の順番によらずクリッピングし直せる)
	public bool IsCameraUpdate() {
		// Example: a change in frame 100 reads true in frames 100 and 101 and false from frame
		// 102.
		return Time.frameCount - updateFrame <= 1;
	}

	// 最初の位置から動いた分をマップ座標で
	public Vector2 GetCameraMove_MapPosOfset() {
		float x = cameraPos.x / (MapDef.CHIP_WIDTH * 2);
		float y = cameraPos.y / (MapDef.CHIP_HEIGHT * 2);
		// Example: cameraPos (CHIP_WIDTH × 2, 0) gives x 1 and y 0, which becomes the map offset
		// (1, -1).
		return new Vector2(Mathf.Round(x - y), Mathf.Round(-x - y));
	}
}
