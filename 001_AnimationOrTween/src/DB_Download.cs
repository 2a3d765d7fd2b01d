/*
 * Runs one HTTP request to the game server at a time and turns its result into a success or
 * failure callback. A caller stores the request with DLStart, then runs CountTimeout and DLMain as
 * parallel coroutines that share isFinish and isTimeout. DLMain decrypts the reply and parses it
 * as JSON. The static flags Define.isAccessingDB and Define.isUsingTimeoutTimerDB work as global
 * locks, so transfers from different instances queue, and End releases both. The error dialog also
 * holds the transfer lock until it is closed.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
 
public class DB_Download {
	public const int ERR_CODE_FORBIDDEN = 403;
	public const int ERR_CODE_NOT_FOUND = 404;
	private static bool isErrorDebug = true;
	/// <summary>
	/// Starts as true, so IsFinish reports finished before any request has begun.
	/// </summary>
	private bool isFinish = true;
	private bool isTimeout;

	private string urlStr = null;
	private Hashtable hashTable = null;
	/// <summary>
	/// Milliseconds left before CountTimeout flags a timeout. Init and End reset it to 30000,
	/// giving each attempt 30 seconds.
	/// </summary>
	private long timeoutTimer;
	public DelFuncSuc delFuncSuccess;
	public DelFuncFai delFuncFailure;
	public int errCode;
	public int returnCode;
	public bool isPermissionErr;
	private bool isRetrying;

	public Hashtable retHashTbl;

	public DB_Download() {
	}

	public void Init() {
		isFinish = false;
		isTimeout = false;
		isPermissionErr = false;
		timeoutTimer = 30000;
		errCode = 0;
		returnCode = 0;
		retHashTbl = null;
	}

	public void DLStart(string url, Hashtable hTbl, DelFuncSuc dfSuccess, DelFuncFai dfFailure)
	{
		Debug.Log("---- DB_Download : Download Start ----" + url + " isAccessingDB = " + Define.isAccessingDB + " isUsingTimeoutTimerDB = " + Define.isUsingTimeoutTimerDB);
		
		Init();
		isRetrying = false;
		
		urlStr = url;
		hashTable = hTbl;
		delFuncSuccess = dfSuccess;
		delFuncFailure = dfFailure;
	}

	public IEnumerator DLMain() {
		errCode = 0;
		
		// DB access control
		while (Define.isAccessingDB && !isRetrying) yield return 0;
		Define.isAccessingDB = true;
		
		WWWManager wMng;
		WWW www;
		do {
			wMng = new WWWManager(urlStr, hashTable, true);
			www = new WWW(urlStr, wMng.formData, wMng.headers);
		
			yield return www;
		} while (!www.isDone && !isTimeout);

		// WWWリトライの時間まで完了しなければタイムアウトの判定
		if (isTimeout) {
			End();
			errCode = 600;
			returnCode = errCode;
			delFuncFailure(600);
			yield break;
		}

		// 通信確認
		if (www.error == null) {
			if (www.text != null) {
				string dec = wMng.Decrypt(www.text);
				Debug.Log("DLMain : dec = " + dec + "    url = " + urlStr);
				retHashTbl = MiniJSON.jsonDecode(dec) as Hashtable;
				object retObj = (retHashTbl != null) ? retHashTbl["returnCode"] : null;
				// A missing or non-numeric returnCode counts as 403. Only the value 1 leads to the
				// success callback, and any other number becomes errCode.
				double retcode = (retObj is double) ? (double)retObj : 403;
				if(retcode == 1) {
					returnCode = (int)retcode;
					End();
					delFuncSuccess(retHashTbl);
					yield break;
				}
				else {
					errCode = (int)retcode;
					Debug.Log("!!!! retcode = " + retcode + " !!!! url = " + urlStr);
				}
			}
			else {
				errCode = 403;
				Debug.Log("!!!! text error !!!! : www.text = " + www.text + " url = " + urlStr);
			}
		}
		else {
			errCode = 500;
			Debug.Log("!!!! connection !!!!error : www.error = " + www.error + " url = " + urlStr);
		}

		returnCode = errCode;
		if(errCode == 119) {//メンテナンス
			End();
			Application.LoadLevel("Seq_Maintenance");
		} else if(errCode == 200) {//バージョンエラー
			// This branch releases both locks without calling End, so isFinish stays false and
			// IsFinish keeps returning false while the version error scene loads.
			Define.isAccessingDB = false;
			Define.isUsingTimeoutTimerDB = false;
			Application.LoadLevel("Seq_VersionErr");
		} else if(errCode == 333){//データ不整合
			End();
			Application.LoadLevel("Seq_ReturnTitleErr");
		} else {
			End();
			delFuncFailure(errCode);
		}
	}

	public IEnumerator CountTimeout()
	{
		// DB access control
		while (Define.isUsingTimeoutTimerDB) yield return 0;
		Define.isUsingTimeoutTimerDB = true;
		
		float elapsedFraction = 0f;		// 経過時間の端数（ミリ秒未満）
		while (!isFinish) {
			// Each frame subtracts the elapsed milliseconds. DLMain checks isTimeout only after
			// the request returns, and if the flag is set it reports 600 even when a reply has
			// arrived. If End runs first, isFinish becomes true and stops this loop.
			timeoutTimer -= Timer.ElapsedMilliSec(ref elapsedFraction);
			
			if (timeoutTimer <= 0) {
				timeoutTimer = 0;
				isTimeout = true;
				Debug.Log("CountTimeout !!! timeout !!! timeoutTimer = " + timeoutTimer + " isTimeout = " + isTimeout);
				yield break;
			}
			
			yield return 0;
		}

		Debug.Log("CountTimeout not timeout finish");
	}

	public void End() {
		isFinish = true;
		isTimeout = false;
		isRetrying = false;
		timeoutTimer = 30000;
		
		// DB access control
		Define.isAccessingDB = false;
		Define.isUsingTimeoutTimerDB = false;
	}

	public void ShowErrorDialog(int errCode, Action buttonClick, string erroText = null) {
		GameObject askDialog = GameObject.Find ("DB_ErrorDialog");
		if (askDialog != null) {
			UnityEngine.Object.Destroy (askDialog);
			askDialog = null;
		}
		
		// The old dialog is destroyed and askDialog is set to null, so this block runs every time
		// and a new dialog replaces any open one.
		if (askDialog == null) {
			GameObject obj = Resources.Load ("Prefab/DialogError") as GameObject;
			askDialog = (GameObject)UnityEngine.Object.Instantiate (obj);
			askDialog.name = "DB_ErrorDialog";
		}
		
		Dialog dialog = askDialog.GetComponent<Dialog>();
		
		if (dialog != null) {
			Localize.LoadFile("LocalizeText_Common");
			
			string Title;
			string ButtonText;
			// 500- 接続できませんでしたら、オンラインをチャックしてください。
			// 600- サーバーとの通信に失敗しました。電波の良い環境で通信してください
			switch(errCode) {
			case 403:
			case 404:
			case 500:
			case 600:
				Title =  erroText == null ? Localize.GetString("DBErr_Access") : erroText;
				ButtonText = Localize.GetString("Btn_Ok");
				break;
			case 333:
				Title =  erroText == null ? Localize.GetString("DBErr_TitleReturn") : erroText;
				ButtonText = Localize.GetString("Btn_Ok");
				break;
			default:
				Title =  erroText == null ? Localize.GetString("DBErr_Access") : erroText;
				ButtonText = Localize.GetString("Btn_Ok");
				break;
			}

			dialog.Init(Title, ButtonText, buttonClick, CloseErrorDialog);
			dialog.Open(true);

			// このままゲームを強制終了させるまでダイアログを出します
			Define.isAccessingDB = true;
		}
	}

	/// <summary>
	/// The lock is cleared only when a dialog is found, so a call with no dialog open leaves
	/// Define.isAccessingDB as it is.
	/// </summary>
	public void CloseErrorDialog() {
		GameObject errDialog = GameObject.Find ("DB_ErrorDialog");
		if (errDialog != null) {
			UnityEngine.Object.Destroy (errDialog);
			errDialog = null;

			Define.isAccessingDB = false;
		}
	}

	public bool isErrorDialogOpen() {
		return IsErrorDialogOpen();
	}

	public static bool IsErrorDialogOpen() {
		GameObject errDialog = GameObject.Find ("DB_ErrorDialog");
		if (errDialog == null) {
			return false;
		}
		Dialog dialog = errDialog.GetComponent<Dialog>(); 
		return dialog.isOpen;
	}

	public bool IsFinish()
	{
		// With isPermissionErr set, a finished transfer counts as done whatever its errCode.
		// Otherwise done means finished with errCode 0. IsFinishSuccess applies the same rule but
		// checks for returnCode 1.
		if (isPermissionErr) {
			return isFinish;
		}
		return isFinish && errCode == 0;
	}

	public bool IsFinishSuccess() {
		if (isPermissionErr) {
			return isFinish;
		}
		return isFinish && returnCode == 1;
	}

	public void RetryInit() {
		isRetrying = true;
		Define.isAccessingDB = true;
		Init();
	}

	public delegate void DelFuncSuc(Hashtable hashTbl);
	public delegate void DelFuncFai(int errCode);
}
