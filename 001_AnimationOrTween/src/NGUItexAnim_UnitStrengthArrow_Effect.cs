/*
 * Loops five equal steps of 3, 15 per pass: the plain UnitStrengthArrow sprite followed by
 * StrengthArrow_Effect1 to Effect4, and with isLoop set it runs again from the plain arrow.
 */
using UnityEngine;

public class NGUItexAnim_UnitStrengthArrow_Effect {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_UnitStrengthArrow_Effect()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 5;
		animData.isLoop = true;
		animData.sprName[0] = "UnitStrengthArrow";
		animData.sprName[1] = "StrengthArrow_Effect1";
		animData.sprName[2] = "StrengthArrow_Effect2";
		animData.sprName[3] = "StrengthArrow_Effect3";
		animData.sprName[4] = "StrengthArrow_Effect4";
		animData.frame[0] = 3;
		animData.frame[1] = 3;
		animData.frame[2] = 3;
		animData.frame[3] = 3;
		animData.frame[4] = 3;
	}
}
