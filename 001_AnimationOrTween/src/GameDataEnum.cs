// ゲームデータの列挙の名前空間 (BattleUnitData が using する)
namespace GameDataEnum
{
}
