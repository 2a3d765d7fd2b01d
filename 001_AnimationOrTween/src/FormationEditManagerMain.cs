/*
 * Runs a deck formation editing screen. It keeps working copies of five decks with eight unit
 * slots each, built from GameResData.deckData. The player picks cells on a 3D field, adds, removes
 * or auto-fills units, and the decks are then written back to GameResData and uploaded through
 * DB_DeckData. Each frame, Update advances three independent counters: step drives opening and
 * closing, state decides which sub-screen handles touches, and savestep tracks the upload; after
 * that the field pose is interpolated. FormationEditStart must be called before anything moves off
 * step 0, and the screen can only be ended at step 20 with no upload pending.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

public class FormationEditManagerMain : MonoBehaviour {
    /// <summary>
    /// Indexed by deck number 0–4. In each Deck, UnitID holds the unit id and HaveUnitID holds the
    /// position of that unit in myFormationData.HaveU; -1 marks an empty slot in both.
    /// </summary>
    private Deck[] work = new Deck[5]; // 編成の作業中データ
    /// <summary>
    /// Written by the raycast in getTouchCellNo on every touch test.
    /// </summary>
    public RaycastHit hit;

    // 全体のInOut
    public InOutPanelUnion iop_main;

    public InOutPanelUnion iop_base;
    public InOutPanelUnion iop_uchg;
    public InOutPanelUnion iop_u_type1;

    public DialogInOut dio_unitinfo; // ユニット情報ダイアログ
    public UnitMakeInfo mUnitInfo;

    // 編成画面側の編成場フィールド
    public GameObject Field3D;
    /// <summary>
    /// Euler angles and local positions of Field3D for poses A, B and C. StartField3DRotate copies
    /// one pair of them into q0/q1 and p0/p1.
    /// </summary>
    private Vector3 FieldQ_A = new Vector3(326.8f, 45.8f, 332.6f);
    private Vector3 FieldQ_B = new Vector3(300, 0, 0);
    private Vector3 FieldQ_C = new Vector3(300, 0, 0);
    private Vector3 FieldP_A = new Vector3(-2.5f, 1.46f, 11.0f);
    private Vector3 FieldP_B = new Vector3(-1.9f, 1.63f, 12.5f);
    private Vector3 FieldP_C = new Vector3(-1.158f, 1.89f, 15.6f);
    /// <summary>
    /// Values interpolated into centerX of both PerspectiveOffCenter cameras while the field moves
    /// between poses A and B.
    /// </summary>
    private float cameraCenterX_A = 0;		// A時の横幅
    private float cameraCenterX_B = 0.073f;	// B時の横幅
    private float camCX_0;
    private float camCX_1;
    /// <summary>
    /// Length of a pose transition in seconds. Its inverse is cached in Start, so a later change
    /// here also needs Field3DRotTermInv recomputed.
    /// </summary>
    public float Field3DRotTerm = 0.5f;
    private Vector3 p0, p1;
    private Quaternion q0, q1;
    /// <summary>
    /// Time elapsed in the current transition. It is clamped to Field3DRotTerm, and once it reaches
    /// that value the transforms stop being written.
    /// </summary>
    private float timecount = 0.0f;
    private float Field3DRotTermInv;

    /// <summary>
    /// Sub-screen counter: 0 idle, 50–51 unit-change view (touch selects cells), 60–62 base view
    /// (touch opens unit info).
    /// </summary>
    private int state = 0;
    /// <summary>
    /// Screen sequence counter: 0 idle, 10–13 opening, 20 editing, 30–31 closing.
    /// </summary>
    private int step = 0;

    /// <summary>
    /// current_deck is the deck shown and edited. battle_deck is the one stored in
    /// GameResData.deckId and marked as used.
    /// </summary>
    private int current_deck = 0;   // 編集中
    private int battle_deck = 0;    // 出撃で使用

    public Camera fieldcamera;
    public SetField theSetField;
    public UnitPanelsCtrl unitpanel;
    /// <summary>
    /// Index into the field cells (0 up to nx*nz-1), not a slot number; FieldPattern converts one
    /// to the other.
    /// </summary>
    private int selectCellNo = -1;  // 作業中編成配列でのindex. 無しは-1
    public GameObject BattleUseBtn;
    /// <summary>
    /// Set by OnHover3DIcon. While it is true, touches on the field are ignored so that tapping an
    /// icon does not also pick a cell.
    /// </summary>
    private bool onhover_3dIcon = false;
    public GameObject goBackButton;
    public PerspectiveOffCenter cameraPOC_Model;
    public PerspectiveOffCenter cameraPOC_GUI;

    public UIPopupListCustom popup0;
    public UIPopupListCustom popup1;
    public UILabel popup0_label;
    public UILabel popup1_label;

    private float timecount2 = 0;
    //参照追加
    public DialogInOut costOverDialog;

    /// <summary>
    /// Re-read in InitWork. It is the cost limit checked by OnUnitReturn, OnCloseBtn and OnOsusume.
    /// </summary>
    int costMax = GameResData.deckCost;

    // 追加info dialog
    public UnityEngine.Transform gaugeObj;

    public DB_DeckData dbDeckAccess = null; // アップロード用.
    /// <summary>
    /// Upload counter: 0 idle, 10 start upload on the next Update, 11 wait for DB_DeckData to
    /// finish.
    /// </summary>
    int savestep = 0;

    private  FormationData myFormationData;

    public GameObject indicator;
    public AudioClip Se39;
    public AudioClip se02;
    private DB_BattleUnitData db_battleUnitData = null;

    public GameObject unitMakeinfo;
    public GameObject prefabUnitMakeinfo;
    public GameObject gobjCloseButton;

    public UILabel labelUnitInfoName;
    public UILabel labelUnitInfoLv;
    public UILabel labelUnitInfoAtk;
    public UILabel labelUnitInfoDef;
    public UILabel labelUnitInfoAP;
    public UILabel labelUnitInfoCost;
    public UILabel labelUnitInfoSpName;
    public UILabel labelUnitInfoSpCond;
    public UISprite spriteUnitInfoPortrait;

    public UILabel labelDeckName;
    public UILabel labelDeckAtk;
    public UILabel labelDeckDef;
    public UILabel labelDeckCost;

    //-----------------------------------------

    // Use this for initialization
    void Start() {
        // Maps each of the 15 field cells to a 1-based slot number, with 0 meaning no unit stands
        // there. Cells 0–3 show slots 5–8 (indexes 4–7), cells 5–8 show slots 1–4, and cells 4 and
        // 9–14 stay empty.
        int[,] data = new int[, ]{
				{
			5,6,7,8,0, 1,2,3,4,0, 0,0,0,0,0,
			}
        };
        // A FormationData component must sit on the same GameObject; InitWork and most handlers
        // dereference it.
        myFormationData = this.gameObject.GetComponent<FormationData>();
        int nPattern = 1;
        int nSize = 15;
        // Only one pattern is built, and every later lookup reads pattern 0.
        myFormationData.FieldPattern = new int[nPattern, nSize];
        for (int pattern = 0; pattern < nPattern; pattern++) {
            for (int i = 0; i < nSize; i++) {
                myFormationData.FieldPattern[pattern, i] = data[pattern, i];
            }
        }
        dbDeckAccess = GetComponent<DB_DeckData>();
        
        Field3DRotTermInv = 1.0f / Field3DRotTerm;
        // Must run after myFormationData is assigned, because it reads HaveU.
        InitWork();
        savestep = 0;
    }

    private void InitWork() {
        // For each deck and slot, HaveU is searched for the entry whose index equals the id stored
        // in GameResData.deckData. A match stores both the HaveU position and its unitID. If
        // several entries match, the last one wins.
        costMax = GameResData.deckCost;
        for (int deck = 0; deck < 5; deck++) {
            if (work[deck] == null) {
                work[deck] = new Deck(deck);
            }
            // １編成中のユニットid
            for (int u = 0; u < 8; u++) {
                for (int i = 0; i < myFormationData.HaveU.Length; i++) {
                    // 現在持ってる番号と一致するなら代入.
                    if (myFormationData.HaveU[i].index == GameResData.deckData[deck].units[u]) {
                        work[deck].HaveUnitID[u] = i;
                        work[deck].UnitID[u] = myFormationData.HaveU[i].unitID;
                    }
                }
            }
            // -1の箇所詰める
            for (int i = 0, n = 8; i < n; i++) {
                if (work[deck].UnitID[i] == -1) {
                    for (int j = i; j < n - 1; j++) {
                        work[deck].UnitID[j] = work[deck].UnitID[j + 1];
                        work[deck].HaveUnitID[j] = work[deck].HaveUnitID[j + 1];
                    }
                    work[deck].UnitID[n - 1] = -1;
                    work[deck].HaveUnitID[n - 1] = -1;
                }
            }
        }

        // Editing starts on the deck that is currently used for battle.
        battle_deck = GameResData.deckId;
        current_deck = battle_deck;
    }

    // inspector で設定してない場合, 自力で探してくる (シーンに持ってくるだけだし)
    private void InitRefs() {
        // Always replaced with this object's own component, unlike the references below, which are
        // only searched for when the inspector left them null. GameObject.Find only returns active
        // objects.
        iop_main = GetComponent<InOutPanelUnion>();
        // 画面全体を構成するUIpanel群は 編成ベース,ユニット変更の2つに分かれている
        // 一つのパネルにまとめるのは PanelMaxNumber=5を超えたため
        if (null == iop_base) {
            GameObject go = GameObject.Find("BasePanels");
            if (go) {
                iop_base = go.GetComponent<InOutPanelUnion>();
            }
        }
        if (null == iop_uchg) {
            GameObject go = GameObject.Find("UnitSetPanels");
            if (go) {
                iop_uchg = go.GetComponent<InOutPanelUnion>();
            }
        }
        if (null == iop_u_type1) {
            GameObject go = GameObject.Find("WType1InOut");
            if (go) {
                iop_u_type1 = go.GetComponent<InOutPanelUnion>();
            }
        }
        if (null == unitpanel) {
            GameObject go = GameObject.Find("UnitPanelsControl");
            if (go) {
                unitpanel = go.GetComponent<UnitPanelsCtrl>();
            }
        }
        if (null == theSetField) {
            GameObject go = GameObject.Find("FormationEditField");
            if (go) {
                theSetField = go.GetComponent<SetField>();
            }
        }
        if (null == fieldcamera) {
            GameObject go = GameObject.Find("Main Camera");
            if (go) {
                fieldcamera = go.GetComponent<Camera>();
            }
        }
        if (null == Field3D) {
            GameObject go = GameObject.Find("FormationEditField");
            if (go) {
                Field3D = go;
            }
        }
        if (null == BattleUseBtn) {
            GameObject go = GameObject.Find("Button_SetButtleUse");
            if (go) {
                BattleUseBtn = go;
            }
        }

        // ボタンの参照
        if(null != unitpanel) {
            // Passes the same array instance, so the panel sees later slot edits without another
            // call.
            unitpanel.SetDeckReference(work);
        }
    }

    // 編成の進行
    void Update() {
        switch (step) {
        case 0:
            break;
        case 10:
            // Waits one frame before InitRefs runs.
            step = 11;
            break;
        case 11:
            InitRefs(); // おまじない
            iop_main.SetOn();
            step = 12;
            break;
        case 12:
            iop_base.SetOn();
            iop_uchg.SetOff();
            // Type 4 falls into the final branch, so both ends are pose A and the field is set to
            // pose A over the term.
            StartField3DRotate(4);
            SelectorRoot sr = null;
            GameObject goSr = GameObject.Find("FormSelect");
            if (goSr) {
                sr = goSr.GetComponent<SelectorRoot>();
                if (sr) {
                    // Highlights the deck being edited in the deck selector.
                    sr.SetSelectedId(current_deck);
                }
            }
            step = 13;
            // Starts the base-view state flow that runs alongside the rest of the opening.
            state = 60;
            break;
        case 13:
            // Unit GUI for the field is only drawn once the main panel reports it is fully in.
            if (iop_main.IsOn()) {
                theSetField.SetUnitGUIAll(work[current_deck], 1);
                step = 20;
            }
            break;
        case 20:
            //	保存を待つ【FormationEditEnd()】
            break;
        case 30:
            // Closing waits for any running upload. When savestep is back at 0 and step is still
            // 30, the next frame closes the menu and starts map loading.
            if (savestep != 0) {
                break;
            }
            step = 31;
            break;
        case 31:
            MenuCommon.CloseUnitFormationEdit();
            SeqList.Map.EntryLoading(true);
            step = 0;
            break;
        }
        switch (state) {
        case 0:
            break;
        case 50:
            // Waits for the panel swap started by OnUnitChange to finish, then clears the
            // selection and shows the back button.
            if (iop_base.IsOff() && iop_uchg.IsOn()) {
                selectCellNo = -1;
                EnableButton(goBackButton, true);
                state = 51;
            }
            break;
        case 51:

            if (TouchEX.IsDownBegan(0)) {
                if (!onhover_3dIcon) {
                    int cellno = getTouchCellNo();
                    // -2 (the ray hit nothing) is ignored and the selection is kept. -1 (hit
                    // outside the grid) clears the selection.
                    if (cellno >= -1) {
                        if (cellno >= 0) {		// もしもcellnoが0以上であった場合、
                            int fdp = myFormationData.FieldPattern[0, cellno];
                            // Cells with no slot, or whose slot is empty, count as outside, so
                            // tapping them deselects.
                            if (fdp == 0) {	// もしもfdpがユニットの配置されていないマスであった場合、
                                cellno = -1;		// cellnoにフィールド以外に対応するデータをいれてあげる
                            }
                            if (0 < fdp && work[current_deck].UnitID[fdp - 1] == -1) {	//もしもfdpが１以上であり、現在の編成場所にユニットidが入っていない場合
                                cellno = -1;	// cellnoにフィールド以外に対応するデータをいれてあげる
                            }
                        }
                        // Selection GUI and sound are only updated when the picked cell changes.
                        // Tapping the same cell again does nothing on touch down.
                        if (selectCellNo != cellno) {
                            theSetField.ClearOneUnitGUI(work[current_deck], selectCellNo);
                            onhover_3dIcon = false;
                            //	現在位置の選択状態のセルを解除する
                            theSetField.SetSelectCell(work[current_deck], selectCellNo, false);
                            // 新しい位置のセルを選択状態にする
                            if (cellno >= 0) {
                                theSetField.SetSelectCell(work[current_deck], cellno, true);
                                NGUITools.PlaySound(Se39);
                            }

                            selectCellNo = cellno;
                        }
                    }
                }
            }
            if (TouchEX.IsUpBegan(0)) {
                if (0 <= selectCellNo) {
                    theSetField.SetOneUnitGUI(work[current_deck], selectCellNo, 0);
                    // CellOf15ToCellId returns a 1-based slot number here, hence the -1, and the
                    // panel is told which owned unit that slot holds.
                    unitpanel.SetSelect(work[current_deck].HaveUnitID[theSetField.CellOf15ToCellId(selectCellNo, 0) - 1]);
                }
            }
            break;
        case 60:
            // Runs as soon as the base panel starts coming in, so the battle marker, deck mark,
            // back button and battle-use button are updated before it is fully visible.
            if (!iop_base.IsOff()) {
                UpdateBtlEffectParam(-1);
                UpdateBtlSelectForm();
                EnableButton(goBackButton, false);
                ChangeBattleUseBtn();
                state = 61;
            }
            break;
        case 61:
            if (iop_base.IsOn() && iop_uchg.IsOff()) {
                state = 62;
            }
            break;
        // selectCell===-1の時のみ
        case 62:
            // Touches are ignored while the unit info dialog or a DB error dialog is open.
            if (!dio_unitinfo.IsOn()) {
                if (dbDeckAccess.isErrorDialogOpen()) {
                    break;
                }
                if (TouchEX.IsDownBegan(0)) {
                    if (!onhover_3dIcon) {
                        int cellno = getTouchCellNo();
                        // Cells whose slot is empty are turned into -1. Cells with pattern 0 pass
                        // this check but are filtered out by val > 0 below.
                        if (cellno >= 0) {		// もしもcellnoが0以上であった場合、
                            int fdp = myFormationData.FieldPattern[0, cellno];
                            if (0 < fdp && work[current_deck].UnitID[fdp - 1] == -1) {	//もしもfdpが１以上であり、現在の編成場所にユニットidが入っていない場合
                                cellno = -1;	// cellnoにフィールド以外に対応するデータをいれてあげる
                            }
                        }
                        if (cellno >= 0) {
                            int val = myFormationData.FieldPattern[0, cellno];
                            if (val > 0) {
                                // val is the 1-based slot, which UpdateBtlEffectParam turns into a
                                // unit info dialog.
                                UpdateBtlEffectParam(val);
                                NGUITools.PlaySound(Se39);
                            }
                        }
                    }
                }
            }
            break;
        }
        // アップロード中にエラーが発生した時の処理を組み込む.
        switch (savestep) {
        case 0:
            break;
        case 10:	 // 保存しに行った
            if (dbDeckAccess) {
                dbDeckAccess.Upload();
                indicator.GetComponent<LoadingIndicator>().setActive(true, false);
            }
            savestep = 11;
            break;
        case 11:	// 保存完了.
            // When the upload finishes with an error code other than 1, step is set back to 20, so
            // a close waiting at step 30 returns to editing. With code 1, step is left alone and a
            // pending close goes on to 31. The indicator is hidden either way.
            if (dbDeckAccess && dbDeckAccess.IsUploadFinish()) {
                if (dbDeckAccess.GetErrorCode() != 1) {
                    step = 20;
                }
                indicator.GetComponent<LoadingIndicator>().setActive(false, false);
                savestep = 0;
            }
            break;
        }
        // Runs after the three counters, so a transition started in this frame already advances in
        // this frame.
        UpdateField3DRotate();
    }


    //タッチ判定用関数
    private int getTouchCellNo() {
        // Uses the position of touch 0 with z set to 0 for ScreenPointToRay.
        Vector3 screenPoint = new Vector3(	TouchEX.GetPos(0).x,
            TouchEX.GetPos(0).y,
            0);

        Ray ray = fieldcamera.ScreenPointToRay(screenPoint);
        // Any collider within 1000 units counts. The hit point is moved into Field3D local space,
        // where the grid runs along +x and −z with one unit per cell.
        if (Physics.Raycast(ray, out hit, 1000.0f)) {
            Vector3 pointH = Field3D.transform.worldToLocalMatrix.MultiplyPoint(hit.point);
            if (pointH.x < 0)
                return -1;
            if (pointH.z > 0)
                return -1;
            // Example: local point (2.3, 0, -1.7) gives column 2 and row 1, so the cell is 2 +
            // 1*nx. Points left of x 0, in front of z 0 or past nx/nz return -1.
            int noW = (int)Mathf.Floor(pointH.x);
            if (noW >= FormationData.nx)
                return -1;
            int noH = (int)Mathf.Floor(-pointH.z);
            if (noH >= FormationData.nz)
                return -1;
            int no = noW + noH * FormationData.nx;
            if (0 <= no && no < FormationData.nx * FormationData.nz)
                return no;
            return -1;
        }
        // -2 is kept apart from -1 so the unit-change touch code can tell a miss of all colliders
        // from a hit outside the grid.
        return -2;
    }

    //編成場面の回転はじめ(引数は回転のタイプ。デバッグ用に５つつくらせてる)
    private void StartField3DRotate(int type) {
        //					 上(デフォルト) 右(ユニット選択) 左(顔アイコン選択)
        if (type == 0) {
            // Type 0 goes from A to B and shifts the camera center to 0.073. Type 1 is the
            // reverse, type 2 goes from A to C, type 3 from C to A, and any other value holds at
            // A. Each branch resets timecount so the transition restarts from its start pose.
            q0.eulerAngles = FieldQ_A;
            q1.eulerAngles = FieldQ_B;
            p0 = FieldP_A;
            p1 = FieldP_B;
            camCX_0 = cameraCenterX_A;
            camCX_1 = cameraCenterX_B;		// X/Yは16/9
            timecount = 0.0f;
        } else if (type == 1) {
            q0.eulerAngles = FieldQ_B;		// 復帰
            q1.eulerAngles = FieldQ_A;
            p0 = FieldP_B;
            p1 = FieldP_A;
            camCX_0 = cameraCenterX_B;		// X/Yは16/9
            camCX_1 = cameraCenterX_A;
            timecount = 0.0f;
        } else if (type == 2) {
            q0.eulerAngles = FieldQ_A;
            q1.eulerAngles = FieldQ_C;
            p0 = FieldP_A;
            p1 = FieldP_C;
            camCX_0 = cameraCenterX_A;
            camCX_1 = cameraCenterX_A;
            timecount = 0.0f;
        } else if (type == 3) {
            q0.eulerAngles = FieldQ_C;
            q1.eulerAngles = FieldQ_A;
            p0 = FieldP_C;
            p1 = FieldP_A;
            camCX_0 = cameraCenterX_A;
            camCX_1 = cameraCenterX_A;
            timecount = 0.0f;
        } else {						// 通常の時
            q0.eulerAngles = FieldQ_A;
            q1.eulerAngles = FieldQ_A;
            p0 = FieldP_A;
            p1 = FieldP_A;
            camCX_0 = cameraCenterX_A;
            camCX_1 = cameraCenterX_A;
            timecount = 0.0f;
        }
    }

    //編成場面の回転（step で呼ばれる）
    private void UpdateField3DRotate() {
        if (null == Field3D) {
            return;
        }
        // t = timecount * Field3DRotTermInv goes from 0 to 1. For example, with a term of 0.5 and
        // a deltaTime of 0.1, t is 0.2 after the first frame. Rotation, position and both camera
        // centers use the same t.
        if (timecount < Field3DRotTerm) {
            timecount += Time.deltaTime;
            if (timecount > Field3DRotTerm) {
                timecount = Field3DRotTerm;
            }
            Quaternion q = Quaternion.Slerp(q0, q1, timecount * Field3DRotTermInv);
            Field3D.transform.localRotation = q;
            Field3D.transform.localPosition = Vector3.Lerp(p0, p1, timecount * Field3DRotTermInv);
            cameraPOC_Model.centerX = cameraPOC_GUI.centerX = Mathf.Lerp(camCX_0, camCX_1, timecount * Field3DRotTermInv);
        }
    }

    // 自作ダイアログを閉じるカードの関連メソッドinspectorでダイアログに設置
    private void unitInfoCloseCall() {
    }

    private void UpdateBtlEffectParam(int id) {
        GameObject go = GameObject.Find("IsBattleUsed");
        if (go != null) {
            // The IsBattleUsed marker sits at its origin for the battle deck and is moved to x
            // -10000 for any other deck.
            if (current_deck == battle_deck) {
                go.transform.localPosition = new Vector3(0, 0, 0);
            } else {
                go.transform.localPosition = new Vector3(-10000, 0, 0);
            }
        }
        // id is a 1-based slot. An empty slot passes -1 to OpenInfo, which then does nothing.
        if (id > 0) {
            OpenInfo(work[current_deck].HaveUnitID[id - 1]);
        }
    }

    private void UpdateBtlSelectForm() {
        GameObject go = GameObject.Find("DeckSetMark");
        // Button names are 1-based; for example, battle_deck 2 looks up "FormSelBtn3", and the
        // DeckSetMark is placed on it.
        string name2 = "FormSelBtn" + (battle_deck + 1).ToString();
        GameObject go2 = GameObject.Find(name2);
        if (go2 != null && go != null) {
            go.transform.position = go2.transform.position;
        }
        if (current_deck == battle_deck) {
            go = GameObject.Find("IsBattleUsed");
            if (go != null) {
                go.transform.localPosition = new Vector3(0, 0, 0);
            }
        } else {
            go = GameObject.Find("IsBattleUsed");
            if (go != null) {
                go.transform.localPosition = new Vector3(-10000, 0, 0);
            }
        }
    }

    private void UpdateUnitFill(int deckNo) {
        int i;
        bool b = true;
        // filled ends true only if every cell that FieldPattern maps to a slot has a unit in the
        // current deck. With the pattern from Start, that means all eight slots.
        for (i = 0; i < FormationData.nx * FormationData.nz; i++) {
            int val = myFormationData.FieldPattern[0, i];
            if (0 < val && 0 > work[current_deck].UnitID[val - 1]) {
                b = false;
                break;
            }
        }
        work[current_deck].filled = b;
    }

    // mainにも同じものがある
    private bool isExistingUnitInDeck(int deckNo) {
        // True as soon as any slot shown on the field holds a unit id of 0 or more in the current
        // deck.
        for (int i = 0; i < FormationData.nx * FormationData.nz; i++) {
            int val = myFormationData.FieldPattern[0, i];
            if (0 < val && 0 <= work[current_deck].UnitID[val - 1]) {
                return true;
            }
        }
        return false;
    }

    // mainにも同じものがある
    private bool isExistingUnitInDeck2(int deckNo) {
        for (int i = 0; i < 8; i++) {
            Debug.Log(work[deckNo].UnitID[i]);
            // 編成の編成場所にユニットidが記載されているか
            if (0 <= work[battle_deck].UnitID[i]) {
                return true;
            }
        }
        return false;
    }

    /**************/
    /*   外部から */
    /**************/
    //編成　開始
    public void FormationEditStart() {
        // Ignored unless the screen is idle, so repeated calls while it is open change nothing.
        if (step == 0) {
            step = 10;
        }
    }

    //编辑 结束
    public void FormationEditEnd() {
        // Only accepted while editing with no upload running. Decks are copied into GameResData
        // first, and then savestep 10 makes the next Update upload them while step 30 waits.
        if (step == 20 && savestep == 0) {
            step = 30;
            timecount2 = 0.05f;
            SaveDeckAll();
            savestep = 10;
            MissionClearCounter mcc = MissionClearCounter.GetInstance();
            if (mcc) {
                mcc.ClearCheck_UnitEdit();
            }
        }
    }


    public void FormationEditEnd2() {
        // Same closing path as FormationEditEnd, but nothing is copied or uploaded; with savestep
        // at 0, step 30 goes on to 31 on the next frame.
        if (step == 20 && savestep == 0) {
            step = 30;
            timecount2 = 0.05f;
            savestep = 0;
            MissionClearCounter mcc = MissionClearCounter.GetInstance();
            if (mcc) {
                mcc.ClearCheck_UnitEdit();
            }
        }
    }

    public int getStep() {
        return step;
    }

    //このデッキをマイルームのメイン編成にする
    public void OnUseBattle() {
        // Ignored while an upload runs. The deck id is written to GameResData before the upload is
        // started.
        if (savestep == 0) {
            battle_deck = current_deck;
            SaveUseDeckId(battle_deck);
            savestep = 10;
            UpdateBtlSelectForm();
        }
    }

    //ユニット変更（ユニット選択フィールドへ移動）
    public void OnUnitChange() {
        // Swaps the base panels out and the unit-change panels in, then turns the field from pose
        // A to B. State 50 waits for both panel transitions to finish before touches are handled.
        iop_base.OutStart();
        iop_uchg.InStart();
        iop_u_type1.SetOn();
        StartField3DRotate(0);
        theSetField.ClearUnitGUIAll(work[current_deck]);
        // 編成間隔を元に戻す
        theSetField.SetSelectCell(work[current_deck], selectCellNo, false);
        popup0_label.color = Color.black;
        popup1_label.color = Color.black;
        UpdateDeckParam();
        SetDeckParamDisp();
        selectCellNo = -1;
        unitpanel.SetSelect(-1);
        state = 50;
    }


    //ユニット変更（ユニット選択フィールドから戻る）
    public void OnUnitReturn() {
        Debug.Log("OnUnitReturn" + savestep);
        if (savestep == 0) {
            //参照追加
            if (work[current_deck].cost > costMax) {
                costOverDialog.InStart();
                return;
            }

            bool exist = false;
            for (int i = 0; i < 5; i++) {
                exist = isExistingUnitInDeck2(i);
                if (exist) {
                    break;
                }
            }
            // When the check finds no unit, state stays at 51 and the unit-change view stays open.
            if (!exist) {
                state = 51;
                return;
            }

            iop_uchg.OutStart();
            iop_base.InStart();
            UpdateUnitFill(current_deck);
            StartField3DRotate(1);
            theSetField.ClearUnitGUIAll(work[current_deck]);
            // セーブ
            try {
                SaveDeckAll();
            } catch (System.Exception e) {
                Debug.Log(e);
            }
            savestep = 10;
            state = 60;
        }
    }

    //総コスト越えのダイアログ
    private void OnCostOverOk() {
        costOverDialog.OutStart();
    }

    //編成を変更
    private void OnDeckSelect(int id) {
        // id must be 0–4 because it indexes work directly. StartCoroutine returns at the
        // coroutine's first yield, so SetUnitGUIAll may run before every cell unit is placed.
        current_deck = id;
        if (work[current_deck] != null) {
            UpdateUnitFill(current_deck);
            UpdateBtlEffectParam(-1);
            if (null != theSetField) {
                theSetField.SetFormationCell(0);
                //編成し直し
                StartCoroutine(theSetField.SetAllCellUnit(work[current_deck]));
                theSetField.SetUnitGUIAll(work[current_deck], 1);
            }
            ChangeBattleUseBtn();
        }
        UpdateDeckParam();
        SetDeckParamDisp();
    }
    private void ChangeBattleUseBtn() {
        if (null != BattleUseBtn) {
            bool exist = isExistingUnitInDeck(current_deck);
            Debug.Log("isExistingUnitInDeck = " + exist);
            // The battle-use button is only enabled when the shown deck has a unit; its label is
            // white when enabled and grey (0.65) when disabled.
            BattleUseBtn.GetComponent<UIButton>().isEnabled = exist;
            if (exist) {
                BattleUseBtn.GetComponentInChildren<UILabel>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            } else {

                BattleUseBtn.GetComponentInChildren<UILabel>().color = new Color(0.65f, 0.65f, 0.65f, 1.0f);
            }
        }
    }

    // 編成選択
    private void OnFormationSelecInit(SelectorRoot sr) {
    }

    //ユニットをクリックした時
    private void OnClickUnit(int haveid) {
        theSetField.SetSelectCell(work[current_deck], selectCellNo, false);
        selectCellNo = -1;
        theSetField.ClearUnitGUIAll(work[current_deck]);
        // Finds the slot holding this owned unit and converts the 1-based slot to a field cell. If
        // the unit is not in the deck, no cell is selected, but the panel still selects it.
        for (int i = 0; i < 8; i++) {
            if (work[current_deck].HaveUnitID[i] == haveid) {
                selectCellNo = theSetField.CellIdToCellOf15(i + 1);
                break;
            }
        }
        if (selectCellNo >= 0) {
            theSetField.SetSelectCell(work[current_deck], selectCellNo, true);
            theSetField.SetOneUnitGUI(work[current_deck], selectCellNo, 0);
        }
        unitpanel.SetSelect(haveid);
    }

    // 編成に加える（もし空いていなかったらこのメソッドは呼ばれない筈）
    private void OnAddUnit(int haveId) {
        theSetField.SetSelectCell(work[current_deck], selectCellNo, false);
        selectCellNo = -1;
        theSetField.ClearUnitGUIAll(work[current_deck]);
        if (haveId < 0) {
            return;
        }
        int id = -1;
        // The first slot with UnitID -1 receives the unit. If no slot is empty, nothing is added.
        for (int i = 0; i < work[current_deck].UnitID.Length; i++) {
            if (work[current_deck].UnitID[i] == -1) {
                id = i;
                break;
            }
        }
        if (id < 0) {
            return;
        }
        // CellIdToCellOf15 takes a 1-based slot, so id is raised for that call and lowered again
        // for the array writes. For example, with slots 0–2 filled, id is 3 and the cell for slot
        // 4 is used.
        id++;
        int cellno = theSetField.CellIdToCellOf15(id);
        id--;

        // The cost limit is not checked here; totals can exceed costMax until OnUnitReturn or
        // OnCloseBtn refuses to leave.
        work[current_deck].HaveUnitID[id] = haveId;
        work[current_deck].UnitID[id] = unitpanel.GetUnitIDFromHaveId(haveId);
        Debug.Log("OnAddUnit" + cellno);
        StartCoroutine(theSetField.SetOneCellUnit(work[current_deck], cellno));
        theSetField.SetSelectCell(work[current_deck], cellno, true);
        theSetField.SetOneUnitGUI(work[current_deck], cellno, 0);
        selectCellNo = cellno;

        if (unitpanel != null) {
            unitpanel.UpdatePanel();
        }
        UpdateDeckParam();
        SetDeckParamDisp();
    }
    // 編成から外す
    private void OnRemoveUnit(int haveid) {
        int i = 0;
        for (; i < work[current_deck].HaveUnitID.Length; i++) {
            if (work[current_deck].HaveUnitID[i] == haveid) {
                break;
            }
        }
        // If haveid is not in the deck, i ends at the array length. OnUnit3DIcon then does nothing
        // unless FieldPattern contains that number.
        OnUnit3DIcon(0, i + 1);
    }

    // 編成場のアイコン
    public void OnUnit3DIcon(int type, int id) {
        //編成場で,外して,リストに戻すとき
        int deckno = id - 1;
        // Only type 0 (removal) is handled. id is a 1-based slot and must appear in FieldPattern,
        // or nothing changes.
        if (type == 0) {
            int i = 0;
            for (; i < FormationData.nx * FormationData.nz; i++) {
                if (myFormationData.FieldPattern[0, i] == id) {
                    break;
                }
            }
            if (i < FormationData.nx * FormationData.nz) {
                work[current_deck].UnitID[deckno] = -1;
                work[current_deck].HaveUnitID[deckno] = -1;
                if (unitpanel != null) {
                    unitpanel.UpdatePanel();
                }
                //ユニットの分配し直し
                Debug.Log("OnUnit3DIcon" + i);
                StartCoroutine(theSetField.SetOneCellUnit(work[current_deck], i));
                theSetField.SetSelectCell(work[current_deck], selectCellNo, false);
                selectCellNo = -1;
                theSetField.ClearUnitGUIAll(work[current_deck]);
                onhover_3dIcon = false;

                // Each pass moves the next filled slot after the gap into the gap and swaps the
                // matching field units, then continues from the slot it emptied. For example,
                // {a,-,b,c} becomes {a,b,-,c} and then {a,b,c,-}, keeping the order.
                bool check = true;
                int j;
                int k = deckno;
                while (check) {
                    check = false;
                    for (j = k + 1; j < 8; j++) {
                        if (work[current_deck].UnitID[j] != -1) {
                            work[current_deck].UnitID[k] = work[current_deck].UnitID[j];
                            work[current_deck].HaveUnitID[k] = work[current_deck].HaveUnitID[j];
                            work[current_deck].UnitID[j] = -1;
                            work[current_deck].HaveUnitID[j] = -1;
                            theSetField.SwapCellUnit(k, j);
                            check = true;
                            k = j;
                            break;
                        }
                    }
                }
                UpdateDeckParam();
                SetDeckParamDisp();
            }
        }
    }


    public void OnGoAhead() {
        FormationEditEnd();
    }

    public void OnBackBtn() {
        // The back and decide buttons only act in the unit-change view.
        if (state == 51) {
            OnUnitReturn();
        }
    }

    public void OnDecide() {
        if (state == 51) {
            OnUnitReturn();
        }
    }

    public void OnCloseBtn() {
        //編成ユニット選択モードの時
        if (state == 51) {
            //総コスト越えのダイアログ
            if (work[current_deck].cost > costMax) {
                costOverDialog.InStart();
                return;
            }
        }
        FormationEditEnd2();
    }

    public void OnCloseUnitInfo() {
        dio_unitinfo.OutStart();
        NGUITools.PlaySound(se02);
    }

    public void OnAvatarAdd() {
    }

    // アバターユニットの使用の確認
    private bool isAvatarUsed() {
        // Looks for unit id 999 in all 40 slots of the five decks.
        for (int j = 0; j < 5; j++) {
            for (int i = 0; i < 8; i++) {
                if (work[j].UnitID[i] == 999) {
                    return true;
                }
            }
        }
        return false;
    }

    private void OnSelectionChange1(string name) {
        if (null == unitpanel) {
            return;
        }
        // Clears the cell selection first, because re-sorting the panel changes which unit each
        // entry shows.
        theSetField.SetSelectCell(work[current_deck], selectCellNo, false);
        selectCellNo = -1;
        theSetField.ClearUnitGUIAll(work[current_deck]);
        unitpanel.SetSelect(-1);

        int i = 0;
        // The picked text is matched against the popup items, and its index becomes the sort type.
        // Text with no match leaves the sort unchanged.
        for (; i < popup0.items.Count; i++) {
            if (name.CompareTo(popup0.items[i]) == 0) {
                unitpanel.SetSortType(i);
                break;
            }
        }
    }

    private void OnSelectionChange2(string name) {
        if (null == unitpanel) {
            return;
        }
        theSetField.SetSelectCell(work[current_deck], selectCellNo, false);
        selectCellNo = -1;
        theSetField.ClearUnitGUIAll(work[current_deck]);
        unitpanel.SetSelect(-1);
        int i = 0;
        // Same matching as OnSelectionChange1, but the index sets the panel's group.
        for (; i < popup1.items.Count; i++) {
            if (name.CompareTo(popup1.items[i]) == 0) {
                unitpanel.SetGroup(i);
                break;
            }
        }
    }

    private void OnUnitInfo() {
        int haveUnitId = unitpanel.GetSelectdId();
        OpenInfo(haveUnitId);
    }

    private IEnumerator OnOsusume() {
        theSetField.SetSelectCell(work[current_deck], selectCellNo, false);
        selectCellNo = -1;
        theSetField.ClearUnitGUIAll(work[current_deck]);
        unitpanel.SetSelect(-1);
        // Orders HaveU into SortedIndexHaveUForOsusume before the greedy fill below.
        myFormationData.OsusumeSortHaveUnitOnFormEdit();

        int sum_cost = 0;
        int cnt = 0;
        int j;
        // Owned units are taken in sorted order, and any unit that would push the total over
        // costMax is skipped, until every slot is full. For example, with costMax 10 and costs 6,
        // 5, 3, the units costing 6 and 3 are taken for a total of 9.
        for (j = 0; j < myFormationData.HaveU.Length; j++) {
            int i = myFormationData.SortedIndexHaveUForOsusume[j];
            //編成コストを越えないように詰める
            if (sum_cost + myFormationData.HaveU[i].cost > costMax) {
                continue;
            }
            sum_cost += myFormationData.HaveU[i].cost;
            work[current_deck].UnitID[cnt] = myFormationData.HaveU[i].unitID;
            work[current_deck].UnitLevel[cnt] = myFormationData.HaveU[i].level;
            work[current_deck].HaveUnitID[cnt] = i;
            cnt++;
            if (cnt >= work[current_deck].UnitID.Length) {
                break;
            }
        }
        // Slots left over after the fill are emptied so that no earlier units remain.
        for (; cnt < work[current_deck].UnitID.Length; cnt++) {
            work[current_deck].UnitID[cnt] = -1;
            work[current_deck].UnitLevel[cnt] = 0;
            work[current_deck].HaveUnitID[cnt] = -1;
        }
        // Waits for every cell unit to be placed before the panel and totals are refreshed.
        yield return StartCoroutine(theSetField.SetAllCellUnit(work[current_deck]));
        unitpanel.UpdatePanel();
        UpdateDeckParam();
        SetDeckParamDisp();
    }

    // コールバック
    public void OnHover3DIcon(int type, int id, bool isOver) {
        onhover_3dIcon = isOver;
    }

    // 使用可能情報を伝えて、ボタンを押せるようにする。　（すでに接触済み)
    private void SetAvaterAdded(bool isadded) {
    }

    private void EnableButton(GameObject go, bool enable) {
        if (go) {
            go.SetActiveRecursively(enable);
        }
    }

    public int GetCurrentDeck() {
        return current_deck;
    }

    private void SetInfoDialog(int haveUnitId) {
        HaveUnitOnFormEdit huuf = myFormationData.HaveU[haveUnitId];
        // Name, special name and portrait come from DB_UnitData.tbl by unit id. The numbers come
        // from the owned unit entry.
        labelUnitInfoName.text = DB_UnitData.tbl[huuf.unitID].displayName;
        labelUnitInfoLv.text = "Lv. " + huuf.level.ToString();
        labelUnitInfoAtk.text = huuf.atk.ToString();
        labelUnitInfoDef.text = huuf.def.ToString();
        labelUnitInfoAP.text = huuf.ap.ToString();
        labelUnitInfoCost.text = huuf.cost.ToString();
        labelUnitInfoSpName.text = DB_UnitData.tbl[huuf.unitID].specialUnit_1;
        labelUnitInfoSpCond.text = "ここに発動条件を記載2行まで対応 ";
        spriteUnitInfoPortrait.spriteName = DB_UnitData.tbl[huuf.unitID].fileName;
        // The gauge scales with experience at 0.0005 per point, so 2000 experience gives a scale
        // of 1.
        gaugeObj.localScale = new Vector3(huuf.exp * 0.0005f, 1, 1);
    }

    // 選択編成の強さを更新
    private void UpdateDeckParam() {
        work[current_deck].atk = 0;
        work[current_deck].def = 0;
        work[current_deck].cost = 0;
        // Sums atk, def and cost over the filled slots by looking up each HaveUnitID in HaveU. An
        // empty HaveU stops the loop before any indexing.
        for (int i = 0; i < work[current_deck].HaveUnitID.Length; i++) {
            // id
            int val = work[current_deck].HaveUnitID[i];
            if (val < 0) {
                continue;
            }
            if (myFormationData.HaveU.Length == 0) {
                break;
            }
            work[current_deck].atk += myFormationData.HaveU[val].atk;
            work[current_deck].def += myFormationData.HaveU[val].def;
            work[current_deck].cost += myFormationData.HaveU[val].cost;
        }
    }
    private void SetDeckParamDisp() {
        // The deck number is shown 1-based after the localized label, and cost is shown as
        // total/limit, for example "12/30".
        labelDeckName.text = Localize.GetString("Fm_Deck") + (current_deck + 1).ToString();
        labelDeckAtk.text = work[current_deck].atk.ToString();
        labelDeckDef.text = work[current_deck].def.ToString();
        labelDeckCost.text = work[current_deck].cost.ToString() + "/" + costMax.ToString();
    }
    // 保存し直し
    private void  SaveDeckAll() {
        // Reverses the lookup in InitWork: each filled slot stores the index of its HaveU entry
        // into GameResData, and empty slots store -1. All five decks are written.
        for (int i = 0; i < 5; i++) {
            for (int j = 0; j < 8; j++) {
                if (0 > work[i].HaveUnitID[j]) {
                    GameResData.deckData[i].units[j] = -1;
                } else {
                    GameResData.deckData[i].units[j] = myFormationData.HaveU[work[i].HaveUnitID[j]].index;
                }
            }
        }
    }
    private void SaveUseDeckId(int id) {
        GameResData.deckId = id;
    }

    // 	下は自作ダイアログ関連
    private void OpenInfo(int id) {
        // Negative ids are ignored, so empty slots open nothing.
        if (id >= 0) {
            HaveUnitOnFormEdit haveUnit = myFormationData.HaveU[id];
            dio_unitinfo.InStart();
            // The info prefab is created once under the dialog window and reused after that. Its
            // own ButtonClose is scaled to zero and replaced by an instance of gobjCloseButton.
            if(unitMakeinfo == null){
                unitMakeinfo = Instantiate(prefabUnitMakeinfo)as GameObject;
                unitMakeinfo.transform.parent = dio_unitinfo.goWindow.transform;
                unitMakeinfo.transform.localScale = Vector3.one;
                unitMakeinfo.transform.localPosition = new Vector3(0f,0f,-100f);
                unitMakeinfo.transform.FindChild("ButtonClose").localScale = Vector3.zero;
                GameObject closeObj = Instantiate(gobjCloseButton)as GameObject;
                closeObj.transform.parent = unitMakeinfo.transform;
                closeObj.transform.localScale = Vector3.one;
                closeObj.transform.localPosition = Vector3.zero;
            }

            // OnCloseUnitInfo is passed as the close callback, so closing the info slides the
            // dialog out and plays se02.
            unitMakeinfo.GetComponent<UnitMakeInfo>().Open(DB_UnitData.tbl[haveUnit.unitID], haveUnit.level, haveUnit.levelExp, haveUnit.atk, haveUnit.def, OnCloseUnitInfo);
        }
    }

    void OnGUI() {
        // Debug labels for step, state and savestep are only drawn when the app id constant equals
        // the literal compared here.
        if (defineURL.JALSATO_APP_ID != "JALSATO_APP_ID_PLACEHOLDER") {
            return;
        }
        GUI.Label(new Rect(0, 40, 150, 50), "step = " + step);
        GUI.Label(new Rect(0, 60, 150, 50), "state = " + state);
        GUI.Label(new Rect(0, 80, 150, 50), "savestep = " + savestep);
    }
}
