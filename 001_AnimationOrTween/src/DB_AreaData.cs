/*
 * Loads and saves the 12 by 12 area condition grid held in GameResData.areaData. The server sends
 * the grid as a string of hex digits, one per cell, row by row with x varying fastest.
 * GetAreaDataStr builds the same layout for Upload, which also sends GameResData.expandID.
 * Download and Upload share dbDownload, and for the listed codes each failure path offers a retry
 * dialog for the matching request.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// エリアデータ
/// </summary>
public class DB_AreaData : MonoBehaviour
{
	// ダウンロードオブジェクト
	private DB_Download dbDownload = new DB_Download();

	// --- public ---------------------------------------------

	public IEnumerator Download()
	{
		// リクエストパラメータを作成する
		Hashtable htParam = new Hashtable();
		htParam.Clear();
		// The request is started with null parameters.
		htParam = null;

		// URLを設定
		string urlStr = defineURL.GANG_AREADATA_GET;

		// ダウンロード処理を開始
		dbDownload.DLStart(	urlStr,htParam,DownloadEndSuccess,DownloadEndFailure);

		// 通信中の処理を開始
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}

	public void DownloadEndSuccess(Hashtable hashTbl)
	{
		ArrayList returnData = (ArrayList)hashTbl["returnData"];

		// Each entry rewrites the whole grid, so when there are several entries the last one wins.
		foreach(Hashtable data in returnData)
		{
			string condData = (string)data["condData"];

			int count = 0;
			for( int y=0; y<12; ++y ){
				for( int x=0; x<12; ++x ){
					// Reads the character at count = y*12 + x as one hex digit; e.g. count 13 is
					// x=1, y=1, and 'B' stores 11. condData needs at least 144 characters, or
					// Substring throws.
					var val = System.Convert.ToByte( condData.Substring(count,1), 16);
					GameResData.areaData[x,y] = val;
					count++;
				}
			}
			Debug.Log("returnData = "+condData);

			string str = string.Empty;
			// Builds a comma-separated decimal dump, used only for the log line below.
			for( int y=0; y<12; ++y ){
				for( int x=0; x<12; ++x ){
					str = str + GameResData.areaData[x,y] +",";
				}
			}


			Debug.Log("str = "+str);

		}
	}

	public void DownloadEndFailure(int errCode)
	{

		Debug.Log("!!!! DB_AreaData : Download EndFailure !!!!! errCode = " + errCode);

		switch(errCode) {
		case 403:
		case 404:
		case 0:
		case 500:
		case 600:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_Areadata DownloadEndFailure");
			dbDownload.ShowErrorDialog(errCode, DownloadRetryStart, null);
			break;
		}
	}

	/// <summary>
	/// ダウンロードやり直し
	/// </summary>
	public void DownloadRetryStart()
	{
		dbDownload.Init();

		// 通信中の処理を開始
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}


	// ダウンロードが終了したか？
	public bool IsDownloadFinish()
	{
		return dbDownload.IsFinish();
	}

	/// <summary>
	/// エリアデータの更新
	/// </summary>
	public void Upload()
	{

		// ※アップロードするマップデータ--------
		string condData = GetAreaDataStr();
		//--------------------------------

		// リクエストパラメータを作成する
		Hashtable htParam		= new Hashtable();
		htParam.Clear();
		htParam.Add("condData"	, condData);
		// expandID is sent alongside the grid; Download never reads it back.
		htParam.Add("expandID"	, GameResData.expandID);

		// URLを設定
		string urlStr = defineURL.GANG_AREADATA_SET;

		// ダウンロード処理を開始
		dbDownload.DLStart(	urlStr,
		                   htParam,
		                   UploadEndSuccess,UploadEndFailure);

		// 通信中の処理を開始
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());

	}

	public string GetAreaDataStr()
	{
		string str = string.Empty;
		for( int y=0; y<12; ++y ){
			for( int x=0; x<12; ++x ){
				// ToString("X") gives one digit for values 0 to 15, so the string has 144
				// characters and matches the Download layout only while every cell stays in that
				// range.
				str = str + GameResData.areaData[x,y].ToString("X");
			}
		}
		return str;
	}

	public void UploadEndSuccess(Hashtable hashTbl)
	{

		Debug.Log("**** DB_AreaData : Upload EndSuccess ****");

	}

	public void UploadEndFailure(int errCode)
	{

		Debug.Log("!!!! DB_AreaData : Upload EndFailure !!!!! errCode = " + errCode);

		switch(errCode) {
		case 403:
		case 404:
		case 0:
		case 500:
		case 600:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_Areadata UploadEndFailure");
			dbDownload.ShowErrorDialog(errCode, UploadRetryStart, null);
			break;
		}
	}

	/// <summary>
	/// アップロードやり直し
	/// </summary>
	public void UploadRetryStart()
	{
		dbDownload.Init();

		// 通信中の処理を開始
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	// アップロードが終了したか？
	public bool IsUploadFinish()
	{
		// Checks the same dbDownload as IsDownloadFinish, so it cannot tell which of the two
		// requests ended.
		return dbDownload.IsFinish();
	}



}//end class DB_AreaData
