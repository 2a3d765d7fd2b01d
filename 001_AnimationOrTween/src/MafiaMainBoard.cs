/*
 * Fills the header board for one organization with its name, boss name and league rank. It shows
 * either the gang board or the mafia board by moving one to x = 1000 and the other to x = 0.
 * SetLeagueOpen places the red and blue league markers and the cover, and a board for another
 * organization keeps the league controls closed.
 */
using UnityEngine;

public class MafiaMainBoard : MonoBehaviour
{
    public GameObject LeagueCover;
    public GameObject LeagueRed;
    public GameObject LeagueBlue;
    public UILabel    MafiaName;
    public UILabel    BossName;
    public UILabel    RankNum;
    public UILabel    OutBreakTime;

	bool              otherMafia;

    public GameObject gobjGangBoard;
    public GameObject gobjMafiaBoard;
	
	// Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
    void Update()
    {
	
    }
    
    public void Init() {

    }
    
    public void SetMainBoardData(DB_MafiaState.MafiaInfo mafiaInfo, bool isMyMafia = true ,bool isEnableLeagueButton = true) {
		Debug.Log("MafiaLevel : " + mafiaInfo.m_Lv);
		Debug.Log("Comment : " + mafiaInfo.m_comment);
        Debug.Log("m_LeagueOrder : " + mafiaInfo.m_LeagueOrder);
        MafiaName.text = mafiaInfo.m_Name;
        BossName.text  = mafiaInfo.m_BossName;
        // 順位
        if(mafiaInfo.m_LeagueOrder <= 0){
            RankNum.text   = "-";
        }else{
            string opt = MafiaSwitchingCommon.GetSwichingRankOpt(mafiaInfo.m_LeagueOrder);
            RankNum.text   = mafiaInfo.m_LeagueOrder.ToString() + opt;
        }
		
        // The player's own organization uses the stored isMafia flag; any other organization is
        // judged by whether its level reaches MafiaRankUpLevel.
        bool isMyLvMore = isMyMafia ? GameResData.mafiaData.isMafia : (mafiaInfo.m_Lv >= GameResData.MafiaData.MafiaRankUpLevel);
        Vector3 tmp = new Vector3();
		tmp = gobjGangBoard.transform.localPosition;
		tmp.x = isMyLvMore ? 1000 : 0;
		gobjGangBoard.transform.localPosition = tmp;
		tmp = gobjMafiaBoard.transform.localPosition;
		tmp.x = isMyLvMore ? 0 : 1000;
		gobjMafiaBoard.transform.localPosition = tmp;
        LeagueCover.SetActiveRecursively(!isEnableLeagueButton);
		// Remembered so that later SetLeagueOpen calls keep the league controls closed for another
		// organization.
		otherMafia = !isEnableLeagueButton;
		if(otherMafia){
			SetLeagueOpen(false);
		}
		// 親分子分表記置き換え
		MafiaSwitchingCommon.SendMessageLocalize( transform , isMyLvMore );
	}
    
    public void SetLeagueOpen(bool isOpen) {
		// A foreign organization or a locked league menu moves both markers off to x = 1000 and
		// shows the cover, whatever isOpen says.
		if(otherMafia || !GameResData.MenuBtnUnlock[(int)GameResData.GameResource.MenuBtnKind.LEAGUE]){
			LeagueRed.transform.localPosition = new Vector3(1000,0,0);
			LeagueBlue.transform.localPosition = new Vector3(1000,0,0);
			LeagueCover.SetActiveRecursively(true);
			return;
		}
       // Open shows the red marker and closed shows the blue one, and the cover is hidden in both
       // cases.
       if (isOpen) {
            LeagueRed.transform.localPosition = Vector3.zero;
            LeagueBlue.transform.localPosition = new Vector3(1000,0,0);
            LeagueCover.SetActiveRecursively(false);
        } else {
            LeagueRed.transform.localPosition = new Vector3(1000,0,0);
            LeagueBlue.transform.localPosition = Vector3.zero;
            LeagueCover.SetActiveRecursively(false);
        }
    }
    
    public void SetOutBreakTime(string time) {
        
        OutBreakTime.text = time;
    }

    void OnGoLeague() {
		GameObject anchor = GameObject.Find("MafiaStateMain");
		// Does nothing when MafiaStateMain cannot be found.
		if(anchor != null){
			SeqList.MafiaLeague.EntryLoading(true);
			anchor.GetComponent<MafiaStateMain>().SetWebViewEnable(false);
			anchor.GetComponent<MafiaStateMain>().OnLeagueWebViewEnd();
		}
    }

   
	public void OnBossName() {
		Debug.Log("OnBossName()");
	}
}
