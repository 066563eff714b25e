/*
 * Reads the rebindable hotkeys each frame and turns them into game actions. The menu key steps
 * back one level of view or opens and closes the in-game menu; other keys toggle pause, orbit
 * lines and the main game UI. Bindings come from the input control manager registered on the
 * simulation master, and every key is ignored while Globals.typing is set.
 */
using UnityEngine;
using tortero;


public class KeyboardInput : MonoBehaviour {

    public Main_Game_Camera_Script main_game_camera_script_link; 	
    public Simulation_Master simulation_master_link;
    public GameObject in_game_menu;


    // Use this for initialization
    void Start () {
		
    }
	
    // Update is called once per frame
    void Update () {
	
	//steps back out of the current view or toggles the in-game menu
	if (Input.GetKeyDown(Globals.simulation_master.GetComponent<Simulation_Master>().input_control_manager_script.ToggleGameMenuKey) && !Globals.typing) {	    
	    // Only one branch runs per press, in this priority: cancel route-stop placing, leave
	    // planet view for the focused system, leave system view for the galaxy, close the menu,
	    // otherwise open it. From a planet view with the menu closed, three presses go to system
	    // view, then to the galaxy, then open the menu.
	    if(simulation_master_link.adding_route_stop_mode_active) {
		simulation_master_link.flight_manager_link.route_window_script_link.SetCursorToAddRouteStopCursor(false);
	    } else if (simulation_master_link.is_planet_view_active) {
	        main_game_camera_script_link.StartTransitionOfCamera(main_game_camera_script_link.camera_positions_script_link.focused_star_system_lookat, main_game_camera_script_link.camera_positions_script_link.focused_star_system_distance, main_game_camera_script_link.camera_positions_script_link.focused_star_system_rotation,
                                                                 main_game_camera_script_link.camera_positions_script_link.focused_star_system_tilt, true, false, false, true, -5);
	        simulation_master_link.celestial_object_link.celestial_objects[simulation_master_link.currently_focused_system_star_celestial_object_id].GetComponent<Star>().ReturnToSystemViewFromPlanetView();
	    } else if(simulation_master_link.is_system_view_active) {
		main_game_camera_script_link.StartTransitionOfCamera(main_game_camera_script_link.camera_positions_script_link.original_galaxy_lookat, main_game_camera_script_link.camera_positions_script_link.original_galaxy_distance, main_game_camera_script_link.camera_positions_script_link.original_galaxy_rotation,
                                                                 main_game_camera_script_link.camera_positions_script_link.original_galaxy_tilt, false, false, true, false, -5);
                simulation_master_link.celestial_object_link.celestial_objects[simulation_master_link.currently_focused_system_star_celestial_object_id].GetComponent<Star>().DeactivateSystem(true);
	    } else if(in_game_menu.activeSelf) {
		// Closing works like ResumeGameButtonPress: speed comes back from game_speed_setting
		// unless pause is on, in which case it stays at 0.
		if(!simulation_master_link.game_is_paused) {
		    Globals.simulation_master.GetComponent<Simulation_Master>().UpdateGameSpeed(Globals.simulation_master.GetComponent<Simulation_Master>().game_speed_setting);
		}
		in_game_menu.SetActive(false);

	    } else {
                // Opening the menu sets speed to 0 without touching game_is_paused, and closing it
                // restores game_speed_setting unless the game had been paused with the pause key.
                Globals.simulation_master.GetComponent<Simulation_Master>().UpdateGameSpeed(0);
	        in_game_menu.SetActive(true);
	    }   
	}

	//pauses and unpauses the game
    	if (Input.GetKeyDown(Globals.simulation_master.GetComponent<Simulation_Master>().input_control_manager_script.ToggleGamePausedKey) && !Globals.typing) {
	    // Pausing sets the flag and speed 0; unpausing clears the flag and restores
	    // game_speed_setting. This runs whether or not the menu is open.
	    if(simulation_master_link.game_is_paused) {
		simulation_master_link.game_is_paused = false;
		simulation_master_link.UpdateGameSpeed(simulation_master_link.game_speed_setting);
	    } else {
		simulation_master_link.game_is_paused = true;
		simulation_master_link.UpdateGameSpeed(0);
	    }
	}

	//switches orbit lines display on and off
	if (Input.GetKeyDown(Globals.simulation_master.GetComponent<Simulation_Master>().input_control_manager_script.ToggleOrbitLinesKey) && !Globals.typing) {
	    Debug.Log("orbits toggle pressed");
	    simulation_master_link.celestial_object_link.ToggleOrbitLines();
	}

	//switches UI canvases on and off
	if (Input.GetKeyDown(Globals.simulation_master.GetComponent<Simulation_Master>().input_control_manager_script.ToggleUIKey) && !Globals.typing) {
	    // Flips the active state of the main game GUI object, so a second press restores the
	    // previous visibility.
	    if (simulation_master_link.gui_script_maingame_link.gameObject.activeSelf) {
		simulation_master_link.gui_script_maingame_link.gameObject.SetActive(false);
	    } else {
		simulation_master_link.gui_script_maingame_link.gameObject.SetActive(true);
	    }
	}
    }
}
