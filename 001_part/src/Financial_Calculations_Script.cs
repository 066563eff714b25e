using UnityEngine;

/// <summary>
/// Financial_Calculations_Script :
/// 
/// This script contains all the various financial calculation functions used to make IPORASDITO run
/// </summary>
public class Financial_Calculations_Script : MonoBehaviour
{
    /// <summary>
    /// Used to read each company's ledger, cash, loans and credit rating. Every calculation here
    /// indexes companies by company ID, so the ID must be a valid index into that list.
    /// </summary>
    public Company_Manager company_manager_link;
    /// <summary>
    /// Supplies the current date for the history windows, and the starship and spaceport managers
    /// used for fleet and gate values.
    /// </summary>
    public Simulation_Master simulation_master_link;

    // Use this for initialization
    void Start()
    {
		
	}

    // Update is called once per frame
    void Update()
    {
		
	}

    /// <summary>
    /// This function returns all the revenues for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="include_loaned_cash">Should loan and bond issuences be included in this total revenue case</param>
    /// <param name="filter_flight_id">Should we get only revenue from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only revenue from one ship for the company</param>
    /// <returns>The total revenue for this company in the specified time period</returns>
    public float GetTotalRevenueForCompanyForPeriod(int which_company, int days_of_history, bool include_loaned_cash, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        // The ledger is signed: positive amounts are income and negative amounts are expenses.
        // This sum only ever grows, and an empty ledger gives 0.
        float result = 0.0f;

        for(int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            // The window is strict. With current_date 100 and days_of_history 30, it takes dates
            // 71 to 100 and leaves out 70. A days_of_history of 0 takes only entries dated after
            // the current date.
            if(company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                // Entries of exactly zero are neither income nor expense, so every total skips
                // them.
                if(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value > 0) // and if it is an income
                {
                    // if we are not including loaned cash, and this entry is not a loan or bond issue cash receipt
                    if ((company_manager_link.companies[which_company].company_ledger[i].entry_reason != Constants.money_exchanged_reason.loaned_cash &&
                        company_manager_link.companies[which_company].company_ledger[i].entry_reason != Constants.money_exchanged_reason.loaned_cash) 
                        || include_loaned_cash)            // if we want to exclude loaned cash, we will skip those
                    {
                        // -5 is the "no filter" value for both the route and ship filters. The
                        // filters combine with AND, so passing both gives the entries that match
                        // both the route and the ship.
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += company_manager_link.companies[which_company].company_ledger[i].credit_debit_value;           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the expenses for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="include_principle_repayments">Should loan and bond principle repayments be included in this total expense case</param>
    /// <param name="filter_flight_id">Should we get only expenses from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only expenses from one ship for the company</param>
    /// <returns>The total expenses for this company in the specified time period</returns>
    public float GetTotalExpensesForCompanyForPeriod(int which_company, int days_of_history, bool include_principle_repayments, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        // This mirrors the revenue loop. Only negative entries count, and they are added as
        // positive magnitudes, so the result is never negative.
        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0) // and if it is an expense
                {
                    // if we are not including principle repayments, and this entry is not a principle repayment debit
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason != Constants.money_exchanged_reason.principle_repyment || include_principle_repayments) // if we want to exclude repayments, we will skip those
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))    // -5 means no filter
                                result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the profits for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only profits from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only profits from one ship for the company</param>
    /// <returns>The total profits for this company in the specified time period (revenues - expenses)</returns>
    public float GetTotalProfitsForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        // Both calls pass false. Profit therefore leaves out borrowed cash coming in and principal
        // going out, so taking or repaying a loan does not move it.
        float total_revenues = GetTotalRevenueForCompanyForPeriod(which_company, days_of_history, false, filter_flight_id, filter_ship_id);
        float total_expenses = GetTotalExpensesForCompanyForPeriod(which_company, days_of_history, false, filter_flight_id, filter_ship_id);

        // Example: 5000 of fares and 3000 of fuel and crew costs give 2000 profit. A period with
        // only costs gives a negative result.
        return total_revenues - total_expenses;
    }

    /// <summary>
    /// This function returns all the fares collected for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only fares from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only fares from one ship for the company</param>
    /// <returns>The total fares for this company in the specified time period</returns>
    public float GetTotalFaresCollectedForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                // Any entry with the fare reason counts, whatever its sign, and its signed value
                // is added as it stands.
                if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.fares)
                {
                    if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                    {
                        if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))    // -5 means no filter
                            result += company_manager_link.companies[which_company].company_ledger[i].credit_debit_value;           // ... add to result
                    }
                }
            }
        }

        return result;
    }
    
    /// <summary>
    /// This function returns all the fares collected for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only fares from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only fares from one ship for the company</param>
    /// <returns>The total fares for this company in the specified time period</returns>
    public float GetTotalSpecificFaresCollectedForCompanyForPeriod(int which_company, Constants.cargo_type which_cargo_type, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                // This is the fare total narrowed to a single cargo type. Both the reason and the
                // cargo type must match.
                if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.fares
                    && company_manager_link.companies[which_company].company_ledger[i].associated_cargo_type == which_cargo_type)
                {
                    if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                    {
                        if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))    // -5 means no filter
                            result += company_manager_link.companies[which_company].company_ledger[i].credit_debit_value;           // ... add to result
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the financial instruments revenues for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only revenue from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only revenue from one ship for the company</param>
    /// <returns>The total revenue for this company in the specified time period</returns>
    public float GetTotalFinancialInstrumentsRevenueForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                // These two reasons are the cash received from issuing bonds and taking loans.
                // This is the amount that the general revenue total leaves out when
                // include_loaned_cash is false.
                if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.loaned_cash ||
                        company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.loaned_cash) 
                {
                    if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                    {
                        if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                            result += company_manager_link.companies[which_company].company_ledger[i].credit_debit_value;           // ... add to result
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the contract fees revenues for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only revenue from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only revenue from one ship for the company</param>
    /// <returns>The total contract fees revenue for this company in the specified time period</returns>
    public float GetTotalContractRevenueForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                // Only positive entries whose reason is contract fee income are added.
                if(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value > 0)     // and if its income...
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.contract_payment)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += company_manager_link.companies[which_company].company_ledger[i].credit_debit_value;           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the owned gate fee revenues for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only owned gate fee revenue from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only owned gate fee revenue from one ship for the company</param>
    /// <returns>The total owned gate fee revenue for this company in the specified time period</returns>
    public float GetTotalOwnedGateFeesRevenueForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                // The entry must be positive and also carry one of the two gate fee reasons to be
                // counted.
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value > 0)     // and if its income...
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.gate_initial_cost || company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.gate_rent)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += company_manager_link.companies[which_company].company_ledger[i].credit_debit_value;           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }


    /// <summary>
    /// This function returns all the expenses on ship purchases for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only ship purchase expenses from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only ship purchase expenses from one ship for the company</param>
    /// <returns>The total ship purchase expenses for this company in the specified time period</returns>
    public float GetTotalShipPurchasesExpensesForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0)     // and if its expense...
                {
                    // This counts only negative SHIP_PURCHASE entries, as magnitudes.
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.ship_purchase)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the loan interest expenses for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only loan interest expenses from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only loan interest expenses from one ship for the company</param>
    /// <returns>The total loan interest expenses for this company in the specified time period</returns>
    public float GetTotalLoanInterestExpensesForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0)     // and if its expense...
                {
                    // Interest is kept under a reason separate from principal, so this total and
                    // the principal total never overlap.
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.interest_payment)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the loan principle repayment expenses for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only loan principle repayment expenses from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only loan principle repayment expenses from one ship for the company</param>
    /// <returns>The total loan principle repayment expenses for this company in the specified time period</returns>
    public float GetTotalPrincipleRepaymentExpensesForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0)     // and if its expense...
                {
                    // This uses the same reason that the general expense total drops when
                    // include_principle_repayments is false.
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.principle_repyment)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the gate rent expenses for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only gate rent expenses from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only gate rent expenses from one ship for the company</param>
    /// <returns>The total gate rent expenses for this company in the specified time period</returns>
    public float GetTotalGateRentExpensesForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0)     // and if its expense...
                {
                    // Leased gate fees and buy-to-private gate fees are added together into one
                    // rent total.
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.gate_rent
                        || company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.gate_initial_cost)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }
    
    /// <summary>
    /// This function returns all the fuel expenses for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only fuel expenses from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only fuel expenses from one ship for the company</param>
    /// <returns>The total fuel expenses for this company in the specified time period</returns>
    public float GetTotalShipFuelExpensesForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0)     // and if its expense...
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.ship_fuel)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the passenger service expenses for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only passenger service expenses from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only passenger service expenses from one ship for the company</param>
    /// <returns>The total passenger service expenses for this company in the specified time period</returns>
    public float GetTotalPassengerServiceExpensesForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0)     // and if its expense...
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.in_transit_passenger_service)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the cargo maintenance expenses for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only cargo maintenance expenses from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only cargo maintenance expenses from one ship for the company</param>
    /// <returns>The total cargo maintenance expenses for this company in the specified time period</returns>
    public float GetTotalCargoMaintenanceExpensesForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0)     // and if its expense...
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.in_transit_cargo_maintenance)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the ship repairs expenses for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only ship repairs expenses from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only ship repairs expenses from one ship for the company</param>
    /// <returns>The total ship repairs expenses for this company in the specified time period</returns>
    public float GetTotalShipRepairsExpensesForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0)     // and if its expense...
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.ship_maintenance)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the escort costs expenses for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only escort costs expenses from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only escort costs expenses from one ship for the company</param>
    /// <returns>The total escort costs expenses for this company in the specified time period</returns>
    public float GetTotalEscortCostsExpensesForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0)     // and if its expense...
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.escort_payment)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the employee compensation expenses for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only employee compensation expenses from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only employee compensation expenses from one ship for the company</param>
    /// <returns>The total employee compensation expenses for this company in the specified time period</returns>
    public float GetTotalEmployeeCompensationExpensesForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0)     // and if its expense...
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.employee_compensation)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the infrastructure costs expenses for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <param name="filter_flight_id">Should we get only infrastructure costs expenses from one flight for the company</param>
    /// <param name="filter_ship_id">Should we get only infrastructure costs expenses from one ship for the company</param>
    /// <returns>The total infrastructure costs expenses for this company in the specified time period</returns>
    public float GetTotalInfrastructureCostsForCompanyForPeriod(int which_company, int days_of_history, int filter_flight_id = -5, int filter_ship_id = -5)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0)     // and if its expense...
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].entry_reason == Constants.money_exchanged_reason.infrastructure_costs)
                    {
                        if (filter_flight_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == filter_flight_id))
                        {
                            if (filter_ship_id == -5 || (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == filter_ship_id))      // -5 means no filter
                                result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result
                        }
                    }
                }
            }
        }

        return result;
    }


    /// <summary>
    /// This function returns the sum of all outstanding loans plus issued bonds for a given company
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <returns>Outstanding loans for this company</returns>
    public float GetOutstandingLoanBalanceForCompany(int which_company)
    {
        float result = 0.0f;

        // A loan is counted only while its principal is above zero, so paid-off loans left in the
        // list add nothing. The sum covers every entry in the loans list, including bonds if they
        // are stored there.
        for(int i = 0; i < company_manager_link.companies[which_company].loans.Count; i++)
        {
            if(company_manager_link.companies[which_company].loans[i].loan_principle > 0)
            {
                result += company_manager_link.companies[which_company].loans[i].loan_principle;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the estimated value of a company
    /// </summary>
    /// <param name="which_company">Which company to evaluate</param>
    /// <returns>The companies net worth</returns>
    public float GetCompanysNetWorth(int which_company)
    {
        float val = 0.0f;

        // Net worth = cash - outstanding principal + resale value of owned ships. Example: 100,000
        // cash, 40,000 owed and ships worth 300,000 give 360,000. Heavy debt can make it negative.
        val = company_manager_link.companies[which_company].cash - GetOutstandingLoanBalanceForCompany(which_company);     // subtract debts from cash on hand

        // Ships are valued at their age-depreciated sell price, not at their purchase price.
        val += GetValueOfShipsOwnedByCompany(which_company);         // compute ship values

        return val;
    }

    /// <summary>
    /// This function returns total value of ships currently owned by the given company
    /// </summary>
    /// <param name="which_company">Which company to evaluate</param>
    /// <returns>Value of ships owned by this company. Returns zero if the company has no ships</returns>
    public float GetValueOfShipsOwnedByCompany(int which_company)
    {
        float result = 0.0f;

        // The loop index is passed to GetShipSellValue as the ship ID. The ship ID is therefore
        // the position of the ship in the starships list.
        for(int i = 0; i < simulation_master_link.starship_manager_link.starships.Count; i++)
        {
            // Archived ships still carry an owning company, so they must be skipped or they would
            // add to fleet value.
            if(simulation_master_link.starship_manager_link.starships[i].owning_company == which_company && simulation_master_link.starship_manager_link.starships[i].is_archived == false)    // found a ship that we own
            {
                result += GetShipSellValue(i);
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns total value of gates currently leased by the given company
    /// </summary>
    /// <param name="which_company">Which company to evaluate</param>
    /// <returns>Value of gates leased by this company. Returns zero if the company has no leased gates</returns>
    public float GetValueOfGatesLeasedByCompany(int which_company)
    {
        float result = 0.0f;

        for (int i = 0; i < simulation_master_link.spaceport_manager_link.spaceports.Count; i++)
        {
            // Every gate at every spaceport is checked. The sum adds the spaceport's buy cost once
            // for each gate the company holds there.
            for(int j = 0; j < simulation_master_link.spaceport_manager_link.spaceports[i].spaceport_gates.Count; j++)
            {
                if(simulation_master_link.spaceport_manager_link.spaceports[i].spaceport_gates[j].owning_company == which_company)    // found a gate that we are leasing
                {
                    // gate_initial_buy_cost is indexed by company ID, so each spaceport needs an
                    // entry for every company.
                    result += simulation_master_link.spaceport_manager_link.spaceports[i].gate_initial_buy_cost[which_company];
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the revenues for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="which_flight">Which Route ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <returns>The total revenue for this company + flight in the specified time period</returns>
    public float GetTotalRevenueForFlightForPeriod(int which_company, int which_flight, int days_of_history)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                // This filters on the route only, with no -5 "no filter" value. Loan receipts and
                // every other income linked to the route are included.
                if(company_manager_link.companies[which_company].company_ledger[i].associated_route_id == which_flight)
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value > 0) // and if it is an income
                        result += company_manager_link.companies[which_company].company_ledger[i].credit_debit_value;           // ... add to result                    
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the expenses for a given company over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="which_flight">Which Route ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <returns>The total expenses for this company + flight in the specified time period</returns>
    public float GetTotalExpensesForFlightForPeriod(int which_company, int which_flight, int days_of_history)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == which_flight)
                {
                    // Unlike GetExpensesForFlightForPeriod, this includes ship purchases linked to
                    // the route.
                    if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0) // and if it is an expense
                        result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result                    
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the expenses for a given company over a given set of days history that are not ship purchases
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="which_flight">Which Route ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <returns>The total expenses for this company + flight in the specified time period (not including ship purchases)</returns>
    public float GetExpensesForFlightForPeriod(int which_company, int which_flight, int days_of_history)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].associated_route_id == which_flight)
                {
                    // Ship purchases are left out here so that one large purchase does not swamp
                    // the route's running profit.
                    if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0 && company_manager_link.companies[which_company].company_ledger[i].entry_reason != Constants.money_exchanged_reason.ship_purchase) // and if it is an expense, but not a ship purchase
                        result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result                    
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the profits for a given company and flight over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="which_flight">Which Route ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <returns>The total profits for this company and flight in the specified time period (revenues - all_expenses)</returns>
    public float GetTotalProfitsForFlightForPeriod(int which_company, int which_flight, int days_of_history)
    {
        // This is the all-in profit, so a ship purchase tied to the route in the window pulls the
        // profit down by the full purchase price.
        float total_revenues = GetTotalRevenueForFlightForPeriod(which_company, which_flight, days_of_history);
        float total_expenses = GetTotalExpensesForFlightForPeriod(which_company, which_flight, days_of_history);

        return total_revenues - total_expenses;
    }

    /// <summary>
    /// This function returns all the profits for a given company and flight over a given set of days history, excluding ship purchases
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="which_flight">Which Route ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <returns>The total profits for this company and flight in the specified time period (revenues - all_expenses) NOT INCLUDING SHIP PURCHASES</returns>
    public float GetProfitsForFlightForPeriod(int which_company, int which_flight, int days_of_history)
    {
        // Revenue is the same as in the all-in version. Only the expense side leaves out ship
        // purchases.
        float total_revenues = GetTotalRevenueForFlightForPeriod(which_company, which_flight, days_of_history);
        float total_expenses = GetExpensesForFlightForPeriod(which_company, which_flight, days_of_history);

        return total_revenues - total_expenses;
    }

    /// <summary>
    /// This function returns all the revenues for a given company and starship over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="which_ship">Which Starship ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <returns>The total revenue for this company + starship in the specified time period</returns>
    public float GetTotalRevenueForShipForPeriod(int which_company, int which_ship, int days_of_history)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                // This matches on the ship ID only. Entries not tied to a ship are never picked
                // up.
                if (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == which_ship)
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value > 0) // and if it is an income
                        result += company_manager_link.companies[which_company].company_ledger[i].credit_debit_value;           // ... add to result                    
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the expenses for a given company and starship over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="which_ship">Which Starship ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <returns>The total expenses for this company + starship in the specified time period</returns>
    public float GetTotalExpensesForShipForPeriod(int which_company, int which_ship, int days_of_history)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == which_ship)
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0) // and if it is an expense
                        result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result                    
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the expenses for a given company and starship over a given set of days history that are not ship purchases
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="which_ship">Which Starship ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <returns>The total expenses for this company + starship in the specified time period (not including ship purchases)</returns>
    public float GetExpensesForShipForPeriod(int which_company, int which_ship, int days_of_history)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == which_ship)
                {
                    if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0 && company_manager_link.companies[which_company].company_ledger[i].entry_reason != Constants.money_exchanged_reason.ship_purchase) // and if it is an expense, but not a ship purchase
                        result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result                    
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the incomes for a given company and starship over a given set of days history for a specific reason
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="which_ship">Which Starship ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <returns>The total specific incomes for this company + starship in the specified time period</returns>
    public float GetSpecificIncomesForShipForPeriod(int which_company, int which_ship, int days_of_history, Constants.money_exchanged_reason what_reason)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == which_ship)
                {
                    // The value is already positive here, so Mathf.Abs leaves it unchanged.
                    if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value > 0 && company_manager_link.companies[which_company].company_ledger[i].entry_reason == what_reason) // and if it is an income of the right kind
                        result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result                    
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the expenses for a given company and starship over a given set of days history for a specific reason
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="which_ship">Which Starship ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <returns>The total specific expenses for this company + starship in the specified time period</returns>
    public float GetSpecificExpensesForShipForPeriod(int which_company, int which_ship, int days_of_history, Constants.money_exchanged_reason what_reason)
    {
        float result = 0.0f;

        for (int i = 0; i < company_manager_link.companies[which_company].company_ledger.Count; i++)
        {
            if (company_manager_link.companies[which_company].company_ledger[i].which_date > (simulation_master_link.current_date - days_of_history))     // if the entry happed in the specified time period...
            {
                if (company_manager_link.companies[which_company].company_ledger[i].associated_starship_id == which_ship)
                {
                    // The reason must match what_reason exactly, and only negative entries are
                    // added.
                    if (company_manager_link.companies[which_company].company_ledger[i].credit_debit_value < 0 && company_manager_link.companies[which_company].company_ledger[i].entry_reason == what_reason) // and if it is an expense of the right kind
                        result += Mathf.Abs(company_manager_link.companies[which_company].company_ledger[i].credit_debit_value);           // ... add to result                    
                }
            }
        }

        return result;
    }

    /// <summary>
    /// This function returns all the profits for a given company and starship over a given set of days history
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="which_ship">Which Starship ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <returns>The total profits for this company and starship in the specified time period (revenues - all_expenses)</returns>
    public float GetTotalProfitsForShipForPeriod(int which_company, int which_ship, int days_of_history)
    {
        float total_revenues = GetTotalRevenueForShipForPeriod(which_company, which_ship, days_of_history);
        float total_expenses = GetTotalExpensesForShipForPeriod(which_company, which_ship, days_of_history);

        return total_revenues - total_expenses;
    }

    /// <summary>
    /// This function returns all the profits for a given company and starship over a given set of days history, excluding ship purchases
    /// </summary>
    /// <param name="which_company">Which company ID to look at</param>
    /// <param name="which_ship">Which Starship ID to look at</param>
    /// <param name="days_of_history">How many days into the company ledger to go back</param>
    /// <returns>The total profits for this company and starship in the specified time period (revenues - all_expenses) NOT INCLUDING SHIP PURCHASES</returns>
    public float GetProfitsForShipForPeriod(int which_company, int which_ship, int days_of_history)
    {
        // This gives the operating profit per ship, with the ship's own purchase cost left out.
        float total_revenues = GetTotalRevenueForShipForPeriod(which_company, which_ship, days_of_history);
        float total_expenses = GetExpensesForShipForPeriod(which_company, which_ship, days_of_history);

        return total_revenues - total_expenses;
    }

    /// <summary>
    /// This function computes the maximum loan amount allowable for a given company and returns the value in $
    /// </summary>
    /// <param name="which_company">Which company do we want to compute it for</param>
    /// <returns>Max loan amount $</returns>
    public float GetMaxPossibleLoanAmountForCompany(int which_company)                             // returns how much the maximum loan can be for this company in $
    {
        // The loan cap is the smaller of a rating curve and one fifth of net worth.
        float company_net_worth = GetCompanysNetWorth(which_company);
        // The rating is raised to the 10th power, so only ratings near 1 get large loans. A rating
        // of 1 gives 19,999,000 + 1000 = 20,000,000. A rating of 0.5 gives about 19,530 + 1000 =
        // 20,530. A rating of 0 gives 1000.
        float work_value = 19999000.0f * Mathf.Pow(company_manager_link.companies[which_company].credit_rating, 10.0f) + 1000;

        // For ratings of 0 or more the curve never falls below 1000. Only a negative rating can
        // bring it under 1000 and return 0 here.
        if (work_value < 1000.0f)       // no loans for this company currently
            return 0.0f;

        // Example: with net worth 50,000 the cap is 10,000, even when the curve gives 20,530. A
        // negative net worth makes the returned cap negative.
        if (work_value >= 1000.0f && work_value <= (company_net_worth / 5.0f))      // normal loan
            return work_value;
        else                                                                        // loan limited by net worth
            return (company_net_worth / 5.0f);
    }

    /// <summary>
    /// This function computes the minimum loan amount allowable for a given company and returns the value in $
    /// </summary>
    /// <param name="which_company">What company ID do you want info on (and is valid)</param>
    /// <returns>Min loan amount $</returns>
    public float GetMinPossibleLoanAmountForCompany(int which_company)                             // returns how much the minimum loan can be for this company in $
    {
        // The minimum depends on the maximum. Whenever the cap is at least 1000, the floor is a
        // fixed 1000. Otherwise it is 0, meaning no loan.
        float work_value = GetMaxPossibleLoanAmountForCompany(which_company);

        if (work_value >= 1000.0f)       // normal loan
            return 1000.0f;
        else                                                                        // no loans available
            return 0;
    }

    /// <summary>
    /// This function computes the maximum loan term allowable for a given company and returns the value in days
    /// </summary>
    /// <param name="which_company">Which company do we want to compute it for</param>
    /// <returns>Max loan term in days</returns>
    public float GetMaxPossibleLoanTermForCompany(int which_company)                           // returns how long the maximum loan can be for this company in days
    {
        // A rating of 0 gives 2, a rating of 1 gives 120, and a rating of 0.5 gives about 118 ×
        // 0.871 + 2 ≈ 104.8. The 0.2 power lifts mid ratings close to the top of the range.
        return (118.0f * Mathf.Pow(company_manager_link.companies[which_company].credit_rating, 0.2f)) + 2.0f;
    }

    /// <summary>
    /// This function computes the minimum loan term allowable for a given company and returns the value in days
    /// </summary>
    /// <param name="which_company">What company ID do you want info on (and is valid)</param>
    /// <returns>Min loan term in days</returns>
    public float GetMinPossibleLoanTermForCompany(int which_company)                           // returns how long the minimum loan can be for this company in days
    {
        // This matches the value the maximum-term formula gives for a rating of 0.
        return 2.0f;    // months
    }

    /// <summary>
    /// This function computes the maximum loan interest rate allowable for a given company and returns the value in interest %
    /// </summary>
    /// <param name="which_company">What company ID do you want info on (and is valid)</param>
    /// <returns>Max loan rate in interest %</returns>
    public float GetMaxPossibleLoanInterestRateForCompany(int which_company)                       // returns what the maximum loan interest rate can be for this company 
    {
        // A rating of 0 gives 0.931 + 0.019 = 0.95, and a rating of 1 gives 0.019, which is the
        // minimum below. The rate is a fraction, so 0.95 means 95%. A rating above 1 makes the
        // base negative, and the fractional power then returns NaN.
        return 0.931f * Mathf.Pow((1.0f - company_manager_link.companies[which_company].credit_rating), 0.2f) + 0.019f;
    }

    /// <summary>
    /// This function computes the minimum loan interest rate allowable for a given company and returns the value in interest %
    /// </summary>
    /// <param name="which_company">What company ID do you want info on (and is valid)</param>
    /// <returns>Min loan rate in interest %</returns>
    public float GetMinPossibleLoanInterestRateForCompany(int which_company)                       // returns the minimum loan interest rate for this company
    {
        // This must stay equal to the constant added in the maximum-rate formula, so that a
        // perfect rating meets the floor.
        return 0.019f;
    }

    /// <summary>
    /// This function computes the maximum bond amount allowable for a given company and returns the value in $
    /// </summary>
    /// <param name="which_company">Which company do you want info on (and is valid)</param>
    /// <returns>Max bond amount $</returns>
    public float GetMaxPossibleBondAmountForCompany(int which_company)                             // returns how much the maximum bond can be for this company in $
    {
        // Bonds use the same rule as loans, but with a looser net-worth cap of one third.
        float company_net_worth = GetCompanysNetWorth(which_company);
        // A rating of 1 gives 50,000,000. The 15th power makes this curve drop faster than the
        // loan curve: a rating of 0.9 gives about 49,999,000 × 0.206 + 1000 ≈ 10.3 million.
        float work_value = 49999000.0f * Mathf.Pow(company_manager_link.companies[which_company].credit_rating, 15.0f) + 1000;

        if (work_value < 1000.0f)       // no bonds for this company currently
            return 0.0f;

        // Example: with net worth 900,000 the bond cap is 300,000.
        if (work_value >= 1000.0f && work_value <= (company_net_worth / 3.0f))      // normal bond
            return work_value;
        else                                                                        // bond limited by net worth
            return (company_net_worth / 3.0f);
    }

    /// <summary>
    /// This function computes the minimum bond amount allowable for a given company and returns the value in $
    /// </summary>
    /// <param name="which_company">What company ID do you want info on (and is valid)</param>
    /// <returns>Min bond amount $</returns>
    public float GetMinPossibleBondAmountForCompany(int which_company)                             // returns how much the minimum bond can be for this company in $
    {
        // As with loans, the floor is a fixed 1000 whenever the cap reaches 1000.
        float work_value = GetMaxPossibleBondAmountForCompany(which_company);

        if (work_value >= 1000.0f)       // bond loan
            return 1000.0f;
        else                                                                        // no bond available
            return 0;
    }

    /// <summary>
    /// This function computes the maximum bond term allowable for a given company and returns the value in days
    /// </summary>
    /// <param name="which_company">What company ID do you want info on (and is valid)</param>
    /// <returns>Max bond term in days</returns>
    public float GetMaxPossibleBondTermForCompany(int which_company)                           // returns how long the maximum bond can be for this company in days
    {
        // A rating of 0 gives 48, and a rating of 1 gives 360.
        return ((312.0f * Mathf.Pow(company_manager_link.companies[which_company].credit_rating, 0.2f)) + 48.0f);
    }

    /// <summary>
    /// This function computes the minimum bond term allowable for a given company and returns the value in days
    /// </summary>
    /// <param name="which_company">What company ID do you want info on (and is valid)</param>
    /// <returns>Min bond term in days</returns>
    public float GetMinPossibleBondTermForCompany(int which_company)                           // returns how long the minimum bond can be for this company in days
    {
        // This matches the value the maximum bond term formula gives for a rating of 0.
        return 48.0f;    // months
    }

    /// <summary>
    /// This function computes the maximum bond interest rate (or coupon rate) allowable for a given company and returns the value in interest %
    /// </summary>
    /// <param name="which_company">What company ID do you want info on (and is valid)</param>
    /// <returns>Max bond interest rate in interest %</returns>
    public float GetMaxPossibleBondCouponRateForCompany(int which_company)                       // returns what the maximum bond interest rate can be for this company 
    {
        // A rating of 0 gives 0.42, and a rating of 1 gives 0.01, the floor below. The 0.30 power
        // makes bond rates fall more slowly with the rating than loan rates do.
        return 0.41f * Mathf.Pow((1.0f - company_manager_link.companies[which_company].credit_rating), 0.30f) + 0.01f;
    }

    /// <summary>
    /// This function computes the minimum bond interest rate (or coupon) allowable for a given company and returns the value in interest %
    /// </summary>
    /// <param name="which_company">What company ID do you want info on (and is valid)</param>
    /// <returns>Min bond interest rate in interest %</returns>
    public float GetMinPossibleBondCouponRateForCompany(int which_company)                       // returns the minimum bond interest rate for this company
    {
        return 0.01f;
    }


    /// <summary>
    /// This function computes the maximum line of credit interest rate allowable for a given company and returns the value in interest %
    /// </summary>
    /// <param name="which_company">What company ID do you want info on (and is valid)</param>
    /// <returns>Max line of credit interest rate in interest %</returns>
    public float GetMaxPossibleLineOfCreditInterestRateForCompany(int which_company)                       // returns what the maximum line of credit interest rate can be for this company 
    {
        // A rating of 0 gives 0.70, and a rating of 1 gives 0.026, the floor below.
        return 0.674f * Mathf.Pow((1.0f - company_manager_link.companies[which_company].credit_rating), 0.2f) + 0.026f;
    }

    /// <summary>
    /// This function computes the minimum line of credit interest rate allowable for a given company and returns the value in interest %
    /// </summary>
    /// <param name="which_company">What company ID do you want info on (and is valid)</param>
    /// <returns>Min line of credit interest rate in interest %</returns>
    public float GetMinPossibleLineOfCreditInterestRateForCompany(int which_company)                       // returns the minimum line of credit interest rate for this company
    {
        return 0.026f;
    }

    /// <summary>
    /// This function computes the maximum line of credit amount allowable for a given company and returns the value in $
    /// </summary>
    /// <param name="which_company">Which company do you want info on (and is valid)</param>
    /// <returns>Max line of credit amount $</returns>
    public float GetMaxPossibleLineOfCreditBorrwableForCompany(int which_company)                             // returns how much the maximum line of credit borrowable is for this company in $
    {
        // The credit line has no 1000 offset, and it is capped at one tenth of net worth.
        float company_net_worth = GetCompanysNetWorth(which_company);
        // A rating of 1 gives 1,000,000. A rating of 0 gives 0. For ratings of 0 or more the value
        // is never negative.
        float work_value = 1000000.0f * Mathf.Pow(company_manager_link.companies[which_company].credit_rating, 15.0f);

        if (work_value < 0.0f)       // no line of credits for this company currently
            return 0.0f;

        if (work_value >= 0.0f && work_value <= (company_net_worth / 10.0f))      // normal line of credit
            return work_value;
        else                                                                        // line of credit limited by net worth
            return (company_net_worth / 10.0f);
    }

    /// <summary>
    /// This function computes the minimum line of credit amount allowable for a given company and returns the value in $
    /// </summary>
    /// <param name="which_company">What company ID do you want info on (and is valid)</param>
    /// <returns>Min loan amount $</returns>
    public float GetMinPossibleLineOfCreditBorrwableForCompany(int which_company)                             // returns how much the minimum line of credit borrowable is for this company in $
    {
        // Both branches return 0, so the minimum draw on a credit line is always 0.
        float work_value = GetMaxPossibleLineOfCreditBorrwableForCompany(which_company);

        if (work_value >= 0.0f)       // line of credit loan
            return 0.0f;
        else                                                                        // no new line of credit available
            return 0;
    }

    /// <summary>
    /// Thus function computes an interest rate corresponding to a loan amount, loan_amount, and loan_term
    /// </summary>
    /// <param name="which_company">Which company do you want info on</param>
    /// <param name="hypothetical_credit_rating">What is the new credit rating of the company after this loan would be bid at?</param>
    /// <param name="max_loan_amount">This is the maximum loan amount the company can bid right now</param>
    /// <param name="selected_loan_amount">This is what they have currently asked for</param>
    /// <param name="max_term">This is the maximum length of the loan</param>
    /// <param name="selected_term">This is what the loan is currently set to</param>
    /// <returns>Loan interest rate</returns>
    public float GetInterestRateForCompanyNewLoan(int which_company, float hypothetical_credit_rating, float max_loan_amount, float selected_loan_amount, float max_term, float selected_term)  // returns the loan interest rate
    {
        // This is the same curve as the maximum loan rate, but evaluated at the hypothetical
        // rating, so it is the most this loan can cost.
        float min_rate = 0.931f * Mathf.Pow((1 - hypothetical_credit_rating), 0.2f) + 0.019f;         // If a company has no credit rating, this is the highest interest rate possible
        // The rate is split into 45% that always applies and 55% that grows with the size and
        // length of the request.
        float divider = (min_rate * 0.55f);
        min_rate *= 0.45f;
        // Example: with a base rate of 0.5 and half the maximum amount for half the maximum term,
        // 0.25^0.35 ≈ 0.616, so the rate is 0.225 + 0.275 × 0.616 ≈ 0.394. At the full amount and
        // term the rate is 0.5. A zero maximum amount or term makes the result non-finite.
        divider *= Mathf.Pow((selected_loan_amount / max_loan_amount) * (selected_term /max_term), 0.35f);
        min_rate += divider;

        return min_rate;
    }

    /// <summary>
    /// Thus function computes an interest rate corresponding to a bond amount, bond_amount, and bond_term
    /// </summary>
    /// <param name="which_company">Which company do you want info on</param>
    /// <param name="hypothetical_credit_rating">What is the new credit rating of the company after this loan would be bid at?</param>
    /// <param name="max_loan_amount">This is the maximum loan amount the company can bid right now</param>
    /// <param name="selected_loan_amount">This is what they have currently asked for</param>
    /// <param name="max_term">This is the maximum length of the loan</param>
    /// <param name="selected_term">This is what the loan is currently set to</param>
    /// <returns>Bond coupon rate</returns>
    public float GetCouponRateForCompanyNewBond(int which_company, float hypothetical_credit_rating, float max_loan_amount, float selected_loan_amount, float max_term, float selected_term)  // returns the loan interest rate
    {
        // This is the same curve as the maximum bond coupon, evaluated at the hypothetical rating.
        float min_rate = 0.41f * Mathf.Pow((1 - hypothetical_credit_rating), 0.3f) + 0.01f;         // if a company has no credit rating, this is the highest possible interest rate
        // Bonds split 60% fixed and 40% scaled, so the rate varies less with size and term than a
        // loan rate does. With a 0.42 base the rate ranges from 0.252 up to 0.42.
        float divider = (min_rate * 0.4f);
        min_rate *= 0.6f;
        divider *= Mathf.Pow((selected_loan_amount / max_loan_amount) * (selected_term / max_term), 0.35f);
        min_rate += divider;

        return min_rate;
    }

    /// <summary>
    /// Thus function computes an interest rate corresponding to a line of credit amount, and loan_term
    /// </summary>
    /// <param name="which_company">Which company do you want info on</param>
    /// <param name="hypothetical_credit_rating">What is the new credit rating of the company after this loan would be bid at?</param>
    /// <returns>Line of credit interest rate</returns>
    public float GetInterestRateForCompanyLineOfCredit(int which_company, float hypothetical_credit_rating)  // returns the loan interest rate
    {
        // This is the maximum credit-line curve at the hypothetical rating. Amount and term have
        // no effect on it.
        float min_rate = 0.674f * Mathf.Pow((1 - hypothetical_credit_rating), 0.2f) + 0.026f;         // if a company has no credit rating, this is the highest possible interest rate       
        return min_rate;
    }


    /// <summary>
    /// This function calculates the sale value of a given ship and returns it's value in $
    /// </summary>
    /// <param name="ship_id">The ship to compute the value for</param>
    /// <returns>The ships value in $</returns>
    public float GetShipSellValue(int ship_id)
    {
        // ship_id is an index into the starships list. The ship's type then indexes starship_types
        // to find its new price.
        float base_value = simulation_master_link.starship_manager_link.starship_types[simulation_master_link.starship_manager_link.starships[ship_id].spaceship_type].price_of_ship;
        float remaining_value;

        int days_since_delivery = simulation_master_link.current_date - simulation_master_link.starship_manager_link.starships[ship_id].delivered_date;
        // Integer division counts only whole years, so 364 days is still year 0 and keeps 75% of
        // the price.
        int years_since_delivery = days_since_delivery / 365;

        if (years_since_delivery < 10)
        {
            // The value falls 5% of the new price per year: 75% in year 0, 60% at 3 years, 30% at
            // 9 years. A delivery date after the current date gives a negative age and a value
            // above 75%.
            remaining_value = base_value * (0.75f - (0.05f * years_since_delivery));
        }
        else
            remaining_value = base_value * 0.25f;

        return remaining_value;
    }
}
