/*
 * Tracks a totem's energy from 0 up to energy; players damage it, NPCs cure it, and both calls are
 * ignored once it is dead. At zero it disables its collider and triggers Dead on its three
 * animators. It also gives add energy to the last player who hit it. After 1.5 seconds it frees
 * its spawn index in LevelController and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotenController : MonoBehaviour {

	public int _id = -1;
	public float add = 25;
	public float energy = 100;
	public float mEnergy = 100;
	public PlayerController last;
	public Collider2D cod;
	public Image energyProgresbar;
	public Animator animatorToten;
	public Animator animatorExplode;
	public Animator animatorCrash;
	private bool dead;

	public LevelController levelController;



	// Use this for initialization
	void Start () {
		// Starting energy is always full, whatever mEnergy was set to.
		mEnergy = energy;
	}
	
	// Update is called once per frame
	void Update () {
		mEnergy = Mathf.Max(0,Mathf.Min(mEnergy,energy));
		// dead makes the death sequence run only once.
		if(mEnergy <=0 &&!dead)
		{
			cod.enabled = false;
			dead = true;
			animatorExplode.SetTrigger("Dead");
			animatorCrash.SetTrigger("Dead");
			animatorToten.SetTrigger("Dead");
			Invoke("destroy",1.5f);
			if(last != null)
			{
				last.Add(add);
			}
		}
	}

	public void damage(float damage, PlayerController p)
	{
		if(dead)
			return;
		last = p;
		mEnergy -= damage;
		animatorToten.SetTrigger("Hit");
	}

	public void cure(float cure)
	{
		if(dead)
			return;
		mEnergy += cure;
	}

	public void destroy()
	{
		Debug.Log("destroy:" + _id);
		if(levelController != null)
		{
			levelController.DestoyTotem(_id);
		}
		DestroyObject(gameObject);
	}
}
