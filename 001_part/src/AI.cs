/*
 * Runs one computer-controlled trading company as a Unity component, acting on the shared
 * Simulation_Master. Each AITakeTrun call either runs the next queued AI_Action or, when the queue
 * is empty, does one planning step. Planning cycles through reviewing flights in batches, then
 * surface buildings at bases, then ships. After that it either rescores planets and route
 * opportunities, or turns the best opportunity into queued lease, buy, create, add-stop and assign
 * steps. The lists on the class are the AI's own records, kept beside the game's objects.
 * Placeholder records with NONE ids stand for ships and flights whose queued creation has not yet
 * run.
 */
using UnityEngine;
using System.Collections.Generic;
using System; // for comparison


/// <summary>
/// State persists between calls, so an outside caller must invoke AITakeTrun repeatedly to drive
/// the AI. Start and Update do nothing.
/// </summary>
public class AI : MonoBehaviour {

	/// <summary>
	/// Source of the motivation weights used throughout the scoring; they are read from
	/// ai_motivations at the position given by motivation_type.
	/// </summary>
	public AI_Manager ai_manager_link;
	/// <summary>
	/// Index into the company list and into each spaceport's gate_initial_buy_cost array, and
	/// passed to every company action on the simulation.
	/// </summary>
	public int company_id;
	/// <summary>
	/// Its integer value is added to the size of each flight-review batch in AIReviewFlights.
	/// </summary>
	public Constants.Difficulty difficulty;
	/// <summary>
	/// Selects which entry of ai_manager_link.ai_motivations weights every score this AI computes.
	/// </summary>
	public AI_Manager.AI_Motivation_Type motivation_type;

	/// <summary>
	/// Rebuilt by AIGetPlanetScores and holds only planets whose summed surplus is positive.
	/// AIGetOpportunities skips any origin planet with no entry here.
	/// </summary>
	public List<AI_Planet_Score> planet_scores = new List<AI_Planet_Score>();
	/// <summary>
	/// Recomputed on every AIChooseShip call for one route and demand, so entries only describe the
	/// most recent route asked about.
	/// </summary>
	public List<AI_Ship_Score> ship_scores = new List<AI_Ship_Score>();
	/// <summary>
	/// GetAIBaseFromSpaceportID returns the first base with a matching spaceport. Gate leases are
	/// queued for route ends that have no base here.
	/// </summary>
	public List<AI_Base> bases = new List<AI_Base>();
	/// <summary>
	/// Runs first in, first out: AITakeTrun takes index 0 and runs it, and new actions are appended
	/// at the end. A multi-step plan therefore runs in queued order unless a failure handler calls
	/// actions.Clear().
	/// </summary>
	public List<AI_Action> actions = new List<AI_Action>();
	/// <summary>
	/// List positions matter: last_flight_index walks this list by position, and
	/// IsShipSuitableForFlight takes positions rather than ids.
	/// </summary>
	public List<AI_Flight> flights = new List<AI_Flight>();
	/// <summary>
	/// Records whose ship_id is NONE are skipped by the reviews that look up real starships.
	/// </summary>
	public List<AI_Ship> ships = new List<AI_Ship>();
	/// <summary>
	/// Filled by AIGetOpportunities and consumed by AIChooseOpportunity, which zeroes per-cargo
	/// scores as it uses them and removes an entry once all are zero. A new scan is queued only
	/// when this list is empty at the end of a review cycle.
	/// </summary>
	public List<AI_Opportunities_Score> opportunities = new List<AI_Opportunities_Score>();

	/// <summary>
	/// Each value is handled by one case in Action. The meaning and order of the ids carried by an
	/// AI_Action depend on this type and must match what the matching AddAction method stores.
	/// </summary>
	public enum AI_Action_Type {
		buy_ship,
		sell_ship,
		lease_gate,
		unlease_gate,
		create_flight,
		delete_flight,
		add_stop,
		remove_stop,
		assign_ship_to_flight,
		unassign_ship_from_flight,
		get_opportunities,
		out_of_money,
		take_loan,
		surface_building,
		start_ship
	};

	#region class definitions

	/// <summary>
	/// scores has one slot per cargo type, indexed by casting cargo_type to int. score is the sum
	/// of the slots that exceeded 0.5, and the other slots are zero.
	/// </summary>
	[Serializable]
	public class AI_Planet_Score {

		public int planet_id;
		public float score;
		public float[] scores;

		public AI_Planet_Score(int planet_id, float score, float[] scores) {
			this.planet_id = planet_id;
			this.score = score;
			this.scores = scores;
		}

	}

	/// <summary>
	/// From AIGetOpportunities, distance holds the distance penalty (distance times
	/// distance_motivation), not the raw distance. The supply-route entries built in the fuel
	/// checks pass the raw GetDistance value and a null scores array, and those entries are never
	/// added to opportunities.
	/// </summary>
	[Serializable]
	public class AI_Opportunities_Score {

		public int origin_planet_id;
		public int destination_planet_id;
		public float score;
		public float[] scores;
		public float distance;

		public AI_Opportunities_Score(int origin_planet_id, int destination_planet_id, float score, float[] scores, float distance) {
			this.origin_planet_id = origin_planet_id;
			this.destination_planet_id = destination_planet_id;
			this.score = score;
			this.scores = scores;
			this.distance = distance;
		}

	}

	/// <summary>
	/// Lower is better: FindTopAIShipScore keeps the smallest score among eligible types.
	/// </summary>
	[Serializable]
	public class AI_Ship_Score {

		public int ship_type;
		public float score;

		public AI_Ship_Score(int ship_type, float score) {
			this.ship_type = ship_type;
			this.score = score;
		}

	}

	/// <summary>
	/// gates_owned is read when counting occupied gates for taxi services and when deciding whether
	/// to lease after a failed ship assignment.
	/// </summary>
	[Serializable]
	public class AI_Base {

		public int spaceport_id;
		public int planet_id;
		public List<int> gates_owned = new List<int>();

		public AI_Base(int spaceport_id, int planet_id) {
			this.spaceport_id = spaceport_id;
			this.planet_id = planet_id;
		}


	}

	/// <summary>
	/// ids is filled element by element from the array, so AddActionBuyShip can append cargo types
	/// to the action's list without touching the caller's array.
	/// </summary>
	[Serializable]
	public class AI_Action {

		public AI_Action_Type action_type;
		public List<int> ids = new List<int>();

		public AI_Action(AI_Action_Type action_type, int[] ids) {
			this.action_type = action_type;
			foreach (int id in ids) {
				this.ids.Add(id);
			}
		}

	}

	/// <summary>
	/// This is the AI's record of a flight. flight_id is NONE until the flight exists.
	/// </summary>
	[Serializable]
	public class AI_Flight {

		public int flight_id;
		public int origin_planet_id;
		public int destination_planet_id;
		/// <summary>
		/// AISetUpFlight and AIReviewFlights give the ship records they create this same list
		/// object. IsShipSuitableForFlight relies on that sharing when it compares the two lists
		/// with ==.
		/// </summary>
		public List<Constants.cargo_type> ai_cargo_types = new List<Constants.cargo_type>();
		public float score;
		public float distance;
		public float profit;
		/// <summary>
		/// The AI's own count, raised by a successful AIAssignShipToFlight and lowered by unassign
		/// and sell. It scales the demand thresholds in GetFlightCapacity and GetFlightDemand.
		/// </summary>
		public int ships_assigned_to_this_flight;
		/// <summary>
		/// Lowered by one each time AIReviewFlights visits this flight and reset to cooldown after
		/// a change. Changes are allowed only at 0.
		/// </summary>
		public int flight_changed_recently_cooldown;

		public AI_Flight(int flight_id, int origin_planet_id, int destination_planet_id, float score, float distance, List<Constants.cargo_type> ai_cargo_types) {
			this.flight_id = flight_id;
			this.origin_planet_id = origin_planet_id;
			this.destination_planet_id = destination_planet_id;
			this.score = score;
			this.distance = distance;
			this.ai_cargo_types = ai_cargo_types;
		}

	}

	/// <summary>
	/// This is the AI's record of a ship. ship_id is NONE until it is bought, and flight_id
	/// is NONE when it is unassigned.
	/// </summary>
	[Serializable]
	public class AI_Ship {

		public int ship_id;
		public List<Constants.cargo_type> ai_cargo_types = new List<Constants.cargo_type>();
		public int flight_id;

		public AI_Ship(int ship_id, List<Constants.cargo_type> ai_cargo_types) {
			this.ship_id = ship_id;
			// A new ship record always starts unassigned, whatever list it is given.
			this.flight_id = Constants.NONE;
			this.ai_cargo_types = ai_cargo_types;
		}


	}

	#endregion

	#region Start Awake Update

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		
	}
	#endregion

	/**** Large Scale Take Turn  ****/
	private int last_flight_index = 0;
	/// <summary>
	/// Number of flights one AIReviewFlights call may visit past last_flight_index, before
	/// difficulty's integer value is added.
	/// </summary>
	private int max_flight_index_per_review = 100;
	/// <summary>
	/// Visits a flight must wait after a change. With 3, the next three visits lower it to 2, 1 and
	/// 0, and because the decrement comes before the checks, the flight can change again on that
	/// third visit.
	/// </summary>
	private int cooldown = 3;

	/// <summary>
	/// Advances the AI by exactly one step per call, so the caller's call rate sets its pace. A
	/// non-empty queue always takes priority over planning.
	/// </summary>
	public void AITakeTrun() {

		if (actions.Count == 0) {
			// last_flight_index doubles as a phase counter. From 0 to flights.Count-1 it means
			// flight review, flights.Count means surface buildings, flights.Count+1 means ships,
			// and anything larger ends the cycle. With no flights, three calls go buildings (index
			// 0 to 1), ships (1 to 2), then this reset branch.
			if (last_flight_index > flights.Count + 1) {
				last_flight_index = 0;
				// Rescoring happens only once every opportunity has been used up. Otherwise the
				// turn goes to the best remaining opportunity. The scan is queued rather than run
				// here, so it runs on the next call after the planet scores it needs.
				if (opportunities.Count == 0) {
					AIGetPlanetScores();
					AddActionGetOpportunities();
				} else {
					AIChooseOpportunity();
				}
			} else if (last_flight_index == flights.Count) {
				AIReviewSurfaceBuildings();
				last_flight_index++;
			} else if (last_flight_index == flights.Count + 1) {
				AIReviewShips();
				last_flight_index++;
			} else {
				AIReviewFlights();
			}
		} else {
			// The entry is removed before it runs because handlers such as AILeaseGate and
			// AIAddStop call actions.Clear(), and a RemoveAt(0) afterwards would throw on the
			// empty list. AIAssignShipToFlight can also append a retry of itself.
			AI_Action temp_action = actions[0];
			actions.RemoveAt(0);
			Action(temp_action);
		}
	}

	/// <summary>
	/// Unpacks ids by position for each action type. Positions must match what the matching
	/// AddAction method stored, and an action with too few ids throws on indexing.
	/// </summary>
	private void Action(AI_Action action) {

		switch (action.action_type) {
			case AI_Action_Type.buy_ship:
				List<Constants.cargo_type> cargo_types = new List<Constants.cargo_type>();
				// buy_ship stores ship type, first planet and second planet, followed by any
				// number of cargo types, so every entry from index 3 on is cast back to
				// cargo_type.
				for (int j = 3; j < action.ids.Count; j++) {
					cargo_types.Add((Constants.cargo_type)action.ids[j]);
				}
				AIBuyShip(action.ids[0], action.ids[1], action.ids[2], cargo_types);
				break;
			case AI_Action_Type.sell_ship:
				AISellShip(action.ids[0]);
				break;
			case AI_Action_Type.lease_gate:
				AILeaseGate(action.ids[0]);
				break;
			case AI_Action_Type.unlease_gate:
				AIUnLeaseGate(action.ids[0], action.ids[1]);
				break;
			case AI_Action_Type.create_flight:
				AICreateFlight();
				break;
			case AI_Action_Type.delete_flight:
				AIDeleteFlight(action.ids[0]);
				break;
			case AI_Action_Type.add_stop:
				AIAddStop(action.ids[0], action.ids[1]);
				break;
			case AI_Action_Type.remove_stop:
				AIRemoveStop(action.ids[0], action.ids[1]);
				break;
			case AI_Action_Type.assign_ship_to_flight:
				AIAssignShipToFlight(action.ids[0], action.ids[1]);
				break;
			case AI_Action_Type.unassign_ship_from_flight:
				AIUnAssignShipFromFlight(action.ids[0], action.ids[1]);
				break;
			case AI_Action_Type.get_opportunities:
				AIGetOpportunities();
				break;
			case AI_Action_Type.out_of_money:
				AIOutOfMoney();
				break;
			case AI_Action_Type.take_loan:
				AITakeLoan();
				break;
			case AI_Action_Type.surface_building:
				AISurfaceBuilding(action.ids[0], action.ids[1], (Constants.surface_building_build_button_type)action.ids[2]);
				break;
			case AI_Action_Type.start_ship:
				AIStartShip(action.ids[0]);
				break;




		}

	}

	#region Planet Analysis

	/// <summary>
	/// Scores each spaceport's host planet by its surpluses, using negated demand_supply values so
	/// that a surplus scores positive. For example, food_demand_supply of -3 gives a food score of
	/// 3, while a water score of 0.2 is zeroed by the 0.5 cutoff below.
	/// </summary>
	public void AIGetPlanetScores() { // determines if production of goods is suitable as opportunity to sell

		planet_scores.Clear();

		// Walks spaceports rather than planets, so a planet hosting several spaceports gets one
		// entry per spaceport.
		for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports.Count; i ++) {
			Planetoid planetoid_link = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[i].planetoid_id_of_host].GetComponent<Planetoid>();
			// Twelve slots indexed by casting cargo_type to int. Slots not assigned below stay
			// zero.
			float[] scores = new float[12];
			scores[(int)Constants.cargo_type.cargo_type_food] = planetoid_link.food_demand_supply * -1;
			scores[(int)Constants.cargo_type.cargo_type_water] = planetoid_link.water_demand_supply * -1;
			scores[(int)Constants.cargo_type.cargo_type_consumer_goods] = planetoid_link.goods_demand_supply * -1;
			scores[(int)Constants.cargo_type.cargo_type_raw_materials] = planetoid_link.raw_materials_demand_supply * -1;
			scores[(int)Constants.cargo_type.cargo_type_rare_raw_materials] = planetoid_link.rare_resources_demand_supply * -1;
			scores[(int)Constants.cargo_type.cargo_type_machinery] = planetoid_link.machinery_demand_supply * -1;
            // The passenger and fuel slots take the supply values as they are, without the sign
            // flip used for the goods above.
            scores[(int)Constants.cargo_type.cargo_type_passenger_type_colonist] = planetoid_link.colonist_supply;
            scores[(int)Constants.cargo_type.cargo_type_passenger_type_tourist] = planetoid_link.tourist_supply;
            scores[(int)Constants.cargo_type.cargo_type_passenger_type_business] = planetoid_link.business_supply;
            scores[(int)Constants.cargo_type.cargo_type_dilithium_crystals] = planetoid_link.dilithium_crystal_demand_supply * -1;
            scores[(int)Constants.cargo_type.cargo_type_dilithium_fuel] = planetoid_link.dilithium_fuel_supply;

            //make sure opprortunity is actual opportunity
            float sum_of_scores = 0;

			// Entries at or below 0.5 are zeroed, so the later test planet_score_1.scores[j] > 0.5
			// in AIGetOpportunities treats them as having no supply. Only surviving entries add to
			// the sum.
			for (int j = 0; j < scores.Length; j ++) {
				if (scores[j] > 0.5f) {
					sum_of_scores += scores[j];
				} else {
					scores[j] = 0;
				}
			}

			// A planet with nothing above the cutoff gets no entry, which is why
			// FindPlanetScoreFromID later returns null for it.
			if (sum_of_scores > 0) { //if planet has opportunity
				planet_scores.Add(new AI_Planet_Score(planetoid_link.celestial_object_id, sum_of_scores, scores));
			}
		}
	}

	/// <summary>
	/// Rebuilds the origin-destination pairs worth serving. A cargo's score is the destination's
	/// demand weighted by motivation, kept only where the origin has enough of it, less a distance
	/// penalty. The sum is then scaled by a local, in-system or interstellar motivation and raised
	/// by destination population.
	/// </summary>
	public void AIGetOpportunities() { // creates list of all potential flights, regardless of if they exist

		opportunities.Clear();

		# region Build List of Opportunities

		foreach (Spaceport spaceport_origin in Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports) {
	
			AI_Planet_Score planet_score_1 = FindPlanetScoreFromID(spaceport_origin.planetoid_id_of_host);

			// Origins with no planet score are skipped, so AIGetPlanetScores must have run first
			// for this scan to find anything.
			if (planet_score_1 != null) {
			
				foreach (Spaceport spaceport_destination in Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports) {
		
					Planetoid destination_planet = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[spaceport_destination.planetoid_id_of_host].GetComponent<Planetoid>();

					// Starts with every cargo open. A cargo is closed when an AI flight already
					// links this origin with a base at the destination spaceport, in either
					// direction, and carries that cargo.
					bool[] not_doing_cargo_type_already = new bool[12];
					for (int i = 0; i < not_doing_cargo_type_already.Length; i ++) {
						not_doing_cargo_type_already[i] = true;
					}
					foreach (AI_Base ai_base in bases) {
						if (ai_base.spaceport_id == spaceport_destination.spaceport_id) {
							for (int j = 0; j < flights.Count; j ++) {
								// The AI record's flight_id indexes the game's flight list
								// directly. Only flights with exactly two stops are compared; any
								// other flight is logged and ignored.
								List<Flight_Manager.class_flight_stops> stops = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[flights[j].flight_id].planetoid_stops_for_this_flight;
								if (stops.Count == 2) {
									if ( (stops[0].which_starport_id == spaceport_origin.spaceport_id && stops[1].which_starport_id == ai_base.spaceport_id) || (stops[1].which_starport_id == spaceport_origin.spaceport_id && stops[0].which_starport_id == ai_base.spaceport_id)) {
										foreach (Constants.cargo_type type in flights[j].ai_cargo_types) {
											not_doing_cargo_type_already[(int)type] = false;
										}
									}
								} else {
									Debug.Log("AI ERROR: Flight " + flights[j] + " does not have two stops");
								}

							}
						}
					}

					// The cargo-closing pass above runs even for a pair on one planet; this test
					// then skips scoring that pair.
					if (spaceport_origin.planetoid_id_of_host != spaceport_destination.planetoid_id_of_host) { //ensure origin and destination DIFFERENT planets
						
						Planetoid planet_1 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_score_1.planet_id].GetComponent<Planetoid>();
	
						// The penalty is subtracted once for each cargo that survives the filter
						// below, so more cargo types mean more total penalty. For example,
						// distance 40 with a distance_motivation of 0.05 gives a penalty of 2.
						float distance_score = GetDistance(spaceport_origin.planetoid_id_of_host, spaceport_destination.planetoid_id_of_host) * ai_manager_link.ai_motivations[(int)motivation_type].distance_motivation;

						float[] scores = new float[12];

						// Each cargo is scored only when the origin-side value tested for it
						// passes its threshold: 1 for most goods, 0.5 for raw materials, 10 for
						// each passenger kind and 0 for crystals. Otherwise its slot stays zero.
						if (planet_1.food_weekly_production > 1) {
							scores[(int)Constants.cargo_type.cargo_type_food] = destination_planet.food_demand_supply * ai_manager_link.ai_motivations[(int)motivation_type].food_motivation;
						}

						if (planet_1.water_weekly_production > 1) {
							scores[(int)Constants.cargo_type.cargo_type_water] = destination_planet.water_demand_supply * ai_manager_link.ai_motivations[(int)motivation_type].water_motivation;
						}

						if (planet_1.consumer_goods_weekly_production > 1) {
							scores[(int)Constants.cargo_type.cargo_type_consumer_goods] = destination_planet.goods_demand_supply * ai_manager_link.ai_motivations[(int)motivation_type].consumer_goods_motivation;
						}

						if (planet_1.raw_materials_weekly_production > .5f) {
							scores[(int)Constants.cargo_type.cargo_type_raw_materials] = destination_planet.raw_materials_demand_supply * ai_manager_link.ai_motivations[(int)motivation_type].raw_materials_motivation;
						}

						if (planet_1.rare_resources_weekly_production > 1) {
							scores[(int)Constants.cargo_type.cargo_type_rare_raw_materials] = destination_planet.rare_resources_demand_supply * ai_manager_link.ai_motivations[(int)motivation_type].rare_materials_motivation;
						}

						if (planet_1.rare_resources_weekly_usage > 1) {
							scores[(int)Constants.cargo_type.cargo_type_machinery] = destination_planet.machinery_demand_supply * ai_manager_link.ai_motivations[(int)motivation_type].machinery_motivation;
						}

						if (planet_1.colonist_supply > 10) {
							scores[(int)Constants.cargo_type.cargo_type_passenger_type_colonist] = destination_planet.colonist_demand * ai_manager_link.ai_motivations[(int)motivation_type].colonist_motivation;
						}

						if (planet_1.tourist_supply > 10) {
							scores[(int)Constants.cargo_type.cargo_type_passenger_type_tourist] = destination_planet.tourist_demand * ai_manager_link.ai_motivations[(int)motivation_type].tourist_motivation;
						}

						if (planet_1.business_supply > 10) {
							scores[(int)Constants.cargo_type.cargo_type_passenger_type_business] = destination_planet.business_demand * ai_manager_link.ai_motivations[(int)motivation_type].business_motivation;
						}

                        if (planet_1.dilithium_crystal_weekly_production > 0) {
                            scores[(int)Constants.cargo_type.cargo_type_dilithium_crystals] = destination_planet.dilithium_crystal_demand_supply * ai_manager_link.ai_motivations[(int)motivation_type].dilithium_crystal_motivation;
                        }

                        
                        
                        //make sure opprortunity is actual opportunity
						float sum_of_scores = 0;

						// A cargo counts only if the destination score, the origin's surplus score
						// and the not-served flag all agree. For example, food 10 and water 4 with
						// a penalty of 2 sum to (10-2)+(4-2)=10, while the stored scores keep 10
						// and 4 without the penalty.
						for (int j = 0; j < scores.Length; j ++) {
							if (scores[j] > 0.5f && planet_score_1.scores[j] > 0.5f && not_doing_cargo_type_already[j]) {
								sum_of_scores += (scores[j] - distance_score);
							} else {
								scores[j] = 0;
							}
						}

						//bonus for building in local area
						if (IsFlightLocal(spaceport_origin.planetoid_id_of_host, spaceport_destination.planetoid_id_of_host)) {
							sum_of_scores *= ai_manager_link.ai_motivations[(int)motivation_type].local_motivation;
						}

						// The local and interstellar multipliers each apply when their own test
						// holds; the system multiplier applies only when neither does. Because
						// they multiply the sum, a negative sum stays negative under any positive
						// multiplier.
						if (!IsFlightInterstellar(spaceport_origin.planetoid_id_of_host, spaceport_destination.planetoid_id_of_host) && !IsFlightLocal(spaceport_origin.planetoid_id_of_host, spaceport_destination.planetoid_id_of_host)) {
							sum_of_scores *= ai_manager_link.ai_motivations[(int)motivation_type].system_motivation;
						}

						if (IsFlightInterstellar(spaceport_origin.planetoid_id_of_host, spaceport_destination.planetoid_id_of_host)) {
							sum_of_scores *= ai_manager_link.ai_motivations[(int)motivation_type].interstellar_motivation;
						}

                        //bonus for building in developed area
                        sum_of_scores += destination_planet.population * ai_manager_link.ai_motivations[(int)motivation_type].population_motiviation;



                        if (sum_of_scores > 0) { //if route doesn't exist and is viable
							
							// The same planet pair can come up again when a planet hosts several
							// spaceports, and only the first one found is kept.
							bool duplicate = false;
							foreach (AI_Opportunities_Score opportunity_check in opportunities) {
								if (opportunity_check.origin_planet_id == spaceport_origin.planetoid_id_of_host && opportunity_check.destination_planet_id == spaceport_destination.planetoid_id_of_host) {
									duplicate = true;
									break;
								}
							}

							if (!duplicate) {
								opportunities.Add(new AI_Opportunities_Score(spaceport_origin.planetoid_id_of_host, spaceport_destination.planetoid_id_of_host, sum_of_scores, scores, distance_score));
							}
						}
					}
				}
			}
		}

		#endregion

		// Sorted ascending by score. FindTopAIOpportunityScore scans for the maximum anyway, so
		// this order does not decide which opportunity is picked.
		opportunities.Sort (delegate (AI_Opportunities_Score p1, AI_Opportunities_Score p2) {
			return p1.score.CompareTo (p2.score);
		});

	}

	/// <summary>
	/// Rebuilds ship_scores for the ship types on sale today, where lower is better. Price per
	/// slot, fuel use, unreliability and refit time raise the score, while capacity weighted by
	/// demand and speed lower it.
	/// </summary>
	public void AIGetShipScores(int origin_planet_id, int destination_planet_id, float demand) {

		float spawn_radius_origin = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[origin_planet_id].GetComponent<Planetoid>().spawned_radius;
		float spawn_radius_destination = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[destination_planet_id].GetComponent<Planetoid>().spawned_radius;
		// The sum of both planets' spawned radii multiplies every escape-gravity fuel term below,
		// so routes between larger bodies weigh fuel use more.
		float gravity_multiplier = spawn_radius_origin + spawn_radius_destination;
		bool interstellar = IsFlightInterstellar(origin_planet_id, destination_planet_id);

		ship_scores.Clear();

		foreach (Starship_Manager.class_starship_type starship_type in Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types) {

			// On sale means day_to_begin_sales <= current_date < day_to_end_sales, so a type is no
			// longer offered on its end day.
			if (starship_type.day_to_begin_sales <= Globals.simulation_master.GetComponent<Simulation_Master>().current_date && starship_type.day_to_end_sales > Globals.simulation_master.GetComponent<Simulation_Master>().current_date) {

				float interstellar_score = 0;

				// Interstellar speed lowers the score only on interstellar routes; inside one
				// system it counts for nothing.
				if (interstellar) {
					interstellar_score = starship_type.interstellar_speed;
				} else {
					interstellar_score = 0;
				}


				// Because demand multiplies cargo_slots, higher demand favours larger ships. With
				// price 1000 and 10 slots the first term is 100, and each unit of demand divided
				// by AI_SHIP_SLOTS_BALANCER lowers the score by 10.
				float ship_score = starship_type.price_of_ship / starship_type.cargo_slots 
					- starship_type.cargo_slots * (demand / Constants.AI_SHIP_SLOTS_BALANCER)
					+ (starship_type.base_fuel_usage_escaping_gravity_per_earth_mass * gravity_multiplier
						+ starship_type.fuel_usage_escaping_gravity_per_occupied_cargo_per_earth_mass * starship_type.cargo_slots * gravity_multiplier
						+ starship_type.base_fuel_usage_per_day_of_acceleration * starship_type.time_to_reach_top_speed
						) * Constants.AI_SHIP_FUEL_BALANCER * ai_manager_link.ai_motivations[(int)motivation_type].mpg_motivation
					+ (1 - starship_type.base_reliability) * starship_type.refit_time * Constants.AI_SHIP_RELIABILITY_BALANCER
					- interstellar_score * Constants.AI_SHIP_INTERSTELLAR_SPEED_BALANCER * ai_manager_link.ai_motivations[(int)motivation_type].speed_motivation
					- starship_type.star_system_top_speed * Constants.AI_SHIP_SYSTEM_SPEED_BALANCER * ai_manager_link.ai_motivations[(int)motivation_type].speed_motivation;
				ship_scores.Add(new AI_Ship_Score(starship_type.starship_type_id, ship_score));
			}
		}
	}

	/// <summary>
	/// Leases a gate at the spaceport of the best-scoring planet when the AI has no base there.
	/// With no planet scores, or with a base already there, it queues an opportunity scan instead.
	/// </summary>
	private void AIChooseBaseOfOperations() {
		AI_Planet_Score top_score = FindTopAIPlanetScore();

		if (top_score != null && GetAIBaseFromSpaceportID(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[top_score.planet_id].GetComponent<Planetoid>().spaceport_id) == null) {
			AddActionLeaseGate(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[top_score.planet_id].GetComponent<Planetoid>().spaceport_id);
		} else {
			AddActionGetOpportunities();
		}
	}

	/// <summary>
	/// Works on the highest-scoring opportunity and its best cargo. Above 200 that cargo gets its
	/// own flight. Between 1 and 200 further cargo from the same pair, then from the reverse pair,
	/// is bundled until the total reaches 200. At 1 or below the cargo is discarded. Used cargo
	/// scores are zeroed so each is taken once.
	/// </summary>
	private void AIChooseOpportunity() {

		AI_Opportunities_Score top_score = FindTopAIOpportunityScore();

		// A null cargo type means no slot is above zero, as with an entry kept only for its
		// population bonus, so the opportunity is dropped.
		if (FindTopAIOpportunityCargoType(top_score) == null) {
			opportunities.Remove(top_score);
			return;
		}

		Constants.cargo_type top_score_cargo_type = (Constants.cargo_type)FindTopAIOpportunityCargoType(top_score);

		// A cargo scoring 250 passes this threshold and gets a one-cargo flight with 250 passed on
		// as the demand for the ship choice.
		if (top_score.scores[(int)top_score_cargo_type] > 200f) {

			AISetUpFlight(top_score, new List<Constants.cargo_type>{top_score_cargo_type}, top_score.scores[(int)top_score_cargo_type]);
			top_score.scores[(int)top_score_cargo_type] = 0; //clear score

		} else if (top_score.scores[(int)top_score_cargo_type] > 1) {

			float total_cargo_score = top_score.scores[(int)top_score_cargo_type];
			top_score.scores[(int)top_score_cargo_type] = 0; //clear score

			List<Constants.cargo_type> cargo_types = new List<Constants.cargo_type>{top_score_cargo_type};

			// Adds the next best cargo of the same pair until the total reaches 200. For example,
			// food 120, water 60 and goods 30 give 120, then 180, then 210 and stop with three
			// cargo types.
			while (total_cargo_score < 200f) {
				Constants.cargo_type? next_cargo_type_null = FindTopAIOpportunityCargoType(top_score);
				if (next_cargo_type_null != null) {
					Constants.cargo_type next_cargo_type = (Constants.cargo_type)next_cargo_type_null;
					total_cargo_score += top_score.scores[(int)next_cargo_type];
					top_score.scores[(int)next_cargo_type] = 0;
					cargo_types.Add(next_cargo_type);
				} else {
					break;
				}
			}

			//if still not reaching threshold, find the back haul possibilities
			while (total_cargo_score < 200f) {

				// Back-haul step: takes the best cargo of the opposite-direction opportunity and
				// zeroes it there as well. Its score counts toward the total, but a type already
				// listed is not added twice.
				AI_Opportunities_Score back_haul_opportunity = FindAIOpportunity(top_score.destination_planet_id, top_score.origin_planet_id);
				if (back_haul_opportunity != null) {
					Constants.cargo_type? back_haul_cargo_type_null = FindTopAIOpportunityCargoType(back_haul_opportunity);
					if (back_haul_cargo_type_null != null) {
						Constants.cargo_type back_haul_cargo_type = (Constants.cargo_type)back_haul_cargo_type_null;
						total_cargo_score += back_haul_opportunity.scores[(int)back_haul_cargo_type];
						back_haul_opportunity.scores[(int)back_haul_cargo_type] = 0;
						if (!cargo_types.Contains(back_haul_cargo_type)) {
							cargo_types.Add(back_haul_cargo_type);
						}
					} else {
						break;
					}
				} else {
					break;
				}
			}

			// A bundle of 10 or less gets no flight. The zeroed scores stay zeroed either way, so
			// the same cargo is not offered again.
			if (total_cargo_score > 10f) {
				AISetUpFlight(top_score, cargo_types, total_cargo_score);
			}

		} else {


			top_score.scores[(int)top_score_cargo_type] = 0; //clear score
		}

		//remove scores that are empty
		bool score_is_empty = true;
		// An opportunity leaves the list only once all twelve slots are zero, so a pair with
		// several cargo types is worked through over several cycles.
		foreach (float score in top_score.scores) {
			if (score != 0) {
				score_is_empty = false;
				break;
			}
		}

		if (score_is_empty) {
			opportunities.Remove(top_score);
		}

	}

	/// <summary>
	/// Turns an opportunity into queued actions. It picks a ship type, checks fuel supply for
	/// interstellar routes, queues gate leases for ends with no AI base, then queues the purchase
	/// and route steps with placeholder records. It returns without queuing this route when no ship
	/// fits or a fuel check fails.
	/// </summary>
	private void AISetUpFlight(AI_Opportunities_Score opportunity, List<Constants.cargo_type> cargo_types, float score) {

		int which_ship = AIChooseShip(opportunity.origin_planet_id, opportunity.destination_planet_id, score);

		if (which_ship == Constants.NONE) {
			//none will fit, move on
			return;
		}

		// The fuel checks can themselves call AISetUpFlight for a supply route, so that route's
		// actions and placeholder records enter the queue ahead of this one's.
		if (IsFlightInterstellar(opportunity.origin_planet_id, opportunity.destination_planet_id)) {

			//check fuel production
			if (AICheckFuelForInterstellarFlight(which_ship, opportunity)) {
				print("AI Interstellar flight has fuel");
			} else {
				print("AI Interstellar flight does not have fuel");
				return;
			}

			//check maintenance cover
			if (AICheckMaintenanceCoverForInterstellarFlight(opportunity)) {
				print("AI Interstellar flight has maintenance cover");
			} else {
				print("AI Interstellar flight does not have maintenance cover");
				return;
			}

		}

		// These leases are appended before the purchase, so they run before the ship is bought and
		// the stops are added.
		if (GetAIBaseFromSpaceportID(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[opportunity.origin_planet_id].GetComponent<Planetoid>().spaceport_id) == null) {
			AddActionLeaseGate(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[opportunity.origin_planet_id].GetComponent<Planetoid>().spaceport_id);
		}

		if (GetAIBaseFromSpaceportID(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[opportunity.destination_planet_id].GetComponent<Planetoid>().spaceport_id) == null) {
			AddActionLeaseGate(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[opportunity.destination_planet_id].GetComponent<Planetoid>().spaceport_id);
		}
			
		// The steps are queued in this order: lease gates, buy ship, create flight, add origin
		// stop, add destination stop, assign ship. The ship and flight ids are not known yet, so
		// the AI records and the stop and assign actions carry NONE.
		AddActionBuyShip(which_ship, opportunity.origin_planet_id, opportunity.destination_planet_id, cargo_types);
		// These records stand for the ship and flight being set up. The failure paths in
		// AILeaseGate, AIAddStop and AddActionOutOfMoney remove the first record still holding
		// NONE.
		ships.Add(new AI_Ship(Constants.NONE, cargo_types));
		AddActionCreateFlight();
		// Stores the opportunity's score and distance, together with the same cargo_types list
		// object held by the ship record above.
		flights.Add(new AI_Flight(Constants.NONE, opportunity.origin_planet_id, opportunity.destination_planet_id, score, opportunity.distance, cargo_types));
		AddActionAddStopToFlight(opportunity.origin_planet_id, Constants.NONE);
		AddActionAddStopToFlight(opportunity.destination_planet_id, Constants.NONE);
		AddActionAssignShipToFlight(Constants.NONE, Constants.NONE);

	}

	/// <summary>
	/// One-way range is required first. If the ship can also make the round trip, only the origin
	/// needs fuel supply; otherwise both ends do. Each supply check can queue supply flights or a
	/// refinery as it runs, so those may already be queued when the result is false.
	/// </summary>
	private bool AICheckFuelForInterstellarFlight(int ship_type, AI_Opportunities_Score opportunity) {

		if (DoesShipHaveRangeForFlight(ship_type, opportunity.origin_planet_id, opportunity.destination_planet_id)) {
			if (DoesShipHaveRangeForFlightReturn(ship_type, opportunity.origin_planet_id, opportunity.destination_planet_id)) {
				if (AICheckFuelProductionForInterstellarFlight(opportunity.origin_planet_id)) {
					//fine
					return true;
				} else {
					return false;
				}
			} else {
				if (AICheckFuelProductionForInterstellarFlight(opportunity.destination_planet_id)) {
					if (AICheckFuelProductionForInterstellarFlight(opportunity.origin_planet_id)) {
						//fine
						return true;
					} else {
						return false;
					}
				} else if (AICheckFuelProductionForInterstellarFlight(opportunity.origin_planet_id)) {
					//correct route, need to stop at start point and refill
					return false;
				} else {
					//fail
					return false;
				}
			}
		} else {
			return false;
		}
	}

	/// <summary>
	/// True when this planet can be counted as a fuel source, judged by
	/// DoesPlanetHaveFuelProduction and the crystal supply check. Without local production, it
	/// queues a fuel flight from the closest sibling that has it. Failing that, if crystals can be
	/// had, it queues a small refinery here and reports success.
	/// </summary>
	private bool AICheckFuelProductionForInterstellarFlight(int planet_id) {
		if (DoesPlanetHaveFuelProduction(planet_id)) {
			if (AICheckFuelCrystalSupplyDemand(planet_id)) {
				//Can refuel on site and supplies of crystal are good
				return true;
			} else {
				//Can refuel on site but supplies of crystal are not good
				return false;
			}
		} else {
			int origin_planet_id = FindFuelProductionInSystem(planet_id);
			// Planets with no local production can still be served by a sibling that produces. An
			// NONE result means no producer was found.
			if (origin_planet_id != Constants.NONE) {
				//success
				AI_Opportunities_Score fuel_ai_score = new AI_Opportunities_Score(origin_planet_id, planet_id, 5000f, null, GetDistance(origin_planet_id, planet_id));
				// The supply flight gets a fixed score of 5000, well above the 200 single-cargo
				// threshold, and that same figure goes to AIChooseShip as demand.
				AISetUpFlight (fuel_ai_score, new List<Constants.cargo_type> {Constants.cargo_type.cargo_type_dilithium_fuel}, 5000f);
				if (AICheckFuelCrystalSupplyDemand(origin_planet_id)) {
					//Can refuel by going somewhere else and supplies of crystal are good
					return true;
				} else {
					return false;
				}
			} else {
				// No producer in the system: when crystals can be had, a refinery is queued in the
				// first free slot and success is reported before the building exists.
				if (AICheckFuelCrystalSupplyDemand(planet_id)) {
					//Can't refuel at all (no routes and no production)
					AddActionSurfaceBuilding(planet_id, Constants.NONE, Constants.surface_building_build_button_type.build_small_dilithium_refinary);
					return true;
				} else {
					//Can't refuel at all (no routes and no production) and supplies of crystal are not good
					return false;
				}
			}
		}
	}

	/// <summary>
	/// True when the planet mines crystals itself or a crystal-producing sibling exists. In the
	/// second case, a one-cargo crystal flight from the closest producer is queued unless the AI
	/// already has exactly that flight.
	/// </summary>
	private bool AICheckFuelCrystalSupplyDemand(int planet_id) {
		if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_id].GetComponent<Planetoid>().dilithium_crystal_weekly_production > 0) {
			//local production is available
			return true;
		} else {
			int origin_planet_id = FindCrystalProductionInSystem(planet_id);
			if (origin_planet_id != Constants.NONE) {
				//production is available in the system
				bool flight_exists = false;
				// Only a flight whose sole cargo is crystals from that producer to this planet
				// matches, so a mixed-cargo flight on the same pair does not count.
				foreach (AI_Flight flight in flights) {
					if (flight.origin_planet_id == origin_planet_id && flight.destination_planet_id == planet_id && flight.ai_cargo_types.Count == 1 && flight.ai_cargo_types[0] == Constants.cargo_type.cargo_type_dilithium_crystals) {
						flight_exists = true;
						break;
					}
				}
				if (!flight_exists) {
					AI_Opportunities_Score crystal_ai_score = new AI_Opportunities_Score(origin_planet_id, planet_id, 5000f, null, GetDistance(origin_planet_id, planet_id));
					AISetUpFlight (crystal_ai_score, new List<Constants.cargo_type> {Constants.cargo_type.cargo_type_dilithium_crystals}, 5000f);
				}
				return true;
			} else {
				return false;
			}
		}
	}

	/// <summary>
	/// Returns true for every opportunity, so the maintenance step in AISetUpFlight never stops a
	/// route.
	/// </summary>
	private bool AICheckMaintenanceCoverForInterstellarFlight(AI_Opportunities_Score opportunity) {
		return true;
	}

	/// <summary>
	/// Scores every ship type on sale for the route and demand, then returns the lowest-scoring
	/// eligible type id, or NONE when no type passes the filters in FindTopAIShipScore.
	/// </summary>
	public int AIChooseShip(int origin_planet_id, int destination_planet_id, float demand) {
		AIGetShipScores(origin_planet_id, destination_planet_id, demand);
		AI_Ship_Score score = FindTopAIShipScore(origin_planet_id, destination_planet_id);
		if (score != null) {
			return score.ship_type;
		}
		return Constants.NONE;
	}

	/// <summary>
	/// Walks flights from last_flight_index in a bounded batch, counting down each visited flight's
	/// cooldown. The first flight that needs a change gets its actions queued and ends the batch.
	/// Because last_flight_index is left one past that flight, the next call resumes after it.
	/// </summary>
	private void AIReviewFlights() {
		// i is the exclusive end of the batch. For example, with last_flight_index 0, a difficulty
		// whose value is 1 and 250 flights, indexes 0 through 100 are visited at most.
		for (int i = last_flight_index + max_flight_index_per_review + (int)difficulty, j = last_flight_index; j < flights.Count && j < i; j ++) {

			// The countdown runs before the checks below, so a flight whose cooldown reaches 0
			// here can already be changed on this visit.
			if (flights[j].flight_changed_recently_cooldown > 0) {
				flights[j].flight_changed_recently_cooldown -= 1;
			}

			// Set before the checks so that breaking out below still moves the cursor past this
			// flight.
			last_flight_index = j + 1;

			// The AI record's flight_id indexes the game's flight list directly.
			Flight_Manager.class_flights flight = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[flights[j].flight_id];
			
			if (!flight.flight_is_archived) {

				// Spare market capacity and no cooldown: an idle AI ship with the same cargo list
				// is reused if one exists; otherwise a new one is bought.
				if (AIFlightHasCapacity(flight, flights[j]) && flights[j].flight_changed_recently_cooldown == 0) {
					//need more ships for this one!
					bool ship_found = false;
					// k and j are list positions, not ids; IsShipSuitableForFlight looks both
					// records up by position.
					for (int k = 0; k < ships.Count; k ++) {
						if(IsShipSuitableForFlight(k, j)) {
							AddActionAssignShipToFlight(ships[k].ship_id, flight.flight_id);
							ship_found = true;
							break;
						}
					}

					if (!ship_found) {
						// The demand passed to the ship choice is the flight's stored score plus
						// its current shortfall from GetFlightDemand.
						int which_ship = AIChooseShip(flight.planetoid_stops_for_this_flight[0].which_planetoid_id, flight.planetoid_stops_for_this_flight[1].which_planetoid_id, flights[j].score + GetFlightDemand(flight, flights[j]));
						if (which_ship != Constants.NONE) {
							// The ship is bought for the game flight's first two stops with the
							// flight's own cargo list object, so the new record matches it later
							// in IsShipSuitableForFlight.
							AddActionBuyShip(which_ship, flight.planetoid_stops_for_this_flight[0].which_planetoid_id, flight.planetoid_stops_for_this_flight[1].which_planetoid_id, flights[j].ai_cargo_types);
							// The new ship's id is not known yet, so the assign action and the AI
							// record carry NONE.
							AddActionAssignShipToFlight(Constants.NONE, flight.flight_id);
							ships.Add(new AI_Ship(Constants.NONE, flights[j].ai_cargo_types));
						}
					}

					// The cooldown is set even when no ship could be reused or bought, so the
					// flight waits a few visits before it is tried again.
					flights[j].flight_changed_recently_cooldown = cooldown;

					break;
					
				} else if ( (AIisFlightNotProfitable(flight.flight_id) 
					&& flights[j].ai_cargo_types[0] != Constants.cargo_type.cargo_type_dilithium_crystals 
					&& flights[j].ai_cargo_types[0] != Constants.cargo_type.cargo_type_dilithium_fuel) 
					|| AIisFlightOverCapacity(flight, flights[j]) ) {
					//need less ships - either not profitable, or extra ship is no longer needed
					if (flights[j].flight_changed_recently_cooldown == 0) {
						// Reached when the flight lost more than 10000 over the period and its
						// first cargo is neither crystals nor fuel, or when it is over capacity.
						// The last ship in the game's list for the flight is unassigned; a flight
						// with no ships is deleted instead.
						if (flight.ships_assigned_to_this_flight.Count > 1) {
							AddActionUnAssignShipFromFlight(flight.ships_assigned_to_this_flight[flight.ships_assigned_to_this_flight.Count - 1], flight.flight_id);
						} else if (flight.ships_assigned_to_this_flight.Count == 1) {
							AddActionUnAssignShipFromFlight(flight.ships_assigned_to_this_flight[flight.ships_assigned_to_this_flight.Count - 1], flight.flight_id);
						} else {
							//route is useless, delete it
							AddActionDeleteFlight(flight.flight_id);
						}
						flights[j].flight_changed_recently_cooldown = cooldown;
						break;
					}
				}
			} else { // if flight archived
				// An archived flight is checked only for added capacity. It is unarchived directly
				// on the game's flight object before ships are queued, and losses or over-capacity
				// are not checked for it.
				if (AIFlightHasCapacity(flight, flights[j]) && flights[j].flight_changed_recently_cooldown == 0) {
					//need more ships for this one!

					//unarchive if OK (flight routes can build capacity later)
					flight.flight_is_archived = false;

					bool ship_found = false;
					for (int k = 0; k < ships.Count; k ++) {
						if(IsShipSuitableForFlight(k, j)) {
							AddActionAssignShipToFlight(ships[k].ship_id, flight.flight_id);
							ship_found = true;
							break;
						}
					}

					if (!ship_found) {
						int which_ship = AIChooseShip(flight.planetoid_stops_for_this_flight[0].which_planetoid_id, flight.planetoid_stops_for_this_flight[1].which_planetoid_id, flights[j].score + GetFlightDemand(flight, flights[j]));
						if (which_ship != Constants.NONE) {
							AddActionBuyShip(which_ship, flight.planetoid_stops_for_this_flight[0].which_planetoid_id, flight.planetoid_stops_for_this_flight[1].which_planetoid_id, flights[j].ai_cargo_types);
							AddActionAssignShipToFlight(Constants.NONE, flight.flight_id);
							ships.Add(new AI_Ship(Constants.NONE, flights[j].ai_cargo_types));
						}
					}

					flights[j].flight_changed_recently_cooldown = cooldown;

					break;
				}
			}
		}
	}

	/// <summary>
	/// Reads the company's profit on this flight for a 365 period, stores it on the AI record, and
	/// treats more than 1000 as profitable.
	/// </summary>
	private bool AIisFlightProfitable(int flight_id) {
		float profits = Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetProfitsForFlightForPeriod (company_id, flight_id, 365);
		GetAIFlightFromRouteID(flight_id).profit =  profits;
		if (profits > 1000f) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Same profit read and store as AIisFlightProfitable, but reports true only for a loss below
	/// -10000.
	/// </summary>
	private bool AIisFlightNotProfitable(int flight_id) {
		float profits = Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetProfitsForFlightForPeriod (company_id, flight_id, 365);
		GetAIFlightFromRouteID(flight_id).profit =  profits;
		if (profits < -10000f) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Returns the same result as GetFlightCapacity.
	/// </summary>
	private bool AIFlightHasCapacity(Flight_Manager.class_flights flight, AI_Flight ai_flight) {

		if (GetFlightCapacity(flight, ai_flight)) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only flights whose first cargo is machinery, or that run more than one game ship, can count
	/// as over capacity. A lone ship on other cargo is kept even when demand has gone.
	/// </summary>
	private bool AIisFlightOverCapacity(Flight_Manager.class_flights flight, AI_Flight ai_flight) { 


		if (ai_flight.ai_cargo_types[0] == Constants.cargo_type.cargo_type_machinery || flight.ships_assigned_to_this_flight.Count > 1) {
			if (!GetFlightCapacity(flight, ai_flight)) {
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// True as soon as any cargo of the flight shows both a surplus at the origin and a shortage at
	/// the destination, with thresholds that grow with the AI's count of assigned ships. An
	/// unrecognised cargo type logs an error and returns false at once, even if later types would
	/// pass.
	/// </summary>
	private bool GetFlightCapacity(Flight_Manager.class_flights flight, AI_Flight ai_flight) {
		//determine if there is a need in the market for more ships on the flight

		Planetoid origin_planet = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[flight.planetoid_stops_for_this_flight[0].which_planetoid_id].GetComponent<Planetoid>();
		Planetoid destination_planet = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[flight.planetoid_stops_for_this_flight[1].which_planetoid_id].GetComponent<Planetoid>();

		float start_to_end_passengers = GetWaitingPassengers(origin_planet, destination_planet);
		float end_to_start_passengers = GetWaitingPassengers(destination_planet, origin_planet);

		foreach (Constants.cargo_type cargo_type in ai_flight.ai_cargo_types) {
			if (cargo_type == Constants.cargo_type.cargo_type_food) {
				// The factor is balancer times (1 + ships). For example, a food balancer of 2 with
				// one ship gives 4, so an origin producing 10 a week needs more than 40 stored and
				// a destination using 5 a week needs less than 20.
				if (origin_planet.food_storage > origin_planet.food_weekly_production * (Constants.AI_FOOD_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_FOOD_DEMAND_BALANCER) && destination_planet.food_storage < destination_planet.food_weekly_usage * (Constants.AI_FOOD_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_FOOD_DEMAND_BALANCER)) {
					return true;
				}
			} else if (cargo_type == Constants.cargo_type.cargo_type_water) {
				if (origin_planet.water_storage > origin_planet.water_weekly_production * (Constants.AI_WATER_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_WATER_DEMAND_BALANCER) && destination_planet.water_storage < destination_planet.water_weekly_usage * (Constants.AI_WATER_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_WATER_DEMAND_BALANCER)) {
					return true;
				}
			} else if (cargo_type == Constants.cargo_type.cargo_type_consumer_goods) {
				if (origin_planet.consumer_goods_storage > origin_planet.consumer_goods_weekly_production * (Constants.AI_GOODS_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_GOODS_DEMAND_BALANCER) && destination_planet.consumer_goods_storage < destination_planet.consumer_goods_weekly_usage * (Constants.AI_GOODS_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_GOODS_DEMAND_BALANCER)) {
					return true;
				}
			} else if (cargo_type == Constants.cargo_type.cargo_type_raw_materials) {
				if (origin_planet.raw_material_storage > origin_planet.raw_materials_weekly_production * (Constants.AI_RAW_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_RAW_DEMAND_BALANCER) && destination_planet.raw_material_storage < destination_planet.raw_materials_weekly_usage * (Constants.AI_RAW_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_RAW_DEMAND_BALANCER)) {
					return true;
				}
			} else if (cargo_type == Constants.cargo_type.cargo_type_rare_raw_materials) {
				if (origin_planet.rare_raw_materials_storage > origin_planet.rare_resources_weekly_production * (Constants.AI_RARE_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_RARE_DEMAND_BALANCER) && destination_planet.rare_raw_materials_storage < destination_planet.rare_resources_weekly_usage * (Constants.AI_RARE_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_RARE_DEMAND_BALANCER)) {
					return true;
				}
            } else if (cargo_type == Constants.cargo_type.cargo_type_dilithium_crystals) {
                if (origin_planet.dilithium_crystal_storage > origin_planet.dilithium_crystal_weekly_production * (Constants.AI_CRYSTAL_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_CRYSTAL_DEMAND_BALANCER) && destination_planet.dilithium_crystal_storage < destination_planet.dilithium_crystal_weekly_usage * (Constants.AI_CRYSTAL_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_CRYSTAL_DEMAND_BALANCER)) {
                    return true;
                }
            } else if (cargo_type == Constants.cargo_type.cargo_type_dilithium_fuel) {
                if (origin_planet.dilithium_fuel_storage > origin_planet.dilithium_fuel_weekly_production * (Constants.AI_FUEL_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_FUEL_DEMAND_BALANCER) && destination_planet.dilithium_fuel_storage < destination_planet.dilithium_fuel_weekly_usage * (Constants.AI_FUEL_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_FUEL_DEMAND_BALANCER)) {
                    return true;
                }
            } else if (cargo_type == Constants.cargo_type.cargo_type_machinery) {
				// Machinery uses fixed levels instead: origin storage above balancer times (1 +
				// ships), and destination machinery in use plus stored below 4000.
				if (origin_planet.machinery_storage > Constants.AI_MACHINERY_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_MACHINERY_DEMAND_BALANCER && destination_planet.machinery_amount + destination_planet.machinery_storage < 4000) {
					return true;
				}
			} else if (cargo_type == Constants.cargo_type.cargo_type_passenger_type_tourist || cargo_type == Constants.cargo_type.cargo_type_passenger_type_business || cargo_type == Constants.cargo_type.cargo_type_passenger_type_colonist) {
				// All three passenger kinds share one test on the total waiting in either
				// direction, whatever the passenger type.
				if (start_to_end_passengers > Constants.AI_PASSENGER_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_PASSENGER_DEMAND_BALANCER || end_to_start_passengers > Constants.AI_PASSENGER_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_PASSENGER_DEMAND_BALANCER) {
					return true;
				}
			} else {
				Debug.LogError("AI Failed to get waiting cargo, check ai motivation");
				return false;
			}
		}

		return false;
	}

	/// <summary>
	/// Counts, as a float, the passengers waiting at planet1 whose final destination is planet2.
	/// </summary>
	private float GetWaitingPassengers(Planetoid planet1, Planetoid planet2) {
		
		float total = 0;
		
		for (int i = 0; i < planet1.passengers_waiting.Count; i ++) {
			if (Globals.simulation_master.GetComponent<Simulation_Master>().passenger_manager_link.passengers[planet1.passengers_waiting[i]].final_destination_planetoid_id == planet2.celestial_object_id) {
				total ++;
			}
		}

		return total;
	}

	/// <summary>
	/// Linear scan for the highest score, where the first of equal scores wins. Returns null when
	/// planet_scores is empty.
	/// </summary>
	private AI_Planet_Score FindTopAIPlanetScore() {

		AI_Planet_Score top_score = null;
		float top_score_val = Mathf.NegativeInfinity;

		foreach (AI_Planet_Score item in planet_scores) {
			if (item.score > top_score_val) {
				top_score_val = item.score;
				top_score = item;
			}
		}

		return top_score;
	}

	/// <summary>
	/// Same scan as FindTopAIPlanetScore over opportunities. AITakeTrun only calls the chooser when
	/// the list is non-empty, so a result is found there.
	/// </summary>
	private AI_Opportunities_Score FindTopAIOpportunityScore() {

		AI_Opportunities_Score top_score = null;
		float top_score_val = Mathf.NegativeInfinity;

		foreach (AI_Opportunities_Score item in opportunities) {
			if (item.score > top_score_val) {
				top_score_val = item.score;
				top_score = item;
			}
		}

		return top_score;
	}

	/// <summary>
	/// Returns the cargo type with the highest strictly positive score, or null when none is above
	/// zero. The index is cast back to cargo_type, the same mapping used when the scores were
	/// filled, and on ties the lower index wins.
	/// </summary>
	private Constants.cargo_type? FindTopAIOpportunityCargoType(AI_Opportunities_Score opportunity) {

		Constants.cargo_type? top_score_cargo_type = null;
		int index = 0;

		float top_score_val = 0;
		foreach (float score in opportunity.scores) {
			if (score > top_score_val) {
				top_score_val = score;
				top_score_cargo_type = (Constants.cargo_type)index;
			}
			index ++;
		}


		return top_score_cargo_type;
	}

	/// <summary>
	/// Lowest score among types that pass every filter: interstellar-capable when the route is
	/// interstellar, affordable, fitting both spaceports, and matching the gate rule in
	/// IsRocketFlight. Returns null when nothing passes.
	/// </summary>
	private AI_Ship_Score FindTopAIShipScore(int origin_planet_id, int destination_planet_id) {
		AI_Ship_Score top_score = null;
		bool flight_is_interstellar = IsFlightInterstellar(origin_planet_id, destination_planet_id);
		// Starting at infinity means any eligible score replaces it, while a lower score on an
		// ineligible type never moves the threshold.
		float top_score_val = Mathf.Infinity; //look for smallest

		foreach (AI_Ship_Score item in ship_scores) {
			if (item.score < top_score_val) {
				if ((flight_is_interstellar && IsShipInterstellar(item.ship_type)) || !flight_is_interstellar) {
					if (IsShipInBudget(item.ship_type) && IsShipGoingToFit(item.ship_type, origin_planet_id, destination_planet_id) && IsRocketFlight(item.ship_type, origin_planet_id, destination_planet_id)) {
						top_score_val = item.score;
						top_score = item;
					}
				}
			}
		}

		return top_score;
	}

	#endregion

	#region Add Actions

	/// <summary>
	/// Public, so other components can queue a lease that runs through the same AILeaseGate checks.
	/// </summary>
	public void AddActionLeaseGate(int spaceport_id) {
		actions.Add(new AI_Action(AI_Action_Type.lease_gate, new int[] { spaceport_id }));
	}

	private void AddActionUnLeaseGate(int spaceport_id, int gate_id) {
		actions.Add(new AI_Action(AI_Action_Type.unlease_gate, new int[] { spaceport_id, gate_id }));
	}

	/// <summary>
	/// Layout is ship type, first planet, second planet, then one entry per cargo type. Action
	/// reads cargo from index 3 onward.
	/// </summary>
	private void AddActionBuyShip(int ship_type, int planet_1_id, int planet_2_id, List<Constants.cargo_type> ai_cargo_types) {
		AI_Action action = new AI_Action(AI_Action_Type.buy_ship, new int[] { ship_type, planet_1_id, planet_2_id });
		foreach (Constants.cargo_type cargo_type in ai_cargo_types) {
			action.ids.Add((int)cargo_type);
		}
		actions.Add(action);
	}

	private void AddActionSellShip(int ship_id) {
		actions.Add(new AI_Action(AI_Action_Type.sell_ship, new int[] { ship_id }));
	}

	private void AddActionCreateFlight() {
		actions.Add(new AI_Action(AI_Action_Type.create_flight, new int[] { }));
	}

	private void AddActionDeleteFlight(int flight_id) {
		actions.Add(new AI_Action(AI_Action_Type.delete_flight, new int[] { flight_id }));
	}

	private void AddActionAddStopToFlight(int planet_id, int flight_id) {
		actions.Add(new AI_Action(AI_Action_Type.add_stop, new int[] { planet_id, flight_id }));
	}

	private void AddActionRemoveStopFromFlight(int planet_id, int flight_id) {
		actions.Add(new AI_Action(AI_Action_Type.remove_stop, new int[] { planet_id, flight_id }));
	}

	private void AddActionAssignShipToFlight(int ship_id, int flight_id) {
		actions.Add(new AI_Action(AI_Action_Type.assign_ship_to_flight, new int[] { ship_id, flight_id }));
	}

	private void AddActionUnAssignShipFromFlight(int ship_id, int flight_id) {
		actions.Add(new AI_Action(AI_Action_Type.unassign_ship_from_flight, new int[] { ship_id, flight_id }));
	}

	public void AddActionGetOpportunities() {
		actions.Add(new AI_Action(AI_Action_Type.get_opportunities, new int[] { }));
	}

	/// <summary>
	/// Drops the first placeholder ship and flight records and queues out_of_money, whose handler
	/// sells idle ships and then queues a loan. Unlike the failure paths in AILeaseGate and
	/// AIAddStop, it leaves the rest of the queue in place.
	/// </summary>
	public void AddActionOutOfMoney() {
		//deletes the ship that was just bought and reset ai, does not attempt to delete any of the guys that are still flying around
		foreach (AI_Ship ship in ships) {
			// The break right after Remove matters, because changing a List inside its own foreach
			// would throw on the next step. Only the first ship record with NONE and the
			// first flight record with NONE are dropped.
			if (ship.ship_id == Constants.NONE) {
				ships.Remove(ship);
				break;
			}
		}
		foreach (AI_Flight flight in flights) {
			if (flight.flight_id == Constants.NONE) {
				flights.Remove(flight);
				break;
			}
		}
		actions.Add(new AI_Action(AI_Action_Type.out_of_money, new int[] { }));
	}

	private void AddActionTakeLoan() {
		actions.Add(new AI_Action(AI_Action_Type.take_loan, new int[] { }));
	}

	private void AddActionSurfaceBuilding(int planet_id, int surface_building_id, Constants.surface_building_build_button_type surface_building_button_type) {
		actions.Add(new AI_Action(AI_Action_Type.surface_building, new int[] {planet_id, surface_building_id, (int)surface_building_button_type}));
	}

	public void AddActionStartShip(int ship_id) {
		actions.Add(new AI_Action(AI_Action_Type.start_ship, new int[] {ship_id}));
	}


	#endregion

	#region Take Actions

	/// <summary>
	/// Leases a free gate when IsGateInBudget passes and reputation allows; otherwise the plan is
	/// abandoned. When no gate is free, a port with more than four gates also abandons the plan and
	/// tries an upgrade. A smaller port gets a base record and an upgrade attempt instead, and the
	/// plan carries on.
	/// </summary>
	private void AILeaseGate(int spaceport_id) {
		int gate_id = Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[spaceport_id].FindFreeGate();
		if (gate_id != Constants.NONE) {
			if (IsGateInBudget(spaceport_id) && Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.DoesCompanyHaveEnoughReputationToLeaseAnotherGateAtThisSpaceport(company_id, spaceport_id)) {
				Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionLeaseGate(company_id, spaceport_id, gate_id);
			} else {
				// Clearing drops every pending step, including those of other plans queued
				// earlier, but only the first placeholder ship and first placeholder flight are
				// removed.
				actions.Clear();
				foreach (AI_Ship ship in ships) {
					if (ship.ship_id == Constants.NONE) {
						ships.Remove(ship);
						break;
					}
				}
				foreach (AI_Flight flight in flights) {
					if (flight.flight_id == Constants.NONE) {
						flights.Remove(flight);
						break;
					}
				}
				//base will never be able to afford this route
			}
		} else if (Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[spaceport_id].spaceport_gates.Count > 4) {
			// No free gate at a port with more than four gates: the plan is abandoned and an
			// upgrade is bought only if affordable.
			print("AI failed to Lease Gate - no free gates : ai " + company_id + ", spaceport " + spaceport_id + ", gate " + gate_id);
			actions.Clear();
			foreach (AI_Ship ship in ships) {
				if (ship.ship_id == Constants.NONE) {
					ships.Remove(ship);
					break;
				}
			}
			foreach (AI_Flight flight in flights) {
				if (flight.flight_id == Constants.NONE) {
					flights.Remove(flight);
					break;
				}
			}
			if (IsSpaceportUpgradeInBudget(spaceport_id)) {
				Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionUpgradeSpaceport(company_id, Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[spaceport_id].planetoid_id_of_host);
			}
		} else {
			// No free gate at a port with four or fewer gates: the base record is created here if
			// missing, and an upgrade is bought when affordable.
			AI_Base ai_base = GetAIBaseFromSpaceportID(spaceport_id);
			if (ai_base == null) {
				ai_base = new AI_Base(spaceport_id, Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[spaceport_id].planetoid_id_of_host);
				bases.Add(ai_base);
			}
			if (IsSpaceportUpgradeInBudget(spaceport_id)) {
				Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionUpgradeSpaceport(company_id, Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[spaceport_id].planetoid_id_of_host);
			}
		}
	}

	/// <summary>
	/// A NONE gate only prints an error and nothing is cancelled.
	/// </summary>
	private void AIUnLeaseGate(int spaceport_id, int gate_id) {
		if (gate_id != Constants.NONE) {
			Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionCancelLeaseGate(company_id, spaceport_id, gate_id);
		} else {
			print("ERROR: AI failed to unlease Gate : ai " + company_id + ", spaceport " + spaceport_id + ", gate " + gate_id);
		}
	}

	/// <summary>
	/// Buys the ship type with the slot layout from AIGetShipCargoConfig, built where
	/// GetBuildPlanetId chooses and due on current_date plus the type's build_time.
	/// </summary>
	public void AIBuyShip(int ship_type, int planet_1_id, int planet_2_id, List<Constants.cargo_type> ai_cargo_types) {
		int[] cargo_config = AIGetShipCargoConfig(ship_type, ai_cargo_types);
		if (cargo_config != null) {
			int build_planet_id = GetBuildPlanetId(ship_type, planet_1_id, planet_2_id);

			Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionBuyShip(company_id, ship_type, cargo_config[0], cargo_config[1], cargo_config[2], cargo_config[3], cargo_config[4], cargo_config[5], cargo_config[6], Globals.simulation_master.GetComponent<Simulation_Master>().current_date + Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type].build_time, build_planet_id, Constants.NONE, true);

		}

	}

	/// <summary>
	/// Removes the first AI record with this ship id and, if it had a flight, lowers that flight's
	/// assigned count. The game ship is retired whether or not a record was found.
	/// </summary>
	private void AISellShip(int ship_id) {
		foreach (AI_Ship ship in ships) {
			if (ship.ship_id == ship_id) {
				ships.Remove(ship);
				foreach (AI_Flight flight in flights) {
					if (ship.flight_id != Constants.NONE) {
						if (flight.flight_id == ship.flight_id) {
							flight.ships_assigned_to_this_flight --;
							break;
						}
					}
				}
				break;
			}
		}
		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.RetireStarShip(ship_id, true);
	}

	/// <summary>
	/// Splits the ship's cargo_slots evenly among the chosen cargo types into seven slot groups.
	/// Any remainder is then added to the first non-empty group so the total equals cargo_slots.
	/// </summary>
	private int[] AIGetShipCargoConfig(int ship_type, List<Constants.cargo_type> ai_cargo_types) {
		int[] cargo_config = new int[7]; //empty rest are zero to start
		Starship_Manager.class_starship_type ship = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type];
		foreach (Constants.cargo_type cargo_type in ai_cargo_types) {
			// Each group is assigned, not added to, so two types in one group leave it with a
			// single share. For example, 10 slots for food, goods and water give 3 each, with food
			// and goods both writing group 0. That yields [3,0,0,3,...] totalling 6, and group 0
			// then receives the other 4.
			if (cargo_type == Constants.cargo_type.cargo_type_food || cargo_type == Constants.cargo_type.cargo_type_consumer_goods || cargo_type == Constants.cargo_type.cargo_type_rare_raw_materials) {
				cargo_config[0] = (ship.cargo_slots / ai_cargo_types.Count); //most food are pieces like raw materials, goods, and rare metals
			} else if (cargo_type == Constants.cargo_type.cargo_type_machinery) {
				cargo_config[1] = (ship.cargo_slots / ai_cargo_types.Count); //slots are big
			} else if (cargo_type == Constants.cargo_type.cargo_type_raw_materials || cargo_type == Constants.cargo_type.cargo_type_dilithium_crystals) {
				cargo_config[2] = (ship.cargo_slots / ai_cargo_types.Count); //galones
			} else if (cargo_type == Constants.cargo_type.cargo_type_water || cargo_type == Constants.cargo_type.cargo_type_dilithium_fuel) {
				cargo_config[3] = (ship.cargo_slots / ai_cargo_types.Count); //galones holding tanks
			} else if (cargo_type == Constants.cargo_type.cargo_type_passenger_type_colonist || cargo_type == Constants.cargo_type.cargo_type_passenger_type_tourist || cargo_type == Constants.cargo_type.cargo_type_passenger_type_business) {
				// Passengers fill three groups: three quarters of the slots, a quarter minus one,
				// and one, each divided by the cargo count. With 10 slots and one type that is 7,
				// 1 and 1, total 9, and the remainder raises group 4 to 8. With two types, the
				// last group's 1/2 is 0.
				cargo_config[4] = ((ship.cargo_slots / 2) + (ship.cargo_slots / 2 / 2)) / ai_cargo_types.Count;
				cargo_config[5] = ((ship.cargo_slots / 2 / 2) - 1) / ai_cargo_types.Count;
				cargo_config[6] = 1 / ai_cargo_types.Count;
			}
		}

		//make sure it all adds up
		int total = 0;
		foreach (int i in cargo_config) {
			total += i;
		}
		// If every group is zero, as with an empty cargo list, there is nothing to top up and the
		// sanity check logs an error.
		if (total != ship.cargo_slots) {
			//if not enough but some to fill, change one of the full stacks by adding to the difference
			for (int i = 0; i < cargo_config.Length; i ++) {
				if (cargo_config[i] > 0) { //Add to the first slot
					cargo_config[i] += ship.cargo_slots - total;
					break;
				}
			}

			//sanity check
			total = 0;
			foreach (int i in cargo_config) {
				total += i;
			}
			if (total != ship.cargo_slots) {
				Debug.LogError("ERROR: ship cargo config error");
			}
		}

		return cargo_config;
	}

	/// <summary>
	/// No flight id comes back into the queue from here; the add-stop and assign actions queued
	/// after it still hold NONE.
	/// </summary>
	private void AICreateFlight() {
		Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionCreateNewRoute(company_id);
	}

	private void AIDeleteFlight(int flight_id) {
		Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.AttemptDeleteRoute(flight_id, company_id);
	}

	/// <summary>
	/// On failure the plan is abandoned as in AILeaseGate: the queue is cleared and the first
	/// placeholder ship and flight records are removed.
	/// </summary>
	private void AIAddStop(int planet_id, int flight_id) {
		// NONE is only logged; the add is still attempted with it.
		if (flight_id == Constants.NONE) {
			Debug.LogError("AI ERROR: flight id -5");
		}
		if (!Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.AttemptToAddStopToRoute(planet_id, company_id, flight_id)) {
			Debug.Log ("AI Attempt To Add Stop To Route Failed, planet_id: " + planet_id + ", company_id: " + company_id + ", flight_id: " + flight_id);
			actions.Clear();
			foreach (AI_Ship ship in ships) {
				if (ship.ship_id == Constants.NONE) {
					ships.Remove(ship);
					break;
				}
			}
			foreach (AI_Flight flight in flights) {
				if (flight.flight_id == Constants.NONE) {
					flights.Remove(flight);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Converts the planet id to that planet's stop id on the route before asking the flight
	/// manager to delete the stop.
	/// </summary>
	private void AIRemoveStop(int planet_id, int flight_id) {
		if (flight_id == Constants.NONE) {
			Debug.LogError("AI ERROR: flight id -5");
		}
		int planet_id_in_route = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.GetFlightStopIDForPlanet(flight_id, planet_id);
		// A stop id of NONE is only logged; the delete is still attempted with it.
		if (planet_id_in_route == Constants.NONE) {
			Debug.LogError("AI ERROR: stop id -5");
		}
		Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.AttemptDeleteRouteStop(flight_id, planet_id_in_route, company_id);
	}

	/// <summary>
	/// On success, the first matching flight record's count goes up and the first matching ship
	/// record takes the flight id. On failure, each base at either end of the matching flight that
	/// owns no gates gets a lease queued, and the assignment is queued again after those leases.
	/// </summary>
	public void AIAssignShipToFlight(int ship_id, int flight_id) {
		if (ship_id == Constants.NONE) {
			Debug.LogError("AI ERROR: ship id -5");
		}
		if (flight_id == Constants.NONE) {
			Debug.LogError("AI ERROR: flight id -5");
		}
		// The game's assignment call decides success; the AI records change only when it returns
		// true.
		if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.AttemptAssignStarshiptoRoute(ship_id, flight_id)) {
			foreach (AI_Flight flight in flights) {
				if (flight.flight_id == flight_id) {
					flight.ships_assigned_to_this_flight ++;
					break;
				}
			}
			foreach (AI_Ship ship in ships) {
				if (ship.ship_id == ship_id) {
					ship.flight_id = flight_id;
					break;
				}
			}
		} else {
			bool is_gate = false;
			print("AI failed to assign ship to route  -possible no gates : ai " + company_id + ", ship " + ship_id + ", flight " + flight_id);
			foreach (AI_Flight flight in flights) {
				if (flight.flight_id == flight_id) {
					foreach (AI_Base ai_base in bases) {
						if (ai_base.planet_id == flight.origin_planet_id || ai_base.planet_id == flight.destination_planet_id) {
							if (ai_base.gates_owned.Count == 0) {
								AddActionLeaseGate(ai_base.spaceport_id);
								is_gate = true;
							}
						}
					}
					break;
				}
			}

			// With no lease to wait for, the failed assignment is not retried.
			if (is_gate) {
				AddActionAssignShipToFlight(ship_id, flight_id);
			}

		}
	}

	/// <summary>
	/// Takes the ship off its route and clears the link in the AI records: the first flight record
	/// with this id loses one from its count, and the ship record's flight_id goes back to NONE.
	/// </summary>
	private void AIUnAssignShipFromFlight(int ship_id, int flight_id) {
		if (ship_id == Constants.NONE) {
			Debug.LogError("AI ERROR: ship id -5");
		}
		if (flight_id == Constants.NONE) {
			Debug.LogError("AI ERROR: flight id -5");
		}
		// Assigning the ship to NONE takes it off its route. The AI counts are lowered even
		// if that call does not succeed.
		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.AttemptAssignStarshiptoRoute(ship_id, Constants.NONE);
		foreach (AI_Flight flight in flights) {
			if (flight.flight_id == flight_id) {
				flight.ships_assigned_to_this_flight --;
				break;
			}
		}
		foreach (AI_Ship ship in ships) {
			if (ship.ship_id == ship_id) {
				ship.flight_id = Constants.NONE;
				break;
			}
		}

	}

    /// <summary>
    /// Rewrites every cargo rule slot at one stop of an AI route. Stop 0 picks up the route's cargo
    /// without waiting, stop 1 delivers all of it, and all other slots are set to neither. Ticket
    /// prices and stop status are copied from the current stop, so only the rules change.
    /// </summary>
    public void AIChangeStopRules(int which_route_id, int which_route_stop) {

        for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop].cargo_delivery_rules.Length; i++) {

            //default
            Constants.cargo_delivery_rules new_delery_rule_code = Constants.cargo_delivery_rules.deliver_none;
            Constants.cargo_pickup_rules new_pickup_rule_code = Constants.cargo_pickup_rules.pickup_none;

            //special cases first
            foreach (Constants.cargo_type cargo_type in GetAIFlightFromRouteID(which_route_id).ai_cargo_types) {
                // i runs over rule slots and is compared with the cargo type's integer value, the
                // same index mapping used for scores.
                if (i == (int)cargo_type) {
                    if (which_route_stop == 0) {
                        new_pickup_rule_code = Constants.cargo_pickup_rules.dont_wait;
                    } else if (which_route_stop == 1) {
                        new_delery_rule_code = Constants.cargo_delivery_rules.deliver_all;
                    }
                }

                // Routes carrying food or consumer goods also move rare raw materials the other
                // way: delivered at stop 0 and picked up at stop 1.
                if (cargo_type == Constants.cargo_type.cargo_type_food || cargo_type == Constants.cargo_type.cargo_type_consumer_goods) {
                    if (i == (int)Constants.cargo_type.cargo_type_rare_raw_materials) {
                        if (which_route_stop == 0) {
                            new_delery_rule_code = Constants.cargo_delivery_rules.deliver_all;
                        } else if (which_route_stop == 1) {
                            new_pickup_rule_code = Constants.cargo_pickup_rules.dont_wait;
                        }
                    }
                }
            }

            float new_ticket_price = 0f;
            // The price array can be shorter than the rules array, and slots past its end get a
            // price of 0.
            if (i < Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop].slot_ticket_prices_for_this_destination.Length) { //necessary
                new_ticket_price = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop].slot_ticket_prices_for_this_destination[i];
            }

           

            Constants.route_stop_status new_stop_status = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[which_route_id].planetoid_stops_for_this_flight[which_route_stop].stop_status;

            //submit changes - no cost
            string which_route_name = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[which_route_id].flight_name;

            Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.AttemptUpdateOfRouteStopCargoDetails(which_route_id, which_route_stop, i, new_delery_rule_code, new_pickup_rule_code, new_ticket_price, new_stop_status, which_route_name);
        }
    }

    /// <summary>
    /// Queues a sale for every real AI ship the game shows with no flight, then a loan. The loan is
    /// appended last, so it runs after the sales.
    /// </summary>
    private void AIOutOfMoney() {
		//sell ships that are not assigned to a flight
		foreach (AI_Ship ai_ship in ships) {
			// Records with NONE have no real ship yet and are skipped. Only ships with no
			// flight are sold.
			if (ai_ship.ship_id != Constants.NONE) {
				if(Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ai_ship.ship_id].flight_assigned_to == Constants.NONE) {
					AddActionSellShip(ai_ship.ship_id);
				}
			}
		}

		//loan
		AddActionTakeLoan();

	}

	/// <summary>
	/// Borrows the largest amount and term the finance script allows. The rate is priced for the
	/// credit rating the company would have with that amount added to its outstanding loan balance.
	/// </summary>
	private void AITakeLoan() {
		float amount = Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetMaxPossibleLoanAmountForCompany(company_id);
		float term = Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetMaxPossibleLoanTermForCompany(company_id);
		float interest_rate = Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetInterestRateForCompanyNewLoan(company_id, Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[company_id].GetHypotheticalCompanyCreditRating(Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetCompanysNetWorth(company_id), Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetOutstandingLoanBalanceForCompany(company_id) + amount), amount, amount, term, term);
		Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.CompanyActionTakeNewLoan(company_id, 1, (int)term, amount, interest_rate);

	}

    /// <summary>
    /// Carries out one queued building change at a fixed price for each building type. The sell
    /// case passes the negated sale value of the current building as the amount.
    /// </summary>
    private void AISurfaceBuilding(int planet_id, int surface_building_id, Constants.surface_building_build_button_type surface_building_button_type) {

        // NONE means "first empty slot". If the planet has none, the request is dropped
        // without any message.
        if (surface_building_id == Constants.NONE) {
            surface_building_id = FindFreeBuildingSlot(planet_id);
            if (surface_building_id == Constants.NONE) {
                return;
            }
        }

        // The build checks in AIReviewSurfaceBuildings compare cash against these same prices.
        switch (surface_building_button_type) {
            case Constants.surface_building_build_button_type.demolish:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 0f, Constants.surface_building_type.empty);
                break;
            //offices
            case Constants.surface_building_build_button_type.build_small_office:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 40000f, Constants.surface_building_type.office_small);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_medium_office:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 50000f, Constants.surface_building_type.office_medium);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_large_office:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 60000f, Constants.surface_building_type.office_large);
                break;
            //maintenance
            case Constants.surface_building_build_button_type.build_small_maintenance_hangar:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 40000f, Constants.surface_building_type.maintenance_shed_small);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_medium_maintenance_hangar:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 110000f, Constants.surface_building_type.maintenance_shed_medium);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_large_maintenance_hangar:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 200000f, Constants.surface_building_type.maintenance_shed_large);
                break;
            //transport
            case Constants.surface_building_build_button_type.build_small_taxi_service:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 50000f, Constants.surface_building_type.taxi_services_small);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_medium_taxi_service:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 50000f, Constants.surface_building_type.taxi_services_medium);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_large_taxi_service:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 55000f, Constants.surface_building_type.taxi_services_large);
                break;
            //stores
            case Constants.surface_building_build_button_type.build_small_research_station:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 75000f, Constants.surface_building_type.research_station_small);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_medium_research_station:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 100000f, Constants.surface_building_type.research_station_medium);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_large_research_station:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 140000f, Constants.surface_building_type.research_station_large);
                break;
            //security
            case Constants.surface_building_build_button_type.build_small_security_center:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 120000f, Constants.surface_building_type.security_small);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_medium_security_center:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 190000f, Constants.surface_building_type.security_medium);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_large_security_center:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 260000f, Constants.surface_building_type.security_large);
                break;
            case Constants.surface_building_build_button_type.build_rare_resources_mine:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 280000f, Constants.surface_building_type.rare_resources_mine_small);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_large_rare_resources_mine:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 250000f, Constants.surface_building_type.rare_resources_mine_large);
                break;
            case Constants.surface_building_build_button_type.build_machinery_factory:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 310000f, Constants.surface_building_type.heavy_machinery_factory_small);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_large_machinery_factory:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 295000f, Constants.surface_building_type.heavy_machinery_factory_large);
                break;
            case Constants.surface_building_build_button_type.build_small_tourism_center:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 80000f, Constants.surface_building_type.tourism_center_small);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_medium_tourism_center:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 100000f, Constants.surface_building_type.tourism_center_medium);
                break;
            case Constants.surface_building_build_button_type.build_small_dilithium_crystal_mine:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 360000f, Constants.surface_building_type.dilithium_crystal_mine_small);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_large_dilithium_crystal_mine:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 320000f, Constants.surface_building_type.dilithium_crystal_mine_large);
                break;
            case Constants.surface_building_build_button_type.build_small_dilithium_refinary:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 400000f, Constants.surface_building_type.small_dilithium_fuel_refinery);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_large_dilithium_refinery:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 375000f, Constants.surface_building_type.large_dilithium_fuel_refinery);
                break;
            case Constants.surface_building_build_button_type.upgrade_to_large_tourism_center:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, 150000f, Constants.surface_building_type.tourism_center_large);
                break;
            case Constants.surface_building_build_button_type.sell_existing_building_to_planetary_authority:
                Globals.simulation_master.GetComponent<Simulation_Master>().AttemptSurfaceBuildingChange(company_id, planet_id, surface_building_id, (-1) * Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindSellAmountOfCurrentBuildingInSurfaceBuilding(planet_id, surface_building_id), Constants.surface_building_type.not_a_building_sell_to_local_authorities);
                break;
            default:
                Debug.LogError("Ai Error No Button of type: " + surface_building_button_type);
                break;
        }




    }

    private void AIStartShip(int ship_id) {
		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.ToggleShipStatus(ship_id);
	}


	#endregion

	#region Supporting Functions

	/// <summary>
	/// Returns the first base whose spaceport matches, or null.
	/// </summary>
	public AI_Base GetAIBaseFromSpaceportID(int spaceport_id) {
		foreach (AI_Base ai_base in bases) {
			if (ai_base.spaceport_id == spaceport_id) {
				return ai_base;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first planet score for this planet, or null when the planet had no surplus in
	/// the last AIGetPlanetScores run.
	/// </summary>
	public AI_Planet_Score FindPlanetScoreFromID(int planet_id) {
		foreach (AI_Planet_Score item in planet_scores) {
			if (item.planet_id == planet_id) {
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null when no AI record carries that flight id.
	/// </summary>
	private AI_Flight GetAIFlightFromRouteID(int which_route_id) {
		foreach (AI_Flight flight in flights) {
			if (flight.flight_id == which_route_id) {
				return flight;
			}
		}
		return null;
	}

	/// <summary>
	/// Directional: a request for (a, b) does not match an entry stored as (b, a), which is how
	/// AIChooseOpportunity finds the reverse pair.
	/// </summary>
	private AI_Opportunities_Score FindAIOpportunity(int planet_1, int planet_2) {
		foreach (AI_Opportunities_Score opportunity in opportunities) {
			if (opportunity.origin_planet_id == planet_1 && opportunity.destination_planet_id == planet_2) {
				return opportunity;
			}
		}
		return null;
	}

	/// <summary>
	/// Distance between two planetoids in one of three ways. Interstellar adds the distance between
	/// their transform parents to each body's offset from its parent. Local uses the difference of
	/// orbits for siblings, or the child's orbit for a parent and child. Within a system it uses
	/// the difference of each body's effective orbit.
	/// </summary>
	private float GetDistance(int planet_1_id, int planet_2_id) {
		
		Planetoid planet_1 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_1_id].GetComponent<Planetoid>();
		Planetoid planet_2 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_2_id].GetComponent<Planetoid>();
		
		if (IsFlightInterstellar(planet_1.celestial_object_id, planet_2.celestial_object_id)) {
			
			float distance_1 = 0;
			float distance_2 = 0;
			
			// A Planetoid parent means this body orbits another planetoid, so the parent's orbit
			// is added to its own. GetComponent returns null when there is no such component, and
			// Unity's implicit bool is false for it.
			if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_1.parent_celestial_id].GetComponent<Planetoid>()) {
				distance_1 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_1.parent_celestial_id].GetComponent<Planetoid>().orbiting_distance + planet_1.orbiting_distance;
			} else {
				distance_1 = planet_1.orbiting_distance;
			}

			if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_2.parent_celestial_id].GetComponent<Planetoid>()) {
				distance_2 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_2.parent_celestial_id].GetComponent<Planetoid>().orbiting_distance + planet_2.orbiting_distance;
			} else {
				distance_2 = planet_2.orbiting_distance;
			}

			// Starts from the positions of each planetoid's transform parent.
			float distance = Vector3.Distance(planet_1.transform.parent.transform.position, planet_2.transform.parent.transform.position);
			distance = distance + distance_1 + distance_2;
			
			return distance;
			
		} else if (IsFlightLocal(planet_1_id, planet_2_id)) {
			
			// For example, siblings orbiting at 300 and 120 are 180 apart.
			if (planet_1.parent_celestial_id == planet_2.parent_celestial_id) {
				return Mathf.Abs(planet_1.orbiting_distance - planet_2.orbiting_distance);
			} else if (planet_1.parent_celestial_id == planet_2.celestial_object_id) {
				return planet_1.orbiting_distance;
			} else if (planet_2.parent_celestial_id == planet_1.celestial_object_id) {
				return planet_2.orbiting_distance;
			}
			
		} else {
			
			float distance_1 = 0;
			float distance_2 = 0;

			if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_1.parent_celestial_id].GetComponent<Planetoid>()) {
				// When the parent is a Planetoid, the effective orbit is the parent's orbit minus
				// this body's orbit; otherwise it is the body's own orbit.
				distance_1 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_1.parent_celestial_id].GetComponent<Planetoid>().orbiting_distance - planet_1.orbiting_distance;
			} else {
				distance_1 = planet_1.orbiting_distance;
			}

			if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_2.parent_celestial_id].GetComponent<Planetoid>()) {
				distance_2 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_2.parent_celestial_id].GetComponent<Planetoid>().orbiting_distance - planet_2.orbiting_distance;
			} else {
				distance_2 = planet_2.orbiting_distance;
			}
			
			return Mathf.Abs(distance_1 - distance_2);
		}
		
		// Reached only if the local branch's three cases all fail.
		return Constants.NONE;
	}

	/// <summary>
	/// Any positive interstellar speed counts as interstellar-capable.
	/// </summary>
	private bool IsShipInterstellar(int ship_type_id) {
		if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type_id].interstellar_speed > 0) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// A ship type counts as local when its star-system top speed is below 2.
	/// </summary>
	private bool IsShipLocal(int ship_type_id) {
		if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type_id].star_system_top_speed < 2f) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Local when both share a parent that is itself a Planetoid, or when one directly orbits the
	/// other. Two planets orbiting the same non-Planetoid parent are not local.
	/// </summary>
	private bool IsFlightLocal(int planet_1_id, int planet_2_id) {

		Planetoid planet_1 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_1_id].GetComponent<Planetoid>();
		Planetoid planet_2 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_2_id].GetComponent<Planetoid>();

		if ((planet_1.parent_celestial_id == planet_2.parent_celestial_id && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_1.parent_celestial_id].GetComponent<Planetoid>()) || planet_1.parent_celestial_id == planet_2.celestial_object_id || planet_2.parent_celestial_id == planet_1.celestial_object_id) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Interstellar means the two objects sit under different transform parents in the scene
	/// hierarchy.
	/// </summary>
	private bool IsFlightInterstellar(int planet_1_id, int planet_2_id) {
		if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_1_id].gameObject.transform.parent != Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_2_id].gameObject.transform.parent) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Returns true for any ship type and demand.
	/// </summary>
	private bool IsShipInCapacity(int ship_type_id, float demand) {
		return true;
	}

	/// <summary>
	/// Affordable when the price is at most cash times AI_SHIP_BUY_NET_WORTH. For example, with
	/// cash 1,000,000 and a factor of 0.25, ships up to 250,000 qualify.
	/// </summary>
	private bool IsShipInBudget(int ship_type_id) {
		if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type_id].price_of_ship <= Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[company_id].cash * Constants.AI_SHIP_BUY_NET_WORTH) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// The gate cost is read per company from the spaceport's gate_initial_buy_cost array and
	/// compared with cash times AI_GATE_BUY_NET_WORTH.
	/// </summary>
	public bool IsGateInBudget(int spaceport_id) {
		if (Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[spaceport_id].gate_initial_buy_cost[company_id] <= Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[company_id].cash * Constants.AI_GATE_BUY_NET_WORTH) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// The upgrade cost is looked up by the spaceport's current type.
	/// </summary>
	private bool IsSpaceportUpgradeInBudget(int spaceport_id) {
		if (Constants.cost_to_upgrade_to_next_spaceport_level[Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[spaceport_id].spaceport_type] <= Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[company_id].cash * Constants.AI_SPACEPORT_UPGRADE_BUY_NET_WORTH) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Takes positions in ships and flights, not ids. The ship must be idle and hold the very same
	/// cargo list object as the flight, since == on lists compares references. On an interstellar
	/// route, the game ship's type must also be interstellar.
	/// </summary>
	private bool IsShipSuitableForFlight(int ai_ship_id, int ai_flight_id) {

		Flight_Manager.class_flights flight = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[flights[ai_flight_id].flight_id];

		if (ships[ai_ship_id].flight_id == Constants.NONE && ships[ai_ship_id].ai_cargo_types == flights[ai_flight_id].ai_cargo_types) {
			if ((IsFlightInterstellar(flight.planetoid_stops_for_this_flight[0].which_planetoid_id, flight.planetoid_stops_for_this_flight[1].which_planetoid_id) && IsShipInterstellar(Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ships[ai_ship_id].ship_id].spaceship_type)) || !IsFlightInterstellar(flight.planetoid_stops_for_this_flight[0].which_planetoid_id, flight.planetoid_stops_for_this_flight[1].which_planetoid_id))  {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Both ends' spaceport types must be at least the ship type's
	/// smallest_spaceport_type_required.
	/// </summary>
	private bool IsShipGoingToFit(int ship_type_id, int planet_1_id, int planet_2_id) {
		if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type_id].smallest_spaceport_type_required <= Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_1_id].GetComponent<Planetoid>().spaceport_id].spaceport_type && Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type_id].smallest_spaceport_type_required <= Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_2_id].GetComponent<Planetoid>().spaceport_id].spaceport_type) {
			return true;
		} else {
			return false;
		}
	}

	private bool IsRocketFlight(int ship_type_id, int planet_1_id, int planet_2_id) {
		//single use ships only fly where a spaceport has no gates, other ships only where both have gates
		if (Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_1_id].GetComponent<Planetoid>().spaceport_id].spaceport_gates.Count != 0 && Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_2_id].GetComponent<Planetoid>().spaceport_id].spaceport_gates.Count != 0 && Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type_id].is_single_use_ship == false) {
			// A single-use ship between two gated spaceports fails both branches and ends up
			// false.
			return true;
		} else if (Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_1_id].GetComponent<Planetoid>().spaceport_id].spaceport_gates.Count == 0 || Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_2_id].GetComponent<Planetoid>().spaceport_id].spaceport_gates.Count == 0) {
			if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type_id].is_single_use_ship == true) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// One-way range check. The fuel need is light-years times usage per light-year, truncated to
	/// int, plus 1 in reserve. For example, 3.5 ly at 2 per ly needs 7 + 1 = 8, so a hold of 8
	/// passes and 7 fails.
	/// </summary>
	private bool DoesShipHaveRangeForFlight(int ship_type, int origin_planet_id, int destination_planet_id) {

		int fuel_container_size = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type].max_warp_fuel_hold;
		float lightyear_distance = GetLightyearDistanceBetweenTwoStarsGivenPlanetoids(origin_planet_id, destination_planet_id);

		// The cast truncates, so 3.4 ly at 2 per ly gives 6 rather than 7.
		int max_range_in_ly = (int)( lightyear_distance * Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type].base_warp_fuel_usage_per_lightyear);
		int min_range_in_ly = 1;

		if (fuel_container_size >= max_range_in_ly+min_range_in_ly) {
			return true;
		} else {
			return false;
		}
	}

	private bool DoesShipHaveRangeForFlightReturn(int ship_type, int origin_planet_id, int destination_planet_id) {
		
		int fuel_container_size = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type].max_warp_fuel_hold;
		float lightyear_distance = GetLightyearDistanceBetweenTwoStarsGivenPlanetoids(origin_planet_id, destination_planet_id);

		int max_range_in_ly = (int)( lightyear_distance * Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type].base_warp_fuel_usage_per_lightyear);
		int min_range_in_ly = 1;
		
		// The return test doubles the one-way need against the hold. With a need of 8, a hold of 16
		// passes.
		if (fuel_container_size >= (max_range_in_ly+min_range_in_ly)*2) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Requires each planetoid's transform parent to carry a Star component. The distance between
	/// the two stars is divided by 1000 to give light-years.
	/// </summary>
	private float GetLightyearDistanceBetweenTwoStarsGivenPlanetoids(int origination_planetoid_id, int destination_planetoid_id) {
		
		Celestial_Object_Manager c_o_m = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link;
		
		int origination_party_id = c_o_m.celestial_objects[origination_planetoid_id].transform.parent.GetComponent<Star>().celestial_object_id;
		int destination_party_id = c_o_m.celestial_objects[destination_planetoid_id].transform.parent.GetComponent<Star>().celestial_object_id;
		
		return (Vector3.Distance(c_o_m.celestial_objects[origination_party_id].transform.position, c_o_m.celestial_objects[destination_party_id].transform.position) / 1000f);
	}

	/// <summary>
	/// Counts as fuel production when the planet's weekly crystal usage is above zero.
	/// </summary>
	private bool DoesPlanetHaveFuelProduction(int planet_id) {
        if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_id].GetComponent<Planetoid>().dilithium_crystal_weekly_usage > 0) {
            return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Searches every Planetoid under the origin's transform parent, the origin included, for the
	/// closest one with weekly crystal usage above zero, which is the same test as
	/// DoesPlanetHaveFuelProduction. The caller only arrives here after the origin failed that
	/// test, so the origin is not returned.
	/// </summary>
	private int FindFuelProductionInSystem(int origin_planet_id) {
		//finds closest fuel producing planet
		int ret = Constants.NONE;
		float min_distance = Mathf.Infinity;
		foreach (Planetoid planet in Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[origin_planet_id].transform.parent.GetComponentsInChildren<Planetoid>()) {
            if (planet.dilithium_crystal_weekly_usage > 0) {
                if (GetDistance(origin_planet_id, planet.celestial_object_id) < min_distance) {
					min_distance = GetDistance(origin_planet_id, planet.celestial_object_id);
					ret = planet.celestial_object_id;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Same closest-sibling search with weekly crystal production above zero. Its caller only
	/// arrives here when the origin has none, so the origin is not returned.
	/// </summary>
	private int FindCrystalProductionInSystem(int origin_planet_id) {
		//finds closest crystal producing planet
		int ret = Constants.NONE;
		float min_distance = Mathf.Infinity;
		foreach (Planetoid planet in Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[origin_planet_id].transform.parent.GetComponentsInChildren<Planetoid>()) {
			if (planet.dilithium_crystal_weekly_production > 0) {
				if (GetDistance(origin_planet_id, planet.celestial_object_id) < min_distance) {
					min_distance = GetDistance(origin_planet_id, planet.celestial_object_id);
					ret = planet.celestial_object_id;
				}
			}
		}
		return ret;
	}

	private int FindFreeBuildingSlot(int planet_id) {
		foreach (Surface_Building building in Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_id].GetComponent<Planetoid>().surface_buildings) {
			// This returns the first slot whose type is Empty, or NONE if there is none.
			if (building.surface_building_type == Constants.surface_building_type.empty) {
				return building.surface_building_id;
			}
		}
		return Constants.NONE;
	}

	/// <summary>
	/// Queues at most one building per call, base by base in a fixed priority. The order is
	/// maintenance hangars by ship disrepair, taxi services by ship and docking counts, offices by
	/// population, security by unguarded ship value, then mines, a machinery factory and a fuel
	/// refinery. Each step must fit under its own fraction of cash, and the first match returns.
	/// </summary>
	private void AIReviewSurfaceBuildings() {

		// Cash is read once, so every affordability test below uses the balance from the start of
		// the call.
		float cash = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[company_id].cash;

		foreach(AI_Base ai_base in bases) {

			// A base where reputation is too low to construct is skipped entirely.
			if (Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.IsCompanyReputationHighEnoughOnPlanetoidToConstructBuilding(ai_base.planet_id, company_id)) { //make sure reputation high enough

				// Maintenance is judged per real AI ship on a flight that starts or ends at this
				// base, and the first ship whose disrepair passes a threshold decides.
				foreach (AI_Ship ai_ship1 in ships) {
					if (ai_ship1.ship_id != Constants.NONE && GetAIFlightFromRouteID(ai_ship1.flight_id) != null) {
						if (GetAIFlightFromRouteID(ai_ship1.flight_id).origin_planet_id == ai_base.planet_id || GetAIFlightFromRouteID(ai_ship1.flight_id).destination_planet_id == ai_base.planet_id) {
							// A new small hangar is built only when the company has no maintenance
							// shed of any size on this planet.
							if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ai_ship1.ship_id].disrepair_percentage > Constants.AI_SMALL_MAINTENANCE_HIGH_REQUIRED_DISREPAIR && 40000 < cash * Constants.AI_SMALL_MAINTENANCE_HIGH_REQUIRED_DISREPAIR_NET_WORTH && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.maintenance_shed_small, company_id) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.maintenance_shed_medium, company_id) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.maintenance_shed_large, company_id) == Constants.NONE) {
								AddActionSurfaceBuilding(ai_base.planet_id, Constants.NONE, Constants.surface_building_build_button_type.build_small_maintenance_hangar);
								return;
							}
							if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ai_ship1.ship_id].disrepair_percentage > Constants.AI_SMALL_MAINTENANCE_LOW_REQUIRED_DISREPAIR && 40000 < cash * Constants.AI_SMALL_MAINTENANCE_LOW_REQUIRED_DISREPAIR_NET_WORTH && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.maintenance_shed_small, company_id) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.maintenance_shed_medium, company_id) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.maintenance_shed_large, company_id) == Constants.NONE) {
								AddActionSurfaceBuilding(ai_base.planet_id, Constants.NONE, Constants.surface_building_build_button_type.build_small_maintenance_hangar);
								return;
							}
							// Each upgrade needs an existing shed of the size below; without one,
							// the step is passed over.
							if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ai_ship1.ship_id].disrepair_percentage > Constants.AI_MEDIUM_MAINTENANCE_HIGH_REQUIRED_DISREPAIR && 110000 < cash * Constants.AI_MEDIUM_MAINTENANCE_HIGH_REQUIRED_DISREPAIR_NET_WORTH) {
								int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.maintenance_shed_small, company_id);
								if (building_id != Constants.NONE) {
									AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_medium_maintenance_hangar);
									return;
								}
							}
							if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ai_ship1.ship_id].disrepair_percentage > Constants.AI_SMALL_MAINTENANCE_LOW_REQUIRED_DISREPAIR && 110000 < cash * Constants.AI_MEDIUM_MAINTENANCE_LOW_REQUIRED_DISREPAIR_NET_WORTH) {
								int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.maintenance_shed_small, company_id);
								if (building_id != Constants.NONE) {
									AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_medium_maintenance_hangar);
									return;
								}
							}
							if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ai_ship1.ship_id].disrepair_percentage > Constants.AI_LARGE_MAINTENANCE_REQUIRED_DISREPAIR && 200000 < cash * Constants.AI_LARGE_MAINTENANCE_REQUIRED_DISREPAIR_NET_WORTH) {
								int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.maintenance_shed_medium, company_id);
								if (building_id != Constants.NONE) {
									AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_large_maintenance_hangar);
									return;
								}
							}
						}
					}
				}

				// building_slot_type_required adds up the AI's assigned-ship counts over flights
				// that start or end at this base.
				int building_slot_type_required = 0;
				int gates_used = 0;
				foreach (AI_Flight ai_flight1 in flights) {
					if (ai_flight1.origin_planet_id == ai_base.planet_id || ai_flight1.destination_planet_id == ai_base.planet_id) {
						building_slot_type_required += ai_flight1.ships_assigned_to_this_flight;
					}
				}

				// gates_used counts this base's owned gates that a starship occupies; each stored
				// value indexes spaceport_gates.
				foreach(int gate in ai_base.gates_owned) {
					if (Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[ai_base.spaceport_id].spaceport_gates[gate].occupied_by_starship != Constants.NONE) {
						gates_used ++;
					}
				}

				// Taxi services follow a small, medium, large ladder: build small when none of any
				// size exists, otherwise upgrade the size below.
				if (building_slot_type_required > Constants.AI_SMALL_TAXI_SERVICE_REQUIRED_SHIPS && gates_used > Constants.AI_SMALL_TAXI_SERVICE_REQUIRED_DOCKED_SHIPS && 50000 < cash * Constants.AI_SMALL_TAXI_SERVICE_REQUIRED_NET_WORTH && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.taxi_services_small, company_id) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.taxi_services_medium, company_id) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.taxi_services_large, company_id) == Constants.NONE) {
					AddActionSurfaceBuilding(ai_base.planet_id, Constants.NONE, Constants.surface_building_build_button_type.build_small_taxi_service);
					return;
				}

				if (building_slot_type_required > Constants.AI_MEDIUM_TAXI_SERVICE_REQUIRED_SHIPS && gates_used > Constants.AI_MEDIUM_TAXI_SERVICE_REQUIRED_DOCKED_SHIPS && 50000 < cash * Constants.AI_MEDIUM_TAXI_SERVICE_REQUIRED_NET_WORTH) {
					int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.taxi_services_small, company_id);
					if (building_id != Constants.NONE) {
						AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_medium_taxi_service);
						return;
					}
				}

				if (building_slot_type_required > Constants.AI_LARGE_TAXI_SERVICE_REQUIRED_SHIPS && gates_used > Constants.AI_LARGE_TAXI_SERVICE_REQUIRED_DOCKED_SHIPS && 55000 < cash * Constants.AI_LARGE_TAXI_SERVICE_REQUIRED_NET_WORTH) {
					int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.taxi_services_medium, company_id);
					if (building_id != Constants.NONE) {
						AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_large_taxi_service);
						return;
					}
				}

				//building budget
				if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().population > Constants.AI_SMALL_OFFICE_REQUIRED_PLANET_POPULATION && 40000 < cash * Constants.AI_SMALL_OFFICE_REQUIRED_NET_WORTH && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.office_small, company_id) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.office_medium, company_id) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.office_large, company_id) == Constants.NONE) {
					// Offices depend on the planet's population and cash only, not on the AI's
					// traffic.
					AddActionSurfaceBuilding(ai_base.planet_id, Constants.NONE, Constants.surface_building_build_button_type.build_small_office);
					return;
				}

				if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().population > Constants.AI_MEDIUM_OFFICE_REQUIRED_PLANET_POPULATION && 50000 < cash * Constants.AI_MEDIUM_OFFICE_REQUIRED_NET_WORTH) {
					int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.office_small, company_id);
					if (building_id != Constants.NONE) {
						AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_medium_office);
						return;
					}
				}

				if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().population > Constants.AI_LARGE_OFFICE_REQUIRED_PLANET_POPULATION && 60000 < cash * Constants.AI_LARGE_OFFICE_REQUIRED_NET_WORTH) {
					int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id,Constants.surface_building_type.office_medium, company_id);
					if (building_id != Constants.NONE) {
						AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_large_office);
						return;
					}
				}

				//security 2
				int ship_type_count = 0;
				// Three security passes count unguarded AI ships within 400, 900 and 1800 units of
				// the base and total their list prices. The wider radius goes with the larger
				// station.
				float values_of_ships_not_guarded = 0;
				for (int i = 0; i < ships.Count; i ++) {
					if (ships[i].ship_id == Constants.NONE) continue;
					if (Vector3.Distance(Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ships[i].ship_id].transform.position, Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].transform.position) < 400f) {
						if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ships[i].ship_id].ship_is_currently_guarded == false) {
							ship_type_count ++;
							values_of_ships_not_guarded += Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ships[i].ship_id].spaceship_type].price_of_ship;
						}
					}
				}

				// A small station needs more unguarded ships than the required number, their value
				// times the multiplier above 120000, cash times its factor above 120000, and no
				// station of any size here.
				if ((ship_type_count > Constants.AI_SMALL_SECURITY_STATION_REQUIRED_SHIPS_NOT_GUARDED) && (120000 < (values_of_ships_not_guarded*Constants.AI_SMALL_SECURITY_STATION_REQUIRED_SHIP_VALUE_MULTIPLIER)) && (120000 < (cash * Constants.AI_SMALL_SECURITY_STATION_REQUIRED_NET_WORTH)) && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.security_small, company_id) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.security_medium, company_id) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.security_large, company_id) == Constants.NONE) {
					//build small sec station
					AddActionSurfaceBuilding(ai_base.planet_id, Constants.NONE, Constants.surface_building_build_button_type.build_small_security_center);
					return;
				}

				//security 3
				ship_type_count = 0;
				values_of_ships_not_guarded = 0;
				for (int i = 0; i < ships.Count; i ++) {
					if (ships[i].ship_id == Constants.NONE) continue;
					if (Vector3.Distance(Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ships[i].ship_id].transform.position, Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].transform.position) < 900f) {
						if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ships[i].ship_id].ship_is_currently_guarded == false) {
							ship_type_count ++;
							values_of_ships_not_guarded += Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ships[i].ship_id].spaceship_type].price_of_ship;
						}
					}
				}

				if ((ship_type_count > Constants.AI_MEDIUM_SECURITY_STATION_REQUIRED_SHIPS_NOT_GUARDED) && (190000 < (values_of_ships_not_guarded*Constants.AI_MEDIUM_SECURITY_STATION_REQUIRED_SHIP_VALUE_MULTIPLIER)) && (190000 < (cash * Constants.AI_MEDIUM_SECURITY_STATION_REQUIRED_NET_WORTH))) {
					//upgrade small sec station to medium
					int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.security_small, company_id);
					if (building_id != Constants.NONE) {
						AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_medium_security_center);
						return;
					}
				}

				//security 4
				ship_type_count = 0;
				values_of_ships_not_guarded = 0;
				for (int i = 0; i < ships.Count; i ++) {
					if (ships[i].ship_id == Constants.NONE) continue;
					if (Vector3.Distance(Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ships[i].ship_id].transform.position, Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].transform.position) < 1800f) {
						if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ships[i].ship_id].ship_is_currently_guarded == false) {
							ship_type_count ++;
							values_of_ships_not_guarded += Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ships[i].ship_id].spaceship_type].price_of_ship;
						}
					}
				}

				if ((ship_type_count > Constants.AI_LARGE_SECURITY_STATION_REQUIRED_SHIPS_NOT_GUARDED) && (260000 < (values_of_ships_not_guarded*Constants.AI_LARGE_SECURITY_STATION_REQUIRED_SHIP_VALUE_MULTIPLIER)) && (260000 < (cash * Constants.AI_LARGE_SECURITY_STATION_REQUIRED_NET_WORTH))) {
					//upgrade medium sec station to large
					int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.security_medium, company_id);
					if (building_id != Constants.NONE) {
						AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_large_security_center);
						return;
					}
				}

				//mining rare resources 1
				if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().rare_resources_availability > Constants.AI_SMALL_RARE_RESOURCE_MINE_REQUIRED_AVAILABILITY && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().development > Constants.AI_SMALL_RARE_RESOURCE_MINE_REQUIRED_DEVELOPMENT && 280000 < cash * Constants.AI_SMALL_RARE_RESOURCE_MINE_REQUIRED_NET_WORTH && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.rare_resources_mine_small ,Constants.NONE) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.rare_resources_mine_large ,Constants.NONE) == Constants.NONE) {
					// The industry steps test planet figures and cash only, and their building
					// lookups pass NONE instead of company_id.
					AddActionSurfaceBuilding(ai_base.planet_id, Constants.NONE, Constants.surface_building_build_button_type.build_rare_resources_mine);
					return;
				}

				//mining rare resources 2
				if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().rare_resources_availability > Constants.AI_LARGE_RARE_RESOURCE_MINE_REQUIRED_AVAILABILITY && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().development > Constants.AI_LARGE_RARE_RESOURCE_MINE_REQUIRED_DEVELOPMENT && 250000 < cash * Constants.AI_LARGE_RARE_RESOURCE_MINE_REQUIRED_NET_WORTH) {
					int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.rare_resources_mine_small ,Constants.NONE);
					if (building_id != Constants.NONE) {
						AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_large_rare_resources_mine);
						return;
					}
				}

				//industry machinery 1
				if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().development > Constants.AI_SMALL_MACHINERY_FACTORY_REQUIRED_DEVELOPMENT && 310000 < cash * Constants.AI_SMALL_MACHINERY_FACTORY_REQUIRED_NET_WORTH && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.heavy_machinery_factory_small ,Constants.NONE) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.heavy_machinery_factory_large ,Constants.NONE) == Constants.NONE) {
					AddActionSurfaceBuilding(ai_base.planet_id, Constants.NONE, Constants.surface_building_build_button_type.build_machinery_factory);
					return;
				}

				//industry machinery 2
				if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().development > Constants.AI_LARGE_MACHINERY_FACTORY_REQUIRED_DEVELOPMENT && 295000 < cash * Constants.AI_LARGE_MACHINERY_FACTORY_REQUIRED_NET_WORTH) {
					int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.heavy_machinery_factory_small ,Constants.NONE);
					if (building_id != Constants.NONE) {
						AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_large_machinery_factory);
						return;
					}
				}

				//dilithium mining 1
				if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().dilithium_crystal_availability > Constants.AI_SMALL_CRYSTAL_MINE_REQUIRED_AVAILABILITY && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().development > Constants.AI_SMALL_CRYSTAL_MINE_REQUIRED_DEVELOPMENT && 360000 < cash * Constants.AI_SMALL_CRYSTAL_MINE_REQUIRED_NET_WORTH && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.dilithium_crystal_mine_small ,Constants.NONE) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.dilithium_crystal_mine_large ,Constants.NONE) == Constants.NONE) {
					AddActionSurfaceBuilding(ai_base.planet_id, Constants.NONE, Constants.surface_building_build_button_type.build_small_dilithium_crystal_mine);
					return;
				}

				//dilithium mining 2
				if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().dilithium_crystal_availability > Constants.AI_LARGE_CRYSTAL_MINE_REQUIRED_AVAILABILITY && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().development > Constants.AI_LARGE_CRYSTAL_MINE_REQUIRED_DEVELOPMENT && 320000 < cash * Constants.AI_LARGE_CRYSTAL_MINE_REQUIRED_NET_WORTH) {
					int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.dilithium_crystal_mine_small ,Constants.NONE);
					if (building_id != Constants.NONE) {
						AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_large_dilithium_crystal_mine);
						return;
					}
				}

				//dilithium refining 1
				if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().development > Constants.AI_SMALL_FUEL_REFINERY_REQUIRED_DEVELOPMENT && 400000 < cash * Constants.AI_SMALL_FUEL_REFINERY_REQUIRED_NET_WORTH && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.small_dilithium_fuel_refinery ,Constants.NONE) == Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.large_dilithium_fuel_refinery ,Constants.NONE) == Constants.NONE) {
					AddActionSurfaceBuilding(ai_base.planet_id, Constants.NONE, Constants.surface_building_build_button_type.build_small_dilithium_refinary);
					return;
				}

				//dilithium refining 2
				if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[ai_base.planet_id].GetComponent<Planetoid>().development > Constants.AI_LARGE_FUEL_REFINERY_REQUIRED_DEVELOPMENT && 375000 < cash * Constants.AI_LARGE_FUEL_REFINERY_REQUIRED_NET_WORTH) {
					int building_id = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindBuildingSlotOfType(ai_base.planet_id, Constants.surface_building_type.small_dilithium_fuel_refinery ,Constants.NONE);
					if (building_id != Constants.NONE) {
						AddActionSurfaceBuilding(ai_base.planet_id, building_id, Constants.surface_building_build_button_type.upgrade_to_large_dilithium_refinery);
						return;
					}
				}
			}
		}
	}

	private int GetBuildPlanetId(int ship_type, int planet_1_id, int planet_2_id) {

		//build the ship at the first planet whose spaceport can manufacture it

		if (planet_1_id != Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_1_id].GetComponent<Planetoid>().spaceport_id].spaceport_type >= Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type].smallest_spaceport_size_to_manufacture) { //planet 1 has valid spaceport to build ship
			return planet_1_id;
		}
		if (planet_2_id != Constants.NONE && Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planet_2_id].GetComponent<Planetoid>().spaceport_id].spaceport_type >= Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[ship_type].smallest_spaceport_size_to_manufacture) { //planet 2 has valid spaceport to build ship
			return planet_2_id;
		}
		
		// When neither end's spaceport is large enough to manufacture the type, the ship is built
		// at Globals.earth_celestial_object_id.
		return Globals.earth_celestial_object_id;
	}

	/// <summary>
	/// Handles at most one ship per call. The first real ship that has waited too long has its
	/// route advanced, or is sold if it has no flight. Otherwise, the first ship that has orbited
	/// too long may lease a gate at its planet.
	/// </summary>
	private void AIReviewShips() {

		for (int i = 0; i < ships.Count; i ++) {

			AI_Ship ship = ships[i];

			// Placeholder records are skipped because they have no starship to inspect.
			if (ship.ship_id != Constants.NONE) {
				//if the ship has waited too long since it last departed or arrived, advance its route, or sell it if unassigned
				if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship.ship_id].most_recent_departing_or_arriving_day > 0 && Globals.simulation_master.GetComponent<Simulation_Master>().current_date > Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship.ship_id].most_recent_departing_or_arriving_day + Constants.AI_SHIP_WAIT_FOR_FULL_DATE && Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship.ship_id].ship_status != Constants.ShipStatus.manufacturer_waiting_for_gate) {
						// flight_assigned_to is the game's own assignment, not the AI record's
						// flight_id.
						if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship.ship_id].flight_assigned_to != Constants.NONE) {
							Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.AdvanceRouteStops(ship.ship_id, true);
						} else {
							AddActionSellShip(ship.ship_id);
						}
						break;
					}
				//if ship has been in orbit for too long, try to lease a gate
				else if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship.ship_id].is_orbiting == true && Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship.ship_id].started_orbiting_date > 0 && Globals.simulation_master.GetComponent<Simulation_Master>().current_date > Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship.ship_id].started_orbiting_date + Constants.AI_SHIP_ORBIT_WAIT_DATE_LONG) {
					// The spaceport comes from the Planetoid that the ship's transform is parented
					// to, so an orbiting ship must sit under one.
					int spaceport_id = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship.ship_id].transform.parent.GetComponent<Planetoid>().spaceport_id;
					// The lease here happens only when the gate fails the IsGateInBudget fraction
					// test yet costs no more than the whole cash balance. It is done directly
					// rather than through the queue.
					if (!IsGateInBudget(spaceport_id)) {
						if (Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[spaceport_id].gate_initial_buy_cost[company_id] <= Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[company_id].cash) {
							int gate_id = Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[spaceport_id].FindFreeGate();
							if (gate_id != Constants.NONE) {
								Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionLeaseGate(company_id, spaceport_id, gate_id);
							}
						}
					}
					// The scan ends after the first long-orbiting ship even when nothing could be
					// leased.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns the size of the first unmet need among the flight's cargo, using the same tests as
	/// GetFlightCapacity, or 0 when none is unmet. Goods return the destination's shortfall below
	/// its threshold, machinery the whole origin stock, and passengers the total waiting in both
	/// directions.
	/// </summary>
	public float GetFlightDemand(Flight_Manager.class_flights flight, AI_Flight ai_flight) {
		//determine if there is a need in the market for more ships on the flight

		Planetoid origin_planet = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[flight.planetoid_stops_for_this_flight[0].which_planetoid_id].GetComponent<Planetoid>();
		Planetoid destination_planet = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[flight.planetoid_stops_for_this_flight[1].which_planetoid_id].GetComponent<Planetoid>();

		float start_to_end_passengers = GetWaitingPassengers(origin_planet, destination_planet);
		float end_to_start_passengers = GetWaitingPassengers(destination_planet, origin_planet);

		foreach (Constants.cargo_type cargo_type in ai_flight.ai_cargo_types) {
			if (cargo_type == Constants.cargo_type.cargo_type_food) {
				if (origin_planet.food_storage > origin_planet.food_weekly_production * (Constants.AI_FOOD_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_FOOD_DEMAND_BALANCER) && destination_planet.food_storage < (destination_planet.food_weekly_usage * (Constants.AI_FOOD_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_FOOD_DEMAND_BALANCER))) {
					// For example, usage 5 a week with balancer 2 and one ship gives a threshold
					// of 5 times 4 = 20; with 12 stored, the demand is 8.
					return destination_planet.food_weekly_usage * (Constants.AI_FOOD_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_FOOD_DEMAND_BALANCER) - destination_planet.food_storage;
				}
			} else if (cargo_type == Constants.cargo_type.cargo_type_water) {
				if (origin_planet.water_storage > origin_planet.water_weekly_production * (Constants.AI_WATER_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_WATER_DEMAND_BALANCER) && destination_planet.water_storage < (destination_planet.water_weekly_usage * (Constants.AI_WATER_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_WATER_DEMAND_BALANCER))) {
					return destination_planet.water_weekly_usage * (Constants.AI_WATER_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_WATER_DEMAND_BALANCER) - destination_planet.water_storage;
				}
			} else if (cargo_type == Constants.cargo_type.cargo_type_consumer_goods) {
				if (origin_planet.consumer_goods_storage > origin_planet.consumer_goods_weekly_production * (Constants.AI_GOODS_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_GOODS_DEMAND_BALANCER) && destination_planet.consumer_goods_storage < (destination_planet.consumer_goods_weekly_usage * (Constants.AI_GOODS_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_GOODS_DEMAND_BALANCER))) {
					return destination_planet.consumer_goods_weekly_usage * (Constants.AI_GOODS_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_GOODS_DEMAND_BALANCER) - destination_planet.consumer_goods_storage;
				}
			} else if (cargo_type == Constants.cargo_type.cargo_type_raw_materials) {
				if (origin_planet.raw_material_storage > origin_planet.raw_materials_weekly_production * (Constants.AI_RAW_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_RAW_DEMAND_BALANCER) && destination_planet.raw_material_storage < (destination_planet.raw_materials_weekly_usage * (Constants.AI_RAW_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_RAW_DEMAND_BALANCER))) {
					return destination_planet.raw_materials_weekly_usage * (Constants.AI_RAW_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_RAW_DEMAND_BALANCER) - destination_planet.raw_material_storage;
				}
			} else if (cargo_type == Constants.cargo_type.cargo_type_rare_raw_materials) {
				if (origin_planet.rare_raw_materials_storage > origin_planet.rare_resources_weekly_production * (Constants.AI_RARE_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_RARE_DEMAND_BALANCER) && destination_planet.rare_raw_materials_storage < (destination_planet.rare_resources_weekly_usage * (Constants.AI_RARE_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_RARE_DEMAND_BALANCER))) {
					return destination_planet.rare_resources_weekly_usage * (Constants.AI_RARE_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_RARE_DEMAND_BALANCER) - destination_planet.rare_raw_materials_storage;
				}
            } else if (cargo_type == Constants.cargo_type.cargo_type_dilithium_crystals) {
                if (origin_planet.dilithium_crystal_storage > origin_planet.dilithium_crystal_weekly_production * (Constants.AI_CRYSTAL_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_CRYSTAL_DEMAND_BALANCER) && destination_planet.dilithium_crystal_storage < (destination_planet.dilithium_crystal_weekly_usage * (Constants.AI_CRYSTAL_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_CRYSTAL_DEMAND_BALANCER))) {
                    return destination_planet.dilithium_crystal_weekly_usage * (Constants.AI_CRYSTAL_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_CRYSTAL_DEMAND_BALANCER) - destination_planet.dilithium_crystal_storage;
                }
            } else if (cargo_type == Constants.cargo_type.cargo_type_dilithium_fuel) {
                if (origin_planet.dilithium_fuel_storage > origin_planet.dilithium_fuel_weekly_production * (Constants.AI_FUEL_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_FUEL_DEMAND_BALANCER) && destination_planet.dilithium_fuel_storage < (destination_planet.dilithium_fuel_weekly_usage * (Constants.AI_FUEL_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_FUEL_DEMAND_BALANCER))) {
                    return destination_planet.dilithium_fuel_weekly_usage * (Constants.AI_FUEL_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_FUEL_DEMAND_BALANCER) - destination_planet.dilithium_fuel_storage;
                }
            } else if (cargo_type == Constants.cargo_type.cargo_type_machinery) {
				if (origin_planet.machinery_storage > Constants.AI_MACHINERY_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_MACHINERY_DEMAND_BALANCER && (destination_planet.machinery_amount + destination_planet.machinery_storage) < 4000) {
					return origin_planet.machinery_storage; //sell all machinery
				}
			} else if (cargo_type == Constants.cargo_type.cargo_type_passenger_type_tourist || cargo_type == Constants.cargo_type.cargo_type_passenger_type_business || cargo_type == Constants.cargo_type.cargo_type_passenger_type_colonist) {
				if (start_to_end_passengers > Constants.AI_PASSENGER_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_PASSENGER_DEMAND_BALANCER || end_to_start_passengers > Constants.AI_PASSENGER_DEMAND_BALANCER + ai_flight.ships_assigned_to_this_flight * Constants.AI_PASSENGER_DEMAND_BALANCER) {
					return start_to_end_passengers + end_to_start_passengers;
				}
			} else {
				Debug.LogError("AI Failed to get waiting cargo, check ai motivation");
				// An unrecognised cargo type logs an error and ends the scan with 0, even if later
				// types would show demand.
				return 0;
			}
		}

		return 0;
	}

	#endregion

}
