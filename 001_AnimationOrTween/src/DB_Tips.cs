/*
 * Downloads all hint texts into GameResData.tipsData, following the same flow as the bust-up
 * download. DownList clears the list and registers the URL and the success and failure callbacks
 * with a DB_Download. It then starts the timeout count and yields on the download loop. Failure
 * shows an error dialog whose retry reruns the same downloader, and IsDownloadFinish reports
 * whether it has ended.
 */
using UnityEngine;
using System.Collections;

public class DB_Tips : MonoBehaviour {
	/// <summary>
	/// ダウンロード管理
	/// </summary>
	DB_Download mDBDownload = new DB_Download();
	
	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// ヒントデータ取得
	/// </summary>
	public IEnumerator DownList(){

		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		
		string urlStr = defineURL.GANG_LOAD_TIPS_GETALL;
		
		// ゲーム引き継ぎデータ保存領域の初期化
		GameResData.tipsData.Clear();
		
		mDBDownload.DLStart(urlStr,hashTable,
		                    new DB_Download.DelFuncSuc(DownListSuccess),
		                    new DB_Download.DelFuncFai(AccessEndFailure));
		
		// タイムアウトのカウント開始
		StartCoroutine(mDBDownload.CountTimeout());
		
		// Yielding makes the caller wait for the download loop, while the timeout count runs in
		// parallel.
		yield return StartCoroutine(mDBDownload.DLMain());
	}
	
	/// <summary>
	/// ヒントデータ取得時＆成功時コールバック
	/// </summary>
	/// <param name='hashTbl'>
	/// 受信データ
	/// </param>
	private void DownListSuccess(Hashtable hashTbl) {
		UnityEngine.Debug.Log("**** DB_Tips : DownListSuccess ****");
		
		// Only return code 1 adds records; any other code leaves tipsData empty, since DownList
		// cleared it before the request.
		double returnValue = (double)hashTbl["returnCode"];
		
		if( returnValue == 1 ) {
		
			ArrayList returnDatas = (ArrayList)hashTbl["returnData"];
			
			if( returnDatas != null ) {
				// No record is filtered out; each entry becomes one Tips, in the order received.
				foreach( Hashtable data in returnDatas ) {
					Tips tmpData = new Tips( data );
					GameResData.tipsData.Add(tmpData);
				}
			}
		}
	}
	
	/// <summary>
	/// ヒントデータ取得時＆失敗時コールバック
	/// </summary>
	private void AccessEndFailure(int errCode) {

		UnityEngine.Debug.Log("!!!! DB_Tips : Access EndFailure !!!! errCode = " 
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
		// Retry neither clears tipsData nor yields, so the caller checks IsDownloadFinish to know
		// when it has ended.
		mDBDownload.Init();
		StartCoroutine(mDBDownload.CountTimeout());
		StartCoroutine(mDBDownload.DLMain());
	}

	/// <summary>
	/// ダウンロードが終了しているか取得する
	/// </summary>
	/// <returns>The is download finish.</returns>
	public bool IsDownloadFinish(){
		return mDBDownload.IsFinish();
	}

	public class Tips : DataBaseTool{
		public Tips( Hashtable data ) {
			this.ID = (int)O2I(data["ID"]);
			this.Information_JP = (string)O2S(data["Information_JP"]);
			this.Information_EN = (string)O2S(data["Information_EN"]);
		}
		
		public int ID {get; private set;}
		private string Information_JP {get; set;}
		private string Information_EN {get; set;}
		public string Information {
			get{
				// Language 0 shows Information_JP; any other value shows Information_EN.
				return (Define.language == 0) ? this.Information_JP : this.Information_EN;
			}
		}
	}
}
