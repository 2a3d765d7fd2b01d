/*
 * Runs one HTTP request as a Unity coroutine and reports the decoded JSON reply through callbacks.
 * AccessStart must be called first to store the URL, request table and callbacks. AccessMain then
 * sends them and calls the success or the failure callback. IsFinish lets a caller poll for
 * completion, since it turns true only after that callback has run.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 0219	// 未使用


public class DBAccessMafia
{
    public delegate void DelFuncSuc(Hashtable hashTbl);
    public DelFuncSuc	delFuncSuccess;
    public delegate void DelFuncFai(int errCode);
	public DelFuncFai	delFuncFailure;
	
	
	/// <summary>
	/// False from AccessStart until AccessMain's callback has returned.
	/// </summary>
	private bool	isFinish;
	
	private string		urlStr;
	private Hashtable	hashTable;
	
	// -------------------- //
	
	public void AccessStart( string url, Hashtable hTbl, DelFuncSuc dfSuccess, DelFuncFai dfFailure )
	{
		Debug.Log("**** DBAccessMafia : Access Start ****");
		
		isFinish	= false;
		
		urlStr		= url;
		hashTable	= hTbl;
		
		delFuncSuccess	= dfSuccess;
		delFuncFailure	= dfFailure;
	}
	
	// -------------------- //
	
  	public IEnumerator AccessMain()
	{
		int		errCode	= 0;
		
		Debug.Log( "DBAccessMain : url = "+urlStr );
		
		WWWManager	wMng;
		
        wMng = new WWWManager( urlStr, hashTable, true );
		
		WWW www = new WWW( urlStr, wMng.formData, wMng.headers);
		
		yield return www;
		
        if( www.error == null )
        {
			if( www.text != null )
			{
				string dec	= wMng.Decrypt( www.text );	// errorの時エクセプションになるので注意
				Debug.Log( "DBAccessMain Success : dec = "+dec+"    url = "+urlStr );
				
				Hashtable	retHasnTbl	= (Hashtable)MiniJSON.jsonDecode(dec);
				delFuncSuccess(retHasnTbl);
				isFinish	= true;
				yield break;
			}
			else
			{
				errCode	= 403;
				Debug.Log( "!!!! text error !!!! : www.text = "+www.text);
			}
        }
        else
        {
			errCode	= 500;
			Debug.Log( "!!!! connection !!!!error : www.error = "+www.error);
		}
		delFuncFailure( errCode );
		isFinish	= true;
	}
	
	public bool IsFinish()
	{
		return isFinish;
	}
	
}
