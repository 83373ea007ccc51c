using UnityEngine;

// Attach this script to the object you'd like to move in parallax
public class ParallaxScroller : MonoBehaviour {

	public float scrollRate = 0;

	private Vector3 mCameraStartPosition;
	private Vector3 mStartPosition;

	// Use this for initialization
	void Start () {
		mStartPosition = this.transform.position;
		mCameraStartPosition = Camera.main.transform.position;
	}
	
	// LateUpdate is called once per frame
	void LateUpdate () {
		// Offsets are measured from the start positions, so the layer does not drift over time.
		Vector3 deltaPos = Camera.main.transform.position - mCameraStartPosition;
		
		// A scrollRate of 0 keeps the object fixed in the world and 1 makes it move with the
		// camera; for example, a rate of 0.5 and a camera move of 10 shifts it 5.
		this.transform.position = 
			mStartPosition + 
			(Vector3.right * deltaPos.x * scrollRate) + 
				(Vector3.up * deltaPos.y * this.scrollRate);
	}
}
