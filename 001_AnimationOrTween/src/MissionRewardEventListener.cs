/*
 * Handles reward window buttons: ListenID 0 marks a new mission as not new and saves, closes the
 * window, and has the manager recheck data and the button's new flag; 1 swaps to the start
 * dialogue, which reopens the list when done.
 */
using UnityEngine;

public class MissionRewardEventListener : MonoBehaviour {
	public MissionData mData;
	public int ListenID;
	public AudioClip clip;
	
	public GameObject missionEvent;
	public MissionEventDataSetter m_event;
	
	private MissionManager mMng;
	
	private GameObject missionReward;
	
	void Awake() {
		Debug.Log("List Awake");
		// Closing acts on this object's root, cached as the reward window.
		missionReward = gameObject.transform.root.gameObject;
	}
	
	void Start () {
		mMng = MissionManager.GetInstance();
	}
	
	void Update () {
		
	}
	
	void OnClick() {
		switch(ListenID) {
		case 0:
			if (mData.IsNew) {
				mData.IsNew = false;
				
				MissionClearCounter mcc = MissionClearCounter.GetInstance();
				if (mcc != null) {
					mcc.SaveBreakData();
				}
			}
			MissionWindow.SetRewardClose(missionReward);
			if (mMng != null) {
				mMng.Clear_DataCheck();
				mMng.CheckMissionBtnNewFlag();
			}
			break;
			
		case 1:
			MissionWindow.SetRewardClose(missionReward);
			
			missionEvent.SetActiveRecursively(true);
			MissionWindow.SetEventOpen(missionEvent);
			
			m_event.setData(false, mData, true);
			break;
		}
	}
}
