/// <summary>
/// Holds shared game constants: upper limits for counters, program return codes, language, resource
/// and item indices, and static flags for debugging and database access. The `_MAX` entries close a
/// zero-based index group and equal its count, so they can size arrays. `language` and the flags
/// are mutable statics rather than constants, so any code can change them at runtime.
/// </summary>
public class Define : UnityEngine.MonoBehaviour
{
	public const int COIN_NUM_MAX                        = 9999999;
	public const int LV_NUM_MAX                          = 100;
	public const int XP_NUM_MAX                          = 999999;
	public const int TG_NUM_MAX                          = 999999;
	public const int SW_NUM_MAX                          = 999999;
	public const int PS_NUM_MAX                          = 999999;
	public const int GANGMEDAL_NUM_MAX                   =   9999;
	public const int VINTAGEWINE_NUM_MAX                 =   9999;
	public const int BPRECOVERY_NUM_MAX                  =   9999;
	public const int AREA_EXPAND_CERTIFICATE_MAX         =     99;
	/// <summary>
	/// At -1, NONE lies outside every zero-based index group below.
	/// </summary>
	public const int NONE                                = -1;
	public const int TIMEOUT_TIME                        = 30;
	
	public const int RETCODE_FAILURE                     = 0;
	/// <summary>
	/// The program's own codes start at 100, so none of them can be confused with the plain failure
	/// 0 or success 1.
	/// </summary>
	public const int RETCODE_SUCCESS                     = 1;

	//プログラム独自のエラーコード
	public const int RETCODE_WHEN_MATCHING			       = 100;
	public const int RETCODE_WHEN_NOT_MATCHING		       = 110;
	public const int RETCODE_MAINTENANCE                 = 119;
	public const int RETCODE_VERSION_ERR                 = 200;
	public const int RETCODE_ALREADY_PROCESSED		       = 201;
	public const int RETCODE_TITLE_RETURN                = 333;
	public const int RETCODE_CONTACT_ERROR               = 404;
	public const int RETCODE_TEXT_ERROR                  = 403;
	public const int RETCODE_CONNECT_ERROR               = 500;
	public const int RETCODE_TIME_OUT                    = 600;

	//言語
	public const int LANGUAGE_JAP                        = 0;
	public const int LANGUAGE_ENG                        = 1;
	/// <summary>
	/// English is the default until something assigns this field; the nested classes below only
	/// give other names for the Japanese value 0.
	/// </summary>
	public static   int language = LANGUAGE_ENG;
	public static class Language { public const int JP = LANGUAGE_JAP, JA = LANGUAGE_JAP, JAPANESE = LANGUAGE_JAP; }
	public static class enumLanguage { public const int Japanese = LANGUAGE_JAP; }

	// リソース
	public const int RESOURCE_TG                         = 0;
	public const int RESOURCE_SW                         = 1;
	public const int RESOURCE_PS                         = 2;
	/// <summary>
	/// Equals the count of resource indices 0 to 2.
	/// </summary>
	public const int RESOURCE_MAX                        = 3;

	// PSの種類
	public const int PS_GOLD                             = 0;
	public const int PS_PLATINUM                         = 1;
	public const int PS_DIAMOND                          = 2;
	/// <summary>
	/// Equals the count of PS kinds 0 to 2.
	/// </summary>
	public const int PS_MAX                              = 3;

	// 課金アイテム
	public const int PAYITEM_VINTAGEWINE                 = 0;
	public const int PAYITEM_BPRECOVERY                  = 1;

	public const int ASSET_SAME_UPGRADE_NUM_BASE         = 2;
	public const int ASSET_SAME_UPGRADE_NUM_MAX          = 4;

    //デバッグ関連
    public static	bool	debug               = true;
	/// <summary>
	/// These are static fields, not constants, so they can be switched while running; fpsDraw and
	/// dbDownload start true, and every debug_ flag starts false.
	/// </summary>
	public static	bool	fpsDraw             = true;
	public static	bool	dbDownload          = true;
	public static	bool	debug_battle_skip   = false;
    public static	bool	debug_menuAllOpen   = false;
	public static	bool	debug_assetAllBuildOK = false;
	public static	bool	debug_unitMakeAllOpen = false;
	public static	bool	debug_firstMapMake = false;
	public static	bool	debug_isMafia      = false;
	//アクセス関連
	public static bool isAccessingDB = false;
	/// <summary>
	/// Both access flags start false and are shared through the class; nothing in this class
	/// changes them.
	/// </summary>
	public static bool isUsingTimeoutTimerDB = false;
}
