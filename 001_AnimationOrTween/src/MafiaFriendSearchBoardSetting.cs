/*
 * Runs a list board of scout candidates through an integer step that Update advances once per
 * frame. Init sets step 1, which clears the rows. Step 5 then waits until this panel is on and
 * builds one row per entry of dbMafiaState.scoutFamily, and the board idles at step 10 until this
 * panel or the root panel reports step 30. The On… handlers move the step from outside the loop:
 * OnScoutOK leads to an invitation upload and a rebuild, and OnScoutName hands the screen to
 * MafiaInfos until OnFamilyInfoClose returns it. Start looks its references up by object name, so
 * those objects must already exist when it runs.
 */
using UnityEngine;

public class MafiaFriendSearchBoardSetting : MonoBehaviour {

    public  DB_MafiaState		dbMafiaState;
    public  MafiaFamilyInfoDownloadSub dbMafiaSub;
	public     InOutPanelUnion    iop_me;
	public     InOutPanelUnion    iop_root;
	public     InOutPanelUnion    iop_finfo;
	public     InOutPanelUnion    iop_minfo;
	public     MafiaInfos         mafiaInfos;
    public     GameObject         gobjBoard;
    public     GameObject         gobjInputComment;

	public     DialogInOut        dioScout;
    public     GameObject         box;
	public     GameObject         goPanelsRool;
	public     GameObject         goTemplateScout;
	public     GameObject         gobjScroll;
    public     UIScrollBar        scbA;
    public     UILabel            labelDialogScoutOK;
	public     InOutPanelUnion    iop_MainBoard;		// メインボード

	/// <summary>
	/// Row index chosen in OnScout and read again at step 50, so scoutFamily must still hold that
	/// index when the invitation is sent.
	/// </summary>
	private    int                indexMember;

	/// <summary>
	/// Values used here are 0, 1, 5, 6, 10, 20, 50, 51 and 60; any other value makes Update do
	/// nothing.
	/// </summary>
	int        step = 0;

	int	       numConditionMafiaNum;
	int	       numConditionMafiaLv0;
	int	       numConditionMafiaLv1;
	int	       numConditionAverageLv0;
	int	       numConditionAverageLv1;

        void Start()
    {
        // GameObject.Find returns null when no active object has that name, and GetComponent on it
        // would then throw.
        dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
        dbMafiaSub   = GameObject.Find("MafiaState").GetComponent<MafiaFamilyInfoDownloadSub>();
        mafiaInfos   = MafiaStateStartEnd.getMafiaInfos();

        GameObject mbi = GameObject.Find("MafiaMainBoard(Clone)");
        iop_MainBoard = mbi.GetComponent<InOutPanelUnion>();

		// The board stays idle until Init or one of the handlers changes the step.
		step = 0;
    }
	
	// Update is called once per frame
	void Update () {

        // メインループ
        switch (step) {
        case 0:                                     // 非表示期間
            break;
		case 1:										// パネル更新
			DeletePanel();
			step = 5;
			break;
		case 5:										// 表示
			// Rows are only built once the panel reports it is on, so step 5 can wait for several
			// frames.
			if (iop_me.IsOn()) {
				CreatePanel();
				step ++;
			}
			break;
		case 6:										// スクロール位置
			// Runs one frame after CreatePanel, which already set the same scroll value, so the
			// value is applied again after the new rows exist.
			scbA.scrollValue = 0.001f;
			step = 10;
			break;
        case 10:
            if( iop_me.GetStep() == 30 ) {			// 非表示
                step = 0;
            }
            // Both checks run in the same frame, so if both panels report 30 the later assignment
            // wins and the step becomes 20.
            if( iop_root.GetStep() == 30 ) {		// 復帰
                step = 20;
            }
            break;
            
        // Nothing in Update leaves step 20 or step 0; only Init, OnScoutCancel, OnScoutOK or
        // OnFamilyInfoClose move the board on from there.
        case 20:
            break;
            
        case 50:
            // スカウトボタン
            dbMafiaState.Invitation(dbMafiaState.scoutFamily[indexMember].m_UserID, "hello!");
            step ++;
            break;
        case 51:
            if (dbMafiaState.IsUploadFinish()) {
                step = 1;
            }
            break;
        case 60:
            if (iop_me.IsOn()) {
                GameObject anchor = GameObject.Find("MafiaStateMain");
                anchor.GetComponent<MafiaStateMain>().OnTelop();
                step = 0;
            }
            break;
        }
	
	}

	/// <summary>
	/// Entry point that starts the clear-and-build sequence; calling it again at any step restarts
	/// that sequence.
	/// </summary>
	public void	Init() {
		step = 1;
	}

    void CreatePanel() {
		// 古いのを削除
		DeletePanel();
        int num = 0;
        // z-fightハック
        Vector3 pos = new Vector3();
		// Puts the scroll view back at a fixed local y and sets the clip center y to 0 and the
		// clip height to 415, so every rebuilt list starts from the same view.
		pos = gobjScroll.transform.localPosition;
		pos.y = -76.57992f;
		gobjScroll.transform.localPosition = pos;
		Vector4 va = new Vector4();
		va = gobjScroll.GetComponent<UIPanel>().clipRange;
		va.y = 0;
		va.w = 415;
		gobjScroll.GetComponent<UIPanel>().clipRange = va;
        // メンバー人数
        if (dbMafiaState == null) {
            num = 0;
        }
        else    if (dbMafiaState.scoutFamily == null) {
            num = 0;
        }
        else {
            num = dbMafiaState.scoutFamily.Length;
        }
        // メンバーの数だけ、パネル作成
		int panelNum = 0;
        for (int i = 0; i < num; i ++) {
			// メンバー生成
			GameObject go = (GameObject)Instantiate(goTemplateScout);
			go.transform.parent        = goPanelsRool.transform;
			go.transform.localScale    = Vector3.one;
			// Rows are stacked 195 units apart downward, for example the third row (panelNum 2)
			// sits at y = -390.
			go.transform.localPosition = new Vector3(0.0f, -panelNum*195, 0.0f);
			MafiaFamilyOne mfone  = go.GetComponent<MafiaFamilyOne>();
			if (mfone) {
				mfone.Init(
					i       , 							// int           index
					1      , 							// int           buttonType
					0			,								// int           num
					dbMafiaState.scoutFamily[i].m_Lv       ,	// int           memberlv
					dbMafiaState.scoutFamily[i].m_MP       , 	// int           mp
					dbMafiaState.scoutFamily[i].m_Atk      ,	// int           atk
					dbMafiaState.scoutFamily[i].m_Def      ,	// int           def
					dbMafiaState.scoutFamily[i].m_Name     ,	// string        name
					dbMafiaState.scoutFamily[i].m_PostName ,	// string        postname
   					dbMafiaState.scoutFamily[i].m_BestUnit,		// int           bestUnit
					true, 					// bool   isNameBtn
                     dbMafiaState.scoutFamily[i].m_isScout  // bool   isScout
				);
			}
			panelNum ++;
		}
        scbA.scrollValue = 0.001f;
    }

	/// <summary>
	/// Destroy is deferred to the end of the frame, so old children stay in the hierarchy alongside
	/// the new rows until then.
	/// </summary>
	public void		DeletePanel() {
		foreach (Transform childTransform in goPanelsRool.transform) {
			Destroy(childTransform.gameObject);
		}
	}

    void OnGoMafia() {
		// Ignored unless the board is idling at step 10; otherwise it only forces a rebuild.
		if (step != 10) return;
		step = 1;
	}

	void OnGoGang() {
		if (step != 10) return;
		step = 1;
	}

	/// <summary>
	/// Leaves the step unchanged, so the list keeps idling at step 10 while the dialog is open.
	/// </summary>
	void OnScout(int id) {			// スカウト
		indexMember = id;
		dioScout.InStart();
        labelDialogScoutOK.text = "[00c4f8]" + dbMafiaState.scoutFamily[indexMember].m_Name;
	}

	void OnScoutCancel() {
		dioScout.OutStart();
		// Cancelling also rebuilds the list through step 1.
		step = 1;
	}

	void OnScoutOK() {
		dioScout.OutStart();
		step = 50;
	}

	void OnScoutName(int id) {			// 名前タップ
        // m_isScout is compared with 1 to get the bool flag; OnCloseMafiaFamilyInfo and
        // OnFamilyInfoClose become the close and back callbacks.
        mafiaInfos.StartFamilyInfoUser ( dbMafiaState.scoutFamily[id].m_aMafiaID, dbMafiaState.scoutFamily[id].m_UserID, true, OnCloseMafiaFamilyInfo, OnFamilyInfoClose , dbMafiaState.scoutFamily[id].m_isScout == 1);

		iop_me.OutStart(true);
        dioScout.OutStart();
        iop_MainBoard.OutStart(true);

        GameObject tel = GameObject.Find ( "MafiaStateMain" );
        // These calls take the telop and main board buttons away; OnFamilyInfoClose and step 60
        // bring them back.
        tel.GetComponent<MafiaStateMain>().OffTelop();
        GameObject main = GameObject.Find ( "MafiaStateMain" );
        main.GetComponent<MafiaStateMain>().SetMainBoardBtnOut();
        step = 0; //ここ必須 (やった瞬間フレーム落ちするので
    }

	void OnCloseMafiaFamilyInfo() {						// 組織情報を閉じる
		GameObject a = GameObject.Find("MafiaStateMain");
		a.SendMessage("OnCloseBtn");
	}
	void OnMafiaInfo(int index) {				// index番目の組織情報
		if (step != 10) return;
		// Reads recruitMafia rather than scoutFamily; the join mode is 1 when m_isLonely is set
		// and 2 otherwise.
		int id = dbMafiaState.recruitMafia[index].m_MafiaID;
		mafiaInfos.StartMafiaInfo(id, dbMafiaState.m_isLonely ? 1 : 2, OnCloseMafiaFamilyInfo, OnMafiaInfoClose,null,0);
		iop_me.OutStart(true);
	}

	void OnMafiaInfoClose() {
		iop_me.InStart(0, true);
	}

	void OnFamilyInfoClose() {
        iop_me.InStart(3 , true );
        iop_MainBoard.InStart();
		// Step 60 waits until this panel is on again before calling OnTelop and then goes idle at
		// step 0.
		step = 60;
        GameObject main = GameObject.Find ( "MafiaStateMain" );
        main.GetComponent<MafiaStateMain>().SetMainBoardBtnIn();
	}
}
