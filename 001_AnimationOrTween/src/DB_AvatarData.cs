/*
 * Loads and saves the player's avatar appearance, which is kept in GameResData.avaterData.
 * Download fetches the saved look and copies each returned row into that shared object. Upload
 * sends the object's current values back to the server. Both directions use the same DB_Download
 * object, so IsDownloadFinish and IsUploadFinish both report the state of that one object.
 */
using UnityEngine;
using System.Collections;

public class DB_AvatarData : MonoBehaviour
{
// ■ダウンロード
 	private DB_Download dbDownload = new DB_Download();
	public IEnumerator Download()
	{
		Hashtable avaterDownloadHashtable = new Hashtable();
		avaterDownloadHashtable.Clear();
		string urlStr = defineURL.GANG_AVATAREDIT_GET;

		// The request goes out with a null parameter table, so the table built above is not sent.
		avaterDownloadHashtable = null;
		
		dbDownload.DLStart( urlStr, avaterDownloadHashtable, new DB_Download.DelFuncSuc( DownloadEndSuccess ), new DB_Download.DelFuncFai( DownloadEndFailure ) );
		StartCoroutine( dbDownload.CountTimeout() );
		yield return StartCoroutine( dbDownload.DLMain() );
	}
	
	
	public void DownloadEndSuccess( Hashtable hashTbl )
	{
		Debug.Log("**** DB_AvatarData : Download EndSuccess : END ");
		ArrayList useList = (ArrayList)hashTbl["returnData"];
	
		// Each row overwrites the same fields, so when there are several rows the last one wins.
		// Gender arrives as 男 or 女 and is turned into 0 or 1 before parsing; every other id must
		// already be numeric.
		foreach(Hashtable newHash in useList)
		{
			string strId = newHash["genderId"].ToString();
			strId = strId.Replace("男","0");
			strId = strId.Replace("女","1");
			int iId =  int.Parse(strId);
			GameResData.avaterData.genderId = (GameResData.AvaterData.eGender)iId;
			GameResData.avaterData.skinId =  System.Int32.Parse(newHash["skinId"].ToString());
			GameResData.avaterData.eyeId =  System.Int32.Parse(newHash["eyeId"].ToString());
			GameResData.avaterData.hairId =  System.Int32.Parse(newHash["hairId"].ToString());
			GameResData.avaterData.faceId =  System.Int32.Parse(newHash["faceId"].ToString());
			GameResData.avaterData.clothId =  System.Int32.Parse(newHash["clothId"].ToString());
			GameResData.avaterData.weaponId =  System.Int32.Parse(newHash["weaponId"].ToString());
			GameResData.avaterData.bouguId =  System.Int32.Parse(newHash["bouguId"].ToString());
		}
	}
	
	public void DownloadEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_AvatarData : Download EndFailure !!!! errCode = " + errCode);
		// Only the listed codes show the retry dialog; any other code is logged and otherwise
		// ignored.
		switch( errCode ) {
		case 403:
		case 404:
		case 0:
		case 500:
		case 600:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_AvatarData DownloadRetryStart");
			dbDownload.ShowErrorDialog ( errCode, DownloadRetryStart);
			break;
			
		default:
			break;
		}
	}
	
	public void DownloadRetryStart()
	{
		dbDownload.Init();
		StartCoroutine( dbDownload.CountTimeout() );
		StartCoroutine( dbDownload.DLMain() );
	}
	
 	public bool IsDownloadFinish()
	{
		return  dbDownload.IsFinish();
	}
	
// ■アップロード
	public void Upload()
	{
		Hashtable avaterUploadHashtable = new Hashtable();
		avaterUploadHashtable.Clear();
		// Gender 0 is sent as 男 and any other value as 女, the reverse of the mapping used on
		// download.
		if(GameResData.avaterData.genderId == 0)
		{
			avaterUploadHashtable.Add("genderId", "男");
		}		  
		else
		{
			avaterUploadHashtable.Add("genderId", "女");
		}
		// If armor is equipped and does not match the avatar's gender, its id is shifted by 3
		// before upload: down for male and up otherwise, so id 5 on a male avatar becomes 2. The
		// shift is also written back into GameResData, not just into the request.
		if ( GameResData.avaterData.bouguId >= 0 && 
			!ItemDataForAvater.isEqualArmorAvatarGender( GameResData.avaterData.bouguId ) ) {
			eAvaterGender gender = ItemDataForAvater.GetGameResDataGender();
			if ( gender == eAvaterGender.Male ) {
				GameResData.avaterData.bouguId -= 3;
			} else {
				GameResData.avaterData.bouguId += 3;
			}
		}

		avaterUploadHashtable.Add("skinId", GameResData.avaterData.skinId);
		avaterUploadHashtable.Add("eyeId", GameResData.avaterData.eyeId);
		avaterUploadHashtable.Add("hairId", GameResData.avaterData.hairId);
		avaterUploadHashtable.Add("faceId", GameResData.avaterData.faceId);
		avaterUploadHashtable.Add("clothId", GameResData.avaterData.clothId);
		avaterUploadHashtable.Add("weaponId", GameResData.avaterData.weaponId);
		avaterUploadHashtable.Add("bouguId", GameResData.avaterData.bouguId);
		
		string urlStr = defineURL.GANG_AVATAREDIT_SET;
		dbDownload.DLStart( urlStr, avaterUploadHashtable, new DB_Download.DelFuncSuc( UploadEndSuccess ), new DB_Download.DelFuncFai( UploadEndFailure ) );
		StartCoroutine( dbDownload.CountTimeout() );
		StartCoroutine( dbDownload.DLMain() );
	}
	
	public void UploadEndSuccess( Hashtable hashTbl )
	{
		Debug.Log("**** DB_AvatarData : Upload EndSuccess ****");
	}
	
	public void UploadEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_AvatarData : Upload EndFailure !!!!! errCode = " + errCode);
		// As with downloads, only the listed codes get the retry dialog.
		switch( errCode ) {
		case 403:
		case 404:
		case 0:
		case 500:
		case 600:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_AvatarData UploadEndFailure");
			dbDownload.ShowErrorDialog ( errCode, UploadRetryStart);
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Calls Init and runs DLMain again without a new DLStart call.
	/// </summary>
	public void UploadRetryStart()
	{
		dbDownload.Init();
		StartCoroutine( dbDownload.CountTimeout() );
		StartCoroutine( dbDownload.DLMain() );
	}
	
 	public bool IsUploadFinish()
	{
		return  dbDownload.IsFinish();
	}

}
