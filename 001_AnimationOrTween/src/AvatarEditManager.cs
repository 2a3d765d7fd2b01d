/*
 * Drives the avatar screen: it shows a tab panel by moving it to local x = 0 and hides the rest by
 * moving them far along x, passes selector choices to the avatar model, and runs two frame-driven
 * step machines in Update. dialogStep runs the save after the confirm dialog's OK: it copies
 * selector IDs into GameResData.avaterData, uploads them, waits for the upload and pauses 0.5 s,
 * then either leaves the screen (registration) or returns to the info panel. iopstep holds a panel
 * swap for a short timer so the InStart/OutStart slides run before the next tab is set up.
 * SetEditMode must run before the dialog or the info panel are used, because it creates the dialog
 * and fetches dbMafiaState.
 */
using System;   //デリゲート使用のため

using UnityEngine;

public class AvatarEditManager : MonoBehaviour
{
	/// <summary>
	/// 0 registers a new avatar, 1 is the info/customize flow and 2 is the shop; SetEditMode sets
	/// it, and iopstep steps 21 and 31 switch it to 1 and 2.
	/// </summary>
	private int EditMode = 0;

	/// <summary>
	/// 0 for tab 1, 1 for tab 2 and 2 for every other panel; Update only acts on 1, where it moves
	/// the camera to the face.
	/// </summary>
	public int state = 0;
	public GameObject tab1;
	public GameObject tab2;
	public GameObject tab3;
	public GameObject tabInfo;
	public GameObject tabEquip;
	public GameObject tabShop;
	public GameObject tab1Btn;
	public GameObject tab2Btn;
	public GameObject tab3Btn;
	
	public GameObject SelectGender;
	public GameObject SelectSkinColor;
	public GameObject SelectEyeColor;
	public GameObject SelectFace;
	public GameObject SelectHair;
	public GameObject SelectCloth;
	
	public Camera modelCamera;
	/// <summary>
	/// Offsets added to the Neck object's world position, and a pitch added to the original x
	/// angle, when the camera frames the face on tab 2.
	/// </summary>
	private float FaceCameraPos_y = 0.16f;
	private float FaceCameraPos_z = -1.8f;
	private float FaceCameraRot_x = -5f;
	private float FaceCameraPos_x = 0;

	
	/// <summary>
	/// Local pose captured in Awake; every tab setter except SetTab2 restores it, and so does
	/// AvatarEditGoOut.
	/// </summary>
	private Vector3 CameraPosOrg;
	private Vector3 CameralocalEuerAngleOrg;
	public GameObject ModelFootPos;
	
	public GameObject[] prefabs;
	
	public InOutPanelUnion	iop_Customize = null;
	public InOutPanelUnion	iop_Info	  = null;
	public InOutPanelUnion	iop_ShopBtn	  = null;
	public InOutPanelUnion	iop_CommonParam = null;

	public UILabel inputName;
	public AvaterModel	avatarModel;

	public GameObject		info_Icon;
	public Transform		info_ExpGauge;
	public UILabel			infoLabel_Name;
	public UILabel			infoLabel_Level;
	public UILabel			infoLabel_Exp;
	public UILabel			infoLabel_MafiaName;
	public UILabel			infoLabel_Class;
	public UILabel			infoLabel_MP;
	public UILabel			infoLabel_Win;
	public UILabel			infoLabel_Lose;
	public UILabel			infoLabel_GangNum;
	public UILabel			infoLabel_GangNumMax;

	/// <summary>
	/// Save sequence run by Update; 0 is idle and OnDialogClickL starts it at 1.
	/// </summary>
	private int				dialogStep = 0;
	/// <summary>
	/// Countdown shared by the iopstep timers; case 51 also sets it before starting iopstep 10.
	/// </summary>
	private float			timecounter = -1;
	/// <summary>
	/// Stays -1 until the dialog's OK callback sets it to 0; registration only leaves the screen
	/// when it is 0.
	/// </summary>
	private int				dialogResult = -1;
	private DBAccess_Avatar	dbAccessAvatar = null;

	/// <summary>
	/// Delayed panel swap run by Update: callers set 10, 20, 30 or 40, and Update counts down and
	/// then applies the matching tab.
	/// </summary>
	private int				iopstep = 0;
	
	private string			messAvatarRegisterDialog = "このアバターを登録しますか？";
	
	/// <summary>
	/// Countdown for the 0.5 s pause after saving, kept apart from timecounter.
	/// </summary>
	private float			timecounterB;
	public	GameObject	DialogPrefab;
	public	Dialog	dialogOne;
	
	public static string strOK		= "OK";
	public static string strCancel	= "キャンセル";
	
	public GameObject  goResourcePrefab;
	/// <summary>
	/// Created on the first OnOffResourceBar call and reused after that.
	/// </summary>
	public GameObject  goResourceBar	= null;

	public GameObject  gobjBG_Edit = null;
	public GameObject  gobjBG_Shop = null;
	
	public DB_MafiaState 	dbMafiaState;
	
	public ThumbnailTexture 	thumbnail = null;
	
	public UICamera		uiCamera = null;
	
	public	GameObject	gobjBackBtn	= null;

	void Awake()
	{
		// Recorded in Awake so the original pose is known before Start's OnTab1 or any tab switch
		// moves the camera.
		CameraPosOrg = modelCamera.transform.localPosition;
		CameralocalEuerAngleOrg = modelCamera.transform.localEulerAngles;
	}

	// Use this for initialization
	void Start ()
	{
		// Shows tab 1 with the back button hidden and clears both step machines;
		// isThumbnailLoading reports the thumbnail's isLoading flag while this load runs.
		OnTab1();
		enableBackButton(false);
		
		
		dialogStep = 0;
		iopstep = 0;
		
		thumbnail.ThumbnailLoad(GangJalsato.GetUserID());
	}
	
	public bool isThumbnailLoading()
	{
		return	thumbnail.isLoading;
	}

	// Update is called once per frame
	void Update ()
	{
		switch(dialogStep)
		{
			case 0:
				break;
			case 1:
				// Save Data
				GameResData.avaterData.genderId = (GameResData.AvaterData.eGender) SelectGender.GetComponent<SelectorRoot>().GetSelectedId();
				GameResData.avaterData.hairId = SelectHair.GetComponent<SelectorRoot>().GetSelectedId();
				GameResData.avaterData.faceId = SelectFace.GetComponent<SelectorRoot>().GetSelectedId();
				GameResData.avaterData.eyeId = SelectEyeColor.GetComponent<SelectorRoot>().GetSelectedId();
				GameResData.avaterData.clothId = SelectCloth.GetComponent<SelectorRoot>().GetSelectedId();
				GameResData.avaterData.skinId = SelectSkinColor.GetComponent<SelectorRoot>().GetSelectedId();

				// If no DBAccess_Avatar instance exists, the upload is skipped and step 4 passes
				// straight through with a log message.
				dbAccessAvatar = DBAccess_Avatar.GetInstance();
				if( dbAccessAvatar != null )
				{
					dbAccessAvatar.Upload();
				}
				
				// Returning here skips the iopstep and camera logic for this frame.
				dialogStep = 4;
				return;

			case 2:
				dialogStep = 5;
				break;

			// 保存完了待ち
			case 4:
				// Stays in step 4 one frame at a time until Upload_IsFinish reports true.
				if( dbAccessAvatar != null )
				{
					if( dbAccessAvatar.Upload_IsFinish() == false )
					{
						return;
					}
				}
				else
				{
					Debug.Log("dbAccessAvatar==null");
				}
				
				dialogStep = 5;
				return;

			case 5:
				// Pause of 0.5 s; at 60 fps, case 51 runs about 30 frames before it continues.
				timecounterB = 0.5f;
				dialogStep = 51;
				break;
			case 51:
				timecounterB -= Time.deltaTime;
				if( timecounterB < 0.0f )
				{
					dialogStep = 6;
					// Registration exits only after the OK path. In mode 1 the customize panel
					// slides out if it is shown, the info panel slides in, and iopstep 10 sets up
					// the info tab after its own 0.5 s.
					if (EditMode == 0 && dialogResult == 0) {
						AvatarEditGoOut();
					}
					if( EditMode == 1 )
					{
						timecounter = 0.5f;
						if( iop_Customize.IsOn() )
						{
							iop_Customize.OutStart( true );
						}
						tabInfo.transform.localPosition = new Vector3(0, 0, 0);
						iop_Info.SetOff( true );
						iop_Info.InStart();
						iopstep = 10;
					}
				}
				return;
				
			case 6:
				// Turns back on the turntable dragging that OnOk turned off while the dialog was
				// open.
				AvatarTurnTable attt = GetComponentInChildren<AvatarTurnTable>();
				if(attt) {
					attt.isDragable = true;
				}
				dialogStep = 0;
				break;
				
			default:
				break;
		}

// ステップアップとか

		switch( iopstep )
		{
		case 0:
			break;
		// Each even step arms the timer, and the odd step after it counts down by Time.deltaTime
		// and applies the panel once the timer reaches zero, so 10 to 11 takes 0.5 s.
		case 10:
			timecounter = 0.5f;
			iopstep = 11;
			break;
		case 11:
			timecounter -= Time.deltaTime;
			if( timecounter <= 0.0f )
			{
				SetTitleBar( 1 );
				SetTabInfo();
				enableBackButton(false);
				iopstep = 0;
			}
			break;
		case 20:
			timecounter = 0.5f;
			iopstep = 21;
			break;
		case 21:
			timecounter -= Time.deltaTime;
			if( timecounter <= 0.0f )
			{
				EditMode = 1;
				SetTitleBar( 3 );
				SetTabEquip();
				OnOffResourceBar(false);
				iopstep = 0;
			}
			break;
		case 30:
			timecounter = 0.5f;
			iopstep = 31;
			break;
		case 31:
			timecounter -= Time.deltaTime;
			if( timecounter <= 0.0f )
			{
				EditMode = 2;
				SetTitleBar( 4 );
				SetTabShop();
				iopstep = 0;
				
				OnOffResourceBar(true);
			}
			break;
		case 40:
			// Only 0.05 s: re-highlights the tab 1 button shortly after OnBtnAvatar.
			timecounter = 0.05f;
			iopstep = 41;
			break;
		case 41:
			timecounter -= Time.deltaTime;
			if( timecounter <= 0.0f )
			{
				SetTabBtn( 1 );
				iopstep = 0;
			}
			break;
		default:
			break;
		}

		if(state == 0)
		{
			
		}
		if(state == 1)
		{
			// Finds AvatarEdit by name every frame while tab 2 is shown; the face close-up applies
			// only while its AvatarEditStartEnd step is 20.
			int step = GameObject.Find("AvatarEdit").GetComponent<AvatarEditStartEnd>().GetStep();
			if(step == 20 )
			{
				// Example: with Neck at (0.1, 1.5, 0.2), the camera goes to (0.1, 1.66, -1.6) with
				// a pitch 5 degrees below its original x angle; this is set again every frame, so
				// the camera follows the model.
				GameObject head = GameObject.Find ("Neck");
				if( head != null )
				{
					Vector3 camPos = head.transform.position;
					Vector3 camAngle = modelCamera.transform.localEulerAngles;
					camPos.z += FaceCameraPos_z;
					camPos.y += FaceCameraPos_y;
					camPos.x += FaceCameraPos_x;
					camAngle.x = CameralocalEuerAngleOrg.x + FaceCameraRot_x;
					modelCamera.transform.position = camPos;
					modelCamera.transform.localEulerAngles = camAngle;
				}
			}
		}
		if(state == 2)
		{}
	}
	
	/// <summary>
	/// Each OnTabN sets its panel and highlights its button together.
	/// </summary>
	void OnTab1()
	{
		SetTab1();
		SetTabBtn(1);
	}
	void OnTab2()
	{
		SetTab2();
		SetTabBtn(2);
	}
	void OnTab3()
	{
		SetTab3();
		SetTabBtn(3);
	}
	
	/// <summary>
	/// Panels are hidden by moving them far along x rather than by deactivating them; the visible
	/// one sits at local x = 0.
	/// </summary>
	void SetTab1()
	{
		state=0;
		tab1.transform.localPosition = new Vector3(0, 0, 0);
		tab2.transform.localPosition = new Vector3(2000, 0, 0);
		tab3.transform.localPosition = new Vector3(4000, 0, 0);
		tabInfo.transform.localPosition = new Vector3(5000, 0, 0);
		tabEquip.transform.localPosition = new Vector3(6000, 0, 0);
		tabShop.transform.localPosition = new Vector3(10000, 0, 0);
		
		modelCamera.transform.localPosition = CameraPosOrg;
		modelCamera.transform.localEulerAngles = CameralocalEuerAngleOrg;

		gobjBG_Shop.active = false;
	}
	
	void SetTab2()
	{
		// Tab 2 leaves the camera alone because Update moves it to the face while state is 1.
		state=1;
		tab2.transform.localPosition = new Vector3(0, 0, 0);
		tab1.transform.localPosition = new Vector3(2000, 0, 0);
		tab3.transform.localPosition = new Vector3(4000, 0, 0);
		tabInfo.transform.localPosition = new Vector3(5000, 0, 0);
		tabEquip.transform.localPosition = new Vector3(6000, 0, 0);
		tabShop.transform.localPosition = new Vector3(10000, 0, 0);
		gobjBG_Shop.active = false;
	}
	
	void SetTab3()
	{
		state=2;
		tab3.transform.localPosition = new Vector3(0, 0, 0);
		tab2.transform.localPosition = new Vector3(2000, 0, 0);
		tab1.transform.localPosition = new Vector3(4000, 0, 0);
		tabInfo.transform.localPosition = new Vector3(5000, 0, 0);
		tabEquip.transform.localPosition = new Vector3(6000, 0, 0);
		tabShop.transform.localPosition = new Vector3(10000, 0, 0);
		
		modelCamera.transform.localPosition = CameraPosOrg;
		modelCamera.transform.localEulerAngles = CameralocalEuerAngleOrg;
		gobjBG_Shop.active = false;
	}

	/// <summary>
	/// The info panel shares state 2 with tab 3, equip and shop; it passes avatarModel to
	/// SavedAvatarModel and fills the info labels from GameResData and dbMafiaState.
	/// </summary>
	void SetTabInfo()
	{
		state=2;
		tabInfo.transform.localPosition = new Vector3(0, 0, 0);
		tab3.transform.localPosition = new Vector3(5000, 0, 0);
		tab2.transform.localPosition = new Vector3(2000, 0, 0);
		tab1.transform.localPosition = new Vector3(4000, 0, 0);
		tabEquip.transform.localPosition = new Vector3(6000, 0, 0);
		tabShop.transform.localPosition = new Vector3(10000, 0, 0);
		
		SavedAvatarModel.SetSavedAvatarModel(avatarModel,null);
		
		modelCamera.transform.localPosition = CameraPosOrg;
		modelCamera.transform.localEulerAngles = CameralocalEuerAngleOrg;

		// 情報台のデータをセット
		info_ExpGauge.localScale = new Vector3 (0.1f, 1, 1);
		// Defaults come from GameResData; the mafia fields stay empty unless the mafia lookup
		// succeeded.
		infoLabel_Name.text = GameResData.playerName;
		infoLabel_Level.text = "Lv."+GameResData.lv.ToString();
		infoLabel_Exp.text = GameResData.xp_next_trg.ToString();
		infoLabel_MafiaName.text = string.Empty;
		infoLabel_Class.text = string.Empty;
		infoLabel_MP.text = string.Empty;
		infoLabel_Win.text = string.Empty;
		
		// dbMafiaState is assigned in SetEditMode, so this needs SetEditMode to have run. With
		// m_retMyMafia == 1 the name comes from this member's mafia record, and posts 1 and 2 take
		// their title from GetSwitchingPost using the mafia level.
		if( dbMafiaState.m_retMyMafia==1 )
		{
			infoLabel_Name.text = dbMafiaState.myMafiaMember[dbMafiaState.m_myIndex].m_Name;
			infoLabel_MafiaName.text = dbMafiaState.myMafia.m_Name;
			string postStr = dbMafiaState.myMafiaMember[dbMafiaState.m_myIndex].m_PostName;
			int    post   = dbMafiaState.myMafiaMember[dbMafiaState.m_myIndex].m_Post;
			Debug.Log("Post"+post);
			if( post==1 || post==2 )
			{
				postStr  = MafiaSwitchingCommon.GetSwitchingPost( post,true,dbMafiaState.myMafia.m_Lv );
			}
			infoLabel_Class.text    = postStr;
			infoLabel_MP.text	  = dbMafiaState.myMafiaMember[dbMafiaState.m_myIndex].m_MP.ToString();
			infoLabel_Win.text	  = dbMafiaState.oneUserStatus.m_numWin.ToString()+" "+Localize.GetString( "MN_AvatarWin" );
		}

		
		// 所有可能ユニット数計算
		int unitHave = 0;
		// Counts slots with a non-negative unitID; for example, IDs {3, -1, 7} give 2 and the
		// label "2 / unitNumMax".
		for( int i=0; i<GameResData.battleUnitData.Length; ++i )
		{
			int unitID = GameResData.battleUnitData[i].unitID;
			if( unitID < 0 )
			{
				continue;
			}
			++unitHave;
		}
		// ギャング数
		infoLabel_GangNum.text = unitHave.ToString()+" / "+GameResData.unitNumMax.ToString();
		
		// 経験値バー調整
		float exp = GameResData.levelExp - GameResData.lv;
		// The gauge's x scale is levelExp minus lv; for example, levelExp 5.3 at lv 5 gives 0.3, a
		// 30% bar, and zero or less hides it.
		if( exp <= 0.0f )
		{
			info_ExpGauge.gameObject.SetActiveRecursively(false);
		}
		else
		{
			info_ExpGauge.gameObject.SetActiveRecursively(true);
		}
		info_ExpGauge.localScale = new Vector3 (exp, 1, 1);
		gobjBG_Shop.active = false;
	}

	/// <summary>
	/// Starts the equip editor on the child AvatarEquipEdit, if there is one.
	/// </summary>
	void SetTabEquip()
	{
		state=2;
		tabEquip.transform.localPosition = new Vector3(0, 0, 0);
		tab3.transform.localPosition = new Vector3(6000, 0, 0);
		tab2.transform.localPosition = new Vector3(2000, 0, 0);
		tab1.transform.localPosition = new Vector3(4000, 0, 0);
		tabInfo.transform.localPosition = new Vector3(5000, 0, 0);
		tabShop.transform.localPosition = new Vector3(10000, 0, 0);
		
		modelCamera.transform.localPosition = CameraPosOrg;
		modelCamera.transform.localEulerAngles = CameralocalEuerAngleOrg;

		AvatarEquipEdit ae = GetComponentInChildren<AvatarEquipEdit>();
		if( ae )
		{
			ae.startEquipEdit();
		}

		gobjBG_Shop.active = false;
	}

	/// <summary>
	/// Only panel that shows the shop background.
	/// </summary>
	void SetTabShop()
	{
		state=2;
		tabShop.transform.localPosition = new Vector3(0, 0, 0);
		tab3.transform.localPosition = new Vector3(6000, 0, 0);
		tab2.transform.localPosition = new Vector3(2000, 0, 0);
		tab1.transform.localPosition = new Vector3(4000, 0, 0);
		tabInfo.transform.localPosition = new Vector3(5000, 0, 0);
		tabEquip.transform.localPosition = new Vector3(6000, 0, 0);
		
		modelCamera.transform.localPosition = CameraPosOrg;
		modelCamera.transform.localEulerAngles = CameralocalEuerAngleOrg;
		
		AvatarShop ash = GetComponentInChildren<AvatarShop>();
		if( ash )
		{
			ash.startShopEdit();
		}
		gobjBG_Shop.active = true;
	}

	/// <summary>
	/// The selected button sits at y = 0 in full white; the others drop to y = -12 and dim to grey
	/// 120/255.
	/// </summary>
	void SetTabBtn(int n)
	{
		Vector3 v = new Vector3(0,0,0);
		v = tab1Btn.transform.localPosition;
		v.y = (float)((n==1)?(0):(-12));
		tab1Btn.transform.localPosition = v;

		v = tab2Btn.transform.localPosition;
		v.y = (float)((n==2)?(0):(-12));
		tab2Btn.transform.localPosition = v;

		v = tab3Btn.transform.localPosition;
		v.y = (float)((n==3)?(0):(-12));
		tab3Btn.transform.localPosition = v;

		Color	colA	  = new Color( 1.0f, 1.0f, 1.0f );			// 高輝度
		Color	colB	  = new Color( 120.0f/255, 120.0f/255, 120.0f/255 );			// 低輝度
		SetCol( tab1Btn, (n==1)?(colA):(colB) );
		SetCol( tab2Btn, (n==2)?(colA):(colB) );
		SetCol( tab3Btn, (n==3)?(colA):(colB) );
				
	}
	

	/// <summary>
	/// Turns off both cameras, then puts the model in reserve mode. In reserve mode the On*
	/// handlers below skip their rebuild, so only the final OnSelectionChange here rebuilds. Gender
	/// is not randomized.
	/// </summary>
	void OnRandomBtn()
	{
		OnChangeModelStart();

		avatarModel.isReserveMode = true;
		
		SelectCloth.GetComponent<SelectorRoot>().SetRandom();
		SelectFace.GetComponent<SelectorRoot>().SetRandom();
		SelectHair.GetComponent<SelectorRoot>().SetRandom();
		SelectSkinColor.GetComponent<SelectorRoot>().SetRandom();
		SelectEyeColor.GetComponent<SelectorRoot>().SetRandom();
		
		StartCoroutine(avatarModel.OnSelectionChange(null));
	}
	
	/// <summary>
	/// Acts only when the gender actually changes; it then broadcasts OnGenderSet to this object
	/// and its children.
	/// </summary>
	public void OnGender(int id)
	{
		AvaterModel.eGender nextGender = (AvaterModel.eGender)id;
		if( nextGender != avatarModel.genderId )
		{
			avatarModel.SetGender(nextGender);
			
			if( !avatarModel.isReserveMode )
			{
				StartCoroutine(avatarModel.OnSelectionChange(null));
			}
			
			BroadcastMessage("OnGenderSet",id);
		}
	}
	public void OnSkinCol(int id)
	{
		avatarModel.SetSkinColor(id);
		
		if( !avatarModel.isReserveMode )
		{
			StartCoroutine(avatarModel.OnSelectionChange(null));
		}
	}
	/// <summary>
	/// The id packs model and color with five colors per model; for example, id 13 gives color 3
	/// and model 2.
	/// </summary>
	public void OnHair(int id)
	{
		avatarModel.hairColor = id % 5;
		avatarModel.hairModel = id / 5;
		if( !avatarModel.isReserveMode )
		{
			StartCoroutine(avatarModel.OnSelectionChange(null));
		}
	}
	public void OnFace(int id)
	{
		avatarModel.faceId = id;
		if( !avatarModel.isReserveMode )
		{
			StartCoroutine(avatarModel.OnSelectionChange(null));
		}
	}
	public void OnEyeCol(int id)
	{
		avatarModel.SetEyeColor(id);
		if( !avatarModel.isReserveMode )
		{
			StartCoroutine(avatarModel.OnSelectionChange(null));
		}
	}
	
	/// <summary>
	/// Choosing clothes also sets bouguId to -1, as OnBtnAvatar does.
	/// </summary>
	public void OnClothes(int id)
	{
		avatarModel.clothId = id;
		avatarModel.bouguId = -1;
		if( !avatarModel.isReserveMode )
		{
			StartCoroutine(avatarModel.OnSelectionChange(null));
		}
	}
	
	/// <summary>
	/// Dragging is locked while the dialog is open and unlocked in dialogStep 6. dialogResult goes
	/// back to -1, so only a new OK click lets registration exit. dialogOne is created in
	/// SetEditMode.
	/// </summary>
	public void OnOk()
	{
		AvatarTurnTable attt = GetComponentInChildren<AvatarTurnTable>();
		if(attt) {
			attt.isDragable = false;
		}
		
		dialogOne.Open( true );
		dialogResult = -1;
	}
	
	public void OnCloseBtn()
	{
		AvatarEditGoOut();
	}
	
	/// <summary>
	/// From the shop, this ends shopping and returns to equip through iopstep 20. Otherwise it
	/// closes any equip edit, slides customize out and info in, and iopstep 10 finishes on the info
	/// tab.
	/// </summary>
	public void OnBackBtn()
	{
		if( EditMode == 2 )
		{
			AvatarShop ash = GetComponentInChildren<AvatarShop>();
			if( ash )
			{
				ash.endShopEdit();
			}
			iopstep = 20;
		}
		else
		{
			iopstep = 10;

			enableBackButton(false);
			
			// アバター画面退場
			AvatarEquipEdit ae = GetComponentInChildren<AvatarEquipEdit>();
			if( ae )
			{
				if( !ae.isEndedEquipEdit() )
				{
					ae.endEquipEdit();
				}
			}
			
			
			if(iop_Customize.IsOn()){
				iop_Customize.OutStart( true );
			}
			// アバター情報画面
			tabInfo.transform.localPosition = new Vector3(0, 0, 0);
			iop_Info.SetOff( true );
			iop_Info.InStart();
			
			// 共通パラメータを出しておく
			iop_CommonParam.OutStart( true );
		}
	}

	/// <summary>
	/// Loads the saved avatar into the selectors in reserve mode and rebuilds once, so customizing
	/// starts from the current save; iopstep 40 re-highlights tab 1 a moment later.
	/// </summary>
	public void OnBtnAvatar()
	{
		SetTitleBar( 2 );

		OnTab1();

		// アバター履き替え

		iop_Customize.SetOff( true );
		iop_Customize.InStart();
		
		enableBackButton(true);
		
		// アバター情報画面
		tabInfo.transform.localPosition = new Vector3(0, 0, 0);
		iop_Info.OutStart( true );
		
		
		// メニューを待機中のアバターとして表示させる
		// まず、今のセーブを待機として利用する
		avatarModel.weaponId = 0;	// 武器はナイフ固定
		avatarModel.clothId = GameResData.avaterData.clothId;
		avatarModel.bouguId = -1;
	
		avatarModel.isReserveMode = true;
		
		SelectSkinColor.GetComponent<SelectorRoot>().SetSelectedId(GameResData.avaterData.skinId);
		SelectEyeColor.GetComponent<SelectorRoot>().SetSelectedId(GameResData.avaterData.eyeId);
		SelectFace.GetComponent<SelectorRoot>().SetSelectedId(GameResData.avaterData.faceId);
		SelectHair.GetComponent<SelectorRoot>().SetSelectedId(GameResData.avaterData.hairId);
		
		SelectCloth.GetComponent<SelectorRoot>().SetSelectedId(GameResData.avaterData.clothId);
		SelectGender.GetComponent<SelectorRoot>().SetSelectedId((int)GameResData.avaterData.genderId);
		
		StartCoroutine(avatarModel.OnSelectionChange(null));
		iopstep = 40;
	}
	
	/// <summary>
	/// Switches to equip at once, with no iopstep delay, while the info panel slides out.
	/// </summary>
	public void OnBtnEquip()
	{
		SetTitleBar( 3 );
		// 装備交換用のタブ
		SetTabEquip();

		enableBackButton(true);
		
		// アバター情報画面
		tabInfo.transform.localPosition = new Vector3(0, 0, 0);
		iop_Info.OutStart( true );
	}
	
	//　タブ等の初期状態指定。アニメーションはしない
	public void SetEditMode(int mode)
	{
		// Title: 0 is register, 1 is info, and any other mode is shop.
		EditMode = mode;
		
		if( EditMode == 0 )
		{
			SetTitleBar( 0 );
		}
		else if( EditMode == 1 )
		{
			SetTitleBar( 1 );
		}
		else
		{
			SetTitleBar( 4 );
		}
		
		if( EditMode == 0 )
		{
			OnRandomBtn();
		}
		else
		{
		}
		
		// パラメータ取得
		{
			// Must run before SetTabInfo, which reads dbMafiaState.
			GameObject gobj = GameObject.Find("AvatarEdit");
			dbMafiaState = gobj.GetComponent<DB_MafiaState>();
		}

		if( EditMode == 0 )
		{
			OnTab1();
			iop_Customize.SetOn(0,true);
			
			// ダイアログ作成
			GameObject goBuf;
			// Cancel maps to OnDialogClickR and OK maps to OnDialogClickL, which starts the save
			// sequence.
			goBuf = Instantiate( DialogPrefab ) as GameObject;
			dialogOne = goBuf.GetComponent<Dialog>();
			dialogOne.Init( messAvatarRegisterDialog, strCancel, OnDialogClickR, strOK, OnDialogClickL, OnDialogClose );

			inputName.text = GameResData.playerName;
		}
		else if( EditMode == 1 )
		{
			inputName.text = GameResData.playerName;
			
			// 変更を保存するダイアログ
			GameObject goBuf;
			goBuf = Instantiate( DialogPrefab ) as GameObject;
			dialogOne = goBuf.GetComponent<Dialog>();
			dialogOne.Init( Localize.GetString("AV_CusSaveChanges")
			              ,Localize.GetString("Btn_No")
						  , OnDialogClickR
						  , Localize.GetString("Btn_Yes")
						  , OnDialogClickL, OnDialogClose );

			iop_Info.SetOn(0,true);
			enableBackButton(false);
            SavedAvatarModel.SetSavedAvatarModel(avatarModel, null );
			
			
			OnOffResourceBar(false);
			SetTabInfo();
		}
		else
		{
			SetTabShop();
			enableBackButton(true);
            SavedAvatarModel.SetSavedAvatarModel(avatarModel, null );
			
			OnOffResourceBar(true);
		}
	}
	
	//------------------------------------------------------------
	// ダイアログ
	//------------------------------------------------------------
	// OKクリック
	void OnDialogClickL() { dialogStep = 1; dialogResult=0;}
	// キャンセルクリック
	void OnDialogClickR() {}
	/// <summary>
	/// Cancel and close change no state, so dialogStep stays 0; only OK starts the save.
	/// </summary>
	void OnDialogClose() {}
	
	
	/// <summary>
	/// Ends any equip edit, then iopstep 30 opens the shop after 0.5 s and sets EditMode to 2.
	/// </summary>
	void OnGoShop()
	{
		AvatarEquipEdit ae = GetComponentInChildren<AvatarEquipEdit>();
		if( ae )
		{
			if( !ae.isEndedEquipEdit() )
			{
				ae.endEquipEdit();
			}
		}
		iopstep = 30;
	}
	
	/// <summary>
	/// type: 0 register, 1 info, 2 customize, 3 equip, 4 shop. The matching title sits at x = 0 and
	/// the rest at -10000. The back/close button shows for every type but 0, and the tab buttons
	/// only for 0 and 2. Objects are found by name on each call, and any not found are skipped.
	/// </summary>
	void SetTitleBar( int type )
	{
		// タイトルバー準備
		GameObject gobjTR   = GameObject.Find( "Title_Register" );
		GameObject gobjTI   = GameObject.Find( "Title_Info" );
		GameObject gobjTC   = GameObject.Find( "Title_Customize" );
		GameObject gobjTE   = GameObject.Find( "Title_Equip" );
		GameObject gobjTS   = GameObject.Find( "Title_Shop" );
		GameObject gobjBack = GameObject.Find( "BackCloseBtn" );
		GameObject gobjTab  = GameObject.Find( "PanelTabBtn" );
		if( gobjTR )
		{
			gobjTR.transform.localPosition = new Vector3( (type==0)?(0):(-10000.0f), 0, 0 );
		}
		if( gobjTI )
		{
			gobjTI.transform.localPosition = new Vector3( (type==1)?(0):(-10000.0f), 0, 0 );
		}
		if( gobjTC )
		{
			gobjTC.transform.localPosition = new Vector3( (type==2)?(0):(-10000.0f), 0, 0 );
		}
		if( gobjTE )
		{
			gobjTE.transform.localPosition = new Vector3( (type==3)?(0):(-10000.0f), 0, 0 );
		}
		if( gobjTS )
		{
			gobjTS.transform.localPosition = new Vector3( (type==4)?(0):(-10000.0f), 0, 0 );
		}
		if( gobjBack )
		{
			gobjBack.transform.localPosition = new Vector3( (type!=0)?(0):(-10000.0f), 0, 0 );
		}
		if( gobjTab )
		{
			gobjTab.transform.localPosition = new Vector3( (type==0||type==2)?(0):(-10000.0f), 0, 0 );
		}
		
	}
		
	/// <summary>
	/// Restores the camera first, because tab 2 may have moved it to the face, then hands the exit
	/// to AvatarEditStartEnd on the AvatarEdit object.
	/// </summary>
	void AvatarEditGoOut()
	{
		// カメラ位置戻す
		modelCamera.transform.localPosition = CameraPosOrg;
		modelCamera.transform.localEulerAngles = CameralocalEuerAngleOrg;
		
		GameObject gobj = GameObject.Find("AvatarEdit");
		gobj.GetComponent<AvatarEditStartEnd>().AvaterEditEnd();
	}
	
	void enableBackButton( bool onoff )
	{
		GameObject gobj = gobjBackBtn;
		if( gobj )
		{
			gobj.SetActiveRecursively( onoff );
		}
	}
	
	/// <summary>
	/// The first call instantiates the bar from goResourcePrefab, sets its camera depth to 4 and
	/// parents it here; later calls only toggle it.
	/// </summary>
	public void OnOffResourceBar( bool onoff )
	{
		if( goResourceBar == null )
		{
			goResourceBar = Instantiate(goResourcePrefab) as GameObject;
			goResourceBar.GetComponentInChildren<Camera>().depth = 4;
			goResourceBar.transform.parent = this.transform;
		}
		goResourceBar.SetActiveRecursively( onoff );
	}
	
	private void SetCol( GameObject go, Color col )
	{
		// Tints every UIWidget under the button, so all of its parts dim or brighten together.
		var uiWidget = go.GetComponentsInChildren<UIWidget>();
		for( int i=0; i<uiWidget.Length; ++i )
		{
			uiWidget[i].color = col;
		}
	}

	/// <summary>
	/// Turns off both cameras during a model change; OnChangeModelFinish turns them back on.
	/// </summary>
	public void OnChangeModelStart()
	{
		uiCamera.enabled = false;
		modelCamera.enabled = false;
	}
	
	public void OnChangeModelFinish()
	{
		uiCamera.enabled = true;
		modelCamera.enabled = true;
	}

}
