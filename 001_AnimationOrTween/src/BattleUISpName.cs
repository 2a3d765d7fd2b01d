/*
 * Plays the special-attack name banner as a state machine in Update. StartScrollIn shows the
 * banner, starts every child animation, writes the name into every label and plays a sound. Update
 * then waits nameWaitSecond, then waits for the first name animation to end, then holds in
 * SpecialAttack until SetAttackMotionEnd is called. After that the object is switched off and
 * isEnd is set. Callers use IsWaitAttackSpIn to tell when that final hold has been reached.
 */
using UnityEngine;

public class BattleUISpName : MonoBehaviour {
	public enum eProc {
		MaskIn,
		NameIn,
		NameWait,
		NameOut,
		MaskFullOpen,
		SpecialAttack,
		MaskFadeOut,
	}
	public GameObject goEffect;
	public GameObject goName;
	private UILabel[] labelSpNames;
	private Animation[] animNames;

	public UIFont fontEnglish;

	/// <summary>
	/// Starts true, so Update idles until StartScrollIn runs.
	/// </summary>
	public bool isEnd = true;
	public bool isPreview = false;
	public bool isPlayer = false;
	public float wipeOpenWaitSecond = 0.2f;
	public float nameWaitSecond = 1f;
	float mTime;
	/// <summary>
	/// 攻撃モーション再生中
	/// アニメーションイベントからフラグを下げてもらう
	/// </summary>
	bool isPlayingMotion;
	public eProc proc { get; private set; }	// 外から RO, 中から RW

	BattleManager battleMgr;

	// Use this for initialization
	void Awake()
	{
		// battle MGR
		battleMgr = BattleManager.GetInstance();
	}
	// Use this for initialization
	void Start () {
		if ( isPreview )
		{
			StartScrollIn("プレビュースペシャル");
		}

		// labelSpNames is filled by StartScrollIn; with language 1 its first two labels get the
		// English font.
		if ( Define.language == 1 )
		{
			labelSpNames[0].font = fontEnglish;
			labelSpNames[1].font = fontEnglish;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if ( isEnd )
		{
			return;
		}

		switch ( proc )
		{
		// MaskIn and NameIn each last one frame, and NameIn resets the timer for NameWait.
		case eProc.MaskIn:
			proc = eProc.NameIn;
			break;

		case eProc.NameIn:
			mTime = 0f;
			proc = eProc.NameWait;
			break;

		case eProc.NameWait:
			mTime += Time.deltaTime;
			if ( mTime >= nameWaitSecond )
			{
				proc = eProc.NameOut;
			}
			break;

		case eProc.NameOut:
			// Only the first Animation found under goName is waited on.
			if ( ! animNames[0].isPlaying )
			{
				proc = eProc.MaskFullOpen;
			}
			break;

		case eProc.MaskFullOpen:
			isPlayingMotion = true;
			proc = eProc.SpecialAttack;
			break;

		case eProc.SpecialAttack:
			if ( ! isPlayingMotion )
			{
				proc = eProc.MaskFadeOut;
			}
			break;


		case eProc.MaskFadeOut:
			this.gameObject.SetActiveRecursively( false );
			isEnd = true;
			break;
		}
	}

	public void StartScrollIn( string spName )
	{
		this.gameObject.active = true;

		isEnd = false;
		mTime = 0f;

		goName.SetActiveRecursively(true);
		goEffect.SetActiveRecursively(true);

		animNames = goName.GetComponentsInChildren<Animation>();
		foreach ( Animation a in animNames )
		{
			a.Play();
		}

		// スペシャル名設定
		labelSpNames = goName.GetComponentsInChildren<UILabel>();
		foreach ( UILabel label in labelSpNames )
		{
			label.text = spName;
			if ( label.animation )
			{
				label.animation.Play();
			}
		}

		if ( battleMgr )
		{
			battleMgr.audioSE.Play( 25 );
		}

		proc = eProc.MaskIn;
	}

	/// <summary>
	/// スペシャル演出の最後の待ち中かどうか
	/// </summary>
	/// <returns>最後のモーション待ちならtrue</returns>
	public bool IsWaitAttackSpIn()
	{
		return proc == eProc.SpecialAttack;
	}

	/// <summary>
	/// スペシャル演出のモーション終了
	/// </summary>
	public void SetAttackMotionEnd()
	{
		// Jumps straight to MaskFadeOut, so ending the banner does not depend on the SpecialAttack
		// check.
		isPlayingMotion = false;
		proc = eProc.MaskFadeOut;
	}
}
