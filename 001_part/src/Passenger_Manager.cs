/*
 * Creates, stores and retires passengers who wait on planetoids for a ride.
 * SpawnWeeklyPassengersForPlanetoid treats the given planetoid as a destination and rebuilds
 * weighted origin pick lists from the other spaceport hosts. For each successful dice roll it
 * calls DefineNewPassenger, which reuses or appends a slot in passengers, prices the trip through
 * DetermineWillingToPayLevel and queues the passenger on its home planetoid through
 * AddPassengerToWaitingOnPlanet. RemoveOldPassengersForPlanetoid later deactivates long-waiting
 * entries so their slots can be reused. A passenger's id equals its position in passengers, and
 * the planetoids' passengers_waiting lists store those positions, so removing or reordering
 * entries would break the lookups.
 */
using System.Collections.Generic;
using UnityEngine;

public class Passenger_Manager : MonoBehaviour
{
    /// <summary>
    /// Indexed by planetoid id. Each indexed object needs a Planetoid component and a parent with a
    /// Star component, because the pricing and spawning code reads both.
    /// </summary>
    public Celestial_Object_Manager celestial_object_link;
    public PlanetUIPanelScript planet_ui_panel_script_link;

    /// <summary>
    /// Holds one entry per unit of weight. A host planetoid appears (int)(supply^0.812) times, so a
    /// uniform random pick favours busier origins. The list is cleared and rebuilt for every
    /// destination.
    /// </summary>
    public List<class_origin_planet_picklist> colonist_random_origin_planet_pick_list = new List<class_origin_planet_picklist>();
    public List<class_origin_planet_picklist> business_random_origin_planet_pick_list = new List<class_origin_planet_picklist>();
    public List<class_origin_planet_picklist> tourist_random_origin_planet_pick_list = new List<class_origin_planet_picklist>();

    /// <summary>
    /// A slot table: a slot's index is the passenger's id, and inactive slots are kept and reused
    /// rather than removed.
    /// </summary>
    public List<class_passenger> passengers = new List<class_passenger>();

    /// <summary>
    /// Filled by AddFuturePassengerToReturnHomeLater, one entry per recorded return trip.
    /// </summary>
    public List<class_future_passenger_to_return_home> future_passengers_waiting_to_return_home = new List<class_future_passenger_to_return_home>();

    void Start()
    {

    }

    void Update()
    {

    }

    public void DefineNewPassenger(int home_planetoid, int destination_planetoid, int waiting_start_day, Constants.passenger_type passenger_type)
    {
        // The value -5 marks that no inactive slot was found, since real indexes are never
        // negative.
        int selected_passenger_id = -5;

        for (int i = 0; i < passengers.Count; i++)
        {
            if (passengers[i].passenger_is_active == false)
            {
                selected_passenger_id = i;
                i = passengers.Count; //exit the loop...
            }
        }

        class_passenger newly_defined_passenger = null;
        if (selected_passenger_id != -5)
        {
            newly_defined_passenger = passengers[selected_passenger_id];
        }
        else
        {
            // No free slot exists, so a new one is appended and its id is the old Count; for
            // example, 12 existing entries give id 12.
            newly_defined_passenger = new class_passenger();
            selected_passenger_id = passengers.Count;
            passengers.Add(newly_defined_passenger);
        }
        newly_defined_passenger.passenger_id = selected_passenger_id;

        // A reused slot keeps the previous occupant's value in any field not set below, such as
        // next_hop_planetoid_id.
        newly_defined_passenger.passenger_is_active = true;
        newly_defined_passenger.home_planetoid_id = home_planetoid;
        newly_defined_passenger.final_destination_planetoid_id = destination_planetoid;
        newly_defined_passenger.waiting_start_day = waiting_start_day;
        newly_defined_passenger.which_passenger_type = passenger_type;
        // Desired luxury is a random share of the home planetoid's development: 25 to 60% for
        // tourists, 50 to 70% for colonists and 60 to 100% for business travellers. For example,
        // development 40 gives a tourist a value between 10 and 24.
        if (passenger_type == Constants.passenger_type.passenger_type_tourist)
        {
            newly_defined_passenger.desired_luxury_level = UnityEngine.Random.Range(celestial_object_link.celestial_objects[home_planetoid].GetComponent<Planetoid>().development * 0.25f, celestial_object_link.celestial_objects[home_planetoid].GetComponent<Planetoid>().development * 0.6f);
            newly_defined_passenger.willing_to_pay_limit = DetermineWillingToPayLevel(passenger_type, home_planetoid, destination_planetoid, newly_defined_passenger.desired_luxury_level);
        }
        else if (passenger_type == Constants.passenger_type.passenger_type_colonist)
        {
            newly_defined_passenger.desired_luxury_level = UnityEngine.Random.Range(celestial_object_link.celestial_objects[home_planetoid].GetComponent<Planetoid>().development * 0.5f, celestial_object_link.celestial_objects[home_planetoid].GetComponent<Planetoid>().development * 0.7f);
            newly_defined_passenger.willing_to_pay_limit = DetermineWillingToPayLevel(passenger_type, home_planetoid, destination_planetoid, newly_defined_passenger.desired_luxury_level);
        }
        else if (passenger_type == Constants.passenger_type.passenger_type_business)
        {
            newly_defined_passenger.desired_luxury_level = UnityEngine.Random.Range(celestial_object_link.celestial_objects[home_planetoid].GetComponent<Planetoid>().development * 0.6f, celestial_object_link.celestial_objects[home_planetoid].GetComponent<Planetoid>().development * 1f);
            newly_defined_passenger.willing_to_pay_limit = DetermineWillingToPayLevel(passenger_type, home_planetoid, destination_planetoid, newly_defined_passenger.desired_luxury_level);
        }

        // The passenger waits on its home planetoid, not its destination. Its id is passed because
        // it equals the list index.
        AddPassengerToWaitingOnPlanet(newly_defined_passenger.passenger_id, home_planetoid);
    }

    /// <summary>
    /// Prices a trip by distance. Within one star system it multiplies the planetoid-to-planetoid
    /// distance by a type rate and the luxury level, then adds a type base. Between systems it uses
    /// the distance between the parent stars times a rate plus a larger base, and it ignores
    /// luxury.
    /// </summary>
    public float DetermineWillingToPayLevel(Constants.passenger_type which_passenger_type, int home_planetoid, int destination_planetoid, float desired_luxury_level)
    {
        bool passenger_journey_is_same_system = true;
        //check for same system...
        if (celestial_object_link.celestial_objects[home_planetoid].transform.parent.GetComponent<Star>().celestial_object_id == celestial_object_link.celestial_objects[destination_planetoid].transform.parent.GetComponent<Star>().celestial_object_id)
        {
            passenger_journey_is_same_system = true;
        }
        else
        {
            passenger_journey_is_same_system = false;
        }


        if (passenger_journey_is_same_system)
        {
            if (which_passenger_type == Constants.passenger_type.passenger_type_tourist)
            {
                // For example, distance 1000 and luxury 10 give 1000 × 0.0154 × 10 + 250 = 404.
                return Vector3.Distance(celestial_object_link.celestial_objects[home_planetoid].transform.position, celestial_object_link.celestial_objects[destination_planetoid].transform.position) * (0.0154f) * desired_luxury_level + 250f;
            }
            else if (which_passenger_type == Constants.passenger_type.passenger_type_colonist)
            {
                return Vector3.Distance(celestial_object_link.celestial_objects[home_planetoid].transform.position, celestial_object_link.celestial_objects[destination_planetoid].transform.position) * (0.0174f) * desired_luxury_level + 295f;
            }
            else if (which_passenger_type == Constants.passenger_type.passenger_type_business)
            {
                return Vector3.Distance(celestial_object_link.celestial_objects[home_planetoid].transform.position, celestial_object_link.celestial_objects[destination_planetoid].transform.position) * (0.0178f) * desired_luxury_level + 390f;
            }
        }
        else //between systems
        {
            if (which_passenger_type == Constants.passenger_type.passenger_type_tourist)
            {
                // For example, stars 10000 apart give a tourist 10000 × 0.00535 + 750 = 803.5.
                return (Vector3.Distance(celestial_object_link.celestial_objects[home_planetoid].transform.parent.position, celestial_object_link.celestial_objects[destination_planetoid].transform.parent.position) * (0.00535f)) + 750f;
            }
            else if (which_passenger_type == Constants.passenger_type.passenger_type_business)
            {
                return (Vector3.Distance(celestial_object_link.celestial_objects[home_planetoid].transform.parent.position, celestial_object_link.celestial_objects[destination_planetoid].transform.parent.position) * (0.00626f)) + 1170f;
            }
            else if (which_passenger_type == Constants.passenger_type.passenger_type_colonist)
            {
                return (Vector3.Distance(celestial_object_link.celestial_objects[home_planetoid].transform.parent.position, celestial_object_link.celestial_objects[destination_planetoid].transform.parent.position) * (0.00618f)) + 885f;
            }
        }
        // Reached only for a passenger type other than the three handled above.
        Debug.LogError("ERROR in determining willingness to pay, returning default!");
        return 100f;
    }

    /// <summary>
    /// A linear search that returns -1 when no slot carries the id. Because DefineNewPassenger sets
    /// each id to its slot index, the result normally equals the id.
    /// </summary>
    public int FindPassengerIndexFromID(int passenger_id)
    {
        for (int i = 0; i < passengers.Count; i++)
        {
            if (passengers[i].passenger_id == passenger_id)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the first inactive slot's index, or appends an inactive placeholder and returns its
    /// index. The placeholder stays inactive, so a later call or DefineNewPassenger can pick the
    /// same slot until something marks it active.
    /// </summary>
    public int FindAvailablePassengerID()
    {
        for (int i = 0; i < passengers.Count; i++)
        {
            if (passengers[i].passenger_is_active == false)
            {
                return i;
            }
        }

        class_passenger temp = new class_passenger();
        temp.passenger_id = passengers.Count;
        temp.passenger_is_active = false; //<- becasue we are just creating a new placeholder for now

        passengers.Add(temp);

        return temp.passenger_id;
    }

    [System.Serializable]
    public class class_passenger
    {
        public int passenger_id;
        /// <summary>
        /// False means the slot is free for DefineNewPassenger to reuse.
        /// </summary>
        public bool passenger_is_active;

        public Constants.passenger_type which_passenger_type;

        public int home_planetoid_id;

        /// <summary>
        /// Read by RemoveOldPassengersForPlanetoid for the reputation penalty; DefineNewPassenger
        /// does not set it.
        /// </summary>
        public int next_hop_planetoid_id;
        public int final_destination_planetoid_id;

        public int waiting_start_day;
        public float desired_luxury_level;
        /// <summary>
        /// Set from DetermineWillingToPayLevel. It stays 0 in a newly appended slot whose passenger
        /// type is none of the three handled.
        /// </summary>
        public float willing_to_pay_limit;
    }

    [System.Serializable]
    public class class_future_passenger_to_return_home
    {
        public Constants.passenger_type which_passenger_type;
        public int home_planetoid_id;
        public int currently_on_planetoid;
        public int day_to_spawn;
    }

    [System.Serializable]
    public class class_origin_planet_picklist
    {
        public int planetoid_id;

        public class_origin_planet_picklist(int which_planetoid_id)
        {
            planetoid_id = which_planetoid_id;
        }
    }

    /// <summary>
    /// Skips every spaceport hosted on the destination, so no passenger starts where it is going.
    /// Every other host gets weight from its colonist, business and tourist supplies.
    /// </summary>
    public void BuildOriginPlanetRandomPickLists(int final_destination_planetoid_id)
    {
        colonist_random_origin_planet_pick_list.Clear();
        business_random_origin_planet_pick_list.Clear();
        tourist_random_origin_planet_pick_list.Clear();

        // The spaceport list is reached through the global simulation master, which must exist
        // before this runs.
        Simulation_Master sim_master = Globals.simulation_master.GetComponent<Simulation_Master>();

        //so, we need to check all the host planetoids for spaceports on them, then put colonists / business / tourists + x of the planetoids in the lists...
        for (int i = 0; i < sim_master.spaceport_manager_link.spaceports.Count; i++)
        {
            // A planetoid hosting several spaceports passes this check once per spaceport, so its
            // weight is multiplied by that count.
            if (final_destination_planetoid_id != sim_master.spaceport_manager_link.spaceports[i].planetoid_id_of_host)
            {
                //since some planets / stations have an insane amount of tourists, let's make it more reasonable...
                for (int j = 0; j < (int)Mathf.Pow(celestial_object_link.celestial_objects[sim_master.spaceport_manager_link.spaceports[i].planetoid_id_of_host].GetComponent<Planetoid>().colonist_supply, 0.812f); j++)
                {
                    // The loop count is (int)(supply^0.812): supply 100 gives 42 entries, supply 1
                    // gives 1, and any supply below 1 gives none.
                    colonist_random_origin_planet_pick_list.Add(new class_origin_planet_picklist(sim_master.spaceport_manager_link.spaceports[i].planetoid_id_of_host));
                }
                for (int j = 0; j < (int)Mathf.Pow(celestial_object_link.celestial_objects[sim_master.spaceport_manager_link.spaceports[i].planetoid_id_of_host].GetComponent<Planetoid>().business_supply, 0.812f); j++)
                {
                    business_random_origin_planet_pick_list.Add(new class_origin_planet_picklist(sim_master.spaceport_manager_link.spaceports[i].planetoid_id_of_host));
                }
                for (int j = 0; j < (int)Mathf.Pow(celestial_object_link.celestial_objects[sim_master.spaceport_manager_link.spaceports[i].planetoid_id_of_host].GetComponent<Planetoid>().tourist_supply, 0.812f); j++)
                {
                    tourist_random_origin_planet_pick_list.Add(new class_origin_planet_picklist(sim_master.spaceport_manager_link.spaceports[i].planetoid_id_of_host));
                }
            }
        }
    }

    /// <summary>
    /// Drops passengers on this planetoid whose waiting_start_day is strictly before current_date −
    /// 720. For example, on day 1000 anyone who started waiting before day 280 is dropped.
    /// </summary>
    public void RemoveOldPassengersForPlanetoid(int which_planetoid_id)
    {
        for (int i = (celestial_object_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().passengers_waiting.Count - 1); i >= 0; i--) // Iterate backwards through this list - values older than 720 days in the list get removed...
        {
            if (passengers[(celestial_object_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().passengers_waiting[i])].waiting_start_day < Globals.simulation_master.GetComponent<Simulation_Master>().current_date - 720)
            {
                // Each expired passenger costs the involved companies some reputation, and the
                // passenger's next hop planetoid is passed along.
                Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.PunishAllInvolvedCompaniesReputationsForMistake(-0.000002f, celestial_object_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>(), 0f, 1f, 0f, passengers[(celestial_object_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().passengers_waiting[i])].next_hop_planetoid_id);

                // Deactivating frees the slot for reuse, while the entry itself stays in
                // passengers.
                passengers[(celestial_object_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().passengers_waiting[i])].passenger_is_active = false;
                // Within the backward loop, this removal shifts only indexes already visited.
                celestial_object_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().passengers_waiting.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Creates new passengers bound for this planetoid. It acts only when at least one demand
    /// truncates to 2 or more; for example, colonist demand 1.9 with the other demands at 0 spawns
    /// nothing.
    /// </summary>
    public void SpawnWeeklyPassengersForPlanetoid(int which_planetoid_id)
    {
        Planetoid selected_planetoid = celestial_object_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>();

        if ((int)selected_planetoid.colonist_demand > 1 || (int)selected_planetoid.business_demand > 1 || (int)selected_planetoid.tourist_demand > 1)
        {
            BuildOriginPlanetRandomPickLists(which_planetoid_id);
            // COLONISTS //
            for (int i = 0; i < (int)selected_planetoid.colonist_demand && i < colonist_random_origin_planet_pick_list.Count; i++)
            {
                // There are up to min(demand, list size) trials, and each succeeds when the
                // integer Random.Range(0, 7) returns 1, a 1-in-7 chance. Demand 14 with a 42-entry
                // list gives 14 trials and about 2 colonists on average.
                if (UnityEngine.Random.Range(0, 7) == 1)
                {
                    // The origin is drawn uniformly from the weighted list, so heavily supplied
                    // planetoids are picked more often.
                    DefineNewPassenger(colonist_random_origin_planet_pick_list[UnityEngine.Random.Range(0, colonist_random_origin_planet_pick_list.Count)].planetoid_id, which_planetoid_id, Globals.simulation_master.GetComponent<Simulation_Master>().current_date, Constants.passenger_type.passenger_type_colonist);
                }
            }
            // BUSINESS //
            for (int i = 0; i < (int)selected_planetoid.business_demand && i < business_random_origin_planet_pick_list.Count; i++)
            {
                // Business trials succeed 1 time in 9; the tourist trials below succeed 1 time in
                // 11.
                if (UnityEngine.Random.Range(0, 9) == 1)
                {
                    DefineNewPassenger(business_random_origin_planet_pick_list[UnityEngine.Random.Range(0, business_random_origin_planet_pick_list.Count)].planetoid_id, which_planetoid_id, Globals.simulation_master.GetComponent<Simulation_Master>().current_date, Constants.passenger_type.passenger_type_business);
                }
            }
            // TOURIST //
            for (int i = 0; i < (int)selected_planetoid.tourist_demand && i < tourist_random_origin_planet_pick_list.Count; i++)
            {
                if (UnityEngine.Random.Range(0, 11) == 1)
                {
                    DefineNewPassenger(tourist_random_origin_planet_pick_list[UnityEngine.Random.Range(0, tourist_random_origin_planet_pick_list.Count)].planetoid_id, which_planetoid_id, Globals.simulation_master.GetComponent<Simulation_Master>().current_date, Constants.passenger_type.passenger_type_tourist);
                }
            }
        }
    }

    /// <summary>
    /// Takes a passenger id, which is also its index in passengers. It keeps at most one waiting
    /// entry for that passenger on the planetoid and appends one only when none was present.
    /// </summary>
    public void AddPassengerToWaitingOnPlanet(int which_passenger_index, int which_planetoid_id)
    {
        // FIRST, REMOVE ANY DUPES CAUSE OF SOME ERROR //
        bool already_found_one = false;

        for (int i = 0; i < celestial_object_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().passengers_waiting.Count; i++)
        {
            if (celestial_object_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().passengers_waiting[i] == which_passenger_index)
            {
                if (already_found_one)
                {
                    celestial_object_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().passengers_waiting.RemoveAt(i);
                }
                else
                {
                    already_found_one = true;
                }
            }
        }

        // NEXT, ADD PASSENGER TO PLANET //
        if (!already_found_one)
        {
            celestial_object_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().passengers_waiting.Add(which_passenger_index);
        }
    }

    /// <summary>
    /// Records which planetoid the passenger is on now, its home, its type and the day it should
    /// spawn.
    /// </summary>
    public void AddFuturePassengerToReturnHomeLater(int currently_on_which_planetoid, int home_planetoid, int date_to_spawn, Constants.passenger_type which_passenger_type) //Should be used when passengers arrive at their destination, and might have a trip home again...
    {
        class_future_passenger_to_return_home new_future_passenger = new class_future_passenger_to_return_home();
        new_future_passenger.currently_on_planetoid = currently_on_which_planetoid;
        new_future_passenger.home_planetoid_id = home_planetoid;
        new_future_passenger.day_to_spawn = date_to_spawn;
        new_future_passenger.which_passenger_type = which_passenger_type;

        future_passengers_waiting_to_return_home.Add(new_future_passenger);
    }
}
