/*
 * Opens a native WebViewObject showing the URL in defineURL.GANG_NEWS two seconds after Start,
 * fitted between the TopLeft and BottomRight transforms. OpenWebView builds the view only once,
 * and page messages are ignored.
 */
using UnityEngine;

public class MaintenanceWebView : MonoBehaviour {
	private GameObject mGO;
	private WebViewObject mWebViewObject;
	public Camera mainCamera;

	public Transform TopLeft;
	public Transform BottomRight;

	// Use this for initialization
	void Start () {
		Invoke("setWebView", 2);
	}

	private void setWebView(){
		StartWebView(TopLeft.position, BottomRight.position, defineURL.GANG_NEWS);
	}

	public void StartWebView( Vector3 w_leftup, Vector3 w_rightbottom, string Url){
		OpenWebView (w_leftup, w_rightbottom, Url);
	}

	private void OnMessage(string msg)
	{
	} 

	private void OpenWebView( Vector3 w_leftup, Vector3 w_rightbottom, string Url)
	{
		// A second call returns without reloading or reshowing the view.
		if (mGO != null) {
			Debug.Log ("mGO == NULL");
			return;
		}

		mGO = new GameObject ("WebViewObject");
		mGO.transform.parent = gameObject.transform;	// 親オブジェクト設定
		mGO.transform.localPosition = Vector3.zero;
		mGO.transform.localScale = Vector3.one;
		mGO.layer = gameObject.layer;		// UI階層に血反吐出す
		mWebViewObject = mGO.AddComponent<WebViewObject>();
		mWebViewObject.Init (OnMessage);
		
		var c = mainCamera;
		if (c != null) {
			Debug.Log ("width = " + Screen.width + ", height = " + Screen.height + "");
			Vector3[] vecArray = {w_leftup, w_rightbottom};
			int left = 0;
			int top = 0;
			int right = 0;
			int bottom = 0;
			
			// Each corner becomes screen pixels, with y counting up from the bottom, and margins
			// are measured inward from each screen edge. Example: on an 800x480 screen, a top-left
			// at (40, 440) and a bottom-right at (760, 40) give left 40, top 40, right 40, bottom
			// 40.
			for (int i = 0; i < 2; i++) {
				Vector3 vec = vecArray [i];
				Vector3 pos = c.WorldToScreenPoint (vec);
				switch (i) {
				case 0:
					left = (int)pos.x;
					top = (int)(Screen.height - pos.y);
					break;
				case 1:
					right = (int)(Screen.width - pos.x); 
					bottom = (int)(pos.y);
					break;
				}
			}
			Debug.Log ("left = " + left + "top = " + top + "right = " + right + "bottom = " + bottom);
			mWebViewObject.SetMargins (left, top, right, bottom );
		}else{
			Debug.Log( "Camera Not found.");
		}
		mWebViewObject.LoadURL(Url);
		mWebViewObject.SetVisibility(true);
		
		switch (Application.platform) {
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.IPhonePlayer:
			// On macOS and iOS only, injects a window.Unity.call helper that sends a message out
			// by briefly adding an iframe with a unity: src.
			mWebViewObject.EvaluateJS(
				"window.addEventListener('load', function() {" +
				"\twindow.Unity = {" +
				"\t\tcall:function(msg) {" +
				"\t\t\tvar iframe = document.createElement('IFRAME');" +
				"\t\t\tiframe.setAttribute('src', 'unity:' + msg);" +
				"\t\t\tdocument.documentElement.appendChild(iframe);" +
				"\t\t\tiframe.parentNode.removeChild(iframe);" +
				"\t\t\tiframe = null;" +
				"\t\t}" +
				"\t}" +
				"}, false);");
			break;
		}
	}
	
	/// <summary>
	/// Needs the view to exist, which only happens two seconds after Start.
	/// </summary>
	public void CloseWebView(){
		mWebViewObject.SetVisibility (false);
	}
}
