// ミッション会話１ページ分の立ち絵（キャラIDと表情ID）
public class MissionBustUpData
{
	/// <summary>
	/// The character shown on this page.
	/// </summary>
	public int charaID;
	/// <summary>
	/// That character's expression on this page.
	/// </summary>
	public int faceID;
}
