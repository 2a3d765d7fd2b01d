using UnityEngine;

public class TitleWebViewClose : MonoBehaviour {
	TitleWebView mTitleWebView;
	
	// Use this for initialization
	void Start () {
		// This must sit directly under the TitleWebView object, or clicks do nothing.
		mTitleWebView = transform.parent.GetComponent<TitleWebView>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick() {
		if(mTitleWebView != null) {
			mTitleWebView.Close();
		}
	}
}
