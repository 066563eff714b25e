/*
 * Moves a patrol ship between random points around its home planet, flashes its light red and
 * blue, and randomly switches the light off based on the home star's security level.
 * PlaceShipInRandomSpotAndSetupInitialValues must run first: it stores the home ids and range,
 * places the ship, starts the light countdown and picks the first target. Update then steers
 * toward the target, picks a new one when within MinDist, and hides the ship unless the active
 * view shows its home star's system.
 */
using UnityEngine;

public class security_ship_script : MonoBehaviour {

    public Vector3 new_target_position;

    bool lights_are_on = true;

    int light_change_countdown;

    public int home_planet;
    public int home_star;

    public float range_from_planet;

    int light_color_toggle;
    bool light_color_red;

    float MinDist = 15.0f;
    float MoveSpeed = 9.0f;
    float RotateSpeed = 30.0f;

    public GameObject light_gameobject;

    // Use this for initialization
    void Start() {

        // A random start offsets the colour flips between ships; the int overload of Range gives 1
        // to 29.
        light_color_toggle = UnityEngine.Random.Range(1, 30);
    }

    // Update is called once per frame
    void Update() {

        light_color_toggle -= 1;

        // After the first flip, the colour alternates every 21 frames, because the counter runs
        // from 20 down to -1.
        if (light_color_toggle < 0) {
            light_color_toggle = 20;

            if (light_color_red == true) {

                light_color_red = false;
                light_gameobject.GetComponent<Light>().color = Color.blue;

            } else {

                light_color_red = true;
                light_gameobject.GetComponent<Light>().color = Color.red;
            }
        }

        this.light_change_countdown -= 1;

        // The countdown reaches zero once per cycle, and NewLightChangeCountdown then sets it to
        // between 200 and 2499 frames.
        if (this.light_change_countdown == 0) {
            this.NewLightChangeCountdown();
        }

        Quaternion hmm = Quaternion.LookRotation(new_target_position - transform.position);

        // Turns at most 30 degrees per second toward the target while moving along its current
        // facing, so the path curves.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, hmm, RotateSpeed * Time.deltaTime);

        // Within 15 units, a new random destination is chosen.
        if (Vector3.Distance(transform.position, new_target_position) >= MinDist) {
            transform.position += transform.forward * MoveSpeed * Time.deltaTime;
        } else {
            this.SetNewRandomDestination();
        }

        // check to see if this ship is the one that should be visible in the system view that we are currently in
        if (Globals.simulation_master.GetComponent<Simulation_Master>().is_system_view_active == false &&
            Globals.simulation_master.GetComponent<Simulation_Master>().is_planet_view_active == false) {
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            light_gameobject.SetActive(false);
        } else {
            if (Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_system_star_celestial_object_id != home_star) {
                gameObject.GetComponent<MeshRenderer>().enabled = false;
                light_gameobject.SetActive(false);
            } else {
                gameObject.GetComponent<MeshRenderer>().enabled = true;
                // lights_are_on keeps a light that the security roll switched off dark, even while
                // the ship is visible.
                light_gameobject.SetActive(lights_are_on);
            }
        }
    }

    void NewLightChangeCountdown() {

        // Requires the parent transform to carry a Star component.
        float security_level = this.transform.parent.GetComponent<Star>().system_security_level;

        // Only levels strictly between 0 and 1 roll; a level of 0.3 turns the light off 30% of the
        // time. At 0, at 1 or outside that range, the light state is left unchanged.
        if (security_level < 1 && security_level > 0) {
            if (UnityEngine.Random.Range(0.0f, 1.0f) < security_level) {
                lights_are_on = false;
                light_gameobject.SetActive(false);
            } else {
                lights_are_on = true;
                light_gameobject.SetActive(true);
            }
        }

        light_change_countdown = UnityEngine.Random.Range(200, 2500);
    }

    void SetNewRandomDestination() {

        Vector3 planet_location = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[home_planet].transform.position;

        // x and z are picked uniformly in a square of side 2 * range_from_planet around the
        // planet; the target height is the planet's y.
        float x = UnityEngine.Random.Range(planet_location.x - range_from_planet, planet_location.x + range_from_planet);
        float z = UnityEngine.Random.Range(planet_location.z - range_from_planet, planet_location.z + range_from_planet);

        new_target_position = new Vector3(x, planet_location.y, z);
    }

    void SetNewDestination(Vector3 new_desination_location) {
        new_target_position = new_desination_location;
    }

    public void PlaceShipInRandomSpotAndSetupInitialValues(int home_planetoid_id, int home_star_id, float range_from_home_planet) {

        this.home_planet = home_planetoid_id;
        this.home_star = home_star_id;
        this.range_from_planet = range_from_home_planet;

        Vector3 planet_location = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[home_planet].transform.position;

        float x = UnityEngine.Random.Range(planet_location.x - range_from_planet, planet_location.x + range_from_planet);
        float z = UnityEngine.Random.Range(planet_location.z - range_from_planet, planet_location.z + range_from_planet);

        // The starting height is the home star's y, while later targets use the planet's y.
        transform.position = new Vector3(x,
            Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[home_star_id].transform.position.y, 
            z);

        this.NewLightChangeCountdown();

        this.SetNewRandomDestination();
    }
}
