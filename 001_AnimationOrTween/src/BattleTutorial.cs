/*
 * Runs the battle tutorial as a fixed sequence of steps. Talk steps open the mission window with a
 * numbered mission data object, selection steps point an arrow at one janken icon or card and make
 * only that card clickable, and slash steps switch the arrow to its drag animation. StartTutorial
 * must run first, because it creates the mission window and finds the shared data setter that
 * StartTalk reuses. StartProc enters a step and records it in mProc, ClearProc closes the current
 * step, and CardSelectUpdate advances card steps once the pointed card reports it is selected.
 */
using UnityEngine;

public class BattleTutorial : MonoBehaviour
{
    /// <summary>
    /// Steps are numbered 0 to 18 in play order with no gaps, because the code advances with mProc
    /// + 1 and spots the last step by comparing mProc + 1 with TutorialEnd; inserting a step means
    /// renumbering every step after it.
    /// </summary>
    public enum eProc
    {
        T1_TalkStart = 0,
        T1_Talk1 = 1,
        T1_SelectJanken = 2,
        T1_Talk2 = 3,
        T1_SelectCard = 4,
        T1_SlashCard = 5,

        T2_Talk1 = 6,
        T2_SelectJanken = 7,
        T2_Talk2 = 8,
        T2_SelectCard1 = 9,
        T2_SelectCard2 = 10,
        T2_SlashCard = 11,

        T3_Talk1 = 12,
        T3_SelectCard1 = 13,
        T3_SelectCard2 = 14,
        T3_SelectCard3 = 15,
        T3_SelectCard4 = 16,
        T3_SlashCard = 17,

        TutorialEnd = 18,
    }

    public enum eJouken
    {
        Tap,
        TargetTap,
        Talk
    };

    public enum eArrowDisp
    {
        Keep,
        Hide,
        Show
    };

    public enum eArrowDir
    {
        Right,
        Down,
        Left,
        Up
    }
    //=========================================================

    public bool isEnable;
    public BattleUnitCard[] unitCards;
    public BattleUIJanken uiJanken;
    /// <summary>
    /// Index into unitCards of the card the arrow last pointed at; CardSelectUpdate checks it, and
    /// SetPointArrowSlashAnim uses it, so a slash step acts on the card from the selection step
    /// before it.
    /// </summary>
    private int m_cardId = 0;

    GameObject goMissionEvent;
    MissionEventDataSetter m_eventDataSetter;
    GameObject goMissionData;
    MissionData m_missionData;

    /// <summary>
    /// True only while the tutorial is enabled and the mission window object exists and is active,
    /// that is, while a talk is on screen.
    /// </summary>
    public bool isTalking
    {
        get
        {
            if (isEnable && goMissionEvent)
            {
                return goMissionEvent.active;
            }
            else
                return false;
        }
    }

    //-------------------------------------------
    // TutorialProc
    //-------------------------------------------
    public eProc mProc;

    public GameObject gobjPointArrow;
    public Animation animArrow;

    public Camera tutCamera;
    public GameObject targetCamera;

    // Use this for initialization
    void Start()
    {
        // SetPointArrowPos always shows the arrow, so the hide call has to come after it.
        SetPointArrowPos(new Vector2(0, 0), eArrowDir.Right);
        SetPointArrowDrawFlag(false);
    }
	
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Talk and end steps hide the arrow, janken steps point at one weapon icon (Ran in round one,
    /// Baku in round two), card steps enable one card and point at it, and slash steps start the
    /// drag animation. For example T2_SelectCard1 makes card 4 the only clickable card, passing
    /// true as SetEnableClick's second argument, and sets m_cardId to 4.
    /// </summary>
    public void SetPointArrow(eProc proc)
    {
        switch (proc)
        {
            case eProc.T1_TalkStart:
            SetPointArrowDrawFlag(false);
            break;

            case eProc.T1_Talk1:
            SetPointArrowDrawFlag(false);
            break;

            case eProc.T1_SelectJanken:
            SetPointArrowPos(uiJanken, BattleDef.eWeaponType.Ran);
            break;

            case eProc.T1_Talk2:
            SetPointArrowDrawFlag(false);
            break;

            case eProc.T1_SelectCard:
            SetSelectableCard(0);
            SetPointArrowPos(unitCards, 0);
            break;

            case eProc.T1_SlashCard:
            SetPointArrowSlashAnim();
            break;

            case eProc.T2_Talk1:
            SetPointArrowDrawFlag(false);
            break;

            case eProc.T2_SelectJanken:
            SetPointArrowPos(uiJanken, BattleDef.eWeaponType.Baku);
            break;

            case eProc.T2_Talk2:
            SetPointArrowDrawFlag(false);
            break;

            case eProc.T2_SelectCard1:
            SetSelectableCard(4, true);
            SetPointArrowPos(unitCards, 4);
            break;

            case eProc.T2_SelectCard2:
            SetSelectableCard(1);
            SetPointArrowPos(unitCards, 1);
            break;

            case eProc.T2_SlashCard:
            SetPointArrowSlashAnim();
            break;

            case eProc.T3_Talk1:
            SetPointArrowDrawFlag(false);
            break;

            case eProc.T3_SelectCard1:
            SetSelectableCard(2, true);
            SetPointArrowPos(unitCards, 2);
            break;

            case eProc.T3_SelectCard2:
            SetSelectableCard(0, true);
            SetPointArrowPos(unitCards, 0);
            break;

            case eProc.T3_SelectCard3:
            SetSelectableCard(1, true);
            SetPointArrowPos(unitCards, 1);
            break;

            case eProc.T3_SelectCard4:
            SetSelectableCard(3);
            SetPointArrowPos(unitCards, 3);
            break;

            case eProc.T3_SlashCard:
            SetPointArrowSlashAnim();
            break;

            case eProc.TutorialEnd:
            SetPointArrowDrawFlag(false);
            break;

            default:
            SetPointArrowDrawFlag(false);
            break;
        }
    }

    void SetPointArrowSlashAnim()
    {
        // Showing the arrow starts Common_CursorArrow01, and the Play call right after replaces it
        // with Common_CursorArrow02.
        SetPointArrowDrawFlag(true);
        animArrow.Play("Common_CursorArrow02");

        unitCards[m_cardId].isOnlyDrag = true;
    }

    void SetPointArrowPos(BattleUnitCard[] unitCards, int cardId)
    {
        m_cardId = cardId;
        // Adds the grandparent's offset to the card's own local position, then moves 60 units
        // along x and 100 units down in z so the left-pointing arrow sits beside the card.
        Vector3 pos = unitCards[cardId].transform.parent.parent.localPosition + unitCards[cardId].transform.localPosition;
        pos.x += 60;
        pos.z -= 100;
        SetPointArrowPos(pos, eArrowDir.Left);
    }

    void SetPointArrowPos(BattleUIJanken uiJanken, BattleDef.eWeaponType weaponType)
    {
        Vector3 pos = uiJanken.transform.localPosition + uiJanken.goIcons[(int)weaponType].transform.localPosition;
        pos.x += 60;
        pos.z -= 100;
        SetPointArrowPos(pos, eArrowDir.Left);
    }

    public void SetPointArrowPos(Vector3 pos, eArrowDir arrowDir)
    {
        SetPointArrowDrawFlag(true);

        gobjPointArrow.transform.localPosition = pos;
        Vector3 scale = gobjPointArrow.transform.localScale;

        // The unrotated sprite with positive x scale points left. Right mirrors it by making
        // scale.x negative, and Down and Up rotate the left-pointing shape 90 and 270 degrees
        // about z. Only the sign of scale.x changes, so the authored size is kept.
        switch (arrowDir)
        {
            case eArrowDir.Right:
            gobjPointArrow.transform.localEulerAngles = new Vector3(0, 0, 0);
            if (scale.x > 0)
                scale.x = -scale.x;
            break;

            case eArrowDir.Down:
            gobjPointArrow.transform.localEulerAngles = new Vector3(0, 0, 90);
            if (scale.x < 0)
                scale.x = -scale.x;
            break;

            case eArrowDir.Left:
            gobjPointArrow.transform.localEulerAngles = new Vector3(0, 0, 0);
            if (scale.x < 0)
                scale.x = -scale.x;
            break;

            case eArrowDir.Up:
            gobjPointArrow.transform.localEulerAngles = new Vector3(0, 0, 270);
            if (scale.x < 0)
                scale.x = -scale.x;
            break;
        }

        gobjPointArrow.transform.localScale = scale;
    }

    public void SetPointArrowDrawFlag(bool flag)
    {
        // Switches the arrow and all its children together; each show replays Common_CursorArrow01
        // from the start.
        gobjPointArrow.SetActiveRecursively(flag);

        if (flag)
        {
            animArrow.Play("Common_CursorArrow01");
        }
    }

    /// <summary>
    /// TutorialEnd closes the tutorial from any step; any other proc is ignored unless it equals
    /// mProc. Clearing T3_SlashCard (17) also closes it, since 17 + 1 is TutorialEnd (18), and the
    /// whole object is switched off rather than only the arrow.
    /// </summary>
    public void ClearProc(eProc proc)
    {
        if (proc == eProc.TutorialEnd)
        {
            SetPointArrowDrawFlag(false);
            gameObject.SetActiveRecursively(false);
        }
        else if (mProc == proc)
        {
            Debug.Log("ClearProc : proc = " + mProc);
            if ((mProc + 1) == eProc.TutorialEnd)
            {
                SetPointArrowDrawFlag(false);
                gameObject.SetActiveRecursively(false);
            }
            else
            {
                SetPointArrowDrawFlag(false);
            }
        }
    }

    bool IsClear(eProc proc)
    {
        return true;
    }
    //=======================================================

    public void StartTutorial()
    {
        // Outside tutorial battles isEnable stays false, so CardSelectUpdate returns at once and
        // isTalking reports false.
        if (BattleEntrance.battleType != BattleDef.eBattleType.Tutorial)
        {
            isEnable = false;
            return;
        }

        isEnable = true;

        mProc = eProc.T1_TalkStart;

        //--- MissionEvent ---
        GameObject missionEvent = Resources.Load("Prefabs/MissionEvent", typeof(GameObject)) as GameObject;
        // GameObject.Find returns null when a path is absent, so the event button and
        // MissionData25 must be in the scene or the GetComponent calls below throw.
        goMissionEvent = Instantiate(missionEvent) as GameObject;
        missionEvent = null;
        goMissionEvent.name = "MissionEvent";
        goMissionEvent.AddComponent<MissionWindow>();

        m_eventDataSetter = GameObject.Find("EventButton/Common_Button01").GetComponent<MissionEventDataSetter>();
        goMissionData = GameObject.Find("MissionInfo/MissionData25");
        m_missionData = goMissionData.GetComponent<MissionData>();
        m_eventDataSetter.setData(false, m_missionData, false);
        MissionWindow.SetEventOpen(goMissionEvent);

        Debug.Log(m_missionData.StartMessage);
    }

    /// <summary>
    /// mProc is set before acting so that CardSelectUpdate and ClearProc compare against the new
    /// step. Talk steps use mission data 30 to 34, the rest go to SetPointArrow, and T1_TalkStart
    /// and TutorialEnd do nothing here.
    /// </summary>
    public void StartProc(eProc proc)
    {
        mProc = proc;
        Debug.Log("BattleTutorial.StartProc : " + proc);

        switch (mProc)
        {
            case eProc.T1_TalkStart:
            break;

            case eProc.T1_Talk1:
            StartTalk(30);
            break;

            case eProc.T1_SelectJanken:
            SetPointArrow(mProc);
            break;

            case eProc.T1_Talk2:
            StartTalk(31);
            break;

            case eProc.T1_SelectCard:
            SetPointArrow(mProc);
            break;

            case eProc.T1_SlashCard:
            SetPointArrow(mProc);
            break;

            case eProc.T2_Talk1:
            StartTalk(32);
            break;

            case eProc.T2_SelectJanken:
            SetPointArrow(mProc);
            break;

            case eProc.T2_Talk2:
            StartTalk(33);
            break;

            case eProc.T2_SelectCard1:
            SetPointArrow(mProc);
            break;

            case eProc.T2_SelectCard2:
            SetPointArrow(mProc);
            break;

            case eProc.T2_SlashCard:
            SetPointArrow(mProc);
            break;

            case eProc.T3_Talk1:
            StartTalk(34);
            break;

            case eProc.T3_SelectCard1:
            SetPointArrow(mProc);
            break;

            case eProc.T3_SelectCard2:
            SetPointArrow(mProc);
            break;

            case eProc.T3_SelectCard3:
            SetPointArrow(mProc);
            break;

            case eProc.T3_SelectCard4:
            SetPointArrow(mProc);
            break;

            case eProc.T3_SlashCard:
            SetPointArrow(mProc);
            break;

            case eProc.TutorialEnd:
            break;

            default:
            break;
        }
    }

    void StartTalk(int missionId)
    {
        Debug.Log("BattleTutorial.StartTalk : missionId = " + missionId);
        // Reactivates the window that StartTutorial created; the data object is found by name, so
        // 32 looks for "MissionData32".
        goMissionEvent.gameObject.SetActiveRecursively(true);
        goMissionData = GameObject.Find("MissionData" + missionId);
        m_missionData = goMissionData.GetComponent<MissionData>();
        m_eventDataSetter.setData(false, m_missionData, false);
        MissionWindow.SetEventOpen(goMissionEvent);
    }

    void SetSelectableCard(int cardIdx, bool enableTouchOnly = false)
    {
        // Walks a fixed five cards, so unitCards needs at least five entries; exactly one card is
        // enabled and every other one gets SetEnableClick(false).
        for (int i = 0; i < 5; i++)
        {
            if (i == cardIdx)
            {
                unitCards[i].SetEnableClick(true, enableTouchOnly);
            }
            else
            {
                unitCards[i].SetEnableClick(false);
            }
        }
    }

    /// <summary>
    /// Only card selection steps advance here; talk, janken and slash steps wait for other callers
    /// to use ClearProc and StartProc.
    /// </summary>
    public void CardSelectUpdate()
    {
        if (!isEnable)
            return;

        switch (mProc)
        {
            case eProc.T1_TalkStart:
            break;

            case eProc.T1_Talk1:
            break;

            case eProc.T1_SelectJanken:
            break;

            case eProc.T1_Talk2:
            break;

            case eProc.T1_SelectCard:
            if (unitCards[m_cardId].isSelected)
            {
                // ClearProc must come before StartProc, because it acts only while mProc still
                // equals the finished step. At T1_SelectCard (4), selecting card 0 hides the
                // arrow, then T1_SlashCard (5) plays the drag animation on that same card.
                ClearProc(mProc);
                StartProc(mProc + 1);
            }
            break;

            case eProc.T1_SlashCard:
            break;

            //==========

            case eProc.T2_Talk1:
            break;

            case eProc.T2_SelectJanken:
            break;

            case eProc.T2_Talk2:
            break;

            case eProc.T2_SelectCard1:
            if (unitCards[m_cardId].isSelected)
            {
                ClearProc(mProc);
                StartProc(mProc + 1);
            }
            break;

            case eProc.T2_SelectCard2:
            if (unitCards[m_cardId].isSelected)
            {
                ClearProc(mProc);
                StartProc(mProc + 1);
            }
            break;

            case eProc.T2_SlashCard:
            break;

            //==========

            case eProc.T3_Talk1:
            break;

            case eProc.T3_SelectCard1:
            if (unitCards[m_cardId].isSelected)
            {
                ClearProc(mProc);
                StartProc(mProc + 1);
            }
            break;

            case eProc.T3_SelectCard2:
            if (unitCards[m_cardId].isSelected)
            {
                ClearProc(mProc);
                StartProc(mProc + 1);
            }
            break;

            case eProc.T3_SelectCard3:
            if (unitCards[m_cardId].isSelected)
            {
                ClearProc(mProc);
                StartProc(mProc + 1);
            }
            break;

            case eProc.T3_SelectCard4:
            if (unitCards[m_cardId].isSelected)
            {
                ClearProc(mProc);
                StartProc(mProc + 1);
            }
            break;

            case eProc.T3_SlashCard:
            break;

            //==========

            case eProc.TutorialEnd:
            break;

            default:
            break;
        }
    }
}
