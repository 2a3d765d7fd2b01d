/*
 * Reports a finished battle to the server and applies the returned experience and coin reward to
 * GameResData. Upload is a coroutine that completes when the transfer ends. On success the reward
 * is applied, error 110 calls SeqList.MafiaLeague.EntryLoading(true) instead of showing a dialog,
 * and any other failure shows the retry dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DB_BattleReward : MonoBehaviour {
	// DB Download Class //
	DB_Download dbDownload = new DB_Download();

	public DB_BattleReward() {
	}
	
	// Upload報酬データ Corutine //
	public IEnumerator Upload(BattleDef.eBattleType battleType, int enemyId) {
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("type", (int)battleType);
		hashTable.Add("enemyID", enemyId);
		
		string urlStr = defineURL.GANG_BATTLE_REWARD_UPDATE;
		dbDownload.DLStart(urlStr, hashTable, UploadEndSuccess, UploadEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}
	
	// Uploadデータ取得完了 //
	public void UploadEndSuccess(Hashtable hashTbl) {
		Debug.Log("**** DB_BattleReward : Upload EndSuccess ****");
		Hashtable returnData = (Hashtable)hashTbl["returnData"];
		if (returnData == null) {
			return;
		}
		// XP is applied as a difference: with GameResData.xp at 120 and a returned exp of 150,
		// AddXp receives 30. Coins are read from the top-level response, not from returnData.
		if (returnData["levelExp"] != null) {
			int oldXp = GameResData.xp;
			int newXp = int.Parse(returnData["exp"].ToString());
			GameResData.AddXp(newXp - oldXp);
		}
		int coin = int.Parse(hashTbl["coin"].ToString());
		GameResData.AddCoin(coin);
	}
	
	// Uploadデータ取得失敗 //
	public void UploadEndFailure(int errCode) {
		Debug.LogWarning("!!!! DB_BattleReward : Upload EndFailure !!!!! errCode = " + errCode);
		switch (errCode) {
		case 110:
			ReturnMafiaLeague();
			break;
		default:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_BattleReward UploadEndFailure");
			dbDownload.ShowErrorDialog(errCode, UploadRetryStart);
			break;
		}
	}
	
	// Uploadデータ取得リトライスタート //
	public void UploadRetryStart() {
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public void ReturnMafiaLeague() {
		SeqList.MafiaLeague.EntryLoading(true);
	}

	// Uploadデータ取得確認 //
	public bool IsUploadFinish() {
		return dbDownload.IsFinish();
	}
}
