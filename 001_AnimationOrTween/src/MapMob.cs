/*
 * Fills the map with wandering creature sprites while MapDef.mobDrawFlag is set; with the flag
 * off, Awake, Start, Update, AddMob and RemoveMob return at once. Start sizes the population from
 * planted areas and spawns creatures on random free cells of areas with condition 5 or more.
 * Update moves each creature diagonally every frame. After mobSpeedCnt frames it picks a new
 * heading from the neighbouring cells' move conditions and two tables, and replaces a creature
 * that cannot continue. mobList and mobCount are shared by all these paths and must stay equal,
 * and the object names Mob_N track list indices.
 */
using UnityEngine;
using System.Collections;

public class MapMob : MonoBehaviour {
	/// <summary>
	/// Second index of texAnimTbl: 0 selects the front animation and 1 the back one.
	/// </summary>
	public const int ANIM_FRONT = 0;
	public const int ANIM_BACK = 1;
	public const int ANIM_MAX = 2;

	/// <summary>
	/// First dimension of texAnimTbl; md.type is drawn from 0 to TYPE_MAX-1.
	/// </summary>
	public const int TYPE_MAX = 10;
	/// <summary>
	/// The values are ordered so that the &gt;= tests in GetDirPtr accept a priority cell wherever
	/// a passable one is required.
	/// </summary>
	public const int MOVE_IMPOSSIBLE = 0;	// 進入できない
	public const int MOVE_POSSIBLE = 1;		// 進入できる（上から地面が透けて見えるだけなど）
	public const int MOVE_PRIORITY = 2;		// 進行ボーナス
	
	public MapPlant		mapPlant;			// 植物管理スクリプト
	public MapArea		mapArea;			// エリア管理スクリプト
	public MapCameraController	mapCameraCtrl;	// カメラ
	/// <summary>
	/// Read once in Start to derive the per-frame step, and checked in Update against each
	/// creature's frame count.
	/// </summary>
	public int			mobSpeedCnt = 40;	// 動く時間（何フレで1チップ動くか）

	// 設定データ
	public GameObject	tmpSprMob;			// 生き物スプライトのテンプレート
	public GameObject	parentMob;			// 生き物親

	/// <summary>
	/// List IDs are ArrayList indices. Removal shifts later entries down, which RemoveMobList and
	/// RemoveMob account for.
	/// </summary>
	private ArrayList	mobList;	// 生き物リスト
	private int			mobCount;	// 生き物リスト登録数

	private float		mobSpeedX;	// 速度：X
	private float		mobSpeedY;	// 速度：Y

	private NGUItexAnimData[,]	texAnimTbl;	// 生き物アニメテーブル

	// 移動テーブル
	private int[,] dirPtrTbl = {
		{1,1,1,1,},
		{1,1,1,0,},
		{1,0,1,1,},
		{0,1,1,1,},
		{1,0,1,0,},
		{0,1,1,0,},
		{0,0,1,1,},
		{0,0,1,0,},
	};

	/// <summary>
	/// Row r of dirPtrTbl gives the minimum move condition each relative direction needs, and the
	/// same row here gives the percent odds of taking it. Column i means heading (nowDir + i) % 4,
	/// so column 2 is the reverse. Every row sums to 100, and every dirPtrTbl row requires column
	/// 2.
	/// </summary>
	private int[,] dirPerTbl = {
		{90,  5,  0,  5,},
		{90, 10,  0,  0,},
		{90,  0,  0, 10,},
		{ 0, 45, 10, 45,},
		{100, 0,  0,  0,},
		{ 0, 95,  5,  0,},
		{ 0,  0,  5, 95,},
		{ 0,  0,100,  0,},
	};
	public const int DIR_PTR_MAX = 8;

	/**
	 * コンストラクタ
	 */
	public MapMob() {
	}
		
	/**
	 * アウェイク
	 */
	void Awake() {
		if ( !MapDef.mobDrawFlag ) {
			return;
		}
		
		mobList = new ArrayList();
		
		// 生き物アニメ初期化（かならずawakeでやること。NGUItexAnim.csのStart前に初期化するため
		texAnimTbl = new NGUItexAnimData[TYPE_MAX, ANIM_MAX];
		for ( int animType = 0;animType < ANIM_MAX;animType++ ) {
			for ( int type = 0;type < TYPE_MAX;type++ ) {
				texAnimTbl[type, animType] = new NGUItexAnimData();
			}
		}
		// Each type gets a front animation (column 0) and a back animation (column 1), replacing
		// the blank entries created just above.
		texAnimTbl[0, 0] = NGUItexAnim_Mb_01.animData;
		texAnimTbl[0, 1] = NGUItexAnim_Mb_01B.animData;
		texAnimTbl[1, 0] = NGUItexAnim_Mb_02.animData;
		texAnimTbl[1, 1] = NGUItexAnim_Mb_02B.animData;
		texAnimTbl[2, 0] = NGUItexAnim_Mb_03.animData;
		texAnimTbl[2, 1] = NGUItexAnim_Mb_03B.animData;
		texAnimTbl[3, 0] = NGUItexAnim_Mb_04.animData;
		texAnimTbl[3, 1] = NGUItexAnim_Mb_04B.animData;
		texAnimTbl[4, 0] = NGUItexAnim_Mb_05.animData;
		texAnimTbl[4, 1] = NGUItexAnim_Mb_05B.animData;
		texAnimTbl[5, 0] = NGUItexAnim_Mb_06.animData;
		texAnimTbl[5, 1] = NGUItexAnim_Mb_06B.animData;
		texAnimTbl[6, 0] = NGUItexAnim_Mb_07.animData;
		texAnimTbl[6, 1] = NGUItexAnim_Mb_07B.animData;
		texAnimTbl[7, 0] = NGUItexAnim_Mb_08.animData;
		texAnimTbl[7, 1] = NGUItexAnim_Mb_08B.animData;
		texAnimTbl[8, 0] = NGUItexAnim_Mb_09.animData;
		texAnimTbl[8, 1] = NGUItexAnim_Mb_09B.animData;
		texAnimTbl[9, 0] = NGUItexAnim_Mb_10.animData;
		texAnimTbl[9, 1] = NGUItexAnim_Mb_10B.animData;
	}

	/**
	 * スタート
	 */
	void Start () {
		if ( !MapDef.mobDrawFlag ) {
			return;
		}
		
		mobCount = 0;
		
		// Worked example: mobSpeedCnt 40 gives 0.7 in X and 0.35 in Y per frame, so one chip of 28
		// by 14 takes exactly 40 frames.
		mobSpeedX = 28.0f / (float)mobSpeedCnt;	// 地面の大きさが縦14横28（生き物描画のＸＹ補正しているからだと思っとく）
		mobSpeedY = 14.0f / (float)mobSpeedCnt;
		
		// エリアの植物数から生き物数を決定
		int mobNum = GetMobNumMax();
		Debug.Log("////// mobNum = " + mobNum);
		
		// 初期生き物数分追加
		for ( int anCnt = 0;anCnt < mobNum;anCnt++ ) {
			AddMobList();
		}
		
		// 画面外に出てるやつを描画しない設定
		SetClipping();
	}
	
	/**
	 * アップデート
	 */
	void Update() {
		if ( !MapDef.mobDrawFlag ) {
			return;
		}

		// 全て動かす
		for( int listID = 0;listID < mobCount;listID++ ){
			MobData md = (MobData)mobList[listID];
			
			// 動かす
			Vector2 mapPos = UpdatePos(listID);
			md.count++;
			
			// 目的地についたらAI発動
			if ( md.count >= mobSpeedCnt ) {
				md.count = 0;
				md.dir = MoveAI(md.dir, mapPos);
				// -1 means no dirPerTbl row fits the surroundings. The creature is destroyed and a
				// new one is spawned elsewhere, which keeps the count unless no spawn cell exists.
				if ( md.dir != -1 ) {	// 進めなくなるまで
					SetParam(listID);
				} else {
					// 登録解除
					RemoveMobList(listID);
					
					// 新しいのを登録
					AddMobList();
				}
			}
		}

		// カメラが動いていたら、クリッピングし直し
		if ( mapCameraCtrl.IsCameraUpdate() ) {
			SetClipping();
		}
	}

	/**
	 * カメラに映らないやつは描画しないようにしてみたりとか
	 */
	void SetClipping() {
		// Uses the same camera-range test as the land chips, based on each creature's local
		// position.
		foreach ( MobData md in mobList ) {
			Vector2 localPos = new Vector2(md.gobj.transform.localPosition.x, md.gobj.transform.localPosition.y);
			bool drawFlag = mapPlant.IsDrawCameraRange(localPos);
			md.gobj.SetActiveRecursively(drawFlag);
		}
	}

	/**
	 * 生き物リストに追加する
	 */
	public void AddMobList(){
		MobData md = new MobData();
		Vector2 mapPos = SetPosRandom( );	// 置いてる植物のエリアより高いエリアの上に登場するようにしてみた
		// Vector2.zero is SetPosRandom's no-cell result. Nothing is created and mobCount stays
		// unchanged.
		if ( mapPos != Vector2.zero ) {
			// 動的に生き物にスプライトをつけてみる
			string mobName = "Mob_" + mobCount;
			md.gobj = NGUITools.AddChild(parentMob, tmpSprMob);
			md.gobj.transform.name = mobName;
			md.gobjSpr = GameObject.Find(mobName + "/Sprite");
			md.spr = md.gobjSpr.GetComponent<UISprite>();

			md.spr.spriteName = "UnitSet_DegreeMark1";	// シンボル（学術調査ボットの方が見えるから、画面外でもなんかありそうな単調な動き回り方している奴といえばこっち↑でいいんじゃね・・・という発想
			md.spr.MakePixelPerfect();
			
			md.dir = Random.Range(0, 4);	// この時点で大きさで向き補正もやっておく
			md.type = Random.Range(0, TYPE_MAX);

			// ダイナミックアトラスになるスプライトでは以下の処理に変更
			md.texAnim = md.gobjSpr.GetComponent<NGUItexAnim>();
			// A placeholder animation; SetParam below replaces it with the one for this type and
			// direction.
			md.texAnim.SetAnim(NGUItexAnim_Mb_01.animData);
			
			// Half the template scale becomes the base, and SetParam applies the sign for
			// mirroring.
			md.baseScaleX = md.gobjSpr.transform.localScale.x / 2.0f;
			md.baseScaleY = md.gobjSpr.transform.localScale.y / 2.0f;
			int listID = mobList.Add(md);
			SetPos(listID, mapPos);
			SetParam(listID);
			
			mobCount++;
		}
	}

	/**
	 * スプライト拡大縮小と向きの設定
	 */
	void SetParam(int listID){
		MobData md = (MobData)mobList[listID];


		float bstX = md.baseScaleX;
		float bstY = md.baseScaleY;
		// Directions 0 and 1 use the front animation, 2 and 3 the back one. Directions 1 and 3
		// mirror by negating X. Any other value leaves the sprite as it is.
		switch ( md.dir ) {
		case 0:
			md.texAnim.SetAnim(texAnimTbl[md.type, 0]);
			md.gobjSpr.transform.localScale = new Vector3(bstX, bstY, 1);
			break;
		case 1:
			md.texAnim.SetAnim(texAnimTbl[md.type, 0]);
			md.gobjSpr.transform.localScale = new Vector3(-bstX, bstY, 1);
			break;
		case 2:
			md.texAnim.SetAnim(texAnimTbl[md.type, 1]);
			md.gobjSpr.transform.localScale = new Vector3(bstX, bstY, 1);
			
			break;
		case 3:
			md.texAnim.SetAnim(texAnimTbl[md.type, 1]);
			md.gobjSpr.transform.localScale = new Vector3(-bstX, bstY, 1);
			break;
		}
	}
	
	/**
	 * ランダムな座標を返す
	 * @return randpos	ランダム座標
	 */
	Vector2 SetPosRandom() {
		Vector2 randpos = new Vector2(0, 0);
		int rndX = 0;
		int rndY = 0;	// ランダムで決めたい座標

		int opetCount = 0;

		// リストを作れ
		ArrayList pList = new ArrayList();	
		// Only areas whose condition is 5 or more can host a spawn.
		for ( int areaY = 0;areaY < 12;areaY++ ) {
			for ( int areaX = 0;areaX < 12;areaX++ ) {
				int areaTmp = mapArea.GetAreaDataCond(areaX, areaY);
				if ( areaTmp >= 5 ) {
					Vector2 tmp = new Vector2(areaX, areaY);
					pList.Add(tmp);
				}
			}
		}
		
		if ( pList.Count > 0 ){

			// リストからランダムなやつ引け
			int pListRand = Random.Range(0, pList.Count);
			Vector2 randArea = (Vector2)pList[pListRand];
			Debug.Log("randArea.x = " + randArea.x + " randArea.y" + randArea.y );

			// Up to 144 random cells are drawn inside the chosen area, offset by
			// MapCmn.GetAreaUpMapPos, until one has no plant. If every draw hits a plant, the last
			// draw is still returned.
			int isPlant;
			do {
				Vector2 addpos = MapCmn.GetAreaUpMapPos( (int)(randArea.x), (int)(randArea.y) );
				
				// XYは12xエリアのX分 + 12xエリアのY分
				rndX = Random.Range(0, 12) + (int)(addpos.x);
				rndY = Random.Range(0, 12) + (int)(addpos.y);
				
				isPlant = mapPlant.GetPlantIDfromLayoutData(rndX, rndY);	// リソースかぶりチェック
				opetCount++;
			} while ( isPlant != -1 && opetCount < (12 * 12) ) ;	// リソースかぶらないように、何も作られていないところを探す
		}

		// A zero in either coordinate, which includes the case of no qualifying area, yields
		// Vector2.zero, and AddMobList treats that as failure.
		if ( rndX != 0 && rndY != 0) {
			randpos = new Vector2(rndX, rndY);
		}
		return randpos;
	}

	/**
	 * Posに座標をセットする
	 * @param	list_id	リストID
	 * @param	mapPos	マップ座標
	 */
	void SetPos(int list_id, Vector2 mapPos){
		MobData md = (MobData)mobList[list_id];

		// z starts at 2; the first UpdatePos replaces it with the cell's plant priority.
		md.basePos = mapPlant.GetWorldDrawPosBase(mapPos);

		md.ofsPos = new Vector2(0, 0);
		Vector2 pos = md.basePos;

		md.gobj.transform.localPosition = new Vector3(pos.x, pos.y, 2);
	}
	
	/**
	 * 座標のアップデートを行い、実際の移動した結果のマップチップ座標を返す
	 * @param	list_id	リストID
	 */
	Vector2 UpdatePos(int list_id){
		Vector3 osfPos;
		MobData md = (MobData)mobList[list_id];
		
		// Each heading changes both axes, so creatures travel along the isometric diagonals. For
		// example, dir 0 adds (+0.7, -0.35) per frame at the default speed. Any other dir, such as
		// -1, leaves the creature in place.
		switch ( md.dir ) {
		case 0:
			osfPos = new Vector3( mobSpeedX,-mobSpeedY, 0);
			break;
		case 1:
			osfPos = new Vector3(-mobSpeedX,-mobSpeedY, 0);
			break;
		case 2:
			osfPos = new Vector3(-mobSpeedX, mobSpeedY, 0);
			break;
		case 3:
			osfPos = new Vector3( mobSpeedX, mobSpeedY, 0);
			break;
		default:
			osfPos = new Vector3( 0, 0, 0);
			break;
		}
		
		md.gobj.transform.localPosition += osfPos;

		// 今回移動した結果のマップ座標をゲット
		Vector2 nowPos = mapPlant.WorldPos2mapPos(md.gobj.transform.localPosition.x, md.gobj.transform.localPosition.y);
		// The plant priority of the current cell becomes both z and the negated sprite depth, so
		// creatures sort against plants drawn at the same cell.
		float pri = MapCmn.GetPlantPriority(nowPos, 1, 1);
		md.spr.depth = (int)(-pri);
		md.gobj.transform.localPosition = new Vector3(md.gobj.transform.localPosition.x, md.gobj.transform.localPosition.y, pri);

		return nowPos;
	}
	
	/**
	 * 移動AI
	 * @param	nowDir	現在の向き
	 * @param	mapPos	現在位置
	 * @return			次の向き（進めない場合は-1）
	 */
	int MoveAI(int nowDir, Vector2 mapPos) {
		// 移動可能条件
		int[] moveCnd = new int[4];
		
		// moveCnd[i] receives the neighbour in absolute direction (nowDir + i) % 4, where 0 is
		// x+1, 1 is y+1, 2 is x-1 and 3 is y-1. For example, nowDir 1 puts (x, y+1) into
		// moveCnd[0].
		int downTmp = (4 - nowDir);
		
		// 移動可能条件検索
		moveCnd[(downTmp + 0) % 4] = GetMapPosMoveCnd((int)(mapPos.x + 1), (int)(mapPos.y + 0));
		moveCnd[(downTmp + 1) % 4] = GetMapPosMoveCnd((int)(mapPos.x + 0), (int)(mapPos.y + 1));
		moveCnd[(downTmp + 2) % 4] = GetMapPosMoveCnd((int)(mapPos.x - 1), (int)(mapPos.y + 0));
		moveCnd[(downTmp + 3) % 4] = GetMapPosMoveCnd((int)(mapPos.x + 0), (int)(mapPos.y - 1));
		
		// AIテーブルから確率取得
		int dirPtr = GetDirPtr(moveCnd);
		
		// 進めなくなったら抜ける
		if ( dirPtr == -1 ) {
			return -1;
		}
		// The roll from 0 to 99 is compared with cumulative odds. For row 3 {0,45,10,45}, rolls
		// 0-44 turn to nowDir+1, 45-54 reverse, and 55-99 turn to nowDir+3. A 0 column is never
		// chosen.
		int dir = Random.Range(0, 100);

		int dirTmp0 = (dirPerTbl[dirPtr, 0] + dirPerTbl[dirPtr, 1] ) ;
		int dirTmp1 = (dirTmp0 + dirPerTbl[dirPtr, 2]);
		
		if ( dir < dirPerTbl[dirPtr, 0] ) {
			return (nowDir + 0) % 4;
		} else if ( dir < dirTmp0 ) {
			return (nowDir + 1) % 4;
		} else if ( dir < dirTmp1 ) {
			return (nowDir + 2) % 4;
		}
		return (nowDir + 3) % 4;
	}
	
	/**
	 * マップ座標を元に、移動条件を返す
	 * @param	mapPosX	マップ座標X
	 * @param	mapPosY	マップ座標Y
	 * @return			移動条件
	 */
	int GetMapPosMoveCnd(int mapPosX, int mapPosY) {
		// 見えてるエリアかどうか
		if ( mapPosX < 0 || mapPosX > 288 || mapPosY < 0 || mapPosY > 288 ) {
			// Cells outside 0 to 288 on either axis, both ends inclusive, are impassable.
			return MOVE_IMPOSSIBLE;
		}

		if ( !MapCmn.IsMapPosTerritory(mapPosX, mapPosY) ) {
			//	イメージの移動可能チェック
			return MOVE_IMPOSSIBLE;
		}

		// 植物があるかどうか
		int anPlantID = mapPlant.GetPlantIDfromLayoutData(mapPosX, mapPosY);
		// Plant IDs 18-27 and 51-60 give the priority condition, any other plant blocks the cell,
		// and an empty cell is passable.
		if ( anPlantID != -1 ) {
			//	道チップならボーナス
			if ( (18 <= anPlantID && anPlantID <= 27) || (51 <= anPlantID && anPlantID <= 60) ) { 
				return MOVE_PRIORITY;
			} else {
				return MOVE_IMPOSSIBLE;	//	進入不可領域
			}
		} else {
			return MOVE_POSSIBLE;
		}
	}
	
	/**
	 * 移動AIテーブルから確率を取ってくる
	 * @param	moveCnd	移動条件
	 * @return			確率
	 */
	int GetDirPtr(int[] moveCnd) {
		// The first matching row wins. For example, moveCnd {1,0,1,0} fails rows 0-3 on column 1
		// and matches row 4, which always goes straight. A 0 in column 2 matches no row, so the
		// result is -1.
		for ( int loop = 0;loop < DIR_PTR_MAX;loop++ ) {
			if ( (moveCnd[0] >= dirPtrTbl[loop, 0]) &&
			    (moveCnd[1] >= dirPtrTbl[loop, 1]) &&
			    (moveCnd[2] >= dirPtrTbl[loop, 2]) &&
			    (moveCnd[3] >= dirPtrTbl[loop, 3]) ) {
				return loop;
			}
		}
		
		return -1;
	}
	
	/**
	 * 生き物数の上限を返す
	 * @return			生き物数
	 */
	int GetMobNumMax() {
		int mobNumMax = 0;
		
		int plantNumTmp = 0;
		// エリアごとにマックスの数が違う
		for ( int plantCnt = 0;plantCnt < GameResData.plantNum;plantCnt++ ) {
			// A plant counts only if its area data is 5, its cnd is 3 or more and its type is 0, 1
			// or 2. -1 from the area lookups means the plant lies outside every area.
			int areaX = MapCmn.GetAreaNumX( GameResData.plantData[plantCnt].posX ) ;
			int areaY = MapCmn.GetAreaNumY( GameResData.plantData[plantCnt].posY ) ;

			if ( areaX != -1 && areaY != -1) {
				if ( GameResData.areaData[areaX, areaY] == 5 ) {
					int plantID = GameResData.plantData[plantCnt].plantID;
					int plantType = MapCmn.GetPlantType(plantID);
					
					// 植物が置かれている場合
					if ( GameResData.plantData[plantCnt].cnd >= 3 ) {
						if ( (plantType == 0)	||
						     (plantType == 2)	||
						     (plantType == 1) ) {
							plantNumTmp ++;
						}
					}
				}
			}
		}

		// エリアによっての上限設定
		// エリア
		int areaNum = 4 + GameResData.expandID - 1;	// 初期で４エリアだし、初期値を０始まりにしてしまったので
		
		// 植物置き数で決まるとき
		mobNumMax = plantNumTmp * 2;	// 1本あたり2匹くらい

		// エリアによって判断
		if ( mobNumMax > (areaNum * 6)) {
			mobNumMax = areaNum * 6;
		}

		return mobNumMax;
	}

	/**
	 * モブを登録
	 */
	public void AddMob(int plantID) {
		if ( !MapDef.mobDrawFlag ) {
			return;
		}

		int oldMobCount = mobCount;
		int newMobCount = mobCount;
		
		// エリア
		int areaNum = 4 + GameResData.expandID - 1;	// 初期で４エリアだし、初期値を０始まりにしてしまったので
		
		// 植物によって増減
		int plantType = MapCmn.GetPlantType(plantID);
		
		if ( (plantType == 0)	||
		    (plantType == 2)	||
		    (plantType == 1) ) {
			// A qualifying plant raises the target by 2, capped at areaNum * 6. For example,
			// mobCount 23 with a cap of 24 adds one, and a count already at or above the cap adds
			// none.
			newMobCount += 2;
			if ( newMobCount > (areaNum * 6)) {
				newMobCount = areaNum * 6;
			}
			
			// 差分追加
			for ( int tmp = 0;tmp < (newMobCount - oldMobCount);tmp++ ) {
				AddMobList();
			}
		}
	}

	/**
	 * 生き物リストから削除する
	 * @param	mobID	リストのインデックス
	 */
	void RemoveMobList(int mobID){
		Remove(mobID);
		
		// 1つ登録解除したので、データ詰め
		mobCount--;
		// After the removal, each creature is renamed Mob_N to match its new index, so the next
		// AddMobList name stays unique and findable.
		for ( int mobCnt = 0;mobCnt < mobCount; mobCnt++ ) {
			MobData md = (MobData)mobList[mobCnt];
			string mobName = "Mob_" + (mobCnt);
			md.gobj.transform.name = mobName;
		}
	}

	/**
	 * モブを減らす
	 */
	public void RemoveMob(int plantID) {
		if ( !MapDef.mobDrawFlag ) {
			return;
		}
		
		// 植物によって増減
		int plantType = MapCmn.GetPlantType(plantID);
		
		if ( (plantType == 0)	||
		    (plantType == 2)	||
		    (plantType == 1) ) {
			// 追加分削除
			if ( mobCount >= 2 ) {
				// Always removes the last two creatures, whichever plant was removed. The higher
				// index goes first so the lower index is still valid after RemoveAt shifts the
				// list.
				Remove(mobCount-1);
				Remove(mobCount-2);
				mobCount -= 2;
			}
		}
	}

	/**
	 * 消す
	 */
	void Remove(int listID) {
		MobData md = (MobData)mobList[listID];
		if ( md.gobj != null ) {
			Destroy(md.gobj);
		}
		md.texAnim = null;
		md.spr = null;
		md.gobj.SetActiveRecursively(false);
		md.gobj = null;
		// RemoveAt shifts later entries down by one; callers adjust mobCount themselves.
		mobList.RemoveAt(listID);
	}
}
