/*
 * Manages a two-choice toggle in a dialog and loads the player's offer settings into three popup
 * lists. InitDialog stores the DB_MafiaState and sets step 10. Update then requests the offer
 * data, waits for the download, fills the popups through UpdateDisp, and starts the DialogInOut
 * entry. SetSelect records the choice, and SetDisp moves the text and button objects on or off
 * screen and forwards the choice by SendMessage.
 */
using UnityEngine;

public class MafiaSelectBtn : MonoBehaviour {
	private DB_MafiaState dbMafiaState;
	public GameObject buttonAUp;
	public GameObject buttonBUp;
	public GameObject buttonADown;
	public GameObject buttonBDown;

	public GameObject textA;
	public GameObject textB;

	public GameObject SendMessageObj;
	public string SendFunc;
	
	private int type;
	private int step;
	public UIPopupListCustom popupLv;
	public UIPopupListCustom popupAtm;
	public UIPopupListCustom popupExp;
	
	//------------------------------------------------------------------------
	private void Start() {
		// Shows choice 0 at start. If SendMessageObj and SendFunc are set, the target is notified
		// of this initial choice too.
		SetSelect( 0 );
		step = 0;
	}
	//------------------------------------------------------------------------
	private void Update () {
		switch(step)
		{
		case 0:
			break;
		case 10:
			dbMafiaState.GetMyMafiaOfferData();
			step++;
			break;
		case 11:
			if (dbMafiaState.IsDownloadFinish()==true) {
				UpdateDisp();
				step++;
			}
			break;
		case 12:
			// Runs one frame after the popups are filled, so the entry starts only once they hold
			// the loaded data.
			base.gameObject.GetComponent<DialogInOut> ().InStart();
			step = 0;
			break;
		}
	}
	//------------------------------------------------------------------------
	public void SetSelect( int atype ) {
		type=atype;
		SetDisp();
	}
	public int GetSelect() {
		return type;
	}
	//------------------------------------------------------------------------
	public void SetDisp() {
		Vector3 val;
		val = new Vector3();
		
		// Type 0 shows text A, the down object of button A and the up object of button B. Any
		// other type mirrors this. Hidden objects are moved to x -1000 or -10000 instead of being
		// deactivated.
		if( type == 0 ) {
			val = textA.transform.localPosition;
			val.x = 0.0f;
			textA.transform.localPosition = val;
			
			val = textB.transform.localPosition;
			val.x = -1000.0f;
			textB.transform.localPosition = val;
			
			buttonAUp.transform.localPosition   = new Vector3( -10000.0f , 0 , 0 );
			buttonADown.transform.localPosition = new Vector3(       0.0f , 0 , 0 );
			buttonBUp.transform.localPosition   = new Vector3(       0.0f , 0 , 0 );
			buttonBDown.transform.localPosition = new Vector3( -10000.0f , 0 , 0 );
		} else {
			val = textA.transform.localPosition;
			val.x = -1000.0f;
			textA.transform.localPosition = val;
			
			val = textB.transform.localPosition;
			val.x = 0.0f;
			textB.transform.localPosition = val;
			
			buttonAUp.transform.localPosition   = new Vector3(       0.0f , 0 , 0 );
			buttonADown.transform.localPosition = new Vector3( -10000.0f , 0 , 0 );
			buttonBUp.transform.localPosition   = new Vector3( -10000.0f , 0 , 0 );
			buttonBDown.transform.localPosition = new Vector3(       0.0f , 0 , 0 );
		}
		if( SendMessageObj != null && !string.IsNullOrEmpty( SendFunc ) ) {
			SendMessageObj.SendMessage( SendFunc , type );
		}
	}
	//------------------------------------------------------------------------
	public void InitDialog( DB_MafiaState dstate ) {
		dbMafiaState = dstate;
		step = 10;
	}
	//------------------------------------------------------------------------
	public void UpdateDisp() {
		Debug.Log("Init PopUpList");
		popupLv.items.Clear();
		for(int LvCnt=0;LvCnt< dbMafiaState.m_OfferLevelTexts.Length;LvCnt++)
		{
			popupLv.items.Add(dbMafiaState.m_OfferLevelTexts[LvCnt]);
		}
		popupAtm.items.Clear ();
		for(int AtmCnt=0;AtmCnt< dbMafiaState.m_OfferAtmosphereTexts.Length;AtmCnt++)
		{
			popupAtm.items.Add(dbMafiaState.m_OfferAtmosphereTexts[AtmCnt]);
		}
		popupExp.items.Clear ();
		for(int ExpCnt=0;ExpCnt< dbMafiaState.m_OfferExperienceTexts.Length;ExpCnt++)
		{
			// Unlike the other two lists, experience texts pass through
			// NGUICommon.GetStringScaleAuto with the popup's font and x scale before being added.
			string tmpText=NGUICommon.GetStringScaleAuto(popupExp.font,dbMafiaState.m_OfferExperienceTexts[ExpCnt],popupExp.transform.localScale.x,8);
			popupExp.items.Add(tmpText);
		}
		// The stored IDs index the lists just filled, so each must be below the length of its text
		// array.
		popupLv.selection = popupLv.items[dbMafiaState.m_offerLevelID];
		popupAtm.selection = popupAtm.items[dbMafiaState.m_offerAtmosphereID];
		popupExp.selection = popupExp.items[dbMafiaState.m_offerExperienceID];
		int visibleID;
		// An m_isVisible of 0 selects choice 1, and any other value, such as 1, selects choice 0.
		if(dbMafiaState.m_isVisible==0) visibleID=1;
		else visibleID = 0;
		SetSelect(visibleID);
	}
	
	//------------------------------------------------------------------------
	private void OnBtnAOn() {
		SetSelect( 0 );
	}
	
	private void OnBtnBOn() {
		SetSelect( 1 );
	}
	
	private void OnBtnAOff() {
	}	
	
	private void OnBtnBOff() {
	}	
	
}
