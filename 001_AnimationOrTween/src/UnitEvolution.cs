/*
 * Drives a four-step menu for combining two units into one evolved unit: REQUEST, SELECT, TRADING
 * and TRADED. Assigning the state property runs SetActive, which calls each panel's open-or-close
 * routine. Each routine keeps an open flag, so a panel that is already in the right condition is
 * left alone. Awake builds the L and R unit lists and selected-unit views under the Select panel
 * and binds every button to a coroutine. Start2 waits for timer data and picks the first state
 * from UnitEvo's condition for mEvolutionID. Most click coroutines raise the collision mask, play
 * a sound, wait 0.2 s, then change state or load another sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UnitEvolution : MonoBehaviour {

	public enum State {
		REQUEST,
		SELECT,
		SELECT_WAIT,
		TRADING,
		TRADED,

		MAX
	};

	/// <summary>
	/// Every assignment, even of the current value, reruns SetActive and then sets mSlide to true.
	/// Because of the open flags, only panels whose open condition changed actually animate.
	/// </summary>
	public State state {
		get { return mState; }
		set {
			mState = value;
			SetActive();
		}
	}


	public GameObject prefabUnitEvolutionUnitList;
	public GameObject prefabUnitEvolutionUnitSelected;

	public UILabel uilabelGangMedal;
	public Dialog dialog;

	public UIEventListener eventListenerButtonClose;
	public UIEventListener eventListenerButtonBack;

	public GameObject gameObjectCollisionMask;
	public GameObject gameObjectMenuBackGround;

	public Transform transformRequest;
	public UIEventListener eventListenerButtonRequest;
	public MenuAction menuActionRequestL;
	public MenuAction menuActionRequestR;
	public Transform transformRequestRisaJP;
	public Transform transformRequestRisaEN;

	public Transform transformSelect;
	public UIEventListener eventListenerSelectButtonStart;
	public MenuAction menuActionSelect;
	

	public Transform transformTrading;
	public UIEventListener eventListenerTradingButtonComplete;
	public MenuAction menuActionTradingL;
	public MenuAction menuActionTradingR;
	public Transform transformTradingGauge;
	public UILabel labelTradingTime;
	public Transform transformTradingUnitL;
	public Transform transformTradingUnitR;
	public Transform transformTradingRisaJP;
	public Transform transformTradingRisaEN;

	public Transform transformTraded;
	public UIEventListener eventListenerTradedButtonCheck;
	public MenuAction menuActionTradedL;
	public MenuAction menuActionTradedR;
	public Transform transformTradedRisaJP;
	public Transform transformTradedRisaEN;

	public CommonLoadingIndicatorController commonLoadingIndicatorController;


	/// <summary>
	/// The field starts at REQUEST, but no panel is shown until something assigns the state
	/// property, because mOpenRequest starts false.
	/// </summary>
	private State mState = State.REQUEST;
	private UnitEvolutionUnit mSelectedL;
	private UnitEvolutionUnit mSelectedR;
	private UnitEvolutionUnitList mUnitListL;
	private UnitEvolutionUnitList mUnitListR;
	private UnitEvolutionUnitSelected mUnitSelectedL;
	private UnitEvolutionUnitSelected mUnitSelectedR;

	private UnitEvo mUnitEvo = null;
	private DBAccess_UnitEvolution mDBAccess_UnitEvolution;
	private DB_TimerUnitEvolution mDB_TimerUnitEvolution;

	private int mEvolutionID = 0;
	private int mEvolutionCoin = 0;

	private AudioSE mAudioSE = null;
	private AudioBGM mAudioBGM = null;

	private bool mOpenRequest = false;
	private bool mOpenSelect = false;
	private bool mOpenTrading = false;
	private bool mOpenTraded = false;

	/// <summary>
	/// False until the first SetActive finishes. The first panel shown therefore snaps to its
	/// posOpen position, and later panels play their MenuAction open animation.
	/// </summary>
	private bool mSlide = false;
	/// <summary>
	/// Set once Start2 has chosen the first state. Until then Update does nothing, so the trading
	/// gauge is not driven before the timer data is ready.
	/// </summary>
	private bool mInit = false;
	/// <summary>
	/// Last amount computed by DB_UniversalData.GetNeedVintageWine. It is shown in uilabelGangMedal
	/// and passed to the instant-complete dialog and to MapDef.needWineNum.
	/// </summary>
	private int mReductionGoldNum = 0;
	/// <summary>
	/// Trading gauge localScale.x when the ratio (max - now) / max equals 1.
	/// </summary>
	private const float EXP_SCALE_X = 465.0f;


	private void Awake()
	{
		// The localization table is initialized before the three text files are loaded. The
		// Localize.GetString calls later in this class read from these files.
		Localize.Init();
		//多言語対応のテキストファイル設定いれる
		Localize.LoadFile("LocalizeText_UnitEvolution");
		Localize.LoadFile("LocalizeText_AssetHUDMenu");
		Localize.LoadFile("LocalizeText_UnitMake");

		mAudioSE = FindObjectOfType(typeof(AudioSE)) as AudioSE;
		mAudioBGM = MenuTools.FindObject<AudioBGM>();
		mUnitEvo = UnitEvo.GetInstance ();
		mDBAccess_UnitEvolution = DBAccess_UnitEvolution.GetInstance();
		mDB_TimerUnitEvolution = MenuTools.FindObject<DB_TimerUnitEvolution>();

		// Every database and timer call in this class uses this ID, captured once when the screen
		// wakes.
		mEvolutionID = MapDef.selTimerID;

		Transform title = transform.FindChild ("Camera/Anchor/Panel/BackGround/TitleJP");
		// Language 0 shows the JP title and 1 shows the EN title. Any other value leaves both
		// hidden.
		if (title != null) { MenuTools.SetActive (title, Define.language == 0); }
		title = transform.FindChild ("Camera/Anchor/Panel/BackGround/TitleEN");
		if (title != null) { MenuTools.SetActive (title, Define.language == 1); }

		Transform transformParent = transform.FindChild ("Camera/Anchor/Panel/Select");
		if (transformParent != null) {
			// Both lists come from one prefab. L sits at x 0 and R at x 476, and each gets its own
			// selection callback. This lets SetSelectedL and SetSelectedR know which side was
			// picked.
			if (prefabUnitEvolutionUnitList != null) {
				GameObject objL = MenuTools.AddChild (transformParent.gameObject, prefabUnitEvolutionUnitList, "UnitListL");
				if (objL != null) {
					objL.transform.localPosition = new Vector3 (0, 0, -1);
					UnitEvolutionUnitList list = objL.GetComponent<UnitEvolutionUnitList> ();
					if (list != null) {
						mUnitListL = list;
						list.Init (new UnitEvolutionUnit.DelegateSetSelected (SetSelectedL));
					}
				}

				GameObject objR = MenuTools.AddChild (transformParent.gameObject, prefabUnitEvolutionUnitList, "UnitListR");
				if (objR != null) {
					objR.transform.localPosition = new Vector3 (476, 0, -1);
					UnitEvolutionUnitList list = objR.GetComponent<UnitEvolutionUnitList> ();
					if (list != null) {
						mUnitListR = list;
						list.Init (new UnitEvolutionUnit.DelegateSetSelected (SetSelectedR));
					}
				}
			}

			if (prefabUnitEvolutionUnitSelected != null) {
				GameObject objL = MenuTools.AddChild (transformParent.gameObject, prefabUnitEvolutionUnitSelected, "UnitSelectedL");
				if (objL != null) {
					objL.transform.localPosition = new Vector3 (0, 0, -1);
					UnitEvolutionUnitSelected selected = objL.GetComponent<UnitEvolutionUnitSelected> ();
					if (selected != null) {
						mUnitSelectedL = selected;
						selected.Init (delegate(GameObject gameobject) {
							StartCoroutine("OnClickSelectUnitSelectLButtonChange");
						});
					}
				}

				GameObject objR = MenuTools.AddChild (transformParent.gameObject, prefabUnitEvolutionUnitSelected, "UnitSelectedR");
				if (objR != null) {
					objR.transform.localPosition = new Vector3 (476, 0, -1);
					UnitEvolutionUnitSelected selected = objR.GetComponent<UnitEvolutionUnitSelected> ();
					if (selected != null) {
						mUnitSelectedR = selected;
						selected.Init (delegate(GameObject gameobject) {
							StartCoroutine("OnClickSelectUnitSelectRButtonChange");
						});
					}
				}
			}

			// The Select panel is built and then hidden. It is shown again only by
			// SetActiveSelect.
			MenuTools.SetActive (transformParent, false);
		}

		// Each button only starts a coroutine. The delay and input blocking live inside the
		// coroutines.
		eventListenerButtonClose.onClick = delegate(GameObject go){
			StartCoroutine(OnClickButtonClose());
		};

		eventListenerButtonRequest.onClick = delegate(GameObject go){
			StartCoroutine(OnClickRequestButtonRequest());
		};
		eventListenerButtonBack.onClick = delegate(GameObject go){
			StartCoroutine(OnClickSelectButtonBack());
		};
		eventListenerSelectButtonStart.onClick = delegate(GameObject go){
			StartCoroutine(OnClickSelectButtonStart());
		};
		eventListenerTradingButtonComplete.onClick = delegate(GameObject go) {
			StartCoroutine (OnClickTradingButtonComplete());
		};
		eventListenerTradedButtonCheck.onClick = delegate(GameObject go) {
			StartCoroutine (OnClickTradedButtonCheck ());
		};

        // The loader is created here, so every panel that opens later can call StartLoad on it.
        if (bustUpLoader == null)
        {
            bustUpLoader = gameObject.AddComponent<BustUpLoader>();
        }
    }


	private void OnDestroy()
	{

	}




	private void Start(){
		// Background music 2 starts, and the loading indicator is drawn while Start2 waits for
		// timer data.
		mAudioBGM.Play (2);

		commonLoadingIndicatorController.Draw(true);

		StartCoroutine(Start2());
	}


	private IEnumerator Start2()
	{
		// Polls once per frame until the timer component reports that all timers have been
		// fetched. Without this wait, GetCond could read incomplete data.
		while( !mDB_TimerUnitEvolution.IsGetTimerAllFinish() ) { yield return 0; }

		if (mUnitEvo != null)
		{
			// The condition maps to REQUEST, TRADING or TRADED. For any other value no state is
			// assigned, no panel opens and mSlide stays false.
			int cond = mUnitEvo.GetCond(mEvolutionID);
			switch(cond)
			{
				//進化リクエスト
			case (int)UnitEvo.COND.REQUEST:
				state = State.REQUEST;
				break;
			
				//トレード中
			case (int)UnitEvo.COND.TRADING:
				state = State.TRADING;
				break;
			
				//トレード完了
			case (int)UnitEvo.COND.FINISHED:
				state = State.TRADED;
				break;
			}
		}

		//黒幕非表示に
		this.gameObjectCollisionMask.active = false;
		// Both overlays are hidden only after the first panel has been chosen, so the screen
		// underneath is not revealed before it is set up.
		this.gameObjectMenuBackGround.active = false;

		mInit = true;
	}


	private void Update()
	{
		if( !mInit ) { return; }

		// Only the TRADING state needs per-frame work. The other states react to clicks alone.
		switch(state)
		{
		case State.TRADING:
			UpdateTrading();
			break;
		}
	}


	private void UpdateTrading()
	{
		// Recomputes the gauge, the time label and the reduction amount every frame, and moves to
		// TRADED when the condition becomes FINISHED.
		if (mUnitEvo == null) { return; }

		//経過時間
		float now = mUnitEvo.GetTimerNow(mEvolutionID);
		// The gauge width is (max - now) / max × 465. For example, max 600 and now 150 give 0.75 ×
		// 465 = 348.75.
		float max = mUnitEvo.GetTimerMax(mEvolutionID);
		float val = (max - now) / max;
		float scale = val * EXP_SCALE_X;

		//Scale設定
		Vector3 vec = transformTradingGauge.localScale;
		vec.x = scale;
		transformTradingGauge.localScale = vec;

		//時間表示
		labelTradingTime.text = string.Format(Localize.GetString("UETradingTime"), 
			Timer.ConvertString(mUnitEvo.GetTimerNow(mEvolutionID)));

		//ヴィンテージワイン計算
		int newReductionGoldNum = DB_UniversalData.GetNeedVintageWine(mUnitEvo.GetTimerNow(mEvolutionID));
		//表示値に変化が有れば、何度も取らない為
		if (mReductionGoldNum != newReductionGoldNum) {
			// The label is rewritten only when the amount changes. If the confirm dialog is open,
			// it is closed so that it cannot confirm an amount that is no longer current.
			mReductionGoldNum = newReductionGoldNum;
			//計算した夢のカケラの減らす量を表示
			uilabelGangMedal.text = mReductionGoldNum.ToString();
			//Dialog表示中なら閉じる（UpdateTradingが動かないと値が反映されない為）
			if (dialog.isOpen){
				dialog.Close();
			}
		}

		//進化中チェック
		if (mUnitEvo.GetCond(mEvolutionID) == (int)UnitEvo.COND.FINISHED)
		{
			// Assigning TRADED closes the trading panel and opens the traded panel. Because the
			// state is no longer TRADING, Update stops calling this method.
			state = State.TRADED;
		}
	}


	private void SetActive()
	{
		// The order is fixed: Request, Select, Trading, Traded. Each routine decides for itself
		// whether to open, close or do nothing.
		SetActiveRequest();
		SetActiveSelect();
		SetActiveTrading();
		SetActiveTraded();

		// Set after all four routines, so the very first transition still uses the snap path
		// inside them.
		mSlide = true;
	}

	private void SetActiveRequest()
	{
		if (mState == State.REQUEST)
		{
			// The open flag stops a repeat assignment of REQUEST from reloading the bust-up and
			// replaying the slide.
			if (mOpenRequest) { return; }
			mOpenRequest = true;

			MenuTools.SetActive(transformRequest, true);
			// The back button is shown only while Select is open.
			MenuTools.SetActive(eventListenerButtonBack.transform, false);

            //ブイアップ
            string resLoadFileName = "BU_Risa";
            // The resource name gains a "_Ja" suffix when the language is JA. CallBackLoadBustUp
            // applies the same rule to the clone's name and BustUpNo.
            if (Define.language == (int)Define.Language.JA)
            {
                resLoadFileName += "_Ja";
            }

            // parent must be set before StartLoad, because CallBackLoadBustUp attaches the loaded
            // clone to whatever parent holds when the load finishes.
            parent = menuActionRequestL.gameObject;
            bustUpLoader.StartLoad(resLoadFileName, CallBackLoadBustUp);


            if (mSlide)
			{
				// Only the L MenuAction gets a finish callback. The R side opens alongside it
				// without one.
				menuActionRequestL.Open(OpenFinishRequest);
				menuActionRequestR.Open(null);
			}
			else
			{
				menuActionRequestL.transform.localPosition = menuActionRequestL.posOpen;
				menuActionRequestR.transform.localPosition = menuActionRequestR.posOpen;
				// In the snap path both halves are placed at posOpen, and the finish handler runs
				// at once instead of after an animation.
				OpenFinishRequest();
			}
		}
		else
		{
			if (!mOpenRequest) { return; }
			mOpenRequest = false;

			// The mask blocks input while the panel slides out. The close callbacks only
			// deactivate panels, so clearing the mask is left to the OpenFinish handler of the
			// panel that opens.
			gameObjectCollisionMask.active = true;

			menuActionRequestL.Close(CloseFinishRequest);
			menuActionRequestR.Close(null);
		}
	}

	private void OpenFinishRequest()
	{
		gameObjectCollisionMask.active = false;
	}

	private void CloseFinishRequest()
	{
		MenuTools.SetActive(transformRequest, false);
	}


	private void SetActiveSelect()
	{
		if (mState == State.SELECT)
		{
			if (mOpenSelect) { return; }
			mOpenSelect = true;

			MenuTools.SetActive(transformSelect, true);
			MenuTools.SetActive(eventListenerButtonBack.transform, true);

			// Opening Select always clears both sides. This refreshes both lists, clears the cost
			// and greys out the start button.
			SetSelectedL (null);
			SetSelectedR (null);
			
			if (mSlide)
			{
				menuActionSelect.Open(OpenFinishSelect);
			}
			else
			{
				menuActionSelect.transform.localPosition = menuActionSelect.posOpen;
				OpenFinishSelect();
			}
		}
		else
		{
			if (!mOpenSelect) { return; }
			mOpenSelect = false;

			gameObjectCollisionMask.active = true;

			menuActionSelect.Close(CloseFinishSelect);
		}
	}

	private void OpenFinishSelect()
	{
		gameObjectCollisionMask.active = false;
	}

	private void CloseFinishSelect()
	{
		MenuTools.SetActive(transformSelect, false);
	}

	private void SetActiveSelectUnitListL()
	{
		Transform transform = this.transform.FindChild ("Camera/Anchor/Panel/Select/UnitListL");
		if (transform != null) {
			// The list is visible only while its side has nothing chosen. SetList is called each
			// time it becomes visible, so it is rebuilt after a deselect.
			bool active = mSelectedL == null;
			MenuTools.SetActive (transform, active);
			if (active) {
				mUnitListL.SetList ();
			}
		}
	}

	private void SetActiveSelectUnitSelectedL()
	{
		Transform transform = this.transform.FindChild ("Camera/Anchor/Panel/Select/UnitSelectedL");
		if (transform != null) {
			bool active = mSelectedL != null;
			MenuTools.SetActive (transform, active);
		}
	}

	private void SetActiveSelectUnitListR()
	{
		Transform transform = this.transform.FindChild ("Camera/Anchor/Panel/Select/UnitListR");
		if (transform != null) {
			bool active = mSelectedR == null;
			MenuTools.SetActive (transform, active);
			if (active) {
				mUnitListR.SetList ();
			}
		}
	}

	private void SetActiveSelectUnitSelectedR()
	{
		Transform transform = this.transform.FindChild ("Camera/Anchor/Panel/Select/UnitSelectedR");
		if (transform != null) {
			bool active = mSelectedR != null;
			MenuTools.SetActive (transform, active);
		}
	}

	private void SetDenySelectButtonStart()
	{
		Transform transform = this.transform.FindChild ("Camera/Anchor/Panel/Select/ButtonStart");
		if (transform != null) {
			CommonButtonCopier button = transform.GetComponent<CommonButtonCopier> ();
			if (button != null) {
				// The button is tinted as denied when either side is empty or the coin is below
				// the cost. OnClickSelectButtonStart checks the same three conditions before
				// starting anything.
				bool deny = mSelectedL == null || mSelectedR == null || GameResData.coin < mEvolutionCoin;
				button.SetColor (deny);
			}
		}
	}


	private void SetActiveTrading()
	{
		if (mState == State.TRADING)
		{
			if (mOpenTrading) { return; }
			mOpenTrading = true;

			MenuTools.SetActive(transformTrading, true);
			MenuTools.SetActive(eventListenerButtonBack.transform, false);

            //ブイアップ
            string resLoadFileName = "BU_Risa";
            if (Define.language == (int)Define.Language.JA)
            {
                resLoadFileName += "_Ja";
            }

            parent = menuActionTradingL.gameObject;
            bustUpLoader.StartLoad(resLoadFileName, CallBackLoadBustUp);


            // Both card images come from the stored evolution record for mEvolutionID, not from
            // the current selection. This lets a trade that is already running be shown after the
            // screen reopens.
            SetCardSprite (transformTradingUnitL, GameResData.unitEvolutionData[mEvolutionID].unitID1);
			SetCardSprite (transformTradingUnitR, GameResData.unitEvolutionData[mEvolutionID].unitID2);

			if (mSlide)
			{
				menuActionTradingL.Open(OpenFinishTrading);
				menuActionTradingR.Open(null);
			}
			else
			{
				menuActionTradingL.transform.localPosition = menuActionTradingL.posOpen;
				menuActionTradingR.transform.localPosition = menuActionTradingR.posOpen;
				OpenFinishTrading();
			}
		}
		else
		{
			if (!mOpenTrading) { return; }
			mOpenTrading = false;

			gameObjectCollisionMask.active = true;

			menuActionTradingL.Close(CloseFinishTrading);
			menuActionTradingR.Close(null);
		}
	}

	private void OpenFinishTrading()
	{
		gameObjectCollisionMask.active = false;
	}

	private void CloseFinishTrading()
	{
		MenuTools.SetActive(transformTrading, false);
	}




	private void SetActiveTraded()
	{
		if (mState == State.TRADED)
		{
			if (mOpenTraded) { return; }
			mOpenTraded = true;

			MenuTools.SetActive(transformTraded, true);
			MenuTools.SetActive(eventListenerButtonBack.transform, false);

            //ブイアップ
            string resLoadFileName = "BU_Risa";
            if (Define.language == (int)Define.Language.JA)
            {
                resLoadFileName += "_Ja";
            }

            parent = menuActionTradedL.gameObject;
            bustUpLoader.StartLoad(resLoadFileName, CallBackLoadBustUp);

            if (mSlide)
			{
				menuActionTradedL.Open(OpenFinishTraded);
				menuActionTradedR.Open(null);
			}
			else
			{
				menuActionTradedL.transform.localPosition = menuActionTradedL.posOpen;
				menuActionTradedR.transform.localPosition = menuActionTradedR.posOpen;
				OpenFinishTraded();
			}
		}
		else
		{
			if (!mOpenTraded) { return; }
			mOpenTraded = false;

			gameObjectCollisionMask.active = true;

			menuActionTradedL.Close(CloseFinishTraded);
			menuActionTradedR.Close(null);
		}
	}

	private void OpenFinishTraded()
	{
		gameObjectCollisionMask.active = false;
	}

	private void CloseFinishTraded()
	{
		MenuTools.SetActive(transformTraded, false);
	}


	private void SetCardSprite(Transform card, int unitID)
	{
		// The child is found by its exact object name. If it is missing, or has no UISlicedSprite,
		// that image is skipped without error.
		Transform tranUnit = card.FindChild ("SlicedSprite (U_Fighter00)");
		if (tranUnit != null) {
			UISlicedSprite spriteUnit = tranUnit.GetComponent<UISlicedSprite>();
			if (spriteUnit != null) {
				// The unit sprite uses the unit table's fileName. The second child gets the
				// weapon-type sprite name that MenuTools derives from the same table row.
				spriteUnit.spriteName = DB_UnitData.tbl[unitID].fileName;
			}
		}

		Transform tranWeapon = card.FindChild ("SlicedSprite (Unit_AttributeRNormal)");
		if (tranWeapon != null) {
			UISlicedSprite spriteWeapon = tranWeapon.GetComponent<UISlicedSprite>();
			if (spriteWeapon != null) {
				string fileName = MenuTools.GetUnitWeaponTypeName(DB_UnitData.tbl[unitID]);
				spriteWeapon.spriteName = fileName;
			}
		}
	}


	/// <summary>
	/// Stores the L choice, or null to clear it. The choice goes to the L selected view and to the
	/// R list's SetLocked. Then the visibility of the L list and view, the cost label and the start
	/// button are all refreshed.
	/// </summary>
	private void SetSelectedL(UnitEvolutionUnit selected)
	{
		mSelectedL = selected;

		if (mUnitSelectedL != null) {
			mUnitSelectedL.SetSelected(mSelectedL);
		}

		if (mUnitListR != null) {
			mUnitListR.SetLocked(mSelectedL);
		}

		SetActiveSelectUnitListL ();
		SetActiveSelectUnitSelectedL ();
		SetSelectExpense ();
		SetDenySelectButtonStart ();
	}

	/// <summary>
	/// Mirror of SetSelectedL: the R choice is passed to the L list's SetLocked.
	/// </summary>
	private void SetSelectedR(UnitEvolutionUnit selected)
	{
		mSelectedR = selected;

		if (mUnitSelectedR != null) {
			mUnitSelectedR.SetSelected(mSelectedR);
		}

		if (mUnitListL != null) {
			mUnitListL.SetLocked(mSelectedR);
		}

		SetActiveSelectUnitListR ();
		SetActiveSelectUnitSelectedR ();
		SetSelectExpense ();
		SetDenySelectButtonStart ();
	}

	/// <summary>
	/// Collects the rarity of each chosen unit, so the array holds zero, one or two entries. With
	/// none chosen, the cost is 0 and GetEvolutionNeedCoin is not called.
	/// </summary>
	private void SetSelectExpense()
	{
		List<int> rarityList = new List<int> ();

		if (mSelectedL != null) {
			rarityList.Add(DB_UnitData.tbl[mSelectedL.unitData.unitID].rarity);
		}
		if (mSelectedR != null) {
			rarityList.Add(DB_UnitData.tbl[mSelectedR.unitData.unitID].rarity);
		}

		int coin = 0;
		if (rarityList.Count > 0) {
			int[] rarityArray = rarityList.ToArray ();
			coin = DB_UniversalData.GetEvolutionNeedCoin (rarityArray);
		}

		// Cached so that SetDenySelectButtonStart and OnClickSelectButtonStart compare the coin
		// against the same cost that the label shows.
		mEvolutionCoin = coin;

		Transform trans = transform.FindChild ("Camera/Anchor/Panel/Select/NegotiationCostNum");
		if (trans != null) {
			UILabel label = trans.GetComponent<UILabel> ();
			if (label != null) {
				label.text = coin.ToString ();
				// Red when the cost is above the player's coin. For example, a cost of 100 with 80
				// coin shows red, while 80 with 80 shows white.
				Color color = coin <= GameResData.coin ? MenuDefine.colorWhite : MenuDefine.colorRed;
				label.color = color;
			}
		}
	}


	
	private IEnumerator OnClickButtonClose()
	{
		gameObjectCollisionMask.active = true;

		if (mAudioSE != null){
			mAudioSE.Play(1);
		}
		
		yield return new WaitForSeconds (0.2f);

		// Leaves this screen by loading the map sequence. The mask stays on, so no other button
		// can fire during the switch.
		SeqList.Map.EntryLoading (true);
	}


	private IEnumerator OnClickRequestButtonRequest()
	{
		gameObjectCollisionMask.active = true;

		if (mAudioSE != null){
			mAudioSE.Play(37);
		}
		
		yield return new WaitForSeconds (0.2f);
		
		gameObjectCollisionMask.active = false;

		//最大数制限チェック
		if (GameResData.GetUnitNumAll_InMaking () < GameResData.unitNumMax) {
			state = State.SELECT;
		} else {
			string strWaning = Localize.GetString ("UEWarningUnitMax");
			dialog.Init (strWaning, "OK", null, null);
			dialog.Open (false);
		}
	}


	private IEnumerator OnClickSelectButtonBack()
	{
		gameObjectCollisionMask.active = true;

		if (mAudioSE != null){
			mAudioSE.Play(1);
		}
		
		yield return new WaitForSeconds (0.2f);

		gameObjectCollisionMask.active = false;
		// Returning to REQUEST closes Select. The current choices stay in the fields until Select
		// opens again and clears them.
		state = State.REQUEST;
	}


	private IEnumerator OnClickSelectUnitSelectLButtonChange()
	{
		gameObjectCollisionMask.active = true;

		if (mAudioSE != null){
			mAudioSE.Play(37);
		}
		
		yield return new WaitForSeconds (0.2f);
		
		gameObjectCollisionMask.active = false;

		SetSelectedL (null);
	}


	private IEnumerator OnClickSelectUnitSelectRButtonChange()
	{
		gameObjectCollisionMask.active = true;

		if (mAudioSE != null){
			mAudioSE.Play(37);
		}
		
		yield return new WaitForSeconds (0.2f);
		
		gameObjectCollisionMask.active = false;

		SetSelectedR (null);
	}


	private IEnumerator OnClickSelectButtonStart()
	{
		// A denied start plays sound 1 and returns with no wait and no mask.
		if (mSelectedL == null || mSelectedR == null || GameResData.coin < mEvolutionCoin) {

			if (mAudioSE != null){
				mAudioSE.Play(1);
			}

		} else {
			gameObjectCollisionMask.active = true;
			gameObjectMenuBackGround.active = true;

			if (mAudioSE != null){
				mAudioSE.Play(22);
			}

			// The evolution effect sequence is loaded only after StartEvolutionUnit has finished
			// its server request and mission update, and after a further 0.2 s.
			yield return StartCoroutine (StartEvolutionUnit ());

			yield return new WaitForSeconds (0.2f);

			SeqList.UnitEvolutionEffect.EntryLoading (true);
		}
	}


	private IEnumerator OnClickTradingButtonComplete()
	{
		gameObjectCollisionMask.active = true;
		gameObjectMenuBackGround.active = true;

		if (mAudioSE != null){
			mAudioSE.Play(37);
		}

		yield return new WaitForSeconds (0.2f);

		// The dialog is given the current reduction amount. Cancel and the third handler both run
		// OnCliceDialogCancel, and DialogColse runs when the dialog closes. The overlays are
		// lowered right after Open, so input goes to the dialog.
		dialog.Init(mReductionGoldNum, delegate { StartCoroutine(OnClickDialogOK()); },
			delegate { StartCoroutine(OnCliceDialogCancel()); },
			delegate { StartCoroutine(OnCliceDialogCancel()); }, DialogColse);
		dialog.Open (false);

		gameObjectCollisionMask.active = false;
		gameObjectMenuBackGround.active = false;
	}

	private IEnumerator OnClickDialogOK()
	{
		//ボタンの当たり判定を無効にする
		GameObject dialogPanel = GameObject.Find("Dialog/Camera/Anchor/Panel");
		// Dialog colliders are disabled so that OK cannot be pressed twice during the request.
		// DialogColse enables them again.
		MenuTools.SetColliderEnable(dialogPanel.transform, false);

		if (mAudioSE != null){
			mAudioSE.Play(37);
		}
		
		mUnitEvo.isStarting = true;
		if (mUnitEvo != null) {
			// The amount confirmed in the dialog is stored in MapDef.needWineNum just before
			// SetEvolutionComplete is called with false.
			MapDef.needWineNum = mReductionGoldNum;
			mUnitEvo.SetEvolutionComplete(mEvolutionID, false);
			Debug.Log("即完了ボタンを押した時リクエスト");
		}
		yield return new WaitForSeconds (0.2f);
		if (mDBAccess_UnitEvolution != null) {
			// Polls once per frame until the complete request reports finished. Only then does the
			// state move to TRADED.
			while (!mDBAccess_UnitEvolution.SetComplete_IsFinish()) {
				Debug.Log("即完了のDBアクセス待ち");
				yield return 0;
			}
			Debug.Log("即完了のDBアクセス終了");
		}

		mUnitEvo.isStarting = false;

		// Moving to TRADED stops UpdateTrading, so later timer changes no longer affect the dialog
		// or the gauge.
		state = State.TRADED;
	}

	private IEnumerator OnCliceDialogCancel()
	{
		//ボタンの当たり判定を無効にする
		GameObject dialogPanel = GameObject.Find("Dialog/Camera/Anchor/Panel");
		MenuTools.SetColliderEnable(dialogPanel.transform, false);

		if (mAudioSE != null){
			mAudioSE.Play(1);
		}
		yield return new WaitForSeconds (0.2f);
	}

	private void DialogColse()
	{
		//ボタンの当たり判定を有効にする
		GameObject dialogPanel = GameObject.Find("Dialog/Camera/Anchor/Panel");
		MenuTools.SetColliderEnable(dialogPanel.transform, true);
	}


	private IEnumerator OnClickTradedButtonCheck()
	{
		gameObjectCollisionMask.active = true;
		gameObjectMenuBackGround.active = true;

		if (mAudioSE != null){
			mAudioSE.Play(37);
		}
		
		// The before and after unit IDs are recorded in UnitEvolutionTmp for the end-effect
		// sequence. Here they come from the stored evolution record, while StartEvolutionUnit
		// takes them from the live selection.
		UnitEvolutionTmp.beforeUnitID0 = GameResData.unitEvolutionData [mEvolutionID].unitID1;
		UnitEvolutionTmp.beforeUnitID1 = GameResData.unitEvolutionData [mEvolutionID].unitID2;
		UnitEvolutionTmp.afterUnitID = GameResData.unitEvolutionData [mEvolutionID].evoUnitID;

		mUnitEvo.isStarting = true;
		if (mUnitEvo != null) {
			mUnitEvo.SetEvolutionFinish(mEvolutionID);
			Debug.Log("集合ボタンを押した時リクエスト");
		}
		yield return new WaitForSeconds (0.2f);
		if (mDBAccess_UnitEvolution != null) {
			// Waits for GetTimer_IsFinish, not for a finish-specific flag, before loading the
			// end-effect sequence.
			while (!mDBAccess_UnitEvolution.GetTimer_IsFinish()) {
				Debug.Log("ユニット集合時のDBアクセス待ち");
				yield return 0;
			}
			Debug.Log("ユニット集合時のDBアクセス終了");
		}	 
		mUnitEvo.isStarting = false;
		
		SeqList.UnitEvolutionEffectEnd.EntryLoading(true);
	}


	private IEnumerator StartEvolutionUnit()
	{
		// If either access object is missing, the coroutine stops at once.
		// OnClickSelectButtonStart then still loads the effect sequence.
		if( mDBAccess_UnitEvolution == null || mUnitEvo == null ) { yield break; }

		mUnitEvo.isStarting = true;

		//この時点で進化後のUnitIDを取る
		mDBAccess_UnitEvolution.GetData(mEvolutionID, mSelectedL.unitData.controllID, mSelectedR.unitData.controllID);
		Debug.Log("ユニット進化後の合成データを得るリクエスト");

		// One frame passes before the first GetData_IsFinish poll.
		yield return 0;

		//取得完了まで待つ
		while (!mDBAccess_UnitEvolution.GetData_IsFinish()) {
			Debug.Log("ユニット進化後の合成データを得る＿継続");
			yield return 0;
		}
		Debug.Log("ユニット進化後の合成データを得る＿終了");

		//後でお披露目する用に控えておく
		int evoID = mDBAccess_UnitEvolution.GetEvoUnitID ();
		// The selection fields are read again after the waits. They must still hold both units
		// here, and the raised mask keeps them from being cleared by clicks.
		UnitEvolutionTmp.beforeUnitID0 = mSelectedL.unitData.unitID;
		UnitEvolutionTmp.beforeUnitID1 = mSelectedR.unitData.unitID;
		UnitEvolutionTmp.afterUnitID = evoID;

		//ミッションクリア状況を更新　進化ユニットチェック
		MissionClearCounter mcc = MissionClearCounter.GetInstance ();
		// The mission counter is updated with both source unit IDs, and its save request is
		// awaited before isStarting is cleared.
		mcc.ClearCheck_EvolutionABUnits (mSelectedL.unitData.unitID, mSelectedR.unitData.unitID);
		while (!mcc.saveData.checkWWW ()) {
			Debug.Log ("特定ユニット進化ミッションのDBアクセス待ち");
			yield return 0;
		}
		Debug.Log("特定ユニット進化ミッションのDBアクセス終了");

		mUnitEvo.isStarting = false;

		Debug.Log ("!!! StartEvolutionUnit Finish !!!");
	}





	/// <summary>
	/// The single bust-up instance currently shown. It is replaced on every load callback.
	/// </summary>
	private GameObject Clone = null;
    private GameObject parent = null;

    private BustUpLoader bustUpLoader;

    private void CallBackLoadBustUp()
    {
        // Any earlier clone is destroyed first, so only one bust-up exists even after several
        // panels have opened.
        if (Clone != null)
        {
            GameObject.Destroy(Clone);
        }

        // If no parent was set, the callback stops after the old clone has been destroyed.
        if (parent == null)
        {
            return;
        }

        Clone = GameObject.Instantiate(bustUpLoader.bustUpGameObject) as GameObject;
        BustUpAnime bustUpAnime = Clone.GetComponent<BustUpAnime>();

        //Parentの子として追加する
        Clone.transform.parent = parent.transform;
        // Placed at 0.8 scale and x -130 under the parent. MenuTools.CopyLayer is then called on
        // the parent's transform.
        Clone.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        Clone.transform.localPosition = new Vector3(-130, 0, 0.0f);
        MenuTools.CopyLayer(parent.transform);

        // JA uses BustUpNo 2 and any other language uses 1, matching the "_Ja" choice made when
        // the load started.
        if (Define.language == (int)Define.Language.JA)
        {
            Clone.name = "BU_Risa_Ja";
            bustUpAnime.BustUpNo = 2;
        }else{
            Clone.name = "BU_Risa";
            bustUpAnime.BustUpNo = 1;
        }
    }

}
