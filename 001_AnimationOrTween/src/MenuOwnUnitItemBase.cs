/*
 * Base for owned-unit list items; MenuTools sorts and filters them by unitData.
 */
using UnityEngine;

// 所持ユニット一覧の1項目
public class MenuOwnUnitItemBase : MonoBehaviour
{
	public GameResData.BattleUnitData unitData;
}
