/*
 * Loops the three Battle_ButtonFight_OK images straight through in order, each held for 30, which
 * makes 90 per pass.
 */
using UnityEngine;

public class NGUItexAnim_ButtonFightOK {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_ButtonFightOK()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 3;
		animData.isLoop = true;
		animData.sprName[0] = "Battle_ButtonFight_OK0";
		animData.sprName[1] = "Battle_ButtonFight_OK1";
		animData.sprName[2] = "Battle_ButtonFight_OK2";
		animData.frame[0] = 30;
		animData.frame[1] = 30;
		animData.frame[2] = 30;
	}
}
