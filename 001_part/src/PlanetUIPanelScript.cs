/*
 * Drives the planet detail panel. Every frame it reads the currently focused planetoid from the
 * simulation master and rewrites its name, statistics, production balances, storage, hangar
 * contents and cargo demand graph, along with the colonize and upgrade buttons, the conditions
 * list and the reputation tooltip. Whether a Spaceport component is found on the planetoid decides
 * which spaceport widgets are shown. On enable it rebuilds a grid of waiting-passenger icons,
 * which call back into the highlight and tooltip methods, and it clears any selected surface
 * building. Selecting a surface building fills up to nine build buttons with actions that suit its
 * type and owner, and PopulateTextOnBuildButtons then writes their labels, prices, sprites and
 * tooltips.
 */
using UnityEngine;
using TMPro; 
using ModelShark;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Nearly all public fields are scene references set in the inspector. The methods read live
/// simulation data through Globals.simulation_master on each call instead of caching it, so every
/// refresh reflects the current simulation state.
/// </summary>
public class PlanetUIPanelScript : MonoBehaviour {
    /// <summary>
    /// These detail labels are stored as GameObjects, and their TextMeshProUGUI component is
    /// fetched on every write in UpdateUIPanel. Each one must carry that component, or the refresh
    /// throws before the rest of the panel is drawn.
    /// </summary>
    public GameObject planet_name_text;
    public GameObject population_text;
    public GameObject development_text;
    public GameObject habitibility_text;
    public GameObject water_availability_text;
    public GameObject dilithium_crystals_availability_text;
    public GameObject planetoid_size_text;
    public GameObject rare_resources_availability_text;
    public GameObject raw_materials_availability_text;
    public GameObject machinery_installed_text;
    public GameObject company_reputation_text;

    /// <summary>
    /// Start initializes these chart objects. The cargo demand graph needs at least two line
    /// series, with points 0 to 11 in series 0 and points 9 to 11 in series 1, because
    /// UpdateUIPanel writes those slots directly by index.
    /// </summary>
    public GameObject spaceport_pie_graph;
    public GameObject spaceport_none_text;
    public GameObject cargo_demands_bar_graph;
    public GameObject waiting_cargo_bar_graph;
    public GameObject stored_cargo_bar_graph;

    /// <summary>
    /// UpdateUIPanel turns these on or off on each refresh, depending on whether the focused
    /// planetoid has a spaceport. colony_founded_by_text_gameobject also needs a TextMeshProUGUI,
    /// because SetColonyFoundedByText writes through it.
    /// </summary>
    public GameObject build_colony_button;
    public GameObject upgrade_spaceport_button;
    public GameObject colony_founded_by_text_gameobject;
    public TextMeshProUGUI spaceport_type_text;

    /// <summary>
    /// One confirmation dialog serves both colonizing and upgrading. The two button handlers set
    /// its target planetoid and its mode flag before showing it.
    /// </summary>
    public GameObject confirm_colonize_dialog_box;

    public GameObject stored_waiting_cargo_list_gameobject;

    public GameObject waiting_passengers_box_gameobject;

    /// <summary>
    /// Each production label shows weekly production minus weekly usage. Each needs a
    /// TooltipTrigger, because UpdateUIPanel writes a production and consumption breakdown into it
    /// on every refresh.
    /// </summary>
    public TextMeshProUGUI food_production_text;
    public TextMeshProUGUI water_production_text;
    public TextMeshProUGUI dilithium_crystals_production_text;
    public TextMeshProUGUI dilithium_fuel_production_text;
    public TextMeshProUGUI goods_production_text;
    public TextMeshProUGUI raw_materials_production_text;
    public TextMeshProUGUI rare_resources_production_text;
    public TextMeshProUGUI machinery_production_text;
    public TextMeshProUGUI refugees_production_text;

    public TextMeshProUGUI food_consumption_text;
    public TextMeshProUGUI water_consumption_text;
    public TextMeshProUGUI dilithium_crystals_consumption_text;
    public TextMeshProUGUI dilithium_fuel_consumption_text;
    public TextMeshProUGUI goods_consumption_text;
    public TextMeshProUGUI raw_materials_consumption_text;
    public TextMeshProUGUI rare_resources_consumption_text;
    public TextMeshProUGUI machinery_consumption_text;
    public TextMeshProUGUI refugees_consumption_text;


    /// <summary>
    /// The waiting labels show the planetoid's own stored amounts, rewritten every refresh with the
    /// "n" format.
    /// </summary>
    public TextMeshProUGUI food_waiting_text;
    public TextMeshProUGUI water_waiting_text;
    public TextMeshProUGUI dilithium_crystals_waiting_text;
    public TextMeshProUGUI dilithium_fuel_waiting_text;
    public TextMeshProUGUI goods_waiting_text;
    public TextMeshProUGUI raw_materials_waiting_text;
    public TextMeshProUGUI rare_resources_waiting_text;
    public TextMeshProUGUI machinery_waiting_text;
    public TextMeshProUGUI refugees_waiting_text;

    /// <summary>
    /// The hangar labels show the local company's entries in the spaceport's spaceport_hangars
    /// array. They are only rewritten while a spaceport exists, and the refugee label is always set
    /// to "--".
    /// </summary>
    public TextMeshProUGUI food_hangar_text;
    public TextMeshProUGUI water_hangar_text;
    public TextMeshProUGUI dilithium_crystals_hangar_text;
    public TextMeshProUGUI dilithium_fuel_hangar_text;
    public TextMeshProUGUI goods_hangar_text;
    public TextMeshProUGUI raw_materials_hangar_text;
    public TextMeshProUGUI rare_resources_hangar_text;
    public TextMeshProUGUI machinery_hangar_text;
    public TextMeshProUGUI refugees_hangar_text;

    /// <summary>
    /// Receives one dash-prefixed line per condition or subsidy that targets the shown planetoid.
    /// It is emptied and rebuilt on every refresh.
    /// </summary>
    public TextMeshProUGUI current_subsidies_and_conditions_text;

    /// <summary>
    /// Starts at -5 and is overwritten with the focused planetoid id at the top of every
    /// UpdateUIPanel call. The button handlers, the reputation tooltip, the mine output figures and
    /// the sell price all read the value stored by the last refresh.
    /// </summary>
    public int planet_id = -5;

    /// <summary>
    /// The passenger grid is 51 columns by 22 rows, so at most 51 × 22 = 1122 icons are shown.
    /// Waiting passengers beyond that count get no icon.
    /// </summary>
    private const int passenger_box_columns_of_icons = 51;
    private const int passenger_box_rows_of_icons = 22;

    /// <summary>
    /// Each instance must carry Waiting_Passenger_UI_box_Script, because
    /// RebuildPassengersWaitingBox reads and fills it. New icons are parented under
    /// waiting_passengers_square.
    /// </summary>
    public GameObject passenger_box_icon_prefab;
    public Transform waiting_passengers_square;

    /// <summary>
    /// Holds exactly the icons made by the last rebuild, in passengers_waiting order. The list lets
    /// them be destroyed on the next rebuild and recolored by the highlight methods.
    /// </summary>
    public List<Waiting_Passenger_UI_box_Script> waiting_passenger_ui_boxes = new List<Waiting_Passenger_UI_box_Script>();

    /// <summary>
    /// A single shared tooltip object. ShowWaitingPassengerTooltip moves it to the hovered icon and
    /// fills it; HideWaitingPassengerTooltip switches it off.
    /// </summary>
    public GameObject passenger_waiting_tooltip;

    /// <summary>
    /// PopulateTextOnBuildButtons places these sprites on the build buttons, one per size for each
    /// building kind that shows an image.
    /// </summary>
    public Sprite image_small_office;
    public Sprite image_medium_office;
    public Sprite image_large_office;

    public Sprite image_small_maintenance;
    public Sprite image_medium_maintenance;
    public Sprite image_large_maintenance;

    public Sprite image_small_taxi;
    public Sprite image_medium_taxi;
    public Sprite image_large_taxi;

    public Sprite image_small_security;
    public Sprite image_medium_security;
    public Sprite image_large_security;

    public Sprite image_small_rare_resources_mine;
    public Sprite image_large_rare_resources_mine;

    public Sprite image_small_machinery_factory;
    public Sprite image_large_machinery_factory;

    public Sprite image_small_dilithium_crystal_mine;
    public Sprite image_large_dilithium_crystal_mine;

    public Sprite image_small_dilithium_refinery;
    public Sprite image_large_dilithium_refinery;

    /// <summary>
    /// Shown on both the demolish button and the sell-to-authorities button.
    /// </summary>
    public Sprite image_bulldozer;

    /// <summary>
    /// Index of the chosen surface building on the planetoid, or -5 when none is selected.
    /// PopulateTextOnBuildButtons reads it to price the sell option, so it must be set before that
    /// method runs.
    /// </summary>
    public int surface_building_selected = -5;

    /// <summary>
    /// For an empty cell, slots 0 to 4 hold fixed choices and slots 5 to 7 hold optional ones. Slot
    /// 8 is kept for the sell option, so the array needs at least nine assigned buttons.
    /// </summary>
    public GameObject[] build_buttons = new GameObject[9];

    // Use this for initialization
    void Start () {
        // Each graph is initialized once here, before the first Update writes point values into
        // its series.
        spaceport_pie_graph.GetComponent<WMG_Pie_Graph>().Init();
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().Init();
        waiting_cargo_bar_graph.GetComponent<WMG_Axis_Graph>().Init();
        stored_cargo_bar_graph.GetComponent<WMG_Axis_Graph>().Init();
    }

    // Update is called once per frame
    void Update () {
        // The whole panel is rebuilt from simulation data every frame while it is enabled, so it
        // needs no change notifications. The passenger grid is the exception: it is rebuilt only
        // in OnEnable.
        UpdateUIPanel();
    }

    /// <summary>
    /// Runs on every enable; in Unity it runs before Start on the first one. Rebuilding the
    /// passenger grid here takes a fresh snapshot of waiting passengers each time the panel opens.
    /// Clearing the surface selection hides any build buttons left over from an earlier planetoid.
    /// </summary>
    void OnEnable()
    {
        RebuildPassengersWaitingBox();
        ClearSelectedSurfaceBuilding();
    }

    /// <summary>
    /// Refreshes every widget from the focused planetoid. It resolves the planetoid and its list
    /// index, fills the fixed statistics, and branches on spaceport presence to set buttons and
    /// graphs. It then writes the demand graph, production balances with their tooltips, storage
    /// and hangar amounts, and finally the conditions list and the reputation tooltip.
    /// </summary>
    public void UpdateUIPanel()
    {
        // The focused id is stored in planet_id so that the button handlers and tooltip code later
        // act on the same planetoid the panel shows.
        planet_id = (int)Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_planetoid_celestial_object_id;
        //now, pull data from the selected planetoid and its associated spaceport and populate the right UI portions
        int needed_planet_index = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindCelestialObjectIndexFromID(planet_id);
        // FindCelestialObjectIndexFromID turns the id into a list index, and every read in this
        // method goes through that index. The Planetoid component is kept in a local so the long
        // lookup chain runs only once.
        Planetoid stored_planet_which_is_selected = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[needed_planet_index].gameObject.GetComponent<Planetoid>();
        planet_name_text.GetComponent<TextMeshProUGUI>().text = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[needed_planet_index].name;
        // "n0" gives a whole number with group separators, so 1234567 shows as 1,234,567. "p4"
        // multiplies by 100 and keeps four decimals, so a development of 0.0123 shows as 1.2300 %.
        // The "p2" availability fields below work the same way with two decimals.
        population_text.GetComponent<TextMeshProUGUI>().text = "Population: " + stored_planet_which_is_selected.population.ToString("n0");
        development_text.GetComponent<TextMeshProUGUI>().text = "Development Level: " + stored_planet_which_is_selected.development.ToString("p4");
        habitibility_text.GetComponent<TextMeshProUGUI>().text = "Habitibility: " + stored_planet_which_is_selected.habitibility.ToString("p2");
        water_availability_text.GetComponent<TextMeshProUGUI>().text = "Water Availability: " + stored_planet_which_is_selected.water_availability.ToString("p2");
        rare_resources_availability_text.GetComponent<TextMeshProUGUI>().text = "Rare Resources Availability: " + stored_planet_which_is_selected.rare_resources_availability.ToString("p2");
        // Installed machinery is shown against a fixed 4000 written into the label, so 1500
        // installed reads "1,500/4,000".
        machinery_installed_text.GetComponent<TextMeshProUGUI>().text = "Machinery: " + stored_planet_which_is_selected.machinery_amount.ToString("n0") + "/" + 4000f.ToString("n0");
        raw_materials_availability_text.GetComponent<TextMeshProUGUI>().text = "Raw Materials Availability: " + stored_planet_which_is_selected.raw_materials_availability.ToString("p2");
        // The planetoid's spawned_radius is shown with one decimal.
        planetoid_size_text.GetComponent<TextMeshProUGUI>().text = "Planetoid Size: " + stored_planet_which_is_selected.spawned_radius.ToString("n1");
        // Reputation is indexed by the local company id, so only the player's own standing appears
        // on the label. PopulateCompanyReputationTooltip lists every company in the tooltip.
        company_reputation_text.GetComponent<TextMeshProUGUI>().text = "Company Reputation: " + stored_planet_which_is_selected.local_company_reputation[Globals.local_computer_company_id].ToString("p3");

        dilithium_crystals_availability_text.GetComponent<TextMeshProUGUI>().text = "Dilithium Crystal Availability: " + stored_planet_which_is_selected.dilithium_crystal_availability.ToString("p2");
        
        // Spaceport presence is decided by whether a Spaceport component exists on the planetoid
        // object or on any of its children. This null check picks which of the two branches below
        // sets up the panel.
        Spaceport stored_spaceport_ref = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[needed_planet_index].gameObject.GetComponentInChildren<Spaceport>();
        
        if (stored_spaceport_ref == null)
        {
            //no spaceport present, do not populate spaceport data on UI panel
            //and show the build spaceport button
            spaceport_pie_graph.SetActive(false);
            // With no spaceport, a placeholder text replaces the pie graph and the type label, and
            // a colony button may be offered instead.
            spaceport_none_text.SetActive(true);
            spaceport_type_text.gameObject.SetActive(false);
            //investigate the type of planetoid
            if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.planetoid_types[stored_planet_which_is_selected.planetoid_type].is_gas_giant == false 
                && stored_planet_which_is_selected.population < 1000L)
            {
                //only surface planets without a large population and without a spaceport can be colonized
                if (stored_planet_which_is_selected.transform.parent.GetComponent<Star>().celestial_object_id == Globals.sol_celestial_object_id)
                {
                    //this planet is in the sol system, so allow colonization
                    build_colony_button.SetActive(true);
                }
                else
                {
                    //this planet is not in the sol system, so only allow colonization once the sales date is reached
                    if (Globals.simulation_master.GetComponent<Simulation_Master>().current_date >= Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[7].day_to_begin_sales)
                        {
                            // Colonizing needs a planetoid that is not a gas giant and has fewer
                            // than 1000 people. It must also either orbit a Star whose id equals
                            // Globals.sol_celestial_object_id, or the current_date must be at or
                            // past day_to_begin_sales of starship_types[7]. For example, a rocky
                            // planetoid of population 999 around another star gets the button from
                            // that sales day on.
                            build_colony_button.SetActive(true);
                        }
                        else
                        {
                            // Before that day the button stays hidden, even though the planetoid
                            // otherwise qualifies.
                            build_colony_button.SetActive(false);
                        }
                    }
                }
                else
                {             
                // Gas giants, and planetoids with 1000 or more people, get no colony button in
                // this code.
                build_colony_button.SetActive(false);
            }
            // All widgets that depend on a spaceport are switched off here, including the cargo
            // lists and the passenger grid.
            upgrade_spaceport_button.SetActive(false);
            cargo_demands_bar_graph.SetActive(false);
            stored_cargo_bar_graph.SetActive(false);
            waiting_cargo_bar_graph.SetActive(false);
            colony_founded_by_text_gameobject.SetActive(false);
            stored_waiting_cargo_list_gameobject.SetActive(false);
            waiting_passengers_box_gameobject.SetActive(false);
        }
        else
        {
            // With a spaceport present, the placeholder and the colony button are hidden and the
            // type label is shown.
            spaceport_pie_graph.SetActive(true);
            spaceport_none_text.SetActive(false);
            build_colony_button.SetActive(false);
            spaceport_type_text.gameObject.SetActive(true);
            // The spaceport is looked up by the planetoid's spaceport_id in the manager's list,
            // not through the component found above. The label shows the type name plus a 1-based
            // level, so spaceport_type 0 reads "(1)" and type 2 reads "(3)".
            spaceport_type_text.text = "" + Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceport_types[Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[stored_planet_which_is_selected.spaceport_id].spaceport_type].spaceport_type_name + 
                " (" + (Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[stored_planet_which_is_selected.spaceport_id].spaceport_type + 1) + ")";
            // The upgrade button is shown by comparing the current spaceport type against the
            // highest spaceport type index.
            if (Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[stored_planet_which_is_selected.spaceport_id].spaceport_type < Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceport_types.Count - 1)
            {
                // For example, with four spaceport types (indices 0 to 3), type 2 shows the
                // upgrade button and type 3 hides it.
                upgrade_spaceport_button.SetActive(true);
            }
            else
            {
                upgrade_spaceport_button.SetActive(false);
            }
            // This makes the demand graph, founder label, cargo list and passenger grid visible.
            // The spaceport manager then refills the pie graph from the Spaceport component found
            // above.
            cargo_demands_bar_graph.SetActive(true);            
            colony_founded_by_text_gameobject.SetActive(true);
            stored_waiting_cargo_list_gameobject.SetActive(true);
            waiting_passengers_box_gameobject.SetActive(true);
            // SetColonyFoundedByText finds the spaceport again through planet_id, which was set at
            // the top of this call, so both lookups refer to the same planetoid.
            SetColonyFoundedByText();
            //populate the pie graph
            Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.UpdateStaceportPieGraph(stored_spaceport_ref, spaceport_pie_graph.GetComponent<WMG_Pie_Graph>());
        }

        //now update the cargo demands bar graph
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[0] = new Vector2(0, (float)stored_planet_which_is_selected.visible_food_demand_supply);
        // Series 0 holds one bar per cargo or passenger kind, at x positions 0 to 11. Combined
        // demand/supply values are plotted as they come. The supply-only figures for dilithium
        // fuel and refugees are negated so they plot below the axis: a refugee supply of 30
        // becomes a bar at -30.
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[1] = new Vector2(1, (float)stored_planet_which_is_selected.visible_water_demand_supply);
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[2] = new Vector2(2, (float)stored_planet_which_is_selected.visible_consumer_goods_demand_supply);
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[3] = new Vector2(3, (float)stored_planet_which_is_selected.visible_raw_materials_demand_supply);
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[4] = new Vector2(4, (float)stored_planet_which_is_selected.visible_rare_resources_demand_supply);
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[5] = new Vector2(5, (float)stored_planet_which_is_selected.visible_machinery_demand_supply);
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[6] = new Vector2(6, (float)stored_planet_which_is_selected.visible_dilithium_crystal_demand_supply);
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[7] = new Vector2(7, (float)-stored_planet_which_is_selected.visible_dilithium_fuel_supply);
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[8] = new Vector2(8, (float)-stored_planet_which_is_selected.visible_refugee_supply);
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[9] = new Vector2(9, (float)stored_planet_which_is_selected.visible_tourist_demand);
        // For tourists, business travellers and colonists, demand stays in series 0 and negated
        // supply goes into series 1 at the same x. Each of those positions therefore shows an
        // upward demand bar next to a downward supply bar.
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[1].GetComponent<WMG_Series>().pointValues[9] = new Vector2(9, (float)-stored_planet_which_is_selected.visible_tourist_supply);
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[10] = new Vector2(10, (float)stored_planet_which_is_selected.visible_business_demand);
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[1].GetComponent<WMG_Series>().pointValues[10] = new Vector2(10, (float)-stored_planet_which_is_selected.visible_business_supply);
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[11] = new Vector2(11, (float)stored_planet_which_is_selected.visible_colonist_demand);
        cargo_demands_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[1].GetComponent<WMG_Series>().pointValues[11] = new Vector2(11, (float)-stored_planet_which_is_selected.visible_colonist_supply);


        // update the resource supply and demand bit
        if (stored_planet_which_is_selected.food_weekly_production - stored_planet_which_is_selected.food_weekly_usage >= 0)
        {
            // The net weekly balance is production minus usage. A balance of zero or more gets the
            // positive rich-text color and an explicit plus sign; a deficit relies on the number's
            // own minus sign. For example, production 12.5 and usage 15 give -2.5, shown as
            // "-2.50" in the negative color, while equal values show "+0.00".
            dilithium_crystals_production_text.color = new Color(0.611f, 1f, 0.71f);
            food_production_text.text = "<color=#9CFFB5>+" + (stored_planet_which_is_selected.food_weekly_production - stored_planet_which_is_selected.food_weekly_usage).ToString("n2") + "</color>";
        }
        else
        {
            dilithium_crystals_production_text.color = new Color(1f, 0.62f, 0.62f);
            food_production_text.text = "<color=#FF9E9E>" + (stored_planet_which_is_selected.food_weekly_production - stored_planet_which_is_selected.food_weekly_usage).ToString("n2") + "</color>";
        }
        // The tooltip splits the net figure into its two parts: production with a plus sign and
        // usage with a minus sign, written into the trigger's "Details" field.
        food_production_text.GetComponent<TooltipTrigger>().SetText("Details", "\n<color=#C1DAE8><b>Production:</b> </color><color=#9CFFB5>+" + stored_planet_which_is_selected.food_weekly_production.ToString("n2") +
            "\n</color><color=#C1DAE8><b>Consumption:</b> </color><color=#FF9E9E>-" + stored_planet_which_is_selected.food_weekly_usage.ToString("n2") + "</color>");

        // Water follows the same balance and tooltip pattern as food.
        if (stored_planet_which_is_selected.water_weekly_production - stored_planet_which_is_selected.water_weekly_usage >= 0)
        {
            dilithium_crystals_production_text.color = new Color(0.611f, 1f, 0.71f);
            water_production_text.text = "<color=#9CFFB5>+" + (stored_planet_which_is_selected.water_weekly_production - stored_planet_which_is_selected.water_weekly_usage).ToString("n2") + "</color>";
        }
        else
        {
            dilithium_crystals_production_text.color = new Color(1f, 0.62f, 0.62f);
            water_production_text.text = "<color=#FF9E9E>" + (stored_planet_which_is_selected.water_weekly_production - stored_planet_which_is_selected.water_weekly_usage).ToString("n2") + "</color>";
        }
        water_production_text.GetComponent<TooltipTrigger>().SetText("Details", "\n<color=#C1DAE8><b>Production:</b> </color><color=#9CFFB5>+" + stored_planet_which_is_selected.water_weekly_production.ToString("n2") +
            "\n</color><color=#C1DAE8><b>Consumption:</b> </color><color=#FF9E9E>-" + stored_planet_which_is_selected.water_weekly_usage.ToString("n2") + "</color>");

        // Dilithium crystals use the same production-minus-usage balance and tooltip layout.
        if (stored_planet_which_is_selected.dilithium_crystal_weekly_production - stored_planet_which_is_selected.dilithium_crystal_weekly_usage >= 0)
        {
            dilithium_crystals_production_text.color = new Color(0.611f, 1f, 0.71f);
            dilithium_crystals_production_text.text = "<color=#9CFFB5>+" + (stored_planet_which_is_selected.dilithium_crystal_weekly_production - stored_planet_which_is_selected.dilithium_crystal_weekly_usage).ToString("n2") + "</color>";
        }
        else
        {
            dilithium_crystals_production_text.color = new Color(1f, 0.62f, 0.62f);
            dilithium_crystals_production_text.text = "<color=#FF9E9E>" + (stored_planet_which_is_selected.dilithium_crystal_weekly_production - stored_planet_which_is_selected.dilithium_crystal_weekly_usage).ToString("n2") + "</color>";
        }
        dilithium_crystals_production_text.GetComponent<TooltipTrigger>().SetText("Details", "\n<color=#C1DAE8><b>Production:</b> </color><color=#9CFFB5>+" + stored_planet_which_is_selected.dilithium_crystal_weekly_production.ToString("n2") + 
            "\n</color><color=#C1DAE8><b>Consumption:</b> </color><color=#FF9E9E>-" + stored_planet_which_is_selected.dilithium_crystal_weekly_usage.ToString("n2") + "</color>");

        // Fuel, machinery and refugees have no usage figure here. Their label is the production
        // value with a plus sign prefixed, and the tooltip shows "--" for consumption.
        dilithium_fuel_production_text.text = "+" + stored_planet_which_is_selected.dilithium_fuel_weekly_production.ToString("n2");
        dilithium_fuel_production_text.GetComponent<TooltipTrigger>().SetText("Details", "\n<color=#C1DAE8><b>Production:</b> </color><color=#9CFFB5>+" + stored_planet_which_is_selected.dilithium_fuel_weekly_production.ToString("n2") +
            "\n</color><color=#C1DAE8><b>Consumption:</b> </color><color=#FF9E9E>--</color>");

        // Consumer goods, raw materials and rare resources below repeat the same balance pattern.
        if (stored_planet_which_is_selected.consumer_goods_weekly_production - stored_planet_which_is_selected.consumer_goods_weekly_usage >= 0)
        {
            dilithium_crystals_production_text.color = new Color(0.611f, 1f, 0.71f);
            goods_production_text.text = "<color=#9CFFB5>+" + (stored_planet_which_is_selected.consumer_goods_weekly_production - stored_planet_which_is_selected.consumer_goods_weekly_usage).ToString("n2") + "</color>";
        }
        else
        {
            dilithium_crystals_production_text.color = new Color(1f, 0.62f, 0.62f);
            goods_production_text.text = "<color=#FF9E9E>" + (stored_planet_which_is_selected.consumer_goods_weekly_production - stored_planet_which_is_selected.consumer_goods_weekly_usage).ToString("n2") + "</color>";
        }
        goods_production_text.GetComponent<TooltipTrigger>().SetText("Details", "\n<color=#C1DAE8><b>Production:</b> </color><color=#9CFFB5>+" + stored_planet_which_is_selected.consumer_goods_weekly_production.ToString("n2") +
            "\n</color><color=#C1DAE8><b>Consumption:</b> </color><color=#FF9E9E>-" + stored_planet_which_is_selected.consumer_goods_weekly_usage.ToString("n2") + "</color>");

        if (stored_planet_which_is_selected.raw_materials_weekly_production - stored_planet_which_is_selected.raw_materials_weekly_usage >= 0)
        {
            dilithium_crystals_production_text.color = new Color(0.611f, 1f, 0.71f);
            raw_materials_production_text.text = "<color=#9CFFB5>+" + (stored_planet_which_is_selected.raw_materials_weekly_production - stored_planet_which_is_selected.raw_materials_weekly_usage).ToString("n2") + "</color>";
        }
        else
        {
            dilithium_crystals_production_text.color = new Color(1f, 0.62f, 0.62f);
            raw_materials_production_text.text = "<color=#FF9E9E>" + (stored_planet_which_is_selected.raw_materials_weekly_production - stored_planet_which_is_selected.raw_materials_weekly_usage).ToString("n2") + "</color>";
        }
        raw_materials_production_text.GetComponent<TooltipTrigger>().SetText("Details", "\n<color=#C1DAE8><b>Production:</b> </color><color=#9CFFB5>+" + stored_planet_which_is_selected.raw_materials_weekly_production.ToString("n2") +
            "\n</color><color=#C1DAE8><b>Consumption:</b> </color><color=#FF9E9E>-" + stored_planet_which_is_selected.raw_materials_weekly_usage.ToString("n2") + "</color>");

        if (stored_planet_which_is_selected.rare_resources_weekly_production - stored_planet_which_is_selected.rare_resources_weekly_usage >= 0)
        {
            dilithium_crystals_production_text.color = new Color(0.611f, 1f, 0.71f);
            rare_resources_production_text.text = "<color=#9CFFB5>+" + (stored_planet_which_is_selected.rare_resources_weekly_production - stored_planet_which_is_selected.rare_resources_weekly_usage).ToString("n2") + "</color>";
        }
        else
        {
            dilithium_crystals_production_text.color = new Color(1f, 0.62f, 0.62f);
            rare_resources_production_text.text = "<color=#FF9E9E>" + (stored_planet_which_is_selected.rare_resources_weekly_production - stored_planet_which_is_selected.rare_resources_weekly_usage).ToString("n2") + "</color>";
        }
        rare_resources_production_text.GetComponent<TooltipTrigger>().SetText("Details", "\n<color=#C1DAE8><b>Production:</b> </color><color=#9CFFB5>+" + stored_planet_which_is_selected.rare_resources_weekly_production.ToString("n2") +
            "\n</color><color=#C1DAE8><b>Consumption:</b> </color><color=#FF9E9E>-" + stored_planet_which_is_selected.rare_resources_weekly_usage.ToString("n2") + "</color>");

        // Machinery shows production only, like dilithium fuel.
        machinery_production_text.text = "+" + stored_planet_which_is_selected.machinery_weekly_production.ToString("n2");
        machinery_production_text.GetComponent<TooltipTrigger>().SetText("Details", "\n<color=#C1DAE8><b>Production:</b> </color><color=#9CFFB5>+" + stored_planet_which_is_selected.machinery_weekly_production.ToString("n2") +
            "\n</color><color=#C1DAE8><b>Consumption:</b> </color><color=#FF9E9E>--</color>");

        // The refugee figure shown as production is the planetoid's refugee_supply value.
        refugees_production_text.text = "+" + stored_planet_which_is_selected.refugee_supply.ToString("n2");
        refugees_production_text.GetComponent<TooltipTrigger>().SetText("Details", "\n<color=#C1DAE8><b>Production:</b> </color><color=#9CFFB5>+" + stored_planet_which_is_selected.refugee_supply.ToString("n2") +
            "\n</color><color=#C1DAE8><b>Consumption:</b> </color><color=#FF9E9E>--</color>");

        // The "n" format defaults to two decimals with group separators, so 1234.5 shows as
        // "1,234.50".
        food_waiting_text.text = "" + stored_planet_which_is_selected.food_storage.ToString("n");
        water_waiting_text.text = "" + stored_planet_which_is_selected.water_storage.ToString("n");
        dilithium_crystals_waiting_text.text = "" + stored_planet_which_is_selected.dilithium_crystal_storage.ToString("n");
        dilithium_fuel_waiting_text.text = "" + stored_planet_which_is_selected.dilithium_fuel_storage.ToString("n");
        goods_waiting_text.text = "" + stored_planet_which_is_selected.consumer_goods_storage.ToString("n");
        raw_materials_waiting_text.text = "" + stored_planet_which_is_selected.raw_material_storage.ToString("n");
        rare_resources_waiting_text.text = "" + stored_planet_which_is_selected.rare_raw_materials_storage.ToString("n");
        machinery_waiting_text.text = "" + stored_planet_which_is_selected.machinery_storage.ToString("n");
        refugees_waiting_text.text = "" + stored_planet_which_is_selected.refugees_storage.ToString("n");

        if (stored_spaceport_ref != null)
        {
            // The hangar array is indexed by company id first and cargo slot second. The slot for
            // each label is fixed here: food 0, water 1, goods 2, raw materials 3, rare resources
            // 4, machinery 5, crystals 10, fuel 11.
            food_hangar_text.text = "" + stored_spaceport_ref.spaceport_hangars[Globals.local_computer_company_id,0].ToString("n");
            water_hangar_text.text = "" + stored_spaceport_ref.spaceport_hangars[Globals.local_computer_company_id, 1].ToString("n");
            dilithium_crystals_hangar_text.text = "" + stored_spaceport_ref.spaceport_hangars[Globals.local_computer_company_id, 10].ToString("n");
            dilithium_fuel_hangar_text.text = "" + stored_spaceport_ref.spaceport_hangars[Globals.local_computer_company_id, 11].ToString("n");
            goods_hangar_text.text = "" + stored_spaceport_ref.spaceport_hangars[Globals.local_computer_company_id, 2].ToString("n");
            raw_materials_hangar_text.text = "" + stored_spaceport_ref.spaceport_hangars[Globals.local_computer_company_id, 3].ToString("n");
            machinery_hangar_text.text = "" + stored_spaceport_ref.spaceport_hangars[Globals.local_computer_company_id, 5].ToString("n");
            rare_resources_hangar_text.text = "" + stored_spaceport_ref.spaceport_hangars[Globals.local_computer_company_id, 4].ToString("n");
        }
        // No hangar slot is read for refugees, so the label always shows the placeholder, whether
        // or not a spaceport exists.
        refugees_hangar_text.text = "--";

        // Both helpers run last. The conditions helper receives the same planetoid used above, and
        // the reputation helper reads planet_id, which was set at the top of this call.
        PopulateConditionsAndSubsidiesArea(stored_planet_which_is_selected);

        PopulateCompanyReputationTooltip();
    }


    /// <summary>
    /// Builds the reputation tooltip. It writes one line per company, in companies order, with that
    /// company's local reputation as a percentage and its name in its own color, then appends fixed
    /// explanatory paragraphs. The planetoid is reached by indexing celestial_objects directly with
    /// planet_id, whereas UpdateUIPanel first converts the id through
    /// FindCelestialObjectIndexFromID.
    /// </summary>
    public void PopulateCompanyReputationTooltip()
    {
        string generated_string = "Company Reputations:\n";
        // local_company_reputation is indexed with the same c as companies, so it must have at
        // least as many entries as there are companies.
        for (int c = 0; c < Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies.Count; c++)
        {
            // ColorUtility.ToHtmlStringRGB returns six hex digits without alpha, which the
            // "<color=#" prefix completes into a rich-text tag. A pure red company color, for
            // example, yields "<color=#FF0000>".
            generated_string += Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[this.planet_id].GetComponent<Planetoid>().local_company_reputation[c].ToString("p2") + " - <color=#" + ColorUtility.ToHtmlStringRGB(Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[c].company_color) + ">" + Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[c].name + "</color>\n";
        }
        generated_string += "\n";
        generated_string += "Reputation modifies how much cargo this planet will let you pickup and how much money you receive for deliveries made to this planet.  It also affects how many gates you will be allowed to lease and how willing the planet will be to let you build or subsidize infrastructure on this planet.";
        generated_string += "\n";
        generated_string += "Reputation is increased by delivering things that are in demand here and picking up things that are in supply from here.  It is also increased by having an office on this planetoid.";
        generated_string += "\n";
        generated_string += "Reputation is lost by having exceptionally high demands for cargo types, having passengers or cargo lost to pirates, letting passengers wait for a long time at this station when you have a large presence here, and is massively reduced when a famine strikes this planetoid.";           
        //set the text now
        company_reputation_text.GetComponent<TooltipTrigger>().SetText("BodyText", generated_string);
    }

    /// <summary>
    /// Rebuilds the conditions list from scratch. The text is emptied, then every condition or
    /// subsidy whose which_delivery_planetoid_affected equals this planetoid's celestial_object_id
    /// adds "-", its tooltip text and a newline. With no matches the area stays blank; two matches
    /// give two dash-prefixed lines.
    /// </summary>
    public void PopulateConditionsAndSubsidiesArea(Planetoid planet)
    {

        current_subsidies_and_conditions_text.text = "";
        // The master component is fetched once into SMref instead of on every pass of the loop.
        Simulation_Master SMref = Globals.simulation_master.GetComponent<Simulation_Master>();

        //next for each thing, see if this is the planet it's affecting and if so add it onto the string
        for (int c = 0; c < SMref.conditions_and_subsidies_link.conditions_and_subsidies.Count; c++)
        {
            if (planet.celestial_object_id == SMref.conditions_and_subsidies_link.conditions_and_subsidies[c].which_delivery_planetoid_affected)
            {
                current_subsidies_and_conditions_text.text += "-" + SMref.conditions_and_subsidies_link.conditions_and_subsidies[c].tooltip_text + "\n";
            }
        }
    }


    /// <summary>
    /// Picks the founder label from colony_founded_by_which_company on the focused planetoid's
    /// spaceport. It indexes spaceports by the planetoid's spaceport_id, so it needs a spaceport to
    /// exist; UpdateUIPanel calls it only in the spaceport branch.
    /// </summary>
    public void SetColonyFoundedByText()
    {
        Simulation_Master SMref = Globals.simulation_master.GetComponent<Simulation_Master>();
        // A value of zero or more counts as a company id; a negative value takes the else branch.
        if (SMref.spaceport_manager_link.spaceports[SMref.celestial_object_link.celestial_objects[planet_id].GetComponent<Planetoid>().spaceport_id].colony_founded_by_which_company >= 0)
        {
            //then this is a private company
            colony_founded_by_text_gameobject.GetComponent<TextMeshProUGUI>().text = "Colony Founded by Earth Government";
        }
        else
        {
            colony_founded_by_text_gameobject.GetComponent<TextMeshProUGUI>().text = "Colony Founded by Earth Government";
        }
    }

    /// <summary>
    /// Opens the confirmation dialog for founding a colony on the shown planetoid. The target id
    /// and the mode flag are written before SetActive, so the dialog already holds them when it
    /// appears. The colonize request itself is only sent later, through
    /// ColonizePlanetAcceptButtonPressed.
    /// </summary>
    public void ColonizePlanetButtonPressed()
    {
        //pop up the confirm panel
        confirm_colonize_dialog_box.GetComponent<Colonize_Confirm_Panel_UI_Script>().planetoid_id = this.planet_id;
        // true marks a new colony. UpgradeSpaceportButtonPressed sets false on the same dialog, so
        // this flag alone tells the dialog which action is being confirmed.
        confirm_colonize_dialog_box.GetComponent<Colonize_Confirm_Panel_UI_Script>().is_new_colonization = true;
        confirm_colonize_dialog_box.SetActive(true);
    }

    public void UpgradeSpaceportButtonPressed()
    {
        //popup the confirm pan el
        confirm_colonize_dialog_box.GetComponent<Colonize_Confirm_Panel_UI_Script>().planetoid_id = this.planet_id;
        // Reuses the colonize dialog for a spaceport upgrade on the shown planetoid. The accepted
        // action goes through UpgradeSpaceportAcceptButtonPressed.
        confirm_colonize_dialog_box.GetComponent<Colonize_Confirm_Panel_UI_Script>().is_new_colonization = false;
        confirm_colonize_dialog_box.SetActive(true);
    }

    public void ColonizePlanetAcceptButtonPressed(int which_planetoid_id)
    {
        // Takes the planetoid id handed back on acceptance and passes a colonize request for the
        // local company to Simulation_Master.
        Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionInitiateColonizePlanet(Globals.local_computer_company_id, which_planetoid_id);
    }

    public void UpgradeSpaceportAcceptButtonPressed(int which_planetoid_id)
    {
        // Takes the planetoid id handed back on acceptance and passes an upgrade request for the
        // local company to Simulation_Master.
        Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionUpgradeSpaceport(Globals.local_computer_company_id, which_planetoid_id);
    }

    /// <summary>
    /// Destroys every icon object, then empties the list. Unity's Destroy takes effect at the end
    /// of the frame, so clearing the list right away stops the highlight methods from iterating
    /// over icons that are about to vanish.
    /// </summary>
    public void ClearPassengersFromWaitingForPassengersBoxList()
    {
        for (int a = 0; a < waiting_passenger_ui_boxes.Count; a++)
        {
            Destroy(waiting_passenger_ui_boxes[a].gameObject);
        }
        waiting_passenger_ui_boxes.Clear();
    }


    /// <summary>
    /// Rebuilds the grid from the focused planetoid's passengers_waiting list. It clears the old
    /// icons, then walks the cells row by row from left to right, creating one icon per waiting
    /// passenger in list order until the list is used up or the 1122 cells run out. Each icon is
    /// linked to its passenger record and back to this panel for its hover callbacks.
    /// </summary>
    public void RebuildPassengersWaitingBox()
    {
        ClearPassengersFromWaitingForPassengersBoxList();
        // Counts the icons made so far and doubles as the index into passengers_waiting, so icon n
        // shows the nth waiting passenger.
        int icons_created = 0;
        //now build them back up again, starting in the top left and working to the right then moving down
        GameObject new_passenger_icon_prefab;

        // Both loops visit every cell even after all passengers have an icon; the count check
        // inside simply stops creating more.
        for (int row = 0; row < passenger_box_rows_of_icons; row++)
        {
            for (int columns = 0; columns < passenger_box_columns_of_icons; columns++)
            {
                // The focused planetoid is found by indexing celestial_objects directly with the
                // focused id, and this lookup is repeated for each cell.
                if (icons_created < Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_planetoid_celestial_object_id].GetComponent<Planetoid>().passengers_waiting.Count)
                {
                    //then we can keep spawning icons
                    new_passenger_icon_prefab = Instantiate(passenger_box_icon_prefab);
                    // Parenting comes first, so the position written below is relative to
                    // waiting_passengers_square.
                    new_passenger_icon_prefab.transform.SetParent(waiting_passengers_square);
                    new_passenger_icon_prefab.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    // Cells are 10 units apart: x = 10 × column + 5 and y = 215 − 10 × row. Cell
                    // (row 0, column 0) sits at (5, 215), and the last cell (row 21, column 50) at
                    // (505, 5).
                    new_passenger_icon_prefab.transform.localPosition = new Vector3((10*columns) + 5, -10 * row + 215, 0.0f);
                    // passengers_waiting holds indexes into the passenger manager's passengers
                    // list, cast to int here to pick the record this icon links to.
                    new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>().passenger_link = Globals.simulation_master.GetComponent<Simulation_Master>().passenger_manager_link.passengers[(int)Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_planetoid_celestial_object_id].GetComponent<Planetoid>().passengers_waiting[icons_created]];
                    new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>().planet_ui_script_link = this;

                    //deactive the 10x10 sprite
                    new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>().ten_by_ten_box.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f,0.0f);

                    // The highlight box above starts fully transparent. The main image takes the
                    // colonist, business or tourist sprite; any other type keeps the prefab's
                    // default sprite.
                    if (new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>().passenger_link.which_passenger_type == Constants.passenger_type.passenger_type_colonist)
                    {
                        new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>().main_passenger_image.sprite = new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>().colonist_sprite;
                    }
                    else if (new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>().passenger_link.which_passenger_type == Constants.passenger_type.passenger_type_business)
                    {
                        new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>().main_passenger_image.sprite = new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>().business_sprite;
                    }
                    else if (new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>().passenger_link.which_passenger_type == Constants.passenger_type.passenger_type_tourist)
                    {
                        new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>().main_passenger_image.sprite = new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>().tourist_sprite;
                    }
                    // The counter and the list change only when an icon is made, so list order
                    // always matches passengers_waiting order.
                    icons_created++;
                    waiting_passenger_ui_boxes.Add(new_passenger_icon_prefab.GetComponent<Waiting_Passenger_UI_box_Script>());

                }
            }
        }
    }


    /// <summary>
    /// Makes every icon's highlight box fully transparent again, undoing
    /// HighlightAllPassengersWaitingBoxesOfType without rebuilding the grid.
    /// </summary>
    public void ClearAllPassengerWaitingBoxes()
    {
        for (int a = 0; a < waiting_passenger_ui_boxes.Count; a++)
        {
            waiting_passenger_ui_boxes[a].ten_by_ten_box.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f);
        }
    }

    /// <summary>
    /// Every box is reset to transparent first. Passengers bound for the given destination then
    /// turn red if their type matches and blue if it does not. For destination 4 and type tourist,
    /// a tourist bound for 4 is red, a colonist bound for 4 is blue, and anyone bound elsewhere
    /// stays transparent.
    /// </summary>
    public void HighlightAllPassengersWaitingBoxesOfType(int which_destination_planetoid, Constants.passenger_type which_passenger_type)
    {
        for (int a = 0; a < waiting_passenger_ui_boxes.Count; a++)
        {
            waiting_passenger_ui_boxes[a].ten_by_ten_box.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f);
            if (waiting_passenger_ui_boxes[a].passenger_link.final_destination_planetoid_id == which_destination_planetoid)
            {
                //if it's right type of passenger, color = red, if not, color = blue
                if (waiting_passenger_ui_boxes[a].passenger_link.which_passenger_type == which_passenger_type)
                {
                    //color = red
                    waiting_passenger_ui_boxes[a].ten_by_ten_box.color = UnityEngine.Color.red;
                }
                else
                {
                    //color = blue
                    waiting_passenger_ui_boxes[a].ten_by_ten_box.color = UnityEngine.Color.blue;
                }
            }
        }
    }

    /// <summary>
    /// Shows the shared tooltip at the hovered icon's local position, with the passenger's type,
    /// how long it has waited, and its origin and destination. The wait is current_date minus the
    /// spawn date with "Days" appended directly, so date 120 and spawn 100 read "Tourist - 20Days".
    /// The origin and destination ids index celestial_objects directly and print the game object
    /// names.
    /// </summary>
    public void ShowWaitingPassengerTooltip(int which_origin_planetoid, int which_destination_planetoid, int passenger_spawn_date, Constants.passenger_type which_passenger_type, Vector3 local_position_of_waiting_passenger_button)
    {
        Simulation_Master SMref = Globals.simulation_master.GetComponent<Simulation_Master>();
        passenger_waiting_tooltip.SetActive(true);
        passenger_waiting_tooltip.transform.localPosition = local_position_of_waiting_passenger_button;
        string decoded_passenger_type;
        if (which_passenger_type == Constants.passenger_type.passenger_type_business)
        {
            decoded_passenger_type = "Business";
        }
        else if (which_passenger_type == Constants.passenger_type.passenger_type_colonist)
        {
            decoded_passenger_type = "Colonist";
        }
        else if (which_passenger_type == Constants.passenger_type.passenger_type_tourist)
        {
            decoded_passenger_type = "Tourist";
        }
        else
        {
            // Any type other than the three handled above is labelled "ERROR" instead of being
            // left blank.
            decoded_passenger_type = "ERROR";
        }
        passenger_waiting_tooltip.GetComponentInChildren<TextMeshProUGUI>().text = "" + decoded_passenger_type + " - " + (SMref.current_date - passenger_spawn_date) + "Days " + "\n Origin: " + SMref.celestial_object_link.celestial_objects[which_origin_planetoid].gameObject.name + "\n Dest: " + SMref.celestial_object_link.celestial_objects[which_destination_planetoid].gameObject.name;
    }

    public void HideWaitingPassengerTooltip()
    {
        // Only hides the tooltip. The next show call rewrites its position and text in full.
        passenger_waiting_tooltip.SetActive(false);
    }

    /// <summary>
    /// Resets the build-button area: the selection goes back to -5, and every slot gets type none,
    /// empty text and is hidden. PopulateSelectedSurfaceBuilding only assigns the slots it needs,
    /// so a slot filled for an earlier building keeps its type unless this runs first.
    /// </summary>
    public void ClearSelectedSurfaceBuilding()
    {
        surface_building_selected = -5;
        for (int c = 0; c < build_buttons.Length; c++)
        {
            // Setting type none matters because PopulateTextOnBuildButtons shows every slot whose
            // type is anything else.
            build_buttons[c].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.none;

            build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "";

            build_buttons[c].SetActive(false);
        }
    }

    /// <summary>
    /// Selects a surface building and fills the build buttons for it. A value of -5 does nothing.
    /// Otherwise the planetoid must have a spaceport (spaceport_id other than -5), and the building
    /// must be unowned (-5) or owned by the local company; if either check fails, the selection is
    /// reset to -5 and the buttons are left alone. On success the building's spotlight is tinted,
    /// its arrow is shown, slots are assigned by building type, and the labels are written.
    /// </summary>
    public void PopulateSelectedSurfaceBuilding(int which_planetoid, int which_surface_building)
    {
        if (which_surface_building != -5)
        {
            //is the spaceport built at this planetoid?
            if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id != -5)
            {
                //if it is, we're clear to see what buildings you can build there
                //first, determine if it is owned 
                if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[which_surface_building].owning_company == -5
                    || Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[which_surface_building].owning_company == Globals.local_computer_company_id)
                {
                    // The selection is stored before any buttons are filled, because
                    // PopulateTextOnBuildButtons looks up the sell price through
                    // surface_building_selected.
                    surface_building_selected = which_surface_building;
                    Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[which_surface_building].spotlight.GetComponent<Light>().color = new Color(0.83f, 0.48f, 0.27f);
                    Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[which_surface_building].highlighting_arrow.SetActive(true);
                    //now populate the possible build buttons
                    
                    
                    switch (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[which_surface_building].surface_building_type)
                    {
                        // An empty cell offers the five basic builds in slots 0 to 4, then up to
                        // three choices gated by date or resources, packed into the next free
                        // slots. The highest slot this can reach is 7, which leaves slot 8 free.
                        case Constants.surface_building_type.empty: //empty cell
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.build_small_office;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.build_small_maintenance_hangar;
                            build_buttons[2].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.build_small_taxi_service;
                            build_buttons[3].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.build_small_security_center;
                            build_buttons[4].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.build_machinery_factory;
                            // Index of the next free slot; each optional choice takes it and
                            // advances it. For example, if the refinery date has passed and rare
                            // resources are available but dilithium crystals are not, the refinery
                            // lands in slot 5 and the rare resources mine in slot 6.
                            int button_availability = 5;// starts at 5 in terms of which button in the build array
                            if (Globals.simulation_master.GetComponent<Simulation_Master>().current_date > Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[7].day_to_begin_sales - 1440)
                            {
                            // The refinery is offered once current_date exceeds day_to_begin_sales
                            // of starship_types[7] minus 1440, which is earlier than the crystal
                            // mine below with its offset of 1200. With a sales day of 3000, the
                            // refinery appears after day 1560 and the mine after day 1800.
                            build_buttons[button_availability].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.build_small_dilithium_refinary;
                                button_availability++;
                            }
                            // A rare resources mine is offered only when the planetoid's rare
                            // resources availability is above zero.
                            if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().rare_resources_availability > 0.0f)
                            {
                                build_buttons[button_availability].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.build_rare_resources_mine;
                                button_availability++;
                            }
                            // A crystal mine needs both a crystal availability above zero and its
                            // own date gate.
                            if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().dilithium_crystal_availability > 0.0f
                                && Globals.simulation_master.GetComponent<Simulation_Master>().current_date > Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[7].day_to_begin_sales - 1200)
                            {
                                build_buttons[button_availability].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.build_small_dilithium_crystal_mine;
                                button_availability++;
                            }
                            break;
                        // Small and medium buildings offer demolish in slot 0 and the next size up
                        // in slot 1. The small mines, the machinery factory and the refinery
                        // upgrade straight to large.
                        case Constants.surface_building_type.office_small:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_medium_office;
                            break;
                        case Constants.surface_building_type.maintenance_shed_small:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_medium_maintenance_hangar;
                            break;
                        case Constants.surface_building_type.taxi_services_small:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_medium_taxi_service;
                            break;
                        case Constants.surface_building_type.security_small:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_medium_security_center;
                            break;
                        case Constants.surface_building_type.dilithium_crystal_mine_small:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_large_dilithium_crystal_mine;
                            break;
                        case Constants.surface_building_type.rare_resources_mine_small:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_large_rare_resources_mine;
                            break;
                        case Constants.surface_building_type.heavy_machinery_factory_small:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_large_machinery_factory;
                            break;
                        case Constants.surface_building_type.small_dilithium_fuel_refinery:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_large_dilithium_refinery;
                            break;
                        case Constants.surface_building_type.tourism_center_small:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_medium_tourism_center;
                            break;
                        case Constants.surface_building_type.office_medium:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_large_office;
                            break;
                        case Constants.surface_building_type.maintenance_shed_medium:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_large_maintenance_hangar;
                            break;
                        case Constants.surface_building_type.taxi_services_medium:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_large_taxi_service;
                            break;
                        case Constants.surface_building_type.security_medium:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_large_security_center;
                            break;
                        case Constants.surface_building_type.tourism_center_medium:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            build_buttons[1].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.upgrade_to_large_tourism_center;
                            break;
                        // The large office, maintenance, taxi and security buildings offer only
                        // demolition.
                        case Constants.surface_building_type.office_large:
                        case Constants.surface_building_type.maintenance_shed_large:
                        case Constants.surface_building_type.taxi_services_large:
                        case Constants.surface_building_type.security_large:
                            build_buttons[0].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.demolish;
                            break;
                        // These large types get no slot from this switch, so only the sell option
                        // below can appear for them.
                        case Constants.surface_building_type.rare_resources_mine_large:
                        case Constants.surface_building_type.dilithium_crystal_mine_large:
                        case Constants.surface_building_type.heavy_machinery_factory_large:
                        case Constants.surface_building_type.tourism_center_large:
                            //can't demolish these
                            break;

                    }
                    // Buildings owned by the local company also get the sell option in the fixed
                    // slot 8, whatever their type, so even a building with no other action can be
                    // sold.
                    if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[which_surface_building].owning_company == Globals.local_computer_company_id)
                    {
                        build_buttons[8].GetComponent<surface_building_build_button>().surface_building_button_type = Constants.surface_building_build_button_type.sell_existing_building_to_planetary_authority;
                    }

                    // Writes labels for every slot that now holds a type. Slots left at none stay
                    // as the last clear left them.
                    PopulateTextOnBuildButtons();
                }
                else
                {
                    // A building owned by another company cannot be selected, and the buttons are
                    // left untouched.
                    surface_building_selected = -5;
                }
            }
            else
            {
                // Without a spaceport, no building on this planetoid can be selected.
                surface_building_selected = -5;
            }
        }
    }

    /// <summary>
    /// Shows and labels every slot whose type is not none. Each case writes the action name with
    /// its price, and most cases also set a sprite and a tooltip giving the reputation change and
    /// the building's benefit. Slots of type none are not touched.
    /// </summary>
    public void PopulateTextOnBuildButtons()
    {
        for (int c = 0; c < build_buttons.Length; c++)
        {
            if (build_buttons[c].GetComponent<surface_building_build_button>().surface_building_button_type != Constants.surface_building_build_button_type.none)
            {
                // The slot is activated here, not in PopulateSelectedSurfaceBuilding, so the type
                // field alone decides whether a button is visible.
                build_buttons[c].GetComponent<surface_building_build_button>().gameObject.SetActive(true);
                switch (build_buttons[c].GetComponent<surface_building_build_button>().surface_building_button_type)
                {
                    case Constants.surface_building_build_button_type.demolish: //demolish current building
                        // Prices are fixed literals written into the label text; demolition is
                        // shown as costing 0.00.
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Demolish Current Building\n$" + (0.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_bulldozer;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Remove the current building.\n<color=red>-" + (-0.0375f).ToString("p2") + "</color> Planetary company reputation");
                        break;
                    case Constants.surface_building_build_button_type.build_small_office: //office
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Build Local Office\n$" + (40000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_small_office;
                        // Office tooltips show a weekly reputation gain that grows with size:
                        // 0.0004, 0.00083 and 0.0015 per week. The "p2" format rounds these, so
                        // the medium office shows 0.08 % rather than 0.083 %.
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Build a small office.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\n<color=green>+" + 0.0004f.ToString("p2") + " /week </color> planetary company reputation, does not stack with other offices");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_medium_office: //upgrade office to medium
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Upgrade Office\n$" + (50000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_medium_office;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Upgrade your small office to a medium office.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\n<color=green>+" + 0.00083f.ToString("p2") + " /week </color> planetary company reputation, does not stack with other offices");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_large_office: //upgrade office to large
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Upgrade Office\n$" + (60000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_large_office;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Upgrade your medium office to a large office.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\n<color=green>+" + 0.0015f.ToString("p2") + " /week </color> planetary company reputation, does not stack with other offices");
                        break;
                    case Constants.surface_building_build_button_type.build_small_maintenance_hangar: //maintenance hanger
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Build Maintenance Hangar\n$" + (40000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_small_maintenance;
                        // Maintenance tooltips give a range for deterioration reversal at each
                        // size: small 0.10 %–0.40 %, medium 0.15 %–0.60 %, large 0.25 %–0.80 %.
                        // The medium and large versions also state how far in-transit repair
                        // reaches.
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Build a small maintenance hangar.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\nRepairs <color=green>1</color> Docked ship fully and reverses deterioration by <color=green>" + 0.001f.ToString("p2") + "</color> - <color=green>" + 0.004f.ToString("p2") + "</color>");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_medium_maintenance_hangar: //upgrade maintenance hanger to medium
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Upgrade Maintenance Hangar\n$" + (110000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_medium_maintenance;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Upgrade your small maintenance hangar to a medium maintenance hangar.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\nRepairs <color=green>1</color> Docked ship fully and reverses deterioration by <color=green>" + 0.0015f.ToString("p2") + "</color> - <color=green>" + 0.006f.ToString("p2") + "</color>\nRepairs <color=green>1</color> in-transit ship within this system at a time");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_large_maintenance_hangar: //upgrade maintenance hanger to large
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Upgrade Maintenance Hangar\n$" + (200000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_large_maintenance;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Upgrade your medium maintenance hangar to a large maintenance hangar.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\nRepairs <color=green>1</color> Docked ship fully and reverses deterioration by <color=green>" + 0.0025f.ToString("p2") + "</color> - <color=green>" + 0.008f.ToString("p2") + "</color>\nRepairs <color=green>1</color> in-transit ship within this system, or in interstellar space, at a time");
                        break;
                    case Constants.surface_building_build_button_type.build_small_taxi_service: //taxi service
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Build Taxi Services\n$" + (50000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_small_taxi;
                        // Taxi tooltips state the share of base loading and unloading time: 85 %,
                        // 78 % and 70 % for small, medium and large.
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Build a small taxi service.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\n<color=green>" + 0.85f.ToString("p2") + "</color> of base Loading/Unloading time for all of your ships docked at this planet, stacks with your other taxi services here");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_medium_taxi_service: //upgrade taxi service to medium
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Upgrade Taxi Services\n$" + (50000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_medium_taxi;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Upgrade your small taxi service to a medium taxi service.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\n<color=green>" + 0.78f.ToString("p2") + "</color> of base Loading/Unloading time for all of your ships docked at this planet, stacks with your other taxi services here");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_large_taxi_service: //upgrade taxi service to large
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Upgrade Taxi Services\n$" + (55000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_large_taxi;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Upgrade your medium taxi service to a large taxi service.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\n<color=green>" + 0.7f.ToString("p2") + "</color> of base Loading/Unloading time for all of your ships docked at this planet, stacks with your other taxi services here");
                        break;
                    case Constants.surface_building_build_button_type.build_small_research_station: //research station
                        // The research station choices set only the label text; the image and
                        // tooltip keep whatever the slot showed before.
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Build Research Station\n$" + (75000.0).ToString("n2");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_medium_research_station: //upgrade research station to medium
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Upgrade Research Station\n$" + (100000.0).ToString("n2");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_large_research_station: //upgrade research station to large
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Upgrade Research Station\n$" + (140000.0).ToString("n2");
                        break;
                    case Constants.surface_building_build_button_type.build_small_security_center: //security services
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Build Security Services\n$" + (120000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_small_security;
                        // Security tooltips give the protection radius in AU with "n2", so
                        // 1.1428572, 2.5714285 and 5.142857 show as 1.14, 2.57 and 5.14. They also
                        // give the system security increase as 2 %, 5 % and 10 %.
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Build small Security Services.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\n<color=green>" + 1.1428572f.ToString("n2") + "</color> AU protection size around planet\nIncreases system security level by <color=green>" + 0.02f.ToString("p2") + "</color>");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_medium_security_center: //upgrade security services to medium
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Upgrade Security Services\n$" + (190000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_medium_security;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Upgrade small security services to medium security services.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\n<color=green>" + 2.5714285f.ToString("n2") + "</color> AU protection size around planet\nIncreases system security level by <color=green>" + 0.05f.ToString("p2") + "</color>");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_large_security_center: //upgrade security services to large
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Upgrade Security Services\n$" + (260000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_large_security;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Upgrade medium security services to large security services.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\n<color=green>" + 5.142857f.ToString("n2") + "</color> AU protection size around planet\nIncreases system security level by <color=green>" + 0.1f.ToString("p2") + "</color>");
                        break;
                    case Constants.surface_building_build_button_type.build_rare_resources_mine: //rare resources mine
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Subsidize Rare Resources Mine\n$" + (280000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_small_rare_resources_mine;
                        // The output figure is the base-output constant multiplied by the
                        // planetoid's availability, read through planet_id. An availability of 0.5
                        // shows half the base output, and "n1" keeps one decimal.
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Build a small Rare Resources mine.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\nUp to <color=green>" + (Constants.SMALL_RARE_RESOURCE_MINE_BASE_OUTPUT * Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[this.planet_id].GetComponent<Planetoid>().rare_resources_availability).ToString("n1") + " /week </color> of rare resources created on this planet, dependant upon planetoid development");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_large_rare_resources_mine: //upgrade rare resources mine to large
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Subsidize Upgrade of Rare Resources Mine\n$" + (250000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_large_rare_resources_mine;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Upgrade the small rare resources mine to a large rare resources mine.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\nUp to <color=green>" + (Constants.LARGE_RARE_RESOURCE_MINE_BASE_OUTPUT * Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[this.planet_id].GetComponent<Planetoid>().rare_resources_availability).ToString("n1") + " /week </color> of rare resources created on this planet, dependant upon planetoid development");
                        break;
                    case Constants.surface_building_build_button_type.build_small_dilithium_crystal_mine: //dilithium crystal mine
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Subsidize Dilithium Crystal Mine\n$" + (360000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_small_dilithium_crystal_mine;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Build a small Dilithium Crystal mine.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\nUp to <color=green>" + (Constants.SMALL_DILITHIUM_CRYSTAL_MINE_BASE_OUTPUT * Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[this.planet_id].GetComponent<Planetoid>().dilithium_crystal_availability).ToString("n1") + " /week </color> of dilithium crystals created on this planet, dependant upon planetoid development");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_large_dilithium_crystal_mine: //upgrade dilithium crystal mine to large
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Subsidize Upgrade of Dilithium Mine\n$" + (320000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_large_dilithium_crystal_mine;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Upgrade the small dilithium crystal mine to a large dilithium crystal mine.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\nUp to <color=green>" + (Constants.LARGE_DILITHIUM_CRYSTAL_MINE_BASE_OUTPUT * Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[this.planet_id].GetComponent<Planetoid>().dilithium_crystal_availability).ToString("n1") + " /week </color> of dilithium crystals created on this planet, dependant upon planetoid development");
                        break;
                    // The tourism choices, like the research stations, set only the label text.
                    case Constants.surface_building_build_button_type.build_small_tourism_center: //tourist resort
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Subsidize Tourist Resort\n$" + (80000.0).ToString("n2");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_medium_tourism_center: //upgrade tourist resort to medium
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Subsidize Upgrade of Tourist Resort\n$" + (100000.0).ToString("n2");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_large_tourism_center: //upgrade tourist resort to large
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Subsidize Upgrade of Tourist Resort\n$" + (150000.0).ToString("n2");
                        break;
                    case Constants.surface_building_build_button_type.build_machinery_factory: //machinery factory
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Subsidize Machinery Factory\n$" + (310000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_small_machinery_factory;
                        // Machinery factory output comes straight from its constants, not scaled
                        // by any availability. The tooltip notes that each unit costs one rare
                        // resource.
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Build a small machinery factory.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\nUp to <color=green>" + Constants.SMALL_MACHINERY_FACTORY_BASE_OUTPUT.ToString("n1") + " /week </color> of machinery created on this planet, dependant upon planetoid development and availability of Rare Resources\nEach unit of machinery costs <color=red>1 Rare Resource</color> to create");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_large_machinery_factory: //upgrade machinery factory to large
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Subsidize Upgrade of Machinery Factory\n$" + (295000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_large_machinery_factory;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Upgrade the small machinery factory to a large machinery factory.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\nUp to <color=green>" + Constants.LARGE_MACHINERY_FACTORY_BASE_OUTPUT.ToString("n1") + " /week </color> of machinery created on this planet, dependant upon planetoid development and availability of Rare Resources\nEach unit of machinery costs <color=red>1 Rare Resource</color> to create");
                        break;
                    case Constants.surface_building_build_button_type.build_small_dilithium_refinary: //dilithium refinery
                        // Refinery output also comes from constants, and the tooltip states the
                        // inputs for each unit: one dilithium crystal and 8 water.
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_small_dilithium_refinery;
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Subsidize Dilithium Fuel Refinery\n$" + (400000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Build a small Dilithium fuel refinery.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\nUp to <color=green>" + Constants.SMALL_DILITHIUM_REFINERY_BASE_OUTPUT.ToString("n1") + " /week </color> of dilithium fuel created on this planet, dependant upon planetoid development and availability of Rare Resources\nEach unit of dilithium fuel costs <color=red>1 Dilithium Crystal</color> and <color=red>" + 8f.ToString("n0") + " water</color> to create");
                        break;
                    case Constants.surface_building_build_button_type.upgrade_to_large_dilithium_refinery: //upgrade dilithium refinery to large
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Subsidize Upgrade of Dilithium Refinery\n$" + (375000.0).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_large_dilithium_refinery;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Upgrade the small dilithium refinery to a large dilithium refinery.\n<color=red>-" + (-0.025f).ToString("p2") + "</color> Planetary company reputation\nUp to <color=green>" + Constants.LARGE_DILITHIUM_REFINERY_BASE_OUTPUT.ToString("n1") + " /week </color> of dilithium fuel created on this planet, dependant upon planetoid development and availability of Rare Resources\nEach unit of dilithium fuel costs <color=red>1 Dilithium Crystal</color> and <color=red>" + 8f.ToString("n0") + " water</color> to create");
                        break;
                    case Constants.surface_building_build_button_type.sell_existing_building_to_planetary_authority: //sell building to the government
                        // The sale price comes from
                        // FindSellAmountOfCurrentBuildingInSurfaceBuilding, using planet_id and
                        // surface_building_selected. Both must already point at the chosen
                        // building; PopulateSelectedSurfaceBuilding sets the selection before
                        // calling here.
                        build_buttons[c].GetComponent<surface_building_build_button>().button_text.text = "Sell to local authorities\n+$" + Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindSellAmountOfCurrentBuildingInSurfaceBuilding(planet_id, surface_building_selected).ToString("n2");
                        build_buttons[c].GetComponent<surface_building_build_button>().building_image.sprite = image_bulldozer;
                        build_buttons[c].GetComponent<surface_building_build_button>().tooltip_trigger.SetText("BodyText", "Sell this building to the local authorities.");
                        break;
                }
            }

        }

    }
}
