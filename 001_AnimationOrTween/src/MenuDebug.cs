/*
 * Writes the current menuUItouchFlag value to a debug label every frame.
 */
using UnityEngine;

public class MenuDebug : MonoBehaviour
{	
	public UILabel	mLabel;
	
	//----------------------------------------------------
	void Start()
	{
	}

	//----------------------------------------------------
	void Update()
	{		
		mLabel.text		= "MapDef.menuUItouchFlag = " + (( MapDef.menuUItouchFlag )?"true":"false");
    }
}
