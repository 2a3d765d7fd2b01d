/*
 * Counts down unit evolution timers kept in GameResData.unitEvolutionData and marks an entry
 * raised when its time runs out. On the map the timers are read once MapDef.isTimerDownloadEnd is
 * set; elsewhere this component fetches them itself through dbTimerUnitEvolution, at wake and
 * again on resume. SetTimer starts an entry only from the unused state, Update ticks it, and then
 * the map plant at the entry's position is notified. After OnEntryLoading the countdown stops for
 * good.
 */
using UnityEngine;
using System.Collections;

//管理しているユニット進行状況確認クラス
public class UnitEvo : MonoBehaviour
{
	// cond
	public const int CND_UNUSED = 0;
	public const int CND_TRAINING = 1;
	public const int CND_RAISE = 2;
	public const int CND_COMPLETE = 3;
	/// <summary>
	/// Names for the first three condition values, where REQUEST is unused, TRADING is training and
	/// FINISHED is raised.
	/// </summary>
	public enum COND { REQUEST = CND_UNUSED, TRADING = CND_TRAINING, FINISHED = CND_RAISE }

	public DBAccess_UnitEvolution dbAccessUnitEvolution;
	public DB_TimerUnitEvolution dbTimerUnitEvolution;
	/// <summary>
	/// Set on the map scene, where the timer download is driven elsewhere and read through MapDef.
	/// </summary>
	public bool isMap;

	private MapPlantList mapPlantList;
	private bool isCalledEntryLoading;
	private float elapsedFraction;						// 経過時間の端数（ミリ秒未満）

	public bool isStarting;

	void Awake ()
	{
		if( !isMap )
		{
			StartCoroutine(Download());
		}
	}

	private IEnumerator Download()
	{
		yield return StartCoroutine(dbTimerUnitEvolution.GetTimerAll());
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

		if( isMap )
		{
			if( MapDef.isTimerDownloadEnd == false )
			{
				return;
			}
		}
		else if( dbTimerUnitEvolution.IsGetTimerAllFinish() == false )
		{
			return;
		}
		// Milliseconds since the previous call, subtracted from every training entry.
		long elapedTime = Timer.ElapsedMilliSec(ref elapsedFraction);

		// Only the first entry (index 0) is counted down.
		for( int i = 0; i < 1; i++ )
		{
			if( GameResData.unitEvolutionData[i].cnd != CND_TRAINING )
			{
				continue;
			}

			GameResData.unitEvolutionData[i].timerNow -= elapedTime;
			// Overshoot is clamped: 1500 ms left with a 2000 ms frame gives -500, which is set to
			// 0 and the entry becomes CND_RAISE.
			if( GameResData.unitEvolutionData[i].timerNow > 0 )
			{
				continue;
			}

			// 時間切れ
			GameResData.unitEvolutionData[i].timerNow = 0;
			GameResData.unitEvolutionData[i].cnd = CND_RAISE;
			if( mapPlantList != null )
			{
				// The entry's map position is turned into a plant list ID; -1 means no plant is
				// there and nothing is notified.
				int plantListID = GameResData.GetPlantListID(GameResData.unitEvolutionData[i].posX, GameResData.unitEvolutionData[i].posY);
				if( plantListID != -1 )
				{
					mapPlantList.CompleteTimeLimit_UnitEvolution(plantListID);
				}
			}
		}
	}

	public void SetTimer(int upID)
	{
		// Starting an entry that is already in use is refused and logged, so a running timer is
		// never restarted.
		if( GameResData.unitEvolutionData[upID].cnd != CND_UNUSED )
		{
			Debug.Log("***unitEvoing ... upID = " + upID);
			return;
		}
		GameResData.unitEvolutionData[upID].timerNow = GameResData.unitEvolutionData[upID].timerMax;
		GameResData.unitEvolutionData[upID].cnd = CND_TRAINING;
	}

	public void SetTimer(int upID, int timernow)
	{
		if( GameResData.unitEvolutionData[upID].cnd != CND_UNUSED )
		{
			Debug.Log("***unitEvoing ... upID = " + upID);
			return;
		}
		GameResData.unitEvolutionData[upID].timerNow = timernow;
		GameResData.unitEvolutionData[upID].cnd = CND_TRAINING;
	}

	public void SetTimerMax(int upID, int unit_id)
	{
		// The table time is in seconds and is stored in milliseconds, so 30 becomes 30000.
		GameResData.unitEvolutionData[upID].timerMax = DB_UnitData.tbl[unit_id].evolveTime * 1000;
	}

	public long GetTimerMax(int upID)
	{
		return GameResData.unitEvolutionData[upID].timerMax;
	}

	public long GetTimerNow(int upID)
	{
		return GameResData.unitEvolutionData[upID].timerNow;
	}

	public int GetCond(int upID)
	{
		return GameResData.unitEvolutionData[upID].cnd;
	}

	public void SetCondComplete(int upID)
	{
		GameResData.unitEvolutionData[upID].cnd = CND_RAISE;
	}

	public void SetCondUnused(int upID)
	{
		GameResData.unitEvolutionData[upID].cnd = CND_UNUSED;
	}

	public void SetEvolutionComplete(int upID, bool map_flag)
	{
		dbAccessUnitEvolution.SetComplete(upID, map_flag);
	}

	public void SetEvolutionFinish(int upID)
	{
		// Only an entry whose countdown reached exactly 0 asks the database, which Update ensures
		// on expiry.
		if( GameResData.unitEvolutionData[upID].timerNow == 0 )
		{
			dbAccessUnitEvolution.GetTimer(upID);
		}
	}

	public long GetSelTimerMax()
	{
		// Reads the entry chosen by MapDef.selTimerID.
		return GameResData.unitEvolutionData[MapDef.selTimerID].timerMax;
	}

	public long GetSelTimerNow()
	{
		return GameResData.unitEvolutionData[MapDef.selTimerID].timerNow;
	}

	public static UnitEvo GetInstance()
	{
		// Found by GameObject name; returns null when that object is absent.
		GameObject obj = GameObject.Find("TimerUnitEvo");
		if( obj != null )
		{
			return obj.GetComponent<UnitEvo>();
		}
		return null;
	}

	void OnApplicationPause(bool isSleep)
	{
		Debug.Log("OnApplicationPause ->" + isSleep);
		// Only a resume (isSleep false) outside entry loading and start-up downloads the timers
		// again, and only when not on the map.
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
		Debug.Log("call UnitEvo.OnEntryLoading()");
		isCalledEntryLoading = true;
	}
}
