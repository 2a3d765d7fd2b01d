/// <summary>
/// AudioSE / AudioBGM の番号表
/// </summary>
public class AudioTable
{
	public class AudioSEMenu
	{
		public const int ERROR	= 1;	// 選べない
		public const int SELECT	= 37;	// 選択
	}

	public class AudioBGMTraining
	{
		public const int UnitEvolutionkyoic = 9;	// 強化・進化演出
	}
}
