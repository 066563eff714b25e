using UnityEngine;

/// <summary>
/// Spins its object around its own y axis while enabled, in degrees per second.
/// </summary>
public class spinning_y_axis : MonoBehaviour {

	public float spin_speed = 10f;

	// Update is called once per frame
	void Update () {
		transform.Rotate(0f, spin_speed * Time.deltaTime, 0f);
	}
}
