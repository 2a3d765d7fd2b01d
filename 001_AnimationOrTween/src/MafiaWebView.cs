/*
 * Shows a native WebViewObject inside a screen rectangle given by two world points, and closes it
 * through a small step machine. StartWebView creates or re-shows the view and loads the URL.
 * EndWebView sets step 20, so Update hides the view on the next frame and returns to step 0 a
 * frame later. Page messages reach OnMessage, which copies them to an optional label and forwards
 * them to the caller's callback.
 */
using UnityEngine;
using System;

public class MafiaWebView : MonoBehaviour {
	private GameObject mGO;
	private WebViewObject mWebViewObject;
	public Camera mainCamera;

	private Vector3 mLeftup;
	private Vector3 mRightbottom;
	private string mUrl;

	private int step;

	private bool onWebView;		// ウェブビューフラグ

	private bool isVisible;

	private Action<string> mCallBack = null;

	public UILabel	aaa;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// While the visibility flag is off and the view exists, the view is hidden again every
		// frame.
		if (isVisible == false && mGO != null) {
			mWebViewObject.SetVisibility(false);
			isVisible = false;
		}

		switch (step) {
		case 0:
			break;
		case 10:
			step = 12;
			break;
		case 11:
			try{
				Debug.Log ("OpenWebView " + mUrl);
				OpenWebView( mLeftup, mRightbottom, mUrl );

				step = 12;
			}catch( DllNotFoundException e ){
				Debug.Log (e.ToString ());
				step=13;
			}
			break;
		case 12:
			break;

		case 13:
			break;

		case 20:
			Debug.Log ("CloseWebView");
			CloseWebView();

			step=21;
			break;

		case 21:
			step = 0;
			break;
		}
	}

	public void SetOnWebView(){
		onWebView = true;
	}

	public bool GetOnWebView(){
		return onWebView;
	}
	
	/// <summary>
	/// On first use the URL is loaded twice, once inside OpenWebView and again by LoadUrl;
	/// onWebView is reset to false until SetOnWebView is called.
	/// </summary>
	public void StartWebView( Vector3 w_leftup, Vector3 w_rightbottom, string Url ,Action<string> callback = null){
		mLeftup = w_leftup;
		mRightbottom = w_rightbottom;
		mUrl = Url;
		mCallBack = callback;
		
		step = 10;

		OpenWebView (mLeftup, mRightbottom, mUrl);
		LoadUrl (Url);

		onWebView = false;
	}

	public void EndWebView(){
		step = 20;
	}

	private void OnMessage(string msg)
	{
		if (aaa) {
			aaa.text = msg;
		}

		if( mCallBack != null){
			mCallBack( msg );
		}
	} 
		
	private void OpenWebView( Vector3 w_leftup, Vector3 w_rightbottom, string Url)
	{
		isVisible = true;

		// An existing view is only shown again: its margins stay as first computed and the URL is
		// not loaded here.
		if (mGO != null) {

			mWebViewObject.SetVisibility (true);
			return;
		}

		mGO = new GameObject ("WebViewObject");
		mGO.transform.parent = gameObject.transform;	// 親オブジェクト設定
		mGO.transform.localPosition = Vector3.zero;
		mGO.transform.localScale = Vector3.one;
		mGO.layer = gameObject.layer;		// UI階層に血反吐出す

		mWebViewObject = mGO.AddComponent<WebViewObject>();
		mWebViewObject.Init (new Action<string>(OnMessage));
		
		var c = mainCamera;
		if (c != null) {
			Debug.Log ("width = " + Screen.width + ", height = " + Screen.height + "");

			Vector3[] vecArray = {w_leftup, w_rightbottom};
			int left = 0;
			int top = 0;
			int right = 0;
			int bottom = 0;

			// Converts both corners to screen pixels, where y counts up from the bottom, and turns
			// them into margins from each screen edge. Example: on a 1000x600 screen, a top-left
			// at (100, 500) and a bottom-right at (900, 50) give left 100, top 100, right 100,
			// bottom 50.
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
			// On macOS and iOS, defines window.Unity.call in the page, which passes a message out
			// by briefly inserting an iframe whose src is unity: followed by the message.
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
	
	public void LoadUrl(string Url){
		if (mGO != null) {
			mWebViewObject.LoadURL(Url);
		}
	}
	
	public void CloseWebView(){
		if (mGO != null) {
			mWebViewObject.SetVisibility (false);
			isVisible = false;
		}
		onWebView = false;
	}

	public int GetStep(){
		return step;
	}
	
	public void SetVisible(bool isVisible){
		this.isVisible = isVisible;
		mWebViewObject.SetVisibility(isVisible);
	}
}
