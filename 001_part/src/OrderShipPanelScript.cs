/*
 * Drives the ship-ordering window: it lists the ship types on sale at the current date, shows the
 * chosen type's stats, lets the player split its cargo slots among seven slot types, and places
 * the order. cargo_slot_counts is the shared state: index 0 holds unassigned slots and 1 to 7 hold
 * the assigned ones. Each adjust method only moves slots between index 0 and one type, so the sum
 * stays at the type's cargo_slots. ShipTypeSelectedPopulateInfo resets that split, redraws the
 * slot diagram and refills the planet and route dropdowns, whose option values
 * OrderShipButtonPressed later reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class OrderShipPanelScript : MonoBehaviour
{
    public Starship_Manager starship_manager_link;
    public Simulation_Master simulation_master_link;
    public Celestial_Object_Manager celestial_object_manager_link;

    /// <summary>
    /// Index into starship_manager_link.starship_types for the type on display; every populate
    /// method and the order button read it.
    /// </summary>
    public int which_ship_type_selected;

    public Image cargo_slot_assignment_panel_background = null;

    public TextMeshProUGUI ship_type_text = null;
    public TextMeshProUGUI ship_price_text = null;
    public TextMeshProUGUI ship_cargo_slots_text = null;
    public TextMeshProUGUI ship_max_impulse_speed_text = null;
    public TextMeshProUGUI ship_turnaround_time_text = null;
    public TextMeshProUGUI ship_max_warp_speed_text = null;
    public TextMeshProUGUI ship_base_fuel_usage_empty_text = null;
    public TextMeshProUGUI ship_fuel_usage_full_text = null;
    public TextMeshProUGUI fuel_used_per_ly_text = null;
    public TextMeshProUGUI max_reliability_text = null;
    public TextMeshProUGUI delivery_time_text = null;

    public TextMeshProUGUI dry_climate_controlled_slot_count_text = null;
    public TextMeshProUGUI machinery_slot_count_text = null;
    public TextMeshProUGUI dry_hopper_slot_count_text = null;
    public TextMeshProUGUI liquid_slot_count_text = null;
    public TextMeshProUGUI seating_1_slot_count_text = null;
    public TextMeshProUGUI seating_2_slot_count_text = null;
    public TextMeshProUGUI seating_3_slot_count_text = null;
    public TextMeshProUGUI empty_slot_count_text = null;

    public Image ship_image_sprite = null;

    public List<int> temp_cargo_slot_types = new List<int>();
    /// <summary>
    /// Indexed by slot type, like slot_type_icon_prefabs and the count fields: 0 is unassigned and
    /// 1 to 7 are the named types, in field order from dry climate controlled to seating 3.
    /// </summary>
    public int[] cargo_slot_counts = new int[8];

    public GameObject[] slot_type_icon_prefabs = new GameObject[8];
    public GameObject ship_order_screen_cargo_row_prefab;

    public Transform cargo_slot_assignment_panel = null;

    public GameObject order_starship_type_choice_pane_prefab;
    public Transform order_ship_panel_scrollview_content_transform;

    float ship_type_selection_new_pane_y_cursor = 0;

    public GameObject ships_window_gameobject_link;
    /// <summary>
    /// Its option values are celestial object indices, set by
    /// PopulateManufacturingPlanetsDropdownWithPlanetoids.
    /// </summary>
    public TMP_Dropdown manufacturing_planets_dropdown;
    /// <summary>
    /// Its option values are flight_id values, or -5 for No Route.
    /// </summary>
    public TMP_Dropdown route_dropdown;
    public GameObject one_time_use_textbox;

    public TextMeshProUGUI minimum_spaceport_level_text;

    public Toggle immediately_launch_ship_toggle;

    // Use this for initialization
    void Start()
    {
        ClearShipTypeSelectionScrollView();
        AddShipTypeSelectionButtonsToScrollView();
        // This needs at least one type on sale now, since GetChild(0) must be a pane that the
        // rebuild just created.
        ShipTypeSelectedPopulateInfo(order_ship_panel_scrollview_content_transform.GetChild(0).GetComponent<OrderShip_TypePaneScript>().which_ship_type_is_this);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        ClearShipTypeSelectionScrollView();
        AddShipTypeSelectionButtonsToScrollView();
        // OnEnable runs before Start on first activation, so the list is built twice then; after
        // that, each reopen rebuilds it from the current date.
        ShipTypeSelectedPopulateInfo(order_ship_panel_scrollview_content_transform.GetChild(0).GetComponent<OrderShip_TypePaneScript>().which_ship_type_is_this);

        // ShipTypeSelectedPopulateInfo above has already refilled both dropdowns, so these two
        // calls repeat that work.
        PopulateManufacturingPlanetsDropdownWithPlanetoids();
        PopulateRouteDropdownWithRoutes();
    }

    private void ClearCargoSlotAssignments()
    {
        // Puts every cargo slot of the selected type in index 0 and clears types 1 to 7.
        for (int i = 0; i < 8; i++)
        {
            if (i == 0)
            {
                cargo_slot_counts[i] = starship_manager_link.starship_types[which_ship_type_selected].cargo_slots;
            }
            else
            {
                cargo_slot_counts[i] = 0;
            }
        }
    }

    /// <summary>
    /// which_ship_type_selected is set first because the split reset, the diagram and the dropdown
    /// methods called at the end all read it rather than the parameter.
    /// </summary>
    public void ShipTypeSelectedPopulateInfo(int which_ship_type)
    {
        which_ship_type_selected = which_ship_type;

        ship_type_text.text = starship_manager_link.starship_types[which_ship_type].starship_type_name;
        // The n2 format adds group separators and two decimals in the current culture, so 1234567
        // can show as $1,234,567.00.
        ship_price_text.text = "$" + starship_manager_link.starship_types[which_ship_type].price_of_ship.ToString("n2");
        ship_cargo_slots_text.text = "" + starship_manager_link.starship_types[which_ship_type].cargo_slots;

        ship_max_impulse_speed_text.text = "" + starship_manager_link.starship_types[which_ship_type].star_system_top_speed;
        ship_turnaround_time_text.text = "" + starship_manager_link.starship_types[which_ship_type].refit_time;
        ship_max_warp_speed_text.text = "" + starship_manager_link.starship_types[which_ship_type].interstellar_speed;
        ship_base_fuel_usage_empty_text.text = "" + starship_manager_link.starship_types[which_ship_type].base_fuel_usage_escaping_gravity_per_earth_mass;
        // The full-load figure is the empty figure plus the per-occupied-slot rate times every
        // slot; for example, 2 + 0.1 * 40 slots = 6.
        ship_fuel_usage_full_text.text = "" + (starship_manager_link.starship_types[which_ship_type].base_fuel_usage_escaping_gravity_per_earth_mass + (starship_manager_link.starship_types[which_ship_type].fuel_usage_escaping_gravity_per_occupied_cargo_per_earth_mass * starship_manager_link.starship_types[which_ship_type].cargo_slots));
        max_reliability_text.text = "" + starship_manager_link.starship_types[which_ship_type].base_reliability;
        fuel_used_per_ly_text.text = "" + starship_manager_link.starship_types[which_ship_type].base_warp_fuel_usage_per_lightyear;
        delivery_time_text.text = "" + starship_manager_link.starship_types[which_ship_type].build_time;
        // Shown one higher than the stored type, so type 0 reads as 1. The planet dropdown filters
        // on smallest_spaceport_size_to_manufacture instead of this field.
        minimum_spaceport_level_text.text = "" + (starship_manager_link.starship_types[which_ship_type].smallest_spaceport_type_required + 1).ToString("n0");

        if (starship_manager_link.starship_types[which_ship_type].is_single_use_ship)
        {
            one_time_use_textbox.SetActive(true);
        }
        else
        {
            one_time_use_textbox.SetActive(false);
        }
        ship_image_sprite.sprite = starship_manager_link.starship_types[which_ship_type].starship_ui_picture;

        // The launch toggle is cleared on every type change, including the automatic one on
        // enable.
        immediately_launch_ship_toggle.isOn = false;

        ClearCargoSlotAssignments();
        PopulateCargoLayoutDiagram();
        PopulateManufacturingPlanetsDropdownWithPlanetoids();
        PopulateRouteDropdownWithRoutes();
    }

    /// <summary>
    /// Draws one icon per slot in columns of five, filled with assigned types 1 to 7 in order and
    /// unassigned slots last. The column count is cargo_slots / 5 in integer division, so only
    /// whole columns are drawn: 23 slots gives 4 columns and 20 icons.
    /// </summary>
    private void PopulateCargoLayoutDiagram()
    {
        int temp_slot_type = 1;
        int temp_slot_type_used_onto_count = 0;
        float temp_middle_seed_x = 0;
        float temp_middle_seed_y = 0;

        // Width is 30 per column plus a 20 margin; for example, 40 slots gives 8 * 30 + 20 = 260.
        cargo_slot_assignment_panel_background.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (starship_manager_link.starship_types[which_ship_type_selected].cargo_slots / 5) * 30 + 20);
        cargo_slot_assignment_panel_background.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 130);

        // Old icons are removed first, so each redraw starts from an empty panel.
        ClearCargoDiagramAssignments();

        // The starting x centres the columns: 8 columns gives (8 * -30) / 2 + 15 = -105, and the
        // last column lands at -105 + 7 * 30 = 105.
        temp_middle_seed_x = (((starship_manager_link.starship_types[which_ship_type_selected].cargo_slots / 5) * -30) / 2) + 15;


        GameObject temp_slot_icon_prefab = null;
        // There are at most 150 columns, and each column stacks five icons at y -50, -25, 0, 25
        // and 50.
        for (int i = 0; i < starship_manager_link.starship_types[which_ship_type_selected].cargo_slots / 5 && i < 150; i++)
        {
            temp_middle_seed_y = -50;
            for (int j = 0; j < 5; j++)
            {
                // When the current type's count is used up, the code steps to the next type with a
                // nonzero count, wrapping from 7 to 0. For example, counts [4,3,0,3,0,0,0,0] draw
                // three type 1 icons, three type 3 icons, then four unassigned.
                if (cargo_slot_counts[temp_slot_type] == temp_slot_type_used_onto_count)
                {
                    temp_slot_type++;

                    // The wrap keeps the index inside the eight prefabs, so unassigned (0) is
                    // reached after type 7.
                    if (temp_slot_type == 8)
                    {
                        temp_slot_type = 0;
                    }

                    while (temp_slot_type < 8 && cargo_slot_counts[temp_slot_type] == 0)
                    {
                        temp_slot_type++;

                        if (temp_slot_type == 8)
                        {
                            temp_slot_type = 0;
                        }
                    }
                    // The tally restarts for the newly chosen type.
                    temp_slot_type_used_onto_count = 0;
                }

                temp_slot_icon_prefab = Instantiate(slot_type_icon_prefabs[temp_slot_type]);

                temp_slot_icon_prefab.transform.SetParent(cargo_slot_assignment_panel);
                temp_slot_icon_prefab.transform.localPosition = new Vector2(temp_middle_seed_x, temp_middle_seed_y);

                temp_slot_type_used_onto_count++;
                temp_middle_seed_y += 25;
            }
            temp_middle_seed_x += 30;
        }

        // The count fields are refreshed on every redraw, so the adjust methods only change counts
        // and then call this method.
        PopulateCargoCountsInputBoxes();
    }

    /// <summary>
    /// Each label and the TMP_InputField two parents above it get the same count; index 0 gets a
    /// label only.
    /// </summary>
    private void PopulateCargoCountsInputBoxes()
    {
        empty_slot_count_text.text = "" + cargo_slot_counts[0];
        dry_climate_controlled_slot_count_text.text = "" + cargo_slot_counts[1];
        dry_climate_controlled_slot_count_text.transform.parent.parent.gameObject.GetComponent<TMP_InputField>().text = "" + cargo_slot_counts[1];
        machinery_slot_count_text.text = "" + cargo_slot_counts[2];
        machinery_slot_count_text.transform.parent.parent.gameObject.GetComponent<TMP_InputField>().text = "" + cargo_slot_counts[2];
        dry_hopper_slot_count_text.text = "" + cargo_slot_counts[3];
        dry_hopper_slot_count_text.transform.parent.parent.gameObject.GetComponent<TMP_InputField>().text = "" + cargo_slot_counts[3];
        liquid_slot_count_text.text = "" + cargo_slot_counts[4];
        liquid_slot_count_text.transform.parent.parent.gameObject.GetComponent<TMP_InputField>().text = "" + cargo_slot_counts[4];
        seating_1_slot_count_text.text = "" + cargo_slot_counts[5];
        seating_1_slot_count_text.transform.parent.parent.gameObject.GetComponent<TMP_InputField>().text = "" + cargo_slot_counts[5];
        seating_2_slot_count_text.text = "" + cargo_slot_counts[6];
        seating_2_slot_count_text.transform.parent.parent.gameObject.GetComponent<TMP_InputField>().text = "" + cargo_slot_counts[6];
        seating_3_slot_count_text.text = "" + cargo_slot_counts[7];
        seating_3_slot_count_text.transform.parent.parent.gameObject.GetComponent<TMP_InputField>().text = "" + cargo_slot_counts[7];
    }


    /// <summary>
    /// Lists the planetoids where the selected type can be built. Each needs a spaceport
    /// (spaceport_id not -5) of at least smallest_spaceport_size_to_manufacture, with a gate owned
    /// by the local company. Earth goes first if it qualifies; the loop adds the rest in list order
    /// and skips Earth.
    /// </summary>
    public void PopulateManufacturingPlanetsDropdownWithPlanetoids()
    {
        List<TMP_Dropdown.OptionData> temp_dropdown_list = new List<TMP_Dropdown.OptionData>();

        int smallest_spaceport_type_id = starship_manager_link.starship_types[which_ship_type_selected].smallest_spaceport_size_to_manufacture;

        manufacturing_planets_dropdown.ClearOptions();
        manufacturing_planets_dropdown.value = 0;

        //Earth
        if (celestial_object_manager_link.celestial_objects[Globals.earth_celestial_object_id].celestial_object_type == Constants.Celestial_Object_Type.planetoid
            && celestial_object_manager_link.celestial_objects[Globals.earth_celestial_object_id].GetComponent<Planetoid>().spaceport_id != -5
            && Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[Globals.earth_celestial_object_id].GetComponent<Planetoid>().spaceport_id].spaceport_type >= smallest_spaceport_type_id
            && Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.GetNumberOfGatesForCompanyAtSpaceport(Globals.local_computer_company_id, celestial_object_manager_link.celestial_objects[Globals.earth_celestial_object_id].GetComponent<Planetoid>().spaceport_id) > 0)
        {
            TMP_Dropdown.OptionData temp_planetoid = new TMP_Dropdown.OptionData();
            temp_planetoid.text = "" + celestial_object_manager_link.celestial_objects[Globals.earth_celestial_object_id].GetComponent<Planetoid>().name;
            // The option value carries the celestial object index, so the order can name the
            // planet whatever its position in the list.
            temp_planetoid.value = Globals.earth_celestial_object_id;
            temp_dropdown_list.Add(temp_planetoid);
        }

        for (int i = 0; i < celestial_object_manager_link.celestial_objects.Count; i++)
        {
            // The && chain short-circuits, so GetComponent<Planetoid> runs only on planetoids, and
            // spaceports is indexed only after the id is known not to be -5.
            if (celestial_object_manager_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid
                && i != Globals.earth_celestial_object_id
                && celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().spaceport_id != -5
                && Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().spaceport_id].spaceport_type >= smallest_spaceport_type_id
                && Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.GetNumberOfGatesForCompanyAtSpaceport(Globals.local_computer_company_id, celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().spaceport_id) > 0)
            {
                TMP_Dropdown.OptionData temp_planetoid = new TMP_Dropdown.OptionData();
                temp_planetoid.text = "" + celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().name;
                temp_planetoid.value = i;
                temp_dropdown_list.Add(temp_planetoid);
            }
        }

        // An empty list leaves no options, which OrderShipButtonPressed reports as no
        // manufacturing planet.
        manufacturing_planets_dropdown.AddOptions(temp_dropdown_list);
    }

    /// <summary>
    /// Lists the local company's unarchived flights that the selected type may fly. Types with
    /// interstellar_speed 0 get only the routes for which IsRouteInterstellar returns false. Each
    /// option's value is the flight's flight_id.
    /// </summary>
    private void PopulateRouteDropdownWithRoutes()
    {
        List<TMP_Dropdown.OptionData> temp_dropdown_list = new List<TMP_Dropdown.OptionData>();

        route_dropdown.ClearOptions();

        for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights.Count; i++)
        {
            if (Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[i].owning_company_id == Globals.local_computer_company_id)
            {
                if ((starship_manager_link.starship_types[which_ship_type_selected].interstellar_speed > 0 || (starship_manager_link.starship_types[which_ship_type_selected].interstellar_speed == 0 && !Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.IsRouteInterstellar(i))) && Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[i].flight_is_archived == false)
                {
                    TMP_Dropdown.OptionData temp_flight = new TMP_Dropdown.OptionData();
                    temp_flight.text = "" + Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[i].flight_name;
                    temp_flight.value = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[i].flight_id;
                    temp_dropdown_list.Add(temp_flight);

                }
            }
        }

        // No Route is appended last with value -5, so the list always has an entry, and -5 is what
        // the order passes when that entry is picked.
        TMP_Dropdown.OptionData temp_planetoid2 = new TMP_Dropdown.OptionData();
        temp_planetoid2.text = "No Route";
        temp_planetoid2.value = -5;
        temp_dropdown_list.Add(temp_planetoid2);

        route_dropdown.AddOptions(temp_dropdown_list);
    }

    /// <summary>
    /// Adds one pane for each type whose sales window holds today (day_to_begin_sales &lt;=
    /// current_date &lt; day_to_end_sales), in starship_types order.
    /// </summary>
    public void AddShipTypeSelectionButtonsToScrollView()
    {
        ClearShipTypeSelectionScrollView();

        // The cursor starts one step above 0 and drops by 42 before each pane, so the panes sit at
        // y 0, -42, -84 and so on.
        ship_type_selection_new_pane_y_cursor = 42;

        for (int i = 0; i < starship_manager_link.starship_types.Count; i++)
        {
            if (starship_manager_link.starship_types[i].day_to_begin_sales <= simulation_master_link.current_date && starship_manager_link.starship_types[i].day_to_end_sales > simulation_master_link.current_date)
            {
                ship_type_selection_new_pane_y_cursor -= 42;
                AddIndividualShipTypeSelectionButton(i);
            }
        }
    }

    private void AddIndividualShipTypeSelectionButton(int which_ship_type_to_add)
    {
        var new_object = Instantiate(order_starship_type_choice_pane_prefab);
        new_object.GetComponent<OrderShip_TypePaneScript>().which_ship_type_is_this = 0;
        // Passing false keeps the prefab's local layout instead of preserving its world position
        // under the new parent.
        new_object.transform.SetParent(order_ship_panel_scrollview_content_transform, false);
        new_object.name = "order_ship_type_selection_panel_" + which_ship_type_to_add;
        // The pane stores the type's index into starship_types, used when selected.
        new_object.GetComponent<OrderShip_TypePaneScript>().which_ship_type_is_this = which_ship_type_to_add;
        new_object.GetComponent<OrderShip_TypePaneScript>().ship_type_name_text.text = starship_manager_link.starship_types[which_ship_type_to_add].starship_type_name;
        new_object.GetComponent<OrderShip_TypePaneScript>().ship_price_text.text = "$" + starship_manager_link.starship_types[which_ship_type_to_add].price_of_ship.ToString();
        // The introduction date is fixed text here; it is not read from the type.
        new_object.GetComponent<OrderShip_TypePaneScript>().introduction_date_text.text = "2050";
        new_object.GetComponent<OrderShip_TypePaneScript>().ship_type_preview_image.sprite = starship_manager_link.starship_types[which_ship_type_to_add].starship_ui_picture;

        var temp_pane_transform = new_object.transform.GetComponent<RectTransform>();
        // The caller has already lowered the cursor for this pane.
        temp_pane_transform.anchoredPosition = new Vector2(0, ship_type_selection_new_pane_y_cursor);
    }

    private void ClearShipTypeSelectionScrollView()
    {
        //This is not capable of memory optimization. It just destroys all the children of the scrollable list and reconstructs it every time.

        //Loop through all the available choices in the center selection scrollable list
        for (int i = order_ship_panel_scrollview_content_transform.childCount - 1; i >= 0; i--)
        {
            Destroy(order_ship_panel_scrollview_content_transform.GetChild(i).gameObject);
        }

        // Destroy only takes effect at the end of the frame, so the children are detached now;
        // otherwise childCount and GetChild(0) right after a rebuild would still see the old
        // panes.
        order_ship_panel_scrollview_content_transform.DetachChildren();
    }

    private void ClearCargoDiagramAssignments()
    {
        //This is not capable of memory optimization. It just destroys all the children of the cargo diagram and reconstructs it every time.

        //Loop through all the slot icons in the cargo diagram
        for (int i = cargo_slot_assignment_panel.childCount - 1; i >= 0; i--)
        {
            Destroy(cargo_slot_assignment_panel.GetChild(i).gameObject);
        }

        // Detached for the same reason, so the new icons are not mixed with ones still waiting to
        // be destroyed.
        cargo_slot_assignment_panel.DetachChildren();
    }

    /// <summary>
    /// The checks run in order: money, a listed manufacturing planet, spaceport size along the
    /// chosen route, then owned gates there. The first failure shows its message, and the later
    /// checks are skipped.
    /// </summary>
    public void OrderShipButtonPressed()
    {
        if (simulation_master_link.AttemptToSpendMoney(false, Globals.local_computer_company_id, starship_manager_link.starship_types[which_ship_type_selected].price_of_ship, Constants.money_exchanged_reason.ship_purchase, false))
        {
            if (manufacturing_planets_dropdown.options.Count > 0)
            {
                if (starship_manager_link.AreAllSpaceportsOnRouteBigEnoughForStarship(which_ship_type_selected, route_dropdown.options[route_dropdown.value].value))
                {
                    if (starship_manager_link.IfGatesAreRequiredForShipAttemptingToAssignAreThereSomeOwnedByCompany(which_ship_type_selected, route_dropdown.options[route_dropdown.value].value, Globals.local_computer_company_id))
                    {
                        // Passes counts 1 to 7 as the slot split, leaving unassigned slots out.
                        // Delivery is on current_date + build_time (for example, day 100 + 30 =
                        // 130), and the planet and route option values are passed as well.
                        simulation_master_link.CompanyActionBuyShip(Globals.local_computer_company_id, which_ship_type_selected, cargo_slot_counts[1], cargo_slot_counts[2], cargo_slot_counts[3], cargo_slot_counts[4], cargo_slot_counts[5], cargo_slot_counts[6], cargo_slot_counts[7], simulation_master_link.current_date + starship_manager_link.starship_types[which_ship_type_selected].build_time, manufacturing_planets_dropdown.options[manufacturing_planets_dropdown.value].value, route_dropdown.options[route_dropdown.value].value,immediately_launch_ship_toggle.isOn);
                    }
                    else
                    {
                        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("Spaceport(s) on this route do not have a gate owned by you.");
                    }
                }
                else
                {
                    Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("Some spaceports on this route are too small for this ship");
                }
            }
            else
            {
                Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("There is no manufacturing planet selected. Perhaps you need to buy a gate?");
            }
        }
        else
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("You do not have enough cash for this ship.");
        }

        // Runs whatever the outcome above, but refreshes the owned-ship list only when the ships
        // window is open.
        if (ships_window_gameobject_link.activeSelf)
        {
            ships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateOwnedShipsList(-5, false, false, false);
        }
        else
        {
            Debug.Log("ships window is not open???  are we sure?");
        }
    }

    /// <summary>
    /// Finds the target cargo row and increases the number of assigned slots by 1
    /// </summary>
    public void IncreaseRowCargoTypeQuantityByOne(int which_slot_type)
    {
        int quantity = 1;

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            quantity=10;
        }

        // Moves the step from unassigned into the type. If fewer slots are unassigned, only those
        // move and the decline sound plays; for example, 3 unassigned with Shift held moves 3.
        if (cargo_slot_counts[0] >= quantity)
        {
            cargo_slot_counts[which_slot_type] += quantity;
            cargo_slot_counts[0] -= quantity;
        }
        else
        {
            quantity = cargo_slot_counts[0];
            cargo_slot_counts[which_slot_type] += quantity;
            cargo_slot_counts[0] -= quantity;
            // The sound also plays when nothing could move, for example with 0 unassigned.
            simulation_master_link.GetComponent<SoundManagerRelayScript>().TriggerUIDeclineSound(transform.position);
        }
        PopulateCargoLayoutDiagram();
    }

    /// <summary>
    /// Finds the target cargo row and decreases the number of assigned slots by 1
    /// </summary>
    public void DecreaseRowCargoTypeQuantity(int which_slot_type)
    {
        int quantity = 1;

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            quantity = 10;
        }

        // This mirrors the increase: it returns the step to unassigned, clamped to what the type
        // holds. For example, a type holding 4 with a step of 10 gives back 4 and plays the
        // decline sound.
        if (cargo_slot_counts[which_slot_type] >= quantity)
        {
            cargo_slot_counts[which_slot_type]-= quantity;
            cargo_slot_counts[0] += quantity;
        }
        else
        {
            quantity = cargo_slot_counts[which_slot_type];
            cargo_slot_counts[which_slot_type] -= quantity;
            cargo_slot_counts[0] += quantity;
            simulation_master_link.GetComponent<SoundManagerRelayScript>().TriggerUIDeclineSound(transform.position);
        }

        PopulateCargoLayoutDiagram();
    }

    /// <summary>
    /// Finds the target cargo row and increases the number of assigned slots by 5
    /// </summary>
    public void IncreaseRowCargoTypeQuantityByFive(int which_slot_type)
    {
        int quantity = 5;

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            quantity = 50;
        }

        // Uses the same clamping as the one-step version with a step of 5, or 50 with Shift; for
        // example, 12 unassigned with Shift held moves 12.
        if (cargo_slot_counts[0] >= quantity)
        {
            cargo_slot_counts[which_slot_type] += quantity;
            cargo_slot_counts[0] -= quantity;
        }
        else
        {
            quantity = cargo_slot_counts[0];
            cargo_slot_counts[which_slot_type] += quantity;
            cargo_slot_counts[0] -= quantity;
            simulation_master_link.GetComponent<SoundManagerRelayScript>().TriggerUIDeclineSound(transform.position);
        }
        PopulateCargoLayoutDiagram();
    }

    /// <summary>
    /// Finds the target cargo row and decreases the number of assigned slots by 5
    /// </summary>
    public void DecreaseRowCargoTypeQuantityByFive(int which_slot_type)
    {
        int quantity = 5;

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            quantity = 50;
        }

        // Clamped to the type's count like the other decreases; for example, 7 held with a step of
        // 50 returns 7.
        if (cargo_slot_counts[which_slot_type] >= quantity)
        {
            cargo_slot_counts[which_slot_type] -= quantity;
            cargo_slot_counts[0] += quantity;
        }
        else
        {
            quantity = cargo_slot_counts[which_slot_type];
            cargo_slot_counts[which_slot_type] -= quantity;
            cargo_slot_counts[0] += quantity;
            simulation_master_link.GetComponent<SoundManagerRelayScript>().TriggerUIDeclineSound(transform.position);
        }

        PopulateCargoLayoutDiagram();
    }

    /// <summary>
    /// Maps slot types 1 to 7 to their count labels, in the same order as cargo_slot_counts.
    /// </summary>
    public TextMeshProUGUI GetQtyTextBoxForSlotType(int which_slot_type)
    {
        if (which_slot_type == 1)
        {
            return dry_climate_controlled_slot_count_text;
        }
        else if (which_slot_type == 2)
        {
            return machinery_slot_count_text;
        }
        else if (which_slot_type == 3)
        {
            return dry_hopper_slot_count_text;
        }
        else if (which_slot_type == 4)
        {
            return liquid_slot_count_text;
        }
        else if (which_slot_type == 5)
        {
            return seating_1_slot_count_text;
        }
        else if (which_slot_type == 6)
        {
            return seating_2_slot_count_text;
        }
        else if (which_slot_type == 7)
        {
            return seating_3_slot_count_text;
        }
        else
        {
            // Any other value, including 0, logs an error and falls back to type 7's label.
            Debug.LogError("wiwnelwkj");
            return seating_3_slot_count_text;
        }
    }

    /// <summary>
    /// Applies a typed count by moving the difference between the type and unassigned, clamped both
    /// ways. For example, if the type holds 2 and 5 are unassigned, typing 10 asks for 8 and gets
    /// 5. The type ends at 7, which the redraw writes back into the field.
    /// </summary>
    public void ChangedRowCargoTypeQuantityViaInputBox(int which_slot_type)
    {
        TextMeshProUGUI text_to_get_info_from = GetQtyTextBoxForSlotType(which_slot_type);
        int temp_int = 0;
        int change_quantity = 0;
        // Reads the input field two parents above the label, the same field
        // PopulateCargoCountsInputBoxes writes.
        bool success = int.TryParse(text_to_get_info_from.transform.parent.parent.gameObject.GetComponent<TMP_InputField>().text, out temp_int);

        if (success)
        {
            change_quantity = temp_int - cargo_slot_counts[which_slot_type];

            if (change_quantity > 0)
            {
                if (cargo_slot_counts[0] < change_quantity)
                {
                    change_quantity = cargo_slot_counts[0];
                }

                cargo_slot_counts[which_slot_type] += change_quantity;
                cargo_slot_counts[0] -= change_quantity;
            }
            else if(change_quantity<0)
            {
                // A negative entry is clamped too: typing -3 when the type holds 2 asks to remove
                // 5, removes 2 and leaves 0.
                change_quantity = Mathf.Abs(change_quantity);

                if (cargo_slot_counts[which_slot_type] < change_quantity)
                {
                    change_quantity = cargo_slot_counts[which_slot_type];
                }

                cargo_slot_counts[which_slot_type] -= change_quantity;
                cargo_slot_counts[0] += change_quantity;
            }
        }
        else
        {
            // Text that does not parse plays the decline sound and restores the label and field to
            // the current count.
            simulation_master_link.GetComponent<SoundManagerRelayScript>().TriggerUIDeclineSound(transform.position);
            text_to_get_info_from.text = "" + cargo_slot_counts[which_slot_type];
            text_to_get_info_from.transform.parent.parent.gameObject.GetComponent<TMP_InputField>().text = "" + cargo_slot_counts[which_slot_type];
        }

        PopulateCargoLayoutDiagram();
    }
}
