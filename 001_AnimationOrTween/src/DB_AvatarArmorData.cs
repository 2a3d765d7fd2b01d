/*
 * Downloads the avatar armor master list and stores it as a static array of DB_AvatarArmorDataTbl
 * rows. Download starts a DB_Download request and passes the success and failure handlers as
 * callbacks. On success every returnData row is parsed. On any failure an error dialog appears
 * whose retry runs the request again.
 */
using UnityEngine;
using System.Collections;

public class DB_AvatarArmorDataTbl {

	
	private int		_id;
	private string	_displayName_JP;
	private string	_displayName_EN;
	private string 	_fileName;
	private string 	_menuFileName;
	private eAvaterGender	_gender;
	private int		_unlockLevel;
	private int		_buyingCosts1;
	private int		_rarity;
	private int		_baseDEF;			//防御力
	
	public DB_AvatarArmorDataTbl()
	{
		
	}
	
	
	public void SetData( Hashtable data )
	{
		_id						= int.Parse(		data["ID"].ToString() );
		_displayName_JP			= data["DisplayName_JP"]		!= null ? data["DisplayName_JP"].ToString() : null;
		_displayName_EN			= data["DisplayName_EN"]		!= null ? data["DisplayName_EN"].ToString() : null;
		_fileName				= data["FileName"]				!= null ? data["FileName"].ToString() : null;
		_menuFileName			= data["MenuFileName"]			!= null ? data["MenuFileName"].ToString() : null;
		// Gender is matched against the enum names without regard to case. A missing key gives
		// Male; a name that matches no member makes Enum.Parse throw.
		_gender					= data["Gender"]				!= null ? (eAvaterGender)System.Enum.Parse(typeof(eAvaterGender), data["Gender"].ToString(), true) : eAvaterGender.Male;
		_unlockLevel			= data["UnlockLevel"]			!= null ? int.Parse( data["UnlockLevel"].ToString() ) : 0;
		_buyingCosts1			= data["BuyingCosts_1"]			!= null ? int.Parse( data["BuyingCosts_1"].ToString() ) : 0;
		// Rarity is read from the key spelled Rerity.
		_rarity					= data["Rerity"]				!= null ? int.Parse( data["Rerity"].ToString() ) : 0;
		_baseDEF				= data["BaseDEF"]				!= null ? int.Parse( data["BaseDEF"].ToString() ) : 0;
	}
	
	
	public int		id						{ get { return _id; } }
	public string	displayName
	{
		get{
			return Define.language == Define.Language.JP ? _displayName_JP : _displayName_EN;
		}
	}
	public string	fileName				{ get { return _fileName; } }
	public string	menuFileName			{ get { return _menuFileName; } }
	public int		unlockLevel				{ get { return _unlockLevel; } }
	public int		buyingCosts1			{ get { return _buyingCosts1; } }
	public int		rarity					{ get { return _rarity; } }
	public int		baseDEF					{ get { return _baseDEF; } }
	public eAvaterGender		gender		{ get { return _gender; } }
}



public class DB_AvatarArmorData : MonoBehaviour
{
	public static bool isFinish;

	private DB_Download dbDownload = new DB_Download();
	public 	static DB_AvatarArmorDataTbl[] 	tbl = null;
	public 	static int						tblMax { get; private set; }

	
	public IEnumerator Download()
	{
		Debug.Log("**** Download_AvatarArmorData : Start");
		
		string urlStr = defineURL.GANG_AVATAREQUIP_ARMOR_GETALL;
		
		dbDownload.DLStart( urlStr, null, new DB_Download.DelFuncSuc( DownloadEndSuccess ), new DB_Download.DelFuncFai( DownloadEndFailure ) );
		StartCoroutine( dbDownload.CountTimeout() );
		yield return StartCoroutine( dbDownload.DLMain() );
	}
	
	
	public void DownloadEndSuccess( Hashtable hashTbl )
	{
		Debug.Log("**** DB_AvatarArmorData : Download EndSuccess : END ");
		Debug.Log("DB_AvatarArmorData hashTbl ->" + hashTbl);
		ArrayList useList = (ArrayList)hashTbl["returnData"];
		
		// tblMax is assigned only after every row has parsed, so a row that throws leaves the
		// previous count in place. An empty list gives an empty table.
		tbl = new DB_AvatarArmorDataTbl[useList.Count];
	
		for ( int i=0; i<useList.Count; i++ )
		{
			tbl[i] = new DB_AvatarArmorDataTbl();
			tbl[i].SetData( (Hashtable)( useList[i] ) );
		}

		tblMax = useList.Count;
	}
	
	public void DownloadEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_AvatarArmorData : Download EndFailure !!!!! errCode = " + errCode);
		// Every listed code falls through to default, so any failure shows the error dialog with
		// DownloadRetryStart as its retry.
		switch( errCode ) {
		case 403:
		case 404:
		case 0:
		case 500:
		case 600:
		default:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_AvatarArmorData DownloadRetryStart");
			dbDownload.ShowErrorDialog ( errCode, DownloadRetryStart);
			break;
		}
	}
	
	public void DownloadRetryStart()
	{
		dbDownload.Init();
		StartCoroutine( dbDownload.CountTimeout() );
		StartCoroutine( dbDownload.DLMain() );
	}
	
 	/// <summary>
 	/// Counts as finished only when the request is done and its error code is 0, so a failed
 	/// attempt still reads as unfinished.
 	/// </summary>
 	public bool IsDownloadFinish()
	{
		return dbDownload.IsFinish() && dbDownload.errCode == 0;
	}
}
