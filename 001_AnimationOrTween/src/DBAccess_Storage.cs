/*
 * Sends storage timer requests through dbTimerStorage using the same request-and-poll pattern.
 * Each map request marks the plant balloon, derives the area from the tile position and sends that
 * area's serialized map. It then sets communication-wait mode and stores its _IsFinish method in
 * MapDef.delFuncIsFinish for polling. SetComplete also shows the loading indicator, which its
 * finish method darkens off again. GetTimerAll stores no delegate and leaves polling to the
 * caller.
 */
using UnityEngine;

public class DBAccess_Storage : MonoBehaviour
{
	public DB_TimerStorage dbTimerStorage;
	public MapPlantList mapPlantList;
	public MapPlant mapPlant;
	public MapAccessDB mapAccessDB;

	private CommonLoadingIndicatorController cmnLoadingIndicatorCtrl;

	//メソッド

	private void Start()
	{
		// Null until Start runs; both indicator calls below are guarded for that case.
		cmnLoadingIndicatorCtrl = CommonLoadingIndicatorController.GetInstance();
	}

	//レアリティアップのタイマー情報を全取得する
	public void GetTimerAll()
	{
		dbTimerStorage.GetTimerAll();
	}

	// レアリティアップタイマー情報　全取得のDB後処理
	public bool GetTimerAll_IsFinish()
	{
		if(!dbTimerStorage.IsGetTimerAllFinish())
		{
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_Storage : GetTimerAll_IsFinish");

		return true;
	}

	// タイマーをセットする
	public void SetTimer(int plantListID, int storageListID, int posX, int posY)
	{
		// ボタンが押された状態にする
		mapPlantList.SetBalloonCnd(plantListID, MapPlantList.BALLOON_CND.E_RARITYUP);

		// 現在いる場所からエリア番号を割り出す
		var areaNumX = MapCmn.GetAreaNumX(posX);
		var areaNumY = MapCmn.GetAreaNumY(posY);

		// 現在のマップを文字列に変換する。
		string dataStr = mapAccessDB.areaData2saveData(areaNumX, areaNumY);
		dbTimerStorage.SetTimer(posX, posY, areaNumX , areaNumY , dataStr);
		MapCmn.SetGameMode_CommuWait();
		// Overwrites any delegate already stored, so only this request's completion is checked
		// from here on.
		MapDef.delFuncIsFinish = this.SetTimer_IsFinish;
	}

	// 　レアリティアップタイマーセットのDB後処理
	public bool SetTimer_IsFinish()
	{
		if(!dbTimerStorage.IsSetTimerFinish())
		{
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_Storage : SetTimer_IsFinish");

		return true;
	}

	// レアリティアップの残り時間を取得する
	public void GetTimer(int listID, int posX, int posY)
	{
		// ボタンが押された状態にする
		mapPlantList.SetBalloonCnd(listID, MapPlantList.BALLOON_CND.E_SPEEDUP);

		// 現在いる場所からエリア番号を割り出す
		var areaNumX = MapCmn.GetAreaNumX(posX);
		var areaNumY = MapCmn.GetAreaNumY(posY);

		// 現在のマップを文字列に変換する。
		string dataStr = mapAccessDB.areaData2saveData(areaNumX, areaNumY);

		dbTimerStorage.GetTimer(posX, posY, areaNumX, areaNumY, dataStr);
		MapCmn.SetGameMode_CommuWait();
		MapDef.delFuncIsFinish = this.GetTimer_IsFinish;
	}

	// レアリティアップの残り時間を取得のDB後処理
	public bool GetTimer_IsFinish()
	{
		if(!dbTimerStorage.IsGetTimerFinish())
		{
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_Storage : GetTimer_IsFinish");

		return true;
	}

	// スピードアップ完了してレア度アップを行う
	// 自身がデータベースに依頼を行ってDelFuncに納める
	public void SetComplete(int posX, int posY, int needWineNum)
	{
		// ロード画面を表示する
		if (cmnLoadingIndicatorCtrl != null) {
			cmnLoadingIndicatorCtrl.Draw(true);
		}

		// needWineNum is passed through unchanged, with no check made on it here.
		dbTimerStorage.SetComplete( posX, posY, needWineNum );

		MapCmn.SetGameMode_CommuWait();
		MapDef.delFuncIsFinish = this.SetComplete_IsFinish;
	}

	// スピードアップ完了してレア度アップを行うのDB後処理
	public bool SetComplete_IsFinish()
	{
		// Returns false on every poll until dbTimerStorage reports done, and the loading indicator
		// stays up in the meantime.
		if (!dbTimerStorage.IsSetCompleteFinish())
		{
			return false;
		}

		// ロード画面を非表示にする
		if (cmnLoadingIndicatorCtrl != null) {
			cmnLoadingIndicatorCtrl.SetDark(false);
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_Storage : SetComplete_IsFinish");

		return true;
	}
}
