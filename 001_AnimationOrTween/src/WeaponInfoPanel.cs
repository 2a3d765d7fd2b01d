/*
 * InStart fills the name and one stat and activates the window; OnClick reverses that.
 */
using UnityEngine;

// 武器・防具の情報ウィンドウ. タップで閉じ, eventReceiver へ OnInfoWindowEnd を送る
public class WeaponInfoPanel : MonoBehaviour
{
	public UILabel		labelName;
	public UILabel		labelParam;		// 武器は攻撃力, 防具は防御力
	public GameObject	eventReceiver;

	// type 0～2:武器 3:防具
	public void InStart(int type, int id)
	{
		int t = 0, k = 0, b = 0;
		ItemDataForAvater.getItemParam(id, type, ref t, ref k, ref b);
		labelName.text = ItemDataForAvater.getItemName(type, id);
		// getItemParam fills three values; armor (type 3) shows b, and every other type shows k.
		labelParam.text = ((type == 3) ? b : k).ToString();
		gameObject.SetActiveRecursively(true);
	}

	void OnClick()
	{
		gameObject.SetActiveRecursively(false);
		eventReceiver.SendMessage("OnInfoWindowEnd", SendMessageOptions.DontRequireReceiver);
	}
}
