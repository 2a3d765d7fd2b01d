/*
 * Downloads local notification entries into a static list, which getNoticeData then filters by
 * purpose. Error code 0 counts as an empty result rather than a failure. Other errors show the
 * retry dialog.
 */
using UnityEngine;
using System.Collections;

public class DB_LocalNotification : MonoBehaviour {

	private static ArrayList noticeData;
	DB_Download dbDownload = new DB_Download();
	
	public IEnumerator GetData()
	{
		string urlStr = defineURL.GANG_LOCALNOTIFICATION_GET;

		dbDownload.DLStart (urlStr, null,
		                    new DB_Download.DelFuncSuc (this.GetDataEndSuccess),
		                    new DB_Download.DelFuncFai (this.GetDataEndFailure));

		StartCoroutine (dbDownload.CountTimeout ());
		yield return StartCoroutine (dbDownload.DLMain ());
	}

	public void GetDataEndSuccess(Hashtable hashTbl)
	{
		Debug.Log ("**** DB_MafiaStatusOnInit : Download EndSuccess : END ");

		//返却値はArray形式
		noticeData = (ArrayList)hashTbl["returnData"];
	}

	public void GetDataEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaStatusOnInit : Download EndFailure !!!! errCode = " + errCode);

		switch (errCode) {
		case 0:
			// データがなくても正常
			noticeData = new ArrayList();
			noticeData.Clear();
			dbDownload.isPermissionErr = true;
			break;
	
		default:
			dbDownload.ShowErrorDialog(errCode, GetDataRetryStart, null);
			break;
		}
	}
	
	public void GetDataRetryStart()
	{
		dbDownload.Init();
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine( dbDownload.DLMain() );
	}

	public bool IsDownloadFinish()
	{
		if (dbDownload.IsFinish()) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns null before any load, and the stored empty list itself when there are no entries.
	/// Otherwise it returns a new list of the entries whose purpose string equals the argument,
	/// e.g. "A" keeps only entries with purpose A.
	/// </summary>
	public static ArrayList getNoticeData(string purpose)
	{
		if (noticeData == null)
		{
			return null;
		}
		
		if (noticeData.Count == 0)
		{
			return noticeData;
		}
		
		ArrayList array = new ArrayList();
		array.Clear();
		
		foreach( Hashtable data in noticeData )
		{
			if (data["purpose"].ToString() == purpose)
			{
				array.Add (data);
			}
		}

		ResultLogger.logObject(array);
		
		return array;
	}

}
