/*
 * Fetches ranking lists from the server and fills the NGUI scroll panel, page buttons and period
 * label with them. Each of the four get… coroutines hides the panels, hands DB_Download a URL, an
 * optional page parameter and a success/failure callback pair, runs the timeout counter beside the
 * download and waits for DLMain. A success callback reads rankingData, startTime and endTime, plus
 * maxPage or myMafiaID, then calls ActiveScrollItem with a mode from 0 to 3 and setPeriod. A
 * failure callback opens AlertDialog. RankingMover writes pageNum before starting a coroutine, and
 * pageMax and myMafiaID carry over between calls.
 */
using UnityEngine;
using System;
using System.Collections;

public class RankingDownload : MonoBehaviour {	
	public GameObject ScrollPanel;
	public GameObject PageBtn;
	public GameObject Period;
	public GameObject dialog;
	/// <summary>
	/// One downloader is shared by all four requests, and IsDownloadFinish reports on it.
	/// </summary>
	private DB_Download dbDownload = new DB_Download();
	// 値はRankingMoverクラスで指定する
	public int pageNum= 1;
	/// <summary>
	/// Last page number sent by the server. The total, area and weekly callbacks set it, and
	/// setPageBtn reads it to limit the arrows and the five-button window; the own-position request
	/// leaves it unchanged.
	/// </summary>
	private int pageMax;
	/// <summary>
	/// The user's own mafiaID. Only the own-position callback sets it, and ActiveScrollItem
	/// compares each row's mafiaID with it to find the row to scroll to.
	/// </summary>
	private int myMafiaID;
	public AudioBGM audio;

	void Start () {
		audio.Play (7);
	}

	// Update is called once per frame
	void Update () {
	}
	
	/********************************************************
	 * 総合ランキング
	 ********************************************************/
	// 更新開始
	public IEnumerator getTotalRanking() {
		// Hides the list, page buttons and period recursively, so only what the callback turns
		// back on shows again.
		setPanelActive(false);
		string urlStr =  defineURL.GANG_RANKING_GET_TOTAL;
		Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("page", pageNum);
		// Passes the page parameter and the callback pair that DLMain calls when the request ends.
		dbDownload.DLStart(urlStr, hashTable, DownloadEndSuccessTotal, DownloadEndFailureTotal);
		// The timeout counter runs as its own coroutine beside the download, and this coroutine
		// waits on the download.
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}
	// 更新成功
	public void DownloadEndSuccessTotal(Hashtable hashTbl) {
		// 消すな
		Debug.Log("**** Download EndSuccess getTotalRanking : END ");
		// A missing maxPage, startTime or endTime key yields null, and ToString on it throws
		// before anything is drawn.
		ArrayList array = (ArrayList)hashTbl["rankingData"];
		pageMax = int.Parse(hashTbl["maxPage"].ToString());
		ResultLogger.logArraylist(array);
		ActiveScrollItem(array,0);
		string start = hashTbl["startTime"].ToString();
		string end = hashTbl["endTime"].ToString();
		setPeriod(start,end);
	}
	// 更新失敗
	public void DownloadEndFailureTotal(int errCode) {
		// 消すな
		Debug.Log("!!!! Download EndFailure getTotalRanking !!!! errCode = "+errCode);
		
		// The error code picks the alert text and close action.
		AlertDialog(errCode,0);

	}
	
	
	/********************************************************
	 * 自分の順位
	 ********************************************************/
	// 更新開始
	public IEnumerator getTotalRankingMyMafiaPosition() {
		setPanelActive(false);
		string urlStr =  defineURL.GANG_RANKING_GET_TOTAL_MY_MAFIA;
		// Sent with no parameters, so pageNum plays no part here. The success callback reads
		// myMafiaID instead of maxPage.
		dbDownload.DLStart(urlStr, null, DownloadEndSuccessTotalMyMafia, DownloadEndFailureTotalMyMafia);
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}
	// 更新成功
	public void DownloadEndSuccessTotalMyMafia(Hashtable hashTbl) {
		// 消すな
		Debug.Log("**** Download EndSuccess getTotalRankingMyMafiaPosition : END ");
		ArrayList array = (ArrayList)hashTbl["rankingData"];
		// Must be set before ActiveScrollItem, which uses it to find the user's row.
		myMafiaID=int.Parse(hashTbl["myMafiaID"].ToString());
		ResultLogger.logArraylist(array);
		// Mode 1 scrolls the panel to the user's row instead of drawing page buttons.
		ActiveScrollItem(array,1);
		string start = hashTbl["startTime"].ToString();
		string end = hashTbl["endTime"].ToString();
		setPeriod(start,end);

	}
	// 更新失敗
	public void DownloadEndFailureTotalMyMafia(int errCode) {
		// 消すな
		Debug.Log("!!!! Download EndFailure getTotalRankingMyMafiaPosition !!!! errCode = "+errCode);
		
		AlertDialog(errCode,1);

	}
	
	
	/********************************************************
	 * 都道府県ランキング
	 ********************************************************/
	// 更新開始
	public IEnumerator getAreaRanking() {
		setPanelActive(false);
		string urlStr =  defineURL.GANG_RANKING_GET_AREA;
			Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("page", pageNum);

		dbDownload.DLStart(urlStr, hashTable, DownloadEndSuccessArea, DownloadEndFailureArea);
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}
	// 更新成功
	public void DownloadEndSuccessArea(Hashtable hashTbl) {
		// 消すな
		Debug.Log("**** Download EndSuccess getAreaRanking : END ");
		ArrayList array = (ArrayList)hashTbl["rankingData"];
		pageMax = int.Parse(hashTbl["maxPage"].ToString());
		ResultLogger.logArraylist(array);
		// Mode 2 shows only the area count on each row.
		ActiveScrollItem(array,2);
		string start = hashTbl["startTime"].ToString();
		string end = hashTbl["endTime"].ToString();
		setPeriod(start,end);
	}	
	// 更新失敗
	public void DownloadEndFailureArea(int errCode) {
		// 消すな
		Debug.Log("!!!! Download EndFailure getAreaRanking !!!! errCode = "+errCode);
		
		AlertDialog(errCode,2);

	}
	
	
	/********************************************************
	 * 三日間順位ランキング
	 ********************************************************/
	// 更新開始
	public IEnumerator getWeaklyRanking() {
		setPanelActive(false);
		string urlStr =  defineURL.GANG_RANKING_GET_WEEKLY;
						
			Hashtable hashTable = new Hashtable();
		hashTable.Clear();
		hashTable.Add("page", pageNum);
		
		dbDownload.DLStart(urlStr, hashTable, DownloadEndSuccessWeekly, DownloadEndFailureWeekly);
		StartCoroutine(dbDownload.CountTimeout());
		yield return StartCoroutine(dbDownload.DLMain());
	}
	// 更新成功
	public void DownloadEndSuccessWeekly(Hashtable hashTbl){
		// 消すな
		Debug.Log("**** Download EndSuccess getAreaRanking : END ");
		ArrayList array = (ArrayList)hashTbl["rankingData"];
		pageMax = int.Parse(hashTbl["maxPage"].ToString());
		ResultLogger.logArraylist(array);
		// Mode 3 labels the points as weekly MP; otherwise the rows look like mode 0.
		ActiveScrollItem(array,3);
		string start = hashTbl["startTime"].ToString();
		string end = hashTbl["endTime"].ToString();
		setPeriod(start,end);
	}
	// 更新失敗
	public void DownloadEndFailureWeekly(int errCode) {
		// 消すな
		Debug.Log("!!!! Download EndFailure getAreaRanking !!!! errCode = "+errCode);
		
		AlertDialog(errCode,3);

	}
	
	/********************************************************
	 * ダウンロード終了を返す
	 ********************************************************/
	public bool IsDownloadFinish() {
		return dbDownload.IsFinish();
	}
	
	
	/*
	 * NGUIのパーツを、表示・非表示にする。画面の初期化とか
	 */
	/************************************************************/
	private void setPanelActive(bool active){
		// This also deactivates every Item row, so ActiveScrollItem must reactivate each row it
		// fills; rows past the list's end stay hidden.
		ScrollPanel.SetActiveRecursively(active);
		PageBtn.SetActiveRecursively(active);
		Period.SetActiveRecursively(active);
	}
	
	private void setPeriod(string start,string end){
		
		Debug.Log("String Start Time : "+start);
		Debug.Log("String End Time : "+end);
		
		// Both times come from the server as strings and are parsed by timeStamp; the label uses
		// only their month and day.
		timeStamp stampStart=new timeStamp(start,0);
		timeStamp stampEnd=new timeStamp(end,0);
		// Shown again here because setPanelActive(false) hid it when the request began.
		Period.SetActiveRecursively(true);
		Debug.Log("Stamp Start Time : "+stampStart.month+"/"+stampStart.day);
		Debug.Log("Stamp End Time : "+stampEnd.month+"/"+stampEnd.day);

		Period.GetComponent<UILabel>().text = "【"+Localize.GetString("Ra_Period")+"："+stampStart.getMonthString(2)+"/"+stampStart.getDayString(2)+"～"+stampEnd.getMonthString(2)+"/"+stampEnd.getDayString(2)+"】";
	}
	
	/********************************************************
	 * スクロールパネルの表示処理
	 ********************************************************/
	private void ActiveScrollItem(ArrayList array,int mode) {

		// An empty list leaves the panel hidden, and the loop below draws nothing.
		if (array.Count != 0) {
			ScrollPanel.active=true;
		}
		
		// count is the row index and names the child Item0, Item1, …. itemMyMafia keeps the index
		// of the row whose mafiaID equals myMafiaID.
		int count=0,itemMyMafia=0;
		foreach (Hashtable hashTable in array) {

			// A missing field falls back to null or 0. Present values go through ToString and
			// int.Parse, so a non-numeric value throws.
			string bossName =    (hashTable["bossName"]   != null) ? (string)hashTable["bossName"].ToString() : null;
			string mafiaName = (hashTable["mafiaName"] != null) ? (string)hashTable["mafiaName"].ToString() : null;
			int mafiaLevel = (hashTable["mafiaLevel"] != null) ? int.Parse((string)hashTable["mafiaLevel"].ToString()) : 0;

			int bestUnit =   (hashTable["bestUnitID"]  != null) ? int.Parse((string)hashTable["bestUnitID"].ToString()) : 0;
			// 集計対象外は0位となる。
			int order =      (hashTable["orders"]      != null) ? int.Parse((string)hashTable["orders"].ToString()) : 0;
			int attack =     (hashTable["attack"]      != null) ? int.Parse((string)hashTable["attack"].ToString()) : 0;
			int defence =    (hashTable["defence"]      != null) ? int.Parse((string)hashTable["defence"].ToString()) : 0;
			int totalMP =    (hashTable["mafiaPoint"]  != null) ? int.Parse((string)hashTable["mafiaPoint"].ToString()) : 0;
			int area =       (hashTable["areaNum"]     != null) ? int.Parse((string)hashTable["areaNum"].ToString()) : 0;
			int mafiaID =    (hashTable["mafiaID"]     != null) ? int.Parse((string)hashTable["mafiaID"].ToString()) : 0;

			// The panel needs a child named Item<count> for each entry. Past the last child,
			// FindChild returns null and .gameObject throws.
			GameObject item =((ScrollPanel.transform.FindChild("Item"+count)).gameObject);
			item.SetActiveRecursively(true);
			(item.transform.FindChild("MafiaName")).GetComponent<UILabel>().text = "[75fcff]"+mafiaName;
			(item.transform.FindChild("Unit_Lv")).GetComponent<UILabel>().text = "Lv."+mafiaLevel;

			GameObject obj = (item.transform.FindChild("BossName")).gameObject;
			Utility.LabelSetWidthScaleFormat(obj, bossName, obj.transform.localScale.x * 8f );

			UILabel Label1,Label2,Label3,Label4,Label5,Label6;
			Label1 =(item.transform.FindChild("Unit_TotalMP")).GetComponent<UILabel>();
			Label2 =(item.transform.FindChild("attack")).GetComponent<UILabel>();
			Label3 =(item.transform.FindChild("defence")).GetComponent<UILabel>();
			
			Label4 =(item.transform.FindChild("Unit_TotalMPNum")).GetComponent<UILabel>();
			Label5 =(item.transform.FindChild("attackNum")).GetComponent<UILabel>();
			Label6 =(item.transform.FindChild("defenceNum")).GetComponent<UILabel>();
			
			// Modes 0 and 1 show total MP, attack and defence. Mode 2 reuses the second label pair
			// for the area count and blanks the rest. Mode 3 shows weekly MP with attack and
			// defence. Any other mode leaves the labels as they were.
			switch(mode){
			case 0:
			case 1:
				NGUICommon.SetStringWithScaleAuto(Label1,Localize.GetString("Ra_TotalMP"),5);
				Label4.text =  "："+totalMP;
				NGUICommon.SetStringWithScaleAuto(Label2,Localize.GetString("Ra_TotalAttack"),5);
				Label5.text =  "："+attack;
				NGUICommon.SetStringWithScaleAuto(Label3,Localize.GetString("Ra_TotalDefence"),5);
				Label6.text =  "："+defence;
				break;
			case 2:
				NGUICommon.SetStringWithScaleAuto(Label2,Localize.GetString("Ra_TotalArea"),5);
				Label5.text =  "："+area;
				Label3.text =  string.Empty;
				Label6.text =  string.Empty;
				Label1.text =  string.Empty;
				Label4.text =  string.Empty;
				break;
			case 3:
				NGUICommon.SetStringWithScaleAuto(Label1,Localize.GetString("Ra_WeeklyMP"),5);
				Label4.text =  "："+totalMP;
				NGUICommon.SetStringWithScaleAuto(Label2,Localize.GetString("Ra_TotalAttack"),5);
				Label5.text =  "："+attack;
				NGUICommon.SetStringWithScaleAuto(Label3,Localize.GetString("Ra_TotalDefence"),5);
				Label6.text =  "："+defence;
				break;
			}

			// The prefixes depend on the digit count: order 1 uses row 0 and order 25 uses row 2.
			// In the label, each prefix is closed with <->.
			string[] fontScale = RankingDefine.getOrderFontScale(order);

			string mafiaSwitchingRank = MafiaSwitchingCommon.GetSwichingRankOpt(order);	
			(item.transform.FindChild("RankNum")).GetComponent<UILabel>().text =  fontScale[0]+order+"<->"+fontScale[1]+mafiaSwitchingRank +"<->";

	
			// Only the first row's crown is touched. It is hidden when that row is not first
			// place, for example when a list starts further down.
			if(count==0 && order!= 1){
				(item.transform.FindChild("Crown")).gameObject.active=false;
			}
			(item.transform.FindChild("Unit/UnitCard")).GetComponent<UISlicedSprite>().spriteName=DB_UnitData.tbl[bestUnit].fileName;
			string raritySuffix = BattleDef.GetRarityString(DB_UnitData.tbl[bestUnit].rarity);
			string weaponSuffix = BattleDef.GetAttributeSuffix((BattleDef.eWeaponType)DB_UnitData.tbl[bestUnit].type);
			(item.transform.FindChild("Unit/TypeIcon")).GetComponent<UISlicedSprite>().spriteName="Unit_Attribute"+ weaponSuffix+raritySuffix;
			
			if(myMafiaID==mafiaID){
				itemMyMafia=count;
			}
			count++;
		}
		
		// The own-position view has no paging and scrolls to the user's row instead. Rows are 195
		// units apart. With 10 rows and the user at index 5, max = 1950 − 15 − 400 = 1535 and
		// DragAmount = (975 − 97.5) / 1535 ≈ 0.57, which is passed as the vertical amount.
		if(mode==1){
			ScrollPanel.GetComponent<UIDraggablePanel>().ResetPosition();
			float offset = 400;
			float max = 195*array.Count-15-offset;
			float width = 195;
			float DragAmount = (width*itemMyMafia-width/2)/max;
			ScrollPanel.GetComponent<UIDraggablePanel>().SetDragAmount(0,DragAmount,false);
		}else{
			// Other modes start at the top and redraw the page buttons from pageNum and pageMax.
			ScrollPanel.GetComponent<UIDraggablePanel>().ResetPosition();
			setPageBtn();
		}

	}
	
	/// <summary>
	/// Draws five numbered buttons and two arrows. On the first and last page the matching arrow
	/// gets SetColor(true) and loses its collider. If pageMax is 5 or less, the buttons show 1 to
	/// pageMax; otherwise they show a five-page window that keeps the current page in the middle
	/// where it can. With pageMax 10: pageNum 6 gives 4–8, pageNum 9 gives 6–10 and pageNum 2 gives
	/// 1–5. Each button stores its page in RankingPageBtn.pageNum, which RankingMover reads on
	/// click.
	/// </summary>
	private void setPageBtn(){
		PageBtn.SetActiveRecursively(true);
		
		GameObject btnL,btnR;
		GameObject[] btn=new GameObject[5];	
		
		btnL = (PageBtn.transform.FindChild("PageBtnL")).gameObject;
		btnR = (PageBtn.transform.FindChild("PageBtnR")).gameObject;
		for(int i=0;i<5;i++){
			btn[i]=(PageBtn.transform.FindChild("PageBtn"+i)).gameObject;
		}
		
		
		if(pageNum==1 ){
			btnL.GetComponent<CommonButtonCopier>().SetColor(true);
			btnL.collider.enabled=false;
			Debug.Log("Arrow L is Able");
		}else{
			btnL.GetComponent<CommonButtonCopier>().SetColor(false);
			btnL.collider.enabled=true;
			Debug.Log("Arrow L is Deny");
		}
		if(pageNum==pageMax){
			btnR.GetComponent<CommonButtonCopier>().SetColor(true);
			btnR.collider.enabled=false;
			Debug.Log("Arrow R is Able");
		}else{
			btnR.GetComponent<CommonButtonCopier>().SetColor(false);
			btnR.collider.enabled=true;
			Debug.Log("Arrow R is Deny");
		}
		for(int i=0;i<5;i++){
			if(i<pageMax){
				btn[i].GetComponent<CommonButtonCopier>().SetColor(false);
				btn[i].collider.enabled=true;
				int pageNumID = i+1;
				// The window starts at pageMax−4 near the end, at pageNum−2 past page 2, and at 1
				// otherwise.
				if(pageMax>5) {
					if(pageMax-pageNum<2) {
						pageNumID = i+pageMax-4;
					}else if(pageNum>2) {
						pageNumID = i+pageNum-2;
					}
				}
				string fontScalePageNum = RankingDefine.getPageNumFontScale(pageNumID);
				(btn[i].transform.FindChild("PageNum")).GetComponent<UILabel>().text = fontScalePageNum+pageNumID+"<->";
				btn[i].GetComponent<RankingPageBtn>().pageNum=pageNumID;
			}else{
				(btn[i].transform.FindChild("PageNum")).GetComponent<UILabel>().text = string.Empty;
				// Buttons beyond pageMax are blanked, colored with SetColor(true) and lose their
				// colliders.
				btn[i].GetComponent<CommonButtonCopier>().SetColor(true);
				btn[i].collider.enabled=false;
				
			}

			(btn[i].transform.FindChild("Button")).GetComponent<UISlicedSprite>().spriteName="Ranking_PageButton";

		}
		
		// The loop above reset every sprite, so only the current page's button gets the second
		// sprite and loses its collider. The index follows the same window: pageMax 10 and pageNum
		// 9 give btn[4−1] = btn[3], which shows page 9.
		if(pageNum<=2 || pageMax<=5){
			(btn[pageNum-1].transform.FindChild("Button")).GetComponent<UISlicedSprite>().spriteName="Ranking_PageButton_2";
			btn[pageNum-1].collider.enabled=false;
		}else if(pageMax-pageNum<2){
			(btn[4-(pageMax-pageNum)].transform.FindChild("Button")).GetComponent<UISlicedSprite>().spriteName="Ranking_PageButton_2";
			btn[4-(pageMax-pageNum)].collider.enabled=false;
		}else{
			(btn[2].transform.FindChild("Button")).GetComponent<UISlicedSprite>().spriteName="Ranking_PageButton_2";	
			btn[2].collider.enabled=false;
		}
	}
	
	/*
	 * ダイアログ描画処理
	 */
	private void AlertDialog(int index,int type){
		// index is the server error code. Codes 10 and 11 leave the close action null, so the
		// ranking board stays as it is. Every other code closes the board through
		// RankingMover.OnclicBackBtn.
		string str = string.Empty;
		System.Action closeAction = null;
		// RankingMover must sit on the same GameObject, and the close lambdas capture it.
		RankingMover rMov = GetComponent<RankingMover> ();
		switch (index) {
		case 0://ランキングが一つもないときのリターンエラー ± リトライ
			str = Localize.GetString ("Ra_Alert0");
			closeAction = () => {
				rMov.OnclicBackBtn();
			};
			break;
		case 10://自マフィアが圏内にいない ＋ リトライ
			str = Localize.GetString ("Ra_Alert1");
			closeAction = null;
			break;
		case 11://ユーザー情報がなにかしらの原因で取得できない ＋ リトライ
			str = Localize.GetString ("Ra_Alert2");
			closeAction = null;
			break;
		case 110://マフィアに所属していない
			str = Localize.GetString ("Ra_Alert3");
			closeAction = () => {
				rMov.OnclicBackBtn();
			};
			break;

		case 403:
		case 404:
		case 500:
		case 600:
			// 汎用表示メッセージ
			str = Localize.GetString ("DBErr_Access");
			closeAction = () => {
				rMov.OnclicBackBtn();
			};
			break;
			
		default:
			str = Localize.GetString ("DBErr_Access");
			closeAction = () => {
				rMov.OnclicBackBtn();
			};
			break;
		}
		
		// ダイアログ生成
		Dialog dlg = dialog.GetComponent<Dialog>();
		dlg.Init (str,Localize.GetString ("Ra_OK"),
		          closeAction,null);
		dlg.Open (true);
	}
	
}
