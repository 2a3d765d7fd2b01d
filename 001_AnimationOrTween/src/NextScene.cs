using UnityEngine;

public class NextScene : MonoBehaviour {
	public	string nextSceneTriger;
	public	string nextSceneName;
	public	string overlaySceneName1;
	public	string overlaySceneName2;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {		
		// nextSceneTriger must be a button name defined in the Input settings. Loading
		// nextSceneName replaces all loaded scenes.
		if(Input.GetButtonDown(nextSceneTriger))
		{
			Application.LoadLevel(nextSceneName);
		}
		
	}
}
