// チュートリアルの通信待ちモード（Tutorial.SetTutorialMode に渡す）
public class TutorialMode
{
	public const int MODE_NONE = Tutorial.MODE_NORMAL;		// 通信待ちなし
}
