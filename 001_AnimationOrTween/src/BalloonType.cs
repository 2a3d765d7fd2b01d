// 攻撃バルーンの種類 (バトルの種類と同じ値)
public enum BalloonType {
	BALLOON_TYPE_WAREHOUSE = (int)BattleDef.eBattleType.SurpriseAttack,	// 倉庫の不意打ち
}
