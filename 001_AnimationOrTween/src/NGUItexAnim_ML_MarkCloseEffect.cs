/*
 * Loops a nine-step sequence that starts and ends on the MafiaLeague_MarkClose sprite, rising in
 * between through effect images 1 to 4 and falling back through 3 to 1. The holds are 3, 3, 5, 5,
 * 10, 5, 3, 3 and then 100 on the closing sprite, which makes 137 per pass.
 */
using UnityEngine;

public class NGUItexAnim_ML_MarkCloseEffect {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_ML_MarkCloseEffect()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 9;
		animData.isLoop = true;
		animData.sprName[0] = "MafiaLeague_MarkClose";
		animData.sprName[1] = "ML_MarkClose_Effect1";
		animData.sprName[2] = "ML_MarkClose_Effect2";
		animData.sprName[3] = "ML_MarkClose_Effect3";
		animData.sprName[4] = "ML_MarkClose_Effect4";
		animData.sprName[5] = "ML_MarkClose_Effect3";
		animData.sprName[6] = "ML_MarkClose_Effect2";
		animData.sprName[7] = "ML_MarkClose_Effect1";
		animData.sprName[8] = "MafiaLeague_MarkClose";
		animData.frame[0] = 3;
		animData.frame[1] = 3;
		animData.frame[2] = 5;
		animData.frame[3] = 5;
		animData.frame[4] = 10;
		animData.frame[5] = 5;
		animData.frame[6] = 3;
		animData.frame[7] = 3;
		animData.frame[8] = 100;
	}
}
