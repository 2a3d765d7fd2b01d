/// <summary>
/// Fills animData once, before it is first used, with five looping sprite names; the first has a
/// frame value of 15 and the other four have 5, and animNum equals the count.
/// </summary>
public class NGUItexAnim_P_Business008  {

	public static NGUItexAnimData animData;
	static NGUItexAnim_P_Business008(){

		animData = new NGUItexAnimData();
		animData.animNum = 5;
		animData.isLoop = true;

		animData.sprName[0] = "P_Business008_01";
		animData.sprName[1] = "P_Business008_02";
		animData.sprName[2] = "P_Business008_03";
		animData.sprName[3] = "P_Business008_04";
		animData.sprName[4] = "P_Business008_05";

		animData.frame[0] = 15;
		animData.frame[1] = 5;
		animData.frame[2] = 5;
		animData.frame[3] = 5;
		animData.frame[4] = 5;

	}
}
