using UnityEngine;
using UnityEngine.UI; //required for use with ui buttons, etc
using System.Collections.Generic; //required for use with lists
using System.Linq; //needed for string splitting into arrays

using TMPro;

using DG.Tweening;

public class Ships_Window_Script : MonoBehaviour{
	public Simulation_Master simulation_master_link; //reference to the Simulation_Master - we'll be instancing both objects and variables of some classes from there, like all_celestial_objects and Transportation_Job list
	public Starship_Manager starship_manager_link; //the actual ship instances
	public Company_Manager company_manager_link;
	public Flight_Manager flight_manager_link; //the actual flight instances

	public Transform scroll_list_content_transform;
	public GameObject owned_ship_pane_prefab; //the prefab that contains the image of a ship, it's name, etc.

	public int ships_starship_id_of_selected; //id of the currently selected ship - set whenever a ship pane in the list is clicked, so we can always use this as a quick reference to the selected option

	public TextMeshProUGUI ships_starship_name_text; //name of the selected ship
	public TextMeshProUGUI ships_starship_type_name_text; //type name of the selected ship

	public TextMeshProUGUI ships_starship_purchased_date_text; //date the ship was delivered, which we've got set right now

	public TextMeshProUGUI ships_starship_route_name_text; //name of the route this ship is assigned to

	public TextMeshProUGUI ships_starship_profit_text; //how much money the ship has made

	public TextMeshProUGUI ship_cargo_slot_type1_text;
	public TextMeshProUGUI ship_cargo_slot_type2_text;
	public TextMeshProUGUI ship_cargo_slot_type3_text;
	public TextMeshProUGUI ship_cargo_slot_type4_text;
	public TextMeshProUGUI ship_cargo_slot_type5_text;
	public TextMeshProUGUI ship_cargo_slot_type6_text;
	public TextMeshProUGUI ship_cargo_slot_type7_text;

	public GameObject ships_starship_cargo_utilization_gameobject;

	public TextMeshProUGUI ships_starship_status_text; //Display the status of the ship that is selected

	public TextMeshProUGUI ships_starship_location_text; //Display the current location of the ship that is selected

	public TextMeshProUGUI ships_starship_fuel_text;
	public TextMeshProUGUI ships_starship_cargo_maintenance_text;
	public TextMeshProUGUI ships_starship_fare_text;
	public TextMeshProUGUI ships_starship_disrepair_text;
	public TextMeshProUGUI ships_starship_deterioration_text;

	public GameObject purchased_title;
	public GameObject profit_title;
	public GameObject fuel_title;
	public GameObject cargo_maintenance_title;
	public GameObject fare_title;
	public GameObject disrepair_title;
	public GameObject deterioration_title;

	public GameObject open_route_button;

	public GameObject center_camera_button;

	public GameObject order_duplicate_ship_button;

	public GameObject retire_ship_button;

	public GameObject ship_status_button_gameobject;
	public TextMeshProUGUI ships_status_button_text;

	public Image route_edit_button_image;

	public Image name_edit_button_image;

	public TMP_Dropdown route_dropdown;

	public Constants.ships_window_order_by order_by_selected = Constants.ships_window_order_by.purchase_date;

	public List< bool > starship_rendered_in_scrollview = new List< bool >();

	private float ship_selection_new_pane_y_cursor;

	public Sprite edit_sprite;
	public Sprite save_sprite;

	public TMP_InputField Edit_Ship_Name_InputField;

	public Button sort_by_name_button;
	public Button sort_by_type_button;
	public Button sort_by_profit_button;
	public Button sort_by_purchase_date_button;
	public Button sort_by_route_button;

	// Use this for initialization
	void Start () {
		// Startup clears the detail panel but does not auto-select a ship; -5 means no single ship
		// is being asked for.
		PopulateOwnedShipsList( -5, true, false, true );
	}

	// Update is called once per frame
	void Update () {
	}

	public void ClearStarshipsRenderedInScrollview(){
		starship_rendered_in_scrollview.Clear();
		for( int q = 0; q < starship_manager_link.starships.Count; q++ ){
			starship_rendered_in_scrollview.Add( false );
		}
	}

	public void HighlightCorrectSortedByButton(){
		ColorBlock button_color_reset = new ColorBlock();
		button_color_reset.normalColor = Color.white;
		button_color_reset.highlightedColor = new Color(0.8f, 0.8f, 0.8f);
		button_color_reset.pressedColor = new Color(0.5f, 0.5f, 0.5f);
		button_color_reset.disabledColor = new Color(0.4f, 0.4f, 0.4f);

		sort_by_name_button.colors = button_color_reset;
		sort_by_profit_button.colors = button_color_reset;
		sort_by_purchase_date_button.colors = button_color_reset;
		sort_by_route_button.colors = button_color_reset;
		sort_by_type_button.colors = button_color_reset;

		ColorBlock button_color_to_change = new ColorBlock();
		button_color_to_change.normalColor = Color.black;
		button_color_to_change.highlightedColor = new Color(0.8f, 0.8f, 0.8f);
		button_color_to_change.pressedColor = new Color(0.5f, 0.5f, 0.5f);
		button_color_to_change.disabledColor = new Color(0.4f, 0.4f, 0.4f);

		if( order_by_selected == Constants.ships_window_order_by.name ){
			sort_by_name_button.colors = button_color_to_change;
		}else if( order_by_selected == Constants.ships_window_order_by.type ){
			sort_by_type_button.colors = button_color_to_change;
		}else if( order_by_selected == Constants.ships_window_order_by.profit ){
			sort_by_profit_button.colors = button_color_to_change;
		}else if( order_by_selected == Constants.ships_window_order_by.route ){
			sort_by_route_button.colors = button_color_to_change;
		}else if( order_by_selected == Constants.ships_window_order_by.purchase_date ){
			sort_by_purchase_date_button.colors = button_color_to_change;
		}
	}

	public void OnEnable(){
		// Reopening the window rebuilds the list but keeps the current selection, which is redrawn
		// by the stale-selection check at the end of PopulateOwnedShipsList.
		PopulateOwnedShipsList( -5, false, false, true );
	}

	void PopulateShipsListByType(){
	}

	/// <summary>
	/// Rebuilds the owned ship list from scratch. -5 is the sentinel for "no ship" used throughout
	/// this window. Only non-archived ships owned by Globals.local_computer_company_id are listed,
	/// whichever id is passed in. select_first_in_list only acts once, on the first pane added;
	/// with an empty fleet nothing is selected.
	/// </summary>
	public void PopulateOwnedShipsList( int which_single_ship_id_to_show, bool clear_selected_details, bool select_first_in_list, bool scroll_to_top_of_ships_list ){
		//select the first in our list by default, but set to false if passed in as true
		//however, we only select the first in the list if we clear out the existing details

		bool selected_first_ship = false;

		if( clear_selected_details == true ){
			ClearStarshipSelectedDetails();
		}

		//clear our ship list before populating it
		ClearOwnedShipScrollView();

		//reset our scroll cursor for adding each new pane
		ship_selection_new_pane_y_cursor = 42.0f;

		//loop through all ships we own and display them in our scroll list
		foreach( Starship which_starship in starship_manager_link.starships ){
			if( which_starship.is_archived == false ){ //filter for archived status, so we don't show archived ships that the user has retired
				// Both halves of this test require the same owner, so which_single_ship_id_to_show
				// currently does not change which ships are listed.
				if( (which_single_ship_id_to_show == -5 && which_starship.owning_company == Globals.local_computer_company_id) || (which_single_ship_id_to_show != -5 && which_starship.owning_company == Globals.local_computer_company_id) ){
					// Panes are 42 units tall; the cursor starts at 42 and steps down before each
					// pane, so the first pane sits at y = 0, the second at -42, the third at -84.
					ship_selection_new_pane_y_cursor = ship_selection_new_pane_y_cursor - 42.0f;
					AddIndividualOwnedShipPane( which_starship.spaceship_id );

					if( selected_first_ship == false && select_first_in_list == true ){
						ships_starship_id_of_selected = which_starship.spaceship_id; //save this as our currently-active ship selection
						selected_first_ship = true;

						//clear out the details from the stale pane
						ClearStarshipSelectedDetails();

						//automatically select the first in the list if selected_first_ship = true
						PopulateStarshipSelectedDetails( which_starship.spaceship_id, true );
					}
				}
			}
		}

		//additional check step - if select_first_in_list = false, it's possible to have the focus being on a ship that no longer exists
		//such as if it was retired by a remote player. unless we do this check, which reselects the existing one that is selected already (if clear_selected_details is false)
		//the user could click RETIRE on a nonexistent ship. this is a stale rendering issue.

		if( select_first_in_list == false && ships_starship_id_of_selected != -5 && clear_selected_details == false ){
			// Redraws the kept selection without resetting the edit controls (false), so a route
			// dropdown the player has open stays open during an asynchronous refresh.
			PopulateStarshipSelectedDetails( ships_starship_id_of_selected, false );
		}

		if( scroll_to_top_of_ships_list == true ){
			//Scroll back to the top after populating the list - makes refreshing the list from being anywhere in it back to the top
			gameObject.GetComponentInChildren<ScrollRect>().verticalScrollbar.value = 1; //set to 1 to scroll to the top - there is no moving in the X axis
		}
	}

	/// <summary>
	/// Children are destroyed back to front so the index stays valid while the child count shrinks.
	/// Destroy only takes effect at the end of the frame, so DetachChildren also removes the old
	/// panes from the content right away, before new panes are parented to it.
	/// </summary>
	void ClearOwnedShipScrollView(){
		//only clear out what we own
		for( int i = scroll_list_content_transform.childCount - 1; i >= 0; i-- ){
			Destroy( scroll_list_content_transform.GetChild(i).gameObject );
		}

		//fully detach and destroy all child/owned objects from the scroll view
		scroll_list_content_transform.DetachChildren();
	}

	void ClearStarshipSelectedDetails(){ //the major UI window for an owned ship - so we can clear it and then auto-populate with new info when the selection button is clicked in the list
		// -5 marks "no ship selected"; later code checks for this value before redrawing the
		// detail panel.
		ships_starship_id_of_selected = -5;

		route_edit_button_image.gameObject.SetActive( false );

		ships_starship_name_text.text = string.Empty;

		ships_starship_profit_text.text = string.Empty;

		ships_starship_fuel_text.text = string.Empty;
		ships_starship_cargo_maintenance_text.text = string.Empty;
		ships_starship_fare_text.text = string.Empty;
		ships_starship_disrepair_text.text = string.Empty;
		ships_starship_deterioration_text.text = string.Empty;

		ships_starship_purchased_date_text.text = string.Empty; //date the ship was delivered, which we've got set right now

		ships_starship_route_name_text.text = string.Empty; //name of the route this ship is assigned to

		// This is the one field given placeholder text instead of being emptied, so the panel
		// still shows something when nothing is selected.
		ships_starship_status_text.text = "no ship selected"; //Display the status of the ship that is selected

		ships_starship_location_text.text = string.Empty; //Display the current location of the ship that is selected

		ships_starship_type_name_text.text = string.Empty;

		ship_cargo_slot_type1_text.text = string.Empty;
		ship_cargo_slot_type2_text.text = string.Empty;
		ship_cargo_slot_type3_text.text = string.Empty;
		ship_cargo_slot_type4_text.text = string.Empty;
		ship_cargo_slot_type5_text.text = string.Empty;
		ship_cargo_slot_type6_text.text = string.Empty;
		ship_cargo_slot_type7_text.text = string.Empty;

		// Every action button and title is hidden so no button can act on the -5 selection.
		ships_starship_cargo_utilization_gameobject.gameObject.SetActive( false );

		route_dropdown.gameObject.SetActive( false );
		route_edit_button_image.sprite = edit_sprite;
		ships_starship_route_name_text.gameObject.SetActive( true );

		open_route_button.SetActive(false);
		center_camera_button.SetActive(false);
		order_duplicate_ship_button.SetActive(false);
		retire_ship_button.SetActive(false);

		ship_status_button_gameobject.SetActive(false);

		name_edit_button_image.gameObject.SetActive( false );

		profit_title.SetActive(false);
		purchased_title.SetActive(false);
		fuel_title.SetActive(false);
		cargo_maintenance_title.SetActive(false);
		fare_title.SetActive(false);
		deterioration_title.SetActive(false);
		disrepair_title.SetActive(false);
	}

	//we need to always pass in whether it was clicked or not - because asynch updates should call this as well
	public void PopulateStarshipSelectedDetails( int which_ship_selected, bool reset_edit_route_dropdown ) { //the major UI window for an owned ship - so we can clear it and then auto-populate with new info when the selection button is clicked in the list
		//save this as our currently-active ship selection
		//make sure we don't populate with an archived ship, that's probably not what the user probably had in mind

		if( starship_manager_link.starships[ which_ship_selected ].is_archived == false ){
			ships_starship_id_of_selected = which_ship_selected;

			ships_starship_name_text.text = starship_manager_link.starships[ which_ship_selected ].spaceship_name;


			profit_title.SetActive(true);
			purchased_title.SetActive(true);
			fuel_title.SetActive(true);
			cargo_maintenance_title.SetActive(true);
			fare_title.SetActive(true);
			deterioration_title.SetActive(true);
			disrepair_title.SetActive(true);

			//handle the positive/negative display color of the profit text
			float ship_profit_number = simulation_master_link.gameObject.GetComponent<Financial_Calculations_Script>().GetProfitsForShipForPeriod( starship_manager_link.starships[ which_ship_selected ].owning_company, which_ship_selected, simulation_master_link.current_date );

			//fuel purchases expense for this ship since delivery
			float ships_fuel_purchases_expense_total = simulation_master_link.gameObject.GetComponent<Financial_Calculations_Script>().GetSpecificExpensesForShipForPeriod( starship_manager_link.starships[ which_ship_selected ].owning_company, which_ship_selected, ( simulation_master_link.current_date - starship_manager_link.starships[ which_ship_selected ].delivered_date ), Constants.money_exchanged_reason.ship_fuel );

			//cargo maintenance expense for this ship since delivery
			float ships_cargo_maintenance_expense_total = simulation_master_link.gameObject.GetComponent<Financial_Calculations_Script>().GetSpecificExpensesForShipForPeriod( starship_manager_link.starships[ which_ship_selected ].owning_company, which_ship_selected, ( simulation_master_link.current_date - starship_manager_link.starships[ which_ship_selected ].delivered_date ), Constants.money_exchanged_reason.in_transit_cargo_maintenance );

			//cargo income for this ship since delivery
			float ships_cargo_income_total = simulation_master_link.gameObject.GetComponent<Financial_Calculations_Script>().GetSpecificIncomesForShipForPeriod( starship_manager_link.starships[ which_ship_selected ].owning_company, which_ship_selected, ( simulation_master_link.current_date - starship_manager_link.starships[ which_ship_selected ].delivered_date ), Constants.money_exchanged_reason.fares );

			// Zero profit counts as a loss and shows in red as "-$0.00". Abs is used so the sign
			// is written once, before the dollar sign.
			if( ship_profit_number > 0 ){
				ships_starship_profit_text.color = Color.green;
				ships_starship_profit_text.text = "$" + ship_profit_number.ToString("n2");
			}else{
				ships_starship_profit_text.color = Color.red;
				ships_starship_profit_text.text = "-$" + Mathf.Abs(ship_profit_number).ToString("n2");
			}

			// For ships on order, the number in brackets is the days left:
			// unavailable_completion_date minus current_date, e.g. 130 - 100 shows "(30)".
			if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.on_order || starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.on_order_launch_immediately || starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.manufacturer_waiting_for_gate ){
				//if a ship is still on order, show the delivery date along with the days remaining until completion
				ships_starship_purchased_date_text.text = string.Empty + simulation_master_link.gui_script_maingame_link.ShipDeliveredDateText( starship_manager_link.starships[ which_ship_selected ].delivered_date ) + " (" + (starship_manager_link.starships[ which_ship_selected ].unavailable_completion_date - simulation_master_link.current_date).ToString() + ")";
			}else{
				ships_starship_purchased_date_text.text = simulation_master_link.gui_script_maingame_link.ShipDeliveredDateText( starship_manager_link.starships[ which_ship_selected ].delivered_date );
			}

			ships_starship_fuel_text.text = "$" + ships_fuel_purchases_expense_total.ToString("n2");

			ships_starship_cargo_maintenance_text.text = "$" + ships_cargo_maintenance_expense_total.ToString("n2");

			ships_starship_fare_text.text = "$" + ships_cargo_income_total.ToString("n2");

			// The "p2" format multiplies by 100, so these values are fractions: 0.125 shows as
			// 12.50 %.
			ships_starship_deterioration_text.text = string.Empty + starship_manager_link.starships[which_ship_selected].deterioration_percentage.ToString("p2");
			ships_starship_disrepair_text.text = string.Empty + starship_manager_link.starships[which_ship_selected].disrepair_percentage.ToString("p2");

			//populate the info about the cargo slot configuration (what types of things this ship can ship
			PopulateShipCargoConfigText( starship_manager_link.starships[ which_ship_selected ] );

			ships_starship_cargo_utilization_gameobject.gameObject.SetActive( true );

			//don't want to show this if the user is editing the dropdown of routes already
			if( reset_edit_route_dropdown == true ){
				route_edit_button_image.gameObject.SetActive( true );
				name_edit_button_image.gameObject.SetActive( true );

				route_dropdown.gameObject.SetActive( false );
				ships_starship_route_name_text.gameObject.SetActive( true );
				route_edit_button_image.sprite = edit_sprite;

				Edit_Ship_Name_InputField.gameObject.SetActive( false );
				name_edit_button_image.sprite = edit_sprite;
				ships_starship_name_text.gameObject.SetActive( true );
			}

			// flight_assigned_to is an index into flights; -5 means the ship has no route.
			if( starship_manager_link.starships[ which_ship_selected ].flight_assigned_to != -5 ){
				ships_starship_route_name_text.color = Color.white;
				ships_starship_route_name_text.text = string.Empty + flight_manager_link.flights[ starship_manager_link.starships[ which_ship_selected ].flight_assigned_to ].flight_name;
			}else{
				ships_starship_route_name_text.color = Color.yellow;
				ships_starship_route_name_text.text = "No route assigned";
			}

			ships_starship_location_text.text = GetStarshipLocationInformation( which_ship_selected );

			// This test is separate from the chain below. on_order sets its text here, and the
			// chain below then sets the text for every other status it lists.
			if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.on_order ){
				ships_starship_status_text.color = Color.red;
				ships_starship_status_text.text = "ON ORDER";
			}

			if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.manufacturer_waiting_for_gate ){
				ships_starship_status_text.color = new Color(1.0f, 0.0f, 0.29f);
				ships_starship_status_text.text = "MANUFACTURER NEEDS GATE";
			}else if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.on_order_launch_immediately ){
				ships_starship_status_text.color = new Color(1.0f, 0.0f, 0.39f);
				ships_starship_status_text.text = "ON ORDER - LAUNCH";
			}else	if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.stopped ){
				ships_starship_status_text.color = Color.red;
				ships_starship_status_text.text = "STOPPED";
			}else	if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.hold_at_next_stop ){
				ships_starship_status_text.color = Color.yellow;
				ships_starship_status_text.text = "HOLD AT NEXT STOP";
			}else if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.repairing_at_gate )
			{
				ships_starship_status_text.color = new Color(0.95f, 0.5f, 0f);
				ships_starship_status_text.text = "MAINTENANCE AT GATE";
			}else if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.loading_unloading )
			{
				ships_starship_status_text.color = new Color(0.75f, 1.0f, 0);
				ships_starship_status_text.text = "LOADING/UNLOADING";
			}else if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.waiting_for_full_load )
			{
				ships_starship_status_text.color = new Color(0.75f, 0.75f, 0);
				ships_starship_status_text.text = "WAITING FOR FULL LOAD";
			}else if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.waiting_for_dilithium_fuel )
			{
				ships_starship_status_text.color = new Color(0.85f, 0.65f, 0);
				ships_starship_status_text.text = "WAITING FOR DILITHIUM FUEL";
			}else if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.in_transit )
			{
				ships_starship_status_text.color = Color.green;
				ships_starship_status_text.text = "IN TRANSIT";
			}else if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.waiting_for_repair_ship )
			{
				ships_starship_status_text.color = new Color(0.95f, 0.3f, 0f);
				ships_starship_status_text.text = "WAITING FOR REPAIR SHIP";
			}else if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.repairing_in_space )
			{
				ships_starship_status_text.color = new Color(0.95f, 0.4f, 0f);
				ships_starship_status_text.text = "REPAIRING IN SPACE";
			}

			ship_status_button_gameobject.SetActive( true );

			//2 statuses here for on order - one will override the display of this tiny button.
			if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.on_order ){
				ships_status_button_text.color = Color.red;
				ships_status_button_text.text = "ON ORDER";
			}

			if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.manufacturer_waiting_for_gate ){
				ships_status_button_text.color = new Color(1.0f, 0.0f, 0.29f);
				ships_status_button_text.text = "MANUFACTURER NEEDS GATE";
			}else if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.on_order_launch_immediately ){
				ships_status_button_text.color = new Color(1.0f, 0.0f, 0.39f);
				ships_status_button_text.text = "ON ORDER - LAUNCH";
			}else	if( starship_manager_link.starships[ which_ship_selected ].ship_status == Constants.ShipStatus.stopped ){
				// The label shows the action the toggle will take, so a stopped ship offers START.
				ships_status_button_text.color = Color.green;
				ships_status_button_text.text = "START"; //allow turning it back on if it's stopped
			}else{
				ships_status_button_text.color = Color.red;
				ships_status_button_text.text = "STOP";
			}

			ships_starship_type_name_text.text = starship_manager_link.starship_types[ starship_manager_link.starships[which_ship_selected].spaceship_type ].starship_type_name;

			open_route_button.SetActive(true);
			center_camera_button.SetActive(true);
			order_duplicate_ship_button.SetActive(true);
			retire_ship_button.SetActive(true);
		}
	}

	/// <summary>
	/// Returns the text for the location field. The status groups decide which ids are read: ships
	/// on order use the delivery planetoid, parked ships use their origin, and flying ships use
	/// "origin to destination". Any -5 id, or a status not listed here, gives "N/A".
	/// </summary>
	string GetStarshipLocationInformation( int which_starship_id ){
		string return_string = string.Empty;

		// hold_at_next_celestial_object is in none of these groups, so it falls through to "N/A".
		if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.on_order || starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.on_order_launch_immediately || starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.manufacturer_waiting_for_gate ){
			//ships on order show where they will be delivered, if that location is known
			if( starship_manager_link.starships[ which_starship_id ].unavailable_planetoid_id_location != -5 ){
				return_string = string.Empty + simulation_master_link.celestial_object_link.celestial_objects[ starship_manager_link.starships[ which_starship_id ].unavailable_planetoid_id_location ].name;
			}else{
				return_string = "N/A";
			}
		}else if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.repairing_at_gate || starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.loading_unloading || starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.waiting_for_full_load || starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.waiting_for_dilithium_fuel ||  starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.stopped ){
			//locations if we're parked at a planetoid
			if( starship_manager_link.starships[ which_starship_id ].current_origin_planetoid != -5 ){
				return_string = string.Empty + simulation_master_link.celestial_object_link.celestial_objects[ starship_manager_link.starships[ which_starship_id ].current_origin_planetoid ].name;
			}else{
				return_string = "N/A";
			}
		}else if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.in_transit || starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.waiting_for_repair_ship || starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.repairing_in_space ){
			//if we're flying, we can say we're moving from one destination to another

			if( starship_manager_link.starships[ which_starship_id ].current_origin_planetoid != -5 && starship_manager_link.starships[ which_starship_id ].current_destination_planetoid != -5 ){
				return_string = string.Empty + simulation_master_link.celestial_object_link.celestial_objects[ starship_manager_link.starships[ which_starship_id ].current_origin_planetoid ].name + " to " + simulation_master_link.celestial_object_link.celestial_objects[ starship_manager_link.starships[ which_starship_id ].current_destination_planetoid ].name;
			}else{
				return_string = "N/A";
			}
		}else{ //error
			return_string = "N/A";
		}

		return return_string;
	}

	/// <summary>
	/// Builds one pane in the scroll list for the given ship and places it at the current y cursor,
	/// so the caller must step the cursor down before each call.
	/// </summary>
	void AddIndividualOwnedShipPane( int which_starship_id ){
		//fill in all the information/reference to the actual prefab instance in the owned ships scroll list
		GameObject newRoutePane = Instantiate( owned_ship_pane_prefab ) as GameObject;

		// The pane keeps the ship id and a link back to this window, so clicking the pane can ask
		// this script to fill in the details for that ship.
		newRoutePane.GetComponent<OwnedShipPane_Script>().starship_id = which_starship_id;

		// Passing false keeps the prefab's local layout values instead of keeping its world
		// position under the new parent.
		newRoutePane.transform.SetParent( scroll_list_content_transform, false );

		//have to purposely do this to get the owned ship pane to call ships window's function to populate the ship selection window on click of the pane
		newRoutePane.GetComponent<OwnedShipPane_Script>().ships_window_script_link = this;

		newRoutePane.GetComponent<OwnedShipPane_Script>().starship_name_text.text = starship_manager_link.starships[ which_starship_id ].spaceship_name;
		// The object name carries the ship id, so each pane in the hierarchy can be told apart.
		newRoutePane.name = "owned_ship_pane_" + which_starship_id; //make sure the name of the object is correct

		newRoutePane.GetComponent<OwnedShipPane_Script>().starship_type_name_text.text = starship_manager_link.starship_types[ starship_manager_link.starships[ which_starship_id ].spaceship_type ].starship_type_name;

		//handle the positive/negative display color of the profit text
		float ship_profit_number = simulation_master_link.gameObject.GetComponent<Financial_Calculations_Script>().GetProfitsForShipForPeriod( starship_manager_link.starships[ which_starship_id ].owning_company, which_starship_id, 365 ); //last 365 days of profit for this ship

		if( ship_profit_number > 0 ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_profit_text.color = Color.green;
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_profit_text.text = "Profit: $" + ship_profit_number.ToString("n2");
		}else{
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_profit_text.color = Color.red;
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_profit_text.text = "Profit: -$" + Mathf.Abs(ship_profit_number).ToString("n2");
		}

		newRoutePane.GetComponent<OwnedShipPane_Script>().starship_age_text.text = "Age: " + simulation_master_link.gui_script_maingame_link.ShipAgeShorthand( starship_manager_link.starships[ which_starship_id ].delivered_date );

		int ship_age_in_days = simulation_master_link.current_date - starship_manager_link.starships[ which_starship_id ].delivered_date;

		//under 1 year, no wear - color it @ up to 3 years as green, then yellow - after 3 years, red because the ship's health has degraded a lot
		if( ship_age_in_days < 360 ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_age_text.color = Color.green;
		}else if( ship_age_in_days > 360 && ship_age_in_days < 1080 ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_age_text.color = Color.yellow;
		}else if( ship_age_in_days > 1080 ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_age_text.color = Color.red;
		}

		if( starship_manager_link.starships[ which_starship_id ].flight_assigned_to != -5 ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_assigned_route_text.color = Color.white;
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_assigned_route_text.text = string.Empty + flight_manager_link.flights[ starship_manager_link.starships[ which_starship_id ].flight_assigned_to ].flight_name;
		}else{
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_assigned_route_text.color = Color.yellow;
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_assigned_route_text.text = "No route assigned";
		}
		
		newRoutePane.GetComponent<OwnedShipPane_Script>().starship_type_image.sprite = starship_manager_link.starship_types[ starship_manager_link.starships[ which_starship_id ].spaceship_type ].starship_ui_picture;

		// As in the detail panel, on_order is set outside the chain; the chain below covers the
		// other statuses.
		if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.on_order ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.color = Color.red;
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.text = "ON ORDER";
		}

		if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.manufacturer_waiting_for_gate ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.color = new Color(1.0f, 0.0f, 0.29f);
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.text = "MANUFACTURER NEEDS GATE";
		}else if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.on_order_launch_immediately ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.color = new Color(1.0f, 0.0f, 0.39f);
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.text = "ON ORDER - LAUNCH";
		}else	if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.stopped ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.color = Color.red;
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.text = "STOPPED";
		}else	if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.hold_at_next_stop ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.color = Color.yellow;
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.text = "HOLD AT NEXT STOP";

		}else if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.repairing_at_gate )
		{
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.color = new Color(0.95f, 0.5f, 0f);
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.text = "MAINTENANCE AT GATE";

		}else if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.loading_unloading )
		{
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.color = new Color(0.75f, 1.0f, 0);
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.text = "LOADING/UNLOADING";

		}else if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.waiting_for_full_load )
		{
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.color = new Color(0.75f, 0.75f, 0);
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.text = "WAITING FOR FULL LOAD";

		}else if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.waiting_for_dilithium_fuel )
		{
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.color = new Color(0.85f, 0.65f, 0);
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.text = "WAITING FOR DILITHIUM FUEL";
		

		}else if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.in_transit ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.color = Color.green;
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.text = "IN TRANSIT";

		}else if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.waiting_for_repair_ship ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.color = new Color(0.95f, 0.3f, 0f);
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.text = "WAITING FOR REPAIR SHIP";
			
		}else if( starship_manager_link.starships[ which_starship_id ].ship_status == Constants.ShipStatus.repairing_in_space ){
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.color = new Color(0.95f, 0.4f, 0f);
			newRoutePane.GetComponent<OwnedShipPane_Script>().starship_status_text.text = "REPAIRING IN SPACE";
		}


		//need to move the pane we just created and added to the scroll view down each new time to allow for new panes to be added
		newRoutePane.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2( 0.0f, ship_selection_new_pane_y_cursor );

		return;
	}

	//clear out/repopulate the list of ships - so newly bought or changed ships show up when they are refreshed
	public void RefreshButtonClicked(){
		PopulateOwnedShipsList( -5, false, false, true );
	}


	/// <summary>
	/// One button works as a toggle. The first press opens the dropdown and shows the save icon;
	/// the second press reads the choice, assigns it, and goes back to the text label.
	/// </summary>
	public void EditAssignedRouteButtonClicked(){
		if( route_dropdown.gameObject.activeSelf == false ){

			route_dropdown.gameObject.SetActive( true );
			ships_starship_route_name_text.gameObject.SetActive( false );
			route_edit_button_image.sprite = save_sprite;

			// The options are rebuilt every time the dropdown opens, so route ownership and
			// archive changes since the last edit are picked up.
			PopulateRouteDropdownWithRoutes();
		}else{

			route_dropdown.gameObject.SetActive( false );
			ships_starship_route_name_text.gameObject.SetActive( true );
			route_edit_button_image.sprite = edit_sprite;

			// The option's value holds the flight id, or -5 for "No Route". This relies on
			// flight_id matching the index in flights, since flight_assigned_to is used as an
			// index elsewhere.
			int inputted_route_int = route_dropdown.options[ route_dropdown.value ].value; //the flight id is stored in the option's value

			if( inputted_route_int != -5 ){ //was a route actually passed in that was valid, so we can start this ship's route?
				starship_manager_link.AttemptAssignStarshiptoRoute( ships_starship_id_of_selected, inputted_route_int );
			}else{
				// Both branches make the same call; -5 goes through as well so the manager can
				// take the ship off its route.
				starship_manager_link.AttemptAssignStarshiptoRoute( ships_starship_id_of_selected, inputted_route_int ); //this will get weeded out by Starship_Manager AttemptAssignStarshiptoRoute to the negative number
			}

			// The list is rebuilt so the new route name shows on the ship's pane.
			RefreshButtonClicked();
		}
	}


	/// <summary>
	/// Lists routes owned by the local company that are not archived. Ships whose type has no
	/// interstellar speed are only offered routes that are not interstellar. "No Route" is always
	/// added last, so the dropdown is never empty.
	/// </summary>
	private void PopulateRouteDropdownWithRoutes(){
		List< TMP_Dropdown.OptionData > OptionsData = new List< TMP_Dropdown.OptionData >();
		route_dropdown.ClearOptions();

		for( int i = 0; i < flight_manager_link.flights.Count; i++ ){
			if( flight_manager_link.flights[ i ].owning_company_id == Globals.local_computer_company_id ){ //only show routes that *WE* own!

				//filter the visible flights in the dropdown list - ONLY display ones that can accept our ship - e.x. only display interstellar routes if this ship has an interstellar drive!
				if( ( starship_manager_link.starship_types[ starship_manager_link.starships[ ships_starship_id_of_selected ].spaceship_type ].interstellar_speed > 0 ) || ( starship_manager_link.starship_types[ starship_manager_link.starships[ ships_starship_id_of_selected ].spaceship_type ].interstellar_speed == 0 && Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.IsRouteInterstellar( i ) == false ) ){
					if( flight_manager_link.flights[ i ].flight_is_archived == false ){ //don't display routes that are archived! filter those out
						TMP_Dropdown.OptionData new_option = new TMP_Dropdown.OptionData();
						new_option.text = string.Empty + flight_manager_link.flights[ i ].flight_name;
						new_option.value = flight_manager_link.flights[ i ].flight_id;
						OptionsData.Add( new_option );
					}
				}
			}
		}

		//always add no route - user needs a way to de-associate a ship from a route that it's already associated with
		TMP_Dropdown.OptionData new_option2 = new TMP_Dropdown.OptionData();
		new_option2.text = "No Route";
		new_option2.value = -5;
		OptionsData.Add( new_option2 );

		route_dropdown.AddOptions( OptionsData );
	}


	/// <summary>
	/// Parses the text before the first '-' as a company-scoped flight number and returns the index
	/// in flights of the matching route owned by the given company. Returns -5 if the text is not a
	/// number or no route matches. Split always returns at least one element, so Substrings[0]
	/// exists even for text with no '-'.
	/// </summary>
	private int GetRouteIDFromRouteNameText( string company_route_id_and_name_string, int searching_for_which_company ){
		int which_route_id = -5;

		char seperator = '-';
		string[] Substrings = company_route_id_and_name_string.Split( seperator );

		if( int.TryParse( Substrings[ 0 ], out which_route_id ) == true ){
			for( int i = 0; i < flight_manager_link.flights.Count; i++ ){
				// company_flight_id is only unique within one company, so the owner must match
				// before the id is compared.
				if( flight_manager_link.flights[ i ].owning_company_id == searching_for_which_company ){ //first, look for just the routes of the company that had its button pressed, so we don't get into contention issues over multiple companies having the same flight id (since these are based on the # owned, etc.)
					if( which_route_id == flight_manager_link.flights[ i ].company_flight_id ){
						Debug.Log( "Getting Route ID From Route Name Text in dropdown " + i + " which_route_id from text parse: " + which_route_id );
						return i;
					}
				}
			}

			return -5;
		}else{
			return -5;
		}
	}


	public void ShipStatusButtonPressed(){
		// The panel is not redrawn here, so the STOP/START label only updates on the next refresh.
		starship_manager_link.ToggleShipStatus( ships_starship_id_of_selected );
	}

	/// <summary>
	/// Writes "used/size" for each of the seven slot groups. Groups 1 to 4 hold cargo, where
	/// not_cargo marks an empty slot; groups 5 to 7 hold passengers, where -5 marks an empty seat.
	/// Example: 3 filled entries in a 10-slot group shows "3/10".
	/// </summary>
	private void PopulateShipCargoConfigText( Starship ship ){
		//cargo config numbers

		int slot_1_to_fill = ship.cargo_slot_type_1_size;
		int slot_2_to_fill = ship.cargo_slot_type_2_size;
		int slot_3_to_fill = ship.cargo_slot_type_3_size;
		int slot_4_to_fill = ship.cargo_slot_type_4_size;

		int slot_5_to_fill = ship.seating_slot_type_5_size;
		int slot_6_to_fill = ship.seating_slot_type_6_size;
		int slot_7_to_fill = ship.seating_slot_type_7_size;

		//actual cargo numbers

		int slot_1_utilized = 0;
		int slot_2_utilized = 0;
		int slot_3_utilized = 0;
		int slot_4_utilized = 0;

		int slot_5_utilized = 0;
		int slot_6_utilized = 0;
		int slot_7_utilized = 0;

		foreach( Constants.cargo_type cargo_slot_type_1_contains in ship.slot_type_1_containing ){
			if( cargo_slot_type_1_contains != Constants.cargo_type.cargo_empty ){ //a free "open slot" returns not_cargo - don't count these
				slot_1_utilized++;
			}
		}

		foreach( Constants.cargo_type cargo_slot_type_2_contains in ship.slot_type_2_containing ){
			if( cargo_slot_type_2_contains != Constants.cargo_type.cargo_empty ){ //a free "open slot" returns not_cargo - don't count these
				slot_2_utilized++;
			}
		}

		foreach( Constants.cargo_type cargo_slot_type_3_contains in ship.slot_type_3_containing ){
			if( cargo_slot_type_3_contains != Constants.cargo_type.cargo_empty ){ //a free "open slot" returns not_cargo - don't count these
				slot_3_utilized++;
			}
		}

		foreach( Constants.cargo_type cargo_slot_type_4_contains in ship.slot_type_4_containing ){
			if( cargo_slot_type_4_contains != Constants.cargo_type.cargo_empty ){ //a free "open slot" returns not_cargo - don't count these
				slot_4_utilized++;
			}
		}

		foreach( int pax_slot_type_5_contains in ship.slot_type_5_passengers ){
			if( pax_slot_type_5_contains != -5 ){ //a free "open slot" returns -5 - don't count these
				slot_5_utilized++;
			}
		}

		foreach( int pax_slot_type_6_contains in ship.slot_type_6_passengers ){
			if( pax_slot_type_6_contains != -5 ){ //a free "open slot" returns -5 - don't count these
				slot_6_utilized++;
			}
		}

		foreach( int pax_slot_type_7_contains in ship.slot_type_7_passengers ){
			if( pax_slot_type_7_contains != -5 ){ //a free "open slot" returns -5 - don't count these
				slot_7_utilized++;
			}
		}

		ship_cargo_slot_type1_text.text = string.Empty + slot_1_utilized + "/" + slot_1_to_fill;
		ship_cargo_slot_type2_text.text = string.Empty + slot_2_utilized + "/" + slot_2_to_fill;
		ship_cargo_slot_type3_text.text = string.Empty + slot_3_utilized + "/" + slot_3_to_fill;
		ship_cargo_slot_type4_text.text = string.Empty + slot_4_utilized + "/" + slot_4_to_fill;
		ship_cargo_slot_type5_text.text = string.Empty + slot_5_utilized + "/" + slot_5_to_fill;
		ship_cargo_slot_type6_text.text = string.Empty + slot_6_utilized + "/" + slot_6_to_fill;
		ship_cargo_slot_type7_text.text = string.Empty + slot_7_utilized + "/" + slot_7_to_fill;
	}

	public void OpenRouteButtonPress(){//Routes_Window_Script.PopulateRouteSelectedInfo
		simulation_master_link.gui_script_maingame_link.routes_panel.SetActive( true );
		// flight_assigned_to may be -5 for a ship with no route; that value is passed on to the
		// routes window unchanged.
		simulation_master_link.gui_script_maingame_link.routes_panel.GetComponent<Routes_Window_Script>().PopulateRouteStopsScrollList( starship_manager_link.starships[ ships_starship_id_of_selected ].flight_assigned_to, true );
	}

	public void CenterCameraButtonPress(){
		// Moves the camera to the ship's current render position, and the ship id is passed so the
		// camera can keep following it.
		Camera.main.GetComponent<Main_Game_Camera_Script>().StartTransitionOfCamera(starship_manager_link.starships[ ships_starship_id_of_selected ].starship_render_object.transform.position, 10.0f, 0.0f, 35.0f, false, false, true, true, ships_starship_id_of_selected);//set the camera to the position of this ship, and follow it!
	}

	public void OrderDuplicateShipButtonPress(){
		// Payment is tried first, at the type's list price, and the ship is only ordered if it
		// succeeds. The copy keeps the owner, type, slot sizes and route, is due after
		// current_date plus the type's build_time, and is delivered at
		// Globals.earth_celestial_object_id.
		if( simulation_master_link.AttemptToSpendMoney( false, Globals.local_computer_company_id, starship_manager_link.starship_types[ starship_manager_link.starships[ ships_starship_id_of_selected ].spaceship_type ].price_of_ship, Constants.money_exchanged_reason.ship_purchase, false ) ){
			simulation_master_link.CompanyActionBuyShip( starship_manager_link.starships[ ships_starship_id_of_selected ].owning_company, starship_manager_link.starships[ ships_starship_id_of_selected ].spaceship_type, starship_manager_link.starships[ ships_starship_id_of_selected ].cargo_slot_type_1_size, starship_manager_link.starships[ ships_starship_id_of_selected ].cargo_slot_type_2_size, starship_manager_link.starships[ ships_starship_id_of_selected ].cargo_slot_type_3_size, starship_manager_link.starships[ ships_starship_id_of_selected ].cargo_slot_type_4_size, starship_manager_link.starships[ ships_starship_id_of_selected ].seating_slot_type_5_size, starship_manager_link.starships[ ships_starship_id_of_selected ].seating_slot_type_6_size, starship_manager_link.starships[ ships_starship_id_of_selected ].seating_slot_type_7_size, ( simulation_master_link.current_date + starship_manager_link.starship_types[ starship_manager_link.starships[ ships_starship_id_of_selected ].spaceship_type ].build_time ), Globals.earth_celestial_object_id, starship_manager_link.starships[ ships_starship_id_of_selected ].flight_assigned_to, true );
			RefreshButtonClicked();
		}else{
			Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer( "You do not have enough cash for this ship." );
		}
	}

	public void RetireShipButtonPress(){
		// After retiring, the list is rebuilt while the retired id stays selected; the
		// stale-selection check then skips it if it is now archived.
		starship_manager_link.RetireStarShip( ships_starship_id_of_selected, true );
		RefreshButtonClicked();
	}

	/// <summary>
	/// A toggle like the route editor. The first press opens the input filled with the current
	/// name; the second press saves it.
	/// </summary>
	public void EditNameButtonPress(){
		if( Edit_Ship_Name_InputField.gameObject.activeSelf == false ){

			Edit_Ship_Name_InputField.gameObject.SetActive( true );
			ships_starship_name_text.gameObject.SetActive( false );
			name_edit_button_image.sprite = save_sprite;

			//prefill the current name for quick editing
			Edit_Ship_Name_InputField.text = ships_starship_name_text.text;
		}else{
			// An empty name is ignored and the old name is kept, but the editor still closes.
			if( Edit_Ship_Name_InputField.text.Length > 0 ){
				starship_manager_link.starships[ ships_starship_id_of_selected ].spaceship_name = Edit_Ship_Name_InputField.text;
				ships_starship_name_text.text = Edit_Ship_Name_InputField.text;

				// Game mode 3 sends the new name to the host so other players see it; in other
				// modes the change only exists locally.
				if( Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 3 ){ //send updated name to others
					Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.NotifyHostOfShipNameChangeSendPacket( ships_starship_id_of_selected, Edit_Ship_Name_InputField.text );
				}
			}

			Edit_Ship_Name_InputField.gameObject.SetActive( false );
			name_edit_button_image.sprite = edit_sprite;
			ships_starship_name_text.gameObject.SetActive( true );

			//refresh the list because the ship name has probably been changed
			RefreshButtonClicked();
		}
	}
}
