/*
 * Holds one mission and, when clicked, opens either the mission start event (for a new mission) or
 * the mission list set to that mission.
 */
using UnityEngine;

//===================================================
// 発生中ミッションの呼び出しボタン（CallBtn0〜5）
// 押すと新しいミッションは開始イベントの後に、それ以外はすぐにミッションの一覧画面を開く
//===================================================
public class MissionCallBtn : MonoBehaviour
{
	public MissionData mData;

	public void setData(MissionData data)
	{
		mData = data;
	}

	public int getMissionID()
	{
		return mData.MissionID;
	}

	void OnClick()
	{
		MissionManager mng = MissionManager.GetInstance();
		if (mData.IsNew)
		{
			mng.missionEvent.SetActiveRecursively(true);
			MissionWindow.SetEventOpen(mng.missionEvent);
			mng.m_event.setData(false, mData, true);
		}
		else
		{
			mng.missionList.SetActiveRecursively(true);
			MissionWindow.SetListOpen(mng.missionList);
			mng.missionList.transform.FindChild("Camera/Anchor/Panel").GetComponent<MissionListDataSetter>().setData(mData);
		}

		// The tutorial step is checked on every click, whichever window opened.
		Tutorial t = Tutorial.GetInstance();
		if (t != null) t.ClearCheck(Tutorial.PUSH_MISSION_ICON);
	}
}
