/*
 * Draws an HP gauge whose full width is the bar's scale as placed in the scene, and animates a
 * damage amount down over half a second before committing it to hpNow. With no damage pending,
 * Update redraws hpNow every frame.
 */
using UnityEngine;

public class BattleUIHPbar : MonoBehaviour
{
    public GameObject gobjBar;
    public UILabel labelHpNowMax;
    private	float baseScaleX;
    public int hpNow = 1000;
    public int hpMax = 1000;

    public bool isAnimation;
    private float damage;
    private float time;
    private float hpTmp;
    private float DAMAGE_TIME_MAX = 0.5f;

    // Use this for initialization
    void Awake()
    {
        // Reads the placed width before SetHPbarValue rescales the bar, so baseScaleX stands for
        // full HP.
        baseScaleX = gobjBar.transform.localScale.x;
        SetHPbarValue(hpNow, hpMax);
    }

    	// Update is called once per frame
    void Update()
    {
        if (damage != 0)
        {
            time += Time.deltaTime;

            if (time >= DAMAGE_TIME_MAX)
            {
                time = DAMAGE_TIME_MAX;
            }

            // Moves in a straight line: with hpNow 1000 and damage 300 the bar shows 850 after
            // 0.25 s and 700 at 0.5 s, when the value is committed.
            var damageDisp = damage * time / DAMAGE_TIME_MAX;
            hpTmp = hpNow - damageDisp;
            SetHPbarValueAnim((int)hpTmp, hpMax);

            if (time == DAMAGE_TIME_MAX)
            {
                hpNow = (int)hpTmp;
                damage = 0;
                isAnimation = false;
            }
        }
        else
        {
            SetHPbarValueAnim(hpNow, hpMax);
        }
    }

    public void SetHPbarValue(int nowHP, int maxHP)
    {
        hpNow = nowHP;
        hpMax = maxHP;

        float scaleX = baseScaleX * nowHP / maxHP;
        // A width of zero deactivates the bar, and nothing in this class turns it back on.
        if (scaleX == 0)
            gobjBar.SetActiveRecursively(false);

        gobjBar.transform.localScale = new Vector3(scaleX, gobjBar.transform.localScale.y, gobjBar.transform.localScale.z);
        labelHpNowMax.text = nowHP.ToString() + "/" + maxHP.ToString();
    }

    void SetHPbarValueAnim(int nowHP, int maxHP)
    {
        if (nowHP < 0)
            nowHP = 0;

        float scaleX = baseScaleX * nowHP / maxHP;
        if (scaleX == 0)
            gobjBar.SetActiveRecursively(false);

        gobjBar.transform.localScale = new Vector3(scaleX, gobjBar.transform.localScale.y, gobjBar.transform.localScale.z);
        labelHpNowMax.text = nowHP.ToString() + "/" + maxHP.ToString();
    }


    public void SetDamage(int damage)
    {
        isAnimation = damage != 0;
        // Replaces any pending damage instead of adding to it, and restarts the timer.
        this.damage = damage;
        hpTmp = hpNow;
        time = 0;
    }
}
