/*
 * Builds the owned-unit list for formation editing from GameResData.battleUnitData, skipping slots
 * with a negative unitID. It keeps index arrays into that list, sorted by a chosen key and
 * filtered by weapon type. Awake loads the list and an acquisition-order index. The sort methods
 * replace the index arrays and leave HaveU itself in order.
 */
using UnityEngine;
using System.Collections.Generic;

// 編成画面のデータ: 編成場のマス配置と所持ユニット一覧
public class FormationData : MonoBehaviour
{
	public const int nx = 5;	// 編成場の横マス数
	public const int nz = 3;	// 編成場の奥行きマス数

	public int[,] FieldPattern;						// [パターン, マス] = 編成番号(1～8), 0はマス無し
	public HaveUnitOnFormEdit[] HaveU = new HaveUnitOnFormEdit[0];
	public int[] SortedIndexHaveU = new int[0];		// 並び替え・区分け後の HaveU のindex
	public int[] SortedIndexHaveUForOsusume = new int[0];

	void Awake()
	{
		InitHaveU();
	}

	// 所持ユニットを読み直す
	public void InitHaveU()
	{
		List<HaveUnitOnFormEdit> list = new List<HaveUnitOnFormEdit>();
		for (int i = 0; i < GameResData.battleUnitData.Length; i++) {
			GameResData.BattleUnitData data = GameResData.battleUnitData[i];
			if (data.unitID < 0) {
				continue;
			}
			HaveUnitOnFormEdit u = new HaveUnitOnFormEdit();
			// Keeps the battleUnitData slot, which differs from the HaveU position whenever empty
			// slots were skipped.
			u.index = i;
			u.unitID = data.unitID;
			u.level = data.level;
			u.levelExp = data.levelExp;
			u.exp = data.exp;
			u.atk = data.atk;
			u.def = data.def;
			u.ap = data.spAttack;
			u.cost = DB_UnitData.tbl[data.unitID].costs;
			list.Add(u);
		}
		HaveU = list.ToArray();
		SortedIndexHaveU = Sort(0, 0);
	}

	// 区分け 0:全て 1～:武器タイプ+1
	bool IsCategory(HaveUnitOnFormEdit u, int groupType)
	{
		// groupType 0 matches everything; groupType 2 matches units of type 1.
		return groupType == 0 || DB_UnitData.tbl[u.unitID].type == groupType - 1;
	}

	public int GetCategoryHaveUnitNum(int groupType)
	{
		int num = 0;
		foreach (HaveUnitOnFormEdit u in HaveU) {
			if (IsCategory(u, groupType)) {
				num++;
			}
		}
		return num;
	}

	// 並び替え 0:入手順 1:レベル 2:攻撃力 3:防御力 4:コスト (大きい順)
	public void SortHaveUnitOnFormEdit(int sortType, int groupType)
	{
		SortedIndexHaveU = Sort(sortType, groupType);
	}

	// おすすめ編成用: 攻撃力+防御力の大きい順
	public void OsusumeSortHaveUnitOnFormEdit()
	{
		SortedIndexHaveUForOsusume = Sort(5, 0);
	}

	int[] Sort(int sortType, int groupType)
	{
		List<int> idx = new List<int>();
		for (int i = 0; i < HaveU.Length; i++) {
			if (IsCategory(HaveU[i], groupType)) {
				idx.Add(i);
			}
		}
		// Sorts descending by key and breaks ties by ascending HaveU position, so sortType 0
		// (every key 0) keeps acquisition order; e.g. atk 30, 50, 50 at positions 0, 1, 2 sorts to
		// 1, 2, 0.
		idx.Sort((a, b) => {
			int c = SortKey(HaveU[b], sortType).CompareTo(SortKey(HaveU[a], sortType));
			return c != 0 ? c : a.CompareTo(b);
		});
		return idx.ToArray();
	}

	int SortKey(HaveUnitOnFormEdit u, int sortType)
	{
		switch (sortType) {
		case 1: return u.level;
		case 2: return u.atk;
		case 3: return u.def;
		case 4: return u.cost;
		case 5: return u.atk + u.def;
		}
		return 0;
	}
}
