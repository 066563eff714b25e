/*
 * Builds the whole game map in one pass. CreateRandomGalaxy scatters stars over a disc in the XZ
 * plane and gives some of them dust clouds and nebulae. For each star it calls
 * CreateSystemAroundStar, which lays out planets and then moons outward from the star, drawing
 * their types from the weighted planetoid-type tables held by the celestial object manager. Every
 * star, planet and moon is registered with that manager in spawn order, so a star is followed by
 * its planets and each planet directly by its moons, and later lookups treat list positions as
 * celestial ids. After the random stars, a hand-built Sol system or a random starting system with
 * Earth, Moon and Mars analogues is appended, and its ids are published through Globals. Building
 * slots, predefined buildings and orbit timers are then set up, and every star system is
 * deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

/// <summary>
/// Scene component whose public entry point is CreateRandomGalaxy. The manager links, the prefab
/// fields and lineMaterial must all be assigned in the scene, because the generation code uses them
/// directly without checking for null. Start and the empty Update do no generation work; everything
/// happens when another object calls CreateRandomGalaxy.
/// </summary>
public class Random_Galaxy_Generator : MonoBehaviour {
	/// <summary>
	/// Star prefabs for classes 1 to 10. GetStarPrefabFromClass returns the prefab whose number
	/// matches the class id it is given. CreateRandomGalaxy chooses among them with a weighted
	/// percentile roll, and SpawnRandomStartingSystem uses only types 3 to 6. Each prefab must
	/// carry a Star component, because that component is read straight after Instantiate and its
	/// star_class drives planet counts and zone distances.
	/// </summary>
	public GameObject star_type_1_prefab;
	public GameObject star_type_2_prefab;
	public GameObject star_type_3_prefab;
	public GameObject star_type_4_prefab;
	public GameObject star_type_5_prefab;
	public GameObject star_type_6_prefab;
	public GameObject star_type_7_prefab;
	public GameObject star_type_8_prefab;
	public GameObject star_type_9_prefab;
	public GameObject star_type_10_prefab;

	/// <summary>
	/// Dust 1 to 8 are drawn by number in the three distance bands of CreateRandomGalaxy. Prefabs
	/// 9, 10 and 12 are used only as nebulae, and 11 (blue edges) appears only in the outer band,
	/// where it replaces roll 7.
	/// </summary>
	public GameObject galaxy_dust_1_prefab;
	public GameObject galaxy_dust_2_prefab;
	public GameObject galaxy_dust_3_prefab;
	public GameObject galaxy_dust_4_prefab;
	public GameObject galaxy_dust_5_prefab;
	public GameObject galaxy_dust_6_prefab;
	public GameObject galaxy_dust_7_prefab;
	public GameObject galaxy_dust_8_prefab;
	public GameObject galaxy_dust_9_nebula_a;
	public GameObject galaxy_dust_10_nebula_b;
	public GameObject galaxy_dust_11_blue_edges;
	public GameObject galaxy_dust_12_nebula_c;

	/// <summary>
	/// Ring prefabs 1 to 4. A planetoid that passes its type's ring roll gets one of them at
	/// random, and the chosen number is also written to Planetoid.ring_type. Saturn in the Sol
	/// system is always given ring 1.
	/// </summary>
	public GameObject planet_rings1_prefab;
	public GameObject planet_rings2_prefab;
	public GameObject planet_rings3_prefab;
	public GameObject planet_rings4_prefab;


	/// <summary>
	/// Per-star scratch values kept as fields, so they survive from one pass of the star loop to
	/// the next. randomized_y is written only when a star draws dust, yet it is read as the height
	/// of every star.
	/// </summary>
	int randomized_star;
	float randomized_distance;
	float randomized_y;
	float randomized_angle;
	float cos_figure;
	float sin_figure;

	/// <summary>
	/// spawn_x and spawn_z hold the star's disc position. The dust offsets below are added to them,
	/// so a star's dust is centred on the star in x and z.
	/// </summary>
	float spawn_x;
	float spawn_y;
	float spawn_z;

	/// <summary>
	/// When the dust loop ends, these fields still hold the position of the last of the eight dust
	/// pieces. The nebula placement below reads them as its anchor.
	/// </summary>
	int which_galaxy_dust_to_spawn;
	float galaxy_dust_randomized_x;
	float galaxy_dust_randomized_y;
	float galaxy_dust_randomized_z;

	/// <summary>
	/// Links set in the scene. The generator reads planetoid_types and celestial_objects from the
	/// celestial object manager, and the game settings, company list and current date from the
	/// simulation master. Start-system spaceports are created through the spaceport manager.
	/// </summary>
	public Simulation_Master simulation_master_link;
	public Celestial_Object_Manager celestial_object_manager_link;
	public Spaceport_Manager spaceport_manager_link;

	/// <summary>
	/// Totals of the four weight tables. CreateRandomGalaxy recomputes them at the start of every
	/// call, and CreateSystemAroundStar draws Random.Range(0, bound) against them. If
	/// CreateSystemAroundStar runs before any CreateRandomGalaxy call, every bound is still 0, each
	/// draw returns 0, and every planet and moon becomes the first type with non-zero weight.
	/// </summary>
	public int inner_system_planet_randomize_range_bound = 0;
	public int inner_system_moon_randomize_range_bound = 0;
	public int outer_system_planet_randomize_range_bound = 0;
	public int outer_system_moon_randomize_range_bound= 0;

	/// <summary>
	/// Template material for orbit lines. Each line gets its own new Material copy, so the per-line
	/// SetColor call changes neither this asset nor any other line.
	/// </summary>
	public Material lineMaterial;

	/// <summary>
	/// Private and never set true in this file. When true, it adds the test system, 50 dilithium
	/// fuel on Earth, a Titan colony with a spaceport and a security building, and two starship
	/// types on sale from day 0.
	/// </summary>
	bool testing_interstellar_stuffs = false;
	/// <summary>
	/// Filled in Start. If generation runs before Start, this is still 0, and SetColor on the orbit
	/// lines receives property id 0 instead of the id for "_Color".
	/// </summary>
	int shader_color_property_id;

	// Use this for initialization
	void Start () {
		shader_color_property_id = Shader.PropertyToID ("_Color");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Random extra gap between planets that shrinks as the star has more planets. It draws from
	/// [0, 35 × star scale ÷ planet count] and halves the result. For a star of scale 10 with 5
	/// planets the draw is 0 to 70, so the gap is 0 to 35. A planet count of zero or less returns 0
	/// and avoids dividing by zero.
	/// </summary>
	float AddDistanceBetweenPlanetsBasedOnNumberOfPlanets(int number_of_planets, float size_of_star){
		if (number_of_planets > 0) {
			return UnityEngine.Random.Range (0, 35 * size_of_star / number_of_planets) / 2;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// roughly_max_distance sets both the disc radius and the thresholds of the dust bands.
	/// percentage_of_galaxy_dust is the whole-number chance that a star gets dust. The starting
	/// system, the optional test system and all later set-up run after the random stars, so their
	/// entries come last in the celestial object list.
	/// </summary>
	public void CreateRandomGalaxy(float roughly_max_distance, int number_of_stars, int percentage_of_galaxy_dust){
		// The weight totals must be ready before the first CreateSystemAroundStar call, because
		// every planet and moon type roll in that method uses them as its upper bound.
		inner_system_planet_randomize_range_bound = DetermineMaxRangeForInnerSystemPlanetaryRandomRange ();
		inner_system_moon_randomize_range_bound = DetermineMaxRangeForInnerSystemMoonRandomRange ();
		outer_system_planet_randomize_range_bound = DetermineMaxRangeForOuterSystemPlanetaryRandomRange ();
		outer_system_moon_randomize_range_bound = DetermineMaxRangeForOuterSystemMoonRandomRange ();

		// The loop starts at 1, so it makes number_of_stars − 1 random stars. A value of 1 or less
		// makes none, and only the starting system is created.
		for (int i = 1; i < number_of_stars; i++) {
			// Integer Random.Range excludes its maximum, so this is a percentile from 1 to 100 for
			// the star-class table below.
			randomized_star = UnityEngine.Random.Range (1, 101);
			// Raising the draw to the power 1.06 stretches large values more than small ones, and
			// 0.18 scales the result back down. With roughly_max_distance 10000, the top draw of
			// 30000 gives 30000^1.06 ≈ 55,700, and × 0.18 ≈ 10,000. So the farthest stars land
			// near roughly_max_distance, while a draw of 3000 lands at about 870.
			randomized_distance = Mathf.Pow (UnityEngine.Random.Range (0, roughly_max_distance * 3), 1.06f) * 0.18f;
			randomized_angle = UnityEngine.Random.Range (0f, 360f);

			// Cos and Sin of the angle, each multiplied by the distance, put the star on a circle
			// of radius randomized_distance in the XZ plane. Its height comes from randomized_y
			// later, at the Instantiate call.
			spawn_x = Mathf.Cos (randomized_angle) * randomized_distance;
			spawn_z = Mathf.Sin (randomized_angle) * randomized_distance;

			GameObject star_to_spawn;

			// Percentile to class: 100 gives class 10 (1%), 98–99 class 9 (2%), 97 class 8 (1%)
			// and 96 class 7 (1%). Then 89–95 gives class 6 (7%), 80–88 class 5 (9%), 64–79 class
			// 4 (16%) and 44–63 class 3 (20%). Exactly 5 gives class 1 (1%), and the remaining 42
			// values (1–4 and 6–43) give class 2 (42%).
			if (randomized_star == 100) {
				star_to_spawn = star_type_10_prefab;
			} else if (randomized_star >= 99 || randomized_star >= 98) {
				star_to_spawn = star_type_9_prefab;
			} else if (randomized_star >= 97) {
				star_to_spawn = star_type_8_prefab;
			} else if (randomized_star >= 96) {
				star_to_spawn = star_type_7_prefab;
			} else if (randomized_star <= 95 && randomized_star >= 89) {
				star_to_spawn = star_type_6_prefab;
			} else if (randomized_star <= 88 && randomized_star >= 80) {
				star_to_spawn = star_type_5_prefab;
			} else if (randomized_star <= 79 && randomized_star >= 64) {
				star_to_spawn = star_type_4_prefab;
			} else if (randomized_star <= 63 && randomized_star >= 44) {
				star_to_spawn = star_type_3_prefab;
			} else if (randomized_star == 5) {
				star_to_spawn = star_type_1_prefab;
			} else {
				star_to_spawn = star_type_2_prefab;
			}

			// Integer Range(1, 100) yields 1 to 99. A percentage of 0 therefore never adds dust,
			// and 99 or more always does. A percentage of 30 adds dust on 30 of the 99 possible
			// rolls.
			if (UnityEngine.Random.Range (1, 100) <= percentage_of_galaxy_dust) {
				// Every star that passes the roll gets exactly eight dust pieces. The band is
				// chosen by the star's own distance, so all eight pieces share one band.
				for (int l = 0; l < 8; l++) {
					// Inner band, below a fifth of roughly_max_distance. Dust here is spread
					// widest (±6000 in x and z) and thickest (±12% of roughly_max_distance in y).
					if (randomized_distance < roughly_max_distance / 5) {
						// Cubing the draw and scaling it down keeps most heights small while
						// letting a few stand out. With roughly_max_distance 10000 the draw is
						// −6000 to 8000, which gives heights from −36 up to about +85.3. The range
						// is not symmetric, so inner stars lean upward.
						randomized_y = Mathf.Pow (UnityEngine.Random.Range (roughly_max_distance * -0.6f, roughly_max_distance * 0.8f), 3f) * 0.00001f / 60000f;
						// Range(4, 9) yields 4 to 8, so only dust prefabs 4 to 8 appear in the
						// inner band. The 1–3 branches below are reached only in the other two
						// bands.
						which_galaxy_dust_to_spawn = UnityEngine.Random.Range (4, 9);
						galaxy_dust_randomized_x = UnityEngine.Random.Range (-6000f, 6000f) + spawn_x;
						galaxy_dust_randomized_y = UnityEngine.Random.Range (roughly_max_distance * -0.12f, roughly_max_distance * 0.12f);
						galaxy_dust_randomized_z = UnityEngine.Random.Range (-6000f, 6000f) + spawn_z;

						if (which_galaxy_dust_to_spawn == 1) {
							Instantiate (galaxy_dust_1_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 2) {
							Instantiate (galaxy_dust_2_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 3) {
							Instantiate (galaxy_dust_3_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 4) {
							Instantiate (galaxy_dust_4_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 5) {
							Instantiate (galaxy_dust_5_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 6) {
							Instantiate (galaxy_dust_6_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 7) {
							Instantiate (galaxy_dust_7_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else {
							Instantiate (galaxy_dust_8_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						}
					} else if (randomized_distance > roughly_max_distance / 2.5f) {
						// A symmetric ±40% draw. With roughly_max_distance 10000 the cube gives
						// star heights between about −10.7 and +10.7.
						randomized_y = Mathf.Pow (UnityEngine.Random.Range (roughly_max_distance * -0.4f, roughly_max_distance * 0.4f), 3f) * 0.00001f / 60000f;
						which_galaxy_dust_to_spawn = UnityEngine.Random.Range (1, 9);
						galaxy_dust_randomized_x = UnityEngine.Random.Range (-4000f, 4000f) + spawn_x;
						galaxy_dust_randomized_y = UnityEngine.Random.Range (roughly_max_distance * -0.01f, roughly_max_distance * 0.01f);
						galaxy_dust_randomized_z = UnityEngine.Random.Range (-4000f, 4000f) + spawn_z;

						if (which_galaxy_dust_to_spawn == 1) {
							Instantiate (galaxy_dust_1_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 2) {
							Instantiate (galaxy_dust_2_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 3) {
							Instantiate (galaxy_dust_3_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 4) {
							Instantiate (galaxy_dust_4_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 5) {
							Instantiate (galaxy_dust_5_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 6) {
							Instantiate (galaxy_dust_6_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 7) {
							Instantiate (galaxy_dust_11_blue_edges, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else {
							Instantiate (galaxy_dust_7_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						}
					} else {
						// With roughly_max_distance 10000 the draw is −5500 to 6000. The cube then
						// gives heights from about −27.7 to +36.
						randomized_y = Mathf.Pow (UnityEngine.Random.Range (roughly_max_distance * -0.55f, roughly_max_distance * 0.6f), 3f) * 0.00001f / 60000f;
						which_galaxy_dust_to_spawn = UnityEngine.Random.Range (1, 8);
						galaxy_dust_randomized_x = UnityEngine.Random.Range (-4000f, 4000f) + spawn_x;
						galaxy_dust_randomized_y = UnityEngine.Random.Range (roughly_max_distance * -0.04f, roughly_max_distance * 0.04f);
						galaxy_dust_randomized_z = UnityEngine.Random.Range (-4000f, 4000f) + spawn_z;

						if (which_galaxy_dust_to_spawn == 1) {
							Instantiate (galaxy_dust_1_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 2) {
							Instantiate (galaxy_dust_2_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 3) {
							Instantiate (galaxy_dust_3_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 4) {
							Instantiate (galaxy_dust_4_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 5) {
							Instantiate (galaxy_dust_5_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else if (which_galaxy_dust_to_spawn == 6) {
							Instantiate (galaxy_dust_6_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						} else {
							Instantiate (galaxy_dust_7_prefab, new Vector3 (galaxy_dust_randomized_x, galaxy_dust_randomized_y, galaxy_dust_randomized_z), UnityEngine.Random.rotation, transform);
						}
					}
				}

				// Range(1, 45) yields 1 to 44, so a dusty star gets a nebula on 3 of 44 rolls
				// (about 6.8%), and only if it lies beyond roughly_max_distance ÷ 6.
				int randomized_nebula = UnityEngine.Random.Range (1, 45);
				if (randomized_distance > roughly_max_distance / 6 && randomized_nebula <= 3) {
					// The nebula sits within ±500 on each axis of the eighth dust piece, because
					// the dust position fields still hold that last piece's coordinates.
					float nebula_x = galaxy_dust_randomized_x + UnityEngine.Random.Range (-500f, 500f);
					float nebula_y = galaxy_dust_randomized_y + UnityEngine.Random.Range (-500f, 500f);
					float nebula_z = galaxy_dust_randomized_z + UnityEngine.Random.Range (-500f, 500f);
				
					// Roll 1 gives nebula a, roll 2 nebula c, and roll 3 (the only other value
					// allowed through) nebula b.
					if (randomized_nebula == 1) {
						Instantiate (galaxy_dust_9_nebula_a, new Vector3 (nebula_x, nebula_y, nebula_z), UnityEngine.Random.rotation, transform);
					} else if (randomized_nebula == 2) {
						Instantiate (galaxy_dust_12_nebula_c, new Vector3 (nebula_x, nebula_y, nebula_z), UnityEngine.Random.rotation, transform);
					} else {
						Instantiate (galaxy_dust_10_nebula_b, new Vector3 (nebula_x, nebula_y, nebula_z), UnityEngine.Random.rotation, transform);
					}
				}
			}

			// The star's height is randomized_y. It is fresh when this star drew dust; otherwise
			// it is the value left by the previous star that drew dust, or 0 if none has yet. The
			// star takes the generator's rotation and becomes its child.
			GameObject star = Instantiate (star_to_spawn, new Vector3 (spawn_x, randomized_y, spawn_z), transform.rotation, transform);

			// The star is registered before CreateSystemAroundStar runs. That method copies the
			// star's celestial_object_id into each planet's parent_celestial_id, and later lookups
			// expect the star's entry to come before its planets in the list.
			celestial_object_manager_link.AddStarToCelestialObjectManagerSequential (star.GetComponent<Star> ());

			// Random stars start with no population and in their full-size state.
			star.GetComponent<Star> ().population_of_star_system = 0;
			star.GetComponent<Star> ().is_scaled_down = false;

			// Range(0, 400) yields 0 to 399. GetRandomStarName lists names only up to 373, so 26
			// of the 400 values give names such as "J374". Nothing stops two stars from drawing
			// the same index.
			star.name = GetRandomStarName(UnityEngine.Random.Range(0, 400));

			// Passing false means no minimum of 9 planets, no forced Earth-like planet, and no
			// Moon or Mars analogue set-up.
			CreateSystemAroundStar (star, star.name, false);
		}

		// The starting system is added after all random stars, so its entries sit at the end of
		// the celestial object list. The random variant's neighbour and forward scans depend on
		// that placement.
		if (simulation_master_link.game_settings_script_link.use_random_sol_galaxy) {
			SpawnRandomStartingSystem (3);
		} else {
			SpawnSolSystem (3);
		}

		if (testing_interstellar_stuffs) {
			SpawnTestSystem (3);
		}

		// Surface-building slots must exist before SpawnAllPredefinedSurfaceBuildings writes into
		// surface_buildings by index. That step also needs the Earth and Moon ids that the
		// starting-system call above stores in Globals.
		celestial_object_manager_link.CreateAllPlanetoidSurfaceBuildingSlots ();
		SpawnAllPredefinedSurfaceBuildings ();
		// Runs only once every planetoid exists, because moons copy the timer of their parent
		// planet.
		AssignNonFocusedRandomOrbitTimersToAllPlanetoids ();

		celestial_object_manager_link.UpdateAllDailyPlanetoidVariables ();

		// The starting and test systems already called DeactivateSystem(false) when they were
		// spawned. This pass calls it again for them and covers every random star as well.
		for (int i = 0; i < celestial_object_manager_link.celestial_objects.Count; i++) {
			if (celestial_object_manager_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star) {
				celestial_object_manager_link.celestial_objects[i].GetComponent<Star> ().DeactivateSystem (false);
			}
		}
	}

	/// <summary>
	/// Walks outward from the star with a running orbit distance. It fills up to number_of_planets
	/// slots while that distance stays under 7900, and each spawned planet pushes the distance out
	/// by a multiple of its type's size. After each planet, its moons are stacked around it using a
	/// second distance cursor. For the random starting system it also forces an Earth-like planet
	/// into the first suitable slot, then picks and configures Moon and Mars analogues.
	/// </summary>
	public void CreateSystemAroundStar(GameObject which_star_gameobject, string name_of_star, bool is_random_starting_system){
		// The frost line and burnoff zone scale with the star's x scale. For a class-4 star of
		// scale 10, the frost line is at 600 and the burnoff zone ends at 80.
		float star_size_x = which_star_gameobject.transform.localScale.x;
		float frost_line_distance = DetermineFrostLineDistanceFromStarTypeAndSize (which_star_gameobject.GetComponent<Star> ().star_class, star_size_x);
		float burnoff_zone_distance = DetermineBurnoffZoneDistanceFromStarTypeAndSize (which_star_gameobject.GetComponent<Star> ().star_class, star_size_x);

		// Stays 1 for any class outside 1 to 10, because the switch below has no default.
		int number_of_planets = 1;

		bool planet_can_be_here = false;

		// Integer Range excludes its maximum. Class 1 gets −1 to 4 planets, where 0 or less means
		// none; class 2 gets 1–6, class 3 gets 3–8, class 4 gets 6–13, class 5 gets 7–13, class 6
		// gets 6–12 and class 7 gets 5–10. Classes 8 and 9 get 3–9, and class 10 gets 3–8. A false
		// planet_can_be_here (classes 1, 8, 9 and 10) blocks only Earth-like types, not planets in
		// general.
		switch (which_star_gameobject.GetComponent<Star> ().star_class) {
		case 1:
			number_of_planets = UnityEngine.Random.Range (-1, 5);
			planet_can_be_here = false;
			break;
		case 2:
			number_of_planets = UnityEngine.Random.Range (1, 7);
			planet_can_be_here = true;
			break;
		case 3:
			number_of_planets = UnityEngine.Random.Range (3, 9);
			planet_can_be_here = true;
			break;
		case 4:
			number_of_planets = UnityEngine.Random.Range (6, 14);
			planet_can_be_here = true;
			break;
		case 5:
			number_of_planets = UnityEngine.Random.Range (7, 14);
			planet_can_be_here = true;
			break;
		case 6:
			number_of_planets = UnityEngine.Random.Range (6, 13);
			planet_can_be_here = true;
			break;
		case 7:
			number_of_planets = UnityEngine.Random.Range (5, 11);
			planet_can_be_here = true;
			break;
		case 8:
			number_of_planets = UnityEngine.Random.Range (3, 10);
			planet_can_be_here = false;
			break;
		case 9:
			number_of_planets = UnityEngine.Random.Range (3, 10);
			planet_can_be_here = false;
			break;
		case 10:
			number_of_planets = UnityEngine.Random.Range (3, 9);
			planet_can_be_here = false;
			break;
		}

		// The starting system gets at least 9 planet slots. Slots can still end up empty, and the
		// 7900 limit can stop the walk before all of them are tried.
		if (is_random_starting_system && number_of_planets < 9) {
			number_of_planets = 9;
		}

		// Parent for the moon loop. It is set to each newly spawned planet, so the moons orbit the
		// planet placed in the same slot.
		GameObject planet_iterator = which_star_gameobject;
		GameObject planet_to_spawn;
		// The first slot begins 2.1 star scales out, for example 21 for a star of scale 10, before
		// any gap is added.
		float orbit_dist = which_star_gameobject.transform.localScale.x * 2.1f;
		float previous_planet_radius = 4;

		float temp_planet_scale;

		int found_planet_type = 0;

		// Multiplier for the random gap. It is 0.5 before the first planet, then the scale of the
		// last spawned planet, so a large planet is followed by a wide gap.
		float randomized_planet_distance = 0.5f;

		int additional_planet_distance_counter = 0;

		// Starts true and is rewritten only for moons inside the frost line. For moons beyond the
		// frost line, the value from the previous moon draw carries over.
		bool moon_is_within_burnoff = true;
		bool planet_is_within_burnoff = true;

		int moon_parent_planet_radius_int = 0;

		int found_planet_moon_type_index = 0;

		// Both are reset for each planet. The moon cursor restarts at the planet's half-radius
		// plus 4, and moons must be smaller than first_planet_radius ÷ 1.35.
		float moon_orbit_dist = 5;
		float first_planet_radius = 5;

		int moons_count = 0;

		// has_made_earth_like_planet stops a second forced Earth once one exists.
		// needs_to_spawn_earth_like_planet marks the current slot as the forced one until that
		// planet is placed.
		bool has_made_earth_like_planet = false;

		bool needs_to_spawn_earth_like_planet = false;

		// −5 means no Earth-like planet has been made yet. The check after the loop uses this
		// value to decide whether to set up the starting system or log an error.
		int earth_like_planet_celestial_id = -5;

		for (int i = 0; i < number_of_planets; i++) {
			// Once the cursor reaches 7900, the remaining slots do nothing. In a starting system
			// this can leave no Earth-like planet, a case the error log after the loop reports.
			if (orbit_dist < 7900) {
				// The flags are reset for each slot, so a skip decided in the previous slot does
				// not carry over.
				planet_is_within_burnoff = true;
				moon_parent_planet_radius_int = 0;
				found_planet_type = 0;

				// The gap before the slot is the shrinking extra distance plus a draw that grows
				// with both the slot index and the current distance. For a star of scale 10 with 5
				// planets, at i = 0, orbit 21 and multiplier 0.5, the gap is 0–35 plus 2.125–2.51.
				orbit_dist += AddDistanceBetweenPlanetsBasedOnNumberOfPlanets (number_of_planets, star_size_x) + UnityEngine.Random.Range (randomized_planet_distance * (4.25f + i), randomized_planet_distance * (Mathf.Pow (orbit_dist, 0.53f) + i));

				// Inside the frost line, the type comes from the inner table: a draw over its
				// total weight is mapped back to a type index.
				if (orbit_dist < frost_line_distance) {
					moon_parent_planet_radius_int = UnityEngine.Random.Range (0, inner_system_planet_randomize_range_bound);
					found_planet_type = FindPlanetoidTypeIndexFromRandomRangeResult (moon_parent_planet_radius_int, true, false);

					// A false planet_is_within_burnoff means this slot is skipped: the rolled type
					// is closer to the star than its type allows. A skipped slot still keeps the
					// distance it already added.
					if (orbit_dist < burnoff_zone_distance && !celestial_object_manager_link.planetoid_types [found_planet_type].allowed_in_burnoff_zone) {
						planet_is_within_burnoff = false;
					} else {
						planet_is_within_burnoff = true;
					}

					// The Earth band runs from burnoff + ¼ × (frost − burnoff) to three times that
					// value. With burnoff 80 and frost 600 this is 210 to 630, but this branch
					// only runs below the frost line at 600, so in effect the band is 210 to 600.
					if (is_random_starting_system && (orbit_dist > burnoff_zone_distance + ((frost_line_distance - burnoff_zone_distance) / 4) && orbit_dist < (burnoff_zone_distance + ((frost_line_distance - burnoff_zone_distance) / 4)) * 3) && !has_made_earth_like_planet) {
						needs_to_spawn_earth_like_planet = true;
						planet_is_within_burnoff = true;
					}
				} else {
					// The first slot beyond the frost line forces the Earth-like planet if the
					// band above was skipped over, so a starting system only misses Earth when the
					// walk ends early.
					if (is_random_starting_system && !has_made_earth_like_planet) {
						needs_to_spawn_earth_like_planet = true;
						planet_is_within_burnoff = true;
					} else {
						moon_parent_planet_radius_int = UnityEngine.Random.Range (0, outer_system_planet_randomize_range_bound);
						found_planet_type = FindPlanetoidTypeIndexFromRandomRangeResult (moon_parent_planet_radius_int, false, false);
					}
				}

				// The forced type is one of six Earth-like table entries, chosen uniformly: dice 1
				// gives type 4, and dice 2 to 6 give types 25 to 29.
				if (needs_to_spawn_earth_like_planet) {
					found_planet_type = UnityEngine.Random.Range (1, 7);
					if (found_planet_type == 1) {
						found_planet_type = 4;
					} else if (found_planet_type == 2) {
						found_planet_type = 25;
					} else if (found_planet_type == 3) {
						found_planet_type = 26;
					} else if (found_planet_type == 4) {
						found_planet_type = 27;
					} else if (found_planet_type == 5) {
						found_planet_type = 28;
					} else if (found_planet_type == 6) {
						found_planet_type = 29;
					}
				}

				if (planet_is_within_burnoff) {
					// This condition reduces to "planet_can_be_here or the type is not
					// Earth-like". Hostile star classes still get planets, just never Earth-like
					// ones. The starting stars are all of classes 3 to 6, so a forced Earth is
					// never blocked here.
					if ((!planet_can_be_here && !celestial_object_manager_link.planetoid_types [found_planet_type].is_earthlike) || planet_can_be_here) {
						// The cursor moves out by 2.8 to 9 times the type's largest size before
						// placing the planet, so larger types get more clearance from the previous
						// orbit.
						orbit_dist += UnityEngine.Random.Range (celestial_object_manager_link.planetoid_types [found_planet_type].plentoid_size_largest * 2.8f, celestial_object_manager_link.planetoid_types [found_planet_type].plentoid_size_largest * 9);

						// InstantiatePlanetoid only places the prefab on a random point of the
						// orbit. Every field the simulation reads is filled in below.
						planet_to_spawn = InstantiatePlanetoid (which_star_gameobject.transform.position, found_planet_type, orbit_dist, which_star_gameobject);
						planet_to_spawn.GetComponent<Planetoid> ().planetoid_type = found_planet_type;
						planet_to_spawn.GetComponent<Planetoid> ().orbiting_distance = orbit_dist;

						// A random size within the type's range. A forced Earth instead gets 4.9
						// to 5.5, close to Sol's Earth at 5.
						temp_planet_scale = UnityEngine.Random.Range (celestial_object_manager_link.planetoid_types [found_planet_type].planetoid_size_smallest, celestial_object_manager_link.planetoid_types [found_planet_type].plentoid_size_largest);

						if (needs_to_spawn_earth_like_planet) {
							temp_planet_scale = UnityEngine.Random.Range (4.9f, 5.5f);
						}

						// The next gaps are scaled by this planet's size; see the note on
						// randomized_planet_distance above.
						randomized_planet_distance = temp_planet_scale;

						planet_to_spawn.GetComponent<Planetoid> ().spawned_radius = temp_planet_scale;

						planet_to_spawn.transform.localScale = new Vector3 (temp_planet_scale, temp_planet_scale, temp_planet_scale);

						// The planet becomes the star's child after sizing, and F3DPlanet is told
						// to orbit the star's transform.
						planet_to_spawn.transform.parent = which_star_gameobject.transform;
						planet_to_spawn.GetComponent<F3DPlanet> ().OrbitPoint = which_star_gameobject.transform;

						// Range(1, 15) yields 1 to 14. A non-gas-giant orbits in the positive
						// direction on 1 roll in 14; every gas giant, and every other roll, gets
						// the negative direction.
						int random_planetoid_direction = UnityEngine.Random.Range (1, 15);

						if (random_planetoid_direction == 1 && !celestial_object_manager_link.planetoid_types [found_planet_type].is_gas_giant) {
							// The speed falls with the square root of distance over star size. For
							// a star of scale 10 at orbit 300 it is √(10 ÷ 300 × 0.62) ≈ 0.144,
							// with the sign chosen above.
							planet_to_spawn.GetComponent<Planetoid> ().orbiting_speed = Mathf.Sqrt ((which_star_gameobject.transform.localScale.x / orbit_dist) * 0.62f);
						} else {
							planet_to_spawn.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt ((which_star_gameobject.transform.localScale.x / orbit_dist) * 0.62f);
						}
						planet_to_spawn.GetComponent<F3DPlanet> ().OrbitRate = planet_to_spawn.GetComponent<Planetoid> ().orbiting_speed;
						planet_to_spawn.GetComponent<F3DPlanet> ().ShowOrbit = true;
						planet_to_spawn.GetComponent<Planetoid> ().rotation_speed = UnityEngine.Random.Range (0.1f, 5f);
						planet_to_spawn.GetComponent<F3DPlanet> ().RotationRate = planet_to_spawn.GetComponent<Planetoid> ().rotation_speed;

						// The star was registered before this method was called, so its
						// celestial_object_id is already available here.
						planet_to_spawn.GetComponent<Planetoid> ().parent_celestial_id = which_star_gameobject.GetComponent<Star> ().celestial_object_id;

						// Habitability and water are drawn uniformly within the type's ranges. The
						// tourism value below is scaled from this habitability.
						planet_to_spawn.GetComponent<Planetoid> ().habitibility = UnityEngine.Random.Range (celestial_object_manager_link.planetoid_types [found_planet_type].min_habitibility, celestial_object_manager_link.planetoid_types [found_planet_type].max_habitibility);
						planet_to_spawn.GetComponent<Planetoid> ().water_availability = UnityEngine.Random.Range (celestial_object_manager_link.planetoid_types [found_planet_type].min_water_availability, celestial_object_manager_link.planetoid_types [found_planet_type].max_water_availability);
						planet_to_spawn.GetComponent<Planetoid> ().machinery_amount = 0;
						// −5 means no spaceport. The starting-system set-up later creates the
						// Earth, Moon and Mars spaceports through the spaceport manager.
						planet_to_spawn.GetComponent<Planetoid> ().spaceport_id = -5;

						if (!celestial_object_manager_link.planetoid_types [found_planet_type].is_gas_giant) {
							// Tourism demand is a random fraction of habitability. A planet with
							// habitability 0.6 gets a base demand between 0 and 0.6.
							planet_to_spawn.GetComponent<Planetoid> ().tourism_demand_base = planet_to_spawn.GetComponent<Planetoid> ().habitibility * UnityEngine.Random.Range (0f, 1f);
							// Raw materials use tiers: a first draw of 0.01–0.4 re-rolls in
							// 0.3–0.8 when it is above 0.35 (about 12.8% of planets). That second
							// draw re-rolls in 0.7–1 when it is above 0.75 (10% of those), so
							// roughly 1.3% of rocky planets end in the top tier.
							planet_to_spawn.GetComponent<Planetoid> ().raw_materials_availability = UnityEngine.Random.Range (0.01f, 0.4f);
							if (planet_to_spawn.GetComponent<Planetoid> ().raw_materials_availability > 0.35f) {
								planet_to_spawn.GetComponent<Planetoid> ().raw_materials_availability = UnityEngine.Random.Range (0.3f, 0.8f);
								if (planet_to_spawn.GetComponent<Planetoid> ().raw_materials_availability > 0.75f) {
									planet_to_spawn.GetComponent<Planetoid> ().raw_materials_availability = UnityEngine.Random.Range (0.7f, 1f);
								}
							}

							// The type's chance out of 100 works both as the probability and as
							// the floor. A type with chance 20 gives 20% of its planets a
							// rare-resource value between 0.2 and 1, and the rest get 0.
							if (UnityEngine.Random.Range (1, 101) <= celestial_object_manager_link.planetoid_types [found_planet_type].rare_raw_resource_chance_out_of_100) {
								planet_to_spawn.GetComponent<Planetoid> ().rare_resources_availability = UnityEngine.Random.Range (celestial_object_manager_link.planetoid_types [found_planet_type].rare_raw_resource_chance_out_of_100 / 100f, 1f);
							} else {
								planet_to_spawn.GetComponent<Planetoid> ().rare_resources_availability = 0f;
							}

							if (UnityEngine.Random.Range (1, 101) <= celestial_object_manager_link.planetoid_types [found_planet_type].dilithium_crystal_chance_out_of_100) {
								planet_to_spawn.GetComponent<Planetoid> ().dilithium_crystal_availability = UnityEngine.Random.Range (celestial_object_manager_link.planetoid_types [found_planet_type].dilithium_crystal_chance_out_of_100 / 100f, 1f);
							} else {
								planet_to_spawn.GetComponent<Planetoid> ().dilithium_crystal_availability = 0f;
							}
						} else {
							planet_to_spawn.GetComponent<Planetoid> ().tourism_demand_base = 0f;
							planet_to_spawn.GetComponent<Planetoid> ().raw_materials_availability = 0f;
							planet_to_spawn.GetComponent<Planetoid> ().rare_resources_availability = 0f;
							planet_to_spawn.GetComponent<Planetoid> ().dilithium_crystal_availability = 0f;
						}

						// Range(0, 101) yields 0 to 100, so a ring_probability of p succeeds on p
						// of 101 rolls; for example, 10 gives about 9.9%.
						if (UnityEngine.Random.Range (0, 101) < celestial_object_manager_link.planetoid_types [found_planet_type].ring_probability) {
							int ring_to_spawn = UnityEngine.Random.Range (1, 5);

							if (ring_to_spawn == 1) {
								GameObject planet_rings1_to_spawn = Instantiate (planet_rings1_prefab, planet_to_spawn.transform.position, planet_to_spawn.transform.rotation, planet_to_spawn.transform);

								planet_to_spawn.GetComponent<Planetoid> ().ring_type = 1;
							} else if (ring_to_spawn == 2) {
								GameObject planet_rings2_to_spawn = Instantiate (planet_rings2_prefab, planet_to_spawn.transform.position, planet_to_spawn.transform.rotation, planet_to_spawn.transform);
								planet_to_spawn.GetComponent<Planetoid> ().ring_type = 2;
							} else if (ring_to_spawn == 3) {
								GameObject planet_rings3_to_spawn = Instantiate (planet_rings3_prefab, planet_to_spawn.transform.position, planet_to_spawn.transform.rotation, planet_to_spawn.transform);
								planet_to_spawn.GetComponent<Planetoid> ().ring_type = 3;
							} else if (ring_to_spawn == 4) {
								GameObject planet_rings4_to_spawn = Instantiate (planet_rings4_prefab, planet_to_spawn.transform.position, planet_to_spawn.transform.rotation, planet_to_spawn.transform);
								planet_to_spawn.GetComponent<Planetoid> ().ring_type = 4;
							}
						}

						// The point count grows with orbit size, so big circles stay smooth. At
						// orbit 300 it is 65 + 300^0.62 ≈ 65 + 34.4, which gives 99 points.
						VectorLine orbit_line_to_render = new VectorLine ("OrbitLine", new List<Vector3> ((int)(65f + Mathf.Pow (orbit_dist, 0.62f))), 1.5f, LineType.Continuous);
						orbit_line_to_render.material = new Material(lineMaterial);
						// The circle is centred on the star's world position in the horizontal
						// plane, with radius equal to the planet's orbit distance.
						orbit_line_to_render.MakeCircle (which_star_gameobject.transform.position, Vector3.up, orbit_dist);
						orbit_line_to_render.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
						orbit_line_to_render.Draw3DAuto ();
						// The line is tagged "Orbit_Path" on layer 0, so code that looks for that
						// tag can find it, and Planetoid.orbit_line_link keeps a direct reference
						// to it.
						orbit_line_to_render.rectTransform.gameObject.layer = 0;
						orbit_line_to_render.rectTransform.gameObject.tag = "Orbit_Path";
						planet_to_spawn.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render;

						orbit_line_to_render.rectTransform.gameObject.AddComponent<orbit_line_script> ();
						orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = which_star_gameobject.transform;
						orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render;
						// Planet orbit lines are drawn once around a fixed world centre and are
						// not moved each frame, unlike moon lines, which follow their planet.
						orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = false;

						// The clickable handle's scale is 20 divided by both the planet's and the
						// star's x scale. ScaleRelativeToCamera stores the result as its starting
						// scale.
						planet_to_spawn.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (20 / planet_to_spawn.transform.localScale.x / which_star_gameobject.transform.localScale.x, 20 / planet_to_spawn.transform.localScale.y / which_star_gameobject.transform.localScale.x, 20 / planet_to_spawn.transform.localScale.z / which_star_gameobject.transform.localScale.x);
						planet_to_spawn.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = planet_to_spawn.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;


						// Random planets start with empty storage. Only the starting system's
						// Earth, Moon and Mars get stock.
						DefinePlanetoidStartingStorage (planet_to_spawn.GetComponent<Planetoid> (), 0f, 0f, 0f, 0f, 0f, 0f);

						// Only spawned planets advance the counter, so names run "Star 1", "Star
						// 2" and so on with no gaps for skipped slots. Moons take the same number
						// plus a letter.
						additional_planet_distance_counter += 1;
						planet_to_spawn.name = string.Empty + name_of_star + " " + (additional_planet_distance_counter);

						// The planet is registered before its moons, so it comes right before them
						// in the list and its id is ready when they copy it as their parent id.
						celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (planet_to_spawn.GetComponent<Planetoid> ());

						if (is_random_starting_system && needs_to_spawn_earth_like_planet) {
							// The Earth analogue was the last entry added, so its index is Count −
							// 1. Globals holds this index for later steps such as building
							// placement.
							earth_like_planet_celestial_id = (celestial_object_manager_link.celestial_objects.Count - 1);
							Globals.earth_celestial_object_id = earth_like_planet_celestial_id;
						}

						previous_planet_radius = temp_planet_scale;
						first_planet_radius = temp_planet_scale;

						// Moons start just outside the planet. A planet of scale 5 puts the first
						// moon cursor at 6.5 before its first push outward.
						moon_orbit_dist = previous_planet_radius / 2 + 4;

						planet_iterator = planet_to_spawn;

						// The Earth-like start planet gets at least one moon, the first of Luna's type 2 as in the Sol
						// system, so FindBestMoonAnalogueForRandomSystem always finds the Moon the start needs.
						int number_of_moons_to_spawn = UnityEngine.Random.Range (needs_to_spawn_earth_like_planet ? 1 : 0, celestial_object_manager_link.planetoid_types [found_planet_type].max_moons + 1);

						moons_count = 0;

						// Each moon pass may spawn nothing: a moon is placed only if it passes the
						// size and burnoff checks below.
						for (int n = 0; n < number_of_moons_to_spawn; n++) {
							// The moon type comes from the moon-weighted table for the planet's
							// side of the frost line, judged by the planet's orbit rather than the
							// moon's.
							if (orbit_dist < frost_line_distance) {
								moon_parent_planet_radius_int = UnityEngine.Random.Range (0, inner_system_moon_randomize_range_bound);
								found_planet_moon_type_index = FindPlanetoidTypeIndexFromRandomRangeResult (moon_parent_planet_radius_int, true, true);
								if (orbit_dist < burnoff_zone_distance && !celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].allowed_in_burnoff_zone) {
									moon_is_within_burnoff = false;
								} else {
									moon_is_within_burnoff = true;
								}
							} else {
								moon_parent_planet_radius_int = UnityEngine.Random.Range (0, outer_system_moon_randomize_range_bound);
								found_planet_moon_type_index = FindPlanetoidTypeIndexFromRandomRangeResult (moon_parent_planet_radius_int, false, true);
							}
							// The first moon of a forced Earth is type 2, the type Sol's Luna
							// uses, and is cleared of the burnoff check. It can still be dropped
							// by the size check below.
							if (needs_to_spawn_earth_like_planet && n == 0) {
								found_planet_moon_type_index = 2;
								moon_is_within_burnoff = true;
							}
							temp_planet_scale = UnityEngine.Random.Range (celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].planetoid_size_smallest, celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].plentoid_size_largest);
							// A moon must be no larger than the planet's radius ÷ 1.35. For a
							// planet of scale 5 that limit is about 3.70, so larger draws produce
							// no moon in this pass.
							if (temp_planet_scale <= first_planet_radius / 1.35f && moon_is_within_burnoff) {
								// The moon cursor moves out by 1.12 to 2.95 times the moon type's
								// largest size, so each later moon orbits farther out.
								moon_orbit_dist += UnityEngine.Random.Range (celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].plentoid_size_largest * 1.12f, celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].plentoid_size_largest * 2.95f);

								planet_to_spawn = InstantiatePlanetoid (planet_iterator.transform.position, found_planet_moon_type_index, moon_orbit_dist, planet_iterator);
								planet_to_spawn.GetComponent<Planetoid> ().planetoid_type = found_planet_moon_type_index;
								planet_to_spawn.GetComponent<Planetoid> ().orbiting_distance = moon_orbit_dist;

								planet_to_spawn.transform.localScale = new Vector3 (temp_planet_scale, temp_planet_scale, temp_planet_scale);
								planet_to_spawn.GetComponent<Planetoid> ().spawned_radius = temp_planet_scale;
								// The moon becomes a child of the star, not of its planet. Its
								// orbit around the planet comes from F3DPlanet.OrbitPoint.
								planet_to_spawn.transform.parent = which_star_gameobject.transform;
								planet_to_spawn.GetComponent<F3DPlanet> ().OrbitPoint = planet_iterator.transform;

								// Range(1, 9) yields 1 to 8, so moons orbit in the positive
								// direction on 1 roll in 8, with no gas-giant exception.
								random_planetoid_direction = UnityEngine.Random.Range (1, 9);

								if (random_planetoid_direction == 1) {
									// The speed is √(planet radius ÷ (moon orbit × 0.62)). For a
									// planet of scale 5 and a moon at 10 that is √(5 ÷ 6.2) ≈
									// 0.898.
									planet_to_spawn.GetComponent<Planetoid> ().orbiting_speed = Mathf.Sqrt (first_planet_radius / (moon_orbit_dist * 0.62f));
								} else {
									planet_to_spawn.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (first_planet_radius / (moon_orbit_dist * 0.62f));
								}
								planet_to_spawn.GetComponent<F3DPlanet> ().OrbitRate = planet_to_spawn.GetComponent<Planetoid> ().orbiting_speed;
								planet_to_spawn.GetComponent<F3DPlanet> ().ShowOrbit = true;
								planet_to_spawn.GetComponent<Planetoid> ().rotation_speed = UnityEngine.Random.Range (0.1f, 5f);
								planet_to_spawn.GetComponent<F3DPlanet> ().RotationRate = planet_to_spawn.GetComponent<Planetoid> ().rotation_speed;

								// The planet was registered before this loop, so its
								// celestial_object_id can be copied as the moon's parent id.
								planet_to_spawn.GetComponent<Planetoid> ().parent_celestial_id = planet_iterator.GetComponent<Planetoid> ().celestial_object_id;

								planet_to_spawn.GetComponent<Planetoid> ().habitibility = UnityEngine.Random.Range (celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].min_habitibility, celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].max_habitibility);

								planet_to_spawn.GetComponent<Planetoid> ().water_availability = UnityEngine.Random.Range (celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].min_water_availability, celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].max_water_availability);
								planet_to_spawn.GetComponent<Planetoid> ().machinery_amount = 0;
								planet_to_spawn.GetComponent<Planetoid> ().spaceport_id = -5;

								if (!celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].is_gas_giant) {
									planet_to_spawn.GetComponent<Planetoid> ().tourism_demand_base = planet_to_spawn.GetComponent<Planetoid> ().habitibility * UnityEngine.Random.Range (0f, 1f);
									planet_to_spawn.GetComponent<Planetoid> ().raw_materials_availability = UnityEngine.Random.Range (0.01f, 0.4f);
									if (planet_to_spawn.GetComponent<Planetoid> ().raw_materials_availability > 0.35f) {
										planet_to_spawn.GetComponent<Planetoid> ().raw_materials_availability = UnityEngine.Random.Range (0.3f, 0.8f);
										if (planet_to_spawn.GetComponent<Planetoid> ().raw_materials_availability > 0.75f) {
											planet_to_spawn.GetComponent<Planetoid> ().raw_materials_availability = UnityEngine.Random.Range (0.7f, 1f);
										}
									}

									if (UnityEngine.Random.Range (1, 101) <= celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].rare_raw_resource_chance_out_of_100) {
										planet_to_spawn.GetComponent<Planetoid> ().rare_resources_availability = UnityEngine.Random.Range (celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].rare_raw_resource_chance_out_of_100 / 100f, 1f);
									} else {
										planet_to_spawn.GetComponent<Planetoid> ().rare_resources_availability = 0f;
									}

									if (UnityEngine.Random.Range (1, 101) <= celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].dilithium_crystal_chance_out_of_100) {
										planet_to_spawn.GetComponent<Planetoid> ().dilithium_crystal_availability = UnityEngine.Random.Range (celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].dilithium_crystal_chance_out_of_100 / 100f, 1f);
									} else {
										planet_to_spawn.GetComponent<Planetoid> ().dilithium_crystal_availability = 0f;
									}
								} else {
									planet_to_spawn.GetComponent<Planetoid> ().tourism_demand_base = 0f;
									planet_to_spawn.GetComponent<Planetoid> ().raw_materials_availability = 0f;
									planet_to_spawn.GetComponent<Planetoid> ().rare_resources_availability = 0f;
									planet_to_spawn.GetComponent<Planetoid> ().dilithium_crystal_availability = 0f;
								}

								if (UnityEngine.Random.Range (0, 101) < celestial_object_manager_link.planetoid_types [found_planet_moon_type_index].ring_probability) {
									int ring_to_spawn = UnityEngine.Random.Range (1, 5);

									if (ring_to_spawn == 1) {
										GameObject planet_rings1_to_spawn = Instantiate (planet_rings1_prefab, planet_to_spawn.transform.position, planet_to_spawn.transform.rotation, planet_to_spawn.transform);

										planet_to_spawn.GetComponent<Planetoid> ().ring_type = 1;
									} else if (ring_to_spawn == 2) {
										GameObject planet_rings2_to_spawn = Instantiate (planet_rings2_prefab, planet_to_spawn.transform.position, planet_to_spawn.transform.rotation, planet_to_spawn.transform);
										planet_to_spawn.GetComponent<Planetoid> ().ring_type = 2;
									} else if (ring_to_spawn == 3) {
										GameObject planet_rings3_to_spawn = Instantiate (planet_rings3_prefab, planet_to_spawn.transform.position, planet_to_spawn.transform.rotation, planet_to_spawn.transform);
										planet_to_spawn.GetComponent<Planetoid> ().ring_type = 3;
									} else if (ring_to_spawn == 4) {
										GameObject planet_rings4_to_spawn = Instantiate (planet_rings4_prefab, planet_to_spawn.transform.position, planet_to_spawn.transform.rotation, planet_to_spawn.transform);
										planet_to_spawn.GetComponent<Planetoid> ().ring_type = 4;
									}
								}

								// The point count uses the planet's orbit, not the moon's, so
								// moons of far-out planets get denser circles.
								orbit_line_to_render = new VectorLine ("OrbitLine", new List<Vector3> ((int)(80f + Mathf.Pow (orbit_dist, 0.62f))), 1.1f, LineType.Continuous);
								orbit_line_to_render.material = new Material(lineMaterial);
								// With drawTransform set to the planet, the circle is built around
								// Vector3.zero in the planet's local space and moves with it.
								// Dividing the radius by the planet's world scale makes the drawn
								// radius equal to moon_orbit_dist after that scale is applied.
								orbit_line_to_render.drawTransform = planet_iterator.transform;
								orbit_line_to_render.MakeCircle (Vector3.zero, Vector3.up, moon_orbit_dist / planet_iterator.transform.lossyScale.x);
								orbit_line_to_render.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
								orbit_line_to_render.Draw3DAuto ();
								orbit_line_to_render.rectTransform.gameObject.layer = 0;
								orbit_line_to_render.rectTransform.gameObject.tag = "Orbit_Path";
								planet_to_spawn.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render;

								orbit_line_to_render.rectTransform.gameObject.AddComponent<orbit_line_script> ();
								orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = planet_iterator.transform;
								orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render;
								// Unlike planet lines, moon lines are refreshed each frame,
								// because their centre travels with the planet.
								orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = true;

								// Same handle sizing as for planets, with 15 in place of 20, so
								// moon handles start smaller than planet handles.
								planet_to_spawn.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (15 / planet_to_spawn.transform.localScale.x / which_star_gameobject.transform.localScale.x, 15 / planet_to_spawn.transform.localScale.y / which_star_gameobject.transform.localScale.x, 15 / planet_to_spawn.transform.localScale.z / which_star_gameobject.transform.localScale.x);
								planet_to_spawn.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = planet_to_spawn.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;

								DefinePlanetoidStartingStorage (planet_to_spawn.GetComponent<Planetoid> (), 0f, 0f, 0f, 0f, 0f, 0f);

								moons_count += 1;

								// Moons that spawn get letter suffixes a to h in order. A ninth or
								// later moon keeps the name Instantiate gave it.
								if (moons_count == 1) {
									planet_to_spawn.name = string.Empty + name_of_star + " " + (additional_planet_distance_counter) + "a";
								} else if (moons_count == 2) {
									planet_to_spawn.name = string.Empty + name_of_star + " " + (additional_planet_distance_counter) + "b";
								} else if (moons_count == 3) {
									planet_to_spawn.name = string.Empty + name_of_star + " " + (additional_planet_distance_counter) + "c";
								} else if (moons_count == 4) {
									planet_to_spawn.name = string.Empty + name_of_star + " " + (additional_planet_distance_counter) + "d";
								} else if (moons_count == 5) {
									planet_to_spawn.name = string.Empty + name_of_star + " " + (additional_planet_distance_counter) + "e";
								} else if (moons_count == 6) {
									planet_to_spawn.name = string.Empty + name_of_star + " " + (additional_planet_distance_counter) + "f";
								} else if (moons_count == 7) {
									planet_to_spawn.name = string.Empty + name_of_star + " " + (additional_planet_distance_counter) + "g";
								} else if (moons_count == 8) {
									planet_to_spawn.name = string.Empty + name_of_star + " " + (additional_planet_distance_counter) + "h";
								}

								// The moon is registered right after the planet and any earlier
								// moons of that planet, which keeps each planet's moons directly
								// after it in the list.
								celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (planet_to_spawn.GetComponent<Planetoid> ());
							}
						}

						// A second gap follows each spawned planet, scaled by its size. For a
						// planet of scale 5 at orbit 100 in slot 0, the draw is 14.5 to about
						// 62.9.
						orbit_dist += AddDistanceBetweenPlanetsBasedOnNumberOfPlanets (number_of_planets, star_size_x) + UnityEngine.Random.Range (randomized_planet_distance * (2.9f + i), randomized_planet_distance * (Mathf.Pow (orbit_dist, 0.55f) + i));

						// The Earth flags are cleared only after a planet has actually been
						// placed, so a forced Earth in a skipped slot would carry over to the next
						// slot.
						if (needs_to_spawn_earth_like_planet) {
							has_made_earth_like_planet = true;
							needs_to_spawn_earth_like_planet = false;
						}
					}
				}
			}
		}

		// Starting-system set-up runs only after every planet and moon has been registered,
		// because the analogue searches scan the finished list.
		if (is_random_starting_system) {
			if (earth_like_planet_celestial_id != -5) {
				// The Moon is chosen first, because the Mars search excludes whatever the Moon
				// search picked.
				int earth_moon_analogue = FindBestMoonAnalogueForRandomSystem (which_star_gameobject.GetComponent<Star> ().celestial_object_id, earth_like_planet_celestial_id);
				int mars_analogue = FindBestMarsAnalogueForRandomSystem (which_star_gameobject.GetComponent<Star> ().celestial_object_id, earth_like_planet_celestial_id, earth_moon_analogue);

				// The population multiplies by 1000L so the arithmetic is done in long. Draws of
				// 7,500,000 to 9,899,999 give 7.5 to about 9.9 billion, well above the int maximum
				// of 2,147,483,647. Earth also gets near-full habitability, high water, tourism 2
				// and 4000 machinery.
				DefinePlanetoidVariables (celestial_object_manager_link.celestial_objects [earth_like_planet_celestial_id].GetComponent<Planetoid> (), UnityEngine.Random.Range (0.97f, 1f), UnityEngine.Random.Range (0.72f, 1f), 2f, UnityEngine.Random.Range (0.75f, 1f), 0f, 1000L * UnityEngine.Random.Range (7500000, 9900000), 4000f, 0f);

				// The Earth analogue gets the same starting storage as Sol's Earth.
				DefinePlanetoidStartingStorage (celestial_object_manager_link.celestial_objects [earth_like_planet_celestial_id].GetComponent<Planetoid> (), 1098240, 1697280, 120000f, 380f, 50f, 304000f);

				// The spaceport is created after DefinePlanetoidVariables, because that method
				// writes −5 into spaceport_id.
				spaceport_manager_link.CreateNewSpaceport (7, earth_like_planet_celestial_id, -5, simulation_master_link.current_date);

				if (testing_interstellar_stuffs) {
					celestial_object_manager_link.celestial_objects [earth_like_planet_celestial_id].GetComponent<Planetoid> ().dilithium_fuel_storage = 50f;
				}

				// Without a Moon analogue, Globals.moon_celestial_object_id is not set here,
				// although SpawnAllPredefinedSurfaceBuildings later indexes celestial_objects with
				// it.
				if (earth_moon_analogue != -5) {
					Globals.moon_celestial_object_id = earth_moon_analogue;

					Planetoid earth_moon_planetoid = celestial_object_manager_link.celestial_objects [earth_moon_analogue].GetComponent<Planetoid> ();
					float moon_habitability = UnityEngine.Random.Range (0.28f, 0.46f);
					float moon_water_availability = UnityEngine.Random.Range (0.03f, 0.35f);

					// Habitability takes the larger of a 0.28–0.46 draw and the planetoid's
					// development value. Water takes the larger of a 0.03–0.35 draw and its
					// current water.
					DefinePlanetoidVariables (earth_moon_planetoid, moon_habitability > earth_moon_planetoid.development ? moon_habitability : earth_moon_planetoid.development, moon_water_availability > earth_moon_planetoid.water_availability ? moon_water_availability : earth_moon_planetoid.water_availability, UnityEngine.Random.Range (0.2f, 0.3f), UnityEngine.Random.Range (0.4f, 0.8f), UnityEngine.Random.Range (0.15f, 0.35f), UnityEngine.Random.Range (4400000, 8000000), 640f, 0f);

					DefinePlanetoidStartingStorage (earth_moon_planetoid, 240f, 360f, 164f, 20f, 1f, 160f);

					spaceport_manager_link.CreateNewSpaceport (6, earth_moon_analogue, -5, simulation_master_link.current_date);
				}

				// The Mars analogue gets its own spaceport; this random-start path passes 1 as the
				// first argument, where Sol's Mars uses 2.
				if (mars_analogue != -5) {
					Globals.mars_celestial_object_id = mars_analogue;

					Planetoid mars_planetoid = celestial_object_manager_link.celestial_objects [mars_analogue].GetComponent<Planetoid> ();
					float mars_habitability = UnityEngine.Random.Range (0.51f, 0.69f);
					float mars_water_availability = UnityEngine.Random.Range (0.01f, 0.21f);

					// The same max-of-draw rule as for the Moon, with habitability 0.51–0.69 and
					// water 0.01–0.21. The population is 350,000 to 579,999 and machinery is 32.
					DefinePlanetoidVariables (mars_planetoid, mars_habitability > mars_planetoid.development ? mars_habitability : mars_planetoid.development, mars_water_availability > mars_planetoid.water_availability ? mars_water_availability : mars_planetoid.water_availability, UnityEngine.Random.Range (0.5f, 0.7f), UnityEngine.Random.Range (0.01f, 0.09f), 0f, UnityEngine.Random.Range (350000, 580000), 32f, 0f);

					DefinePlanetoidStartingStorage (mars_planetoid, 16.8f, 25.6f, 6f, 0f, 4f, 8.8f);

					spaceport_manager_link.CreateNewSpaceport (1, mars_analogue, -5, simulation_master_link.current_date);
				}


				// Runs last so it can skip the Earth, Moon and Mars choices already made.
				PlaceHighDilithiumCrystalAvailabilityOnAPlanetoidInRandomSystem (which_star_gameobject.GetComponent<Star> ().celestial_object_id, earth_like_planet_celestial_id, earth_moon_analogue, mars_analogue);
			} else {
				// Reached when no Earth-like planet was placed, for example when the 7900 limit
				// ended the walk first. The analogue set-up and its spaceports are then skipped.
				Debug.LogError ("No Earth analogue created in random sol replacement system!!");
			}
		}
	}

	/// <summary>
	/// Gives one extra body of the starting system a rich dilithium supply and records it as the
	/// Titan analogue. It searches from the outer end of the system's entries inward for a
	/// planetoid with habitability above 0.01 that is not Earth, the Moon or Mars.
	/// </summary>
	void PlaceHighDilithiumCrystalAvailabilityOnAPlanetoidInRandomSystem(int sol_analogue_celestial_id, int earth_analogue_celestial_id, int moon_analogue_celestial_id, int mars_analogue_celestial_id){
		int found_analogue = -5;
		int last_applicable_planet_id = -5;

		// Walks forward from the star and records the last index whose transform parent is this
		// star. Moons are included, because they are parented to the star too.
		for (int i = sol_analogue_celestial_id + 1; i < celestial_object_manager_link.celestial_objects.Count; i++) {
			if (celestial_object_manager_link.celestial_objects [i].transform.parent.GetComponent<Star> ().celestial_object_id == sol_analogue_celestial_id) {
				last_applicable_planet_id = i;
			} else {
				// Jumping i to Count ends the loop at the first entry that does not belong to this
				// star.
				i = celestial_object_manager_link.celestial_objects.Count;
			}
		}

		// Scans backward from the system's last entry, so the outermost qualifying body wins. If
		// no entries were found, the start index is −5 and the loop does not run.
		for (int i = last_applicable_planet_id; i > sol_analogue_celestial_id; i--) {
			if (celestial_object_manager_link.celestial_objects [i].GetComponent<Planetoid> () && found_analogue == -5 && celestial_object_manager_link.celestial_objects [i].transform.parent.GetComponent<Star> ().celestial_object_id == sol_analogue_celestial_id && celestial_object_manager_link.celestial_objects [i].GetComponent<Planetoid> ().habitibility > 0.01f && i != mars_analogue_celestial_id && i != moon_analogue_celestial_id && i != earth_analogue_celestial_id) {
				found_analogue = i;

				// Only the first body found in backward order is changed, because found_analogue
				// guards the condition. If none qualifies, the Titan id in Globals keeps whatever
				// value it had before.
				Globals.titan_celestial_object_id = i;

				celestial_object_manager_link.celestial_objects [i].GetComponent<Planetoid> ().dilithium_crystal_availability = UnityEngine.Random.Range (0.85f, 1f);
			}
		}
	}

	/// <summary>
	/// Picks the starting system's Moon. It first takes Earth's first moon with habitability above
	/// 0.04, then falls back to planetoids at Earth ± 1 and ± 2 in the same system with
	/// habitability above 0.05. It returns −5 when nothing qualifies.
	/// </summary>
	int FindBestMoonAnalogueForRandomSystem(int sol_analogue_celestial_id, int earth_analogue_celestial_id){
		int found_analogue = -5;

		// The forward scan compares parent_celestial_id with Earth's list index, so it assumes ids
		// match list positions. Earth's moons come right after it, so the first match is its
		// innermost eligible moon.
		for (int i = sol_analogue_celestial_id + 1; i < celestial_object_manager_link.celestial_objects.Count; i++) {
			if (celestial_object_manager_link.celestial_objects [i].GetComponent<Planetoid> () && found_analogue == -5) {
				if (celestial_object_manager_link.celestial_objects [i].GetComponent<Planetoid> ().parent_celestial_id == earth_analogue_celestial_id && celestial_object_manager_link.celestial_objects [i].GetComponent<Planetoid> ().habitibility > 0.04f) {
					found_analogue = i;
					return found_analogue;
				}
			} else {
				// The first entry without a Planetoid, such as a following star, ends the forward
				// scan.
				i = celestial_object_manager_link.celestial_objects.Count;
			}
		}

		// The fallback checks Earth − 1 before Earth + 1, then Earth − 2 before Earth + 2, so at
		// equal distance the inner neighbour wins.
		for (int i = 1; i < 3; i++) {
			if (celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id - i].GetComponent<Planetoid> () && found_analogue == -5 && celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id - i].transform.parent.GetComponent<Star> ().celestial_object_id == sol_analogue_celestial_id && celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id - i].GetComponent<Planetoid> ().habitibility > 0.05f) {
				found_analogue = earth_analogue_celestial_id - i;
				return found_analogue;
			}

			if (celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id + i].GetComponent<Planetoid> () && found_analogue == -5 && celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id + i].transform.parent.GetComponent<Star> ().celestial_object_id == sol_analogue_celestial_id && celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id + i].GetComponent<Planetoid> ().habitibility > 0.05f) {
				found_analogue = earth_analogue_celestial_id + i;
				return found_analogue;
			}
		}

		return found_analogue;
	}

	/// <summary>
	/// Tries the entries at Earth ±1 through ±4 for one under the same star with habitability above
	/// 0.1, excluding the chosen Moon. Returns -5 when none qualify. Entries past the end of the
	/// list (the start system is spawned last) are skipped.
	/// </summary>
	int FindBestMarsAnalogueForRandomSystem(int sol_analogue_celestial_id, int earth_analogue_celestial_id, int moon_analogue_celestial_id){
		int found_analogue = -5;

		// At each step Earth − i is checked before Earth + i, so at equal distance the inner
		// neighbour is preferred.
		for (int i = 1; i < 5; i++) {
			if (celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id - i].GetComponent<Planetoid> () && found_analogue == -5 && celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id - i].transform.parent.GetComponent<Star> ().celestial_object_id == sol_analogue_celestial_id && celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id - i].GetComponent<Planetoid> ().habitibility > 0.1f && celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id - i].GetComponent<Planetoid> ().celestial_object_id != moon_analogue_celestial_id) {
				found_analogue = earth_analogue_celestial_id - i;
				return found_analogue;
			}

			if (earth_analogue_celestial_id + i < celestial_object_manager_link.celestial_objects.Count && celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id + i].GetComponent<Planetoid> () && found_analogue == -5 && celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id + i].transform.parent.GetComponent<Star> ().celestial_object_id == sol_analogue_celestial_id && celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id + i].GetComponent<Planetoid> ().habitibility > 0.1f && celestial_object_manager_link.celestial_objects [earth_analogue_celestial_id + i].GetComponent<Planetoid> ().celestial_object_id != moon_analogue_celestial_id) {
				found_analogue = earth_analogue_celestial_id + i;
				return found_analogue;
			}
		}

		return found_analogue;
	}

	/// <summary>
	/// Places a planetoid on one of eight points of its orbit circle in the star's horizontal
	/// plane: four on the axes and four on the diagonals. A diagonal offset of √(d² ÷ 2) = d ÷ √2
	/// on both axes keeps the distance at d; for d = 100 each offset is about 70.71. The parent's
	/// rotation is applied, but no parent is set; callers parent the object themselves.
	/// </summary>
	public GameObject InstantiatePlanetoid (Vector3 star_location, int planet_type_index_to_spawn, float current_planet_distance_cursor,  GameObject parent_gameobject){
		// Range(0, 8) yields 0 to 7, so every roll matches one of the eight explicit branches.
		int random_orbit_corner = UnityEngine.Random.Range (0, 8);

		float calculated_diagonal_orbit_distance = Mathf.Sqrt ((current_planet_distance_cursor * current_planet_distance_cursor) / 2);

		if (random_orbit_corner == 0) {
			return Instantiate (celestial_object_manager_link.planetoid_types[planet_type_index_to_spawn].planetoid_type_prefab, new Vector3 (star_location.x, star_location.y, star_location.z + current_planet_distance_cursor), parent_gameobject.transform.rotation);
		} else if (random_orbit_corner == 1) {
			return Instantiate (celestial_object_manager_link.planetoid_types[planet_type_index_to_spawn].planetoid_type_prefab, new Vector3 (star_location.x, star_location.y, star_location.z - current_planet_distance_cursor), parent_gameobject.transform.rotation);
		} else if (random_orbit_corner == 2) {
			return Instantiate (celestial_object_manager_link.planetoid_types[planet_type_index_to_spawn].planetoid_type_prefab, new Vector3 (star_location.x - current_planet_distance_cursor, star_location.y, star_location.z), parent_gameobject.transform.rotation);
		} else if (random_orbit_corner == 3) {
			return Instantiate (celestial_object_manager_link.planetoid_types[planet_type_index_to_spawn].planetoid_type_prefab, new Vector3 (star_location.x + current_planet_distance_cursor, star_location.y, star_location.z), parent_gameobject.transform.rotation);
		} else if (random_orbit_corner == 4) {
			return Instantiate (celestial_object_manager_link.planetoid_types[planet_type_index_to_spawn].planetoid_type_prefab, new Vector3 (star_location.x + calculated_diagonal_orbit_distance, star_location.y, star_location.z + calculated_diagonal_orbit_distance), parent_gameobject.transform.rotation);
		} else if (random_orbit_corner == 5) {
			return Instantiate (celestial_object_manager_link.planetoid_types[planet_type_index_to_spawn].planetoid_type_prefab, new Vector3 (star_location.x - calculated_diagonal_orbit_distance, star_location.y, star_location.z + calculated_diagonal_orbit_distance), parent_gameobject.transform.rotation);
		} else if (random_orbit_corner == 6) {
			return Instantiate (celestial_object_manager_link.planetoid_types[planet_type_index_to_spawn].planetoid_type_prefab, new Vector3 (star_location.x + calculated_diagonal_orbit_distance, star_location.y, star_location.z - calculated_diagonal_orbit_distance), parent_gameobject.transform.rotation);
		} else if (random_orbit_corner == 7) {
			return Instantiate (celestial_object_manager_link.planetoid_types[planet_type_index_to_spawn].planetoid_type_prefab, new Vector3 (star_location.x - calculated_diagonal_orbit_distance, star_location.y, star_location.z - calculated_diagonal_orbit_distance), parent_gameobject.transform.rotation);
		} else {
			return Instantiate (celestial_object_manager_link.planetoid_types[planet_type_index_to_spawn].planetoid_type_prefab, new Vector3 (star_location.x, star_location.y, star_location.z + current_planet_distance_cursor), parent_gameobject.transform.rotation);
		}
	}

	/// <summary>
	/// The frost line is a fixed 30 for class 1 and otherwise a multiple of the star scale: 30× for
	/// classes 2, 6, 9 and 10, 60× for 4 and 5, 90× for 3, 7 and 8, and 5× for any other class.
	/// </summary>
	public float DetermineFrostLineDistanceFromStarTypeAndSize(int which_star_type, float star_size){
		if (which_star_type == 1) {
			return 30;
		} else if (which_star_type == 2 || which_star_type == 6 || which_star_type == 9 || which_star_type == 10) {
			return star_size * 30;
		} else if (which_star_type == 4 || which_star_type == 5) {
			return star_size * 60;
		} else if (which_star_type == 3 || which_star_type == 7 || which_star_type == 8) {
			return star_size * 90;
		} else {
			return star_size * 5;
		}
	}

	/// <summary>
	/// The burnoff limit is a fixed 22 for class 1, then 4×, 8× or 12× the star scale for the same
	/// class groups as the frost line, and 6× for any other class. For class 2 of scale 10 that
	/// gives burnoff 40 and frost 300.
	/// </summary>
	public float DetermineBurnoffZoneDistanceFromStarTypeAndSize(int which_star_type, float star_size){
		if (which_star_type == 1) {
			return 22;
		} else if (which_star_type == 2 || which_star_type == 6 || which_star_type == 9 || which_star_type == 10) {
			return star_size * 4;
		} else if (which_star_type == 4 || which_star_type == 5) {
			return star_size * 8;
		} else if (which_star_type == 3 || which_star_type == 7 || which_star_type == 8) {
			return star_size * 12;
		} else {
			return star_size * 6;
		}
	}

	/// <summary>
	/// Total of the inner planet weights. This is the exclusive upper bound for the draws that
	/// FindPlanetoidTypeIndexFromRandomRangeResult maps back to a type.
	/// </summary>
	int DetermineMaxRangeForInnerSystemPlanetaryRandomRange(){
		int max_range = 0;

		for (int i = 0; i < celestial_object_manager_link.planetoid_types.Length; i++) {
			max_range += celestial_object_manager_link.planetoid_types [i].within_frost_line_probability;
		}

		return max_range;
	}

	int DetermineMaxRangeForOuterSystemPlanetaryRandomRange(){
		int max_range = 0;

		for (int i = 0; i < celestial_object_manager_link.planetoid_types.Length; i++) {
			max_range += celestial_object_manager_link.planetoid_types [i].beyond_frost_line_probability;
		}

		return max_range;
	}

	/// <summary>
	/// Moon weights are the product of the zone weight and is_moon_probability. A type with inner
	/// weight 5 and moon weight 3 contributes 15, and a moon weight of 0 keeps a type out of moon
	/// draws.
	/// </summary>
	int DetermineMaxRangeForInnerSystemMoonRandomRange(){
		int max_range = 0;

		for (int i = 0; i < celestial_object_manager_link.planetoid_types.Length; i++) {
			max_range += celestial_object_manager_link.planetoid_types [i].within_frost_line_probability * celestial_object_manager_link.planetoid_types [i].is_moon_probability;
		}

		return max_range;
	}

	int DetermineMaxRangeForOuterSystemMoonRandomRange(){
		int max_range = 0;

		for (int i = 0; i < celestial_object_manager_link.planetoid_types.Length; i++) {
			max_range += celestial_object_manager_link.planetoid_types [i].beyond_frost_line_probability * celestial_object_manager_link.planetoid_types [i].is_moon_probability;
		}

		return max_range;
	}

	/// <summary>
	/// Turns a draw into a type index by laying each type's weight end to end. With weights 5, 0
	/// and 3 the ranges are [0, 5), [5, 5) and [5, 8), so a draw of 6 gives index 2, and a
	/// zero-weight type can never be chosen. The moon and zone flags pick the same weight formula
	/// that the matching Determine method summed.
	/// </summary>
	int FindPlanetoidTypeIndexFromRandomRangeResult(int random_range_result_to_solve_for, bool is_inner_planet, bool is_moon){
		int random_range_cursor_min = 0;
		int random_range_cursor_max = 0;
		if (is_moon) {
			if (is_inner_planet) {
				for (int i = 0; i < celestial_object_manager_link.planetoid_types.Length; i++) {
					random_range_cursor_min = random_range_cursor_max;
					random_range_cursor_max += celestial_object_manager_link.planetoid_types [i].within_frost_line_probability * celestial_object_manager_link.planetoid_types [i].is_moon_probability;
					// The lower bound is inclusive and the upper bound exclusive, so neighbouring
					// ranges never overlap.
					if (random_range_result_to_solve_for < random_range_cursor_max && random_range_result_to_solve_for >= random_range_cursor_min) {
						return i;
					}
				}
				// Reached only when the draw lies outside every range, for example when it is not
				// below the total. The error is logged and type 0 is returned so spawning can go
				// on.
				Debug.LogError ("error with FindPlanetoidTypeIndexFromRandomRangeResult 1, returning 0, check code!");
				return 0;
			} else {
				for (int i = 0; i < celestial_object_manager_link.planetoid_types.Length; i++) {
					random_range_cursor_min = random_range_cursor_max;
					random_range_cursor_max += celestial_object_manager_link.planetoid_types [i].beyond_frost_line_probability * celestial_object_manager_link.planetoid_types [i].is_moon_probability;
					if (random_range_result_to_solve_for < random_range_cursor_max && random_range_result_to_solve_for >= random_range_cursor_min) {
						return i;
					}
				}
				Debug.LogError ("error with FindPlanetoidTypeIndexFromRandomRangeResult 2, returning 0, check code!");
				return 0;
			}
		} else {
			if (is_inner_planet) {
				for (int i = 0; i < celestial_object_manager_link.planetoid_types.Length; i++) {
					random_range_cursor_min = random_range_cursor_max;
					random_range_cursor_max += celestial_object_manager_link.planetoid_types [i].within_frost_line_probability;
					if (random_range_result_to_solve_for < random_range_cursor_max && random_range_result_to_solve_for >= random_range_cursor_min) {
						return i;
					}
				}
				Debug.LogError ("error with FindPlanetoidTypeIndexFromRandomRangeResult 3, returning 0, check code!");
				return 0;
			} else {
				for (int i = 0; i < celestial_object_manager_link.planetoid_types.Length; i++) {
					random_range_cursor_min = random_range_cursor_max;
					random_range_cursor_max += celestial_object_manager_link.planetoid_types [i].beyond_frost_line_probability;
					if (random_range_result_to_solve_for < random_range_cursor_max && random_range_result_to_solve_for >= random_range_cursor_min) {
						return i;
					}
				}
				Debug.LogError ("error with FindPlanetoidTypeIndexFromRandomRangeResult 4, returning 0, check code!");
				return 0;
			}
		}
	}

	public int PlanetTypeToSpawn (float planet_distance_cursor, int star_type){
		return 0;
	}

	/// <summary>
	/// Builds a random home system at a fixed spot instead of Sol. Globals.sol_celestial_object_id
	/// is taken as the list count before the star is added, which is the index the star's entry
	/// gets.
	/// </summary>
	void SpawnRandomStartingSystem(int difficulty_level){
		Vector3 starting_location = new Vector3 (1100, 100, -800);

		Globals.sol_celestial_object_id = celestial_object_manager_link.celestial_objects.Count;

		GameObject sol = null;

		// Range(1, 6) yields 1 to 5, and rolls 1 and 5 both give a type-4 star. Type 4 therefore
		// comes up 2 times in 5, and types 5, 6 and 3 once each.
		int random_star_type = UnityEngine.Random.Range (1, 6);

		if (random_star_type == 1) {
			sol = Instantiate (star_type_4_prefab, starting_location, transform.rotation, transform);
		} else if (random_star_type == 2) {
			sol = Instantiate (star_type_5_prefab, starting_location, transform.rotation, transform);
		} else if (random_star_type == 3) {
			sol = Instantiate (star_type_6_prefab, starting_location, transform.rotation, transform);
		} else if (random_star_type == 4) {
			sol = Instantiate (star_type_3_prefab, starting_location, transform.rotation, transform);
		} else if (random_star_type == 5) {
			sol = Instantiate (star_type_4_prefab, starting_location, transform.rotation, transform);
		} else {
			sol = Instantiate (star_type_4_prefab, starting_location, transform.rotation, transform);
		}

		// Range(0, 370) yields 0 to 369, so the starting star always gets a listed name, never a
		// "J" number.
		sol.name = GetRandomStarName (UnityEngine.Random.Range (0, 370));

		celestial_object_manager_link.AddStarToCelestialObjectManagerSequential (sol.GetComponent<Star> ());

		sol.GetComponent<Star> ().population_of_star_system = 0;
		sol.GetComponent<Star> ().is_scaled_down = false;

		// Passing true forces at least 9 slots and an Earth-like planet, and runs the Moon, Mars
		// and dilithium analogue set-up.
		CreateSystemAroundStar (sol, sol.name, true);

		sol.GetComponent<Star> ().DeactivateSystem (false);
	}

	/// <summary>
	/// Builds the real solar system by hand with fixed types, distances and sizes. Entries are
	/// added in the order Sol, Mercury, Venus, Earth, Luna, Mars, Jupiter and its four moons,
	/// Saturn, Rhea, Titan, Uranus, Titania, Neptune and Triton. The ids of Sol, Earth, Luna, Mars
	/// and Titan are published through Globals.
	/// </summary>
	void SpawnSolSystem(int difficulty_level){
		Vector3 starting_location;
		// CreateRandomGalaxy always passes 3, so Sol sits at (1300, 250, −900). The other levels
		// choose other positions.
		if (difficulty_level == 1) {
			starting_location = new Vector3 (900, 100, -700);
		} else if (difficulty_level == 2) {
			starting_location = new Vector3 (1100, 100, -800);
		} else if (difficulty_level == 3) {
			starting_location = new Vector3 (1300, 250, -900);
		} else if (difficulty_level == 4) {
			starting_location = new Vector3 (1500, 250, -1200);
		} else {
			starting_location = new Vector3 (1500, 250, -1200);
		}

		GameObject sol = null;

		// The list count before adding is the index Sol's entry will get, and the Earth, Luna,
		// Mars and Titan ids below use the same rule.
		Globals.sol_celestial_object_id = celestial_object_manager_link.celestial_objects.Count;

		sol = Instantiate (star_type_4_prefab, starting_location, transform.rotation, transform);
		sol.name = "Sol";

		celestial_object_manager_link.AddStarToCelestialObjectManagerSequential (sol.GetComponent<Star> ());

		sol.GetComponent<Star> ().population_of_star_system = 0;
		sol.GetComponent<Star> ().is_scaled_down = false;

		// Each Sol body follows the same steps as a random planet: place it, set type, name,
		// distance and size, parent it to Sol, set orbit and spin, draw its orbit line, size its
		// handle, set its variables and register it.
		GameObject mercury_to_spawn = InstantiatePlanetoid(sol.transform.position, 11, 144, sol);

		mercury_to_spawn.GetComponent<Planetoid>().planetoid_type = 11;

		mercury_to_spawn.name = "Mercury";
		mercury_to_spawn.GetComponent<Planetoid> ().orbiting_distance = 144;

		float temp_planet_scale = 3.5f;

		mercury_to_spawn.GetComponent<Planetoid> ().spawned_radius = temp_planet_scale;

		mercury_to_spawn.transform.localScale = new Vector3 (temp_planet_scale, temp_planet_scale, temp_planet_scale);
		mercury_to_spawn.transform.parent = sol.transform;
		mercury_to_spawn.GetComponent<F3DPlanet> ().OrbitPoint = sol.transform;
		// Uses the random-planet speed formula with the sign fixed negative. Every Sol planet
		// orbits in the same direction, and among the moons only Triton is positive.
		mercury_to_spawn.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (sol.transform.localScale.x / 144 * 0.62f);
		mercury_to_spawn.GetComponent<F3DPlanet> ().OrbitRate = mercury_to_spawn.GetComponent<Planetoid> ().orbiting_speed;
		mercury_to_spawn.GetComponent<F3DPlanet> ().ShowOrbit = true;
		mercury_to_spawn.GetComponent<Planetoid> ().rotation_speed = -0.3f;
		mercury_to_spawn.GetComponent<F3DPlanet> ().RotationRate = mercury_to_spawn.GetComponent<Planetoid> ().rotation_speed;
		mercury_to_spawn.GetComponent<Planetoid> ().parent_celestial_id = sol.GetComponent<Star> ().celestial_object_id;

		// Point count 65 + 144^0.62 ≈ 65 + 21.8, which gives 86 points.
		VectorLine orbit_line_to_render = new VectorLine ("OrbitLine", new List<Vector3> ((int)(65f + Mathf.Pow (144, 0.62f))), 1.5f, LineType.Continuous);
		orbit_line_to_render.material = new Material(lineMaterial);
		orbit_line_to_render.MakeCircle (sol.transform.position, Vector3.up, 144);
		orbit_line_to_render.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render.Draw3DAuto ();
		orbit_line_to_render.rectTransform.gameObject.layer = 0;
		orbit_line_to_render.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = sol.transform;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = false;
		mercury_to_spawn.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render;
		mercury_to_spawn.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (20 / mercury_to_spawn.transform.localScale.x / sol.transform.localScale.x, 20 / mercury_to_spawn.transform.localScale.y / sol.transform.localScale.x, 20 / mercury_to_spawn.transform.localScale.z / sol.transform.localScale.x);
		mercury_to_spawn.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = mercury_to_spawn.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		// Mercury gets fixed variables and no storage.
		DefinePlanetoidVariables (mercury_to_spawn.GetComponent<Planetoid>(), 0.23f, 0.013f, 0.01f, 0.62f, 0, 0, 0, 0);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (mercury_to_spawn.GetComponent<Planetoid> ());

		GameObject venus_to_spawn  = InstantiatePlanetoid(sol.transform.position, 18, 268, sol);

		venus_to_spawn.GetComponent<Planetoid>().planetoid_type = 18;

		venus_to_spawn.name = "Venus";
		venus_to_spawn.GetComponent<Planetoid> ().orbiting_distance = 268;

		temp_planet_scale = 4.75f;

		venus_to_spawn.GetComponent<Planetoid> ().spawned_radius = temp_planet_scale;

		venus_to_spawn.transform.localScale = new Vector3 (temp_planet_scale, temp_planet_scale, temp_planet_scale);
		venus_to_spawn.transform.parent = sol.transform;
		venus_to_spawn.GetComponent<F3DPlanet> ().OrbitPoint = sol.transform;
		venus_to_spawn.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (sol.transform.localScale.x / 268 * 0.62f);
		venus_to_spawn.GetComponent<F3DPlanet> ().OrbitRate = venus_to_spawn.GetComponent<Planetoid> ().orbiting_speed;
		venus_to_spawn.GetComponent<F3DPlanet> ().ShowOrbit = true;
		venus_to_spawn.GetComponent<Planetoid> ().rotation_speed = 0.05f;
		venus_to_spawn.GetComponent<F3DPlanet> ().RotationRate = venus_to_spawn.GetComponent<Planetoid> ().rotation_speed;
		venus_to_spawn.GetComponent<Planetoid> ().parent_celestial_id = sol.GetComponent<Star> ().celestial_object_id;

		orbit_line_to_render = new VectorLine ("OrbitLine", new List<Vector3> ((int)(65f + Mathf.Pow (268, 0.62f))), 1.5f, LineType.Continuous);
		orbit_line_to_render.material = new Material(lineMaterial);
		orbit_line_to_render.MakeCircle (sol.transform.position, Vector3.up, 268);
		orbit_line_to_render.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render.Draw3DAuto ();
		orbit_line_to_render.rectTransform.gameObject.layer = 0;
		orbit_line_to_render.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = sol.transform;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = false;
		venus_to_spawn.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render;
		venus_to_spawn.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (20 / venus_to_spawn.transform.localScale.x / sol.transform.localScale.x, 20 / venus_to_spawn.transform.localScale.y / sol.transform.localScale.x, 20 / venus_to_spawn.transform.localScale.z / sol.transform.localScale.x);
		venus_to_spawn.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = venus_to_spawn.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (venus_to_spawn.GetComponent<Planetoid> (), 0.01f, 0.01f, 0.02f, 0.24f, 0.82f, 0, 0, 0);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (venus_to_spawn.GetComponent<Planetoid> ());


		// Set just before Earth is added, so the Earth id equals its list index;
		// SpawnAllPredefinedSurfaceBuildings reads it afterwards.
		Globals.earth_celestial_object_id = celestial_object_manager_link.celestial_objects.Count;
		GameObject earth = InstantiatePlanetoid(sol.transform.position, 30, 372, sol);
		earth.GetComponent<Planetoid>().planetoid_type = 30;

		earth.name = "Earth";
		earth.GetComponent<Planetoid> ().orbiting_distance = 372;
		temp_planet_scale = 5f;
		earth.GetComponent<Planetoid> ().spawned_radius = temp_planet_scale;
		earth.transform.localScale = new Vector3 (temp_planet_scale, temp_planet_scale, temp_planet_scale);
		earth.transform.parent = sol.transform;
		earth.GetComponent<F3DPlanet> ().OrbitPoint = sol.transform;
		earth.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (sol.transform.localScale.x / 372 * 0.62f);
		earth.GetComponent<F3DPlanet> ().OrbitRate = earth.GetComponent<Planetoid> ().orbiting_speed;
		earth.GetComponent<F3DPlanet> ().ShowOrbit = true;
		earth.GetComponent<Planetoid> ().rotation_speed = -2f;
		earth.GetComponent<F3DPlanet> ().RotationRate = earth.GetComponent<Planetoid> ().rotation_speed;
		earth.GetComponent<Planetoid> ().parent_celestial_id = sol.GetComponent<Star> ().celestial_object_id;
		orbit_line_to_render = new VectorLine ("OrbitLine", new List<Vector3> ((int)(65f + Mathf.Pow (372, 0.62f))), 1.5f, LineType.Continuous);
		orbit_line_to_render.material = new Material(lineMaterial);
		orbit_line_to_render.MakeCircle (sol.transform.position, Vector3.up, 372);
		orbit_line_to_render.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render.Draw3DAuto ();
		orbit_line_to_render.rectTransform.gameObject.layer = 0;
		orbit_line_to_render.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = sol.transform;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = false;
		earth.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render;
		earth.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (20 / earth.transform.localScale.x / sol.transform.localScale.x, 20 / earth.transform.localScale.y / sol.transform.localScale.x, 20 / earth.transform.localScale.z / sol.transform.localScale.x);
		earth.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = earth.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		// The long population of 9,667,585,430 is above the int range, which is why
		// DefinePlanetoidVariables takes a long.
		DefinePlanetoidVariables (earth.GetComponent<Planetoid>(), 1f, 0.8f, 2, 0.41f, 0, 9667585430, 4000, 0f);
		DefinePlanetoidStartingStorage (earth.GetComponent<Planetoid> (), 1098240, 1697280, 120000, 380, 50, 304000);
		if (testing_interstellar_stuffs) {
			earth.GetComponent<Planetoid> ().dilithium_fuel_storage = 50f;
		}
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (earth.GetComponent<Planetoid> ());

		// The spaceport is created only after registration, because it takes Earth's
		// celestial_object_id and DefinePlanetoidVariables has already reset spaceport_id.
		spaceport_manager_link.CreateNewSpaceport (7, earth.GetComponent<Planetoid> ().celestial_object_id, -5, simulation_master_link.current_date);

		Globals.moon_celestial_object_id = celestial_object_manager_link.celestial_objects.Count;
		// Luna is type 2 at distance 18 from Earth. Its orbit line is drawn in Earth's local
		// space, like the random moons.
		GameObject earth_moon = InstantiatePlanetoid(earth.transform.position, 2, 18, earth);
		earth_moon.GetComponent<Planetoid>().planetoid_type = 2;

		earth_moon.name = "Luna";
		earth_moon.GetComponent<Planetoid> ().orbiting_distance = 18;
		earth_moon.transform.localScale = new Vector3 (2.5f, 2.5f, 2.5f);
		earth_moon.GetComponent<Planetoid> ().spawned_radius = 2.5f;
		earth_moon.transform.parent = sol.transform;
		earth_moon.GetComponent<F3DPlanet> ().OrbitPoint = earth.transform;
		// temp_planet_scale still holds Earth's 5 here, and the divisor is 1.8 × 0.62 = 1.116,
		// which gives −√(5 ÷ 1.116) ≈ −2.12.
		earth_moon.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (temp_planet_scale / (1.8f * 0.62f));
		earth_moon.GetComponent<F3DPlanet> ().OrbitRate = earth_moon.GetComponent<Planetoid> ().orbiting_speed;
		earth_moon.GetComponent<F3DPlanet> ().ShowOrbit = true;
		earth_moon.GetComponent<Planetoid> ().rotation_speed = -2f;
		earth_moon.GetComponent<F3DPlanet> ().RotationRate = earth_moon.GetComponent<Planetoid> ().rotation_speed;
		earth_moon.GetComponent<Planetoid> ().parent_celestial_id = earth.GetComponent<Planetoid> ().celestial_object_id;
		// Like random moons, the point count uses the parent planet's orbit, 372: 80 + 372^0.62 ≈
		// 80 + 39.2, which gives 119 points.
		VectorLine orbit_line_to_render2 = new VectorLine ("OrbitLine", new List<Vector3> ((int)(80f + Mathf.Pow (372, 0.62f))), 1.1f, LineType.Continuous);
		orbit_line_to_render2.material = new Material(lineMaterial);
		orbit_line_to_render2.drawTransform = earth.transform;
		// The radius is divided by Earth's world scale because drawTransform applies Earth's
		// transform to the circle's points.
		orbit_line_to_render2.MakeCircle (Vector3.zero, Vector3.up, 18 / earth.transform.lossyScale.x);
		orbit_line_to_render2.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render2.Draw3DAuto ();
		orbit_line_to_render2.rectTransform.gameObject.layer = 0;
		orbit_line_to_render2.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render2.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = earth.transform;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render2;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = true;
		earth_moon.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render2;
		earth_moon.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (15 / earth_moon.transform.localScale.x / sol.transform.localScale.x, 15 / earth_moon.transform.localScale.y / sol.transform.localScale.x, 15 / earth_moon.transform.localScale.z / sol.transform.localScale.x);
		earth_moon.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = earth_moon.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (earth_moon.GetComponent<Planetoid>(), 0.32f, 0.06f, 0.26f, 0.61f, 0.52f, 6350000, 660, 0f);
		DefinePlanetoidStartingStorage (earth_moon.GetComponent<Planetoid> (), 240, 360, 164, 20, 1, 160);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (earth_moon.GetComponent<Planetoid> ());

		spaceport_manager_link.CreateNewSpaceport (6, earth_moon.GetComponent<Planetoid> ().celestial_object_id, -5, simulation_master_link.current_date);

		// Mars's spaceport is created with 2 as its first argument, where the random-start Mars
		// analogue uses 1.
		Globals.mars_celestial_object_id = celestial_object_manager_link.celestial_objects.Count;
		GameObject mars = InstantiatePlanetoid(sol.transform.position, 24, 566.4f, sol);
		mars.GetComponent<Planetoid>().planetoid_type = 24;

		mars.name = "Mars";
		mars.GetComponent<Planetoid> ().orbiting_distance = 566.4f;
		temp_planet_scale = 3.5f;
		mars.GetComponent<Planetoid> ().spawned_radius = temp_planet_scale;
		mars.transform.localScale = new Vector3 (temp_planet_scale, temp_planet_scale, temp_planet_scale);
		mars.transform.parent = sol.transform;
		mars.GetComponent<F3DPlanet> ().OrbitPoint = sol.transform;
		mars.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (sol.transform.localScale.x / 566.4f * 0.62f);
		mars.GetComponent<F3DPlanet> ().OrbitRate = mars.GetComponent<Planetoid> ().orbiting_speed;
		mars.GetComponent<F3DPlanet> ().ShowOrbit = true;
		mars.GetComponent<Planetoid> ().rotation_speed = -1.9f;
		mars.GetComponent<F3DPlanet> ().RotationRate = mars.GetComponent<Planetoid> ().rotation_speed;
		mars.GetComponent<Planetoid> ().parent_celestial_id = sol.GetComponent<Star> ().celestial_object_id;
		orbit_line_to_render = new VectorLine ("OrbitLine", new List<Vector3> ((int)(65f + Mathf.Pow (566.4f, 0.62f))), 1.5f, LineType.Continuous);
		orbit_line_to_render.material = new Material(lineMaterial);
		orbit_line_to_render.MakeCircle (sol.transform.position, Vector3.up, 566.4f);
		orbit_line_to_render.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render.Draw3DAuto ();
		orbit_line_to_render.rectTransform.gameObject.layer = 0;
		orbit_line_to_render.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = sol.transform;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = false;
		mars.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render;
		mars.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (20 / mars.transform.localScale.x / sol.transform.localScale.x, 20 / mars.transform.localScale.y / sol.transform.localScale.x, 20 / mars.transform.localScale.z / sol.transform.localScale.x);
		mars.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = mars.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (mars.GetComponent<Planetoid>(), 0.593f, 0.14f, 0.65f, 0.04f, 0f, 520015, 40.800003f, 0f);
		DefinePlanetoidStartingStorage (mars.GetComponent<Planetoid> (), 16.8f, 25.6f, 6, 0, 4, 8.8f);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (mars.GetComponent<Planetoid> ());

		spaceport_manager_link.CreateNewSpaceport (2, mars.GetComponent<Planetoid> ().celestial_object_id, -5, simulation_master_link.current_date);

		GameObject jupiter = InstantiatePlanetoid(sol.transform.position, 3, 1934.4f, sol);
		jupiter.GetComponent<Planetoid>().planetoid_type = 3;

		jupiter.name = "Jupiter";
		jupiter.GetComponent<Planetoid> ().orbiting_distance = 1934.4f;
		// Moon speeds below use temp_planet_scale, so Jupiter's 60 drives all four Galilean moons.
		temp_planet_scale = 60;
		jupiter.GetComponent<Planetoid> ().spawned_radius = temp_planet_scale;
		jupiter.transform.localScale = new Vector3 (temp_planet_scale, temp_planet_scale, temp_planet_scale);
		jupiter.transform.parent = sol.transform;
		jupiter.GetComponent<F3DPlanet> ().OrbitPoint = sol.transform;
		jupiter.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (sol.transform.localScale.x / 1934.4f * 0.62f);
		jupiter.GetComponent<F3DPlanet> ().OrbitRate = jupiter.GetComponent<Planetoid> ().orbiting_speed;
		jupiter.GetComponent<F3DPlanet> ().ShowOrbit = true;
		jupiter.GetComponent<Planetoid> ().rotation_speed = -4.5f;
		jupiter.GetComponent<F3DPlanet> ().RotationRate = jupiter.GetComponent<Planetoid> ().rotation_speed;
		jupiter.GetComponent<Planetoid> ().parent_celestial_id = sol.GetComponent<Star> ().celestial_object_id;
		orbit_line_to_render = new VectorLine ("OrbitLine", new List<Vector3> ((int)(65f + Mathf.Pow (1934.4f, 0.62f))), 1.5f, LineType.Continuous);
		orbit_line_to_render.material = new Material(lineMaterial);
		orbit_line_to_render.MakeCircle (sol.transform.position, Vector3.up, 1934.4f);
		orbit_line_to_render.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render.Draw3DAuto ();
		orbit_line_to_render.rectTransform.gameObject.layer = 0;
		orbit_line_to_render.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = sol.transform;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = false;
		jupiter.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render;
		jupiter.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (20 / jupiter.transform.localScale.x / sol.transform.localScale.x, 20 / jupiter.transform.localScale.y / sol.transform.localScale.x, 20 / jupiter.transform.localScale.z / sol.transform.localScale.x);
		jupiter.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = jupiter.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (jupiter.GetComponent<Planetoid>(), 0f, 0f, 0f, 0f, 0f, 0, 0f, 0f);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (jupiter.GetComponent<Planetoid> ());

		GameObject jupiter_io = InstantiatePlanetoid(jupiter.transform.position, 33, 41.8f, jupiter);
		jupiter_io.GetComponent<Planetoid>().planetoid_type = 33;

		jupiter_io.name = "Io";
		jupiter_io.GetComponent<Planetoid> ().orbiting_distance = 41.8f;
		jupiter_io.transform.localScale = new Vector3 (2.5f, 2.5f, 2.5f);
		jupiter_io.GetComponent<Planetoid> ().spawned_radius = 2.5f;
		jupiter_io.transform.parent = sol.transform;
		jupiter_io.GetComponent<F3DPlanet> ().OrbitPoint = jupiter.transform;
		// −√(60 ÷ (41.8 × 0.62)) = −√(60 ÷ 25.916) ≈ −1.52.
		jupiter_io.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (temp_planet_scale / (41.8f * 0.62f));
		jupiter_io.GetComponent<F3DPlanet> ().OrbitRate = jupiter_io.GetComponent<Planetoid> ().orbiting_speed;
		jupiter_io.GetComponent<F3DPlanet> ().ShowOrbit = true;
		jupiter_io.GetComponent<Planetoid> ().rotation_speed = -1f;
		jupiter_io.GetComponent<F3DPlanet> ().RotationRate = jupiter_io.GetComponent<Planetoid> ().rotation_speed;
		jupiter_io.GetComponent<Planetoid> ().parent_celestial_id = jupiter.GetComponent<Planetoid> ().celestial_object_id;
		orbit_line_to_render2 = new VectorLine ("OrbitLine", new List<Vector3> ((int)(80f + Mathf.Pow (1934.4f, 0.62f))), 1.1f, LineType.Continuous);
		orbit_line_to_render2.material = new Material(lineMaterial);
		orbit_line_to_render2.drawTransform = jupiter.transform;
		orbit_line_to_render2.MakeCircle (Vector3.zero, Vector3.up, 41.8f / jupiter.transform.lossyScale.x);
		orbit_line_to_render2.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render2.Draw3DAuto ();
		orbit_line_to_render2.rectTransform.gameObject.layer = 0;
		orbit_line_to_render2.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render2.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = jupiter.transform;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render2;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = true;
		jupiter_io.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render2;
		jupiter_io.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (15 / jupiter_io.transform.localScale.x / sol.transform.localScale.x, 15 / jupiter_io.transform.localScale.y / sol.transform.localScale.x, 15 / jupiter_io.transform.localScale.z / sol.transform.localScale.x);
		jupiter_io.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = jupiter_io.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (jupiter_io.GetComponent<Planetoid>(), 0.05f, 0.02f, 0.05f, 0.037f, 0.26f, 0, 0, 0);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (jupiter_io.GetComponent<Planetoid> ());

		GameObject jupiter_europa = InstantiatePlanetoid(jupiter.transform.position, 15, 51.8f, jupiter);
		jupiter_europa.GetComponent<Planetoid>().planetoid_type = 15;

		jupiter_europa.name = "Europa";
		jupiter_europa.GetComponent<Planetoid> ().orbiting_distance = 51.8f;
		jupiter_europa.transform.localScale = new Vector3 (2.4f, 2.4f, 2.4f);
		jupiter_europa.GetComponent<Planetoid> ().spawned_radius = 2.4f;
		jupiter_europa.transform.parent = sol.transform;
		jupiter_europa.GetComponent<F3DPlanet> ().OrbitPoint = jupiter.transform;
		jupiter_europa.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (temp_planet_scale / (51.8f * 0.62f));
		jupiter_europa.GetComponent<F3DPlanet> ().OrbitRate = jupiter_europa.GetComponent<Planetoid> ().orbiting_speed;
		jupiter_europa.GetComponent<F3DPlanet> ().ShowOrbit = true;
		jupiter_europa.GetComponent<Planetoid> ().rotation_speed = -1f;
		jupiter_europa.GetComponent<F3DPlanet> ().RotationRate = jupiter_europa.GetComponent<Planetoid> ().rotation_speed;
		jupiter_europa.GetComponent<Planetoid> ().parent_celestial_id = jupiter.GetComponent<Planetoid> ().celestial_object_id;
		orbit_line_to_render2 = new VectorLine ("OrbitLine", new List<Vector3> ((int)(80f + Mathf.Pow (1934.4f, 0.62f))), 1.1f, LineType.Continuous);
		orbit_line_to_render2.material = new Material(lineMaterial);
		orbit_line_to_render2.drawTransform = jupiter.transform;
		orbit_line_to_render2.MakeCircle (Vector3.zero, Vector3.up, 51.8f / jupiter.transform.lossyScale.x);
		orbit_line_to_render2.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render2.Draw3DAuto ();
		orbit_line_to_render2.rectTransform.gameObject.layer = 0;
		orbit_line_to_render2.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render2.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = jupiter.transform;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render2;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = true;
		jupiter_europa.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render2;
		jupiter_europa.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (15 / jupiter_europa.transform.localScale.x / sol.transform.localScale.x, 15 / jupiter_europa.transform.localScale.y / sol.transform.localScale.x, 15 / jupiter_europa.transform.localScale.z / sol.transform.localScale.x);
		jupiter_europa.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = jupiter_europa.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (jupiter_europa.GetComponent<Planetoid>(), 0.212f, 0.67f, 0.43f, 0.1934f, 0f, 0, 0, 0.31f);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (jupiter_europa.GetComponent<Planetoid> ());

		GameObject jupiter_ganymede = InstantiatePlanetoid(jupiter.transform.position, 13, 67.8f, jupiter);
		jupiter_ganymede.GetComponent<Planetoid>().planetoid_type = 13;

		jupiter_ganymede.name = "Ganymede";
		jupiter_ganymede.GetComponent<Planetoid> ().orbiting_distance = 67.8f;
		jupiter_ganymede.transform.localScale = new Vector3 (4f, 4f, 4f);
		jupiter_ganymede.GetComponent<Planetoid> ().spawned_radius = 4f;
		jupiter_ganymede.transform.parent = sol.transform;
		jupiter_ganymede.GetComponent<F3DPlanet> ().OrbitPoint = jupiter.transform;
		jupiter_ganymede.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (temp_planet_scale / (67.8f * 0.62f));
		jupiter_ganymede.GetComponent<F3DPlanet> ().OrbitRate = jupiter_ganymede.GetComponent<Planetoid> ().orbiting_speed;
		jupiter_ganymede.GetComponent<F3DPlanet> ().ShowOrbit = true;
		jupiter_ganymede.GetComponent<Planetoid> ().rotation_speed = -1f;
		jupiter_ganymede.GetComponent<F3DPlanet> ().RotationRate = jupiter_ganymede.GetComponent<Planetoid> ().rotation_speed;
		jupiter_ganymede.GetComponent<Planetoid> ().parent_celestial_id = jupiter.GetComponent<Planetoid> ().celestial_object_id;
		orbit_line_to_render2 = new VectorLine ("OrbitLine", new List<Vector3> ((int)(80f + Mathf.Pow (1934.4f, 0.62f))), 1.1f, LineType.Continuous);
		orbit_line_to_render2.material = new Material(lineMaterial);
		orbit_line_to_render2.drawTransform = jupiter.transform;
		orbit_line_to_render2.MakeCircle (Vector3.zero, Vector3.up, 67.8f / jupiter.transform.lossyScale.x);
		orbit_line_to_render2.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render2.Draw3DAuto ();
		orbit_line_to_render2.rectTransform.gameObject.layer = 0;
		orbit_line_to_render2.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render2.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = jupiter.transform;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render2;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = true;
		jupiter_ganymede.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render2;
		jupiter_ganymede.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (15 / jupiter_ganymede.transform.localScale.x / sol.transform.localScale.x, 15 / jupiter_ganymede.transform.localScale.y / sol.transform.localScale.x, 15 / jupiter_ganymede.transform.localScale.z / sol.transform.localScale.x);
		jupiter_ganymede.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = jupiter_ganymede.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (jupiter_ganymede.GetComponent<Planetoid>(), 0.397f, 0.48f, 0.01f, 0.01f, 0f, 0, 0, 0);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (jupiter_ganymede.GetComponent<Planetoid> ());

		GameObject jupiter_callisto = InstantiatePlanetoid(jupiter.transform.position, 11, 94.32f, jupiter);
		jupiter_callisto.GetComponent<Planetoid>().planetoid_type = 11;

		jupiter_callisto.name = "Callisto";
		jupiter_callisto.GetComponent<Planetoid> ().orbiting_distance = 94.32f;
		jupiter_callisto.transform.localScale = new Vector3 (3.4f, 3.4f, 3.4f);
		jupiter_callisto.GetComponent<Planetoid> ().spawned_radius = 3.4f;
		jupiter_callisto.transform.parent = sol.transform;
		jupiter_callisto.GetComponent<F3DPlanet> ().OrbitPoint = jupiter.transform;
		jupiter_callisto.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (temp_planet_scale / (94.32f * 0.62f));
		jupiter_callisto.GetComponent<F3DPlanet> ().OrbitRate = jupiter_callisto.GetComponent<Planetoid> ().orbiting_speed;
		jupiter_callisto.GetComponent<F3DPlanet> ().ShowOrbit = true;
		jupiter_callisto.GetComponent<Planetoid> ().rotation_speed = -1f;
		jupiter_callisto.GetComponent<F3DPlanet> ().RotationRate = jupiter_callisto.GetComponent<Planetoid> ().rotation_speed;
		jupiter_callisto.GetComponent<Planetoid> ().parent_celestial_id = jupiter.GetComponent<Planetoid> ().celestial_object_id;
		orbit_line_to_render2 = new VectorLine ("OrbitLine", new List<Vector3> ((int)(80f + Mathf.Pow (1934.4f, 0.62f))), 1.1f, LineType.Continuous);
		orbit_line_to_render2.material = new Material(lineMaterial);
		orbit_line_to_render2.drawTransform = jupiter.transform;
		orbit_line_to_render2.MakeCircle (Vector3.zero, Vector3.up, 94.32f / jupiter.transform.lossyScale.x);
		orbit_line_to_render2.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render2.Draw3DAuto ();
		orbit_line_to_render2.rectTransform.gameObject.layer = 0;
		orbit_line_to_render2.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render2.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = jupiter.transform;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render2;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = true;
		jupiter_callisto.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render2;
		jupiter_callisto.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (15 / jupiter_callisto.transform.localScale.x / sol.transform.localScale.x, 15 / jupiter_callisto.transform.localScale.y / sol.transform.localScale.x, 15 / jupiter_callisto.transform.localScale.z / sol.transform.localScale.x);
		jupiter_callisto.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = jupiter_callisto.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (jupiter_callisto.GetComponent<Planetoid>(), 0.329f, 0.27f, 0.01f, 0.18f, 0f, 0, 0, 0);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (jupiter_callisto.GetComponent<Planetoid> ());

		GameObject saturn = InstantiatePlanetoid(sol.transform.position, 6, 3546.8f, sol);
		saturn.GetComponent<Planetoid>().planetoid_type = 6;

		saturn.name = "Saturn";
		saturn.GetComponent<Planetoid> ().orbiting_distance = 3546.8f;
		// From here temp_planet_scale is Saturn's 50, which Rhea and Titan use.
		temp_planet_scale = 50;
		saturn.GetComponent<Planetoid> ().spawned_radius = temp_planet_scale;
		saturn.transform.localScale = new Vector3 (temp_planet_scale, temp_planet_scale, temp_planet_scale);
		saturn.transform.parent = sol.transform;
		saturn.GetComponent<F3DPlanet> ().OrbitPoint = sol.transform;
		saturn.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (sol.transform.localScale.x / 3546.8f * 0.62f);
		saturn.GetComponent<F3DPlanet> ().OrbitRate = saturn.GetComponent<Planetoid> ().orbiting_speed;
		saturn.GetComponent<F3DPlanet> ().ShowOrbit = true;
		saturn.GetComponent<Planetoid> ().rotation_speed = -4.5f;
		saturn.GetComponent<F3DPlanet> ().RotationRate = saturn.GetComponent<Planetoid> ().rotation_speed;
		saturn.GetComponent<Planetoid> ().parent_celestial_id = sol.GetComponent<Star> ().celestial_object_id;
		orbit_line_to_render = new VectorLine ("OrbitLine", new List<Vector3> ((int)(65f + Mathf.Pow (3546.8f, 0.62f))), 1.5f, LineType.Continuous);
		orbit_line_to_render.material = new Material(lineMaterial);
		orbit_line_to_render.MakeCircle (sol.transform.position, Vector3.up, 3546.8f);
		orbit_line_to_render.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render.Draw3DAuto ();
		orbit_line_to_render.rectTransform.gameObject.layer = 0;
		orbit_line_to_render.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = sol.transform;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = false;
		saturn.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render;
		saturn.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (20 / saturn.transform.localScale.x / sol.transform.localScale.x, 20 / saturn.transform.localScale.y / sol.transform.localScale.x, 20 / saturn.transform.localScale.z / sol.transform.localScale.x);
		saturn.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = saturn.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (saturn.GetComponent<Planetoid>(), 0f, 0f, 0f, 0f, 0f, 0, 0, 0);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (saturn.GetComponent<Planetoid> ());

		// Saturn is the only Sol body with a ring, using ring prefab 1 and ring_type 1.
		GameObject saturn_rings = Instantiate(planet_rings1_prefab, saturn.transform.position, saturn.transform.rotation, saturn.transform);
		saturn.GetComponent<Planetoid> ().ring_type = 1;

		GameObject saturn_rhea = InstantiatePlanetoid(saturn.transform.position, 2, 43.5f, saturn);
		saturn_rhea.GetComponent<Planetoid>().planetoid_type = 2;

		saturn_rhea.name = "Rhea";
		saturn_rhea.GetComponent<Planetoid> ().orbiting_distance = 43.5f;
		saturn_rhea.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
		saturn_rhea.GetComponent<Planetoid> ().spawned_radius = 1.2f;
		saturn_rhea.transform.parent = sol.transform;
		saturn_rhea.GetComponent<F3DPlanet> ().OrbitPoint = saturn.transform;
		// 26.97 equals 43.5 × 0.62, so this is the same formula as the other moons: −√(50 ÷ 26.97)
		// ≈ −1.36.
		saturn_rhea.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (temp_planet_scale / (26.97f));
		saturn_rhea.GetComponent<F3DPlanet> ().OrbitRate = saturn_rhea.GetComponent<Planetoid> ().orbiting_speed;
		saturn_rhea.GetComponent<F3DPlanet> ().ShowOrbit = true;
		saturn_rhea.GetComponent<Planetoid> ().rotation_speed = -1f;
		saturn_rhea.GetComponent<F3DPlanet> ().RotationRate = saturn_rhea.GetComponent<Planetoid> ().rotation_speed;
		saturn_rhea.GetComponent<Planetoid> ().parent_celestial_id = saturn.GetComponent<Planetoid> ().celestial_object_id;
		orbit_line_to_render2 = new VectorLine ("OrbitLine", new List<Vector3> ((int)(80f + Mathf.Pow (3546.8f, 0.62f))), 1.1f, LineType.Continuous);
		orbit_line_to_render2.material = new Material(lineMaterial);
		orbit_line_to_render2.drawTransform = saturn.transform;
		orbit_line_to_render2.MakeCircle (Vector3.zero, Vector3.up, 43.5f / saturn.transform.lossyScale.x);
		orbit_line_to_render2.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render2.Draw3DAuto ();
		orbit_line_to_render2.rectTransform.gameObject.layer = 0;
		orbit_line_to_render2.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render2.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = saturn.transform;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render2;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = true;
		saturn_rhea.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render2;
		saturn_rhea.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (15 / saturn_rhea.transform.localScale.x / sol.transform.localScale.x, 15 / saturn_rhea.transform.localScale.y / sol.transform.localScale.x, 15 / saturn_rhea.transform.localScale.z / sol.transform.localScale.x);
		saturn_rhea.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = saturn_rhea.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (saturn_rhea.GetComponent<Planetoid>(), 0.132f, 0.48f, 0.01f, 0.026f, 0f, 0, 0, 0);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (saturn_rhea.GetComponent<Planetoid> ());

		// Set before Titan is added, so it equals Titan's index. The test buildings put a security
		// building on it.
		Globals.titan_celestial_object_id = celestial_object_manager_link.celestial_objects.Count;
		GameObject saturn_titan = InstantiatePlanetoid(saturn.transform.position, 19, 71.3f, saturn);
		saturn_titan.GetComponent<Planetoid>().planetoid_type = 19;

		saturn_titan.name = "Titan";
		saturn_titan.GetComponent<Planetoid> ().orbiting_distance = 71.3f;
		saturn_titan.transform.localScale = new Vector3 (3f, 3f, 3f);
		saturn_titan.GetComponent<Planetoid> ().spawned_radius = 3f;
		saturn_titan.transform.parent = sol.transform;
		saturn_titan.GetComponent<F3DPlanet> ().OrbitPoint = saturn.transform;
		// 44.206 equals 71.3 × 0.62, which gives −√(50 ÷ 44.206) ≈ −1.06.
		saturn_titan.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (temp_planet_scale / (44.206f));
		saturn_titan.GetComponent<F3DPlanet> ().OrbitRate = saturn_titan.GetComponent<Planetoid> ().orbiting_speed;
		saturn_titan.GetComponent<F3DPlanet> ().ShowOrbit = true;
		saturn_titan.GetComponent<Planetoid> ().rotation_speed = -1f;
		saturn_titan.GetComponent<F3DPlanet> ().RotationRate = saturn_titan.GetComponent<Planetoid> ().rotation_speed;
		saturn_titan.GetComponent<Planetoid> ().parent_celestial_id = saturn.GetComponent<Planetoid> ().celestial_object_id;
		orbit_line_to_render2 = new VectorLine ("OrbitLine", new List<Vector3> ((int)(80f + Mathf.Pow (3546.8f, 0.62f))), 1.1f, LineType.Continuous);
		orbit_line_to_render2.material = new Material(lineMaterial);
		orbit_line_to_render2.drawTransform = saturn.transform;
		orbit_line_to_render2.MakeCircle (Vector3.zero, Vector3.up, 71.3f / saturn.transform.lossyScale.x);
		orbit_line_to_render2.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render2.Draw3DAuto ();
		orbit_line_to_render2.rectTransform.gameObject.layer = 0;
		orbit_line_to_render2.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render2.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = saturn.transform;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render2;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = true;
		saturn_titan.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render2;
		saturn_titan.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (15 / saturn_titan.transform.localScale.x / sol.transform.localScale.x, 15 / saturn_titan.transform.localScale.y / sol.transform.localScale.x, 15 / saturn_titan.transform.localScale.z / sol.transform.localScale.x);
		saturn_titan.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = saturn_titan.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		// With testing on, Titan gets a population, stock and a spaceport. Otherwise it gets only
		// its variables, including a dilithium value of 0.9821.
		if (testing_interstellar_stuffs) {
			DefinePlanetoidVariables (saturn_titan.GetComponent<Planetoid>(), 0.07f, 0.41f, 0.43f, 0.31f, 0f, 4350000, 1600, 0.96f);
			DefinePlanetoidStartingStorage (saturn_titan.GetComponent<Planetoid> (), 533.33333333f, 733.3333333f, 166.6666667f, 0f, 10f, 266.6666667f);
			celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (saturn_titan.GetComponent<Planetoid> ());

			spaceport_manager_link.CreateNewSpaceport (6, saturn_titan.GetComponent<Planetoid> ().celestial_object_id, -5, simulation_master_link.current_date);

		} else {
			DefinePlanetoidVariables (saturn_titan.GetComponent<Planetoid>(), 0.0743f, 0.41f, 0.43f, 0.31f, 0f, 0, 0, 0.9821f);
			celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (saturn_titan.GetComponent<Planetoid> ());
		}

		GameObject uranus = InstantiatePlanetoid(sol.transform.position, 32, 6036f, sol);
		uranus.GetComponent<Planetoid>().planetoid_type = 32;

		uranus.name = "Uranus";
		uranus.GetComponent<Planetoid> ().orbiting_distance = 6036;
		// Titania's speed below uses Uranus's 23.9: −√(23.9 ÷ (27.35 × 0.62)) ≈ −1.19.
		temp_planet_scale = 23.9f;
		uranus.GetComponent<Planetoid> ().spawned_radius = temp_planet_scale;
		uranus.transform.localScale = new Vector3 (temp_planet_scale, temp_planet_scale, temp_planet_scale);
		uranus.transform.parent = sol.transform;
		uranus.GetComponent<F3DPlanet> ().OrbitPoint = sol.transform;
		uranus.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (sol.transform.localScale.x / 6036 * 0.62f);
		uranus.GetComponent<F3DPlanet> ().OrbitRate = uranus.GetComponent<Planetoid> ().orbiting_speed;
		uranus.GetComponent<F3DPlanet> ().ShowOrbit = true;
		uranus.GetComponent<Planetoid> ().rotation_speed = 3f;
		uranus.GetComponent<F3DPlanet> ().RotationRate = uranus.GetComponent<Planetoid> ().rotation_speed;
		uranus.GetComponent<Planetoid> ().parent_celestial_id = sol.GetComponent<Star> ().celestial_object_id;
		orbit_line_to_render = new VectorLine ("OrbitLine", new List<Vector3> ((int)(65f + Mathf.Pow (6036, 0.62f))), 1.5f, LineType.Continuous);
		orbit_line_to_render.material = new Material(lineMaterial);
		orbit_line_to_render.MakeCircle (sol.transform.position, Vector3.up, 6036f);
		orbit_line_to_render.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render.Draw3DAuto ();
		orbit_line_to_render.rectTransform.gameObject.layer = 0;
		orbit_line_to_render.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = sol.transform;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = false;
		uranus.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render;
		uranus.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (20 / uranus.transform.localScale.x / sol.transform.localScale.x, 20 / uranus.transform.localScale.y / sol.transform.localScale.x, 20 / uranus.transform.localScale.z / sol.transform.localScale.x);
		uranus.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = uranus.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (uranus.GetComponent<Planetoid>(), 0f, 0f, 0f, 0f, 0f, 0, 0, 0);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (uranus.GetComponent<Planetoid> ());

		GameObject uranus_titania = InstantiatePlanetoid(uranus.transform.position, 17, 27.35f, uranus);
		uranus_titania.GetComponent<Planetoid>().planetoid_type = 17;

		uranus_titania.name = "Titania";
		uranus_titania.GetComponent<Planetoid> ().orbiting_distance = 27.35f;
		uranus_titania.transform.localScale = new Vector3 (1.4f, 1.4f, 1.4f);
		uranus_titania.GetComponent<Planetoid> ().spawned_radius = 1.4f;
		uranus_titania.transform.parent = sol.transform;
		uranus_titania.GetComponent<F3DPlanet> ().OrbitPoint = uranus.transform;
		uranus_titania.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (temp_planet_scale / (27.35f * 0.62f));
		uranus_titania.GetComponent<F3DPlanet> ().OrbitRate = uranus_titania.GetComponent<Planetoid> ().orbiting_speed;
		uranus_titania.GetComponent<F3DPlanet> ().ShowOrbit = true;
		uranus_titania.GetComponent<Planetoid> ().rotation_speed = -1f;
		uranus_titania.GetComponent<F3DPlanet> ().RotationRate = uranus_titania.GetComponent<Planetoid> ().rotation_speed;
		uranus_titania.GetComponent<Planetoid> ().parent_celestial_id = uranus.GetComponent<Planetoid> ().celestial_object_id;
		orbit_line_to_render2 = new VectorLine ("OrbitLine", new List<Vector3> ((int)(80f + Mathf.Pow (6036f, 0.62f))), 1.1f, LineType.Continuous);
		orbit_line_to_render2.material = new Material(lineMaterial);
		orbit_line_to_render2.drawTransform = uranus.transform;
		orbit_line_to_render2.MakeCircle (Vector3.zero, Vector3.up, 27.35f / uranus.transform.lossyScale.x);
		orbit_line_to_render2.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render2.Draw3DAuto ();
		orbit_line_to_render2.rectTransform.gameObject.layer = 0;
		orbit_line_to_render2.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render2.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = uranus.transform;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render2;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = true;
		uranus_titania.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render2;
		uranus_titania.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (15 / uranus_titania.transform.localScale.x / sol.transform.localScale.x, 15 / uranus_titania.transform.localScale.y / sol.transform.localScale.x, 15 / uranus_titania.transform.localScale.z / sol.transform.localScale.x);
		uranus_titania.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = uranus_titania.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (uranus_titania.GetComponent<Planetoid>(), 0.15f, 0.23f, 0.01f, 0.178f, 0f, 0, 0, 0);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (uranus_titania.GetComponent<Planetoid> ());

		GameObject neptune = InstantiatePlanetoid(sol.transform.position, 31, 8200f, sol);
		neptune.GetComponent<Planetoid>().planetoid_type = 31;

		neptune.name = "Neptune";
		neptune.GetComponent<Planetoid> ().orbiting_distance = 8200;
		temp_planet_scale = 23.35f;
		neptune.GetComponent<Planetoid> ().spawned_radius = temp_planet_scale;
		neptune.transform.localScale = new Vector3 (temp_planet_scale, temp_planet_scale, temp_planet_scale);
		neptune.transform.parent = sol.transform;
		neptune.GetComponent<F3DPlanet> ().OrbitPoint = sol.transform;
		neptune.GetComponent<Planetoid> ().orbiting_speed = -1 * Mathf.Sqrt (sol.transform.localScale.x / 8200 * 0.62f);
		neptune.GetComponent<F3DPlanet> ().OrbitRate = neptune.GetComponent<Planetoid> ().orbiting_speed;
		neptune.GetComponent<F3DPlanet> ().ShowOrbit = true;
		neptune.GetComponent<Planetoid> ().rotation_speed = -4.5f;
		neptune.GetComponent<F3DPlanet> ().RotationRate = neptune.GetComponent<Planetoid> ().rotation_speed;
		neptune.GetComponent<Planetoid> ().parent_celestial_id = sol.GetComponent<Star> ().celestial_object_id;
		orbit_line_to_render = new VectorLine ("OrbitLine", new List<Vector3> ((int)(65f + Mathf.Pow (8200f, 0.62f))), 1.5f, LineType.Continuous);
		orbit_line_to_render.material = new Material(lineMaterial);
		orbit_line_to_render.MakeCircle (sol.transform.position, Vector3.up, 8200f);
		orbit_line_to_render.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render.Draw3DAuto ();
		orbit_line_to_render.rectTransform.gameObject.layer = 0;
		orbit_line_to_render.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = sol.transform;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render;
		orbit_line_to_render.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = false;
		neptune.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render;
		neptune.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (20 / neptune.transform.localScale.x / sol.transform.localScale.x, 20 / neptune.transform.localScale.y / sol.transform.localScale.x, 20 / neptune.transform.localScale.z / sol.transform.localScale.x);
		neptune.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = neptune.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (neptune.GetComponent<Planetoid>(), 0f, 0f, 0f, 0f, 0f, 0, 0, 0);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (neptune.GetComponent<Planetoid> ());

		GameObject neptune_triton = InstantiatePlanetoid(neptune.transform.position, 17, 23.87f, neptune);
		neptune_triton.GetComponent<Planetoid>().planetoid_type = 17;

		neptune_triton.name = "Triton";
		neptune_triton.GetComponent<Planetoid> ().orbiting_distance = 23.87f;
		neptune_triton.transform.localScale = new Vector3 (2.1f, 2.1f, 2.1f);
		neptune_triton.GetComponent<Planetoid> ().spawned_radius = 2.1f;
		neptune_triton.transform.parent = sol.transform;
		neptune_triton.GetComponent<F3DPlanet> ().OrbitPoint = neptune.transform;
		// 14.7994 equals 23.87 × 0.62. Triton is the one positive orbit in Sol: √(23.35 ÷ 14.7994)
		// ≈ 1.26.
		neptune_triton.GetComponent<Planetoid> ().orbiting_speed = Mathf.Sqrt (temp_planet_scale / (14.7994f));
		neptune_triton.GetComponent<F3DPlanet> ().OrbitRate = neptune_triton.GetComponent<Planetoid> ().orbiting_speed;
		neptune_triton.GetComponent<F3DPlanet> ().ShowOrbit = true;
		neptune_triton.GetComponent<Planetoid> ().rotation_speed = -1f;
		neptune_triton.GetComponent<F3DPlanet> ().RotationRate = neptune_triton.GetComponent<Planetoid> ().rotation_speed;
		neptune_triton.GetComponent<Planetoid> ().parent_celestial_id = neptune.GetComponent<Planetoid> ().celestial_object_id;
		orbit_line_to_render2 = new VectorLine ("OrbitLine", new List<Vector3> ((int)(80f + Mathf.Pow (8200.4f, 0.62f))), 1.1f, LineType.Continuous);
		orbit_line_to_render2.material = new Material(lineMaterial);
		orbit_line_to_render2.drawTransform = neptune.transform;
		orbit_line_to_render2.MakeCircle (Vector3.zero, Vector3.up, 23.87f / neptune.transform.lossyScale.x);
		orbit_line_to_render2.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render2.Draw3DAuto ();
		orbit_line_to_render2.rectTransform.gameObject.layer = 0;
		orbit_line_to_render2.rectTransform.gameObject.tag = "Orbit_Path";
		orbit_line_to_render2.rectTransform.gameObject.AddComponent<orbit_line_script> ();
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = neptune.transform;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = orbit_line_to_render2;
		orbit_line_to_render2.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = true;
		neptune_triton.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render2;
		neptune_triton.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (15 / neptune_triton.transform.localScale.x / sol.transform.localScale.x, 15 / neptune_triton.transform.localScale.y / sol.transform.localScale.x, 15 / neptune_triton.transform.localScale.z / sol.transform.localScale.x);
		neptune_triton.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = neptune_triton.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
		DefinePlanetoidVariables (neptune_triton.GetComponent<Planetoid>(), 0.26f, 0.372f, 0.13f, 0.68f, 0.37f, 0, 0f, 0f);
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (neptune_triton.GetComponent<Planetoid> ());

		// The system is deactivated as soon as it is built, just as the random-start and test
		// systems are.
		sol.GetComponent<Star> ().DeactivateSystem (false);
	}

	/// <summary>
	/// A one-planet system used only when the testing flag is on. It is added after the starting
	/// system, so it follows it in the list.
	/// </summary>
	void SpawnTestSystem(int difficulty_level){
		Vector3 starting_location = new Vector3 (5000, 50, -2200);

		GameObject test_star = Instantiate (star_type_4_prefab, starting_location, transform.rotation, transform);
		test_star.name = "Test_System";

		celestial_object_manager_link.AddStarToCelestialObjectManagerSequential (test_star.GetComponent<Star> ());

		test_star.GetComponent<Star> ().population_of_star_system = 0;
		test_star.GetComponent<Star> ().is_scaled_down = false;

		GameObject testy1 = InstantiatePlanetoid(test_star.transform.position, 11, 184, test_star);
		testy1.GetComponent<Planetoid>().planetoid_type = 11;

		testy1.name = "Test_System I";
		testy1.GetComponent<Planetoid> ().orbiting_distance = 184;
		float temp_planet_scale = 4.5f;
		testy1.GetComponent<Planetoid> ().spawned_radius = temp_planet_scale;
		testy1.transform.localScale = new Vector3 (temp_planet_scale, temp_planet_scale, temp_planet_scale);
		testy1.transform.parent = test_star.transform;
		testy1.GetComponent<F3DPlanet> ().OrbitPoint = test_star.transform;
		// Unlike the other systems, speed here is linear, (star scale ÷ 184) × 5 with no square
		// root, and negative.
		testy1.GetComponent<Planetoid> ().orbiting_speed = -1 * (test_star.transform.localScale.x / 184) * 5;
		testy1.GetComponent<F3DPlanet> ().OrbitRate = testy1.GetComponent<Planetoid> ().orbiting_speed;
		testy1.GetComponent<F3DPlanet> ().ShowOrbit = true;
		testy1.GetComponent<Planetoid> ().rotation_speed = 5.3f;
		testy1.GetComponent<F3DPlanet> ().RotationRate = testy1.GetComponent<Planetoid> ().rotation_speed;
		testy1.GetComponent<Planetoid> ().parent_celestial_id = test_star.GetComponent<Star> ().celestial_object_id;

		VectorLine orbit_line_to_render = new VectorLine ("OrbitLine", new List<Vector3> (80), 1.2f, LineType.Continuous);
		orbit_line_to_render.material = new Material(lineMaterial);
		orbit_line_to_render.MakeCircle (test_star.transform.position, Vector3.up, 184);
		orbit_line_to_render.material.SetColor(shader_color_property_id, new Color(1, 1, 1, 0.274f));
		orbit_line_to_render.Draw3DAuto ();
		orbit_line_to_render.rectTransform.gameObject.layer = 0;
		orbit_line_to_render.rectTransform.gameObject.tag = "Orbit_Path";
		// The test orbit line is parented under the star instead of getting an orbit_line_script,
		// and it uses a fixed 80 points.
		orbit_line_to_render.rectTransform.SetParent(test_star.transform);
		testy1.GetComponent<Planetoid> ().orbit_line_link = orbit_line_to_render;
		testy1.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (20 / testy1.transform.localScale.x / test_star.transform.localScale.x, 20 / testy1.transform.localScale.y / test_star.transform.localScale.x, 20 / testy1.transform.localScale.z / test_star.transform.localScale.x);
		testy1.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = testy1.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;

		DefinePlanetoidVariables (testy1.GetComponent<Planetoid>(), 0.26f, 0.01f, 0.26f, 0.75f, 0.19f, 6350000, 1600f, 0f);
		DefinePlanetoidStartingStorage (testy1.GetComponent<Planetoid> (), 400f, 600f, 173f + (1f / 3f), 0f, 1f, 266f + (2f / 3f));
		celestial_object_manager_link.AddPlanetoidToCelestialObjectManagerSequential (testy1.GetComponent<Planetoid> ());

		// The spaceport is created after DefinePlanetoidVariables, the same order the other
		// systems use.
		spaceport_manager_link.CreateNewSpaceport (5, testy1.GetComponent<Planetoid> ().celestial_object_id, -5, simulation_master_link.current_date);

		test_star.GetComponent<Star> ().DeactivateSystem (false);
	}

	/// <summary>
	/// Writes the fixed starting buildings into slots created by
	/// CreateAllPlanetoidSurfaceBuildingSlots. It indexes celestial_objects with
	/// Globals.earth_celestial_object_id, Globals.moon_celestial_object_id and (when testing)
	/// Globals.titan_celestial_object_id.
	/// </summary>
	public void SpawnAllPredefinedSurfaceBuildings(){
		DefinePlanetSurfaceBuilding (celestial_object_manager_link.celestial_objects[Globals.earth_celestial_object_id].GetComponent<Planetoid>(), 0, -5, Constants.surface_building_type.tourism_center_large);
		DefinePlanetSurfaceBuilding (celestial_object_manager_link.celestial_objects[Globals.earth_celestial_object_id].GetComponent<Planetoid>(), 1, -5, Constants.surface_building_type.office_medium);

		// Earth's slots 0 and 1 hold the shared tourism centre and office, and each company then
		// takes the next two slots. With 3 companies, slots 2 to 7 are used, so Earth needs at
		// least 2 + 2 × companies slots.
		int current_slot = 2;

		for (int i = 0; i < simulation_master_link.company_manager_link.companies.Count; i++) {
			// Passing the company's list index as owning_company ties each small office and
			// maintenance shed to that company. −5 marks the unowned buildings.
			DefinePlanetSurfaceBuilding (celestial_object_manager_link.celestial_objects[Globals.earth_celestial_object_id].GetComponent<Planetoid>(), current_slot, i, Constants.surface_building_type.office_small);
			current_slot += 1;
			DefinePlanetSurfaceBuilding (celestial_object_manager_link.celestial_objects[Globals.earth_celestial_object_id].GetComponent<Planetoid>(), current_slot, i, Constants.surface_building_type.maintenance_shed_small);
			current_slot += 1;
		}

		if (testing_interstellar_stuffs) {
			DefinePlanetSurfaceBuilding (celestial_object_manager_link.celestial_objects[Globals.earth_celestial_object_id].GetComponent<Planetoid>(), current_slot, -5, Constants.surface_building_type.taxi_services_large);
			current_slot += 1;
		}

		DefinePlanetSurfaceBuilding (celestial_object_manager_link.celestial_objects[Globals.moon_celestial_object_id].GetComponent<Planetoid>(), 0, -5, Constants.surface_building_type.tourism_center_medium);

		if (testing_interstellar_stuffs) {
			// Testing only: starship types 6 and 7 go on sale from day 0.
			Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[6].day_to_begin_sales = 0;
			Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[7].day_to_begin_sales = 0;
			DefinePlanetSurfaceBuilding (celestial_object_manager_link.celestial_objects[Globals.titan_celestial_object_id].GetComponent<Planetoid>(), 0, -5, Constants.surface_building_type.security_large);
		}
	}

	/// <summary>
	/// Overwrites the economic fields of a planetoid with fixed values and writes −5 into
	/// spaceport_id. Every caller here creates a spaceport only after this call; calling it
	/// afterwards would put −5 back.
	/// </summary>
	public void DefinePlanetoidVariables(Planetoid which_planetoid, float habitability, float water_availability, float tourism_base, float raw_materials, float rare_resources, long population, float machinery_amount, float dilithium_crystals){
		which_planetoid.spaceport_id = -5;

		which_planetoid.population = population;
		which_planetoid.habitibility = habitability;
		which_planetoid.water_availability = water_availability;
		which_planetoid.tourism_demand_base = tourism_base;
		which_planetoid.raw_materials_availability = raw_materials;
		which_planetoid.rare_resources_availability = rare_resources;
		which_planetoid.machinery_amount = machinery_amount;
		which_planetoid.dilithium_crystal_availability = dilithium_crystals;
	}

	/// <summary>
	/// Sets the six storage amounts directly, replacing any earlier values.
	/// </summary>
	public void DefinePlanetoidStartingStorage(Planetoid which_planetoid, float food_storage, float water_storage, float raw_materials_storage, float rare_resources_storage, float machinery_storage, float consumer_goods_storage){
		which_planetoid.food_storage = food_storage;
		which_planetoid.water_storage = water_storage;
		which_planetoid.raw_material_storage = raw_materials_storage;
		which_planetoid.rare_raw_materials_storage = rare_resources_storage;
		which_planetoid.machinery_storage = machinery_storage;
		which_planetoid.consumer_goods_storage = consumer_goods_storage;
	}

	/// <summary>
	/// The slot index must already exist in surface_buildings, so
	/// CreateAllPlanetoidSurfaceBuildingSlots has to run first. owning_company −5 marks a building
	/// with no owner.
	/// </summary>
	public void DefinePlanetSurfaceBuilding(Planetoid which_planetoid, int which_surface_building_slot, int owning_company, Constants.surface_building_type surface_building_type){
		which_planetoid.surface_buildings [which_surface_building_slot].surface_building_type = surface_building_type;
		which_planetoid.surface_buildings [which_surface_building_slot].owning_company = owning_company;
	}

	/// <summary>
	/// Gives each planet orbiting a star a random turn from 0 to 99. Each moon then copies its
	/// planet's turn, so a moon moves on the same turn as its planet when not in focus.
	/// </summary>
	public void AssignNonFocusedRandomOrbitTimersToAllPlanetoids(){
		for (int i = 0; i < celestial_object_manager_link.celestial_objects.Count; i++) {
			// parent_celestial_id is used directly as a list index, so this assumes ids match list
			// positions. Only planetoids whose parent is a star take part in this pass.
			if (celestial_object_manager_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid && celestial_object_manager_link.celestial_objects[celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().parent_celestial_id].celestial_object_type == Constants.Celestial_Object_Type.star) {
				celestial_object_manager_link.celestial_objects [i].GetComponent<Planetoid> ().non_focused_movement_turn = UnityEngine.Random.Range (0, 100);
			}
		}

		// This second pass must come after the first, because it reads the turns the first pass
		// assigned to the parent planets.
		for (int i = 0; i < celestial_object_manager_link.celestial_objects.Count; i++) {
			if (celestial_object_manager_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid && celestial_object_manager_link.celestial_objects[celestial_object_manager_link.celestial_objects[i].GetComponent<Planetoid>().parent_celestial_id].celestial_object_type == Constants.Celestial_Object_Type.planetoid) {
				celestial_object_manager_link.celestial_objects [i].GetComponent<Planetoid> ().non_focused_movement_turn = celestial_object_manager_link.celestial_objects [celestial_object_manager_link.celestial_objects [i].GetComponent<Planetoid> ().parent_celestial_id].GetComponent<Planetoid>().non_focused_movement_turn;
			}
		}
	}

	/// <summary>
	/// Returns the prefab for classes 1 to 10 and null for any other id, so callers should check
	/// the result.
	/// </summary>
	public GameObject GetStarPrefabFromClass(int id){
		switch (id) {
		case 1:
			return star_type_1_prefab;
		case 2:
			return star_type_2_prefab;
		case 3:
			return star_type_3_prefab;
		case 4:
			return star_type_4_prefab;
		case 5:
			return star_type_5_prefab;
		case 6:
			return star_type_6_prefab;
		case 7:
			return star_type_7_prefab;
		case 8:
			return star_type_8_prefab;
		case 9:
			return star_type_9_prefab;
		case 10:
			return star_type_10_prefab;
		default:
			return null;
		}
	}

	/// <summary>
	/// Indexes 0 to 373 map to fixed names, and a few names repeat, for example at 68–69, 125–126
	/// and 245–246. Together with random indexes this means star names are not unique.
	/// </summary>
	public string GetRandomStarName(int count){
		if (count == 0) {
			return "Kivalt";
		} else if (count == 1) {
			return "Acamar";
		} else if (count == 2) {
			return "Achernar";
		} else if (count == 3) {
			return "Achird";
		} else if (count == 4) {
			return "Acrab";
		} else if (count == 5) {
			return "Acrux";
		} else if (count == 6) {
			return "Acubens";
		} else if (count == 7) {
			return "Adhafera";
		} else if (count == 8) {
			return "Adhara";
		} else if (count == 9) {
			return "Adhil";
		} else if (count == 10) {
			return "Ain";
		} else if (count == 11) {
			return "Aladfar";
		} else if (count == 12) {
			return "Alamak";
		} else if (count == 13) {
			return "Alathfar";
		} else if (count == 14) {
			return "Alaraph";
		} else if (count == 15) {
			return "Albaldah";
		} else if (count == 16) {
			return "Albali";
		} else if (count == 17) {
			return "Albireo";
		} else if (count == 18)
			return "Alchiba";
		else if (count == 19)
			return "Alcor";
		else if (count == 20)
			return "Alcyone";
		else if (count == 21)
			return "Aldebaran";
		else if (count == 22)
			return "Alderamin";
		else if (count == 23)
			return "Aldhafera";
		else if (count == 24)
			return "Aldhanab";
		else if (count == 25)
			return "Aldhibain";
		else if (count == 26)
			return "Aldib";
		else if (count == 27)
			return "Al Fawaris";
		else if (count == 28)
			return "Alfecca Meridiana";
		else if (count == 29)
			return "Alfirk";
		else if (count == 30)
			return "Al Giedi";
		else if (count == 31)
			return "Algedi";
		else if (count == 32)
			return "Algenib";
		else if (count == 33)
			return "Algieba";
		else if (count == 34)
			return "Algol";
		else if (count == 35)
			return "Algorab";
		else if (count == 36)
			return "Alhajoth";
		else if (count == 37)
			return "Alhena";
		else if (count == 38)
			return "Alioth";
		else if (count == 39)
			return "Alkaid";
		else if (count == 40)
			return "Al Kurud";
		else if (count == 41)
			return "Al Kalb al Rai";
		else if (count == 42)
			return "Alkalurops";
		else if (count == 43)
			return "Al Kaphrah";
		else if (count == 44)
			return "Alkes";
		else if (count == 45)
			return "Alkurah";
		else if (count == 46)
			return "Almach";
		else if (count == 47)
			return "Al Minliar al Asad";
		else if (count == 48)
			return "Alnair";
		else if (count == 49)
			return "Alnasl";
		else if (count == 50)
			return "Alnilam";
		else if (count == 51)
			return "Alnitak";
		else if (count == 52)
			return "Alniyat";
		else if (count == 53)
			return "Al Niyat";
		else if (count == 54)
			return "Alphard";
		else if (count == 55)
			return "Alphecca";
		else if (count == 56)
			return "Alpheratz";
		else if (count == 57)
			return "Alrai";
		else if (count == 58)
			return "Alrami";
		else if (count == 59)
			return "Alrescha";
		else if (count == 60)
			return "Alsafi";
		else if (count == 61)
			return "Alsciaukat";
		else if (count == 62)
			return "Alshain";
		else if (count == 63)
			return "Alshat";
		else if (count == 64)
			return "Altair";
		else if (count == 65)
			return "Altais";
		else if (count == 66)
			return "Altarf";
		else if (count == 67)
			return "Alterf";
		else if (count == 68)
			return "Al Thalimain";
		else if (count == 69)
			return "Al Thalimain";
		else if (count == 70)
			return "Aludra";
		else if (count == 71)
			return "Alula Australis";
		else if (count == 72)
			return "Alula Borealis";
		else if (count == 73)
			return "Alwaid";
		else if (count == 74)
			return "Alya";
		else if (count == 75)
			return "Alzir";
		else if (count == 76)
			return "Ancha";
		else if (count == 77)
			return "Angetenar";
		else if (count == 78)
			return "Ankaa";
		else if (count == 79)
			return "Antares";
		else if (count == 80)
			return "Arcturus";
		else if (count == 81)
			return "Arich";
		else if (count == 82)
			return "Arkab Prior";
		else if (count == 83)
			return "Arkab Posterior";
		else if (count == 84)
			return "Armus";
		else if (count == 85)
			return "Arneb";
		else if (count == 86)
			return "Arrakis, Alrakis, Elrakis";
		else if (count == 87)
			return "Ascella";
		else if (count == 88)
			return "Asellus Australis";
		else if (count == 89)
			return "Asellus Borealis";
		else if (count == 90)
			return "Asellus Primus";
		else if (count == 91)
			return "Asellus Secundus";
		else if (count == 92)
			return "Asellus Tertius";
		else if (count == 93)
			return "Askella";
		else if (count == 94)
			return "Aspidiske";
		else if (count == 95)
			return "Asterion";
		else if (count == 96)
			return "Asterope";
		else if (count == 97)
			return "Atik";
		else if (count == 98)
			return "Atlas";
		else if (count == 99)
			return "Atria";
		else if (count == 100)
			return "Auva";
		else if (count == 101)
			return "Avior";
		else if (count == 102)
			return "Azaleh";
		else if (count == 103)
			return "Azelfafage";
		else if (count == 104)
			return "Azha";
		else if (count == 105)
			return "Azmidiske";
		else if (count == 106)
			return "Baham";
		else if (count == 107)
			return "Baten Kaitos";
		else if (count == 108)
			return "Beid";
		else if (count == 109)
			return "Bellatrix";
		else if (count == 110)
			return "Benetnasch";
		else if (count == 111)
			return "Betelgeuse";
		else if (count == 112)
			return "Betria";
		else if (count == 113)
			return "Biham";
		else if (count == 114)
			return "Botein";
		else if (count == 115)
			return "Brachium";
		else if (count == 116)
			return "Bunda";
		else if (count == 117)
			return "Canopus";
		else if (count == 118)
			return "Capella";
		else if (count == 119)
			return "Caph";
		else if (count == 120)
			return "Castor";
		else if (count == 121)
			return "Cebalrai";
		else if (count == 122)
			return "Celaeno";
		else if (count == 123)
			return "Cervantes";
		else if (count == 124)
			return "Chalawan";
		else if (count == 125)
			return "Chara";
		else if (count == 126)
			return "Chara";
		else if (count == 127)
			return "Cheleb";
		else if (count == 128)
			return "Chertan";
		else if (count == 129)
			return "Chow";
		else if (count == 130)
			return "Copernicus";
		else if (count == 131)
			return "Cor Caroli";
		else if (count == 132)
			return "Cursa";
		else if (count == 133)
			return "Dabih";
		else if (count == 134)
			return "Deneb";
		else if (count == 135)
			return "Deneb Algedi";
		else if (count == 136)
			return "Deneb Dulfim";
		else if (count == 137)
			return "Deneb el Okab";
		else if (count == 138)
			return "Deneb Kaitos Schemali";
		else if (count == 139)
			return "Denebola";
		else if (count == 140)
			return "Dheneb";
		else if (count == 141)
			return "Diadem";
		else if (count == 142)
			return "Diphda";
		else if (count == 143)
			return "Dnoces";
		else if (count == 144)
			return "Dschubba";
		else if (count == 145)
			return "Dubhe";
		else if (count == 146)
			return "Duhr";
		else if (count == 147)
			return "Edasich";
		else if (count == 148)
			return "Electra";
		else if (count == 149)
			return "Elmuthalleth";
		else if (count == 150)
			return "Elnath";
		else if (count == 151)
			return "Eltanin";
		else if (count == 152)
			return "Enif";
		else if (count == 153)
			return "Errai";
		else if (count == 154)
			return "Fafnir";
		else if (count == 155)
			return "Fomalhaut";
		else if (count == 156)
			return "Fum al Samakah";
		else if (count == 157)
			return "Furud";
		else if (count == 158)
			return "Gacrux";
		else if (count == 159)
			return "Garnet Star";
		else if (count == 160)
			return "Gatria";
		else if (count == 161)
			return "Gemma";
		else if (count == 162)
			return "Gianfar";
		else if (count == 163)
			return "Giedi";
		else if (count == 164)
			return "Gienah";
		else if (count == 165)
			return "Girtab";
		else if (count == 166)
			return "Gomeisa";
		else if (count == 167)
			return "Gorgonea Tertia";
		else if (count == 168)
			return "Graffias";
		else if (count == 169)
			return "Grumium";
		else if (count == 170)
			return "Hadar";
		else if (count == 171)
			return "Haedus";
		else if (count == 172)
			return "Haldus";
		else if (count == 173)
			return "Hamal";
		else if (count == 174)
			return "Hassaleh";
		else if (count == 175)
			return "Helvetios";
		else if (count == 176)
			return "Head of Hydrus";
		else if (count == 177)
			return "Heka";
		else if (count == 178)
			return "Heze";
		else if (count == 179)
			return "Hoedus";
		else if (count == 180)
			return "Uwo";
		else if (count == 181)
			return "Homam";
		else if (count == 182)
			return "Hyadum";
		else if (count == 183)
			return "Wom";
		else if (count == 184)
			return "Hydrobius";
		else if (count == 185)
			return "Intercrus";
		else if (count == 186)
			return "Izar";
		else if (count == 187)
			return "Jabbah";
		else if (count == 188)
			return "Kabdhilinan";
		else if (count == 189)
			return "Kaffaljidhma";
		else if (count == 190)
			return "Kajam";
		else if (count == 191)
			return "Kastra";
		else if (count == 192)
			return "Kaus Australis";
		else if (count == 193)
			return "Kaus Borealis";
		else if (count == 194)
			return "Kaus Media";
		else if (count == 195)
			return "Keid";
		else if (count == 196)
			return "Kitalpha";
		else if (count == 197)
			return "Kochab";
		else if (count == 198)
			return "Kornephoros";
		else if (count == 199)
			return "Kraz";
		else if (count == 200)
			return "Kullat Nunu";
		else if (count == 201)
			return "Kuma";
		else if (count == 202)
			return "Kurhah";
		else if (count == 203)
			return "La Superba";
		else if (count == 204)
			return "Lesath";
		else if (count == 205)
			return "Libertas";
		else if (count == 206)
			return "Lucida Anseris";
		else if (count == 207)
			return "Maasym";
		else if (count == 208)
			return "Mahasim";
		else if (count == 209)
			return "Maia";
		else if (count == 210)
			return "Marfark";
		else if (count == 211)
			return "Marfik";
		else if (count == 212)
			return "Markab";
		else if (count == 213)
			return "Matar";
		else if (count == 214)
			return "Mebsuta";
		else if (count == 215)
			return "Media";
		else if (count == 216)
			return "Megrez";
		else if (count == 217)
			return "Meissa";
		else if (count == 218)
			return "Mekbuda";
		else if (count == 219)
			return "Menkab";
		else if (count == 220)
			return "Menkalinan";
		else if (count == 221)
			return "Menkar";
		else if (count == 222)
			return "Menkent";
		else if (count == 223)
			return "Menkib";
		else if (count == 224)
			return "Merak";
		else if (count == 225)
			return "Merga";
		else if (count == 226)
			return "Merope";
		else if (count == 227)
			return "Mesarthim";
		else if (count == 228)
			return "Miaplacidus";
		else if (count == 229)
			return "Mimosa";
		else if (count == 230)
			return "Minchir";
		else if (count == 231)
			return "Minelava";
		else if (count == 232)
			return "Minkar";
		else if (count == 233)
			return "Mintaka";
		else if (count == 234)
			return "Mira";
		else if (count == 235)
			return "Mirach";
		else if (count == 236)
			return "Miram";
		else if (count == 237)
			return "Mirfak";
		else if (count == 238)
			return "Mirzam";
		else if (count == 239)
			return "Misam";
		else if (count == 240)
			return "Mizar";
		else if (count == 241)
			return "Mothallah";
		else if (count == 242)
			return "Muliphein";
		else if (count == 243)
			return "Muphrid";
		else if (count == 244)
			return "Murzim";
		else if (count == 245)
			return "Muscida";
		else if (count == 246)
			return "Muscida";
		else if (count == 247)
			return "Musica";
		else if (count == 248)
			return "Nair Al Saif";
		else if (count == 249)
			return "Naos";
		else if (count == 250)
			return "Nash";
		else if (count == 251)
			return "Nashira";
		else if (count == 252)
			return "Navi";
		else if (count == 253)
			return "Nekkar";
		else if (count == 254)
			return "Nembus";
		else if (count == 255)
			return "Nihal";
		else if (count == 256)
			return "Nunki";
		else if (count == 257)
			return "Nusakan";
		else if (count == 258)
			return "Ogma";
		else if (count == 259)
			return "Okul";
		else if (count == 260)
			return "Peacock";
		else if (count == 261)
			return "Phact";
		else if (count == 262)
			return "Phecda";
		else if (count == 263)
			return "Pherkad";
		else if (count == 264)
			return "Pherkard";
		else if (count == 265)
			return "Pleione";
		else if (count == 266)
			return "Polaris";
		else if (count == 267)
			return "Polaris Australis";
		else if (count == 268)
			return "Pollux";
		else if (count == 269)
			return "Porrima";
		else if (count == 270)
			return "Praecipua";
		else if (count == 271)
			return "Procyon";
		else if (count == 272)
			return "Propus";
		else if (count == 273)
			return "Proxima Centauri";
		else if (count == 274)
			return "Ran";
		else if (count == 275)
			return "Rana";
		else if (count == 276)
			return "Rasalgethi";
		else if (count == 277)
			return "Rasalhague";
		else if (count == 278)
			return "Ras Elased Australis";
		else if (count == 279)
			return "Rasalas";
		else if (count == 280)
			return "Rastaban";
		else if (count == 281)
			return "Regor";
		else if (count == 282)
			return "Regulus";
		else if (count == 283)
			return "Rigel";
		else if (count == 284)
			return "Rigil Kentaurus";
		else if (count == 285)
			return "Rijl al Awwa";
		else if (count == 286)
			return "Rotanev";
		else if (count == 287)
			return "Ruchba";
		else if (count == 288)
			return "Ruchbah";
		else if (count == 289)
			return "Rukbat";
		else if (count == 290)
			return "Sabik";
		else if (count == 291)
			return "Sadachbia";
		else if (count == 292)
			return "Sadalbari";
		else if (count == 293)
			return "Sadalmelik";
		else if (count == 294)
			return "Sadalsuud";
		else if (count == 295)
			return "Sadatoni";
		else if (count == 296)
			return "Sadr";
		else if (count == 297)
			return "Saiph";
		else if (count == 298)
			return "Salm";
		else if (count == 299)
			return "Sargas";
		else if (count == 300)
			return "Sarin";
		else if (count == 301)
			return "Sarir";
		else if (count == 302)
			return "Sceptrum";
		else if (count == 303)
			return "Scheat";
		else if (count == 304)
			return "Scheddi";
		else if (count == 305)
			return "Schedar";
		else if (count == 306)
			return "Segin";
		else if (count == 307)
			return "Seginus";
		else if (count == 308)
			return "Sham";
		else if (count == 309)
			return "Shaula";
		else if (count == 310)
			return "Sheliak";
		else if (count == 311)
			return "Sheratan";
		else if (count == 312)
			return "Sinistra";
		else if (count == 313)
			return "Sirius";
		else if (count == 314)
			return "Situla";
		else if (count == 315)
			return "Skat";
		else if (count == 316)
			return "Spica";
		else if (count == 317)
			return "Sterope";
		else if (count == 318)
			return "Sualocin";
		else if (count == 319)
			return "Subra";
		else if (count == 320)
			return "Suhail";
		else if (count == 321)
			return "Sulafat";
		else if (count == 322)
			return "Syrma";
		else if (count == 323)
			return "Tabit";
		else if (count == 324)
			return "Iwnoj";
		else if (count == 325)
			return "Talitha";
		else if (count == 326)
			return "Tania";
		else if (count == 327)
			return "Qjol";
		else if (count == 328)
			return "Tarazed";
		else if (count == 329)
			return "Taygeta";
		else if (count == 330)
			return "Tegmine";
		else if (count == 331)
			return "Terebellum";
		else if (count == 332)
			return "Tejat Posterior";
		else if (count == 333)
			return "Tejat Prior";
		else if (count == 334)
			return "Thabit";
		else if (count == 335)
			return "Theemin, Beemin";
		else if (count == 336)
			return "Thuban";
		else if (count == 337)
			return "Tien Kwan";
		else if (count == 338)
			return "Titawin";
		else if (count == 339)
			return "Tonatiuh";
		else if (count == 340)
			return "Torcularis Septentrionalis";
		else if (count == 341)
			return "Tureis";
		else if (count == 342)
			return "Tyl";
		else if (count == 343)
			return "Unukalhai";
		else if (count == 344)
			return "Vega";
		else if (count == 345)
			return "Veritate";
		else if (count == 346)
			return "Vindemiatrix";
		else if (count == 347)
			return "Wasat";
		else if (count == 348)
			return "Wazn";
		else if (count == 349)
			return "Wezen";
		else if (count == 350)
			return "Yed Prior";
		else if (count == 351)
			return "Yed Posterior";
		else if (count == 352)
			return "Yildun";
		else if (count == 353)
			return "Zaniah";
		else if (count == 354)
			return "Zaurak";
		else if (count == 355)
			return "Zavijava";
		else if (count == 356)
			return "Zibal";
		else if (count == 357)
			return "Zosma";
		else if (count == 358)
			return "Zuben-el-Akrab";
		else if (count == 359)
			return "Zuben-el-Akribi";
		else if (count == 360)
			return "Zubenelgenubi";
		else if (count == 361)
			return "Zubeneschamali";
		else if (count == 362)
			return "Stan-ka-Vech";
		else if (count == 363)
			return "Hull";
		else if (count == 364)
			return "Forsythe";
		else if (count == 365)
			return "Sy-Mon";
		else if (count == 366)
			return "Marten";
		else if (count == 367)
			return	"Mylan";
		else if (count == 368)
			return "Shamrok";
		else if (count == 369)
			return "Sanderson";
		else if (count == 370)
			return "Ison";
		else if (count == 371)
			return "Lucus";
		else if (count == 372)
			return "Czarlot";
		else if (count == 373)
			return "Lekekag";
		else {
			// Any index outside 0 to 373 becomes "J" followed by the number. Random stars reach
			// this with draws of 374 to 399, giving names such as "J390".
			return "J" + count;
		} 
	}
		
}
