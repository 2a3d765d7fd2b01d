/*
 * Fills the reward window: setData hands the mission to both buttons, fills up to eight reward
 * slots with an icon and a label by reward type, sizes the scroll grid to the filled count and
 * fits the title. Slot children are looked up once in Awake.
 */
using UnityEngine;

public class MissionRewardDataSetter : MonoBehaviour {

	/// <summary>
	/// Matches the reward action IDs in MissionData; a value outside 1 to 8 leaves that slot's
	/// sprite name and label unchanged.
	/// </summary>
	private enum rewordID {
		non = 0,
		exp,
		money,
		TG,
		SW,
		PS,
		wine,
		bp,
		asset,
	};
	
	private ScrollItemCntrl scroll;

	private GameObject[] unlock; 
	public UILabel title;
	private UILabel[] rewardName; 
	private UISlicedSprite[] reward;
	public UIAtlas atIcon;
	public UIAtlas atAsset;
	public GameObject Grid;

	public MissionRewardEventListener eventBtn;
	public MissionRewardEventListener okBtn;

	// Use this for initialization

	void Awake() { 
		unlock = new GameObject[8];
		rewardName = new UILabel[8];
		reward = new UISlicedSprite[8];
		
		// Item0 to Item7 under Grid must each contain Unlock, Label and Reward children.
		for (int i = 0; i < 8; i++) {
			unlock[i] = Grid.transform.FindChild("Item" + i.ToString() +"/Unlock").gameObject;
			rewardName[i] = Grid.transform.FindChild("Item" + i.ToString() +"/Label").GetComponent<UILabel>();
			reward[i] = Grid.transform.FindChild("Item" + i.ToString()+"/Reward").GetComponent<UISlicedSprite>();
		}

		scroll = Grid.GetComponent<ScrollItemCntrl>();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setData(MissionData data) {

		eventBtn.mData = data;
		okBtn.mData = data;

		int num = 0;
		
		for (int i = 0; i < 8; i++) {
			if (data.RewordActionID[i] != 0) {
				// num counts nonzero slots, e.g. IDs 8, 1 and then zeros give 2, so
				// ScrollItemCntrl.Init deactivates children from Item2 onward.
				num++;

				unlock[i].active = false;
				reward[i].atlas = atIcon;
				switch((rewordID)data.RewordActionID[i]) {
				case rewordID.non:
					break;
				case rewordID.exp:
					reward[i].spriteName = "Icon_XP";
					rewardName[i].text = data.RewordArg2[i].ToString();
					break;
				case rewordID.money:
					reward[i].spriteName = "Icon_Coin";
					rewardName[i].text = data.RewordArg2[i].ToString();
					break;
				case rewordID.TG:
					reward[i].spriteName = "Icon_Goods";
					rewardName[i].text = data.RewordArg2[i].ToString();
					break;
				case rewordID.PS:
					reward[i].spriteName = "Icon_JewelDiamond";
					rewardName[i].text = data.RewordArg2[i].ToString();
					break;
				case rewordID.SW:
					reward[i].spriteName = "Icon_Weapon";
					rewardName[i].text = data.RewordArg2[i].ToString();
					break;
				case rewordID.wine:
					reward[i].spriteName = "Icon_Speedup";
					rewardName[i].text = data.RewordArg2[i].ToString();
					break;
				case rewordID.bp:
					reward[i].spriteName = "Icon_BPHeal";
					rewardName[i].text = data.RewordArg2[i].ToString();
					break;
				case rewordID.asset:
					reward[i].atlas = atAsset;
					// Asset rewards use the asset atlas, a DB_AssetData entry found by RewordArg1
					// and the unlock marker; the other types show the RewordArg2 amount.
					reward[i].spriteName = DB_AssetData.tbl[data.RewordArg1[i]].menuFileName;
					string str = DB_AssetData.tbl[data.RewordArg1[i]].displayName;
					NGUICommon.SetStringWithScaleAuto(rewardName[i], str, 10f);
					unlock[i].active = true;
					break;
				}
				// Scale follows the chosen sprite's inner rectangle.
				reward[i].transform.localScale = new Vector3(reward[i].sprite.inner.width, reward[i].sprite.inner.height, 1);
			}
		}

		scroll.itemNum = num;
		scroll.Init();
	
		
		Utility.LabelSetWidthScaleFormat(title.gameObject, data.MissionName, 400f);
	}


}
