/*
 * Holds two looping sequences, one for the P_Business001 sprite set and one for P_Business005,
 * each built once in its class's static constructor and shared through animData. Set 001 steps
 * through six images at 5 each, 30 per pass, while set 005 steps through four images at 30 each,
 * 120 per pass, so 005 changes image far less often.
 */
using UnityEngine;

public class NGUItexAnim_P_Business001 {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_P_Business001()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "P_Business001_01";
		animData.sprName[1] = "P_Business001_02";
		animData.sprName[2] = "P_Business001_03";
		animData.sprName[3] = "P_Business001_04";
		animData.sprName[4] = "P_Business001_05";
		animData.sprName[5] = "P_Business001_06";
		animData.frame[0] = 5;
		animData.frame[1] = 5;
		animData.frame[2] = 5;
		animData.frame[3] = 5;
		animData.frame[4] = 5;
		animData.frame[5] = 5;
	}
}

public class NGUItexAnim_P_Business005 {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_P_Business005()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 4;
		animData.isLoop = true;
		animData.sprName[0] = "P_Business005_01";
		animData.sprName[1] = "P_Business005_02";
		animData.sprName[2] = "P_Business005_03";
		animData.sprName[3] = "P_Business005_04";
		animData.frame[0] = 30;
		animData.frame[1] = 30;
		animData.frame[2] = 30;
		animData.frame[3] = 30;
	}
}
