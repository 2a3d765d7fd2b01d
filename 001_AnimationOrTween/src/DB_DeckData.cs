/*
 * Moves the player's decks between GameResData and the server. Download fills deckData and the
 * active deck ID, and Upload sends five decks of eight unit controlIDs plus the active ID. Both
 * directions share one DB_Download, so a download and an upload on the same instance must not
 * overlap. Upload progress is reported through errorCode: 0 before any upload, -1 while one is
 * pending and 1 after it succeeds.
 */
using System.Collections;
using UnityEngine;

public class DB_DeckData : MonoBehaviour {
	int errorCode;

	private DB_Download dbDownload = new DB_Download();

	public DB_DeckData() {
	}

	public IEnumerator Download() {
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable = null;
		
		string urlStr = defineURL.GANG_DECK_DOWNLOAD;
		dbDownload.DLStart(urlStr, hashTable, DownloadEndSuccess, DownloadEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}

	public void DownloadEndSuccess(Hashtable hashTbl) {
		Debug.Log("**** DB_DeckData : Download EndSuccess : END ");

		//  DownloadデータをGameResDataにセット
		ArrayList decks = (ArrayList)hashTbl["deck"];
		// Deck i of the response goes to deckData[i], and its slots units[0] to units[7] are read
		// from controlID_0 to controlID_7.
		for (int loop1 = 0; loop1 < decks.Count; loop1++) {
			Hashtable deck = (Hashtable)decks[loop1];
			GameResData.deckData[loop1].units[0] = int.Parse(deck["controlID_0"].ToString());
			GameResData.deckData[loop1].units[1] = int.Parse(deck["controlID_1"].ToString());
			GameResData.deckData[loop1].units[2] = int.Parse(deck["controlID_2"].ToString());
			GameResData.deckData[loop1].units[3] = int.Parse(deck["controlID_3"].ToString());
			GameResData.deckData[loop1].units[4] = int.Parse(deck["controlID_4"].ToString());
			GameResData.deckData[loop1].units[5] = int.Parse(deck["controlID_5"].ToString());
			GameResData.deckData[loop1].units[6] = int.Parse(deck["controlID_6"].ToString());
			GameResData.deckData[loop1].units[7] = int.Parse(deck["controlID_7"].ToString());
		}
		GameResData.deckId = int.Parse(hashTbl["usingDeckID"].ToString());
	}

	public void DownloadEndFailure(int errCode) {
		Debug.Log("!!!! DB_DeckData : Download EndFailure !!!! errCode = " + errCode);
		switch (errCode) {
		case 0:
			// Code 0 shows no dialog. isPermissionErr makes IsFinish ignore errCode, so a caller
			// polling IsDownloadFinish sees the transfer as finished.
			dbDownload.isPermissionErr = true;
			break;
		default:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_DeckData DownloadRetryStart");
			dbDownload.ShowErrorDialog(errCode, DownloadRetryStart);
			break;
		}
	}

	public void DownloadRetryStart() {
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsDownloadFinish() {
		return dbDownload.IsFinish();
	}


	public void Upload() {
		// Exactly five decks are sent, so deckData needs at least five entries, each with eight
		// units.
		Hashtable[] hashTableUnit = new Hashtable[5];
		for (int loop = 0; loop < 5; loop++) {
			hashTableUnit[loop] = new Hashtable();
			hashTableUnit[loop].Clear();
			hashTableUnit[loop].Add("controlID_0",GameResData.deckData[loop].units[0]);
			hashTableUnit[loop].Add("controlID_1",GameResData.deckData[loop].units[1]);
			hashTableUnit[loop].Add("controlID_2",GameResData.deckData[loop].units[2]);
			hashTableUnit[loop].Add("controlID_3",GameResData.deckData[loop].units[3]);
			hashTableUnit[loop].Add("controlID_4",GameResData.deckData[loop].units[4]);
			hashTableUnit[loop].Add("controlID_5",GameResData.deckData[loop].units[5]);
			hashTableUnit[loop].Add("controlID_6",GameResData.deckData[loop].units[6]);
			hashTableUnit[loop].Add("controlID_7",GameResData.deckData[loop].units[7]);
		}
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("deckData", hashTableUnit);
		hashTable.Add("usingDeckID", GameResData.deckId);
		string urlStr = defineURL.GANG_DECK_UPLOAD;
		dbDownload.DLStart(urlStr, hashTable, UploadEndSuccess, UploadEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());

		// Setting -1 after DLMain starts still comes before UploadEndSuccess. StartCoroutine runs
		// DLMain only up to its first yield, and the success callback fires later, after the
		// request returns.
		errorCode = -1;
	}

	public void UploadEndSuccess(Hashtable hashTbl) {
		Debug.Log("**** DB_DeckData : Upload EndSuccess ****");
		errorCode = 1;
	}

	public void UploadEndFailure(int errCode) {
		Debug.Log("!!!! DB_DeckData : Upload EndFailure !!!!! errCode = " + errCode);
			Debug.Log("!*!*!*! ShowErrorDialog : DB_DeckData UploadRetryStart");
			// A failure with any code opens the dialog, and its button resends the same deck data
			// through UploadRetryStart. errorCode stays -1 until a retry succeeds.
			dbDownload.ShowErrorDialog(errCode, UploadRetryStart);
	}

	public void UploadRetryStart() {
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	void btnClick() {
		this.errorCode = 1;
	}

	// Uploadデータ取得確認 //
	public bool IsUploadFinish() {
		return dbDownload.IsFinish();
	}

	public int GetErrorCode() {
		return this.errorCode;
	}

	/// <summary>
	/// Lets a caller hold off while the shared error dialog is on screen.
	/// </summary>
	public bool isErrorDialogOpen() {
		return dbDownload.isErrorDialogOpen();
	}
}
