/*
 * Shows one recruiting family as a list row and reports clicks on its three buttons to a
 * configurable receiver. Init fills the labels and keeps the row's id; each button handler then
 * sends that id through Unity SendMessage, using the method name set for that button, to
 * SendMessageObj.
 */
using UnityEngine;

public class MafiaPanelOne : MonoBehaviour {

	public GameObject btnA;
	public GameObject btnB;
	public GameObject gobjCrown;
	public UILabel labelName;
	public UILabel labelLv;
	public UILabel labelNum;
	public UILabel labelCond;
	public UILabel labelOfferLv;
	public UILabel labelOfferAtm;
	public UILabel labelOfferExp;
	public UILabel labelMafiaOrGang;

	public GameObject SendMessageObj = null;
	public string SendFuncBtnA;
	public string SendFuncBtnB;
	public string SendFuncBtnName;
	
	/// <summary>
	/// Row index given to Init; it is the only argument sent with every button message.
	/// </summary>
	private int mId;
		
	//-----------------------------------------------
	
	
	/// <summary>
	/// Init
	/// </summary>
	public void Init(int id,string name,int Lv,int num,string strOfferLv,string strOfferAtm,string strOfferExp,int level){

		mId = id;
		
		labelName.text = name;
		labelLv.text = string.Empty;
		labelNum.text = Localize.GetString("MN_Affiliation") + "：" + num.ToString();
		
		// For language 0 the member-count label moves 50 units right of its current position, so
		// each further Init call adds another 50.
		if(Define.language == 0){
			labelNum.gameObject.transform.localPosition = 
				new Vector3(labelNum.gameObject.transform.localPosition.x + 50,
				labelNum.gameObject.transform.localPosition.y,
				labelNum.gameObject.transform.localPosition.z);
		}else{
			labelNum.gameObject.transform.localPosition = 
				new Vector3(labelNum.gameObject.transform.localPosition.x,
				labelNum.gameObject.transform.localPosition.y,
				labelNum.gameObject.transform.localPosition.z);
		}
		
		NGUICommon.SetStringWithScaleAuto(labelCond,Localize.GetString("MN_RecruitCondition") + "：",6);
		
		NGUICommon.SetStringWithScaleAuto(labelOfferLv,strOfferLv,5);
		NGUICommon.SetStringWithScaleAuto(labelOfferAtm,strOfferAtm,7);//雰囲気系の文字は少し小さめなので、、大きくなりがちなので小さめにする
		NGUICommon.SetStringWithScaleAuto(labelOfferExp,strOfferExp,10);
		
		// The level chooses the caption through MafiaSwitchingCommon with the other-family flag,
		// and the level number follows it here, since labelLv is cleared above.
		labelMafiaOrGang.text = MafiaSwitchingCommon.GetSwitchingData("MafiaRank",false, level) + "：" + Lv.ToString();
	}
	//-----------------------------------------------
	void OnButtonA () {
		Debug.Log("詳しく見る");
		// Nothing is sent when no receiver or method name is set, so an unwired row ignores the
		// click.
		if( SendMessageObj != null && !string.IsNullOrEmpty(SendFuncBtnA) ) {
			SendMessageObj.SendMessage(SendFuncBtnA, mId );
		}
	}
	
	void OnButtonB () {
		Debug.Log("OnButtonB");
		if( SendMessageObj != null && !string.IsNullOrEmpty(SendFuncBtnB) ) {
			SendMessageObj.SendMessage(SendFuncBtnB,mId);
		}
	}
	
	
	void OnButtonName () {
		if( SendMessageObj != null && !string.IsNullOrEmpty(SendFuncBtnName) ) {
			SendMessageObj.SendMessage(SendFuncBtnName,mId);
		}
	}
	
}
