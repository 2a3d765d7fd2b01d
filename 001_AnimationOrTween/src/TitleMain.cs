using UnityEngine;
using Jalsato;

public class TitleMain : MonoBehaviour {

	public AudioBGM     audioBGM;
	public AudioSE      audioSE;
	public TitleWebButton twBtn;
	public GameObject	gobjHelpWindow;

	private ButtonMessage	mBtn = null;
	private string BulletinURL = defineURL.GANG_NEWS;
	public WebViewObject wvo { get; private set; }

	// Use this for initialization
	void Start () {
		twBtn.url = defineURL.GANG_HELP_PAGE;
		wvo = null;

		GameObject gobjButton = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/ButtonMessage");
		if (gobjButton != null)
		{
			mBtn = gobjButton.GetComponent<ButtonMessage>();
		}

		UIEventListener evButton = MenuTools.FindComponent<UIEventListener>(transform, "Camera/Anchor/Panel/ButtonJalsato");
		if (evButton != null)
		{
			evButton.onClick = delegate(GameObject go) {
				OnClickButtonJalsato();
			};
		}

		SetBulletin();
		PlayBGM();

		Localize.Init();
		Localize.LoadFile("LocalizeText_Title");

		GangJalsato.SetDashboadCallBack(cbCloseJalsato);
	}

	void PlayBGM()
	{
		audioBGM.Play(0);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnClickButtonJalsato()
	{
		if (mBtn.IsPushButton())
		{
			return;
		}

		// ダッシュボードを開く。
		MenuTools.SetColliderEnable(transform, false);
		audioSE.Play((int)AUDIOSE_TYPE.WINDOW_OPEN);

		GangJalsato.SetDashboadCallBack(cbCloseJalsato);
		GangJalsato.CallDashboad();
	}

	void cbCloseJalsato()
	{
		// ダッシュボードが閉じた
		MenuTools.SetColliderEnable(transform, true);
		audioSE.Play((int)AUDIOSE_TYPE.WINDOW_CLOSE);
		// お知らせの位置がずれている可能性があるので、お知らせを閉じ、再描画する
		CloseWebView();	// お知らせの重なり対策で閉じておく必要がある。
		SetBulletin();
	}

	void OnMessage(string msg)
	{
		if (mBtn.IsPushButton())
		{
			return;
		}
		audioSE.Play((int)AUDIOSE_TYPE.WINDOW_OPEN);

		gobjHelpWindow.GetComponent<TitleWebButton>().OpenWebView(msg);
	}

	public void SetBulletin()
	{
		Transform tfBulletin = transform.FindChild("Camera/Anchor/Panel/Bulletin");
		if (tfBulletin == null)
		{
			return;
		}

		if (wvo == null)
		{
			wvo = tfBulletin.gameObject.AddComponent<WebViewObject>();
		}

		wvo.Init(OnMessage);
		Camera cameraBulletin = transform.GetComponentInChildren<Camera>();
		if (cameraBulletin != null)
		{
			Debug.Log("width = " + Screen.width.ToString() + ", height = " + Screen.height.ToString());
			
			Vector3[] pos = new Vector3[2];
			pos[0].Set(-463f, 22f, 0);	// left-top(ローカル値)
			pos[1].Set(-83f, -255f, 0);	// right-bottom(ローカル値)
			
			Matrix4x4 worldMatrix = transform.localToWorldMatrix;			// ワールド変換行列
			int iLeft = 0, iTop = 0, iRight = 0, iBottom = 0;
			for (int i = 0; i < 2; i++)
			{
				// ローカル値をワールド値に変換する
				Vector3 posWorld = worldMatrix.MultiplyPoint(pos[i]);
				// ワールド値をスクリーン値に変換する
				Vector3 posScreen = cameraBulletin.WorldToScreenPoint(posWorld);
				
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
			wvo.SetMargins(iLeft, iTop, iRight, iBottom);
		}

		wvo.LoadURL(BulletinURL);
		wvo.SetVisibility(true);

		#if !UNITY_WEBPLAYER
		switch(Application.platform) {
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.IPhonePlayer:
			wvo.EvaluateJS(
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

	public void UpdateWebView()
	{
		if (wvo != null)
		{
			wvo.LoadURL(BulletinURL);
		}
	}

	public void CloseWebView()
	{
		Destroy(wvo);
		wvo = null;
	}
}
