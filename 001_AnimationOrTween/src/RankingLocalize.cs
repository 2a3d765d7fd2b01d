/*
 * Loads the ranking text into Localize in Awake, ahead of Start-time lookups.
 */
using UnityEngine;

public class RankingLocalize : MonoBehaviour {

	void Awake ()
	{
		Localize.Init();
		Localize.LoadFile("LocalizeText_Ranking");
	}
}
