/*
 * Keeps at least min totems spawned at random free spawn points, with ids marking which point
 * index is taken and count holding how many are. SpawnTotem rerolls until it finds a free index,
 * then gives the new totem that index, the shared energy bar and this controller. A dying totem
 * calls DestoyTotem, which frees its index and spawns a replacement. While count is below min,
 * SpawnTotem schedules itself again after 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelController : MonoBehaviour {

	public int count;
	public bool[] ids;
	public Transform[] spanPoints;
	public GameObject[] totems;
	public Image energyProgresbar;
	public int min = 3;

	// Use this for initialization
	void Start () {
		SpawnTotem();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void DestoyTotem(int id)
	{
		ids[id] = false;
		count --;

		SpawnTotem();

	}

	public void SpawnTotem()
	{
		int randomIndex = 0;
		do
		{
			randomIndex = Random.Range(0,spanPoints.Length);
			Debug.Log("Number: "+randomIndex);
		}while(ids[randomIndex]);
		Debug.Log("Elegido: "+randomIndex);
		ids[randomIndex] = true;
		count ++;
		Transform mSpanPoint = spanPoints[randomIndex];
		GameObject mTotem = totems[Random.Range(0,totems.Length)];
		GameObject mObject = Instantiate(mTotem, mSpanPoint.position, Quaternion.identity) as GameObject;
		mObject.GetComponentInChildren<TotenController>()._id = randomIndex;
		mObject.GetComponentInChildren<TotenController>().energyProgresbar = energyProgresbar;
		mObject.GetComponentInChildren<TotenController>().levelController = this;

		if(count < min)
			Invoke("SpawnTotem",2);
	}
}
