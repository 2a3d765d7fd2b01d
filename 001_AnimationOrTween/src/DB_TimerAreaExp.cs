/*
 * Fetches the next area-expansion details from the server and stores them in static MapDef fields.
 * GetTimerAll sends no parameters, runs CountTimeout alongside, and waits on DLMain. The success
 * callback fills the nextArea_ values and the balloon text. A retryable failure shows a dialog
 * whose retry restarts both coroutines on the same dbDownload, and IsGetTimerAllFinish reports its
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//エリア拡張
public class DB_TimerAreaExp : MonoBehaviour {
	public MapPlant mapPlant;
	
	private DB_Download dbDownload = new DB_Download();

	//クラスコンストラクタ
	public DB_TimerAreaExp(){
	}

	//全施設タイマー取得
	public IEnumerator GetTimerAll() {
		Hashtable hashTable = new Hashtable();	//リクエスト用連想配列
		hashTable.Clear();
		hashTable = null;
		string url_str = defineURL.GANG_AREAEXT_GETALL;	//エリア拡張情報JSONのURL

		dbDownload.DLStart(url_str, hashTable, GetTimerAllEndSuccess, GetTimerAllEndFailure);	
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		yield return StartCoroutine(dbDownload.DLMain ());
	}
	
	// 成功呼出関数
	public void GetTimerAllEndSuccess(Hashtable hashTbl){
		Debug.Log("***** DB_TimerAreaExp : GetTimerAll EndSuccess");
		
		// When nextInfo is absent, the earlier nextArea_ values are left unchanged and only the
		// balloon text below is updated.
		if(hashTbl["nextInfo"] != null){
			Hashtable getData = (Hashtable)hashTbl["nextInfo"];

			MapDef.nextArea_UnlockedLevel	= int.Parse(getData["UnlockedLevel"].ToString());
			MapDef.nextArea_BuyingCost1	  	= int.Parse(getData["BuyingCosts_1"].ToString());
			MapDef.nextArea_BuyingCost2	  	= int.Parse(getData["BuyingCosts_2"].ToString());
			MapDef.nextArea_BuyingCost3	  	= int.Parse(getData["BuyingCosts_3"].ToString());
			// The expand time is always set to 0 and is not read from the response.
			MapDef.nextArea_ExpandTime		= 0;
			MapDef.nextArea_EnemyID	  		= int.Parse(getData["EnemyID"].ToString());

			Debug.Log("UnlockedLevel = " + MapDef.nextArea_UnlockedLevel + " BuyingCost1 = " + MapDef.nextArea_BuyingCost1 + " BuyingCost2 = " + MapDef.nextArea_BuyingCost2 + " BuyingCost3 = " + MapDef.nextArea_BuyingCost3 + " EnemyID  = " + MapDef.nextArea_EnemyID);
		}

		// Language 0 selects the JP text and any other value the EN text. A missing key gives an
		// empty string instead of throwing.
		if(Define.language == 0){ //日本語
			MapDef.nextArea_BalloonText = (hashTbl["nextBattleInfoJP"] != null) ? hashTbl["nextBattleInfoJP"].ToString() : string.Empty;
		}else{ 
			MapDef.nextArea_BalloonText = (hashTbl["nextBattleInfoEN"] != null) ? hashTbl["nextBattleInfoEN"].ToString() : string.Empty;
		}
	}
	
	//失敗呼出関数
	public void GetTimerAllEndFailure(int errCode){
		Debug.Log("!!!! DB_TimerAreaExp : GetTimerAll EndFailure !!!! errCode = " + errCode);
		// Codes other than these five are only logged, and no retry is offered.
		switch(errCode)	{
		case 403:
		case 404:
		case  0:
		case 500:
		case 600: //通信失敗&タイムアウト(リトライ可能)
			dbDownload.ShowErrorDialog(errCode, GetTimerAllRetryStart, null);	//リトライ選択肢表示
			break;			
		}
	}
	
	//リトライ
	public void GetTimerAllRetryStart(){
		// The restart is not awaited, so callers poll IsGetTimerAllFinish.
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());	//タイムアウトカウント
		StartCoroutine(dbDownload.DLMain());
	}
	
	public bool IsGetTimerAllFinish() {
		return dbDownload.IsFinish();
	}
}
