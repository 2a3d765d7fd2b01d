/*
 * Fills a mission list entry: the title is fitted to a 400 width, each of three work slots with a
 * nonzero action shows its tagged message, an optional progress count and the mission icon, unused
 * slots are hidden, and the mission is then passed to the buttons.
 */
using UnityEngine;

public class MissionListDataSetter : MonoBehaviour {
	public AudioClip clip;

	public UILabel title;
	public GameObject workPanel;
	public MissionListEventListener eventBtn;
	public MissionListEventListener okBtn;
	public GameObject rewardBtn;

	private MissionData mData;
	/// <summary>
	/// Indexed by work action ID; a 1 shows the progress counter for that action, a 0 leaves the
	/// achievement label empty.
	/// </summary>
	private int[] achView = {0,1,1,1,1,1,1,1,1,1, 1,0,1,1,0,0,1,1,1,1,1,
		1,1,1,1,0, 1,1,1,0,1, 1,1,1,1,0, 0,0,1,1,0, 1,1,1,1,1, 1,1,1,1};

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setData(MissionData data) {
		mData = data;

		NGUITools.PlaySound(clip);

		Utility.LabelSetWidthScaleFormat(title.gameObject, mData.MissionName, 400f);
	

		for (int i = 0; i < 3; i++) {
			if (mData.WorkActionID[i] != 0) {
				UILabel label;
				label = workPanel.transform.FindChild("WorkPanel0" + i.ToString() + "/Text").GetComponent<UILabel>();
				label.text = MissionStrModify.TagModify(mData.WorkMessage[i], mData.Hashdata);

				label = workPanel.transform.FindChild("WorkPanel0" + i.ToString() + "/Achievement").GetComponent<UILabel>();
				if (achView[data.WorkActionID[i]] == 1) {
					// Shows counter over target, e.g. counter 3 and arg2 10 give "3/10".
					label.text = data.WorkCounter1[i].ToString() + "/"
						+ data.WorkArg2[i].ToString();
				} else {
					label.text = string.Empty;
				}

				UISlicedSprite sprite;
				sprite = workPanel.transform.FindChild("WorkPanel0" + i.ToString() + "/MissionIcon").GetComponent<UISlicedSprite>();
				sprite.spriteName = data.IconFileName;
				// The icon is scaled to its sprite's inner rectangle.
				sprite.transform.localScale = new Vector3(sprite.sprite.inner.width, sprite.sprite.inner.height, 1);
				
			} else {
				workPanel.transform.FindChild("WorkPanel0" + i.ToString()).gameObject.SetActiveRecursively(false);
			}
		}
		
		eventBtn.mData = data;
		okBtn.mData = data;

		// New missions hide the reward button; others pass the mission to it.
		if (data.IsNew) {
			rewardBtn.SetActiveRecursively(false);
		} else {
			MissionListEventListener rewardBtnLis;
			rewardBtnLis = rewardBtn.GetComponent<MissionListEventListener>();
			rewardBtnLis.mData = data;
		}
	}
}
