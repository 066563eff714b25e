using UnityEngine;

public class Particle_force : MonoBehaviour {
	
	private float t = 0f;
	
	// Use this for initialization
	void Start () 
	{
		// A negative X tilts forward upward, 40 to 60 degrees, and the force is 20 times 0.75 to
		// 1.5, which gives 15 to 30.
		transform.eulerAngles = new Vector3(Random.Range(-40f,-60f),Random.Range(-180f,180f),0);
		GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 20 * Random.Range(0.75f,1.5f));
	}
	
	// Update is called once per frame
	void Update () 
	{

		t += Time.deltaTime;
		
		if(t>1)
		{
			// After one second, each frame trims the size by 1/30 and alpha by a tenth of what
			// remains, so the fade is per frame.
			GetComponent<ParticleSystem>().startSize += (-GetComponent<ParticleSystem>().startSize)/30;
			GetComponent<ParticleSystem>().startColor += ((new Color
				(
				GetComponent<ParticleSystem>().startColor.r,
				GetComponent<ParticleSystem>().startColor.g,
				GetComponent<ParticleSystem>().startColor.b,
				0) - GetComponent<ParticleSystem>().startColor)/10);
				}
		
		if(t>2)
		{	
			// Destroyed after two seconds, giving one second of fading.
			Destroy(gameObject);
		}
		
		
	}
	
	void FixedUpdate()
	{
		// A constant 0.25 downward force.
		GetComponent<Rigidbody>().AddForce(-Vector3.up/4);				// Add a small force to pull the particles back down
	}
}
