/*
 * Drives the avatar equipment shop. startShopEdit loads the player's base HP, the equipped weapon
 * and armor stats and the owned-item flags into the ItemsPanelSet, slides the panels in and
 * restores the last tab; endShopEdit slides them out and applies the equipped models. Selecting an
 * item previews it on avatarModel and shows stat differences through paramLabels. Buying goes
 * through one shared Dialog, after which OnDialogClickOK deducts coins, marks ownership and starts
 * a save. Update advances three counters each frame in order: saveStep (upload data), step (reload
 * and animate the model) and panelSelectStep (deferred auto-selection after a tab change).
 */
using UnityEngine;

public class AvatarShop : MonoBehaviour
{
    public ItemsPanelSet ip;
    public GameObject buttons;
    public InOutPanelUnion iop_Btn;
    public InOutPanelUnion iop_Select;

    public InOutPanelUnion iop_Param;

    public AvaterModel avatarModel;

    public GameObject DialogPrefab;

    private Dialog dialogOne;

    private GameObject dialogBtnR;

    /// <summary>
    /// Equipped item id per slot: slots 0 to 2 all take the avatar's weaponId and slot 3 takes the
    /// armor (bouguId). The slot index is also passed as the item type to getItemParam and to the
    /// info window.
    /// </summary>
    private int[] equipid;

    /// <summary>
    /// Base stats set in startShopEdit: TAIRYOKU starts at GameResData.hp_max, while KOUGEKI and
    /// BOUGYO start at 0.
    /// </summary>
    private int work_base_TAIRYOKU;
    private int work_base_KOUGEKI;
    private int work_base_BOUGYO;
    /// <summary>
    /// Stats of the item in each equipid slot, indexed by the same slot number.
    /// </summary>
    private int[] work_equip_TAIRYOKU;
    private int[] work_equip_KOUGEKI;
    private int[] work_equip_BOUGYO;
    /// <summary>
    /// Stats of the item selected in the list, or of the equipped item of current_type when nothing
    /// is selected.
    /// </summary>
    private int work_temp_TAIRYOKU;
    private int work_temp_KOUGEKI;
    private int work_temp_BOUGYO;

    /// <summary>
    /// Item type of the open tab: 0 for the R, S and H weapon tabs and 3 for the armor tab.
    /// </summary>
    private int current_type;

    /// <summary>
    /// Weapon slot whose stats are added into the displayed totals; when it is 3, only the armor is
    /// counted.
    /// </summary>
    private int current_paramtype;

    /// <summary>
    /// Selected tab: 0 is R, 1 is S, 2 is H, 3 is armor and 4 is the All tab. It is kept between
    /// shop sessions, so startShopEdit reopens the same tab.
    /// </summary>
    private int lastWTab;

    public EquipParamNum[] paramLabels;

    public UILabel labelBtnItemR;

    public UILabel labelBtnItemA;
	
    public UILabel labelWeaponAtk;
    public UILabel labelWeaponDef;
    public UILabel labelArmorAtk;
    public UILabel labelArmorDef;

    public GameObject golabelBtnTypeR;
    public GameObject golabelBtnTypeA;
	
    public GameObject goImageWeapon;
    public GameObject goImageWear;

    public GameObject goWearExist;
    public GameObject goWearNotExist;
	
    public GameObject goEquipWeaponIcon;


    public WeaponInfoPanel infoWindow;

    public AvatarTurnTable att;

    public GameObject tabEqAllBtn;
    public GameObject tabEqABtn;
    public GameObject tabEqRBtn;
    public GameObject tabEqSBtn;
    public GameObject tabEqHBtn;

    private DBAccess_Avatar dbAccessAvatar;

    private DB_AvatarHaveWeapon dbMAvatarSub;

    /// <summary>
    /// Model refresh state. 10 or 20 stops the animation and 11 or 21 starts the reload coroutine.
    /// The 10 path returns to 0 by itself through 12, while the 20 path waits at 22 until
    /// OnAvatarLoad resets it.
    /// </summary>
    private int step;

    /// <summary>
    /// Frames left before the first item of a newly shown tab is auto-selected; 0 means idle.
    /// </summary>
    private int panelSelectStep;
    private int panelSelectIndex;
    private int panelSelectEquip;
    /// <summary>
    /// Save sequence: 1 copies ownership and uploads avatar data, 2 waits for that upload, 3
    /// uploads the selected item, 4 waits for that upload, 5 refreshes the parameter display, and 0
    /// is idle.
    /// </summary>
    private int saveStep;

    /// <summary>
    /// Index of the selected list item; any negative value means nothing is selected.
    /// </summary>
    private int selectitemid = -1;

    /// <summary>
    /// The slot arrays are sized 4 to match equipid; startShopEdit writes into them, so it has to
    /// run after Start.
    /// </summary>
    private void Start()
    {
        equipid = new int[4];
        work_equip_TAIRYOKU = new int[4];
        work_equip_KOUGEKI = new int[4];
        work_equip_BOUGYO = new int[4];
        for (int i = 0; i < 4;i++)
        {
            this.work_equip_TAIRYOKU[i] = 0;
            this.work_equip_KOUGEKI[i] = 0;
            this.work_equip_BOUGYO[i] = 0;
        }

	
        this.panelSelectStep = 0;
        this.lastWTab = 0;
        this.saveStep = 0;
        // Reuses the DB_AvatarHaveWeapon on the AvatarEdit object and adds one if none exists, so
        // the Upload calls in Update have a component to use.
        this.dbMAvatarSub = GameObject.Find("AvatarEdit").GetComponent<DB_AvatarHaveWeapon>();
        if (this.dbMAvatarSub == null)
        {
            this.dbMAvatarSub = GameObject.Find("AvatarEdit").AddComponent<DB_AvatarHaveWeapon>();
        }
    }

    private void Update()
    {
        switch (this.saveStep)
        {
            case 0:
                break;
            case 1:
                // With an item selected, the ownership flags of the current type are copied from
                // the panel data into GameResData before the upload; with no selection, the avatar
                // upload is skipped.
                if (this.selectitemid >= 0)
                {
                    if (this.current_type == 3)
                    {
                        // 防具
                        for (int i = this.ip.getIdat().weapon_a_have.Length, j = 0; j < i; j++)
                        {
                            GameResData.avaterData.have_armor[j] = this.ip.getIdat().weapon_a_have[j];
                        }
                    }
                    else {
                        for (int i = this.ip.getIdat().weapon_r_have.Length, j = 0; j < i; j++)
                        {
                            GameResData.avaterData.have_weapon[j] = this.ip.getIdat().weapon_r_have[j];
                        }
                    }

                    this.dbAccessAvatar = DBAccess_Avatar.GetInstance();
                    if (this.dbAccessAvatar != null)
                    {
                        this.dbAccessAvatar.Upload();
                    }

                    UpdateParamsSelectDisp();

                    this.saveStep = 2;
                }
                else
                {
                    this.saveStep = 3;
                }
                // Cases 1 to 4 return, so while a save is in progress the model and
                // panel-selection steps below are paused.
                return;
            case 2:
                // A missing DBAccess_Avatar instance is logged and treated as finished, so the
                // sequence still moves on.
                if (this.dbAccessAvatar != null)
                {
                    if (!(this.dbAccessAvatar.Upload_IsFinish()))
                    {
                        return;
                    }
                }
                else
                {
                    Debug.Log("dbAccessAvatar==null");
                }
                this.saveStep = 3;
                return;
            case 3:
                // The per-item upload passes 1 for armor or 0 for weapons, together with the item
                // index.
                if (this.selectitemid >= 0)
                {
                    if (this.current_type == 3)
                    {
                        this.dbMAvatarSub.Upload(1, this.selectitemid);
                    }
                    else
                    {
                        this.dbMAvatarSub.Upload(0, this.selectitemid);
                    }
                    this.saveStep = 4;
                }
                else
                {
                    this.saveStep = 5;
                }
                return;
            case 4:
                if (this.dbMAvatarSub.IsUploadFinish())
                {
                    this.saveStep = 5;
                }
                return;
            case 5:
                UpdateParamTypeSelDisp();
                this.saveStep = 0;
                break;
        }


        switch (this.step)
        {
            case 0:
            case 22:
                break;
			
            // Exceptions from stopping or reloading are printed and the step still advances, so a
            // failure does not stall the sequence.
            case 10:
            case 20:
                try
                {
                    this.avatarModel.animationRoot.Stop();
                }
                catch (System.Exception exception21)
                {
                    MonoBehaviour.print(exception21.ToString());
                }
                this.step++;
                break;
            case 11:
            case 21:
                try
                {
                    base.StartCoroutine(this.avatarModel.OnSelectionChange(new System.Action(this.OnAvatarLoad)));
                }
                catch (System.Exception exception22)
                {
                    MonoBehaviour.print(exception22.ToString());
                }
                // 11 becomes 12, which resets to 0 on the next frame; 21 becomes 22, which waits
                // for OnAvatarLoad.
                this.step++;
                break;
            case 12:
                this.step = 0;
                break;
        }

        // Counts down from the 2 set by updateSelectPanelTab. For example, after a tab click the
        // next Update leaves 1, and the Update after that clears the mark and selects the item on
        // the first visible button as if it had been tapped.
        if (0 < this.panelSelectStep)
        {
            this.panelSelectStep--;
            if (this.panelSelectStep == 0)
            {
                this.ip.SetEquipMark(-1);
                int i = this.ip.getIndexFromButtonsIndex(0);
                this.ip.SetSelectCheck(i);
                this.OnSelectItem(i);
            }
        }
    }

    /// <summary>
    /// Callback of OnSelectionChange: plays the attack animation once, queues idle after it, and
    /// resets step so later selections can start new previews.
    /// </summary>
    private void OnAvatarLoad()
    {
        this.avatarModel.animationRoot.Play("attack");
        this.avatarModel.animationRoot.PlayQueued("idle");
        this.step = 0;
		
    }

    /// <summary>
    /// Copies GameResData ownership into the panel data. OnDialogClickOK then edits that data, and
    /// the save sequence copies it back.
    /// </summary>
    public void startShopEdit()
    {
        this.work_base_TAIRYOKU = GameResData.hp_max;
        this.work_base_KOUGEKI = 0;
        this.work_base_BOUGYO = 0;
        this.equipid[0] = GameResData.avaterData.weaponId;
        this.equipid[1] = GameResData.avaterData.weaponId;
        this.equipid[2] = GameResData.avaterData.weaponId;
        this.equipid[3] = GameResData.avaterData.bouguId;
        for (int i = 0; i < 4; i++) {
            ItemDataForAvater.getItemParam(this.equipid[i], i, ref this.work_equip_TAIRYOKU[i], ref this.work_equip_KOUGEKI[i], ref this.work_equip_BOUGYO[i]);
        }
        for (int i = 0; i < this.ip.getIdat().weapon_a_have.Length; i++) { // 防具
            this.ip.getIdat().weapon_a_have[i] = GameResData.avaterData.have_armor[i];
        }
        // 武器
        for (int i = 0; i < ip.getIdat().weapon_r_have.Length;i++)
        {
            this.ip.getIdat().weapon_r_have[i] = GameResData.avaterData.have_weapon[i];
        }
        // Param表示の更新
        UpdateParamTypeSelDisp();

        this.iop_Btn.SetOff(true);
        this.iop_Btn.InStart();
        this.iop_Select.SetOff(true);
        this.iop_Select.InStart();

        this.iop_Param.SetOff(true);
        this.iop_Param.InStart();

		
        this.updateSelectPanelTab(this.lastWTab);

		
        // The dialog is created once and reused. It is renamed before the Find so that the path
        // lookup for its right button matches.
        if (this.dialogOne == null)
        {
            GameObject obj2 = Instantiate(this.DialogPrefab) as GameObject;
            this.dialogOne = obj2.GetComponent<Dialog>();
            this.dialogOne.name = "buyDialog";
            this.dialogBtnR = GameObject.Find("buyDialog/Camera/Anchor/Panel/ButtonR");
        }
    }

    /// <summary>
    /// Applies the equipped weapon (slot 0) and armor (slot 3) models, which replaces any preview,
    /// and sets step to 10 to reload the avatar.
    /// </summary>
    public void endShopEdit()
    {
        this.iop_Btn.OutStart(true);
        this.iop_Select.OutStart(true);
        this.iop_Param.OutStart(true);
        // 選択されている武器の反映
        this.avatarModel.weaponId = ItemDataForAvater.getWeaponModel(this.equipid[0]);
        // 防具
        this.avatarModel.bouguId = ItemDataForAvater.getArmorModel(this.equipid[3]);
        this.step = 10;
    }

    /// <summary>
    /// Completion is judged by the parameter panel alone, which slides out at the same time as the
    /// other two panels.
    /// </summary>
    public bool isEndedShopEdit()
    {
        return this.iop_Param.IsOff();
    }


    /// <summary>
    /// Does nothing unless the select panel reports isEquip. If the coins are short, a one-button
    /// notice opens. Otherwise a Cancel/OK confirmation opens with the item name and price, and its
    /// right button gets a sound from AudioSE.
    /// </summary>
    private void OnButtonBuy()
    {
        if (!this.iop_Select.GetComponent<ItemsPanelSet>().isEquip)
        {
            return;
        }
        Debug.Log("OnButtonBuy " + this.selectitemid.ToString());
		
        if (GameResData.coin < ItemDataForAvater.getWeaponPrice(this.current_type, this.selectitemid))
        {
            string msg = Localize.GetString("AV_ShopNoMoneyText00");
            this.dialogOne.Init(msg, Localize.GetString("Btn_Ok"), new System.Action(this.OnDialogClickCancel), new System.Action(this.OnDialogClose));
            this.dialogOne.Open(true);
        }
        else
        {
            string str2 = string.Format(Localize.GetString("AV_ShopSellText00"), ItemDataForAvater.getItemName(this.current_type, this.selectitemid), ItemDataForAvater.getWeaponPrice(this.current_type, this.selectitemid));
            this.dialogOne.Init(str2, Localize.GetString("Btn_Cancel"), new System.Action(this.OnDialogClickCancel), Localize.GetString("Btn_Ok"), new System.Action(this.OnDialogClickOK), new System.Action(this.OnDialogClose));
            this.dialogOne.Open(true);
            this.dialogBtnR.GetComponent<UIButtonSound>().audioClip = AudioSE.GetInstance().audioClipSE[0x16];
        }
		
        // Turntable dragging stays off while the dialog is open; OnDialogClose turns it back on.
        if (att) {
            att.isDragable = false;
        }
    }

    private void OnDialogClickCancel()
    {
    }

    /// <summary>
    /// Price and ownership use current_type and selectitemid as they stand when OK is pressed.
    /// Setting saveStep to 1 starts the save sequence on the next Update.
    /// </summary>
    private void OnDialogClickOK()
    {
        GameResData.coin = GameResData.coin - ItemDataForAvater.getWeaponPrice(this.current_type, this.selectitemid);
		
        if (this.current_type == 3) {
			// 同じ名前の防具をそれぞれの性別の防具を持つ
            this.ip.getIdat().weapon_a_have[this.selectitemid] = 1;
            this.ip.getIdat().weapon_a_have[ChangeArmorGenderID(this.selectitemid)] = 1;
			
        }
        else
        {
            this.ip.getIdat().weapon_r_have[this.selectitemid] = 1;
        }
        // Refreshes the current tab's panel so the newly bought item shows as owned.
        this.ip.SetSelectPanel(this.lastWTab, true);
        this.saveStep = 1;
    }

    // 防具IDをもう一方の性別の防具IDに変換
	private int ChangeArmorGenderID(int itemID)
    {
        // Adds 3 to the id for a male avatar and subtracts 3 for any other gender. For example, a
        // male avatar's armor 2 maps to 5, and for another gender 5 maps back to 2.
        eAvaterGender tmpGender = ItemDataForAvater.GetGameResDataGender();
        if (tmpGender == eAvaterGender.Male)
        {
            itemID = itemID + 3;
        }
        else
        {
            itemID = itemID - 3;
        }

        return itemID;
    }

    /// <summary>
    /// Runs when the buy dialog closes and re-enables the turntable drag that OnButtonBuy turned
    /// off.
    /// </summary>
    private void OnDialogClose()
    {
        if (att) {
            att.isDragable = true;
        }
    }

    /// <summary>
    /// Type 0 brings in the button panel and sends the select panel out; any other value does the
    /// reverse.
    /// </summary>
    private void ChangePanel(int type)
    {
        if (type == 0)
        {
            this.iop_Btn.InStart();
            this.iop_Select.OutStart(true);
        }
        else
        {
            this.iop_Btn.OutStart(true);
            this.iop_Select.InStart();
        }
    }

    /// <summary>
    /// Labels are refreshed before the checks, so a negative id still resets them. The model
    /// preview runs only for items unlocked at the player's level.
    /// </summary>
    private void OnSelectItem(int id)
    {
        bool flag = false;
        // 選択されたアイテムIDの保存
        this.selectitemid = id;
        // 装備時の装備パラメータの表示
        this.UpdateParamsSelectDisp();
        // 不正な番号が入っていたら終了処理
        if (id < 0) {
            return;
        }
		
        // アイテムの必要レベルを取得
        int itemNeededLevel = ItemDataForAvater.getWeaponUnlockLevel(this.current_type, id);
        // 必要レベルに達しているかチェック
        if ((itemNeededLevel < 0) || (itemNeededLevel > GameResData.lv)) {
            return;
        }
        // A weapon is previewed with the equipped armor, and armor is previewed with the equipped
        // slot-0 weapon. Any type other than 0 or 3 leaves the model unchanged.
        switch (this.current_type)
        {
            case 0:
                // チェック
                flag = (this.avatarModel.weaponId != ItemDataForAvater.getWeaponModel(this.selectitemid)) || (this.avatarModel.bouguId != ItemDataForAvater.getArmorModel(this.equipid[3]));
                // 右手の装備
                this.avatarModel.weaponId = ItemDataForAvater.getWeaponModel(this.selectitemid);
                // メンバ変数に鎧の服装IDを代入
                this.avatarModel.bouguId = ItemDataForAvater.getArmorModel(this.equipid[3]);
                if (this.equipid[3] < 0) {
                    this.avatarModel.clothId = GameResData.avaterData.clothId;
                }
                break;
				
            case 3:
                // チェック
                flag = (this.avatarModel.weaponId != ItemDataForAvater.getWeaponModel(this.equipid[0])) || (this.avatarModel.bouguId != ItemDataForAvater.getArmorModel(this.selectitemid));
                this.avatarModel.weaponId = ItemDataForAvater.getWeaponModel(this.equipid[0]);
                this.avatarModel.bouguId = ItemDataForAvater.getArmorModel(this.selectitemid);
                if (this.selectitemid < 0) {
                    this.avatarModel.clothId = GameResData.avaterData.clothId;
                }
                break;
        }

        
        // A changed model id starts a full reload: step 20 for weapons, which waits for
        // OnAvatarLoad, or step 10 for armor. An unchanged weapon only replays the attack, and
        // only if no reload is running and attack is not already playing.
        if (flag)
        {
            if (this.current_type != 3)
            {
                this.step = 20;
            }
            else
            {
                this.step = 10;
            }
        }
        else if ((((this.current_type != 3) && (this.step == 0)) && !this.avatarModel.animationRoot.IsPlaying("attack")))
        {
            this.avatarModel.animationRoot.Play("attack");
            this.avatarModel.animationRoot.PlayQueued("idle");
        }
    }

    /// <summary>
    /// Opens the info window for the selected list item; the handlers below open it for the
    /// equipped item of each slot. All of them turn off turntable drag until OnInfoWindowEnd.
    /// </summary>
    private void OnSelectItemInfo()
    {
        this.infoWindow.InStart(this.current_type, this.selectitemid);
        if(att) {
            att.isDragable = false;
        }

    }

    private void OnWeaponRInfo()
    {
        this.infoWindow.InStart(0, this.equipid[0]);
        if(att) {
            att.isDragable = false;
        }
        
    }

    private void OnWeaponSInfo()
    {
        this.infoWindow.InStart(1, this.equipid[1]);
        if(att) {
            att.isDragable = false;
        }
    }

    private void OnWeaponHInfo()
    {
        this.infoWindow.InStart(2, this.equipid[2]);
        if(att) {
            att.isDragable = false;
        }
    }

    private void OnArmorInfo()
    {
        // 鎧情報
        this.infoWindow.InStart(3, this.equipid[3]);
        if(att) {
            att.isDragable = false;
        }
    }

    private void OnInfoWindowEnd()
    {
        if(att) {
            att.isDragable = true;
        }
    }

    // 右に表示するParam
    private void UpdateParamTypeSelDisp()
    {
        // Shows the equipped totals with a diff of 0, so no arrows appear: label 0 gets KOUGEKI,
        // label 1 gets BOUGYO and label 2 gets TAIRYOKU.
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        this.getItemParamEquipSum(this.current_paramtype, ref num, ref num2, ref num3);

        this.paramLabels[0].SetAvatarParam(num2, 0);
        this.paramLabels[1].SetAvatarParam(num3, 0);
        this.paramLabels[2].SetAvatarParam(num, 0);
        // 武器属性
        this.goEquipWeaponIcon.GetComponent<UISprite>().spriteName = ItemDataForAvater.GetAttrbuteIconSpriteName(ItemDataForAvater.getWeaponType(this.equipid[0]));
    }

    

    /// <summary>
    /// Loads work_temp from the selection, or from the equipped item of current_type when nothing
    /// is selected. The equip button is enabled only when the level requirement is met and the item
    /// is not yet owned.
    /// </summary>
    private void UpdateParamsSelectDisp()
    {   
        int selDataIndex = this.selectitemid;
        if (selDataIndex < 0)
        {
            this.work_temp_TAIRYOKU = this.work_equip_TAIRYOKU[this.current_type];
            this.work_temp_KOUGEKI = this.work_equip_KOUGEKI[this.current_type];
            this.work_temp_BOUGYO = this.work_equip_BOUGYO[this.current_type];
            this.ip.setButtonEquipOnOff(false);
        }
        else
        {
            ItemDataForAvater.getItemParam(selDataIndex, this.current_type, ref this.work_temp_TAIRYOKU, ref this.work_temp_KOUGEKI, ref this.work_temp_BOUGYO);
			
            ip.OnSelectCheck();
			
			// 装備ボタンのオンオフ
            ip.setButtonEquipOnOff((GameResData.lv >= ItemDataForAvater.getWeaponUnlockLevel(this.current_type, selDataIndex)) && !ip.getIdat().isHaveWeaponArmor(this.current_type, selDataIndex));
        }
      
        int num = 0;
        int num2 = 0;
        int num3 = 0;
		
		// 選択されているパネルによる判定
        if (this.current_type == 3)
        {
            // TAIRYOKU shows the preview total: base plus the selected item plus the equipped slot
            // that is not replaced, which is current_paramtype for armor and slot 3 for weapons.
            num = (this.work_base_TAIRYOKU + this.work_temp_TAIRYOKU) + this.work_equip_TAIRYOKU[this.current_paramtype];
            num2 = (this.work_base_KOUGEKI + this.work_temp_KOUGEKI) + this.work_equip_KOUGEKI[this.current_paramtype];
            num3 = (this.work_base_BOUGYO + this.work_temp_BOUGYO) + this.work_equip_BOUGYO[this.current_paramtype];
            num2 = this.work_equip_KOUGEKI[this.current_paramtype];
            num3 = this.work_equip_BOUGYO[3];
        }
        else
        {
            num = (this.work_base_TAIRYOKU + this.work_temp_TAIRYOKU) + this.work_equip_TAIRYOKU[3];
            num2 = (this.work_base_KOUGEKI + this.work_temp_KOUGEKI) + this.work_equip_KOUGEKI[3];
            num3 = (this.work_base_BOUGYO + this.work_temp_BOUGYO) + this.work_equip_BOUGYO[3];
            num2 = this.work_equip_KOUGEKI[this.current_type];
            num3 = this.work_equip_BOUGYO[3];
        }
        // Each diff is the selected item's stat minus that of the equipped item of current_type.
        // For example, an equipped KOUGEKI of 10 against a selected 15 gives 5 and an up arrow.
        this.paramLabels[0].SetAvatarParam(num2, this.work_temp_KOUGEKI - this.work_equip_KOUGEKI[this.current_type]);
        this.paramLabels[1].SetAvatarParam(num3, this.work_temp_BOUGYO - this.work_equip_BOUGYO[this.current_type]);
        this.paramLabels[2].SetAvatarParam(num, this.work_temp_TAIRYOKU - this.work_equip_TAIRYOKU[this.current_type]);
    }

    /// <summary>
    /// Sums the base stats, the armor in slot 3, and weapon slot type unless type is 3, so armor is
    /// never added twice. For example, type 0 gives base plus slot 3 plus slot 0.
    /// </summary>
    private void getItemParamEquipSum(int type, ref int t, ref int k, ref int b)
    {
        t = this.work_base_TAIRYOKU;
        k = this.work_base_KOUGEKI;
        b = this.work_base_BOUGYO;
        int num = 3;
        t = t + this.work_equip_TAIRYOKU[num];
        k = k + this.work_equip_KOUGEKI[num];
        b = b + this.work_equip_BOUGYO[num];
		
        if (type != 3)
        {
            num = type;
            t = t + this.work_equip_TAIRYOKU[num];
            k = k + this.work_equip_KOUGEKI[num];
            b = b + this.work_equip_BOUGYO[num];
        }
    }

    /// <summary>
    /// Raises the active tab to y 198 and lowers the rest to 190, tints the active tab white and
    /// the others grey, shows its panel in ip, and arms the deferred auto-selection.
    /// </summary>
    private void updateSelectPanelTab(int tab)
    {
        Vector3 v;
		
        v = default(Vector3);
        v = this.tabEqAllBtn.transform.localPosition;
        v.y = (tab == 4) ? 198 : 190;
        this.tabEqAllBtn.transform.localPosition = v;
		
        v = this.tabEqRBtn.transform.localPosition;
        v.y = (tab == 0) ? 198 : 190;
        this.tabEqRBtn.transform.localPosition = v;
		
        v = this.tabEqSBtn.transform.localPosition;
        v.y = (tab == 1) ? 198 : 190;
        this.tabEqSBtn.transform.localPosition = v;
		
        v = this.tabEqHBtn.transform.localPosition;
        v.y = (tab == 2) ? 198 : 190;
        this.tabEqHBtn.transform.localPosition = v;
        
        v = this.tabEqABtn.transform.localPosition;
        v.y = tab == 3 ? 198 : 190;
        this.tabEqABtn.transform.localPosition = v;
		
        this.SetCol(tabEqAllBtn, (tab == 4) ? Color.white : new Color(0.4705882f, 0.4705882f, 0.4705882f));
        this.SetCol(tabEqRBtn, (tab == 0) ? Color.white : new Color(0.4705882f, 0.4705882f, 0.4705882f));
        this.SetCol(tabEqSBtn, (tab == 1) ? Color.white : new Color(0.4705882f, 0.4705882f, 0.4705882f));
        this.SetCol(tabEqHBtn, (tab == 2) ? Color.white : new Color(0.4705882f, 0.4705882f, 0.4705882f));
        this.SetCol(tabEqABtn, (tab == 3) ? Color.white : new Color(0.4705882f, 0.4705882f, 0.4705882f));
		
        this.ip.SetSelectPanel(tab, true);
        this.panelSelectStep = 2;
        this.ip.OffSelectCheck();
    }

    private void OnEqTabBtnAll()
    {
    }

    /// <summary>
    /// Clicking the tab that is already active is ignored. R, S and H all set current_type to 0, so
    /// they share the weapon stats and preview handling.
    /// </summary>
    private void OnEqTabBtnR()
    {
        if (this.lastWTab == 0)
        {
            return;
        }
        this.current_type = 0;
        this.lastWTab = 0;
        this.updateSelectPanelTab(this.lastWTab);
    }

    private void OnEqTabBtnS()
    {
        if (this.lastWTab == 1) {
            return;
        }
        this.current_type = 0;
        this.lastWTab = 1;
        this.updateSelectPanelTab(this.lastWTab);
    }

    private void OnEqTabBtnH()
    {
        if (this.lastWTab == 2)
        {
            return;
        }
        this.current_type = 0;
        this.lastWTab = 2;
        this.updateSelectPanelTab(this.lastWTab);
    }

    private void OnEqTabBtnA()
    {
        if (this.lastWTab == 3)
        {
            return;
        }
        // current_type is set after the tab refresh. The auto-selection that reads it runs in a
        // later Update, so it already sees 3.
        this.lastWTab = 3;
        this.updateSelectPanelTab(this.lastWTab);
        this.current_type = 3;
    }

    /// <summary>
    /// Applies the colour to every UIWidget under the tab, including any on the tab object itself.
    /// </summary>
    private void SetCol(GameObject go, Color col)
    {
        UIWidget[] widgetArray = go.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < widgetArray.Length;i++)
        {
            widgetArray[i].color = col;
        }
    }  
}
