/*
 * Downloads the mafia post table into a static list and answers lookups on it by post ID. The
 * static getters scan the list in order, parse each ID from its string form and return on the
 * first match. They need a completed download, because the list is null until then. Any download
 * failure shows the retry dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DB_MafiaPost : MonoBehaviour {

	private static ArrayList mafiaPost;
	DB_Download dbDownload = new DB_Download();

	public IEnumerator Download()
	{
		string urlStr = defineURL.GANG_MAFIA_GET_POST_INFO;

		dbDownload.DLStart (urlStr, null,
		                    new DB_Download.DelFuncSuc (this.DownloadEndSuccess),
		                    new DB_Download.DelFuncFai (this.DownloadEndFailure));

		StartCoroutine (dbDownload.CountTimeout ());
		yield return StartCoroutine (dbDownload.DLMain ());
	}
	
	public void DownloadEndSuccess(Hashtable hashTbl)
	{
		Debug.Log ("**** DB_MafiaPost : Download EndSuccess : END ");

		mafiaPost = (ArrayList)hashTbl["returnData"];
	}
	
	public void DownloadEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MafiaPost : Download EndFailure !!!! errCode = " + errCode);

		switch (errCode) {
		case WebAPI.RET_CODE_MAINTENANCE:
		case WebAPI.RET_CODE_USER_NOT_EXSIST:
		case WebAPI.RET_CODE_BUSINESS_ERROR:
		case WebAPI.RET_CODE_SYSTEM_ERROR:
        case WebAPI.RET_CODE_ILLEGAL_REQUEST:
		default:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_MafiaPost DownloadEndFailure");
			dbDownload.ShowErrorDialog(errCode, DownloadRetryStart, null);
			break;
		}
	}
	
	public void DownloadRetryStart()
	{
		dbDownload.Init();
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine( dbDownload.DLMain() );
	}

	public bool IsDownloadFinish()
	{
		if (dbDownload.IsFinish()) {
			return true;
		}
		return false;
	}

	public static string getPostName(int postID, bool isMyMafia, int mafiaLv)
	{
		// Posts 1 and 2 get their name from MafiaSwitchingCommon, using isMyMafia and mafiaLv.
		// Other posts use the Japanese name when Define.language is 0 and the English one
		// otherwise. An unknown ID returns an empty string.
		foreach( Hashtable item in mafiaPost ){
			int id = int.Parse(item["ID"].ToString());
			if (postID == id)
			{
				// 名前切り替え対象の役職だった場合、処理を分岐する
				if(postID == 1 || postID == 2)
				{
					return MafiaSwitchingCommon.GetSwitchingPost(postID, isMyMafia, mafiaLv);
				}
				else
				{
					if (Define.language == 0) {
						return item["DisplayName_JP"].ToString();
					}
					return item["DisplayName_ENG"].ToString();
				}
			}
		}
		// エラー
		return string.Empty;
	}
	
	public static int getPostMaxNum(int postID)
	{
		// Returns the post's maxNum, or 0 when the ID is not in the table.
		foreach( Hashtable item in mafiaPost ){
			int id = int.Parse(item["ID"].ToString());
			if (postID == id)
			{
				return int.Parse(item["maxNum"].ToString());
			}
		}
		// エラー
		return 0;
	}

	public static string getPostInformation(int postID, int language = 0)
	{
		// The language of the text follows Define.language, Japanese for 0. An unknown ID returns
		// an empty string.
		foreach( Hashtable item in mafiaPost ){
			int id = int.Parse(item["ID"].ToString());
			if (postID == id) {
				if (Define.language == 0) {
					return item["Information_JP"].ToString();
				}
				return item["Information_EN"].ToString();
			}
		}
		// エラー
		return string.Empty;
	}
}
