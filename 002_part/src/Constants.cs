/*
 * Holds the game's shared enumerations and tuning numbers: protocol message and packet ids, state,
 * ship, route, cargo and building enums, and constants for economy, colonization, credit,
 * reputation, AI thresholds and ship wear. The class has no methods and no state beyond its
 * fields. Its members follow three different rules. The const values are compiled into each
 * caller. The static readonly arrays keep a fixed reference, but their elements can still be
 * written. The plain public static fields, from the AI balancers through the building base
 * outputs, can be reassigned at runtime by any code. Several enums have no explicit values, so
 * their ordinals follow declaration order, and some arrays here are laid out to match those
 * ordinals.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Constants {

	
	/// <summary>
	/// Both are const int, so code in other assemblies embeds 103 and 101 at compile time and only
	/// sees a new value after it is rebuilt.
	/// </summary>
	public const int CURRENT_SAVELOAD_VERSION = 103;
	public const int CURRENT_STATS_VERSION = 101;


	/// <summary>
	/// No member has an explicit value, so connecting is 0 through in_menus_and_editors at 4.
	/// default(EntityState) is connecting, and inserting a member anywhere but the end renumbers
	/// every later one.
	/// </summary>
	public enum EntityState {
		connecting,
		connected,
		creating,
		ready,
		in_menus_and_editors
	}

	/// <summary>
	/// Ordinals run from players_in_lobby 0 to players_ready 4. players_connecting is 1 while
	/// EntityState.connecting is 0, so casting between the two enums does not pair the same-named
	/// states.
	/// </summary>
	public enum GameState {
		players_in_lobby,
		players_connecting,
		players_connected,
		players_creating,
		players_ready
	}

	/// <summary>
	/// List of all packet types used in the Steam networking code
	/// </summary>
	public enum MsgType : uint {
		/// <summary>
		/// The values are written out 0 to 9 with no gaps, so they stay fixed if members are
		/// reordered. A new message type that takes 10 leaves every existing number unchanged.
		/// </summary>
		Ping = 0,
		PingReply = 1,
		Packet = 2,
		LobbyKick = 3,
		GameKick = 4,
		GameEntityDisconnect = 5,
		LobbyCompanyNameUpdate = 6,
		GameJoinInvite = 7,
		LobbyPlayerReadyUpdate = 8,
		LobbyCompanyColorUpdate = 9
	};

	/// <summary>
	/// Explicit uint values run 0 to 22 without gaps. Renumbering a member changes what any code
	/// that casts or compares the raw uint sees, while reordering the lines does not.
	/// </summary>
	public enum PacketType : uint {
		chat = 0,
		entityMovement = 1,
		entityInitialPlayer = 2,
		voice = 3,
		lobbyData = 4,
		backToLobby = 5,
		gameGalaxyCreate = 6,
		gameUpdate = 7,
		starUpdate = 8,
		planetUpdate = 9,
		planetPositionUpdate = 10,
		spaceportUpdate = 11,
		companyUpdate = 12,
		flightUpdate = 13,
		shipUpdate = 14,
		shipPositionUpdate = 15,
		passengerUpdate = 16,
		notify = 17,
		dust = 18,
		aiUpdate = 19,
		companyData = 20,
		shipUtilityUpdate = 21,
		shipUtilityPositionUpdate = 22
	};

	/// <summary>
	/// There are 33 sub-types, numbered 0 to 32 with no gaps. An added sub-type that takes 33 keeps
	/// every existing number intact.
	/// </summary>
	public enum NotifySubPacketType : uint {
		StarshipOwnerChange = 0,
		NewStopOnRoute = 1,
		GateLeaseChange = 2,
		BuyShip = 3,
		RouteChange = 4,
		updatedCargoRuleForRouteStop = 5,
		NewFlight = 6,
		RouteNameChange = 7,
		RouteDelete = 8,
		RouteStopDelete = 9,
		AssignStarshipToRoute = 10,
		ChangeStarshipStatus = 11,
		RequestStarshipChangeToRunning = 12,
		GameSpeedChange = 13,
		ColonizePlanetoid = 14,
		NewNewsStory = 15,
		NewLoan = 16,
		PayoffLoan = 17,
		ChangeLineOfCredit = 18,
		RetireShip = 19,
		SurfaceBuildingChange = 20,
		StarShipLanding = 21,
		NewPirateAssault = 22,
		RemovePirateAssault = 23,
		NewUtilityShip = 24,
		RemoveUtilityShip = 25,
		UpgradeSpaceport = 26,
		GameStateChange = 27,
		NewSubsidies = 28,
		RemoveSubsidies = 29,
		LandStarship = 30,
		LaunchStarship = 31,
		ShipNameChange = 32
	};


	//Core
	public const int MAX_NUMBER_OF_COMPANIES = 8;
	/// <summary>
	/// The game mode ids are 1, 2 and 3, so an int left at its default of 0 matches none of them.
	/// </summary>
	public const int GAME_MODE_SINGLE_PLAYER = 1;
	public const int GAME_MODE_HOST = 2;
	public const int GAME_MODE_CLIENT = 3;
	/// <summary>
	/// -5 lies outside any 0-based index range and differs from default(int), so it can mark "no
	/// value" without colliding with a valid index or with an unset field.
	/// </summary>
	public const int NONE = -5;
	/// <summary>
	/// The two news-story ids are 0 and 3; values 1 and 2 are not defined here.
	/// </summary>
	public const int NEWS_STORY_GENERAL = 0;
	public const int NEWS_STORY_SPACEPORT = 3;
	/// <summary>
	/// The per-star planet caps range from 4 for the brown dwarf to 13 for the yellow and orange
	/// dwarfs. Each is an independent const, so raising one affects no other cap.
	/// </summary>
	public const int MAX_POSSIBLE_PLANETS_BROWN_DWARF = 4;
	public const int MAX_POSSIBLE_PLANETS_RED_DWARF = 6;
	public const int MAX_POSSIBLE_PLANETS_WHITE_DWARF = 8;
	public const int MAX_POSSIBLE_PLANETS_YELLOW_DWARF = 13;
	public const int MAX_POSSIBLE_PLANETS_ORANGE_DWARF = 13;
	public const int MAX_POSSIBLE_PLANETS_DARK_ORANGE_DWARF = 12;
	public const int MAX_POSSIBLE_PLANETS_BLUE_GIANT = 10;
	public const int MAX_POSSIBLE_PLANETS_BLUE_SUPERGIANT = 9;
	public const int MAX_POSSIBLE_PLANETS_RED_GIANT = 9;
	public const int MAX_POSSIBLE_PLANETS_RED_SUPERGIANT = 8;

	public const float DISTANCE_BETWEEN_PLANETS_ADDED_BASED_ON_NUMBER_OF_PLANETS_RANDOM_UPPER_RANGE = 35;
	/// <summary>
	/// At UNITS_PER_AU = 350, the 7900-unit cap is about 22.6 AU (7900 / 350 ≈ 22.57).
	/// </summary>
	public const float MAXIMUM_PLANET_DISTANCE_FROM_STAR = 7900f;
	public const float GLOBAL_ORBIT_SPEED_MULTIPLIER = 5f;
	/// <summary>
	/// A light year is 1000 units and an AU is 350, a ratio of about 2.857 between the two scales.
	/// </summary>
	public const float UNITS_PER_AU = 350;
	public const float UNITS_PER_LY = 1000;
	/// <summary>
	/// star is 0 and planetoid 1, so default(Celestial_Object_Type) is star.
	/// </summary>
	public enum Celestial_Object_Type { star, planetoid};
	/// <summary>
	/// no_company_to_control is ordinal 0, so an uninitialised ControllerType reads as "no company"
	/// rather than as a human or AI controller.
	/// </summary>
	public enum ControllerType { no_company_to_control, controller_type_local_human, controller_type_ai, controller_type_remote_human };
	/// <summary>
	/// The order is easy 0, normal 1, hard 2, unfair 3. The per-difficulty AI action intervals and
	/// cargo final multipliers further down are listed in this same order.
	/// </summary>
	public enum Difficulty { difficulty_easy, difficulty_normal, difficulty_hard, difficulty_unfair };

	public const float BASE_GATE_RENT_COST = 85;

	/// <summary>
	/// Paired by suffix with the GAME_SPEED_SETTING_* ints below, setting 0 gives 0f and settings 1
	/// to 4 give 0.65, 1.1, 2.2 and 3.95. Setting 4 is therefore about 6.1 times setting 1 (3.95 /
	/// 0.65).
	/// </summary>
	public const float GAME_SPEED_0 = 0f;
	public const float GAME_SPEED_1 = 0.65f;
	public const float GAME_SPEED_2 = 1.1f;
	public const float GAME_SPEED_3 = 2.2f;
	public const float GAME_SPEED_4 = 3.95f;
	/// <summary>
	/// The ranked speed of 1.5 lies between GAME_SPEED_2 (1.1) and GAME_SPEED_3 (2.2).
	/// </summary>
	public const float GAME_SPEED_RANKED = 1.5f;
	public const int GAME_SPEED_SETTING_PAUSE = 0;
	public const int GAME_SPEED_SETTING_1 = 1;
	public const int GAME_SPEED_SETTING_2 = 2;
	public const int GAME_SPEED_SETTING_3 = 3;
	public const int GAME_SPEED_SETTING_4 = 4;
	/// <summary>
	/// -1 keeps the ranked setting outside the 0–4 range of the normal settings and also distinct
	/// from NONE (-5).
	/// </summary>
	public const int GAME_SPEED_SETTING_RANKED = -1;
	public const int OUT_OF_FOCUS_SYSTEM_TIME_DIVISION = 100;
	public const float LENGTH_OF_DAY_GAME_TIME = 3f;

	//Pathfinding
	public const float MAX_SHIP_SPEED = 3;
	public const float STARTING_SPEED_PERCENTAGE_OF_MAX_WHEN_LEAVING_PLANET = 1.75f; //times 2 to bring to 100% of max/2
	/// <summary>
	/// This is a fraction between 0 and 1. At .9, a 200-unit flight reaches that point after 180
	/// units.
	/// </summary>
	public const float PERCENTAGE_OF_FLIGHT_TO_STOP_ACCELERATING = .9f;
	public const float DISTANCE_OF_SHIP_TO_PILLAR_FOR_LANDING = 1.5f;


	//Ships
	public enum ShipStatus {
		/// <summary>
		/// Ordinals run from in_transit 0 to in_warp 12, so default(ShipStatus) is in_transit. A
		/// status appended after in_warp keeps every existing ordinal.
		/// </summary>
		in_transit, stopped, on_order, hold_at_next_stop, repairing_at_gate, loading_unloading,
		waiting_for_full_load, waiting_for_dilithium_fuel, waiting_for_repair_ship, repairing_in_space,
		on_order_launch_immediately, manufacturer_waiting_for_gate, in_warp
	};
	/// <summary>
	/// There are five sort keys, from name 0 to purchase_date 4.
	/// </summary>
	public enum ships_window_order_by { name, type, profit, route, purchase_date };

	//Routes
	public enum route_stop_status { active, skip };
	/// <summary>
	/// There are ten members, playercompany at 0 and company1 through company9 at 1–9.
	/// </summary>
	public enum RoutesLineColors { playercompany, company1, company2, company3, company4, company5, company6, company7, company8, company9 };
	/// <summary>
	/// deliver_all is 0, so it is the value of an unset field; store_all is 4.
	/// </summary>
	public enum cargo_delivery_rules { deliver_all, deliver_and_store, deliver_and_hold, deliver_none, store_all };
	/// <summary>
	/// wait_for_full_load is 0 and so is the default pickup rule; pickup_none is 3.
	/// </summary>
	public enum cargo_pickup_rules { wait_for_full_load, dont_wait, pickup_next_hop_demand, pickup_none };

	//Finances
	public enum money_exchanged_reason {
		/// <summary>
		/// There are 21 reasons, ship_purchase 0 to infrastructure_costs 20. Spellings such as
		/// principle_repyment are the identifiers themselves, so every reference uses them as
		/// written.
		/// </summary>
		ship_purchase, ship_sold, ship_refit, ship_maintenance, ship_fuel, gate_rent, gate_initial_cost,
		interest_payment, principle_repyment, fares, seeding_money, loaned_cash, in_transit_cargo_maintenance,
		in_transit_passenger_service, contract_payment, industry_revenues, industry_expenses, escort_payment,
		employee_compensation, colony_founding, infrastructure_costs
	};


	//cargo
	public enum cargo_type { cargo_type_food, cargo_type_water, cargo_type_consumer_goods, cargo_type_raw_materials, cargo_type_rare_raw_materials, cargo_type_machinery, cargo_type_refugees, cargo_type_passenger_type_colonist, cargo_type_passenger_type_tourist, cargo_type_passenger_type_business, cargo_type_dilithium_crystals, cargo_type_dilithium_fuel, cargo_empty };
	/// <summary>
	/// cargo_type above has 13 members: food 0, water 1, consumer goods 2, raw 3, rare raw 4,
	/// machinery 5, refugees 6, colonist 7, tourist 8, business 9, dilithium crystals 10, dilithium
	/// fuel 11 and cargo_empty 12. Its default is food, not cargo_empty. passenger_type orders
	/// colonist, tourist and business the same way as cargo ordinals 7–9.
	/// </summary>
	public enum passenger_type { passenger_type_colonist, passenger_type_tourist, passenger_type_business };
	/// <summary>
	/// Indexed by (int)passenger_type: colonist 0 maps to cargo 7, tourist 1 to 8 and business 2 to
	/// 9. The array has three entries, so a new passenger_type needs a matching entry here.
	/// readonly fixes only the reference; elements can still be overwritten.
	/// </summary>
	public static readonly cargo_type[] passenger_type_to_cargo_type = { cargo_type.cargo_type_passenger_type_colonist, cargo_type.cargo_type_passenger_type_tourist, cargo_type.cargo_type_passenger_type_business };
	public const int SEATING_TYPE_ECONOMY = 7;
	public const int SEATING_TYPE_BUSINESS = 8;
	public const int SEATING_TYPE_FIRST_CLASS = 9;

	//Colonization
	public const long MINIMUM_POPULATION_TO_ORIGINATE_COLONIZATION = 55000000;
	/// <summary>
	/// The upper random ranges are 5000 normally and 3650 for the early game, whose end day is 400.
	/// Both are far above the lower range of 83 below.
	/// </summary>
	public const float RANDOM_UPPER_RANGE_FOR_COLONIZATION = 5000f;
	public const float RANDOM_UPPER_RANGE_FOR_COLONIZATION_EARLY_GAME = 3650f;
	public const int COLONIZATION_EARLY_GAME_END_DAY = 400;
	public const float RANDOM_LOWER_RANGE_FOR_COLONIZATION = 83f;
	/// <summary>
	/// For scale, 6 × 55,000,000 = 330,000,000. Multiplying this int by that long constant yields a
	/// long, so the product is computed in 64 bits.
	/// </summary>
	public const int MINIMUM_POPULATION_MULTIPLIER_TO_GET_MAX_LOWER_RANGE_FOR_COLONIZATION = 6;
	public const float COLONIZATION_TARGET_RANDOMIZATION_RANGE = 1.2f;

	/// <summary>
	/// The interstellar weights for water (3) and habitability (4.5) are three and two times their
	/// intrasystem counterparts (1 and 2.25). Rare resources (2.4) and dilithium crystals (2.5)
	/// outweigh raw materials (1).
	/// </summary>
	public const float RARE_RESOURCES_AVAILABILITY_COLONIZATION_DECISION_WEIGHT = 2.4f;
	public const float DILITHIUM_CRYSTALS_AVAILABILITY_COLONIZATION_DECISION_WEIGHT = 2.5f;
	public const float RAW_MATERIALS_AVAILABILITY_COLONIZATION_DECISION_WEIGHT = 1f;
	public const float WATER_AVAILABILITY_INTRASYSTEM_COLONIZATION_DECISION_WEIGHT = 1f;
	public const float HABITABILITY_INTRASYSTEM_COLONIZATION_DECISION_WEIGHT = 2.25f;
	public const float WATER_AVAILABILITY_INTERSTELLAR_COLONIZATION_DECISION_WEIGHT = 3f;
	public const float HABITABILITY_INTERSTELLAR_COLONIZATION_DECISION_WEIGHT = 4.5f;
	public const float DISTANCE_COLONIZATION_DECISION_WEIGHT = 2.6f;
	public const float PLANET_COLONIZATION_CUTOFF_SCORE = 2.5f;
	public const int INTERSTELLAR_NATURAL_COLONIZATION_SUPPRESSION = 4;
	/// <summary>
	/// The four shares fall by index: 0.5, 0.3, 0.2, 0.1. readonly fixes only the array reference,
	/// so any code can overwrite an element, and the change holds for the whole process.
	/// </summary>
	public static readonly float[] GATE_RENTAL_SHARE_FOR_COLONY_FOUNDER = {0.5f, 0.3f, 0.2f, 0.1f};
	/// <summary>
	/// The costs rise by 50000 per index, from 300000 at 0 to 450000 at 3; valid indexes are 0–3.
	/// </summary>
	public static readonly float[] COST_TO_COLONIZE = {300000f, 350000f, 400000f, 450000f}; // should match indexes in terms of props and scripts (Small, Medium, large)

	//Reputation
	public const float COLONIZATION_REPUTATION_INCREASE_FOR_COMPANY_WHO_SUBSIDIZED = .85f;
	/// <summary>
	/// Both values are positive magnitudes. Unlike the REPUTATION_LOST_* and *_DOWNTICK constants
	/// further down, the decrease is not stored as a negative number.
	/// </summary>
	public const float COLONIZATION_REPUTATION_DECREASE_FOR_COMPANIES_WHO_DIDNT_SUBSIDIZE = .5f;


	//Interstellar Colonization
	public const int SHIP_TYPE_INDEX_TO_START_INTERSTELLAR_COLONIZATION = 7;
	public const int DAYS_BEFORE_FIRST_FIRST_INTERSTELLAR_SHIP_TO = 1440;
	/// <summary>
	/// Hop-cost example: a 1500-unit star distance divided by 500 gives 3, equal to the base
	/// interstellar hop cost.
	/// </summary>
	public const float INTERSTELLAR_SPEED_MULTIPLIER = 2.0f;
	public const float INTRASYSTEM_ONE_HOP_COST_DISTANCE_CUTOFF = 60f;
	public const float INTERSTELLAR_BASE_HOP_COST = 3f;
	public const float INTERSTELLAR_STAR_DISTANCE_DIVISOR = 500f;


	//Credit
	public const int LOAN_TYPE_LOAN = 1;
	/// <summary>
	/// Loan type ids are 1–3, so an int at its default of 0 names no type.
	/// </summary>
	public const int LOAN_TYPE_BOND = 2;
	public const int LOAN_TYPE_LINE_OF_CREDIT = 3;
	/// <summary>
	/// Rates are fractions, so .019 is 1.9% and .95 is 95%. In every MINIMUM_/MAXIMUM_ pair of the
	/// credit block, the minimum is at or below the maximum as written.
	/// </summary>
	public const float MINIMUM_LOAN_INTEREST_RATE = .019f;
	public const float MAXIMUM_LOAN_INTEREST_RATE = .95f;
	public const float MINIMUM_LOAN_AMOUNT = 1000;
	public const float MAXIMUM_LOAN_AMOUNT = 20000000;
	/// <summary>
	/// Loan terms span 2–120 and bond terms 48–360; the two ranges overlap between 48 and 120.
	/// </summary>
	public const float MINIMUM_LOAN_TERM = 2f;
	public const float MAXIMUM_LOAN_TERM = 120f;

	/// <summary>
	/// The bond coupon spans 1%–42% and the bond amount 1000–50,000,000.
	/// </summary>
	public const float MINIMUM_BOND_COUPON_RATE = .01f;
	public const float MAXIMUM_BOND_COUPON_RATE = .42f;
	public const float MINIMUM_BOND_AMOUNT = 1000;
	public const float MAXIMUM_BOND_AMOUNT = 50000000;
	public const float MINIMUM_BOND_TERM = 48;
	public const float MAXIMUM_BOND_TERM = 360;

	/// <summary>
	/// Credit-line rates span 2.6%–70%. The minimum borrowable is 0, unlike loans and bonds, whose
	/// minimum amount is 1000.
	/// </summary>
	public const float MINIMUM_CREDIT_LINE_INTEREST_RATE = .026f;
	public const float MAXIMUM_CREDIT_LINE_INTEREST_RATE = .7f;
	public const float MINIMUM_CREDIT_LINE_BORROWABLE_AMOUNT = 0;
	public const float MAXIMUM_CREDIT_LINE_BORROWABLE_AMOUNT = 1000000;

	//Legal
	public const float NETWORTH_INCREASE_DECREASE_SCORE_DIVISOR = 5000;
	/// <summary>
	/// The divisor on the line above turns a 25000 net-worth change into 5. The loanable (5),
	/// bondable (3) and creditable (10) factors are all above 1.
	/// </summary>
	public const float IDEAL_NETWORTH_TO_DEBT_RATIO = 4;
	public const float MAX_PORTION_OF_NET_WORTH_LOANABLE = 5;
	public const float MAX_PORTION_OF_NET_WORTH_BONDABLE = 3;
	public const float MAX_PORTION_OF_NET_WORTH_CREDITABLE = 10;


	//Multiplayer
	public const int MOVEMENT_UPDATE_INTERVAL = 333;
	/// <summary>
	/// The intervals are ints: movement 333, update 1003, join 5000 and timeout 100000. The timeout
	/// equals about 99.7 update intervals (100000 / 1003).
	/// </summary>
	public const int UPDATE_INTERVAL = 1003;
	public const int JOIN_INTERVAL = 5000;
	public const int TIME_OUT_INTERVAL = 100000;
	/// <summary>
	/// The net-worth and game-rank divisions are 0.5 each and sum to 1.0. The exponent 1.8 is
	/// separate from that split; for example, 2^1.8 ≈ 3.48.
	/// </summary>
	public const float MULTIPLAYER_POINT_DIVISION_NETWORTH = 0.5f;
	public const float MULTIPLAYER_POINT_DIVISION_GAME_RANK = 0.5f;
	public const float MULTIPLAYER_POINT_DIVISION_GAME_RANK_EXPONENT = 1.8f;
	public const int RANKED_GAME_END_DATE = 18000;
	public const int MULTIPLAYER_SCENE_INDEX = 2;

	//AI

	public const int AI_EASY_ACTION_INTERVAL = 40000;
	public const int AI_NORMAL_ACTION_INTERVAL = 32500;
	public const int AI_HARD_ACTION_INTERVAL = 25000;
	public const int AI_UNFAIR_ACTION_INTERVAL = 12300;


	/// <summary>
	/// From here through the building base outputs, the fields are public static but neither const
	/// nor readonly. Any code can reassign them at runtime, every later reader sees the new value,
	/// and they are not embedded into callers at compile time.
	/// </summary>
	public static float AI_SHIP_SLOTS_BALANCER = 100;
	public static float AI_SHIP_FUEL_BALANCER = 20;
	public static float AI_SHIP_RELIABILITY_BALANCER = 1;
	public static float AI_SHIP_INTERSTELLAR_SPEED_BALANCER = 1;
	public static float AI_SHIP_SYSTEM_SPEED_BALANCER = 1;

	/// <summary>
	/// These are net-worth fractions: .2 for ships and spaceport upgrades and .5 for gates. On a
	/// net worth of 1,000,000, .2 is 200,000.
	/// </summary>
	public static float AI_SHIP_BUY_NET_WORTH = .2f;
	public static float AI_GATE_BUY_NET_WORTH = .5f;
	public static float AI_SPACEPORT_UPGRADE_BUY_NET_WORTH = .2f;

	/// <summary>
	/// Both the wait-for-full value (180) and the sell date (3600) are int counts; 3600 is 20 times
	/// 180.
	/// </summary>
	public static int AI_SHIP_WAIT_FOR_FULL_DATE = 180; //day
	public static int AI_SHIP_ORBIT_WAIT_DATE_SHORT = 14;
	public static int AI_SHIP_ORBIT_WAIT_DATE_LONG = 30;
	public static int AI_SHIP_SELL_DATE = 3600;

	/// <summary>
	/// The per-cargo demand balancers range from 5 (goods) to 50 (water). They are int, unlike the
	/// float ship balancers above.
	/// </summary>
	public static int AI_FOOD_DEMAND_BALANCER = 10;
	public static int AI_WATER_DEMAND_BALANCER = 50;
	public static int AI_GOODS_DEMAND_BALANCER = 5;
	public static int AI_RAW_DEMAND_BALANCER = 20;
	public static int AI_RARE_DEMAND_BALANCER = 10;
	public static int AI_FUEL_DEMAND_BALANCER = 20;
	public static int AI_CRYSTAL_DEMAND_BALANCER = 20;
	public static int AI_MACHINERY_DEMAND_BALANCER = 20;
	public static int AI_PASSENGER_DEMAND_BALANCER = 20;


	/// <summary>
	/// The fare boost caps at 1.4 with a population limit of 2,000,000. The vitals demand boost
	/// caps at 1.6 with a limit of 5,000,000. Both limits are long.
	/// </summary>
	public static long MAX_POPULATION_FOR_SMALL_POP_FARE_BOOST = 2000000;
	public static float MAX_SMALL_POPULATION_FARE_BOOST = 1.4f;
	public static long MAX_POPULATION_FOR_SMALL_POP_VITALS_DEMAND_BOOST = 5000000;
	public static float MAX_SMALL_POPULATION_VITALS_DEMAND_BOOST = 1.6f;



	/// <summary>
	/// The office population thresholds of 10M, 50M and 200M each rise 5 and then 4 times over the
	/// previous tier. The matching net-worth fractions below are all .1.
	/// </summary>
	public static long AI_SMALL_OFFICE_REQUIRED_PLANET_POPULATION = 10000000;
	public static long AI_MEDIUM_OFFICE_REQUIRED_PLANET_POPULATION = 50000000;
	public static long AI_LARGE_OFFICE_REQUIRED_PLANET_POPULATION = 200000000;

	public static float AI_SMALL_OFFICE_REQUIRED_NET_WORTH = .1f;
	public static float AI_MEDIUM_OFFICE_REQUIRED_NET_WORTH = .1f;
	public static float AI_LARGE_OFFICE_REQUIRED_NET_WORTH = .1f;

	/// <summary>
	/// Taxi thresholds are 5, 20 and 30 total ships and 2, 5 and 10 docked ships, with net-worth
	/// fractions of .1, .1 and .15.
	/// </summary>
	public static int AI_SMALL_TAXI_SERVICE_REQUIRED_SHIPS = 5;
	public static int AI_MEDIUM_TAXI_SERVICE_REQUIRED_SHIPS = 20;
	public static int AI_LARGE_TAXI_SERVICE_REQUIRED_SHIPS = 30;

	public static int AI_SMALL_TAXI_SERVICE_REQUIRED_DOCKED_SHIPS = 2;
	public static int AI_MEDIUM_TAXI_SERVICE_REQUIRED_DOCKED_SHIPS = 5;
	public static int AI_LARGE_TAXI_SERVICE_REQUIRED_DOCKED_SHIPS = 10;

	public static float AI_SMALL_TAXI_SERVICE_REQUIRED_NET_WORTH = .1f;
	public static float AI_MEDIUM_TAXI_SERVICE_REQUIRED_NET_WORTH = .1f;
	public static float AI_LARGE_TAXI_SERVICE_REQUIRED_NET_WORTH = .15f;

	/// <summary>
	/// The ships-not-guarded requirement is 0 at every size and the ship-value multiplier is 2 at
	/// every size. Only the net-worth fraction varies: .1, .1, .15.
	/// </summary>
	public static int AI_SMALL_SECURITY_STATION_REQUIRED_SHIPS_NOT_GUARDED = 0;
	public static int AI_MEDIUM_SECURITY_STATION_REQUIRED_SHIPS_NOT_GUARDED = 0;
	public static int AI_LARGE_SECURITY_STATION_REQUIRED_SHIPS_NOT_GUARDED = 0;

	public static float AI_SMALL_SECURITY_STATION_REQUIRED_SHIP_VALUE_MULTIPLIER = 2f;
	public static float AI_MEDIUM_SECURITY_STATION_REQUIRED_SHIP_VALUE_MULTIPLIER = 2f;
	public static float AI_LARGE_SECURITY_STATION_REQUIRED_SHIP_VALUE_MULTIPLIER = 2f;

	public static float AI_SMALL_SECURITY_STATION_REQUIRED_NET_WORTH = .1f;
	public static float AI_MEDIUM_SECURITY_STATION_REQUIRED_NET_WORTH = .1f;
	public static float AI_LARGE_SECURITY_STATION_REQUIRED_NET_WORTH = .15f;

	/// <summary>
	/// Small and medium hangars each have a high and a low disrepair threshold, each with its own
	/// net-worth fraction; for small, the thresholds are .02 and .25. The large hangar has a single
	/// threshold of .1 with a net worth of .2.
	/// </summary>
	public static float AI_SMALL_MAINTENANCE_HIGH_REQUIRED_DISREPAIR = .25f;
	public static float AI_SMALL_MAINTENANCE_LOW_REQUIRED_DISREPAIR = .02f;

	public static float AI_SMALL_MAINTENANCE_HIGH_REQUIRED_DISREPAIR_NET_WORTH = .5f;
	public static float AI_SMALL_MAINTENANCE_LOW_REQUIRED_DISREPAIR_NET_WORTH = .1f;

	public static float AI_MEDIUM_MAINTENANCE_HIGH_REQUIRED_DISREPAIR = .4f;
	public static float AI_MEDIUM_MAINTENANCE_LOW_REQUIRED_DISREPAIR = .05f;

	public static float AI_MEDIUM_MAINTENANCE_HIGH_REQUIRED_DISREPAIR_NET_WORTH = .5f;
	public static float AI_MEDIUM_MAINTENANCE_LOW_REQUIRED_DISREPAIR_NET_WORTH = .1f;

	public static float AI_LARGE_MAINTENANCE_REQUIRED_DISREPAIR = .1f;
	public static float AI_LARGE_MAINTENANCE_REQUIRED_DISREPAIR_NET_WORTH = .2f;

	/// <summary>
	/// Every mine size needs availability .25 and net worth .2. Development differs: .1 for small
	/// and .5 for large.
	/// </summary>
	public static float AI_SMALL_CRYSTAL_MINE_REQUIRED_AVAILABILITY = .25f;
	public static float AI_SMALL_CRYSTAL_MINE_REQUIRED_DEVELOPMENT = .1f;
	public static float AI_SMALL_CRYSTAL_MINE_REQUIRED_NET_WORTH = .2f;

	public static float AI_LARGE_CRYSTAL_MINE_REQUIRED_AVAILABILITY = .25f;
	public static float AI_LARGE_CRYSTAL_MINE_REQUIRED_DEVELOPMENT = .5f;
	public static float AI_LARGE_CRYSTAL_MINE_REQUIRED_NET_WORTH = .2f;

	/// <summary>
	/// Refineries and machinery factories need development 1.0 at both sizes, with net worth .2
	/// throughout.
	/// </summary>
	public static float AI_SMALL_FUEL_REFINERY_REQUIRED_DEVELOPMENT = 1.0f;
	public static float AI_SMALL_FUEL_REFINERY_REQUIRED_NET_WORTH = .2f;

	public static float AI_LARGE_FUEL_REFINERY_REQUIRED_DEVELOPMENT = 1.0f;
	public static float AI_LARGE_FUEL_REFINERY_REQUIRED_NET_WORTH = .2f;

	public static float AI_SMALL_RARE_RESOURCE_MINE_REQUIRED_AVAILABILITY = .25f;
	public static float AI_SMALL_RARE_RESOURCE_MINE_REQUIRED_DEVELOPMENT = .1f;
	public static float AI_SMALL_RARE_RESOURCE_MINE_REQUIRED_NET_WORTH = .2f;

	public static float AI_LARGE_RARE_RESOURCE_MINE_REQUIRED_AVAILABILITY = .25f;
	public static float AI_LARGE_RARE_RESOURCE_MINE_REQUIRED_DEVELOPMENT = .5f;
	public static float AI_LARGE_RARE_RESOURCE_MINE_REQUIRED_NET_WORTH = .2f;

	public static float AI_SMALL_MACHINERY_FACTORY_REQUIRED_DEVELOPMENT = 1.0f;
	public static float AI_SMALL_MACHINERY_FACTORY_REQUIRED_NET_WORTH = .2f;

	public static float AI_LARGE_MACHINERY_FACTORY_REQUIRED_DEVELOPMENT = 1.0f;
	public static float AI_LARGE_MACHINERY_FACTORY_REQUIRED_NET_WORTH = .2f;

	/// <summary>
	/// The large per-development steps (.21, .22, .24) are each larger than the small ones (.1,
	/// .12, .17).
	/// </summary>
	public static float LOCAL_AUTH_RARE_RESOURCE_MINE_QTY_BASED_OF_RARE_RESOURCES_AVAILABILITY = .22f;
	public static float LOCAL_AUTH_SMALL_RARE_RESOURCES_MINE_NEEDED_EACH_DEVELOPMENT = .1f;
	public static float LOCAL_AUTH_LARGE_RARE_RESOURCES_MINE_NEEDED_EACH_DEVELOPMENT = .21f;

	public static float LOCAL_AUTH_DILITHIUM_CRYSTAL_MINE_QTY_BASED_OF_RARE_RESOURCES_AVAILABILITY = .23f;
	public static float LOCAL_AUTH_SMALL_DILITHIUM_CRYSTAL_MINE_NEEDED_EACH_DEVELOPMENT = .12f;
	public static float LOCAL_AUTH_LARGE_DILITHIUM_CRYSTAL_MINE_NEEDED_EACH_DEVELOPMENT = .22f;

	public static float LOCAL_AUTH_SMALL_DILITHIUM_REFINERY_NEEDED_EACH_DEVELOPMENT = .17f;
	public static float LOCAL_AUTH_LARGE_DILITHIUM_REFINERY_NEEDED_EACH_DEVELOPMENT = .24f;
	/// <summary>
	/// The flights-per-refinery counts are ints: 3 for small and 5 for large.
	/// </summary>
	public static int LOCAL_AUTH_NUMBER_OF_INTERSTELLAR_FLIGHTS_PER_SMALL_DILITHIUM_REFINERY = 3;
	public static int LOCAL_AUTH_NUMBER_OF_INTERSTELLAR_FLIGHTS_PER_LARGE_DILITHIUM_REFINERY = 5;

	public static float LOCAL_AUTH_SMALL_MACHINERY_FACTORY_NEEDED_EACH_DEVELOPMENT = .14f;
	public static float LOCAL_AUTH_LARGE_MACHINERY_FACTORY_NEEDED_EACH_DEVELOPMENT = .19f;
	/// <summary>
	/// Both point ratios are 1.3, so 10 mine points correspond to 13 factory or refinery points.
	/// </summary>
	public static float LOCAL_AUTH_MACHINERY_FACTORY_POINTS_IN_SYSTEM_PER_RARE_RESOURCE_MINE_POINTS = 1.3f;
	public static float LOCAL_AUTH_REFINERY_POINTS_IN_SYSTEM_PER_DILITHIUM_CRYSTAL_MINE_POINTS = 1.3f;

	/// <summary>
	/// The local-authority security thresholds (.28, .5, .8) and ship-value multipliers (2.5, 3.25,
	/// 4) both rise with station size. Every multiplier exceeds the AI's flat 2.
	/// </summary>
	public static float LOCAL_AUTH_SMALL_SECURITY_STATION_REQUIRED_DEVELOPMENT = .28f;
	public static float LOCAL_AUTH_MEDIUM_SECURITY_STATION_REQUIRED_DEVELOPMENT = .5f;
	public static float LOCAL_AUTH_LARGE_SECURITY_STATION_REQUIRED_DEVELOPMENT = .8f;

	public static float LOCAL_AUTH_SMALL_SECURITY_STATION_REQUIRED_SHIP_VALUE_MULTIPLIER = 2.5f;
	public static float LOCAL_AUTH_MEDIUM_SECURITY_STATION_REQUIRED_SHIP_VALUE_MULTIPLIER = 3.25f;
	public static float LOCAL_AUTH_LARGE_SECURITY_STATION_REQUIRED_SHIP_VALUE_MULTIPLIER = 4f;


	//RARE RESOURCES
	public static float SMALL_RARE_RESOURCE_MINE_BASE_OUTPUT = 16;
	/// <summary>
	/// Large outputs are 2.25 times small for rare resources (36 / 16), 2.2 times for crystals (22
	/// / 10), about 2.67 times for factories (32 / 12) and 2.25 times for refineries (18 / 8).
	/// </summary>
	public static float LARGE_RARE_RESOURCE_MINE_BASE_OUTPUT = 36;
	public static float SMALL_DILITHIUM_CRYSTAL_MINE_BASE_OUTPUT = 10;
	public static float LARGE_DILITHIUM_CRYSTAL_MINE_BASE_OUTPUT = 22;
	public static float SMALL_MACHINERY_FACTORY_BASE_OUTPUT = 12f;
	public static float LARGE_MACHINERY_FACTORY_BASE_OUTPUT = 32f;
	public static float SMALL_DILITHIUM_REFINERY_BASE_OUTPUT = 8;
	public static float LARGE_DILITHIUM_REFINERY_BASE_OUTPUT = 18;

	//Ships
	public const float MAX_MACHINERY_PER_PLANET = 4000;

	//Population
	public const double MAX_POPULATION_FOR_1_DEVELOPMENT_OF_1_HAB_PLANET = 10000000;
	/// <summary>
	/// 3 × 10,000,000 = 30,000,000. Both constants are double, so mixing them with the float
	/// constants here promotes the arithmetic to double.
	/// </summary>
	public const double MAX_DEVELOPMENT_MAX_POPULATION_MODIFIER_FOR_LOW_HAB_PLANET = 3;
	public const float MAX_COLONIST_DEMAND = 400;
	/// <summary>
	/// The hesitancy population of 40,000,000 is a long; the hesitancy effect of .8 and the
	/// colonist demand cap of 400 are floats.
	/// </summary>
	public const long COLONIST_POPULATION_HESITANCY_MAX_POPULATION = 40000000;
	public const float HESITANCY_AFFECT_ON_COLONIST_DEMAND = .8f;

	/// <summary>
	/// The demand/supply modifiers run from 1 up to 8 for refugees. The machinery visibility
	/// multiplier of 6 is a separate factor.
	/// </summary>
	public const float FOOD_DEMAND_SUPPLY_MODIFIER = 3;
	public const float WATER_DEMAND_SUPPLY_MODIFIER = 2.5f;
	public const float MACHINERY_DEMAND_SUPPLY_MODIFIER = 1;
	public const float CONSUMER_GOODS_DEMAND_SUPPLY_MODIFIER = 3;
	public const float RAW_MATERIALS_DEMAND_SUPPLY_MODIFIER = 3;
	public const float RARE_RESOURCES_DEMAND_SUPPLY_MODIFIER = 2;
	public const float DILITHIUM_CRYSTAL_DEMAND_SUPPLY_MODIFIER = 1;
	public const float DILITHIUM_FUEL_DEMAND_SUPPLY_MODIFIER = 1;
	public const float REFUGEE_DEMAND_SUPPLY_MODIFIER = 8;
	public const float COLONIST_DEMAND_SUPPLY_MODIFIER = 1;
	public const float TOURIST_DEMAND_SUPPLY_MODIFIER = 2;
	public const float BUSINESS_DEMAND_SUPPLY_MODIFIER = 2;
	public const float MACHINERY_DEMAND_SUPPLY_VISIBILITY_MULTIPLIER = 6;

	public const float MACHINERY_BELOW_PLANETARY_MAX_DEMAND_INCREASE = 120;
	public const float MACHINERY_SYSTEM_WIDE_USAGE_DIVISOR = 25;

	public const float WEEKS_USAGE_CONSIDERED_LOW_FOOD_WATER = 60;
	public const float LOW_FOOD_WATER_ADDITION_DEMAND = 50;


	//CARGO
	public const float CARGO_REFUGEES_BASE_FAIR = .4f; 
	/// <summary>
	/// Consumer goods at 5 is the highest base value in this block, and machinery at .26 the
	/// lowest; refugees are .4.
	/// </summary>
	public const float CARGO_RARE_RAW_RESOURCES_BASE_FAIR = 2.4f;
	public const float CARGO_MACHINERY_BASE_FAIR = .26f;
	public const float CARGO_DILITHIUM_CRYSTALS_BASE_FAIR = 4;
	public const float CARGO_FOOD_BASE_FAIR = 3.23f;
	public const float CARGO_CONSUMER_GOODS_BASE_FAIR = 5;
	public const float CARGO_RAW_MATERIALS_BASE_FAIR = .46f;
	public const float CARGO_WATER_BASE_FAIR = 2.85f;


	/// <summary>
	/// All three global divisors are 50.
	/// </summary>
	public const float FOOD_GLOBAL_DIVISOR = 50;
	public const float WATER_GLOBAL_DIVISOR = 50;
	public const float RAW_MATERIALS_CONSUMER_GOODS_GLOBAL_DIVISOR = 50;

	/// <summary>
	/// Indexed by (int)cargo_type, the array has twelve entries for ordinals 0–11, food through
	/// dilithium fuel. cargo_empty (12) has no entry, so indexing with it throws
	/// IndexOutOfRangeException. A cargo_type inserted before dilithium fuel would shift every
	/// later pairing.
	/// </summary>
	public static readonly float[] cargo_importance_to_reputation =
		{ .9f, // CARGO_TYPE.CARGO_TYPE_FOOD
		  .9f, // CARGO_TYPE.CARGO_TYPE_WATER
          .5f, //CARGO_TYPE.CARGO_TYPE_CONSUMER_GOODS
          .2f, // CARGO_TYPE.CARGO_TYPE_RAW_MATERIALS
          .1f, //CARGO_TYPE.CARGO_TYPE_RARE_RAW_MATERIALS
          .4f, // CARGO_TYPE.CARGO_TYPE_MACHINERY
          1, // CARGO_TYPE.CARGO_TYPE_REFUGEES
          .6f, // CARGO_TYPE.CARGO_TYPE_PASSENGER_TYPE_COLONIST
          .3f, // CARGO_TYPE.CARGO_TYPE_PASSENGER_TYPE_TOURIST
          .4f, // CARGO_TYPE.CARGO_TYPE_PASSENGER_TYPE_BUSINESS
          .7f, // CARGO_TYPE.CARGO_TYPE_DILITHIUM_CRYSTALS
          0 // CARGO_TYPE.CARGO_TYPE_DILITHIUM_FUEL
    };

	/// <summary>
	/// For example, a population of 1,500,000 divided by 15000 gives 100.
	/// </summary>
	public const int POPULATION_PER_PASSENGER = 15000;

	/// <summary>
	/// At 2 per good, 50 consumer goods correspond to 100 raw materials.
	/// </summary>
	public const float CARGO_RAW_MATERIALS_PER_ONE_CONSUMER_GOOD = 2f;

	/// <summary>
	/// Influence ranges are planetary .05–1.75, system .15–7.5 and galactic .75–1.3. Multiplied
	/// together, the three span .05 × .15 × .75 ≈ .0056 up to 1.75 × 7.5 × 1.3 ≈ 17.06.
	/// </summary>
	public const float CARGO_FAIR_PLANETARY_INFLUENCE_MINIMUM = .05f;
	public const float CARGO_FAIR_PLANETARY_INFLUENCE_MAXIMUM = 1.75f;

	public const float CARGO_FAIR_SYSTEM_INFLUENCE_MINIMUM = .15f;
	public const float CARGO_FAIR_SYSTEM_INFLUENCE_MAXIMUM = 7.5f;

	public const float CARGO_FAIR_GALACTIC_INFLUENCE_MINIMUM = .75f;
	public const float CARGO_FAIR_GALACTIC_INFLUENCE_MAXIMUM = 1.3f;

	/// <summary>
	/// The final multipliers follow Difficulty's order: 1.22, 1.09, 1.01, .94. Only unfair is below
	/// 1.
	/// </summary>
	public const float CARGO_BASE_FAIR_FINAL_MULTIPLIER_EASY = 1.22f;
	public const float CARGO_BASE_FAIR_FINAL_MULTIPLIER_NORMAL = 1.09f;
	public const float CARGO_BASE_FAIR_FINAL_MULTIPLIER_HARD = 1.01f;
	public const float CARGO_BASE_FAIR_FINAL_MULTIPLIER_UNFAIR = .94f;

	public const float BASE_FUEL_UNIT_COST = 27; //game play value - should be based about 140/stop thats medium size route
	/// <summary>
	/// 75 is about 2.78 times the base fuel unit cost of 27.
	/// </summary>
	public const float DILITHIUM_FUEL_UNIT_COST = 75; //game play value
	public const float SURFACE_LANDING_FUEL_MULTIPLIER = 2; // game play value
	public const float LANDING_INSTEAD_OF_DEPARTING_FUEL_DIVISOR = 4; // game play value

	/// <summary>
	/// Storage weeks are 338 for food and water, 350 for consumer goods, 103 for raw materials, 150
	/// for rare resources and 50 for crystals.
	/// </summary>
	public const float WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_FOOD = 338;
	public const float WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_WATER = 338;
	public const float WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_RAW_MATERIALS = 103;
	public const float WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_CONSUMER_GOODS = 350;
	public const float WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_RARE_RESOURCES = 150;
	public const float WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_DILITHIUM_CRYSTALS = 50;

	/// <summary>
	/// The dampening values are ints 7, 9 and 11, while all three curve exponents are .812. For
	/// example, 1000^.812 ≈ 273.
	/// </summary>
	public const int COLONIST_SPAWN_CHANCE_DAMPENING = 7;
	public const int BUSINESS_SPAWN_CHANCE_DAMPENING = 9;
	public const int TOURIST_SPAWN_CHANCE_DAMPENING = 11;

	public const float COLONIST_SUPPLY_CURVE_EXPONENT = .812f;
	public const float BUSINESS_SUPPLY_CURVE_EXPONENT = .812f;
	public const float TOURIST_SUPPLY_CURVE_EXPONENT = .812f;

	/// <summary>
	/// The population brackets of 1M, 5M, 15M and 30M rise steadily, but the boosts of 6, 10, 11
	/// and 5 peak in the third bracket and fall in the fourth.
	/// </summary>
	public const long STARTING_COLONIST_BOOST_1ST_POP_RANGE = 1000000;
	public const float STARTING_COLONIST_BOOST_1ST = 6;
	public const long STARTING_COLONIST_BOOST_2ND_POP_RANGE = 5000000; 
	public const float STARTING_COLONIST_BOOST_2ND = 10;
	public const long STARTING_COLONIST_BOOST_3RD_POP_RANGE = 15000000; 
	public const float STARTING_COLONIST_BOOST_3RD = 11;
	public const long STARTING_COLONIST_BOOST_4TH_POP_RANGE = 30000000; 
	public const float STARTING_COLONIST_BOOST_4TH = 5;

	//Spaceport
	public static readonly float[] cost_to_upgrade_to_next_spaceport_level =
		{ 35000,
          45000,
          45000,
          60000,
          50000,
          60000,
          70000,
          81000,
          91000,
          107000,
          135000,
          170000
        };

	/// <summary>
	/// Ordinals run from none 0 and demolish 1 through build_small_office 2 up to
	/// sell_existing_building_to_planetary_authority 28. They do not line up with
	/// surface_building_type, where office_small is 1, so a cast between the two enums picks the
	/// wrong building.
	/// </summary>
	public enum surface_building_build_button_type {
		none, demolish, build_small_office, build_small_maintenance_hangar, build_small_taxi_service, 
		build_small_research_station, build_small_security_center, build_rare_resources_mine, build_machinery_factory,
		build_small_dilithium_crystal_mine, build_small_tourism_center, build_small_dilithium_refinary, upgrade_to_medium_office,
		upgrade_to_large_office, upgrade_to_medium_maintenance_hangar, upgrade_to_large_maintenance_hangar, upgrade_to_medium_taxi_service,
		upgrade_to_large_taxi_service, upgrade_to_medium_research_station, upgrade_to_large_research_station, upgrade_to_medium_security_center,
		upgrade_to_large_security_center, upgrade_to_large_rare_resources_mine, upgrade_to_large_machinery_factory, 
        upgrade_to_large_dilithium_crystal_mine, upgrade_to_medium_tourism_center, upgrade_to_large_tourism_center, upgrade_to_large_dilithium_refinery,
        sell_existing_building_to_planetary_authority
    } //what the build button does

	/// <summary>
	/// The upgrade-cost array above has twelve entries, from 35000 to 170000, and dips from 60000
	/// to 50000 at its fifth entry; the first four sum to 185000. The population thresholds here
	/// rise: 200k, 500k, 800k, 1.2M.
	/// </summary>
	public const long SPACEPORT_UPGRADE_FROM_0_TO_1_POPULATION = 200000;
	public const long SPACEPORT_UPGRADE_FROM_1_TO_2_POPULATION = 500000;
	public const long SPACEPORT_UPGRADE_FROM_2_TO_3_POPULATION = 800000;
	public const long SPACEPORT_UPGRADE_FROM_3_TO_4_POPULATION = 1200000;

	/// <summary>
	/// Business (390) is above colonist (295), which is above tourist (250).
	/// </summary>
	public const float TOURIST_BASE_FARE_EXPECTATION = 250f;
	public const float COLONIST_BASE_FARE_EXPECTATION = 295f;
	public const float BUSINESS_BASE_FARE_EXPECTATION = 390f;

	public const float INTERSTELLAR_BASE_FARE_JUMP_MULTIPLIER = 3f;

	/// <summary>
	/// The intrasystem-to-interstellar ratio is about 2.88 for tourists, 2.84 for business and 2.82
	/// for colonists, close to UNITS_PER_LY / UNITS_PER_AU ≈ 2.857.
	/// </summary>
	public const float TOURIST_INTRASYSTEM_DISTANCE_MULTIPLIER = .0154f;
	public const float TOURIST_INTERSTELLAR_DISTANCE_MULTIPLIER = .00535f;
	public const float BUSINESS_INTRASYSTEM_DISTANCE_MULTIPLIER = .0178f;
	public const float BUSINESS_INTERSTELLAR_DISTANCE_MULTIPLIER = .00626f;
	public const float COLONIST_INTRASYSTEM_DISTANCE_MULTIPLIER = .0174f;
	public const float COLONIST_INTERSTELLAR_DISTANCE_MULTIPLIER = .00618f;

	/// <summary>
	/// At .75, a fare of 400 is listed at 300.
	/// </summary>
	public const float FLIGHT_LEG_STARTING_LISTED_PASSENGER_FARE_MULTIPLIER = .75f;

    /// <summary>
    /// At .25, a building that cost 40000 returns 10000.
    /// </summary>
    public const float PERCENTAGE_OF_RETURN_VALUE_FOR_SELLING_SURFACE_BUILDING_TO_PLANETARY_AUTHORITY = .25f;

	public const float MACHINERY_INSTALL_SPEED = 1500; //number of machinery per day;

	public const float WATER_USED_PER_PRODUCED_DILITHIUM_FUEL = 8; // measured in kilo-tons

	//Utility Ships
	public enum utility_ship_type { Colonization, Repair };


	//PIRATE
	public const float SMALL_SECURITY_STATION_PROTECTION_SIZE = 400;
	/// <summary>
	/// Protection sizes are 400, 900 and 1800. Scaled by the no-owner modifier of .4, the small
	/// size becomes 160.
	/// </summary>
	public const float MEDIUM_SECURITY_STATION_PROTECTION_SIZE = 900;
	public const float LARGE_SECURITY_STATION_PROTECTION_SIZE = 1800;
	public const float NO_OWNER_SECURITY_STATION_PROTECTION_SIZE_MODIFIER = .4f;
	public const float EARTH_SYSTEM_SECURITY_RATING_INCREASE = 1.35f;
	public const int PIRATE_ATTACK_TOTAL_CHANCE_POOL = 445;


	//RANDOM EVENTS
	public const int MAX_RANDOM_RANGE_FOR_RANDOM_PLANETOID_EVENTS = 80000;
	public const int POOR_HABITABILITY_MODIFIER_FOR_BAD_EVENTS = 70;
	public const int SPACEPORT_UPGRADE_RANDOM_POOL = 1200;


	//DISREPAIR/LONGEVITY

	public const float SHIP_DISREPAIR_COST_DEPARTING_PLANETOID = .015f;
	/// <summary>
	/// Departing plus arriving costs .03 per stop, the same as 40 days of flight at .00075 a day. A
	/// warp jump (.009) equals 12 flight days, and one pirate-assault day (.125) equals about 167
	/// flight days.
	/// </summary>
	public const float SHIP_DISREPAIR_COST_ARRIVING_PLANETOID = .015f;
	public const float SHIP_DISREPAIR_COST_PER_DAY_OF_FLIGHT = .00075f;
	public const float SHIP_DISREPAIR_COST_PER_WARP_JUMP = .009f;
	public const float SHIP_DISREPAIR_COST_PER_DAY_OF_PIRATE_ASSAULT = .125f;
	/// <summary>
	/// Both transfer fractions are .01, so a disrepair of 0.5 moves 0.005.
	/// </summary>
	public const float PERCENTAGE_OF_DISREPAIR_TO_TRANSFER_TO_DETERIORATION = .01f;
	public const float PERCENTAGE_OF_DETERIORATION_TO_TRANSFER_TO_DISREPAIR = .01f;


	/// <summary>
	/// Repair ranges widen with hangar size: small .1–.4%, medium .15–.6%, large .25–.8%. Each
	/// minimum is below its maximum.
	/// </summary>
	public const float SMALL_HANGAR_DETERIORATION_REPAIR_PERCENTAGE_MINIMUM = .001f;
	public const float SMALL_HANGAR_DETERIORATION_REPAIR_PERCENTAGE_MAXIMUM = .004f;
	public const float MEDIUM_HANGAR_DETERIORATION_REPAIR_PERCENTAGE_MINIMUM = .0015f;
	public const float MEDIUM_HANGAR_DETERIORATION_REPAIR_PERCENTAGE_MAXIMUM = .006f;
	public const float LARGE_HANGAR_DETERIORATION_REPAIR_PERCENTAGE_MINIMUM = .0025f;
	public const float LARGE_HANGAR_DETERIORATION_REPAIR_PERCENTAGE_MAXIMUM = .008f;

	public const int DAILY_SIDES_OF_DICE_DETERMINING_IF_SHIP_BREAKS_DOWN = 440;
	/// <summary>
	/// In-space repair takes 6 base days, twice the 3 days at a gate.
	/// </summary>
	public const int BASE_DAYS_TO_REPAIR_SHIP_IN_SPACE = 6;
	public const int BASE_DAYS_TO_MAINTAIN_SHIP_AT_GATE = 3;



	//SERVICES


	public const float SMALL_TAXI_SERVICE_TURNAROUND_MULTIPLIER = .85f;
	/// <summary>
	/// All three multipliers are below 1 and fall with size: .85, .78, .7. Applied to 10, the large
	/// one gives 7.
	/// </summary>
	public const float MEDIUM_TAXI_SERVICE_TURNAROUND_MULTIPLIER = .78f;
	public const float LARGE_TAXI_SERVICE_TURNAROUND_MULTIPLIER = .7f;

	/// <summary>
	/// The Earth small boost of .175 exceeds even the large increase of .1.
	/// </summary>
	public const float SMALL_SECURITY_SYSTEM_SECURITY_INCREASE = .02f;
	public const float MEDIUM_SECURITY_SYSTEM_SECURITY_INCREASE = .05f;
	public const float LARGE_SECURITY_SYSTEM_SECURITY_INCREASE = .1f;
	public const float EARTH_SMALL_SYSTEM_SECURITY_BOOST = .175f;



	//BUILDING COSTS
	public enum surface_building_type { 
		/// <summary>
		/// There are 28 members, from empty 0 to not_a_building_sell_to_local_authorities 27.
		/// Office, maintenance, taxi, research, security and tourism each have three consecutive
		/// size ordinals. Mines, factories and refineries have only small and large.
		/// </summary>
		empty, office_small, office_medium, office_large, 
		maintenance_shed_small, maintenance_shed_medium, maintenance_shed_large, 
		taxi_services_small, taxi_services_medium, taxi_services_large, 
		research_station_small, research_station_medium, research_station_large,
		security_small, security_medium, security_large, 
		rare_resources_mine_small, rare_resources_mine_large,
		dilithium_crystal_mine_small, dilithium_crystal_mine_large,
		heavy_machinery_factory_small, heavy_machinery_factory_large,
		tourism_center_small, tourism_center_medium, tourism_center_large,
		small_dilithium_fuel_refinery, large_dilithium_fuel_refinery,
		not_a_building_sell_to_local_authorities
	};

	//Movetype
	public enum ship_part_type {Antenna, Cockpit, CargoBay, Engine, Fin, Hull, LandingGear, Wing};


	//Universal
	public const float SB_DEMOLISH_COST = 0;

	//OFFICES
	public const float SB_SMALL_OFFICE_COST = 40000;
	/// <summary>
	/// Small plus both upgrades: 40000 + 50000 + 60000 = 150000.
	/// </summary>
	public const float SB_MEDIUM_OFFICE_UPGRADE_COST = 50000;
	public const float SB_LARGE_OFFICE_UPGRADE_COST = 60000;


	//MAINTENANCE

	public const float SB_SMALL_MAINTENANCE_HANGAR_COST = 40000;
	/// <summary>
	/// 40000 + 110000 + 200000 = 350000.
	/// </summary>
	public const float SB_MEDIUM_MAINTENANCE_HANGAR_UPGRADE_COST = 110000;
	public const float SB_LARGE_MAINTENANCE_HANGAR_UPGRADE_COST = 200000;

	//TAXI

	public const float SB_SMALL_TAXI_COST = 50000;
	/// <summary>
	/// 50000 + 50000 + 55000 = 155000.
	/// </summary>
	public const float SB_MEDIUM_TAXI_UPGRADE_COST = 50000;
	public const float SB_LARGE_TAXI_UPGRADE_COST = 55000;

	//RESEARCH

	public const float SB_SMALL_RESEARCH_STATION_HANGAR_COST = 75000;
	/// <summary>
	/// 75000 + 100000 + 140000 = 315000.
	/// </summary>
	public const float SB_MEDIUM_RESEARCH_STATION_UPGRADE_COST = 100000;
	public const float SB_LARGE_RESEARCH_STATION_UPGRADE_COST = 140000;

	//SECURITY

	public const float SB_SMALL_SECURITY_CENTER_COST = 120000;
	/// <summary>
	/// 120000 + 190000 + 260000 = 570000.
	/// </summary>
	public const float SB_MEDIUM_SECURITY_CENTER_UPGRADE_COST = 190000;
	public const float SB_LARGE_SECURITY_CENTER_UPGRADE_COST = 260000;

	//RARE RESOURCE

	public const float SB_SMALL_RARE_RESOURCES_MINE_COST = 280000;
	/// <summary>
	/// The large upgrade (250000) costs less than the small mine (280000); together they come to
	/// 530000.
	/// </summary>
	public const float SB_LARGE_RARE_RESOURCES_MINE_UPGRADE_COST = 250000;

	//DILITHIUM CRYSTAL

	public const float SB_SMALL_DILITHIUM_CRYSTAL_MINE_COST = 360000;
	/// <summary>
	/// 360000 + 320000 = 680000.
	/// </summary>
	public const float SB_LARGE_DILITHIUM_CRYSTAL_MINE_UPGRADE_COST = 320000;

	//TOURISM

	public const float SB_SMALL_TOURIST_RESORT_COST = 80000;
	/// <summary>
	/// 80000 + 100000 + 150000 = 330000.
	/// </summary>
	public const float SB_MEDIUM_TOURIST_RESORT_UPGRADE_COST = 100000;
	public const float SB_LARGE_TOURIST_RESORT_UPGRADE_COST = 150000;


	//FACTORY

	public const float SB_SMALL_MACHINERY_FACTORY_COST = 310000;
	/// <summary>
	/// 310000 + 295000 = 605000.
	/// </summary>
	public const float SB_LARGE_MACHINERY_FACTORY_UPGRADE_COST = 295000;



	//REFINERY

	public const float SB_SMALL_DILITHIUM_FUEL_REFINERY_COST = 400000;
	/// <summary>
	/// 400000 + 375000 = 775000.
	/// </summary>
	public const float SB_LARGE_DILITHIUM_FUEL_REFINERY_UPGRADE_COST = 375000;


    //Reputation
	public const float STARTING_PLANETOID_COMPANY_REPUTATION_BEGINNING_OF_GAME = .8f;
	/// <summary>
	/// From here on, gains are positive, and the *_LOST_*, *_DOWNTICK and complaint values carry a
	/// negative sign.
	/// </summary>
	public const float CARGO_IMPORTANCE_TO_REPUTATION_ORIGIN_PERCENTAGE = .25f;
	public const float OVERALL_CARGO_DELIVERY_IMPORTANCE_TO_REPUTATION = 3.0f;
	public const float DEMAND_AMOUNT_MODIFIER_RELATED_TO_REPUTATION_ONLY_CARE_ABOUT_THIS_LAST_PERCENTAGE = .75f;
	public const float DEMAND_AFFECT_ON_REPUTATION_MODIFIED_BY_LARGEST_COMPANIES_PERCENTAGE = .3f;
	public const float MAX_REPUTATION_TO_REMOVE_FOR_DEMAND_COMPLAINTS = -.00035f;
	public const float REPUTATION_REWARD_FOR_NO_DEMAND_COMPLAINTS_ON_A_CARGO = .09f;
	public const float REPUTATION_LOST_FOR_NO_OFFICES = -.00002f;
	/// <summary>
	/// Office gains rise .0004, .00083, .0015; having no offices costs .00002.
	/// </summary>
	public const float REPUTATION_GAINED_FOR_SMALL_OFFICE = .0004f;
	public const float REPUTATION_GAINED_FOR_MEDIUM_OFFICE = .00083f;
	public const float REPUTATION_GAINED_FOR_LARGE_OFFICE = .0015f;
	public const float REPUTATION_LOST_FOR_CONSTRUCTING_A_BUILDING = -.025f;
	public const float REPUTATION_LOST_DAILY_FOR_FAMINE = -.01f;
	/// <summary>
	/// For example, the base gate rent of 85 times 3.5 is 297.5. The fare multipliers .7 and 1.3
	/// sit symmetrically around 1.0.
	/// </summary>
	public const float ZERO_REPUTATION_GATE_MULTIPLIER = 3.5f;
	public const float FULL_REPUTATION_FARE_MULTIPLIER = 1.3f;
	public const float ZERO_REPUTATION_FARE_MULTIPLIER = .7f;
	/// <summary>
	/// 800,000 deliveries × .00000125 add up to 1.0. A stranding costs 1.6 deliveries' worth, and a
	/// pirate death costs 7.5 strandings.
	/// </summary>
	public const float PASSENGER_SUCCESSFULLY_DELIVERED_REPUTATION_UPTICK = .00000125f;
	public const float PASSENGER_STRANDED_REPUTATION_DOWNTICK = -.000002f;
	public const float PASSENGER_KILLED_BY_PIRATES_REPUTATION_DOWNTICK = -.000015f;
	public const float CARGO_STOLEN_BY_PIRATES_REPUTATION_DOWNTICK = -.000002f;
	/// <summary>
	/// One breakdown (-.00003) equals 15 strandings or 2 pirate deaths.
	/// </summary>
	public const float SHIP_BROKE_DOWN_MID_FLIGHT_REPUTATION_DOWNTICK = -.00003f;
	public const float REPUTATION_GAINED_FOR_UPGRADING_SPACEPORT = .075f;

	
}
