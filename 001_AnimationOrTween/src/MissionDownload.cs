/*
 * Keeps the locally stored mission list current and loads character bust-up data from the server.
 * MissionDownloadStart makes sure the encrypted data file exists, builds MissionData components
 * from it, and sends each mission's ID and version for a server check. It merges any returned
 * missions by ID and writes the list back encrypted, and callers poll IsFinish for the end. The
 * file holds a JSON array encoded as UTF-16 and encrypted with AESCrypt. Bust-up rows live in a
 * static list that the static lookups search by ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;


/// <summary>
/// ミッション情報の更新クラス
/// </summary>
public class MissionDownload : MonoBehaviour
{
    //ミッションデータファイル名
    public static string MISSON_DATA_NEME = "missionData";
    //ミッションブレイクアップデータファイル名
    public static string MISSON_BUSTUP_DATA_NAME = "bustUpData";
    //AES暗号化パスワード（16,24,32バイトから選べる
    public static string MISSON_DATA_PASWORD = "PLACEHOLDER_KEY!";

    //データ更新完了フラグ
    private bool isDownloadFinish;
    //ミッション情報リスト
    private List<MissionData> MData = new List<MissionData>();
	/// <summary>
	/// Missions returned by the version check, filled by DownloadEndSuccess and merged into MData.
	/// </summary>
	private List<MissionData> MDataMerge = new List<MissionData>();
    private DB_Download dbDownload = new DB_Download();
    /// <summary>
    /// Static so the lookups work without an instance; null until BustUpDataDownload succeeds.
    /// </summary>
    private static ArrayList bustUpData;

    //Ver比較用のハッシュテーブルとデータ更新有無のフラグ
    private bool reNew;
    /// <summary>
    /// The version form, kept so RetryDownload can resend it.
    /// </summary>
    private Hashtable form;

    //ミッションデータの更新
    public IEnumerator MissionDownloadStart()
    {
        //更新完了フラグをリセット
        isDownloadFinish = false;

        Debug.Log("Start Mission Update");
        //ミッションデータ保存先Pathの作成（google play対策）
        MakeDefaultData();

        //ミッションデータの読み込み
        ArrayList mArray = LoadMissionData();

        //バージョン比較用のデータ準備
        MData.Clear();
        // Each record gets its own MissionData component on this GameObject.
        foreach (Hashtable item in mArray)
        {
            //ミッションデータの作成
            MissionData data = gameObject.AddComponent<MissionData>();
            
            data.init(item);
            MData.Add(data);
        }
        //バージョン差分があるか？
        reNew = false;

        form = new Hashtable();
        form.Clear();

        for (int i = 0; i < MData.Count; i++)
        {
            // Keys are "id" plus the mission ID, with the version as the value, so missions 3 and
            // 5 at versions 2 and 1 send id3=2 and id5=1; a duplicate ID in the file would throw
            // on Add.
            form.Add("id" + MData[i].MissionID.ToString(), MData[i].Version);
        }
	
        //バージョン確認GANGAPI
        yield return StartCoroutine(Download(form));

        // Polls dbDownload each frame until it reports finished.
        while (!dbDownload.IsFinish())
        {
            yield return 0;
        }

        // reNew is set only by DownloadEndSuccess, so when no success arrives the file is left as
        // it was.
        if (reNew == false)
        {
            Debug.Log("Not Update Mission");
            isDownloadFinish = true;
            yield break;
        }
		
		if( MDataMerge.Count > 0 )
		{
			//マージ or 新規登録
			for(int i=0; i<MDataMerge.Count; i++)
			{
				bool merge = false;
				for( int j=0; j<MData.Count; j++ )
				{
					// A returned mission with a known ID replaces the local one and an unknown ID
					// is appended, so returned IDs 5 and 9 against local 3 and 5 give 3, the new
					// 5, and 9.
					if( MData[j].MissionID == MDataMerge[i].MissionID )
					{
						MData[j] = MDataMerge[i];
						merge = true;
						break;
					}
				}
				if( !merge )
				{
					MData.Add( MDataMerge[i] );
				}
			}
		}

        //さっき作ったデータをJSON＞暗号化＞BASE64してから書き込み
        ArrayList newData = new System.Collections.ArrayList();
        newData.Clear();
        for (int i = 0; i < MData.Count; i++)
        {
            newData.Add(MData[i].Hashdata);
        }

        // Must stay UTF-16 via Encoding.Unicode to match the decoding in LoadMissionData.
        string json = MiniJSON.jsonEncode(newData);
        byte[] uniCodeByte = System.Text.Encoding.Unicode.GetBytes(json);

        //暗号化
        byte[] encryptByte = AESCrypt.Encrypt(uniCodeByte, MISSON_DATA_PASWORD);

        string loadPath = PlatformUtil.GetDataPath();
        string filename = loadPath + "/" + MISSON_DATA_NEME + ".dat";
        FileIo.WriteFile(filename, encryptByte);

        Debug.Log("Mission Update");
        isDownloadFinish = true;
        yield break;
    }

    //更新完了確認
    public bool IsFinish()
    {
        return isDownloadFinish;
    }


    //GAG側から差分情報のDownさせる
    private IEnumerator Download(Hashtable data)
    {
        string urlStr = defineURL.GANG_MISSION_VER_CHECK;
        dbDownload.DLStart(urlStr, data, DownloadEndSuccess, DownloadEndFailure);
        yield return StartCoroutine(dbDownload.DLMain());
    }

    public void DownloadEndSuccess(Hashtable hashTbl)
    {
        Debug.Log("**** Download EndSuccess Get Mission Dat  : END ");

        ArrayList arrayList = (ArrayList)hashTbl["returnData"];

        foreach (Hashtable _countryName in arrayList)
        {
            MissionData data = new MissionData();
            data.init(_countryName);
            MDataMerge.Add(data);
        }
        reNew = true;
    }

    public void DownloadEndFailure(int errCode)
    {
        Debug.Log("!!!! Download EndFailure Get Mission Dat !!!! errCode = " + errCode);
        // Code 0 only marks a permission error and does not retry; other codes show a dialog whose
        // retry resends the saved form.
        switch (errCode)
        {
            case 0:
                dbDownload.isPermissionErr = true;
                break;
            default:
                dbDownload.ShowErrorDialog(errCode, RetryDownload);
                break;
        }
    }

    private void RetryDownload()
    {
        StartCoroutine(Download(form));
    }
    

    /// <summary>
    /// Creates the data folder and, only when the file is missing, copies the bundled missionData
    /// resource there so LoadMissionData has a file to read.
    /// </summary>
    public static void MakeDefaultData()
    {
        string path = PlatformUtil.GetDataPath() + "/";

        FileIo.MakeDir(path);
        string fullpath = path + MISSON_DATA_NEME + ".dat";
        Debug.Log("MissionData Filepath : " + fullpath);

        if (!FileIo.IsExist(fullpath))
        {
            Debug.Log("Make File");
            byte[] defData = FileIo.ReadResourceFile(MISSON_DATA_NEME);
            FileIo.WriteFile(fullpath, defData);
        }
    }

    /// <summary>
    /// Reads, decrypts and parses the file, and returns null when the parsed result is not an
    /// ArrayList.
    /// </summary>
    public static ArrayList LoadMissionData()
    {
        string loadPath = PlatformUtil.GetDataPath();
        string filename = loadPath + "/" + MISSON_DATA_NEME + ".dat";

        //ファイルを読み込んで
        byte[] fileData = FileIo.ReadFile(filename);
        //復号して
        byte[] decryptByte = AESCrypt.Decrypt(fileData, MISSON_DATA_PASWORD);

        //元の文字列を戻す
        string str = Encoding.Unicode.GetString(decryptByte);

        //JSONをarraylistに変換
        ArrayList mArray = MiniJSON.jsonDecode(str) as ArrayList;
        return mArray;
    }

    /// <summary>
    /// Clears isDownloadFinish, which MissionDownloadStart also uses, so IsFinish reports false
    /// until this download's success handler sets it again.
    /// </summary>
    public IEnumerator BustUpDataDownload()
	{
		isDownloadFinish =false;
		string urlStr = defineURL.GANG_MISSION_GET_BUST_UP;
	    dbDownload.DLStart(urlStr, null, BustUpDataDownloadEndSuccess, BustUpDataDownloadEndFailure);
	    yield return StartCoroutine(dbDownload.DLMain());
	}
	
	
	 public void BustUpDataDownloadEndSuccess(Hashtable hashTbl)
    {
        Debug.Log("**** Download EndSuccess Get Mission Dat  : END ");

        bustUpData = (ArrayList)hashTbl["returnData"];
		ResultLogger.logArraylist(bustUpData);
		
		isDownloadFinish =true;
		
	}

    public void BustUpDataDownloadEndFailure(int errCode)
    {
        Debug.Log("!!!! Download EndFailure Get Mission Dat !!!! errCode = " + errCode);
        dbDownload.ShowErrorDialog(errCode, RetryBustUpDataDownload);
    }

    private void RetryBustUpDataDownload()
    {
        StartCoroutine(BustUpDataDownload());
    }
	
	public static ArrayList LoadBustUpData()
	{
		return bustUpData;		
	}
	
	/// <summary>
	/// Needs a prior successful BustUpDataDownload; returns Name_JP when Define.language is 0, else
	/// Name_ENG, and an empty string when no row's ID matches.
	/// </summary>
	public static string getBustUpName( int charaID , int language=0)
	{
		foreach (Hashtable _countryName in bustUpData)
		{
			int listID = int.Parse (_countryName["ID"].ToString());
			if( charaID == listID )
			{
				if( Define.language == 0 )
				{
					return _countryName["Name_JP"].ToString();
				}
				return _countryName["Name_ENG"].ToString();
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Same ID search as getBustUpName, returning the fileName column or an empty string.
	/// </summary>
	public static string getBustUpFileName( int charaID )
	{
		foreach (Hashtable _countryName in bustUpData)
		{
			int listID = int.Parse (_countryName["ID"].ToString());
			if( charaID == listID )
			{
				return _countryName["fileName"].ToString();
			}
		}
		return string.Empty;
	}
}
