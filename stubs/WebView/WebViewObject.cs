// Stands in for the unity-webview plug-in's WebViewObject. No browser: it records the page asked for, the margins
// and whether it is shown, and hands the game's callback what a page sends (CallFromJS, as the plug-in does).
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> mCallback;

	public string url { get; private set; }
	public bool visibility { get; private set; }
	/// <summary>Left, top, right, bottom, in screen pixels.</summary>
	public Vector4 margins { get; private set; }

	public void Init(Action<string> cb) { mCallback = cb; }
	public void LoadURL(string url) { this.url = url; Debug.Log("WebView: " + url); }
	public void SetMargins(int left, int top, int right, int bottom) { margins = new Vector4(left, top, right, bottom); }
	public void SetVisibility(bool v) { visibility = v; }
	/// <summary>Scripts run in the page; there is no page here.</summary>
	public void EvaluateJS(string js) { }
	public void CallFromJS(string message) { if (mCallback != null) mCallback(message); }
}
