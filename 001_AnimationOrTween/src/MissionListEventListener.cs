/*
 * Handles list window buttons by ListenID: 0 closes the list or, for a new mission, moves to the
 * reward window; 1 reopens the mission's start dialogue; 2 moves to the reward window. Paths that
 * open another window give it mData through setData.
 */
using UnityEngine;

public class MissionListEventListener : MonoBehaviour {
	public MissionData mData;
	public int ListenID;
	public AudioClip clip;

	public GameObject missionEvent;
	private GameObject missionList;
	public MissionEventDataSetter m_event;
	
	private MissionManager mMng;
	
	public GameObject missionReward;
	private MissionRewardDataSetter m_reward;

	
	void Awake() {
		Debug.Log("List Awake");
		missionList = gameObject.transform.root.gameObject;

		if (missionReward != null) {
			m_reward = missionReward.GetComponent<MissionRewardDataSetter>();
		}

	}

	void Start () {
		mMng = MissionManager.GetInstance();
	}
	
	void Update () {
	
	}

	void OnClick() {
		switch(ListenID) {
		case 0:
			// A mission that is not new just closes the list and calls Clear_DataCheck when a
			// manager exists.
			if (!mData.IsNew) {
				MissionWindow.SetListClose(missionList, false);
				
				if (mMng != null) {
					mMng.Clear_DataCheck();
				}
			} else {
				missionReward.SetActiveRecursively(true);
				MissionWindow.SetListClose(missionList, true);
				MissionWindow.SetRewardOpen(missionReward);

				NGUITools.PlaySound(clip);
				
				m_reward.setData(mData);
			}
			break;
		case 1:
			MissionWindow.SetListClose(missionList, false);
			
			missionEvent.SetActiveRecursively(true);
			MissionWindow.SetEventOpen(missionEvent);
				
			// false selects the start message, and true lets the dialogue reopen the list when its
			// last page is passed.
			m_event.setData(false, mData, true);
			break;
		case 2:
			missionReward.SetActiveRecursively(true);
			MissionWindow.SetListClose(missionList, true);
			MissionWindow.SetRewardOpen(missionReward);

			NGUITools.PlaySound(clip);
			
			m_reward.setData(mData);
			break;
		}
	}
}
