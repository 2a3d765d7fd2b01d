/*
 * Shows the unit's level over its table maximum and an experience gauge, or a dash and an empty
 * gauge when no unit is selected.
 */
using UnityEngine;

// ユニット強化: 選択中のユニットのレベルと経験値ゲージ
public class UnitTrainingUnitLevelRoot : MonoBehaviour
{
	public UILabel		labelLv;
	public Transform	gaugeExp;		// 次のレベルまでの経験値ゲージ

	public void Selected(GameResData.BattleUnitData data)
	{
		labelLv.text = data.level + "/" + DB_UnitData.tbl[data.unitID].maxLevels;
		// levelExp 3.4 at level 3 gives the gauge an x scale of 0.4.
		gaugeExp.localScale = new Vector3(data.levelExp - data.level, 1f, 1f);
	}

	public void SelectedNull()
	{
		labelLv.text = "--";
		gaugeExp.localScale = new Vector3(0f, 1f, 1f);
	}
}
