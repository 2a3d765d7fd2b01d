/*
 * Shows the notification button with a count badge while the menu is in the REVOLVER state, and
 * polls DB_Notice.DownList every 60 seconds. The count is one for any pending presents plus the
 * number of downloaded notices. The button only becomes visible when that count is above zero.
 * After each successful download it re-runs Open, so the badge refreshes and the button can
 * appear. A click stops polling, waits for DB_Notice's current request to finish, then switches
 * MenuState to NOTICE for the list panel.
 */
using UnityEngine;
using System.Collections;

public class NoticeButton : MonoBehaviour
{
	//------------------------------------------------------------------
	#region Member

	private MenuAction mMenuAction;				//メニューの開閉動作を制御
	private bool mOpen = false;					//メニュー開閉判定
	
	private DB_Notice mDB_Notice;				//お知らせ情報
	/// <summary>
	/// All pending presents count as a single entry, matching the one present row the list panel
	/// builds. For example, 4 presents and 2 notices give 3.
	/// </summary>
	private int mListCount	= 0;				//お知らせ数
	
	/// <summary>
	/// Holds the last state received. DownListSuccess reads it so that a finished download only
	/// reopens the button while the menu is in REVOLVER.
	/// </summary>
	private MenuState.State mStateCopy;			//メニュー状態のコピー
	
	private DB_Present mDB_Present;				//受取準備完了プレゼント数
	
	private AudioSE mAudioSE;					//シーン内のAudioSE
	
	private bool isCalledEntryLoading = false;	//ロード開始の報告受信時にtrueにする
	
	#endregion //Member
	
	//------------------------------------------------------------------
	#region unityMessage
	
	// Use this for initialization
	void Awake ()
	{
		mMenuAction	= gameObject.GetComponent<MenuAction>();
		mDB_Notice	= MenuTools.FindObject<DB_Notice>();
		mDB_Present	= MenuTools.FindObject<DB_Present>();
		mAudioSE	= FindObjectOfType(typeof(AudioSE)) as AudioSE;
		
		MenuTools.SetActive( transform, false, true, false);
	}
	
	// Use this for initialization
	void Start ()
	{
		//メニュー開始から終了までの間、お知らせを取得
		
		if( !IsInvoking("DownList") )
		{
			// The IsInvoking guard keeps a single repeating schedule. The first request runs
			// immediately and then every 60 seconds.
			InvokeRepeating("DownList", 0f, 60.0f);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	#endregion //unityMessage
	
	//------------------------------------------------------------------
	#region Message
	
	//------------------------------------------------------
	// メニューの状態が切り替わるときに呼ばれる
	//------------------------------------------------------
	// 引数	: state		メニューの状態
	//------------------------------------------------------
	void MesChangeMenuState(MenuState.State state)
	{
		mStateCopy = state;
		switch(state)
		{
			//ガンボの先頭状態 このとき開く
		case MenuState.State.REVOLVER:
			Open();
			break;
			//他状態 このとき閉じる
		default:
			Close();
			break;
		}
	}
	
	#endregion //Message
	//------------------------------------------------------------------
	#region Method
	
	//------------------------------------------------------
	// メニュー画面を開く
	//------------------------------------------------------
	void Open()
	{
		
		//メニューが開いてから終了までの間、お知らせを取得
		
		if( !IsInvoking("DownList") )
		{
			// Restarts polling that a click or OnEntryLoading had cancelled, once the menu is back
			// in REVOLVER.
			InvokeRepeating("DownList", 0f, 60.0f);
		}
		
		if( mDB_Notice != null )
		{
			//受取準備完了プレゼントがあるなら、+1
			mListCount = (mDB_Present.presents.Count > 0) ? 1 : 0;
			
			//お知らせの数を取得
			mListCount += mDB_Notice.listCount;
		}
		
		//カウント表示
		UILabel obj = MenuTools.FindComponent<UILabel>(transform, "Count_News");
		
		if( obj != null )
		{
			// The badge is written before the zero check, so it is refreshed even when the button
			// stays hidden.
			obj.text = mListCount.ToString();
		}
		
		//お知らせ数が0なら開かない
		if( mListCount == 0 )
		{
			// With nothing to show, the button stays inactive as Awake left it, and mOpen stays
			// false.
			return;
		}
		
		//開いている途中なら、処理なし(無限ループ防止)
		if( mOpen )
		{
			return;
		}
		
		//開いている途中に設定
		mOpen = true;
		
		//メニュー画面の有効化
		MenuTools.SetActive( transform, true );
		
		//動作中判定のコライダーを無効に
		MenuTools.SetColliderEnable( transform, false);
		
		//表示演出
		if( mMenuAction != null )
		{
			// Colliders stay disabled during the open animation and come back in MesOpenFinish.
			mMenuAction.Open( MesOpenFinish );
		}
		else
		{
			//開く処理が無いので終了メッセージを直接呼ぶ
			MesCloseFinish();
		}
	}
	
	//------------------------------------------------------
	// 表示演出終了通知
	//------------------------------------------------------
	void MesOpenFinish()
	{
		//動作中判定のコライダーを有効化
		MenuTools.SetColliderEnable( transform, true);
	}
	
	//------------------------------------------------------
	// メニュー画面を閉じる
	//------------------------------------------------------
	void Close()
	{
		//開いている状態で無いなら、処理なし(無限ループ防止)
		if( !mOpen )
		{
			return;
		}
		
		//開いている状態を解除
		mOpen = false;
		
		//動作中判定のコライダーを無効化
		MenuTools.SetColliderEnable( transform, false);
		
		//表示演出
		if( mMenuAction != null )
		{
			mMenuAction.Close( MesCloseFinish );
		}
		else
		{
			//閉じる処理が無いので終了メッセージを直接呼ぶ
			MesCloseFinish();
		}
	}
	
	//------------------------------------------------------
	// 非表示演出終了通知
	//------------------------------------------------------
	void MesCloseFinish()
	{
		//メニュー画面の無効化
		MenuTools.SetActive( transform, false, true, false);
	}
	
	#endregion //Method
	
	//------------------------------------------------------------------
	#region Button Method
	
	//------------------------------------------------------
	// クリック時
	//------------------------------------------------------
	void OnClick()
	{
		StartCoroutine("OnClickNotice");
	}
	
	IEnumerator OnClickNotice()
	{
		//** SE **
		MenuTools.SetColliderEnable( transform, false);
		
		if( mAudioSE != null )
		{
			mAudioSE.Play( 37 );
		}
		//** SE **
		
		//終了判定
		if( IsInvoking("DownList") )
		{
			// Polling stops while the list panel is in use; Open restarts it when the state
			// returns to REVOLVER.
			CancelInvoke("DownList");
		}
		
		//遅くするなら

		yield return new WaitForSeconds(0.2f);
		
		if( mDB_Notice != null )
		{
			//通信処理が終わるまで待つ
			while( !mDB_Notice.IsFinish() )
			{
				// Yields one frame at a time until DB_Notice's current request is done. IsFinish
				// checks only that request, not the present download.
				yield return 0;
			}
		}
		
		//状態切り替え

		MenuState comp = MenuTools.FindObject<MenuState>();

		if( comp != null )
		{
			// This is the state on which the list panel opens. This button's own
			// MesChangeMenuState then closes it through its default branch.
			comp.state = MenuState.State.NOTICE;
		}
	}
	
	void DownList()
	{
		if( mDB_Notice != null )
		{
			// DownListSuccess is called back only when the server returns code 1.
			StartCoroutine( mDB_Notice.DownList( DownListSuccess ) );
		}
	}
	
	void DownListSuccess()
	{
		if( mStateCopy == MenuState.State.REVOLVER )
		{
			// If the button is already open, Open still updates the badge and then returns at the
			// mOpen check.
			Open();
		}
	}
	
	//------------------------------------------------------
	// ロードの開始通知
	//------------------------------------------------------
	void OnEntryLoading()
	{
		// Once loading starts, polling stays cancelled until Open runs again.
		Debug.Log("call NoticeButton.OnEntryLoading()");
		
		//報告の状態
		isCalledEntryLoading = true;
		
		//お知らせの取得を定期的に実行しているなら、終了する
		CancelInvoke("DownList");
	}
	
	#endregion //Button Method
}
