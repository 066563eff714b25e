using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("host")]
	public class AIHazardsAndViewsTests
	{
		[Fact]
		public void GalaxySystemPlanetViewsHoverKeysAndInGameMenu()
		{
			GameHost host = NewGame("PredefinedNormalButtonPressed");
			Simulation_Master sim = GameObject.Find("Simulation_Master").GetComponent<Simulation_Master>();
			Planetoid earth = GameHost.Find("Earth").GetComponent<Planetoid>();

			host.Run("hover Sol/star_interaction_handle");
			string star = host.Run("show StarHoverDetails");
			Assert.Contains("Sol", star);
			Assert.Contains("Spaceports: 3", star);
			host.Run("click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton");
			host.Wait(2);
			Assert.True(sim.is_system_view_active);
			Assert.Equal(GameHost.Find("Sol").GetComponent<Star>().celestial_object_id, sim.currently_focused_system_star_celestial_object_id);
			Assert.True(earth.orbit_line_link.active);
			host.Run("key O");
			Assert.False(earth.orbit_line_link.active);
			host.Run("key O");
			Assert.True(earth.orbit_line_link.active);

			host.Run("hover Earth/planetoid_interaction_handle");
			Assert.Contains("<color=green>Spaceport</color>", host.Run("show StarHoverDetails"));
			host.Run("hover");
			Assert.Equal("", host.Run("show StarHoverDetails"));
			host.Run("click Earth/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton");
			host.Wait(2);
			Assert.True(sim.is_planet_view_active);
			Assert.Equal(earth.celestial_object_id, sim.currently_focused_planetoid_celestial_object_id);
			host.Run("hover Earth/Gate0_icon");
			Assert.Contains("Owner: <b>NO OWNER</b>", host.Run("show GateHoverDetails"));
			host.Run("hover Earth/surface_building_interaction");
			Assert.Contains("Owner: <color=#ffffffff>Local Government</color>", host.Run("show GateHoverDetails"));
			host.Run("hover");

			host.Run("key Mouse1");
			host.Wait(2);
			Assert.True(sim.is_system_view_active && !sim.is_planet_view_active);
			host.Run("key Escape");
			host.Wait(2);
			Assert.False(sim.is_system_view_active);
			Assert.Equal(-5, sim.currently_focused_system_star_celestial_object_id);

			// Back in the galaxy view, every star opens again by a click on its handle, more than once.
			string other = sim.celestial_object_link.celestial_objects.First(c => c.celestial_object_type == Constants.Celestial_Object_Type.star && c.name != "Sol").name;
			foreach (string name in new[] { "Sol", other, "Sol", other })
			{
				host.Run("click \"" + name + "/star_interaction_handle\" Star_Interaction.OnMouseUpAsButton");
				host.Wait(2);
				Assert.Equal(GameHost.Find(name).GetComponent<Star>().celestial_object_id, sim.currently_focused_system_star_celestial_object_id);
				host.Run("key Mouse1");
				host.Wait(2);
			}

			host.Run("key Escape");
			Assert.Contains("Resume", host.Run("show InGame_Menu"));
			Assert.Equal(0f, Time.timeScale);
			host.Run("click InGame_Menu InGame_Menu_Script.ResumeGameButtonPress");
			Assert.Equal("", host.Run("show InGame_Menu"));
			Assert.True(Time.timeScale > 0f);
			host.Run("key Space");
			Assert.True(sim.game_is_paused);
			// the menu closed by its key or by Resume leaves a paused game paused
			host.Run("key Escape");
			host.Run("key Escape");
			Assert.Equal(0f, Time.timeScale);
			host.Run("key Escape");
			host.Run("click InGame_Menu InGame_Menu_Script.ResumeGameButtonPress");
			Assert.Equal(0f, Time.timeScale);
			host.Run("key I");
			Assert.Equal("", host.Run("show HUD"));
			host.Run("key I");
			host.Run("key Escape");
			host.Run("click InGame_Menu InGame_Menu_Script.OptionsButtonPress");
			Assert.True(GameHost.Find("OptionsMenu").activeSelf);
			host.Run("click OptionsMenu MenuScript.Options_Back_Button_Press");
			host.Run("click Menu_Button Open_Window_Button.OpenMenuWindow");
			host.Run("click InGame_Menu InGame_Menu_Script.LeaveGameButtonPress");
			host.Wait(1);
			Assert.Contains("Single Player", host.Run("show Main_Menu"));
		}

		static GameHost NewGame(string difficulty)
		{
			GameHost host = new GameHost { frame_seconds = 0.05f };
			host.Start();
			host.Run("click Canvas MenuScript.Single_Player_Button_Press");
			host.Run("click Canvas MenuScript.Predefined_New_Game_Button_Press");
			host.Run("click Canvas MenuScript." + difficulty);
			host.Run("click Canvas MenuScript.PredefinedOptionsAcceptButtonPress");
			host.Wait(1);
			return host;
		}

		[Fact]
		public void AICompanyBuysShipsLeasesGatesAndFliesRoutes()
		{
			GameHost host = NewGame("PredefinedUnfairButtonPressed");
			for (int i = 0; i < 3; i++) host.Run("click Simulation_Master Simulation_Master.GameSpeedIncreaseButtonClicked");
			Simulation_Master sim = GameObject.Find("Simulation_Master").GetComponent<Simulation_Master>();
			AI ai = sim.ai_manager_link.ai_list[0];
			Company company = sim.company_manager_link.companies[ai.company_id];
			Assert.Equal(Constants.Difficulty.difficulty_unfair, ai.difficulty);
			float cash = company.cash;
			host.Wait(50);

			Assert.True(sim.starship_manager_link.starships.Count(s => s.owning_company == ai.company_id) >= 2);
			Assert.Contains(sim.flight_manager_link.flights, f => f.owning_company_id == ai.company_id && f.planetoid_stops_for_this_flight.Count >= 2 && f.ships_assigned_to_this_flight.Count > 0);
			Assert.NotEmpty(ai.bases);
			Assert.Contains(company.company_ledger, l => l.entry_reason == Constants.money_exchanged_reason.ship_purchase);
			Assert.Contains(company.company_ledger, l => l.entry_reason == Constants.money_exchanged_reason.gate_initial_cost);
			Assert.True(company.cash < cash - 100000f);
		}

		[Fact]
		public void BreakdownBringsARepairShipAndPiratesAttackAndLeave()
		{
			GameHost host = NewGame("PredefinedUnfairButtonPressed");
			for (int i = 0; i < 3; i++) host.Run("click Simulation_Master Simulation_Master.GameSpeedIncreaseButtonClicked");
			Starship_Manager sm = GameObject.Find("Simulation_Master").GetComponent<Simulation_Master>().starship_manager_link;
			for (int t = 0; t < 20 && !sm.starships.Any(s => s.ship_status == Constants.ShipStatus.in_transit); t++) host.Wait(5);
			host.Run("click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton");
			host.Wait(2);

			Starship ship = sm.starships.First(s => s.ship_status == Constants.ShipStatus.in_transit);
			Surface_Building shed = GameHost.Find("Earth").GetComponent<Planetoid>().surface_buildings[0];
			shed.owning_company = ship.owning_company;
			shed.surface_building_type = Constants.surface_building_type.maintenance_shed_large;
			sm.ShipBrokeDownMidFlight(ship.spaceship_id);
			Assert.Single(sm.active_utility_ships);
			Assert.NotEmpty(Object.FindObjectsOfType<UtilityShipScript>());
			// The repair ship's flight there and back plus 6 days of repairs take about 13 s at this speed.
			for (int t = 0; t < 20 && ship.ship_status != Constants.ShipStatus.in_transit; t++) host.Wait(1);
			Assert.Equal(Constants.ShipStatus.in_transit, ship.ship_status);
			Assert.Empty(sm.active_utility_ships);
			Assert.NotEmpty(Object.FindObjectsOfType<security_ship_script>());

			// Pirates strike unguarded ships only: the next day's guard check marks the flying ship unguarded.
			for (int t = 0; t < 5 && ship.ship_is_currently_guarded; t++) host.Wait(1);
			Assert.False(ship.ship_is_currently_guarded);
			// Paused, no day's roll can end the assault before its pirate ships are seen.
			host.Run("click Simulation_Master Simulation_Master.PauseButtonClicked");
			sm.StartPirateAssaultOnShip(ship.spaceship_id, ship.inside_which_star_system);
			Assert.True(ship.pirate_icon.activeSelf);
			host.Wait(1);
			Assert.NotEmpty(Object.FindObjectsOfType<individual_pirate_ship>());
			Assert.Single(sm.active_pirate_assaults);
			// The company's mass driver on Earth guards the ship from the next day on, which wards the pirates off.
			shed.surface_building_type = Constants.surface_building_type.security_large;
			host.Run("click Simulation_Master Simulation_Master.PauseButtonClicked");
			for (int t = 0; t < 5 && sm.active_pirate_assaults.Count > 0; t++) host.Wait(1);
			Assert.True(ship.ship_is_currently_guarded);
			Assert.Empty(sm.active_pirate_assaults);
			Assert.Empty(Object.FindObjectsOfType<individual_pirate_ship>());

			// A ship the pirates destroy is archived in flight: it wears no further and cannot break down.
			sm.DestroyStarshipMidFlight(ship.spaceship_id);
			float disrepair = ship.disrepair_percentage;
			host.Wait(3);
			Assert.Equal(disrepair, ship.disrepair_percentage);
		}
	}
}
