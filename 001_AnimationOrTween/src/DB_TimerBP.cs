/*
 * Reads, spends and refills the player's BP through the server, starting each of the three
 * requests the same way on one shared DB_Download. Each request calls DLStart with a defineURL
 * endpoint and callbacks, then starts the CountTimeout and DLMain coroutines. Success callbacks
 * copy the server's BP values into GameResData and scale the remaining time by 1000. Failure
 * callbacks show a retry dialog only for certain error codes. GetBP is a coroutine a caller can
 * yield on, while UseBP and RecoveryBP return as soon as their downloads start.
 */
using UnityEngine;
using System.Collections;

public class DB_TimerBP : MonoBehaviour {

    /// <summary>
    /// Used only to signal the end of a recovery request, after a success or after any failure.
    /// </summary>
    public  BPbar   bpBar;

	private DB_Download dbDownload = new DB_Download();

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public IEnumerator GetBP() {
	
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable = null;
		
		string urlStr = defineURL.GANG_BP_GET;
		
		dbDownload.DLStart( urlStr, hashTable, GetBPEndSuccess, GetBPEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		// Yields until DLMain completes; CountTimeout runs beside it without being awaited.
		yield return StartCoroutine(dbDownload.DLMain());
	}
	
	public void GetBPEndSuccess(Hashtable hashTbl) {
		Debug.Log ("**** DB_TimerBP : GetBP EndSuccess ****");
		// The reply data is read from the key retrunData; when it is missing only the log below
		// runs.
		if(hashTbl["retrunData"] != null) {
			ArrayList arrData = (ArrayList)hashTbl["retrunData"];
			Hashtable dataHashTbl = (Hashtable)arrData[0];
			GameResData.bp				= int.Parse(dataHashTbl["BP"].ToString());
			GameResData.bp_max			= int.Parse(dataHashTbl["maxBP"].ToString());
			DB_UniversalData.bpRecoveryTime			    = int.Parse(dataHashTbl["recoveryTime"].ToString());
			int remainingTime	= int.Parse(dataHashTbl["remainingTime"].ToString());
			// Scaled by 1000, so a remainingTime of 45 becomes bp_restTime 45000.
			GameResData.bp_restTime		= remainingTime * 1000;
		}
		Debug.Log("GetBPEndSuccess : bp = " + GameResData.bp + " bp_max = " + GameResData.bp_max +
					" recoveryTime = " + DB_UniversalData.bpRecoveryTime + " restTime = " + GameResData.bp_restTime);
	}
	
	public void GetBPEndFailure(int errCode) {
		Debug.Log ("!!!! DB_TimerBP : GetBP EndFailure !!!! errCode = " + errCode);
		switch(errCode)
		{
		// Any other error code is only logged.
		case 403: case 404: case 0: case 500: case 600:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerBP GetBPRetryStart");
			dbDownload.ShowErrorDialog(errCode, GetBPRetryStart, null);
			break;
		}
	}
	
	public void GetBPRetryStart() {
		// Resets with Init rather than RetryInit before both coroutines restart.
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsGetBPFinish() {
		return dbDownload.IsFinish();
	}
	
	//---------------------------------------
	//	@param	usePoint		points to use
	public void UseBP(int usePoint) {
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable["usePoint"]		= usePoint;

		string urlStr = defineURL.GANG_BP_USE;
		
		dbDownload.DLStart( urlStr, hashTable, UseBPEndSuccess, UseBPEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void UseBPEndSuccess(Hashtable hashTbl) {
		Debug.Log ("**** DB_TimerBP : UseBP EndSuccess ****");
		ArrayList arrData		= (ArrayList)hashTbl["retrunData"];
		Hashtable dataHashTbl	= (Hashtable)arrData[0];

		// Guards only a null first element; the list itself is cast and indexed above without a
		// check.
		if(dataHashTbl != null) {
			GameResData.bp				= int.Parse(dataHashTbl["BP"].ToString());
			GameResData.bp_max			= int.Parse(dataHashTbl["maxBP"].ToString());
			int remainingTime	= int.Parse(dataHashTbl["remainingTime"].ToString());
			GameResData.bp_restTime		= remainingTime * 1000;
		}
	}
	
	public void UseBPEndFailure(int errCode) {
		Debug.Log ("!!!! DB_TimerBP : UseBP EndFailure !!!! errCode = " + errCode);
		switch(errCode)
		{
		// Code 0 is only logged, with no dialog.
		case 0:
			break;
		case 403: case 404: case 500: case 600:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerBP UseBPRetryStart");
			dbDownload.ShowErrorDialog(errCode, UseBPRetryStart, null);
			break;
		}
	}
	
	public void UseBPRetryStart() {
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsUseBPFinish() {
		return dbDownload.IsFinish();
	}
	
	//---------------------------------------
	//	@param	none
	public void RecoveryBP() {
		
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable = null;

		string urlStr = defineURL.GANG_BP_RECOVER;
		
		dbDownload.DLStart( urlStr, hashTable, RecoveryBPEndSuccess, RecoveryBPEndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public void RecoveryBPEndSuccess(Hashtable hashTbl) {
		Debug.Log ("**** DB_TimerBP : RecoveryBP EndSuccess ****");
		// The recovery reply is read from top-level keys rather than from a data list.
		int recovery_bp = int.Parse(hashTbl["bp"].ToString());
		GameResData.bp			= recovery_bp;
		// The maximum is set to the recovered value and the timer is cleared; for example, bp 50
		// gives bp 50, bp_max 50 and bp_restTime 0.
		GameResData.bp_max		= recovery_bp;
		GameResData.bp_restTime	= 0;
		int rest_billingItem	= int.Parse(hashTbl["gold"].ToString());
		GameResData.SetBillingItem(rest_billingItem);
		
		bpBar.RecoveryBpAll_End();
	}
	
	public void RecoveryBPEndFailure(int errCode) {
		Debug.Log ("!!!! DB_TimerBP : RecoveryBP EndFailure !!!! errCode = " + errCode);
		switch(errCode)
		{
		// Codes 0, 10 and 11 are only logged, with no dialog.
		case 0:
			break;
		case 10:
			break;
		case 11:
			break;
		case 403: case 404: case 500: case 600:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerBP RecoveryBPRetryStart");
			dbDownload.ShowErrorDialog(errCode, RecoveryBPRetryStart, null);
			break;
		}
		// Reached on every failure code, including after a retry dialog has been shown.
		bpBar.RecoveryBpAll_End();
	}
	
	public void RecoveryBPRetryStart() {
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsRecoveryBPFinish() {
		// Reports completion through IsFinish, as GetBP and UseBP do.
		return dbDownload.IsFinish();
	}
}
