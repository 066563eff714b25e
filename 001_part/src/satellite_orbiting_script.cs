/*
 * Orbits a satellite around OrbitPoint at a fixed distance, and picks one random top, middle and
 * bottom part to display. Start records the distance, the orbit axis (the object's up vector at
 * start) and the direction from the orbit point. Update rotates that direction about the axis and
 * places the satellite along it.
 */
using UnityEngine;

public class satellite_orbiting_script : MonoBehaviour
{
    public float OrbitRate;
    public Transform OrbitPoint;
    public bool ShowOrbit;
    float distToOrbitPoint;
    Vector3 orbitAxis;
    Vector3 pointToPlanetDir;

    public GameObject[] top_parts;
    public GameObject[] middle_parts;
    public GameObject[] bottom_parts;

    int top_part_to_use;
    int middle_part_to_use;
    int bottom_part_to_use;

    int fast_orbit_countdown = 15;

    // Use this for initialization
    void Start()
    {
        if (OrbitPoint)
        {
            distToOrbitPoint = Vector3.Distance(transform.position, OrbitPoint.position);
            orbitAxis = transform.up;
            pointToPlanetDir = Vector3.Normalize(transform.position - OrbitPoint.position);
        }

        // Random.Range with int arguments excludes the maximum, so each pick is a valid index;
        // every other part is deactivated.
        top_part_to_use = Random.Range(0, top_parts.Length);
        middle_part_to_use = Random.Range(0, middle_parts.Length);
        bottom_part_to_use = Random.Range(0, bottom_parts.Length);

        for (int i = 0; i < top_parts.Length; i++)  {
            if (i != top_part_to_use)
            {
                top_parts[i].SetActive(false);
            }
        }

        for (int i = 0; i < middle_parts.Length; i++)  {
            if (i != middle_part_to_use)  {
                middle_parts[i].SetActive(false);
            }
        }

        for (int i = 0; i < bottom_parts.Length; i++) {
            if (i != bottom_part_to_use)  {
                bottom_parts[i].SetActive(false);
            }
        }
    }
	
	// Update is called once per frame
    void Update()
    {
        // For the first 15 frames the orbit runs at 400 times OrbitRate, spreading out satellites
        // that start at the same spot; after that it advances only while the simulation is not
        // paused.
        if (OrbitPoint)
        {
            // make it orbit very quickly for the first few frames to make it appear at random paths
            if (fast_orbit_countdown > 0)
            {
                pointToPlanetDir = Quaternion.AngleAxis(OrbitRate* 400 * Time.unscaledDeltaTime, orbitAxis) * pointToPlanetDir;
                transform.position = OrbitPoint.position + pointToPlanetDir * distToOrbitPoint;

                fast_orbit_countdown--;
            }
            else if (Globals.simulation_master.GetComponent<Simulation_Master>().game_is_paused == false)
            {
                // Uses unscaledDeltaTime, so Time.timeScale does not slow the orbit; pausing takes
                // effect only through game_is_paused.
                pointToPlanetDir = Quaternion.AngleAxis(OrbitRate * Time.unscaledDeltaTime, orbitAxis) * pointToPlanetDir;
                transform.position = OrbitPoint.position + pointToPlanetDir * distToOrbitPoint;
            }
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
