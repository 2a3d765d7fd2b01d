/*
 * Unity component that downloads or uploads user resource data through one shared DBAccessMafia,
 * starting each request as a coroutine on itself. Both calls take their URL from defineURL and
 * route the reply to their own success and failure handlers. Because the instance is shared,
 * IsDownloadFinish and IsUploadFinish both report whichever request was started last.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 0219	// 未使用

public class DB_MafiaData : MonoBehaviour
{
	private DBAccessMafia	dbAccessMafia	= new DBAccessMafia();
	
	// -------------------- //
	public void Download()
	{
		Hashtable	hashTbl = new Hashtable();
		
		hashTbl.Clear();
		
		hashTbl	= null;
				
		string	url	= defineURL.GANG_USERRESOURCE_GET;

		
		dbAccessMafia.AccessStart( url, hashTbl, DownloadEndSuccess, DownloadEndFailure );
		StartCoroutine(dbAccessMafia.AccessMain());
	}
	
	public void DownloadEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : Download EndSuccess : END ");
		
		double		rCode;
		// The unboxing cast needs returnCode to be present in the reply as a boxed double.
		rCode	= (double)hashTbl["returnCode"];
		if(rCode == 1)
		{
		}
	}
	
	public void DownloadEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Download EndFailure !!!! errCode = "+errCode);
	}
	
	public bool IsDownloadFinish()
	{
		return dbAccessMafia.IsFinish();
	}
	
	// -------------------- //
	
	public void Upload()
	{
		Hashtable	hashTbl = new Hashtable();
		
		hashTbl.Clear();
		
		// Fixed sample values sent as the request fields.
		hashTbl.Add( "xp"	, 100 );
		hashTbl.Add( "xp_max"	, 1000 );
		
		string	url	= defineURL.GANG_USERRESOURCE_SET;
		
		dbAccessMafia.AccessStart( url, hashTbl, UploadEndSuccess, UploadEndFailure );
		StartCoroutine(dbAccessMafia.AccessMain());
	}
	
	public void UploadEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MafiaData : Upload EndSuccess ****");
		
		double		rCode;
		rCode	= (double)hashTbl["returnCode"];
		if(rCode == 1)
		{
		}
	}
	
	public void UploadEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaData : Upload EndFailure !!!!! errCode = "+errCode);
	}
	
	public bool IsUploadFinish()
	{
		return dbAccessMafia.IsFinish();
	}
	
}
