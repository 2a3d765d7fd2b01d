/*
 * Wraps an avatar data upload and a resource download that runs during loading. Upload hands off
 * to the inspector-assigned DB_AvatarData, and Upload_IsFinish polls it. DownloadInLoading is a
 * static coroutine: it creates its own downloader object, waits for it to finish, then signals
 * Seq_Load_Main.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DBAccess_Avatar : MonoBehaviour {
  //=================================================
  // ・プライベートDBダウンローダー
  //-------------------------------------------------
  public	DB_AvatarData	dbAvatarData;

  //=================================================
  // ・処理関数
  //-------------------------------------------------
  public void Upload(){
    dbAvatarData.Upload();
  }

  public bool Upload_IsFinish(){
    if( !dbAvatarData.IsUploadFinish() ) { return false; }
    Debug.Log("**** DBAccess_Avatar : Upload_IsFinish");
    return true;
  }

  /// <summary>
  /// Finds the component by the exact scene object name. GameObject.Find sees only active objects,
  /// so this returns null when the object is missing or inactive.
  /// </summary>
  public static DBAccess_Avatar GetInstance() {
    GameObject go = GameObject.Find("DBAccess_Avatar");
    if (go != null) {
      return go.GetComponent<DBAccess_Avatar>();
    }
    return null;
  }

  public static IEnumerator DownloadInLoading ()
  {
    Debug.Log (" ==== DBAccess_Avatar.DownloadInLoading Start! ==== ");

    GameObject go = new GameObject ("DBAccessAvatarDownloader");
    DB_ResourceData dbResourceData = go.AddComponent<DB_ResourceData> ();
    yield return dbResourceData.StartCoroutine (dbResourceData.UpdateResource ());
    while (!dbResourceData.IsDownloadFinish ()) {
      yield return 0;
    }

    Debug.Log (" ==== DownloadInLoading Finish! ==== ");

    Seq_Load_Main.SetFinishInDownloadInLoading ();
  }
}
