/// <summary>
/// サーバーから受け取ったデータ (JSON : 数値は double, 文字列は string) の変換と共通の定義
/// </summary>
public class DataBaseTool
{
	// アイテムの種類
	public enum Type
	{
		Limited	= 0,	// ヴィンテージワイン
		Time	= 1,	// 資源の時間ブースト
		Stamina	= 2,
	}

	// 資源の種類
	public enum RType
	{
		Bounty	= 0,	// TG
		Food	= 1,	// SW
		Reside	= 2,	// PS
	}

	// 商品のタグ
	public enum OptionIcon
	{
		NotUse		= 0,
		MostPopular	= 1,
		BestValue	= 2,
	}

	protected int O2I(object obj, int defaultValue = 0)
	{
		if (obj == null) {
			return defaultValue;
		}
		if (obj is double) {
			return (int)(double)obj;
		}
		return int.Parse(obj.ToString());
	}

	protected float O2F(object obj, float defaultValue = 0f)
	{
		if (obj == null) {
			return defaultValue;
		}
		if (obj is double) {
			return (float)(double)obj;
		}
		return float.Parse(obj.ToString());
	}

	protected string O2S(object obj)
	{
		return (obj == null) ? null : obj.ToString();
	}
}
