// 敵情報取得 (GANG_UNIT_ENEMY_GET) の type : BattleDef.eBattleType の続き
public enum enenyInfoType {
	type_plantData = (int)BattleDef.eBattleType.Tutorial + 1,	// 敵の建物タイプ
}
