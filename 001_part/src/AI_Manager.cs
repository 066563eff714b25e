using System.Collections.Generic;
using UnityEngine;
using System;

/*The AI organization:
 * AI_Manager
 * contains AI_Motivations list. These are various stats and multipliers used by each ai to help push them in various directions
 * a list of AIs
 * on update, AIs take prewritten actions
 * 
 * AI class
 * AI company and difficulty
 * A list of actions to take
 * A list of AI_Bases
 * A list of AI_Ship
 * a list of AI_flights
 * 
 * AI_Base class to contain such things as
 * spaceport ID
 * gates owned
 * 
 * AI_Ship class to contain these things
 * ship id
 * cargo types
 * 
 * AI_Flight class
 * score
 * origin and destination
 */
public class AI_Manager: MonoBehaviour
{
    int ai_timer; //used instead of Time.time so we can pause and restart the ai when we want to
    int ai_previous_timer; //a timer of when the last Time.time measurement was
    int next_easy_action_timer;
    int old_easy_action_timer;
    int next_normal_action_timer;
    int old_normal_action_timer;
    int next_hard_action_timer;
    int old_hard_action_timer;
    int next_unfair_action_timer;
    int old_unfair_action_timer;

    int last_ai_index_easy; //so we can keep track of which ai to take action next
    int last_ai_index_normal;
    int last_ai_index_hard;
    int last_ai_index_unfair;

    int max_ai_index_ai_per_clock_tick_easy = 1; //limits the maximum number of ai per clock tick
    int max_ai_index_ai_per_clock_tick_normal = 1;
    int max_ai_index_ai_per_clock_tick_hard = 1;
    int max_ai_index_ai_per_clock_tick_unfair = 1;

    public List<AI> ai_list = new List<AI>();
    public List<AI_Motivation> ai_motivations = new List<AI_Motivation>();
    int ai_motivation_index;

    public enum AI_Motivation_Type
    {
        colonist_new_focus, colonist_local_focus, colonist_system_near_focus, colonist_system_far_focus, colonist_interstellar_focus
    }

    [System.Serializable]
    public class AI_Motivation
    {
        public AI_Motivation_Type motivation_type;
        public float food_motivation;
        public float water_motivation;
        public float consumer_goods_motivation;
        public float raw_materials_motivation;
        public float rare_materials_motivation;
        public float machinery_motivation;
        public float dilithium_crystal_motivation;
        public float dilithium_fuel_motivation;
        public float tourist_motivation;
        public float business_motivation;
        public float colonist_motivation;
        public float distance_motivation;
        public float local_motivation;
        public float system_motivation;
        public float interstellar_motivation;
        public float mpg_motivation;
        public float speed_motivation;
        public float population_motiviation; //on planets

        public AI_Motivation (AI_Motivation_Type motivation_type, float food_motivation, float water_motivation, float consumer_goods_motivation, float raw_materials_motivation, float rare_materials_motivation, float machinery_motivation, float dilithium_crystal_motivation,
           float dilithium_fuel_motivation, float tourist_motivation, float business_motivation, float colonist_motivation, float distance_motivation, float local_motivation, float system_motivation, float interstellar_motivation,
           float mpg_motivation, float speed_motivation, float population_motiviation)
        {
            this.motivation_type = motivation_type;
            this.food_motivation = food_motivation;
            this.water_motivation = water_motivation;
            this.consumer_goods_motivation = consumer_goods_motivation;
            this.raw_materials_motivation = raw_materials_motivation;
            this.rare_materials_motivation = rare_materials_motivation;
            this.machinery_motivation = machinery_motivation; 
            this.dilithium_crystal_motivation = dilithium_crystal_motivation;
            this.dilithium_fuel_motivation = dilithium_fuel_motivation;
            this.tourist_motivation = tourist_motivation;
            this.business_motivation = business_motivation;
            this.colonist_motivation = colonist_motivation;
            this.distance_motivation = distance_motivation;
            this.local_motivation = local_motivation;
            this.system_motivation = system_motivation;
            this.interstellar_motivation = interstellar_motivation;
            this.mpg_motivation = mpg_motivation;
            this.speed_motivation = speed_motivation;
            this.population_motiviation = population_motiviation;
        }
    }

    void Start()
    {
        SetUpAIMotivations();
    }

    // Update is called once per frame
    void Update()
    {
        // With no AIs the clock is not advanced, and AIActionClock is never reached, so it never
        // divides by zero.
        if (ai_list.Count > 0)
        {
            UpdateAITimer();
            if(Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.game_mode_to_pass == 1) //singleplayer
            {
                AIActionClock();
            }
            else if(Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.game_mode_to_pass == 2) //multiplayer host
            {
                // On a multiplayer host, the AI acts only while the session reports that the game
                // is running. Clients never run AI turns here.
                if (Globals.networking_manager_ego.GetComponent<SteamServerScript>().gameState == Constants.GameState.players_ready)
                {
                    AIActionClock();
                }
            }
        }
    }

    //this timer will be more flexible than using Time.time to count seconds as long as it is synchronised with Time.time. It can be stopped and started at will, even when Time.time continues, and it can be expanded to work more precisely under various game conditions such as different pauses and time compression rates
    //it runs on Update, uses system time from Time.time, calculates its difference from previous update, increments by the same difference, so it has the same regularity as Time.time, but in ms instead of seconds as a float, which allows me to save it more easily and compare it more easily to Time.time or my internal measurements
    public void UpdateAITimer()
    {
        // Elapsed milliseconds since the last frame are added to ai_timer. Pausing means not
        // calling this method, because the next call would still add the whole gap since
        // ai_previous_timer.
        int ai_time_difference = 0;
        int time_now = (int)(Time.time * 1000f);

        // Zero is used as the "unset" marker. A Time.time of exactly 0 on the first frame would
        // therefore seed again on the next call.
        if (ai_timer == 0) //first update in the game
        {
            ai_timer = time_now;
        }

        if (ai_previous_timer == 0) //first timer update
        {
            ai_previous_timer = time_now;
        }

        ai_time_difference = time_now - ai_previous_timer;
        ai_timer += ai_time_difference;
        ai_previous_timer = time_now;
    }


    void AIActionClock()
    {
        //runs the individual ai clocks
        if (ai_timer > next_easy_action_timer)
        {
            // The interval is the difficulty's cycle length split across all AIs, so one full pass
            // over the list takes about 40 s for easy. For example, 4 AIs gives 10000 ms between
            // ticks. The interval is added to the previous tick's time, not to ai_timer, so a late
            // tick is followed by an earlier next one.
            next_easy_action_timer = old_easy_action_timer + (40000 / ai_list.Count); //this attempts to set up more or less even ai actions
            old_easy_action_timer = ai_timer;
            // Each tick covers at most max_ai_index_ai_per_clock_tick_easy list slots. A slot
            // holding an AI of another difficulty still uses up the tick without any action.
            int end_index_easy = last_ai_index_easy + max_ai_index_ai_per_clock_tick_easy;
            for (int i = last_ai_index_easy; i < ai_list.Count && i < end_index_easy; i++)
            {
                // The cursor moves forward before the turn runs, so an AI that hits an error in
                // its turn is not retried on the next tick.
                last_ai_index_easy = i + 1;
                var ai = ai_list[i];
                if (ai.difficulty == Constants.Difficulty.difficulty_easy)
                {
                    ai.AITakeTrun();
                }
            }
            // The cursor wraps to the start only when it lands exactly on Count. If AIs are
            // removed and Count shrinks below the cursor, the loop runs no turns and the cursor
            // stays past the end.
            if(last_ai_index_easy == ai_list.Count)
            {
                last_ai_index_easy = 0;
            }
        }

        if (ai_timer > next_normal_action_timer)
        {
            // The normal cycle is 32.5 s spread over all AIs, with the same pacing rules as easy.
            next_normal_action_timer = old_normal_action_timer + (32500 / ai_list.Count); //this attempts to set up more or less even ai actions
            old_normal_action_timer = ai_timer;
            int end_index_normal = last_ai_index_normal + max_ai_index_ai_per_clock_tick_normal;
            for (int i = last_ai_index_normal; i < ai_list.Count && i < end_index_normal; i++)
            {
                last_ai_index_normal = i + 1;
                var ai = ai_list[i];
                if (ai.difficulty == Constants.Difficulty.difficulty_normal)
                {
                    ai.AITakeTrun();
                }
            }
            if(last_ai_index_normal == ai_list.Count)
            {
                last_ai_index_normal = 0;
            }
        }

        if (ai_timer > next_hard_action_timer)
        {
            // The hard cycle is 25 s spread over all AIs.
            next_hard_action_timer = old_hard_action_timer + (25000 / ai_list.Count); //this attempts to set up more or less even ai actions
            old_hard_action_timer = ai_timer;
            int end_index_hard = last_ai_index_hard + max_ai_index_ai_per_clock_tick_hard;
            for (int i = last_ai_index_hard; i < ai_list.Count && i < end_index_hard; i++)
            {
                last_ai_index_hard = i + 1;
                var ai = ai_list[i];
                if (ai.difficulty == Constants.Difficulty.difficulty_hard)
                {
                    ai.AITakeTrun();
                }
            }
            if(last_ai_index_hard == ai_list.Count)
            {
                last_ai_index_hard = 0;
            }
        }

        if (ai_timer > next_unfair_action_timer)
        {
            // The unfair cycle is 12.3 s spread over all AIs. For example, 3 AIs gives a 4100 ms
            // interval.
            next_unfair_action_timer = old_unfair_action_timer + (12300 / ai_list.Count); //this attempts to set up more or less even ai actions
            old_unfair_action_timer = ai_timer;
            int end_index_unfair = last_ai_index_unfair + max_ai_index_ai_per_clock_tick_unfair;
            for (int i = last_ai_index_unfair; i < ai_list.Count && i < end_index_unfair; i++)
            {
                last_ai_index_unfair = i + 1;
                var ai = ai_list[i];
                if (ai.difficulty == Constants.Difficulty.difficulty_unfair)
                {
                    ai.AITakeTrun();
                }
            }
            if(last_ai_index_unfair == ai_list.Count)
            {
                last_ai_index_unfair = 0;
            }
        }

    }

    public void GetAIFromCompaines()
    {
        int total_ai = 0;
        int current_ai = 0;

        // The first pass counts AI companies so that GetMotivationType can tell how many AIs in
        // total the current one is being assigned among.
        foreach(Company company  in Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies)
        {
            if(company.controller_type == Constants.ControllerType.controller_type_ai)
            {
                total_ai++;
            }
        }

        foreach (Company company in Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies)
        {
            if (company.controller_type == Constants.ControllerType.controller_type_ai)
            {
                // The counter is 1-based and is incremented before the call, because
                // GetMotivationType treats ai == 1 as the first AI.
                current_ai++;
                var new_game_object = new GameObject();
                var ai = new_game_object.AddComponent<AI>();
                new_game_object.transform.parent = this.transform;
                new_game_object.name = "AI " + company.name;
                ai.company_id = company.company_id;
                ai.difficulty = company.difficulty;
                // This must run after earlier AIs are added to ai_list, since the motivation
                // choice reads ai_list[0], ai_list[1] and the others before this one.
                ai.motivation_type = GetMotivationType(current_ai, total_ai);
                ai.ai_manager_link = this;
                ai_list.Add(ai);
            }

        }
    }

    /// <summary>
    /// The motivation is chosen so that the AIs spread across different focuses. Later AIs avoid
    /// the types already given to the AIs before them. ai is the 1-based position and total_ai is
    /// the number of AI companies.
    /// </summary>
    AI_Motivation_Type GetMotivationType(int ai, int total_ai)
    {
        //there is probaby a much better way to do this using logic
        int[] priority = new int[] { (int)AI_Motivation_Type.colonist_system_far_focus, (int)AI_Motivation_Type.colonist_interstellar_focus, (int)AI_Motivation_Type.colonist_new_focus };

        if(total_ai == 1) //only ai
        {
            return AI_Motivation_Type.colonist_new_focus;
        }

        else if (total_ai == 2) //1v1 ai
        {
            if (ai == 1) //first ai, getting a random type
            {
                // Random.Range with int arguments excludes the upper bound, so this picks type 0
                // to 2.
                return (AI_Motivation_Type)UnityEngine.Random.Range(0, 3);
            }
            else //second ai, depending on the first
            {
                // If the first AI is new_focus, this one gets type 1 or 2. Otherwise it gets
                // new_focus (0).
                return (AI_Motivation_Type)(ai_list[0].motivation_type == AI_Motivation_Type.colonist_new_focus ? UnityEngine.Random.Range(1, 3) : 0);
            }
        }
        else if(ai == 1) //3 or more ai total
        {
            return (AI_Motivation_Type)UnityEngine.Random.Range(0, 5);
        }
        else if (ai == 2) //3 or more
        {
            // If the first AI is new_focus, this one picks from types 1 to 4. If the first AI is
            // system_far or interstellar, this one picks from 0 to 2. Otherwise it picks
            // system_far, interstellar or new_focus from the priority array.
            return (AI_Motivation_Type)(ai_list[0].motivation_type == AI_Motivation_Type.colonist_new_focus ? UnityEngine.Random.Range(1, 5) : (ai_list[0].motivation_type > AI_Motivation_Type.colonist_system_near_focus) ? UnityEngine.Random.Range(0, 3) : priority[UnityEngine.Random.Range(0, 3)]);
        }
        else if(ai == 3) //3 or more
        {
            return (AI_Motivation_Type)((ai_list[0].motivation_type == AI_Motivation_Type.colonist_new_focus) ? (ai_list[1].motivation_type > AI_Motivation_Type.colonist_system_near_focus) ? UnityEngine.Random.Range(1, 3) : UnityEngine.Random.Range(3, 5) : (ai_list[0].motivation_type > AI_Motivation_Type.colonist_system_near_focus) ? (ai_list[1].motivation_type == AI_Motivation_Type.colonist_new_focus) ? UnityEngine.Random.Range(1, 3) : 0 : (ai_list[1].motivation_type == AI_Motivation_Type.colonist_new_focus) ? UnityEngine.Random.Range(3, 5) : 0);
        }
        else //all else
        {
            List<int> available_ai_motivation_ids = new List<int> { 0, 1, 2, 3, 4 }; //all 5 for big games

            // This removes the types of the ai-1 AIs already created, so the fourth AI picks from
            // whatever the first three left.
            for (int i = 0;i < ai-1;i++)
            {
                available_ai_motivation_ids.Remove((int)ai_list[i].motivation_type);
            }

            if(available_ai_motivation_ids.Count > 0)
            {
                int chosen_one = available_ai_motivation_ids[UnityEngine.Random.Range(0, available_ai_motivation_ids.Count)];
                available_ai_motivation_ids.Remove(chosen_one);
                return (AI_Motivation_Type)chosen_one;
            }
            else
            {
                // With more than 6 AIs, all five types can already be taken. Then the choice falls
                // back to any type at random.
                return (AI_Motivation_Type)UnityEngine.Random.Range(0, 5); //should never get here.
            }
        }
    }

    /// <summary>
    /// The list order must match the AI_Motivation_Type values, so that ai_motivations can be
    /// indexed by casting the enum.
    /// </summary>
    void SetUpAIMotivations()
    {
        // The arguments follow the constructor order, from food to population. new_focus puts a
        // heavy weight on food, water and colonists, and has a slightly negative population
        // weight.
        ai_motivations.Add( new AI_Motivation (AI_Motivation_Type.colonist_new_focus, 50f, 50f, 1f, 1f, 1f, 25f, 1, 1f, 0f, 0f, 50, 0f, 1f, 1f, 1f, 1, 10, -0.01f));
        ai_motivations.Add (new AI_Motivation (AI_Motivation_Type.colonist_local_focus, 3f, 3f, 1f, 0.0002f, 1f, 1f, 1f, 1f, 0f, 0f, 3, 0.25f, 1f, 0.5f, 0.25f, 1, 0f, 0f));
        ai_motivations.Add (new AI_Motivation (AI_Motivation_Type.colonist_system_near_focus, 3f, 3f, 1f, 0.0002f, 1f, 1f, 1f, 1f, 0f, 0f, 3, 0.5f, 0.5f, 1f, 0.25f, 1, 1f, 0f));
        ai_motivations.Add (new AI_Motivation (AI_Motivation_Type.colonist_system_far_focus, 3f, 3f, 1f, 0.0002f, 1f, 1f, 1f, 1f, 0f, 0f, 3, -1f, 0.25f, 1f, 0.5f, 1, 10, 0f));
        ai_motivations.Add (new AI_Motivation (AI_Motivation_Type.colonist_interstellar_focus, 3f, 3f, 1f, 0.0002f, 1f, 1f, 1f, 1f, 0f, 0f, 3, -0.5f, 0.25f, 0.5f, 1, 1, 1, 0f));
    }

    public void NotifyAIOfGateLeaseChange(int which_company, int which_spaceport_id, int which_gate_id, bool lease)
    {
        AI ai = GetAIFromCompanyID(which_company);
        if (ai != null)
        {
            AI.AI_Base base_to_edit = ai.GetAIBaseFromSpaceportID(which_spaceport_id);
            if (base_to_edit != null)
            {
                if (lease)
                {
                    if (!base_to_edit.gates_owned.Contains(which_gate_id))
                    {
                        base_to_edit.gates_owned.Add(which_gate_id);
                    }
                }
                else
                {
                    if (base_to_edit.gates_owned.Contains(which_gate_id))
                    {
                        base_to_edit.gates_owned.Remove(which_gate_id);
                    }
                }
            }
            else
            {
                if (lease)
                {
                    // The spaceport id is used directly as an index into spaceports, so ids must
                    // match list positions.
                    base_to_edit = new AI.AI_Base(which_spaceport_id, Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[which_spaceport_id].planetoid_id_of_host);
                    ai.bases.Add(base_to_edit); //we do not add a base unless we have at least one gate leased there. Removing them will be more complicated
                    base_to_edit.gates_owned.Add(which_gate_id);
                }
                else
                {
                    // A release for a spaceport where the AI has no base only logs an error.
                    // Nothing is changed.
                    Debug.LogError("AI ERROR: removing gate for null base");
                }
            }
        }
    }

    public void NotifyAIOfGateLeaseChangeFail(int which_company, int which_spaceport_id, int which_gate_id, bool lease)
    {
        AI ai = GetAIFromCompanyID(which_company);
        if (ai != null)
        {
            if (lease)
            {
                // -5 marks a ship or flight that was requested but has no real id yet. Only the
                // first pending entry of each kind is dropped.
                MonoBehaviour.print("AI Lease Gate failed, possible out of money, clearing action list: ai " + ai.company_id);
                ai.actions.Clear();
                // The loop breaks right after Remove, which avoids modifying the list while
                // enumerating it.
                foreach(AI.AI_Ship ship in ai.ships)
                {
                    if(ship.ship_id == -5)
                    {
                        ai.ships.Remove(ship);
                        break;
                    }
                }
                foreach (AI.AI_Flight flight in ai.flights)
                {
                    if (flight.flight_id == -5)
                    {
                        ai.flights.Remove(flight);
                        break;
                    }
                }
                ai.AddActionOutOfMoney();
            }
        }
    }

    public void NotifyAIOfNewFlight(int new_flight_id, int which_company)
    {
        AI ai = GetAIFromCompanyID(which_company);
        if (ai != null)
        {
            // Pending entries are matched in order. The first flight still at -5 takes the new id,
            // so flight requests must complete in the order they were made.
            foreach(AI.AI_Flight flight in ai.flights)
            {
                if(flight.flight_id == -5)
                {
                    flight.flight_id = new_flight_id;
                    break;
                }
            }
            int add_stops_with_missing_flight_id = 0;
            int assign_ship_with_missing_flight_id = 0;
            foreach(AI.AI_Action action in ai.actions)
            {
                // One planned flight queues two add_stop actions, origin and destination. So the
                // first two pending add_stop actions and the first pending assignment get the new
                // flight id.
                if(action.action_type == AI.AI_Action_Type.add_stop && add_stops_with_missing_flight_id < 2 && action.ids[1] == -5) //each add stops action adds two
                {
                    add_stops_with_missing_flight_id++;
                    action.ids[1] = new_flight_id;
                }
                if (action.action_type == AI.AI_Action_Type.assign_ship_to_flight && assign_ship_with_missing_flight_id == 0 && action.ids[1] == -5)
                {
                    assign_ship_with_missing_flight_id++;
                    action.ids[1] = new_flight_id;
                }
            }
        }
    }

    public void NotifyAIOfNewStopOnRoute(int which_company_id, int which_route_id, int which_stop_id)
    {
        var ai = GetAIFromCompanyID(which_company_id);
        if (ai != null)
        {
            for (int i = 0; i < ai.flights.Count; i++)
            {
                if (ai.flights[i].flight_id == which_route_id)
                {
                    ai.AIChangeStopRules(which_route_id, which_stop_id);
                }
            }
        }
    }

    public void NotifyAIfBuyShip(int which_company, int new_starship_id)
    {
        AI ai = GetAIFromCompanyID(which_company);
        if (ai != null)
        {
            foreach(AI.AI_Ship ai_ship in ai.ships)
            {
                if(ai_ship.ship_id == -5)
                {
                    ai_ship.ship_id = new_starship_id;
                    break;
                }
            }

            // Only the first pending assign_ship_to_flight action receives the ship id, which
            // pairs one bought ship with one queued assignment.
            foreach(AI.AI_Action action in ai.actions)
            {
                if(action.action_type == AI.AI_Action_Type.assign_ship_to_flight && action.ids[0] == -5)
                {
                    action.ids[0] = new_starship_id;
                    break;
                }
            }
        }
    }

    public void NotifyAIfBuyShipFail(int which_company)
    {
        AI ai = GetAIFromCompanyID(which_company);
        if (ai != null)
        {
            MonoBehaviour.print("AI Buy Ship failed, possible out of money, clearing action list and ships of -5: ai " + ai.company_id);
            ai.actions.Clear();
            foreach (AI.AI_Ship ship in ai.ships)
            {
                if (ship.ship_id == -5)
                {
                    ai.ships.Remove(ship);
                    break;
                }
            }
            foreach (AI.AI_Flight flight in ai.flights)
            {
                if (flight.flight_id == -5)
                {
                    ai.flights.Remove(flight);
                    break;
                }
            }
            ai.AddActionOutOfMoney();
        }
    }

    public void NotifyAIOfStarshipOwnerOfChange(int which_starship)
    {
        int new_owner = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[which_starship].owning_company;
        AI ai = GetAIFromCompanyID(new_owner);
        if(ai != null)
        {
            foreach(AI.AI_Action action in ai.actions)
            {
                if(action.action_type == AI.AI_Action_Type.start_ship && action.ids[0] == which_starship)
                {
                    return; //no need to add a start ship action if one is already scheduled
                }
            }
            // A start action is queued only if the ship already has a flight and is parked. -5
            // means no flight is assigned.
            if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[which_starship].flight_assigned_to != -5 && Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[which_starship].ship_status == Constants.ShipStatus.stopped)
            {
                ai.AddActionStartShip(which_starship);
            }
        }
    }
    public void NotifyAIOfNoFreeGate(int which_starship, int which_company, int which_starport)
    {
        //this less instrusive notification only triggers once the ship has been orbiting for a while.
        //this way the organization plans will only be disrupted if the ships actully start coming in to a port without enough gates
        if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[which_starship].started_orbiting_date > 0 &&
            Globals.simulation_master.GetComponent<Simulation_Master>().current_date > 
            Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[which_starship].started_orbiting_date + Constants.AI_SHIP_ORBIT_WAIT_DATE_SHORT)
        {
            AI ai = GetAIFromCompanyID(which_company);
            if (ai != null)
            {
                // The AI skips leasing if a lease at this port is already queued. It also skips if
                // it is busy recovering money through out_of_money, sell_ship or take_loan
                // actions.
                foreach (AI.AI_Action action in ai.actions)
                {
                    if (action.action_type == AI.AI_Action_Type.lease_gate && action.ids[0] == which_starport)
                    {
                        return; //no need to add a lease gate action if one is scheduled
                    }
                    else if (action.action_type == AI.AI_Action_Type.out_of_money || action.action_type == AI.AI_Action_Type.sell_ship || action.action_type == AI.AI_Action_Type.take_loan)
                    {
                        return; //there are other things we really need to be doing
                    }

                }
                if (ai.IsGateInBudget(which_starport) &&
                    Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.DoesCompanyHaveEnoughReputationToLeaseAnotherGateAtThisSpaceport(ai.company_id, which_starport))
                {
                    //lets lease gate
                    ai.AddActionLeaseGate(which_starport);
                    // Ships orbiting this port's host planetoid get their orbit start reset to
                    // now. This delays both orbit costs and the next no-free-gate notice while the
                    // lease is pending.
                    foreach (AI.AI_Ship ship in ai.ships) //hack to delay orbit costs until after a gate is lease
                    {
                        if (ship.ship_id != -5 && Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship.ship_id].is_orbiting
                        && Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship.ship_id].current_destination_planetoid == Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[which_starport].planetoid_id_of_host)
                        {
                            Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship.ship_id].started_orbiting_date = Globals.simulation_master.GetComponent<Simulation_Master>().current_date;
                        }
                    }
                }
            }
        }
    }

    //called when an npc rocket lands, so we can assess the situation and rebuy one if necessary
    public void NotifyAIOfRocketLanding(int which_company, int which_rocket, int which_flight)
    {
        AI ai = GetAIFromCompanyID(which_company);
        if (ai != null)
        {
            int origin = -5; //if we have a flight we want the same ship type
            int destination = -5;
            // 200 is the default score used when the ship had no flight. However, a replacement
            // ship is only bought when there is a flight.
            float possible_score = 200f;
            if (which_flight != -5) //find the flight to get the origin, destination, and other particulars
            {
                foreach (AI.AI_Flight flight in ai.flights)
                {
                    if (flight.flight_id == which_flight)
                    {
                        // The landed rocket no longer counts toward the flight. Its slot is
                        // refilled below only if a replacement is bought.
                        flight.ships_assigned_to_this_flight -= 1;
                        origin = flight.origin_planet_id;
                        destination = flight.destination_planet_id;
                        possible_score = flight.score + ai.GetFlightDemand(Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[flight.flight_id], flight);
                        break;
                    }
                }
            }
            foreach (AI.AI_Ship ship in ai.ships) //find the ship to pass on the original cargo types
            {
                if (ship.ship_id == which_rocket)
                {
                    ai.ships.Remove(ship);
                    if (which_flight != -5 && origin != -5 && destination != -5)
                    {
                        var chosen_ship_type = ai.AIChooseShip(origin, destination, possible_score);
                        if (chosen_ship_type != -5)
                        {
                            // The replacement starts as a pending -5 entry carrying the old cargo
                            // types. NotifyAIfBuyShip may fill in its id during AIBuyShip.
                            var new_ship = new AI.AI_Ship(-5, ship.ai_cargo_types);
                            ai.ships.Add(new_ship);
                            // This buys the landed rocket's own ship type. AIChooseShip's result
                            // is only used to decide whether to buy at all.
                            ai.AIBuyShip(Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[which_rocket].spaceship_type, origin, destination, ship.ai_cargo_types);
                            // If the id is still -5 after the purchase, the id was not assigned at
                            // once, so the ship is not assigned to the flight here.
                            if (new_ship.ship_id != -5) //no assign on error
                            {
                                ai.AIAssignShipToFlight(new_ship.ship_id, which_flight);
                            }
                        }
                    }
                    // The loop exits right after Remove, which keeps the foreach over ai.ships
                    // valid.
                    break;
                }
            }
        }
    }

    public void NotifyAIOfSurfaceBuildingChange(int which_company_id, int which_planet_selected, int which_surface_building_index, float cost_of_change, Constants.surface_building_type new_building_type)
    {
    }

    public AI GetAIFromCompanyID(int company_id)
    {
        foreach (AI ai in ai_list)
        {
            if (ai.company_id == company_id)
            {
                return ai;
            }
        }
        return null;
    }

    public int FindAIIndexFromID(int ai_id)
    {
        for (int i = 0; i < ai_list.Count; i++)
        {
            if (ai_list[i].company_id == ai_id)
            {
                return i;
            }
        }
        // -1 means not found, unlike the -5 marker used elsewhere.
        return -1; //not found
    }



}
