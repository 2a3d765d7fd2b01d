/*
 * Drives the unit training scene through three panels: start, check and select. Awake loads the
 * localization files, wires the close button, shows the title for Define.language and sets up the
 * 2D and 3D unit views. Start plays the BGM and enters TRAINING_START. From then on, any panel
 * that assigns state makes the setter refresh the shared views, open the matching panel and close
 * the other two. The class also computes the training cost and handles leaving to the map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ユニット強化(サブ)シーンのメイン
public class UnitTrainingRoot : MonoBehaviour
{
	public GameObject						prefabUnitTrainingCheckArrow;

	public UIEventListener					eventListenerButtonClose;				// 閉じるボタンのイベントリスナー
	public GameObject						gameObjectCollisionMask;				// コリジョンマスク用のゲームオブジェクト

	public UnitTrainingStart				unitTrainingStart;
	public UnitTrainingSelect				unitTrainingSelect;
	public UnitTrainingCheck				unitTrainingCheck;
	public AudioBGM							audioBGM;								// BGM再生用
	public AudioSE							audioSE;								// SE再生用

	public CommonLoadingIndicatorController	commonLoadingIndicatorController;		// 通信中のLoading周りのインジケータ関連の処理

	// ユニット強化の状態
	public enum State {
		TRAINING_START = 0, 
		TRAINING_CHECK, 
		TRAINING_SELECT, 
	};
	private State	mState;
	/// <summary>
	/// Starts false, so the first state set in Start opens its panel without sliding. Every later
	/// change slides.
	/// </summary>
	private bool	mSlide;

	// -------------------------------------------------------------------------
	public State state {
		// Write-only. Shared views are updated first, then all three panels, and each panel's own
		// Open/Close guard makes repeated calls harmless. mSlide turns true only after this first
		// pass.
		set {
			mState = value;

			SetMenuUnitSelected ();
			SetUnitModel();

			SetTrainingStart ();
			SetTrainingCheck ();
			SetTrainingSelect ();
			mSlide = true;
		}
	}

	// -------------------------------------------------------------------------
	void Awake ()
	{
		Localize.Init ();
		Localize.LoadFile ("LocalizeText_UnitTraining");
		Localize.LoadFile ("LocalizeText_AssetHUDMenu");
		Localize.LoadFile ("LocalizeText_UnitMake");

		// -------------------------------------------
		eventListenerButtonClose.onClick = delegate(GameObject go) {
			StartCoroutine ( OnClickButtonClose () );
		};

		// -------------------------------------------
		Transform transformTitleEN = transform.FindChild ("Camera/Anchor/BG/TitleJP");
		if (transformTitleEN != null) {
			// Language 0 shows TitleJP and language 1 shows TitleEN. Any other value hides both
			// titles.
			MenuTools.SetActive (transformTitleEN, (Define.language == 0));
		}
		Transform transformTitleRU = transform.FindChild ("Camera/Anchor/BG/TitleEN");
		if (transformTitleRU != null) {
			MenuTools.SetActive (transformTitleRU, (Define.language == 1));
		}

		// -------------------------------------------
		Transform transformMenuUnitSelected = transform.FindChild ("Camera/Anchor/MenuUnitSelected");
		if (transformMenuUnitSelected != null) {
			MenuUnitSelected menuUnitSelected = transformMenuUnitSelected.GetComponent <MenuUnitSelected>();
			if ( menuUnitSelected != null ) {
				menuUnitSelected.Init (MenuUnitSelected.Size.L);
			}

			// 3Dモデルを描画する
			MenuUnitSelected3D menuUnitSelected3D = FindObjectOfType (typeof(MenuUnitSelected3D)) as MenuUnitSelected3D;

			// ユニットモデル描画用のカメラ
			Camera cam = transform.FindChild("Camera").camera;
			
			// The 3D view is sized from the 2D view's corners, so it is set up only when the 2D
			// view and the camera are both present.
			if (menuUnitSelected3D != null && menuUnitSelected != null && cam != null ) {
				menuUnitSelected3D.Init (MenuUnitSelected3D.Size.L , cam, menuUnitSelected.topLeft, menuUnitSelected.bottomRight);
			}
		}
	}
	// -------------------------------------------------------------------------
	void OnDestory ()
	{
	}

	// -------------------------------------------------------------------------
	void Start ()
	{
		audioBGM.Play (2);
		commonLoadingIndicatorController.SetDark ( true );
		state = State.TRAINING_START;
	}

	// -------------------------------------------------------------------------
	void Update ()
	{
	}

	// -------------------------------------------------------------------------
	private void SetMenuUnitSelected ()
	{
		bool enable = false;
		
		// Every current State value sets enable to true, so the view is hidden only for values
		// outside the enum.
		switch (mState) {
		case State.TRAINING_START:
		case State.TRAINING_CHECK:
		case State.TRAINING_SELECT:
			enable = true;
			break;
		}
		
		Transform transformMenuUnitSelected = transform.FindChild ("Camera/Anchor/MenuUnitSelected");
		if (transformMenuUnitSelected != null) {
			MenuTools.SetActive (transformMenuUnitSelected, enable);
		}
	}

	// -------------------------------------------------------------------------
	private void SetUnitModel ()
	{
		bool enable = false;
		switch (mState) {
		case State.TRAINING_START:
		case State.TRAINING_CHECK:
		case State.TRAINING_SELECT:
			enable = true;
			break;
		}
		
		GameObject goMenuUnitSelected3DRoot = GameObject.Find ("MenuUnitSelected3DRoot");
		if (goMenuUnitSelected3DRoot != null) {
			MenuTools.SetActive (goMenuUnitSelected3DRoot.transform, enable);
		}

		GameObject goUnitTrainingUnitLevelRoot = GameObject.Find ("UnitTrainingUnitLevelRoot");
		if (goUnitTrainingUnitLevelRoot != null) {
			MenuTools.SetActive (goUnitTrainingUnitLevelRoot.transform, enable);
		}
	}

	// -------------------------------------------------------------------------
	private void SetTrainingStart ()
	{
		if (mState == State.TRAINING_START) {
			// Each panel receives mSlide, which is false only on the first transition.
			unitTrainingStart.Open ( mSlide );
		} else {
			unitTrainingStart.Close ();
		}
	}

	// -------------------------------------------------------------------------
	private void SetTrainingCheck ()
	{
		if (mState == State.TRAINING_CHECK) {
			unitTrainingCheck.Open ( mSlide );
		} else {
			unitTrainingCheck.Close ();
		}
	}
	
	// -------------------------------------------------------------------------
	private void SetTrainingSelect ()
	{
		if (mState == State.TRAINING_SELECT) {
			unitTrainingSelect.Open ( mSlide );
		} else {
			unitTrainingSelect.Close ();
		}
	}

	// レベルアップに必要なコインを取得する
	public int GetTrainingCost ( GameResData.BattleUnitData unit , List<GameResData.BattleUnitData> list )
	{
		int trainingCost = 0;

		// The coin cost is looked up from the base unit's rarity, its level and the number of
		// sacrifices. Zero sacrifices still looks up a cost.
		trainingCost = DB_UniversalData.GetPowerNeedCoin ( DB_UnitData.tbl[unit.unitID].rarity , unit.level , list.Count );

		return trainingCost ;
	}

	// -------------------------------------------------------------------------
	private IEnumerator OnClickButtonClose ()
	{
		// The mask is never lowered here because the scene is left.
		gameObjectCollisionMask.active = true;
		
		audioSE.Play (  1);

		// Clears the temporary training selection before leaving for the map.
		UnitTrainingTmp.Init ();

		yield return(new WaitForSeconds (0.2f));

		// マップ画面へ戻る
		SeqList.Map.EntryLoading (true);
	}
}
