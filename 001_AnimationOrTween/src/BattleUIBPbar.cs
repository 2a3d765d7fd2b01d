/*
 * Draws a BP gauge as a scaled bar plus a "now/max" label and animates damage over half a second.
 * SetDamage queues damage, and Update lowers the shown value in a straight line each frame until
 * the whole amount is applied, then commits it to bpNow.
 */
using UnityEngine;

public class BattleUIBPbar : MonoBehaviour
{
    public GameObject gobjBar;
    public UILabel labelBpNowMax;
    public float baseScaleX = 381;
    public int bpNow = 1000;
    public int bpMax = 1000;

    public bool isAnimation;
    private float damage;
    private float time;
    private float bpTmp;
    private float DAMAGE_TIME_MAX = 0.5f;

    // Use this for initialization
    void Start()
    {
        SetBPbarValue(bpNow, bpMax);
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

            var damageDisp = damage * time / DAMAGE_TIME_MAX;
            bpTmp = bpNow - damageDisp;
            SetBPbarValueAnim((int)bpTmp, bpMax);

            // The exact comparison holds because time was set to the constant just above.
            if (time == DAMAGE_TIME_MAX)
            {
                bpNow = (int)bpTmp;
                damage = 0;
                isAnimation = false;
            }
        }
        else
        {
            SetBPbarValueAnim(bpNow, bpMax);
        }
    }

    public void SetBPbarValue(int nowBP, int maxBP)
    {
        // A maximum of zero or less becomes 9999, so the width division never divides by zero.
        if (maxBP <= 0)
            maxBP = 9999;

        bpNow = nowBP;
        bpMax = maxBP;

        float scaleX = baseScaleX * nowBP / maxBP;

        gobjBar.transform.localScale = new Vector3(scaleX, gobjBar.transform.localScale.y, gobjBar.transform.localScale.z);
        labelBpNowMax.text = nowBP.ToString() + "/" + maxBP.ToString();
    }

    void SetBPbarValueAnim(int nowBP, int maxBP)
    {
        if (maxBP <= 0)
            maxBP = 9999;

        if (nowBP < 0)
            nowBP = 0;

        float scaleX = baseScaleX * nowBP / maxBP;

        gobjBar.transform.localScale = new Vector3(scaleX, gobjBar.transform.localScale.y, gobjBar.transform.localScale.z);
        labelBpNowMax.text = nowBP.ToString() + "/" + maxBP.ToString();
    }


    public void SetDamage(int damage)
    {
        isAnimation = this.damage + damage != 0;
        // Hits that arrive mid-animation add up, and the timer restarts from the still uncommitted
        // bpNow: with 1000 BP, SetDamage(100) and then SetDamage(50) at 0.2 s animate from 1000 to
        // 850 over a fresh 0.5 s.
        this.damage += damage;
        bpTmp = bpNow;
        time = 0;
    }
}
