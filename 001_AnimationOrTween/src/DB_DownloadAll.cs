/*
 * Runs the startup download sequence as one coroutine. For each data set it adds a loader
 * component to this GameObject, runs that loader's download, then polls its finish check before
 * moving on, so the stages run strictly one after another. The static isEnd flag is shared by
 * every instance. It is cleared when a run starts and set when the last stage ends, and Start
 * skips downloading when it is already true. Update copies barVolume into the slider once the
 * asset bundle stage is done. Once isEnd is set, Update calls NextSeq, which hands off to the
 * title sequence a single time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DB_DownloadAll : MonoBehaviour
{
	/// <summary>
	/// Matches the 27 barVolume increments made when the mission block runs. When that block is
	/// skipped the count is 24, and the check at the end of Download clamps barVolume to this
	/// value.
	/// </summary>
	private const float barVolumeMax = (float)27;

	/// <summary>
	/// Static, so every instance shares it and it keeps its value for the life of the process.
	/// Start, StartDownload, Download and IsEnd all read or write it.
	/// </summary>
	public static bool isEnd = false;

	private DB_ResourceData dbResouceData;
	private DB_PayItem dbPayItem;
	private DB_AreaData dbAreaData;
	private DB_BattleUnitData dbBattleUnitdata;
	private DB_DeckData dbDeckData;
	private DBAccess_UniversalData dbUniversalData;
	private DB_PlantList dbPlantList;
	private DB_TimerAssetBuild dbTimerAssetBuild;
	private DB_TimerAssetCollect dbTimerAssetCollect;
	private DB_AvatarData dbAvatarData;
	private DB_AvatarHaveWeapon dbAvatarHaveWeapon;
	private DB_MafiaPost dbMafiaPost;
	private DB_MafiaStatusOnInit dbMafiaStatusOnInit;
	private MissionDownload missionDL;
	private DB_MapBattleInfo dbMapBattleInfo;
	private DB_Tips dbTips;
	private DB_BustUpChara dbBustUpChara;
	private DB_ExpLvData dbExpLvData;
	private DB_StockPlantData dbStockPlantData;
	private DB_LocalNotification dbLocalNotification;
	AssetBundleDownload assetBundleDownload;
	private GameObject go;
	public GameObject loading;
	UISlider slider;
	LoadingIndicator indicator;
	/// <summary>
	/// Guards NextSeq so the hand-off runs once, even though Update sees isEnd true on every later
	/// frame.
	/// </summary>
	private bool isNext = false;
	/// <summary>
	/// Stays false until the asset bundle stage finishes. Until then the bar is driven through
	/// AssetBundleDownload, which received the loading object, and Update leaves the slider alone.
	/// </summary>
	private bool isEndAssetBundle = false;
	/// <summary>
	/// Count of finished stages after the asset bundle stage. Update divides it by barVolumeMax,
	/// e.g. 9 done gives 9/27, about 0.33.
	/// </summary>
	private float barVolume = (float)0;

	// Use this for initialization
	void Start ()
	{
		Debug.Log("Seq_DownloadAll Start()");
		barVolume = (float)0;
		// The loading object is optional. Without it, slider and indicator stay null and progress
		// is simply not shown.
		if(loading != null)
		{
			slider = loading.GetComponent<UISlider>();
			indicator = loading.transform.FindChild("loading").GetComponent<LoadingIndicator>();
			indicator.setActive(true, false);
		}

		// When an earlier run already finished, no download starts here and Update moves straight
		// to NextSeq.
		if(!isEnd)
		{
			isNext = false;
			name = "DB_DownloadAll";
			StartDownload ();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(slider != null && isEndAssetBundle)
		{
			slider.sliderValue = barVolume / barVolumeMax;
		}

		if ( IsEnd () ) {

			NextSeq();
		}
	}

	void NextSeq()
	{
		if (!isNext)
		{
			Debug.Log("Seq_DownloadAll end");
			// The title sequence is entered only when the loading screen's next sequence is
			// Download. isNext is set either way, so this runs once.
			if (Loading.nextSeq == SeqList.Download) {
				SeqList.Title.EntryLoading(true);
			}
			isNext = true;
		}
	}

	public void StartDownload()
	{
		Debug.Log("Seq_DownloadAll StartDownload()");

		// An existing mission counter's MissionInfo object is destroyed before the run. Download
		// later loads mission data only when MissionClearCounter.GetInstance() returns null.
		if (MissionClearCounter.GetInstance() != null) {
			GameObject g = GameObject.Find ("MissionInfo");
			GameObject.Destroy (g);
		}

		// Resets shared game data before the stages refill it.
		GameResData.Init ();
		// Cleared here so that anything polling IsEnd waits for this new run.
		isEnd = false;
		isNext = false;
		StartCoroutine ( Download () );
	}

	private float count;

	/// <summary>
	/// Adds each frame's time to count and reports true once more than one second has passed. count
	/// must be reset before each new wait.
	/// </summary>
	private bool counter(){

		count += Time.deltaTime;
		if (count > 1f)
			return true;

		return false;
	}

	IEnumerator Download ()
	{

		count = 0f;
		// Waits just over one second before the first request. Yielding a float only resumes the
		// coroutine on the next frame.
		while (!counter()) {
			yield return count;
		}

		isEnd = false;

		GameObject go = gameObject;

		// ----アセットバンドル----- //
		assetBundleDownload = go.AddComponent<AssetBundleDownload>();
		assetBundleDownload.GetLoadingBar(loading);
		// Each stage first awaits the loader's own coroutine, then polls its finish check every
		// frame. The poll holds the sequence while the loader is still unfinished, for example
		// after a failure whose retry starts a fresh download outside the awaited coroutine.
		yield return StartCoroutine(assetBundleDownload.DLStart());
		while(!assetBundleDownload.isFinish) { yield return 0; }
		// The slider is reset to empty, and from here on Update shows barVolume/barVolumeMax.
		if(slider != null)
		{
			slider.sliderValue = 0;
			isEndAssetBundle = true;
		}

		// リソースデータ
		dbResouceData = go.AddComponent<DB_ResourceData>();
		yield return StartCoroutine(dbResouceData.Download());
		while( !dbResouceData.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// 支払いアイテム
		dbPayItem = go.AddComponent<DB_PayItem>();
		yield return StartCoroutine(dbPayItem.GetItem());
		while( !dbPayItem.IsGetItemFinish() ) { yield return 0; }
		barVolume++;

		// 支払いアイテムのエフェクト取得
		yield return StartCoroutine(dbPayItem.GetItemEffect());
		while( !dbPayItem.IsGetItemEffectFinish() ) { yield return 0; }
		barVolume++;

		//花売りレートの取得
		yield return StartCoroutine(dbPayItem.GetGoldRate());
		while( !dbPayItem.IsGetGoldRateFinish() ) { yield return 0; }
		barVolume++;

		// エリアデータ
		dbAreaData = go.AddComponent<DB_AreaData>();
		yield return StartCoroutine(dbAreaData.Download());
		while( !dbAreaData.IsDownloadFinish() ) { yield return 0; }
		barVolume++;
		// アセットデータ
		DB_AssetData dbAssetData = go.AddComponent<DB_AssetData>();
		yield return StartCoroutine(dbAssetData.Download());
		while( !dbAssetData.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// ユニットデータ
		DB_UnitData dbUnitData = go.AddComponent<DB_UnitData>();
		yield return StartCoroutine(dbUnitData.Download());
		while( !dbUnitData.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		//アバターウェポンデータ
		DB_AvatarWeaponData dbAvatarWeaponData = go.AddComponent<DB_AvatarWeaponData>();
		yield return StartCoroutine(dbAvatarWeaponData.Download());
		while( !dbAvatarWeaponData.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		//アバターアーマーデータ
		DB_AvatarArmorData dbAvatarArmorData = go.AddComponent<DB_AvatarArmorData>();
		yield return StartCoroutine(dbAvatarArmorData.Download());
		while( !dbAvatarArmorData.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// 戦闘ユニットデータ
		dbBattleUnitdata = go.AddComponent<DB_BattleUnitData>();
		yield return StartCoroutine(dbBattleUnitdata.Download());
		while( !dbBattleUnitdata.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// デッキデータ
		dbDeckData = go.AddComponent <DB_DeckData>();
		yield return StartCoroutine(dbDeckData.Download());
		while( !dbDeckData.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// 設置物ダウンロード
		dbPlantList = go.AddComponent<DB_PlantList>();
		yield return StartCoroutine(dbPlantList.DownloadAll());
		while( !dbPlantList.IsDownloadAllFinish() ) { yield return 0; }
		barVolume++;

		// アバターデータ
		dbAvatarData = go.AddComponent<DB_AvatarData>();
		yield return StartCoroutine(dbAvatarData.Download());
		while( !dbAvatarData.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// アバターのウェポンデータ
		dbAvatarHaveWeapon = go.AddComponent<DB_AvatarHaveWeapon>();
		yield return StartCoroutine(dbAvatarHaveWeapon.Download());
		while( !dbAvatarHaveWeapon.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// マフィアの役職
		dbMafiaPost = go.AddComponent<DB_MafiaPost>();
		yield return StartCoroutine(dbMafiaPost.Download());
		while( !dbMafiaPost.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// ユニバーサルデータ
		//強化値リスト
		dbUniversalData = go.AddComponent<DBAccess_UniversalData>();
		yield return StartCoroutine(dbUniversalData.DownloadPowerupValue());
		while( !dbUniversalData.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		//進化値リスト
		yield return StartCoroutine(dbUniversalData.DownloadEvolutionValue());
		while( !dbUniversalData.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// マフィアステータス
		dbMafiaStatusOnInit = go.AddComponent<DB_MafiaStatusOnInit>();
		yield return StartCoroutine(dbMafiaStatusOnInit.Download());
		while( !dbMafiaStatusOnInit.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// Mission data adds three steps and runs only when no mission counter instance exists. The
		// MissionDownload component is added only if this object does not already hold one.
		if (MissionClearCounter.GetInstance() == null) {

			//ミッションの事前ロード
			if(!missionDL)
			{
				missionDL = go.AddComponent<MissionDownload>();
			}
			yield return StartCoroutine(missionDL.MissionDownloadStart());
			while( !missionDL.IsFinish() ) { yield return 0; }
			barVolume++;

			//ミッションのキャラ画像事前ロード
			yield return StartCoroutine(missionDL.BustUpDataDownload());
			while( !missionDL.IsFinish() ) { yield return 0; }
			barVolume++;

			MissionClearCounter.loadMissionInfo ();

			// GetInstance() is used here without a null check, so loadMissionInfo must leave an
			// instance in place.
			while (!MissionClearCounter.GetInstance ().IsFinish ()) {
				yield return 0;
			}
			barVolume++;
		}

		//戦闘位置情報 ロード
		dbMapBattleInfo = go.AddComponent<DB_MapBattleInfo>();
		yield return StartCoroutine(dbMapBattleInfo.GetAll());
		while( !dbMapBattleInfo.IsGetAllFinish() ) { yield return 0; }
		barVolume++;

		// tipsロード
		dbTips = go.AddComponent<DB_Tips>();
		yield return StartCoroutine(dbTips.DownList());
		while( !dbTips.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// ブストアップキャラロード
		dbBustUpChara = go.AddComponent<DB_BustUpChara>();
		yield return StartCoroutine(dbBustUpChara.DownBustUpChara());
		while( !dbBustUpChara.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// 経験値レベルデータ
		dbExpLvData = go.AddComponent<DB_ExpLvData>();
		yield return StartCoroutine(dbExpLvData.GetAll());
		while( !dbExpLvData.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		//級数プラント情報のロード
		dbStockPlantData = go.AddComponent<DB_StockPlantData>();
		yield return StartCoroutine(dbStockPlantData.Download());
		while( !dbStockPlantData.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// ローカル通知の取得
		dbLocalNotification = go.AddComponent<DB_LocalNotification>();
		yield return StartCoroutine(dbLocalNotification.GetData());
		while( !dbLocalNotification.IsDownloadFinish() ) { yield return 0; }
		barVolume++;

		// With the mission block the count reaches 27 and matches. Without it the count is 24, so
		// this logs an error and sets the bar to full.
		if (barVolume != barVolumeMax)
		{
			Debug.LogError("barVolume != barVolumeMax " + barVolume + "/" + barVolumeMax);
			barVolume = barVolumeMax;
		}

		// Setting the shared flag makes IsEnd true for this Update and for other pollers such as
		// DB_FirstInit.
		isEnd = true;

		AudioBGM.SetRepeatMapBGM_StartBgmID ();

		Debug.Log ("<<<<<<<<<   DB_DownloadAll  >>>>>>>>");
	}

	public bool IsEnd ()
	{
		return isEnd;
	}
}
