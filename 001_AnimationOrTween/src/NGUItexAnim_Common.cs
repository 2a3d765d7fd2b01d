/*
 * Defines twenty static holders, Mb_01 to Mb_10 plus a B variant of each, and each one builds a
 * single looping six-image sequence in its static constructor and publishes it through animData.
 * Sprite names are the set prefix plus "_01" to "_06", and every frame entry is 4, so one pass
 * through any set adds up to 24. A caller hands the field to NGUItexAnim.SetAnim, as animTest does
 * with NGUItexAnim_Mb_01.animData, and every user of a class shares that one instance.
 */
using UnityEngine;

/// <summary>
/// Only the static constructor writes animData, so any later change to its arrays shows up for
/// every object that was handed this same instance.
/// </summary>
public class NGUItexAnim_Mb_01 {
	public static NGUItexAnimData		animData;
	/// <summary>
	/// The runtime runs this constructor once, before the first read of animData, so callers do not
	/// see the field as null.
	/// </summary>
	static NGUItexAnim_Mb_01()
	{
		animData = new NGUItexAnimData();
		// An animNum of 6 must equal the number of filled sprName and frame slots below, which are
		// indices 0 to 5.
		animData.animNum = 6;
		// isLoop is true for every set in this file, unlike NGUItexAnim_Battle_AttributeEffect,
		// which sets it false.
		animData.isLoop = true;
		// Index i of sprName pairs with index i of frame, and here Mb_01_01 to Mb_01_06 play in
		// ascending order.
		animData.sprName[0] = "Mb_01_01";
		animData.sprName[1] = "Mb_01_02";
		animData.sprName[2] = "Mb_01_03";
		animData.sprName[3] = "Mb_01_04";
		animData.sprName[4] = "Mb_01_05";
		animData.sprName[5] = "Mb_01_06";
		// Six equal holds of 4 give a total of 24 per pass, and raising a single entry lengthens
		// only the image at that index.
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Twin of Mb_01 with the same count, looping and timing; only the sprite names differ, drawing on
/// the Mb_01B_01 to Mb_01B_06 images.
/// </summary>
public class NGUItexAnim_Mb_01B {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_01B()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_01B_01";
		animData.sprName[1] = "Mb_01B_02";
		animData.sprName[2] = "Mb_01B_03";
		animData.sprName[3] = "Mb_01B_04";
		animData.sprName[4] = "Mb_01B_05";
		animData.sprName[5] = "Mb_01B_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Same layout as Mb_01 for the Mb_02 images: six ascending steps of 4 apiece, looping.
/// </summary>
public class NGUItexAnim_Mb_02 {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_02()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_02_01";
		animData.sprName[1] = "Mb_02_02";
		animData.sprName[2] = "Mb_02_03";
		animData.sprName[3] = "Mb_02_04";
		animData.sprName[4] = "Mb_02_05";
		animData.sprName[5] = "Mb_02_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// B variant for set 02, and swapping between NGUItexAnim_Mb_02 and this class changes the images
/// without changing the pace, since both total 24 per pass.
/// </summary>
public class NGUItexAnim_Mb_02B {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_02B()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_02B_01";
		animData.sprName[1] = "Mb_02B_02";
		animData.sprName[2] = "Mb_02B_03";
		animData.sprName[3] = "Mb_02B_04";
		animData.sprName[4] = "Mb_02B_05";
		animData.sprName[5] = "Mb_02B_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 03 runs Mb_03_01 through Mb_03_06 at 4 each, and like the others its data is built on first
/// use.
/// </summary>
public class NGUItexAnim_Mb_03 {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_03()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_03_01";
		animData.sprName[1] = "Mb_03_02";
		animData.sprName[2] = "Mb_03_03";
		animData.sprName[3] = "Mb_03_04";
		animData.sprName[4] = "Mb_03_05";
		animData.sprName[5] = "Mb_03_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 03B keeps the same six-step loop of 4 each, and its sprite name prefix is the only change
/// from NGUItexAnim_Mb_03.
/// </summary>
public class NGUItexAnim_Mb_03B {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_03B()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_03B_01";
		animData.sprName[1] = "Mb_03B_02";
		animData.sprName[2] = "Mb_03B_03";
		animData.sprName[3] = "Mb_03B_04";
		animData.sprName[4] = "Mb_03B_05";
		animData.sprName[5] = "Mb_03B_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 04 plays six images in ascending order, and adding a seventh means filling sprName[6] and
/// frame[6] and raising animNum to 7 together; the arrays reach at least index 9, as the ten-step
/// sets show.
/// </summary>
public class NGUItexAnim_Mb_04 {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_04()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_04_01";
		animData.sprName[1] = "Mb_04_02";
		animData.sprName[2] = "Mb_04_03";
		animData.sprName[3] = "Mb_04_04";
		animData.sprName[4] = "Mb_04_05";
		animData.sprName[5] = "Mb_04_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 04B matches NGUItexAnim_Mb_04 step for step but uses the Mb_04B_ names.
/// </summary>
public class NGUItexAnim_Mb_04B {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_04B()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_04B_01";
		animData.sprName[1] = "Mb_04B_02";
		animData.sprName[2] = "Mb_04B_03";
		animData.sprName[3] = "Mb_04B_04";
		animData.sprName[4] = "Mb_04B_05";
		animData.sprName[5] = "Mb_04B_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 05 runs Mb_05_01 to Mb_05_06 at 4 each, which is 24 per pass.
/// </summary>
public class NGUItexAnim_Mb_05 {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_05()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_05_01";
		animData.sprName[1] = "Mb_05_02";
		animData.sprName[2] = "Mb_05_03";
		animData.sprName[3] = "Mb_05_04";
		animData.sprName[4] = "Mb_05_05";
		animData.sprName[5] = "Mb_05_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 05B is the counterpart of NGUItexAnim_Mb_05 and is identical except for the B in each sprite
/// name.
/// </summary>
public class NGUItexAnim_Mb_05B {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_05B()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_05B_01";
		animData.sprName[1] = "Mb_05B_02";
		animData.sprName[2] = "Mb_05B_03";
		animData.sprName[3] = "Mb_05B_04";
		animData.sprName[4] = "Mb_05B_05";
		animData.sprName[5] = "Mb_05B_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 06 follows the same six-by-4 pattern, and because each class creates its own animData
/// instance, editing this one leaves the other sets untouched.
/// </summary>
public class NGUItexAnim_Mb_06 {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_06()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_06_01";
		animData.sprName[1] = "Mb_06_02";
		animData.sprName[2] = "Mb_06_03";
		animData.sprName[3] = "Mb_06_04";
		animData.sprName[4] = "Mb_06_05";
		animData.sprName[5] = "Mb_06_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 06B is the B-named twin of set 06.
/// </summary>
public class NGUItexAnim_Mb_06B {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_06B()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_06B_01";
		animData.sprName[1] = "Mb_06B_02";
		animData.sprName[2] = "Mb_06B_03";
		animData.sprName[3] = "Mb_06B_04";
		animData.sprName[4] = "Mb_06B_05";
		animData.sprName[5] = "Mb_06B_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 07 plays six ascending Mb_07 images, each held 4.
/// </summary>
public class NGUItexAnim_Mb_07 {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_07()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_07_01";
		animData.sprName[1] = "Mb_07_02";
		animData.sprName[2] = "Mb_07_03";
		animData.sprName[3] = "Mb_07_04";
		animData.sprName[4] = "Mb_07_05";
		animData.sprName[5] = "Mb_07_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 07B uses the Mb_07B_01 to Mb_07B_06 names with the common timing of 4 per step.
/// </summary>
public class NGUItexAnim_Mb_07B {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_07B()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_07B_01";
		animData.sprName[1] = "Mb_07B_02";
		animData.sprName[2] = "Mb_07B_03";
		animData.sprName[3] = "Mb_07B_04";
		animData.sprName[4] = "Mb_07B_05";
		animData.sprName[5] = "Mb_07B_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 08 numbers its images with two digits after the prefix, "_01" to "_06", the same as every
/// other set in this file.
/// </summary>
public class NGUItexAnim_Mb_08 {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_08()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_08_01";
		animData.sprName[1] = "Mb_08_02";
		animData.sprName[2] = "Mb_08_03";
		animData.sprName[3] = "Mb_08_04";
		animData.sprName[4] = "Mb_08_05";
		animData.sprName[5] = "Mb_08_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 08B mirrors set 08 with B names.
/// </summary>
public class NGUItexAnim_Mb_08B {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_08B()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_08B_01";
		animData.sprName[1] = "Mb_08B_02";
		animData.sprName[2] = "Mb_08B_03";
		animData.sprName[3] = "Mb_08B_04";
		animData.sprName[4] = "Mb_08B_05";
		animData.sprName[5] = "Mb_08B_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 09 uses the same six steps of 4.
/// </summary>
public class NGUItexAnim_Mb_09 {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_09()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_09_01";
		animData.sprName[1] = "Mb_09_02";
		animData.sprName[2] = "Mb_09_03";
		animData.sprName[3] = "Mb_09_04";
		animData.sprName[4] = "Mb_09_05";
		animData.sprName[5] = "Mb_09_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 09B has the same data shape as set 09.
/// </summary>
public class NGUItexAnim_Mb_09B {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_09B()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_09B_01";
		animData.sprName[1] = "Mb_09B_02";
		animData.sprName[2] = "Mb_09B_03";
		animData.sprName[3] = "Mb_09B_04";
		animData.sprName[4] = "Mb_09B_05";
		animData.sprName[5] = "Mb_09B_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 10 is the last plain set, and its prefix still has two digits, "Mb_10".
/// </summary>
public class NGUItexAnim_Mb_10 {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_10()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_10_01";
		animData.sprName[1] = "Mb_10_02";
		animData.sprName[2] = "Mb_10_03";
		animData.sprName[3] = "Mb_10_04";
		animData.sprName[4] = "Mb_10_05";
		animData.sprName[5] = "Mb_10_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}

/// <summary>
/// Set 10B is the final B variant, identical in count and timing to set 10.
/// </summary>
public class NGUItexAnim_Mb_10B {
	public static NGUItexAnimData		animData;
	static NGUItexAnim_Mb_10B()
	{
		animData = new NGUItexAnimData();
		animData.animNum = 6;
		animData.isLoop = true;
		animData.sprName[0] = "Mb_10B_01";
		animData.sprName[1] = "Mb_10B_02";
		animData.sprName[2] = "Mb_10B_03";
		animData.sprName[3] = "Mb_10B_04";
		animData.sprName[4] = "Mb_10B_05";
		animData.sprName[5] = "Mb_10B_06";
		animData.frame[0] = 4;
		animData.frame[1] = 4;
		animData.frame[2] = 4;
		animData.frame[3] = 4;
		animData.frame[4] = 4;
		animData.frame[5] = 4;
	}
}
