/*
 * Holds one spaceport's gates, costs and passenger routing table, and looks up gates by owner or
 * by docked ship. Gates, companies and ships are identified by integer ids, with -5 meaning none:
 * no owner, no ship or no gate found. Each lookup scans spaceport_gates in list order and returns
 * the first match, so list order decides which gate is picked when several qualify.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spaceport : MonoBehaviour {

	public List<Spaceport_Gate> spaceport_gates = new List<Spaceport_Gate>();
	public int[,] spaceport_hangars = new int[8, 13]; // 2d array used to see what size ship can be taken into the hangars, spaceport_hangars
	public int spaceport_id;
	public int spaceport_type;
	public int planetoid_id_of_host;

	/// <summary>
	/// Both cost arrays are indexed by company id; Spaceport_Gate reads the entry for the local
	/// company.
	/// </summary>
	public float[] per_gate_monthly_cost;
	public float[] gate_initial_buy_cost;
	public int colony_founded_by_which_company;
	public int colony_founded_date;

	public GameObject lightPillar;
	public GameObject buildings;

	public bool has_launched_ship_this_hour_already;

	/// <summary>
	/// One row of a next-hop table: to reach final_destination_planetoid_id, travel first to the
	/// directly connected planetoid, with the route's weight, lowest fare and highest luxury kept
	/// alongside.
	/// </summary>
	[System.Serializable]
	public class class_passenger_routing_table_entry {
		public int final_destination_planetoid_id;
		public int directly_connected_planetoid_to_reach_this_destination;
		public float weight_of_route;
		public float lowest_fare;
		public float highest_luxury;

		public class_passenger_routing_table_entry (int final_destination_planetoid, int directly_connected_planet_to_reach_final_destination, float weight_of_route_a, float lowest_fare_a, float highest_luxury_a) {
			final_destination_planetoid_id = final_destination_planetoid;
			directly_connected_planetoid_to_reach_this_destination = directly_connected_planet_to_reach_final_destination;
			weight_of_route = weight_of_route_a;
			lowest_fare = lowest_fare_a;
			highest_luxury = highest_luxury_a;
		}

		/// <summary>
		/// Leaves every field at zero.
		/// </summary>
		public class_passenger_routing_table_entry () {
		}
	}
	public List<class_passenger_routing_table_entry> passenger_routing_table = new List<class_passenger_routing_table_entry>();

	// Use this for initialization
	void Start () {
	
		has_launched_ship_this_hour_already = false;
	}

	public void enable() {

		lightPillar.SetActive (true);
		buildings.SetActive (true);
	}

	public void disable() {
		
		lightPillar.SetActive (false);
		buildings.SetActive (false);
	}

	// looking for an unowned gate
	public int FindFreeGate() {
		
		// Returns the first gate with no owner, or -5 when every gate is leased or the list is
		// empty.
		foreach (Spaceport_Gate gate in spaceport_gates) {
			if (gate.owning_company == -5) {
				return gate.spaceport_gate_id;
			}
		}

		return -5;
	}

	/// <summary>
	/// Works in two passes. The first looks for a gate this company owns that already holds this
	/// ship, so a docked ship gets its own gate back rather than another. The second takes any
	/// empty gate the company owns. Returns -5 when neither exists.
	/// </summary>
	public int FindOpenGateOwnedByCompany (int which_company, int for_which_ship) {
		
		foreach (Spaceport_Gate gate in spaceport_gates) {
			if (gate.owning_company == which_company && gate.occupied_by_starship == for_which_ship) {
				return gate.spaceport_gate_id;
			}
		}

		// failed to find one that already had the starship for this company, so let them get any gate that is open
		foreach (Spaceport_Gate gate in spaceport_gates) {
			if (gate.owning_company == which_company && gate.occupied_by_starship == -5) {
				return gate.spaceport_gate_id;
			}
		}

		return -5;
	}

	/// <summary>
	/// Ignores ownership, so passing -5 returns the first empty gate of any owner.
	/// </summary>
	public int FindGateByOccupiedShipID (int which_ship) {

		foreach (Spaceport_Gate gate in spaceport_gates) {
			if (gate.occupied_by_starship == which_ship) {
				return gate.spaceport_gate_id;
			}
		}

		return -5;
	}

	/// <summary>
	/// Ships enter and leave at the light pillar's position.
	/// </summary>
	public Vector3 GetShipEntryExitLocationOfSpaceport () {
		return lightPillar.transform.position;
	}
}
