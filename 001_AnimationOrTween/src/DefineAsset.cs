/// <summary>
/// Defines integer codes for buildable assets: category values 0 to 7, per-building IDs, road piece
/// IDs for two road sizes, construction-site IDs by footprint, unlock kinds, and limits for plants,
/// storage and levels. Category values and building IDs are separate numberings that overlap, so a
/// value only makes sense together with the kind of field that holds it. Building IDs are not in
/// order of declaration. Each road size takes one contiguous ID block, and its START and END
/// aliases mark the ends of that block.
/// </summary>
public class DefineAsset : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Category values use their own numbering, which overlaps the IDs below; for example
	/// TYPE_MILITARY and LOG_HOUSE are both 1.
	/// </summary>
	public const int TYPE_HOUSING				= 0;		//住宅
	public const int TYPE_MILITARY				= 1;		//軍事
	public const int TYPE_BUSINESS				= 2;		//商売
	public const int TYPE_DECO					= 3;		//デコ
	public const int TYPE_EXPANSION				= 4;		//拡張
	public const int TYPE_RESOURCE				= 5;		//資源
	public const int TYPE_CONSTRUCTION			= 6;		//工事
	public const int TYPE_STORAGE				= 7;		//倉庫

	/// <summary>
	/// IDs are grouped by meaning, not by value: SHACK at 67 comes before LOG_HOUSE at 1.
	/// </summary>
	public const int SHACK						= 67;		//小屋

	public const int LOG_HOUSE					= 1;		//ロッジ
	public const int SINGLEFAMILY_HOUSE			= 2;		//一軒家
	public const int COTTAGE					= 3;		//コテージ
	public const int AMERICANRESORT_HOUSE		= 4;		//アメリカンリゾート
	public const int APARTMENT					= 5;		//マンション
	public const int CONDOMINIUM				= 6;		//コンドミニアム
	public const int HIGHRISE_CONDOMINIUM		= 7;		//高層コンドミニアム

	/// <summary>
	/// The three plant IDs are 9, 10 and 36; the TYPE_STOCKPLANT_ indices further down number the
	/// same plants 0 to 2.
	/// </summary>
	public const int STOCKPLANT_1				= 9;		//種プラント
	public const int STOCKPLANT_2				= 10;		//水プラント
	public const int STOCKPLANT_3				= 36;		//養分プラント

	public const int BAR						= 12;		//バー
	public const int CLUB						= 13;		//クラブ
	public const int AMUSEMENT					= 14;		//アミューズメント
	public const int THEATER					= 15;		//シアター

	public const int STORAGE					= 48;		//資材置き
	public const int GANG_OFFICE				= 11;		//組事務所

	public const int TREE						= 16;		//木
	public const int MOUNTAIN_1					= 17;		//盛り土
	public const int MOUNTAIN_2					= 49;		//土の山
	public const int PLANTER					= 66;		//エアプランター

	public const int HOSPITAL					= 31;		//病院
	public const int GYM						= 34;		//ジム
	public const int SHOOTING_RANGE				= 8;		//射撃場
	public const int MILITARY					= 35;		//ミリタリー

	public const int TRAINING					= 83;		//ジム（屋内トレーニング）
	public const int EVOLUTION					= 84;		//進化のまじない（フォグオブウォー）

	//4x4道
	public const int ROAD4x4_NORMAL			 = 18;		//直線
	public const int ROAD4x4_TJUNK1			 = 19;		//T字路
	public const int ROAD4x4_TJUNK2			 = 20;		//T字路2
	public const int ROAD4x4_CROSS			 = 21;		//十字路
	public const int ROAD4x4_CORNER1		 = 22;		//曲がり角1
	public const int ROAD4x4_CORNER2		 = 23;		//曲がり角2
	public const int ROAD4x4_CORNER3		 = 24;		//曲がり角3
	public const int ROAD4x4_END1			 = 25;		//行き止まり
	public const int ROAD4x4_END2			 = 26;		//行き止まり2
	public const int ROAD4x4_BASE			 = 27;		//一枚道
	/// <summary>
	/// START and END alias the first and last IDs of the contiguous 4x4 block, so the range 18 to
	/// 27 inclusive covers all ten pieces.
	/// </summary>
	public const int ROAD4x4_START			 = ROAD4x4_NORMAL;			//スタート
	public const int ROAD4x4_END			 = ROAD4x4_BASE;			//エンド

	//2x2道
	public const int ROAD2x2_NORMAL			 = 51;		//直線
	public const int ROAD2x2_TJUNK1			 = 52;		//T字路
	public const int ROAD2x2_TJUNK2			 = 53;		//T字路2
	public const int ROAD2x2_CROSS			 = 54;		//十字路
	public const int ROAD2x2_CORNER1		 = 55;		//曲がり角1
	public const int ROAD2x2_CORNER2		 = 56;		//曲がり角2
	public const int ROAD2x2_CORNER3		 = 57;		//曲がり角3
	public const int ROAD2x2_END1			 = 58;		//行き止まり
	public const int ROAD2x2_END2			 = 59;		//行き止まり2
	public const int ROAD2x2_BASE			 = 60;		//一枚道
	/// <summary>
	/// The 2x2 block 51 to 60 runs parallel to the 4x4 block, offset by 33: NORMAL 18 becomes 51
	/// and BASE 27 becomes 60.
	/// </summary>
	public const int ROAD2x2_START			 = ROAD2x2_NORMAL;			//スタート
	public const int ROAD2x2_END			 = ROAD2x2_BASE;			//エンド

	//道の種類
	public const int ROAD4x4                = 0;        //4x4道
	public const int ROAD2x2                = 1;        //2x2道
	/// <summary>
	/// -1 marks no road, outside the two road kinds 0 and 1.
	/// </summary>
	public const int ROAD_NONE              = -1;

	/// <summary>
	/// Construction-site IDs do not follow footprint size: 2x2 is 85, 3x2 is 76 and 5x3 is 86.
	/// </summary>
	public const int CONSTRUCTION_4x4		= 28;		//工事現場（標準工事現場/4x4）初期道建設時白玉なし
	public const int CONSTRUCTION_6x4		= 29;		//工事現場（標準工事現場/6x4）森林置き換わり時白玉アリ
	public const int CONSTRUCTION_2x2		= 85;		//工事現場（標準工事現場/2x2）道建設建設時白玉あり
	public const int CONSTRUCTION_3x2		= 76;		//工事現場（標準工事現場/3x2）病院、組事務所の事前に出てくる工事現場
	public const int CONSTRUCTION_3x3		= 77;		//工事現場（標準工事現場/3x3）射撃場、アミューズメントの事前に出てくる工事現場
	public const int CONSTRUCTION_5x3		= 86;		//工事現場（標準工事現場/5x3）ミリタリー、ガレージの事前に出てくる工事現場
	public const int CONSTRUCTION_5x5		= 78;		//工事現場（標準工事現場/5x5）クラブ01~03の事前に出てくる工事現場
	public const int CONSTRUCTION_6x6		= 79;		//工事現場（標準工事現場/6x6）シアター、バイオ関連施設（2.0未実装）
	public const int CONSTRUCTION_6x5		= 80;		//工事現場（標準工事現場/6x5）ジム、バー、高層コンドミニアムの事前に出てくる工事現場
	public const int CONSTRUCTION_7x7		= 81;		//工事現場（標準工事現場/7x7）ゴリラ像の事前に出てくる工事現場
	public const int CONSTRUCTION_12x12		= 82;		//工事現場（標準工事現場/12x12）デカトード像の事前に出てくる工事現場

	public const int EXPANSION              = 30;       // 拡張マス

	//解放条件
	public const int UNLOCKTYPE_NOTBUILD    =   -1;
	public const int UNLOCKTYPE_LEVEL       =   0;      //足りない経験値で解放条件を取る
	public const int UNLOCKTYPE_MISSION     =   1;      //解放ミッションを保持して解放条件を取る

	//アイテムの種類
	public const int ATTACK_BALLOON_MAX = 30;

	//生産資材工場の種類
	public const int TYPE_STOCKPLANT_1   = 0;
	public const int TYPE_STOCKPLANT_2   = 1;
	public const int TYPE_STOCKPLANT_3   = 2;
	/// <summary>
	/// Equals the count of plant indices 0 to 2.
	/// </summary>
	public const int TYPE_STOCKPLANT_MAX = 3;

	public const int STOCKPLANT_TIMER_MAX    = 3;
	public const int STOCKPLANT_NUM_MAX      = 30;
	public const int STOCKPLANT_LV_MAX       = 10;
	public const int STORAGE_MAX             = 10;
	public const int STORAGE_LV_MAX          = 10;
	
	//施設レベルの種類
	public const int ASSET_LV1               = 0;
	/// <summary>
	/// Because ASSET_LV1 is 0, levels are counted from zero.
	/// </summary>
	public const int ASSET_LV_MAX            = 10;

	// 共通
	public const int NONE						= -1;

}
