using UnityEngine;

public class textScale : MonoBehaviour {

	public MapCameraController mapCameraCtrl;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float scale = mapCameraCtrl.GetScale();
		// Shows half the camera scale, so a scale of 2.0 reads "Scale:1".
		guiText.text = "Scale:" + scale/2.0f;
	}
}
