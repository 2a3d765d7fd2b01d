// 倉庫の状態 (GameResData.storageData.cnd、TimerStorage.CND_* と同じ値)
public enum StorageCondition {
	CND_UNBUILD		= 0,	// 建設中 (CND_UNUSED)
	CND_REST		= 1,	// アップグレード残り時間あり (CND_UPGRADE)
	CND_COMPLETE	= 3,	// 完成 (CND_COMPLETE)
}
