/*
 * Loops the three Battle_ButtonFight_Over images in order, 30 apiece, with the same step count and
 * timing as NGUItexAnim_ButtonFightOK.
 */
using UnityEngine;

public class NGUItexAnim_ButtonFightOver {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_ButtonFightOver()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 3;
		animData.isLoop = true;
		animData.sprName[0] = "Battle_ButtonFight_Over0";
		animData.sprName[1] = "Battle_ButtonFight_Over1";
		animData.sprName[2] = "Battle_ButtonFight_Over2";
		animData.frame[0] = 30;
		animData.frame[1] = 30;
		animData.frame[2] = 30;
	}
}
