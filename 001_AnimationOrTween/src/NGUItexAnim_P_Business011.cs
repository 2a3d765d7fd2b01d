/// <summary>
/// Fills animData once, before it is first used, with four looping sprite names, each paired with a
/// frame value of 10; animNum equals the number of slots filled.
/// </summary>
public class NGUItexAnim_P_Business011  {

	public static NGUItexAnimData animData;
	static NGUItexAnim_P_Business011(){

		animData = new NGUItexAnimData();
		animData.animNum = 4;
		animData.isLoop = true;

		animData.sprName[0] = "P_Business011_01";
		animData.sprName[1] = "P_Business011_02";
		animData.sprName[2] = "P_Business011_03";
		animData.sprName[3] = "P_Business011_04";

		animData.frame[0] = 10;
		animData.frame[1] = 10;
		animData.frame[2] = 10;
		animData.frame[3] = 10;

	}
}
