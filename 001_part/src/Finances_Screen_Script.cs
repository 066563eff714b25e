/*
 * Drives a two-tab finance screen for the local computer company. The first tab is a summary of
 * cash, net worth, revenue and expenses over a number of days, optionally narrowed by route and
 * ship. The second is a loans, bonds and line-of-credit tab. The summary path runs from OnEnable
 * or a day or filter change into EnableFinancialSummaryScreen, which stores the period, fills
 * every figure through the financial calculations object and rebuilds both filter dropdowns. The
 * loans path rebuilds the loan panes, sets slider ranges from the company's borrowing limits,
 * computes rates for the current slider positions and stores them for the button handlers to pass
 * to the company manager. Throughout, -5 stands for "none" or "use the stored value", and the
 * company's loans[0] is read as its standing line of credit.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// The links and UI references must be assigned before the object is first enabled, because
/// OnEnable fills the summary immediately. Every method reads the company at
/// Globals.local_computer_company_id rather than a selectable company.
/// </summary>
public class Finances_Screen_Script : MonoBehaviour {
	
	/// <summary>
	/// Supplies the companies list, with each company's cash, loans and credit rating, and the
	/// actions for taking, changing and paying off loans.
	/// </summary>
	public Company_Manager company_manager_link;
	public Simulation_Master simulation_master_link;
	/// <summary>
	/// Source of every total, limit and rate shown on both tabs; each call takes the company id
	/// and, for summary figures, the period and filters.
	/// </summary>
	public Financial_Calculations_Script financial_calculations_link;

    /// <summary>
    /// Roots of the three sub-screens; the Enable methods keep exactly one of them active.
    /// </summary>
    public GameObject financial_summary_screen;
    public GameObject loans_and_bonds_screen;
    public GameObject stocks_and_equity_screen;
    public TMPro.TextMeshProUGUI sub_menu_header_text;
    public TMPro.TextMeshProUGUI cash_on_hand_text, net_worth_text, total_revenue_text, total_expenditures_text, total_profits_text;
    public TMPro.TextMeshProUGUI total_fare_collected_text, food_fare_text, rare_raw_resources_fare_text, consumer_goods_fare_text, machinery_fare_text, raw_materials_fare_text, water_fare_text, dilithium_crystals_fare_text, dilithium_fuel_fare_text, colonist_fare_text, tourist_fare_text, business_traveler_fare_text, refugee_fare_text;
    public TMPro.TextMeshProUGUI financial_instruments_revenue_text, contracts_revenue_text, owned_gate_fees_revenue_text, industry_revenue_text;
    public TMPro.TextMeshProUGUI ship_purchases_text, loan_interest_text, principle_repayment_text, gate_rent_text, ship_fuel_text, passenger_service_text, cargo_maintenance_text, ship_repairs_text, escort_costs_text, employee_compensation_text, infrastructure_costs_text;
    /// <summary>
    /// Number of days the summary covers. EnableFinancialSummaryScreen overwrites it with any day
    /// count other than -5, so the last chosen period survives later refreshes and re-enables.
    /// </summary>
    public int financial_summary_days_of_history_to_show = 30;

    /// <summary>
    /// Each option in these dropdowns carries an id in its value field; the first option carries
    /// -5.
    /// </summary>
    public TMPro.TMP_Dropdown routeFilter;
    public TMPro.TMP_Dropdown shipFilter;
    /// <summary>
    /// Ship and route filter ids, with -5 meaning no filter. OnEnable resets both to -5, and the
    /// dropdown handlers set them so that PopulateFinancialSummary can fall back to them.
    /// </summary>
    public int filter_ship_id;
    public int filter_route_id;

    /// <summary>
    /// Content parent that holds the loan panes, and the pane prefab, which needs a
    /// Loan_Item_Pane_Script component because every pane is configured through it.
    /// </summary>
    public GameObject active_loan_content_gameobject, active_loan_pane_prefab;
    /// <summary>
    /// Pane objects in display order. A pane's position here is the pane index used by
    /// SelectActiveLoan. It can differ from the loan's index in the company list because type 3
    /// entries get no pane.
    /// </summary>
    public List<GameObject> active_loan_panes = new List<GameObject>();
    public TMPro.TextMeshProUGUI total_debt_text, total_equity_text, credit_rating_text, selected_loan_interest_rate_text, selected_loan_term_text, selected_loan_amount_text;
    /// <summary>
    /// Loan, bond and line-of-credit sliders. Their ranges are reset on every populate and their
    /// values feed both the rate calculations and the button handlers.
    /// </summary>
    public UnityEngine.UI.Slider new_loan_term_slider;
    public TMPro.TextMeshProUGUI new_loan_term_text;
    public UnityEngine.UI.Slider new_loan_amount_slider;
    public TMPro.TextMeshProUGUI new_loan_amount_text, new_loan_interest_rate_text;
    public UnityEngine.UI.Slider line_of_credit_amount_slider;
    public TMPro.TextMeshProUGUI line_of_credit_current_borrowed_text, line_of_credit_maximum_borrowable_text, line_of_credit_interest_rate_text, line_of_credit_change_summary_text;
    public UnityEngine.UI.Slider new_bonds_term_slider;
    public TMPro.TextMeshProUGUI new_bonds_term_text;
    public UnityEngine.UI.Slider new_bonds_amount_slider;
    public TMPro.TextMeshProUGUI new_bonds_amount_text, new_bonds_coupon_rate_text;
    public GameObject new_bonds_confirm_button_gameobject, new_loan_confirm_button_gameobject, line_of_credit_change_button_gameobject;

    /// <summary>
    /// Pane index of the selected loan, or -5 when nothing is selected. It is a pane index, not a
    /// company loan index.
    /// </summary>
    public int selected_active_loan_index = -5;
    
    // representative new loan terms determined from the sliders
    public float new_loan_interest_rate = 0.0f;
    /// <summary>
    /// Rates computed by the last PopulateLoansAndBondsScreen call for the current slider
    /// positions. The take-loan and issue-bonds buttons pass them on, so they match the sliders
    /// only if a populate ran after the last slider move.
    /// </summary>
    public float new_bond_coupon_rate = 0.0f;
    public float line_of_credit_interest_rate = 0.0f;
    /// <summary>
    /// Shown only while a type 1 loan is selected.
    /// </summary>
    public GameObject selected_loan_payoff_button;

	void Start () {
	
	}
	
	void Update () {
	
	}


    /// <summary>
    /// Runs every time the screen object becomes active. It clears both filters first so the
    /// dropdowns rebuilt inside EnableFinancialSummaryScreen select their -5 entries, then shows
    /// the summary for the stored period.
    /// </summary>
    public void OnEnable()
    {
        filter_ship_id = -5;
        filter_route_id = -5;
        EnableFinancialSummaryScreen(financial_summary_days_of_history_to_show);
    }

    
    /// <summary>
    /// Passing -5 re-shows the summary without changing the stored period; any other value, for
    /// example 90, becomes the new stored period.
    /// </summary>
    public void ChangeFinancialSummaryToDifferentDays(int new_days_to_display)
    {
        EnableFinancialSummaryScreen(new_days_to_display);
    }


    public void EnableFinancialSummaryScreen(int days_to_display)
    {
        // -5 keeps the stored period. PopulateFinancialSummary makes the same substitution when it
        // receives -5, so the figures still use the stored count.
        if(days_to_display != -5)
        {
            financial_summary_days_of_history_to_show = days_to_display;
        }

        financial_summary_screen.SetActive(true);
        loans_and_bonds_screen.SetActive(false);
        stocks_and_equity_screen.SetActive(false);
        
        // The figures are filled before the dropdowns are rebuilt, and each rebuild restores its
        // dropdown to the current stored filter id.
        PopulateFinancialSummary(days_to_display, filter_route_id, filter_ship_id);
        PopulateRouteDropdownWithRoutes(filter_route_id);
        PopulateShipDropdownWithShips(filter_ship_id);
    }


    // Loans and bonds screen
    public void EnableLoansAndBondsScreen()
    {
        // Entering this tab rebuilds everything with all three flags true. Slider positions go
        // back to their defaults and the selected loan is cleared.
        financial_summary_screen.SetActive(false);
        loans_and_bonds_screen.SetActive(true);
        stocks_and_equity_screen.SetActive(false);
        
        PopulateLoansAndBondsScreen(true, true, true);
    }
    
    
    // for now we just hard-code the local computer company because we haven't yet wired up the control to switch between
    // companies on the screen
    public void PopulateFinancialSummary(int how_many_days_history = -5, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        // Each -5 argument is replaced by the stored value, so a caller can change one filter and
        // keep the other. For example, with filter_ship_id 7 stored, a call with route 12 and ship
        // -5 filters by route 12 and ship 7.
        if(how_many_days_history == -5)
        {
            how_many_days_history = financial_summary_days_of_history_to_show;
        }
        
        if(filter_flight_id == -5)
        {
            filter_flight_id = filter_route_id;
        }

        if(filter_ship_id == -5)
        {
            filter_ship_id = this.filter_ship_id;
        }


        // The header shows the period actually used after substitution, for example "Financial
        // Summary (30 Days)".
        sub_menu_header_text.text = "Financial Summary (" + how_many_days_history + " Days)";

        // cash on hand
        if(company_manager_link.companies[Globals.local_computer_company_id].cash >= 0.0f)
        {
        cash_on_hand_text.color = new Color(0.0f,0.75f,0.0f,1.0f);    
        }
        else
        {
        cash_on_hand_text.color = new Color(1.0f,0.0f,0.0f,1.0f);    
        }
        // The n2 format gives group separators and two decimals in the current culture. For
        // example, 1234567.5 shows as $1,234,567.50 in an English culture, and -250 shows as
        // $-250.00 with the sign after the dollar.
        cash_on_hand_text.text = "$" + company_manager_link.companies[Globals.local_computer_company_id].cash.ToString("n2");        

        // The false argument is passed identically to both the revenue and the expense totals.
        total_revenue_text.text = "$" + financial_calculations_link.GetTotalRevenueForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, false, filter_flight_id, filter_ship_id).ToString("n2");
        total_expenditures_text.text = "$" + financial_calculations_link.GetTotalExpensesForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, false, filter_flight_id, filter_ship_id).ToString("n2");

        // Profit is fetched twice, once to pick the colour and once for the text. The colour check
        // passes the stored financial_summary_days_of_history_to_show as the period.
        if(financial_calculations_link.GetTotalProfitsForCompanyForPeriod(Globals.local_computer_company_id, financial_summary_days_of_history_to_show, filter_flight_id, filter_ship_id) >= 0.0f)
        {
        total_profits_text.color = new Color(0.0f,0.75f,0.0f,1.0f);    
        }
        else
        {
        total_profits_text.color = new Color(1.0f,0.0f,0.0f,1.0f);    
        }
        total_profits_text.text = "$" + financial_calculations_link.GetTotalProfitsForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");

        // Net worth has no period or filter arguments, so it ignores the chosen days, route and
        // ship.
        if(financial_calculations_link.GetCompanysNetWorth(Globals.local_computer_company_id) >= 0.0f)
        {
        net_worth_text.color = new Color(0.0f,0.75f,0.0f,1.0f);    
        }
        else
        {
        net_worth_text.color = new Color(1.0f,0.0f,0.0f,1.0f);    
        }
        net_worth_text.text = "$" + financial_calculations_link.GetCompanysNetWorth(Globals.local_computer_company_id).ToString("n2");


        // total revenue
        total_revenue_text.text = "$" + financial_calculations_link.GetTotalRevenueForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, false, filter_flight_id, filter_ship_id).ToString("n2");
        
        // fares collected
        total_fare_collected_text.text = "$" + financial_calculations_link.GetTotalFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        // Each cargo and passenger category is totalled by its own call with the same period and
        // filters. The category lines are not summed here or compared with the total fare line.
        food_fare_text.text = "$" + financial_calculations_link.GetTotalSpecificFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, Constants.cargo_type.cargo_type_food, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        water_fare_text.text = "$" + financial_calculations_link.GetTotalSpecificFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, Constants.cargo_type.cargo_type_water, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        dilithium_crystals_fare_text.text = "$" + financial_calculations_link.GetTotalSpecificFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, Constants.cargo_type.cargo_type_dilithium_crystals, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        dilithium_fuel_fare_text.text = "$" + financial_calculations_link.GetTotalSpecificFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, Constants.cargo_type.cargo_type_dilithium_fuel, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        rare_raw_resources_fare_text.text = "$" + financial_calculations_link.GetTotalSpecificFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, Constants.cargo_type.cargo_type_rare_raw_materials, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        consumer_goods_fare_text.text = "$" + financial_calculations_link.GetTotalSpecificFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, Constants.cargo_type.cargo_type_consumer_goods, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        machinery_fare_text.text = "$" + financial_calculations_link.GetTotalSpecificFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, Constants.cargo_type.cargo_type_machinery, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        raw_materials_fare_text.text = "$" + financial_calculations_link.GetTotalSpecificFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, Constants.cargo_type.cargo_type_raw_materials, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        colonist_fare_text.text = "$" + financial_calculations_link.GetTotalSpecificFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, Constants.cargo_type.cargo_type_passenger_type_colonist, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        tourist_fare_text.text = "$" + financial_calculations_link.GetTotalSpecificFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, Constants.cargo_type.cargo_type_passenger_type_tourist, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        business_traveler_fare_text.text = "$" + financial_calculations_link.GetTotalSpecificFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, Constants.cargo_type.cargo_type_passenger_type_business, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        refugee_fare_text.text = "$" + financial_calculations_link.GetTotalSpecificFaresCollectedForCompanyForPeriod(Globals.local_computer_company_id, Constants.cargo_type.cargo_type_refugees, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");


        // Financial instrument, contract and owned gate fee revenue follow the same call pattern
        // as the fares.
        financial_instruments_revenue_text.text = "$" + financial_calculations_link.GetTotalFinancialInstrumentsRevenueForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        contracts_revenue_text.text = "$" + financial_calculations_link.GetTotalContractRevenueForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        owned_gate_fees_revenue_text.text = "$" + financial_calculations_link.GetTotalOwnedGateFeesRevenueForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        // Industry revenue is always shown as a fixed $0; no calculation is made for it.
        industry_revenue_text.text = "$0";
        
        
        // total expenditures
        ship_purchases_text.text = "$" + financial_calculations_link.GetTotalShipPurchasesExpensesForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        loan_interest_text.text = "$" + financial_calculations_link.GetTotalLoanInterestExpensesForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        principle_repayment_text.text = "$" + financial_calculations_link.GetTotalPrincipleRepaymentExpensesForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        gate_rent_text.text = "$" + financial_calculations_link.GetTotalGateRentExpensesForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        ship_fuel_text.text = "$" + financial_calculations_link.GetTotalShipFuelExpensesForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        passenger_service_text.text = "$" + financial_calculations_link.GetTotalPassengerServiceExpensesForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        cargo_maintenance_text.text = "$" + financial_calculations_link.GetTotalCargoMaintenanceExpensesForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        ship_repairs_text.text = "$" + financial_calculations_link.GetTotalShipRepairsExpensesForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        escort_costs_text.text = "$" + financial_calculations_link.GetTotalEscortCostsExpensesForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        employee_compensation_text.text = "$" + financial_calculations_link.GetTotalEmployeeCompensationExpensesForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
        infrastructure_costs_text.text = "$" + financial_calculations_link.GetTotalInfrastructureCostsForCompanyForPeriod(Globals.local_computer_company_id, how_many_days_history, filter_flight_id, filter_ship_id).ToString("n2");
    }
    
    
    
    /// <summary>
    /// Removes every pane. The list is emptied and each child of the content object is destroyed,
    /// walking backward from the last child.
    /// </summary>
    void ClearExistingLoansAndBondsPanes()
    {
        // removes the panes from the "active_loan_panes" list and destroys the prefabs
        active_loan_panes.Clear();
        
        for(int i = active_loan_content_gameobject.transform.childCount-1; i >= 0; --i)
        {
            GameObject.Destroy(active_loan_content_gameobject.transform.GetChild(i).gameObject);
        }

        // Unity's Destroy only takes effect at the end of the frame, so the children are detached
        // here to empty the content object at once. Without this, panes instantiated later in the
        // same call would sit beside the old ones until the frame ends.
        active_loan_content_gameobject.transform.DetachChildren();
    }
    
    
    void PopulateActiveLoanPanes()
    {
        // Starting from an empty content object means repeated calls never duplicate panes.
        ClearExistingLoansAndBondsPanes();

        // Loans are walked in company order, but pane indexes count only the entries shown. For
        // example, loans [line of credit, loan, bonds] produce panes 0 and 1, whose
        // company_loan_index values are 1 and 2.
        for(int i = 0; i < company_manager_link.companies[Globals.local_computer_company_id].loans.Count; ++i)
        {
            // line of credit (type 3) is not shown as a pane
            if(company_manager_link.companies[Globals.local_computer_company_id].loans[i].loan_type != 3)
            {
                
                // Each pane is parented under the content object, then its local position,
                // rotation and scale are reset so it lays out at the prefab's size whatever its
                // world transform was.
                GameObject loan_pane = (GameObject)Instantiate(active_loan_pane_prefab);
                loan_pane.transform.parent = active_loan_content_gameobject.transform;
                loan_pane.transform.localPosition = Vector3.zero;
                loan_pane.transform.localEulerAngles = Vector3.zero;
                loan_pane.transform.localScale = Vector3.one;
                
                // The pane keeps its index in the company loans list, which SelectActiveLoan and
                // the payoff handler use to reach the real loan.
                loan_pane.GetComponent<Loan_Item_Pane_Script>().company_loan_index = i;
                
                // Type 1 is labelled Loan and type 2 Bonds. Any other type that gets a pane keeps
                // the prefab's own label text.
                if(company_manager_link.companies[Globals.local_computer_company_id].loans[i].loan_type == 1)
                {
                loan_pane.GetComponent<Loan_Item_Pane_Script>().loan_type_text.text = "Loan";
                }
                else if(company_manager_link.companies[Globals.local_computer_company_id].loans[i].loan_type == 2)
                {
                loan_pane.GetComponent<Loan_Item_Pane_Script>().loan_type_text.text = "Bonds";
                }
                loan_pane.GetComponent<Loan_Item_Pane_Script>().loan_amount_text.text = "$" + company_manager_link.companies[Globals.local_computer_company_id].loans[i].loan_principle.ToString("n2");
                loan_pane.GetComponent<Loan_Item_Pane_Script>().loan_maturity_text.text = "" + company_manager_link.companies[Globals.local_computer_company_id].loans[i].payment_months_remaining + " Months";
                // The p2 format multiplies by 100 and shows two decimals, so a rate stored as
                // 0.0525 appears as 5.25 percent.
                loan_pane.GetComponent<Loan_Item_Pane_Script>().loan_interest_text.text = "" + company_manager_link.companies[Globals.local_computer_company_id].loans[i].loan_interest_rate.ToString("p2") + " Interest Rate";

                // The pane receives both links so its own code can reach the company data and call
                // back into this screen.
                loan_pane.GetComponent<Loan_Item_Pane_Script>().company_manager_link = company_manager_link;
                loan_pane.GetComponent<Loan_Item_Pane_Script>().finances_screen_script_link = this;
                
                active_loan_panes.Add(loan_pane);
            }
        }

        
        // keep the selected loan selected even after we've repopulated the panes
        if(selected_active_loan_index != -5)
        {
         // Re-selection uses the stored pane index, so the pane at the same position is selected
         // again after the rebuild.
         SelectActiveLoan(selected_active_loan_index);
        }
    }
    
    
    /// <summary>
    /// Empties the selected-loan details, marks nothing as selected and hides the payoff button.
    /// </summary>
    void ClearSelectedActiveLoan()
    {
        selected_loan_amount_text.text = "";   
        selected_loan_interest_rate_text.text = "";   
        selected_loan_term_text.text = "";
        selected_active_loan_index = -5;
        selected_loan_payoff_button.SetActive(false);
    }
    
    
    /// <summary>
    /// Copies the pane's already formatted texts into the details area instead of reformatting the
    /// loan. It then looks up the loan through the pane's company_loan_index to decide whether
    /// payoff is offered.
    /// </summary>
    public void SelectActiveLoan(int which_pane_index)
    {
        selected_active_loan_index = which_pane_index;
        
        selected_loan_amount_text.text = "" + active_loan_panes[which_pane_index].GetComponent<Loan_Item_Pane_Script>().loan_amount_text.text;   
        selected_loan_interest_rate_text.text = active_loan_panes[which_pane_index].GetComponent<Loan_Item_Pane_Script>().loan_interest_text.text;   
        selected_loan_term_text.text = active_loan_panes[which_pane_index].GetComponent<Loan_Item_Pane_Script>().loan_maturity_text.text;

        // Only type 1 loans get the payoff button; bonds are shown in the details area but cannot
        // be paid off from here.
        if(company_manager_link.companies[Globals.local_computer_company_id].loans[active_loan_panes[which_pane_index].GetComponent<Loan_Item_Pane_Script>().company_loan_index].loan_type == 1)  // only loans can be paid off
        {
        selected_loan_payoff_button.SetActive(true);
        }
        else
        {
        selected_loan_payoff_button.SetActive(false);
        }
    }
    
    
    /// <summary>
    /// Makes every new-loan, new-bond and line-of-credit control visible, undoing any hiding from
    /// an earlier populate. PopulateLoansAndBondsScreen calls it first and then hides whichever
    /// groups the company cannot use this time.
    /// </summary>
    void ActivateAllSlidersAndTextBoxes()
    {
        // make them all visible again
        new_loan_amount_slider.gameObject.SetActive(true);
        new_loan_amount_text.gameObject.SetActive(true);
        new_loan_term_slider.gameObject.SetActive(true);
        new_loan_term_text.gameObject.SetActive(true);
        new_loan_interest_rate_text.gameObject.SetActive(true);
        new_loan_confirm_button_gameobject.SetActive(true);

        new_bonds_amount_slider.gameObject.SetActive(true);
        new_bonds_amount_text.gameObject.SetActive(true);
        new_bonds_term_slider.gameObject.SetActive(true);
        new_bonds_term_text.gameObject.SetActive(true);
        new_bonds_coupon_rate_text.gameObject.SetActive(true);
        new_bonds_confirm_button_gameobject.SetActive(true);

        line_of_credit_amount_slider.gameObject.SetActive(true);
        line_of_credit_change_summary_text.gameObject.SetActive(true);
        line_of_credit_current_borrowed_text.gameObject.SetActive(true);
        line_of_credit_interest_rate_text.gameObject.SetActive(true);
        line_of_credit_maximum_borrowable_text.gameObject.SetActive(true);
        line_of_credit_change_button_gameobject.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the loans tab. The flags choose what is reset: slider positions, the loan panes,
    /// and the selected loan, which is cleared only together with the panes. Slider handlers pass
    /// all false, so only ranges, rates and texts are recomputed and the user's slider positions
    /// stay.
    /// </summary>
    public void PopulateLoansAndBondsScreen(bool reset_default_values, bool reset_loans_and_bonds_panes, bool reset_selected_loan)
    {
        sub_menu_header_text.text = "Loans, Bonds and Credit";

        float temp_interest_rate_storage = 0.0f;   // for calling functions and storing intermediate results before populating the text below...
        float temp_coupon_rate_storage = 0.0f;     // same
        float temp_line_of_credit_interest_rate_storage = 0.0f;     // same

        // Resets
        new_loan_interest_rate = 0.0f;
        // Stored rates are zeroed first so that no rate from a previous slider position survives
        // this pass.
        new_bond_coupon_rate = 0.0f;
        line_of_credit_interest_rate = 0.0f;

        ActivateAllSlidersAndTextBoxes();
        
        
        // if we just re-populate all the panes we need to preserve what we had selected (-5 if nothing selected) so we re-select it...
        if(reset_loans_and_bonds_panes == true)
        {
            ClearExistingLoansAndBondsPanes();
            // The selection is cleared only when panes are rebuilt with this flag set; otherwise
            // PopulateActiveLoanPanes re-selects the stored pane index.
            if(reset_selected_loan == true)
            {
            selected_active_loan_index = -5;
            ClearSelectedActiveLoan();
            }
            PopulateActiveLoanPanes();
        }

    
        // current loan debt outstanding (this is an amount, not a percentage)
        total_debt_text.text = "$" + financial_calculations_link.GetOutstandingLoanBalanceForCompany(Globals.local_computer_company_id).ToString("n2");
        
        // current equity in business
        total_equity_text.text = "$" + financial_calculations_link.GetCompanysNetWorth(Globals.local_computer_company_id).ToString("n2");
        
        // credit rating
        credit_rating_text.text = "" + company_manager_link.companies[Globals.local_computer_company_id].GetCreditRatingString();
        
        
                
        // determine the minimum and maximum amounts and terms that can be borrowed by the corporation for both loans and bonds
        float basic_minimum_loan_amount_for_company = financial_calculations_link.GetMinPossibleLoanAmountForCompany(Globals.local_computer_company_id);
        // A minimum loan amount of zero or less hides the whole new-loan group, since there is no
        // usable range. Otherwise both sliders get the company's minimum and maximum amounts and
        // terms. Unity's Slider clamps its value into a new range, so a position outside the
        // limits moves to the nearest limit.
        if(basic_minimum_loan_amount_for_company > 0.0f)
        {
        new_loan_amount_slider.minValue = financial_calculations_link.GetMinPossibleLoanAmountForCompany(Globals.local_computer_company_id);
        new_loan_amount_slider.maxValue = financial_calculations_link.GetMaxPossibleLoanAmountForCompany(Globals.local_computer_company_id);
        new_loan_term_slider.minValue = financial_calculations_link.GetMinPossibleLoanTermForCompany(Globals.local_computer_company_id);
        new_loan_term_slider.maxValue = financial_calculations_link.GetMaxPossibleLoanTermForCompany(Globals.local_computer_company_id);
        }
        else
        {
        new_loan_amount_slider.gameObject.SetActive(false);   
        new_loan_amount_text.gameObject.SetActive(false);
        new_loan_term_slider.gameObject.SetActive(false);
        new_loan_term_text.gameObject.SetActive(false); 
        new_loan_interest_rate_text.gameObject.SetActive(false);    
        new_loan_confirm_button_gameobject.SetActive(false);    
        }
        
        float basic_minimum_bond_amount_for_company = financial_calculations_link.GetMinPossibleBondAmountForCompany(Globals.local_computer_company_id);
        // Bonds follow the same rule as loans: a minimum amount of zero or less hides the group,
        // otherwise the amount and term ranges come from the bond limits.
        if(basic_minimum_bond_amount_for_company > 0.0f)
        {
        new_bonds_amount_slider.minValue = financial_calculations_link.GetMinPossibleBondAmountForCompany(Globals.local_computer_company_id);
        new_bonds_amount_slider.maxValue = financial_calculations_link.GetMaxPossibleBondAmountForCompany(Globals.local_computer_company_id);
        new_bonds_term_slider.minValue = financial_calculations_link.GetMinPossibleBondTermForCompany(Globals.local_computer_company_id);
        new_bonds_term_slider.maxValue = financial_calculations_link.GetMaxPossibleBondTermForCompany(Globals.local_computer_company_id);
        }
        else
        {
        new_bonds_amount_slider.gameObject.SetActive(false);
        new_bonds_amount_text.gameObject.SetActive(false);
        new_bonds_term_slider.gameObject.SetActive(false);
        new_bonds_term_text.gameObject.SetActive(false);
        new_bonds_coupon_rate_text.gameObject.SetActive(false);
        new_bonds_confirm_button_gameobject.SetActive(false);
        }
        
        float basic_minimum_line_of_credit_for_company = financial_calculations_link.GetMinPossibleLineOfCreditBorrwableForCompany(Globals.local_computer_company_id);
        // Unlike loans and bonds, a line-of-credit minimum of exactly zero still shows the
        // controls; only a negative minimum hides them.
        if(basic_minimum_line_of_credit_for_company >= 0.0f)
        {
        line_of_credit_amount_slider.minValue = 0.0f;   // so that if you want to leave the line of credit open, you can slide it down to 0...
        // The upper limit is the line of credit's own maximum principal read from loans[0], so the
        // company must have an entry at index 0.
        line_of_credit_amount_slider.maxValue = company_manager_link.companies[Globals.local_computer_company_id].loans[0].loan_max_principle;   
        }
        else
        {
        line_of_credit_amount_slider.gameObject.SetActive(false);
        line_of_credit_change_summary_text.gameObject.SetActive(false);
        line_of_credit_current_borrowed_text.gameObject.SetActive(false);
        line_of_credit_interest_rate_text.gameObject.SetActive(false);
        line_of_credit_maximum_borrowable_text.gameObject.SetActive(false);
        line_of_credit_change_button_gameobject.SetActive(false);
        }


        if(reset_default_values)
        {
        // The defaults put the loan and bond sliders at their minimums and the line-of-credit
        // slider at the amount currently borrowed, which makes the change summary read No Change.
        new_loan_amount_slider.value = new_loan_amount_slider.minValue;
        new_loan_term_slider.value = new_loan_term_slider.minValue;
        new_bonds_amount_slider.value = new_bonds_amount_slider.minValue;
        new_bonds_term_slider.value = new_bonds_term_slider.minValue;
        line_of_credit_amount_slider.value = company_manager_link.companies[Globals.local_computer_company_id].loans[0].loan_principle;
        }
        // Logs the loan slider position on every populate, including each slider move.
        Debug.Log("new loan slider value: " + new_loan_amount_slider.value);
       
        // run all the interest rate calculations using a function that takes the hypothetical company credit rating into account based on the selected loan amount
        temp_interest_rate_storage = financial_calculations_link.GetInterestRateForCompanyNewLoan(Globals.local_computer_company_id, 
    company_manager_link.companies[Globals.local_computer_company_id].GetHypotheticalCompanyCreditRating(financial_calculations_link.GetCompanysNetWorth(Globals.local_computer_company_id),
        financial_calculations_link.GetOutstandingLoanBalanceForCompany(Globals.local_computer_company_id) + new_loan_amount_slider.value),
         new_loan_amount_slider.maxValue, new_loan_amount_slider.value, new_loan_term_slider.maxValue, new_loan_term_slider.value);
        
        // The bond coupon follows the same pattern but adds only the bond slider amount, so the
        // loan and bond ratings are evaluated separately and never include each other's amounts.
        temp_coupon_rate_storage = financial_calculations_link.GetCouponRateForCompanyNewBond(Globals.local_computer_company_id, 
    company_manager_link.companies[Globals.local_computer_company_id].GetHypotheticalCompanyCreditRating(financial_calculations_link.GetCompanysNetWorth(Globals.local_computer_company_id),
        financial_calculations_link.GetOutstandingLoanBalanceForCompany(Globals.local_computer_company_id) + new_bonds_amount_slider.value),
             new_bonds_amount_slider.maxValue, new_bonds_amount_slider.value, new_bonds_term_slider.maxValue, new_bonds_term_slider.value);

        // The line of credit keeps its existing rate; nothing is recalculated for it.
        temp_line_of_credit_interest_rate_storage = company_manager_link.companies[Globals.local_computer_company_id].loans[0].loan_interest_rate;   // loans[0] will be our standing line of credit...

        // store new interest rate for use later if we take out the loan with these terms...        
        new_loan_interest_rate = temp_interest_rate_storage;
        new_bond_coupon_rate = temp_coupon_rate_storage;
        line_of_credit_interest_rate = company_manager_link.companies[Globals.local_computer_company_id].loans[0].loan_interest_rate;       

        
        // new loan values

        new_loan_amount_text.text = "$" + new_loan_amount_slider.value.ToString("n2");
        
        // The (int) cast truncates, so a term slider at 35.7 shows 35 Months, and the take-loan
        // button passes the same 35.
        new_loan_term_text.text = "" + (int)new_loan_term_slider.value + " Months";
        
        new_loan_interest_rate_text.text = "" + temp_interest_rate_storage.ToString("p2") + " Interest Rate";   // the "p2" outputs the number as a percentage with 2dp - do this for all percentages...

        
        // new bond values
        
        new_bonds_amount_text.text = "$" + new_bonds_amount_slider.value.ToString("n2");
        
        // Bond terms are truncated the same way and passed on by IssueNewBondsButtonPressed.
        new_bonds_term_text.text = "" + (int)new_bonds_term_slider.value + " Months";
        
        new_bonds_coupon_rate_text.text = "" + temp_coupon_rate_storage.ToString("p2") + " Coupon Rate";


        
        // line of credit values
        
        line_of_credit_interest_rate_text.text = "" + company_manager_link.companies[Globals.local_computer_company_id].loans[0].loan_interest_rate.ToString("p2") + " Interest Rate";
        // The current amount borrowed and the maximum come straight from loans[0], the same entry
        // that sets the slider's range and default.
        line_of_credit_current_borrowed_text.text = "$" + company_manager_link.companies[Globals.local_computer_company_id].loans[0].loan_principle.ToString("n2");
        line_of_credit_maximum_borrowable_text.text = "$" + company_manager_link.companies[Globals.local_computer_company_id].loans[0].loan_max_principle.ToString("n2");
        
        // Compares the slider with the amount currently borrowed. For example, with 50,000
        // borrowed, a slider at 80,000 reads "New $80,000.00 : Borrow $30,000.00 more?" and a
        // slider at 20,000 reads "New $20,000.00 : Repay $30,000.00?".
        if(line_of_credit_amount_slider.value > company_manager_link.companies[Globals.local_computer_company_id].loans[0].loan_principle)     // the line of credit is always loan[0] for the company...
        {
        line_of_credit_change_summary_text.text = "New $" + line_of_credit_amount_slider.value.ToString("n2") + " : Borrow $" + (line_of_credit_amount_slider.value - company_manager_link.companies[Globals.local_computer_company_id].loans[0].loan_principle).ToString("n2") + " more?";
        }
        else if(line_of_credit_amount_slider.value < company_manager_link.companies[Globals.local_computer_company_id].loans[0].loan_principle)
        {
        line_of_credit_change_summary_text.text = "New $" + line_of_credit_amount_slider.value.ToString("n2") + " : Repay $" + Mathf.Abs(line_of_credit_amount_slider.value - company_manager_link.companies[Globals.local_computer_company_id].loans[0].loan_principle).ToString("n2") + "?";
        }
        else
        {
        line_of_credit_change_summary_text.text = "No Change";  
        
        // The change button is hidden only when nothing would change.
        // ActivateAllSlidersAndTextBoxes shows it again on the next populate, so it reappears once
        // the slider moves off the current amount.
        line_of_credit_change_button_gameobject.SetActive(false);
        }
    }
    
        



    public void ChangeNewLoanAmountSlider()
    {
        // Every slider handler re-runs the populate with all flags false, so the displayed rates
        // and the stored rates the buttons use follow each slider move.
        PopulateLoansAndBondsScreen(false,false,false);
    }
    
    public void ChangeNewLoanTermSlider()
    {
        PopulateLoansAndBondsScreen(false,false,false);
    }
    
    public void ChangeNewBondAmountSlider()
    {
        PopulateLoansAndBondsScreen(false,false,false);
    }

    public void ChangeNewBondTermSlider()
    {
        PopulateLoansAndBondsScreen(false,false,false);
    }

    public void ChangeLineOfCreditAmountSlider()
    {
        PopulateLoansAndBondsScreen(false,false,false);
    }

    
    public void UpdateAllLoansAndBondsScreenValuesThatUseCreditRating()
    {
    }

    
   
    
    /// <summary>
    /// Takes a type 1 loan with the truncated term, the slider amount and the rate stored by the
    /// last populate. The screen itself is not refreshed here.
    /// </summary>
    public void TakeNewLoanButtonPressed()
    {
        company_manager_link.CompanyActionTakeNewLoan(Globals.local_computer_company_id, 1, (int)new_loan_term_slider.value, new_loan_amount_slider.value, new_loan_interest_rate);
    }

    
    public void IssueNewBondsButtonPressed()
    {
        // Bonds go through the same company manager call as loans, distinguished by type 2.
        company_manager_link.CompanyActionTakeNewLoan(Globals.local_computer_company_id, 2, (int)new_bonds_term_slider.value, new_bonds_amount_slider.value, new_bond_coupon_rate);  // pass the coupon rate we previously calculated
    }
    
    
    public void ChangeLineOfCreditButtonPressed()
    {
        // Sends the target total to be borrowed on the line of credit, not the difference; only
        // the summary text shows the difference.
        company_manager_link.CompanyActionAttemptLineOfCreditChange(Globals.local_computer_company_id, line_of_credit_amount_slider.value, false);    // no need to pass an interest rate here since we're just modifying the existing line of credit, not creating a new one...
    }
    
    
    public void LoanPayoffButtonPressed()
    {
        // Maps the selected pane index back to the company loan index stored on the pane. The
        // button is made visible only for a selected type 1 loan, so a selection is expected here.
        company_manager_link.CompanyActionAttemptLoanPayoff(Globals.local_computer_company_id, active_loan_panes[selected_active_loan_index].GetComponent<Loan_Item_Pane_Script>().company_loan_index);
    }
    
    
    /// <summary>
    /// Rebuilds the route filter options: a leading No Route entry carrying -5, then every owned
    /// flight that is not archived, each carrying its flight_id. The previous choice is restored by
    /// matching ids rather than positions, because the list can change between rebuilds.
    /// </summary>
    private void PopulateRouteDropdownWithRoutes(int route_id)
    {
        List<TMPro.TMP_Dropdown.OptionData> list = new List<TMPro.TMP_Dropdown.OptionData>();
        routeFilter.ClearOptions();


        TMPro.TMP_Dropdown.OptionData new_option = new TMPro.TMP_Dropdown.OptionData();           
        new_option.text = "No Route";
        new_option.value = -5;
        list.Add(new_option);

        // populate all the way through the flights and just add the non-archived ones owned by the local_computer_company_id
        for (int flight_index = 0; flight_index < Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights.Count; flight_index++)
        {
            if(Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[flight_index].owning_company_id == Globals.local_computer_company_id && Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[flight_index].flight_is_archived == false)
            {
                new_option = new TMPro.TMP_Dropdown.OptionData();           
                new_option.text = "" + Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[flight_index].flight_name;
                new_option.value = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[flight_index].flight_id;
                list.Add(new_option);
            }
        }

        // All options are added in one call after the list is built, so their order matches the
        // flights list order after the leading entry.
        routeFilter.AddOptions (list);
        
        // if we already had a route to filter by, set it to that
        if(route_id == -5)
        {
        routeFilter.value = 0;
        }
        else
        {
            // If no option carries the id, for instance because the route has since been archived,
            // this loop leaves the dropdown's selection untouched.
            for (int i=0;i<routeFilter.options.Count;++i)
            {
                if(routeFilter.options[i].value == route_id)
                {
                routeFilter.value = i;
                }
            }
        }
    }
    
    
    /// <summary>
    /// Mirrors the route dropdown for ships: a leading No ship entry carrying -5, then every owned
    /// ship that is not archived, each carrying its spaceship_id.
    /// </summary>
    private void PopulateShipDropdownWithShips(int ship_id)
    {
        List<TMPro.TMP_Dropdown.OptionData> list = new List<TMPro.TMP_Dropdown.OptionData>();
        shipFilter.ClearOptions();


        TMPro.TMP_Dropdown.OptionData new_option = new TMPro.TMP_Dropdown.OptionData();           
        new_option.text = "No ship";
        new_option.value = -5;
        list.Add(new_option);

        // populate all the way through the ships and just add the non-archived ones owned by the local_computer_company_id
        for (int ship_index = 0; ship_index < Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships.Count; ship_index++)
        {
            if(Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship_index].owning_company == Globals.local_computer_company_id && Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship_index].is_archived == false)
            {
                new_option = new TMPro.TMP_Dropdown.OptionData();           
                new_option.text = "" + Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship_index].spaceship_name;
                new_option.value = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[ship_index].spaceship_id;
                list.Add(new_option);
            }
        }

        shipFilter.AddOptions (list);
        
        // if we already had a ship to filter by, set it to that
        if(ship_id == -5)
        {
        shipFilter.value = 0;
        }
        else
        {
            // Restores the previous ship by id. With no match, the selection is left as it is.
            for (int i=0;i<shipFilter.options.Count;++i)
            {
                if(shipFilter.options[i].value == ship_id)
                {
                shipFilter.value = i;
                }
            }
        }
    }
    
    // Route Filter
    public void SelectFilterRoute(int flight_id)
    { 
        // set also the route filter field, so that the drop downs can remember their selection...
        filter_route_id = routeFilter.options[routeFilter.value].value;

        // The route id is read from the dropdown's selected option, not from the parameter.
        // Passing -5 for ship makes PopulateFinancialSummary use the stored ship filter, so route
        // and ship filters combine. Choosing No Route passes -5, which falls back to the -5 just
        // stored.
        PopulateFinancialSummary(financial_summary_days_of_history_to_show, routeFilter.options[routeFilter.value].value, -5);
    }
    
    // Vehicle Filter
    public void SelectFilterShip(int ship_id)
    {   
        // set also the ship filter field, so that the drop downs can remember their selection...
        filter_ship_id = shipFilter.options[shipFilter.value].value;

        // Mirrors the route handler: the stored route filter still applies while the new ship
        // filter is taken from the selected option.
        PopulateFinancialSummary(financial_summary_days_of_history_to_show, -5, shipFilter.options[shipFilter.value].value);
    }
}
