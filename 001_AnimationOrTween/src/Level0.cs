/*
 * Runs startup work. Awake registers logging callbacks for push notification registration,
 * messages and errors, runs the quality setting check, logs the four auto-rotation flags and keeps
 * the screen from sleeping. Start marks the download as finished and enters the login sequence's
 * loading.
 */
using UnityEngine;

public class Level0 : MonoBehaviour {

	// 画質
	private enum QualityLevel : int {
		Fastest = 0,
		Fast = 1,
		Simple = 2,
		Good = 3,
		Beautiful = 4,
		Fantastic = 5,
	}
	
	/// <summary>
	/// 通知時間の発火イベント
	/// </summary>
	private void Awake(){
		Jalsato.PushNotification.SetCallback(
			delegate(string regId) {
				Debug.Log("Register ID : " + regId);
			},
			delegate(string message) {
				Debug.Log("Message : " + message);
			},
			delegate(string error) {
				Debug.LogError("Error : " + error);
			});
		
		InitQualitySettings();
		
		Debug.Log("Screen.autorotateToLandscapeLeft = " + Screen.autorotateToLandscapeLeft);
		Debug.Log("Screen.autorotateToLandscapeRight = " + Screen.autorotateToLandscapeRight);
		Debug.Log("Screen.autorotateToPortrait = " + Screen.autorotateToPortrait);
		Debug.Log("Screen.autorotateToPortraitUpsideDown = " + Screen.autorotateToPortraitUpsideDown);
		
		// スリープ無効
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

	}

	// Use this for initialization
	void Start () {
		// Download開始
		Seq_Load_Main.isDownloadFinish = true;
		// Because isDownloadFinish is already true, the loading sequence's Download step passes
		// without creating the full download manager.
		SeqList.Login.EntryLoading(true);
	}

	/// <summary>
	/// QualitySettings初期化　納得できない端末はFastestで
	/// </summary>
	void InitQualitySettings(){
		// Reads and logs the name of the active quality level.
		string qualityLevel = QualitySettings.names[QualitySettings.GetQualityLevel()];
		Debug.Log("qualityLevel = " + qualityLevel);
		if(!string.IsNullOrEmpty(qualityLevel) && qualityLevel != QualitySettings.names[QualitySettings.GetQualityLevel()]){
			for(int i=0;i < QualitySettings.names.Length;i++){
				if(qualityLevel == QualitySettings.names[i]){
					// 設定があるので初期化
					QualitySettings.SetQualityLevel(i);
					Debug.Log("SetQualityLevel -> "+qualityLevel);
				}
				// 最大値を超えてるので対象なし
				if(i + 1 == QualitySettings.names.Length){
					Debug.Log("SkipSetQualityLevel");
				}
			}
		}
	}
}
