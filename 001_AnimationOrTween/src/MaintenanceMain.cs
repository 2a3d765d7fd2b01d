/*
 * Initialises localisation on wake, and on an OnReload message reloads Level0 once, clearing the
 * database access and download-complete flags and destroying MissionInfo if a mission counter
 * exists.
 */
using UnityEngine;

public class MaintenanceMain : MonoBehaviour {

	bool  isReloaded;

	// Use this for initialization
	void Awake () {
		Localize.Init();
	}

	void Start () {
		isReloaded = false;
	}

	// Update is called once per frame
	void Update () {
	}
	
	void OnReload(){
		if( isReloaded ){
			return;
		}

		Application.LoadLevel("Level0");
		isReloaded=true;
		Define.isAccessingDB = false;
		DB_DownloadAll.isEnd = false;

		if( MissionClearCounter.GetInstance() != null ){
			GameObject gobj = GameObject.Find("MissionInfo");
			Destroy(gobj);
		}
	}
}
