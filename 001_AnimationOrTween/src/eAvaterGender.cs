/*
 * Avatar gender choice, with Male fixed at zero and Female following it.
 */
using UnityEngine;

public enum eAvaterGender
{
    Male    = 0,
    Female
}
