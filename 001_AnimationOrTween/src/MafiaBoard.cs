/*
 * Shows the family member bulletin board in a web view placed between two marker transforms, and
 * lets the user post to it. SetInitStep starts step 1, which waits for the DB download or 120
 * frames. Step 2 waits until this panel and the board panel are both fully on, then opens the
 * view, and step 10 ends the view once this panel's in/out state reaches OFF. Posting goes through
 * steps 30-31: the input label text is sent, then the result code picks either an error dialog or
 * the success path, which reloads the page. setMode decides which panel Init shows and whether
 * cancel or confirm hands the web view back to MafiaStateMain.
 */
using UnityEngine;

public class MafiaBoard : MonoBehaviour {

    public DB_MafiaState dbMafiaState;

    public MafiaWebView mWebView;
    public Transform webviewLeftUp;
    public Transform webviewRightBottom;

    public InOutPanelUnion iop_me;

    public GameObject gobjBoard;
    public GameObject gobjInputComment;
	private InOutPanelUnion iop_board;
	private InOutPanelUnion iop_input;
    string Url = string.Empty;
    public GameObject gobjBackText;

    public DialogInOut dioCommentSendOK;
    public DialogInOut dioCommentWright;
    public DialogInOut dioCommentNgWord;
    public UILabel      labelInputText;
    int step;
    public Dialog dialog;
    System.Action actionReturn;
    public GameObject gobjBG;

    /// <summary>
    /// Counts the Update calls spent in step 1; only Start resets it.
    /// </summary>
    int timeOut;
    int setMode;
    /// <summary>
    /// Values for setMode: 0 shows the board first, and 1 shows the comment input first.
    /// </summary>
    public static class boardType { public const int Normal = 0; public const int Comment = 1; }

    public AudioClip SE93;

    // Use this for initialization
	void Start () {
        // The board URL is built once from the user ID with type=1 and reused by StartView and
        // UpdateView.
        Url = defineURL.GANG_BBS_MEMBERREAD + "?uid=" + GangJalsato.GetUserID() + "&type=1";

        iop_board = gobjBoard.GetComponent<InOutPanelUnion>();
        iop_input = gobjInputComment.GetComponent<InOutPanelUnion>();
        GameObject gobjMafiaState = GameObject.Find("MafiaState");
        if (gobjMafiaState != null)
        {
            dbMafiaState = gobjMafiaState.GetComponent<DB_MafiaState>();
        }
        
        step = 0;
        timeOut = 0;
	}
	
	// Update is called once per frame
	void Update () {
        switch (step)
        {
            case 0:
                break;
            case 1:
                if (dbMafiaState.IsDownloadFinish())
                {
                    step = 2;
                }
                ++ timeOut;
                // After 120 Update calls in step 1, the board opens even if the download has not
                // finished.
                if (timeOut > 120)
                {
                    // テキトー対策
                    step = 2;
                }
                break;
            case 2:
                // The web view is started only once both panels have finished coming in.
                if(iop_me.IsOn()
                && iop_board.IsOn())
                {
                    StartView();
                    step = 10;
                } 
                break;
            case 10:
                // Once this panel is fully out, the web view is closed and the machine goes idle.
                if (iop_me.GetStep() == (int)InOutStep.OFF)
                {
                    EndView();
                    step = 0;
                }
                break;
            case 20:
                break;
            case 30:
                // 書き込む
                dbMafiaState.SetMemberBBS (labelInputText.text);
                ++step;
                break;
            case 31:
                if (dbMafiaState.IsUploadFinish())
                {
                    Debug.Log("setMode:" + setMode);
                    // Code 11 opens an error dialog whose OK closes the whole screen, and it also
                    // hides the writing window. Code 13 shows the NG-word dialog and leaves the
                    // writing window open. Both paths advance to step 32, which no case handles,
                    // so the machine waits there until another call sets the step.
                    if (dbMafiaState.m_retMake == 11)
                    {
                        dialog.Init(Localize.GetString("MN_RemoveErrorText00"), "OK",
                            NotMafiaDialogOK,
                            null);
                        dialog.Open();
                        dioCommentWright.OutFast();

                        ++step;
                        break;
                    }
                    if (dbMafiaState.m_retMake == 13)
                    {
                        dioCommentNgWord.InFast();

                        ++step;
                        break;
                    }

                    // On success the sound plays, the sent dialog opens, MafiaStateMain is told to
                    // refresh its web view, and the board URL is reloaded.
                    NGUITools.PlaySound(SE93);
                    dioCommentSendOK.InFast();
                    dioCommentWright.OutFast();

                    GameObject mafuyuGO = GameObject.Find("MafiaStateMain");
                    if (mafuyuGO != null)
                    {
                        mafuyuGO.SendMessage("OnUpdateWebView");
                    }
                    UpdateView();
                    ++step;
                }
                break;
        }
	}

    /// <summary>
    /// OK callback of the removal-error dialog. It slides this panel out, ends the web view and
    /// asks MafiaStateMain to rebuild the family state.
    /// </summary>
    void NotMafiaDialogOK()
    {
        // 画面を閉じる
        iop_me.OutStart ();
        mWebView.EndWebView();
        GameObject mafuyuGO = GameObject.Find("MafiaStateMain");
        if (mafuyuGO != null)
        {
            mafuyuGO.SendMessage("OnSetNewMafiaState");
        }
    }

    public void Init()
    {
		// Mode 0 shows the board panel, and any other value shows the input panel instead.
		if(setMode == 0) {
			iop_board.SetOn();
			iop_input.SetOff ();
		}
		else {
			iop_board.SetOff();
			iop_input.SetOn ();
		}
    }

    public void SetInitStep()
    {
        step = 1;
    }

    public void SetMode(int mode)
    {
        setMode = mode;
    }

    // 背景をON/OFF
    public void SetBgOnOff(bool onoff)
    {
        gobjBG.SetActiveRecursively(onoff);
    }

    public void StartView()
    {
        mWebView.StartWebView(webviewLeftUp.position, webviewRightBottom.position, Url);
        Debug.Log("MafiaBoard StartView");
    }

    public void UpdateView()
    {
        mWebView.LoadUrl(Url);
    }

    public void EndView()
    {
        mWebView.EndWebView();
        Debug.Log("MafiaBoard EndView");
    }

    void OnInputComment()
    {
        // The web view is ended while writing, and the hint text stays visible until OnInputStart
        // hides it.
        dioCommentWright.InStart();

        Debug.Log("OnInputComment");
        gobjBackText.SetActiveRecursively(true);
        labelInputText.text = string.Empty;
        mWebView.EndWebView();
    }

    public void SetReturnFunc(System.Action f)
    {
        actionReturn = f;
    }

    void OnReturn()
    {
        Debug.Log("OnReturn");
        // Nothing happens unless a return callback was set. With a callback, the callback runs
        // first, then the panel slides out and the view ends.
        if (actionReturn != null) {

            actionReturn();
            iop_me.OutStart();
            mWebView.EndWebView();
        }
    }

	void OnCloseBtn() {
		// Step 20 is a parked state with no action, so step 10's auto-close check no longer runs
		// after the view has been closed here.
		step = 20;
		EndView ();
	}

    void OnCommentCancel()
    {
        dioCommentWright.OutFast();
        step = 0;
        Debug.Log("setMode:" + setMode);
        // In mode 1 the web view is handed back to MafiaStateMain and the machine parks at step
        // 20. Otherwise the board view restarts here. Both paths clear the input label and the
        // writing window text.
        if (setMode == 1)
        {
			GameObject maGO = GameObject.Find("MafiaStateMain");
			if (maGO != null)
			{
				maGO.SendMessage("OnStartWebView");
			}
            step = 20;
        }
        else
        {
            StartView();
        }

        labelInputText.text = string.Empty;
        dioCommentWright.GetComponent<MafiaWritingWindow>().textArea.text = string.Empty;
    }

    void OnCommentUpload()
    {
        // Ignored while a post is being sent, and a send starts only when the writing window
        // reports isSubmit.
        if (step == 30
         || step == 31)
        {
            return;
        }
        if (dioCommentWright.GetComponent<MafiaWritingWindow>().isSubmit)
        {
            step = 30;
        }
    }

    void DialogOK()
    {
    }

    void OnCommentUploadOK()
    {
        // ギャング掲示板を再表示
        iop_board.InStart();
        dioCommentSendOK.OutStart();
        // Step 1 reruns the download wait and reopens the board once the panels are on. Mode 1
        // overrides this with step 20 and returns the view to MafiaStateMain.
        step = 1;
        if (setMode == 1)
        {
			GameObject maGO = GameObject.Find("MafiaStateMain");
			if (maGO != null)
			{
				maGO.SendMessage("OnStartWebView");
			}
            step = 20;
			Debug.Log("setMode = 1");
        }
        labelInputText.text = string.Empty;
        dioCommentWright.GetComponent<MafiaWritingWindow>().textArea.text = string.Empty;
    }

    void OnInputStart()
    {
        gobjBackText.SetActiveRecursively(false);
    }

    void OnCloseMafiaAll()
    {
        EndView();
    }

    void OnCommentNgWord()
    {
        dioCommentNgWord.OutFast();
    }
}
