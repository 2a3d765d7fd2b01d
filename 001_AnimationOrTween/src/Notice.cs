/*
 * Runs the notification list panel, which opens when the menu state becomes NOTICE and closes on
 * any other state. Open enables the panel, plays a sound and tries to build the rows. If DB_Notice
 * has not finished downloading the list and presents, Update retries EntryItem every frame while
 * the panel is open and the rows are not yet built. The rows are an optional present summary
 * followed by every notice in DB_Notice.list, each made from prefabNoticeItem under the grid.
 * Closing runs the MenuAction animation, and MesCloseFinish then destroys the rows and restores
 * the MapDef flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Notice : MonoBehaviour
{
	//-------------------------------------------------------------------------
	#region Member
	
	public GameObject prefabMenuBackGround;				//メニューを背景のPrefab
	public GameObject prefabNoticeItem;					//お知らせ項目のPrefab
	public GameObject gameObjectItemGrid;				//UIGridの付いた親オブジェクト
	
	private MenuState mMenuState;					//メニューの大きな管理クラス
	/// <summary>
	/// Set at the start of Open and cleared at the start of Close, so repeated state notifications
	/// do not run either one twice. Update also reads it to decide whether to keep retrying
	/// EntryItem.
	/// </summary>
	private bool mOpen;								//開閉状態
	private MenuAction mMenuAction;					//メニューの表示演出クラス
	
	private DB_Notice mDB_Notice;					//情報管理クラス
	private DB_Present mDB_Present;					//情報管理クラス

	private AudioSE mAudioSE;						//シーン内のAudioSE

	// 項目の追加が済んでいるか？

	private bool mIsListEntry = false;

	#endregion //Member

	//-------------------------------------------------------------------------
	#region unityMessage
	
	// Use this for initialization
	void Awake ()
	{
		mMenuState	= MenuTools.FindObject<MenuState>();
		mMenuAction	= gameObject.GetComponent<MenuAction>();
		mDB_Notice	= MenuTools.FindObject<DB_Notice>();
		mDB_Present	= MenuTools.FindObject<DB_Present>();
		mAudioSE	= FindObjectOfType(typeof(AudioSE)) as AudioSE;
		
		Localize.LoadFile("LocalizeText_MafiaMenuCommon");

		//背景
		
		if( prefabMenuBackGround != null )
		{
			GameObject objMenuBackGround = MenuTools.AddChild(gameObject, prefabMenuBackGround, "MenuBackGround");
			if( objMenuBackGround != null )
			{
				objMenuBackGround.transform.localPosition	= new Vector3(0, 0, 20);		//奥行き
				objMenuBackGround.transform.localScale		= new Vector3(960, 1920, 1f);
			}
		}
		
		//ボタンの処理設定

		Transform tf = transform.FindChild("ButtonClose");
		if( tf != null )
		{
			UIEventListener uiEvent = tf.GetComponent<UIEventListener>();
			if( uiEvent != null )
			{
				// The close button does not close the panel directly. Its coroutine switches
				// MenuState to REVOLVER, and that state change reaches MesChangeMenuState, whose
				// default branch calls Close.
				uiEvent.onClick = delegate(GameObject go){
					StartCoroutine("OnClickButtonClose");
				};
			}
		}

		//メニュー画面の無効化
		MenuTools.SetActive( transform, false, true, false);
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		//オープン中なら
		if( mOpen && !mIsListEntry )
		{
			//お知らせの情報が取れ始めたら、リストへの追加を開始
			EntryItem();
		}
	}

	#endregion //unityMessage
	
	//-------------------------------------------------------------------------
	#region Method

	//-------------------------------------------------------------------------

	/// <summary>
	/// メニューの状態が切り替わるときに呼ばれる
	/// </summary>
	/// <param name="state"></param>
	private void MesChangeMenuState(MenuState.State state)
	{
		switch( state )
		{
		//先頭状態
		case MenuState.State.NOTICE:
			Open();
			break;

		//他状態
		default:
			Close();
			break;
		}
	}
	
	//-------------------------------------------------------------------------
	
	/// <summary>
	/// メニュー画面を開く
	/// </summary>
	private void Open()
	{
		//開いている途中なら、処理なし(無限ループ防止)
		if( mOpen )
		{
			return;
		}
		
		//開いている途中に設定
		mOpen = true;
		
		// Both flags hold these values while the panel is open, and MesCloseFinish sets them back
		// to false and 1.
		MapDef.menuUItouchFlag = true;
		MapDef.gameMode = 9;
		
		//メニュー画面の有効化
		MenuTools.SetActive( transform, true );

		//メニュー角丸背景のコライダーを無効化
		MenuTools.SetColliderEnable( transform, false);
		
		//開くSE
		if( mAudioSE != null )
		{
			mAudioSE.Play( 41 );
		}
		
		//項目のエントリー

		EntryItem();

		
		//表示演出
		if( mMenuAction != null )
		{
			// Colliders stay disabled until the open animation ends and MesOpenFinish re-enables
			// them, so taps during the animation are ignored.
			mMenuAction.Open( MesOpenFinish );
		}
		else
		{
			//開く処理が無いので終了メッセージを直接呼ぶ
			MesCloseFinish();
		}
	}
	
	//-------------------------------------------------------------------------
	
	/// <summary>
	/// 表示演出終了通知
	/// </summary>
	private void MesOpenFinish()
	{
		//メニュー角丸背景のコライダーを有効化
		MenuTools.SetColliderEnable( transform, true);
	}
	
	//-------------------------------------------------------------------------
	
	/// <summary>
	/// メニュー画面を閉じる
	/// </summary>
	private void Close()
	{
		//開いている状態で無いなら、処理なし(無限ループ防止)
		if( !mOpen )
		{
			return;
		}
		
		//開いている状態を解除
		mOpen = false;
		
		//メニュー角丸背景のコライダーを無効化
		MenuTools.SetColliderEnable( transform, false);
	
		//表示演出
		if( mMenuAction != null )
		{
			// Rows are destroyed and the panel is deactivated only in MesCloseFinish, after the
			// close animation has played.
			mMenuAction.Close( MesCloseFinish );
		}
		else
		{
			//閉じる処理が無いので終了メッセージを直接呼ぶ
			MesCloseFinish();
		}
	}
	
	//-------------------------------------------------------------------------
	
	/// <summary>
	/// 非表示演出終了通知
	/// </summary>
	private void MesCloseFinish()
	{
		//項目のリーブ

		LeaveItem();
		
		MapDef.menuUItouchFlag = false;
		MapDef.gameMode = 1;
		
		//メニュー画面の無効化
		MenuTools.SetActive( transform, false, true, false);
	}
	//-------------------------------------------------------------------------
	
	/// <summary>
	/// 項目の生成
	/// </summary>
	private void EntryItem()
	{
		if( mDB_Notice == null )
		{
			return;
		}

		//通信が終わっていなければ処理しない
		if( !mDB_Notice.IsFinishDownList() )
		{
			// Returning here leaves mIsListEntry false, so Update calls EntryItem again next frame
			// until both downloads report finished.
			return;
		}
		
		// Set before building so the rows are made once per opening; LeaveItem clears it for the
		// next opening.
		mIsListEntry = true;
		
		// Puts the grid back at local y 0 before the new rows are added.
		Vector3 pos = gameObjectItemGrid.transform.localPosition;
		pos.y = 0f;
		gameObjectItemGrid.transform.localPosition = pos;

		//グリッドの子オブジェクトのカウント

		int count = 0;

		//プレゼントの項目生成

		if( mDB_Present.presents.Count > 0 )
		{
			//プレゼント情報

			Hashtable hashTable = new Hashtable();
			// Builds a Present notice that matches no server notice: ID -1, an empty sendTime,
			// isNew 0, and count set to the number of pending presents. For example, 3 pending
			// presents give one row with count 3.
			hashTable.Add( "ID",		-1 );
			hashTable.Add( "sendTime",	string.Empty );
			hashTable.Add( "isNew",		0 );
			hashTable.Add( "count",		mDB_Present.presents.Count );

			DB_Notice.Present present = new DB_Notice.Present( hashTable );

			//項目の追加

			GameObject objNoticeItem = MenuTools.AddChild(gameObjectItemGrid, prefabNoticeItem, "Item" + count.ToString("D3"));
		
			if( objNoticeItem != null )
			{
				NoticeItem noticeItem = objNoticeItem.GetComponent<NoticeItem>();
				
				if(noticeItem != null)
				{
					// The present row gets null for the DB_Notice argument, while real notices
					// below get mDB_Notice.
					noticeItem.Init(gameObjectItemGrid.transform, present, null );
				}
			}
			
			//カウントを加算
			count++;
		}

		//お知らせの項目生成

		List<DB_Notice.Notice> list = mDB_Notice.list;
		
		// 全項目をイテレータ分だけ反復
		foreach( DB_Notice.Notice notice in list )
		{
			// Names are zero-padded to three digits. When a present row exists it takes Item000,
			// so the first notice becomes Item001.
			GameObject objNoticeItem = MenuTools.AddChild(gameObjectItemGrid, prefabNoticeItem, "Item" + count.ToString("D3"));
		
			if( objNoticeItem != null )
			{
				NoticeItem noticeItem = objNoticeItem.GetComponent<NoticeItem>();
				
				if(noticeItem != null)
				{
					noticeItem.Init(gameObjectItemGrid.transform, notice, mDB_Notice );
				}
			}
			
			//カウントを加算
			count++;
		}

		//ウィンドウ一覧の再配置
		UIGrid grid = gameObjectItemGrid.GetComponent<UIGrid>();
		if( grid != null )
		{
			// Tells the UIGrid to lay out the newly added children, in the order they were added:
			// present row first, then the notices.
			grid.repositionNow = true;
		}
	}

	//-------------------------------------------------------------------------

	/// <summary>
	/// 項目の削除
	/// </summary>
	private void LeaveItem()
	{
		//項目データの親
		Transform trsParent = transform.FindChild("ItemClip/ItemGrid");
		// Rows are found by this child path, not through gameObjectItemGrid. If the path is
		// missing, nothing is destroyed and mIsListEntry is left unchanged.
		if( trsParent == null )
		{
			return;
		}

		//項目のリスト化を解除

		mIsListEntry = false;
		
		//子オブジェクトのカウント
		int childCount = trsParent.GetChildCount();
		
		// Unity's Destroy takes effect at the end of the frame, so the child count and indices
		// stay valid for the whole loop.
		for( int idx = 0; idx < childCount; idx++ )
		{
			//子オブジェクトの取得
			Transform childTrs = trsParent.GetChild(idx);
			
			//オブジェクトの削除
			Destroy(childTrs.gameObject);
		}
	}
	
	//-------------------------------------------------------------------------

	/// <summary>
	/// 閉じるボタンを押したとき
	/// </summary>
	/// <returns></returns>
	private IEnumerator OnClickButtonClose()
	{
		//** SE **
		MenuTools.SetColliderEnable( transform, false);
		if( mAudioSE != null )
		{
			mAudioSE.Play( 1 );
		}
		
		// The state switch that closes the panel happens 0.2 seconds after the click sound starts.
		yield return new WaitForSeconds(0.2f);
		
		if( mMenuState != null )
		{
			mMenuState.state = MenuState.State.REVOLVER;
		}
	}
	
	#endregion //Method
}
