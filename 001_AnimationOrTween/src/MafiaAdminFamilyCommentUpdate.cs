/*
 * Runs a per-frame step machine against the shared DB_MafiaState object to edit two things: the
 * family comment and the recruitment conditions shown in three popups plus a visibility button.
 * Callers choose the work by setting the step. InitOpt (step 1) requests the offer data and fills
 * the popups once the request finishes. OnChange (step 10) uploads the comment, and
 * OnRecruitCommentOptOk (step 20) uploads the popup indexes. When an upload finishes, the result
 * is reported to the MafiaStateMain object through SendMessage, and the step returns to 0. Start
 * queues step 5, which copies the placeholder text into the input once.
 */
using UnityEngine;

public class MafiaAdminFamilyCommentUpdate : MonoBehaviour
{
    public UILabel labelComment;
	public UILabel labelNum;
	public UILabel defaultText;
	public UIInput textArea;

    public DB_MafiaState dbMafiaState;
    GameObject gobjMafiaStateMain;

    public UIPopupListCustom popupLv;
    public UIPopupListCustom popupAtm;
    public UIPopupListCustom popupExp;
    /// <summary>
    /// Step values: 0 idle, 1-2 offer-data load, 5 placeholder setup, 10-11 comment upload, 20-21
    /// condition upload. Each waiting step polls the DB every frame and has no timeout.
    /// </summary>
    int step;
    public DialogInOut dioCommentNgWord;
    public MafiaSelectBtn seleVisible;

    public GameObject btnA;

    /// <summary>
    /// Holds the comment as loaded by Init. UpdateButtonStat compares the filtered input against it
    /// to decide whether the send button is enabled.
    /// </summary>
    string nowLavelName;

    // Use this for initialization
    void Start()
    {
        dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
        gobjMafiaStateMain = GameObject.Find("MafiaStateMain");
        step = 5;
    }

    // Update is called once per frame
    void Update()
    {
		// The character count is refreshed every frame, whatever the step.
		labelNum.text = textArea.text.Length.ToString();
        switch (step)
        {
        case 0:
            break;
        case 1:
            dbMafiaState.GetMyMafiaOfferData();
            step++;
            break;
        case 2:
            if (dbMafiaState.IsUploadFinish())
            {
                UpdateDisp();
                step = 0;
            }
            break;
        case 5:
            if (textArea != null)
            {
				textArea.UpdateDefaultText(defaultText.text);
            }
            step = 0;
            break;
        case 10:
            // ファミリーコミュニティを編集する
            dbMafiaState.Edit(null, labelComment.processedText);
            step = 11;
            break;
        case 11:
            if (dbMafiaState.IsUploadFinish())
            {
                // Result code 13 opens the NG-word dialog and returns to idle. The cached comment
                // is left unchanged and MafiaStateMain is not notified.
                if (dbMafiaState.m_retMake == 13)
                {
                    dioCommentNgWord.InFast ();
                    step = 0;
                    break;
                }
                // The local copy is written only after the upload finished without that code, so a
                // later Init shows the accepted comment.
                dbMafiaState.myMafia.m_comment = labelComment.processedText;

                if (gobjMafiaStateMain)
                {
                    gobjMafiaStateMain.SendMessage("OnRecruitCommentOK");
                }
                step = 0;
            }
            break;
        case 20:
            {
                // Each index is found by matching the selection string against the popup items and
                // stays 0 when nothing matches. For example, items ["A","B","C"] with selection
                // "C" give 2.
                int iLv = 0;
                int iAtm = 0;
                int iExp = 0;
                for (int i = 0; i < popupLv.items.Count; ++i)
                {
                    if (popupLv.items[i] == popupLv.selection) { iLv = i; break; }
                }
                for (int i = 0; i < popupAtm.items.Count; ++i)
                {
                    if (popupAtm.items[i] == popupAtm.selection) { iAtm = i; break; }
                }
                for (int i = 0; i < popupExp.items.Count; ++i)
                {
                    if (popupExp.items[i] == popupExp.selection) { iExp = i; break; }
                }

                dbMafiaState.SetMyMafiaOfferData(iLv, iAtm, iExp
                    , (seleVisible.GetSelect() == 0) ? 1 : 0);

                step = 21;
            }
            break;
        case 21:
            if (dbMafiaState.IsUploadFinish())
            {
                if (gobjMafiaStateMain)
                {
                    gobjMafiaStateMain.SendMessage("OnRecruitCommentOptOk");
                }
                step = 0;
            }
            break;
        }
    }

    // 条件設定データのアップデートをポップアップ表示に即反映する
    void UpdateDisp()
    {
        // ポップアップ初期化
        Debug.Log("Init PopUpList");
        popupLv.items.Clear();
        for (int i = 0; i < dbMafiaState.m_OfferLevelTexts.Length; ++i)
        {
            popupLv.items.Add(dbMafiaState.m_OfferLevelTexts[i]);
        }
        popupAtm.items.Clear();
        for (int i = 0; i < dbMafiaState.m_OfferAtmosphereTexts.Length; ++i)
        {
            popupAtm.items.Add(dbMafiaState.m_OfferAtmosphereTexts[i]);
        }
        popupExp.items.Clear();
        for (int i = 0; i < dbMafiaState.m_OfferExperienceTexts.Length; ++i)
        {
            // Experience texts are fitted to the popup's font and scale before being stored. Case
            // 20 matches the selection against these stored strings, so the index still lines up
            // with the DB array.
            string text = NGUICommon.GetStringScaleAuto(popupExp.font, dbMafiaState.m_OfferExperienceTexts[i], popupExp.transform.localScale.x);
            popupExp.items.Add(text);
        }
        // The stored IDs index straight into the rebuilt lists, so each ID must lie within the
        // length of its text array.
        popupLv.selection = popupLv.items[dbMafiaState.m_offerLevelID];
        popupAtm.selection = popupAtm.items[dbMafiaState.m_offerAtmosphereID];
        popupExp.selection = popupExp.items[dbMafiaState.m_offerExperienceID];

        // A stored m_isVisible of 0 selects button 1, and any other value selects button 0.
        seleVisible.SetSelect((dbMafiaState.m_isVisible == 0) ? 1 : 0);
        
    }

    // 初期化
    public void Init()
    {
        labelComment.text = dbMafiaState.myMafia.m_comment;
        nowLavelName = dbMafiaState.myMafia.m_comment;
    }

    // 条件設定初期化
    public void InitOpt()
    {
        step = 1;
    }

    void OnChange()
    {
        step = 10;
    }

    void OnRecruitCommentOptOk()
    {
        // The request is accepted only while idle, so a second request during an upload in
        // progress is dropped.
        if (step == 0)
        {
            step = 20;
        }
    }

	void UpdateButtonStat()
	{
		if(btnA == null) {
			return;
		}

		MenuUIButtonColor btnColorA = btnA.GetComponent<MenuUIButtonColor>();
		BoxCollider btnColliderA = btnA.GetComponent<BoxCollider>();

        // If filtering altered the typed text, the input is replaced with the filtered version and
        // the NG-word dialog is shown.
        string strFiltered = NGUICommon.GetValidString(textArea);
        if (textArea.text != strFiltered)
        {
            textArea.text = strFiltered;
            dioCommentNgWord.InFast();
        }

		// The send button stays denied and unclickable while the filtered text equals the comment
		// loaded by Init, so an unchanged comment cannot be sent.
		if (nowLavelName == strFiltered) {
			btnColorA.deny = true;
			btnColliderA.enabled = false;
		}
		else {
			if(btnColorA.deny != false) {
				btnColorA.deny = false;
			}
			if(btnColliderA.enabled == false) {
				btnColliderA.enabled = true;
			}
		}
	}

}
