using UnityEngine;

/// <summary>
/// Values shared by every script of the game. -5 means "none" for ids.
/// </summary>
public static class Globals
{
	public static GameObject simulation_master;
	public static GameObject networking_manager_ego;
	public static GameObject localization_manager;
	public static GameObject local_player;
	public static Transform main_camera_transform;

	/// <summary>
	/// Compare with -5 for "none"; 0 is not the sentinel here.
	/// </summary>
	public static int local_computer_company_id = -5;

	public static int earth_celestial_object_id = -5;
	public static int sol_celestial_object_id = -5;
	public static int mars_celestial_object_id = -5;
	public static int moon_celestial_object_id = -5;
	public static int titan_celestial_object_id = -5;

	public static float galactic_food_production;
	public static float galactic_water_production;
	public static float galactic_consumer_goods_production;
	public static float galactic_raw_resources_production;
	public static float galactic_rare_raw_resources_production;
	public static float galactic_machinery_production;
	public static float galactic_dilithium_cyrstals_production;
	public static float galactic_dilithium_fuel_production;

	public static float galactic_food_usage;
	public static float galactic_water_usage;
	public static float galactic_consumer_goods_usage;
	public static float galactic_raw_resources_usage;
	public static float galactic_rare_raw_resources_usage;
	public static float galactic_machinery_usage;
	public static float galactic_dilithium_crystals_usage;

	/// <summary>
	/// 1.0 leaves a price unchanged; at 1.2 a base price of 100 becomes 120.
	/// </summary>
	public static float cargo_food_galactic_price_multiplier = 1.0f;
	public static float cargo_water_galactic_price_multiplier = 1.0f;
	public static float cargo_consumer_goods_galactic_price_multiplier = 1.0f;
	public static float cargo_raw_materials_galactic_price_multiplier = 1.0f;
	public static float cargo_rare_raw_resources_galactic_price_multiplier = 1.0f;
	public static float cargo_machinery_galactic_price_multiplier = 1.0f;
	public static float cargo_dilithium_crystals_galactic_price_multiplier = 1.0f;

	public static bool show_flight_lines_in_galaxy_view = true;
	public static bool show_flight_lines_in_system_view = true;
	public static bool show_competition_flight_lines = true;

	public static bool typing;
	public static bool using_usa_date_format;

	//milliseconds of unscaled time, see SteamNetworkingScript.UpdateClientGameTimer
	public static int client_game_timer;
	/// <summary>
	/// Kept next to client_game_timer and in the same milliseconds, so differences between the two
	/// are elapsed unscaled time.
	/// </summary>
	public static int client_previous_game_timer_actual;
	public static int next_send_timer;
	public static int time_out_timer;

	public static int local_players_server_entity_id;
	public static int local_movement_packet_counter;

	//daily cost of one filled cargo slot while in flight: 1 mail, 2 valuable goods, 3 hidden nonhazard, 4 normal
	public static float slot_type_1_filled_daily_maintenance = 0.1f;
	/// <summary>
	/// At this rate a type 2 slot filled for 10 days in flight costs 3.0, while a type 1 slot costs
	/// 1.0.
	/// </summary>
	public static float slot_type_2_filled_daily_maintenance = 0.3f;
	public static float slot_type_3_filled_daily_maintenance = 0.2f;
	public static float slot_type_4_filled_daily_maintenance = 0.15f;
}
