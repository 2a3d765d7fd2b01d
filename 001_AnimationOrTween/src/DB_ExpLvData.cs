/*
 * Loads the experience level table with a request that has no parameters, and copies it into the
 * static DB_UniversalData.expLvData array. GetAll awaits the request. Callers then poll
 * IsDownloadFinish, which reports only completion, not the error code.
 */
using UnityEngine;
using System.Collections;

public class DB_ExpLvData : MonoBehaviour {

	DB_Download dbDownload = new DB_Download();

	public IEnumerator GetAll()
	{
		Hashtable hashTable = new Hashtable ();
		hashTable.Clear();

		// The request carries no parameters; the table built above is dropped.
		hashTable = null;
		string urlStr = defineURL.GANG_USER_EXPERIENCE_GET;

		dbDownload.DLStart (urlStr, hashTable,
		                    new DB_Download.DelFuncSuc (this.DownloadEndSuccess),
		                    new DB_Download.DelFuncFai (this.DownloadEndFailure));

		StartCoroutine (dbDownload.CountTimeout ());
		yield return StartCoroutine (dbDownload.DLMain ());
	}

	public void DownloadEndSuccess(Hashtable hashTbl)
	{
		ArrayList	retData = (ArrayList)hashTbl["returnData"];

		// Copies exactly the first 100 rows, so the reply needs at least 100 rows and expLvData at
		// least 100 entries. Each value goes through ToString and then int.Parse, e.g. a Level of
		// 12 becomes "12" and then 12.
		for (int i = 0; i < 100; i++) {
			Hashtable row = (Hashtable)retData[i];
			DB_UniversalData.expLvData[i].level =	int.Parse(row["Level"].ToString());
			DB_UniversalData.expLvData[i].reqExp =	int.Parse(row["RequiredExperience"].ToString());
			DB_UniversalData.expLvData[i].coin =		int.Parse(row["Coin"].ToString());
			DB_UniversalData.expLvData[i].deckCost =	int.Parse(row["DeckCost"].ToString());
			DB_UniversalData.expLvData[i].maxPopulation =	int.Parse(row["MaxPopulation"].ToString());
			DB_UniversalData.expLvData[i].maxHP =	int.Parse(row["HPMax"].ToString());
		}
	}

	public void DownloadEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_UpgradeNum : Download EndFailure !!!!! errCode = " + errCode);

		// Only these five codes show the retry dialog. Any other code is only logged and no retry
		// starts.
		switch (errCode) {
		case WebAPI.RET_CODE_MAINTENANCE:
		case WebAPI.RET_CODE_USER_NOT_EXSIST:
		case WebAPI.RET_CODE_BUSINESS_ERROR:
		case WebAPI.RET_CODE_SYSTEM_ERROR:
        case WebAPI.RET_CODE_ILLEGAL_REQUEST:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_ExpLvData DownloadRetryStart");
			dbDownload.ShowErrorDialog(errCode, DownloadRetryStart, null);
			break;
		}
	}
	
	public void DownloadRetryStart()
	{
		dbDownload.Init();
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine( dbDownload.DLMain() );
	}

	public bool IsDownloadFinish()
	{
		if (!dbDownload.IsFinish()) {
			return false;
		}
		return true;
	}
}
