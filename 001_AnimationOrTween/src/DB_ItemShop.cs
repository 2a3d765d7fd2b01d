/*
 * Fetches the gang shop catalogue and records purchases through one shared DB_Download, turning
 * each server reply into Item and Price objects and updating shared game state. LoadList and
 * SaveBuyItem each set up mDBDownload with a URL, a parameter table and a success/failure pair.
 * Each then runs the timeout counter beside the main download and yields until the download ends.
 * The success handlers write an owned count to GameResData.vintageWine, or an expiry string to
 * GameResData.boostDate and, depending on type and resourceType, a static timeBoost field. Callers
 * poll IsFinish, and AccessEndFailure can restart the download through RetryStart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class DB_ItemShop : MonoBehaviour
{
    /// <summary>
    /// One catalogue entry built from a server Hashtable. Localized text goes in through write-only
    /// setters and comes out through getters that switch on language. The entry owns its list of
    /// purchasable price options.
    /// </summary>
    public class Item : DataBaseTool
    {
        public class Price : DataBaseTool
        {
			public string itemPayID
			{
				get;
				private set;
			}

			public string itemID
			{
				get;
				private set;
			}

			public int setNum
			{
				get;
				private set;
			}

			public int GC
			{
				get;
				private set;
			}

			public float days
			{
				get;
				private set;
			}

			/// <summary>
			/// Each value goes through the DataBaseTool converters; the duration is read from the
			/// capitalised "Days" key while the other keys are lower-case.
			/// </summary>
			public Price(Hashtable data)
			{
				this.itemPayID = this.O2S(data["itemPayID"]);
				this.itemID = this.O2S(data["itemID"]);
				this.setNum = this.O2I(data["setNum"]);
				this.GC = this.O2I(data["GC"]);
				this.days = this.O2F(data["Days"]);
			}
        }

        private string mDisplayName_JP;

        private string mDisplayName_EN;

        private string mInformation_JP;

        private string mInformation_EN;

        /// <summary>
        /// Filled only through the write-only price setter. priceList hands out this same list, so
        /// a caller that edits it changes the item.
        /// </summary>
        private List<DB_ItemShop.Item.Price> mPriceList = new List<DB_ItemShop.Item.Price>();
		public int optionIcon
		{
			get;
			private set;
		}

		public int listNum
		{
			get;
			private set;
		}

		public int type
		{
			get;
			private set;
		}

		public int resourceType
		{
			get;
			private set;
		}

		private string displayName_JP
		{
			set
			{
				this.mDisplayName_JP = value;
			}
		}

		private string displayName_EN
		{
			set
			{
				this.mDisplayName_EN = value;
			}
		}

		/// <summary>
		/// Define.language 0 selects the Japanese text; any other value selects English.
		/// </summary>
		public string displayName
		{
			get
			{
				return (Define.language != 0) ? this.mDisplayName_EN : this.mDisplayName_JP;
			}
		}

		public string iconURL
		{
			get;
			private set;
		}

		private string information_JP
		{
			set
			{
				this.mInformation_JP = value;
			}
		}

		private string information_EN
		{
			set
			{
				this.mInformation_EN = value;
			}
		}

		public string information
		{
			get
			{
				return (Define.language != 0) ? this.mInformation_EN : this.mInformation_JP;
			}
		}

		public int possessNum
		{
			get;
			set;
		}

		public string effectTime
		{
			get;
			set;
		}

		public List<DB_ItemShop.Item.Price> priceList
		{
			get
			{
				return this.mPriceList;
			}
		}

		/// <summary>
		/// Each assignment appends rather than replaces, so assigning twice yields two entries.
		/// </summary>
		public DB_ItemShop.Item.Price price
		{
			set
			{
				this.mPriceList.Add(value);
			}
		}

		/// <summary>
		/// Clears the price list, then turns every Hashtable under "list" into a Price in server
		/// order. The cast needs "list" to be an ArrayList of Hashtables; if the key is missing,
		/// foreach throws on null.
		/// </summary>
		public Item(Hashtable data)
		{
			this.mPriceList.Clear();
			this.optionIcon = this.O2I(data["optionIcon"]);
			this.listNum = this.O2I(data["listNum"]);
			this.type = this.O2I(data["type"]);
			this.resourceType = this.O2I(data["resourceType"]);
			this.displayName_JP = this.O2S(data["DisplayName_JP"]);
			this.displayName_EN = this.O2S(data["DisplayName_EN"]);
			this.iconURL = this.O2S(data["IconUrl"]);
			this.information_JP = this.O2S(data["Information_JP"]);
			this.information_EN = this.O2S(data["Information_EN"]);
			this.possessNum = this.O2I(data["possessNum"]);
			this.effectTime = this.O2S(data["effectTime"]);
			ArrayList arrayList = (ArrayList)data["list"];
			foreach (Hashtable data2 in arrayList)
			{
				this.price = new DB_ItemShop.Item.Price(data2);
			}
		}
    }

    /// <summary>
    /// Expiry strings for each boost kind, shared by all instances and set by both success handlers
    /// from the value just written to GameResData.boostDate.
    /// </summary>
    public static string timeBoostTG;

    public static string timeBoostSW;

    public static string timeBoostPS;

    public static string timeBoostUpgrade;

    /// <summary>
    /// The item being bought, kept so SaveBuyItemSuccess can use its type and resourceType to route
    /// returnData.
    /// </summary>
    private DB_ItemShop.Item mItem;

    private DB_Download mDBDownload = new DB_Download();

    private List<DB_ItemShop.Item> mItemList = new List<DB_ItemShop.Item>();
	public List<DB_ItemShop.Item> itemList
	{
		get
		{
			return this.mItemList;
		}
	}

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

    /// <summary>
    /// Sends an empty parameter table to the list URL. The timeout coroutine is started but not
    /// awaited, so it runs beside DLMain. The result arrives through LoadListSuccess or
    /// AccessEndFailure.
    /// </summary>
    public IEnumerator LoadList()
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Clear();
        string urlStr = defineURL.GANG_SHOP_GET_LIST;
        this.mDBDownload.DLStart(urlStr, hashTable, new DB_Download.DelFuncSuc(this.LoadListSuccess), new DB_Download.DelFuncFai(this.AccessEndFailure));
        base.StartCoroutine(this.mDBDownload.CountTimeout());
        yield return base.StartCoroutine(this.mDBDownload.DLMain());
    }

    private void LoadListSuccess(Hashtable hashTbl)
    {
        Debug.Log("**** DB_Notice : LoadListSuccess ****");
        // The unboxing cast needs returnCode to be stored as a double; any value other than 1.0
        // leaves the list and game state unchanged.
        double num = (double)hashTbl["returnCode"];
        if (num == 1.0)
        {
            ArrayList arrayList = (ArrayList)hashTbl["returnData"];
            foreach (Hashtable data in arrayList)
            {
                DB_ItemShop.Item item = new DB_ItemShop.Item(data);
                // mItemList is never cleared here, so each successful load adds to what is already
                // held.
                this.mItemList.Add(item);
                // Type 0 carries an owned count and every other type carries an expiry string. For
                // type 1, resourceType 0, 1 or 2 picks TG, SW or PS, and any other value sets
                // none. Types other than 0 and 1 go to timeBoostUpgrade. When several items match,
                // the last one wins.
                if (item.type == 0)
                {
                    GameResData.vintageWine = item.possessNum;
                }
                else
                {
                    GameResData.boostDate = item.effectTime;
                    if (item.type == 1)
                    {
                        switch (item.resourceType)
                        {
                            case 0:
                                DB_ItemShop.timeBoostTG = GameResData.boostDate;
                                break;
                            case 1:
                                DB_ItemShop.timeBoostSW = GameResData.boostDate;
                                break;
                            case 2:
                                DB_ItemShop.timeBoostPS = GameResData.boostDate;
                                break;
                        }
                    }
                    else
                    {
                        DB_ItemShop.timeBoostUpgrade = GameResData.boostDate;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A second call before the first finishes overwrites mItem and sets up the shared mDBDownload
    /// again.
    /// </summary>
    public IEnumerator SaveBuyItem(DB_ItemShop.Item item, string itemID)
    {
        this.mItem = item;
        Hashtable hashTable = new Hashtable();
        hashTable.Clear();
        hashTable.Add("itemID", itemID);
        string urlStr = defineURL.GANG_SHOP_BUY_ITEM;
        this.mDBDownload.DLStart(urlStr, hashTable, new DB_Download.DelFuncSuc(this.SaveBuyItemSuccess), new DB_Download.DelFuncFai(this.AccessEndFailure));
        base.StartCoroutine(this.mDBDownload.CountTimeout());
        yield return base.StartCoroutine(this.mDBDownload.DLMain());
    }

    private void SaveBuyItemSuccess(Hashtable hashTbl)
    {
        Debug.Log("**** DB_Notice : SaveBuyItemSuccess ****");
        double num = (double)hashTbl["returnCode"];
        if (num == 1.0)
        {
            if (this.mItem.type == 0)
            {
                // returnData holds the new owned count as text; int.Parse throws if it is not a
                // plain integer.
                GameResData.vintageWine = int.Parse(hashTbl["returnData"].ToString());
            }
            else
            {
                // For other types, returnData is the new expiry, routed the same way as in
                // LoadListSuccess.
                GameResData.boostDate = hashTbl["returnData"].ToString();
                if (this.mItem.type == 1)
                {
                    switch (this.mItem.resourceType)
                    {
                        case 0:
                            DB_ItemShop.timeBoostTG = GameResData.boostDate;
                            break;
                        case 1:
                            DB_ItemShop.timeBoostSW = GameResData.boostDate;
                            break;
                        case 2:
                            DB_ItemShop.timeBoostPS = GameResData.boostDate;
                            break;
                    }
                }
                else
                {
                    DB_ItemShop.timeBoostUpgrade = GameResData.boostDate;
                }
            }
        }
    }

    /// <summary>
    /// errCode 0 only flags a permission error; every other code shows the error dialog with
    /// RetryStart as its retry action.
    /// </summary>
    private void AccessEndFailure(int errCode)
    {
        Debug.Log("!!!! DB_Notice : Access EndFailure !!!! errCode = " + errCode);
        switch (errCode)
        {
        case 0:
            this.mDBDownload.isPermissionErr = true;
            break;
        case 403:
        case 404:
        case 500:
        case 600:
        default:
            this.mDBDownload.ShowErrorDialog(errCode, new Action(this.RetryStart), null);
            break;
        }
    }

    /// <summary>
    /// Resets the shared download and restarts both coroutines without yielding, so callers learn
    /// the outcome only by polling IsFinish.
    /// </summary>
    public void RetryStart()
    {
        this.mDBDownload.Init();
        base.StartCoroutine(this.mDBDownload.CountTimeout());
        base.StartCoroutine(this.mDBDownload.DLMain());
    }

    public bool IsFinish()
    {
        return this.mDBDownload.IsFinish();
    }
}
