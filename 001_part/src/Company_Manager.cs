/*
 * Holds the game's companies and runs the bookkeeping that spans all of them: creating them for a
 * new game, monthly loan servicing, line-of-credit limits, per-planet reputation changes and
 * end-of-game ranked scoring. Company ids are list positions, assigned when each company is
 * appended, so most methods take an id and index the list directly. Reputations live in float
 * arrays on Planetoid and Star components and in the simulation master's galactic array. Planet
 * values are edited and clamped here, then rolled up into star and galaxy averages weighted by a
 * damped population. Reputation edits take effect only on single-player or host machines, and for
 * loan actions a client sends a fixed-layout notify packet so the host can validate and repeat
 * them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Steamworks;

public class Company_Manager : MonoBehaviour
{
    /// <summary>
    /// Found by object name in Awake, so it is set before Start and before NewGameSetupCompanies,
    /// which draws the company slots and starting cash and loans from it.
    /// </summary>
    public Game_Settings_Script game_settings_link;
    /// <summary>
    /// Not assigned anywhere in this class, so it must be set before Start runs; nearly every
    /// method reaches the other managers, the GUI and the celestial objects through it.
    /// </summary>
    public Simulation_Master simulation_master_link;

    /// <summary>
    /// Position in this list equals each company's company_id, because
    /// AddCompanyToCompanytManagerSequential sets the id to the index it was appended at; folded
    /// companies are only flagged, never removed, so the two stay equal.
    /// </summary>
    public List<Company> companies = new List<Company>();

    void Awake()
    {
        // GameObject.Find matches the exact name, and if no object has it Find returns null and
        // the GetComponent call throws.
        game_settings_link = GameObject.Find("GameSettings_EGO").GetComponent<Game_Settings_Script>();
    }

    // Use this for initialization
    void Start()
    {
        // Setup is skipped on clients and when a save name is present, so it runs only when a
        // non-client starts a fresh game. The order matters: the list is cleared, the local
        // company id is set, companies are created with their line of credit as the first loan,
        // those lines get their rates and limits, and only then does the AI manager read the
        // finished list.
        if (simulation_master_link.game_settings_script_link.game_mode_to_pass != (int)Constants.GAME_MODE_CLIENT)
        {
        if (simulation_master_link.save_load_manager_script_link.GameSave == "")
        {
            ClearCompanies();
            simulation_master_link.SetLocalComputerCompanyID();

            NewGameSetupCompanies();
            UpdateAllCompanyLinesOfCredit();
            simulation_master_link.ai_manager_link.GetAIFromCompaines();
        }
        }
    }
    
    // Update is called once per frame
    void Update()
    {

    }

    //#############################################################################
    // ************************** INITIIAL VALUES ********************************
    //#############################################################################
    public void SetupCompanyStartingReputations() //This is used on New Game Setup Only, doesnt need to be 'Disowned'
    {
        // Allocates fresh per-company arrays on every planetoid and star and the galactic array,
        // which UpdateSystemsAndGalaxyCompanyReputations and the other reputation methods index
        // without checking, so this must run before any of them in a new game. Populated
        // planetoids then start every company slot at 0.8 and empty ones at 0, and the star and
        // galaxy values are rebuilt from those.
        simulation_master_link.galactic_company_reputations = new float[(int)Constants.MAX_NUMBER_OF_COMPANIES];
        for (int i = 0; i < simulation_master_link.celestial_object_link.celestial_objects.Count; i++)
        {
            if (simulation_master_link.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid)
            {
                simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().local_company_reputation = new float[(int)Constants.MAX_NUMBER_OF_COMPANIES];
                simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().local_company_reputation_tracker = new float[(int)Constants.MAX_NUMBER_OF_COMPANIES];
                simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().local_company_passenger_delivery_tracker = new float[(int)Constants.MAX_NUMBER_OF_COMPANIES];
            }
            else if (simulation_master_link.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star)
            {
                simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Star>().system_company_reputations = new float[(int)Constants.MAX_NUMBER_OF_COMPANIES];
                // Zeroed here as well as at the start of the roll-up, which adds into it planet by
                // planet.
                simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Star>().adjusted_population_of_system = 0;
            }
        }

        for (int i = 0; i < simulation_master_link.celestial_object_link.celestial_objects.Count; i++)
        {
            if (simulation_master_link.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid)
            {
                // Population alone decides the seed value, and it is written to every slot up to
                // MAX_NUMBER_OF_COMPANIES, including slots no company uses yet.
                if (((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).population > 0)
                {
                    for (int j = 0; j < (int)Constants.MAX_NUMBER_OF_COMPANIES; j++)
                    {
                        ((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).local_company_reputation[j] = 0.8f;
                    }
                }
                else
                {
                    for (int j = 0; j < (int)Constants.MAX_NUMBER_OF_COMPANIES; j++)
                    {
                        ((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).local_company_reputation[j] = 0.0f;
                    }
                }
            }
        }

        UpdateSystemsAndGalaxyCompanyReputations();
    }

    /// <summary>
    /// Damps population with a 0.7 power and truncates to a whole number, so 1,000,000 people weigh
    /// about 15,848 and 100,000,000 about 398,107: a hundredfold larger population counts only
    /// about 25 times as much. A population of 0 gives 0.
    /// </summary>
    long GetAdjustedPopulation(long actual_population_of_planetoid)
    {
        return (long)Math.Pow(actual_population_of_planetoid, 0.70);
    }

    /// <summary>
    /// Rebuilds every star's per-company reputation as a population-weighted mean of its planets'
    /// values, then the galactic value as a weighted mean over stars, clamping each level to 0..1
    /// and turning NaN into 0 with an error log. It reaches the simulation master through Globals
    /// rather than simulation_master_link and needs the arrays allocated by
    /// SetupCompanyStartingReputations.
    /// </summary>
    public void UpdateSystemsAndGalaxyCompanyReputations()
    {
        long adjusted_population = 0, total_company_population = 0;
        Simulation_Master sm_l = Globals.simulation_master.GetComponent<Simulation_Master>();

        //1. First Clear out current Star system values and galactic values
        for (int i = 0; i < sm_l.celestial_object_link.celestial_objects.Count; i++)
        {
            // Star totals must start from zero because step 2 accumulates into them; without this
            // the previous call's values would be merged in again.
            if (sm_l.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star)
            {
                sm_l.celestial_object_link.celestial_objects[i].GetComponent<Star>().adjusted_population_of_system = 0;
                for (int j = 0; j < (int)Constants.MAX_NUMBER_OF_COMPANIES; j++)
                {
                    sm_l.celestial_object_link.celestial_objects[i].GetComponent<Star>().system_company_reputations[j] = 0.0f;
                }
            }
        }
        
        //2. Then Update All System Reputations From All Planets
        for (int i = 0; i < sm_l.celestial_object_link.celestial_objects.Count; i++)
        {
            // Only populated planetoids contribute, and a planet's star is taken to be the Star
            // component on its transform parent.
            if ((sm_l.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid) && (sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().population > 0))
            {
                adjusted_population = GetAdjustedPopulation(((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).population);
                for (int j = 0; j < (int)Constants.MAX_NUMBER_OF_COMPANIES; j++)
                {
                    // Running weighted mean: the star's current average, weighted by the adjusted
                    // population already counted, is merged with this planet's value weighted by
                    // its own. For planet A (weight 100, reputation 0.8) then B (weight 300,
                    // reputation 0.4): after A the star holds 0.8 with weight 100; after B it
                    // holds (0.8*100 + 0.4*300) / 400 = 0.5. The star's weight is raised only
                    // after all company slots are merged, so every slot uses the same old weight;
                    // a zero combined weight sets 0 instead of dividing.
                    if (((double)adjusted_population + (double)((Star)((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).transform.parent.gameObject.GetComponent<Star>()).adjusted_population_of_system) > 0.0f)
                    {
                        ((Star)((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).transform.parent.gameObject.GetComponent<Star>()).system_company_reputations[j] = (float)(((double)((Star)((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).transform.parent.gameObject.GetComponent<Star>()).system_company_reputations[j] * (double)((Star)((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).transform.parent.gameObject.GetComponent<Star>()).adjusted_population_of_system +
                            (double)(((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).local_company_reputation[j]) * (double)adjusted_population) /
                            ((double)adjusted_population + (double)((Star)((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).transform.parent.gameObject.GetComponent<Star>()).adjusted_population_of_system));
                    }
                    else
                    {
                        ((Star)((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).transform.parent.gameObject.GetComponent<Star>()).system_company_reputations[j] = 0f;
                    }
                }
                ((Star)((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).transform.parent.gameObject.GetComponent<Star>()).adjusted_population_of_system += GetAdjustedPopulation(((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).population);
            }
        }


        // Clamps star values and the planet values of every other object into 0..1; any object
        // that is not a star is handled as a planetoid here.
        for (int i = 0; i < sm_l.celestial_object_link.celestial_objects.Count; i++)
        {
            if (sm_l.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star)
            {
                for (int j = 0; j < (int)Constants.MAX_NUMBER_OF_COMPANIES; j++)
                {
                    if (((Star)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Star>()).system_company_reputations[j] > 1.0f) { ((Star)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Star>()).system_company_reputations[j] = 1.0f; }
                    if (((Star)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Star>()).system_company_reputations[j] < 0.0f) { ((Star)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Star>()).system_company_reputations[j] = 0.0f; }
                    // NaN fails both range tests above, so it needs its own check.
                    if (float.IsNaN(((Star)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Star>()).system_company_reputations[j]))
                    {
                        ((Star)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Star>()).system_company_reputations[j] = 0.0f;
                        Debug.LogError("ERROR: system_company_reputations NaN");
                    }
                }
            }
            else
            {
                for (int j = 0; j < (int)Constants.MAX_NUMBER_OF_COMPANIES; j++)
                {
                    if (((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).local_company_reputation[j] > 1.0f) { ((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).local_company_reputation[j] = 1.0f; }
                    if (((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).local_company_reputation[j] < 0.0f) { ((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).local_company_reputation[j] = 0.0f; }
                    if (float.IsNaN(((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).local_company_reputation[j]))
                    {
                        ((Planetoid)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).local_company_reputation[j] = 0.0f;
                        Debug.LogError("ERROR: local_company_reputation NaN");
                    }
                }
            }
        }

        //3. Then Update All Galaxy Reputations From ALL Star Systems
        total_company_population = 0;
        // Galactic values are rebuilt from zero with the same running-mean merge, but each star's
        // weight comes from population_of_star_system through GetAdjustedPopulation, not from the
        // adjusted_population_of_system summed in step 2.
        for (int j = 0; j < (int)Constants.MAX_NUMBER_OF_COMPANIES; j++)
        {
            sm_l.galactic_company_reputations[j] = 0.0f;
        }
        for (int i = 0; i < sm_l.celestial_object_link.celestial_objects.Count; i++)
        {
            if (sm_l.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.star)
            {
                adjusted_population = GetAdjustedPopulation(((Star)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Star>()).population_of_star_system);
                // Stars with zero adjusted population are skipped, which also keeps the divisor
                // below positive.
                if (adjusted_population > 0)
                {
                    for (int j = 0; j < (int)Constants.MAX_NUMBER_OF_COMPANIES; j++)
                    {
                        sm_l.galactic_company_reputations[j] = (float)(((double)(sm_l.galactic_company_reputations[j]) * (double)(total_company_population) +
                            (double)(((Star)sm_l.celestial_object_link.celestial_objects[i].GetComponent<Star>()).system_company_reputations[j]) * (double)(adjusted_population)) /
                            (adjusted_population + total_company_population));
                    }
                    // Raised only after every company slot has used the old total, as in the star
                    // merge.
                    total_company_population += adjusted_population;
                }
            }
        }

        //4. Finally, Clamp all values between 0 and 1

        for (int j = 0; j < (int)Constants.MAX_NUMBER_OF_COMPANIES; j++)
        {
            if (sm_l.galactic_company_reputations[j] > 1.0f) { sm_l.galactic_company_reputations[j] = 1.0f; }
            if (sm_l.galactic_company_reputations[j] < 0.0f) { sm_l.galactic_company_reputations[j] = 0.0f; }
            if (float.IsNaN(sm_l.galactic_company_reputations[j]))
            {
                sm_l.galactic_company_reputations[j] = 0.0f;
                Debug.LogError("ERROR: galactic_company_reputations NaN");
            }
        }
    }

    /// <summary>
    /// Turns each used slot of the settings' companies_to_setup into a company: AI slots get a nil
    /// Steam id and the AI starting cash and loan, human slots (local or remote) get their owner id
    /// and the human amounts. Because ids are handed out by list position, gaps close up: with
    /// slots human, empty, AI, the human becomes company 0 and the AI company 1.
    /// </summary>
    public void NewGameSetupCompanies()
    {
        for (int i = 0; i < game_settings_link.companies_to_setup.Length; i++)
        {
            if ((int)game_settings_link.companies_to_setup[i].controller_type != (int)Constants.ControllerType.no_company_to_control)
            {
                // A slot is turned into a company only when its index is past the end of the
                // current list. After Start clears the list, the count can never exceed the slot
                // index, so on a new game every used slot passes.
                if (i > companies.Count - 1)
                {
                    if ((int)game_settings_link.companies_to_setup[i].controller_type == (int)Constants.ControllerType.controller_type_ai)
                    {
                        DefineNewCompany((Constants.ControllerType)game_settings_link.companies_to_setup[i].controller_type,
                            game_settings_link.companies_to_setup[i].company_name, (Constants.Difficulty)game_settings_link.companies_to_setup[i].difficulty,
                               game_settings_link.companies_to_setup[i].company_color, CSteamID.Nil, game_settings_link.ai_starting_cash, game_settings_link.ai_starting_loan);
                    }
                    else if ((int)game_settings_link.companies_to_setup[i].controller_type == (int)Constants.ControllerType.controller_type_local_human || (int)game_settings_link.companies_to_setup[i].controller_type == (int)Constants.ControllerType.controller_type_remote_human)
                    {
                        DefineNewCompany((Constants.ControllerType)game_settings_link.companies_to_setup[i].controller_type,
                            game_settings_link.companies_to_setup[i].company_name, (Constants.Difficulty)game_settings_link.companies_to_setup[i].difficulty,
                                game_settings_link.companies_to_setup[i].company_color, game_settings_link.companies_to_setup[i].owner, game_settings_link.humans_starting_cash, game_settings_link.humans_starting_loan);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clear only empties the list; the company GameObjects created as children of this object
    /// remain in the scene.
    /// </summary>
    private void ClearCompanies()
    {
        companies.Clear();
    }

    //#############################################################################
    // ************************** ADD OR REMOVE COMPANIES ********************************
    //#############################################################################

    public void AddCompanyToCompanytManagerSequential(Company new_company_entry)
    {
        // Appends and then sets company_id to the position just filled, which keeps ids equal to
        // list indices; it also points the company back at this manager. With 3 companies already
        // listed, the new one gets id 3.
        int temp_count = companies.Count;
        companies.Add(new_company_entry);
        companies[temp_count].company_id = temp_count;
        companies[temp_count].company_manager_link = this;
    }

    /// <summary>
    /// Creates a child GameObject named after the company, registers it (assigning its id) before
    /// filling its fields, and seeds its finances. The first loan started is the line of credit,
    /// with zero principal, zero limit and a 0.25 rate, and the rest of this class relies on it
    /// being loans[0]; its rate and limit are filled in later by UpdateAllCompanyLinesOfCredit. A
    /// positive starting loan adds a second, 60-month loan at 0.15. The value -5 is passed where a
    /// field refers to nothing, the same marker other methods here test against.
    /// </summary>
    public void DefineNewCompany(Constants.ControllerType which_controller_type, string which_company_name, Constants.Difficulty which_difficulty, Color which_company_color, CSteamID which_company_steamid, float amount_cash, float amount_loan)
    {
        GameObject newGO = new GameObject();
        Company new_company = newGO.AddComponent<Company>();
        newGO.transform.parent = transform;
        AddCompanyToCompanytManagerSequential(new_company);

        new_company.controller_type = which_controller_type;
        new_company.company_name = which_company_name;
        newGO.name = which_company_name;
        new_company.difficulty = which_difficulty;
        new_company.is_archived = false;
        new_company.is_eliminated = false;
        new_company.company_color = which_company_color;
        new_company.company_owner_steam_id = which_company_steamid;
        new_company.cash = amount_cash;
        new_company.StartNewLoan((int)Constants.LOAN_TYPE_LINE_OF_CREDIT, -5, 0.00f, 0.00f, .25f, 0, false);
        // Cash was set directly above rather than through ReceiveMoney, so this ledger line is the
        // only record of the starting money.
        new_company.AddItemToCompanyLedger(Constants.money_exchanged_reason.seeding_money, amount_cash, -5, -5, -5, Constants.cargo_type.cargo_empty, -5);
        if (amount_loan > 0.0f)
        {
            new_company.StartNewLoan((int)Constants.LOAN_TYPE_LOAN, -5, amount_loan, amount_loan, .15f, 60, false);
        }
    }

    /// <summary>
    /// Linear search by id that returns -1 when no company has it; since ids equal list positions,
    /// a found result equals the id passed in.
    /// </summary>
    public int FindCompanyIndexFromID(int company_id)
    {
        for (int i = 0; i < companies.Count; i++)
        {
            if (companies[i].company_id == company_id)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns the id of the first company whose owner matches, or -1. AI companies all carry
    /// CSteamID.Nil, so a search for Nil matches the earliest company holding Nil.
    /// </summary>
    public int FindCompanyIDFromSteamID(CSteamID steam_id)
    {
        for (int i = 0; i < companies.Count; i++)
        {
            if (companies[i].company_owner_steam_id == steam_id)
            {
                return companies[i].company_id;
            }
        }
        return -1;
    }

    //#############################################################################
    // ************************** CREDIT RATINGS ***************************
    //#############################################################################

    public void RecalculateAllCompanyCreditRatings()
    {
        // Each company recomputes its own rating, in list order.
        for (int i = 0; i < companies.Count; i++)
        {
            companies[i].CalculateRealCompanyCreditRating();
        }
    }
    
    //#############################################################################
    // ************************** FINANCIAL HISTORY ***************************
    //#############################################################################

    public void AddFinancialHistoryEntryForAllCompanies(int which_month , int which_year)
    {
        // The argument order flips here: this method takes month then year, while
        // AddFinancialHistoryEntry is given year then month.
        for (int i = 0; i < companies.Count; i++)
        {
            companies[i].AddFinancialHistoryEntry(which_year, which_month);
        }
    }

    //#############################################################################
    // ************************** LOANS ***************************
    //#############################################################################

    public void CompanyActionTakeNewLoan(int which_company, int which_loan_type, int loan_term_months, float loan_amount, float loan_interest_rate)
    {
        // Adds the loan with the full amount as both of its principal arguments, then syncs.
        // which_company is used as a list index, which matches the company id; if the loans and
        // bonds screen is open it is redrawn.
        companies[which_company].StartNewLoan(which_loan_type, -5, loan_amount, loan_amount, loan_interest_rate, loan_term_months, false);
        if (companies[which_company].controller_type == Constants.ControllerType.controller_type_remote_human)
        {
            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendCompanyUpdate(companies[which_company], null, false);
        }
        if (simulation_master_link.gui_script_maingame_link.finances_panel.activeSelf && simulation_master_link.gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().loans_and_bonds_screen.activeSelf)
        {
            simulation_master_link.gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().PopulateLoansAndBondsScreen(false, true, false);
        }
        // On a client the loan is applied locally first and then sent to the host, which validates
        // it and runs this method again; the host then pushes the company back to its remote
        // owner.
        if (simulation_master_link.game_mode == (int)Constants.GAME_MODE_CLIENT)
        {
            NotifyHostOfNewLoanSendPacket(which_company, which_loan_type, loan_term_months, loan_amount, loan_interest_rate);
        }
    }

    /// <summary>
    /// Reads the company id, loan type, term, amount and rate in the order
    /// NotifyHostOfNewLoanSendPacket writes them after its three header words. The request is
    /// dropped with an error log when the company id is not a current list index, when the amount
    /// or rate is NaN, infinite or negative, or when a term loan has a term of zero or less;
    /// otherwise the host repeats it through CompanyActionTakeNewLoan.
    /// </summary>
    public void NotifyHostOfNewLoanRecievePacket(BinaryReader p)
    {
        int company_id, loan_type, loan_term;
        float loan_amount, loan_interest;
        company_id = p.ReadInt32();
        loan_type = p.ReadInt32();
        loan_term = p.ReadInt32();
        loan_amount = p.ReadSingle();
        loan_interest = p.ReadSingle();

        //Host Command
        Debug.Log("Recieved Notify Of New Loan: " + company_id + ", " + loan_type + ", " + loan_term + ", " + loan_amount + ", " + loan_interest);
        // A term loan's principal is later divided by its months remaining in
        // LoanPaymentsForAllCompanies, so a term of zero or less is refused here.
        if (!IsValidCompanyIndex(company_id) || !IsFiniteNonNegative(loan_amount) || !IsFiniteNonNegative(loan_interest)
            || (loan_type == Constants.LOAN_TYPE_LOAN && loan_term <= 0))
        {
            Debug.LogError("Rejected Notify Of New Loan: " + company_id + ", " + loan_amount + ", " + loan_interest);
            return;
        }
        CompanyActionTakeNewLoan(company_id, loan_type, loan_term, loan_amount, loan_interest);
    }

    /// <summary>
    /// Company ids are checked as list positions, which holds because ids are assigned by index.
    /// </summary>
    private bool IsValidCompanyIndex(int company_index)
    {
        return company_index >= 0 && company_index < companies.Count;
    }

    /// <summary>
    /// Zero is accepted. The infinity check matters because +Infinity would pass the &gt;= 0 test
    /// on its own, while NaN already fails it.
    /// </summary>
    private static bool IsFiniteNonNegative(float value)
    {
        return !float.IsNaN(value) && !float.IsInfinity(value) && value >= 0.0f;
    }

    /// <summary>
    /// Reads the company id and an index into that company's loans list and refuses any
    /// out-of-range pair before CompanyActionAttemptLoanPayoff indexes with them. The host then
    /// attempts the payoff with its own funds check.
    /// </summary>
    public void NotifyHostOfPayoffLoanRecievePacket(BinaryReader p)
    {
        int company_id, loan_index;
        company_id = p.ReadInt32();
        loan_index = p.ReadInt32();

        //Host Command
        Debug.Log("Recieved Notify Of Payoff Loan: " + company_id + ", " + loan_index);
        if (!IsValidCompanyIndex(company_id) || loan_index < 0 || loan_index >= companies[company_id].loans.Count)
        {
            Debug.LogError("Rejected Notify Of Payoff Loan: " + company_id + ", " + loan_index);
            return;
        }
        CompanyActionAttemptLoanPayoff(company_id, loan_index);
    }

    /// <summary>
    /// Refuses a company with no loans at all, since CompanyActionAttemptLineOfCreditChange reads
    /// loans[0]. The host passes true for ok_to_go_negative, whatever the client used.
    /// </summary>
    public void NotifyHostOfLineOfCreditChangeRecievePacket(BinaryReader p)
    {
        int company_id;
        float new_loan_amount;
        company_id = p.ReadInt32();
        new_loan_amount = p.ReadSingle();

        //Host Command
        Debug.Log("Recieved Notify Of Payoff Loan: " + company_id + ", " + new_loan_amount);
        if (!IsValidCompanyIndex(company_id) || companies[company_id].loans.Count == 0 || !IsFiniteNonNegative(new_loan_amount))
        {
            Debug.LogError("Rejected Notify Of Line Of Credit Change: " + company_id + ", " + new_loan_amount);
            return;
        }
        CompanyActionAttemptLineOfCreditChange(company_id, new_loan_amount, true);
    }

    /// <summary>
    /// Writes into a fixed 32-byte buffer: three uint header words (12 bytes), three ints (12) and
    /// two floats (8) fill it exactly. A MemoryStream over a supplied array cannot grow, so adding
    /// a field without enlarging the buffer throws.
    /// </summary>
    public void NotifyHostOfNewLoanSendPacket(int which_company, int which_loan_type, int loan_term_months, float loan_amount, float loan_interest_rate)
    {
        byte[] packetBytes = new byte[32];
        using (MemoryStream ms = new MemoryStream(packetBytes))
        {
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                writer.Write((uint)Constants.MsgType.Packet);
                writer.Write((uint)Constants.PacketType.notify);
                writer.Write((uint)Constants.NotifySubPacketType.NewLoan);

                writer.Write(which_company);
                writer.Write(which_loan_type);
                writer.Write(loan_term_months);
                writer.Write(loan_amount);
                writer.Write(loan_interest_rate);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(packetBytes, true);
    }

    /// <summary>
    /// The header and two ints take 20 bytes of the 32-byte buffer, and the remaining 12 zero bytes
    /// are sent as well.
    /// </summary>
    public void NotifyHostOfPayoffLoanSendPacket(int which_company, int which_loan_index)
    {
        byte[] packetBytes = new byte[32];
        using (MemoryStream ms = new MemoryStream(packetBytes))
        {
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                writer.Write((uint)Constants.MsgType.Packet);
                writer.Write((uint)Constants.PacketType.notify);
                writer.Write((uint)Constants.NotifySubPacketType.PayoffLoan);

                writer.Write(which_company);
                writer.Write(which_loan_index);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(packetBytes, true);
    }

    /// <summary>
    /// Header, one int and one float fill the 20-byte buffer exactly. The amount sent is the new
    /// line-of-credit total, not the difference, so the host works out the difference against its
    /// own principal.
    /// </summary>
    public void NotifyHostOfLineOfCreditChangeSendPacket(int which_company, float new_loan_amount)
    {
        byte[] packetBytes = new byte[20];
        using (MemoryStream ms = new MemoryStream(packetBytes))
        {
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                writer.Write((uint)Constants.MsgType.Packet);
                writer.Write((uint)Constants.PacketType.notify);
                writer.Write((uint)Constants.NotifySubPacketType.ChangeLineOfCredit);

                writer.Write(which_company);
                writer.Write(new_loan_amount);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(packetBytes, true);
    }

    /// <summary>
    /// Refreshes the loans screen only on a client, only for its own company, and only while both
    /// the finances panel and its loans and bonds screen are open.
    /// </summary>
    public void RemoteClientAfterCompanyUpdateUpdateUI(int which_company_index)
    {
        if (simulation_master_link.game_mode == (int)Constants.GAME_MODE_CLIENT)
        {
            if (which_company_index == Globals.local_computer_company_id)
            {
                if (simulation_master_link.gui_script_maingame_link.finances_panel.activeSelf)
                {
                    if (simulation_master_link.gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().loans_and_bonds_screen.activeSelf)
                    {
                        simulation_master_link.gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().PopulateLoansAndBondsScreen(false, true, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pays off a loan's whole principal when AttemptToSpendMoney allows it; if it refuses, nothing
    /// changes. The principal is read before PayoffLoan, so the feedback shows the amount being
    /// repaid. As with new loans, a host pushes the result to a remote owner and a client sends the
    /// request to the host, which validates it and runs this again.
    /// </summary>
    public void CompanyActionAttemptLoanPayoff(int which_company, int which_loan_index)
    {
        if (simulation_master_link.AttemptToSpendMoney(false, which_company, companies[which_company].loans[which_loan_index].loan_principle, Constants.money_exchanged_reason.principle_repyment, false))
        {
            if (which_company == Globals.local_computer_company_id)
            {
                // Cash feedback is anchored at the Earth object's transform and shown only to the
                // player who owns the company.
                simulation_master_link.PlayCashSpendOrReceiveTextAndAudio(simulation_master_link.celestial_object_link.celestial_objects[Globals.earth_celestial_object_id].transform, companies[which_company].loans[which_loan_index].loan_principle, true, true);
            }
            companies[which_company].PayoffLoan(which_loan_index);
            if (companies[which_company].controller_type == Constants.ControllerType.controller_type_remote_human)
            {
                Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendCompanyUpdate(companies[which_company], null, false);
            }
            if (simulation_master_link.game_mode == (int)Constants.GAME_MODE_CLIENT)
            {
                NotifyHostOfPayoffLoanSendPacket(which_company, which_loan_index);
            }
        }
    }

    /// <summary>
    /// Moves the line-of-credit principal in loans[0] to a new total, never above its limit. The
    /// difference picks the direction: with principal 10,000, a target of 4,000 gives -6,000 and a
    /// repayment of 6,000; a target of 15,000 under a limit of 20,000 gives +5,000 of borrowed
    /// cash; an equal target does nothing. Only single-player and host machines change principal
    /// and ledger here; a client sends the new total to the host instead.
    /// </summary>
    public void CompanyActionAttemptLineOfCreditChange(int which_company, float new_line_of_credit_amount, bool ok_to_go_negative)
    {
        if (companies[which_company].loans[0].loan_max_principle >= new_line_of_credit_amount)
        {
            float line_of_credit_loan_difference = 0.0f;
            line_of_credit_loan_difference = new_line_of_credit_amount - companies[which_company].loans[0].loan_principle;
            if (line_of_credit_loan_difference < 0.0f)
            {
                //Pay Back
                if (simulation_master_link.AttemptToSpendMoney(false, which_company, Mathf.Abs(line_of_credit_loan_difference), Constants.money_exchanged_reason.principle_repyment, ok_to_go_negative))
                {
                    if (simulation_master_link.game_mode == (int)Constants.GAME_MODE_SINGLE_PLAYER || simulation_master_link.game_mode == (int)Constants.GAME_MODE_HOST)
                    {
                        simulation_master_link.AttemptToSpendMoney(true, which_company, Mathf.Abs(line_of_credit_loan_difference), Constants.money_exchanged_reason.principle_repyment, ok_to_go_negative);
                        companies[which_company].loans[0].loan_principle -= Mathf.Abs(line_of_credit_loan_difference);
                        // The ledger gets the signed difference, so a repayment is logged as a
                        // negative amount.
                        companies[which_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.principle_repyment, line_of_credit_loan_difference, -5, -5, -5, Constants.cargo_type.cargo_empty, -5);
                        if (companies[which_company].controller_type == Constants.ControllerType.controller_type_remote_human)
                        {
                            Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendCompanyUpdate(companies[which_company], null, false);
                        }
                    }
                    else
                    {
                        //Tell Host what happened
                        NotifyHostOfLineOfCreditChangeSendPacket(which_company, new_line_of_credit_amount);
                    }
                    if (which_company == Globals.local_computer_company_id)
                    {
                        // Feedback and a full loans-screen redraw happen for the local company
                        // whether the change was applied here or only sent to the host.
                        simulation_master_link.PlayCashSpendOrReceiveTextAndAudio(simulation_master_link.celestial_object_link.celestial_objects[Globals.earth_celestial_object_id].transform, line_of_credit_loan_difference, true, true);
                        simulation_master_link.gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().PopulateLoansAndBondsScreen(true, true, true);
                    }
                }
            }
            else if (line_of_credit_loan_difference > 0.0f)
            {
                // Borrowing has no funds check: the host pays the difference out with ReceiveMoney
                // and raises the principal by it.
                if (simulation_master_link.game_mode == (int)Constants.GAME_MODE_SINGLE_PLAYER || simulation_master_link.game_mode == (int)Constants.GAME_MODE_HOST)
                {
                    simulation_master_link.ReceiveMoney(which_company, line_of_credit_loan_difference, Constants.money_exchanged_reason.loaned_cash);
                    companies[which_company].loans[0].loan_principle += line_of_credit_loan_difference;
                    companies[which_company].AddItemToCompanyLedger(Constants.money_exchanged_reason.loaned_cash, line_of_credit_loan_difference, -5, -5, -5, Constants.cargo_type.cargo_empty, -5);
                    if (companies[which_company].controller_type == Constants.ControllerType.controller_type_remote_human)
                    {
                        Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendCompanyUpdate(companies[which_company], null, false);
                    }
                }
                else
                {
                    // A client does not change its own principal here; the host applies the
                    // request and, for a remote human's company, sends back a company update.
                    NotifyHostOfLineOfCreditChangeSendPacket(which_company, new_line_of_credit_amount);
                    simulation_master_link.gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().PopulateLoansAndBondsScreen(false,true,true);
                }
                if (which_company == Globals.local_computer_company_id)
                {
                    simulation_master_link.PlayCashSpendOrReceiveTextAndAudio(simulation_master_link.celestial_object_link.celestial_objects[Globals.earth_celestial_object_id].transform, line_of_credit_loan_difference, true, true);
                    simulation_master_link.gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().PopulateLoansAndBondsScreen(true, true, true);
                }
            }
        }
        else
        {
            // A target above the limit is only logged. UpdateAllCompanyLinesOfCredit passes the
            // limit itself, which meets this test.
            Debug.LogError("New line of credit amount " + new_line_of_credit_amount + " is more than the max specified in the LOC: " + companies[which_company].loans[0].loan_max_principle);
        }
    }

    /// <summary>
    /// Monthly servicing for every company. Interest on every loan is principal times annual rate
    /// over 12, term loans also repay an equal share of what is left, bonds repay all principal at
    /// maturity, and finished term loans and bonds are removed. Each company's totals are charged
    /// in two spends, interest then principal, both passing true as their last argument.
    /// </summary>
    public void LoanPaymentsForAllCompanies()
    {
        float amount_spent_interest = 0.0f, amount_spent_principle = 0.0f;
        for (int i = 0; i < companies.Count; i++)
        {
            amount_spent_interest = 0.0f;
            amount_spent_principle = 0.0f;
            // Walks loans from the end so RemoveLoan(j) never shifts a loan still waiting to be
            // visited.
            for (int j = companies[i].loans.Count - 1; j >= 0; j--)
            {
                //Pay Interest
                amount_spent_interest += (companies[i].loans[j].loan_principle * companies[i].loans[j].loan_interest_rate / 12.0f);
                // Interest above uses the principal before this month's repayment: 12,000 at 0.15
                // costs 150. A term loan then repays principal divided by months remaining, so
                // 12,000 with 60 months left pays 200, leaving 11,800 over 59 months; with 1 month
                // left the whole remainder is paid.
                if (companies[i].loans[j].loan_type == (int)Constants.LOAN_TYPE_LOAN)
                {
                    amount_spent_principle += companies[i].loans[j].loan_principle / companies[i].loans[j].payment_months_remaining;
                    companies[i].loans[j].loan_principle -= companies[i].loans[j].loan_principle / companies[i].loans[j].payment_months_remaining;
                }
                //Add a Month
                if ((companies[i].loans[j].loan_type == (int)Constants.LOAN_TYPE_LOAN)  || (companies[i].loans[j].loan_type == (int)Constants.LOAN_TYPE_BOND))
                {
                    // Line-of-credit months are never counted down, so its -5 stays in place and
                    // it is never removed below; its interest keeps accruing on whatever is drawn.
                    companies[i].loans[j].payment_months_remaining--;
                }
                //Check for Final Payment
                if (companies[i].loans[j].payment_months_remaining <= 0 && (int)companies[i].loans[j].loan_type != (int)Constants.LOAN_TYPE_LINE_OF_CREDIT) //All loans Besides LOC Have Mandatory End Date
                {
                    // A bond's principal is not reduced month by month above, so all of it is due
                    // in the month its count reaches zero.
                    if (companies[i].loans[j].loan_type == (int)Constants.LOAN_TYPE_BOND)
                    {
                        amount_spent_principle += companies[i].loans[j].loan_principle;
                    }
                    companies[i].RemoveLoan(j);
                }
            }
            // Charged after the loop, so a loan removed this month still had its final interest
            // and principal counted.
            simulation_master_link.AttemptToSpendMoney(true, (int)companies[i].company_id, amount_spent_interest, Constants.money_exchanged_reason.interest_payment, true);
            simulation_master_link.AttemptToSpendMoney(true, (int)companies[i].company_id, amount_spent_principle, Constants.money_exchanged_reason.principle_repyment, true);

            // Ledger amounts are negated here, while the spend calls above receive positive
            // amounts.
            if (simulation_master_link.game_mode == 1 || simulation_master_link.game_mode == 2)
            {
                if (amount_spent_interest != 0.0f)
                {
                    companies[i].AddItemToCompanyLedger((Constants.money_exchanged_reason)Constants.money_exchanged_reason.interest_payment, -1.0f * amount_spent_interest, -5, -5, -5, Constants.cargo_type.cargo_empty, -5);
                }
                if (amount_spent_principle != 0.0f)
                {
                    companies[i].AddItemToCompanyLedger((Constants.money_exchanged_reason)Constants.money_exchanged_reason.principle_repyment, -1.0f * amount_spent_principle, -5, -5, -5, Constants.cargo_type.cargo_empty, -5);
                }
            }
            // The local player sees the combined outflow as one negative figure at the Earth
            // object, and the loans screen is redrawn only if it is open.
            if (companies[i].company_id == Globals.local_computer_company_id)
            {
                if ((amount_spent_principle + amount_spent_interest) != 0.0f)
                {
                    simulation_master_link.PlayCashSpendOrReceiveTextAndAudio(simulation_master_link.celestial_object_link.celestial_objects[Globals.earth_celestial_object_id].transform, (amount_spent_principle + amount_spent_interest) * -1.0f, true, true);
                }
                if (simulation_master_link.gui_script_maingame_link.finances_panel.activeSelf)
                {
                    if (simulation_master_link.gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().loans_and_bonds_screen.activeSelf)
                    {
                        simulation_master_link.gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().PopulateLoansAndBondsScreen(false, true, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Re-applies the fixed line-of-credit settings to loans[0] of every company and takes its rate
    /// and limit from the financial calculations for that company's index. When the new limit is
    /// below the current principal, the excess is repaid through
    /// CompanyActionAttemptLineOfCreditChange with ok_to_go_negative set to true: a principal of
    /// 8,000 under a new limit of 5,000 triggers a 3,000 repayment. The loans screen is repopulated
    /// once at the end.
    /// </summary>
    public void UpdateAllCompanyLinesOfCredit()
    {
        for (int i = 0; i < companies.Count; i++)
            {
                companies[i].loans[0].can_be_called_early = false;
                companies[i].loans[0].loan_type = (int)Constants.LOAN_TYPE_LINE_OF_CREDIT;
                companies[i].loans[0].payment_months_remaining = -5;
                companies[i].loans[0].loan_interest_rate = simulation_master_link.gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().financial_calculations_link.GetMaxPossibleLineOfCreditInterestRateForCompany(i);
                companies[i].loans[0].loan_max_principle = simulation_master_link.gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().financial_calculations_link.GetMaxPossibleLineOfCreditBorrwableForCompany(i);
                if (companies[i].loans[0].loan_principle > companies[i].loans[0].loan_max_principle)  //If MAX decreased can lose some of the current balance back
                {
                    CompanyActionAttemptLineOfCreditChange(i, companies[i].loans[0].loan_max_principle, true);
                }
            }
            simulation_master_link.gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().PopulateLoansAndBondsScreen(true, false, false);
    }

    /// <summary>
    /// Posts a news story and flags the company eliminated and archived; it stays in the list so
    /// ids keep matching indices. In single player, the local player's failure shows the Game Over
    /// leaderboard and pauses the game. In host or client games, only the machine whose own company
    /// folded runs its end-game path; in competitive mode it stakes 1% of the local skill score,
    /// truncated to an int, and since this company is already flagged out it is left unranked and
    /// loses that stake.
    /// </summary>
    public void CompanyHasFolded(int which_company)
    {
        simulation_master_link.NewNewsStory((int)Constants.NEWS_STORY_GENERAL, companies[which_company].company_name + " has been liquidated by it's creditors!",true);
        companies[which_company].is_eliminated = true;
        companies[which_company].is_archived = true;

        if (simulation_master_link.game_mode == (int)Constants.GAME_MODE_SINGLE_PLAYER)
        {
            if (which_company == Globals.local_computer_company_id)
            {
                //Show GAME OVER Sceen
                Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.LeaderBoard_panel.GetComponent<CompanyLeaderBoardMenuScript>().PopulateLeaderBoard("Game Over", false, true, false);
                //Stop Game!!!
                Globals.simulation_master.GetComponent<Simulation_Master>().UpdateGameSpeed((int)Constants.GAME_SPEED_SETTING_PAUSE);
                Globals.simulation_master.GetComponent<Simulation_Master>().game_is_paused = true;
            }
            else
            {
                RemoveAllCompanyAssetsFromGame(which_company);
            }
        }
        if (simulation_master_link.game_mode == (int)Constants.GAME_MODE_HOST || simulation_master_link.game_mode == (int)Constants.GAME_MODE_CLIENT)
        {
            if (Globals.local_computer_company_id == which_company)
            {
                //do endgame things
                if (Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.competitive == true)
                {
                    AssignAllFinalMultiplayerPointValuesToCompaniesAtEndOfGame((int)(Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().s_skill * 0.01f));
                    Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.LeaderBoard_panel.GetComponent<CompanyLeaderBoardMenuScript>().PopulateLeaderBoard("Game Over", true, true, false);
                }
                else
                {
                    Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.LeaderBoard_panel.GetComponent<CompanyLeaderBoardMenuScript>().PopulateLeaderBoard("Game Over", false, true, false);
                }
            }
        }
    }

    public void RemoveAllCompanyAssetsFromGame(int which_company)
    {
    }

    //#############################################################################
    // ************************** COMPANY REPUTATION ***************************
    //#############################################################################
    public void DeliveredCargoToPlanetChangeReputations(int which_company_id, int which_planet_delivered_to, int which_planet_originating, int quantity_delivered, Constants.cargo_type which_cargo_type)
    {
        // Adds the delivery, weighted by the cargo type's importance, to the destination's tracker
        // for the company, then raises reputation at both ends in proportion to quantity times
        // importance over adjusted population. With importance 1, 100 units and an adjusted
        // population of 10,000 at both planets, the destination gains 0.03 and the origin a
        // quarter of that, 0.0075. A planet whose adjusted population is zero gets no change,
        // which avoids dividing by zero.
        long adjusted_population_planet_delivered_to = GetAdjustedPopulation(((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planet_delivered_to].GetComponent<Planetoid>()).population);
        long adjusted_population_planet_originating = GetAdjustedPopulation(((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planet_originating].GetComponent<Planetoid>()).population);

        ((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planet_delivered_to].GetComponent<Planetoid>()).local_company_reputation_tracker[which_company_id] += quantity_delivered * (float)Constants.cargo_importance_to_reputation[(int)which_cargo_type];

        if (quantity_delivered != 0)
        {
            //Bonus for Selling At The Planet You Are Buying From
            if (adjusted_population_planet_delivered_to != 0) { AddOrSubtractCompanyPlanetaryReputation(which_planet_delivered_to, which_company_id, (float)(((double)Constants.cargo_importance_to_reputation[(int)which_cargo_type] / (double)adjusted_population_planet_delivered_to) * quantity_delivered) * 3.0f); }
            if (adjusted_population_planet_originating != 0) { AddOrSubtractCompanyPlanetaryReputation(which_planet_originating, which_company_id, (float)(((double)Constants.cargo_importance_to_reputation[(int)which_cargo_type] / (double)adjusted_population_planet_originating) * quantity_delivered) * 0.25f * 3.0f); }
        }
    }

    /// <summary>
    /// Applies only on single-player or host machines and does nothing on a client. The result is
    /// clamped to 0..1 and NaN is replaced by 0 with an error log; which_planetoid indexes
    /// celestial_objects and which_company indexes that planet's reputation array.
    /// </summary>
    public void AddOrSubtractCompanyPlanetaryReputation(int which_planetoid, int which_company, float how_much_to_add_or_subtract)
    {
        if (simulation_master_link.game_mode == (int)Constants.GAME_MODE_SINGLE_PLAYER || simulation_master_link.game_mode == (int)Constants.GAME_MODE_HOST)
        {
            ((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_reputation[which_company] += how_much_to_add_or_subtract;

            if (((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_reputation[which_company] > 1.0f)
            { ((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_reputation[which_company] = 1.0f; }
            if (((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_reputation[which_company] < 0.0f)
            { ((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_reputation[which_company] = 0.0f; }
            if (float.IsNaN(((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_reputation[which_company]))
            {
                ((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_reputation[which_company] = 0.0f;
                Debug.LogError("ERROR: local_company_reputation NaN");
            }
        }
    }

    /// <summary>
    /// Lowers every company's reputation on a planet by up to 0.01, and by less for companies that
    /// delivered more passengers there. Each tracker value is placed between the lowest (never
    /// above 0) and the highest (never below 0), over a range padded by 1, and closeness to the top
    /// shrinks the penalty. For trackers 0 and 9, the total is 10 and the range 10: company 0
    /// scores 0.4 and loses 0.004, company 1 scores 0.9*0.6*0.1 + 0.1*0.4 = 0.094 and loses
    /// 0.00094.
    /// </summary>
    public void PunishCompaniesForFamine(int which_planetoid)
    {
        // Starts at 1 so the share division below never divides by zero when nobody has delivered.
        float total_weight = 1.0f;
        float total_highest = 0.0f;
        float total_lowest = 0.0f;
        float total_balancer = 1.0f;
        for (int i = 0; i < companies.Count; i++)
        {
            if (((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_passenger_delivery_tracker[i] > total_highest)
            {
                total_highest = (float)(((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_passenger_delivery_tracker[i]);
            }
            if (((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_passenger_delivery_tracker[i] < total_lowest)
            {
                total_lowest = (float)(((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_passenger_delivery_tracker[i]);
            }
            total_weight += (float)(((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_passenger_delivery_tracker[i]);
        }
        total_balancer += total_highest - total_lowest;

        float company_weight_percent = 0.0f;
        float company_normalized_weight = 0.0f;
        float company_delivery_percent = 0.0f;
        float how_much_to_punish_company = 0.0f;
        if (total_balancer != 0.0f)
        {
            for (int i = 0; i < companies.Count; i++)
            {
                company_weight_percent = (float)((((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_passenger_delivery_tracker[i] - total_lowest) / total_balancer);
                company_normalized_weight = 1.0f - company_weight_percent;
                company_delivery_percent = (float)(((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_passenger_delivery_tracker[i] / total_weight);

                how_much_to_punish_company = Mathf.Clamp01(company_delivery_percent * 0.6f * company_normalized_weight + company_normalized_weight * 0.4f);
                how_much_to_punish_company = -1.0f * 0.01f * how_much_to_punish_company;
                AddOrSubtractCompanyPlanetaryReputation(which_planetoid, i, how_much_to_punish_company);
            }
        }
    }
        
    /// <summary>
    /// Ages every planetoid's cargo and passenger trackers by 3% per call. For each planetoid above
    /// 1,000 population it then measures how well each of seven cargo demands is met and applies a
    /// fixed reputation penalty through PunishAllInvolvedCompaniesReputationsForMistake.
    /// </summary>
    public void AdjustAllPlanetsCompanyReputationsBasedOnPlanetaryDemands()
    {
        float food_demand_ofplanet = 0.0f;
        float food_max_for_planet = 0.0f;
        float food_min_for_planet = 0.0f;
        float water_demand_ofplanet = 0.0f;
        float water_max_for_planet = 0.0f;
        float water_min_for_planet = 0.0f;
        float raw_materials_demand_ofplanet = 0.0f;
        float raw_materials_max_for_planet = 0.0f;
        float raw_materials_min_for_planet = 0.0f;
        float rare_resources_demand_ofplanet = 0.0f;
        float rare_resources_max_for_planet = 0.0f;
        float rare_resources_min_for_planet = 0.0f;
        float machinery_demand_ofplanet = 0.0f;
        float machinery_max_for_planet = 0.0f;
        float machinery_min_for_planet = 0.0f;
        float goods_demand_ofplanet = 0.0f;
        float goods_max_for_planet = 0.0f;
        float goods_min_for_planet = 0.0f;
        float dilithium_crystal_demand_of_planet = 0.0f;
        float dilithium_crystal_max_for_planet = 0.0f;
        float dilithium_crystal_min_for_planet = 0.0f;

        float food_weight_to_reputation = 0.0f;
        float water_weight_to_reputation = 0.0f;
        float raw_materials_weight_to_reputation = 0.0f;
        float rare_resources_weight_to_reputation = 0.0f;
        float machinery_weight_to_reputation = 0.0f;
        float goods_weight_to_reputation = 0.0f;
        float dilithium_crystal_weight_to_reputation = 0.0f;

        Planetoid oPlanet;

        float total_cargo_importance = 0.0f;
        total_cargo_importance += Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_food];
        total_cargo_importance += Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_water];
        total_cargo_importance += Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_raw_materials];
        total_cargo_importance += Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_rare_raw_materials];
        total_cargo_importance += Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_machinery];
        total_cargo_importance += Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_consumer_goods];
        total_cargo_importance += Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_dilithium_crystals];

        for (int i = 0; i < simulation_master_link.celestial_object_link.celestial_objects.Count; i++)
        {
            if (simulation_master_link.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid)
            {
                // Decay covers every planetoid, populated or not, but only the slots of existing
                // companies; after 23 calls a tracker is about halved (0.97^23 is about 0.50).
                for (int j = 0; j < simulation_master_link.company_manager_link.companies.Count; j++)
                {
                    //Normalize the last years deliveries
                    ((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).local_company_reputation_tracker[j] *= 0.97f;
                    ((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).local_company_passenger_delivery_tracker[j] *= 0.97f;
                }

                if (((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).population > 1000)
                {
                    oPlanet = (Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>();

                    // Each cargo's ratio compares supply against a demand estimate: supply at or
                    // below a quarter of demand scores 0 and full demand scores 1. With demand
                    // 1,000 the max is 750, and supply 625 gives (625 - 250) / 750 = 0.5. A demand
                    // of zero also scores 0.
                    food_demand_ofplanet = oPlanet.food_weekly_usage * 338f; food_max_for_planet = food_demand_ofplanet * 0.75f;
                    if (food_max_for_planet > 0f && oPlanet.food_demand_supply > (food_demand_ofplanet - food_max_for_planet))
                    {
                        food_weight_to_reputation = (float)(oPlanet.food_demand_supply - (food_demand_ofplanet - food_max_for_planet)) / food_max_for_planet;
                    }
                    else { food_weight_to_reputation = 0.0f; }
                    
                    water_demand_ofplanet = oPlanet.water_weekly_usage * 338f; water_max_for_planet = water_demand_ofplanet * 0.75f;
                    if (water_max_for_planet > 0f && oPlanet.water_demand_supply > (water_demand_ofplanet - water_max_for_planet))
                    {
                        water_weight_to_reputation = (float)(oPlanet.water_demand_supply - (water_demand_ofplanet - water_max_for_planet)) / water_max_for_planet;
                    }
                    else { water_weight_to_reputation = 0.0f; }

                    raw_materials_demand_ofplanet = oPlanet.raw_materials_weekly_usage * 103f; raw_materials_max_for_planet = raw_materials_demand_ofplanet * 0.75f;
                    if (raw_materials_max_for_planet > 0f && oPlanet.raw_materials_demand_supply > (raw_materials_demand_ofplanet - raw_materials_max_for_planet))
                    {
                        raw_materials_weight_to_reputation = (float)(oPlanet.raw_materials_demand_supply - (raw_materials_demand_ofplanet - raw_materials_max_for_planet)) / raw_materials_max_for_planet;
                    }
                    else { raw_materials_weight_to_reputation = 0.0f; }

                    rare_resources_demand_ofplanet = oPlanet.rare_resources_weekly_usage * 150f; rare_resources_max_for_planet = rare_resources_demand_ofplanet * 0.75f;
                    if (rare_resources_max_for_planet > 0f && oPlanet.rare_resources_demand_supply > (rare_resources_demand_ofplanet - rare_resources_max_for_planet))
                    {
                        rare_resources_weight_to_reputation = (float)(oPlanet.rare_resources_demand_supply - (rare_resources_demand_ofplanet - rare_resources_max_for_planet)) / rare_resources_max_for_planet;
                    }
                    else { rare_resources_weight_to_reputation = 0.0f; }

                    // Machinery demand is not taken from a weekly usage: the clamped term divides
                    // zero, so for a positive denominator this works out to 4,000 * population /
                    // 4,000 * 1,000, which is population times 1,000.
                    machinery_demand_ofplanet = 4000.0f * (1.0f - Mathf.Clamp01(0.0f / (4000.0f * Mathf.Clamp01(oPlanet.development + 0.05f)))) * (float)(oPlanet.population / 4000d * 1000d);
                    machinery_max_for_planet = machinery_demand_ofplanet * 0.75f;
                    if (machinery_max_for_planet > 0f && oPlanet.machinery_demand_supply > (machinery_demand_ofplanet - machinery_max_for_planet))
                    {
                        machinery_weight_to_reputation = (float)(oPlanet.machinery_demand_supply - (machinery_demand_ofplanet - machinery_max_for_planet)) / machinery_max_for_planet;
                    }
                    else { machinery_weight_to_reputation = 0.0f; }

                    goods_demand_ofplanet = oPlanet.consumer_goods_weekly_usage * 350f; goods_max_for_planet = goods_demand_ofplanet * 0.75f;
                    if (goods_max_for_planet > 0f && oPlanet.goods_demand_supply > (goods_demand_ofplanet - goods_max_for_planet))
                    {
                        goods_weight_to_reputation = (float)(oPlanet.goods_demand_supply - (goods_demand_ofplanet - goods_max_for_planet)) / goods_max_for_planet;
                    }
                    else { goods_weight_to_reputation = 0.0f; }

                    dilithium_crystal_demand_of_planet = oPlanet.dilithium_crystal_weekly_usage * 50f; dilithium_crystal_max_for_planet = dilithium_crystal_demand_of_planet * 0.75f;
                    if (dilithium_crystal_max_for_planet > 0f && oPlanet.dilithium_crystal_demand_supply > (dilithium_crystal_demand_of_planet - dilithium_crystal_max_for_planet))
                    {
                        dilithium_crystal_weight_to_reputation = (float)(oPlanet.dilithium_crystal_demand_supply - (dilithium_crystal_demand_of_planet - dilithium_crystal_max_for_planet)) / dilithium_crystal_max_for_planet;
                    }
                    else { dilithium_crystal_weight_to_reputation = 0.0f; }

                    // Ratios are capped at 1, and a ratio of zero or less is raised to 0.09 rather
                    // than left at 0.
                    if (food_weight_to_reputation > 1.0f)
					{ food_weight_to_reputation = 1.0f; }
                    if (food_weight_to_reputation <= 0.0f) { food_weight_to_reputation = 0.09f; }
                    if (water_weight_to_reputation > 1.0f) { water_weight_to_reputation = 1.0f; }
                    if (water_weight_to_reputation <= 0.0f) { water_weight_to_reputation = 0.09f; }
                    if (raw_materials_weight_to_reputation > 1.0f) { raw_materials_weight_to_reputation = 1.0f; }
                    if (raw_materials_weight_to_reputation <= 0.0f) { raw_materials_weight_to_reputation = 0.09f; }
                    if (rare_resources_weight_to_reputation > 1.0f) { rare_resources_weight_to_reputation = 1.0f; }
                    if (rare_resources_weight_to_reputation <= 0.0f) { rare_resources_weight_to_reputation = 0.09f; }
                    if (machinery_weight_to_reputation > 1.0f) { machinery_weight_to_reputation = 1.0f; }
                    if (machinery_weight_to_reputation <= 0.0f) { machinery_weight_to_reputation = 0.09f; }
                    if (goods_weight_to_reputation > 1.0f) { goods_weight_to_reputation = 1.0f; }
                    if (goods_weight_to_reputation <= 0.0f) { goods_weight_to_reputation = 0.09f; }
                    if (dilithium_crystal_weight_to_reputation > 1.0f) { dilithium_crystal_weight_to_reputation = 1.0f; }
                    if (dilithium_crystal_weight_to_reputation <= 0.0f) { dilithium_crystal_weight_to_reputation = 0.09f; }

                    float weight_based_on_delivery = 0.0f;
                    weight_based_on_delivery += food_weight_to_reputation * Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_food];
                    weight_based_on_delivery += water_weight_to_reputation * Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_water];
                    weight_based_on_delivery += raw_materials_weight_to_reputation * Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_raw_materials];
                    weight_based_on_delivery += rare_resources_weight_to_reputation * Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_rare_raw_materials];
                    weight_based_on_delivery += machinery_weight_to_reputation * Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_machinery];
                    weight_based_on_delivery += goods_weight_to_reputation * Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_consumer_goods];
                    weight_based_on_delivery += dilithium_crystal_weight_to_reputation * Constants.cargo_importance_to_reputation[(int)Constants.cargo_type.cargo_type_dilithium_crystals];

                    // Each qualifying planetoid gets -0.00035 at stake, weighted 0.3 by net-worth
                    // share and the remainder by gate ownership, with -5 for the passenger
                    // destination.
                    PunishAllInvolvedCompaniesReputationsForMistake(-0.00035f, oPlanet, 0.3f, 0.7f, 0.0f, -5);
                }
            }
        }
    }

    /// <summary>
    /// Splits a reputation change among all companies on one planetoid. Each weight is
    /// percentage_based_on_largest_company times the company's share of total net worth; if the
    /// planetoid has a spaceport, the remainder of 1 times gates not owned by the company over
    /// gates owned by anyone is added, or the weight becomes 0 when no gate has an owner. With 0.3,
    /// a company holding half of all net worth, and four gates of which two are owned (one by this
    /// company): 0.3*0.5 + 0.7*(3/2) = 1.2, so -0.00035 becomes -0.00042.
    /// </summary>
    public void PunishAllInvolvedCompaniesReputationsForMistake(float total_reputation_at_stake, Planetoid planetoid, float percentage_based_on_largest_company, float percentage_based_on_most_gates, float percentage_based_on_passenger_service_to_destination, int destination_planetoid_of_passenger_who_gave_up)
    {
        float[] company_punish_weights = new float[simulation_master_link.company_manager_link.companies.Count];
        int gates_not_owned_by_company = 0;
        float total_net_worth = 0.0f;
        int total_owned_gates = 0;

        // A spaceport_id of -5 marks a planetoid without a spaceport, and an owning_company of -5
        // marks an unowned gate.
        if (planetoid.spaceport_id != -5)
        {
            for (int i = 0; i < simulation_master_link.spaceport_manager_link.spaceports[planetoid.spaceport_id].spaceport_gates.Count; i++)
            {
                if (simulation_master_link.spaceport_manager_link.spaceports[planetoid.spaceport_id].spaceport_gates[i].owning_company != -5)
                {
                    total_owned_gates++;
                }
            }
        }

        for (int i = 0; i < companies.Count; i++)
        {
            total_net_worth += Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetCompanysNetWorth(i);
        }

        for (int i = 0; i < companies.Count; i++)
        {
            company_punish_weights[i] = percentage_based_on_largest_company * (Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetCompanysNetWorth(i) / total_net_worth);
            if (planetoid.spaceport_id != -5)
            {
                gates_not_owned_by_company = 0;
                for (int j = 0; j < simulation_master_link.spaceport_manager_link.spaceports[planetoid.spaceport_id].spaceport_gates.Count; j++)
                {
                    // Counts every gate this company does not own, unowned ones included, so the
                    // ratio can exceed 1, as in the 3/2 above.
                    if (simulation_master_link.spaceport_manager_link.spaceports[planetoid.spaceport_id].spaceport_gates[j].owning_company != i)
                    {
                        gates_not_owned_by_company++;
                    }
                }
                if (total_owned_gates > 0)
                {
                    company_punish_weights[i] += (1.0f - percentage_based_on_largest_company) * ((float)gates_not_owned_by_company / total_owned_gates);
                }
                else
                {
                    company_punish_weights[i] = 0.0f;
                }
            }
            // The planetoid is addressed by its celestial_object_id, which must equal its index in
            // celestial_objects for the change to land on it.
            AddOrSubtractCompanyPlanetaryReputation(planetoid.celestial_object_id, i, company_punish_weights[i] * total_reputation_at_stake);
        }
    }

    /// <summary>
    /// For each planetoid above 100 population, each company's best office there sets one small
    /// reputation change per call: none -0.00002, small +0.0004, medium +0.00083, large +0.0015.
    /// </summary>
    public void AdjustAllCompanyReputationsBasedOnPresenceOfOffices() //Local
    {        
        int[] has_headquarters = new int[companies.Count];


        for (int i = 0; i < simulation_master_link.celestial_object_link.celestial_objects.Count; i++)
        {
            if ((simulation_master_link.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid) && ((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).population > 100)
            {
                //Reset All Companies Presence Counter on Planet
                for (int j = 0; j < companies.Count; j++)
                {
                    has_headquarters[j] = 0;
                }

                // Tiers only ever rise: small counts only when nothing was found yet, medium only
                // below 2, large only below 3, so the order of buildings does not matter.
                for (int j = 0; j < ((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).surface_buildings.Count; j++)
                {
                    for (int k = 0; k < companies.Count; k++)
                    {

                        if (((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).surface_buildings[j].owning_company == k)
                        {
                            if (((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).surface_buildings[j].surface_building_type == Constants.surface_building_type.office_small && has_headquarters[k] == 0)
                            {
                                has_headquarters[k] = 1;
                            }
                            else if (((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).surface_buildings[j].surface_building_type == Constants.surface_building_type.office_medium && has_headquarters[k] < 2)
                            {
                                has_headquarters[k] = 2;
                            }
                            else if (((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>()).surface_buildings[j].surface_building_type == Constants.surface_building_type.office_large && has_headquarters[k] < 3)
                            {
                                has_headquarters[k] = 3;
                            }
                        }


                    }
                }

                for (int j = 0; j < companies.Count; j++)
                {
                    if (has_headquarters[j] == 0)
                    {
                        // The loop index i is both the celestial_objects position and the
                        // planetoid index passed on.
                        AddOrSubtractCompanyPlanetaryReputation(i, j, -0.00002f);
                    }
                    else if (has_headquarters[j] == 1)
                    {
                        AddOrSubtractCompanyPlanetaryReputation(i, j, 0.00040f);
                    }
                    else if (has_headquarters[j] == 2)
                    {
                        AddOrSubtractCompanyPlanetaryReputation(i, j, 0.00083f);
                    }
                    else if (has_headquarters[j] == 3)
                    {
                        AddOrSubtractCompanyPlanetaryReputation(i, j, 0.00150f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Requires a company's reputation on the planetoid to be within 0.05 of the share of its
    /// building slots already occupied. With 10 slots and 6 built the share is 0.6, so 0.55 or more
    /// is enough; with no slots the share is 1 and 0.95 is needed. A company of -5 is refused.
    /// </summary>
    public bool IsCompanyReputationHighEnoughOnPlanetoidToConstructBuilding(int which_planetoid, int which_company)
    {
        float construction_rep_percent = 0.0f;
        int total_constructed_bldngs= 0;
        int total_surface_buildings = 0;
        if (which_company != -5)
        {
            for (int i = 0; i < ((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).surface_buildings.Count; i++)
            {
                total_surface_buildings++;
                if (((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).surface_buildings[i].surface_building_type != Constants.surface_building_type.empty)
                {
                    total_constructed_bldngs++;
                }
            }
            if (total_surface_buildings > 0)
            {
                construction_rep_percent = ((float)total_constructed_bldngs / (float)total_surface_buildings);
            }
            else
            {
                construction_rep_percent = 1.0f;
            }

            if (((Planetoid)simulation_master_link.celestial_object_link.celestial_objects[which_planetoid].GetComponent<Planetoid>()).local_company_reputation[which_company] >= construction_rep_percent - 0.05f)
            {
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
    /// Ranks the companies still in the game by end-game net worth and hands out the stake in two
    /// halves: one split by share of net worth, the other by rank with weights ((n - i) / n)^1.8
    /// normalized over all ranks. Only the local company's skill changes: the stake is subtracted
    /// and its award added, or only subtracted if it is unranked, and the result is uploaded to the
    /// "Ranked" leaderboard as an int.
    /// </summary>
    public void AssignAllFinalMultiplayerPointValuesToCompaniesAtEndOfGame(int total_points_wagered)
    {
        List<bool> are_companies_used = new List<bool>();
        int number_of_companies = 0;
        float highest = 0;
        int highest_id = -5;

        //First Generate List with is_used T|F
        for (int i = 0; i < companies.Count; i++)
        {
            // Companies out of the game are marked as already used, so the ranking passes below
            // can never pick them.
            if (IsMultiplayerCompanyStillInGame(i))
            {
                are_companies_used.Add(false);
                number_of_companies++;
            }            
            else
            {
                are_companies_used.Add(true);
            }
        }
        
        List<int> ranking_ids = new List<int>();
        List<float> weighted_points_inverse = new List<float>();
        List<float> final_awarded_points = new List<float>();
        // Selection by repeated maximum: each pass takes the richest company not yet picked. The
        // search starts at -5, so a company whose net worth is -5 or lower is never picked and
        // stays unranked.
        for (int i = 0; i < number_of_companies; i++) //Get Highest Companies In Order From First to Lowest
        {
                highest = (float)-5.0f;
                highest_id = -5;
                for (int j = 0; j < companies.Count; j++)
                {
                    if (are_companies_used[j] == false)
                    {
                        if (CompanyEndGameNetWorth(j) > highest)
                        {
                            highest = (float)(CompanyEndGameNetWorth(j));
                            highest_id = j;
                        }
                    }
                }
                if (highest_id != -5)
                {
                    are_companies_used[highest_id] = true; //Disable the highest company so the next pass finds the next highest
                    ranking_ids.Add(highest_id); //Add To The List of Ranked Companies
                    weighted_points_inverse.Add(highest);
                    final_awarded_points.Add(0.0f);
                }
        }

        float total_net_worth_of_all_comps = 0.0f;
        for (int i = 0; i < weighted_points_inverse.Count; i++)
        {
            total_net_worth_of_all_comps += weighted_points_inverse[i];
        }
        for (int i = 0; i < weighted_points_inverse.Count; i++)
        {
            if (total_net_worth_of_all_comps > 0.0f)
            {
                // Net-worth half: with worths 300 and 100 and a stake of 10, the shares are 3.75
                // and 1.25. A total of zero or less gives nothing.
                final_awarded_points[i] = (float)(.5f * total_points_wagered * weighted_points_inverse[i] / total_net_worth_of_all_comps);
            }
            else
            {
                final_awarded_points[i] = 0f;
            }
        }
        float my_float_constant = 0.0f;
        for (int i = 0; i < weighted_points_inverse.Count; i++)
        {
            // Sum of (k / n)^1.8 for k = 1..n, the same set of weights the next loop hands out in
            // reverse, so those shares add up to half the stake.
            my_float_constant += Mathf.Pow((1.0f / weighted_points_inverse.Count) * (i + 1), 1.8f);
        }
        for (int i = 0; i < weighted_points_inverse.Count; i++)
        {
            if (my_float_constant > 0.0f)
            {
                // Rank 0, the richest, gets (n / n)^1.8 = 1 and the last gets (1 / n)^1.8. For two
                // companies the weights are 1 and about 0.287, so first gets about 0.389 of the
                // stake from rank and second about 0.111.
                final_awarded_points[i] += (float)(.5f * total_points_wagered * Mathf.Pow((1.0f / weighted_points_inverse.Count) * (weighted_points_inverse.Count - i), 1.8f) / my_float_constant);
            }
            else
            {
                final_awarded_points[i] += 0f;
            }
        }
        for (int i = 0; i < ranking_ids.Count; i++)
        {
            if (ranking_ids[i] == Globals.local_computer_company_id)
            {
                // The local company's net change is its award minus the full stake, so its skill
                // rises only if the award exceeds the stake.
                Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().s_skill = Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().s_skill - total_points_wagered + final_awarded_points[i];
                Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().UploadLeaderBoardEntry("Ranked", (int)Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().s_skill, true);
            }
        }
        // Covers a local company that was out of the game or never picked; it forfeits the stake.
        if (!ranking_ids.Contains(Globals.local_computer_company_id))
        {
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().s_skill = Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().s_skill - total_points_wagered;
            Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().UploadLeaderBoardEntry("Ranked", (int)Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().s_skill, true);
        }
    }

    /// <summary>
    /// A company flagged eliminated or archived, as CompanyHasFolded does, counts as out.
    /// </summary>
    public bool IsMultiplayerCompanyStillInGame(int which_company_id)
    {
        if ((companies[which_company_id].is_eliminated == true || companies[which_company_id].is_archived == true))
        { return false;} 
        else { return true;}
    }
    
    public float CompanyEndGameNetWorth(int which_company_id)
    {
        // Reads net worth through the component on simulation_master_link's object, while
        // PunishAllInvolvedCompaniesReputationsForMistake uses the one on
        // Globals.simulation_master.
        return simulation_master_link.GetComponent<Financial_Calculations_Script>().GetCompanysNetWorth(which_company_id);
    }

    public void RefactorArraysWhenAddingACompany(int which_company_is_new)
    {
    }
}
