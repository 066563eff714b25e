using UnityEngine;

public class LoadingScreenShipMovement : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate() {
		// Inside FixedUpdate deltaTime is the fixed step, giving 0.12 units per second.
		transform.position += transform.forward * Time.deltaTime * 0.12f;
	}
}
