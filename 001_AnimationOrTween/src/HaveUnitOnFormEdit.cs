// 編成画面で扱う所持ユニット 1体分
public class HaveUnitOnFormEdit
{
	public int index;		// GameResData.battleUnitData のindex (controlID)
	public int unitID;
	public int level;
	public float levelExp;	// レベル + 次のレベルまでの割合
	public int exp;
	public int atk;
	public int def;
	public int ap;			// 必殺技の攻撃力
	public int cost;
	public bool used;		// 編集中のデッキで使用中
}
