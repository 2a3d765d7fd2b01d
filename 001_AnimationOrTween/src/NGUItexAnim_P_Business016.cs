/// <summary>
/// Fills animData once, before it is first used, with eight looping sprite names, each given a
/// frame value of 10; animNum is 8, matching the sprName and frame slots filled, and every reader
/// shares this one static instance.
/// </summary>
public class NGUItexAnim_P_Business016  {

	public static NGUItexAnimData animData;
	static NGUItexAnim_P_Business016(){

		animData = new NGUItexAnimData();
		animData.animNum = 8;
		animData.isLoop = true;

		animData.sprName[0] = "P_Business016_01";
		animData.sprName[1] = "P_Business016_02";
		animData.sprName[2] = "P_Business016_03";
		animData.sprName[3] = "P_Business016_04";
		animData.sprName[4] = "P_Business016_05";
		animData.sprName[5] = "P_Business016_06";
		animData.sprName[6] = "P_Business016_07";
		animData.sprName[7] = "P_Business016_08";

		animData.frame[0] = 10;
		animData.frame[1] = 10;
		animData.frame[2] = 10;
		animData.frame[3] = 10;
		animData.frame[4] = 10;
		animData.frame[5] = 10;
		animData.frame[6] = 10;
		animData.frame[7] = 10;

	}
}
