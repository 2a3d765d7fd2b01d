/*
 * Keeps the running progress of the occurring missions and saves it after each change. Awake
 * builds one MissionData child per downloaded mission and starts LoadSaveData, which waits for the
 * saved status and restores unfinished occurring missions; IsFinish turns true only after that.
 * Each ClearCheck_* call passes a player action to Check, which visits the three work slots of
 * every occurring mission; any change sets clearCheck and writes all break data back through
 * SaveBreakData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//===================================================
// ミッション達成カウンター（"MissionInfo" に付き、シーンをまたいで残る）
// 発生中ミッションの達成条件に対してプレイヤーの行動を数え、途中経過をセーブする
//===================================================
public class MissionClearCounter : MonoBehaviour
{
	// ミッションの達成条件（ミッションデータの workActionID_n の値）
	public enum ClearCheckAction
	{
		non,
		battleWin,					//戦闘勝利回数
		battle,						//戦闘回数
		winWithWeaponEachID,		//指定武器を装備して勝利
		winWithUnitEachID,			//指定ユニットを連れて勝利
		leagueBattleWin,			//マフィアリーグ勝利回数
		leagueBattle,				//マフィアリーグ戦闘回数
		assetBuild,					//施設建設回数
		assetBuildEachID,			//指定施設の建設回数
		assetMove,					//施設移動回数
		expCollect,					//経験値収集回数
		ownItemEachID,				//所有素材アイテム毎ID
		coinCollect,				//コイン収集回数
		coinCollectTotal,			//施設から集めたコインの総額
		evolutionABUnits,			//指定ユニット同士の合成
		unitProduct = 16,			//ユニット生産数
		unitProductEachID,			//指定ユニット生産数
		unitEvolution,				//ユニット合成数
		unitEvolutionEachID,		//指定ユニット合成数
		getProductBuilding,			//生産施設獲得数
		leagueGetArea,				//本部獲得陣地数
		ownSW,						//SW所持数
		ownPS,						//PS所持数
		ownAssetEachID,				//指定施設を所有
		getProductBuildingEachID = 26,	//指定生産施設獲得数
		unitEdit,					//編成回数
		evaluateBoss,				//ボス評価回数
		joinMafiaCheckMemNum = 30,	//団員数チェック
		buildUnitNowStat,			//建造施設保持チェック
		extendTotalNum,				//土地拡張数
		levelUpAssetEachID,			//指定施設のレベルアップ
		buildAssetCertainLevel,		//指定レベル以上の施設数
		joinMafia,					//マフィア加入
		winWithFreeBattle,			//指定の敵とのフリーバトルに勝利
		equipmentWeaponsEachID,		//武器装備
		equipmentArmorsEachID = 40,	//服装備
	}

	public List<MissionData> MData = new List<MissionData>();
	public List<MissionData> occurMission = new List<MissionData>();
	public MissionClearStatus saveData;
	public bool clearCheck;		// カウントが変わったのでクリアチェックが必要

	/// <summary>
	/// Set at the end of LoadSaveData; until then occurMission is still being filled.
	/// </summary>
	private bool isFinish;

	/// <summary>
	/// Returns null when no object named MissionInfo exists, such as before loadMissionInfo has
	/// run.
	/// </summary>
	public static MissionClearCounter GetInstance()
	{
		GameObject go = GameObject.Find("MissionInfo");
		return go != null ? go.GetComponent<MissionClearCounter>() : null;
	}

	public static void loadMissionInfo()
	{
		GameObject go = new GameObject("MissionInfo");
		go.AddComponent<MissionClearCounter>();
	}

	public bool IsFinish()
	{
		return isFinish;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		saveData = gameObject.AddComponent<MissionClearStatus>();

		int num = 0;
		foreach (Hashtable item in MissionDownload.LoadMissionData())
		{
			GameObject go = new GameObject();
			go.transform.parent = transform;
			MissionData data = go.AddComponent<MissionData>();
			data.init(item);
			go.name = "MissionData" + data.MissionID;		// 戦闘チュートリアルが名前で探す
			MData.Add(data);
			// num ends as the highest MissionID plus one, so IDs 0, 3 and 7 give 8 clear flags,
			// one per possible ID.
			num = Mathf.Max(num, data.MissionID + 1);
		}
		saveData.InitMissionClearFlag(num);
		StartCoroutine(LoadSaveData());
	}

	// クリア状況と前回の途中経過を読み込み、発生中ミッションを戻す
	IEnumerator LoadSaveData()
	{
		saveData.startDownload();
		// Polls once per frame until the saved status download has finished.
		while (!saveData.checkWWW()) { yield return 0; }

		for (int i = 0; i < MissionClearStatus.OCCURED_MISSION_MAX; i++)
		{
			MissionClearStatus.MissionBreakData data = saveData.GetBreakData(i);
			MissionData m = MData.Find(d => d.MissionID == data.ID);
			// Slots whose ID matches no known mission, and missions already cleared, are skipped.
			if (m == null || saveData.GetClearFlag(m.MissionID)) continue;

			m.IsNew = data.IsNew;
			m.setCounter(data.Arg1, data.Arg2);
			m.setWorkClear(data.Clear);
			occurMission.Add(m);
		}
		isFinish = true;
	}

	// 発生中ミッションの途中経過をセーブ
	public void SaveBreakData()
	{
		int j = 0;
		foreach (MissionData m in occurMission)
		{
			if (MissionManager.checkAbleMakeBreakData(m))
			{
				// Missions that pass the check are packed into the first slots in occurMission
				// order; j advances only for them.
				saveData.SetBreakData(j++, new MissionClearStatus.MissionBreakData(m.Version, m.MissionID, m.IsNew, m.WorkCounter1, m.WorkCounter2, m.WorkClear));
			}
		}
		// Remaining slots are overwritten with empty break data, so earlier contents of those
		// slots are replaced.
		for (; j < MissionClearStatus.OCCURED_MISSION_MAX; j++)
		{
			saveData.SetBreakData(j, new MissionClearStatus.MissionBreakData());
		}
		saveData.startUploadAllDate();
	}

	//================================================================
	// カウント
	//================================================================
	public void ClearCheck_AssetBuild(int plantID)
	{
		// The bitwise | makes both counters update; with || the per-ID count would be skipped
		// whenever the plain count changed.
		Save(Count(ClearCheckAction.assetBuild, 1) | CountID(ClearCheckAction.assetBuildEachID, plantID));
	}

	public void ClearCheck_AssetMove()
	{
		Save(Count(ClearCheckAction.assetMove, 1));
	}

	public void ClearCheck_EXPCollect()
	{
		Save(Count(ClearCheckAction.expCollect, 1));
	}

	public void ClearCheck_CoinCollect()
	{
		Save(Count(ClearCheckAction.coinCollect, 1));
	}

	public void ClearCheck_CollectCoinFromAsset(int addCoin)
	{
		// Adds the coin amount, not 1, so a slot with target 1000 clears once the collected coins
		// sum to 1000.
		Save(Count(ClearCheckAction.coinCollectTotal, addCoin));
	}

	public void ClearCheck_AddUnit(int unitID)
	{
		Save(Count(ClearCheckAction.unitProduct, 1) | CountID(ClearCheckAction.unitProductEachID, unitID));
	}

	public void ClearCheck_EvolutionUnit(int unitID)
	{
		Save(Count(ClearCheckAction.unitEvolution, 1) | CountID(ClearCheckAction.unitEvolutionEachID, unitID));
	}

	public void ClearCheck_EvolutionABUnits(int unitA, int unitB)
	{
		// The slot clears when the two units match its pair in either order; the lambda returns
		// the new clear state, so only a match counts as a change.
		Save(Check(ClearCheckAction.evolutionABUnits, (m, j) => m.WorkClear[j] =
			(m.WorkArg1[j] == unitA && m.WorkArg2[j] == unitB) || (m.WorkArg1[j] == unitB && m.WorkArg2[j] == unitA)));
	}

	public void ClearCheck_GetProductBuilding(int enemyID)
	{
		Save(Count(ClearCheckAction.getProductBuilding, 1) | CountID(ClearCheckAction.getProductBuildingEachID, enemyID));
	}

	public void ClearCheck_UnitEdit()
	{
		Save(Count(ClearCheckAction.unitEdit, 1));
	}

	public void ClearCheck_EvaluateBoss()
	{
		Save(Count(ClearCheckAction.evaluateBoss, 1));
	}

	public void ClearCheck_JoinMafia()
	{
		Save(Check(ClearCheckAction.joinMafia, (m, j) => m.WorkClear[j] = true));
	}

	public void ClearCheck_Equipment(int weaponID, int armorID)
	{
		Save(Check(ClearCheckAction.equipmentWeaponsEachID, (m, j) => m.WorkClear[j] = m.WorkArg1[j] == weaponID)
			| Check(ClearCheckAction.equipmentArmorsEachID, (m, j) => m.WorkClear[j] = m.WorkArg1[j] == armorID || m.WorkArg2[j] == armorID));
	}

	// 土地拡張数（戦闘で陣地を得た後）
	public void ClearCheck_LandExtension()
	{
		// The counter is set to the current expanded-area count rather than added to, so repeated
		// calls don't count twice.
		Save(Check(ClearCheckAction.extendTotalNum, (m, j) => {
			m.WorkCounter1[j] = GameResData.GetExpandAreaNum();
			m.WorkClear[j] = m.WorkCounter1[j] >= m.WorkArg2[j];
			return true;
		}));
	}

	// 戦闘結果（missionID：ミッション・陣地戦の敵ID、それ以外は-1）
	public void ClearCheck_BattleWin(bool isWin, int weaponID, int[] units, int missionID)
	{
		// Every battle counts; win conditions below are only checked for wins.
		bool change = Count(ClearCheckAction.battle, 1);
		if (isWin)
		{
			// winWithFreeBattle clears a slot whose first argument equals missionID.
			change |= Count(ClearCheckAction.battleWin, 1) | WinWith(weaponID, units)
				| Check(ClearCheckAction.winWithFreeBattle, (m, j) => m.WorkClear[j] = m.WorkArg1[j] == missionID);
		}
		Save(change);
	}

	// マフィアリーグ戦の結果
	public void ClearCheck_MatchingBattleWin(bool isWin, int weaponID, int[] units)
	{
		bool change = Count(ClearCheckAction.leagueBattle, 1);
		if (isWin)
		{
			change |= Count(ClearCheckAction.leagueBattleWin, 1) | WinWith(weaponID, units);
		}
		Save(change);
	}

	private bool WinWith(int weaponID, int[] units)
	{
		// Weapon wins count per ID; a unit win counts when the slot's unit ID is anywhere in
		// units.
		return CountID(ClearCheckAction.winWithWeaponEachID, weaponID)
			| Check(ClearCheckAction.winWithUnitEachID, (m, j) => System.Array.IndexOf(units, m.WorkArg1[j]) >= 0 && Add(m, j, 1));
	}

	// 未達成の該当アクションに work を行う（何か変わったら true）
	private bool Check(ClearCheckAction action, System.Func<MissionData, int, bool> work)
	{
		bool change = false;
		foreach (MissionData m in occurMission)
		{
			for (int j = 0; j < 3; j++)
			{
				// Only uncleared slots with this action are visited, so a cleared slot never
				// changes again; work must return true to report a change.
				if (m.WorkActionID[j] == (int)action && !m.WorkClear[j] && work(m, j))
				{
					change = true;
				}
			}
		}
		return change;
	}

	private bool Count(ClearCheckAction action, int add)
	{
		return Check(action, (m, j) => Add(m, j, add));
	}

	private bool CountID(ClearCheckAction action, int id)
	{
		return Check(action, (m, j) => m.WorkArg1[j] == id && Add(m, j, 1));
	}

	/// <summary>
	/// Adds to the first counter and marks the slot cleared once it reaches the target in WorkArg2;
	/// with target 5, a counter at 4 plus 1 becomes 5 and clears. Always reports a change.
	/// </summary>
	private static bool Add(MissionData m, int j, int add)
	{
		m.WorkCounter1[j] += add;
		m.WorkClear[j] = m.WorkCounter1[j] >= m.WorkArg2[j];
		return true;
	}

	private void Save(bool change)
	{
		// Nothing is saved when no slot changed, so unrelated actions don't upload.
		if (!change) return;
		clearCheck = true;
		SaveBreakData();
	}
}
