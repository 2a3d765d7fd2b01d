using UnityEngine;

public class TimerUpgradeNum : MonoBehaviour
{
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
		
		GameResData.assetSameUpgradeNumData.timerNow -= (long)(Time.deltaTime * 1000);
		if(GameResData.assetSameUpgradeNumData.timerNow <= 0){
			GameResData.assetSameUpgradeNumData.timerNow = 0;				
			GameResData.assetSameUpgradeNumData.upgradeNum = 2;
		}	
	}
}
