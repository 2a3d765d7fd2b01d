/*
 * Sends one encrypted POST request and reports the decoded JSON result through success and failure
 * delegates. AccessStart stores the URL, form table and callbacks. AccessMain and CountTimeout
 * then run as separate coroutines that share isFinish and isTimeout. The global flags in Define
 * let only one access and one timer run at a time. End clears these flags, and it must run on
 * every exit path or later accesses wait forever.
 */
using UnityEngine;

using System.Collections;

/// <summary>
///  DBアクセス回り
/// </summary>
public class DBAccess_Mafia {

	#region 定義・宣言
	bool isFinish;		// 成功して終了したのか、失敗して終了したか
	bool isTimeout;		// タイムアウトしているか	
	string urlStr;						// 接続先
	Hashtable hashTable;				// 送る値と受け取る値
	long timeoutTimer;
	#endregion

	#region 外部へ送る関数
	// 成功したら呼ぶ関数
	// 失敗したら呼ぶ関数
	public DelFuncSuc delFuncSuccess = null;
	public DelFuncFai delFuncFailure = null;
	public delegate void DelFuncSuc( Hashtable hashTbl );
	public delegate void DelFuncFai( int errCode );
	#endregion
	#region パブリック関数

	///	<summary>
	/// 初期化
	///	</summary>
	public void Init() {
		isFinish = false;
		isTimeout = false;
		timeoutTimer = 30000;
	}


	/// <summary>
	/// DBアクセスを開始する時、一回だけ
	/// </summary>
	/// <param name="url">Url.</param>
	/// <param name="hTbl">H tbl.</param>
	/// <param name="dfSuccess">Df success.</param>
	/// <param name="dfFailure">Df failure.</param>
	public void AccessStart( string url, Hashtable hTbl, DelFuncSuc dfSuccess, DelFuncFai dfFailure ) {
		Debug.Log( "**** DBAccessMafia : Access Start ****" + url + " isAccessingDB = " + Define.isAccessingDB + " isUsingTimeoutTimerDB = " + Define.isUsingTimeoutTimerDB);
		Init();

		urlStr = url;

		hashTable = hTbl;
		delFuncSuccess = dfSuccess;
		delFuncFailure = dfFailure;
	}

	public IEnumerator AccessMain() {
		int errCode = 0;

		Debug.Log( "DBAccessMain : url = " + urlStr );
		// Polls each frame until any other access has released the shared flag.
		while(  Define.isAccessingDB == true ) {
			yield return 0;
		}
		Define.isAccessingDB = true;
		WWW www = null;
		WWWManager wMng;

		// The request is rebuilt and resent only while it is unfinished and CountTimeout has not
		// set isTimeout.
		do {

			wMng = new WWWManager( urlStr, hashTable , true );	// テストでは試験的に暗号化しない

			www = new WWW( urlStr, wMng.formData, wMng.headers );
			yield return www;	// isDone , error , text  が使われる

		} while( !www.isDone && !isTimeout );

		// タイムアウトしたら
		if( isTimeout ) {
			End();
			// Code 600 marks a timeout; ShowErrorDialog handles it together with the other access
			// errors.
			delFuncFailure( 600 );
			yield break;
		}

		if( www.error == null ) {
			// 何かしら値を受け取っているかどうか
			if(  www.text != null ) {

				// 受け取ったデータを復号
				string dec = wMng.Decrypt( www.text );

				Debug.Log( "DBAccessMain Success : dec = " + dec + "    url = " + urlStr);

				// Parse
				Hashtable retHasnTbl = MiniJSON.jsonDecode( dec ) as Hashtable;
				// MiniJSON yields numbers as double, so a missing or non-numeric returnCode counts
				// as a client error.
				if( retHasnTbl == null || !( retHasnTbl["returnCode"] is double ) ) {
					End();
					delFuncFailure( DB_Define.DB_ERROR_CLIENT403 );
					yield break;
				}

				// return code
				double retcode = (double)retHasnTbl["returnCode"];

				// メンテナンス中ならメンテナンスシーケンスへ
				if( retcode == 119d ) {
					End();
					Application.LoadLevel("Seq_Maintenance");	// 後日コマンドへ

				}else {
					// クライアントが最新でなければ強制アップデートシーケンスへ
					if( retcode == 200d ) {
						End();
						Application.LoadLevel("Seq_VersionErr");
					
					} else {
						// The success delegate runs before End, so the shared flags are still held
						// during the callback.
						delFuncSuccess( retHasnTbl );
						End();
					}
				}

				yield break;
				
			} else {
				errCode = DB_Define.DB_ERROR_CLIENT403;
				Debug.Log( "!!!! text error !!!! : www.text = " + www.text );
			}
		} else {
			errCode = DB_Define.DB_ERROR_SERVER500;
			Debug.Log( "!!!! connection !!!!error : www.error = " + www.error );
		}

		delFuncFailure( errCode );
		End();
		yield break;
	}


	public IEnumerator CountTimeout() {

		// Waits for any other timer to finish, then counts down the 30000 ms set by Init.
		while( Define.isUsingTimeoutTimerDB == true ) {
			yield return 0;
		}
		Define.isUsingTimeoutTimerDB = true;

		float elapsedFraction = 0f;		// 経過時間の端数（ミリ秒未満）
		while( !isFinish ) {
			// Timer.ElapsedMilliSec gets the running sub-millisecond remainder by ref, so
			// fractions carry over between frames.
			timeoutTimer -= Timer.ElapsedMilliSec(ref elapsedFraction);
			if( timeoutTimer <= 0 ) {
				timeoutTimer = 0;
				isTimeout = true;
				Debug.Log("CountTimeout !!! timeout !!! timeoutTimer = " + timeoutTimer );
				yield break;
			}
			yield return 0;
		}
		Debug.Log("CountTimeout not timeout finish");
		yield break;
	}


	/// <summary>
	/// Setting isFinish also stops CountTimeout on its next frame.
	/// </summary>
	void End() {

		isFinish = true;

		isTimeout = false;
		timeoutTimer = 30000;

		Define.isAccessingDB = false;
		Define.isUsingTimeoutTimerDB = false;
	}

	#region ダウンロード失敗時用ダイアログ処理
	/// <summary>
	/// Download失敗時のダイアログを表示する
	/// </summary>
	/// <param name="errCode">エラーコード。</param>
	/// <param name="buttonClick">OKが押された時に実行する処理</param>
    public void ShowErrorDialog( int errCode , System.Action buttonClick )
    {
    	GameObject dialog;

    	//------ ローカルダイアログ表示 ------
		dialog = GameObject.Find("DB_ErrorDialog");
		// Reuses an existing dialog by name, so repeated errors open a single instance.
		if(dialog == null) {
			// プレハブ
			GameObject preDialog = Resources.Load("Prefab/Dialog") as GameObject;

			// プレハブからローカルダイアログ生成
			dialog = (GameObject)GameObject.Instantiate(preDialog);
			dialog.name = "DB_ErrorDialog";
		}

		// アダプタ起動
		Dialog dlg = dialog.GetComponent<Dialog>();
		if( dlg != null ) {
			string msg;
			string btnOk;

			// Every case currently gives the same message and button text.
			switch( errCode ) {
			// クライアント側の通信エラー
			case DB_Define.DB_ERROR_CLIENT404:
			case DB_Define.DB_ERROR_CLIENT403:
			case DB_Define.DB_ERROR_SERVER500:
			case 600:
				msg = Localize.GetString( "DBErr_Access" );
				btnOk = Localize.GetString( "Btn_Ok" );
				break;
			// サーバ側のエラー
			default:
				msg = Localize.GetString( "DBErr_Access" );
				btnOk = Localize.GetString( "Btn_Ok" );
				break;
			}

			dlg.Init( msg, btnOk, buttonClick, null );

			dlg.Open( true );
		}
    }
    #endregion

	public bool IsFinish() {
		return isFinish;
	}
		#endregion
}
