/*
 * Sends the map's attack-balloon requests to the server and applies the replies to GameResData and
 * the scene. Requests cover placing a balloon, fetching all balloons, moving one, and looking up
 * an enemy's building type. Each request starts on the shared dbDownload with a pair of success
 * and failure callbacks. Failure callbacks show an error dialog whose retry button re-runs the
 * request. GetAll is a coroutine that can be awaited. The other requests run unawaited, and
 * callers poll the matching Is...Finish method.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// バトル情報(Attack風船)を司るマネージャーのDB処理
/// </summary>
/// <remarks>
/// 表示上、ユーザ行為直結なのでcsだが、
/// GameResDataに対して記録を行っているのでMapAccessDB.csとは分離
/// </remarks>
public class DB_MapBattleInfo : MonoBehaviour
{
	/// <summary>
	/// Every request in this class shares this instance, so the Is...Finish methods report on
	/// whichever request ran last.
	/// </summary>
	DB_Download dbDownload = new DB_Download();
	/// <summary>
	/// These scene references are set from outside. EntryEndSuccess uses attackBalloon and
	/// gameMain, and GetEnemyInfoBuildingType_EndSuccess uses mapPlant.
	/// </summary>
	public AttackBalloon attackBalloon = null;
	public MapPlant mapPlant = null;
	public GameMain gameMain = null;

	//マップ上のポイント位置にバトル風船配置:タイプはランダム:無料バトル専用
	public void Entry(int type, int posX, int posY, int enemyID, int enemyLevel)
	{
		// The server echoes these values back in returnData, and EntryEndSuccess builds the
		// balloon from that reply, not from these arguments.
		Hashtable param = new Hashtable();
		param.Clear();
		param.Add("type", type);
		param.Add("posX", posX);
		param.Add("posY", posY);
		param.Add("enemyID", enemyID);
		param.Add("enemyLevel", enemyLevel);
		string urlStr = defineURL.GANG_ASSET_BATTLEINFO_SET;
		dbDownload.DLStart(urlStr, param, EntryEndSuccess, EntryEndFailure);

		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	//マップ上のポイント位置にストック建物があればHBアイコン表示:タイプはランダム
	public void Entry( int buildingType
		, int posX
		, int posY)
	{
		// This overload shares EntryEndSuccess and EntryEndFailure with the free-battle overload,
		// so both replies are handled the same way.
		Hashtable param = new Hashtable();
		param.Clear();
		param.Add("buildingType", buildingType);
		param.Add("posX", posX);
		param.Add("posY", posY);
		string urlStr = defineURL.GANG_ASSET_BATTLEINFO_SETSTOCK;
		dbDownload.DLStart(urlStr, param, EntryEndSuccess, EntryEndFailure);
		
		StartCoroutine(dbDownload.DLMain());
	}

	//登録処理完了時のコールバック
	public void EntryEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MapBattleInfo : Entry EndSuccess ****");
		// When returnData is missing, no balloon is added, but the attack BGM below still plays.
		if (hashTbl["returnData"] != null) {
			Hashtable returnData = (Hashtable)hashTbl["returnData"];
			int type = int.Parse(returnData["type"].ToString());
			int posX = int.Parse(returnData["posX"].ToString());
			int posY = int.Parse(returnData["posY"].ToString());
			int eID = int.Parse(returnData["enemyID"].ToString());
			int eLv = int.Parse(returnData["enemyLevel"].ToString());
			string informaion;
			// Only Japanese selects Information_JP. Every other language falls back to
			// Information_EN.
			if (Define.language == Define.enumLanguage.Japanese) {
				informaion = returnData["Information_JP"].ToString();
			} else {
				informaion = returnData["Information_EN"].ToString();
			}
			// A return of -1 from AddAttackBalloonData means the data was not stored. In that case
			// no balloon is shown, and the free-battle enemy ID is left as it was.
			int num = GameResData.AddAttackBalloonData(type, posX, posY, eID, eLv, informaion);
			if (num != -1) {
				Vector2 pos = new Vector2((float)posX, (float)posY);
				attackBalloon.AddBalloon(type, pos, eID, eLv, informaion);
				MapDef.freeBtlEnemyID = -1;	// 使用済みフラグ
			}

		}
		// This runs on every successful reply, whether or not a balloon was added.
		gameMain.PlayMapBGM_Attack();
	}

	//登録処理が失敗した際のコールバック
	public void EntryEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MapBattleInfo : Entry EndFailure !!!! errCode = " + errCode);
		 
		//--------デバッグ
		Debug.Log("!*!*!*! ShowErrorDialog : DB_MapBattleInfo EntryRetryStart");
		//RetryDLオーバ警告を出すので、操作ロックのため、現在のゲームモードを確認したうえで切り替え
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, EntryRetryStart, null);
	}

	/// <summary>
	/// RetryInit is used here, while GetAllRetryStart uses Init. Each retry then restarts the
	/// timeout and the download without a new DLStart.
	/// </summary>
	public void EntryRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	/// <summary>
	/// This reports IsFinishSuccess and not IsFinish, so a failed attempt does not count as
	/// finished.
	/// </summary>
	public bool IsEntryFinish()
	{
		return dbDownload.IsFinishSuccess();
	}

	// 全取得
	public IEnumerator GetAll()
	{
		// 送るデータはない
		Hashtable param = new Hashtable();
		param.Clear();
		// The request is sent with a null parameter table, so the Hashtable created above is
		// discarded.
		param = null;
		string urlStr = defineURL.GANG_ASSET_BATTLEINFO_GETALL;
		dbDownload.DLStart(urlStr, param, GetAllEndSuccess, GetAllEndFailure);

		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}

	//全件取得成功時のコールバック
	public void GetAllEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("***** DB_MapBattleInfo : GetAll EndSuccess");
		//AttackBalloonDataを初期化
		if (hashTbl["returnData"] != null) {
			// Slots 0 to 29 are deleted first, so balloons not in the reply do not linger. The
			// reply then fills slots from 0 in list order.
			for( int i=0; i <30; ++i){
				GameResData.DeleteAttackBalloonData(i);
			}
			ArrayList list = (ArrayList)hashTbl["returnData"];
			int count = 0;
			// Each entry is written at index count, so the server's order sets the slot numbers.
			// For example, the third entry lands in slot 2.
			foreach (Hashtable retHash in list) {
				GameResData.attackBalloonData[count].btlType = int.Parse(retHash["type"].ToString());
				GameResData.attackBalloonData[count].posX = int.Parse(retHash["posX"].ToString());
				GameResData.attackBalloonData[count].posY = int.Parse(retHash["posY"].ToString());
				GameResData.attackBalloonData[count].enemyID = int.Parse(retHash["enemyID"].ToString());
				GameResData.attackBalloonData[count].enemyLevel = int.Parse(retHash["enemyLevel"].ToString());
				//インフォ
				if (Define.language == Define.enumLanguage.Japanese) {
					GameResData.attackBalloonData[count].messageStr = retHash["Information_JP"].ToString();
				} else {
					GameResData.attackBalloonData[count].messageStr = retHash["Information_EN"].ToString();
				}
				++count;
			}
			if(gameMain != null){
				gameMain.PlayMapBGM_Attack();
			}
		} else if (MapDef.nowMapBgmID == 8) {
			if(gameMain != null){
				gameMain.PlayMapBGM_Next();
			}
		}
	}

	//全件取得処理失敗失敗時のコールバック
	public void GetAllEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MapBattleInfo : GetAll EndFailure !!!! errCode = " + errCode);
		// Only these five codes open the retry dialog. Any other code is only logged.
		switch (errCode) {
		case 403:	//.NET
		case 404:	//PHP
		case 0:		//Timeout
		case 500:	//Erorr
		case 600:	//WiFi Connection
			Debug.Log("!*!*!*! ShowErrorDialog : DB_MapBattleInfo GetAllRetryStart");
			dbDownload.ShowErrorDialog(errCode, GetAllRetryStart, null);
			break;
		}
	}

	/// <summary>
	/// This retries the request that the last DLStart set up, using Init rather than RetryInit.
	/// </summary>
	public void GetAllRetryStart()
	{
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public bool IsGetAllFinish()
	{
		return dbDownload.IsFinish();
	}

	// 座標移動
	// posXiY	現在位置
	// moveX,moveY	引数は移動後の座標
	public void SetMovePos(int pos_x, int pos_y, int move_x, int move_y)
	{
		// pos_x and pos_y are the balloon's current cell, and move_x and move_y are its
		// destination. The success callback only logs, so GameResData is not changed here.
		Hashtable param = new Hashtable();
		param.Clear();
		param.Add("posX", pos_x);
		param.Add("posY", pos_y);
		param.Add("moveX", move_x);
		param.Add("moveY", move_y);
		string urlStr = defineURL.GANG_ASSET_BATTLEINFO_MOVE;
		dbDownload.DLStart(urlStr, param, SetMovePosEndSuccess, SetMovePosEndFailure);

		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	//データ移動完了時のコールバック
	public void SetMovePosEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_MapBattleInfo : SetMovePos EndSuccess ****");
	}

	//データ移動処理が失敗した際のコールバック
	public void SetMovePosEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_MapBattleInfo : SetMovePos EndFailure !!!! errCode = " + errCode);
		//--------デバッグ
		Debug.Log("!*!*!*! ShowErrorDialog : DB_MapBattleInfo SetMovePosRetryStart");
		//RetryDLオーバ警告を出すので、操作ロックのため、現在のゲームモードを確認したうえで切り替え
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, SetMovePosRetryStart, null);
	}

	public void SetMovePosRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public bool IsSetMovePosFinish()
	{
		return dbDownload.IsFinishSuccess();
	}

	//エネミーID取得
	public void GetEnemyInfoBuildingType(int enemyID)
	{
		Hashtable param = new Hashtable();
		param.Clear();
		param.Add("ID", enemyID);
		// The type field asks the server for plant-data information about this enemy ID.
		param.Add("type", (int)enenyInfoType.type_plantData);
		string urlStr = defineURL.GANG_UNIT_ENEMY_GET;
		dbDownload.DLStart(urlStr, param, GetEnemyInfoBuildingType_EndSuccess, GetEnemyInfoBuildingTypee_EndFailure);
		
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public void GetEnemyInfoBuildingType_EndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** GetEnemyInfoBuildingType : Download EndSuccess ****");

		// Only the first element of returnData is read. An empty list or a missing returnData
		// throws here.
		ArrayList retList = (ArrayList)hashTbl["returnData"];
		Hashtable retData = (Hashtable)retList[0];
		int buildType = int.Parse(retData["BuildingType"].ToString());
		// Only a BuildingType of -1 leads to a random balloon for MapDef.freeBtlEnemyID. Any other
		// value does nothing.
		if (buildType == -1) {
			//ステージ建物ではないので、F9取得
			mapPlant.AddAttackBalloonRandom(MapDef.freeBtlEnemyID);
		} 
	}
	
	/// <summary>
	/// The misspelled name is what GetEnemyInfoBuildingType passes to DLStart, so both must change
	/// together.
	/// </summary>
	public void GetEnemyInfoBuildingTypee_EndFailure(int errCode)
	{
		Debug.Log("!!!! GetEnemyInfoBuildingType : Download EndFailure !!!!! errCode = " + errCode);
		Debug.Log("!*!*!*! ShowErrorDialog : DB_MapBattleInfo GetEnemyInfoBuildingTypeRetryStart");
		//RetryDLオーバ警告を出すので、操作ロックのため、現在のゲームモードを確認したうえで切り替え
		MapCmn.UpDateGameMode_CommuWait();
		dbDownload.ShowErrorDialog(errCode, GetEnemyInfoBuildingTypeRetryStart, null);
	}

	public void GetEnemyInfoBuildingTypeRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public bool IsGetEnemyInfoBuildingTypeFinish()
	{
		return dbDownload.IsFinishSuccess();
	}
}
