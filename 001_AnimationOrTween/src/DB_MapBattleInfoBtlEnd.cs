/*
 * Sends two battle-end map requests, one removing the battle entry at a map position and one
 * ending a surprise attack, and applies their results locally. Both run on one downloader, so
 * IsDestroyFinish and IsEndSurpriseAttackFinish return the same flag and the two calls must not
 * overlap. Each request saves its position, and its success handler reads that saved position.
 */
using System.Collections;
using UnityEngine;

public class DB_MapBattleInfoBtlEnd : MonoBehaviour {

  //=================================================
  // ・プライベート変数宣言
  //-------------------------------------------------
  private int mapPosX;
  /// <summary>
  /// mapPosX and mapPosY are saved by each request because the success handler receives only the
  /// server response and must know which map cell the request was about.
  /// </summary>
  private int mapPosY;
  private BattleDef.eBattleType btlType;
  private DB_Download dbDownload = new DB_Download();

  public IEnumerator Destroy(BattleDef.eBattleType btl_type, int pos_x, int pos_y){
    Hashtable postTable = new Hashtable();
    postTable.Clear();
    postTable.Add("posX",   pos_x);
    postTable.Add("posY",   pos_y);
    string urlStr = defineURL.GANG_ASSET_BATTLEINFO_DESTROY;
    
    mapPosX = pos_x;
    mapPosY = pos_y;
    btlType = btl_type;
    dbDownload.DLStart(urlStr, postTable, DestroyEndSuccess, DestroyEndFailure);
    StartCoroutine(dbDownload.CountTimeout());
    yield return StartCoroutine(dbDownload.DLMain());
  }
	
  public void DestroyEndSuccess(Hashtable hashTbl) {
    Debug.Log("***** DB_MapBattleInfoBtlEnd : Destroy EndSuccess");
    
    // Looks up the local attack balloon at the saved position. The check skips -1, so when no
    // entry is found nothing is deleted.
    int getListNum = GameResData.GetAttackBalloonDataListID(mapPosX, mapPosY);
    if( getListNum != -1 ) {
      GameResData.DeleteAttackBalloonData(getListNum);
    }
  }
	
  public void DestroyEndFailure(int errCode) {
    Debug.Log("!!!! DB_MapBattleInfoBtlEnd : Destroy EndFailure !!!! errCode = " + errCode);	
    // default shares the dialog branch, so every error code offers a retry.
    switch(errCode){
    default:
    case 403:
    case 404:
    case 0:
    case 500:
    case 600:
      Debug.Log("!*!*!*! ShowErrorDialog : DB_MapBattleInfoBtlEnd DownloadRetryStart");
      dbDownload.ShowErrorDialog(errCode, DownloadRetryStart);
      break;
    }
  }
  
  // ?--------------------------------------------------------------
  // ? ▽ 送信（Upload）処理が完了しているかを確認
  // ?--------------------------------------------------------------
  public bool IsDestroyFinish() {
    return dbDownload.IsFinish();
  }

  public IEnumerator EndSurpriseAttack(int pos_x, int pos_y){
    Hashtable postTable = new Hashtable();
    postTable.Clear();
    postTable.Add("posX",   pos_x);
    postTable.Add("posY",   pos_y);
    string urlStr = defineURL.GANG_WAREHOUSE_ENDSURPRISEATTACK;
    
    mapPosX = pos_x;
    mapPosY = pos_y;
    dbDownload.DLStart(urlStr, postTable, EndSurpriseAttackEndSuccess, EndSurpriseAttackEndFailure);    
    yield return StartCoroutine(dbDownload.DLMain());
  }
	
  public void EndSurpriseAttackEndSuccess(Hashtable hashTbl) {
    Debug.Log("**** DB_TimerStorage : EndSurpriseAttackEndSuccess EndSuccess ****");
    
    //==================================================================
    // ・戻り値確認
    //==================================================================
    if(hashTbl["returnData"] != null){
      //==================================================================
      // ・returnData内のHashTableを分解
      //==================================================================
      Hashtable returnData = (Hashtable)hashTbl["returnData"];
      
      // Both limits are parsed before either is stored, so a missing key throws and leaves the
      // cached limits unchanged.
      int resLimit_now  = int.Parse(returnData["resLimit_now"].ToString());
      int resLimit_max  = int.Parse(returnData["resLimit_max"].ToString());

      GameResData.resLimit_now  = resLimit_now;
      GameResData.resLimit_max  = resLimit_max;
    }
    
    if(hashTbl["userData"] != null){
    }
    
    if(hashTbl["battleInfo"] != null){
    }
  }
  
  public void EndSurpriseAttackEndFailure(int errCode) {
    Debug.LogWarning("!!!! DB_MapBattleInfoBtlEnd : Upload EndFailure !!!!! errCode = " + errCode);	
    switch(errCode){
    default:
    case 403:
    case 404:
    case 0:
    case 500:
    case 600:
      Debug.Log("!*!*!*! ShowErrorDialog : DB_MapBattleInfoBtlEnd DownloadRetryStart");
      dbDownload.ShowErrorDialog(errCode, DownloadRetryStart);
      break;
    }
  }
  
  /// <summary>
  /// Serves the failure handlers of both requests and makes no new DLStart call, so it retries
  /// through whatever state the single downloader holds.
  /// </summary>
  public void DownloadRetryStart() {
    dbDownload.Init();
    StartCoroutine(dbDownload.CountTimeout());
    StartCoroutine(dbDownload.DLMain());
  }
  
  // ?--------------------------------------------------------------
  // ? ▽ 送信（Upload）処理が完了しているかを確認
  // ?--------------------------------------------------------------
  public bool IsEndSurpriseAttackFinish() {
    return dbDownload.IsFinish();
  }
}
