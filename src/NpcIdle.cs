/*
 * Idle state for an NPC: it stands still and heals its totem by the NpcController cure rate per
 * second. When either player is close enough, it starts the run animation and switches to NpcRun
 * 0.9 seconds later. Each frame it copies its totem into NpcRun, which uses it to walk back.
 */
using UnityEngine;

public class NpcIdle : State {

	#region Variables
	private Rigidbody2D mRigidbody;
	private Animator mAnimator;
	public SpriteRenderer spriteRenderer;
	private GameObject mPlayer1;
	private GameObject mPlayer2;
	public GameObject mToten;
	public float distanceMinimunAttack = 1;
	private TotenController mTotenController;
	private NpcController mNpcController;
	#endregion

	#region Unity Methods
	void Awake () {
		mRigidbody = GetComponent<Rigidbody2D>();
		mAnimator = spriteRenderer.GetComponent<Animator>();
		mPlayer1 = GameObject.FindGameObjectWithTag("Player1");
		mPlayer2 = GameObject.FindGameObjectWithTag("Player2");
		mNpcController = gameObject.GetComponent<NpcController>();
	}
	#endregion
	#region State Methods
	public override void StartState ()
	{
		mAnimator.SetTrigger("Idle");
		mAnimator.SetBool("Run",false);
	}
	
	public override void ExitState ()
	{
		
	}
	
	public override void Update ()
	{
		// NpcRun reads this totem to find its way back, so it is kept in sync every frame.
		GetComponent<NpcRun>().mToten = mToten;
		mRigidbody.velocity = Vector2.zero;
			float mPlayer1Distance;
			float mPlayer2Distance;
			mPlayer1Distance = (mPlayer1.transform.position - gameObject.transform.position).sqrMagnitude;
			mPlayer2Distance = (mPlayer2.transform.position - gameObject.transform.position).sqrMagnitude;
			// The compared values are squared distances, so a distanceMinimunAttack of 1 means one
			// unit and a value of 4 would mean two.
			if(mPlayer1Distance < distanceMinimunAttack || mPlayer2Distance < distanceMinimunAttack)
			{
				mAnimator.SetBool("Run",true);
				// Gives the run animation 0.9 seconds before switching; only one switch is pending
				// at a time.
				if(!IsInvoking("change"))
					Invoke("change",0.9f);
			}
			// The component is looked up every frame, and a totem without TotenController gets no
			// healing.
			mTotenController = mToten.GetComponent<TotenController>();
			if(mTotenController != null)
			{
				// Heals at cure per second: a cure of 2 at 60 frames per second adds about 0.033
				// each frame.
				mTotenController.cure(mNpcController.cure*Time.deltaTime);
			}
	}

	public void change()
	{
		StateMachine.setState<NpcRun>();
	}
	#endregion
}
