/*
 * Plays the turn-start banner as a state machine that Update advances once per frame. StartEffect
 * shows the GANG and BATTLE sprites and plays their in-animations; Update then waits for them,
 * brings in the turn panel, holds for gangBattlePauseTime, plays all three out-animations and
 * finally deactivates the object. isPlaying stays true from StartEffect until that last step, so a
 * caller can poll it to wait for the banner to finish.
 */
using UnityEngine;

public class BattleUIFlyingLogo : MonoBehaviour
{
    public UIPanel panelTurn;
    public UISlicedSprite sprTurn;
    public UISlicedSprite sprTurnNum;
    public UISlicedSprite sprGang;
    public UISlicedSprite sprBattle;

    public bool isPreview;
    private int turnNum;
    public float gangBattlePauseTime = 0.5f;
    private float mTime;

    public	bool isPlaying
    { 
        get; 
        private set;
    }

    /// <summary>
    /// Declaration order is not run order: the run goes StartWait, GangIn, TurnIn, GangPause,
    /// GangOut, TurnOut and back to StartWait.
    /// </summary>
    enum eProc
    {
        StartWait,
        GangIn,
        GangPause,
        GangOut,
        TurnIn,
        TurnOut,
    }
    eProc proc;

    // Use this for initialization
    void Awake()
    {
        isPlaying = false;
        proc = eProc.StartWait;
    }

    void Start()
    {
        if (isPreview)
            StartEffect(0);
    }

    public void StartEffect(int turnNum)
    {
        this.gameObject.active = true;

        this.turnNum = turnNum;
        isPlaying = true;

        sprGang.gameObject.active = true;
        sprBattle.gameObject.active = true;

        sprGang.animation.Play("Battle_Message_GANG_IN");
        sprBattle.animation.Play("Battle_Message_BATTLE_IN");

        proc = eProc.GangIn;
    }

    // Update is called once per frame
    void Update()
    {
        switch (proc)
        {
            case eProc.StartWait:
            break;

            case eProc.GangIn:
            if (!sprGang.animation.isPlaying
                && !sprBattle.animation.isPlaying
                )
            {
                panelTurn.gameObject.SetActiveRecursively(true);
                // turnNum counts from zero here, so turn 0 selects "Battle_Message_TURN1".
                sprTurnNum.spriteName = "Battle_Message_TURN" + (turnNum + 1);
                panelTurn.animation.Play("Battle_Message_TURN_IN");

                proc = eProc.TurnIn;
            }
            break;

            case eProc.TurnIn:
            if (!panelTurn.animation.isPlaying)
            {
                // The pause timer starts only after the turn panel has finished coming in.
                mTime = 0;
                proc = eProc.GangPause;
            }
            break;

            case eProc.GangPause:
            mTime += Time.deltaTime;

            if (mTime >= gangBattlePauseTime)
            {
                sprGang.animation.Play("Battle_Message_GANG_OUT");
                sprBattle.animation.Play("Battle_Message_BATTLE_OUT");
                panelTurn.animation.Play("Battle_Message_TURN_OUT");

                proc = eProc.GangOut;
            }
            break;

            // GangOut waits only for the GANG and BATTLE animations; TurnOut then waits for the
            // panel's animation.
            case eProc.GangOut:
            if (!sprGang.animation.isPlaying
                && !sprBattle.animation.isPlaying
                )
            {
                proc = eProc.TurnOut;
            }
            break;

            case eProc.TurnOut:
            if (!panelTurn.animation.isPlaying)
            {
                gameObject.SetActiveRecursively(false);
                isPlaying = false;
                proc = eProc.StartWait;
            }
            break;

            default:
            break;
        }

    }
}
