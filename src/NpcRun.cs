/*
 * Chase state for an NPC, which measures both players as squared distances. While both players are
 * beyond distanceMaximunAttack, the NPC walks back to its totem and returns to NpcIdle when close.
 * Otherwise it runs at the nearer player and freezes while its Hit animation plays. It triggers
 * Hit when a player is within distanceAttack. AnimationFunctionCall forwards an animation event to
 * Hit, which checks the range again and shifts energy between the players.
 */
using UnityEngine;

public class NpcRun : State {

	#region Variables
	private Rigidbody2D mRigidbody;
	private Animator mAnimator;
	public SpriteRenderer spriteRenderer;
	private GameObject mPlayer1;
	private GameObject mPlayer2;
	public GameObject mToten;
	public float distanceAttack = 3;
	public float distanceMaximunAttack = 3;
	public float distanceMaximunToten = 3;
	public float speed = 2;
	#endregion

	#region Unity Methods
	void Awake () {
		mRigidbody = GetComponent<Rigidbody2D>();
		mAnimator = spriteRenderer.GetComponent<Animator>();
		mPlayer1 = GameObject.FindGameObjectWithTag("Player1");
		mPlayer2 = GameObject.FindGameObjectWithTag("Player2");
	}
	#endregion
	#region State Methods
	public override void StartState ()
	{
		
	}
	
	public override void ExitState ()
	{
		
	}

	public override void Update ()
	{
		float mPlayer1Distance;
		float mPlayer2Distance;

		mPlayer1Distance = (mPlayer1.transform.position - gameObject.transform.position).sqrMagnitude;

		mPlayer2Distance = (mPlayer2.transform.position - gameObject.transform.position).sqrMagnitude;
		//si distancia de las pisciones del player con el npc es mayor a la distancia de maximo ataque?
		if(mPlayer1Distance > distanceMaximunAttack && mPlayer2Distance > distanceMaximunAttack)
			// si es un signo que mover el npc del player al totem con la velocidad
		{
			// The NPC walks at a constant speed whatever the distance, because the direction is
			// normalized before scaling.
			mRigidbody.velocity = (mToten.transform.position - gameObject.transform.position).normalized * speed;
			// Squared distance again: with distanceMaximunToten 3, the switch happens within about
			// 1.73 units.
			if((mToten.transform.position - gameObject.transform.position).sqrMagnitude < distanceMaximunToten)
			{
				StateMachine.setState<NpcIdle>();
			}
		}else
		{
			// On a tie the NPC chases player 2.
			if(mPlayer1Distance < mPlayer2Distance)
			{
				mRigidbody.velocity = (mPlayer1.transform.position - gameObject.transform.position).normalized * speed;
			}else
			{
				mRigidbody.velocity = (mPlayer2.transform.position - gameObject.transform.position).normalized * speed;
			}

		
			// Zeroing velocity here also makes the Run bool below false while Hit plays.
			if(mAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hit"))
			{
				mRigidbody.velocity = Vector2.zero;
			}
			mAnimator.SetBool("Run", (mRigidbody.velocity.sqrMagnitude > 0));
			
			if(mPlayer1Distance < distanceAttack || mPlayer2Distance < distanceAttack)
			{
				// Fires the trigger only when Hit is not already playing, so an ongoing attack is
				// not triggered again.
				if(!mAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hit"))
				{
					mRigidbody.velocity = Vector2.zero;
					mAnimator.SetTrigger("Hit");
				}
			}
		}
	}

	/// <summary>
	/// Runs from the animation event and measures again, because the players may have moved since
	/// the trigger was set.
	/// </summary>
	public void Hit()
	{	
		float mPlayer1Distance;
		float mPlayer2Distance;
		mPlayer1Distance = (mPlayer1.transform.position - gameObject.transform.position).sqrMagnitude;
		mPlayer2Distance = (mPlayer2.transform.position - gameObject.transform.position).sqrMagnitude;
		if(mPlayer1Distance < distanceAttack || mPlayer2Distance < distanceAttack)
		{
			// The nearer player plays its damage animation, and the farther one gains 5 energy
			// through Add, which takes those 5 from its mPlayerCont.
			if(mPlayer1Distance < mPlayer2Distance)
			{
				mPlayer2.GetComponent<PlayerController>().Add(5f);
				mPlayer1.GetComponent<PlayerController>().hitAnm();
			}else
			{
				mPlayer1.GetComponent<PlayerController>().Add(5f);
				mPlayer2.GetComponent<PlayerController>().hitAnm();
			}
		}
	}
	#endregion
}
