/*
 * Builds and maintains a vertical list of item buttons, either for equipment selection or for a
 * shop. Start creates a fresh ItemDataForAvater and clears its ownership, so SetSelectPanel must
 * run after Start. SetSelectPanel sorts item ids by base stat and filters them. It then
 * instantiates one button per item, spaced 140 units downward, and fills each through SetOneBtn
 * and, in shop mode, SetOneBtnShop. The lookup methods convert between item ids and list rows
 * using that same spacing, and scroll and equip-button requests from public calls are applied
 * later in Update.
 */
using UnityEngine;


public class ItemsPanelSet : MonoBehaviour
{
	public	GameObject		BtnPrefab;
	public	GameObject		ButtonsRoot;
	public	GameObject		ButtonsSelectorRoot;
	public	GameObject		goCheckMark;
	public	GameObject		goEquipMark;
	public	GameObject		goCheckMarkTemplate;
	public	UILabel			labelItemKougeki;
	public	UILabel			labelItemSubayasa;
	public	UILabel			labelItemMeichu;
	public	Transform		labelKougeki;
	public	Transform		labelTairyoku;
	public	Transform		labelMeichu;
	public	Transform		labelGuard;
	public	UILabel			labelItemName;
	public	UISprite		iconType;
	public	UISprite		iconImage;
	public	GameObject		iconEquip;
	public	UIAtlas			atlasWear;
	public	UIAtlas			atlasWeapon;
	public	UIScrollBar		scb;
	public	GameObject		scb_up;
	public	GameObject		scb_down;
	/// <summary>
	/// Pending equip-button request: 0 means none, 1 enable, 2 disable; Update consumes it.
	/// </summary>
	private	int				equip_button_onoff = 0;
	public	UIButton		buttonEquip;
	public	bool			isEquip;
	/// <summary>
	/// Makes the first request restyle the button even when isEquip already matches it.
	/// </summary>
	private bool			isFirst = true;

	/// <summary>
	/// Row to scroll to, or -1 when no scroll change is pending.
	/// </summary>
	private	int				scbChg = -1;
	/// <summary>
	/// Counts the one-frame delay before the scroll value is written.
	/// </summary>
	private int				scbChgStep = 0;
	private ItemDataForAvater	idat;

	void Start()
	{
		// Each panel owns its own instance, and InitData zeroes both ownership tables.
		idat = ScriptableObject.CreateInstance<ItemDataForAvater>();
		idat.InitData();
	}

	void Update()
	{
		// A pending change waits one Update (step 0 to 1) before the scroll value is written.
		if( 0 <= scbChg ){
			switch( scbChgStep ){
			case 0:
				scbChgStep = 1;
				break;
			case 1:
				int lastOne = scbChg;
				float setvalue;
				int num = ButtonsSelectorRoot.GetComponent<SelectorRoot>().GetNum();
				// Maps the row to a scroll value for a three-row view. Lists of three or fewer and
				// the first rows pin to the top, the last two rows pin to the bottom, and other
				// rows scale linearly; for example, num 10 and row 5 give 4/7 ≈ 0.571.
				if( num <= 3 ){
					setvalue = 0.0001f;
				} else if( lastOne >= num-2 ){
					setvalue = 0.999f;
				}else if( lastOne >= 2 ){
					setvalue = (lastOne-1)*1.0f/(num-3);
				}else{
					setvalue = 0.0001f;
				}
				scb.scrollValue = setvalue;
				scbChg = -1;
				scbChgStep = 0;
				break;
			}
		}
		// Restyles the equip button only when the requested state differs from isEquip or on the
		// first request, then clears the request.
		if( 0 < equip_button_onoff ){
			CommonButtonCopier btn = buttonEquip.GetComponent<CommonButtonCopier>();
			MenuUIButtonColor	btnUI = buttonEquip.GetComponent<MenuUIButtonColor>();
			if( equip_button_onoff == 1 ){
				if( ( false == isEquip ) || isFirst  ){
					btn.SetColor( false );
					btnUI.deny = false;
					isEquip = true;
					isFirst = false;
				}
			}else{
				if( isEquip || isFirst ){
					btn.SetColor( true );
					btnUI.deny = true;
					isEquip = false;
					isFirst = false;
				}
			}
			equip_button_onoff = 0;
		}
	}

	/// <summary>
	/// type 0–2 lists one weapon type and type 3 lists armor; isShop lists buyable items instead of
	/// owned ones.
	/// </summary>
	public void	SetSelectPanel( int type, bool isShop )
	{
		int[]	idTable;

		// This ownership table is only consulted outside the shop, to filter out unowned items.
		if( isShop ){
			idTable = idat.weapon_a_have;
		}else if( type == 3 ){
			idTable = idat.weapon_a_have;
		}else{
			idTable = idat.weapon_r_have;
		}

		// The check mark is created once and reparented on every call; the equip mark must already
		// be assigned.
		if( null == goCheckMark ){
			goCheckMark = Instantiate( goCheckMarkTemplate ) as GameObject;
		}
		goCheckMark.transform.parent = ButtonsSelectorRoot.transform;
		goEquipMark.transform.parent = ButtonsSelectorRoot.transform;
		goCheckMark.transform.localScale = Vector3.one;
		goCheckMark.transform.localPosition = Vector3.zero;
	
		// Removes buttons from any previous call; Destroy takes effect at the end of the frame.
		foreach( Transform child in ButtonsRoot.transform ){
			Destroy( child.gameObject );
		}


		// The length falls back to the weapon count when accessing the database table throws.
		int lgt = ItemDataForAvater.ALL_WEAPON_NUM;
		try{
			if( type == 3 ){
				lgt = DB_AvatarArmorData.tbl.Length;
			}else{
				lgt = DB_AvatarWeaponData.tbl.Length;
			}
		}catch( System.Exception ){}
		
		int[] itemTable = new int[ lgt ];
		
		for( int i = 0; i < lgt; i++ )
			itemTable[ i ] = (int)-1;
		
		// Insertion sort by base stat, ascending. Each listed id goes before the first entry with
		// a strictly higher stat, so equal stats keep id order: if id 0 has 10 attack and id 1 has
		// 5, id 1 takes slot 0 and id 0 moves to slot 1. Ids with a negative unlock level are left
		// out, and -1 marks the unused tail.
		for( int id = 0; id < lgt; id++ ){
			int unlockLevel = ItemDataForAvater.getWeaponUnlockLevel( type, id );
			if( 0 > unlockLevel ){
				continue;
			}
			int bdefine;
			if( type == 3 ){
				bdefine = ItemDataForAvater.getItemBaseDef( id );
			}else{
				bdefine = ItemDataForAvater.getItemBaseAtk( id );
			}
			for( int assortie = 0; assortie <= id; assortie++ ){
				if( itemTable[ assortie ] == (int)-1 ){
					itemTable[ assortie ] = id;
					break;
				}else {
					int tagdefine;
					if( type == 3 ){
						tagdefine = ItemDataForAvater.getItemBaseDef( itemTable[ assortie ] );
					}else{
						tagdefine = ItemDataForAvater.getItemBaseAtk( itemTable[ assortie ] );
					}
					if( bdefine < tagdefine ){
						// Shifts slots assortie through id-1 one place right by swapping downward
						// from id. Slot id is still -1 here, because at most id ids have been
						// placed.
						for( int assortieBack = id; assortieBack > assortie && assortieBack > 0; assortieBack-- ){
							int put = itemTable[ assortieBack-1 ];
							itemTable[ assortieBack-1 ] = itemTable[ assortieBack ];
							itemTable[ assortieBack ] = put;
						}
						itemTable[ assortie ] = id;
						break;
					}
				}
			}
		}

		int	haveNum = 0;
		int	j = 0;
		// The first -1 ends the sorted ids, so the loop stops there.
		for( int i = 0; i < lgt; i++ ){
			int	id = itemTable[ i ];
			if( id == (int)-1 ){
				break;
			}
			int realid = id;
			// Outside the shop, only owned items (a positive entry) are listed.
			if( (!isShop) && ( idTable[ id ] <= 0 ) ){
				continue;
			}
			// Weapon lists keep only one weapon type; armor lists keep only pieces of the player's
			// gender.
			if( ( type >=0 ) && ( type <= 2 ) && ( ItemDataForAvater.getWeaponType( realid ) != type ) ){
				continue;
			}else if( ( type == 3 ) && ( !ItemDataForAvater.isEqualArmorAvatarGender( realid ) ) ){
				continue;
			}
			if( isShop ){
				int unlockLevel = ItemDataForAvater.getWeaponUnlockLevel( type, realid );
				if( ( 0 > unlockLevel ) ){
					continue;
				}
				// The shop shows items up to five levels above the player: at level 10, an item
				// unlocking at 15 appears locked and one unlocking at 16 is hidden.
				if( GameResData.lv + 5 < unlockLevel ){
					continue;
				}
			}
			// まず一文ボタン作る
			GameObject	go = Instantiate( BtnPrefab ) as GameObject;
			// rootへ
			go.transform.parent = ButtonsRoot.transform;
			// Row j sits 140 units below row 0; getButtonsIndexFromIndex and
			// getIndexFromButtonsIndex rely on this spacing.
			go.transform.localPosition = new Vector3( 0.0f, -140 * j, 0.0f );
			go.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			// シリアルは
			go.GetComponent<SelectOneSprite>().mId = id;
			go.GetComponent<SelectOneSprite>().selRoot = ButtonsSelectorRoot.GetComponent<SelectorRoot>();
			go.GetComponent<SelectOneSprite>().Check = goCheckMark;
			// このIDについて設定
			if( type == 3 ){
				SetOneBtn( go, type, idat.getHaveWeapon_A( realid ), true );
			}else{
				SetOneBtn( go, ItemDataForAvater.getWeaponType( realid ), realid, true );
			}
			// ショップの場合にはショップタイプ別にまた書き変える
			if( isShop ){
				int unlockLevel = ItemDataForAvater.getWeaponUnlockLevel( type, realid );
				int price = ItemDataForAvater.getWeaponPrice( type, realid );
				// Shop state: 2 means still locked, 1 owned, 0 buyable.
				if( 0 <= unlockLevel ){
					if( unlockLevel > GameResData.lv ){
						// Locked
						SetOneBtnShop( go, type, realid, 2, price, unlockLevel );
					}else{
						// Unlock, but not have
						if( idat.isHaveWeaponArmor( type, realid ) ){
							// Purchased
							SetOneBtnShop( go, type, realid, 1, price, unlockLevel );
						}else{
							SetOneBtnShop( go, type, realid, 0, price, unlockLevel );
						}
					}
				}else{
					if( idat.isHaveWeaponArmor( type, realid ) ){
						// Purchased
						SetOneBtnShop( go, type, realid, 1, price, unlockLevel );
					}else{
						SetOneBtnShop( go, type, realid, 0, price, unlockLevel );
					}				
				}
			}
			j++;
		}
		if( j > 3 ){
			scb_up.GetComponent<ScrollBarBtn>().num = j-3;
			scb_down.GetComponent<ScrollBarBtn>().num = j-3;
		}else{
			scb_up.SetActiveRecursively( false );
			scb_down.SetActiveRecursively( false );
		}
	}

	/// <summary>
	/// Fills a button's name, type icon, stat labels and image; type 0–2 picks the weapon atlas and
	/// 3 the wear atlas. The attack label shows getItemParam's second value (weapon attack) and the
	/// defense label its third (armor defense).
	/// </summary>
	private	void	SetOneBtn( GameObject go, int type, int id, bool equip )
	{
		GameObject	objLabel;
		// 武器名
		objLabel = go.transform.FindChild("Label").gameObject;
		UILabel	label = objLabel.GetComponent<UILabel>();
		if( label != null ){
			NGUICommon.SetStringWithScaleAuto( label, ItemDataForAvater.getItemName( type, id ), 11.0f );
		}

		GameObject	icon;
		icon = go.transform.FindChild("Icon").gameObject;
		icon.GetComponent<UISprite>().spriteName = ItemDataForAvater.GetAttrbuteIconSpriteName( type );

		// ダメージパラメータ
		int atk = 0;
		int def = 0;
		int param = 0;
		ItemDataForAvater.getItemParam( id, type, ref atk, ref def, ref param );
		objLabel = go.transform.FindChild("Text_DetaAttackNum").gameObject;
		objLabel.GetComponent<UILabel>().text = def.ToString();
		objLabel = go.transform.FindChild("Text_DetaDefenseNum").gameObject;
		objLabel.GetComponent<UILabel>().text = param.ToString();

		UIAtlas[]	tbl = { atlasWeapon, atlasWeapon, atlasWeapon, atlasWear };
		// 画像
		icon = go.transform.FindChild("Image").gameObject;
		icon.GetComponent<UISprite>().spriteName = ItemDataForAvater.GetItemImageSpriteName( type, id, (int)(((int)GameResData.avaterData.genderId==0)?0:1) );
		icon.GetComponent<UISprite>().atlas = tbl[ type ];
	}
	
	/// <summary>
	/// btntype 0 shows the price, and 1 also dims the button and shows the purchased marker. 2
	/// hides the price, dims the button and shows the lock and unlock level, and any other value
	/// leaves the button unchanged.
	/// </summary>
	private	void	SetOneBtnShop( GameObject go, int type, int id, int btntype, int coin, int unlockLv )
	{
		GameObject	objLabel;
		objLabel = go.transform.FindChild("GameObject/CoinMark").gameObject;
		GameObject	objCoinV = go.transform.FindChild("GameObject/CoinValue").gameObject;
		GameObject	objLocked = go.transform.FindChild("GameObject/Locked").gameObject;
		GameObject	objLvValue = go.transform.FindChild("GameObject2/UnlockLevel").gameObject;
		GameObject	objLvText = go.transform.FindChild("GameObject2/UnlockLevelText").gameObject;
		GameObject	objWill = go.transform.FindChild("GameObject2/WillUnlock").gameObject;
		GameObject	objGa = go.transform.FindChild("GameObject2/Purchased").gameObject;

		switch( btntype ){
		case 0: // コインはあるが買ってないのでDisableでない
			objGa.active = false;
			objLabel.active = true;
			objCoinV.active = true;
			objLocked.active = false;
			objLvValue.active = false;
			objLvText.active = false;
			objWill.active = false;
			objCoinV.GetComponent<UILabel>().text = coin.ToString();
			break;
		case 1:	// 買ったのでDisable
			objGa.active = false;
			objLabel.active = true;
			objCoinV.active = true;
			objLocked.active = false;
			objLvValue.active = false;
			objLvText.active = false;
			objWill.active = false;
			objCoinV.GetComponent<UILabel>().text = coin.ToString();
			// Halves the RGB of every widget; the factor compounds if the same button is styled
			// twice.
			UIWidget[]  wds = go.transform.GetComponentsInChildren<UIWidget>();
			foreach( UIWidget omae in wds ){
				Color col = omae.color;
				col.r *= 0.5f;
				col.g *= 0.5f;
				col.b *= 0.5f;
				omae.color = col;
			}
			objGa.active = true;
			break;			
		case 2:  // LV制限
			objGa.active = false;
			objLabel.active = false;
			objCoinV.active = false;
			objLocked.active = false;
			objLvValue.active = false;
			objLvText.active = false;
			objWill.active = false;

			objLvValue.GetComponent<UILabel>().text = unlockLv.ToString();
			wds = go.transform.GetComponentsInChildren<UIWidget>();
			foreach( UIWidget omae in wds ){
				Color col = omae.color;
				col.r *= 0.5f;
				col.g *= 0.5f;
				col.b *= 0.5f;
				omae.color = col;
			}
			objLocked.active = true;
			objLvValue.active = true;
			objLvText.active = true;
			objWill.active = true;
			break;			
		default:
			break;
		}
	}

	/// <summary>
	/// These four toggles change only sprite alpha, so the marks stay active and keep their
	/// position.
	/// </summary>
	public void OffEquipMark()
	{
		goEquipMark.GetComponentInChildren<UISprite>().color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
	}

	public void OnEquipMark()
	{
		goEquipMark.GetComponentInChildren<UISprite>().color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
	}

	public void OffSelectCheck()
	{
		goCheckMark.GetComponentInChildren<UISprite>().color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
	}

	public void OnSelectCheck()
	{
		goCheckMark.GetComponentInChildren<UISprite>().color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
	}

	/// <summary>
	/// Hides the equip mark, then moves it onto the button whose mId equals index, adding
	/// ButtonsRoot's offset because the mark is parented to ButtonsSelectorRoot. An index of 0 also
	/// enables the equip button at once.
	/// </summary>
	public void SetEquipMark( int index )
	{
		goEquipMark.transform.localPosition = Vector3.zero;
		goEquipMark.GetComponentInChildren<UISprite>().color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
		foreach( Transform it in  ButtonsRoot.transform ){
			SelectOneSprite	selBtn = it.GetComponent<SelectOneSprite>();
			if( selBtn && ( selBtn.mId == index ) ){
				goEquipMark.transform.localPosition = selBtn.gameObject.transform.localPosition + ButtonsRoot.transform.localPosition;
				goEquipMark.GetComponentInChildren<UISprite>().color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			}
		}
		
		if( index == 0 ){
			CommonButtonCopier btn = buttonEquip.GetComponent<CommonButtonCopier>();
			MenuUIButtonColor	btnUI = buttonEquip.GetComponent<MenuUIButtonColor>();
			btn.SetColor( false );
			btnUI.deny = false;
			isEquip = true;
		}
	}

	/// <summary>
	/// The check is shown only when SelectorRoot returns a positive result; a scroll update is then
	/// queued for Update.
	/// </summary>
	public  void SetSelectCheck( int index )
	{
		OffSelectCheck();
		int res = ButtonsSelectorRoot.GetComponent<SelectorRoot>().SetSelectedId( index, false );
		if( 0 < res ){
			OnSelectCheck();
		}
		scbChg = 0;
	}

	/// <summary>
	/// Inverts the 140-unit spacing: a button at y -280 gives (280 + 40) / 140 = 2. Returns -1 when
	/// no button has that id.
	/// </summary>
	public int	getButtonsIndexFromIndex( int index )
	{
		foreach( Transform it in  ButtonsRoot.transform ){
			SelectOneSprite	selBtn = it.GetComponent<SelectOneSprite>();
			if( selBtn && ( selBtn.mId == index ) ){
				Vector3  omae = it.localPosition;
				return ( (int) -omae.y + 40 ) / 140;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the mId of the button in row bindex, using the same row formula, or -1 if none
	/// matches.
	/// </summary>
	public	int		getIndexFromButtonsIndex( int bindex )
	{
		foreach( Transform it in  ButtonsRoot.transform ){
			SelectOneSprite	selBtn = it.GetComponent<SelectOneSprite>();
			if( selBtn ){
				int oyasumi = bindex;
				Vector3  omae = it.localPosition;
				if( oyasumi == ( (int) -omae.y + 40 ) / 140 )
				{
					return selBtn.mId;
				}
			}
		}
		return -1;	
	}

	/// <summary>
	/// Only records the request; Update applies it on the next frame.
	/// </summary>
	public	void	setButtonEquipOnOff( bool onoff )
	{
		equip_button_onoff = onoff ? 1 : 2;
		ButtonDisabler	btn = buttonEquip.GetComponent<ButtonDisabler>();
		if( btn ){
		}
	}

	/// <summary>
	/// Disables the equip button at once and drops any pending request, so Update cannot undo it.
	/// </summary>
	public	void	setButtonEquipOff()
	{
		CommonButtonCopier btn = buttonEquip.GetComponent<CommonButtonCopier>();
		MenuUIButtonColor	btnUI = buttonEquip.GetComponent<MenuUIButtonColor>();
		btn.SetColor( true );
		btnUI.deny = true;
		isEquip = false;
		isFirst = false;
		equip_button_onoff = 0;
	}

	public	ItemDataForAvater	getIdat()
	{
		return idat;
	}
}
