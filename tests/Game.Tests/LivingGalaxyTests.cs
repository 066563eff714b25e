using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The living galaxy (Celestial_Object_Manager, Passenger_Manager, Conditions_And_Subsidies_Script).</summary>
	[Collection("host")]
	public class LivingGalaxyTests
	{
		static Simulation_Master SM => GameObject.Find("Simulation_Master").GetComponent<Simulation_Master>();
		static Planetoid Planet(int id) => SM.celestial_object_link.celestial_objects[id].GetComponent<Planetoid>();
		static int ActivePassengers => SM.passenger_manager_link.passengers.Count(p => p.passenger_is_active);

		/// <summary>
		/// Extra host lines run after the four menu clicks that start a normal predefined game.
		/// </summary>
		static GameHost StartNormalGame(params string[] more)
		{
			GameHost host = new GameHost();
			host.Start();
			foreach (string line in new[] {
				"click Canvas MenuScript.Single_Player_Button_Press",
				"click Canvas MenuScript.Predefined_New_Game_Button_Press",
				"click Canvas MenuScript.PredefinedNormalButtonPressed",
				"click Canvas MenuScript.PredefinedOptionsAcceptButtonPress" }.Concat(more))
				host.Run(line);
			return host;
		}

		static string Line(string panel, string start) => panel.Split('\n').First(l => l.StartsWith(start));

		[Fact]
		public void AWeekOnTheFastestSpeedChangesPlanetsPassengersAndPrices()
		{
			GameHost host = StartNormalGame("click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton", "wait 2", "click Mars/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton");
			host.Wait(0.2f);
			string before = host.Run("show Planet_UI_Panel");
			Planetoid mars = Planet(Globals.mars_celestial_object_id);
			float food_demand = mars.food_demand_supply, water = mars.water_storage;
			int passengers = ActivePassengers;

			// Three speed increases reach the fastest speed; six seconds there move current_date
			// to between 7 and 9, about a week.
			for (int i = 0; i < 3; i++) host.Run("click Simulation_Master Simulation_Master.GameSpeedIncreaseButtonClicked");
			host.Wait(6);
			Assert.InRange(SM.current_date, 7, 9);
			string after = host.Run("show Planet_UI_Panel");
			Assert.NotEqual(Line(before, "Population: "), Line(after, "Population: "));
			// The water figure, formatted with "n", must be on the panel before and gone after,
			// which shows the panel refreshed.
			Assert.Contains(water.ToString("n"), before);
			Assert.DoesNotContain(water.ToString("n"), after);
			Assert.True(mars.water_storage < water && mars.food_demand_supply > food_demand);
			Assert.True(ActivePassengers > passengers);
			// galactic prices follow the galaxy's need, inside their bounds, not pinned to one
			Assert.True(Globals.cargo_food_galactic_price_multiplier > 0.75f && Globals.cargo_food_galactic_price_multiplier < 1.3f);
		}

		[Fact]
		public void FamineKillsAndDrivesRefugeesAndAColonyGetsASpaceportPeopleAndGrows()
		{
			GameHost host = StartNormalGame();
			Celestial_Object_Manager com = SM.celestial_object_link;
			Planetoid luna = Planet(Globals.moon_celestial_object_id);
			// Empty food stores plus one weekly update bring famine: deaths, refugees and a food
			// demand above the zero-demand storage level.
			luna.food_storage = 0;
			long people = luna.population;
			com.UpdateAllWeeklyPlanetoidVariables();
			Assert.True(luna.population < people && luna.refugee_supply > 0 && luna.people_who_die_every_week > 0);
			Assert.True(luna.food_demand_supply > luna.food_weekly_usage * Constants.WEEKS_OF_STORAGE_FOR_ZERO_DEMAND_FOOD);
			Assert.True(luna.raw_materials_demand_supply < 0);

			int spaceports = SM.spaceport_manager_link.spaceports.Count;
			Planetoid colony = com.celestial_objects.Select(c => c.GetComponent<Planetoid>()).First(p => p != null && p.name == "Io");
			long earth_people = Planet(Globals.earth_celestial_object_id).population;
			com.ColonizePlanetoid(colony.celestial_object_id, -5, Globals.earth_celestial_object_id);
			Assert.Equal(spaceports + 1, SM.spaceport_manager_link.spaceports.Count);
			Assert.Equal(colony.celestial_object_id, SM.spaceport_manager_link.spaceports[colony.spaceport_id].planetoid_id_of_host);
			// the settlers come from Earth
			Assert.True(colony.population > 0);
			// Settlers move one for one: Earth loses exactly the colony's population.
			Assert.Equal(earth_people - colony.population, Planet(Globals.earth_celestial_object_id).population);
			Assert.True(colony.food_storage > 0 && colony.colonist_demand > 0);
			Assert.Contains("A new colony has been founded on " + colony.name, host.Run("show news_panel"));

			long settlers = colony.population;
			com.UpdateAllWeeklyPlanetoidVariables();
			Assert.True(colony.population > settlers);
			colony.population = 900000;
			// the weekly check upgrades a spaceport (a new object in the list) once enough people live there
			int Size() => SM.spaceport_manager_link.spaceports[colony.spaceport_id].spaceport_type;
			// The upgrade comes through the random-event check, so it is retried up to 400 times
			// and stops at the first upgrade.
			for (int i = 0; i < 400 && Size() == 0; i++) com.CheckForRandomEventsOnAllPlanets();
			Assert.InRange(Size(), 1, 3);
		}

		[Fact]
		public void AShortageBringsASubsidyThatADeliveryIsPaidAndItExpiresOnItsDate()
		{
			GameHost host = StartNormalGame("click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton", "wait 2",
				"click Earth Spaceport_Gate_Interaction.OnMouseUpAsButton", "click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Accept",
				"click Mars Spaceport_Gate_Interaction.OnMouseUpAsButton", "click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Accept",
				"click Routes_Button Open_Window_Button.OpenWindow",
				"click routes_panel Routes_Window_Script.NewRouteButtonPressed",
				"click routes_panel Routes_Window_Script.NewRouteStopButtonPressed", "click Earth Planetoid_Interaction.OnMouseUpAsButton",
				"click routes_panel Routes_Window_Script.NewRouteStopButtonPressed", "click Mars Planetoid_Interaction.OnMouseUpAsButton");
			Simulation_Master sm = SM;
			Conditions_And_Subsidies_Script subsidies = sm.conditions_and_subsidies_link;
			Planetoid mars = Planet(Globals.mars_celestial_object_id);
			int company = Globals.local_computer_company_id;
			// Stop 1 of the first flight must unload all food, or the ten units would stay aboard.
			sm.flight_manager_link.flights[0].planetoid_stops_for_this_flight[1].cargo_delivery_rules[(int)Constants.cargo_type.cargo_type_food] = Constants.cargo_delivery_rules.deliver_all;
			sm.CompanyActionBuyShip(company, 0, 10, 0, 0, 0, 0, 0, 0, sm.current_date, Globals.earth_celestial_object_id, 0, false);
			int ship = sm.starship_manager_link.starships.Count - 1;
			// Both deliveries start from this copy, so neither is priced under reputation the
			// other changed.
			float[] reputation = (float[])mars.local_company_reputation.Clone();

			// ten units of food land on Mars, whose stores are empty: once without, once with a subsidy
			float Deliver()
			{
				mars.food_storage = 0;
				mars.local_company_reputation = (float[])reputation.Clone();
				sm.celestial_object_link.UpdateSinglePlanetoidDemandSupplyVariablesOnly(mars);
				Starship s = sm.starship_manager_link.starships[ship];
				// Placing the ship at stop 1, inbound from Earth to Mars, makes the unload treat
				// it as arriving there.
				s.current_stop_index_in_flight = 1;
				s.current_origin_planetoid = Globals.earth_celestial_object_id;
				s.current_destination_planetoid = mars.celestial_object_id;
				for (int i = 0; i < 10; i++) s.slot_type_1_containing[i] = Constants.cargo_type.cargo_type_food;
				float cash = sm.company_manager_link.companies[company].cash;
				var ledger = sm.company_manager_link.companies[company].company_ledger;
				int entries = ledger.Count;
				sm.cargo_manager_link.StarshipArrivesAtSpaceportUnloadCargo(ship, mars.spaceport_id);
				Assert.Equal(10f, mars.food_storage);
				float earned = sm.company_manager_link.companies[company].cash - cash;
				Assert.Equal(ledger.Skip(entries).Where(e => e.entry_reason == Constants.money_exchanged_reason.fares && e.associated_cargo_type == Constants.cargo_type.cargo_type_food).Sum(e => e.credit_debit_value), earned, 0.5f);
				return earned;
			}
			float without = Deliver();

			// The first delivery left ten units on Mars; the stores are emptied again so the
			// shortage check can fire.
			mars.food_storage = 0;
			sm.celestial_object_link.UpdateSinglePlanetoidDemandSupplyVariablesOnly(mars);
			bool FoodSubsidy(Conditions_And_Subsidies_Script.class_conditions_and_subsidies c) => c.which_delivery_planetoid_affected == mars.celestial_object_id && c.which_cargo_type_affecting == Constants.cargo_type.cargo_type_food;
			// One check need not add the subsidy, so up to 500 rounds run until one for food on
			// Mars exists; Single then requires exactly one.
			for (int i = 0; i < 500 && !subsidies.conditions_and_subsidies.Any(FoodSubsidy); i++)
				subsidies.CheckAllPlanetsForNewConditionsOrSubsidies();
			Conditions_And_Subsidies_Script.class_conditions_and_subsidies subsidy = subsidies.conditions_and_subsidies.Single(FoodSubsidy);
			// Mars has surplus goods and raw materials, and wants less than a unit of rare resources
			Assert.All(subsidies.conditions_and_subsidies.Where(c => c.which_delivery_planetoid_affected == mars.celestial_object_id),
				c => Assert.Contains(c.which_cargo_type_affecting, new[] { Constants.cargo_type.cargo_type_food, Constants.cargo_type.cargo_type_water, Constants.cargo_type.cargo_type_machinery }));
			Assert.True(subsidy.expires_on_date > sm.current_date);
			Assert.Contains("Mars is short of food", host.Run("show news_panel"));

			// the subsidy adds to the fares the delivery earns
			Assert.True(Deliver() > without);

			// brought forward to the next weekly check, it ends on that day and leaves the planet panel
			host.Run("click Mars/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton");
			// Moves the expiry to the first day after today where (date + 5) % 7 is 0; with
			// current_date 8 that is 9, as 9 + 5 = 14.
			for (subsidy.expires_on_date = sm.current_date + 1; (subsidy.expires_on_date + 5) % 7 != 0; subsidy.expires_on_date++) { }
			for (int i = 0; i < 3; i++) host.Run("click Simulation_Master Simulation_Master.GameSpeedIncreaseButtonClicked");
			host.Wait(0.2f);
			Assert.Contains(subsidy.tooltip_text, host.Run("show Planet_UI_Panel"));
			// While the subsidy is still listed the date must be before its expiry; after the loop
			// the date must equal it, so it ends on that day, not later.
			while (subsidies.conditions_and_subsidies.Contains(subsidy))
			{
				Assert.True(sm.current_date < subsidy.expires_on_date);
				host.Wait(0.5f);
			}
			Assert.Equal(subsidy.expires_on_date, sm.current_date);
			host.Wait(0.2f);
			Assert.DoesNotContain(subsidy.tooltip_text, host.Run("show Planet_UI_Panel"));
		}
	}
}
