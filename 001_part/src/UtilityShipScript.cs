/*
 * Moves a utility ship toward current_destination_position every frame and steps it through three
 * flight stages: origin system, interstellar space, destination system. Every fifth frame it
 * checks whether the ship has arrived. On arrival it either jumps the ship to the next stage's
 * start point with a new destination, or stops it by zeroing its speeds. Position, destination,
 * stage and speeds are copied back into the shared active_utility_ship_link record whenever they
 * change. A starship target reached in game mode 1 or 2 is also put into repair for six days.
 */
using UnityEngine;

public class UtilityShipScript : MonoBehaviour {
	
	/// <summary>
	/// Frames left until the next arrival check; Update resets it to 5 after each check, so with 5
	/// the check runs on frames 5, 10, 15 and so on.
	/// </summary>
	public int check_distance_counter = 5;
	/// <summary>
	/// Current flight stage; it picks the speed used in Update, the visibility rule and which
	/// arrival branch CheckShipHasArrivedAtCurrentDestination runs.
	/// </summary>
	public Starship.starship_interstellar_flight_progress interstellar_flight_progress;
	public Vector3 current_destination_position;
	/// <summary>
	/// Shared record for this ship; this script writes its position every frame and its
	/// destination, stage and speeds whenever they change.
	/// </summary>
	public Starship_Manager.class_active_utility_ships active_utility_ship_link;

	/// <summary>
	/// Both speeds are set to 0 on arrival; Update keeps moving the ship by speed times deltaTime,
	/// so a zero speed holds it in place.
	/// </summary>
	public float base_move_rate_intrasystem;
	public float base_move_rate_interstellar;

	//	SHIP MOVEMENT SERIALIZATION
	public float new_sent_position_x;
	public float new_sent_position_y;
	public float new_sent_position_z;
	
	public float new_sent_rotation_x;
	public float new_sent_rotation_y;
	public float new_sent_rotation_z;

	public float old_sent_position_x;
	public float old_sent_position_y;
	public float old_sent_position_z;
	
	public float old_sent_rotation_x;
	public float old_sent_rotation_y;
	public float old_sent_rotation_z;


	public float actual_position_x;
	public float actual_position_y;
	public float actual_position_z;
	
	public float actual_rotation_x;
	public float actual_rotation_y;
	public float actual_rotation_z;



	public int old_sent_time;
	public int new_sent_time;

	// Use this for initialization
	void Start() {
		
	}
	
	// Update is called once per frame
	void Update() {

		// Turning toward the destination first makes transform.forward point at it, so the move
		// below closes the distance directly.
		transform.LookAt( current_destination_position );

		if (interstellar_flight_progress == Starship.starship_interstellar_flight_progress.in_interstellar_space) {
			// Example: a rate of 10 and a deltaTime of 0.02 moves the ship 0.2 units this frame.
			transform.position += transform.forward * Time.deltaTime * base_move_rate_interstellar;
		} else {
			transform.position += transform.forward * Time.deltaTime * base_move_rate_intrasystem;
		}

		check_distance_counter--;
		if (check_distance_counter <= 0) {
			CheckShipHasArrivedAtCurrentDestination();
			check_distance_counter = 5;
		}

		// Written every frame, so the shared record follows the ship even when no stage change
		// happens.
		active_utility_ship_link.utility_ship_location = transform.position;


		// The ship shows in interstellar space only when neither the planet view nor the system
		// view is active. Inside a system it shows only when one of those views is active, and it
		// is hidden in every other case.
		if( interstellar_flight_progress == Starship.starship_interstellar_flight_progress.in_interstellar_space && !Globals.simulation_master.GetComponent<Simulation_Master>().is_planet_view_active && !Globals.simulation_master.GetComponent<Simulation_Master>().is_system_view_active ) {
			gameObject.GetComponent<MeshRenderer>().enabled = true;
		} else if( !(interstellar_flight_progress == Starship.starship_interstellar_flight_progress.in_interstellar_space) && (Globals.simulation_master.GetComponent<Simulation_Master>().is_planet_view_active || Globals.simulation_master.GetComponent<Simulation_Master>().is_system_view_active) ) {
			gameObject.GetComponent<MeshRenderer>().enabled = true;
		} else {
			gameObject.GetComponent<MeshRenderer>().enabled = false;
		}
	}

	/// <summary>
	/// Arrival radius depends on the stage: 7.5 in the origin system, 30 in interstellar space, and
	/// 4.5 in any other stage. A target id above -5 counts as set, and the planetoid target is
	/// tested before the starship target. If neither is set, nothing moves on, but the record is
	/// still synced.
	/// </summary>
	public void CheckShipHasArrivedAtCurrentDestination() {

		if( interstellar_flight_progress == Starship.starship_interstellar_flight_progress.in_origin_system ) {
			if( Vector3.Distance( transform.position, current_destination_position ) < 7.5f ) {
				if(active_utility_ship_link.utility_ship_planetoid_target > -5) {
					// The parent of a celestial object is its star, so the interstellar leg runs
					// from the origin planetoid's star to the target planetoid's star, and the
					// ship is teleported to the origin star.
					current_destination_position = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ active_utility_ship_link.utility_ship_planetoid_target ].transform.parent.transform.position;
					transform.position =  Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ active_utility_ship_link.origin_planetoid_id ].transform.parent.transform.position;
					interstellar_flight_progress = Starship.starship_interstellar_flight_progress.in_interstellar_space;
				} else if( active_utility_ship_link.utility_ship_starship_target > -5 ) {
					// A target starship that is itself between stars is chased to where it is now;
					// its position is copied once here, not tracked afterwards.
					if( Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ active_utility_ship_link.utility_ship_starship_target ].interstellar_leg_progress == Starship.starship_interstellar_flight_progress.in_interstellar_space ) {
						current_destination_position = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ active_utility_ship_link.utility_ship_starship_target ].transform.position;
						transform.position =  Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ active_utility_ship_link.origin_planetoid_id ].transform.parent.transform.position;
						interstellar_flight_progress = Starship.starship_interstellar_flight_progress.in_interstellar_space;
					} else {
						// Otherwise the ship heads for the star system the target starship is
						// inside, using that ship's inside_which_star_system as an index into
						// celestial_objects.
						current_destination_position = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ active_utility_ship_link.utility_ship_starship_target ].inside_which_star_system ].transform.position;
						transform.position =  Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ active_utility_ship_link.origin_planetoid_id ].transform.parent.transform.position;
						interstellar_flight_progress = Starship.starship_interstellar_flight_progress.in_interstellar_space;
					}
				}
				active_utility_ship_link.current_target_destination_location = current_destination_position;
				active_utility_ship_link.interstellar_flight_process = interstellar_flight_progress;
			}
		} else if( interstellar_flight_progress == Starship.starship_interstellar_flight_progress.in_interstellar_space ) {
			// The 30-unit radius marks the end of the interstellar leg. The ship is then placed at
			// the entry point that GetEntrySystemLocationOfCurrentInterstellarLeg gives for the
			// entering and leaving systems.
			if( Vector3.Distance( transform.position, current_destination_position ) < 30f ) {
				if(active_utility_ship_link.utility_ship_planetoid_target > -5) {
					current_destination_position = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ active_utility_ship_link.utility_ship_planetoid_target ].transform.position;
					int entering_system_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ active_utility_ship_link.utility_ship_planetoid_target ].transform.parent.GetComponent<Star>().celestial_object_id;
					int leaving_system_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ active_utility_ship_link.origin_planetoid_id ].transform.parent.GetComponent<Star>().celestial_object_id;

					transform.position = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.GetEntrySystemLocationOfCurrentInterstellarLeg( entering_system_id, leaving_system_id );


					interstellar_flight_progress = Starship.starship_interstellar_flight_progress.in_destination_system;
				} else if( active_utility_ship_link.utility_ship_starship_target > -5 ) {
					// When the target starship is still between stars, the utility ship meets it
					// there and stops. It does not enter a system.
					if( Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ active_utility_ship_link.utility_ship_starship_target ].interstellar_leg_progress == Starship.starship_interstellar_flight_progress.in_interstellar_space ) {
						if( Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2 ) {
							// After the speeds are zeroed, the ship stays inside the radius, and
							// this check repeats every fifth frame. This guard stops the repair
							// from being restarted and its end date pushed back. Example:
							// current_date 100 sets a completion date of 106 once.
							if( Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ active_utility_ship_link.utility_ship_starship_target ].ship_status != Constants.ShipStatus.repairing_in_space ) {
								Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.ChangeStarshipStatus( active_utility_ship_link.utility_ship_starship_target, Constants.ShipStatus.repairing_in_space );
								Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ active_utility_ship_link.utility_ship_starship_target ].unavailable_completion_date = Globals.simulation_master.GetComponent<Simulation_Master>().current_date + 6;
							}
						}
						base_move_rate_interstellar = 0;
						base_move_rate_intrasystem = 0;
						active_utility_ship_link.base_move_rate_interstellar = 0;
						active_utility_ship_link.base_move_rate_intrasystem = 0;
					} else {
						current_destination_position = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ active_utility_ship_link.utility_ship_starship_target ].transform.position;
						// The entering system id is the target ship's inside_which_star_system,
						// while the leaving id comes from the origin planetoid's Star component.
						int entering_system_id = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ active_utility_ship_link.utility_ship_starship_target ].inside_which_star_system;
						int leaving_system_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ active_utility_ship_link.origin_planetoid_id ].transform.parent.GetComponent<Star>().celestial_object_id;
						transform.position = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.GetEntrySystemLocationOfCurrentInterstellarLeg( entering_system_id, leaving_system_id );
						
						
						interstellar_flight_progress = Starship.starship_interstellar_flight_progress.in_destination_system;
					}
				}
				active_utility_ship_link.current_target_destination_location = current_destination_position;
				active_utility_ship_link.interstellar_flight_process = interstellar_flight_progress;
			}
		} else if( Vector3.Distance( transform.position, current_destination_position ) < 4.5f ) {
			// A planetoid target ends the trip by stopping the ship, with no further effect.
			if(active_utility_ship_link.utility_ship_planetoid_target > -5) {
				base_move_rate_interstellar = 0;
				base_move_rate_intrasystem = 0;
				active_utility_ship_link.base_move_rate_interstellar = 0;
				active_utility_ship_link.base_move_rate_intrasystem = 0;
			} else if( active_utility_ship_link.utility_ship_starship_target > -5 ) {
				if( Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2 ) {
					if( Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ active_utility_ship_link.utility_ship_starship_target ].ship_status != Constants.ShipStatus.repairing_in_space ) {
						Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.ChangeStarshipStatus( active_utility_ship_link.utility_ship_starship_target, Constants.ShipStatus.repairing_in_space );
						Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ active_utility_ship_link.utility_ship_starship_target ].unavailable_completion_date = Globals.simulation_master.GetComponent<Simulation_Master>().current_date + 6;
					}
				}
				base_move_rate_interstellar = 0;
				base_move_rate_intrasystem = 0;
				active_utility_ship_link.base_move_rate_interstellar = 0;
				active_utility_ship_link.base_move_rate_intrasystem = 0;
			}
			active_utility_ship_link.current_target_destination_location = current_destination_position;
			active_utility_ship_link.interstellar_flight_process = interstellar_flight_progress;
		}
	}

	/// <summary>
	/// Retargets the ship and turns it at once; the flight stage is left unchanged, so the next
	/// arrival check uses the current stage's radius.
	/// </summary>
	public void PointShipAtDestination( Vector3 new_destination_location ) {
		active_utility_ship_link.current_target_destination_location = new_destination_location;
		current_destination_position = new_destination_location;
		transform.LookAt( new_destination_location );
	}
}
