/*
 * Holds an NPC's energy, which players lower directly. Once it reaches zero, this plays the death
 * trigger and turns off physics movement, the collider and the StateMachine, so no state keeps
 * running.
 */
using UnityEngine;

public class NpcController : MonoBehaviour {

	#region Variables
	private Rigidbody2D mRigidbody;
	private Animator mAnimator;
	public SpriteRenderer mSpriteRenderer;
	public float energy = 100;
	public float cure = 2;
	public float damage = 2;
	#endregion
	#region Unity Methods
	void Awake()
	{
		mRigidbody = GetComponent<Rigidbody2D>();
		mAnimator = mSpriteRenderer.GetComponent<Animator>();
		energy = 100;
	}

	void Update () {
		// Moving left shows the unflipped sprite and moving right the flipped one; at zero x speed
		// the last facing stays.
		mSpriteRenderer.flipX = (mRigidbody.velocity.x < 0)?false:(mRigidbody.velocity.x > 0)?true:mSpriteRenderer.flipX;
		if(energy <=0 )
		{
			mAnimator.SetTrigger("Dead");
			mRigidbody.isKinematic = true;//Kinematic: objeto no se mueve con Fisicas 
			GetComponent<Collider2D>().enabled= false;
			GetComponent<StateMachine>().enabled = false;
		}
	}
	#endregion

	public void Damage()
	{
		mAnimator.SetTrigger("Damage");
	}
}
