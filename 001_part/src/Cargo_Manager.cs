/*
 * Moves cargo and passengers between starships, planetoids and company hangars, and turns
 * deliveries into company income. On departure, StarShipDepartingSpaceportPickupCargo runs one
 * loader per cargo type and then the passenger loader. Each loader fills empty ship slots from the
 * company's hangar and the origin planetoid's storage, within caps taken from the flight's pickup
 * rules. On arrival, StarshipArrivesAtSpaceportUnloadCargo runs one unloader per type. Each
 * unloader splits the load by the stop's delivery rule and prices every unit against demand
 * recomputed after it lands. The summed fares are scaled by local reputation and company
 * difficulty, paid out, and logged to the ledger.
 */
using UnityEngine;

/// <summary>
/// This class keeps no cargo state of its own. All cargo it handles sits in the starships' slot
/// arrays, where cargo_empty marks a free cargo slot and -5 a free passenger seat. It also works on
/// planetoid storage fields and on spaceport hangar counts indexed by company and cargo type. Start
/// and Update are empty, so every action here happens only when another component calls one of the
/// public methods.
/// </summary>
public class Cargo_Manager : MonoBehaviour {

    //GAME MANAGERS

    public Starship_Manager starship_manager_link;
    /// <summary>
    /// Like starship_manager_link above, none of these references is assigned anywhere in this
    /// class. They must be set before the first call, because every method reaches its data by
    /// indexing through them.
    /// </summary>
    public Passenger_Manager passenger_manager_link;
    public Spaceport_Manager spaceport_manager_link;
    public Celestial_Object_Manager celestial_object_manager_link;
    /// <summary>
    /// simulation_master_link supplies money, the current date, the game mode and the company list.
    /// The difficulty checks in the arrival method reach a Simulation_Master component through
    /// Globals.simulation_master instead.
    /// </summary>
    public Simulation_Master simulation_master_link;
    public Flight_Manager flight_manager_link;
    /// <summary>
    /// Read only by GetSubsidyAmountIfOneExists. Its list of conditions supplies the per-unit cash
    /// rewards that are added on top of fares.
    /// </summary>
    public Conditions_And_Subsidies_Script conditions_and_subsidies_link;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Maps a cargo type to the label shown for it, including the three passenger types, which
    /// share the cargo_type enum with goods. The branches are independent equality tests, so their
    /// order does not change the result. cargo_empty yields "None".
    /// </summary>
    public string GetCargoNameFromType(Constants.cargo_type which_cargo_type) {
        if(which_cargo_type == Constants.cargo_type.cargo_empty) {
            return "None";
        } else if(which_cargo_type == Constants.cargo_type.cargo_type_consumer_goods) {
            return "Consumer Goods";
        } else if(which_cargo_type == Constants.cargo_type.cargo_type_dilithium_crystals) {
            return "Dilithium Crystals";
        } else if(which_cargo_type == Constants.cargo_type.cargo_type_dilithium_fuel) {
            return "Dilithium Fuel";
        } else if(which_cargo_type == Constants.cargo_type.cargo_type_food) {
            return "Food";
        } else if(which_cargo_type == Constants.cargo_type.cargo_type_machinery) {
            return "Machinery";
        } else if(which_cargo_type == Constants.cargo_type.cargo_type_passenger_type_business) {
            return "Business Travelers";
        } else if(which_cargo_type == Constants.cargo_type.cargo_type_passenger_type_colonist) {
            return "Colonists";
        } else if(which_cargo_type == Constants.cargo_type.cargo_type_passenger_type_tourist) {
            return "Tourists";
        } else if(which_cargo_type == Constants.cargo_type.cargo_type_rare_raw_materials) {
            return "Rare Resources";
        } else if(which_cargo_type == Constants.cargo_type.cargo_type_raw_materials) {
            return "Raw Materials";
        } else if(which_cargo_type == Constants.cargo_type.cargo_type_refugees) {
            return "Refugees";
        } else if(which_cargo_type == Constants.cargo_type.cargo_type_water) {
            return "Water";
        }else {
            // Any enum value not matched above falls through to "NA" instead of throwing.
            return "NA";
        }
    }

    /// <summary>
    /// Loads a departing starship. The call order matters because several cargo types share one
    /// slot array: refugees, food, rare resources and consumer goods all fill
    /// slot_type_1_containing, so earlier calls take empty slots first. Dilithium crystals and raw
    /// materials share slot type 3, and water and dilithium fuel share slot type 4. Once everything
    /// is loaded, the host planetoid's demand and supply variables are recomputed so they reflect
    /// the storage that was just removed.
    /// </summary>
    public void StarShipDepartingSpaceportPickupCargo(int which_starship, int which_spaceport) {
        // Refugees are loaded first, so on a ship with little slot type 1 space they get priority
        // over food, rare resources and consumer goods.
        DepartingStarshipPickupCargoRefugees(which_starship, which_spaceport);
        DepartingStarshipPickupCargoFood(which_starship, which_spaceport);
        DepartingStarshipPickupCargoRareResources(which_starship, which_spaceport);
        DepartingStarshipPickupCargoDilithiumCrystals(which_starship, which_spaceport);
        DepartingStarshipPickupCargoConsumerGoods(which_starship, which_spaceport);
        DepartingStarshipPickupCargoMachinery(which_starship, which_spaceport);
        DepartingStarshipPickupCargoRawMaterials(which_starship, which_spaceport);
        DepartingStarshipPickupCargoWater(which_starship, which_spaceport);
        DepartingStarshipPickupCargoDilithiumFuel(which_starship, which_spaceport);
        // Passengers are loaded last. They use separate seat arrays, so cargo loading never takes
        // space from them.
        DepartingStarshipPickupPassengers(which_starship, which_spaceport);

        //Also update this planet's demand to match the new pickups.
        celestial_object_manager_link.UpdateSinglePlanetoidDemandSupplyVariablesOnly(celestial_object_manager_link.celestial_objects[spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host].GetComponent<Planetoid>());
    }

    //THIS RETURNS BACK THE TOTAL VALUE OF THE PASSENGER FARE COLLECTIONS FOR A CERTAIN TYPE OF PASSENGER
    public float DeterminePassengerTypeFaresForArrivedShip(int which_starship, int which_stop_is_this, Constants.passenger_type which_passenger_type) {
        // Sums what passengers of one type pay at a given stop. For every occupied seat in the
        // three classes whose passenger has the requested type, it adds that class's ticket price
        // at the stop plus any subsidy for the matching passenger cargo type at the stop's
        // planetoid. It only reads state, so it has to run while passengers are still seated.
        // Example: two business-type passengers in coach at price 40 with a subsidy of 5 give 2 ×
        // (40 + 5) = 90.
        float to_return_value = 0;
        Constants.cargo_type converted_cargo_type;
        // The passenger type is converted to its cargo type because the subsidy list is keyed by
        // cargo type. A type not covered by these branches is looked up as colonist.
        if(which_passenger_type == Constants.passenger_type.passenger_type_business) {
            converted_cargo_type = Constants.cargo_type.cargo_type_passenger_type_business;
        }else if(which_passenger_type == Constants.passenger_type.passenger_type_colonist) {
            converted_cargo_type = Constants.cargo_type.cargo_type_passenger_type_colonist;
        }else if(which_passenger_type == Constants.passenger_type.passenger_type_tourist) {
            converted_cargo_type = Constants.cargo_type.cargo_type_passenger_type_tourist;
        }else {
            converted_cargo_type = Constants.cargo_type.cargo_type_passenger_type_colonist;
        }
        // Coach seats (slot type 5) are priced from entry 7 of the stop's ticket price array,
        // business seats from entry 8 and first class seats from entry 9. The seat-unloading
        // methods use the same mapping.
        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_5_passengers.Length; i++) {
            // -5 marks an empty seat. Any other value is an index into
            // passenger_manager_link.passengers.
            if(starship_manager_link.starships[which_starship].slot_type_5_passengers[i] != -5) {
                if(passenger_manager_link.passengers[starship_manager_link.starships[which_starship].slot_type_5_passengers[i]].which_passenger_type == which_passenger_type) {
                    // Every occupied seat of the requested type counts, whether or not this stop
                    // is that passenger's final destination.
                    to_return_value += flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this].slot_ticket_prices_for_this_destination[7];

                    //NEW CONDITION MODIFIER, SUBSIDIES
                    to_return_value += GetSubsidyAmountIfOneExists(converted_cargo_type, flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this].which_planetoid_id);
                }
            }
        }
        // Same scan for business seats, priced at entry 8, with the subsidy added once per
        // matching passenger.
        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_6_passengers.Length; i++) {
            if(starship_manager_link.starships[which_starship].slot_type_6_passengers[i] != -5) {
                if(passenger_manager_link.passengers[starship_manager_link.starships[which_starship].slot_type_6_passengers[i]].which_passenger_type == which_passenger_type) {
                    to_return_value += flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this].slot_ticket_prices_for_this_destination[8];

                    //NEW CONDITION MODIFIER, SUBSIDIES
                    to_return_value += GetSubsidyAmountIfOneExists(converted_cargo_type, flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this].which_planetoid_id);
                }
            }
        }
        // Same scan for first class seats, priced at entry 9.
        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_7_passengers.Length; i++) {
            if(starship_manager_link.starships[which_starship].slot_type_7_passengers[i] != -5) {
                if(passenger_manager_link.passengers[starship_manager_link.starships[which_starship].slot_type_7_passengers[i]].which_passenger_type == which_passenger_type) {
                    to_return_value += flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this].slot_ticket_prices_for_this_destination[9];

                    //NEW CONDITION MODIFIER, SUBSIDIES
                    to_return_value += GetSubsidyAmountIfOneExists(converted_cargo_type, flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this].which_planetoid_id);
                }
            }
        }

        // Returns 0 when no seat holds a passenger of the requested type, or when every seat is
        // empty.
        return to_return_value;
    }

    //CALLED BY THE FLIGHT MANAGER WHEN A SHIP ARRIVES AT A STOP IN ITS FLIGHT PLAN
    public float StarshipArrivesAtSpaceportUnloadCargo(int which_starship, int which_spaceport) {
        // Handles one arrival. It runs every unloader for the ship's current stop and weights most
        // results by the company's reputation on the host planetoid. It then pays the sum scaled
        // by the company's difficulty, writes per-type ledger lines in some game modes, and plays
        // the income effect for the local company. The return value is the reputation-weighted
        // total before the difficulty factor. Each unloader empties the slots it handles, so
        // results depend on what is still aboard when it runs.
        float total_perf_value_earned = 0f;

        // The stop index is read once here. It is passed to every unloader and fare lookup, each
        // of which uses it to index the flight's stop list.
        int which_ship_stop = starship_manager_link.starships[which_starship].current_stop_index_in_flight;

        float returned_faren = 0f;
        //REFUGEES
        float val1 = 0;
        //FOOD
        float val2 = 0;
        //WATER
        float val3 = 0;
        //RARERAWRESOURCES
        float val4 = 0;
        //DILITHIUM
        float val16 = 0;
        // val16 holds the dilithium fuel result and val17 the dilithium crystals result. The
        // ledger calls below pair them with those cargo types.
        float val17 = 0;
        //CONSUMER GOODS
        float val5 = 0;
        //MACHINERY
        float val6 = 0;
        //RAW MATERIALS
        float val7 = 0;

        // val_10, val_11 and val_15 are the coach, business and first class seat fares that get
        // paid. val_12, val_13 and val_14 hold the tourist, business traveller and colonist
        // totals, which feed only the ledger lines.
        float val_10 = 0;
        float val_11 = 0;
        float val_12 = 0;
        float val_13 = 0;
        float val_14 = 0;
        float val_15 = 0;
        float business_total = 0;

        // Host planetoid of the spaceport, used for reputation and for the income effect. The
        // unloaders look up the ship's current_destination_planetoid themselves.
        int planet_id = spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host;

        int company_index = starship_manager_link.starships[which_starship].owning_company;
        // The reputation is copied into a local float before any unloader runs, so reputation
        // changes made by the deliveries do not affect this stop's multiplier. The next line maps
        // it linearly: 0 gives 0.7, 0.5 gives 1.0 and 1 gives 1.3. Values outside 0 to 1 are not
        // clamped and extend the same line, so 1.5 would give 1.6.
        float company_private_rep = celestial_object_manager_link.celestial_objects[planet_id].GetComponent<Planetoid>().local_company_reputation[company_index];
        //Convert the reputation 0.0 - 1.0 to a multiplier between 0.7 and 1.3
        float multiplier = ((1.3f - 0.7f) * company_private_rep) + 0.7f;

        // A negative stop index skips every unloader, and all values stay 0. The payment and
        // ledger calls below still run, with zero amounts.
        if(which_ship_stop >= 0) {
            // Refugee income is the only cargo result that is not multiplied by reputation.
            val1 = StarshipArrivesDeliverCargoRefugees(which_starship, which_spaceport, which_ship_stop);
            val2 = StarshipArrivesDeliverCargoFood(which_starship, which_spaceport, which_ship_stop) * multiplier;
            val3 = StarshipArrivesDeliverCargoWater(which_starship, which_spaceport, which_ship_stop) * multiplier;
            val4 = StarshipArrivesDeliverCargoRareRawResources(which_starship, which_spaceport, which_ship_stop) * multiplier;
            val17 = StarshipArrivesDeliverCargoDilithiumCrystals(which_starship, which_spaceport, which_ship_stop) * multiplier;
            // StarshipArrivesDeliverCargoDilithiumFuel always returns 0, so val16 adds nothing to
            // the total. The call still moves the fuel off the ship.
            val16 = StarshipArrivesDeliverCargoDilithiumFuel(which_starship, which_spaceport, which_ship_stop) * multiplier;
            val5 = StarshipArrivesDeliverCargoConsumerGoods(which_starship, which_spaceport, which_ship_stop) * multiplier;
            val6 = StarshipArrivesDeliverCargoMachinery(which_starship, which_spaceport, which_ship_stop) * multiplier;
            val7 = StarshipArrivesDeliverCargoRawMaterials(which_starship, which_spaceport, which_ship_stop) * multiplier;

            // These three reads must come before the seat-unloading calls below. Those calls set
            // every seat back to -5, after which DeterminePassengerTypeFaresForArrivedShip would
            // find no passengers and return 0.
            val_12 = DeterminePassengerTypeFaresForArrivedShip(which_starship, which_ship_stop, Constants.passenger_type.passenger_type_tourist) * multiplier;
            val_13 = DeterminePassengerTypeFaresForArrivedShip(which_starship, which_ship_stop, Constants.passenger_type.passenger_type_business) * multiplier;
            val_14 = DeterminePassengerTypeFaresForArrivedShip(which_starship, which_ship_stop, Constants.passenger_type.passenger_type_colonist) * multiplier;

            // Each seat-unloading call returns its class's ticket price times every seat it
            // emptied, after the low-population boost. That count includes passengers who got off
            // for good and those left waiting to transfer.
            val_10 = StarshipArrivesDeliverCoachClassPassengers(which_starship, which_spaceport, which_ship_stop) * multiplier;

            val_11 = StarshipArrivesDeliverBusinessClassPassengers(which_starship, which_spaceport, which_ship_stop) * multiplier;

            val_15 = StarshipArrivesDeliverFirstClassPassengers(which_starship, which_spaceport, which_ship_stop) * multiplier;

            business_total = val_10 + val_11 + val_15;

            // The paid total is the nine cargo results plus the three seat-class fares. The
            // per-type passenger values are not added here, so passenger income reaches the total
            // only through seat class.
            returned_faren = val1 + val2 + val3 + val4 + val5 + val6 + val7 + val_10 + val_11 + val_15 + val16 + val17;

            total_perf_value_earned = returned_faren;
        }

        // The company's difficulty sets the payout factor: easy 1.22, normal 1.09, hard 1.01,
        // unfair 0.94. A weighted total of 100 therefore pays 122, 109, 101 or 94. If the
        // difficulty matches none of the four, nothing is paid or logged, but the method still
        // returns the total and plays the effect.
        if(Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].difficulty == Constants.Difficulty.difficulty_easy) {
            simulation_master_link.ReceiveMoney(starship_manager_link.starships[which_starship].owning_company, total_perf_value_earned * 1.22f, Constants.money_exchanged_reason.fares);
            // Ledger lines are written only in game modes 1 and 2. Each of the twelve cargo and
            // passenger values gets its own line with the same factor as the payment, even when
            // the value is 0.
            if(simulation_master_link.game_mode == 1 || simulation_master_link.game_mode == 2) {
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val1 * 1.22f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_refugees, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val2 * 1.22f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_food, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val3 * 1.22f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_water, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val16 * 1.22f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_dilithium_fuel, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val4 * 1.22f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_rare_raw_materials, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val17 * 1.22f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_dilithium_crystals, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val5 * 1.22f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_consumer_goods, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val6 * 1.22f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_machinery, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val7 * 1.22f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_raw_materials, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val_12 * 1.22f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_passenger_type_tourist, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val_13 * 1.22f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_passenger_type_business, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val_14 * 1.22f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_passenger_type_colonist, -5);
            }
        }else if(Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].difficulty == Constants.Difficulty.difficulty_normal) {
            // Normal difficulty: the same payment and ledger lines as the easy branch, with factor
            // 1.09, so 100 pays 109.
            simulation_master_link.ReceiveMoney(starship_manager_link.starships[which_starship].owning_company, total_perf_value_earned * 1.09f, Constants.money_exchanged_reason.fares);
            if(simulation_master_link.game_mode == 1 || simulation_master_link.game_mode == 2) {
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val1 * 1.09f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_refugees, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val2 * 1.09f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_food, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val3 * 1.09f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_water, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val16 * 1.09f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_dilithium_fuel, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val17 * 1.09f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_dilithium_crystals, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val4 * 1.09f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_rare_raw_materials, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val5 * 1.09f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_consumer_goods, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val6 * 1.09f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_machinery, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val7 * 1.09f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_raw_materials, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val_12 * 1.09f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_passenger_type_tourist, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val_13 * 1.09f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_passenger_type_business, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val_14 * 1.09f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_passenger_type_colonist, -5);
            }

        }else if(Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].difficulty == Constants.Difficulty.difficulty_hard) {
            // Hard difficulty: factor 1.01, so 100 pays 101.
            simulation_master_link.ReceiveMoney(starship_manager_link.starships[which_starship].owning_company, total_perf_value_earned * 1.01f, Constants.money_exchanged_reason.fares);
            if(simulation_master_link.game_mode == 1 || simulation_master_link.game_mode == 2) {
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val1 * 1.01f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_refugees, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val2 * 1.01f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_food, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val3 * 1.01f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_water, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val16 * 1.01f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_dilithium_fuel, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val17 * 1.01f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_dilithium_crystals, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val4 * 1.01f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_rare_raw_materials, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val5 * 1.01f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_consumer_goods, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val6 * 1.01f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_machinery, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val7 * 1.01f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_raw_materials, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val_12 * 1.01f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_passenger_type_tourist, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val_13 * 1.01f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_passenger_type_business, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val_14 * 1.01f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_passenger_type_colonist, -5);
            }
        }else if(Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].difficulty == Constants.Difficulty.difficulty_unfair) {
            // Unfair difficulty: factor 0.94, the only one below 1, so the company receives less
            // than the weighted total.
            simulation_master_link.ReceiveMoney(starship_manager_link.starships[which_starship].owning_company, total_perf_value_earned * 0.94f, Constants.money_exchanged_reason.fares);
            if(simulation_master_link.game_mode == 1 || simulation_master_link.game_mode == 2) {
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val1 * 0.94f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_refugees, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val2 * 0.94f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_food, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val3 * 0.94f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_water, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val16 * 0.94f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_dilithium_fuel, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val17 * 0.94f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_dilithium_crystals, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val4 * 0.94f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_rare_raw_materials, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val5 * 0.94f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_consumer_goods, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val6 * 0.94f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_machinery, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val7 * 0.94f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_raw_materials, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val_12 * 0.94f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_passenger_type_tourist, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val_13 * 0.94f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_passenger_type_business, -5);
                simulation_master_link.company_manager_link.companies[starship_manager_link.starships[which_starship].owning_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.fares, val_14 * 0.94f, which_starship, which_spaceport, starship_manager_link.starships[which_starship].flight_assigned_to, Constants.cargo_type.cargo_type_passenger_type_colonist, -5);
            }
        }

        //Play the cash flow sound on the star star system canvas, but ONLY if the player's company is the one who made a delivery and this is the current star system, otherwise play on the system view canvas
        if(starship_manager_link.starships[which_starship].owning_company == Globals.local_computer_company_id && simulation_master_link.currently_focused_system_star_celestial_object_id == celestial_object_manager_link.celestial_objects[spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host].transform.parent.GetComponent<Star>().celestial_object_id) {
            // The effect is attached to the spaceport's parent transform when the local company
            // delivered and the player is viewing the star system that holds the host planetoid.
            // That test reads a Star component from the planetoid's parent, so the host planetoid
            // must be parented to an object carrying one.
            simulation_master_link.PlayCashSpendOrReceiveTextAndAudio(spaceport_manager_link.spaceports[which_spaceport].transform.parent, total_perf_value_earned, true, true);
        }else if(starship_manager_link.starships[which_starship].owning_company == Globals.local_computer_company_id) {
            // Otherwise, for the local company, the effect is attached to the planetoid's parent
            // transform. Deliveries by other companies play nothing.
            simulation_master_link.PlayCashSpendOrReceiveTextAndAudio(celestial_object_manager_link.celestial_objects[planet_id].transform.parent, total_perf_value_earned, true, true);
        }

        // The returned figure differs from the amount received by the difficulty factor, for
        // example 100 returned against 109 paid on normal.
        return total_perf_value_earned;
    }

    /// <summary>
    /// Refugee delivery is all or nothing, and it ignores the stop's delivery rules. It happens
    /// only when the destination planetoid's refugee_supply is zero or below; then every refugee
    /// slot in slot type 1 is emptied. Each slot adds 10000 population and earns 0.4, with no
    /// demand pricing, subsidy or low-population boost. Example: 3 refugee slots add 30000 people
    /// and return 1.2.
    /// </summary>
    public float StarshipArrivesDeliverCargoRefugees(int which_starship, int which_spaceport, int which_stop_is_this_planetoid) {
        int number_to_unload = 0;
        // The planet used here is the ship's current destination, not the host of which_spaceport.
        int planet_id = starship_manager_link.starships[which_starship].current_destination_planetoid;

        if(celestial_object_manager_link.celestial_objects[planet_id].GetComponent<Planetoid>().refugee_supply <= 0) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] == Constants.cargo_type.cargo_type_refugees) {
                    starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_empty;
                    number_to_unload += 1;
                }
            }

            // Each slot adds 10000 people, the same 10000 that
            // DepartingStarshipPickupCargoRefugees removed from the origin's population when it
            // loaded the slot.
            celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>().population += 10000 * number_to_unload;

            // Reputation is adjusted once for the whole batch, with the slot count as the quantity
            // and the ship's origin as the second planetoid. The call runs even when no refugee
            // slots were found, passing a count of 0.
            simulation_master_link.company_manager_link.DeliveredCargoToPlanetChangeReputations(starship_manager_link.starships[which_starship].owning_company, starship_manager_link.starships[which_starship].current_destination_planetoid, starship_manager_link.starships[which_starship].current_origin_planetoid, number_to_unload, Constants.cargo_type.cargo_type_refugees);
            return 0.4f * number_to_unload;
        }else {
            // While the planetoid still has refugee supply, the refugees stay aboard, earn nothing
            // here, and are carried to later stops.
            return 0f;
        }
    }

    /// <summary>
    /// Empties every occupied coach seat. A passenger whose final destination is the spaceport's
    /// host planetoid is delivered: reputation rises at the destination and at the passenger's
    /// home, non-colonists get a return trip, the company's delivery counter goes up, and the
    /// passenger is deactivated. Any other passenger joins the host planetoid's waiting list to
    /// catch a later ship. Every emptied seat, delivered or not, adds 15000 population and is
    /// charged the coach price at this stop.
    /// </summary>
    public float StarshipArrivesDeliverCoachClassPassengers(int which_starship, int which_spaceport, int which_stop_is_this_planetoid) {
        int amt = 0;
        // Holds the passenger index read from the seat. It is used below to index
        // passenger_manager_link.passengers.
        int which_planetoid_is_this = -5;
        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_5_passengers.Length; i++) {
            // Only occupied seats are processed; -5 seats are skipped and left as they are.
            if(starship_manager_link.starships[which_starship].slot_type_5_passengers[i] != -5) {
                which_planetoid_is_this = starship_manager_link.starships[which_starship].slot_type_5_passengers[i];
                // The passenger leaves the ship for good only if the host planetoid of this
                // spaceport is their final destination.
                if(passenger_manager_link.passengers[starship_manager_link.starships[which_starship].slot_type_5_passengers[i]].final_destination_planetoid_id == spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host) {
                    //WE'VE REACHED THE DESTINATION, ADD TO AMOUNT UNLOADED
                    simulation_master_link.company_manager_link.AddOrSubtractCompanyPlanetaryReputation(
                    starship_manager_link.starships[which_starship].current_destination_planetoid,
                    starship_manager_link.starships[which_starship].owning_company,
                    1.25e-06f);

                    //ADD TO THE HOME ONE TOO
                    simulation_master_link.company_manager_link.AddOrSubtractCompanyPlanetaryReputation(
                    passenger_manager_link.passengers[which_planetoid_is_this].home_planetoid_id,
                    starship_manager_link.starships[which_starship].owning_company,
                    1.25e-06f);

                    //SINCE WE'VE DELIVERED HER, CREATE ANOTHER ONE TO SEND HER BACK IN 15-400 DAYS
                    if(passenger_manager_link.passengers[which_planetoid_is_this].which_passenger_type != Constants.passenger_type.passenger_type_colonist) {
                        // UnityEngine.Random.Range with integer arguments excludes the upper
                        // bound, so the return date falls 15 to 399 days after current_date.
                        // Colonists get no return trip.
                        passenger_manager_link.AddFuturePassengerToReturnHomeLater(spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host, passenger_manager_link.passengers[which_planetoid_is_this].home_planetoid_id, UnityEngine.Random.Range(15, 400) + simulation_master_link.current_date, passenger_manager_link.passengers[which_planetoid_is_this].which_passenger_type);
                    }

                    //INCREASE THE LOCAL ONE IN THE PLANETOID
                    celestial_object_manager_link.celestial_objects[spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host].GetComponent<Planetoid>().local_company_passenger_delivery_tracker[starship_manager_link.starships[which_starship].owning_company]++;
                    //Change reps
                    simulation_master_link.company_manager_link.DeliveredCargoToPlanetChangeReputations(starship_manager_link.starships[which_starship].owning_company, starship_manager_link.starships[which_starship].current_destination_planetoid, passenger_manager_link.passengers[which_planetoid_is_this].home_planetoid_id, 1, Constants.passenger_type_to_cargo_type[(int)passenger_manager_link.passengers[which_planetoid_is_this].which_passenger_type]);
                    //REMOVE THE PASSENGER
                    passenger_manager_link.passengers[which_planetoid_is_this].passenger_is_active = false;

                }else {
                    //WE'VE NOT REACHED THE DESTINATION YET, HAVE TO WAIT ON THIS PLANETOID
                    celestial_object_manager_link.celestial_objects[spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host].GetComponent<Planetoid>().passengers_waiting.Add(which_planetoid_is_this);
                    // This start day is kept with the passenger while it sits on the waiting list
                    // for a later ship.
                    passenger_manager_link.passengers[which_planetoid_is_this].waiting_start_day = simulation_master_link.current_date;
                }

                // The seat is freed in both branches, so the ship leaves this stop with no coach
                // passengers. Transferring passengers travel on only if a later pickup loads them
                // again.
                starship_manager_link.starships[which_starship].slot_type_5_passengers[i] = -5;
                // amt counts every emptied seat, transfers included, so transfers raise population
                // and fares exactly as completed trips do.
                amt += 1;
            }
        }

        // Population rises by 15000 per emptied seat, so 4 seats add 60000. LoadPassengerOntoShip
        // removes 5000 from the boarding planetoid for each passenger.
        celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>().population += 15000 * amt;

        // Steam statistics change only when the Steamworks wrapper is initialized and the ship
        // belongs to the company on this computer. The same 15000-per-seat figure is added to the
        // people-transported stat, and then stats and achievements are pushed.
        if(SteamManager.Initialized && starship_manager_link.starships[which_starship].owning_company == Globals.local_computer_company_id) {
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().s_peopleTransported += 15000 * amt;
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().UpdateStats();
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().UpdateAchievements();
        }

        // Coach ticket price (entry 7) at this stop times seats emptied. Example: price 40 with 4
        // seats gives 160 before the boost.
        float single_passenger_type_fare = flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].slot_ticket_prices_for_this_destination[7] * amt;

        // The boost turns a total under 1 into 0 and raises fares on small planetoids. The caller
        // then applies the reputation multiplier.
        return ReturnFareAdjustedByLowPopulationBoost(single_passenger_type_fare, starship_manager_link.starships[which_starship].current_destination_planetoid);
    }

    /// <summary>
    /// Same flow as the coach method for business seats (slot type 6), priced from ticket entry 8.
    /// The only other difference is the return-trip delay.
    /// </summary>
    public float StarshipArrivesDeliverBusinessClassPassengers(int which_starship, int which_spaceport, int which_stop_is_this_planetoid) {
        int amt = 0;
        int which_planetoid_is_this = -5;
        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_6_passengers.Length; i++) {
            if(starship_manager_link.starships[which_starship].slot_type_6_passengers[i] != -5) {
                which_planetoid_is_this = starship_manager_link.starships[which_starship].slot_type_6_passengers[i];
                // As in coach, delivery means the passenger's final destination equals this
                // spaceport's host planetoid. Everyone else waits there.
                if(passenger_manager_link.passengers[starship_manager_link.starships[which_starship].slot_type_6_passengers[i]].final_destination_planetoid_id == spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host) {
                    //WE'VE REACHED THE DESTINATION, ADD TO AMOUNT UNLOADED
                    simulation_master_link.company_manager_link.AddOrSubtractCompanyPlanetaryReputation(
                    starship_manager_link.starships[which_starship].current_destination_planetoid,
                    starship_manager_link.starships[which_starship].owning_company,
                    1.25e-06f);

                    //ADD TO THE HOME ONE TOO
                    simulation_master_link.company_manager_link.AddOrSubtractCompanyPlanetaryReputation(
                    passenger_manager_link.passengers[which_planetoid_is_this].home_planetoid_id,
                    starship_manager_link.starships[which_starship].owning_company,
                    1.25e-06f);

                    //SINCE WE'VE DELIVERED HER, CREATE ANOTHER ONE TO SEND HER BACK IN 25-500 DAYS
                    if(passenger_manager_link.passengers[which_planetoid_is_this].which_passenger_type != Constants.passenger_type.passenger_type_colonist) {
                        // Business passengers return 25 to 499 days later, since the integer upper
                        // bound is exclusive. Colonists again get no return trip.
                        passenger_manager_link.AddFuturePassengerToReturnHomeLater(spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host, passenger_manager_link.passengers[which_planetoid_is_this].home_planetoid_id, UnityEngine.Random.Range(25, 500) + simulation_master_link.current_date, passenger_manager_link.passengers[which_planetoid_is_this].which_passenger_type);
                    }

                    //INCREASE THE LOCAL ONE IN THE PLANETOID
                    celestial_object_manager_link.celestial_objects[spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host].GetComponent<Planetoid>().local_company_passenger_delivery_tracker[starship_manager_link.starships[which_starship].owning_company]++;
                    //Change reps
                    simulation_master_link.company_manager_link.DeliveredCargoToPlanetChangeReputations(starship_manager_link.starships[which_starship].owning_company, starship_manager_link.starships[which_starship].current_destination_planetoid, passenger_manager_link.passengers[which_planetoid_is_this].home_planetoid_id, 1, Constants.passenger_type_to_cargo_type[(int)passenger_manager_link.passengers[which_planetoid_is_this].which_passenger_type]);
                    //REMOVE THE PASSENGER
                    passenger_manager_link.passengers[which_planetoid_is_this].passenger_is_active = false;
                } else {
                    //WE'VE NOT REACHED THE DESTINATION YET, HAVE TO WAIT ON THIS PLANETOID
                    celestial_object_manager_link.celestial_objects[spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host].GetComponent<Planetoid>().passengers_waiting.Add(which_planetoid_is_this);
                    passenger_manager_link.passengers[which_planetoid_is_this].waiting_start_day = simulation_master_link.current_date;
                }

                // Freed in both branches, as with coach seats.
                starship_manager_link.starships[which_starship].slot_type_6_passengers[i] = -5;
                amt += 1;
            }
        }

        // 15000 population per emptied business seat, the same figure coach uses.
        celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>().population += 15000 * amt;

        if(SteamManager.Initialized && starship_manager_link.starships[which_starship].owning_company == Globals.local_computer_company_id) {
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().s_peopleTransported += 15000 * amt;
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().UpdateStats();
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().UpdateAchievements();
        }

        // Entry 8 times seats emptied. Example: price 60 with 3 seats gives 180 before the boost.
        float single_passenger_type_fare = flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].slot_ticket_prices_for_this_destination[8] * amt;
        return ReturnFareAdjustedByLowPopulationBoost(single_passenger_type_fare, starship_manager_link.starships[which_starship].current_destination_planetoid);
    }

    /// <summary>
    /// Same flow for first class seats (slot type 7), priced from ticket entry 9. The return delay
    /// matches coach.
    /// </summary>
    public float StarshipArrivesDeliverFirstClassPassengers(int which_starship, int which_spaceport, int which_stop_is_this_planetoid) {
        int amt = 0;
        int which_planetoid_is_this = -5;
        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_7_passengers.Length; i++) {
            if(starship_manager_link.starships[which_starship].slot_type_7_passengers[i] != -5) {
                which_planetoid_is_this = starship_manager_link.starships[which_starship].slot_type_7_passengers[i];
                if(passenger_manager_link.passengers[starship_manager_link.starships[which_starship].slot_type_7_passengers[i]].final_destination_planetoid_id == spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host) {
                    //WE'VE REACHED THE DESTINATION, ADD TO AMOUNT UNLOADED
                    simulation_master_link.company_manager_link.AddOrSubtractCompanyPlanetaryReputation(
                    starship_manager_link.starships[which_starship].current_destination_planetoid,
                    starship_manager_link.starships[which_starship].owning_company,
                    1.25e-06f);

                    //ADD TO THE HOME ONE TOO
                    simulation_master_link.company_manager_link.AddOrSubtractCompanyPlanetaryReputation(
                    passenger_manager_link.passengers[which_planetoid_is_this].home_planetoid_id,
                    starship_manager_link.starships[which_starship].owning_company,
                    1.25e-06f);

                    //SINCE WE'VE DELIVERED HER, CREATE ANOTHER ONE TO SEND HER BACK IN 15-400 DAYS
                    if(passenger_manager_link.passengers[which_planetoid_is_this].which_passenger_type != Constants.passenger_type.passenger_type_colonist) {
                        // 15 to 399 days, the upper bound being exclusive.
                        passenger_manager_link.AddFuturePassengerToReturnHomeLater(spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host, passenger_manager_link.passengers[which_planetoid_is_this].home_planetoid_id, UnityEngine.Random.Range(15, 400) + simulation_master_link.current_date, passenger_manager_link.passengers[which_planetoid_is_this].which_passenger_type);
                    }

                    //INCREASE THE LOCAL ONE IN THE PLANETOID
                    celestial_object_manager_link.celestial_objects[spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host].GetComponent<Planetoid>().local_company_passenger_delivery_tracker[starship_manager_link.starships[which_starship].owning_company]++;
                    //Change reps
                    simulation_master_link.company_manager_link.DeliveredCargoToPlanetChangeReputations(starship_manager_link.starships[which_starship].owning_company, starship_manager_link.starships[which_starship].current_destination_planetoid, passenger_manager_link.passengers[which_planetoid_is_this].home_planetoid_id, 1, Constants.passenger_type_to_cargo_type[(int)passenger_manager_link.passengers[which_planetoid_is_this].which_passenger_type]);
                    //REMOVE THE PASSENGER
                    passenger_manager_link.passengers[which_planetoid_is_this].passenger_is_active = false;
                } else {
                    //WE'VE NOT REACHED THE DESTINATION YET, HAVE TO WAIT ON THIS PLANETOID
                    celestial_object_manager_link.celestial_objects[spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host].GetComponent<Planetoid>().passengers_waiting.Add(which_planetoid_is_this);
                    passenger_manager_link.passengers[which_planetoid_is_this].waiting_start_day = simulation_master_link.current_date;
                }

                // Freed in both branches, so no first class passenger stays aboard past this stop.
                starship_manager_link.starships[which_starship].slot_type_7_passengers[i] = -5;
                amt += 1;
            }
        }

        // 15000 population per emptied seat, as for the other classes.
        celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>().population += 15000 * amt;

        if(SteamManager.Initialized && starship_manager_link.starships[which_starship].owning_company == Globals.local_computer_company_id) {
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().s_peopleTransported += 15000 * amt;
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().UpdateStats();
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().UpdateAchievements();
        }

        // Entry 9 times seats emptied. Example: price 100 with 2 seats gives 200 before the boost.
        float single_passenger_type_fare = flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].slot_ticket_prices_for_this_destination[9] * amt;

        return ReturnFareAdjustedByLowPopulationBoost(single_passenger_type_fare, starship_manager_link.starships[which_starship].current_destination_planetoid);
    }

    /// <summary>
    /// Unloads food from slot type 1 at the ship's current destination. The stop's food delivery
    /// rule splits the food aboard three ways. Units sent to planetoid storage earn fares. Units
    /// sent to the company's hangar at this spaceport earn nothing now but can be loaded later. The
    /// rest stays aboard. Each stored unit updates the planetoid's demand before it is priced, so a
    /// large load earns less per unit as demand falls. The water, rare resources, crystals, goods,
    /// machinery and raw materials unloaders repeat this pattern with their own slots, caps and
    /// prices.
    /// </summary>
    public float StarshipArrivesDeliverCargoFood(int which_starship, int which_spaceport, int which_stop_is_this_planetoid) {
        int amt_to_unload_total = 0;
        int amt_to_unload_to_storage = 0;
        int amt_to_unload_to_hangars = 0;
        int amt_not_unloaded = 0;
        float fare_calc_float = 0f;
        int planet_stops_count = 0;

        Planetoid my_planetoid_link;
        my_planetoid_link = celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>();

        // Counts food units aboard in slot type 1 before any slot changes. The split below is
        // computed from this count.
        amt_to_unload_total = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_food);

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_food] == Constants.cargo_delivery_rules.deliver_all) {
            // deliver_all sends every unit to storage, regardless of how much the planetoid wants.
            amt_to_unload_to_storage = amt_to_unload_total;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_food] == Constants.cargo_delivery_rules.deliver_none) {
            // deliver_none leaves all food aboard and earns nothing.
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_food] == Constants.cargo_delivery_rules.store_all) {
            // store_all moves every unit to the company's hangar at this spaceport without
            // payment.
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = amt_to_unload_total;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_food] == Constants.cargo_delivery_rules.deliver_and_hold) {
            // deliver_and_hold caps storage at food demand_supply × 338, truncated to an integer,
            // and keeps the rest aboard. Example: demand 0.5 gives a cap of 169, so with 200
            // aboard 169 are delivered and 31 stay. A negative demand gives a negative cap, so
            // nothing is stored.
            amt_to_unload_to_storage = (int)(my_planetoid_link.food_demand_supply * 338f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_not_unloaded = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_not_unloaded = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_to_unload_to_hangars = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_food] == Constants.cargo_delivery_rules.deliver_and_store) {
            // deliver_and_store uses the same cap but sends the excess to the hangar: 200 aboard
            // with a cap of 169 stores 169 and hangars 31. With a negative cap the hangar count
            // exceeds the food aboard. The loop can only move slots that hold food, so then all
            // food goes to the hangar.
            amt_to_unload_to_storage = (int)(my_planetoid_link.food_demand_supply * 338f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_to_unload_to_hangars = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_to_unload_to_hangars = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_not_unloaded = 0;
        }

        // Each food slot is assigned by priority: storage while storage units remain, then hangar,
        // then left aboard. If the rule matched none of the five branches, all counts stay 0 and
        // nothing moves.
        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
            if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] == Constants.cargo_type.cargo_type_food) {
                if(amt_to_unload_to_storage > 0) {
                    starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_empty;
                    my_planetoid_link.food_storage++;
                    amt_to_unload_to_storage--;
                    // Demand is recomputed after every single unit, so the next unit is priced
                    // against a planetoid that already holds this one. Moving this call after the
                    // loop would price the whole load at the starting demand.
                    celestial_object_manager_link.UpdateSinglePlanetoidDemandSupplyVariablesOnly(my_planetoid_link);
                    float to_return_float = GetFoodFareToCollect(my_planetoid_link);
                    if(to_return_float > 0f) {
                        // Counts units that earned a positive fare. This count multiplies the
                        // per-unit subsidy added after the loop and scales the reputation change,
                        // so units priced at 0 earn neither. Example: 10 paid units with a subsidy
                        // of 2 add 20.
                        planet_stops_count++;
                    }
                    // Each unit earns 3.23 × the planetoid's food fare × the star system's and the
                    // galaxy's food price multipliers. A fare of 1.75 with both multipliers at 1
                    // gives about 5.65 per unit.
                    fare_calc_float += 3.23f * to_return_float * my_planetoid_link.transform.parent.gameObject.GetComponent<Star>().cargo_food_system_price_multiplier * Globals.cargo_food_galactic_price_multiplier;
                }else if(amt_to_unload_to_hangars > 0) {
                    starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_empty;
                    // Hangar counts form a 2D array indexed by owning company and cargo type, kept
                    // at the spaceport of the destination planetoid.
                    spaceport_manager_link.spaceports[my_planetoid_link.spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_food]++;
                    amt_to_unload_to_hangars--;
                }else if(amt_not_unloaded > 0) {
                    // Held units are only counted down. Their slot keeps the food, so it stays
                    // aboard for later stops.
                    amt_not_unloaded--; //YOU MISSED YOUR MONEY PENALTY
                }
            }

        }

        //PROCESS THE CONDITIONS MODIFIER
        fare_calc_float += planet_stops_count * GetSubsidyAmountIfOneExists(Constants.cargo_type.cargo_type_food, my_planetoid_link.celestial_object_id);


        // Reputation changes only when at least one unit earned a fare, scaled by that count.
        if(planet_stops_count > 0) {
            simulation_master_link.company_manager_link.DeliveredCargoToPlanetChangeReputations(starship_manager_link.starships[which_starship].owning_company, starship_manager_link.starships[which_starship].current_destination_planetoid, starship_manager_link.starships[which_starship].current_origin_planetoid, planet_stops_count, Constants.cargo_type.cargo_type_food);
        }

        // The boost is applied to the whole sum, subsidy included. A sum under 1 returns 0.
        return ReturnFareAdjustedByLowPopulationBoost(fare_calc_float, my_planetoid_link.celestial_object_id);
    }

    /// <summary>
    /// Prices one unit of food from the planetoid's current state. It returns 0 unless
    /// demand_supply, development and population are all positive. Otherwise it multiplies three
    /// power terms: the usage-to-production ratio scaled by (1.5 - development), the demand_supply,
    /// and population in tens of millions. It then applies 1.7x + 0.05. Example: ratio 1,
    /// development 0.5, demand 1 and population 10 million give 1 × 1 × 1 = 1, then 1.75.
    /// </summary>
    public float GetFoodFareToCollect(Planetoid planetoid_link) {
        float my_return_value = 0f;

        // Used when weekly production is 0.000001 or less, so the division is skipped instead of
        // dividing by zero.
        float my_num1 = 0.0005f;
        if(planetoid_link.food_demand_supply > 0f && planetoid_link.development > 0f && planetoid_link.population > 0) {
            if(planetoid_link.food_weekly_production > 0.000001f) {
                my_num1 = planetoid_link.food_weekly_usage / planetoid_link.food_weekly_production;
            }
            // A development above 1.5 makes the base negative, and Mathf.Pow with a fractional
            // exponent then returns NaN.
            my_return_value = Mathf.Pow(my_num1 * (1.5f - planetoid_link.development), 0.55f) * Mathf.Pow(planetoid_link.food_demand_supply, 0.2f);
            // population × 0.0001 / 1000 is population divided by ten million, computed in double
            // before the cast. For 2.5 million people that is 0.25, and 0.25^0.6 ≈ 0.435.
            my_return_value *= Mathf.Pow((float)(planetoid_link.population * 0.0001 / 1000d), 0.6f);
            // The 0.05 floor applies only after the guards pass. A planetoid that fails them
            // yields exactly 0, which the unloader counts as an unpaid unit.
            my_return_value = 1.7f * my_return_value + 0.05f;

            return my_return_value;
        }else {
            return 0f;
        }

    }

    /// <summary>
    /// Same shape as the food price, using water fields, a demand exponent of 0.22 and a population
    /// exponent of 0.5. Example: ratio 1, development 0.5, demand 1 and 2.5 million people give 1 ×
    /// 1 × 0.5, then 1.7 × 0.5 + 0.05 = 0.9.
    /// </summary>
    public float GetWaterFareToCollect(Planetoid planetoid_link) {
        float my_return_value = 0f;

        float my_num1 = 0.0005f;

        if(planetoid_link.water_demand_supply > 0f && planetoid_link.development > 0f && planetoid_link.population > 0) {
            // Same zero-production guard as food: the default ratio stands unless production
            // exceeds 0.000001.
            if(planetoid_link.water_weekly_production > 0.000001f) {
                my_num1 = planetoid_link.water_weekly_usage / planetoid_link.water_weekly_production;
            }
            my_return_value = Mathf.Pow(my_num1 * (1.5f - planetoid_link.development), 0.55f) * Mathf.Pow(planetoid_link.water_demand_supply, 0.22f);
            my_return_value *= Mathf.Pow((float)(planetoid_link.population * 0.0001 / 1000d), 0.5f);
            my_return_value = 1.7f * my_return_value + 0.05f;

            return my_return_value;
        }else {
            return 0f;
        }

    }

    /// <summary>
    /// Same pattern with (2.0 - development) at exponent 0.65, demand at 0.12 and population at
    /// 0.45, so development up to 2 keeps the base non-negative. Example: ratio 1, development 1,
    /// demand 1 and 10 million people give 1, then 1.75.
    /// </summary>
    public float GetRawMaterialsFareToCollect(Planetoid planetoid_link) {
        float my_return_value = 0f;

        float my_num1 = 0.0005f;

        if(planetoid_link.raw_materials_demand_supply > 0f && planetoid_link.development > 0f && planetoid_link.population > 0) {
            if(planetoid_link.raw_materials_weekly_production > 0.000001f) {
                my_num1 = planetoid_link.consumer_goods_weekly_usage / planetoid_link.raw_materials_weekly_production;
            }
            my_return_value = Mathf.Pow(my_num1 * (2.0f - planetoid_link.development), 0.65f) * Mathf.Pow(planetoid_link.raw_materials_demand_supply, 0.12f);
            my_return_value *= Mathf.Pow((float)(planetoid_link.population * 0.0001 / 1000d), 0.45f);
            my_return_value = 1.7f * my_return_value + 0.05f;

            return my_return_value;
        }else {
            return 0f;
        }

    }

    /// <summary>
    /// Consumer goods price: (ratio × (1.5 - development))^0.65 × demand^0.13 × population
    /// term^0.62, then 1.7x + 0.05. With every factor at 1 the price is 1.75. At 2.5 million people
    /// the population term is 0.25^0.62 ≈ 0.423, giving about 0.77.
    /// </summary>
    public float GetConsumerGoodsFareToCollect(Planetoid planetoid_link) {
        float my_return_value = 0f;

        float my_num1 = 0.0005f;

        if(planetoid_link.goods_demand_supply > 0f && planetoid_link.development > 0f && planetoid_link.population > 0) {
            if(planetoid_link.raw_materials_weekly_production > 0.000001f) {
                my_num1 = planetoid_link.consumer_goods_weekly_usage / planetoid_link.raw_materials_weekly_production;
            }
            my_return_value = Mathf.Pow(my_num1 * (1.5f - planetoid_link.development), 0.65f) * Mathf.Pow(planetoid_link.goods_demand_supply, 0.13f);
            my_return_value *= Mathf.Pow((float)(planetoid_link.population * 0.0001 / 1000d), 0.62f);
            my_return_value = 1.7f * my_return_value + 0.05f;

            return my_return_value;
        }else {
            return 0f;
        }

    }

    /// <summary>
    /// Unlike the food-style prices, this depends only on weekly usage and current storage: 2.4 ×
    /// (usage × 150 / storage)^0.4, behind the same three positivity guards. Storage of 0 or less
    /// is treated as 1 so the division is defined. Example: usage 1 with storage 150 gives 2.4,
    /// while storage 1500 gives 0.1^0.4 ≈ 0.398, about 0.96. Each unit stored therefore lowers the
    /// price of the next.
    /// </summary>
    public float GetRareResourcesFareToCollect(Planetoid planetoid_link) {
        float my_return_value = 0f;

        float my_num1 = 0.0005f;

        if(planetoid_link.rare_resources_demand_supply > 0f && planetoid_link.development > 0f && planetoid_link.population > 0) {
            float tempor_plot_inverse = 1.0f;
            if(planetoid_link.rare_raw_materials_storage > 0f) {
                tempor_plot_inverse = planetoid_link.rare_raw_materials_storage;
            }
            my_return_value = 2.4f * Mathf.Pow((float)(planetoid_link.rare_resources_weekly_usage * 150 / tempor_plot_inverse), 0.4f);

            return my_return_value;
        }else {
            return 0f;
        }

    }

    /// <summary>
    /// Depends only on machinery demand_supply and returns 0 unless it is positive. The three steps
    /// reduce to 28.3 × demand^0.36 + 5 × demand^-0.64. The price is high for tiny demand, lowest
    /// near demand 0.31 at about 29, and rises slowly after that. There is no development or
    /// population guard here.
    /// </summary>
    public float GetMachineryFareToCollect(Planetoid planetoid_link) {
        float my_return_value = 0f;

        if(planetoid_link.machinery_demand_supply > 0f) {
            my_return_value = 1.7f * (planetoid_link.machinery_demand_supply / 6.0f) + 0.05f;
            float val3 = planetoid_link.machinery_demand_supply / 1100f;
            float val4 = Mathf.Pow(planetoid_link.machinery_demand_supply, 0.36f) / 11f;
            // Example: demand 6 gives 1.75 / (6 / 1100) × (6^0.36 / 11) ≈ 320.8 × 0.173 ≈ 55.6.
            my_return_value = (my_return_value / val3) * val4;
            return my_return_value;
        }else {
            return 0f;
        }

    }

    /// <summary>
    /// Dilithium crystal price: 4 × (usage × 50 / storage)^0.4, behind the same three positivity
    /// guards as food. Example: usage 1 with storage 50 gives a ratio of 1 and a price of 4.
    /// </summary>
    public float GetDilithiumCrystalsFareToCollect(Planetoid planetoid_link) {
        float my_return_value = 0f;

        if(planetoid_link.dilithium_crystal_demand_supply > 0f && planetoid_link.development > 0f && planetoid_link.population > 0) {
            // Storage of 0 or less becomes 0.00005, which with usage 1 gives (1,000,000)^0.4 ≈
            // 251, about 1005. The arrival unloader increments storage before pricing, so from
            // there the divisor is at least 1 whenever storage started at 0 or more.
            float tempor_plot_inverse = 0.00005f;
            if(planetoid_link.dilithium_crystal_storage > 0f) {
                tempor_plot_inverse = planetoid_link.dilithium_crystal_storage;
            }
            my_return_value = 4f * Mathf.Pow((float)(planetoid_link.dilithium_crystal_weekly_usage * 50f / tempor_plot_inverse), 0.4f);
            return my_return_value;
        }else {
            return 0f;
        }

    }

    /// <summary>
    /// Same flow as food delivery, for water in slot type 4. Storage is capped at water demand ×
    /// 338, and each unit earns 2.85 × water fare × the system and galactic water multipliers.
    /// </summary>
    public float StarshipArrivesDeliverCargoWater(int which_starship, int which_spaceport, int which_stop_is_this_planetoid) {
        int amt_to_unload_total = 0;
        int amt_to_unload_to_storage = 0;
        int amt_to_unload_to_hangars = 0;
        int amt_not_unloaded = 0;
        int planet_stops_count = 0;
        float fare_calc_float = 0f;

        Planetoid my_planetoid_link;
        my_planetoid_link = celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>();

        // Counts water only in slot type 4, which it shares with dilithium fuel.
        amt_to_unload_total = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_water);

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_water] == Constants.cargo_delivery_rules.deliver_all) {
            amt_to_unload_to_storage = amt_to_unload_total;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_water] == Constants.cargo_delivery_rules.deliver_none) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_water] == Constants.cargo_delivery_rules.store_all) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = amt_to_unload_total;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_water] == Constants.cargo_delivery_rules.deliver_and_hold) {
            // Example: water demand 0.2 caps storage at 67 units, since 67.6 is truncated.
            amt_to_unload_to_storage = (int)(my_planetoid_link.water_demand_supply * 338f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_not_unloaded = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_not_unloaded = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_to_unload_to_hangars = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_water] == Constants.cargo_delivery_rules.deliver_and_store) {
            // Same cap, with the excess sent to the company hangar instead of staying aboard.
            amt_to_unload_to_storage = (int)(my_planetoid_link.water_demand_supply * 338f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_to_unload_to_hangars = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_to_unload_to_hangars = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_not_unloaded = 0;
        }

        // Only slots holding water are touched. Fuel in the same array is left for the fuel
        // unloader.
        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_4_containing.Length; i++) {
            if(starship_manager_link.starships[which_starship].slot_type_4_containing[i] == Constants.cargo_type.cargo_type_water) {
                if(amt_to_unload_to_storage > 0) {
                    starship_manager_link.starships[which_starship].slot_type_4_containing[i] = Constants.cargo_type.cargo_empty;
                    my_planetoid_link.water_storage++;
                    amt_to_unload_to_storage--;
                    // Demand is recomputed before pricing each unit, for the same reason as with
                    // food.
                    celestial_object_manager_link.UpdateSinglePlanetoidDemandSupplyVariablesOnly(my_planetoid_link);
                    float to_return_float = GetWaterFareToCollect(my_planetoid_link);
                    if(to_return_float > 0f) {
                        planet_stops_count++;
                    }
                    // A water fare of 0.9 with multipliers of 1 earns 2.565 per unit.
                    fare_calc_float += 2.85f * to_return_float * my_planetoid_link.transform.parent.gameObject.GetComponent<Star>().cargo_water_system_price_multiplier * Globals.cargo_water_galactic_price_multiplier;
                }else if(amt_to_unload_to_hangars > 0) {
                    starship_manager_link.starships[which_starship].slot_type_4_containing[i] = Constants.cargo_type.cargo_empty;
                    spaceport_manager_link.spaceports[my_planetoid_link.spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_water]++;
                    amt_to_unload_to_hangars--;
                }else if(amt_not_unloaded > 0) {
                    amt_not_unloaded--; //YOU MISSED YOUR MONEY PENALTY
                }
            }
        }

        //PROCESS THE CONDITIONS MODIFIER
        fare_calc_float += planet_stops_count * GetSubsidyAmountIfOneExists(Constants.cargo_type.cargo_type_water, my_planetoid_link.celestial_object_id);

        // Reputation changes only if at least one unit earned a positive fare.
        if(planet_stops_count > 0) {
            simulation_master_link.company_manager_link.DeliveredCargoToPlanetChangeReputations(starship_manager_link.starships[which_starship].owning_company, starship_manager_link.starships[which_starship].current_destination_planetoid, starship_manager_link.starships[which_starship].current_origin_planetoid, planet_stops_count, Constants.cargo_type.cargo_type_water);
        }

        return ReturnFareAdjustedByLowPopulationBoost(fare_calc_float, my_planetoid_link.celestial_object_id);
    }

    /// <summary>
    /// Moves dilithium fuel from slot type 4 into the destination's fuel storage or the company
    /// hangar, but never earns anything. It always returns 0, with no subsidy and no reputation
    /// change. deliver_and_hold and deliver_and_store both store every unit, because no demand cap
    /// is computed for fuel.
    /// </summary>
    public float StarshipArrivesDeliverCargoDilithiumFuel(int which_starship, int which_spaceport, int which_stop_is_this_planetoid) {
        int amt_to_unload_total = 0;
        int amt_to_unload_to_storage = 0;
        int amt_not_unloaded = 0;
        int amt_to_unload_to_hangars = 0;
        float to_return_value = 0f;

        Planetoid my_planetoid_link;
        my_planetoid_link = celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>();

        amt_to_unload_total = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_dilithium_fuel);

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_dilithium_fuel] == Constants.cargo_delivery_rules.deliver_all) {
            amt_to_unload_to_storage = amt_to_unload_total;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_dilithium_fuel] == Constants.cargo_delivery_rules.deliver_none) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_dilithium_fuel] == Constants.cargo_delivery_rules.store_all) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = amt_to_unload_total;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_dilithium_fuel] == Constants.cargo_delivery_rules.deliver_and_hold) {
            amt_to_unload_to_storage = amt_to_unload_total;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_dilithium_fuel] == Constants.cargo_delivery_rules.deliver_and_store) {
            amt_to_unload_to_storage = amt_to_unload_total;
        }

        // Fuel shares slot type 4 with water, and only fuel slots are touched.
        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_4_containing.Length; i++) {
            if(starship_manager_link.starships[which_starship].slot_type_4_containing[i] == Constants.cargo_type.cargo_type_dilithium_fuel) {
                if(amt_to_unload_to_storage > 0) {
                    starship_manager_link.starships[which_starship].slot_type_4_containing[i] = Constants.cargo_type.cargo_empty;
                    my_planetoid_link.dilithium_fuel_storage++;
                    amt_to_unload_to_storage--;
                    // The planetoid's demand and supply fields are refreshed after each stored
                    // unit, as the paying unloaders do.
                    celestial_object_manager_link.UpdateSinglePlanetoidDemandSupplyVariablesOnly(my_planetoid_link);
                }else if(amt_to_unload_to_hangars > 0) {
                    starship_manager_link.starships[which_starship].slot_type_4_containing[i] = Constants.cargo_type.cargo_empty;
                    spaceport_manager_link.spaceports[my_planetoid_link.spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_dilithium_fuel]++;
                    amt_to_unload_to_hangars--;
                }else if(amt_not_unloaded > 0) {
                    amt_not_unloaded--; //YOU MISSED YOUR MONEY PENALTY
                }
            }

        }

        // The caller still receives 0 here, so fuel never adds to the arrival total.
        return 0f;
    }

    /// <summary>
    /// Same flow as food for rare resources in slot type 1, with storage capped at rare demand ×
    /// 150. Each stored unit is priced by GetRareResourcesFareToCollect, passed through 1.7x + 0.05
    /// again here, and multiplied by the system and galactic rare-resource multipliers. Example: a
    /// fare of 2.4 earns 1.7 × 2.4 + 0.05 = 4.13 per unit at multipliers of 1.
    /// </summary>
    public float StarshipArrivesDeliverCargoRareRawResources(int which_starship, int which_spaceport, int which_stop_is_this_planetoid) {
        int amt_to_unload_total = 0;
        int amt_to_unload_to_storage = 0;
        int amt_to_unload_to_hangars = 0;
        int amt_not_unloaded = 0;
        int planet_stops_count = 0;
        float fare_calc_float = 0f;

        Planetoid my_planetoid_link;
        my_planetoid_link = celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>();

        // Counts rare resources in slot type 1, the array shared with refugees, food and consumer
        // goods.
        amt_to_unload_total = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_rare_raw_materials);

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_rare_raw_materials] == Constants.cargo_delivery_rules.deliver_all) {
            amt_to_unload_to_storage = amt_to_unload_total;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_rare_raw_materials] == Constants.cargo_delivery_rules.deliver_none) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_rare_raw_materials] == Constants.cargo_delivery_rules.store_all) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = amt_to_unload_total;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_rare_raw_materials] == Constants.cargo_delivery_rules.deliver_and_hold) {
            // Example: rare demand 0.4 caps storage at 60 units.
            amt_to_unload_to_storage = (int)(my_planetoid_link.rare_resources_demand_supply * 150f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_not_unloaded = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_not_unloaded = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_to_unload_to_hangars = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_rare_raw_materials] == Constants.cargo_delivery_rules.deliver_and_store) {
            // Same cap, with the excess sent to the hangar.
            amt_to_unload_to_storage = (int)(my_planetoid_link.rare_resources_demand_supply * 150f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_to_unload_to_hangars = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_to_unload_to_hangars = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_not_unloaded = 0;
        }

        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
            float tempor_plot_inverse = 1.0f;
            if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] == Constants.cargo_type.cargo_type_rare_raw_materials) {
                tempor_plot_inverse = 1.0f;
                if(my_planetoid_link.rare_raw_materials_storage > 0f) {
                    tempor_plot_inverse = my_planetoid_link.rare_raw_materials_storage;
                }
                if(amt_to_unload_to_storage > 0) {
                    starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_empty;
                    my_planetoid_link.rare_raw_materials_storage++;
                    amt_to_unload_to_storage--;
                    celestial_object_manager_link.UpdateSinglePlanetoidDemandSupplyVariablesOnly(my_planetoid_link);
                    // Priced after storage was incremented and demand refreshed, so the ratio
                    // inside the price already includes this unit.
                    float to_return_float = GetRareResourcesFareToCollect(my_planetoid_link);
                    if(to_return_float > 0f) {
                        planet_stops_count++;
                    }
                    fare_calc_float += (1.7f * to_return_float + 0.05f) * my_planetoid_link.transform.parent.gameObject.GetComponent<Star>().cargo_rare_raw_resources_system_price_multiplier * Globals.cargo_rare_raw_resources_galactic_price_multiplier;
                }else if(amt_to_unload_to_hangars > 0) {
                    starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_empty;
                    spaceport_manager_link.spaceports[my_planetoid_link.spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_rare_raw_materials]++;
                    amt_to_unload_to_hangars--;
                }else if(amt_not_unloaded > 0) {
                    amt_not_unloaded--; //YOU MISSED YOUR MONEY PENALTY
                }
            }
        }

        //PROCESS THE CONDITIONS MODIFIER
        fare_calc_float += planet_stops_count * GetSubsidyAmountIfOneExists(Constants.cargo_type.cargo_type_rare_raw_materials, my_planetoid_link.celestial_object_id);

        // Reputation changes only if at least one unit earned a positive fare.
        if(planet_stops_count > 0) {
            simulation_master_link.company_manager_link.DeliveredCargoToPlanetChangeReputations(starship_manager_link.starships[which_starship].owning_company, starship_manager_link.starships[which_starship].current_destination_planetoid, starship_manager_link.starships[which_starship].current_origin_planetoid, planet_stops_count, Constants.cargo_type.cargo_type_rare_raw_materials);
        }

        return ReturnFareAdjustedByLowPopulationBoost(fare_calc_float, my_planetoid_link.celestial_object_id);
    }

    /// <summary>
    /// Same flow for dilithium crystals in slot type 3, with storage capped at crystal demand × 50.
    /// Each unit earns 1.7 × crystal fare + 0.05, times the crystal multipliers. Example: demand 1
    /// caps storage at 50, and a fare of 4 earns 6.85 per unit.
    /// </summary>
    public float StarshipArrivesDeliverCargoDilithiumCrystals(int which_starship, int which_spaceport, int which_stop_is_this_planetoid) {
        int amt_to_unload_total = 0;
        int amt_to_unload_to_storage = 0;
        int amt_to_unload_to_hangars = 0;
        int amt_not_unloaded = 0;
        int planet_stops_count = 0;
        float fare_calc_float = 0f;

        Planetoid my_planetoid_link;
        my_planetoid_link = celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>();

        // Counts crystals in slot type 3, which they share with raw materials.
        amt_to_unload_total = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_dilithium_crystals);

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_dilithium_crystals] == Constants.cargo_delivery_rules.deliver_all) {
            amt_to_unload_to_storage = amt_to_unload_total;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_dilithium_crystals] == Constants.cargo_delivery_rules.deliver_none) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_dilithium_crystals] == Constants.cargo_delivery_rules.store_all) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = amt_to_unload_total;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_dilithium_crystals] == Constants.cargo_delivery_rules.deliver_and_hold) {
            // Example: crystal demand 0.3 caps storage at 15 units.
            amt_to_unload_to_storage = (int)(my_planetoid_link.dilithium_crystal_demand_supply * 50f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_not_unloaded = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_not_unloaded = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_to_unload_to_hangars = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_dilithium_crystals] == Constants.cargo_delivery_rules.deliver_and_store) {
            // Same cap, with the excess sent to the hangar.
            amt_to_unload_to_storage = (int)(my_planetoid_link.dilithium_crystal_demand_supply * 50f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_to_unload_to_hangars = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_to_unload_to_hangars = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_not_unloaded = 0;
        }

        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_3_containing.Length; i++) {
            float tempor_plot_inverse = 1.0f;
            if(starship_manager_link.starships[which_starship].slot_type_3_containing[i] == Constants.cargo_type.cargo_type_dilithium_crystals) {
                tempor_plot_inverse = 1.0f;
                if(my_planetoid_link.dilithium_crystal_storage > 0f) {
                    tempor_plot_inverse = my_planetoid_link.dilithium_crystal_storage;
                }
                if(amt_to_unload_to_storage > 0) {
                    starship_manager_link.starships[which_starship].slot_type_3_containing[i] = Constants.cargo_type.cargo_empty;
                    my_planetoid_link.dilithium_crystal_storage++;
                    amt_to_unload_to_storage--;

                    // Refreshing demand before pricing makes each crystal cost less than the one
                    // before it, because storage grows by one each time.
                    celestial_object_manager_link.UpdateSinglePlanetoidDemandSupplyVariablesOnly(my_planetoid_link);

                    float to_return_float = GetDilithiumCrystalsFareToCollect(my_planetoid_link);
                    if(to_return_float > 0f) {
                        planet_stops_count++;
                    }
                    fare_calc_float += (1.7f * to_return_float + 0.05f) * my_planetoid_link.transform.parent.gameObject.GetComponent<Star>().cargo_dilithium_crystals_system_price_multiplier * Globals.cargo_dilithium_crystals_galactic_price_multiplier;
                }else if(amt_to_unload_to_hangars > 0) {
                    starship_manager_link.starships[which_starship].slot_type_3_containing[i] = Constants.cargo_type.cargo_empty;
                    spaceport_manager_link.spaceports[my_planetoid_link.spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_dilithium_crystals]++;
                    amt_to_unload_to_hangars--;
                }else if(amt_not_unloaded > 0) {
                    amt_not_unloaded--; //YOU MISSED YOUR MONEY PENALTY
                }
            }
        }

        //PROCESS THE CONDITIONS MODIFIER
        fare_calc_float += planet_stops_count * GetSubsidyAmountIfOneExists(Constants.cargo_type.cargo_type_dilithium_crystals, my_planetoid_link.celestial_object_id);

        // Reputation changes only if at least one unit earned a positive fare.
        if(planet_stops_count > 0) {
            simulation_master_link.company_manager_link.DeliveredCargoToPlanetChangeReputations(starship_manager_link.starships[which_starship].owning_company, starship_manager_link.starships[which_starship].current_destination_planetoid, starship_manager_link.starships[which_starship].current_origin_planetoid, planet_stops_count, Constants.cargo_type.cargo_type_dilithium_crystals);
        }

        return ReturnFareAdjustedByLowPopulationBoost(fare_calc_float, my_planetoid_link.celestial_object_id);
    }

    /// <summary>
    /// Same flow for consumer goods in slot type 1, with storage capped at goods demand × 350. Each
    /// unit earns 5.0 × goods fare × the system and galactic goods multipliers. Example: a fare of
    /// 0.77 earns 3.85 per unit.
    /// </summary>
    public float StarshipArrivesDeliverCargoConsumerGoods(int which_starship, int which_spaceport, int which_stop_is_this_planetoid) {
        int amt_to_unload_total = 0;
        int amt_to_unload_to_storage = 0;
        int amt_to_unload_to_hangars = 0;
        int amt_not_unloaded = 0;
        int planet_stops_count = 0;
        float fare_calc_float = 0f;

        Planetoid my_planetoid_link;
        my_planetoid_link = celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>();

        // Counts consumer goods in slot type 1.
        amt_to_unload_total = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_consumer_goods);

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_consumer_goods] == Constants.cargo_delivery_rules.deliver_all) {
            amt_to_unload_to_storage = amt_to_unload_total;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_consumer_goods] == Constants.cargo_delivery_rules.deliver_none) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_consumer_goods] == Constants.cargo_delivery_rules.store_all) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = amt_to_unload_total;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_consumer_goods] == Constants.cargo_delivery_rules.deliver_and_hold) {
            // Example: goods demand 0.2 caps storage at 70 units.
            amt_to_unload_to_storage = (int)(my_planetoid_link.goods_demand_supply * 350f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_not_unloaded = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_not_unloaded = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_to_unload_to_hangars = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_consumer_goods] == Constants.cargo_delivery_rules.deliver_and_store) {
            // Same cap, with the excess sent to the hangar.
            amt_to_unload_to_storage = (int)(my_planetoid_link.goods_demand_supply * 350f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_to_unload_to_hangars = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_to_unload_to_hangars = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_not_unloaded = 0;
        }

        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
            if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] == Constants.cargo_type.cargo_type_consumer_goods) {
                if(amt_to_unload_to_storage > 0) {
                    starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_empty;
                    my_planetoid_link.consumer_goods_storage++;
                    amt_to_unload_to_storage--;

                    // Demand is refreshed per unit, as in the other paying unloaders.
                    celestial_object_manager_link.UpdateSinglePlanetoidDemandSupplyVariablesOnly(my_planetoid_link);

                    float to_return_float = GetConsumerGoodsFareToCollect(my_planetoid_link);
                    if(to_return_float > 0f) {
                        planet_stops_count++;
                    }
                    fare_calc_float += 5.0f * to_return_float * my_planetoid_link.transform.parent.gameObject.GetComponent<Star>().cargo_consumer_goods_system_price_multiplier * Globals.cargo_consumer_goods_galactic_price_multiplier;
                }else if(amt_to_unload_to_hangars > 0) {
                    starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_empty;
                    spaceport_manager_link.spaceports[my_planetoid_link.spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_consumer_goods]++;
                    amt_to_unload_to_hangars--;
                }else if(amt_not_unloaded > 0) {
                    amt_not_unloaded--; //YOU MISSED YOUR MONEY PENALTY
                }
            }
        }

        //PROCESS THE CONDITIONS MODIFIER
        fare_calc_float += planet_stops_count * GetSubsidyAmountIfOneExists(Constants.cargo_type.cargo_type_consumer_goods, my_planetoid_link.celestial_object_id);

        // Reputation changes only if at least one unit earned a positive fare.
        if(planet_stops_count > 0) {
            simulation_master_link.company_manager_link.DeliveredCargoToPlanetChangeReputations(starship_manager_link.starships[which_starship].owning_company, starship_manager_link.starships[which_starship].current_destination_planetoid, starship_manager_link.starships[which_starship].current_origin_planetoid, planet_stops_count, Constants.cargo_type.cargo_type_consumer_goods);
        }

        return ReturnFareAdjustedByLowPopulationBoost(fare_calc_float, my_planetoid_link.celestial_object_id);
    }

    /// <summary>
    /// Same flow for machinery in slot type 2, with storage capped at machinery demand × 20. Each
    /// unit earns 0.26 × machinery fare × the system and galactic machinery multipliers. Example:
    /// demand 6 allows 120 units into storage, and a fare of 55.6 earns about 14.5 per unit.
    /// </summary>
    public float StarshipArrivesDeliverCargoMachinery(int which_starship, int which_spaceport, int which_stop_is_this_planetoid) {
        int amt_to_unload_total = 0;
        int amt_to_unload_to_storage = 0;
        int amt_to_unload_to_hangars = 0;
        int amt_not_unloaded = 0;
        int planet_stops_count = 0;
        float fare_calc_float = 0f;

        Planetoid my_planetoid_link;
        my_planetoid_link = celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>();

        // Machinery is the only cargo counted in slot type 2.
        amt_to_unload_total = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_machinery);

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_machinery] == Constants.cargo_delivery_rules.deliver_all) {
            amt_to_unload_to_storage = amt_to_unload_total;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_machinery] == Constants.cargo_delivery_rules.deliver_none) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_machinery] == Constants.cargo_delivery_rules.store_all) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = amt_to_unload_total;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_machinery] == Constants.cargo_delivery_rules.deliver_and_hold) {
            // Example: machinery demand 2.5 caps storage at 50 units.
            amt_to_unload_to_storage = (int)(my_planetoid_link.machinery_demand_supply * 20f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_not_unloaded = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_not_unloaded = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_to_unload_to_hangars = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_machinery] == Constants.cargo_delivery_rules.deliver_and_store) {
            // Same cap, with the excess sent to the hangar.
            amt_to_unload_to_storage = (int)(my_planetoid_link.machinery_demand_supply * 20f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_to_unload_to_hangars = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_to_unload_to_hangars = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_not_unloaded = 0;
        }

        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_2_containing.Length; i++) {
            float tempor_plot_inverse = 0.00001f;
            if(starship_manager_link.starships[which_starship].slot_type_2_containing[i] == Constants.cargo_type.cargo_type_machinery) {
                tempor_plot_inverse = 0.00001f;
                if(my_planetoid_link.machinery_weekly_production > 0f) {
                    tempor_plot_inverse = my_planetoid_link.machinery_weekly_production;
                }
                if(amt_to_unload_to_storage > 0) {
                    starship_manager_link.starships[which_starship].slot_type_2_containing[i] = Constants.cargo_type.cargo_empty;
                    my_planetoid_link.machinery_storage++;
                    amt_to_unload_to_storage--;

                    // Refreshing demand changes machinery_demand_supply, the only input to the
                    // machinery price.
                    celestial_object_manager_link.UpdateSinglePlanetoidDemandSupplyVariablesOnly(my_planetoid_link);

                    float to_return_float = GetMachineryFareToCollect(my_planetoid_link);
                    if(to_return_float > 0f) {
                        planet_stops_count++;
                    }
                    fare_calc_float += 0.26f * to_return_float * my_planetoid_link.transform.parent.gameObject.GetComponent<Star>().cargo_machinery_system_price_multiplier * Globals.cargo_machinery_galactic_price_multiplier;
                }else if(amt_to_unload_to_hangars > 0) {
                    starship_manager_link.starships[which_starship].slot_type_2_containing[i] = Constants.cargo_type.cargo_empty;
                    spaceport_manager_link.spaceports[my_planetoid_link.spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_machinery]++;
                    amt_to_unload_to_hangars--;
                }else if(amt_not_unloaded > 0) {
                    amt_not_unloaded--; //YOU MISSED YOUR MONEY PENALTY
                }
            }
        }


        //PROCESS THE CONDITIONS MODIFIER
        fare_calc_float += planet_stops_count * GetSubsidyAmountIfOneExists(Constants.cargo_type.cargo_type_machinery, my_planetoid_link.celestial_object_id);

        // This reputation call has no count check around it, so it runs on every arrival. When no
        // machinery was paid for, it runs with a count of 0.
        simulation_master_link.company_manager_link.DeliveredCargoToPlanetChangeReputations(starship_manager_link.starships[which_starship].owning_company, starship_manager_link.starships[which_starship].current_destination_planetoid, starship_manager_link.starships[which_starship].current_origin_planetoid, planet_stops_count, Constants.cargo_type.cargo_type_machinery);

        return ReturnFareAdjustedByLowPopulationBoost(fare_calc_float, my_planetoid_link.celestial_object_id);
    }

    /// <summary>
    /// Same flow for raw materials in slot type 3, with storage capped at raw demand × 103. Each
    /// unit earns 0.46 × raw fare × the system and galactic raw-materials multipliers. A fare of
    /// 1.75 gives 0.805 per unit.
    /// </summary>
    public float StarshipArrivesDeliverCargoRawMaterials(int which_starship, int which_spaceport, int which_stop_is_this_planetoid) {
        int amt_to_unload_total = 0;
        int amt_to_unload_to_storage = 0;
        int amt_to_unload_to_hangars = 0;
        int amt_not_unloaded = 0;
        int planet_stops_count = 0;
        float fare_calc_float = 0f;

        Planetoid my_planetoid_link;
        my_planetoid_link = celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_destination_planetoid].GetComponent<Planetoid>();

        // Counts raw materials in slot type 3, which they share with dilithium crystals.
        amt_to_unload_total = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_raw_materials);

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_raw_materials] == Constants.cargo_delivery_rules.deliver_all) {
            amt_to_unload_to_storage = amt_to_unload_total;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_raw_materials] == Constants.cargo_delivery_rules.deliver_none) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = 0;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_raw_materials] == Constants.cargo_delivery_rules.store_all) {
            amt_to_unload_to_storage = 0;
            amt_to_unload_to_hangars = amt_to_unload_total;
            amt_not_unloaded = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_raw_materials] == Constants.cargo_delivery_rules.deliver_and_hold) {
            // Example: raw demand 1 caps storage at 103 units.
            amt_to_unload_to_storage = (int)(my_planetoid_link.raw_materials_demand_supply * 103f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_not_unloaded = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_not_unloaded = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_to_unload_to_hangars = 0;
        }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[which_stop_is_this_planetoid].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_raw_materials] == Constants.cargo_delivery_rules.deliver_and_store) {
            // Same cap, with the excess sent to the hangar.
            amt_to_unload_to_storage = (int)(my_planetoid_link.raw_materials_demand_supply * 103f);
            if(amt_to_unload_to_storage >= amt_to_unload_total) {
                amt_to_unload_to_storage = amt_to_unload_total;
                amt_to_unload_to_hangars = 0;
            }else if(amt_to_unload_total > amt_to_unload_to_storage) {
                amt_to_unload_to_hangars = amt_to_unload_total - amt_to_unload_to_storage;
            }
            amt_not_unloaded = 0;
        }

        for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_3_containing.Length; i++) {
            if(starship_manager_link.starships[which_starship].slot_type_3_containing[i] == Constants.cargo_type.cargo_type_raw_materials) {
                if(amt_to_unload_to_storage > 0) {
                    starship_manager_link.starships[which_starship].slot_type_3_containing[i] = Constants.cargo_type.cargo_empty;
                    my_planetoid_link.raw_material_storage++;
                    amt_to_unload_to_storage--;

                    // Demand is refreshed per unit before pricing.
                    celestial_object_manager_link.UpdateSinglePlanetoidDemandSupplyVariablesOnly(my_planetoid_link);

                    float to_return_float = GetRawMaterialsFareToCollect(my_planetoid_link);
                    if(to_return_float > 0f) {
                        planet_stops_count++;
                    }
                    fare_calc_float += 0.46f * to_return_float * my_planetoid_link.transform.parent.gameObject.GetComponent<Star>().cargo_raw_materials_system_price_multiplier * Globals.cargo_raw_materials_galactic_price_multiplier;
                }else if(amt_to_unload_to_hangars > 0) {
                    starship_manager_link.starships[which_starship].slot_type_3_containing[i] = Constants.cargo_type.cargo_empty;
                    spaceport_manager_link.spaceports[my_planetoid_link.spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_raw_materials]++;
                    amt_to_unload_to_hangars--;
                }else if(amt_not_unloaded > 0) {
                    amt_not_unloaded--; //YOU MISSED YOUR MONEY PENALTY
                }
            }
        }

        //PROCESS THE CONDITIONS MODIFIER
        fare_calc_float += planet_stops_count * GetSubsidyAmountIfOneExists(Constants.cargo_type.cargo_type_raw_materials, my_planetoid_link.celestial_object_id);

        // Reputation changes only if at least one unit earned a positive fare.
        if(planet_stops_count > 0) {
            simulation_master_link.company_manager_link.DeliveredCargoToPlanetChangeReputations(starship_manager_link.starships[which_starship].owning_company, starship_manager_link.starships[which_starship].current_destination_planetoid, starship_manager_link.starships[which_starship].current_origin_planetoid, planet_stops_count, Constants.cargo_type.cargo_type_raw_materials);
        }

        return ReturnFareAdjustedByLowPopulationBoost(fare_calc_float, my_planetoid_link.celestial_object_id);
    }

    /// <summary>
    /// Loads refugees from the origin planetoid into empty slots of slot type 1, one slot per 10000
    /// refugees in storage, capped at cargo_slot_type_1_size. Unlike the other loaders, it ignores
    /// the flight's pickup rules and the hangars.
    /// </summary>
    public void DepartingStarshipPickupCargoRefugees(int which_starship, int which_spaceport) {
        int amt_loadable = 0;
        float my_float;
        if(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().refugees_storage > 0f) {
            // Example: 35000 refugees give 3.5, truncated to 3 slots, which leaves 5000 in storage
            // and removes 30000 people.
            my_float = (celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().refugees_storage / 10000.0f);
            if(my_float <= (float)starship_manager_link.starships[which_starship].cargo_slot_type_1_size) {
                amt_loadable = (int)my_float;
            }else {
                amt_loadable = starship_manager_link.starships[which_starship].cargo_slot_type_1_size;
            }
            // Loading stops when the count runs out or the empty slots do. Slots already holding
            // other cargo are skipped.
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] == Constants.cargo_type.cargo_empty && amt_loadable > 0) {
                    starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_type_refugees;
                    amt_loadable--;
                    // Each slot removes 10000 from both refugee storage and population. Delivery
                    // adds the same 10000 population at the other end.
                    celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().refugees_storage -= 10000f;
                    celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().population -= 10000;
                }
            }
        }
    }

    /// <summary>
    /// Loads food for the next leg in two stages: first from the company's hangar at the origin
    /// spaceport, then from the origin planetoid's storage. Both stages are limited by
    /// initial_max_amount_can_load, which comes from the pickup rule on the stop being left, and by
    /// the size of slot type 1. The rare resources, crystals, goods, machinery, raw materials,
    /// water and fuel loaders below repeat this structure with their own fields, slot types and
    /// factors.
    /// </summary>
    public void DepartingStarshipPickupCargoFood(int which_starship, int which_spaceport) {
        int amt_loadable = 0;
        float how_many_to_load = 0f;
        // 100000 remains the cap when the rule is neither pickup_none nor pickup_next_hop_demand,
        // so then only slot size and availability limit loading.
        float initial_max_amount_can_load = 100000f;
        // The loader treats current_stop_index_in_flight as the next stop and the route's previous
        // stop as the one being left. If that previous stop's planetoid is not the ship's origin,
        // nothing is loaded.
        int prev_stop = flight_manager_link.GetPreviousStopOnRoute(starship_manager_link.starships[which_starship].flight_assigned_to, starship_manager_link.starships[which_starship].current_stop_index_in_flight);
        int current_stop = starship_manager_link.starships[which_starship].current_stop_index_in_flight;

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].which_planetoid_id == starship_manager_link.starships[which_starship].current_origin_planetoid) {
            if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[0] == Constants.cargo_pickup_rules.pickup_none) {
                initial_max_amount_can_load = 0f;
            }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[0] == Constants.cargo_pickup_rules.pickup_next_hop_demand) {
                // pickup_next_hop_demand caps the food aboard at the next stop's weekly food usage
                // × 338 minus the food that stop already stores. Example: usage 2 and storage 300
                // give 676 - 300 = 376 before reputation.
                initial_max_amount_can_load = (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().food_weekly_usage * 338f) - celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().food_storage;

                // Scaled by the company's reputation at the next stop. Reputation 0.5 turns 376
                // into 188, and reputation 0 stops all food loading for that leg.
                initial_max_amount_can_load *= (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().local_company_reputation[starship_manager_link.starships[which_starship].owning_company]);
                // A next stop already storing more than its target gives a negative cap, which is
                // clamped to 0 so nothing loads.
                if(initial_max_amount_can_load < 0f) {
                    initial_max_amount_can_load = 0f;
                }
            }else {
            }

            float hangar_amt_avail;
            // Hangar stock belongs to this company at the origin's spaceport. The arrival
            // unloaders fill it under store_all and deliver_and_store.
            hangar_amt_avail = (float)spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_food];
            if(hangar_amt_avail > 0f) {
                int int_cast_hag;
                // First limit: no more than slot type 1 can hold in total, even when the hangar
                // has more.
                if(hangar_amt_avail <= (float)starship_manager_link.starships[which_starship].cargo_slot_type_1_size) {
                    int_cast_hag = (int)hangar_amt_avail;
                }else {
                    int_cast_hag = starship_manager_link.starships[which_starship].cargo_slot_type_1_size;
                }
                int calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_food);
                // Second limit: food already aboard plus this batch may not exceed the cap.
                // Example: a cap of 188, 50 aboard and 150 from the hangar make 200, so the batch
                // drops to 138. If more than the cap is already aboard, the batch goes negative
                // and the loop loads nothing.
                if(int_cast_hag + calc_total_loaded > initial_max_amount_can_load) {
                    int_cast_hag = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                // Fills empty slots in array order until the batch is used up. Slots holding
                // refugees or other cargo are passed over.
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] == Constants.cargo_type.cargo_empty && int_cast_hag > 0) {
                        starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_type_food;
                        int_cast_hag--;
                        // Each loaded unit is taken out of the company's hangar count.
                        spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_food]--;
                    }
                }
            }



            // Planetoid storage is used only when it holds food and its food demand_supply is
            // negative. The unloaders pay only while demand_supply is positive, so a negative
            // value stands for spare stock here.
            if(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().food_storage > 0f && celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().food_demand_supply < 0f) {
                // The planetoid offers the size of its surplus, limited to what it actually
                // stores. Example: demand_supply -120 with 80 stored offers 80.
                how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().food_demand_supply);
                if(how_many_to_load > celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().food_storage) {
                    how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().food_storage);
                }
                amt_loadable = 0;
                // Then limited to the size of slot type 1 and truncated to whole units.
                if(how_many_to_load <= starship_manager_link.starships[which_starship].cargo_slot_type_1_size) {
                    amt_loadable = (int)how_many_to_load;
                }else {
                    amt_loadable = starship_manager_link.starships[which_starship].cargo_slot_type_1_size;
                }
                // Recounted here so food just loaded from the hangar counts against the cap. With
                // 138 from the hangar, 50 already aboard and a cap of 188, nothing is left for
                // storage.
                int calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_food);
                if(amt_loadable + calc_total_loaded > initial_max_amount_can_load) {
                    amt_loadable = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                // Loading from storage fills whichever empty slots remain after the hangar stage.
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] == Constants.cargo_type.cargo_empty && amt_loadable > 0) {
                        starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_type_food;
                        amt_loadable--;
                        // Each unit loaded lowers the origin's food storage by one. Demand for
                        // that planetoid is recomputed only after all loaders finish.
                        celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().food_storage--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same two-stage loading as food for rare resources in slot type 1. The next-stop cap comes
    /// from rare weekly usage × 150 minus that stop's rare storage, scaled by reputation.
    /// </summary>
    public void DepartingStarshipPickupCargoRareResources(int which_starship, int which_spaceport) {
        int amt_loadable = 0;
        float how_many_to_load = 0f;
        float initial_max_amount_can_load = 100000f;
        int prev_stop = flight_manager_link.GetPreviousStopOnRoute(starship_manager_link.starships[which_starship].flight_assigned_to, starship_manager_link.starships[which_starship].current_stop_index_in_flight);
        int current_stop = starship_manager_link.starships[which_starship].current_stop_index_in_flight;

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].which_planetoid_id == starship_manager_link.starships[which_starship].current_origin_planetoid) {
            if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_rare_raw_materials] == Constants.cargo_pickup_rules.pickup_none) {
                initial_max_amount_can_load = 0f;
            }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_rare_raw_materials] == Constants.cargo_pickup_rules.pickup_next_hop_demand) {
                // Example: usage 1 and storage 50 give 100, which reputation 1 leaves at 100.
                initial_max_amount_can_load = (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().rare_resources_weekly_usage * 150f) - celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().rare_raw_materials_storage;

                initial_max_amount_can_load *= (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().local_company_reputation[starship_manager_link.starships[which_starship].owning_company]);
                if(initial_max_amount_can_load < 0f) {
                    initial_max_amount_can_load = 0f;
                }
            }else {
            }

            float hangar_amt_avail;
            // Company hangar stock of rare resources at the origin's spaceport.
            hangar_amt_avail = (float)spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_rare_raw_materials];
            if(hangar_amt_avail > 0f) {
                int int_cast_hag;
                int calc_total_loaded;
                if(hangar_amt_avail <= (float)starship_manager_link.starships[which_starship].cargo_slot_type_1_size) {
                    int_cast_hag = (int)hangar_amt_avail;
                }else {
                    int_cast_hag = starship_manager_link.starships[which_starship].cargo_slot_type_1_size;
                }
                // Counts what is already aboard so the hangar batch respects the cap.
                calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_rare_raw_materials);
                if(int_cast_hag + calc_total_loaded > initial_max_amount_can_load) {
                    int_cast_hag = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] == Constants.cargo_type.cargo_empty && int_cast_hag > 0) {
                        starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_type_rare_raw_materials;
                        int_cast_hag--;
                        spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_rare_raw_materials]--;
                    }
                }
            }

            // Loads from storage only when rare demand_supply is below zero.
            if(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().rare_raw_materials_storage > 0f && celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().rare_resources_demand_supply < 0f) {
                how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().rare_resources_demand_supply);
                if(how_many_to_load > celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().rare_raw_materials_storage) {
                    how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().rare_raw_materials_storage);
                }
                amt_loadable = 0;
                if(how_many_to_load <= starship_manager_link.starships[which_starship].cargo_slot_type_1_size) {
                    amt_loadable = (int)how_many_to_load;
                }else {
                    amt_loadable = starship_manager_link.starships[which_starship].cargo_slot_type_1_size;
                }
                // Recounted after the hangar stage so both stages share one cap.
                int calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_rare_raw_materials);
                if(amt_loadable + calc_total_loaded > initial_max_amount_can_load) {
                    amt_loadable = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] == Constants.cargo_type.cargo_empty && amt_loadable > 0) {
                        starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_type_rare_raw_materials;
                        amt_loadable--;
                        celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().rare_raw_materials_storage--;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Same two stages for dilithium crystals in slot type 3, sized by cargo_slot_type_3_size. The
    /// next-stop cap is crystal weekly usage × 50 minus that stop's crystal storage, times
    /// reputation.
    /// </summary>
    public void DepartingStarshipPickupCargoDilithiumCrystals(int which_starship, int which_spaceport) {
        int amt_loadable = 0;
        float how_many_to_load = 0f;
        float initial_max_amount_can_load = 100000f;
        int prev_stop = flight_manager_link.GetPreviousStopOnRoute(starship_manager_link.starships[which_starship].flight_assigned_to, starship_manager_link.starships[which_starship].current_stop_index_in_flight);
        int current_stop = starship_manager_link.starships[which_starship].current_stop_index_in_flight;

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].which_planetoid_id == starship_manager_link.starships[which_starship].current_origin_planetoid) {
            if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_dilithium_crystals] == Constants.cargo_pickup_rules.pickup_none) {
                initial_max_amount_can_load = 0f;
            }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_dilithium_crystals] == Constants.cargo_pickup_rules.pickup_next_hop_demand) {
                // Example: usage 2 and storage 40 give 100 - 40 = 60, which reputation 0.5 turns
                // into 30.
                initial_max_amount_can_load = (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().dilithium_crystal_weekly_usage * 50f) - celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().dilithium_crystal_storage;

                initial_max_amount_can_load *= (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().local_company_reputation[starship_manager_link.starships[which_starship].owning_company]);
                if(initial_max_amount_can_load < 0f) {
                    initial_max_amount_can_load = 0f;
                }
            }else {
            }

            float hangar_amt_avail;
            hangar_amt_avail = (float)spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_dilithium_crystals];
            if(hangar_amt_avail > 0f) {
                int int_cast_hag;
                int calc_total_loaded;
                // Crystals use slot type 3's size, not slot type 1's.
                if(hangar_amt_avail <= (float)starship_manager_link.starships[which_starship].cargo_slot_type_3_size) {
                    int_cast_hag = (int)hangar_amt_avail;
                }else {
                    int_cast_hag = starship_manager_link.starships[which_starship].cargo_slot_type_3_size;
                }
                // Crystals loaded earlier in this call, or left aboard from earlier legs, count
                // against the cap.
                calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_dilithium_crystals);
                if(int_cast_hag + calc_total_loaded > initial_max_amount_can_load) {
                    int_cast_hag = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_3_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_3_containing[i] == Constants.cargo_type.cargo_empty && int_cast_hag > 0) {
                        starship_manager_link.starships[which_starship].slot_type_3_containing[i] = Constants.cargo_type.cargo_type_dilithium_crystals;
                        int_cast_hag--;
                        spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_dilithium_crystals]--;
                    }
                }
            }


            // Storage loading needs crystals in storage and a negative crystal demand_supply.
            if(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().dilithium_crystal_storage > 0f && celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().dilithium_crystal_demand_supply < 0f) {
                how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().dilithium_crystal_demand_supply);
                if(how_many_to_load > celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().dilithium_crystal_storage) {
                    how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().dilithium_crystal_storage);
                }
                amt_loadable = 0;
                if(how_many_to_load <= starship_manager_link.starships[which_starship].cargo_slot_type_3_size) {
                    amt_loadable = (int)how_many_to_load;
                }else {
                    amt_loadable = starship_manager_link.starships[which_starship].cargo_slot_type_3_size;
                }
                // Recount after the hangar stage.
                int calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_dilithium_crystals);
                if(amt_loadable + calc_total_loaded > initial_max_amount_can_load) {
                    amt_loadable = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_3_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_3_containing[i] == Constants.cargo_type.cargo_empty && amt_loadable > 0) {
                        starship_manager_link.starships[which_starship].slot_type_3_containing[i] = Constants.cargo_type.cargo_type_dilithium_crystals;
                        amt_loadable--;
                        celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().dilithium_crystal_storage--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same two stages for consumer goods in slot type 1. The next-stop cap is goods weekly usage ×
    /// 350 minus that stop's goods storage, times reputation.
    /// </summary>
    public void DepartingStarshipPickupCargoConsumerGoods(int which_starship, int which_spaceport) {
        int amt_loadable = 0;
        float how_many_to_load = 0f;
        float initial_max_amount_can_load = 100000f;
        int prev_stop = flight_manager_link.GetPreviousStopOnRoute(starship_manager_link.starships[which_starship].flight_assigned_to, starship_manager_link.starships[which_starship].current_stop_index_in_flight);
        int current_stop = starship_manager_link.starships[which_starship].current_stop_index_in_flight;

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].which_planetoid_id == starship_manager_link.starships[which_starship].current_origin_planetoid) {
            if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_consumer_goods] == Constants.cargo_pickup_rules.pickup_none) {
                initial_max_amount_can_load = 0f;
            }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_consumer_goods] == Constants.cargo_pickup_rules.pickup_next_hop_demand) {
                // Example: usage 1 and storage 200 give 350 - 200 = 150 before reputation.
                initial_max_amount_can_load = (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().consumer_goods_weekly_usage * 350f) - celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().consumer_goods_storage;

                initial_max_amount_can_load *= (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().local_company_reputation[starship_manager_link.starships[which_starship].owning_company]);
                if(initial_max_amount_can_load < 0f) {
                    initial_max_amount_can_load = 0f;
                }
            }else {
            }

            float hangar_amt_avail;
            hangar_amt_avail = (float)spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_consumer_goods];
            if(hangar_amt_avail > 0f) {
                int int_cast_hag;
                int calc_total_loaded;
                if(hangar_amt_avail <= (float)starship_manager_link.starships[which_starship].cargo_slot_type_1_size) {
                    int_cast_hag = (int)hangar_amt_avail;
                }else {
                    int_cast_hag = starship_manager_link.starships[which_starship].cargo_slot_type_1_size;
                }
                // Counts goods aboard. Slot type 1 space left after refugees, food and rare
                // resources is all that remains for goods.
                calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_consumer_goods);
                if(int_cast_hag + calc_total_loaded > initial_max_amount_can_load) {
                    int_cast_hag = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] == Constants.cargo_type.cargo_empty && int_cast_hag > 0) {
                        starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_type_consumer_goods;
                        int_cast_hag--;
                        spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_consumer_goods]--;
                    }
                }
            }


            // Storage loading needs goods in storage and a negative goods demand_supply.
            if(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().consumer_goods_storage > 0f && celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().goods_demand_supply < 0f) {
                how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().goods_demand_supply);
                if(how_many_to_load > celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().consumer_goods_storage) {
                    how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().consumer_goods_storage);
                }
                amt_loadable = 0;
                if(how_many_to_load <= starship_manager_link.starships[which_starship].cargo_slot_type_1_size) {
                    amt_loadable = (int)how_many_to_load;
                }else {
                    amt_loadable = starship_manager_link.starships[which_starship].cargo_slot_type_1_size;
                }
                // Recount after the hangar stage.
                int calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_consumer_goods);
                if(amt_loadable + calc_total_loaded > initial_max_amount_can_load) {
                    amt_loadable = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] == Constants.cargo_type.cargo_empty && amt_loadable > 0) {
                        starship_manager_link.starships[which_starship].slot_type_1_containing[i] = Constants.cargo_type.cargo_type_consumer_goods;
                        amt_loadable--;
                        celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().consumer_goods_storage--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same two stages for machinery in slot type 2. Here the next-stop cap is not a usage target:
    /// it is the negated machinery demand_supply of that stop, times reputation.
    /// </summary>
    public void DepartingStarshipPickupCargoMachinery(int which_starship, int which_spaceport) {
        int amt_loadable = 0;
        float how_many_to_load = 0f;
        float initial_max_amount_can_load = 100000f;
        int prev_stop = flight_manager_link.GetPreviousStopOnRoute(starship_manager_link.starships[which_starship].flight_assigned_to, starship_manager_link.starships[which_starship].current_stop_index_in_flight);
        int current_stop = starship_manager_link.starships[which_starship].current_stop_index_in_flight;

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].which_planetoid_id == starship_manager_link.starships[which_starship].current_origin_planetoid) {
            if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_machinery] == Constants.cargo_pickup_rules.pickup_none) {
                initial_max_amount_can_load = 0f;
            }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_machinery] == Constants.cargo_pickup_rules.pickup_next_hop_demand) {
                // Example: demand_supply -20 at the next stop with reputation 0.5 gives a cap of
                // 10.
                initial_max_amount_can_load = -1f * (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().machinery_demand_supply);

                initial_max_amount_can_load *= (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().local_company_reputation[starship_manager_link.starships[which_starship].owning_company]);
                if(initial_max_amount_can_load < 0f) {
                    initial_max_amount_can_load = 0f;
                }
            }else {
            }

            float hangar_amt_avail;
            hangar_amt_avail = (float)spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_machinery];
            if(hangar_amt_avail > 0f) {
                int int_cast_hag;
                int calc_total_loaded;
                // Machinery uses slot type 2's size.
                if(hangar_amt_avail <= (float)starship_manager_link.starships[which_starship].cargo_slot_type_2_size) {
                    int_cast_hag = (int)hangar_amt_avail;
                }else {
                    int_cast_hag = starship_manager_link.starships[which_starship].cargo_slot_type_2_size;
                }
                calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_machinery);
                if(int_cast_hag + calc_total_loaded > initial_max_amount_can_load) {
                    int_cast_hag = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_2_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_2_containing[i] == Constants.cargo_type.cargo_empty && int_cast_hag > 0) {
                        starship_manager_link.starships[which_starship].slot_type_2_containing[i] = Constants.cargo_type.cargo_type_machinery;
                        int_cast_hag--;
                        spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_machinery]--;
                    }
                }
            }


            // Storage loading needs machinery in storage and a negative machinery demand_supply at
            // the origin.
            if(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().machinery_storage > 0f && celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().machinery_demand_supply < 0f) {
                how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().machinery_demand_supply);
                if(how_many_to_load > celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().machinery_storage) {
                    how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().machinery_storage);
                }
                amt_loadable = 0;
                if(how_many_to_load <= starship_manager_link.starships[which_starship].cargo_slot_type_2_size) {
                    amt_loadable = (int)how_many_to_load;
                }else {
                    amt_loadable = starship_manager_link.starships[which_starship].cargo_slot_type_2_size;
                }
                // Recount after the hangar stage.
                int calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_machinery);
                if(amt_loadable + calc_total_loaded > initial_max_amount_can_load) {
                    amt_loadable = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_2_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_2_containing[i] == Constants.cargo_type.cargo_empty && amt_loadable > 0) {
                        starship_manager_link.starships[which_starship].slot_type_2_containing[i] = Constants.cargo_type.cargo_type_machinery;
                        amt_loadable--;
                        celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().machinery_storage--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same two stages for raw materials in slot type 3. The next-stop cap is raw weekly usage ×
    /// 103 minus that stop's raw storage, times reputation.
    /// </summary>
    public void DepartingStarshipPickupCargoRawMaterials(int which_starship, int which_spaceport) {
        int amt_loadable = 0;
        float how_many_to_load = 0f;
        float initial_max_amount_can_load = 100000f;
        int prev_stop = flight_manager_link.GetPreviousStopOnRoute(starship_manager_link.starships[which_starship].flight_assigned_to, starship_manager_link.starships[which_starship].current_stop_index_in_flight);
        int current_stop = starship_manager_link.starships[which_starship].current_stop_index_in_flight;

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].which_planetoid_id == starship_manager_link.starships[which_starship].current_origin_planetoid) {
            if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_raw_materials] == Constants.cargo_pickup_rules.pickup_none) {
                initial_max_amount_can_load = 0f;
            }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_raw_materials] == Constants.cargo_pickup_rules.pickup_next_hop_demand) {
                // Example: usage 3 and storage 100 give 309 - 100 = 209 before reputation.
                initial_max_amount_can_load = (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().raw_materials_weekly_usage * 103f) - celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().raw_material_storage;

                initial_max_amount_can_load *= (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().local_company_reputation[starship_manager_link.starships[which_starship].owning_company]);
                if(initial_max_amount_can_load < 0f) {
                    initial_max_amount_can_load = 0f;
                }
            }else {
            }

            float hangar_amt_avail;
            hangar_amt_avail = (float)spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_raw_materials];
            if(hangar_amt_avail > 0f) {
                int int_cast_hag;
                int calc_total_loaded;
                // Raw materials use slot type 3's size. Crystals were loaded earlier in the same
                // call and may already hold some of those slots.
                if(hangar_amt_avail <= (float)starship_manager_link.starships[which_starship].cargo_slot_type_3_size) {
                    int_cast_hag = (int)hangar_amt_avail;
                }else {
                    int_cast_hag = starship_manager_link.starships[which_starship].cargo_slot_type_3_size;
                }
                calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_raw_materials);
                if(int_cast_hag + calc_total_loaded > initial_max_amount_can_load) {
                    int_cast_hag = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_3_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_3_containing[i] == Constants.cargo_type.cargo_empty && int_cast_hag > 0) {
                        starship_manager_link.starships[which_starship].slot_type_3_containing[i] = Constants.cargo_type.cargo_type_raw_materials;
                        int_cast_hag--;
                        spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_raw_materials]--;
                    }
                }
            }


            // Storage loading needs raw materials in storage and a negative raw demand_supply.
            if(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().raw_material_storage > 0f && celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().raw_materials_demand_supply < 0f) {
                how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().raw_materials_demand_supply);
                if(how_many_to_load > celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().raw_material_storage) {
                    how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().raw_material_storage);
                }
                amt_loadable = 0;
                if(how_many_to_load <= starship_manager_link.starships[which_starship].cargo_slot_type_3_size) {
                    amt_loadable = (int)how_many_to_load;
                }else {
                    amt_loadable = starship_manager_link.starships[which_starship].cargo_slot_type_3_size;
                }
                // Recount after the hangar stage.
                int calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_raw_materials);
                if(amt_loadable + calc_total_loaded > initial_max_amount_can_load) {
                    amt_loadable = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_3_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_3_containing[i] == Constants.cargo_type.cargo_empty && amt_loadable > 0) {
                        starship_manager_link.starships[which_starship].slot_type_3_containing[i] = Constants.cargo_type.cargo_type_raw_materials;
                        amt_loadable--;
                        celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().raw_material_storage--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same two stages for water in slot type 4. The next-stop cap is water weekly usage × 338
    /// minus that stop's water storage, times reputation.
    /// </summary>
    public void DepartingStarshipPickupCargoWater(int which_starship, int which_spaceport) {
        int amt_loadable = 0;
        float how_many_to_load = 0f;
        float initial_max_amount_can_load = 100000f;
        int prev_stop = flight_manager_link.GetPreviousStopOnRoute(starship_manager_link.starships[which_starship].flight_assigned_to, starship_manager_link.starships[which_starship].current_stop_index_in_flight);
        int current_stop = starship_manager_link.starships[which_starship].current_stop_index_in_flight;

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].which_planetoid_id == starship_manager_link.starships[which_starship].current_origin_planetoid) {
            if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_water] == Constants.cargo_pickup_rules.pickup_none) {
                initial_max_amount_can_load = 0f;
            }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_water] == Constants.cargo_pickup_rules.pickup_next_hop_demand) {
                // Example: usage 1 and storage 138 give 338 - 138 = 200 before reputation.
                initial_max_amount_can_load = (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().water_weekly_usage * 338f) - celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().water_storage;

                initial_max_amount_can_load *= (celestial_object_manager_link.celestial_objects[flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[current_stop].which_planetoid_id].GetComponent<Planetoid>().local_company_reputation[starship_manager_link.starships[which_starship].owning_company]);
                if(initial_max_amount_can_load < 0f) {
                    initial_max_amount_can_load = 0f;
                }
            }else {
            }

            float hangar_amt_avail;
            hangar_amt_avail = (float)spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_water];
            if(hangar_amt_avail > 0f) {
                int int_cast_hag;
                int calc_total_loaded;
                // Water uses slot type 4's size. Water loads before fuel, so it claims slot type 4
                // first.
                if(hangar_amt_avail <= (float)starship_manager_link.starships[which_starship].cargo_slot_type_4_size) {
                    int_cast_hag = (int)hangar_amt_avail;
                }else {
                    int_cast_hag = starship_manager_link.starships[which_starship].cargo_slot_type_4_size;
                }
                calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_water);
                if(int_cast_hag + calc_total_loaded > initial_max_amount_can_load) {
                    int_cast_hag = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_4_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_4_containing[i] == Constants.cargo_type.cargo_empty && int_cast_hag > 0) {
                        starship_manager_link.starships[which_starship].slot_type_4_containing[i] = Constants.cargo_type.cargo_type_water;
                        int_cast_hag--;
                        spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_water]--;
                    }
                }
            }



            // Storage loading needs water in storage and a negative water demand_supply.
            if(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().water_storage > 0f && celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().water_demand_supply < 0f) {
                how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().water_demand_supply);
                if(how_many_to_load > celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().water_storage) {
                    how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().water_storage);
                }
                amt_loadable = 0;
                if(how_many_to_load <= starship_manager_link.starships[which_starship].cargo_slot_type_4_size) {
                    amt_loadable = (int)how_many_to_load;
                }else {
                    amt_loadable = starship_manager_link.starships[which_starship].cargo_slot_type_4_size;
                }
                // Recount after the hangar stage.
                int calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_water);
                if(amt_loadable + calc_total_loaded > initial_max_amount_can_load) {
                    amt_loadable = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_4_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_4_containing[i] == Constants.cargo_type.cargo_empty && amt_loadable > 0) {
                        starship_manager_link.starships[which_starship].slot_type_4_containing[i] = Constants.cargo_type.cargo_type_water;
                        amt_loadable--;
                        celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().water_storage--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same two stages for dilithium fuel in slot type 4, except that pickup_next_hop_demand sets
    /// the cap to 0. Fuel therefore loads only under a rule other than pickup_none and
    /// pickup_next_hop_demand, where the 100000 default applies.
    /// </summary>
    public void DepartingStarshipPickupCargoDilithiumFuel(int which_starship, int which_spaceport) {
        int amt_loadable = 0;
        float how_many_to_load = 0f;
        float initial_max_amount_can_load = 100000f;
        int prev_stop = flight_manager_link.GetPreviousStopOnRoute(starship_manager_link.starships[which_starship].flight_assigned_to, starship_manager_link.starships[which_starship].current_stop_index_in_flight);
        int current_stop = starship_manager_link.starships[which_starship].current_stop_index_in_flight;

        if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].which_planetoid_id == starship_manager_link.starships[which_starship].current_origin_planetoid) {
            if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_dilithium_fuel] == Constants.cargo_pickup_rules.pickup_none) {
                initial_max_amount_can_load = 0f;
            }else if(flight_manager_link.flights[starship_manager_link.starships[which_starship].flight_assigned_to].planetoid_stops_for_this_flight[prev_stop].cargo_pickup_rules[(int)Constants.cargo_type.cargo_type_dilithium_fuel] == Constants.cargo_pickup_rules.pickup_next_hop_demand) {
                initial_max_amount_can_load = 0f;
            }else {
            }

            float hangar_amt_avail;
            hangar_amt_avail = (float)spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_dilithium_fuel];
            if(hangar_amt_avail > 0f) {
                int int_cast_hag;
                int calc_total_loaded;
                if(hangar_amt_avail <= (float)starship_manager_link.starships[which_starship].cargo_slot_type_4_size) {
                    int_cast_hag = (int)hangar_amt_avail;
                }else {
                    int_cast_hag = starship_manager_link.starships[which_starship].cargo_slot_type_4_size;
                }
                calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_dilithium_fuel);
                // With a cap of 0 the batch becomes minus the fuel already aboard, so the loop
                // loads nothing.
                if(int_cast_hag + calc_total_loaded > initial_max_amount_can_load) {
                    int_cast_hag = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_4_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_4_containing[i] == Constants.cargo_type.cargo_empty && int_cast_hag > 0) {
                        starship_manager_link.starships[which_starship].slot_type_4_containing[i] = Constants.cargo_type.cargo_type_dilithium_fuel;
                        int_cast_hag--;
                        spaceport_manager_link.spaceports[celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().spaceport_id].spaceport_hangars[starship_manager_link.starships[which_starship].owning_company, (int)Constants.cargo_type.cargo_type_dilithium_fuel]--;
                    }
                }
            }




            // Storage loading reads dilithium_fuel_supply rather than a demand_supply field, again
            // requiring a negative value.
            if(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().dilithium_fuel_storage > 0f && celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().dilithium_fuel_supply < 0f) {
                how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().dilithium_fuel_supply);
                if(how_many_to_load > celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().dilithium_fuel_storage) {
                    how_many_to_load = Mathf.Abs(celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().dilithium_fuel_storage);
                }
                amt_loadable = 0;
                if(how_many_to_load <= starship_manager_link.starships[which_starship].cargo_slot_type_4_size) {
                    amt_loadable = (int)how_many_to_load;
                }else {
                    amt_loadable = starship_manager_link.starships[which_starship].cargo_slot_type_4_size;
                }
                // Recount after the hangar stage.
                int calc_total_loaded = AmountOfCargoTypeLoadedOntoShip(which_starship, Constants.cargo_type.cargo_type_dilithium_fuel);
                if(amt_loadable + calc_total_loaded > initial_max_amount_can_load) {
                    amt_loadable = (int)initial_max_amount_can_load - calc_total_loaded;
                }
                for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_4_containing.Length; i++) {
                    if(starship_manager_link.starships[which_starship].slot_type_4_containing[i] == Constants.cargo_type.cargo_empty && amt_loadable > 0) {
                        starship_manager_link.starships[which_starship].slot_type_4_containing[i] = Constants.cargo_type.cargo_type_dilithium_fuel;
                        amt_loadable--;
                        celestial_object_manager_link.celestial_objects[starship_manager_link.starships[which_starship].current_origin_planetoid].GetComponent<Planetoid>().dilithium_fuel_storage--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Offers seats to each active passenger waiting at the spaceport's host planetoid, trying
    /// first class, then business, then coach. A passenger is loaded into the first class for which
    /// DoesFlightAndSeatingTypeGoToIntendedDestinationAndMeetPassengerRequirements returns a
    /// positive fare. That fare is deducted from the passenger's willing_to_pay_limit. Each
    /// passenger takes at most one seat per call, and loaded passengers leave the waiting list.
    /// </summary>
    public void DepartingStarshipPickupPassengers(int which_starship, int which_spaceport) {
        // The planetoid is the spaceport's host, the same list the arrival methods add
        // transferring passengers to.
        Planetoid my_planetoid = celestial_object_manager_link.celestial_objects[spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host].GetComponent<Planetoid>();

        float this_plan_pass_max_price = 0f;
        float this_plan_pass_max_lux = 0f;

        bool loaded_passenger = false;

        float calc_returned_fare = -5f;

        // Ships with no seats in any class skip passenger loading entirely.
        if(starship_manager_link.starships[which_starship].seating_slot_type_5_size > 0 || starship_manager_link.starships[which_starship].seating_slot_type_6_size > 0 || starship_manager_link.starships[which_starship].seating_slot_type_7_size > 0) {
            if(my_planetoid.passengers_waiting.Count > 0) {
                for(int p = 0; p < my_planetoid.passengers_waiting.Count; p++) {
                    // Inactive passengers stay on the list but are passed over.
                    if(passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].passenger_is_active == true) {
                        this_plan_pass_max_price = passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].willing_to_pay_limit / 500f * (simulation_master_link.current_date - passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].waiting_start_day) + passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].willing_to_pay_limit;

                        this_plan_pass_max_lux = passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].desired_luxury_level - passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].desired_luxury_level / 300f * (simulation_master_link.current_date - passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].waiting_start_day);

                        loaded_passenger = false;
                        // Recorded so the loop can tell afterwards whether this passenger was
                        // removed from the list.
                        int waiting_count_before = my_planetoid.passengers_waiting.Count;

                        // First class is offered before business and coach, so a passenger who
                        // passes the check for several classes is seated in first class.
                        if(starship_manager_link.starships[which_starship].seating_slot_type_7_size > 0 && !loaded_passenger) {
                            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_7_passengers.Length; i++) {
                                if(starship_manager_link.starships[which_starship].slot_type_7_passengers[i] == -5 && !loaded_passenger) {
                                    calc_returned_fare = -5f;
                                    // The last argument is the ticket price index for the class: 9
                                    // for first class, 8 for business and 7 for coach. These match
                                    // the indexes used when fares are collected on arrival.
                                    calc_returned_fare = flight_manager_link.DoesFlightAndSeatingTypeGoToIntendedDestinationAndMeetPassengerRequirements(which_starship, passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].final_destination_planetoid_id, which_spaceport, passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].willing_to_pay_limit, passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].desired_luxury_level, 9);
                                    //if the passenger wants to leave, load up!
                                    if(calc_returned_fare > 0f) {
                                        // The reduced limit carries over, so later checks for this
                                        // passenger see less money to spend.
                                        passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].willing_to_pay_limit -= calc_returned_fare;
                                        // Loading removes entry p from the list that this loop is
                                        // walking, so the index is stepped back below when the
                                        // list shrinks.
                                        LoadPassengerOntoShip(which_starship, my_planetoid.passengers_waiting[p], spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host, p, 7);
                                        // The flag stops the remaining free seats in this class,
                                        // and the lower classes, from loading the same passenger
                                        // again.
                                        loaded_passenger = true;
                                    }
                                }
                            }
                        }

                        // Business seats are tried only if no first class seat took the passenger.
                        if(starship_manager_link.starships[which_starship].seating_slot_type_6_size > 0 && !loaded_passenger) {
                            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_6_passengers.Length; i++) {
                                if(starship_manager_link.starships[which_starship].slot_type_6_passengers[i] == -5 && !loaded_passenger) {
                                    calc_returned_fare = -5f;
                                    calc_returned_fare = flight_manager_link.DoesFlightAndSeatingTypeGoToIntendedDestinationAndMeetPassengerRequirements(which_starship, passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].final_destination_planetoid_id, which_spaceport, passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].willing_to_pay_limit, passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].desired_luxury_level, 8);
                                    //if the passenger wants to leave, load up!
                                    if(calc_returned_fare > 0f) {
                                        passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].willing_to_pay_limit -= calc_returned_fare;
                                        LoadPassengerOntoShip(which_starship, my_planetoid.passengers_waiting[p], spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host, p, 6);
                                        loaded_passenger = true;
                                    }
                                }
                            }
                        }

                        // Coach is tried last, only if neither higher class seated the passenger.
                        if(starship_manager_link.starships[which_starship].seating_slot_type_5_size > 0 && !loaded_passenger) {
                            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_5_passengers.Length; i++) {
                                if(starship_manager_link.starships[which_starship].slot_type_5_passengers[i] == -5 && !loaded_passenger) {
                                    calc_returned_fare = -5f;
                                    calc_returned_fare = flight_manager_link.DoesFlightAndSeatingTypeGoToIntendedDestinationAndMeetPassengerRequirements(which_starship, passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].final_destination_planetoid_id, which_spaceport, passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].willing_to_pay_limit, passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].desired_luxury_level, 7);
                                    //if the passenger wants to leave, load up!
                                    if(calc_returned_fare > 0f) {
                                        passenger_manager_link.passengers[my_planetoid.passengers_waiting[p]].willing_to_pay_limit -= calc_returned_fare;
                                        LoadPassengerOntoShip(which_starship, my_planetoid.passengers_waiting[p], spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host, p, 5);
                                        loaded_passenger = true;
                                    }
                                }
                            }
                        }

                        // After RemoveAt the next passenger has shifted into index p. Stepping
                        // back lets the loop's p++ return to that index rather than skip the
                        // passenger.
                        if(my_planetoid.passengers_waiting.Count < waiting_count_before) {
                            p--;
                        }

                    }
                }
            }
        }

    }

    /// <summary>
    /// Puts a passenger in the first free seat of the given class (5 coach, 6 business, 7 first
    /// class). It removes the entry at the given index from that planetoid's waiting list and
    /// lowers the planetoid's population by 5000. The caller must pass the index the passenger
    /// currently has in passengers_waiting, or the wrong entry is removed. If the class has no free
    /// seat, nothing changes.
    /// </summary>
    public void LoadPassengerOntoShip(int which_starship, int which_passenger, int which_planetoid_currently_on, int passenger_waiting_on_planetoid_index, int seating_type) {
        bool added = false;
        if(seating_type == 5) {
            // The loop bound is the class's seating size, not the seat array's length. The flag
            // limits it to one placement.
            for(int i = 0; i < starship_manager_link.starships[which_starship].seating_slot_type_5_size; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_5_passengers[i] == -5 && !added) {
                    starship_manager_link.starships[which_starship].slot_type_5_passengers[i] = which_passenger;
                    // RemoveAt shifts later entries down by one, which is why
                    // DepartingStarshipPickupPassengers steps its index back.
                    celestial_object_manager_link.celestial_objects[which_planetoid_currently_on].GetComponent<Planetoid>().passengers_waiting.RemoveAt(passenger_waiting_on_planetoid_index);
                    added = true;
                    celestial_object_manager_link.celestial_objects[which_planetoid_currently_on].GetComponent<Planetoid>().population -= 5000;
                }
            }
        }else if(seating_type == 6) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].seating_slot_type_6_size; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_6_passengers[i] == -5 && !added) {
                    starship_manager_link.starships[which_starship].slot_type_6_passengers[i] = which_passenger;
                    celestial_object_manager_link.celestial_objects[which_planetoid_currently_on].GetComponent<Planetoid>().passengers_waiting.RemoveAt(passenger_waiting_on_planetoid_index);
                    added = true;
                    celestial_object_manager_link.celestial_objects[which_planetoid_currently_on].GetComponent<Planetoid>().population -= 5000;
                }
            }
        }else if(seating_type == 7) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].seating_slot_type_7_size; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_7_passengers[i] == -5 && !added) {
                    starship_manager_link.starships[which_starship].slot_type_7_passengers[i] = which_passenger;
                    celestial_object_manager_link.celestial_objects[which_planetoid_currently_on].GetComponent<Planetoid>().passengers_waiting.RemoveAt(passenger_waiting_on_planetoid_index);
                    added = true;
                    celestial_object_manager_link.celestial_objects[which_planetoid_currently_on].GetComponent<Planetoid>().population -= 5000;
                }
            }
        }else {
            // Any other seat type only logs an error, and the passenger stays on the waiting list.
            Debug.LogError("ERROR 82wh3k2");
        }

    }

    /// <summary>
    /// Counts how many slots hold one cargo type, searching only the slot array that type uses.
    /// Refugees, food, rare resources and consumer goods live in slot type 1, water and dilithium
    /// fuel in type 4, machinery in type 2, and raw materials and crystals in type 3. Passenger
    /// types and any other value return 0. Moving a type to another array needs a change here too,
    /// or delivery would see none of it aboard.
    /// </summary>
    private int AmountOfCargoTypeLoadedOntoShip(int which_starship, Constants.cargo_type cargo_type) {
        int amt_loaded = 0;
        if(cargo_type == Constants.cargo_type.cargo_type_refugees || cargo_type == Constants.cargo_type.cargo_type_food || cargo_type == Constants.cargo_type.cargo_type_rare_raw_materials || cargo_type == Constants.cargo_type.cargo_type_consumer_goods) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] == cargo_type) {
                    amt_loaded++;
                }
            }
        }else if(cargo_type == Constants.cargo_type.cargo_type_water || cargo_type == Constants.cargo_type.cargo_type_dilithium_fuel) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_4_containing.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_4_containing[i] == cargo_type) {
                    amt_loaded++;
                }
            }
        }else if(cargo_type == Constants.cargo_type.cargo_type_machinery) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_2_containing.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_2_containing[i] == cargo_type) {
                    amt_loaded++;
                }
            }
        }else if(cargo_type == Constants.cargo_type.cargo_type_raw_materials || cargo_type == Constants.cargo_type.cargo_type_dilithium_crystals) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_3_containing.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_3_containing[i] == cargo_type) {
                    amt_loaded++;
                }
            }
        }else if(cargo_type == Constants.cargo_type.cargo_empty) {
            // cargo_empty returns 0 rather than counting free slots.
            // AmountOfCargoInSlotTypeLoadedOntoShip gives occupancy instead.
            return 0;
        }
        return amt_loaded;
    }

    /// <summary>
    /// Counts occupied positions in one array. Cargo slots 1 to 4 count anything other than
    /// cargo_empty, and seat arrays 5 to 7 count anything other than -5.
    /// </summary>
    public int AmountOfCargoInSlotTypeLoadedOntoShip(int which_starship, int which_slot_type) {
        int amt_loaded = 0;
        if(which_slot_type == 1) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_1_containing.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_1_containing[i] != Constants.cargo_type.cargo_empty) {
                    amt_loaded++;
                }
            }
        }else if(which_slot_type == 2) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_2_containing.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_2_containing[i] != Constants.cargo_type.cargo_empty) {
                    amt_loaded++;
                }
            }
        }else if(which_slot_type == 3) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_3_containing.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_3_containing[i] != Constants.cargo_type.cargo_empty) {
                    amt_loaded++;
                }
            }
        }else if(which_slot_type == 4) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_4_containing.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_4_containing[i] != Constants.cargo_type.cargo_empty) {
                    amt_loaded++;
                }
            }
        }else if(which_slot_type == 5) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_5_passengers.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_5_passengers[i] != -5) {
                    amt_loaded++;
                }
            }
        }else if(which_slot_type == 6) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_6_passengers.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_6_passengers[i] != -5) {
                    amt_loaded++;
                }
            }
        }else if(which_slot_type == 7) {
            for(int i = 0; i < starship_manager_link.starships[which_starship].slot_type_7_passengers.Length; i++) {
                if(starship_manager_link.starships[which_starship].slot_type_7_passengers[i] != -5) {
                    amt_loaded++;
                }
            }
        }
        // Any slot number outside 1 to 7 returns 0.
        return amt_loaded;
    }

    /// <summary>
    /// Fares under 1 are dropped to 0 before any boost. Planets below 10000 people get the full
    /// boost factor. Between 10000 and the threshold, the factor falls linearly toward 1 at the
    /// threshold, so the fare meets the unboosted fare there.
    /// </summary>
    public float ReturnFareAdjustedByLowPopulationBoost(float base_fare_collected, int which_planetoid_id) {
        // Worked example, supposing MAX_POPULATION_FOR_SMALL_POP_FARE_BOOST were 100000 and
        // MAX_SMALL_POPULATION_FARE_BOOST were 2. A fare of 50 at 50000 people becomes 50 × (1 +
        // 50000 × 1 / 100000) = 75. At 5000 people it becomes 100, and at 100000 or more it stays
        // 50.
        float to_return = base_fare_collected;

        // The cutoff is checked on the unboosted fare, so a fare of 0.9 returns 0 even on a tiny
        // planetoid where the boost would lift it above 1.
        if(base_fare_collected < 1f) {
            return 0f;
        }

        if(celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().population >= Constants.MAX_POPULATION_FOR_SMALL_POP_FARE_BOOST) {
            return to_return;
        }else {
            // At exactly 10000 people the linear branch gives 1 + (threshold - 10000)(boost -
            // 1)/threshold. That is slightly below the full boost, so the factor steps at this
            // population.
            if(celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().population < 10000) {
                return to_return * Constants.MAX_SMALL_POPULATION_FARE_BOOST;
            }else {
                // The slope divides by the threshold constant, not by the distance from 10000 to
                // the threshold.
                return base_fare_collected * (1f + (Constants.MAX_POPULATION_FOR_SMALL_POP_FARE_BOOST - celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().population) * (Constants.MAX_SMALL_POPULATION_FARE_BOOST - 1f) / Constants.MAX_POPULATION_FOR_SMALL_POP_FARE_BOOST);
            }
        }
    }

    /// <summary>
    /// Raises a positive demand_supply on planetoids whose population is below a threshold scaled
    /// by how hard they are to live on. The threshold is
    /// MAX_POPULATION_FOR_SMALL_POP_VITALS_DEMAND_BOOST × (1 - habitibility × water_availability).
    /// A habitable, well-watered planetoid therefore gets a low threshold and little boost.
    /// </summary>
    public float ReturnDemandAdjustedByLowPopulationVitalsDemandBoost(float base_demand_supply, int which_planetoid_id) {
        float to_return = base_demand_supply;
        // Zero or negative values, which the pickup loaders treat as surplus, pass through
        // unchanged.
        if(to_return <= 0f) {
            return to_return;
        }
        // Example: habitibility 0.5 and water_availability 0.5 give 1 - 0.25 = 0.75 of the
        // constant. If the product reaches 1 the threshold is 0, and no non-negative population
        // falls below it.
        float amount = Constants.MAX_POPULATION_FOR_SMALL_POP_VITALS_DEMAND_BOOST * (1 - celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().habitibility * celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().water_availability);

        if(celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().population >= amount) {
            return to_return;
        }else {
            if(celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().population < 10000) {
                // Below 10000 people the full vitals boost applies, whatever the threshold.
                return to_return * Constants.MAX_SMALL_POPULATION_VITALS_DEMAND_BOOST;
            }else {
                // The factor falls linearly to 1 at the threshold; the threshold is truncated to
                // long before the subtraction. Example: threshold 200000, boost 3 and 110000
                // people give 1 + 90000 × 2 / 200000 = 1.9. This branch runs only when the
                // threshold is above a population of at least 10000, so it never divides by zero.
                return to_return * (1f + ((long)amount - celestial_object_manager_link.celestial_objects[which_planetoid_id].GetComponent<Planetoid>().population) * (Constants.MAX_SMALL_POPULATION_VITALS_DEMAND_BOOST - 1f) / amount);
            }
        }
    }

    //NEW CONDITIONS MODIFIER
    public float GetSubsidyAmountIfOneExists(Constants.cargo_type which_cargo_type, int which_planet_to_deliver_to) {
        // Searches every condition for one matching both the cargo type and the delivery
        // planetoid, and returns its cash_reward_per_delivered_unit. The callers multiply the
        // result by the number of units or passengers, so it is a per-unit amount.
        float found_it = 0f;
        for(int i = 0; i < conditions_and_subsidies_link.conditions_and_subsidies.Count; i++) {
            // The loop does not stop at a match, so if several entries match, the last one in the
            // list wins instead of their sum.
            if(conditions_and_subsidies_link.conditions_and_subsidies[i].which_cargo_type_affecting == which_cargo_type && conditions_and_subsidies_link.conditions_and_subsidies[i].which_delivery_planetoid_affected == which_planet_to_deliver_to) {
                found_it = conditions_and_subsidies_link.conditions_and_subsidies[i].cash_reward_per_delivered_unit;
            }
        }

        // Returns 0 when no condition matches, which adds nothing to the fare.
        return found_it;
    }
}
