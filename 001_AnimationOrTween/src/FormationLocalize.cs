/*
 * Initializes localization on Awake, then loads the formation and unit-make text tables.
 */
using UnityEngine;

public class FormationLocalize : MonoBehaviour {

	// Use this for initialization

	void Awake () {
        Localize.Init();
		Localize.LoadFile( "LocalizeText_Formation" );
        Localize.LoadFile( "LocalizeText_UnitMake" );
    }
	
}
