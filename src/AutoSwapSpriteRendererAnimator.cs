/*
 * An animation event deactivates this sprite object, hides its renderer and shows the assigned
 * SpriteRenderer.
 */
using UnityEngine;

public class AutoSwapSpriteRendererAnimator : MonoBehaviour {

	public SpriteRenderer swapObject;

	void SwapObject()
	{
		gameObject.SetActive(false);
		gameObject.GetComponent<SpriteRenderer>().enabled = false;
		swapObject.enabled = true;
	}
}
