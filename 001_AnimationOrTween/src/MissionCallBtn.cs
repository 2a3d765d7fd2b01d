using UnityEngine;

//===================================================
// 発生中ミッションの呼び出しボタン（CallBtn0〜5）
// 押すとそのミッションの一覧画面を開く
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
		GameObject list = MissionManager.GetInstance().missionList;
		list.SetActiveRecursively(true);
		MissionWindow.SetListOpen(list);
		list.transform.FindChild("Camera/Anchor/Panel").GetComponent<MissionListDataSetter>().setData(mData);

		Tutorial t = Tutorial.GetInstance();
		if (t != null) t.ClearCheck(Tutorial.PUSH_MISSION_ICON);
	}
}
