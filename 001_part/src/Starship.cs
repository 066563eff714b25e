using UnityEngine;

public class Starship : MonoBehaviour
{
	public int spaceship_id;
	public bool is_archived;
	
	public int spaceship_type;
	public GameObject starship_render_object;
	public GameObject starship_icon_object;
	public moving_starship moving_starship_script_link;
    public string spaceship_name;
	
	public int owning_company;
	/// <summary>
	/// -5 is also the empty marker for passenger seats and for the star system the ship is inside.
	/// </summary>
	public int flight_assigned_to; // with a value of -5 it is assigned to no flight.
	public int current_stop_index_in_flight;
	public int current_origin_planetoid;
	public int current_destination_planetoid;
	public int delivered_date; // Day marker this ship was constructed.
	
	public float disrepair_percentage;
	public float deterioration_percentage;
	
	public Constants.ShipStatus ship_status;
	
	public int unavailable_planetoid_id_location;
	public int unavailable_completion_date; // Day marker when this ship is no longer unavailable via needing repairs or spaceport assembly.
	
	// 'Back_Render' behavior related variables:
	public Vector3 starship_local_scale_base; // Essentially the default starship size.
	public bool starship_scaled_up_for_interstellar_travel;
	public starship_visible_flags visibility_flag;
	
	//Ship slots information:
	public int cargo_slot_type_1_size;
	public Constants.cargo_type[] slot_type_1_containing;
	public int cargo_slot_type_2_size;
	public Constants.cargo_type[] slot_type_2_containing;
	public int cargo_slot_type_3_size;
	public Constants.cargo_type[] slot_type_3_containing;
	public int cargo_slot_type_4_size;
	public Constants.cargo_type[] slot_type_4_containing;
	public int seating_slot_type_5_size;
	public int[] slot_type_5_passengers;
	public int seating_slot_type_6_size;
	public int[] slot_type_6_passengers;
	public int seating_slot_type_7_size;
	public int[] slot_type_7_passengers;
	
	public float seating_type_5_service_cost;
	public float seating_type_6_service_cost;
	public float seating_type_7_service_cost;

	public Vector3 departing_location; // typical star system departure
	public Vector3 interstellar_departing_star_location; // For ship movement when leaving interstellar scale back to the system, and then to the star.
	public int dilithium_fuel_loaded;

	public int most_recent_departing_or_arriving_day;
	public int days_of_acceleration;
	public float fuel_used_this_trip; // Set back to zero when departing, accumulate leaving the planet's surface, and then entering and leaving the origin star.
	public float interstellar_fuel_used_this_trip; // Set back to zero when departing, accumulate leaving the origin star, travelling to it (without travelling through it), and entering the destination star.
	public bool is_orbiting;
	public int started_orbiting_date;

	// for checking planetoid star parent
	public Celestial_Object_Manager celestial_object_manager_link;

	/// <summary>
	/// -5 means the ship is inside no star system.
	/// </summary>
	public int inside_which_star_system = -5;
	public starship_interstellar_flight_progress interstellar_leg_progress;
	
	public bool ship_is_currently_guarded;
	
	// Icons representing status:
	public GameObject wrench_icon;
	public GameObject pirate_icon;
	
	// SHIP AUDIO FIELDS:
	public AudioSource ship_audio_source;
	public AudioClip launch_clip;
	public AudioClip flying_clip;
	public AudioClip landing_clip;
	
	// network new syncing stuff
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

	void Start ()
	{
		// Both status icons start hidden and are shown only by other code.
		wrench_icon.SetActive (false);
		pirate_icon.SetActive (false);
	}

	// Manages the speed changes of starships as they travel, and is evaluated daily in real-time mode.
	public void DailyStarshipSpeedChange ()
	{
		// Docked ships never accelerate, whatever their acceleration_completed value is.
		if (ship_status != Constants.ShipStatus.manufacturer_waiting_for_gate && ship_status != Constants.ShipStatus.loading_unloading && moving_starship_script_link.acceleration_completed < 3) {
			days_of_acceleration += 1;
			// Each day adds 1.25 divided by the type's time_to_reach_top_speed, and growth stops
			// once the value reaches 3. With time_to_reach_top_speed 5 that is 0.25 a day, so 12
			// days of acceleration to reach 3.
			moving_starship_script_link.acceleration_completed += 1.25f / Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].time_to_reach_top_speed;
		}
	} // END DailyStarshipSpeedChange

	// -v---- NEXT TWO FUNCTIONS ARE FOR RESPONDING TO CANCELLATION OF DEPARTURES BY THE PLAYER:
	public void CancelStarshipDepartingUnassignFromRoute (int old_origin_planetoid, int old_destination_planetoid, int old_stop_index_on_flight)
	{
		current_origin_planetoid = old_origin_planetoid;
		current_destination_planetoid = old_destination_planetoid;
		// -5 clears the flight assignment and the stop index, so the ship returns to Idle with no
		// route.
		flight_assigned_to = -5;
		current_stop_index_in_flight = -5;
		days_of_acceleration = 0;
		fuel_used_this_trip = 0.0f;
		is_orbiting = false;
		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.ChangeStarshipStatus(spaceship_id, Constants.ShipStatus.stopped);
	}
	public void CancelStarshipDepartingWaitForCargoInstead (int old_origin_planetoid, int old_destination_planetoid, int old_stop_index_on_flight)
	{
		current_origin_planetoid = old_origin_planetoid;
		current_destination_planetoid = old_destination_planetoid;
		// Unlike the unassign method, the flight assignment is kept so that the ship can retry the
		// same stop.
		current_stop_index_in_flight = old_stop_index_on_flight;
		days_of_acceleration = 0;
		fuel_used_this_trip = 0.0f;
		is_orbiting = false;
		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.ChangeStarshipStatus(spaceship_id, Constants.ShipStatus.waiting_for_full_load);
	}
	public void CancelStarshipDepartingWaitForDilithiumFuelInstead (int old_origin_planetoid, int old_destination_planetoid, int old_stop_index_on_flight)
	{
		current_origin_planetoid = old_origin_planetoid;
		current_destination_planetoid = old_destination_planetoid;
		current_stop_index_in_flight = old_stop_index_on_flight;
		days_of_acceleration = 0;
		fuel_used_this_trip = 0.0f;
		is_orbiting = false;
		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.ChangeStarshipStatus(spaceship_id, Constants.ShipStatus.waiting_for_dilithium_fuel);
	}
	// -^---- ABOVE TWO FUNCTIONS ARE FOR RESPONDING TO CANCELLATION OF DEPARTURES BY THE PLAYER;

	public bool IsCargoSlotTypeFull (int cargo_slot_type)
	{
		int cargo_loaded = 0;
		
		if (cargo_slot_type == 1)
		{
			for (int i = 0; i < slot_type_1_containing.Length; i++)
			{
				if (slot_type_1_containing[i] != Constants.cargo_type.cargo_empty) {
					cargo_loaded += 1;
				}
			}
			// A type counts as full once its filled entries reach its size. A size of 0 is always
			// full.
			if (cargo_slot_type_1_size - cargo_loaded > 0)
			{
				return false;
			} else {
				return true;
			}
		}
		else if (cargo_slot_type == 2)
		{
			for (int i = 0; i < slot_type_2_containing.Length; i++)
			{
				if (slot_type_2_containing[i] != Constants.cargo_type.cargo_empty) {
					cargo_loaded += 1;
				}
			}
			if (cargo_slot_type_2_size - cargo_loaded > 0)
			{
				return false;
			} else {
				return true;
			}
		}
		else if (cargo_slot_type == 3)
		{
			for (int i = 0; i < slot_type_3_containing.Length; i++)
			{
				if (slot_type_3_containing[i] != Constants.cargo_type.cargo_empty) {
					cargo_loaded += 1;
				}
			}
			if (cargo_slot_type_3_size - cargo_loaded > 0)
			{
				return false;
			} else {
				return true;
			}
		}
		else if (cargo_slot_type == 4)
		{
			for (int i = 0; i < slot_type_4_containing.Length; i++)
			{
				if (slot_type_4_containing[i] != Constants.cargo_type.cargo_empty) {
					cargo_loaded += 1;
				}
			}
			if (cargo_slot_type_4_size - cargo_loaded > 0)
			{
				return false;
			} else {
				return true;
			}
		}
		else {
			return true;
		}
	} // END IsCargoSlotTypeFull

	// This function allows for the prediction of distances and fuel requirements for feasible routes along the flight, thus preventing ships from embarking on routes they reasonably cannot make.
	public float GetLightyearDistanceBetweenTwoStarsGivenPlanetoids (int origination_planetoid_id, int destination_planetoid_id)
	{
		// Each planetoid's transform parent must carry a Star component, or this lookup fails.
		int origination_star_id = celestial_object_manager_link.celestial_objects[origination_planetoid_id].transform.parent.GetComponent<Star>().celestial_object_id;
		int destination_star_id = celestial_object_manager_link.celestial_objects[destination_planetoid_id].transform.parent.GetComponent<Star>().celestial_object_id;
		// Get the distance between the two stars, not planets.
		float distance_to_compare = Vector3.Distance(celestial_object_manager_link.celestial_objects[origination_star_id].transform.position, celestial_object_manager_link.celestial_objects[destination_star_id].transform.position) / 1000;
		return distance_to_compare;
	}
	
	// Interstellar flights require a planetoid equipped to hold lots of dilithium fuel. The planetoid storage of dilithium units must be at least as big as the dilithium units storage on the ship,
	// this follows from requiring a minimum of one dilithium fuel unit per g, and at least 1/10g, so the minimum value per lightyear is 10 on each ship.
	public bool EvaluateForEnoughDilithiumFuelToMakeDestination (int departing_which_planetoid, int destination_planetoid_id)
	{
		bool enough_fuel = false;
		
		Flight_Manager flight_manager_script = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link;
		
		float distance_to_compare = GetLightyearDistanceBetweenTwoStarsGivenPlanetoids(departing_which_planetoid, destination_planetoid_id);
		
		// The ship needs the whole part of distance times usage per light-year, plus one unit.
		// With 2.4 light-years at 10 per light-year that is 24 + 1 = 25 units, so 24 loaded is not
		// enough.
		if (dilithium_fuel_loaded >= (int) (distance_to_compare * Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].base_warp_fuel_usage_per_lightyear) + 1)
		{
			enough_fuel = true;
		} else {
			enough_fuel = false;
		}
		
		return enough_fuel;
	} // END EvaluateForEnoughDilithiumFuelToMakeDestination

	// Here are the required checks for certain slot types being filled on departure:
	public bool EvaluateCargoFullLoadStatusForError(int departing_which_planetoid, int which_stop_on_flight)
	{
		// A true result means at least one slot type is still not full while the stop's pickup
		// rules require it. Callers treat true as a reason to wait, not as success.
		bool all_ok= false;

		// Reference scripts:
		Flight_Manager flight_manager_script = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link;
		
		// -- If the ship has slot type 1 available:
		if (flight_manager_script.flights[flight_assigned_to].planetoid_stops_for_this_flight[which_stop_on_flight].cargo_pickup_rules[0] == 0 || flight_manager_script.flights[flight_assigned_to].planetoid_stops_for_this_flight[which_stop_on_flight].cargo_pickup_rules[4] == 0 || flight_manager_script.flights[flight_assigned_to].planetoid_stops_for_this_flight[which_stop_on_flight].cargo_pickup_rules[2] == 0)
		{
			if (!IsCargoSlotTypeFull (1)) {
				all_ok = true;
			}
		}
		// -- If the ship has slot type 2 available:
		if (flight_manager_script.flights[flight_assigned_to].planetoid_stops_for_this_flight[which_stop_on_flight].cargo_pickup_rules[5] == 0)
		{
			if (!IsCargoSlotTypeFull (2)) {
				all_ok = true;
			}
		}
		// -- If the ship has slot type 3 available:
		if (flight_manager_script.flights[flight_assigned_to].planetoid_stops_for_this_flight[which_stop_on_flight].cargo_pickup_rules[3] == 0 || flight_manager_script.flights[flight_assigned_to].planetoid_stops_for_this_flight[which_stop_on_flight].cargo_pickup_rules[10] == 0)
		{
			if (!IsCargoSlotTypeFull (3)) {
				all_ok = true;
			}
		}
		// -- If the ship has slot type 4 available:
		if (flight_manager_script.flights[flight_assigned_to].planetoid_stops_for_this_flight[which_stop_on_flight].cargo_pickup_rules[1] == 0 || flight_manager_script.flights[flight_assigned_to].planetoid_stops_for_this_flight[which_stop_on_flight].cargo_pickup_rules[11] == 0)
		{
			if (!IsCargoSlotTypeFull (4)) {
				all_ok = true;
			}
		}
		
		return all_ok;
	} // END EvaluateCargoFullLoadStatusForError

	// The function could be changed for passenger ships to be ok with a cargo wait, but an empty wait wouldn't be.
	public bool StarshipDepartStarport (int departing_which_planetoid, int headed_to_which_planetoid, int which_stop_on_flight, int old_stop_index_on_flight, bool force_launch = false)
	{
		// Seeded statistics for changing ship activity on failure:
		int old_origin_planetoid = current_origin_planetoid;
		int old_destination_planetoid = current_destination_planetoid;
		
		// Statement of departure activity status statistics:
		current_origin_planetoid = departing_which_planetoid;
		current_destination_planetoid = headed_to_which_planetoid;
		// A negative stop index leaves current_stop_index_in_flight unchanged. -5 also skips cargo
		// pickup below.
		if (which_stop_on_flight > -1) {
			current_stop_index_in_flight = which_stop_on_flight;
		}
		// Different parent transforms mean different stars. Interstellar routing and dilithium are
		// used only in that case.
		bool is_flight_interstellar = IsTravelInterstellar(departing_which_planetoid, headed_to_which_planetoid);

		days_of_acceleration = 0;
		fuel_used_this_trip = 0.0f;
		is_orbiting = false;
		
		// The ship is now experiencing gravity:
		fuel_used_this_trip += GetFuelUsedForDepartingPlanetoid(departing_which_planetoid);
		
		// IF THE DESTINATION AND THE ORIGIN ARE PART OF THE SAME STAR:
		if (!(is_flight_interstellar))
		{
			// First pickup any waiting cargo, then evaluate the fulfillment of all the outward cargo slot requirements, and start with an outward empty jump if present.
			if (which_stop_on_flight != -5)
			{
				// Cargo is picked up before the fullness check, so cargo loaded here counts toward
				// the slot requirements.
				Globals.simulation_master.GetComponent<Simulation_Master>().cargo_manager_link.StarShipDepartingSpaceportPickupCargo(spaceship_id, celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().spaceport_id);
				// force_launch lets a ship leave with slots still unfilled.
				if (EvaluateCargoFullLoadStatusForError(departing_which_planetoid, old_stop_index_on_flight) && !force_launch)
				{
					CancelStarshipDepartingWaitForCargoInstead(old_origin_planetoid, old_destination_planetoid, old_stop_index_on_flight);
					return false;
				}
			}
			
			// Not guaranteed to be on the planet's surface, but i need a neutral point near the ship to move next.
			departing_location = Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().spaceport_id].lightPillar.transform.position;
			
			// The ship is moved to the spaceport's light pillar so movement starts from a known
			// point near the port.
			transform.position = departing_location;
			starship_scaled_up_for_interstellar_travel = false;
			
			// Ensure the ship is switched off the 'Crossing_Into_Starsystem_1' state:
			interstellar_leg_progress = starship_interstellar_flight_progress.not_on_interstellar_leg;
			
			// Free this planet's starport gate and close doors:
			int gate_ship_used = Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().spaceport_id].FindGateByOccupiedShipID(spaceship_id);
			// Safety check incase a ship departs without having been ordered to stop anywhere else.
			if (gate_ship_used != -5)
			{
				Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_gates[gate_ship_used].RemoveShipFromGate();
			}
			
			visibility_flag = starship_visible_flags.in_system_view_visible;
			// The star system is the departure planetoid's parent star id. The visibility check
			// below compares against it.
			inside_which_star_system = celestial_object_manager_link.celestial_objects[departing_which_planetoid].transform.parent.GetComponent<Star>().celestial_object_id;
			// Cause ship to accelerate:
			moving_starship_script_link.ResetShipSpeedAndRate(Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].star_system_top_speed, 1.75f);
			// Divert the ship towards its destination:
			moving_starship_script_link.PointShipAtDestination(Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[headed_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].lightPillar.transform.position, true);
			
			// Displays the ship if necessary, ONLY in SYSTEM VIEW for THIS PARTICULAR CASE:
			if (Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_system_star_celestial_object_id == inside_which_star_system)
			{
				Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.ShowStarship(spaceship_id);
			}
		}

		// IF THE DESTINATION AND THE ORIGIN ARE PART OF DIFFERENT STARS:
		else {
			// The ship can make the trip.
			if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].interstellar_speed > 0 || (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].interstellar_speed == 0 && !Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.IsRouteInterstellar(flight_assigned_to)))
			{
				// First pickup any waiting cargo, then evaluate the fulfillment of all the outward cargo slot requirements, and start with an outward empty jump if present.
				if (which_stop_on_flight != -5)
				{
					Globals.simulation_master.GetComponent<Simulation_Master>().cargo_manager_link.StarShipDepartingSpaceportPickupCargo(spaceship_id, celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().spaceport_id);
					if (EvaluateCargoFullLoadStatusForError(departing_which_planetoid, old_stop_index_on_flight) && !force_launch) {
						CancelStarshipDepartingWaitForCargoInstead(old_origin_planetoid, old_destination_planetoid, old_stop_index_on_flight);
						return false;
					}
				}
				// Load the fuel to leave the planet and go to the system exit location:
				LoadDilithiumFuelToWarpDriveHold(departing_which_planetoid);
				// THEN CHANGE STATUS TO WAIT FOR FUEL FILLING IF NOT ENOUGH DILITHIUM:
				if(!(EvaluateForEnoughDilithiumFuelToMakeDestination(departing_which_planetoid, current_destination_planetoid)))
				{
					CancelStarshipDepartingWaitForDilithiumFuelInstead(old_origin_planetoid, old_destination_planetoid, old_stop_index_on_flight);
					return false;
				}
				// Not guaranteed to be on the planet's surface, but I need a neutral point near the ship to move next.
				departing_location = Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().spaceport_id].lightPillar.transform.position;
				transform.position = departing_location;
				starship_scaled_up_for_interstellar_travel = false;
				
				// Ensure ship is set to begin first interstellar leg:
				interstellar_leg_progress = starship_interstellar_flight_progress.in_origin_system;
				
				// Free the spaceport gate:
				int gate_ship_used = Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().spaceport_id].FindGateByOccupiedShipID(spaceship_id);
				if (gate_ship_used != -5)
				{
					Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_gates[gate_ship_used].RemoveShipFromGate();
				}
				
				visibility_flag = starship_visible_flags.in_system_view_visible;
				inside_which_star_system = celestial_object_manager_link.celestial_objects[departing_which_planetoid].transform.parent.GetComponent<Star>().celestial_object_id;
				// Ship speed in planetoid's star system:
				moving_starship_script_link.ResetShipSpeedAndRate(Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].star_system_top_speed, 1.75f); // Set maximum speed appropriately.
				
				// Divert the ship towards the exit point from the star system:
				Vector3 exit_star_trajectory_coordinates = celestial_object_manager_link.GetExitSystemLocationOfCurrentInterstellarLeg(inside_which_star_system, celestial_object_manager_link.celestial_objects[headed_to_which_planetoid].transform.parent.GetComponent<Star>().celestial_object_id);
				moving_starship_script_link.PointShipAtDestination(exit_star_trajectory_coordinates, false);
				
				// Displays the ship if necessary, ONLY in SYSTEM VIEW for THIS PARTICULAR CASE:
				if (Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_system_star_celestial_object_id == inside_which_star_system)
				{
					Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.ShowStarship(spaceship_id);
				}
			}
			else {
				CancelStarshipDepartingUnassignFromRoute(old_origin_planetoid, old_destination_planetoid, old_stop_index_on_flight);
				return false;
			}
		}
		// Disrepair is added only when the method runs this far. Cancelled departures return
		// earlier and add none.
		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.AddDisrepairToShip(spaceship_id, 0.015f);

		// The departure day is stamped only after a departure has gone ahead.
		most_recent_departing_or_arriving_day = Globals.simulation_master.GetComponent<Simulation_Master>().current_date;
		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.EvaluateShipHiddenStatus(spaceship_id);
		return true;
	} // END StarshipDepartStarport
	
	private bool IsTravelInterstellar (int departing_which_planetoid, int headed_to_which_planetoid)
	{
		if (celestial_object_manager_link.celestial_objects[departing_which_planetoid].gameObject.transform.parent == celestial_object_manager_link.celestial_objects[headed_to_which_planetoid].gameObject.transform.parent)
		{
			// NOT INTERSTELLAR FLIGHT:
			return false;
		} else {
			// INTERSTELLAR FLIGHT:
			return true;
		}
	} // END IsTravelInterstellar
	
	public float GetFuelUsedForDepartingPlanetoid (int which_planetoid)
	{
		float fuel_used = 0.0f;
		
		// Fuel equals (filled slots times the per-cargo rate plus the base rate) times the
		// planetoid's escape force. With 3 slots, a per-cargo rate of 2, a base rate of 10 and an
		// escape force of 1.5: (6 + 10) × 1.5 = 24.
		fuel_used += GetCargoSlotsFilled(spaceship_id) * (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].fuel_usage_escaping_gravity_per_occupied_cargo_per_earth_mass * Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.GetEscapeForceForPlanetoid(which_planetoid));
		fuel_used += (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].base_fuel_usage_escaping_gravity_per_earth_mass * Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.GetEscapeForceForPlanetoid(which_planetoid));
		
		// If the ship is not starshipping from a high-tech starport, tech levels between 1 and 3, its fuel usage doubles to escape the planet partially due to technology level:
		if(Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_type < 4){
			fuel_used *= 2.0f;
		}
		
		return fuel_used;
	} // END GetFuelUsedForDepartingPlanetoid

	/// <summary>
	/// This counts this ship's own arrays, and occupied passenger seats count as filled slots.
	/// Cargo is empty at NO_TYPE and seats are empty at -5.
	/// </summary>
	public int GetCargoSlotsFilled (int which_ship)
	{
		int cargo_counted = 0;
		for (int a = 0; a < slot_type_1_containing.Length; a++)
		{
			if (slot_type_1_containing[a] != Constants.cargo_type.cargo_empty)
			{
				cargo_counted += 1;
			}
		}
		for (int a = 0; a < slot_type_2_containing.Length; a++)
		{
			if (slot_type_2_containing[a] != Constants.cargo_type.cargo_empty)
			{
				cargo_counted += 1;
			}
		}
		for (int a = 0; a < slot_type_3_containing.Length; a++)
		{
			if (slot_type_3_containing[a] != Constants.cargo_type.cargo_empty)
			{
				cargo_counted += 1;
			}
		}
		for (int a = 0; a < slot_type_4_containing.Length; a++)
		{
			if (slot_type_4_containing[a] != Constants.cargo_type.cargo_empty)
			{
				cargo_counted += 1;
			}
		}
		for (int a = 0; a < slot_type_5_passengers.Length; a++)
		{
			if (slot_type_5_passengers[a] != -5)
			{
				cargo_counted += 1;
			}
		}
		for (int a = 0; a < slot_type_6_passengers.Length; a++)
		{
			if (slot_type_6_passengers[a] != -5)
			{
				cargo_counted += 1;
			}
		}
		for (int a = 0; a < slot_type_7_passengers.Length; a++)
		{
			if (slot_type_7_passengers[a] != -5)
			{
				cargo_counted += 1;
			}
		}
		return cargo_counted;
	} // END GetCargoSlotsFilled

	private void LoadDilithiumFuelToWarpDriveHold (int departing_which_planetoid)
	{
		int dilithium_purchased = 0;
		float money_change = 0.0f;
		
		// High-tech space stations do not need to have been planet dependent to store dilithium fuel:
			if (dilithium_fuel_loaded < Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].max_warp_fuel_hold)
			{
				// Get space to fill:
				int empty_dilithium_storage_in_fuel_load = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].max_warp_fuel_hold - dilithium_fuel_loaded;
				// Get space available:
				int spaceport_dilithium_in_orbit_available = Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[owning_company, 11];
				// If the station has extra dilithium:
				if (spaceport_dilithium_in_orbit_available > 0)
				{
					// If the ship needs more than available, then I use everything available (even if there's empty fuel leftover):
					if (empty_dilithium_storage_in_fuel_load >= spaceport_dilithium_in_orbit_available)
					{
						dilithium_purchased += spaceport_dilithium_in_orbit_available;
						// The first call with false only tests whether the company can pay. Fuel
						// and stock move only if it can, and the second call with true then spends
						// the money. If payment fails, nothing changes.
						if (Globals.simulation_master.GetComponent<Simulation_Master>().AttemptToSpendMoney(false, owning_company, dilithium_purchased * 75.0f, Constants.money_exchanged_reason.ship_fuel, false))
						{
							dilithium_fuel_loaded += spaceport_dilithium_in_orbit_available;
							Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[owning_company, 11] -= spaceport_dilithium_in_orbit_available;
							Globals.simulation_master.GetComponent<Simulation_Master>().AttemptToSpendMoney(true, owning_company, dilithium_purchased * 75.0f, Constants.money_exchanged_reason.ship_fuel, true);
							money_change += (dilithium_purchased * 75.0f);
						}
					} else {
						dilithium_purchased += empty_dilithium_storage_in_fuel_load;
						if (Globals.simulation_master.GetComponent<Simulation_Master>().AttemptToSpendMoney(false, owning_company, dilithium_purchased * 75.0f, Constants.money_exchanged_reason.ship_fuel, false))
						{
							dilithium_fuel_loaded += empty_dilithium_storage_in_fuel_load;
							Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[owning_company, 11] -= empty_dilithium_storage_in_fuel_load;
							Globals.simulation_master.GetComponent<Simulation_Master>().AttemptToSpendMoney(true, owning_company, dilithium_purchased * 75.0f, Constants.money_exchanged_reason.ship_fuel, true);
							money_change += (dilithium_purchased * 75.0f);
						}
					}
				}
			}
			
			// If the ship is at a low tech starport:
			dilithium_purchased = 0;
			if (dilithium_fuel_loaded < Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].max_warp_fuel_hold)
			{
				// Get space to fill:
				int empty_dilithium_storage_in_fuel_load = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].max_warp_fuel_hold - dilithium_fuel_loaded;
				// Get space available:
				int planetoid_dilithium_available = (int) celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().dilithium_fuel_storage;
				// If the ship needs more than available, then I use everything available (even if there's empty fuel leftover):
				if (planetoid_dilithium_available > 0)
				{
					if (empty_dilithium_storage_in_fuel_load >= planetoid_dilithium_available)
					{
						dilithium_purchased += planetoid_dilithium_available;
						if (Globals.simulation_master.GetComponent<Simulation_Master>().AttemptToSpendMoney(false, owning_company, dilithium_purchased * 75.0f, Constants.money_exchanged_reason.ship_fuel, false))
						{
							dilithium_fuel_loaded += planetoid_dilithium_available;
							celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().dilithium_fuel_storage -= planetoid_dilithium_available;
							Globals.simulation_master.GetComponent<Simulation_Master>().AttemptToSpendMoney(true, owning_company, dilithium_purchased * 75.0f, Constants.money_exchanged_reason.ship_fuel, true);
							money_change += (dilithium_purchased * 75.0f);
						}
					} else {
						dilithium_purchased += empty_dilithium_storage_in_fuel_load;
						if (Globals.simulation_master.GetComponent<Simulation_Master>().AttemptToSpendMoney(false, owning_company, dilithium_purchased * 75.0f, Constants.money_exchanged_reason.ship_fuel, false))
						{
							dilithium_fuel_loaded += empty_dilithium_storage_in_fuel_load;
							celestial_object_manager_link.celestial_objects[departing_which_planetoid].GetComponent<Planetoid>().dilithium_fuel_storage -= empty_dilithium_storage_in_fuel_load;
							Globals.simulation_master.GetComponent<Simulation_Master>().AttemptToSpendMoney(true, owning_company, dilithium_purchased * 75.0f, Constants.money_exchanged_reason.ship_fuel, true);
							money_change += (dilithium_purchased * 75.0f);
						}
					}
				}
			}
			
		// at the end of it all, if there were transactions, add them to the ledger for display and...
		if (Globals.local_computer_company_id == owning_company)
		{
			// The total is negated so that it shows as money spent. It is shown only for the
			// company at this computer, even when the total is 0.
			Globals.simulation_master.GetComponent<Simulation_Master>().PlayCashSpendOrReceiveTextAndAudio(celestial_object_manager_link.celestial_objects[departing_which_planetoid].transform, money_change * -1, true, true);
		}
		// The ledger entry is written only in game modes 1 and 2, and it is written even when
		// nothing was bought.
		if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2)
		{	Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.ship_fuel, money_change * -1, spaceship_id, -5, flight_assigned_to, Constants.cargo_type.cargo_empty, -5);}
	} // END LoadDilithiumFuelToWarpDriveHold

	// This happens as soon as the ship gets to its destination star.
	public void SpendDilithiumFuelAfterArrivingAtDestinationStar (Vector3 originating_star_location)
	{
		// Translation: calculate times by divide by 1000 for 'light-years', and round up to whole integer.
		int fuel_to_spend = 1 + (int) (Vector3.Distance(transform.position, originating_star_location) / 1000 * Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[spaceship_type].base_warp_fuel_usage_per_lightyear);
		
		dilithium_fuel_loaded -= fuel_to_spend;
	}
	
	// Conditions so far are pirate attack missions (satisfied when they are killed), unarchiving a ship, a starship unloading at a planet(s), or not being on a Starport dock.
	public void SetIsShipGuardedStat ()
	{
		bool guarded_stat = ship_is_currently_guarded;
		
		ship_is_currently_guarded = false;
		// Ships that are not in flight, archived ships and ships in interstellar space always
		// count as guarded. Buildings are checked only for the remaining case.
		if(ship_status != Constants.ShipStatus.in_transit || is_archived || interstellar_leg_progress == starship_interstellar_flight_progress.in_interstellar_space)
		{
			ship_is_currently_guarded = true;
		}
		
		if (!ship_is_currently_guarded) // CHECK BUILDINGS TO SEE IF GUARDED SHIP IS WITHIN RANGE:
		{
			for (int i = 0; i < celestial_object_manager_link.celestial_objects.Count; i++)
			{
				// Only planetoids orbiting the star the ship is inside are considered.
				if (celestial_object_manager_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid && celestial_object_manager_link.celestial_objects[i].transform.parent.GetComponent<Celestial_Object>().celestial_object_id == inside_which_star_system)
				{
					for (int j = 0; j < celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings.Count; j++)
					{
						if (celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].surface_building_type == Constants.surface_building_type.security_small)
						{
							// && binds tighter than ||. A missile battery guards its own company's
							// ships within 400 units and guards any ship within 160 units when it
							// is unowned (-5). Batteries of other companies never guard.
							if ((owning_company == celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company || celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company == -5) && (owning_company == celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company && Vector3.Distance(celestial_object_manager_link.celestial_objects[i].transform.position, transform.position) < 20.0f*20.0f || celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company == -5 && Vector3.Distance(celestial_object_manager_link.celestial_objects[i].transform.position, transform.position) < 8.0f*20.0f))
							{
								ship_is_currently_guarded = true;
							}
						}
						else if (celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].surface_building_type == Constants.surface_building_type.security_medium)
						{
							// The same rule applies to the beam cannon: 900 units for its owner's
							// ships and 360 units when unowned.
							if ((owning_company == celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company || celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company == -5) && (owning_company == celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company && Vector3.Distance(celestial_object_manager_link.celestial_objects[i].transform.position, transform.position) < 45.0f*20.0f || celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company == -5 && Vector3.Distance(celestial_object_manager_link.celestial_objects[i].transform.position, transform.position) < 18.0f*20.0f))
							{
								ship_is_currently_guarded = true;
							}
						}
						else if (celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].surface_building_type == Constants.surface_building_type.security_large)
						{
							// The same rule applies to the mass driver: 1800 units for its owner's
							// ships and 720 units when unowned.
							if ((owning_company == celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company || celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company == -5) && (owning_company == celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company && Vector3.Distance(celestial_object_manager_link.celestial_objects[i].transform.position, transform.position) < 90.0f*20.0f || celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company == -5 && Vector3.Distance(celestial_object_manager_link.celestial_objects[i].transform.position, transform.position) < 36.0f*20.0f))
							{
								ship_is_currently_guarded = true;
							}
						}
					}
				}
			}
		}

		// Pirate assaults on this ship are removed only on a change from unguarded to guarded.
		// Staying guarded removes nothing.
		if (guarded_stat != ship_is_currently_guarded) { // Something changed:
			if (guarded_stat == false && ship_is_currently_guarded == true) { // Now guarded:
				IsThereAPirateAssaultForThisShipRemoveIfSo ();
			}
		}
	} // END SetIsShipGuardedStat
	
	private void IsThereAPirateAssaultForThisShipRemoveIfSo ()
	{
		Starship_Manager starship_manager_script = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link;
		
		// Assaults are matched by target ship id, and every matching entry is passed for removal.
		for (int i = 0; i < starship_manager_script.active_pirate_assaults.Count; i++)
		{
			if (starship_manager_script.active_pirate_assaults[i].target_starship_id == spaceship_id)
			{
				starship_manager_script.RemovePirateShipAttacking (i);
			}
		}
	} // END IsThereAPirateAssaultForThisShipRemoveIfSo

	// Visibility/location flag types:
	public enum starship_visible_flags
	{
		/// <summary>
		/// Galaxy view shows every ship regardless of this flag.
		/// </summary>
		in_galaxy_view_visible, // All starships, regardless of their current state, always have this.
		in_system_view_visible, // All moving starships have this.
		on_planet, // IE Docked at a planetoid.
		unavailable // IE Some kind of repairs at a spaceport orbiting a planetoid.
	}
	
	public enum starship_interstellar_flight_progress
	{
		not_on_interstellar_leg,
		in_origin_system,
		in_interstellar_space,
		in_destination_system
	}
}
