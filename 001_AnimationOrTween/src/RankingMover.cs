/*
 * Runs navigation on the ranking screen. A banner click picks a list (mode 0 total, 1 area, 2
 * weekly), plays the slide animations, resets to page 1 and starts the matching RankingDownload
 * coroutine. The category buttons switch the total list between the paged view and the user's own
 * position. Page buttons set rDown.pageNum and reload, and the back button reverses the
 * animations. Each handler calls StopAllCoroutines, which ends only coroutines started on this
 * component; the download and timeout coroutines run on RankingDownload. This mode is not
 * ActiveScrollItem's mode: area is 1 here but 2 there.
 */
using UnityEngine;

public class RankingMover : MonoBehaviour {
	public GameObject Banner0,Banner1,Banner2,RankingBoad,BackBtn,Category0,Category1,PageBtn0,PageBtn1,PageBtn2,PageBtn3,PageBtn4,PageBtnL,PageBtnR;

    private Animation Banner0Anim,Banner1Anim,Banner2Anim,RankingBoadAnim,BackBtnAnim,Category0Anim,Category1Anim;
	/// <summary>
	/// Found on the same GameObject; its alerts call back into OnclicBackBtn.
	/// </summary>
	private RankingDownload rDown;

	/// <summary>
	/// The selected list: 0 total, 1 area, 2 weekly. PageCommon and OnclicBackBtn switch on it.
	/// </summary>
	public int mode=0;
	/// <summary>
	/// 0 means the paged total list and 1 the user's own position. Only banner 0 and the category
	/// buttons read or set it.
	/// </summary>
	public int position=0;
	public AudioClip SE02,SE03,SE31,SE39,SE93;

	// Use this for initialization
	void Awake () {
		Banner0Anim = Banner0.GetComponent<Animation>();
		Banner1Anim = Banner1.GetComponent<Animation>();
		Banner2Anim = Banner2.GetComponent<Animation>();
		RankingBoadAnim = RankingBoad.GetComponent<Animation>();
		BackBtnAnim = BackBtn.GetComponent<Animation>();
		Category0Anim =Category0.GetComponent<Animation>();
		Category1Anim =Category1.GetComponent<Animation>();
		
		// The back button starts inactive until a banner opens a list.
		BackBtn.GetComponent<RankingBtn>().isUsed=false;
		
		rDown =GetComponent<RankingDownload>();
	}
	
	/// <summary>
	/// Looks up the GameObject named Ranking on every call and returns null when it is not in the
	/// scene.
	/// </summary>
	static public RankingMover GetInstance(){
		GameObject go = GameObject.Find ("Ranking");
		if (go != null) return go.GetComponent<RankingMover>();
		else return null;
	}
	
	/************************************************************/
	// Banner
	public void OnclicBanner0(){
		
		
		Banner0Anim.Play("Banner0Up");
		Banner1Anim.Play("Banner1Out");
		Banner2Anim.Play("Banner2Out");
		RankingBoadAnim.Play("RankingBoadUp");
		BackBtnAnim.Play("BackIn");
		// 戻るボタン発動
		BackBtn.GetComponent<RankingBtn>().isUsed=true;
		mode=0;
		
		StopAllCoroutines ();
		// The page is reset to 1 so that a page number left over from another list is not
		// requested.
		rDown.pageNum = 1;
		// position keeps the last category choice, so reopening the total list returns to that
		// view.
		if(position==0){
			StartCoroutine(rDown.getTotalRanking());
		}else{
			StartCoroutine(rDown.getTotalRankingMyMafiaPosition());
		}
		
		NGUITools.PlaySound(SE39);
		NGUITools.PlaySound(SE93);
	}
	
	public void OnclicBanner1(){
		
		Banner0Anim.Play("Banner0Out");
		Banner1Anim.Play("Banner1Up");
		Banner2Anim.Play("Banner2Out");
		RankingBoadAnim.Play("RankingBoadUp");
		BackBtnAnim.Play("BackIn");
		// 戻るボタン発動
		BackBtn.GetComponent<RankingBtn>().isUsed=true;
		
		mode=1;
		
		rDown.pageNum = 1;
		//その都道府県の総合ランキングは全国総合ランキングが前提のため
		//自所属順位にはいかせない
		StopAllCoroutines ();
		StartCoroutine(rDown.getAreaRanking());
		
		NGUITools.PlaySound(SE39);
		NGUITools.PlaySound(SE93);
		
	}
	
	public void OnclicBanner2(){
		Banner0Anim.Play("Banner0Out");
		Banner1Anim.Play("Banner1Out");
		Banner2Anim.Play("Banner2Up");
		RankingBoadAnim.Play("RankingBoadUp");
		BackBtnAnim.Play("BackIn");
		// 戻るボタン発動
		BackBtn.GetComponent<RankingBtn>().isUsed=true;
		
		mode=2;
		
		rDown.pageNum = 1;
		//その都道府県の総合ランキングは全国総合ランキングが前提のため
		//自所属順位にはいかせない
		StopAllCoroutines ();
		StartCoroutine(rDown.getWeaklyRanking());
		
		NGUITools.PlaySound(SE39);
		NGUITools.PlaySound(SE93);
	}
	
	/// <summary>
	/// Also serves as the close action for most ranking alerts. It re-enables the banners and stops
	/// the running fetch.
	/// </summary>
	public void OnclicBackBtn(){

		switch (mode){//-------------------------------
		case 0:
			Banner0Anim.Play("Banner0Down");
			Banner1Anim.Play("Banner1In");
			Banner2Anim.Play("Banner2In");
			RankingBoadAnim.Play("RankingBoadDown");
			BackBtnAnim.Play("BackOut");
			
			break;
			
		case 1:
			
			Banner0Anim.Play("Banner0In");
			Banner1Anim.Play("Banner1Down");
			Banner2Anim.Play("Banner2In");
			RankingBoadAnim.Play("RankingBoadDown");
			BackBtnAnim.Play("BackOut");
			
			break;
			
		case 2:
			Banner0Anim.Play("Banner0In");
			Banner1Anim.Play("Banner1In");
			Banner2Anim.Play("Banner2Down");
			RankingBoadAnim.Play("RankingBoadDown");
			BackBtnAnim.Play("BackOut");
			
			break;

		}
		
		Banner0.GetComponent<RankingBtn>().isUsed=true;
		Banner1.GetComponent<RankingBtn>().isUsed=true;
		Banner2.GetComponent<RankingBtn>().isUsed=true;
		
		StopAllCoroutines ();
		
		NGUITools.PlaySound(SE02);
		
		
	}
	
/************************************************************/	
	
	public void OnclicCategory0(){
		
		// ボタン2押せるように
		Category1.GetComponent<RankingBtn>().isUsed=true;
		
		Category0Anim.Play("Category0In");
		Category1Anim.Play("Category1Out");
		
		UISlicedSprite label0 = (Category0.transform.FindChild("Button")).GetComponent<UISlicedSprite>();
		label0.color = new Color(1,1,1,1);
		UISlicedSprite label1 = (Category1.transform.FindChild("Button")).GetComponent<UISlicedSprite>();
		label1.color = new Color(0.5f,0.5f,0.5f,1);
		
		position=0;
		
		rDown.pageNum = 1;
		
		StopAllCoroutines ();
		StartCoroutine(rDown.getTotalRanking());
		
		NGUITools.PlaySound(SE03);
		
	}
	
	public void OnclicCategory1(){
		
		// ボタン1押せるように
		Category0.GetComponent<RankingBtn>().isUsed=true;

		Category0Anim.Play("Category0Out");
		Category1Anim.Play("Category1In");
		
		UISlicedSprite label0 = (Category0.transform.FindChild("Button")).GetComponent<UISlicedSprite>();
		label0.color = new Color(0.5f,0.5f,0.5f,1);
		UISlicedSprite label1 = (Category1.transform.FindChild("Button")).GetComponent<UISlicedSprite>();
		label1.color = new Color(1,1,1,1);
		
		position=1;
		
		// pageNum is not reset here because the own-position request does not send it.
		StopAllCoroutines ();
		StartCoroutine(rDown.getTotalRankingMyMafiaPosition());
		
		NGUITools.PlaySound(SE03);
	}
	
	
/************************************************************/	
	// ページ切り替え
	public void OnclicPageBtn0(){
		// Each numbered button holds the page that setPageBtn gave it.
		rDown.pageNum=PageBtn0.GetComponent<RankingPageBtn>().pageNum;
		PageCommon();
	}

	public void OnclicPageBtn1(){
		rDown.pageNum=PageBtn1.GetComponent<RankingPageBtn>().pageNum;
		PageCommon();
	}
	public void OnclicPageBtn2(){
		rDown.pageNum=PageBtn2.GetComponent<RankingPageBtn>().pageNum;
		PageCommon();
	}
	public void OnclicPageBtn3(){
		rDown.pageNum=PageBtn3.GetComponent<RankingPageBtn>().pageNum;
		PageCommon();
	}
	public void OnclicPageBtn4(){
		rDown.pageNum=PageBtn4.GetComponent<RankingPageBtn>().pageNum;
		PageCommon();
		
	}
	/// <summary>
	/// There is no range check here. setPageBtn disables the left arrow on page 1 and the right
	/// arrow on the last page.
	/// </summary>
	public void OnclicPageBtnL(){
		rDown.pageNum--;
		PageCommon();
	}
	
	public void OnclicPageBtnR(){
		rDown.pageNum++;
		PageCommon();
	}
	
	/// <summary>
	/// Reloads the current list at rDown.pageNum. Mode 0 always reloads the paged total list; page
	/// buttons stay hidden in the own-position view.
	/// </summary>
	private void PageCommon(){
		StopAllCoroutines ();
		switch(mode){
		case 0:
			StartCoroutine(rDown.getTotalRanking());
			break;
		case 1:
			StartCoroutine(rDown.getAreaRanking());
			break;
		case 2:
			StartCoroutine(rDown.getWeaklyRanking());
			break;
		}
		NGUITools.PlaySound(SE31);
	}
	
}
