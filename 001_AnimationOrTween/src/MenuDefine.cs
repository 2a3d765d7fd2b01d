using UnityEngine;

/// <summary>
/// メニュー共通の定義 (色、所持ユニットの並び替え/絞り込み項目)
/// </summary>
public class MenuDefine
{
	public static readonly Color colorWhite		= Color.white;
	public static readonly Color colorRed		= Color.red;
	public static readonly Color colorLocked	= Color.gray;	// 選べない・押せない
	public static readonly Color colorUnlocked	= Color.white;

	// 並び替え : 入手順 / レベル / 攻撃力 / 防御力 / コスト
	public static string[] sortUnit
	{
		get { return Texts("Sort_Get", "Sort_Lv", "Sort_Atk", "Sort_Def", "Sort_Cost"); }
	}

	// 絞り込み : 全て / 属性 (BattleDef.eWeaponType の順)
	public static string[] filterUnit
	{
		get { return Texts("Filter_All", "Filter_Ran", "Filter_Sha", "Filter_Baku"); }
	}

	private static string[] Texts(params string[] keys)
	{
		return System.Array.ConvertAll(keys, Localize.GetString);
	}
}
