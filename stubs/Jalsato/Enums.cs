// Stands in for the Jalsato SDK's package type and widget position (the game names no value; the example, one position).
namespace Jalsato
{
	public enum PackageType { }
	public enum WidgetPosition { TopLeft }
}
