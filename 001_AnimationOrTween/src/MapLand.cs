/*
 * Builds the isometric land layer. For each cell of a 48x48 grid whose MapData value reaches 1145,
 * it instantiates a sprite chip, picks the chip's sprite and orientation from that value, and
 * places it in isometric coordinates; it then adds a ring of margin chips from a fixed table.
 * Chips start dark, and cells under areas whose condition is 2 or more are brightened. Every frame
 * the root object follows mapPlant's draw position and scale, and chips are shown or hidden by
 * camera range whenever the camera controller reports movement. Start must allocate both chip
 * arrays before Init, because Init fills and clips them.
 */
using UnityEngine;

public class MapLand : MonoBehaviour {
	/// <summary>
	/// Sets the length of landChipMarginData and the number of landMarginData rows read, so every
	/// margin loop covers rows 0 to MARGIN_MAX-1.
	/// </summary>
	public const int MARGIN_MAX = 96;

	// 定数データ--------------------------------------------
	public GameObject		parentMapGrid;		// マップチップ親グリッド
	public GameObject		parentMapLand;		// マップグリッド親グリッド
	public GameObject		gobjGridTmp;		// マップチップ格納Temporary
	public GameObject		gobjLand6x6Tmp;		// マップ6x6格納Temporary
	public GameObject		gobjMapLandMain;	// マップ土地の一番親の親
	public MapPlant			mapPlant;			// 植物管理スクリプト
	public MapArea			mapArea;			// エリア管理スクリプト
	public MapCameraController	mapCameraCtrl;	// カメラ

	// マップ管理データ--------------------------
	private LandChipObj[,] landChipData;		// 土地管理データ

	private LandChipObj[] landChipMarginData;	// 土地外枠管理データ

	/// <summary>
	/// Origin passed to mapPlant.GetWorldDrawPos every frame; Start sets it to zero and the shown
	/// code never changes it.
	/// </summary>
	private Vector2	basePos;	// 植物の中心座標

	// ダークマップ用のカラー
	public float	darkColorR = 0.5f;
	/// <summary>
	/// Together with darkColorR, these form the tint for unlit chips. They are read only when chips
	/// are built, so a change made later shows only after the chips are rebuilt.
	/// </summary>
	public float	darkColorG = 0.5f;
	public float	darkColorB = 0.5f;


	// ゲーム管理データ----------------------------------
	private string[] landSprTbl = {
		"Land001_01_6x6",
		"Land002_01_6x6",
		"Land002_02_6x6",
		"Land002_03_6x6",
		"Land002_04_6x6",
		"Land002_05_6x6",
		"Land002_06_6x6",
		"Land002_07_6x6",
		"Land002_08_6x6",
		"Land002_09_6x6",
		"Land003_01_6x6",
		"Land003_02_6x6",
		"Land003_03_6x6",
		"Land003_04_6x6",
		"Land003_05_6x6",
		"Land003_06_6x6",
		"Land003_07_6x6",
		"Land003_08_6x6",
		"Land003_09_6x6",
	};

	// 土地外枠データ（裏がぶれて見えるので枠で隠す）
	private int[,] landMarginData = {
		{  143, -1, 4, },
		{  137, -1, 4, },
		{  137,  5, 4, },
		{  131,  5, 4, },
		{  131, 11, 4, },
		{  125, 11, 4, },
		{  125, 17, 4, },
		{  119, 17, 4, },
		{  119, 23, 4, },
		{  113, 23, 4, },
		{  113, 29, 4, },
		{  107, 29, 4, },
		{  107, 35, 4, },
		{  101, 35, 4, },
		{  101, 41, 4, },
		{   95, 41, 4, },
		{   95, 47, 4, },
		{   89, 47, 4, },
		{   89, 53, 4, },
		{   83, 53, 4, },
		{   83, 59, 36, },
		{   77, 59, 4, },
		{   77, 65, 14, },
		{   71, 65, 36, },
		{   71, 71, 12, },
		{   65, 71, 4, },
		{   65, 77, 4, },
		{   59, 77, 4, },
		{   59, 83, 4, },
		{   53, 83, 4, },
		{   53, 89, 4, },
		{   47, 89, 4, },
		{   47, 95, 4, },
		{   41, 95, 4, },
		{   41, 101, 4, },
		{   35, 101, 4, },
		{   35, 107, 4, },
		{   29, 107, 4, },
		{   29, 113, 4, },
		{   23, 113, 4, },
		{   23, 119, 4, },
		{   17, 119, 4, },
		{   17, 125, 4, },
		{   11, 125, 4, },
		{   11, 131, 4, },
		{    5, 131, 4, },
		{    5, 137, 4, },
		{  293, 149, 40, },
		{  293, 155, 40, },
		{  287, 155, 40, },
		{  287, 161, 40, },
		{  281, 161, 40, },
		{  281, 167, 40, },
		{  275, 167, 40, },
		{  275, 173, 40, },
		{  269, 173, 40, },
		{  269, 179, 40, },
		{  263, 179, 40, },
		{  263, 185, 40, },
		{  257, 185, 40, },
		{  257, 191, 40, },
		{  251, 191, 40, },
		{  251, 197, 40, },
		{  245, 197, 40, },
		{  245, 203, 40, },
		{  239, 203, 40, },
		{  239, 209, 40, },
		{  233, 209, 40, },
		{  233, 215, 40, },
		{  227, 215, 40, },
		{  227, 221, 40, },
		{  221, 221, 68, },
		{  221, 227, 40, },
		{  215, 227, 40, },
		{  215, 233, 40, },
		{  209, 233, 40, },
		{  209, 239, 40, },
		{  203, 239, 40, },
		{  203, 245, 40, },
		{  197, 245, 40, },
		{  197, 251, 40, },
		{  191, 251, 40, },
		{  191, 257, 40, },
		{  185, 257, 40, },
		{  185, 263, 40, },
		{  179, 263, 40, },
		{  179, 269, 40, },
		{  173, 269, 40, },
		{  173, 275, 40, },
		{  167, 275, 40, },
		{  167, 281, 40, },
		{  161, 281, 40, },
		{  161, 287, 40, },
		{  155, 287, 40, },
		{  155, 293, 40, },
		{  149, 293, 40, },
	};

	/**
	 * コンストラクター
	 */
	public MapLand() {
	}

	/**
	 * スタート
	 */
	void Start () {
		// 配列初期化
		landChipData = new LandChipObj[48, 48];
		// The array is indexed [x, y]. Every slot gets an empty LandChipObj, so later loops test
		// gobj for null instead of testing the slot.
		for ( int y = 0;y < 48;y++ ) {
			for ( int x = 0;x < 48;x++ ) {
				landChipData[x, y] = new LandChipObj();
			}
		}
		landChipMarginData = new LandChipObj[MARGIN_MAX];
		for ( int m = 0;m < MARGIN_MAX;m++ ) {
			landChipMarginData[m] = new LandChipObj();
		}

		basePos = new Vector2(0, 0);

		Init();
	}
	
	/**
	 * 初期化
	 */
	public void Init() {
		// Chips must exist and be positioned before SetClipping reads their positions.
		SetLandChipAll();
		SetClipping();
	}

	/**
	 * アップデート
	 */
	void Update() {
		UpdateMap();
	}

	/**
	 * 土地を全て再設定
	 */
	void SetLandChipAll() {
		// 48x48チップ
		for ( int y = 0;y < 48;y++ ) {
			for ( int x = 0;x < 48;x++ ) {
				SetLandChipInit(x, y);
				SetLandChip(x, y);
			}
		}
		SetLandChipColor();

		// 土地外枠
		for ( int m = 0;m < MARGIN_MAX;m++ ) {
			SetLandChipMarginInit(m);
			SetLandChipMargin(m);
		}
	}

	/**
	 * 48x48チップを再設定
	 */
	void SetLandChipInit(int x, int y) {
		// The map cell index is row-major, y * 48 + x, and column 2 holds the chip code. Below
		// 1145, including -1, no chip is created and gobj stays null, which every later loop
		// checks.
		int tch1145 = MapData.GetMapLandData(y * 48 + x, 2);	// 土地変更がされていたら1145未満だったり-1になったりもする

		if ( tch1145 >= 1145 ) {
			landChipData[x, y].gobj = (GameObject)Instantiate(gobjLand6x6Tmp);
			landChipData[x, y].gobj.transform.name = "LandChip_" + x + "_" + y;
			landChipData[x, y].gobj.transform.parent = parentMapLand.transform;
			landChipData[x, y].spr = landChipData[x, y].gobj.GetComponent<UISprite>();
		} else {
			landChipData[x, y].gobj = null;
		}
	}
	void SetLandChip(int x, int y) {
		int tch1145 = MapData.GetMapLandData(y * 48 + x, 2);	// 土地変更がされていたら1145未満だったり-1になったりもする

		if ( tch1145 >= 1145 ) {
			// 座標を16x16から6x6単位に変換
			int dataTmpX = ((x + 1) * 6) - 1 ;
			int dataTmpY = ((y + 1) * 6) - 1 ;
			// 161x161の座標から走査
			int conTmpX = dataTmpX - 144;
			int conTmpY = dataTmpY - 144;
			
			// ワールド座標補正
			// 1/2チップ分左にずらす
			float xPos = (28 * (conTmpX - conTmpY));
			float yPos = (14 * (-conTmpX - conTmpY)) + 85-14 ;	// もう一個、奥に土地を置いているので
			landChipData[x, y].gobj.transform.localPosition = new Vector3(xPos, yPos, 0);

			// Codes from 1145 up pack two values. The quotient by 4 selects the landSprTbl entry
			// and the remainder selects the orientation. Example: 1159 gives 14 / 4 = 3
			// (Land002_03_6x6) and 14 % 4 = 2, which negates the X scale.
			int tch1145k = (tch1145 - 1145) / 4;
			int tch1145d = (tch1145 - 1145) % 4;
			
			// スプライト
			landChipData[x, y].spr.spriteName = landSprTbl[tch1145k];
			// Runs before the scale is read, so the flip below starts from the size
			// MakePixelPerfect leaves.
			landChipData[x, y].spr.MakePixelPerfect();
			
			// 方向
			float scX = landChipData[x, y].gobj.transform.localScale.x;
			float scY = landChipData[x, y].gobj.transform.localScale.y;
			// Case 1 negates the Y scale, case 2 negates the X scale, and case 3 keeps the scale
			// but turns the chip 180 degrees. Case 0 writes the plain scale with zero rotation.
			switch ( tch1145d ) {
			case 0:	// NOP
				landChipData[x, y].gobj.transform.localScale = new Vector3(scX, scY, 1);
				landChipData[x, y].gobj.transform.localEulerAngles = new Vector3(0, 0, 0);
				break;
			case 1:	// H反転
				landChipData[x, y].gobj.transform.localScale = new Vector3(scX, -scY, 1);
				landChipData[x, y].gobj.transform.localEulerAngles = new Vector3(0, 0, 0);
				break;
			case 2:	// V反転
				landChipData[x, y].gobj.transform.localScale = new Vector3(-scX, scY, 1);
				landChipData[x, y].gobj.transform.localEulerAngles = new Vector3(0, 0, 0);
				break;
			case 3:	// 回転
				landChipData[x, y].gobj.transform.localScale = new Vector3(scX, scY, 1);
				landChipData[x, y].gobj.transform.localEulerAngles = new Vector3(0, 0, 180);
				break;
			}
		} else {
			// NOP
		}
	}

	/**
	 * チップの表示色を設定
	 */
	void SetLandChipColor() {
		// 48x48チップ
		Color EDcolor = new Color(darkColorR, darkColorG, darkColorB);
		
		Color BTcolor = new Color(1.0f, 1.0f, 1.0f);
		
		// Two passes: every existing chip is first tinted dark, then the second pass brightens
		// some. The order therefore decides which color wins.
		for ( int y = 0;y < 48;y++ ) {
			for ( int x = 0;x < 48;x++ ) {
				// 暗いマップ
				if ( landChipData[x, y].gobj	!= null 	){	// エリアのデータとか見る前に、オブジェクトの方を見よう
						landChipData[x, y].spr.color = EDcolor;
				}
			}
		}

		for ( int a = 0;a < 12;a++ ) {
			for ( int b = 0;b < 12;b++ ) {
				// Area (b, a) of the 12x12 area grid covers the 2x2 chips starting at (12 + 2b, 12
				// + 2a). For example, area (11, 0) lights chips x 34-35, y 12-13. Chips outside
				// 12-35 on either axis stay dark.
				if ( mapArea.GetAreaDataCond(b, a) >= 2 ) {
					for ( int anOfsY = 0;anOfsY < 2;anOfsY++ ) {
						for ( int anOfsX = 0;anOfsX < 2;anOfsX++ ) {
							int x = 12 + (b * 2) + anOfsX;
							int y = 12 + (a * 2) + anOfsY;
							if ( landChipData[x, y].gobj != null ) {
								landChipData[x, y].spr.color = BTcolor;
							}
						}
					}
				}
			}
		}
	}

	/**
	 * 土地外枠チップを再設定
	 */
	void SetLandChipMarginInit(int m) {
		// Margin chips are created for every row, unlike grid chips, so SetClipping reads them
		// without a null check.
		landChipMarginData[m].gobj = (GameObject)Instantiate(gobjLand6x6Tmp);
		landChipMarginData[m].gobj.transform.name = "LandChipMargin_" + m;
		landChipMarginData[m].gobj.transform.parent = parentMapLand.transform;
		landChipMarginData[m].spr = landChipMarginData[m].gobj.GetComponent<UISprite>();
	}
	void SetLandChipMargin(int m) {
		// 座標補正
		int mGetchX = landMarginData[m, 0];
		int mGetchY = landMarginData[m, 1];
		// 161x161の座標から走査
		int conTmpX = mGetchX - 144;
		int conTmpY = mGetchY - 144;

		// 1/2チップ分左にずらす
		float xPos = (28 * (conTmpX - conTmpY));
		float yPos = (14 * (-conTmpX - conTmpY)) + 85-14 ;	// もう一個、奥に土地を置いているので
		landChipMarginData[m].gobj.transform.localPosition = new Vector3(xPos, yPos, 0);
		
		// Same split as SetLandChip, but without subtracting 1145. For example, 36 gives
		// landSprTbl[9] unflipped and 68 gives landSprTbl[17] unflipped.
		int tch1145k = landMarginData[m, 2] / 4;
		int tch1145d = landMarginData[m, 2] % 4;
		
		// スプライト
		landChipMarginData[m].spr.spriteName = landSprTbl[tch1145k];
		landChipMarginData[m].spr.MakePixelPerfect();
		
		// 方向
		float scX = landChipMarginData[m].gobj.transform.localScale.x;
		float scY = landChipMarginData[m].gobj.transform.localScale.y;
		switch ( tch1145d ) {
		case 0:	// NOP
			landChipMarginData[m].gobj.transform.localScale = new Vector3(scX, scY, 1);
			landChipMarginData[m].gobj.transform.localEulerAngles = new Vector3(0, 0, 0);
			break;
		case 1:	// H反転
			landChipMarginData[m].gobj.transform.localScale = new Vector3(scX, -scY, 1);
			landChipMarginData[m].gobj.transform.localEulerAngles = new Vector3(0, 0, 0);
			break;
		case 2:	// V反転
			landChipMarginData[m].gobj.transform.localScale = new Vector3(-scX, scY, 1);
			landChipMarginData[m].gobj.transform.localEulerAngles = new Vector3(0, 0, 0);
			break;
		case 3:	// 回転
			landChipMarginData[m].gobj.transform.localScale = new Vector3(scX, scY, 1);
			landChipMarginData[m].gobj.transform.localEulerAngles = new Vector3(0, 0, 180);
			break;
		}

		// Margin chips are always dark. SetLandChipColor only touches the 48x48 chips, so no area
		// brightens a margin chip.
		Color EDcolor = new Color(darkColorR, darkColorG, darkColorB);
		landChipMarginData[m].spr.color = EDcolor;
	}

	/**
	 * マップに置かれている植物を表示する
	 * @param	worldMapPos			マップ位置（原点）
	 */
	void SetMapGrid(Vector2 worldMapPos) {
		// Each call instantiates a fresh 24x24 overlay of grid sprites, colored by whether
		// mapPlant reports a plant at the matching layout cell.
		int grdX = 24;
		int grdY = 24;
		
		Color drawColor = new Color(0.0f, 1.0f, 1.0f);	// シアン
		Color nonColor = new Color(1.0f, 1.0f, 1.0f);	// 白
		
		for ( int cnt = 0;cnt < (grdX * grdY); cnt++ ) {
			GameObject gobjGrid = (GameObject)Instantiate(gobjGridTmp);	// インスタンス
			gobjGrid.transform.name = "MapGrid" + cnt;
			gobjGrid.transform.parent = parentMapGrid.transform;
			
			// グリッド設定
			UISprite gridSpr = gobjGrid.GetComponent<UISprite>();
			gridSpr.spriteName = "Land000";
			gridSpr.MakePixelPerfect();

			// 座標補正
			int mGetchX = cnt % grdX;
			int mGetchY = cnt / grdX;
			// 161x161の座標から走査
			int conTmpX = mGetchX - grdX + (grdX / 2);
			int conTmpY = mGetchY - grdY + (grdY / 2);
			// ワールド座標補正
			// 1/2チップ分左にずらす
			float xPos = (28 * (conTmpX - conTmpY));
			float yPos = (14 * (-conTmpX - conTmpY));
			gobjGrid.transform.localPosition = new Vector3(xPos, yPos, -100.0f);

			// 表示色変更
			int mapPosX = 132 + mGetchX;
			int mapPosY = 132 + mGetchY;
			int anIdx = mapPlant.GetPlantIDfromLayoutData( new Vector2(mapPosX, mapPosY) );
			// -1 means no plant. Plant cells draw cyan at depth 0, and empty cells draw white at
			// depth -1.
			if ( anIdx != -1 ) {
				// 表示されている道
				gridSpr.color = drawColor;
				// ２Ｄ座標補正
				gridSpr.depth = 0;	// とりま最背面
			} else {
				gridSpr.color = nonColor;
				// ２Ｄ座標補正
				gridSpr.depth = -1;
			}
		}
	}

	/**
	 * マップをアップデート
	 */
	void UpdateMap() {
		// マップオブジェクト位置をカメラ無視に補正
		Vector2 worldPos = mapPlant.GetWorldDrawPos(basePos);
		// Position and scale are reapplied every frame from mapPlant, so the land root keeps the
		// same view transform as the plants.
		gobjMapLandMain.transform.localPosition = new Vector3(worldPos.x, worldPos.y, 0);
		float anScale = mapPlant.GetScale();
		gobjMapLandMain.transform.localScale = new Vector3(anScale, anScale, 1);

		// カメラが動いていたら、クリッピングし直し
		if ( mapCameraCtrl.IsCameraUpdate() ) {
			SetClipping();
		}
	}

	/**
	 * カメラにかぶっているデータだけ表示する処理
	 */
	void SetClipping() {
		// 48x48チップ
		for ( int y = 0;y < 48;y++ ) {
			for ( int x = 0;x < 48;x++ ) {
				// Each chip is tested by the local position SetLandChip gave it under the land
				// root. SetActiveRecursively shows or hides the chip together with its children.
				if ( landChipData[x, y].gobj != null ) {
					Vector2 localPos = new Vector2(landChipData[x, y].gobj.transform.localPosition.x, landChipData[x, y].gobj.transform.localPosition.y);
					bool drawFlag = mapPlant.IsDrawCameraRange(localPos);
					landChipData[x, y].gobj.SetActiveRecursively(drawFlag);
				}
			}
		}

		// 土地外枠
		for ( int m = 0;m < MARGIN_MAX;m++ ) {
			Vector2 localPos = new Vector2(landChipMarginData[m].gobj.transform.localPosition.x, landChipMarginData[m].gobj.transform.localPosition.y);
			bool drawFlag = mapPlant.IsDrawCameraRange(localPos);
			landChipMarginData[m].gobj.SetActiveRecursively(drawFlag);
		}
	}

	/**
	 * 土地データのクラス
	 */
	public class LandChipObj {
		/// <summary>
		/// One display slot. gobj is null when the cell shows no chip, and spr is the UISprite
		/// taken from that same object.
		/// </summary>
		public GameObject	gobj;
		public UISprite		spr;
		public bool			isShadow;
		public LandChipObj() {
			Init();
		}
		public void Init() {
			gobj = null;
			spr = null;
			isShadow = true;
		}
	}

	/**
	 * 影になる土地データのクラス
	 */
	private class ShadowData {
		public bool isShadow;
		public ShadowData() {
			Init();
		}
		public void Init() {
			isShadow = true;
		}
	}
}
