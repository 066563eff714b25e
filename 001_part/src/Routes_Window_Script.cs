/*
 * Drives the routes window, which lists the local company's non-archived routes, shows the
 * selected route's stops and lets the player edit per-stop cargo, seating and status rules, rename
 * or delete routes and enter add-stop mode. Selection lives in three indices (route, stop, cargo
 * button), with -5 meaning nothing is selected; route and stop indices point straight into the
 * flight manager's flights list and each flight's stop list. The scroll panes call back into this
 * script, which fills the detail panels from the flight manager. Pending edits in the cargo editor
 * are saved lazily: any clear of the cargo buttons first commits the editor values against the
 * route, stop and cargo index still selected, so selections must change only after that clear.
 */
using UnityEngine;
using System.Collections.Generic;  // Needed for Lists.
using UnityEngine.UI; 
using TMPro;

public class Routes_Window_Script : MonoBehaviour {

    
    /// <summary>
    /// Scene references to the simulation managers; the flight manager is the source of all route
    /// data read here and receives every edit.
    /// </summary>
    public Simulation_Master simulation_master_link;
    public Company_Manager company_manager_link;
    public Starship_Manager starship_manager_link;
    public Passenger_Manager passenger_manager_link;
    public Cargo_Manager cargo_manager_link;
    public Spaceport_Manager spaceport_manager_link;
    public Flight_Manager flight_manager_link;
    public Celestial_Object_Manager celestial_object_manager_link;

    public Toggle show_routes_galaxy_view_toggle;
    public Toggle show_routes_system_view_toggle;
    public Toggle show_competition_routes_toggle;

    public Transform routes_scrollview_content_transform;
    public Transform route_stops_scrollview_content_transform;

    public GameObject routes_scrollview_pane_prefab;
    public GameObject route_stops_scrollview_pane_prefab;


    public GameObject route_detail_area_gameobject;
    public GameObject route_node_editing_tools_area_gameobject;
    public GameObject route_node_cargo_rules_area_gameobject;
    public GameObject route_node_seating_rules_area_gameobject;
    /// <summary>
    /// Index into the flight manager's flights list, or -5 when no route is selected; the same
    /// sentinel is used by the stop and cargo indices below.
    /// </summary>
    public int which_route_selected = -5;
    /// <summary>
    /// Index into the selected flight's stop list, or -5 when no stop is selected.
    /// </summary>
    public int which_stop_selected = -5;
    /// <summary>
    /// Running y offsets for placing panes. They are reset to 22 and 27 before each rebuild and
    /// lowered by that amount before each pane is added, so the first pane sits at 0, the second at
    /// -22 (or -27), and so on.
    /// </summary>
    float route_scrollview_y_position = 22f;
    float route_scrollview_stops_y_position = 27f;

    //renaming route inputfield
    public bool editing_route_name_active;
    public GameObject edit_route_name_inputfield_gameobject;

    public GameObject route_details_name_gameobject;
    public TextMeshProUGUI route_details_stops_text;
    public TextMeshProUGUI route_details_ships_text;
    public TextMeshProUGUI route_details_lifetime_profit_text;
    public TextMeshProUGUI route_details_years_profit_text;
    public GameObject delete_route_gameobject;

    //cargo rule window
    public Image food_cargo_button_image;
    public Image goods_cargo_button_image;
    public Image rare_resources_cargo_button_image;
    public Image machinery_cargo_button_image;
    public Image water_cargo_button_image;
    public Image raw_materials_button_image;
    public Image dilithium_crystals_button_image;
    public Image dilithium_fuel_button_image;
    public Image coach_seating_button_image;
    public Image business_class_seating_button_image;
    public Image first_class_seating_button_image;

    public TextMeshProUGUI stop_name_text;
    public TextMeshProUGUI cargo_type_selected_text;

    public TMP_InputField ticket_price_text_input_field;
    public TMP_Dropdown pickup_options_dropdown;
    public TMP_Dropdown delivery_options_dropdown;
    /// <summary>
    /// Cargo or seating button currently open in the stop editor: 0-5 and 10-11 are cargo, 7-9 are
    /// seating classes, 6 is never a real selection and -5 means none.
    /// </summary>
    public int which_route_stop_cargo_rules_button_selected = -5;  
    
    public TMP_Dropdown stop_status_dropdown;

    //route_stop cursor
    public Texture2D AddRouteStopCursor;
    /// <summary>
    /// Cursor mode and hotspot passed to Cursor.SetCursor when the add-stop cursor is shown or
    /// restored.
    /// </summary>
    public CursorMode cursorMode = CursorMode.Auto;
    public Vector2 hotSpot = Vector2.zero;

    //For editing/saving route name
    public Sprite edit_sprite_icon;
    public Sprite save_sprite_icon;
    public Image edit_route_button_image;

	// Use this for initialization
	void Start () {
        // Clears everything before the first fill. On the first activation Unity runs OnEnable
        // before Start, so the list is built once there and rebuilt here.
        ClearEntireRoutesWindow(); 
        PopulateRouteScrollList(Globals.local_computer_company_id, false, false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // Rebuilds the list whenever the window is reopened. Both flags are false, so the stored
        // route index is left as it was and the detail panel is not refreshed.
        PopulateRouteScrollList(Globals.local_computer_company_id, false, false);
    }

    public void ClearEntireRoutesWindow()   //To call before doing anything, in order to start from scratch
    {
        // Stops are cleared before routes on purpose. The stop clear can commit a pending cargo
        // edit, which needs which_route_selected to still be valid, and ClearRoutesInformation
        // resets it to -5.
        ClearRouteStopsInformation();
        ClearRoutesInformation();

    }

    /// <summary>
    /// Resets the route detail panel to its "No Route Selected" state, hides the rename field and
    /// delete button, and empties the route list.
    /// </summary>
    void ClearRoutesInformation()
    {
        which_route_selected = -5;
        route_details_name_gameobject.GetComponent<TextMeshProUGUI>().text = string.Empty;
        edit_route_name_inputfield_gameobject.GetComponent<TMP_InputField>().text = string.Empty;
        edit_route_name_inputfield_gameobject.SetActive(false);
        stop_status_dropdown.value = 0;
        route_details_stops_text.text = string.Empty;
        route_details_ships_text.text = "No Route Selected";
        route_details_lifetime_profit_text.text = string.Empty;
        route_details_years_profit_text.text = string.Empty;
        delete_route_gameobject.SetActive(false);
        route_detail_area_gameobject.SetActive(false);
        ClearRoutesScrollview();
    }

    void ClearRoutesScrollview()
    {
        // Walks backwards so that removing children does not shift the indices still to be
        // visited.
        for (int i = routes_scrollview_content_transform.childCount - 1; i >= 0; i--)
        {
            Destroy(routes_scrollview_content_transform.GetChild(i).gameObject);
        }
        // Destroy only takes effect at the end of the frame, so the children are also detached
        // now. That makes childCount zero at once and keeps the old panes out of a rebuild done in
        // the same frame.
        routes_scrollview_content_transform.DetachChildren();
    }

    /// <summary>
    /// Commits any pending cargo edit, empties the stop list, forgets the selected stop and hides
    /// the stop editing tools.
    /// </summary>
    public void ClearRouteStopsInformation()
    {
        ClearHighlightedCargoButtonAndOptions();
                        
        ClearRouteStopsScrollview();
        which_stop_selected = -5;
        stop_name_text.text = string.Empty;
        cargo_type_selected_text.text = string.Empty;
        route_node_editing_tools_area_gameobject.SetActive(false);
    }

    void ClearRouteStopsScrollview()
    {
        for (int i = route_stops_scrollview_content_transform.childCount - 1; i >= 0; i--)
        {
            Destroy(route_stops_scrollview_content_transform.GetChild(i).gameObject);
        }
        // Detaching is done for the same reason as in the routes list: destroyed panes would
        // otherwise stay under the content transform until the frame ends.
        route_stops_scrollview_content_transform.DetachChildren();
    }

    /// <summary>
    /// Commits the cargo editor, then resets it. The commit runs only when a cargo button, a route
    /// and a stop are all selected, and it writes to those current indices. Callers that switch
    /// stop or cargo must therefore call this before changing those indices.
    /// </summary>
    void ClearHighlightedCargoButtonAndOptions()
    {

        if (which_route_stop_cargo_rules_button_selected != -5 && which_route_selected != -5 && which_stop_selected != -5)     //call the function to update stop rules.
        {
            float ticket_price;
            // If the ticket field cannot be parsed, seating buttons (7-9) fall back to the price
            // already stored for that class at this stop. Cargo buttons, which have no price, send
            // 0.
            if (float.TryParse(ticket_price_text_input_field.text, out ticket_price) == false)
            {
                ticket_price = (which_route_stop_cargo_rules_button_selected > 6 && which_route_stop_cargo_rules_button_selected < 10) ? flight_manager_link.flights[which_route_selected].planetoid_stops_for_this_flight[which_stop_selected].slot_ticket_prices_for_this_destination[which_route_stop_cargo_rules_button_selected] : 0f;
            }
            // Sends the delivery and pickup rules, the ticket price, the stop status and the route
            // name in one call. The dropdown indices are cast straight to their enums, so dropdown
            // option order must match enum order. The name is taken from the details label, so
            // that label must hold the route's current name.
            flight_manager_link.AttemptUpdateOfRouteStopCargoDetails(which_route_selected, which_stop_selected, which_route_stop_cargo_rules_button_selected, (Constants.cargo_delivery_rules)delivery_options_dropdown.value, (Constants.cargo_pickup_rules)pickup_options_dropdown.value, ticket_price, (Constants.route_stop_status)stop_status_dropdown.value, route_details_name_gameobject.GetComponent<TextMeshProUGUI>().text);
    
        }

                // Reset section: every cargo and seating button goes back to white and stops
                // blinking, the editor fields go back to defaults, and both rule panels are
                // hidden.
                cargo_type_selected_text.text = string.Empty;
                food_cargo_button_image.color = Color.white;
                goods_cargo_button_image.color = Color.white;
                rare_resources_cargo_button_image.color = Color.white;
                machinery_cargo_button_image.color = Color.white;
                raw_materials_button_image.color = Color.white;
                water_cargo_button_image.color = Color.white;
                coach_seating_button_image.color = Color.white;
                business_class_seating_button_image.color = Color.white;
                first_class_seating_button_image.color = Color.white;
                dilithium_crystals_button_image.color = Color.white;
                dilithium_fuel_button_image.color = Color.white;
                ticket_price_text_input_field.text = "0";
                delivery_options_dropdown.value = 0;
                pickup_options_dropdown.value = 0;


                food_cargo_button_image.GetComponent<blinking_image>().do_blink = false;
                goods_cargo_button_image.GetComponent<blinking_image>().do_blink = false;
                rare_resources_cargo_button_image.GetComponent<blinking_image>().do_blink = false;
                machinery_cargo_button_image.GetComponent<blinking_image>().do_blink = false;
                raw_materials_button_image.GetComponent<blinking_image>().do_blink = false;
                water_cargo_button_image.GetComponent<blinking_image>().do_blink = false;
                coach_seating_button_image.GetComponent<blinking_image>().do_blink = false;
                business_class_seating_button_image.GetComponent<blinking_image>().do_blink = false;
                first_class_seating_button_image.GetComponent<blinking_image>().do_blink = false;
                dilithium_crystals_button_image.GetComponent<blinking_image>().do_blink = false;
                dilithium_fuel_button_image.GetComponent<blinking_image>().do_blink = false;

                route_node_seating_rules_area_gameobject.SetActive(false);
                route_node_cargo_rules_area_gameobject.SetActive(false);
                // Cleared last so that the commit above still saw the old button index.
                which_route_stop_cargo_rules_button_selected = -5;  //reset
    }

    /// <summary>
    /// Lists the given company's routes. Only flights owned by that company and not archived get a
    /// pane, and each pane's index is the flight's position in the full flights list. For example,
    /// if the company owns flights 2, 5 and 7, the panes sit at y 0, -22 and -44 with indices 2, 5
    /// and 7.
    /// </summary>
    public void PopulateRouteScrollList(int populate_with_which_company_id_flights, bool reset_selected_to_first_in_list, bool reset_selected_to_last_in_list)
    {
        route_scrollview_y_position = 22f;
        // Tracks the last flight given a pane, so it can be selected after the loop.
        int please_select_this_flight_id = -5;
        bool set_route_selected = false;
        // Only the "last in list" flag arms set_route_selected. This also clears the route and
        // stop selection before the rebuild.
        if (reset_selected_to_last_in_list == true)
        {
            set_route_selected = true;
            which_route_selected = -5;
            which_stop_selected = -5;
        }
        
        ClearRoutesScrollview();
        for (int i = 0; i < flight_manager_link.flights.Count; i++)
        {
            if (flight_manager_link.flights[i].owning_company_id == populate_with_which_company_id_flights)
            {
                if (flight_manager_link.flights[i].flight_is_archived == false)     //for people who don't want to see their one time flights in the route window - player can still edit things though
                {
                    route_scrollview_y_position -= 22f;
                    AddIndividualRouteToScrollList(i, populate_with_which_company_id_flights);
                    please_select_this_flight_id = i;
                    // The in-loop selection fires only when set_route_selected was armed above,
                    // which needs the last-in-list flag as well as this one.
                    if (set_route_selected == true && reset_selected_to_first_in_list == true)
                    {                        
                        which_route_selected = i;
                        set_route_selected = false;
                        PopulateRouteSelectedInfo(which_route_selected);                        
                    }
                }
            }
        }

        // With the example above, flight 7 is selected and its details are shown. If the company
        // has no listed flights, the -5 check leaves the selection cleared.
        if(please_select_this_flight_id != -5 && reset_selected_to_last_in_list == true)
        {
            //IF reset to last in list is true...we want to select this flight after the list has been populated (e.g., after a new one was just added)
            which_route_selected = please_select_this_flight_id;
            PopulateRouteSelectedInfo(which_route_selected);
        }


    }

    /// <summary>
    /// Builds one route pane. It stores the flight index and a back-link to this script, so a click
    /// on the pane can call back here. It also fills in the name, stop count, ship count and
    /// lifetime profit.
    /// </summary>
    public void AddIndividualRouteToScrollList(int which_route_id, int which_company_id)
    {
        //Add one individual to the list
        GameObject newRoutePane = Instantiate(routes_scrollview_pane_prefab);
        newRoutePane.GetComponent<Route_ScrollView_Pane_Script>().which_route_index_is_this = which_route_id;
        newRoutePane.GetComponent<Route_ScrollView_Pane_Script>().route_window_script_link = this;
        newRoutePane.GetComponent<Route_ScrollView_Pane_Script>().route_pane_name_text.text = flight_manager_link.flights[which_route_id].flight_name;
        newRoutePane.GetComponent<Route_ScrollView_Pane_Script>().route_pane_stops_text.text = string.Empty + flight_manager_link.flights[which_route_id].planetoid_stops_for_this_flight.Count + " Stops";
        newRoutePane.GetComponent<Route_ScrollView_Pane_Script>().route_pane_ships_text.text = string.Empty + flight_manager_link.flights[which_route_id].ships_assigned_to_this_flight.Count + " Ships";

        // Lifetime profit is requested for the owning company and the flight index, up to the
        // simulation's current date.
        float lifetime_profit_for_flight = simulation_master_link.gameObject.GetComponent<Financial_Calculations_Script>().GetTotalProfitsForFlightForPeriod(which_company_id, which_route_id, simulation_master_link.current_date);
        // Zero and positive values show in green. Negative values show in red, with the sign moved
        // before the dollar: -1234.5 prints as "Lifetime Profit: -$1,234.50" under the "n2"
        // format.
        if (lifetime_profit_for_flight >= 0) {
            newRoutePane.GetComponent<Route_ScrollView_Pane_Script>().route_pane_lifetime_profit_text.color = Color.green;
            newRoutePane.GetComponent<Route_ScrollView_Pane_Script>().route_pane_lifetime_profit_text.text = "Lifetime Profit: $" + lifetime_profit_for_flight.ToString("n2"); 
        }
        else {
            newRoutePane.GetComponent<Route_ScrollView_Pane_Script>().route_pane_lifetime_profit_text.color=Color.red;
            newRoutePane.GetComponent<Route_ScrollView_Pane_Script>().route_pane_lifetime_profit_text.text = "Lifetime Profit: -$" + Mathf.Abs(lifetime_profit_for_flight).ToString("n2");
	} 
        
        // worldPositionStays is false, so the pane keeps its prefab layout relative to the content
        // area instead of its world position.
        newRoutePane.transform.SetParent(routes_scrollview_content_transform, false);
        // Let the prefab pane adjust to each index's y value
        newRoutePane.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, route_scrollview_y_position);
    }

    /// <summary>
    /// Fills the route detail panel for a flight index and makes it the selected route. Any rename
    /// in progress is dropped: the input field is hidden, its text is reset to the stored name and
    /// the button goes back to the edit icon.
    /// </summary>
    public void PopulateRouteSelectedInfo(int which_route_id)
    {
        
        which_route_selected = which_route_id;
        route_details_name_gameobject.GetComponent<TextMeshProUGUI>().text = flight_manager_link.flights[which_route_id].flight_name;
        edit_route_name_inputfield_gameobject.SetActive(false);
        route_details_name_gameobject.SetActive(true);
        edit_route_button_image.sprite = edit_sprite_icon;
        editing_route_name_active = false;
        edit_route_name_inputfield_gameobject.GetComponent<TMP_InputField>().text = flight_manager_link.flights[which_route_id].flight_name; 
        route_details_stops_text.text = string.Empty + flight_manager_link.flights[which_route_id].planetoid_stops_for_this_flight.Count + " Stops";
        route_details_ships_text.text = string.Empty + flight_manager_link.flights[which_route_id].ships_assigned_to_this_flight.Count + " Ships Assigned";
  
        // Profits are looked up with the flight's own owning company, not with the local company
        // id used when listing.
        float lifetime_profit_for_flight = simulation_master_link.gameObject.GetComponent<Financial_Calculations_Script>().GetTotalProfitsForFlightForPeriod(flight_manager_link.flights[which_route_id].owning_company_id, which_route_id, simulation_master_link.current_date);

        if (lifetime_profit_for_flight >= 0)
        {
            route_details_lifetime_profit_text.color = Color.green;
            route_details_lifetime_profit_text.text = "Lifetime Profit: $" + lifetime_profit_for_flight.ToString("n2");
        }
        else
        {
            route_details_lifetime_profit_text.color = Color.red;
            route_details_lifetime_profit_text.text = "Lifetime Profit: -$" + Mathf.Abs(lifetime_profit_for_flight).ToString("n2");
        }

        // The variable is reused for a second figure, taken from GetProfitsForFlightForPeriod with
        // a period argument of 360. It is shown under the "This Year's Profit" label with the same
        // green/red sign handling.
        lifetime_profit_for_flight = simulation_master_link.gameObject.GetComponent<Financial_Calculations_Script>().GetProfitsForFlightForPeriod(flight_manager_link.flights[which_route_id].owning_company_id, which_route_id, 360);
        if (lifetime_profit_for_flight >= 0)
        {
            route_details_years_profit_text.color = Color.green;
            route_details_years_profit_text.text = "This Year's Profit: $" + lifetime_profit_for_flight.ToString("n2");
        }
        else
        {
            route_details_years_profit_text.color = Color.red;
            route_details_years_profit_text.text = "This Year's Profit: -$" + Mathf.Abs(lifetime_profit_for_flight).ToString("n2");
        }

        // The detail area and delete button become visible only once a route has been filled in
        // here.
        route_detail_area_gameobject.SetActive(true);
        delete_route_gameobject.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the stop list for a route. With reset true it commits and clears the stop editor,
    /// refreshes the route details and selects the first stop. With reset false it rebuilds only
    /// the panes and keeps the current stop and cargo selection, for refreshing after an edit.
    /// </summary>
    public void PopulateRouteStopsScrollList(int which_route_id, bool reset_selected_to_first_in_list)
    {
        route_scrollview_stops_y_position = 27f;
        bool set_route_stops_selected = true;
        if (reset_selected_to_first_in_list == true)
        {
            // This runs before the route details are filled in. The clear saves any pending cargo
            // edit against the route and stop that were selected until now, then empties the stop
            // list and editors.
            ClearRouteStopsInformation();
            PopulateRouteSelectedInfo(which_route_id);
            set_route_stops_selected = true;
            // Set after the clear, which already resets it. It stays -5 when the route has no
            // stops.
            which_stop_selected = -5;
        }
        else
        {
            ClearRouteStopsScrollview();
            set_route_stops_selected = false;
        }
        // Panes are spaced 27 apart, starting at 0, in stop order.
        for (int i = 0; i < flight_manager_link.flights[which_route_id].planetoid_stops_for_this_flight.Count; i++)
        {
            route_scrollview_stops_y_position -= 27f;
            AddIndividualRouteStopToScrollList(which_route_id, i);
            // Only the first stop is selected, and only in reset mode. Its info is filled with
            // clearing on, which commits nothing because the cargo selection was already reset.
            if (set_route_stops_selected == true)
            {                
                which_stop_selected = i;
                set_route_stops_selected = false;
                PopulateRouteStopSelectedInfo(which_route_id, which_stop_selected, true);                        
            }
        }
    }

    /// <summary>
    /// Builds one stop pane. The stop index is shown as is, counting from 0. The planetoid name
    /// comes from the celestial object whose index is the stop's planetoid id, and the system label
    /// comes from the name of that object's parent transform.
    /// </summary>
    public void AddIndividualRouteStopToScrollList(int which_route_id, int which_stop_id)
    {
        //Add one individual to the list
        GameObject newStopPane = Instantiate(route_stops_scrollview_pane_prefab);
        newStopPane.GetComponent<RouteStopScroolview_Pane_Script>().which_route_stop_index_is_this = which_stop_id;
        // The stop index is put in the pane's GameObject name, so each stop's pane can be found by
        // name.
        newStopPane.name = "route_stop_pane_for_stop_" + which_stop_id;
        newStopPane.GetComponent<RouteStopScroolview_Pane_Script>().route_window_script_link = this;
        newStopPane.GetComponent<RouteStopScroolview_Pane_Script>().route_stop_number_text.text = string.Empty + which_stop_id;
        newStopPane.GetComponent<RouteStopScroolview_Pane_Script>().route_stop_planetoid_text.text = celestial_object_manager_link.celestial_objects[flight_manager_link.flights[which_route_id].planetoid_stops_for_this_flight[which_stop_id].which_planetoid_id].name;
        newStopPane.GetComponent<RouteStopScroolview_Pane_Script>().route_stop_system_text.text = celestial_object_manager_link.celestial_objects[flight_manager_link.flights[which_route_id].planetoid_stops_for_this_flight[which_stop_id].which_planetoid_id].transform.parent.name + " System";

        newStopPane.transform.SetParent(route_stops_scrollview_content_transform, false);
        // Let the prefab pane adjust to each index's y value
        newStopPane.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, route_scrollview_stops_y_position);

    }

    /// <summary>
    /// Selects a stop and shows its editing tools. Passing true commits and clears the cargo editor
    /// first, against the previously selected stop, because which_stop_selected has not changed
    /// yet. Passing false keeps the open cargo rule as it is.
    /// </summary>
    public void PopulateRouteStopSelectedInfo(int which_route_id, int which_stop_id, bool clear_selected_cargo_detail_editing)
    {
        if (clear_selected_cargo_detail_editing == true)
        {
            ClearHighlightedCargoButtonAndOptions();
        }
        else
        {
            //don't clear cargo selected, usually b/c a stop edit was just made (refresh window call)
        }

        // Assigned only after the optional clear, so that the commit above wrote to the old stop.
        which_stop_selected = which_stop_id;
        route_node_editing_tools_area_gameobject.SetActive(true);
        stop_name_text.text = string.Empty + which_stop_id + " - " + celestial_object_manager_link.celestial_objects[flight_manager_link.flights[which_route_id].planetoid_stops_for_this_flight[which_stop_id].which_planetoid_id].name;

        // The active status maps to dropdown index 0 and skip to index 1. Any other status leaves
        // the dropdown unchanged. The commit casts the dropdown index back to the enum, so this
        // mapping and that cast must agree.
        if (flight_manager_link.flights[which_route_id].planetoid_stops_for_this_flight[which_stop_id].stop_status == Constants.route_stop_status.active)
        {
            stop_status_dropdown.value = 0;
        }
        else if (flight_manager_link.flights[which_route_id].planetoid_stops_for_this_flight[which_stop_id].stop_status == Constants.route_stop_status.skip)
        {
            stop_status_dropdown.value = 1;
        }


    }

    /// <summary>
    /// Opens the editor for one cargo or seating button on the selected route and stop, both of
    /// which must be valid indices. The clear first commits the previous button's edits, then the
    /// new index is stored. Any index other than 0-5 and 7-11 (6 included) is still stored but
    /// opens no panel and loads no values.
    /// </summary>
    public void PopulateRouteStopCargoRuleInfo(int which_route_stop_cargo_selected)
    {
        ClearHighlightedCargoButtonAndOptions();

        which_route_stop_cargo_rules_button_selected = which_route_stop_cargo_selected;
        //Cargo types are 0-11, to see what cargo to edit. 6 is an error (just in case) - to record that nothing should be selected for editing
        //Also they aren't in the same group, because we have "seating" for ticket prices going to a place as another way to get income from a stop
        //PATCH: Dilithium Crystals and Dilithium Fuel are cargo
        if (which_route_stop_cargo_selected != 6)   //6 is not used b/c it is "error" value used to indicate nothing being selected.
        {
            // Cargo buttons share the cargo rules panel. The clicked button turns grey (0.75) and
            // blinks, and its label is set.
            if ((which_route_stop_cargo_selected >= 0 && which_route_stop_cargo_selected < 6) || (which_route_stop_cargo_selected >= 10 && which_route_stop_cargo_selected < 12))  //cargo options here are 0-5 and 10-11
            {
                route_node_cargo_rules_area_gameobject.SetActive(true);

                if (which_route_stop_cargo_selected == 0)
                {
                    food_cargo_button_image.color = new Color(0.75f, 0.75f, 0.75f);
                    food_cargo_button_image.GetComponent<blinking_image>().do_blink = true;
                    cargo_type_selected_text.text = "Food";
                }
                else if (which_route_stop_cargo_selected == 1)
                {
                    water_cargo_button_image.color = new Color(0.75f, 0.75f, 0.75f);
                    water_cargo_button_image.GetComponent<blinking_image>().do_blink = true;
                    cargo_type_selected_text.text = "Water";
                }
                else if (which_route_stop_cargo_selected == 2)
                {
                    goods_cargo_button_image.color = new Color(0.75f, 0.75f, 0.75f);
                    goods_cargo_button_image.GetComponent<blinking_image>().do_blink = true;
                    cargo_type_selected_text.text = "Consumer Goods";
                }
                else if (which_route_stop_cargo_selected == 3)
                {
                    raw_materials_button_image.color = new Color(0.75f, 0.75f, 0.75f);
                    raw_materials_button_image.GetComponent<blinking_image>().do_blink = true;
                    cargo_type_selected_text.text = "Raw Materials";
                }
                else if (which_route_stop_cargo_selected == 4)
                {
                    rare_resources_cargo_button_image.color = new Color(0.75f, 0.75f, 0.75f);
                    rare_resources_cargo_button_image.GetComponent<blinking_image>().do_blink = true;
                    cargo_type_selected_text.text = "Rare Resources";
                }
                else if (which_route_stop_cargo_selected == 5)
                {
                    machinery_cargo_button_image.color = new Color(0.75f, 0.75f, 0.75f);
                    machinery_cargo_button_image.GetComponent<blinking_image>().do_blink = true;
                    cargo_type_selected_text.text = "Machinery";
                }
                else if (which_route_stop_cargo_selected == 10)
                {
                    dilithium_crystals_button_image.color = new Color(0.75f, 0.75f, 0.75f);
                    dilithium_crystals_button_image.GetComponent<blinking_image>().do_blink = true;
                    cargo_type_selected_text.text = "Dilithium Crystals";
                }
                else if (which_route_stop_cargo_selected == 11)
                {
                    dilithium_fuel_button_image.color = new Color(0.75f, 0.75f, 0.75f);
                    dilithium_fuel_button_image.GetComponent<blinking_image>().do_blink = true;
                    cargo_type_selected_text.text = "Dilithium Fuel";
                }

    

                //Set editing values to be the highlighted cargo type
                delivery_options_dropdown.value = (int)flight_manager_link.flights[which_route_selected].planetoid_stops_for_this_flight[which_stop_selected].cargo_delivery_rules[which_route_stop_cargo_selected];
                pickup_options_dropdown.value = (int)flight_manager_link.flights[which_route_selected].planetoid_stops_for_this_flight[which_stop_selected].cargo_pickup_rules[which_route_stop_cargo_selected];


            }
            else if (which_route_stop_cargo_selected > 6 && which_route_stop_cargo_selected < 10)
            {
                // Seating buttons 7-9 use the seating panel and edit a ticket price instead of
                // rules.
                route_node_seating_rules_area_gameobject.SetActive(true); //seating options are 7-9


                if (which_route_stop_cargo_selected == 7)
                {
                    coach_seating_button_image.color = new Color(0.75f, 0.75f, 0.75f);
                    coach_seating_button_image.GetComponent<blinking_image>().do_blink = true;
                    cargo_type_selected_text.text = "Coach Class Seating";
                }
                else if (which_route_stop_cargo_selected == 8)
                {
                    business_class_seating_button_image.color = new Color(0.75f, 0.75f, 0.75f);
                    business_class_seating_button_image.GetComponent<blinking_image>().do_blink = true;
                    cargo_type_selected_text.text = "Business Class Seating";
                }
                else if (which_route_stop_cargo_selected == 9)
                {
                    first_class_seating_button_image.color = new Color(0.75f, 0.75f, 0.75f);
                    first_class_seating_button_image.GetComponent<blinking_image>().do_blink = true;
                    cargo_type_selected_text.text = "First Class Seating";
                }


                //Set editing values to be the highlighted cargo type
                ticket_price_text_input_field.text = string.Empty + flight_manager_link.flights[which_route_selected].planetoid_stops_for_this_flight[which_stop_selected].slot_ticket_prices_for_this_destination[which_route_stop_cargo_selected].ToString("n0");
            }
 
        }

    }
    /// <summary>
    /// Only asks the simulation to create a route for the local company. Listing and selecting it
    /// is handled elsewhere, for example by rebuilding with the last-in-list flag.
    /// </summary>
    public void NewRouteButtonPressed()
    {
        simulation_master_link.CompanyActionCreateNewRoute(Globals.local_computer_company_id);
    }


    /// <summary>
    /// Commits and closes the cargo editor before entering add-stop mode, so the pending edit is
    /// saved against the current stop.
    /// </summary>
    public void NewRouteStopButtonPressed()
    {
        ClearHighlightedCargoButtonAndOptions();
        SetCursorToAddRouteStopCursor(true);
    }

    /// <summary>
    /// Switches add-stop mode on or off. Outside VR this also swaps the mouse cursor and the
    /// on-screen help text. In VR only the simulation's mode flag changes.
    /// </summary>
    public void SetCursorToAddRouteStopCursor(bool activate)
    {
        if (simulation_master_link.game_settings_script_link.vr_mode_is_enabled == false)
        {

            if (activate == true)
            {
                // When a planet is being viewed, the planet view is left through its back button
                // and the camera is aimed at that planetoid, so stops can be picked on the map.
                // The planetoid id is read before the back call.
                if (simulation_master_link.is_planet_view_active == true)
                {
                    int which_planetoid_is_currently_being_viewed = simulation_master_link.currently_focused_planetoid_celestial_object_id;
                    simulation_master_link.monitor_camera_rig.GetComponent<Main_Game_Camera_Script>().PlanetUIBackButton();
                    simulation_master_link.monitor_camera_rig.GetComponent<RtsCamera>().LookAt = simulation_master_link.celestial_object_link.celestial_objects[which_planetoid_is_currently_being_viewed].transform.position;

                }

                simulation_master_link.adding_route_stop_mode_active = true;
                Cursor.SetCursor(AddRouteStopCursor, hotSpot, cursorMode);
                Globals.simulation_master.GetComponent<Simulation_Master>().on_screen_help_text.text = "Press Esc to Cancel...";
            }
            else
            {
                simulation_master_link.adding_route_stop_mode_active = false;
                // A null texture restores the default system cursor.
                Cursor.SetCursor(null, Vector2.zero, cursorMode);
                Globals.simulation_master.GetComponent<Simulation_Master>().on_screen_help_text.text = string.Empty;
            }
        }
        else
        {
            //VR Mode
            if (activate == true)
            {
                simulation_master_link.adding_route_stop_mode_active = true;
            }
            else
            {
                simulation_master_link.adding_route_stop_mode_active = false;
            }
        }
        
    }

    /// <summary>
    /// Deletion goes through the flight manager and only for a route the local company owns. This
    /// window is not rebuilt here.
    /// </summary>
    public void DeleteRouteButtonPressed()
    {
        if (which_route_selected != -5)
        {
            if (flight_manager_link.flights[which_route_selected].owning_company_id == Globals.local_computer_company_id)
            {
                flight_manager_link.AttemptDeleteRoute(which_route_selected, Globals.local_computer_company_id);
            }
            else
            {
                //not owner
            }
        }
        else
        {
            //no route selected - button shouldn't be visible anyway
        }
    }

    public void DeleteRouteStopButtonPressed()
    {
        if (which_route_selected != -5)
        {
            // Only the route's owner is checked here. The selected stop index is passed on as is,
            // and the flight manager performs or rejects the removal.
            if (flight_manager_link.flights[which_route_selected].owning_company_id == Globals.local_computer_company_id)
            {
                flight_manager_link.AttemptDeleteRouteStop(which_route_selected, which_stop_selected, Globals.local_computer_company_id);
                
            }
            else
            {
                //not owner
            }
        }
        else
        {
            //no route selected - button shouldn't be visible anyway
        }
    }


    /// <summary>
    /// One button toggles between editing and saving, and its icon swaps between the edit and save
    /// sprites to match.
    /// </summary>
    public void EditRouteNameButtonPressed()
    {
        if(editing_route_name_active == false)  //start editing
        {
            edit_route_name_inputfield_gameobject.SetActive(true);
            // The field starts from the label text, which is the name the cargo commit sends.
            edit_route_name_inputfield_gameobject.GetComponent<TMP_InputField>().text = route_details_name_gameobject.GetComponent<TextMeshProUGUI>().text;
            route_details_name_gameobject.SetActive(false);
            edit_route_button_image.sprite = save_sprite_icon;
            editing_route_name_active = true;
        }
        else if(editing_route_name_active == true)    //save changes
        {
            // An empty name is discarded: the old label stays and no change is sent, but the field
            // still closes.
            if(edit_route_name_inputfield_gameobject.GetComponent<TMP_InputField>().text.Length > 0)
            {
                // The label is updated before the flight manager call, so later cargo commits send
                // the new name.
                route_details_name_gameobject.GetComponent<TextMeshProUGUI>().text = edit_route_name_inputfield_gameobject.GetComponent<TMP_InputField>().text;
                flight_manager_link.AttemptRouteNameChange(which_route_selected, edit_route_name_inputfield_gameobject.GetComponent<TMP_InputField>().text);
            }

            edit_route_name_inputfield_gameobject.SetActive(false);
            route_details_name_gameobject.SetActive(true);
            edit_route_button_image.sprite = edit_sprite_icon;
            editing_route_name_active = false;
        }
    }

    /// <summary>
    /// Each display toggle sets its global flag, stores the choice under its own tag in the user
    /// settings file so it persists, and asks the flight manager to redraw its flight paths.
    /// </summary>
    public void show_flight_lines_in_galaxy_view_button_press(bool b)
    {
        Globals.show_flight_lines_in_galaxy_view = b;
        ES2.Save(b, "UserSettings.txt" + "?tag=show_flight_lines_in_galaxy_view");
        flight_manager_link.update_flight_paths = true;
    }

    public void show_flight_lines_in_system_view_button_press(bool b)
    {
        Globals.show_flight_lines_in_system_view = b;
        ES2.Save(b, "UserSettings.txt" + "?tag=show_flight_lines_in_system_view");
        flight_manager_link.update_flight_paths = true;
    }

    public void show_competition_flight_lines_button_press(bool b)
    {
        Globals.show_competition_flight_lines = b;
        ES2.Save(b, "UserSettings.txt" + "?tag=show_competition_flight_lines");
        flight_manager_link.update_flight_paths = true;
    }
}
