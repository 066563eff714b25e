/*
 * Button handlers for a panel about one starship, selected by starship_index, which must hold a
 * valid starships index before any button is used. Each handler passes the ship to another system:
 * the ships window, the routes panel, Simulation_Master for buying a clone, the main camera for
 * centring, or Starship_Manager for the status toggle.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Manage_Ship_Panel_Script : MonoBehaviour {

	public Simulation_Master simulation_master_link;
	public Starship_Manager starship_manager_link;
	
	public TextMeshProUGUI ship_name_title_text;
	public TextMeshProUGUI route_name_text;
	public TextMeshProUGUI ship_type_name_text;
	public TextMeshProUGUI company_name_text;
	public TextMeshProUGUI ship_age_text;
	public TextMeshProUGUI ship_cargo_text;
	public TextMeshProUGUI ship_profit_text;
		
	public TextMeshProUGUI ships_status_button_text;

	/// <summary>
	/// Stays -5 until a ship is selected; the handlers index starships with it directly.
	/// </summary>
	public int starship_index = -5;
	
	public RawImage ship_render_image;
	
	public Material ship_render_materal;
	
	public GameObject ship_camera;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void EditShipButtonClicked() {
		starship_manager_link.starships_window_gameobject_link.SetActive(true);
		starship_manager_link.starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateOwnedShipsList(starship_index, false, false, false);
	}

	public void ManagerRouteButtonClicked() {
		simulation_master_link.gui_script_maingame_link.routes_panel.SetActive(true);
		simulation_master_link.gui_script_maingame_link.routes_panel.GetComponent<Routes_Window_Script>().PopulateRouteStopsScrollList(starship_manager_link.starships[starship_index].flight_assigned_to, true);
	}
	
	public void CloneShipButtonClicked() {
		// Only the local player's own ships can be cloned. The price of the ship's type is spent
		// first, and only if that succeeds is a ship bought with the same type, cargo and seating
		// slot sizes and flight assignment. It is due at the current date plus the type's build
		// time, at Globals.earth_celestial_object_id.
		if (starship_manager_link.starships[starship_index].owning_company == Globals.local_computer_company_id) {
			if (simulation_master_link.AttemptToSpendMoney(false, Globals.local_computer_company_id, starship_manager_link.starship_types[starship_manager_link.starships[starship_index].spaceship_type].price_of_ship, Constants.money_exchanged_reason.ship_purchase, false)) {
				simulation_master_link.CompanyActionBuyShip(starship_manager_link.starships[starship_index].owning_company, 
					starship_manager_link.starships[starship_index].spaceship_type, 
					starship_manager_link.starships[starship_index].cargo_slot_type_1_size, 
					starship_manager_link.starships[starship_index].cargo_slot_type_2_size, 
					starship_manager_link.starships[starship_index].cargo_slot_type_3_size,
					starship_manager_link.starships[starship_index].cargo_slot_type_4_size, 
					starship_manager_link.starships[starship_index].seating_slot_type_5_size, 
					starship_manager_link.starships[starship_index].seating_slot_type_6_size, 
					starship_manager_link.starships[starship_index].seating_slot_type_7_size, 
					simulation_master_link.current_date + starship_manager_link.starship_types[starship_manager_link.starships[starship_index].spaceship_type].build_time, 
					Globals.earth_celestial_object_id, 
					starship_manager_link.starships[starship_index].flight_assigned_to, 
					true);
			} else {
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("You do not have enough cash for this ship.");
			}
		}
	}
	
	public void CentreCameraButtonClicked() {
		// Distance 10, rotation 0, tilt 35. With both entering flags false and both leaving flags
		// true, StartTransitionOfCamera takes its ship-following branch and keeps the look-at on
		// this ship.
		Camera.main.GetComponent<Main_Game_Camera_Script>().StartTransitionOfCamera(starship_manager_link.starships[starship_index].starship_render_object.transform.position, 10.0f, 0.0f, 35.0f, false, false, true, true, starship_index);
	}
	
	public void ShipStatusButtonClicked() {
		// Starship_Manager handles the toggle for the selected ship.
		starship_manager_link.ToggleShipStatus(starship_index);
	}
	
}
