/*
 * Switches among the State components on its own object and keeps only currentState enabled. Start
 * gathers all of them, disables them and enters the currentState set in the scene. setState, by
 * instance or by type, exits and disables the old state only if it differs, then enables and
 * starts the new one. It returns false when no component matches. Enabling or disabling the
 * machine does the same to the current state.
 */
using UnityEngine;

public class StateMachine : MonoBehaviour {

	public State currentState;
	protected State[] states;

	public State CurrentState{

		get{
			return currentState;
		}
	}

	void Start () {
		states  = GetComponents<State>();
		foreach (State item in states) {
			item.enabled = false;
		}
		// currentState is the target here, so no ExitState runs on this first entry.
		setState(currentState);
	}

	public bool setState(State t)
	{
		foreach (State item in states) {
			if(item == t)
			{
				// Re-entering the same state skips ExitState but still calls StartState again.
				if(currentState != t)
				{
					currentState.ExitState();
					currentState.enabled = false;
				}
				currentState = item;
				currentState.enabled = true;
				currentState.StartState();
				return true;
			}
		}
		return false;
	}

	public bool setState<T>()
	{
		foreach (State item in states) {
			// The first component that is a T wins.
			if(item is T)
			{
				if(!(currentState is T))
				{
					currentState.ExitState();
					currentState.enabled = false;
				}
				currentState = item;
				currentState.enabled = true;
				currentState.StartState();
				return true;
			}
		}
		return false;
	}

	public State getState<T>()
	{
		foreach (State item in states) {
			if(item is T)
			{
				return item;
			}
		}
		return null;
	}

	void OnDisable()
	{
		if(CurrentState)
			CurrentState.enabled = false;
	}

	void OnEnable () {
		if(CurrentState)
			CurrentState.enabled = true;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
