using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>An Interstellar Clipper fuelled by the dilithium chain flies from Earth to another system and earns its fares.</summary>
	[Collection("host")]
	public class InterstellarFlightTests
	{
		static Simulation_Master SM => GameObject.Find("Simulation_Master").GetComponent<Simulation_Master>();

		[Fact]
		public void AClipperFuelledFromEarthsRefineryCrossesToTheNewColonyAndEarnsFares()
		{
			GameHost host = new GameHost();
			host.Start();
			void Run(params string[] lines) { foreach (string line in lines) host.Run(line); }
			try
			{
				Run("click Canvas MenuScript.Single_Player_Button_Press", "click Canvas MenuScript.Custom_Game_Button_Press",
					"click GalaxySizeSlider Slider.value 10000", "click StarsSlider Slider.value 20",
					"click CashSlider Slider.value 1000000", "click LoanSlider Slider.value 500000",
					"click random_system_toggle Toggle.isOn false",
					"click Custom_Select_Button CustomGameButtonScript.Custom_Select_Button_Press", "click Canvas MenuScript.Lobby_Start_Game_Button",
					// a colony on Titan and a dilithium crystal mine there, subsidised; a gate at Earth
					"click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton", "wait 2",
					"click Titan/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton", "wait 0.2",
					"click Planet_UI_Panel PlanetUIPanelScript.ColonizePlanetButtonPressed", "click Colonize_Confirm_Panel Colonize_Confirm_Panel_UI_Script.Accept",
					// the new colony's building plots show once the planet is opened again
					"key Mouse1", "wait 2", "click Titan/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton", "wait 0.2",
					"click Titan/surface_building_interaction[0] Surface_Building_Interaction.OnMouseUpAsButton",
					"click Build_Button_6 surface_building_build_button.BuildButtonPress", "key Mouse1", "wait 2",
					"click Earth Spaceport_Gate_Interaction.OnMouseUpAsButton", "click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Accept");
				for (int i = 0; i < 4; i++) host.Run("click Simulation_Master Simulation_Master.GameSpeedIncreaseButtonClicked");
				Celestial_Object_Manager com = SM.celestial_object_link;
				Planetoid earth = com.celestial_objects[Globals.earth_celestial_object_id].GetComponent<Planetoid>();
				Assert.Contains(com.celestial_objects[Globals.titan_celestial_object_id].GetComponent<Planetoid>().surface_buildings, b => b.surface_building_type == Constants.surface_building_type.dilithium_crystal_mine_small);

				// with a crystal mine in Sol, Earth's local authority builds a fuel refinery on day 59
				for (int i = 0; i < 200 && SM.current_date < 60; i++) host.Wait(1);
				Assert.Contains(earth.surface_buildings, b => b.surface_building_type == Constants.surface_building_type.small_dilithium_fuel_refinery);
				// shortcut: the months until the Clipper goes on sale pass at once, and Titan's crystals are at Earth
				// as a freighter on a Titan - Earth route (crystals: deliver all) brings them; Earth refines them weekly
				SM.current_date = 358;
				earth.dilithium_crystal_storage += 60;
				for (int i = 0; i < 20 && SM.current_date < 361; i++) host.Wait(1);

				// the game founds its first colony in another system when the Clipper goes on sale
				Planetoid colony = com.celestial_objects.Select(c => c.GetComponent<Planetoid>())
					.First(p => p != null && p.spaceport_id != -5 && p.transform.parent != earth.transform.parent);
				string name = "\"" + colony.name + "\"";
				string open_star = "click \"" + colony.transform.parent.name + "/star_interaction_handle\" Star_Interaction.OnMouseUpAsButton";
				// back out of Sol to the galaxy view, open the colony's system and the colony
				Run("key Mouse1", "wait 2", open_star, "wait 2", "click \"" + colony.name + "/planetoid_interaction_handle\" Planetoid_Interaction.OnMouseUpAsButton", "wait 0.2");
				for (int i = 0; i < 7 && SM.spaceport_manager_link.spaceports[colony.spaceport_id].spaceport_type < 5; i++)
					Run("click Planet_UI_Panel PlanetUIPanelScript.UpgradeSpaceportButtonPressed", "click Colonize_Confirm_Panel Colonize_Confirm_Panel_UI_Script.Accept");
				Assert.Contains("Regional Spaceport", host.Run("show Planet_UI_Panel"));
				Run("click " + name + " Spaceport_Gate_Interaction.OnMouseUpAsButton", "click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Accept",
					"click Routes_Button Open_Window_Button.OpenWindow", "click routes_panel Routes_Window_Script.NewRouteButtonPressed",
					"key Mouse1", "wait 2", "key Mouse1", "wait 2", "click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton", "wait 2",
					"click routes_panel Routes_Window_Script.NewRouteStopButtonPressed", "click Earth Planetoid_Interaction.OnMouseUpAsButton",
					"key Mouse1", "wait 2", open_star, "wait 2",
					"click routes_panel Routes_Window_Script.NewRouteStopButtonPressed", "click " + name + " Planetoid_Interaction.OnMouseUpAsButton",
					// an Interstellar Clipper with 10 coach, 5 business and 5 first class seats on that route, launched when delivered
					"click Ships_Button Open_Window_Button.OpenWindow", "click purchase_new_ship_Button Open_Window_Button.OpenWindow",
					"click order_ship_type_selection_panel_7 OrderShip_TypePaneScript.SwitchShipType",
					"click Order_Ship_Panel OrderShipPanelScript.IncreaseRowCargoTypeQuantityByFive 5", "click Order_Ship_Panel OrderShipPanelScript.IncreaseRowCargoTypeQuantityByFive 5",
					"click Order_Ship_Panel OrderShipPanelScript.IncreaseRowCargoTypeQuantityByFive 6", "click Order_Ship_Panel OrderShipPanelScript.IncreaseRowCargoTypeQuantityByFive 7",
					"click Order_Ship_Panel OrderShipPanelScript.OrderShipButtonPressed");
				Starship clipper = SM.starship_manager_link.starships.Single(s => s.owning_company == Globals.local_computer_company_id);
				string pane = "owned_ship_pane_" + clipper.spaceship_id;
				Run("click " + pane + " OwnedShipPane_Script.ClickedOwnedShipPane", "click Ships_Window Ships_Window_Script.ShipStatusButtonPressed");
				Assert.Equal(7, clipper.spaceship_type);
				Assert.Equal(Constants.ShipStatus.on_order_launch_immediately, clipper.ship_status);

				// it takes on Earth's refined fuel, leaves Sol, crosses interstellar space and lands on the colony
				bool crossed = false;
				for (int i = 0; i < 1500 && clipper.current_origin_planetoid != colony.celestial_object_id; i++)
				{
					host.Wait(0.5f);
					crossed |= clipper.interstellar_leg_progress == Starship.starship_interstellar_flight_progress.in_interstellar_space;
				}
				Assert.True(crossed);
				Assert.Equal(colony.celestial_object_id, clipper.current_origin_planetoid);
				Assert.True(clipper.dilithium_fuel_loaded > 0);
				var ledger = SM.company_manager_link.companies[Globals.local_computer_company_id].company_ledger;
				float fares = ledger.Where(e => e.entry_reason == Constants.money_exchanged_reason.fares && e.associated_starship_id == clipper.spaceship_id).Sum(e => e.credit_debit_value);
				Assert.True(fares > 0);
				Run("click Ships_Button Open_Window_Button.OpenWindow", "click " + pane + " OwnedShipPane_Script.ClickedOwnedShipPane");
				string shown = host.Run("show Ships_Window");
				Assert.Contains(colony.name, shown);
				Assert.Contains(fares.ToString("n2"), shown);
			}
			finally
			{
				// the game keeps the last custom settings in UserSettings (this run's folder): put back the defaults
				host.Start();
				Run("click Canvas MenuScript.Single_Player_Button_Press", "click Canvas MenuScript.Custom_Game_Button_Press",
					"click GalaxySizeSlider Slider.value 25000", "click StarsSlider Slider.value 35",
					"click CashSlider Slider.value 300000", "click LoanSlider Slider.value 0", "click random_system_toggle Toggle.isOn true",
					"click Custom_Select_Button CustomGameButtonScript.Custom_Select_Button_Press");
			}
		}
	}
}
