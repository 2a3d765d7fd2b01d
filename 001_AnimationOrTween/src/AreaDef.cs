/// <summary>
/// エリア定義 : ワールドは 12x12 エリア、1エリアは 12x12 チップ
/// </summary>
public class AreaDef
{
	public const int areaSizeMaxX = MapDef.FIELD_X;
	public const int areaSizeMaxY = MapDef.FIELD_Y;

	// エリアの始まるマップ座標
	public const int areaSpaceSizeMinX = MapDef.WORLD_UP_X;
	public const int areaSpaceSizeMinY = MapDef.WORLD_UP_Y;

	// エリアの状態 (GameResData.areaData)
	public enum EAreaCode
	{
		AREA_SET_NON	= MapDef.AREA_NO_TERRITORY,
		AREA_SET_NORMAL	= MapDef.AREA_TERRITORY,
	}
}
