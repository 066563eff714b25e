/*
 * Runs a step-by-step tutorial on top of the live simulation. Each frame, Update checks whether
 * every objective flag for the current step is set and advances if so. It then polls the step's
 * own completion condition and moves a crosshair over the world object or UI element the step
 * points at. Steps are pure data: three integer references pick cases in the setup, input-checking
 * and targeting switches, and each step also holds a window position, text and sprite.
 * CurrentStepSetup must run whenever the step changes, because it sizes the flag list that the
 * input checks index into.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Tutorial_Manager : MonoBehaviour {
	public GUI_Script_Main_Game gui_script_link;
	public Simulation_Master simulation_master_link;
	public Image tutorial_crosshairs;

	/// <summary>
	/// Index into tutorial_definitions, read from game settings on Start and OnEnable; the value -5
	/// makes Update and the post-load setup do nothing.
	/// </summary>
	public int current_tutorial_being_used;
	/// <summary>
	/// Index into the current tutorial's tutorial_steps; within this class only
	/// AdvanceTutorialSteps changes it, always by exactly one.
	/// </summary>
	public int current_tutorial_step;
	public GameObject targeted_element;

	public GameObject tutorial_direction_window;
	public TextMeshProUGUI long_tutorial_text;
	public TextMeshProUGUI short_instruction_text;
	public Image tutorial_image;

	public GameObject order_ship_panel;
	public GameObject routes_panel;

	/// <summary>
	/// One entry per tutorial, selected by current_tutorial_being_used; each entry's step list is
	/// walked in order.
	/// </summary>
	public List<class_tutorial_definitions> tutorial_definitions = new List<class_tutorial_definitions>();
	/// <summary>
	/// One flag per objective of the current step, sized by ClearAndSizeCurrentStepObjectives; the
	/// step advances once every flag is true.
	/// </summary>
	public List<bool> current_step_objectives_completed = new List<bool>();

	/// <summary>
	/// Camera rig position captured when a mouse drag starts in waiting cases 2 and 5, and reset to
	/// zero if the button is released before the drag counts.
	/// </summary>
	public Vector3 uservalue_vector3_1 = new Vector3(0,0,0);
	/// <summary>
	/// Set by ProceedButtonClicked, read by waiting case 49, and cleared again each time a step is
	/// set up.
	/// </summary>
	public bool proceed_clicked = false;
	public GameObject proceed_button_gameobject;
	public Vector3 uservalue_vector3_2 = new Vector3(0,0,0);

	void Start () {
		current_tutorial_being_used = simulation_master_link.game_settings_script_link.tutorial_to_load;
		SetupPostLoadingGameVariablesForTutorial ();

	}
	/// <summary>
	/// On first activation Unity runs OnEnable before Start, so the setup runs twice; it only
	/// writes fixed values, so the second run gives the same result.
	/// </summary>
	private void OnEnable()
	{
		current_tutorial_being_used = simulation_master_link.game_settings_script_link.tutorial_to_load;
		SetupPostLoadingGameVariablesForTutorial ();
	}
	
	void Update () {
		// Input is checked before targeting, so if a step advances this frame, the crosshair is
		// placed for the new step in the same frame.
		if (current_tutorial_being_used != -5) {
			CheckForInputFromPlayerForTutorial ();
			TargetElementForThisStep ();
		}
	}
	public void SetupPostLoadingGameVariablesForTutorial() {
		if (current_tutorial_being_used != -5) {
			// The camera's focus reticle is hidden for every tutorial index other than -5.
			simulation_master_link.monitor_camera_rig.GetComponent<Main_Game_Camera_Script> ().camera_focused_location_reticle.SetActive(false);
			int i;
			switch (current_tutorial_being_used) {
			case 0:

				break;
			case 1:
				// Tutorial 1 sets every ship type's build time to 1 and moves day_to_begin_sales
				// to 5000 for all types except indexes 0 and 12, which keeps those two purchasable
				// from the start.
				for (i = 0; i < simulation_master_link.starship_manager_link.starship_types.Count; i++) {
					simulation_master_link.starship_manager_link.starship_types [i].build_time = 1;
					if (i != 12
					    && i != 0) {
						simulation_master_link.starship_manager_link.starship_types [i].day_to_begin_sales = 5000;
					}
				}
				// Type 0 gets a fixed price after the loop, so the loop never overwrites it.
				simulation_master_link.starship_manager_link.starship_types [0].price_of_ship = 160000.00f;
				break;
			case 2:
				break;
			}
		}
	}

	public void RepositionTutorialWindowForStep() {
		// Moves this panel to the position stored for the current step, in anchored UI
		// coordinates.
		this.gameObject.GetComponent<RectTransform> ().anchoredPosition = tutorial_definitions [current_tutorial_being_used].tutorial_steps [current_tutorial_step].tutorial_window_location_for_this_step;
	}
	public void CurrentStepSetup() {
		//all steps have basic setup done on them, this runs once when the step is loaded, is used to clear out the values, or handle sizing the #objectives
		//All waiting for input functions must have their setups defined here, if you'd like to target an element for a step you must allot size for an objective
		current_step_objectives_completed.Clear ();
		proceed_clicked = false;
		proceed_button_gameobject.SetActive (false);
		// A setup reference of -5 starts loading the main menu; the switch below has no -5 case,
		// so no objectives are sized for that step.
		if (tutorial_definitions [current_tutorial_being_used].tutorial_steps [current_tutorial_step].current_step_setup_function_reference == -5) {
			EndTutorialAndReturnToMainMenu ();
		}
		// Each case sizes the flag list to the number of separate conditions its matching
		// waiting-for-input case sets; for example, reference 1 gets four flags, one per camera
		// key checked in waiting case 1.
		switch (tutorial_definitions [current_tutorial_being_used].tutorial_steps [current_tutorial_step].current_step_setup_function_reference) {
		case 1:
			ClearAndSizeCurrentStepObjectives (4);
			break;
		case 2:
			ClearAndSizeCurrentStepObjectives (2);
			break;
		case 3:
			ClearAndSizeCurrentStepObjectives (1);
			break;
		case 4:
			ClearAndSizeCurrentStepObjectives (2);
			break;
		case 5:
			ClearAndSizeCurrentStepObjectives (2);
			break;
		case 6:
			ClearAndSizeCurrentStepObjectives (4);
			break;
		case 7:
			ClearAndSizeCurrentStepObjectives (1);
			break;
		case 8:
			ClearAndSizeCurrentStepObjectives (1);
			break;
		case 9:
			ClearAndSizeCurrentStepObjectives (1);
			break;
		case 10:
			ClearAndSizeCurrentStepObjectives (1);
			break;
		case 11:
			ClearAndSizeCurrentStepObjectives (1);
			break;
		case 12:
			ClearAndSizeCurrentStepObjectives (2);
			break;
		case 13:
			ClearAndSizeCurrentStepObjectives (1);
			break;
		// References 14 to 48 share one flag each, since their waiting cases each test a single
		// condition.
		case 14:
		case 15:
		case 16:
		case 17:
		case 18:
		case 19:
		case 20:
		case 21:
		case 22:
		case 23:
		case 24:
		case 25:
		case 26:
		case 27:
		case 28:
		case 29:
		case 30:
		case 31:
		case 32:
		case 33:
		case 34:
		case 35:
		case 36:
		case 37:
		case 38:
		case 39:
		case 40:
		case 41:
		case 42:
		case 43:
		case 44:
		case 45:
		case 46:
		case 47:
		case 48:
			ClearAndSizeCurrentStepObjectives (1);
			break;
		case 49:
			ClearAndSizeCurrentStepObjectives (1);
			// Only step reference 49 shows the proceed button; clicking it completes that step's
			// single objective through proceed_clicked.
			proceed_button_gameobject.SetActive (true);
			break;
		}
	}
	/// <summary>
	/// Replaces the flag list with the given number of false entries; for example, 2 gives [false,
	/// false], and the step then needs both set before it advances.
	/// </summary>
	public void ClearAndSizeCurrentStepObjectives(int how_many_objectives) {
		current_step_objectives_completed.Clear ();
		for (int i = 0; i < how_many_objectives; i++) {
			current_step_objectives_completed.Add (false);
		}
	}
	public void CheckForInputFromPlayerForTutorial() {
		//wait for input from player, wait for step objectives to be completed
		int completed_objectives_count = 0;
		uservalue_vector3_2 = new Vector3 (0, 0, 0);
		for (int i = 0; i < current_step_objectives_completed.Count; i++) {
			if (current_step_objectives_completed [i] == true) {
				completed_objectives_count++;
			}
		}
		// Because the test is >=, a step with zero objectives advances on its first check. After
		// advancing, the switch below reads the new step's waiting reference against the freshly
		// sized list.
		if (completed_objectives_count >= (current_step_objectives_completed.Count)) {
			AdvanceTutorialSteps ();
		}
		// Which condition to poll comes from the step data, not the step number, so different
		// steps may reuse the same check.
		switch (tutorial_definitions [current_tutorial_being_used].tutorial_steps [current_tutorial_step].waiting_for_input_function_reference) {
		case 1:
			// Each key objective is set only once: the flag guard stops the sound repeating, and
			// Globals.typing keeps key presses typed into text fields from counting.
			if (Input.GetKeyDown ((Globals.simulation_master.GetComponent<Simulation_Master> ().input_control_manager_script.CameraMoveForwardKey)) && !Globals.typing && current_step_objectives_completed [0] == false) {
				current_step_objectives_completed [0] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
			}
			if (Input.GetKeyDown ((Globals.simulation_master.GetComponent<Simulation_Master> ().input_control_manager_script.CameraMoveBackKey)) && !Globals.typing && current_step_objectives_completed [1] == false) {
				current_step_objectives_completed [1] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
			}
			if (Input.GetKeyDown ((Globals.simulation_master.GetComponent<Simulation_Master> ().input_control_manager_script.CameraMoveLeftKey)) && !Globals.typing && current_step_objectives_completed [2] == false) {
				current_step_objectives_completed [2] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
			}
			if (Input.GetKeyDown ((Globals.simulation_master.GetComponent<Simulation_Master> ().input_control_manager_script.CameraMoveLeftKey)) && !Globals.typing && current_step_objectives_completed [3] == false) {
				current_step_objectives_completed [3] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
			}
			break;
		case 2:
			// Middle mouse button: pressing it records the rig position as the drag origin and
			// sets the first flag.
			if (Input.GetMouseButtonDown (2) && current_step_objectives_completed [0] == false) {
				current_step_objectives_completed [0] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
				uservalue_vector3_1 = simulation_master_link.monitor_camera_rig.transform.position;
			}
			// Releasing the button before the second flag is set clears the first, so the drag
			// must be one continuous hold.
			if (!Input.GetMouseButton (2) && current_step_objectives_completed [0] == true && current_step_objectives_completed [1] == false) {
				current_step_objectives_completed [0] = false;
				uservalue_vector3_1 = new Vector3 (0, 0, 0);
			}
			// The distance is measured from where the drag began.
			if (Input.GetMouseButton (2) && current_step_objectives_completed [0] == true && current_step_objectives_completed [1] == false) {
				// For example, starting at (0,0,0) and dragging the rig to (80,0,70) gives a
				// distance of about 106.3, which is over 100 and completes the step.
				if (Vector3.Distance (uservalue_vector3_1, simulation_master_link.monitor_camera_rig.transform.position) > 100.00f) {
					current_step_objectives_completed [1] = true;
				}
			}
			break;
		case 3:
			// Any non-zero wheel movement counts. This check has no flag guard, so the accept
			// sound plays on every frame that has scroll input.
			if (Input.GetAxis ("Mouse ScrollWheel") != 0f) {
				current_step_objectives_completed [0] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
			}
			break;
		case 4:
			if (Input.GetKeyDown ((Globals.simulation_master.GetComponent<Simulation_Master> ().input_control_manager_script.CameraZoomInKey)) && !Globals.typing && current_step_objectives_completed [0] == false) {
				current_step_objectives_completed [0] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
			}
			if (Input.GetKeyDown ((Globals.simulation_master.GetComponent<Simulation_Master> ().input_control_manager_script.CameraZoomOutKey)) && !Globals.typing && current_step_objectives_completed [1] == false) {
				current_step_objectives_completed [1] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
			}
			break;
		case 5:
			// Same drag logic as case 2, using the right mouse button instead.
			if (Input.GetMouseButtonDown (1) && current_step_objectives_completed [0] == false) {
				current_step_objectives_completed [0] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
				uservalue_vector3_1 = simulation_master_link.monitor_camera_rig.transform.position;
			}
			if (!Input.GetMouseButton (1) && current_step_objectives_completed [0] == true && current_step_objectives_completed [1] == false) {
				current_step_objectives_completed [0] = false;
				uservalue_vector3_1 = new Vector3 (0, 0, 0);
			}
			if (Input.GetMouseButton (1) && current_step_objectives_completed [0] == true && current_step_objectives_completed [1] == false) {
				if (Vector3.Distance (uservalue_vector3_1, simulation_master_link.monitor_camera_rig.transform.position) > 100.00f) {
					current_step_objectives_completed [1] = true;
				}
			}
			break;
		case 6:
			// Four separate flags, one per pan and tilt key; each can be met in any order.
			if (Input.GetKeyDown ((Globals.simulation_master.GetComponent<Simulation_Master> ().input_control_manager_script.CameraPanLeftKey)) && !Globals.typing && current_step_objectives_completed [0] == false) {
				current_step_objectives_completed [0] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
			}
			if (Input.GetKeyDown ((Globals.simulation_master.GetComponent<Simulation_Master> ().input_control_manager_script.CameraPanRightKey)) && !Globals.typing && current_step_objectives_completed [1] == false) {
				current_step_objectives_completed [1] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
			}
			if (Input.GetKeyDown ((Globals.simulation_master.GetComponent<Simulation_Master> ().input_control_manager_script.CameraTiltDownKey)) && !Globals.typing && current_step_objectives_completed [2] == false) {
				current_step_objectives_completed [2] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
			}
			if (Input.GetKeyDown ((Globals.simulation_master.GetComponent<Simulation_Master> ().input_control_manager_script.CameraTiltUpKey)) && !Globals.typing && current_step_objectives_completed [3] == false) {
				current_step_objectives_completed [3] = true;
				simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerPlinkAcceptSound (this.transform.position);
			}
			break;
		
		case 7:
			// Needs neither system nor planet view to be active while the hovered object carries a
			// Star component.
			if (!simulation_master_link.is_system_view_active && !simulation_master_link.is_planet_view_active && simulation_master_link.star_hover_details_link.hovered_over_gameobject.GetComponent<Star> ()) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 8:
			// Met once system view is open and focused on the star with the Sol id.
			if (simulation_master_link.is_system_view_active && simulation_master_link.currently_focused_system_star_celestial_object_id == Globals.sol_celestial_object_id) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 9:
			// Same hover test as case 7, but inside system view and looking for a Planetoid
			// component.
			if (simulation_master_link.is_system_view_active && !simulation_master_link.is_planet_view_active && simulation_master_link.star_hover_details_link.hovered_over_gameobject.GetComponent<Planetoid> ()) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 10:
			if (simulation_master_link.is_planet_view_active && simulation_master_link.currently_focused_planetoid_celestial_object_id == Globals.earth_celestial_object_id) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 11:
			// Met as soon as system view is active, whichever star it shows.
			if (simulation_master_link.is_system_view_active) {
				current_step_objectives_completed [0] = true;
			}
			break;

		case 12:
			// Fires on key release, and only counts from system view or with both views off, not
			// from planet view alone.
			if (Input.GetKeyUp ((Globals.simulation_master.GetComponent<Simulation_Master> ().input_control_manager_script.ToggleGameMenuKey)) && !Globals.typing) {
				if (simulation_master_link.is_system_view_active || (!simulation_master_link.is_system_view_active && !simulation_master_link.is_planet_view_active)) {
					current_step_objectives_completed [0] = true;
				}
			} 
			// The second flag waits until, after the menu key counted, both system and planet
			// views are off.
			if (current_step_objectives_completed [0] == true && !simulation_master_link.is_system_view_active && !simulation_master_link.is_planet_view_active) {
				current_step_objectives_completed [1] = true;
			}
			break;
		case 13:
			if (simulation_master_link.starship_manager_link.starships_window_gameobject_link.activeSelf) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 14:
			if (order_ship_panel.activeSelf) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 15:
			// Ship type index 12 must be the one selected in the order panel.
			if (order_ship_panel.GetComponent<OrderShipPanelScript> ().which_ship_type_selected == 12) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 16:
			if (order_ship_panel.GetComponent<OrderShipPanelScript> ().which_ship_type_selected == 12
			    && order_ship_panel.GetComponent<OrderShipPanelScript> ().cargo_slot_counts [4] > 4) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 17:
			// Looks only at the first owned starship: type 12 completes the step, while type 0
			// shows a message telling the player to restart.
			if (simulation_master_link.starship_manager_link.starships.Count > 0) {
				if (simulation_master_link.starship_manager_link.starships [0].spaceship_type == 12) {
					current_step_objectives_completed [0] = true;
				} else if (simulation_master_link.starship_manager_link.starships [0].spaceship_type == 0) {
					simulation_master_link.gui_script_maingame_link.DisplayMessageBoxForLocalPlayer ("Ordered wrong ship, restart tutorial, go to Menu > leave");
				}
			}
			break;
		case 18:
			// Met once the order panel is closed.
			if (!order_ship_panel.activeSelf) {
				current_step_objectives_completed [0] = true;
			}
			break;

		case 19:
			if (routes_panel.activeSelf) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 20:
			// Met once at least one flight exists.
			if (simulation_master_link.flight_manager_link.flights.Count > 0) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 21:
			if (simulation_master_link.adding_route_stop_mode_active) {
				current_step_objectives_completed [0] = true;
			}
			break;
		// Waits until flight 0 has exactly one stop. If that stop is not Earth, the message is
		// shown on every frame while it stays.
		case 33:
			if (simulation_master_link.flight_manager_link.flights [0].planetoid_stops_for_this_flight.Count == 1) {
				if (simulation_master_link.flight_manager_link.flights [0].planetoid_stops_for_this_flight [0].which_planetoid_id == Globals.earth_celestial_object_id) {
					current_step_objectives_completed [0] = true;
				} else if (simulation_master_link.flight_manager_link.flights [0].planetoid_stops_for_this_flight [0].which_planetoid_id != Globals.earth_celestial_object_id) {
					simulation_master_link.gui_script_maingame_link.DisplayMessageBoxForLocalPlayer ("You needed to add Earth first to continue with this tutorial. Delete the stop or restart the tutorial by going to Menu > Leave");
				}
			}
			break;
		case 22:
			// With two stops on flight 0, the second one must be the Moon for the step to pass.
			if (simulation_master_link.flight_manager_link.flights [0].planetoid_stops_for_this_flight.Count == 2) {
				if (simulation_master_link.flight_manager_link.flights [0].planetoid_stops_for_this_flight [1].which_planetoid_id == Globals.moon_celestial_object_id) {
					current_step_objectives_completed [0] = true;
				} else if (simulation_master_link.flight_manager_link.flights [0].planetoid_stops_for_this_flight [1].which_planetoid_id != Globals.moon_celestial_object_id) {
					simulation_master_link.gui_script_maingame_link.DisplayMessageBoxForLocalPlayer ("You needed to add the Moon second to continue with this tutorial. Delete the stop or restart the tutorial by going to Menu > Leave");
				}
			}
			break;
		case 23:
			// Each of these checks compares a routes-window selection with a fixed index: stop 1,
			// cargo-rules button 1, and pickup option 3.
			if (routes_panel.GetComponent<Routes_Window_Script> ().which_stop_selected == 1) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 24:
			if (routes_panel.GetComponent<Routes_Window_Script> ().which_route_stop_cargo_rules_button_selected == 1) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 25:
			if (routes_panel.GetComponent<Routes_Window_Script> ().pickup_options_dropdown.value == 3) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 26:
			// Met once the routes panel is closed.
			if (!routes_panel.activeSelf) {
				current_step_objectives_completed [0] = true;
			}
			break;
		
		case 27:
			// Needs the ships window's selected starship id to be 0.
			if (gui_script_link.ship_manager_link.starships_window_gameobject_link.GetComponent<Ships_Window_Script> ().ships_starship_id_of_selected == 0) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 28:
			// Case 28 waits for the route dropdown to show, case 29 for its value to be 0 (the
			// first option), and case 30 for it to be hidden again.
			if (gui_script_link.ship_manager_link.starships_window_gameobject_link.GetComponent<Ships_Window_Script> ().route_dropdown.gameObject.activeSelf) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 29:
			if (gui_script_link.ship_manager_link.starships_window_gameobject_link.GetComponent<Ships_Window_Script> ().route_dropdown.value == 0) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 30:
			if (!gui_script_link.ship_manager_link.starships_window_gameobject_link.GetComponent<Ships_Window_Script> ().route_dropdown.gameObject.activeSelf) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 31:
			// Met once the first starship's status is in_transit.
			if (simulation_master_link.starship_manager_link.starships [0].ship_status == Constants.ShipStatus.in_transit) {
				current_step_objectives_completed [0] = true;
			}
			break;
		
		case 34:
			// Either the first ship being archived or its entering loading_unloading completes the
			// step.
			if (simulation_master_link.starship_manager_link.starships [0].is_archived == true 
			    || simulation_master_link.starship_manager_link.starships [0].ship_status == Constants.ShipStatus.loading_unloading) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 35:
			// Looks up Earth's spaceport through its Planetoid's spaceport_id; any gate with an
			// owning_company other than -5 completes the step.
			Spaceport_Manager spaceport_manager_reference = simulation_master_link.spaceport_manager_link;
			for (int i = 0; i < spaceport_manager_reference.spaceports [simulation_master_link.celestial_object_link.celestial_objects [Globals.earth_celestial_object_id].GetComponent<Planetoid>().spaceport_id].spaceport_gates.Count; i++) {
				if (spaceport_manager_reference.spaceports [simulation_master_link.celestial_object_link.celestial_objects [Globals.earth_celestial_object_id].GetComponent<Planetoid>().spaceport_id].spaceport_gates [i].owning_company != -5) {
					current_step_objectives_completed [0] = true;
				}
			}
			break;
		case 36:
			// Any surface building selection other than -5 completes the step.
			if (gui_script_link.planet_ui_panel_link.surface_building_selected != -5) {
				current_step_objectives_completed [0] = true;
			}
			break;
		
		case 37: 
			// Scans all of Earth's surface buildings; the step passes as soon as one of them is of
			// type taxi_services_small.
			for (int i = 0; i < simulation_master_link.celestial_object_link.celestial_objects [Globals.earth_celestial_object_id].GetComponent<Planetoid>().surface_buildings.Count; i++) {
				if (simulation_master_link.celestial_object_link.celestial_objects [Globals.earth_celestial_object_id].GetComponent<Planetoid>().surface_buildings [i].surface_building_type == Constants.surface_building_type.taxi_services_small) { //construct and if it's value is 7 it's good to go
					current_step_objectives_completed [0] = true;
				}
			}
			break;
		case 38:
			// Needs surface building index 2 to be the one selected in the planet panel.
			if (gui_script_link.planet_ui_panel_link.surface_building_selected == 2) {
				current_step_objectives_completed [0] = true;
			}
			break;
		
		case 39: 
			// Reads Earth's building at list index 2 directly, so that list must hold at least
			// three entries when this step runs.
			if (simulation_master_link.celestial_object_link.celestial_objects [Globals.earth_celestial_object_id].GetComponent<Planetoid>().surface_buildings [2].surface_building_type == Constants.surface_building_type.office_medium) { 
				current_step_objectives_completed [0] = true;
			}
			break;
		
		case 40:
			// Met once planet view is focused on the Mars id.
			if (simulation_master_link.is_planet_view_active && simulation_master_link.currently_focused_planetoid_celestial_object_id == Globals.mars_celestial_object_id) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 41:
			// Met once Mars's spaceport has a spaceport_type of 3 or higher.
			if (simulation_master_link.spaceport_manager_link.spaceports [simulation_master_link.celestial_object_link.celestial_objects [Globals.mars_celestial_object_id].GetComponent<Planetoid>().spaceport_id].spaceport_type >= 3) {
				current_step_objectives_completed [0] = true;
			}
			break;

		case 42:
			if (gui_script_link.finances_panel.activeSelf) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 43:
			// Met when the finances summary shows 90 or more days of history.
			if (gui_script_link.finances_panel.GetComponent<Finances_Screen_Script> ().financial_summary_days_of_history_to_show >= 90) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 44:
			if (gui_script_link.finances_panel.GetComponent<Finances_Screen_Script> ().loans_and_bonds_screen.activeSelf) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 45:
			// Company index 0 must hold more than one loan, so at least two.
			if (simulation_master_link.company_manager_link.companies [0].loans.Count > 1) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 46:
			if (!gui_script_link.finances_panel.activeSelf) {
				current_step_objectives_completed [0] = true;
			}
			break;

		case 47:
			// Targets the celestial object whose id is two less than Earth's, both here and in
			// case 48.
			if (simulation_master_link.is_planet_view_active && simulation_master_link.currently_focused_planetoid_celestial_object_id == (Globals.earth_celestial_object_id - 2)) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 48:
			// Met once that object has a spaceport_id other than -5.
			if (simulation_master_link.celestial_object_link.celestial_objects [Globals.earth_celestial_object_id - 2].GetComponent<Planetoid> ().spaceport_id != -5) {
				current_step_objectives_completed [0] = true;
			}
			break;
		case 49:
			if (proceed_clicked) {
				current_step_objectives_completed [0] = true;
			}
			break;
		}
	}

	public void AdvanceTutorialSteps() {
		// The setup must run right after the increment so the flag list matches the new step
		// before the next check indexes into it.
		current_tutorial_step++;
		CurrentStepSetup ();
		RepositionTutorialWindowForStep ();
		// The text and sprite are copied from the new step's data each time the step advances;
		// nothing else in this class sets them.
		long_tutorial_text.text = tutorial_definitions [current_tutorial_being_used].tutorial_steps [current_tutorial_step].long_string_to_display;
		short_instruction_text.text = tutorial_definitions [current_tutorial_being_used].tutorial_steps [current_tutorial_step].short_instructions_to_display;
		tutorial_image.sprite = tutorial_definitions [current_tutorial_being_used].tutorial_steps [current_tutorial_step].sprite_to_display;
		simulation_master_link.GetComponent<SoundManagerRelayScript> ().TriggerAwaitingResponseSound (this.transform.position);
	}
	public void TargetElementForThisStep () {
		//switch step's targeting system
		if (tutorial_definitions [current_tutorial_being_used].tutorial_steps [current_tutorial_step].targeting_element_function_reference == -5) {
			HideTutorialCrosshairs ();
		} else {
			ShowTutorialCrosshairs ();
			((RectTransform)this.tutorial_crosshairs.transform.parent.GetComponent<RectTransform> ()).SetAsLastSibling ();
			switch (tutorial_definitions [current_tutorial_being_used].tutorial_steps [current_tutorial_step].targeting_element_function_reference) {
			case 1:
				if (!simulation_master_link.is_system_view_active && !simulation_master_link.is_planet_view_active) {
					// World objects are projected through ScaledWorldToScreenPoint into
					// anchoredPosition, and only while the view that shows them is active.
					tutorial_crosshairs.gameObject.GetComponent<RectTransform> ().anchoredPosition = (Vector2)ScaledWorldToScreenPoint (simulation_master_link.monitor_camera_rig.GetComponent<Camera> (), simulation_master_link.celestial_object_link.celestial_objects [Globals.sol_celestial_object_id].transform.position);
				} else {
					HideTutorialCrosshairs ();
				}
				break;
			case 2:
				if (simulation_master_link.is_system_view_active && simulation_master_link.currently_focused_system_star_celestial_object_id == Globals.sol_celestial_object_id) {
					tutorial_crosshairs.gameObject.GetComponent<RectTransform> ().anchoredPosition = (Vector2)ScaledWorldToScreenPoint (simulation_master_link.monitor_camera_rig.GetComponent<Camera> (), simulation_master_link.celestial_object_link.celestial_objects [Globals.earth_celestial_object_id].transform.position);
				} else {
					HideTutorialCrosshairs ();
				}
				break;
			case 3:
				// UI elements are found by GameObject name, and their world position is copied
				// directly. GameObject.Find returns only active objects, so the named element must
				// be active when the step is running.
				tutorial_crosshairs.transform.position = GameObject.Find ("Ships_Button").transform.position;
				break;
			case 4:
				tutorial_crosshairs.transform.position = GameObject.Find ("purchase_new_ship_Button").transform.position;
				break;
			case 5:
				// Some targets are shifted down by a fixed amount, here 15 units, to sit over part
				// of a larger pane.
				tutorial_crosshairs.transform.position = GameObject.Find ("order_ship_type_selection_panel_12").transform.position-new Vector3(0,15,0);
				break;
			case 6:
				tutorial_crosshairs.transform.position = GameObject.Find ("cargo_type_4_up_button_x5").transform.position;
				break;
			case 7:
				tutorial_crosshairs.transform.position = GameObject.Find ("Order_Ship_Button").transform.position;
				break;
			case 8:
				tutorial_crosshairs.transform.position = GameObject.Find ("Exit_orderships_Window_Button").transform.position;
				break;
			case 9:
				tutorial_crosshairs.transform.position = GameObject.Find ("Routes_Button").transform.position;
				break;
			case 10:
				tutorial_crosshairs.transform.position = GameObject.Find ("New_Route_Button").transform.position;
				break;
			case 11:
				tutorial_crosshairs.transform.position = GameObject.Find ("Add_Stop_Button").transform.position;
				break;
			case 12:
				if (simulation_master_link.is_system_view_active && simulation_master_link.currently_focused_system_star_celestial_object_id == Globals.sol_celestial_object_id) {
					tutorial_crosshairs.gameObject.GetComponent<RectTransform> ().anchoredPosition = (Vector2)ScaledWorldToScreenPoint (simulation_master_link.monitor_camera_rig.GetComponent<Camera> (), simulation_master_link.celestial_object_link.celestial_objects [Globals.moon_celestial_object_id].transform.position);
				} else {
					HideTutorialCrosshairs ();
				}
				break;
			case 13:
				tutorial_crosshairs.transform.position = GameObject.Find ("route_stop_pane_for_stop_1").transform.position-new Vector3(0,8,0);
				break;
			case 14:
				tutorial_crosshairs.transform.position = GameObject.Find ("water_cargo_button").transform.position;
				break;
			case 15:
				tutorial_crosshairs.transform.position = GameObject.Find ("Cargo_Pickup_Options_Dropdown").transform.position;
				break;
			case 16:
				tutorial_crosshairs.transform.position = GameObject.Find ("Exit_Routes_Window_Button").transform.position;
				break;
			case 17:
				// While the ships window is open, the first owned-ship pane is targeted; otherwise
				// the Ships button that opens the window is.
				if (gui_script_link.ship_manager_link.starships_window_gameobject_link.activeSelf) {
					tutorial_crosshairs.transform.position = GameObject.Find ("owned_ship_pane_0").transform.position-new Vector3(0,15,0);
				} else {
					tutorial_crosshairs.transform.position = GameObject.Find ("Ships_Button").transform.position;
				}
				break;
			case 18:
				tutorial_crosshairs.transform.position = GameObject.Find ("Route_Edit_Button").transform.position;
				break;
			case 19:
				tutorial_crosshairs.transform.position = GameObject.Find ("Route_Dropdown").transform.position;
				break;
			case 20:
				tutorial_crosshairs.transform.position = GameObject.Find ("Change_Ship_Status_Button").transform.position;
				break;
			case 21:
				// Gate17 and the Earth surface building objects are found by name, then projected
				// the same way as celestial objects.
				tutorial_crosshairs.gameObject.GetComponent<RectTransform> ().anchoredPosition = (Vector2)ScaledWorldToScreenPoint (simulation_master_link.monitor_camera_rig.GetComponent<Camera> (), GameObject.Find("Gate17").transform.position);
				break;
			case 22:
				// Uses the position of the Surface_Building_Buildings_Script component found on
				// the named object or its children.
				tutorial_crosshairs.gameObject.GetComponent<RectTransform> ().anchoredPosition = (Vector2)ScaledWorldToScreenPoint (simulation_master_link.monitor_camera_rig.GetComponent<Camera> (), GameObject.Find("Earth_Surface_Building_5").GetComponentInChildren<Surface_Building_Buildings_Script>().transform.position);
				break;
			case 23:
				tutorial_crosshairs.transform.position = GameObject.Find ("Build_Button_2").transform.position;
				break;
			case 24:
				tutorial_crosshairs.gameObject.GetComponent<RectTransform> ().anchoredPosition = (Vector2)ScaledWorldToScreenPoint (simulation_master_link.monitor_camera_rig.GetComponent<Camera> (), GameObject.Find("Earth_Surface_Building_2").GetComponentInChildren<Surface_Building_Buildings_Script>().transform.position);
				break;
			case 25:
				tutorial_crosshairs.transform.position = GameObject.Find ("Build_Button_1").transform.position;
				break;
			case 26:
				if (simulation_master_link.is_system_view_active && simulation_master_link.currently_focused_system_star_celestial_object_id == Globals.sol_celestial_object_id) {
					tutorial_crosshairs.gameObject.GetComponent<RectTransform> ().anchoredPosition = (Vector2)ScaledWorldToScreenPoint (simulation_master_link.monitor_camera_rig.GetComponent<Camera> (), simulation_master_link.celestial_object_link.celestial_objects [Globals.mars_celestial_object_id].transform.position);
				} else {
					HideTutorialCrosshairs ();
				}
				break;
			case 27:
				tutorial_crosshairs.transform.position = GameObject.Find ("Upgrade_Spaceport").transform.position;
				break;
			case 28:
				tutorial_crosshairs.transform.position = GameObject.Find ("Finances_Button").transform.position;
				break;
			case 29:
				tutorial_crosshairs.transform.position = GameObject.Find ("90_days_button").transform.position;
				break;
			case 30:
				tutorial_crosshairs.transform.position = GameObject.Find ("Loans_Button").transform.position;
				break;
			case 31:
				tutorial_crosshairs.transform.position = GameObject.Find ("Take_Loans_button").transform.position;
				break;
			case 32:
				tutorial_crosshairs.transform.position = GameObject.Find ("Exit_Finances_Window_Button").transform.position;
				break;
			case 33:
				if (simulation_master_link.is_system_view_active && simulation_master_link.currently_focused_system_star_celestial_object_id == Globals.sol_celestial_object_id) {
					tutorial_crosshairs.gameObject.GetComponent<RectTransform> ().anchoredPosition = (Vector2)ScaledWorldToScreenPoint (simulation_master_link.monitor_camera_rig.GetComponent<Camera> (), simulation_master_link.celestial_object_link.celestial_objects [Globals.earth_celestial_object_id - 2].transform.position);
				} else {
					HideTutorialCrosshairs ();
				}
				break;
			case 34:
				tutorial_crosshairs.transform.position = GameObject.Find ("Build_Colony_Button").transform.position;
				break;
			}
		}
	}

	/// <summary>
	/// Converts a world position to a point on the GUI canvas by scaling screen pixels by the ratio
	/// of canvas size to screen size.
	/// </summary>
	public Vector3 ScaledWorldToScreenPoint(Camera which_camera, Vector3 value_to_convert) {
		Vector2 canvas_size = gui_script_link.GetComponent<RectTransform> ().sizeDelta;

		Vector3 return_vector = which_camera.WorldToScreenPoint (value_to_convert);

		// For example, with a 1920x1080 canvas on a 3840x2160 screen, the screen point (1000, 500)
		// becomes (500, 250).
		float x = return_vector.x * canvas_size.x / Screen.width;
		float y = return_vector.y * canvas_size.y / Screen.height;
		// The depth from WorldToScreenPoint is dropped, so a point behind the camera still gets an
		// x and y.
		return new Vector3 (x, y);
	}
	public void EndTutorialAndReturnToMainMenu () {
		// Loads the main menu scene through LoadingScreenProBase; CurrentStepSetup calls it when a
		// step's setup reference is -5.
		LoadingScreenProBase.LoadScene ("main_menu");
	}
	public void ShowTutorialCrosshairs () {
		tutorial_crosshairs.gameObject.SetActive (true);
	}
	public void HideTutorialCrosshairs () {
		tutorial_crosshairs.gameObject.SetActive (false);
	}
	public void ProceedButtonClicked() {
		// Only sets the flag; waiting case 49 turns it into a completed objective on the next
		// check.
		proceed_clicked = true;
	}

	/// <summary>
	/// Serializable, so the step lists can be edited in the inspector as nested data.
	/// </summary>
	[System.Serializable]
	public class class_tutorial_definitions {
		public List<class_tutorial_steps> tutorial_steps = new List<class_tutorial_steps> ();
	}

	[System.Serializable]
	public class class_tutorial_steps {
		/// <summary>
		/// Picks a case in TargetElementForThisStep; -5 means no crosshair.
		/// </summary>
		public int targeting_element_function_reference;
		/// <summary>
		/// Picks the completion check in CheckForInputFromPlayerForTutorial; its case must match
		/// the flag count sized by the setup reference.
		/// </summary>
		public int waiting_for_input_function_reference;
		/// <summary>
		/// Picks the setup case in CurrentStepSetup, which sizes the flags; -5 ends the tutorial.
		/// </summary>
		public int current_step_setup_function_reference;
		/// <summary>
		/// Anchored position applied to this panel by RepositionTutorialWindowForStep.
		/// </summary>
		public Vector2 tutorial_window_location_for_this_step;
		public string long_string_to_display;
		public string short_instructions_to_display;
		public Sprite sprite_to_display;
	}
}
