/*
 * Fetches bust-up character records from the server and stores them in GameResData.bustUpCharaData
 * for other code to read. DownBustUpChara clears that list and hands the URL and two callbacks to
 * a DB_Download. It then starts the downloader's timeout count and yields on its download loop,
 * which ends in DeonBustUpCharaSuccess or AccessEndFailure. On failure an error dialog offers
 * RetryStart, which reruns the same downloader without yielding, so callers waiting on a retry
 * check IsDownloadFinish.
 */
using UnityEngine;
using System.Collections;

public class DB_BustUpChara : MonoBehaviour {

	/// <summary>
	/// ダウンロード管理
	/// </summary>
	DB_Download mDBDownload = new DB_Download();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// BustUpCharaデータ取得
	/// </summary>
	public IEnumerator DownBustUpChara(){
		// The request carries no parameters; the table is sent empty.
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		
		string urlStr = defineURL.GANG_MISSION_GET_BUST_UP;
		
		// ゲーム引き継ぎデータ保存領域の初期化
		GameResData.bustUpCharaData.Clear();
		
		mDBDownload.DLStart(urlStr,hashTable,
		                    new DB_Download.DelFuncSuc(DeonBustUpCharaSuccess),
		                    new DB_Download.DelFuncFai(AccessEndFailure));
		
		// タイムアウトのカウント開始
		StartCoroutine(mDBDownload.CountTimeout());
		
		// A caller that yields on DownBustUpChara waits here until the download loop ends, while
		// the timeout coroutine runs alongside it.
		yield return StartCoroutine(mDBDownload.DLMain());
	}
	
	/// <summary>
	/// BustUpCharaデータ取得時＆成功時コールバック
	/// </summary>
	/// <param name='hashTbl'>
	/// 受信データ
	/// </param>
	private void DeonBustUpCharaSuccess(Hashtable hashTbl) {
		UnityEngine.Debug.Log("**** DB_BustUpChara : DeonBustUpCharaSuccess ****");
		
		// The return code is unboxed as double, so any other boxed numeric type throws here. Only
		// code 1 fills the list; any other code leaves it empty, as cleared in DownBustUpChara.
		double returnValue = (double)hashTbl["returnCode"];
		
		if( returnValue == 1 ) {
			ArrayList returnDatas = (ArrayList)hashTbl["returnData"];

			if( returnDatas != null ) {
				// Each element must be a Hashtable. A record with a negative missionID is dropped,
				// e.g. missionID -1 is skipped while 0 and 3 are kept.
				foreach( Hashtable data in returnDatas ) {
					// 0未満の場合はスルー
					if(int.Parse(data["missionID"].ToString()) < 0){
						continue;
					}
					BustUpCharaData tmp = new BustUpCharaData(data);
					GameResData.bustUpCharaData.Add(tmp);
				}
			}
		}
	}
	
	/// <summary>
	/// BustUpCharaデータ取得時＆失敗時コールバック
	/// </summary>
	private void AccessEndFailure(int errCode) {
		UnityEngine.Debug.Log("!!!! DB_BustUpChara : Access EndFailure !!!! errCode = " 
		                      + errCode
		                      );
		
		mDBDownload.ShowErrorDialog(
			errCode, 
			new System.Action(RetryStart),
			null);
	}
	
	/// <summary>
	/// ダウンロードリトライ
	/// </summary>
	public void RetryStart(){
		// Retry reuses the existing downloader and does not clear the list again; it starts the
		// timeout and the download loop without yielding.
		mDBDownload.Init();
		StartCoroutine(mDBDownload.CountTimeout());
		StartCoroutine(mDBDownload.DLMain());
	}

	/// <summary>
	/// ダウンロードが終了しているか取得する
	/// </summary>
	public bool IsDownloadFinish(){
		return mDBDownload.IsFinish();
	}

	public class BustUpCharaData {
		public BustUpCharaData( Hashtable data ) {
			// Every key is required: a missing key throws on ToString, and non-integer ID or
			// missionID text makes int.Parse throw, so one bad record aborts the rest of the
			// success callback.
			this.ID = int.Parse( data["ID"].ToString() );
			this.Name_JP =  data["Name_JP"].ToString();
			this.FullName_JP =  data["FullName_JP"].ToString();
			this.Name_ENG =  data["Name_ENG"].ToString();
			this.FullName_ENG =  data["FullName_ENG"].ToString();
			this.face0 = data["face0"].ToString();
			this.face1 =  data["face1"].ToString();
			this.face2 =  data["face2"].ToString();
			this.fileName = data["fileName"].ToString();
			this.missionID =  int.Parse(data["missionID"].ToString());
		}
		
		public int ID {get; private set;}
		private string Name_JP {get; set;}
		private string FullName_JP {get; set;}
		private string Name_ENG {get; set;}
		private string FullName_ENG {get; set;}
		public string Name{
			get{
				// Language 0 selects the Japanese text and any other value selects the English
				// one; FullName follows the same rule.
				return (Define.language == 0) ? this.Name_JP : this.Name_ENG;
			}
		}
		public string FullName{
			get{
				return (Define.language == 0) ? this.FullName_JP : this.FullName_ENG;
			}
		}
		public string face0{get; private set;}
		public string face1{get; private set;}
		public string face2{get; private set;}
		public string fileName {get; private set;}
		public int missionID {get; private set;}
	}
}
