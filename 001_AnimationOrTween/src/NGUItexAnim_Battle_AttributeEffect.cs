/*
 * Holds one shared, non-looping ten-step sequence for the battle attribute effect, built once by
 * the static constructor. It starts on image 0, cycles images 1 to 4 twice and ends back on image
 * 0. Entries of sprName and frame pair by index, and their frame values sum to 14.
 */
using UnityEngine;


/*
 * 
 * NGUI＋スプライトアニメ
 * 
 * 
 * */
public class NGUItexAnim_Battle_AttributeEffect {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Battle_AttributeEffect()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 10;
		animData.isLoop = false;
		animData.sprName[0] = "Battle_Attribute_Effect0";
		animData.sprName[1] = "Battle_Attribute_Effect1";
		animData.sprName[2] = "Battle_Attribute_Effect2";
		animData.sprName[3] = "Battle_Attribute_Effect3";
		animData.sprName[4] = "Battle_Attribute_Effect4";
		animData.sprName[5] = "Battle_Attribute_Effect1";
		animData.sprName[6] = "Battle_Attribute_Effect2";
		animData.sprName[7] = "Battle_Attribute_Effect3";
		animData.sprName[8] = "Battle_Attribute_Effect4";
		animData.sprName[9] = "Battle_Attribute_Effect0";
		animData.frame[0] = 1;
		animData.frame[1] = 1;
		animData.frame[2] = 2;
		animData.frame[3] = 1;
		animData.frame[4] = 2;	// 真ん中が白いとき
		animData.frame[5] = 1;
		animData.frame[6] = 2;
		animData.frame[7] = 1;
		animData.frame[8] = 2;	// 真ん中が白いとき
		animData.frame[9] = 1;
	}
}
