/*
 * Counts down stock-plant timers held in GameResData: per-plant upgrade timers, plus per-type
 * boost and production timers for the three types. With isMap set, it waits for
 * MapDef.isTimerDownloadEnd and runs all three kinds. Otherwise it downloads the stock-plant
 * timers itself in Awake and runs only boost and production once that finishes. Each frame the
 * elapsed milliseconds are read once and subtracted in every update step.
 */
using UnityEngine;
using System.Collections;


public class TimerStockPlant : MonoBehaviour {

	public const int CND_UNUSED	  = 0;
	public const int CND_USEING   = 1;

	public const int CND_UP_UNUSED   = 0;
	public const int CND_UP_UPGRADE  = 1;
	public const int CND_UP_CMP_WAIT = 2;

	/// <summary>
	/// Picks map mode or standalone mode; it must be set before Awake, which reads it.
	/// </summary>
	public bool isMap;

	/// <summary>
	/// Fetched in Start only in map mode; Upgrade uses it and is reached only through the map-mode
	/// update.
	/// </summary>
	MapPlantList mapPlantList;
	public DB_TimerStockPlant dbTimerStockPlant;
	bool isDownloadFinish = false;
	long elapedTime;
	private float elapsedFraction;						// 経過時間の端数（ミリ秒未満）
	
	void Awake()
	{
		if(isMap) return;
		
		Debug.Log("<<<< TimerStockPlant Download Start >>>>"); 
		isDownloadFinish = false;
		
		StartCoroutine(DownloadTimerStockPlant());
	
	}
	
	IEnumerator DownloadTimerStockPlant()
	{
		yield return StartCoroutine(dbTimerStockPlant.GetTimerAll());
		isDownloadFinish = true;
		
		Debug.Log("<<<< TimerStockPlant Download End >>>>"); 
	}
	
	void Start () {
		if(isMap)
			mapPlantList = MapPlantList.GetInstance();
	}
	
	void Update () {
		elapedTime = Timer.ElapsedMilliSec(ref elapsedFraction);
		
		if(isMap)
			UpdateInMap();
		else
			UpdateInUnitMake();
	}

	void UpdateInMap()
	{
	
		if(!MapDef.isTimerDownloadEnd) return;
			
		Update_TimerUpgrade();
		Update_TimerBoost();
		Update_TimerResource();

	}

	void UpdateInUnitMake()
	{
		if(!isDownloadFinish) return;
		
		Update_TimerBoost();
		Update_TimerResource();
	}


	private void Update_TimerUpgrade()
	{

		// Scans 30 entries; an entry at position (0, 0) counts as empty and is skipped.
		for(int i = 0; i < 30; i++){
			if(GameResData.stockPlantData[i].posX == 0 && GameResData.stockPlantData[i].posY == 0) continue;
			if(GameResData.stockPlantData[i].cnd == CND_UP_UPGRADE){
				GameResData.stockPlantData[i].timerNow -= elapedTime;
				// At zero the timer is clamped and the entry moves to CND_UP_CMP_WAIT, so later
				// frames no longer count it down.
				if(GameResData.stockPlantData[i].timerNow <= 0){
					GameResData.stockPlantData[i].timerNow = 0;					
					Upgrade(i);
				}					
			}
			else if(GameResData.stockPlantData[i].cnd == CND_UP_CMP_WAIT) continue;
		}
	}

	void Update_TimerBoost()
	{
		for(int i = 0; i < 3; i++){
			// Types with no active boost are skipped; when a boost runs out, BoostEnd restores
			// timerMax from DB_UniversalData.
			if(GameResData.stockPlantTypeData[i].boostTimerNow <= 0) continue;
			
			GameResData.stockPlantTypeData[i].boostTimerNow -= elapedTime;
			if(GameResData.stockPlantTypeData[i].boostTimerNow <= 0){
				GameResData.stockPlantTypeData[i].boostTimerNow = 0;
				BoostEnd(i);
			}
		}

	}
	
	void Update_TimerResource()
	{

		for(int i = 0; i < 3; i++){
			// A type produces only while it is CND_USEING with time left. For example, timerNow 50
			// with 80 ms elapsed drops to -30 and is clamped to 0; AddStock then adds one unit and
			// restarts from timerMax, so the extra 30 ms are dropped.
			if(GameResData.stockPlantTypeData[i].cnd == CND_USEING && GameResData.stockPlantTypeData[i].timerNow > 0){
				GameResData.stockPlantTypeData[i].timerNow -= elapedTime;
				if(GameResData.stockPlantTypeData[i].timerNow <= 0){
					GameResData.stockPlantTypeData[i].timerNow = 0;
					
					AddStock(i);
				}					
			}
		}

	}

	void Upgrade(int listID)
	{
		Debug.Log("UpGrade Complete");	
		
		GameResData.stockPlantData[listID].cnd = CND_UP_CMP_WAIT;

		int listID_sp = GameResData.GetPlantListID(GameResData.stockPlantData[listID].posX , GameResData.stockPlantData[listID].posY);
		if(listID_sp != -1)
			mapPlantList.CompleteTimeLimit_StockPlant(listID_sp);

	}

	/// <summary>
	/// Types 0, 1 and 2 feed resTG, resSW and resPS; a resource already at resLimit_now gets
	/// nothing, but the timer still restarts.
	/// </summary>
	void AddStock(int stkPltType)
	{
		switch(stkPltType){
		case 0:	
			if(GameResData.resTG < GameResData.resLimit_now)
				GameResData.resTG ++;
			break;
		case 1:	
			if(GameResData.resSW < GameResData.resLimit_now)
				GameResData.resSW ++;
			break;
		case 2:	
			if(GameResData.resPS < GameResData.resLimit_now)
				GameResData.resPS ++;
			break;
		}
		
		GameResData.stockPlantTypeData[stkPltType].timerNow = GameResData.stockPlantTypeData[stkPltType].timerMax;
	}


	void BoostEnd(int stkPltType)
	{
		// Only timerMax changes, so the running timerNow keeps its remaining time and the restored
		// maximum applies from the next restart in AddStock.
		GameResData.stockPlantTypeData[stkPltType].timerMax = DB_UniversalData.GetStkPlantTimerMax(stkPltType);
	}

	/// <summary>
	/// Resets both the maximum and the current production timer to the DB_UniversalData value,
	/// which starts a fresh cycle.
	/// </summary>
	public void SetTimerMax(int stkPltType)
	{
		GameResData.stockPlantTypeData[stkPltType].timerMax = DB_UniversalData.GetStkPlantTimerMax(stkPltType);
		GameResData.stockPlantTypeData[stkPltType].timerNow = GameResData.stockPlantTypeData[stkPltType].timerMax;
	}
	
	public long GetUpgradeTimerMax(int listID)
	{
		return GameResData.stockPlantData[listID].timerMax;
	}

	public long GetUpgradeTimerNow(int listID)
	{
		return GameResData.stockPlantData[listID].timerNow;
	}

	/// <summary>
	/// Indexes by MapDef.selTimerID, which the caller must have set to a valid stockPlantData
	/// index.
	/// </summary>
	public long GetSelUpgradeTimerMax()
	{
		return GameResData.stockPlantData[MapDef.selTimerID].timerMax;
	}

	public long GetSelUpgradeTimerNow()
	{
		return GameResData.stockPlantData[MapDef.selTimerID].timerNow;
	}

	public void SetUpgradeTimerFinish(int listID)
	{
		// The upgrade loop counts down only entries in CND_UP_UPGRADE, so this entry stays idle.
		GameResData.stockPlantData[listID].cnd = CND_UP_UNUSED;
	}
	
	public bool IsDownloadFinish()
	{
		return isDownloadFinish;
	}

}
