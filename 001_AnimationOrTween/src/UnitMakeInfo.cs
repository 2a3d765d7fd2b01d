/*
 * Fills the unit info window from a table row and the given level, experience and stats; its close
 * button calls the supplied callback.
 */
using UnityEngine;

// ユニット情報ウィンドウ
public class UnitMakeInfo : MonoBehaviour
{
	public UILabel		labelName;
	public UILabel		labelLv;
	public UILabel		labelAtk;
	public UILabel		labelDef;
	public UILabel		labelSpName;
	public UISprite		spritePortrait;
	public Transform	gaugeExp;			// 次のレベルまでの経験値ゲージ

	private System.Action mOnClose;

	public void Open(DB_UnitDataTbl unit, int level, float levelExp, int atk, int def, System.Action onClose)
	{
		mOnClose = onClose;
		labelName.text = unit.displayName;
		labelLv.text = "Lv. " + level + "/" + unit.maxLevels;
		labelAtk.text = atk.ToString();
		labelDef.text = def.ToString();
		labelSpName.text = unit.specialName;
		spritePortrait.spriteName = unit.fileName;
		// Gauge width is levelExp minus level: levelExp 5.25 at level 5 gives an x scale of 0.25.
		gaugeExp.localScale = new Vector3(levelExp - level, 1f, 1f);
		// Each Open replaces the close handler, so only the latest onClose runs.
		transform.FindChild("ButtonClose").GetComponent<UIEventListener>().onClick = delegate(GameObject go) {
			mOnClose();
		};
	}
}
