// Stands in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenColor) and SpringPosition.
// A tween moves its value from `from` to `to` over `duration` seconds along its easing method, then turns itself off
// and sends callWhenFinished to eventReceiver. Begin gets or adds the tween on an object and starts it from the
// object's current value.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Method method = Method.Linear;
	public float duration = 1f;
	public int tweenGroup = 0;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float mFactor;
	bool mForward = true;

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
		Sample(mFactor);
		if (mFactor != (mForward ? 1f : 0f)) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	void Sample(float f)
	{
		switch (method)
		{
			case Method.EaseIn: f = 1f - Mathf.Cos(f * Mathf.PI / 2f); break;
			case Method.EaseOut: f = Mathf.Sin(f * Mathf.PI / 2f); break;
			case Method.EaseInOut: f = (1f - Mathf.Cos(f * Mathf.PI)) / 2f; break;
		}
		OnUpdate(f);
	}

	protected abstract void OnUpdate(float factor);

	/// <summary>Plays toward `to` (forward) or back toward `from`.</summary>
	public void Play(bool forward) { mForward = forward; enabled = true; }

	/// <summary>Back to the start of the direction it plays in.</summary>
	public void Reset() { mFactor = mForward ? 0f : 1f; Sample(mFactor); }

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tw = go.GetComponent<T>();
		if (tw == null) tw = go.AddComponent<T>();
		tw.duration = duration;
		tw.mFactor = 0f;
		tw.mForward = true;
		tw.enabled = true;
		return tw;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tw = Begin<TweenPosition>(go, duration);
		tw.from = go.transform.localPosition;
		tw.to = pos;
		return tw;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tw = Begin<TweenScale>(go, duration);
		tw.from = go.transform.localScale;
		tw.to = scale;
		return tw;
	}
}

/// <summary>Tweens the colour of the object's widget, or else of its renderer's material.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	public Color color
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : renderer != null ? renderer.material.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; else if (renderer != null) renderer.material.color = value; }
	}

	protected override void OnUpdate(float f) { color = Color.Lerp(from, to, f); }

	/// <summary>Back to the start colour, playing again from there.</summary>
	public void InitColor() { Play(true); Reset(); }

	public static TweenColor Begin(GameObject go, float duration, Color c)
	{
		TweenColor tw = Begin<TweenColor>(go, duration);
		tw.from = tw.color;
		tw.to = c;
		return tw;
	}
}

/// <summary>Pulls the object's local position toward target, faster with more strength, and stops there.</summary>
public class SpringPosition : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	void Update()
	{
		Vector3 pos = Vector3.Lerp(transform.localPosition, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
		if (Vector3.Distance(pos, target) < 0.01f) { pos = target; enabled = false; }
		transform.localPosition = pos;
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
