/*
 * Shows a damage number with one sprite per digit, packed into the first sprites and then
 * recentered, and places it from a per-side position table. Play clamps the value to what the
 * sprites can show, so three sprites allow at most 999.
 */
using UnityEngine;

public class BattleUIDamageNum : MonoBehaviour
{
    public UISlicedSprite[] spriteNums;

    private int mDamage;
    private int[] mDamages;

    private int mFigureMax;
    Vector2[][] posTbl={
        new Vector2[] {new Vector2(-200, -60), new Vector2(-250, 60), new Vector2(-335, -10), new Vector2(-370, -80), new Vector2(-405, -147.2f)},
        new Vector2[] {new Vector2(120, -50), new Vector2(285, 60), new Vector2(320, -10), new Vector2(320, -80), new Vector2(280, -147.2f)}
    };

    public void Play(int damageNum, bool isSp)
    {
        mFigureMax = spriteNums.Length;
        int damageMax = (int)System.Math.Pow(10, mFigureMax) - 1;
        mDamage = damageNum > damageMax ? damageMax : damageNum;

        gameObject.SetActiveRecursively(true);

        mDamages = new int[mFigureMax];
        int geta = 0;
        // Reads digits from the most significant down and skips leading zeros while geta is still
        // 0, except for the last digit, so a value of 0 still shows "0". With three sprites and
        // 42, the hundreds digit is skipped, 4 and 2 fill sprites 0 and 1, and sprite 2 is hidden.
        for (int i = 0; i < mFigureMax; i++)
        {
            int keta = (int)System.Math.Pow(10, mFigureMax - 1 - i);
            mDamages[geta] = (mDamage / keta) % 10;

            if (geta == 0 && mDamages[geta] == 0 && i < mFigureMax - 1) continue;

            spriteNums[geta].spriteName = "Battle_DamageNum_" + mDamages[geta];

            if (spriteNums[geta].animation)
                spriteNums[geta].animation.Play();

            geta++;
        }
        for (int i = geta; i < mFigureMax; i++)
        {
            spriteNums[i].gameObject.active = false;
        }

        // Needs at least two sprites. Moving right by half the width of the hidden digits centers
        // the number, half a digit spacing for 42; this replaces transform.localPosition entirely,
        // including any value from SetPos.
        float dist = spriteNums[1].transform.localPosition.x - spriteNums[0].transform.localPosition.x;
        Vector3 pos;
        pos = new Vector3();
        pos.x += dist * (mFigureMax - geta) / 2;
        transform.localPosition = pos;
    }

    public void SetPos(BattleField.eSide side, int placeId)
    {
        // The first index is the side's integer value, so only values 0 and 1 have rows; an
        // unknown place id logs an error and uses slot 0.
        transform.localPosition = posTbl[(int) side][PlaceIdToDamegePlace(placeId)];
    }

    int PlaceIdToDamegePlace(int placeId)
    {
        switch (placeId)
        {
            case -1:
                return 0;
            case 0:
                return 3;
            case 1:
                return 2;
            case 2:
                return 4;
            case 3:
                return 1;
            default:
                Debug.LogError("placeId error ->" + placeId);
                break;
        }
        return 0;
    }

    public bool IsPlaying()
    {
        var animations = gameObject.GetComponentsInChildren<Animation>();
        foreach (Animation anim in animations)
            if (anim.isPlaying) return true;

        return false;
    }
}
