/*
 * Loads the LocalizeText_Mission text file through Localize when the component awakes.
 */
using UnityEngine;

public class MissionLocalize : MonoBehaviour
{
    void Awake()
    {
        Localize.LoadFile("LocalizeText_Mission"); 
    }
}
