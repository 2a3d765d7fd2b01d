/*
 * Fetches present data from the server and keeps it in memory for the present screen: reward
 * definitions, unopened presents, received history, and the receive-one and receive-all requests.
 * Each public coroutine builds a request Hashtable and passes the URL, a success callback and a
 * failure callback to the shared mDBDownload. It then runs the timeout counter alongside and
 * yields on the download. Success callbacks parse the reply into the lists or into retCode,
 * notReceive and GameResData. Failure callbacks set retCode, flag a permission error or show a
 * retry dialog. Callers run requests one after another and poll IsFinish between them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DB_Present : MonoBehaviour
{
    /// <summary>
    /// Shared by every request and by RetryStart, which reuses whatever the last DLStart set up.
    /// </summary>
    private DB_Download mDBDownload = new DB_Download();

    /// <summary>
    /// プレゼント定義クラス
    /// </summary>
    public class PresentDefine : DataBaseTool
    {
        public PresentDefine(Hashtable data)
        {
            ID = O2I(data["ID"]);
            DisplayName_JP = O2S(data["DisplayName_JP"]);
            DisplayName_EN = O2S(data["DisplayName_EN"]);
            spriteFileName = O2S(data["spriteFileName"]);
        }

        public int ID { get; private set; }
        private string DisplayName_JP;
        private string DisplayName_EN;

        public string DisplayName
        {
            get
            {
                // Define.language 0 picks the Japanese name; any other value picks the English
                // one.
                return (Define.language == 0 ? DisplayName_JP : DisplayName_EN);
            }
        }
        public string spriteFileName { get; private set; }
    }

    /// <summary>
    /// プレゼントクラス
    /// </summary>
    public class Present : DataBaseTool
    {
        public Present(Hashtable data, bool opened)
        {
            isOpened = opened;
            userID = O2S(data["userID"]);
            // managementID and receive pass -1 as the second O2I argument, unlike the other
            // integer fields.
            managementID = O2I(data["managementID"], -1);
            rewardID = O2I(data["rewardID"]);
            arg1 = O2I(data["arg1"]);
            arg2 = O2I(data["arg2"]);
            messaage = O2S(data["message"]);
            receive = O2I(data["receive"], -1);
            // Kept as the raw string; PresentItem parses it with the pattern yyyy-MM-dd HH:mm:ss,
            // and the screen sorts rows on it as text.
            distributionTime = O2S(data["distributionTime"]);
        }

        public bool isOpened { get; set; }
        public string userID { get; private set; }
        public int managementID { get; private set; }
        public int rewardID { get; private set; }
        public int arg1 { get; private set; }
        public int arg2 { get; private set; }
        public string messaage { get; private set; }
        public int receive { get; private set; }
        public string distributionTime { get; set; }
    }

    private List<PresentDefine> mDefines = new List<PresentDefine>();
    public List<PresentDefine> defines
    {
        get { return mDefines; }
    }

    private List<Present> mPresents = new List<Present>();
    public List<Present> presents
    {
        get { return mPresents; }
    }

    private List<Present> mHistorys = new List<Present>();
    public List<Present> historys
    {
        get { return mHistorys; }
    }

    /// <summary>
    /// 戻り値
    /// </summary>
    public int retCode { get; private set; }

    /// <summary>
    /// 回収せずに終了したアイテムの数
    /// </summary>
    public int notReceive { get; private set; }

    void Awake()
    {
    }

    void Start ()
    {
	}
	
	void Update()
    {
	}

    /// <summary>
    /// プレゼント定義ダウンロード
    /// </summary>
    public IEnumerator DownDefine()
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Clear();

        string urlStr = defineURL.GANG_REWARD_GET_DEFINE;

        // Cleared before the request, so a failed download or a return code other than 1 leaves
        // the list empty rather than holding old rows.
        defines.Clear();
        mDBDownload.DLStart(urlStr, hashTable, DownDefineSuccess, AccessEndFailure);
        // The timeout counter runs as its own coroutine; only DLMain is awaited.
        StartCoroutine(mDBDownload.CountTimeout());
        yield return StartCoroutine(mDBDownload.DLMain());
    }

    private void DownDefineSuccess(Hashtable hashTbl)
    {
        Debug.Log("**** DB_Present : DownDefineSuccess ****");

        // returnCode is unboxed as double, so the parsed reply must hold it as a boxed double or
        // the cast throws InvalidCastException.
        double resultCode = (double)(hashTbl["returnCode"]);

        // Any other code adds nothing, and the list downloads never touch retCode.
        if (resultCode == 1)      // 取得成功
        {
            ArrayList array = (ArrayList)hashTbl["returnData"];

            // A null returnData leaves the list empty; each element must be a Hashtable, or the
            // foreach cast throws.
            if (array != null)
            {
                foreach (Hashtable data in array)
                {
                    defines.Add(new PresentDefine(data));
                }
            }
        }
    }

    /// <summary>
    /// プレゼントダウンロード
    /// </summary>
    public IEnumerator DownPresent(bool error)
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Clear();

        string urlStr = defineURL.GANG_REWARD_GET_DATA;

        presents.Clear();

        // true routes failures to AccessEndFailure (retCode, permission flag or retry dialog);
        // false routes them to AccessEndFailureUnrespons, which only logs and sets the permission
        // flag.
        DB_Download.DelFuncFai failure;
        if(error == true)
        {
            failure = AccessEndFailure;
        }
        else
        {
            failure = AccessEndFailureUnrespons;
        }
        mDBDownload.DLStart(urlStr, hashTable, DownPresentSuccess, failure);
        StartCoroutine(mDBDownload.CountTimeout());
        yield return StartCoroutine(mDBDownload.DLMain());
    }

    private void DownPresentSuccess(Hashtable hashTbl)
    {
        Debug.Log("**** DB_Present : DownPresentSuccess ****");

        double resultCode = (double)(hashTbl["returnCode"]);

        if (resultCode == 1)      // 取得成功
        {
            ArrayList array = (ArrayList)hashTbl["returnData"];

            if (array != null)
            {
                foreach (Hashtable data in array)
                {
                    // Downloaded presents are marked unopened and history rows opened, which
                    // decides whether PresentItem keeps the Get button.
                    presents.Add(new Present(data, false));
                }
            }
        }
    }

    /// <summary>
    /// プレゼント履歴ダウンロード
    /// </summary>
    public IEnumerator DownHistory()
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Clear();

        string urlStr = defineURL.GANG_REWARD_GET_HISTORY;

        historys.Clear();
        mDBDownload.DLStart(urlStr, hashTable, DownHistorySuccess, AccessEndFailure);
        StartCoroutine(mDBDownload.CountTimeout());
        yield return StartCoroutine(mDBDownload.DLMain());
    }

    private void DownHistorySuccess(Hashtable hashTbl)
    {
        Debug.Log("**** DB_Present : DownHistorySuccess ****");

        double resultCode = (double)(hashTbl["returnCode"]);

        if (resultCode == 1)      // 取得成功
        {
            ArrayList array = (ArrayList)hashTbl["returnData"];

            if (array != null)
            {
                foreach (Hashtable data in array)
                {
                    historys.Add(new Present(data, true));
                }
            }
        }
    }

    /// <summary>
    /// アイテムゲット
    /// </summary>
    /// <param name="present">Present.</param>
    public IEnumerator UpGet(Present present)
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Clear();
        // The managementID alone identifies which present to receive.
        hashTable.Add("managementID", present.managementID);

        string urlStr = defineURL.GANG_REWARD_RECEIVE;
        mDBDownload.DLStart(urlStr, hashTable, UpGetSuccess, AccessEndFailure);
        StartCoroutine(mDBDownload.CountTimeout());
        yield return StartCoroutine(mDBDownload.DLMain());
    }

    private void UpGetSuccess(Hashtable hashTbl)
    {
        Debug.Log("**** DB_Present : UpGetSuccess ****");

        double resultCode = (double)(hashTbl["returnCode"]);
        // Stored before the check, so the caller sees the server's code whether or not it is 1.
        retCode = (int)resultCode;

        if (resultCode == 1)      // 取得成功
        {
            Hashtable resource = (Hashtable)hashTbl["Resource"];
            Hashtable expData = (Hashtable)hashTbl["expData"];

            GameResData.SetResouce(resource, expData);
        }
    }

    /// <summary>
    /// ギフトアイテム一括受取
    /// </summary>
    public IEnumerator UpGetAll()
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Clear();

        string urlStr = defineURL.GANG_REWARD_RECEIVE_ALL;
        mDBDownload.DLStart(urlStr, hashTable, UpGetAllSuccess, AccessEndFailure);
        StartCoroutine(mDBDownload.CountTimeout());
        yield return StartCoroutine(mDBDownload.DLMain());
    }

    private void UpGetAllSuccess(Hashtable hashTbl)
    {
        Debug.Log("**** DB_Present : UpGetAllSuccess ****");

        double resultCode = (double)(hashTbl["returnCode"]);
        retCode = (int)resultCode;

        if (resultCode == 1)      // 取得成功
        {
            // Updated only when the reply carries the key; otherwise the value from an earlier
            // call remains. It is parsed from its text form, so a boxed 3 becomes "3" and then 3.
            if (hashTbl["notReceive"] != null)
            {
                notReceive = int.Parse(hashTbl["notReceive"].ToString());
            }
            Hashtable resource = (Hashtable)hashTbl["Resource"];
            Hashtable expData = (Hashtable)hashTbl["expData"];

            GameResData.SetResouce(resource, expData);
        }
    }

    /// <summary>
    /// アクセス失敗時
    /// </summary>
    /// <param name="errCode">Error code.</param>
    private void AccessEndFailure(int errCode)
    {
        Debug.Log("!!!! DB_Present : Access EndFailure !!!! errCode = " + errCode);
        retCode = errCode;

        // Codes 0 and 11 only flag a permission error and show nothing. Every other code,
        // including the listed 403 to 600, shows the error dialog with RetryStart as its retry
        // action.
        switch (errCode)
        {
            case 0:
            case 11:		// ユーザIDが存在しません
                mDBDownload.isPermissionErr = true;
                break;

            case 403:
            case 404:
            case 500:
            case 600:
            default:
                mDBDownload.ShowErrorDialog(errCode, RetryStart, null);
                break;
        }
    }

    /// <summary>
    /// Used by DownPresent(false): it neither sets retCode nor shows a dialog.
    /// </summary>
    private void AccessEndFailureUnrespons(int errCode)
    {
        Debug.Log("!!!! DB_Present : Access EndFailure !!!! errCode = " + errCode);
        mDBDownload.isPermissionErr = true;
    }

    /// <summary>
    /// 取得リトライ
    /// </summary>
    public void RetryStart()
    {
        // Does not call DLStart, so it depends on the URL, parameters and callbacks from the most
        // recent DLStart. The Down or Up coroutine that failed does not await these coroutines.
        mDBDownload.Init();
        StartCoroutine(mDBDownload.CountTimeout());
        StartCoroutine(mDBDownload.DLMain());
    }

    public bool IsFinish()
    {
        // Callers poll this after each awaited request, because a retry started from the dialog is
        // not covered by the yield.
        return mDBDownload.IsFinish();
    }
}
