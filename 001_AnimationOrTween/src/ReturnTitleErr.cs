/*
 * Shows a one-button error dialog on start. Pressing the button loads Level0, clears the DB-access
 * and download-finished flags, and destroys MissionInfo when a MissionClearCounter instance
 * exists.
 */
using UnityEngine;

public class ReturnTitleErr : MonoBehaviour {

	public Dialog dialog;
	
	// Use this for initialization
	void Start () {
		Localize.Init();

		string str = Localize.GetString("DBErr_TitleReturn");
		string btnLabel = Localize.GetString("Btn_Ok");
		dialog.Init (str, btnLabel,
		             new System.Action(ButtonClick),
		             null);
		dialog.Open(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ButtonClick()
	{
		Application.LoadLevel("Level0");
		
		// 一応ね
		Define.isAccessingDB = false;
		DB_DownloadAll.isEnd = false;
		
		// これないと戻ってから遊べない
		if (MissionClearCounter.GetInstance () != null )
		{
			var missionInfo = GameObject.Find("MissionInfo");
			Destroy(missionInfo);
		}
	}
}
