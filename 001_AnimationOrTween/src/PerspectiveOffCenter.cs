/*
 * Rebuilds the camera's projection every LateUpdate from its current field of view, aspect and
 * clip planes, with the horizontal centre shifted by centerX.
 */
using UnityEngine;

// 画面の中心を横にずらした透視投影をカメラに設定する (centerX: 画面幅に対するずらし量)
[RequireComponent(typeof(Camera))]
public class PerspectiveOffCenter : MonoBehaviour
{
	public float centerX = 0f;

	void LateUpdate()
	{
		Camera cam = camera;
		float near = cam.nearClipPlane;
		float far = cam.farClipPlane;
		float top = near * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float right = top * cam.aspect;
		Matrix4x4 m = new Matrix4x4();
		m[0, 0] = near / right;
		// x in normalised device coordinates shifts by 2*centerX, so centerX 0.1 moves the image
		// by 10% of the screen width.
		m[0, 2] = -2f * centerX;
		m[1, 1] = near / top;
		m[2, 2] = -(far + near) / (far - near);
		m[2, 3] = -(2f * far * near) / (far - near);
		m[3, 2] = -1f;
		cam.projectionMatrix = m;
	}
}
