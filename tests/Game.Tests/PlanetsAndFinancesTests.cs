using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Gates and spaceports, surface buildings, finances, reports and news, in an Easy predefined game.</summary>
	[Collection("host")]
	public class PlanetsAndFinancesTests
	{
		static GameHost StartEasyGame()
		{
			GameHost host = new GameHost();
			host.Start();
			host.Run("click Canvas MenuScript.Single_Player_Button_Press");
			host.Run("click Canvas MenuScript.Predefined_New_Game_Button_Press");
			host.Run("click Canvas MenuScript.PredefinedEasyButtonPressed");
			host.Run("click Canvas MenuScript.PredefinedOptionsAcceptButtonPress");
			host.Wait(1);
			return host;
		}

		static Company Local => Globals.simulation_master.GetComponent<Company_Manager>().companies[Globals.local_computer_company_id];

		[Fact]
		public void LeaseAndCancelAGateUpgradeASpaceportAndColonizeAPlanet()
		{
			GameHost host = StartEasyGame();
			host.Run("click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton");
			host.Wait(2);
			host.Run("click Mars/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton");
			host.Wait(0.1f);
			Assert.Contains("Small Spaceport (3)", host.Run("show Planet_UI_Panel"));

			Spaceport_Gate gate = GameHost.Find("Mars/Gate0").GetComponent<Spaceport_Gate>();
			float cost = gate.spaceport_link.gate_initial_buy_cost[0];
			host.Run("click Mars/Gate0_icon Spaceport_Gate_Interaction.OnMouseUpAsButton");
			Assert.Contains("Are you sure you want to lease this gate for $" + cost.ToString("n2"), host.Run("show Spaceport_Gate_UIPanel"));
			host.Run("click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Accept");
			Assert.Equal(0, gate.owning_company);
			Assert.Contains("$" + (350000f - cost).ToString("n2"), host.Run("show HUD"));

			host.Run("click Mars/Gate0_icon Spaceport_Gate_Interaction.OnMouseUpAsButton");
			Assert.Contains("cancel the lease", host.Run("show Spaceport_Gate_UIPanel"));
			host.Run("click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Accept");
			Assert.Equal(-5, gate.owning_company);

			host.Run("click Planet_UI_Panel PlanetUIPanelScript.UpgradeSpaceportButtonPressed");
			Assert.Contains("upgrade the spaceport on Mars for $45,000.00?", host.Run("show Colonize_Confirm_Panel"));
			host.Run("click Colonize_Confirm_Panel Colonize_Confirm_Panel_UI_Script.Accept");
			Assert.Contains("Spaceport (4)", host.Run("show Planet_UI_Panel"));
			Assert.Equal(-45000f, Local.company_ledger.Last().credit_debit_value);
			Assert.Contains("has been upgraded", host.Run("show news_panel"));

			host.Run("key Mouse1");
			host.Wait(2);
			host.Run("click Earth/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton");
			host.Wait(0.1f);
			Assert.Contains("Interplanetary Hub (8)", host.Run("show Planet_UI_Panel"));
			Assert.False(GameObject.Find("Planet_UI_Panel").GetComponent<PlanetUIPanelScript>().upgrade_spaceport_button.activeSelf);
			host.Run("key Mouse1");
			host.Wait(2);
			host.Run("click Io/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton");
			host.Wait(0.1f);
			host.Run("click Planet_UI_Panel PlanetUIPanelScript.ColonizePlanetButtonPressed");
			Assert.Contains("colonize Io for $300,000.00?", host.Run("show Colonize_Confirm_Panel"));
			host.Run("click Colonize_Confirm_Panel Colonize_Confirm_Panel_UI_Script.Accept");
			Assert.Contains("Landing Pad (1)", host.Run("show Planet_UI_Panel"));

			host.Run("key Mouse1");
			host.Wait(2);
			host.Run("click Europa/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton");
			host.Wait(0.1f);
			host.Run("click Planet_UI_Panel PlanetUIPanelScript.ColonizePlanetButtonPressed");
			host.Run("click Colonize_Confirm_Panel Colonize_Confirm_Panel_UI_Script.Accept");
			Assert.Contains("You do not have enough money to colonize.", host.Run("show Spaceport_Gate_UIPanel"));
			Assert.Equal(-5, GameHost.Find("Europa").GetComponent<Planetoid>().spaceport_id);
		}

		[Fact]
		public void BuildUpgradeSellAndDemolishSurfaceBuildingsWhoseEffectsApplyLater()
		{
			GameHost host = StartEasyGame();
			host.Run("click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton");
			host.Wait(2);
			host.Run("click Mars/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton");
			host.Wait(0.1f);
			Planetoid mars = GameHost.Find("Mars").GetComponent<Planetoid>();
			host.Run("click Mars/surface_building_interaction[0] Surface_Building_Interaction.OnMouseUpAsButton");
			string panel = host.Run("show Planet_UI_Panel");
			Assert.Contains("Build Local Office\n$40,000.00", panel);
			Assert.Contains("Subsidize Dilithium Fuel Refinery\n$400,000.00", panel);
			host.Run("click Build_Button_5 surface_building_build_button.BuildButtonPress");
			Assert.Contains("You don't have enough money to build this", host.Run("show Spaceport_Gate_UIPanel"));
			host.Run("click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Cancel");

			host.Run("click Build_Button_0 surface_building_build_button.BuildButtonPress");
			host.Run("click Build_Button_1 surface_building_build_button.BuildButtonPress");
			Assert.Equal(Constants.surface_building_type.office_medium, mars.surface_buildings[0].surface_building_type);
			Assert.Contains("Sell to local authorities\n+$22,500.00", host.Run("show Planet_UI_Panel"));
			host.Run("click Build_Button_8 surface_building_build_button.BuildButtonPress");
			Assert.Equal(-5, mars.surface_buildings[0].owning_company);
			Assert.Contains("$282,500.00", host.Run("show HUD"));

			host.Run("click Mars/surface_building_interaction[1] Surface_Building_Interaction.OnMouseUpAsButton");
			host.Run("click Build_Button_3 surface_building_build_button.BuildButtonPress");
			Assert.Equal(Constants.surface_building_type.security_small, mars.surface_buildings[1].surface_building_type);
			host.frame_seconds = 0.1f;
			for (int i = 0; i < 3; i++) host.Run("click Simulation_Master Simulation_Master.GameSpeedIncreaseButtonClicked");
			host.Wait(6);
			Star sol = GameHost.Find("Sol").GetComponent<Star>();
			float with_building = sol.system_security_level;
			host.Run("click Mars/surface_building_interaction[1] Surface_Building_Interaction.OnMouseUpAsButton");
			host.Run("click Build_Button_0 surface_building_build_button.BuildButtonPress");
			Assert.Equal(Constants.surface_building_type.empty, mars.surface_buildings[1].surface_building_type);
			host.Wait(6);
			Assert.Equal(with_building - Constants.SMALL_SECURITY_SYSTEM_SECURITY_INCREASE * Constants.EARTH_SYSTEM_SECURITY_RATING_INCREASE, sol.system_security_level, 3);
		}

		[Fact]
		public void LoansBondsAndPayoffThenDefaultWarningAndBankruptcyEndTheGame()
		{
			GameHost host = StartEasyGame();
			host.Run("click Finances_Button Open_Window_Button.OpenWindow");
			Assert.Contains("Financial Summary (30 Days)", host.Run("show finances_panel"));
			host.Run("click finances_panel Finances_Screen_Script.ChangeFinancialSummaryToDifferentDays 90");
			Assert.Contains("Financial Summary (90 Days)", host.Run("show finances_panel"));
			host.Run("click finances_panel Finances_Screen_Script.EnableLoansAndBondsScreen");
			Assert.Contains("Credit Rating\nC", host.Run("show loans_and_bonds_screen"));
			host.Run("click new_loan_amount_slider Slider.value 500000");
			host.Run("click finances_panel Finances_Screen_Script.ChangeNewLoanAmountSlider");
			Assert.Contains("New Loan\n$70,000.00\n2 Months", host.Run("show loans_and_bonds_screen"));
			float rating = Local.credit_rating;
			host.Run("click finances_panel Finances_Screen_Script.TakeNewLoanButtonPressed");
			host.Run("click finances_panel Finances_Screen_Script.IssueNewBondsButtonPressed");
			string loans = host.Run("show loans_and_bonds_screen");
			Assert.Contains("Total Debt\n$71,000.00", loans);
			Assert.Contains("Bonds\n$1,000.00\n48 Months", loans);
			host.Run("click active_loan_content_gameobject/loan_item_pane(Clone)[0] Loan_Item_Pane_Script.SelectLoanPane");
			host.Run("click finances_panel Finances_Screen_Script.LoanPayoffButtonPressed");
			Assert.Contains("Total Debt\n$1,000.00", host.Run("show loans_and_bonds_screen"));
			host.Run("click new_loan_amount_slider Slider.value 70000");
			host.Run("click finances_panel Finances_Screen_Script.ChangeNewLoanAmountSlider");
			host.Run("click finances_panel Finances_Screen_Script.TakeNewLoanButtonPressed");
			Assert.Equal(421000f, Local.cash, 0);

			host.Run("click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton");
			host.Wait(2);
			host.Run("click Io/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton");
			host.Run("click Planet_UI_Panel PlanetUIPanelScript.ColonizePlanetButtonPressed");
			host.Run("click Colonize_Confirm_Panel Colonize_Confirm_Panel_UI_Script.Accept");
			host.Run("key Mouse1");
			host.Wait(2);
			host.Run("click Mars/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton");
			host.Run("click Mars/surface_building_interaction[0] Surface_Building_Interaction.OnMouseUpAsButton");
			host.Run("click Build_Button_0 surface_building_build_button.BuildButtonPress");
			host.Run("click Build_Button_1 surface_building_build_button.BuildButtonPress");
			Assert.Contains("$31,000.00", host.Run("show HUD"));

			host.frame_seconds = 0.1f;
			for (int i = 0; i < 3; i++) host.Run("click Simulation_Master Simulation_Master.GameSpeedIncreaseButtonClicked");
			host.Wait(24);
			Assert.True(Local.cash < 0);
			Assert.True(Local.credit_rating < rating);
			Assert.Contains("Your cash is negative!", host.Run("show Spaceport_Gate_UIPanel"));
			host.Run("click news_panel NewsPanelScript.HistoryOpenButtonPress");
			Assert.Contains("return to positive cash or your company will be liquidated", host.Run("show news_panel"));
			Assert.Equal("", host.Run("show LeaderBoard_panel"));
			host.Wait(24);
			string board = host.Run("show LeaderBoard_panel");
			Assert.Contains("Game Over", board);
			Assert.Contains(Local.company_name, board);
			Assert.True(Local.is_eliminated);

			// The history's loan score weighs every month's fall of the balance (120,000 and 90,000) against every rise (100,000 and 10,000).
			Local.financial_history = new[] { 200000f, 300000f, 180000f, 190000f, 100000f }.Select(b => new Company.class_financial_history { outstanding_loan_balance = b }).ToList();
			Assert.Equal(210000f / 110000f - 1, Local.ScoreFinancialPerformanceAverageLoanAmountChange(24), 3);
		}

		static WMG_Series Series(string graph, int i) => GameHost.Find(graph).GetComponent<WMG_Axis_Graph>().lineSeries[i].GetComponent<WMG_Series>();

		[Fact]
		public void ReportsGraphsShowProfitIncomeAndNetWorthOfEveryCompany()
		{
			GameHost host = StartEasyGame();
			host.frame_seconds = 0.1f;
			for (int i = 0; i < 3; i++) host.Run("click Simulation_Master Simulation_Master.GameSpeedIncreaseButtonClicked");
			host.Wait(25);
			Financial_Calculations_Script calc = Globals.simulation_master.GetComponent<Financial_Calculations_Script>();
			var companies = Globals.simulation_master.GetComponent<Company_Manager>().companies;
			int today = Globals.simulation_master.GetComponent<Simulation_Master>().current_date;

			host.Run("click Reports_Button Open_Window_Button.OpenWindow");
			Assert.Contains("Operating Profits", host.Run("show reports_panel"));
			Assert.Equal(companies.Count, Series("profit_bar_graph", 0).pointValues.Count);
			Assert.Equal(calc.GetTotalProfitsForCompanyForPeriod(1, today), Series("profit_bar_graph", 0).pointValues[1].y);
			Assert.Equal(companies.Select(c => c.company_name), GameHost.Find("profit_line_graph").GetComponent<WMG_Axis_Graph>().lineSeries.Select(g => g.GetComponent<WMG_Series>().seriesName));
			WMG_Axis axis = GameHost.Find("profit_line_graph").GetComponent<WMG_Axis_Graph>().xAxis;
			Assert.Equal(companies[0].financial_history.Count + 1, axis.axisLabels.Count);
			Assert.Equal("2050", axis.axisLabels[0]);

			host.Run("click reports_panel Reports_Panel_Script.EnableIncomeGraphsPanel");
			Assert.Contains("Income", host.Run("show reports_panel"));
			Assert.Equal(companies.Count, Series("income_bar_graph", 0).pointValues.Count);

			host.Run("click reports_panel Reports_Panel_Script.EnableNetWorthGraphsPanel");
			Assert.Contains("Net Worth", host.Run("show reports_panel"));
			Assert.Equal(calc.GetCompanysNetWorth(0), Series("networth_bar_graph", 0).pointValues[0].y);
			Assert.Equal(companies[0].financial_history.Last().net_worth, Series("networth_line_graph", 0).pointValues.Last().y);
		}
	}
}
