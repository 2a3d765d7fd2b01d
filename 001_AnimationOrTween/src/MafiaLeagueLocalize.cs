/*
 * Initialises Localize on Awake and loads the league and common menu text files.
 */
using UnityEngine;

public class MafiaLeagueLocalize : MonoBehaviour {

void Awake()
{
    Localize.Init();
    Localize.LoadFile("LocalizeText_MafiaLeague");
    Localize.LoadFile("LocalizeText_MafiaMenuCommon");
}


}
