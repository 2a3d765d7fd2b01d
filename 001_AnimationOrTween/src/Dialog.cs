/*
 * Drives a reusable dialog built from named children, creating any missing child, label, collider
 * or event listener on demand. Callers call one of the Init overloads to set texts and callbacks
 * and then Open, which shows the one-button or two-button layout chosen by the last Init. A click
 * runs the chosen button's action, then Close hides every direct child and calls actionClose. The
 * wine overloads fall back to a one-button notice when the player has too few wines.
 */
using UnityEngine;
using System;

/// <summary>
/// 汎用ダイアログ : タイトルとボタン(1つ "Button" / 2つ "ButtonNo" "ButtonYes")、背景 "BackGroundBG"。
/// 子が無ければ自分で作る。ボタンを押すと処理を呼んでから閉じ、閉じる時に actionClose を呼ぶ。
/// </summary>
public class Dialog : MonoBehaviour
{
	public Action actionClose;

	private Action	mClickOne;
	private Action	mClickNo;
	private Action	mClickYes;
	private bool	mTwoButton;

	public bool isOpen { get; private set; }

	//------------------------------------------------------------------
	// ボタン1つ
	public void Init(string title, string buttonText, Action buttonClick, Action close = null)
	{
		SetLabel(Child(transform, "Title"), title);
		SetLabel(Child(Child(transform, "Button").transform, "Label"), buttonText);
		mClickOne = buttonClick;
		mTwoButton = false;
		// Each Init replaces actionClose, clearing it when close is omitted.
		actionClose = close;
	}

	// ボタン2つ (左 : いいえ/キャンセル、右 : はい/OK)
	public void Init(string title, string buttonTextL, Action buttonClickL, string buttonTextR, Action buttonClickR, Action close = null)
	{
		SetLabel(Child(transform, "Title"), title);
		SetLabel(Child(Child(transform, "ButtonNo").transform, "Label"), buttonTextL);
		SetLabel(Child(Child(transform, "ButtonYes").transform, "Label"), buttonTextR);
		mClickNo = buttonClickL;
		mClickYes = buttonClickR;
		mTwoButton = true;
		actionClose = close;
	}

	// ヴィンテージワインを使う確認 (足りなければ「足りません」とOKだけ)
	public void Init(int num, Action ok, Action cancel, Action unableOk, Action close)
	{
		// Same as Init_UseVintageWine except that close must be given.
		InitUseWine("Dlg_UseVintageWine", num, ok, cancel, unableOk, close);
	}
	public void Init_UseVintageWine(int num, Action ok, Action cancel, Action unableOk, Action close = null)
	{
		InitUseWine("Dlg_UseVintageWine", num, ok, cancel, unableOk, close);
	}
	public void Init_UseBillingItem_BpRecovery(int num, Action ok, Action cancel, Action unableOk, Action close = null)
	{
		InitUseWine("Dlg_UseWine_BpRecovery", num, ok, cancel, unableOk, close);
	}
	public void Init_UseBillingItem_TimerComplete(int num, Action ok, Action cancel, Action unableOk, Action close = null)
	{
		InitUseWine("Dlg_UseWine_TimerComplete", num, ok, cancel, unableOk, close);
	}
	public void Init_UseBillingItem_SupplyResourceUpgrade(int num, Action ok, Action cancel, Action unableOk, Action close = null)
	{
		InitUseWine("Dlg_UseWine_SupplyResourceUpgrade", num, ok, cancel, unableOk, close);
	}

	private void InitUseWine(string key, int num, Action ok, Action cancel, Action unableOk, Action close)
	{
		if (GameResData.vintageWine < num)
		{
			// The formats receive the needed count and the current wine count, in that order.
			Init(string.Format(Localize.GetString("Dlg_NotEnoughVintageWine"), num, GameResData.vintageWine), Localize.GetString("Btn_Ok"), unableOk, close);
			return;
		}
		Init(string.Format(Localize.GetString(key), num, GameResData.vintageWine),
			Localize.GetString("Btn_Cancel"), cancel, Localize.GetString("Btn_Ok"), ok, close);
	}

	//------------------------------------------------------------------
	public void Open(bool backGround = true)
	{
		isOpen = true;
		Child(transform, "Title").SetActive(true);
		// Which buttons show depends on mTwoButton, so Init must run before Open.
		ShowButton("Button", !mTwoButton);
		ShowButton("ButtonNo", mTwoButton);
		ShowButton("ButtonYes", mTwoButton);
		SetActiveBackGroundBG(backGround);
	}

	public void Close()
	{
		isOpen = false;
		// Only direct children are hidden; labels under the buttons keep their own state.
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}
		// Runs after the button's own action when closed by a click.
		if (actionClose != null)
		{
			actionClose();
		}
	}

	public void SetActiveBackGroundBG(bool active)
	{
		Child(transform, "BackGroundBG").SetActive(active);
	}

	//------------------------------------------------------------------
	private void OnClickButton(GameObject go)
	{
		// Any name other than ButtonYes or ButtonNo uses the one-button action.
		Action click = (go.name == "ButtonYes") ? mClickYes : (go.name == "ButtonNo") ? mClickNo : mClickOne;
		if (click != null)
		{
			click();
		}
		Close();
	}

	private void ShowButton(string name, bool active)
	{
		GameObject go = Child(transform, name);
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			// The collider and listener are added only when no listener exists, but onClick is
			// reassigned on every Open.
			go.AddComponent<BoxCollider>();
			listener = go.AddComponent<UIEventListener>();
		}
		listener.onClick = OnClickButton;
		go.SetActive(active);
	}

	private void SetLabel(GameObject go, string text)
	{
		UILabel label = go.GetComponent<UILabel>();
		if (label == null)
		{
			label = go.AddComponent<UILabel>();
		}
		label.text = text;
	}

	// 子を探し、無ければ作る (ダイアログ直下の部品は閉じている間は非表示)
	private GameObject Child(Transform parent, string name)
	{
		Transform tf = parent.Find(name);
		if (tf == null)
		{
			tf = new GameObject(name).transform;
			tf.parent = parent;
			tf.gameObject.layer = gameObject.layer;
			// A new direct child starts hidden unless the dialog is open; deeper children such as
			// button labels start active.
			tf.gameObject.SetActive(parent != transform || isOpen);
		}
		return tf.gameObject;
	}
}
