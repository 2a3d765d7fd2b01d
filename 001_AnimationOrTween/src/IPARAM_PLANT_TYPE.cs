// 収穫タイマーを持つ建物のタイプ (DB_AssetData.type)
public static class IPARAM_PLANT_TYPE {
	public const int BOTH		= DefineAsset.TYPE_HOUSING;		// 住宅 : 人口と収穫
	public const int COLLECT	= DefineAsset.TYPE_BUSINESS;	// 商売 : 収穫だけ
}
