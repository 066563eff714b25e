using UnityEngine;

public class debris_force_big : MonoBehaviour {
	
	private float t = 0f;
	private bool expl = false;
	public float delay = 0.7f;
	
	void Start () 
	{
		// The collider stays off until the delay so pieces do not collide before they are
		// launched.
		GetComponent<Collider>().enabled = false;
	}

	void explo()
	{
		// The flag makes the launch happen once; it runs in FixedUpdate because it applies physics
		// force.
		expl=true;
		GetComponent<Collider>().enabled = true;
		transform.eulerAngles = new Vector3(Random.Range(-0f,-45f),Random.Range(-180f,180f),0);
		GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 30 * Random.Range(1f,1.5f)); 				// Add the force for the shrapnel to fly off with
		transform.localScale = new Vector3(Random.Range(0.9f,1.4f),Random.Range(0.8f,1.2f),Random.Range(0.9f,1.4f));	// Randomly scale the shrapnel
	}

	void Update () 
	{
		// Time advances in Update but is also read in FixedUpdate, so the fade and launch start
		// within a frame of each other.
		t+=Time.deltaTime;
		if(t>=delay)
		{
			GetComponent<Renderer>().material.color += ((new Color(1, 1, 1, 1) - GetComponent<Renderer>().material.color)/30);     // Fade the pieces back in
		}
	}

	void FixedUpdate()
	{
		if(t>=delay)
		{
			if(expl==false)
			{
				explo();
			}
			GetComponent<Rigidbody>().AddForce(-Vector3.up/2);					// Add a small force to pull the debris back down
		}
	}
}
