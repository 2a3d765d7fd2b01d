// Stands in for NGUI's NGUITools helpers and its Localization (keys to texts of the current language).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	static AudioSource s_source;

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }

	/// <summary>Plays the clip once on the UI's own audio source.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null) return null;
		if (s_source == null)
		{
			GameObject go = new GameObject("NGUI Sound");
			Object.DontDestroyOnLoad(go);
			s_source = go.AddComponent<AudioSource>();
		}
		s_source.pitch = pitch;
		s_source.PlayOneShot(clip, volume);
		return s_source;
	}

	/// <summary>An instance of the prefab as a child of parent, at its origin, in its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Turning an object on whose children are all off (as Unity 3 left them) turns them on too.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
		if (!state) return;
		foreach (Transform child in go.transform) if (child.gameObject.activeSelf) return;
		foreach (Transform child in go.transform) SetActive(child.gameObject, true);
	}

	/// <summary>Sends the message to every active object.</summary>
	public static void Broadcast(string funcName)
	{
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
			go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>The texts of one language, from a text asset of "key = value" lines (when none is given, the one in Resources
/// named after the starting language, as NGUI loads a language); a missing key reads as itself.</summary>
public class Localization : MonoBehaviour
{
	static Localization s_instance;
	public string startingLanguage = "English";
	public TextAsset asset;
	Dictionary<string, string> mTexts;

	public static Localization instance
	{
		get
		{
			if (s_instance == null) s_instance = FindObjectOfType<Localization>();
			if (s_instance == null)
			{
				GameObject go = new GameObject("Localization");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<Localization>();
			}
			return s_instance;
		}
	}

	public string Get(string key)
	{
		if (mTexts == null)
		{
			mTexts = new Dictionary<string, string>();
			if (asset == null) asset = Resources.Load(startingLanguage, typeof(TextAsset)) as TextAsset;
			if (asset != null)
				foreach (string line in asset.text.Split('\n'))
				{
					int eq = line.IndexOf('=');
					if (eq > 0) mTexts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
				}
		}
		string text;
		return mTexts.TryGetValue(key, out text) ? text : key;
	}
}
