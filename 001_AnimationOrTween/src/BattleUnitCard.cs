/*
 * Runs one battle-screen card that shows a unit, the player avatar or an empty slot. The player
 * presses the card to select it, drags it upward to attack, and sees stacked parameter-up bonuses
 * beneath it. Awake finds the child sprites by name, finds the nearest UICamera among the parents,
 * records the rest position and hides the object; Set or SetAvatar then fill the card. OnPress
 * starts a touch, and Update polls TouchEX every frame to tell a tap from a drag, moving all
 * selected sibling cards together and reporting to battleManager. Siblings are reached through the
 * children of transform.parent, and each child is expected to carry a BattleUnitCard.
 */
using UnityEngine;

public class BattleUnitCard : MonoBehaviour
{
	public BattleManager battleManager;
	
	public int cardIdx;
	public int unitId;
	public bool isAvatar = false;
	public bool isSelected;


    #region カードドラッグの距離
    /// <summary>
    /// Drag thresholds measured on the touch position: an upward move of 10 starts a drag,
    /// releasing at 40 or more attacks, and the lift of the cards is capped at 300.
    /// </summary>
    const float DRAG_DISTANCE_START = 10f;
    const float DRAG_DISTANCE_ATTACK = 40f;
    const float DRAG_DISTANCE_MAX = 300f;
    #endregion カードドラッグの距離

    #region パラメータのオフセット（ローカルポジション
    /// <summary>
    /// Added to the rest Y of a selected card, both at rest and while dragging.
    /// </summary>
    private const float SELECT_OFFSET_Y = 10f;
    #endregion パラメータのオフセット（ローカルポジション

    #region パラメータ
    /// <summary>
    /// Set true when a press selects the card. It is set false when the press lands on an already
    /// selected card, so releasing that press without a drag deselects the card.
    /// </summary>
    bool isOnTouch = false;
	BattleDef.eWeaponType weaponType;
	FadeObjects fadeObjects;
    AudioSE audioSE;
    #endregion パラメータ

    #region スプライト
    UISlicedSprite spriteUnit;
	UISlicedSprite spriteWeaponType;
    UISlicedSprite spriteCursor;
    UISlicedSprite spriteParaUp;
    UISlicedSprite spriteEmpty;
    UISlicedSprite spriteLock;
    #endregion スプライト

    #region 消費BP
    UILabel labelBP;
    int bpCost;
    #endregion 消費BP

    #region パラメータアップ	
    public GameObject goParaUpMsg;
    public GameObject goParaUpTotalMsg;
    public UISlicedSprite[] spriteParaUpTotalNums;
    public GameObject goParaUpEffect;
    public UISlicedSprite spriteParaUpEffect1;
    public UISlicedSprite spriteParaUpEffect2;
	public Color[] cursorColor;
    /// <summary>
    /// Number of eParamUp values; sizes paramUpFlags and bounds the flag count shown on the badge.
    /// </summary>
    private int paramUpMax = System.Enum.GetValues(typeof(eParamUp)).Length;

	/// <summary>
	/// Local position captured in Awake; ResetPosition, SetPositionY and the drag all compute from
	/// it.
	/// </summary>
	private Vector3 defaultPos;
	/// <summary>
	/// Touch position at the press; every drag distance is measured from this point.
	/// </summary>
	private Vector2 dragStartPos;
	private Vector2 dragStartWorldPos;
	private Vector2 dragDistance;
	private UICamera uiCamera;
    public bool enableTouchOnly = false; //タッチでしか反応しないボタンに
    /// <summary>
    /// One flag per eParamUp, allocated in Awake only when a "(Battle_ParaUp)" child sprite is
    /// found.
    /// </summary>
    private bool[] paramUpFlags;
    private int paramUpNum;
    /// <summary>
    /// Stored by SetParamUpFlagWind; makes the Wind bonus count as 100 instead of 50 in the total.
    /// </summary>
    private bool isWindDouble;

    #endregion パラメータアップ

    private eDragState dragState;//ドラッグの状態を記録する
    /// <summary>
    /// Touch means pressed but not yet moved 10 upward; Draging means the selected cards follow the
    /// finger.
    /// </summary>
    enum eDragState
    {
        NoTouch,
        Touch,
        Draging
    }

    public bool isOnlyDrag;

	public enum eParamUp{
		JankenWin,
		Wind,
		Avatar,
	}
	
	public enum eCursorColor{
		Selected,
		Combo,
		NotSelected,
	}
	
	/// <summary>
	/// Child sprites are matched by substrings of their names in if-else order, so a name matching
	/// several patterns goes to the first branch that tests it.
	/// </summary>
	void Awake()
	{
		UISlicedSprite[] spriteChilds = transform.GetComponentsInChildren<UISlicedSprite>();
		foreach (UISlicedSprite sprite in spriteChilds) {
			if (sprite.name.Contains ("(U_")) {
				spriteUnit = sprite;
			} else if (sprite.name.Contains ("Unit_Attribute")) {
				spriteWeaponType = sprite;
			} else if (sprite.name.Contains ("Battle_Cursor")) {
				spriteCursor = sprite;
            } else if (sprite.name.Contains("Empty") || sprite.name.Contains("PlayerFrame"))
            {
                spriteEmpty = sprite;
            } 
            else if (sprite.name.Contains("(Battle_ParaUp)"))
            {
                spriteParaUp = sprite;
                paramUpFlags = new bool[paramUpMax];
                ClearParamUpFlags();
            }
            else if (sprite.name.Contains("UnitLock"))
            {
                spriteLock = sprite;
                spriteLock.collider.enabled = false;
                spriteLock.enabled = false;
            }
        }

        labelBP = transform.GetComponentInChildren<UILabel>();

		gameObject.SetActiveRecursively(false);
		
		// Walk up the parent chain to the nearest UICamera; an error is logged if none is found.
		if (!uiCamera) {
            Transform p = transform.parent;
			while(p != null) {
				uiCamera = p.GetComponent<UICamera>();
				if(uiCamera) {
					break;
				}
				p = p.parent;
			}
			if(!uiCamera) {
				Debug.LogError("BattleUnitCard's camera is not found.");
			}
		}

        dragState = eDragState.NoTouch;
		// Taken after the child setup so that later position resets return here.
		defaultPos = transform.localPosition;

        goParaUpEffect.SetActiveRecursively(false);

        if (!audioSE) {
            audioSE = AudioSE.GetInstance();
        }
	}
	
	/// <summary>
	/// Fills the card from DB_UnitData.tbl. A negative unitId forces the empty look whatever
	/// isEmpty says: Set(-1, false) shows spriteEmpty, disables the collider and leaves bpCost at
	/// 0.
	/// </summary>
	public void Set(int unitId, bool isEmpty)
	{
		isSelected = false;
        ResetPosition();
        ClearParamUpFlags();

		if (fadeObjects) {
			fadeObjects.Reset ();
			fadeObjects.Clear ();
		}

		this.unitId = unitId;
		if (unitId < 0) {
			isEmpty = true;
		}
		
		isSelected = false;
		spriteCursor.enabled = false;

		if (!isEmpty) {
            string unitName = DB_UnitData.tbl[unitId].fileName;
			spriteUnit.spriteName = unitName;
			spriteUnit.enabled = true;

			weaponType = (BattleDef.eWeaponType)DB_UnitData.tbl[unitId].type;
			// The attribute sprite name is "Unit_Attribute", then the weapon attribute suffix,
			// then the rarity string.
			string typeName = "Unit_Attribute" + BattleDef.GetAttributeSuffix(weaponType) + BattleDef.GetRarityString(DB_UnitData.tbl[unitId].rarity);
			spriteWeaponType.spriteName = typeName;
			spriteWeaponType.enabled = true;
			spriteEmpty.enabled = false;
			collider.enabled = true;

            bpCost = DB_UnitData.tbl[unitId].costs;
            labelBP.text = bpCost.ToString();
			// The cost text is filled in but kept hidden.
			labelBP.enabled = false;
		} else {
			spriteUnit.enabled = false;
			spriteWeaponType.enabled = false;
			spriteEmpty.enabled = true;

			collider.enabled = false;

			labelBP.enabled = false;
            bpCost = 0;
		}
	}
	
	/// <summary>
	/// Turns the card into the player avatar: unitId -1, no BP cost, and sprite names built from
	/// the attribute suffix. isAvatar stays true afterwards, because Set never clears it.
	/// </summary>
	public void SetAvatar(BattleDef.eWeaponType type, bool isEmpty)
	{
		isAvatar = true;
        isSelected = false;
		
		unitId = -1;
        ResetPosition();
		
		weaponType = type;
        bpCost = 0;
		
		isSelected = false;
        ResetPosition();
        ClearParamUpFlags();
		if (fadeObjects) {
			fadeObjects.Reset ();
			fadeObjects.Clear ();
		}
		
		isSelected = false;
		spriteCursor.enabled = false;

		if (!isEmpty)
		{
			// The avatar sprite name is "U_Player", then the suffix, then "00".
			string unitName = "U_Player" + BattleDef.GetAttributeSuffix(type) + "00";
			Debug.Log("unitName =" + unitName);
            spriteUnit.spriteName = unitName;
			spriteUnit.enabled = true;
			
			string typeName = "Unit_Attribute" + BattleDef.GetAttributeSuffix(type) + "Player";
			Debug.Log("typeName = " + typeName);
			spriteWeaponType.spriteName = typeName;
			spriteWeaponType.enabled = true;
			spriteEmpty.enabled = false;
			collider.enabled = true;
		} else {
			spriteUnit.enabled = false;
			spriteWeaponType.enabled = false;
            spriteEmpty.enabled = true;

            collider.enabled = false;
		}

		if(labelBP){
            labelBP.enabled = false;
		}
	}
	
	/// <summary>
	/// Each frame, reads the state of touch 0 and advances the drag state machine.
	/// </summary>
	void Update()
	{
		switch(dragState)
        {
		case eDragState.NoTouch:
			break;
		case eDragState.Touch:
			// A release in Touch state deselects the card only when the press landed on an already
			// selected card; a first-press release keeps the selection.
			if (TouchEX.IsUp(0)) {
				Debug.Log ("ドラッグせず->" + gameObject.name);
                if (!isOnTouch) {
					isSelected = false;
                    battleManager.OnClick_UnitCard (cardIdx, false);

					//アバターの場合は、属性が同じカードを解除
					if(isAvatar){
						for (int ii = 0, max = transform.parent.GetChildCount(); ii < max; ++ii) {
							BattleUnitCard unitCard = transform.parent.GetChild(ii).GetComponent<BattleUnitCard>();
							if( unitCard.weaponType == weaponType)
							{
								unitCard.SetParamUpFlag(BattleUnitCard.eParamUp.Avatar, false);
							}
	                    }
					}
                    ResetPosition();
                    isSelected = false;
                    dragState = eDragState.NoTouch;
				}
                // Both paths of a release end in NoTouch.
                dragState = eDragState.NoTouch;
			} else {
				dragDistance = TouchEX.GetPos(0) - dragStartPos;
				// Only a positive Y movement counts, and touch-only cards never start a drag. The
				// distance is zeroed and then recomputed from dragStartPos each frame in Draging.
				if (dragDistance.y >= DRAG_DISTANCE_START && !enableTouchOnly) {
					Debug.Log ("ドラッグ開始->" + gameObject.name);
					dragDistance = Vector2.zero;
					dragState = eDragState.Draging;
                }
			}
			break;
		case eDragState.Draging:
            if (TouchEX.IsUp(0))
            {
                // The distance from the last drag frame decides the result: 40 or more attacks;
                // anything less sends every sibling back to its rest or selected height.
                if (dragDistance.y >= DRAG_DISTANCE_ATTACK)
                {
                    dragState = eDragState.NoTouch;
                    battleManager.OnClick_Fight(); //攻撃対象選択モードに
                    ClearParamUpFlags(); //カード回転演出と切り替わるため
                }
                else
                {
                    ResetPosition();
                    dragState = eDragState.NoTouch;

                    // Siblings were moved during the drag, so all of them are reset, not only this
                    // card.
                    for (int ii = 0, max = transform.parent.GetChildCount(); ii < max; ++ii) {
                        BattleUnitCard unitCard = transform.parent.GetChild(ii).GetComponent<BattleUnitCard>();
                        unitCard.ResetPosition();
                    }
                }
            }
            else
            {//ドラッグ中
                dragDistance = TouchEX.GetPos(0) - dragStartPos;
                // Clamp the lift: a finger 450 above the start raises the selected cards by 300,
                // placing them at this card's defaultPos.y + 300 + 10.
                var dragDistance2 = (Vector3)dragDistance;
                if (dragDistance2.y > DRAG_DISTANCE_MAX)
                {
                    dragDistance2 = new Vector3(dragDistance2.x, DRAG_DISTANCE_MAX, dragDistance2.z);
                }
                for (int ii = 0, max = transform.parent.GetChildCount(); ii < max; ++ii)
                {
                    BattleUnitCard unitCard = transform.parent.GetChild(ii).GetComponent<BattleUnitCard>();
                    // This card's rest Y is passed to every sibling, and only the selected
                    // siblings move.
                    unitCard.SetPositionY(defaultPos.y + dragDistance2.y, true);
                }
            }
            break;
            default:
                break;
		}
	}

	/// <summary>
	/// Only the press itself is handled here; the release is detected by Update through TouchEX. A
	/// press on an unselected card selects it, reports it, shows the Selected cursor and lifts it.
	/// A press on a selected card arms deselection on release.
	/// </summary>
	void OnPress(bool isPressed)
	{
		Debug.Log ("OnPress(" + isPressed + ")->" + gameObject.name);
        if (isPressed) {
            if (!isSelected) {
                isSelected = true;
                isOnTouch = true;
                battleManager.OnClick_UnitCard(cardIdx, true);

                SetCursor(eCursorColor.Selected);
                ResetPosition();

                if (!enableTouchOnly)
                {
                    dragState = eDragState.Touch;
                    dragStartPos = TouchEX.GetPos(0);
                }


                //属性が同じカードを演出
                if (isAvatar)
                {//アバターの場合は、属性が同じカードを光らせる
                    // The avatar sets the Avatar bonus on every sibling with the same weapon type,
                    // including this card itself.
                    for (int ii = 0, max = transform.parent.GetChildCount(); ii < max; ++ii)
                    {
                        BattleUnitCard unitCard = transform.parent.GetChild(ii).GetComponent<BattleUnitCard>();
                        if (unitCard.weaponType == weaponType)
                        {
                            unitCard.SetParamUpFlag(BattleUnitCard.eParamUp.Avatar, true);
                        }
                    }
                }
            } else {
                isOnTouch = false;

                dragState = eDragState.Touch;
                dragStartPos = TouchEX.GetPos(0);
            }
        }
	}

    /// <summary>
    /// Ignored for empty cards, so their collider stays off.
    /// </summary>
    public void SetEnableClick(bool isEnable = true, bool enableTouchOnly = false)
    {
        if (spriteEmpty.enabled) {
            return;
        }
        collider.enabled = isEnable;
        this.enableTouchOnly = enableTouchOnly;
    }

    /// <summary>
    /// A selected card sits SELECT_OFFSET_Y above its rest position: rest Y 0 becomes 10.
    /// </summary>
    public void ResetPosition()
    {
        Vector3 pos = defaultPos;
        pos.y = isSelected ? pos.y + SELECT_OFFSET_Y : pos.y;
        transform.localPosition = pos;
    }

	/// <summary>
	/// The Y set is localposY plus the select offset. When isOnlySelected is true, unselected cards
	/// keep their position.
	/// </summary>
	public void SetPositionY(float localposY, bool isOnlySelected)
	{
        if (!isOnlySelected || isSelected)
        {
            transform.localPosition = new Vector3(defaultPos.x, localposY + SELECT_OFFSET_Y, defaultPos.z);
        }
	}

    /// <summary>
    /// The Wind flag turns on only when the wind type equals this card's weapon type.
    /// </summary>
    public void SetParamUpFlagWind(BattleDef.eWeaponType wind, bool isDouble)
    {
        isWindDouble = isDouble;
        SetParamUpFlag(BattleUnitCard.eParamUp.Wind, wind == weaponType);
    }

    /// <summary>
    /// Returns true and plays both effect animations, named by the attribute suffix, only when the
    /// card shows a unit and the types match.
    /// </summary>
    public bool PlayWindEffect(BattleDef.eWeaponType wind)
    {
        if (!spriteUnit.enabled) {
            return false;
        }
        if (wind == weaponType) {
            goParaUpEffect.SetActiveRecursively(true);
            spriteParaUpEffect1.enabled = true;
            spriteParaUpEffect2.enabled = true;
            spriteParaUpEffect1.animation.Play("Battle_UnitCardEffect1_" + BattleDef.GetAttributeSuffix(wind));
            spriteParaUpEffect2.animation.Play("Battle_UnitCardEffect2_" + BattleDef.GetAttributeSuffix(wind));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing on a card without a visible unit or when the flag already has that value.
    /// Otherwise it recounts the flags, picks the badge sprite by count (1 gives "Battle_ParaUp", 3
    /// gives "Battle_ParaUp_3"), plays or hides the single message and refreshes the total.
    /// </summary>
    public void SetParamUpFlag(eParamUp paramUpType, bool isEnable)
    {
        if (!spriteUnit.enabled) {
            return;
        }
        if (paramUpFlags[(int)paramUpType] != isEnable) {
            paramUpFlags[(int)paramUpType] = isEnable;

            int num = 0;
            for (int ii = 0; ii < paramUpMax; ii++) {
                if (paramUpFlags[ii]) {
                    num++;
                }
            }

            paramUpNum = num;

            switch (paramUpNum) {
            case 0:
                spriteParaUp.spriteName = null;
                break;
            case 1:
                spriteParaUp.spriteName = "Battle_ParaUp";
                break;
            case 2:
                spriteParaUp.spriteName = "Battle_ParaUp_2";
                break;
            case 3:
                spriteParaUp.spriteName = "Battle_ParaUp_3";
                break;
            default:
                Debug.LogError("error");
                spriteParaUp.spriteName = null;
                break;
            }

            if (paramUpNum > 0) {
                spriteParaUp.enabled = true;
                spriteParaUp.animation.Play("Battle_ParaUp_IN");
            }
            else {
                spriteParaUp.enabled = false;
            }

            if (isEnable) {
                PlayParaUpNum(paramUpType);
            }
            else {
                goParaUpMsg.animation.Stop();
                goParaUpMsg.SetActiveRecursively(false);
            }

            PlayParaUpNumTotal();
        }
	}

    public void PlayParaUpNum(eParamUp paramUpType)
    {
        goParaUpMsg.SetActiveRecursively(true);

        UISlicedSprite sprite = goParaUpMsg.GetComponentInChildren<UISlicedSprite>();
        sprite.enabled = true;
        
        goParaUpMsg.animation.Stop();
        goParaUpMsg.animation.Play();
    }

    /// <summary>
    /// Adds up the active bonuses: JankenWin 50, Wind 50 or 100, Avatar 50. All three with a
    /// doubled wind give 200.
    /// </summary>
    public void PlayParaUpNumTotal()
    {
        int num = 0;
        for (int ii = 0; ii < System.Enum.GetValues(typeof(eParamUp)).Length; ii++) {
            if (paramUpFlags[ii]) {
                eParamUp paramUpType = (eParamUp)ii;
                ///今のところ
                ///パラメータアップはどんどん加算されるらしい
                ///拳はパラメータ50
                ///風は属性の相性がいいと2倍
                switch (paramUpType)
                {
                case eParamUp.JankenWin:
                    num += 50;
                    break;
                case eParamUp.Wind:
                    num += (isWindDouble)? 100 : 50;
                    break;
                case eParamUp.Avatar:
                    num += 50;
                    break;
                default:
                    break;
                }
            }
        }

        PlayNumsAnimation(goParaUpTotalMsg, spriteParaUpTotalNums, num);
    }

    /// <summary>
    /// A total of zero hides the whole display. Otherwise the value is split into three digits,
    /// hundreds first; leading zeros are hidden but the last digit always shows. For 50 the
    /// hundreds sprite is hidden and "5","0" show. Values above 999 show only their last three
    /// digits.
    /// </summary>
    private void PlayNumsAnimation(GameObject goRoot, UISlicedSprite[] sprites, int paraUpNum)
    {
        if (paraUpNum == 0) {
            goRoot.SetActiveRecursively(false);
            return;
        }

        goRoot.SetActiveRecursively(true);

        var componentsInChildren = goRoot.transform.GetComponentsInChildren<UISlicedSprite>();
        foreach (var uiSprite in componentsInChildren) {
            uiSprite.enabled = true;
        }

        const int NUM_MAX = 3;
        int[] nums = new int[NUM_MAX];
        int idx = 0;
        // idx only advances once a digit is shown, so the skipped leading zeros do not take a slot
        // in nums.
        for (int ii = 0; ii < NUM_MAX; ii++) {
            int pow = (int)System.Math.Pow(10, 2 - ii);
            nums[idx] = paraUpNum / pow % 10;
			
            if (idx == 0 && nums[idx] == 0 && ii < NUM_MAX - 1) {
                sprites[ii].gameObject.active = false;
                sprites[ii].enabled = false;
            }
            else {
				sprites[ii].spriteName = "Battle_DamageNum_" + nums[idx];
				sprites[ii].enabled = true;
				idx++;
            }
            
        }

        goRoot.animation.Play();
    }

    /// <summary>
    /// ユニットの下に表示されるパラメータアップ状態を消去する
    /// </summary>
    private void ClearParamUpFlags()
    {
        // Also hides the single and total messages and the wind effect. It runs from Awake, Set,
        // SetAvatar and an attacking drag.
        for (int ii = 0; ii < paramUpMax; ii++) {
            paramUpFlags[ii] = false;
        }
        paramUpNum = 0;

        spriteParaUp.spriteName = null;
        spriteParaUp.enabled = false;
		
		goParaUpMsg.SetActiveRecursively(false);
		goParaUpTotalMsg.SetActiveRecursively(false);
        var componentsInChildren = goParaUpTotalMsg.GetComponentsInChildren<UISlicedSprite>();
        foreach (var uiSprite in componentsInChildren) {
            uiSprite.enabled = false;
        }
        goParaUpEffect.SetActiveRecursively(false);
    }

	public void UpdateBP()
	{
    }

    /// <summary>
    /// Empty cards and cards with a visible lock sprite cannot be selected; the lock sprite may be
    /// absent.
    /// </summary>
    public bool IsSelectable()
    {
        if (spriteEmpty.enabled)
        {
            return false;
        }
        if (spriteLock && spriteLock.enabled) {
            return false;
        }
        return true;
    }

	/// <summary>
	/// The colour is indexed by the enum value, so cursorColor needs entries for Selected and
	/// Combo.
	/// </summary>
	public void SetCursor(eCursorColor _cursorColor)
	{
		if(_cursorColor == eCursorColor.NotSelected)
		{
			spriteCursor.gameObject.SetActiveRecursively(false);
			spriteCursor.enabled = false;
		}
		else
		{
			spriteCursor.color = cursorColor[(int)_cursorColor];
			spriteCursor.gameObject.SetActiveRecursively(true);
			spriteCursor.enabled = true;
		}
	}

	/// <summary>
	/// Selected cards fade out through a FadeObjects component added on first use; Set and
	/// SetAvatar reset it later. Other cards slide 300 down over 0.2 seconds with ease-in.
	/// </summary>
	public void PlayAttackOut()
	{
		if(isSelected)
		{
			if(!fadeObjects)
				fadeObjects = gameObject.AddComponent<FadeObjects>();
			fadeObjects.StartFadeOut();
		}
		else
		{
			Vector3 pos = transform.localPosition;
			pos.y -= DRAG_DISTANCE_MAX;
			
			TweenPosition comp = TweenPosition.Begin(gameObject, 0.2f, pos);
			comp.method = UITweener.Method.EaseIn;
		}
	}
}
