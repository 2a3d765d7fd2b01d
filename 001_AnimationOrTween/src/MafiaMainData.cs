/*
 * Fills a profile panel's labels from one DB_MafiaState.MafiaInfo record and forwards a
 * comment-write click to the scene's MafiaStateMain. SetMainData is the only method that writes
 * the labels, so the panel keeps its old text until it is called. The isMyMafia flag chooses which
 * wording MafiaSwitchingCommon returns for the rank and family captions.
 */
using UnityEngine;


public class MafiaMainData : MonoBehaviour {
	
	
	public UILabel BossLevel;//ボスランク
	public UILabel MafiaLevel;//マフィアランク
	public UILabel FamilyNum;//ファミリー数
	public UILabel BPTotal;//築いた資源
	public UILabel Comment;//コメント
	public UILabel WinNum;//戦績
	public UILabel labelFamily = null;
	public UILabel labelBossRank = null;
	public UILabel labelMafiaRank = null;
	
	public GameObject gobjWriteBtn = null;
	
	public GameObject SendMessageObj = null;
	
	
	void Start () {
	}
	
	void Update () {
	}
	
	public void Init(){
		
	}

	/// <summary>
	/// Writes every label on each call; m_Lv drives both the shown mafia-rank number and, through
	/// MafiaSwitchingCommon, the three caption labels.
	/// </summary>
	public void SetMainData(DB_MafiaState.MafiaInfo mafiaInfo,bool isMyMafia){
		
		int level = mafiaInfo.m_Lv;
		
		//マフィアと族の切り替え
		labelMafiaRank.text = MafiaSwitchingCommon.GetSwitchingData("MafiaRank",isMyMafia, level );
		NGUICommon.SetStringWithScaleAuto(labelFamily,MafiaSwitchingCommon.GetSwitchingData("Family",isMyMafia, level ),5.0f);
		labelBossRank.text = MafiaSwitchingCommon.GetSwitchingData("BossRank",isMyMafia, level );
		
		//ボスランク
		MafiaLevel.text = "：" + mafiaInfo.m_Lv.ToString();
		// A negative boss rank gets an NGUI color tag in front of it; zero and above are shown
		// plainly.
		if(mafiaInfo.m_BossLv < 0){
			BossLevel.text = "：[ff5555]" + mafiaInfo.m_BossLv.ToString();//ボスランク
		}else{
			BossLevel.text = "：" + mafiaInfo.m_BossLv.ToString();//ボスランク
		}
		
		//ファミリー数
		FamilyNum.text = "：" +  mafiaInfo.m_FamilyNum.ToString() + "/" + mafiaInfo.m_FamilyMax.ToString();
		
		//コメント
		Comment.text = mafiaInfo.m_comment;
		
		//築いた資源
		Debug.Log("mafiaInfo.m_MPsum"+mafiaInfo.m_MPsum );
		if(mafiaInfo.m_MPsum <= 0 ){//稼ぎ始める極初期は、たまに築いた資源が0になっている
			BPTotal.text = "：0";
		}else{
			BPTotal.text = "：" + mafiaInfo.m_MPsum.ToString();
		}
		
		//戦績
		Debug.Log("mafiaInfo.m_WinNum"+mafiaInfo.m_WinNum );
		// Any count at or below zero prints as 0, so -2 wins shows as "：0 " followed by the
		// localized win word.
		if(mafiaInfo.m_WinNum <= 0 ){//初期だと戦績が０になっている
			WinNum.text = "：0 " + Localize.GetString("MN_Win");
		}else{
			WinNum.text = "：" + mafiaInfo.m_WinNum.ToString() + " " + Localize.GetString("MN_Win");
		}
		
		
	}

	/// <summary>
	/// The button is hidden by moving it 1000 units along x rather than deactivating it.
	/// </summary>
	public void SetWriteBtnEnable(bool enable){
		gobjWriteBtn.transform.localPosition = new Vector3(enable ? 0 : 1000,0,0);
	}
	
	//マフィアボス用:コメント入力
	private void OnBossCommentWrite(){
		// Looked up by object name on every click, so an object named MafiaStateMain with that
		// component must exist in the scene.
		GameObject go = GameObject.Find("MafiaStateMain");
		MafiaStateMain dbInside = go.GetComponent<MafiaStateMain>();
		//メッセージを投げる
		dbInside.SendMessage("OnBossCommentWrite");
		Debug.Log("OnBossCommentWrite");
	}
}
