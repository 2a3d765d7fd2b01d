/*
 * Loads a battle unit's model, places it at its side's field pivot, and drives its animations, hit
 * effect, target cursors and slide-in/out tweens. The static battleField and unitList are shared
 * by every unit and are filled in the first Awake that needs them. CreateBattleUnit leaves the
 * unit inactive, and SlideIn shows it. A placeId of -1 marks avatar and boss units, and
 * SetDamagePos and RetDamagePos return early for them. Damage only adds to the damage field, which
 * callers read afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///戦闘時のユニット情報
///プレファブのアタッチしておく
public class BattleUnit : MonoBehaviour
{
    /// <summary>
    /// Shared by every BattleUnit; the first Awake finds the scene object named "BattleField", and
    /// later units reuse it.
    /// </summary>
    public static BattleField battleField = null;
    /// <summary>
    /// Shared model loader; if none exists yet, Awake creates a new GameObject to host it.
    /// </summary>
    public static UnitModelList unitList = null;

	/// <summary>
	/// Filled by AddComponent in InitAvatar and InitBossUnit; CreateBattleUnit does not set it.
	/// </summary>
	public BattleUnitData param = null;
	public BattleField.eSide side;
	public GameObject goModel;
    private GameObject hitEffect = null;
	public int placeId;
	public bool isSpAttack;
	public bool isEndAct;    
    public bool isTarget;   //攻撃対象になっている
	/// <summary>
	/// Damage adds to this value and nothing here resets it, so hits build up until the caller
	/// clears it.
	/// </summary>
	public int damage;    //ダメージ計算結果の保持用
	public AnimationClip FadeAwayAnim;
    public Transform ring;
    private Transform targetCursor = null;



	// Use this for initialization
    private void Awake()
    {
        if (!unitList)
        {
            GameObject goUnitModelList = new GameObject("UnitModelList");
            unitList = goUnitModelList.AddComponent<UnitModelList>();
        }

        if (!battleField)
        {
            battleField = GameObject.Find("BattleField").GetComponent("BattleField") as BattleField;
        }
    }

	// Update is called once per frame
	void Update ()
	{
	}
	
    

	/// <summary>
	/// This coroutine waits for the model load, then parents the unit to its side's field and
	/// copies the pivot chosen by placeId.
	/// </summary>
	public IEnumerator CreateBattleUnit(BattleField.eSide side, int unitId, int placeId)
	{
		this.side = side;
		this.placeId = placeId;
		
		yield return StartCoroutine( unitList.AddChild(this.gameObject, unitId) );
        
		Debug.Log ("before GetChild" + transform.name + ", " + transform.GetChildCount());
		// The first child is taken as the model, so AddChild must have parented the new model at
		// index 0.
		goModel = transform.GetChild(0).gameObject;
        Debug.Log("CreateBattleUnit Success -> " + goModel);

		// Strips "(Clone)" so that InitHitEffect can build the resource path "Prefabs/<name>_Hit"
		// from the model name.
		goModel.name = goModel.name.Replace ("(Clone)",string.Empty);
		
		// The parent is set before the pivot's local position and rotation are copied, so those
		// values are read in the field's space.
		transform.parent = (side == BattleField.eSide.Player)? battleField.playerField : battleField.enemyField;
		Transform pivot = battleField.GetPivot(side, placeId);

		transform.localPosition = pivot.localPosition;
		transform.localRotation = pivot.localRotation;

		// The unit stays hidden until SlideIn activates it again.
		this.gameObject.SetActiveRecursively(false);
		
        yield break;
	}

	public void SetFront(int x)
	{
		placeId = x;
		// Only the position follows the new slot; the rotation keeps its old value.
		transform.localPosition = battleField.GetPivot(side, placeId).localPosition;
	}



    //アバターの場合はデータベースにないため専用の初期化処理を行う
    public void InitAvatar( BattleAvatar avatar )
    {
        this.side = avatar.side;
        // -1 marks an avatar, so SetDamagePos and RetDamagePos leave it where it is.
        this.placeId = -1;

        //ステータスを設定
        param = this.gameObject.AddComponent<BattleUnitData>();
        param.SetParamAvatarUnit(avatar);

        // The avatar's hit effect is named after its weapon, not after a model.
        InitHitEffectAvater(avatar.avaterModel.GetWeaponName() );
    }

    public IEnumerator InitBossUnit(BattleDBEnemyInfo dbEnemy)
    {
        this.side = BattleField.eSide.Enemy;

        placeId = -1;

        // A boss gets no pivot lookup, so its local position is not set here after it is parented
        // to enemyField.
        yield return StartCoroutine(unitList.AddChild(this.gameObject, dbEnemy.bossUnitId));

        goModel = gameObject.transform.GetChild(0).gameObject;

        goModel.name = goModel.name.Replace("(Clone)", string.Empty);

        transform.parent = battleField.enemyField;

        //ステータスを設定
        param = this.gameObject.AddComponent<BattleUnitData>();
        param.SetParamBossUnit(dbEnemy);
    }

	public void ToDead()
	{
		
	}

    internal void SetVisibleRing(bool isVisible)
    {
        // The cursor is looked up again under the parent on each call, and it is placed in world
        // space on this unit.
        ring = transform.parent.FindChild("BattleUI_TargetCursor");
        ring.gameObject.SetActiveRecursively(isVisible);
        if (isVisible)
        {
            ring.position = this.transform.position;
            ring.animation.Play();
        }
    }

    internal GameObject SetVisibleTargetmark(bool isVisible)
    {
        if (isVisible)
        {
            //ターゲットカーソルを設定したモデルの子に設定
            if (!targetCursor) targetCursor = this.transform.FindChild("BattleUI_TargetTap_Eff");// ターゲットカーソルはプレハブで設定されてますので、親を再設定
            targetCursor.gameObject.SetActiveRecursively(isVisible);

            targetCursor.animation.Play();
            targetCursor.parent = this.transform;
        }
        else
        {
            targetCursor.gameObject.SetActiveRecursively(isVisible);
            targetCursor.parent = this.transform.parent;
        }

        return targetCursor.gameObject;
    }

    internal bool MoveTargetCursor(BattleUnit hitUnit)
    {
        // Moves the ring at most 0.7 units per call and returns true once it lands exactly on the
        // target. A distance of 2.0 takes three calls: 0.7, 1.4, then 2.0.
        ring.position = Vector3.MoveTowards(ring.position, hitUnit.transform.position, 0.7f);

        return ring.position == hitUnit.transform.position;
    }

    //攻撃演出時の演出登録
	public void InitHitEffect()
	{
			// The effect loads only once. The "Sp" suffix depends on isSpAttack at the time of
			// that first load, and later changes to isSpAttack do not reload it.
			if(!hitEffect){
            string filename = "Prefabs/" + goModel.name + "_Hit";
			if(isSpAttack){
                filename += "Sp";
			}

            GameObject r = Resources.Load(filename, typeof(GameObject)) as GameObject;
            hitEffect = Instantiate(r) as GameObject;
            hitEffect.SetActiveRecursively(false);
		}
	}
    public void InitHitEffectAvater(string weaponName)
    {
        // isSpAttack is forced true here, so the check below always adds "Sp".
        isSpAttack = true;
        string filename = "Prefabs/" + weaponName + "_Hit";
        if (isSpAttack)
        {
            filename += "Sp";
        }

        Debug.Log(filename);

        GameObject r = Resources.Load(filename, typeof(GameObject)) as GameObject;
        hitEffect = Instantiate(r) as GameObject;
        hitEffect.SetActiveRecursively(false);
    }
	
    public GameObject GetEffect()
    {
        return hitEffect;
    }

    //攻撃演出を登録したモデルの子に設定する
	public GameObject PlayHitEffect()
	{
        // If no effect is loaded yet, it loads one here from the model name.
        if (!hitEffect ) {//オートモードの攻撃エフェクトが表示されない対策
			InitHitEffect();
		}
		hitEffect.gameObject.SetActiveRecursively(true);
		return hitEffect;
	}

	
	public void PlayAttack()
	{
		// The attack plays once with idle queued after it; isEndAct is set right away, not when
		// the clip ends.
		goModel.animation.Play("attack");
		goModel.animation["attack"].wrapMode = WrapMode.Once;
		goModel.animation.PlayQueued("idle");
		goModel.animation["idle"].wrapMode = WrapMode.Loop;
		isEndAct = true;
	}

    //特殊攻撃のアニメーション再生
    public void PlayAttackSp(GameObject eventReciever)
    {
        goModel.animation.Play("special00");
        goModel.animation["special00"].wrapMode = WrapMode.Once;
        goModel.animation.PlayQueued("idle");
        goModel.animation["idle"].wrapMode = WrapMode.Loop;
        isEndAct = true;

        // The receiver is handed to the model's UnitAnimationEvent only if that component exists.
        if (eventReciever)
        {
            UnitAnimationEvent ue = goModel.GetComponent<UnitAnimationEvent>();
            if (ue)
            {
                ue.eventReceiver = eventReciever;
            }
        }
    }

    public void PlayAttackSpCameraFirstFrame()
    {
		CameraAnimation cameraAnim = goModel.GetComponentInChildren<CameraAnimation>();
		if (cameraAnim) {
			cameraAnim.PlayAttackSpCameraFirstFrame ();
		}
    }

	public void StopAttackSpCamera()
	{
		CameraAnimation cameraAnim = goModel.GetComponentInChildren<CameraAnimation>();
		if(cameraAnim){
			cameraAnim.StopAttackSpCamera();
		}
	}

    public void Pause()
    {
        goModel.animation.Stop();
    }
    public void Play()
    {
        goModel.animation.Play();
    }
    public void PlayIdle()
    {
        if (!goModel.animation.IsPlaying("idle"))
        {
            goModel.animation.Play("idle");
        }
    }
    public void PlayWin(int winPose)//winPose=0~4
    {
        // Without a "win2" clip, the pose is always 1. Otherwise winPose % 2 + 1 maps 0→1, 1→2,
        // 2→1, 3→2, 4→1. The "winN_loop" clip is queued after it.
        if (!goModel.animation.GetClip("win2"))
        {//キャラクターによって勝利ポーズが２種類ない場合の対策コード
            winPose = 1;
        }
        else
        {
            winPose = winPose % 2 + 1; //1,2が交互で返る
        }


        goModel.animation.Play("win" + winPose);
        goModel.animation.PlayQueued("win" + winPose + "_loop");
    }

    //ダウン表情に切り替え
    public void PlayDown()
    {
        if (!goModel.animation.IsPlaying("down"))
        {
            goModel.animation.Play("down");
            // The sound plays 0.8 s after the clip starts; because of the IsPlaying check,
            // repeated calls while down is playing queue no extra sound.
            Invoke("PlaySound_Down", 0.8f);
        }
    }

    void PlaySound_Down()
    {
        NGUITools.PlaySound(AudioSE.GetInstance().audioClipSE[(int)AudioSE.eBTLSE.eBtlSE_Down]);
    }

    //入場演出
    public void SlideIn()
    {
        gameObject.SetActiveRecursively(true);
        // The model starts 10 units back on local z and eases to its origin over 0.4 s.
        goModel.transform.localPosition = new Vector3(0, 0, -10f);
        TweenPosition comp = TweenPosition.Begin(goModel, 0.4f, new Vector3(0, 0, 0));
        comp.method = UITweener.Method.EaseOut;
        comp.eventReceiver = this.gameObject;
        comp.callWhenFinished = "OnSlideInFinished";
    }
    public void OnSlideInFinished()
    {
    }

    //退場演出
    public void SlideOut()
    {
        gameObject.SetActiveRecursively(true);
        goModel.transform.localPosition = new Vector3(0, 0, 0);
        TweenPosition comp = TweenPosition.Begin(goModel, 0.4f, new Vector3(0, 0, -10f));
        comp.method = UITweener.Method.EaseIn;
        comp.eventReceiver = this.gameObject;
        // Through callWhenFinished, OnSlideOutFinished hides the whole unit once the tween ends.
        comp.callWhenFinished = "OnSlideOutFinished";
    }
    public void OnSlideOutFinished()
    {
        gameObject.SetActiveRecursively(false);
    }



	//攻撃対象ダメージ
	public void Damage(int damage)
	{
		this.damage += damage;
	}

    //攻撃対象ダメージ
    public void SetDamagePos(int damagePosId)
    {
        if (placeId< 0) {//アバター対策
            return;
        }

		// Moves the unit to the pivot returned for damagePosId with the extra true flag, and
		// RetDamagePos restores the placeId pivot. If no pivot comes back, the unit stays where it
		// is.
		Transform pivot = battleField.GetPivot(side, damagePosId, true);
		if(pivot){
            Debug.Log("SetDamagePos" + transform.localPosition + " -> " + pivot.localPosition);
			transform.localPosition = pivot.localPosition;
			transform.localRotation = pivot.localRotation;
		}
	}
	
	public void RetDamagePos()
	{

        if (placeId< 0) {//アバター対策
            return;
        }

		Transform pivot = battleField.GetPivot(side, placeId);
		if(pivot){
            Debug.Log("RetDamagePos" + transform.localPosition + " -> " + pivot.localPosition);
			transform.localPosition = pivot.localPosition;
            transform.localRotation = pivot.localRotation;
		}
	}

    //ダメージを受けた際の攻撃モーションのキャンセル(攻撃位置をずらした場合に攻撃モーション中だとモーションがずれる)
    public void CancelAttackMotion()
    {
		// Only a playing attack or special00 clip is cut off; the looped idle replaces it.
		if(goModel.animation.IsPlaying("attack") || goModel.animation.IsPlaying("special00")){
            Debug.Log("CancelAttackMotion -> " + goModel.name);
            goModel.animation.Play("idle");
            goModel.animation["idle"].wrapMode = WrapMode.Loop;
		}
	}
}
