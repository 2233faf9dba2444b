using UnityEngine;

public class LoadLevel : MonoBehaviour {

	public int index;

	public void load(){
		Application.LoadLevel (index);
	}

	public void Update () {
		// Any of these three keys loads the configured scene, so the scene can be left from either
		// player's side.
		if(Input.GetKeyDown (KeyCode.F) || Input.GetKeyDown (KeyCode.I) || Input.GetKeyDown (KeyCode.KeypadEnter))
			load();
	}
}
