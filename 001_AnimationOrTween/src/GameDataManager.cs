/// <summary>
/// ゲームデータ管理 : 戦闘で使う効果音の番号 (AudioSE)
/// </summary>
public class GameDataManager
{
	public enum eSoundSE
	{
		Cancel			= 1,	// 攻撃解除
		Cooperate		= 18,	// 連携成立
		NotCooperate	= 19,	// 連携不成立
	}
}
