using UnityEngine;

public class MafiaMain : MonoBehaviour {

	public AudioBGM	audioBGM;
	
	// Use this for initialization
	void Start () {
		// Starts the background track once when the scene starts. Update does nothing.
		audioBGM.Play(7);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
