/*
 * Drives the login scene: it authorizes the user, registers with the server, stores the returned
 * session key and moves on to loading. A successful authorization, whether from automatic login, a
 * button press or Update polling, starts LoginGang. LoginGang posts the registration through
 * DB_Download. The success handler replaces WWWManager.SESSION with the server's key, and failures
 * open a retry dialog.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ログインシーン
/// </summary>
public class Seq_Login : MonoBehaviour {
	public Camera cameraMain;
	// 自動ログインどうか？
	public static bool isAutoLogin = true;
	// ログイン判定
	bool loginCheck;
	// サーバーからのダウンロード
	DB_Download dbDownload = new DB_Download();
	#region Public メソッド
	void Start() {

		//  SESSIONキーを変更する
		WWWManager.SESSION = "1234";

		loginCheck = false;
		if( isAutoLogin == true ) {
			Debug.Log("Try AutoLogin");
			cameraMain.enabled = false;
			// Clearing the static flag means later visits to this scene show the login UI instead
			// of logging in again.
			isAutoLogin = false;
			Authorizer( Jalsato.User.UserGrade.UserGrade0 );

		} else {
			cameraMain.enabled = true;
		}
	}


	void Update() {
		// Polls every frame so that an authorization finished elsewhere still starts registration,
		// until loginCheck is set.
		if( ( loginCheck == false) && 
			Jalsato.Authorizer.IsAuthorized() == true ) {
			Debug.Log("IsAuthorized");
			Jalsato.User userInfo = Jalsato.Platform.GetLocalUser();
			if( userInfo != null ) {
				StartCoroutine( LoginGang( userInfo ) );
			}
		}
	}


	void Authorizer( Jalsato.User.UserGrade grade ) {

		if( Jalsato.Authorizer.IsAuthorized() == true ) {
			Debug.Log("IsAuthorized");
			Jalsato.User userInfo = Jalsato.Platform.GetLocalUser();
			if( userInfo != null ) {
				StartCoroutine( LoginGang( userInfo ) );
			}
		}
		else {
			Login( grade );
		}

	}


	void Login( Jalsato.User.UserGrade grade ) {
		Debug.Log("Authorizer Login");
		// グリー認証を実施する。
		Jalsato.Authorizer.DirectLogin(
			( Jalsato.User user ) => {
			Debug.Log("Login OK");
			StartLogin( user );
		},
			( string error ) => {
			Debug.Log("Login Error" + error );
			// On error the camera and its UICamera input are turned back on so the buttons can be
			// pressed again.
			cameraMain.enabled = true;
			UICamera uiCamera = cameraMain.GetComponent<UICamera>();
			uiCamera.enabled = true;
		},
			grade );
	}


	void StartLogin( Jalsato.User user ) {
		StartCoroutine( LoginGang( user ) );
	}
	// サーバーに登録されているか調べる
	IEnumerator LoginGang( Jalsato.User user ) {
		// StartCoroutine runs this up to the first yield at once, so loginCheck is set before
		// Update's next check, and only one registration starts.
		if( loginCheck == true ) yield break;

		loginCheck = true;
		Debug.Log("Register Start");

		Debug.Log("Nickname : " + user.userName );
		Hashtable post = new Hashtable();
		post.Clear();
		post.Add("os","Android");
		dbDownload.DLStart( defineURL.GANG_USER_REGISTER,post , DownloadEndSuccess , DownloadEndFailure );	

		StartCoroutine( dbDownload.DLMain() );
	}


	public void DownloadEndSuccess( Hashtable hashTbl ) {
		Debug.Log("**** Seq_Login LoginGang : EndSuccess ****");

		Debug.Log("Success : Register");
		// ローディングまでは実行
		Seq_Load_Main.isDownloadFinish = true;

		// 再抽選後はここを実行すればよし
		DB_DownloadAll.isEnd = false;

		// セッションキー変更
		WWWManager.SESSION = hashTbl[ "session" ].ToString();

		Debug.Log("SESSION KEY updated");

		// アイテム選択シーケンスへ
		SeqList.Download.EntryLoading( true );
	}


	public void DownloadEndFailure( int errCode ) {
		Debug.LogWarning("!!!! Seq_Login LoginGang : EndFailure !!!!! errCode = " + errCode );

		switch( errCode ) {
		// クライアント側の通信エラー
		case DB_Define.DB_ERROR_CLIENT404:
		case DB_Define.DB_ERROR_CLIENT403:
		case 0:
		case DB_Define.DB_ERROR_SERVER500:
		case 600:
		// Every error code, including ones not listed, opens the same dialog with
		// DownloadRetryStart as its button action.
		default:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_PlantListBtlEnd DownloadRetryStart");
			dbDownload.ShowErrorDialog( errCode , DownloadRetryStart , null );
		break;
		}
	}


	void DownloadRetryStart() {
		// タイムアウト再スタート
		dbDownload.Init();
		// The retry runs the timeout countdown alongside the download.
		StartCoroutine( dbDownload.CountTimeout() );
		StartCoroutine( dbDownload.DLMain() );
	}

	/// <summary>
	/// ゲームスタートボタン押下
	/// </summary>
	void OnPushButton_Start( GameObject button ) {
		UICamera uiCamera = cameraMain.GetComponent<UICamera>();
		// Disabling input first stops a second press while login is in progress.
		uiCamera.enabled = false;

		Login( Jalsato.User.UserGrade.UserGrade0);
	}


	void OnPushButton_Other( GameObject button ) {
		UICamera uiCamera = cameraMain.GetComponent<UICamera>();
		uiCamera.enabled = false;

		Login( Jalsato.User.UserGrade.UserGrade1 );
	}
	#endregion
}
