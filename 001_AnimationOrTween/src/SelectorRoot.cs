/*
 * Tracks which of a group of SelectOneSprite buttons is chosen; buttons are found by scanning the
 * scene for those whose selRoot is this object.
 */
using UnityEngine;
using System.Collections.Generic;

// ボタン群 (selRoot にこれを持つ SelectOneSprite) から1つを選ぶ.
// 選択が変わると target へ functionName(int id) を, 初期化時に initFunctionName(SelectorRoot) を送る
public class SelectorRoot : MonoBehaviour
{
	public GameObject	target;				// 通知先
	public string		functionName;		// 選択変更の通知
	public string		initFunctionName;	// 初期化の通知
	public int			selectedId = 0;

	public void Start()
	{
		if (target != null && !string.IsNullOrEmpty(initFunctionName)) {
			target.SendMessage(initFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
		// The first selection places the check mark without sending functionName.
		SetSelectedId(selectedId, false);
	}

	List<SelectOneSprite> GetButtons()
	{
		List<SelectOneSprite> list = new List<SelectOneSprite>();
		// Rescanned on every call, and only active objects are found.
		foreach (SelectOneSprite btn in FindObjectsOfType(typeof(SelectOneSprite))) {
			if (btn.selRoot == this) {
				list.Add(btn);
			}
		}
		return list;
	}

	public int GetNum()
	{
		return GetButtons().Count;
	}

	public int GetSelectedId()
	{
		return selectedId;
	}

	public int SetSelectedId(int id)
	{
		return SetSelectedId(id, true);
	}

	// id のボタンを選択してチェックマークを置く. 戻り値はそのidのボタンの数 (0なら該当ボタン無し)
	public int SetSelectedId(int id, bool notify)
	{
		selectedId = id;
		List<SelectOneSprite> selected = GetButtons().FindAll(btn => btn.mId == id);
		// Several buttons may share an ID; each one's check mark is moved onto it.
		selected.ForEach(btn => btn.Check.transform.position = btn.transform.position);
		if (notify && target != null && !string.IsNullOrEmpty(functionName)) {
			target.SendMessage(functionName, id, SendMessageOptions.DontRequireReceiver);
		}
		return selected.Count;
	}

	public void SetRandom()
	{
		List<SelectOneSprite> buttons = GetButtons();
		// Needs at least one button; Random.Range with ints excludes the upper bound, so any index
		// from 0 to Count-1 can be picked.
		SetSelectedId(buttons[Random.Range(0, buttons.Count)].mId);
	}
}
