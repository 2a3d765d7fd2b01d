/*
 * Saves tutorial progress on the server and moves the tutorial forward only after the server
 * accepts it. SetTutorialID keeps the requested ID so the success handler can write it to
 * GameResData.tutorialID, pass it to Tutorial.SetNextTutorial and set the mode to MODE_NONE. For
 * the listed error codes, a failure shows a retry dialog that reruns the same request.
 */
using UnityEngine;
using System.Collections;

public class DB_Tutorial : MonoBehaviour
{
	public Tutorial			tutorial;

	DB_Download				dbDownload = new DB_Download();

	int						tutorial_id;

	/*-------------------------------------------------------------------------------------------------*/
	// tutorialID SET
	public void SetTutorialID(int tutorialID)
	{
		// POST送信の値を作る
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("tutorialID" , tutorialID);

		// アクセス関数呼び出し
		string url_str = defineURL.GANG_USERRESOURCE_SET;
		// Saved before the request so the success handler can apply the same ID; a failure leaves
		// GameResData.tutorialID unchanged.
		tutorial_id = tutorialID;
		dbDownload.DLStart(url_str , hashTable , SetTutorialIDEndSuccess , SetTutorialIDEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	// 成功
	public void SetTutorialIDEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_ResourceData : SetTutorialID EndSuccess ****");
 
		// tutorialIDのみ直接代入
		GameResData.tutorialID = tutorial_id;

		tutorial.SetNextTutorial(tutorial_id);

		// The mode is set after SetNextTutorial, and both run only on success.
		tutorial.SetTutorialMode(TutorialMode.MODE_NONE);
	}
	
	// 失敗
	public void SetTutorialIDEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_ResourceData : SetTutorialID EndFailure !!!! errCode = "+errCode);

		// Only these codes offer a retry; any other failure is only logged.
		switch(errCode)
		{
		case 403:
		case 404:
		case 0:		// タイムアウト
		case 500:
		case 600:
			Debug.Log("!*!*!*! ShowErrorDialog : DB_Tutorial SetTutorialIDRetryStart");
			dbDownload.ShowErrorDialog(errCode , SetTutorialIDRetryStart);
			break;
		}
	}
	
	// tutorialID SETリトライ
	public void SetTutorialIDRetryStart()
	{
		dbDownload.Init();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	// tutorialID SET完了チェック
	public bool IsSetTutorialIDFinish()
	{
		return dbDownload.IsFinish();
	}
	/*-------------------------------------------------------------------------------------------------*/
}
