using UnityEngine;

// マップのリボルバーメニュー
public class Revolver : MonoBehaviour
{
	public static Revolver GetInstance()
	{
		return FindObjectOfType(typeof(Revolver)) as Revolver;
	}

	// ミッション画面の背景を表示中か（表示中はマップを触らせない）
	public bool GetActiveBackGround()
	{
		MissionManager mng = MissionManager.GetInstance();
		return mng != null && mng.MissionBackGround.active;
	}
}
