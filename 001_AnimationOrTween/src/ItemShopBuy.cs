/*
 * A confirmation panel for one item price. Init fills the labels and wires the buy and cancel
 * buttons, and Open and Close run the MenuAction animation with colliders off until it ends. When
 * closing finishes, the callback given to Init receives the buy choice, the item and the price.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class ItemShopBuy : MonoBehaviour
{
	private DB_ItemShop.Item mData;

	private DB_ItemShop.Item.Price mPrice;

	private MenuAction mMenuAction;

	private Action<bool, DB_ItemShop.Item, DB_ItemShop.Item.Price> mClose;

	private bool mBuy;

	private AudioSE mAudioSE;

	private void Awake()
	{
		this.mMenuAction = base.gameObject.GetComponent<MenuAction>();
		this.mAudioSE = MenuTools.FindObject<AudioSE>();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Assigning onClick replaces any earlier handler, so calling Init again does not stack
	/// callbacks. Init must run before Close, or CloseFinish calls a null mClose.
	/// </summary>
	public void Init(DB_ItemShop.Item data, DB_ItemShop.Item.Price price, Action<bool, DB_ItemShop.Item, DB_ItemShop.Item.Price> close)
	{
		this.mData = data;
		this.mPrice = price;
		this.mClose = close;
		UIEventListener uIEventListener = MenuTools.FindComponent<UIEventListener>(base.transform, "ButtonBuy");
		if (uIEventListener != null)
		{
			uIEventListener.onClick = delegate(GameObject go)
			{
				this.Close(true);
			};
		}
		UIEventListener uIEventListener2 = MenuTools.FindComponent<UIEventListener>(base.transform, "ButtonCancel");
		if (uIEventListener2 != null)
		{
			uIEventListener2.onClick = delegate(GameObject go)
			{
				this.Close(false);
			};
		}
		UILabel uILabel = MenuTools.FindComponent<UILabel>(base.transform, "Text_ItemName");
		if (uILabel != null)
		{
			uILabel.text = data.displayName;
		}
		UILabel uILabel2 = MenuTools.FindComponent<UILabel>(base.transform, "Text");
		if (uILabel2 != null)
		{
			uILabel2.text = data.information;
		}
		UILabel uILabel3 = MenuTools.FindComponent<UILabel>(base.transform, "ItemNumber_00");
		if (uILabel3 != null)
		{
			// Type 0 items have no duration, so this label is blank; other types put price.days
			// into the localized ItemShopDay format.
			if (data.type == 0)
			{
				uILabel3.text = string.Empty;
			}
			else
			{
				uILabel3.text = string.Format(Localize.GetString("ItemShopDay"), price.days);
			}
		}
		UILabel uILabel4 = MenuTools.FindComponent<UILabel>(base.transform, "ItemNumber");
		if (uILabel4 != null)
		{
			if (data.type == 0)
			{
				uILabel4.text = string.Empty;
			}
			else
			{
				uILabel4.text = string.Empty;
			}
		}
		UILabel uILabel5 = MenuTools.FindComponent<UILabel>(base.transform, "ItemNumber_0000");
		if (uILabel5 != null)
		{
			uILabel5.text = price.GC.ToString();
		}
	}

	public void Open()
	{
		MenuTools.SetColliderEnable(base.transform, false);
		if (this.mAudioSE != null)
		{
			this.mAudioSE.Play(41);
		}
		if (this.mMenuAction != null)
		{
			this.mMenuAction.Open(new Action(this.OpenFinish));
		}
		else
		{
			this.OpenFinish();
		}
	}

	private void OpenFinish()
	{
		MenuTools.SetColliderEnable(base.transform, true);
	}

	/// <summary>
	/// The choice is stored because the callback fires only when the close animation ends, or at
	/// once if there is no MenuAction.
	/// </summary>
	public void Close(bool buy)
	{
		this.mBuy = buy;
		MenuTools.SetColliderEnable(base.transform, false);
		if (this.mMenuAction != null)
		{
			this.mMenuAction.Close(new Action(this.CloseFinish));
		}
		else
		{
			this.CloseFinish();
		}
	}

	private void CloseFinish()
	{
		this.mClose(this.mBuy, this.mData, this.mPrice);
	}
}
