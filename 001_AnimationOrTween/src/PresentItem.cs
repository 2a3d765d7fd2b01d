/*
 * One row of the present list: Init fills the icon, date, message and name from a
 * DB_Present.Present. It then either removes the Get button for opened presents or routes its
 * click to the callback supplied by Present.
 */
using UnityEngine;
using System;

public class PresentItem : MonoBehaviour
{
	public GameObject ButtonGet;

	public UILabel Date;

	public UILabel Text;

	public UILabel ItemName;

	public UIEventListener ButtonGetUIEventListener;

	public UISlicedSprite iconUISlicedSprite;

	private DB_Present.Present mData;

	private DB_Present mDB_Present;

	private Action<PresentItem> mOnClickButtonGet;

	public DB_Present.Present data
	{
		get
		{
			return this.mData;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Init(DB_Present.Present data, DB_Present db_present, Action<PresentItem> onClickButtonGet)
	{
		this.mData = data;
		this.mDB_Present = db_present;
		this.mOnClickButtonGet = onClickButtonGet;
		// Indexed directly by rewardID, so reward IDs must be 0 to 10; entry 0 has no sprite name.
		string[] array = new string[]
		{
			string.Empty,
			"Icon_XP",
			"Icon_Coin",
			"Icon_Goods",
			"Icon_Weapon",
			"Icon_JewelDiamond",
			"Icon_Speedup",
			"Icon_BPHeal",
			"Icon_Mission003",
			"Icon_Mission003",
			"Icon_Mission003"
		};
		this.iconUISlicedSprite.spriteName = array[this.mData.rewardID];
		// ParseExact throws FormatException unless the text matches yyyy-MM-dd HH:mm:ss exactly;
		// the label shows it reordered as month/day/year.
		DateTime dateTime = DateTime.ParseExact(this.mData.distributionTime, "yyyy-MM-dd HH:mm:ss", null);
		this.Date.text = dateTime.ToString("MM/dd/yyyy HH:mm:ss");
		this.Text.text = this.mData.messaage;
		this.ItemName.text = this.mDB_Present.defines[this.mData.rewardID].DisplayName + "  ×" + this.mData.arg1.ToString();
		if (this.mData.isOpened)
		{
			UnityEngine.Object.Destroy(this.ButtonGet);
		}
		else
		{
			UIDragObject component = this.ButtonGet.GetComponent<UIDragObject>();
			if (component != null)
			{
				// A drag that starts on the button moves the row's parent instead of the button.
				component.target = base.transform.parent;
			}
			this.ButtonGetUIEventListener.onClick = new UIEventListener.VoidDelegate(this.OnClickButtonGet);
		}
	}

	private void OnClickButtonGet(GameObject go)
	{
		// The handler is registered only for unopened rows, which are the rows Present gives a
		// callback.
		this.mOnClickButtonGet(this);
	}
}
