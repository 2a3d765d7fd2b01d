/*
 * Downloads the full building-asset master table from the server and keeps it in a static array,
 * so the rest of the game can read it without more network calls. Download starts a DB_Download
 * request and passes DownloadEndSuccess and DownloadEndFailure as its callbacks. On success, each
 * base row becomes a DB_AssetDataTbl filled in three steps: base fields, then per-level unlock and
 * build conditions, then a list of upgrade rows. A failure shows an error dialog whose retry runs
 * the same request again. The lookup methods index the static tbl by asset id and level, so they
 * only return data after a successful download has filled it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One parsed asset row. When its key is absent, a numeric field falls back to 0 and a text field
/// to null, so a partly filled server row still loads. A value that is present but not numeric
/// makes int.Parse throw.
/// </summary>
public class DB_AssetDataTbl {

	private int		_id;
	private string	_displayName_JP;
	private string	_displayName_EN;
	private string 	_fileName;
	private string 	_menuFileName;
	private int		_type;
	private int		_sizeX;
	private int		_sizeY;
	private int		_unlockType;				// アセットのアンロック条件のタイプ( 0=レベル条件, 1=ソシャゲコイン, 2=鉱石 )
	private int		_unlockNum;					// ■単体■解禁に必要なアイテム量
	private int		_sellPrice;					// ■単体■売却額
	private int		_buildPopulation;			// ■単体■建設に必要な空き人口
	private int		_population;				// ■単体■人口( ※正の整数の場合→住宅系　負の整数の場合→労働系)
	private int		_collectTime;				// ■単体■収集時間(単位：分)XP＆コインを収穫する場合に、次に収穫できるまで何分必要かを表す。
	private int		_mapSprAtlasID;
	private string	_information_JP;
	private string	_information_EN;

	public DB_AssetDataTbl() {
	}

	/// <summary>
	/// Fills the base fields from one row of the returnData list. ID is the only key with no
	/// fallback: if the entry is missing, ToString runs on null and throws.
	/// </summary>
	public void SetData( Hashtable data )
	{
		_id						= int.Parse(		data["ID"].ToString() );
		_displayName_JP			= data["DisplayName_JP"]		!= null ? data["DisplayName_JP"].ToString() : null;
		_displayName_EN			= data["DisplayName_EN"]		!= null ? data["DisplayName_EN"].ToString() : null;
		_fileName				= data["FileName"]				!= null ? data["FileName"].ToString() : null;
		_menuFileName			= data["MenuFileName"]			!= null ? data["MenuFileName"].ToString() : null;
		// Type may arrive as a category word or as a number. Each of the seven known words is
		// replaced by its digit 0–6 before parsing, so 商業 becomes "2" and then 2, while a value
		// already sent as "3" passes through unchanged. Any other text left in the string makes
		// int.Parse throw, and a missing key gives type 0.
		if ( data["Type"] != null ) {
			string typeStr = data["Type"].ToString();
			typeStr = typeStr.Replace("住宅", "0");
			typeStr = typeStr.Replace("戦力", "1");
			typeStr = typeStr.Replace("商業", "2");
			typeStr = typeStr.Replace("装飾", "3");
			typeStr = typeStr.Replace("拡張", "4");
			typeStr = typeStr.Replace("資源", "5");
			typeStr = typeStr.Replace("工事", "6");
			_type = int.Parse( typeStr );
		} else {
			_type = 0;	
		}
		_sizeX					= int.Parse( 		data["SizeX"]				!= null ? data["SizeX"].ToString() : "0" );
		_sizeY					= int.Parse( 		data["SizeY"]				!= null ? data["SizeY"].ToString() : "0" );
		_unlockType				= int.Parse( 		data["UnlockType"]			!= null ? data["UnlockType"].ToString() : "0" );
		_unlockNum				= int.Parse( 		data["UnlockNum"]			!= null ? data["UnlockNum"].ToString() : "0" );
		_sellPrice				= int.Parse( 		data["SellPrice"]			!= null ? data["SellPrice"].ToString() : "0" );
		_buildPopulation		= int.Parse( 		data["BuildPopulation"]		!= null ? data["BuildPopulation"].ToString() : "0" );
		_population				= int.Parse( 		data["Population"]			!= null ? data["Population"].ToString() : "0" );
		_collectTime			= int.Parse( 		data["CollectTime"]			!= null ? data["CollectTime"].ToString() : "0" );
		_mapSprAtlasID			= int.Parse( 		data["MapSprAtlasID"]		!= null ? data["MapSprAtlasID"].ToString() : "0" );
		_information_JP			= data["Information_JP"]		!= null ? data["Information_JP"].ToString() : null;
		_information_EN			= data["Information_EN"]		!= null ? data["Information_EN"].ToString() : null;
	}


	/// <summary>
	/// Per-level thresholds for levels 1–8. SetUnlockData fills them and GetUnlockLevel and
	/// GetBuildAvailable read them through the numbered properties. They stay 0 when no unlock row
	/// exists for the asset.
	/// </summary>
	private int		_unlockLv_1;		// ■解禁条件■Lv1の解禁条件
	private int		_unlockLv_2;		// ■解禁条件■Lv2の解禁条件
	private int		_unlockLv_3;		// ■解禁条件■Lv3の解禁条件
	private int		_unlockLv_4;		// ■解禁条件■Lv4の解禁条件
	private int		_unlockLv_5;		// ■解禁条件■Lv5の解禁条件
	private int		_unlockLv_6;		// ■解禁条件■Lv6の解禁条件
	private int		_unlockLv_7;		// ■解禁条件■Lv7の解禁条件
	private int		_unlockLv_8;		// ■解禁条件■Lv8の解禁条件
	private int		_buildAvailable_1;		// ■建設条件■Lv1の建設条件
	private int		_buildAvailable_2;		// ■建設条件■Lv.2の建設条件
	private int		_buildAvailable_3;		// ■建設条件■Lv.3の建設条件
	private int		_buildAvailable_4;		// ■建設条件■Lv.4の建設条件
	private int		_buildAvailable_5;		// ■建設条件■Lv.5の建設条件
	private int		_buildAvailable_6;		// ■建設条件■Lv.6の建設条件
	private int		_buildAvailable_7;		// ■建設条件■Lv.7の建設条件
	private int		_buildAvailable_8;		// ■建設条件■Lv.8の建設条件
	
	/// <summary>
	/// One upgrade step of an asset; any field missing from the row keeps 0. Only
	/// SetUpgradeData_Storage fills _capacity, and only SetUpgradeData fills _collectXP and
	/// _collectCoins.
	/// </summary>
	public class UpgradeData {
		public int	_level = 0;						// ■強化条件■レベル
		public int	_unlockNum = 0;					// ■強化条件■次のレベルに解禁するのに必要なアイテム数（X < Y、以上なら開放）
		public int	_buyingCosts_1 = 0;				// ■強化条件■強化にかかるコイン金額
		public int	_buyingCosts_2 = 0;				// ■強化条件■強化にかかる祭力金額
		public int	_buyingCosts_3 = 0;				// ■強化条件■強化にかかる超祭力金額
		public int	_buyingCosts_4 = 0;				// ■強化条件■強化にかかる神祭力金額
		public int	_buyingCosts_5 = 0;				// ■強化条件■強化にかかる日替り交易券金額
		public int	_collectXP = 0;					// ■強化条件■フィールドと居住所専用
		public int	_collectCoins = 0;				// ■強化条件■フィールドと居住所専用
		public int	_upgradeTime = 0;				// ■強化条件■強化にかかる時間(単位：分)
		public int	_capacity = 0;					// ■強化条件■容量
	}
	/// <summary>
	/// Upgrade rows in the order the server sent them. The static getters read index n-1 for level
	/// n, so they pick a row by its position, not by its _level value. Either SetUpgradeData method
	/// replaces the whole array.
	/// </summary>
	public UpgradeData[]	upgradeData;

	/// <summary>
	/// Reads the UnlockLv1–8 and BuildAvailable1–8 keys of one unlockData row; a missing key gives
	/// 0.
	/// </summary>
	public void SetUnlockData( Hashtable data )
	{
		_unlockLv_1				= int.Parse( 		data["UnlockLv1"]			!= null ? data["UnlockLv1"].ToString() : "0" );
		_unlockLv_2				= int.Parse( 		data["UnlockLv2"]			!= null ? data["UnlockLv2"].ToString() : "0" );
		_unlockLv_3				= int.Parse( 		data["UnlockLv3"]			!= null ? data["UnlockLv3"].ToString() : "0" );
		_unlockLv_4				= int.Parse( 		data["UnlockLv4"]			!= null ? data["UnlockLv4"].ToString() : "0" );
		_unlockLv_5				= int.Parse( 		data["UnlockLv5"]			!= null ? data["UnlockLv5"].ToString() : "0" );
		_unlockLv_6				= int.Parse( 		data["UnlockLv6"]			!= null ? data["UnlockLv6"].ToString() : "0" );
		_unlockLv_7				= int.Parse( 		data["UnlockLv7"]			!= null ? data["UnlockLv7"].ToString() : "0" );
		_unlockLv_8				= int.Parse( 		data["UnlockLv8"]			!= null ? data["UnlockLv8"].ToString() : "0" );
		_buildAvailable_1		= int.Parse( 		data["BuildAvailable1"]		!= null ? data["BuildAvailable1"].ToString() : "0" );
		_buildAvailable_2		= int.Parse( 		data["BuildAvailable2"]		!= null ? data["BuildAvailable2"].ToString() : "0" );
		_buildAvailable_3		= int.Parse( 		data["BuildAvailable3"]		!= null ? data["BuildAvailable3"].ToString() : "0" );
		_buildAvailable_4		= int.Parse( 		data["BuildAvailable4"]		!= null ? data["BuildAvailable4"].ToString() : "0" );
		_buildAvailable_5		= int.Parse( 		data["BuildAvailable5"]		!= null ? data["BuildAvailable5"].ToString() : "0" );
		_buildAvailable_6		= int.Parse( 		data["BuildAvailable6"]		!= null ? data["BuildAvailable6"].ToString() : "0" );
		_buildAvailable_7		= int.Parse( 		data["BuildAvailable7"]		!= null ? data["BuildAvailable7"].ToString() : "0" );
		_buildAvailable_8		= int.Parse( 		data["BuildAvailable8"]		!= null ? data["BuildAvailable8"].ToString() : "0" );
	}
	
	/// <summary>
	/// Builds a new array with one UpgradeData per list entry, in list order, and forces capacity
	/// to 0. An empty list gives a zero-length array, not null.
	/// </summary>
	public void SetUpgradeData( ArrayList dataList )
	{
		upgradeData = null;
		upgradeData = new UpgradeData[ dataList.Count ];

		for( int i=0; i<dataList.Count; i++ ) {
			Hashtable data = (Hashtable)( dataList[i] );
			upgradeData[ i ] = new UpgradeData();
			upgradeData[ i ]._level 			= int.Parse( 		data["level"]			!= null ? data["level"].ToString() : "0" );
			upgradeData[ i ]._unlockNum			= int.Parse( 		data["UnlockNum"]		!= null ? data["UnlockNum"].ToString() : "0" );
			upgradeData[ i ]._buyingCosts_1		= int.Parse( 		data["BuyingCosts_1"]	!= null ? data["BuyingCosts_1"].ToString() : "0" );
			upgradeData[ i ]._buyingCosts_2		= int.Parse( 		data["BuyingCosts_2"]	!= null ? data["BuyingCosts_2"].ToString() : "0" );
			upgradeData[ i ]._buyingCosts_3		= int.Parse( 		data["BuyingCosts_3"]	!= null ? data["BuyingCosts_3"].ToString() : "0" );
			upgradeData[ i ]._buyingCosts_4		= int.Parse( 		data["BuyingCosts_4"]	!= null ? data["BuyingCosts_4"].ToString() : "0" );
			upgradeData[ i ]._buyingCosts_5		= int.Parse( 		data["BuyingCosts_5"]	!= null ? data["BuyingCosts_5"].ToString() : "0" );
			upgradeData[ i ]._collectXP			= int.Parse( 		data["CollectXP"]		!= null ? data["CollectXP"].ToString() : "0" );
			upgradeData[ i ]._collectCoins		= int.Parse( 		data["CollectCoins"]	!= null ? data["CollectCoins"].ToString() : "0" );
			upgradeData[ i ]._upgradeTime		= int.Parse( 		data["UpgradeTime"]		!= null ? data["UpgradeTime"].ToString() : "0" );
			upgradeData[ i ]._capacity			= 0;
		}
	}

	
	/// <summary>
	/// Warehouse variant of SetUpgradeData. The step time comes from the buildTime key instead of
	/// UpgradeTime, capacity comes from the capacity key, and collect XP and coins are set to 0.
	/// </summary>
	public void SetUpgradeData_Storage( ArrayList dataList )
	{
		upgradeData = null;
		upgradeData = new UpgradeData[ dataList.Count ];
		
		for( int i=0; i<dataList.Count; i++ ) {
			Hashtable data = (Hashtable)( dataList[i] );
			upgradeData[ i ] = new UpgradeData();
			upgradeData[ i ]._level 			= int.Parse( 		data["level"]			!= null ? data["level"].ToString() : "0" );
			upgradeData[ i ]._unlockNum			= int.Parse( 		data["UnlockNum"]		!= null ? data["UnlockNum"].ToString() : "0" );
			upgradeData[ i ]._buyingCosts_1		= int.Parse( 		data["BuyingCosts_1"]	!= null ? data["BuyingCosts_1"].ToString() : "0" );
			upgradeData[ i ]._buyingCosts_2		= int.Parse( 		data["BuyingCosts_2"]	!= null ? data["BuyingCosts_2"].ToString() : "0" );
			upgradeData[ i ]._buyingCosts_3		= int.Parse( 		data["BuyingCosts_3"]	!= null ? data["BuyingCosts_3"].ToString() : "0" );
			upgradeData[ i ]._buyingCosts_4		= int.Parse( 		data["BuyingCosts_4"]	!= null ? data["BuyingCosts_4"].ToString() : "0" );
			upgradeData[ i ]._buyingCosts_5		= int.Parse( 		data["BuyingCosts_5"]	!= null ? data["BuyingCosts_5"].ToString() : "0" );
			upgradeData[ i ]._collectXP			= 0;
			upgradeData[ i ]._collectCoins		= 0;
			upgradeData[ i ]._upgradeTime		= int.Parse( 		data["buildTime"]		!= null ? data["buildTime"].ToString() : "0" );
			upgradeData[ i ]._capacity			= int.Parse( 		data["capacity"]		!= null ? data["capacity"].ToString() : "0" );
		}
	}

	public int		id												{ get { return _id; } }
	/// <summary>
	/// Returns the Japanese name when the language setting is JP and the English name for any other
	/// language. Either may be null if its key was missing.
	/// </summary>
	public string	displayName
	{
		get{
			if(Define.language == Define.Language.JP){
				return _displayName_JP;
			}else{
				return _displayName_EN;
			}
		}
	}
	public string	fileName										{ get { return _fileName; } }
	public string	menuFileName									{ get { return _menuFileName; } }
	public int		type											{ get { return _type; } }
	public int		sizeX											{ get { return _sizeX; } }
	public int		sizeY											{ get { return _sizeY; } }
	public int		unlockType										{ get { return _unlockType; } }
	public int		unlockNum										{ get { return _unlockNum; } }
	public int		sellPrice										{ get { return _sellPrice; } }
	public int		buildPopulation									{ get { return _buildPopulation; } }
	public int		population										{ get { return _population; } }
	public int		collectTime										{ get { return _collectTime; } }
	public int		mapSprAtlasID									{ get { return _mapSprAtlasID; } }
	/// <summary>
	/// Makes the same language choice as displayName, applied to the description text.
	/// </summary>
	public string	information
	{
		get{
			if(Define.language == Define.Language.JP){
				return _information_JP;
			}else{
				return _information_EN;
			}
		}
	}
	public int		unlockLv_1										{ get { return _unlockLv_1; } }	// ■開禁条件
	public int		unlockLv_2										{ get { return _unlockLv_2; } }
	public int		unlockLv_3										{ get { return _unlockLv_3; } }
	public int		unlockLv_4										{ get { return _unlockLv_4; } }
	public int		unlockLv_5										{ get { return _unlockLv_5; } }
	public int		unlockLv_6										{ get { return _unlockLv_6; } }
	public int		unlockLv_7										{ get { return _unlockLv_7; } }
	public int		unlockLv_8										{ get { return _unlockLv_8; } }
	public int		buildAvailable_1								{ get { return _buildAvailable_1; } }	// ■建設条件
	public int		buildAvailable_2								{ get { return _buildAvailable_2; } }
	public int		buildAvailable_3								{ get { return _buildAvailable_3; } }
	public int		buildAvailable_4								{ get { return _buildAvailable_4; } }
	public int		buildAvailable_5								{ get { return _buildAvailable_5; } }
	public int		buildAvailable_6								{ get { return _buildAvailable_6; } }
	public int		buildAvailable_7								{ get { return _buildAvailable_7; } }
	public int		buildAvailable_8								{ get { return _buildAvailable_8; } }
	
}

/// <summary>
/// MonoBehaviour host for the download coroutines. The parsed table is static, so every instance
/// shares one tbl and each successful download replaces it.
/// </summary>
public class DB_AssetData : MonoBehaviour
{
	public const string DATA_NAME = "assetData";
	
	public static bool isFinish;
	/// <summary>
	/// One request object serves the first attempt and every retry. DownloadRetryStart calls Init
	/// on it before running DLMain again.
	/// </summary>
	private DB_Download dbDownload = new DB_Download();

	public 	static DB_AssetDataTbl[] 	tbl = null;
	public 	static int 					tblMax { get; private set; }
	


	/// <summary>
	/// Starts the request with the two result callbacks and runs the timeout counter as a separate
	/// coroutine beside it. It then yields until DLMain finishes, so a caller that yields on
	/// Download resumes once the request has ended.
	/// </summary>
	public IEnumerator Download()
	{
		Debug.Log("**** Download_DB_AssetData : Start");
		
		string urlStr = defineURL.GANG_ASSET_INFO_ALL;
		
		dbDownload.DLStart( urlStr, null, new DB_Download.DelFuncSuc( DownloadEndSuccess ), new DB_Download.DelFuncFai( DownloadEndFailure ) );
		StartCoroutine( dbDownload.CountTimeout() );
		yield return StartCoroutine( dbDownload.DLMain() );
	}

	public void DownloadEndSuccess( Hashtable hashTbl )
	{
		Debug.Log("**** DB_AvatarArmorData : Download EndSuccess : END ");
		Debug.Log("DB_AvatarArmorData hashTbl ->" + hashTbl);
		// The response holds four parts: base rows, unlock rows, upgrade lists keyed per asset,
		// and warehouse rows.
		ArrayList dataList = (ArrayList)hashTbl["returnData"];					// ベース情報
		ArrayList unlockList = (ArrayList)hashTbl["unlockData"];					// アンロック情報
		Hashtable upgradeList = (Hashtable)hashTbl["upgradeData"];				// アップグレード情報
		ArrayList wareHouseList = (ArrayList)hashTbl["wareHouseData"];			// 倉庫情報

		// Only the base list sets the table size; the other lists are just compared against it.
		tblMax = dataList.Count;
	
		// A count mismatch is only logged and parsing goes on. The only guard against a short list
		// below is the one for unlockList.
		if ( dataList.Count != unlockList.Count || dataList.Count != upgradeList.Count ) {
			Debug.LogWarning( "アセットデータテーブルの数が合っていません。as_AssetInfo[" + dataList.Count + 
											  "], as_AssetInfoUnlock[" + unlockList.Count +
											  "], as_AssetInfoUpgrade[" + upgradeList.Count + "]" );
		}

		Debug.Log("tblMax = " + tblMax);

		// Each row is filled in order: base fields, unlock conditions, then upgrade rows. Rows
		// past the end of unlockList keep every unlock and build threshold at 0.
		tbl = new DB_AssetDataTbl[tblMax];
		for ( int i=0; i<tblMax; i++ ) {
			tbl[i] = new DB_AssetDataTbl();
			tbl[i].SetData( (Hashtable)( dataList[i] ) );
			if ( i < unlockList.Count ) {
				tbl[i].SetUnlockData( (Hashtable)( unlockList[i] ) );
			}
			// Index 48 takes its upgrade rows from the warehouse list through the storage parser.
			// Every other index looks up its list under "ID" plus the loop position, not the row's
			// ID field; for example, index 7 reads key "ID7". Each such key must exist, because
			// SetUpgradeData reads Count on the list it receives.
			if ( i == 48 ) {
				tbl[i].SetUpgradeData_Storage( wareHouseList );
			}
			else {
				string key = "ID" + i;
				tbl[i].SetUpgradeData( (ArrayList)( upgradeList[key] ) );
			}
		}
	}

	/// <summary>
	/// Every listed code falls through to default, so any failure shows the error dialog with
	/// DownloadRetryStart as its retry action.
	/// </summary>
	public void DownloadEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_AssetData : Download EndFailure !!!!! errCode = " + errCode);
		switch( errCode ) {
		case 403:
		case 404:
		case 0:
		case 500:
		case 600:
		default:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_AssetData DownloadRetryStart");
			dbDownload.ShowErrorDialog ( errCode, DownloadRetryStart);
			break;
		}
	}
	
	/// <summary>
	/// Runs the same request again after Init. Unlike Download it does not yield, so callers follow
	/// the retry by polling IsDownloadFinish.
	/// </summary>
	public void DownloadRetryStart()
	{
		dbDownload.Init();
		StartCoroutine( dbDownload.CountTimeout() );
		StartCoroutine( dbDownload.DLMain() );
	}
	
 	/// <summary>
 	/// Reports only the request's finished state; it does not check the error code.
 	/// </summary>
 	public bool IsDownloadFinish()
	{
		return  dbDownload.IsFinish();
	}


	// サーバーと通信せず、クライアントデータ( tblから)取得する
	public int GetUnlockLevel (int plantID, int plantLv)
	{
		// Returns the stored threshold for plantLv 1–8 and returns 0 for any other level. plantID
		// is used directly as the tbl index, so GetUnlockLevel(3, 2) returns tbl[3].unlockLv_2.
		int	lv = 0;
		switch( plantLv) {
			case 1: lv = tbl[plantID].unlockLv_1; break;
			case 2: lv = tbl[plantID].unlockLv_2; break;
			case 3: lv = tbl[plantID].unlockLv_3; break;
			case 4: lv = tbl[plantID].unlockLv_4; break;
			case 5: lv = tbl[plantID].unlockLv_5; break;
			case 6: lv = tbl[plantID].unlockLv_6; break;
			case 7: lv = tbl[plantID].unlockLv_7; break;
			case 8: lv = tbl[plantID].unlockLv_8; break;
		}
		return lv;
	}


	/// <summary>
	/// Uses the same level switch as GetUnlockLevel over the build conditions: levels 1–8 return
	/// the matching buildAvailable value and any other level returns 0.
	/// </summary>
	public int GetBuildAvailable( int plantID, int plantLv )
	{
		int	lv = 0;
		switch( plantLv) {
			case 1: lv = tbl[plantID].buildAvailable_1; break;
			case 2: lv = tbl[plantID].buildAvailable_2; break;
			case 3: lv = tbl[plantID].buildAvailable_3; break;
			case 4: lv = tbl[plantID].buildAvailable_4; break;
			case 5: lv = tbl[plantID].buildAvailable_5; break;
			case 6: lv = tbl[plantID].buildAvailable_6; break;
			case 7: lv = tbl[plantID].buildAvailable_7; break;
			case 8: lv = tbl[plantID].buildAvailable_8; break;
		}
		return lv;
	}


	/// <summary>
	/// Returns -1 when plantLv is outside 1–10 or the asset has no upgrade array. Otherwise it
	/// reads row plantLv-1 by position; for example, level 1 reads upgradeData[0]. For a level
	/// inside 1–10, the array must hold at least plantLv rows. The other upgrade getters below
	/// follow the same rule.
	/// </summary>
	public static int GetUpgradeData_UnlockNum( int plantID, int plantLv )
	{
		if ( plantLv <1 || plantLv > 10 || tbl[plantID].upgradeData == null ) {
			return -1;
		}
		return tbl[plantID].upgradeData[plantLv-1]._unlockNum;
	}
	
	public static int GetUpgradeData_BuyingCosts1( int plantID, int plantLv )
	{
		if ( plantLv <1 || plantLv > 10 || tbl[plantID].upgradeData == null) {
			return -1;
		}
		return tbl[plantID].upgradeData[plantLv-1]._buyingCosts_1;
	}
	
	public static int GetUpgradeData_BuyingCosts2( int plantID, int plantLv )
	{
		if ( plantLv <1 || plantLv > 10 || tbl[plantID].upgradeData == null) {
			return -1;
		}
		return tbl[plantID].upgradeData[plantLv-1]._buyingCosts_2;
	}
	
	public static int GetUpgradeData_BuyingCosts3( int plantID, int plantLv )
	{
		if ( plantLv <1 || plantLv > 10 || tbl[plantID].upgradeData == null) {
			return -1;
		}
		return tbl[plantID].upgradeData[plantLv-1]._buyingCosts_3;
	}
	
	public static int GetUpgradeData_BuyingCosts4( int plantID, int plantLv )
	{
		if ( plantLv <1 || plantLv > 10 || tbl[plantID].upgradeData == null) {
			return -1;
		}
		return tbl[plantID].upgradeData[plantLv-1]._buyingCosts_4;
	}
	
	public static int GetUpgradeData_BuyingCosts5( int plantID, int plantLv )
	{
		if ( plantLv <1 || plantLv > 10 || tbl[plantID].upgradeData == null) {
			return -1;
		}
		return tbl[plantID].upgradeData[plantLv-1]._buyingCosts_5;
	}
	
	/// <summary>
	/// For index 48, which is parsed by SetUpgradeData_Storage, the stored value is 0.
	/// </summary>
	public static int GetUpgradeData_CollectXP( int plantID, int plantLv )
	{
		if ( plantLv <1 || plantLv > 10 || tbl[plantID].upgradeData == null) {
			return -1;
		}
		return tbl[plantID].upgradeData[plantLv-1]._collectXP;
	}

	public static int GetUpgradeData_CollectCoins( int plantID, int plantLv )
	{
		if ( plantLv <1 || plantLv > 10 || tbl[plantID].upgradeData == null) {
			return -1;
		}
		return tbl[plantID].upgradeData[plantLv-1]._collectCoins;
	}
	
	public static int GetUpgradeData_UpgradeTime( int plantID, int plantLv )
	{
		if ( plantLv <1 || plantLv > 10 || tbl[plantID].upgradeData == null) {
			return -1;
		}
		return tbl[plantID].upgradeData[plantLv-1]._upgradeTime;
	}

	/// <summary>
	/// Can be nonzero only for rows from SetUpgradeData_Storage, because SetUpgradeData stores 0.
	/// </summary>
	public static int GetUpgradeData_Capacity( int plantID, int plantLv )
	{
		if ( plantLv <1 || plantLv > 10 || tbl[plantID].upgradeData == null) {
			return -1;
		}
		return tbl[plantID].upgradeData[plantLv-1]._capacity;
	}
}
