using UnityEngine;

public class GameController : MonoBehaviour {

	public static bool pause;
	/// <summary>
	/// Static fields are shared by every instance and survive scene loads.
	/// </summary>
	public static float playerDamangeSpeed = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
