/*
 * Destroys its own object when an animation event calls DeleteObject.
 */
using UnityEngine;

public class AutoDeleteAnimation : MonoBehaviour {

	void DeleteObject()
	{
		Destroy(gameObject);
	}
}
