/*
 * Keeps the building layer of an isometric 288x288 cell map: it loads placed buildings into a cell
 * grid, draws their sprites and depth, and runs the select, move, flip, build, undo, upgrade, sell
 * and delete flows. Awake fills the grid from GameResData and creates a single preview object, and
 * Start then draws every list entry. The grid and the MapPlantList entries reference each other. A
 * building's anchor cell holds its list index, and every cell of its footprint, which extends
 * toward lower x and y from the anchor, holds its plant ID. Selection state lives in the selObj
 * fields and is shared by all the touch, placement and road-linking methods, with global flags
 * kept in MapDef.
 */
using UnityEngine;
using System.Collections;
using VikingRaid;

public class MapPlant : MonoBehaviour
{
	/// <summary>
	/// One grid cell: listID is set only on a building's anchor cell, and plantID is set on every
	/// cell its footprint covers; -1 means empty.
	/// </summary>
	public class Layout
	{
		/// <summary>
		/// Index into mapPlantList.plantList, stored only at the anchor cell; search methods read
		/// it to find a building from nearby cells.
		/// </summary>
		public int	listID;
		public int	plantID;
		
		public Layout()
		{
			Init();
		}
	
		public void Init()
		{
			listID = -1;
			plantID = -1;
		}
	};

	/// <summary>
	/// Template that SetMapPlantMovInit clones into the single preview object used while a building
	/// is being placed or moved.
	/// </summary>
	public GameObject				gobjPlantTmp;
	public GameObject				parentMapPlantMov;
	public MapCameraController		mapCameraCtrl;
	public MapCursor				mapCursor;
	public GameObject				gobjBuildOKMenu;
	public BuildOKMenu				buildOKMenu;
	public MapPlantList				mapPlantList;
	public MapArea					mapArea;
	public Tutorial					tutorial;
	public AttackBalloon			attackBalloon;
	public MapAccessDB				mapAccessDB;
	public MapMob					mapMob;

	/// <summary>
	/// Indexed by each asset's mapSprAtlasID from DB_AssetData.tbl; the chip that SetMapChipNull
	/// blanks always uses index 0.
	/// </summary>
	public UIAtlas[]	atlasPlant;

	/// <summary>
	/// 288x288 occupancy grid indexed [x, y]; the map center is cell 144, which the projection
	/// formulas subtract out. Nothing here checks bounds, so any index outside 0..287 throws
	/// IndexOutOfRangeException.
	/// </summary>
	private Layout[,]		layoutData;

	/// <summary>
	/// Plant ID, flip and sprite of the preview object, kept apart from the list entries so that
	/// dragging never touches placed data until the move is confirmed.
	/// </summary>
	public class PlantObj
	{
		public GameObject		gobj;
		public UISprite			spr;
		public int				plantID;
		public int				flipType;

		public PlantObj()
		{
			Init();
		}

		public void Init()
		{
			gobj = null;
			spr = null;
			plantID = 0;
			flipType = 0;
		}
	};
	
	private PlantObj		plantObjDataMov;
	/// <summary>
	/// Taken in Start and may stay null; each use checks for null first.
	/// </summary>
	private MissionClearCounter		missionCC;

	/// <summary>
	/// Plant ID and flip of the building being placed; GetPlantSizeX and GetPlantSizeY use them to
	/// size the footprint for validity checks and for layout clearing.
	/// </summary>
	private int			selObjPlantID;
	private Vector2		selObjMapPos;
	/// <summary>
	/// Distance from the touched cell to the anchor cell, added to later touch positions so the
	/// building follows the finger without snapping its anchor under it.
	/// </summary>
	private Vector2		selObjMapPosOfs;
	private int			selObjFlipType;

	/// <summary>
	/// Anchor cell at the last MoveSelectPlant call, so road relinking runs only when the cell
	/// actually changes.
	/// </summary>
	private Vector2		selObjMapPosBef;
	/// <summary>
	/// Anchor cell when the selection began; undo returns the building here, and a move upload
	/// sends it as the source.
	/// </summary>
	private Vector2		selObjMapPosOld;

	/// <summary>
	/// Unscaled global draw position of the build confirm menu; GetBuilOKMenuPos turns it into
	/// screen space with the current camera.
	/// </summary>
	private Vector2		buildOkMenuPos;

	/// <summary>
	/// RGB multiplier for buildings in areas that are not yet open; alpha stays at 1.
	/// </summary>
	public float		darkColorR = 0.5f;
	public float		darkColorG = 0.5f;
	public float		darkColorB = 0.5f;

	// <------------------------------ road change table
	private int[,]	changeRoadTable4x4 = { 

					{  0, 0 },		//	00
					{ 25, 0 },		//	01
					{ 25, 2 },		//	02
					{ 23, 0 },		//	03
					{ 26, 0 },		//	04
					{ 18, 0 },		//	05
					{ 22, 0 },		//	06
					{ 19, 0 },		//	07
					{ 26, 2 },		//	08
					{ 22, 2 },		//	09
					{ 18, 2 },		//	10
					{ 19, 2 },		//	11
					{ 24, 0 },		//	12
					{ 20, 0 },		//	13
					{ 20, 2 },		//	14
					{ 21, 0 },		//	15
					
					{  0, 0 },		//	00
					{ 58, 0 },		//	01
					{ 58, 2 },		//	02
					{ 56, 0 },		//	03
					{ 59, 0 },		//	04
					{ 51, 0 },		//	05
					{ 55, 0 },		//	06
					{ 52, 0 },		//	07
					{ 59, 2 },		//	08
					{ 55, 2 },		//	09
					{ 51, 2 },		//	10
					{ 52, 2 },		//	11
					{ 57, 0 },		//	12
					{ 53, 0 },		//	13
					{ 53, 2 },		//	14
					{ 54, 0 } };	//	15
	// ------------------------------> road change table

	// <------------------------ functions
	// ---------------- Awake()
	void Awake()
	{
		// Order matters: localization and map definitions load first, then the grid and list exist
		// before LoadLayoutData adds entries, and the preview object is made last. Sprites are not
		// assigned here; Start does that through Init.
		Debug.Log("mapPlant : Awake Localize.Init()");

		Localize.Init();
		Localize.LoadFile("LocalizeText_Map");

		MapCmn.InitMapDef();

		// Each cell gets its own Layout starting at listID -1 and plantID -1, so the grid starts
		// empty.
		layoutData = new Layout[288, 288];
		for(int i=0; i<288; i++)
		{
			for(int j=0; j<288; j++)
			{
				layoutData[j, i] = new Layout();
			}
		}

		mapPlantList.Init();

		plantObjDataMov = new PlantObj();

		// ------------ Test dataStr
		int layoutID;
		int flipType;
		// Builds a debug string of three hex digits for a layout ID and one hex digit for a flip
		// type per entry, and only logs it.
		string dataStr = string.Empty;
		layoutID = MapCmn.GetPlantLayoutData(16, 0);
		flipType = 0;
		Debug.Log("------------ layoutID = " + layoutID);
		dataStr += layoutID.ToString("X3");
		dataStr += flipType.ToString("X");
		layoutID = 0;
		flipType = 0;
		dataStr += layoutID.ToString("X3");
		dataStr += flipType.ToString("X");

		Debug.Log("------------ Test dataStr = " + dataStr);
		// ------------ Test dataStr

		LoadLayoutData();
		// Runs after LoadLayoutData, so the preview object is created once and then kept hidden
		// until a selection starts.
		SetMapPlantMovInit();

		selObjPlantID = -1;
		selObjMapPos = new Vector2(0.0f, 0.0f);
		selObjMapPosOfs = new Vector2(0.0f, 0.0f);
		selObjFlipType = 0;
		selObjMapPosBef = new Vector2(0.0f, 0.0f);
		selObjMapPosOld = new Vector2(0.0f, 0.0f);
		buildOkMenuPos = new Vector2(0.0f, 0.0f);
	}


	// ---------------- Start()
	void Start()
	{
		// Start runs after every Awake, so the entries loaded in Awake already exist when Init
		// draws them.
		Debug.Log("mapPlant :Start");
		
		missionCC = MissionClearCounter.GetInstance();

		Init();
	}
	
	/// <summary>
	/// Redraws every list entry by setting its sprite and position, then its dark or normal tint;
	/// calling it again redraws everything.
	/// </summary>
	public void Init()
	{
		for(int i=0; i<mapPlantList.plantList.Count; i++)
		{
			SetMapPlantStart(i);
		}
	}
	
	
	// ---------------- Update()
	void Update()
	{
		// Nothing is culled until the timer download has finished, and culling then runs only on
		// frames where the camera reports a change.
		if(MapDef.isTimerDownloadEnd == false)
			return;

		// camera clipping >>>>
		if(mapCameraCtrl.IsCameraUpdate())
		{
			SetClipping();
		}
		// camera clipping <<<<
	}
	
	/// <summary>
	/// Culls each drawn building by its distance from the camera. It clears
	/// MapDef.attackBalloonFlag first, and in game modes 2, 3 and 4 it hides level markers instead
	/// of showing balloons.
	/// </summary>
	public void SetClipping()
	{
		// -------- Balloon
		MapDef.attackBalloonFlag = false;

		foreach(PlantData plData in mapPlantList.plantList)
		{
			if(plData.isDraw == true)
			{
				// Uses the object's local position, the same global draw space that SetMapChipPos
				// writes, before any camera scale.
				Vector2		drawPos = new Vector2(plData.gobj.transform.localPosition.x, plData.gobj.transform.localPosition.y);
				bool		isCameraRangeDraw = IsDrawCameraRange(drawPos);

				SetClippingPlant(plData, isCameraRangeDraw);

				if(MapDef.gameMode == 2 || MapDef.gameMode == 3 || MapDef.gameMode == 4)
				{
					SetClippingLevel(plData, false);
				}
				else
				{
					SetClippingBalloon(plData, isCameraRangeDraw);
					SetClippingLevel(plData, isCameraRangeDraw);
				}
			}
		}
	}
	
	/// <summary>
	/// Turns the whole building object, children included, on or off.
	/// </summary>
	public void SetClippingPlant(PlantData plData, bool isCameraRangeDraw)
	{
		plData.gobj.SetActiveRecursively(isCameraRangeDraw);
	}

	/// <summary>
	/// Decides whether a building's balloon shows. Entries without a balloon object are skipped,
	/// and buildings off camera always hide theirs.
	/// </summary>
	public void SetClippingBalloon(PlantData plData, bool isCameraRangeDraw)
	{
		if(plData.blnGobj == null)
			return;

		if(isCameraRangeDraw == true)
		{
			// Plant ID 83 follows its own rule: the balloon shows only while cnd is 2 or lower.
			if(plData.plantID == 83)
			{
				if(plData.cnd > 2)
					plData.blnGobj.SetActiveRecursively(false);
				else
					plData.blnGobj.SetActiveRecursively(true);
			}
			else
			{
				// --------------------------- proc IsUnitTimer
				if(plData.cnd > 2 && plData.otherTimerID != -1)
				{
					// With cnd above 2 and a linked timer, a result of 0 hides the balloon unless
					// the plant is a unit producer with a timer; any other result shows it.
					int otherTimerCnd = mapPlantList.GetOtherTimerCnd(plData);
					if(otherTimerCnd == 0)
					{
						// unit timer is working ?
						if(MapCmn.IsPlantUnitWithTimer(plData.plantID) == true)
						{
							plData.blnGobj.SetActiveRecursively(true);
						}
						else
						{
							plData.blnGobj.SetActiveRecursively(false);
						}
					}
					else
					{
						plData.blnGobj.SetActiveRecursively(true);
					}
				}
				// --------------------------- proc IsUnitTimer
				else
				{
					// Otherwise the balloon hides for cnd 0, 3 or 10 and for buildings the player
					// does not own, and shows in every other case.
					if(plData.cnd == 0 || plData.cnd == 3 || plData.cnd == 10 || !plData.isMine)
						plData.blnGobj.SetActiveRecursively(false);
					else
						plData.blnGobj.SetActiveRecursively(true);
				}
			}
			// Raises the global attack balloon draw flag each time a building inside camera range
			// is handled.
			attackBalloon.SetDrawFlagAll(true);
		}
		else
		{
			plData.blnGobj.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Level markers follow camera range only after the timer download ends; before that they stay
	/// hidden.
	/// </summary>
	public void SetClippingLevel(PlantData plData, bool isCameraRangeDraw)
	{
		if(MapDef.isTimerDownloadEnd == true)
		{
			mapPlantList.SetPlantLevelDrawFlag(plData, isCameraRangeDraw);
		}
		else
		{
			mapPlantList.SetPlantLevelDrawFlag(plData, false);
		}
	}

	/// <summary>
	/// Used when entering placement or area selection, so balloons do not cover the map;
	/// SetClipping brings them back later.
	/// </summary>
	public void SetBalloonHideAll()
	{
		foreach(PlantData plData in mapPlantList.plantList)
		{
			if(plData.blnGobj != null)
			{
				plData.blnGobj.SetActiveRecursively(false);
				
			}
		}
		attackBalloon.SetDrawFlagAll(false);
	}
	
	public void SetLevelHideAll()
	{
		foreach(PlantData plData in mapPlantList.plantList)
		{
			mapPlantList.SetPlantLevelDrawFlag(plData, false);
		}
	}
	
	
	/// <summary>
	/// Clones the template once, parents it under parentMapPlantMov and hides it; every later
	/// preview call reuses this same object.
	/// </summary>
	private void SetMapPlantMovInit()
	{
		plantObjDataMov.gobj = (GameObject)Instantiate(gobjPlantTmp);
		plantObjDataMov.gobj.transform.name = "MapPlantMov";
		plantObjDataMov.gobj.transform.parent = parentMapPlantMov.transform;

        plantObjDataMov.spr = plantObjDataMov.gobj.GetComponent<UISprite>();

		plantObjDataMov.gobj.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Draws a list entry as first loaded: sprite and flip, grid position, and the dark or normal
	/// tint from its area.
	/// </summary>
	private void SetMapPlantStart(int list_id)
	{
		SetMapChip(list_id, 0);
		SetMapChipDark(list_id);
	}
	
	/// <summary>
	/// Redraws from the data already stored in the list entry.
	/// </summary>
	private void SetMapChip(int list_id, int animNum)
	{
		SetMapChipParam(list_id, animNum);
		SetMapChipPos(list_id);
	}
	
	/// <summary>
	/// Writes a new plant ID, flip and cell into the entry and marks it drawn before redrawing, as
	/// DecideMovePlant does at a move's target.
	/// </summary>
	private void SetMapChip(int list_id, int plant_id, int flip_type, Vector2 map_pos, int animNum)
	{
		PlantData plData;
		plData = (PlantData)mapPlantList.plantList[list_id];
		plData.plantID = plant_id;
		plData.flipType = flip_type;
		plData.mapPos = map_pos;
		plData.isDraw = true;
		
		SetMapChipParam(list_id, animNum);
		SetMapChipPos(list_id);
	}
	
	/// <summary>
	/// Sets a list entry's sprite from its plant ID and condition, then applies its flip to the
	/// child sprite object.
	/// </summary>
	private void SetMapChipParam(int list_id, int animNum)
	{
		PlantData plData;
		plData = (PlantData)mapPlantList.plantList[list_id];
		
		plData.gobj.SetActiveRecursively(true);

		int plantID = plData.plantID;
		
		// For cnd below 3 and for cnd 5 or 6, the sprite comes from a construction asset picked by
		// footprint size, not from the building's own asset.
		if(plData.cnd < 3 || plData.cnd == 5 || plData.cnd == 6)
		{
			plantID = GetConstructPlantID(plData.plantID);
		}
		else
		{
			plantID = plData.plantID;
		}

		// DB_AssetData.tbl is indexed by plant ID, so an ID outside the table throws.
		int		atlasType = DB_AssetData.tbl[ plantID ].mapSprAtlasID;
		string	sprStr = DB_AssetData.tbl[ plantID ].fileName;

        plData.spr.atlas = atlasPlant[ atlasType ];
        plData.spr.spriteName = sprStr;
        plData.spr.MakePixelPerfect();
		plData.isDraw = true;
		
		// The flip applies to gobjSpr, the child sprite object, not to the root; that keeps the
		// root position free for SetMapChipPos.
		float scaleX = plData.gobjSpr.transform.localScale.x;
		float scaleY = plData.gobjSpr.transform.localScale.y;
		
		// Flip codes: 0 leaves scale and rotation unchanged, 1 negates Y scale, 2 negates X scale,
		// and 3 rotates 180 degrees around Z. Any other value changes nothing.
		switch(plData.flipType)
		{
		// no set
		case 0:
			plData.gobjSpr.transform.localScale = new Vector3( scaleX, scaleY, 1f );
			plData.gobjSpr.transform.localEulerAngles = new Vector3( 0f, 0f, 0f );
			break;
		// x 180 set
		case 1:
			plData.gobjSpr.transform.localScale = new Vector3( scaleX, -scaleY, 1f );
			plData.gobjSpr.transform.localEulerAngles = new Vector3( 0f, 0f, 0f );
			break;
		// y 180 set
		case 2:
			plData.gobjSpr.transform.localScale = new Vector3( -scaleX, scaleY, 1f );
			plData.gobjSpr.transform.localEulerAngles = new Vector3( 0f, 0f, 0f );
			break;
		// z 180 set
		case 3:
			plData.gobjSpr.transform.localScale = new Vector3( scaleX, scaleY, 1f );
			plData.gobjSpr.transform.localEulerAngles = new Vector3( 0f, 0f, 180f );
			break;
		}
	}
	
	/// <summary>
	/// Redraws the sprite only, leaving position and depth alone, after a condition change such as
	/// an upgrade.
	/// </summary>
	public void UpdateMapChipParam(int listID)
	{
		SetMapChipParam(listID, 0);
	}
	
	/// <summary>
	/// Projects a cell to isometric draw space. For example, cell (145,144) gives rel (1,0), so X =
	/// 28*(1-0) = 28 and Y = 14*(-1-0) - 14 = -28.
	/// </summary>
	private void SetMapChipPos(int list_id)
	{
		float			priZ;
		PlantData		plData;
		int				relWPosX,relWPosY;
		float			plDrawPosX,plDrawPosY;

		plData = (PlantData)mapPlantList.plantList[list_id];
		int posMapX = (int)plData.mapPos.x;
		int posMapY = (int)plData.mapPos.y;
		
		relWPosX = posMapX - 144;
		relWPosY = posMapY - 144;

		// Each cell is 56 wide and 28 tall on screen, so moving one cell in x shifts the sprite
		// right 28 and down 14; the extra -14 lowers chips by half a cell.
		plDrawPosX = 28.0f * (relWPosX - relWPosY);
		plDrawPosY = 14.0f * (-relWPosX - relWPosY) - 14.0f;
		
		// Roads sit at a fixed Z of -5. Other buildings take a priority from MapCmn based on cell,
		// size and flip, so nearer buildings draw over farther ones.
		if(MapCmn.IsPlantRoad(plData.plantID))
		{
			priZ = -5.0f;
		}
		else
		{
			int plantSizeX = DB_AssetData.tbl[plData.plantID].sizeX;
			int plantSizeY = DB_AssetData.tbl[plData.plantID].sizeY;
			priZ = MapCmn.GetPlantPriority(posMapX, posMapY, plantSizeX, plantSizeY, plData.flipType);
		}
		
		// Sprite depth mirrors Z with the sign flipped, so Z -5 gives depth 5 and draw order stays
		// in step with Z order.
		plData.spr.depth = (int)(-1f * priZ);
		plData.gobj.transform.localPosition = new Vector3(plDrawPosX, plDrawPosY, priZ);
	}
	
	/// <summary>
	/// Tints a chip by the state of its 12x12 area and sets isMine from that state; balloon culling
	/// and random attack targeting both read isMine.
	/// </summary>
	private void SetMapChipDark(int list_id)
	{
		PlantData 	plData;
		int			areaPosX,areaPosY;
		Color		darkColor = new Color( darkColorR, darkColorG, darkColorB);
		Color       normalColor = new Color( 1f, 1f, 1f );

		plData = (PlantData)mapPlantList.plantList[list_id];
		
		areaPosX = MapCmn.GetAreaNumX((int)plData.mapPos.x);
		areaPosY = MapCmn.GetAreaNumY((int)plData.mapPos.y);
		
		// Cells outside the 12x12 area grid are darkened but leave isMine unchanged.
		if((areaPosX < 0) || (areaPosY < 0) || (areaPosX >= 12) || (areaPosY >= 12))
		{
			plData.spr.color = darkColor;
			return;
		}

		// Area condition below 2 counts as not owned: dark and not mine. At 2 or more the building
		// is normal and mine.
		if(mapArea.GetAreaDataCond(areaPosX, areaPosY) < 2)
		{
			plData.spr.color = darkColor;
            plData.isMine = false;
		}
		else
		{
			plData.spr.color = normalColor;
            plData.isMine = true;
		}
	}
	
	/// <summary>
	/// Hides a chip but leaves its list entry and grid cells untouched; a listID of -1 is ignored.
	/// With animFlag true the texture animation keeps running.
	/// </summary>
	private void SetMapChipNull(int list_id, bool animFlag)
	{
		if(list_id != -1)
		{
			PlantData plData = (PlantData)mapPlantList.plantList[list_id];
		
            // Sets a fixed sprite from atlas 0 before hiding the chip, so the entry never keeps
            // its previous building sprite.
            plData.spr.atlas = atlasPlant[ 0 ];
            plData.spr.spriteName = "P_Housing001_01";
            plData.spr.MakePixelPerfect();
			
			if(animFlag == false)
			{
				if(plData.texAnim != null)
				{
					plData.texAnim.StopAnim();
				}
			}
		
			plData.isDraw = false;
			plData.gobj.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Stops animation, hides the object and resets the entry through PlantData.Init, but leaves it
	/// in the list; removing it is the caller's job.
	/// </summary>
	private void SetMapChipDelete(int list_id)
	{
		if(list_id != -1)
		{
			PlantData plData;
			plData = (PlantData)mapPlantList.plantList[list_id];
			
			if(plData.texAnim != null)
			{
				plData.texAnim.StopAnim();
			}
			
			if(plData.gobj != null)
			{
				plData.gobj.SetActiveRecursively(false);
			}
			
			plData.Init();
			plData.isDraw = false;
		}
	}

	/// <summary>
	/// Loads a plant's sprite and flip into the preview object. The flip applies to the root object
	/// here, while placed chips flip their child sprite. The animNum argument is not read.
	/// </summary>
	private void SetMapChipMov(int plantID, int flipType, int animNum)
	{
        plantObjDataMov.gobj.SetActiveRecursively(true);
		int		atlasType = DB_AssetData.tbl[ plantID ].mapSprAtlasID;
		string	sprStr = DB_AssetData.tbl[ plantID ].fileName;

		plantObjDataMov.spr.atlas = atlasPlant[atlasType];
		plantObjDataMov.spr.spriteName = sprStr;
        plantObjDataMov.spr.MakePixelPerfect();
		plantObjDataMov.plantID = plantID;
		plantObjDataMov.flipType = flipType;
		
		// The flip codes match SetMapChipParam; FlipSelectPlant later toggles between 0 and 2 by
		// negating the X scale directly.
		float scaleX = plantObjDataMov.gobj.transform.localScale.x;
		float scaleY = plantObjDataMov.gobj.transform.localScale.y;
		
		switch(plantObjDataMov.flipType)
		{
		// no set
		case 0:
			plantObjDataMov.gobj.transform.localScale = new Vector3( scaleX, scaleY, 1f );
			plantObjDataMov.gobj.transform.localEulerAngles = new Vector3( 0f, 0f, 0f );
			break;
		// x 180 set
		case 1:
			plantObjDataMov.gobj.transform.localScale = new Vector3( scaleX, -scaleY, 1f );
			plantObjDataMov.gobj.transform.localEulerAngles = new Vector3( 0f, 0f, 0f );
			break;
		// y 180 set
		case 2:
			plantObjDataMov.gobj.transform.localScale = new Vector3( -scaleX, scaleY, 1f );
			plantObjDataMov.gobj.transform.localEulerAngles = new Vector3( 0f, 0f, 0f );
			break;
		// z 180 set
		case 3:
			plantObjDataMov.gobj.transform.localScale = new Vector3( scaleX, scaleY, 1f );
			plantObjDataMov.gobj.transform.localEulerAngles = new Vector3( 0f, 0f, 180f );
			break;
		}

		plantObjDataMov.gobj.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Finds the building covering a cell and makes it the current selection. Anchors lie at the
	/// high-x, high-y corner of a footprint, so the method scans up to 11 cells in +x and +y. For
	/// example, a 3x2 building anchored at (100,50) tapped at (98,50) is found at rel (2,0): 2
	/// &lt;= 2 and 0 &lt;= 1.
	/// </summary>
	public int GetMapPosPlantID(Vector2 mapPos)
	{
		// ---------------------- search 12x12
		int posRelX;
		int posRelY;
		int	listID=-1;
		
		// Scans row by row: i % 12 is the x step and i / 12 the y step, so the nearest row of
		// anchors is checked first.
		for(int i=0; i<12*12; i++)
		{
			posRelX = i % 12;
			posRelY = i / 12;
			
			int mapPosX = (int)mapPos.x + posRelX;
			int mapPosY = (int)mapPos.y + posRelY;
			
			// Cells off the grid are skipped instead of indexed, so taps near the map edge are
			// safe here.
			if((mapPosX < 0) || (mapPosY < 0) || (mapPosX >= 288) || (mapPosY >= 288))
				continue;
			
			listID = layoutData[mapPosX, mapPosY].listID;

			if(listID != -1)
			{
				PlantData plData = (PlantData)mapPlantList.plantList[listID];
		
				int plantID = plData.plantID;
				int plantFlipType = plData.flipType;
				
				int sizeW = GetPlantSizeX(plantID, plantFlipType);
				int sizeH = GetPlantSizeY(plantID, plantFlipType);
				
				// found
				if(posRelX <= sizeW - 1)
				{
					// The anchor counts only if the touched cell lies inside that building's
					// flip-aware footprint; anchors of smaller buildings farther away are passed
					// over.
					if(posRelY <= sizeH - 1)
					{
						// Sets the global selected list index and fills the selection state, so
						// the Set, Move and Decide calls that follow work on this building.
						MapDef.selPlantListID = layoutData[mapPosX, mapPosY].listID;

						selObjPlantID = plantID;
						selObjFlipType = plantFlipType;
						// The offset is the distance from the touched cell to the anchor; in the
						// example above it is (2,0) and the anchor is (100,50).
						selObjMapPosOfs = new Vector2((float)posRelX, (float)posRelY);
						selObjMapPos = new Vector2(mapPos.x + posRelX, mapPos.y + posRelY);
						selObjMapPosOld = selObjMapPos;
						return listID;
					}
				}
			}
		}

		// Returns -1 when nothing covers the cell; MapDef.selPlantListID is left as it was.
		listID = -1;
		Debug.Log("GetMapPosPlantID : ListID = " + listID);

		return listID;
	}
	
	/// <summary>
	/// Uses the same anchor search as GetMapPosPlantID but changes no selection state; it returns
	/// (0,0) when no building covers the cell.
	/// </summary>
	public Vector2 GetPlantCenterMapPos(Vector2 mapPos)
	{
		// ---------------------- search 12x12
		int posRelX;
		int posRelY;
		
		Vector2 selMapPos = new Vector2(0f, 0f);
		for(int i=0; i<12*12; i++)
		{
			posRelX = i % 12;
			posRelY = i / 12;
			
			Vector2 pos = new Vector2(mapPos.x + posRelX, mapPos.y + posRelY);
			
			if((pos.x < 0) || (pos.y < 0) || (pos.x >= 288) || (pos.y >= 288))
				continue;
			
			int listID = layoutData[(int)pos.x, (int)pos.y].listID;
			if(listID != -1)
			{
				PlantData plData = (PlantData)mapPlantList.plantList[listID];
		
				int plantID = plData.plantID;
				int plantFlipType = plData.flipType;
				
				int sizeW = GetPlantSizeX(plantID, plantFlipType);
				int sizeH = GetPlantSizeY(plantID, plantFlipType);
				
				// found
				if(posRelX <= sizeW - 1)
				{
					if(posRelY <= sizeH - 1)
					{
						selMapPos = pos;
						return selMapPos;
					}
				}
			}
		}
		return selMapPos;
	}
	
	/// <summary>
	/// Selects a building straight from a known anchor cell with a zero touch offset, and records
	/// that cell as the undo origin.
	/// </summary>
	public void SetSelObjStatus(int plant_id, int flip_type, Vector2 centerMapPos)
	{
		selObjPlantID = plant_id;
		selObjFlipType = flip_type;
		selObjMapPosOfs = new Vector2( 0f, 0f );
		selObjMapPos = centerMapPos;
		selObjMapPosOld = selObjMapPos;
	}
	
	/// <summary>
	/// True only when both anchors are equal and neither is the (-1,-1) marker.
	/// </summary>
	public bool IsTouchSamePlantMapPos(Vector2 firstPlantCenterMapPos, Vector2 nowPlantCenterMapPos)
	{
		Vector2		selMapPos = new Vector2(-1f, -1f);
		if(firstPlantCenterMapPos == selMapPos || nowPlantCenterMapPos == selMapPos)
			return false;
		
		if(nowPlantCenterMapPos != firstPlantCenterMapPos)
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// True only for the (-1,-1) marker position.
	/// </summary>
	public bool IsMapPosUsable(Vector2 mapPos)
	{
		Vector2		selMapPos = new Vector2(-1f, -1f);
		if(mapPos == selMapPos)
			return true;
	
		return false;
	}
	
	/// <summary>
	/// Reads the anchor list index without a bounds check.
	/// </summary>
	public int GetPlantLayoutID(Vector2 mapPos)
	{
		int mapPosX, mapPosY;
		
		mapPosX = (int)mapPos.x;
		mapPosY = (int)mapPos.y;
		return layoutData[mapPosX, mapPosY].listID;
	}

	// if found plant
	public bool CheckMapPosPlantID(Vector2 mapPos)
	{
		// ---------------------- search 12x12
		int		i;
		// True if any existing footprint covers this cell, using the same 12x12 anchor scan as
		// GetMapPosPlantID. Footprints up to 12 by 12 are covered.
		int 	posRelX, posRelY;
		int		mapPosX, mapPosY;
		int		sizeX,sizeY;
		
		for(i=0; i<12*12; i++)
		{
			posRelX = i % 12;
			posRelY = i / 12;
			
			mapPosX = (int)mapPos.x + posRelX;
			mapPosY = (int)mapPos.y + posRelY;
			
			if((mapPosX < 0) || (mapPosY < 0) || (mapPosX >= 288) || (mapPosY >= 288))
				continue;
			
			int listID = layoutData[mapPosX, mapPosY].listID;

			if(listID != -1)
			{
				PlantData plData = (PlantData)mapPlantList.plantList[listID];
		
				int plantID = plData.plantID;
				int plantFlipType = plData.flipType;
				
				sizeX = GetPlantSizeX(plantID, plantFlipType);
				sizeY = GetPlantSizeY(plantID, plantFlipType);
				
				// found
				if(posRelX <= sizeX - 1)
				{
					if(posRelY <= sizeY - 1)
						return true;
				}
			}
		}

		return false;
	}
	
	
	/// <summary>
	/// Checks a touch against the current selection's footprint, which spans from anchor minus size
	/// plus 1 up to the anchor on each axis. A 3x2 selection at (100,50) accepts x 98..100 and y
	/// 49..50.
	/// </summary>
	public bool IsTouchSelectPlant(Vector2 drawPos)
	{
		int sizeX, sizeY;
		
		Vector2 mapPos = DrawPos2mapPos(drawPos);
		sizeX = GetPlantSizeX(selObjPlantID, selObjFlipType);
		sizeY = GetPlantSizeY(selObjPlantID, selObjFlipType);
		
		if((mapPos.x <= selObjMapPos.x && mapPos.x > selObjMapPos.x - sizeX)
		&& (mapPos.y <= selObjMapPos.y && mapPos.y > selObjMapPos.y - sizeY))
		{
			// On a hit the touch offset is updated so that a drag can begin from any cell of the
			// building.
			selObjMapPosOfs = selObjMapPos - mapPos;
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// Starts dragging the selection. The touched cell plus the stored offset gives the anchor
	/// cell.
	/// </summary>
	public void SetSelectPlant(Vector2 drawPos, bool selectMovFlag)
	{
		Vector2 mapPos = DrawPos2mapPos(drawPos) + selObjMapPosOfs;
		Vector2 plantDrawBasePos = MapPos2globalPos(mapPos);

		// For a move, the placed chip is hidden and its grid entries are cleared, so the validity
		// check does not collide with the building itself. The list entry stays so it can be
		// restored.
		if(selectMovFlag == false)
		{
			SetMapChipNull(MapDef.selPlantListID, true);
			DeleteLayoutData(mapPos);
		}

		// The preview takes over the visuals, and roads get a road type so that MoveSelectPlant
		// relinks their neighbours.
		SetMapChipMov(selObjPlantID, selObjFlipType, 0);
		
		int		roadType;
		roadType = MapCmn.GetPlantRoadType(selObjPlantID);
		MapDef.selectRoadType = roadType;
		
		int	sizeX,sizeY;
		sizeX = GetPlantSizeX(selObjPlantID, selObjFlipType);
		sizeY = GetPlantSizeY(selObjPlantID, selObjFlipType);
		mapCursor.SetMapCursor(plantDrawBasePos, sizeX, sizeY);
		mapCursor.SetMapCursorPos(plantDrawBasePos);
		mapCursor.SetMapCursorDrawFlag(true);
		
		SetSelectPlantColor_Transparent();
		
		// Lifts the preview 10 units above its cell; the Decide and Delete paths later shift it
		// back down by the same amount.
		plantObjDataMov.gobj.transform.localPosition += new Vector3(0f, 10f, 0f);
	}
	
	/// <summary>
	/// Follows the finger each frame. It places the preview at Z -510 with depth 510 so it draws
	/// above every placed chip.
	/// </summary>
	public void MoveSelectPlant(Vector2 drawPos)
	{
		Vector2 mapPos = DrawPos2mapPos(drawPos) + selObjMapPosOfs;
		Vector2 plantDrawBasePos = MapPos2globalPos(mapPos);
		
		selObjMapPos = mapPos;
		
		// Position is set absolutely first and the 10-unit lift is added afterward, so the lift
		// does not build up over repeated calls.
		plantObjDataMov.gobj.transform.localPosition = new Vector3(plantDrawBasePos.x, plantDrawBasePos.y, -510f);
		plantObjDataMov.spr.depth = 510;
		plantObjDataMov.gobj.SetActiveRecursively(true);
		
		mapCursor.SetMapCursorPos(plantDrawBasePos);
		
		// ------------------- road change test
		if(MapDef.selectRoadType != -1 && selObjMapPos != selObjMapPosBef)
		{
			// Road previews take the shape that matches their new neighbours, and the neighbours
			// are rebuilt, but only when the anchor cell has changed.
			LinkPlantRoad(MapDef.selectRoadType);
		}
		// ------------------- road change test

		SetSelectPlantColor_Transparent();
		
		// The cursor turns green or red, and MapDef.setPlantOKFlag records whether the footprint
		// is free and inside open areas.
		if(IsSetMapPlant() == true)
		{
			mapCursor.SetColor_Green();
			MapDef.setPlantOKFlag = true;
		}
		else
		{
			mapCursor.SetColor_Red();
			MapDef.setPlantOKFlag = false;
		}
		
		plantObjDataMov.gobj.transform.localPosition += new Vector3(0f, 10f, 0f);

		
		// Remembers this cell so the next call can tell whether the anchor moved.
		selObjMapPosBef = selObjMapPos;
	}
	
	/// <summary>
	/// Starts placing a new building. It finds a free anchor near the view, shows the preview and
	/// cursor there, locks camera scrolling and opens the build confirm menu.
	/// </summary>
	public void BuildSelectPlant(int plantID, int flipType)
	{
		// set mapPosBase
		selObjPlantID = plantID;
		selObjFlipType = flipType;
		// If no free spot is found nearby, the search start is used anyway, and the cursor then
		// shows red.
		selObjMapPos = SearchSelPlantPos(plantID, flipType);
		selObjMapPosOfs = new Vector2(0f, 0f);
		selObjMapPosOld = selObjMapPos;
		selObjMapPosBef = selObjMapPos;

		// -------- selObjMapPos to gl
		Vector2 plantDrawBasePos = MapPos2globalPos(selObjMapPos);
		Debug.Log(" glbPos = " + plantDrawBasePos + " worldMapPosUp = " + MapDef.worldMapPosUp);

		// -------- draw mov init
		SetMapChipMov(plantID, flipType, 0);
		// Same Z, depth and lift as MoveSelectPlant, so the first frame matches the drag frames
		// that follow.
		plantObjDataMov.gobj.transform.localPosition = new Vector3(plantDrawBasePos.x, plantDrawBasePos.y, -510f);
		plantObjDataMov.spr.depth = 510;
		plantObjDataMov.gobj.transform.localPosition += new Vector3(0f, 10f, 0f);
		SetSelectPlantColor_Transparent();

		
		// The cursor uses the unflipped table sizes; new placements start at flip 0, where these
		// match the flip-aware sizes.
		int assetSizeX = DB_AssetData.tbl[selObjPlantID].sizeX;
		int assetSizeY = DB_AssetData.tbl[selObjPlantID].sizeY;
		mapCursor.SetMapCursor(plantDrawBasePos, assetSizeX, assetSizeY);

		if(IsSetMapPlant() == true)
		{
			mapCursor.SetColor_Green();
			MapDef.setPlantOKFlag = true;
		}
		else
		{
			mapCursor.SetColor_Red();
			MapDef.setPlantOKFlag = false;
		}

		mapCursor.SetMapCursorPos(plantDrawBasePos);
			

		// Camera scrolling stays off until EndMoveMode or SetMovePlantNext turns it back on.
		SetGridCameraScroll(false);

		MapDef.selectPlantFlag = true;
		
		MapDef.buildOKMenuFlag = true;
		
		Vector2 drawPos = MapPos2globalPos(selObjMapPos);

		// -------- buildOKMenu init
		Vector2 worldDrawPos = GlobalPos2drawPos(drawPos);
		// The anchor is passed through a global-to-screen-to-map round trip; SetBuilOKMenuPos
		// turns it back into the menu's global position.
		SetBuilOKMenu(worldDrawPos);
		Vector2 worldMenuPos = GetBuilOKMenuPos();
		buildOKMenu.SetMenuBtnPos(worldMenuPos);
	}

	/// <summary>
	/// Tries 400 candidates that MapCmn.SearchPosRound generates around a start point 40 cells past
	/// MapDef.worldMapPosUp, and returns the first valid cell where the footprint fits.
	/// </summary>
	public Vector2 SearchSelPlantPos(int plantID, int flipType)
	{
		Vector2		selPos = new Vector2(MapDef.worldMapPosUp.x + 40f, MapDef.worldMapPosUp.y + 40f);
		for(int i=0; i<20*20; i++)
		{
			Vector2 roundPos = MapCmn.SearchPosRound(selPos, i);
			if(MapCmn.IsValidMapPos(roundPos) && IsSetMapPlant(roundPos, plantID, flipType))
				return roundPos;
		}
		
		return selPos;
	}

	/// <summary>
	/// Shows the confirm menu. When a road is selected the third SetStat slot is -1, and otherwise
	/// it is 2.
	/// </summary>
	public void SetBuilOKMenu(Vector2 drawPos)
	{
		Debug.Log("SetBuilOKMenu : drawPos = " + drawPos);
		SetBuilOKMenuPos( drawPos );

		gobjBuildOKMenu.SetActiveRecursively(true);
		
		if(MapDef.buildNewPlantFlag)
		{
			if(MapDef.selectRoadType != -1)
			{
				buildOKMenu.SetStat(0, -1, -1, 3);
			}
			else
			{
				buildOKMenu.SetStat(0, -1, 2, 3);
			}
		}
		else
		{
			if(MapDef.selectRoadType != -1)
			{
				buildOKMenu.SetStat(0, -1, -1, 3);
			}
			else
			{
				buildOKMenu.SetStat(0, -1, 2, 3);
			}
		}
	}
	
	/// <summary>
	/// Turns a screen position into an anchor cell using the selection offset, then projects it
	/// without the -14 chip offset, giving an unscaled global menu position.
	/// </summary>
	public void SetBuilOKMenuPos(Vector2 drawPos)
	{
		// -------- buildOKMenu init
		Vector2		mapPos = DrawPos2mapPos(drawPos) + selObjMapPosOfs;
		int			relPosX = (int)(mapPos.x - 144f);
		int			relPosY = (int)(mapPos.y - 144f);
		float		plPosX = 28.0f * (relPosX - relPosY);
		float		plPosY = 14.0f * (-relPosX - relPosY);
		
		buildOkMenuPos = new Vector2(plPosX, plPosY);
	}
	
	/// <summary>
	/// Converts the stored menu position to screen space, as (global + camera offset) * scale, then
	/// moves it 83 units (55 + 28) lower on Y.
	/// </summary>
	public Vector2 GetBuilOKMenuPos()
	{
		Vector2		rangeFromBase = mapCameraCtrl.GetRangeFromBasePos();
		float		scale = mapCameraCtrl.GetScale();
		
		int DrawPosX = (int)(( buildOkMenuPos.x + rangeFromBase.x ) * scale);
		int DrawPosY = (int)(( buildOkMenuPos.y + rangeFromBase.y ) * scale - 55f - 28f);

		return new Vector2( (float)DrawPosX, (float)DrawPosY );
	}

	/// <summary>
	/// A box 1300 wide and 1000 tall on each side of the camera in unscaled global space, with
	/// strict bounds; camera zoom does not change it.
	/// </summary>
	public bool IsDrawCameraRange(Vector2 drawPos)
	{
		Vector2 cameraPos = mapCameraCtrl.GetCameraPos();
		if(drawPos.x < cameraPos.x + 1300f && drawPos.x > cameraPos.x - 1300f
		&& drawPos.y < cameraPos.y + 1000f && drawPos.y > cameraPos.y - 1000f)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Rolls back a new building the server rejected: clears its grid cells, resets the chip,
	/// removes its list entry and decrements GameResData.plantNum.
	/// </summary>
	public void FailedBuildPlant()
	{
		Debug.Log("FailedBuildPlant : MapDef.selPlantListID = " + MapDef.selPlantListID);

		if(MapDef.selPlantListID != -1)
		{
			PlantData plData;
			plData = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];

			// The grid is cleared using the selection's size, so the selection state must still
			// describe this building.
			DeleteLayoutData(plData.mapPos);
		
			SetMapChipDelete(MapDef.selPlantListID);
		
			mapPlantList.RemovePlantList(MapDef.selPlantListID);
			
			MapDef.selPlantListID = -1;
			GameResData.plantNum--;
		}
		
		plantObjDataMov.gobj.SetActiveRecursively(false);
		mapCursor.SetMapCursorDrawFlag(false);
		MapDef.selectPlantFlag = false;
	}
	
	/// <summary>
	/// Hides only the preview, cursor and selection flag; grid cells and list entries stay as they
	/// are.
	/// </summary>
	public void CanselBuildPlant()
	{
		Debug.Log("CanselBuildPlant : MapDef.selPlantListID = " + MapDef.selPlantListID);

		plantObjDataMov.gobj.SetActiveRecursively(false);
		mapCursor.SetMapCursorDrawFlag(false);
		MapDef.selectPlantFlag = false;
	}

	/// <summary>
	/// Sends the choice to the server through mapAccessDB; local data changes later in
	/// DecideBuildNewPlant or DecideMovePlant.
	/// </summary>
	public void DecideBuildPlant()
	{
		if(MapDef.buildNewPlantFlag)
		{
			MapDef.selTimerID = -1;
			mapAccessDB.UploadBuildNewPlant((int)selObjMapPos.x, (int)selObjMapPos.y, selObjPlantID, selObjFlipType);
		}
		else
		{
			// For a move, the preview's ID and flip, which road linking may have changed, are
			// written into the list entry before the upload sends the old and new anchors.
			int plantType = MapCmn.GetPlantType(plantObjDataMov.plantID);
			PlantData plantData = (PlantData)mapPlantList.plantList[MapDef.selPlantListID];
			plantData.plantID = plantObjDataMov.plantID;
			plantData.flipType = plantObjDataMov.flipType;
			mapAccessDB.UploadMovePlant((int)selObjMapPosOld.x, (int)selObjMapPosOld.y, (int)selObjMapPos.x, (int)selObjMapPos.y,
				plantData.plantID, plantType, plantData.flipType);
		}
	}
	
	/// <summary>
	/// Places a confirmed new building locally: adds a list entry owned by the player, marks its
	/// anchor and footprint in the grid, draws the chip and sets its depth.
	/// </summary>
	public void DecideBuildNewPlant()
	{
		Debug.Log("@@@@@@ DecideBuildNewPlant");

		int	plantType = MapCmn.GetPlantType(plantObjDataMov.plantID);
		int	plantID = plantObjDataMov.plantID;

		// Plant type 3 starts at cnd 3 and others at cnd 1, so only non-type-3 buildings show the
		// construction sprite first.
		int cnd;
		if(plantType == 3)
		{
			cnd = 3;
		}
		else
		{
			cnd = 1;
		}

		MapDef.selPlantListID = mapPlantList.AddPlantList(plantID, selObjFlipType, selObjMapPos, cnd, 1);
		Debug.Log("++++ DecideBuildNewPlant : mapPlantList.AddPlantList (MapDef.selPlantListID) = " + MapDef.selPlantListID);

		mapPlantList.SetPlantIsMine(MapDef.selPlantListID, true);
		// The anchor is written before SetMapChip and again inside SetLayoutData; the footprint
		// plant IDs are filled only by the later call.
		layoutData[(int)selObjMapPos.x, (int)selObjMapPos.y].listID = MapDef.selPlantListID;
		GameResData.plantNum++;
		SetMapChip(MapDef.selPlantListID, 0);
		mapPlantList.SetBalloonSpr(MapDef.selPlantListID, 0);
		plantObjDataMov.gobj.SetActiveRecursively(false);
	
		Debug.Log("DecideBuildNewPlant SetLayoutData : selObjMapPos = " + selObjMapPos + " selPlantListID = " + MapDef.selPlantListID);
		SetLayoutData(selObjMapPos, MapDef.selPlantListID);
		ChgPlantPriZ(MapDef.selPlantListID);
		
		// Undoes the preview lift added during selection.
		plantObjDataMov.gobj.transform.localPosition += new Vector3(0f, -10f, 0f);
		
		mapCursor.SetMapCursorDrawFlag(false);
		MapDef.selectPlantFlag = false;
	}
	
	/// <summary>
	/// Applies a confirmed move: the entry takes the new plant ID, flip and anchor, its balloon,
	/// level marker and list key follow, and the grid is filled at the new cell.
	/// </summary>
	public void DecideMovePlant()
	{
		int plantID = plantObjDataMov.plantID;
		SetMapChip(MapDef.selPlantListID, plantID, selObjFlipType, selObjMapPos, 0);
		mapPlantList.SetBalloonPos(MapDef.selPlantListID, selObjMapPos);
		mapPlantList.SetLevelSprPos(MapDef.selPlantListID, selObjMapPos);
		mapPlantList.RenamePlantList(MapDef.selPlantListID, selObjMapPos);
		
		plantObjDataMov.gobj.SetActiveRecursively(false);
		SetLayoutData(selObjMapPos, MapDef.selPlantListID);
		ChgPlantPriZ(MapDef.selPlantListID);
		
		plantObjDataMov.gobj.transform.localPosition += new Vector3(0f, -10f, 0f);
		
		mapCursor.SetMapCursorDrawFlag(false);
		MapDef.selectPlantFlag = false;
	}
	
	/// <summary>
	/// Marks construction finished: the entry switches to its final plant ID, is redrawn and
	/// re-registered in the grid, and its balloon state is set from the plant type.
	/// </summary>
	public void BuildCompletePlant(Vector2 mapPos, int plantID, int flipType, int list_id)
	{
		int plantType = -1;
		
		plantType = MapCmn.GetPlantType(plantID);
		
		MapDef.selPlantListID = list_id;
		mapPlantList.SetPlantID_complete(MapDef.selPlantListID);
		SetMapChip(MapDef.selPlantListID, 0);
		SetLayoutData(mapPos, MapDef.selPlantListID);
		mapPlantList.SetBalloonDrawFlag(list_id, false);
		
		// Types 0 and 2 start a timer and balloon state 3; types 1, 3, 5 and 7 get balloon state
		// 10. Other types keep their balloon state.
		switch(plantType)
		{
			case 0:
			case 2:
				mapPlantList.SetTimer(list_id);
		        mapPlantList.SetBalloonCnd(list_id, 3);
				break;
				
			// no set Timer
			case 1:
			case 3:
			case 5:
			case 7:
				mapPlantList.SetBalloonCnd(list_id, 10);
				break;
		}

		if(MapCmn.IsPlantUnitWithTimer(plantID) == true)
		{
			mapPlantList.SetBalloonComplete_UnitProduct(list_id);
		}
	}
	
	/// <summary>
	/// Starts a building upgrade: sets cnd 5 in GameResData, shows the balloon, redraws (cnd 5
	/// draws the construction sprite), stops the animation and starts the timer.
	/// </summary>
	public void UpgradePlant(int plantListID)
	{
		GameResData.plantData[plantListID].cnd = 5;
		
		mapPlantList.SetBalloonCnd(plantListID, 5);
		mapPlantList.SetBalloon(plantListID);
		UpdateMapChipParam(plantListID);
		mapPlantList.StopAnim(plantListID);
		mapPlantList.SetTimer(plantListID);
	}
	
	/// <summary>
	/// Starts a stock building upgrade. The timer is looked up for level + 1, scaled by 1000, and
	/// timerNow starts at timerMax.
	/// </summary>
	public void UpgradeStockPlant(int plantListID, int stkPlantListID)
	{
		int		plantID = GameResData.plantData[plantListID].plantID;
		int		level = GameResData.stockPlantData[stkPlantListID].level;
		int		stockPlantType = MapCmn.GetStockPlantType(plantID);
		int		upgradeTimer = DB_UniversalData.GetStockPlantData_UpgradeTime(stockPlantType, level + 1);
		GameResData.stockPlantData[stkPlantListID].timerMax = upgradeTimer * 1000;
		GameResData.stockPlantData[stkPlantListID].timerNow = upgradeTimer * 1000;
		GameResData.stockPlantData[stkPlantListID].cnd = 1;
		GameResData.stockPlantTypeData[stockPlantType].timerMax = DB_UniversalData.GetStkPlantTimerMax(stockPlantType);
		Debug.Log("EEEEEEE    SetUpgradeTimer : stkPlantListID = " + stkPlantListID + " timerNow = " + GameResData.stockPlantData[stkPlantListID].timerNow + 
			" timerMax = " + GameResData.stockPlantData[stkPlantListID].timerMax + " cnd = " + GameResData.stockPlantData[stkPlantListID].cnd);
		
		mapPlantList.SetBalloonCnd(plantListID, 5);
		mapPlantList.SetBalloon(plantListID);
		UpdateMapChipParam(plantListID);
		mapPlantList.StopAnim(plantListID);
	}

	/// <summary>
	/// Starts a storage upgrade timer for the next level through DB_AssetData with asset ID 48,
	/// scaled by 1000 like the stock building timer.
	/// </summary>
	public void UpgradeStorage(int plantListID, int storageListID)
	{
		int	nowLevel = GameResData.storageData[storageListID].level;
		int	nextLevel = nowLevel + 1;
		int	upgradeTimer = DB_AssetData.GetUpgradeData_UpgradeTime(48, nextLevel);

		GameResData.storageData[storageListID].timerMax = upgradeTimer * 1000;
		GameResData.storageData[storageListID].timerNow = upgradeTimer * 1000;
		GameResData.storageData[storageListID].cnd = 1;

		mapPlantList.SetBalloon_Storage(plantListID, storageListID);
		
		mapPlantList.SetBalloonCnd(plantListID, 5);
		UpdateMapChipParam(plantListID);
	}

	/// <summary>
	/// Removes a building from the map without removing its list entry, and also drops its unit
	/// production data, or unit evolution data for plant ID 84.
	/// </summary>
	public void DeletePlant(int plantListID)
	{
		PlantData plData = (PlantData)mapPlantList.plantList[plantListID];
		
		SetMapChipNull(plantListID, false);
		mapPlantList.SetBalloonDrawFlag(plantListID, false);
		mapPlantList.SetPlantLevelDrawFlag(plantListID, false);
		// The grid is cleared by the current selection's size, so this expects the building to be
		// the current selection.
		DeleteLayoutData(plData.mapPos);
		if(MapCmn.IsPlantUnitProduct(plData.plantID))
		{
			GameResData.DeleteUnitProductData((int)plData.mapPos.x, (int)plData.mapPos.y);
		}
		else if(plData.plantID == 84)
		{
			GameResData.DeleteUnitEvolutionData((int)plData.mapPos.x, (int)plData.mapPos.y);
		}

		// Resets the preview as the other end-of-selection paths do: hidden, lift removed, normal
		// colour, no cursor.
		plantObjDataMov.gobj.SetActiveRecursively(false);
		plantObjDataMov.gobj.transform.localPosition += new Vector3(0f, -10f, 0f);
		SetSelectPlantColor_Normal();
		mapCursor.SetMapCursorDrawFlag(false);
		MapDef.selectPlantFlag = false;
	}
	
	/// <summary>
	/// Sells a building. Grid indices must be renumbered while the list still holds the old order,
	/// so renumbering comes before RemovePlantList.
	/// </summary>
	public void SellPlant(int plantListID)
	{
		PlantData plData = (PlantData)mapPlantList.plantList[plantListID];
		int		plantID = plData.plantID;

		// update GameResData
		GameResData.plantNum--;
		
		// update layoutData
		UpdateLayoutDataListID();
		
		// end plantList
		SetMapChipDelete(plantListID);
		// The entry is removed from the list, the remaining list is saved, and the unit mob tied
		// to this plant ID is removed.
		mapPlantList.RemovePlantList(plantListID);
		mapPlantList.SavePlantListAll();
		
		// unit
		mapMob.RemoveMob(plantID);
	}
	
	/// <summary>
	/// Removing a list entry moves every later entry down by one index, so each later anchor's
	/// stored listID is lowered by one to match. It starts after MapDef.selPlantListID, which must
	/// be the entry being removed.
	/// </summary>
	public void UpdateLayoutDataListID()
	{
		int listCount = mapPlantList.GetListCount();
		int startListID = MapDef.selPlantListID + 1;

		for(int i=startListID; i<listCount; i++)
		{
			PlantData		plData = (PlantData)mapPlantList.plantList[i];
			
			int				posMapX = (int)plData.mapPos.x;
			int				posMapY = (int)plData.mapPos.y;
			
			layoutData[posMapX, posMapY].listID = i - 1;
		}
	}
	
	/// <summary>
	/// Cancels a drag: redraws the original chip, hides the preview, rebuilds neighbouring roads,
	/// and registers the footprint again at the cell where the selection began.
	/// </summary>
	public void UndoSelectPlant()
	{
		SetMapChip(MapDef.selPlantListID, 0);
		plantObjDataMov.gobj.SetActiveRecursively(false);
		
		// ------------------- road change test
		if(MapDef.selectRoadType != -1)
		{
			LinkPlantRoad_Undo(MapDef.selectRoadType);
		}
		// ------------------- road change test

		SetLayoutData(selObjMapPosOld, MapDef.selPlantListID);
		// Depth is recomputed from the entry's stored cell, which a cancelled move has not
		// changed.
		ChgPlantPriZ(MapDef.selPlantListID);
		
		SetSelectPlantColor_Normal();
		mapCursor.SetMapCursorDrawFlag(false);
		MapDef.selectPlantFlag = false;
	}

	/// <summary>
	/// Rebuilds road shapes after a cancelled move; if the anchor never left its starting cell
	/// there is nothing to undo.
	/// </summary>
	public void LinkPlantRoad_Undo(int roadType)
	{
		if(selObjMapPosOld == selObjMapPos)
		{
			return;
		}
		
		if(roadType == 0)
		{
			SetLayoutData(selObjMapPosOld, 18);
		}
		else
		{
			SetLayoutData(selObjMapPosOld, 51);
		}
		
		// ---- if existed Road
		int linkRoad = GetLinkRoadNum(selObjMapPos, 0, roadType);
		// Neighbours of the abandoned cell are recomputed without the link to the preview.
		if(linkRoad > 0)
		{
			LinkPlantRoadAround4_before(selObjMapPos, linkRoad, roadType);
		}
		
		// Neighbours of the original cell then link back to the returned road.
		linkRoad = GetLinkRoadNum(selObjMapPosOld, 0, roadType);
		if(linkRoad > 0)
		{
			LinkPlantRoadAround4_now(selObjMapPosOld, linkRoad, roadType);
		}

		SetMapChip(MapDef.selPlantListID, 0);
	}
		
	/// <summary>
	/// Mirrors the selection horizontally; roads never flip. The flip code toggles between 0 and 2,
	/// and since any non-zero flip swaps the size axes, a 3x2 footprint becomes 2x3.
	/// </summary>
	public void FlipSelectPlant()
	{
		int plantSizeX, plantSizeY;
		Vector2	drawPos = MapPos2globalPos(selObjMapPos);
		
		if(MapCmn.IsPlantRoad(selObjPlantID))
		{
			return;
		}

		float scaleX = plantObjDataMov.gobj.transform.localScale.x;
		float scaleY = plantObjDataMov.gobj.transform.localScale.y;
		// The preview's X scale is negated directly, in step with the flip 2 case of
		// SetMapChipMov.
		plantObjDataMov.gobj.transform.localScale = new Vector3( -scaleX, scaleY, 1f );
		
		if(selObjFlipType == 2)
		{
			plantObjDataMov.flipType = 0;
			selObjFlipType = 0;
		}
		else
		{
			plantObjDataMov.flipType = 2;
			selObjFlipType = 2;
		}
		
		SetSelectPlantColor_Transparent();
		if(IsSetMapPlant() == true)
		{
			mapCursor.SetColor_Green();
			MapDef.setPlantOKFlag = true;
		}
		else
		{
			mapCursor.SetColor_Red();
			MapDef.setPlantOKFlag = false;
		}
		
		// The cursor is resized with the swapped sizes so it matches the new footprint.
		plantSizeX = GetPlantSizeX(selObjPlantID, selObjFlipType);
		plantSizeY = GetPlantSizeY(selObjPlantID, selObjFlipType);
		mapCursor.SetMapCursorFlip(drawPos, plantSizeX, plantSizeY);
		
		Debug.Log("FlipSelectPlant : selObjFlipType = " + selObjFlipType + " scale = " + plantObjDataMov.gobj.transform.localScale);
	}
	
	
	/// <summary>
	/// Recomputes Z and sprite depth from the entry's stored cell and table sizes while keeping its
	/// X and Y; roads get -5 as in SetMapChipPos.
	/// </summary>
	public void ChgPlantPriZ(int list_id)
	{
		Vector2 mapPos;
		float priz;
		PlantData plData;
		
		plData = (PlantData)mapPlantList.plantList[list_id];
		mapPos = plData.mapPos;

		int plantSizeX = DB_AssetData.tbl[plData.plantID].sizeX;
		int plantSizeY = DB_AssetData.tbl[plData.plantID].sizeY;
		
		if(MapCmn.IsPlantRoad(plData.plantID))
		{
			priz = -5.0f;
		}
		else
		{
			priz = MapCmn.GetPlantPriority((int)mapPos.x, (int)mapPos.y, plantSizeX, plantSizeY, plData.flipType);
		}
		
        plData.gobj.transform.localPosition = new Vector3(plData.gobj.transform.localPosition.x,
                                                   plData.gobj.transform.localPosition.y, priz);
		plData.spr.depth = (int)(-1f * priz);
	}

	/// <summary>
	/// Sets an explicit Z and depth; SetAreaPlantDrawFlagAll uses 100, which gives depth -100 and
	/// sends chips behind everything instead of deactivating them.
	/// </summary>
	public void ChgPlantPriZ(int list_id, float pri)
	{
		PlantData plData;
		plData = (PlantData)mapPlantList.plantList[list_id];
		
        plData.gobj.transform.localPosition = new Vector3(plData.gobj.transform.localPosition.x,
                                                   plData.gobj.transform.localPosition.y, pri);
		plData.spr.depth = (int)(-1f * pri);
	}
	
	/// <summary>
	/// Writes the entry into the grid at the current selection cell with a new flip; entries whose
	/// plant ID is -1 are left alone.
	/// </summary>
	public void SetSelLayoutData(int list_id, int flip_type)
	{
		PlantData plData;		
		plData = (PlantData)mapPlantList.plantList[list_id];

		if(plData.plantID != -1)
		{
            plData.flipType = flip_type;
			SetLayoutData(selObjMapPos, list_id);
		}
	}
	
	// call from load_SetPlant
	public void SetLayoutData(int list_id)
	{
		// Registers an entry at its own stored cell, for use while loading.
		PlantData plData = (PlantData)mapPlantList.plantList[list_id];
		SetLayoutData(plData.mapPos, list_id);
	}
	
	/// <summary>
	/// Sets the anchor listID, then stamps the plant ID over the footprint. The anchor must be at
	/// least size minus 1 from the low edges, since the fill reaches lower indices without checks.
	/// </summary>
	public void SetLayoutData(Vector2 worldMapPos, int list_id)
	{
		int posX = (int)worldMapPos.x;
		int posY = (int)worldMapPos.y;
		
		layoutData[posX, posY].listID = list_id;
		SetLayoutData_PlantID(posX, posY, list_id);
	}
	
	/// <summary>
	/// The footprint runs from the anchor toward lower x and y. A 3x2 building at (100,50) fills x
	/// 98..100 and y 49..50; entries with plant ID -1 stamp nothing.
	/// </summary>
	private void SetLayoutData_PlantID(int posX, int posY, int list_id)
	{
		int		sizeX,sizeY;
		int		posRelX,posRelY;
		
		PlantData plData = (PlantData)mapPlantList.plantList[list_id];
		int plantID = plData.plantID;
		int plantFlipType = plData.flipType;
		if(plantID != -1)
		{
			sizeX = GetPlantSizeX(plantID, plantFlipType);
			sizeY = GetPlantSizeY(plantID, plantFlipType);
			
			for(posRelY=0; posRelY<sizeY; posRelY++)
			{
				for(posRelX=0; posRelX<sizeX; posRelX++)
				{
					layoutData[posX - posRelX, posY - posRelY].plantID = plantID;
				}
			}
		}
	}
	
	public void DeleteSelLayoutData()
	{
		DeleteLayoutData(selObjMapPos);
	}
	
	/// <summary>
	/// Clears the anchor listID and every footprint cell's plant ID. The size comes from the
	/// current selection, not from whatever building is stored at that cell.
	/// </summary>
	public void DeleteLayoutData(Vector2 worldMapPos)
	{
		int posX = (int)worldMapPos.x;
		int posY = (int)worldMapPos.y;
		
		layoutData[posX, posY].listID = -1;
		
		int sizeX = GetPlantSizeX(selObjPlantID, selObjFlipType);
		int sizeY = GetPlantSizeY(selObjPlantID, selObjFlipType);
		int posRelX,posRelY;
		
		for(posRelY=0; posRelY<sizeY; posRelY++)
		{
			for(posRelX=0; posRelX<sizeX; posRelX++)
			{
				layoutData[posX - posRelX, posY - posRelY].plantID = -1;
			}
		}
		
	}
	
	/// <summary>
	/// Rebuilds map state from GameResData for the first plantNum records: each becomes a list
	/// entry, starts its animation, takes its anchor cell and stamps its footprint, in that order.
	/// </summary>
	public void LoadLayoutData()
	{
		for(int i=0;i<GameResData.plantNum;i++)
		{
			int plantID = GameResData.plantData[i].plantID;
			int flipType = GameResData.plantData[i].flipType;
			int posX = GameResData.plantData[i].posX;
			int posY = GameResData.plantData[i].posY;
			int cnd = GameResData.plantData[i].cnd;
			int listID = LoadLayoutData1(plantID, flipType, posX, posY, cnd);
			LoadLayoutData2(listID);
			LoadLayoutData3(listID, posX, posY);
			LoadLayoutData4(listID, posX, posY);
		}
	}
	
	/// <summary>
	/// Each record is added with its stored condition; the list returns the index the grid then
	/// stores.
	/// </summary>
	private int LoadLayoutData1(int plantID, int flipType, int posX, int posY, int cnd)
	{
		int listID = mapPlantList.AddPlantList(plantID, flipType, new Vector2(posX, posY), cnd, 1);
		return listID;
	}
	
	private void LoadLayoutData2(int listID)
	{
		// -------------------- produce anim
		mapPlantList.StartAnim(listID);
	}
	
	private void LoadLayoutData3(int listID, int posX, int posY)
	{
		layoutData[posX, posY].listID = listID;
	}

	private void LoadLayoutData4(int listID, int posX, int posY)
	{
		SetLayoutData_PlantID(posX, posY, listID);
	}
	
	/// <summary>
	/// Maps plant ID ranges to new IDs: 161..196 subtract 84, 133..160 subtract 20, 125..132 add
	/// 16, and 85..124 add 64. For example, 170 gives 86. Any ID outside these ranges gives 0.
	/// </summary>
	public int CnvMapPlantData(int plantID)
	{
		int newPlantID = 0;
		if(plantID >= 161 && plantID < 197)
		{
			newPlantID = plantID - 84;
		}
		else if(plantID >= 133 && plantID < 161)
		{
			newPlantID = plantID - 20;
		}
		else if(plantID >= 125 && plantID < 133)
		{
			newPlantID = plantID + 16;
		}
		else if(plantID >= 85 && plantID < 125)
		{
			newPlantID = plantID + 64;
		}
		return newPlantID;
	}
	
	/// <summary>
	/// Checks the current selection at its anchor; IsSetMapPlant(mapPos, plantID, flipType) does
	/// the same for given values.
	/// </summary>
	public bool IsSetMapPlant()
	{
		int		sizeX,sizeY;
		int		posRelX,posRelY;

		sizeX = GetPlantSizeX(selObjPlantID, selObjFlipType);
		sizeY = GetPlantSizeY(selObjPlantID, selObjFlipType);
		
		// Every footprint cell must be outside any existing footprint and inside an open area; the
		// first failing cell returns false.
		for(posRelY=0; posRelY<sizeY; posRelY++)
		{
			for(posRelX=0; posRelX<sizeX; posRelX++)
			{
				Vector2 relPos = new Vector2(-1 * posRelX, -1 * posRelY);
				if(CheckMapPosPlantID(selObjMapPos + relPos) == true)
				{
					return false;
				}
				if(CheckMapPosShadow(selObjMapPos + relPos) == true)
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	public bool IsSetMapPlant(Vector2 mapPos, int plantID, int flipType)
	{
		int		sizeX,sizeY;
		int		posRelX,posRelY;

		sizeX = GetPlantSizeX(plantID, flipType);
		sizeY = GetPlantSizeY(plantID, flipType);
		
		for(posRelY=0; posRelY<sizeY; posRelY++)
		{
			for(posRelX=0; posRelX<sizeX; posRelX++)
			{
				Vector2 relPos = new Vector2(-1 * posRelX, -1 * posRelY);
				if(CheckMapPosPlantID(mapPos + relPos) == true)
				{
					return false;
				}
				if(CheckMapPosShadow(mapPos + relPos) == true)
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// True means the cell cannot be built on: it is either outside the 12x12 area grid or in an
	/// area whose condition is below 2, the same rule that darkens chips.
	/// </summary>
	public bool CheckMapPosShadow(Vector2 mapPos)
	{
		int areaPosX = MapCmn.GetAreaNumX((int)mapPos.x);
		int areaPosY = MapCmn.GetAreaNumY((int)mapPos.y);

		if((areaPosX < 0) || (areaPosY < 0) || (areaPosX >= 12) || (areaPosY >= 12))
		{
			return true;
		}
		
		if(mapArea.GetAreaDataCond(areaPosX, areaPosY) < 2)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Inverts the isometric projection. The screen point is unscaled and shifted by the camera
	/// offset, then floored into cell steps of 56 by 28.
	/// </summary>
	public Vector2 DrawPos2mapPos(Vector2 drawPos)
	{
		float scale = mapCameraCtrl.GetScale();
		Vector2 rangeFromBase = mapCameraCtrl.GetRangeFromBasePos();
		
		// The +28 shifts by half a cell so that flooring lands on cell boundaries. With scale 1
		// and no offset, global (28,-14) gives 56/56 + 0.5 = 1.5, floored to 1, so x is 145, and
		// -floor(1 - 0.5) = 0, so y is 144.
		float plPosX = (drawPos.x + 28f) / scale - rangeFromBase.x;
		float plPosY = drawPos.y / scale - rangeFromBase.y;

		float aaa = Mathf.Floor(plPosX / 56f - (plPosY / 28f));
		float bbb = -Mathf.Floor(plPosX / 56f + (plPosY / 28f));
		
		float resultPosX = 144f + aaa;
		float resultPosY = 144f + bbb;

		return new Vector2(resultPosX, resultPosY);
	}
	
	public Vector2 WorldPos2mapPos(Vector2 worldPos)
	{
		return WorldPos2mapPos(worldPos.x, worldPos.y);
	}
	
	/// <summary>
	/// The same inversion applied to a point already in unscaled global space, with no camera step.
	/// </summary>
	public Vector2 WorldPos2mapPos(float wposX, float wposY)
	{
		float aaa = wposX + 28f;
		float bbb = wposY;
		
		float nnnn = 144f + Mathf.Floor(aaa / 56f - (bbb / 28f));
		float mmmm = 144f - Mathf.Floor(aaa / 56f + (bbb / 28f));
		
		return new Vector2(nnnn, mmmm);
	}
	
	/// <summary>
	/// Projects a cell's anchor to global space without the -14 chip offset. Each relative
	/// coordinate is truncated to an integer first, so (145,144) gives (28,-14).
	/// </summary>
	public Vector2 MapPos2globalPos(Vector2 worldMapPos)
	{
		float aaa = worldMapPos.x - 144f;
		float bbb = worldMapPos.y - 144f;
		
		float resultPosX = 28f * ((int)aaa - (int)bbb); 
		float resultPosY = 14f * (-(int)aaa - (int)bbb);

		return new Vector2(resultPosX, resultPosY);
	}
	
	/// <summary>
	/// Screen to global: divide by scale, then subtract the camera offset; GlobalPos2drawPos is the
	/// exact inverse.
	/// </summary>
	public Vector2 DrawPos2globalPos(Vector2 drawPos)
	{
		Vector2			rangeFromBase = mapCameraCtrl.GetRangeFromBasePos();
		float			scale = mapCameraCtrl.GetScale();

		return (drawPos / scale) - rangeFromBase;
	}
	
	public Vector2 GlobalPos2drawPos(Vector2 glbPos)
	{
		Vector2			rangeFromBase = mapCameraCtrl.GetRangeFromBasePos();
		float			scale = mapCameraCtrl.GetScale();

		return (glbPos + rangeFromBase) * scale;
	}
	
	// ****** plant color
	public void SetSelectPlantColor_Normal()
	{
		Color normalColor = new Color(1f, 1f, 1f, 1f);
		plantObjDataMov.spr.color = normalColor;
	}
	
	public void SetSelectPlantColor_Dark()
	{
		Color darkColor = new Color(darkColorR, darkColorG, darkColorB, 1f);
		plantObjDataMov.spr.color = darkColor;
	}
	
	/// <summary>
	/// A 70% alpha preview during placement lets the ground and cursor show through.
	/// </summary>
	public void SetSelectPlantColor_Transparent()
	{
		Color tranColor = new Color(1f, 1f, 1f, 0.7f);
		plantObjDataMov.spr.color = tranColor;
	}

	
	// TouchMove
	public bool IsVectorWithinDistance(Vector2 vec1, Vector2 vec2, float distance)
	{
		// The threshold grows with camera scale, so the same map distance counts at every zoom;
		// the comparison is strict.
		float scale = mapCameraCtrl.GetScale();
		float dis = distance * scale;
		
		if(Vector2.Distance(vec1, vec2) < dis)
		{
			return true;
		}
		
		return false;
	}
	
	// -----------------------------------------------------------------
	// camera scroll Proc
	public void SetGridCameraScroll(bool flag)
	{
		// Turns camera scrolling on or off through the camera controller.
		mapCameraCtrl.SetValid( flag );
	}

	// --------------------- 4x4 plant config
	public void LinkPlantRoad(int roadType)
	{
		// ---- if existed Road
		int linkRoad = GetLinkRoadNum(selObjMapPos, 0, roadType);
		// Fits the road preview to its new cell. It builds a 4-bit neighbour mask: 1 for +x, 2 for
		// +y, 4 for -x, 8 for -y. The mask indexes the first 16 table rows for road type 0 and the
		// rows 16 higher for other types. For example, road type 0 with neighbours at +x and -x
		// gives mask 5 and row {18,0}.
		if(linkRoad > 0)
		{
			if(roadType == 0)
			{
				selObjPlantID = changeRoadTable4x4[linkRoad, 0];
				selObjFlipType = changeRoadTable4x4[linkRoad, 1];
			}
			else
			{
				// Each table row holds a plant ID and a flip code; mask 0 is never used because
				// the else branch handles it.
				selObjPlantID = changeRoadTable4x4[(linkRoad + 16), 0];
				selObjFlipType = changeRoadTable4x4[(linkRoad + 16), 1];
			}
			
			SetMapChipMov(selObjPlantID, selObjFlipType, 0);
			
			LinkPlantRoadAround4_now(selObjMapPos, linkRoad, roadType);
		}
		else
		{
			// With no neighbours, the base piece 18 or 51 is used with flip 0.
			if(roadType == 0)
			{
				SetMapChipMov(18, 0, 0);

			}
			else
			{
				SetMapChipMov(51, 0, 0);
			}
		}
		
		// The previous cell's neighbours are recomputed; the preview is not in the grid, so they
		// lose their link to it.
		linkRoad = GetLinkRoadNum(selObjMapPosBef, 0, roadType);
		if(linkRoad > 0)
		{
			LinkPlantRoadAround4_before(selObjMapPosBef, linkRoad, roadType);
		}
	}
	
	/// <summary>
	/// Updates each linked neighbour and forces the bit that points back at the new road. The +x
	/// neighbour receives 0x04 because from its side the road lies at -x.
	/// </summary>
	public void LinkPlantRoadAround4_now(Vector2 worldMapPos, int linkRoad, int roadType)
	{
		// ---- around
		Vector2 mapPos;
		
		int		roadSpan;
		
		// Neighbours are looked for 4 cells away for road type 0 and 2 cells away for other types,
		// the same spans GetLinkRoadNum uses.
		if(roadType == 0)
		{
			roadSpan = 4;
		}
		else
		{
			roadSpan = 2;
		}
		
		if((linkRoad & 0x01) != 0)
		{
			mapPos = new Vector2(roadSpan, 0);
			LinkPlantRoadAround(worldMapPos + mapPos, 0x04, roadType);
		}
		if((linkRoad & 0x02) != 0)
		{
			mapPos = new Vector2(0, roadSpan);
			LinkPlantRoadAround(worldMapPos + mapPos, 0x08, roadType);
		}
		if((linkRoad & 0x04) != 0)
		{
			mapPos = new Vector2(-roadSpan, 0);
			LinkPlantRoadAround(worldMapPos + mapPos, 0x01, roadType);
		}
		if((linkRoad & 0x08) != 0)
		{
			mapPos = new Vector2(0, -roadSpan);
			LinkPlantRoadAround(worldMapPos + mapPos, 0x02, roadType);
		}
	}

	/// <summary>
	/// Recomputes each neighbour from its actual surroundings alone (direction 0), used where the
	/// road has left.
	/// </summary>
	public void LinkPlantRoadAround4_before(Vector2 worldMapPos, int linkRoad, int roadType)
	{
		// ---- around
		Vector2 mapPos;
		
		int		roadSpan;
		
		if(roadType == 0)
		{
			roadSpan = 4;
		}
		else
		{
			roadSpan = 2;
		}
		
		if((linkRoad & 0x01) != 0)
		{
			mapPos = new Vector2(roadSpan, 0);
			LinkPlantRoadAround(worldMapPos + mapPos, 0x00, roadType);
		}
		if((linkRoad & 0x02) != 0)
		{
			mapPos = new Vector2(0, roadSpan);
			LinkPlantRoadAround(worldMapPos + mapPos, 0x00, roadType);
		}
		if((linkRoad & 0x04) != 0)
		{
			mapPos = new Vector2(-roadSpan, 0);
			LinkPlantRoadAround(worldMapPos + mapPos, 0x00, roadType);
		}
		if((linkRoad & 0x08) != 0)
		{
			mapPos = new Vector2(0, -roadSpan);
			LinkPlantRoadAround(worldMapPos + mapPos, 0x00, roadType);
		}
	}

	/// <summary>
	/// Rewrites one road's list entry and grid cells to the shape its mask calls for. wPos must be
	/// a road anchor; callers only pass cells where SearchLinkRoad found one.
	/// </summary>
	public void LinkPlantRoadAround(Vector2 wPos, int dir, int roadType)
	{
		int plantID;
		int flipType;
		// The forced direction bit is ORed in before the real neighbours, so a link toward the
		// preview counts even though the preview is not in the grid.
		int sublinkRoad = GetLinkRoadNum(wPos, dir, roadType);
		Debug.Log("LinkPlantRoadAround : sublinkRoad = " + sublinkRoad);
		if(sublinkRoad > 0)
		{
			if(roadType == 0)
			{
				plantID  = changeRoadTable4x4[sublinkRoad, 0];
				flipType = changeRoadTable4x4[sublinkRoad, 1];
			}
			else
			{
				plantID  = changeRoadTable4x4[(sublinkRoad + 16), 0];
				flipType = changeRoadTable4x4[(sublinkRoad + 16), 1];
			}
		}
		else
		{
			if(roadType == 0)
			{
				plantID  = 18;
			}
			else
			{
				plantID  = 51;
			}
			flipType = 0;
		}
		
		int listID = layoutData[(int)wPos.x, (int)wPos.y].listID;
		PlantData plData = (PlantData)mapPlantList.plantList[listID];
		plData.plantID = plantID;
		plData.flipType = flipType;
		SetMapChipParam(listID, 0);
		// The grid is refilled so the footprint plant IDs match the new road piece.
		SetLayoutData(wPos, listID);
	}
	
	/// <summary>
	/// True when the cell at the offset is a road anchor of the same type: plant IDs 18..27 for
	/// type 0 or 51..60 otherwise. Only anchor cells count, because it reads listID.
	/// </summary>
	private bool SearchLinkRoad(Vector2 wPos, int addX, int addY, int roadType)
	{
		int posX = (int)(wPos.x + addX);
		int posY = (int)(wPos.y + addY);
		
		// Off-grid neighbours count as no road, so roads at the map edge are safe.
		if((posX < 0) || (posY < 0) || (posX >= 288) || (posY >= 288))
			return false;
		
		int listID = layoutData[posX, posY].listID;
		if(listID != -1)
		{
			PlantData plData = (PlantData)mapPlantList.plantList[listID];
			int plantID = plData.plantID;
			
			if(roadType == 0)
			{
				if(plantID >= 18 && plantID <= 27)
					return true;
			}
			else
			{
				if(plantID >= 51 && plantID <= 60)
					return true;
			}
		}
		return false;
	}
	
	public int GetLinkRoadNum(int posX, int posY, int addDir, int roadType)
	{
		Vector2 mapPos = new Vector2(posX, posY);
		int retVal = GetLinkRoadNum(mapPos, addDir, roadType);
		return retVal;
	}
	
	/// <summary>
	/// Returns the neighbour bitmask: +x is 1, +y is 2, -x is 4 and -y is 8, with addDir ORed in
	/// first. Road type 0 looks 4 cells away, other types 2.
	/// </summary>
	public int GetLinkRoadNum(Vector2 wPos, int addDir, int roadType)
	{
		int linkRoad = 0;
		
		linkRoad |= addDir;

		if(roadType == 0)
		{
			if(SearchLinkRoad(wPos, 4, 0, roadType) == true)
				linkRoad |= 1;				
			if(SearchLinkRoad(wPos, 0, 4, roadType) == true)
				linkRoad |= 2;				
			if(SearchLinkRoad(wPos, -4, 0, roadType) == true)
				linkRoad |= 4;
			if(SearchLinkRoad(wPos, 0, -4, roadType) == true)
				linkRoad |= 8;
		}
		else
		{
			if(SearchLinkRoad(wPos, 2, 0, roadType) == true)
				linkRoad |= 1;				
			if(SearchLinkRoad(wPos, 0, 2, roadType) == true)
				linkRoad |= 2;				
			if(SearchLinkRoad(wPos, -2, 0, roadType) == true)
				linkRoad |= 4;
			if(SearchLinkRoad(wPos, 0, -2, roadType) == true)
				linkRoad |= 8;
		}
		
		return linkRoad;
	}
	
	/// <summary>
	/// Picks a construction sprite ID from the footprint size, keyed as sizeX in the high byte and
	/// sizeY in the low byte. A 3x3 building gives 0x0303, which maps to 77.
	/// </summary>
	public int GetConstructPlantID(int plantID)
	{
		int work;
		int retVal;
		int sx = DB_AssetData.tbl[plantID].sizeX;
		int sy = DB_AssetData.tbl[plantID].sizeY;
		work = (sx << 8) + sy;
		switch(work)
		{
		case 0x0202:	retVal = 85;	break;
		case 0x0302:	retVal = 76;	break;
		case 0x0303:	retVal = 77;	break;
		case 0x0404:	retVal = 28;	break;
		case 0x0503:	retVal = 86;	break;
		case 0x0505:	retVal = 78;	break;
		case 0x0604:	retVal = 29;	break;
		case 0x0605:	retVal = 80;	break;
		case 0x0606:	retVal = 79;	break;
		case 0x0707:	retVal = 81;	break;
		case 0x0c0c:	retVal = 82;	break;
		// Any size not listed falls back to 76.
		default: retVal = 76;
		break;
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Direct grid reads with no bounds checks: indices outside 0..287 throw.
	/// </summary>
	public int GetListIDfromLayoutData(Vector2 mapPos)
	{
		return layoutData[(int)mapPos.x, (int)mapPos.y].listID;
	}

	public int GetListIDfromLayoutData(int mapPosX, int mapPosY)
	{
		return layoutData[mapPosX, mapPosY].listID;
	}

	public int GetPlantIDfromLayoutData(Vector2 mapPos)
	{
        return layoutData[(int)mapPos.x, (int)mapPos.y].plantID;
    }

	public int GetPlantIDfromLayoutData(int mapPosX, int mapPosY)
	{
        return layoutData[mapPosX, mapPosY].plantID;
    }
	
	/// <summary>
	/// Flip-aware width: flip 0 uses the table's sizeX and any other flip uses sizeY, so a flipped
	/// footprint swaps its axes.
	/// </summary>
	public int GetPlantSizeX(int plantID, int flipType)
	{
		if(flipType == 0)
		{
			return DB_AssetData.tbl[ plantID ].sizeX;
		}
		else
		{
			return DB_AssetData.tbl[ plantID ].sizeY;
		}
	}
	
	public int GetPlantSizeY(int plantID, int flipType)
	{
		if(flipType == 0)
		{
			return DB_AssetData.tbl[ plantID ].sizeY;
		}
		else
		{
			return DB_AssetData.tbl[ plantID ].sizeX;
		}
	}
	
	/// <summary>
	/// Returns the anchor of the first entry with this plant ID and cnd 3 or higher; (-960,-960)
	/// means none was found.
	/// </summary>
	public Vector2 SearchPlant(int plantID)
	{
		for(int i=0; i<mapPlantList.plantList.Count; i++)
		{
			PlantData		plData;
			plData = (PlantData)mapPlantList.plantList[i];

			if(plData.plantID == plantID && plData.cnd >= 3)
			{
				return plData.mapPos;
			}
		}
		return new Vector2(-960f, -960f);
	}

	/// <summary>
	/// Same search limited to cnd 1 or 2; it returns the same (-960,-960) marker when nothing
	/// matches.
	/// </summary>
	public Vector2 SearchPlant_cnstruction(int plantID)
	{
		for(int i=0; i<mapPlantList.plantList.Count; i++)
		{
			PlantData		plData;
			plData = (PlantData)mapPlantList.plantList[i];
			
			if(plData.plantID == plantID)
			{
				if(plData.cnd == 1 || plData.cnd == 2)
				{
					return plData.mapPos;
				}
			}
		}
		return new Vector2(-960f, -960f);
	}
	
	// return stockplant mapPos
	public Vector2 GetAreaStockPlantMapPos(int areaPosX, int areaPosY)
	{
		// Scans the 12x12 cells of an area from its down corner toward lower x and y. It reads
		// footprint plant IDs, so any covered cell of a building with ID 9, 10 or 36 matches, not
		// only its anchor. (0,0) means none was found.
		Vector2 stkPos = new Vector2(0f, 0f);
		
		Vector2 dPos = MapCmn.GetAreaDownMapPos(areaPosX, areaPosY);
		for(int y=0; y<12; y++)
		{
			for(int x=0; x<12; x++)
			{
				int posX = (int)(dPos.x - x);
				int posY = (int)(dPos.y - y);
				
				if(layoutData[posX, posY].plantID == 9 || layoutData[posX, posY].plantID == 10
				|| layoutData[posX, posY].plantID == 36)
				{
					stkPos = new Vector2(posX, posY);
					return stkPos;
				}
			}
		}
		return stkPos;
	}

	/// <summary>
	/// Walks an area's 12x12 cells from its up corner toward higher x and y; only anchor cells act.
	/// Showing restores computed depth, and hiding pushes Z to 100.
	/// </summary>
	public void SetAreaPlantDrawFlagAll(int areaPosX, int areaPosY, bool drawFlag)
	{
		Vector2 uPos = MapCmn.GetAreaUpMapPos(areaPosX, areaPosY);
		
		for(int y=0; y<12; y++)
		{
			for(int x=0; x<12; x++)
			{
				int posX = (int)(uPos.x + x);
				int posY = (int)(uPos.y + y);
				
				int listID = layoutData[posX, posY].listID;
				if(listID != -1)
				{
					if(drawFlag == true)
						ChgPlantPriZ(listID);
					else
						ChgPlantPriZ(listID, 100f);
				}
			}
		}
	}
	
	/// <summary>
	/// Same as SetAreaPlantDrawFlagAll but leaves plant IDs 9, 10 and 36 untouched.
	/// </summary>
	public void SetAreaPlantDrawFlagAll_noStkPlant(int areaPosX, int areaPosY, bool drawFlag)
	{
		Vector2 uPos = MapCmn.GetAreaUpMapPos(areaPosX, areaPosY);
		
		for(int y=0; y<12; y++)
		{
			for(int x=0; x<12; x++)
			{
				int posX = (int)(uPos.x + x);
				int posY = (int)(uPos.y + y);
				
				int listID = layoutData[posX, posY].listID;
				if(listID != -1)
				{
					PlantData plData = (PlantData)mapPlantList.plantList[listID];
					if(plData.plantID == 9 || plData.plantID == 10
					|| plData.plantID == 36)
						continue;
					
					if(drawFlag == true)
						ChgPlantPriZ(listID);
					else
						ChgPlantPriZ(listID, 100f);
				}
			}
		}
	}

	// utility
	public Vector2 GetWorldDrawPosBase(Vector2 mapPos)
	{
		// Same projection as MapPos2globalPos, but the result is truncated to integers.
		int posRelX;
		int posRelY;
		
		posRelX = (int)(mapPos.x - 144f);
		posRelY = (int)(mapPos.y - 144f);
		
		int drawPosX = (int)(28f * (posRelX - posRelY));
		int drawPosY = (int)(14f * (-posRelX - posRelY));
		
		return new Vector2((float)drawPosX, (float)drawPosY);
	}
	
	/// <summary>
	/// Global to screen: adds the camera offset, multiplies by scale and truncates to integer
	/// pixels.
	/// </summary>
	public Vector2 GetWorldDrawPos(Vector2 baseDrawPos)
	{
		Vector2	rangeFromBase = mapCameraCtrl.GetRangeFromBasePos();
		float	scale = mapCameraCtrl.GetScale();

		int DrawPosX = (int)(( baseDrawPos.x + rangeFromBase.x ) * scale);
		int DrawPosY = (int)(( baseDrawPos.y + rangeFromBase.y ) * scale);
		
		return new Vector2((float)DrawPosX, (float)DrawPosY);
	}
	
	/// <summary>
	/// Adds a global-space offset before scaling.
	/// </summary>
	public Vector2 GetWorldDrawPos(Vector2 baseDrawPos, Vector2 ofsPos)
	{
		Vector2	rangeFromBase = mapCameraCtrl.GetRangeFromBasePos();
		float	scale = mapCameraCtrl.GetScale();

		int DrawPosX = (int)(( baseDrawPos.x + rangeFromBase.x + ofsPos.x) * scale);
		int DrawPosY = (int)(( baseDrawPos.y + rangeFromBase.y + ofsPos.y) * scale);
		
		return new Vector2((float)DrawPosX, (float)DrawPosY);
	}

	/// <summary>
	/// Subtracts the camera offset here, where GetWorldDrawPos adds it.
	/// </summary>
	public Vector2 GetWorldDrawPos2(Vector2 baseDrawPos, Vector2 ofsPos)
	{
		Vector2	rangeFromBase = mapCameraCtrl.GetRangeFromBasePos();
		float	scale = mapCameraCtrl.GetScale();

		int DrawPosX = (int)(( baseDrawPos.x - rangeFromBase.x + ofsPos.x ) * scale);
		int DrawPosY = (int)(( baseDrawPos.y - rangeFromBase.y + ofsPos.y ) * scale);
		
		return new Vector2((float)DrawPosX, (float)DrawPosY);
	}
	
	public float GetScale()
	{
		return mapCameraCtrl.GetScale();
	}

	/// <summary>
	/// After a new building is accepted: plant type 3, created at cnd 3, counts for missions and
	/// starts animating; other types start a construction timer and show a balloon.
	/// </summary>
	public void DecideNewPlant_SetTimer()
	{
		int plantType = MapCmn.GetPlantType(selObjPlantID);
		if(plantType == 3)
		{
			if(missionCC != null)
			{
				missionCC.ClearCheck_AssetBuild(selObjPlantID);
			}
			mapPlantList.StartAnim(MapDef.selPlantListID);
		}
		else
		{
			mapPlantList.SetTimer(MapDef.selPlantListID);
			mapPlantList.SetBalloon(MapDef.selPlantListID);
		}
	}
	
	/// <summary>
	/// Charges the level-1 costs of the building's road ID and adds its population; the four costs
	/// are subtracted as negative additions. Billing items are deducted by MapDef.needWineNum when
	/// it is positive.
	/// </summary>
	public void PurchasePlant()
	{
		int buildingType;
		int besideRoadID;
		
		Debug.Log("PurchasePlant : selObjPlantID = " + selObjPlantID);
		
		besideRoadID = MapCmn.GetPlantRoadID(selObjPlantID);
		
		int coin_num = DB_AssetData.GetUpgradeData_BuyingCosts1(besideRoadID, 1);
		int gld_num = DB_AssetData.GetUpgradeData_BuyingCosts2(besideRoadID, 1);
		int oil_num = DB_AssetData.GetUpgradeData_BuyingCosts3(besideRoadID, 1);
		int dml_num = DB_AssetData.GetUpgradeData_BuyingCosts4(besideRoadID, 1);
		
		GameResData.AddCoin(-coin_num);
		GameResData.AddResTG(-gld_num);
		GameResData.AddResSW(-oil_num);
		GameResData.AddResPS(-dml_num);
		
		int billing = MapDef.needWineNum;
		if(billing > 0)
		{
			GameResData.AddBillingItem(-billing);
		}
		
		Debug.Log("#### coin_num = " + coin_num + " GameResData.coin = " + GameResData.coin);
		
		// Population is added only when the road ID's plant type is 0.
		buildingType = MapCmn.GetPlantType(besideRoadID);
		if(buildingType == 0)
		{
			int p_num = DB_AssetData.tbl[besideRoadID].population;
			GameResData.AddPopulation(p_num);
		}
	}

	/// <summary>
	/// Ends a purchase: leaves move mode, closes the confirm menu, opens the HUD, clears tutorial
	/// check 14 and sets an asset touch timer of 5.
	/// </summary>
	public void SetPurchasePlantNext()
	{
		EndMoveMode();
		MapDef.buildOKMenuFlag = false;
		MenuCommon.OpenHUDMenu();
		if(tutorial != null)
		{
			tutorial.ClearCheck(14);
		}
		MapDef.menuWindowFlag = false;
		MapDef.assetTouchTimer = 5;
	}
	
	/// <summary>
	/// After a road purchase, if resources still cover another piece (27 for road type 0, 60 for
	/// type 1), it starts placing the next one right away; otherwise it leaves to game mode 1.
	/// </summary>
	public void SetPurchasePlantNext_Road()
	{
		if(MapDef.selectRoadType == 0)
		{
			MapDef.needWineNum = GetNeedBillingItemNum(27);
			
			if(MapDef.needWineNum == 0)
			{
				BuildNewPlant(27);
			}
			else
			{
				EndMoveMode();
				MapDef.buildOKMenuFlag = false;
				MapDef.gameMode = 1;
				MenuCommon.OpenHUDMenu();
			}
		}
		else if(MapDef.selectRoadType == 1)
		{
			MapDef.needWineNum = GetNeedBillingItemNum(60);
			
			if(MapDef.needWineNum == 0)
			{
				BuildNewPlant(60);
			}
			else
			{
				EndMoveMode();
				MapDef.buildOKMenuFlag = false;
				MapDef.gameMode = 1;
				MenuCommon.OpenHUDMenu();
			}
		}
		
		if(tutorial != null)
		{
			tutorial.ClearCheck(14);
		}
		MapDef.menuWindowFlag = false;
		MapDef.assetTouchTimer = 5;
	}
	
	/// <summary>
	/// Passes each resource's shortfall to DB_UniversalData as cost minus amount held; a value is
	/// negative when the player has more than enough.
	/// </summary>
	public int GetNeedBillingItemNum(int plantID)
	{
		int coin_num = DB_AssetData.GetUpgradeData_BuyingCosts1(plantID, 1) - GameResData.coin;
		int gld_num = DB_AssetData.GetUpgradeData_BuyingCosts2(plantID, 1) - GameResData.resTG;
		int oil_num = DB_AssetData.GetUpgradeData_BuyingCosts3(plantID, 1) - GameResData.resSW;
		int dml_num = DB_AssetData.GetUpgradeData_BuyingCosts4(plantID, 1) - GameResData.resPS;
		int ret = DB_UniversalData.GetNeedBillingItemNum(coin_num, gld_num, oil_num, dml_num);
		return ret;
	}
	
	/// <summary>
	/// Ends a move: turns camera scrolling back on, records the move mission, restores the HUD, and
	/// calls SetClipping so hidden balloons come back.
	/// </summary>
	public void SetMovePlantNext()
	{
		SetGridCameraScroll(true);
		MissionCheck_AssetMove();
		MapDef.buildOKMenuFlag = false;
		MenuCommon.OpenHUDMenu();
		if(tutorial != null)
		{
			tutorial.ClearCheck(14);
		}
		
		SetClipping();
		MapDef.menuWindowFlag = false;
		MapDef.assetTouchTimer = 5;
	}
	
	/// <summary>
	/// Picks a random owned building, excluding plant ID 48, whose anchor has no attack balloon
	/// yet. Any candidate that already has one is dropped and another is drawn, so the loop always
	/// ends.
	/// </summary>
	public Vector2 GetMyPlantPosRandom()
	{
		int randN = 0;
		Vector2 retPos = new Vector2(0f, 0f);
		
		// --------- Add MyPlant List
		ArrayList	myPlantList = new ArrayList();
		foreach(PlantData plData in mapPlantList.plantList)
		{
			if(plData.isMine == true && plData.plantID != 48)
			{
				myPlantList.Add(plData);
			}
		}
		
		while(myPlantList.Count > 0)
		{
			randN = UnityEngine.Random.Range(0, myPlantList.Count);
			PlantData plData;
			plData = (PlantData)myPlantList[randN];
			int listID = GameResData.GetAttackBalloonDataListID((int)plData.mapPos.x, (int)plData.mapPos.y);
			if(listID == -1)
			{
				retPos = plData.mapPos;
				break;
			}
			Debug.Log("jogai randN = " + randN);
			myPlantList.RemoveAt(randN);
		}
		
		// A result of (0,0) means no candidate, so it falls back to cells x 144..148 and y
		// 144..149 (i/6 and i%6 for i under 30). (0,0) is returned if those are all taken too.
		if(retPos.x == 0 && retPos.y == 0)
		{
			for(int i=0; i<6 * 5; i++)
			{
				int mPosX = 144 + i / 6;
				int mPosY = 144 + i % 6;
				int listID = GameResData.GetAttackBalloonDataListID(mPosX, mPosY);
				if(listID == -1)
				{
					retPos = new Vector2((float)mPosX, (float)mPosY);
					break;
				}
			}
		}
		
		Debug.Log("KKKKKKKK GetMyPlantPosRandom : myPlantList.Count = " + myPlantList.Count + " randN = " + randN + " mapPos = " + retPos);
		return retPos;
	}

	/// <summary>
	/// Requests a battle type 4 attack balloon at a random owned building; if one cannot be set,
	/// the free battle enemy ID resets to -1.
	/// </summary>
	public void AddAttackBalloonRandom(int enemyID)
	{
		int btlType = 4;
		Debug.Log("AddAttackBalloonRandom : btlType = " + btlType + " enemyID = " + enemyID);
		if(GameResData.IsSetAttackBalloonData(btlType, enemyID) == true)
		{
			Vector2		mapPos;
			mapPos = GetMyPlantPosRandom();
			mapAccessDB.EntryAttackBalloon(btlType, (int)mapPos.x, (int)mapPos.y, enemyID, 0);
		}
		else
		{
			MapDef.freeBtlEnemyID = -1;
		}
	}
	
	/// <summary>
	/// Returns the anchor of the first stock building of the given type with cnd 4 whose area is
	/// valid and has area data 5; (0,0) means none was found.
	/// </summary>
	public Vector2 GetMyPlantPosStockPlant(int buildingType)
	{
		// --- search stockPlantPos in myplant / select
		Vector2 stockPlantPos = new Vector2(0f, 0f);
		
		foreach(PlantData plData in mapPlantList.plantList)
		{
			int stockType = MapCmn.GetStockPlantType(plData.plantID);
			if(stockType == buildingType)
			{
				if(plData.cnd == 4)
				{
					int		areaPosX = MapCmn.GetAreaNumX((int)plData.mapPos.x);
					int		areaPosY = MapCmn.GetAreaNumY((int)plData.mapPos.y);
					if(areaPosX != -1 && areaPosY != -1)
					{
						if(GameResData.areaData[areaPosX, areaPosY] == 5)
						{
							stockPlantPos = plData.mapPos;
							break;
						}
					}
				}
			}
		}
		
		Debug.Log(" GetMyPlantPosStockPlant : stockPlantPos = " + stockPlantPos + " buildingType = " + buildingType);
		return stockPlantPos;
	}
	
	/// <summary>
	/// Requests a battle type 1 balloon at a matching stock building, and skips it when that search
	/// returns (0,0).
	/// </summary>
	public void AddAttackBalloonStockPlant(int enemyID, int buildingType)
	{
		int btlType = 1;
		Debug.Log("AddAttackBalloonStockPlant : btlType = " + btlType + " enemyID = " + enemyID);
		if(GameResData.IsSetAttackBalloonData(btlType, enemyID) == true)
		{
			Vector2	stkPlantPos = GetMyPlantPosStockPlant(buildingType);
			if(stkPlantPos != Vector2.zero)
			{
				mapAccessDB.EntryAttackBalloon(btlType, (int)stkPlantPos.x, (int)stkPlantPos.y, enemyID, 0);
			}
		}
	}
	
	
	
	// ------------------------- debug
	public void DebugDraw_LayoutData(int posX, int posY, int number)
	{
		// Logs one grid cell's plant ID and list index; number only tags the log line.
		Debug.Log("<<<< DebugDraw_LayoutData " + number + " >>>> posX = " + posX + " posY = " + posY + " plantID = " + layoutData[posX, posY].plantID
							 + " listID = " + layoutData[posX, posY].listID);
	}
	
	/// <summary>
	/// Logs every field of a list entry that the map code uses.
	/// </summary>
	public void DebugDraw_PlantList(int listID, int number)
	{
		PlantData plData = (PlantData)mapPlantList.plantList[listID];
			            
		Debug.Log("<<<< DebugDraw_PlantList " + number + " >>>> listID = " + listID + " plantID = " + plData.plantID + " fliptype = " + plData.flipType
							 	+ " mapPos = " + plData.mapPos + " timerNow = " + plData.timerNow + " timerMax = " + plData.timerMax + " cnd = " + plData.cnd
							 	+ " isDraw = " + plData.isDraw + " isMine = " + plData.isMine + " otherTimerID = " + plData.otherTimerID);
	}
	
	public void DebugDraw_PlantList(int posX, int posY, int number)
	{
		for(int i=0; i<mapPlantList.plantList.Count; i++)
		{
			PlantData plData = (PlantData)mapPlantList.plantList[i];
            if(plData.mapPos.x == posX && plData.mapPos.y == posY)
			{
				DebugDraw_PlantList(i, number);
				break;
			}
		}
		Debug.Log("<<<< DebugDraw_PlantList >>>> listID = now found");
	}
	
	public void MissionCheck_AssetMove()
	{
		if(missionCC != null)
		{
			missionCC.ClearCheck_AssetMove();
		}
	}

	/// <summary>
	/// In game mode 20 the asset ID is only stored and the mode becomes 30; otherwise placement
	/// starts at once in mode 2.
	/// </summary>
	public void BuildNewPlant(int assetID)
	{
		MapDef.buildNewAssetID = assetID;
		if(MapDef.gameMode == 20)
		{
			MapDef.gameMode = 30;
		}
		else
		{
			MapDef.gameMode = 2;
			BuildNewPlant_Main(MapDef.buildNewAssetID);
		}
	}

	/// <summary>
	/// Enters new building placement: sets the new-building and road-type flags, hides balloons and
	/// level markers, and places at flip 0.
	/// </summary>
	public void BuildNewPlant_Main(int assetID)
	{
		MapDef.gameMode = 2;
		MapDef.buildNewPlantFlag = true;
		MapDef.selectRoadType = MapCmn.GetPlantRoadType(assetID);
		
		SetBalloonHideAll();
		SetLevelHideAll();
		
		BuildSelectPlant(assetID, 0);
	}
	
	/// <summary>
	/// Leaves placement mode from any state: an active selection is undone and its menu hidden,
	/// then the UI mode resets and camera scrolling is turned back on.
	/// </summary>
	public void EndMoveMode()
	{
		Debug.Log("EndMoveMode : ");
		
		if(MapDef.selectPlantFlag == true)
		{
			UndoSelectPlant();
			gobjBuildOKMenu.SetActiveRecursively(false);
		}
		
		MapDef.gameUImode = 0;
		SetGridCameraScroll(true);
	}
	
	/// <summary>
	/// Enters area extension selection: shows the extension areas, sets game mode 3, zooms fully
	/// out and hides balloons and level markers.
	/// </summary>
	public void StartExAreaSelMode()
	{
		Debug.Log("StartExAreaSelMode");
		mapArea.ShowExtendArea();
		MapDef.gameMode = 3;
		mapCameraCtrl.SetScaleMin();
		
		SetBalloonHideAll();
		SetLevelHideAll();
	}
		
	/// <summary>
	/// Leaves area extension selection for game mode 1 and recomputes clipping to restore balloons.
	/// </summary>
	public void EndExAreaSelMode()
	{
		Debug.Log("EndExAreaSelMode");
		mapArea.HideExtendArea();
		mapArea.SetAttackBalloonDrawFlag(false);
		MapDef.gameMode = 1;
		SetClipping();
	}

	
	/// <summary>
	/// Finds this component on the scene object named "GameMain"; returns null when that object
	/// does not exist.
	/// </summary>
	public static MapPlant GetInstance()
	{
		GameObject obj = GameObject.Find("GameMain");
		if(obj != null)
		{
			return obj.GetComponent<MapPlant>();
		}
		else
		{
			return null;
		}
	}
}
