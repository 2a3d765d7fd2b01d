/*
 * Opens a web window from a prefab as child "WebView" of the button's parent, using url or a given
 * link. It destroys the title bulletin meanwhile; closing removes the child and rebuilds the
 * bulletin through SetBulletin.
 */
using UnityEngine;

public class TitleWebButton : MonoBehaviour {
	public string url;
	public GameObject prefabTitleWebView;
	public AudioSE audioSE;

	GameObject			mGOTitleWebView;
	
	// Use this for initialization
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnClick() {
		audioSE.Play((int)AUDIOSE_TYPE.WINDOW_OPEN);
		OpenWebView();
	}
	
	public void OpenWebView(string linkUrl=null) {
		GameObject gameObject = transform.parent.gameObject;
		mGOTitleWebView = MenuTools.AddChild(gameObject, prefabTitleWebView, "WebView");
		if(mGOTitleWebView != null) {
			TitleWebView titleWebView = mGOTitleWebView.GetComponent<TitleWebView>();
			if(titleWebView != null) {
				string openUrl = url;
				// A null link, as in OnClick, falls back to the inspector url.
				if(linkUrl != null) {
					openUrl = linkUrl;
				}
				// The close method is passed by name for SendMessage on this GameObject, so
				// renaming CloseWebView breaks closing.
				titleWebView.Open(openUrl, this.gameObject, "CloseWebView");
			}
		}

		GameObject objTitleMain = GameObject.Find("UI Root (2D)");
		objTitleMain.GetComponent<TitleMain>().CloseWebView();
	}

	void CloseWebView() {
		Debug.Log("CloseWebView");
		audioSE.Play((int)AUDIOSE_TYPE.WINDOW_CLOSE);
		GameObject gameObject = transform.parent.gameObject;
		MenuTools.DelChild(gameObject, "WebView");

		GameObject objTitleMain = GameObject.Find("UI Root (2D)");
		objTitleMain.GetComponent<TitleMain>().SetBulletin();
	}
}
