/*
 * Acts as a thin front for dbTimerUnitEvolution: it starts evolution timer requests and exposes a
 * matching _IsFinish poll for each. Only SetComplete with map_flag set hooks into the map's
 * communication-wait mode and MapDef.delFuncIsFinish. The other requests leave polling to the
 * caller. GetInstance finds the component by the name of its scene object.
 */
using UnityEngine;


public class DBAccess_UnitEvolution : MonoBehaviour
{
	// 各々のオブジェクト
	public DB_TimerUnitEvolution dbTimerUnitEvolution;


	// メソッド ---------------------------------------------

	// Start
	private void Start()
	{
	}


	// Update
	private void Update()
	{
	}

	// 進化が完了
	// 自身がデータベースに依頼を行ってDelFuncに納める
	public void SetComplete(int timerID , bool map_flag)
	{
		// The wine count is read from the shared MapDef.needWineNum, so it must be set before this
		// call.
		dbTimerUnitEvolution.SetComplete( timerID, MapDef.needWineNum , map_flag );

		// 現在プレイヤーsendしているので,Mapゲームの場合は以下を実行する
		if (map_flag) {
			// Without map_flag no finish delegate is stored, and the caller has to poll
			// SetComplete_IsFinish itself.
			MapCmn.SetGameMode_CommuWait();
			MapDef.delFuncIsFinish = this.SetComplete_IsFinish;
		}
	}

	// 進化が完了のデータベース後処理
	public bool SetComplete_IsFinish()
	{
		if( !dbTimerUnitEvolution.IsSetCompleteFinish() ){
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_UnitEvolution : SetComplete_IsFinish");

		return true;
	}

	// 進化開始時間を取得する
	public void GetTimer( int timerID )
	{
		// Same as calling the two-argument overload with mapFlag false; neither overload stores a
		// finish delegate.
		dbTimerUnitEvolution.GetTimer(timerID, false);
	}

	// 進化開始時間を取得する_処理完了時にマップが動く場合はmapFlagをtrueとする
	public void GetTimer( int timerID , bool mapFlag)
	{
		dbTimerUnitEvolution.GetTimer(timerID, mapFlag);
	}

	// 進化開始時間を取得するのデータベース後処理
	public bool GetTimer_IsFinish()
	{
		if( !dbTimerUnitEvolution.IsGetTimerFinish() ){
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_UnitEvolution : GetTimer_IsFinish");

		return true;
	}

	// 全進化タイマー時間を取得する
	public void GetTimerAll()
	{
		dbTimerUnitEvolution.GetTimerAll();
	}

	// 全進化タイマー時間を取得するのデータベース後処理
	public bool GetTimerAll_IsFinish()
	{
		if( !dbTimerUnitEvolution.IsGetTimerAllFinish() ){
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_UnitEvolution : GetTimerAll_IsFinish");

		return true;
	}

	// IDから進化タイマー情報を取得する
	public void GetData(int timerID, int ctrlID1, int ctrlID2)
	{
		dbTimerUnitEvolution.GetData( timerID, ctrlID1, ctrlID2 );
	}

	// IDから進化タイマー情報を取得するのデータベース後処理
	public bool GetData_IsFinish()
	{
		if( !dbTimerUnitEvolution.IsGetDataFinish() ){
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_UnitEvolution : GetData_IsFinish");

		return true;
	}

	// 対象は完全に進化後の方でOK。
	public int GetEvoUnitID()
	{
		return dbTimerUnitEvolution.GetEvolID();
	}


	// インスタンスを取得する
	// ロビー用まぢっくなんばー
	public static DBAccess_UnitEvolution GetInstance()
	{
		// GameObject.Find matches by name among active objects and returns null when none matches;
		// GetComponent also yields null if the object lacks this component.
		GameObject workObj = GameObject.Find("TimerUnitEvo");
		if(workObj != null) {
			return workObj.GetComponent<DBAccess_UnitEvolution>();
		}

		// 見つからない場合はnullを戻す。
		return null;
	}
}
