/*
 * Draws three pairs of company comparison charts: operating profit, income and net worth. In each
 * pair, a bar chart shows one current value per company and a line chart shows one series per
 * company across its monthly financial history. Each Enable method shows its own panel, hides the
 * other two, sets the title, reinitialises both graphs and rebuilds them from scratch. The
 * matching Update method only overwrites bar values and appends history points added since the
 * last build. Companies are addressed by their index in the company manager's list, so Populate
 * must run before Update to create the slots Update writes into.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Every graph object referenced below must carry a WMG_Axis_Graph. The bar graphs must already
/// hold at least one series, because series 0 is written to without ever being created here.
/// </summary>
public class Reports_Panel_Script : MonoBehaviour
{
    public Simulation_Master simulation_master_link;
    /// <summary>
    /// Its companies list fixes the order used throughout this class: bar point i, axis label i and
    /// line series i all refer to companies[i].
    /// </summary>
    public Company_Manager company_manager_link;
    public Starship_Manager starship_manager_link;
    /// <summary>
    /// Supplies period totals and net worth, looked up by the same company index that positions
    /// each bar.
    /// </summary>
    public Financial_Calculations_Script financial_calculations_link;

    /// <summary>
    /// Only one of these three panels is left active by each Enable method: it switches its own on
    /// and the other two off.
    /// </summary>
    public GameObject operating_profit_graphs_panel;
    public GameObject income_graphs_panel;
    public GameObject networth_graphs_panel;

    /// <summary>
    /// Each pair holds one bar chart, with one bar per company, and one line chart, with one series
    /// per company over its financial history.
    /// </summary>
    public GameObject profit_bar_graph;
    public GameObject profit_line_graph;

    public GameObject income_bar_graph;
    public GameObject income_line_graph;

    public GameObject networth_bar_graph;
    public GameObject networth_line_graph;

    public TextMeshProUGUI title_text;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Runs each time this object is activated, so reopening the reports always lands on the profit
    /// view, rebuilt from current data.
    /// </summary>
    public void OnEnable()
    {
        EnableProfitGraphsPanel();
    }

    /// <summary>
    /// PROFIT GRAPHS SETUP
    /// </summary>
    public void EnableProfitGraphsPanel()
    {
        // Shows the profit panel only, then sets the title to match before the graphs are rebuilt.
        operating_profit_graphs_panel.SetActive(true);
        income_graphs_panel.SetActive(false);
        networth_graphs_panel.SetActive(false);

        title_text.text = "Operating Profits";

        // Init runs on both graphs before they are filled. The rebuild is full: bar points and
        // line series are cleared and recreated, not patched.
        profit_bar_graph.GetComponent<WMG_Axis_Graph>().Init();
        profit_line_graph.GetComponent<WMG_Axis_Graph>().Init();

        PopulateProfitBarGraph();
        PopulateProfitLineGraph();
    }

    /// <summary>
    /// Lighter refresh for a panel that is already built. Bars are overwritten in place and line
    /// series only gain new months, so EnableProfitGraphsPanel must have run since the company list
    /// last changed, or indices will not match the graph's slots.
    /// </summary>
    public void UpdateProfitGraphsPanel()
    {
        UpdateProfitBarGraph();
        UpdateProfitLineGraph();
    }

    public void PopulateProfitBarGraph()
    {
        // Clears points, colours and axis labels first, so a rebuild never keeps entries from an
        // earlier company list.
        profit_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues.Clear();
        profit_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointColors.Clear();
        // With per-point colours on, each bar takes its own company's colour from pointColors
        // instead of a single series colour.
        profit_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().usePointColors = true;
        // Sets one tick more than the number of bars; for example, 3 companies give 4 ticks.
        profit_bar_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisNumTicks = company_manager_link.companies.Count + 1;
        profit_bar_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels.Clear();

        // Each point's x is the company index, so point i, colour i and label i stay aligned. Its
        // y is the company's total profits, as computed by the calculator from the current
        // simulation date.
        for (int i = 0; i < company_manager_link.companies.Count; i++)
        {
            profit_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues.Add(
                new Vector2((float)i, financial_calculations_link.GetTotalProfitsForCompanyForPeriod(i, Globals.simulation_master.GetComponent<Simulation_Master>().current_date, -5, -5))
                );

            profit_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointColors.Add(company_manager_link.companies[i].company_color);
            profit_bar_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels.Add(company_manager_link.companies[i].company_name);
        }
    }

    /// <summary>
    /// Assigns to existing slots by index rather than adding, so pointValues must already hold one
    /// entry per company from PopulateProfitBarGraph.
    /// </summary>
    public void UpdateProfitBarGraph()
    {
        for (int i = 0; i < company_manager_link.companies.Count; i++)
        {
            profit_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[i] =
                (new Vector2((float)i, financial_calculations_link.GetTotalProfitsForCompanyForPeriod(i, Globals.simulation_master.GetComponent<Simulation_Master>().current_date, -5, -5)));
        }
    }

    public void PopulateProfitLineGraph()
    {
        // Deletes series from the last index down, so removing one never shifts the index of a
        // series still waiting to be deleted. The list is then cleared as well.
        for (int g = (profit_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries.Count - 1); g >= 0; g--)
        {
            profit_line_graph.GetComponent<WMG_Axis_Graph>().deleteSeriesAt(g);
        }
        profit_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries.Clear();

        // Adds one line series per company, in company order. UpdateProfitLineGraph depends on
        // that order to find company i's series at lineSeries[i].
        for (int i = 0; i < company_manager_link.companies.Count; i++)
        {
            // addSeries appends, so the count taken just before the call is the index of the new
            // series.
            int temp_series_num = profit_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries.Count;
            profit_line_graph.GetComponent<WMG_Axis_Graph>().addSeries();
            profit_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().seriesName = company_manager_link.companies[i].company_name;
            profit_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().pointValues.Clear();
            profit_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().lineColor = company_manager_link.companies[i].company_color;
            profit_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().pointColor = company_manager_link.companies[i].company_color;

            // Each point is a running total of monthly profits, not the month's own figure. For
            // example, months_profits of 100, -30 and 50 plot as (0,100), (1,70) and (2,120).
            float temp_accumulate_profits = 0.0f;

            for (int j = 0; j < company_manager_link.companies[i].financial_history.Count; j++)
            {
                temp_accumulate_profits += company_manager_link.companies[i].financial_history[j].months_profits;
                profit_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().pointValues.Add(
                    new Vector2((float)j, temp_accumulate_profits)
                    );
            }

        }

        // The x-axis length comes from company 0's history alone. This requires at least one
        // company and assumes the other histories have the same length. For 24 months, the axis
        // runs to 24 with 25 ticks, covering 0 to 24.
        profit_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisMaxValue = company_manager_link.companies[0].financial_history.Count;
        profit_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisNumTicks = company_manager_link.companies[0].financial_history.Count + 1;

        // Year labels start from this fixed year and advance by one on every twelfth label; all
        // other ticks stay blank.
        int temp_current_year = 2050;

        for (int h = 0; h < profit_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels.Count; h++)
        {
            // For example, labels 0, 12 and 24 show the start year, the next year and the year
            // after, while labels 1 to 11 and 13 to 23 are empty strings.
            if (h == 0)
            {
                profit_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "" + temp_current_year;
            }
            else if ((h % 12) == 0)
            {
                temp_current_year++;
                profit_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "" + temp_current_year;
            }
            else
            {
                profit_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "";
            }
        }

        // Rebuilds the legend so it shows the series names and colours just assigned.
        profit_line_graph.GetComponent<WMG_Axis_Graph>().legend.updateLegend();
    }

    /// <summary>
    /// Does not recompute points already plotted. A point is added only for a month whose index is
    /// at or beyond the series' current point count, so changes to earlier months appear only after
    /// a full repopulate.
    /// </summary>
    public void UpdateProfitLineGraph()
    {
        for (int i = 0; i < company_manager_link.companies.Count; i++)
        {
            // The running total is still summed from month 0, so a newly appended point gets the
            // correct cumulative value.
            float temp_accumulate_profits = 0.0f;

            for (int j = 0; j < company_manager_link.companies[i].financial_history.Count; j++)
            {
                temp_accumulate_profits += company_manager_link.companies[i].financial_history[j].months_profits;

                if (profit_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[i].GetComponent<WMG_Series>().pointValues.Count <= j)
                {
                    profit_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[i].GetComponent<WMG_Series>().pointValues.Add(
                        new Vector2((float)j, temp_accumulate_profits)
                        );
                }
            }

        }

        // Rewrites the axis range and year labels on every update, because new months lengthen the
        // axis and change the tick count.
        profit_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisMaxValue = company_manager_link.companies[0].financial_history.Count;
        profit_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisNumTicks = company_manager_link.companies[0].financial_history.Count + 1;

        int temp_current_year = 2050;

        for (int h = 0; h < profit_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels.Count; h++)
        {
            if (h == 0)
            {
                profit_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "" + temp_current_year;
            }
            else if ((h % 12) == 0)
            {
                temp_current_year++;
                profit_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "" + temp_current_year;
            }
            else
            {
                profit_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "";
            }
        }
    }
    
    /// <summary>
    /// INCOME GRAPHS SETUP
    /// </summary>
    public void EnableIncomeGraphsPanel()
    {
        // Follows the same sequence as the profit panel: show only this panel, retitle, Init both
        // graphs, then rebuild both from scratch.
        operating_profit_graphs_panel.SetActive(false);
        income_graphs_panel.SetActive(true);
        networth_graphs_panel.SetActive(false);

        title_text.text = "Incomes";

        income_bar_graph.GetComponent<WMG_Axis_Graph>().Init();
        income_line_graph.GetComponent<WMG_Axis_Graph>().Init();

        PopulateIncomeBarGraph();
        PopulateIncomeLineGraph();
    }

    public void UpdateIncomeGraphsPanel()
    {
        UpdateIncomeBarGraph();
        UpdateIncomeLineGraph();
    }

    public void PopulateIncomeBarGraph()
    {
        // Clearing all three lists keeps points, colours and labels the same length as the company
        // count after the loop.
        income_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues.Clear();
        income_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointColors.Clear();
        income_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().usePointColors = true;
        income_bar_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisNumTicks = company_manager_link.companies.Count + 1;
        income_bar_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels.Clear();
        
        for (int i = 0; i < company_manager_link.companies.Count; i++)
        {
            // Bar height is the company's total revenue from the calculator, placed at x = company
            // index like the profit bars.
            income_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues.Add(
                new Vector2((float)i, financial_calculations_link.GetTotalRevenueForCompanyForPeriod(i, Globals.simulation_master.GetComponent<Simulation_Master>().current_date, false, -5, -5))
                );

            income_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointColors.Add(company_manager_link.companies[i].company_color);
            income_bar_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels.Add(company_manager_link.companies[i].company_name);
        }
    }

    /// <summary>
    /// Writes into existing slots, so PopulateIncomeBarGraph must already have created one point
    /// per company.
    /// </summary>
    public void UpdateIncomeBarGraph()
    {
        for (int i = 0; i < company_manager_link.companies.Count; i++)
        {
            income_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[i] =
                (new Vector2((float)i, financial_calculations_link.GetTotalRevenueForCompanyForPeriod(i, Globals.simulation_master.GetComponent<Simulation_Master>().current_date, false, -5, -5)));
        }
    }

    public void PopulateIncomeLineGraph()
    {
        // Deletes series from the end for the same reason as in the profit chart: earlier indices
        // stay valid while later ones are removed.
        for (int g = (income_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries.Count-1); g >= 0; g--)
        {
            income_line_graph.GetComponent<WMG_Axis_Graph>().deleteSeriesAt(g);
        }
        income_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries.Clear();

        for (int i = 0; i < company_manager_link.companies.Count; i++)
        {
            int temp_series_num = income_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries.Count;
            income_line_graph.GetComponent<WMG_Axis_Graph>().addSeries();
            income_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().seriesName = company_manager_link.companies[i].company_name;
            income_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().pointValues.Clear();
            income_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().lineColor = company_manager_link.companies[i].company_color;
            income_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().pointColor = company_manager_link.companies[i].company_color;

            // Unlike the profit line, each point is the month's own revenue, not a running total.
            // For example, months_revenue of 100, 80 and 120 plot as 100, 80 and 120.
            for (int j = 0; j < company_manager_link.companies[i].financial_history.Count; j++)
            {
                income_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().pointValues.Add(
                    new Vector2((float)j, company_manager_link.companies[i].financial_history[j].months_revenue)
                    );
            }

        }

        // As with the profit line chart, company 0's history length sets the axis range and tick
        // count.
        income_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisMaxValue = company_manager_link.companies[0].financial_history.Count;
        income_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisNumTicks = company_manager_link.companies[0].financial_history.Count + 1;

        int temp_current_year = 2050;

        // Uses the same labelling rule: start year at label 0, one more year every twelfth label,
        // blanks in between.
        for (int h = 0; h < income_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels.Count; h++)
        {
            if (h == 0)
            {
                income_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "" + temp_current_year;
            }
            else if ((h % 12) == 0)
            {
                temp_current_year++;
                income_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "" + temp_current_year;
            }
            else
            {
                income_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "";
            }
        }

        // Refreshes the legend after the series were recreated.
        income_line_graph.GetComponent<WMG_Axis_Graph>().legend.updateLegend();
    }

    /// <summary>
    /// Appends only months not yet plotted for each series; points already present keep their
    /// earlier values.
    /// </summary>
    public void UpdateIncomeLineGraph()
    {
        // Series i is taken to be company i, relying on the order in which PopulateIncomeLineGraph
        // added them.
        for (int i = 0; i < company_manager_link.companies.Count; i++)
        {
            for (int j = 0; j < company_manager_link.companies[i].financial_history.Count; j++)
            {
                if (income_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[i].GetComponent<WMG_Series>().pointValues.Count <= j)
                {
                    income_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[i].GetComponent<WMG_Series>().pointValues.Add(
                        new Vector2((float)j, company_manager_link.companies[i].financial_history[j].months_revenue)
                        );
                }
            }

        }

        // Axis range and labels are reset each time, so the x-axis grows with the history.
        income_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisMaxValue = company_manager_link.companies[0].financial_history.Count;
        income_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisNumTicks = company_manager_link.companies[0].financial_history.Count + 1;

        int temp_current_year = 2050;

        for (int h = 0; h < income_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels.Count; h++)
        {
            if (h == 0)
            {
                income_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "" + temp_current_year;
            }
            else if ((h % 12) == 0)
            {
                temp_current_year++;
                income_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "" + temp_current_year;
            }
            else
            {
                income_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "";
            }
        }
    }

    /// <summary>
    /// NETWORTH GRAPHS SETUP
    /// </summary>
    public void EnableNetWorthGraphsPanel()
    {
        // Shows only the net worth panel, then retitles and rebuilds both of its graphs.
        operating_profit_graphs_panel.SetActive(false);
        income_graphs_panel.SetActive(false);
        networth_graphs_panel.SetActive(true);

        title_text.text = "Net Worth";

        networth_bar_graph.GetComponent<WMG_Axis_Graph>().Init();
        networth_line_graph.GetComponent<WMG_Axis_Graph>().Init();

        PopulateNetWorthBarGraph();
        PopulateNetWorthLineGraph();
    }

    public void UpdateNetWorthGraphsPanel()
    {
        UpdateNetWorthBarGraph();
        UpdateNetWorthLineGraph();
    }

    public void PopulateNetWorthBarGraph()
    {
        networth_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues.Clear();
        networth_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointColors.Clear();
        networth_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().usePointColors = true;
        // Again sets one tick more than the number of companies; 4 companies give 5 ticks.
        networth_bar_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisNumTicks = company_manager_link.companies.Count + 1;
        networth_bar_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels.Clear();

        for (int i = 0; i < company_manager_link.companies.Count; i++)
        {
            // Bar height is the calculator's current net worth for company i. No date is passed,
            // unlike the profit and income bars.
            networth_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues.Add(
                new Vector2((float)i, financial_calculations_link.GetCompanysNetWorth(i))
                );

            networth_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointColors.Add(company_manager_link.companies[i].company_color);
            networth_bar_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels.Add(company_manager_link.companies[i].company_name);
        }
    }

    public void UpdateNetWorthBarGraph()
    {
        for (int i = 0; i < company_manager_link.companies.Count; i++)
        {
            // Overwrites each company's existing slot; the bar count must match the company count
            // set by PopulateNetWorthBarGraph.
            networth_bar_graph.GetComponent<WMG_Axis_Graph>().lineSeries[0].GetComponent<WMG_Series>().pointValues[i] =
                (new Vector2((float)i, financial_calculations_link.GetCompanysNetWorth(i)));
        }
    }

    public void PopulateNetWorthLineGraph()
    {
        // Deletes series from the end so the remaining indices stay valid during deletion.
        for (int g = (networth_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries.Count - 1); g >= 0; g--)
        {
            networth_line_graph.GetComponent<WMG_Axis_Graph>().deleteSeriesAt(g);
        }
        networth_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries.Clear();

        // Adds series in company order so that lineSeries[i] matches companies[i] for
        // UpdateNetWorthLineGraph.
        for (int i = 0; i < company_manager_link.companies.Count; i++)
        {
            int temp_series_num = networth_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries.Count;
            networth_line_graph.GetComponent<WMG_Axis_Graph>().addSeries();
            networth_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().seriesName = company_manager_link.companies[i].company_name;
            networth_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().pointValues.Clear();
            networth_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().lineColor = company_manager_link.companies[i].company_color;
            networth_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().pointColor = company_manager_link.companies[i].company_color;

            // Each point is the net_worth recorded for that month, plotted as stored with no
            // accumulation.
            for (int j = 0; j < company_manager_link.companies[i].financial_history.Count; j++)
            {
                networth_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[temp_series_num].GetComponent<WMG_Series>().pointValues.Add(
                    new Vector2((float)j, company_manager_link.companies[i].financial_history[j].net_worth)
                    );
            }

        }

        // Sizes the axis from company 0's history, so the company list must not be empty here.
        networth_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisMaxValue = company_manager_link.companies[0].financial_history.Count;
        networth_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisNumTicks = company_manager_link.companies[0].financial_history.Count + 1;

        int temp_current_year = 2050;

        for (int h = 0; h < networth_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels.Count; h++)
        {
            if (h == 0)
            {
                networth_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "" + temp_current_year;
            }
            else if ((h % 12) == 0)
            {
                temp_current_year++;
                networth_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "" + temp_current_year;
            }
            else
            {
                networth_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "";
            }
        }

        // Updates the legend to list the new series names and colours.
        networth_line_graph.GetComponent<WMG_Axis_Graph>().legend.updateLegend();
    }

    public void UpdateNetWorthLineGraph()
    {
        for (int i = 0; i < company_manager_link.companies.Count; i++)
        {
            for (int j = 0; j < company_manager_link.companies[i].financial_history.Count; j++)
            {
                // Adds only months beyond the series' current point count; earlier points are not
                // refreshed.
                if (networth_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[i].GetComponent<WMG_Series>().pointValues.Count <= j)
                {
                    networth_line_graph.GetComponent<WMG_Axis_Graph>().lineSeries[i].GetComponent<WMG_Series>().pointValues.Add(
                        new Vector2((float)j, company_manager_link.companies[i].financial_history[j].net_worth)
                        );
                }
            }

        }

        // Resets the axis length and year labels so they cover any newly appended months.
        networth_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisMaxValue = company_manager_link.companies[0].financial_history.Count;
        networth_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.AxisNumTicks = company_manager_link.companies[0].financial_history.Count + 1;

        int temp_current_year = 2050;

        for (int h = 0; h < networth_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels.Count; h++)
        {
            if (h == 0)
            {
                networth_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "" + temp_current_year;
            }
            else if ((h % 12) == 0)
            {
                temp_current_year++;
                networth_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "" + temp_current_year;
            }
            else
            {
                networth_line_graph.GetComponent<WMG_Axis_Graph>().xAxis.axisLabels[h] = "";
            }
        }
    }
}
