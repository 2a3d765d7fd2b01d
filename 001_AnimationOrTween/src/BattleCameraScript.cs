/*
 * Plays named camera clips on the attached Animation and, during the Attack clip, tells
 * BattleManager to start each placement's attack as playback passes evenly spaced points.
 */
using UnityEngine;

// バトルのカメラ: 場面ごとのカメラアニメーションを再生し, 攻撃アニメーションに合わせてユニットを攻撃させる
[RequireComponent(typeof(Animation))]
public class BattleCameraScript : MonoBehaviour
{
	public enum eAnimation
	{
		Opening,
		Main,
		MainMove1,
		MainMove2,
		Attack,
		DamageAll,
		SPAttack,
		Result,
	}

	public BattleField.eSide attackTurn;	// 攻撃中の陣営

	private bool		isMafia;			// どちらかがマフィア
	private eAnimation	current;
	private string		clipName;
	private int			placeNum;			// 攻撃させる配置の数
	private int			attackPlace;		// 次に攻撃させる配置
	private Vector3		basePosition;
	private BattleManager battleManager;

	void Awake()
	{
		// Saved as the start position that ResetOffset restores.
		basePosition = transform.localPosition;
	}

	void Start()
	{
		battleManager = FindObjectOfType(typeof(BattleManager)) as BattleManager;
	}

	public void SetIsMafiaFlag(bool isMafiaPlayer, bool isMafiaEnemy)
	{
		isMafia = isMafiaPlayer || isMafiaEnemy;
	}

	// side の陣営を映すアニメーションを再生する
	public void Play(eAnimation anim, BattleField.eSide side, int placeNum)
	{
		current = anim;
		// Opening for Player with a mafia side gives "Opening_Player_Mafia"; other clips never get
		// the suffix.
		clipName = anim + "_" + side + ((anim == eAnimation.Opening && isMafia) ? "_Mafia" : "");
		this.placeNum = placeNum;
		attackPlace = 0;
		animation.Play(clipName);
	}

	public bool IsPlaying(eAnimation anim)
	{
		return current == anim && animation.IsPlaying(clipName);
	}

	public void ResetOffset()
	{
		transform.localPosition = basePosition;
	}

	void Update()
	{
		if (current != eAnimation.Attack || !animation.IsPlaying(clipName)) {
			return;
		}
		// 配置の順にカメラが通り過ぎたら攻撃させる
		AnimationState state = animation[clipName];
		// With 4 placements and a 2 s clip, attacks start at 0, 0.5, 1 and 1.5 s; the loop lets a
		// long frame start several.
		while (attackPlace < placeNum && state.time >= state.length * attackPlace / placeNum) {
			battleManager.StartAttack(attackPlace++);
		}
	}
}
