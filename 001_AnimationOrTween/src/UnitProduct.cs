/*
 * Counts down unit production timers in GameResData.unitProductData for 20 slots and marks a slot
 * raised when its time runs out. Ticking begins only after the timers are downloaded, through
 * MapDef on the map or through this component's own dbTimerUnitProduct coroutine elsewhere, which
 * is repeated on resume. SetTimer starts an unused slot, and Update tells the map plant at the
 * slot's position when its time is up. ProductNewUnit refills a slot's timer and passes the unit
 * to dbAccessUnitProduct. After OnEntryLoading the countdown stops for good.
 */
using UnityEngine;
using System.Collections;

//管理しているユニット生産状況確認クラス
public class UnitProduct : MonoBehaviour
{
	// cond
	public const int CND_UNUSED = 0;
	public const int CND_TRAINING = 1;
	public const int CND_RAISE = 2;
	public const int CND_COMPLETE = 3;

	public DBAccess_UnitProduct dbAccessUnitProduct;
	public DB_TimerUnitProduct dbTimerUnitProduct;
	public bool isMap;

	private MapPlantList mapPlantList;
	private bool isCalledEntryLoading;
	private float elapsedFraction;						// 経過時間の端数（ミリ秒未満）

	public bool isStarting;

	void Awake ()
	{
		if( !isMap )
		{
			Debug.Log("<<<< UnitProduct Download Start >>>>");
			StartCoroutine(Download());
		}
	}

	private IEnumerator Download()
	{
		yield return StartCoroutine(dbTimerUnitProduct.GetTimerAll());
		Debug.Log("<<<< UnitProduct Download End >>>>");
	}

	// Use this for initialization
	void Start ()
	{
		mapPlantList = MapPlantList.GetInstance();
	}

	// Update is called once per frame
	void Update ()
	{
		if( isCalledEntryLoading )
		{
			return;
		}

		// On the map the shared download flag gates ticking; otherwise it waits for this
		// component's own fetch.
		if( isMap )
		{
			if( MapDef.isTimerDownloadEnd == false )
			{
				return;
			}
		}
		else if( dbTimerUnitProduct.IsGetTimerAllFinish() == false )
		{
			return;
		}
		long elapedTime = Timer.ElapsedMilliSec(ref elapsedFraction);

		// All 20 production slots are checked; only those in CND_TRAINING tick.
		for( int i = 0; i < 20; i++ )
		{
			if( GameResData.unitProductData[i].cnd != CND_TRAINING )
			{
				continue;
			}

			// A slot left with 300 ms during a 500 ms frame goes to -200, is clamped to 0 and
			// becomes CND_RAISE.
			GameResData.unitProductData[i].timerNow -= elapedTime;
			if( GameResData.unitProductData[i].timerNow > 0 )
			{
				continue;
			}

			// 時間切れ
			GameResData.unitProductData[i].timerNow = 0;
			GameResData.unitProductData[i].cnd = CND_RAISE;
			if( mapPlantList != null )
			{
				// Slot position to plant list ID; -1 means no plant, and the notification is
				// skipped.
				int plantListID = GameResData.GetPlantListID(GameResData.unitProductData[i].posX, GameResData.unitProductData[i].posY);
				if( plantListID != -1 )
				{
					mapPlantList.CompleteTimeLimit_UnitProduct(plantListID);
				}
			}
		}
	}

	public void SetTimer(int upID)
	{
		// Only a slot in CND_UNUSED can be started; any other state is logged and left as is.
		if( GameResData.unitProductData[upID].cnd != CND_UNUSED )
		{
			Debug.Log("***UnitProducting ... upID = " + upID);
			return;
		}
		GameResData.unitProductData[upID].timerNow = GameResData.unitProductData[upID].timerMax;
		GameResData.unitProductData[upID].cnd = CND_TRAINING;
	}

	public void SetTimer(int upID, int timernow)
	{
		if( GameResData.unitProductData[upID].cnd != CND_UNUSED )
		{
			Debug.Log("***UnitProducting ... upID = " + upID);
			return;
		}
		GameResData.unitProductData[upID].timerNow = timernow;
		GameResData.unitProductData[upID].cnd = CND_TRAINING;
	}

	public void SetTimerMax(int upID, int unit_id)
	{
		// buildTime is in seconds and is stored in milliseconds: 45 becomes 45000.
		GameResData.unitProductData[upID].timerMax = DB_UnitData.tbl[unit_id].buildTime * 1000;
	}

	public long GetTimerMax(int upID)
	{
		return GameResData.unitProductData[upID].timerMax;
	}

	public long GetTimerNow(int upID)
	{
		return GameResData.unitProductData[upID].timerNow;
	}

	public int GetCond(int upID)
	{
		return GameResData.unitProductData[upID].cnd;
	}

	public int GetUnitID(int upID)
	{
		return GameResData.unitProductData[upID].unitID;
	}

	public void SetCondComplete(int upID)
	{
		// Both this and SetCondUnused leave the slot CND_UNUSED, so SetTimer can start it again.
		GameResData.unitProductData[upID].cnd = CND_UNUSED;
	}

	public void SetCondUnused(int upID)
	{
		GameResData.unitProductData[upID].cnd = CND_UNUSED;
	}

	public void ProductNewUnit(int upID, int unit_id)
	{
		// Refills the countdown from timerMax before the database call, without changing the
		// slot's condition.
		GameResData.unitProductData[upID].timerNow = GameResData.unitProductData[upID].timerMax;
		dbAccessUnitProduct.SetTimer(upID, unit_id);
	}

	public void SetProductComplete(int upID, bool map_flag)
	{
		dbAccessUnitProduct.SetComplete(upID, map_flag);
	}

	public void SetProductFinish(int upID)
	{
		// Asks the database only when the countdown is exactly 0, the value Update writes on
		// expiry.
		if( GameResData.unitProductData[upID].timerNow == 0 )
		{
			dbAccessUnitProduct.GetTimer(upID);
		}
	}

	public long GetSelTimerMax()
	{
		// Reads the slot chosen by MapDef.selTimerID.
		return GameResData.unitProductData[MapDef.selTimerID].timerMax;
	}

	public long GetSelTimerNow()
	{
		return GameResData.unitProductData[MapDef.selTimerID].timerNow;
	}

	public static UnitProduct GetInstance()
	{
		// Found by GameObject name; returns null when no object has that name.
		GameObject obj = GameObject.Find("TimerUnitProduct");
		if( obj != null )
		{
			return obj.GetComponent<UnitProduct>();
		}
		return null;
	}

	void OnApplicationPause(bool isSleep)
	{
		Debug.Log("OnApplicationPause ->" + isSleep);
		// Resuming (isSleep false) redownloads the timers unless entry loading or start-up is
		// under way or this is the map instance.
		if( isSleep || isCalledEntryLoading || isStarting )
		{
			return;
		}

		if( !isMap )
		{
			StartCoroutine(Download());
		}
	}

	void OnEntryLoading()
	{
		Debug.Log("call UnitProduct.OnEntryLoading()");
		// Blocks all further countdowns in Update from now on.
		isCalledEntryLoading = true;
	}
}
