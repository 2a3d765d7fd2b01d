/*
 * Forwards stock plant timer requests from the map to dbStockPlant, and pairs each request with a
 * polling method that reports when the database side is done. The map-driven requests first mark
 * the plant's balloon as pressed. They then work out the area from the tile position and send that
 * area's serialized map with the request. Finally they switch the map to its communication-wait
 * mode and store the matching _IsFinish method in MapDef.delFuncIsFinish. That field holds one
 * delegate at a time, so a new request replaces the previous request's check.
 */
using UnityEngine;

public class DBAccess_StockPlant : MonoBehaviour
{
	// 各々のオブジェクト
	public DB_TimerStockPlant dbStockPlant;
	public MapPlantList mapPlantList;
	public MapPlant mapPlant;
	public MapAccessDB mapAccessDB;


	// --- local ----------------------------------------------


	private CommonLoadingIndicatorController cmnLoadingIndicatorCtrl;


	// メソッド ---------------------------------------------

	private void Start()
	{
		// Cached once here; if SetComplete runs before Start, the field is still null and the
		// loading indicator is simply skipped.
		cmnLoadingIndicatorCtrl = CommonLoadingIndicatorController.GetInstance();
	}

	// レアリティアップのタイマー情報を全取得する
    public void GetTimerAll()
    {
        // Registers no finish delegate, so the caller has to poll GetTimerAll_IsFinish itself.
        dbStockPlant.GetTimerAll();
	}

	// レアリティアップタイマー情報　全取得のDB後処理
 	public bool GetTimerAll_IsFinish()
	{
		if( !dbStockPlant.IsGetTimerAllFinish() ){
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_StockPlant : GetTimerAll_IsFinish");

		return true;
	}

	// レアリティアップタイマーをセットする
	public void SetUpgradeTimer(int listID, int stkPlantListID, int pos_x, int pos_y)
	{
		// ボタンが押された状態にする
		mapPlantList.SetBalloonCnd(listID, MapPlantList.BALLOON_CND.E_RARITYUP);

		// 現在いる場所からエリア番号を割り出す
		var areaNumX = MapCmn.GetAreaNumX( pos_x );
		// X and Y are converted separately, so the area is the pair (areaNumX, areaNumY) for the
		// tile at (pos_x, pos_y).
		var areaNumY = MapCmn.GetAreaNumY( pos_y );

		// 現在のマップを文字列に変換する。
		string dataStr = mapAccessDB.areaData2saveData( areaNumX, areaNumY );
		dbStockPlant.SetUpgradeTimer( pos_x, pos_y,
		                              areaNumX , areaNumY , dataStr );

		MapCmn.SetGameMode_CommuWait();
		// The wait mode is set before the delegate is stored; whatever reads
		// MapDef.delFuncIsFinish has to keep calling SetUpgradeTimer_IsFinish until it returns
		// true.
		MapDef.delFuncIsFinish = this.SetUpgradeTimer_IsFinish;
	}

	// 　レアリティアップタイマーセットのDB後処理
	public bool SetUpgradeTimer_IsFinish()
	{
		if( !dbStockPlant.IsSetUpgradeTimerFinish() ){
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_StockPlant : SetUpgradeTimer_IsFinish");

		return true;
	}

	// レアリティアップの残り時間を取得する
	public void GetTimer(int listID, int posX, int posY)
	{
		// ボタンが押された状態にする
		mapPlantList.SetBalloonCnd(listID, MapPlantList.BALLOON_CND.E_SPEEDUP);

		// 現在いる場所からエリア番号を割り出す
		var areaNumX = MapCmn.GetAreaNumX( posX );
		var areaNumY = MapCmn.GetAreaNumY( posY );

		// 現在のマップを文字列に変換する。
		string dataStr = mapAccessDB.areaData2saveData( areaNumX, areaNumY );

		dbStockPlant.GetTimer( posX, posY, areaNumX, areaNumY, dataStr );
		MapCmn.SetGameMode_CommuWait();
		MapDef.delFuncIsFinish = this.GetTimer_IsFinish;
	}

	// レアリティアップの残り時間を取得のDB後処理
	public bool GetTimer_IsFinish()
	{
		if( !dbStockPlant.IsGetTimerFinish() ){
			return false;
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_StockPlant : GetTimer_IsFinish");

		return true;
	}

	// スピードアップ完了してレア度アップを行う
	// 自身がデータベースに依頼を行ってDelFuncに納める
	public void SetComplete( int posX, int posY, int needBillingItemNum )
	{
		// ロード画面を表示する
		if (cmnLoadingIndicatorCtrl != null) {
			// The indicator shown here is only turned off, by SetDark(false), in
			// SetComplete_IsFinish, so it stays up for the whole request.
			cmnLoadingIndicatorCtrl.Draw(true);
		}

		dbStockPlant.SetComplete( posX, posY, needBillingItemNum );

		MapCmn.SetGameMode_CommuWait();
		MapDef.delFuncIsFinish = this.SetComplete_IsFinish;
	}

	// スピードアップ完了してレア度アップを行うのDB後処理
	public bool SetComplete_IsFinish()
	{
		if( !dbStockPlant.IsSetCompleteFinish() ){
			return false;
		}

		// ロード画面を非表示にする
		if (cmnLoadingIndicatorCtrl != null) {
			cmnLoadingIndicatorCtrl.SetDark(false);
		}

		// DB終了した後に呼ぶ
		Debug.Log("**** DBAccess_StockPlant : SetComplete_IsFinish");

		return true;
	}

}
