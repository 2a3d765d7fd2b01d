/// <summary>
/// InOutPanelUnion の GetStep() の値
/// </summary>
public enum InOutStep
{
	OFF = 0,	// パネルOFF状態
}
