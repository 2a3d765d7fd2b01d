/*
 * Holds one mission's definition, which init parses from a Hashtable record, together with the
 * player's progress on it. init reads fixed keys with 1-based suffixes into three condition slots,
 * three work slots and eight reward slots. Missing numbers default to 0 and missing texts to null,
 * and init keeps the record for Hashdata. The text properties pick Japanese or English by
 * Define.language. The counters and clear flags are changed through the setters, which need init
 * to have allocated them first.
 */
using UnityEngine;
using System.Collections;


public class MissionData : MonoBehaviour
{
	private bool isNew;
	private int missionID;
	private int version;

	private string missionName_JP;
	private string missionName_ENG;
	private string startMessage_JP;
	private string startMessage_ENG;
	private string clearMssage_JP;
	private string clearMssage_ENG;

	private int[] conditionActionID;
	private int[] condition_arg_1;
	private int[] condition_arg_2;

	private string[] workMessage_JP;
	private string[] workMessage_ENG;
	private int[] workActionID;
	private int[] work_arg_1;
	private int[] work_arg_2;

	private int[] rewordActionID;
	private int[] reword_arg1;
	private int[] reword_arg2;

	private int failureActionID;
	private int failure_arg_1;
	private int failure_arg_2;

	private string iconFileName = null;
	
	/// <summary>
	/// The record passed to init, returned unchanged by Hashdata so it can be written back to
	/// storage.
	/// </summary>
	private Hashtable data;
	
	/// <summary>
	/// Per-work-slot progress values, three entries after init, as is workCounter2.
	/// </summary>
	private int[] workCounter1;
	
	private int[] workCounter2;
	
	/// <summary>
	/// Per-work-slot cleared state; slots whose workActionID is 0 start as cleared.
	/// </summary>
	private bool[] workClear;
	
	//新規を加算
	public bool IsNew
	{
		get { return isNew; }
		set { isNew = value; }
	}
	
	//ミッションのIDを取得
	public int MissionID { get { return missionID; } }
	
	//ミッションのバージョンを取得
	public int Version { get { return version; } }
	
	//ミッションの名前を取得
	public string MissionName
	{
		get
		{
			// Only language 0 selects Japanese and any other value selects English, and the same
			// rule holds for every text property.
			if (Define.language == 0)
			{
				return missionName_JP;
			}
			else
			{
				return missionName_ENG;
			}
		}
	}
	
	//ミッションの開始メッセージを取得
	public string StartMessage
	{
		get
		{
			if (Define.language == 0)
			{
				return startMessage_JP;
			}
			else
			{
				return startMessage_ENG;
			}
		}
	}
	
	//ミッションのクリアメッセージを取得
	public string ClearMssage
	{
		get
		{
			if (Define.language == 0)
			{
				return clearMssage_JP;
			}
			else
			{
				return clearMssage_ENG;
			}
		}
	}
	
	//何のアクションへの制限のクリアなのか？
	public int[] ConditionActionID
	{
		get { return conditionActionID; }
	}
	
	//ミッション条件１
	public int[] ConditionArg1
	{
		get { return condition_arg_1; }
	}
	
	//ミッション条件２
	public int[] ConditionArg2
	{
		get { return condition_arg_2; }
	}
	
	//ミッションの説明文を返す
	public string[] WorkMessage
	{
		get
		{
			if (Define.language == 0)
			{
				return workMessage_JP;
			}
			else
			{
				return workMessage_ENG;
			}
		}
	}
	
	//ミッションの何のアクションが終わればクリアとなるのか
	public int[] WorkActionID
	{
		get { return workActionID; }
	}
	
	//ミッションの条件値１
	public int[] WorkArg1
	{
		get { return work_arg_1; }
	}
	
	//ミッションの条件値２
	public int[] WorkArg2
	{
		get { return work_arg_2; }
	}
	
	//ミッションをクリアした時に何かを送る場所
	public int[] RewordActionID
	{
		get { return rewordActionID; }
	}
	
	//ミッションをクリアしたときの値
	public int[] RewordArg1
	{
		get { return reword_arg1; }
	}
	
	//ミッションをクリアしたときの値
	public int[] RewordArg2
	{
		get { return reword_arg2; }
	}

	//ミッションに失敗した時何かする場所
	public int FailureActionID
	{
		get { return failureActionID; }
	}
	
	//ミッションに失敗した時何かする値
	public int FailureArg1
	{
		get { return failure_arg_1; }
	}
	
	//ミッションに失敗した時何かする値
	public int FailureArg2
	{
		get { return failure_arg_2; }
	}
	
	public string IconFileName{
		get{return	iconFileName;}
	}
	
	public Hashtable Hashdata
	{
		get { return data; }
	}

	//ミッションで使うアクション回数加算値＞ミッション失敗のもの

	public int[] WorkCounter1
	{
		get
		{
			return workCounter1;
		}
		set
		{
			workCounter1 = value;
		}
	}

	//ミッションで使うアクション回数加算値＞ミッション失敗のもの
	public int[] WorkCounter2
	{
		get
		{
			return workCounter2;
		}
		set
		{
			workCounter2 = value;
		}
	}

	//ミッションで使うアクション回数加算値＞ミッション失敗のもの
	public bool[] WorkClear
	{
		get
		{
			return workClear;
		}
		set
		{
			workClear = value;
		}
	}
	
	/// <summary>
	/// Read from the unLock key in init, and 0 when that key is absent.
	/// </summary>
	public int UnLockID{get{return unlock;}}
	
	private int unlock;
	
	
	/// <summary>
	/// missionID and version are required, since a missing key gives null and ToString then throws.
	/// Every number goes through uint.Parse, so negative or non-integer text throws, values above
	/// uint.MaxValue throw OverflowException, and values above int.MaxValue wrap negative on the
	/// cast. Calling init again replaces every array, which resets the counters.
	/// </summary>
	public void init(Hashtable json)
	{
		data = json;
		isNew = true;
		missionID = (int)(uint.Parse(data["missionID"].ToString(), System.Globalization.NumberStyles.Integer));
		version = (int)(uint.Parse(data["version"].ToString(), System.Globalization.NumberStyles.Integer));
		
		missionName_JP = (data["missionName_JP"] != null) ? data["missionName_JP"].ToString() : null;
		missionName_ENG = (data["missionName_ENG"] != null) ? data["missionName_ENG"].ToString() : null;
		
		startMessage_JP = (data["startMessage_JP"] != null) ? data["startMessage_JP"].ToString() : null;
		startMessage_ENG = (data["startMessage_ENG"] != null) ? data["startMessage_ENG"].ToString() : null;
		
		clearMssage_JP = (data["clearMssage_JP"] != null) ? data["clearMssage_JP"].ToString() : null;
		clearMssage_ENG = (data["clearMssage_ENG"] != null) ? data["clearMssage_ENG"].ToString() : null;
		
		conditionActionID = new int[3];
		condition_arg_1 = new int[3];
		condition_arg_2 = new int[3];
		//mission_1_Condition_1 conditionActionID_1
		for (int i = 0; i < conditionActionID.GetLength(0); i++)
		{
			// Keys use 1-based numbers, so i = 0 reads conditionActionID_1, condition_arg_1_1 and
			// condition_arg_1_2.
			int nn = i+1;
			conditionActionID[i] = (int)((data["conditionActionID_"+nn.ToString()] != null) ? uint.Parse(data["conditionActionID_"+nn.ToString()].ToString(), System.Globalization.NumberStyles.Integer) : 0);
			condition_arg_1[i] = (int)((data["condition_arg_"+nn.ToString()+"_1"] != null) ? uint.Parse(data["condition_arg_"+nn.ToString()+"_1"].ToString(), System.Globalization.NumberStyles.Integer) : 0);
			condition_arg_2[i] = (int)((data["condition_arg_"+nn.ToString()+"_2"] != null) ? uint.Parse(data["condition_arg_"+nn.ToString()+"_2"].ToString(), System.Globalization.NumberStyles.Integer) : 0);
		}
		
		workMessage_JP = new string[3];
		workMessage_ENG = new string[3];
		workActionID = new int[3];
		work_arg_1 = new int[3];
		work_arg_2 = new int[3];
		workCounter1 = new int[3];
		workCounter2 = new int[3];
		workClear = new bool[3];
		for (int i = 0; i < workActionID.GetLength(0); i++)
		{
			int nn = i+1;
			
			workMessage_JP[i] = (data["workMessage_JP_"+nn.ToString()] != null) ? data["workMessage_JP_"+nn.ToString()].ToString() : null;
			workMessage_ENG[i] = (data["workMessage_ENG_"+nn.ToString()] != null) ? data["workMessage_ENG_"+nn.ToString()].ToString() : null;
			workActionID[i] = (int)((data["workActionID_"+nn.ToString()] != null) ?  uint.Parse( data["workActionID_"+nn.ToString()].ToString(), System.Globalization.NumberStyles.Integer) : 0);
			work_arg_1[i] = (int)((data["work_arg_"+nn.ToString()+"_1"] != null) ? uint.Parse(data["work_arg_"+nn.ToString()+"_1"].ToString(), System.Globalization.NumberStyles.Integer) : 0);
			work_arg_2[i] = (int)((data["work_arg_"+nn.ToString()+"_2"] != null) ? uint.Parse(data["work_arg_"+nn.ToString()+"_2"].ToString(), System.Globalization.NumberStyles.Integer) : 0);
			workCounter1[i] = 0;
			workCounter2[i] = 0;
			// A work slot with action ID 0 counts as already cleared.
			if( workActionID[i] == 0 )
			{
				workClear[i] = true;
			}
			else
			{
				workClear[i] = false;
			}
		}
		
		// Reward keys run rewordActionID_1 to rewordActionID_8, with args reword_arg_n_1 and
		// reword_arg_n_2.
		rewordActionID = new int[8];
		reword_arg1 = new int[8];
		reword_arg2 = new int[8];
		for (int i = 0; i < rewordActionID.GetLength(0); i++)
		{
			int nn = i+1;
			rewordActionID[i] = (int)((data["rewordActionID_"+nn.ToString()] != null) ? uint.Parse(data["rewordActionID_"+nn.ToString()].ToString(), System.Globalization.NumberStyles.Integer) : 0);
			reword_arg1[i] = (int)((data["reword_arg_"+nn.ToString()+"_1"] != null) ? uint.Parse(data["reword_arg_"+nn.ToString()+"_1"].ToString(), System.Globalization.NumberStyles.Integer) : 0);
			reword_arg2[i] = (int)((data["reword_arg_"+nn.ToString()+"_2"] != null) ? uint.Parse(data["reword_arg_"+nn.ToString()+"_2"].ToString(), System.Globalization.NumberStyles.Integer) : 0);
		}
		
		failureActionID = (int)((data["failureActionID"] != null) ? uint.Parse(data["failureActionID"].ToString(), System.Globalization.NumberStyles.Integer) : 0);
		failure_arg_1 = (int)((data["failure_arg_1"] != null) ? uint.Parse(data["failure_arg_1"].ToString(), System.Globalization.NumberStyles.Integer) : 0);
		failure_arg_2 = (int)((data["failure_arg_2"] != null) ? uint.Parse(data["failure_arg_2"].ToString(), System.Globalization.NumberStyles.Integer) : 0);
		
		iconFileName = (data["iconFileName"] != null) ? data["iconFileName"].ToString() : null;
		unlock = (int)((data["unLock"] != null) ? uint.Parse(data["unLock"].ToString(), System.Globalization.NumberStyles.Integer) : 0);
	}

	/// <summary>
	/// Sets both counters of work slot i, which must be 0 to 2.
	/// </summary>
	public void setCounter(int arg1, int arg2, int i)
	{
		workCounter1[i] = arg1;
		workCounter2[i] = arg2;
	}

	/// <summary>
	/// Copies the first three entries of each array, so init must have run for the counter arrays
	/// to exist.
	/// </summary>
	public void setCounter(int[] arg1, int[] arg2)
	{
		for (int i = 0; i < 3; i++)
		{
			workCounter1[i] = arg1[i];
			workCounter2[i] = arg2[i];
		}
	}

	/// <summary>
	/// Copies into the existing workClear array through the property, so the array object stays the
	/// same rather than becoming arg1.
	/// </summary>
	public void setWorkClear(bool[] arg1)
	{
		for (int i = 0; i < 3; i++)
		{
			this.WorkClear[i] = arg1[i];
		}
	}
}
