/*
 * Plays groups of NGUI tweens under this object for battle UI sequences and tracks when they
 * finish. ChangeSeq maps a sequence to a tween group, and Play starts every child UITweener in
 * that group with a fixed 0.2 s ease-in-out and counts them. Each OnTweenFinished call counts one
 * down, and isEnable stays true until the count reaches zero. PlayTurnSide separately shows one of
 * two turn-side panels.
 */
using UnityEngine;

public class BattleUIManager : MonoBehaviour {
	public enum eSeq {
		Non,
		StartIn,
		StartAttack,
		ResultOut
	}
	/// <summary>
	/// These are bit values, but Play matches a tweener's group by exact equality, so a tweener
	/// with group 3 matches none of them.
	/// </summary>
	public enum eTweenGroup {
		Non = 0,
		StartIn = 1 << 0,
		AttackOut = 1 << 1,
		ResultOut = 1 << 2,
	}


	/// <summary> read only / can write </summary>
	public bool isEnable { get; private set; }


	BattleUIManager.eSeq m_seq;
	int m_count;


	// Use this for initialization
	void Awake () {
		isEnable = false;
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary> change seq </summary>
	public void ChangeSeq( BattleUIManager.eSeq seq )
	{
		isEnable = true;

		m_seq = seq;
		Debug.Log( "BattleUIManager.ChangeSeq -> " + m_seq );

		switch ( seq )
		{
		case BattleUIManager.eSeq.Non:
			m_count = 0;
			break;

		case BattleUIManager.eSeq.StartIn:
			Play( BattleUIManager.eTweenGroup.StartIn, true );
			break;

		case BattleUIManager.eSeq.StartAttack:
			Play( BattleUIManager.eTweenGroup.AttackOut, true );
			break;

		case BattleUIManager.eSeq.ResultOut:
			Play( BattleUIManager.eTweenGroup.ResultOut, true );
			break;
		}
		// The Non sequence, or a group with no matching tweener, leaves isEnable false at once.
		isEnable = ( m_count > 0 );
	}

	/// <summary> play tween </summary>
	/// <param name="tweenGroup">eTweenGroup</param>
	/// <param name="forward">true:正順/false:逆順</param>
	private void Play( BattleUIManager.eTweenGroup tweenGroup, bool forward )
	{
		Play( (int)tweenGroup, forward );
	}
	/// <summary> play tween </summary>
	/// <param name="tweenGroup">eTweenGroup</param>
	/// <param name="forward">true:正順/false:逆順</param>
	private void Play( int tweenGroup, bool forward )
	{
		m_count = 0;
		UITweener[] tweens = this.GetComponentsInChildren<UITweener>();
		Debug.Log( "tweens.Length = " + tweens.Length );
		foreach ( UITweener tw in tweens )
		{
			if ( tweenGroup == tw.tweenGroup )
			{
				// Each matched tweener's own duration and easing are overwritten before it
				// restarts from the beginning.
				tw.duration = 0.2f;
				tw.method = UITweener.Method.EaseInOut;
				tw.Reset();
				tw.Play( forward );
				m_count++;
			}
		}
		Debug.Log( "m_count = " + m_count );
	}


	public void OnTweenFinished()
	{
		// Calls while isEnable is false are ignored, so the count stops at zero.
		if ( isEnable )
		{
			m_count--;
			if ( m_count == 0 )
			{
				isEnable = false;
			}
		}
	}


	public UIPanel[] panelTurnSides;
	public void PlayTurnSide( int side )
	{
		// -1 hides both panels, 0 shows panel 0, and any other value shows panel 1; panelTurnSides
		// needs two entries.
		if ( side == -1 )
		{
			panelTurnSides[0].gameObject.SetActiveRecursively(false);
			panelTurnSides[1].gameObject.SetActiveRecursively(false);
		}
		else if ( side == 0 )
		{
			panelTurnSides[0].gameObject.SetActiveRecursively(true);
			panelTurnSides[1].gameObject.SetActiveRecursively(false);
		}
		else
		{
			panelTurnSides[0].gameObject.SetActiveRecursively(false);
			panelTurnSides[1].gameObject.SetActiveRecursively(true);
		}
	}
}
