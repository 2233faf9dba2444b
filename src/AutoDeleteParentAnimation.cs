/*
 * An animation event destroys the parent object; this object must have a parent.
 */
using UnityEngine;

public class AutoDeleteParentAnimation : MonoBehaviour {

	void DeleteObjectParent()
	{
		Destroy(gameObject.transform.parent.gameObject);
	}
}
