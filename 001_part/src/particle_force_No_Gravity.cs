/*
 * Pushes the object once in a random direction, then from one second on shrinks and fades its
 * particle system's start values each frame, and destroys the object after two and a half seconds.
 */
using UnityEngine;

public class Particle_force_No_Gravity : MonoBehaviour {

	private float t = 0f;
	
	// Use this for initialization
	void Start () 
	{
		transform.eulerAngles = new Vector3(Random.Range(-90f,90f),Random.Range(-180f,180f),0);
		GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 30);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		t += Time.deltaTime;
		
		if(t>1)
		{
			// Each frame removes a thirtieth of the remaining start size.
			GetComponent<ParticleSystem>().startSize += (-GetComponent<ParticleSystem>().startSize)/30;
			GetComponent<ParticleSystem>().startColor += ((new Color
				(
					GetComponent<ParticleSystem>().startColor.r,
					GetComponent<ParticleSystem>().startColor.g,
					GetComponent<ParticleSystem>().startColor.b,
				0) - GetComponent<ParticleSystem>().startColor)/10);
		}
		
		if(t>2.5f)
		{	
			Destroy(gameObject);
		}		
	}
}
