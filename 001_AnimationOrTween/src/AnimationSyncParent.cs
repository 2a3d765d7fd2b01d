/*
 * Makes this object's clips follow the nearest ancestor with an Animation, playing each clip while
 * the ancestor plays one of the same name.
 */
using UnityEngine;

public class AnimationSyncParent : MonoBehaviour {
	private Animation parentAnimation;
	
	void Start () {
		for (Transform parent = transform.parent; parent != null; parent = parent.parent) {
			parentAnimation = parent.animation;
			if (parentAnimation) {
				break;
			}
		}
		// With no such ancestor the component disables itself, so Update never runs.
		if (!parentAnimation) {
			enabled = false;
		}

	}

	void Update () {
		foreach (AnimationState anim in this.animation) {
			if (parentAnimation.IsPlaying (anim.name) && !anim.enabled) {
				this.animation.Play(anim.name);
			} else if (!parentAnimation.IsPlaying (anim.name) && anim.enabled) {
				this.animation.Stop(anim.name);
			}
		}
	}
}
