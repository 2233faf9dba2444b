/*
 * Lets animation events switch the assigned Animator on or off, doing nothing when none is set.
 */
using UnityEngine;

public class AutoEnableAnimation : MonoBehaviour {

	public Animator animator;

	void AnimatorEnabled()
	{
		if(animator)
			animator.enabled = true;
	}

	void AnimatorDisabled()
	{
		if(animator)
			animator.enabled = false;
	}
}
