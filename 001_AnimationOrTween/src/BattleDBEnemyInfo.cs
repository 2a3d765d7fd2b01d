/*
 * Holds one enemy's battle setup: display name, boss stats, attack and defense corrections, the
 * unit deck, rewards, message and BGM. Init fills it from a master-data Hashtable.
 * InitFromAnyDeckData fills it from a downloaded deck plus the mafia-league opponent stored in
 * BattleEntrance. Both keep unitIdArray and unitLevelArray in parallel and trim them so their
 * length equals unitNum. Other battle code finds the component through GetInstance.
 */
using UnityEngine;
using System.Collections;

public class BattleDBEnemyInfo : MonoBehaviour {
	//=================================================================================
	//	メンバ変数
	//=================================================================================
	public int id;
	public string	displayName;	// 表示名
	public int		bossUnitId;		// ラストのユニットID
	public int		bosslevel;		// そのレベル
	public int		bossHP;			// そのHP
	public int		bossHPMax;
	public int		atkCal;			// 攻撃補正
	public int		defCal;			// 防御補正
	public int[]	unitIdArray;	// ユニットデッキ
	public int[]	unitLevelArray;	// ユニットのレベルリスト
	public int		unitNum;		// ユニットの数
	public bool		isMafia;		// マフィアステージかどうか
	public string	bgmName;		// BGM名
	public int		coin;			// 倒すともらえるコイン
	public int		exp;			// 倒すともらえる経験値
	public int		messageID;		// 会話ID
	public string	userId;			// マフィアバトルのUserID
	//=================================================================================
	//	メンバ関数
	//=================================================================================
	public void Init(Hashtable json) {
		id = int.Parse(json["ID"].ToString());
		// A language value of 0 picks the Japanese name; any other value picks English.
		if (Define.language == 0) {
			displayName = json["DisplayName_JP"].ToString();
		} else {
			displayName = json["DisplayName_EN"].ToString();
		}
		bossUnitId = int.Parse(json["BaseUnitID"].ToString());
		bosslevel = int.Parse(json["BaseLevel"].ToString());
		// Both HP fields start equal, so the boss begins at full health.
		bossHPMax = bossHP = int.Parse(json["BaseHP"].ToString());
		atkCal = int.Parse(json["ATKCal"].ToString());
		defCal = int.Parse(json["DEFCal"].ToString());
		// Any nonzero IsMafia value counts as true.
		isMafia = !(0 == int.Parse(json["IsMafia"].ToString()));
		
		// Slots are read from the keys UnitID_1..UnitID_8 and UnitLevel_1..UnitLevel_8. The loop
		// stops at the first slot that lacks either key, has a negative id or has a level of zero
		// or less, and unitNum becomes that slot's index. For example, if slots 1 to 3 are valid
		// and slot 4 has level 0, unitNum is 3.
		unitNum = 8;
		unitIdArray = new int[unitNum];
		unitLevelArray = new int[unitNum];
		for (int i=0; i<unitNum; i++) {
			if (json["UnitID_" + (i+1)] != null && json["UnitLevel_" + (i+1)] != null) {
				unitIdArray[i] = int.Parse(json["UnitID_" + (i+1)].ToString());
				unitLevelArray[i] = int.Parse(json["UnitLevel_" + (i+1)].ToString());
				if (unitIdArray[i] < 0 || unitLevelArray[i] <= 0) {
					unitNum = i;
					break;
				}
			} else {
				// キーが無ければ終了
				unitNum = i;
				break;
			}
		}
		// Trimming the arrays makes their length match unitNum, which
		// BattleDeckData.InitializeEnemy relies on when it indexes them.
		System.Array.Resize(ref unitIdArray, unitNum);
		System.Array.Resize(ref unitLevelArray, unitNum);
		
		coin = int.Parse(json["Coin"].ToString());
		exp = int.Parse(json["Exp"].ToString());

		// messageID and bgm are optional keys; when missing they become 0 and null.
		messageID = json["messageID"] != null ? int.Parse(json["messageID"].ToString())
											  : 0;
		bgmName = json["bgm"] != null ? json["bgm"].ToString() : null;
		
		userId = null;
	}
	/// <summary>
	/// Reads the opponent's first deck entry. Each non-negative controlID_0..7 slot is matched
	/// against every unit's controlID, and each match appends that unit's unitID and level in slot
	/// order. Boss fields come from BattleEntrance.GetMafiaEnemyData, so SetMafiaLeague must have
	/// run first.
	/// </summary>
	public void InitFromAnyDeckData(Hashtable hashTbl) {
		unitNum = 8;
		unitIdArray = new int[unitNum];
		unitLevelArray = new int[unitNum];

		ArrayList deckArray = (ArrayList)hashTbl["deck"];
		ArrayList unitArray = (ArrayList)hashTbl["unit"];
		Hashtable deckInfo = (Hashtable)deckArray[0];
		int[] unitControlIdArray = new int[8];

		unitNum = 0;
		for (int i=0; i<8; i++) {
			unitControlIdArray[i] = int.Parse(deckInfo["controlID_" + i].ToString());
			if (unitControlIdArray[i] < 0 || unitControlIdArray[i] == -1) {
				continue;
			}
			foreach (Hashtable unitInfo in unitArray) {
				int unitControlID = int.Parse(unitInfo["controlID"].ToString());
				if (unitControlIdArray[i] == unitControlID) {
					unitIdArray[unitNum] = int.Parse(unitInfo["unitID"].ToString());
					unitLevelArray[unitNum] = int.Parse(unitInfo["level"].ToString());
					unitNum++;
				}
			}
		}
		System.Array.Resize(ref unitIdArray, unitNum);
		System.Array.Resize(ref unitLevelArray, unitNum);
		DB_MafiaLeague.OpponentMafiaInfo enemyData = BattleEntrance.GetMafiaEnemyData();
		id = -1;
		displayName = enemyData.m_opponentNickName;
		bossUnitId = 0;
		bosslevel = BattleEntrance.level;
		bossHP = enemyData.m_HP;
		bossHPMax = enemyData.m_maxHP;
		atkCal = 0;
		defCal = 0;
		// The opponent counts as mafia once its rank reaches MafiaRankUpLevel.
		isMafia = enemyData.m_opponentRank >= GameResData.MafiaData.MafiaRankUpLevel;
		coin = 0;
		exp = 0;
		messageID = 0;
		bgmName = null;
		userId = enemyData.m_opponentUserID;
	}
	/// <summary>
	/// Looks on "DB_EnemyInfo" first, then on "BattleEntrance". If neither object exists, it logs
	/// an error and returns null.
	/// </summary>
	public static BattleDBEnemyInfo GetInstance() {
		GameObject battleEnemyInfo = GameObject.Find("DB_EnemyInfo");
		if (!battleEnemyInfo) {
			battleEnemyInfo = GameObject.Find("BattleEntrance");
		}
		if (battleEnemyInfo) {
			return battleEnemyInfo.GetComponent<BattleDBEnemyInfo>();
		}
		
		Debug.LogError("Not found -> DB_EnemyInfo");
		return null;
	}

	private void DebugInit() {
	}
}
