/*
 * Holds eight pivot cells per side, where units and damage effects are placed. Initialize picks
 * each side's normal field child or its "(Mafia)" variant, depending on whether that side is
 * mafia. It records matching pivots from both the chosen field and the normal base field. GetPivot
 * and GetPivotBase return those transforms, and GetOffsetUnitPos returns the difference between
 * them. Initialize must run before any of these are called.
 */
using UnityEngine;

public class BattleField : MonoBehaviour {
	//=================================================================================
	//	定義
	//=================================================================================
	public enum eSide
	{
		Player = 0,
		Enemy  = 1,
	}
	
	/// <summary>
	/// pivot and pivotDamage come from the active field, while the two Base transforms come from
	/// the normal field; for a side that is not mafia they are the same transforms.
	/// </summary>
	public class BattleCell {
		public int placeId;
		public bool isUnit;
		public float gridWidth;
		public Transform pivot;
		public Transform pivotDamage;
		/* 以下は大統領の服用 フィールド追加 */
		public Transform pivotBase;
		public Transform pivotDamageBase;
	}
	
	//=================================================================================
	//	メンバ変数
	//=================================================================================
	private BattleCell[] cellPlayer;
	private BattleCell[] cellEnemy;
	public Transform playerFieldBase{
		get;
		private set;
	}
	public Transform playerField{
		get;
		private set;
	}
	public Transform enemyFieldBase{
		get;
		private set;
	}
	public Transform enemyField{
		get;
		private set;
	}
	/* 以下は大統領の服用 フィールド追加 */
	public bool isMafiaPlayer;
	public bool isMafiaEnemy;

	//=================================================================================
	//	メンバ関数
	//=================================================================================
	public void Initialize() {
		// Player mafia state comes from the player's own data. Enemy mafia state comes from
		// BattleDBEnemyInfo and stays at its current value, false by default, when no info exists.
		isMafiaPlayer = GameResData.mafiaData.isMafia;
		BattleDBEnemyInfo battleEnemyInfo = BattleDBEnemyInfo.GetInstance();
		if (battleEnemyInfo) {
			isMafiaEnemy = battleEnemyInfo.isMafia;
		}

		cellPlayer = new BattleCell[BattleDef.GRID_NUM_MAX];
		cellEnemy = new BattleCell[BattleDef.GRID_NUM_MAX];
		playerFieldBase = transform.FindChild("PlayerField");
		enemyFieldBase = transform.FindChild("EnemyField");
		playerField = GameResData.mafiaData.isMafia ? transform.FindChild("PlayerField(Mafia)") : playerFieldBase;
		enemyField = isMafiaEnemy ? transform.FindChild("EnemyField(Mafia)") : enemyFieldBase;
		
		foreach (eSide side in System.Enum.GetValues(typeof(eSide))) {
			for (int i=0; i<BattleDef.GRID_NUM_MAX; i++) {
				if (side == eSide.Player) {
					cellPlayer[i] = new BattleCell();
					// Damage pivots have no underscore before the index, for example
					// "PlayerPivot_Damage3" next to "PlayerPivot_3".
					cellPlayer[i].pivot = playerField.FindChild("PlayerPivot_"+i);
					cellPlayer[i].pivotDamage = playerField.FindChild("PlayerPivot_Damage"+i);
					cellPlayer[i].pivotBase = playerFieldBase.FindChild("PlayerPivot_"+i);
					cellPlayer[i].pivotDamageBase = playerFieldBase.FindChild("PlayerPivot_Damage"+i);
				} else {
					cellEnemy[i] = new BattleCell();
					cellEnemy[i].pivot = enemyField.FindChild("EnemyPivot_"+i);
					/* 以下は大統領の服用 フィールド追加 */
					cellEnemy[i].pivotDamage = enemyField.FindChild("EnemyPivot_Damage"+i);
					cellEnemy[i].pivotBase = enemyFieldBase.FindChild("EnemyPivot_"+i);
					cellEnemy[i].pivotDamageBase = enemyFieldBase.FindChild("EnemyPivot_Damage"+i);
				}
				// Every cell starts with no unit and the standard grid width.
				if ((int)side == 0) {
					cellPlayer[i].isUnit = false;
					cellPlayer[i].gridWidth = BattleDef.GRID_WIDTH;
				} else {
					cellEnemy[i].isUnit = false;
					cellEnemy[i].gridWidth = BattleDef.GRID_WIDTH;
				}
			}
		}
	}

	/// <summary>
	/// A negative placeId returns null; otherwise placeId must be below GRID_NUM_MAX.
	/// </summary>
	public Transform GetPivot(eSide side, int placeId, bool isDamage=false)
	{
		if ((int)side == 0) {
			if (placeId >= 0) {
				return isDamage ? cellPlayer[placeId].pivotDamage : cellPlayer[placeId].pivot;
			}
		} else {
			if (placeId >= 0) {
				return isDamage ? cellEnemy[placeId].pivotDamage : cellEnemy[placeId].pivot;
			}
		}
		return null;
	}
	/* 以下、大統領の追加*/
	public Transform GetPivotBase(eSide side, int placeId, bool isDamage = false)
	{
		if ((int)side == 0) {
			if (placeId >= 0) {
				return isDamage ? cellPlayer[placeId].pivotDamageBase : cellPlayer[placeId].pivotBase;
			}
		} else {
			if (placeId >= 0) {
				return isDamage ? cellEnemy[placeId].pivotDamageBase : cellEnemy[placeId].pivotBase;
			}
		}
		return null;
	}

	void Update() {
	}

	/// <summary>
	/// Returns a zero vector for a side that is not mafia. Otherwise it returns the world-space
	/// offset from the base pivot to the active pivot. For example, an active pivot at (2,1,0) with
	/// a base at (1.5,1,0) gives (0.5,0,0).
	/// </summary>
	public Vector3 GetOffsetUnitPos(eSide side ,int posId, bool isDamage)
	{
		Vector3 ret = new Vector3(0f, 0f, 0f);
		//大統領以外無視
		if (!((int)side == 0 ? GameResData.mafiaData.isMafia : isMafiaEnemy)) {
			return ret;
		}
		
		BattleCell _cell;
		if ((int)side == 0) {
			_cell = cellPlayer[posId];
		} else {
			_cell = cellEnemy[posId];
		}
		if (isDamage) {
			ret = new Vector3(_cell.pivotDamage.position.x - _cell.pivotDamageBase.position.x,
			                  _cell.pivotDamage.position.y - _cell.pivotDamageBase.position.y,
			                  _cell.pivotDamage.position.z - _cell.pivotDamageBase.position.z);
		} else {
			ret = new Vector3(_cell.pivot.position.x - _cell.pivotBase.position.x,
			                  _cell.pivot.position.y - _cell.pivotBase.position.y,
			                  _cell.pivot.position.z - _cell.pivotBase.position.z);
			
		}
		return ret;
	}
	
	
	/// <summary>
	/// Returns null when no "BattleField" object exists.
	/// </summary>
	public static BattleField GetInstance() {
		GameObject battleEnemyInfo = GameObject.Find("BattleField");
		if (!battleEnemyInfo) {
			return null;
		}
		return battleEnemyInfo.GetComponent<BattleField>();
	}
}
