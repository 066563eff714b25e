// Stand-in for Forge3D's F3DSun (asset-store planet package, not available here): the star's planets, lit by nothing here.
using UnityEngine;

public class F3DSun : MonoBehaviour
{
	public bool AutoUpdate;
	public F3DPlanet[] Planets = new F3DPlanet[0];

	private int updates;

	public void UpdatePlanets() { updates++; }
}
