/*
 * Counts down GameResData.assetSameUpgradeNumData.timerNow once MapDef.isTimerDownloadEnd is set;
 * at zero it is clamped and upgradeNum is set to 2. Elapsed time is read only while the timer is
 * still positive.
 */
using UnityEngine;

public class TimerUpgradeNum : MonoBehaviour
{
	private float elapsedFraction;						// 経過時間の端数（ミリ秒未満）

	public TimerUpgradeNum()
	{
	}

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if(!MapDef.isTimerDownloadEnd) return;

		if(GameResData.assetSameUpgradeNumData.timerNow <= 0){
			return;
		}
		
		long elapedTime = Timer.ElapsedMilliSec(ref elapsedFraction);
		GameResData.assetSameUpgradeNumData.timerNow -= elapedTime;
		if(GameResData.assetSameUpgradeNumData.timerNow <= 0){
			GameResData.assetSameUpgradeNumData.timerNow = 0;				
			GameResData.assetSameUpgradeNumData.upgradeNum = 2;
		}	
	}
}
