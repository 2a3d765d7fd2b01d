/*
 * Guides the player through a fixed script of tutorial steps by moving, turning and showing a
 * pointer arrow. Each row of tutScriptTbl is one step, and count is the current row, restored from
 * GameResData.tutorialID at start. Update places the arrow every frame according to the current
 * row's condition code. Other code reports player actions through ClearCheck; a matching action
 * advances count, saves it through dbTutorial and puts the tutorial into MODE_COMMU_WAIT, which
 * freezes Update until SetTutorialMode clears it. SetNextTutorial then places the arrow for the
 * new row.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	// direction
	public const int RIGHT = 0;
	public const int DOWN = 1;
	public const int LEFT = 2;
	public const int UP = 3;

	// draw flag
	public const int HIDE = 0;
	public const int SHOW = 1;
	
	// script cond
	public const int PUSH_MISSION_BTN = 0;
	public const int PUSH_MISSION_ICON = 1;
	public const int PUSH_MENU_BTN = 2;
	public const int PUSH_MENU_ICON = 3;
	public const int PUSH_BUILD = 4;
	public const int PUSH_TRAIN_BTN = 6;
	public const int PUSH_RECRUIT_BTN = 7;
	public const int PUSH_CLOSE_BTN = 8;
	public const int PUSH_PROPERTY_DEED = 10;
	public const int EVENT_END = 11;
	public const int SELECT_SHOOTING_RANGE = 12;
	public const int SELECT_CONSTRUCTION = 13;
	public const int PUSH_COMPLETE_BTN = 14;
	public const int PUSH_MILITARY_TAB = 15;
	public const int SELECT_GYM = 16;
	public const int PUSH_MENU_BUILD = 18;
	public const int PUSH_EMPLOY = 19;
	public const int SELECT_UNIT = 20;
	
	public const int PUSH_BUILD_TAB = 30;
	public const int PUSH_BUILD_CARD = 31;
	public const int PUSH_BUILD_INFO = 32;
	
	// script index
	public const int POS_X = 0;
	public const int POS_Y = 1;
	public const int POS_Z = 2;
	public const int ANGLE = 3;
	public const int COND = 4;
	public const int PARAM = 5;
	public const int FLAG = 6;
	public const int DRAW_UI = 7;
	
	/// <summary>
	/// Row indexes into tutScriptTbl where each mission's part begins; each of these rows has
	/// condition PUSH_MISSION_BTN. GetNextTutCount jumps to them.
	/// </summary>
	public const int TUTORIAL_MISSION_1_START = 1;
	public const int TUTORIAL_MISSION_2_START = 11;
	public const int TUTORIAL_MISSION_3_START = 15;
	public const int TUTORIAL_MISSION_4_START = 26;
	public const int TUTORIAL_MISSION_5_START = 30;

    //tutMode
	public const int MODE_NORMAL = 0;
	public const int MODE_COMMU_WAIT = 1;
	
	public GameObject gobjPointArrow;
	public Camera tutCamera;
    public MapPlant mapPlant;
	public DB_Tutorial dbTutorial;

	/// <summary>
	/// Step script with 32 rows of eight columns in the order given by POS_X..DRAW_UI. Rows with
	/// condition EVENT_END are passed only by an EVENT_END report, or skipped by the mission-clear
	/// jump in ClearCheck.
	/// </summary>
	public int[,] tutScriptTbl = new int[,] {

			// 00	最初の地図
			{0, 0, -100, 0, 11,0, 1, 0},	
			{-280, -210, -100, 2, 0, 0, 1, 0},	// ミッションボタン
			{-960, -960, -100, 2, 1, 0, 0, 0},	// ミッション達成アイコン

			// 03 
			{0, 0, -100, 0, 11,0, 1, 0},	
			{280, -210, -100, 0, 2, 0, 1, 0},	// メニューボタン
			{-960, -960, -100, 0, 3, 0, 1, 0},	// メニュー建設アイコン

			{-200, 240, -100, 1, 31, 67, 1, 1},	// つかう(BuildCard)
			{0, -160, -100, 1, 32, 67, 0, 1},   //*アーミーキャンプ つかう(BuildInfo) 
			{0, 0, 0, 2, 14, 0, 1, 0},	// 建設ボタン
			{-960, -960, -100, 2, 13, 67, 0, 0},	// 解説ボタン

			{0, 0, -100, 0, 11, 0, 1, 0},
			{-280, -210, -100, 2, 0, 0, 1, 0},	// ミッションボタン
			{-960, -960, -100, 2, 1, 0, 0, 0},	// ミッション達成アイコン
			
			{0, 0, -100, 0, 11, 0, 0, 0},
			{0, 0, -100, 0, 11,0, 1, 0},	
			{-280, -210, -100, 2, 0, 0, 1, 0},	// ミッションボタン
			{-960, -960, -100, 2, 1, 0, 0, 0},	// ミッション達成アイコン

			{0, 0, -100, 0, 11,0, 1, 0},	
			{280, -210, -100, 0, 2, 0, 1, 0},	// メニューボタン
			{-960, -960, -100, 0, 3, 0, 1, 0},	// メニュー建設アイコン
			
			{-200, 240, -100, 1, 30, 2, 1, 1},	// 覚える(BuildTab)
			{-200, 240, -100, 1, 31, 12, 1, 1},	// 使おう(BuildCard)
			{0, -160, -100, 1, 32, 12, 0, 1},   //*アーミーキャンプ (BuildInfo) 
			{0, 0, 0, 2, 14, 0, 1, 0},	// 建設ボタン
			{-960, -960, -100, 2, 13, 12, 0, 0},	// 解説ボタン

			{0, 0, -100, 0, 11, 0, 1, 0},	
			{-280, -210, -100, 2, 0, 0, 1, 0},	// ミッションボタン
			{-960, -960, -100, 2, 1, 0, 0, 0},	// ミッション達成アイコン
			
			{0, 0, -100, 0, 11, 0, 0, 0},	
			
			{0, 0, -100, 0, 11, 0, 1, 0},	
			{-280, -210, -100, 2, 0, 0, 1, 0},	// ミッションボタン
			{-960, -960, -100, 2, 1, 0, 0, 0},	// ミッション達成アイコン
	};

	/// <summary>
	/// Index of the current step row; when it equals the row count, the tutorial is finished and
	/// every method stops acting on the table.
	/// </summary>
	private int count;
    private Cylinder mCylinderR;
	private MissionAnno mCylinderL;
	/// <summary>
	/// Map-space base and offset of the arrow for SELECT_* steps, set by SetNextTutorial and turned
	/// into a draw position again each frame in Update.
	/// </summary>
	private Vector2 pointArrowBasePos;
	private Vector2 pointArrowOfsPos;
	/// <summary>
	/// Whether the current step allows the arrow to show; Update combines it with the UI-mode and
	/// menu checks.
	/// </summary>
	private bool pointArrowIsDraw;
	private int tutMode;
    private MissionManager missionMng; 	//クリアしたミッションのフラグのチェックに利用する
	private MenuState mMenuState;

	// Use this for initialization
	void Start ()
	{
        // UIが生成された際にアタッチされたMapPlantクラスを取得しておく
        if(mapPlant == null)
        {
			mapPlant = FindObjectOfType(typeof(MapPlant)) as MapPlant;
		}

		mCylinderL = MissionAnno.GetInstance();
		mCylinderR = Cylinder.GetInstance();
		mMenuState = FindObjectOfType(typeof(MenuState)) as MenuState;
		count = GameResData.tutorialID;
			
		SetPointArrowPos(new Vector2(0,0), 0);
		SetPointArrowDrawFlag(false);
		pointArrowBasePos = new Vector2(-960, -960);
		pointArrowOfsPos = new Vector2(0, 0);
		pointArrowIsDraw = false;

		// チュートリアル途中から再開する時は、次のスクリプトへ
		if( count > 0 && count < tutScriptTbl.GetLength(0) )
		{
			// Resuming steps back one row and replays that row's completion, so count returns to
			// the saved value and the previous row's show/hide flag is applied. Example:
			// tutorialID 4 gives row 3 (EVENT_END, param 0), which matches and sets count back to
			// 4 with the arrow allowed.
			count--;
			ClearCheck(tutScriptTbl[count, COND], tutScriptTbl[count, PARAM]);
		}

		// This runs after the replay above, so it overrides the wait mode set by ClearCheck and
		// lets a resumed tutorial start drawing at once.
		tutMode = MODE_NORMAL;

        // missionMngプロパティの取得
		missionMng = MissionManager.GetInstance(); 
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Nothing is positioned until the map timers are downloaded or while a step change is
		// waiting to finish.
		if( MapDef.isTimerDownloadEnd == false || tutMode == MODE_COMMU_WAIT )
		{
			return;
		}

		if( count < tutScriptTbl.GetLength(0) )
		{
			int cond = tutScriptTbl[count, COND];
			Vector3 pos = new Vector3(0,0,0);
			bool menuFlag = true;
			
			// Rows marked for UI mode 0 also need the menu in its REVOLVER state, unless no
			// MenuState exists.
			if( tutScriptTbl[count, DRAW_UI] == 0 )
			{
				menuFlag = (mMenuState != null) ? (mMenuState.state == MenuState.State.REVOLVER) : true;
			}
			if( (tutScriptTbl[count, DRAW_UI] == MapDef.gameUImode) && pointArrowIsDraw && menuFlag )
			{
				SetPointArrowDrawFlag(true);
			}
			else
			{
				SetPointArrowDrawFlag(false);
			}

            // The visibility just set can be overridden by the branches below, for example by the
            // mission count here or by the Build info panel.
            if (cond == PUSH_MISSION_BTN)
			{
				Vector3 pos2 = new Vector3(tutScriptTbl[count, POS_X], tutScriptTbl[count, POS_Y], tutScriptTbl[count, POS_Z]); 
				SetPointArrowPos(pos2, tutScriptTbl[count, ANGLE]);
				if( missionMng != null )
				{
					SetPointArrowDrawFlag(missionMng.GetMissionCount() > 0);
				}
			}
			else if(cond == PUSH_MISSION_ICON)
			{
				// ミッションボタンのフキダシ
				mCylinderL = MissionAnno.GetInstance();
				// The arrow sits 70 screen pixels to the right of the mission balloon, converted
				// to world space through tutCamera.
				if( mCylinderL != null )
				{
					pos = mCylinderL.GetScreenPos();
					pos += new Vector3(70, 0, 0);
					Vector3 target = tutCamera.ScreenToWorldPoint(pos);
					gobjPointArrow.transform.position = target;
				}
			}
			else if(cond == PUSH_MENU_ICON)
			{
				mCylinderR = Cylinder.GetInstance();
				if( mCylinderR != null )
				{
					// PARAM picks which menu item to point at; the arrow sits 70 pixels to its
					// left.
					pos = mCylinderR.GetPos(tutScriptTbl[count, PARAM]);
					pos += new Vector3(-70, 0, 0);
					Vector3 target = tutCamera.ScreenToWorldPoint(pos);
					gobjPointArrow.transform.position = target;
				}
			}
			else if(cond == SELECT_SHOOTING_RANGE || cond == SELECT_CONSTRUCTION || cond == SELECT_GYM)
            {
				// With PARAM 3 and the menu window open, the arrow goes to a fixed local position
				// instead of the map building.
				if( tutScriptTbl[count, PARAM] == 3 && MapDef.menuWindowFlag == true )
                {
					gobjPointArrow.transform.localPosition = new Vector3(130, -10, 0);
                }
                else
                {
				    // Recomputed every frame from the base and offset stored by SetNextTutorial.
				    Vector2 worldPos = mapPlant.GetWorldDrawPos(pointArrowBasePos, pointArrowOfsPos);
			    	gobjPointArrow.transform.localPosition = new Vector3(worldPos.x, worldPos.y, 0);
                }
			}
			else if(cond == PUSH_BUILD)
			{
				StartBuild();
			}
			else if(cond == PUSH_BUILD_TAB)
			{
				StartBuildTab();
			}
			else if(cond == PUSH_BUILD_CARD)
			{
				StartBuildCard();
			}
			else if(cond == PUSH_BUILD_INFO)
			{
				StartBuildInfo();
			}
			else if(cond == SELECT_UNIT)
			{
				// ユニット一覧ボタンのフキダシ
				int unitListPos = tutScriptTbl[count, PARAM];
				// PARAM is the slot in the unit list; the arrow sits 180 screen pixels above it.
				pos = UnitMake.GetUnitScreenPos(unitListPos);
				pos += new Vector3(0, 180, 0);
				Vector3 target = tutCamera.ScreenToWorldPoint(pos);
				gobjPointArrow.transform.position = target;
			}
		}
	}

	private void StartBuild()
	{
		// PARAM indexes DB_AssetData.tbl, and that entry's type is compared with the open build
		// category.
		int paramType = tutScriptTbl[count, PARAM];
		int houseType = DB_AssetData.tbl[paramType].type;
		if( BuildCategoryGroup.GetCategory() == houseType )
		{
			// エンブレムボタンのフキダシ
			Vector3 pos = Build.GetPosHouse(paramType, houseType);
			pos += new Vector3(-160, 180, 0);
			Vector3 target = tutCamera.ScreenToWorldPoint(pos);
			gobjPointArrow.transform.position = target;			
			SetArrowAngle(DOWN);
		}
		else
		{
			// Category not open yet, so point left at its tab: tabs are 88 units apart starting at
			// y 159, so category 2 gives y -17.
			SetPointArrowPos(new Vector3(-350.0f, 159.0f - 88.0f*houseType, 0 ), LEFT);
		}
	}

	private void StartBuildTab()
	{
		int paramType = tutScriptTbl[count, PARAM];
		// Same tab layout as StartBuild, but PARAM is the tab index itself: the row with PARAM 2
		// points at y -17.
		SetPointArrowPos(new Vector3(-350.0f, 159.0f - 88.0f*paramType, 0 ), LEFT);
	}
	
	private void StartBuildCard()
	{
		int paramType = tutScriptTbl[count, PARAM];
		int houseType = DB_AssetData.tbl[paramType].type;
		// Always points down at the card, 160 pixels left of and 180 pixels above its screen
		// position, without checking the open category.
		Vector3 pos = Build.GetPosHouse(paramType, houseType);
		pos += new Vector3(-160, 180, 0);
		Vector3 target = tutCamera.ScreenToWorldPoint(pos);
		gobjPointArrow.transform.position = target;			
		SetArrowAngle(DOWN);
	}
	
	private void StartBuildInfo()
	{
		// 使うボタンかわけるボタンのフキダシ
		Build build = MenuTools.FindObject<Build>();
		if( build != null )
		{
			// Only visibility changes: the arrow shows while the Build component's info panel is
			// open.
			SetPointArrowDrawFlag(build.openInfo);
		}
		else
		{
			SetPointArrowDrawFlag(false);
		}
	}
	
	public void SetPointArrowPos(Vector3 pos, int angle)
	{
		gobjPointArrow.transform.localPosition = pos;
		SetArrowAngle(angle);
	}
	
	private void SetArrowAngle(int angle)
	{
		// RIGHT and LEFT share zero rotation and differ only by the sign of the x scale: RIGHT is
		// negative (mirrored), the others positive. DOWN turns 90 and UP 270 degrees about Z. Any
		// other value leaves the rotation unchanged.
		Vector3 scl = gobjPointArrow.transform.localScale;

		switch(angle)
		{
		case RIGHT:
			gobjPointArrow.transform.localEulerAngles = new Vector3(0, 0, 0);
			if( scl.x > 0 )
			{
				scl.x = -scl.x;
			}
			break;
		case DOWN:
			gobjPointArrow.transform.localEulerAngles = new Vector3(0, 0, 90);
			if( scl.x < 0 )
			{
				scl.x = -scl.x;
			}
			break;
		case LEFT:
			gobjPointArrow.transform.localEulerAngles = new Vector3(0, 0, 0);
			if( scl.x < 0 )
			{
				scl.x = -scl.x;
			}
			break;
		case UP:
			gobjPointArrow.transform.localEulerAngles = new Vector3(0, 0, 270);
			if( scl.x < 0 )
			{
				scl.x = -scl.x;
			}
			break;
		}
		
		gobjPointArrow.transform.localScale = scl;
	}
	
	public void SetPointArrowDrawFlag(bool flag)
	{
		// Activates or deactivates the arrow object together with its children.
		gobjPointArrow.SetActiveRecursively(flag);
	}

	public static Tutorial GetInstance()
	{
		// Searches the scene on every call and returns null when no Tutorial exists.
		return FindObjectOfType(typeof(Tutorial)) as Tutorial;
	}

	//チュートリアルの進行状況をチェックする
	public void ClearCheck(int cond, int param)
	{
		// A finished tutorial ignores all reports.
		if( count >= tutScriptTbl.GetLength(0) )
		{
			return;
		}

		// Reports for another parameter are dropped: at row 6 (PARAM 67), a report with param 12
		// does nothing.
		if( param != tutScriptTbl[count, PARAM] )
		{
			return;
		}

		ClearCheck(cond);
	}

	// condパラメータのみでチェックできるClearCheck
	public void ClearCheck(int cond)
	{
		if( count >= tutScriptTbl.GetLength(0) )
		{
			return;
		}

		// A matching report applies the row's flag, waits, advances one row and saves the new
		// index.
		if(tutScriptTbl[count, COND] == cond)
        {
			if( tutScriptTbl[count, FLAG] == SHOW )
			{
				pointArrowIsDraw = true;
			}
			else if( tutScriptTbl[count, FLAG] == HIDE )
			{
				pointArrowIsDraw = false;
				SetPointArrowDrawFlag(false);
			}
			
			Debug.Log("!!! Count = " + count);
			// Update stays frozen until outside code calls SetTutorialMode.
			tutMode = MODE_COMMU_WAIT;
			count++;
			dbTutorial.SetTutorialID(count);
        }
		else if( cond == EVENT_END ) // イベント終了後に進むチュートリアル内容
		{
			// An EVENT_END report that does not match the current row may jump ahead to the next
			// mission's first row if that mission is already cleared.
			int nextCount = GetNextTutCount(count);
			if( nextCount != -1 )
			{
				count = nextCount;
				Vector3 pos = new Vector3(tutScriptTbl[count, POS_X], tutScriptTbl[count, POS_Y], tutScriptTbl[count, POS_Z]); 
				SetPointArrowPos(pos, tutScriptTbl[count, ANGLE]);
				tutMode = MODE_COMMU_WAIT;
				dbTutorial.SetTutorialID(count);
			}
		}
	}

	public void SetNextTutorial(int tutorialID)
	{
		// Sets count directly with no matching check; an index past the end hides the arrow and
		// ends the tutorial.
		count = tutorialID;

		if( count >= tutScriptTbl.GetLength(0) )
		{
			SetPointArrowDrawFlag(false);
			pointArrowIsDraw = false;
			Debug.Log("!!! SetPointArrowDrawFlag = false count = " + count + " tutScriptTbl.GetLength(0) = " + tutScriptTbl.GetLength(0));
			return;
		}
		
		// Map-building steps locate the plant named by PARAM and store a base position with a (50,
		// 50) offset, which Update reuses every frame.
		if( tutScriptTbl[count, COND] == SELECT_SHOOTING_RANGE || tutScriptTbl[count, COND] == SELECT_GYM )
		{
			int listID = tutScriptTbl[count, PARAM];
		    Vector2 idx = mapPlant.SearchPlant(listID); // スクリプトに載っているplantIDで検索をかける
		    pointArrowBasePos = mapPlant.GetWorldDrawPosBase(idx);
			pointArrowOfsPos = new Vector2(50, 50);
			Vector2 worldDrawPos = mapPlant.GetWorldDrawPos(pointArrowBasePos, pointArrowOfsPos);
			SetPointArrowPos(worldDrawPos, tutScriptTbl[count, ANGLE]);
			SetPointArrowDrawFlag(true);
		}
        else if (tutScriptTbl[count, COND] == SELECT_CONSTRUCTION)
        {
			int listID = tutScriptTbl[count, PARAM];
            Vector2 idx = mapPlant.SearchPlant_cnstruction(listID); // スクリプトに載っているplantIDで検索をかける
            pointArrowBasePos = mapPlant.GetWorldDrawPosBase(idx);
            pointArrowOfsPos = new Vector2(50, 50);
            Vector2 worldDrawPos = mapPlant.GetWorldDrawPos(pointArrowBasePos, pointArrowOfsPos);
            SetPointArrowPos(worldDrawPos, tutScriptTbl[count, ANGLE]);
            SetPointArrowDrawFlag(true);
        }
		else
		{
			// Other steps take the fixed position and direction from the row.
			Vector3 pos = new Vector3(tutScriptTbl[count, POS_X], tutScriptTbl[count, POS_Y], tutScriptTbl[count, POS_Z]); 
			SetPointArrowPos(pos, tutScriptTbl[count, ANGLE]);
		}
		
	}

	public int GetNextTutCount(int cnt)
	{
		// Returns -1 when no MissionManager was found or when no jump applies.
		if( missionMng == null )
		{
			return -1;
		}
		// The current row's range picks the mission flag to test: for example, count 13 lies in
		// 11..14, so if mission 3 is cleared the result is 15. At 30 or beyond, no jump applies.
		if( cnt < TUTORIAL_MISSION_2_START )
		{
			if( missionMng.saveData.GetClearFlag(2) == true )
			{
				return TUTORIAL_MISSION_2_START;
			}
		}
		else if( cnt < TUTORIAL_MISSION_3_START )
		{
			if( missionMng.saveData.GetClearFlag(3) == true )
			{
				return TUTORIAL_MISSION_3_START;
			}
		}
		else if( cnt < TUTORIAL_MISSION_4_START )
		{
			if( missionMng.saveData.GetClearFlag(4) == true )
			{
				return TUTORIAL_MISSION_4_START;
			}
		}
		else if( cnt < TUTORIAL_MISSION_5_START )
		{
			if( missionMng.saveData.GetClearFlag(5) == true )
			{
				return TUTORIAL_MISSION_5_START;
			}
		}
		return -1;
	}
    
	public void SetTutorialMode(int mode)
	{
		// Callers pass MODE_NORMAL here to end the wait that ClearCheck sets.
		tutMode = mode;
	}
}
