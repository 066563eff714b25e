/*
 * Holds the settings the menus build up before a game starts: galaxy size and star count, starting
 * cash and loans for humans and AI, difficulties, and one setup record per company slot. Start
 * clears every slot and fills the ten-colour palette. After that, a preset, a tutorial or the
 * custom-game path writes the slots. Presets and custom games claim colours through
 * FindAvailableColorForCompany and pick unique AI names through FindAvailableNameForAICompany.
 * Colour ownership lives in the parallel available_colors and possible_colors arrays, and
 * ResetCompaines and ResetCompany give colours back. SetGamemode passes the casual or competitive
 * choice on to the lobby script.
 */
using UnityEngine;


using Steamworks;


public class Game_Settings_Script : MonoBehaviour
{
	/// <summary>
	/// Galaxy parameters are written by every preset, tutorial and custom setup; in a custom game
	/// number_of_stars also decides how many companies are created.
	/// </summary>
	public float size_of_galaxy;
	public int number_of_stars;
	public int galaxy_dust_1_to_100;
	/// <summary>
	/// For custom games the AI cash and loan come from ChangeAIDifficultyForCustomGame, not from
	/// SetSettingsForCustomGame, which only writes the human pair.
	/// </summary>
	public float humans_starting_cash;
	public float humans_starting_loan;
	public float ai_starting_cash;
	public float ai_starting_loan;
	public bool vr_mode_is_enabled;
	public bool competitive; //Either competitive or casual game mode

	//These values for the main game to take when allocating initial starting resources
	public Constants.Difficulty player_difficulty;
	/// <summary>
	/// SetSettingsForCustomGame copies player_difficulty into slot 0 and ai_difficulty into each AI
	/// slot it creates.
	/// </summary>
	public Constants.Difficulty ai_difficulty;

	/// <summary>
	/// Setup record for one company slot: who controls it, its name, difficulty, colour, owning
	/// Steam account and lobby ready flag.
	/// </summary>
	[System.Serializable]
	public class class_company_setup_data
	{
		public Constants.ControllerType controller_type;
		public string company_name;
		public Constants.Difficulty difficulty;
		public Color company_color;
		/// <summary>
		/// Set to the local Steam user for slot 0 when a custom game is built, and to CSteamID.Nil
		/// by the reset methods.
		/// </summary>
		public CSteamID owner;
		public bool ready;
	}

	/// <summary>
	/// Slots are indexed from 0 up to Constants.MAX_NUMBER_OF_COMPANIES, and slot 0 is always the local
	/// human in the presets, tutorials and custom games.
	/// </summary>
	public class_company_setup_data[] companies_to_setup = new class_company_setup_data[Constants.MAX_NUMBER_OF_COMPANIES];

	public bool LobbyLoaded;

	/// <summary>
	/// Every preset and tutorial sets this to 1, the same as its initial value.
	/// </summary>
	public int game_mode_to_pass = 1;

	/// <summary>
	/// True only after a difficulty preset; tutorials set it false, and the custom path leaves it
	/// as it was.
	/// </summary>
	public bool is_predefined_game;

	public SteamLobbyP2PScript lobbyP2P_link;

	/// <summary>
	/// Parallel to possible_colors: entry i stays true while possible_colors[i] is not claimed by
	/// any slot.
	/// </summary>
	public bool[] available_colors = new bool[10];
	public Color[] possible_colors = new Color[10];
	/// <summary>
	/// Presets and tutorials set this false; custom games copy it from the random_starting_system
	/// argument.
	/// </summary>
	public bool use_random_sol_galaxy = true;

	// Use this for initialization
	private void Awake()
	{
		// Reads the VR toggle from the VRModeScript on the object named Canvas; whichever way it
		// is set, the global camera transform comes from main_monitor_camera.
		vr_mode_is_enabled = GameObject.Find("Canvas").GetComponent<VRModeScript>().vr_mode_is_on;

		if (vr_mode_is_enabled)
		{
			Globals.main_camera_transform = GameObject.Find("main_monitor_camera").transform;

		}
		else
		{
			Globals.main_camera_transform = GameObject.Find("main_monitor_camera").transform;
		}
	}

	void Start ()
	{
		// Clearing writes black, not palette entries, so it can run before the palette is filled;
		// the palette must be filled before any preset or custom setup claims a colour.
		ClearGameSetupSettings();

		possible_colors[0] = Color.red;
		possible_colors[1] = Color.blue;
		possible_colors[2] = Color.green;
		possible_colors[3] = Color.yellow;
		possible_colors[4] = Color.magenta;
		possible_colors[5] = Color.cyan;
		possible_colors[6] = new Color(1, 0.73f, 0.62f); //pink
		possible_colors[7] = new Color(1, .65f, 0.0f); //orange
		possible_colors[8] = Color.gray;
		possible_colors[9] = Color.white;
	}


	/// <summary>
	/// The three tutorial setups set this to 0, 1 or 2; no other method here changes it from its
	/// initial value.
	/// </summary>
	public int tutorial_to_load = -5;

	void Update()
	{

	}

	/// <summary>
	/// Empties every slot and frees all ten colours, but leaves owner and ready untouched, unlike
	/// ResetCompaines.
	/// </summary>
	public void ClearGameSetupSettings()
	{
		for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++)
		{
			companies_to_setup[i].company_color = new Color(0,0,0);
			companies_to_setup[i].company_name = string.Empty;
			companies_to_setup[i].controller_type = Constants.ControllerType.no_company_to_control;
			companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_easy;
		}

		for (int i = 0; i < available_colors.Length; i++)
		{
			available_colors[i] = true;
		}
	}

	/// <summary>
	/// Dispatches to the preset for the chosen difficulty; any other Difficulty value leaves the
	/// settings unchanged.
	/// </summary>
	public void PredefinedGameSelected(Constants.Difficulty which_difficulty_selected)
	{
		if (which_difficulty_selected == Constants.Difficulty.difficulty_easy)
		{
			SetSettingsForEasyPredefinedGame();
		}
		else if (which_difficulty_selected == Constants.Difficulty.difficulty_normal)
		{
			SetSettingsForNormalPredefinedGame();
		}
		else if (which_difficulty_selected == Constants.Difficulty.difficulty_hard)
		{
			SetSettingsForHardPredefinedGame();
		}
		else if (which_difficulty_selected == Constants.Difficulty.difficulty_unfair)
		{
			SetSettingsForUnfairPredefinedGame();
		}
	}

	/// <summary>
	/// Easy preset: slot 0 is the local human in red, then four AI slots follow. Red is already
	/// marked taken, so on a fully free palette the AIs get blue, green, yellow and magenta in that
	/// order. Nothing is cleared here first, so colours and names left by an earlier setup stay in
	/// place unless ClearGameSetupSettings or ResetCompaines ran before.
	/// </summary>
	public void SetSettingsForEasyPredefinedGame()
	{
		// The difficulty label is stored on the networking manager's stats script, separately from
		// the slot difficulties.
		Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().difficulty = "Easy";
		game_mode_to_pass = 1;
		is_predefined_game = true;

		size_of_galaxy = 25000;
		number_of_stars = 20;
		use_random_sol_galaxy = false;

		humans_starting_cash = 350000;
		humans_starting_loan = 0;
		ai_starting_cash = 200000;
		ai_starting_loan = 50000;

		companies_to_setup[0].company_color = possible_colors[0];//just red for now
		available_colors[0] = false;
		companies_to_setup[0].company_name = "Interstellar Transport";
		companies_to_setup[0].controller_type = Constants.ControllerType.controller_type_local_human;
		companies_to_setup[0].difficulty = Constants.Difficulty.difficulty_easy;

		// Each colour is marked taken before the next iteration, so every AI gets a different
		// palette entry.
		for (int i = 1; i < 5; i++) //4 ais
		{
			int which_index_color_to_use = FindAvailableColorForCompany();
			available_colors[which_index_color_to_use] = false; //Set it as taken
			companies_to_setup[i].company_color = possible_colors[which_index_color_to_use];
			companies_to_setup[i].company_name = FindAvailableNameForAICompany();
			companies_to_setup[i].controller_type = Constants.ControllerType.controller_type_ai;
			companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_easy;
		}
	}


	/// <summary>
	/// Normal preset: the AI starts with more cash than the human, and three AI slots (1 to 3) are
	/// filled at normal difficulty.
	/// </summary>
	public void SetSettingsForNormalPredefinedGame()
	{
		Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().difficulty = "Normal";
		game_mode_to_pass = 1;
		is_predefined_game = true;

		size_of_galaxy = 30000;
		number_of_stars = 25;
		use_random_sol_galaxy = false;

		humans_starting_cash = 225000;
		humans_starting_loan = 0;
		ai_starting_cash = 270000;
		ai_starting_loan = 0;

		companies_to_setup[0].company_color = possible_colors[0];//just red for now
		available_colors[0] = false;
		companies_to_setup[0].company_name = "Interstellar Transport";
		companies_to_setup[0].controller_type = Constants.ControllerType.controller_type_local_human;
		companies_to_setup[0].difficulty = Constants.Difficulty.difficulty_normal;

		for (int i = 1; i < 4; i++) //3 ais
		{
			int which_index_color_to_use = FindAvailableColorForCompany();
			available_colors[which_index_color_to_use] = false; //Set it as taken
			companies_to_setup[i].company_color = possible_colors[which_index_color_to_use];
			companies_to_setup[i].company_name = FindAvailableNameForAICompany();
			companies_to_setup[i].controller_type = Constants.ControllerType.controller_type_ai;
			companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_normal;
		}
	}

	/// <summary>
	/// Hard preset: the human starts with 150000 cash and a 50000 loan against the AI's 380000, and
	/// two AI slots are filled.
	/// </summary>
	public void SetSettingsForHardPredefinedGame()
	{
		Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().difficulty = "Hard";
		game_mode_to_pass = 1;
		is_predefined_game = true;

		size_of_galaxy = 35000;
		number_of_stars = 30;
		use_random_sol_galaxy = false;

		humans_starting_cash = 150000;
		humans_starting_loan = 50000;
		ai_starting_cash = 380000;
		ai_starting_loan = 0;

		companies_to_setup[0].company_color = possible_colors[0];//just red for now
		available_colors[0] = false;
		companies_to_setup[0].company_name = "Interstellar Transport";
		companies_to_setup[0].controller_type = Constants.ControllerType.controller_type_local_human;
		companies_to_setup[0].difficulty = Constants.Difficulty.difficulty_hard;

		for (int i = 1; i < 3; i++) //2 ais
		{
			int which_index_color_to_use = FindAvailableColorForCompany();
			available_colors[which_index_color_to_use] = false; //Set it as taken
			companies_to_setup[i].company_color = possible_colors[which_index_color_to_use];
			companies_to_setup[i].company_name = FindAvailableNameForAICompany();
			companies_to_setup[i].controller_type = Constants.ControllerType.controller_type_ai;
			companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_hard;
		}
	}

	/// <summary>
	/// Unfair preset: the largest galaxy and most stars of the four presets, a single AI slot, and
	/// the human starting with the biggest loan.
	/// </summary>
	public void SetSettingsForUnfairPredefinedGame()
	{
		Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().difficulty = "Unfair";
		game_mode_to_pass = 1;
		is_predefined_game = true;

		size_of_galaxy = 40000;
		number_of_stars = 35;
		use_random_sol_galaxy = false;

		humans_starting_cash = 75000;
		humans_starting_loan = 100000;
		ai_starting_cash = 480000;
		ai_starting_loan = 0;

		companies_to_setup[0].company_color = possible_colors[0];//just red for now
		available_colors[0] = false;
		companies_to_setup[0].company_name = "Interstellar Transport";
		companies_to_setup[0].controller_type = Constants.ControllerType.controller_type_local_human;
		companies_to_setup[0].difficulty = Constants.Difficulty.difficulty_unfair;

		for (int i = 1; i < 2; i++) //1 ai
		{
			int which_index_color_to_use = FindAvailableColorForCompany();
			available_colors[which_index_color_to_use] = false; //Set it as taken
			companies_to_setup[i].company_color = possible_colors[which_index_color_to_use];
			companies_to_setup[i].company_name = FindAvailableNameForAICompany();
			companies_to_setup[i].controller_type = Constants.ControllerType.controller_type_ai;
			companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_unfair;
		}
	}
	/// <summary>
	/// Each tutorial fills only slot 0, marks the game as not predefined and picks the tutorial
	/// index; the AI cash values are set although no AI slot is written.
	/// </summary>
	public void SetSettingsForTutorial1()
	{
		game_mode_to_pass = 1;
		is_predefined_game = false;

		size_of_galaxy = 5000;
		number_of_stars = 8;
		use_random_sol_galaxy = false;

		humans_starting_cash = 4000;
		humans_starting_loan = 0;
		ai_starting_cash = 270000;
		ai_starting_loan = 0;

		companies_to_setup[0].company_color = possible_colors[0];//just red for now
		available_colors[0] = false;
		companies_to_setup[0].company_name = "Tutorial Transport";
		companies_to_setup[0].controller_type = Constants.ControllerType.controller_type_local_human;
		companies_to_setup[0].difficulty = Constants.Difficulty.difficulty_normal;

		tutorial_to_load = 0;
	}

	/// <summary>
	/// Same layout as the first tutorial, with 45000 starting cash and tutorial index 1.
	/// </summary>
	public void SetSettingsForTutorial2()
	{
		game_mode_to_pass = 1;
		is_predefined_game = false;

		size_of_galaxy = 5000;
		number_of_stars = 8;
		use_random_sol_galaxy = false;

		humans_starting_cash = 45000;
		humans_starting_loan = 0;
		ai_starting_cash = 270000;
		ai_starting_loan = 0;

		companies_to_setup[0].company_color = possible_colors[0];//just red for now
		available_colors[0] = false;
		companies_to_setup[0].company_name = "Tutorial Transport";
		companies_to_setup[0].controller_type = Constants.ControllerType.controller_type_local_human;
		companies_to_setup[0].difficulty = Constants.Difficulty.difficulty_normal;

		tutorial_to_load = 1;
	}

	/// <summary>
	/// Same layout again, with 650000 starting cash and tutorial index 2.
	/// </summary>
	public void SetSettingsForTutorial3()
	{
		game_mode_to_pass = 1;
		is_predefined_game = false;

		size_of_galaxy = 5000;
		number_of_stars = 8;
		use_random_sol_galaxy = false;

		humans_starting_cash = 650000;
		humans_starting_loan = 0;
		ai_starting_cash = 270000;
		ai_starting_loan = 0;

		companies_to_setup[0].company_color = possible_colors[0];//just red for now
		available_colors[0] = false;
		companies_to_setup[0].company_name = "Tutorial Transport";
		companies_to_setup[0].controller_type = Constants.ControllerType.controller_type_local_human;
		companies_to_setup[0].difficulty = Constants.Difficulty.difficulty_normal;

		tutorial_to_load = 2;
	}

	/// <summary>
	/// Re-reads the VR flag, so a change made in the menu after Awake is carried over.
	/// </summary>
	public void TransferSettingsFromMainMenuToMainGame()
	{
		//Transfer some data here for the main game to take
		vr_mode_is_enabled = GameObject.Find("Canvas").GetComponent<VRModeScript>().vr_mode_is_on;
	}

	/// <summary>
	/// Takes the lowest free palette index. When all ten are taken it returns Constants.NONE,
	/// and the callers use the result directly as an array index.
	/// </summary>
	public int FindAvailableColorForCompany()
	{
		// The scan is linear, so the lowest free index wins: with 0 and 1 taken it returns 2,
		// which Start filled with green.
		for (int i = 0; i < available_colors.Length; i++)
		{
			if (available_colors[i] == true)
			{
				return i;
			}
		}

		//ERROR!
		return Constants.NONE;
	}

	/// <summary>
	/// Draws one of twelve fixed names at random and repeats until no slot already uses it, so at
	/// least one of the twelve must be free when this is called.
	/// </summary>
	public string FindAvailableNameForAICompany()
	{
		//Check against what names have already been entered, never select those
		string return_val = "Sumting_Wong";
		bool name_valid = false;

		while (!name_valid)
		{
			name_valid = true;
			// Integer Random.Range excludes its upper bound, so this yields 1 to 12, one value for
			// each name below.
			int counter_names = UnityEngine.Random.Range(1, 13);

			if (counter_names == 1)
				return_val = "Earth Spacelines";
			else if (counter_names == 2)
				return_val = "Sol Excursions";
			else if (counter_names == 3)
				return_val = "NASTA";
			else if (counter_names == 4)
				return_val = "ESTA";
			else if (counter_names == 5)
				return_val = "Vurgin Spacelines";
			else if (counter_names == 6)
				return_val = "American Spacelines";
			else if (counter_names == 7)
				return_val = "Lunar Excursions";
			else if (counter_names == 8)
				return_val = "Blue Origination";
			else if (counter_names == 9)
				return_val = "European Spacelines";
			else if (counter_names == 10)
				return_val = "Asian Spacelines";
			else if (counter_names == 11)
				return_val = "Delta Spaceways";
			else if (counter_names == 12)
				return_val = "Sol Transportation";

			// Every slot is checked, including empty ones, whose empty names never match a
			// candidate.
			for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++)
			{
				if (companies_to_setup[i].company_name == return_val)
				{
					name_valid = false;
				}
			}
		}

		return return_val;
	}

	/// <summary>
	/// The first call, while slot 0 is not yet a local human, fills slot 0 and creates the AI
	/// slots. Later calls only update the galaxy and human money values and keep the existing
	/// companies.
	/// </summary>
	public void SetSettingsForCustomGame(float size, float stars, float cash, float loan, bool random_starting_system)
	{
		if (companies_to_setup[0].controller_type != Constants.ControllerType.controller_type_local_human)
		{
			size_of_galaxy = size;
			// The star count arrives as a float and is truncated, so 149.9 becomes 149.
			number_of_stars = (int)stars;
			humans_starting_cash = cash;
			humans_starting_loan = loan;
			use_random_sol_galaxy = random_starting_system;

			companies_to_setup[0].company_color = possible_colors[0];//just red for now
			available_colors[0] = false;
			companies_to_setup[0].company_name = "Interstellar Transport";
			companies_to_setup[0].controller_type = Constants.ControllerType.controller_type_local_human;
			// Uses whatever player_difficulty holds, so a ChangePlayerDifficultyForCustomGame call
			// made earlier decides slot 0's difficulty.
			companies_to_setup[0].difficulty = player_difficulty;
			companies_to_setup[0].owner = SteamUser.GetSteamID();

			// The company count grows with the star count. For 150 stars, 150 / 37.5 = 4.0, so i
			// runs from 1 to 3 and three AI slots are made. For 160 stars the limit is 4.27,
			// giving four AI slots, and 37 stars or fewer give none. The star count must keep this
			// within the slot array and the ten colours.
			for (int i = 1; i < Mathf.Abs(number_of_stars / 37.5f); i++)
			{
				int which_index_color_to_use = FindAvailableColorForCompany();
				available_colors[which_index_color_to_use] = false; //Set it as taken
				companies_to_setup[i].company_color = possible_colors[which_index_color_to_use];
				companies_to_setup[i].company_name = FindAvailableNameForAICompany();

				if (i < Mathf.Abs(number_of_stars / 37.5f))
				{
					companies_to_setup[i].controller_type = Constants.ControllerType.controller_type_ai;
				}
				else
				{
					companies_to_setup[i].controller_type = Constants.ControllerType.no_company_to_control;
				}
				// AI slots take the current ai_difficulty, so an AI difficulty chosen before this
				// call applies to them directly.
				companies_to_setup[i].difficulty = ai_difficulty;
			}
		}
		else //host settings updates
		{
			// The galaxy and human money values change here, but no slot is touched.
			use_random_sol_galaxy = random_starting_system;
			size_of_galaxy = size;
			number_of_stars = (int)stars;
			humans_starting_cash = cash;
			humans_starting_loan = loan;
		}
	}

	/// <summary>
	/// Records the human difficulty and applies it to every slot run by a local or remote human; AI
	/// slots are unchanged, and values outside the four cases have no effect.
	/// </summary>
	public void ChangePlayerDifficultyForCustomGame(Constants.Difficulty difficulty)
	{
		switch (difficulty)
		{
			case Constants.Difficulty.difficulty_easy:
				player_difficulty = Constants.Difficulty.difficulty_easy;
				for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++)
				{
					if (companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_local_human
						|| companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_remote_human)
					{
						companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_easy;
					}
				}
				break;

			case Constants.Difficulty.difficulty_normal:
				player_difficulty = Constants.Difficulty.difficulty_normal;
				for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++)
				{
					if (companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_local_human
						|| companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_remote_human)
					{
						companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_normal;
					}
				}
				break;

			case Constants.Difficulty.difficulty_hard:
				player_difficulty = Constants.Difficulty.difficulty_hard;
				for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++)
				{
					if (companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_local_human
						|| companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_remote_human)
					{
						companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_hard;
					}
				}
				break;

			case Constants.Difficulty.difficulty_unfair:
				player_difficulty = Constants.Difficulty.difficulty_unfair;
				for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++)
				{
					if (companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_local_human
						|| companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_remote_human)
					{
						companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_unfair;
					}
				}
				break;
		}
	}

	/// <summary>
	/// Records the AI difficulty and sets the AI starting money, from 450000 cash on easy down to
	/// 200000 cash plus a 50000 loan on unfair. It then applies the difficulty to every existing AI
	/// slot; slots created later pick up ai_difficulty in SetSettingsForCustomGame.
	/// </summary>
	public void ChangeAIDifficultyForCustomGame(Constants.Difficulty difficulty)
	{
		switch (difficulty)
		{
			case Constants.Difficulty.difficulty_easy:
				ai_difficulty = Constants.Difficulty.difficulty_easy;
				ai_starting_cash = 450000;
				ai_starting_loan = 0;
				for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++)
				{
					if (companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_ai)
					{
						companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_easy;
					}
				}
				break;

			case Constants.Difficulty.difficulty_normal:
				ai_difficulty = Constants.Difficulty.difficulty_normal;
				ai_starting_cash = 350000;
				ai_starting_loan = 0;
				for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++)
				{
					if (companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_ai)
					{
						companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_normal;
					}
				}
				break;

			case Constants.Difficulty.difficulty_hard:
				ai_difficulty = Constants.Difficulty.difficulty_hard;
				ai_starting_cash = 250000;
				ai_starting_loan = 0;
				for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++)
				{
					if (companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_ai)
					{
						companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_hard;
					}
				}
				break;

			case Constants.Difficulty.difficulty_unfair:
				ai_difficulty = Constants.Difficulty.difficulty_unfair;
				ai_starting_cash = 200000;
				ai_starting_loan = 50000;
				for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++)
				{
					if (companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_ai)
					{
						companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_unfair;
					}
				}
				break;
		}

	}

	/// <summary>
	/// Full reset of every slot, including owner and ready, and frees all ten colours.
	/// </summary>
	public void ResetCompaines()
	{
		for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++)
		{
			companies_to_setup[i].controller_type = Constants.ControllerType.no_company_to_control;
			companies_to_setup[i].company_name = string.Empty;
			companies_to_setup[i].difficulty = Constants.Difficulty.difficulty_easy;
			companies_to_setup[i].company_color = Color.black;
			companies_to_setup[i].owner = CSteamID.Nil;
			companies_to_setup[i].ready = false;
		}

		for (int i = 0; i < available_colors.Length; i++)
		{
			available_colors[i] = true;
		}
	}

	/// <summary>
	/// Empties one slot and returns its colour to the pool by matching it against the palette; the
	/// slot's colour is set to black only when a palette entry matched.
	/// </summary>
	public void ResetCompany(int counter_eai)
	{
		companies_to_setup[counter_eai].controller_type = Constants.ControllerType.no_company_to_control;
		companies_to_setup[counter_eai].company_name = string.Empty;
		companies_to_setup[counter_eai].difficulty = Constants.Difficulty.difficulty_easy;
		companies_to_setup[counter_eai].owner = CSteamID.Nil;
		companies_to_setup[counter_eai].ready = false;

		for (int i = 0; i < available_colors.Length; i++)
		{
			// Uses exact Color equality, so a slot whose colour is not a palette entry frees
			// nothing.
			if (companies_to_setup[counter_eai].company_color == possible_colors[i])
			{
				available_colors[i] = true;
				companies_to_setup[counter_eai].company_color = Color.black;
			}
		}
	}

	/// <summary>
	/// Stores the mode and switches the lobby UI through lobbyP2P_link, which must be assigned.
	/// </summary>
	public void SetGamemode(bool competitive)
	{
		this.competitive = competitive;

		if (!competitive)
		{
			lobbyP2P_link.SetUICasual();
		}
		else
		{
			lobbyP2P_link.SetUICompetitive();
		}
	}

}
