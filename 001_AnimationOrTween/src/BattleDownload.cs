/*
 * Runs one opponent-data download. StartDownload replaces any earlier downloader components with a
 * DB_EnemyInfo for ordinary battles or a DB_AnyDeckData for the mafia league. Update then polls
 * the active downloader until it reports done and sets isFinish, which
 * BattleEntrance.DownloadInLoading waits on.
 */
using UnityEngine;

public class BattleDownload : MonoBehaviour {
	//=================================================================================
	//	メンバ変数
	//=================================================================================
	public DB_EnemyInfo		dbEnemyInfo;
	public DB_AnyDeckData	dbMafiaDeckData;

	public bool isFinish;
	public bool isStart;

	//=================================================================================
	//	メンバ関数
	//=================================================================================
	void Update() {
		// Nothing is polled before StartDownload sets isStart, or after completion.
		if (!isStart || isFinish) {
			return;
		}
		// The downloader polled is chosen from BattleEntrance.battleType, so that value must match
		// the type given to StartDownload.
		if (BattleEntrance.battleType == BattleDef.eBattleType.MafiaLeague) {
			if (!dbMafiaDeckData) {
				return;
			}
			if (!dbMafiaDeckData.IsDownloadFinish()) {
				return;
			}
		} else {
			if (!dbEnemyInfo) {
				return;
			}
			if (!dbEnemyInfo.IsDownloadFinish()) {
				return;
			}
		}
		isFinish = true;
	}

	public void StartDownload(BattleDef.eBattleType battleType, int enemyId = 0, string userId = null) {
		// Clearing isFinish first keeps an earlier completion from ending the next wait at once.
		isFinish = false;
		if (dbEnemyInfo) {
			Destroy(dbEnemyInfo);
		}
		if (dbMafiaDeckData) {
			Destroy(dbMafiaDeckData);
		}
		if (battleType != BattleDef.eBattleType.MafiaLeague) {
			dbEnemyInfo = gameObject.AddComponent<DB_EnemyInfo>();
			dbEnemyInfo.Download(battleType, enemyId);
		} else {
			dbMafiaDeckData = gameObject.AddComponent<DB_AnyDeckData>();
			dbMafiaDeckData.Download(userId);
		}
		isStart = true;
	}
}
