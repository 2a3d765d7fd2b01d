/*
 * Names the assets for one weapon choice: the hand models, the motion prefab and an optional hair
 * motion, all read by AvaterModel.SetWeapon.
 */
using System;
using UnityEngine;

[Serializable]
public class AvaterWeapon
{
    public enum eType
    {
        RightHand, // 片手
        TwoHand,   // 両手
    }

    public AvaterWeapon.eType type;
    public string weaponR;
    public string weaponL;
    public string prefabMotion;
    public string prefabHairMotion;
}
