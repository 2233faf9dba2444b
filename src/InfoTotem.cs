using UnityEngine;
using UnityEngine.UI;

public class InfoTotem : MonoBehaviour {

	public TotenController currenTotem;
	private Image progress;
	// Use this for initialization
	void Start () {
		progress = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		if(currenTotem == null)
			return;
		// Eases the fill toward the remaining fraction, e.g. 50 of 100 gives 0.5; energy must be
		// nonzero.
		progress.fillAmount = Mathf.Lerp(progress.fillAmount,currenTotem.mEnergy/currenTotem.energy,Time.deltaTime*4);
	}
}
