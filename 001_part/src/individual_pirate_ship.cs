using UnityEngine;

/// <summary>
/// A pirate ship that circles its orbit point at a fixed radius and fires a laser at it at random
/// intervals.
/// </summary>
public class individual_pirate_ship : MonoBehaviour {

	public float OrbitRate;
	public Transform OrbitPoint;
	int countdown_to_change = 50;
	int old_countdown_to_change = 50;

	public LineRenderer line_renderer;

	public AudioSource laser_audio_source;

	private float distToOrbitPoint;
	private Vector3 orbitAxis;
	private Vector3 
	pointToPlanetDir;
	
	void Start () {
		if (OrbitPoint) {
			//Get the distance from the orbitPoint
			distToOrbitPoint = Vector3.Distance (transform.localPosition, OrbitPoint.localPosition);
			orbitAxis = transform.up;
			// Radius and direction are taken once at start; orbiting rotates the direction around
			// the ship's starting up axis.
			pointToPlanetDir = Vector3.Normalize (transform.localPosition - OrbitPoint.localPosition);
		}
	}
	
	void Update () {
		if (OrbitPoint && Globals.simulation_master.GetComponent<Simulation_Master>().game_is_paused == false) {
			//First look at the point
			transform.LookAt (OrbitPoint.position);
			
			//The time between calling the method is dependent on the observer's frame rate: an unacceptable inaccuracy. So we rotate the pointToPlanetDir based on the angle: which is OrbitRate * [Time between call of this method in seconds]
			pointToPlanetDir = Quaternion.AngleAxis (OrbitRate * Time.unscaledDeltaTime, orbitAxis) * pointToPlanetDir;
			
			transform.localPosition = OrbitPoint.localPosition + pointToPlanetDir * distToOrbitPoint;
		}
		// Fixed every frame so the parent's camera-relative scaling always uses 0.2.
		transform.parent.gameObject.GetComponent<ScaleRelativeToCamera>().initialScale = new Vector3( 0.2f, 0.2f, 0.2f );

		countdown_to_change--;
		if( countdown_to_change == 0 ) {
			line_renderer.enabled = true;
			laser_audio_source.Play();
			// After each shot the next comes 2 to 74 frames later, and the orbit speed is picked
			// again between 30 and 70 degrees a second.
			countdown_to_change = Random.Range(2,75);
			old_countdown_to_change = countdown_to_change;
			OrbitRate = Random.Range(30f,70f);
		}
		
		// The beam stays visible for the first 3 frames of each countdown; for example from 40 it
		// shows at 40, 39 and 38.
		if( countdown_to_change < old_countdown_to_change - 2 ) {
			line_renderer.enabled = false;
		} else {

			// Beam width follows the parent's scale so it looks the same at any zoom.
			line_renderer.widthMultiplier = 0.02f * transform.parent.localScale.x;

			line_renderer.SetPosition( 0, transform.position );
			line_renderer.SetPosition( 1, OrbitPoint.position );
		}
	}
}
