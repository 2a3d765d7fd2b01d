/*
 * A drop-down list. A click builds a "List" child holding one label per entry of items, and a
 * second click removes it. Tapping an item closes the list, then sets selection, which messages
 * eventReceiver only when the value actually changes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プルダウンリスト : 押すと項目を子 "Item0".. として並べ、項目を押すとそれを選ぶ。
/// 選択が変わると eventReceiver に functionName(選んだ文字列) を送る
/// </summary>
public class UIPopupListCustom : MonoBehaviour
{
	public UIFont		font;
	public List<string>	items = new List<string>();
	public GameObject	eventReceiver;
	public string		functionName = "OnSelectionChange";

	private string		mSelection;
	private GameObject	mList;

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value)
			{
				return;
			}
			mSelection = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				// With DontRequireReceiver, a receiver lacking functionName raises no error.
				eventReceiver.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// リストを開く / 開いていれば閉じる
	void OnClick()
	{
		if (mList != null)
		{
			CloseList();
			return;
		}
		mList = new GameObject("List");
		mList.transform.parent = transform;
		for (int i = 0; i < items.Count; i++)
		{
			GameObject go = new GameObject("Item" + i);
			go.transform.parent = mList.transform;
			UILabel lbl = go.AddComponent<UILabel>();
			lbl.font = font;
			lbl.text = items[i];
			go.AddComponent<BoxCollider>();
			// Each item's handler captures this copy, because capturing i would see its value
			// after the loop, items.Count.
			string item = items[i];
			go.AddComponent<UIEventListener>().onClick = delegate(GameObject g)
			{
				CloseList();
				selection = item;
			};
		}
	}

	private void CloseList()
	{
		Destroy(mList);
		mList = null;
	}
}
