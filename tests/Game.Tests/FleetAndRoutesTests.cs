using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Ordering a ship, routes and flights, the fleet window.</summary>
	[Collection("host")]
	public class FleetAndRoutesTests
	{
		static Starship_Manager Ships => GameObject.Find("Simulation_Master").GetComponent<Starship_Manager>();
		static Flight_Manager Flights => GameObject.Find("Simulation_Master").GetComponent<Flight_Manager>();

		/// <summary>A Normal game with gates leased at Earth and Mars, Sol open and an Earth-Mars route.</summary>
		static GameHost StartWithRoute()
		{
			GameHost host = new GameHost();
			host.Start();
			foreach (string line in new[] {
				"click Canvas MenuScript.Single_Player_Button_Press",
				"click Canvas MenuScript.Predefined_New_Game_Button_Press",
				"click Canvas MenuScript.PredefinedNormalButtonPressed",
				"click Canvas MenuScript.PredefinedOptionsAcceptButtonPress",
				"click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton",
				"wait 2",
				"click Earth Spaceport_Gate_Interaction.OnMouseUpAsButton",
				"click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Accept",
				"click Mars Spaceport_Gate_Interaction.OnMouseUpAsButton",
				"click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Accept",
				"click Routes_Button Open_Window_Button.OpenWindow",
				"click routes_panel Routes_Window_Script.NewRouteButtonPressed",
				"click routes_panel Routes_Window_Script.NewRouteStopButtonPressed",
				"click Earth Planetoid_Interaction.OnMouseUpAsButton",
				"click routes_panel Routes_Window_Script.NewRouteStopButtonPressed",
				"click Mars Planetoid_Interaction.OnMouseUpAsButton" })
				host.Run(line);
			return host;
		}

		static float Cash(GameHost host) => float.Parse(host.Run("show company_cash_ui_text").Trim().TrimStart('$'), System.Globalization.CultureInfo.InvariantCulture);

		[Fact]
		public void OrderedShipIsPaidDeliveredWithNewsAndManagedInTheShipsWindow()
		{
			GameHost host = StartWithRoute();
			// the company's own taxi service on Earth shortens the turnaround of its ships landing there
			host.Run("click Earth/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton");
			host.Wait(2);
			host.Run("click Earth/surface_building_interaction[12] Surface_Building_Interaction.OnMouseUpAsButton");
			host.Run("click Build_Button_2 surface_building_build_button.BuildButtonPress");
			float before = Cash(host);
			host.Run("click Ships_Button Open_Window_Button.OpenWindow");
			host.Run("click purchase_new_ship_Button Open_Window_Button.OpenWindow");
			host.Run("click order_ship_type_selection_panel_0 OrderShip_TypePaneScript.SwitchShipType");
			host.Run("click Order_Ship_Panel OrderShipPanelScript.IncreaseRowCargoTypeQuantityByFive 5");
			host.Run("text dry_climate_controlled_slot_count_input 3");
			host.Run("click Order_Ship_Panel OrderShipPanelScript.ChangedRowCargoTypeQuantityViaInputBox 1");
			host.Run("click Order_Ship_Panel OrderShipPanelScript.DecreaseRowCargoTypeQuantity 1");
			Assert.Equal("3", host.Run("show empty_slot_count_text").Trim());
			Assert.Equal("Earth", host.Run("show manufacturing_planets_dropdown").Trim());
			host.Run("click Order_Ship_Panel OrderShipPanelScript.OrderShipButtonPressed");

			Assert.Equal(before - 38000f, Cash(host), 1);
			Starship ship = Ships.starships[0];
			Assert.Equal(Constants.ShipStatus.on_order, ship.ship_status);
			Assert.Equal(0, ship.flight_assigned_to);
			Assert.Equal(new[] { 2, 5 }, new[] { ship.cargo_slot_type_1_size, ship.seating_slot_type_5_size });
			Assert.Contains("ON ORDER", host.Run("show Ships_Window"));

			for (int i = 0; i < 4; i++) host.Run("click Simulation_Master Simulation_Master.GameSpeedIncreaseButtonClicked");
			for (int i = 0; i < 60 && ship.ship_status == Constants.ShipStatus.on_order; i++) host.Wait(1);
			host.Run("click news_panel NewsPanelScript.HistoryOpenButtonPress");
			Assert.Contains("Your new Moon Shuttle starship was delivered on Earth", host.Run("show news_panel"));
			host.Run("click news_panel NewsPanelScript.HistoryCloseButtonPress");

			// Details, start, rename (an empty name is ignored), duplicate, retire
			host.Run("click scroll_list_content_transform OwnedShipPane_Script.ClickedOwnedShipPane");
			string details = host.Run("show Ships_Window");
			Assert.Contains("Moon Shuttle", details);
			Assert.Contains("START", details);
			host.Run("click Ships_Window Ships_Window_Script.ShipStatusButtonPressed");
			Assert.NotEqual(Constants.ShipStatus.stopped, ship.ship_status);
			// stopped on its way back from Mars, it lands on Earth for 6 refit days × 0.85
			Simulation_Master sm = GameObject.Find("Simulation_Master").GetComponent<Simulation_Master>();
			for (int i = 0; i < 600 && !(ship.ship_status == Constants.ShipStatus.in_transit && ship.current_destination_planetoid == Globals.earth_celestial_object_id); i++) host.Wait(0.1f);
			host.Run("click Ships_Window Ships_Window_Script.ShipStatusButtonPressed");
			for (int i = 0; i < 3000 && ship.visibility_flag != Starship.starship_visible_flags.on_planet; i++) host.Wait(0.02f);
			Assert.Equal(Constants.ShipStatus.stopped, ship.ship_status);
			Assert.InRange(ship.unavailable_completion_date - sm.current_date, 1, 5);
			host.Run("click Ships_Window Ships_Window_Script.EditNameButtonPress");
			host.Run("text Edit_Ship_Name_InputField \"\"");
			host.Run("click Ships_Window Ships_Window_Script.EditNameButtonPress");
			Assert.Equal("Ship 1", ship.spaceship_name);
			host.Run("click Ships_Window Ships_Window_Script.EditNameButtonPress");
			host.Run("text Edit_Ship_Name_InputField Aurora");
			host.Run("click Ships_Window Ships_Window_Script.EditNameButtonPress");
			Assert.Contains("Aurora", host.Run("show scroll_list_content_transform"));

			float cash = Cash(host);
			int ships = Ships.starships.Count;
			host.Run("click Ships_Window Ships_Window_Script.OrderDuplicateShipButtonPress");
			Assert.Equal(ships + 1, Ships.starships.Count);
			Assert.Equal(cash - 38000f, Cash(host), 1);

			// "No Route" takes the ship off its route; picked again for the ship with no route, it changes nothing
			Assert.DoesNotContain("Exception:", Errors.During(() =>
			{
				for (int i = 0; i < 2; i++)
					foreach (string line in new[] { "click Ships_Window Ships_Window_Script.EditAssignedRouteButtonClicked", "click Route_Dropdown TMP_Dropdown.value 1", "click Ships_Window Ships_Window_Script.EditAssignedRouteButtonClicked" })
						host.Run(line);
			}));
			Assert.Equal(-5, ship.flight_assigned_to);
			Assert.DoesNotContain(ship.spaceship_id, Flights.flights[0].ships_assigned_to_this_flight);
			host.Run("click Ships_Window Ships_Window_Script.RetireShipButtonPress");
			Assert.True(Ships.starships[0].is_archived);
		}

		[Fact]
		public void RouteIsEditedAndAShipOnItFliesAndEarnsFares()
		{
			GameHost host = StartWithRoute();
			string route = host.Run("show routes_panel");
			Assert.Contains("Earth Mars Direct", route);
			Assert.Contains("2 Stops", route);

			host.Run("click routes_panel Routes_Window_Script.EditRouteNameButtonPressed");
			host.Run("text edit_route_name_inputfield_gameobject Red Line");
			host.Run("click routes_panel Routes_Window_Script.EditRouteNameButtonPressed");
			Assert.Equal("Red Line", Flights.flights[0].flight_name);

			// a cargo rule on the Mars stop (machinery: store all), saved when Earth is selected again
			host.Run("click route_stop_pane_for_stop_1 RouteStopScroolview_Pane_Script.RouteStopPaneClicked");
			host.Run("click routes_panel Routes_Window_Script.PopulateRouteStopCargoRuleInfo 5");
			host.Run("click Cargo_Delivery_Options_Dropdown TMP_Dropdown.value 4");
			host.Run("click route_stop_pane_for_stop_0 RouteStopScroolview_Pane_Script.RouteStopPaneClicked");
			Assert.Equal(Constants.cargo_delivery_rules.store_all, Flights.flights[0].planetoid_stops_for_this_flight[1].cargo_delivery_rules[5]);

			// an emptied ticket price keeps the stored price, and the next stop opens
			float coach_price = Flights.flights[0].planetoid_stops_for_this_flight[0].slot_ticket_prices_for_this_destination[7];
			host.Run("click routes_panel Routes_Window_Script.PopulateRouteStopCargoRuleInfo 7");
			host.Run("text ticket_price_text_input_field");
			host.Run("click route_stop_pane_for_stop_1 RouteStopScroolview_Pane_Script.RouteStopPaneClicked");
			Assert.Contains("1 - Mars", host.Run("show routes_panel"));
			Assert.Equal(coach_price, Flights.flights[0].planetoid_stops_for_this_flight[0].slot_ticket_prices_for_this_destination[7]);

			// an editor left open is saved to its own route when a second route is picked
			foreach (string line in new[] { "click routes_panel Routes_Window_Script.NewRouteButtonPressed", "click routes_panel Routes_Window_Script.NewRouteStopButtonPressed",
				"click Mars Planetoid_Interaction.OnMouseUpAsButton", "click routes_panel Routes_Window_Script.NewRouteStopButtonPressed", "click Earth Planetoid_Interaction.OnMouseUpAsButton",
				"click \"routes_scrollview_content_transform/routes_scrollview_pane_prefab(Clone)[0]\" Route_ScrollView_Pane_Script.Route_Pane_Clicked",
				"click route_stop_pane_for_stop_1 RouteStopScroolview_Pane_Script.RouteStopPaneClicked", "click routes_panel Routes_Window_Script.PopulateRouteStopCargoRuleInfo 4",
				"click Cargo_Delivery_Options_Dropdown TMP_Dropdown.value 4", "click \"routes_scrollview_content_transform/routes_scrollview_pane_prefab(Clone)[1]\" Route_ScrollView_Pane_Script.Route_Pane_Clicked",
				"click \"routes_scrollview_content_transform/routes_scrollview_pane_prefab(Clone)[0]\" Route_ScrollView_Pane_Script.Route_Pane_Clicked" })
				host.Run(line);
			Assert.Equal(Constants.cargo_delivery_rules.store_all, Flights.flights[0].planetoid_stops_for_this_flight[1].cargo_delivery_rules[4]);
			Assert.NotEqual(Constants.cargo_delivery_rules.store_all, Flights.flights[1].planetoid_stops_for_this_flight[1].cargo_delivery_rules[4]);

			// a Moon Shuttle with 5 seats on the route, delivered at top speed
			host.Run("click Ships_Button Open_Window_Button.OpenWindow");
			Simulation_Master sm = GameObject.Find("Simulation_Master").GetComponent<Simulation_Master>();
			sm.CompanyActionBuyShip(Globals.local_computer_company_id, 0, 0, 0, 0, 0, 5, 0, 0, sm.current_date, Globals.earth_celestial_object_id, 0, false);
			Starship ship = Ships.starships[0];
			for (int i = 0; i < 4; i++) host.Run("click Simulation_Master Simulation_Master.GameSpeedIncreaseButtonClicked");
			for (int i = 0; i < 60 && ship.ship_status == Constants.ShipStatus.on_order; i++) host.Wait(1);

			// with one stop left (the selected first one, Earth, deleted) the game will not start the ship
			host.Run("click routes_panel Routes_Window_Script.DeleteRouteStopButtonPressed");
			Assert.Contains("0 - Mars", host.Run("show routes_panel"));
			host.Run("click scroll_list_content_transform OwnedShipPane_Script.ClickedOwnedShipPane");
			host.Run("click Ships_Window Ships_Window_Script.ShipStatusButtonPressed");
			Assert.Contains("There are not at least two stops", host.Run("show Spaceport_Gate_UIPanel"));
			host.Run("click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Cancel");

			host.Run("click routes_panel Routes_Window_Script.NewRouteStopButtonPressed");
			host.Run("click Earth Planetoid_Interaction.OnMouseUpAsButton");
			host.Run("click Ships_Window Ships_Window_Script.ShipStatusButtonPressed");
			var ledger = GameObject.Find("Simulation_Master").GetComponent<Simulation_Master>().company_manager_link.companies[Globals.local_computer_company_id].company_ledger;
			float Fares() => ledger.Where(e => e.entry_reason == Constants.money_exchanged_reason.fares).Sum(e => e.credit_debit_value);
			for (int i = 0; i < 90 && Fares() == 0; i++) host.Wait(1);
			Assert.True(Fares() > 0);

			// the fares of the delivery appear in the finance summary's fares line
			host.Run("click Finances_Button Open_Window_Button.OpenWindow");
			Assert.Equal("$" + Fares().ToString("n2"), host.Run("show total_fare_collected_text").Trim());

			host.Run("click routes_panel Routes_Window_Script.DeleteRouteButtonPressed");
			Assert.True(Flights.flights[0].flight_is_archived);
		}
	}
}
