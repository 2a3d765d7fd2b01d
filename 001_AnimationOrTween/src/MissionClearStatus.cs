/*
 * Keeps the player's mission clear flags and six slots of in-progress mission data, and syncs them
 * with the server. Callers first run InitMissionClearFlag to size and reset the arrays, then read
 * or change flags and slots; GetBreakData and SetBreakData convert between a slot's int arrays and
 * a MissionBreakData copy. Each server coroutine waits until wwwEnd is true and sets it false for
 * its request. A success handler, a failure branch with no retry, or a retry sets it true again,
 * so requests run one at a time. Uploads turn flags and slots into hex strings through saveDat,
 * and Download parses the same formats back and also refreshes GameResData.MenuBtnUnlock.
 */
using UnityEngine;
using System.Collections;
public class MissionClearStatus : MonoBehaviour
{
    /// <summary>
    /// A standalone copy of one slot, with bools in place of the 0/1 ints that the slot arrays
    /// store; each array holds three entries.
    /// </summary>
    public class MissionBreakData
    {
        public int Version;
        public int ID;
        public bool IsNew;
        public int[] Arg1 = new int[3];
        public int[] Arg2 = new int[3];
        public bool[] Clear = new bool[3];

        /// <summary>
        /// Copies the first three entries of each array, so the caller's arrays need at least three
        /// elements, and later changes to them do not reach this object.
        /// </summary>
        public MissionBreakData(int v, int id, bool isNew,int[] arg1,int[] arg2,bool[] clear)
        {
            Version = v;
            ID = id;
            IsNew = isNew;

            for (int i = 0; i < 3; i++)
            {
                Arg1[i] = arg1[i];
                Arg2[i] = arg2[i];
                Clear[i] = clear[i];
            }
        }

        /// <summary>
        /// Empty-slot values are ID -1 and IsNew false, while InitMissionClearFlag fills its own
        /// empty slots with isNew 1.
        /// </summary>
        public MissionBreakData()
        {
            Version = 1;
            ID = -1;
            IsNew = false;
            for (int i = 0; i < 3; i++)
            {
                Arg1[i] = 0;
                Arg2[i] = 0;
                Clear[i] = false;
            }
        }
    }

	/// <summary>
	/// Shared serializer; each use runs initialize, then writes or reads, then finish, and the
	/// upload payload calls ClearFlagToString and BreakDataToString one after the other on it.
	/// </summary>
	private SaveDataCreater saveDat = new SaveDataCreater();

	public const int OCCURED_MISSION_MAX = 6;

	private int missionNum = 0;
	private int[] version;
	private int[] missionID;
	private int[] isNew;
	private int[,] arg1;
	private int[,] arg2;
	private int[,] clear;
	
	private const int BREAK_MISSION_VER_SIZE = 4;
	private const int BREAK_MISSION_ID_SIZE = 4;
	private const int BREAK_MISSION_NEW_SIZE = 4;
	private const int BREAK_MISSION_ARG1_SIZE = 4;
	private const int BREAK_MISSION_ARG2_SIZE = 4;
	private const int BREAK_MISSION_CLEAR_SIZE = 4;
	
	/// <summary>
	/// Byte offsets of one slot at 4 bytes per value and three entries per arg and clear array:
	/// version 0, ID 4, isNew 8, arg1 12, arg2 24, clear 36, so one slot is 48 bytes, six slots
	/// take 288, and the flags offset starts at 288.
	/// </summary>
	private const int INDEX_BREAK_MISSION_VER = 0;
	private const int INDEX_BREAK_MISSION_ID = INDEX_BREAK_MISSION_VER + BREAK_MISSION_VER_SIZE;
	private const int INDEX_BREAK_MISSION_NEW = INDEX_BREAK_MISSION_ID + BREAK_MISSION_ID_SIZE;
	private const int INDEX_BREAK_MISSION_ARG1 = INDEX_BREAK_MISSION_NEW + BREAK_MISSION_NEW_SIZE;
	private const int INDEX_BREAK_MISSION_ARG2 = INDEX_BREAK_MISSION_ARG1 + BREAK_MISSION_ARG1_SIZE * 3;
	private const int INDEX_BREAK_MISSION_CLEAR = INDEX_BREAK_MISSION_ARG2 + BREAK_MISSION_ARG2_SIZE * 3;
	private const int MISSION_BREAK_SIZE = INDEX_BREAK_MISSION_CLEAR + BREAK_MISSION_CLEAR_SIZE * 3;

	private const int ALL_MISSION_BREAK_SIZE = MISSION_BREAK_SIZE * 6;
	private const int INDEX_MISSION_CLEAR_FLAGS = ALL_MISSION_BREAK_SIZE;
	
	/// <summary>
	/// One flag per mission index; InitMissionClearFlag sizes it and DownloadEndSuccess may enlarge
	/// it.
	/// </summary>
	private bool[] missionClearFlag;
    /// <summary>
    /// clearID of the pending completion upload, kept so RetryClearUploadAll can resend it; set to
    /// -1 after success.
    /// </summary>
    private int CearID;
    /// <summary>
    /// Mission ID of the pending unlock-time request, reused by RetryUnlockTime.
    /// </summary>
    private int MissionID;

    //WWWが正常に終了しているかどうか
    private bool wwwEnd = true;
    /// <summary>
    /// Runs every request of this component; DLStart registers the success and failure callbacks
    /// below.
    /// </summary>
    private DB_Download dbDownload = new DB_Download();
    
	/// <summary>
	/// Must run before any other member touches the arrays, since they stay null until here. Every
	/// flag becomes false and every slot gets version 1, ID -1, isNew 1 and zeroed args and clears;
	/// for example num 10 gives ten flags, and there are six slots whatever num is.
	/// </summary>
	public void InitMissionClearFlag(int num)
	{
		missionNum = num;

		missionClearFlag = new bool[missionNum];

		for (int i = 0; i < missionNum; i++)
			missionClearFlag[i] = false;

		version = new int[OCCURED_MISSION_MAX];
		missionID = new int[OCCURED_MISSION_MAX];
		isNew = new int[OCCURED_MISSION_MAX];
		arg1 = new int[OCCURED_MISSION_MAX,3];
		arg2 = new int[OCCURED_MISSION_MAX,3];
		clear = new int[OCCURED_MISSION_MAX,3];
		
		for (int i = 0; i < OCCURED_MISSION_MAX; i++)
		{
			version[i] = 1;
			missionID[i] = -1;
			isNew[i]=1;
			for (int j = 0; j < 3; j++)
			{
				arg1[i,j] = 0;
                arg2[i, j] = 0;
                clear[i,j] = 0;
			}
		}
	}
	
	/// <summary>
	/// Indexes directly, so missionID must lie in 0 to Length-1 or an IndexOutOfRangeException
	/// follows.
	/// </summary>
	public bool GetClearFlag(int missionID)
	{
		return missionClearFlag[missionID];
	}
	
	/// <summary>
	/// Counts over the array's current length, which can exceed missionNum after DownloadEndSuccess
	/// enlarges it.
	/// </summary>
	public int GetClearMissionNum()
	{
		int count = 0;
		for (int i = 0; i < missionClearFlag.Length; i++)
		{
			if (missionClearFlag[i])
			{
				count++;
			}
		}
		return count;
	}

	public void SetClearFlag(int missionID,bool flag)
	{
		missionClearFlag[missionID] = flag;
	}

	/// <summary>
	/// Builds a new MissionBreakData from slot index 0 to 5; any nonzero stored int becomes true,
	/// so clear values {1,0,2} give {true,false,true}.
	/// </summary>
	public MissionBreakData GetBreakData(int index)
	{
		int[] newArg1 = new int[3];
		int[] newArg2 = new int[3];
		bool[] newClear = new bool[3];
		
		for (int i = 0; i < 3; i++)
		{
			newArg1[i] = arg1[index,i];
			newArg2[i] = arg2[index,i];
			newClear[i] = (clear[index, i] == 0) ? false : true;
		}
		bool isNewFlag = (isNew[index] == 0) ? false : true;
		MissionBreakData breakData = new MissionBreakData(version[index],missionID[index],isNewFlag,newArg1,newArg2,newClear);
		return breakData;
	}

	/// <summary>
	/// Stores a copy into slot index 0 to 5, turning bools back into 1 or 0; data's arrays need at
	/// least three entries.
	/// </summary>
	public void SetBreakData(int index, MissionBreakData data)
	{
		version[index] = data.Version;
		missionID[index] = data.ID;
		isNew[index] = (data.IsNew) ? 1 : 0;
	
		for (int i = 0;i < 3; i++)
		{
			arg1[index, i] = data.Arg1[i];
			arg2[index, i] = data.Arg2[i];
			if (data.Clear[i])
				clear[index, i] = 1;
			else
				clear[index, i] = 0;
		}
	}
	
	/// <summary>
	/// The write order version, missionID, isNew, arg1, arg2, clear must match the read order in
	/// BreakDataLoad. Each byte becomes two uppercase hex digits, so byte 10 gives "0A" and the
	/// string is twice the byte count.
	/// </summary>
	private string BreakDataToString()
	{
		saveDat.initialize();
		
		saveDat.write(version);
		saveDat.write(missionID);
		saveDat.write(isNew);
		saveDat.write(arg1);
		saveDat.write(arg2);
		saveDat.write(clear);
		
		byte[] data = saveDat.getByteArray();
		
		string str = string.Empty;
		for (int i = 0; i < data.Length; i++)
		{
			str += data[i].ToString("X2");
		}
		
		saveDat.finish();
		
		return str;
	}

    /// <summary>
    /// Each byte is written with format "X", unpadded, so 10 gives "A" but 26 gives "1A";
    /// ClearDataLoad turns each single character back into one byte, so the two formats agree only
    /// for bytes below 16.
    /// </summary>
    private string ClearFlagToString()
	{
        string str = string.Empty;

	   saveDat.initialize();
	
	   saveDat.write( missionClearFlag );
	
	   byte[] flag = saveDat.getByteArray();
		
		for( int i = 0; i< flag.Length ;i++ )
		{
			str += flag[i].ToString("X");
		}
		
		saveDat.finish();
		
		return str;
	}
	
	/// <summary>
	/// Reverses BreakDataToString: every two characters are parsed as one hex byte, so "0A01" gives
	/// {10,1}, and an odd trailing character is dropped. The slot arrays are handed to saveDat.read
	/// in the write order, so InitMissionClearFlag must have allocated them.
	/// </summary>
	private void BreakDataLoad(string breakDat)
	{
		
		byte[] data = new byte[breakDat.Length / 2];
		for (int i = 0; i < breakDat.Length / 2; i++)
		{
            data[i] = System.Convert.ToByte(breakDat.Substring(i * 2, 2), 16);
		}
		
		saveDat.initialize();
		
		saveDat.setByteArray( data );
		
		saveDat.read( version );
		saveDat.read( missionID );
		saveDat.read( isNew );
		saveDat.read( arg1 );
		saveDat.read( arg2 );
		saveDat.read( clear );
		
		saveDat.finish();
	}

	
	/// <summary>
	/// Each character is one hex digit turned into one byte, then one boolean is read per character
	/// into missionClearFlag from index 0. Flags past the string's length keep their earlier
	/// values, and a string longer than the array throws.
	/// </summary>
	private void ClearDataLoad(string clearDat)
	{
		byte[] data = new byte[clearDat.Length];
		for( int i =0;i<clearDat.Length;i++ )
		{
			data[i] = System.Convert.ToByte(clearDat.Substring(i, 1), 16);
		}
		
		saveDat.initialize();
		saveDat.readFile( data );
		
		for( int i = 0; i< clearDat.Length; i++ )
		{
			missionClearFlag[i] = saveDat.readBoolean();
		}
		
		saveDat.finish();
	}

    /// <summary>
    /// Frees the busy flag so a new request may start, whether or not one is still pending.
    /// </summary>
    public void InitWWW()
    {
        wwwEnd = true;
    }

    public bool checkWWW()
    {
        return wwwEnd;
    }

    public void startDownload()
    {
        StartCoroutine(Download());
    }

    /// <summary>
    /// Waits frame by frame until no request is pending, because yielding a bool makes Unity resume
    /// on the next frame, then claims the flag. A timeout counter runs beside the request.
    /// </summary>
    public IEnumerator Download()
    {
        //通信中は待機
        while (!wwwEnd)
        {
            yield return wwwEnd;
        }
        wwwEnd = false;

        string urlStr = defineURL.GANG_MISSION_GET_CLEAR_STAT;
        dbDownload.DLStart(urlStr, null, DownloadEndSuccess, DownloadEndFailure);
        StartCoroutine(dbDownload.CountTimeout());
        yield return StartCoroutine(dbDownload.DLMain());
    }

    public void DownloadEndSuccess(Hashtable hashTbl)
    {
        Debug.Log("**** Download EndSuccess Get Mission SaveDat  : END ");

        // Each returned row overwrites the same state, so with several rows the last one wins.
        ArrayList arrayList = (ArrayList)hashTbl["returnData"];

        foreach (Hashtable _countryName in arrayList)
        {

            string clrDat = (string)_countryName["clearData"];

                // Enlarges the flag array when the server string is longer than missionNum, so 10
                // missions and a 12-character string give 12 flags; missionNum itself is not
                // updated.
                if (missionNum < clrDat.Length)
                {
                    missionClearFlag = new bool[clrDat.Length];

                    for (int i = 0; i < clrDat.Length; i++)
                        missionClearFlag[i] = false;
                }

            ClearDataLoad(clrDat);

            string brkDat = (string)_countryName["breakData"];
            BreakDataLoad(brkDat);

            string unLock = (string)_countryName["menuUnlock"];
            // Each character is one hex digit and only value 1 unlocks button i, so "1021" unlocks
            // buttons 0 and 3; the string must not be longer than MenuBtnUnlock.
            for (int i = 0; i < unLock.Length; i++)
            {
                int status = System.Convert.ToInt32(unLock.Substring(i, 1), 16);
                if (status == 1)
                    GameResData.MenuBtnUnlock[i] = true;
                else
                    GameResData.MenuBtnUnlock[i] = false;
            }
        }
        // Set only after every row is applied, so waiting requests start against the loaded state.
        wwwEnd = true;

    }

    public void DownloadEndFailure(int errCode)
    {
        Debug.Log("!!!! Download EndFailure Get Mission SaveDat !!!! errCode = " + errCode);
        // Code 0 sets a fixed six-button state with only button 4 unlocked, marks a permission
        // error and frees the busy flag with no retry. Any other code shows a dialog whose retry
        // reruns the download, and until then wwwEnd stays false, which holds back every other
        // request.
        switch (errCode)
        {
            case 0:
                GameResData.MenuBtnUnlock = new bool[] { false, false, false, false, true, false };
                dbDownload.isPermissionErr = true;
                wwwEnd = true;
                break;
            default:
                dbDownload.ShowErrorDialog(errCode, RetryDownload);
                break;
        }
    }

    /// <summary>
    /// Must clear the busy flag first, or the restarted Download would wait on itself forever.
    /// </summary>
    private void RetryDownload()
    {
        wwwEnd = true;
        startDownload();
    }

    public void startUploadAllDate()
    {
        StartCoroutine(UploadAllData());
    }

    /// <summary>
    /// Posts the hex-encoded flags and slots plus each slot's mission ID under the keys missionID_0
    /// to missionID_5.
    /// </summary>
    public IEnumerator UploadAllData()
    {
        //通信中は待機
        while (!wwwEnd)
        {
            yield return wwwEnd;
        }
        wwwEnd = false;

        string urlStr = defineURL.GANG_MISSION_SET_CLEAR_STAT;
        Hashtable post = new Hashtable();
        post.Clear();
        post.Add("clearData", ClearFlagToString() );
        post.Add("breakData", BreakDataToString());
        for (int i = 0; i < OCCURED_MISSION_MAX; i++)
        {
            post.Add("missionID_" + i, missionID[i]);
        }

        dbDownload.DLStart(urlStr, post, UploadEndSuccess, UploadEndFailure);
        StartCoroutine(dbDownload.CountTimeout());
        yield return StartCoroutine(dbDownload.DLMain());
    }

    public void UploadEndSuccess(Hashtable hashTbl)
    {
        Debug.Log("**** Download EndSuccess Upload Mission SaveDat  : END ");

        // Same one-hex-digit-per-button rule as in DownloadEndSuccess.
        string unLock = (string)hashTbl["unlock"];
        Debug.Log("unlock" + unLock);
        for (int i = 0; i < unLock.Length; i++)
        {
            int status = System.Convert.ToInt32(unLock.Substring(i, 1), 16);
            if (status == 1)
                GameResData.MenuBtnUnlock[i] = true;
            else
                GameResData.MenuBtnUnlock[i] = false;
        }

        wwwEnd = true;
    }

    /// <summary>
    /// Every code goes to the dialog, and the busy flag stays false until RetryUploadAll runs.
    /// </summary>
    public void UploadEndFailure(int errCode)
    {
        Debug.Log("!!!! Download EndFailure Upload Mission SaveDat !!!! errCode = " + errCode );
        dbDownload.ShowErrorDialog(errCode, RetryUploadAll);
    }

    private void RetryUploadAll()
    {
        wwwEnd = true;
        startUploadAllDate();
    }

    public void startUploadAllDate(int clearID)
    {
        StartCoroutine(UploadAllData( clearID ));
    }

    /// <summary>
    /// Same wait and payload as the other overload, plus clearID, which is also stored in CearID so
    /// a retry can resend it.
    /// </summary>
    public IEnumerator UploadAllData(int clearID)
    {
        //通信中は待機
        while (!wwwEnd)
        {
            yield return wwwEnd;
        }
        wwwEnd = false;

        string urlStr = defineURL.GANG_MISSION_COMPLETE_STAT;
        Hashtable post = new Hashtable();
        post.Clear();
        post.Add("clearData", ClearFlagToString());
        post.Add("breakData", BreakDataToString());
        for (int i = 0; i < OCCURED_MISSION_MAX; i++)
        {
            post.Add("missionID_" + i, missionID[i]);
        }
        post.Add("clearID", clearID);
        CearID = clearID;

        dbDownload.DLStart(urlStr, post, UploadAllEndSuccess, UploadAllEndFailure);
        StartCoroutine(dbDownload.CountTimeout());
        yield return StartCoroutine(dbDownload.DLMain());
    }

    /// <summary>
    /// Only the first Hashtable in Resource and in expData is used; an empty list leaves an empty
    /// Hashtable for GameResData.SetResouce.
    /// </summary>
    public void UploadAllEndSuccess(Hashtable hashTbl)
    {
        Debug.Log("**** Download EndSuccess UploadAll Mission SaveDat  : END ");

        ArrayList resource = (ArrayList)hashTbl["Resource"];
        ArrayList expData = (ArrayList)hashTbl["expData"];
        Hashtable resourceDat = new Hashtable();
        resourceDat.Clear();
        Hashtable expDat = new Hashtable();
        expDat.Clear();
        foreach (Hashtable _countryName in resource)
        {
            resourceDat = _countryName;
            break;
        }
        foreach (Hashtable _countryName in expData)
        {
            expDat = _countryName;
            break;
        }
        GameResData.SetResouce(resourceDat, expDat);
        
        string unLock = (string)hashTbl["unlock"];
        Debug.Log("unlock" + unLock);
        for (int i = 0; i < unLock.Length; i++)
        {
            int status = System.Convert.ToInt32(unLock.Substring(i, 1), 16);
            if (status == 1)
                GameResData.MenuBtnUnlock[i] = true;
            else
                GameResData.MenuBtnUnlock[i] = false;
        }
        
        // Reset after success so a later retry does not resend this ID.
        CearID = -1;
        wwwEnd = true;
    }

    public void UploadAllEndFailure(int errCode)
    {
        Debug.Log("!!!! Download EndFailure UploadAll Mission SaveDat !!!! errCode = " + errCode);
        // Code 11 marks a permission error and frees the busy flag without retry, and CearID keeps
        // its value.
        switch (errCode)
        {
            case 11:
                dbDownload.isPermissionErr = true;
                wwwEnd = true;
                break;
            default:
                dbDownload.ShowErrorDialog(errCode, RetryClearUploadAll);
                break;
        }
    }

    private void RetryClearUploadAll()
    {
        wwwEnd = true;
        startUploadAllDate( CearID );
    }

    public void startSetUnlockTime(int missionID)
    {
        StartCoroutine(SetUnlockTime(missionID));
    }

    /// <summary>
    /// Stores missionID before posting so RetryUnlockTime can resend the same mission.
    /// </summary>
    public IEnumerator SetUnlockTime(int missionID)
    {
        //通信中は待機
        while (!wwwEnd)
        {
            yield return wwwEnd;
        }
        wwwEnd = false;
        MissionID = missionID;
        string urlStr = defineURL.GANG_MISSION_UNLOCK_TIME;
        Hashtable post = new Hashtable();
        post.Clear();
        post.Add("missionID", missionID);

        dbDownload.DLStart(urlStr, post, SetUnlockEndSuccess, SetUnlockEndFailure);
        StartCoroutine(dbDownload.CountTimeout());
        yield return StartCoroutine(dbDownload.DLMain());
    }

    public void SetUnlockEndSuccess(Hashtable hashTbl)
    {
        Debug.Log("**** Download EndSuccess SetUnlock Mission : END ");
        wwwEnd = true;
    }

    public void SetUnlockEndFailure(int errCode)
    {
        Debug.Log("!!!! Download EndFailure SetUnlock Mission !!!! errCode = " + errCode);
        dbDownload.ShowErrorDialog(errCode, RetryUnlockTime);
    }
	private void RetryUnlockTime()
    {
        wwwEnd = true;
        startSetUnlockTime(MissionID); 
    }
}
