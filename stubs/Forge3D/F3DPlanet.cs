// Stand-in for Forge3D's F3DPlanet (asset-store planet package, not available here): turns the planet about itself and around its orbit point each frame.
using UnityEngine;

public class F3DPlanet : MonoBehaviour
{
	public Transform OrbitPoint;
	public float OrbitRate;
	public float RotationRate;
	public bool ShowOrbit;

	void Update()
	{
		// Rates are degrees per second of game time.
		if (OrbitPoint != null && OrbitRate != 0f) transform.RotateAround(OrbitPoint.position, Vector3.up, OrbitRate * Time.deltaTime);
		if (RotationRate != 0f) transform.Rotate(0f, RotationRate * Time.deltaTime, 0f);
	}
}
