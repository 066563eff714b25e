using UnityEngine;

public class PingPonf_Rotate : MonoBehaviour {

	// Define speed in 3 axis
	public float 
		Speed_X,
		Speed_Y,
		Speed_Z;

	// Define rotation range in 3 axis
	public float 
		Rotate_X = 1.0f, 
		Rotate_Y = 1.0f,
		Rotate_Z = 1.0f;

	// Update is called once per frame
	void Update ()
	{
		
		// Rotate using ping pong function
		transform.localEulerAngles = new Vector3(Mathf.PingPong(Speed_X * Time.time, Rotate_X),Mathf.PingPong(Speed_Y * Time.time, Rotate_Y),Mathf.PingPong(Speed_Z * Time.time, Rotate_Z));
	
	}
}
