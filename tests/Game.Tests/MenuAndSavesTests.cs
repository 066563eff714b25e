using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("host")]
	public class MenuAndSavesTests : IDisposable
	{
		/// <summary>Each test starts, and leaves, with no user settings and no saves.</summary>
		public MenuAndSavesTests() => Dispose();

		public void Dispose()
		{
			string dir = Application.persistentDataPath, saves = System.IO.Path.Combine(dir, "GameSaves");
			System.IO.File.Delete(System.IO.Path.Combine(dir, "UserSettings.txt"));
			if (System.IO.Directory.Exists(saves)) System.IO.Directory.Delete(saves, true);
		}

		static Simulation_Master Master => GameObject.Find("Simulation_Master").GetComponent<Simulation_Master>();

		/// <summary>The saved parts of the running game, field by field, one a line.</summary>
		static string Snapshot()
		{
			Simulation_Master m = Master;
			var sb = new StringBuilder();
			sb.Append("date ").Append(m.current_date).Append(' ').Append(m.current_day).Append('/').Append(m.current_month).Append('/').Append(m.current_year).Append('\n');
			Dump(sb, "companies", m.company_manager_link.companies, 0);
			Dump(sb, "celestial", m.celestial_object_link.celestial_objects, 0);
			Dump(sb, "ships", m.starship_manager_link.starships, 0);
			Dump(sb, "spaceports", m.spaceport_manager_link.spaceports, 0);
			Dump(sb, "flights", m.flight_manager_link.flights, 0);
			Dump(sb, "passengers", m.passenger_manager_link.passengers, 0);
			Dump(sb, "ai", m.ai_manager_link.ai_list, 0);
			Dump(sb, "subsidies", m.conditions_and_subsidies_link.conditions_and_subsidies, 0);
			foreach (Transform t in m.GetComponentsInChildren<Transform>().Where(t => t.gameObject.layer == 8))
				sb.Append("dust ").Append(t.name).Append(' ').Append(Round(t.position)).Append('\n');
			return sb.ToString();
		}

		/// <summary>Per-frame working values the game never saves.</summary>
		static readonly string[] Transient = { "non_focused_movement_turn" };

		/// <summary>Values Simulation_Master.Start recomputes for the day after a load as after a new galaxy (compared to 2 digits).</summary>
		static readonly string[] Recomputed = { "system_company_reputations", "local_company_reputation", "per_gate_monthly_cost", "gate_initial_buy_cost", "adjusted_population_of_system" };

		static string Round(Vector3 v) => $"({v.x:0.#},{v.y:0.#},{v.z:0.#})";

		static void Dump(StringBuilder sb, string path, object o, int depth)
		{
			if (o == null || depth > 4) { sb.Append(path).Append(" null\n"); return; }
			Type t = o.GetType();
			if (t.IsPrimitive || t.IsEnum || o is string)
			{
				bool near = Recomputed.Any(r => path.EndsWith("." + r) || path.Contains("." + r + "["));
				sb.Append(path).Append(' ').Append(near ? Convert.ToDouble(o).ToString("G2") : o is float f ? f.ToString("0.###") : o).Append('\n');
				return;
			}
			if (o is Vector3 v) { sb.Append(path).Append(' ').Append(Round(v)).Append('\n'); return; }
			if (o is UnityEngine.Object uo && depth > 0 && !(o is MonoBehaviour)) return;
			if (o is Array arr && arr.Rank > 1) return;
			if (o is IList list)
			{
				sb.Append(path).Append(" count ").Append(list.Count).Append('\n');
				for (int i = 0; i < list.Count; i++) Dump(sb, path + "[" + i + "]", list[i], depth + 1);
				return;
			}
			if (o is UnityEngine.Object && depth > 1) return;
			for (Type k = t; k != null && k.Assembly == typeof(Simulation_Master).Assembly; k = k.BaseType)
				foreach (FieldInfo fi in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (!typeof(UnityEngine.Object).IsAssignableFrom(fi.FieldType) && !fi.Name.EndsWith("_to_send") && !Transient.Contains(fi.Name))
						Dump(sb, path + "." + fi.Name, fi.GetValue(o), depth + 1);
		}

		static string Diff(string a, string b)
		{
			var x = a.Split('\n').ToList();
			var y = b.Split('\n').ToList();
			foreach (string l in a.Split('\n')) if (y.Remove(l)) x.Remove(l);
			return "saved only:\n" + string.Join("\n", x.Take(40)) + "\nloaded only:\n" + string.Join("\n", y.Take(40));
		}

		static GameHost Run(GameHost host, params string[] lines)
		{
			foreach (string l in lines) host.Run(l);
			return host;
		}

		static string Slide(string slider, int value, string handler) =>
			"click " + slider + " Slider.value " + value + "\nclick Canvas MenuScript." + handler + " " + slider;

		static GameHost Lines(GameHost host, string text) => Run(host, text.Split('\n'));

		[Fact]
		public void OptionsAreSavedAndRestoredAtTheNextStart()
		{
			GameHost host = new GameHost();
			host.Start();
			Lines(host, "click Canvas MenuScript.Options_Button_Press\nclick Canvas MenuScript.GraphicsSettingsPage_Button_Press\n"
				+ Slide("OptionsDustSlider", 40, "OptionsDustSliderUpdate") + "\n" + Slide("OptionsQualitySlider", 3, "OptionsQualitySliderUpdate") + "\n"
				+ Slide("OptionsBrightnessSlider", 70, "OptionsBrightnessUpdate") + "\nclick Canvas MenuScript.OptionsFullScreenToggle OptionsFullScreen\n"
				+ "click Canvas MenuScript.SoundSettingsPage_Button_Press\n" + Slide("OptionsMusicVolumeSlider", 20, "OptionsMusicVolumeSliderUpdate") + "\n"
				+ "click Canvas MenuScript.OtherSettingsPage_Button_Press\n" + Slide("OptionsAutoSaveSlider", 2, "OptionsAutoSaveSliderUpdate") + "\n"
				+ "click Canvas MenuScript.OptionsTooltipsToggle OptionsTooltips\n" + Slide("OptionsTooltipsDelaySlider", 120, "OptionsTooltipsDelaySliderUpdate") + "\n"
				+ "click Canvas MenuScript.ControlSettingsPage_Button_Press\n" + Slide("OptionsCameraMoveSpeedSlider", 60, "OptionsCameraMoveSpeedSliderUpdate"));

			host.Start();
			Lines(host, "click Canvas MenuScript.Options_Button_Press\nclick Canvas MenuScript.GraphicsSettingsPage_Button_Press");
			string graphics = host.Run("show Graphics_Settings_Page");
			foreach (string t in new[] { "Quality: High", "Windowed", "Brightness: 70", "Galaxy Dust: 40" }) Assert.Contains(t, graphics);
			Assert.Equal(40, GameObject.Find("OptionsDustSlider").GetComponent<UnityEngine.UI.Slider>().value);
			host.Run("click Canvas MenuScript.OtherSettingsPage_Button_Press");
			string other = host.Run("show Other_Settings_Page");
			foreach (string t in new[] { "Enable Tooltips", "Tooltips Delay: 120", "Auto Save: 1 min" }) Assert.Contains(t, other);
			Assert.Equal(60, GameObject.Find("SaveLoadManager").GetComponent<SaveLoadManagerScript>().autoSave);

			Run(host, "click Canvas MenuScript.Single_Player_Button_Press", "click Canvas MenuScript.Predefined_New_Game_Button_Press",
				"click Canvas MenuScript.PredefinedEasyButtonPressed", "click Canvas MenuScript.PredefinedOptionsAcceptButtonPress");
			host.Wait(0.2f);
			GameObject camera = Master.monitor_camera_rig;
			Assert.Equal(60, camera.GetComponent<Main_Game_Camera_Script>().CameraMoveSpeed);
			Assert.Equal(1.4f, camera.GetComponent<BeautifyEffect.Beautify>().brightness, 3);
			Assert.False(Master.tooltip_manager.GetComponent<ModelShark.TooltipManager>().tooltipsEnabled);
			Assert.Equal(1.2f, Master.tooltip_manager.GetComponent<ModelShark.TooltipManager>().tooltipDelay, 3);

			Run(host, "click Menu_Button Open_Window_Button.OpenMenuWindow", "click InGame_Menu InGame_Menu_Script.OptionsButtonPress",
				"click OptionsMenu MenuScript.GraphicsSettingsPage_Button_Press");
			Assert.Contains("Quality: High", host.Run("show Graphics_Settings_Page"));
			Run(host, "click OptionsDustSlider Slider.value 55",
				"click OptionsMenu MenuScript.OptionsDustSliderUpdate OptionsDustSlider", "click OptionsMenu MenuScript.SoundSettingsPage_Button_Press",
				"click OptionsMusicVolumeSlider Slider.value 30", "click OptionsMenu MenuScript.OptionsMusicVolumeSliderUpdate OptionsMusicVolumeSlider");
			host.Start();
			Run(host, "click Canvas MenuScript.Options_Button_Press", "click Canvas MenuScript.GraphicsSettingsPage_Button_Press");
			graphics = host.Run("show Graphics_Settings_Page");
			foreach (string t in new[] { "Quality: High", "Galaxy Dust: 55" }) Assert.Contains(t, graphics);
			host.Run("click Canvas MenuScript.SoundSettingsPage_Button_Press");
			Assert.Contains("Music Volume: 30", host.Run("show Sound_Settings_Page"));
		}

		[Fact]
		public void ChangedKeyIsKeptAndWorksInTheGame()
		{
			GameHost host = new GameHost();
			host.Start();
			Run(host, "click Canvas MenuScript.Options_Button_Press", "click Canvas MenuScript.ControlSettingsPage_Button_Press",
				"click Canvas MenuScript.OptionsToggleGamePausedKey OptionsToggleGamePausedKey", "key K", "wait 0.05",
				"click Canvas MenuScript.OptionsToggleOrbitLinesKey OptionsToggleOrbitsKey", "key P", "wait 0.05");
			Assert.Contains("Toggle Game Paused Key: K", host.Run("show OptionsToggleGamePausedKey"));

			host.Start();
			Run(host, "click Canvas MenuScript.Options_Button_Press", "click Canvas MenuScript.ControlSettingsPage_Button_Press");
			Assert.Contains("Toggle Game Paused Key: K", host.Run("show OptionsToggleGamePausedKey"));
			Assert.Contains("Toggle orbits Key: P", host.Run("show OptionsToggleOrbitsKey"));
			Run(host, "click Canvas MenuScript.Options_Back_Button_Press", "click Canvas MenuScript.Single_Player_Button_Press", "click Canvas MenuScript.Predefined_New_Game_Button_Press",
				"click Canvas MenuScript.PredefinedEasyButtonPressed", "click Canvas MenuScript.PredefinedOptionsAcceptButtonPress", "wait 0.2");
			host.Run("key Space");
			Assert.False(Master.game_is_paused);
			host.Run("key K");
			Assert.True(Master.game_is_paused);
		}

		[Fact]
		public void ChosenLanguageTranslatesTheLabelsAndIsKept()
		{
			GameHost host = new GameHost();
			host.Start();
			string[] expected = { "Single Player", "Solo", "Un jugador", "Einzelspieler", "Giocatore singolo", "싱글 플레이" };
			void Choose(int i) => Run(host, "click Canvas MenuScript.Options_Button_Press", "click Canvas MenuScript.OtherSettingsPage_Button_Press",
				"click OptionsLanguage TMP_Dropdown.value " + i, "click Canvas MenuScript.OptionsLanguageSet " + i, "click Canvas MenuScript.Options_Back_Button_Press");
			for (int i = 1; i < 6; i++)
			{
				Choose(i);
				Assert.Contains(expected[i], host.Run("show Main_Menu"));
			}
			host.Run("click Canvas MenuScript.OptionsLanguageSet 3");
			host.Start();
			Assert.Contains("Einzelspieler", host.Run("show Main_Menu"));
			Assert.Equal("German", GameObject.Find("Canvas").GetComponent<LoadOptionsScript>().OptionsLanguage.captionText.text);
			// changed twice more before the game starts: the new scene's labels still come up in German
			Choose(1);
			Choose(3);
			Run(host, "click Canvas MenuScript.Single_Player_Button_Press", "click Canvas MenuScript.Predefined_New_Game_Button_Press",
				"click Canvas MenuScript.PredefinedEasyButtonPressed", "click Canvas MenuScript.PredefinedOptionsAcceptButtonPress", "wait 0.2");
			Assert.Contains("Menü", host.Run("show HUD"));
			host.Run("click Menu_Button Open_Window_Button.OpenMenuWindow");
			Assert.Contains("Spiel speichern", host.Run("show InGame_Menu"));
		}

		[Fact]
		public void TutorialDragStepsMeasureTheViewFromWhereTheDragBegan()
		{
			GameHost host = new GameHost();
			host.Start();
			// The camera keys first move the view far from the world's origin.
			Run(host, "click Canvas MenuScript.tutorials_Button_Press", "click Canvas MenuScript.Tutorial1ButtonPress", "wait 0.2",
				"click Tutorial_Window Tutorial_Manager.ProceedButtonClicked", "hold W", "wait 4", "hold W false",
				"key S", "key A", "key Z", "key X", "key Q", "key E", "key R", "key F", "scroll 1", "wait 0.1");
			Assert.Contains("Drag with the middle mouse button", host.Run("show Tutorial_Window"));
			Run(host, "mousedrag 2 100 100");
			Assert.Contains("Drag with the middle mouse button", host.Run("show Tutorial_Window"));
			Run(host, "mousedrag 2 1900 1000");
			Assert.Contains("Drag with the right mouse button", host.Run("show Tutorial_Window"));
		}

		[Fact]
		public void TutorialStepsAdvanceOnThePlayersInputAndTheLastReturnsToTheMenu()
		{
			GameHost host = new GameHost();
			host.Start();
			Run(host, "click Canvas MenuScript.tutorials_Button_Press", "click Canvas MenuScript.Tutorial3ButtonPress", "wait 0.2");
			Assert.Contains("Press Proceed", host.Run("show Tutorial_Window"));
			Run(host, "click Tutorial_Window Tutorial_Manager.ProceedButtonClicked", "wait 0.05");
			Assert.Contains("Click a free gate", host.Run("show Tutorial_Window"));
			Run(host, "click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton", "wait 2",
				"click Earth/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton", "wait 2",
				"click Earth/Gate17_icon Spaceport_Gate_Interaction.OnMouseUpAsButton", "click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Accept", "wait 0.05");
			Assert.Contains("Select a plot", host.Run("show Tutorial_Window"));
			Run(host, "click Earth_Surface_Building_5/surface_building_interaction Surface_Building_Interaction.OnMouseUpAsButton", "wait 0.05",
				"click Build_Button_2 surface_building_build_button.BuildButtonPress", "wait 0.05",
				"click Earth_Surface_Building_2/surface_building_interaction Surface_Building_Interaction.OnMouseUpAsButton", "wait 0.05");
			Assert.Contains("Build a medium office", host.Run("show Tutorial_Window"));
			Run(host, "click Build_Button_1 surface_building_build_button.BuildButtonPress", "wait 0.05", "key Mouse1", "wait 2",
				"click Mars/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton", "wait 2",
				"click Planet_UI_Panel PlanetUIPanelScript.UpgradeSpaceportButtonPressed", "click Colonize_Confirm_Panel Colonize_Confirm_Panel_UI_Script.Accept", "wait 0.05",
				"click Finances_Button Open_Window_Button.OpenWindow", "wait 0.05",
				"click finances_panel Finances_Screen_Script.ChangeFinancialSummaryToDifferentDays 90", "wait 0.05",
				"click finances_panel Finances_Screen_Script.EnableLoansAndBondsScreen", "wait 0.05",
				"click new_loan_amount_slider Slider.value 50000", "click finances_panel Finances_Screen_Script.ChangeNewLoanAmountSlider",
				"click finances_panel Finances_Screen_Script.TakeNewLoanButtonPressed", "wait 0.05");
			Assert.Contains("Close the window", host.Run("show Tutorial_Window"));
			Run(host, "click Exit_Finances_Window_Button Open_Window_Button.ToggleWindow", "wait 0.05", "key Mouse1", "wait 2",
				"click Mercury/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton", "wait 2");
			Assert.Contains("Click Build Colony", host.Run("show Tutorial_Window"));
			Run(host, "click Planet_UI_Panel PlanetUIPanelScript.ColonizePlanetButtonPressed", "click Colonize_Confirm_Panel Colonize_Confirm_Panel_UI_Script.Accept", "wait 0.2");
			Assert.Contains("Tutorials", host.Run("show Main_Menu"));
		}

		[Fact]
		public void SavedGameIsListedAndLoadsBackEqual()
		{
			GameHost host = new GameHost();
			host.Start();
			Run(host, "click Canvas MenuScript.Options_Button_Press", "click Canvas MenuScript.OtherSettingsPage_Button_Press");
			Lines(host, Slide("OptionsAutoSaveSlider", 1, "OptionsAutoSaveSliderUpdate"));
			Run(host, "click Canvas MenuScript.Single_Player_Button_Press", "click Canvas MenuScript.Predefined_New_Game_Button_Press",
				"click Canvas MenuScript.PredefinedNormalButtonPressed", "click Canvas MenuScript.PredefinedOptionsAcceptButtonPress");
			Simulation_Master m = Master;
			m.CompanyActionCreateNewRoute(0);
			m.flight_manager_link.AttemptToAddStopToRoute(Globals.earth_celestial_object_id, 0, 0);
			m.flight_manager_link.AttemptToAddStopToRoute(Globals.moon_celestial_object_id, 0, 0);
			m.CompanyActionBuyShip(0, 0, 2, 2, 0, 0, 10, 0, 0, m.current_date, Globals.earth_celestial_object_id, 0, true);
			m.CompanyActionBuyShip(0, 0, 2, 2, 0, 0, 10, 0, 0, m.current_date, Globals.earth_celestial_object_id, 0, true);
			host.Wait(31);
			Assert.Contains("_AutoSave", string.Join(",", ES2.GetFiles("GameSaves/")));
			Run(host, "click Simulation_Master Simulation_Master.PauseButtonClicked", "click Menu_Button Open_Window_Button.OpenMenuWindow", "click InGame_Menu InGame_Menu_Script.SaveGameButtonPress",
				"text SaveNameInput First Save", "click SaveNameInput Save_Name_Input_Panel_Script.Save");
			Run(host, "click Menu_Button Open_Window_Button.OpenMenuWindow", "click InGame_Menu InGame_Menu_Script.SaveGameButtonPress", "text SaveNameInput First Save", "click SaveNameInput Save_Name_Input_Panel_Script.Save");
			Assert.Contains("Overwrite existing save?", host.Run("show SaveNameInput"));
			host.Run("click SaveNameInput Save_Name_Input_Panel_Script.OverwriteAccept");
			string saved = Snapshot();
			foreach (string part in new[] { "\nships count 0", "\nflights count 0", "\npassengers count 0", "\nai count 0" })
				Assert.DoesNotContain(part, saved);
			Assert.Contains("dust Galaxy_Dust", saved);

			host.Start();
			Run(host, "click Canvas MenuScript.Single_Player_Button_Press", "click Canvas MenuScript.Load_Game_Button_Press");
			string list = host.Run("show load_game_menu");
			Assert.Contains("First Save", list);
			Assert.Contains("_AutoSave", list);
			host.Run("click Canvas MenuScript.Continue_Game_Button_Press");
			string loaded = Snapshot();
			Assert.True(saved == loaded, Diff(saved, loaded));

			Run(host, "click Menu_Button Open_Window_Button.OpenMenuWindow", "click InGame_Menu InGame_Menu_Script.LeaveGameButtonPress", "click Canvas MenuScript.Single_Player_Button_Press",
				"click Canvas MenuScript.Load_Game_Button_Press", "click Content/Delete Button.Press");
			Assert.Single(ES2.GetFiles("GameSaves/"));
		}
	}
}
