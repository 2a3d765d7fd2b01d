/// <summary>
/// Fills animData once, before it is first used, with two looping sprite names, each given a frame
/// value of 15.
/// </summary>
public class NGUItexAnim_P_Business013  {

	public static NGUItexAnimData animData;
	static NGUItexAnim_P_Business013(){

		animData = new NGUItexAnimData();
		animData.animNum = 2;
		animData.isLoop = true;

		animData.sprName[0] = "P_Business013_01";
		animData.sprName[1] = "P_Business013_02";

		animData.frame[0] = 15;
		animData.frame[1] = 15;

	}
}
