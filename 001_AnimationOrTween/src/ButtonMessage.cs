/*
 * Drives the title screen's two buttons: one starts loading the map sequence and the other offers
 * to log out. Each press sets its own flag, which ignores repeat presses and is what IsPushButton
 * reports to other title code. The map press is only acted on in Update a frame later. The logout
 * press hides the bulletin web view and opens a dialog. Cancelling or a failed logout clears the
 * flag and shows the web view again.
 */
using UnityEngine;

public class ButtonMessage : MonoBehaviour
{
	private const int WAIT = 1;

	public Dialog	dialogLogout;

	bool isPushAssetMapBtn = false;
	bool isPushOtherLogin = false;
	private int cnt = 0;

	private WebViewObject	wvo;

	void Start()
	{
		if (wvo == null)
		{
			// Borrows the bulletin web view that TitleMain on the root object owns.
			wvo = gameObject.transform.root.transform.GetComponent<TitleMain>().wvo;
		}

		isPushAssetMapBtn = false;
		isPushOtherLogin = false;
		cnt = 0;
	}

	void Update()
	{
		if (isPushAssetMapBtn)
		{
			// Press resets cnt to 0, so the first Update sees 0 (no match) and the second sees 1
			// and fires. After that cnt only grows, so the load runs once per press.
			if (this.cnt++ == WAIT)
			{
				SeqList.Map.EntryLoading(true);
				gameObject.transform.root.transform.GetComponent<TitleMain>().CloseWebView();
			}
		}
	}

	public void PushButton_AssetMap(GameObject go)
	{
		if (isPushAssetMapBtn)
		{
			return;
		}

		Debug.Log("Push AssetMap");
		isPushAssetMapBtn = true;

		// Disables the pressed button's collider so it takes no more clicks.
		if (go.collider != null)
		{
			go.collider.enabled = false;
		}
		cnt = 0;
	}

	public void PushButton_OtherLogin(GameObject go)
	{
		if (isPushOtherLogin)
		{
			return;
		}

		Debug.Log("Push OtherLogin");
		isPushOtherLogin = true;

		ShowLogoutDialog();
	}

	public bool IsPushButton()
	{
		if (isPushAssetMapBtn || isPushOtherLogin)
		{
			return true;
		}
		return false;
	}

	void ShowLogoutDialog()
	{
		Debug.Log("ShowLogoutDialog");

		if (wvo == null)
		{
			wvo = gameObject.transform.root.transform.GetComponent<TitleMain>().wvo;
		}
		if (wvo != null)
		{
			wvo.SetVisibility(false);
		}

		GameObject objLogoutDialog = GameObject.Find("LogoutDialog");
		objLogoutDialog.SetActiveRecursively(true);
		dialogLogout = objLogoutDialog.GetComponent<Dialog>();
		dialogLogout.Init(
				Localization.instance.Get("LocalizeTitle_LogoutMsg"),
				Localization.instance.Get("LocalizeTitle_LogoutCancel"),
				OnLogoutCancel,
				Localization.instance.Get("LocalizeTitle_LogoutYes"),
				OnLogout,
				null);

		dialogLogout.Open();
	}

	void OnLogout()
	{
		Debug.Log("Authorizer Logout");
		Jalsato.Authorizer.DirectLogout (user => {
			Debug.Log ("Logout OK");
			Seq_Login.isAutoLogin = false;
			gameObject.transform.root.transform.GetComponent<TitleMain>().CloseWebView();
			SeqList.Level0.EntryLoading(true);
			Define.isAccessingDB = false;
			DB_DownloadAll.isEnd = false;
			if (MissionClearCounter.GetInstance() != null)
			{
				GameObject moveGo = GameObject.Find("MissionInfo");
				Destroy(moveGo);
			}
		}, error => {
			Debug.Log ("Logout Error" + error);
			// Clearing the flag lets the button be pressed again after a failed logout.
			isPushOtherLogin = false;
			OnLogoutCancelFinish();
		});
	}

	void OnLogoutCancel()
	{
		Debug.Log("Logout Cancel");
		isPushOtherLogin = false;
		// Shows the web view again through the dialog's close callback rather than right away.
		dialogLogout.actionClose = OnLogoutCancelFinish;
	}

	void OnLogoutCancelFinish()
	{
		if (wvo != null)
		{
			wvo.SetVisibility(true);
		}
	}
}
