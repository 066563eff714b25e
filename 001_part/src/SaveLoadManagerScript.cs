/*
 * Writes the running simulation into one sequential ES2 file and rebuilds it from that file, and
 * drives the menu rows and dropdown that list, select and delete saves. SaveGame writes a version
 * number, the setup data for eight companies, the clock and global values, then one counted block
 * per kind of object. LoadGame reads the same values back in the same order, so each Save* helper
 * and its Load* partner must match field for field, or every later read is misaligned. Loaded
 * blocks look up earlier ones by list index, so the block order matters. Update runs the autosave
 * timer and a one-shot server connection.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;
using Vectrosity;

/// <summary>
/// Needs simulation_master_script assigned before SaveGame or LoadGame run. Several helpers reach
/// the simulation through Globals.simulation_master instead, so a save and a load touch simulation
/// state through both references.
/// </summary>
public class SaveLoadManagerScript : MonoBehaviour {
	public Simulation_Master simulation_master_script;
	/// <summary>
	/// Name of the current save without its ".txt" extension. SelectGameToLoad, SaveGame and
	/// LobbyLoad set it, and SaveGame builds the file path "GameSaves/&lt;name&gt;.txt" from it.
	/// </summary>
	public string GameSave = "";
	/// <summary>
	/// Kept in step with the "last save game loaded" tag in UserSettings.txt: each place that
	/// changes it also writes the tag, and Start reads the tag back.
	/// </summary>
	public string LastSaveGameLoaded = "";
	public GameObject GameSavePrefab;
	public GameObject GameSavesParent;
	public TMP_Dropdown GameSaves;
	
	/// <summary>
	/// One-shot request checked by Update each frame. It stays true until the Steam server script
	/// reports both initialized and connected, then Update connects the client and clears it.
	/// </summary>
	public bool ConnectToServer;
	/// <summary>
	/// Autosave interval in seconds of unscaled time. 0 turns autosaving off; Update then uses
	/// autoSaveTimer only to hide the autosave indicator.
	/// </summary>
	public int autoSave;
	/// <summary>
	/// Shared by the autosave countdown and the indicator hide delay, so resetting it for one also
	/// restarts the other.
	/// </summary>
	public float autoSaveTimer;
	public Game_Settings_Script game_settings_script_link;
	public MenuScript main_menu;

	/// <summary>
	/// Property id for the shader's "_Color", looked up once and reused for every orbit line
	/// material that LoadPlanet tints.
	/// </summary>
	int shader_color_property_id;

	/// <summary>
	/// Header version of the file LoadGame is reading. LoadFlight reads it to decide whether the
	/// flight's archived flag is present in the stream.
	/// </summary>
	private int file_saveload_version;
	
	void Start(){

		// PropertyToID returns an int id, so the SetColor calls in LoadPlanet skip a string lookup
		// for each orbit line.
		shader_color_property_id = Shader.PropertyToID("_Color");

		// Exists is checked first so a fresh install with no stored tag keeps the empty default
		// instead of trying to load a missing key.
		if (ES2.Exists("UserSettings.txt?tag=last save game loaded")) {
			LastSaveGameLoaded = ES2.Load<string> ("UserSettings.txt?tag=last save game loaded");
		}


	}
	
	void Update(){
		// Waits, across frames, until the server component is enabled, initialized and connected,
		// because the server Steam ID handed to the client is only read after that point.
		if (ConnectToServer == true && Globals.networking_manager_ego.GetComponent<SteamServerScript> ().enabled == true) {
			if (Globals.networking_manager_ego.GetComponent<SteamServerScript> ().m_bInitialized == true && Globals.networking_manager_ego.GetComponent<SteamServerScript> ().m_bConnectedToSteam == true) {
				// Copies the server's Steam ID into the client before ConnectToServer, which is
				// called on the next line, so the client has a target to connect to.
				Globals.networking_manager_ego.GetComponent<SteamClientScript> ().steamIDGameServer = Globals.networking_manager_ego.GetComponent<SteamServerScript> ().GetServerSteamID ();
				Globals.networking_manager_ego.GetComponent<SteamClientScript> ().ConnectToServer ();
				// Clearing the flag makes the connection attempt happen once per request instead
				// of every frame.
				ConnectToServer = false;
			}
		}

		// Autosave runs only with a nonzero interval and a simulation present, since SaveGame and
		// the indicator both dereference simulation_master_script.
		if ((autoSave != 0)&&(simulation_master_script!=null)) {
			// Unscaled time keeps the autosave interval in real seconds regardless of the game's
			// time scale.
			autoSaveTimer +=Time.unscaledDeltaTime;
			// Example: with autoSave 300, the timer passes 300 after about five real minutes,
			// resets to 0 and writes an autosave with a name from GetAutoSaveName.
			if (autoSaveTimer >= autoSave) {
				autoSaveTimer = 0;
				SaveGame ("");
			}

			// SaveGame just showed the indicator and the timer was reset to 0, so the indicator
			// hides about 0.667 s after each autosave, using the same timer that counts toward the
			// next save.
			if (autoSaveTimer >= 0.667f){//40 / 60s
				if (simulation_master_script.gui_script_maingame_link.AutoSave.activeSelf == true){
					simulation_master_script.gui_script_maingame_link.AutoSave.SetActive (false);
				}
			}

		} else {
			// With autosaving off, a manual SaveGame still shows the indicator; this branch
			// advances the timer only while it is visible, hides it after 0.667 s and resets the
			// timer.
			if (simulation_master_script != null) {
				if (simulation_master_script.gui_script_maingame_link.AutoSave.activeSelf == true) {
					autoSaveTimer += Time.unscaledDeltaTime;

					if (autoSaveTimer >= 0.667f) {//40 / 60s
						autoSaveTimer = 0;
						simulation_master_script.gui_script_maingame_link.AutoSave.SetActive (false);
					}
				}
			}

		}

	}
	
	/// <summary>
	/// Rebuilds the load list: clears the old rows and dropdown, then adds one row and one dropdown
	/// option for each file in GameSaves/, with "New Game" fixed at dropdown index 0.
	/// </summary>
	public void GetSaveGamesToLoad(){

		// GetComponentsInChildren also returns GameSavesParent's own Transform and every nested
		// child, so the name check is what keeps the object named "Content" alive while all other
		// rows are destroyed.
		Transform[] GameSaveGameObjects = GameSavesParent.GetComponentsInChildren<Transform>();
		foreach (Transform GameSaveGameObject in GameSaveGameObjects) {
			if(GameSaveGameObject.gameObject.name!="Content"){
				Destroy(GameSaveGameObject.gameObject);
			}
		}		

		// The dropdown is reset and "New Game" is added first, so each save file's option index is
		// its position in the file list plus one.
		GameSaves.ClearOptions ();
		GameSaves.options.Add ((new TMP_Dropdown.OptionData ("New Game")));
		GameSaves.value = 0;
		GameSaves.captionText.text = "New Game";

		// Without the folder, only the "New Game" option remains and no rows are created.
		if (ES2.Exists("GameSaves/")) {
			string[] SaveGamesToLoad = ES2.GetFiles("GameSaves/");
			for (int x=0; x<SaveGamesToLoad.Length; x++) {
				// File names come back with ".txt"; stripping it gives the bare save name that
				// SelectGameToLoad, DeleteGameSave and CheckSaveExists expect.
				string saveG = SaveGamesToLoad [x].Replace (".txt", "");
				GameObject GameSave = Instantiate (GameSavePrefab);
				// After reparenting under the list container, scale, position and rotation are
				// reset so each row sits at the container's local origin with no leftover prefab
				// transform.
				GameSave.transform.SetParent (GameSavesParent.transform);
				GameSave.transform.localScale = new Vector3 (1, 1, 1);
				GameSave.transform.localPosition = new Vector3 (0, 0, 0);
				GameSave.transform.localEulerAngles = new Vector3 (0, 0, 0);
				GameSave.GetComponentInChildren<TextMeshProUGUI>().text = saveG;
				Button[] GameSaveButtons = GameSave.GetComponentsInChildren<Button>();
				// saveG is declared inside the loop body, so each lambda captures that iteration's
				// own name rather than the last one.
				GameSaveButtons[0].onClick.AddListener (() => SelectGameToLoad (saveG));
				// The local GameSave shadows the field of the same name; the lambda captures this
				// row's object so the delete button destroys its own row.
				GameSaveButtons[1].onClick.AddListener (() => DeleteGameSave (saveG, GameSave));
				
				// Added in file-list order, which matches LobbyLoad's SaveGamesToLoad[save - 1]
				// lookup as long as ES2.GetFiles returns the same order both times.
				GameSaves.options.Add ((new TMP_Dropdown.OptionData (saveG)));
			}
		}
	}	

	/// <summary>
	/// Removes a save file, its menu row and its dropdown option. The file is deleted before the UI
	/// changes, so the listing stays in step with what is on disk.
	/// </summary>
	public void DeleteGameSave(string save, GameObject button){
		ES2.Delete ("GameSaves/" + save + ".txt");
		Destroy (button);
		// Requiring an index above 0 skips the not-found result (-1) and never removes the "New
		// Game" option at index 0.
		int optionIndex = GameSaves.options.FindIndex (o => o.text == save);
		if (optionIndex > 0) {
			GameSaves.options.RemoveAt (optionIndex);
			GameSaves.RefreshShownValue ();
		}
	}

	/// <summary>
	/// Checks for an exact file name match of save + ".txt" among the names ES2.GetFiles returns
	/// for GameSaves/. Case and spelling must match exactly.
	/// </summary>
	bool CheckSaveExists(string save){
		string[] SaveGamesToLoad = ES2.GetFiles("GameSaves/");
		for (int x=0; x<SaveGamesToLoad.Length; x++) {
			if(save + ".txt" == SaveGamesToLoad[x]){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stores the chosen name, records it as the last save in UserSettings.txt, then starts loading
	/// the "main_game" scene. A name with no matching file does nothing.
	/// </summary>
	public void SelectGameToLoad (string save){
		if (CheckSaveExists(save) == true) {
			GameSave = save;

			LastSaveGameLoaded = GameSave;
			// The tag is written before the scene change so the choice is on disk even if the
			// scene load stops this object from running further.
			ES2.Save (LastSaveGameLoaded, "UserSettings.txt?tag=last save game loaded");

			LoadingScreenProBase.LoadScene ("main_game");
		}
	}

	/// <summary>
	/// Builds "&lt;company&gt;_&lt;date&gt;_AutoSave" from the local player's company name and the
	/// date shown in the main game UI, with "/" replaced by "_" so the date is usable inside a file
	/// name.
	/// </summary>
	string GetAutoSaveName(){
		string companyName = Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.companies [Globals.local_computer_company_id].company_name;
		string DateAsName = Globals.simulation_master.GetComponent<Simulation_Master> ().gui_script_maingame_link.date_ui_text.text.Replace("/","_");
		string saveName = companyName + "_" + DateAsName + "_AutoSave";
		int numberToAdd = 0;
		// Appends a counter until the name is free. Example: with company Nova and date text D, if
		// Nova_D_AutoSave.txt and Nova_D_AutoSave_1.txt exist, the loop tries _1, then _2, and
		// returns Nova_D_AutoSave_2.
		while (ES2.Exists ("GameSaves/" + saveName + ".txt")) {
			numberToAdd++;
			saveName = companyName + "_" + DateAsName + "_AutoSave_" + numberToAdd;
		}
		return saveName;
	}

	/// <summary>
	/// Writes the whole game. An empty name selects an autosave name. Every Write below must be
	/// mirrored by a Read of the same type and order in LoadGame and its helpers, and each list is
	/// written as a count followed by its records.
	/// </summary>
	public void SaveGame(string save){

		// Update passes "" for autosaves; any other string is used as given and overwrites an
		// existing file of that name.
		if (save == "") {
			GameSave = GetAutoSaveName();//using as temp value
		} else {
			GameSave = save;
		}

		// The name being written becomes the last save game, both in memory and in
		// UserSettings.txt, before the file itself is written.
		LastSaveGameLoaded = GameSave;
		ES2.Save (LastSaveGameLoaded, "UserSettings.txt?tag=last save game loaded");
		
		// Shows the save indicator; Update hides it about 0.667 s later whether or not autosaving
		// is on.
		simulation_master_script.gui_script_maingame_link.AutoSave.SetActive (true);

		// The using block disposes the writer even if a Write throws partway through the file.
		using (ES2Writer saveConfig = ES2Writer.Create("GameSaves/" + GameSave + ".txt")) {

			// Header version; SaveGameFileIsValid accepts 102 and 103 for LoadGame, while
			// LobbyLoad accepts only 103.
			saveConfig.Write (103);

			// Company setup goes right after the version, since LobbyLoad reads only the version
			// and this block, then stops.
			SaveCompanyData (saveConfig);
			
			int gameMode = simulation_master_script.game_mode;
			if (gameMode == 3) {
				gameMode = 2;//fix the singleplayer testing value back to gameplay
			}
			// LoadGame reads the mode into a local value, then reads is_predefined_game next, so
			// these two values keep this order.
			saveConfig.Write (gameMode);
			saveConfig.Write (simulation_master_script.is_predefined_game);
			
			// Date fields and the time counter are restored straight into the simulation; the
			// speed setting is passed to UpdateGameSpeed on load.
			saveConfig.Write (simulation_master_script.current_date);
			saveConfig.Write (simulation_master_script.current_day);
			saveConfig.Write (simulation_master_script.current_month);
			saveConfig.Write (simulation_master_script.current_year);
			saveConfig.Write (simulation_master_script.simulation_time_counter);
			saveConfig.Write (simulation_master_script.game_speed_setting);

			// Written as many times as the array has entries, with no count; LoadGame reads
			// exactly eight floats, so this array needs eight entries for the stream to stay
			// aligned.
			foreach (float rep in simulation_master_script.galactic_company_reputations) {
				saveConfig.Write (rep);
			}

			saveConfig.Write (Globals.earth_celestial_object_id);

			// Companies come before all world objects because LoadShip, LoadSpaceport and LoadAI
			// index the companies list while they load.
			saveConfig.Write (simulation_master_script.company_manager_link.companies.Count);
			for (int i = 0; i < simulation_master_script.company_manager_link.companies.Count; i++) {
				SaveCompany (simulation_master_script.company_manager_link.companies [i], saveConfig);
			}
			
			// Stars are counted in a first pass because the reader needs the count before the
			// records; the second pass writes them in list order.
			int totalStars = 0;
			for (int i = 0; i < simulation_master_script.celestial_object_link.celestial_objects.Count; i++) {
				if(simulation_master_script.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star){
					totalStars++;
				}
			}
			saveConfig.Write (totalStars);
			// Stars are written before planets because LoadPlanet finds each planet's parent by
			// ID, and that parent must already be loaded.
			for (int i = 0; i < simulation_master_script.celestial_object_link.celestial_objects.Count; i++) {
				if(simulation_master_script.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star){
					SaveStar(((Star)(simulation_master_script.celestial_object_link.celestial_objects[i])) , saveConfig);
				}
			}
			
			int totalPlanets = 0;
			for (int i = 0; i < simulation_master_script.celestial_object_link.celestial_objects.Count; i++) {
				if(simulation_master_script.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid){
					totalPlanets++;
				}
			}
			saveConfig.Write (totalPlanets);
			for (int i = 0; i < simulation_master_script.celestial_object_link.celestial_objects.Count; i++) {
				if(simulation_master_script.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid){
					SavePlanet(((Planetoid)(simulation_master_script.celestial_object_link.celestial_objects[i])) , saveConfig);
				}
			}

			// GetComponentsInChildren, without the includeInactive argument, returns active
			// objects at any depth under the simulation master, itself included. Both the counting
			// pass and the writing pass use this same array, so the count always matches the
			// records.
			Transform[] galaxyDustObjects = Globals.simulation_master.GetComponentsInChildren<Transform>();
			int allNebulaObjects = 0;
			foreach (Transform galaxyDustObject in galaxyDustObjects) {
				if (galaxyDustObject.gameObject.layer == 8) {//galaxy dust layer
					allNebulaObjects++;
				}
			}
			saveConfig.Write (allNebulaObjects);
			foreach (Transform galaxyDustObject in galaxyDustObjects) {
				if (galaxyDustObject.gameObject.layer == 8) {//galaxy dust layer
					SaveDust (galaxyDustObject, saveConfig);
				}
			}

			// Ships are written before spaceports because LoadSpaceport reparents docked ships by
			// their index in the starships list.
			saveConfig.Write (simulation_master_script.starship_manager_link.starships.Count);
			for (int i = 0; i < simulation_master_script.starship_manager_link.starships.Count; i++) {
				SaveShip (simulation_master_script.starship_manager_link.starships [i], saveConfig);
			}

			// Spaceports come after planets, since LoadSpaceport parents each port to its host in
			// the celestial object list.
			saveConfig.Write (simulation_master_script.spaceport_manager_link.spaceports.Count);
			for (int i = 0; i < simulation_master_script.spaceport_manager_link.spaceports.Count; i++) {
				SaveSpaceport (simulation_master_script.spaceport_manager_link.spaceports [i], saveConfig);
			}

			// Flights follow ships and spaceports; each flight stores ship and port IDs, not
			// object references.
			saveConfig.Write (simulation_master_script.flight_manager_link.flights.Count);
			for (int i = 0; i < simulation_master_script.flight_manager_link.flights.Count; i++) {
				SaveFlight (simulation_master_script.flight_manager_link.flights [i], saveConfig);
			}
			
			// Utility ships are rebuilt through SpawnUtilityShip on load, so this block stores
			// only spawn inputs and motion values.
			saveConfig.Write (simulation_master_script.starship_manager_link.active_utility_ships.Count);
			for (int i = 0; i < simulation_master_script.starship_manager_link.active_utility_ships.Count; i++) {
				SaveUtilityShip (simulation_master_script.starship_manager_link.active_utility_ships [i], saveConfig);
			}

			saveConfig.Write (simulation_master_script.passenger_manager_link.passengers.Count);
			for (int i = 0; i < simulation_master_script.passenger_manager_link.passengers.Count; i++) {
				SavePassenger (simulation_master_script.passenger_manager_link.passengers [i], saveConfig);
			}

			// AI blocks come after companies because LoadAI names each AI object from its
			// company's entry.
			saveConfig.Write (simulation_master_script.ai_manager_link.ai_list.Count);
			for (int i = 0; i < simulation_master_script.ai_manager_link.ai_list.Count; i++) {
				SaveAI (simulation_master_script.ai_manager_link.ai_list [i], saveConfig);
			}
			
			// Subsidies are written last; LoadSubsidies looks up the affected planetoid, so every
			// planetoid must be loaded by then.
			saveConfig.Write (simulation_master_script.conditions_and_subsidies_link.conditions_and_subsidies.Count);
			for (int i = 0; i < simulation_master_script.conditions_and_subsidies_link.conditions_and_subsidies.Count; i++) {
				SaveSubsidies (simulation_master_script.conditions_and_subsidies_link.conditions_and_subsidies [i], saveConfig);
			}

			saveConfig.Save (false);
		}
	}
	
	/// <summary>
	/// Writes one star. The class is first because LoadStar picks the prefab from it before reading
	/// anything else.
	/// </summary>
	private void SaveStar(Star star, ES2Writer b) {
		b.Write (star.star_class);
		b.Write (star.gameObject.transform.position.x);
		b.Write (star.gameObject.transform.position.y);
		b.Write (star.gameObject.transform.position.z);
		
		b.Write (star.celestial_object_id);
		b.Write (star.population_of_star_system);
		b.Write (star.name);
		
		// Reputations carry a length prefix here, unlike the global reputations, so LoadStar sizes
		// the array from the file.
		b.Write (star.system_company_reputations.Length);
		foreach(float rep in star.system_company_reputations){
			b.Write (rep);
		}
		
		b.Write (star.cargo_food_system_price_multiplier);
		b.Write (star.cargo_rare_raw_resources_system_price_multiplier);
		b.Write (star.cargo_consumer_goods_system_price_multiplier);
		b.Write (star.cargo_machinery_system_price_multiplier);
		b.Write (star.cargo_raw_materials_system_price_multiplier);
		b.Write (star.cargo_water_system_price_multiplier);
		b.Write (star.cargo_dilithium_crystals_system_price_multiplier);
		
		b.Write (star.system_food_production);
		b.Write (star.system_rare_raw_resources_production);
		b.Write (star.system_consumer_goods_production);
		b.Write (star.system_machinery_production);
		b.Write (star.system_raw_resources_production);
		b.Write (star.system_water_production);
		b.Write (star.system_dilithium_crystals_production);
		b.Write (star.system_dilithium_fuel_production);
		
		b.Write (star.system_food_usage);
		b.Write (star.system_rare_raw_resources_usage);
		b.Write (star.system_consumer_goods_usage);
		b.Write (star.system_machinery_usage);
		b.Write (star.system_raw_resources_usage);
		b.Write (star.system_water_usage);
		b.Write (star.system_dilithium_crystals_usage);
		
		// ToHtmlStringRGBA gives eight hex digits with no "#", so every color load in this class
		// prepends "#" before TryParseHtmlString.
		string starColor = ColorUtility.ToHtmlStringRGBA(star.system_original_color);//convert color to hex
		b.Write (starColor);

		// Security level is the last field; LoadStar reads it after restoring the color.
		b.Write (star.system_security_level);
	}

	 /// <summary>
	 /// Writes one planetoid. The first three fields and the name, orbit and ring values are read
	 /// before the object exists, because LoadPlanet needs them to pick a prefab, a parent and a
	 /// spawn setup.
	 /// </summary>
	 void SavePlanet(Planetoid planet, ES2Writer b) {
		b.Write (planet.celestial_object_id);
		b.Write (planet.planetoid_type);
		b.Write (planet.parent_celestial_id);
		b.Write (planet.name);
		
		b.Write (planet.orbiting_distance);
		b.Write (planet.spawned_radius);
		b.Write (planet.orbiting_speed);
		b.Write (planet.rotation_speed);
		b.Write (planet.ring_type);

		//position and rotation basically
		b.Write (planet.gameObject.transform.position.x);
		b.Write (planet.gameObject.transform.position.y);
		b.Write (planet.gameObject.transform.position.z);		
		b.Write (planet.gameObject.transform.eulerAngles.y);
			
		b.Write (planet.habitibility);
		b.Write (planet.tourism_demand_base);
		b.Write (planet.raw_materials_availability);
		b.Write (planet.rare_resources_availability);
		b.Write (planet.water_availability);
		b.Write (planet.dilithium_crystal_availability);
		b.Write (planet.population);
		b.Write (planet.machinery_amount);
		
		b.Write (planet.development);
		b.Write (planet.food_demand_supply);
		b.Write (planet.water_demand_supply);
		b.Write (planet.refugee_supply);
		b.Write (planet.people_who_die_every_week);
		b.Write (planet.population_growth_through_births);
		
		b.Write (planet.goods_demand_supply);
		b.Write (planet.raw_materials_demand_supply);
		b.Write (planet.rare_resources_demand_supply);
		b.Write (planet.machinery_demand_supply);
		b.Write (planet.dilithium_crystal_demand_supply);
		b.Write (planet.dilithium_fuel_supply);
		
		b.Write (planet.tourist_demand);
		b.Write (planet.tourist_supply);
		b.Write (planet.business_demand);
		b.Write (planet.business_supply);
		b.Write (planet.colonist_demand);
		b.Write (planet.colonist_supply);
		
		b.Write (planet.visible_food_demand_supply);
		b.Write (planet.visible_water_demand_supply);
		b.Write (planet.visible_consumer_goods_demand_supply);
		b.Write (planet.visible_raw_materials_demand_supply);
		b.Write (planet.visible_rare_resources_demand_supply);
		b.Write (planet.visible_machinery_demand_supply);
		
		b.Write (planet.visible_tourist_demand);
		b.Write (planet.visible_tourist_supply);
		b.Write (planet.visible_business_demand);
		b.Write (planet.visible_business_supply);
		b.Write (planet.visible_colonist_demand);
		b.Write (planet.visible_colonist_supply);
		b.Write (planet.visible_refugee_supply);//10	
		b.Write (planet.visible_dilithium_crystal_demand_supply);
		b.Write (planet.visible_dilithium_fuel_supply);
		
		b.Write (planet.water_weekly_usage);
		b.Write (planet.dilithium_crystal_weekly_usage);
		b.Write (planet.dilithium_fuel_weekly_usage);
		b.Write (planet.food_weekly_usage);
		b.Write (planet.raw_materials_weekly_usage);
		b.Write (planet.consumer_goods_weekly_usage);
		b.Write (planet.rare_resources_weekly_usage);
		
		b.Write (planet.water_weekly_production);
		b.Write (planet.dilithium_crystal_weekly_production);
		b.Write (planet.dilithium_fuel_weekly_production);
		b.Write (planet.food_weekly_production);
		b.Write (planet.raw_materials_weekly_production);
		b.Write (planet.consumer_goods_weekly_production);
		b.Write (planet.rare_resources_weekly_production);
		b.Write (planet.machinery_weekly_production);
		b.Write (planet.machinery_weekly_possible_production);

		// Each reputation tracker gets its own length prefix, so planets may carry arrays of
		// different sizes.
		b.Write (planet.local_company_reputation.Length);	
		foreach (float rep in planet.local_company_reputation)
			b.Write (rep);
		b.Write (planet.local_company_reputation_tracker.Length);		
		foreach (float rep in planet.local_company_reputation_tracker)
			b.Write (rep);
		b.Write (planet.local_company_passenger_delivery_tracker.Length);		
		foreach (float rep in planet.local_company_passenger_delivery_tracker)
			b.Write (rep);

		b.Write (planet.spaceport_id);
		b.Write (planet.local_fuel_cost);// 10
		b.Write (planet.food_storage);
		b.Write (planet.water_storage);
		b.Write (planet.dilithium_crystal_storage);
		b.Write (planet.dilithium_fuel_storage);
		b.Write (planet.raw_material_storage);
		b.Write (planet.consumer_goods_storage);
		b.Write (planet.rare_raw_materials_storage);
		b.Write (planet.refugees_storage);
		b.Write (planet.machinery_storage);
		
		// Waiting passengers are stored as int IDs, count first; on load they are appended to the
		// planet's waiting list.
		int totPassengersWaiting = planet.passengers_waiting.Count;
		b.Write (totPassengersWaiting);
		foreach (int passenger in planet.passengers_waiting) {
			b.Write(passenger);
		}

		string planetColor = ColorUtility.ToHtmlStringRGBA(planet.planetoid_original_color);//convert color to hex
		b.Write (planetColor);
		
		b.Write (planet.food_production_curve);
		b.Write (planet.food_planetoid_size_influence);
		
		// Each building stores its ID, type, owner, host planetoid and the local Euler angles that
		// place it on the surface; LoadPlanet rebuilds it from a shared prefab.
		b.Write (planet.surface_buildings.Count);
		foreach (Surface_Building building in planet.surface_buildings) {
			b.Write (building.surface_building_id);
			// The enum goes out as an int and is cast back to Constants.surface_building_type on
			// load.
			b.Write ((int)building.surface_building_type);
			b.Write (building.owning_company);
			b.Write (building.planetoid_on);
			b.Write (building.angle_from_center_of_planet.x);
			b.Write (building.angle_from_center_of_planet.y);
			b.Write (building.angle_from_center_of_planet.z);
		}
	}
	
	/// <summary>
	/// Writes one spaceport. Gate data and the 8-by-13 hangar grid carry no counts, so the loader
	/// relies on the prefab having the same gate list and on fixed array sizes.
	/// </summary>
	private void SaveSpaceport(Spaceport spaceport, ES2Writer b){
		
		b.Write(spaceport.spaceport_id);
		b.Write(spaceport.spaceport_type);
		b.Write(spaceport.planetoid_id_of_host);
		
		b.Write(spaceport.colony_founded_by_which_company);
		b.Write(spaceport.colony_founded_date);

		// One owner and one occupant per gate, in the prefab's gate order; LoadSpaceport walks the
		// new instance's gates in that same order.
		foreach (Spaceport_Gate gate in spaceport.spaceport_gates) {
			b.Write(gate.owning_company);
			b.Write(gate.occupied_by_starship);
		}

		// Per gate: two floats, then 13 hangar ints. Over 8 gates that is 16 floats and 104 ints,
		// in exactly this interleaved order.
		for (int j = 0; j < 8; j ++) {
			b.Write(spaceport.per_gate_monthly_cost[j]);
			b.Write(spaceport.gate_initial_buy_cost[j]);
			
			for(int m =0; m<13; m++){
				b.Write(spaceport.spaceport_hangars[j,m]);
			}
		}

		// The routing table is variable length, so it is the one spaceport list with a count.
		b.Write(spaceport.passenger_routing_table.Count);
		foreach (Spaceport.class_passenger_routing_table_entry passenger_routing in spaceport.passenger_routing_table) {
			b.Write(passenger_routing.final_destination_planetoid_id);
			b.Write(passenger_routing.directly_connected_planetoid_to_reach_this_destination);
			b.Write(passenger_routing.weight_of_route);
			b.Write(passenger_routing.lowest_fare);
			b.Write(passenger_routing.highest_luxury);
		}
	}
	
	/// <summary>
	/// Writes one company: identity, color as hex, Steam owner ID as ulong, finances, then counted
	/// lists of loans, ledger entries and monthly history.
	/// </summary>
	private void SaveCompany(Company company, ES2Writer b){
		b.Write(company.company_id);
		b.Write((int) (company.controller_type));
		b.Write(company.company_name);
		b.Write((int)company.difficulty);
		string companyColor = ColorUtility.ToHtmlStringRGBA(company.company_color);//convert color to hex
		b.Write(companyColor);
		// CSteamID is cast to ulong for writing; LoadCompany casts the ulong back to CSteamID.
		b.Write((ulong)company.company_owner_steam_id);

		b.Write(company.cash);
		b.Write(company.credit_rating);
		
		b.Write(company.is_archived);
		b.Write(company.is_eliminated);
		
		b.Write(company.in_danger_of_default);
		b.Write(company.loans.Count);
		foreach (Company.class_loans loan in company.loans) {
			b.Write(loan.loan_type);
			b.Write(loan.origination_id);
			b.Write(loan.loan_principle);
			b.Write(loan.loan_max_principle);
			b.Write(loan.loan_interest_rate);
			b.Write(loan.payment_months_remaining);
			b.Write(loan.can_be_called_early);
		}
		
		b.Write(company.company_ledger.Count);
		foreach (Company.class_company_ledger ledger_entry in company.company_ledger) {
			b.Write(ledger_entry.ledger_entry_id);
			b.Write((int) (ledger_entry.entry_reason));
			b.Write(ledger_entry.credit_debit_value);
			b.Write(ledger_entry.associated_starship_id);
			b.Write(ledger_entry.associated_spaceport_id);
			b.Write(ledger_entry.associated_route_id);
			b.Write((int) (ledger_entry.associated_cargo_type));
			b.Write(ledger_entry.associated_uservalue);
			b.Write(ledger_entry.which_date);
			b.Write(ledger_entry.which_day);
			b.Write(ledger_entry.which_month);
			b.Write(ledger_entry.which_year);
		}
		
		b.Write(company.financial_history.Count);
		foreach (Company.class_financial_history month_history in company.financial_history) {
			b.Write(month_history.which_year);
			b.Write(month_history.which_month);
			b.Write(month_history.cash_on_hand);
			b.Write(month_history.net_worth);
			b.Write(month_history.months_revenue);
			b.Write(month_history.months_expenses);
			b.Write(month_history.months_profits);
			b.Write(month_history.outstanding_loan_balance);
			b.Write(month_history.current_credit_rating);
		}
	}

	/// <summary>
	/// Writes one flight. Ticket prices and cargo rules per stop are written without counts, so
	/// they match the fixed array lengths a new class_flight_stops creates on load.
	/// </summary>
	private void SaveFlight(Flight_Manager.class_flights flight, ES2Writer b){
		b.Write (flight.flight_id);
		b.Write (flight.owning_company_id);
		b.Write (flight.company_flight_id);
		b.Write (flight.flight_name);
		// The archived flag belongs to the 103 layout; LoadFlight skips reading it for 102 files.
		b.Write (flight.flight_is_archived);
		
		b.Write(flight.ships_assigned_to_this_flight.Count);
		foreach(int s in flight.ships_assigned_to_this_flight){
			b.Write(s);
		}

		b.Write(flight.planetoid_stops_for_this_flight.Count);
		foreach (Flight_Manager.class_flight_stops stop in flight.planetoid_stops_for_this_flight) {

			b.Write(stop.which_planetoid_id);
			b.Write(stop.which_starport_id);
			
			foreach(float ticketPrice in stop.slot_ticket_prices_for_this_destination){
				b.Write(ticketPrice);
			}
			
			b.Write((int) (stop.stop_status));
			
			foreach(Constants.cargo_pickup_rules cargo_pickup in stop.cargo_pickup_rules){
				b.Write((int) (cargo_pickup));
			}
			
			foreach(Constants.cargo_delivery_rules cargo_delivery in stop.cargo_delivery_rules){
				b.Write((int) (cargo_delivery));
			}
		}
	}

	/// <summary>
	/// Writes one starship: identity, transform, route state, condition, cargo and seating slots,
	/// trip values, motion values of its moving script, and four active/enabled flags at the end.
	/// </summary>
	private void SaveShip(Starship ship, ES2Writer b){

		b.Write(ship.spaceship_id);
		b.Write(ship.spaceship_type);
		b.Write(ship.is_archived);

		b.Write(ship.gameObject.transform.position.x);
		b.Write(ship.gameObject.transform.position.y);
		b.Write(ship.gameObject.transform.position.z);
		
		// All three Euler angles are stored for ships, unlike planets, since ships can face any
		// direction.
		b.Write(ship.gameObject.transform.eulerAngles.x);
		b.Write(ship.gameObject.transform.eulerAngles.y);
		b.Write(ship.gameObject.transform.eulerAngles.z);
		
		b.Write(ship.spaceship_name);
		
		b.Write(ship.owning_company);
		
		b.Write(ship.flight_assigned_to);
		
		b.Write(ship.current_stop_index_in_flight);
		b.Write(ship.current_origin_planetoid);
		b.Write(ship.current_destination_planetoid);
		
		b.Write(ship.delivered_date);
		
		b.Write(ship.disrepair_percentage);
		b.Write(ship.deterioration_percentage);
		b.Write((int) (ship.ship_status));
		
		b.Write(ship.unavailable_planetoid_id_location);
		b.Write(ship.unavailable_completion_date);
		
		// The base scale and the interstellar scale-up flag are stored together so the reloaded
		// ship knows which scale it currently has.
		b.Write(ship.starship_local_scale_base.x);
		b.Write(ship.starship_local_scale_base.y);
		b.Write(ship.starship_local_scale_base.z);
		b.Write(ship.starship_scaled_up_for_interstellar_travel);
		
		b.Write((int) (ship.visibility_flag));
		
		// Each cargo slot writes its size, then the array length, then each cargo type as int;
		// LoadShip sizes its arrays from the stored length.
		b.Write(ship.cargo_slot_type_1_size);
		b.Write(ship.slot_type_1_containing.Length);
		foreach(Constants.cargo_type cargo in ship.slot_type_1_containing){
			b.Write((int) (cargo));
		}
		b.Write(ship.cargo_slot_type_2_size);
		b.Write(ship.slot_type_2_containing.Length);
		foreach(Constants.cargo_type cargo in ship.slot_type_2_containing){
			b.Write((int) (cargo));
		}
		b.Write(ship.cargo_slot_type_3_size);
		b.Write(ship.slot_type_3_containing.Length);
		foreach(Constants.cargo_type cargo in ship.slot_type_3_containing){
			b.Write((int) (cargo));
		}
		b.Write(ship.cargo_slot_type_4_size);
		b.Write(ship.slot_type_4_containing.Length);
		foreach(Constants.cargo_type cargo in ship.slot_type_4_containing){
			b.Write((int) (cargo));
		}
		
		b.Write(ship.seating_slot_type_5_size);
		b.Write(ship.slot_type_5_passengers.Length);
		foreach(int pass in ship.slot_type_5_passengers){
			b.Write(pass);
		}
		b.Write(ship.seating_slot_type_6_size);
		b.Write(ship.slot_type_6_passengers.Length);
		foreach(int pass in ship.slot_type_6_passengers){
			b.Write(pass);
		}
		b.Write(ship.seating_slot_type_7_size);
		b.Write(ship.slot_type_7_passengers.Length);
		foreach(int pass in ship.slot_type_7_passengers){
			b.Write(pass);
		}
		
		b.Write(ship.seating_type_5_service_cost);
		b.Write(ship.seating_type_6_service_cost);
		b.Write(ship.seating_type_7_service_cost);
		
		b.Write(ship.departing_location.x);
		b.Write(ship.departing_location.y);
		b.Write(ship.departing_location.z);
		b.Write(ship.most_recent_departing_or_arriving_day);
		
		b.Write(ship.days_of_acceleration);
		
		b.Write(ship.fuel_used_this_trip);
		b.Write(ship.interstellar_fuel_used_this_trip);
		
		b.Write(ship.is_orbiting);
		b.Write(ship.inside_which_star_system);
		
		// Values of the moving starship script, so a ship loaded mid-flight resumes from the same
		// acceleration and intercept state.
		b.Write(ship.moving_starship_script_link.base_move_rate);
		b.Write(ship.moving_starship_script_link.acceleration_completed);// 10
		b.Write(ship.moving_starship_script_link.current_destination_position.x);
		b.Write(ship.moving_starship_script_link.current_destination_position.y);
		b.Write(ship.moving_starship_script_link.current_destination_position.z);
		
		b.Write(ship.moving_starship_script_link.intercept_speed);
		b.Write(ship.moving_starship_script_link.intercept_time);

		// Active states of the render object, the icon's parent, the camera-scaling component and
		// the ship object, read back in this order at the end of LoadShip.
		b.Write(ship.starship_render_object.activeSelf);
		b.Write(ship.starship_icon_object.transform.parent.gameObject.activeSelf);
		b.Write(ship.starship_render_object.GetComponent<ScaleRelativeToCamera>().enabled);
		b.Write(ship.gameObject.activeSelf);
	}
	
	/// <summary>
	/// Writes one active utility ship: owner, type, targets, origin, move rates, location,
	/// interstellar phase and current target location.
	/// </summary>
	private void SaveUtilityShip(Starship_Manager.class_active_utility_ships utility_ship, ES2Writer b){
		b.Write(utility_ship.utility_ship_owning_company);
		b.Write((int) (utility_ship.utility_ship_type));
		
		b.Write(utility_ship.utility_ship_planetoid_target);
		b.Write(utility_ship.utility_ship_starship_target);
		
		b.Write(utility_ship.origin_planetoid_id);
		b.Write(utility_ship.origin_surface_building_id);
		
		b.Write(utility_ship.base_move_rate_interstellar);
		b.Write(utility_ship.base_move_rate_intrasystem);
		
		b.Write(utility_ship.utility_ship_location.x);
		b.Write(utility_ship.utility_ship_location.y);
		b.Write(utility_ship.utility_ship_location.z);
		
		b.Write((int) (utility_ship.interstellar_flight_process));
		
		b.Write(utility_ship.current_target_destination_location.x);
		b.Write(utility_ship.current_target_destination_location.y);
		b.Write(utility_ship.current_target_destination_location.z);
	}

	/// <summary>
	/// Writes one passenger record of nine plain values; LoadPassenger appends them in the same
	/// order.
	/// </summary>
	private void SavePassenger(Passenger_Manager.class_passenger passenger, ES2Writer b){
		b.Write(passenger.passenger_id);
		b.Write(passenger.passenger_is_active);
		b.Write((int) passenger.which_passenger_type);
		b.Write(passenger.home_planetoid_id);
		b.Write(passenger.next_hop_planetoid_id);
		b.Write(passenger.final_destination_planetoid_id);
		b.Write(passenger.waiting_start_day);
		b.Write(passenger.desired_luxury_level);
		b.Write(passenger.willing_to_pay_limit);
	}

	/// <summary>
	/// Writes one AI: company ID, difficulty, motivation, then counted lists of bases, actions,
	/// flights and ships, then opportunities.
	/// </summary>
	private void SaveAI(AI ai, ES2Writer b){

		b.Write(ai.company_id);
		b.Write((int) ai.difficulty);
		b.Write((int) ai.motivation_type);

		b.Write(ai.bases.Count);
		for (int i = 0; i < ai.bases.Count; i++) {
			b.Write(ai.bases[i].spaceport_id);
			b.Write(ai.bases[i].planet_id);

			b.Write(ai.bases[i].gates_owned.Count);
			for (int j = 0; j < ai.bases[i].gates_owned.Count; j++) {
				b.Write(ai.bases[i].gates_owned[j]);
			}
		}

		b.Write(ai.actions.Count);
		for (int i = 0; i < ai.actions.Count; i++) {
			b.Write((int) ai.actions[i].action_type);
			b.Write(ai.actions[i].ids.Count);
			for (int j = 0; j < ai.actions[i].ids.Count; j++) {
				b.Write(ai.actions[i].ids[j]);
			}
		}

		b.Write(ai.flights.Count);
		for (int i = 0; i < ai.flights.Count; i++) {
			b.Write(ai.flights[i].flight_id);
			b.Write(ai.flights[i].origin_planet_id);
			b.Write(ai.flights[i].destination_planet_id);
			b.Write(ai.flights[i].score);
			b.Write(ai.flights[i].distance);
			b.Write(ai.flights[i].ai_cargo_types.Count);
			foreach (Constants.cargo_type cargo_type in ai.flights[i].ai_cargo_types) {
				b.Write((int) cargo_type);
			}
			b.Write(ai.flights[i].profit);
			b.Write(ai.flights[i].ships_assigned_to_this_flight);
			b.Write(ai.flights[i].flight_changed_recently_cooldown);
		}

		b.Write(ai.ships.Count);
		for (int i = 0; i < ai.ships.Count; i++) {
			b.Write(ai.ships[i].ship_id);
			b.Write(ai.ships[i].ai_cargo_types.Count);
			foreach (Constants.cargo_type cargo_type in ai.ships[i].ai_cargo_types) {
				b.Write((int) cargo_type);
			}
			b.Write(ai.ships[i].flight_id);
		}

		b.Write(ai.opportunities.Count);
		for (int i = 0; i < ai.opportunities.Count; i++) {
			b.Write(ai.opportunities[i].origin_planet_id);
			b.Write(ai.opportunities[i].destination_planet_id);
			b.Write(ai.opportunities[i].score);

			// Scores go out without a count; LoadAI reads exactly 12, so each opportunity's scores
			// array must hold 12 values.
			foreach (float demand_value in ai.opportunities[i].scores) {
				b.Write(demand_value);
			}

			b.Write(ai.opportunities[i].distance);
		}
	}

	/// <summary>
	/// Writes the eight company setup slots and three human player settings. LoadCompanyData and
	/// LobbyLoadCompanyData both read this exact layout.
	/// </summary>
	private void SaveCompanyData(ES2Writer b){
		for (int i = 0; i < 8; i++) {
			// Exactly eight slots are written no matter how many companies are in play, so both
			// readers can loop a fixed eight times.
			b.Write((int) Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].controller_type);
			b.Write(Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].company_name);
			b.Write((int)Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].difficulty);
			string companyColor = ColorUtility.ToHtmlStringRGBA(Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].company_color);//convert color to hex
			b.Write(companyColor);
			b.Write((ulong)Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].owner);
		}
		b.Write((int) Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.player_difficulty);
		b.Write(Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.humans_starting_cash);
		b.Write(Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.humans_starting_loan);
	}

	/// <summary>
	/// Writes a dust object's name and world transform. The name includes the "(Clone)" suffix
	/// Unity adds to instantiated prefabs, and LoadDust picks the prefab from that exact string.
	/// </summary>
	private void SaveDust(Transform dust, ES2Writer b){
		b.Write(dust.name);
		b.Write(dust.gameObject.transform.position.x);
		b.Write(dust.gameObject.transform.position.y);
		b.Write(dust.gameObject.transform.position.z);
		
		b.Write(dust.gameObject.transform.eulerAngles.x);
		b.Write(dust.gameObject.transform.eulerAngles.y);
		b.Write(dust.gameObject.transform.eulerAngles.z);
	}

	/// <summary>
	/// Writes one condition or subsidy record, including its tooltip and news text, so loading
	/// restores it without regenerating text.
	/// </summary>
	void SaveSubsidies(Conditions_And_Subsidies_Script.class_conditions_and_subsidies new_subsidies, ES2Writer b ){
		b.Write(new_subsidies.condition_and_subsidy_type);
		b.Write(new_subsidies.which_delivery_planetoid_affected);
		b.Write((int) new_subsidies.which_cargo_type_affecting);
		
		b.Write(new_subsidies.increased_production);
		b.Write(new_subsidies.increased_consumption);
		
		b.Write(new_subsidies.cash_reward_per_delivered_unit);
		b.Write(new_subsidies.reputation_reward_per_delivered_unit);
		
		b.Write(new_subsidies.reputation_gained_with_what_planet);
		
		b.Write(new_subsidies.expires_on_date);
		b.Write(new_subsidies.expiration_logic_function);
		
		b.Write(new_subsidies.tooltip_text);
		b.Write(new_subsidies.news_text);
	}

	/// <summary>
	/// Only header versions 102 and 103 pass; any other value makes LoadGame show an error and read
	/// nothing more.
	/// </summary>
	public bool SaveGameFileIsValid(int loaded_saveload_version){
		if (loaded_saveload_version == 102 || loaded_saveload_version == 103) {
			return (true);
		} else {
			return(false);
		}
	}
	
	/// <summary>
	/// Reads a save written by SaveGame and rebuilds the world into the current simulation. Blocks
	/// are read in the written order; companies, stars and planets come before the objects that
	/// reference them.
	/// </summary>
	public void LoadGame(string game_to_load){
		
		using (ES2Reader LoadConfig = ES2Reader.Create("GameSaves/" + game_to_load + ".txt")) {
			
			//make sure the saverestore is matching the version requirements first...

			file_saveload_version = LoadConfig.Read<int> ();
			
			// The header was just read into file_saveload_version, which LoadFlight checks later
			// for the 102 layout.
			if (SaveGameFileIsValid (file_saveload_version)) {
				
				// Restores setup slots first, mirroring SaveCompanyData, and marks the colors in
				// use as unavailable.
				LoadCompanyData (LoadConfig);
				
				int gameModeToLoad = LoadConfig.Read<int> ();
				simulation_master_script.is_predefined_game = LoadConfig.Read<bool> ();
				
				simulation_master_script.current_date = LoadConfig.Read<int> ();
				simulation_master_script.current_day = LoadConfig.Read<int> ();
				simulation_master_script.current_month = LoadConfig.Read<int> ();
				simulation_master_script.current_year = LoadConfig.Read<int> ();
				simulation_master_script.simulation_time_counter = LoadConfig.Read<float> ();
				// Going through UpdateGameSpeed applies the saved speed rather than only storing
				// the value.
				simulation_master_script.UpdateGameSpeed (LoadConfig.Read<int> ());//make sure the time is running correctly with the right button popin and out...

				// A new eight-entry array is filled by reading eight floats, matching the
				// unprefixed reputation block SaveGame writes.
				simulation_master_script.galactic_company_reputations = new float[8];
				for (int i = 0; i < simulation_master_script.galactic_company_reputations.Length; i ++) {			
					simulation_master_script.galactic_company_reputations [i] = LoadConfig.Read<float> ();
				}

				// LoadPlanet overwrites this value when it loads a planet named "Earth", so the
				// final ID can come from the planet block.
				Globals.earth_celestial_object_id = LoadConfig.Read<int> ();

				// Each LoadCompany appends to the companies list, so company positions follow the
				// order they were saved in.
				int companies_to_load = LoadConfig.Read<int> ();
				for (int i = 0; i < companies_to_load; i++) {
					LoadCompany (LoadConfig);
				}

				int stars_to_load = LoadConfig.Read<int> ();
				for (int i = 0; i < stars_to_load; i++) {
					LoadStar (LoadConfig);
				}
				
				int planets_to_load = LoadConfig.Read<int> ();
				for (int i = 0; i < planets_to_load; i++) {
					LoadPlanet (LoadConfig);
				}

				int nebularCloudsToLoad = LoadConfig.Read<int> ();
				for (int i = 0; i < nebularCloudsToLoad; i ++) {
					LoadDust (LoadConfig);
				}
				
				// Ships must be loaded before spaceports, because LoadSpaceport indexes starships
				// by the occupant ID stored for each gate.
				int starships_to_load = LoadConfig.Read<int> ();
				for (int i = 0; i < starships_to_load; i++) {
					LoadShip (LoadConfig);
				}

				int spaceports_to_load = LoadConfig.Read<int> ();
				for (int i = 0; i < spaceports_to_load; i++) {
					LoadSpaceport (LoadConfig);
				}

				int flights_to_load = LoadConfig.Read<int>();
				for (int i = 0; i < flights_to_load; i ++){
					LoadFlight(LoadConfig);
				}
				
				int active_utility_star_ships_to_load = LoadConfig.Read<int> ();
				for (int i = 0; i < active_utility_star_ships_to_load; i++) {
					LoadUtilityShip (LoadConfig);
				}

				int passengers_to_load = LoadConfig.Read<int> ();
				for (int i = 0; i < passengers_to_load; i++) {
					LoadPassenger (LoadConfig);
				}

				// AI objects are named from companies[company_id], so they load after the
				// companies.
				int ai_to_load = LoadConfig.Read<int>();
				for (int i = 0; i < ai_to_load; i ++){
					LoadAI (LoadConfig);
				}

				// Subsidies use celestial_objects[which_delivery_planetoid_affected], so they load
				// after every planetoid.
				int subsidies_to_load = LoadConfig.Read<int> ();
				for (int i = 0; i < subsidies_to_load; i++) {
					LoadSubsidies (LoadConfig);
				}

				// Sets the sol ID to the star that is Earth's transform parent, indexing the
				// celestial object list directly with Earth's ID after all planets exist.
				Globals.sol_celestial_object_id = Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects [Globals.earth_celestial_object_id].transform.parent.GetComponent<Star> ().celestial_object_id;//make sure this is set right after the loading...
			} else {
				// Nothing after the version is read for an unaccepted version, so the world keeps
				// whatever state it had.
				simulation_master_script.gui_script_maingame_link.DisplayMessageBoxForLocalPlayer ("SAVE GAME FILE INCOMPATIBLE WITH THIS VERSION!");
			}
		}
	}
	
	/// <summary>
	/// save 0 resets the lobby to a new game setup; any other value picks a save file by 1-based
	/// position in the ES2.GetFiles list and loads only its company setup.
	/// </summary>
	public void LobbyLoad(int save){//we are calllin 0 for an empty lobby save with all the toggles right...

		if (save != 0) {
			if (ES2.Exists("GameSaves/")) {
				string[] SaveGamesToLoad = ES2.GetFiles("GameSaves/");
				// Example: save 2 opens SaveGamesToLoad[1], the second file, which is also
				// dropdown option 2 as built by GetSaveGamesToLoad.
				using (ES2Reader LoadConfig = ES2Reader.Create("GameSaves/" + SaveGamesToLoad[save - 1])) {
					int version = LoadConfig.Read<int> ();
					// Only version 103 files load in the lobby; returning here also skips the
					// member refresh and leaves GameSave unchanged.
					if (version != 103) {
						return;
					} else {
						LobbyLoadCompanyData (LoadConfig);
						// LobbyLoaded is set only after the setup block was read from a 103 file.
						game_settings_script_link.LobbyLoaded = true;
					}
				}
				// GameSave and the last-save tag take the selected file's name without ".txt", as
				// the other save paths do.
				GameSave = SaveGamesToLoad[save - 1].Replace(".txt","");

				LastSaveGameLoaded = GameSave;
				ES2.Save (LastSaveGameLoaded, "UserSettings.txt?tag=last save game loaded");
			}
			// Refreshes lobby members after the setup change; this runs even when the GameSaves
			// folder is missing.
			Globals.networking_manager_ego.GetComponent<SteamLobbyP2PScript>().getMembers();
		} else {
			game_settings_script_link.LobbyLoaded = false;
			// Clears setup settings, then calls the menu button handler with fixed arguments
			// before refreshing members.
			game_settings_script_link.ClearGameSetupSettings();
			main_menu.Custom_Select_Button_Press (10000.0f, 5.0f, 300000, 0.0f, false);
			Globals.networking_manager_ego.GetComponent<SteamLobbyP2PScript>().getMembers();
		}
	}
	
	/// <summary>
	/// Rebuilds one star: chooses the prefab from the saved class, spawns it under the simulation
	/// object at the saved position, registers it, then reads the rest of its fields.
	/// </summary>
	private void LoadStar(ES2Reader b){
		// The class is read and passed straight to GetStarPrefabFromClass; a null result logs an
		// error and returns without reading the star's other fields.
		GameObject star_to_spawn = simulation_master_script.gameObject.GetComponent<Random_Galaxy_Generator> ().GetStarPrefabFromClass ((int)b.Read<int>());//star class
		
		if (star_to_spawn == null) {
			Debug.LogError ("null prefab???");
			return;
		}
		
		float spawn_x = b.Read<float> ();
		float spawn_y = b.Read<float> ();
		float spawn_z = b.Read<float> ();
		
		// Spawned at the saved world position with the simulation's rotation and parented to the
		// simulation transform, as stars are before any planet attaches to them.
		GameObject goTmp2 = (GameObject)Instantiate (star_to_spawn, new Vector3(spawn_x, spawn_y, spawn_z), simulation_master_script.transform.rotation, simulation_master_script.transform);
		// The star is registered with the celestial object manager before its ID is read, so
		// registration does not get the saved ID from this object.
		simulation_master_script.celestial_object_link.AddStarToCelestialObjectManagerSequential (goTmp2.GetComponent<Star> ());
		
		goTmp2.GetComponent<Star>().celestial_object_id = b.Read<int> ();
		goTmp2.GetComponent<Star>().population_of_star_system = b.Read<long> ();
		goTmp2.name = b.Read<string> ();
		
		// Set to false so the loaded star starts in its unscaled state.
		goTmp2.GetComponent<Star> ().is_scaled_down = false;

		int totReps2 = b.Read<int>();
		goTmp2.GetComponent<Star>().system_company_reputations = new float[totReps2];
		for (int q=0; q<goTmp2.GetComponent<Star>().system_company_reputations.Length; q++) {
			goTmp2.GetComponent<Star>().system_company_reputations[q] = b.Read<float>();	
		}
		
		// DeactivateSystem(false) runs after reputations are filled and before the prices and
		// production values are read.
		goTmp2.GetComponent<Star>().DeactivateSystem (false);

		Star starTmp = goTmp2.GetComponent<Star> ();
		
		starTmp.cargo_food_system_price_multiplier = b.Read<float>();
		starTmp.cargo_rare_raw_resources_system_price_multiplier= b.Read<float>();
		starTmp.cargo_consumer_goods_system_price_multiplier= b.Read<float>();
		starTmp.cargo_machinery_system_price_multiplier= b.Read<float>();
		starTmp.cargo_raw_materials_system_price_multiplier= b.Read<float>();
		starTmp.cargo_water_system_price_multiplier= b.Read<float>();
		starTmp.cargo_dilithium_crystals_system_price_multiplier= b.Read<float>();
		
		starTmp.system_food_production= b.Read<float>();
		starTmp.system_rare_raw_resources_production= b.Read<float>();
		starTmp.system_consumer_goods_production= b.Read<float>();
		starTmp.system_machinery_production= b.Read<float>();
		starTmp.system_raw_resources_production= b.Read<float>();
		starTmp.system_water_production= b.Read<float>();
		starTmp.system_dilithium_crystals_production= b.Read<float>();
		starTmp.system_dilithium_fuel_production= b.Read<float>();
		
		starTmp.system_food_usage= b.Read<float>();
		starTmp.system_rare_raw_resources_usage= b.Read<float>();
		starTmp.system_consumer_goods_usage= b.Read<float>();
		starTmp.system_machinery_usage= b.Read<float>();
		starTmp.system_raw_resources_usage= b.Read<float>();
		starTmp.system_water_usage= b.Read<float>();
		starTmp.system_dilithium_crystals_usage= b.Read<float>();

		string savedColor;
		savedColor = b.Read<string> ();
		Color myColor;
		// "#" is prepended because the saved hex string has none; the parsed color is then applied
		// to the star's interaction sprite.
		ColorUtility.TryParseHtmlString("#" + savedColor, out myColor);
		starTmp.system_original_color = myColor;
		starTmp.star_interaction_handle.GetComponent<SpriteRenderer>().color = starTmp.system_original_color;

		starTmp.system_security_level = b.Read<float> ();
	}

	/// <summary>
	/// Rebuilds one planet or moon. A moon's saved parent is a planetoid, so the object is parented
	/// to that planetoid's star, while orbit and orbit line follow the planetoid itself.
	/// </summary>
	void LoadPlanet(ES2Reader b){

		int celestial_object_id = b.Read<int> ();
		int planet_type = b.Read<int> ();
		int parent_celestial_id = b.Read<int> ();

		// Looks up the parent by ID; the parent must already be loaded, which holds for stars and
		// for planets saved earlier in the list.
		int parent_index = simulation_master_script.celestial_object_link.FindCelestialObjectIndexFromID (parent_celestial_id);
		if (parent_index == -1) {
			Debug.LogError ("load planet, can't create planet of unknow parent, id " + celestial_object_id + ", parent id " + parent_celestial_id);
			// Reads and drops the name, four orbit floats and the ring int, matching the reads the
			// else branch would make, so the next read starts at the planet's position.
			b.Read<string> (); b.Read<float> (); b.Read<float> (); b.Read<float> (); b.Read<float> (); b.Read<int> ();
		} else {
			GameObject parent = simulation_master_script.celestial_object_link.celestial_objects [parent_index].gameObject;

			GameObject trueParent = parent;

			bool parentIsMoon = false;
			// A parent with no Star component is itself a planetoid, so this is a moon; parent
			// moves up to that planetoid's parent while trueParent keeps the planetoid.
			if (parent.GetComponent<Star> () == null) {// we are a moon or at least a second layer astronomical body, so we need to changed parents immediatedly
				parentIsMoon = true;
				parent_index = simulation_master_script.celestial_object_link.FindCelestialObjectIndexFromID (parent.GetComponent<Planetoid> ().parent_celestial_id);
				parent = simulation_master_script.celestial_object_link.celestial_objects [parent_index].gameObject;
			}

			string planetname = b.Read<string> ();
			// A planet named exactly "Earth" becomes Globals.earth_celestial_object_id, overriding
			// the header value LoadGame read.
			if (planetname == "Earth") {
				Globals.earth_celestial_object_id = celestial_object_id;
			}		

			float orbiting_distance = b.Read<float> ();
			float spawned_radius = b.Read<float> ();
			float orbiting_speed = b.Read<float> ();
			float rotation_speed = b.Read<float> ();
			int ring_type = b.Read<int> ();

			// Spawned offset from the parent by the orbit distance along Z; the saved world
			// position read after this block replaces that placement.
			GameObject goTmp = (GameObject)Instantiate (simulation_master_script.celestial_object_link.planetoid_types [planet_type].planetoid_type_prefab, new Vector3 (parent.transform.position.x, parent.transform.position.y, (parent.transform.position.z + orbiting_distance)), parent.transform.rotation);//time to instatiate our object
			goTmp.name = planetname;
			goTmp.GetComponent<Planetoid> ().orbiting_distance = orbiting_distance;
			goTmp.GetComponent<Planetoid> ().spawned_radius = spawned_radius;
			// The spawned radius is used as a uniform scale, and it also divides the interaction
			// handle size below.
			goTmp.transform.localScale = new UnityEngine.Vector3 (spawned_radius, spawned_radius, spawned_radius);
			goTmp.transform.parent = parent.transform;
			// Planets orbit the star; moons orbit trueParent, the planetoid they circle, even
			// though their transform parent is the star.
			if (!parentIsMoon) {
				goTmp.GetComponent<F3DPlanet> ().OrbitPoint = parent.transform;
			} else {
				goTmp.GetComponent<F3DPlanet> ().OrbitPoint = trueParent.transform;
			}
			goTmp.GetComponent<Planetoid> ().orbiting_speed = orbiting_speed;
			goTmp.GetComponent<F3DPlanet> ().OrbitRate = goTmp.GetComponent<Planetoid> ().orbiting_speed;
			goTmp.GetComponent<F3DPlanet> ().ShowOrbit = true;
			goTmp.GetComponent<Planetoid> ().rotation_speed = rotation_speed;
			goTmp.GetComponent<F3DPlanet> ().RotationRate = goTmp.GetComponent<Planetoid> ().rotation_speed;

			// Planets take the star's ID as parent ID; moons keep the saved ID, which points at
			// their planetoid.
			if (!parentIsMoon) {
				goTmp.GetComponent<Planetoid> ().parent_celestial_id = parent.GetComponent<Star> ().celestial_object_id;
			} else {
				goTmp.GetComponent<Planetoid> ().parent_celestial_id = parent_celestial_id;
			}

			GameObject goTmp2 = null;	
			// Ring types 1 to 4 each spawn their own ring prefab as a child; any other value adds
			// no ring and leaves ring_type as the prefab set it.
			if (ring_type == 1) {
				goTmp2 = (GameObject)Instantiate (Globals.simulation_master.GetComponent<Random_Galaxy_Generator> ().planet_rings1_prefab, goTmp.transform.position, goTmp.transform.rotation, goTmp.transform);
				goTmp.GetComponent<Planetoid> ().ring_type = 1;	
			} else if (ring_type == 2) {
				goTmp2 = (GameObject)Instantiate (Globals.simulation_master.GetComponent<Random_Galaxy_Generator> ().planet_rings2_prefab, goTmp.transform.position, goTmp.transform.rotation, goTmp.transform);
				goTmp.GetComponent<Planetoid> ().ring_type = 2;	
			} else if (ring_type == 3) {
				goTmp2 = (GameObject)Instantiate (Globals.simulation_master.GetComponent<Random_Galaxy_Generator> ().planet_rings3_prefab, goTmp.transform.position, goTmp.transform.rotation, goTmp.transform);
				goTmp.GetComponent<Planetoid> ().ring_type = 3;	
			} else if (ring_type == 4) {
				goTmp2 = (GameObject)Instantiate (Globals.simulation_master.GetComponent<Random_Galaxy_Generator> ().planet_rings4_prefab, goTmp.transform.position, goTmp.transform.rotation, goTmp.transform);
				goTmp.GetComponent<Planetoid> ().ring_type = 4;	
			}

			GameObject orbitatingAround = null;

			if (!parentIsMoon) {
				// Orbit line point count grows slowly with distance: for orbiting_distance 100,
				// 100^0.62 is about 17.4, so 65 + 17.4 is truncated to 82 points.
				VectorLine tempVectorLinePlanet = new VectorLine ("OrbitLine", new List<Vector3> ((int)(65 + Mathf.Pow (orbiting_distance, 0.62f))), 1.5f, LineType.Continuous);
				tempVectorLinePlanet.material = new Material (Globals.simulation_master.GetComponent<Random_Galaxy_Generator> ().lineMaterial);
				tempVectorLinePlanet.MakeCircle (parent.transform.position, Vector3.up, orbiting_distance);
				tempVectorLinePlanet.material.SetColor (shader_color_property_id, new Color (1.0f, 1.0f, 1.0f, 0.274f));
				tempVectorLinePlanet.Draw3DAuto ();
				// Orbit lines go to layer 0 with tag "Orbit_Path", so other code can find them by
				// tag.
				tempVectorLinePlanet.rectTransform.gameObject.layer = 0;//default layer for the orbit paths
				tempVectorLinePlanet.rectTransform.gameObject.tag = "Orbit_Path";
				goTmp.GetComponent<Planetoid> ().orbit_line_link = tempVectorLinePlanet;//set the orbit line
				tempVectorLinePlanet.rectTransform.gameObject.AddComponent<orbit_line_script> ();
				tempVectorLinePlanet.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = parent.transform;
				tempVectorLinePlanet.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = tempVectorLinePlanet;
				// A planet's orbit centre is the star, so its line need not follow each frame;
				// moon lines do, because their centre planet moves.
				tempVectorLinePlanet.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = false;
				
				// Dividing by the planet's and the star's scale keeps the handle about 20 units in
				// world size: radius 4 on a star of scale 2 gives 20 / 4 / 2 = 2.5 local, and 2.5
				// × 4 × 2 = 20.
				goTmp.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (20 / goTmp.transform.localScale.x / parent.transform.localScale.x, 20 / goTmp.transform.localScale.y / parent.transform.localScale.x, 20 / goTmp.transform.localScale.z / parent.transform.localScale.x);
			} else {
				// Moon lines use a higher base count, 80 instead of 65, and a thinner width: for
				// distance 10, 10^0.62 is about 4.2, giving 84 points.
				VectorLine tempVectorLineMoon = new VectorLine ("OrbitLine", new List<Vector3> ((int)(80 + Mathf.Pow (orbiting_distance, 0.62f))), 1.10f, LineType.Continuous);	
				tempVectorLineMoon.material = new Material (Globals.simulation_master.GetComponent<Random_Galaxy_Generator> ().lineMaterial);
				tempVectorLineMoon.drawTransform = trueParent.transform;
				// The line is drawn in trueParent's space, so the radius is divided by its world
				// scale: distance 6 around a planetoid of lossyScale 2 draws a local radius of 3.
				tempVectorLineMoon.MakeCircle (Vector3.zero, Vector3.up, (orbiting_distance / trueParent.transform.lossyScale.x));
				tempVectorLineMoon.material.SetColor (shader_color_property_id, new Color (1.0f, 1.0f, 1.0f, 0.274f));
				tempVectorLineMoon.Draw3DAuto ();
				//orbiting_distance = stupidly calculated value because the vectorline is parented to a scaled down moon parent...
				tempVectorLineMoon.rectTransform.gameObject.layer = 0;//default layer for the orbit paths
				tempVectorLineMoon.rectTransform.gameObject.tag = "Orbit_Path";
				goTmp.GetComponent<Planetoid> ().orbit_line_link = tempVectorLineMoon;
				tempVectorLineMoon.rectTransform.gameObject.AddComponent<orbit_line_script> ();
				tempVectorLineMoon.rectTransform.gameObject.GetComponent<orbit_line_script> ().parent_celestial_object_transform = trueParent.transform;
				tempVectorLineMoon.rectTransform.gameObject.GetComponent<orbit_line_script> ().vector_line_link = tempVectorLineMoon;
				tempVectorLineMoon.rectTransform.gameObject.GetComponent<orbit_line_script> ().update_position_each_frame = true;
				
				// Moons get a 15-unit handle, computed against the star's scale since the moon's
				// transform parent is the star.
				goTmp.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale = new Vector3 (15 / goTmp.transform.localScale.x / parent.transform.localScale.x, 15 / goTmp.transform.localScale.y / parent.transform.localScale.x, 15 / goTmp.transform.localScale.z / parent.transform.localScale.x);
			}
			
			// ScaleRelativeToCamera gets the handle scale just set as its starting scale.
			goTmp.GetComponent<Planetoid> ().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera> ().initialScale = goTmp.GetComponent<Planetoid> ().planetoid_interaction_handle.transform.localScale;
			
			goTmp.GetComponent<Planetoid> ().celestial_object_id = celestial_object_id;
			goTmp.GetComponent<Planetoid> ().celestial_object_type = Constants.Celestial_Object_Type.planetoid;
			goTmp.GetComponent<Planetoid> ().planetoid_type = planet_type;
			// Inserted at its own ID, so list position and ID line up as long as objects arrive in
			// ascending ID order.
			simulation_master_script.celestial_object_link.celestial_objects.Insert(celestial_object_id, goTmp.GetComponent<Planetoid> ());				

			if (!parentIsMoon) {
				// Both branches act on parent, which by now is always the star, so the host system
				// is deactivated after each planet or moon is added.
				parent.GetComponent<Star> ().DeactivateSystem (false);
			} else {
				parent.GetComponent<Star> ().DeactivateSystem (false);
			}
		}

		// Looks the planetoid up again by ID so the reads below run the same way after either
		// branch.
		int planetoid_in_array = simulation_master_script.celestial_object_link.FindCelestialObjectIndexFromID (celestial_object_id);
		Planetoid planet = simulation_master_script.celestial_object_link.celestial_objects [planetoid_in_array].GetComponent<Planetoid>();

		float posX = b.Read<float> ();
		float posY = b.Read<float> ();
		float posZ = b.Read<float> ();
		float rotY = b.Read<float> ();
		// Saved world position overrides the spawn point; only the Y angle was saved, so X and Z
		// rotation become 0.
		planet.gameObject.transform.position = new Vector3 (posX, posY, posZ);
		planet.gameObject.transform.eulerAngles = new Vector3 (0, rotY, 0);

		planet.habitibility = b.Read<float> ();
		planet.tourism_demand_base = b.Read<float> ();
		planet.raw_materials_availability = b.Read<float> ();
		planet.rare_resources_availability = b.Read<float> ();
		planet.water_availability = b.Read<float> ();
		planet.dilithium_crystal_availability = b.Read<float> ();
		// Population is read as a long, matching the type it was written with; a mismatched Read
		// type would misalign the stream.
		planet.population = b.Read<long> ();
		planet.machinery_amount = b.Read<float> ();//10
		
		planet.development = b.Read<float> ();
		planet.food_demand_supply = b.Read<float> ();
		planet.water_demand_supply = b.Read<float> ();
		planet.refugee_supply = b.Read<float> ();
		// People who die per week is an int in the stream, unlike its float neighbours.
		planet.people_who_die_every_week = b.Read<int> ();
		planet.population_growth_through_births = b.Read<float> ();
		
		planet.goods_demand_supply = b.Read<float> ();
		planet.raw_materials_demand_supply = b.Read<float> ();
		planet.rare_resources_demand_supply = b.Read<float> ();
		planet.machinery_demand_supply = b.Read<float> ();
		planet.dilithium_crystal_demand_supply = b.Read<float> ();
		planet.dilithium_fuel_supply = b.Read<float> ();
		
		planet.tourist_demand = b.Read<float> ();
		planet.tourist_supply = b.Read<float> ();
		planet.business_demand = b.Read<float> ();
		planet.business_supply = b.Read<float> ();
		planet.colonist_demand = b.Read<float> ();
		planet.colonist_supply = b.Read<float> ();
		
		planet.visible_food_demand_supply = b.Read<float> ();
		planet.visible_water_demand_supply = b.Read<float> ();
		planet.visible_consumer_goods_demand_supply = b.Read<float> ();
		planet.visible_raw_materials_demand_supply = b.Read<float> ();
		planet.visible_rare_resources_demand_supply = b.Read<float> ();
		planet.visible_machinery_demand_supply = b.Read<float> ();
		
		//VISIBLE CITIZEN STUFFS...
		planet.visible_tourist_demand = b.Read<float> ();
		planet.visible_tourist_supply = b.Read<float> ();
		planet.visible_business_demand = b.Read<float> ();
		planet.visible_business_supply = b.Read<float> ();
		planet.visible_colonist_demand = b.Read<float> ();
		planet.visible_colonist_supply = b.Read<float> ();
		planet.visible_refugee_supply = b.Read<float> ();
		planet.visible_dilithium_crystal_demand_supply = b.Read<float> ();
		planet.visible_dilithium_fuel_supply = b.Read<float> ();//10
		
		planet.water_weekly_usage = b.Read<float> ();
		planet.dilithium_crystal_weekly_usage = b.Read<float> ();
		planet.dilithium_fuel_weekly_usage = b.Read<float> ();
		planet.food_weekly_usage = b.Read<float> ();
		planet.raw_materials_weekly_usage = b.Read<float> ();
		planet.consumer_goods_weekly_usage = b.Read<float> ();
		planet.rare_resources_weekly_usage = b.Read<float> ();
		
		planet.water_weekly_production = b.Read<float> ();
		planet.dilithium_crystal_weekly_production = b.Read<float> ();
		planet.dilithium_fuel_weekly_production = b.Read<float> ();
		planet.food_weekly_production = b.Read<float> ();
		planet.raw_materials_weekly_production = b.Read<float> ();
		planet.consumer_goods_weekly_production = b.Read<float> ();
		planet.rare_resources_weekly_production = b.Read<float> ();
		planet.machinery_weekly_production = b.Read<float> ();
		planet.machinery_weekly_possible_production = b.Read<float> ();
		
		// Each tracker array is rebuilt at the saved length, so it need not match the prefab's
		// default size.
		int totReps = b.Read<int> ();		
		planet.local_company_reputation = new float[totReps];	
		for (int i = 0; i < planet.local_company_reputation.Length; i ++) {
			planet.local_company_reputation [i] = b.Read<float> ();	
		}
		
		int totRepsT = b.Read<int> ();		
		planet.local_company_reputation_tracker = new float[totRepsT];		
		for (int i = 0; i < planet.local_company_reputation_tracker.Length; i ++) {
			planet.local_company_reputation_tracker [i] = b.Read<float> ();	
		}
		
		int totRepsPD = b.Read<int> ();		
		planet.local_company_passenger_delivery_tracker = new float[totRepsPD];		
		for (int i = 0; i < planet.local_company_passenger_delivery_tracker.Length; i ++) {
			planet.local_company_passenger_delivery_tracker [i] = b.Read<float> ();	
		}
		
		planet.spaceport_id = b.Read<int> ();
		planet.local_fuel_cost = b.Read<float> ();
		planet.food_storage = b.Read<float> ();//10
		planet.water_storage = b.Read<float> ();
		planet.dilithium_crystal_storage = b.Read<float> ();
		planet.dilithium_fuel_storage = b.Read<float> ();
		planet.raw_material_storage = b.Read<float> ();
		planet.consumer_goods_storage = b.Read<float> ();
		planet.rare_raw_materials_storage = b.Read<float> ();
		planet.refugees_storage = b.Read<float> ();
		planet.machinery_storage = b.Read<float> ();
		
		// Passenger IDs are appended to the planet's existing waiting list, not assigned over it.
		int totPassengersWaiting = b.Read<int> ();
		for (int i = 0; i < totPassengersWaiting; i++) {
			planet.passengers_waiting.Add(b.Read<int>());
		}

		string savedColor;
		savedColor = b.Read<string> ();
		Color myColor;
		// Restores the color with "#" added, then applies it to the interaction sprite and the
		// orbit line.
		ColorUtility.TryParseHtmlString("#" + savedColor, out myColor);
		planet.planetoid_original_color = myColor;
		planet.planetoid_interaction_handle.GetComponent<SpriteRenderer>().color = planet.planetoid_original_color;
		// The orbit line takes the planet's RGB with alpha 0.24, replacing the white tint set when
		// the line was built.
		planet.orbit_line_link.material.SetColor (shader_color_property_id, new Color (planet.planetoid_original_color.r, planet.planetoid_original_color.g, planet.planetoid_original_color.b, 0.24f));
		
		planet.food_production_curve = b.Read<float>();
		planet.food_planetoid_size_influence = b.Read<float>();
		
		// Each building is spawned from one shared prefab, parented to the planet, and placed
		// purely by its local Euler angles around the planet centre.
		int totBuildings = b.Read<int>();
		for(int i = 0; i < totBuildings; i++){
			int buildingIDtoSpawn = b.Read<int>();
			Constants.surface_building_type buildingTypeToSpawn = (Constants.surface_building_type)b.Read<int>();
			int buildingOwningCompany = b.Read<int>();
			int buildingPlanetoidOn = b.Read<int>();
			float angleFromOriginX = b.Read<float> ();
			float angleFromOriginY = b.Read<float> ();
			float angleFromOriginZ = b.Read<float> ();
			
			GameObject newSurfaceBuilding = (GameObject) Instantiate(simulation_master_script.celestial_object_link.surface_building_prefab);
			// Indexes celestial_objects directly by the planet's ID, relying on position and ID
			// being equal after the Insert above.
			newSurfaceBuilding.transform.SetParent(simulation_master_script.celestial_object_link.celestial_objects[planet.celestial_object_id].transform);
			newSurfaceBuilding.transform.localPosition = Vector3.zero;
			// With local position zero and unit scale, the local Euler angles alone fix where on
			// the surface the building sits.
			newSurfaceBuilding.transform.localEulerAngles = new Vector3 (angleFromOriginX, angleFromOriginY, angleFromOriginZ);
			newSurfaceBuilding.transform.localScale = Vector3.one;
			newSurfaceBuilding.GetComponent<Surface_Building>().SetBuildingProperties(buildingIDtoSpawn, buildingTypeToSpawn, buildingOwningCompany, buildingPlanetoidOn, new Vector3(angleFromOriginX, angleFromOriginY, angleFromOriginZ));
			
			simulation_master_script.celestial_object_link.celestial_objects[planet.celestial_object_id].GetComponent<Planetoid>().surface_buildings.Add(newSurfaceBuilding.GetComponent<Surface_Building>());//add to parent array


			// Buildings start in the state the camera-left handler sets, with spotlight and arrow
			// hidden, until the camera visits the host planet.
			newSurfaceBuilding.GetComponent<Surface_Building>().CameraLeftHostPlanetoid();//just make sure its all false once loaded in
			newSurfaceBuilding.GetComponent<Surface_Building>().spotlight.SetActive(false);
			newSurfaceBuilding.GetComponent<Surface_Building>().highlighting_arrow.SetActive (false);
		}
	}

	/// <summary>
	/// Rebuilds one spaceport under its host planetoid, then restores gate ownership and docked
	/// ships, costs, hangars and the passenger routing table.
	/// </summary>
	private void LoadSpaceport(ES2Reader b){
		int spaceport_id = b.Read<int>();
		int spaceport_type = b.Read<int>();
		int planetoidOfHost = b.Read<int>();
		
		// The prefab comes from the saved type index, so the spaceport type list must have the
		// same order as when the game was saved.
		GameObject goTmp = (GameObject) Instantiate(simulation_master_script.spaceport_manager_link.spaceport_types[spaceport_type].spaceport_type_prefab);
		Spaceport tempSpaceportScript = goTmp.GetComponent<Spaceport>();
		tempSpaceportScript.spaceport_id = spaceport_id;
		// Inserted at its ID, so later spaceport lookups by index work when ports load in
		// ascending ID order.
		simulation_master_script.spaceport_manager_link.spaceports.Insert(spaceport_id, tempSpaceportScript);
		tempSpaceportScript.spaceport_type = spaceport_type;
		tempSpaceportScript.planetoid_id_of_host = planetoidOfHost;
		tempSpaceportScript.colony_founded_by_which_company = b.Read<int> ();
		tempSpaceportScript.colony_founded_date = b.Read<int> ();

		// Parented to the host planetoid with local transform reset, so the port follows the
		// planet's motion and scale.
		goTmp.transform.parent = simulation_master_script.celestial_object_link.celestial_objects[planetoidOfHost].transform;
		goTmp.transform.localPosition = Vector3.zero;
		goTmp.transform.localEulerAngles = new Vector3(0, 0, 0);
		goTmp.transform.localScale = Vector3.one;
		
		simulation_master_script.celestial_object_link.celestial_objects[planetoidOfHost].GetComponent<Planetoid>().spaceport_id = tempSpaceportScript.spaceport_id;
		// The host planetoid is linked back to this port, then the port is disabled right after
		// creation.
		tempSpaceportScript.disable();

		Spaceport tmp = tempSpaceportScript;
		// Gates are read in the new instance's gate order; the file has no gate count, so the
		// prefab must have as many gates as when it was saved.
		foreach (Spaceport_Gate gate in tmp.spaceport_gates) {
			gate.owning_company = b.Read<int> ();
			gate.occupied_by_starship = b.Read<int> ();
			// An owner of -5 skips the company lookup and gives the gate a half-transparent white
			// sprite; other owners color it with companies[owner].company_color.
			if (gate.owning_company != -5) {
				gate.gameObject.GetComponentInChildren<SpriteRenderer>().color = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[gate.owning_company].company_color;
				if (gate.occupied_by_starship != -5) {
					// Occupant IDs index the starships list loaded earlier; the docked ship is
					// reparented to the gate and its dropship controller is set to landing and
					// deployment with gear down.
					Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[gate.occupied_by_starship].transform.parent = gate.transform;
					Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[gate.occupied_by_starship].starship_render_object.GetComponent<DropshipElementController>().CurrentMode = DropshipModeTypes.LandingMode;
					Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[gate.occupied_by_starship].starship_render_object.GetComponent<DropshipElementController>().CurrentPodMode = DropshipPodModeTypes.InDepolymentState;
					Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[gate.occupied_by_starship].starship_render_object.GetComponent<DropshipElementController>().LandingGearUp = false;
				}
			} else {
				gate.gameObject.GetComponentInChildren<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
			} 
		}

		// Cost arrays are recreated at size 8, matching the fixed eight-gate loop in
		// SaveSpaceport.
		tmp.gate_initial_buy_cost = new float[8];
		tmp.per_gate_monthly_cost = new float[8];
		for (int j = 0; j < 8; j ++) {
			tmp.per_gate_monthly_cost[j] = b.Read<float> ();
			tmp.gate_initial_buy_cost[j] = b.Read<float> ();

			for(int m =0; m<13; m++){
				tmp.spaceport_hangars [j,m] = b.Read<int> ();
			}
		}

		// Routing entries are appended to the table the prefab instance already holds.
		int totRoutings = b.Read<int>();
		for (int i = 0; i < totRoutings; i++) {
			Spaceport.class_passenger_routing_table_entry new_entry = new Spaceport.class_passenger_routing_table_entry ();
			new_entry.final_destination_planetoid_id = b.Read<int> ();
			new_entry.directly_connected_planetoid_to_reach_this_destination = b.Read<int> ();
			new_entry.weight_of_route = b.Read<float> ();
			new_entry.lowest_fare = b.Read<float> ();
			new_entry.highest_luxury = b.Read<float> ();
			tmp.passenger_routing_table.Add (new_entry);
		}
	}
	
	/// <summary>
	/// Creates a new GameObject with a Company component under the company manager and fills it
	/// from the stream; the object's name is set to the company name.
	/// </summary>
	private void LoadCompany(ES2Reader b){
		GameObject goTmp = new GameObject ();
		Company created_company = goTmp.AddComponent<Company> ();
		goTmp.transform.parent = simulation_master_script.company_manager_link.gameObject.transform;
		created_company.company_id = b.Read<int> ();

		created_company.controller_type = (Constants.ControllerType)b.Read<int> ();
		created_company.company_name = b.Read<string> ();
		goTmp.name = created_company.company_name;

		created_company.difficulty = (Constants.Difficulty)b.Read<int> ();
		// The local human's company sets Globals.local_computer_company_id; in predefined games
		// its difficulty is also passed to the stats script as a word.
		if (created_company.controller_type == Constants.ControllerType.controller_type_local_human) {
			Globals.local_computer_company_id = created_company.company_id;

			if (simulation_master_script.is_predefined_game == true) {
				switch (created_company.difficulty) {
				case Constants.Difficulty.difficulty_easy:
					Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript> ().difficulty = "Easy";
					break;
				case Constants.Difficulty.difficulty_normal:
					Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript> ().difficulty = "Normal";
					break;
				case Constants.Difficulty.difficulty_hard:
					Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript> ().difficulty = "Hard";
					break;
				case Constants.Difficulty.difficulty_unfair:
					Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript> ().difficulty = "Unfair";
					break;
				}
			}	
		}
		
		string savedColor;
		savedColor = b.Read<string> ();
		Color myColor;
		ColorUtility.TryParseHtmlString("#" + savedColor, out myColor);
		created_company.company_color = myColor;
		// The stored ulong is cast back to a CSteamID.
		created_company.company_owner_steam_id = (Steamworks.CSteamID)b.Read<ulong>();
		
		created_company.cash = b.Read<float> ();
		created_company.credit_rating = b.Read<float> ();
		created_company.is_archived = b.Read<bool> ();
		created_company.is_eliminated = b.Read<bool> ();
		created_company.in_danger_of_default = b.Read<bool> ();
		
		// Loans, ledger entries and history are appended in saved order to the new company's
		// lists.
		int loans = b.Read<int> ();
		for (int x = 0; x < loans; x++) {
			Company.class_loans newLoan = new Company.class_loans();
			newLoan.loan_type = b.Read<int> ();
			newLoan.origination_id = b.Read<int> ();
			newLoan.loan_principle = b.Read<float> ();
			newLoan.loan_max_principle = b.Read<float> ();
			newLoan.loan_interest_rate = b.Read<float> ();
			newLoan.payment_months_remaining = b.Read<int> ();
			newLoan.can_be_called_early = b.Read<bool> ();
			created_company.loans.Add(newLoan);
		}

		int totLedgerEntries = b.Read<int> ();
		for (int i = 0; i < totLedgerEntries; i ++) {
			Company.class_company_ledger new_entry = new Company.class_company_ledger ();
			new_entry.ledger_entry_id = b.Read<int> ();
			// Enums are stored as ints and cast back here; the enum definitions must not be
			// renumbered between save and load.
			new_entry.entry_reason = (Constants.money_exchanged_reason)b.Read<int> ();
			new_entry.credit_debit_value = b.Read<float> ();
			new_entry.associated_starship_id = b.Read<int> ();
			new_entry.associated_spaceport_id = b.Read<int> ();
			new_entry.associated_route_id = b.Read<int> ();
			new_entry.associated_cargo_type = (Constants.cargo_type)b.Read<int> ();
			new_entry.associated_uservalue = b.Read<int> ();
			new_entry.which_date = b.Read<int> ();
			new_entry.which_day = b.Read<int> ();
			new_entry.which_month = b.Read<int> ();
			new_entry.which_year = b.Read<int> ();
			created_company.company_ledger.Add (new_entry);
		}
		
		int totHistories = b.Read<int> ();
		for (int i = 0; i < totHistories; i ++) {
			Company.class_financial_history new_history = new Company.class_financial_history ();
			new_history.which_year = b.Read<int> ();
			new_history.which_month = b.Read<int> ();
			new_history.cash_on_hand = b.Read<float> ();
			new_history.net_worth = b.Read<float> ();
			new_history.months_revenue = b.Read<float> ();
			new_history.months_expenses = b.Read<float> ();
			new_history.months_profits = b.Read<float> ();
			new_history.outstanding_loan_balance = b.Read<float> ();
			new_history.current_credit_rating = b.Read<float> ();
			created_company.financial_history.Add (new_history);
		}

		// Added at the end, so companies keep their saved order and companies[id] lookups work
		// when IDs match those positions.
		simulation_master_script.company_manager_link.companies.Add (created_company);
	}

	/// <summary>
	/// Rebuilds one flight. The archived flag is read only from 103 files, and per-stop arrays are
	/// filled to their constructor lengths.
	/// </summary>
	private void LoadFlight(ES2Reader b){
		Flight_Manager.class_flights loadedFlight = new Flight_Manager.class_flights ();
		int what_flight_id = b.Read<int>();//now set FLIGHT
		loadedFlight.flight_id = what_flight_id;
		loadedFlight.owning_company_id = b.Read<int>();//now local
		loadedFlight.company_flight_id = b.Read<int>();
		loadedFlight.flight_name = b.Read<string>();
		// 102 files have no archived field, so the flag defaults to false and nothing is read.
		if(file_saveload_version == 102){
			loadedFlight.flight_is_archived = false;
		}else{
			loadedFlight.flight_is_archived = b.Read<bool> ();
		}

		int totShipsLoaded = b.Read<int>();
		for(int i = 0; i < totShipsLoaded; i ++){
			loadedFlight.ships_assigned_to_this_flight.Add(b.Read<int>());
		}

		int totFlightStopsLoaded = b.Read<int>();
		for (int i = 0; i < totFlightStopsLoaded; i ++) {
			Flight_Manager.class_flight_stops loadedStop = new Flight_Manager.class_flight_stops();
		
			loadedStop.which_planetoid_id = b.Read<int> ();
			loadedStop.which_starport_id = b.Read<int> ();

			// Loops use the fixed lengths of a new stop's arrays, matching SaveFlight, which
			// writes every element with no count.
			for (int j = 0; j < loadedStop.slot_ticket_prices_for_this_destination.Length; j ++) {
				loadedStop.slot_ticket_prices_for_this_destination [j] = b.Read<float> ();
			}

			loadedStop.stop_status = (Constants.route_stop_status)b.Read<int> ();

			for (int j = 0; j < loadedStop.cargo_pickup_rules.Length; j ++) {
				loadedStop.cargo_pickup_rules [j] = (Constants.cargo_pickup_rules)b.Read<int> ();
			}

			for (int j = 0; j < loadedStop.cargo_delivery_rules.Length; j ++) {
				loadedStop.cargo_delivery_rules [j] = (Constants.cargo_delivery_rules)b.Read<int> ();
			}

			loadedFlight.planetoid_stops_for_this_flight.Add(loadedStop);
		}

		simulation_master_script.flight_manager_link.flights.Add(loadedFlight);
		// Flags the flight manager to rebuild flight paths now that a flight was added.
		simulation_master_script.flight_manager_link.update_flight_paths = true;
	}
	
	/// <summary>
	/// Rebuilds one starship from its type prefab, adds it to the starships list at once, then
	/// restores transform, route, cargo, seating, motion and active states in SaveShip's order.
	/// </summary>
	private void LoadShip(ES2Reader b){
		int what_ship_id = b.Read<int>();
		int what_ship_type = b.Read<int>();
		
		GameObject goTmp = (GameObject) Instantiate(simulation_master_script.starship_manager_link.starship_types[what_ship_type].starship_type_prefab);
		Starship tmp = goTmp.GetComponent<Starship>();
		// The celestial object manager reference is set directly on the new ship.
		tmp.celestial_object_manager_link = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link;
		tmp.spaceship_id = what_ship_id;
		tmp.spaceship_type = what_ship_type;
		// Ships are appended in saved order, so the occupant index each spaceport gate stores
		// finds the same ship on reload.
		simulation_master_script.starship_manager_link.starships.Add(tmp);//start tracking the ship..

		goTmp.transform.parent = simulation_master_script.starship_manager_link.gameObject.transform;

		tmp.is_archived = b.Read<bool>();

		float new_position_x = b.Read<float>();
		float new_position_y = b.Read<float>();
		float new_position_z = b.Read<float>();
		float new_rotation_x = b.Read<float>();
		float new_rotation_y = b.Read<float>();
		float new_rotation_z = b.Read<float>();
		tmp.gameObject.transform.position = new Vector3(new_position_x, new_position_y, new_position_z);
		tmp.gameObject.transform.eulerAngles = new Vector3 (new_rotation_x, new_rotation_y, new_rotation_z);
		tmp.spaceship_name = b.Read<string>();
		goTmp.name = tmp.spaceship_name;
		
		tmp.owning_company = b.Read<int>();
		
		// Icon and wrench colors come from companies[owning_company], so companies must be loaded
		// and in ID order.
		tmp.starship_icon_object.GetComponent<SpriteRenderer>().color = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[tmp.owning_company].company_color;
		tmp.wrench_icon.GetComponent<SpriteRenderer>().color = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[tmp.owning_company].company_color;
		
		tmp.flight_assigned_to = b.Read<int>();
		
		tmp.current_stop_index_in_flight = b.Read<int>();
		tmp.current_origin_planetoid = b.Read<int>();
		tmp.current_destination_planetoid = b.Read<int>();
		tmp.delivered_date = b.Read<int>();
		tmp.disrepair_percentage = b.Read<float>();
		tmp.deterioration_percentage = b.Read<float>();
		tmp.ship_status = (Constants.ShipStatus)b.Read<int>();
		tmp.unavailable_planetoid_id_location = b.Read<int>();
		tmp.unavailable_completion_date = b.Read<int>();
		
		float new_scale_x = b.Read<float>();
		float new_scale_y = b.Read<float>();
		float new_scale_z = b.Read<float>();
		tmp.starship_local_scale_base = new Vector3(new_scale_x, new_scale_y, new_scale_z);
		tmp.starship_scaled_up_for_interstellar_travel = b.Read<bool>();
		
		tmp.visibility_flag = (Starship.starship_visible_flags)b.Read<int>();
		
		tmp.cargo_slot_type_1_size = b.Read<int>();
		int tot1 = b.Read<int>();//original list len of 50
		// Arrays are resized to the saved length, replacing the prefab's default arrays.
		tmp.slot_type_1_containing = new Constants.cargo_type[tot1];
		for(int x = 0; x < tmp.slot_type_1_containing.Length; x++){
			tmp.slot_type_1_containing[x] = (Constants.cargo_type)b.Read<int>();
		}
		
		tmp.cargo_slot_type_2_size = b.Read<int>();
		int tot2 = b.Read<int>();//original list len of 40
		tmp.slot_type_2_containing = new Constants.cargo_type[tot2];
		for(int x = 0; x < tmp.slot_type_2_containing.Length; x++){
			tmp.slot_type_2_containing[x] = (Constants.cargo_type)b.Read<int>();
		}
		
		tmp.cargo_slot_type_3_size = b.Read<int>();
		int tot3 = b.Read<int>();//original list len of 30
		tmp.slot_type_3_containing = new Constants.cargo_type[tot3];
		for(int x = 0; x < tmp.slot_type_3_containing.Length; x++){
			tmp.slot_type_3_containing[x] = (Constants.cargo_type)b.Read<int>();
		}
		
		tmp.cargo_slot_type_4_size = b.Read<int>();
		int tot4 = b.Read<int>();//original list len of 20
		tmp.slot_type_4_containing = new Constants.cargo_type[tot4];
		for(int x = 0; x < tmp.slot_type_4_containing.Length; x++){
			tmp.slot_type_4_containing[x] = (Constants.cargo_type)b.Read<int>();
		}
		
		tmp.seating_slot_type_5_size = b.Read<int>();
		int totpass5 = b.Read<int>();//original list len of 3.. type 5 (small enough to just declare simple initial values)
		tmp.slot_type_5_passengers = new int[totpass5];
		for(int x = 0; x < tmp.slot_type_5_passengers.Length; x ++){
			tmp.slot_type_5_passengers[x] = b.Read<int>();
		}
		tmp.seating_slot_type_6_size = b.Read<int>();
		int totpass6 = b.Read<int>();//original list len of 7.. type 6 (small enough to just declare simple initial values)
		tmp.slot_type_6_passengers = new int[totpass6];
		for(int x = 0; x < tmp.slot_type_6_passengers.Length; x ++){
			tmp.slot_type_6_passengers[x] = b.Read<int>();
		}
		tmp.seating_slot_type_7_size = b.Read<int>();
		int totpass7 = b.Read<int>();//original list len of 10.. type 7 (small enough to just declare simple initial values)
		tmp.slot_type_7_passengers = new int[totpass7];
		for(int x = 0; x < tmp.slot_type_7_passengers.Length; x ++){
			tmp.slot_type_7_passengers[x] = b.Read<int>();
		}
		
		tmp.seating_type_5_service_cost = b.Read<float>();
		tmp.seating_type_6_service_cost = b.Read<float>();
		tmp.seating_type_7_service_cost = b.Read<float>();
		
		float new_departing_position_x = b.Read<float>();
		float new_departing_position_y = b.Read<float>();
		float new_departing_position_z = b.Read<float>();
		tmp.departing_location = new Vector3(new_departing_position_x, new_departing_position_y, new_departing_position_z);
		tmp.most_recent_departing_or_arriving_day = b.Read<int>();
		
		tmp.days_of_acceleration = b.Read<int>();
		
		tmp.fuel_used_this_trip = b.Read<float>();
		tmp.interstellar_fuel_used_this_trip = b.Read<float>();
		
		tmp.is_orbiting = b.Read<bool>();
		
		tmp.inside_which_star_system = b.Read<int>();
		
		
		tmp.moving_starship_script_link.base_move_rate = b.Read<float>();
		tmp.moving_starship_script_link.acceleration_completed = b.Read<float>();
		float new_destination_x = b.Read<float>();
		float new_destination_y = b.Read<float>();
		float new_destination_z = b.Read<float>();
		tmp.moving_starship_script_link.current_destination_position = new Vector3(new_destination_x, new_destination_y, new_destination_z);	
		// Intercept speed and time come from the moving script's saved state, so a ship in flight
		// keeps its computed intercept instead of recomputing it.
		tmp.moving_starship_script_link.intercept_speed = b.Read<float>();//yes this is a bit more complicated than other vars - but its needed and fixes the issue that was happening in the save/restore
		tmp.moving_starship_script_link.intercept_time = b.Read<float>();

		// Active flags are applied in SaveShip's order; the ship object itself is set last, after
		// all its data has been read.
		tmp.starship_render_object.SetActive (b.Read<bool>());
		tmp.starship_icon_object.transform.parent.gameObject.SetActiveRecursively(b.Read<bool>());

		tmp.starship_render_object.GetComponent<ScaleRelativeToCamera>().enabled = b.Read<bool>();
		tmp.gameObject.SetActive(b.Read<bool>());
	}
	
	/// <summary>
	/// Reads one utility ship in saved order so the stream stays aligned, then passes its owner,
	/// type, targets, origin, location and interstellar phase to SpawnUtilityShip.
	/// </summary>
	private void LoadUtilityShip(ES2Reader b){
		int utility_ship_owning_company = b.Read<int> ();
		Constants.utility_ship_type utility_ship_type = (Constants.utility_ship_type) b.Read<int> ();
		
		int utility_ship_planetoid_target = b.Read<int> ();
		int utility_ship_starship_target = b.Read<int> ();
		
		int origin_planetoid_id = b.Read<int> ();
		int origin_surface_building_id = b.Read<int> ();

		float base_move_rate_interstellar = b.Read<float> ();
		float base_move_rate_intrasystem = b.Read<float> ();

		// C# evaluates arguments left to right, so the three reads fill x, y and z in the order
		// they were written.
		Vector3 utility_ship_location = new Vector3 ( b.Read<float> (), b.Read<float> (), b.Read<float> ());

		Starship.starship_interstellar_flight_progress interstellar_flight_process = (Starship.starship_interstellar_flight_progress)b.Read<int>();

		Vector3 current_target_destination_location = new Vector3 ( b.Read<float> (), b.Read<float> (), b.Read<float> ());

		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.SpawnUtilityShip (utility_ship_owning_company, utility_ship_type, utility_ship_planetoid_target, utility_ship_starship_target, origin_planetoid_id, origin_surface_building_id, utility_ship_location,interstellar_flight_process);
	}
	
	/// <summary>
	/// Rebuilds a passenger record and appends it, so passengers keep their saved order in the
	/// manager's list.
	/// </summary>
	private void LoadPassenger(ES2Reader b){
		Passenger_Manager.class_passenger newPassenger = new Passenger_Manager.class_passenger();
		newPassenger.passenger_id = b.Read<int>();
		newPassenger.passenger_is_active = b.Read<bool>();
		newPassenger.which_passenger_type = (Constants.passenger_type)b.Read<int>();
		newPassenger.home_planetoid_id = b.Read<int> ();
		newPassenger.next_hop_planetoid_id = b.Read<int> ();
		newPassenger.final_destination_planetoid_id = b.Read<int>();
		newPassenger.waiting_start_day = b.Read<int>();
		newPassenger.desired_luxury_level = b.Read<float>();
		newPassenger.willing_to_pay_limit = b.Read<float> ();
		Globals.simulation_master.GetComponent<Simulation_Master>().passenger_manager_link.passengers.Add(newPassenger);
	}
	
	/// <summary>
	/// Creates an AI object under the AI manager, adds it to ai_list right away, then fills bases,
	/// actions, flights, ships and opportunities in SaveAI's order.
	/// </summary>
	private void LoadAI(ES2Reader b){
		GameObject go = new GameObject ();
		AI ai = go.AddComponent<AI> ();

		go.transform.parent = simulation_master_script.ai_manager_link.transform;

		ai.company_id = b.Read<int> ();
		// Uses the company GameObject's name, which LoadCompany set to the company name, giving
		// objects such as "AI Nova".
		go.name = "AI " + simulation_master_script.company_manager_link.companies [ai.company_id].name;
		ai.difficulty = (Constants.Difficulty)b.Read<int> ();
		ai.motivation_type = (AI_Manager.AI_Motivation_Type)b.Read<int> ();
		ai.ai_manager_link = simulation_master_script.ai_manager_link;

		simulation_master_script.ai_manager_link.ai_list.Add (ai);

		int totBases = b.Read<int> ();
		for (int i = 0; i < totBases; i ++) {
			int spaceport_id = b.Read<int> ();
			int planet_id = b.Read<int> ();
			AI.AI_Base new_base = new AI.AI_Base (spaceport_id, planet_id);

			int totGatesOwned = b.Read<int>();
			for (int j = 0; j < totGatesOwned; j ++) {
				new_base.gates_owned.Add (b.Read<int> ());
			}

			ai.bases.Add (new_base);
		}

		int totActions = b.Read<int> ();
		for (int i = 0; i < totActions; i ++) {
			AI.AI_Action_Type action_type = (AI.AI_Action_Type)b.Read<int> ();
			// Each action starts with an empty ID list, then gets the saved IDs appended.
			AI.AI_Action new_action = new AI.AI_Action (action_type, new int[]{});
			int totTargetLists = b.Read<int> ();
			for (int j = 0; j < totTargetLists; j ++) {
				new_action.ids.Add (b.Read<int> ());
			}
			ai.actions.Add (new_action);
		}

		int totFlights = b.Read<int> ();
		for (int i = 0; i < totFlights; i ++) {
			int flight_id = b.Read<int> ();
			int origin_planet_id = b.Read<int> ();
			int destination_planet_id = b.Read<int> ();
			float score = b.Read<float> ();
			float distance = b.Read<float> ();
			int totCargoTypes = b.Read<int> ();
			List<Constants.cargo_type> ai_cargo_types = new List<Constants.cargo_type> ();
			for (int j = 0; j < totCargoTypes; j ++) {
				ai_cargo_types.Add ((Constants.cargo_type)b.Read<int> ());
			}
			// The constructor receives the read values; profit, assigned ship count and cooldown
			// are set after it.
			AI.AI_Flight new_flight = new AI.AI_Flight (flight_id, origin_planet_id, destination_planet_id, score, distance, ai_cargo_types);
			new_flight.profit = b.Read<float> ();
			new_flight.ships_assigned_to_this_flight = b.Read<int> ();
			new_flight.flight_changed_recently_cooldown = b.Read<int> ();
			ai.flights.Add (new_flight);
		}

		int totShips = b.Read<int> ();
		for (int i = 0; i < totShips; i ++) {
			int ship_id = b.Read<int> ();
			int ai_cargo_type_size = b.Read<int> ();
			List<Constants.cargo_type> ship_ai_cargo_types = new List<Constants.cargo_type> ();
			for (int j = 0; j < ai_cargo_type_size; j ++) {
				ship_ai_cargo_types.Add ((Constants.cargo_type)b.Read<int> ());
			}
			AI.AI_Ship new_ship = new AI.AI_Ship (ship_id, ship_ai_cargo_types);
			new_ship.flight_id = b.Read<int> ();
			ai.ships.Add (new_ship);
		}

		int toptOpportunities = b.Read<int> ();
		for (int i = 0; i < toptOpportunities; i ++) {
			int origin_planet_id = b.Read<int> ();
			int destination_planet_id = b.Read<int> ();
			float score = b.Read<float> ();
			// Exactly 12 floats are read per opportunity, matching the unprefixed scores SaveAI
			// writes.
			float[] scores = new float[12];
			for (int j = 0; j < scores.Length; j ++) {
				scores [j] = b.Read<float> ();
			}
			float distance = b.Read<float> ();
			AI.AI_Opportunities_Score new_opportunity = new AI.AI_Opportunities_Score (origin_planet_id, destination_planet_id, score, scores, distance);
			ai.opportunities.Add (new_opportunity);
		}
	}
	
	/// <summary>
	/// Reads the eight company setup slots and three player settings through
	/// Globals.simulation_master, and marks each exact-match palette color as taken.
	/// </summary>
	private void LoadCompanyData(ES2Reader b){
		for(int i = 0; i < 8; i ++){
			Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].controller_type = (Constants.ControllerType)b.Read<int>();
			Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].company_name = b.Read<string>();
			Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].difficulty = (Constants.Difficulty)b.Read<int>();
			string savedColor;
			savedColor = b.Read<string> ();
			Color myColor;
			ColorUtility.TryParseHtmlString("#" + savedColor, out myColor);
			Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].company_color = myColor;
			Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].owner = (Steamworks.CSteamID)b.Read<ulong>();
			
			// Each palette entry equal to this slot's color is marked unavailable, so a new
			// company cannot pick a color already in use.
			for(int j = 0; j < Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.possible_colors.Length; j ++){
				if(Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].company_color == Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.possible_colors[j]){
					Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.available_colors[j] = false;
				}
			}
		}
		Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.player_difficulty = (Constants.Difficulty)b.Read<int>();
		Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.humans_starting_cash = b.Read<float>();
		Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.humans_starting_loan = b.Read<float>();
	}

	/// <summary>
	/// Recreates a dust object by its saved name, at the saved position and rotation, under the
	/// simulation object.
	/// </summary>
	private void LoadDust(ES2Reader b){
		string nameOfDust = b.Read<string> ();
		float posX = b.Read<float> ();
		float posY = b.Read<float> ();
		float posZ = b.Read<float> ();
		float rotX = b.Read<float> ();
		float rotY = b.Read<float> ();
		float rotZ = b.Read<float> ();
		// The saved name selects the prefab; a name not listed here spawns nothing, but its seven
		// values were already read, so the stream stays aligned.
		switch (nameOfDust) {
		case "Galaxy_Dust_1(Clone)":
			Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_1_prefab, new Vector3(posX, posY, posZ), Quaternion.Euler(new Vector3(rotX, rotY, rotZ)), Globals.simulation_master.transform);
			break;
		case "Galaxy_Dust_2(Clone)":
			Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_2_prefab, new Vector3(posX, posY, posZ), Quaternion.Euler(new Vector3(rotX, rotY, rotZ)), Globals.simulation_master.transform);
			break;
		case "Galaxy_Dust_3(Clone)":
			Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_3_prefab, new Vector3(posX, posY, posZ), Quaternion.Euler(new Vector3(rotX, rotY, rotZ)), Globals.simulation_master.transform);
			break;
		case "Galaxy_Dust_4(Clone)":
			Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_4_prefab, new Vector3(posX, posY, posZ), Quaternion.Euler(new Vector3(rotX, rotY, rotZ)), Globals.simulation_master.transform);
			break;
		case "Galaxy_Dust_5(Clone)":
			Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_5_prefab, new Vector3(posX, posY, posZ), Quaternion.Euler(new Vector3(rotX, rotY, rotZ)), Globals.simulation_master.transform);
			break;
		case "Galaxy_Dust_6(Clone)":
			Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_6_prefab, new Vector3(posX, posY, posZ), Quaternion.Euler(new Vector3(rotX, rotY, rotZ)), Globals.simulation_master.transform);
			break;
		case "Galaxy_Dust_7(Clone)":
			Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_7_prefab, new Vector3(posX, posY, posZ), Quaternion.Euler(new Vector3(rotX, rotY, rotZ)), Globals.simulation_master.transform);
			break;
		case "Galaxy_Dust_8_center(Clone)":
			Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_8_prefab, new Vector3(posX, posY, posZ), Quaternion.Euler(new Vector3(rotX, rotY, rotZ)), Globals.simulation_master.transform);
			break;
		case "Galaxy_Dust_9_red_nebula_a(Clone)":
			Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_9_nebula_a, new Vector3(posX, posY, posZ), Quaternion.Euler(new Vector3(rotX, rotY, rotZ)), Globals.simulation_master.transform);
			break;
		case "Galaxy_Dust_10_red_nebula_b(Clone)":
			Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_10_nebula_b, new Vector3(posX, posY, posZ), Quaternion.Euler(new Vector3(rotX, rotY, rotZ)), Globals.simulation_master.transform);
			break;
		case "Galaxy_Dust_11_edge_blue(Clone)":
			Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_11_blue_edges, new Vector3(posX, posY, posZ), Quaternion.Euler(new Vector3(rotX, rotY, rotZ)), Globals.simulation_master.transform);
			break;
		case "Galaxy_Dust_12_red_nebula_c(Clone)":
			Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_12_nebula_c, new Vector3(posX, posY, posZ), Quaternion.Euler(new Vector3(rotX, rotY, rotZ)), Globals.simulation_master.transform);
			break;
		}
	}

	/// <summary>
	/// Same reads as LoadCompanyData, but through game_settings_script_link, so the lobby can load
	/// a setup before any simulation exists.
	/// </summary>
	private void LobbyLoadCompanyData(ES2Reader b){
		for(int i = 0; i < 8; i ++){
			game_settings_script_link.companies_to_setup[i].controller_type = (Constants.ControllerType)b.Read<int>();
			game_settings_script_link.companies_to_setup[i].company_name = b.Read<string>();
			game_settings_script_link.companies_to_setup[i].difficulty = (Constants.Difficulty)b.Read<int>();
			string savedColor;
			savedColor = b.Read<string> ();
			Color myColor;
			ColorUtility.TryParseHtmlString("#" + savedColor, out myColor);
			game_settings_script_link.companies_to_setup[i].company_color = myColor;
			game_settings_script_link.companies_to_setup[i].owner = (Steamworks.CSteamID)b.Read<ulong>();
			
			for(int j = 0; j < game_settings_script_link.possible_colors.Length; j ++){
				if(game_settings_script_link.companies_to_setup[i].company_color == game_settings_script_link.possible_colors[j]){
					game_settings_script_link.available_colors[j] = false;
				}
			}
		}
		game_settings_script_link.player_difficulty = (Constants.Difficulty)b.Read<int>();
		game_settings_script_link.humans_starting_cash = b.Read<float>();
		game_settings_script_link.humans_starting_loan = b.Read<float>();
	}

	/// <summary>
	/// Rebuilds one condition or subsidy, appends it, then sets its text fields for the affected
	/// planetoid using its new last index.
	/// </summary>
	void LoadSubsidies(ES2Reader b){
		Conditions_And_Subsidies_Script.class_conditions_and_subsidies newConditionAndSubsidy = new Conditions_And_Subsidies_Script.class_conditions_and_subsidies();
		
		newConditionAndSubsidy.condition_and_subsidy_type = b.Read<int>();
		newConditionAndSubsidy.which_delivery_planetoid_affected = b.Read<int>();
		newConditionAndSubsidy.which_cargo_type_affecting = (Constants.cargo_type)b.Read<int>();
		
		newConditionAndSubsidy.increased_production = b.Read<float>();
		newConditionAndSubsidy.increased_consumption = b.Read<float>();
		
		newConditionAndSubsidy.cash_reward_per_delivered_unit = b.Read<float>();
		newConditionAndSubsidy.reputation_reward_per_delivered_unit = b.Read<float>();
		
		newConditionAndSubsidy.reputation_gained_with_what_planet = b.Read<int>();
		
		newConditionAndSubsidy.expires_on_date = b.Read<int>();
		newConditionAndSubsidy.expiration_logic_function = b.Read<int>();
		
		newConditionAndSubsidy.tooltip_text = b.Read<string>();
		newConditionAndSubsidy.news_text = b.Read<string>();
		
		simulation_master_script.conditions_and_subsidies_link.conditions_and_subsidies.Add(newConditionAndSubsidy);
		
		// Count - 1 is the index of the record just added; the planetoid is looked up directly by
		// its ID in the celestial object list.
		simulation_master_script.conditions_and_subsidies_link.SetTextFieldsOfConditionsAndSubsidies(simulation_master_script.conditions_and_subsidies_link.conditions_and_subsidies.Count - 1, Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[newConditionAndSubsidy.which_delivery_planetoid_affected].GetComponent<Planetoid>(), false);
	}
	
}
