/*
 * Each method plays its assigned clip, with both volume and pitch arguments set to 1.
 */
using UnityEngine;

public class MissionCompSound : MonoBehaviour {

	public AudioClip audioClip1;
	public AudioClip audioClip2;

	public void PlaySound1() {
		NGUITools.PlaySound(audioClip1, 1.0f, 1.0f);
	}
	public void PlaySound2() {
		NGUITools.PlaySound(audioClip2, 1.0f, 1.0f);
	}

}
