// 共通ライブラリの名前空間 (MapPlant が using する)
namespace VikingRaid
{
}
