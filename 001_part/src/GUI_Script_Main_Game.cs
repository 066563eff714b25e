/*
 * Drives the main in-game HUD: it shows the company name, cash and date, gates the screen behind a
 * loading panel until the networked session is ready, and flashes the cash readout red while the
 * local company is at risk of default. It also builds one ship management panel per clicked ship,
 * with a live 3D render of that ship, and fills the panel from the starship, flight, company and
 * financial data. UpdateManageShipPanel refreshes a panel that already exists.
 * RemoveManageShipPanel tears it down, including the cloned render object and its texture. Dates
 * everywhere use a calendar of 30-day months and 360-day years that starts in year 2050.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class GUI_Script_Main_Game : MonoBehaviour
{
    //SIMULATION MASTER SUBSCRIPTIONS - UPDATES THE TEXTUAL CONTENT INSIDE THE HUD
    public TextMeshProUGUI company_name_ui_text;
    /// <summary>
    /// Its text is rewritten by UpdateCashText. Its color is driven every frame by the
    /// default-warning pulse in Update.
    /// </summary>
    public TextMeshProUGUI company_cash_ui_text;
    public TextMeshProUGUI date_ui_text;

    /// <summary>
    /// Direct scene references to the simulation managers. The panel code indexes their collections
    /// with ship, flight and company ids.
    /// </summary>
    public Simulation_Master simulation_master_link;
    public Starship_Manager ship_manager_link;
    public Cargo_Manager cargo_manager_link;
    public Spaceport_Manager spaceport_manager_link;
    public Company_Manager company_manager_link;
    public Flight_Manager flight_manager_link;

    /// <summary>
    /// Prefab for a ship management panel. OpenNewShipManagementWindow instantiates it as a child
    /// of this object, so later lookups with GetComponentsInChildren can find it.
    /// </summary>
    public GameObject ship_ui_panel_prefab;
    public GameObject chat;
    public GameObject chatParet;
    public GameObject Spaceport_Gate_UIPanel;
    /// <summary>
    /// Loading overlay that blocks the HUD until the networked session is ready. The total label
    /// shows its progress text.
    /// </summary>
    public GameObject Creating_Panel;
    public TextMeshProUGUI total;
    public GameObject AutoSave;
    public GameObject finances_panel;
    public GameObject reports_panel;
    public GameObject news_panel;
    public GameObject routes_panel;
    public GameObject LeaderBoard_panel;

    // PLANET UI PANEL SUBSCRIPTIONS
    public PlanetUIPanelScript planet_ui_panel_link;

    /// <summary>
    /// Set by TurnOnDefaultNoticesForLocalPlayer and cleared by
    /// TurnOffDefaultNoticesForLocalPlayer. While it is true, Update pulses the cash text.
    /// </summary>
    public bool is_player_in_danger_of_default;
    /// <summary>
    /// Red intensity of the cash text, kept between 0 and 1. The bool below says which direction it
    /// is currently moving.
    /// </summary>
    private float cash_flashing_countdown;
    private bool cash_flashing_countdown_increasing = true;

    /// <summary>
    /// Found lazily by name if it was not assigned in the inspector.
    /// </summary>
    public RectTransform tooltip_container_link;

    //HUD BUTTON SPEED HIGHLIGHTING
    public Image speed_tick_1;
    public Image speed_tick_2;
    public Image speed_tick_3;
    public Image speed_tick_4;

    public GameObject speed_increase_button;
    public GameObject speed_decrease_button;
    public GameObject speed_pause_button;

    public Image speed_pause_play_image;
    public Sprite pause_sprite;
    public Sprite play_sprite;

    // START AND GO
    void Start()
    {
        // Game mode 1 hides chat. Every other mode shows it.
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.game_mode_to_pass == 1)
        {             
            chat.SetActive(false);
        }
        else
        {
            chat.SetActive(true);
        }

        // In game mode 3, or when the lobby is ranked, all three speed buttons are made
        // non-interactive so the player cannot change or pause the simulation speed.
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.game_mode_to_pass == 3
            || Globals.networking_manager_ego.GetComponent<SteamLobbyScript>().ranked)
        {
            speed_decrease_button.GetComponent<Button>().interactable = false;
            speed_increase_button.GetComponent<Button>().interactable = false;
            speed_pause_button.GetComponent<Button>().interactable = false;
        }
    }

    void Update()
    {
        // The loading overlay only applies outside game mode 1. In mode 1 it is simply hidden (see
        // the final else).
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.game_mode_to_pass != 1)
        {
            // A null local player means the session has not been joined yet, so the overlay stays
            // up with "Connecting...".
            if (Globals.local_player != null)
            {
                if (Globals.local_player.GetComponent<SteamEntity>().entity_state != Constants.EntityState.ready)
                {
                    Creating_Panel.SetActive(true);
                    // The total of expected celestial objects stays 0 until it is known. Once it
                    // is known, progress reads as received/expected, for example 12 of 40 objects
                    // gives "12/40".
                    if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.total_expected_objects != 0)
                    {
                        this.total.text = $"{ Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects.Count}" + '/' + $"{ Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.total_expected_objects}";
                    }
                    else
                    {
                        this.total.text = "Connecting...";
                    }
                }
                else if (Globals.networking_manager_ego.GetComponent<SteamClientScript>().game_state != Constants.GameState.players_ready)
                {
                    Creating_Panel.SetActive(true);
                    this.total.text = "Waiting For Player To Connect";
                }
                else
                {
                    Creating_Panel.SetActive(false);
                }
            }
            else
            {
                Creating_Panel.SetActive(true);
                this.total.text = "Connecting...";
            }
        }
        else
        {
            Creating_Panel.SetActive(false);
        }

        if (is_player_in_danger_of_default == true)
        {
            // The pulse only runs while cash is zero or below. If cash recovers while the flag is
            // still set, the text is held white instead.
            if (company_manager_link.companies[Globals.local_computer_company_id].cash <= 0)
            {
                if (cash_flashing_countdown_increasing == true)
                {
                    // Unscaled delta time keeps the pulse running at the same rate whatever
                    // Time.timeScale is. At 0.9 per second, each ramp from 0 to 1 or back takes
                    // about 1.1 seconds.
                    cash_flashing_countdown += 0.9f * Time.unscaledDeltaTime;
                    if (cash_flashing_countdown >= 1.0f)
                    {
                        // The value is clamped at the end of each ramp before the direction flips,
                        // so it never leaves 0..1.
                        cash_flashing_countdown = 1.0f;
                        cash_flashing_countdown_increasing = false;
                    }
                }
                else
                {
                    cash_flashing_countdown -= 0.9f * Time.unscaledDeltaTime;
                    if (cash_flashing_countdown <= 0.0f)
                    {
                        cash_flashing_countdown = 0.0f;
                        cash_flashing_countdown_increasing = true;
                    }
                }

                // Only the red channel varies, so the text fades between black and full red.
                company_cash_ui_text.color = new Color(cash_flashing_countdown, 0, 0);
            }
            else
            {
                company_cash_ui_text.color = new Color(1.0f, 1.0f, 1.0f);
            }
        }
    }

    /// <summary>
    /// In Unity UI, later siblings are drawn over earlier ones. Moving the tooltip container to
    /// last keeps tooltips above any panels opened after it.
    /// </summary>
    public void TooltipContainerToLastChild()
    {
        if (tooltip_container_link == null)
        {
            SetTooltipContainerLink();
        }

        tooltip_container_link.SetAsLastSibling();
    }

    private void SetTooltipContainerLink()
    {
        // GameObject.Find only finds active objects with this exact name. If none is found,
        // GetComponent is then called on null.
        tooltip_container_link = GameObject.Find("Tooltip Container").GetComponent<RectTransform>();   
    }

    /// <summary>
    /// Called at the end of each simulated day to refresh the date and the local company's cash.
    /// </summary>
    public void EndOfDayUIUpdate()
    {
        UpdateDateText(simulation_master_link.current_date);
        // Both guards must pass before indexing companies: the list must be non-empty, and -5
        // marks a local company id that has not been set.
        if (simulation_master_link.company_manager_link.companies.Count != 0 && Globals.local_computer_company_id != -5)
        {
            UpdateCashText(simulation_master_link.company_manager_link.companies[Globals.local_computer_company_id].cash);
        }
    }

    public void UpdateDateText(int new_date)
    {
        int year;
        int month;
        int day;

        // Days since the start are split into years of 360 and months of 30, all zero-based. For
        // example, 725 gives year 2, month (725 - 720) / 30 = 0 and day 5.
        year = new_date / 360;
        month = (new_date - (year * 360)) / 30;
        day = new_date - (year * 360) - (month * 30);

        // The zero-based values become a calendar date. In the example, 725 becomes day 6, month
        // 1, year 2052, shown as 1/6/2052 in USA format or 6/1/2052 otherwise.
        year += 2050;
        month += 1;
        day += 1;

        if (Globals.using_usa_date_format == true)
        {
            date_ui_text.text = "" + month + "/" + day + "/" + year;
        }
        else
        {
            date_ui_text.text = "" + day + "/" + month + "/" + year;
        }
    }

    public void UpdateCashText(float new_cash)
    {
        // The "n2" format adds group separators and two decimals, following the current culture.
        // For example, 1234.5 becomes "$1,234.50" and -20 becomes "$-20.00".
        company_cash_ui_text.text = '$' + new_cash.ToString("n2");
    }

    /// <summary>
    /// Opens or refreshes the management panel for one ship. The first pass looks for an existing
    /// panel with the same starship_index.
    /// </summary>
    public void OpenNewShipManagementWindow(int ship_id_clicked)
    {
        // GetComponentsInChildren without includeInactive only returns components on active
        // objects.
        Manage_Ship_Panel_Script[] manage_ship_panel_script_holder = gameObject.GetComponentsInChildren<Manage_Ship_Panel_Script>();
        foreach (Manage_Ship_Panel_Script ship_manage_panel in manage_ship_panel_script_holder)
        {
            if (ship_manage_panel.starship_index == ship_id_clicked)
            {
                // An open panel for this ship is reused and refreshed instead of creating a
                // duplicate. The early return skips the expensive render setup below.
                ship_manage_panel.gameObject.SetActive(true);
                UpdateManageShipPanel(ship_id_clicked);
                return;
            }
        }

        // A new panel is parented to this object and given the manager links and ship index that
        // later lookups depend on.
        GameObject ship_manage_panel_go = Instantiate(ship_ui_panel_prefab, transform);
        Manage_Ship_Panel_Script ship_manage_panel_script = ship_manage_panel_go.GetComponent<Manage_Ship_Panel_Script>();
        ship_manage_panel_script.simulation_master_link = simulation_master_link;
        ship_manage_panel_script.starship_manager_link = ship_manager_link;
        ship_manage_panel_script.starship_index = ship_id_clicked;

        // The ship's render object is cloned under the ship's own transform at the same world
        // position and rotation. The clone lives outside the panel hierarchy, which is why
        // RemoveManageShipPanel destroys it separately.
        GameObject new_ship_render_go = Instantiate(ship_manager_link.starships[ship_id_clicked].starship_render_object,
                                                                    ship_manager_link.starships[ship_id_clicked].starship_render_object.transform.position,
                                                                    ship_manager_link.starships[ship_id_clicked].starship_render_object.transform.rotation,
                                                                    ship_manager_link.starships[ship_id_clicked].transform);

        // The clone's root and every child are moved to layer 11.
        // GetComponentsInChildren<Transform> includes the root itself.
        new_ship_render_go.layer = 11;
        foreach (Transform t in new_ship_render_go.GetComponentsInChildren<Transform>())
        {
            t.gameObject.layer = 11;
        }

        // scale of ship resets to 100...on cloning..fix scale after
        new_ship_render_go.transform.localScale = Vector3.one;
        // now that it had been parented we need to disable its scalerelativetrocamera
        new_ship_render_go.GetComponent<ScaleRelativeToCamera>().enabled = false;

        // The panel camera is reparented onto the clone, 5 units up and 10 back, pitched down 35
        // degrees, so it follows and frames the ship. After this, the camera is no longer a child
        // of the panel.
        ship_manage_panel_script.ship_camera.transform.parent = new_ship_render_go.transform;
        ship_manage_panel_script.ship_camera.transform.localPosition = new Vector3(0.0f, 5.0f, -10.0f);
        ship_manage_panel_script.ship_camera.transform.localEulerAngles = new Vector3(35.0f, 0.0f, 0.0f);
        ship_manage_panel_script.ship_camera.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Each panel gets its own 256x256 render texture with a 24-bit depth buffer, shown through
        // the panel's raw image. RemoveManageShipPanel releases it.
        ship_manage_panel_script.ship_camera.GetComponent<Camera>().targetTexture = new RenderTexture(256, 256, 24);
        ship_manage_panel_script.ship_render_image.texture = ship_manage_panel_script.ship_camera.GetComponent<Camera>().targetTexture;

        ship_manage_panel_script.ship_name_title_text.text = ship_manager_link.starships[ship_id_clicked].spaceship_name;
        ship_manage_panel_script.ship_type_name_text.text = ship_manager_link.starship_types[ship_manager_link.starships[ship_id_clicked].spaceship_type].starship_type_name;
        // A flight_assigned_to of -5 means no flight. Any other value is used directly as an index
        // into flights.
        if (ship_manager_link.starships[ship_id_clicked].flight_assigned_to != -5)
        {
            ship_manage_panel_script.route_name_text.color = Color.white;
            ship_manage_panel_script.route_name_text.text = "" + flight_manager_link.flights[ship_manager_link.starships[ship_id_clicked].flight_assigned_to].flight_name;
        }
        else
        {
            ship_manage_panel_script.route_name_text.color = Color.yellow;
            ship_manage_panel_script.route_name_text.text = "No route assigned";
        }
        // The owning company is used as an index into companies, and its name text is tinted with
        // the company color.
        ship_manage_panel_script.company_name_text.text = company_manager_link.companies[ship_manager_link.starships[ship_id_clicked].owning_company].company_name;
        ship_manage_panel_script.company_name_text.color = company_manager_link.companies[ship_manager_link.starships[ship_id_clicked].owning_company].company_color;
        ship_manage_panel_script.ship_cargo_text.text = GetShipCargoConfigText(ship_manager_link.starships[ship_id_clicked]);

        // Profit for the period that includes the current date. Zero falls into the else branch,
        // so it shows in red as "-$0.00".
        float get_profit = simulation_master_link.GetComponent<Financial_Calculations_Script>().GetProfitsForShipForPeriod(ship_manager_link.starships[ship_id_clicked].owning_company, ship_id_clicked, simulation_master_link.current_date);
        if (get_profit > 0.0f)
        {
            ship_manage_panel_script.ship_profit_text.color = Color.green;
            ship_manage_panel_script.ship_profit_text.text = "Profit: $" + get_profit.ToString("n2");
        }
        else
        {
            ship_manage_panel_script.ship_profit_text.color = Color.red;
            // The sign is written into the literal and the absolute value is formatted, giving
            // "-$12.50" rather than "$-12.50".
            ship_manage_panel_script.ship_profit_text.text = "Profit: -$" + Mathf.Abs(get_profit).ToString("n2");
        }

        ship_manage_panel_script.ship_age_text.text = "Age: " + (ShipAgeShorthand(ship_manager_link.starships[ship_id_clicked].delivered_date));
        // Age in simulation days. Under 360 is green, over 1080 (three years) is red, and between
        // 361 and 1080 is yellow. A difference of exactly 360 matches no branch and keeps the
        // text's current color.
        int diff = simulation_master_link.current_date - ship_manager_link.starships[ship_id_clicked].delivered_date;
        if (diff < 360)
        {
            ship_manage_panel_script.ship_age_text.color = Color.green;
        }
        else if (diff > (3 * 360))
        {
            ship_manage_panel_script.ship_age_text.color = Color.red;
        }
        else if (diff > 360)
        {
            ship_manage_panel_script.ship_age_text.color = Color.yellow;
        }
        
        // This check stands alone; the chain that follows starts a separate if. Each listed status
        // sets its own label and color. Statuses not listed leave the button text as it was.
        if(ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.on_order)
        {
            ship_manage_panel_script.ships_status_button_text.color = Color.red;
            ship_manage_panel_script.ships_status_button_text.text = "ON ORDER";
        }
        if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.manufacturer_waiting_for_gate)
        {
            ship_manage_panel_script.ships_status_button_text.color = new Color(1f, 0f, 0.29f);
            ship_manage_panel_script.ships_status_button_text.text = "MANUFACTURER NEEDS GATE";
        }
        else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.on_order_launch_immediately)
        {
            ship_manage_panel_script.ships_status_button_text.color = new Color(1f, 0f, 0.39f);
            ship_manage_panel_script.ships_status_button_text.text = "ON ORDER - LAUNCH";
        }
        else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.stopped)
        {
            ship_manage_panel_script.ships_status_button_text.color = Color.red;
            ship_manage_panel_script.ships_status_button_text.text = "STOPPED";
        }
        else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.hold_at_next_stop)
        {
            ship_manage_panel_script.ships_status_button_text.color = Color.yellow;
            ship_manage_panel_script.ships_status_button_text.text = "HOLD AT NEXT STOP";
        }
        else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.repairing_at_gate)
        {
            ship_manage_panel_script.ships_status_button_text.color = new Color(0.95f, 0.5f, 0f);
            ship_manage_panel_script.ships_status_button_text.text = "MAINTENANCE AT GATE";
        }
        else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.loading_unloading)
        {
            ship_manage_panel_script.ships_status_button_text.color = new Color(0.75f, 1f, 0f);
            ship_manage_panel_script.ships_status_button_text.text = "LOADING/UNLOADING";
        }
        else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.waiting_for_full_load)
        {
            ship_manage_panel_script.ships_status_button_text.color = new Color(0.75f, 0.75f, 0f);
            ship_manage_panel_script.ships_status_button_text.text = "WAITING FOR FULL LOAD";
        }
        else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.waiting_for_dilithium_fuel)
        {
            ship_manage_panel_script.ships_status_button_text.color = new Color(0.85f, 0.65f, 0f);
            ship_manage_panel_script.ships_status_button_text.text = "WAITING FOR DILITHIUM FUEL";
        }
        else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.in_transit)
        {
            ship_manage_panel_script.ships_status_button_text.color = Color.green;
            ship_manage_panel_script.ships_status_button_text.text = "IN TRANSIT";
        }
        else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.waiting_for_repair_ship)
        {
            ship_manage_panel_script.ships_status_button_text.color = new Color(0.95f, 0.3f, 0f);
            ship_manage_panel_script.ships_status_button_text.text = "WAITING FOR REPAIR SHIP";
        }
        else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.repairing_in_space)
        {
            ship_manage_panel_script.ships_status_button_text.color = new Color(0.95f, 0.4f, 0f);
            ship_manage_panel_script.ships_status_button_text.text = "REPAIRING IN SPACE";
        }
    }

    /// <summary>
    /// Refreshes the route, company, cargo, profit, age and status of an already open panel, using
    /// the same rules as OpenNewShipManagementWindow. It leaves the title, type and render
    /// untouched, and does nothing if no active panel for this ship exists.
    /// </summary>
    public void UpdateManageShipPanel(int ship_id_clicked)
    {
        Manage_Ship_Panel_Script[] manage_ship_panel_script_holder = gameObject.GetComponentsInChildren<Manage_Ship_Panel_Script>();
        foreach (Manage_Ship_Panel_Script ship_manage_panel in manage_ship_panel_script_holder)
        {
            if (ship_manage_panel.starship_index == ship_id_clicked)
            {
                if (ship_manager_link.starships[ship_id_clicked].flight_assigned_to != -5)
                {
                    ship_manage_panel.route_name_text.color = Color.white;
                    ship_manage_panel.route_name_text.text = "" + flight_manager_link.flights[ship_manager_link.starships[ship_id_clicked].flight_assigned_to].flight_name;
                }
                else
                {
                    ship_manage_panel.route_name_text.color = Color.yellow;
                    ship_manage_panel.route_name_text.text = "No route assigned";
                }
                ship_manage_panel.company_name_text.text = company_manager_link.companies[ship_manager_link.starships[ship_id_clicked].owning_company].company_name;
                ship_manage_panel.company_name_text.color = company_manager_link.companies[ship_manager_link.starships[ship_id_clicked].owning_company].company_color;
                ship_manage_panel.ship_cargo_text.text = GetShipCargoConfigText(ship_manager_link.starships[ship_id_clicked]);

                float get_profit = simulation_master_link.GetComponent<Financial_Calculations_Script>().GetProfitsForShipForPeriod(ship_manager_link.starships[ship_id_clicked].owning_company, ship_id_clicked, simulation_master_link.current_date);
                if (get_profit > 0.0f)
                {
                    ship_manage_panel.ship_profit_text.color = Color.green;
                    ship_manage_panel.ship_profit_text.text = "Profit: $" + get_profit.ToString("n2");
                }
                else
                {
                    ship_manage_panel.ship_profit_text.color = Color.red;
                    ship_manage_panel.ship_profit_text.text = "Profit: -$" + Mathf.Abs(get_profit).ToString("n2");
                }

                ship_manage_panel.ship_age_text.text = "Age: " + (ShipAgeShorthand(ship_manager_link.starships[ship_id_clicked].delivered_date));
                int diff = simulation_master_link.current_date - ship_manager_link.starships[ship_id_clicked].delivered_date;
                if (diff < 360)
                {
                    ship_manage_panel.ship_age_text.color = Color.green;
                }
                else if (diff > (3 * 360))
                {
                    ship_manage_panel.ship_age_text.color = Color.red;
                }
                else if (diff > 360)
                {
                    ship_manage_panel.ship_age_text.color = Color.yellow;
                }

                // As in OpenNewShipManagementWindow, this check stands alone before the else-if
                // chain of statuses.
                if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.on_order)
                {
                    ship_manage_panel.ships_status_button_text.color = Color.red;
                    ship_manage_panel.ships_status_button_text.text = "ON ORDER";
                }
                if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.manufacturer_waiting_for_gate)
                {
                    ship_manage_panel.ships_status_button_text.color = new Color(1f, 0f, 0.29f);
                    ship_manage_panel.ships_status_button_text.text = "MANUFACTURER NEEDS GATE";
                }
                else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.on_order_launch_immediately)
                {
                    ship_manage_panel.ships_status_button_text.color = new Color(1f, 0f, 0.39f);
                    ship_manage_panel.ships_status_button_text.text = "ON ORDER - LAUNCH";
                }
                else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.stopped)
                {
                    ship_manage_panel.ships_status_button_text.color = Color.red;
                    ship_manage_panel.ships_status_button_text.text = "STOPPED";
                }
                else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.hold_at_next_stop)
                {
                    ship_manage_panel.ships_status_button_text.color = Color.yellow;
                    ship_manage_panel.ships_status_button_text.text = "HOLD AT NEXT STOP";
                }
                else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.repairing_at_gate)
                {
                    ship_manage_panel.ships_status_button_text.color = new Color(0.95f, 0.5f, 0f);
                    ship_manage_panel.ships_status_button_text.text = "MAINTENANCE AT GATE";
                }
                else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.loading_unloading)
                {
                    ship_manage_panel.ships_status_button_text.color = new Color(0.75f, 1f, 0f);
                    ship_manage_panel.ships_status_button_text.text = "LOADING/UNLOADING";
                }
                else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.waiting_for_full_load)
                {
                    ship_manage_panel.ships_status_button_text.color = new Color(0.75f, 0.75f, 0f);
                    ship_manage_panel.ships_status_button_text.text = "WAITING FOR FULL LOAD";
                }
                else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.waiting_for_dilithium_fuel)
                {
                    ship_manage_panel.ships_status_button_text.color = new Color(0.85f, 0.65f, 0f);
                    ship_manage_panel.ships_status_button_text.text = "WAITING FOR DILITHIUM FUEL";
                }
                else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.in_transit)
                {
                    ship_manage_panel.ships_status_button_text.color = Color.green;
                    ship_manage_panel.ships_status_button_text.text = "IN TRANSIT";
                }
                else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.waiting_for_repair_ship)
                {
                    ship_manage_panel.ships_status_button_text.color = new Color(0.95f, 0.3f, 0f);
                    ship_manage_panel.ships_status_button_text.text = "WAITING FOR REPAIR SHIP";
                }
                else if (ship_manager_link.starships[ship_id_clicked].ship_status == Constants.ShipStatus.repairing_in_space)
                {
                    ship_manage_panel.ships_status_button_text.color = new Color(0.95f, 0.4f, 0f);
                    ship_manage_panel.ships_status_button_text.text = "REPAIRING IN SPACE";
                }
                // Only the first matching panel is updated.
                break;
            }
        }
    }

    public void RemoveManageShipPanel(int ship_id_clicked)
    {
        // this destroy the object which was opened
        Manage_Ship_Panel_Script[] manage_ship_panel_script_holder = gameObject.GetComponentsInChildren<Manage_Ship_Panel_Script>();
        foreach (Manage_Ship_Panel_Script ship_manage_panel in manage_ship_panel_script_holder)
        {
            if (ship_manage_panel.starship_index == ship_id_clicked)
            {
                // Destroy also removes the panel's child objects. The ship render clone is
                // parented under the ship, not the panel, so it is removed separately here.
                if (ship_manage_panel.ship_camera != null)
                {
                    // The target texture is detached before it is released and destroyed, so the
                    // camera is not left pointing at a destroyed texture.
                    Camera panel_camera = ship_manage_panel.ship_camera.GetComponent<Camera>();
                    RenderTexture panel_texture = panel_camera.targetTexture;
                    panel_camera.targetTexture = null;
                    if (panel_texture != null)
                    {
                        panel_texture.Release();
                        Destroy(panel_texture);
                    }
                    // The camera's parent is the ship render clone set up in
                    // OpenNewShipManagementWindow. Destroying it also destroys the camera, which
                    // was reparented under it.
                    Destroy(ship_manage_panel.ship_camera.transform.parent.gameObject);
                }
                Destroy(ship_manage_panel.gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Whole years and leftover months since delivery, dropping the days. For example, a current
    /// date of 800 and delivery at 100 give 700 days, which is 1 year and (700 - 360) / 30 = 11
    /// months, shown as "1y11m".
    /// </summary>
    public string ShipAgeShorthand(int ship_delivery_date)
    {
        int calc_date = (simulation_master_link.current_date - ship_delivery_date);

        int years;
        int months;

        years = calc_date / 360;
        months = (calc_date - (years * 360)) / 30;

        string date_string = "" + years + "y" + months + "m";
        return date_string;
    }

    /// <summary>
    /// Uses the same 360/30-day split and 2050 base year as UpdateDateText, but returns the string
    /// instead of writing it to the HUD.
    /// </summary>
    public string ShipDeliveredDateText(int new_date)
    {
        int year;
        int month;
        int day;

        year = new_date / 360;
        month = (new_date - (year * 360)) / 30;
        day = new_date - (year * 360) - (month * 30);

        year += 2050;
        month += 1;
        day += 1;

        string date_string = "";

        if (Globals.using_usa_date_format == true)
        {
            date_string = "" + month + "/" + day + "/" + year;
        }
        else
        {
            date_string = "" + day + "/" + month + "/" + year;
        }

        return date_string;
    }

    public void SendGameChatMsg(string message)
    {
        // Forwards the text to the networking manager's SteamClientScript, which handles sending
        // it.
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendGameChatMsg(message);
    }

    /// <summary>
    /// Reuses the spaceport gate panel as a plain notice. The message is set and only the OK button
    /// is left visible, with Accept and Cancel hidden. The panel is reached through the simulation
    /// master's GUI link rather than this object's own field.
    /// </summary>
    public void DisplayMessageBoxForLocalPlayer(string text_to_display)
    {
        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.SetActive(true);
        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().Message_Text.GetComponent<TextMeshProUGUI>().text = "" + text_to_display;
        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().Accept_button.SetActive(false);
        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().ok_button.SetActive(true);
        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().Cancel_Button.SetActive(false);
    }

    public void TurnOnDefaultNoticesForLocalPlayer()
    {
        // Setting the flag starts the cash pulse in Update on the next frame, provided cash is
        // still at or below zero.
        is_player_in_danger_of_default = true;
        // Posts a news story through the simulation master and also opens the OK-only message box.
        simulation_master_link.NewNewsStory(1, "Your creditors are angry with your performance, return to positive cash or your company will be liquidated!", true);
        DisplayMessageBoxForLocalPlayer("Your cash is negative! You have until the end of the month to return to positive cash.");
    }

    public void TurnOffDefaultNoticesForLocalPlayer()
    {
        // Only the flag is cleared here. The cash text keeps whatever color the pulse last gave
        // it.
        is_player_in_danger_of_default = false;
    }

    /// <summary>
    /// Builds seven lines of "used/capacity". The first four are cargo slot types and the last
    /// three are seating slot types, in that fixed order.
    /// </summary>
    private string GetShipCargoConfigText(Starship ship)
    {
        int slot1_max = ship.cargo_slot_type_1_size;
        int slot2_max = ship.cargo_slot_type_2_size;
        int slot3_max = ship.cargo_slot_type_3_size;
        int slot4_max = ship.cargo_slot_type_4_size;

        int slot5_max = ship.seating_slot_type_5_size;
        int slot6_max = ship.seating_slot_type_6_size;
        int slot7_max = ship.seating_slot_type_7_size;

        int slot1_cur = 0;
        int slot2_cur = 0;
        int slot3_cur = 0;
        int slot4_cur = 0;

        int slot5_cur = 0;
        int slot6_cur = 0;
        int slot7_cur = 0;

        // A cargo entry counts as used unless it is cargo_empty. For example, three entries of
        // which one is empty, with a size of 3, give "2/3".
        foreach (Constants.cargo_type t in ship.slot_type_1_containing)
        {
            if (t != Constants.cargo_type.cargo_empty)
            {
                slot1_cur++;
            }
        }

        foreach (Constants.cargo_type t in ship.slot_type_2_containing)
        {
            if (t != Constants.cargo_type.cargo_empty)
            {
                slot2_cur++;
            }
        }

        foreach (Constants.cargo_type t in ship.slot_type_3_containing)
        {
            if (t != Constants.cargo_type.cargo_empty)
            {
                slot3_cur++;
            }
        }

        foreach (Constants.cargo_type t in ship.slot_type_4_containing)
        {
            if (t != Constants.cargo_type.cargo_empty)
            {
                slot4_cur++;
            }
        }

        // Passenger entries hold ints, and -5 marks an empty seat. Every other value counts as
        // occupied.
        foreach (int t in ship.slot_type_5_passengers)
        {
            if (t != -5)
            {
                slot5_cur++;
            }
        }

        foreach (int t in ship.slot_type_6_passengers)
        {
            if (t != -5)
            {
                slot6_cur++;
            }
        }

        foreach (int t in ship.slot_type_7_passengers)
        {
            if (t != -5)
            {
                slot7_cur++;
            }
        }

        // Capacities come from the ship's size fields, not from the array lengths. Each count and
        // its capacity are therefore read independently.
        string cargo_string = "" + slot1_cur + "/" + slot1_max +
                                    "\n" + slot2_cur + "/" + slot2_max +
                                     "\n" + slot3_cur + "/" + slot3_max +
                                      "\n" + slot4_cur + "/" + slot4_max +

                                       "\n" + slot5_cur + "/" + slot5_max +
                                        "\n" + slot6_cur + "/" + slot6_max +
                                         "\n" + slot7_cur + "/" + slot7_max;
        return cargo_string;
    }
}
