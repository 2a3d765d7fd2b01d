/*
 * Starts a battle from inspector settings. Start copies the mafia and battle-skip flags into
 * Define. The first Update then passes the chosen battle type and its parameters to the matching
 * BattleEntrance setter and calls SeqList.Battle.EntryLoading(true). Because proc moves from 0 to
 * 1 afterwards, the setup runs only once.
 */
using UnityEngine;

public class BattleDebug : MonoBehaviour {
	//=================================================================================
	// メンバ変数
	//=================================================================================
	private int proc;

	public BattleDef.eBattleType	battleType;
	public int						enemyId;
	public int						level;
	public int						chainRate;
	public string					enemyUserID;
	public bool						isMafia;
	public bool						debugBattleSkip;
	
	//=================================================================================
	// メンバ関数
	//=================================================================================
	void Start() {
		Define.debug_isMafia = isMafia;
		Define.debug_battle_skip = debugBattleSkip;
	}
	
	void Update() {
		if (proc == 0) {
			switch(battleType)
			{
				case BattleDef.eBattleType.AreaExpand:
					BattleEntrance.SetAreaExpand(enemyId);
					break;
				case BattleDef.eBattleType.Occupation:
					BattleEntrance.SetOccupation(enemyId);
					break;
				case BattleDef.eBattleType.SurpriseAttack:
					BattleEntrance.SetSurpriseAttack(enemyId, level);
					break;
				case BattleDef.eBattleType.MafiaLeague:
					// MafiaLeague builds the opponent record locally with HP 1000 of 2000 and
					// level 99. Its rank is set to MafiaRankUpLevel only when isMafia is ticked,
					// and that rank is what makes BattleDBEnemyInfo treat the opponent as mafia.
					DB_MafiaLeague.OpponentMafiaInfo mafiaInfo = new DB_MafiaLeague.OpponentMafiaInfo();
					DB_MafiaState.MafiaUserStatus mafiaUserStatus = new DB_MafiaState.MafiaUserStatus();
					mafiaInfo.m_HP = 1000;
					mafiaInfo.m_maxHP = 2000;
					mafiaInfo.m_userID = enemyUserID;
					mafiaInfo.m_opponentNickName = "BattleDebug";
					mafiaUserStatus.m_lv = 99;
					if (isMafia) mafiaInfo.m_opponentRank = GameResData.MafiaData.MafiaRankUpLevel;
					BattleEntrance.SetMafiaLeague(mafiaInfo, mafiaUserStatus, 99, chainRate);
					break;
				case BattleDef.eBattleType.Mission:
					BattleEntrance.SetMission(enemyId);
					break;
				case BattleDef.eBattleType.Tutorial:
					BattleEntrance.SetTutorial();
					break;
			}
			SeqList.Battle.EntryLoading(true);
			proc ++;
		}
	}
}
