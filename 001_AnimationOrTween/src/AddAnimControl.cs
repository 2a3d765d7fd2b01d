/*
 * Mirrors one clip onto another animation each frame: while targetClip is enabled on targetAnim,
 * animAdd plays on targetJoint, and once targetClip stops, animAdd is stopped.
 */
using UnityEngine;

public class AddAnimControl : MonoBehaviour {
	public Animation targetAnim;
	public AnimationClip targetClip;
	
	private AnimationState targetState;
	
	public Transform targetJoint;
	public AnimationClip animAdd;
	
	private AnimationState animAddState;

	/// <summary>
	/// Missing references fall back to this object's own Animation and Transform.
	/// </summary>
	void Start () {
		if(targetAnim == null) {
			targetAnim = this.animation;
		}
		
		if(targetJoint == null) {
			targetJoint = this.transform;
		}	
	}
	
	void Update () {
		targetState = targetAnim[targetClip.name];
		
		animAddState = targetJoint.animation[animAdd.name];
		
		if(targetState.enabled) {
			if(!animAddState.enabled) {
				targetJoint.animation.Play(animAdd.name);
			}
		}
		else {
			if(animAddState.enabled) {
				targetJoint.animation.Stop(animAdd.name);
			}
		}
	}
}
