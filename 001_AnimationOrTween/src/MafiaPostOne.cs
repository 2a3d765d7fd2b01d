/*
 * One post row: Init sets the title, count, explanation and which action button shows, and the two
 * button handlers report the stored id to a configurable receiver via SendMessage.
 */
using UnityEngine;

public class MafiaPostOne : MonoBehaviour {

	public GameObject btnA;
	public GameObject btnB;
	public GameObject gobjCrown;
	public UILabel labelPostName;
	public UILabel labelExplain;
	public UILabel labelNum;

	public GameObject SendMessageObj = null;
	public string SendFuncA;
	public string SendFuncB;
	
	private int mId;
		
	//-----------------------------------------------
	
	
	/// <summary>
	/// Init
	/// </summary>
	public void Init(int id,int type,string name,string explain,int num,eButtonType buttontype){

		mId = id;
 		
		// Type 0 shows the name plainly; any other type puts an NGUI color tag in front, as
		// MafiaPostList does by passing 1.
		if(type == 0){
			labelPostName.text = name;
		}else{
			labelPostName.text = "[54b5ff]" + name;
		}
		
		// labelNum is optional; without it the count is simply not shown.
		if(labelNum){
			labelNum.text = "×" + num.ToString();
		}
		
		// Non hides both buttons and gives the explanation the larger limit of 24; Award and
		// Revoke show only btnA; any other value shows only btnB. Unassigned buttons are skipped.
		if(buttontype == eButtonType.Non){
			NGUICommon.SetStringWithScaleAuto(labelExplain,explain,24);
			if(btnA){
				btnA.SetActiveRecursively(false);
			}
			if(btnB){
				btnB.SetActiveRecursively(false);
			}
		}else if(buttontype == eButtonType.Award || buttontype == eButtonType.Revoke){
			NGUICommon.SetStringWithScaleAuto(labelExplain,explain,18.5f);
			if(btnA){
				btnA.SetActiveRecursively(true);
			}
			if(btnB){
				btnB.SetActiveRecursively(false);
			}
		}else{
			NGUICommon.SetStringWithScaleAuto(labelExplain,explain,18.5f);
			if(btnA){
				btnA.SetActiveRecursively(false);
			}
			if(btnB){
				btnB.SetActiveRecursively(true);
			}
		}
	}
	//-----------------------------------------------
	void OnButtonA () {
		if( SendMessageObj != null && !string.IsNullOrEmpty(SendFuncA) ) {
			SendMessageObj.SendMessage(SendFuncA, mId );
		}
	}
	//-----------------------------------------------
	void OnButtonB () {
		if( SendMessageObj != null && !string.IsNullOrEmpty(SendFuncB) ) {
			SendMessageObj.SendMessage(SendFuncB,mId);
		}
	}
	//-----------------------------------------------

	public enum eButtonType:int{
		Non = 0,
		Revoke = 1,
		Award = 2,
	}
	
}
