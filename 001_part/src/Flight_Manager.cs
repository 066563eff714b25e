/*
 * Keeps every company's flights (routes) as an ordered, looping list of planetoid stops, each with
 * ticket prices and cargo rules, and draws them as company-coloured line renderers in galaxy or
 * system view. Edits such as new flights, new stops, rule changes, renames and deletions branch on
 * the game mode. Single player and host apply them directly, and the host then broadcasts the
 * whole flight through SteamServerScript. A client applies them locally and sends a small
 * BinaryWriter packet, which the host's matching receive method checks and replays. Flights are
 * archived, never removed, which keeps each flight's index equal to the flight_id CreateNewFlight
 * gave it; line drawing is throttled in Update, with a full redraw when update_flight_paths is set
 * and a cheaper vertex refresh otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine.UI;
using DigitalRuby.FastLineRenderer;

public class Flight_Manager : MonoBehaviour
{
    /// <summary>
    /// One stop of a route. The three 13-slot arrays share one slot index:
    /// UpdateRouteStopCargoDetails writes a price, a pickup rule and a delivery rule at the same
    /// index. AddStopToRoute reads prices by seating-type constants and rules by cargo-type
    /// constants.
    /// </summary>
    [Serializable]
    public class class_flight_stops
    {
        public int which_planetoid_id;
        public int which_starport_id;

        public Constants.route_stop_status stop_status;

        /// <summary>
        /// Price for the leg that arrives at this stop from the stop before it; for stop 0 that leg
        /// starts at the last stop, because routes loop.
        /// DoesFlightAndSeatingTypeGoToIntendedDestinationAndMeetPassengerRequirements returns half
        /// of it.
        /// </summary>
        public float[] slot_ticket_prices_for_this_destination = new float[13];

        /// <summary>
        /// AddStopToRoute fills every slot with dont_wait; WhatShouldAutoNameBeOfRoute adds the
        /// Supply suffix when any slot of a counted stop holds pickup_none.
        /// </summary>
        public Constants.cargo_pickup_rules[] cargo_pickup_rules = new Constants.cargo_pickup_rules[13];
        /// <summary>
        /// New stops hold deliver_none in every slot except cargo_empty, which is deliver_all;
        /// deliver_all in any other slot gives the route the Transfer suffix.
        /// </summary>
        public Constants.cargo_delivery_rules[] cargo_delivery_rules = new Constants.cargo_delivery_rules[13];

    }

    /// <summary>
    /// Stops are kept in travel order and treated as a loop: after the last stop a ship returns to
    /// stop 0 (see GetNextStopInFlightForShip), and route lines with three or more stops close back
    /// to the first stop.
    /// </summary>
    [Serializable]
    public class class_flights     // Controls how one flight of a starship is set up
    {
        /// <summary>
        /// Equal to this flight's index in flights, because CreateNewFlight sets it to
        /// flights.Count just before appending; code throughout indexes flights with it directly.
        /// </summary>
        public int flight_id;
        public int owning_company_id;

        /// <summary>
        /// Per-company number starting at 1, used in the default name "Route N". It counts all of
        /// the company's flights, archived ones included, so a number is not handed out twice.
        /// </summary>
        public int company_flight_id;

        /// <summary>
        /// Set by DeleteRoute in place of removal. Archived flights are skipped when drawing,
        /// refused by AttemptDeleteRoute and AttemptDeleteRouteStop, and treated as inactive by
        /// RouteIsActiveAndContainsPassengerSlots.
        /// </summary>
        public bool flight_is_archived;

        /// <summary>
        /// Indices into starship_manager_link.starships, read by
        /// RouteIsActiveAndContainsPassengerSlots; AreThereShipsThatNeedABiggerSpaceport instead
        /// scans each starship's flight_assigned_to.
        /// </summary>
        public List<int> ships_assigned_to_this_flight = new List<int>();

        public List<class_flight_stops> planetoid_stops_for_this_flight = new List<class_flight_stops>();

        /// <summary>
        /// Holds the default "Route N", an auto name from WhatShouldAutoNameBeOfRoute, or free
        /// text. The auto-name methods replace a name only while it still equals one of the
        /// generated forms, so free text survives stop and rule changes.
        /// </summary>
        public String flight_name;

        public GameObject flight_line_gameobject;       // The game object of the line for the starships in flight

    }

    /// <summary>
    /// Indexed by flight_id; entries are only appended and archived, never removed.
    /// </summary>
    public List<class_flights> flights = new List<class_flights>();


    [Serializable]
    public class class_route_line_reference_for_properties_list
    {
        public int route_id;
        public int stop_id;

        public class_route_line_reference_for_properties_list(int which_route_id, int which_stop_id)
        {
            route_id = which_route_id;
            stop_id = which_stop_id;
        }
    }

    public List<class_route_line_reference_for_properties_list> flight_line_properties_reference_number_index = new List<class_route_line_reference_for_properties_list>();
    public List<FastLineRendererProperties> active_flight_line_properties = new List<FastLineRendererProperties>();

    /// <summary>
    /// When true, the next Update tick that reaches the counter threshold runs a full
    /// DrawAllRouteLines and clears the flag. Start and AddStopToRoute set it.
    /// </summary>
    public bool update_flight_paths = true;

    /// <summary>
    /// Links to the other managers. Start already reads route_window_script_link, so at least that
    /// one must be assigned before Start runs.
    /// </summary>
    public Simulation_Master simulation_master_link;
    public Company_Manager company_master_link;
    public Routes_Window_Script route_window_script_link;
    public Passenger_Manager passenger_manager_link;
    public Cargo_Manager cargo_manager_link;
    public Spaceport_Manager spaceport_manager_link;
    public Starship_Manager starship_manager_link;
    public Celestial_Object_Manager celestial_object_manager_link;

    /// <summary>
    /// Parent of every route line object. ClearAllRouteLines, GetLineRendererOfRoute and
    /// UpdateAllShownRouteLines search its children tagged Route_Line.
    /// </summary>
    public Transform route_line_container_transform;
    /// <summary>
    /// Cloned by GetLineRendererOfRoute. Each clone must carry a LineRenderer and a
    /// Route_Line_Script, because the code reads both from every child it finds.
    /// </summary>
    public GameObject route_line_gameobject_prefab;

    /// <summary>
    /// Reset to 0 by Update each time a redraw or vertex refresh runs.
    /// </summary>
    public int regular_update_route_lines_counter;           // Goes up regularly each frame to determine when to run a regular operation, which stops lag
    /// <summary>
    /// Example: at 10 the line work runs on every tenth frame, because the counter is incremented
    /// before the comparison; at 1 or below it runs on every frame.
    /// </summary>
    public int regular_update_round_lines_max;               // Can change this number for more further up the pipeline to try and stop lag



    /// <summary>
    /// Restores the three route-line visibility settings from the UserSettings.txt ES2 file. Each
    /// falls back to true when its tag has never been saved, and each value is mirrored into its
    /// toggle in the routes window so the UI matches Globals.
    /// </summary>
    void Start()
    {
        // Loading default settings
        if (ES2.Exists("UserSettings.txt?tag=show_flight_lines_in_galaxy_view"))
        {
            Globals.show_flight_lines_in_galaxy_view = ES2.Load<Boolean>("UserSettings.txt?tag=show_flight_lines_in_galaxy_view");
            route_window_script_link.show_routes_galaxy_view_toggle.isOn = Globals.show_flight_lines_in_galaxy_view;
        }
        else
        {
            Globals.show_flight_lines_in_galaxy_view = true;
            route_window_script_link.show_routes_galaxy_view_toggle.isOn = true;
        }

        if (ES2.Exists("UserSettings.txt?tag=show_flight_lines_in_system_view"))
        {
            Globals.show_flight_lines_in_system_view = ES2.Load<Boolean>("UserSettings.txt?tag=show_flight_lines_in_system_view");
            route_window_script_link.show_routes_system_view_toggle.isOn = Globals.show_flight_lines_in_system_view;
        }
        else
        {
            Globals.show_flight_lines_in_system_view = true;
            route_window_script_link.show_routes_system_view_toggle.isOn = true;
        }

        if (ES2.Exists("UserSettings.txt?tag=show_competition_flight_lines"))
        {
            Globals.show_competition_flight_lines = ES2.Load<Boolean>("UserSettings.txt?tag=show_competition_flight_lines");
            route_window_script_link.show_competition_routes_toggle.isOn = Globals.show_competition_flight_lines;
        }
        else
        {
            Globals.show_competition_flight_lines = true;
            route_window_script_link.show_competition_routes_toggle.isOn = true;
        }



        // Makes the first threshold tick do a full DrawAllRouteLines rather than only refreshing
        // lines that are already enabled.
        update_flight_paths = true;
    }


    /// <summary>
    /// The counter climbs every frame. Once it reaches regular_update_round_lines_max, either the
    /// full redraw or the vertex refresh runs, and then the counter restarts at 0.
    /// </summary>
    void Update()
    {
        regular_update_route_lines_counter++;

        if (regular_update_route_lines_counter >= regular_update_round_lines_max)
        {
            // A full redraw is needed after stops change, because a route's point count can
            // change; otherwise only the positions of enabled lines are recomputed from current
            // transforms.
            if (update_flight_paths)
            {
                DrawAllRouteLines();
                update_flight_paths = false;
                regular_update_route_lines_counter = 0;
            }
            else if (!update_flight_paths)
            {
                UpdateAllShownRouteLines();
                regular_update_route_lines_counter = 0;
            }
        }
    }


    void FixedUpdate()
    {
    }


    /// <summary>
    /// Appends a flight with default settings and then lets NotifyOfNewFlight route the event by
    /// game mode. The flight always takes the next list index as its id, whatever new_flight_id
    /// says.
    /// </summary>
    public void CreateNewFlight(int which_company, int new_flight_id)     // Called when we have bought a new starship
    {
        class_flights new_flight = new class_flights();
        // flight_id must equal the list index, since NotifyOfNewFlight and other methods look the
        // flight up as flights[id].
        new_flight.flight_id = flights.Count;

        // A mismatch is only logged. The flight is still added, with the index-based id and not
        // new_flight_id.
        if (new_flight.flight_id != new_flight_id)
        {
            Debug.LogError("Error: Create new flight, ID already in use");
        }

        new_flight.company_flight_id = GetNewCompanyFlightIDForNewFlight(which_company);
        new_flight.flight_is_archived = false;
        // This exact string is what the auto-name methods test for to decide that a name is still
        // the default.
        new_flight.flight_name = "Route " + new_flight.company_flight_id;
        new_flight.owning_company_id = which_company;
        flights.Add(new_flight);

        NotifyOfNewFlight(new_flight.flight_id, which_company);
    }

    /// <summary>
    /// Routes the new-flight event by game mode and controller. In single player a local human gets
    /// the routes window rebuilt, and any other controller is handed to the AI manager. The host
    /// does the same, but a controller that is neither local human nor AI gets no local call, and
    /// the flight is always broadcast. A client reacts only for a local human, refreshing its UI
    /// and telling the host.
    /// </summary>
    public void NotifyOfNewFlight(int new_flight_id, int which_company)
    {
        // # SINGLEPLAYER
        if (simulation_master_link.game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
        {
            if (company_master_link.companies[which_company].controller_type == Constants.ControllerType.controller_type_local_human)
            {
                route_window_script_link.PopulateRouteScrollList(which_company, false, true);
                route_window_script_link.PopulateRouteStopsScrollList(route_window_script_link.which_route_selected, true);
            }
            else
            {
                Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.NotifyAIOfNewFlight(new_flight_id, which_company);
            }

        }

        // # HOST # Send Information On New Flight To All Clients
        if (simulation_master_link.game_mode == Constants.GAME_MODE_HOST)
        {
            if (company_master_link.companies[which_company].controller_type == Constants.ControllerType.controller_type_local_human)
            {
                route_window_script_link.PopulateRouteScrollList(which_company, false, true);
                route_window_script_link.PopulateRouteStopsScrollList(route_window_script_link.which_route_selected, true);
            }
            else if (company_master_link.companies[which_company].controller_type == Constants.ControllerType.controller_type_ai)
            {
                Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.NotifyAIOfNewFlight(new_flight_id, which_company);
            }
            // Broadcasts flights[new_flight_id], so this depends on the id being the list index.
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendFlightUpdate(flights[new_flight_id], null, true);
        }

        // # CLIENT # Send A Request To Host To Inform Of New Flight
        if (simulation_master_link.game_mode == Constants.GAME_MODE_CLIENT)
        {
            // We don't need to update our flight data from here as the host will send us their updated flight_manager
            if (company_master_link.companies[which_company].controller_type == Constants.ControllerType.controller_type_local_human)
            {
                route_window_script_link.PopulateRouteScrollList(which_company, false, true);
                route_window_script_link.PopulateRouteStopsScrollList(route_window_script_link.which_route_selected, true);

                // The client has already appended the flight in CreateNewFlight. This packet lets
                // the host create its own copy through NotifyHostOfNewFlightRecievePacket.
                NotifyHostOfNewFlightSendPacket(new_flight_id, which_company);
            }
        }

    }

    /// <summary>
    /// Counts the company's existing flights, archived ones included, and adds 1. Example: a
    /// company owning 2 of 5 flights gets 3, and a company with none gets 1. It must run before the
    /// new flight is appended, as in CreateNewFlight, or the count would include that flight.
    /// </summary>
    public int GetNewCompanyFlightIDForNewFlight(int which_company_id)
    {
        int route_number = 1;
        for (int i = 0; i < flights.Count; i++)
        {
            if (flights[i].owning_company_id == which_company_id)
            {
                route_number++;
            }
        }

        return route_number;
    }

    /// <summary>
    /// Adds a stop only when the planetoid has a spaceport and no ship assigned to the route is
    /// ruled out by it. Returns true only when AddStopToRoute ran; a planetoid without a spaceport
    /// returns false and shows no message.
    /// </summary>
    public bool AttemptToAddStopToRoute(int which_planetoid_id, int which_company, int which_route_id)
    {

        if (celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().spaceport_id != Constants.NONE)
        {
            // Whether the company owns gates here decides the check: with gates, the third
            // argument true turns off the gate rule in AreThereShipsThatNeedABiggerSpaceport, so
            // only spaceport size can refuse. Without gates, a spaceport of type above 1 also
            // refuses ships whose minimum type is above 1. Each case has its own refusal message.
            if (spaceport_manager_link.GetNumberOfGatesForCompanyAtSpaceport(which_company, celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().spaceport_id) > 0)
            {
                // Gates Purchased
                if (AreThereShipsThatNeedABiggerSpaceport(which_route_id, celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().spaceport_id, true) == false)
                {
                    AddStopToRoute(which_planetoid_id, which_company, which_route_id);
                    return true;
                }
                else
                {
                    // Messages go only to the local company; a refused request from an AI or a
                    // remote player fails silently.
                    if (which_company == Globals.local_computer_company_id)
                    {
                        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("There is a ship assigned to this route that needs a larger spaceport");
                    }
                }
            }
            else
            {
                // Gates Not Purchased
                if (AreThereShipsThatNeedABiggerSpaceport(which_route_id, celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().spaceport_id, false) == false)
                {
                    AddStopToRoute(which_planetoid_id, which_company, which_route_id);
                    return true;
                }
                else
                {
                    if (which_company == Globals.local_computer_company_id)
                    {
                        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("There is a ship assigned to this route that needs a gate to land at");
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Walks the stops as a loop, comparing each stop with the one before it and stop 0 with the
    /// last. It is true when any pair has different parent transforms. Example: with A and B in one
    /// system and C in another, the B–C and C–A pairs make it true. A route with zero or one stop
    /// is always false.
    /// </summary>
    public bool IsRouteInterstellar(int which_route_id)
    {
        bool is_interstellar = false;
        if (flights[which_route_id].planetoid_stops_for_this_flight.Count > 1)       // Default route is one stop, but this can mess up the interstellar check because it would be the same as the starting planet
        {
            for (int i = 0; i < flights[which_route_id].planetoid_stops_for_this_flight.Count; i++)
            {
                int other_stop_id;
                int this_stop_id = flights[which_route_id].planetoid_stops_for_this_flight[i].which_planetoid_id;
                if (i == 0)
                {
                    other_stop_id = flights[which_route_id].planetoid_stops_for_this_flight[flights[which_route_id].planetoid_stops_for_this_flight.Count - 1].which_planetoid_id;
                }
                else
                {
                    other_stop_id = other_stop_id = flights[which_route_id].planetoid_stops_for_this_flight[i - 1].which_planetoid_id;
                }

                // Systems are told apart by parent transform, the same rule
                // PlanetoidsAreInSameSystem uses.
                if (celestial_object_manager_link.celestial_objects[other_stop_id].gameObject.transform.parent != celestial_object_manager_link.celestial_objects[this_stop_id].gameObject.transform.parent)
                {
                    // These two stops are in different system, mark the route as interstellar
                    is_interstellar = true;
                }
            }
        }

        return is_interstellar;
    }

    /// <summary>
    /// Scans every starship whose flight_assigned_to is this route and returns true if any of them
    /// is refused. A ship is refused when its smallest_spaceport_type_required exceeds the
    /// spaceport type. It is also refused when the spaceport type is above 1, the company has no
    /// gates there and the ship needs a type above 1. Example: a type 3 spaceport without gates
    /// accepts a ship needing type 1 but refuses one needing type 2, which it accepts once gates
    /// exist. With no ships assigned the result is false.
    /// </summary>
    public bool AreThereShipsThatNeedABiggerSpaceport(int which_route, int which_spaceport_id_to_check_against, bool are_there_gates_purchased_here)
    {
        bool need_ship_until_bigger_spaceport = false;

        for (int i = 0; i < starship_manager_link.starships.Count; i++)
        {
            if (starship_manager_link.starships[i].flight_assigned_to == which_route)
            {
                if (starship_manager_link.starship_types[starship_manager_link.starships[i].spaceship_type].smallest_spaceport_type_required > spaceport_manager_link.spaceports[which_spaceport_id_to_check_against].spaceport_type)
                {
                    need_ship_until_bigger_spaceport = true;
                }
                if (spaceport_manager_link.spaceports[which_spaceport_id_to_check_against].spaceport_type > 1 && !are_there_gates_purchased_here &&
                    starship_manager_link.starship_types[starship_manager_link.starships[i].spaceship_type].smallest_spaceport_type_required > 1)
                {
                    // Check to see if there are gates purchased, if there isn't and the new stop's spaceport type is larger than 1, then that spaceport requires gates for landing
                    // Hence the ship requires gates, so it cannot land at this spaceport
                    need_ship_until_bigger_spaceport = true;
                }

            }
        }

        return need_ship_until_bigger_spaceport;
    }

    // # SINGLEPLAYER # HOST # MULTIPLAYER # - This actually adds the new stop to flight manager
    public void AddStopToRoute(int which_planetoid_id, int which_company_id, int which_route_id)
    {
        // Builds the stop with default rules and prices, appends it, refreshes the auto name,
        // notifies by game mode and flags a full line redraw. It makes no spaceport or ownership
        // check itself; AttemptToAddStopToRoute makes those before calling it.
        class_flight_stops new_stop = new class_flight_stops();
        int which_route_stop = flights[which_route_id].planetoid_stops_for_this_flight.Count;       // Designates where you put the new flight in the list, gets here before we add the new flight to the list

        // Seating Rules
        new_stop.slot_ticket_prices_for_this_destination = new float[13];

        // Cargo Rules
        for (int i = 0; i < new_stop.cargo_delivery_rules.Length; i++)
        {
            new_stop.cargo_delivery_rules[i] = Constants.cargo_delivery_rules.deliver_none;
        }
        // cargo_empty is the one slot delivered by default. WhatShouldAutoNameBeOfRoute ignores it
        // when choosing Transfer, so a fresh stop does not turn the route into a Transfer route.
        new_stop.cargo_delivery_rules[(int)Constants.cargo_type.cargo_empty] = Constants.cargo_delivery_rules.deliver_all;
        for (int i = 0; i < new_stop.cargo_pickup_rules.Length; i++)
        {
            // dont_wait is not pickup_none, so fresh stops do not add the Supply suffix either.
            new_stop.cargo_pickup_rules[i] = Constants.cargo_pickup_rules.dont_wait;
        }

        // The first stop has no leg before it yet, so it gets fixed prices: 500 economy, 590
        // business and 975 first class. The repricing below also treats these values as "not yet
        // priced".
        if (which_route_stop == 0)  // First stop in list
        {
            new_stop.slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_ECONOMY] = 500;
            new_stop.slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_BUSINESS] = 590;
            new_stop.slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_FIRST_CLASS] = 975;
        }
        else if (which_route_stop > 0)  // NOT first stop in list
        {
            // Each class is priced from the passenger manager's willingness to pay for the leg
            // from the previous stop to the new planetoid. Economy uses colonists with factor
            // 0.45, business uses business passengers with 0.6, and first class uses tourists with
            // 0.8, and each result is multiplied by 0.75. Example: a returned level of 800 gives a
            // price of 600.
            new_stop.slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_ECONOMY] = (passenger_manager_link.DetermineWillingToPayLevel(Constants.passenger_type.passenger_type_colonist, flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop - 1].which_planetoid_id, which_planetoid_id, 0.45f) * 0.75f);
            new_stop.slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_BUSINESS] = (passenger_manager_link.DetermineWillingToPayLevel(Constants.passenger_type.passenger_type_business, flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop - 1].which_planetoid_id, which_planetoid_id, 0.6f) * 0.75f);
            new_stop.slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_FIRST_CLASS] = (passenger_manager_link.DetermineWillingToPayLevel(Constants.passenger_type.passenger_type_tourist, flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop - 1].which_planetoid_id, which_planetoid_id, 0.8f) * 0.75f);

            // Redo first stop in list, because we can now know where we are traveling to and determine true prices

            if (flights[which_route_id].planetoid_stops_for_this_flight[0].slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_ECONOMY] == 500 ||flights[which_route_id].planetoid_stops_for_this_flight[0].slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_ECONOMY] == (int)passenger_manager_link.DetermineWillingToPayLevel(Constants.passenger_type.passenger_type_colonist, flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop - 1].which_planetoid_id, flights[which_route_id].planetoid_stops_for_this_flight[0].which_planetoid_id, 0.45f) * 0.75f)
            {
                 // The new origin is the planetoid being added, since it now comes right before
                 // stop 0 in the loop.
                 flights[which_route_id].planetoid_stops_for_this_flight[0].slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_ECONOMY] = (passenger_manager_link.DetermineWillingToPayLevel(Constants.passenger_type.passenger_type_colonist, which_planetoid_id, flights[which_route_id].planetoid_stops_for_this_flight[0].which_planetoid_id, 0.45f) * 0.75f);
            }
            if (flights[which_route_id].planetoid_stops_for_this_flight[0].slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_BUSINESS] == 590 || flights[which_route_id].planetoid_stops_for_this_flight[0].slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_BUSINESS] == (int)passenger_manager_link.DetermineWillingToPayLevel(Constants.passenger_type.passenger_type_business, flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop - 1].which_planetoid_id, flights[which_route_id].planetoid_stops_for_this_flight[0].which_planetoid_id, 0.6f) * 0.75f)
            {
                flights[which_route_id].planetoid_stops_for_this_flight[0].slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_BUSINESS] = (passenger_manager_link.DetermineWillingToPayLevel(Constants.passenger_type.passenger_type_business, which_planetoid_id, flights[which_route_id].planetoid_stops_for_this_flight[0].which_planetoid_id, 0.6f) * 0.75f);
            }
            if (flights[which_route_id].planetoid_stops_for_this_flight[0].slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_FIRST_CLASS] == 975 || flights[which_route_id].planetoid_stops_for_this_flight[0].slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_FIRST_CLASS] == (int)passenger_manager_link.DetermineWillingToPayLevel(Constants.passenger_type.passenger_type_tourist, flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop - 1].which_planetoid_id, flights[which_route_id].planetoid_stops_for_this_flight[0].which_planetoid_id, 0.8f) * 0.75f)
            {
                flights[which_route_id].planetoid_stops_for_this_flight[0].slot_ticket_prices_for_this_destination[(int)Constants.SEATING_TYPE_FIRST_CLASS] = (passenger_manager_link.DetermineWillingToPayLevel(Constants.passenger_type.passenger_type_tourist, which_planetoid_id, flights[which_route_id].planetoid_stops_for_this_flight[0].which_planetoid_id, 0.8f) * 0.75f);
            }
        }

        // The starport id is copied from the planetoid at this point; CheckIfFlightExists compares
        // stops by this stored value.
        new_stop.stop_status = Constants.route_stop_status.active;
        new_stop.which_planetoid_id = which_planetoid_id;
        new_stop.which_starport_id = celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().spaceport_id;
        // Appended only after all prices are computed, because the repricing above reads the old
        // last stop at which_route_stop - 1.
        flights[which_route_id].planetoid_stops_for_this_flight.Add(new_stop);

        // Renaming must follow the append, because auto names are built from the current stop
        // list.
        UpdateAutoRouteNameAfterAddingStop(which_route_id);

        NotifyNewStopOnRoute(which_planetoid_id, which_company_id, which_route_id, which_route_stop);

        // Update Flight Lines
        update_flight_paths = true;

    }

    /// <summary>
    /// Replaces the name only if it still looks automatic. The default "Route N" is always
    /// replaced. Otherwise, with at least two stops, a name equal to the auto name computed without
    /// the just-added stop (with or without suffix) is regenerated. Example: "Alpha Beta Direct"
    /// becomes "Alpha Beta Gamma" when Gamma is added with default rules, while a custom name is
    /// left alone.
    /// </summary>
    public void UpdateAutoRouteNameAfterAddingStop(int which_route_id)
    {
        if (flights[which_route_id].flight_name == "Route " + flights[which_route_id].company_flight_id)
        {
            ChangeRouteName(which_route_id, WhatShouldAutoNameBeOfRoute(which_route_id, false, false));
        }
        else // Update existing name
        {
            if (flights[which_route_id].planetoid_stops_for_this_flight.Count > 1)
            {
                if (flights[which_route_id].flight_name == WhatShouldAutoNameBeOfRoute(which_route_id, true, false)
                    || flights[which_route_id].flight_name == WhatShouldAutoNameBeOfRoute(which_route_id, true, true))
                {
                    ChangeRouteName(which_route_id, WhatShouldAutoNameBeOfRoute(which_route_id, false, false));
                }
            }


        }
    }

    /// <summary>
    /// Runs after a stop's rules have changed, so every variant below already reflects the new
    /// rules. A name equal to the bare stop list, the full auto name, or the bare list plus "
    /// Direct" is treated as automatic and regenerated. Example: a two-stop "Alpha Beta Direct"
    /// whose stop now delivers a real cargo type becomes "Alpha Beta Transfer".
    /// </summary>
    public void UpdateAutoRouteNameAfterChangingDeliveryOrPickupRules(int which_route_id)
    {
        if (flights[which_route_id].flight_name == WhatShouldAutoNameBeOfRoute(which_route_id, false, true) ||
            flights[which_route_id].flight_name == WhatShouldAutoNameBeOfRoute(which_route_id, false, false) ||
            flights[which_route_id].flight_name == WhatShouldAutoNameBeOfRoute(which_route_id, false, true) + " Direct") // Double check incase of rename
        {
            ChangeRouteName(which_route_id, WhatShouldAutoNameBeOfRoute(which_route_id, false, false));
        }
    }

    /// <summary>
    /// Must run before the stop is removed, while the stop list can still reproduce the current
    /// auto name. A matching name is reset to the default, so UpdateAutoRouteNameAfterRemovingStop
    /// can rebuild it from the shorter list.
    /// </summary>
    public void RemoveOldAutoRouteNameBeforeRemovingStop(int which_route_id)
    {
        if (flights[which_route_id].flight_name == WhatShouldAutoNameBeOfRoute(which_route_id, false, false))
        {
            ChangeRouteName(which_route_id, "Route " + flights[which_route_id].company_flight_id);
        }
    }

    /// <summary>
    /// Acts only on the default name, which is what RemoveOldAutoRouteNameBeforeRemovingStop leaves
    /// behind for automatic names; a custom name survives stop removal.
    /// </summary>
    public void UpdateAutoRouteNameAfterRemovingStop(int which_route_id)
    {
        if (flights[which_route_id].flight_name == "Route " + flights[which_route_id].company_flight_id)
        {
            ChangeRouteName(which_route_id, WhatShouldAutoNameBeOfRoute(which_route_id, false, false));
        }
    }

    /// <summary>
    /// Joins the GameObject names of the stops' celestial objects in route order with single
    /// spaces, then adds at most one suffix. Transfer wins if any counted stop delivers all of a
    /// cargo type other than cargo_empty. Otherwise Supply is used if any counted stop has a
    /// pickup_none slot, and otherwise Direct when exactly two stops are counted.
    /// ignoring_last_stop drops the final stop from both the names and the rule scan, and
    /// ignore_suffix returns just the joined names.
    /// </summary>
    public string WhatShouldAutoNameBeOfRoute(int which_route_id, bool ignoring_last_stop, bool ignore_suffix)
    {
        int total_stops = 0;
        String new_name = String.Empty;

        if (!ignoring_last_stop)
        {
            total_stops = flights[which_route_id].planetoid_stops_for_this_flight.Count;     // Count all stops
        }
        else
        {
            total_stops = flights[which_route_id].planetoid_stops_for_this_flight.Count - 1;     // Count all stops except the last one
        }

        bool need_to_add_transfer_suffix = false;
        bool need_to_add_direct_suffix = false;
        bool need_to_add_supply_suffix = false;


        // Direct depends only on the counted stop total, and it is checked last.
        if (total_stops == 2)
        {
            need_to_add_direct_suffix = true;
        }

        // Automatically gets names of cities in correct route order for the route, and delivery/pickup rules
        for (int i = 0; i < total_stops; i++)
        {
            // Uses the celestial object's GameObject name, so renaming that object changes future
            // auto names and stops existing ones from matching.
            new_name += celestial_object_manager_link.celestial_objects[flights[which_route_id].planetoid_stops_for_this_flight[i].which_planetoid_id].name;

            if (i + 1 < total_stops)    // Skip last one
            {
                new_name += " ";    // add space
            }

            for (int j = 0; j < flights[which_route_id].planetoid_stops_for_this_flight[i].cargo_delivery_rules.Length; j++)
            {
                if (flights[which_route_id].planetoid_stops_for_this_flight[i].cargo_delivery_rules[j] == Constants.cargo_delivery_rules.deliver_all && j != (int)Constants.cargo_type.cargo_empty)
                {
                    // if any stop is delivering anything but crew/employees
                    need_to_add_transfer_suffix = true;
                }

                if (flights[which_route_id].planetoid_stops_for_this_flight[i].cargo_pickup_rules[j] == Constants.cargo_pickup_rules.pickup_none)
                {
                    // if any stop is not picking up some kind of cargo
                    need_to_add_supply_suffix = true;
                }
            }

        }

        if (!ignore_suffix)
        {
            if (need_to_add_transfer_suffix)
            {
                // add transfer to the name

                new_name += " Transfer";
            }
            else if (need_to_add_supply_suffix)
            {
                new_name += " Supply";
            }
            else if (need_to_add_direct_suffix)
            {
                new_name += " Direct";
            }
        }

        return new_name;
    }

    /// <summary>
    /// Same mode and controller routing as NotifyOfNewFlight, for a stop just appended at index
    /// which_stop_id. The host broadcasts the whole flight. A client refreshes its own stop list
    /// and asks the host to add the same planetoid.
    /// </summary>
    public void NotifyNewStopOnRoute(int which_planetoid_id, int which_company_id, int which_route_id, int which_stop_id)
    {
        // # SINGLEPLAYER
        if (simulation_master_link.game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
        {
            if (company_master_link.companies[which_company_id].controller_type == Constants.ControllerType.controller_type_local_human)
            {
                route_window_script_link.PopulateRouteStopsScrollList(which_route_id, true);
            }
            else
            {
                Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.NotifyAIOfNewStopOnRoute(which_company_id, which_route_id, which_stop_id);
            }

        }

        // # HOST # Just Notify Myself Of The Fact Instead Of Sending To Self
        if (simulation_master_link.game_mode == Constants.GAME_MODE_HOST)
        {
            if (company_master_link.companies[which_company_id].controller_type == Constants.ControllerType.controller_type_local_human)
            {
                route_window_script_link.PopulateRouteStopsScrollList(which_route_id, true);
            }
            else if (company_master_link.companies[which_company_id].controller_type == Constants.ControllerType.controller_type_ai)
            {
                Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.NotifyAIOfNewStopOnRoute(which_company_id, which_route_id, which_stop_id);
            }
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendFlightUpdate(flights[which_route_id], null, true);
        }

        // # CLIENT # Send A Request To Host To Inform Of New Route
        if (simulation_master_link.game_mode == Constants.GAME_MODE_CLIENT)
        {
            // We don't need to update our flight data from here as the host will send us their updated flight_manager
            if (company_master_link.companies[which_company_id].controller_type == Constants.ControllerType.controller_type_local_human)
            {
                route_window_script_link.PopulateRouteStopsScrollList(which_route_id, true);

                // The packet carries no stop index. The host appends the planetoid at the end of
                // its own copy, after its own spaceport and ship checks in
                // AttemptToAddStopToRoute.
                NotifyHostOfNewStopOnRouteSendPacket(which_planetoid_id, which_company_id, which_route_id);
            }
        }

    }

    /// <summary>
    /// Entry point for editing one slot of one stop. The slot index must be 0 to 11 and not 6, or
    /// the request is ignored in every mode. Single player applies the change. The host applies it
    /// only for its own human or AI companies, but broadcasts the flight either way. A client
    /// applies it for its local human company and then sends the same values to the host.
    /// </summary>
    public void AttemptUpdateOfRouteStopCargoDetails(int which_route_id, int which_route_stop, int which_cargo_rule_to_change, Constants.cargo_delivery_rules cargo_delivery_rule, Constants.cargo_pickup_rules cargo_pickup_rule, float seating_price, Constants.route_stop_status route_stop_status, string route_name)
    {
        int which_company_id = flights[which_route_id].owning_company_id;

        if (which_cargo_rule_to_change != 6 && which_cargo_rule_to_change >= 0 && which_cargo_rule_to_change < 12)
        {
            // # SINGLEPLAYER
            if (simulation_master_link.game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
            {
                UpdateRouteStopCargoDetails(which_route_id, which_route_stop, which_cargo_rule_to_change, cargo_delivery_rule, cargo_pickup_rule, seating_price, route_stop_status, route_name);
            }

            // # HOST # Just Notify Myself Of The Fact Instead Of Sending To Self
            else if (simulation_master_link.game_mode == Constants.GAME_MODE_HOST)
            {
                if (company_master_link.companies[which_company_id].controller_type == Constants.ControllerType.controller_type_local_human || company_master_link.companies[which_company_id].controller_type == Constants.ControllerType.controller_type_ai)
                {
                    UpdateRouteStopCargoDetails(which_route_id, which_route_stop, which_cargo_rule_to_change, cargo_delivery_rule, cargo_pickup_rule, seating_price, route_stop_status, route_name);
                }
                // The broadcast sits outside the controller check, so the host's current flight is
                // sent even when nothing was applied locally.
                Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendFlightUpdate(flights[which_route_id], null, true);
            }

            // # CLIENT # Send A Request To Host To Inform Of New Route
            else if (simulation_master_link.game_mode == Constants.GAME_MODE_CLIENT)
            {
                // We don't need to update our flight data from here as the host will send us their updated flight_manager
                if (company_master_link.companies[which_company_id].controller_type == Constants.ControllerType.controller_type_local_human)
                {
                    UpdateRouteStopCargoDetails(which_route_id, which_route_stop, which_cargo_rule_to_change, cargo_delivery_rule, cargo_pickup_rule, seating_price, route_stop_status, route_name);
                    NotifyHostOfNewRouteStopCargoRule(which_route_id, which_route_stop, which_cargo_rule_to_change, cargo_delivery_rule, cargo_pickup_rule, seating_price, route_stop_status, route_name);
                }
            }
        }

    }

    /// <summary>
    /// Writes the stop status, the route name, and the price, pickup rule and delivery rule at one
    /// shared slot index, then runs the auto-name check. The slot guard is repeated here because
    /// the host's receive method calls this method directly.
    /// </summary>
    void UpdateRouteStopCargoDetails(int which_route_id, int which_route_stop, int which_cargo_rule_to_change, Constants.cargo_delivery_rules cargo_delivery_rule, Constants.cargo_pickup_rules cargo_pickup_rule, float seating_price, Constants.route_stop_status route_stop_status, string route_name)
    {
        if (which_cargo_rule_to_change != 6 && which_cargo_rule_to_change >= 0 && which_cargo_rule_to_change < 12)
        {
            flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop].stop_status = route_stop_status;
            // The name carried by the request is applied first; the auto-name check at the end may
            // still replace it.
            flights[which_route_id].flight_name = route_name;
            flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop].slot_ticket_prices_for_this_destination[which_cargo_rule_to_change] = seating_price;
            flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop].cargo_pickup_rules[which_cargo_rule_to_change] = cargo_pickup_rule;
            flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop].cargo_delivery_rules[which_cargo_rule_to_change] = cargo_delivery_rule;
            UpdateAutoRouteNameAfterChangingDeliveryOrPickupRules(which_route_id);
        }
    }

    /// <summary>
    /// Packet layout: three UInt32 header values, then seven 4-byte fields, then the name. The
    /// fields are route id, stop index, slot index, delivery rule, pickup rule, the price as a
    /// float and stop status. The name is written as a BinaryWriter length-prefixed UTF-8 string,
    /// and NotifyHostOfUpdatedRouteStopCargoRulesReceivePacket reads the fields after the header in
    /// this order.
    /// </summary>
    public void NotifyHostOfNewRouteStopCargoRule(int which_route_id, int which_route_stop, int which_cargo_rule_to_change, Constants.cargo_delivery_rules cargo_delivery_rule, Constants.cargo_pickup_rules cargo_pickup_rule, float seating_price, Constants.route_stop_status route_stop_status, string route_name)
    {
        int size_reserved = 36 + 4 + 5 + System.Text.Encoding.UTF8.GetByteCount(route_name);   // 10 four-byte values, up to 5 bytes for the string length prefix, then the UTF-8 bytes

        // A MemoryStream over a given array cannot grow, so writing past the reservation would
        // throw. Prefix room that a short name does not use stays zero and is sent as part of the
        // array.
        byte[] b = new byte[size_reserved];
        using (MemoryStream stream = new MemoryStream(b))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write((UInt32)Constants.MsgType.Packet);
            writer.Write((UInt32)Constants.PacketType.notify);
            writer.Write((UInt32)Constants.NotifySubPacketType.updatedCargoRuleForRouteStop);
            writer.Write(which_route_id);
            writer.Write(which_route_stop);
            writer.Write(which_cargo_rule_to_change);
            writer.Write((int)cargo_delivery_rule);
            writer.Write((int)cargo_pickup_rule);
            writer.Write(seating_price);
            writer.Write((int)route_stop_status);
            writer.Write(route_name);
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(b, true);
    }

    /// <summary>
    /// Exactly 24 bytes: three UInt32 header values, then the planetoid, company and route ints, in
    /// the order NotifyHostOfNewStopOnRouteRecievePacket reads them.
    /// </summary>
    public void NotifyHostOfNewStopOnRouteSendPacket(int which_planetoid_id, int which_company_id, int which_route_id)
    {
        byte[] b = new byte[6 * 4];
        using (MemoryStream stream = new MemoryStream(b))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write((UInt32)Constants.MsgType.Packet);
            writer.Write((UInt32)Constants.PacketType.notify);
            writer.Write((UInt32)Constants.NotifySubPacketType.NewStopOnRoute);
            writer.Write(which_planetoid_id);
            writer.Write(which_company_id);
            writer.Write(which_route_id);
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(b, true);
    }

    /// <summary>
    /// Host side. It reads the three ints in the order the send method wrote them after its header.
    /// </summary>
    public void NotifyHostOfNewStopOnRouteRecievePacket(System.IO.BinaryReader p)
    {
        int which_planetoid_id = p.ReadInt32();
        int which_company_id = p.ReadInt32();
        int which_route_id = p.ReadInt32();

        Debug.Log("Recieved Notify Of New Stop On Route: " + which_planetoid_id + ", " + which_company_id + ", " + which_route_id);
        // Accepted only for a route owned by a remote player's company, and the company in the
        // packet must be that owner. The stop then goes through the same checks as a local add,
        // and in host mode AddStopToRoute ends by broadcasting the flight.
        if (IsRouteOfARemotePlayer(which_route_id) && flights[which_route_id].owning_company_id == which_company_id)
        {
            AttemptToAddStopToRoute(which_planetoid_id, which_company_id, which_route_id);
        }
    }

    /// <summary>
    /// Reads the fields in the order NotifyHostOfNewRouteStopCargoRule writes them; the price is
    /// the one float.
    /// </summary>
    public void NotifyHostOfUpdatedRouteStopCargoRulesReceivePacket(System.IO.BinaryReader p)
    {
        int which_route_id = p.ReadInt32();
        int which_route_stop = p.ReadInt32();
        int which_cargo_rule_to_change = p.ReadInt32();
        Constants.cargo_delivery_rules cargo_delivery_rule = (Constants.cargo_delivery_rules)p.ReadInt32();
        Constants.cargo_pickup_rules cargo_pickup_rule = (Constants.cargo_pickup_rules)p.ReadInt32();
        float seating_price = p.ReadSingle();
        Constants.route_stop_status route_stop_status = (Constants.route_stop_status)p.ReadInt32();
        string route_name = p.ReadString();

        Debug.Log("Recieved Updated route stop cargo rules: " + which_route_id + ", " + which_route_stop + ", " + which_cargo_rule_to_change + ", " + cargo_delivery_rule + ", " + cargo_pickup_rule + ", " + seating_price + ", " + route_stop_status + ", " + route_name);
        // The route must belong to a remote player's company and the stop index must exist; the
        // slot index is checked inside UpdateRouteStopCargoDetails.
        if (IsRouteOfARemotePlayer(which_route_id) &&
            which_route_stop >= 0 && which_route_stop < flights[which_route_id].planetoid_stops_for_this_flight.Count)
        {
            UpdateRouteStopCargoDetails(which_route_id, which_route_stop, which_cargo_rule_to_change, cargo_delivery_rule, cargo_pickup_rule, seating_price, route_stop_status, route_name);
        }
    }

    // A client's packet may only name an existing route of a company that this host does not run itself.
    bool IsRouteOfARemotePlayer(int which_route_id)
    {
        // The bounds test comes first, so the short-circuiting && keeps an out-of-range id from
        // indexing flights. Any controller type other than local human or AI counts as remote.
        return which_route_id >= 0 && which_route_id < flights.Count &&
            company_master_link.companies[flights[which_route_id].owning_company_id].controller_type != Constants.ControllerType.controller_type_local_human &&
            company_master_link.companies[flights[which_route_id].owning_company_id].controller_type != Constants.ControllerType.controller_type_ai;
    }

    /// <summary>
    /// 20-byte packet: three UInt32 header values, then the client's flight id and company id.
    /// </summary>
    public void NotifyHostOfNewFlightSendPacket(int new_flight_id, int which_company)
    {
        byte[] b = new byte[5 * 4];
        using (MemoryStream stream = new MemoryStream(b))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write((UInt32)Constants.MsgType.Packet);
            writer.Write((UInt32)Constants.PacketType.notify);
            writer.Write((UInt32)Constants.NotifySubPacketType.NewFlight);
            writer.Write(new_flight_id);
            writer.Write(which_company);
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(b, true);
    }

    public void NotifyHostOfNewFlightRecievePacket(System.IO.BinaryReader p)
    {
        int new_flight_id = p.ReadInt32();
        int which_company = p.ReadInt32();

        Debug.Log("Recieved Notify Of New Flight: " + new_flight_id + ", " + which_company);
        // The received id is only compared with the host's next index inside CreateNewFlight; the
        // host's flight always takes that index.
        CreateNewFlight(which_company, new_flight_id);
    }

    /// <summary>
    /// Packet: three header values, the route id, then the length-prefixed UTF-8 name;
    /// NotifyHostOfRouteNameChangeRecievePacket reads it back.
    /// </summary>
    public void NotifyHostOfRouteNameChangeSendPacket(int which_route_id, string new_route_name)
    {
        int size_reserved = 16 + 5 + System.Text.Encoding.UTF8.GetByteCount(new_route_name);   // 16 bytes for 4 ints, up to 5 bytes for the string length prefix, then the UTF-8 bytes

        // Fixed-size buffer as in the cargo-rule packet; unused prefix room is sent as zero bytes.
        byte[] b = new byte[size_reserved];
        using (MemoryStream stream = new MemoryStream(b))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write((UInt32)Constants.MsgType.Packet);
            writer.Write((UInt32)Constants.PacketType.notify);
            writer.Write((UInt32)Constants.NotifySubPacketType.RouteNameChange);
            writer.Write(which_route_id);
            writer.Write(new_route_name);
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(b, true);
    }

    public void NotifyHostOfRouteNameChangeRecievePacket(System.IO.BinaryReader p)
    {
        int which_route_id = p.ReadInt32();
        string new_route_name = p.ReadString();

        Debug.Log("Recieved Notify Of Route Name Change: " + which_route_id + ", " + new_route_name);
        // Accepted only for a remote player's route. AttemptRouteNameChange then renames it and,
        // in host mode, broadcasts the flight.
        if (IsRouteOfARemotePlayer(which_route_id))
        {
            AttemptRouteNameChange(which_route_id, new_route_name);
        }
    }

    /// <summary>
    /// 20-byte packet: three header values, the route index and the requesting company.
    /// </summary>
    public void NotifyHostOfRouteDeleteSendPacket(int which_route_to_delete, int which_company_id_requested)
    {
        byte[] b = new byte[5 * 4];
        using (MemoryStream stream = new MemoryStream(b))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write((UInt32)Constants.MsgType.Packet);
            writer.Write((UInt32)Constants.PacketType.notify);
            writer.Write((UInt32)Constants.NotifySubPacketType.RouteDelete);
            writer.Write(which_route_to_delete);
            writer.Write(which_company_id_requested);
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(b, true);
    }

    public void NotifyHostOfRouteDeleteRecievePacket(System.IO.BinaryReader p)
    {
        int which_route_to_delete = p.ReadInt32();
        int which_company_id_requested = p.ReadInt32();

        Debug.Log("Recieved Notify Of Route Delete: " + which_route_to_delete + ", " + which_company_id_requested);
        // AttemptDeleteRoute requires the requesting company to own the route and skips archived
        // routes. In host mode it then archives the route and broadcasts it.
        AttemptDeleteRoute(which_route_to_delete, which_company_id_requested);
    }

    /// <summary>
    /// 24-byte packet: three header values, then the route, the stop index and the requesting
    /// company.
    /// </summary>
    public void NotifyHostOfRouteStopDeleteSendPacket(int which_route, int which_route_stop_to_delete, int which_company_id_requested)
    {
        byte[] b = new byte[6 * 4];
        using (MemoryStream stream = new MemoryStream(b))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write((UInt32)Constants.MsgType.Packet);
            writer.Write((UInt32)Constants.PacketType.notify);
            writer.Write((UInt32)Constants.NotifySubPacketType.RouteStopDelete);
            writer.Write(which_route);
            writer.Write(which_route_stop_to_delete);
            writer.Write(which_company_id_requested);
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(b, true);
    }

    public void NotifyHostOfRouteStopDeleteRecievePacket(System.IO.BinaryReader p)
    {
        int which_route = p.ReadInt32();
        int which_route_stop_to_delete = p.ReadInt32();
        int which_company_id_requested = p.ReadInt32();

        Debug.Log("Recieved Notify Of Route Stop Delete: " + which_route + ", " + which_route_stop_to_delete + ", " + which_company_id_requested);
        // AttemptDeleteRouteStop checks the company, archive state and stop index before removing
        // the stop and, in host mode, broadcasting.
        AttemptDeleteRouteStop(which_route, which_route_stop_to_delete, which_company_id_requested);
    }

    // Called upon Route Name Submit: # SINGLEPLAYER # HOST # CLIENT
    public void AttemptRouteNameChange(int which_route_id, string new_route_name)
    {
        // # SINGLEPLAYER
        if (simulation_master_link.game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
        {
            // Every mode renames locally first. The host then broadcasts the flight, a client
            // sends the name to the host, and single player does nothing more.
            ChangeRouteName(which_route_id, new_route_name);
        }

        // # HOST # Just Notify Myself Of The Fact Instead Of Sending To Self
        else if (simulation_master_link.game_mode == Constants.GAME_MODE_HOST)
        {
            ChangeRouteName(which_route_id, new_route_name);
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendFlightUpdate(flights[which_route_id], null, true);
        }

        // # CLIENT # Send A Request To Host To Inform Of New Route
        else if (simulation_master_link.game_mode == Constants.GAME_MODE_CLIENT)
        {
            // We don't need to update our flight data from here as the host will send us their updated flight_manager
            ChangeRouteName(which_route_id, new_route_name);
            NotifyHostOfRouteNameChangeSendPacket(which_route_id, new_route_name);
        }
    }

    /// <summary>
    /// Ignores Constants.NONE as a route id. When the routes window is open and the route belongs
    /// to the local company, it also updates the details title (only if that route is selected) and
    /// always rebuilds the route list.
    /// </summary>
    public void ChangeRouteName(int which_route_id, string new_route_name)
    {
        if (which_route_id != Constants.NONE)
        {
            // Change the name on the host
            flights[which_route_id].flight_name = new_route_name;

            // Make already open window correct!
            if (route_window_script_link.gameObject.activeSelf && flights[which_route_id].owning_company_id == Globals.local_computer_company_id)
            {
                if (route_window_script_link.which_route_selected == which_route_id)
                {
                    route_window_script_link.route_details_name_gameobject.GetComponent<TMPro.TextMeshProUGUI>().text = new_route_name;
                }
                route_window_script_link.PopulateRouteScrollList(Globals.local_computer_company_id, false, false);
            }
        }
    }

    // Called when we click delete button: # SINGLEPLAYER # HOST # CLIENT
    public void AttemptDeleteRoute(int which_route_to_delete, int which_company_id_requested)
    {

        // Only the owning company may delete, and an archived route cannot be deleted again; any
        // other request is ignored in every mode.
        if (flights[which_route_to_delete].owning_company_id == which_company_id_requested && !flights[which_route_to_delete].flight_is_archived)
        {
            // # SINGLEPLAYER
            if (simulation_master_link.game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
            {
                DeleteRoute(which_route_to_delete, which_company_id_requested);
            }

            // # HOST # Just Notify Myself Of The Fact Instead Of Sending To Self
            else if (simulation_master_link.game_mode == Constants.GAME_MODE_HOST)
            {
                DeleteRoute(which_route_to_delete, which_company_id_requested);
                Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendFlightUpdate(flights[which_route_to_delete], null, true);
            }

            // # CLIENT # Send A Request To Host To Delete It
            else if (simulation_master_link.game_mode == Constants.GAME_MODE_CLIENT)
            {
                // We don't need to update our flight data from here as the host will send us their updated flight_manager
                DeleteRoute(which_route_to_delete, which_company_id_requested);
                NotifyHostOfRouteDeleteSendPacket(which_route_to_delete, which_company_id_requested);
            }
        }
    }
    /// <summary>
    /// Archives instead of removing, so every later flight keeps its index and flight_id. An open
    /// routes window is cleared and rebuilt for the requesting company.
    /// </summary>
    public void DeleteRoute(int which_route_to_delete, int which_company_id_requested)
    {
        flights[which_route_to_delete].flight_is_archived = true;

        if (route_window_script_link.gameObject.activeSelf)
        { 
            route_window_script_link.ClearEntireRoutesWindow();
            route_window_script_link.PopulateRouteScrollList(which_company_id_requested, false, false);
        }
    }


    // Called when we click delete button: # SINGLEPLAYER # HOST # CLIENT
    public void AttemptDeleteRouteStop(int which_route, int which_route_stop_to_delete, int which_company_id_requested)
    {
        // Guards: the requester owns the route, the route is not archived, the stop index is below
        // the stop count and the stop points at a planetoid.
        if (flights[which_route].owning_company_id == which_company_id_requested &&
            !flights[which_route].flight_is_archived &&
            flights[which_route].planetoid_stops_for_this_flight.Count > which_route_stop_to_delete &&
            flights[which_route].planetoid_stops_for_this_flight[which_route_stop_to_delete].which_planetoid_id != Constants.NONE)
        {
            // # SINGLEPLAYER
            if (simulation_master_link.game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
            {
                DeleteRouteStop(which_route, which_route_stop_to_delete, which_company_id_requested);
            }

            // # HOST # Just Notify Myself Of The Fact Instead Of Sending To Self
            else if (simulation_master_link.game_mode == Constants.GAME_MODE_HOST)
            {
                DeleteRouteStop(which_route, which_route_stop_to_delete, which_company_id_requested);
                Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendFlightUpdate(flights[which_route], null, true);
            }

            // # CLIENT # Send A Request To Host To Delete It
            else if (simulation_master_link.game_mode == Constants.GAME_MODE_CLIENT)
            {
                // We don't need to update our flight data from here as the host will send us their updated flight_manager
                DeleteRouteStop(which_route, which_route_stop_to_delete, which_company_id_requested);
                NotifyHostOfRouteStopDeleteSendPacket(which_route, which_route_stop_to_delete, which_company_id_requested);
            }

        }
    }
    /// <summary>
    /// Removal sits between the two auto-name calls. The first resets an automatic name to "Route
    /// N" while the old stop list can still reproduce it, and the second rebuilds the name from the
    /// remaining stops. In the other order the check would compare against the shortened list, and
    /// a stale automatic name would be kept. If the open window shows this route, its stop list is
    /// then refreshed.
    /// </summary>
    public void DeleteRouteStop(int which_route, int which_route_stop_to_delete, int which_company_id_requested)
    {
        RemoveOldAutoRouteNameBeforeRemovingStop(which_route);
        flights[which_route].planetoid_stops_for_this_flight.RemoveAt(which_route_stop_to_delete);
        UpdateAutoRouteNameAfterRemovingStop(which_route);

        if (route_window_script_link.gameObject.activeSelf)
        {
            if (route_window_script_link.which_route_selected == which_route)
            {
                if (route_window_script_link.which_stop_selected == which_route_stop_to_delete)
                {
                    route_window_script_link.PopulateRouteStopsScrollList(which_route, true);
                }
                else
                {
                    route_window_script_link.PopulateRouteStopsScrollList(which_route, true);
                }
            }

        }
    }

    /// <summary>
    /// True when any flight of the company, archived ones included, has a stop at the origin
    /// starport and a stop at the destination starport. The two may come in any order and need not
    /// be adjacent, and if both ids are the same starport one matching stop is enough.
    /// </summary>
    public bool CheckIfFlightExists(int which_company_id, int origin_starport_id, int destination_starport_id)
    {
        foreach (class_flights flight in flights)
        {
            if (flight.owning_company_id == which_company_id)
            {
                bool start_is_in_list = false;
                bool end_is_in_list = false;
                foreach (class_flight_stops stops in flight.planetoid_stops_for_this_flight)
                {
                    if (stops.which_starport_id == origin_starport_id)
                    {
                        start_is_in_list = true;
                    }
                    if (stops.which_starport_id == destination_starport_id)
                    {
                        end_is_in_list = true;
                    }
                }
                if (start_is_in_list && end_is_in_list)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Disables lines rather than destroying them, so GetLineRendererOfRoute can reuse each line
    /// object for its route later.
    /// </summary>
    public void ClearAllRouteLines()
    {
        foreach (Transform child in route_line_container_transform)
        {
            if (child.gameObject.tag == "Route_Line")
            {
                child.gameObject.GetComponent<LineRenderer>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Hides every line first, so routes not drawn in this pass, such as archived ones or routes
    /// outside the focused system, stay hidden. Galaxy lines are used when neither system nor
    /// planet view is active; planet view uses the system-view lines.
    /// </summary>
    public void DrawAllRouteLines()
    {
        ClearAllRouteLines();
        if (!simulation_master_link.is_system_view_active && !simulation_master_link.is_planet_view_active && Globals.show_flight_lines_in_galaxy_view)   // Galaxy Map View
        {
            DrawRouteLinesInGalaxyView();
        }
        else if (simulation_master_link.is_system_view_active || simulation_master_link.is_planet_view_active)
        {
            if (Globals.show_flight_lines_in_system_view)
            {
                DrawRouteLinesInSystemView();
            }
        }

    }

    /// <summary>
    /// Draws only the interstellar legs of each non-archived route.
    /// </summary>
    public void DrawRouteLinesInGalaxyView()
    {
        for (int i = 0; i < flights.Count; i++)
        {
            if (!flights[i].flight_is_archived)
            {
                // The condition reduces to: the local company's route, or competition lines are
                // enabled.
                if (flights[i].owning_company_id == Globals.local_computer_company_id || (flights[i].owning_company_id != Globals.local_computer_company_id && Globals.show_competition_flight_lines))
                {
                    DrawRouteLine(flights[i].owning_company_id, i, true, false);
                }
            }
        }
    }

    /// <summary>
    /// Same filter as galaxy view, plus the route needs a stop in the focused system; only
    /// same-system legs are drawn.
    /// </summary>
    public void DrawRouteLinesInSystemView()
    {

        for (int i = 0; i < flights.Count; i++)
        {
            if (!flights[i].flight_is_archived && RouteHasStopInCurrentlyViewedSystem(i))
            {
                if (flights[i].owning_company_id == Globals.local_computer_company_id || (flights[i].owning_company_id != Globals.local_computer_company_id && Globals.show_competition_flight_lines))
                {
                    DrawRouteLine(flights[i].owning_company_id, i, false, true);
                }
            }
        }
    }

    /// <summary>
    /// True when any stop's planetoid has a parent with a Star component whose celestial_object_id
    /// is the focused system star. With no focused system (an id not above Constants.NONE) it
    /// returns false without looking at the stops.
    /// </summary>
    public bool RouteHasStopInCurrentlyViewedSystem(int route_id)
    {
        bool found_stop_in_current_system = false;
        if (simulation_master_link.currently_focused_system_star_celestial_object_id > Constants.NONE)
        {
            for (int i = 0; i < flights[route_id].planetoid_stops_for_this_flight.Count; i++)
            {
                if (celestial_object_manager_link.celestial_objects[flights[route_id].planetoid_stops_for_this_flight[i].which_planetoid_id].transform.parent.GetComponent<Star>() &&
                    celestial_object_manager_link.celestial_objects[flights[route_id].planetoid_stops_for_this_flight[i].which_planetoid_id].transform.parent.GetComponent<Star>().celestial_object_id == simulation_master_link.currently_focused_system_star_celestial_object_id)
                {
                    found_stop_in_current_system = true;
                }
            }
        }

        return found_stop_in_current_system;
    }

    /// <summary>
    /// Finds this route's line among the container's Route_Line children by linear search, or
    /// clones the prefab under the container if none exists. The renderer is returned whatever its
    /// enabled state; DrawRouteLine enables it.
    /// </summary>
    public LineRenderer GetLineRendererOfRoute(int which_route_id)
    {
        foreach (Transform child in route_line_container_transform)
        {
            if (child.gameObject.tag == "Route_Line")
            {
                if (child.gameObject.GetComponent<Route_Line_Script>().which_route_is_this_for == which_route_id)
                {
                    return child.gameObject.GetComponent<LineRenderer>();
                }
            }
        }

        // There isn't an existing route line for this, create a new one
        GameObject new_route_line = (GameObject)Instantiate(route_line_gameobject_prefab);
        new_route_line.transform.parent = route_line_container_transform;
        new_route_line.GetComponent<Route_Line_Script>().which_route_is_this_for = which_route_id;

        return new_route_line.GetComponent<LineRenderer>();
    }

    /// <summary>
    /// Two planetoids count as one system when they share a parent transform.
    /// </summary>
    public bool PlanetoidsAreInSameSystem(int which_planetoid_1, int which_planetoid_2)
    {
        if (celestial_object_manager_link.celestial_objects[which_planetoid_1].gameObject.transform.parent == celestial_object_manager_link.celestial_objects[which_planetoid_2].gameObject.transform.parent)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Exact negation of PlanetoidsAreInSameSystem.
    /// </summary>
    public bool PlanetoidsNotAreInSameSystem(int which_planetoid_1, int which_planetoid_2)
    {
        if (celestial_object_manager_link.celestial_objects[which_planetoid_1].gameObject.transform.parent == celestial_object_manager_link.celestial_objects[which_planetoid_2].gameObject.transform.parent)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Point count for a route's line. Zero or one stop gives no points, and two stops give 2
    /// points, one segment drawn once. Three or more stops give one point per stop plus a closing
    /// point back at stop 0, so stops A, B, C give 4 points: A, B, C, A.
    /// </summary>
    public int GetCorrectRouteLineArraySize(int which_route)
    {
        int route_array_size = flights[which_route].planetoid_stops_for_this_flight.Count;
        if (route_array_size == 2)
        {
            route_array_size = 2;
        }
        else if (route_array_size == 1 || route_array_size == 0)
        {
            route_array_size = 0;
        }
        else
        {
            route_array_size += 1;
        }

        return route_array_size;
    }

    /// <summary>
    /// Enables the route's line, tints it with the company colour at alpha 0.25, picks a width and
    /// fills the positions. A point is classed by the leg it starts, or for the last stop by the
    /// leg that reaches it. A same-system leg uses the planetoid's position when intrasystem legs
    /// are shown. A cross-system leg uses the parent's position when interstellar legs are shown,
    /// and a point matching neither keeps the default Vector3.zero.
    /// </summary>
    public void DrawRouteLine(int which_company_id, int which_route, bool show_interstellar_legs, bool show_intrasystem_legs)
    {
        LineRenderer route_line = GetLineRendererOfRoute(which_route);
        route_line.enabled = true;
        // In Unity, reading material gives this renderer its own material instance, so tinting one
        // route leaves the other routes' lines unchanged.
        route_line.material.SetColor("_TintColor", new Color(company_master_link.companies[which_company_id].company_color.r, company_master_link.companies[which_company_id].company_color.g, company_master_link.companies[which_company_id].company_color.b, 0.25f));
        route_line.startColor = new Color(company_master_link.companies[which_company_id].company_color.r, company_master_link.companies[which_company_id].company_color.g, company_master_link.companies[which_company_id].company_color.b, 0.25f);
        route_line.endColor = new Color(company_master_link.companies[which_company_id].company_color.r, company_master_link.companies[which_company_id].company_color.g, company_master_link.companies[which_company_id].company_color.b, 0.25f);

        if (show_interstellar_legs)
        {
            route_line.startWidth = 6.0f;
            route_line.endWidth = 6.0f;
        }
        // If both flags were true, this intrasystem width would win because it is set second.
        if (show_intrasystem_legs)
        {
            route_line.startWidth = 0.21f;
            route_line.endWidth = 0.21f;
        }

        // Per-company vertical offsets keep overlapping routes of different companies apart; for
        // each company the interstellar offset is 40 times the system one, matching the larger
        // scale.
        Vector3 new_position_offset_intrasystem = new Vector3(0, GetRouteLineYOffset(flights[which_route].owning_company_id), 0);
        Vector3 new_position_offset_interstellar = new Vector3(0, GetRouteLineYOffsetIntersystem(flights[which_route].owning_company_id), 0);

        int route_array_size = GetCorrectRouteLineArraySize(which_route);

        // Create the first point with the last point to make the route cyclic
        Vector3[] new_positions = new Vector3[route_array_size];
        for (int i = 0; i < route_array_size; i++)
        {
            // i runs up to route_array_size - 1. While i is below the stop count the point is a
            // stop; i equal to the count happens only with three or more stops and is the closing
            // point.
            if (i + 1 <= flights[which_route].planetoid_stops_for_this_flight.Count)
            {
                if (i + 1 < flights[which_route].planetoid_stops_for_this_flight.Count)  // if iterator+1 is within bounds
                {
                    if (PlanetoidsAreInSameSystem(flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id, flights[which_route].planetoid_stops_for_this_flight[i + 1].which_planetoid_id) && show_intrasystem_legs)
                    {
                        new_positions[i] = (celestial_object_manager_link.celestial_objects[flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id].transform.position + new_position_offset_intrasystem);
                    }
                    else if (!PlanetoidsAreInSameSystem(flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id, flights[which_route].planetoid_stops_for_this_flight[i + 1].which_planetoid_id) && show_interstellar_legs)
                    {
                        new_positions[i] = (celestial_object_manager_link.celestial_objects[flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id].transform.parent.position + new_position_offset_interstellar);
                    }
                }
                else // if iterator+1 is out of bounds
                {
                    // The last real stop is classed by the leg from the stop before it. With two
                    // stops this is where stop 1 is placed, and no closing point follows.
                    if (PlanetoidsAreInSameSystem(flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id, flights[which_route].planetoid_stops_for_this_flight[i - 1].which_planetoid_id) && show_intrasystem_legs)
                    {
                        new_positions[i] = (celestial_object_manager_link.celestial_objects[flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id].transform.position + new_position_offset_intrasystem);
                    }
                    else if (!PlanetoidsAreInSameSystem(flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id, flights[which_route].planetoid_stops_for_this_flight[i - 1].which_planetoid_id) && show_interstellar_legs)
                    {
                        new_positions[i] = (celestial_object_manager_link.celestial_objects[flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id].transform.parent.position + new_position_offset_interstellar);
                    }
                }
            }
            else // We are on the last iteration, we need to connect back to the first planet
            {
                // Closing point: the position of stop 0, classed by the leg from the last stop
                // back to it.
                if (PlanetoidsAreInSameSystem(flights[which_route].planetoid_stops_for_this_flight[flights[which_route].planetoid_stops_for_this_flight.Count - 1].which_planetoid_id, flights[which_route].planetoid_stops_for_this_flight[0].which_planetoid_id) && show_intrasystem_legs)
                {
                    new_positions[i] = (celestial_object_manager_link.celestial_objects[flights[which_route].planetoid_stops_for_this_flight[0].which_planetoid_id].transform.position + new_position_offset_intrasystem);
                }
                else if (!PlanetoidsAreInSameSystem(flights[which_route].planetoid_stops_for_this_flight[flights[which_route].planetoid_stops_for_this_flight.Count - 1].which_planetoid_id, flights[which_route].planetoid_stops_for_this_flight[0].which_planetoid_id) && show_interstellar_legs)
                {
                    new_positions[i] = (celestial_object_manager_link.celestial_objects[flights[which_route].planetoid_stops_for_this_flight[0].which_planetoid_id].transform.parent.position + new_position_offset_interstellar);
                }
            }

        }

        // positionCount is set before SetPositions so the renderer uses exactly this many points.
        route_line.positionCount = new_positions.Length;
        route_line.SetPositions(new_positions);
    }

    /// <summary>
    /// Refreshes one line's positions for the current view without rebuilding it, as long as its
    /// point count still matches. A different count, for example after a stop is added or removed,
    /// falls back to DrawRouteLine. The fast path leaves colour and enabled state as they are.
    /// </summary>
    public void UpdateVerticesOfRouteLine(int which_route, int route_line_array_size)
    {
        LineRenderer route_line = GetLineRendererOfRoute(which_route);
        Vector3 new_position_offset_intrasystem = new Vector3(0, GetRouteLineYOffset(flights[which_route].owning_company_id), 0);
        Vector3 new_position_offset_interstellar = new Vector3(0, GetRouteLineYOffsetIntersystem(flights[which_route].owning_company_id), 0);

        bool should_show_intrasystem_lines = false;
        bool should_show_interstellar_lines = false;

        // The view is worked out from the globals here rather than passed in. The rules are the
        // same as in DrawAllRouteLines: galaxy lines when neither system nor planet view is
        // active, system lines otherwise.
        if (Globals.show_flight_lines_in_galaxy_view && !simulation_master_link.is_planet_view_active && !simulation_master_link.is_system_view_active)
        {
            should_show_interstellar_lines = true;
        }
        else if (Globals.show_flight_lines_in_system_view)
        {
            if (simulation_master_link.is_system_view_active || simulation_master_link.is_planet_view_active)
            {
                should_show_intrasystem_lines = true;
            }
        }

        if (should_show_interstellar_lines)
        {
            route_line.startWidth = 6.0f;
            route_line.endWidth = 6.0f;
        }
        if (should_show_intrasystem_lines)
        {
            route_line.startWidth = 0.21f;
            route_line.endWidth = 0.21f;
        }

        // if it already was active, with the right size line array
        if (route_line.positionCount == route_line_array_size)
        {
            // Point selection is the same as in DrawRouteLine, so a change to either loop must be
            // made in both.
            Vector3[] new_positions = new Vector3[route_line_array_size];
            for (int i = 0; i < route_line_array_size; i++)
            {
                if (i + 1 <= flights[which_route].planetoid_stops_for_this_flight.Count)
                {
                    if (i + 1 < flights[which_route].planetoid_stops_for_this_flight.Count)    // if iterator+1 is within bounds
                    {
                        if (PlanetoidsAreInSameSystem(flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id, flights[which_route].planetoid_stops_for_this_flight[i + 1].which_planetoid_id) && should_show_intrasystem_lines)
                        {
                            new_positions[i] = (celestial_object_manager_link.celestial_objects[flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id].transform.position + new_position_offset_intrasystem);
                        }
                        else if (!PlanetoidsAreInSameSystem(flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id, flights[which_route].planetoid_stops_for_this_flight[i + 1].which_planetoid_id) && should_show_interstellar_lines)
                        {
                            new_positions[i] = (celestial_object_manager_link.celestial_objects[flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id].transform.parent.position + new_position_offset_interstellar);
                        }
                    }
                    else  // if iterator+1 is out of bounds
                    {
                        if (PlanetoidsAreInSameSystem(flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id, flights[which_route].planetoid_stops_for_this_flight[i - 1].which_planetoid_id) && should_show_intrasystem_lines)
                        {
                            new_positions[i] = (celestial_object_manager_link.celestial_objects[flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id].transform.position + new_position_offset_intrasystem);
                        }
                        else if (!PlanetoidsAreInSameSystem(flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id, flights[which_route].planetoid_stops_for_this_flight[i - 1].which_planetoid_id) && should_show_interstellar_lines)
                        {
                            new_positions[i] = (celestial_object_manager_link.celestial_objects[flights[which_route].planetoid_stops_for_this_flight[i].which_planetoid_id].transform.parent.position + new_position_offset_interstellar);
                        }
                    }

                }
                else // We are on the last iteration, we need to connect back to the first planet
                {
                    if (PlanetoidsAreInSameSystem(flights[which_route].planetoid_stops_for_this_flight[flights[which_route].planetoid_stops_for_this_flight.Count - 1].which_planetoid_id, flights[which_route].planetoid_stops_for_this_flight[0].which_planetoid_id) && should_show_intrasystem_lines)
                    {
                        new_positions[i] = (celestial_object_manager_link.celestial_objects[flights[which_route].planetoid_stops_for_this_flight[0].which_planetoid_id].transform.position + new_position_offset_intrasystem);
                    }
                    else if (!PlanetoidsAreInSameSystem(flights[which_route].planetoid_stops_for_this_flight[flights[which_route].planetoid_stops_for_this_flight.Count - 1].which_planetoid_id, flights[which_route].planetoid_stops_for_this_flight[0].which_planetoid_id) && should_show_interstellar_lines)
                    {
                        new_positions[i] = (celestial_object_manager_link.celestial_objects[flights[which_route].planetoid_stops_for_this_flight[0].which_planetoid_id].transform.parent.position + new_position_offset_interstellar);
                    }
                }

            }

            route_line.SetPositions(new_positions);

        }
        else // need to regenrate properly
        {
            // The full rebuild uses the same view rules; when neither view's lines are switched
            // on, nothing is drawn.
            if (Globals.show_flight_lines_in_galaxy_view && !simulation_master_link.is_planet_view_active && !simulation_master_link.is_system_view_active)    // Galaxy Map View
            {
                DrawRouteLine(flights[which_route].owning_company_id, which_route, true, false);
            }
            else if (Globals.show_flight_lines_in_system_view)
            {
                if (simulation_master_link.is_system_view_active || simulation_master_link.is_planet_view_active)
                {
                    DrawRouteLine(flights[which_route].owning_company_id, which_route, false, true);
                }
            }
        }
    }

    /// <summary>
    /// Called from Update between full redraws. It touches only enabled lines that are assigned to
    /// a route, and passes the point count the route's current stops need so
    /// UpdateVerticesOfRouteLine can detect a stop change.
    /// </summary>
    public void UpdateAllShownRouteLines()
    {
        foreach (Transform child in route_line_container_transform)
        {
            if (child.gameObject.tag == "Route_Line" && child.gameObject.GetComponent<Route_Line_Script>().which_route_is_this_for != Constants.NONE)
            {
                if (child.gameObject.GetComponent<LineRenderer>().enabled)
                {
                    UpdateVerticesOfRouteLine(child.gameObject.GetComponent<Route_Line_Script>().which_route_is_this_for, GetCorrectRouteLineArraySize(child.gameObject.GetComponent<Route_Line_Script>().which_route_is_this_for));
                }
            }
        }
    }

    /// <summary>
    /// Linear search by flight_id, returning -1 when none matches. Since CreateNewFlight sets
    /// flight_id to the list index, a found id normally returns itself.
    /// </summary>
    public int FindFlightIndexFromID(int flight_id)
    {
        for (int i = 0; i < flights.Count; i++)
        {
            if (flights[i].flight_id == flight_id)
            {
                return i;
            }
        }

        return -1;
    }





    ///////////////////////////////////////////////////////////////////////////
    // Function Operations
    ///////////////////////////////////////////////////////////////////////////


    public float GetRouteLineYOffset(int which_company_id)
    {
        // Maps a company id, compared with the RoutesLineColors values, to a vertical line offset.
        // Offsets alternate below and above the player's 0 in steps of 0.15: company1 gives -0.15,
        // company2 +0.15, and so on up to company9 at -0.75. Id 10 gives +0.75 and any other id
        // +0.90.
        if (which_company_id == (int)Constants.RoutesLineColors.playercompany)
        {
            return 0.0f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company1)
        {
            return -0.15f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company2)
        {
            return 0.15f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company3)
        {
            return -0.30f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company4)
        {
            return 0.30f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company5)
        {
            return -0.45f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company6)
        {
            return 0.45f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company7)
        {
            return -0.60f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company8)
        {
            return 0.60f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company9)
        {
            return -0.75f;
        }
        else if (which_company_id == 10)
        {
            return 0.75f;
        }
        else // Any further company
        {
            return 0.90f;
        }
    }

    /// <summary>
    /// Same pattern as GetRouteLineYOffset at 40 times the size for galaxy-scale lines: steps of 6,
    /// up to +30 for id 10, and 36 for any other id.
    /// </summary>
    public float GetRouteLineYOffsetIntersystem(int which_company_id)
    {
        if (which_company_id == (int)Constants.RoutesLineColors.playercompany)
        {
            return 0.0f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company1)
        {
            return -6.0f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company2)
        {
            return 6.0f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company3)
        {
            return -12.0f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company4)
        {
            return 12.0f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company5)
        {
            return -18.0f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company6)
        {
            return 18.0f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company7)
        {
            return -24.0f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company8)
        {
            return 24.0f;
        }
        else if (which_company_id == (int)Constants.RoutesLineColors.company9)
        {
            return -30.0f;
        }
        else if (which_company_id == 10)
        {
            return 30.0f;
        }
        else // Any further company
        {
            return 36.0f;
        }
    }

    /// <summary>
    /// Wraps around the loop: on a 4-stop route the stop before 0 is 3, and the stop before 2 is 1.
    /// On an empty route the stop before 0 comes out as -1.
    /// </summary>
    public int GetPreviousStopOnRoute(int which_route_id, int what_is_current_stop)
    {
        int previous_stop = what_is_current_stop - 1;
        if (previous_stop < 0)
        {
            previous_stop = flights[which_route_id].planetoid_stops_for_this_flight.Count - 1;
        }

        return previous_stop;
    }

    /// <summary>
    /// Index of the first stop at that planetoid, or Constants.NONE; a planetoid visited twice
    /// reports only its first stop.
    /// </summary>
    public int GetFlightStopIDForPlanet(int which_route_id, int which_planet_id)
    {
        for (int i = 0; i < flights[which_route_id].planetoid_stops_for_this_flight.Count; i++) 
        {
            if (flights[which_route_id].planetoid_stops_for_this_flight[i].which_planetoid_id == which_planet_id)
            {
                return i;
            }
        }

        return Constants.NONE;
    }

    /// <summary>
    /// True for a non-archived route when any assigned ship has a nonzero seating_slot_type_5, 6 or
    /// 7 size. The ids in ships_assigned_to_this_flight index starship_manager_link.starships
    /// directly.
    /// </summary>
    public bool RouteIsActiveAndContainsPassengerSlots(int which_route)
    {
        if (!flights[which_route].flight_is_archived)
        {
            for (int i = 0; i < flights[which_route].ships_assigned_to_this_flight.Count; i++)
            {
                if (starship_manager_link.starships[flights[which_route].ships_assigned_to_this_flight[i]].seating_slot_type_5_size > 0 ||
                starship_manager_link.starships[flights[which_route].ships_assigned_to_this_flight[i]].seating_slot_type_6_size > 0 ||
                starship_manager_link.starships[flights[which_route].ships_assigned_to_this_flight[i]].seating_slot_type_7_size > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Looks in the docked spaceport's passenger routing table for the first entry that reaches
    /// final_destination_planetoid through the planetoid of the ship's current stop. The entry's
    /// lowest_fare must be strictly below max_acceptable_fare, and its highest_luxury strictly
    /// above min_acceptable_luxury. On a match it returns half the ticket price at that stop for
    /// the seating type, for example 150 for a 300 ticket; otherwise it returns Constants.NONE as a
    /// float.
    /// </summary>
    public float DoesFlightAndSeatingTypeGoToIntendedDestinationAndMeetPassengerRequirements(int starship_id, int final_destination_planetoid, int current_spaceport_docked_at, float max_acceptable_fare, float min_acceptable_luxury, int seating_type)
    {
        bool flight_goes_to_intended_destination_and_meets_passenger_requirements = false;
        float return_flight_price = Constants.NONE;
        int which_route_stop_ship_is_at = starship_manager_link.starships[starship_id].current_stop_index_in_flight;

        // The flag in the loop condition ends the scan at the first match.
        for (int i = 0; i < spaceport_manager_link.spaceports[current_spaceport_docked_at].passenger_routing_table.Count && flight_goes_to_intended_destination_and_meets_passenger_requirements == false; i++)
        {
            if (spaceport_manager_link.spaceports[current_spaceport_docked_at].passenger_routing_table[i].final_destination_planetoid_id == final_destination_planetoid &&
                flights[starship_manager_link.starships[starship_id].flight_assigned_to].planetoid_stops_for_this_flight[which_route_stop_ship_is_at].which_planetoid_id == spaceport_manager_link.spaceports[current_spaceport_docked_at].passenger_routing_table[i].directly_connected_planetoid_to_reach_this_destination &&
                spaceport_manager_link.spaceports[current_spaceport_docked_at].passenger_routing_table[i].lowest_fare < max_acceptable_fare && spaceport_manager_link.spaceports[current_spaceport_docked_at].passenger_routing_table[i].highest_luxury > min_acceptable_luxury)
            {
                flight_goes_to_intended_destination_and_meets_passenger_requirements = true;        // We can stop processing this
                return_flight_price = flights[starship_manager_link.starships[starship_id].flight_assigned_to].planetoid_stops_for_this_flight[which_route_stop_ship_is_at].slot_ticket_prices_for_this_destination[seating_type] / 2.0f; // This works for us
            }
        }

        return return_flight_price;
    }

    /// <summary>
    /// Moves the ship's stop index around the loop: with 4 stops, index 1 gives 2 and index 3 gives
    /// 0. Any index at or past the last stop also wraps to 0.
    /// </summary>
    public int GetNextStopInFlightForShip(int starship_id)
    {
        int which_flight = starship_manager_link.starships[starship_id].flight_assigned_to;
        int now_at_stop = starship_manager_link.starships[starship_id].current_stop_index_in_flight;

        if (now_at_stop >= flights[which_flight].planetoid_stops_for_this_flight.Count - 1)
        {
            return 0; // Our next stop is the first in the list
        }
        else
        {
            return now_at_stop + 1;
        }
    }

}
