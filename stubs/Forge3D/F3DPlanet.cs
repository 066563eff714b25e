// Stand-in for Forge3D's F3DPlanet (asset-store planet package, not available here): turns the planet about itself and around its orbit point each frame, carried along as the orbit point itself moves (a moon with its planet).
using UnityEngine;

public class F3DPlanet : MonoBehaviour
{
	public Transform OrbitPoint;
	public float OrbitRate;
	public float RotationRate;
	public bool ShowOrbit;

	Transform last_orbit_point;
	Vector3 last_orbit_point_position;

	void Update()
	{
		// Rates are degrees per second of game time.
		if (OrbitPoint != null)
		{
			if (last_orbit_point == OrbitPoint) transform.position += OrbitPoint.position - last_orbit_point_position;
			last_orbit_point = OrbitPoint;
			last_orbit_point_position = OrbitPoint.position;
			if (OrbitRate != 0f) transform.RotateAround(OrbitPoint.position, Vector3.up, OrbitRate * Time.deltaTime);
		}
		if (RotationRate != 0f) transform.Rotate(0f, RotationRate * Time.deltaTime, 0f);
	}
}
