/*
 * Shows a single user's profile from a family: names, post, MP, wins, unit count, level,
 * experience bar, 3D avatar and thumbnail. It also offers a scout invitation. SetParamUser
 * requests the user info, sets up the scout button and queues step 1, which blanks the labels and
 * moves the avatar off screen. Step 2 waits for the download and, depending on ErrorCode, either
 * goes idle or fills the view at step 21, and the avatar moves back when its load finishes.
 * Scouting goes through OnScout, OnScoutOK and OnScoutOKOK, and the invitation is then sent in
 * steps 50-51.
 */
using UnityEngine;

public class MafiaFamilyInfo : MonoBehaviour {

    public DB_MafiaState dbMafiaState;

	InOutPanelUnion iop_me;

    public UILabel labelUserName;
    public UILabel labelMafiaName;
    public UILabel labelPostName;
    public UILabel labelMP;

    public UILabel labelWin;
    public UILabel labelGangNum;
    public UILabel labelLv;
    public UILabel labelExp;
    public GameObject gobjExpBar;

    public AvaterModel modelAvatar;
    public GameObject btnANode;

    public DialogInOut dioScoutOK;

    public GameObject gobjMafiaStateMain;
    public UILabel labaelScoutDialogName;
    public ThumbnailTexture thumbnail;

    System.Action actionOnBack;
    System.Action actionOnClose;

    public GameObject dialogScout;
    public GameObject dialogScoutSuccess;
    public GameObject dialogScoutIgnore;

    bool scoutBtnFlg;

    /// <summary>
    /// Only SetParamUser assigns this, always 0, so the first entry of oneMafiaMember is the member
    /// displayed.
    /// </summary>
    int memberIndex;
    string userID;
    /// <summary>
    /// Step values: 0 idle, 1 reset the display, 2 wait for the download, 21 fill the display,
    /// 50-51 send the invitation.
    /// </summary>
    int step;
    bool isMyMafia;

    // Use this for initialization
    void Start()
    {
		iop_me = GetComponent<InOutPanelUnion>();

		GameObject avatarGO = GameObject.Find ("AvaterInOutRoot");
		// The avatar root replaces the first left-side panel, so the avatar slides in and out with
		// this panel.
		iop_me.InOutPanelLeft [0] = avatarGO;
		modelAvatar = avatarGO.GetComponentInChildren<AvaterModel> ();
		

        // This screen reads from the "MafiaState0" object, not "MafiaState".
        dbMafiaState = GameObject.Find("MafiaState0").GetComponent<DB_MafiaState>();

        scoutBtnFlg = true;
        step = 0;
    }

    // Update is called once per frame
    void Update()
    {
        switch (step)
        {
            case 0:
                break;
            case 1:
                {
                    labelMafiaName.text = string.Empty;
                    labelUserName.text = string.Empty;
                    labelPostName.text = string.Empty;
                    labelMP.text = string.Empty;
                    labelWin.text = string.Empty;
                    labelGangNum.text = string.Empty;
                    labelLv.text = string.Empty;
                    labelExp.text = string.Empty;

                    Vector3 vtmp = new Vector3();
                    vtmp = modelAvatar.transform.parent.localPosition;
                    // Moving the avatar to x -1000 hides it while the new model loads, and
                    // OnFinishAvatarLoad sets x back to 0.
                    vtmp.x = -1000f;
                    modelAvatar.transform.parent.localPosition = vtmp;

                    // サムネイル表示を消す
                    thumbnail.notRenderTexture();

                    step = 2;
                    break;
                }
            case 2:
                if (dbMafiaState.IsDownloadFinish())
                {
                    // A zero ErrorCode returns to idle, and any other value goes on to fill the
                    // display at step 21.
                    if (dbMafiaState.ErrorCode == 0)
                    {
                        step = 0;
                    }
                    else
                    {
                        step = 21;
                    }
                }
                break;
            case 21:

                MafiaSwitchingCommon.SendMessageLocalize(transform, isMyMafia, dbMafiaState.oneMafia.m_Lv);

					Debug.Log ("ギャング/マフィア切り替え" + transform.name + " isMyMafia = " + isMyMafia + " GameResData.mafiaData.isMafia = " + GameResData.mafiaData.isMafia + " mafiaLv = " + dbMafiaState.oneMafia.m_Lv );

                labelMafiaName.text = dbMafiaState.oneMafia.m_Name;
                labelUserName.text = dbMafiaState.oneMafiaMember[memberIndex].m_Name;
                string postname = dbMafiaState.oneMafiaMember[memberIndex].m_PostName;
                int post = dbMafiaState.oneMafiaMember[memberIndex].m_Post;

					// Posts 1 and 2 get a name chosen by family level and whether it is the user's
					// own family. Other posts keep the server-supplied name.
					if((post == 1) ||(post == 2)) {
						postname = MafiaSwitchingCommon.GetSwitchingPost (post, isMyMafia , dbMafiaState.oneMafia.m_Lv );
					}
                Debug.Log(" postName = " + postname);
                labelPostName.text = postname;
                labelMP.text = dbMafiaState.oneMafiaMember[memberIndex].m_MP.ToString() ;

                labelWin.text = dbMafiaState.oneUserStatus.m_numWin.ToString() + " " + Localize.GetString("MN_AvatarWin");
                labelGangNum.text = dbMafiaState.oneUserStatus.m_unitNum.ToString() + " / " + GameResData.unitNumMax.ToString();
                labelLv.text = "Lv." + dbMafiaState.oneUserStatus.m_lv.ToString();
                // The label shows the experience still needed, the table value for the current
                // level minus xp. The bar shows progress within the level, from the previous
                // level's threshold. For example, thresholds of 600 and 1000 with xp 750 give a
                // label of 250 and a bar of 150 out of 400. m_lv must be at least 1 and inside the
                // table.
                int reqExp = DB_UniversalData.expLvData[dbMafiaState.oneUserStatus.m_lv].reqExp;
                int backExp = DB_UniversalData.expLvData[dbMafiaState.oneUserStatus.m_lv-1].reqExp;
                int exp = reqExp - dbMafiaState.oneUserStatus.m_xp;
                labelExp.text = exp.ToString();

                CommonBar bar = gobjExpBar.GetComponent<CommonBar>();
                bar.SetValue(dbMafiaState.oneUserStatus.m_xp - backExp, reqExp - backExp);

                // A gender ID of 0 maps to 0, and any other value maps to 1.
                modelAvatar.genderId = (AvaterModel.eGender)((dbMafiaState.oneUserStatus.m_genderId == 0) ? 0 : 1);
                modelAvatar.skinId = dbMafiaState.oneUserStatus.m_skinId;
                modelAvatar.faceId = dbMafiaState.oneUserStatus.m_faceId;
                modelAvatar.eyeId = dbMafiaState.oneUserStatus.m_eyeId;
                // hairId packs colour and model in base 5. For example, 12 gives colour 2 and
                // model 2.
                modelAvatar.hairColor = dbMafiaState.oneUserStatus.m_hairId % 5;
                modelAvatar.hairModel = dbMafiaState.oneUserStatus.m_hairId / 5;
                modelAvatar.clothId = dbMafiaState.oneUserStatus.m_clothId;
                modelAvatar.bouguId = ItemDataForAvater.getArmorModel(dbMafiaState.oneUserStatus.m_bouguId, (modelAvatar.genderId == 0) ? eAvaterGender.Male : eAvaterGender.Female);
                modelAvatar.weaponId = ItemDataForAvater.getWeaponModel(dbMafiaState.oneUserStatus.m_weaponId);
                // When the coroutine finishes the model change, it calls OnFinishAvatarLoad to
                // bring the avatar back on screen.
                StartCoroutine(modelAvatar.OnSelectionChange(OnFinishAvatarLoad));

                thumbnail.ThumbnailLoad(
                    dbMafiaState.oneMafiaMember[memberIndex].m_UserID
                    );

                step = 0;
                break;

            // スカウトした
            case 50:
                dbMafiaState.Invitation(userID, "hello!");
                ++step;
                break;
            case 51:
                if (dbMafiaState.IsUploadFinish())
                {
                    step = 0;
                }
                break;
        }
    }

    public void OnFinishAvatarLoad()
    {
        Vector3 vtmp = new Vector3();
        vtmp = modelAvatar.transform.parent.localPosition;
        vtmp.x = 0f;
        modelAvatar.transform.parent.localPosition = vtmp;
    }

    void Init()
    {
        StartCoroutine(modelAvatar.OnSelectionChange());
    }

    public void SetParam(int type, int _mafiaID, int _memberIndex, bool scoutbtn, bool isScout = true)
    {
        // This method only logs a warning; SetParamUser is the entry point that does the work.
        Debug.LogWarning("MafiaFamilyInfo.SetParam : This Function can not be used.");
    }

    public void SetParamUser(int type, int _mafiaID, string _userID, bool scoutbtn, bool isScout = true)
    {
        Debug.Log("**************" + _mafiaID.ToString() + " " + _userID.ToString());
        userID = _userID;
        memberIndex = 0;
        // isMyMafia is true when the given family ID equals the user's own. It picks the localized
        // wording and the post names in step 21.
        isMyMafia = (_mafiaID == dbMafiaState.myMafia.m_MafiaID);
        Debug.Log("************** dbMafiaState.myMafia.m_MafiaID = " + dbMafiaState.myMafia.m_MafiaID);
        Debug.Log("************** isMyMafia = " + isMyMafia);

        dbMafiaState.GetUserInfo(userID);
        scoutBtnFlg = scoutbtn;
        // The scout button is shown only when scoutbtn is true. If it is shown but isScout is
        // false, its widgets turn grey and the first BoxCollider found is disabled.
        btnANode.SetActiveRecursively(scoutBtnFlg);
        if (scoutBtnFlg && !isScout)
        {
            Color c = new Color(120f / 255f, 120f / 255f, 120f / 255f);
            UIWidget[] wArray = btnANode.GetComponentsInChildren<UIWidget>();

            for (int i = 0; i < wArray.Length; i++)
            {
                wArray[i].color = c;
            }

            BoxCollider[] bArray = btnANode.GetComponentsInChildren<BoxCollider>();


            bArray[0].enabled = false;
        }
        step = 1;
    }

    public void SetCloseBtnCallback(System.Action func){
        actionOnClose = func;
    }

    public void SetBackBtnCallback(System.Action func)
    {
        actionOnBack = func;
    }

    void OnClose()
    {
        // The panel starts sliding out before the close callback runs.
        iop_me.OutStart();
        if (actionOnClose != null)
        {
            actionOnClose();
        }
    }

    void OnReturn()
    {
        iop_me.OutStart();
        if (actionOnBack != null)
        {
            actionOnBack();
        }
    }

    void OnScout()
    {
        // Scouting is ignored until the user info has downloaded, because the dialog reads the
        // member's name from it.
        if (!dbMafiaState.IsDownloadFinish())
        {
            return;
        }

        dioScoutOK.InStart();
        dialogScout.SetActiveRecursively(true);
        dialogScoutSuccess.SetActiveRecursively(false);
        // The name gets an NGUI colour tag so it stands out in the dialog.
        labaelScoutDialogName.text = "[00c4f8]" + dbMafiaState.oneMafiaMember[memberIndex].m_Name;
    }

    void OnScoutOK()
    {
        // This only swaps the dialog to its success content and greys out the button to block a
        // repeat. The invitation itself is sent after OnScoutOKOK.
        dialogScout.SetActiveRecursively(false);
        dialogScoutSuccess.SetActiveRecursively(true);

        Color c = new Color(120f / 255f, 120f / 255f, 120f / 255f);
        UIWidget[] wArray = btnANode.GetComponentsInChildren<UIWidget>();

        for (int i = 0; i < wArray.Length; i++)
        {
            wArray[i].color = c;
        }

        BoxCollider[] bArray = btnANode.GetComponentsInChildren<BoxCollider>();


        bArray[0].enabled = false;
    }

    void OnScoutOKOK()
    {
        // Accepted only while idle. Step 50 sends the invitation with a fixed message, and step 51
        // waits for the upload to finish.
        if (step == 0)
        {
            dioScoutOK.OutStart();
            step = 50;
        }
    }

    void OnScoutCancel()
    {
        dioScoutOK.OutStart();
    }
}
