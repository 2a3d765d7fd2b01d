/*
 * Edits the family's bonus-share mode through the two-choice MafiaSelectBtn on the same object.
 * Init shows the stored mode, and OnOK queues step 10, which uploads the selected mode through
 * ShareMode. Step 11 waits for the upload, caches the mode in myMafia and sends OnShareTypeOK to
 * MafiaStateMain. OnCancel sends the same message without uploading.
 */
using UnityEngine;

public class MafiaAdminShare : MonoBehaviour {

    public DB_MafiaState dbMafiaState;
    GameObject gobjMafiaStateMain;
    int step;
	// Use this for initialization
	void Start () {
        step = 0;
        dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
        gobjMafiaStateMain = GameObject.Find("MafiaStateMain");
	}
	
	// Update is called once per frame
	void Update () {
        switch (step)
        {
            case 0:
                break;

            case 10:
                // 出資生徒提出設定
                dbMafiaState.ShareMode(BtnToMode(GetComponent<MafiaSelectBtn>().GetSelect()));
                step = 11;
                break;
            case 11:
                if (dbMafiaState.IsUploadFinish())
                {
                    // The cached mode is updated only after the upload finished.
                    dbMafiaState.myMafia.m_bonusShare = BtnToMode(GetComponent<MafiaSelectBtn>().GetSelect());
                    if (gobjMafiaStateMain)
                    {
                        gobjMafiaStateMain.SendMessage("OnShareTypeOK");
                    }
                    step = 0;
                }
                break;
        }
	}

    public void Init()
    {
        GetComponent<MafiaSelectBtn>().SetSelect(ModeToBtn(dbMafiaState.myMafia.m_bonusShare));
    }

    void OnOK()
    {
        step = 10;
    }

    void OnCancel()
    {
        if (gobjMafiaStateMain)
        {
            gobjMafiaStateMain.SendMessage("OnShareTypeOK");
        }
        step = 0;
    }

    /// <summary>
    /// Button 0 maps to mode 1 and any other button to mode 0. ModeToBtn mirrors this, so mode 1
    /// shows button 0 and mode 0 shows button 1.
    /// </summary>
    int BtnToMode(int btn)
    {
        return (btn == 0) ? 1 : 0;
    }

    int ModeToBtn(int mode)
    {
        return (mode == 0) ? 1 : 0;
    }

}
