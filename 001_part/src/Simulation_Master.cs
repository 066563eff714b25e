/*
 * Runs the game clock and the company economy for a galaxy of stars, planetoids, spaceports and
 * starships. Awake chooses the camera setup, and Start either builds a random galaxy or loads a
 * save before it sets the game speed. FixedUpdate turns scaled time into partial-day ticks, days
 * and 30-day months, and each of these calls the company, spaceport, starship, celestial and
 * conditions managers on fixed modulo schedules. Non-authoritative steps run in every game mode;
 * authoritative steps and ledger entries run only for a host or a single player. Company actions
 * all pay through AttemptToSpendMoney, and host and clients exchange speed changes, news stories
 * and surface-building requests as Steam P2P packets built with BinaryWriter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Linq;
using Steamworks;
using TMPro;

public class Simulation_Master : MonoBehaviour {

    /// <summary>
    /// Taken from this same GameObject in Awake and used only in Start, to build a fresh galaxy
    /// when no save is being loaded.
    /// </summary>
    Random_Galaxy_Generator random_galaxy_generator_link;

    //Script Links
    public Game_Settings_Script game_settings_script_link;
    /// <summary>
    /// Apart from the settings and save-load links, which Awake looks up by name, this class never
    /// assigns these links, so each must already be set when Start runs.
    /// </summary>
    public Company_Manager company_manager_link;
    public Celestial_Object_Manager celestial_object_link;
    public Spaceport_Manager spaceport_manager_link;
    public Passenger_Manager passenger_manager_link;
    public Starship_Manager starship_manager_link;
    public Flight_Manager flight_manager_link;
    public Cargo_Manager cargo_manager_link;
    public GUI_Script_Main_Game gui_script_maingame_link;
    public StarHoverDetailsScript star_hover_details_link;
    public GateHoverDetailsScript gate_hover_details_link;
    public AI_Manager ai_manager_link;
    public SaveLoadManagerScript save_load_manager_script_link;
    public InputControllManagerScript input_control_manager_script;
    public OrderShipPanelScript order_ship_window_link;
    public InGame_Menu_Script ingame_menu_script_link;
    public Tutorial_Manager tutorial_manager_link;
    public Conditions_And_Subsidies_Script conditions_and_subsidies_link;


    //Date/Time Variables
    public int game_mode;
    public bool is_predefined_game;
    public bool is_system_view_active;
    public bool is_planet_view_active;
    /// <summary>
    /// Days elapsed since the game began. FixedUpdate adds one per simulated day, and every weekly,
    /// monthly, 13-day and 59-day schedule in this class is a modulo of it.
    /// </summary>
    public int current_date;
    /// <summary>
    /// Months are a flat 30 days, so twelve months make a 360-day year; IsCompetitiveGameOver
    /// relies on the same 360-day year.
    /// </summary>
    const int days_in_month = 30;
    /// <summary>
    /// Calendar fields that advance alongside current_date. The day returns to 1 at each 30-day
    /// boundary, and the month wraps from 13 back to 1 as the year goes up by one.
    /// </summary>
    public int current_day = 1;
    public int current_month = 1;
    public int current_year = 2050;

    /// <summary>
    /// Set only by InitializeNewGameVariables; the rest of this class identifies the local company
    /// through Globals.local_computer_company_id instead.
    /// </summary>
    public int which_company_index_is_this_local_computer_controlling;

    /// <summary>
    /// Scaled seconds gathered in FixedUpdate. Every 3 of them make one day, and each further 0.2
    /// of them fires a partial-day tick.
    /// </summary>
    public float simulation_time_counter;
    /// <summary>
    /// The chosen speed level. The buttons keep it between 1 and 4, and the pause path of
    /// UpdateGameSpeed never overwrites it, so unpausing can restore it.
    /// </summary>
    public int game_speed_setting;
    public bool game_is_paused;
    /// <summary>
    /// Copied into Time.timeScale at the end of UpdateGameSpeed; it is 0 while paused.
    /// </summary>
    float game_speed_multiplier;

    /// <summary>
    /// Awake switches these rigs on or off by VR mode. The monitor rig stays active in both modes
    /// and is always the one published as the Globals main camera transform.
    /// </summary>
    public GameObject vr_camera_rig;
    public Camera vr_interaction_camera;

    public GameObject monitor_camera_rig;
    public GameObject monitor_ui_camera;

    public Camera_Positions_Script camera_positions_script_link;


    /// <summary>
    /// -5 means nothing is focused; the class uses -5 as its "none" id everywhere. Cash popups
    /// compare the focused star with an object's parent star to decide whether to show on-map text.
    /// </summary>
    public int currently_focused_system_star_celestial_object_id = -5;
    public int currently_focused_planetoid_celestial_object_id = -5;

    //route stop mode
    public bool adding_route_stop_mode_active = false;

    //cash ui text
    public GameObject on_map_text_notification_prefab;

    //rebuild routing tables
    bool has_game_done_a_rebuild_routing_tables_yet = false;

    //Launching
    public int launch_ship_counter = 0;

    //Orbit lines
    public bool orbit_lines_shown = true;
    /// <summary>
    /// Bumped once per rendered frame by Update and wrapped back to 0 on reaching 100, so it always
    /// stays in the range 0 to 99.
    /// </summary>
    public int non_focused_orbit_turn_counter = 0;

    //tutorial
    public TextMeshProUGUI on_screen_help_text;
    /// <summary>
    /// Number of the next partial-day tick in the current day: tick n fires once
    /// simulation_time_counter reaches 0.2 × n, and the counter goes back to 1 at each new day.
    /// </summary>
    public int day_time_division_counter = 1;

    /// <summary>
    /// Given eight entries in Start; this class does not otherwise read or write it.
    /// </summary>
    public float [] galactic_company_reputations;
    /// <summary>
    /// Turned on in Start for predefined or competitive games. The monthly default check can only
    /// warn or fold a company while this is true.
    /// </summary>
    public bool companies_can_lose_by_defaulting = false;

    public GameObject tutorial_window_gameobject;
    public GameObject tooltip_manager;

    // Use this for initialization
    void Awake ()
    {
        // Both scene objects are found by name, so renaming GameSettings_EGO or SaveLoadManager
        // breaks startup. The save manager is handed this instance so that loading can write its
        // state back here.
        game_settings_script_link = GameObject.Find("GameSettings_EGO").GetComponent<Game_Settings_Script>();
        Debug.Log("gamesettings EGO attached");
        save_load_manager_script_link = GameObject.Find("SaveLoadManager").GetComponent<SaveLoadManagerScript>();
        save_load_manager_script_link.simulation_master_script = this;
        random_galaxy_generator_link = this.GetComponent<Random_Galaxy_Generator>();

        // Published in Awake because Unity runs every Awake before any Start, so other scripts can
        // already reach this object through Globals from their own Start.
        Globals.simulation_master = this.gameObject;

        // Both branches keep the monitor rig and its UI camera active and use the monitor rig as
        // the main camera transform; they differ only in the VR rig, the audio listener and the VR
        // UI layout.
        if (game_settings_script_link.vr_mode_is_enabled == true)
        {
            // The VR interaction camera draws out to 850000 scene units; nothing beyond that
            // distance is rendered by it.
            vr_interaction_camera.farClipPlane = 850000;

            Globals.main_camera_transform = monitor_camera_rig.transform;

            // Unity expects one active AudioListener, so the monitor rig's listener is switched
            // off while the VR rig is also active, and switched back on in the non-VR branch.
            monitor_camera_rig.GetComponent<AudioListener>().enabled = false;
            vr_camera_rig.SetActive(true);
            monitor_camera_rig.SetActive(true);
            monitor_ui_camera.SetActive(true);
            camera_positions_script_link.ArrangeUIForVR();
            
        }
        else
        {
            Globals.main_camera_transform = monitor_camera_rig.transform;

            monitor_camera_rig.GetComponent<AudioListener>().enabled = true;
            vr_camera_rig.SetActive(false);
            monitor_camera_rig.SetActive(true);
            monitor_ui_camera.SetActive(true);
        }
    }

    private void Start()
    {

        // Globals.simulation_master is this object, set in Awake, so both branches write this
        // component's own game_speed_setting. Ranked lobbies store -1 and all others store speed
        // 1, and the value is applied at the UpdateGameSpeed call further down.
        if(Globals.networking_manager_ego.GetComponent<SteamLobbyScript>().ranked == true)
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().game_speed_setting = -1;
        }
        else
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().game_speed_setting = 1;
        }

        // Mode and predefined flag are copied from the settings object before anything below
        // branches on them.
        game_mode = game_settings_script_link.game_mode_to_pass;
        is_predefined_game = game_settings_script_link.is_predefined_game;

        if (is_predefined_game == true || game_settings_script_link.competitive==true)
        {
            companies_can_lose_by_defaulting = true;
        }

        // Allocated here on every start, including loaded games, before the save loader or galaxy
        // generator runs.
        galactic_company_reputations = new float[8];

        // Clients skip both galaxy creation and save loading; only a host or single player builds
        // or loads the world here.
        if (this.game_mode != Constants.GAME_MODE_CLIENT)
        {
            if (this.save_load_manager_script_link.GameSave == string.Empty) // game is not a loaded save file
            {
                // These run in sequence on the new galaxy: company starting reputations and gate
                // costs for every planetoid are set up only once the galaxy exists.
                random_galaxy_generator_link.CreateRandomGalaxy(game_settings_script_link.size_of_galaxy, game_settings_script_link.number_of_stars, game_settings_script_link.galaxy_dust_1_to_100);

                company_manager_link.SetupCompanyStartingReputations();

                spaceport_manager_link.CalculateNewGateCostsForAllPlanetoids();

                SetLocalComputerCompanyID();
            }
            else // we are loading a save file
            {
                save_load_manager_script_link.LoadGame(save_load_manager_script_link.GameSave);
            }
        }

        // Applied after the world is built or loaded. For a host this also sends the speed to
        // every client, and for a ranked game the stored -1 is passed straight through.
        UpdateGameSpeed(game_speed_setting);

        if (this.game_mode != Constants.GAME_MODE_CLIENT)
        {
            // Runs for both new and loaded games, so for a new game it repeats the call above. If
            // several setup entries are local humans, the last one becomes the local company.
            SetLocalComputerCompanyID();

            // -5 means no local human company exists, as in an all-AI setup, so the company name
            // label is left untouched.
            if (Globals.local_computer_company_id != -5)
            {
                gui_script_maingame_link.company_name_ui_text.text = company_manager_link.companies[Globals.local_computer_company_id].company_name.ToString();
                gui_script_maingame_link.company_name_ui_text.color = company_manager_link.companies[Globals.local_computer_company_id].company_color;
            }
        }

        // Refreshes the end-of-day UI once so the screen shows values before the first simulated
        // day ends.
        gui_script_maingame_link.EndOfDayUIUpdate();

        // Runs one authoritative day at once. With current_date at 0 on a new game, 0 % 7 == 0, so
        // the weekly planetoid update and the credit-rating recalculation both run before play
        // starts.
        if (game_mode == Constants.GAME_MODE_HOST || game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
        {
            SimulateDayAuthoritativeInfo();

            celestial_object_link.ShowAllStarInteractionHandles();
        }

        // -5 means no tutorial was chosen. Otherwise the step is set to -1 and then advanced, so
        // the tutorial window starts from AdvanceTutorialSteps rather than from any earlier step
        // value.
        if (game_settings_script_link.tutorial_to_load != -5)
        {
            tutorial_window_gameobject.SetActive(true);
            tutorial_manager_link.current_tutorial_step = -1;
            tutorial_manager_link.AdvanceTutorialSteps();
        }
        else
        {
            tutorial_window_gameobject.SetActive(false);
        }
        
    }

    /// <summary>
    /// Counts rendered frames rather than simulated time, so it keeps running while the game is
    /// paused.
    /// </summary>
    private void Update()
    {
        non_focused_orbit_turn_counter += 1;
        if (non_focused_orbit_turn_counter >= 100)
        {
            non_focused_orbit_turn_counter = 0;
        }
    }

    /// <summary>
    /// Raises the level by one, stopping at 4, and always unpauses, even when the level was already
    /// 4.
    /// </summary>
    public void GameSpeedIncreaseButtonClicked()
    {
        if(game_speed_setting<4)
        {
            this.game_speed_setting += 1;
        }
        game_is_paused = false; 
        UpdateGameSpeed(this.game_speed_setting);
    }

    /// <summary>
    /// Lowers the level by one, stopping at 1, and likewise always unpauses.
    /// </summary>
    public void GameSpeedDecreaseButtonClicked()
    {
        if(game_speed_setting > 1)
        {
            this.game_speed_setting -= 1;
        }
        game_is_paused = false;
        UpdateGameSpeed(this.game_speed_setting);
    }

    /// <summary>
    /// Toggles pause. Pausing passes GAME_SPEED_SETTING_PAUSE without touching game_speed_setting,
    /// so resuming re-applies the level that was active before. game_is_paused is set before
    /// UpdateGameSpeed so a host's packet carries the new pause state.
    /// </summary>
    public void PauseButtonClicked()
    {
        if(game_is_paused == false)
        {
            game_is_paused = true;
            UpdateGameSpeed(Constants.GAME_SPEED_SETTING_PAUSE);
        }
        else
        {
            game_is_paused = false;
            UpdateGameSpeed(this.game_speed_setting);
        }
        
    }

   /// <summary>
   /// Sets the time multiplier and the speed UI for one setting, then applies it through
   /// Time.timeScale and, on a host, broadcasts it. Only the non-pause branches store the argument
   /// into game_speed_setting.
   /// </summary>
   public void UpdateGameSpeed(int which_game_speed_to_set_to)  //GameSpeed.pause, GameSpeed.normal, GameSpeed.two_times, GameSpeed.three_times, GameSpeed.four_times
    {
        // While paused, any tick that is lit (not the 0.55 grey) turns red and grey ticks stay
        // grey, so the bar still shows which level is paused; for example, at level 2 ticks 1 and
        // 2 go red and ticks 3 and 4 stay grey.
        if (which_game_speed_to_set_to == Constants.GAME_SPEED_SETTING_PAUSE)
        {
            game_speed_multiplier = 0;
            gui_script_maingame_link.speed_pause_play_image.sprite = gui_script_maingame_link.play_sprite;
            if (gui_script_maingame_link.speed_tick_1.color != new Color(0.55f, 0.55f, 0.55f))
            {
                gui_script_maingame_link.speed_tick_1.color = new Color(0.75f, 0f, 0.098f);
                
            }
            if (gui_script_maingame_link.speed_tick_2.color != new Color(0.55f, 0.55f, 0.55f))
            {
                gui_script_maingame_link.speed_tick_2.color = new Color(0.75f, 0f, 0.098f);
            }
            if (gui_script_maingame_link.speed_tick_3.color != new Color(0.55f, 0.55f, 0.55f))
            {
                gui_script_maingame_link.speed_tick_3.color = new Color(0.75f, 0f, 0.098f);
            }
            if (gui_script_maingame_link.speed_tick_4.color != new Color(0.55f, 0.55f, 0.55f))
            {
                gui_script_maingame_link.speed_tick_4.color = new Color(0.75f, 0f, 0.098f);
            }
        }
        else if (which_game_speed_to_set_to == Constants.GAME_SPEED_SETTING_1)
        {
            game_speed_setting = which_game_speed_to_set_to;
            // At 0.65 a 3-second day takes about 3 / 0.65 ≈ 4.6 real seconds; the other levels
            // give about 2.7 s at 1.1, 1.4 s at 2.2 and 0.76 s at 3.95.
            game_speed_multiplier = 0.65f;

            gui_script_maingame_link.speed_pause_play_image.sprite = gui_script_maingame_link.pause_sprite;

            // Level n lights ticks 1 to n green and greys the rest; the three branches below
            // follow the same pattern for levels 2, 3 and 4.
            gui_script_maingame_link.speed_tick_1.color = new Color(0.188f, 1f, 0.098f);
            gui_script_maingame_link.speed_tick_2.color = new Color(0.55f, 0.55f, 0.55f);
            gui_script_maingame_link.speed_tick_3.color = new Color(0.55f, 0.55f, 0.55f);
            gui_script_maingame_link.speed_tick_4.color = new Color(0.55f, 0.55f, 0.55f);

        }
        else if (which_game_speed_to_set_to == Constants.GAME_SPEED_SETTING_2)
        {
            game_speed_setting = which_game_speed_to_set_to;
            game_speed_multiplier = 1.1f;

            gui_script_maingame_link.speed_pause_play_image.sprite = gui_script_maingame_link.pause_sprite;

            gui_script_maingame_link.speed_tick_1.color = new Color(0.188f, 1f, 0.098f);
            gui_script_maingame_link.speed_tick_2.color = new Color(0.188f, 1f, 0.098f);
            gui_script_maingame_link.speed_tick_3.color = new Color(0.55f, 0.55f, 0.55f);
            gui_script_maingame_link.speed_tick_4.color = new Color(0.55f, 0.55f, 0.55f);

        }
        else if (which_game_speed_to_set_to == Constants.GAME_SPEED_SETTING_3)
        {
            game_speed_setting = which_game_speed_to_set_to;
            game_speed_multiplier = 2.2f;

            gui_script_maingame_link.speed_pause_play_image.sprite = gui_script_maingame_link.pause_sprite;

            gui_script_maingame_link.speed_tick_1.color = new Color(0.188f, 1f, 0.098f);
            gui_script_maingame_link.speed_tick_2.color = new Color(0.188f, 1f, 0.098f);
            gui_script_maingame_link.speed_tick_3.color = new Color(0.188f, 1f, 0.098f);
            gui_script_maingame_link.speed_tick_4.color = new Color(0.55f, 0.55f, 0.55f);

        }
        else if (which_game_speed_to_set_to == Constants.GAME_SPEED_SETTING_4)
        {
            game_speed_setting = which_game_speed_to_set_to;
            game_speed_multiplier = 3.95f;

            gui_script_maingame_link.speed_pause_play_image.sprite = gui_script_maingame_link.pause_sprite;

            gui_script_maingame_link.speed_tick_1.color = new Color(0.188f, 1f, 0.098f);
            gui_script_maingame_link.speed_tick_2.color = new Color(0.188f, 1f, 0.098f);
            gui_script_maingame_link.speed_tick_3.color = new Color(0.188f, 1f, 0.098f);
            gui_script_maingame_link.speed_tick_4.color = new Color(0.188f, 1f, 0.098f);

        }
        else if (which_game_speed_to_set_to == Constants.GAME_SPEED_SETTING_RANKED)
        {
            // Ranked play runs at a fixed 1.5, about 2 real seconds per day, and hides the pause
            // button. Its two blue ticks set it apart from the normal levels.
            game_speed_setting = which_game_speed_to_set_to;
            game_speed_multiplier = 1.5f;

            gui_script_maingame_link.speed_pause_button.SetActive(false);

            gui_script_maingame_link.speed_tick_1.color = new Color(0.6f, 0.7f, 1f);
            gui_script_maingame_link.speed_tick_2.color = new Color(0.6f, 0.7f, 1f);
            gui_script_maingame_link.speed_tick_3.color = new Color(0.55f, 0.55f, 0.55f);
            gui_script_maingame_link.speed_tick_4.color = new Color(0.55f, 0.55f, 0.55f);
        }
        else
        {
            // An unknown setting is still stored and runs at real time (multiplier 1), with an
            // error logged.
            game_speed_setting = which_game_speed_to_set_to;
            game_speed_multiplier = 1;
            Debug.LogError("Game Speed Setting error!");
        }

        
        // Time.timeScale 0 stops FixedUpdate from being called, which is what freezes the day
        // clock while paused.
        Time.timeScale = game_speed_multiplier;

        // Only a host broadcasts; a client applying a received speed change does not send it back
        // out.
        if(game_mode == Constants.GAME_MODE_HOST)
        {
            NotifyClientOfGameSpeedChangeSendPacket();
        }
        
    }

    /// <summary>
    /// Returns the list index of the first company controlled by a local human, or -5 when there is
    /// none.
    /// </summary>
    public int FindWhichCompanyIsControlledByLocalComputer()
    {
        for(int i=0; i < company_manager_link.companies.Count; i++)
        {
            if (company_manager_link.companies[i].controller_type == Constants.ControllerType.controller_type_local_human)
            {
                return i;
            }
        }
        return -5;
    }

    /// <summary>
    /// Resets the date and day timer and takes the local company from the live company list, unlike
    /// SetLocalComputerCompanyID, which reads the setup array. The returned index is used directly
    /// to read the company name and color.
    /// </summary>
    void InitializeNewGameVariables()
    {
        current_date = 0;
        
        simulation_time_counter = 0;

        which_company_index_is_this_local_computer_controlling = FindWhichCompanyIsControlledByLocalComputer();

        gui_script_maingame_link.company_name_ui_text.text = company_manager_link.companies[which_company_index_is_this_local_computer_controlling].company_name.ToString();
        gui_script_maingame_link.company_name_ui_text.color = company_manager_link.companies[which_company_index_is_this_local_computer_controlling].company_color;

        game_speed_setting = 1;
    }

    /// <summary>
    /// Turns scaled time into the calendar. Each call does at most one of two things: when 3
    /// seconds have built up it completes a day, and otherwise it fires at most one partial-day
    /// tick.
    /// </summary>
    void FixedUpdate ()
    {
        // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed timestep, so the counter
        // grows by the same amount on each call. Time.timeScale changes how often the calls
        // happen.
        simulation_time_counter += Time.deltaTime;
        if(simulation_time_counter >= 3f)
        {
            // The counter is set to 0 rather than reduced by 3, so any time past 3 seconds is
            // dropped. Monthly work runs before daily work within the same call.
            simulation_time_counter = 0;
            day_time_division_counter = 1;
            current_date += 1;
            current_day += 1;

            if (current_date % days_in_month == 0)  //Every 30 days make a new month
            {
                // The month-end calls run before current_month is incremented, so the financial
                // history entry made in MonthlyAuthoritativeInfo is labelled with the month that
                // is closing. For example, date 30 records month 1 and then moves to month 2.
                MonthlyNonAuthoritativeInfo();
                if (game_mode == Constants.GAME_MODE_HOST || game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
                {
                    MonthlyAuthoritativeInfo();
                }

                // Day 360 ends month 12; the month then becomes 13, which rolls the year over and
                // resets the month to 1.
                current_month += 1;
                current_day = 1;
                if (current_month == 13)
                {
                    current_year += 1;
                    current_month = 1;
                }
            }

            // Every 13th day the host or single player tries colonization from all planets and
            // reviews spaceports for new gates; clients skip this.
            if (current_date % 13 == 0)
            {
                if (game_mode == Constants.GAME_MODE_HOST || game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
                {
                    celestial_object_link.AttemptColonizeFromAllPlanets();
                    spaceport_manager_link.ReviewAllSpaceportsToAddGates();
                }
            }

            // Every 59th day the host or single player tries surface-building construction on all
            // planets.
            if (current_date % 59 == 0)
            {
                if (game_mode == Constants.GAME_MODE_HOST || game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
                {
                    celestial_object_link.AttemptSurfaceBuildingConstructionOnAllPlanets();
                }
            }

            // Non-authoritative daily work runs before authoritative daily work on every mode, and
            // the authoritative part runs only for a host or single player.
            SimulateDayNonAuthoritativeInfo();
            if (game_mode == Constants.GAME_MODE_HOST || game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
            {
                SimulateDayAuthoritativeInfo();
            }
        }
        else if (simulation_time_counter >= 0.2f * day_time_division_counter)
        {
            // Thresholds are 0.2, 0.4 … 2.8 seconds, so a full day has up to 14 partial ticks; at
            // 3.0 the day branch takes over. Only one tick fires per FixedUpdate call, so ticks
            // can fall behind if the fixed step is larger than 0.2.
            day_time_division_counter += 1;

            if (game_mode == Constants.GAME_MODE_HOST || game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
            {
                SimulatePartialDayAuthoritativeInfo();
            }
            SimulatePartialDayNonAuthoritativeInfo();
        }
    }

    /// <summary>
    /// Weekly work on this side is staggered: routing tables rebuild on days where current_date % 7
    /// == 1, and security updates run where current_date % 7 == 5. The authoritative side uses
    /// other remainders.
    /// </summary>
    void SimulateDayNonAuthoritativeInfo()
    {
        // The first simulated day of a session always rebuilds routing tables, whatever the date,
        // including the first day after loading a save.
        if(has_game_done_a_rebuild_routing_tables_yet == false)
        {
            spaceport_manager_link.RebuildAllRoutingTables();
            has_game_done_a_rebuild_routing_tables_yet = true; // only once per new game creation
        }
        if (current_date % 7 == 1)
        {
            spaceport_manager_link.RebuildAllRoutingTables();
        }
        // (current_date + 2) % 7 == 0 means remainders of 5, such as days 5, 12 and 19. Security
        // levels and pirate checks change authoritative state, so only a host or single player
        // runs them; any mode refreshes the security ships shown for the focused system.
        if ((current_date+2) % 7 == 0)
        {
            if (game_mode == Constants.GAME_MODE_HOST || game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
            {
                celestial_object_link.UpdateAllSystemSecurityLevels();
                starship_manager_link.CheckAllShipsForNewPirateAssault();
            }
            if (is_system_view_active == true || is_planet_view_active == true)
            {
                celestial_object_link.UpdateAllPlanetoidSecurityShips(currently_focused_system_star_celestial_object_id);
            }
        }

        // Refreshes the local cash label daily, even on days when no spend or receipt happened.
        MoneyChangedCheckForLocalUIUpdatesNeeded(Globals.local_computer_company_id);

        starship_manager_link.DailyShipNonAuthoritativeUpdates();
        gui_script_maingame_link.EndOfDayUIUpdate();
    }

    void SimulatePartialDayNonAuthoritativeInfo()
    {
        starship_manager_link.PartialDayShipNonAuthoritativeUpdates();
    }

    /// <summary>
    /// Authoritative ship updates run on every partial tick. Every second tick clears each
    /// spaceport's launched-this-hour flag and then checks for ships that can be released, so in a
    /// full 14-tick day that pair runs 7 times.
    /// </summary>
    void SimulatePartialDayAuthoritativeInfo()
    {
        starship_manager_link.PartialDayShipAuthoritativeUpdates();

        // The counter is not reset at day boundaries, so the two-tick rhythm carries across days.
        launch_ship_counter += 1;
        if (launch_ship_counter >= 2)
        {
            spaceport_manager_link.ResetAllSpaceportLaunchedShipThisHourValues(false);
            CheckUnavailableShips();
            launch_ship_counter = 0;
        }
    }

    /// <summary>
    /// Authoritative weekly work is spread over different days of each 7-day cycle: remainder 0
    /// runs planetoid weekly values and credit ratings, 4 runs reputations and gate costs, 3 runs
    /// random events, and 2 runs conditions and subsidies. Daily planetoid and ship updates run
    /// every day after them.
    /// </summary>
    void SimulateDayAuthoritativeInfo()
    {

        if (this.current_date % 7 == 0) // and every 7 days run a weekly check on the following
        {
            celestial_object_link.UpdateAllWeeklyPlanetoidVariables();
            company_manager_link.RecalculateAllCompanyCreditRatings();
        }

        // (current_date + 3) % 7 == 0 is remainder 4: reputations are adjusted for offices and
        // planetary demand, rolled up to system and galaxy level, and only then are gate costs
        // recalculated.
        if ((this.current_date+3) % 7 == 0) // and every 7 days run a weekly check on the following
        {
            company_manager_link.AdjustAllCompanyReputationsBasedOnPresenceOfOffices();
            company_manager_link.AdjustAllPlanetsCompanyReputationsBasedOnPlanetaryDemands();
            company_manager_link.UpdateSystemsAndGalaxyCompanyReputations();
            spaceport_manager_link.CalculateNewGateCostsForAllPlanetoids();
        }

        if ((this.current_date+4) % 7 == 0)
        {
            celestial_object_link.CheckForRandomEventsOnAllPlanets();
        }

        if ((this.current_date + 5) % 7 == 0)
        {
            conditions_and_subsidies_link.CheckAllPlanetsForNewConditionsOrSubsidies();
            conditions_and_subsidies_link.CheckForAllExpiredConditionsAndSubsidies();
        }


        // Daily planetoid updates run after any weekly work of the same day and before the daily
        // ship updates.
        celestial_object_link.UpdateAllDailyPlanetoidVariables();

        starship_manager_link.DailyShipAuthoritativeUpdates();
    }

    /// <summary>
    /// Announces ship models whose sales began or ended within the last 30 days. It is called only
    /// from the monthly step, when current_date is a multiple of 30, so the windows of successive
    /// calls do not overlap and each start or end is announced once.
    /// </summary>
    void AreNewShipsAvailableInLast30Days()
    {
        for (int i = 0; i < starship_manager_link.starship_types.Count; i++)
        {
            // The window is current_date − 29 through current_date inclusive, which is 30 days. At
            // day 60 it covers 31 to 60, so a model with day_to_begin_sales 45 is announced then
            // and not again at day 90.
            if (starship_manager_link.starship_types[i].day_to_begin_sales >= this.current_date - 29 && starship_manager_link.starship_types[i].day_to_begin_sales <= this.current_date)
            {
                // If the order window is open, its buttons are rebuilt and the first listed type
                // is selected, so the panel never keeps showing a model that changed availability.
                if (order_ship_window_link.gameObject.activeSelf == true)
                {
                    order_ship_window_link.AddShipTypeSelectionButtonsToScrollView();
                    order_ship_window_link.ShipTypeSelectedPopulateInfo(order_ship_window_link.order_ship_panel_scrollview_content_transform.GetChild(0).GetComponent<OrderShip_TypePaneScript>().which_ship_type_is_this);
                }
                NewNewsStory(5, "A new starship, the " + starship_manager_link.starship_types[i].starship_type_name.ToString() + " is now available for sale!", true);

                //Add an interstellar colony once the first interstellar ship goes on sale.
                if(i==7)
                {
                    celestial_object_link.ColonizeFirstInterstellarPlanet();
                }
                

            }

            // The end-of-sales check uses the same 30-day window on day_to_end_sales, so a model
            // can be announced as both starting and stopping in one month.
            if (starship_manager_link.starship_types[i].day_to_end_sales >= this.current_date - 29 && starship_manager_link.starship_types[i].day_to_end_sales <= this.current_date)
            {
                if (order_ship_window_link.gameObject.activeSelf == true)
                {
                    order_ship_window_link.AddShipTypeSelectionButtonsToScrollView();
                    order_ship_window_link.ShipTypeSelectedPopulateInfo(order_ship_window_link.order_ship_panel_scrollview_content_transform.GetChild(0).GetComponent<OrderShip_TypePaneScript>().which_ship_type_is_this);
                }
                NewNewsStory(0, "Manufacture of the starship model, " + starship_manager_link.starship_types[i].starship_type_name.ToString() + " has stopped.", true);
            }
        }
    }

    /// <summary>
    /// Runs in every mode at each 30-day boundary. Loans and credit lines are processed first, then
    /// gate rent for each company, then the default rules, so the default check sees cash after
    /// this month's payments.
    /// </summary>
    void MonthlyNonAuthoritativeInfo()  //We need to check what is going on each month
    {

        AreNewShipsAvailableInLast30Days();
        //simulation master monthly operations
        company_manager_link.LoanPaymentsForAllCompanies();
        company_manager_link.UpdateAllCompanyLinesOfCredit();
        
        //Spaceport monthly operations
        for (int i=0; i < company_manager_link.companies.Count; i++)
        {
            float this_companies_total_maintenance_fees_to_pay = 0;  //since maintenace is paid per spaceport, we need to add these up before we put them in the journal entry
            // For each spaceport, the total covers only this company's gates there; the rent is
            // charged and the cash effect shown per spaceport before the next one is summed.
            for (int j = 0; j < spaceport_manager_link.spaceports.Count; j++)
            {
                this_companies_total_maintenance_fees_to_pay = 0; // since maintenace is paid per spaceport, we need to add these up before we put them in the journal entry

                for (int k = 0; k < spaceport_manager_link.spaceports[j].spaceport_gates.Count; k++)
                {
                    if (spaceport_manager_link.spaceports[j].spaceport_gates[k].owning_company == company_manager_link.companies[i].company_id)
                    {
                        // The monthly cost is read per company from the spaceport's
                        // per_gate_monthly_cost, so two gates at 1500 make a total of 3000 for
                        // this spaceport.
                        this_companies_total_maintenance_fees_to_pay += spaceport_manager_link.spaceports[j].per_gate_monthly_cost[i];
                        // Ledger lines, one per gate, are written only by a host or single player,
                        // but the cash deduction below runs in every mode.
                        if (game_mode == Constants.GAME_MODE_HOST || game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
                        {
                            company_manager_link.companies[company_manager_link.companies[i].company_id].AddItemToCompanyLedger(Constants.money_exchanged_reason.gate_rent, -1 * spaceport_manager_link.spaceports[j].per_gate_monthly_cost[i], -5, j, -5, Constants.cargo_type.cargo_empty, -5);
                        }
                    }
                }
                // Rent is taken with go_negative true, so it always succeeds and can push cash
                // below zero; a zero total deducts nothing.
                AttemptToSpendMoney(true, company_manager_link.companies[i].company_id, this_companies_total_maintenance_fees_to_pay, Constants.money_exchanged_reason.gate_rent, true);
                //play cash noise here if apropriate
                if (Globals.local_computer_company_id == company_manager_link.companies[i].company_id && this_companies_total_maintenance_fees_to_pay != 0 && this.currently_focused_system_star_celestial_object_id== celestial_object_link.celestial_objects[spaceport_manager_link.spaceports[j].planetoid_id_of_host].transform.parent.GetComponent<Star>().celestial_object_id)
                {
                    // The local company sees a popup and hears audio when the spaceport's star is
                    // focused, and only hears audio otherwise. In an en-US culture a 3000 charge
                    // shows as "$-3,000.00".
                    PlayCashSpendOrReceiveTextAndAudio(spaceport_manager_link.spaceports[j].gameObject.transform.parent, this_companies_total_maintenance_fees_to_pay * -1, true, true);
                }
                else if (Globals.local_computer_company_id == company_manager_link.companies[i].company_id && this_companies_total_maintenance_fees_to_pay != 0)
                {
                    PlayCashSpendOrReceiveTextAndAudio(spaceport_manager_link.spaceports[j].gameObject.transform.parent, this_companies_total_maintenance_fees_to_pay * -1, false, true);
                }
            }

            //Default notification
            if (company_manager_link.companies[i].cash < 0 && companies_can_lose_by_defaulting==true && company_manager_link.companies[i].in_danger_of_default==false)
            {
                // The default rules form a three-month state machine. The first month-end with
                // negative cash sets the danger flag and shows notices to a local player; a second
                // such month-end, if the company is not already eliminated, folds it; a month-end
                // with cash at zero or above while flagged clears the flag. For example, −10 at
                // one month-end and −5 at the next folds the company.
                company_manager_link.companies[i].in_danger_of_default = true;
                if(i == Globals.local_computer_company_id)
                {
                    gui_script_maingame_link.TurnOnDefaultNoticesForLocalPlayer();
                }
            }
            else if(company_manager_link.companies[i].cash < 0 && companies_can_lose_by_defaulting == true && company_manager_link.companies[i].in_danger_of_default == true && company_manager_link.companies[i].is_eliminated == false)
            {
                company_manager_link.CompanyHasFolded(i);
            }
            else if (company_manager_link.companies[i].cash >=0 && companies_can_lose_by_defaulting == true && company_manager_link.companies[i].in_danger_of_default == true)
            {
                company_manager_link.companies[i].in_danger_of_default = false;
                if (i == Globals.local_computer_company_id)
                {
                    gui_script_maingame_link.TurnOffDefaultNoticesForLocalPlayer();
                }
            }
        }

        // In competitive play the game ends at month end once IsCompetitiveGameOver is true: final
        // points are assigned and the local client leaves through the in-game menu.
        if(Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.competitive==true && IsCompetitiveGameOver()==true)
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.AssignAllFinalMultiplayerPointValuesToCompaniesAtEndOfGame(10);
            Globals.simulation_master.GetComponent<Simulation_Master>().ingame_menu_script_link.LeaveGameButtonPress();
        }
    }

    /// <summary>
    /// A competitive game ends when either condition holds, checked independently.
    /// </summary>
    public bool IsCompetitiveGameOver()
    {
        bool game_is_over = false;

        // 360 × 50 = 18000 days, fifty of the 360-day years that the calendar uses.
        if(current_date >= 360 * 50)
        {
            game_is_over = true;
        }

        // Starts from the company count and subtracts eliminated companies; one or no survivors
        // ends the game.
        int active_competitors = company_manager_link.companies.Count;
        for(int i=0;i< company_manager_link.companies.Count; i++)
        {
            if (company_manager_link.companies[i].is_eliminated == true)
            {
                active_competitors -= 1;
            }
        }

        if (active_competitors <= 1)
        {
            game_is_over = true;
        }

        return game_is_over;
    }

    /// <summary>
    /// Shows a floating money label under the given transform and/or plays a cash sound at its
    /// position; callers choose the text flag according to whether the relevant star is focused.
    /// </summary>
    public void PlayCashSpendOrReceiveTextAndAudio(Transform transform_of_parent, float amount_to_display, bool show_text, bool play_audio)
    {
        if(show_text == true)
        {
            // The label is parented to the given transform and shows the amount with two decimals
            // and a leading "$".
            GameObject prefab_on_screen_text = Instantiate(on_map_text_notification_prefab);
            prefab_on_screen_text.transform.SetParent(transform_of_parent);
            prefab_on_screen_text.GetComponent<On_Map_Text_Notification_Script>().SetupParameters(1.25f, 5.5f, 1.25f, IsSystemOrPlanetViewActive(), ColorForOnScreenTextGivenMoney(amount_to_display), "$"+ amount_to_display.ToString("n2"));
        }

        if (play_audio == true)
        {
            // Strictly positive amounts play the receive sound; zero and negative amounts play the
            // spend sound. The text color follows the same rule through
            // ColorForOnScreenTextGivenMoney.
            if (amount_to_display > 0)
            {
                Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerCashReceiveSound(transform_of_parent.position);
            }
            else
            {
                Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerCashSpendSound(transform_of_parent.position);
            }
        }
    }

    bool IsSystemOrPlanetViewActive()
    {
        if(is_planet_view_active==true || is_system_view_active == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Green for gains, red for zero or losses.
    /// </summary>
    Color ColorForOnScreenTextGivenMoney(float amount_to_display)
    {
        if (amount_to_display > 0)
        {
            return new Color(0, 0.65f, 0, 1);
        }
        else
        {
            return new Color(1, 0, 0, 1);
        }
    }
    
    /// <summary>
    /// Only the host or single player records monthly financial history, using the month and year
    /// before FixedUpdate advances them.
    /// </summary>
    void MonthlyAuthoritativeInfo()
    {
        company_manager_link.AddFinancialHistoryEntryForAllCompanies(this.current_month, this.current_year);
    }

    /// <summary>
    /// Checks and optionally deducts a company's cash. With actually_spend_money false it is a dry
    /// run that never changes cash. For example, with cash 100 and a spend of 150: go_negative
    /// false returns false with no change, while go_negative true deducts to −50 and returns true.
    /// </summary>
    public bool AttemptToSpendMoney(bool actually_spend_money, int which_company_id, float money_to_spend, Constants.money_exchanged_reason spend_money_reason, bool go_negative)
    {
        // -5 means no company, so nothing is spent and false is returned.
        if (which_company_id != -5)
        {
            // Either form of the check passes only when the amount is at or below current cash; an
            // exact match, such as 100 of 100, passes and leaves 0.
            if ((actually_spend_money == false && which_company_id != -5 && money_to_spend <= company_manager_link.companies[which_company_id].cash) ||(actually_spend_money == true && money_to_spend <= company_manager_link.companies[which_company_id].cash))
            {
                if (actually_spend_money == true) // actually spend money
                {
                    company_manager_link.companies[which_company_id].cash -= money_to_spend;
                    MoneyChangedCheckForLocalUIUpdatesNeeded(which_company_id);
                }
                return true;
            }
            else if (go_negative == true && actually_spend_money == true)
            {
                // The overdraft path applies only to real spends; a dry run with go_negative true
                // still returns false when cash is short.
                company_manager_link.companies[which_company_id].cash -= money_to_spend;
                MoneyChangedCheckForLocalUIUpdatesNeeded(which_company_id);
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Cash text and the financial summary refresh only for the local company. The reports panel,
    /// which is outside that check, refreshes after any company's cash changes, and only the first
    /// active graph panel among profit, income and net worth is updated.
    /// </summary>
    public void MoneyChangedCheckForLocalUIUpdatesNeeded(int which_company_finances_was_updated)
    {
        if (which_company_finances_was_updated == Globals.local_computer_company_id)
        {
            gui_script_maingame_link.UpdateCashText(company_manager_link.companies[which_company_finances_was_updated].cash);
            if (gui_script_maingame_link.finances_panel.activeSelf==true)
            {
                if (gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().financial_summary_screen.activeSelf)
                {
                    gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().PopulateFinancialSummary(-5, -5, -5);
                }
            }
        }

        if (gui_script_maingame_link.reports_panel.activeSelf==true)
        {
            if (gui_script_maingame_link.reports_panel.GetComponent<Reports_Panel_Script>().operating_profit_graphs_panel.activeSelf == true)
            {
                gui_script_maingame_link.reports_panel.GetComponent<Reports_Panel_Script>().UpdateProfitGraphsPanel();
            }
            else if (gui_script_maingame_link.reports_panel.GetComponent<Reports_Panel_Script>().income_graphs_panel.activeSelf == true)
            {
                gui_script_maingame_link.reports_panel.GetComponent<Reports_Panel_Script>().UpdateIncomeGraphsPanel();
            }
            else if (gui_script_maingame_link.reports_panel.GetComponent<Reports_Panel_Script>().networth_graphs_panel.activeSelf == true)
            {
                gui_script_maingame_link.reports_panel.GetComponent<Reports_Panel_Script>().UpdateNetWorthGraphsPanel();
            }
        }
    }

    /// <summary>
    /// Adds the amount with no check on the company id or the sign of the amount, so callers pass
    /// negated values to credit a sale price.
    /// </summary>
    public void ReceiveMoney(int which_company_id, float money_to_receive, Constants.money_exchanged_reason receive_money_reason)
    {
        company_manager_link.companies[which_company_id].cash += money_to_receive;
        MoneyChangedCheckForLocalUIUpdatesNeeded(which_company_id);
        
    }

    /// <summary>
    /// Picks the local company from the setup array rather than the live company list. It starts
    /// from -5 and keeps the last local-human match, so -5 remains when there is none.
    /// </summary>
    public void SetLocalComputerCompanyID()
    {
        Globals.local_computer_company_id = -5;
        for(int i=0; i < game_settings_script_link.companies_to_setup.Length; i++)
        {
            if (game_settings_script_link.companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_local_human)
            {
                Globals.local_computer_company_id = i;
            }
        }
    }

    //controller_type is ControllerType.player_local, ControllerType.ai, or ControllerType.player_remote
    public void CompanyActionBuyShip(int which_company, int which_starship_type, int cargo_type_1_size, int cargo_type_2_size, int cargo_type_3_size, int cargo_type_4_size, int seating_type_5_size, int seating_type_6_size, int seating_type_7_size, int unavailable_completion_date, int unavailable_planetoid_location, int which_flight_assigned_to, bool immediately_launch_ship)
    {
        // Ship purchases never overdraw (go_negative false). On failure nothing is created, and
        // only AI companies are told.
        if (AttemptToSpendMoney(true, which_company, starship_manager_link.starship_types[which_starship_type].price_of_ship, Constants.money_exchanged_reason.ship_purchase, false) == true )
        {
            // When Earth's star is focused, the popup is parented to Earth itself; otherwise it
            // goes on Earth's parent, the star, since ships are bought there.
            if(which_company == Globals.local_computer_company_id && this.currently_focused_system_star_celestial_object_id == celestial_object_link.celestial_objects[Globals.earth_celestial_object_id].transform.parent.GetComponent<Star>().celestial_object_id)
            {
                PlayCashSpendOrReceiveTextAndAudio(celestial_object_link.celestial_objects[Globals.earth_celestial_object_id].gameObject.transform, starship_manager_link.starship_types[which_starship_type].price_of_ship * -1, true,true);
            }
            else if (which_company == Globals.local_computer_company_id)
            {
                PlayCashSpendOrReceiveTextAndAudio(celestial_object_link.celestial_objects[Globals.earth_celestial_object_id].transform.parent, starship_manager_link.starship_types[which_starship_type].price_of_ship * -1, true, true);
            }

            // The ledger entry below uses starships.Count − 1 as the ship index, so it has to stay
            // after CreateStarship.
            starship_manager_link.CreateStarship(which_starship_type, which_company, cargo_type_1_size, cargo_type_2_size, cargo_type_3_size, cargo_type_4_size, seating_type_5_size, seating_type_6_size, seating_type_7_size, unavailable_completion_date, unavailable_planetoid_location, which_flight_assigned_to, immediately_launch_ship);
            if (game_mode == Constants.GAME_MODE_HOST || game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
            {
                company_manager_link.companies[which_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.ship_purchase, -1 * starship_manager_link.starship_types[which_starship_type].price_of_ship, starship_manager_link.starships.Count - 1, -5, which_flight_assigned_to, Constants.cargo_type.cargo_empty, -5);
            }
        }
        else
        {
            Debug.Log("company " + which_company + " cannot buy a ship because their cash is too low.");
            if (company_manager_link.companies[which_company].controller_type == Constants.ControllerType.controller_type_ai)
            {
                ai_manager_link.NotifyAIfBuyShipFail( which_company);
            }
        }
    }

    /// <summary>
    /// A planet qualifies only when its population is under 1000 and its type is not a gas giant;
    /// an ineligible planet returns silently with no message. The price comes from COST_TO_COLONIZE
    /// indexed by the company's difficulty.
    /// </summary>
    public void CompanyActionInitiateColonizePlanet(int which_company, int which_planet_id)
    {
        if (celestial_object_link.celestial_objects[which_planet_id].GetComponent<Planetoid>().population < 1000 && celestial_object_link.planetoid_types[celestial_object_link.celestial_objects[which_planet_id].GetComponent<Planetoid>().planetoid_type].is_gas_giant == false)
        {
            if (AttemptToSpendMoney(true, which_company, Constants.COST_TO_COLONIZE[(int)company_manager_link.companies[which_company].difficulty], Constants.money_exchanged_reason.colony_founding, false) == true)
            {
                if (which_company == Globals.local_computer_company_id && this.currently_focused_system_star_celestial_object_id == celestial_object_link.celestial_objects[which_planet_id].transform.parent.GetComponent<Star>().celestial_object_id)
                {
                    PlayCashSpendOrReceiveTextAndAudio(celestial_object_link.celestial_objects[which_planet_id].gameObject.transform, Constants.COST_TO_COLONIZE[(int)company_manager_link.companies[which_company].difficulty] * -1, true, true);
                }
                else if (which_company == Globals.local_computer_company_id)
                {
                    PlayCashSpendOrReceiveTextAndAudio(celestial_object_link.celestial_objects[which_planet_id].transform.parent, Constants.COST_TO_COLONIZE[(int)company_manager_link.companies[which_company].difficulty] * -1, true, true);
                }

                // The ledger entry below records spaceports.Count − 1 as the spaceport, so it must
                // stay after ColonizePlanetoid.
                celestial_object_link.ColonizePlanetoid(which_planet_id, which_company, Globals.earth_celestial_object_id);
                if (game_mode == Constants.GAME_MODE_HOST || game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
                {
                    company_manager_link.companies[which_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.colony_founding, -1 * Constants.COST_TO_COLONIZE[(int)company_manager_link.companies[which_company].difficulty], -5, spaceport_manager_link.spaceports.Count - 1, -5, Constants.cargo_type.cargo_empty, -5);
                }
            }
            else
            {
                Debug.Log("company " + which_company + " cannot colonize because their cash is too low.");

                if (which_company == Globals.local_computer_company_id)
                {
                    gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("You do not have enough money to colonize.");
                }
            }
        }
    }

    /// <summary>
    /// Upgrades need a non-gas-giant planetoid that already has a spaceport (id not -5); anything
    /// else returns silently.
    /// </summary>
    public void CompanyActionUpgradeSpaceport(int which_company, int which_planet_id)
    {
        if (celestial_object_link.planetoid_types[celestial_object_link.celestial_objects[which_planet_id].GetComponent<Planetoid>().planetoid_type].is_gas_giant == false && celestial_object_link.celestial_objects[which_planet_id].GetComponent<Planetoid>().spaceport_id != -5)
        {
            // The price is cost_to_upgrade_to_next_spaceport_level indexed by the spaceport's
            // current type, read before the upgrade changes that type.
            if (AttemptToSpendMoney(true, which_company, Constants.cost_to_upgrade_to_next_spaceport_level[Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planet_id].GetComponent<Planetoid>().spaceport_id].spaceport_type], Constants.money_exchanged_reason.infrastructure_costs, false) == true)
            {
                if (which_company == Globals.local_computer_company_id && this.currently_focused_system_star_celestial_object_id == celestial_object_link.celestial_objects[which_planet_id].transform.parent.GetComponent<Star>().celestial_object_id)
                {
                    PlayCashSpendOrReceiveTextAndAudio(celestial_object_link.celestial_objects[which_planet_id].gameObject.transform, Constants.cost_to_upgrade_to_next_spaceport_level[Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planet_id].GetComponent<Planetoid>().spaceport_id].spaceport_type] * -1, true, true);
                }
                else if (which_company == Globals.local_computer_company_id)
                {
                    PlayCashSpendOrReceiveTextAndAudio(celestial_object_link.celestial_objects[which_planet_id].transform.parent, Constants.cost_to_upgrade_to_next_spaceport_level[Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planet_id].GetComponent<Planetoid>().spaceport_id].spaceport_type] * -1, true, true);
                }

                // The ledger runs after this upgrade, so it indexes the cost table with
                // spaceport_type − 1. When the type rises by one, for example from 1 to 2, it
                // records cost[1], the same amount charged above.
                spaceport_manager_link.UpgradeSpaceportToNextSize(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planet_id].GetComponent<Planetoid>().spaceport_id);

                if (game_mode == Constants.GAME_MODE_HOST || game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
                {
                    // A successful upgrade also raises the company's reputation on that planet by
                    // 0.075.
                    company_manager_link.AddOrSubtractCompanyPlanetaryReputation(which_planet_id, which_company, 0.075f);
                    company_manager_link.companies[which_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.infrastructure_costs, -1 * Constants.cost_to_upgrade_to_next_spaceport_level[Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planet_id].GetComponent<Planetoid>().spaceport_id].spaceport_type - 1], -5, Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[which_planet_id].GetComponent<Planetoid>().spaceport_id, -5, Constants.cargo_type.cargo_empty, -5);
                }
            }

            else
            {
                Debug.Log("company " + which_company + " cannot upgrade spaceport because their cash is too low.");

                if (which_company == Globals.local_computer_company_id)
                {
                    gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("You do not have enough money to upgrade this spaceport.");
                }
            }



        }
    }

    /// <summary>
    /// Runs from the authoritative partial-day step. It releases ships whose completion date has
    /// passed, finishes repairs and manufacturer gate searches, and refreshes the ships window for
    /// the local company's selected ship.
    /// </summary>
    public void CheckUnavailableShips()
    {
        foreach(Starship each_starship in starship_manager_link.starships)
        {
            // A ship whose id is not below the list count is logged and skipped, because the later
            // calls index starships by spaceship_id.
            if (each_starship.spaceship_id < starship_manager_link.starships.Count)
            {
                if (each_starship.is_archived == false)
                {
                    // An unavailable or on-planet ship is released only if the spaceport at its
                    // location has not launched a ship since the flag was last reset every second
                    // partial tick. The owner is notified only when MakeStarshipAvailable reports
                    // success.
                    if (each_starship.unavailable_completion_date <= this.current_date)
                    {
                        if (each_starship.visibility_flag == Starship.starship_visible_flags.unavailable || each_starship.visibility_flag == Starship.starship_visible_flags.on_planet)
                        {
                            if (spaceport_manager_link.spaceports[celestial_object_link.celestial_objects[each_starship.unavailable_planetoid_id_location].GetComponent<Planetoid>().spaceport_id].has_launched_ship_this_hour_already == false)
                            {
                                if (starship_manager_link.MakeStarshipAvailable(each_starship.spaceship_id))
                                {
                                    starship_manager_link.NotifyStarshipOwnerOfChange(each_starship.spaceship_id);
                                }
                            }
                        }
                    }
                    // The three status checks that follow are separate ifs, so a single pass can
                    // act on several of them for the same ship once its completion date is
                    // reached.
                    if (each_starship.unavailable_completion_date <= this.current_date && each_starship.ship_status == Constants.ShipStatus.manufacturer_waiting_for_gate)
                    {
                        starship_manager_link.LookForOpenGateForManufacturerToMoveShipTo(each_starship.spaceship_id, celestial_object_link.celestial_objects[each_starship.unavailable_planetoid_id_location].GetComponent<Planetoid>().spaceport_id, each_starship.current_stop_index_in_flight);
                    }
                    if (each_starship.unavailable_completion_date <= this.current_date && each_starship.ship_status == Constants.ShipStatus.repairing_in_space)
                    {
                        starship_manager_link.RepairsDoneToShipInSpace(each_starship.spaceship_id);
                    }
                    if (each_starship.unavailable_completion_date <= this.current_date && each_starship.ship_status == Constants.ShipStatus.repairing_at_gate)
                    {
                        starship_manager_link.RepairsDoneToShipAtDock(each_starship.spaceship_id);
                        // Finishing a dock repair sets a new completion date for the refit:
                        // (int)(refit_time × turnaround multiplier) days from today. With refit 4
                        // and multiplier 1.3 that is 5.2, truncated to 5.
                        each_starship.unavailable_completion_date = this.current_date + (int)(starship_manager_link.starship_types[starship_manager_link.starships[each_starship.spaceship_id].spaceship_type].refit_time * starship_manager_link.GetStarshipTurnaroundMultiplier(starship_manager_link.starships[each_starship.spaceship_id].current_origin_planetoid, each_starship.spaceship_id));
                    }
                    // The ships window is refreshed only for the local company's currently
                    // selected ship while that ship's completion date is today or later.
                    if (each_starship.unavailable_completion_date >= this.current_date && each_starship.owning_company == Globals.local_computer_company_id && starship_manager_link.starships_window_gameobject_link.activeSelf == true && starship_manager_link.starships_window_gameobject_link.GetComponent<Ships_Window_Script>().ships_starship_id_of_selected == each_starship.spaceship_id)
                    {
                        starship_manager_link.starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateStarshipSelectedDetails(each_starship.spaceship_id, false);
                    }
                }

            }
            else
            {
                Debug.LogError("ERROR: spaceship_id is wrong for : " + each_starship.spaceship_name);
            }
        }
    }

    /// <summary>
    /// The gate's first-time price is charged first; reputation is checked only after payment, and
    /// a refusal refunds the same price through ReceiveMoney. On success cash drops by the price,
    /// and on refusal it ends unchanged.
    /// </summary>
    public void CompanyActionLeaseGate(int which_company, int which_spaceport_id, int which_gate_id)
    {
        if (AttemptToSpendMoney(true, which_company, spaceport_manager_link.spaceports[which_spaceport_id].spaceport_gates[which_gate_id].spaceport_link.gate_initial_buy_cost[which_company], Constants.money_exchanged_reason.gate_initial_cost, false) == true)
        {
            if (spaceport_manager_link.DoesCompanyHaveEnoughReputationToLeaseAnotherGateAtThisSpaceport(which_company, which_spaceport_id) == true)
            {
                spaceport_manager_link.LeaseGate(which_company, which_spaceport_id, which_gate_id);
                // The local company hears the cash sound with no on-map text, whatever view is
                // focused.
                if (which_company == Globals.local_computer_company_id == true)
                {
                    PlayCashSpendOrReceiveTextAndAudio(spaceport_manager_link.spaceports[which_spaceport_id].gameObject.transform.parent, spaceport_manager_link.spaceports[which_spaceport_id].spaceport_gates[which_gate_id].spaceport_link.gate_initial_buy_cost[which_company] * -1, false , true);
                    if (order_ship_window_link.gameObject.activeSelf == true)
                    {
                        // The manufacturing-planet dropdown is rebuilt only when the company has
                        // fewer than 2 gates at this spaceport after the lease.
                        if (spaceport_manager_link.GetNumberOfGatesForCompanyAtSpaceport(Globals.local_computer_company_id, which_spaceport_id) < 2)
                        {
                            order_ship_window_link.PopulateManufacturingPlanetsDropdownWithPlanetoids();
                        }
                    }
                }
                
                if (game_mode == Constants.GAME_MODE_HOST || game_mode == Constants.GAME_MODE_SINGLE_PLAYER)
                {
                    company_manager_link.companies[which_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.gate_initial_cost, -1 * spaceport_manager_link.spaceports[which_spaceport_id].spaceport_gates[which_gate_id].spaceport_link.gate_initial_buy_cost[which_company], -5, which_spaceport_id, -5, Constants.cargo_type.cargo_empty, -5);
                }
            }
            else
            {
                // The refund creates no ledger entry, just as the refused lease made none, so the
                // books stay balanced.
                ReceiveMoney(which_company, spaceport_manager_link.spaceports[which_spaceport_id].spaceport_gates[which_gate_id].spaceport_link.gate_initial_buy_cost[which_company], Constants.money_exchanged_reason.gate_initial_cost);
                if (which_company == Globals.local_computer_company_id)
                {
                    gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("The local authorities won't allow this, your company reputation is not high enough.");
                }
            }
        }
        else //not enough to buy this gate
        {
            Debug.Log("Error: not enough money to buy spaceport gate");
            // A human who cannot pay gets only a log line here; an AI is told, and the final true
            // argument is passed with that notice.
            if (company_manager_link.companies[which_company].controller_type == Constants.ControllerType.controller_type_ai)
            {
                ai_manager_link.NotifyAIOfGateLeaseChangeFail(which_company, which_spaceport_id, which_gate_id, true);
            }
        }



    }

    public void CompanyActionCancelLeaseGate(int which_company, int which_spaceport_id, int which_gate_id)
    {
        spaceport_manager_link.CancelLeaseGate(which_company, which_spaceport_id, which_gate_id);
    }

    /// <summary>
    /// The current flight count is passed as the new flight's index.
    /// </summary>
    public void CompanyActionCreateNewRoute(int which_company)
    {
        flight_manager_link.CreateNewFlight(which_company, flight_manager_link.flights.Count);
    }

    /// <summary>
    /// Totals each resource's production and usage over all Star components under this object, then
    /// floors each production total at 0.01 so UpdateGalacticCargoPrices can divide by it.
    /// </summary>
    public void CalculateTotalProductionAndUsageForGalaxy()
    {
        Globals.galactic_food_production = 0;
        Globals.galactic_food_usage = 0;

        Globals.galactic_rare_raw_resources_production = 0;
        Globals.galactic_rare_raw_resources_usage = 0;

        Globals.galactic_consumer_goods_production = 0;
        Globals.galactic_consumer_goods_usage = 0;

        Globals.galactic_machinery_production = 0;
        Globals.galactic_machinery_usage = 0;
        
        Globals.galactic_raw_resources_production = 0;
        Globals.galactic_raw_resources_usage = 0;
        
        Globals.galactic_water_production = 0;
        Globals.galactic_water_usage = 0;

        Globals.galactic_dilithium_cyrstals_production = 0;
        Globals.galactic_dilithium_crystals_usage = 0;

        Globals.galactic_dilithium_fuel_production = 0;

        // GetComponentsInChildren without arguments skips inactive GameObjects, so stars on
        // deactivated objects do not count.
        Star[] star_children = this.GetComponentsInChildren<Star>();

        foreach (Star the_star_script in star_children)
        {
            Globals.galactic_food_production += the_star_script.system_food_production;
            Globals.galactic_food_usage += the_star_script.system_food_usage;

            Globals.galactic_rare_raw_resources_production += the_star_script.system_rare_raw_resources_production;
            Globals.galactic_rare_raw_resources_usage += the_star_script.system_rare_raw_resources_usage;
            
            Globals.galactic_consumer_goods_production += the_star_script.system_consumer_goods_production;
            Globals.galactic_consumer_goods_usage += the_star_script.system_consumer_goods_usage;

            Globals.galactic_machinery_production += the_star_script.system_machinery_production;
            Globals.galactic_machinery_usage += the_star_script.system_machinery_usage;

            Globals.galactic_raw_resources_production += the_star_script.system_raw_resources_production;
            Globals.galactic_raw_resources_usage += the_star_script.system_raw_resources_usage;

            Globals.galactic_water_production += the_star_script.system_water_production;
            Globals.galactic_water_usage += the_star_script.system_water_usage;

            Globals.galactic_dilithium_cyrstals_production += the_star_script.system_dilithium_crystals_production;
            Globals.galactic_dilithium_crystals_usage += the_star_script.system_dilithium_crystals_usage;

            Globals.galactic_dilithium_fuel_production += the_star_script.system_dilithium_fuel_production;
        }

        // Production totals of zero or below become 0.01; usage totals are left as summed.
        if (Globals.galactic_food_production <= 0)
        {
            Globals.galactic_food_production = 0.01f;
        }
        if (Globals.galactic_rare_raw_resources_production <= 0)
        {
            Globals.galactic_rare_raw_resources_production = 0.01f;
        }
        if (Globals.galactic_consumer_goods_production <= 0)
        {
            Globals.galactic_consumer_goods_production = 0.01f;
        }
        if (Globals.galactic_machinery_production <= 0)
        {
            Globals.galactic_machinery_production = 0.01f;
        }
        if (Globals.galactic_raw_resources_production <= 0)
        {
            Globals.galactic_raw_resources_production = 0.01f;
        }
        if (Globals.galactic_water_production <= 0)
        {
            Globals.galactic_water_production = 0.01f;
        }
        if (Globals.galactic_dilithium_cyrstals_production <= 0)
        {
            Globals.galactic_dilithium_cyrstals_production = 0.01f;
        }
        if (Globals.galactic_dilithium_fuel_production <= 0)
        {
            Globals.galactic_dilithium_fuel_production = 0.01f;
        }
    }

    /// <summary>
    /// Each cargo's price multiplier is usage ÷ production + 0.75, clamped to the range 0.75 to
    /// 1.3. Usage 50 over production 100 gives 1.25; usage 80 over 100 gives 1.55, capped at 1.3;
    /// no production (floored to 0.01) with any usage hits the cap; zero usage gives 0.75.
    /// </summary>
    public void UpdateGalacticCargoPrices()
    {
        CalculateTotalProductionAndUsageForGalaxy();
        
        
        Globals.cargo_food_galactic_price_multiplier = Globals.galactic_food_usage / Globals.galactic_food_production + 0.75f;
        if (Globals.cargo_food_galactic_price_multiplier > 1.3f)
        {
            Globals.cargo_food_galactic_price_multiplier = 1.3f;
        }
        else if (Globals.cargo_food_galactic_price_multiplier < 0.75f)
        {
            Globals.cargo_food_galactic_price_multiplier = 0.75f;
        }

        Globals.cargo_rare_raw_resources_galactic_price_multiplier = Globals.galactic_rare_raw_resources_usage / Globals.galactic_rare_raw_resources_production + 0.75f;
        if (Globals.cargo_rare_raw_resources_galactic_price_multiplier > 1.3f)
        {
            Globals.cargo_rare_raw_resources_galactic_price_multiplier = 1.3f;
        }
        else if (Globals.cargo_rare_raw_resources_galactic_price_multiplier < 0.75f)
        {
            Globals.cargo_rare_raw_resources_galactic_price_multiplier = 0.75f;
        }

        Globals.cargo_consumer_goods_galactic_price_multiplier = Globals.galactic_consumer_goods_usage / Globals.galactic_consumer_goods_production + 0.75f;
        if (Globals.cargo_consumer_goods_galactic_price_multiplier > 1.3f)
        {
            Globals.cargo_consumer_goods_galactic_price_multiplier = 1.3f;
        }
        else if (Globals.cargo_consumer_goods_galactic_price_multiplier < 0.75f)
        {
            Globals.cargo_consumer_goods_galactic_price_multiplier = 0.75f;
        }

        Globals.cargo_machinery_galactic_price_multiplier = Globals.galactic_machinery_usage / Globals.galactic_machinery_production + 0.75f;
        if (Globals.cargo_machinery_galactic_price_multiplier > 1.3f)
        {
            Globals.cargo_machinery_galactic_price_multiplier = 1.3f;
        }
        else if (Globals.cargo_machinery_galactic_price_multiplier < 0.75f)
        {
            Globals.cargo_machinery_galactic_price_multiplier = 0.75f;
        }

        Globals.cargo_dilithium_crystals_galactic_price_multiplier = Globals.galactic_dilithium_crystals_usage / Globals.galactic_dilithium_cyrstals_production + 0.75f;
        if (Globals.cargo_dilithium_crystals_galactic_price_multiplier > 1.3f)
        {
            Globals.cargo_dilithium_crystals_galactic_price_multiplier = 1.3f;
        }
        else if (Globals.cargo_dilithium_crystals_galactic_price_multiplier < 0.75f)
        {
            Globals.cargo_dilithium_crystals_galactic_price_multiplier = 0.75f;
        }

        Globals.cargo_water_galactic_price_multiplier = Globals.galactic_water_usage / Globals.galactic_water_production + 0.75f;
        if (Globals.cargo_water_galactic_price_multiplier > 1.3f)
        {
            Globals.cargo_water_galactic_price_multiplier = 1.3f;
        }
        else if (Globals.cargo_water_galactic_price_multiplier < 0.75f)
        {
            Globals.cargo_water_galactic_price_multiplier = 0.75f;
        }

        Globals.cargo_raw_materials_galactic_price_multiplier = Globals.galactic_raw_resources_usage / Globals.galactic_raw_resources_production + 0.75f;
        if (Globals.cargo_raw_materials_galactic_price_multiplier > 1.3f)
        {
            Globals.cargo_raw_materials_galactic_price_multiplier = 1.3f;
        }
        else if (Globals.cargo_raw_materials_galactic_price_multiplier < 0.75f)
        {
            Globals.cargo_raw_materials_galactic_price_multiplier = 0.75f;
        }

    }

    /// <summary>
    /// A flat 27 per unit of fuel, so 10 units cost 270.
    /// </summary>
    public float GetFuelCost(float amount_of_fuel, int which_planetoid_id)
    {
        return amount_of_fuel * 27f;
    }

    /// <summary>
    /// Cost of carrying the current load since the ship's latest departure or arrival day: for each
    /// of slot types 1 to 7, the daily rate × days elapsed × amount loaded. On the day of departure
    /// it is 0.
    /// </summary>
    public float GetInFlightCargoMaintenanceCosts(int which_starship)
    {
        float in_flight_maintenance_costs = 0;

        int days_since_day_last_flight_started = this.current_date - starship_manager_link.starships[which_starship].most_recent_departing_or_arriving_day;

        // Cargo slots 1 to 4 use galaxy-wide daily rates from Globals. With rate 2, 3 days and 10
        // units in slot 1, this line adds 60.
        in_flight_maintenance_costs += (Globals.slot_type_1_filled_daily_maintenance) * days_since_day_last_flight_started * cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship, 1);
        in_flight_maintenance_costs += (Globals.slot_type_2_filled_daily_maintenance) * days_since_day_last_flight_started * cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship, 2);
        in_flight_maintenance_costs += (Globals.slot_type_3_filled_daily_maintenance) * days_since_day_last_flight_started * cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship, 3);
        in_flight_maintenance_costs += (Globals.slot_type_4_filled_daily_maintenance) * days_since_day_last_flight_started * cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship, 4);

        // Seating slots 5 to 7 use this ship's own per-seat service costs instead of global rates.
        in_flight_maintenance_costs += (starship_manager_link.starships[which_starship].seating_type_5_service_cost) * days_since_day_last_flight_started * cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship, 5);
        in_flight_maintenance_costs += (starship_manager_link.starships[which_starship].seating_type_6_service_cost) * days_since_day_last_flight_started * cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship, 6);
        in_flight_maintenance_costs += (starship_manager_link.starships[which_starship].seating_type_7_service_cost) * days_since_day_last_flight_started * cargo_manager_link.AmountOfCargoInSlotTypeLoadedOntoShip(which_starship, 7);

        return in_flight_maintenance_costs;
    }



    /////////Networking
    public void NotifyClientOfGameSpeedChangeSendPacket()
    {
        // Four 4-byte ints plus a 1-byte bool: message type, size, sub-type, speed setting and
        // pause flag, which comes to exactly 17 bytes.
        int packet_size = 17;

        byte[] send_buffer = new byte[packet_size];
        // The MemoryStream wraps the fixed buffer, so the fields written must fit within
        // packet_size bytes.
        using (MemoryStream m = new MemoryStream(send_buffer))
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write((int)Constants.MsgType.Packet);
                writer.Write(packet_size);
                writer.Write((int)Constants.NotifySubPacketType.GameSpeedChange);
                writer.Write(this.game_speed_setting);
                writer.Write(this.game_is_paused);
            }
        }
        // Sent to every non-null entity in the server list except the host's own Steam ID.
        foreach (SteamServerEntity each_steam_entity in Globals.networking_manager_ego.GetComponent<SteamServerScript>().entity_list)
        {
            if (each_steam_entity != null)
            {
                if (each_steam_entity.SteamID!=SteamUser.GetSteamID())
                {
                    Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendP2PPacket(send_buffer, each_steam_entity.SteamID, true);
                }
            }
        }
    }

    /// <summary>
    /// Reads the speed int and then the pause bool, the last two fields written by
    /// NotifyClientOfGameSpeedChangeSendPacket, so p must be positioned at the speed field.
    /// </summary>
    public void NotifyClientOfGameSpeedChangeRecievePacket(BinaryReader p)
    {
        int the_new_game_speed = p.ReadInt32();
        bool game_is_paused_new = p.ReadBoolean();

        // When pausing, game_is_paused is set before UpdateGameSpeed, mirroring
        // PauseButtonClicked. When resuming, UpdateGameSpeed also stores the received level as
        // game_speed_setting.
        if (game_is_paused_new == true)
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().game_is_paused = true;
            Globals.simulation_master.GetComponent<Simulation_Master>().UpdateGameSpeed(Constants.GAME_SPEED_SETTING_PAUSE);
        }
        else
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().UpdateGameSpeed(the_new_game_speed);
            Globals.simulation_master.GetComponent<Simulation_Master>().game_is_paused = false;
        }
    }

    //News Stories
    public void NewNewsStory(int audio_clip_to_play, string story, bool is_news_for_all_companies) // (war = 5, new_city = 4, new_spaceport = 3, station_closure = 2, restaurant_reviews = 1, mayor_reads_new_budget = 0) 
    {
        // The story is always shown on this machine; only a host then forwards it, and only when
        // it is meant for all companies.
        this.gui_script_maingame_link.news_panel.GetComponent<NewsPanelScript>().NewNewsStory(audio_clip_to_play, story);
        if (this.game_mode == Constants.GAME_MODE_HOST)
        {
            if (is_news_for_all_companies == true)
            {
                NotifyClientOfNewNewsStorySendPacket(audio_clip_to_play, story);
            }
        }
    }

    public void NotifyClientOfNewNewsStorySendPacket(int which_news_story_audio_clip, string story)
    {
        // The buffer allows 16 header bytes plus 2 per character. For "Hello" that is 26 bytes;
        // BinaryWriter writes the string as a length prefix followed by UTF-8, which is 1 + 5
        // bytes here, so 22 bytes are used and the rest stay zero.
        int packet_size = 16 + (story.Length * 2);

        byte[] send_buffer = new byte[packet_size];
        using (MemoryStream m = new MemoryStream(send_buffer))
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write((int)Constants.MsgType.Packet);
                writer.Write(17);
                writer.Write((int)Constants.NotifySubPacketType.NewNewsStory);
                writer.Write(which_news_story_audio_clip);
                // BinaryWriter.Write(string) prefixes the string with its length, which is what
                // BinaryReader.ReadString reads back on the client.
                writer.Write(story);
            }
        }
        // Same recipients as the speed packet: every listed entity except the host itself.
        foreach (SteamServerEntity each_steam_entity in Globals.networking_manager_ego.GetComponent<SteamServerScript>().entity_list)
        {
            if (each_steam_entity != null)
            {
                if (each_steam_entity.SteamID != SteamUser.GetSteamID())
                {
                    Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendP2PPacket(send_buffer, each_steam_entity.SteamID, true);
                }
            }
        }
    }

    public void NotifyClientOfNewNewsStoryRecievePacket(BinaryReader p)
    {
        // Reads the clip number and then the length-prefixed story, in the order the send method
        // wrote them after its three header ints.
        int which_news_story_audio_clip = p.ReadInt32();
        string story = p.ReadString();
        this.gui_script_maingame_link.news_panel.GetComponent<NewsPanelScript>().NewNewsStory(which_news_story_audio_clip, story);
    }

    /// <summary>
    /// Applies a demolish, sale or build to one surface slot, then notifies AI, local UI and the
    /// network. A company id of -5 skips every money, reputation and ledger step. Clients apply the
    /// change locally and forward it; the host replays it through
    /// NotifyHostOfSurfaceBuildingChangeRecievePacket.
    /// </summary>
    public void AttemptSurfaceBuildingChange(int which_company_id, int which_planet_selected, int which_surface_building_index, float cost_of_change, Constants.surface_building_type new_building_type)
    {
        // -5 for either the planet or the slot means nothing is selected, so the method does
        // nothing.
        if (which_planet_selected != -5 && which_surface_building_index != -5)
        {
            // Only a slot with no owner (-5) or one already owned by this company can be changed.
            if (celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>().surface_buildings[which_surface_building_index].owning_company == -5 || celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>().surface_buildings[which_surface_building_index].owning_company == which_company_id)
            {
                // A dry run that never touches cash: it fails when the cost is above current cash,
                // and then only the "not enough money" message at the end is shown.
                if (which_company_id == -5 || (AttemptToSpendMoney(false, which_company_id, cost_of_change, Constants.money_exchanged_reason.infrastructure_costs, false) == true))
                {
                    // Demolishing charges the cost, leaves the slot empty with no owner, and
                    // lowers planetary reputation by 0.03125. A ledger line is written only when
                    // the cost is non-zero.
                    if (new_building_type == Constants.surface_building_type.empty)
                    {
                        if (which_company_id == -5 || (AttemptToSpendMoney(true, which_company_id, cost_of_change, Constants.money_exchanged_reason.infrastructure_costs, false) == true)) 
                        {
                            celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>().surface_buildings[which_surface_building_index].SetBuildingProperties(which_surface_building_index, new_building_type, -5, which_planet_selected, celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>().surface_buildings[which_surface_building_index].angle_from_center_of_planet);
                            if (which_company_id != -5)
                            {
                                if(cost_of_change != 0)
                                {
                                    company_manager_link.companies[which_company_id].AddItemToCompanyLedger(Constants.money_exchanged_reason.infrastructure_costs, -1 * cost_of_change, -5, -5, -5, Constants.cargo_type.cargo_empty, currently_focused_planetoid_celestial_object_id);
                                }
                                company_manager_link.AddOrSubtractCompanyPlanetaryReputation(which_planet_selected, which_company_id, -0.03125f);
                                
                            }
                        }
                    }
                    else if(new_building_type == Constants.surface_building_type.not_a_building_sell_to_local_authorities)
                    {
                        // A sale keeps the building's type, clears its owner to -5, and credits
                        // −cost_of_change. Sales arrive with a negative cost, so −500 adds 500 to
                        // cash and records a +500 ledger line, with no reputation check or change.
                        celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>().surface_buildings[which_surface_building_index].SetBuildingProperties(which_surface_building_index, celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>().surface_buildings[which_surface_building_index].surface_building_type, -5, which_planet_selected, celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>().surface_buildings[which_surface_building_index].angle_from_center_of_planet);
                        ReceiveMoney(which_company_id, cost_of_change * -1, Constants.money_exchanged_reason.infrastructure_costs);
                        company_manager_link.companies[which_company_id].AddItemToCompanyLedger(Constants.money_exchanged_reason.infrastructure_costs, -1 * cost_of_change, -5, -5, -5, Constants.cargo_type.cargo_empty, currently_focused_planetoid_celestial_object_id);
                    }
                    else if (which_company_id == -5 || company_manager_link.IsCompanyReputationHighEnoughOnPlanetoidToConstructBuilding(which_planet_selected, which_company_id) == true)
                    {
                        // A build first needs enough planetary reputation and then a real spend
                        // with no overdraft.
                        if (which_company_id == -5 || (AttemptToSpendMoney(true, which_company_id, cost_of_change, Constants.money_exchanged_reason.infrastructure_costs, false) == true))
                        {
                            // The listed mine, factory, tourism-center and refinery types are
                            // stored with owner -5; every other type is stored with the paying
                            // company as owner.
                            if (new_building_type == Constants.surface_building_type.rare_resources_mine_small || new_building_type == Constants.surface_building_type.rare_resources_mine_large || new_building_type == Constants.surface_building_type.dilithium_crystal_mine_small || new_building_type == Constants.surface_building_type.dilithium_crystal_mine_large || new_building_type == Constants.surface_building_type.heavy_machinery_factory_small || new_building_type == Constants.surface_building_type.heavy_machinery_factory_large || new_building_type == Constants.surface_building_type.tourism_center_small || new_building_type == Constants.surface_building_type.tourism_center_medium || new_building_type == Constants.surface_building_type.tourism_center_large || new_building_type == Constants.surface_building_type.small_dilithium_fuel_refinery || new_building_type == Constants.surface_building_type.small_dilithium_fuel_refinery || new_building_type == Constants.surface_building_type.large_dilithium_fuel_refinery)
                            {
                                celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>().surface_buildings[which_surface_building_index].SetBuildingProperties(which_surface_building_index, new_building_type, -5, which_planet_selected, celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>().surface_buildings[which_surface_building_index].angle_from_center_of_planet);
                            }
                            else
                            {
                                celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>().surface_buildings[which_surface_building_index].SetBuildingProperties(which_surface_building_index, new_building_type, which_company_id, which_planet_selected, celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>().surface_buildings[which_surface_building_index].angle_from_center_of_planet);
                            }
                            if (which_company_id != -5)
                            {
                                company_manager_link.companies[which_company_id].AddItemToCompanyLedger(Constants.money_exchanged_reason.infrastructure_costs, -1 * cost_of_change, -5, -5, -5, Constants.cargo_type.cargo_empty, currently_focused_planetoid_celestial_object_id);
                                // Building lowers the company's reputation on that planet by
                                // 0.025, less than the 0.03125 taken for a demolish.
                                company_manager_link.AddOrSubtractCompanyPlanetaryReputation(which_planet_selected, which_company_id, -0.025f);
                            }
                        }
                    }
                    else
                    {
                        // Only a local player sees the low-reputation message; other companies get
                        // no feedback from this branch, apart from the AI notice below.
                        if(which_company_id == Globals.local_computer_company_id)
                        {
                            Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("The local authorities won't allow this, your reputation is too low");
                        }
                    }
                    // This notification runs after any of the three branches, including refused or
                    // unpaid ones, so an AI hears about every attempt that passed the dry-run
                    // check.
                    if (which_company_id != -5)
                    {
                        if (company_manager_link.companies[which_company_id].controller_type == Constants.ControllerType.controller_type_ai)
                        {
                            ai_manager_link.NotifyAIOfSurfaceBuildingChange(which_company_id, which_planet_selected, which_surface_building_index, cost_of_change, new_building_type);
                        }
                        else if (which_company_id == Globals.local_computer_company_id && gui_script_maingame_link.planet_ui_panel_link.gameObject.activeSelf)
                        {
                            // For the local player with the planet panel open, the cash popup goes
                            // on the planet's parent star, and the panel reselects and redraws the
                            // changed slot and the build buttons.
                            PlayCashSpendOrReceiveTextAndAudio(celestial_object_link.celestial_objects[which_planet_selected].transform.parent, cost_of_change * -1,true, true);

                            //local extra actions
                            gui_script_maingame_link.planet_ui_panel_link.ClearSelectedSurfaceBuilding();
                            gui_script_maingame_link.planet_ui_panel_link.surface_building_selected = which_surface_building_index;
                            gui_script_maingame_link.planet_ui_panel_link.PopulateSelectedSurfaceBuilding(currently_focused_planetoid_celestial_object_id, gui_script_maingame_link.planet_ui_panel_link.surface_building_selected);
                            gui_script_maingame_link.planet_ui_panel_link.PopulateTextOnBuildButtons();

                        }
                    }
                    // A host pushes the planet's new state to all clients. A client, which has
                    // already applied the change locally, sends the same arguments to the host.
                    if (this.game_mode == Constants.GAME_MODE_HOST)
                    {
                        Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendPlanetUpdate(celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>(), null, true);
                    }
                    else if (this.game_mode == Constants.GAME_MODE_CLIENT)
                    {
                        NotifyHostOfSurfaceBuildingChangeSendPacket(which_company_id, which_planet_selected, which_surface_building_index, cost_of_change, new_building_type);
                    }
                    
                }
                else
                {
                    if (which_company_id == Globals.local_computer_company_id)
                    {
                        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer("You don't have enough money to build this");
                    }
                }
            }
        }
    }

    public void NotifyHostOfSurfaceBuildingChangeSendPacket(int which_company_id, int which_planet_selected, int which_surface_building_index, float cost_of_change, Constants.surface_building_type new_building_type)
    {
        // Eight 4-byte fields, three header ints and five request fields, fill exactly 4 × 8 = 32
        // bytes.
        int packet_size = (4 * 8);

        byte[] send_buffer = new byte[packet_size];
        using (MemoryStream m = new MemoryStream(send_buffer))
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write((int)Constants.MsgType.Packet);
                writer.Write(17);
                writer.Write((int)Constants.NotifySubPacketType.SurfaceBuildingChange);
                writer.Write(which_company_id);
                writer.Write(which_planet_selected);
                writer.Write(which_surface_building_index);
                writer.Write(cost_of_change);
                writer.Write((int)new_building_type);
            }
        }
        // A client's packet goes only to the host through SteamClientScript.
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(send_buffer,  true);
    }

    public void NotifyHostOfSurfaceBuildingChangeRecievePacket(BinaryReader p)
    {
        // Reads the five request fields in the order the send method wrote them after its header,
        // so p must be positioned at the company id.
        int which_company_id = p.ReadInt32();
        int which_planet_selected = p.ReadInt32();
        int which_surface_building_index = p.ReadInt32();
        float cost_of_change = p.ReadSingle();
        Constants.surface_building_type new_building_type = (Constants.surface_building_type)p.ReadInt32();
        Debug.Log("Recieved Notify Of Surface Building Change: " + which_company_id + ", " + which_planet_selected + ", " + which_surface_building_index + ", " + cost_of_change + ", " + new_building_type);

        // Requests are dropped unless the company id is in range and belongs to a remote human, so
        // a client can only act for a remote-human company.
        if (which_company_id < 0 || which_company_id >= company_manager_link.companies.Count || company_manager_link.companies[which_company_id].controller_type != Constants.ControllerType.controller_type_remote_human)
        {
            return;
        }
        // The planet index must be within celestial_objects, and that object must carry a
        // Planetoid with the requested slot.
        if (which_planet_selected < 0 || which_planet_selected >= celestial_object_link.celestial_objects.Count())
        {
            return;
        }
        Planetoid target_planetoid = celestial_object_link.celestial_objects[which_planet_selected].GetComponent<Planetoid>();
        if (target_planetoid == null || which_surface_building_index < 0 || which_surface_building_index >= target_planetoid.surface_buildings.Count())
        {
            return;
        }
        // The cost must be finite and non-negative except for a sale, and the building type must
        // be a defined enum value; otherwise the request is ignored.
        if (float.IsNaN(cost_of_change) || float.IsInfinity(cost_of_change) || (cost_of_change < 0 && new_building_type != Constants.surface_building_type.not_a_building_sell_to_local_authorities) || !System.Enum.IsDefined(typeof(Constants.surface_building_type), new_building_type))
        {
            return;
        }
        // For a sale, the client's cost is replaced by the negative of the host's own sell amount
        // for the current building.
        if (new_building_type == Constants.surface_building_type.not_a_building_sell_to_local_authorities)
        {
            // A sale pays what this host's own building is worth.
            cost_of_change = -1 * celestial_object_link.FindSellAmountOfCurrentBuildingInSurfaceBuilding(which_planet_selected, which_surface_building_index);
        }

        // The replay runs with the host's game mode, so the accepted change is applied and then
        // sent to every client through SendPlanetUpdate.
        AttemptSurfaceBuildingChange(which_company_id, which_planet_selected, which_surface_building_index, cost_of_change, new_building_type);
    }


}
