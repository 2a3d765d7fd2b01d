// Stands in for the Jalsato SDK's package type and widget position (no value is named by the game).
namespace Jalsato
{
	public enum PackageType { }
	public enum WidgetPosition { }
}
