/*
 * Requests one enemy's data for a battle and passes each returned row to a BattleDBEnemyInfo
 * component. Download is not a coroutine: it starts both the timeout and the request. Success
 * fills the component, and any failure shows the error dialog, whose retry restarts the same
 * request. IsDownloadFinish reports done only when the request finished with error code 0.
 */
using UnityEngine;
using System.Collections;

public class DB_EnemyInfo : MonoBehaviour {

	DB_Download dbDownload = new DB_Download();

	public void Download(BattleDef.eBattleType battleType, int enemyId)
	{
		Hashtable htData = new Hashtable();
		string url;

		htData.Clear();

		// Negative IDs are logged and sent as 0, e.g. -3 becomes 0.
		if (enemyId < 0)
		{
			Debug.LogError("DB_EnemyInfo.Download() : enemyId = " + enemyId);
			enemyId = 0;
		}

		htData.Add("type", (int)battleType);
		htData.Add ("ID", enemyId);

		url = defineURL.GANG_UNIT_ENEMY_GET;

		dbDownload.DLStart(url, htData,
		                   new DB_Download.DelFuncSuc(this.DownloadEndSuccess),
		                   new DB_Download.DelFuncFai(this.DownloadEndFailure));

		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine( dbDownload.DLMain() );
	}

	public void DownloadEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("DB_EnemyInfo : DownloadEndSuccess");

		BattleEntrance battleEntrance = BattleEntrance.GetInstance();
		BattleDBEnemyInfo battleDBEnemyInfo = battleEntrance.GetComponent<BattleDBEnemyInfo>();
		// If the battle entrance object has no BattleDBEnemyInfo, one is added to this object
		// instead and receives the rows.
		if (!battleDBEnemyInfo) {
			battleDBEnemyInfo = gameObject.AddComponent<BattleDBEnemyInfo> ();
		}

		ArrayList returnData = ( ArrayList )hashTbl["returnData"];
		foreach(Hashtable row in returnData)
		{
			battleDBEnemyInfo.Init(row);
		}
	}

	public void DownloadEndFailure(int errCode)
	{
		Debug.LogWarning("!!!! DB_EnemyInfo : Download EndFailure !!!!! errCode = " + errCode);

		// Every code, listed or not, reaches the default branch, so each failure shows the retry
		// dialog.
		switch (errCode) {
		case WebAPI.RET_CODE_MAINTENANCE:
		case WebAPI.RET_CODE_USER_NOT_EXSIST:
		case WebAPI.RET_CODE_BUSINESS_ERROR:
		case WebAPI.RET_CODE_SYSTEM_ERROR:
        case WebAPI.RET_CODE_ILLEGAL_REQUEST:
		default:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_EnemyInfo DownloadRetryStart");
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
		if (dbDownload.IsFinish() && dbDownload.errCode == 0) {
			return true;
		}
		return false;
	}
}
