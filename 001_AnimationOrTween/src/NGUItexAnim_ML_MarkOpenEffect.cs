/*
 * Loops six steps: ML_MarkOpen_Effect0 through Effect4 with short holds of 2 or 3, then Effect0
 * again for 150, so most of each 163-long pass is a rest on the first image.
 */
using UnityEngine;

public class NGUItexAnim_ML_MarkOpenEffect {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_ML_MarkOpenEffect()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "ML_MarkOpen_Effect0";
		animData.sprName[1] = "ML_MarkOpen_Effect1";
		animData.sprName[2] = "ML_MarkOpen_Effect2";
		animData.sprName[3] = "ML_MarkOpen_Effect3";
		animData.sprName[4] = "ML_MarkOpen_Effect4";
		animData.sprName[5] = "ML_MarkOpen_Effect0";
		animData.frame[0] = 2;
		animData.frame[1] = 3;
		animData.frame[2] = 3;
		animData.frame[3] = 3;
		animData.frame[4] = 2;
		animData.frame[5] = 150;
	}
}
