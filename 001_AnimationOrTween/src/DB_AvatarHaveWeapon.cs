/*
 * Fetches the player's owned weapon and armor flags from the server into GameResData.avaterData
 * and sends them back as digit strings. Download and Upload each give one shared DB_Download a
 * URL, a form table and two callbacks, then run its timeout counter and transfer coroutines side
 * by side. DB_Download calls the matching success or failure handler when the transfer ends, and
 * failures open the error dialog with a retry action.
 */
using System.Collections;
using UnityEngine;

public class DB_AvatarHaveWeapon : MonoBehaviour {
	DB_Download dbDownload = new DB_Download();

	public DB_AvatarHaveWeapon() {
	}

	// DLデータ取得Corutine //
	public IEnumerator Download() {
		// The request carries no form data, because the table is null by the time DLStart receives
		// it.
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable = null;
		
		string urlStr = defineURL.GANG_AVATARDATA_GET;
		dbDownload.DLStart(urlStr, hashTable, DownloadEndSuccess, DownloadEndFailure);
		// The timeout counter runs as its own coroutine, and only DLMain is awaited, so the caller
		// resumes when the transfer ends.
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}

	// DLデータ取得完了 //
	public void DownloadEndSuccess(Hashtable hashTbl) {
		Debug.Log ("**** DB_AvatarHaveWeapon : Download EndSuccess : END ");
		double returnCode = (double)hashTbl["returnCode"];
		if (returnCode == 1) {
			ArrayList returnDatas = (ArrayList)hashTbl["returnData"];
			if (returnDatas.Count > 0) {
				foreach(var returnData in returnDatas) {
					Debug.Log (returnData.ToString());
					// Entries that are the boolean false are skipped. Every other entry is a table
					// whose Armor and Weapon strings hold one decimal digit per item, so "0110"
					// sets have_armor[0] to [3] to 0, 1, 1, 0.
					if (returnData.ToString() != "False") {
						Hashtable hashTable = (Hashtable)returnData;
						string have_armor = hashTable["Armor"].ToString();
						int i;
						for (i = 0; i < have_armor.Length; i++) {
							GameResData.avaterData.have_armor[i] = int.Parse(have_armor[i].ToString());
						}
						string have_weapon = hashTable["Weapon"].ToString();
						for (i = 0; i < have_weapon.Length; i++) {
							GameResData.avaterData.have_weapon[i] = int.Parse(have_weapon[i].ToString());
						}
					}
				}

			}
		}
	}

	// DLデータ取得失敗 //
	public void DownloadEndFailure(int errCode) {
		Debug.Log("!!!! DB_AvatarHaveWeapon : Download EndFailure !!!! errCode = " + errCode);
		switch (errCode) {
		case 403:
		case 404:
		case 0:
		case 500:
		case 600:
		default:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_AvatarHaveWeapon DownloadEndFailure");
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

	public void Upload(int itemType, int itemID) {
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add ("itemType", itemType);
		hashTable.Add ("itemID", itemID);
		string itemString = string.Empty;
		// Only the list that matches itemType is sent: 0 sends Weapon, 1 sends Armor, and any
		// other value sends just itemType and itemID. Flags are written with ToString("X"), so the
		// values 0 to 9 come out as the same single digits the download reads back.
		if (itemType == 0) {
			for (int i=0; i<GameResData.avaterData.have_weapon.Length; ++i) {
				itemString = itemString + GameResData.avaterData.have_weapon[i].ToString("X");
			}
			hashTable.Add ("Weapon", itemString);
		}
		else if (itemType == 1) {
			for (int i=0; i<GameResData.avaterData.have_armor.Length; ++i) {
				itemString = itemString + GameResData.avaterData.have_armor[i].ToString("X");
			}
			hashTable.Add ("Armor", itemString);
		}

		string urlStr = defineURL.GANG_AVATARDATA_SET;
		dbDownload.DLStart(urlStr, hashTable, UploadEndSuccess, UploadEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	// Uploadデータ取得完了 //
	public void UploadEndSuccess(Hashtable hashTbl) {
		Debug.Log("**** DB_AvatarHaveWeapon : Upload EndSuccess ****");
	}
	
	// Uploadデータ取得失敗 //
	public void UploadEndFailure(int errCode) {
		Debug.Log("!!!! DB_AvatarHaveWeapon : Upload EndFailure !!!!! errCode = " + errCode);
		switch (errCode) {
		case 403:
		case 404:
		case 0:
		case 500:
		case 600:
		default:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_AvatarHaveWeapon UploadEndFailure");
			dbDownload.ShowErrorDialog(errCode, DownloadRetryStart);
			break;
		}
	}
	
	// Uploadデータ取得確認 //
	public bool IsUploadFinish() {
		return dbDownload.IsFinish();
	}
}
