using UnityEngine;

// 街に置いた建物 1つのデータ (MapPlantList のリスト、GameResData.plantData と同じ並び)
public class PlantData {
	public int			plantID;
	public int			flipType;
	public Vector2		mapPos;
	public int			cnd;			// 0 なし 1 建設中 2 建設完了 3 営業中 4 収穫待ち 5 アップグレード中 6 アップグレード完了 10 営業中(タイマーなし)
	public long			timerNow;		// msec
	public long			timerMax;
	public int			level;
	public int			otherTimerID;	// ユニット生産・育成・倉庫・ストック施設のタイマー番号 (-1 なし)
	public bool			isDraw;
	public bool			isMine;			// 領土の中にある

	public GameObject	gobj;			// 建物
	public GameObject	gobjSpr;		// 建物のスプライト (反転する)
	public UISprite		spr;
	public NGUItexAnim	texAnim;
	public GameObject	blnGobj;		// バルーン
	public UISprite		blnSpr;
	public GameObject	lvGobj;			// レベルバッジ
	public UILabel		lvLabel;

	public PlantData() {
		Init();
	}

	// データだけ初期化する (オブジェクトは残す)
	public void Init() {
		plantID = MapDef.PLANT_NONE;
		flipType = MapDef.CHIP_FLIP_NONE;
		mapPos = Vector2.zero;
		cnd = 0;
		timerNow = 0;
		timerMax = 0;
		level = 0;
		otherTimerID = -1;
		isDraw = false;
		isMine = false;
	}
}
