/*
 * Downloads the activity feed and keeps it as a list of ActivityData. DownActivity clears the
 * list, stores the caller's callback and runs the shared DB_Download coroutines with a timeout. On
 * a return code of 1 each returned entry is parsed and appended, and only then is the callback
 * run. Every failure code marks the download as a permission error. RetryStart runs the same
 * request again after Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DB_ActivityFeed : MonoBehaviour
{
	/// <summary>
	/// Fields are read from the response hashtable by key and converted with O2I and O2S.
	/// </summary>
	public class ActivityData : DataBaseTool
	{
		public ActivityData( Hashtable hashData )
		{
			mafiaID			= O2I( hashData[ "mafiaID" ] );
			fromID			= O2S( hashData[ "fromID" ] );
			fromNickname	= O2S( hashData[ "fromNickname" ] );
			sendTime		= O2S( hashData[ "sendTime" ] );
			message			= O2S( hashData[ "message" ] );
			attribute		= O2I( hashData[ "attribute" ] );
		}
		
		public int		mafiaID			{ get; private set; }
		public string	fromID			{ get; private set; }
		public string	fromNickname	{ get; private set; }
		public string	sendTime		{ get; private set; }
		public string	message			{ get; private set; }		
		public int		attribute		{ get; private set; }		
	}
	
	
	/// <summary>
	/// Callback for the current request; a later call to DownActivity replaces it.
	/// </summary>
	System.Action			mSuccess;
	DB_Download 			mDBDownload = new DB_Download();
	private List< ActivityData > mList	= new List<ActivityData>();
	public List< ActivityData > list
	{
		get{ return mList; }
	}
	
	//----------------------------------------------------
	// アクセス
	public IEnumerator DownActivity( System.Action success )
	{
		mSuccess		= success;
		
		System.Collections.Hashtable	hashTable;
		
		string		urlStr;
		hashTable	= new Hashtable();
		hashTable.Clear();
		urlStr		= defineURL.GANG_MATCHINGBATTLE_GET_NTFC_TF;

		// The list is cleared before the request, so readers may see it empty while a download is
		// running.
		mList.Clear();
		
		// ﾀﾞｳﾝﾛｰﾄﾞ開始＆汎用ﾒｲﾝ処理呼び出し
		mDBDownload.DLStart( urlStr, hashTable, DownActivitySuccess, AccessEndFailure );
		StartCoroutine( mDBDownload.CountTimeout() );
		yield return StartCoroutine( mDBDownload.DLMain() );
	}
	void DownActivitySuccess( Hashtable hashTbl )
	{
		Debug.Log( "**** DB_ActivityFeed : DownActivitySuccess ****" );
		double rcode	= (double)hashTbl[ "returnCode" ];
		// Any other code leaves the list empty and never calls the success callback.
		if( rcode == 1 )
		{
			ArrayList rdata	= (ArrayList)hashTbl[ "returnData" ];
			if( rdata != null )
			{									
				foreach( Hashtable msg in rdata )
				{
					ActivityData data	= new ActivityData( msg );
					mList.Add( data );
				}
				
				// Runs only when returnData is present, so a success code with no data also skips
				// the callback.
				mSuccess();
			}
		}
	}
	void AccessEndFailure( int errCode )
	{
		Debug.Log("!!!! DB_ActivityFeed : Access EndFailure !!!! errCode = " + errCode);
		switch( errCode )
		{
		case 403:	// 認証不良
		case 404:	// 未入力
		case 0:		// 内部エラー
		case 500:	// サーバ状態不良
		case 600:	// 不正な操作
		// Every case, listed or not, ends here and sets the same flag.
		default:
			mDBDownload.isPermissionErr = true;
			break;
		}
	}
	
	//----------------------------------------------------
	public void RetryStart(){
		mDBDownload.Init();
		StartCoroutine( mDBDownload.CountTimeout() );
		StartCoroutine( mDBDownload.DLMain() );
	}
	
	public bool IsFinish(){
		return mDBDownload.IsFinish(); 		
	}
}	
