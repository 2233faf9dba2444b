using UnityEngine;

/// <summary>
/// Runs in the editor too, so sorting is visible while placing objects.
/// </summary>
[ExecuteInEditMode]
public class Layout : MonoBehaviour {

	private SpriteRenderer m_sprite;
	public bool invert;

	// Use this for initialization
	void Start () {
		m_sprite = GetComponent<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update () {
		// Update sprite render
		if (m_sprite) {
			// Lower sprites draw in front; y is scaled by 10 so tenth-unit steps change order.
			// Using the absolute value makes positive and negative y sort alike.
			if(!invert)
				m_sprite.sortingOrder = short.MaxValue - (int)(Mathf.Abs(transform.position.y)*10);
			else
				m_sprite.sortingOrder = (int)(Mathf.Abs(transform.position.y)*10);
		}
		// Update sprite renders in children
		SpriteRenderer[] mSprites = transform.GetComponentsInChildren<SpriteRenderer>();
		// Children take the parent's position, so the whole figure sorts as one; this is repeated
		// every frame.
		foreach (SpriteRenderer item in mSprites) {
			if(!invert)
				item.sortingOrder = short.MaxValue - (int)(Mathf.Abs(transform.position.y)*10);
			else
				item.sortingOrder = (int)(Mathf.Abs(transform.position.y)*10);
		}
	}
}
