/*
 * Static hand-off point for the next battle. A Set* method records the battle type and its
 * parameters. DownloadInLoading, run as a coroutine during loading, then fetches opponent data,
 * battle unit data and deck data in that order, and finally signals Seq_Load_Main. The persistent
 * "BattleEntrance" object it creates also hosts the opponent downloader. The mafia-league opponent
 * and status stay readable through the two getters.
 */
using UnityEngine;
using System.Collections;

public class BattleEntrance : MonoBehaviour {
	public static BattleDef.eBattleType battleType{
		get;
		private set;
	}
	//EnemyID
	public static int enemyId{
		get;
		private set;
	}
	//level
	public static int level{
		get;
		private set;
	}
	//chainRate
	public static int chainRate{
		get;
		private set;
	}

	private static DB_MafiaLeague.OpponentMafiaInfo mafiaInfo;
	private static DB_MafiaState.MafiaUserStatus mafiaUserStatus;
	
	void Awake() {
	}

	#region 引数定義
	//エリア拡張の場合の引数定義
	public static void SetAreaExpand(int _enemyId)
	{
		battleType = BattleDef.eBattleType.AreaExpand;
		enemyId = _enemyId;
		level = 0;
		chainRate = 0;
	}
	//陣地獲得の場合の引数定義
	public static void SetOccupation(int _enemyId)
	{
		battleType = BattleDef.eBattleType.Occupation;
		enemyId = _enemyId;
		level = 0;
		chainRate = 0;
	}
	//強襲の場合の引数定義
	public static void SetSurpriseAttack(int _enemyId, int _level)
	{
		battleType = BattleDef.eBattleType.SurpriseAttack;
		enemyId = _enemyId;
		level = _level;
		chainRate = 0;
	}
	//マフィアリーグの場合の引数定義
	public static void SetMafiaLeague(DB_MafiaLeague.OpponentMafiaInfo _mafiaInfo, DB_MafiaState.MafiaUserStatus _mafiaStatus, int _level, int _chainRate)
	{
		// enemyId keeps its previous value here; the download uses the opponent's user ID instead.
		battleType = BattleDef.eBattleType.MafiaLeague;
		//今は主に対戦時のユーザーのデッキ決定に使われます。
		mafiaInfo = _mafiaInfo;
		mafiaUserStatus = _mafiaStatus;
		level = _level;
		chainRate = _chainRate;
	}
	//Mission
	public static void SetMission(int _enemyId)
	{
		battleType = BattleDef.eBattleType.Mission;
		enemyId = _enemyId;
		level = 0;
		chainRate = 0;
	}
	//チュートリアルの場合の引数定義
	public static void SetTutorial()
	{
		battleType = BattleDef.eBattleType.Tutorial;
		enemyId = 0;
		level = 0;
		chainRate = 0;
	}
	#endregion


	// ロード中にバトルに必要なデータをダウンロードする関数です。
	public static IEnumerator DownloadInLoading()
	{
		Debug.Log(" ==== BattleEntrance.DownloadInLoading Start! ==== ");
		// CreateInstance reuses an existing object, so a downloader added on an earlier load is
		// found and reused rather than added again.
		BattleEntrance battleEntrance = CreateInstance();
		BattleDownload battleDownload = battleEntrance.gameObject.GetComponent<BattleDownload>();
		if (!battleDownload) {
			battleDownload = battleEntrance.gameObject.AddComponent<BattleDownload>();
			battleDownload.isStart = false;
			battleDownload.isFinish = false;
		}
		if (battleType == BattleDef.eBattleType.MafiaLeague) {
			// This reads mafiaInfo, so SetMafiaLeague must have been called before the coroutine
			// starts.
			battleDownload.StartDownload(battleType, 0, mafiaInfo.m_opponentUserID);
		} else {
			battleDownload.StartDownload(battleType, enemyId);
		}
		while(!battleDownload.isFinish){
			yield return 0;
		}
		
		// A new object hosts the unit-data and deck-data downloads. Each one waits until its own
		// IsDownloadFinish is true before the next begins.
		GameObject tempGameObject = new GameObject("BattleEntranceDownloader");
		
		DB_BattleUnitData db_BattleUnitdata = tempGameObject.AddComponent<DB_BattleUnitData>();
		yield return db_BattleUnitdata.StartCoroutine(db_BattleUnitdata.Download());
		while(!db_BattleUnitdata.IsDownloadFinish()){
			yield return 0;
		}
		
		DB_DeckData db_deckData = tempGameObject.AddComponent<DB_DeckData>();
		yield return db_deckData.StartCoroutine(db_deckData.Download());
		while(!db_deckData.IsDownloadFinish()){
			yield return 0;
		}
		
		Debug.Log(" ==== DownloadInLoading Finish! ==== ");
		Seq_Load_Main.SetFinishInDownloadInLoading();
		
		yield break;
	}

	public static BattleEntrance CreateInstance() {
		GameObject obj;
		BattleEntrance battleEntrance = GetInstance();
		if (!battleEntrance) {
			obj = new GameObject("BattleEntrance");
			battleEntrance = obj.AddComponent<BattleEntrance>();
		} else {
			obj = battleEntrance.gameObject;
		}
		// DontDestroyOnLoad keeps the object and its downloaded components alive through scene
		// loads.
		DontDestroyOnLoad(obj);
		return battleEntrance;
	}
	
	/// <summary>
	/// Returns null when no object named "BattleEntrance" exists.
	/// </summary>
	public static BattleEntrance GetInstance() {
		GameObject battleEntrance = GameObject.Find("BattleEntrance");
		if (!battleEntrance) {
			return null;
		}
		return battleEntrance.GetComponent<BattleEntrance>();
	}

	public static DB_MafiaLeague.OpponentMafiaInfo GetMafiaEnemyData()
	{
		return mafiaInfo;
	}

	public static DB_MafiaState.MafiaUserStatus GetMafiaUserStatus()
	{
		return mafiaUserStatus;
	}
}
