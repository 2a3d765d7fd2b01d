// MapData.GetMapPlantData の項目番号
public static class IPARAM_PLANT {
	/// <summary>
	/// Column order of each { X, Y, layout ID } MapData plant row.
	/// </summary>
	public const int MAPPOSX	= 0;
	public const int MAPPOSY	= 1;
	public const int LAYOUT_ID	= 2;
}
