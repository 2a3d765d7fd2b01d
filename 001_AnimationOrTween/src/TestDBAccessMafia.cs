/*
 * Keyboard test driver: the left arrow starts a download and the right arrow an upload on the
 * assigned DB_MafiaData.
 */
using UnityEngine;

public class TestDBAccessMafia : MonoBehaviour
{

	public DB_MafiaData dbMafiaData;
	
	void Start()
	{
		Debug.Log("Start");
	}
	
	void Update()
	{
		if( Input.GetKeyDown(KeyCode.LeftArrow) )
		{
			Debug.Log("LeftArrow");
			dbMafiaData.Download();
		}
		else if( Input.GetKeyDown(KeyCode.RightArrow) )
		{
			Debug.Log("RightArrow");
			dbMafiaData.Upload();
		}

	}


}
