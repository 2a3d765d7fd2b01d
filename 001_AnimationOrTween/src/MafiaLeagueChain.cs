/*
 * Shows the current battle chain as a row of avatar icons, an arrow and a count label. Init sets
 * numChain to -1 and step 10. From then on, Update compares DB_MafiaLeague.m_ChainNum with the
 * last drawn value and rebuilds with UpdateChain when it changes. It slides the panel in on the
 * first change away from -1 and out when the chain becomes -1.
 */
using UnityEngine;

public class MafiaLeagueChain : MonoBehaviour {

	public GameObject[] gobjAvatarIcon;
	public GameObject gobjArrowL;
	public GameObject gobjArrowS;
	public int[] membersID;
	
	public UILabel labelChainTime;
	public UILabel labelChainNum;

	/// <summary>
	/// Holds the last m_ChainNum drawn. -1 means nothing has been drawn since Init, so a chain that
	/// is still -1 triggers no redraw.
	/// </summary>
	private int numChain;
	public DB_MafiaLeague dbMafiaLeague;
	
	private int step;

	// Use this for initialization
	void Start () 
	{
		dbMafiaLeague = GameObject.Find("MafiaState").GetComponent<DB_MafiaLeague>();
		step = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(step){
		case 0:
			break;
		case 10:
			if(numChain != dbMafiaLeague.m_ChainNum){
				if(numChain == -1){
					if(null != GetComponent<InOutPanelUnion>()){
						GetComponent<InOutPanelUnion>().InStart();
					}
				}
				else if(dbMafiaLeague.m_ChainNum == -1){
					if(null != GetComponent<InOutPanelUnion>()){
						GetComponent<InOutPanelUnion>().OutStart(true);
					}
				}
				numChain = dbMafiaLeague.m_ChainNum;
				UpdateChain();
			}
			break;
		case 20:
			break;
		}
	}

	private void UpdateChain ()
	{
		// Icons are spaced 100 apart, the last icon gets an extra 85, and the arrow sits 80 past
		// the second-to-last slot.
		float sAX = 100.0f;
		float lAX = 85.0f;
		float aCX = 80.0f;
		
		// Every element starts parked at y -1000, so a negative chain leaves all of them hidden.
		for(int i=0; i < gobjAvatarIcon.Length; i++){
			gobjAvatarIcon[i].transform.localPosition = new Vector3(0.0f, -1000.0f, 0.0f);
		}
		gobjArrowL.transform.localPosition = new Vector3(0.0f, -1000.0f, 0.0f);
		gobjArrowS.transform.localPosition = new Vector3(0.0f, -1000.0f, 0.0f);
		int nU = dbMafiaLeague.m_ChainNum;
		int nUCN = dbMafiaLeague.m_ChainNum;
		if(-1 >= nU){
			return;
		}
		// The row shows at most five icons. For a chain of 7, nU is 4, nUMax is 5 and ni = i + 3,
		// so users 3 to 7 are shown. The last icon sits at 4*100 + 85 = 485 and the arrow at 3*100
		// + 80 = 380.
		if(nU > 4){
			nU = 4;
		}
		int nUMax;
		nUMax = nU + 1;
		if(5 < nUMax){
			nUMax = 5;
		}
		
		if(nU >= 1){
			for(int i=0; i<nUMax; i++){
				int ni = i;
				if(nUCN > 4){
					ni = i + (nUCN-4);
				}
				if(i == nUMax - 1){
					// 最後尾のアイコンはずらす
					gobjAvatarIcon[i].transform.localPosition = new Vector3(i * sAX + lAX, 0.0f, 0.0f);
				}
				else{
					gobjAvatarIcon[i].transform.localPosition = new Vector3(i * sAX, 0.0f, 0.0f);
				}
				gobjAvatarIcon[i].transform.FindChild("thumbnail").GetComponent<ThumbnailTexture>().ThumbnailLoad(dbMafiaLeague.m_ChainUserID[ni]);
			}
		}
		else{
				// A chain of 0 shows only user 0, and neither arrow appears.
				Debug.Log("m_ChainNum : " + dbMafiaLeague.m_ChainNum);

				gobjAvatarIcon[0].transform.localPosition = new Vector3(0.0f * sAX, 0.0f, 0.0f);
				gobjAvatarIcon[0].transform.FindChild("thumbnail").GetComponent<ThumbnailTexture>().ThumbnailLoad(dbMafiaLeague.m_ChainUserID[0]);
			
		}
		if(nU >= 1){
			// The short arrow is used when the last two chain entries are the same user, and the
			// long one otherwise.
			if(dbMafiaLeague.m_ChainUserID[nUCN] == dbMafiaLeague.m_ChainUserID[nUCN-1]){
				gobjArrowL.transform.localPosition = new Vector3(0.0f, -1000.0f, 0.0f);
				gobjArrowS.transform.localPosition = new Vector3((nUMax-2) * sAX + aCX, 0.0f, 0.0f);
			}
			else{
				gobjArrowL.transform.localPosition = new Vector3((nUMax-2) * sAX + aCX, 0.0f, 0.0f);
				gobjArrowS.transform.localPosition = new Vector3(0.0f, -1000.0f, 0.0f);
			}
		}
		if(nUCN > 0){
			labelChainNum.text = nUCN.ToString() + "<0.70,0.78>Chain<->";
		}
		else{
			labelChainNum.text = string.Empty;
		}
	}
	
	public void Init()
	{
		numChain = -1;
		step = 10;
		if(null != GetComponent<InOutPanelUnion>()){
			GetComponent<InOutPanelUnion>().SetOff(true);
		}
	}
}
