using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Vectrosity;

/// <summary>
/// Planet, comet, asteroid or dwarf planet that holds its economy, storage and population figures,
/// its surface buildings and its escort ships. Selection, rendering and orbit-line visibility are
/// driven from here.
/// </summary>
public class Planetoid : Celestial_Object {

	public int parent_celestial_id;
	public int planetoid_type; //0 = asteroid, 1 = comet, 2 = planet, 3 = dwarf planet
	public float spawned_radius; //initial planet radius size (at random!)
	public float orbiting_distance; //distance from star it orbits in Astronomical Units (AU)
	public float orbiting_speed; //the speed the planet orbits. Realtive to distance though, so dont multiply by date increment
	public float rotation_speed; //speed of axis rotation
	public float size_multiplier; //for comets, increased speed is actually due to smaller resistance, not go faster through space?
	
	public List<int> passengers_waiting = new List<int>();

	public float habitibility;
	public float tourism_demand_base;
	
	public float raw_materials_availability; //raw means that its unprocessed
	public float rare_resources_availability;
	public float water_availability;
	public float dilithium_crystal_availability;
	
	public long population; //people in millions
	public float machinery_amount; //machinery needed for production in tonnes

	public float development; //used to balance food demand with food availability
	
	//this includes all import and export articles. The rest of the games uses the _supply or the _demand to see if there is a deficit
	public float food_demand_supply;
	public float water_demand_supply;
	public float refugee_supply; //this will just appear as a red/green bar somewhere

	public int people_who_die_every_week; //because of food/water shortages and poor development
	
	public float population_growth_through_births;
	public float goods_demand_supply;
	public float raw_materials_demand_supply;
	public float rare_resources_demand_supply;
	public float machinery_demand_supply;
	public float dilithium_crystal_demand_supply;
	public float dilithium_fuel_supply;
	
	public bool hidden = true; //will disable rendering and all surface buildings
	public Color planetoid_original_color = new Color(1f, 1f, 1f, 1f); //clicking changes the colour and does not update anywhere, so we need a backup to restore on mouse off
	
	//colonist is demand at populated world, supply at other places, business & investors need only supply as they root from bigger areas
	public float tourist_demand; //tourists dont hop celestial object ids, they are generated every turn
	public float tourist_supply; //the further from the origin star (sol) the larger the demand
	public float business_demand;
	public float business_supply; 
	public float colonist_demand;
	public float colonist_supply;
	
	public float visible_food_demand_supply;
	public float visible_water_demand_supply;
	public float visible_consumer_goods_demand_supply;
	public float visible_raw_materials_demand_supply;
	public float visible_rare_resources_demand_supply;
	public float visible_machinery_demand_supply;
	public float visible_tourist_demand;
	public float visible_tourist_supply;
	public float visible_business_demand;
	public float visible_business_supply;
	public float visible_colonist_demand;
	public float visible_colonist_supply;
	public float visible_refugee_supply;
	public float visible_dilithium_crystal_demand_supply;
	public float visible_dilithium_fuel_supply;
	//this is used for exports, if this is a supply trip then we generate some amount. As for the visible demand,we see it in the discovered article when found out

	public float water_weekly_usage;
	public float dilithium_crystal_weekly_usage;
	public float dilithium_fuel_weekly_usage;
	public float food_weekly_usage;
	public float raw_materials_weekly_usage;
	public float consumer_goods_weekly_usage;
	public float rare_resources_weekly_usage;
	
	public float water_weekly_production;
	public float dilithium_crystal_weekly_production;
	public float dilithium_fuel_weekly_production;
	public float food_weekly_production;
	public float raw_materials_weekly_production;
	public float consumer_goods_weekly_production;
	public float rare_resources_weekly_production;
	public float machinery_weekly_production;
	public float machinery_weekly_possible_production; //final number of product possible, after machinery factors in
	
	//planet reputation in percentage (100% is good, 0% is bad)
	public float[] local_company_reputation; //so can be different for each computer
	public float[] local_company_reputation_tracker; //so we can be sure its changed enough before updating UI visible
	public float[] local_company_passenger_delivery_tracker; //so that if we arrive at the same time but are first to arrive, this takes priority
	
	public int spaceport_id; //which surface building is the spaceport in this?
	
	public float local_fuel_cost; //cost at time of last arrival (to avoid stat abuse by jumping in a minute!)
	
	//storage (article amounts)
	public float food_storage;
	public float water_storage;
	public float dilithium_crystal_storage;
	public float dilithium_fuel_storage;
	public float raw_material_storage;
	public float consumer_goods_storage;
	public float rare_raw_materials_storage;
	public float refugees_storage; //these should not age or have any quality etc, just get rid of the old ones and add
	public float machinery_storage;
	
	public List<Surface_Building> surface_buildings = new List<Surface_Building>();

	public int ring_type; //0 = none, 1 = ring

	public GameObject planetoid_interaction_handle;
	
	public float food_production_curve; //between 0.5f and 2f, 2 is max, 0.5 is min;
	public float food_planetoid_size_influence; //between 0.2f and 3f; //and the size of the planetoid

    public List<GameObject> planet_security_ships = new List<GameObject>();

    public Simulation_Master simulation_master_link;

    public VectorLine orbit_line_link;

    public int non_focused_movement_turn;
    public float new_sent_position_x;
    public float new_sent_position_y;
    public float new_sent_position_z;
    public float new_sent_rotation_y;
    public float old_sent_position_x;
    public float old_sent_position_y;
    public float old_sent_position_z;
    public float old_sent_rotation_y;
    public float actual_position_x;
    public float actual_position_y;
    public float actual_position_z;
    public float actual_rotation_y;
    public int old_sent_time;
    public int new_sent_time;

	void Start () {
		simulation_master_link = Globals.simulation_master.GetComponent<Simulation_Master>();
	}
	
	public void PlanetoidSelected() {

        //remove the green rotation
        GetComponent<F3DPlanet>().RotationRate = 0;

        //set global planet view as on
        Globals.simulation_master.GetComponent<Simulation_Master>().is_planet_view_active = true;
        //so that we can remember which planetoid is being looked at (need to remember planet and surface building)
        Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_planetoid_celestial_object_id = celestial_object_id;
        //hide all other planetoid interactions
        transform.parent.GetComponent<Star>().HideAllPlanetoidInteractionHandles();

        //if it has a spaceport, we have to set it all up differently
        if (gameObject.GetComponentInChildren<Spaceport>() != null) {
            //turn on the spotlights and interaction of each surface building
            for (int i = 0; i < surface_buildings.Count; i++) {
                surface_buildings[i].spotlight.SetActive(true);
                surface_buildings[i].highlighting_arrow.SetActive(false);
                surface_buildings[i].spotlight.GetComponent<Light>().color = new Color(1, 1, 1);
                surface_buildings[i].surface_building_interaction.SetActive(true);
                surface_buildings[i].CameraFocusedOnHostPlanetoid(); //tell this building it is the one we are currently looking at
            }

            // With a spaceport the camera aims below centre, at 0.65 of the radius, and sits 1.35
            // radii away. Otherwise it aims at the centre from 4.5 radii. For a radius of 10 that
            // is a target offset of -6.5 at distance 13, versus distance 45.
            Camera.main.GetComponent<Main_Game_Camera_Script>().StartTransitionOfCamera(transform.position + new Vector3(0.0f, spawned_radius * -0.65f, 0.0f),
                spawned_radius + spawned_radius * 0.35f, -35f, 70f, false, true, true, false, celestial_object_id);
        } else {
            //default camera settings
            Camera.main.GetComponent<Main_Game_Camera_Script>().StartTransitionOfCamera(transform.position,
                spawned_radius + spawned_radius * 3.5f, -35f, 35, false, true, true, false, celestial_object_id);
        }
    }

    //hide the planet, show all the surface buildings, dim or undim their sunlight, etc...
    //as this is for transitioning, make sure this is fairly quick!
    public void TurnOffRendering() {

        // Orbit lines are switched off unconditionally, while TurnOnRendering only restores them
        // when orbit_lines_shown is set.
        TurnOffOrbitLines();

        //get all children that have mesh renderers (as they might have other scripts we dont want)
        foreach (Transform child in transform) {
            // Only direct children are scanned, and only those with a MeshRenderer are disabled.
            // Deeper descendants and the planetoid's own renderer are untouched.
            if (child.gameObject.GetComponent<MeshRenderer>()) {
                child.gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }

        for (int i = 0; i < surface_buildings.Count; i++) {
            // CameraLeftHostPlanetoid runs before the building GameObject is deactivated.
            surface_buildings[i].CameraLeftHostPlanetoid();
            surface_buildings[i].spotlight.SetActive(false);
            surface_buildings[i].highlighting_arrow.SetActive(false); //default of having it off
            surface_buildings[i].gameObject.SetActive(false);
            surface_buildings[i].surface_building_interaction.SetActive(false);
            // This mirrors ShowActiveBuilding in TurnOnRendering, so turning rendering off and on
            // restores the building state.
            surface_buildings[i].DisableAllBuildings();
        }
        hidden = true;
    }

    //Called, line for movement and sight lines
    public void TurnOffOrbitLines() {
        // Setting active to false alone does not stop the automatic 3D redraw. Both the line and
        // its GameObject's renderer are switched off so nothing is left on screen.
        orbit_line_link.active = false;
        orbit_line_link.StopDrawing3DAuto();
        orbit_line_link.rectTransform.gameObject.SetActive(false);
        orbit_line_link.rectTransform.gameObject.GetComponent<MeshRenderer>().enabled = false;
    }

    public void TurnOnOrbitLines() {
        orbit_line_link.active = true;
        // Draw3DAuto redraws the line every frame from here on. Normals and tangents are added
        // after drawing starts.
        orbit_line_link.Draw3DAuto();
        orbit_line_link.AddNormals();
        orbit_line_link.AddTangents();
        orbit_line_link.rectTransform.gameObject.SetActive(true);
        orbit_line_link.rectTransform.gameObject.GetComponent<MeshRenderer>().enabled = true;
    }


    public void TurnOnRendering() {

        //turn them back on ONLY if the setting is on
        if (Globals.simulation_master.GetComponent<Simulation_Master>().orbit_lines_shown) {
            TurnOnOrbitLines();
        }

        //get all children that have mesh renderers (as they might have other scripts we dont want)
        foreach (Transform child in transform) {
            if (child.gameObject.GetComponent<MeshRenderer>()) {
                child.gameObject.GetComponent<MeshRenderer>().enabled = true;
            }
        }

        for (int i = 0; i < surface_buildings.Count; i++) {
            surface_buildings[i].spotlight.SetActive(true);
            surface_buildings[i].highlighting_arrow.SetActive(false); //default of having it off
            surface_buildings[i].gameObject.SetActive(true);
            // False is passed here, unlike PlanetoidSelected, which calls
            // CameraFocusedOnHostPlanetoid on each building.
            surface_buildings[i].ShowActiveBuilding(false);
        }
        hidden = false;
    }

    public void ReorderPassengersWaitingList(int which_planetoid_looking_at) {
    }

    //if someone clicks on a surface building, name it here!
    public void ClearSelectedSurfaceBuildings() {
        //highlight which surface building is selected
        for (int i = 0; i < surface_buildings.Count; i++) {
            surface_buildings[i].spotlight.GetComponent<Light>().color = new Color(1, 1, 1);
            surface_buildings[i].highlighting_arrow.SetActive(false);
            // Clearing the panel selection sits inside the loop, so it runs once per building and
            // never when the list is empty.
            Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.planet_ui_panel_link.ClearSelectedSurfaceBuilding();
        }
    }

    //fills the Planet UI Panel UI elements with the right information from whichever surface building was clicked
    public void SelectSurfaceBulding(int which_surface_building) {
        // Every building is reset first so that only one selection highlight remains.
        ClearSelectedSurfaceBuildings();
        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.planet_ui_panel_link.surface_building_selected = which_surface_building;
        // The focused planetoid id comes from the simulation master, not this object's
        // celestial_object_id.
        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.planet_ui_panel_link.PopulateSelectedSurfaceBuilding(simulation_master_link.currently_focused_planetoid_celestial_object_id, which_surface_building);
    }

    //check the host spaceport, and see if we need to spawn additional security ships or if the security has decreased
    public void ReviewNumberOfSecurityShips() {
        //number of planetary defences
        int number_of_ships_needed = 0;
        //how big they need to be
        float largest_ship_needed = 0;

        //work out how many we need
        for (int i = 0; i < surface_buildings.Count; i++) {
            // Every needed ship spawned in one call shares the same largest_ship_needed. Ships
            // already spawned are not resized when a bigger building is added later.
            if (surface_buildings[i].surface_building_type == Constants.surface_building_type.security_small) {
                number_of_ships_needed += 1;
                // A defence field raises the size to 400 only when nothing larger is needed yet,
                // so the result does not depend on building order.
                if (largest_ship_needed < 400) {
                    largest_ship_needed = 400;
                }
            } else if (surface_buildings[i].surface_building_type == Constants.surface_building_type.security_medium) {
                // Two ships per satellite rather than one. With two fields and one satellite the
                // total is 1 + 1 + 2 = 4.
                number_of_ships_needed += 2; //1 for being logical, then +1 for 2/3/4 as theyre not evenly spaced 3 of 1,2,1,2,3,3,2,3,1 etc wouldnt work
                if (largest_ship_needed < 900) {
                    largest_ship_needed = 900;
                }
            } else if (surface_buildings[i].surface_building_type == Constants.surface_building_type.security_large) {
                number_of_ships_needed += 3;
                if (largest_ship_needed < 1800) {
                    largest_ship_needed = 1800;
                }   
            }
        }

        //work out if the number has increased or decreased
        if (number_of_ships_needed > planet_security_ships.Count) {

            // The count is captured before the loop because Add grows the list. Using
            // planet_security_ships.Count in the loop condition would shrink the number spawned
            // with each pass.
            int old_counter_value = planet_security_ships.Count;

            //spawn the difference
            for (int i = 0; i < number_of_ships_needed - old_counter_value; i++) {
                //make clone
                GameObject clone = (GameObject)Instantiate(simulation_master_link.celestial_object_link.security_ship_prefab);
                clone.transform.SetParent(transform.parent);
                // The ship is parented to the star, not this planetoid, so hiding this planetoid's
                // child renderers leaves escort ships visible.
                clone.GetComponent<security_ship_script>().PlaceShipInRandomSpotAndSetupInitialValues(celestial_object_id, transform.parent.GetComponent<Star>().celestial_object_id, largest_ship_needed);

                //add clone ship to ship array
                planet_security_ships.Add(clone);
            }
        } else if (number_of_ships_needed < planet_security_ships.Count) {
            int old_counter_value = planet_security_ships.Count;
                   
            // Counts down the surplus and always takes the last ship in the list, so the ships
            // spawned first are the ones kept. Destroy and RemoveAt run together so the list never
            // holds a destroyed object.
            for (int i = old_counter_value - number_of_ships_needed; i > 0; i--) {
                Destroy(planet_security_ships[planet_security_ships.Count - 1]);
                planet_security_ships.RemoveAt(planet_security_ships.Count - 1);
            }
        }
    }
}
