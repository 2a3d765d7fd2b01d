/*
 * Keeps the unit chosen for training, up to ten material units, the material ID list and the
 * result's level-experience pair in static fields. Choosing a new unit, or Init, empties the
 * material list but leaves the ID list and the result as they were.
 */
using System.Collections.Generic;

// ユニット強化の選択状態 (シーンをまたいで保持する)
public static class UnitTrainingTmp
{
	private static GameResData.BattleUnitData mUnit = null;				// 強化するユニット
	private static List<GameResData.BattleUnitData> mSacrifice = new List<GameResData.BattleUnitData>();	// 素材にするユニット
	private static List<int> mSacrificeID = new List<int>();			// 強化に使った素材のユニットID
	private static float mLevelExp;
	private static float mLastLevelExp;

	private const int SACRIFICE_MAX = 10;

	public static void Init()
	{
		mUnit = null;
		InitScarifice();
	}

	public static void InitScarifice()
	{
		mSacrifice.Clear();
	}

	public static GameResData.BattleUnitData GetUnit()
	{
		return mUnit;
	}

	public static void SetUnit(GameResData.BattleUnitData unit)
	{
		mUnit = unit;
		InitScarifice();
	}

	public static List<GameResData.BattleUnitData> GetSacrifice()
	{
		return mSacrifice;
	}

	public static int GetSacrificeNum()
	{
		return mSacrifice.Count;
	}

	// 素材の選択を切り替える. 上限を超える時は選ばない
	public static void ToggleSacrifice(GameResData.BattleUnitData unit)
	{
		// Remove succeeds for a chosen unit whatever the count; an unchosen one is added only
		// while fewer than ten are chosen, so an eleventh pick is ignored.
		if (!mSacrifice.Remove(unit) && mSacrifice.Count < SACRIFICE_MAX) {
			mSacrifice.Add(unit);
		}
	}

	public static void SetSacrifuceID(List<int> idList)
	{
		// Stores the caller's list itself, so later changes to it show through GetSacrificeID.
		mSacrificeID = idList;
	}

	public static List<int> GetSacrificeID()
	{
		return mSacrificeID;
	}

	// 強化結果 (強化後と強化前のレベル対応経験値)
	public static void SetResult(float levelExp, float lastLevelExp)
	{
		mLevelExp = levelExp;
		mLastLevelExp = lastLevelExp;
	}
}
