/*
 * Marks unowned areas next to owned territory as extendable, builds one hidden sprite per area
 * once, and shows or hides the extendable ones. A tap selects an area only if press and release
 * land in the same area within TAP_DISTANCE, the area is extendable and the player level is high
 * enough. Selection stores the area in MapDef.attackAreaPos, turns it green, shows the menu and
 * balloon, and switches the MapDef modes. CanselExAreaDecMode undoes the selection.
 * ShowExtendArea, HideExtendArea and the tap handlers need Init to have built the sprites first.
 */
using UnityEngine;

// 街マップの 12x12 の区画 (エリア)。領土の状態 (GameResData.areaData) と、領土拡張で選ぶ区画の表示
public class MapArea : MonoBehaviour {
	public MapPlant		mapPlant;
	public GameObject	parentArea;			// 区画パネルの親 (マップと一緒に動く)
	public UIAtlas		atlasArea;
	public GameObject	gobjExAreaMenu;		// 拡張ウィンドウ (バトル開始 / 別のエリア)
	public GameObject	gobjAreaBalloon;	// 選んだ区画の吹き出し
	public UILabel		labelAreaBalloon;

	private Color		colExtendable = new Color(0f, 0.5f, 1f, MapDef.PLANT_TRANSPARENT);	// 青 : 領土を追加できる
	private Color		colSelect = new Color(0f, 1f, 0f, MapDef.PLANT_TRANSPARENT);		// 緑 : 選んでいる

	private UISprite[,]	areaSpr;
	private Vector2		downAreaPos;
	private Vector2		downDrawPos;

	public int GetAreaDataCond(int areaX, int areaY) {
		return GameResData.areaData[areaX, areaY];
	}

	// 領土のとなりの空き区画を拡張できる区画にして、パネルを作る
	public void Init() {
		for (int y = 0; y < MapDef.FIELD_Y; y++) {
			for (int x = 0; x < MapDef.FIELD_X; x++) {
				// Only the four side neighbours count, so diagonal territory does not make an area
				// extendable. Only AREA_TERRITORY neighbours are tested, so marks made during this
				// scan do not spread.
				if (GetAreaDataCond(x, y) == MapDef.AREA_NO_TERRITORY &&
				    (IsTerritory(x + 1, y) || IsTerritory(x - 1, y) || IsTerritory(x, y + 1) || IsTerritory(x, y - 1))) {
					GameResData.areaData[x, y] = MapDef.AREA_EXTENDABLE;
				}
			}
		}
		// Marking runs on every Init call; the sprites are built only on the first.
		if (areaSpr != null) {
			return;
		}
		areaSpr = new UISprite[MapDef.FIELD_X, MapDef.FIELD_Y];
		for (int y = 0; y < MapDef.FIELD_Y; y++) {
			for (int x = 0; x < MapDef.FIELD_X; x++) {
				GameObject gobj = new GameObject("Area_" + x + "_" + y);
				gobj.layer = parentArea.layer;
				gobj.transform.parent = parentArea.transform;
				gobj.transform.localScale = Vector3.one;
				Vector2 glbPos = mapPlant.MapPos2globalPos(MapCmn.GetAreaCenterMapPos(x, y));
				gobj.transform.localPosition = new Vector3(glbPos.x, glbPos.y, MapDef.PRI_GRID);
				areaSpr[x, y] = gobj.AddComponent<UISprite>();
				areaSpr[x, y].atlas = atlasArea;
				areaSpr[x, y].spriteName = "Area_Panel";
				gobj.SetActiveRecursively(false);
			}
		}
	}

	private bool IsTerritory(int areaX, int areaY) {
		// The bounds check runs first, so neighbours of edge areas never index outside areaData.
		return areaX >= 0 && areaY >= 0 && areaX < MapDef.FIELD_X && areaY < MapDef.FIELD_Y &&
			GetAreaDataCond(areaX, areaY) == MapDef.AREA_TERRITORY;
	}

	// 拡張できる区画を表示
	public void ShowExtendArea() {
		for (int y = 0; y < MapDef.FIELD_Y; y++) {
			for (int x = 0; x < MapDef.FIELD_X; x++) {
				bool flag = GetAreaDataCond(x, y) == MapDef.AREA_EXTENDABLE;
				// Every sprite is reset to blue, so an area left green by an earlier selection
				// shows as extendable again.
				areaSpr[x, y].color = colExtendable;
				areaSpr[x, y].gameObject.SetActiveRecursively(flag);
			}
		}
	}

	public void HideExtendArea() {
		foreach (UISprite spr in areaSpr) {
			spr.gameObject.SetActiveRecursively(false);
		}
		gobjExAreaMenu.SetActiveRecursively(false);
		MapDef.gameUImode = MapDef.GAME_UI_MODE_NORMAL;
	}

	//------------------------------------------------------------
	// タッチ (押した区画と離した区画が同じで拡張できれば選ぶ)
	public void DownBegan(Vector2 drawPos, Vector2 worldMapPos) {
		downDrawPos = drawPos;
		downAreaPos = new Vector2(MapCmn.GetAreaNumX((int)worldMapPos.x), MapCmn.GetAreaNumY((int)worldMapPos.y));
	}

	public void UpBegan(Vector2 drawPos, Vector2 worldMapPos) {
		int areaX = MapCmn.GetAreaNumX((int)worldMapPos.x);
		int areaY = MapCmn.GetAreaNumY((int)worldMapPos.y);
		// A -1 area number, a different area than at press, or a drag beyond TAP_DISTANCE cancels
		// the tap.
		if (areaX == -1 || areaY == -1 || downAreaPos != new Vector2(areaX, areaY) ||
		    !mapPlant.IsVectorWithinDistance(downDrawPos, drawPos, MapDef.TAP_DISTANCE)) {
			return;
		}
		if (GetAreaDataCond(areaX, areaY) != MapDef.AREA_EXTENDABLE || GameResData.lv < MapDef.nextArea_UnlockedLevel) {
			return;
		}

		MapDef.attackAreaPos = new Vector2(areaX, areaY);
		areaSpr[areaX, areaY].color = colSelect;
		gobjExAreaMenu.SetActiveRecursively(true);
		SetAttackBalloonDrawFlag(true);
		MapDef.gameMode = MapDef.GAME_MODE_EXAREA_DECIDE;
		MapDef.gameUImode = MapDef.GAME_UI_MODE_EX_FLAG_MENU;
		MapCmn.SetNoToutchWait();
	}

	// 別のエリアを選び直す
	public void CanselExAreaDecMode() {
		// Relies on attackAreaPos still holding the area UpBegan selected.
		areaSpr[(int)MapDef.attackAreaPos.x, (int)MapDef.attackAreaPos.y].color = colExtendable;
		gobjExAreaMenu.SetActiveRecursively(false);
		SetAttackBalloonDrawFlag(false);
		MapDef.gameMode = MapDef.GAME_MODE_EXAREA_SEL;
		MapDef.gameUImode = MapDef.GAME_UI_MODE_NORMAL;
		MapCmn.SetNoToutchWait();
	}

	// 選んだ区画の上に次の敵の吹き出し
	public void SetAttackBalloonDrawFlag(bool flag) {
		if (flag) {
			Vector2 glbPos = mapPlant.MapPos2globalPos(MapCmn.GetAreaCenterMapPos((int)MapDef.attackAreaPos.x, (int)MapDef.attackAreaPos.y));
			gobjAreaBalloon.transform.localPosition = new Vector3(glbPos.x, glbPos.y + MapDef.BALLOON_AREA_OFS_POS_Y, MapDef.PRI_ATK_BALLOON);
			labelAreaBalloon.text = MapDef.nextArea_BalloonText;
		}
		gobjAreaBalloon.SetActiveRecursively(flag);
	}
}
