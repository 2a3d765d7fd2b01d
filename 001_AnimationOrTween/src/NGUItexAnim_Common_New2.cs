/*
 * Loops a ten-step sequence that runs images 02 to 05 and then 01, twice, with each step held for
 * 2 except the last image 01, which holds for 60. One pass sums to 78, so a quick flicker is
 * followed by a long pause before it repeats.
 */
using UnityEngine;

public class NGUItexAnim_Common_New2 {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Common_New2()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 10;
		animData.isLoop = true;
		animData.sprName[0] = "Common_New2_02";
		animData.sprName[1] = "Common_New2_03";
		animData.sprName[2] = "Common_New2_04";
		animData.sprName[3] = "Common_New2_05";
		animData.sprName[4] = "Common_New2_01";
		animData.sprName[5] = "Common_New2_02";
		animData.sprName[6] = "Common_New2_03";
		animData.sprName[7] = "Common_New2_04";
		animData.sprName[8] = "Common_New2_05";
		animData.sprName[9] = "Common_New2_01";
		animData.frame[0] = 2;
		animData.frame[1] = 2;
		animData.frame[2] = 2;
		animData.frame[3] = 2;
		animData.frame[4] = 2;
		animData.frame[5] = 2;
		animData.frame[6] = 2;
		animData.frame[7] = 2;
		animData.frame[8] = 2;
		animData.frame[9] = 60;
	}
}
