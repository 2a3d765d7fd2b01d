using UnityEngine;

/// <summary>
/// Attaching this script to a camera will automatically adjust the camera's rect and size values
/// based on the specified top-left and bottom-right anchor transforms. What this does in effect is
/// create a viewport into your virtual world.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// The source camera is what this camera will be copying the rectangle values from.
	/// If you are using NGUI, set this to the camera used by your UI system.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Top-left anchor point. Can be any object with a Transform (so either create a dummy Empty Object, or attach this script to an object you want to use as an anchor).
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Bottom-right anchor point. Can be any object with a Transform (create a dummy Empty Object, or attach this script to an object you want to use as an anchor).
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Value to multiply the camera's orthographic size by.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	void Start()
	{
		mCam = camera;

		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	/// <summary>
	/// LateUpdate runs after every Update, so anchors moved this frame are used.
	/// </summary>
	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Normalised rect; y comes from the bottom-right anchor. On a 1000x500 screen, tl
			// (100,400) and br (600,100) give (0.1, 0.2, 0.5, 0.6), and size = fullSize × 0.6.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
