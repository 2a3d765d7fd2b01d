/*
 * Shows the selected unit's name, level, attack, defence and picture in a frame, and records the
 * frame's world-space corners for placing the 3D model.
 */
using UnityEngine;

// 選択中のユニットの表示枠 (名前, レベル, 攻撃力, 防御力, 絵). 3Dモデルは MenuUnitSelected3D が枠の中に出す
public class MenuUnitSelected : MonoBehaviour
{
	public enum Size
	{
		L,
	}
	/// <summary>
	/// Indexed by (int)Size, so each Size value needs an entry here.
	/// </summary>
	private static readonly Vector2[] FRAME = { new Vector2(300f, 300f) };	// Size ごとの枠の大きさ

	public UILabel			labelName;
	public UILabel			labelLv;
	public UILabel			labelAtk;
	public UILabel			labelDef;
	public UISlicedSprite	spriteUnit;

	public Vector3 topLeft { get; private set; }		// 枠の左上 (ワールド座標)
	public Vector3 bottomRight { get; private set; }	// 枠の右下 (ワールド座標)

	public void Init(Size size)
	{
		// For L the frame is 300x300, so half is (150, 150) and the corners are the local points
		// (-150, 150) and (150, -150) moved into world space.
		Vector2 half = FRAME[(int)size] * 0.5f;
		topLeft = transform.TransformPoint(new Vector3(-half.x, half.y, 0f));
		bottomRight = transform.TransformPoint(new Vector3(half.x, -half.y, 0f));
		SelectedNull();
	}

	public void Selected(GameResData.BattleUnitData data)
	{
		DB_UnitDataTbl unit = DB_UnitData.tbl[data.unitID];
		SetDisp(unit.displayName, data.level.ToString(), data.atk.ToString(), data.def.ToString(), unit.fileName);
	}

	public void SelectedNull()
	{
		SetDisp(string.Empty, "--", "--", "--", string.Empty);
	}

	private void SetDisp(string name, string lv, string atk, string def, string sprite)
	{
		labelName.text = name;
		labelLv.text = lv;
		labelAtk.text = atk;
		labelDef.text = def;
		spriteUnit.spriteName = sprite;
	}
}
