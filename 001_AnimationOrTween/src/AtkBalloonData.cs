/*
 * Plain data record for one map balloon: positions, its scene objects and labels, and battle,
 * enemy and message values.
 */
using UnityEngine;

public class AtkBalloonData
{
	public Vector2 mapPos;
	public GameObject gobjBalloon;
	public GameObject gobjBalloonWindow;
	public UILabel labelWindowText;
	public UILabel labelWindowButton;
	public Vector2 basePos;
	public Vector2 ofsPos;
	public int btlType;
	public int enemyID;
	public int enemyLevel;
	public string messageStr;
	public int stockPlantType;	//野良の菌ID

	/// <summary>
	/// Fields not set here keep their C# defaults, null or zero.
	/// </summary>
	public AtkBalloonData(){
		mapPos = new Vector2( 0.0f, 0.0f );
		gobjBalloon = null;
		labelWindowText = null;
		labelWindowButton = null;
		basePos = new Vector2( 0.0f, 0.0f );
		ofsPos = new Vector2( 0.0f, 0.0f );
	}
};
