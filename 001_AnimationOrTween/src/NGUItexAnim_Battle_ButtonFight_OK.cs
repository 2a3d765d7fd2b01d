/*
 * Defines a looping eight-step sequence that plays images 0, 1, 2, 1 twice over, so the button
 * image pulses back and forth. The first step holds 20 and each of the rest holds 5, giving 55 per
 * pass, and the data is set once when the class is first used.
 */
using UnityEngine;

public class NGUItexAnim_Battle_ButtonFight_OK {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Battle_ButtonFight_OK()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 8;
		animData.isLoop = true;
		animData.sprName[0] = "Battle_ButtonFight_OK0";
		animData.sprName[1] = "Battle_ButtonFight_OK1";
		animData.sprName[2] = "Battle_ButtonFight_OK2";
		animData.sprName[3] = "Battle_ButtonFight_OK1";
		animData.sprName[4] = "Battle_ButtonFight_OK0";
		animData.sprName[5] = "Battle_ButtonFight_OK1";
		animData.sprName[6] = "Battle_ButtonFight_OK2";
		animData.sprName[7] = "Battle_ButtonFight_OK1";
		animData.frame[0] = 20;
		animData.frame[1] = 5;
		animData.frame[2] = 5;
		animData.frame[3] = 5;
		animData.frame[4] = 5;
		animData.frame[5] = 5;
		animData.frame[6] = 5;
		animData.frame[7] = 5;
	}
}
