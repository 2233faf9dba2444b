/*
 * Base for states driven by a StateMachine, which RequireComponent adds if missing. The machine
 * enables only the current state, so only that state's Update runs. Subclasses override
 * StartState, ExitState and Update.
 */
using UnityEngine;

[RequireComponent (typeof (StateMachine))]
public class State : MonoBehaviour {

	protected StateMachine stateMachine;

	public StateMachine StateMachine{
		get{ 
			return stateMachine;
		}
	}

	public virtual void StartState()
	{
		
	}
	
	public virtual void ExitState(){
		
	}
	
	public virtual void Start () {
		stateMachine = GetComponent<StateMachine>();
	}
	
	public virtual void Update () {
		
	}
}
