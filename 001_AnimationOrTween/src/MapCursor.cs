/*
 * Draws the placement cursor on the isometric map from a pool of 144 (12x12) sprite pieces created
 * once in Start. SetMapCursor sets the footprint size and positions it. It then assigns sprites
 * and flips so that only the border pieces show: corners, edges, or one or two special pieces for
 * 1x1, 2x1 and 1x2. Pieces are indexed row-major as j * w + i, and the width and height stored by
 * SetMapCursor drive positioning, showing and coloring afterwards.
 */
using UnityEngine;

public class MapCursor : MonoBehaviour {
	public GameObject  parentMapCursor;
	public GameObject  gobjCursorTmp;
	
	/// <summary>
	/// Pool of CHIP_SIDE_MAX * CHIP_SIDE_MAX pieces, so w * h passed to SetMapCursor must not
	/// exceed 144.
	/// </summary>
	private CursorObj[ ] cursorData;
	/// <summary>
	/// Footprint of the current cursor, set by SetMapCursor and read by the position, visibility
	/// and color methods.
	/// </summary>
	private int cursorW;
	private int cursorH;
	
	private string[] cursorSprTbl = {
		"Cursor_01",
		"Cursor_02",
		"Cursor_03",
		"Cursor_04",
		"Cursor_05",
	};

	private void Start () {
		// Pool entries must exist before InitMapCursor fills in their objects.
		cursorData = new CursorObj [MapDef.CHIP_SIDE_MAX * MapDef.CHIP_SIDE_MAX];
		for (int i = 0; i < MapDef.CHIP_SIDE_MAX * MapDef.CHIP_SIDE_MAX; i++) {
			cursorData [i] = new CursorObj ();
		}
		
		// カーソルの生成
		InitMapCursor ();
		
		// カーソルの色決定
		SetColor_Red ();
	} 
	
	private void Update () {
	}

	//----------------------------------------------
	// マップ上にカーソルを描画するのに必要なオブジェクトを生成する
	private void InitMapCursor () {
		// Starting positions follow the isometric layout of 28x14 cells but are replaced by
		// SetMapCursorPos; every piece starts hidden.
		for (int i = 0; i < MapDef.CHIP_SIDE_MAX * MapDef.CHIP_SIDE_MAX; i++) {
			cursorData [i].gobj = (GameObject)Instantiate (gobjCursorTmp);
			cursorData [i].gobj.transform.name = "MapCursor" + i;
			cursorData [i].gobj.transform.parent = parentMapCursor.transform;
			
			// 1オブジェクトの大きさ 28 x 14、描画Pos決定
			int cx = i % MapDef.AREA_X - 40;
			int cy = i / MapDef.AREA_X - 40;
			// Isometric projection: moving one cell along x shifts the piece 28 right and 14 down.
			// For i = 0, cx = cy = -40 gives (0, 1120).
			float drawX = 28 * cx - 28 * cy;
			float drawY = - 14 * cx - 14 * cy;
			cursorData [i].gobj.transform.localPosition = new Vector3 (drawX, drawY, MapDef.PRI_PLANT_CURSOR);
			
			// SpriteManagerの登録
			cursorData [i].spr = cursorData [i].gobj.GetComponent <UISprite > ();

			// 描画OFF
			cursorData [i].gobj.SetActiveRecursively (false);
		}
	}


	//----------------------------------------------
	// カーソルの表示座標と大きさを決定する
	public void SetMapCursor (Vector2 drawPos, int w, int h) {
		// Width and height are stored before anything else, because SetMapCursorDrawFlag and
		// SetMapCursorPos below read them.
		cursorW = w;
		cursorH = h;
		
		if ((w < 1) || (h < 1)) {
			Debug.Log ("SetMapCursor : error!! w = " + w + ", h = " + h);
		}
		
		// カーソルを非表示
		SetMapCursorDrawFlag (false);
		
		// 表示位置設定
		SetMapCursorPos (drawPos);
		
		// 1x1アニメのセット
		if ((cursorW == 1) && (cursorH == 1)) {
			// Sprite index 0 from cursorSprTbl is used only for 1x1; 2x1 and 1x2 each use index 4
			// on two pieces with different flips.
			SetAnmFlip (0, 0, 0);
		} else if ((cursorW == 2) && (cursorH == 1)) {
			SetAnmFlip (0, 4, 1);
			SetAnmFlip (1, 4, 2);
		} else if ((cursorW == 1) && (cursorH == 2)) {
			SetAnmFlip (0, 4, 3);
			SetAnmFlip (1, 4, 0);
		
		} else {
			// 角かける
			SetAnmFlip (0					, 3, 1);
			// Corners of a w x h footprint sit at indices 0, w-1, w*h-w and w*h-1. For 3x3 these
			// are 0, 2, 6 and 8.
			SetAnmFlip (w-1					, 2, 2);
			SetAnmFlip (w*h-w				, 2, 0);
			SetAnmFlip (w*h-1				, 3, 0);
			
			if (w > 2) {
				// Top and bottom edge pieces between the corners; for 3x3 these are 1 and 7.
				for (int i = 0; i < (w-2); i++) {
					SetAnmFlip (1 + i			, 1, 3);
					SetAnmFlip (w*h-w+1 + i	, 1, 0);
				}
			}
	
			if (h > 2) {
				for (int i = 0; i < (h-2); i++) {
					// Left and right edge pieces of the middle rows; for 3x3 these are 3 and 5.
					// Interior pieces such as 4 are never activated.
					SetAnmFlip ((w+w*i)					, 1, 1);
					SetAnmFlip (((w*2-1)+w * i)	, 1, 2);
				}
			}
		}
	}
	
	//---------------------------------------------------
	// カーソルのマップ上での表示位置を設定
	public void SetMapCursorPos (Vector2 drawPos) {
		for (int j = 0; j < cursorH; j++) {
			for (int i = 0; i < cursorW; i++) {
				// Piece (i, j) is drawn at drawPos plus (-28i + 28j, 14i + 14j), so rows and
				// columns follow the two isometric axes.
				float cx = (int)drawPos.x - 28 * i + 28 * j;
				float cy = (int)drawPos.y + 14 * i + 14 * j;
				cursorData[j * cursorW + i].gobj.transform.localPosition = new Vector3 (cx, cy, MapDef.PRI_PLANT_CURSOR);		// プライオリティはキャラクタより上で設定する
				cursorData [j * cursorW + i].spr.depth = 500;
			}
		}
	}

	//----------------------------------------------
	// カーソルの表示、非表示設定
	public void SetMapCursorDrawFlag (bool flag) {
		// Toggles only border pieces: the first and last rows, plus the first and last column of
		// the middle rows when h > 2. For h = 1 both row indices name the same pieces.
		for (int i = 0; i < cursorW; i++) {
			cursorData [i].gobj.SetActiveRecursively (flag);
			int ku = cursorW * cursorH - cursorW + i;
			cursorData [ku].gobj.SetActiveRecursively (flag);
		}
		
		if (cursorH > 2) {
			for (int i = 0; i < (cursorH - 2); i++) {
				int ku = cursorW + cursorW * i;
				cursorData [ku].gobj.SetActiveRecursively (flag);
	
				ku = cursorW * 2 - 1 + (cursorW * i);
				cursorData [ku].gobj.SetActiveRecursively (flag);
			}
		}
	}
	
	//-------------------------------
	// id番号のキャラを指定したアニメとフリップに
	private void SetAnmFlip (int id, int anmID, int flipType) {
		cursorData [id].gobj.SetActiveRecursively (true);
		cursorData [id].spr.spriteName = cursorSprTbl[anmID];
		cursorData [id].spr.MakePixelPerfect ();

		// Scale is read after MakePixelPerfect, so the flip below is applied to the scale that
		// call leaves on the piece.
		float absX = cursorData [id].gobj.transform.localScale.x;
		float absY = cursorData [id].gobj.transform.localScale.y;

		switch (flipType) {
		case 0 : //none
			cursorData [id].gobj.transform.localScale = new Vector3 (absX, absY, 1);
			cursorData [id].gobj.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			break;
		case 1 : // vertical
			cursorData [id].gobj.transform.localScale = new Vector3 (absX, -absY, 1);
			cursorData [id].gobj.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			break;
		case 2 : // horizon
			cursorData [id].gobj.transform.localScale = new Vector3 (-absX, absY, 1);
			cursorData [id].gobj.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			break;
		// A 180-degree turn about z gives the same result as negating both scale axes. Flip values
		// other than 0..3 leave scale and rotation unchanged.
		case 3 : // reverse	
			cursorData [id].gobj.transform.localScale = new Vector3 (absX, absY, 1);
			cursorData [id].gobj.transform.localEulerAngles = new Vector3 (0f, 0f, 180f);
			break;
		}
	}

	//----------------------------------------------
	private void HideMapCursor () {
		for (int i = 0; i < MapDef.CHIP_SIDE_MAX * MapDef.CHIP_SIDE_MAX; i++) {
			cursorData [i].gobj.SetActiveRecursively (false);
		}
	}


	//----------------------------------------------
	public void SetMapCursorFlip (Vector2 drawPos, int w, int h) {
		// Hiding the whole pool first clears pieces left from a larger earlier footprint, which
		// SetMapCursor alone would not hide.
		this.HideMapCursor ();
		this.SetMapCursor (drawPos, w, h);
	}

	public void SetColor_Red () {
		// Colors only the first cursorW * cursorH pieces, so it must follow SetMapCursor to cover
		// the current footprint.
		Color color = new Color(1.0f, 0.0f, 0.0f);
		// 配置不可
		for (int i = 0; i < cursorW * cursorH; i++) {
			cursorData [i].spr.color = color;
		}
	}

	public void SetColor_Green () {
		Color color = new Color(0.0f, 1.0f, 0.0f);
		// 配置可能
		for (int i = 0; i < cursorW * cursorH; i++) {
			cursorData [i].spr.color = color;
		}
	}


	//----------------------------------------------
	public class CursorObj {
		public GameObject gobj;
		public UISprite spr;
		/// <summary>
		/// Initialized to CHIP_FLIP_NONE; SetAnmFlip applies flips through the transform and does
		/// not write this field.
		/// </summary>
		public int flipType;
		
		//-----------------------------
		public CursorObj () {
			Init ();
		}
		
		//-----------------------------
		public void Init () {
			gobj = null;
			spr = null;
			flipType = MapDef.CHIP_FLIP_NONE;
		}
		}
	}
