/*
 * Holds one company's money state: cash, credit rating, active loans, a dated ledger of money
 * movements and monthly financial snapshots. StartNewLoan adds loans and recomputes the credit
 * rating, and PayoffLoan or RemoveLoan takes them out. Each ledger entry and history snapshot goes
 * into two lists, the full record and a matching _to_send list that holds the same objects. The
 * credit rating adds a net-worth-to-debt ratio to three scores drawn from the monthly history, and
 * GetCreditRatingString maps it to a letter grade.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

using Steamworks;

using TMPro;

public class Company : MonoBehaviour {

    /// <summary>
    /// One active loan, filled from the StartNewLoan arguments; its position in loans is the index
    /// that PayoffLoan and RemoveLoan take.
    /// </summary>
    [Serializable]
    public class class_loans
    {
        public int loan_type;

        public int origination_id;

        public float loan_principle;

        public float loan_max_principle;

        public float loan_interest_rate;

        public int payment_months_remaining;

        public bool can_be_called_early;
    }

    [Serializable]
    public class class_equity_holders
    {
        public int holder_id;

        public float original_investment_amount;

        public float current_value_of_equity;

        public float current_equity_percentage;
    }

    /// <summary>
    /// One money movement; within this class loans are written as positive amounts and repayments
    /// as negative ones.
    /// </summary>
    [Serializable]
    public class class_company_ledger
    {
        // need an id to update entries, or delete them
        public int ledger_entry_id;

        public Constants.money_exchanged_reason entry_reason;

        public float credit_debit_value;

        public int associated_starship_id;
        public int associated_spaceport_id;
        public int associated_route_id;
        public Constants.cargo_type associated_cargo_type;
        public int associated_uservalue;

        public int which_date;
        public int which_day;
        public int which_month;
        public int which_year;
    }

    /// <summary>
    /// One snapshot per call to AddFinancialHistoryEntry; the scoring methods treat neighbouring
    /// list entries as consecutive months.
    /// </summary>
    [Serializable]
    public class class_financial_history
    {
        public int which_year;
        public int which_month;

        public float cash_on_hand;
        public float net_worth;
        public float months_revenue;
        public float months_expenses;
        public float months_profits;

        public float outstanding_loan_balance;

        public float current_credit_rating;
    }

    public int company_id;

    public Constants.ControllerType controller_type;

    public string company_name;

    public bool is_archived;

    public bool is_eliminated;

    public bool in_danger_of_default;

    public Constants.Difficulty difficulty;

    public Color company_color;

    public CSteamID company_owner_steam_id;

    public Company_Manager company_manager_link;

    /// <summary>
    /// Removing a loan shifts every later loan down one index, so stored indices go stale after
    /// RemoveLoan.
    /// </summary>
    public List<class_loans> loans = new List<class_loans>();

    public float cash;

    /// <summary>
    /// Set by CalculateRealCompanyCreditRating to a value from 0 to 1, since the debt part is at
    /// most 0.6 and the past-performance part at most 0.4.
    /// </summary>
    public float credit_rating;


    public List<class_company_ledger> company_ledger = new List<class_company_ledger>();
    public List<class_financial_history> financial_history = new List<class_financial_history>();


    /// <summary>
    /// These hold the same object references as company_ledger and financial_history, and this
    /// class only ever appends to them.
    /// </summary>
    public List<Company.class_company_ledger> company_ledger_to_send = new List<Company.class_company_ledger>();
    public List<Company.class_financial_history> financial_history_to_send = new List<Company.class_financial_history>();

    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    /// <summary>
    /// The loan is added to loans before the cash is received and before the credit rating is
    /// recomputed.
    /// </summary>
    public void StartNewLoan(int loan_type, int origination_id, float initial_loan_principle, float max_loan_principle, float loan_interest_rate, int months_of_payments_remaining, bool can_be_called_early)
    {
        class_loans new_loan = new class_loans();

        new_loan.loan_type = loan_type;
        new_loan.origination_id = origination_id;
        new_loan.loan_principle = initial_loan_principle;
        new_loan.loan_max_principle = max_loan_principle;
        new_loan.loan_interest_rate = loan_interest_rate;
        new_loan.payment_months_remaining = months_of_payments_remaining;
        new_loan.can_be_called_early = can_be_called_early;

        loans.Add(new_loan);

        Globals.simulation_master.GetComponent<Simulation_Master>().ReceiveMoney(this.company_id, initial_loan_principle, Constants.money_exchanged_reason.loaned_cash);

        // In single player or as host the ledger row is written here; other game modes only
        // receive the cash.
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == Constants.GAME_MODE_SINGLE_PLAYER || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == Constants.GAME_MODE_HOST)
        {
            AddItemToCompanyLedger(Constants.money_exchanged_reason.loaned_cash, initial_loan_principle, -5, -5, -5, Constants.cargo_type.cargo_empty, -5);
        }

        // Recalculate credit rating...
        CalculateRealCompanyCreditRating();

    }

    public void AddItemToCompanyLedger(Constants.money_exchanged_reason entry_reason, float credit_debit_value, int associated_starship_id, int associated_spaceport_id, int associated_route_id, Constants.cargo_type which_cargo_type, int associated_uservalue)
    {
        // The id is the ledger count before the add, so ids match list positions only while
        // nothing is removed; FindLedgerIndexFromID does not rely on this.
        int index_which_ledger = company_ledger.Count;

        // Zero amounts are dropped without a message, while NaN is logged as an error and also
        // dropped.
        if (credit_debit_value != 0 && !float.IsNaN(credit_debit_value))
        {
            class_company_ledger new_ledger_entry = new class_company_ledger();

            new_ledger_entry.ledger_entry_id = index_which_ledger;
            new_ledger_entry.entry_reason = entry_reason;
            new_ledger_entry.credit_debit_value = credit_debit_value;
            new_ledger_entry.associated_starship_id = associated_starship_id;
            new_ledger_entry.associated_spaceport_id = associated_spaceport_id;
            new_ledger_entry.associated_route_id = associated_route_id;
            new_ledger_entry.associated_cargo_type = which_cargo_type;
            new_ledger_entry.associated_uservalue = associated_uservalue;

            // Seeding money gets the fixed date day 0, month 1, year 1 instead of the simulation's
            // current date.
            if (entry_reason != Constants.money_exchanged_reason.seeding_money)
            {
                new_ledger_entry.which_date = Globals.simulation_master.GetComponent<Simulation_Master>().current_date;
                new_ledger_entry.which_day = Globals.simulation_master.GetComponent<Simulation_Master>().current_day;
                new_ledger_entry.which_month = Globals.simulation_master.GetComponent<Simulation_Master>().current_month;
                new_ledger_entry.which_year = Globals.simulation_master.GetComponent<Simulation_Master>().current_year;
            }
            else
            {
                new_ledger_entry.which_date = 0;
                new_ledger_entry.which_day = 0;
                new_ledger_entry.which_month = 1;
                new_ledger_entry.which_year = 1;
            }

            company_ledger.Add(new_ledger_entry);

            // The same entry object goes into both lists, so changing one also changes the other.
            company_ledger_to_send.Add(new_ledger_entry);
        }
        else if(float.IsNaN(credit_debit_value))
        {
            Debug.LogError("ERROR: Trying to add NaN item to ledger");
        }
        else
        {
            // $0.00 items don't get added to ledger rows
        }
    }

    public void AddFinancialHistoryEntry(int for_which_year, int for_which_month)
    {
        class_financial_history new_financial_history_entry = new class_financial_history();

        new_financial_history_entry.which_year = for_which_year;
        new_financial_history_entry.which_month = for_which_month;
        // Revenue and expenses cover a 30-day period, and profit is their difference, e.g. 12000 -
        // 9000 = 3000.
        new_financial_history_entry.months_revenue = Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetTotalRevenueForCompanyForPeriod(this.company_id, 30, false, -5, -5);
        new_financial_history_entry.months_expenses = Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetTotalExpensesForCompanyForPeriod(this.company_id, 30, false, -5, -5);
        new_financial_history_entry.months_profits = new_financial_history_entry.months_revenue - new_financial_history_entry.months_expenses;
        new_financial_history_entry.cash_on_hand = cash;
        new_financial_history_entry.outstanding_loan_balance = Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetOutstandingLoanBalanceForCompany(this.company_id);
        new_financial_history_entry.net_worth = Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetCompanysNetWorth(this.company_id);
        // Records the rating as it stands when this is called; the rating is not recomputed here.
        new_financial_history_entry.current_credit_rating = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[this.company_id].credit_rating;

        financial_history.Add(new_financial_history_entry);
        financial_history_to_send.Add(new_financial_history_entry);
    }

    public float ScoreFinancialPerformanceCashOnHandAverageVersusAverageBurnRate(int months_to_test)
    {
        float net_expense_runningtotal = 0f;
        float cash_on_hand_runningtotal = 0f;
        
        int num_less_one = 0;

        float score = 0f;

        // Needs at least three snapshots for one window; with fewer, the score stays 0.
        if (financial_history.Count > 2)
        {
            // Each pass adds one three-month window to the totals, which are then divided by the
            // window count.
            for (int i = financial_history.Count - 3; i >= 0; i--)
            {
                num_less_one++;
                net_expense_runningtotal += financial_history[i].months_expenses + financial_history[i + 1].months_expenses + financial_history[i + 2].months_expenses;
                cash_on_hand_runningtotal += financial_history[i].cash_on_hand + financial_history[i + 1].cash_on_hand + financial_history[i + 2].cash_on_hand;
            }

            // With five snapshots, i runs 2, 1, 0 for three windows, so each total becomes the
            // average three-month sum.
            cash_on_hand_runningtotal /= num_less_one;
            net_expense_runningtotal /= num_less_one;

            // Example: an average cash sum of 30000 against an average expense sum of 60000 gives
            // 0.5; the result is then clamped to 0..1.
            score = cash_on_hand_runningtotal / net_expense_runningtotal;

            if (score > 1f)
            {
                score = 1f;
            }
            else if (score < 0f)
            {
                score = 0f;
            }
        }

        return score;
    }

    public float ScoreFinancialPerformanceAverageNetWorthTrend(int months_to_test)
    {
        float net_worth_change_runningtotal = 0f;

        int num_less_one = 0;

        if (financial_history.Count > 0)
        {
            // Sums the change in net worth between each pair of neighbouring snapshots; with one
            // snapshot the loop does not run and the result stays 0.
            for (int i = financial_history.Count - 1; i > 0; i--)
            {
                net_worth_change_runningtotal += (financial_history[i].net_worth - financial_history[i - 1].net_worth);

                num_less_one++;
            }

            if (num_less_one > 0)
            {
                net_worth_change_runningtotal /= num_less_one;
            }
            else
            {
                net_worth_change_runningtotal = 0f;
            }
        }

        // Example: net worth 10000, 12000, 15000 gives changes of 2000 and 3000, averaging 2500,
        // and 2500 / 5000 = 0.5; the result is clamped to 0..1.
        net_worth_change_runningtotal /= 5000f;

        if (net_worth_change_runningtotal > 1f)
        {
            net_worth_change_runningtotal = 1f;
        }
        else if (net_worth_change_runningtotal < 0f)
        {
            net_worth_change_runningtotal = 0f;
        }

        return net_worth_change_runningtotal;
    }

    /// <summary>
    /// Month-to-month increases and decreases of the loan balance are summed; score is
    /// decrease/increase minus 1, clamped to 0..1, and 0 with no increase.
    /// </summary>
    public float ScoreFinancialPerformanceAverageLoanAmountChange(int months_to_test)
    {
        float positive_loan_change = 0;

        float negative_loan_change = 0;

        if (financial_history.Count > 0)
        {
            // Example: balances 1000, 1500, 500 give a 500 increase and a 1000 decrease, so 1000 /
            // 500 - 1 = 1.
            for (int i = financial_history.Count - 1; i > 0; i--)
            {
                if (financial_history[i].outstanding_loan_balance > financial_history[i - 1].outstanding_loan_balance)
                {
                    positive_loan_change += (financial_history[i].outstanding_loan_balance - financial_history[i - 1].outstanding_loan_balance);
                }
                else
                {
                    negative_loan_change += (financial_history[i - 1].outstanding_loan_balance - financial_history[i].outstanding_loan_balance);
                }
            }

            float my_return = 0;

            if (positive_loan_change > 0f)
            {
                my_return = (negative_loan_change / positive_loan_change);

                my_return -= 1;

                if (my_return > 1f)
                {
                    my_return = 1f;
                }
                else if (my_return < 0f)
                {
                    my_return = 0f;
                }
            }

            return my_return;
        }

        return 0f;
    }

    public float ScoreLastFewYearsFinancialPerformance()
    {
        float loan_change_score = this.ScoreFinancialPerformanceAverageLoanAmountChange(24);
        float networth_change_score = this.ScoreFinancialPerformanceAverageNetWorthTrend(40);
        float cashonhand_vs_burnrate_score = this.ScoreFinancialPerformanceCashOnHandAverageVersusAverageBurnRate(36);

        // Every sub-score lies in 0..1, so the product is at most 2 * 0.5 * 0.4 = 0.4, and any
        // single zero makes the whole result zero, including having fewer than three snapshots.
        return (loan_change_score * 2.0f) * (networth_change_score * 0.5f) * cashonhand_vs_burnrate_score * 0.4f;
    }

    /// <summary>
    /// Net worth and debt come from the Financial_Calculations_Script reached through the finances
    /// panel, not from this object's own fields.
    /// </summary>
    public void CalculateRealCompanyCreditRating()
    {
        Financial_Calculations_Script my_finance_calcs = Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().financial_calculations_link;

        float my_net_worth = my_finance_calcs.GetCompanysNetWorth(this.company_id);
        float my_total_debt = my_finance_calcs.GetOutstandingLoanBalanceForCompany(this.company_id);

        float my_past_performance_score = this.ScoreLastFewYearsFinancialPerformance();

        float current_networth_to_debt_score = 1.0f;

        if (my_total_debt > 0)
        {
            // Example: net worth 40000 and debt 5000 give 40000 / 20000 = 2, clamped to 1 and
            // worth 0.6; with no debt the score stays 1.
            current_networth_to_debt_score = my_net_worth / (my_total_debt * 4f);
        }

        if (current_networth_to_debt_score > 1f)
        {
            current_networth_to_debt_score = 1f;
        }
        if (current_networth_to_debt_score < 0f)
        {
            current_networth_to_debt_score = 0f;
        }

        // Adds 0.6 times the debt score to the past-performance score, e.g. 0.6 + 0.4 = 1.0 at
        // best.
        this.credit_rating = (current_networth_to_debt_score * 0.6f) + my_past_performance_score;
    }

    /// <summary>
    /// Uses the same formula as CalculateRealCompanyCreditRating, but with the given net worth and
    /// debt, and returns the result without storing it.
    /// </summary>
    public float GetHypotheticalCompanyCreditRating(float hypothetical_company_net_worth, float hypothetical_company_total_debt)
    {
        float my_past_performance_score = this.ScoreLastFewYearsFinancialPerformance();

        float current_networth_to_debt_score = 1.0f;

        if (hypothetical_company_total_debt > 0)
        {
            current_networth_to_debt_score = hypothetical_company_net_worth / (hypothetical_company_total_debt * 4f);
        }

        if (current_networth_to_debt_score > 1f)
        {
            current_networth_to_debt_score = 1f;
        }
        if (current_networth_to_debt_score < 0f)
        {
            current_networth_to_debt_score = 0f;
        }

        float my_return = (current_networth_to_debt_score * 0.6f) + my_past_performance_score;

        return my_return;
    }

    public string GetCreditRatingString()
    {
        // Example: a debt score of 1 with no usable history gives 0.6, which falls between 0.55
        // and 0.7 and returns "C".
        if(credit_rating >= 0.95f)
        {
            return "AAA";
        }
        else if(credit_rating >= 0.9f && credit_rating < 0.95f)
        {
            return "AA";
        }
        else if(credit_rating >= 0.8f && credit_rating < 0.9f)
        {
            return "A";
        }
        else if(credit_rating >= 0.7f && credit_rating < 0.8f)
        {
            return "B";
        }
        else if(credit_rating >= 0.55f && credit_rating < 0.7f)
        {
            return "C";
        }
        else
        {
            return "D";
        }
    }

    public void PayoffLoan(int which_active_loan_index)
    {
        // Tries to spend the whole remaining principal at once; if AttemptToSpendMoney returns
        // false, the loan and ledger stay as they are.
        if (Globals.simulation_master.GetComponent<Simulation_Master>().AttemptToSpendMoney(true, this.company_id, loans[which_active_loan_index].loan_principle, Constants.money_exchanged_reason.principle_repyment, false) == true)
        {
            if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == Constants.GAME_MODE_SINGLE_PLAYER || Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == Constants.GAME_MODE_HOST)
            {
                // The amount is negated so the repayment is recorded as money going out.
                AddItemToCompanyLedger(Constants.money_exchanged_reason.principle_repyment, -1f * loans[which_active_loan_index].loan_principle, -5, -5, -5, Constants.cargo_type.cargo_empty, -5);
            }

            // The loan is removed only after the spend succeeds, which keeps the index valid for
            // the ledger line above.
            RemoveLoan(which_active_loan_index);
        }
    }

    public void RemoveLoan(int which_active_loan_index)
    {
        loans.RemoveAt(which_active_loan_index);

        // The loans screen is refreshed only when the finances panel and the loans-and-bonds
        // screen are both active.
        if (Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.finances_panel.activeSelf && Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().loans_and_bonds_screen.activeSelf)
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.finances_panel.GetComponent<Finances_Screen_Script>().PopulateLoansAndBondsScreen(false, true, true);
        }
    }

    /// <summary>
    /// Linear search over the ledger by stored id; returns -1 when no entry has that id.
    /// </summary>
    public int FindLedgerIndexFromID(int ledger_id)
    {
        for (int i = 0; i < company_ledger.Count; i++)
        {
            if (company_ledger[i].ledger_entry_id == ledger_id)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the first snapshot whose month and year both match, or -1 if there is none.
    /// </summary>
    public int FindHistoryIndexFromID(int month, int year)
    {
        for (int i = 0; i < financial_history.Count; i++)
        {
            if (financial_history[i].which_month == month && financial_history[i].which_year == year)
            {
                return i;
            }
        }

        return -1;
    }
}
