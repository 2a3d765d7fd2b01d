/// <summary>
/// AudioSE の番号
/// </summary>
public enum AUDIOSE_TYPE
{
	WINDOW_CLOSE	= 1,
	WINDOW_OPEN		= 41,
}
