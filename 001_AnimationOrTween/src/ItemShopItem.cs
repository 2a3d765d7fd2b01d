/*
 * Drives one row of the item shop list. Init copies an item record, wires its one or two price
 * buttons, and sets the tag and item icons, the name, the description and the owned-count or
 * remaining-time label. Update then polls global counters every frame and rewrites that label only
 * when the watched value has changed. Pressing a price button plays a sound and passes the item
 * and the chosen price to the callback given to Init.
 */
using UnityEngine;
using System;

public class ItemShopItem : MonoBehaviour {

	public UILabel	labelHaveText;

	/// <summary>
	/// Set by the owner in Init; it receives the item and the price entry of the pressed button.
	/// </summary>
	private Action<DB_ItemShop.Item,DB_ItemShop.Item.Price>	mOpenBuy = null;
	private DB_ItemShop.Item	mData = null;
	private AudioSE				mAudioSE;
	/// <summary>
	/// Last shown values, kept so that Update rewrites the label only when the global value
	/// differs.
	/// </summary>
	private int					mPossessNum;
	private string				mEffectTime;

	// Use this for initialization
	private void Awake () {
		mAudioSE = (AudioSE)FindObjectOfType(typeof(AudioSE));
	}

	private void Start () {
	}

	// Update is called once per frame
	private void Update () {
		
		// Until Init runs, mData is null and nothing is polled.
		if(mData != null){
			// Type 0 tracks the global owned count. Type 1 tracks one of three boost times chosen
			// by resourceType, and any other resourceType is left unwatched. Every other type
			// tracks the upgrade boost time.
			if(mData.type == 0){
				// 残量値
				if(mPossessNum != GameResData.vintageWine){
					mPossessNum = GameResData.vintageWine;
					SetHaveText();
				}

			} else if(mData.type == 1){
				// 時間
				switch(mData.resourceType){
				case	0:
					if(mEffectTime != DB_ItemShop.timeBoostTG){
						mEffectTime = DB_ItemShop.timeBoostTG;
						SetHaveText();
					}
					break;
					
				case	1:
					if(mEffectTime != DB_ItemShop.timeBoostSW){
						mEffectTime = DB_ItemShop.timeBoostSW;
						SetHaveText();
					}
					break;
					
				case	2:
					if(mEffectTime != DB_ItemShop.timeBoostPS){
						mEffectTime = DB_ItemShop.timeBoostPS;
						SetHaveText();
					}
					break;
				}
			} else {
				// 時間
				if(mEffectTime != DB_ItemShop.timeBoostUpgrade){
					mEffectTime = DB_ItemShop.timeBoostUpgrade;
					SetHaveText();
				}
			}
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(DB_ItemShop.Item data,Action<DB_ItemShop.Item,DB_ItemShop.Item.Price> openBuy){
	
		mData     = data;
		mOpenBuy  = openBuy;
		// Seeding the caches from the record means the first Update rewrites the label only if the
		// global values already differ from it.
		mPossessNum = mData.possessNum;
		mEffectTime = mData.effectTime;

		// ボタン
		SetPriceButton("ButtonBuy1");
		SetPriceButton("ButtonBuy2U");
		SetPriceButton("ButtonBuy2D");

		// アイコン
		UISlicedSprite icon = MenuTools.FindComponent<UISlicedSprite>(this.transform,"Tag");
		if(icon != null){
			// NotUse hides the tag, and the other two options pick the Japanese sprite when
			// language is 0. Any other value leaves the tag unchanged.
			switch(mData.optionIcon){
			case	(int)DB_ItemShop.Item.OptionIcon.NotUse:
				MenuTools.SetActive(icon.transform,false);
				break;
			
			case	(int)DB_ItemShop.Item.OptionIcon.MostPopular:
				icon.spriteName = (Define.language == 0) ? "ItemShop_MostPopular_Ja" : "ItemShop_MostPopular";
				break;
				
			case	(int)DB_ItemShop.Item.OptionIcon.BestValue:
				icon.spriteName = (Define.language == 0) ? "ItemShop_SestValue_Ja" : "ItemShop_SestValue";
				break;
			}
		}
		
		// アイコン
		UISlicedSprite sprite = MenuTools.FindComponent<UISlicedSprite>(this.transform,"Icon");
		if(sprite != null){
			sprite.spriteName = GetSpriteNameIcon();
		}

		// アイテム名
		{
			UILabel label = MenuTools.FindComponent<UILabel>(this.transform,"ItemName");
			if(label != null){
				string name = mData.displayName;
				NGUICommon.SetStringWithScaleAuto(label,name,13.0f);
			}
		}
		
		// 説明文
		{
			UILabel label = MenuTools.FindComponent<UILabel>(this.transform,"Text");
			if(label != null){
				string text = mData.information;
				NGUICommon.SetStringWithScaleAuto(label,text,16.0f);
			}
		}
		
		// 所持数or有効時間
		SetHaveText();
	}

	/// <summary>
	/// 所持数or有効時間のセット
	/// </summary>
	private void SetHaveText(){

		// Type 0 shows the owned count, with a separate text for zero. Every other type shows the
		// effect time, with a separate text when it is the string "0".
		if(mData.type == 0){
			// 残量
			if(mPossessNum == 0){
				labelHaveText.text = Localize.GetString("ItemShopEmpty");
			} else {
				labelHaveText.text = string.Format(Localize.GetString("ItemShopOwn"),mPossessNum);
			}

		} else {
			// 時間
			if(mEffectTime == "0"){
				labelHaveText.text = Localize.GetString("ItemShopUnuse");
			} else {
				labelHaveText.text = string.Format(Localize.GetString("ItemShopUse"),mEffectTime);
			}
		}
	}

	/// <summary>
	/// PriceButtonの処理
	/// </summary>
	private void SetPriceButton(string name){
		
		Transform priceButton = this.transform.FindChild(name);
		
		if(priceButton == null){
			return;
		}
		
		// With listNum 1 only ButtonBuy1 stays active. Otherwise ButtonBuy2U and ButtonBuy2D stay
		// active and ButtonBuy1 is hidden.
		bool active = (mData.listNum == 1) ? (name == "ButtonBuy1") : (name != "ButtonBuy1");
		
		if(active){
		
			// ButtonBuy1 and ButtonBuy2U use price index 0 and ButtonBuy2D uses index 1, so
			// two-button items need at least two priceList entries.
			int btnNo = (name == "ButtonBuy1" || name == "ButtonBuy2U") ? 0 : 1;
			
			UIDragObject drag = priceButton.GetComponent<UIDragObject>();
			if(drag != null){
				// A drag that starts on a button moves the row's parent instead, so the list still
				// scrolls.
				drag.target = this.transform.parent;
			}
			
			UIEventListener	eventlist = priceButton.GetComponent<UIEventListener>();
			if(eventlist != null){
				if(btnNo == 0){
					eventlist.onClick = delegate(GameObject go) {
						OnClickBuy0();
					};
				} else {
					eventlist.onClick = delegate(GameObject go) {
						OnClickBuy1();
					};
				}
			}
			
			{
				// 数値
				UILabel label = MenuTools.FindComponent<UILabel>(priceButton,"ItemNumber_00");
				if(label != null){
					if(mData.type == 0){
						label.text = string.Empty;
					} else {
						// Days are padded to two characters before they go into the localized
						// text, e.g. 7 becomes " 7" and 30 stays "30".
						string text = string.Format(Localize.GetString("ItemShopDay"),mData.priceList[btnNo].days.ToString().PadLeft(2));
						NGUICommon.SetStringWithScaleAuto(label,text,3.0f);
					}
				}
			}
			
			{
				// 日数／個数
				UILabel label = MenuTools.FindComponent<UILabel>(priceButton,"ItemNumber");
				if(label != null){
					if(mData.type == 0){
						// 残量
						label.text = string.Empty;
					} else {
						// 時間
						label.text = string.Empty;
					}
				}
			}
			
			{
				// お値段
				UILabel label = MenuTools.FindComponent<UILabel>(priceButton,"ItemNumber_0000");
				if(label != null){
					label.text = mData.priceList[btnNo].GC.ToString();
				}
			}
			
		} else {
		
			// 無効にしてチラつき回避
			MenuTools.SetActive(priceButton,false);
		}
	}

	/// <summary>
	/// アイコンのスプライト名取得
	/// </summary>
	private string GetSpriteNameIcon(){
		string ret = string.Empty;
		// Returns an empty string when the type or resource type matches none of the cases.
		switch(mData.type){
		case	(int)DB_ItemShop.Item.Type.Limited:
			ret = "ChargeItem01_00";
			break;
		case	(int)DB_ItemShop.Item.Type.Time:
			switch(mData.resourceType){
			case	(int)DB_ItemShop.Item.RType.Bounty:
				ret = "ChargeItem02_00";
				break;
			
			case	(int)DB_ItemShop.Item.RType.Food:
				ret = "ChargeItem03_00";
				break;
				
			case	(int)DB_ItemShop.Item.RType.Reside:
				ret = "ChargeItem04_00";
				break;
			}
			break;
		case	(int)DB_ItemShop.Item.Type.Stamina:
			ret = "ChargeItem06_00";
			break;
		}
		return ret;
	}

	/// <summary>
	/// Buyボタン押下時
	/// </summary>
	private void OnClickBuy0(){
		if(mAudioSE != null){
			mAudioSE.Play(37);
		}
		if(mOpenBuy != null){
			// Passes the first price entry; OnClickBuy1 passes the second.
			mOpenBuy(mData,mData.priceList[0]);
		}
	}
	
	/// <summary>
	/// Buyボタン押下時
	/// </summary>
	private void OnClickBuy1(){
		if(mAudioSE != null){
			mAudioSE.Play(37);
		}
		if(mOpenBuy != null){
			mOpenBuy(mData,mData.priceList[1]);
		}
	}
}
