/*
 * Controls one player, with playerType choosing the input axes and buttons. Each unpaused frame it
 * moves from input, fires Hit or Kick, freezes during attack or damage animations and flips by
 * direction. It also clamps mEnergy to 0 through energy and eases the energy bar toward it. Hit
 * and Kick probe a small circle and damage a totem or NPC found there. Add and damage move energy
 * between this player and mPlayerCont in opposite directions. At zero energy a scene loads after
 * one second.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerController : MonoBehaviour {

	public AudioSource Sound;
	public AudioClip hitSound;
	public enum Type { Player1, Player2 }


	#region Variables
	private Rigidbody2D mRigidbody;
	private Animator mAnimator;
	public SpriteRenderer mSpriteRenderer;
	/// C# flip visual
	private bool mFlip;
	public float speed = 2;
	public Type playerType;
	public float energy = 100;
	public InfoTotem info;
	public float mEnergy = 100;
	public PlayerController mPlayerCont;
	public Image energyProgresbar;
	public GameObject hitPoint;
	public GameObject kickPoint;
	public float hit = 25;
	public float kick = 50;
	public LayerMask mask = -1;
	public GameObject hitTotem;
	#endregion
	#region Unity Methods
	void Awake () {
		mRigidbody = GetComponent<Rigidbody2D>();
		mAnimator = mSpriteRenderer.GetComponent<Animator>();	
		// energy is the maximum, taken from the starting mEnergy, so both begin equal.
		energy = mEnergy;
	}
	
	void Update () {
		// While paused nothing below runs, including the energy bar update and the zero-energy
		// check.
		if(GameController.pause)
			return;
		if(playerType == Type.Player1)
		{
			// Each axis reaches at most 1, so moving diagonally can reach about 1.41 times speed.
			mRigidbody.velocity = new Vector2(Input.GetAxis("Horizontal"),Input.GetAxis("Vertical")) * speed;
			if(Input.GetButtonDown("Hit"))
			{
				mAnimator.SetTrigger("Hit");
				Hit();
			}
			if(Input.GetButtonDown("Kick"))
			{
				// A kick is ignored while kick1 is playing, but Hit has no such check.
				if(!mAnimator.GetCurrentAnimatorStateInfo(0).IsName ("kick1"))
				{
					mAnimator.SetTrigger("Kick");
					Kick();

				}
			}
		}else
		if(playerType == Type.Player2)
		{
			mRigidbody.velocity = new Vector2(Input.GetAxis("Horizontal2"),Input.GetAxis("Vertical2")) * speed;
			if(Input.GetButtonDown("Hit2"))
			{
				mAnimator.SetTrigger("Hit");
				Hit();
			}
			if(Input.GetButtonDown("Kick2"))
			{
				if(!mAnimator.GetCurrentAnimatorStateInfo(0).IsName ("kick1"))
				{
					mAnimator.SetTrigger("Kick");
					Kick();

				}
			}
		}



		// During any of these animation states movement stops and Run is forced off.
		if(mAnimator.GetCurrentAnimatorStateInfo(0).IsName ("hit1") ||
		   mAnimator.GetCurrentAnimatorStateInfo(0).IsName ("hit2") ||
		   mAnimator.GetCurrentAnimatorStateInfo(0).IsName ("kick") ||
		   mAnimator.GetCurrentAnimatorStateInfo(0).IsName ("kick1") ||
		   mAnimator.GetCurrentAnimatorStateInfo(0).IsName ("kick") ||
		   mAnimator.GetCurrentAnimatorStateInfo(0).IsName ("damage") )
		{
			mRigidbody.velocity = Vector2.zero;
			mAnimator.SetBool("Run",false);
		}else
		{
			mAnimator.SetBool("Run", (mRigidbody.velocity.sqrMagnitude > 0));
		}
		// Moving left mirrors the sprite (x scale -1) and moving right restores it; standing still
		// keeps the last facing.
		mFlip = (mRigidbody.velocity.x < 0)?true:(mRigidbody.velocity.x>0)?false:mFlip;
		//Flip en C#
		mSpriteRenderer.transform.localScale = new Vector3((mFlip?-1:1),1,1);
		// For example, 110 becomes 100 when energy is 100, and -5 becomes 0.
		mEnergy = Mathf.Max(0,Mathf.Min(mEnergy,energy));
		// The bar eases toward the fraction of maximum, so 50 of 100 gives a target fill of 0.5.
		energyProgresbar.fillAmount = Mathf.Lerp(energyProgresbar.fillAmount,mEnergy/energy,Time.deltaTime*2);
		if(mEnergy <=0)
		{
			// Player1 running out loads build scene 2; otherwise scene 3 loads.
			if(playerType == Type.Player1)
				Invoke("level1",1);
			else
				Invoke("level2",1);
		}
	}

	public void level2()
	{
		Application.LoadLevel(3);
	}

	public void level1()
	{
		Application.LoadLevel(2);
	}

	/// <summary>
	/// This player loses damage and mPlayerCont gains the same amount, before each side's clamping.
	/// </summary>
	public void damage(float damage)
	{
		//si player 1dependiendo eel player 2 se retorne el daño 

		mEnergy -= damage;
		mPlayerCont.cure(damage);
	}

	public void hitAnm(){
		mAnimator.SetTrigger("Damage");
	}

	public void cure(float cure)
	{
		mEnergy += cure;
	}

	public void Hit()
	{
		// Only the first collider within 0.1 units counts.
		Collider2D col = Physics2D.OverlapCircle(hitPoint.transform.position,0.1f,mask.value);
		if(col != null)
		{
			if(col.tag == "Toten")
			{
				Sound.PlayOneShot(hitSound);
				// Passing this player lets the totem remember its last attacker and reward them
				// when it dies.
				col.gameObject.GetComponent<TotenController>().damage(hit,this);
				if(info != null)
				{
					// Points the info display at the struck totem, so its fill follows that
					// totem's energy.
					info.currenTotem = col.gameObject.GetComponent<TotenController>();
				}
				HitTotem(hitPoint.transform);
			}
			if(col.tag == "Npc")
			{
				Sound.PlayOneShot(hitSound);
				// NPC energy is lowered directly, and NpcController reacts once it reaches zero.
				col.gameObject.GetComponent<NpcController>().energy -= hit;
				col.gameObject.GetComponent<NpcController>().Damage();
			}
		}
	}

	public void Kick()
	{
		// Same probe as Hit, but at kickPoint and using the kick amount (50 against 25 by
		// default).
		Collider2D col  = Physics2D.OverlapCircle(kickPoint.transform.position,0.1f,mask.value);
		if(col != null)
		{
			if(col.tag == "Toten")
			{
				Sound.PlayOneShot(hitSound);
				col.gameObject.GetComponent<TotenController>().damage(kick,this);
				if(info != null)
				{
					info.currenTotem = col.gameObject.GetComponent<TotenController>();
				}
				HitTotem(kickPoint.transform);
			}
			if(col.tag == "Npc")
			{
				Sound.PlayOneShot(hitSound);
				col.gameObject.GetComponent<NpcController>().energy -= kick;
				col.gameObject.GetComponent<NpcController>().Damage();
			}
		}
	}

	public void HitTotem(Transform position)
	{
		GameObject mObject = Instantiate(hitTotem, position.position, Quaternion.identity) as GameObject;
		// The spawned effect is mirrored to match the player's facing.
		mObject.transform.localScale = new Vector3((mFlip?-1:1),1,1);
	}

	/// <summary>
	/// This player gains points and mPlayerCont loses the same amount.
	/// </summary>
	public void Add(float points)
	{
		mEnergy += points;
		mPlayerCont.Remove(points);
	}

	public void Remove(float points)
	{
		mEnergy -= points;
	}



	#endregion
}
