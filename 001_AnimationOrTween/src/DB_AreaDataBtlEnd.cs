/*
 * Posts the whole area grid and expandID when a battle ends, then applies the resource totals the
 * server returns. Upload builds the grid string and starts the downloader with the success and
 * failure handlers. IsUploadFinish reports that downloader's state for the caller's polling.
 */
using UnityEngine;
using System;
using System.Collections;

public class DB_AreaDataBtlEnd : MonoBehaviour {
  private DB_Download dbDownload = new DB_Download();

  // *---------------------------------------------------------------
  // * EndBattle向けデータ送信処理
  // *---------------------------------------------------------------
  public IEnumerator Upload() {
    string areaDataStr = GetAreaDataStr();
    
    Hashtable postTable = new Hashtable();
    postTable.Clear();
    postTable.Add("condData", areaDataStr);
    postTable.Add("expandID", GameResData.expandID);
    string urlStr = defineURL.GANG_AREADATA_SET;
    dbDownload.DLStart(urlStr, postTable, UploadEndSuccess, UploadEndFailure);
    StartCoroutine(dbDownload.CountTimeout());
    yield return StartCoroutine(dbDownload.DLMain());
  }
  
  /// <summary>
  /// Writes the 12x12 grid row by row, with y outer and x inner, as hex, one character per cell for
  /// values 0 to 15. For example, cell (1,0) holding 10 is the second character 'A', and cell (0,1)
  /// is the 13th character. A value of 16 or more would produce two characters and shift every
  /// later cell.
  /// </summary>
  public string GetAreaDataStr() {
    string data = String.Empty;
    for( int y = 0; y < 12; y++ ) {
      for( int x = 0; x < 12; x++ ) {
	data += GameResData.areaData[x,y].ToString("X");
      }
    }
    return data;
  }	
  
  public void UploadEndSuccess(Hashtable hashTbl) {
    Debug.Log("**** DB_AreaDataBtlEnd : Upload EndSuccess ****");
    
    //==================================================================
    // ・戻り値確認
    //==================================================================
    if(hashTbl["returnData"] != null){
      //==================================================================
      // ・returnData内のHashTableを分解
      //==================================================================
      Hashtable returnData = (Hashtable)hashTbl["returnData"];
      
      // All five values are parsed before any GameResData field is written, so a missing key or
      // non-numeric text throws and leaves every field unchanged. goldBar goes through
      // SetBillingItem rather than a plain field.
      int coin_num  = int.Parse(returnData["coin"].ToString());
      int res_tg    = int.Parse(returnData["resTG"].ToString());
      int res_sw    = int.Parse(returnData["resSW"].ToString());
      int res_ps    = int.Parse(returnData["resPS"].ToString());
      int gold_bar  = int.Parse(returnData["goldBar"].ToString());
      
      GameResData.coin   = coin_num;
      GameResData.resTG  = res_tg;
      GameResData.resSW  = res_sw;
      GameResData.resPS  = res_ps;
      
      GameResData.SetBillingItem(gold_bar);
    }
  }
	
  public void UploadEndFailure(int errCode) {
    Debug.LogWarning("!!!! DB_AreaDataBtlEnd : Upload EndFailure !!!!! errCode = " + errCode);	
    // default shares the first branch, so every code except 201 shows the retry dialog. Code 201
    // is handled as a success using the downloader's stored response and is then flagged with
    // isPermissionErr.
    switch(errCode){
    default:
    case 403:
    case 404:
    case 0:
    case 500:
    case 600:
      Debug.Log("!*!*!*! ShowErrorDialog : DB_AreaDataBtlEnd DownloadRetryStart");
      dbDownload.ShowErrorDialog(errCode, DownloadRetryStart);
      break;
    case 201:
      UploadEndSuccess(dbDownload.retHashTbl);
      dbDownload.isPermissionErr = true;
      break;
    }
  }
  
  /// <summary>
  /// Retries through the same downloader with no new DLStart call.
  /// </summary>
  public void DownloadRetryStart() {
    dbDownload.Init();
    StartCoroutine(dbDownload.CountTimeout());
    StartCoroutine(dbDownload.DLMain());
  }

  // ?--------------------------------------------------------------
  // ? ▽ 送信（Upload）処理が完了しているかを確認
  // ?--------------------------------------------------------------
  public bool IsUploadFinish() {
    return dbDownload.IsFinish();
  }
}
