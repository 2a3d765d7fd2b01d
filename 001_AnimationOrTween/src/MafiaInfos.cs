/*
 * Routes requests to the organization info panel (MafiaInfoSetting) and the user family info panel
 * (MafiaFamilyInfo). Each Start call shows its panel, passes the parameters and callbacks to the
 * panel's component, and shows the matching back button only when a back callback is given. Start
 * hides the backgrounds and buttons and creates the main board and data boards from Resources when
 * none is assigned or present in the scene, copying UI_Root's position and scale onto them.
 */
using UnityEngine;
using System;

public class MafiaInfos : MonoBehaviour {

    public     InOutPanelUnion    iop_mafiaInf;
    public     InOutPanelUnion    iop_familyInf;
    
    public GameObject gobjCloseBtn;
    public GameObject gobjBackBtnMafia;
    public GameObject gobjBackBtnFamily;
    public GameObject gobjBGF;
    public GameObject gobjBGM;

    public InOutPanelUnion iop_MafiaData;
    public InOutPanelUnion iop_MainBoard;


	public GameObject	 UI_Root;
   	/// <summary>
   	/// After Start this holds a scene instance, not the prefab asset; InitRootPosition and
   	/// SetPosition do nothing while it is null.
   	/// </summary>
   	public GameObject	 prefabMainBoard = null;
   	public GameObject	 prefabMafiaData = null;
    
    System.Action callbackCloseBtn;
    System.Action callbackReturnBtn;
    
    int                  mainStat;
	
	void Awake(){
		Localize.LoadFile ( "LocalizeText_MafiaMenuCommon" );
	}
    
    // Use this for initialization
    void Start () {
        gobjBGM.SetActiveRecursively(false);
        gobjBGF.SetActiveRecursively(false);
        gobjCloseBtn.SetActiveRecursively(false);
        gobjBackBtnMafia.SetActiveRecursively(false);
        gobjBackBtnFamily.SetActiveRecursively(false);
        // If a clone already exists but the field is unassigned, nothing is created and
        // iop_MainBoard stays null; StartMafiaInfo and SetMafiaData skip null boards.
        if ((iop_MainBoard == null) &&
			(GameObject.Find("MafiaMainBoard(Clone)") == null)) {
			prefabMainBoard = (GameObject)Instantiate(
				Resources.Load("Prefabs/MafiaMainBoard"));
			iop_MainBoard = prefabMainBoard.GetComponent<InOutPanelUnion>();
			prefabMainBoard.transform.localPosition = UI_Root.transform.localPosition;
			prefabMainBoard.transform.localScale = UI_Root.transform.localScale;
        }        
        // Lets the positioning methods work when the board was assigned instead of created here;
        // the data board has no such step.
        if ((prefabMainBoard == null) && (iop_MainBoard != null)) {
			prefabMainBoard = iop_MainBoard.gameObject;
        }
        if ((iop_MafiaData == null) &&
			(GameObject.Find("MafiaMainData(Clone)") == null)) {
			prefabMafiaData = (GameObject)Instantiate(
				Resources.Load("Prefabs/MafiaMainData"));
			iop_MafiaData = prefabMafiaData.GetComponent<InOutPanelUnion>();
			prefabMafiaData.transform.localPosition =UI_Root.transform.localPosition;
			prefabMafiaData.transform.localScale = UI_Root.transform.localScale;
        }
	}

	public void InitRootPosition(){
		if(prefabMainBoard == null){ return; }
		prefabMainBoard.transform.localPosition = UI_Root.transform.localPosition;
		prefabMainBoard.transform.localScale = UI_Root.transform.localScale;
	}
	public void SetPosition(Vector3 trans){
		if(prefabMainBoard == null){ return; }
		prefabMainBoard.transform.localPosition =trans;
	}

	// Update is called once per frame
	void Update () {
	}
    
    /// <summary>
    /// The panel is told to come in before its settings are passed. initMode defaults to 0, and
    /// funcJoin may be null because MafiaInfoSetting checks it.
    /// </summary>
    public void StartMafiaInfo(int MafiaID, int JoinButtonMode ,System.Action funcClose, System.Action funcBack,System.Action funcJoin,int initMode = 0) {
        iop_mafiaInf.InStart();
		iop_mafiaInf.GetComponent<MafiaInfoSetting>().SetMafiaId(MafiaID);
        iop_mafiaInf.GetComponent<MafiaInfoSetting>().SetJoinReqButtonMode(JoinButtonMode,funcJoin);
        iop_mafiaInf.GetComponent<MafiaInfoSetting>().SetCloseCallback(funcClose);
        iop_mafiaInf.GetComponent<MafiaInfoSetting>().SetBackCallback(funcBack);
        gobjBackBtnMafia.SetActiveRecursively((funcBack != null));
		iop_mafiaInf.GetComponent<MafiaInfoSetting>().SetInitMode(initMode);
		if(iop_MainBoard != null){
		iop_MainBoard.InStart();}
		if(iop_MafiaData != null){
		iop_MafiaData.InStart();}
		// Deactivates the write button panel if one exists in the scene.
		GameObject bufferObj = GameObject.Find("Panel(Button_Write)");
		if(bufferObj != null){
			bufferObj.SetActiveRecursively(false);	
		}
    }

	public void StartFamilyInfoUser(int MafiaID, string userID , bool ScoutButton , System.Action funcClose, System.Action funcBack,bool isScout = true) {
        iop_familyInf.InStart();
		// Always opens the family info in mode 1, with the scout button flag and the scout state
		// passed through.
		iop_familyInf.GetComponent<MafiaFamilyInfo>().SetParamUser(1, MafiaID, userID, ScoutButton , isScout );
		iop_familyInf.GetComponent<MafiaFamilyInfo>().SetCloseBtnCallback(funcClose);
        iop_familyInf.GetComponent<MafiaFamilyInfo>().SetBackBtnCallback(funcBack);
        gobjBackBtnFamily.SetActiveRecursively((funcBack != null));
		Debug.Log("StartFamilyInfoUser");
	}
    
    public void BGOnOff(bool onoff) {
        // Hides the backgrounds by zero scale rather than deactivation, so their objects stay
        // active.
        gobjBGF.transform.localScale = onoff ? Vector3.one : Vector3.zero;
        gobjBGM.transform.localScale = onoff ? Vector3.one : Vector3.zero;
    }
    
    public void SetMafiaData(DB_MafiaState.MafiaInfo mafiaInfo, bool isMyMafia = true ,bool isEnableLeagueButton = true) {
        if(iop_MainBoard != null){
        iop_MainBoard.GetComponent<MafiaMainBoard>().SetMainBoardData(mafiaInfo,isMyMafia , isEnableLeagueButton);}
        if(iop_MafiaData != null){
        iop_MafiaData.GetComponent<MafiaMainData>().SetMainData(mafiaInfo,isMyMafia);}
    }
}
