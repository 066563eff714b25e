/*
 * Drives the main game's RtsCamera across galaxy map, star system and planet views, plus a
 * ship-following mode, all keyed by the two view flags on Simulation_Master: both false is the
 * galaxy, system-only is a system, planet-only is a planet, and both true is ship following.
 * StartTransitionOfCamera saves the pose being left in Camera_Positions_Script, sets the flags,
 * then calls ChangeCameraSettingsForCurrentView to apply that view's bounds, distance limits and
 * base speeds. Each Update pins the look-at to a followed planet or ship, steps back one level on
 * right-click or full zoom-out, and every 25 frames attaches to a nearby planetoid, whose movement
 * LateUpdate adds to the look-at. The value -5 means none for every object index held here.
 */
using UnityEngine;
using DG.Tweening;

public class Main_Game_Camera_Script : MonoBehaviour {
	
	public Camera_Positions_Script camera_positions_script_link;

	public float transitionDuration = 2.0f;
	public Vector3 target_location;
	public Vector3 target_rotation;
	
	public Simulation_Master simulation_master_link;

	/// <summary>
	/// Raw axis magnitude that, while the right button is held, turns the press into a drag instead
	/// of a click.
	/// </summary>
	private float right_mouse_movement = 2.0f;
	/// <summary>
	/// Set once the held right button moves past the threshold, and cleared on the first frame the
	/// button is no longer held.
	/// </summary>
	private bool right_mouse_moved;
	
	public GameObject planetoid_ui_panel_gameobject;

	public float CameraMoveSpeed;
	public float CameraPanSpeed;
	public float CameraZoomSpeed;

	/// <summary>
	/// Per-view base speeds set by ChangeCameraSettingsForCurrentView; Update scales them by camera
	/// distance and the user speed ratios every frame.
	/// </summary>
	public float MoveSpeed;
	public float ZoomSpeed;

	/// <summary>
	/// Reference value for CameraMoveSpeed and CameraZoomSpeed: when either one equals it, its
	/// factor in Update's speed formulas is 1.
	/// </summary>
	public float CameraSpeed = 10f;

	/// <summary>
	/// Index into celestial_objects of the planetoid whose motion the look-at tracks, or -5 for
	/// none. CheckIfCameraIsCloseToPlanets sets it, and both the detach check and every
	/// StartTransitionOfCamera call clear it.
	/// </summary>
	public int camera_attached_to_which_celestial_object = -5;
	/// <summary>
	/// True when current_planetoid_to_follow indexes starships rather than celestial_objects.
	/// </summary>
	private bool follow_id_is_ship;
	
	/// <summary>
	/// Counts Update calls so the proximity and detach checks run only on every 25th frame.
	/// </summary>
	private int check_close_to_planet_counter;
	
	/// <summary>
	/// Planet position from the previous Update and from this one; LateUpdate adds their difference
	/// to the look-at.
	/// </summary>
	private float old_followed_planet_location_x;
	private float old_followed_planet_location_y;
	private float old_followed_planet_location_z;
	
	private float new_followed_planet_location_x;
	private float new_followed_planet_location_y;
	private float new_followed_planet_location_z;
	
	
	private Vector3 current_followed_planet_location;
	private Vector3 old_followed_planet_location;
	private Vector3 new_followed_planet_location;

	public bool show_camera_focused_location;
	public GameObject camera_focused_location_reticle;

	void Awake() {
		
	}
	
	/// <summary>
	/// Applies the limits for whatever view flags Simulation_Master holds at startup.
	/// </summary>
	void Start () {
		// Start camera initially out at an appropriate position
		ChangeCameraSettingsForCurrentView();
		
		gameObject.GetComponent<RtsCameraMouse>().AllowScreenEdgeMove = true;
	}
	
	// Update is called once per frame
	void LateUpdate() {
		
		// LateUpdate runs after every Update, so the planet positions sampled in Update this frame
		// are in place before the look-at is shifted.
		if (camera_attached_to_which_celestial_object != -5) {
			CameraFollowAttachedPlanet();
		}
		
	}
	
	void Update () {
		
		// The reticle marks the RtsCamera look-at point and shows only in system view; SetActive
		// is called only when the state actually changes.
		if (show_camera_focused_location && simulation_master_link.is_system_view_active) {
			if (!camera_focused_location_reticle.activeSelf) {
				camera_focused_location_reticle.SetActive(true);
			}
			camera_focused_location_reticle.transform.position = gameObject.GetComponent<RtsCamera>().LookAt;
		} else {
			if (camera_focused_location_reticle.activeSelf) {
				camera_focused_location_reticle.SetActive(false);
			}
		}
		
		// Shifts the sample window so last frame's position becomes old and the planet's current
		// position becomes new. On the frame of attachment this block is skipped, and
		// CheckIfCameraIsCloseToPlanets seeds both with the same position, so the first shift is
		// zero.
		if (camera_attached_to_which_celestial_object != -5) {
			old_followed_planet_location_x = new_followed_planet_location_x;
			old_followed_planet_location_y = new_followed_planet_location_y;
			old_followed_planet_location_z = new_followed_planet_location_z;
			new_followed_planet_location_x = simulation_master_link.celestial_object_link.celestial_objects[camera_attached_to_which_celestial_object].transform.position.x;
			new_followed_planet_location_y = simulation_master_link.celestial_object_link.celestial_objects[camera_attached_to_which_celestial_object].transform.position.y;
			new_followed_planet_location_z = simulation_master_link.celestial_object_link.celestial_objects[camera_attached_to_which_celestial_object].transform.position.z;
			// In game mode 3, smoothing is off while attached and is turned back on in system view
			// once the camera is detached.
			if (simulation_master_link.game_mode == 3) {
				gameObject.GetComponent<RtsCamera>().Smoothing = false;
			}
		} else {
			if (simulation_master_link.is_system_view_active && simulation_master_link.game_mode == 3) {
				gameObject.GetComponent<RtsCamera>().Smoothing = true; // Smooth out pans
			}
		}

		// On every 25th frame, look for a planetoid to attach to, then test for detachment. The
		// detach distance is never smaller than the attach distance, so a camera attached in this
		// same tick is not dropped at once.
		check_close_to_planet_counter ++;
		if (check_close_to_planet_counter == 25){
			CheckIfCameraIsCloseToPlanets();
			check_close_to_planet_counter = 0;
			
			if (camera_attached_to_which_celestial_object != -5) {
				CheckIfCameraHasMovedFarEnoughFromPlanetToDetatch();
			}
		}

		
		// While a planet or ship is followed, the look-at is moved onto it every frame and the
		// bounds are re-centred on it, ±50 horizontally and ±30 vertically.
		if (camera_positions_script_link.current_planetoid_to_follow != -5) { // Set lookat before transition
			if (!follow_id_is_ship) {
				camera_positions_script_link.current_lookat = simulation_master_link.celestial_object_link.celestial_objects[
					camera_positions_script_link.current_planetoid_to_follow].transform.position;
				
				gameObject.GetComponent<RtsCamera>().LookAt = camera_positions_script_link.current_lookat;
				
				gameObject.GetComponent<RtsCamera>().LookAtHeightOffset = camera_positions_script_link.current_lookat.y; 
				
				gameObject.GetComponent<RtsCamera>().MinBounds = new Vector3(
					camera_positions_script_link.current_lookat.x - 50.0f, 
					camera_positions_script_link.current_lookat.y - 30.0f, 
					camera_positions_script_link.current_lookat.z - 50.0f);
				gameObject.GetComponent<RtsCamera>().MaxBounds = new Vector3(
					camera_positions_script_link.current_lookat.x + 50.0f, 
					camera_positions_script_link.current_lookat.y + 30.0f, 
					camera_positions_script_link.current_lookat.z + 50.0f);
			} else { 
				// Tracking ship
				camera_positions_script_link.current_lookat = simulation_master_link.starship_manager_link.starships[
					camera_positions_script_link.current_planetoid_to_follow].starship_render_object.transform.position;
				
				gameObject.GetComponent<RtsCamera>().LookAt = camera_positions_script_link.current_lookat;
				
				gameObject.GetComponent<RtsCamera>().LookAtHeightOffset = camera_positions_script_link.current_lookat.y; 
				
				gameObject.GetComponent<RtsCamera>().MinBounds = new Vector3(
					camera_positions_script_link.current_lookat.x - 50.0f, 
					camera_positions_script_link.current_lookat.y - 30.0f, 
					camera_positions_script_link.current_lookat.z - 50.0f);
				gameObject.GetComponent<RtsCamera>().MaxBounds = new Vector3(
					camera_positions_script_link.current_lookat.x + 50.0f, 
					camera_positions_script_link.current_lookat.y + 30.0f, 
					camera_positions_script_link.current_lookat.z + 50.0f);
			}
			
		}
		
		// Releasing the right button without a drag steps back one level. Planet view returns to
		// system view using the saved focused_star_system pose, and system view returns to the
		// galaxy using the saved original_galaxy pose. Ship following sets both flags, so it takes
		// the planet branch.
		if (Input.GetKeyUp(KeyCode.Mouse1)) {
			if (!right_mouse_moved) {
			
				Globals.simulation_master.GetComponent<Simulation_Master>().star_hover_details_link.gameObject.SetActive(false);	

				if (simulation_master_link.is_planet_view_active) {
					
					StartTransitionOfCamera(camera_positions_script_link.focused_star_system_lookat,
										camera_positions_script_link.focused_star_system_distance,
										camera_positions_script_link.focused_star_system_rotation,
										camera_positions_script_link.focused_star_system_tilt,
										true, false, false, true, -5);
				
					// Restores the focused star's system view once the camera pose has been
					// changed.
					simulation_master_link.celestial_object_link.celestial_objects[
						simulation_master_link.currently_focused_system_star_celestial_object_id].GetComponent<Star>().ReturnToSystemViewFromPlanetView();
				
					simulation_master_link.flight_manager_link.update_flight_paths = true;
				
					Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerUIDeclineSound(transform.position);
					
				} else if (simulation_master_link.is_system_view_active) {
					
					StartTransitionOfCamera(camera_positions_script_link.original_galaxy_lookat,
										camera_positions_script_link.original_galaxy_distance,
										camera_positions_script_link.original_galaxy_rotation,
										camera_positions_script_link.original_galaxy_tilt,
										false, false, true, false, -5);

					// The star that was focused is deactivated when the camera leaves its system.
					simulation_master_link.celestial_object_link.celestial_objects[
						simulation_master_link.currently_focused_system_star_celestial_object_id].GetComponent<Star>().DeactivateSystem(true);
					
					simulation_master_link.flight_manager_link.update_flight_paths = true;
					
					Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerUIDeclineSound(transform.position);
				}
			}
		}
		
		// Runs after the release test above: on the release frame GetKey is false, so the drag
		// flag from the hold is read before it is cleared here.
		if (Input.GetKey(KeyCode.Mouse1)) {
			if ((Input.GetAxisRaw("Horizontal") > right_mouse_movement) ||  (Input.GetAxisRaw("Horizontal") < -right_mouse_movement)  || (Input.GetAxisRaw("Vertical") > right_mouse_movement) ||  (Input.GetAxisRaw("Vertical") < -right_mouse_movement)) {
				right_mouse_moved = true;
			}
		} else {
			right_mouse_moved = false;
		}
		
		// Zooming out to MaxDistance in planet view returns to system view and keeps the current
		// pose rather than the saved one. In planet view MaxDistance is the entry distance plus 3;
		// in ship following, where this flag is also true, it is 50.
		if (gameObject.GetComponent<RtsCamera>().Distance == gameObject.GetComponent<RtsCamera>().MaxDistance) {
			if (simulation_master_link.is_planet_view_active) {
					StartTransitionOfCamera(gameObject.GetComponent<RtsCamera>().LookAt,
										gameObject.GetComponent<RtsCamera>().Distance,
										gameObject.GetComponent<RtsCamera>().Rotation,
										gameObject.GetComponent<RtsCamera>().Tilt,
										true, false, false, true, -5);
				
					simulation_master_link.celestial_object_link.celestial_objects[
						simulation_master_link.currently_focused_system_star_celestial_object_id].GetComponent<Star>().ReturnToSystemViewFromPlanetView();
				
					simulation_master_link.flight_manager_link.update_flight_paths = true;
				
					Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerUIDeclineSound(transform.position);
					
			}
		}
			
		// Move speed influenced by distance 
		float current_pre_distance =  gameObject.GetComponent<RtsCamera>().Distance;
		// Move, pan and zoom speeds grow linearly with distance, and the +6 keeps the factor at 6
		// even at distance 0. Example: system view MoveSpeed 0.3, distance 94 and CameraMoveSpeed
		// equal to CameraSpeed give 0.3 × 100 × 1 = 30. In planet and ship views MoveSpeed is 0,
		// so moving and panning come out as 0.
		float new_distance_addition = 6f;
		
		gameObject.GetComponent<RtsCameraMouse>().MoveSpeed = MoveSpeed * (current_pre_distance + new_distance_addition) * (CameraMoveSpeed / CameraSpeed);
		gameObject.GetComponent<RtsCameraMouse>().PanSpeed = MoveSpeed * (current_pre_distance + new_distance_addition) * (CameraMoveSpeed / CameraSpeed);
		
		// Rotate and tilt ignore distance and scale only with CameraPanSpeed / 10. At 10 the mouse
		// gets 100 and 55 and the keys below get 200 and 90.
		gameObject.GetComponent<RtsCameraMouse>().RotateSpeed = 100.0f * (CameraPanSpeed / 10.0f);;
		gameObject.GetComponent<RtsCameraMouse>().TiltSpeed = 55.0f * (CameraPanSpeed / 10.0f);;
		
		gameObject.GetComponent<RtsCameraMouse>().ZoomSpeed = ZoomSpeed * (current_pre_distance + new_distance_addition) * (CameraZoomSpeed / CameraSpeed);

		gameObject.GetComponent<RtsCameraKeys>().MoveSpeed = MoveSpeed * (current_pre_distance + new_distance_addition) * (CameraMoveSpeed / CameraSpeed);
		// Fast key movement is eight times the normal key move speed.
		gameObject.GetComponent<RtsCameraKeys>().FastMoveSpeed = 8.0f * MoveSpeed * (current_pre_distance + new_distance_addition) * (CameraMoveSpeed / CameraSpeed);
		
		// Key zoom uses the same distance scaling divided by 70. With galaxy ZoomSpeed 50,
		// distance 134 and equal speed ratios, this gives 50 × 140 / 70 = 100.
		gameObject.GetComponent<RtsCameraKeys>().ZoomSpeed = ZoomSpeed * (current_pre_distance + new_distance_addition) / 70.0f * (CameraZoomSpeed / CameraSpeed);

		gameObject.GetComponent<RtsCameraKeys>().RotateSpeed = 200.0f * (CameraPanSpeed / 10.0f);
		gameObject.GetComponent<RtsCameraKeys>().TiltSpeed = 90.0f * (CameraPanSpeed / 10.0f);
		
	}
	
	/// <summary>
	/// Sets the new look-at, distance, rotation and tilt on RtsCamera at once and records which
	/// view is now active. The four flags pick the case: (true,false,false,false) galaxy to system,
	/// (false,true,false,true) system to planet, (true,false,true,false) planet to system, and
	/// (false,false,false,true) system to galaxy. Any other combination follows the starship at
	/// which_planetoid_id_to_follow. The pose being left is saved in Camera_Positions_Script so the
	/// right-click and back-button paths can return to it.
	/// </summary>
	public void StartTransitionOfCamera(Vector3 new_camera_lookat,
										float new_camera_distance,
										float new_camera_rotation,
										float new_camera_tilt,
										bool entering_system_view,
										bool entering_planet_view,
										bool leaving_system_view,
										bool leaving_planet_view,
										int which_planetoid_id_to_follow) {
		
		camera_positions_script_link.current_lookat = new_camera_lookat;
		camera_positions_script_link.current_distance = new_camera_distance;
		camera_positions_script_link.current_rotation = new_camera_rotation;
		camera_positions_script_link.current_tilt = new_camera_tilt;
		camera_positions_script_link.current_planetoid_to_follow = which_planetoid_id_to_follow;
		// Every transition ends ship following and detaches from any planetoid; the ship branch
		// below turns following back on.
		follow_id_is_ship = false;
		camera_attached_to_which_celestial_object = -5;
		
		// Hide gate details
		Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.gameObject.SetActive(false);
		Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.transform.parent = null;

		// With neither leaving flag set, as when entering from the galaxy map, the galaxy pose is
		// saved for the later return before it is overwritten, and the new look-at becomes the
		// focused system's centre.
		if (!leaving_planet_view && !leaving_system_view) {
			camera_positions_script_link.original_galaxy_lookat = gameObject.GetComponent<RtsCamera>().LookAt;
			camera_positions_script_link.original_galaxy_distance = gameObject.GetComponent<RtsCamera>().Distance;
			camera_positions_script_link.original_galaxy_rotation = gameObject.GetComponent<RtsCamera>().Rotation;
			camera_positions_script_link.original_galaxy_tilt = gameObject.GetComponent<RtsCamera>().Tilt;
			camera_positions_script_link.focused_star_system_lookat = new_camera_lookat;
			camera_positions_script_link.current_planetoid_to_follow = -5;
		}
		
		// Going from system to planet view saves the system pose that the right-click and the back
		// button return to.
		if (leaving_system_view && entering_planet_view) {
			camera_positions_script_link.focused_star_system_lookat = gameObject.GetComponent<RtsCamera>().LookAt;
			camera_positions_script_link.focused_star_system_distance = gameObject.GetComponent<RtsCamera>().Distance;
			camera_positions_script_link.focused_star_system_rotation = gameObject.GetComponent<RtsCamera>().Rotation;
			camera_positions_script_link.focused_star_system_tilt = gameObject.GetComponent<RtsCamera>().Tilt;
		}
		
		// This must come after the saves above, because they read the old pose from RtsCamera.
		gameObject.GetComponent<RtsCamera>().LookAt = new_camera_lookat;
		gameObject.GetComponent<RtsCamera>().LookAtHeightOffset = new_camera_lookat.y; 
		gameObject.GetComponent<RtsCamera>().Distance = new_camera_distance;
		gameObject.GetComponent<RtsCamera>().Rotation = new_camera_rotation;
		gameObject.GetComponent<RtsCamera>().Tilt = new_camera_tilt;
		
		if (entering_system_view && !entering_planet_view && !leaving_planet_view && !leaving_system_view) {
			simulation_master_link.is_system_view_active = true;
			simulation_master_link.is_planet_view_active = false;
			camera_positions_script_link.current_planetoid_to_follow = -5;
		
		} else if (!entering_system_view && entering_planet_view && !leaving_planet_view && leaving_system_view) {
			simulation_master_link.is_system_view_active = false;
			simulation_master_link.is_planet_view_active = true;
			
			// Planet view limits zoom to a narrow band around the entry distance; a distance of 5
			// gives 4.35 to 8. ChangeCameraSettingsForCurrentView does not change these two values
			// for planet view.
			gameObject.GetComponent<RtsCamera>().MinDistance = camera_positions_script_link.current_distance - 0.65f;
			gameObject.GetComponent<RtsCamera>().MaxDistance = camera_positions_script_link.current_distance + 3.0f;
			camera_positions_script_link.current_planetoid_to_follow = which_planetoid_id_to_follow;
		
		} else if (entering_system_view && !entering_planet_view && leaving_planet_view && !leaving_system_view) {
			simulation_master_link.is_system_view_active = true;
			simulation_master_link.is_planet_view_active = false;
			camera_positions_script_link.current_planetoid_to_follow = -5;
		
		} else if (!entering_system_view && !entering_planet_view && !leaving_planet_view && leaving_system_view) {
			simulation_master_link.is_system_view_active = false;
			simulation_master_link.is_planet_view_active = false;
			camera_positions_script_link.current_planetoid_to_follow = -5;
			
		} else { // Tracking ships
			// Centring on a ship arrives here with both leaving flags true. From a system or
			// planet view the pose is saved into the focused_star_system slots, and from the
			// galaxy map into the original_galaxy slots. Both view flags then become true, which
			// marks ship following.
			follow_id_is_ship = true;
			camera_positions_script_link.current_planetoid_to_follow = which_planetoid_id_to_follow;
			
			if (simulation_master_link.is_system_view_active || simulation_master_link.is_planet_view_active) {
				camera_positions_script_link.focused_star_system_lookat = gameObject.GetComponent<RtsCamera>().LookAt;
				camera_positions_script_link.focused_star_system_distance = gameObject.GetComponent<RtsCamera>().Distance;
				camera_positions_script_link.focused_star_system_rotation = gameObject.GetComponent<RtsCamera>().Rotation;
				camera_positions_script_link.focused_star_system_tilt = gameObject.GetComponent<RtsCamera>().Tilt;
				
			} else { // In galaxy map
				camera_positions_script_link.original_galaxy_lookat = gameObject.GetComponent<RtsCamera>().LookAt;
				camera_positions_script_link.original_galaxy_distance = gameObject.GetComponent<RtsCamera>().Distance;
				camera_positions_script_link.original_galaxy_rotation = gameObject.GetComponent<RtsCamera>().Rotation;
				camera_positions_script_link.original_galaxy_tilt = gameObject.GetComponent<RtsCamera>().Tilt;
				camera_positions_script_link.focused_star_system_lookat = new_camera_lookat;
			}
			
			simulation_master_link.is_system_view_active = true;
			simulation_master_link.is_planet_view_active = true;
		}
		
		// Runs last because it reads the view flags and current_lookat set above.
		ChangeCameraSettingsForCurrentView();
		simulation_master_link.flight_manager_link.update_flight_paths = true;
	}

	
	/// <summary>
	/// Applies per-view base speeds, bounds, distance limits and dampening, chosen by the two view
	/// flags, and shows the planetoid UI panel only in planet view. Galaxy bounds are fixed. System
	/// bounds are a ±25000/±5000 box around current_lookat, and planet and ship bounds are ±50/±30.
	/// Starship hidden states are re-evaluated at the end for the new view.
	/// </summary>
	public void ChangeCameraSettingsForCurrentView() {
		
		if (!simulation_master_link.is_system_view_active && !simulation_master_link.is_planet_view_active) { // In galaxy map
			
			MoveSpeed = 1.0f;
			ZoomSpeed = 50.0f;

			if (simulation_master_link.game_mode == 3) {
				gameObject.GetComponent<RtsCamera>().Smoothing = true; // Smooth out pans
			}
			gameObject.GetComponent<RtsCamera>().MinBounds = new Vector3(-70000.0f, -15000.0f, -70000.0f);
			gameObject.GetComponent<RtsCamera>().MaxBounds = new Vector3(70000.0f, 15000.0f, 70000.0f);
			gameObject.GetComponent<RtsCamera>().MinDistance = 5.0f;
			gameObject.GetComponent<RtsCamera>().MaxDistance = 15000.0f; 
			gameObject.GetComponent<RtsCamera>().MoveDampening = 8.0f; 
			
			planetoid_ui_panel_gameobject.SetActive(false);
			
		} else if (simulation_master_link.is_system_view_active && !simulation_master_link.is_planet_view_active) { // In system map
			
			MoveSpeed = 0.3f;
			ZoomSpeed = 38.0f;
			
			if (simulation_master_link.game_mode == 3) {
				gameObject.GetComponent<RtsCamera>().Smoothing = true; // Smooth out pans
			}
			gameObject.GetComponent<RtsCamera>().MinBounds = new Vector3(
				camera_positions_script_link.current_lookat.x - 25000.0f, 
				camera_positions_script_link.current_lookat.y - 5000.0f, 
				camera_positions_script_link.current_lookat.z - 25000.0f);
			gameObject.GetComponent<RtsCamera>().MaxBounds = new Vector3(
				camera_positions_script_link.current_lookat.x + 25000.0f, 
				camera_positions_script_link.current_lookat.y + 5000.0f, 
				camera_positions_script_link.current_lookat.z + 25000.0f);
			gameObject.GetComponent<RtsCamera>().MinDistance = 1.0f;
			gameObject.GetComponent<RtsCamera>().MaxDistance = 10000.0f; 
			gameObject.GetComponent<RtsCamera>().MoveDampening = 8.0f; 
			
			planetoid_ui_panel_gameobject.SetActive(false);
			
		} else if (!simulation_master_link.is_system_view_active && simulation_master_link.is_planet_view_active) { // In planet map
			
			// Planet view sets no distance limits here; it keeps the ones StartTransitionOfCamera
			// derived from the entry distance.
			MoveSpeed = 0.0f;
			ZoomSpeed = 8.0f;

			if (simulation_master_link.game_mode == 3) {
				gameObject.GetComponent<RtsCamera>().Smoothing = false;
			}
			gameObject.GetComponent<RtsCamera>().MinBounds = new Vector3(
				camera_positions_script_link.current_lookat.x - 50.0f, 
				camera_positions_script_link.current_lookat.y - 30.0f, 
				camera_positions_script_link.current_lookat.z - 50.0f);
			gameObject.GetComponent<RtsCamera>().MaxBounds = new Vector3(
				camera_positions_script_link.current_lookat.x + 50.0f, 
				camera_positions_script_link.current_lookat.y + 30.0f, 
				camera_positions_script_link.current_lookat.z + 50.0f);		
			gameObject.GetComponent<RtsCamera>().MoveDampening = 20.0f;	
			
			planetoid_ui_panel_gameobject.SetActive(true);
			
		} else { // Following ships
			
			MoveSpeed = 0.0f;
			ZoomSpeed = 8.0f;

			if (simulation_master_link.game_mode == 3) {
				gameObject.GetComponent<RtsCamera>().Smoothing = false;
			}
			gameObject.GetComponent<RtsCamera>().MinBounds = new Vector3(
				camera_positions_script_link.current_lookat.x - 50.0f, 
				camera_positions_script_link.current_lookat.y - 30.0f, 
				camera_positions_script_link.current_lookat.z - 50.0f);
			gameObject.GetComponent<RtsCamera>().MaxBounds = new Vector3(
				camera_positions_script_link.current_lookat.x + 50.0f, 
				camera_positions_script_link.current_lookat.y + 30.0f, 
				camera_positions_script_link.current_lookat.z + 50.0f);	
			gameObject.GetComponent<RtsCamera>().MinDistance = 1.5f;	
			gameObject.GetComponent<RtsCamera>().MaxDistance = 50.0f; 
		}
		
		// Runs after every branch so ship visibility matches the view just applied.
		simulation_master_link.starship_manager_link.EvaluateAllStarshipHiddenStatuses(); 

	}
	
	/// <summary>
	/// The same return to system view as a right-click in planet view, but without the decline
	/// sound and without hiding the star hover details.
	/// </summary>
	public void PlanetUIBackButton(){
		StartTransitionOfCamera(camera_positions_script_link.focused_star_system_lookat,
					camera_positions_script_link.focused_star_system_distance,
					camera_positions_script_link.focused_star_system_rotation,
					camera_positions_script_link.focused_star_system_tilt,
					true, false, false, true, -5);				
				
		simulation_master_link.celestial_object_link.celestial_objects[
			simulation_master_link.currently_focused_system_star_celestial_object_id].GetComponent<Star>().ReturnToSystemViewFromPlanetView();				
				
		simulation_master_link.flight_manager_link.update_flight_paths = true;
	}
	
	/// <summary>
	/// Only in system view and while unattached, scans each non-hidden planetoid whose parent is a
	/// star. It attaches when the camera is within 16 × spawned_radius, clamped to 45–525; radius 2
	/// gives 45 and radius 10 gives 160. The loop does not stop at a match, so when several qualify
	/// the last one in list order is kept.
	/// </summary>
	private void CheckIfCameraIsCloseToPlanets() {
		if (camera_attached_to_which_celestial_object == -5 && 
			!simulation_master_link.is_planet_view_active && 
			simulation_master_link.is_system_view_active) {
			for (int loop = 0; loop < simulation_master_link.celestial_object_link.celestial_objects.Count; loop++) {
				if (simulation_master_link.celestial_object_link.celestial_objects[loop].celestial_object_type == Constants.Celestial_Object_Type.planetoid && 
					simulation_master_link.celestial_object_link.celestial_objects[simulation_master_link.celestial_object_link.celestial_objects[loop].GetComponent<Planetoid>().parent_celestial_id].celestial_object_type == Constants.Celestial_Object_Type.star &&
					!simulation_master_link.celestial_object_link.celestial_objects[loop].GetComponent<Planetoid>().hidden) {
					if (Vector3.Distance(transform.position, simulation_master_link.celestial_object_link.celestial_objects[loop].transform.position) < Mathf.Clamp(16.0f * simulation_master_link.celestial_object_link.celestial_objects[loop].GetComponent<Planetoid>().spawned_radius, 45.0f, 525.0f)) {
						// Old and new are seeded with the same position so the first LateUpdate
						// shift is zero.
						old_followed_planet_location_x = simulation_master_link.celestial_object_link.celestial_objects[loop].transform.position.x;
						old_followed_planet_location_y = simulation_master_link.celestial_object_link.celestial_objects[loop].transform.position.y;
						old_followed_planet_location_z = simulation_master_link.celestial_object_link.celestial_objects[loop].transform.position.z;
						new_followed_planet_location_x = simulation_master_link.celestial_object_link.celestial_objects[loop].transform.position.x;
						new_followed_planet_location_y = simulation_master_link.celestial_object_link.celestial_objects[loop].transform.position.y;
						new_followed_planet_location_z = simulation_master_link.celestial_object_link.celestial_objects[loop].transform.position.z;
						AttachCameraToPlanetoid(loop);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Detaches once the camera is farther than 16 × spawned_radius + 2, clamped to 50–525. Radius
	/// 10 gives 162 against an attach distance of 160.
	/// </summary>
	private void CheckIfCameraHasMovedFarEnoughFromPlanetToDetatch() {
		if (camera_attached_to_which_celestial_object != -5) {
			if (Vector3.Distance(transform.position, simulation_master_link.celestial_object_link.celestial_objects[camera_attached_to_which_celestial_object].transform.position) > Mathf.Clamp(16.0f * simulation_master_link.celestial_object_link.celestial_objects[camera_attached_to_which_celestial_object].GetComponent<Planetoid>().spawned_radius + 2.0f, 50.0f, 525.0f)) {
				camera_attached_to_which_celestial_object = -5;
			}
		}
	}
	
	private void AttachCameraToPlanetoid(int which_planetoid_to_attach_to) {
		camera_attached_to_which_celestial_object = which_planetoid_to_attach_to;
	}
	
	/// <summary>
	/// Moves the look-at by the planet's movement since the previous Update, so the offset the user
	/// has panned to is kept while the planet moves.
	/// </summary>
	private void CameraFollowAttachedPlanet() {
		gameObject.GetComponent<RtsCamera>().LookAt = new Vector3(
			gameObject.GetComponent<RtsCamera>().LookAt.x + (new_followed_planet_location_x - old_followed_planet_location_x), 
			gameObject.GetComponent<RtsCamera>().LookAt.y + (new_followed_planet_location_y - old_followed_planet_location_y), 
			gameObject.GetComponent<RtsCamera>().LookAt.z + (new_followed_planet_location_z - old_followed_planet_location_z));
	}
}
