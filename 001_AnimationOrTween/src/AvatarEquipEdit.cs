/*
 * Runs the avatar equipment screen. A main panel shows the equipped weapon and armor with summed
 * stats, and a select panel lets the player preview an item before committing it. startEquipEdit
 * loads the equipped ids and their stats from GameResData, and the button handlers switch panels,
 * tabs and the previewed item. Update runs two step machines: saveStep commits a choice, uploads
 * it and waits before returning to the main panel, and step reloads the 3D model after a preview
 * change. Slots 0 to 2 all hold the one weapon id, and slot 3 holds the armor id.
 */
using UnityEngine;

public class AvatarEquipEdit : MonoBehaviour {
	public ItemsPanelSet ip;
	public GameObject	buttons;
	/// <summary>
	/// Committed item id per slot: 0 to 2 take the weapon id, 3 the armor id, where a negative
	/// armor id means plain clothes.
	/// </summary>
	private int[] equipid;
	private int step=0;
	
	/// <summary>
	/// Base stats added under the equipped items; startEquipEdit sets the first from
	/// GameResData.hp_max and the other two to 0.
	/// </summary>
	private int work_base_TAIRYOKU;                //征服ポイント用
	private int work_base_KOUGEKI;
	private int work_base_BOUGYO;
	/// <summary>
	/// Stats of the item committed in each of the four slots, indexed like equipid.
	/// </summary>
	private int[] work_equip_TAIRYOKU;
	private int[] work_equip_KOUGEKI;
	private int[] work_equip_SUBAYASA;      //征服ポイント用
	private int[] work_equip_BOUGYO;
	private int[] work_equip_MEICHU;


	/// <summary>
	/// Stats of the previewed item, copied into the slot arrays only when saveStep 1 commits it.
	/// </summary>
	private int work_temp_TAIRYOKU;
	private int work_temp_KOUGEKI;
	private int work_temp_SUBAYASA;         //征服ポイント用
	private int work_temp_BOUGYO;
	private int work_temp_MEICHU;

	/// <summary>
	/// Slot being edited: 0 for weapons, 3 for armor.
	/// </summary>
	private int current_type;
	/// <summary>
	/// Weapon slot whose stats are added to the armor's for the main panel totals.
	/// </summary>
	private int current_paramtype;
	
	public InOutPanelUnion iop_Btn;
	public InOutPanelUnion iop_Select;
	public InOutPanelUnion iop_Param;
	public InOutPanelUnion iop_Common;
	
	public AvaterModel avatarModel;

    /// <summary>
    /// Previewed item id, negative when none; saveStep 1 commits only a non-negative id.
    /// </summary>
    private int selectitemid = -1;
    /// <summary>
    /// Last weapon tab: 4 for all, 0 to 2 for the single weapon tabs; the weapon button reopens it.
    /// </summary>
    private int lastWTab =4;

	public EquipParamNum[] paramLabels;

	public UILabel labelBtnItemR;
	public UILabel labelBtnItemA;
	
	public UILabel labelWeaponAtk;  //能力値出してる所
	public UILabel labelWeaponDef;  //能力値出してる所
	public UILabel labelArmorAtk;  //能力値出してる所
	public UILabel labelArmorDef;  //能力値出してる所
	
	/// <summary>
	/// Frames left before the first item of a newly shown tab is auto-selected; 0 means none
	/// pending.
	/// </summary>
	private int panelSelectStep = 0;
	private int panelSelectIndex;
	private int panelSelectEquip;
	/// <summary>
	/// Commit sequence: 1 apply and upload, 2 wait for upload, 3 return to the main panel, 0 idle.
	/// </summary>
	private int saveStep;
	public ItemButtonActiveControl[] ibac;

	public GameObject golabelBtnTypeR;
	public GameObject golabelBtnTypeA;

	public GameObject goImageWeapon;
	public GameObject goImageWear;
	public GameObject goWearExist;
	public GameObject goWearNotExist;
	public GameObject armorEquipBtn;

	public GameObject goEquipWeaponIcon;

	private DBAccess_Avatar dbAccessAvatar;
	public WeaponInfoPanel infoWindow;

	public AvatarTurnTable att;

	public GameObject tabEqAllBtn;
	public GameObject tabEqABtn;
	public GameObject tabEqRBtn;
	public GameObject tabEqSBtn;
	public GameObject tabEqHBtn;
	public GameObject equipCommon;

	void Start () {
		//  装備を更新
		equipid = new int[4];
		work_equip_TAIRYOKU = new int[4];
		work_equip_KOUGEKI = new int[4];
		work_equip_SUBAYASA = new int[4];     //征服ポイント用
		work_equip_BOUGYO = new int[4];
		work_equip_MEICHU = new int[4];
		for(int i=0; i<4; i++) {
			work_equip_TAIRYOKU[i] = 0;
			work_equip_KOUGEKI[i] = 0;
			work_equip_SUBAYASA[i] = 0;   //征服ポイント用
			work_equip_BOUGYO[i] = 0;
			work_equip_MEICHU[i] = 0;
		}

		panelSelectStep = 0;
		lastWTab = 4;
		saveStep = 0;
	}

	void Update () {
		// Cases 1 and 2 return early, so the model reload and pending tab selection pause until
		// the sequence reaches 3.
		switch (saveStep) {
		case 0:
			break;
		case 1:
			if (selectitemid >= 0) {
				work_equip_TAIRYOKU[current_type] = work_temp_TAIRYOKU;
				work_equip_KOUGEKI[current_type] = work_temp_KOUGEKI;
				work_equip_BOUGYO[current_type] = work_temp_BOUGYO;
				equipid[current_type] = selectitemid;
				// Only slot 3 writes the armor id; any other slot writes the shared weapon id.
				if (current_type == 3) GameResData.avaterData.bouguId = equipid[current_type];
				else GameResData.avaterData.weaponId = equipid[current_type];
				
		        MissionClearCounter mcl_counter = MissionClearCounter.GetInstance();
		        if( mcl_counter != null )
		        {
		            mcl_counter.ClearCheck_Equipment(GameResData.avaterData.weaponId, GameResData.avaterData.bouguId);
		            Debug.Log("Avatar Equip Mission Check WeaponID = "+ GameResData.avaterData.weaponId );
		            Debug.Log("Avatar Equip Mission Check ArmorID = "+ GameResData.avaterData.bouguId );
		        }
		        UpdateParamsSelectDisp();

				dbAccessAvatar = DBAccess_Avatar.GetInstance();
				if( dbAccessAvatar != null ) dbAccessAvatar.Upload();
				saveStep = 2;
			} else {
				saveStep = 3;
			}
			return;
		case 2:
			if( dbAccessAvatar != null ) {
				// Holds at 2 each frame until the upload reports finished; without a
				// DBAccess_Avatar instance it logs and moves on.
				if( !dbAccessAvatar.Upload_IsFinish() ) return;
			} else {
				Debug.Log("dbAccessAvatar==null");
			}
			saveStep = 3;
			return;
		case 3:
			ChangePanel(0);
			UpdateParamTypeSelDisp();
			saveStep = 0;
			break;
		}

		// Model reload: 10 and 20 stop the animation, 11 and 21 start the reload with OnAvatarLoad
		// as its callback; the 10 path returns to 0 one frame later, while 22 waits for
		// OnAvatarLoad to reset step.
		switch (step) {
		case 0:
			break;
		case 10:
		case 20:
			// Exceptions are printed and the step still advances, so a failing model call cannot
			// stall the sequence.
			try {
				avatarModel.animationRoot.Stop();
			} catch (System.Exception e) {
				print(e.ToString());
			}
			step++;
			break;
		case 11:
		case 21:
			try {
				StartCoroutine(avatarModel.OnSelectionChange(new System.Action(OnAvatarLoad)));
			} catch (System.Exception e) {
				print(e.ToString());
			}
			step++;
			break;
		case 12:
			step = 0;
			break;
		case 22:
			break;
		}

		// Counts down once per frame; from 2 the selection fires on the second frame after a tab
		// change, picking the first button's item and marking the committed one.
		if (0 < panelSelectStep) {
			panelSelectStep--;
			if (panelSelectStep == 0) {
				int index = ip.getIndexFromButtonsIndex(0);
				ip.SetSelectCheck(index);
				ip.SetEquipMark(equipid[current_type]);
				OnSelectItem(index);
			}
		}
	}

	/// <summary>
	/// Callback for the model reload: plays attack then idle, and ends the wait at step 22.
	/// </summary>
	void OnAvatarLoad() {
		avatarModel.animationRoot.Play("attack");
		avatarModel.animationRoot.PlayQueued("idle");
		step = 0;
	}

	public void startEquipEdit() {
        work_base_TAIRYOKU = GameResData.hp_max;     //征服ポイント用
		work_base_KOUGEKI = 0;
		work_base_BOUGYO = 0;

		equipid[0] = GameResData.avaterData.weaponId;
		equipid[1] = GameResData.avaterData.weaponId;
		equipid[2] = GameResData.avaterData.weaponId;
        equipid[3] = GameResData.avaterData.bouguId;

		// Stored armor that does not match the avatar's gender is shifted by 3, down for a male
		// avatar and up otherwise, so armor 10 on a male becomes 7; negative ids are left
		// unchanged.
		if(equipid[3]>=0 && !ItemDataForAvater.isEqualArmorAvatarGender(equipid[3])){
			eAvaterGender	g=ItemDataForAvater.GetGameResDataGender();
			if(g==eAvaterGender.Male){
				equipid[3]-=3;
			}
			else{
				equipid[3]+=3;
			}
		}

		avatarModel.bouguId = ItemDataForAvater.getArmorModel( equipid[3] );

		// The loops run to the panel arrays' lengths, so GameResData's ownership arrays must be at
		// least that long.
		for (int i = 0; i < ip.getIdat().weapon_a_have.Length; i++) 
			ip.getIdat().weapon_a_have[i] = GameResData.avaterData.have_armor[i];
		
		for (int i = 0; i < ip.getIdat().weapon_r_have.Length; i++) 
			ip.getIdat().weapon_r_have[i] = GameResData.avaterData.have_weapon[i];
		
		
		// Slot stats are read from the gender-adjusted ids.
		for (int i = 0; i < 4; i++) 
			ItemDataForAvater.getItemParam(equipid[i], i, ref work_equip_TAIRYOKU[i], ref work_equip_KOUGEKI[i], ref work_equip_BOUGYO[i]);
		
		
		ChangePanel(0);
		
		UpdateParamTypeSelDisp();
		
		iop_Btn.SetOff(true);
		iop_Btn.InStart();
		iop_Select.SetOff(true);
		iop_Param.SetOff(true);
		iop_Param.InStart();
		iop_Common.InStart();

		infoButtonSetting();
	}
	/// <summary>
	/// Slides three panels out and reloads the model; isEndedEquipEdit reports done once the
	/// parameter panel is off.
	/// </summary>
	public void endEquipEdit() {

		iop_Btn.OutStart(true);
		iop_Select.OutStart(true);
		iop_Param.OutStart(true);
		
		step = 10;
	}
	
	public bool isEndedEquipEdit() {
		return iop_Param.IsOff();
	}
	
	void OnButtonA() {
		// Ignored when no type 0 item is owned; otherwise the totals switch back to weapon slot 0
		// and the last weapon tab reopens.
		if (0 >= ip.getIdat().getHaveItemNum(0)) return;
		
		ChangePanel(1);
		current_type = 0;
		current_paramtype = 0;
		
		updateSelectPanelTab( lastWTab );
		 
	}
	void OnButtonD() {
		if (0 >= ip.getIdat().getHaveItemNum(3)) return;
		
		ChangePanel(1);
		current_type = 3;
		updateSelectPanelTab( 3 );
	}
	
	/// <summary>
	/// Discards the preview: the model ids return to the committed item of the edited slot, and
	/// step 10 reloads the model.
	/// </summary>
	void OnCancel() {
		ChangePanel(0);
		UpdateParamTypeSelDisp();
		
		// ここでモデルのリセット
		switch (current_type ) {
			case 0:
				avatarModel.weaponId = ItemDataForAvater.getWeaponModel(equipid[current_type]);
			break;
		case 1:
			avatarModel.weaponId = ItemDataForAvater.getWeaponModel(equipid[current_type]);
			break;
		case 2:
			avatarModel.weaponId = ItemDataForAvater.getWeaponModel(equipid[current_type]);
			break;
		case 3:
			avatarModel.bouguId = ItemDataForAvater.getArmorModel(equipid[current_type]);
			break;
		}
		step = 10;
	}
	
	void OnEquip() {
		// Only marks the commit; the work runs in Update's saveStep sequence.
		if (!iop_Select.GetComponent<ItemsPanelSet>().isEquip) return;
		
		saveStep = 1;
	}

	/// <summary>
	/// Type 0 brings the main buttons in and the select panel out; any other value does the
	/// reverse.
	/// </summary>
	void ChangePanel(int type) {
		if (type == 0) {
			iop_Btn.InStart();
			iop_Select.OutStart(true);
			infoButtonSetting();
		} else {
			iop_Btn.OutStart(true);
			iop_Select.InStart();
		}
	}
	
	/// <summary>
	/// Refreshes the stat preview for any id. For a valid id it sets the model's weapon and armor,
	/// pairing the preview with the committed item of the other kind. A changed model is reloaded
	/// through step 20 for weapons and step 10 for armor. An unchanged weapon replays the attack
	/// only when the model is idle.
	/// </summary>
	void OnSelectItem(int id) {
		bool changeFlag = false;
		selectitemid = id;
		
		// パラメータ再表示する
		UpdateParamsSelectDisp();
		
		if (id < 0) return;
		switch (current_type) {
		case 0:
			changeFlag = (avatarModel.weaponId != ItemDataForAvater.getWeaponModel(selectitemid)) || (avatarModel.bouguId != ItemDataForAvater.getArmorModel(equipid[3]));
			
			avatarModel.weaponId = ItemDataForAvater.getWeaponModel(selectitemid);
			avatarModel.bouguId = ItemDataForAvater.getArmorModel(equipid[3]);
			// 私服の場合
			if (equipid[3]<0) 
				avatarModel.clothId = GameResData.avaterData.clothId;
			break;
		case 3:
			changeFlag = (avatarModel.weaponId != ItemDataForAvater.getWeaponModel(equipid[0])) || (avatarModel.bouguId != ItemDataForAvater.getArmorModel(selectitemid));
			avatarModel.weaponId = ItemDataForAvater.getWeaponModel(equipid[0]);
			avatarModel.bouguId = ItemDataForAvater.getArmorModel(selectitemid);
			// 私服の場合
			if (selectitemid<0) 
				avatarModel.clothId = GameResData.avaterData.clothId;
			break;
		}
		if (changeFlag) {
			if (current_type!=3) step = 20; else step = 10;
			
		} else {
			
			// 選択時にアクションさせる。
			if (current_type!=3 && step ==0 && !avatarModel.animationRoot.IsPlaying("attack")) {
				avatarModel.animationRoot.Play("attack");
				avatarModel.animationRoot.PlayQueued("idle");
			}
			
		}

	}
	/// <summary>
	/// Opens the info window for a slot type and item and locks turntable dragging until
	/// OnInfoWindowEnd.
	/// </summary>
	void OnSelectItemInfo() {
		infoWindow.InStart(current_type, selectitemid);
        if ( att ) att.isDragable = false;
	}
	void OnWeaponRInfo() {
		infoWindow.InStart(0, equipid[0]);
        if ( att ) att.isDragable = false;
	}
	void OnWeaponSInfo() {
		infoWindow.InStart(1, equipid[1]);
        if ( att ) att.isDragable = false;
	}
	void OnWeaponHInfo() {
		infoWindow.InStart(2, equipid[2]);
        if ( att ) att.isDragable = false;
	}
	void OnArmorInfo() {
		infoWindow.InStart(3, equipid[3]);
        if ( att ) att.isDragable = false;
	}
	void OnInfoWindowEnd() {
        if ( att ) att.isDragable = true;
	}

	
	// 初期起動の設定反映と
	// 武器、防具装着確定時に呼び出し
	void UpdateParamTypeSelDisp() {
		// Shows the summed totals with a change value of 0, then the weapon's icons, name, image
		// and its own attack and defence.
		int t=0; int k=0; int b=0; 
		
		// アバター全体のパラメータを表示
		getItemParamEquipSum(current_paramtype, ref t, ref k, ref b);
		paramLabels[0].SetAvatarParam(k,0);
		paramLabels[1].SetAvatarParam(b,0);
		paramLabels[2].SetAvatarParam(t,0);
		// 装備物のアイコン表示
		goEquipWeaponIcon.GetComponent<UISprite>().spriteName = ItemDataForAvater.GetAttrbuteIconSpriteName(ItemDataForAvater.getWeaponType(equipid[0]));
		NGUICommon.SetStringWithScaleAuto(labelBtnItemR, ItemDataForAvater.getItemName(0, equipid[0]), 11f);

		golabelBtnTypeR.GetComponent<UISprite>().spriteName = ItemDataForAvater.GetAttrbuteIconSpriteName(ItemDataForAvater.getWeaponType(equipid[0]));

		int tt=0, tk=0, tb=0;
		ItemDataForAvater.getItemParam(equipid[0], 0, ref tt, ref tk, ref tb);
		labelWeaponAtk.text=tk.ToString();
		labelWeaponDef.text=tb.ToString();

		goImageWeapon.GetComponent<UISprite>().spriteName  = ItemDataForAvater.GetItemImageSpriteName(0, equipid[0], (int)GameResData.avaterData.genderId == 0 ? 0 : 1);

		// If no armor is owned, the armor details and the equip button move off to x 1000. If
		// armor is owned but none is equipped (-1), the empty state shows with the equip button.
		// Otherwise the armor's name, stats and image are shown.
		if (ip.getIdat().getHaveItemNum(3)== 0) {
			goWearExist.transform.localPosition =new Vector3(1000,0,0);
			goWearNotExist.transform.localPosition =new Vector3(0,0,0);
			armorEquipBtn.transform.localPosition = new Vector3(1000,0,0);

		} else  if (equipid[3] == -1) {
			goWearExist.transform.localPosition =new Vector3(1000,0,0);
			goWearNotExist.transform.localPosition =new Vector3(0,0,0);

			armorEquipBtn.transform.localPosition = new Vector3(0,0,0);
		} else {
			goWearExist.transform.localPosition =new Vector3(0,0,0);
			goWearNotExist.transform.localPosition =new Vector3(1000,0,0);
			armorEquipBtn.transform.localPosition = new Vector3(1000,0,0);

			NGUICommon.SetStringWithScaleAuto(labelBtnItemA, ItemDataForAvater.getItemName(3, equipid[3]), 11f);
			
			ItemDataForAvater.getItemParam(equipid[3], 3, ref tt, ref tk, ref tb);
			labelArmorAtk.text=tk.ToString();
			labelArmorDef.text=tb.ToString();
			goImageWear.GetComponent<UISprite>().spriteName  = ItemDataForAvater.GetItemImageSpriteName(3, equipid[3], (int)GameResData.avaterData.genderId == 0 ? 0 : 1);
		}

	}
	
	
	void UpdateParamsSelectDisp() {
		int id = selectitemid;
		int t=0; int k=0; int b=0; 
		// With no valid preview the temp stats equal the slot's committed ones, so every change
		// value shown is 0.
		if (id < 0) {
			work_temp_TAIRYOKU = work_equip_TAIRYOKU[current_type];
			work_temp_KOUGEKI = work_equip_KOUGEKI[current_type];
			work_temp_BOUGYO = work_equip_BOUGYO[current_type];
		} else {
			ItemDataForAvater.getItemParam(id, current_type, ref work_temp_TAIRYOKU, ref work_temp_KOUGEKI, ref work_temp_BOUGYO);
			
			ip.OnSelectCheck();
			// 装備欄と違っていればボタン活性化
			ip.setButtonEquipOnOff( id != equipid[current_type] );
		}

		if (current_type==3)
		{
			t = work_base_TAIRYOKU + work_temp_TAIRYOKU + work_equip_TAIRYOKU[current_paramtype];
			k = work_base_KOUGEKI + work_temp_KOUGEKI + work_equip_KOUGEKI[current_paramtype];
			b = work_base_BOUGYO + work_temp_BOUGYO + work_equip_BOUGYO[current_paramtype];
			k = work_equip_KOUGEKI[current_paramtype];
			b = work_equip_BOUGYO[3];
		}
		else
		{
			t = work_base_TAIRYOKU + work_temp_TAIRYOKU + work_equip_TAIRYOKU[3];
			k = work_base_KOUGEKI + work_temp_KOUGEKI + work_equip_KOUGEKI[3];
			b = work_base_BOUGYO + work_temp_BOUGYO + work_equip_BOUGYO[3];
			k = work_equip_KOUGEKI[current_type];
			b = work_equip_BOUGYO[3];
		}
		// The second argument is the change the previewed item makes over the committed one in
		// this slot; previewing attack 30 over an equipped 20 passes 10.
		paramLabels[0].SetAvatarParam(k, work_temp_KOUGEKI - work_equip_KOUGEKI[current_type]);
		paramLabels[1].SetAvatarParam(b, work_temp_BOUGYO - work_equip_BOUGYO[current_type]);
		paramLabels[2].SetAvatarParam(t, work_temp_TAIRYOKU - work_equip_TAIRYOKU[current_type]);
	}
	
	/// <summary>
	/// Starts from the base stats, adds the armor slot, then adds the given weapon slot unless type
	/// is 3; a base of 100 with armor 5 and weapon 0 stamina gives t 105.
	/// </summary>
	void getItemParamEquipSum(int type, ref int t, ref int k, ref int b) {
		t = work_base_TAIRYOKU;
		k = work_base_KOUGEKI;
		b = work_base_BOUGYO;
		
		int i = 3;
		t = t + work_equip_TAIRYOKU[i];
		k = k + work_equip_KOUGEKI[i];
		b = b + work_equip_BOUGYO[i];
		
		if (type!=3) {
			i = type;
			t = t + work_equip_TAIRYOKU[i];
			k = k + work_equip_KOUGEKI[i];
			b = b + work_equip_BOUGYO[i];
		}
		
	}
	
	void infoButtonSetting() {
	}

	
	void OnEqTabBtnA() {         //征服ポイント用
	}

	/// <summary>
	/// Tab 3 moves every weapon tab to y 10000 and shows the armor tab raised and white. Any other
	/// tab sets the weapon tabs to y 190, raises the chosen one to 198 in white with the rest grey,
	/// and hides the armor tab.
	/// </summary>
	void updateSelectPanelTab( int tab ) {
		Vector3 pos;
		
		pos = new Vector3();
		
		if ( tab == 3 ){
				pos  = tabEqAllBtn.transform.localPosition;
				pos.y = 10000;
				tabEqAllBtn.transform.localPosition = pos;
				
				pos  = tabEqRBtn.transform.localPosition;
				pos.y = 10000;
				tabEqRBtn.transform.localPosition = pos;
				
				pos  = tabEqSBtn.transform.localPosition;
				pos.y = 10000;
				tabEqSBtn.transform.localPosition = pos;
				
				pos = tabEqHBtn.transform.localPosition;
				pos.y = 10000;
				tabEqHBtn.transform.localPosition = pos;
				
				pos  = tabEqABtn.transform.localPosition;
				pos.y = 198;
				tabEqABtn.transform.localPosition = pos;

				SetCol( tabEqABtn, Color.white );
		}else{
				pos  = tabEqAllBtn.transform.localPosition;
				pos.y = (tab==4)?198:190;
				tabEqAllBtn.transform.localPosition = pos;
				
				pos  = tabEqRBtn.transform.localPosition;
				pos.y = (tab==0)?198:190;
				tabEqRBtn.transform.localPosition = pos;
				
				pos  = tabEqSBtn.transform.localPosition;
				pos.y = (tab==1)?198:190;
				tabEqSBtn.transform.localPosition = pos;
				
				pos = tabEqHBtn.transform.localPosition;
				pos.y = (tab==2)?198:190;
				tabEqHBtn.transform.localPosition = pos;
				
				pos  = tabEqABtn.transform.localPosition;
				pos.y = 10000;
				tabEqABtn.transform.localPosition = pos;
				
				Color col = new Color(0.470588f, 0.470588f, 0.470588f);
				
				SetCol( tabEqAllBtn, (tab==4)?Color.white:col );
				SetCol( tabEqRBtn, (tab==0)?Color.white:col );
				SetCol( tabEqSBtn, (tab==1)?Color.white:col );
				SetCol( tabEqHBtn, (tab==2)?Color.white:col );
		}
		
		// The list switches, the selection and equip button are cleared, and the first item is
		// auto-selected two frames later through panelSelectStep.
		ip.SetSelectPanel(tab, false);
		panelSelectStep = 2;

		ip.OffSelectCheck();
		ip.setButtonEquipOff();
		Debug.Log ("setButtonEquipOff");
	}
	void OnEqTabBtnAll() {         //装備全部？
		// Pressing the active tab does nothing, so its list and selection are kept.
		if ( lastWTab == 4 ) return;
		lastWTab=4;
		updateSelectPanelTab( lastWTab );
	}
	void OnEqTabBtnR() {         //武器
		if ( lastWTab == 0 ) return;
		lastWTab=0;
		updateSelectPanelTab( lastWTab );
	}
	void OnEqTabBtnS() {
		if ( lastWTab == 1 ) return;
		lastWTab=1;
		updateSelectPanelTab( lastWTab );
	}
	void OnEqTabBtnH() {
		if ( lastWTab == 2 ) return;
		lastWTab=2;
		updateSelectPanelTab( lastWTab );
	}
	
	void SetCol( GameObject go, Color col ) {
		// Tints every UIWidget on the object and its children.
		UIWidget[]		arr = go.GetComponentsInChildren< UIWidget >();
		for( int i = 0; i < arr.Length; i++ )
		{
			arr[i].color	= col;
		}
	}
	
	

}
