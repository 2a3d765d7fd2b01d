/*
 * Uploads the placement data of one area cell after a won area battle. UploadArea posts the cell
 * coordinates and the caller-built data string through one downloader. Success only logs, failures
 * offer a retry dialog, and IsUploadAreaFinish reports the downloader's state for the caller's
 * polling.
 */
using System.Collections;
using UnityEngine;

public class DB_PlantListBtlEnd : MonoBehaviour {
  private DB_Download dbDownload = new DB_Download();

  private void Start() {
  }

  // ????????????????????????????????????????????????????????????????
  // ? ○ 更新開始時のスタート関数
  // ?--------------------------------------------------------------
  // ?-- Description 
  // ? 　砦の配置位置を変更させる処理
  // ?--------------------------------------------------------------
  // ?-- Memo 
  // ? 　特に記載事項なし
  // ?--------------------------------------------------------------
  // ?-- Argument 
  // ? 　areaXnum：エリアのX位置
  // ? 　areaYnum：エリアのY位置
  // ? 　areaDataStr：エリアID情報 
  // ?--------------------------------------------------------------
  // ?-- Return 
  // ? なし
  // ?--------------------------------------------------------------
  public IEnumerator UploadArea(int areaXnum, int areaYnum, string areaDataStr) {
    Hashtable postTable = new Hashtable();
    postTable.Clear();
    postTable.Add("areaX",    areaXnum);
    postTable.Add("areaY",    areaYnum);
    postTable.Add("areaData", areaDataStr);
    string urlStr = defineURL.GANG_ASSET_PLACEMENTDAT_UP;
    
    // The timeout counter runs beside DLMain, but only DLMain is awaited. This coroutine therefore
    // ends with the first transfer, even if a retry follows later.
    dbDownload.DLStart(urlStr, postTable, UploadAreaEndSuccess, UploadAreaEndFailure);
    StartCoroutine(dbDownload.CountTimeout());
    yield return StartCoroutine(dbDownload.DLMain());
  }
	
  public void UploadAreaEndSuccess(Hashtable hashTbl) {
    Debug.Log("**** DB_PlantListBtlEnd : UploadArea EndSuccess ****");
  }
	
  public void UploadAreaEndFailure(int errCode) {
    Debug.LogWarning("!!!! DB_PlantListBtlEnd : Upload EndFailure !!!!! errCode = " + errCode);	
    // default joins the listed codes, so any error code shows the dialog, with DownloadRetryStart
    // as the retry action.
    switch(errCode){
    default:
    case 403:
    case 404:
    case 0:
    case 500:
    case 600:
      Debug.Log("!*!*!*! ShowErrorDialog : DB_PlantListBtlEnd DownloadRetryStart");
      dbDownload.ShowErrorDialog(errCode, DownloadRetryStart);
      break;
    }
  }
  
  public void DownloadRetryStart() {
    dbDownload.Init();
    StartCoroutine(dbDownload.CountTimeout());
    StartCoroutine(dbDownload.DLMain());
  }

  // ?--------------------------------------------------------------
  // ? ▽ 送信（Upload）処理が完了しているかを確認
  // ?--------------------------------------------------------------
  public bool IsUploadAreaFinish() {
    return dbDownload.IsFinish();
  }
}
