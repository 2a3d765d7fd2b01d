/// <summary>
/// マップの初期データ : 土地チップ (48x48、6x6単位) と最初から置いてある植物。1件は { X, Y, ID }
/// 土地はすべて平地 (LAND_FIRST_NUM、向きなし)、最初から置いてある植物はない
/// </summary>
public class MapData
{
	// 最初から置いてある植物 { マップX, マップY, レイアウトID }
	private static readonly int[,] mapPlantData = new int[0, 3];

	public static int GetMapPlantNum()
	{
		return mapPlantData.GetLength(0);
	}

	public static int GetMapPlantData(int index, int param)
	{
		return mapPlantData[index, param];
	}

	// index = y * 48 + x
	public static int GetMapLandData(int index, int param)
	{
		switch (param) {
		case 0:		return index % MapDef.LAND_X;
		case 1:		return index / MapDef.LAND_X;
		}
		return MapDef.LAND_FIRST_NUM;
	}
}
