/*
 * Starts unit training through dbUnitTraining and reads its results back through plain getters:
 * coin cost, level, added experience and experience thresholds. The static DownloadInLoading
 * coroutine runs three downloads on a freshly created object in a fixed order. It waits for each
 * one to finish before starting the next, then tells Seq_Load_Main it is done. Because it is
 * static, it has to be started from some other MonoBehaviour's StartCoroutine.
 */
using UnityEngine;
using System.Collections;

// ユニット強化アクセスクラス
public class DBAccess_UnitTraining : MonoBehaviour
{
	public DB_UnitTraining dbUnitTraining;


	// --- public ---------------------------------------------

	// 強化開始
	public void StartTraining(int baseCtrlID, int[] foodCtrlIDs)
	{
		// foodCtrlIDs is passed on as is; completion is checked with StartTraining_IsFinish.
		dbUnitTraining.StartTraining(baseCtrlID, foodCtrlIDs);
	}

	// 強化開始のDB後処理
	public bool StartTraining_IsFinish()
	{
		if( !dbUnitTraining.IsStartTrainingFinish() ){
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_UnitTraining : StartTraining_IsFinish");

		return true;
	}

	// 消費するコインを取得する
	public int GetNeedCoin()
	{
		return dbUnitTraining.GetNeedCoin();
	}

	// レベルを取得する
	public int GetLevel()
	{
		return dbUnitTraining.GetLevel();
	}

	// 加算EXPを取得する
	public int GetAddExp()
	{
		return dbUnitTraining.GetAddExp();
	}

	// level対応Expを取得する
	public float GetLevelExp()
	{
		return dbUnitTraining.GetLevelExp();
	}

	// 一つ前のlevel対応Expを取得する
	public float GetLastLevelExp()
	{
		return dbUnitTraining.GetLastLevelExp();
	}


	// インスタンスを取得する
	// ロビー用まぢっくなんばー
	public static DBAccess_UnitTraining GetInstance()
	{
		GameObject workObj = GameObject.Find("DBUnitTraining");
		if(workObj != null) {
			return workObj.GetComponent<DBAccess_UnitTraining>();
		}

		// 見つからない場合はnullを戻す。
		return null;
	}

	// --- static ---------------------------------------------

	// ロード中にダウンロードする
	public static IEnumerator DownloadInLoading()
	{
		Debug.Log(" ==== DBAccess_UnitTraining.DownloadInLoading Start! ==== ");

		// ダウンロード用オブジェクトを生成
		var go = new GameObject("UnitTrainingDownloader");

		// ユニットデータをダウンロード
		var dbBattleUnitdata = go.AddComponent<DB_BattleUnitData>();
		// Yielding the nested coroutine waits for it to end; the loop then waits one frame at a
		// time until IsDownloadFinish is also true.
		yield return dbBattleUnitdata.StartCoroutine(dbBattleUnitdata.Download());
		while(!dbBattleUnitdata.IsDownloadFinish()) {
			yield return 0;
		}

		// ユーザーデータを更新
		var dbDeckData = go.AddComponent<DB_DeckData>();
		yield return dbDeckData.StartCoroutine(dbDeckData.Download());
		while(!dbDeckData.IsDownloadFinish()) {
			yield return 0;
		}

		// リソースデータを更新
		var dbResourceData = go.AddComponent<DB_ResourceData>();
		// This step calls UpdateResource rather than Download, but waits the same way.
		yield return dbResourceData.StartCoroutine(dbResourceData.UpdateResource());
		while(!dbResourceData.IsDownloadFinish()) {
			yield return 0;
		}

		// 次のシークエンスに進む
		Debug.Log(" ==== DownloadInLoading Finish! ==== ");
		// Reached only after all three steps finish; a download that never finishes holds the
		// loading sequence here.
		Seq_Load_Main.SetFinishInDownloadInLoading();

		yield break;
	}

}
