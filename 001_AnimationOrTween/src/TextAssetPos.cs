/*
 * Shows a status text on the attached GUIText each frame: the database connection state, the last
 * map position and the touched plant ID, all stored by the two TextDraw overloads.
 */
using UnityEngine;


public class TextAssetPos : MonoBehaviour {

	//--------------------------------
	//	コネクト
	//--------------------------------
	bool connectFlag;
	//--------------------------------
	//	マップ座標
	//--------------------------------
	Vector2 mapPos = new Vector2(0 , 0);

	//--------------------------------
	//	植物ID
	//--------------------------------
	int plantID = -1;

	void Start()
	{
	}

	void Update()
	{
		if(connectFlag) guiText.text = " connecting DB... ";
		else guiText.text = " no connection DB " ;
		
		// plantID starts at -1 and prints "not touched" until TextDraw supplies another ID;
		// passing -1 again brings that wording back.
		if(plantID != -1)
			guiText.text += "\n mapPos = " + mapPos + "\n plantID = " + plantID;
		else
			guiText.text += "\n mapPos = " + mapPos + "\n plantID = not touched";
	}

	public void TextDraw(Vector2 map_pos , int plant_id)
	{
		mapPos = map_pos;
		plantID = plant_id;
	}

	public void TextDraw(bool connect_flag)
	{
		connectFlag = connect_flag;
	}

}
