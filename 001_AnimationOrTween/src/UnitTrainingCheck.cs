/*
 * Runs the confirmation panel of unit training. It shows the chosen base unit, the units picked as
 * sacrifices, the coin cost and a start button. Awake caches the shared views and builds one grid
 * item per filled slot in GameResData.battleUnitData. Open and Close slide the panel through
 * menuAction, and each Open re-reads UnitTrainingTmp in Init. Each button coroutine raises the
 * collision mask, plays a sound, waits 0.2 s, then either sets UnitTrainingRoot.state to switch
 * panels or sends the training request, polls until it finishes and loads the effect sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitTrainingCheck : MonoBehaviour
{
	public GameObject		prefabUnitTrainingCheckItem;
	public MenuAction		menuAction;
	public GameObject		gameObjectCollisionMask;
	public UIEventListener	eventListenerButtonBack;


	/// <summary>
	/// Found once in Awake. Any of these may be null, so every use checks first.
	/// </summary>
	private MenuUnitSelected		mMenuUnitSelected;
	private MenuUnitSelected3D		mMenuUnitSelected3D;
	private UnitTrainingUnitLevelRoot	mUnitTrainingUnitLevelRoot;
	private UnitTrainingRoot		mUnitTrainingRoot;
	/// <summary>
	/// Set only by SetTrainingCost during Init. It is read both for the start button's colour and
	/// for the click check, so it holds the cost from the most recent Open.
	/// </summary>
	private int						mTrainingCost;
	private DBAccess_UnitTraining	mDBAccess_UnitTraining = null;
	/// <summary>
	/// Filled once by EntryUnit from Awake. SetActiveUnit then only shows or hides these items and
	/// never rebuilds them.
	/// </summary>
	private List<UnitTrainingCheckItem>	mUnitList = new List<UnitTrainingCheckItem> ();
	private AudioSE					mAudioSE = null;
	/// <summary>
	/// Guards Open and Close against repeats. UnitTrainingRoot calls Close on every non-matching
	/// state change, even when this panel is already closed.
	/// </summary>
	private bool					mOpen = false;

	// -------------------------------------------------------------------------
	// -------------------------------------------------------------------------
	// -------------------------------------------------------------------------
	void Awake ()
	{
		// May be null. Every Play call below checks for that.
		mAudioSE = FindObjectOfType (typeof(AudioSE)) as AudioSE;
		mUnitTrainingRoot 		= MenuTools.FindObject<UnitTrainingRoot>();
		mMenuUnitSelected 		= MenuTools.FindObject<MenuUnitSelected>();
		mMenuUnitSelected3D 	= MenuTools.FindObject<MenuUnitSelected3D>();
		mUnitTrainingUnitLevelRoot = MenuTools.FindObject<UnitTrainingUnitLevelRoot>();

		mDBAccess_UnitTraining = DBAccess_UnitTraining.GetInstance ();

		Transform transformButtonMaterialSelect = transform.FindChild ("ButtonMaterialSelect");
		if (transformButtonMaterialSelect != null) {
			UIEventListener event_Listener = transformButtonMaterialSelect.GetComponent<UIEventListener> ();
			if (event_Listener != null) {
				// The coroutine is started by name as a string, unlike the back button, which
				// passes the IEnumerator directly.
				event_Listener.onClick = delegate(GameObject go) {
					StartCoroutine ("OnClickButtonMaterialSelect");
				};
			}
		}

		// EntryUnit runs only here, so the grid reflects battleUnitData as it was at Awake.
		EntryUnit ();
	}
	
	// -------------------------------------------------------------------------
	void Start ()
	{

	}

	// -------------------------------------------------------------------------
	void Update ()
	{

	}
	
	// -------------------------------------------------------------------------
	public void Open (bool slide)
	{
		// A second Open while already open returns at once, so Init does not run again.
		if (mOpen) {
			return;
		}
		mOpen = true;
		MenuTools.SetActive (transform, true);
		MenuTools.SetActive (eventListenerButtonBack.transform, true);
		// The handler is assigned with =, not +=, so each Open replaces the earlier delegate
		// instead of stacking another.
		eventListenerButtonBack.onClick = delegate(GameObject go) {
			StartCoroutine (OnClickButtonBack ());
		};
		// Init runs before the slide starts, so the content is filled in while the panel moves in.
		Init ();
		if ( slide == true ) {
			// With slide, OpenFinish runs when menuAction finishes its animation. Without it,
			// OpenFinish runs at once. Either way the panel ends at posOpen.
			menuAction.Open ( OpenFinish );
		}
		else {
			OpenFinish ();
		}
	}
	// -------------------------------------------------------------------------
	private void OpenFinish ()
	{
		// Lowers the mask raised by Close or by a button coroutine, so input works again only once
		// the panel is fully open.
		gameObjectCollisionMask.active = false;
		transform.localPosition = menuAction.posOpen;
	}

	// -------------------------------------------------------------------------
	public void Close ()
	{
		if (mOpen == false) {
			return;
		}
		mOpen = false;
		// The mask blocks input while the panel slides out. CloseFinish deactivates the panel
		// after the animation ends.
		gameObjectCollisionMask.active = true;
		menuAction.Close ( CloseFinish );
	}
	// -------------------------------------------------------------------------
	private void CloseFinish ()
	{
		MenuTools.SetActive (transform, false);
	}

	// -------------------------------------------------------------------------
	public void Init ()
	{
		// All three views get the same base unit from UnitTrainingTmp. A view is skipped when it
		// is missing or no unit is set.
		if ( mMenuUnitSelected != null ) {
			GameResData.BattleUnitData selectUnit = UnitTrainingTmp.GetUnit ();
			if ( selectUnit != null ) {
				mMenuUnitSelected.Selected (selectUnit);
			}
		}
		if ( mMenuUnitSelected3D != null ) {
			GameResData.BattleUnitData selectUnit = UnitTrainingTmp.GetUnit ();
			if ( selectUnit != null ) {
				mMenuUnitSelected3D.Selected (selectUnit);
			}
		}
		
		if ( mUnitTrainingUnitLevelRoot != null ) {
			GameResData.BattleUnitData selectUnit = UnitTrainingTmp.GetUnit ();
			if ( selectUnit != null ) {
				mUnitTrainingUnitLevelRoot.Selected (selectUnit);
			}
		}
		
		// Must come before the button colour below, which reads mTrainingCost.
		SetTrainingCost ();

		int sacrificeNum = UnitTrainingTmp.GetSacrificeNum ();

		// -------------------------------------------
		Transform transformButtonTrainingStart = transform.FindChild ("ButtonTrainingStart");
		if (transformButtonTrainingStart != null) {
			UIEventListener event_Listener = transformButtonTrainingStart.GetComponent<UIEventListener> ();
			if (event_Listener != null) {
				event_Listener.onClick = delegate(GameObject go) {
					StartCoroutine("OnClickButtonTrainingStart");
				};
			}

			CommonButtonCopier commonButtonCopier = transformButtonTrainingStart.GetComponent <CommonButtonCopier>();
			if ( commonButtonCopier != null ) {
				// Passes true when nothing is sacrificed or the cost exceeds the coins held. For
				// example, cost 500 with 300 coins gives true. This is the exact negation of the
				// check in OnClickButtonTrainingStart.
				commonButtonCopier.SetColor ( ( (sacrificeNum == 0) || (mTrainingCost > GameResData.coin) ));
			}
		}

		// -------------------------------------------
		if (sacrificeNum > 0) {
			Transform transformGangSelect = transform.FindChild ("GangSelect Text");
			if (transformGangSelect != null) {
				// The hint object is destroyed, not hidden, so a later Open with zero sacrifices
				// finds nothing to restore.
				GameObject.Destroy (transformGangSelect.gameObject);
			}
		}

		// -------------------------------------------
		Transform transformTrainingPartnerNumber = transform.FindChild ("Training Partner_Number");
		if (transformTrainingPartnerNumber != null) {
			UILabel label = transformTrainingPartnerNumber.GetComponent<UILabel> ();
			if (label != null) {
				// For example, 3 sacrifices shows "3/10".
				label.text = sacrificeNum.ToString () + "/10";
			}
		}

		// -------------------------------------------
		GameObject goSlicedSpriteUnitStrengthArrow_On = GameObject.Find ("UnitTrainingUnitLevelRoot/Camera/Anchor/UnitTrainingCheckArrow/SlicedSprite (UnitStrengthArrow)_On");
		if (goSlicedSpriteUnitStrengthArrow_On != null) {
			NGUItexAnim nguiTexAnim = goSlicedSpriteUnitStrengthArrow_On.GetComponent <NGUItexAnim>();
			if ( nguiTexAnim != null ) {
				nguiTexAnim.SetAnim ( NGUItexAnim_UnitStrengthArrow_Effect.animData );
				nguiTexAnim.PlayAnim ();
			}
			UISlicedSprite slicedSprite = goSlicedSpriteUnitStrengthArrow_On.GetComponent <UISlicedSprite>();
			if ( slicedSprite != null ) {
				// The On sprite is enabled when sacrificeNum > 0 and the Off sprite when it is 0
				// or less, so exactly one of them shows whenever both are found.
				slicedSprite.enabled = ( sacrificeNum > 0);
			}
		}
		GameObject goSlicedSpriteUnitStrengthArrow_Off = GameObject.Find ("UnitTrainingUnitLevelRoot/Camera/Anchor/UnitTrainingCheckArrow/SlicedSprite (UnitStrengthArrow)_Off");
		if (goSlicedSpriteUnitStrengthArrow_Off != null) {
			UISlicedSprite slicedSprite = goSlicedSpriteUnitStrengthArrow_Off.GetComponent <UISlicedSprite>();
			if ( slicedSprite != null ) {
				slicedSprite.enabled = ( sacrificeNum <= 0);
			}
		}
		
		SetActiveUnit ();
	}
	
	// -------------------------------------------------------------------------
	private IEnumerator OnClickButtonBack ()
	{
		// Blocks further clicks during the 0.2 s wait.
		gameObjectCollisionMask.active = true;

		if (mAudioSE != null) {
			mAudioSE.Play (  1);
		}

		yield return(new WaitForSeconds (0.2f));

		// Clears the sacrifice selection before going back to the start state.
		UnitTrainingTmp.InitScarifice ();

		UnitTrainingRoot unitTrainingRoot = MenuTools.FindObject<UnitTrainingRoot>();
		if ( unitTrainingRoot != null ) {
			// The state setter closes this panel and opens the start panel.
			unitTrainingRoot.state = UnitTrainingRoot.State.TRAINING_START;
		}

		gameObjectCollisionMask.active = false;
	}

	// -------------------------------------------------------------------------
	private IEnumerator OnClickButtonMaterialSelect ()
	{
		gameObjectCollisionMask.active = true;
		if (mAudioSE != null) {
			mAudioSE.Play ( 37 );
		}

		yield return(new WaitForSeconds (0.2f));

		// Clears the three selection views before switching to the select state.
		if (mMenuUnitSelected != null) {
			mMenuUnitSelected.SelectedNull ();
		}
		if (mMenuUnitSelected3D != null) {
			mMenuUnitSelected3D.DeleteModel ();
		}
		if (mUnitTrainingUnitLevelRoot != null) {
			mUnitTrainingUnitLevelRoot.SelectedNull ();
		}

		UnitTrainingRoot unitTrainingRoot = MenuTools.FindObject<UnitTrainingRoot>();
		if ( unitTrainingRoot != null ) {
			unitTrainingRoot.state = UnitTrainingRoot.State.TRAINING_SELECT;
		}

		gameObjectCollisionMask.active = false;
	}

	// -------------------------------------------------------------------------
	private IEnumerator OnClickButtonTrainingStart ()
	{
		int sacrificeNum = UnitTrainingTmp.GetSacrificeNum ();
		// Re-checks the same conditions used for the button colour at click time. If they fail,
		// only the sound in the else branch plays.
		if ((sacrificeNum > 0) && (mTrainingCost <= GameResData.coin)) {
			gameObjectCollisionMask.active = true;
			if (mAudioSE != null) {
				mAudioSE.Play (22);
			}

			// The sacrifices' unitIDs are stored back into UnitTrainingTmp before the request is
			// made.
			List<GameResData.BattleUnitData> sacrifice = UnitTrainingTmp.GetSacrifice ();
			List<int> IDList = new List<int> ();
			sacrifice.ForEach (unit => {IDList.Add (unit.unitID);});
			UnitTrainingTmp.SetSacrifuceID (IDList);

			if (mDBAccess_UnitTraining != null) {
				List<GameResData.BattleUnitData> tmp = UnitTrainingTmp.GetSacrifice ();
				List<int> ctrlIDList = new List<int> ();
				tmp.ForEach (unit => {ctrlIDList.Add (unit.controllID);});
				int[] ctrlIDArray = ctrlIDList.ToArray ();
				// Sends the base unit's controllID together with the controllIDs of all
				// sacrifices, in list order.
				mDBAccess_UnitTraining.StartTraining (UnitTrainingTmp.GetUnit().controllID , ctrlIDArray);
				Debug.Log ("ユニット強化合成リクエスト");
			}

			// 開発確認用のデバッグ表示
			GameResData.Debug_BattleUnitDataDraw ();

			yield return (new WaitForSeconds (0.2f));

			// ■ DBアクセス終了待ち ■ 
			while (true) {
				// Polls StartTraining_IsFinish each frame (yield return 0 waits one frame) until
				// it reports true.
				if (mDBAccess_UnitTraining.StartTraining_IsFinish () != false) {
					break;
				}
				Debug.Log ("強化合成のDBアクセス終了待ち");
				yield return 0;
			}

			Debug.Log ("強化合成のDBアクセス終了");

			// 開発確認用のデバッグ表示
			GameResData.Debug_BattleUnitDataDraw ();

			// The level experience values are read only after the request has finished.
			float levelExp = mDBAccess_UnitTraining.GetLevelExp ();
			float lastLevelExp = mDBAccess_UnitTraining.GetLastLevelExp ();
			UnitTrainingTmp.SetResult (levelExp, lastLevelExp);

			UnitTrainingTmp.Init ();

			// Leaves the panel for the training effect sequence.
			SeqList.UnitTrainingEffect.EntryLoading (true);
		} else {
			if (mAudioSE != null) {
				mAudioSE.Play (  1);
			}
		}
	}

	// -------------------------------------------------------------------------
	private void EntryUnit ()
	{
		// With no UnitClip/UnitGrid child, no items are made and mUnitList stays empty.
		Transform transformUnitGrid = transform.FindChild ("UnitClip/UnitGrid");
		if ( transformUnitGrid == null ) {
			return;
		}

		// Visits indices 0 to unitNumMax − 1 and skips null slots and slots whose unitID is −1.
		// Each item is named "Unit" plus its index, for example "Unit5".
		for (int battleUnitDataIndex = 0, battleUnitDataNumMax = GameResData.unitNumMax; battleUnitDataIndex < battleUnitDataNumMax; battleUnitDataIndex++) {
			GameResData.BattleUnitData data = GameResData.battleUnitData [battleUnitDataIndex];
			if (data != null) {
				if (data.unitID != -1) {
					GameObject goItem = MenuTools.AddChild (transformUnitGrid.gameObject, prefabUnitTrainingCheckItem, "Unit" + battleUnitDataIndex);
					if (goItem != null) {
						UnitTrainingCheckItem unitTrainingListItem = goItem.GetComponent<UnitTrainingCheckItem> ();
						if (unitTrainingListItem != null) {
							// Passes the grid as the item's drag target, so dragging an item
							// scrolls the whole grid.
							unitTrainingListItem.Init (this, transformUnitGrid,  data);
		
							mUnitList.Add (unitTrainingListItem);
						}
					}
				}
			}
		}
	}

	// -------------------------------------------------------------------------
	private void SetActiveUnit ()
	{
		List<GameResData.BattleUnitData> sacrifices = UnitTrainingTmp.GetSacrifice ();
		
		// An item is shown only when its data matches an entry in the sacrifice list by ==. This
		// is a nested scan over items × sacrifices.
		mUnitList.ForEach (unit => {
			bool flg = false;
			foreach (GameResData.BattleUnitData sacrifice in sacrifices) {
				if (unit.data == sacrifice) {
					flg = true;
					break;
				}
			}
			
			MenuTools.SetActive (unit.transform, flg);
		});

		Transform transformUnitGrid = transform.FindChild ("UnitClip/UnitGrid");
		if (transformUnitGrid != null) {
			// Resets the grid's scroll position and asks UIGrid to re-lay out its children after
			// items were shown or hidden.
			transformUnitGrid.localPosition = new Vector3 (0, 0, 0);
			UIGrid uiGrid = transformUnitGrid.GetComponent<UIGrid> ();
			if (uiGrid != null) {
				uiGrid.repositionNow = true;
			}
		}
	}

	// -------------------------------------------------------------------------
	private void SetTrainingCost ()
	{
		// With no root, mTrainingCost keeps its earlier value, which starts at 0.
		if (mUnitTrainingRoot == null) {
			return;
		}

		GameResData.BattleUnitData baseUnit = UnitTrainingTmp.GetUnit ();
		List<GameResData.BattleUnitData> sacrifices = UnitTrainingTmp.GetSacrifice ();
		mTrainingCost = mUnitTrainingRoot.GetTrainingCost (baseUnit, sacrifices);
		
		Transform transformLevelUpExpense = transform.FindChild ("Training expense_Number");
		if (transformLevelUpExpense == null) {
			return;
		}
		
		UILabel uiLabel = transformLevelUpExpense.GetComponent<UILabel> ();
		if (uiLabel == null) {
			return;
		}
		uiLabel.text = mTrainingCost.ToString ();
		// Cost equal to the coins held counts as affordable. For example, 300 against 300 is white
		// and 301 is red.
		Color color = ((mTrainingCost <= GameResData.coin) ? MenuDefine.colorWhite : MenuDefine.colorRed);
		uiLabel.color = color;
	}
}
