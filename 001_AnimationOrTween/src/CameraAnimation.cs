/*
 * Drives a camera from an animated locator while a chosen motion clip plays. Update watches
 * motionAnim, and when motionClip starts, OnAnimationChange plays the locator, turns on the camera
 * and turns off its CameraScript. While the locator animates, the camera copies its position and a
 * mirrored rotation every frame. Once both stop, the camera is turned off unless tagged
 * MainCamera, and CameraScript is turned back on.
 */
using UnityEngine;

public class CameraAnimation : MonoBehaviour {
	
	// カメラを移動させる用のロケータ
	public Transform locator;
	// カメラ
	public Camera targetCamera;
	// アニメーションのコンポーネント
	public Animation motionAnim = null;
	// モーション
	public AnimationClip motionClip;
	// モーションのステータス
	private AnimationState motionState;
	// モーションをしているかどうかのフラグ
	private bool isAnimation;
	
	// カメラのスクリプト
	private CameraScript cameraScript;
	
	void Awake() {
		// Stops this object's own Animation from playing by itself; the locator is started only on
		// demand.
		isAnimation = false;
		gameObject.animation.playAutomatically = false;
		gameObject.animation.Stop();
	}
	
	void Start () {
		// AvaterModel.SetWeapon may already have set motionAnim; the camera falls back to this
		// object's camera, then to the MainCamera-tagged object.
		if(motionAnim == null)
		{
			motionAnim = gameObject.animation;
		}
		if (locator == null)
        {
			locator = this.transform;
		}
		if(targetCamera == null)
		{
			targetCamera = this.camera;
			if (targetCamera == null)
			{
				GameObject obj = GameObject.FindGameObjectWithTag("MainCamera");
				if (obj)
				{
					targetCamera = obj.camera;
				}
			}
			if(targetCamera == null)
			{
				Debug.LogWarning("TargetCamera is null");
			}
		}
	}
	
	void Update () {
		// The isAnimation flag makes the start trigger fire once for each play of motionClip.
		if (isAnimation == false && motionAnim.IsPlaying(motionClip.name)) {
			OnAnimationChange();
		}
		if (isAnimation == true) {
			if (locator.animation.isPlaying) {
				Vector3 posCameraWorld = locator.position;
				Vector3 angCameraWorld = locator.eulerAngles;
				// Mirrored view: yaw turns by 180 degrees, and pitch and roll are negated. Locator
				// angles (10, 30, 5) give the camera (-10, 210, -5).
				angCameraWorld.y += 180f;
				angCameraWorld.x = -angCameraWorld.x;
				angCameraWorld.z = -angCameraWorld.z;
				
				targetCamera.transform.position = posCameraWorld;
				targetCamera.transform.eulerAngles = angCameraWorld;
			} else {
				// Teardown waits until the motion clip has stopped too, not just the locator.
				if (!motionAnim.IsPlaying(motionClip.name)) {
					isAnimation = false;
					if (targetCamera.gameObject.tag != "MainCamera") {
						targetCamera.gameObject.active = false;
					}
					cameraScript = targetCamera.GetComponent<CameraScript>();
					if (cameraScript) {
						cameraScript.enabled = true;
					}
				}
			}
		}
	}
	
	public void OnAnimationChange() {
		isAnimation = true;
		locator.animation.Play();
		
		if (targetCamera.gameObject.active == false) {
			targetCamera.gameObject.active = true;
		}
		cameraScript = targetCamera.GetComponent<CameraScript>();
		if (cameraScript) {
			if (cameraScript.enabled == true) {
				cameraScript.enabled = false;
			}
		}
		
        // 現在の状況でモデルに追従させる。
        // カメラをlocatorがわに移動させる
        targetCamera.transform.position = locator.transform.position;
        targetCamera.transform.eulerAngles = locator.eulerAngles;	}
	
	// 攻撃用に回転のみを降る
	public void PlayAttackSpCameraFirstFrame() {
		// Poses the locator at 0.01 s of special00, enabling the state only for the sample, so it
		// does not keep playing.
		locator.animation["special00"].time = 0.01f;
        locator.animation["special00"].enabled = true;                  
        locator.animation.Sample();
        locator.animation["special00"].enabled = false;
	
		if (targetCamera.gameObject.active == false) {
			targetCamera.gameObject.active = true;
		}
		cameraScript = targetCamera.GetComponent<CameraScript>();
		if (cameraScript) {
			if (cameraScript.enabled == true) {
				cameraScript.enabled = false;
			}
		}

        // 現在の状況でモデルに追従させる。
		// カメラをlocatorがわに移動させる
		targetCamera.transform.position = locator.transform.position;
		targetCamera.transform.eulerAngles = locator.eulerAngles;
		// The mirrored pose then overrides the plain copy above.
		Vector3 posCameraWorld = locator.position;
		Vector3 angCameraWorld = locator.eulerAngles;
		angCameraWorld.y += 180f;
		angCameraWorld.x = -angCameraWorld.x;
		angCameraWorld.z = -angCameraWorld.z;
		targetCamera.transform.position = posCameraWorld;
		targetCamera.transform.eulerAngles = angCameraWorld;
	}
	
	public void StopAttackSpCamera() {
		// Turning this component off stops Update, so the camera no longer follows the locator.
		this.enabled = false;
		if (targetCamera.gameObject.tag != "MainCamera") {
			targetCamera.gameObject.active = false;
		}
		cameraScript = targetCamera.GetComponent<CameraScript>();
		if (cameraScript) {
			cameraScript.enabled = true;
		}
	}
}
