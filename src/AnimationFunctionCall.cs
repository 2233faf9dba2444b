using UnityEngine;

public class AnimationFunctionCall : MonoBehaviour {

	public NpcRun obs;

	//Llama la funcion Hit() de NpcRun
	void Call()
	{
		// Called by name from an animation event, so the method name must match the event on the
		// clip.
		obs.Hit();
	}
}
