/*
 * Builds the list of the player's family posts with a frame-stepped state machine. CreatePanel
 * clears the existing rows and sets step 10; Update then asks DB_MafiaState to check posts, waits
 * for the download to finish, and instantiates one template row per post under goPanelsRool.
 * OnIOPOn and OnIOPOff, received as messages, build and clear the list.
 */
using UnityEngine;

public class MafiaPostList : MonoBehaviour {
	public DB_MafiaState dbMafiaState;
	
	public GameObject goMemberTemplate;
	public GameObject goPanelsRool;
	
	public UILabel labelPostNum;

	private int step;
	//-----------------------------------------------
	void Start () {

		dbMafiaState = GameObject.Find("MafiaState").GetComponent<DB_MafiaState>();
		step = 0;
		
		
	}
	//-----------------------------------------------
	void Update () {

		// Step 0 is idle; only CreatePanel leaves it, and step goes back to 0 once the rows are
		// built.
		switch(step){
		case 0:
			break;
		case 10:
			dbMafiaState.ChkPost();
			step++;
			break;
		case 11:
			if(dbMafiaState.IsDownloadFinish()){
				
				int num = dbMafiaState.myMafiaPostNum;
				labelPostNum.text = Localize.GetString("POST_NowPostNum") + "：" + num.ToString();
				
		    	for(int i = 0 ; i < num ; i ++){
		    		// ローカル変数として宣言
		    		GameObject obj = Instantiate(goMemberTemplate) as GameObject;
		    		obj.transform.parent = goPanelsRool.transform;
		    		obj.transform.localScale = Vector3.one ;
		    		// Rows stack downward 135 units apart, so row 2 sits at y = -270.
		    		obj.transform.localPosition = new Vector3(0,-i*135,0);
		    		
		    		MafiaPostOne mpo = obj.GetComponent<MafiaPostOne>();
		    		if(mpo){
						mpo.Init(i,1,dbMafiaState.myMafiaPosts[i].displayName,
							dbMafiaState.myMafiaPosts[i].informationText,
							dbMafiaState.myMafiaPosts[i].m_maxNum,
							MafiaPostOne.eButtonType.Non);
					}
		    	}
		    	
				step = 0;
			}
			break;
		}
	}
	//-----------------------------------------------
	public void CreatePanel(){
		
		DeletePanel();
		step = 10;
	}
	//-----------------------------------------------
	public void DeletePanel(){
		foreach (Transform ct in goPanelsRool.transform) {
			Destroy(ct.gameObject);
		}
	}
	private void OnIOPOn() {
		CreatePanel();
	}
	private void OnIOPOff() {
		DeletePanel();
	}
	//-----------------------------------------------
}
