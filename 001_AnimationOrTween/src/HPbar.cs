/*
 * Draws a world-space HP bar that faces the camera and plays a damage animation. SetDamage records
 * an amount; from the next frame, Update shrinks the bar linearly over half a second and then
 * commits the new HP. StartDamageAnim separately shows the damage number with its animation.
 */
using UnityEngine;

public class HPbar : MonoBehaviour
{
	public GameObject 	gobjGauge;
	public GameObject 	gobjBar;
	public GameObject 	gobjNum;
	public Camera		targetCamera;
	
	/// <summary>
	/// Length in seconds of the shrink animation.
	/// </summary>
	private float	DAMAGE_TIME_MAX = 0.5f;

	private bool isAnimation;
	
	/// <summary>
	/// The x value is the bar's length at full HP.
	/// </summary>
	public Vector3	baseScale	= new Vector3(272.0f, 14.0f, 1.0f);	
	public int	  	hpNow		= 1000;
	public int	  	hpMax		= 1000;
	public bool		isDraw 		= true;
	
	private float damage;		// ダメージ量
	private float time;			// 時間
	private float hpTmp;		// 現在HP
	//------------------------------------------------------------------------
	private void Awake()
	{
	}

	//------------------------------------------------------------------------
	void Start ()
	{
		SetHPbarValue(hpNow, hpMax);
		SetHPbarDraw(isDraw);
	}
	

	//------------------------------------------------------------------------
	void Update ()
	{
		// ダメージ量に数値が振ってある時　アニメーション開始
		if(damage != 0)									// 使っている側でダメージ量としてみても良いが余計な処理を追加したくないので
		{
			// Time is clamped to the limit so that the equality test below can detect the end
			// exactly.
			time += Time.deltaTime;						// 経過時間 += 単位時間
			
			if(time >= DAMAGE_TIME_MAX)					// 経過時間が制限時間を超えていたら
			{
				time = DAMAGE_TIME_MAX;
			}
			
			// Linear interpolation: with damage 300 and HP 1000, at 0.25 s the bar shows 850, and
			// at 0.5 s it shows 700, which then becomes hpNow.
			float damageAnim = (damage * time) / DAMAGE_TIME_MAX;	// ダメージアニメーション ＝ ダメージ量 * 経過時間 / 制限時間
	
			hpTmp = hpNow - damageAnim;					// (HPに対して)ダメージ終了位置 = 現在のHP - ダメージ量
			SetHPbarValueAnim((int)hpTmp, hpMax);		// ダメージ終了位置を現在値としてバーの長さをセット
			
			if(time == DAMAGE_TIME_MAX)					// 経過時間が制限時間までいった時
			{
				hpNow  	= (int)hpTmp;					// 現在のHPをダメージ終了位置の値にする
				damage 	= 0;							// ダメージは表示完了したので0に戻す
				isAnimation = false;
			}
		}
		else
		{
			// Without pending damage the bar simply tracks hpNow, so direct changes to hpNow show
			// up on the next frame.
			SetHPbarValueAnim(hpNow, hpMax);		// バーの長さ変更
		}
	}
		
	//------------------------------------------------------------------------
	public void SetHPbarPos(Vector3 position)
	{
		// Raises the bar two units above the given point.
		position.y += 2.0f;
		transform.position = position;
	}
	
	//------------------------------------------------------------------------
	public void SetHPbarValue(int nowHP, int maxHP)
	{
		hpNow 				= nowHP;
		hpMax 				= maxHP;
		float barScale 	= (baseScale.x * nowHP) / maxHP;
		gobjBar.transform.localScale = new Vector3(barScale, baseScale.y, baseScale.z);
	}
	
	//------------------------------------------------------------------------
	private void SetHPbarValueAnim(int nowHP, int maxHP)
	{
		// Damage can take the value below zero; the bar stops at empty.
		if(nowHP < 0)					// マイナスなら0に補正
		{
			nowHP = 0;	
		}

		
		float barScale = (baseScale.x * nowHP) / maxHP;
		gobjBar.transform.localScale = new Vector3(barScale, baseScale.y, baseScale.z);
	}
	
	//------------------------------------------------------------------------
	public void SetHPbarDraw(bool flag)
	{

		// At 1 HP or less the whole bar is hidden, whatever the flag says.
		if (hpNow <= 1)
		{
			gameObject.SetActiveRecursively(false);
		}
		else
		{
			gameObject.SetActiveRecursively(flag);
			// Hides the damage number unless its popup is still playing.
			if (!gobjNum.animation.isPlaying)
			{
				gobjNum.active = false;
				isAnimation = false;
			}
		}
	}
	
	//------------------------------------------------------------------------
	public void SetHPbarDrawWithDamage(bool flag)	// 歩かないものでも表示するメソッド
	{

		gameObject.SetActiveRecursively(true);	// ダメージ量が0の時は非表示でもここで有効化しちゃう
	}
	
	//------------------------------------------------------------------------
	private void LateUpdate()
	{
		if (targetCamera)
		{
			Quaternion q = targetCamera.transform.rotation;
			// Copies the camera's rotation so the bar always faces the camera.
			transform.rotation = q;
		}
		
	}
	
	//------------------------------------------------------------------------
	public void SetDamage(int damage)
	{
		isAnimation = false;
		// A nonzero value here is what makes Update start the shrink animation.
		this.damage = damage;
		hpTmp 	= hpNow;
		time 	= 0.0f;
	}
	
	//------------------------------------------------------------------------
	public void StartDamageAnim()
	{
		// Runs once per damage; SetDamage or the end of the shrink clears the flag again.
		if (!isAnimation)
		{
		
			isAnimation = true;
			time = 0.0f;
			gobjNum.active = true;
			gobjNum.animation.Play();
			gobjNum.GetComponent<UILabel>().text = damage.ToString();
		}
	}
}
