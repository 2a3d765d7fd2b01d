/*
 * Downloads the unit master table and stores it in the static tbl, indexed by unit ID; failures
 * show an error dialog whose retry restarts the request.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ユニットのマスターデータ : tbl[ユニットID]
/// </summary>
public class DB_UnitData : MonoBehaviour {
	public static DB_UnitDataTbl[] tbl = null;

	DB_Download dbDownload = new DB_Download();

	public IEnumerator Download() {
		Debug.Log("**** Download_UnitData : Start");

		string urlStr = defineURL.GANG_UNIT_INFO_ALL;
		dbDownload.DLStart(urlStr, null, DownloadEndSuccess, DownloadEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}

	public void DownloadEndSuccess(Hashtable hashTbl) {
		Debug.Log("**** DB_UnitData : Download EndSuccess : END ");

		ArrayList returnData = (ArrayList)hashTbl["returnData"];
		DB_UnitDataTbl[] list = new DB_UnitDataTbl[returnData.Count];
		int maxID = -1;
		for (int i = 0; i < returnData.Count; ++i) {
			list[i] = new DB_UnitDataTbl();
			list[i].SetData((Hashtable)returnData[i]);
			maxID = Mathf.Max(maxID, list[i].unitId);
		}
		// Sized by the highest ID, so IDs 1, 3 and 7 give length 8 with nulls in the gaps; an
		// empty reply gives length 0.
		tbl = new DB_UnitDataTbl[maxID + 1];
		foreach (DB_UnitDataTbl data in list) {
			tbl[data.unitId] = data;
		}
	}

	public void DownloadEndFailure(int errCode) {
		Debug.Log("!!!! DB_UnitData : Download EndFailure !!!!! errCode = " + errCode);
		dbDownload.ShowErrorDialog(errCode, DownloadRetryStart);
	}

	public void DownloadRetryStart() {
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		// Restarted without waiting, so callers poll IsDownloadFinish.
		StartCoroutine(dbDownload.DLMain());
	}

	public bool IsDownloadFinish() {
		// True only after a finished download with error code 0.
		return (dbDownload.IsFinish() == true && dbDownload.errCode == 0);
	}
}
