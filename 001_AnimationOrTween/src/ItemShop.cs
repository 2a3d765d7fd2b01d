/*
 * Drives the item shop screen: it loads the catalogue through the DB_ItemShop on the same
 * GameObject, lays out one ItemShopItem per entry and runs the purchase flow. Tapping an item
 * calls OpenBuy, which opens the prebuilt ItemShopBuy panel or shows a refusal dialog. The panel
 * answers through CloseBuy, which starts a payment request; on success, BuyItem saves the purchase
 * to the server. gameObjectCollisionMask stays active while loading and from a buy choice until
 * the purchase ends, and CloseBuy() clears it along with the background.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class ItemShop : MonoBehaviour
{
	public GameObject prefabItemShopItem;

	public GameObject prefabItemShopBuy;

	public GameObject prefabMenuBackGround;

	public GameObject prefabDialog;

	public GameObject gameObjectTitleJP;

	public GameObject gameObjectTitleEN;

	public UIEventListener eventListenerButtonClose;

	public GameObject gameObjectCollisionMask;

	public CommonLoadingIndicatorController commonLoadingIndicatorController;

	private ItemShopBuy mItemShopBuy;

	private GameObject mMenuBackGround;

	private DB_ItemShop mDB_ItemShop;

	private DB_ItemShop.Item mItem;

	private DB_ItemShop.Item.Price mPrice;

	private AudioSE mAudioSE;

	private AudioBGM mAudioBGM;

	private Dialog mDialog;

	private GangJalsatoPayment mGangJalsatoPayment = new GangJalsatoPayment();

	/// <summary>
	/// Builds the hidden buy panel and background once under Camera/Anchor, so OpenBuy later only
	/// toggles them. The DB_ItemShop must sit on this same GameObject, because LoadList uses it
	/// without a null check.
	/// </summary>
	private void Awake()
	{
		Localize.Init();
		Localize.LoadFile("LocalizeText_ItemShop");
		this.mAudioSE = (UnityEngine.Object.FindObjectOfType(typeof(AudioSE)) as AudioSE);
		this.mAudioBGM = (UnityEngine.Object.FindObjectOfType(typeof(AudioBGM)) as AudioBGM);
		this.mDB_ItemShop = base.gameObject.GetComponent<DB_ItemShop>();
		this.eventListenerButtonClose.onClick = delegate(GameObject go)
		{
			base.StartCoroutine(this.OnClickButtonClose());
		};
		if (this.prefabItemShopBuy != null)
		{
			Transform transform = base.transform.FindChild("Camera/Anchor");
			if (transform != null)
			{
				GameObject gameObject = MenuTools.AddChild(transform.gameObject, this.prefabItemShopBuy, "ItemShopBuy");
				if (gameObject != null)
				{
					MenuAction component = gameObject.GetComponent<MenuAction>();
					if (component != null)
					{
						// Places the panel at its MenuAction closed position, so its open
						// animation starts from there.
						gameObject.transform.localPosition = component.posClose;
					}
					MenuTools.SetActive(gameObject.transform, false);
					this.mItemShopBuy = gameObject.GetComponent<ItemShopBuy>();
				}
			}
		}
		if (this.prefabMenuBackGround != null)
		{
			Transform transform2 = base.transform.FindChild("Camera/Anchor");
			if (transform2 != null)
			{
				GameObject gameObject2 = MenuTools.AddChild(transform2.gameObject, this.prefabMenuBackGround, "MenuBackGround");
				if (gameObject2 != null)
				{
					gameObject2.transform.localPosition = new Vector3(0f, 0f, -300f);
					MenuTools.SetActive(gameObject2.transform, false);
					this.mMenuBackGround = gameObject2;
				}
			}
		}
		// Only language 0 shows the Japanese title and only 1 shows the English one; any other
		// value shows neither. The mask stays on until LoadList completes.
		this.gameObjectTitleJP.active = (Define.language == 0);
		this.gameObjectTitleEN.active = (Define.language == 1);
		this.gameObjectCollisionMask.active = true;
	}

	private void OnDestroy()
	{
	}

	private void Start()
	{
		if (this.mAudioBGM != null)
		{
			this.mAudioBGM.Play(2);
		}
		this.commonLoadingIndicatorController.Draw(true);
		base.StartCoroutine(this.LoadList());
	}

	private void Update()
	{
	}

	/// <summary>
	/// Waits for the download coroutine, then polls IsFinish once per frame before filling the grid
	/// and clearing the indicator and mask.
	/// </summary>
	private IEnumerator LoadList()
	{
		yield return base.StartCoroutine(this.mDB_ItemShop.LoadList());
		while (!this.mDB_ItemShop.IsFinish())
		{
			yield return 0;
		}
		this.EntryItem();
		this.commonLoadingIndicatorController.Draw(false);
		this.gameObjectCollisionMask.active = false;
		yield break;
	}

	/// <summary>
	/// Children are named Item000, Item001 and so on. num rises only when a child was created, so
	/// the names stay consecutive. Each child gets OpenBuy as its tap callback, and the grid is
	/// then told to lay itself out again.
	/// </summary>
	private void EntryItem()
	{

		Transform transform = this.transform.FindChild("Camera/Anchor/Panel/ItemClip/ItemGrid");
		if (transform != null)
		{
			List<DB_ItemShop.Item> list = this.mDB_ItemShop.itemList;
			int num = 0;
			foreach (DB_ItemShop.Item current in list)
			{
				GameObject gameObject = MenuTools.AddChild(transform.gameObject, this.prefabItemShopItem, "Item" + num.ToString("D3"));
				if (gameObject != null)
				{
					gameObject.transform.localPosition = new Vector3(0f, 0f, -10f);
					ItemShopItem component = gameObject.GetComponent<ItemShopItem>();
					if (component != null)
					{
						component.Init(current, new Action<DB_ItemShop.Item, DB_ItemShop.Item.Price>(this.OpenBuy));
					}
					num++;
				}
			}
			UIGrid component2 = transform.GetComponent<UIGrid>();
			if (component2 != null)
			{
				component2.repositionNow = true;
			}
		}
	}

	/// <summary>
	/// Disables this screen's colliders first, so buttons cannot be pressed again during the 0.2
	/// second wait before SeqList.EntryLoadingPrev(true).
	/// </summary>
	private IEnumerator OnClickButtonClose()
	{
		MenuTools.SetColliderEnable(base.transform, false);
		if (this.mAudioSE != null)
		{
			this.mAudioSE.Play(1);
		}
		yield return new WaitForSeconds(0.2f);
		SeqList.EntryLoadingPrev(true);
		yield break;
	}

	private void OpenBuy(DB_ItemShop.Item data, DB_ItemShop.Item.Price price)
	{
		if (this.IsBuy(data, price))
		{
			if (this.mAudioSE != null)
			{
				this.mAudioSE.Play(41);
			}
			if (this.mItemShopBuy != null)
			{
				MenuTools.SetActive(this.mItemShopBuy.transform, true);
				this.mItemShopBuy.Init(data, price, new Action<bool, DB_ItemShop.Item, DB_ItemShop.Item.Price>(this.CloseBuy));
				this.mItemShopBuy.Open();
			}
			if (this.mMenuBackGround != null)
			{
				MenuTools.SetActive(this.mMenuBackGround.transform, true);
			}
		}
		else
		{
			if (this.mAudioSE != null)
			{
				this.mAudioSE.Play(1);
			}
			// The refusal dialog stands alone under no parent. mDialog tracks only the most recent
			// dialog, which CloseDialog destroys.
			GameObject gameObject = MenuTools.AddChild(null, this.prefabDialog, "Dialog");
			if (gameObject != null)
			{
				this.mDialog = gameObject.GetComponent<Dialog>();
				if (this.mDialog != null)
				{
					this.mDialog.Init(Localize.GetString("ItemShopNotBuy"), "OK", null, new Action(this.CloseDialog));
					this.mDialog.Open(false);
				}
			}
		}
	}

	/// <summary>
	/// Only type 0 is gated; every other type is always allowed. For example, a type 0 price with
	/// setNum 3 opens the panel only if GameResData.IsGetVintageWine(3) returns true.
	/// </summary>
	private bool IsBuy(DB_ItemShop.Item data, DB_ItemShop.Item.Price price)
	{
		return data.type != 0 || GameResData.IsGetVintageWine(price.setNum);
	}

	/// <summary>
	/// Stores item and price first, because the payment callbacks and BuyItem run later. On a buy
	/// choice the mask goes up and one line item with quantity 1 at price GC is requested, with
	/// itemPayID added to the callback URL. The background stays up until BuyItem or BuyItemFail
	/// calls CloseBuy(). The buy panel is hidden either way.
	/// </summary>
	private void CloseBuy(bool buy, DB_ItemShop.Item item, DB_ItemShop.Item.Price price)
	{
		this.mItem = item;
		this.mPrice = price;
		if (buy)
		{
			this.gameObjectCollisionMask.active = true;
			this.mGangJalsatoPayment.Clear();
			this.mGangJalsatoPayment.AddPatmentItem(price.itemPayID, item.displayName, price.GC, 1, item.iconURL, item.information);
			this.mGangJalsatoPayment.RequestPayment(delegate(string text)
			{
				Debug.Log(text);
				base.StartCoroutine(this.BuyItem());
			}, delegate(string text)
			{
				Debug.Log(text);
				this.BuyItemFail();
			}, defineURL.GANG_PAYMENT_SHOP_CALL_BACK + "/itemid/" + price.itemPayID);
		}
		else
		{
			this.CloseBuy();
		}
		if (this.mItemShopBuy != null)
		{
			MenuTools.SetActive(this.mItemShopBuy.transform, false);
		}
	}

	/// <summary>
	/// Saves under the stored price's itemID and waits for the download to finish. It then shows
	/// the ItemShopBuy message and clears the mask and background.
	/// </summary>
	private IEnumerator BuyItem()
	{
		yield return base.StartCoroutine(this.mDB_ItemShop.SaveBuyItem(this.mItem, this.mPrice.itemID));
		while (!this.mDB_ItemShop.IsFinish())
		{
			yield return 0;
		}
		GameObject go = MenuTools.AddChild(null, this.prefabDialog, "Dialog");
		if (go != null)
		{
			this.mDialog = go.GetComponent<Dialog>();
			if (this.mDialog != null)
			{
				this.mDialog.Init(Localize.GetString("ItemShopBuy"), "OK", null, new Action(this.CloseDialog));
				this.mDialog.Open(false);
			}
		}
		this.CloseBuy();
		yield break;
	}

	/// <summary>
	/// On payment failure, shows the ItemShopBuyFail message and restores the screen without
	/// contacting the shop server.
	/// </summary>
	private void BuyItemFail()
	{
		GameObject gameObject = MenuTools.AddChild(null, this.prefabDialog, "Dialog");
		if (gameObject != null)
		{
			this.mDialog = gameObject.GetComponent<Dialog>();
			if (this.mDialog != null)
			{
				this.mDialog.Init(Localize.GetString("ItemShopBuyFail"), "OK", null, new Action(this.CloseDialog));
				this.mDialog.Open(false);
			}
		}
		this.CloseBuy();
	}

	private void CloseDialog()
	{
		if (this.mDialog != null)
		{
			UnityEngine.Object.Destroy(this.mDialog.gameObject);
			this.mDialog = null;
		}
	}

	/// <summary>
	/// Shared teardown for the purchase flow. It leaves the buy panel alone; the three-argument
	/// CloseBuy hides that.
	/// </summary>
	private void CloseBuy()
	{
		this.gameObjectCollisionMask.active = false;
		if (this.mMenuBackGround != null)
		{
			MenuTools.SetActive(this.mMenuBackGround.transform, false);
		}
	}
}
