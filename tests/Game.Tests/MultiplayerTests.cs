using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Two hosts: this process is the joining player ("Player"); a second host process (Alice) hosts the lobby,
	/// both on the same Steam stand-in folder, talking over 127.0.0.1.</summary>
	[Collection("host")]
	public class MultiplayerTests : IDisposable
	{
		const string HostLobby = @"click Canvas MenuScript.Multiplayer_Button_Press
text Lobby_Name_Input AliceLobby
click Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label
click Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label
click Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label
click NetworkingManager SteamLobbyScript.CreateLobby
waitfor Lobby_Members Player 30
";

		readonly string steam_before = Environment.GetEnvironmentVariable("STEAM_STANDIN_DIR");
		readonly StringBuilder alice_out = new StringBuilder();
		Process alice;
		GameHost host;

		/// <summary>Starts Alice's host on this test's own Steam folder (this process uses it too from its next Start);
		/// her Steam id follows this process's, so test runs at the same time do not share ports.</summary>
		void StartAlice(string input, string voicePcm = null)
		{
			string run = Path.Combine(Path.GetTempPath(), "mp_alice_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(run);
			File.WriteAllText(Path.Combine(run, "input.txt"), input);
			Environment.SetEnvironmentVariable("STEAM_STANDIN_DIR", Path.Combine(run, "steam"));
			ProcessStartInfo p = new ProcessStartInfo("dotnet") { WorkingDirectory = Path.GetDirectoryName(Data.Locate()), UseShellExecute = false, RedirectStandardOutput = true };
			p.ArgumentList.Add("exec");
			p.ArgumentList.Add(typeof(GameHost).Assembly.Location);
			p.ArgumentList.Add(Path.Combine(run, "input.txt"));
			p.Environment["GAME_DATA_DIR"] = Path.Combine(run, "game");
			p.Environment["STEAM_STANDIN_DIR"] = Path.Combine(run, "steam");
			p.Environment["STEAM_USER_ID"] = (Steamworks.SteamUser.GetSteamID().m_SteamID + 4001).ToString();
			p.Environment["STEAM_USER_NAME"] = "Alice";
			if (voicePcm != null) p.Environment["STEAM_VOICE_PCM"] = voicePcm;
			alice = new Process { StartInfo = p };
			alice.OutputDataReceived += (s, e) => { lock (alice_out) alice_out.AppendLine(e.Data); };
			alice.Start();
			alice.BeginOutputReadLine();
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

		/// <summary>What Alice's host printed once her input ran out (or the seconds did).</summary>
		string AliceOutput(int seconds)
		{
			for (int i = 0; i < seconds * 10 && !alice.HasExited; i++) host?.WaitFor("HUD", "nothing_shows_this", 0.1f);
			alice.WaitForExit(1000);
			lock (alice_out) return alice_out.ToString();
		}

		public void Dispose()
		{
			if (alice != null && !alice.HasExited) alice.Kill();
			alice?.WaitForExit(5000);
			Environment.SetEnvironmentVariable("STEAM_STANDIN_DIR", steam_before);
		}

		[Fact]
		public void LobbyFoundJoinedWithPasswordChatSettingsNameAndKick()
		{
			StartAlice(HostLobby.Replace("click Canvas MenuScript.LobbyUpdateMode LobbyMode_Button_Label\nclick NetworkingManager", "click NetworkingManager")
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
		public void ServerSendsTheGalaxyAndDaysPassOnTheClientWithChat()
		{
			StartAlice(HostLobby + @"wait 1
click NetworkingManager SteamLobbyScript.StartGame
waitfor HUD 2050 30
click Canvas GUI_Script_Main_Game.SendGameChatMsg ""welcome""
waitfor HUD 3/1/2050 40
");
			FindAndJoin();
			Assert.True(host.WaitFor("HUD", "2/1/2050", 40));
			GameObject master = GameObject.Find("Simulation_Master");
			Assert.Equal(3, master.GetComponent<Simulation_Master>().game_mode);
			Assert.Equal(2, master.GetComponent<Company_Manager>().companies.Count);
			Assert.True(master.GetComponent<Celestial_Object_Manager>().celestial_objects.Count > 10);
			Assert.Contains("$300,000.00", host.Run("show HUD"));
			Assert.True(host.WaitFor("Chat_Scroll", "Alice: welcome", 20));
		}

		[Fact]
		public void PushToTalkVoiceFromTheOtherHostIsPlayed()
		{
			string pcm = Path.Combine(Path.GetTempPath(), "mp_voice_" + Guid.NewGuid().ToString("N") + ".pcm");
			File.WriteAllBytes(pcm, new byte[22050]);
			StartAlice(HostLobby + @"wait 1
hold Space
waitfor Lobby_Members nobody_here 1
hold Space false
waitfor Lobby_Members nobody_here 2
", pcm);
			FindAndJoin();
			AudioSource speaker = GameObject.Find("NetworkingManager").GetComponent<AudioSource>();
			for (int i = 0; i < 100 && speaker.clip == null; i++) host.WaitFor("Lobby_Members", "nobody_here", 0.1f);
			Assert.NotNull(speaker.clip);
			Assert.Equal(11025, speaker.clip.frequency);
		}
	}
}
