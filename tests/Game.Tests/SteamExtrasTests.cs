using System.IO;
using System.Linq;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Stats and leaderboards, the ship editor, workshop mods, VR settings.</summary>
	[Collection("host")]
	public class SteamExtrasTests
	{
		static string SteamDir => System.Environment.GetEnvironmentVariable("STEAM_STANDIN_DIR");
		/// <summary>
		/// The local user id in decimal, used as the file name of the stats and as the key in
		/// leaderboard scores.
		/// </summary>
		static string MyId => Steamworks.SteamUser.GetSteamID().m_SteamID.ToString();

		static void StartNormalGame(GameHost host)
		{
			host.Run("click Canvas MenuScript.Single_Player_Button_Press");
			host.Run("click Canvas MenuScript.Predefined_New_Game_Button_Press");
			host.Run("click Canvas MenuScript.PredefinedNormalButtonPressed");
			host.Run("click Canvas MenuScript.PredefinedOptionsAcceptButtonPress");
			host.Wait(1);
		}

		/// <summary>Opens the editor from the menu, drags a hull, an engine and a wing onto the ship, moves the engine.</summary>
		static void BuildShip(GameHost host)
		{
			host.Run("click Canvas MenuScript.ModsButtonPress");
			host.Run("click Canvas MenuScript.ModsCreateModsButtonPress");
			host.Run("click Canvas MenuScript.ModsCreateModsCreateStarshipButtonPress");
			// Three seconds lets the editor scene load before its part lists are requested.
			host.Wait(3);
			host.Run("click ShipEditor ShipEditorScript.GetHulls");
			// Drag targets are screen coordinates; the hull goes first so the engine and wing have
			// a ship to attach to.
			host.Run("drag ShipEditor/Content/hull_a(Clone) 960 540");
			host.Run("click ShipEditor ShipEditorScript.GetEngines");
			host.Run("drag ShipEditor/Content/engine_b(Clone) 700 400");
			host.Run("click ShipEditor ShipEditorScript.GetWings");
			host.Run("drag ShipEditor/Content/wing_a(Clone) 1200 500");
		}

		[Fact]
		public void ShipEditorPlacesPartsAndSavesPreviewAndIcon()
		{
			GameHost host = new GameHost();
			host.Start();
			BuildShip(host);
			Transform engine = GameHost.Find("ship_parent/engine_b(Clone)").transform;
			Vector3 placed = engine.localPosition;
			host.Run("drag ship_parent/engine_b(Clone)/engine_b_mesh 800 300");
			Assert.NotEqual(placed, engine.localPosition);
			// After the move the engine stays at or above y 0.
			Assert.True(engine.localPosition.y >= 0f);

			var parts = GameHost.Find("ship_parent").GetComponentsInChildren<DropshipElement>();
			// Parts appear in placing order; the number is the variant within the type, so
			// engine_b is 1 and the _a parts are 0.
			Assert.Equal(new[] { "Hull 0", "Engine 1", "Wing 0" }, parts.Select(p => p.ship_part_type + " " + p.id).ToArray());

			host.Run("click ShipEditor ShipEditorScript.SaveButtonPress");
			host.Wait(0.2f);
			Assert.True(File.Exists(Application.dataPath + "/Mods/icon.png"));
			Assert.NotNull(GameHost.Find("Preview_Image").GetComponent<UnityEngine.UI.RawImage>().texture);
			Assert.True(GameHost.Find("Mod_Page").activeSelf);
		}

		[Fact]
		public void ShipModIsUploadedListedSubscribedAndBuyableAfterTheNextStart()
		{
			GameHost host = new GameHost();
			host.Start();
			BuildShip(host);
			host.Run("click ShipEditor ShipEditorScript.SaveButtonPress");
			host.Wait(0.2f);
			host.Run("text Title_Inputbox Comet Hauler");
			host.Run("text Description_Inputbox A fast little freighter");
			host.Run("click NetworkingManager SteamUgcScript.CreateItemButton");
			// One frame shows the upload marker while the upload is pending; half a second later
			// it is hidden again.
			host.Frame();
			GameObject uploading = GameHost.Find("Uploading");
			Assert.True(uploading.activeSelf);
			host.Wait(0.5f);
			Assert.False(uploading.activeSelf);

			host.Run("click Canvas MenuScript.ModsGetModsButtonPress");
			host.Run("click NetworkingManager SteamUgcScript.GetModsButton");
			host.Wait(0.1f);
			Assert.Contains("Comet Hauler\nA fast little freighter", host.Run("show Mod_List"));
			Assert.NotNull(GameHost.Find("Mod_List/ItemListPrefab(Clone)").GetComponent<ModItemScript>().PreviewImage.GetComponent<UnityEngine.UI.RawImage>().texture);

			host.Run("click Mod_List/ItemListPrefab(Clone) ModItemScript.SubTickButtonPress true");
			host.Wait(0.1f);
			host.Run("click NetworkingManager SteamUgcScript.ManageModsButton");
			host.Wait(0.1f);
			Assert.Contains("Comet Hauler", host.Run("show Mod_List"));
			Assert.True(GameHost.Find("Mod_List/ItemListPrefab(Clone)").GetComponent<ModItemScript>().SubTick.GetComponent<UnityEngine.UI.Toggle>().isOn);

			// The next start: the subscribed mod is loaded from its download and sold as a ship type.
			host.Start();
			AssetBundleManager mods = GameHost.Find("AssetBundleManager").GetComponent<AssetBundleManager>();
			Assert.Single(mods.starship_mods);
			// Inactive children are counted too: hull, engine and wing give 3.
			Assert.Equal(3, mods.starship_mods[0].starship_type_prefab.GetComponentsInChildren<DropshipElement>(true).Length);
			StartNormalGame(host);
			host.Run("click Ships_Button Open_Window_Button.OpenWindow");
			host.Run("click purchase_new_ship_Button Open_Window_Button.OpenWindow");
			// The order list shows the ship as "test mod ship", not under its workshop title.
			Assert.Contains("test mod ship", host.Run("show order_ship_panel_scrollview_content_transform"));

			host.Run("click Menu_Button Open_Window_Button.OpenMenuWindow");
			host.Run("click InGame_Menu InGame_Menu_Script.LeaveGameButtonPress");
			host.Run("click Canvas MenuScript.ModsButtonPress");
			host.Run("click Canvas MenuScript.ModsManageModsButtonPress");
			host.Run("click NetworkingManager SteamUgcScript.ManageModsButton");
			host.Wait(0.1f);
			host.Run("click Mod_List/ItemListPrefab(Clone) ModItemScript.SubTickButtonPress false");
			host.Wait(0.1f);
			// Unticking the mod must leave no subscribed items.
			Assert.Equal(0u, Steamworks.SteamUGC.GetNumSubscribedItems());
		}

		[Fact]
		public void StatsAreStoredAndTheTenYearLeaderboardShowsTheRanksAroundThePlayer()
		{
			string board = Path.Combine(SteamDir, "leaderboards", "Normal Net Worth After 10 Years.json");
			Directory.CreateDirectory(Path.GetDirectoryName(board));
			Directory.CreateDirectory(Path.Combine(SteamDir, "users"));
			// Two other players of this machine who reached the ten-year mark before.
			File.WriteAllText(Path.Combine(SteamDir, "users", "76561190000000901.json"), "{\"id\":76561190000000901,\"name\":\"Vega Lines\",\"pid\":0}");
			File.WriteAllText(Path.Combine(SteamDir, "users", "76561190000000902.json"), "{\"id\":76561190000000902,\"name\":\"Orion Cargo\",\"pid\":0}");
			// With scores of 900,000,000 and 1,000, the player ranks second whenever their net
			// worth lies between them.
			File.WriteAllText(board, "{\"name\":\"Normal Net Worth After 10 Years\",\"scores\":{\"76561190000000901\":900000000,\"76561190000000902\":1000}}");

			GameHost host = new GameHost();
			host.Start();
			StartNormalGame(host);
			JObject stats = JObject.Parse(File.ReadAllText(Path.Combine(SteamDir, "stats", MyId + ".json")));
			Assert.Equal(101, (int)stats["stats"]["version"]);
			Assert.True((int)stats["stats"]["maxCash"] > 0);
			JObject net = JObject.Parse(File.ReadAllText(Path.Combine(SteamDir, "leaderboards", "Normal Net Worth.json")));
			Assert.True((int)net["scores"][MyId] > 0);

			// The last day of 2059; at the fastest speed the year turns within a second.
			host.Run("click Simulation_Master Simulation_Master.current_date 3599");
			host.Run("click Simulation_Master Simulation_Master.current_day 30");
			host.Run("click Simulation_Master Simulation_Master.current_month 12");
			host.Run("click Simulation_Master Simulation_Master.current_year 2059");
			for (int i = 0; i < 3; i++) host.Run("click Simulation_Master Simulation_Master.GameSpeedIncreaseButtonClicked");
			host.Wait(1.5f);

			string shown = host.Run("show LeaderBoard_panel");
			Assert.StartsWith("10 Year Milestone\n", shown);
			Assert.Contains("#1\nVega Lines\n$900000000", shown);
			Assert.Contains("#2\nPlayer\n$", shown);
			Assert.Contains("#3\nOrion Cargo\n$1000", shown);
			// The milestone board pauses the game.
			Assert.Equal(0f, Time.timeScale);
			stats = JObject.Parse(File.ReadAllText(Path.Combine(SteamDir, "stats", MyId + ".json")));
			Assert.Contains("10yearMilestone", stats["achievements"].Select(a => (string)a));
		}

		[Fact]
		public void VrStaysOffWithoutAHeadsetAndItsSettingsAreKeptAcrossStarts()
		{
			GameHost host = new GameHost();
			host.Start();
			host.Run("click Canvas MenuScript.Options_Button_Press");
			host.Run("click Canvas MenuScript.VRSettingsPage_Button_Press");
			host.Run("click Canvas VRModeScript.VRModeToggle");
			// Read before the toggle, which flips it, so the page should then offer the opposite
			// action.
			bool mirror = UnityEngine.VR.VRSettings.showDeviceView;
			host.Run("click Canvas VRModeScript.VRMirrorToggle mirror");
			host.Run("click renderScale Slider.value 0.75");
			host.Run("click Canvas VRModeScript.VRRenderScale renderScale");
			host.Run("click viewportScale Slider.value 0.9");
			host.Run("click Canvas VRModeScript.VRRenderViewportScale viewportScale");

			// A second start shows whether the settings were kept.
			host.Start();
			host.Run("click Canvas MenuScript.Options_Button_Press");
			host.Run("click Canvas MenuScript.VRSettingsPage_Button_Press");
			string shown = host.Run("show VR_Settings_Page");
			// Without a headset VR stays off, so the page still offers to enable it.
			Assert.Contains("Enable VR", shown);
			Assert.Contains(mirror ? "Enable Mirror" : "Disable Mirror", shown);
			Assert.Contains("Render Scale: 0.75", shown);
			// The viewport scale is shown to two decimals.
			Assert.Contains("Viewport Scale: 0.90", shown);
			Assert.Equal(0.75f, UnityEngine.VR.VRSettings.renderScale);
		}
	}
}
