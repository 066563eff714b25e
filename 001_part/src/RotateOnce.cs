using UnityEngine;

public class RotateOnce : MonoBehaviour {

	// Define rotation amount left
	public float rotationleft = 360;

	// Define rotation speed
	public float rotationspeed = 500;

	// Define if rotation has finished
	public float finished = 1;

	void Update () 
	{
		float rot = rotationspeed * Time.deltaTime;
		// Setting finished to 0 starts a turn; any other value stops it.
		if (rotationleft > rot && finished == 0) {
			rotationleft -= rot;
		} else {
			// The last step turns only what remains, so a turn totals 360 degrees; the counter
			// then resets for the next request.
			rot = rotationleft;
			rotationleft = 0;
			finished = 1;
			rotationleft = 360; 
		}
		transform.Rotate (0, rot, 0);

	}

	// Function to adjust finished value
	public void Adjustfinished(float newfinished)
	{
		finished= newfinished;
	}
}
