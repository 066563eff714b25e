using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Planetary governments offer cash for deliveries of goods they run short of. Each subsidy names
/// the planet, the cargo, the cash paid per delivered unit and the day it expires.
/// </summary>
public class Conditions_And_Subsidies_Script : MonoBehaviour {

	public List<class_conditions_and_subsidies> conditions_and_subsidies = new List<class_conditions_and_subsidies>();

	const int CONDITION_AND_SUBSIDY_TYPE_DELIVERY_SUBSIDY = 0;
	const int EXPIRATION_LOGIC_ON_DATE = 0;
	const int CHANCE_OUT_OF_FOR_NEW_SUBSIDY_ON_SHORTAGE = 20;
	//subsidies are checked weekly, so they last whole weeks and end on the day of a check
	const int MINIMUM_SUBSIDY_WEEKS = 9;
	const int MAXIMUM_SUBSIDY_WEEKS = 26;
	const float MINIMUM_SUBSIDY_BASE_FARE_MULTIPLIER = 1f;
	const float MAXIMUM_SUBSIDY_BASE_FARE_MULTIPLIER = 3f;
	/// <summary>
	/// At this rate, 10,000 delivered units earn 1 reputation.
	/// </summary>
	const float SUBSIDY_REPUTATION_REWARD_PER_DELIVERED_UNIT = .0001f;
	const long MINIMUM_POPULATION_FOR_SUBSIDIES = 1000;
	const float MINIMUM_DEMAND_UNITS_FOR_SUBSIDY = 1f;

	/// <summary>
	/// Serializable lets Unity show and save the list in the inspector.
	/// </summary>
	[System.Serializable]
	public class class_conditions_and_subsidies {
		public int condition_and_subsidy_type;
		public int which_delivery_planetoid_affected;
		public Constants.cargo_type which_cargo_type_affecting;
		public float increased_production;
		public float increased_consumption;
		public float cash_reward_per_delivered_unit;
		public float reputation_reward_per_delivered_unit;
		public int reputation_gained_with_what_planet;
		public int expires_on_date;
		public int expiration_logic_function;
		public string tooltip_text;
		public string news_text;
	}

	void Start () {
	
	}

	int FindConditionOrSubsidy(int which_planetoid_id, Constants.cargo_type which_cargo_type) {
		for (int i = 0; i < conditions_and_subsidies.Count; i++) {
			if (conditions_and_subsidies[i].which_delivery_planetoid_affected == which_planetoid_id && conditions_and_subsidies[i].which_cargo_type_affecting == which_cargo_type) {
				return i;
			}
		}
		// -5 is the "not found" value that every caller compares against.
		return -5;
	}

	//a shortage means at least a unit is wanted and the stores have fallen below half of what the planet wants to keep (for food and water: below the low-stores mark)
	bool IsCargoShortOnPlanetoid(Planetoid planet, Constants.cargo_type which_cargo_type) {
		switch (which_cargo_type) {
			case Constants.cargo_type.cargo_type_food:
				return planet.food_demand_supply >= MINIMUM_DEMAND_UNITS_FOR_SUBSIDY && planet.food_storage < planet.food_weekly_usage * Constants.WEEKS_USAGE_CONSIDERED_LOW_FOOD_WATER;
			case Constants.cargo_type.cargo_type_water:
				return planet.water_demand_supply >= MINIMUM_DEMAND_UNITS_FOR_SUBSIDY && planet.water_storage < planet.water_weekly_usage * Constants.WEEKS_USAGE_CONSIDERED_LOW_FOOD_WATER;
			case Constants.cargo_type.cargo_type_consumer_goods:
				// Unlike food and water, these types test the demand figure itself against half of
				// the weekly usage times the storage weeks, not the stores.
				return planet.goods_demand_supply >= MINIMUM_DEMAND_UNITS_FOR_SUBSIDY && planet.goods_demand_supply > 0.5f * planet.consumer_goods_weekly_usage * Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_CONSUMER_GOODS;
			case Constants.cargo_type.cargo_type_raw_materials:
				return planet.raw_materials_demand_supply >= MINIMUM_DEMAND_UNITS_FOR_SUBSIDY && planet.raw_materials_demand_supply > 0.5f * planet.raw_materials_weekly_usage * Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_RAW_MATERIALS;
			case Constants.cargo_type.cargo_type_rare_raw_materials:
				return planet.rare_resources_demand_supply >= MINIMUM_DEMAND_UNITS_FOR_SUBSIDY && planet.rare_resources_demand_supply > 0.5f * planet.rare_resources_weekly_usage * Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_RARE_RESOURCES;
			case Constants.cargo_type.cargo_type_dilithium_crystals:
				return planet.dilithium_crystal_demand_supply >= MINIMUM_DEMAND_UNITS_FOR_SUBSIDY && planet.dilithium_crystal_demand_supply > 0.5f * planet.dilithium_crystal_weekly_usage * Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_DILITHIUM_CRYSTALS;
			case Constants.cargo_type.cargo_type_machinery:
				// Machinery counts as short when the planet holds under half of
				// MAX_MACHINERY_PER_PLANET.
				return planet.machinery_demand_supply >= MINIMUM_DEMAND_UNITS_FOR_SUBSIDY && planet.machinery_amount < 0.5f * Constants.MAX_MACHINERY_PER_PLANET;
			default:
				// Cargo types not listed here are never considered short.
				return false;
		}
	}

	float GetBaseFareOfCargo(Constants.cargo_type which_cargo_type) {
		switch (which_cargo_type) {
			case Constants.cargo_type.cargo_type_food: return Constants.CARGO_FOOD_BASE_FAIR;
			case Constants.cargo_type.cargo_type_water: return Constants.CARGO_WATER_BASE_FAIR;
			case Constants.cargo_type.cargo_type_consumer_goods: return Constants.CARGO_CONSUMER_GOODS_BASE_FAIR;
			case Constants.cargo_type.cargo_type_raw_materials: return Constants.CARGO_RAW_MATERIALS_BASE_FAIR;
			case Constants.cargo_type.cargo_type_rare_raw_materials: return Constants.CARGO_RARE_RAW_RESOURCES_BASE_FAIR;
			case Constants.cargo_type.cargo_type_dilithium_crystals: return Constants.CARGO_DILITHIUM_CRYSTALS_BASE_FAIR;
			case Constants.cargo_type.cargo_type_machinery: return Constants.CARGO_MACHINERY_BASE_FAIR;
			// Cargo types not listed here get a fare of 0, so any subsidy for them would pay
			// nothing.
			default: return 0;
		}
	}

	string GetCargoName(Constants.cargo_type which_cargo_type) {
		switch (which_cargo_type) {
			case Constants.cargo_type.cargo_type_food: return "food";
			case Constants.cargo_type.cargo_type_water: return "water";
			case Constants.cargo_type.cargo_type_consumer_goods: return "consumer goods";
			case Constants.cargo_type.cargo_type_raw_materials: return "raw materials";
			case Constants.cargo_type.cargo_type_rare_raw_materials: return "rare resources";
			case Constants.cargo_type.cargo_type_dilithium_crystals: return "dilithium crystals";
			case Constants.cargo_type.cargo_type_machinery: return "machinery";
			default: return "cargo";
		}
	}

	public void CheckAllPlanetsForNewConditionsOrSubsidies() {
		Simulation_Master sm = Globals.simulation_master.GetComponent<Simulation_Master>();
		Constants.cargo_type[] subsidized_cargo_types = {
			Constants.cargo_type.cargo_type_food, Constants.cargo_type.cargo_type_water, Constants.cargo_type.cargo_type_consumer_goods,
			Constants.cargo_type.cargo_type_raw_materials, Constants.cargo_type.cargo_type_rare_raw_materials,
			Constants.cargo_type.cargo_type_machinery, Constants.cargo_type.cargo_type_dilithium_crystals
		};

		for (int i = 0; i < sm.celestial_object_link.celestial_objects.Count; i++) {
			if (sm.celestial_object_link.celestial_objects[i].celestial_object_type != Constants.Celestial_Object_Type.planetoid) {
				continue;
			}
			Planetoid planet = sm.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>();
			// A spaceport_id of -5 and populations under 1000 both rule a planet out.
			if (planet.spaceport_id == -5 || planet.population < MINIMUM_POPULATION_FOR_SUBSIDIES) {
				continue;
			}
			for (int c = 0; c < subsidized_cargo_types.Length; c++) {
				Constants.cargo_type which_cargo_type = subsidized_cargo_types[c];
				// Skipping pairs that already have an entry keeps at most one subsidy per planet
				// and cargo type.
				if (FindConditionOrSubsidy(planet.celestial_object_id, which_cargo_type) != -5 || !IsCargoShortOnPlanetoid(planet, which_cargo_type)) {
					continue;
				}
				// Random.Range with ints excludes its upper bound, so each qualifying shortage has
				// a 1 in 20 chance per check.
				if (Random.Range(0, CHANCE_OUT_OF_FOR_NEW_SUBSIDY_ON_SHORTAGE) != 0) {
					continue;
				}

				class_conditions_and_subsidies new_subsidy = new class_conditions_and_subsidies();
				new_subsidy.condition_and_subsidy_type = CONDITION_AND_SUBSIDY_TYPE_DELIVERY_SUBSIDY;
				new_subsidy.which_delivery_planetoid_affected = planet.celestial_object_id;
				new_subsidy.which_cargo_type_affecting = which_cargo_type;
				new_subsidy.increased_production = 0;
				new_subsidy.increased_consumption = 0;
				// The float Random.Range includes both bounds, so a base fare of 10 pays between
				// 10 and 30 per unit.
				new_subsidy.cash_reward_per_delivered_unit = GetBaseFareOfCargo(which_cargo_type) * Random.Range(MINIMUM_SUBSIDY_BASE_FARE_MULTIPLIER, MAXIMUM_SUBSIDY_BASE_FARE_MULTIPLIER);
				new_subsidy.reputation_reward_per_delivered_unit = SUBSIDY_REPUTATION_REWARD_PER_DELIVERED_UNIT;
				new_subsidy.reputation_gained_with_what_planet = planet.celestial_object_id;
				// Random.Range with ints excludes its upper bound, so this is 9 to 25 weeks, i.e.
				// 63 to 175 days after today.
				new_subsidy.expires_on_date = sm.current_date + 7 * Random.Range(MINIMUM_SUBSIDY_WEEKS, MAXIMUM_SUBSIDY_WEEKS);
				new_subsidy.expiration_logic_function = EXPIRATION_LOGIC_ON_DATE;
				conditions_and_subsidies.Add(new_subsidy);

				// The new subsidy is the last entry, so Count - 1 is its index.
				SetTextFieldsOfConditionsAndSubsidies(conditions_and_subsidies.Count - 1, planet, true);

				if (sm.game_mode == Constants.GAME_MODE_HOST) {
					NotifyClientNewSubsidiesSendPacket(new_subsidy);
				}
				// At most one new subsidy per planet per check. Cargo types earlier in
				// subsidized_cargo_types get the first roll.
				break;
			}
		}
	}

	public void CheckForAllExpiredConditionsAndSubsidies() {
		Simulation_Master sm = Globals.simulation_master.GetComponent<Simulation_Master>();
		// Walks backwards so RemoveAt does not shift entries that have not been checked yet.
		for (int i = conditions_and_subsidies.Count - 1; i >= 0; i--) {
			// A subsidy is removed on its expiry day itself, not the day after.
			if (sm.current_date >= conditions_and_subsidies[i].expires_on_date) {
				// The planet and cargo are copied out before RemoveAt because the host
				// notification needs them after the entry is gone.
				int which_planetoid_id = conditions_and_subsidies[i].which_delivery_planetoid_affected;
				Constants.cargo_type which_cargo_type = conditions_and_subsidies[i].which_cargo_type_affecting;
				conditions_and_subsidies.RemoveAt(i);
				if (sm.game_mode == Constants.GAME_MODE_HOST) {
					NotifyClientOfRemoveSubsidiesSendPacket(which_planetoid_id, which_cargo_type);
				}
			}
		}
	}

	public void SetTextFieldsOfConditionsAndSubsidies(int which_condition_and_subsidy, Planetoid planet, bool announce_as_news) {
		class_conditions_and_subsidies subsidy = conditions_and_subsidies[which_condition_and_subsidy];
		string cargo_name = GetCargoName(subsidy.which_cargo_type_affecting);
		string expiry_date = Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.ShipDeliveredDateText(subsidy.expires_on_date);

		// "n2" gives two decimals with group separators in the current culture.
		subsidy.tooltip_text = "Subsidy: $" + subsidy.cash_reward_per_delivered_unit.ToString("n2") + " per unit of " + cargo_name + " delivered, until " + expiry_date;
		subsidy.news_text = "The government of " + planet.name + " is short of " + cargo_name + " and will pay $" + subsidy.cash_reward_per_delivered_unit.ToString("n2") + " for every unit delivered until " + expiry_date + ".";

		if (announce_as_news) {
			Globals.simulation_master.GetComponent<Simulation_Master>().NewNewsStory(0, subsidy.news_text, true);
		}
	}

	//--------------------------------------------------------
	//  ***networking, server to clients***
	//--------------------------------------------------------

	public void NotifyClientNewSubsidiesSendPacket(class_conditions_and_subsidies which_subsidy) {
		byte[] packet;
		using (MemoryStream m = new MemoryStream()) {
			using (BinaryWriter writer = new BinaryWriter(m)) {
				writer.Write((uint)Constants.MsgType.Packet);
				writer.Write((uint)Constants.PacketType.notify);
				writer.Write((uint)Constants.NotifySubPacketType.NewSubsidies);
				// Field order and types must match NotifyClientOfNewSubsidiesRecievePacket
				// exactly, since the reader has no field markers.
				writer.Write(which_subsidy.condition_and_subsidy_type);
				writer.Write(which_subsidy.which_delivery_planetoid_affected);
				writer.Write((int)which_subsidy.which_cargo_type_affecting);
				writer.Write(which_subsidy.increased_production);
				writer.Write(which_subsidy.increased_consumption);
				writer.Write(which_subsidy.cash_reward_per_delivered_unit);
				writer.Write(which_subsidy.reputation_reward_per_delivered_unit);
				writer.Write(which_subsidy.reputation_gained_with_what_planet);
				writer.Write(which_subsidy.expires_on_date);
				writer.Write(which_subsidy.expiration_logic_function);
				// BinaryWriter.Write(string) throws on null, so missing text goes out as an empty
				// string.
				writer.Write(which_subsidy.tooltip_text ?? "");
				writer.Write(which_subsidy.news_text ?? "");
			}
			packet = m.ToArray();
		}
		Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendP2PPacketToAll(packet, true);
	}

	public void NotifyClientOfNewSubsidiesRecievePacket(BinaryReader p) {
		class_conditions_and_subsidies new_subsidy = new class_conditions_and_subsidies();
		// Reads in the same order the host wrote the fields, after the three headers.
		new_subsidy.condition_and_subsidy_type = p.ReadInt32();
		new_subsidy.which_delivery_planetoid_affected = p.ReadInt32();
		new_subsidy.which_cargo_type_affecting = (Constants.cargo_type)p.ReadInt32();
		new_subsidy.increased_production = p.ReadSingle();
		new_subsidy.increased_consumption = p.ReadSingle();
		new_subsidy.cash_reward_per_delivered_unit = p.ReadSingle();
		new_subsidy.reputation_reward_per_delivered_unit = p.ReadSingle();
		new_subsidy.reputation_gained_with_what_planet = p.ReadInt32();
		new_subsidy.expires_on_date = p.ReadInt32();
		new_subsidy.expiration_logic_function = p.ReadInt32();
		new_subsidy.tooltip_text = p.ReadString();
		new_subsidy.news_text = p.ReadString();

		//the server sends every subsidy again when a player joins, so an existing one is replaced
		int existing = FindConditionOrSubsidy(new_subsidy.which_delivery_planetoid_affected, new_subsidy.which_cargo_type_affecting);
		// Replacing by planet and cargo keeps at most one entry per pair on the client as well.
		if (existing != -5) {
			conditions_and_subsidies[existing] = new_subsidy;
		} else {
			conditions_and_subsidies.Add(new_subsidy);
		}
	}

	public void NotifyClientOfRemoveSubsidiesSendPacket(int which_planetoid_id, Constants.cargo_type which_cargo_type) {
		// Fixed size of 20 bytes: three uint headers (12 bytes) plus two ints. A MemoryStream over
		// a given array cannot grow, so writing any extra field makes the write throw unless this
		// size is raised too.
		byte[] packet = new byte[12 + (sizeof(int) * 2)];
		using (MemoryStream m = new MemoryStream(packet)) {
			using (BinaryWriter writer = new BinaryWriter(m)) {
				writer.Write((uint)Constants.MsgType.Packet);
				writer.Write((uint)Constants.PacketType.notify);
				writer.Write((uint)Constants.NotifySubPacketType.RemoveSubsidies);
				writer.Write(which_planetoid_id);
				writer.Write((int)which_cargo_type);
			}
		}
		Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendP2PPacketToAll(packet, true);
	}

	public void NotifyClientOfRemoveSubsidiesRecievePacket(BinaryReader p) {
		int which_planetoid_id = p.ReadInt32();
		Constants.cargo_type which_cargo_type = (Constants.cargo_type)p.ReadInt32();
		int existing = FindConditionOrSubsidy(which_planetoid_id, which_cargo_type);
		// A removal for a subsidy the client does not hold is ignored.
		if (existing != -5) {
			conditions_and_subsidies.RemoveAt(existing);
		}
	}
}
