/*
 * Counts down the upgrade and surprise-attack timers of the ten storage entries in GameResData
 * once MapDef.isTimerDownloadEnd is set, and reports expirations to MapPlantList and
 * DB_TimerStorage. SetTimer puts an entry in CND_UPGRADE, expiry moves it to CND_CMP_WAIT, and
 * SetCondComplete returns it to CND_UNUSED.
 */
using UnityEngine;

public class TimerStorage : MonoBehaviour {

	public const int CND_UNUSED     = 0;
	public const int CND_UPGRADE    = 1;
	public const int CND_CMP_WAIT   = 2;
	public const int CND_COMPLETE   = 3;
	
	public DB_TimerStorage dbTimerStorage;

	MapPlantList mapPlantList;
	private float elapsedFraction;						// 経過時間の端数（ミリ秒未満）
	
	void Start () {
		mapPlantList = MapPlantList.GetInstance();
	}
	
	void Update () {
		if(!MapDef.isTimerDownloadEnd) return;
		long elapedTime = Timer.ElapsedMilliSec(ref elapsedFraction);
		
		
		for(int i = 0; i < 10; i++){
			if(GameResData.storageData[i].cnd == CND_UPGRADE){
				GameResData.storageData[i].timerNow -= elapedTime;
				if(GameResData.storageData[i].timerNow <= 0){
					GameResData.storageData[i].timerNow = 0;					
					UpGrade(i);						
				}
			}else if(GameResData.storageData[i].cnd == CND_CMP_WAIT) continue;
			else{
				if(GameResData.storageData[i].supAtkTimerNow > 0){
					GameResData.storageData[i].supAtkTimerNow -= elapedTime;
					if(GameResData.storageData[i].supAtkTimerNow <= 0){
						GameResData.storageData[i].supAtkTimerNow = 0;					
						SupriseAttack(i);						
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses mapPlantList from Start, so it must not run before Start; a position with no plant-list
	/// entry (-1) gets no notification.
	/// </summary>
	public void UpGrade(int listID)
	{
		Debug.Log("UpGrade Complete");	
		
		GameResData.storageData[listID].cnd = CND_CMP_WAIT;
		
		int listID_sp = GameResData.GetPlantListID(GameResData.storageData[listID].posX , GameResData.storageData[listID].posY);
		if(listID_sp != -1)
			mapPlantList.CompleteTimeLimit_Storage(listID_sp);
	}

	public bool IsTimerComplete(int listID)
	{
		if(GameResData.storageData[listID].cnd == CND_CMP_WAIT)	return true;
		else return false;	
	}

	public void SupriseAttack(int listID)
	{
		int posX = GameResData.storageData[listID].posX;
		int posY = GameResData.storageData[listID].posY;
		
		// Notifies the map first, then asks DB_TimerStorage to start the attack at the same
		// position.
		mapPlantList.CompleteSupAtk_Storage(posX , posY);
		
		dbTimerStorage.StartSurpriseAttack(posX,posY);
	}
	
	/// <summary>
	/// Returns -1 when no storage entry sits at the given map position.
	/// </summary>
	public int GetCnd(int mapPosX , int maposY)
	{
		int listID = GameResData.GetStorageDataListID(mapPosX , maposY);
		if(listID != -1) return GameResData.storageData[listID].cnd ;
		
		return -1;			
	}	
	
	public void SetTimer(int uID , int timernow)
	{
		GameResData.storageData[uID].timerNow = timernow;
		GameResData.storageData[uID].cnd = CND_UPGRADE;
	}
	
	public void SetCondComplete(int upID)
	{
		GameResData.storageData[upID].cnd = CND_UNUSED;
	}
	
	public long GetTimerNow(int upID){
		return GameResData.storageData[upID].timerNow;	
	}
	
	public long GetSelTimerMax()
	{		
		return GameResData.storageData[MapDef.selTimerID].timerMax;
	}
	public long GetSelTimerNow()
	{		
		return GameResData.storageData[MapDef.selTimerID].timerNow;
	}
}
