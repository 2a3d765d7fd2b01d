/*
 * Turns each GANG_ property name into its API address at call time: the CallerMemberName attribute
 * hands URL the getter's property name, URL drops the five-character prefix, lowercases the rest
 * and appends it to serverURL. serverURL is read from the environment once, but it stays a
 * writable static, so assigning it later changes every address fetched after that. The version and
 * application ID are plain constants outside this scheme.
 */
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// サーバーURL定義 : 各APIのURLは接続先(GANG_SERVER_URL の設定、なければこの端末)から作る
/// GANG_USER_REGISTER -> {接続先}user_register
/// </summary>
public class defineURL {
	/// <summary>
	/// Read once during type initialization; the fallback applies only when the variable is unset.
	/// The base must end with a slash, because URL appends the path with no separator, and a base
	/// without one would fuse its last segment with the path.
	/// </summary>
	public static string serverURL = Environment.GetEnvironmentVariable("GANG_SERVER_URL") ?? "http://localhost:8642/";

	/// <summary>
	/// These two are const, so they never go through URL and do not change with serverURL.
	/// </summary>
	public const string GANG_VERSION = "1.0.0";
	public const string JALSATO_APP_ID = "jalsato-gang";

	/// <summary>
	/// The default null is not used by the properties below: the compiler fills in the calling
	/// member's name, which for a property getter is the property's own name.
	/// </summary>
	static string URL([CallerMemberName] string name = null) {
		// Every name is taken to start with GANG_; Substring cuts the first five characters
		// whatever they are, and a name shorter than five would throw. GANG_AREADATA_GET becomes
		// areadata_get.
		return serverURL + name.Substring("GANG_".Length).ToLower();
	}

	/// <summary>
	/// Each property builds its address again on every read, so nothing is cached; this one yields
	/// serverURL followed by help_page.
	/// </summary>
	public static string GANG_HELP_PAGE { get { return URL(); } }
	/// <summary>
	/// A one-word name gives a one-word path, news.
	/// </summary>
	public static string GANG_NEWS { get { return URL(); } }
	/// <summary>
	/// Underscores stay in the path: any_user_mafialeague_deck_download.
	/// </summary>
	public static string GANG_ANY_USER_MAFIALEAGUE_DECK_DOWNLOAD { get { return URL(); } }
	/// <summary>
	/// GET and SET pairs such as this and the next differ only in their last segment: areadata_get
	/// and areadata_set.
	/// </summary>
	public static string GANG_AREADATA_GET { get { return URL(); } }
	public static string GANG_AREADATA_SET { get { return URL(); } }
	public static string GANG_AREAEXT_GETALL { get { return URL(); } }
	/// <summary>
	/// The ASSETBUILD group maps to assetbuild_complete, assetbuild_getall, assetbuild_start and
	/// assetbuild_start_gold.
	/// </summary>
	public static string GANG_ASSETBUILD_COMPLETE { get { return URL(); } }
	public static string GANG_ASSETBUILD_GETALL { get { return URL(); } }
	public static string GANG_ASSETBUILD_START { get { return URL(); } }
	public static string GANG_ASSETBUILD_START_GOLD { get { return URL(); } }
	public static string GANG_ASSETCOLLECT_COMPLETE { get { return URL(); } }
	/// <summary>
	/// The path copies the property name's spelling exactly, so this gives assetcollect_destory;
	/// renaming the property changes the address the client calls.
	/// </summary>
	public static string GANG_ASSETCOLLECT_DESTORY { get { return URL(); } }
	public static string GANG_ASSETCOLLECT_GETALL { get { return URL(); } }
	public static string GANG_ASSETCOLLECT_GETTIME { get { return URL(); } }
	public static string GANG_ASSETCOLLECT_MOVE { get { return URL(); } }
	public static string GANG_ASSETCOLLECT_START { get { return URL(); } }
	/// <summary>
	/// Names with an inner ASSET_ keep it after the prefix is cut: asset_battleinfo_destroy.
	/// </summary>
	public static string GANG_ASSET_BATTLEINFO_DESTROY { get { return URL(); } }
	public static string GANG_ASSET_BATTLEINFO_GETALL { get { return URL(); } }
	public static string GANG_ASSET_BATTLEINFO_MOVE { get { return URL(); } }
	public static string GANG_ASSET_BATTLEINFO_SET { get { return URL(); } }
	public static string GANG_ASSET_BATTLEINFO_SETSTOCK { get { return URL(); } }
	public static string GANG_ASSET_INFO_ALL { get { return URL(); } }
	public static string GANG_ASSET_PLACEMENTDAT_DL_ALL { get { return URL(); } }
	public static string GANG_ASSET_PLACEMENTDAT_UP { get { return URL(); } }
	/// <summary>
	/// Longer names keep all their parts: asset_placementdat_up_multi.
	/// </summary>
	public static string GANG_ASSET_PLACEMENTDAT_UP_MULTI { get { return URL(); } }
	public static string GANG_ASSET_SELL { get { return URL(); } }
	public static string GANG_ASSET_UPGRADE { get { return URL(); } }
	public static string GANG_AVATARDATA_GET { get { return URL(); } }
	public static string GANG_AVATARDATA_SET { get { return URL(); } }
	public static string GANG_AVATAREDIT_GET { get { return URL(); } }
	public static string GANG_AVATAREDIT_SET { get { return URL(); } }
	/// <summary>
	/// avatarequip_armor_getall; the part after GANG_ is used whole, with no splitting into
	/// folders.
	/// </summary>
	public static string GANG_AVATAREQUIP_ARMOR_GETALL { get { return URL(); } }
	public static string GANG_AVATAREQUIP_WEAPON_GETALL { get { return URL(); } }
	public static string GANG_BATTLE_REWARD_UPDATE { get { return URL(); } }
	public static string GANG_BBS_GETFAMILYOFFERTBL { get { return URL(); } }
	public static string GANG_BBS_GETFAMILYRECRUITMAFIA { get { return URL(); } }
	public static string GANG_BBS_GETMAFIAOFFERDATA { get { return URL(); } }
	public static string GANG_BBS_GETSCOUTWAITUSER { get { return URL(); } }
	public static string GANG_BBS_MEMBERREAD { get { return URL(); } }
	public static string GANG_BBS_SETMAFIAOFFERDATA { get { return URL(); } }
	public static string GANG_BBS_SETMEMBERBBS { get { return URL(); } }
	public static string GANG_BOSS_CHANGE_FAME { get { return URL(); } }
	public static string GANG_BOSS_ISEVALUATE { get { return URL(); } }
	public static string GANG_BOSS_SET_FAME { get { return URL(); } }
	/// <summary>
	/// BP_GET, BP_RECOVER and BP_USE map to bp_get, bp_recover and bp_use under the same base.
	/// </summary>
	public static string GANG_BP_GET { get { return URL(); } }
	public static string GANG_BP_RECOVER { get { return URL(); } }
	public static string GANG_BP_USE { get { return URL(); } }
	public static string GANG_DECK_DOWNLOAD { get { return URL(); } }
	public static string GANG_DECK_UPLOAD { get { return URL(); } }
	public static string GANG_GOLDRATE_GET { get { return URL(); } }
	public static string GANG_LOAD_TIPS_GETALL { get { return URL(); } }
	public static string GANG_LOCALNOTIFICATION_GET { get { return URL(); } }
	/// <summary>
	/// Several names share a start, such as MAFIALEAGUE_ here and MAFIA_ below; each maps on its
	/// own, and only serverURL is shared between them.
	/// </summary>
	public static string GANG_MAFIALEAGUE_GET_ALL_AREA { get { return URL(); } }
	public static string GANG_MAFIALEAGUE_GET_AREA { get { return URL(); } }
	public static string GANG_MAFIALEAGUE_INFO { get { return URL(); } }
	public static string GANG_MAFIA_ALL_MEMBERS_STATUS { get { return URL(); } }
	/// <summary>
	/// As with every entry, the address follows the name as written: mafia_assing_post.
	/// </summary>
	public static string GANG_MAFIA_ASSING_POST { get { return URL(); } }
	public static string GANG_MAFIA_BOSS_EXCLUDE { get { return URL(); } }
	public static string GANG_MAFIA_BOSS_SECESSION { get { return URL(); } }
	public static string GANG_MAFIA_CANCEL_POST { get { return URL(); } }
	/// <summary>
	/// mafia_cehck_post, spelled as the property is.
	/// </summary>
	public static string GANG_MAFIA_CEHCK_POST { get { return URL(); } }
	public static string GANG_MAFIA_EDIT_INFO { get { return URL(); } }
	public static string GANG_MAFIA_EXCLUDE { get { return URL(); } }
	public static string GANG_MAFIA_GET_ANY_USER_STATUS { get { return URL(); } }
	public static string GANG_MAFIA_GET_MYMAFIA { get { return URL(); } }
	public static string GANG_MAFIA_GET_OTHERMAFIA { get { return URL(); } }
	public static string GANG_MAFIA_GET_POST_INFO { get { return URL(); } }
	public static string GANG_MAFIA_GET_STATUS_ON_INIT { get { return URL(); } }
	public static string GANG_MAFIA_GET_USERINFO { get { return URL(); } }
	public static string GANG_MAFIA_INVITATION { get { return URL(); } }
	public static string GANG_MAFIA_JOIN_AGREE { get { return URL(); } }
	public static string GANG_MAFIA_JOIN_REQEST { get { return URL(); } }
	public static string GANG_MAFIA_MAKE_MAFIA { get { return URL(); } }
	public static string GANG_MAFIA_SEARCH_FRIEND { get { return URL(); } }
	public static string GANG_MAFIA_SECESSION { get { return URL(); } }
	public static string GANG_MATCHINGBATTLE_CEHCK_CHAIN { get { return URL(); } }
	public static string GANG_MATCHINGBATTLE_GET_BEF_DATA { get { return URL(); } }
	/// <summary>
	/// Abbreviations stay as written: matchingbattle_get_ntfc_tf.
	/// </summary>
	public static string GANG_MATCHINGBATTLE_GET_NTFC_TF { get { return URL(); } }
	public static string GANG_MATCHINGBATTLE_GET_OPPONENT { get { return URL(); } }
	public static string GANG_MATCHINGBATTLE_MERGE { get { return URL(); } }
	public static string GANG_MATCHINGBATTLE_REMAINING_TIME { get { return URL(); } }
	public static string GANG_MATCHINGBATTLE_REMAINING_TIME_END { get { return URL(); } }
	public static string GANG_MISSION_COMPLETE_STAT { get { return URL(); } }
	public static string GANG_MISSION_GET_BUST_UP { get { return URL(); } }
	public static string GANG_MISSION_GET_CLEAR_STAT { get { return URL(); } }
	public static string GANG_MISSION_SET_CLEAR_STAT { get { return URL(); } }
	public static string GANG_MISSION_UNLOCK_TIME { get { return URL(); } }
	public static string GANG_MISSION_VER_CHECK { get { return URL(); } }
	/// <summary>
	/// The NTFC group maps to ntfc_agree_readed, ntfc_all and so on; lowering changes only letter
	/// case, never word order or separators.
	/// </summary>
	public static string GANG_NTFC_AGREE_READED { get { return URL(); } }
	public static string GANG_NTFC_ALL { get { return URL(); } }
	public static string GANG_NTFC_GENERAL_READED { get { return URL(); } }
	public static string GANG_NTFC_REQUEST_CHECK { get { return URL(); } }
	public static string GANG_NTFC_SOLICITATION_CHECK { get { return URL(); } }
	public static string GANG_NTFC_SOLICITATION_READED { get { return URL(); } }
	/// <summary>
	/// PAYITEM names map to payitem_get, payitem_get_timereduction and payitem_use.
	/// </summary>
	public static string GANG_PAYITEM_GET { get { return URL(); } }
	public static string GANG_PAYITEM_GET_TIMEREDUCTION { get { return URL(); } }
	public static string GANG_PAYITEM_USE { get { return URL(); } }
	/// <summary>
	/// payment_shop_call_back: each underscore in the name becomes part of the path.
	/// </summary>
	public static string GANG_PAYMENT_SHOP_CALL_BACK { get { return URL(); } }
	/// <summary>
	/// The four RANKING names share the ranking_get_ start and differ after it, as in
	/// ranking_get_total_my_mafia.
	/// </summary>
	public static string GANG_RANKING_GET_AREA { get { return URL(); } }
	public static string GANG_RANKING_GET_TOTAL { get { return URL(); } }
	public static string GANG_RANKING_GET_TOTAL_MY_MAFIA { get { return URL(); } }
	public static string GANG_RANKING_GET_WEEKLY { get { return URL(); } }
	/// <summary>
	/// RESOURCE_STOCK has seven verbs, each its own path, such as resource_stock_upgrade.
	/// </summary>
	public static string GANG_RESOURCE_STOCK_COMPLETE { get { return URL(); } }
	public static string GANG_RESOURCE_STOCK_GETALL { get { return URL(); } }
	public static string GANG_RESOURCE_STOCK_GETTBL { get { return URL(); } }
	public static string GANG_RESOURCE_STOCK_MOVE { get { return URL(); } }
	public static string GANG_RESOURCE_STOCK_START { get { return URL(); } }
	public static string GANG_RESOURCE_STOCK_UPDATE { get { return URL(); } }
	public static string GANG_RESOURCE_STOCK_UPGRADE { get { return URL(); } }
	public static string GANG_REWARD_GET_DATA { get { return URL(); } }
	public static string GANG_REWARD_GET_DEFINE { get { return URL(); } }
	public static string GANG_REWARD_GET_HISTORY { get { return URL(); } }
	public static string GANG_REWARD_RECEIVE { get { return URL(); } }
	public static string GANG_REWARD_RECEIVE_ALL { get { return URL(); } }
	public static string GANG_SHOP_BUY_ITEM { get { return URL(); } }
	public static string GANG_SHOP_GET_LIST { get { return URL(); } }
	public static string GANG_SHOP_PAYMENT_DISTRIBUTION { get { return URL(); } }
	/// <summary>
	/// UNITEVOL and UNITREINFORCE both have getcoin and play paths, such as unitevol_getcoin and
	/// unitreinforce_play.
	/// </summary>
	public static string GANG_UNITEVOL_GETCOIN { get { return URL(); } }
	public static string GANG_UNITEVOL_PLAY { get { return URL(); } }
	public static string GANG_UNITEVOL_TIMER_COMPLETE { get { return URL(); } }
	public static string GANG_UNITEVOL_TIMER_DESTORY { get { return URL(); } }
	public static string GANG_UNITEVOL_TIMER_GETALL { get { return URL(); } }
	public static string GANG_UNITEVOL_TIMER_GETTIME { get { return URL(); } }
	public static string GANG_UNITEVOL_TIMER_MOVE { get { return URL(); } }
	/// <summary>
	/// The six UNITPRODUCT paths run from unitproduct_complete to unitproduct_start.
	/// </summary>
	public static string GANG_UNITPRODUCT_COMPLETE { get { return URL(); } }
	public static string GANG_UNITPRODUCT_DESTORY { get { return URL(); } }
	public static string GANG_UNITPRODUCT_GETALL { get { return URL(); } }
	public static string GANG_UNITPRODUCT_GETTIME { get { return URL(); } }
	public static string GANG_UNITPRODUCT_MOVE { get { return URL(); } }
	public static string GANG_UNITPRODUCT_START { get { return URL(); } }
	public static string GANG_UNITREINFORCE_GETCOIN { get { return URL(); } }
	public static string GANG_UNITREINFORCE_PLAY { get { return URL(); } }
	/// <summary>
	/// unit_info_all and, next, unit_enemy_get; the order of the properties has no effect on the
	/// addresses.
	/// </summary>
	public static string GANG_UNIT_INFO_ALL { get { return URL(); } }
	public static string GANG_UNIT_ENEMY_GET { get { return URL(); } }
	public static string GANG_UPGRADENUM_GET { get { return URL(); } }
	public static string GANG_USERMANAGER_GETALL { get { return URL(); } }
	public static string GANG_USERRESOURCE_GET { get { return URL(); } }
	public static string GANG_USERRESOURCE_GETPARAM { get { return URL(); } }
	public static string GANG_USERRESOURCE_SET { get { return URL(); } }
	/// <summary>
	/// user_experience_get; the other USER names map the same way, to usermanager_getall,
	/// userresource_get and so on.
	/// </summary>
	public static string GANG_USER_EXPERIENCE_GET { get { return URL(); } }
	public static string GANG_USER_REGISTER { get { return URL(); } }
	public static string GANG_USER_STATUS_SET { get { return URL(); } }
	/// <summary>
	/// The eight WAREHOUSE paths, from warehouse_complete to warehouse_upgrade, end the list.
	/// </summary>
	public static string GANG_WAREHOUSE_COMPLETE { get { return URL(); } }
	public static string GANG_WAREHOUSE_DESTROY { get { return URL(); } }
	public static string GANG_WAREHOUSE_ENDSURPRISEATTACK { get { return URL(); } }
	public static string GANG_WAREHOUSE_GETALL { get { return URL(); } }
	public static string GANG_WAREHOUSE_MOVE { get { return URL(); } }
	public static string GANG_WAREHOUSE_SET { get { return URL(); } }
	public static string GANG_WAREHOUSE_UPDATE { get { return URL(); } }
	/// <summary>
	/// Adding an endpoint needs only a new GANG_ property shaped like these; its lowercased name
	/// after the prefix becomes the path.
	/// </summary>
	public static string GANG_WAREHOUSE_UPGRADE { get { return URL(); } }
}
