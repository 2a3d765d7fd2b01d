/*
 * Holds one combatant's battle stats and mirrors them into its HP bar and status panel. Initialize
 * fills the stats from the player's saved data, from the enemy database instance, or from fixed
 * values when no instance is found. SetDamage then lowers HP and passes the same amount to the HP
 * bar, which animates it on its own copy of HP.
 */
using UnityEngine;

public class BattlePlayer : MonoBehaviour
{
    public BattleField.eSide side;
    public int hpNow;
    public int hpMax;
    public int bpNow;
    public int bpMax;
    public BattleUIHPbar uiHPBar;
    public BattleUIPlayerStatus uiPlayer;
    public int totalDamage;

    public int chainRate;
    public int level;
    public string dispName;

    public int bpConsume{ get{ return 1; } }
    /// <summary>
    /// Counts as dead at exactly zero HP as well as below, since SetDamage subtracts without
    /// clamping.
    /// </summary>
    public bool isDead{ get{ return hpNow <= 0; } }

    // Use this for initialization
    public void Initialize(BattleField.eSide side)
    {
        this.side = side;
        totalDamage = 0;

        if (side == BattleField.eSide.Player)
        {
            hpNow = GameResData.hp;
            hpMax = GameResData.hp_max;
            bpMax = GameResData.bp_max;
            level = GameResData.lv;
            dispName = GameResData.playerName;

            uiHPBar.SetHPbarValue(hpNow, hpMax);
            uiPlayer.InitDisp(dispName, GameResData.playerClass, level, GangJalsato.GetUserID());
            chainRate = BattleEntrance.chainRate;
        }
        else
        {
            BattleDBEnemyInfo enemyInfo = BattleDBEnemyInfo.GetInstance();
            // Unity's bool conversion is false for a missing object, so the else branch builds a
            // fixed 500 HP, level 99 enemy named DummyEnemy.
            if (enemyInfo)
            {
                hpNow = enemyInfo.bossHP;
                hpMax = enemyInfo.bossHPMax;
                bpNow = 9999;
                bpMax = 9999;
                level = enemyInfo.bosslevel;
                dispName = enemyInfo.displayName;

                uiHPBar.SetHPbarValue(hpNow, hpMax);
                uiPlayer.InitDisp(dispName, string.Empty, level, enemyInfo.userId);
                chainRate = 0;
            }
            else
            {
                hpNow = 500;
                hpMax = 500;
                bpNow = 500;
                bpMax = 500;
                level = 99;
                dispName = "DummyEnemy";

                uiHPBar.SetHPbarValue(hpNow, hpMax);
                uiPlayer.InitDisp(dispName, string.Empty, level, null);
                chainRate = 0;
            }
        }
    }

    public void SetDamage(int damage)
    {
        // totalDamage keeps a running sum across hits while hpNow may drop below zero; the bar
        // gets the raw amount and animates from its own HP value.
        totalDamage += damage;
        hpNow -= damage;
        uiHPBar.SetDamage(damage);
    }

    public void SetBPDamage(int damage)
    {

    }
}
