using UnityEngine;

public class TitleWebView : MonoBehaviour {

	private GameObject mGO;
	private WebViewObject mWebViewObject;
	private GameObject mCloseReceiver;
	private string mCloseCall;

	// Use this for initialization
	void Awake()
	{
	}

	// Use this for initialization
	void Start () {
		this.transform.localPosition = new Vector3(0, 0, -10);
	}

	// Update is called once per frame
	void Update () {
	}
	
	void OnMessage(string msg)
	{
	}

	public void Open(string url, GameObject closeReceiver, string closeCall)
	{
		mCloseReceiver = closeReceiver;
		mCloseCall = closeCall;

		mGO = new GameObject("WebViewObject");
		mGO.transform.parent = this.transform;
		mGO.transform.localPosition = Vector3.zero;
		mGO.transform.localScale = Vector3.one;
		mGO.layer = this.gameObject.layer;
		mWebViewObject = mGO.AddComponent<WebViewObject>();
		mWebViewObject.Init((msg) =>
		                    {
			Debug.Log(string.Format("CallFromJS[{0}]", msg));
		});
		Camera cameraTWV = MenuTools.FindCameraParent(transform);
		if (cameraTWV != null)
		{
			Debug.Log("width = " + Screen.width.ToString() + ", height = " + Screen.height.ToString());

			Vector3[] pos = new Vector3[2];
			pos[0].Set(DefineSize.LEFT_X,  DefineSize.TOP_Y-90, 0);	// left-top(ローカル値)
			pos[1].Set(DefineSize.RIGHT_X, DefineSize.BOTTOM_Y, 0);	// right-bottom(ローカル値)

			Matrix4x4 worldMatrix = transform.localToWorldMatrix;			// ワールド変換行列
			int iLeft = 0, iTop = 0, iRight = 0, iBottom = 0;
			for (int i = 0; i < 2; i++)
			{
				// ローカル値をワールド値に変換する
				Vector3 posWorld = worldMatrix.MultiplyPoint(pos[i]);
				// ワールド値をスクリーン値に変換する
				Vector3 posScreen = cameraTWV.WorldToScreenPoint(posWorld);

				switch(i)
				{
				case 0:
					iLeft = (int)posScreen.x;
					iTop = (int)(Screen.height - posScreen.y);
					break;
					
				case 1:
					iRight = (int)(Screen.width - posScreen.x);
					iBottom = (int)(posScreen.y);
					break;
				}
			}
			Debug.Log("left = " + iLeft.ToString() + "top = " + iTop.ToString() + "right = " + iRight.ToString() + "bottom = " + iBottom.ToString());
			mWebViewObject.SetMargins(iLeft, iTop, iRight, iBottom);
		}
		mWebViewObject.LoadURL(url);
		mWebViewObject.SetVisibility(true);
		
#if !UNITY_WEBPLAYER
		switch(Application.platform) {
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.IPhonePlayer:
			mWebViewObject.EvaluateJS(
				"window.addEventListener('load', function() {" +
					"	window.Unity = {" +
					"		call:function(msg) {" +
					"			var iframe = document.createElement('IFRAME');" +
					"			iframe.setAttribute('src', 'unity:' + msg);" +
					"			document.documentElement.appendChild(iframe);" +
					"			iframe.parentNode.removeChild(iframe);" +
					"			iframe = null;" +
					"		}" +
					"	}" +
					"}, false);");
			break;
		}
#endif
	}

	public void Close()
	{
		if(mCloseReceiver != null && mCloseCall != null) {
			mCloseReceiver.SendMessage(mCloseCall);
		}
	}
}
