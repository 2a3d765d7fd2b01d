/*
 * Downloads every unit the player owns and stores each one in GameResData.battleUnitData, in the
 * slot given by its controlID. The transfer runs through a per-instance DB_Download, and only the
 * five listed error codes open the retry dialog.
 */
using System.Collections;
using UnityEngine;

public class DB_BattleUnitData : MonoBehaviour {
	private DB_Download dbDownload = new DB_Download();

	public DB_BattleUnitData() {
	}
 
	// DLデータ取得Corutine //
	public IEnumerator Download() {
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable = null;
		
		string urlStr = defineURL.GANG_USERMANAGER_GETALL;
		dbDownload.DLStart(urlStr, hashTable, DownloadEndSuccess, DownloadEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}

	// DLデータ取得完了 //
	public void DownloadEndSuccess(Hashtable hashTbl) {
		Debug.Log("**** DB_BattleUnitData : Download EndSuccess : END ");
		
		// Slots are reset before filling, so units missing from the response keep no old values.
		// Each controlID must be a valid index into battleUnitData.
		GameResData.BattleUnitDataInit();
		ArrayList returnData = (ArrayList)hashTbl["returnData"];

		foreach (Hashtable unitData in returnData) {
			int index = int.Parse(unitData["controlID"].ToString());
			GameResData.battleUnitData[index].unitID = int.Parse(unitData["unitID"].ToString());
			GameResData.battleUnitData[index].level = int.Parse(unitData["level"].ToString());
			GameResData.battleUnitData[index].exp = int.Parse(unitData["exp"].ToString());
			GameResData.battleUnitData[index].levelExp = float.Parse(unitData["levelExp"].ToString());
			GameResData.battleUnitData[index].atk = int.Parse(unitData["ATK"].ToString());
			GameResData.battleUnitData[index].def = int.Parse(unitData["DEF"].ToString());
			GameResData.battleUnitData[index].spAttack = int.Parse(unitData["SpecialATK"].ToString());
			GameResData.battleUnitData[index].time = unitData["timeStamp"].ToString();
		}
	}
	
	// DLデータ取得失敗 //
	public void DownloadEndFailure(int errCode) {
		Debug.Log("!!!! DB_BattleUnitData : Download EndFailure !!!! errCode = " + errCode);
		// Any other code falls through with no dialog. The transfer still ends, but
		// IsDownloadFinish stays false because errCode is nonzero.
		switch (errCode) {
		case 403:
		case 404:
		case 0:
		case 500:
		case 600:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_BattleUnitData DownloadEndFailure");
			dbDownload.ShowErrorDialog(errCode, DownloadRetryStart);
			break;
		}
	}
	
	// DLデータ取得リトライスタート //
	public void DownloadRetryStart() {
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	// DLデータ取得確認 //
	public bool IsDownloadFinish() {
		return dbDownload.IsFinish();
	}
}
