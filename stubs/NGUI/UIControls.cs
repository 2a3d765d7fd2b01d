// Stands in for NGUI's UIButton, UIButtonMessage, UIButtonSound, UIEventListener, UIScrollBar and UISlider.
using UnityEngine;

/// <summary>A button; disabling it turns its collider off, so touches no longer reach it.</summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { Collider c = collider; return enabled && (c == null || c.enabled); }
		set { Collider c = collider; if (c != null) c.enabled = value; else enabled = value; }
	}
}

/// <summary>Sends functionName to the target (its own object when none) with the button as argument, on click.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick() { if (enabled) (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}

/// <summary>Plays its clip when the object is clicked.</summary>
public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;

	void OnClick() { if (enabled) NGUITools.PlaySound(audioClip); }
}

/// <summary>Hands the object's touch messages to the delegates the code sets.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }
}

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float mScroll;

	/// <summary>The scroll position, 0 to 1.</summary>
	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	/// <summary>The slider's value, 0 to 1.</summary>
	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
