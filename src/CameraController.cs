/*
 * Keeps an orthographic camera framing the two players it finds by tag in Awake. While both are
 * active it eases toward their midpoint, raised one unit, at z -10. It grows the view when their
 * vertical gap exceeds heigth or their horizontal gap exceeds heigth times the screen aspect, and
 * clamps the size between the starting size and MaximunOrthographicSize. With one player active it
 * follows that player and eases the size back to the starting value.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public float speed = 3;
	public float speedOrthographicSize = 5;
	public float heigth = 10;
	private float MaximunOrthographicSize = 10;
	private float MarginOrthographicSize = 2;
	private GameObject mPlayer1;
	private GameObject mPlayer2;
	
	private Camera mCamera;
	private float mOrthographicSize = 5;

	void Awake()
	{
		mCamera = GetComponent<Camera>();
		// The size set on the camera replaces the field initializer and becomes both the minimum
		// and the resting size.
		mOrthographicSize = mCamera.orthographicSize;
		mPlayer1 = GameObject.FindGameObjectWithTag("Player1");
		mPlayer2 = GameObject.FindGameObjectWithTag("Player2");
	}

	// Update is called once per frame
	void Update () {
		if(mPlayer1.activeInHierarchy && mPlayer2.activeInHierarchy)
		{
			Vector3 mOffset = (mPlayer1.transform.position - mPlayer2.transform.position)*0.5f;
			mOffset.y += 1;
			transform.position = Vector3.Lerp(transform.position,mPlayer2.transform.position + new Vector3(mOffset.x,mOffset.y,-10),Time.deltaTime * speed);
			float mRatio = (float)Screen.width/Screen.height;
			Vector3 mDistance = (mPlayer2.transform.position - mPlayer1.transform.position);
			
			if(Mathf.Abs(mDistance.y) > heigth)
			{
				// The target size scales linearly with the gap: with heigth 10 and a starting size
				// of 5, a vertical gap of 16 gives 16*5/10 = 8.
				mCamera.orthographicSize = Mathf.Lerp(mCamera.orthographicSize,Mathf.Abs(mDistance.y)*mOrthographicSize/heigth,Time.deltaTime* speed);
				if(Mathf.Abs(mDistance.x) > heigth*mRatio)
				{
					// This second lerp starts from the value the vertical lerp just set, so both
					// gaps pull on the size in the same frame.
					mCamera.orthographicSize = Mathf.Lerp(mCamera.orthographicSize,Mathf.Abs(mDistance.x)*mOrthographicSize/(heigth*mRatio),Time.deltaTime * speed);
				}
			}else
			if(Mathf.Abs(mDistance.x) > heigth*mRatio)
			{
				mCamera.orthographicSize = Mathf.Lerp(mCamera.orthographicSize,Mathf.Abs(mDistance.x)*mOrthographicSize/(heigth*mRatio),Time.deltaTime * speed);
				if(Mathf.Abs(mDistance.y) > heigth)
				{
					mCamera.orthographicSize = Mathf.Lerp(mCamera.orthographicSize,Mathf.Abs(mDistance.y)*mOrthographicSize/heigth,Time.deltaTime* speed);
				}
			}else
			{
				mCamera.orthographicSize = Mathf.Lerp(mCamera.orthographicSize,mOrthographicSize,Time.deltaTime* speed);
			}
			
			// For example, a size of 12 is cut to 10, and a size of 4 is raised back to the
			// starting 5.
			mCamera.orthographicSize = Mathf.Min(Mathf.Max(mCamera.orthographicSize,mOrthographicSize),MaximunOrthographicSize);

		}
		// The single-player branches zoom at speedOrthographicSize rather than speed; with neither
		// player active the camera stays put.
		if(mPlayer1.activeInHierarchy && !mPlayer2.activeInHierarchy)
		{
			transform.position = Vector3.Lerp(transform.position,new Vector3(mPlayer1.transform.position.x,mPlayer1.transform.position.y,-10),Time.deltaTime * speed);
			mCamera.orthographicSize = Mathf.Lerp(mCamera.orthographicSize,mOrthographicSize,Time.deltaTime* speedOrthographicSize);
		}
		if(!mPlayer1.activeInHierarchy && mPlayer2.activeInHierarchy)
		{
			transform.position = Vector3.Lerp(transform.position,new Vector3(mPlayer2.transform.position.x,mPlayer2.transform.position.y,-10),Time.deltaTime * speed);
			mCamera.orthographicSize = Mathf.Lerp(mCamera.orthographicSize,mOrthographicSize,Time.deltaTime*speedOrthographicSize);
		}
	}
}
