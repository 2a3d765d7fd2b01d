/*
 * Charges battle points on the server and copies the returned BP state into GameResData. UseBP
 * posts the amount through one downloader, and callers poll IsUseBPFinish afterwards.
 */
using System.Collections;
using UnityEngine;

public class DB_TimerBPBtlEnd : MonoBehaviour {
  //=================================================
  // ・データベースダウンロードクラス
  //-------------------------------------------------
  private DB_Download dbDownload = new DB_Download();
  
  //?---------------------------------------------------------------
  //? ○ BP消費関数
  //? 指定数値分BPを消費する
  //?---------------------------------------------------------------
  public IEnumerator UseBP(int usePoint) {
    Hashtable postTable = new Hashtable();
    postTable.Clear();
    postTable.Add("usePoint", usePoint);
    
    string urlStr = defineURL.GANG_BP_USE;
    dbDownload.DLStart(urlStr, postTable, UseBPEndSuccess, UseBPEndFailure);
    StartCoroutine(dbDownload.CountTimeout());
    yield return StartCoroutine(dbDownload.DLMain());
  }

  public void UseBPEndSuccess(Hashtable hashTbl) {
    Debug.Log("**** DB_TimerBP : UseBP EndSuccess ****");
    // A returnCode of 0 leaves the cached BP untouched. Any other code reads the first entry of
    // the returned list and updates the current, maximum and remaining-time values. For example,
    // remainingTime 90 is stored as bp_restTime 90000.
    int returnCode = int.Parse(hashTbl["returnCode"].ToString());
    if( returnCode == 0 ) {
    } else {
    ArrayList arrayData = (ArrayList)hashTbl["retrunData"];
    Hashtable returnData = (Hashtable)arrayData[0];
    if(returnData != null){
      GameResData.bp = int.Parse(returnData["BP"].ToString());
      GameResData.bp_max = int.Parse(returnData["maxBP"].ToString());
      int bp_rest = int.Parse(returnData["remainingTime"].ToString());
      GameResData.bp_restTime = bp_rest * 1000;
    }
    }
  }
  
  public void UseBPEndFailure(int errCode) {
    Debug.Log("!!!! DB_TimerBPBtlEnd : UseBP EndFailure !!!! errCode = " + errCode);	
    // Every code reaches the retry dialog, because default shares the branch.
    switch(errCode){
    default:
    case 403:
    case 404:
    case 0:
    case 500:
    case 600:
      Debug.Log("!*!*!*! ShowErrorDialog : DB_TimerBPBtlEnd UploadEndFailure");
      dbDownload.ShowErrorDialog(errCode, DownloadRetryStart);
      break;
    }
  }
  
  /// <summary>
  /// Restarts on the same downloader with no new DLStart call.
  /// </summary>
  public void DownloadRetryStart() {
    dbDownload.Init();
    StartCoroutine(dbDownload.CountTimeout());
    StartCoroutine(dbDownload.DLMain());
  }

  // ?--------------------------------------------------------------
  // ? ▽ 送信（Upload）処理が完了しているかを確認
  // ?--------------------------------------------------------------
  public bool IsUseBPFinish() {
    return dbDownload.IsFinish();
  }
}
