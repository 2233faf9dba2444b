/*
 * Loads build scene 0 four seconds after starting.
 */
using UnityEngine;

public class autoLoadLevel : MonoBehaviour {
	void Start () {
		Invoke("LoadMain",4);
	}
	public void LoadMain () { 
		Application.LoadLevel(0);
}
}
