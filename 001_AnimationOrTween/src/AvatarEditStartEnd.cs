/*
 * Slides the avatar editor's panels in and out as a step machine driven by Update. A caller sets
 * one of the MODEn_INOUT flags or calls a start method. At step 0 the start method gathers the
 * panels, activates the editor object and moves to step 10. Steps 10 and 11 wait for thumbnails
 * and then for the player info download, hand the edit mode to the editor, and slide the panels in
 * over InOutTerm seconds. From step 20 the same flag, or AvaterEditEnd, slides them back out and
 * closes the editor.
 */
using UnityEngine;

public class AvatarEditStartEnd : MonoBehaviour {
	
	/// <summary>
	/// Position in the sequence: 0 idle, 10 and 11 loading, 18 sliding in, 20 open, 30 sliding out.
	/// </summary>
	private int step = 0;
	/// <summary>
	/// Slide time left: InOutTerm puts panels at their full MoveY offset, 0 puts them at y 0.
	/// </summary>
	private float timecounter;
	private int counter0;
	public GameObject AvatarEditManager;
	public GameObject[] InOutPanel2D;
	public GameObject[] InOutPanel3D;
	
	/// <summary>
	/// One-shot requests polled by Update and cleared the same frame; they act only at step 0 (open
	/// in mode 1, 0 or 2) or step 20 (close), and are dropped otherwise.
	/// </summary>
	public bool MODE1_INOUT=false;
	public bool MODE2_INOUT=false;
	public bool MODE3_INOUT=false;
	/// <summary>
	/// InOutTerm is the divisor in moveInOutPanels, so panels reach the full MoveY offset exactly
	/// when timecounter equals it.
	/// </summary>
	public float InOutTerm=0.5f;
	public float MoveY2D=-1000.0f;
	public float MoveY3D=-3.85f;

	/// <summary>
	/// Passed to SetEditMode once loading ends: 1 from AvaterEditStart, 0 from AvaterRegisterStart,
	/// 2 from AvaterShopStart.
	/// </summary>
	private int EditMode;

	public GameObject AvaterEditManagerPrefab;
	public DB_MafiaState			dbMafiaState;
	public MafiaFamilyInfoDownloadSub	dbMafiaSub;

	// for BGM
	public AudioBGM audioBGM;

	void Awake () {
		Localize.Init();
		Localize.LoadFile("LocalizeText_Avatar");
		Localize.LoadFile("LocalizeText_MafiaMenuCommon");
	}

	void Start () {
	
		step = 0;
		// Starting at the full term keeps panels at their out-of-view offset until a slide runs.
		timecounter = InOutTerm;

		if (null == InOutPanel2D)
			InOutPanel2D = new GameObject[2];
		
		if (null == InOutPanel3D)
		InOutPanel3D = new GameObject[1];

		AvatarEditManager = GameObject.Find ("AvatarEditManager");
		
			if( null == dbMafiaState ) {
				dbMafiaState = gameObject.AddComponent ("DB_MafiaState") as DB_MafiaState;
			}
		
			if( null == dbMafiaSub ) {
				dbMafiaSub  = gameObject.AddComponent ("MafiaFamilyInfoDownloadSub") as MafiaFamilyInfoDownloadSub;
			}

		audioBGM.Play(2);
	}
	
	// Update is called once per frame
	void Update () {

		if (MODE1_INOUT) {
			if (step == 0)
				AvaterEditStart();
			if (step == 20)
				AvaterEditEnd();
			
			MODE1_INOUT = false;
		}
		
		if (MODE2_INOUT) {
			if (step == 0)
				AvaterRegisterStart();
			if (step == 20)
				AvaterEditEnd();

			MODE2_INOUT = false;
		}
		
		
		if (MODE3_INOUT) {
			if (step == 0)
				AvaterShopStart();
			if (step == 20)
				AvaterEditEnd();

			MODE3_INOUT = false;
		}
		
			switch (step) {
				case 0: 
					break;
				// Requests the player info download only after the editor's thumbnails have
				// finished loading.
				case 10: 
					if ( AvatarEditManager.GetComponent<AvatarEditManager>().isThumbnailLoading() == false )
					{
						counter0=0;
						dbMafiaSub.LoadMyInfoStart();
						step++;
					}
					break;
				case 11: 
					if ( !dbMafiaSub.isLoadEnd() ) 
						break;
					
					// counter0 is set to 0 in step 10, so this branch normally proceeds on the
					// first frame the download has ended.
					if(counter0 > 0)
						counter0--;
					else 
					{
						step = 18;
						AvatarEditManager.GetComponent<AvatarEditManager>().SetEditMode(EditMode);
					}
					break;
					
				case 18: 
					timecounter -= Time.deltaTime;
					if (timecounter <= 0.0f) {
						timecounter = 0.0f;
						step = 20;
					}
					moveInOutPanels();
					break;
					
				case 20: 
					break;
						
				// Counts back up to InOutTerm, moving panels from y 0 to their full offset.
				case 30: 
					timecounter += Time.deltaTime;
					if (timecounter >= InOutTerm) {
						timecounter = InOutTerm;

						// アイテムエディットモード終了
						MenuCommon.CloseAvatarEdit();
						// The editor is closed and map loading is entered before step returns to
						// 0, where a new start request is accepted.
						SeqList.Map.EntryLoading( true );
						step = 0;
					}
					moveInOutPanels();
					break;

		}

	}
	

	/// <summary>
	/// Each found panel's y is timecounter / InOutTerm times its MoveY; with the defaults and
	/// timecounter 0.25 of 0.5, 2D panels sit at -500 and the 3D panel at -1.925. Empty slots are
	/// skipped.
	/// </summary>
	void moveInOutPanels() {

		float wf;
		
		wf = timecounter;

		// 2Dパネル移動
		for (int i = 0; i < InOutPanel2D.Length; i++) 
			if (InOutPanel2D[i]) 
				InOutPanel2D[i].transform.localPosition = new Vector3(0, wf*MoveY2D/InOutTerm, 0);
		// 3Dパネル移動
		for (int i = 0; i < InOutPanel3D.Length; i++) 
			if (InOutPanel3D[i]) 
				InOutPanel3D[i].transform.localPosition = new Vector3(0, wf*MoveY3D/InOutTerm, 0);
		
	}

	public void AvaterEditStart() {

		if (step == 0) {
			if (AvatarEditManager == null)
				AvatarEditManager = (GameObject)Instantiate (AvaterEditManagerPrefab);
			
			// InOutPanelへのセットを行う
			int cnt = 0;
			GameObject cao;
			
			// 2Dの設定
			cao = GameObject.Find("Root");
			// Root and Root2 fill the 2D slots in the order found, so if only Root2 exists it
			// lands in slot 0; both together need a two-slot array.
			if(cao)
				InOutPanel2D[cnt++] = cao;
			cao = GameObject.Find("Root2");
			if(cao)
				InOutPanel2D[cnt++] = cao;
			
			// 3Dの設定
			cao = GameObject.Find("Scale");
			if(cao)
				InOutPanel3D[0] = cao;
			
			
			// Resetting timecounter here means the step 18 slide always runs a full term from the
			// offset to 0.
			step = 10;
			timecounter = InOutTerm;
			EditMode = 1;
			AvatarEditManager.SetActiveRecursively (true);
		}
	}
	public void AvaterRegisterStart() {

		if (step == 0) {
			if (AvatarEditManager == null)
				AvatarEditManager =  (GameObject)Instantiate(AvaterEditManagerPrefab);
			
			// InOutPanelへのセットを行う
			int cnt = 0;
			GameObject cao;
			
			// 2Dの設定
			cao = GameObject.Find("Root");
			if(cao)
				InOutPanel2D[cnt++] = cao;
			cao = GameObject.Find("Root2");
			if(cao)
				InOutPanel2D[cnt++] = cao;
			
			// 3Dの設定
			cao = GameObject.Find("Scale");
			if(cao)
				InOutPanel3D[0] = cao;

			step = 10;
			timecounter = InOutTerm;
			EditMode = 0;
			AvatarEditManager.SetActiveRecursively(true);
		}
	}
	public void AvaterShopStart() {

		if (step == 0) {
			if (AvatarEditManager == null)
				AvatarEditManager =  (GameObject)Instantiate(AvaterEditManagerPrefab);
			
			// InOutPanelへのセットを行う
			int cnt = 0;
			GameObject cao;
			
			// 2Dの設定
			cao = GameObject.Find("Root");
			if(cao)
				InOutPanel2D[cnt++] = cao;
			cao = GameObject.Find("Root2");
			if(cao)
				InOutPanel2D[cnt++] = cao;
			
			// 3Dの設定
			cao = GameObject.Find("Scale");
			if(cao)
				InOutPanel3D[0] = cao;
			
			step = 10;
			timecounter = InOutTerm;
			EditMode = 2;
			AvatarEditManager.SetActiveRecursively(true);
		}
	}
	
	public void AvaterEditEnd() {
		if (step == 20) {
			step = 30;
			// Starting the count at 0 makes the step 30 slide begin from the panels' in-place
			// position.
			timecounter = 0;
		}
	}
	
	public int GetStep() {
		return step;
	}

}
