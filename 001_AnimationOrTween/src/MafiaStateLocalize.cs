/*
 * Loads two mafia menu localization files at Awake, then initializes MafiaSwitchingCommon.
 */
using UnityEngine;

public class MafiaStateLocalize : MonoBehaviour {
	void Awake() {
		Localize.Init();
		Localize.LoadFile( "LocalizeText_MafiaMenu" );
		Localize.LoadFile( "LocalizeText_MafiaMenuCommon" );
		MafiaSwitchingCommon.Init();
	}
}
