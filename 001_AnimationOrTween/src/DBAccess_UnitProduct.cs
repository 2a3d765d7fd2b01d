/*
 * Fronts dbTimerUnitProduct for setting, reading and completing production timers, each with an
 * _IsFinish poll. The two-argument GetTimer always switches the map to communication-wait and
 * stores its poll in MapDef.delFuncIsFinish, whatever mapFlag is. SetComplete does so only when
 * map_flag is true.
 */
using UnityEngine;


public class DBAccess_UnitProduct : MonoBehaviour
{
	// 各々のオブジェクト
	public DB_TimerUnitProduct dbTimerUnitProduct;


	// メソッド ---------------------------------------------

	// Start
	private void Start()
	{
	}


	// Update
	private void Update()
	{
	}


	// 生産タイマーをセットする
    public void SetTimer(int timerID, int unitID)
    {
        // No delegate is stored; the caller polls SetTimer_IsFinish.
        dbTimerUnitProduct.SetTimer(timerID, unitID);
	}

	// 生産タイマーをセットするのデータベース後処理
 	public bool SetTimer_IsFinish()
	{
		if( !dbTimerUnitProduct.IsSetTimerFinish() ){
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_UnitProduct : IsSetTimerFinish");

		return true;
	}

	// 生産が完了
	// 自身がデータベースに依頼を行ってDelFuncに納める
	public void SetComplete(int timerID , bool map_flag)
	{
		// MapDef.needWineNum is read at call time, so it must already hold the required amount.
		dbTimerUnitProduct.SetComplete(timerID, MapDef.needWineNum , map_flag);

		// 現在プレイヤーsendしているので,Mapゲームの場合は以下を実行する
		if (map_flag) {
			MapCmn.SetGameMode_CommuWait();
			MapDef.delFuncIsFinish = this.SetComplete_IsFinish;
		}
	}

	// 生産が完了のDB後処理
	public bool SetComplete_IsFinish()
	{
		if( !dbTimerUnitProduct.IsSetCompleteFinish() ){
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_UnitProduct : SetComplete_IsFinish");

		return true;
	}

	// 生産開始時間を取得する
	public void GetTimer( int timerID )
	{
		dbTimerUnitProduct.GetTimer( timerID, false );
	}

	// 生産開始時間を取得する_処理完了時にマップが動く場合はmapFlagをtrueとする
	public void GetTimer(int timerID , bool mapFlag)
	{
		// mapFlag only goes to dbTimerUnitProduct; the wait mode and delegate below are set in
		// both cases.
		dbTimerUnitProduct.GetTimer( timerID , mapFlag );
		MapCmn.SetGameMode_CommuWait();
		MapDef.delFuncIsFinish = this.GetTimer_IsFinish;
	}

	// 生産開始時間を取得するのデータベース後処理
	public bool GetTimer_IsFinish()
	{
		if( !dbTimerUnitProduct.IsGetTimerFinish() ){
			return false;
		}
		return true;
	}


	// インスタンスを取得する
	// ロビー用まぢっくなんばー
	public static DBAccess_UnitProduct GetInstance()
	{
		// Returns null when no active object named TimerUnitProduct exists.
		GameObject workObj = GameObject.Find("TimerUnitProduct");
		if(workObj != null) {
			return workObj.GetComponent<DBAccess_UnitProduct>();
		}

		// 見つからない場合はnullを戻す。
		return null;
	}


}
