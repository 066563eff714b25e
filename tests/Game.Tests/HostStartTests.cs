using Host;
using Xunit;

namespace Game.Tests
{
	[Collection("host")]
	public class HostStartTests
	{
		[Fact]
		public void PredefinedNormalGameStartsAndTheClockRuns()
		{
			GameHost host = new GameHost();
			host.Start();
			Assert.Contains("Single Player", host.Run("show Main_Menu"));
			Assert.Equal(host.Run("show Main_Menu"), host.Run("show Canvas"));

			host.Run("click Canvas MenuScript.Single_Player_Button_Press");
			host.Run("click Canvas MenuScript.Predefined_New_Game_Button_Press");
			host.Run("click Canvas MenuScript.PredefinedNormalButtonPressed");
			host.Run("click Canvas MenuScript.PredefinedOptionsAcceptButtonPress");
			host.Wait(1);

			Assert.Equal(4, UnityEngine.GameObject.Find("Simulation_Master").GetComponent<Company_Manager>().companies.Count);
			Assert.True(UnityEngine.GameObject.Find("Simulation_Master").GetComponent<Celestial_Object_Manager>().celestial_objects.Count > 25);
			string hud = host.Run("show HUD");
			Assert.Contains("Interstellar Transport", hud);
			Assert.Contains("$225,000.00", hud);
			Assert.Contains("1/1/2050", hud);

			host.Wait(10);
			Assert.Contains("3/1/2050", host.Run("show HUD"));

			host.Run("click Simulation_Master Simulation_Master.PauseButtonClicked");
			host.Wait(10);
			Assert.Contains("3/1/2050", host.Run("show HUD"));

			host.Run("click InGame_Menu InGame_Menu_Script.ExitGameButtonPress");
			Assert.False(host.QuitRequested);
			host.Run("click Menu_Button Open_Window_Button.OpenMenuWindow");
			host.Run("click InGame_Menu InGame_Menu_Script.ExitGameButtonPress");
			Assert.True(host.QuitRequested);
		}

		[Fact]
		public void CustomGameWithTwentyStarsAndThreeAICompaniesStarts()
		{
			Assert.DoesNotContain("Exception:", Errors.During(CustomGames));
		}

		void CustomGames()
		{
			GameHost host = new GameHost();
			host.Start();
			host.Run("click Canvas MenuScript.Single_Player_Button_Press");
			host.Run("click Canvas MenuScript.Custom_Game_Button_Press");
			host.Run("click Canvas MenuScript.Custom_Game_Back_Button_Press");
			Assert.Equal("", host.Run("show custom_game_menu"));
			Assert.Contains("Custom", host.Run("show single_player_menu"));
			host.Run("click Canvas MenuScript.Custom_Game_Button_Press");
			host.Run("click StarsSlider Slider.value 20");
			host.Run("click Custom_Select_Button CustomGameButtonScript.Custom_Select_Button_Press");
			for (int i = 1; i <= 3; i++) host.Run("click Canvas MenuScript.Lobby_Add_Company Company_" + i);
			host.Run("click Canvas MenuScript.Lobby_Start_Game_Button");
			host.Wait(1);

			UnityEngine.GameObject master = UnityEngine.GameObject.Find("Simulation_Master");
			Assert.Equal(4, master.GetComponent<Company_Manager>().companies.Count);
			Assert.Equal(20, master.GetComponent<Celestial_Object_Manager>().celestial_objects.FindAll(o => o is Star).Count);
			Assert.Contains("$300,000.00", host.Run("show HUD"));

			// The random start system (the custom menu's default) starts whole: the Earth-like planet has its Moon.
			for (int k = 0; k < 3; k++)
			{
				if (k > 0)
				{
					host.Start();
					foreach (string line in new[] { "click Canvas MenuScript.Single_Player_Button_Press", "click Canvas MenuScript.Custom_Game_Button_Press",
						"click Custom_Select_Button CustomGameButtonScript.Custom_Select_Button_Press", "click Canvas MenuScript.Lobby_Start_Game_Button" })
						host.Run(line);
				}
				var objects = UnityEngine.GameObject.Find("Simulation_Master").GetComponent<Celestial_Object_Manager>().celestial_objects;
				Assert.NotEqual(-5, Globals.moon_celestial_object_id);
				Planetoid moon = objects[Globals.moon_celestial_object_id].GetComponent<Planetoid>();
				Assert.Equal(Globals.earth_celestial_object_id, moon.parent_celestial_id);
				Assert.Equal(2, moon.planetoid_type);
			}
		}
	}
}
