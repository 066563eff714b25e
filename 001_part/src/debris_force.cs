using UnityEngine;

public class debris_force : MonoBehaviour {
	
	private float t = 0f;
	
	// Use this for initialization
	void Start () 
	{
		transform.eulerAngles = new Vector3(Random.Range(-0f,-45f),Random.Range(-180f,180f),0);
		// The force is 20 times 1 to 1.5, which gives 20 to 30.
		GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 20 * Random.Range(1f,1.5f));                   // Add the force for the shrapnel to fly off with
		transform.localScale = new Vector3(Random.Range(0.6f,1.2f),Random.Range(0.3f,1f),Random.Range(0.3f,1f));    // Randomly scale the shrapnel
	}
	

	void Update () 
	{
		// Each frame moves the colour 1/30 of the way to opaque white, so a darkened or
		// transparent start fades in.
		GetComponent<Renderer>().material.color += ((new Color(1, 1, 1, 1) - GetComponent<Renderer>().material.color)/30);	// Fade the pieces back in
	}

	void FixedUpdate()
	{
		GetComponent<Rigidbody>().AddForce(-Vector3.up/2);				// Add a small force to pull the debris back down
	}
}
