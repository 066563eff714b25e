using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Two hosts on one Steam stand-in folder, talking over 127.0.0.1: this process ("Player") and a second host
	/// process (Alice, who hosts the lobby; or Bob, who joins the lobby this process hosts).</summary>
	[Collection("host")]
	public class MultiplayerTests : IDisposable
	{
		const string HostLobby = @"click Canvas MenuScript.Multiplayer_Button_Press
click NetworkingManager SteamLobbyScript.CreateLobby
wait 0.5
text Lobby_Name_Input AliceLobby
click Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label
click Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label
click Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label
click NetworkingManager SteamLobbyScript.UpdateLobbyData
waitfor Lobby_Members Player 30
";

		readonly string steam_before = Environment.GetEnvironmentVariable("STEAM_STANDIN_DIR");
		readonly string run = Path.Combine(Path.GetTempPath(), "mp_run_" + Guid.NewGuid().ToString("N"));
		readonly StringBuilder other_out = new StringBuilder(), other_errors = new StringBuilder();
		Process other;
		GameHost host;

		/// <summary>Each test has a Steam folder of its own (this process uses it from its next Start).</summary>
		public MultiplayerTests()
		{
			Directory.CreateDirectory(run);
			Environment.SetEnvironmentVariable("STEAM_STANDIN_DIR", Path.Combine(run, "steam"));
		}

		/// <summary>Starts the other host on this test's Steam folder; its Steam id follows this process's,
		/// so test runs at the same time do not share ports.</summary>
		void StartOther(string name, string input, string voicePcm = null)
		{
			File.WriteAllText(Path.Combine(run, "input.txt"), input);
			ProcessStartInfo p = new ProcessStartInfo("dotnet") { WorkingDirectory = Path.GetDirectoryName(Data.Locate()), UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			p.ArgumentList.Add("exec");
			p.ArgumentList.Add(typeof(GameHost).Assembly.Location);
			p.ArgumentList.Add(Path.Combine(run, "input.txt"));
			p.Environment["GAME_DATA_DIR"] = Path.Combine(run, "game");
			p.Environment["STEAM_STANDIN_DIR"] = Path.Combine(run, "steam");
			p.Environment["STEAM_USER_ID"] = (Steamworks.SteamUser.GetSteamID().m_SteamID + 4001).ToString();
			p.Environment["STEAM_USER_NAME"] = name;
			if (voicePcm != null) p.Environment["STEAM_VOICE_PCM"] = voicePcm;
			other = new Process { StartInfo = p };
			other.OutputDataReceived += (s, e) => { lock (other_out) other_out.AppendLine(e.Data); };
			other.ErrorDataReceived += (s, e) => { lock (other_errors) other_errors.AppendLine(e.Data); };
			other.Start();
			other.BeginOutputReadLine();
			other.BeginErrorReadLine();
		}

		void FindAndJoin()
		{
			host = new GameHost();
			host.Start();
			host.Run("click Canvas MenuScript.Multiplayer_Button_Press");
			host.Run("click NetworkingManager SteamLobbyScript.SearchGames");
			Assert.True(host.WaitFor("Lobbies_Menu", "AliceLobby", 20));
			host.Run("click lobbyPrefab(Clone) Button.Press");
		}

		/// <summary>What the other host printed once its input ran out (or the seconds did); this host runs meanwhile.</summary>
		string OtherOutput(int seconds)
		{
			for (int i = 0; i < seconds * 10 && !other.HasExited; i++) host.WaitFor("HUD", "\u0001", 0.1f);
			other.WaitForExit(1000);
			lock (other_out) return other_out.ToString();
		}

		public void Dispose()
		{
			if (other != null && !other.HasExited) other.Kill();
			other?.WaitForExit(5000);
			Environment.SetEnvironmentVariable("STEAM_STANDIN_DIR", steam_before);
		}

		[Fact]
		public void LobbyFoundJoinedWithPasswordChatSettingsNameAndKick()
		{
			StartOther("Alice", HostLobby.Replace("click Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label\nclick Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label\nclick Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label\n", "click Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label\nclick Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label\n")
			.Replace("text Lobby_Name_Input AliceLobby\n", "text Lobby_Name_Input AliceLobby\ntext Password_Input secret\n") + @"click NetworkingManager SteamLobbyScript.SendLobbyChatMsg ""hello Player""
click Canvas MenuScript.Lobby_AI_Difficulty_Cycle AI_Difficulty_Button_Label
waitfor Companies_Menu ""Bob Freight"" 20
click Canvas MenuScript.Lobby_Remove_Company Company_1
wait 1
");
			FindAndJoin();
			host.Run("text password_input wrong");
			host.Run("click Password_Entry_Panel Password_Entry_Panel_Script.Submit");
			Assert.Contains("Incorrect password", host.Run("show Password_Entry_Panel"));
			host.Run("text password_input secret");
			host.Run("click Password_Entry_Panel Password_Entry_Panel_Script.Submit");

			Assert.True(host.WaitFor("Lobby_Chat", "Alice: hello Player", 20));
			Assert.True(host.WaitFor("Lobby_Menu", "AI Difficulty: Normal", 20));
			Assert.Contains("Alice", host.Run("show Lobby_Members"));
			host.Run("click Company_1 LobbyCompanyScript.NameUpdate \"Bob Freight\"");
			// Kicked: back at the main menu
			Assert.True(host.WaitFor("Main_Menu", "Single Player", 20));
			Assert.False(GameObject.Find("Lobby_Menu") != null);
		}

		[Fact]
		public void ClientGetsTheGalaxyTakesALoanOnBothSidesAndLeaves()
		{
			host = new GameHost();
			host.Start();
			host.Run("click Canvas MenuScript.Multiplayer_Button_Press");
			host.Run("click NetworkingManager SteamLobbyScript.CreateLobby");
			host.Wait(0.5f);
			host.Run("text Lobby_Name_Input PlayerLobby");
			// The mode button steps Private, Friends Only, Password, Public from the mode this player saved last.
			for (int i = 0; i < 4 && GameHost.Find("LobbyMode_Button_Label").GetComponent<TMPro.TextMeshProUGUI>().text != "Lobby: Public"; i++)
				host.Run("click Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label");
			host.Run("click NetworkingManager SteamLobbyScript.UpdateLobbyData");
			StartOther("Bob", @"click Canvas MenuScript.Multiplayer_Button_Press
click NetworkingManager SteamLobbyScript.SearchGames
waitfor Lobbies_Menu PlayerLobby 30
click lobbyPrefab(Clone) Button.Press
waitfor HUD 2/1/2050 40
show HUD
waitfor Chat_Scroll welcome 10
show Chat_Scroll
click Finances_Button Open_Window_Button.OpenWindow
click finances_panel Finances_Screen_Script.EnableLoansAndBondsScreen
click new_loan_amount_slider Slider.value 60000
click finances_panel Finances_Screen_Script.ChangeNewLoanAmountSlider
click finances_panel Finances_Screen_Script.TakeNewLoanButtonPressed
waitfor HUD 3/1/2050 20
show HUD
text chat ""loan taken""
click Canvas GUI_Script_Main_Game.SendGameChatMsg ""loan taken""
click chat ChatBoxScript.ClearText
waitfor Chat_Scroll ""loan taken"" 10
show Chat_Scroll
click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton
wait 2
click Earth/planetoid_interaction_handle Planetoid_Interaction.OnMouseUpAsButton
wait 2
click Earth/Gate16_icon Spaceport_Gate_Interaction.OnMouseUpAsButton
click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Accept
click Ships_Button Open_Window_Button.OpenWindow
click purchase_new_ship_Button Open_Window_Button.OpenWindow
click order_ship_type_selection_panel_0 OrderShip_TypePaneScript.SwitchShipType
click Order_Ship_Panel OrderShipPanelScript.IncreaseRowCargoTypeQuantityByFive 5
click Order_Ship_Panel OrderShipPanelScript.OrderShipButtonPressed
click Exit_orderships_Window_Button Open_Window_Button.ToggleWindow
waitfor scroll_list_content_transform ""ON ORDER"" 20
click scroll_list_content_transform OwnedShipPane_Script.ClickedOwnedShipPane
click Ships_Window Ships_Window_Script.EditNameButtonPress
text Edit_Ship_Name_InputField 曙光号
click Ships_Window Ships_Window_Script.EditNameButtonPress
wait 1
");
			Assert.True(host.WaitFor("Lobby_Members", "Bob", 30));
			// The start button is pressed and this host is busy a while before its next frame: Bob's game runs before his company arrives from here.
			GameObject.Find("NetworkingManager").GetComponent<SteamLobbyScript>().StartGame();
			System.Threading.Thread.Sleep(3000);
			Assert.True(host.WaitFor("HUD", "1/1/2050", 30));
			// In-game chat: typed into the chat field, sent, the field cleared; both players read it.
			host.Run("text chat welcome");
			host.Run("click Canvas GUI_Script_Main_Game.SendGameChatMsg welcome");
			host.Run("click chat ChatBoxScript.ClearText");
			Assert.Equal("", GameObject.Find("chat").GetComponent<TMPro.TMP_InputField>().text);
			Assert.True(host.WaitFor("Chat_Scroll", "Player: welcome", 10));
			GameObject master = GameObject.Find("Simulation_Master");
			Assert.Equal(Constants.GAME_MODE_HOST, master.GetComponent<Simulation_Master>().game_mode);
			Company bob = master.GetComponent<Company_Manager>().companies.Find(c => c.controller_type == Constants.ControllerType.controller_type_remote_human);
			// The client's loan reaches this host and is taken here too.
			int loans = bob.loans.Count;
			for (int i = 0; i < 300 && bob.loans.Count == loans; i++) host.WaitFor("HUD", "\u0001", 0.1f);
			Assert.Equal(loans + 1, bob.loans.Count);
			Assert.Equal(60000f, bob.loans[loans].loan_principle, 0);
			Assert.Equal(360000f, bob.cash, 0);
			// This host's own ship, ordered and then given "No Route" in the ships window.
			Assert.DoesNotContain("Exception:", Errors.During(() =>
			{
				foreach (string line in new[] { "click Sol/star_interaction_handle Star_Interaction.OnMouseUpAsButton", "wait 2", "click Earth Spaceport_Gate_Interaction.OnMouseUpAsButton",
					"click Spaceport_Gate_UIPanel Spaceport_Gate_UIPanel.Accept", "click Ships_Button Open_Window_Button.OpenWindow", "click purchase_new_ship_Button Open_Window_Button.OpenWindow",
					"click order_ship_type_selection_panel_0 OrderShip_TypePaneScript.SwitchShipType", "click Order_Ship_Panel OrderShipPanelScript.IncreaseRowCargoTypeQuantityByFive 5",
					"click Order_Ship_Panel OrderShipPanelScript.OrderShipButtonPressed", "click Exit_orderships_Window_Button Open_Window_Button.ToggleWindow",
					"click scroll_list_content_transform OwnedShipPane_Script.ClickedOwnedShipPane", "click Ships_Window Ships_Window_Script.EditAssignedRouteButtonClicked",
					"click Route_Dropdown TMP_Dropdown.value 0", "click Ships_Window Ships_Window_Script.EditAssignedRouteButtonClicked" })
					host.Run(line);
			}));
			// Bob's own screens: his company (as this host named it), the host's chat, the loan, days passing in step.
			string shown = OtherOutput(20);
			Assert.Contains(bob.company_name + "\n$300,000.00\n2/1/2050", shown.Replace("\r", ""));
			Assert.Contains("Player: welcome", shown);
			Assert.Contains("$360,000.00\n3/1/2050", shown.Replace("\r", ""));
			// Bob's chat line, typed on his host, shows on both.
			Assert.True(host.WaitFor("Chat_Scroll", "Bob: loan taken", 10));
			Assert.Contains("Bob: loan taken", shown);
			// Bob's host ended: this host sees him leave. His ship's new name reached this host before.
			Assert.True(host.WaitFor("Chat_Scroll", "Bob Left", 10));
			Assert.Contains(master.GetComponent<Starship_Manager>().starships, s => s.spaceship_name == "曙光号");
			// From joining to leaving, Bob's game threw nothing (his company id is "none" until the host sends it).
			lock (other_errors) Assert.DoesNotContain("Exception:", other_errors.ToString());
		}

		[Fact]
		public void PushToTalkVoiceFromTheOtherHostIsPlayed()
		{
			string pcm = Path.Combine(Path.GetTempPath(), "mp_voice_" + Guid.NewGuid().ToString("N") + ".pcm");
			// One second of a ramp (sample n = n + 1) as 16-bit little-endian PCM: each sample tells where it was in the recording.
			byte[] signal = new byte[22050];
			for (int n = 0; n < signal.Length / 2; n++) BitConverter.GetBytes((short)(n + 1)).CopyTo(signal, 2 * n);
			File.WriteAllBytes(pcm, signal);
			StartOther("Alice", HostLobby + @"wait 1
hold Space
waitfor Lobby_Members nobody_here 1
hold Space false
waitfor Lobby_Members nobody_here 2
", pcm);
			FindAndJoin();
			AudioSource speaker = GameObject.Find("NetworkingManager").GetComponent<AudioSource>();
			// Each packet's clip replaces the last: wait for one of 100 samples or more (a frame's recording can be shorter).
			float[] heard = null;
			int played = 0;
			for (int i = 0; i < 100 && played < 100; i++)
			{
				host.WaitFor("Lobby_Members", "nobody_here", 0.1f);
				if (speaker.clip == null) continue;
				heard = (float[])typeof(AudioClip).GetField("data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(speaker.clip);
				for (played = 0; played < heard.Length && heard[played] != 0; played++) { }
			}
			Assert.True(played >= 100, played + " samples played");
			// The clip plays a run of the recorded samples, in order.
			int first = (int)Math.Round(heard[0] * 32768);
			Assert.InRange(first, 1, 11025);
			for (int k = 0; k < played; k++) Assert.Equal(first + k, (int)Math.Round(heard[k] * 32768));
		}
	}
}
