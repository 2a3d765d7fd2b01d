/*
 * Runs the occupation map view through a step state machine. Init resets the view and sets step
 * 10, which downloads all area info and recolors the pieces. Steps 20–21 wait for a tap on the
 * small map to choose an area, then open that area's enlarged view and the info dialog. Step 31
 * handles piece taps: it highlights the piece, fetches the owning organization only when it
 * differs from the last one fetched, and shows the info window. A tap on empty space closes the
 * area and returns to step 20. Sections are indexed as area*10+piece.
 */
using UnityEngine;

public class MafiaLeagueOccMap : MonoBehaviour {
	public MafiaLeagueMapSelect							mapselSmall;
	public MafiaLeagueMapSelect							mapselBig;
	public GameObject[]									gobjArea;
	
	public GameObject									gobjSelectObj;
	public AnimationClip								animSelectPiece;
	
	public AudioClip									WindowMovSE;
	
	public DialogInOut									dioInfoVoid;
	public GameObject									gobjInfoWindow;
	
	public GameObject									gobjWhite;
	public GameObject									gobjBlue;
	public GameObject									gobjRed;
	
	public 	DB_MafiaState 								dbMafiaState = null;
	public 	DB_MafiaLeague								dbMafiaLeague = null;
	
	
	public UILabel										labelData0;
	public UILabel										labelData1;
	
	/// <summary>
	/// This is the ID of the organization whose details were fetched last. Tapping another piece
	/// with the same owner skips the request, and Init resets it to -1.
	/// </summary>
	int													lastGetInfoMafia = -1;
	/// <summary>
	/// This countdown, in seconds, delays the label update until the info window animation has
	/// started. It is only decremented during step 31.
	/// </summary>
	float												counterInfoChg = 0;
	int													aaa = 0;

	int													selectArea = -1;
	int													selectPiece = -1;
	int													selectPieceOld = -1;
	private int											step = 0;
	
	
	void Start() {
		selectArea = -1;
		selectPiece = -1;
		selectPieceOld = -1;
		
		dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
		dbMafiaLeague = GameObject.Find("MafiaState").GetComponent<DB_MafiaLeague>();
		counterInfoChg = 0;
		step = 0;
	}
	
	void Update() {
		switch (step) {
        default:
        case  0:
			break;
			
		case 10:
			// DB
			dbMafiaLeague.AllAreaInfo();
			++step;
			break;
		case 11:
			if (dbMafiaLeague.IsDownloadFinish()) {
				if(mapselSmall) {
					mapselSmall.Init2();
				}
				if(mapselBig) {
					mapselBig.Init2();
				}
				step = 20;
			}
			break;		
		case 20:
			mapselSmall.ActiveateCollider(true);
			++step;
			break;
		case 21:
			if (TouchEX.IsUpBegan(0)) {
				GameObject selectGo = mapselSmall.GetHitPiece();
				if(selectGo) {
					Vector2 vec = mapselSmall.GetPieceNo(selectGo);
					selectArea = (int)vec.x;
				} else {
					selectArea = -1;
				}
				// The area number from the sprite name indexes gobjArea directly.
				if (selectArea >= 0) {
					gobjArea[selectArea].SetActiveRecursively(true);
					if (WindowMovSE != null) {
						NGUITools.PlaySound(WindowMovSE);
					}
					mapselSmall.ActiveateCollider(false);
					++step;
				}
			}
			break;
		case 22:
			gobjArea[selectArea].animation.Play("ML_MapSelect_IN");
			dioInfoVoid.InStart();
			step = 30;
			break;
		case 30:
			if (dioInfoVoid.IsOn()) {
				++step;
				mapselBig.ActiveateCollider(true);
				selectPiece = -1;
			}
			break;
		case 31:
			if (TouchEX.IsUpBegan(0)) {
				GameObject selectGo = mapselBig.GetHitPiece();
				selectPieceOld = selectPiece;
				if(selectGo!=null) {
					Vector2 vec = mapselBig.GetPieceNo(selectGo);
					// A frame sprite (y 100) is ignored, and the machine stays in step 31.
					if ((int)vec.y == 100) {
						break;
					}
					
					if (null != gobjSelectObj) {
						if (gobjSelectObj.GetComponent<Animation>() != null) {
							gobjSelectObj.animation.Stop();
						}
						// The previously selected piece stops animating and gets its ownership
						// color back.
						gobjSelectObj.GetComponent<UIWidget>().color = OccupyTypeColor(gobjSelectObj);
					}
					
					selectPiece = (int)vec.y;
					int secNo = AreaPieceToSection(selectArea, selectPiece);
					
					// Unowned sections (-1) and sections with the same owner go straight to step
					// 35. Other owners are fetched first in step 33.
					if (lastGetInfoMafia == dbMafiaLeague.m_sectionMafia[secNo] || dbMafiaLeague.m_sectionMafia[secNo] == -1) {
						step = 35;
					} else {
						dbMafiaState.OneMafia(dbMafiaLeague.m_sectionMafia[secNo]);
						step = 33;
					}
					
					gobjSelectObj = selectGo;
					// The Animation component and its clip are added once per sprite, on its first
					// selection.
					if (selectGo.GetComponent<Animation>() == null) {
						selectGo.AddComponent<Animation>();
						selectGo.AddComponent<AnimationUpdater>();
						selectGo.animation.AddClip(animSelectPiece, "ML_MapPiece_Select");
					}
					selectGo.animation.Play("ML_MapPiece_Select");
				} else {
					if (null != gobjSelectObj) {
						if (gobjSelectObj.GetComponent<Animation>() != null) {
							gobjSelectObj.animation.Stop();
						}
						gobjSelectObj.GetComponent<UIWidget>().color = OccupyTypeColor(gobjSelectObj);
					}
					
					if (selectArea < 0) {
						Debug.Log("???");
					}
					gobjArea[selectArea].animation.Play("ML_MapSelect_OUT");
					if (selectPiece != -1) {
						// The info window slides out only if a piece had been selected in this
						// area.
						gobjInfoWindow.animation.Play("ML_MapDataWindow_OUT");
					}
					selectArea = -1;
					dioInfoVoid.OutStart();
					mapselBig.ActiveateCollider(false);
					++step;
				}
			}
			if (0 < counterInfoChg) {
				counterInfoChg -= Time.deltaTime;
				// The labels are written once, when the countdown crosses below zero. A value of
				// 0.06 fires about 0.06 seconds later.
				if (counterInfoChg < 0) {
					int secNo = AreaPieceToSection(selectArea, selectPiece);
					
					if (dbMafiaLeague.m_sectionMafia[secNo] == -1) {
						// 未占領
						labelData0.text = dbMafiaLeague.m_sectionName[secNo];
						labelData1.text = Localize.GetString("Ml_Unclaomed");
					} else {
						// 占領中
						labelData0.text = dbMafiaLeague.m_sectionName[secNo];
						labelData1.text = dbMafiaState.oneMafia.m_Name + "\n" + dbMafiaState.oneMafia.m_BossName;
					}
				}
			}
			break;
		case 32:
			if (dioInfoVoid.IsOff()) {
				step = 20;
			}
			break;
			
		case 33:
			if (dbMafiaState.IsDownloadFinish()) {
				int secNo = AreaPieceToSection(selectArea, selectPiece);
				lastGetInfoMafia = dbMafiaLeague.m_sectionMafia[secNo];
				step = 35;
			}
			break;
		
		case 35:
			gobjInfoWindow.SetActiveRecursively(true);
			// selectPieceOld is -1 for the first piece since the area opened, because step 30
			// resets selectPiece. That case plays the IN animation with a shorter delay, and later
			// picks play the Change animation.
			if (selectPieceOld == -1) {
				gobjInfoWindow.animation.Play("ML_MapDataWindow_IN");
				counterInfoChg = 0.01f;
			} else {
				gobjInfoWindow.animation.Play("ML_MapDataWindow_Change");
				counterInfoChg = 0.06f;
			}
			step = 31;
			break;
		}
	}
	
	public void Init(){
		if(mapselSmall) {
			mapselSmall.Init();
		}
		if(mapselBig) {
			mapselBig.Init();
		}
		
		mapselSmall.ActiveateCollider(false);
		mapselBig.ActiveateCollider(false);
		gobjInfoWindow.SetActiveRecursively(false);
		for (int i = 0; i < gobjArea.Length; ++i) {
			gobjArea[i].SetActiveRecursively(false);
		}
		lastGetInfoMafia = -1;
		step = 10;
		
		if (WindowMovSE != null) {
			NGUITools.PlaySound(WindowMovSE);
		}
	}
	
	public void Exit(){
		step = 0;
	}
	
	public Color OccupyTypeColor(GameObject go){
		Vector2	vec = mapselBig.GetPieceNo(go);
		int areaNo = (int)vec.x;
		int pieceNo = (int)vec.y;
		
		// Area 3, piece 7 gives section 37. This is the same formula as AreaPieceToSection.
		int secNo = areaNo * 10 + pieceNo;
		// A missing or out-of-range entry is white, the player's own organization is blue, an
		// unowned section is white and any other owner is red.
		if (dbMafiaLeague.m_sectionMafia == null) {
			return gobjWhite.GetComponent<UIWidget>().color;
		}
		
		if (dbMafiaLeague.m_sectionMafia.Length <= secNo) {
			return gobjWhite.GetComponent<UIWidget>().color;
		}
		
		if (dbMafiaLeague.m_sectionMafia[secNo] == dbMafiaState.myMafia.m_MafiaID) {
			return gobjBlue.GetComponent<UIWidget>().color;
		}
		if (dbMafiaLeague.m_sectionMafia[secNo] == -1) {
			return gobjWhite.GetComponent<UIWidget>().color;
		}
		
		return gobjRed.GetComponent<UIWidget>().color;
	}
	
	public int AreaPieceToSection(int area, int piece){
		return area * 10 + piece;
	}
}
