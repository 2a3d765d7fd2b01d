/*
 * Shows the turn number through a sprite name and starts hidden.
 */
using UnityEngine;

public class BattleUITurn : MonoBehaviour {
	UISlicedSprite sprNumber;

	int m_turnNum = 1;
	/// <summary>
	/// 現在回数セット
	/// </summary>
	public int turnNum {
		get{ return m_turnNum; }
		// The sprite is one ahead of the value, so turnNum 2 selects "Battle_Turn03"; sprNumber
		// must already be set, which Start does.
		set{ m_turnNum = value; sprNumber.spriteName = "Battle_Turn0"+(m_turnNum+1); }
	}

	// Use this for initialization
	void Start () {
		if ( ! sprNumber )
		{
			Transform tmp = this.transform.FindChild( "SlicedSprite (Battle_Turn01)" );
			sprNumber = tmp.GetComponent<UISlicedSprite>();
			if ( ! sprNumber )
			{
				Debug.LogError( "not found : SlicedSprite (Battle_Turn01)" );
			}
		}

		this.gameObject.SetActiveRecursively( false );
	}
}
