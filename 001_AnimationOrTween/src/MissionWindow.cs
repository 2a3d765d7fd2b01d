/*
 * Runs the open, close and content-swap animations of the mission panels through static calls.
 * Each Set method stores its target in a static field, disables the relevant colliders and starts
 * an NGUI TweenScale or TweenPosition. The tween's finish callback, a private method on this
 * instance, re-enables input or deactivates the panel and clears the fields. Event-panel
 * transitions zoom and fade, while list, result and reward panels slide 960 units sideways. Only
 * one transition per panel should run at a time, because the callbacks read the shared fields when
 * they finish.
 */
using UnityEngine;

//ミッションイベント画面因数
//	MissionEvent
//	MissionReward
//	MissionList
//	MissionResult
public class MissionWindow : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and used as every tween's eventReceiver, so a MissionWindow must exist and have
	/// woken before any Set method is called, or the callbacks never run.
	/// </summary>
	private static GameObject mGO;

	/// <summary>
	/// Length in seconds of every scale, position and colour tween started here.
	/// </summary>
	public static float m_tw_duration = 0.1f; // トゥイーン処理の時間

	private static GameObject mEventOpen;		//イベントパネルを開く
	private static GameObject mEventClose;	//イベントパネルを閉じる
	private static GameObject mEventWindow;	//イベントウィンドウ
	public static Vector3 closeScale = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Target alpha of every widget when a panel closes; openAlpha is the target when it opens.
	/// Only alpha changes, and each widget keeps its RGB.
	/// </summary>
	public static float closeAlpha = 0.0f;
	/// <summary>
	/// Opening starts a panel at this scale and shrinks it to 1, while closing grows it from 1 to
	/// this scale, so the panel zooms as it fades.
	/// </summary>
	public static Vector3 openScale = new Vector3(1.5f, 1.5f, 1.5f);
	public static float openAlpha = 1.0f;

	private static GameObject mListOpen;		//ミッション一覧を開く
	private static GameObject mListClose;		//ミッション一覧を閉じる
	private static GameObject mListOKBtn;		//OKボタン
	private static GameObject mListEvBtn;		//Eventボタン
	private static GameObject mListRwBtn;		//Rewardボタン

	private static GameObject mResultOpen;	//ミッション結果を開く
	private static GameObject mResultClose;	//ミッション結果を閉じる
	private static GameObject mResultOKBtn;	//OKボタン
	private static GameObject mResultAnim;	//アニメーションコンポーネント

	/// <summary>
	/// Each change pair holds the object being swapped and the action that swaps its content while
	/// it is faded out.
	/// </summary>
	private static GameObject mMessageChange; // メッセーじ差し替え
	private static System.Action mMessageChanger; // メッセージ変更処理
	private static GameObject mCharaChange; // キャラBust変更
	private static System.Action mCharaChanger; // キャラ変更処理

	private static GameObject mRewardOpen;	//ミッション報酬を開く
	private static GameObject mRewardClose;	//ミッション報酬を閉じる
	private static GameObject mRewardOKBtn;	//OKボタン
	private static GameObject mRewardEvBtn;	//Eventボタン


	//初期化
	private void Awake()
	{
		mGO = this.gameObject;
	}

	//-----------------------------------------------
	//イベントパネル
	//-----------------------------------------------
	public static void SetEventOpen( GameObject go)
	{
		mEventOpen = go;		
		// The window collider stays off while the tween runs so it cannot be tapped mid-animation;
		// CallbackEventOpenFinished turns it back on.
		mEventWindow = GameObject.Find("MissionEvent/Camera/Anchor/Panel/EventWindow/Window");
		mEventWindow.collider.enabled = false;
		
		// 開く方
		Transform goPanel = mEventOpen.transform.FindChild("Camera/Anchor/Panel");
		if (goPanel != null)
		{
			goPanel.localScale = openScale;
			TweenScale ts = TweenScale.Begin(goPanel.gameObject, m_tw_duration, Vector3.one);
			if (ts != null)
			{
				ts.eventReceiver	 = mGO;
				// The tween calls the method named here on eventReceiver when it ends. The match
				// is by string, so renaming a callback breaks the link without a compile error.
				ts.callWhenFinished = "CallbackEventOpenFinished";
			}
		}
		// Runs alongside the scale tween, fading every widget under the panel toward openAlpha.
		TweenColorRecursively(mEventOpen, "Camera/Anchor/Panel", true);
	}
	private void CallbackEventOpenFinished()
	{
		mEventWindow.collider.enabled = true;
		mEventOpen = null;
	}

	//-----------------------------------------------
	public static void SetEventClose(GameObject go)
	{
		mEventClose = go;
		mEventWindow = GameObject.Find("MissionEvent/Camera/Anchor/Panel/EventWindow/Window");
		mEventWindow.collider.enabled = false;

		// 閉じる方
		Transform goPanel = mEventClose.transform.FindChild("Camera/Anchor/Panel");
		if (goPanel != null)
		{
			goPanel.localScale = Vector3.one;
			TweenScale ts = TweenScale.Begin(goPanel.gameObject, m_tw_duration, openScale);
			if (ts != null)
			{
				ts.eventReceiver	 = mGO;
				ts.callWhenFinished = "CallbackEventCloseFinished";
			}
		}
		TweenColorRecursively(mEventClose, "Camera/Anchor/Panel", false);
	}

	/// <summary>
	/// Deactivation waits for the close tween to finish, so the zoom-out and fade stay visible.
	/// </summary>
	private void CallbackEventCloseFinished()
	{
		// 閉じる方
		mEventClose.SetActiveRecursively(false);
		mEventClose = null;
	}

	//-----------------------------------------------
	public static void SetMessageChange(GameObject go, System.Action mesChg)
	{
		mMessageChange = go;
		mMessageChanger = mesChg;
		mEventWindow = GameObject.Find("MissionEvent/Camera/Anchor/Panel/EventWindow/Window");
		mEventWindow.collider.enabled = false;

		// 閉じる方
		Transform goPanel = mMessageChange.transform.FindChild("Camera/Anchor/Panel/EventWindow");
		// Only EventWindow is animated here, whereas SetCharaChange animates the whole Panel.
		if (goPanel != null)
		{
			goPanel.localScale = Vector3.one;
			TweenScale ts = TweenScale.Begin(goPanel.gameObject, m_tw_duration, openScale);
			if (ts != null)
			{
				ts.eventReceiver	 = mGO;
				ts.callWhenFinished = "CallbackMessageChangeCloseFinished";
			}
		}
		TweenColorRecursively(mMessageChange, "Camera/Anchor/Panel/EventWindow", false);
	}
	/// <summary>
	/// Runs at the midpoint, when the window has zoomed out and faded, so the new content appears
	/// only as the window reopens. A null action throws at this point, so the reopen tween never
	/// starts.
	/// </summary>
	private void CallbackMessageChangeCloseFinished()
	{
		// メッセージ変更処理
		mMessageChanger();

		// 開く方
		Transform goPanel = mMessageChange.transform.FindChild("Camera/Anchor/Panel/EventWindow");
		if (goPanel != null)
		{
			goPanel.localScale = openScale;
			TweenScale ts = TweenScale.Begin(goPanel.gameObject, m_tw_duration, Vector3.one);
			if (ts != null)
			{
				ts.eventReceiver	 = mGO;
				ts.callWhenFinished = "CallbackMessageChangeOpenFinished";
			}
		}
		TweenColorRecursively(mMessageChange, "Camera/Anchor/Panel/EventWindow", true);
	}
	private void CallbackMessageChangeOpenFinished()
	{
		mEventWindow.collider.enabled = true;
		// Only the window reference is cleared; mMessageChange and its action stay set until the
		// next SetMessageChange.
		mEventWindow = null;
	}

	//-----------------------------------------------
	public static void SetCharaChange(GameObject go, System.Action charaChg)
	{
		mCharaChange = go;
		mCharaChanger = charaChg;
		mEventWindow = GameObject.Find("MissionEvent/Camera/Anchor/Panel/EventWindow/Window");
		mEventWindow.collider.enabled = false;

		// 閉じる方
		Transform goPanel = mCharaChange.transform.FindChild("Camera/Anchor/Panel");
		if (goPanel != null)
		{
			goPanel.localScale = Vector3.one;
			TweenScale ts = TweenScale.Begin(goPanel.gameObject, m_tw_duration, openScale);
			if (ts != null)
			{
				ts.eventReceiver	 = mGO;
				ts.callWhenFinished = "CallbackCharaChangeCloseFinished";
			}
		}
		TweenColorRecursively(mCharaChange, "Camera/Anchor/Panel", false);
	}
	/// <summary>
	/// Follows the same close, swap, reopen order as the message change, with the action run while
	/// the Panel is faded out.
	/// </summary>
	private void CallbackCharaChangeCloseFinished()
	{
		// 変更メソッド呼び出し
		mCharaChanger();

		// 開く方
		Transform goPanel = mCharaChange.transform.FindChild("Camera/Anchor/Panel");
		if (goPanel != null)
		{
			goPanel.localScale = openScale;
			TweenScale ts = TweenScale.Begin(goPanel.gameObject, m_tw_duration, Vector3.one);
			if (ts != null)
			{
				ts.eventReceiver	 = mGO;
				ts.callWhenFinished = "CallbackCharaChangeOpenFinished";
			}
		}
		TweenColorRecursively(mCharaChange, "Camera/Anchor/Panel", true);
	}
	private void CallbackCharaChangeOpenFinished()
	{
		mEventWindow.collider.enabled = true;
		mEventWindow = null;
		// Unlike the message change, this also clears the changed object.
		mCharaChange = null;
	}

	//-----------------------------------------------
	//ミッションリストパネル
	//-----------------------------------------------
	public static void SetListOpen( GameObject go)
	{
		Debug.Log("SetListOpen");
		mListOpen = go;		
		mListEvBtn = GameObject.Find("MissionList/Camera/Anchor/Panel/EventCallButton");
		mListOKBtn = GameObject.Find("MissionList/Camera/Anchor/Panel/OKButton");
		mListRwBtn = GameObject.Find("MissionList/Camera/Anchor/Panel/RewardCallButton");

		if (mListEvBtn != null)
		{
			mListEvBtn.collider.enabled = false;
		}
		if (mListOKBtn != null)
		{
			mListOKBtn.collider.enabled = false;
		}
		if (mListRwBtn != null)
		{
			mListRwBtn.collider.enabled = false;
		}

		Transform goPanel = mListOpen.transform.FindChild("Camera/Anchor/Panel");
		if (goPanel != null)
		{
			// The panel is placed at x = 960 first, so the slide always starts from the same point
			// whatever position it was left at.
			goPanel.localPosition = new Vector3(960.0f, 0.0f, 0.0f);
			TweenPosition tp = TweenPosition.Begin(goPanel.gameObject, m_tw_duration, Vector3.zero);
			if (tp != null)
			{
				tp.eventReceiver = mGO;
				tp.callWhenFinished = "CallbackListOpenFinish";
			}
		}
	}
	private void CallbackListOpenFinish()
	{
		if (mListEvBtn != null)
		{
			mListEvBtn.collider.enabled = true;
		}
		if (mListOKBtn != null)
		{
			mListOKBtn.collider.enabled = true;
		}
		if (mListRwBtn != null)
		{
			mListRwBtn.collider.enabled = true;
		}
	}

	//-----------------------------------------------
	public static void SetListClose( GameObject go, bool towardLeft = false)
	{
		mListClose = go;		
		mListEvBtn = GameObject.Find("MissionList/Camera/Anchor/Panel/EventCallButton");
		mListOKBtn = GameObject.Find("MissionList/Camera/Anchor/Panel/OKButton");
		mListRwBtn = GameObject.Find("MissionList/Camera/Anchor/Panel/RewardCallButton");

		if (mListEvBtn != null)
		{
			mListEvBtn.collider.enabled = false;
		}
		if (mListOKBtn != null)
		{
			mListOKBtn.collider.enabled = false;
		}
		if (mListRwBtn != null)
		{
			mListRwBtn.collider.enabled = false;
		}

		Transform goPanel = mListClose.transform.FindChild("Camera/Anchor/Panel");
		if (goPanel != null)
		{
			goPanel.localPosition = Vector3.zero;
			TweenPosition tp;
			// towardLeft picks the exit side: -960 slides the list to the left, otherwise it goes
			// to +960, the side it enters from.
			if (towardLeft)
			{
				tp = TweenPosition.Begin(goPanel.gameObject, m_tw_duration, new Vector3(-960.0f, 0.0f, 0.0f));
			} else {
				tp = TweenPosition.Begin(goPanel.gameObject, m_tw_duration, new Vector3(960.0f, 0.0f, 0.0f));
			}
			if (tp != null)
			{
				tp.eventReceiver = mGO;
				tp.callWhenFinished = "CallbackListCloseFinished";
			}
		}
	}

	private void CallbackListCloseFinished()
	{
		// The list is deactivated only after the slide, and then every list reference is cleared;
		// SetListOpen looks the buttons up again each time.
		mListClose.SetActiveRecursively(false);
		mListClose	= null;
		mListOpen	= null;
		mListEvBtn	= null;
		mListOKBtn	= null;
		mListRwBtn	= null;
	}

	//-----------------------------------------------
	//ミッション結果パネル
	//-----------------------------------------------
	public static void SetResultOpen( GameObject go)
	{
		mResultOpen = go;

		//メータのアニメーションは直接指定するので外部から持ってくる
		mResultAnim = GameObject.Find("MissionResult/Camera/Anchor/PanelWindow/ResultComp");
		// Looked up before being deactivated, since GameObject.Find returns only active objects;
		// the kept reference lets the callback reactivate it.
		mResultAnim.SetActiveRecursively(false);

		mResultOKBtn = GameObject.Find("MissionResult/Camera/Anchor/PanelWindow/OKButton");
		if (mResultOKBtn != null)
		{
			mResultOKBtn.collider.enabled = false;
		}
		// The result and reward panels move the whole Anchor, while the list moves only its Panel.
		Transform goPanel = mResultOpen.transform.FindChild("Camera/Anchor");
		if (goPanel != null)
		{
			goPanel.localPosition = new Vector3(960.0f, 0.0f, 0.0f);
			TweenPosition tp = TweenPosition.Begin(goPanel.gameObject, m_tw_duration, Vector3.zero);
			if (tp != null)
			{
				tp.eventReceiver = mGO;
				tp.callWhenFinished = "CallbackResultOpenFinished";
			}
		}
	}
	private void CallbackResultOpenFinished()
	{
		// Reactivated once the slide ends, so the meter animation starts with the panel at rest.
		mResultAnim.SetActiveRecursively(true);
		if (mResultOKBtn != null)
		{
			mResultOKBtn.collider.enabled = true;
		}
	}

	//-----------------------------------------------
	public static void SetResultClose( GameObject go)
	{
		mResultClose = go;
		mResultOKBtn = GameObject.Find("MissionResult/Camera/Anchor/PanelWindow/OKButton");
		if (mResultOKBtn != null)
		{
			mResultOKBtn.collider.enabled = false;
		}
		Transform goPanel = mResultClose.transform.FindChild("Camera/Anchor");
		if (goPanel != null)
		{
			goPanel.localPosition = Vector3.zero;
			// The result panel leaves to the left, although it entered from the right.
			TweenPosition tp = TweenPosition.Begin(goPanel.gameObject, m_tw_duration, new Vector3(-960.0f, 0.0f, 0.0f));
			if (tp != null)
			{
				tp.eventReceiver = mGO;
				tp.callWhenFinished = "CallbackResultCloseFinished";
			}
		}
	}
	private void CallbackResultCloseFinished()
	{
		mResultClose.SetActiveRecursively(false);
		mResultOpen		= null;
		mResultClose	= null;
		mResultOKBtn	= null;
	}

	//--------------------------------------------------
	// 透明化処理
	//--------------------------------------------------
	private static void TweenColorRecursively(GameObject go, string path, bool open)
	{
		Transform goTrans = go.transform.FindChild(path);
		TweenColorRecursively(goTrans, open);
	}
	
	/// <summary>
	/// Depth-first walk: every Transform with a UIWidget gets a TweenColor to its current RGB with
	/// the target alpha, then each child is visited, so the whole subtree fades over m_tw_duration.
	/// </summary>
	private static void TweenColorRecursively(Transform root, bool open)
	{
		UIWidget uiw = root.GetComponent<UIWidget>();
		if (uiw != null)
		{
			Color c = uiw.color;
			c.a = open ? openAlpha : closeAlpha;
			TweenColor.Begin(uiw.gameObject, m_tw_duration, c);
		}
		
		int num = root.GetChildCount();
		for (int i = 0; i < num; i++)
		{
			Transform child = root.GetChild(i);
			TweenColorRecursively(child, open);
		}
	}


	//-----------------------------------------------
	//ミッション報酬パネル
	//-----------------------------------------------
	public static void SetRewardOpen( GameObject go)
	{
		mRewardOpen = go;		
		mRewardEvBtn = GameObject.Find("MissionReward/Camera/Anchor/PanelWindow/EventCallButton");
		mRewardOKBtn = GameObject.Find("MissionReward/Camera/Anchor/PanelWindow/OKButton");

		if (mRewardEvBtn != null)
		{
			mRewardEvBtn.collider.enabled = false;
		}
		if (mRewardOKBtn != null)
		{
			mRewardOKBtn.collider.enabled = false;
		}
		Transform goPanel = mRewardOpen.transform.FindChild("Camera/Anchor");
		if (goPanel != null)
		{
			goPanel.localPosition = new Vector3(960.0f, 0.0f, 0.0f);
			TweenPosition tp = TweenPosition.Begin(goPanel.gameObject, m_tw_duration, Vector3.zero);
			if (tp != null)
			{
				tp.eventReceiver = mGO;
				tp.callWhenFinished = "CallbackRewardOpenFinish";
			}
		}
	}
	
	private void CallbackRewardOpenFinish()
	{
		if (mRewardEvBtn != null)
		{
			mRewardEvBtn.collider.enabled = true;
		}
		if (mRewardOKBtn != null)
		{
			mRewardOKBtn.collider.enabled = true;
		}
	}
	
	//-----------------------------------------------
	public static void SetRewardClose(GameObject go)
	{
		mRewardClose = go;		
		mRewardEvBtn = GameObject.Find("MissionReward/Camera/Anchor/PanelWindow/EventCallButton");
		mRewardOKBtn = GameObject.Find("MissionReward/Camera/Anchor/PanelWindow/OKButton");
		
		if (mRewardEvBtn != null)
		{
			mRewardEvBtn.collider.enabled = false;
		}
		if (mRewardOKBtn != null)
		{
			mRewardOKBtn.collider.enabled = false;
		}
		
		Transform goPanel = mRewardClose.transform.FindChild("Camera/Anchor");
		if (goPanel != null)
		{
			goPanel.localPosition = Vector3.zero;
			// The reward panel leaves to the right, the side it entered from.
			TweenPosition tp = TweenPosition.Begin(goPanel.gameObject, m_tw_duration, new Vector3(960.0f, 0.0f, 0.0f));
			if (tp != null)
			{
				tp.eventReceiver = mGO;
				tp.callWhenFinished = "CallbackRewardCloseFinished";
			}
		}
	}
	
	private void CallbackRewardCloseFinished()
	{
		// Deactivates the reward panel after the slide and clears its references, as
		// CallbackResultCloseFinished does for the result panel.
		mRewardClose.SetActiveRecursively(false);
		mRewardOpen		= null;
		mRewardClose	= null;
		mRewardEvBtn	= null;
		mRewardOKBtn	= null;
	}
}
