/*
 * Downloads the full weapon catalog into the static tbl array, building one DB_AvatarWeaponDataTbl
 * per returned row, so other code can read it once IsDownloadFinish turns true. Download starts
 * the transfer through a per-instance DB_Download, and on failure the error dialog's button reruns
 * it through DownloadRetryStart.
 */
using System.Collections;
using UnityEngine;

public class DB_AvatarWeaponData  : MonoBehaviour {
	/// <summary>
	/// DR/DBデータ入力終了チェック用
	/// </summary>
	public static bool isFinish = false;

	/// <summary>
	/// DL/UL用クラス
	/// </summary>
	DB_Download dbDownload = new DB_Download();

	public DB_AvatarWeaponData() {
	}

	/// <summary>
	/// DRデータ取得用
	/// </summary>
	public static DB_AvatarWeaponDataTbl[] tbl = null;
	
	/// <summary>
	/// テーブルの数
	/// </summary>
	public static int tblMax {
		get;
		private set;
	}

	//===========================================================
	// DBから基礎データ取得Corutine
	//===========================================================
	public IEnumerator Download() {
		Debug.Log("**** Download_AvatarWeaponData : Start");

		string urlStr = defineURL.GANG_AVATAREQUIP_WEAPON_GETALL;
		dbDownload.DLStart(urlStr, null, DownloadEndSuccess, DownloadEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}

	/// <summary>
	/// DBから基盤データ取得完了
	/// </summary>
	/// <param name="hashTbl">Hash table.</param>
	public void DownloadEndSuccess(Hashtable hashTbl) {
		Debug.Log("**** DB_AvatarWeaponData : Download EndSuccess : END ");
		Debug.Log ("DB_AvatarWeaponData hashTbl ->" + hashTbl);

		// There is no returnCode check here because DB_Download calls this handler only when
		// returnCode is 1. The array is replaced on each success, and tblMax is set after the
		// loop, so it matches tbl.Length.
		ArrayList returnData = (ArrayList)hashTbl["returnData"];
		tbl = new DB_AvatarWeaponDataTbl[returnData.Count];
		for (int i = 0; i < returnData.Count; ++i) {
			tbl[i] = new DB_AvatarWeaponDataTbl();
			tbl[i].SetData((Hashtable)returnData[i]);
		}
		tblMax = returnData.Count;
	}

	/// <summary>
	/// DBから基礎データ取得失敗
	/// </summary>
	public void DownloadEndFailure(int errCode) {
		Debug.Log("!!!! DB_AvatarWeaponData : Download EndFailure !!!!! errCode = " + errCode);
		switch (errCode) {
		case 403:
		case 404:
		case 0:
		case 500:
		case 600:
		default:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_AvatarWeaponData DownloadRetryStart");
			dbDownload.ShowErrorDialog(errCode, DownloadRetryStart);
			break;
		}
	}
	
	// DLデータ取得リトライスタート //
	public void DownloadRetryStart() {
		// Init clears the finish flag, the timer and the error code but keeps the URL and
		// callbacks stored by DLStart, so the same request is sent again.
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}
	
	/// <summary>
	/// DBから基礎データ取得終了チェック
	/// </summary>
	/// <returns>The download.</returns>
	public bool IsDownloadFinish() {
		return (dbDownload.IsFinish() == true && dbDownload.errCode == 0);
	}
}
