using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Keeps every star and planetoid by celestial object id (list index = id) and runs the living
/// galaxy: daily and weekly planet economies, passengers, colonisation, local construction, random
/// events, security, surface building slots and the star-map view helpers.
/// </summary>
public class Celestial_Object_Manager : MonoBehaviour {

	public List<Celestial_Object> celestial_objects = new List<Celestial_Object>();
	public int total_expected_objects;

	public class_planetoid_types[] planetoid_types;
	public GameObject surface_building_prefab;
	public GameObject security_ship_prefab;
	public GameObject satellite_prefab;

	Dictionary<int, List<GameObject>> orbiting_satellites = new Dictionary<int, List<GameObject>>();

	//per person weekly needs, tuned so Earth's starting stores are about WEEKS_OF_STORAGE_FOR_ZERO_DEMAND weeks of use
	const float FOOD_USAGE_PER_PERSON = 3.7e-7f;
	const float WATER_USAGE_PER_PERSON = 5.8e-7f;
	const float CONSUMER_GOODS_USAGE_PER_PERSON = 1.0e-7f;
	const float CONSUMER_GOODS_PRODUCTION_PER_PERSON = 1.1e-7f;
	const float RAW_MATERIALS_PRODUCTION_PER_PERSON = 2.5e-7f;
	const float RARE_RESOURCES_USAGE_PER_PERSON = 2.0e-9f;
	const float DILITHIUM_CRYSTAL_USAGE_PER_PERSON = 1.0e-9f;
	/// <summary>
	/// Above 1, these let a fully habitable or water-rich planet produce a surplus over its own
	/// usage.
	/// </summary>
	const float FOOD_PRODUCTION_HABITABILITY_MULTIPLIER = 1.1f;
	const float WATER_PRODUCTION_AVAILABILITY_MULTIPLIER = 1.25f;
	const float MAX_DEVELOPMENT = 1.4f;
	/// <summary>
	/// Weekly rates: births of 0.05% at low crowding, and at full shortage 0.2% die and 0.4% leave
	/// as refugees.
	/// </summary>
	const float WEEKLY_BIRTH_RATE = 0.0005f;
	const float SHORTAGE_WEEKLY_DEATH_RATE = 0.002f;
	const float SHORTAGE_WEEKLY_REFUGEE_RATE = 0.004f;
	const float INITIAL_COLONY_WEEKS_OF_SUPPLIES = 26f;
	const int SPACEPORT_UPGRADE_CHANCE_AT_THRESHOLD = 12;
	const float SYSTEM_EDGE_MARGIN = 1.1f;

	[System.Serializable]
	public class class_planetoid_types {
		public GameObject planetoid_type_prefab;
		public bool is_gas_giant;
		public bool is_earthlike;
		public bool allowed_in_burnoff_zone;
		public int within_frost_line_probability;
		public int beyond_frost_line_probability;
		public int is_moon_probability;
		public int max_moons;
		public int ring_probability;
		public float planetoid_size_smallest;
		public float plentoid_size_largest;
		public float min_habitibility;
		public float max_habitibility;
		public float min_water_availability;
		public float max_water_availability;
		public int rare_raw_resource_chance_out_of_100;
		public int dilithium_crystal_chance_out_of_100;
	}

	void Start () {
	
	}

	//--------------------------------------------------------
	//  ***celestial object list***
	//--------------------------------------------------------

	public void AddStarToCelestialObjectManagerSequential(Star which_star) {
		// The id is taken from Count before Add, so an object's id always equals its list index.
		// Code throughout this class indexes celestial_objects directly with ids, so objects must
		// be added only through these two methods and never removed or reordered.
		which_star.celestial_object_id = celestial_objects.Count;
		which_star.celestial_object_type = Constants.Celestial_Object_Type.star;
		celestial_objects.Add(which_star);
	}

	public void AddPlanetoidToCelestialObjectManagerSequential(Planetoid which_planetoid) {
		which_planetoid.celestial_object_id = celestial_objects.Count;
		which_planetoid.celestial_object_type = Constants.Celestial_Object_Type.planetoid;
		celestial_objects.Add(which_planetoid);
	}

	/// <summary>
	/// A linear search that returns -1 when no object has the id, unlike the -5 used elsewhere in
	/// this class for none. While ids equal indices it returns the id itself.
	/// </summary>
	public int FindCelestialObjectIndexFromID(int which_celestial_object_id) {
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_id == which_celestial_object_id) {
				return i;
			}
		}
		return -1;
	}

	Star GetStarOfPlanetoid(Planetoid which_planetoid) {
		// The owning star is found through the transform parent, so every planetoid must be
		// parented directly to its Star. System totals, colonisation distances, security and
		// system edges all depend on this lookup.
		return which_planetoid.transform.parent.GetComponent<Star>();
	}

	bool IsGasGiant(Planetoid which_planetoid) {
		// planetoid_type is an index into planetoid_types.
		return planetoid_types[which_planetoid.planetoid_type].is_gas_giant;
	}

	//--------------------------------------------------------
	//  ***daily and weekly planet variables***
	//--------------------------------------------------------

	public void UpdateAllDailyPlanetoidVariables() {
		// The order per planet matters. Machinery is installed before development is recomputed,
		// development before the rates that scale with it, and rates before demand. Star totals
		// come after every planet so each system sums fresh values.
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid) {
				Planetoid planet = celestial_objects[i].GetComponent<Planetoid>();
				InstallMachineryFromStorage(planet);
				UpdatePlanetoidDevelopment(planet);
				UpdatePlanetoidProductionAndUsageRates(planet);
				UpdateSinglePlanetoidDemandSupplyVariablesOnly(planet);
				UpdatePlanetoidPassengerSupplyAndDemand(planet);
			}
		}
		UpdateAllStarSystemTotals();
	}

	public void UpdateAllWeeklyPlanetoidVariables() {
		Simulation_Master sm = Globals.simulation_master.GetComponent<Simulation_Master>();

		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid) {
				Planetoid planet = celestial_objects[i].GetComponent<Planetoid>();
				UpdatePlanetoidProductionAndUsageRates(planet);
				ApplyWeeklyProductionAndUsageToStorage(planet);
				UpdatePlanetoidPopulation(planet);
			}
		}

		// The daily pass reruns rates, demand and star totals with the new population and storage.
		// Passenger spawning and prices below then see post-week values, so this call must stay
		// before them.
		UpdateAllDailyPlanetoidVariables();

		//passengers leave for planets that want them, and give up after waiting too long
		for (int i = 0; i < celestial_objects.Count; i++) {
			// -5 means no spaceport, and only planets with one send or lose passengers. The loop
			// index is passed as the planetoid id, which holds because ids equal indices.
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid && celestial_objects[i].GetComponent<Planetoid>().spaceport_id != -5) {
				sm.passenger_manager_link.SpawnWeeklyPassengersForPlanetoid(i);
				sm.passenger_manager_link.RemoveOldPassengersForPlanetoid(i);
			}
		}
		// Walks backwards so RemoveAt does not skip the entry that slides into the removed
		// position.
		for (int i = sm.passenger_manager_link.future_passengers_waiting_to_return_home.Count - 1; i >= 0; i--) {
			Passenger_Manager.class_future_passenger_to_return_home returning = sm.passenger_manager_link.future_passengers_waiting_to_return_home[i];
			if (returning.day_to_spawn <= sm.current_date) {
				sm.passenger_manager_link.DefineNewPassenger(returning.currently_on_planetoid, returning.home_planetoid_id, sm.current_date, returning.which_passenger_type);
				sm.passenger_manager_link.future_passengers_waiting_to_return_home.RemoveAt(i);
			}
		}

		// Runs after the daily pass has refreshed the system price multipliers.
		sm.UpdateGalacticCargoPrices();
	}

	void InstallMachineryFromStorage(Planetoid planet) {
		// If machinery_amount already exceeds the maximum, room is negative. The to_install > 0
		// test then skips the install instead of moving machinery back into storage.
		float room_for_machinery = Constants.MAX_MACHINERY_PER_PLANET - planet.machinery_amount;
		// At most MACHINERY_INSTALL_SPEED is installed per day, bounded by what is stored and by
		// the room left.
		float to_install = Mathf.Min(Constants.MACHINERY_INSTALL_SPEED, Mathf.Min(planet.machinery_storage, room_for_machinery));
		if (to_install > 0) {
			planet.machinery_storage -= to_install;
			planet.machinery_amount += to_install;
		}
	}

	void UpdatePlanetoidDevelopment(Planetoid planet) {
		// An empty planet has no development, which also zeroes its goods usage and production.
		if (planet.population <= 0) {
			planet.development = 0;
			return;
		}
		// Example: no machinery and habitability 1 gives 0.05 × 1.5 = 0.075. Full machinery and
		// habitability 1 gives 1.05 × 1.5 = 1.575, clamped to MAX_DEVELOPMENT 1.4.
		planet.development = Mathf.Clamp((0.05f + planet.machinery_amount / Constants.MAX_MACHINERY_PER_PLANET) * (0.5f + planet.habitibility), 0f, MAX_DEVELOPMENT);
	}

	float DevelopmentOutputFactor(Planetoid planet) {
		// Output is at half strength at development 0 and reaches full strength at development
		// 0.5. Higher development adds no more building output.
		return Mathf.Clamp01(0.5f + planet.development);
	}

	void UpdatePlanetoidProductionAndUsageRates(Planetoid planet) {
		float people = planet.population;

		planet.food_weekly_usage = people * FOOD_USAGE_PER_PERSON;
		planet.water_weekly_usage = people * WATER_USAGE_PER_PERSON;
		planet.consumer_goods_weekly_usage = people * CONSUMER_GOODS_USAGE_PER_PERSON * planet.development;

		// Production is a share of base usage. Food covers usage only when habitability exceeds
		// about 0.91 (1/1.1), and water only when availability exceeds 0.8 (1/1.25). Example:
		// habitability 0.5 produces 55% of the food eaten.
		planet.food_weekly_production = planet.food_weekly_usage * Mathf.Clamp01(planet.habitibility) * FOOD_PRODUCTION_HABITABILITY_MULTIPLIER;
		planet.water_weekly_production = planet.water_weekly_usage * Mathf.Clamp01(planet.water_availability) * WATER_PRODUCTION_AVAILABILITY_MULTIPLIER;
		planet.raw_materials_weekly_production = people * RAW_MATERIALS_PRODUCTION_PER_PERSON * planet.raw_materials_availability;

		//consumer goods are made from raw materials
		float goods_capacity = people * CONSUMER_GOODS_PRODUCTION_PER_PERSON * planet.development;
		// The raw material limit uses stored plus this week's production, so goods output never
		// needs more raw material than can exist this week.
		float goods_from_raw = (planet.raw_material_storage + planet.raw_materials_weekly_production) / Constants.CARGO_RAW_MATERIALS_PER_ONE_CONSUMER_GOOD;
		planet.consumer_goods_weekly_production = Mathf.Max(0f, Mathf.Min(goods_capacity, goods_from_raw));
		// Raw material usage follows actual goods output, so it is zero when there is no
		// development or no raw material.
		planet.raw_materials_weekly_usage = planet.consumer_goods_weekly_production * Constants.CARGO_RAW_MATERIALS_PER_ONE_CONSUMER_GOOD;

		//surface buildings
		float rare_mine_output = 0;
		float crystal_mine_output = 0;
		float factory_capacity = 0;
		float refinery_capacity = 0;
		for (int i = 0; i < planet.surface_buildings.Count; i++) {
			switch (planet.surface_buildings[i].surface_building_type) {
				case Constants.surface_building_type.rare_resources_mine_small:
					rare_mine_output += Constants.SMALL_RARE_RESOURCE_MINE_BASE_OUTPUT;
					break;
				case Constants.surface_building_type.rare_resources_mine_large:
					rare_mine_output += Constants.LARGE_RARE_RESOURCE_MINE_BASE_OUTPUT;
					break;
				case Constants.surface_building_type.dilithium_crystal_mine_small:
					crystal_mine_output += Constants.SMALL_DILITHIUM_CRYSTAL_MINE_BASE_OUTPUT;
					break;
				case Constants.surface_building_type.dilithium_crystal_mine_large:
					crystal_mine_output += Constants.LARGE_DILITHIUM_CRYSTAL_MINE_BASE_OUTPUT;
					break;
				case Constants.surface_building_type.heavy_machinery_factory_small:
					factory_capacity += Constants.SMALL_MACHINERY_FACTORY_BASE_OUTPUT;
					break;
				case Constants.surface_building_type.heavy_machinery_factory_large:
					factory_capacity += Constants.LARGE_MACHINERY_FACTORY_BASE_OUTPUT;
					break;
				case Constants.surface_building_type.small_dilithium_fuel_refinery:
					refinery_capacity += Constants.SMALL_DILITHIUM_REFINERY_BASE_OUTPUT;
					break;
				case Constants.surface_building_type.large_dilithium_fuel_refinery:
					refinery_capacity += Constants.LARGE_DILITHIUM_REFINERY_BASE_OUTPUT;
					break;
			}
		}
		float output_factor = DevelopmentOutputFactor(planet);

		planet.rare_resources_weekly_production = rare_mine_output * planet.rare_resources_availability * output_factor;
		planet.dilithium_crystal_weekly_production = crystal_mine_output * planet.dilithium_crystal_availability * output_factor;

		//one rare resource per unit of machinery
		planet.machinery_weekly_possible_production = factory_capacity * output_factor;
		// Factories are limited by stored plus newly mined rare resources. This production is also
		// counted in rare resource usage below.
		planet.machinery_weekly_production = Mathf.Min(planet.machinery_weekly_possible_production, planet.rare_raw_materials_storage + planet.rare_resources_weekly_production);

		//one crystal and some water per unit of fuel
		float fuel_possible = refinery_capacity * output_factor;
		float fuel_from_crystals = planet.dilithium_crystal_storage + planet.dilithium_crystal_weekly_production;
		// Only stored water limits fuel, not this week's water production.
		float fuel_from_water = planet.water_storage / Constants.WATER_USED_PER_PRODUCED_DILITHIUM_FUEL;
		planet.dilithium_fuel_weekly_production = Mathf.Max(0f, Mathf.Min(fuel_possible, Mathf.Min(fuel_from_crystals, fuel_from_water)));

		planet.rare_resources_weekly_usage = people * RARE_RESOURCES_USAGE_PER_PERSON * planet.development + planet.machinery_weekly_production;
		planet.dilithium_crystal_weekly_usage = people * DILITHIUM_CRYSTAL_USAGE_PER_PERSON * planet.development + planet.dilithium_fuel_weekly_production;
		// Refinery water is added to usage only after water production was derived from the base
		// usage, so fuel making never raises water production.
		planet.water_weekly_usage += planet.dilithium_fuel_weekly_production * Constants.WATER_USED_PER_PRODUCED_DILITHIUM_FUEL;
	}

	void ApplyWeeklyProductionAndUsageToStorage(Planetoid planet) {
		// Each stock is clamped at zero so a deficit never leaves negative storage. Machinery and
		// fuel only grow here because nothing in this method consumes them.
		planet.food_storage = Mathf.Max(0f, planet.food_storage + planet.food_weekly_production - planet.food_weekly_usage);
		planet.water_storage = Mathf.Max(0f, planet.water_storage + planet.water_weekly_production - planet.water_weekly_usage);
		planet.raw_material_storage = Mathf.Max(0f, planet.raw_material_storage + planet.raw_materials_weekly_production - planet.raw_materials_weekly_usage);
		planet.consumer_goods_storage = Mathf.Max(0f, planet.consumer_goods_storage + planet.consumer_goods_weekly_production - planet.consumer_goods_weekly_usage);
		planet.rare_raw_materials_storage = Mathf.Max(0f, planet.rare_raw_materials_storage + planet.rare_resources_weekly_production - planet.rare_resources_weekly_usage);
		planet.dilithium_crystal_storage = Mathf.Max(0f, planet.dilithium_crystal_storage + planet.dilithium_crystal_weekly_production - planet.dilithium_crystal_weekly_usage);
		planet.machinery_storage += planet.machinery_weekly_production;
		planet.dilithium_fuel_storage += planet.dilithium_fuel_weekly_production;
	}

	public long GetMaximumPopulationOfPlanetoid(Planetoid planet) {
		// Radius is floored at 1 so tiny bodies still get capacity, and capacity scales with
		// radius squared. Example: radius 2, habitability 0.5 and development 1 give base × 0.5 ×
		// (1 + modifier) × 4.
		double radius = Mathf.Max(1f, planet.spawned_radius);
		// Habitability at or below 0 yields a maximum of 0. The cast truncates toward zero.
		return (long)(Constants.MAX_POPULATION_FOR_1_DEVELOPMENT_OF_1_HAB_PLANET * Mathf.Clamp01(planet.habitibility) * (1d + planet.development * Constants.MAX_DEVELOPMENT_MAX_POPULATION_MODIFIER_FOR_LOW_HAB_PLANET) * radius * radius);
	}

	void UpdatePlanetoidPopulation(Planetoid planet) {
		// Reset first so an empty planet reports no births, deaths or refugees.
		planet.population_growth_through_births = 0;
		planet.people_who_die_every_week = 0;
		planet.refugee_supply = 0;
		if (planet.population <= 0) {
			return;
		}

		long max_population = GetMaximumPopulationOfPlanetoid(planet);
		// The check also keeps a zero maximum out of the division. Growth is logistic: 1,000,000
		// people with a maximum of 4,000,000 gain 1e6 × 0.0005 × 0.75 = 375 a week.
		if (planet.population < max_population) {
			planet.population_growth_through_births = planet.population * WEEKLY_BIRTH_RATE * (1f - (float)planet.population / max_population);
		}

		//famine and drought: people die or flee
		float food_shortage = 0;
		float water_shortage = 0;
		// A shortage counts only once a store is empty. Usage is positive here because population
		// is positive, so the division is defined. Example: production at 60% of usage gives a
		// shortage of 0.4.
		if (planet.food_storage <= 0) {
			food_shortage = Mathf.Clamp01(1f - planet.food_weekly_production / planet.food_weekly_usage);
		}
		if (planet.water_storage <= 0) {
			water_shortage = Mathf.Clamp01(1f - planet.water_weekly_production / planet.water_weekly_usage);
		}
		// Only the worse of food and water counts. At full shortage 1,000,000 people lose 2,000
		// dead and 4,000 refugees a week.
		float shortage = Mathf.Max(food_shortage, water_shortage);
		planet.people_who_die_every_week = (int)(planet.population * shortage * SHORTAGE_WEEKLY_DEATH_RATE);
		planet.refugee_supply = planet.population * shortage * SHORTAGE_WEEKLY_REFUGEE_RATE;
		// Refugees leave the population and accumulate in refugees_storage.
		planet.refugees_storage += planet.refugee_supply;

		// Fractional births and refugees are truncated by the long casts.
		planet.population += (long)planet.population_growth_through_births - planet.people_who_die_every_week - (long)planet.refugee_supply;
	}

	float StorageDemand(float weekly_usage, float storage, float weeks_of_storage_for_zero_demand) {
		// Positive means the planet wants more, negative means a surplus to sell. Example: usage
		// 10 a week, 8 target weeks and 50 stored give 30.
		return weekly_usage * weeks_of_storage_for_zero_demand - storage;
	}

	public void UpdateSinglePlanetoidDemandSupplyVariablesOnly(Planetoid planet) {
		if (planet.population <= 0) {
			planet.food_demand_supply = 0;
			planet.water_demand_supply = 0;
			planet.goods_demand_supply = 0;
			planet.raw_materials_demand_supply = 0;
			planet.rare_resources_demand_supply = 0;
			planet.machinery_demand_supply = 0;
			planet.dilithium_crystal_demand_supply = 0;
			planet.dilithium_fuel_supply = 0;
		} else {
			planet.food_demand_supply = StorageDemand(planet.food_weekly_usage, planet.food_storage, Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_FOOD);
			// Stocks below the low threshold add a flat bonus on top of the proportional demand.
			if (planet.food_storage < planet.food_weekly_usage * Constants.WEEKS_USAGE_CONSIDERED_LOW_FOOD_WATER) {
				planet.food_demand_supply += Constants.LOW_FOOD_WATER_ADDITION_DEMAND;
			}
			planet.water_demand_supply = StorageDemand(planet.water_weekly_usage, planet.water_storage, Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_WATER);
			if (planet.water_storage < planet.water_weekly_usage * Constants.WEEKS_USAGE_CONSIDERED_LOW_FOOD_WATER) {
				planet.water_demand_supply += Constants.LOW_FOOD_WATER_ADDITION_DEMAND;
			}
			planet.goods_demand_supply = StorageDemand(planet.consumer_goods_weekly_usage, planet.consumer_goods_storage, Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_CONSUMER_GOODS);
			planet.raw_materials_demand_supply = StorageDemand(planet.raw_materials_weekly_usage, planet.raw_material_storage, Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_RAW_MATERIALS);
			planet.rare_resources_demand_supply = StorageDemand(planet.rare_resources_weekly_usage, planet.rare_raw_materials_storage, Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_RARE_RESOURCES);
			planet.dilithium_crystal_demand_supply = StorageDemand(planet.dilithium_crystal_weekly_usage, planet.dilithium_crystal_storage, Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_DILITHIUM_CRYSTALS);

			// Demand is the room left for machinery minus what already waits in storage. The bonus
			// applies only while there is still room and the need is positive.
			planet.machinery_demand_supply = (Constants.MAX_MACHINERY_PER_PLANET - planet.machinery_amount) - planet.machinery_storage;
			if (planet.machinery_amount < Constants.MAX_MACHINERY_PER_PLANET && planet.machinery_demand_supply > 0) {
				planet.machinery_demand_supply += Constants.MACHINERY_BELOW_PLANETARY_MAX_DEMAND_INCREASE;
			}

			// Fuel is only ever supply, held as a negative value like the other surpluses.
			planet.dilithium_fuel_supply = -planet.dilithium_fuel_storage;
		}

		// Visible values are the weekly share of each demand, found by dividing by the target
		// weeks, then scaled by a per-cargo modifier.
		planet.visible_food_demand_supply = planet.food_demand_supply / Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_FOOD * Constants.FOOD_DEMAND_SUPPLY_MODIFIER;
		planet.visible_water_demand_supply = planet.water_demand_supply / Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_WATER * Constants.WATER_DEMAND_SUPPLY_MODIFIER;
		planet.visible_consumer_goods_demand_supply = planet.goods_demand_supply / Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_CONSUMER_GOODS * Constants.CONSUMER_GOODS_DEMAND_SUPPLY_MODIFIER;
		planet.visible_raw_materials_demand_supply = planet.raw_materials_demand_supply / Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_RAW_MATERIALS * Constants.RAW_MATERIALS_DEMAND_SUPPLY_MODIFIER;
		planet.visible_rare_resources_demand_supply = planet.rare_resources_demand_supply / Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_RARE_RESOURCES * Constants.RARE_RESOURCES_DEMAND_SUPPLY_MODIFIER;
		planet.visible_dilithium_crystal_demand_supply = planet.dilithium_crystal_demand_supply / Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_DILITHIUM_CRYSTALS * Constants.DILITHIUM_CRYSTAL_DEMAND_SUPPLY_MODIFIER;
		planet.visible_machinery_demand_supply = planet.machinery_demand_supply / Constants.MAX_MACHINERY_PER_PLANET * Constants.MACHINERY_DEMAND_SUPPLY_VISIBILITY_MULTIPLIER * Constants.MACHINERY_DEMAND_SUPPLY_MODIFIER;
		// The sign is flipped back so stored fuel shows as a positive supply.
		planet.visible_dilithium_fuel_supply = -planet.dilithium_fuel_supply * Constants.DILITHIUM_FUEL_DEMAND_SUPPLY_MODIFIER;
		planet.visible_refugee_supply = planet.refugee_supply / Constants.POPULATION_PER_PASSENGER * Constants.REFUGEE_DEMAND_SUPPLY_MODIFIER;
	}

	void UpdatePlanetoidPassengerSupplyAndDemand(Planetoid planet) {
		if (planet.population <= 0) {
			planet.colonist_demand = 0;
			planet.colonist_supply = 0;
			planet.business_demand = 0;
			planet.business_supply = 0;
			planet.tourist_demand = 0;
			planet.tourist_supply = 0;
		} else {
			// The square root damps size. 100 passengers' worth of people gives 10, and 10,000
			// gives 100.
			float passengers_worth_of_people = Mathf.Sqrt(planet.population / (float)Constants.POPULATION_PER_PASSENGER);
			long max_population = GetMaximumPopulationOfPlanetoid(planet);
			// A maximum of 0 makes this float division infinite, and Clamp01 turns that into 1,
			// meaning fully crowded.
			float crowding = Mathf.Clamp01((float)planet.population / max_population);

			//colonists want room to grow, but are hesitant about small colonies
			float room = Mathf.Max(0f, (float)(max_population - planet.population)) / Constants.POPULATION_PER_PASSENGER;
			float colonist_demand = Mathf.Sqrt(room);
			if (planet.population < Constants.COLONIST_POPULATION_HESITANCY_MAX_POPULATION) {
				// Below the hesitancy threshold, demand is cut by the full
				// HESITANCY_AFFECT_ON_COLONIST_DEMAND at zero population, fading to no cut at the
				// threshold.
				colonist_demand *= 1f - Constants.HESITANCY_AFFECT_ON_COLONIST_DEMAND * (1f - (float)planet.population / Constants.COLONIST_POPULATION_HESITANCY_MAX_POPULATION);
			}
			// Only the first matching tier adds its boost, so the ranges must increase from the
			// 1st to the 4th.
			if (planet.population < Constants.STARTING_COLONIST_BOOST_1ST_POP_RANGE) {
				colonist_demand += Constants.STARTING_COLONIST_BOOST_1ST;
			} else if (planet.population < Constants.STARTING_COLONIST_BOOST_2ND_POP_RANGE) {
				colonist_demand += Constants.STARTING_COLONIST_BOOST_2ND;
			} else if (planet.population < Constants.STARTING_COLONIST_BOOST_3RD_POP_RANGE) {
				colonist_demand += Constants.STARTING_COLONIST_BOOST_3RD;
			} else if (planet.population < Constants.STARTING_COLONIST_BOOST_4TH_POP_RANGE) {
				colonist_demand += Constants.STARTING_COLONIST_BOOST_4TH;
			}
			// The cap applies after the modifier.
			planet.colonist_demand = Mathf.Min(Constants.MAX_COLONIST_DEMAND, colonist_demand * Constants.COLONIST_DEMAND_SUPPLY_MODIFIER);
			planet.colonist_supply = passengers_worth_of_people * 0.25f * crowding * Constants.COLONIST_DEMAND_SUPPLY_MODIFIER;

			// Business demand and supply are equal, both in proportion to size and development.
			planet.business_demand = passengers_worth_of_people * planet.development * 0.25f * Constants.BUSINESS_DEMAND_SUPPLY_MODIFIER;
			planet.business_supply = passengers_worth_of_people * planet.development * 0.25f * Constants.BUSINESS_DEMAND_SUPPLY_MODIFIER;

			// The constant 5 gives even small populations some tourist demand, all scaled by
			// tourism_demand_base.
			planet.tourist_demand = planet.tourism_demand_base * (5f + passengers_worth_of_people * 0.1f) * Constants.TOURIST_DEMAND_SUPPLY_MODIFIER;
			planet.tourist_supply = passengers_worth_of_people * planet.development * 0.125f * Constants.TOURIST_DEMAND_SUPPLY_MODIFIER;
		}

		planet.visible_colonist_demand = planet.colonist_demand;
		planet.visible_colonist_supply = planet.colonist_supply;
		planet.visible_business_demand = planet.business_demand;
		planet.visible_business_supply = planet.business_supply;
		planet.visible_tourist_demand = planet.tourist_demand;
		planet.visible_tourist_supply = planet.tourist_supply;
	}

	void UpdateAllStarSystemTotals() {
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star) {
				Star star = celestial_objects[i].GetComponent<Star>();
				// Stars are zeroed in a separate pass before any planet adds to them, and
				// multipliers are computed only after every planet has been added. Merging the
				// passes would mix old and new totals.
				star.population_of_star_system = 0;
				star.system_food_production = 0;
				star.system_rare_raw_resources_production = 0;
				star.system_consumer_goods_production = 0;
				star.system_machinery_production = 0;
				star.system_raw_resources_production = 0;
				star.system_water_production = 0;
				star.system_dilithium_crystals_production = 0;
				star.system_dilithium_fuel_production = 0;
				star.system_food_usage = 0;
				star.system_rare_raw_resources_usage = 0;
				star.system_consumer_goods_usage = 0;
				star.system_machinery_usage = 0;
				star.system_raw_resources_usage = 0;
				star.system_water_usage = 0;
				star.system_dilithium_crystals_usage = 0;
			}
		}

		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid) {
				Planetoid planet = celestial_objects[i].GetComponent<Planetoid>();
				Star star = GetStarOfPlanetoid(planet);
				star.population_of_star_system += planet.population;
				star.system_food_production += planet.food_weekly_production;
				star.system_rare_raw_resources_production += planet.rare_resources_weekly_production;
				star.system_consumer_goods_production += planet.consumer_goods_weekly_production;
				star.system_machinery_production += planet.machinery_weekly_production;
				star.system_raw_resources_production += planet.raw_materials_weekly_production;
				star.system_water_production += planet.water_weekly_production;
				star.system_dilithium_crystals_production += planet.dilithium_crystal_weekly_production;
				star.system_dilithium_fuel_production += planet.dilithium_fuel_weekly_production;
				//usage counts the weekly share of what the planets want to restock: the need for trade that drives prices
				star.system_food_usage += RestockingNeed(planet.food_demand_supply, Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_FOOD);
				star.system_rare_raw_resources_usage += RestockingNeed(planet.rare_resources_demand_supply, Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_RARE_RESOURCES);
				star.system_consumer_goods_usage += RestockingNeed(planet.goods_demand_supply, Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_CONSUMER_GOODS);
				star.system_raw_resources_usage += RestockingNeed(planet.raw_materials_demand_supply, Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_RAW_MATERIALS);
				star.system_water_usage += RestockingNeed(planet.water_demand_supply, Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_WATER);
				star.system_dilithium_crystals_usage += RestockingNeed(planet.dilithium_crystal_demand_supply, Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_DILITHIUM_CRYSTALS);
				// Machinery need counts only for populated planets below the maximum.
				if (planet.population > 0 && planet.machinery_amount < Constants.MAX_MACHINERY_PER_PLANET) {
					star.system_machinery_usage += (Constants.MAX_MACHINERY_PER_PLANET - planet.machinery_amount) / Constants.MACHINERY_SYSTEM_WIDE_USAGE_DIVISOR;
				}
			}
		}

		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star) {
				Star star = celestial_objects[i].GetComponent<Star>();
				star.cargo_food_system_price_multiplier = SystemPriceMultiplier(star.system_food_usage, star.system_food_production);
				star.cargo_water_system_price_multiplier = SystemPriceMultiplier(star.system_water_usage, star.system_water_production);
				star.cargo_consumer_goods_system_price_multiplier = SystemPriceMultiplier(star.system_consumer_goods_usage, star.system_consumer_goods_production);
				star.cargo_raw_materials_system_price_multiplier = SystemPriceMultiplier(star.system_raw_resources_usage, star.system_raw_resources_production);
				star.cargo_rare_raw_resources_system_price_multiplier = SystemPriceMultiplier(star.system_rare_raw_resources_usage, star.system_rare_raw_resources_production);
				star.cargo_machinery_system_price_multiplier = SystemPriceMultiplier(star.system_machinery_usage, star.system_machinery_production);
				star.cargo_dilithium_crystals_system_price_multiplier = SystemPriceMultiplier(star.system_dilithium_crystals_usage, star.system_dilithium_crystals_production);
			}
		}
	}

	float RestockingNeed(float demand_supply, float weeks_of_storage_for_zero_demand) {
		// Only positive demand counts, so a surplus never lowers the system need. Example: demand
		// 30 with 8 target weeks adds 3.75 a week.
		return Mathf.Max(0f, demand_supply) / weeks_of_storage_for_zero_demand;
	}

	//a system pays more the more its planets need compared with what they produce
	float SystemPriceMultiplier(float system_need, float system_production) {
		// Production is floored at 0.01 to avoid dividing by zero. Example: need 5 and production
		// 10 give 1.5 before clamping, and no need gives 1.
		return Mathf.Clamp(1f + system_need / Mathf.Max(system_production, 0.01f), Constants.CARGO_FAIR_SYSTEM_INFLUENCE_MINIMUM, Constants.CARGO_FAIR_SYSTEM_INFLUENCE_MAXIMUM);
	}

	//--------------------------------------------------------
	//  ***colonisation***
	//--------------------------------------------------------

	bool IsPlanetoidColonizable(Planetoid planet) {
		// A body counts as empty below 1000 people with no spaceport. Gas giants are never
		// colonised.
		return planet.population < 1000 && planet.spaceport_id == -5 && !IsGasGiant(planet);
	}

	float GetColonizationScore(Planetoid origin, Planetoid target) {
		Star origin_star = GetStarOfPlanetoid(origin);
		Star target_star = GetStarOfPlanetoid(target);
		float score = target.rare_resources_availability * Constants.RARE_RESOURCES_AVAILABILITY_COLONIZATION_DECISION_WEIGHT
			+ target.dilithium_crystal_availability * Constants.DILITHIUM_CRYSTALS_AVAILABILITY_COLONIZATION_DECISION_WEIGHT
			+ target.raw_materials_availability * Constants.RAW_MATERIALS_AVAILABILITY_COLONIZATION_DECISION_WEIGHT;
		if (origin_star == target_star) {
			score += target.water_availability * Constants.WATER_AVAILABILITY_INTRASYSTEM_COLONIZATION_DECISION_WEIGHT;
			score += target.habitibility * Constants.HABITABILITY_INTRASYSTEM_COLONIZATION_DECISION_WEIGHT;
			// Within a system, distance is scaled by the largest planet distance. Between systems
			// it is log10 of one plus the light years, so 9 ly costs one weight unit and 99 ly
			// two.
			score -= Constants.DISTANCE_COLONIZATION_DECISION_WEIGHT * Vector3.Distance(origin.transform.position, target.transform.position) / Constants.MAXIMUM_PLANET_DISTANCE_FROM_STAR;
		} else {
			score += target.water_availability * Constants.WATER_AVAILABILITY_INTERSTELLAR_COLONIZATION_DECISION_WEIGHT;
			score += target.habitibility * Constants.HABITABILITY_INTERSTELLAR_COLONIZATION_DECISION_WEIGHT;
			score -= Constants.DISTANCE_COLONIZATION_DECISION_WEIGHT * (float)System.Math.Log10(1f + Vector3.Distance(origin_star.transform.position, target_star.transform.position) / Constants.UNITS_PER_LY);
		}
		// The random factor spreads targets of similar score. It also makes negative scores more
		// negative.
		return score * Random.Range(1f, Constants.COLONIZATION_TARGET_RANDOMIZATION_RANGE);
	}

	int FindBestColonizationTarget(Planetoid origin, bool allow_intrasystem, bool allow_interstellar) {
		int best_target = -5;
		// A target must beat the cutoff strictly, and -5 is returned when none does. Otherwise the
		// result is a celestial object index.
		float best_score = Constants.PLANET_COLONIZATION_CUTOFF_SCORE;
		Star origin_star = GetStarOfPlanetoid(origin);
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type != Constants.Celestial_Object_Type.planetoid) {
				continue;
			}
			Planetoid target = celestial_objects[i].GetComponent<Planetoid>();
			if (target == origin || !IsPlanetoidColonizable(target)) {
				continue;
			}
			bool same_system = GetStarOfPlanetoid(target) == origin_star;
			if ((same_system && !allow_intrasystem) || (!same_system && !allow_interstellar)) {
				continue;
			}
			float score = GetColonizationScore(origin, target);
			if (score > best_score) {
				best_score = score;
				best_target = i;
			}
		}
		return best_target;
	}

	bool IsInterstellarColonizationAvailable() {
		Simulation_Master sm = Globals.simulation_master.GetComponent<Simulation_Master>();
		// Interstellar colonisation opens on the day a given starship type goes on sale.
		return sm.current_date >= sm.starship_manager_link.starship_types[Constants.SHIP_TYPE_INDEX_TO_START_INTERSTELLAR_COLONIZATION].day_to_begin_sales;
	}

	public void AttemptColonizeFromAllPlanets() {
		Simulation_Master sm = Globals.simulation_master.GetComponent<Simulation_Master>();
		float upper_range = sm.current_date < Constants.COLONIZATION_EARLY_GAME_END_DAY ? Constants.RANDOM_UPPER_RANGE_FOR_COLONIZATION_EARLY_GAME : Constants.RANDOM_UPPER_RANGE_FOR_COLONIZATION;

		int number_of_planetoids = celestial_objects.Count;
		for (int i = 0; i < number_of_planetoids; i++) {
			if (celestial_objects[i].celestial_object_type != Constants.Celestial_Object_Type.planetoid) {
				continue;
			}
			Planetoid origin = celestial_objects[i].GetComponent<Planetoid>();
			// Only planets with a spaceport and at least the minimum population send colonists.
			if (origin.spaceport_id == -5 || origin.population < Constants.MINIMUM_POPULATION_TO_ORIGINATE_COLONIZATION) {
				continue;
			}
			float population_multiplier = Mathf.Min((float)origin.population / Constants.MINIMUM_POPULATION_TO_ORIGINATE_COLONIZATION, Constants.MINIMUM_POPULATION_MULTIPLIER_TO_GET_MAX_LOWER_RANGE_FOR_COLONIZATION);
			// The chance grows linearly with population and reaches
			// RANDOM_LOWER_RANGE_FOR_COLONIZATION at the capped multiplier times the minimum.
			// Example: with a cap of 4, twice the minimum population gives half the full chance.
			float chance = Constants.RANDOM_LOWER_RANGE_FOR_COLONIZATION * population_multiplier / Constants.MINIMUM_POPULATION_MULTIPLIER_TO_GET_MAX_LOWER_RANGE_FOR_COLONIZATION;
			if (Random.Range(0f, upper_range) >= chance) {
				continue;
			}
			// Integer Random.Range excludes the upper bound, so interstellar targets are allowed
			// one time in INTERSTELLAR_NATURAL_COLONIZATION_SUPPRESSION.
			bool allow_interstellar = IsInterstellarColonizationAvailable() && Random.Range(0, Constants.INTERSTELLAR_NATURAL_COLONIZATION_SUPPRESSION) == 0;
			int target = FindBestColonizationTarget(origin, true, allow_interstellar);
			if (target != -5) {
				ColonizePlanetoid(target, -5, i);
			}
		}
	}

	public void ColonizeFirstInterstellarPlanet() {
		// Only other systems are considered, starting from Earth.
		int target = FindBestColonizationTarget(celestial_objects[Globals.earth_celestial_object_id].GetComponent<Planetoid>(), false, true);
		if (target != -5) {
			ColonizePlanetoid(target, -5, Globals.earth_celestial_object_id);
		}
	}

	public void ColonizePlanetoid(int which_planetoid_id, int which_company, int origin_planetoid_id) {
		Simulation_Master sm = Globals.simulation_master.GetComponent<Simulation_Master>();

		// Clients only ask the host and change nothing locally. The host's result reaches them
		// through the planet and spaceport updates below.
		if (sm.game_mode == Constants.GAME_MODE_CLIENT) {
			NotifyHostOfColonizePlanetoidSendPacket(which_planetoid_id, which_company, origin_planetoid_id);
			return;
		}

		Planetoid planet = celestial_objects[which_planetoid_id].GetComponent<Planetoid>();
		// Checked again because the target may have been colonised since it was chosen, or the
		// request came from a client.
		if (!IsPlanetoidColonizable(planet)) {
			return;
		}

		// Integer Random.Range excludes 41, so settlers number 10 to 40 passengers' worth.
		long settlers = (long)Constants.POPULATION_PER_PASSENGER * Random.Range(10, 41);
		Planetoid origin = celestial_objects[origin_planetoid_id].GetComponent<Planetoid>();
		// The origin loses the settlers only when it has more than ten times as many people.
		// Smaller origins are not depleted.
		if (origin.population > settlers * 10) {
			origin.population -= settlers;
		}
		// This replaces, rather than adds to, any population under 1000 already there.
		planet.population = settlers;

		sm.spaceport_manager_link.CreateNewSpaceport(0, which_planetoid_id, which_company, sm.current_date);

		//initial supplies brought by the colonists
		UpdatePlanetoidDevelopment(planet);
		UpdatePlanetoidProductionAndUsageRates(planet);
		planet.food_storage += planet.food_weekly_usage * INITIAL_COLONY_WEEKS_OF_SUPPLIES;
		planet.water_storage += planet.water_weekly_usage * INITIAL_COLONY_WEEKS_OF_SUPPLIES;
		UpdateSinglePlanetoidDemandSupplyVariablesOnly(planet);
		UpdatePlanetoidPassengerSupplyAndDemand(planet);

		for (int c = 0; c < sm.company_manager_link.companies.Count; c++) {
			// -5 marks a natural colony, where every company gets the starting reputation.
			// Otherwise the subsidising company gains and all others lose.
			// local_company_reputation needs an entry for each company.
			if (c == which_company) {
				planet.local_company_reputation[c] = Constants.COLONIZATION_REPUTATION_INCREASE_FOR_COMPANY_WHO_SUBSIDIZED;
			} else if (which_company != -5) {
				planet.local_company_reputation[c] = Constants.COLONIZATION_REPUTATION_DECREASE_FOR_COMPANIES_WHO_DIDNT_SUBSIDIZE;
			} else {
				planet.local_company_reputation[c] = Constants.STARTING_PLANETOID_COMPANY_REPUTATION_BEGINNING_OF_GAME;
			}
		}

		sm.spaceport_manager_link.CalculateNewGateCostsForPlanetoid(which_planetoid_id);

		string founder = "settlers";
		if (which_company != -5) {
			founder = sm.company_manager_link.companies[which_company].company_name;
		}
		sm.NewNewsStory(4, "A new colony has been founded on " + planet.name + " in the " + GetStarOfPlanetoid(planet).name + " system by " + founder + ".", true);

		if (sm.game_mode == Constants.GAME_MODE_HOST) {
			Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendPlanetUpdate(planet, null, true);
			// This reads planet.spaceport_id, so it must stay after CreateNewSpaceport.
			Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendSpaceportUpdate(sm.spaceport_manager_link.spaceports[planet.spaceport_id], null, true);
		}
	}

	public void NotifyHostOfColonizePlanetoidSendPacket(int which_planetoid_id, int which_company, int origin_planetoid_id) {
		// Three uint header words (12 bytes) plus three ints make 24 bytes. The MemoryStream wraps
		// this fixed array, so writing more would throw.
		byte[] packet = new byte[12 + (sizeof(int) * 3)];
		using (MemoryStream m = new MemoryStream(packet)) {
			using (BinaryWriter writer = new BinaryWriter(m)) {
				writer.Write((uint)Constants.MsgType.Packet);
				writer.Write((uint)Constants.PacketType.notify);
				writer.Write((uint)Constants.NotifySubPacketType.ColonizePlanetoid);
				writer.Write(which_planetoid_id);
				writer.Write(which_company);
				writer.Write(origin_planetoid_id);
			}
		}
		Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(packet, true);
	}

	public void NotifyHostOfColonizePlanetoidRecievePacket(BinaryReader p) {
		// Reads the three ints in the order they were written after the header. The header words
		// must already be consumed when this is called.
		int which_planetoid_id = p.ReadInt32();
		int which_company = p.ReadInt32();
		int origin_planetoid_id = p.ReadInt32();
		Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionInitiateColonizePlanet(which_company, which_planetoid_id);
	}

	//--------------------------------------------------------
	//  ***surface buildings***
	//--------------------------------------------------------

	public void CreateAllPlanetoidSurfaceBuildingSlots() {
		// Earth needs three slots plus two per company, even if its radius gives fewer.
		int slots_needed_on_earth = 3 + 2 * Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies.Count;
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type != Constants.Celestial_Object_Type.planetoid) {
				continue;
			}
			Planetoid planet = celestial_objects[i].GetComponent<Planetoid>();
			// Planets that already have slots are skipped, so a second call adds none.
			if (IsGasGiant(planet) || planet.surface_buildings.Count > 0) {
				continue;
			}
			// Four slots per unit of radius, kept within 6 to 24. Example: radius 2.6 gives 10.
			int number_of_slots = Mathf.Clamp(Mathf.RoundToInt(planet.spawned_radius * 4f), 6, 24);
			if (i == Globals.earth_celestial_object_id && number_of_slots < slots_needed_on_earth) {
				number_of_slots = slots_needed_on_earth;
			}
			for (int s = 0; s < number_of_slots; s++) {
				//spread the plots evenly over the sphere
				float polar_angle = (float)(System.Math.Acos(1f - 2f * (s + 0.5f) / number_of_slots) * 180d / System.Math.PI);
				float azimuth = (s * 137.508f) % 360f;
				Vector3 angle = new Vector3(polar_angle, azimuth, 0f);

				GameObject new_surface_building = (GameObject)Instantiate(surface_building_prefab);
				new_surface_building.name = planet.name + "_Surface_Building_" + s;
				new_surface_building.transform.SetParent(planet.transform);
				new_surface_building.transform.localPosition = Vector3.zero;
				new_surface_building.transform.localEulerAngles = angle;
				new_surface_building.transform.localScale = Vector3.one;
				// s is both the slot id and its index in surface_buildings, since the list started
				// empty.
				new_surface_building.GetComponent<Surface_Building>().SetBuildingProperties(s, Constants.surface_building_type.empty, -5, planet.celestial_object_id, angle);
				planet.surface_buildings.Add(new_surface_building.GetComponent<Surface_Building>());
				new_surface_building.GetComponent<Surface_Building>().CameraLeftHostPlanetoid();
				new_surface_building.GetComponent<Surface_Building>().spotlight.SetActive(false);
				new_surface_building.GetComponent<Surface_Building>().highlighting_arrow.SetActive(false);
			}
		}
	}

	public int FindBuildingSlotOfType(int which_planetoid_id, Constants.surface_building_type which_type, int which_company) {
		Planetoid planet = celestial_objects[which_planetoid_id].GetComponent<Planetoid>();
		for (int i = 0; i < planet.surface_buildings.Count; i++) {
			// A company of -5 matches any owner. The first match is returned, or -5 if there is
			// none.
			if (planet.surface_buildings[i].surface_building_type == which_type && (which_company == -5 || planet.surface_buildings[i].owning_company == which_company)) {
				return i;
			}
		}
		return -5;
	}

	float GetTotalConstructionCostOfBuildingType(Constants.surface_building_type which_type) {
		switch (which_type) {
			case Constants.surface_building_type.office_small: return Constants.SB_SMALL_OFFICE_COST;
			// Upgraded types include the cost of every tier below them, so a sale reflects the
			// full build. Empty and unlisted types cost 0.
			case Constants.surface_building_type.office_medium: return Constants.SB_SMALL_OFFICE_COST + Constants.SB_MEDIUM_OFFICE_UPGRADE_COST;
			case Constants.surface_building_type.office_large: return Constants.SB_SMALL_OFFICE_COST + Constants.SB_MEDIUM_OFFICE_UPGRADE_COST + Constants.SB_LARGE_OFFICE_UPGRADE_COST;
			case Constants.surface_building_type.maintenance_shed_small: return Constants.SB_SMALL_MAINTENANCE_HANGAR_COST;
			case Constants.surface_building_type.maintenance_shed_medium: return Constants.SB_SMALL_MAINTENANCE_HANGAR_COST + Constants.SB_MEDIUM_MAINTENANCE_HANGAR_UPGRADE_COST;
			case Constants.surface_building_type.maintenance_shed_large: return Constants.SB_SMALL_MAINTENANCE_HANGAR_COST + Constants.SB_MEDIUM_MAINTENANCE_HANGAR_UPGRADE_COST + Constants.SB_LARGE_MAINTENANCE_HANGAR_UPGRADE_COST;
			case Constants.surface_building_type.taxi_services_small: return Constants.SB_SMALL_TAXI_COST;
			case Constants.surface_building_type.taxi_services_medium: return Constants.SB_SMALL_TAXI_COST + Constants.SB_MEDIUM_TAXI_UPGRADE_COST;
			case Constants.surface_building_type.taxi_services_large: return Constants.SB_SMALL_TAXI_COST + Constants.SB_MEDIUM_TAXI_UPGRADE_COST + Constants.SB_LARGE_TAXI_UPGRADE_COST;
			case Constants.surface_building_type.research_station_small: return Constants.SB_SMALL_RESEARCH_STATION_HANGAR_COST;
			case Constants.surface_building_type.research_station_medium: return Constants.SB_SMALL_RESEARCH_STATION_HANGAR_COST + Constants.SB_MEDIUM_RESEARCH_STATION_UPGRADE_COST;
			case Constants.surface_building_type.research_station_large: return Constants.SB_SMALL_RESEARCH_STATION_HANGAR_COST + Constants.SB_MEDIUM_RESEARCH_STATION_UPGRADE_COST + Constants.SB_LARGE_RESEARCH_STATION_UPGRADE_COST;
			case Constants.surface_building_type.security_small: return Constants.SB_SMALL_SECURITY_CENTER_COST;
			case Constants.surface_building_type.security_medium: return Constants.SB_SMALL_SECURITY_CENTER_COST + Constants.SB_MEDIUM_SECURITY_CENTER_UPGRADE_COST;
			case Constants.surface_building_type.security_large: return Constants.SB_SMALL_SECURITY_CENTER_COST + Constants.SB_MEDIUM_SECURITY_CENTER_UPGRADE_COST + Constants.SB_LARGE_SECURITY_CENTER_UPGRADE_COST;
			case Constants.surface_building_type.rare_resources_mine_small: return Constants.SB_SMALL_RARE_RESOURCES_MINE_COST;
			case Constants.surface_building_type.rare_resources_mine_large: return Constants.SB_SMALL_RARE_RESOURCES_MINE_COST + Constants.SB_LARGE_RARE_RESOURCES_MINE_UPGRADE_COST;
			case Constants.surface_building_type.dilithium_crystal_mine_small: return Constants.SB_SMALL_DILITHIUM_CRYSTAL_MINE_COST;
			case Constants.surface_building_type.dilithium_crystal_mine_large: return Constants.SB_SMALL_DILITHIUM_CRYSTAL_MINE_COST + Constants.SB_LARGE_DILITHIUM_CRYSTAL_MINE_UPGRADE_COST;
			case Constants.surface_building_type.heavy_machinery_factory_small: return Constants.SB_SMALL_MACHINERY_FACTORY_COST;
			case Constants.surface_building_type.heavy_machinery_factory_large: return Constants.SB_SMALL_MACHINERY_FACTORY_COST + Constants.SB_LARGE_MACHINERY_FACTORY_UPGRADE_COST;
			case Constants.surface_building_type.tourism_center_small: return Constants.SB_SMALL_TOURIST_RESORT_COST;
			case Constants.surface_building_type.tourism_center_medium: return Constants.SB_SMALL_TOURIST_RESORT_COST + Constants.SB_MEDIUM_TOURIST_RESORT_UPGRADE_COST;
			case Constants.surface_building_type.tourism_center_large: return Constants.SB_SMALL_TOURIST_RESORT_COST + Constants.SB_MEDIUM_TOURIST_RESORT_UPGRADE_COST + Constants.SB_LARGE_TOURIST_RESORT_UPGRADE_COST;
			case Constants.surface_building_type.small_dilithium_fuel_refinery: return Constants.SB_SMALL_DILITHIUM_FUEL_REFINERY_COST;
			case Constants.surface_building_type.large_dilithium_fuel_refinery: return Constants.SB_SMALL_DILITHIUM_FUEL_REFINERY_COST + Constants.SB_LARGE_DILITHIUM_FUEL_REFINERY_UPGRADE_COST;
			default: return 0;
		}
	}

	public float FindSellAmountOfCurrentBuildingInSurfaceBuilding(int which_planetoid_id, int which_surface_building) {
		Planetoid planet = celestial_objects[which_planetoid_id].GetComponent<Planetoid>();
		return GetTotalConstructionCostOfBuildingType(planet.surface_buildings[which_surface_building].surface_building_type) * Constants.PERCENTAGE_OF_RETURN_VALUE_FOR_SELLING_SURFACE_BUILDING_TO_PLANETARY_AUTHORITY;
	}

	int CountBuildingsOfType(Planetoid planet, Constants.surface_building_type which_type) {
		int count = 0;
		for (int i = 0; i < planet.surface_buildings.Count; i++) {
			if (planet.surface_buildings[i].surface_building_type == which_type) {
				count++;
			}
		}
		return count;
	}

	int CountSystemBuildingPoints(Star star, Constants.surface_building_type small_type, Constants.surface_building_type large_type) {
		int points = 0;
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid && GetStarOfPlanetoid(celestial_objects[i].GetComponent<Planetoid>()) == star) {
				Planetoid planet = celestial_objects[i].GetComponent<Planetoid>();
				// A large building counts as two points.
				points += CountBuildingsOfType(planet, small_type) + 2 * CountBuildingsOfType(planet, large_type);
			}
		}
		return points;
	}

	//the local authorities build mines, factories, refineries and security as their planet develops
	public void AttemptSurfaceBuildingConstructionOnAllPlanets() {
		Simulation_Master sm = Globals.simulation_master.GetComponent<Simulation_Master>();
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type != Constants.Celestial_Object_Type.planetoid) {
				continue;
			}
			Planetoid planet = celestial_objects[i].GetComponent<Planetoid>();
			if (planet.population <= 0 || planet.spaceport_id == -5 || IsGasGiant(planet)) {
				continue;
			}
			int empty_slot = FindBuildingSlotOfType(i, Constants.surface_building_type.empty, -5);
			Star star = GetStarOfPlanetoid(planet);

			int rare_mines = CountBuildingsOfType(planet, Constants.surface_building_type.rare_resources_mine_small) + CountBuildingsOfType(planet, Constants.surface_building_type.rare_resources_mine_large);
			int crystal_mines = CountBuildingsOfType(planet, Constants.surface_building_type.dilithium_crystal_mine_small) + CountBuildingsOfType(planet, Constants.surface_building_type.dilithium_crystal_mine_large);
			int factories = CountBuildingsOfType(planet, Constants.surface_building_type.heavy_machinery_factory_small) + CountBuildingsOfType(planet, Constants.surface_building_type.heavy_machinery_factory_large);
			int refineries = CountBuildingsOfType(planet, Constants.surface_building_type.small_dilithium_fuel_refinery) + CountBuildingsOfType(planet, Constants.surface_building_type.large_dilithium_fuel_refinery);
			int security = CountBuildingsOfType(planet, Constants.surface_building_type.security_small) + CountBuildingsOfType(planet, Constants.surface_building_type.security_medium) + CountBuildingsOfType(planet, Constants.surface_building_type.security_large);

			int slot = -5;
			Constants.surface_building_type new_type = Constants.surface_building_type.empty;

			// The priority is new small mines, then mine upgrades, factories, refineries and
			// security, with at most one change per planet per call. Small mines are allowed while
			// their count is below the truncated availability divided by the per-mine constant,
			// and while development exceeds the threshold for one more mine.
			if (empty_slot != -5 && rare_mines < (int)(planet.rare_resources_availability / Constants.LOCAL_AUTH_RARE_RESOURCE_MINE_QTY_BASED_OF_RARE_RESOURCES_AVAILABILITY) && planet.development > Constants.LOCAL_AUTH_SMALL_RARE_RESOURCES_MINE_NEEDED_EACH_DEVELOPMENT * (rare_mines + 1)) {
				slot = empty_slot;
				new_type = Constants.surface_building_type.rare_resources_mine_small;
			} else if (empty_slot != -5 && crystal_mines < (int)(planet.dilithium_crystal_availability / Constants.LOCAL_AUTH_DILITHIUM_CRYSTAL_MINE_QTY_BASED_OF_RARE_RESOURCES_AVAILABILITY) && planet.development > Constants.LOCAL_AUTH_SMALL_DILITHIUM_CRYSTAL_MINE_NEEDED_EACH_DEVELOPMENT * (crystal_mines + 1)) {
				slot = empty_slot;
				new_type = Constants.surface_building_type.dilithium_crystal_mine_small;
			} else if (planet.development > Constants.LOCAL_AUTH_LARGE_RARE_RESOURCES_MINE_NEEDED_EACH_DEVELOPMENT * rare_mines && FindBuildingSlotOfType(i, Constants.surface_building_type.rare_resources_mine_small, -5) != -5) {
				slot = FindBuildingSlotOfType(i, Constants.surface_building_type.rare_resources_mine_small, -5);
				new_type = Constants.surface_building_type.rare_resources_mine_large;
			} else if (planet.development > Constants.LOCAL_AUTH_LARGE_DILITHIUM_CRYSTAL_MINE_NEEDED_EACH_DEVELOPMENT * crystal_mines && FindBuildingSlotOfType(i, Constants.surface_building_type.dilithium_crystal_mine_small, -5) != -5) {
				slot = FindBuildingSlotOfType(i, Constants.surface_building_type.dilithium_crystal_mine_small, -5);
				new_type = Constants.surface_building_type.dilithium_crystal_mine_large;
			} else if (empty_slot != -5 && CountSystemBuildingPoints(star, Constants.surface_building_type.heavy_machinery_factory_small, Constants.surface_building_type.heavy_machinery_factory_large) < CountSystemBuildingPoints(star, Constants.surface_building_type.rare_resources_mine_small, Constants.surface_building_type.rare_resources_mine_large) * Constants.LOCAL_AUTH_MACHINERY_FACTORY_POINTS_IN_SYSTEM_PER_RARE_RESOURCE_MINE_POINTS && planet.development > Constants.LOCAL_AUTH_SMALL_MACHINERY_FACTORY_NEEDED_EACH_DEVELOPMENT * (factories + 1)) {
				slot = empty_slot;
				new_type = Constants.surface_building_type.heavy_machinery_factory_small;
			} else if (empty_slot != -5 && CountSystemBuildingPoints(star, Constants.surface_building_type.small_dilithium_fuel_refinery, Constants.surface_building_type.large_dilithium_fuel_refinery) < CountSystemBuildingPoints(star, Constants.surface_building_type.dilithium_crystal_mine_small, Constants.surface_building_type.dilithium_crystal_mine_large) * Constants.LOCAL_AUTH_REFINERY_POINTS_IN_SYSTEM_PER_DILITHIUM_CRYSTAL_MINE_POINTS && planet.development > Constants.LOCAL_AUTH_SMALL_DILITHIUM_REFINERY_NEEDED_EACH_DEVELOPMENT * (refineries + 1)) {
				slot = empty_slot;
				new_type = Constants.surface_building_type.small_dilithium_fuel_refinery;
			} else if (empty_slot != -5 && security == 0 && planet.development > Constants.LOCAL_AUTH_SMALL_SECURITY_STATION_REQUIRED_DEVELOPMENT) {
				slot = empty_slot;
				new_type = Constants.surface_building_type.security_small;
			} else if (planet.development > Constants.LOCAL_AUTH_MEDIUM_SECURITY_STATION_REQUIRED_DEVELOPMENT && FindBuildingSlotOfType(i, Constants.surface_building_type.security_small, -5) != -5) {
				slot = FindBuildingSlotOfType(i, Constants.surface_building_type.security_small, -5);
				new_type = Constants.surface_building_type.security_medium;
			} else if (planet.development > Constants.LOCAL_AUTH_LARGE_SECURITY_STATION_REQUIRED_DEVELOPMENT && FindBuildingSlotOfType(i, Constants.surface_building_type.security_medium, -5) != -5) {
				slot = FindBuildingSlotOfType(i, Constants.surface_building_type.security_medium, -5);
				new_type = Constants.surface_building_type.security_large;
			}

			// The authority changes only slots no company owns. If the chosen slot is
			// company-owned, nothing is built on this planet this round.
			if (slot != -5 && planet.surface_buildings[slot].owning_company == -5) {
				sm.AttemptSurfaceBuildingChange(-5, i, slot, 0f, new_type);
			}
		}
	}

	//--------------------------------------------------------
	//  ***random events and spaceport growth***
	//--------------------------------------------------------

	public void CheckForRandomEventsOnAllPlanets() {
		Simulation_Master sm = Globals.simulation_master.GetComponent<Simulation_Master>();
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type != Constants.Celestial_Object_Type.planetoid) {
				continue;
			}
			Planetoid planet = celestial_objects[i].GetComponent<Planetoid>();
			if (planet.population <= 0) {
				continue;
			}

			int roll = Random.Range(0, Constants.MAX_RANDOM_RANGE_FOR_RANDOM_PLANETOID_EVENTS);
			// Bad events take the bottom of the roll range and good ones the top. They stay apart
			// only while both ranges together fit in MAX_RANDOM_RANGE_FOR_RANDOM_PLANETOID_EVENTS.
			// Example: habitability 0.5 gives a bad range of the modifier × 1.0 and a good range
			// of × 0.5.
			int bad_event_range = (int)(Constants.POOR_HABITABILITY_MODIFIER_FOR_BAD_EVENTS * (1.5f - Mathf.Clamp01(planet.habitibility)));
			int good_event_range = (int)(Constants.POOR_HABITABILITY_MODIFIER_FOR_BAD_EVENTS * Mathf.Clamp01(planet.habitibility));
			if (roll < bad_event_range) {
				int which_event = Random.Range(0, 3);
				if (which_event == 0) {
					planet.food_storage *= 0.5f;
					sm.NewNewsStory(2, "A blight on " + planet.name + " has destroyed half of its food stores.", true);
				} else if (which_event == 1) {
					planet.water_storage *= 0.5f;
					sm.NewNewsStory(2, "Contamination on " + planet.name + " has ruined half of its water reserves.", true);
				} else {
					planet.machinery_amount *= 0.75f;
					sm.NewNewsStory(2, "An industrial accident on " + planet.name + " has wrecked a quarter of its machinery.", true);
				}
				// Demand is refreshed at once so the loss shows before the next daily update.
				UpdateSinglePlanetoidDemandSupplyVariablesOnly(planet);
			} else if (roll >= Constants.MAX_RANDOM_RANGE_FOR_RANDOM_PLANETOID_EVENTS - good_event_range) {
				int which_event = Random.Range(0, 3);
				if (which_event == 0) {
					planet.raw_materials_availability = Mathf.Min(1f, planet.raw_materials_availability + 0.1f);
					sm.NewNewsStory(4, "New deposits of raw materials have been discovered on " + planet.name + ".", true);
				} else if (which_event == 1) {
					planet.tourism_demand_base += 0.1f;
					sm.NewNewsStory(1, planet.name + " has become a fashionable destination for tourists.", true);
				} else {
					// Integer division means planets under 100 people gain nothing.
					planet.population += planet.population / 100;
					sm.NewNewsStory(4, "A baby boom is sweeping " + planet.name + ".", true);
				}
			}

			if (planet.spaceport_id != -5) {
				// Spaceport type 4 and above gets -5, which stops natural growth.
				long needed_population = GetPopulationNeededForNaturalSpaceportGrowth(sm.spaceport_manager_link.spaceports[planet.spaceport_id].spaceport_type);
				if (needed_population > 0 && planet.population >= needed_population
					&& Random.Range(0, Constants.SPACEPORT_UPGRADE_RANDOM_POOL) < (int)(SPACEPORT_UPGRADE_CHANCE_AT_THRESHOLD * Mathf.Min(4f, (float)planet.population / needed_population))) {
					sm.spaceport_manager_link.UpgradeSpaceportToNextSize(planet.spaceport_id);
				}
			}
		}
	}

	long GetPopulationNeededForNaturalSpaceportGrowth(int current_spaceport_type) {
		switch (current_spaceport_type) {
			case 0: return Constants.SPACEPORT_UPGRADE_FROM_0_TO_1_POPULATION;
			case 1: return Constants.SPACEPORT_UPGRADE_FROM_1_TO_2_POPULATION;
			case 2: return Constants.SPACEPORT_UPGRADE_FROM_2_TO_3_POPULATION;
			case 3: return Constants.SPACEPORT_UPGRADE_FROM_3_TO_4_POPULATION;
			default: return -5;
		}
	}

	//--------------------------------------------------------
	//  ***security***
	//--------------------------------------------------------

	public void UpdateAllSystemSecurityLevels() {
		// The levels are reset, then every station is summed, then Sol's boost and the clamp are
		// applied. The clamp must run only after all planets are added.
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star) {
				celestial_objects[i].GetComponent<Star>().system_security_level = 0;
			}
		}
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type != Constants.Celestial_Object_Type.planetoid) {
				continue;
			}
			Planetoid planet = celestial_objects[i].GetComponent<Planetoid>();
			Star star = GetStarOfPlanetoid(planet);
			for (int b = 0; b < planet.surface_buildings.Count; b++) {
				float increase = 0;
				if (planet.surface_buildings[b].surface_building_type == Constants.surface_building_type.security_small) {
					increase = Constants.SMALL_SECURITY_SYSTEM_SECURITY_INCREASE;
				} else if (planet.surface_buildings[b].surface_building_type == Constants.surface_building_type.security_medium) {
					increase = Constants.MEDIUM_SECURITY_SYSTEM_SECURITY_INCREASE;
				} else if (planet.surface_buildings[b].surface_building_type == Constants.surface_building_type.security_large) {
					increase = Constants.LARGE_SECURITY_SYSTEM_SECURITY_INCREASE;
				}
				if (planet.surface_buildings[b].owning_company == -5) {
					// Stations without an owner count at reduced strength.
					increase *= Constants.NO_OWNER_SECURITY_STATION_PROTECTION_SIZE_MODIFIER;
				}
				star.system_security_level += increase;
			}
		}
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star) {
				Star star = celestial_objects[i].GetComponent<Star>();
				if (star.celestial_object_id == Globals.sol_celestial_object_id) {
					// Sol's boost is added before multiplying.
					star.system_security_level = (star.system_security_level + Constants.EARTH_SMALL_SYSTEM_SECURITY_BOOST) * Constants.EARTH_SYSTEM_SECURITY_RATING_INCREASE;
				}
				// Capped at 0.95, so no system ever reaches full security.
				star.system_security_level = Mathf.Clamp(star.system_security_level, 0f, 0.95f);
			}
		}
	}

	public void UpdateAllPlanetoidSecurityShips(int which_star_celestial_object_id) {
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid) {
				Planetoid planet = celestial_objects[i].GetComponent<Planetoid>();
				if (GetStarOfPlanetoid(planet).celestial_object_id == which_star_celestial_object_id) {
					planet.ReviewNumberOfSecurityShips();
				}
			}
		}
	}

	//--------------------------------------------------------
	//  ***view helpers***
	//--------------------------------------------------------

	public void ShowAllStarInteractionHandles() {
		SetAllStarInteractionHandlesActive(true);
	}

	public void HideAllStarInteractionHandles() {
		SetAllStarInteractionHandlesActive(false);
	}

	void SetAllStarInteractionHandlesActive(bool active) {
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star) {
				celestial_objects[i].GetComponent<Star>().star_interaction_handle.SetActive(active);
			}
		}
	}

	void SetStarRenderingActive(Star star, bool active) {
		star.renderobject_parent_lod0.SetActive(active);
		star.renderobject_parent_lod1.SetActive(active);
	}

	//other stars close enough to sit inside the focused system's view are hidden
	public void HideStarsNearFocusedSystem(Vector3 focused_system_position, int focused_star_celestial_object_id) {
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star && celestial_objects[i].celestial_object_id != focused_star_celestial_object_id) {
				Star star = celestial_objects[i].GetComponent<Star>();
				// Only the render objects are hidden. Interaction handles keep their state.
				if (Vector3.Distance(star.transform.position, focused_system_position) < Constants.MAXIMUM_PLANET_DISTANCE_FROM_STAR) {
					SetStarRenderingActive(star, false);
				}
			}
		}
	}

	//back to the galaxy view: every star is drawn and can be clicked again
	public void UnhideAllStars() {
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star) {
				SetStarRenderingActive(celestial_objects[i].GetComponent<Star>(), true);
			}
		}
		ShowAllStarInteractionHandles();
	}

	public void ToggleOrbitLines() {
		Simulation_Master sm = Globals.simulation_master.GetComponent<Simulation_Master>();
		// The flag is flipped before the galaxy-view check, so it changes even when no system is
		// focused.
		sm.orbit_lines_shown = !sm.orbit_lines_shown;
		int focused_star = sm.currently_focused_system_star_celestial_object_id;
		if (focused_star == -5) { //galaxy view: no system's orbits to show
			return;
		}
		if (sm.orbit_lines_shown) {
			// The star id is used as the list index.
			celestial_objects[focused_star].GetComponent<Star>().ActivateOrbitPaths();
		} else {
			celestial_objects[focused_star].GetComponent<Star>().DeactivateOrbitPaths();
		}
	}

	public void SpawnOrbitingSatellites(Planetoid which_planetoid) {
		// Old satellites are removed first so repeated calls do not stack them.
		RemoveAllSatellitesFromPlanetoid(which_planetoid);
		if (which_planetoid.population <= 0) {
			return;
		}
		// One satellite per 100,000,000 people, at most 6, plus one for a spaceport. Example:
		// 350,000,000 people with a spaceport give 4.
		int number_of_satellites = Mathf.Clamp((int)(which_planetoid.population / 100000000L), 0, 6);
		if (which_planetoid.spaceport_id != -5) {
			number_of_satellites += 1;
		}
		List<GameObject> satellites = new List<GameObject>();
		for (int i = 0; i < number_of_satellites; i++) {
			Vector3 direction = Random.rotation * Vector3.forward;
			GameObject satellite = (GameObject)Instantiate(satellite_prefab, which_planetoid.transform.position + direction * which_planetoid.spawned_radius * Random.Range(1.3f, 2f), Random.rotation);
			// Parented to the planet's parent rather than the planet, so the planet's own rotation
			// and scale do not carry them. The script orbits them around the planet transform.
			satellite.transform.SetParent(which_planetoid.transform.parent);
			satellite.GetComponent<satellite_orbiting_script>().OrbitPoint = which_planetoid.transform;
			satellites.Add(satellite);
		}
		// Keyed by celestial object id so RemoveAllSatellitesFromPlanetoid can find them.
		orbiting_satellites[which_planetoid.celestial_object_id] = satellites;
	}

	public void RemoveAllSatellitesFromPlanetoid(Planetoid which_planetoid) {
		List<GameObject> satellites;
		if (orbiting_satellites.TryGetValue(which_planetoid.celestial_object_id, out satellites)) {
			for (int i = 0; i < satellites.Count; i++) {
				Destroy(satellites[i]);
			}
			orbiting_satellites.Remove(which_planetoid.celestial_object_id);
		}
	}

	//--------------------------------------------------------
	//  ***flight helpers***
	//--------------------------------------------------------

	//gravity relative to Earth's, from the planetoid's size
	public float GetEscapeForceForPlanetoid(int which_planetoid_id) {
		// A ratio of radii, so Earth gives 1.
		return celestial_objects[which_planetoid_id].GetComponent<Planetoid>().spawned_radius / celestial_objects[Globals.earth_celestial_object_id].GetComponent<Planetoid>().spawned_radius;
	}

	float GetSystemEdgeDistance(Star star) {
		float farthest = 0;
		for (int i = 0; i < celestial_objects.Count; i++) {
			if (celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid && GetStarOfPlanetoid(celestial_objects[i].GetComponent<Planetoid>()) == star) {
				farthest = Mathf.Max(farthest, Vector3.Distance(celestial_objects[i].transform.position, star.transform.position));
			}
		}
		// Ten percent beyond the farthest planetoid. A star with no planetoids gives 0, so the
		// exit point is the star itself.
		return farthest * SYSTEM_EDGE_MARGIN;
	}

	//the point at the edge of one system on the line towards a position (another star, or a ship in interstellar space)
	public Vector3 GetExitSystemLocationOfCurrentInterstellarLeg(int leaving_star_celestial_object_id, Vector3 towards_position) {
		Vector3 system_position = celestial_objects[leaving_star_celestial_object_id].transform.position;
		// Capping at 45% of the distance keeps the exit point short of the midpoint, so one
		// system's exit and the other's entry never cross. Example: stars 100 units apart with
		// edges of 80 both clip to 45, leaving 10 units of interstellar flight.
		float edge_distance = Mathf.Min(GetSystemEdgeDistance(celestial_objects[leaving_star_celestial_object_id].GetComponent<Star>()), Vector3.Distance(system_position, towards_position) * 0.45f);
		// If the target coincides with the star, normalized gives zero and the star's own position
		// is returned.
		return system_position + (towards_position - system_position).normalized * edge_distance;
	}

	public Vector3 GetExitSystemLocationOfCurrentInterstellarLeg(int leaving_star_celestial_object_id, int destination_star_celestial_object_id) {
		return GetExitSystemLocationOfCurrentInterstellarLeg(leaving_star_celestial_object_id, celestial_objects[destination_star_celestial_object_id].transform.position);
	}

	public Vector3 GetEntrySystemLocationOfCurrentInterstellarLeg(int entering_star_celestial_object_id, int leaving_star_celestial_object_id) {
		// Entry into a system is that system's exit point towards the star being left.
		return GetExitSystemLocationOfCurrentInterstellarLeg(entering_star_celestial_object_id, leaving_star_celestial_object_id);
	}
}
