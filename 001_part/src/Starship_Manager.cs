/*
 * Keeps the fleet of starships, the catalogue of ship types, the pirate assaults under way and the
 * repair ships in flight, and moves every ship through its statuses: on order, delivery, launch,
 * interstellar legs, landing, refit, breakdown, repair and retirement. A ship's spaceship_id is
 * its index in starships, so ships are archived instead of removed, and flights, gates, assaults
 * and utility ships all store those indexes. The Daily and PartialDay methods each sweep the whole
 * list; the authoritative pair decides arrivals, breakdowns and pirate outcomes, while the
 * non-authoritative pair only steps speed and logs bad state. Game mode 2 acts as host and pushes
 * ship, flight and spaceport updates through SteamServerScript, and game mode 3 forwards player
 * actions to the host as notify packets. Each Send method's field order is matched by its Recieve
 * counterpart.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Starship_Manager : MonoBehaviour {

    public StarHoverDetailsScript star_hover_details_link;
    public Simulation_Master simulation_master_link;
    public Company_Manager company_manager_link;
    public Passenger_Manager passenger_manager_link;
    public Cargo_Manager cargo_manager_link;
    public Spaceport_Manager spaceport_manager_link;
    public Flight_Manager flight_manager_link;
    /// <summary>
    /// Panel holding Ships_Window_Script. CreateStarship switches it on for the local player's
    /// purchases, and most other methods refresh its owned-ship list or selected-ship details only
    /// while it is already active.
    /// </summary>
    public GameObject starships_window_gameobject_link;

    /// <summary>
    /// Instantiated once per assault by DisplayPirateShipAttacking and parented to the target ship;
    /// its pirate_assault_visuals_script also supplies the explosion prefab spawned when pirates
    /// destroy a ship.
    /// </summary>
    public GameObject pirate_assault_visuals_prefab;
    /// <summary>
    /// SpawnUtilityShip instantiates this prefab for every utility ship type, the repair type and
    /// any other alike.
    /// </summary>
    public GameObject repair_ship_prefab;

    /// <summary>
    /// Indexed by the type id stored in each ship's spaceship_type. Reliability, refit time,
    /// speeds, fuel use and spaceport requirements are read from here each time they are needed,
    /// not copied onto the ship.
    /// </summary>
    public List<class_starship_type> starship_types = new List<class_starship_type>();
    /// <summary>
    /// A ship's spaceship_id equals its index here, because FindAvailableStarshipIndex returns
    /// Count just before CreateStarship adds it. Entries are only archived, never removed, so
    /// indexes held by flights, gates, assaults and utility ships keep pointing at the same ship.
    /// </summary>
    public List<Starship> starships = new List<Starship>();
    /// <summary>
    /// pirate_assault_id mirrors each entry's position and is renumbered after every removal; that
    /// position, not the target ship, is what host and clients exchange when an assault ends.
    /// </summary>
    public List<class_active_pirate_assaults> active_pirate_assaults = new List<class_active_pirate_assaults>();
    /// <summary>
    /// A repair ship's origin planetoid and surface building pair marks that building as busy, so
    /// CreateNewRepairShipIfOnesAvailable will not send a second ship from the same shed while this
    /// one is listed.
    /// </summary>
    public List<class_active_utility_ships> active_utility_ships = new List<class_active_utility_ships>();

    /// <summary>
    /// Catalogue entry for one buyable ship design; the Serializable attribute lets Unity show and
    /// save the list of these in the inspector.
    /// </summary>
    [System.Serializable] public class class_starship_type {
        public int starship_type_id;
        /// <summary>
        /// CreateStarship instantiates this prefab and expects it to carry a Starship component
        /// with render object, icon, wrench and pirate icon children.
        /// </summary>
        public GameObject starship_type_prefab;
        public bool is_in_refit_or_on_order_or_in_repairs;
        public int starship_manufacturer;
        /// <summary>
        /// Shown in the delivery news stories built by MakeStarshipAvailable.
        /// </summary>
        public string starship_type_name;
        /// <summary>
        /// Fraction between 0 and 1; AddDisrepairToShip scales raw wear by one minus this, so 0.9
        /// keeps a tenth of it and 1 makes the ship immune to wear.
        /// </summary>
        public float base_reliability;
        /// <summary>
        /// Days in port before relaunch, before the taxi-service multiplier; e.g. 10 days with one
        /// small taxi service gives (int)(10*0.85) = 8 days.
        /// </summary>
        public int refit_time;
        /// <summary>
        /// Single-use types never take a gate: on arrival OneTimeUseRocketLandAtSpaceport unloads
        /// them and retires them without a sale, and their delivery story uses news id 7.
        /// </summary>
        public bool is_single_use_ship;
        public int build_time;
        public int cargo_slots;
        /// <summary>
        /// Handed to ResetShipSpeedAndRate unchanged when the ship enters its destination system.
        /// </summary>
        public float star_system_top_speed; //in astronomical units per day (AUD)
        /// <summary>
        /// Doubled when the ship leaves its origin system, so the galaxy-view leg runs at twice
        /// this figure.
        /// </summary>
        public float interstellar_speed; //in astronomical units per day (AUD)
        public float time_to_reach_top_speed; //in days
        public int day_to_begin_sales;
        public int day_to_end_sales;
        public float price_of_ship;
        public float base_fuel_usage_escaping_gravity_per_earth_mass;
        public float fuel_usage_escaping_gravity_per_occupied_cargo_per_earth_mass;
        /// <summary>
        /// Multiplied by days_of_acceleration when a ship lands, to add the trip's main-engine fuel
        /// to fuel_used_this_trip.
        /// </summary>
        public float base_fuel_usage_per_day_of_acceleration;
        public int max_warp_fuel_hold;
        public float base_warp_fuel_usage_per_lightyear;
        /// <summary>
        /// Compared with each route stop's spaceport_type by
        /// AreAllSpaceportsOnRouteBigEnoughForStarship; values above 1 also require the company to
        /// own a gate at every stop.
        /// </summary>
        public int smallest_spaceport_type_required;
        public int smallest_spaceport_size_to_manufacture;
        public Sprite starship_ui_picture;
    }
    /// <summary>
    /// One ongoing pirate attack, created by StartPirateAssaultOnShip or from a host packet and
    /// resolved a day at a time by UpdateActivePirateAssaults.
    /// </summary>
    [System.Serializable] public class class_active_pirate_assaults {
        public int pirate_assault_id;
        /// <summary>
        /// Drawn twice in StartPirateAssaultOnShip; higher values widen the destroy, steal and
        /// disable bands in UpdateActivePirateAssaults.
        /// </summary>
        public int assault_strength;
        /// <summary>
        /// Index into starships; several assaults on one ship are prevented only by the check in
        /// CheckAllShipsForNewPirateAssault.
        /// </summary>
        public int target_starship_id;
        /// <summary>
        /// Child of the target ship; destroyed by RemovePirateShipAttacking when the assault ends.
        /// </summary>
        public GameObject pirate_assault_visuals;
    }
    /// <summary>
    /// Book-keeping for one utility ship in flight; SpawnUtilityShip links the ship object's
    /// UtilityShipScript back to this entry.
    /// </summary>
    [System.Serializable] public class class_active_utility_ships {
        public int utility_ship_owning_company;
        public Constants.utility_ship_type utility_ship_type;
        public int utility_ship_planetoid_target;
        /// <summary>
        /// Index into starships of the ship this repair ship serves; used to find and remove it
        /// when repairs finish or the ship is destroyed.
        /// </summary>
        public int utility_ship_starship_target;
        public int origin_planetoid_id;
        /// <summary>
        /// Surface building index on the origin planetoid, used together with origin_planetoid_id
        /// to mark that shed as busy.
        /// </summary>
        public int origin_surface_building_id;
        public float base_move_rate_interstellar;
        public float base_move_rate_intrasystem;
        public Vector3 utility_ship_location;
        public Starship.starship_interstellar_flight_progress interstellar_flight_process;
        public GameObject utility_ship_gameobject;
        /// <summary>
        /// A zero vector here makes CheckAllShipsForWaitingForRepairShipSendIfOneIsAvailable remove
        /// this ship so a fresh one can be sent later.
        /// </summary>
        public Vector3 current_target_destination_location;
    }

    /// <summary>
    /// Empty, like Update below, so nothing in this class runs per frame; all work arrives through
    /// the public methods.
    /// </summary>
    void Start () {
	
	}
	
	void Update () {
	
	}

    /// <summary>
    /// Builds a ship from a type prefab, gives it the next list index as its id, sizes and empties
    /// its cargo and seating arrays, tints its icons in the company colour and parks it as on order
    /// until its completion date. The seven size arguments become both the slot counts and the
    /// array lengths. In mode 3 the purchase is also sent to the host; otherwise mode 2 broadcasts
    /// the new ship and AI companies are told of it.
    /// </summary>
    public void CreateStarship(int which_starship_type, int for_which_company, int cargo_type_1_size, int cargo_type_2_size, int cargo_type_3_size, int cargo_type_4_size, 
        int seating_type_5_size, int seating_type_6_size, int seating_type_7_size, int unavailable_completion_date, int unavailable_planetoid_location, int which_flight_assigned_to, bool launch_immediately) {

        GameObject starship_entry_gameobject = Instantiate(starship_types[which_starship_type].starship_type_prefab);
        // The instance is kept inactive until launch; AttemptToSwitchShipFromStoppedToRunning and
        // the gate placement code activate it again.
        starship_entry_gameobject.SetActive(false);
        Starship starship_entry = starship_entry_gameobject.GetComponent<Starship>();

        // Must run before starships.Add so the id matches the index the ship is about to take;
        // e.g. with 5 ships listed the new one gets id 5 and the name Ship 6.
        int which_starship_id = FindAvailableStarshipIndex();
        starship_entry.celestial_object_manager_link = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link;
        starship_entry.is_archived = false;
        starship_entry.spaceship_id = which_starship_id;
        starship_entry.spaceship_type = which_starship_type;
        starship_entry.spaceship_name = "Ship " + (which_starship_id + 1);
        starship_entry.name = starship_entry.spaceship_name;
        starship_entry.owning_company = for_which_company;
        starship_entry.flight_assigned_to = which_flight_assigned_to;
        if (which_flight_assigned_to != -5) {
            flight_manager_link.flights[which_flight_assigned_to].ships_assigned_to_this_flight.Add(which_starship_id); //each ship_id must be unique on ship creation, as there is no ship.. how could one be assigned to a flight (other than being built for a specific flight that doesn't exist yet) if it doesn't have a unique identifier\
        }
        // -5 here means no route stop reached yet; AssignStarshipToRoute sets 0 when the ship is
        // first added to a flight.
        starship_entry.current_stop_index_in_flight = -5;
        starship_entry.delivered_date = simulation_master_link.current_date;
        // A new ship starts with no disrepair and no deterioration, so its first breakdown rolls
        // cannot succeed until wear builds up.
        starship_entry.disrepair_percentage = 0f;
        starship_entry.deterioration_percentage = 0f;
        starship_entry.cargo_slot_type_1_size = cargo_type_1_size; //mail
        starship_entry.cargo_slot_type_2_size = cargo_type_2_size; //valuable goods
        starship_entry.cargo_slot_type_3_size = cargo_type_3_size; //hidden nonhazard
        starship_entry.cargo_slot_type_4_size = cargo_type_4_size; //normal
        starship_entry.seating_slot_type_5_size = seating_type_5_size; //smallseat
        starship_entry.seating_slot_type_6_size = seating_type_6_size; //mediumseat
        starship_entry.seating_slot_type_7_size = seating_type_7_size; //largeseat
        // New arrays start at the enum's default value; ClearCargoContaintingForShip below
        // overwrites every slot with cargo_empty and every seat with -5.
        starship_entry.slot_type_1_containing = new Constants.cargo_type[cargo_type_1_size]; //fill with null/empty
        starship_entry.slot_type_2_containing = new Constants.cargo_type[cargo_type_2_size];
        starship_entry.slot_type_3_containing = new Constants.cargo_type[cargo_type_3_size];
        starship_entry.slot_type_4_containing = new Constants.cargo_type[cargo_type_4_size];
        starship_entry.slot_type_5_passengers = new int[seating_type_5_size];
        starship_entry.slot_type_6_passengers = new int[seating_type_6_size];
        starship_entry.slot_type_7_passengers = new int[seating_type_7_size];
        // Per-seat service costs for small, medium and large seats, set the same for every ship
        // type.
        starship_entry.seating_type_5_service_cost = 0.5f;
        starship_entry.seating_type_6_service_cost = 0.9f;
        starship_entry.seating_type_7_service_cost = 1.5f;
        starships.Add(starship_entry);
        // Looks the ship up by index in starships, so it has to follow the Add above.
        ClearCargoContaintingForShip(which_starship_id);
        // Assigning parent keeps the world transform, so the localScale read next is relative to
        // this manager and becomes the ship's stored base scale.
        starship_entry_gameobject.transform.parent = this.transform;
        starship_entry.starship_local_scale_base = starship_entry_gameobject.transform.localScale;
        starship_entry.starship_scaled_up_for_interstellar_travel = false;

        //star map icon
        starship_entry.starship_icon_object.GetComponent<SpriteRenderer>().color = company_manager_link.companies[for_which_company].company_color;

        //wrench icon shown while the ship is under repair
        starship_entry.wrench_icon.GetComponent<SpriteRenderer>().color = company_manager_link.companies[for_which_company].company_color;

        // Mode 3 relays the purchase to the host; the host rebuilds it through
        // NotifyHostOfBuyShipRecievePacket and CompanyActionBuyShip.
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 3) {
            NotifyHostOfBuyShipSendPacket(which_starship_type, for_which_company, cargo_type_1_size, cargo_type_2_size, cargo_type_3_size, cargo_type_4_size, seating_type_5_size, seating_type_6_size, seating_type_7_size,
            unavailable_completion_date, unavailable_planetoid_location, which_flight_assigned_to, launch_immediately);
        }
        else {
            if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                // Mode 2 sends the new ship at once, using the index just added.
                Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[which_starship_id], null, true);
            }
            // AI companies learn of each ship bought for them, including those created from a
            // client's request on the host.
            if (Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[for_which_company].controller_type == Constants.ControllerType.controller_type_ai) {
                Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.NotifyAIfBuyShip(for_which_company, which_starship_id);
            }
        }
        //happens for host, single player, or the spectator/ghost/v.v. which is responsible for sending events like this to host.. they are the true source
        if (!launch_immediately) {
            // Both paths hide the ship, clear its destination and set the completion date; the
            // status chosen decides whether MakeStarshipAvailable later only delivers it or also
            // starts its route.
            MakeStarshipUnavailable(which_starship_id, Constants.ShipStatus.on_order, unavailable_planetoid_location, unavailable_completion_date);
        }
        else {
            MakeStarshipUnavailable(which_starship_id, Constants.ShipStatus.on_order_launch_immediately, unavailable_planetoid_location, unavailable_completion_date);
        }

        // Only the local player's purchases open the ships window and add the new id to its owned
        // list.
        if (for_which_company == Globals.local_computer_company_id) {
            starships_window_gameobject_link.SetActive(true); //try to avoid adding ships to the manage ships window here and removing right away if it's not open.. it's glitchy
            starships_window_gameobject_link.GetComponent<Ships_Window_Script>().RefreshButtonClicked();
            starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateOwnedShipsList(which_starship_id, false, false, false);
        }
    }

    /// <summary>
    /// Resets every cargo slot to cargo_empty and every seat to -5, the no-passenger value. Each
    /// loop runs to its array's Length, so a slot type of size zero is skipped.
    /// </summary>
    public void ClearCargoContaintingForShip(int which_starship) {
        for (int i = 0; i < starships[which_starship].slot_type_1_containing.Length; i++) {
            starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_empty;
        }
        for (int i = 0; i < starships[which_starship].slot_type_2_containing.Length; i++) {
            starships[which_starship].slot_type_2_containing[i] = Constants.cargo_type.cargo_empty;
        }
        for (int i = 0; i < starships[which_starship].slot_type_3_containing.Length; i++) {
            starships[which_starship].slot_type_3_containing[i] = Constants.cargo_type.cargo_empty;
        }
        for (int i = 0; i < starships[which_starship].slot_type_4_containing.Length; i++) {
            starships[which_starship].slot_type_4_containing[i] = Constants.cargo_type.cargo_empty;
        }
        for (int i = 0; i < starships[which_starship].slot_type_5_passengers.Length; i++) {
            starships[which_starship].slot_type_5_passengers[i] = -5;
        }
        for (int i = 0; i < starships[which_starship].slot_type_6_passengers.Length; i++) {
            starships[which_starship].slot_type_6_passengers[i] = -5;
        }
        for (int i = 0; i < starships[which_starship].slot_type_7_passengers.Length; i++) {
            starships[which_starship].slot_type_7_passengers[i] = -5;
        }
    }

    /// <summary>
    /// Once a day, for each live ship that is in transit or stopped off-planet and not parked in
    /// orbit, steps its speed through DailyStarshipSpeedChange; a moving ship with destination -5
    /// is logged instead.
    /// </summary>
    public void DailyShipNonAuthoritativeUpdates() {

        for (int i = 0; i < starships.Count; i++) {
            Starship starship_entry = starships[i];
            if (starship_entry.is_archived == false) {
                // Stopped ships that are not on a planet pass this filter like in-transit ones;
                // the same test is shared by the two partial-day passes below.
                if ((starship_entry.ship_status == Constants.ShipStatus.in_transit) || (starship_entry.ship_status == Constants.ShipStatus.stopped && starship_entry.visibility_flag != Starship.starship_visible_flags.on_planet)) { //in_transit_or
                    if (starship_entry.is_orbiting == false) {
                        if (starship_entry.current_destination_planetoid != -5) {
                            starship_entry.DailyStarshipSpeedChange();
                        }
                        else {
                            Debug.LogError("ERROR: ship " + starship_entry.spaceship_id + " current_destination_planetoid == -5 while still traveling in space");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the same filter as the daily pass but only checks that a ship flying inside a system
    /// has a destination; it changes no state.
    /// </summary>
    public void PartialDayShipNonAuthoritativeUpdates() {

        for (int i = 0; i < starships.Count; i++) {
            Starship starship_entry = starships[i];
            if (starship_entry.is_archived == false) {
                if ((starship_entry.ship_status == Constants.ShipStatus.in_transit) || (starship_entry.ship_status == Constants.ShipStatus.stopped && starship_entry.visibility_flag != Starship.starship_visible_flags.on_planet)) { //in_transit_or
                    if (starship_entry.is_orbiting == false) {
                        if ((starship_entry.interstellar_leg_progress == Starship.starship_interstellar_flight_progress.not_on_interstellar_leg) ||
                        (starship_entry.interstellar_leg_progress == Starship.starship_interstellar_flight_progress.in_destination_system)) {
                            if (starship_entry.current_destination_planetoid == -5) { //shouldnt ever be -5 if in transit, but may in other circumstances
                                Debug.LogError("ERROR: ship " + starship_entry.spaceship_id + " current_destination_planetoid == -5 while still traveling in space");
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks each moving ship against the distance rule for its leg and fires the matching
    /// transition: within 1.5 units of the destination spaceport's light pillar it tries to land,
    /// within 30 of its steering target in the origin system it enters interstellar space, and
    /// within 15 in interstellar space it enters the destination system. Each transition is
    /// followed by a ship update in mode 2. Unlike the non-authoritative passes this one does not
    /// skip orbiting ships, so a ship still near the pillar retries landing each pass.
    /// </summary>
    public void PartialDayShipAuthoritativeUpdates() {

        for (int i = 0; i < starships.Count; i++) {
            Starship starship_entry = starships[i];
            if (starship_entry.is_archived == false) {
                if ((starship_entry.ship_status == Constants.ShipStatus.in_transit) || (starship_entry.ship_status == Constants.ShipStatus.stopped && starship_entry.visibility_flag != Starship.starship_visible_flags.on_planet)) { //in_transit_or
                    if ((starship_entry.interstellar_leg_progress == Starship.starship_interstellar_flight_progress.not_on_interstellar_leg) ||
                        (starship_entry.interstellar_leg_progress == Starship.starship_interstellar_flight_progress.in_destination_system)) {
                        if (starship_entry.current_destination_planetoid != -5) { //shouldnt ever be -5 if in transit, but may in other circumstances
                            // The target point is the light pillar of the spaceport on the
                            // destination planetoid, the same point the ship is aimed at on system
                            // entry and after space repairs.
                            if (Vector3.Distance(starship_entry.gameObject.transform.position, Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[
                                simulation_master_link.celestial_object_link.celestial_objects[starship_entry.current_destination_planetoid].GetComponent<Planetoid>().spaceport_id].lightPillar.transform.position) < 1.5f) {
                                    //starship arrived, do a planet/station entering function/sequence
                                    StarshipArrivedAtDestinationAttemptLanding(starship_entry.spaceship_id, simulation_master_link.celestial_object_link.celestial_objects[starship_entry.current_destination_planetoid].GetComponent<Planetoid>().spaceport_id);
                                if (simulation_master_link.game_mode == 2) {
                                    Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[starship_entry.spaceship_id], null, true);
                                }
                            }
                        }
                        else {
                            Debug.LogError("ERROR: ship " + starship_entry.spaceship_id + " current_destination_planetoid == -5 while still traveling in space");
                        }
                    }
                    else if (starship_entry.interstellar_leg_progress == Starship.starship_interstellar_flight_progress.in_origin_system) {
                        // current_destination_position is wherever moving_starship is currently
                        // steering; the wider 30-unit radius triggers the jump to the origin star.
                        if (Vector3.Distance(starship_entry.gameObject.transform.position, starship_entry.GetComponent<moving_starship>().current_destination_position) < 30f) {
                            StarshipLeftOriginSystemOnInterstellarFlight(starship_entry);
                            if (simulation_master_link.game_mode == 2) {
                                Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[starship_entry.spaceship_id], null, true);
                            }
                        }
                    }
                    else if (starship_entry.interstellar_leg_progress == Starship.starship_interstellar_flight_progress.in_interstellar_space) {
                        // Within 15 units of the steering point in galaxy view the interstellar
                        // leg ends.
                        if (Vector3.Distance(starship_entry.gameObject.transform.position, starship_entry.GetComponent<moving_starship>().current_destination_position) < 15f) {
                            StarshipArrivedAtDestinationSystemOnInterstellarFlight(starship_entry);
                            if (simulation_master_link.game_mode == 2) {
                                Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[starship_entry.spaceship_id], null, true);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the daily host-side checks in this order; repair dispatch precedes the breakdown roll,
    /// so a ship that breaks down today is served by the dispatch inside ShipBrokeDownMidFlight.
    /// </summary>
    public void DailyShipAuthoritativeUpdates() {
        UpdateShipGuardedStats();
        UpdateActivePirateAssaults();
        CheckAllShipsForWaitingForRepairShipSendIfOneIsAvailable();
        CheckAllInTransitShipsForNewBreakdownsAndAddDisrepair();
    }

    /// <summary>
    /// Adds a daily dose of wear to every live ship in space, then gives each in-transit ship two
    /// independent breakdown rolls against its combined wear; both must succeed.
    /// </summary>
    public void CheckAllInTransitShipsForNewBreakdownsAndAddDisrepair() {
        int random_number = 0;
        for (int i = 0; i < starships.Count; i++) {
            // Ships stranded or repairing in space still gain the .00075 raw wear, but only
            // in-transit ones can break down below.
            if (starships[i].is_archived == false && (starships[i].ship_status == Constants.ShipStatus.in_transit ||
                starships[i].ship_status == Constants.ShipStatus.repairing_in_space ||
                starships[i].ship_status == Constants.ShipStatus.waiting_for_repair_ship)) {
                    //adding disrepair while in space
                    AddDisrepairToShip(i, .00075f);
            }

            //percent chance to have this ship break down right now
            if (starships[i].is_archived == false && starships[i].ship_status == Constants.ShipStatus.in_transit) {
                // Integer Random.Range excludes the upper bound, so this draws 1 to 439. Wear is
                // disrepair and deterioration each times 100 and truncated; e.g. 0.5 and 0.2 give
                // 50 + 70 = 70 in total, a 70/439 chance per roll, about 2.5% after both rolls.
                random_number = Random.Range(1, 440);
                if (random_number <= (int)(starships[i].disrepair_percentage * 100) + (int)(starships[i].deterioration_percentage * 100)) {
                    random_number = Random.Range(1, 440);
                    if (random_number <= (int)(starships[i].disrepair_percentage * 100) + (int)(starships[i].deterioration_percentage * 100)) {
                        ShipBrokeDownMidFlight(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Always the next list position; ships are never removed, so ids are never reused.
    /// </summary>
    public int FindAvailableStarshipIndex() {
        return starships.Count;
    }

    /// <summary>
    /// Parks a ship until date_of_availability at planetoid_location, records the star system it is
    /// in, and sets visibility from the status: port statuses place it on the planet, order
    /// statuses hide it. Every call resets acceleration_completed and goes through
    /// ChangeStarshipStatus, so the change is broadcast and the UI refreshed.
    /// </summary>
    public void MakeStarshipUnavailable(int which_starship_id, Constants.ShipStatus ship_status, int planetoid_location, int date_of_availability) {
        //set date of landing at next planet
        starships[which_starship_id].unavailable_completion_date = date_of_availability;
        starships[which_starship_id].unavailable_planetoid_id_location = planetoid_location;
        // The star system comes from the planetoid's parent_celestial_id and is read before the
        // NONE check below, so planetoid_location has to be a valid index here.
        starships[which_starship_id].inside_which_star_system = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planetoid_location].GetComponent<Planetoid>().parent_celestial_id;
        if (planetoid_location != Constants.NONE) {
            starships[which_starship_id].current_origin_planetoid = planetoid_location;
        }

        //set to be unavailable
        if ((ship_status == Constants.ShipStatus.loading_unloading) ||
            (ship_status == Constants.ShipStatus.stopped && starships[which_starship_id].visibility_flag != Starship.starship_visible_flags.on_planet) ||
            (ship_status == Constants.ShipStatus.waiting_for_full_load) ||
            (ship_status == Constants.ShipStatus.waiting_for_dilithium_fuel)) {
                // Reached for port statuses, and for stopped only when the ship was not already on
                // the planet; a stopped ship already on the planet keeps its destination.
                starships[which_starship_id].current_destination_planetoid = Constants.NONE;
                starships[which_starship_id].visibility_flag = Starship.starship_visible_flags.on_planet;
        }
        else if ((ship_status == Constants.ShipStatus.on_order) || (ship_status == Constants.ShipStatus.on_order_launch_immediately)) {
                // On-order ships have no destination and are hidden until delivery, with
                // visibility set to unavailable so view changes keep them hidden.
                starships[which_starship_id].current_destination_planetoid = Constants.NONE;
                HideStarship(which_starship_id);
                starships[which_starship_id].visibility_flag = Starship.starship_visible_flags.unavailable;
        }

        // Reset on every call, whatever the new status.
        starships[which_starship_id].moving_starship_script_link.acceleration_completed = 0;

        ChangeStarshipStatus(which_starship_id, ship_status);
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) { Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[which_starship_id], null, true); }
    }

    /// <summary>
    /// Releases a parked ship and reports whether it was released; its unavailable date is cleared
    /// first even when the result is false. On-order ships become stopped on the planet, with a
    /// delivery story for the local player, and launch-immediately ones also start their route.
    /// Port statuses advance to the next stop and launch, returning false when departure fails so
    /// the ship stays parked. A stopped ship on a flight is released only for AI companies; every
    /// other case returns false.
    /// </summary>
    public bool MakeStarshipAvailable(int which_starship_id) {
        //set to be
        starships[which_starship_id].unavailable_completion_date = 0;

        if (starships[which_starship_id].ship_status == Constants.ShipStatus.on_order) {

            starships[which_starship_id].visibility_flag = Starship.starship_visible_flags.on_planet;
            ChangeStarshipStatus(which_starship_id, Constants.ShipStatus.stopped);

            if (starships[which_starship_id].owning_company == Globals.local_computer_company_id) {
                // Single-use types get news id 7 and different wording from regular ships' id 6.
                if (starship_types[starships[which_starship_id].spaceship_type].is_single_use_ship == false) {
                    simulation_master_link.NewNewsStory(6, "Your new " + starship_types[starships[which_starship_id].spaceship_type].starship_type_name + " starship was delivered on " +
                        simulation_master_link.celestial_object_link.celestial_objects[starships[which_starship_id].current_origin_planetoid].name, false);
                }
                else {
                    simulation_master_link.NewNewsStory(7, "Your " + starship_types[starships[which_starship_id].spaceship_type].starship_type_name
                        + " was delivered to " + simulation_master_link.celestial_object_link.celestial_objects[starships[which_starship_id].current_origin_planetoid].name, false);
                }
            }
            return true;
        }
        else if (starships[which_starship_id].ship_status == Constants.ShipStatus.on_order_launch_immediately) {

            starships[which_starship_id].visibility_flag = Starship.starship_visible_flags.on_planet;
            ChangeStarshipStatus(which_starship_id, Constants.ShipStatus.stopped);

            if (starships[which_starship_id].owning_company == Globals.local_computer_company_id) {
                if (starship_types[starships[which_starship_id].spaceship_type].is_single_use_ship == false) {
                    simulation_master_link.NewNewsStory(6, "Your new " + starship_types[starships[which_starship_id].spaceship_type].starship_type_name + " starship was delivered on " +
                        simulation_master_link.celestial_object_link.celestial_objects[starships[which_starship_id].current_origin_planetoid].name + " and is launching immediately", false);
                }
                else {
                    simulation_master_link.NewNewsStory(7, "Your " + starship_types[starships[which_starship_id].spaceship_type].starship_type_name
                        + " was delivered to " + simulation_master_link.celestial_object_link.celestial_objects[starships[which_starship_id].current_origin_planetoid].name + " and is launching immediately", false);
                }
            }
            // A ship ordered without a flight stays stopped on the planet even though launch was
            // requested.
            if (starships[which_starship_id].flight_assigned_to != Constants.NONE) {
                // For a remote human's ship in mode 2, passing true makes the switch send a ship
                // update to that player.
                if (simulation_master_link.game_mode == 2 && company_manager_link.companies[starships[which_starship_id].owning_company].controller_type == Constants.ControllerType.controller_type_remote_human) {
                    AttemptToSwitchShipFromStoppedToRunning(which_starship_id, true);
                } else {
                    AttemptToSwitchShipFromStoppedToRunning(which_starship_id, false); //makes it go to the next stop on its assigned route so don't get confused later
                }
            }
            return true;
        }
        else if (starships[which_starship_id].ship_status == Constants.ShipStatus.loading_unloading ||
                 starships[which_starship_id].ship_status == Constants.ShipStatus.waiting_for_full_load ||
                 starships[which_starship_id].ship_status == Constants.ShipStatus.waiting_for_dilithium_fuel) {
                // If departure fails, nothing below runs and the ship keeps its port status until
                // a later attempt.
                if (AdvanceRouteStops(which_starship_id, true)) { //advances the starship's next stop planetoid to whats next in the list and launches it if can
                starships[which_starship_id].visibility_flag = Starship.starship_visible_flags.in_system_view_visible;
                // Flags the spaceport where the ship was parked, found through
                // unavailable_planetoid_id_location, as having launched a ship this hour.
                spaceport_manager_link.spaceports[simulation_master_link.celestial_object_link.celestial_objects[starships[which_starship_id].unavailable_planetoid_id_location].GetComponent<Planetoid>().spaceport_id].has_launched_ship_this_hour_already = true;
                return true;
            }
            return false;
        }
        else if (starships[which_starship_id].ship_status == Constants.ShipStatus.stopped && starships[which_starship_id].flight_assigned_to != Constants.NONE) { //special case for ai owned ships
            if (Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[starships[which_starship_id].owning_company].controller_type == Constants.ControllerType.controller_type_ai) {
                return true;
            } else {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Turns on the model and the icon's parent. The wrench icon shows only for live ships waiting
    /// for or under repair in space, and the pirate icon only while an assault targets this ship.
    /// </summary>
    public void ShowStarship(int which_starship_id) {
        starships[which_starship_id].starship_render_object.SetActive(true);
        starships[which_starship_id].starship_icon_object.transform.parent.gameObject.SetActive(true);

        //if ship is under repair, give a wrench icon
        if (starships[which_starship_id].ship_status == Constants.ShipStatus.waiting_for_repair_ship ||
            starships[which_starship_id].ship_status == Constants.ShipStatus.repairing_in_space) {
            if (starships[which_starship_id].is_archived == false) {
                starships[which_starship_id].wrench_icon.SetActive(true);
            }
            else {
                starships[which_starship_id].wrench_icon.SetActive(false);
            }
        }
        else {
            starships[which_starship_id].wrench_icon.SetActive(false);
        }

        //if ship is under pirate attack, give a cross icon on the ship
        if (IsThereAnActivePirateAssaultOnShip(which_starship_id)) {
            starships[which_starship_id].pirate_icon.SetActive(true);
        }
        else {
            starships[which_starship_id].pirate_icon.SetActive(false);
        }
    }

    /// <summary>
    /// Linear scan of active assaults by target ship index; it keeps going after a match and
    /// returns true if any entry matches.
    /// </summary>
    public bool IsThereAnActivePirateAssaultOnShip(int checking_against_which_starship) {
        bool is_attacked = false;
        for (int i = 0; i < active_pirate_assaults.Count; i++) {
            if (active_pirate_assaults[i].target_starship_id == checking_against_which_starship) {
                is_attacked = true;
            }
        }
        return is_attacked;
    }

    /// <summary>
    /// Only the render object and the icon parent are switched off; the ship's own GameObject and
    /// components stay active.
    /// </summary>
    public void HideStarship(int which_starship_id) {
        starships[which_starship_id].starship_render_object.SetActive(false);
        starships[which_starship_id].starship_icon_object.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only in modes 1 and 2, routes a change notice by the owner's controller type: a local
    /// human's open ships window is refreshed, a remote human gets a packet, and an AI company is
    /// told directly.
    /// </summary>
    public void NotifyStarshipOwnerOfChange(int which_starship) {
        if (simulation_master_link.game_mode == 1 || simulation_master_link.game_mode == 2) {
            if (company_manager_link.companies[starships[which_starship].owning_company].controller_type == Constants.ControllerType.controller_type_local_human) {
                if (starships_window_gameobject_link.activeSelf) {
                    starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateOwnedShipsList(Constants.NONE, false, false, false);
                    if (starships_window_gameobject_link.GetComponent<Ships_Window_Script>().ships_starship_id_of_selected != Constants.NONE) {
                        starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateStarshipSelectedDetails(starships_window_gameobject_link.GetComponent<Ships_Window_Script>().ships_starship_id_of_selected, false);
                    }
                }
            }
            else if (company_manager_link.companies[starships[which_starship].owning_company].controller_type == Constants.ControllerType.controller_type_remote_human) {
                NotifyClientOfStarshipOwnerOfChangeSendPacket(which_starship);
            }
            else if (company_manager_link.companies[starships[which_starship].owning_company].controller_type == Constants.ControllerType.controller_type_ai) {
                Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.NotifyAIOfStarshipOwnerOfChange(which_starship);
            }
        }
    }

    /// <summary>
    /// Packets here share one layout: message type, packet type and a notify sub-id as three 4-byte
    /// uints, then the payload. Sub-id 0 plus the 4-byte ship index fills the 16-byte buffer
    /// exactly.
    /// </summary>
    public void NotifyClientOfStarshipOwnerOfChangeSendPacket(int which_starship) {
        byte[] data_to_send;
        data_to_send = new byte[16];
        using (MemoryStream m = new MemoryStream(data_to_send)) {
            using (BinaryWriter w = new BinaryWriter(m)) {
                w.Write((uint)Constants.MsgType.Packet);
                w.Write((uint)Constants.PacketType.notify);
                w.Write(0u);
                w.Write(which_starship);
            }
        }
        // Sent only to the Steam id of the company's owner, not to every client.
        Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendP2PPacket(data_to_send, company_manager_link.companies[starships[which_starship].owning_company].company_owner_steam_id, true);
    }

    /// <summary>
    /// Reads the ship index to consume the payload; the owned-ship list is refreshed only if the
    /// ships window is open.
    /// </summary>
    public void NotifyClientOfStarshipOwnerOfChangeRecievePacket(BinaryReader p) {
        int which_starship = p.ReadInt32();
        //refresh the owned ships list of the remote player who owns the ship
        if (starships_window_gameobject_link.activeSelf) {
            starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateOwnedShipsList(Constants.NONE, false, false, false);
        }
    }

    /// <summary>
    /// Client half of a purchase in mode 3: serialises every CreateStarship argument, in the same
    /// order, after sub-id 3.
    /// </summary>
    public void NotifyHostOfBuyShipSendPacket(int which_starship_type, int for_which_company, int cargo_type_1_size, int cargo_type_2_size, int cargo_type_3_size, int cargo_type_4_size, int seating_type_5_size, int seating_type_6_size, int seating_type_7_size,
            int unavailable_completion_date, int unavailable_planetoid_location, int which_flight_assigned_to, bool immediately_launch_ship) {
        byte[] data_to_send;
        // 12 header bytes plus twelve 4-byte ints (48) and one bool, which BinaryWriter writes as
        // a single byte: 12 + 48 + 1 = 61. A MemoryStream over a fixed array cannot grow, so a
        // field added without resizing throws on write.
        data_to_send = new byte[61]; //change if this changes
        using (MemoryStream m = new MemoryStream(data_to_send)) {
            using (BinaryWriter w = new BinaryWriter(m)) {
                w.Write((uint)Constants.MsgType.Packet);
                w.Write((uint)Constants.PacketType.notify);
                w.Write(3u);
                w.Write(which_starship_type);
                w.Write(for_which_company);
                w.Write(cargo_type_1_size);
                w.Write(cargo_type_2_size);
                w.Write(cargo_type_3_size);
                w.Write(cargo_type_4_size);
                w.Write(seating_type_5_size);
                w.Write(seating_type_6_size);
                w.Write(seating_type_7_size);
                w.Write(unavailable_completion_date);
                w.Write(unavailable_planetoid_location);
                w.Write(which_flight_assigned_to);
                w.Write(immediately_launch_ship);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(data_to_send, true);
    }

    /// <summary>
    /// Reads fields in exactly the order they were written; a mismatch would shift every later
    /// value. Unknown ship types, negative slot sizes and out-of-range planetoids are dropped
    /// before the request reaches CompanyActionBuyShip.
    /// </summary>
    public void NotifyHostOfBuyShipRecievePacket(BinaryReader p) {
        int which_starship_type = p.ReadInt32();
        int for_which_company = p.ReadInt32();
        int cargo_type_1_size = p.ReadInt32();
        int cargo_type_2_size = p.ReadInt32();
        int cargo_type_3_size = p.ReadInt32();
        int cargo_type_4_size = p.ReadInt32();
        int seating_type_5_size = p.ReadInt32();
        int seating_type_6_size = p.ReadInt32();
        int seating_type_7_size = p.ReadInt32();
        int unavailable_completion_date = p.ReadInt32();
        int unavailable_planetoid_location = p.ReadInt32();
        int which_flight_assigned_to = p.ReadInt32();
        bool immediately_launch_ship = p.ReadBoolean();
        Debug.Log("Recieved Notify Buy ship: " + which_starship_type + ", " + for_which_company);
        if (which_starship_type < 0 || which_starship_type >= starship_types.Count) {
            return;
        }
        if (cargo_type_1_size < 0 || cargo_type_2_size < 0 || cargo_type_3_size < 0 || cargo_type_4_size < 0 ||
            seating_type_5_size < 0 || seating_type_6_size < 0 || seating_type_7_size < 0) {
            return;
        }
        if (unavailable_planetoid_location < 0 || unavailable_planetoid_location >= simulation_master_link.celestial_object_link.celestial_objects.Count) {
            return;
        }
        Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionBuyShip(for_which_company, which_starship_type, cargo_type_1_size, 
            cargo_type_2_size, cargo_type_3_size, cargo_type_4_size, seating_type_5_size, seating_type_6_size, seating_type_7_size,
            unavailable_completion_date, unavailable_planetoid_location, which_flight_assigned_to, immediately_launch_ship);
    }

    /// <summary>
    /// Sub-id 10 with ship and route indexes; 12 + 4 + 4 = 20 bytes.
    /// </summary>
    public void NotifyHostOfAssignStarshipToRouteSendPacket(int which_starship, int which_route) {
        byte[] data_to_send;
        data_to_send = new byte[20];
        using (MemoryStream m = new MemoryStream(data_to_send)) {
            using (BinaryWriter w = new BinaryWriter(m)) {
                w.Write((uint)Constants.MsgType.Packet);
                w.Write((uint)Constants.PacketType.notify);
                w.Write(10u);
                w.Write(which_starship);
                w.Write(which_route);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(data_to_send, true);
    }

    /// <summary>
    /// Route -5 means no route and is accepted; any other route must index an existing flight.
    /// </summary>
    public void NotifyHostOfAssignStarshipToRouteRecievePacket(BinaryReader p) {
        int which_starship = p.ReadInt32();
        int which_route = p.ReadInt32();
        Debug.Log("Recieved Notify Assign Starship To Route: " + which_starship + ", " + which_route);
        if (!IsValidStarshipIndex(which_starship) || (which_route != -5 && (which_route < 0 || which_route >= flight_manager_link.flights.Count))) {
            return;
        }
        AttemptAssignStarshiptoRoute(which_starship, which_route);
    }

    /// <summary>
    /// Sub-id 11; the status travels as its int value, 20 bytes in all.
    /// </summary>
    public void NotifyHostOfChangeStarshipStatusSendPacket(int which_starship, Constants.ShipStatus new_ship_status) {
        byte[] data_to_send;
        data_to_send = new byte[20];
        using (MemoryStream m = new MemoryStream(data_to_send)) {
            using (BinaryWriter w = new BinaryWriter(m)) {
                w.Write((uint)Constants.MsgType.Packet);
                w.Write((uint)Constants.PacketType.notify);
                w.Write(11u);
                w.Write(which_starship);
                w.Write((int)new_ship_status);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(data_to_send, true);
    }

    /// <summary>
    /// Enum.IsDefined rejects ints that name no ShipStatus, since casting an int to an enum accepts
    /// any value.
    /// </summary>
    public void NotifyHostOfChangeStarshipStatusRecievePacket(BinaryReader p) {
        int which_starship = p.ReadInt32();
        Constants.ShipStatus new_ship_status = (Constants.ShipStatus)p.ReadInt32();
        if (!IsValidStarshipIndex(which_starship) || !System.Enum.IsDefined(typeof(Constants.ShipStatus), new_ship_status)) {
            return;
        }
        // On the host ChangeStarshipStatus in turn broadcasts the ship, so other clients see the
        // change too.
        ChangeStarshipStatus(which_starship, new_ship_status);
    }

    /// <summary>
    /// Bounds check for indexes read from packets; archived ships still pass it.
    /// </summary>
    private bool IsValidStarshipIndex(int which_starship) {
        return which_starship >= 0 && which_starship < starships.Count;
    }

    /// <summary>
    /// Validates and applies a route change for one ship. A real route must have stops, fit the
    /// ship's spaceport size and, when the type needs one, give the company a gate at every stop;
    /// each failure shows a message to the local owner only and returns false. Route -5 always
    /// succeeds. After assigning, mode 2 pushes flight and ship updates, mode 3 tells the host, and
    /// the local details panel is refreshed when open.
    /// </summary>
    public bool AttemptAssignStarshiptoRoute(int which_starship, int which_route) {

        // The flight is only read when the route is not -5, so no-route requests skip the flight
        // lookup.
        if ((which_route != -5 && flight_manager_link.flights[which_route].flight_is_archived) || starships[which_starship].is_archived) {
            Debug.LogError("Trying to assign a ship to an archived flight..  why??? or maybe an archived ship????");
            return false;
        }
        if (which_route != -5) { //assigning to a route
            if (flight_manager_link.flights[which_route].planetoid_stops_for_this_flight.Count > 0) {
                if (AreAllSpaceportsOnRouteBigEnoughForStarship(starships[which_starship].spaceship_type, which_route)) {
                    if (IfGatesAreRequiredForShipAttemptingToAssignAreThereSomeOwnedByCompany(starships[which_starship].spaceship_type, which_route, starships[which_starship].owning_company)) {

                        // All three modes assign locally first; they differ only in who is told
                        // afterwards.
                        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1) {
                            AssignStarshipToRoute(which_starship, which_route);
                            if (starships_window_gameobject_link.activeSelf) {
                                if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
                                    starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateStarshipSelectedDetails(starships_window_gameobject_link.GetComponent<Ships_Window_Script>().ships_starship_id_of_selected, true);
                                }
                            }
                        } else if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                            AssignStarshipToRoute(which_starship, which_route);
                            if (starships_window_gameobject_link.activeSelf) {
                                if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
                                    starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateStarshipSelectedDetails(starships_window_gameobject_link.GetComponent<Ships_Window_Script>().ships_starship_id_of_selected, true);
                                }
                            }
                            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendFlightUpdate(simulation_master_link.flight_manager_link.flights[which_route], null, true);
                            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[which_starship], null, true);
                        } else if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 3) {
                            AssignStarshipToRoute(which_starship, which_route);
                            if (starships_window_gameobject_link.activeSelf) {
                                if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
                                    starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateStarshipSelectedDetails(starships_window_gameobject_link.GetComponent<Ships_Window_Script>().ships_starship_id_of_selected, true);
                                }
                            }
                            NotifyHostOfAssignStarshipToRouteSendPacket(which_starship, which_route);
                        }
                        return true;
                    }
                    else {
                        if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
                            Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("Spaceport(s) on this route do not have a gate owned by you.");
                        }
                        return false;
                    }
                }
                else { //not big enough
                    if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
                        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("Some spaceports on this route are too small for this ship");
                    }
                    return false;
                }
            }
            else { //no stops for the route yet
                if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
                    Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("There are no stops on the route: " + flight_manager_link.flights[which_route].flight_name);
                }
                return false;
            }
        } else { //clicking the "no route" button

            if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1) {
                AssignStarshipToRoute(which_starship, which_route);
                if (starships_window_gameobject_link.activeSelf) {
                    if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
                        starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateStarshipSelectedDetails(starships_window_gameobject_link.GetComponent<Ships_Window_Script>().ships_starship_id_of_selected, true);
                    }
                }
            } else if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                // Captured before AssignStarshipToRoute overwrites flight_assigned_to, since that
                // previous flight is the one whose ship list changed and must be resent.
                int previous_route = starships[which_starship].flight_assigned_to;
                AssignStarshipToRoute(which_starship, which_route);
                if (starships_window_gameobject_link.activeSelf) {
                    if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
                        starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateStarshipSelectedDetails(starships_window_gameobject_link.GetComponent<Ships_Window_Script>().ships_starship_id_of_selected, true);
                    }
                }
                if (previous_route != -5) {
                    Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendFlightUpdate(simulation_master_link.flight_manager_link.flights[previous_route], null, true);
                }
                Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[which_starship], null, true);
            } else if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 3) {
                AssignStarshipToRoute(which_starship, which_route);
                if (starships_window_gameobject_link.activeSelf) {
                    if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
                        starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateStarshipSelectedDetails(starships_window_gameobject_link.GetComponent<Ships_Window_Script>().ships_starship_id_of_selected, true);
                    }
                }
                NotifyHostOfAssignStarshipToRouteSendPacket(which_starship, which_route);
            }

            return true;
        }

    }

    /// <summary>
    /// Types needing spaceport type 2 or more must find, at every stop, at least one gate owned by
    /// the company; the flag resets per stop and the first stop without one returns false. E.g.
    /// three stops with company gates at the first two only: the third resets the flag, finds none
    /// and returns false. Route -5, and types needing type 1 or less, return true.
    /// </summary>
    public bool IfGatesAreRequiredForShipAttemptingToAssignAreThereSomeOwnedByCompany(int which_starship_type, int which_route, int which_company) {
        if (starship_types[which_starship_type].smallest_spaceport_type_required > 1) {
            bool all_ports_have_gates_for_this_company = false;
            if (which_route != -5) { //not "no route" 
                for (int i = 0; i < flight_manager_link.flights[which_route].planetoid_stops_for_this_flight.Count; i++) {
                    all_ports_have_gates_for_this_company = false;
                    for (int c = 0; c < spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[flight_manager_link.flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id].GetComponent<Planetoid>().spaceport_id].spaceport_gates.Count; c++) {
                        if (spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[flight_manager_link.flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id].GetComponent<Planetoid>().spaceport_id].spaceport_gates[c].owning_company == which_company) {
                            all_ports_have_gates_for_this_company = true;
                        }
                    }
                    if (all_ports_have_gates_for_this_company == false) {
                        return false;
                    }
                }
            }
            else {
                return true; //it's a no route ship, so no stops for it
            }
        }
        return true; //ship doesnt need a dock's gates, xsmall or shuttle
    }

    /// <summary>
    /// Adds the ship to the flight's list only when missing, and only then resets its stop index to
    /// 0, so a ship already listed keeps its place on the route. Route -5 takes the ship off its
    /// current flight, marks it unassigned and stops it.
    /// </summary>
    public void AssignStarshipToRoute(int which_starship, int which_route) {
        if (which_route != -5) { //assigning to a route
            bool is_it_already_in_flight = false;
            //check if its already in the list before a route is selected late
            for (int j = 0; j < flight_manager_link.flights[which_route].ships_assigned_to_this_flight.Count; j++) {
                if (flight_manager_link.flights[which_route].ships_assigned_to_this_flight[j] == which_starship) {
                    is_it_already_in_flight = true;
                }
            }
            if (is_it_already_in_flight == false) { //ship wasnt in flight yet
                flight_manager_link.flights[which_route].ships_assigned_to_this_flight.Add(which_starship);
                starships[which_starship].current_stop_index_in_flight = 0;
            }

            //assign the ship to the route
            starships[which_starship].flight_assigned_to = which_route;
        }
        else { //clicking the "no route" button
            //just in case it's not in there anywhere it won't kill the program
            if (starships[which_starship].flight_assigned_to != -5) {
                // List.Remove takes out the first matching id and does nothing when the id is
                // absent.
                flight_manager_link.flights[starships[which_starship].flight_assigned_to].ships_assigned_to_this_flight.Remove(which_starship);
            }

            //assign the ship to the no route...
            starships[which_starship].flight_assigned_to = which_route;
            AttemptToSwitchShipFromRunningToStopped(which_starship, false);
        }
    }

    /// <summary>
    /// Returns false if any stop's spaceport_type is below the type's requirement; e.g. requirement
    /// 3 with stops of type 3, 2 and 4 gives false from the second. Route -5 and a route with no
    /// stops return true.
    /// </summary>
    public bool AreAllSpaceportsOnRouteBigEnoughForStarship(int which_starship_type, int which_route) {
        bool is_it_big_enough = true;
        if (which_route != -5) { //not "no route" 
            for (int i = 0; i < flight_manager_link.flights[which_route].planetoid_stops_for_this_flight.Count; i++) {
                if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[which_starship_type].smallest_spaceport_type_required > Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[flight_manager_link.flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id].GetComponent<Planetoid>().spaceport_id].spaceport_type) {
                    is_it_big_enough = false;
                }
            }
        }
        return is_it_big_enough;
    }

    /// <summary>
    /// Returns the list position of the ship with this id, or -1; since CreateStarship makes ids
    /// equal positions, the answer is ship_id itself whenever it is in range.
    /// </summary>
    public int FindStarshipIndexFromID(int ship_id) {
        for (int i = 0; i < starships.Count; i++) {
            if (starships[i].spaceship_id == ship_id) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The player's start/stop toggle. In modes 1 and 2 it flips launch-on-delivery for ordered
    /// ships, offering launch-immediately only to ships with a route, starts stopped ships and
    /// stops running ones directly. In mode 3 a stopped ship asks the host to start it, while
    /// stopping is applied locally with the remote flag set. Statuses not listed, such as repairs
    /// in space, are left alone.
    /// </summary>
    public void ToggleShipStatus(int which_starship) {
        if (starships[which_starship].is_archived == false) {
            if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                if (starships[which_starship].ship_status == Constants.ShipStatus.on_order) {
                    if (starships[which_starship].flight_assigned_to != -5) { //whether has a route
                        ChangeStarshipStatus(which_starship, Constants.ShipStatus.on_order_launch_immediately);
                    }
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.on_order_launch_immediately) {
                    ChangeStarshipStatus(which_starship, Constants.ShipStatus.on_order);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.stopped) {
                    AttemptToSwitchShipFromStoppedToRunning(which_starship, false);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.in_warp) {
                    AttemptToSwitchShipFromRunningToStopped(which_starship, false);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.repairing_at_gate) {
                    AttemptToSwitchShipFromRunningToStopped(which_starship, false);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.loading_unloading) {
                    AttemptToSwitchShipFromRunningToStopped(which_starship, false);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.waiting_for_full_load) {
                    AttemptToSwitchShipFromRunningToStopped(which_starship, false);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.waiting_for_dilithium_fuel) {
                    AttemptToSwitchShipFromRunningToStopped(which_starship, false);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.in_transit) {
                    AttemptToSwitchShipFromRunningToStopped(which_starship, false);
                }
            }
            else if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 3) {
                if (starships[which_starship].ship_status == Constants.ShipStatus.stopped) {
                    ClientRequestsShipSwitchFromStoppedToRunning(which_starship);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.in_warp) {
                    AttemptToSwitchShipFromRunningToStopped(which_starship, true);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.repairing_at_gate) {
                    AttemptToSwitchShipFromRunningToStopped(which_starship, true);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.loading_unloading) {
                    AttemptToSwitchShipFromRunningToStopped(which_starship, true);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.waiting_for_full_load) {
                    AttemptToSwitchShipFromRunningToStopped(which_starship, true);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.waiting_for_dilithium_fuel) {
                    AttemptToSwitchShipFromRunningToStopped(which_starship, true);
                }
                else if (starships[which_starship].ship_status == Constants.ShipStatus.in_transit) {
                    AttemptToSwitchShipFromRunningToStopped(which_starship, true);
                }
            }
        }
        else {
            Debug.LogError("trying to activate an archived ship????!");
        }
    }

    /// <summary>
    /// Client-side pre-check that mirrors the host's: the route must have at least two stops before
    /// sub-id 12 and the ship index (16 bytes) are sent; otherwise the local player is told why.
    /// </summary>
    public void ClientRequestsShipSwitchFromStoppedToRunning(int which_starship) {
        if (starships[which_starship].flight_assigned_to != -5) {
            if (flight_manager_link.flights[starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight.Count > 1) {
                byte[] data_to_send;
                data_to_send = new byte[16];
                using (MemoryStream m = new MemoryStream(data_to_send)) {
                    using (BinaryWriter w = new BinaryWriter(m)) {
                        w.Write((uint)Constants.MsgType.Packet);
                        w.Write((uint)Constants.PacketType.notify);
                        w.Write(12u);
                        w.Write(which_starship);
                    }
                }
                Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(data_to_send, true);
            }
            else {
                simulation_master_link.gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("There needs to be at least two stops on the assigned route.");
            }
        }
        else {
            simulation_master_link.gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("This ship has no route assigned!");
        }
    }

    /// <summary>
    /// Only the bounds of the index are checked here; AttemptToSwitchShipFromStoppedToRunning
    /// applies its own route and status rules.
    /// </summary>
    public void NotifyHostOfAttemptToSwitchShipFromStoppedToRunningReceivePacket(BinaryReader p) {
        int which_starship = p.ReadInt32();
        Debug.Log("Recieved AttemptToSwitchShipFromStoppedToRunning : " + which_starship);
        if (!IsValidStarshipIndex(which_starship)) {
            return;
        }
        AttemptToSwitchShipFromStoppedToRunning(which_starship, true);
    }

    /// <summary>
    /// Starts a stopped ship on a planet: finds which route stop is the planet it is at, marks it
    /// waiting for a gate and tries to move it into one of the company's gates there. If that
    /// planet is not on the route, the ship is sent toward the first stop instead. A live ship in
    /// any other state is just activated and marked in transit.
    /// </summary>
    public void AttemptToSwitchShipFromStoppedToRunning(int which_starship, bool for_remote_client) { //for_remote_client is used in the multiplayer server in this client/host server authoratative model
        int which_spaceport_to_depart = -5;
        if (starships[which_starship].flight_assigned_to != -5) {
            if (starships[which_starship].is_archived == false) {
                if (starships[which_starship].ship_status == Constants.ShipStatus.stopped && starships[which_starship].visibility_flag == Starship.starship_visible_flags.on_planet) {
                    if (starships[which_starship].flight_assigned_to != -5) {
                        if (flight_manager_link.flights[starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight.Count > 1) {
                                                        
                            // Scans stops for the ship's current origin; on the first match j is
                            // pushed past Count so the loop ends after a single placement attempt.
                            int j = 0;
                            while (j < flight_manager_link.flights[starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight.Count) {
                                if (flight_manager_link.flights[starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[j].which_planetoid_id == starships[which_starship].current_origin_planetoid) {
                                    which_spaceport_to_depart = j;
                                    starships[which_starship].gameObject.SetActive(true);
                                    ChangeStarshipStatus(which_starship, Constants.ShipStatus.manufacturer_waiting_for_gate);
                                    LookForOpenGateForManufacturerToMoveShipTo(which_starship, simulation_master_link.celestial_object_link.celestial_objects[flight_manager_link.flights[starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[j].which_planetoid_id].GetComponent<Planetoid>().spaceport_id, which_spaceport_to_depart);
                                    
                                    j = flight_manager_link.flights[starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight.Count + 1;
                                }
                                j++;
                            }
                            //shouldnt really ever be -5..
                            if (which_spaceport_to_depart == -5) {
                                // No stop matches the planet: with index -1, AdvanceRouteStops
                                // moves to stop 0 and, because the old index was -1, orders the
                                // ship straight there.
                                Debug.Log("attempttoswithfromstoppedtorunning route stop -5");
                                starships[which_starship].gameObject.SetActive(true);
                                ChangeStarshipStatus(which_starship, Constants.ShipStatus.in_transit);
                                starships[which_starship].current_stop_index_in_flight = -1;
                                AdvanceRouteStops(which_starship, true);
                            }
                        }
                        else {
                            simulation_master_link.gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("There are not at least two stops for the route this ship is assigned to.");
                        }
                    }
                }
                else {
                    Debug.Log("attempttoswithfromstoppedtorunning wefwgewef");
                    starships[which_starship].gameObject.SetActive(true);
                    ChangeStarshipStatus(which_starship, Constants.ShipStatus.in_transit);
                }
            }
        }
        else {
            simulation_master_link.gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("This ship has no route assigned");
        }

        // The remote flag only matters for the host in mode 2, and only for ships another player
        // owns.
        if (for_remote_client) {
            if (starships[which_starship].owning_company != Globals.local_computer_company_id) {
                if (simulation_master_link.game_mode == 2) {
                    Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[which_starship], null, true);
                }
            }
        }

     }

    /// <summary>
    /// Stopping is only a status change. A ship stopped in flight still passes the update filters
    /// while off-planet, and on landing LandStarshipAtSpaceport parks it as stopped instead of
    /// starting a refit.
    /// </summary>
    public void AttemptToSwitchShipFromRunningToStopped(int which_starship, bool for_remote_client) {
        ChangeStarshipStatus(which_starship, Constants.ShipStatus.stopped);

        if (for_remote_client) {
            if (starships[which_starship].owning_company != Globals.local_computer_company_id) {
                if (simulation_master_link.game_mode == 2) {
                    Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[which_starship], null, true);
                }
            }
        }
    }

    /// <summary>
    /// Moves a ship from its origin system into interstellar space: scales it up, makes it visible
    /// only in galaxy view, adds departure wear, jumps it to the origin star, records that point
    /// for the later warp fuel charge, and aims it at the destination star at twice the type's
    /// interstellar speed.
    /// </summary>
    public void StarshipLeftOriginSystemOnInterstellarFlight(Starship starship_entry) {

        Debug.Log("Starship Left Origin System on Interstellar Flight " + starship_entry.spaceship_name);

        //Mark that the ship is in interstellar space.
        starship_entry.interstellar_leg_progress = Starship.starship_interstellar_flight_progress.in_interstellar_space;

        //Unfortunately, due to the scale of the galaxy, I need to scale the ship up for interstellar space only for visibility
        starship_entry.starship_scaled_up_for_interstellar_travel = true;

        //Make sure it's visible in Galaxy View
        starship_entry.visibility_flag = Starship.starship_visible_flags.in_galaxy_view_visible;
        // NONE here means the ship belongs to no system until it arrives.
        starship_entry.inside_which_star_system = Constants.NONE;

        // Galaxy-view ships are hidden while a system or planet view is up and shown otherwise.
        if (simulation_master_link.is_system_view_active == true || simulation_master_link.is_planet_view_active == true) {
            HideStarship(starship_entry.spaceship_id);
        } else {
            ShowStarship(starship_entry.spaceship_id);
        }

        // .009 raw wear; through AddDisrepairToShip a 0.8-reliability ship with no deterioration
        // gains .0018 disrepair.
        AddDisrepairToShip(starship_entry.spaceship_id, .009f); //adding a little disrepair as it leaves the gate

        // Next the ship jumps to the origin star, the parent transform of its origin planetoid,
        // and that point is saved as interstellar_departing_star_location before the ship is aimed
        // at the destination star.
        Debug.Log("Starship left origin system on interstellar flight " + starship_entry.name);

        //move ship to star location
        starship_entry.transform.position = simulation_master_link.celestial_object_link.celestial_objects[starship_entry.current_origin_planetoid].transform.parent.position;

        //save World Location of Star of ship leaving (this and target position will be used to return it to system view vs intra-system view)
        starship_entry.interstellar_departing_star_location = starship_entry.transform.position; //Technically this could overlap with leaving the star_location in system view.

        //have the ship face the target, and set ship for galaxy view speed
        starship_entry.GetComponent<moving_starship>().PointShipAtDestination(simulation_master_link.celestial_object_link.celestial_objects[starship_entry.current_destination_planetoid].transform.parent.position, false);
        // E.g. a type rated 50 AUD between stars moves at 100 on this leg.
        starship_entry.GetComponent<moving_starship>().ResetShipSpeedAndRate(starship_types[starship_entry.spaceship_type].interstellar_speed * 2f, 1);

        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starship_entry, null, true);
        }
    }

    /// <summary>
    /// Reverses the departure: drops the scale-up, makes the ship a system-view object of the
    /// destination star, adds arrival wear, charges warp fuel using the saved departure point,
    /// places it at the system entry point, and aims it at the destination spaceport at system top
    /// speed.
    /// </summary>
    public void StarshipArrivedAtDestinationSystemOnInterstellarFlight(Starship starship_entry) {
        //mark it as being in the destination star
        starship_entry.interstellar_leg_progress = Starship.starship_interstellar_flight_progress.in_destination_system;
        starship_entry.starship_scaled_up_for_interstellar_travel = false;
        starship_entry.visibility_flag = Starship.starship_visible_flags.in_system_view_visible;
        // The system id comes from the Star component on the destination planetoid's parent.
        starship_entry.inside_which_star_system = simulation_master_link.celestial_object_link.celestial_objects[starship_entry.current_destination_planetoid].transform.parent.GetComponent<Star>().celestial_object_id;

        // Shown only when the player is viewing this very system; in galaxy view it is hidden
        // because it is now a system-view object.
        if (simulation_master_link.is_system_view_active == true || simulation_master_link.is_planet_view_active == true) {
            if (simulation_master_link.currently_focused_system_star_celestial_object_id == starship_entry.inside_which_star_system) {
                ShowStarship(starship_entry.spaceship_id);
            }
            else {
                HideStarship(starship_entry.spaceship_id);
            }
        } else {
            HideStarship(starship_entry.spaceship_id);
        }

        AddDisrepairToShip(starship_entry.spaceship_id, .009f); //adding some disrepair for landing at a place after travelling for so long!

        //use exit locations when ship is leaving system
        starship_entry.SpendDilithiumFuelAfterArrivingAtDestinationStar(starship_entry.interstellar_departing_star_location);

        // Zeroed once the fuel charge has used it.
        starship_entry.interstellar_departing_star_location = Vector3.zero;

        Debug.Log("Starship arrived at destination system on interstellar leg " + starship_entry.name);

        //move ship to the system entry location
        starship_entry.transform.position = simulation_master_link.GetComponent<Simulation_Master>().celestial_object_link.GetExitSystemLocationOfCurrentInterstellarLeg(starship_entry.inside_which_star_system, simulation_master_link.celestial_object_link.celestial_objects[starship_entry.current_origin_planetoid].transform.parent.GetComponent<Star>().celestial_object_id);

        //set ship for intra-system speed
        starship_entry.GetComponent<moving_starship>().ResetShipSpeedAndRate(starship_types[starship_entry.spaceship_type].star_system_top_speed, 1);
        // Entry position comes from GetExitSystemLocationOfCurrentInterstellarLeg, given this
        // system and the origin star's id; the ship then turns toward the destination spaceport's
        // light pillar.
        starship_entry.GetComponent<moving_starship>().PointShipAtDestination(Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_entry.current_destination_planetoid].GetComponent<Planetoid>().spaceport_id].lightPillar.transform.position, true);

        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starship_entry, null, true);
        }
        // Steam stats count only the local company's arrivals, and only when the Steam API is
        // initialised.
        if (SteamManager.Initialized && starship_entry.owning_company == Globals.local_computer_company_id) {
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().s_interstellarFlights++;
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().UpdateStats();
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().UpdateAchievements();
        }
    }

    /// <summary>
    /// Single-use rockets land and retire at once; other ships need an open gate owned by their
    /// company. With none free the ship goes into orbit, parented to the destination planetoid, and
    /// AI owners are notified.
    /// </summary>
    public void StarshipArrivedAtDestinationAttemptLanding(int which_starship, int which_spaceport) {

        // Parked ships record the planetoid's parent_celestial_id as their system, matching
        // MakeStarshipUnavailable.
        starships[which_starship].inside_which_star_system = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>().parent_celestial_id;

        if (starship_types[starships[which_starship].spaceship_type].is_single_use_ship == true) { //its one of the rockets we're shipping cargo with
            OneTimeUseRocketLandAtSpaceport(which_starship, which_spaceport);
        }
        else { //its a real ship, that has a gate that needs occupying.. :)
            int which_gate = spaceport_manager_link.spaceports[which_spaceport].FindOpenGateOwnedByCompany(starships[which_starship].owning_company, which_starship);
            if (which_gate != -5) {
                LandStarshipAtSpaceport(which_starship, which_spaceport, which_gate);
            } else {
                // Only the first failed attempt records the date, so orbit time counts from the
                // first arrival however often landing is retried.
                if (starships[which_starship].is_orbiting == false) {
                    starships[which_starship].is_orbiting = true;
                    starships[which_starship].started_orbiting_date = Globals.simulation_master.GetComponent<Simulation_Master>().current_date;
                }
                // As a child of the planetoid the ship follows it while orbiting.
                starships[which_starship].transform.parent = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starships[which_starship].current_destination_planetoid].transform;
                if (Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[starships[which_starship].owning_company].controller_type == Constants.ControllerType.controller_type_local_human) {
                    //orbiting
                } else if (Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[starships[which_starship].owning_company].controller_type == Constants.ControllerType.controller_type_ai) {
                    Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.NotifyAIOfNoFreeGate(which_starship, starships[which_starship].owning_company, which_spaceport);
                }
            }
        }
    }

    /// <summary>
    /// Settles a rocket's trip: charges fuel and in-flight cargo upkeep, unloads cargo when it has
    /// a flight, then retires it without a sale. Ledger entries are written only in modes 1 and 2.
    /// The host broadcasts the ship and tells its owner what the delivery earned, and AI owners are
    /// notified outside mode 3.
    /// </summary>
    public void OneTimeUseRocketLandAtSpaceport(int which_starship, int which_spaceport) {
        float earned_from_cargo_delivery_for_callback_notification = 0;

        // A ship flying to the first stop with index -1 was sent there from off the route;
        // arriving makes the index 0.
        if (starships[which_starship].current_stop_index_in_flight == -1 &&
            starships[which_starship].current_destination_planetoid == flight_manager_link.flights[starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[0].which_planetoid_id) {
            starships[which_starship].current_stop_index_in_flight = 0;
        }

        starships[which_starship].is_orbiting = false;

        //charge main engine fuel costs for fuel consumed during the trip AND going into orbit, next for 1/4 going into orbit, then back down the gravity wells to the ground
        starships[which_starship].fuel_used_this_trip += starship_types[starships[which_starship].spaceship_type].base_fuel_usage_per_day_of_acceleration * starships[which_starship].days_of_acceleration;
        // Fuel is the type's daily acceleration usage times days accelerating, plus a quarter of
        // what leaving the destination's gravity costs; e.g. 2 per day over 3 days plus 8/4 adds 6
        // + 2 = 8.
        starships[which_starship].fuel_used_this_trip += starships[which_starship].GetFuelUsedForDepartingPlanetoid(starships[which_starship].current_destination_planetoid) / 4;
        // GetFuelCost prices the total at the destination planetoid; the spend and the ledger
        // entry use the same amount, negated for the ledger.
        float fuel_cost = simulation_master_link.GetFuelCost(starships[which_starship].fuel_used_this_trip, starships[which_starship].current_destination_planetoid);
        simulation_master_link.AttemptToSpendMoney(true, starships[which_starship].owning_company, fuel_cost, Constants.money_exchanged_reason.ship_fuel, true);
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            company_manager_link.companies[starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.ship_fuel, -1 * fuel_cost, which_starship, which_spaceport, starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_empty, Constants.NONE);
        }

        //charge cargo maintenance costs for the time spent in transit... no real gate fees or docking fees for rockets, they're cheap..
        float cargo_maintenance_costs = simulation_master_link.GetInFlightCargoMaintenanceCosts(which_starship);
        simulation_master_link.AttemptToSpendMoney(true, starships[which_starship].owning_company, cargo_maintenance_costs, Constants.money_exchanged_reason.in_transit_cargo_maintenance, true);
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            company_manager_link.companies[starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.in_transit_cargo_maintenance, -1 * cargo_maintenance_costs, which_starship, which_spaceport, starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_empty, Constants.NONE);
        }
        //unload cargo on arrival
        if (starships[which_starship].flight_assigned_to != Constants.NONE && starships[which_starship].ship_status != Constants.ShipStatus.stopped) {
            // A rocket with a flight unloads here whether it was running or stopped; with no
            // flight nothing is unloaded and the earnings stay 0.
            earned_from_cargo_delivery_for_callback_notification = cargo_manager_link.StarshipArrivesAtSpaceportUnloadCargo(which_starship, which_spaceport);
        } else if (starships[which_starship].flight_assigned_to != Constants.NONE && starships[which_starship].ship_status == Constants.ShipStatus.stopped) {
            earned_from_cargo_delivery_for_callback_notification = cargo_manager_link.StarshipArrivesAtSpaceportUnloadCargo(which_starship, which_spaceport);
        }
        
        // Retirement archives and deactivates the entry but leaves it in the list, so the lines
        // below can still read its owner and flight.
        RetireStarShip(which_starship, false);

        simulation_master_link.gui_script_maingame_link.UpdateManageShipPanel(which_starship);
        if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
            if (starships_window_gameobject_link.activeSelf == true) {
                starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateOwnedShipsList(Constants.NONE, false, false, false);
            }
        }

        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[which_starship], null, true);
            // The landing packet carries the cargo earnings so the owner's client can show the
            // cash effect.
            NotifyClientOfStarShipLandingSendPacket(which_starship, which_spaceport, earned_from_cargo_delivery_for_callback_notification);
        }

        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode != 3) {
            if (Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[starships[which_starship].owning_company].controller_type == Constants.ControllerType.controller_type_ai) {
                Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.NotifyAIOfRocketLanding(starships[which_starship].owning_company, which_starship, starships[which_starship].flight_assigned_to);
            }
        }
    }

    /// <summary>
    /// Moves a starting ship into one of its company's free gates and parks it as loading_unloading
    /// for its refit time, so MakeStarshipAvailable later treats it as a port stop and advances it
    /// along the route. The stop index is set even when no gate is free; the ship then stays in
    /// manufacturer_waiting_for_gate.
    /// </summary>
    public void LookForOpenGateForManufacturerToMoveShipTo(int which_starship, int which_spaceport, int which_stop_on_the_route) {
        int which_gate = spaceport_manager_link.spaceports[which_spaceport].FindOpenGateOwnedByCompany(starships[which_starship].owning_company, which_starship);
        starships[which_starship].current_stop_index_in_flight = which_stop_on_the_route;
        if (which_gate != -5) {
            starships[which_starship].gameObject.SetActive(true);
            spaceport_manager_link.spaceports[which_spaceport].spaceport_gates[which_gate].PlaceShipInGate(which_starship, false, false);
            // The turnaround multiplier uses unavailable_planetoid_id_location as it stood before
            // this call updates it, the planet where the ship was last parked.
            MakeStarshipUnavailable(which_starship, Constants.ShipStatus.loading_unloading, spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host, 
                simulation_master_link.current_date + (int)(starship_types[starships[which_starship].spaceship_type].refit_time * GetStarshipTurnaroundMultiplier(starships[which_starship].unavailable_planetoid_id_location, which_starship))); //landing at the location for the attempt to depart earlier
        }
    }

    /// <summary>
    /// Docks a ship at a gate and settles the trip like the rocket path: landing wear, fuel and
    /// cargo upkeep charges with ledger entries in modes 1 and 2, and unloading when it has a
    /// flight. A running ship is then parked as loading_unloading for its refit time and may start
    /// gate repairs; a stopped or unassigned ship is parked as stopped. The host then broadcasts
    /// and sends the landing cash packet.
    /// </summary>
    public void LandStarshipAtSpaceport(int which_starship, int which_spaceport, int which_gate) {
        float earned_from_cargo_delivery_for_callback_notification = 0;
        if (starships[which_starship].current_stop_index_in_flight == -1 &&
            starships[which_starship].current_destination_planetoid == flight_manager_link.flights[starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[0].which_planetoid_id) {
            starships[which_starship].current_stop_index_in_flight = 0;
        }

        // .015 raw wear before reliability; e.g. reliability 0.8 turns it into .003 disrepair plus
        // the deterioration surcharge.
        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.AddDisrepairToShip(which_starship, .015f); //adding a little disrepair as it lands

        starships[which_starship].is_orbiting = false;
        spaceport_manager_link.spaceports[which_spaceport].spaceport_gates[which_gate].PlaceShipInGate(which_starship, true, false);

        //charge main engine fuel costs for fuel consumed during the trip AND going into orbit, next for 1/4 going into orbit, then back down the gravity wells to the ground
        starships[which_starship].fuel_used_this_trip += starship_types[starships[which_starship].spaceship_type].base_fuel_usage_per_day_of_acceleration * starships[which_starship].days_of_acceleration;
        // The same fuel formula as for rockets, charged at the destination planetoid.
        starships[which_starship].fuel_used_this_trip += starships[which_starship].GetFuelUsedForDepartingPlanetoid(starships[which_starship].current_destination_planetoid) / 4;
        float fuel_cost = simulation_master_link.GetFuelCost(starships[which_starship].fuel_used_this_trip, starships[which_starship].current_destination_planetoid);
        simulation_master_link.AttemptToSpendMoney(true, starships[which_starship].owning_company, fuel_cost, Constants.money_exchanged_reason.ship_fuel, true);
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            company_manager_link.companies[starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.ship_fuel, -1 * fuel_cost, which_starship, which_spaceport, starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_empty, Constants.NONE);
        }

        //charge cargo maintenance costs for the time spent in transit
        float cargo_maintenance_costs = simulation_master_link.GetInFlightCargoMaintenanceCosts(which_starship);
        simulation_master_link.AttemptToSpendMoney(true, starships[which_starship].owning_company, cargo_maintenance_costs, Constants.money_exchanged_reason.in_transit_cargo_maintenance, true);
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            company_manager_link.companies[starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.in_transit_cargo_maintenance, -1 * cargo_maintenance_costs, which_starship, which_spaceport, starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_empty, Constants.NONE);
        }
        //unload cargo on arrival
        if (starships[which_starship].flight_assigned_to != Constants.NONE && starships[which_starship].ship_status != Constants.ShipStatus.stopped) {
            earned_from_cargo_delivery_for_callback_notification = cargo_manager_link.StarshipArrivesAtSpaceportUnloadCargo(which_starship, which_spaceport);
            // Refit ends today plus refit_time times the turnaround multiplier, truncated; e.g.
            // day 100, refit 6 and one medium taxi service give 100 + (int)(6*0.78) = 104.
            MakeStarshipUnavailable(which_starship, Constants.ShipStatus.loading_unloading, starships[which_starship].current_destination_planetoid,
                simulation_master_link.current_date + (int)(starship_types[starships[which_starship].spaceship_type].refit_time * GetStarshipTurnaroundMultiplier(starships[which_starship].current_destination_planetoid, which_starship))); //landing at the location for the trip just completed

            // Only running ships are considered for repairs; starting them replaces
            // loading_unloading with repairing_at_gate and a three-day end date.
            CheckIfLocalMaintenanceShedIsAvailableToRepairShipJustLandedAndStartRepairs(which_starship, spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host);
        } else if (starships[which_starship].flight_assigned_to != Constants.NONE && starships[which_starship].ship_status == Constants.ShipStatus.stopped) {
            earned_from_cargo_delivery_for_callback_notification = cargo_manager_link.StarshipArrivesAtSpaceportUnloadCargo(which_starship, which_spaceport);
            MakeStarshipUnavailable(which_starship, Constants.ShipStatus.stopped, starships[which_starship].current_destination_planetoid,
                simulation_master_link.current_date + (int)(starship_types[starships[which_starship].spaceship_type].refit_time * GetStarshipTurnaroundMultiplier(starships[which_starship].current_destination_planetoid, which_starship))); //landing at the location for the trip just completed
        } else {
            //no flight to unload for
            MakeStarshipUnavailable(which_starship, Constants.ShipStatus.stopped, starships[which_starship].current_destination_planetoid,
                simulation_master_link.current_date + (int)(starship_types[starships[which_starship].spaceship_type].refit_time * GetStarshipTurnaroundMultiplier(starships[which_starship].current_destination_planetoid, which_starship))); //landing at the location for the trip just completed
        }

        simulation_master_link.gui_script_maingame_link.UpdateManageShipPanel(which_starship);
        if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
            if (starships_window_gameobject_link.activeSelf == true) {
                starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateOwnedShipsList(Constants.NONE, false, false, false);
            }
        }

        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[which_starship], null, true);
            NotifyClientOfStarShipLandingSendPacket(which_starship, which_spaceport, earned_from_cargo_delivery_for_callback_notification);
        }

    }

    /// <summary>
    /// Multiplies 1 by 0.85, 0.78 or 0.7 for each small, medium or large taxi service the ship's
    /// company owns on the planetoid, so buildings stack; e.g. one small and one large give
    /// 0.85*0.7 = 0.595. Other companies' buildings are ignored, and with none the result is 1.
    /// </summary>
    public float GetStarshipTurnaroundMultiplier(int which_planetoid, int which_starship) {
        int which_company = starships[which_starship].owning_company;
        float turnaround_time_multiplier = 1;

        for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings.Count; i++) {
            if (which_company == Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[i].owning_company) {
                if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[i].surface_building_type == Constants.surface_building_type.taxi_services_small) {
                    turnaround_time_multiplier *= .85f;
                }
                else if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[i].surface_building_type == Constants.surface_building_type.taxi_services_medium) {
                    turnaround_time_multiplier *= .78f;
                }
                else if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[i].surface_building_type == Constants.surface_building_type.taxi_services_large) {
                    turnaround_time_multiplier *= .7f;
                }
            }
        }

        return turnaround_time_multiplier;
    }

    /// <summary>
    /// Writes a ship's status and handles everything tied to it: mode 3 tells the host, mode 2
    /// broadcasts the ship, the ship panel and owner's list refresh, the wrench icon and engine
    /// particles toggle on entering or leaving space repair, and the details panel refreshes if
    /// this ship is selected.
    /// </summary>
    public void ChangeStarshipStatus(int which_starship, Constants.ShipStatus new_ship_status) {

        // Kept so that leaving space repair restarts the particles only when the ship really was
        // in one of the two repair states.
        Constants.ShipStatus old_starship_status = starships[which_starship].ship_status;

        starships[which_starship].ship_status = new_ship_status;
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 3) {
            NotifyHostOfChangeStarshipStatusSendPacket(which_starship, new_ship_status);
        } 
        else if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[which_starship], null, true);
        }
        simulation_master_link.gui_script_maingame_link.UpdateManageShipPanel(which_starship);
        if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
            if (starships_window_gameobject_link.activeSelf == true) {
                starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateOwnedShipsList(Constants.NONE, false, false, false);
            }
        }
        //if ship is under repair, give a wrench icon
        if ((starships[which_starship].ship_status == Constants.ShipStatus.waiting_for_repair_ship ||
            starships[which_starship].ship_status == Constants.ShipStatus.repairing_in_space) &&
            starships[which_starship].is_archived == false) {
                starships[which_starship].wrench_icon.SetActive(true);
                // GetComponentsInChildren with true includes inactive children, so every particle
                // system under the render object is stopped, hidden ones too.
                foreach (ParticleSystem p in starships[which_starship].starship_render_object.GetComponentsInChildren<ParticleSystem>(true)) {
                    p.Stop();
                }
        }
        else {
            if (old_starship_status == Constants.ShipStatus.repairing_in_space || old_starship_status == Constants.ShipStatus.waiting_for_repair_ship) {
                starships[which_starship].wrench_icon.SetActive(false);
                foreach (ParticleSystem p in starships[which_starship].starship_render_object.GetComponentsInChildren<ParticleSystem>(true)) {
                    p.Play();
                }
            }
        }

        if (starships_window_gameobject_link.activeSelf == true) {
            if (starships[which_starship].owning_company == Globals.local_computer_company_id && starships_window_gameobject_link.GetComponent<Ships_Window_Script>().ships_starship_id_of_selected == which_starship) {
                starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateStarshipSelectedDetails(starships_window_gameobject_link.GetComponent<Ships_Window_Script>().ships_starship_id_of_selected, false);
            }
        }
    }

    /// <summary>
    /// Departs the ship from its current origin straight to the given planetoid with stop index -5,
    /// marks it in transit and refreshes the UI; the old stop index is passed on to
    /// StarshipDepartStarport.
    /// </summary>
    public void OrderShipToDifferentPlanetoidImmediately(int which_starship, int which_planetoid_destination, int old_stop_index_on_flight) {
        starships[which_starship].current_destination_planetoid = which_planetoid_destination;
        starships[which_starship].StarshipDepartStarport(starships[which_starship].current_origin_planetoid, which_planetoid_destination, -5, old_stop_index_on_flight, false);
        ChangeStarshipStatus(which_starship, Constants.ShipStatus.in_transit);

        simulation_master_link.gui_script_maingame_link.UpdateManageShipPanel(which_starship);
        if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
            if (starships_window_gameobject_link.activeSelf == true) {
                starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateOwnedShipsList(Constants.NONE, false, false, false);
            }
        }
    }

    /// <summary>
    /// Moves the stop index to the next route stop, wrapping past the end, and departs toward it.
    /// Returns false only when launching and StarshipDepartStarport fails, as when the owner can't
    /// pay port and fuel costs. With launch_ship false it only advances the index. A ship with no
    /// flight, or on an archived flight, is stopped and true is returned.
    /// </summary>
    public bool AdvanceRouteStops(int which_starship, bool launch_ship) {
        int old_stop = starships[which_starship].current_stop_index_in_flight;
        // Incremented before the flight checks, so even the no-flight and archived paths leave the
        // index one higher.
        starships[which_starship].current_stop_index_in_flight++;
        if (starships[which_starship].flight_assigned_to != Constants.NONE) {
            if (flight_manager_link.flights[starships[which_starship].flight_assigned_to].flight_is_archived == false) {
                // Wraps around; e.g. with 3 stops, index 2 becomes 3 and then 0.
                if (starships[which_starship].current_stop_index_in_flight >= flight_manager_link.flights[starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight.Count) {
                    starships[which_starship].current_stop_index_in_flight = 0;
                }
                if (old_stop != -1) { //so ship doesnt depart at creation
                    if (launch_ship == true) {
                        if (starships[which_starship].StarshipDepartStarport(starships[which_starship].current_origin_planetoid,
                                                flight_manager_link.flights[starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[starships[which_starship].current_stop_index_in_flight].which_planetoid_id, starships[which_starship].current_stop_index_in_flight, old_stop, false) == true) {
                            ChangeStarshipStatus(which_starship, Constants.ShipStatus.in_transit);
                            return true;
                        } else {
                            //not enough money to pay for port+fuel
                            return false;
                        }
                    }
                    else {
                        return true;
                    }
                } else {
                    // Old index -1: the ship is not at a route stop yet, so it is sent straight to
                    // the new stop whatever launch_ship says.
                    OrderShipToDifferentPlanetoidImmediately(which_starship, flight_manager_link.flights[starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[starships[which_starship].current_stop_index_in_flight].which_planetoid_id, old_stop); 
                    return true;
                }
            }
            else {
                ChangeStarshipStatus(which_starship, Constants.ShipStatus.stopped);
                return true;
            }
        }
        else {
            ChangeStarshipStatus(which_starship, Constants.ShipStatus.stopped);
            return true;
        }
    }

    /// <summary>
    /// Re-evaluates every live ship's visibility for the current view, hides archived ones
    /// outright, then has each star rebuild or clear its security ships.
    /// </summary>
    public void EvaluateAllStarshipHiddenStatuses() { //just for camera switches to system view/galaxy view
        
        for (int i = 0; i < starships.Count; i++) {
            if (starships[i].is_archived == false) {
                EvaluateShipHiddenStatus(i);
            }
            else {
                HideStarship(i);
            }
        }

        for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects.Count; i++) {
            if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star) {
                Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[i].GetComponent<Star>().CameraChangedDestroyOrBuildSecurityShips();
            }
        }
    }

    /// <summary>
    /// Galaxy view shows only galaxy-visible ships. In system or planet view, system-visible ships
    /// show only in the focused system, on-planet ships show when their recorded system is the
    /// focused star or a planetoid whose parent is that star, and unavailable ones stay hidden.
    /// </summary>
    public void EvaluateShipHiddenStatus(int which_starship_id) {
        if (simulation_master_link.is_system_view_active == false && simulation_master_link.is_planet_view_active == false) {
            if (starships[which_starship_id].visibility_flag == Starship.starship_visible_flags.in_galaxy_view_visible) {
                ShowStarship(which_starship_id);
            }
            else {
                HideStarship(which_starship_id);
            }
        } else if (simulation_master_link.is_system_view_active == true || simulation_master_link.is_planet_view_active == true) {
            if (starships[which_starship_id].visibility_flag == Starship.starship_visible_flags.in_system_view_visible) {
                if (simulation_master_link.currently_focused_system_star_celestial_object_id == starships[which_starship_id].inside_which_star_system) {
                    ShowStarship(which_starship_id);
                } else {
                    HideStarship(which_starship_id);
                }
            }
            else if (starships[which_starship_id].visibility_flag == Starship.starship_visible_flags.on_planet) {
                // The second test covers an inside_which_star_system that is itself a Planetoid,
                // comparing that planetoid's parent with the focused star instead.
                if ((simulation_master_link.currently_focused_system_star_celestial_object_id == starships[which_starship_id].inside_which_star_system) ||
                    (simulation_master_link.celestial_object_link.celestial_objects[starships[which_starship_id].inside_which_star_system].GetComponent<Planetoid>() != null &&
                    simulation_master_link.currently_focused_system_star_celestial_object_id == simulation_master_link.celestial_object_link.celestial_objects[starships[which_starship_id].inside_which_star_system].GetComponent<Planetoid>().parent_celestial_id)) {
                    ShowStarship(which_starship_id);
                }
                else {
                    HideStarship(which_starship_id);
                }
            }
            else {
                HideStarship(which_starship_id);
            }
        }
    }

    /// <summary>
    /// Archives and deactivates the ship, takes it off its flight's list and out of any gate it
    /// holds at its origin spaceport, and pays the sale value when sold. Mode 3 sends the
    /// retirement to the host; mode 2 broadcasts the spaceport and ship. The ship's panel is
    /// removed and the owner's list refreshed.
    /// </summary>
    public void RetireStarShip(int which_starship_id, bool was_sold) { //ships are archived rather than deleted, the ship id is still needed for archived flights/vehicles
        starships[which_starship_id].is_archived = true;
        starships[which_starship_id].gameObject.SetActive(false);

        // The gate is looked up at the origin planetoid's spaceport, where a parked ship sits;
        // NONE means it holds no gate there.
        int which_spaceport = simulation_master_link.celestial_object_link.celestial_objects[starships[which_starship_id].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id;
        int which_gate = Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[which_spaceport].FindGateByOccupiedShipID(which_starship_id);

        if (starships[which_starship_id].flight_assigned_to != Constants.NONE) {
            for (int i = 0; i < flight_manager_link.flights[starships[which_starship_id].flight_assigned_to].ships_assigned_to_this_flight.Count; i++) {
                if (flight_manager_link.flights[starships[which_starship_id].flight_assigned_to].ships_assigned_to_this_flight[i] == which_starship_id) {
                    flight_manager_link.flights[starships[which_starship_id].flight_assigned_to].ships_assigned_to_this_flight.RemoveAt(i);
                }
            }
        }

        if (which_gate != Constants.NONE) { //single use rockets dont have gates attached
            Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[which_spaceport].spaceport_gates[which_gate].RemoveShipFromGate();
        }

        if (was_sold) {
            // Sale value is computed from the ship's current state; the owner is credited and the
            // local player also sees and hears the cash.
            float ship_sell_value = Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetShipSellValue(which_starship_id);
            simulation_master_link.ReceiveMoney(starships[which_starship_id].owning_company, ship_sell_value, Constants.money_exchanged_reason.ship_sold);
            if (starships[which_starship_id].owning_company == Globals.local_computer_company_id) {
                simulation_master_link.PlayCashSpendOrReceiveTextAndAudio(starships[which_starship_id].transform, ship_sell_value, true, true);
            }
        }

        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 3) {
            NotifyHostOfRetireStarShipSendPacket(which_starship_id);
        }
        else if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendSpaceportUpdate(Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[which_spaceport], null, true);
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[which_starship_id], null, true);
        }
        simulation_master_link.gui_script_maingame_link.RemoveManageShipPanel(which_starship_id);

        if (starships[which_starship_id].owning_company == Globals.local_computer_company_id) {
            if (starships_window_gameobject_link.activeSelf == true) {
                starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateOwnedShipsList(Constants.NONE, true, false, true); //just in case
            }
        }
    }

    public void NotifyHostOfRetireStarShipSendPacket(int which_starship) {
        byte[] data_to_send;
        data_to_send = new byte[16];
        using (MemoryStream m = new MemoryStream(data_to_send)) {
            using (BinaryWriter w = new BinaryWriter(m)) {
                w.Write((uint)Constants.MsgType.Packet);
                w.Write((uint)Constants.PacketType.notify);
                w.Write(19u);
                w.Write(which_starship);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(data_to_send, true);
    }

    /// <summary>
    /// Rejects bad indexes and ships already archived, so a repeated packet cannot pay the sale
    /// twice; retirements requested by clients always count as sales.
    /// </summary>
    public void NotifyHostOfRetireStarShipRecievePacket(BinaryReader p) {
        int which_starship = p.ReadInt32();
        Debug.Log("Recieved Notify Retire StarShip: " + which_starship);
        if (!IsValidStarshipIndex(which_starship) || starships[which_starship].is_archived) {
            return;
        }
        RetireStarShip(which_starship, true);
    }

    /// <summary>
    /// Sub-id 21 with ship index, spaceport index and earnings as a 4-byte float: 12 + 4 + 4 + 4 =
    /// 24 bytes, sent only to the owner's Steam id.
    /// </summary>
    public void NotifyClientOfStarShipLandingSendPacket(int which_starship, int which_spaceport, float cash) {
        byte[] data_to_send;
        data_to_send = new byte[24];
        using (MemoryStream m = new MemoryStream(data_to_send)) {
            using (BinaryWriter w = new BinaryWriter(m)) {
                w.Write((uint)Constants.MsgType.Packet);
                w.Write((uint)Constants.PacketType.notify);
                w.Write(21u);
                w.Write(which_starship);
                w.Write(which_spaceport);
                w.Write(cash);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendP2PPacket(data_to_send, company_manager_link.companies[starships[which_starship].owning_company].company_owner_steam_id, true);
    }

    /// <summary>
    /// Only the owning player sees the cash effect: at the spaceport's parent when viewing the star
    /// that hosts it, otherwise at the host planetoid's parent.
    /// </summary>
    public void NotifyClientOfStarShipLandingRecievePacket(BinaryReader p) {
        int which_starship = p.ReadInt32();
        int which_spaceport = p.ReadInt32();
        float cash = p.ReadSingle();

        if (starships[which_starship].owning_company == Globals.local_computer_company_id) {
            //show the effect at the landing spot if you're focused on the system that it's docking at
            if (simulation_master_link.currently_focused_system_star_celestial_object_id == simulation_master_link.celestial_object_link.celestial_objects[spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host].
                                                                                             transform.parent.
                                                                                             GetComponent<Star>().celestial_object_id) {
                simulation_master_link.PlayCashSpendOrReceiveTextAndAudio(spaceport_manager_link.spaceports[which_spaceport].transform.parent, cash, true, true); //for close to landing spots
            }
            else { //its your ship, and we're too far away to see the effect of the cash text and sound, show it at the host planetoid's parent
                simulation_master_link.PlayCashSpendOrReceiveTextAndAudio(simulation_master_link.celestial_object_link.celestial_objects[spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host].transform.parent, cash, true, true); //for far away ships
            }
        }
    }

    /// <summary>
    /// For each live in-transit ship that is unguarded, not in interstellar space and not already
    /// attacked, rolls three times against its system's security; all three must pass to start an
    /// assault.
    /// </summary>
    public void CheckAllShipsForNewPirateAssault() {
        int i = 0;
        int random_number = 0;
        bool is_attacked;
        for (i = 0; i < starships.Count; i++) {
            if (starships[i].is_archived == false) {
                if (starships[i].ship_status == Constants.ShipStatus.in_transit &&
                    starships[i].ship_is_currently_guarded == false &&
                    starships[i].interstellar_leg_progress != Starship.starship_interstellar_flight_progress.in_interstellar_space) {
                    //check if its already getting attacked
                    is_attacked = false;
                    for (int j = 0; j < active_pirate_assaults.Count; j++) {
                        if (active_pirate_assaults[j].target_starship_id == i) {
                            is_attacked = true;
                        }
                    }
                    if (is_attacked == false) {
                        // Draws 1 to 444. A roll passes when it beats 345 plus security times 100;
                        // e.g. security 0.5 needs above 395, 49 of 444 values, about 11% each, so
                        // all three pass about 0.13% of the time. Security 1 leaves no passing
                        // value.
                        random_number = Random.Range(1, 445);

                        //percent chances of attack
                        if (starships[i].inside_which_star_system >= 0 && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starships[i].inside_which_star_system].GetComponent<Star>()) {
                            // Reached only when inside_which_star_system is a valid index whose
                            // object has a Star component; Unity's implicit bool on a component is
                            // its null test.
                            if (random_number > 345 + (int)(simulation_master_link.celestial_object_link.celestial_objects[starships[i].inside_which_star_system].GetComponent<Star>().system_security_level * 100)) {
                                random_number = Random.Range(1, 445);
                                if (random_number > 345 + (int)(simulation_master_link.celestial_object_link.celestial_objects[starships[i].inside_which_star_system].GetComponent<Star>().system_security_level * 100)) {
                                    random_number = Random.Range(1, 445);
                                    if (random_number > 345 + (int)(simulation_master_link.celestial_object_link.celestial_objects[starships[i].inside_which_star_system].GetComponent<Star>().system_security_level * 100)) {
                                        StartPirateAssaultOnShip(i, starships[i].inside_which_star_system);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates an assault whose id is its future index, draws its strength, adds it, shows the
    /// visuals and, in mode 2, tells every client.
    /// </summary>
    public void StartPirateAssaultOnShip(int which_starship_target, int which_star_system_id) {
        class_active_pirate_assaults new_pirate_assault = new class_active_pirate_assaults();
        new_pirate_assault.pirate_assault_id = active_pirate_assaults.Count;
        // Strength is drawn twice, each draw below the previous bound: e.g. security 0.5 gives a
        // first draw of 1 to 49, say 30, then a final value of 1 to 29, which leans raids toward
        // the low end.
        new_pirate_assault.assault_strength = Random.Range(1, (int)((1 - simulation_master_link.celestial_object_link.celestial_objects[which_star_system_id].GetComponent<Star>().system_security_level) * 100));
        new_pirate_assault.assault_strength = Random.Range(1, new_pirate_assault.assault_strength); //average out low cc harder pirate raids
        new_pirate_assault.target_starship_id = which_starship_target;

        active_pirate_assaults.Add(new_pirate_assault);

        DisplayPirateShipAttacking(new_pirate_assault);
        if (simulation_master_link.game_mode == 2) {
            NotifyClientOfStartPirateAssaultOnShipSendPacket(new_pirate_assault);
        }
    }

    /// <summary>
    /// Sub-id 22 with assault index, strength and target ship: 12 + 12 = 24 bytes, sent to all
    /// clients.
    /// </summary>
    public void NotifyClientOfStartPirateAssaultOnShipSendPacket(class_active_pirate_assaults new_pirate_assault) {
        byte[] data_to_send;
        data_to_send = new byte[24];
        using (MemoryStream m = new MemoryStream(data_to_send)) {
            using (BinaryWriter w = new BinaryWriter(m)) {
                w.Write((uint)Constants.MsgType.Packet);
                w.Write((uint)Constants.PacketType.notify);
                w.Write(22u);
                w.Write(new_pirate_assault.pirate_assault_id);
                w.Write(new_pirate_assault.assault_strength);
                w.Write(new_pirate_assault.target_starship_id);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendP2PPacketToAll(data_to_send, true);
    }

    /// <summary>
    /// Rebuilds the assault on a client with the host's values and shows it; the client appends to
    /// its own list, so positions line up with the host's only while both lists change in step.
    /// </summary>
    public void NotifyClientOfStartPirateAssaultOnShipRecievePacket(BinaryReader p) {
        int new_pirate_assault_id = p.ReadInt32();
        int new_pirate_assault_assault_strength = p.ReadInt32();
        int new_pirate_assault_target_starship_id = p.ReadInt32();
        Debug.Log("Recieved Notify New Pirate Assault: " + new_pirate_assault_id + ", " + new_pirate_assault_assault_strength + ", " + new_pirate_assault_target_starship_id);

        class_active_pirate_assaults new_pirate_assault = new class_active_pirate_assaults();
        new_pirate_assault.pirate_assault_id = new_pirate_assault_id;
        new_pirate_assault.assault_strength = new_pirate_assault_assault_strength;
        new_pirate_assault.target_starship_id = new_pirate_assault_target_starship_id;

        active_pirate_assaults.Add(new_pirate_assault);

        DisplayPirateShipAttacking(new_pirate_assault);
    }

    /// <summary>
    /// Parents a new visuals object to the target ship at local origin so it follows the ship,
    /// sizes it from the strength, stores it on the assault for later destruction and raises the
    /// pirate icon.
    /// </summary>
    public void DisplayPirateShipAttacking(class_active_pirate_assaults new_pirate_assault) { //also for remote player computers via p2p message, using this function
        GameObject new_pirate_assault_visuals = Instantiate(pirate_assault_visuals_prefab);
        new_pirate_assault_visuals.transform.SetParent(starships[new_pirate_assault.target_starship_id].transform);
        new_pirate_assault_visuals.transform.localPosition = new Vector3(0, 0, 0);
        new_pirate_assault.pirate_assault_visuals = new_pirate_assault_visuals;
        new_pirate_assault.pirate_assault_visuals.GetComponent<pirate_assault_visuals_script>().InitializePirateAssaultVisuals(new_pirate_assault.assault_strength);

        starships[new_pirate_assault.target_starship_id].pirate_icon.SetActive(true);
    }

    /// <summary>
    /// Clears the target's pirate icon, destroys the visuals, removes the entry and renumbers the
    /// rest; in mode 2 the removed position is broadcast so clients remove the same one.
    /// </summary>
    public void RemovePirateShipAttacking(int which_assault_has_ended) {
        starships[active_pirate_assaults[which_assault_has_ended].target_starship_id].pirate_icon.SetActive(false);
        Destroy(active_pirate_assaults[which_assault_has_ended].pirate_assault_visuals);
        active_pirate_assaults.RemoveAt(which_assault_has_ended);
        // Keeps each id equal to its position; e.g. removing position 1 from ids 0, 1, 2 leaves
        // ids 0, 1.
        for (int i = 0; i < active_pirate_assaults.Count; i++) {
            active_pirate_assaults[i].pirate_assault_id = i;
        }

        if (simulation_master_link.game_mode == 2) {
            NotifyClientOfRemovePirateShipAttackingSendPacket(which_assault_has_ended);
        }
    }

    public void NotifyClientOfRemovePirateShipAttackingSendPacket(int which_assault_has_ended) {
        byte[] data_to_send;
        data_to_send = new byte[16]; 
        using (MemoryStream m = new MemoryStream(data_to_send)) {
            using (BinaryWriter w = new BinaryWriter(m)) {
                w.Write((uint)Constants.MsgType.Packet);
                w.Write((uint)Constants.PacketType.notify);
                w.Write(23u);
                w.Write(which_assault_has_ended);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendP2PPacketToAll(data_to_send, true);
    }

    public void NotifyClientOfRemovePirateShipAttackingRecievePacket(BinaryReader p) {
        int which_assault_has_ended = p.ReadInt32();
        Debug.Log("Recieved Notify New Pirate Assault: " + which_assault_has_ended);
        RemovePirateShipAttacking(which_assault_has_ended);
    }

    /// <summary>
    /// Daily resolution of every assault: the target takes .125 raw wear, then one roll picks an
    /// outcome. Bands are tested in order, so lower thresholds win: 0 ends the raid, then
    /// destruction, theft that continues, theft that ends it, disablement, and a repelled raid;
    /// rolls between bands leave it running. Every outcome's news except disablement is posted only
    /// in modes 1 and 2.
    /// </summary>
    public void UpdateActivePirateAssaults() {
        int random_number = 0;
        for (int i = 0; i < active_pirate_assaults.Count; i++) {

            // E.g. a 0.8-reliability ship gains about .025 disrepair a day through this call.
            AddDisrepairToShip(active_pirate_assaults[i].target_starship_id, .125f); //adding disrepair to ship every day it's getting attacked

            // Random.Range(0, 200) yields 0 to 199, so the roll of exactly 0 is a 1 in 200 chance.
            random_number = Random.Range(0, 200); //about 0.5% chance per day to end the assault
            // The later bands come from the strength; e.g. strength 40: integer 80/10 = 8 destroys
            // on 1 to 8, 80/6 = 13 gives 9 to 13, 80/4.4 = 18.18 gives 14 to 18, and 80/3.8 =
            // 21.05 gives 19 to 21.
            if (random_number == 0) {

                if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                    simulation_master_link.NewNewsStory(9, "Pirates attacked and were warded off by the crew of " + starships[active_pirate_assaults[i].target_starship_id].spaceship_name + " owned by " + company_manager_link.companies[starships[active_pirate_assaults[i].target_starship_id].owning_company].company_name + "", true);
                }
                RemovePirateShipAttacking(i);
                
            }
            else if (random_number <= (active_pirate_assaults[i].assault_strength*2/10)) {
                // The explosion comes from the assault's visuals script and is spawned at the
                // ship's position and rotation before the ship is deactivated.
                Instantiate(active_pirate_assaults[i].pirate_assault_visuals.GetComponent<pirate_assault_visuals_script>().spaceship_explosion_prefab, starships[active_pirate_assaults[i].target_starship_id].transform.position, starships[active_pirate_assaults[i].target_starship_id].transform.rotation);

                // The ship entry survives archiving, so the news and update below can still read
                // its name and owner.
                DestroyStarshipMidFlight(active_pirate_assaults[i].target_starship_id);
                if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                    simulation_master_link.NewNewsStory(9, "" + starships[active_pirate_assaults[i].target_starship_id].spaceship_name + " owned by " + company_manager_link.companies[starships[active_pirate_assaults[i].target_starship_id].owning_company].company_name + " " +
                        "was destroyed by pirates!", true);
                }
                if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                    Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[active_pirate_assaults[i].target_starship_id], null, true);
                }
                RemovePirateShipAttacking(i);
            }
            else if (random_number <= (active_pirate_assaults[i].assault_strength * 2 / 6)) {
                // This theft leaves the assault active, so more wear and rolls follow on later
                // days.
                PiratesStealGoodsFromShip(active_pirate_assaults[i].target_starship_id);
                if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                    simulation_master_link.NewNewsStory(9, "Cargo was stolen by pirates in the ongoing attack on " + starships[active_pirate_assaults[i].target_starship_id].spaceship_name + " owned by " + company_manager_link.companies[starships[active_pirate_assaults[i].target_starship_id].owning_company].company_name + "", true);
                }
                if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                    Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[active_pirate_assaults[i].target_starship_id], null, true);
                }
            }
            else if (random_number <= (active_pirate_assaults[i].assault_strength * 2 / 4.4)) {
                PiratesStealGoodsFromShip(active_pirate_assaults[i].target_starship_id);
                if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                    simulation_master_link.NewNewsStory(9, "Cargo was stolen by pirates from " + starships[active_pirate_assaults[i].target_starship_id].spaceship_name + " owned by " + company_manager_link.companies[starships[active_pirate_assaults[i].target_starship_id].owning_company].company_name + "", true);
                }
                if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                    Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[active_pirate_assaults[i].target_starship_id], null, true);
                }
                RemovePirateShipAttacking(i);
            }
            else if (random_number <= (active_pirate_assaults[i].assault_strength * 2 / 3.8f)) {
                // Disablement sends the ship to waiting_for_repair_ship but keeps the assault, so
                // the daily wear continues while it waits.
                ShipBrokeDownMidFlight(active_pirate_assaults[i].target_starship_id);
                simulation_master_link.NewNewsStory(9, "Pirates have incapacitated " + starships[active_pirate_assaults[i].target_starship_id].spaceship_name + " owned by " + company_manager_link.companies[starships[active_pirate_assaults[i].target_starship_id].owning_company].company_name + "!", true);
            }
            else if (random_number > (active_pirate_assaults[i].assault_strength * 2 * 3.8f)) {
                //nothing really stolen or damaged but story sure is cool for player to read
                if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                    // Reached only when the roll exceeds strength*2*3.8; e.g. strength 20 needs
                    // 153 to 199.
                    simulation_master_link.NewNewsStory(9, "Pirates were warded off by the crew of " + starships[active_pirate_assaults[i].target_starship_id].spaceship_name + " owned by " + company_manager_link.companies[starships[active_pirate_assaults[i].target_starship_id].owning_company].company_name + " after damaging the ship.", true);
                }
                if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
                    Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[active_pirate_assaults[i].target_starship_id], null, true);
                }
                RemovePirateShipAttacking(i);
            }
            else {
                //none of all of the above options, pirates still attacking, not able to damage ship yet
            }
        }
    }

    /// <summary>
    /// Draws how many items to take, then empties slots in the order normal, valuable, hidden,
    /// mail, then small, medium and large seats until the count runs out. Stolen passengers are
    /// marked inactive. In modes 1 and 2 the owner's reputation at the origin drops by 2e-06 per
    /// cargo item and 1.5e-05 per passenger.
    /// </summary>
    public void PiratesStealGoodsFromShip(int which_starship) {
        // The upper bound is exclusive, so the +1 allows taking everything; e.g. 6 filled slots
        // give 0 to 6.
        int pirates_took_this_many_items = Random.Range(0, starships[which_starship].GetCargoSlotsFilled(which_starship) + 1); //probabilities change in favor of stealing more things if thats all theres to steal
        int pirates_stole_cargo_items = 0;
        int pirates_stole_passengers = 0;
        //completely random atm, not dependent on actual pirate strength
        for (int i = 0; i < starships[which_starship].cargo_slot_type_4_size; i++) {
            if (starships[which_starship].slot_type_4_containing[i] != Constants.cargo_type.cargo_empty && pirates_took_this_many_items > 0) {
                starships[which_starship].slot_type_4_containing[i] = Constants.cargo_type.cargo_empty;
                pirates_took_this_many_items--;
                pirates_stole_cargo_items++;
            }
        }
        for (int i = 0; i < starships[which_starship].cargo_slot_type_2_size; i++) {
            if (starships[which_starship].slot_type_2_containing[i] != Constants.cargo_type.cargo_empty && pirates_took_this_many_items > 0) {
                starships[which_starship].slot_type_2_containing[i] = Constants.cargo_type.cargo_empty;
                pirates_took_this_many_items--;
                pirates_stole_cargo_items++;
            }
        }
        for (int i = 0; i < starships[which_starship].cargo_slot_type_3_size; i++) {
            if (starships[which_starship].slot_type_3_containing[i] != Constants.cargo_type.cargo_empty && pirates_took_this_many_items > 0) {
                starships[which_starship].slot_type_3_containing[i] = Constants.cargo_type.cargo_empty;
                pirates_took_this_many_items--;
                pirates_stole_cargo_items++;
            }
        }
        for (int i = 0; i < starships[which_starship].cargo_slot_type_1_size; i++) {
            if (starships[which_starship].slot_type_1_containing[i] != Constants.cargo_type.cargo_empty && pirates_took_this_many_items > 0) {
                starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_empty;
                pirates_took_this_many_items--;
                pirates_stole_cargo_items++;
            }
        }
        for (int i = 0; i < starships[which_starship].seating_slot_type_5_size; i++) {
            if (starships[which_starship].slot_type_5_passengers[i] != Constants.NONE && pirates_took_this_many_items > 0) {
                passenger_manager_link.passengers[starships[which_starship].slot_type_5_passengers[i]].passenger_is_active = false;
                starships[which_starship].slot_type_5_passengers[i] = Constants.NONE;
                pirates_took_this_many_items--;
                pirates_stole_passengers++;
            }
        }
        for (int i = 0; i < starships[which_starship].seating_slot_type_6_size; i++) {
            if (starships[which_starship].slot_type_6_passengers[i] != Constants.NONE && pirates_took_this_many_items > 0) {
                passenger_manager_link.passengers[starships[which_starship].slot_type_6_passengers[i]].passenger_is_active = false;
                starships[which_starship].slot_type_6_passengers[i] = Constants.NONE;
                pirates_took_this_many_items--;
                pirates_stole_passengers++;
            }
        }
        for (int i = 0; i < starships[which_starship].seating_slot_type_7_size; i++) {
            if (starships[which_starship].slot_type_7_passengers[i] != Constants.NONE && pirates_took_this_many_items > 0) {
                passenger_manager_link.passengers[starships[which_starship].slot_type_7_passengers[i]].passenger_is_active = false;
                starships[which_starship].slot_type_7_passengers[i] = Constants.NONE;
                pirates_took_this_many_items--;
                pirates_stole_passengers++;
            }
        }

        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            company_manager_link.AddOrSubtractCompanyPlanetaryReputation(starships[which_starship].current_origin_planetoid,
                                                                     starships[which_starship].owning_company,
                                                                     -2e-06f * pirates_stole_cargo_items);
            company_manager_link.AddOrSubtractCompanyPlanetaryReputation(starships[which_starship].current_origin_planetoid,
                                                                     starships[which_starship].owning_company,
                                                                     -1.5e-05f * pirates_stole_passengers);
        }
    }

    /// <summary>
    /// Loses the ship and all aboard: in modes 1 and 2 it counts loaded cargo and passengers for a
    /// reputation hit and deactivates every passenger, then recalls any repair ship, archives the
    /// ship, takes it off its flight, deactivates it, frees its gate at the origin and removes its
    /// panel.
    /// </summary>
    public void DestroyStarshipMidFlight(int which_starship_id) {

        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 1 || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            //reputation changes
            int cargo_stolen = 0;
            int passengers_stolen = 0;
            // Slot types 1 to 4 are cargo and 5 to 7 are seats, all counted through the same
            // cargo-manager helper.
            cargo_stolen += cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship_id, 1);
            cargo_stolen += cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship_id, 2);
            cargo_stolen += cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship_id, 3);
            cargo_stolen += cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship_id, 4);
            passengers_stolen += cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship_id, 5);
            passengers_stolen += cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship_id, 6);
            passengers_stolen += cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship_id, 7);

            for (int i = 0; i < starships[which_starship_id].slot_type_5_passengers.Length; i++) {
                if (starships[which_starship_id].slot_type_5_passengers[i] != Constants.NONE) {
                    passenger_manager_link.passengers[starships[which_starship_id].slot_type_5_passengers[i]].passenger_is_active = false;
                }
            }
            for (int i = 0; i < starships[which_starship_id].slot_type_6_passengers.Length; i++) {
                if (starships[which_starship_id].slot_type_6_passengers[i] != Constants.NONE) {
                    passenger_manager_link.passengers[starships[which_starship_id].slot_type_6_passengers[i]].passenger_is_active = false;
                }
            }
            for (int i = 0; i < starships[which_starship_id].slot_type_7_passengers.Length; i++) {
                if (starships[which_starship_id].slot_type_7_passengers[i] != Constants.NONE) {
                    passenger_manager_link.passengers[starships[which_starship_id].slot_type_7_passengers[i]].passenger_is_active = false;
                }
            }

            // Same per-item rates as a theft; e.g. 10 cargo and 4 passengers cost 2e-05 and 6e-05.
            company_manager_link.AddOrSubtractCompanyPlanetaryReputation(starships[which_starship_id].current_origin_planetoid,
                                                                         starships[which_starship_id].owning_company,
                                                                         -2e-06f * cargo_stolen);
            company_manager_link.AddOrSubtractCompanyPlanetaryReputation(starships[which_starship_id].current_origin_planetoid,
                                                                         starships[which_starship_id].owning_company,
                                                                         -1.5e-05f * passengers_stolen);
        }

        // Removes any repair ship targeting this index.
        FindRepairShipRelatedToStarshipAndRemoveIt(which_starship_id);

        starships[which_starship_id].is_archived = true;
        if (starships[which_starship_id].flight_assigned_to != Constants.NONE) {
            for (int j = 0; j < flight_manager_link.flights[starships[which_starship_id].flight_assigned_to].ships_assigned_to_this_flight.Count; j++) {
                if (flight_manager_link.flights[starships[which_starship_id].flight_assigned_to].ships_assigned_to_this_flight[j] == which_starship_id) {
                    flight_manager_link.flights[starships[which_starship_id].flight_assigned_to].ships_assigned_to_this_flight.RemoveAt(j);
                }
            }
        }

        starships[which_starship_id].gameObject.SetActive(false);

        int which_spaceport = simulation_master_link.celestial_object_link.celestial_objects[starships[which_starship_id].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id;
        int which_gate = Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[which_spaceport].FindGateByOccupiedShipID(which_starship_id);
        if (which_gate != Constants.NONE) {
            Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[which_spaceport].spaceport_gates[which_gate].RemoveShipFromGate();
        } else if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendSpaceportUpdate(Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[which_spaceport], null, true);
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendShipUpdate(starships[which_starship_id], null, true);
        }

        simulation_master_link.gui_script_maingame_link.RemoveManageShipPanel(which_starship_id);

        if (starships[which_starship_id].owning_company == Globals.local_computer_company_id) {
            if (starships_window_gameobject_link.activeSelf == true) {
                starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateOwnedShipsList(Constants.NONE, true, false, true);
            }
        }
    }

    /// <summary>
    /// Refreshes each live ship's guarded flag, which CheckAllShipsForNewPirateAssault reads to
    /// skip guarded ships.
    /// </summary>
    public void UpdateShipGuardedStats() {
        for (int i = 0; i < starships.Count; i++) {
            if (starships[i].is_archived == false) {
                starships[i].SetIsShipGuardedStat();
            }
        }
    }

    /// <summary>
    /// Puts the ship into waiting_for_repair_ship, which also shows the wrench and stops engine
    /// particles, sends a repair ship at once if one can go, and lowers the owner's reputation at
    /// the origin by 3e-05.
    /// </summary>
    public void ShipBrokeDownMidFlight(int which_starship) {

        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.ChangeStarshipStatus(which_starship, Constants.ShipStatus.waiting_for_repair_ship);
        CheckAllShipsForWaitingForRepairShipSendIfOneIsAvailable();
        company_manager_link.AddOrSubtractCompanyPlanetaryReputation(starships[which_starship].current_origin_planetoid, starships[which_starship].owning_company, -3e-05f);
    }

    /// <summary>
    /// Picks a company maintenance shed to send a repair ship from: first a medium or large shed on
    /// a planetoid with over 1000 people in the stranded ship's system, then a large shed on any
    /// planetoid with over 30000. A shed with a utility ship already out is skipped. The ship heads
    /// straight for the stranded ship when that ship is not on an interstellar leg or is in the
    /// shed's system; otherwise it heads for the exit of the shed's system.
    /// </summary>
    private void CreateNewRepairShipIfOnesAvailable(int target_which_starship) {
        // which_spaceport is given a surface building index j below, not a spaceport id.
        int spawn_at_which_planetoid = Constants.NONE; int which_spaceport = Constants.NONE;
        bool found_one_in_transit_already = false;

        // Both loop conditions end the search as soon as a usable shed is chosen.
        for (int i = 0; i < simulation_master_link.celestial_object_link.celestial_objects.Count && spawn_at_which_planetoid == Constants.NONE && which_spaceport == Constants.NONE; i++) {
            if (simulation_master_link.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid &&
                simulation_master_link.celestial_object_link.celestial_objects[i].transform.parent.GetComponent<Star>().celestial_object_id == starships[target_which_starship].inside_which_star_system &&
                simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().population > 1000) {
                for (int j = 0; j < simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings.Count && (spawn_at_which_planetoid == Constants.NONE && which_spaceport == Constants.NONE); j++) {
                    if (simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company == starships[target_which_starship].owning_company) {
                        if (simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].surface_building_type == Constants.surface_building_type.maintenance_shed_medium ||
                            simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].surface_building_type == Constants.surface_building_type.maintenance_shed_large) {
                            // Reset per candidate so a busy shed seen earlier doesn't block this
                            // one.
                            found_one_in_transit_already = false;
                            for (int k = 0; k < active_utility_ships.Count; k++) {
                                if (active_utility_ships[k].origin_planetoid_id == i && active_utility_ships[k].origin_surface_building_id == j) { //already an ship entering
                                    found_one_in_transit_already = true;
                                }
                            }
                            if (!found_one_in_transit_already) {
                                spawn_at_which_planetoid = i;
                                which_spaceport = j;
                            }
                        }
                    }
                }
            }
        }

        //now look for a mfg dock if no local ones
        if (spawn_at_which_planetoid == Constants.NONE && which_spaceport == Constants.NONE) {
            for (int i = 0; i < simulation_master_link.celestial_object_link.celestial_objects.Count && spawn_at_which_planetoid == Constants.NONE && which_spaceport == Constants.NONE; i++) {
                if (simulation_master_link.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid &&
                    simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().population > 30000) {
                    for (int j = 0; j < simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings.Count && (spawn_at_which_planetoid == Constants.NONE && which_spaceport == Constants.NONE); j++) {
                        if (simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].owning_company == starships[target_which_starship].owning_company) {
                            if (simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().surface_buildings[j].surface_building_type == Constants.surface_building_type.maintenance_shed_large) {
                                found_one_in_transit_already = false;
                                for (int k = 0; k < active_utility_ships.Count; k++) {
                                    if (active_utility_ships[k].origin_planetoid_id == i && active_utility_ships[k].origin_surface_building_id == j) { //already an ship entering
                                        found_one_in_transit_already = true;
                                    }
                                }
                                if (!found_one_in_transit_already) {
                                    spawn_at_which_planetoid = i;
                                    which_spaceport = j;
                                }
                            }
                        }
                    }
                }
            }
        }

        if (which_spaceport != Constants.NONE && which_spaceport != Constants.NONE) {
            Starship.starship_interstellar_flight_progress create_with_interstellar_flight_progress = Starship.starship_interstellar_flight_progress.not_on_interstellar_leg;
            // A target between stars cannot be reached in-system, so the repair ship starts as
            // leaving its origin system.
            if (starships[target_which_starship].interstellar_leg_progress == Starship.starship_interstellar_flight_progress.in_interstellar_space) {
                create_with_interstellar_flight_progress = Starship.starship_interstellar_flight_progress.in_origin_system;
            }
            else if (starships[target_which_starship].interstellar_leg_progress == Starship.starship_interstellar_flight_progress.not_on_interstellar_leg) {
                create_with_interstellar_flight_progress = Starship.starship_interstellar_flight_progress.not_on_interstellar_leg;
            }
            else {
                if (IsPlanetoidInSameSystemAsStarship(spawn_at_which_planetoid, target_which_starship)) {
                    create_with_interstellar_flight_progress = Starship.starship_interstellar_flight_progress.not_on_interstellar_leg;
                }
                else {
                    create_with_interstellar_flight_progress = Starship.starship_interstellar_flight_progress.in_origin_system;
                }
            }

            Vector3 entrance_of_system;
            if (create_with_interstellar_flight_progress == Starship.starship_interstellar_flight_progress.in_origin_system) {
                // Steering point is the exit of the shed's own system, found from the stranded
                // ship's position.
                entrance_of_system = simulation_master_link.celestial_object_link.GetExitSystemLocationOfCurrentInterstellarLeg(simulation_master_link.celestial_object_link.celestial_objects[spawn_at_which_planetoid].transform.parent.GetComponent<Star>().celestial_object_id, starships[target_which_starship].transform.position);
            }
            else {
                entrance_of_system = starships[target_which_starship].transform.position;
            }

            // Spawned at the shed's planetoid with no planetoid target; the stranded ship's index
            // is its target.
            GameObject utility_ship_entry_gameobject = SpawnUtilityShip(starships[target_which_starship].owning_company,
                                                               Constants.utility_ship_type.Repair,
                                                               Constants.NONE,
                                                               target_which_starship,
                                                               spawn_at_which_planetoid,
                                                               which_spaceport,
                                                               simulation_master_link.celestial_object_link.celestial_objects[spawn_at_which_planetoid].transform.position,
                                                               create_with_interstellar_flight_progress);

            utility_ship_entry_gameobject.GetComponent<UtilityShipScript>().PointShipAtDestination(entrance_of_system);
        }
    }

    /// <summary>
    /// Compares the planetoid's parent Star id with the ship's current system id.
    /// </summary>
    public bool IsPlanetoidInSameSystemAsStarship(int which_planetoid, int which_starship) {
        if (simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].transform.parent.GetComponent<Star>().celestial_object_id == starships[which_starship].inside_which_star_system) {
            return true; 
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Instantiates a utility ship, parents it to the origin planetoid's star, records it in
    /// active_utility_ships and links its script back to that record. In mode 2 clients get the
    /// same arguments and call this method themselves, appending a matching entry.
    /// </summary>
    public GameObject SpawnUtilityShip(int ship_owning_company, Constants.utility_ship_type ship_type, int planetoid_target, int starship_target, int origin_planetoid, int origin_surface_building, Vector3 ship_location, Starship.starship_interstellar_flight_progress interstellar_flight_progress) { //types include repair ship, others to follow with other mechanics here
        GameObject new_utility_ship_entry_gameobject;
        if (ship_type == Constants.utility_ship_type.Repair) {
            new_utility_ship_entry_gameobject = Instantiate(repair_ship_prefab);
        }
        else {
            new_utility_ship_entry_gameobject = Instantiate(repair_ship_prefab);
        }

        new_utility_ship_entry_gameobject.transform.position = ship_location;
        // SetParent keeps world position by default, so the ship stays at ship_location under the
        // star.
        new_utility_ship_entry_gameobject.transform.SetParent(simulation_master_link.celestial_object_link.celestial_objects[origin_planetoid].transform.parent.transform);

        class_active_utility_ships new_utility_ship_entry = new class_active_utility_ships();
        new_utility_ship_entry.utility_ship_type = ship_type;
        new_utility_ship_entry.interstellar_flight_process = interstellar_flight_progress;
        new_utility_ship_entry.utility_ship_planetoid_target = planetoid_target;
        new_utility_ship_entry.utility_ship_starship_target = starship_target;
        new_utility_ship_entry.origin_planetoid_id = origin_planetoid;
        new_utility_ship_entry.origin_surface_building_id = origin_surface_building;
        new_utility_ship_entry.utility_ship_location = ship_location;
        new_utility_ship_entry.utility_ship_owning_company = ship_owning_company;
        new_utility_ship_entry.utility_ship_gameobject = new_utility_ship_entry_gameobject;
        new_utility_ship_entry.base_move_rate_intrasystem = 6;
        new_utility_ship_entry.base_move_rate_interstellar = 2f;
        active_utility_ships.Add(new_utility_ship_entry);

        new_utility_ship_entry_gameobject.GetComponent<UtilityShipScript>().active_utility_ship_link = new_utility_ship_entry;
        new_utility_ship_entry_gameobject.GetComponent<UtilityShipScript>().base_move_rate_interstellar = 2f;
        new_utility_ship_entry_gameobject.GetComponent<UtilityShipScript>().base_move_rate_intrasystem = 8;
        new_utility_ship_entry_gameobject.GetComponent<UtilityShipScript>().interstellar_flight_progress = interstellar_flight_progress;

        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            NotifyClientOfNewUtilityShipSendPacket(ship_owning_company, ship_type, planetoid_target, starship_target, origin_planetoid, origin_surface_building, ship_location, interstellar_flight_progress);
        }
        return new_utility_ship_entry_gameobject;
    }

    /// <summary>
    /// For each live ship waiting for repair, looks for a repair ship targeting it. One with a zero
    /// destination is removed yet still counts as found, so its replacement goes out on a later
    /// call.
    /// </summary>
    public void CheckAllShipsForWaitingForRepairShipSendIfOneIsAvailable() {
        bool found_one = false;
        for (int i = 0; i < starships.Count; i++) {
            if (starships[i].ship_status == Constants.ShipStatus.waiting_for_repair_ship && starships[i].is_archived == false) {
                found_one = false;
                for (int j = 0; j < active_utility_ships.Count; j++) {
                    if (active_utility_ships[j].utility_ship_type == Constants.utility_ship_type.Repair && active_utility_ships[j].utility_ship_starship_target == i) {
                        found_one = true; //a repair ship is already heading to this ship
                        if (active_utility_ships[j].current_target_destination_location == new Vector3(0, 0, 0)) { //it needs to re-enter
                            RemoveUtilityShip(j);
                        }
                    }
                }
                if (found_one == false) {
                    CreateNewRepairShipIfOnesAvailable(i);
                }
            }
        }
    }

    /// <summary>
    /// Returns a repaired ship to in_transit, removes its repair ship, cuts disrepair to a tenth,
    /// and re-aims it by leg: the destination spaceport's pillar inside a system, the exit of its
    /// current system when leaving, or the destination star between stars.
    /// </summary>
    public void RepairsDoneToShipInSpace(int starship_id) {
        ChangeStarshipStatus(starship_id, Constants.ShipStatus.in_transit);
        FindRepairShipRelatedToStarshipAndRemoveIt(starship_id); //in case it didnt leave before
        // Deterioration is left unchanged; e.g. disrepair 2.0 drops to 0.2.
        starships[starship_id].disrepair_percentage *= 0.1f;
        if (starships[starship_id].interstellar_leg_progress == Starship.starship_interstellar_flight_progress.not_on_interstellar_leg ||
            starships[starship_id].interstellar_leg_progress == Starship.starship_interstellar_flight_progress.in_destination_system) {
            starships[starship_id].moving_starship_script_link.PointShipAtDestination(Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[simulation_master_link.celestial_object_link.celestial_objects[starships[starship_id].current_destination_planetoid].
                GetComponent<Planetoid>().spaceport_id].
                lightPillar.transform.position, true);
        } else if (starships[starship_id].interstellar_leg_progress == Starship.starship_interstellar_flight_progress.in_origin_system) {
            starships[starship_id].moving_starship_script_link.PointShipAtDestination(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.GetExitSystemLocationOfCurrentInterstellarLeg(starships[starship_id].inside_which_star_system, simulation_master_link.celestial_object_link.celestial_objects[starships[starship_id].current_destination_planetoid].transform.parent.GetComponent<Star>().celestial_object_id), false);
        } else if (starships[starship_id].interstellar_leg_progress == Starship.starship_interstellar_flight_progress.in_interstellar_space) {
            starships[starship_id].moving_starship_script_link.PointShipAtDestination(simulation_master_link.celestial_object_link.celestial_objects[starships[starship_id].current_destination_planetoid].transform.parent.position, false);
        }
    }

    /// <summary>
    /// Ends a gate repair: finds the largest maintenance shed of any owner on the origin planetoid,
    /// returns the ship to loading_unloading, zeroes disrepair when any shed exists, and trims
    /// deterioration by a random fraction that grows with shed size.
    /// </summary>
    public void RepairsDoneToShipAtDock(int starship_id) {
        int which_planetoid = starships[starship_id].current_origin_planetoid;
        int repair_station_level = 0; // 0 = none, 1 = ship repair, 2 = fuel siphon docks, 3 = full repair docks
        for (int i = 0; i < simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings.Count; i++) {
            // Levels only rise, so the largest shed decides the level whatever the building order.
            if (simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[i].surface_building_type == Constants.surface_building_type.maintenance_shed_small && repair_station_level == 0) {
                repair_station_level = 1;
            } else if (simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[i].surface_building_type == Constants.surface_building_type.maintenance_shed_medium && (repair_station_level == 0 || repair_station_level == 1 )) {
                repair_station_level = 2;
            } else if (simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[i].surface_building_type == Constants.surface_building_type.maintenance_shed_large && (repair_station_level == 0 || repair_station_level == 1 || repair_station_level == 2)) {
                repair_station_level = 3; //full repair
            }
        }
        ChangeStarshipStatus(starship_id, Constants.ShipStatus.loading_unloading);
        if (repair_station_level > 0) {
            starships[starship_id].disrepair_percentage = 0f;
        }
        if (repair_station_level == 1) {
            // E.g. deterioration 2.0 at level 1 loses between .002 and .008.
            starships[starship_id].deterioration_percentage -= starships[starship_id].deterioration_percentage * Random.Range(.001f, .004f);
        }
        else if (repair_station_level == 2) {
            starships[starship_id].deterioration_percentage -= starships[starship_id].deterioration_percentage * Random.Range(.0015f, .006f);
        }
        else if (repair_station_level == 3) {
            starships[starship_id].deterioration_percentage -= starships[starship_id].deterioration_percentage * Random.Range(.0025f, .008f);
        }
    }

    /// <summary>
    /// Removes each repair ship that targets this ship index.
    /// </summary>
    public void FindRepairShipRelatedToStarshipAndRemoveIt(int for_which_starship) {
        for (int i = 0; i < active_utility_ships.Count; i++) {
            if (active_utility_ships[i].utility_ship_type == Constants.utility_ship_type.Repair && active_utility_ships[i].utility_ship_starship_target == for_which_starship) {
                RemoveUtilityShip(i);
            }
        }
    }

    /// <summary>
    /// Destroys the object, drops the entry by position and, in mode 2, sends that position to
    /// clients, whose lists must be in the same order for it to reach the same ship.
    /// </summary>
    public void RemoveUtilityShip(int which_utility_ship) {
        Destroy(active_utility_ships[which_utility_ship].utility_ship_gameobject);
        active_utility_ships.RemoveAt(which_utility_ship);

        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {
            NotifyClientOfRemoveUtilityShipSendPacket(which_utility_ship);
        }
    }

    /// <summary>
    /// Turns raw wear into disrepair and deterioration: raw wear times one minus reliability,
    /// raised by the deterioration percentage, with a hundredth of the result added to
    /// deterioration. E.g. raw .009, reliability 0.9 and deterioration 2 give .0009 plus 2%, so
    /// .000918 disrepair and .00000918 deterioration. Both are capped at 4.4.
    /// </summary>
    public void AddDisrepairToShip(int which_ship, float how_much_disrepair_to_add) {
        float fresh_disrepair_from_this_trip = how_much_disrepair_to_add * (1 - starship_types[starships[which_ship].spaceship_type].base_reliability);
        fresh_disrepair_from_this_trip += fresh_disrepair_from_this_trip * (starships[which_ship].deterioration_percentage * .01f);
        float added_deterioration_this_trip = fresh_disrepair_from_this_trip * .01f;
        starships[which_ship].disrepair_percentage += fresh_disrepair_from_this_trip;
        starships[which_ship].deterioration_percentage += added_deterioration_this_trip;
        // At the cap, 4.4 times 100 is 440, above the highest breakdown roll of 439, so a capped
        // in-transit ship breaks down on its next daily check.
        if (starships[which_ship].disrepair_percentage > 4.4f) {
            starships[which_ship].disrepair_percentage = 4.4f;
        }
        if (starships[which_ship].deterioration_percentage > 4.4f) {
            starships[which_ship].deterioration_percentage = 4.4f;
        }
    }

    /// <summary>
    /// Starts gate repairs on a just-landed ship when the company owns more maintenance sheds of
    /// any size on the planetoid than it has gates holding ships in repairing_at_gate; e.g. two
    /// sheds and one repairing gate let this ship start. Planetoids without a spaceport are
    /// skipped.
    /// </summary>
    public void CheckIfLocalMaintenanceShedIsAvailableToRepairShipJustLandedAndStartRepairs(int which_starship, int which_planetoid) {
        int num_maintenance_docks = 0;
        int num_maintenance_docks_in_use = 0;
        int which_company = starships[which_starship].owning_company;
        if (simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id != Constants.NONE) {
            for (int j = 0; j < simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings.Count; j++) {
                if (simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[j].surface_building_type == Constants.surface_building_type.maintenance_shed_small ||
                    simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[j].surface_building_type == Constants.surface_building_type.maintenance_shed_medium ||
                    simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[j].surface_building_type == Constants.surface_building_type.maintenance_shed_large) {
                    if (simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().surface_buildings[j].owning_company == which_company) {
                        num_maintenance_docks++;
                    }
                }
            }
            if (num_maintenance_docks > 0) {
                for (int i = 0; i < spaceport_manager_link.spaceports[simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_gates.Count; i++) {
                    // A gate counts as in use when it belongs to the company, holds a ship
                    // (occupied_by_starship above -5) and that ship is repairing_at_gate.
                    if (spaceport_manager_link.spaceports[simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_gates[i].owning_company == which_company &&
                        spaceport_manager_link.spaceports[simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_gates[i].occupied_by_starship > -5 &&
                        starships[spaceport_manager_link.spaceports[simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_gates[i].occupied_by_starship].ship_status == Constants.ShipStatus.repairing_at_gate) {
                        num_maintenance_docks_in_use++;
                    }
                }
                if (num_maintenance_docks_in_use < num_maintenance_docks) {
                    StartRepairsToShip(which_starship);
                }
            }
        }
    }

    public void StartRepairsToShip(int which_starship_id) {
        ChangeStarshipStatus(which_starship_id, Constants.ShipStatus.repairing_at_gate);
        // Repairs last three days; this date replaces the refit date set on landing.
        starships[which_starship_id].unavailable_completion_date = simulation_master_link.current_date + 3;
    }

    /// <summary>
    /// Sub-id 24 with six ints, the position as three floats and the leg state as an int: 12 + 24 +
    /// 12 + 4 = 52 bytes, sent to all clients.
    /// </summary>
    public void NotifyClientOfNewUtilityShipSendPacket(int ship_owning_company, Constants.utility_ship_type ship_type, int planetoid_target, int starship_target, int origin_planetoid, int origin_surface_building, Vector3 ship_location, Starship.starship_interstellar_flight_progress interstellar_flight_progress) {
        byte[] data_to_send;
        data_to_send = new byte[52]; //change if this changes
        using (MemoryStream m = new MemoryStream(data_to_send)) {
            using (BinaryWriter w = new BinaryWriter(m)) {
                w.Write((uint)Constants.MsgType.Packet);
                w.Write((uint)Constants.PacketType.notify);
                w.Write(24u);
                w.Write(ship_owning_company);
                w.Write((int)ship_type);
                w.Write(planetoid_target);
                w.Write(starship_target);
                w.Write(origin_planetoid);
                w.Write(origin_surface_building);
                w.Write(ship_location.x);
                w.Write(ship_location.y);
                w.Write(ship_location.z);
                w.Write((int)interstellar_flight_progress);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendP2PPacketToAll(data_to_send, true);
    }

    /// <summary>
    /// Reads in send order and rebuilds the ship through SpawnUtilityShip with the host's
    /// arguments.
    /// </summary>
    public void NotifyClientOfNewUtilityShipRecievePacket(BinaryReader p) {
        Debug.Log("Recieved Notify New Utility Ship");
        int ship_owning_company = p.ReadInt32();
        Constants.utility_ship_type ship_type = (Constants.utility_ship_type)p.ReadInt32();
        int planetoid_target = p.ReadInt32();
        int starship_target = p.ReadInt32();
        int origin_planetoid = p.ReadInt32();
        int origin_surface_building = p.ReadInt32();
        Vector3 ship_location = new Vector3(p.ReadSingle(), p.ReadSingle(), p.ReadSingle());
        Starship.starship_interstellar_flight_progress interstellar_flight_progress = (Starship.starship_interstellar_flight_progress)p.ReadInt32();

        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.SpawnUtilityShip(
            ship_owning_company,
            ship_type,
            planetoid_target, 
             starship_target, 
             origin_planetoid, 
             origin_surface_building, 
             ship_location, 
             interstellar_flight_progress);
         }
     
    /// <summary>
    /// Sub-id 25 with the removed utility ship's position; 16 bytes.
    /// </summary>
    public void NotifyClientOfRemoveUtilityShipSendPacket(int id) {
        byte[] data_to_send;
        data_to_send = new byte[16];
        using (MemoryStream m = new MemoryStream(data_to_send)) {
            using (BinaryWriter w = new BinaryWriter(m)) {
                w.Write((uint)Constants.MsgType.Packet);
                w.Write((uint)Constants.PacketType.notify);
                w.Write(25u);
                w.Write(id);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendP2PPacketToAll(data_to_send, true);
    }

    /// <summary>
    /// Removes the entry at the host's position, which matches only while the client's list order
    /// mirrors the host's.
    /// </summary>
    public void NotifyClientOfRemoveUtilityShipRecievePacket(BinaryReader p) {
        int id = p.ReadInt32();
        Debug.Log("Recieved Notify Remove Utility Ship: " + id);
        RemoveUtilityShip(id);
    }

    /// <summary>
    /// Sub-id 32 with ship index and name. BinaryWriter prefixes a string with a 7-bit encoded
    /// length of one to five bytes, so the buffer allows the maximum; e.g. a 6-byte name uses a
    /// 1-byte prefix and leaves 4 zero bytes at the end.
    /// </summary>
    public void NotifyHostOfShipNameChangeSendPacket(int which_ship_id, string new_ship_name) {
        int total_packet_size = 16 + 5 + System.Text.Encoding.UTF8.GetByteCount(new_ship_name);   // 16 bytes for 4 ints, up to 5 bytes for the string length prefix, then the UTF-8 bytes
        byte[] data_to_send;
        data_to_send = new byte[total_packet_size]; //change if this changes
        using (MemoryStream m = new MemoryStream(data_to_send)) {
            using (BinaryWriter w = new BinaryWriter(m)) {
                w.Write((uint)Constants.MsgType.Packet);
                w.Write((uint)Constants.PacketType.notify);
                w.Write(32u);
                w.Write(which_ship_id);
                w.Write(new_ship_name);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(data_to_send, true);
    }

    /// <summary>
    /// ReadString reads the same length prefix, so trailing zero bytes are never read; only the
    /// index is checked before the name is set.
    /// </summary>
    public void NotifyHostOfShipNameChangeRecievePacket(BinaryReader p) {
        int which_starship = p.ReadInt32();
        string new_ship_name = p.ReadString();
        if (!IsValidStarshipIndex(which_starship)) {
            return;
        }
        starships[which_starship].spaceship_name = new_ship_name;
    }

}
