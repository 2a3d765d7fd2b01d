/*
 * Builds one side's units for a battle. Each deck slot gets a new GameObject carrying a
 * BattleUnitData, filled from the data source, and a BattleUnit. The two components are kept in
 * parallel arrays indexed by slot. The player side reads the current deck from GameResData and the
 * enemy side reads BattleDBEnemyInfo. Either side falls back to DebugInitDeck when its source is
 * empty or absent.
 */
using UnityEngine;

public class BattleDeckData : MonoBehaviour {
	//=================================================================================
	//	メンバ変数
	//=================================================================================
	public BattleField.eSide side;	// 自分か敵か

	public int				unitNum;
	public BattleUnit[]		units;
	public BattleUnitData[]	unitDatas;
	//=================================================================================
	//	メンバ関数
	//=================================================================================
	public void InitializePlayer() {
		side = BattleField.eSide.Player;
		GameResData.DeckData deckData = GameResData.deckData[GameResData.deckId];
		unitNum = deckData.unitNum;
		// If the current deck is empty, the save data is seeded and deck 0 is used in its place.
		if (unitNum == 0) {
			DebugInitDeck();
			deckData = GameResData.deckData[0];
			unitNum = deckData.unitNum;
		}
		Debug.Log("unitNum = " + unitNum);
		unitDatas = new BattleUnitData[unitNum];
		units = new BattleUnit[unitNum];
		for (int i=0; i<unitNum; i++) {
			// Deck entries are control IDs, which index GameResData.battleUnitData; they are not
			// unit IDs.
			int controlId = deckData.units[i];
			Debug.Log("unit CtrlId[" + i + "] = " + controlId);
			GameResData.BattleUnitData battleUnitData = GameResData.battleUnitData[controlId];
			Debug.Log("unit unitId[" + i + "] = " + battleUnitData.unitID);
			GameObject UnitHash = new GameObject("PlayerUnit_" + i);
			BattleUnitData unitData = UnitHash.AddComponent<BattleUnitData>();
			unitDatas[i] = unitData;
			unitData.SetParamNormalUnit(battleUnitData);
			BattleUnit unit = UnitHash.AddComponent<BattleUnit>();
			units[i] = unit;
		}
		
	}
	
	public void InitializeEnemy() {
		side = BattleField.eSide.Enemy;
		BattleDBEnemyInfo dbEnemyInfo = BattleDBEnemyInfo.GetInstance();
		if (dbEnemyInfo) {
			unitNum = dbEnemyInfo.unitNum;
			unitDatas = new BattleUnitData[unitNum];
			units = new BattleUnit[unitNum];
			for (int i=0; i<unitNum; i++) {
				GameObject unitHash = new GameObject("EnemyUnit_" + i);
				BattleUnitData unitData = unitHash.AddComponent<BattleUnitData>();
				unitDatas[i] = unitData;
				// Every enemy unit shares the enemy-wide atkCal and defCal; ids and levels come
				// from arrays already trimmed to unitNum.
				unitData.SetParam(dbEnemyInfo.unitIdArray[i], dbEnemyInfo.unitLevelArray[i], dbEnemyInfo.atkCal, dbEnemyInfo.defCal);
				BattleUnit unit = unitHash.AddComponent<BattleUnit>();
				units[i] = unit;
			}
		} else {
			// Without an enemy info object, only the save data is seeded, and unitDatas and units
			// keep their previous contents.
			DebugInitDeck();
		}
	}

	//-------------------------------------------
	//	デッキセーブデータをデバッグ初期化
	//-------------------------------------------
	private void DebugInitDeck() {
		Debug.LogWarning("デッキセーブデータが無いのでデバッグ初期化");
		GameResData.DeckData deckData = GameResData.deckData[0];
		// Deck 0 gets control IDs 0 and 1 in its first two slots and -1 in the rest; then it
		// becomes the current deck.
		for (int i=0; i<BattleDef.UNIT_NUM_MAX_IN_DECK; i++) {
			if (i < 2) {
				deckData.units[i] = i;
			} else {
				deckData.units[i] = -1;
			}
		}
		GameResData.deckId = 0;
		// Adds battle unit data for each of deck 0's unitNum entries before entries 0 and 1 are
		// changed.
		for (int i=0; i<deckData.unitNum; i++) {
			GameResData.AddBattleUnitData(i);
		}
		GameResData.ChangeBattleUnitData(0, 2);
		GameResData.ChangeBattleUnitData(1, 4);
		Debug.Log("unitNum = " + deckData.unitNum);
	}
}
