using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fetches notices by category and sends read, check and accept updates. Every request goes through
/// the one shared mDBDownload, so only the most recently started request is the one being tracked.
/// </summary>
public class DB_Notice : MonoBehaviour 
{
	//-------------------------------------------------------------------------
	#region Define
	
	public static readonly int JOIN_PERMIT = 1;
	/// <summary>
	/// These match the join-request state codes 1 (permit) and 2 (deny). They are passed as the
	/// accept argument of UpJoinRequestAccept.
	/// </summary>
	public static readonly int JOIN_DENY = 2;
	
	#endregion //Define

	//-------------------------------------------------------------------------
	#region Class

	/// <summary>
	/// お知らせの基底クラス
	/// </summary>
	public class Notice : DataBaseTool
	{
		public int ID { get; private set; }
		public string sendTime { get; private set; }
		public int isNew { get; set; }
		
		/// <summary>
		/// Common fields every notice category carries. isNew is read with a second argument of 1,
		/// unlike the other fields.
		/// </summary>
		public Notice(Hashtable data)
		{
			//レスポンスからクラスのメンバーを作り出す

			ID = O2I(data["ID"]);						//log_notificationsテーブルの唯一のID
			sendTime = O2S(data["sendTime"]);			//送信時間
			isNew = O2I(data["isNew"], 1);
		}
	}
	
	/// <summary>
	/// 「一般ジャンル」の個別情報
	/// </summary>
	public class General : Notice
	{
		public string toID { get; private set; }				//送信先ユーザID
		public string fromID { get; private set; }				//送信元ユーザID
		public string fromNickname { get; private set; }		//送信元ユーザのニックネーム
		public string title { get; private set; }				//通達タイトル
		public string message { get; private set; }				//通知の内容
		public int readed { get; private set; }					//0:未読 1:既読
		public string attribute { get; private set; }			//通知属性

		public General(Hashtable data) : base(data)
		{
			toID = O2S(data["toID"]);						
			fromID = O2S(data["fromID"]);					
			fromNickname = O2S(data["fromNickname"]);		
			title = O2S(data["title"]);						
			message = O2S(data["message"]);				
			readed = O2I(data["readed"]);					
			attribute = O2S(data["attribute"]);			
		}
	}
	
	/// <summary>
	/// 「加入リクエスト」の個別情報
	/// </summary>
	public class JoinRequest : Notice
	{
		public int toID { get; private set; }				//送信先マフィアID
		public string fromID { get; private set; }			//送信元ユーザID
		public string fromNickname { get; private set; }	//送信元ユーザのニックネーム
		public string title { get; private set; }			//通達タイトル
		public string message { get; private set; }			//通知の内容
		public int accept { get; private set; }				//0:未処理 1:許可 2:拒否

		public JoinRequest(Hashtable data) : base(data)
		{
			toID = O2I(data["toID"]);						
			fromID = O2S(data["fromID"]);					
			fromNickname = O2S(data["fromNickname"]);		
			title = O2S(data["title"]);						
			message = O2S(data["message"]);					
			// The join-request payload has no "accept" key. Its "readed" field holds 0
			// unprocessed, 1 permit, 2 deny.
			accept = O2I(data["readed"]);					
		}
	}
	
	/// <summary>
	/// 「スカウト通知」の個別情報
	/// </summary>
	public class JoinAgree : Notice
	{
		public string toID { get; private set; }			//送信先ユーザID
		public int fromID { get; private set; }				//送信元マフィアID
		public string fromMfianame { get; private set; }	//送信元マフィア名
		public string title { get; private set; }			//通知内容
		public int accept { get; private set; }				//0:介入拒否 1:加入許可
		public int readed { get; private set; }				//0:未処理 1:処理済
		
		public JoinAgree(Hashtable data) : base(data)
		{
			toID = O2S(data["toID"]);					
			fromID = O2I(data["fromID"]);				
			fromMfianame = O2S(data["fromMfianame"]);	
			title = O2S(data["title"]);					
			accept = O2I(data["accept"]);				
			readed = O2I(data["readed"]);					
		}
	}
	
	/// <summary>
	/// 「勧誘通知」の個別情報
	/// </summary>
	public class Solicitation : Notice
	{
		public string toID { get; private set; }				//送信先ユーザID
		public int fromID { get; private set; }					//送信元マフィアID
		public string fromMafiaName { get; private set; }		//送信元マフィア名
		public string title { get; private set; }				//通知内容
		public string bossName { get; private set; }			//送信元ボス名
		public int readed { get; private set; }					//0:未処理 1:処理済
		
		public Solicitation(Hashtable data) : base(data)
		{
			toID = O2S(data["toID"]);					
			fromID = O2I(data["fromID"]);				
			fromMafiaName = O2S(data["fromMafiaName"]);	
			title = O2S(data["title"]);					
			bossName = O2S(data["bossName"]);			
			readed = O2I(data["readed"]);					
		}
	}

	/// <summary>
	/// プレゼント通知の個別情報
	/// </summary>
	public class Present : Notice
	{
		public int count { get; private set; }					//合計プレゼント数

		public Present(Hashtable data) : base(data)
		{
			count = O2I(data["count"]);
		}
	}
	
	#endregion //Class
	
	//-------------------------------------------------------------------------
	#region Member
	
	//--------
	//Other	

	private DB_Present mDB_Present;

	//前回取得時情報

	private string mLastGeneral = null;
	/// <summary>
	/// Each field holds the sendTime of the last item received in that category, taken in response
	/// order. It is sent with the next DownList. Until an item arrives it stays null, and 0 is sent
	/// instead.
	/// </summary>
	private string mLastJoinRequest = null;
	private string mLastJoinAgree = null;
	private string mLastSolicitation = null;
	
	//--------
	//Delegate

	private System.Action mDownListSuccess						= null;	//お知らせ取得成功時の処理
	/// <summary>
	/// One slot per request type. Calling the same request again before the reply replaces the
	/// stored callback, so only the latest caller is notified.
	/// </summary>
	private System.Action mUpGeneralReadedSuccess				= null;
	private System.Action mUpJoinRequestCheckedSuccess			= null;
	private System.Action mUpJoinRequestCheckedFailure			= null;
	private System.Action mUpJoinRequestAcceptSuccess			= null;
	private System.Action mUpJoinRequestAcceptReject			= null;
	private System.Action mUpJoinAgreeReadedSuccess				= null;
	private System.Action mUpSolicitationCheckedSuccess			= null;
	private System.Action mUpSolicitationReadedSuccess			= null;

	//--------
	//Param

	private int mErrCode;											//エラーコード
	
	//--------
	//Instance

	private DB_Download mDBDownload = new DB_Download();			//ダウンロード用クラス
	/// <summary>
	/// DownList only appends here and nothing in this class removes entries. listCount therefore
	/// counts every notice received since this component was created.
	/// </summary>
	private List<Notice> mList = new List<Notice>();				//お知らせリスト
	
	#endregion //Member

	//-------------------------------------------------------------------------
	#region Property
	
	public List<Notice> list	{ get{ return mList; } }
	public int	listCount		{ get{ return mList.Count; } }
	/// <summary>
	/// Only UpJoinRequestCheckedFailure and JoinRequestAcceptFailure write this. Other failures
	/// leave the previous value in place.
	/// </summary>
	public int errCode			{ get { return mErrCode; } }

	#endregion //Property

	//-------------------------------------------------------------------------
	#region unityMessage

	// Use this for initialization
	void Awake ()
	{
		// DownList and IsFinishDownList use this without a null check, so a DB_Present must exist
		// in the scene.
		mDB_Present = FindObjectOfType(typeof(DB_Present)) as DB_Present;
	}
	
	void Start () 
	{

	}

	void Update () 
	{
	
	}

	#endregion //unityMessage

	//-------------------------------------------------------------------------
	#region Method

	/// <summary>
	/// お知らせの取得
	/// </summary>
	/// <returns></returns>
	public IEnumerator DownList(System.Action success)
	{
		// Stored until the reply arrives. It is called only when returnCode is 1.
		mDownListSuccess	= success;

		//プレゼントを最新状態にしておく
		yield return StartCoroutine(mDB_Present.DownPresent(false));

		//通信用データの作成
		Hashtable returnHashTable = new Hashtable();
		returnHashTable.Clear();
		
		//------------------
		//Param
		//------------------
		
		//前回取得時情報
	
		if( mLastGeneral != null )
		{
			returnHashTable.Add("generalTime", mLastGeneral);
		}
		else
		{
			// Numeric 0 stands for "no previous fetch". After that, the stored sendTime string is
			// sent.
			returnHashTable.Add("generalTime", 0);
		}

		if( mLastJoinRequest != null )
		{
			returnHashTable.Add("requestTime", mLastJoinRequest);
		}
		else
		{
			returnHashTable.Add("requestTime", 0);
		}
		
		if( mLastJoinAgree != null )
		{
			returnHashTable.Add("agreeTime", mLastJoinAgree);
		}
		else
		{
			returnHashTable.Add("agreeTime", 0);
		}
		
		if( mLastSolicitation != null )
		{
			returnHashTable.Add("solicitationTime", mLastSolicitation);
		}
		else
		{
			returnHashTable.Add("solicitationTime", 0);
		}
		
		//送信先(Postの場合のみ)
		string url = defineURL.GANG_NTFC_ALL;
		
		//ダウンロードの開始
		mDBDownload.DLStart(url, returnHashTable, DownListSuccess, AccessEndFailureUnrespons);
		
		//タイムアウトのカウント開始
		StartCoroutine(mDBDownload.CountTimeout());
			
		//ダウンロード開始
		yield return StartCoroutine(mDBDownload.DLMain());
	}

	/// <summary>
	/// 成功時に行う操作
	/// </summary>
	/// <param name="hashTbl"></param>
	private void DownListSuccess(Hashtable hashTbl)
	{
		// The unboxing cast of returnCode throws unless the value is boxed as a double. Any code
		// other than 1 adds nothing and does not call the success callback.
		Debug.Log("**** DB_Notice : DownListSuccess ****");
		
		//-----------------------
		//レスポンス情報の取得
		//-----------------------
		
		/* 
		   returnCode ( INT ) :
		
		    0 : 処理失敗
		    1 : 処理成功
		   10 : 独自エラーハンドル
		  403 : 認証失敗
		  404 : JSONデータなし
		  500 : HTTPリクエストERROR
		  600 : リトライ回数OVER
		 */
		 
		/* 
		   hashTbl ( Hashtable ) :
		   
		   Key          	、内容
		   =========================================================================
		   
		   "returnCode"	、戻り値
		          
          "general" 一般データ(ArrayList)
          {
          	"ID" 			唯一のID
          	"toID" 			送信先ユーザID
          	"fromID" 		送信元ユーザID
          	"fromNickname" 	送信元ユーザのニックネーム
          	"sendTime" 		送信日時
          	"title"			表題
          	"message"		通知の内容
          	"readed"		0:未読 1:既読
          	"isNew"			0:既読済み 1:未登録の通知
          	"attribute"		属性タグ
          }

          "joinRequest" 加入リクエストデータ(ArrayList)
          {
          	"ID" 			唯一のID
          	"toID"			送信先マフィアID
          	"fromID"		送信元ユーザID
          	"fromNickname"	送信元ユーザのニックネーム
          	"sendTime"		送信日時
          	"title"			表題
			"message"		メッセージ
			"readed"		0:未処理 1:許可 2:拒否
			"isNew"			0:既読済み 1:未登録の通知
          }
          
          "joinAgree" 加入通知データ(ArrayList)
          {
          	"ID" 			唯一のID
          	"toID"			送信先ユーザID
          	"fromID"		送信元マフィアID
          	"fromMfianame"	送信元マフィア名
          	"sendTime"		送信日時
			"title"			通知内容
			"accept"		0:介入拒否 1:介入許可
			"readed"		0:未処理
			"isNew"			0:既読済み 1:未登録の通知
          }

          "solicitation" 勧誘通知データ(ArrayList)
          {
          	"ID" 			唯一のID
          	"toID"			送信先ユーザID
          	"fromID"		送信元マフィアID
          	"fromMafiaName"	送信元マフィア名
          	"sendTime"		送信日時
			"title"			通知内容
			"bossName"		送信元ボス名
			"readed"		0:未処理
			"isNew"			0:既読済み 1:未登録の通知
          }          
         */
		
		//通信結果
		double dbReturnCode = (double)hashTbl["returnCode"];
		
		//----------------------------
		//取得したお知らせの追加
		//----------------------------
		
		if( dbReturnCode == 1 )
		{
			//"general" 一般データ
			
			if( hashTbl["general"] != null )
			{
				// Categories are appended in a fixed order: general, joinRequest, joinAgree,
				// solicitation. Each fetch's items sit grouped in that order in mList.
				ArrayList generals = (ArrayList)hashTbl["general"];
				
				// Each element is cast to Hashtable, and any other element type throws. A missing
				// key is passed to the constructors as null.
				foreach( Hashtable general in generals )
				{
					//General生成
					General create = new General( general );
			
					//前回の送信時間の更新
					mLastGeneral = create.sendTime;
				
					//List追加
					mList.Add(create);
				}
			}

			//"joinRequest" 加入リクエストデータ
			
			if( hashTbl["joinRequest"] != null )
			{
				ArrayList joinRequests = (ArrayList)hashTbl["joinRequest"];
				
				foreach( Hashtable joinRequest in joinRequests )
				{
					//JoinRequest生成
					JoinRequest create = new JoinRequest( joinRequest );
			
					//前回の送信時間の更新
					mLastJoinRequest = create.sendTime;
				
					//List追加
					mList.Add(create);
				}
			}

			//"joinAgree" 加入通知データ
			
			if( hashTbl["joinAgree"] != null )
			{
				ArrayList joinAgrees = (ArrayList)hashTbl["joinAgree"];
				
				foreach( Hashtable joinAgree in joinAgrees )
				{
					//JoinAgree生成
					JoinAgree create = new JoinAgree( joinAgree );
			
					//前回の送信時間の更新
					mLastJoinAgree = create.sendTime;
				
					//List追加
					mList.Add(create);
				}
			}

			//"solicitation" 勧誘通知データ
			
			if( hashTbl["solicitation"] != null )
			{
				ArrayList solicitations = (ArrayList)hashTbl["solicitation"];
				
				foreach( Hashtable solicitation in solicitations )
				{
					//Solicitation生成
					Solicitation create = new Solicitation( solicitation );
			
					//前回の送信時間の更新
					mLastSolicitation = create.sendTime;
				
					//List追加
					mList.Add(create);
				}
			}
			
			// Called only after all four categories have been added, so the callback sees the
			// complete list.
			if( mDownListSuccess != null )
			{
				mDownListSuccess();
			}
		}
	}

	//-------------------------------------------------------------------------

	/// <summary>
	/// 一般通達の既読更新
	/// </summary>
	public void UpGeneralReaded(General data, System.Action success)
	{
		//戻り値デリゲートの登録
		mUpGeneralReadedSuccess = success;
		
		//通信用データの作成
		Hashtable returnHashTable = new Hashtable();
		returnHashTable.Clear();
		
		//------------------
		//Param
		//------------------

		//Key				Value
		
		returnHashTable.Add("ntfcID"	, data.ID);

		//------------------
		//送信先
	
		string url = defineURL.GANG_NTFC_GENERAL_READED;
		
		//ダウンロードの開始
		mDBDownload.DLStart( url, returnHashTable, UpGeneralReadedSuccess, AccessEndFailure );
		
		//タイムアウトのカウント開始
		StartCoroutine(mDBDownload.CountTimeout());
			
		//ダウンロード開始
		StartCoroutine(mDBDownload.DLMain());
	}
	
	/// <summary>
	/// 成功時に行う操作
	/// </summary>
	/// <param name="hashTbl"></param>
	private void UpGeneralReadedSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Notice : UpGeneralReadedSuccess ****");
		
		//-----------------------
		//レスポンス情報の取得
		//-----------------------
		
		/* 
		   returnCode ( INT ) :
		
		    0 : 処理失敗
		    1 : 処理成功
		   10 : 独自エラーハンドル
		  403 : 認証失敗
		  404 : JSONデータなし
		  500 : HTTPリクエストERROR
		  600 : リトライ回数OVER
		 */
		 
		/* 
		   hashTbl ( Hashtable ) :
		   
		   Key          	、内容
		   =========================================================================
		   
		   "returnCode"	、戻り値
		   			
		 */
		
		//通信結果
		double dbReturnCode = (double)hashTbl["returnCode"];
		
		//----------------------------
		//成功の通知
		//----------------------------
		
		if( dbReturnCode == 1 )
		{
			// Same pattern for every update reply: the callback fires only on returnCode 1, and
			// other codes are silently ignored.
			if( mUpGeneralReadedSuccess != null )
			{
				mUpGeneralReadedSuccess();
			}
		}
	}
	//-------------------------------------------------------------------------
	
	/// <summary>
	/// 加入リクエストの受諾確認の更新
	/// </summary>
	public void UpJoinRequestChecked(JoinRequest data, System.Action success, System.Action failure)
	{
		//戻り値デリゲートの登録
		mUpJoinRequestCheckedSuccess = success;
		// Called only for error code 10. Code 0 and the default dialog path do not call it.
		mUpJoinRequestCheckedFailure = failure;
		
		//通信用データの作成
		Hashtable returnHashTable = new Hashtable();
		returnHashTable.Clear();
		
		//------------------
		//Param
		//------------------

		//Key				Value
		
		returnHashTable.Add("ntfcID"	, data.ID);

		//------------------
		//送信先
	
		string url = defineURL.GANG_NTFC_REQUEST_CHECK;
		
		//ダウンロードの開始
		mDBDownload.DLStart( url, returnHashTable, UpJoinRequestCheckedSuccess, UpJoinRequestCheckedFailure );
		
		//タイムアウトのカウント開始
		StartCoroutine(mDBDownload.CountTimeout());
			
		//ダウンロード開始
		StartCoroutine(mDBDownload.DLMain());
	}
	
	/// <summary>
	/// 成功時に行う操作
	/// </summary>
	/// <param name="hashTbl"></param>
	private void UpJoinRequestCheckedSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Notice : UpJoinRequestCheckedSuccess ****");
		
		//-----------------------
		//レスポンス情報の取得
		//-----------------------
		
		/* 
		   returnCode ( INT ) :
		
		    0 : 処理失敗
		    1 : 処理成功
		   10 : 独自エラーハンドル
		  403 : 認証失敗
		  404 : JSONデータなし
		  500 : HTTPリクエストERROR
		  600 : リトライ回数OVER
		 */
		 
		/* 
		   hashTbl ( Hashtable ) :
		   
		   Key          	、内容
		   =========================================================================
		   
		   "returnCode"	、戻り値
		   			
		 */
		
		//通信結果
		double dbReturnCode = (double)hashTbl["returnCode"];
		
		//----------------------------
		//成功の通知
		//----------------------------
		
		if( dbReturnCode == 1 )
		{
			if( mUpJoinRequestCheckedSuccess != null )
			{
				mUpJoinRequestCheckedSuccess();
			}
		}
	}
	
	/// <summary>
	/// 接続失敗
	/// </summary>
	/// <param name="errCode"></param>
	private void UpJoinRequestCheckedFailure(int errCode)
	{
		Debug.Log("!!!! DB_Notice : Access EndFailure !!!! errCode = " + errCode );
		mErrCode = errCode;
		
		// default shows the error dialog and retries through RetryStart. Code 0 only flags a
		// permission error. Code 10 flags it and also notifies the caller.
		switch( errCode )
		{
		default:
			mDBDownload.ShowErrorDialog( errCode, RetryStart );
			break;
			
		case 0:
			mDBDownload.isPermissionErr = true;
			break;
			
		case 10:
			mDBDownload.isPermissionErr = true;
			if( mUpJoinRequestCheckedFailure != null )
			{
				mUpJoinRequestCheckedFailure();
			}
			break;
		}
	}
	//-------------------------------------------------------------------------

	/// <summary>
	/// 加入リクエストの応答
	/// </summary>
	public void UpJoinRequestAccept(JoinRequest data, int accept, System.Action success, System.Action reject)
	{
		//戻り値デリゲートの登録
		mUpJoinRequestAcceptSuccess = success;
		mUpJoinRequestAcceptReject	= reject;
		
		//通信用データの作成
		Hashtable returnHashTable = new Hashtable();
		returnHashTable.Clear();
		
		//------------------
		//Param
		//------------------

		//Key				Value
		
		returnHashTable.Add("requestID"	, data.ID);
		returnHashTable.Add("agree"		, accept);

		//------------------
		//送信先
	
		string url = defineURL.GANG_MAFIA_JOIN_AGREE;
		
		//ダウンロードの開始
		mDBDownload.DLStart( url, returnHashTable,
									UpJoinRequestAcceptSuccess,
									JoinRequestAcceptFailure );
		
		//タイムアウトのカウント開始
		StartCoroutine(mDBDownload.CountTimeout());
			
		//ダウンロード開始
		StartCoroutine(mDBDownload.DLMain());
	}
	
	/// <summary>
	/// 成功時に行う操作
	/// </summary>
	/// <param name="hashTbl"></param>
	private void UpJoinRequestAcceptSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Notice : UpJoinRequestAcceptSuccess ****");
		
		//-----------------------
		//レスポンス情報の取得
		//-----------------------
		
		/* 
		   returnCode ( INT ) :
		
		    0 : 処理失敗
		    1 : 処理成功
		   10 : 独自エラーハンドル
		  403 : 認証失敗
		  404 : JSONデータなし
		  500 : HTTPリクエストERROR
		  600 : リトライ回数OVER
		 */
		 
		/* 
		   hashTbl ( Hashtable ) :
		   
		   Key          	、内容
		   =========================================================================
		   
		   "returnCode"	、戻り値
		   			
		 */
		
		//通信結果
		double dbReturnCode = (double)hashTbl["returnCode"];
		
		//----------------------------
		//成功の通知
		//----------------------------
		
		if( dbReturnCode == 1 )
		{
			if( mUpJoinRequestAcceptSuccess != null )
			{
				mUpJoinRequestAcceptSuccess();
			}
		}
	}
	
	/// <summary>
	/// 接続失敗
	/// </summary>
	/// <param name="errCode"></param>
	private void JoinRequestAcceptFailure(int errCode)
	{
		Debug.Log("!!!! DB_Notice : Access EndFailure !!!! errCode = " + errCode );
		mErrCode = errCode;
		
		switch( errCode )
		{
		default:
			mDBDownload.ShowErrorDialog( errCode, RetryStart );
			break;
			
		case 0:
			mDBDownload.isPermissionErr = true;
			break;
			
		// These codes mean the server refused the answer. They stop the download and call the
		// reject callback instead of offering a retry.
		case 10:
		case 11:
		case 12:
		case 13:
		case 100:
			mDBDownload.isPermissionErr = true;
			if( mUpJoinRequestAcceptReject != null )
			{
				mUpJoinRequestAcceptReject();
			}
			break;
		}
	}
	//-------------------------------------------------------------------------
	
	/// <summary>
	/// 加入承認の既読更新
	/// </summary>
	public void UpJoinAgreeReaded(JoinAgree data, System.Action success)
	{
		//戻り値デリゲートの登録
		mUpJoinAgreeReadedSuccess = success;
		
		//通信用データの作成
		Hashtable returnHashTable = new Hashtable();
		returnHashTable.Clear();
		
		//------------------
		//Param
		//------------------

		//Key				Value
		
		returnHashTable.Add("ntfcID"	, data.ID);

		//------------------
		//送信先
	
		string url = defineURL.GANG_NTFC_AGREE_READED;
		
		//ダウンロードの開始
		mDBDownload.DLStart( url, returnHashTable, UpJoinAgreeReadedSuccess, AccessEndFailure );
		
		//タイムアウトのカウント開始
		StartCoroutine(mDBDownload.CountTimeout());
			
		//ダウンロード開始
		StartCoroutine(mDBDownload.DLMain());
	}
	
	/// <summary>
	/// 成功時に行う操作
	/// </summary>
	/// <param name="hashTbl"></param>
	private void UpJoinAgreeReadedSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Notice : UpJoinAgreeReadedSuccess ****");
		
		//-----------------------
		//レスポンス情報の取得
		//-----------------------
		
		/* 
		   returnCode ( INT ) :
		
		    0 : 処理失敗
		    1 : 処理成功
		   10 : 独自エラーハンドル
		  403 : 認証失敗
		  404 : JSONデータなし
		  500 : HTTPリクエストERROR
		  600 : リトライ回数OVER
		 */
		 
		/* 
		   hashTbl ( Hashtable ) :
		   
		   Key          	、内容
		   =========================================================================
		   
		   "returnCode"	、戻り値
		   			
		 */
		
		//通信結果
		double dbReturnCode = (double)hashTbl["returnCode"];
		
		//----------------------------
		//成功の通知
		//----------------------------
		
		if( dbReturnCode == 1 )
		{
			if( mUpJoinAgreeReadedSuccess != null )
			{
				mUpJoinAgreeReadedSuccess();
			}
		}
	}
	//-------------------------------------------------------------------------
	
	/// <summary>
	/// スカウト勧誘の受諾確認の更新
	/// </summary>
	public void UpSolicitationChecked(Solicitation data, System.Action success)
	{
		//戻り値デリゲートの登録
		mUpSolicitationCheckedSuccess = success;
		
		//通信用データの作成
		Hashtable returnHashTable = new Hashtable();
		returnHashTable.Clear();
		
		//------------------
		//Param
		//------------------

		//Key				Value
		
		returnHashTable.Add("ntfcID"	, data.ID);

		//------------------
		//送信先
	
		string url = defineURL.GANG_NTFC_SOLICITATION_CHECK;
		
		//ダウンロードの開始
		mDBDownload.DLStart( url, returnHashTable, UpSolicitationCheckedSuccess, AccessEndFailure );
		
		//タイムアウトのカウント開始
		StartCoroutine(mDBDownload.CountTimeout());
			
		//ダウンロード開始
		StartCoroutine(mDBDownload.DLMain());
	}
	
	/// <summary>
	/// 成功時に行う操作
	/// </summary>
	/// <param name="hashTbl"></param>
	private void UpSolicitationCheckedSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Notice : UpSolicitationCheckedSuccess ****");
		
		//-----------------------
		//レスポンス情報の取得
		//-----------------------
		
		/* 
		   returnCode ( INT ) :
		
		    0 : 処理失敗
		    1 : 処理成功
		   10 : 独自エラーハンドル
		  403 : 認証失敗
		  404 : JSONデータなし
		  500 : HTTPリクエストERROR
		  600 : リトライ回数OVER
		 */
		 
		/* 
		   hashTbl ( Hashtable ) :
		   
		   Key          	、内容
		   =========================================================================
		   
		   "returnCode"	、戻り値
		   			
		 */
		
		//通信結果
		double dbReturnCode = (double)hashTbl["returnCode"];
		
		//----------------------------
		//成功の通知
		//----------------------------
		
		if( dbReturnCode == 1 )
		{
			if( mUpSolicitationCheckedSuccess != null )
			{
				mUpSolicitationCheckedSuccess();
			}
		}
	}
	
	//-------------------------------------------------------------------------
	
	/// <summary>
	/// スカウト勧誘の既読更新
	/// </summary>
	public void UpSolicitationReaded(Solicitation data, System.Action success)
	{
		//戻り値デリゲートの登録
		mUpSolicitationReadedSuccess = success;
		
		//通信用データの作成
		Hashtable returnHashTable = new Hashtable();
		returnHashTable.Clear();
		
		//------------------
		//Param
		//------------------

		//Key				Value
		
		returnHashTable.Add("ntfcID"	, data.ID);

		//------------------
		//送信先
	
		string url = defineURL.GANG_NTFC_SOLICITATION_READED;
		
		//ダウンロードの開始
		mDBDownload.DLStart( url, returnHashTable, UpSolicitationReadedSuccess, AccessEndFailure );
		
		//タイムアウトのカウント開始
		StartCoroutine(mDBDownload.CountTimeout());
			
		//ダウンロード開始
		StartCoroutine(mDBDownload.DLMain());
	}
	
	/// <summary>
	/// 成功時に行う操作
	/// </summary>
	/// <param name="hashTbl"></param>
	private void UpSolicitationReadedSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_Notice : UpSolicitationReadedSuccess ****");
		
		//-----------------------
		//レスポンス情報の取得
		//-----------------------
		
		/* 
		   returnCode ( INT ) :
		
		    0 : 処理失敗
		    1 : 処理成功
		   10 : 独自エラーハンドル
		  403 : 認証失敗
		  404 : JSONデータなし
		  500 : HTTPリクエストERROR
		  600 : リトライ回数OVER
		 */
		 
		/* 
		   hashTbl ( Hashtable ) :
		   
		   Key          	、内容
		   =========================================================================
		   
		   "returnCode"	、戻り値
		   			
		 */
		
		//通信結果
		double dbReturnCode = (double)hashTbl["returnCode"];
		
		//----------------------------
		//成功の通知
		//----------------------------
		
		if( dbReturnCode == 1 )
		{
			if( mUpSolicitationReadedSuccess != null )
			{
				mUpSolicitationReadedSuccess();
			}
		}
	}

	//-------------------------------------------------------------------------

	/// <summary>
	/// 接続失敗
	/// </summary>
	/// <param name="errCode"></param>
	private void AccessEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_Notice : Access EndFailure !!!! errCode = " + errCode );
		
		// Unlike the join-request handlers, this one does not record errCode and has no caller
		// callback. Code 0 only stops the download.
		switch( errCode )
		{
		default:
			mDBDownload.ShowErrorDialog( errCode, RetryStart );
			break;
			
		case 0:
			mDBDownload.isPermissionErr = true;
			break;
		}
	}

	//-------------------------------------------------------------------------
	
	/// <summary>
	/// 接続失敗
	/// </summary>
	/// <param name="errCode"></param>
	private void AccessEndFailureUnrespons(int errCode)
	{
		// Used for the periodic list fetch. Every error code only stops the download, with no
		// dialog and no retry, and the next poll tries again.
		Debug.Log("!!!! DB_Present : Access EndFailure !!!! errCode = " + errCode );
		
		//失敗した場合の処理中断　
		mDBDownload.isPermissionErr = true;
	}
	
	//-------------------------------------------------------------------------

	/// <summary>
	/// やり直し
	/// </summary>
	public void RetryStart()
	{
		// Restarts whatever request mDBDownload last started. Its parameters and callbacks are the
		// ones given to the latest DLStart.
		mDBDownload.Init();
		
		//タイムアウトのカウント開始
		StartCoroutine(mDBDownload.CountTimeout());
			
		//ダウンロード開始
		StartCoroutine(mDBDownload.DLMain());
	}
	
	//-------------------------------------------------------------------------

	/// <summary>
	/// 通信の終了
	/// </summary>
	/// <returns></returns>
	public bool IsFinish()
	{
		// Reflects only the shared downloader, that is, the most recently started request.
		return mDBDownload.IsFinish();
	}
	
	//-------------------------------------------------------------------------
	
	/// <summary>
	/// 一覧取得通信の終了
	/// </summary>
	/// <returns></returns>
	public bool IsFinishDownList()
	{
		// The list is ready only when both downloads finished, because EntryItem reads the present
		// count as well as mList.
		return (mDBDownload.IsFinish() && mDB_Present.IsFinish());
	}
	//-------------------------------------------------------------------------
	
	#endregion //Method
}
