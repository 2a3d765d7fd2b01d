/// <summary>
/// サウンドリスト : AudioSE の番号
/// </summary>
public class Buzz
{
	public class SoundList
	{
		public enum SEList
		{
			SE_CLICK_04		= 1,	// キャンセル
			SE_CLICK_12_01	= 37,	// 決定
			SE_CLICK_12_02	= 41,	// 回転
		}
	}
}
