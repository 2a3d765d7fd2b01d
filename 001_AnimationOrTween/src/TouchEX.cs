/*
 * Answers, by index, whether a finger is held, just pressed or just released; when fewer touches
 * exist than the index, it asks the mouse button of that number instead. Every query except GetPos
 * and GetDrawPos answers false while isTouchExEnable is false, so IsDown and IsUp can both be
 * false at once.
 */
using UnityEngine;

/// <summary>
/// タッチ入力 (端末のタッチ、なければマウス)。isTouchExEnable が false の間は何も押されていない
/// </summary>
public class TouchEX {
	public static bool isTouchExEnable = true;

	public static Vector2 GetPos(int id) {
		// The touch with this index wins whenever it exists; otherwise id is read as a mouse
		// button, so id 1 with one finger down asks about the second mouse button.
		if (Input.touchCount > id) {
			return Input.GetTouch(id).position;
		}
		return Input.mousePosition;
	}

	/// <summary>押している</summary>
	public static bool IsDown(int id) {
		if (!isTouchExEnable) return false;
		if (Input.touchCount > id) {
			TouchPhase phase = Input.GetTouch(id).phase;
			return phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
		}
		return Input.GetMouseButton(id);
	}

	/// <summary>押した瞬間</summary>
	public static bool IsDownBegan(int id) {
		if (!isTouchExEnable) return false;
		if (Input.touchCount > id) {
			return Input.GetTouch(id).phase == TouchPhase.Began;
		}
		return Input.GetMouseButtonDown(id);
	}

	/// <summary>離している</summary>
	public static bool IsUp(int id) {
		if (!isTouchExEnable) return false;
		return !IsDown(id);
	}

	/// <summary>離した瞬間</summary>
	public static bool IsUpBegan(int id) {
		if (!isTouchExEnable) return false;
		if (Input.touchCount > id) {
			TouchPhase phase = Input.GetTouch(id).phase;
			return phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
		}
		return Input.GetMouseButtonUp(id);
	}

	/// <summary>画面座標をカメラから見たワールド座標にする</summary>
	public static Vector2 GetDrawPos(Camera camera, Vector2 pos) {
		return camera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f));
	}
}
