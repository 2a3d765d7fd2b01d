/*
 * Fetches timer and resource data from the DB_ classes in a fixed sequence, then pushes it into
 * the map objects and hides the loading indicator. Awake runs the first pass, and after the first
 * pass has ended each resume from pause reruns the whole sequence through DownloadAllAgain.
 * MapDef.isTimerDownloadEnd is false while a pass runs, and the timer components wait on it before
 * counting down. After a rerun, MapDef.gameMode decides the final value of MapDef.menuUItouchFlag.
 */
using UnityEngine;
using System.Collections;

public class TimerDownload : MonoBehaviour {

	private bool isFirstDownloadEnd = false;

	public DB_ResourceData dbResourceData;
	public DB_TimerAssetBuild dbTimerAssetBuild;
	public DB_TimerAssetCollect dbTimerAssetCollect;
	public DB_TimerAreaExp dbTimerAreaExp;
	public DB_TimerStockPlant dbTimerStockPlant;
	public DB_TimerStorage dbTimerStorage;
	public DB_TimerUnitProduct dbTimerUnitProduct;
	public DB_TimerUnitEvolution dbTimerUnitEvolution;
	public DB_MapBattleInfo dbMapBattleInfo;
	public DB_TimerUpgradeNum dbTimerUpgradeNum;

	public GameMain gameMain;
	public MapPlantList mapPlantList;
	public MapArea mapArea;
	public MapPlant mapPlant;
	public AttackBalloon attackBalloon;

	private CommonLoadingIndicatorController cmnLoadingIndicatorCtrl;
	private LevelUpMan mLevelUpMan;
	
	private bool isCalledEntryLoading = false;

	void Awake()
	{	
		Debug.Log("---- TimerDownload : Awake_start");
		MapDef.isTimerDownloadEnd = false;
		MapDef.menuUItouchFlag    = true;	
		
		cmnLoadingIndicatorCtrl = CommonLoadingIndicatorController.GetInstance();
		cmnLoadingIndicatorCtrl.SetDrawFlag(true);
	
		// StartCoroutine runs DownloadAll up to its first yield before returning, so gameMode
		// becomes 6 only after the first request has begun.
		StartCoroutine(DownloadAll());

		MapDef.gameMode = 6;
	}

	/// <summary>
	/// Each step yields on the nested coroutine and then also polls its finish flag once per frame,
	/// so the next request starts only after the previous one reports completion.
	/// </summary>
	IEnumerator DownloadAll()
	{
		yield return StartCoroutine(dbResourceData.ShopPaymentDistribution());

		while(!dbResourceData.IsShopPaymentDistributionFinish()){
			yield return 0;	
		}
		
		yield return StartCoroutine(dbTimerAssetBuild.GetTimerAll());
		
		while(!dbTimerAssetBuild.IsGetTimerAllFinish()){
			yield return 0;			
		}

		yield return StartCoroutine(dbTimerAssetCollect.GetTimerAll());
		
		while(!dbTimerAssetCollect.IsGetTimerAllFinish()){
			yield return 0;			
		}

		yield return StartCoroutine(dbTimerAreaExp.GetTimerAll());
		
		while(!dbTimerAreaExp.IsGetTimerAllFinish()){
			yield return 0;			
		}
		
		yield return StartCoroutine(dbTimerStockPlant.GetTimerAll());
		
		while(!dbTimerStockPlant.IsGetTimerAllFinish()){
			yield return 0;			
		}		

		yield return StartCoroutine(dbTimerUnitProduct.GetTimerAll());
		
		while(!dbTimerUnitProduct.IsGetTimerAllFinish()){
			yield return 0;			
		}
		
		yield return StartCoroutine(dbTimerUnitEvolution.GetTimerAll());
		
		while(!dbTimerUnitEvolution.IsGetTimerAllFinish()){
			yield return 0;			
		}					

		yield return StartCoroutine(dbTimerStorage.GetTimerAll());
		
		while(!dbTimerStorage.IsGetTimerAllFinish()){
			yield return 0;			
		}

		yield return StartCoroutine(dbMapBattleInfo.GetAll());
		
		while(!dbMapBattleInfo.IsGetAllFinish()){
			yield return 0;			
		}		

		yield return StartCoroutine(dbTimerUpgradeNum.Download());
		while(!dbTimerUpgradeNum.IsDownloadFinish()){
			yield return 0;
		}
				
		Debug.Log("**** Timer Download All End ****");
		
		// Runs only after all ten downloads have finished.
		mapPlantList.LoadTimerPlantList();

		mapPlantList.LoadTimerUnitProduct();

		mapPlantList.LoadTimerUnitEvolution();	
		
		mapPlantList.LoadTimerStorage();

		mapPlantList.LoadTimerStockPlant();	
		
		// mapArea.Init runs on the first pass only; reruns skip it.
		if(!isFirstDownloadEnd){
			mapArea.Init();
		}
		
		attackBalloon.Load();
	
		cmnLoadingIndicatorCtrl.SetDark(false);
		cmnLoadingIndicatorCtrl.SetDrawFlag(false);
		
		// Lets TimerStorage, TimerUpgradeNum and map-mode TimerStockPlant count down again.
		MapDef.isTimerDownloadEnd = true;
		
		if(!isFirstDownloadEnd){
			isFirstDownloadEnd = true;
			MapDef.menuUItouchFlag = false;
			gameMain.StartMission();
			mapPlant.SetClipping();
		}else{
			switch(MapDef.gameMode){
			case 0:
			case 1:
			case 2:
				// mLevelUpMan is looked up once in Start; while a LevelUpMan exists and is open,
				// the flag stays true.
				if(mLevelUpMan != null && mLevelUpMan.open){
					MapDef.menuUItouchFlag = true;
				}else{
					MapDef.menuUItouchFlag = false;
				}
				break;
			case 3:
			case 4:
				mapPlant.SetBalloonHideAll();
				mapPlant.SetLevelHideAll();
				
				MapDef.menuUItouchFlag = false;
				break;
			case 5:
				MapDef.menuUItouchFlag = false;
				MapDef.gameMode = 1;
				break;
			case 6:
			case 7:
			case 8:
			case 9:
				MapDef.menuUItouchFlag = true;
				break;
			case 20:
				// Restores the mode saved in gameModeOld; after this case the flag is always
				// false.
				MapDef.gameMode = MapDef.gameModeOld;
				if(MapDef.menuUItouchFlag){
					MapDef.menuUItouchFlag = false;
				}
				Debug.Log("TimerDownload End : gameMode = " + MapDef.gameMode + " menuUItouchFlag = " + MapDef.menuUItouchFlag);			
				break;
			case 30:
				if(MapDef.menuUItouchFlag){
					MapDef.menuUItouchFlag = false;
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Start runs after Awake, so cmnLoadingIndicatorCtrl is already fetched here.
	/// </summary>
	void Start () {
		cmnLoadingIndicatorCtrl.Draw(true);
		mLevelUpMan = FindObjectOfType(typeof(LevelUpMan)) as LevelUpMan;
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Only a resume (isSleep false) can reload, and only when OnEntryLoading has not been called
	/// and the first pass from Awake has completed.
	/// </summary>
	void OnApplicationPause(bool isSleep)
	{
		Debug.Log("TimerDownload.OnApplicationPause ->" + isSleep);
		if(isSleep)
			return;		

		if(isCalledEntryLoading)
			return;			
		
		if(isFirstDownloadEnd){
			cmnLoadingIndicatorCtrl.SetDrawFlag(true);
			StartCoroutine(DownloadAllAgain());
		}
	}
	
	IEnumerator DownloadAllAgain()
	{
		if(isCalledEntryLoading)
			yield break;

		MapDef.isTimerDownloadEnd = false;
		MapDef.menuUItouchFlag    = true;
		
		cmnLoadingIndicatorCtrl.Draw(true);
		
		// Waits, checking once per frame, until Define.isAccessingDB is false, so the rerun does
		// not begin during another database access.
		while(Define.isAccessingDB){
			Debug.Log("&&&&&&&&&&&&& isAccessingDB = " + Define.isAccessingDB);
			yield return 0;	
		}
		yield return StartCoroutine(DownloadAll());
	}
	
	public bool IsEndTimerDownload()
	{
		return MapDef.isTimerDownloadEnd;
	}
	
	private void OnEntryLoading()
	{
		Debug.Log("call TimerDownload.OnEntryLoading()");
		// Once set, resumes no longer start a rerun.
		isCalledEntryLoading = true;
	}
}
