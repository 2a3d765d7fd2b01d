/*
 * Fills one member row: Init chooses which of btnA, btnB, btnD and btnE are active from type,
 * shows or hides the rank, and writes stats, names and unit sprites. Each button handler sends mId
 * to SendMessageObj, using the method name configured for that button. The two-argument Init fills
 * the labels with values computed from id.
 */
using UnityEngine;

public class MafiaFamilyOne : MonoBehaviour
{
	public GameObject btnA;
	public GameObject btnB;
	public GameObject btnD;
	public GameObject btnE;

	public GameObject btnScout;

	public GameObject gobjCrown;
	public UILabel labelRank;
	public UILabel labelRankText;
	public UILabel labelLv;
	public UILabel labelMP;
	public UILabel labelAtk;
	public UILabel labelDef;
	public UILabel labelName;
	public UILabel labelNickname;
	public UISprite spriteUnit;
	public UISprite spriteUnitAttr;

	public GameObject labelRankBase;

	public GameObject SendMessageObj;
	public string SendFuncBtnA;
	public string SendFuncBtnB;
	public string SendFuncBtnName;
	public string SendFuncBtnD;
	public string SendFuncBtnE;

	/// <summary>
	/// Set by Init and sent as the argument of every button message.
	/// </summary>
	private int mId;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void Init(int id,int type,int rank,int level,int mp,int atk,int def, string name,string postName,int unit,bool isRank = true,int isScout = 1)
	{
		mId = id;
		Vector3 v3;
		v3 = new Vector3();

		// Type 4 raises btnB to y 45, so btnB is first reset to y 0; a later Init with another
		// type then leaves it in place.
		if(btnB != null) {
			v3 = btnB.transform.localPosition;
			v3.y = 0.0f;
			btnB.transform.localPosition = v3;
		}

		// 0 shows no buttons, 1 btnA, 2 btnB, 3 btnD, 4 btnB raised plus btnE, and 5 btnE only.
		// Any other value leaves the buttons as they were.
		if(type == 0) {
			if(btnA != null) {
				btnA.SetActiveRecursively(false);
			}
			if(btnB != null) {
				btnB.SetActiveRecursively(false);
			}
			if(btnD != null) {
				btnD.SetActiveRecursively(false);
			}
			if(btnE != null) {
				btnE.SetActiveRecursively(false);
			}
		}
		else if(type == 1) {
			if(btnA != null) {
				btnA.SetActiveRecursively(true);
			}
			if(btnB != null) {
				btnB.SetActiveRecursively(false);
			}
			if(btnD != null) {
				btnD.SetActiveRecursively(false);
			}
			if(btnE != null) {
				btnE.SetActiveRecursively(false);
			}
		}
		else if(type == 2) {
			if(btnA != null) {
				btnA.SetActiveRecursively(false);
			}
			if(btnB != null) {
				btnB.SetActiveRecursively(true);
			}
			if(btnD != null) {
				btnD.SetActiveRecursively(false);
			}
			if(btnE != null) {
				btnE.SetActiveRecursively(false);
			}
		}
		else if(type == 3) {
			if(btnA != null) {
				btnA.SetActiveRecursively(false);
			}
			if(btnB != null) {
				btnB.SetActiveRecursively(false);
			}
			if(btnD != null) {
				btnD.SetActiveRecursively(true);
			}
			if(btnE != null) {
				btnE.SetActiveRecursively(false);
			}
		}
		else if(type == 4) {
			if(btnA != null) {
				btnA.SetActiveRecursively(false);
			}
			if(btnB != null) {
				btnB.SetActiveRecursively(true);
				v3 = btnB.transform.localPosition;
				v3.y = 45.0f;
				btnB.transform.localPosition = v3;
			}
			if(btnD != null) {
				btnD.SetActiveRecursively(false);
			}
			if(btnE != null) {
				btnE.SetActiveRecursively(true);
			}
		}
		else if(type == 5) {
			if(btnA != null) {
				btnA.SetActiveRecursively(false);
			}
			if(btnB != null) {
				btnB.SetActiveRecursively(false);
			}
			if(btnD != null) {
				btnD.SetActiveRecursively(false);
			}
			if(btnE != null) {
				btnE.SetActiveRecursively(true);
			}
		}
		if(isRank) {
			if(labelRank) {
				// rank is zero-based and shown plus one; the crown is active only for rank 0.
				labelRank.text = (1+rank).ToString();
			}
			if(labelRankBase) {
				labelRankBase.SetActiveRecursively(true);
				labelRankText.text = MafiaSwitchingCommon.GetSwichingRankOpt(1+rank);
			}
			if(gobjCrown) {
				gobjCrown.active = (rank == 0);
			}
		}
		else {
			if(labelRank) {
				labelRank.text = "";
			}
			if(labelRankBase) {
				labelRankBase.SetActiveRecursively(false);
			}
			if(gobjCrown) {
				gobjCrown.SetActiveRecursively(false);
			}
		}
		labelLv.text = level.ToString();
		labelMP.text = mp.ToString();
		labelAtk.text = atk.ToString();
		labelDef.text = def.ToString();
		labelName.text = name;
		Utility.LabelSetWidthScaleFormat(labelName.gameObject, name, 220f);
		Utility.LabelSetWidthScaleFormat(labelNickname.gameObject, postName, 170f);

		// unit indexes DB_UnitData.tbl; the attribute sprite name joins "Unit_Attribute", the
		// weapon type suffix and the rarity string.
		spriteUnit.spriteName = DB_UnitData.tbl[unit].fileName;
		string typeStr = BattleDef.GetRarityString(DB_UnitData.tbl[unit].rarity);
		string attrType = BattleDef.GetAttributeSuffix((BattleDef.eWeaponType)DB_UnitData.tbl[unit].type);
		spriteUnitAttr.spriteName = "Unit_Attribute" + attrType + typeStr;

		// isScout defaults to 1. Passing 0 greys every widget under btnScout with one grey in all
		// three channels and disables its collider; nothing here turns them back on.
		if(isScout == 0 && btnScout != null) {	// 偵察不可
			Color _tcol = new Color(0.47058824f, 0.47058824f, 0.47058824f);
			UIWidget[] lists = btnScout.GetComponentsInChildren<UIWidget>();
			for(int i = 0;i<lists.Length;i++)
			{
				lists[i].color = _tcol;
			}
			BoxCollider box = btnScout.GetComponent<BoxCollider>();
			box.enabled = false;
		}
	}

	// 残件対応
	public void Init(int id,int type)
	{
		// For id 12 this shows rank 13, Lv 2 (12/10 + 1 in integer division) and 1700 for MP, Atk
		// and Def; type 0 shows btnB only, any other type btnA only.
		mId = id;
		if(type == 0) {
			if(btnA != null) {
				btnA.SetActiveRecursively(false);
			}
			if(btnB != null) {
				btnB.SetActiveRecursively(true);
			}
		}
		else {
			if(btnA != null) {
				btnA.SetActiveRecursively(true);
			}
			if(btnB != null) {
				btnB.SetActiveRecursively(false);
			}
		}
		if(labelRank) {
			labelRank.text = (1+id).ToString();
		}
		labelLv.text = ((id/10) + 1).ToString();
		labelMP.text = ((id*100) + 500).ToString();
		labelAtk.text = ((id*100) + 500).ToString();
		labelDef.text = ((id*100) + 500).ToString();
		labelName.text = "*Name";
		labelNickname.text = "*PostName";
	}

	private void OnButtonA()
	{
		// Sends only when a target and a method name are both set; OnButtonA logs in either case.
		if(SendMessageObj != null && !string.IsNullOrEmpty(SendFuncBtnA)) {
			SendMessageObj.SendMessage(SendFuncBtnA, mId);
		}
		Debug.Log ("sendMessage OnButtonA");
	}
	private void OnButtonB()
	{
		if(SendMessageObj != null && !string.IsNullOrEmpty(SendFuncBtnB)) {
			SendMessageObj.SendMessage(SendFuncBtnB, mId);
		}
	}
	private void OnButtonName()
	{
		if(SendMessageObj != null && !string.IsNullOrEmpty(SendFuncBtnName)) {
			SendMessageObj.SendMessage(SendFuncBtnName, mId);
		}
	}
	
	private void OnButtonD()
	{
		if(SendMessageObj != null && !string.IsNullOrEmpty(SendFuncBtnD)) {
			SendMessageObj.SendMessage(SendFuncBtnD, mId);
		}
	}

	private void OnButtonE()
	{
		if(SendMessageObj != null && !string.IsNullOrEmpty(SendFuncBtnE)) {
			SendMessageObj.SendMessage(SendFuncBtnE, mId);
		}
	}
}
