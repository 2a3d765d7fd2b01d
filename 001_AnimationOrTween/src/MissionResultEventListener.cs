/*
 * Handles result window buttons: ListenID 0 resumes looping map music through the object named
 * AudioBGM, when found, and closes the result window at this object's root.
 */
using UnityEngine;

public class MissionResultEventListener : MonoBehaviour {
	public int ListenID;
	public AudioClip clip;
	
	private GameObject resultObj;

	private AudioBGM audioBGM;
	
	void Awake() {
		resultObj = gameObject.transform.root.gameObject;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick() {
		switch(ListenID) {
		case 0:
			GameObject obj = GameObject.Find("AudioBGM");
			{
				if(obj != null) {
					audioBGM = obj.GetComponent<AudioBGM>();
					if(audioBGM != null) {
						audioBGM.PlayMapBGM_Repeat();
					}
				}
			}
			MissionWindow.SetResultClose(resultObj);
			break;
		case 1:

			break;
		}
	}
}
