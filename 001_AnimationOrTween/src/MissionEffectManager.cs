/*
 * At start, moves every clip to startTime / 10 of its length, so 5 gives halfway.
 */
using UnityEngine;

public class MissionEffectManager : MonoBehaviour {
	public int startTime = 0;
	public AudioClip audioClip;
	// Use this for initialization
	void Start () {
		foreach (AnimationState a in animation) {
			a.normalizedTime = startTime / 10f;
		}
	}
	
	void SoundSet() {
	}
}
