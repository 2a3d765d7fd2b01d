/*
 * Shows the player's owned units as a dragged row of buttons, paged through a fixed pool of 15
 * buttons. InitPanel maps the current page of FormationData.SortedIndexHaveU onto the pool.
 * LateUpdate moves the grid by one page of 7 buttons whenever a drag nears either end of the pool,
 * and springs the row back within its left and right limits once the finger lifts. Sorting and
 * grouping re-sort FormationData before redrawing, and each draw marks the current deck's units as
 * used. Selecting a unit broadcasts to the buttons and fills the parameter labels.
 */
using UnityEngine;

public class UnitPanelsCtrl : MonoBehaviour {

	public float InOutTerm = 0.2f;

	public float MoveY = -200f;
	public float MoveYB = 10.0f;
	public float MoveXB = -10.0f;
	public int LevelMax = 3;

	private int unitID = 0;//選択ユニットインデックス

	private int p=0;//active側Panelインデックス
	/// <summary>
	/// With one_page_num at 7, this pool holds two pages plus one button.
	/// </summary>
	private int UnitPanelObjNum = 15;

	private int step = 0;

	private GameObject[] panels;

	private GameObject[] scrollobj;
	private SpringPosition[] scrollsp;
	
	public GameObject UnitButtonPrefab;
	
	public bool DEBUG_INOUT = false;
	public bool DEBUG_INOUT2 = false;

	float range_w0;

	int UnitPanelNum;//今選んでいるユニットパネルの数
	int realPanelNum;//今実際に表示されているユニットパネルの数

	float scrollx0;
	float UnitBtnWidth = 170.0f;//ユニット選択用ボタンの横幅

	int total_page;//今読み込んでいるページ数
	int total_page_max = 0;//ユニット数を1ページの表示数ごとに分けたときのページ数
	int one_page_num = 7;//一度に表示するボタンの数

	//最後のユニットのパネルが表示されているときはtrue
	bool lastPanelExist;

	float panelRightX;//ユニット選択用ボタンのタテ軸の基準値
	float panelWidth;//タテ軸の基準値のスクロールバーの位置からの距離


	public GameObject panelRightPos;
	public GameObject infoBtn;

	int selectedPanel;
	
	public FormationData myFormationData;

	Deck[] deckref;
	
	bool paneltouch;

	FormationEditManagerMain FEManMain;

	int sortType;//並び替えに使用する値
	int groupType;//ユニット区分に使用する値

	/// <summary>
	/// Owned units are set up before the first draw. The clip width, scroll origin and right edge
	/// are read after layout, and LateUpdate measures against them.
	/// </summary>
	void Start() {
		Debug.Log("UnitPanelCtrl");
		myFormationData.InitHaveU();

		p = 0;
		panels = new GameObject[2];
		panels[0] = GameObject.Find("UnitPanelA");

		scrollobj = new GameObject[2];
		scrollobj[0] = panels[0].GetComponentInChildren<UIGrid>().gameObject;

		scrollsp = new SpringPosition[2];
		scrollsp[0] = SpringPosition.Begin(scrollobj[0], new Vector3(0,0,0), 0.0f);
		scrollsp[0].enabled = false;

		step = 0;

		SetPositions ();
		SetSortType(0);
		SetGroup(0);
		InitPanel(myFormationData.GetCategoryHaveUnitNum(groupType));

		range_w0 = panels[0].GetComponentInChildren<UIPanel>().clipRange.z;

		scrollx0 = scrollobj[0].transform.localPosition.x;

		panelRightX = panelRightPos.transform.localPosition.x;

		panelWidth = panelRightX - scrollx0;

		GameObject tmpobj = GameObject.Find("FormationEditManagerMain");
		if(tmpobj){
			FEManMain = tmpobj.GetComponent<FormationEditManagerMain>();
		}
	}
	
	void LateUpdate() {

		Vector3 scrollpos = new Vector3(0,0,0);
		Vector4 panelclip = new Vector4(0,0,0,0);
		panelclip = panels[p].GetComponentInChildren<UIPanel>().clipRange;

		panelclip.z = range_w0 - MoveXB*2.0f;
		
		scrollpos = scrollobj[p].transform.localPosition;



		//UNITを表示するボタンが足りなくなったときにボタンの要素を足してやる
		if (!lastPanelExist && total_page < total_page_max-1 && scrollpos.x < scrollx0 - UnitBtnWidth * one_page_num) {
			// A page is 170 × 7 = 1190 wide. Once the grid is dragged more than 1190 left of
			// scrollx0, it moves back right by 1190 and the next page is drawn, so the buttons
			// stay put while their contents advance.
			scrollpos.x += UnitBtnWidth * one_page_num;
			scrollobj[p].transform.localPosition = scrollpos;
			total_page++;
			InitPanel(-1);
		}
		else if (total_page > 0 && scrollpos.x + UnitBtnWidth * UnitPanelObjNum - (scrollx0 + UnitBtnWidth * one_page_num) > UnitBtnWidth * one_page_num) {

			// 170 × 15 − 1190 − 1190 leaves 170, so this runs when the grid is less than one
			// button left of scrollx0 on any page after the first. It then moves the grid 1190
			// left and draws the previous page.
			scrollpos.x -= UnitBtnWidth * one_page_num;
			scrollobj[p].transform.localPosition = scrollpos;
			total_page--;
			InitPanel(-1);
		}

		// tmptouch keeps the previous frame's state, so the moment a touch starts can be detected
		// below.
		bool tmptouch = paneltouch;
		if(TouchEX.IsUpBegan(0)){
			paneltouch = false;
		}
		if(TouchEX.IsDownBegan(0)){
			paneltouch = true;
		}
		if(step == 10 || step == 20){
			paneltouch = false;
		}
		

		//panelの表示位置の調整
		if (paneltouch == false){//タッチ時以外の処理

			// Example: with 3 units the target x is scrollx0 + panelWidth/2 − 255.
			if(UnitPanelNum <= 5){//ユニットの総数が5以下のときは真ん中に配置する

				scrollsp[p] = SpringPosition.Begin(scrollobj[p], new Vector3(scrollx0 + panelWidth * 0.5f - UnitBtnWidth * UnitPanelNum * 0.5f,scrollpos.y,scrollpos.z), 10.0f);
			}
			else if (scrollx0 < scrollpos.x ){//左限界を設定

				scrollsp[p] = SpringPosition.Begin(scrollobj[p], new Vector3(scrollx0,scrollpos.y,scrollpos.z), 10.0f);
			}

			else if (lastPanelExist && scrollpos.x < panelRightX - realPanelNum * UnitBtnWidth ) { //右限界の設定(つまり最後のパネルが左に詰まりすぎている時間に右に戻る)


				// realPanelNum × 170 is the width of the buttons now shown, so the last button
				// ends at panelRightX.
				scrollsp[p] = SpringPosition.Begin(scrollobj[p], new Vector3(panelRightX - realPanelNum * UnitBtnWidth,scrollpos.y,scrollpos.z), 10.0f);
			}

		}

		//タッチ時の処理
		if (paneltouch == true && tmptouch == false){//タッチした瞬間に走る処理
			
			// Turning the spring off when a touch starts stops it pulling against the drag; a new
			// spring starts after release.
			scrollsp[p].enabled = false;
			
		}


	}
	
	void Update() {

		switch(step){
		case 0:
			break;
		default:
			break;
			
		}
		
		
	}

	private void SetPositions(){

		if(deckref != null)SetAllUnitUsedNumByDecs(deckref);
		panels[p].transform.localPosition = new Vector3(0, 0, -20.0f);
	}

	/// <summary>
	/// num −1 keeps the current unit count; any other value replaces it. Pages round up, so 16
	/// units make 3 pages, and a page past the end resets to 0. For 16 units on page 1, indices 7
	/// to 15 fill 9 buttons, realPanelNum becomes 9 and lastPanelExist is set.
	/// </summary>
	void InitPanel(int num){
		//現在アクティブ側へ表示
		int ap = 0;
		
		if(deckref != null)SetAllUnitUsedNumByDecs(deckref);

		GameObject Table = panels[ap].GetComponentInChildren<UIGrid>().gameObject;

        // The pool is created only once. Each button drags the grid, so dragging any button moves
        // the whole row.
        if (Table.transform.GetChildCount() == 0) {
            for (int i = 0; i < UnitPanelObjNum; ++i) {
				GameObject UnitPanel = NGUITools.AddChild(Table, UnitButtonPrefab);
				UnitPanel.GetComponent<UIDragObject>().target = panels[ap].GetComponentInChildren<UIGrid>().gameObject.transform;
            }
        }

		if (num != -1) {
			UnitPanelNum = num;
		}

		int tmp = UnitPanelNum/one_page_num;
		int tmp2 = UnitPanelNum % one_page_num;

		if(tmp2 != 0){
			tmp++;
		}

		total_page_max = tmp;

		if (total_page >= total_page_max) {
			total_page = 0;
		}

		int id = total_page * one_page_num;



		int disp = 0;
		lastPanelExist = false;
        foreach (Transform children in Table.transform) {
			GameObject childObj = children.gameObject;
			
			if(id == UnitPanelNum - 1)lastPanelExist = true;
			
			if (id >= UnitPanelNum) {
				childObj.transform.localScale = new Vector3(0, 0, 0); // ユニット数足りなくても全部表示してたので（手抜き）
				id++;
				continue;
			}

			childObj.GetComponent<UintSpriteDrag>().setState(myFormationData.SortedIndexHaveU[id],myFormationData.HaveU[myFormationData.SortedIndexHaveU[id]].unitID,myFormationData.HaveU[myFormationData.SortedIndexHaveU[id]].level,id,myFormationData.HaveU[myFormationData.SortedIndexHaveU[id]].used,false);
			childObj.transform.localScale = new Vector3(1, 1, 1);
			// Visible buttons are packed from x 85 in steps of 170, whatever their unit index.
			childObj.transform.localPosition = new Vector3(UnitBtnWidth * 0.5f + UnitBtnWidth * disp, 0, 0);
			id++;
			disp++;

		}
		realPanelNum = disp;
		
	}

	/// <summary>
	/// Rebuilds every used flag from the current deck's 8 slots. A slot with no linked owned unit
	/// is bound to the first unused owned unit with the same unitID, and that link is written back
	/// into the deck. If there is none, the slot's UnitID becomes −1. A negative deck index leaves
	/// all flags cleared.
	/// </summary>
	void SetAllUnitUsedNumByDecs(Deck[] deck){
		for(int i=0;i<myFormationData.HaveU.Length;i++){
			myFormationData.HaveU[i].used = false;
		}

		int u = FEManMain.GetCurrentDeck();

		if(u < 0)return;

		for(int k=0;k<8;k++){
			int id = deck[u].UnitID[k];
			int have = deck[u].HaveUnitID[k];
			
			if(id < 0)continue;
			if(id == 999)continue;

			if (have < 0) {
				for(int j=0;j<myFormationData.HaveU.Length;j++){
					if(myFormationData.HaveU[j].used == true)continue;
					if(myFormationData.HaveU[j].unitID == id){
						have = j;
						deck[u].HaveUnitID[k] = have;
						break;
					}
				}
			}
			if(have < 0){//今持っていないユニットが配置されているときの応急処置
				deck[u].UnitID[k] = -1;
				continue;
			}
			myFormationData.HaveU[have].used = true;
		}
	}

	public void UpdatePanel(){
		InitPanel(-1);
	}

	public void SetDeckReference(Deck[] d){
		deckref = d;
		SetAllUnitUsedNumByDecs(d);
	}

	/// <summary>
	/// OnEnable runs before Start on first activation, while panels is still null; later
	/// activations redraw the current group.
	/// </summary>
	void OnEnable(){
		if(panels == null)return;
		InitPanel(myFormationData.GetCategoryHaveUnitNum(groupType));
	}
	
	public int GetUnitIDFromHaveId(int id){
		return myFormationData.HaveU[id].unitID;
	}

	public void SetSortType(int type){
		sortType = type;
		myFormationData.SortHaveUnitOnFormEdit(sortType,groupType);
		InitPanel(-1);
	}

	/// <summary>
	/// A new group changes how many units are shown, so the new count is passed instead of −1.
	/// </summary>
	public void SetGroup(int gtype){
		groupType = gtype;
		myFormationData.SortHaveUnitOnFormEdit(sortType,groupType);
		InitPanel(myFormationData.GetCategoryHaveUnitNum(groupType));
	}

	/// <summary>
	/// haveid below 0 means nothing is selected: the labels show placeholders and the info button
	/// is disabled.
	/// </summary>
	public void SetSelect(int haveid){

		selectedPanel = haveid;
		BroadcastMessage("OnCheckUnitPanel",haveid);

		SetUnitParamDisp(haveid);

		infoBtn.GetComponent<ButtonDisabler>().EnableButton(
			haveid >= 0
			);

	}

	public int GetSelectdId(){
		return selectedPanel;

	}

	public UILabel labelUnitParamName;
	public UILabel labelUnitParamLv;
	public UILabel labelUnitParamAtk;
	public UILabel labelUnitParamDef;
	public UILabel labelUnitParamCost;

	void SetUnitParamDisp(int haveUnitId)
	{
		if (haveUnitId < 0) {
			labelUnitParamName.text = "";
			labelUnitParamLv.text = "--";
			labelUnitParamAtk.text = "--";
			labelUnitParamDef.text = "--";
			labelUnitParamCost.text = "--";
		}
		else {
			HaveUnitOnFormEdit haveUnitOnForm = myFormationData.HaveU[haveUnitId];
			// The display name is wrapped in colour markup and scaled to fit its label.
			string name = "[54b5ff]" + DB_UnitData.tbl[haveUnitOnForm.unitID].displayName + "[-]";

			NGUICommon.SetStringWithScaleAuto(labelUnitParamName, name, 10.0f);

			labelUnitParamLv.text = haveUnitOnForm.level.ToString();
			labelUnitParamAtk.text = haveUnitOnForm.atk.ToString();
			labelUnitParamDef.text = haveUnitOnForm.def.ToString();
			labelUnitParamCost.text = haveUnitOnForm.cost.ToString();
		}
	}
	
}
