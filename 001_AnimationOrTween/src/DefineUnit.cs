/// <summary>
/// Holds unit constants: limits on counts, the UNIT_NONE marker and a placeholder timestamp string,
/// indices for product tables, and rarity values spaced ten apart.
/// </summary>
public class DefineUnit : UnityEngine.MonoBehaviour
{
	public const int TYPE_MAX							= 45;
	public const int NUM_MAX							= 80;
	public const int PRODUCT_MAX						= 20;
	public const int EVOLUTION_MAX						= 1;

	public const int UNIT_NONE							= -1;
	public const string TIMESTAMP_NONE					= "0000-00-00";

	//ユニットテーブルのテーブル名
	public const int PRODUCT_BASE001					= 0;
	public const int PRODUCT_BASE002					= 1;
	public const int PRODUCT_BASE003					= 2;

	//ユニットのレアリティ
	public const int RARITY_NORMAL						= 0;
	public const int RARITY_RARE						= 10;
	public const int RARITY_SUPER_RARE					= 20;

	public const int FIGHTER							= 0; //戦闘要員
}
