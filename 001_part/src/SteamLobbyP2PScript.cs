/*
 * Runs the pre-game Steam lobby over peer-to-peer packets. The lobby owner pushes the whole game
 * setup to the other members, and clients send their own name, ready and colour changes back to
 * the host. Update drives this on Globals.client_game_timer: in the lobby, the owner unlocks its
 * controls and calls SendLobbyData; once a simulation exists, it pings until connected and returns
 * to the main menu after the timeout. getMembers fills the players array that SendLobbyData sends
 * to, and assigns members to the eight company slots in game_settings_link. Every packet starts
 * with a uint type written by BinaryWriter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Steamworks;
using TMPro;
using System.IO;


public class SteamLobbyP2PScript : MonoBehaviour
{

	/// <summary>
	/// Steamworks.NET callbacks stay registered only while the Callback object is referenced, so
	/// both are held in fields rather than locals.
	/// </summary>
	protected Callback<P2PSessionRequest_t> m_CallbackP2PSessionRequest;
	protected Callback<P2PSessionConnectFail_t> m_CallbackP2PSessionConnectFail;

	public CSteamID host;

	/// <summary>
	/// Holds up to seven lobby members other than this user; getMembers rebuilds it, and any slot
	/// it does not fill keeps the default CSteamID.
	/// </summary>
	public CSteamID[] players = new CSteamID[7];  //everyone but host


	/// <summary>
	/// Deadline in Globals.client_game_timer units; Update does nothing until the game timer passes
	/// it.
	/// </summary>
	private int next_send_timer = 0;

	public bool newHost = false;

	/// <summary>
	/// Read here to choose between pinging or tearing down after a timeout, and between a full
	/// disconnect or a reconnect attempt in OnP2PSessionConnectFail.
	/// </summary>
	public bool connected = false;
	public Game_Settings_Script game_settings_link;

	public GameObject AI_Difficulty_Button;
	public GameObject Player_Difficulty_Button;
	public GameObject Gamemode_Button;
	public GameObject Galaxy_Size_Slider;
	public GameObject Number_Of_Stars_Slider;
	public GameObject Starting_Cash_Slider;
	public GameObject Starting_Loan_Slider;

	public GameObject LobbyMode_Button;
	public GameObject Lobby_Name_Input;
	public GameObject Password_Input;

	public GameObject LobbyLoadGame;

	public GameObject UseRandomSolGalaxy;

	/// <summary>
	/// Registration happens on every enable, replacing the previous Callback objects held in the
	/// fields.
	/// </summary>
	void OnEnable()
	{
		m_CallbackP2PSessionRequest = Callback<P2PSessionRequest_t>.Create(OnP2PSessionRequest);
		m_CallbackP2PSessionConnectFail = Callback<P2PSessionConnectFail_t>.Create(OnP2PSessionConnectFail);

	}



	/// <summary>
	/// Only the lobby branch moves the deadline forward, by 1003 ticks (timer 5000 gives a next
	/// send at 6003). The else branch never moves it, so once past the deadline it runs every
	/// frame.
	/// </summary>
	void Update()
	{

		//ping host to see if still connected
		if (Globals.client_game_timer > next_send_timer)
		{
			// Nothing in this method runs while the scene at build index 2 is loaded.
			if (!SceneManager.GetSceneByBuildIndex(2).isLoaded)
			{

				// Lobby branch: there is no simulation yet and the lobby UI is present. Any other
				// case falls to the ping and timeout logic below.
				if (Globals.simulation_master == null && Gamemode_Button != null)
				{
					next_send_timer = Globals.client_game_timer + 1003;


					// Ownership is checked on every tick, so a member who becomes lobby owner gets
					// the host controls on the next pass. getMembers relies on game_mode_to_pass
					// being 2 before it does slot bookkeeping.
					if (gameObject.GetComponent<SteamLobbyScript>().m_Lobby.IsValid() == true)
					{
						CSteamID owner = SteamMatchmaking.GetLobbyOwner(gameObject.GetComponent<SteamLobbyScript>().m_Lobby);
						if (owner == SteamUser.GetSteamID())
						{
							game_settings_link.game_mode_to_pass = 2;
							Gamemode_Button.GetComponent<Button>().interactable = true;

							LobbyMode_Button.GetComponent<Button>().interactable = true;
							Lobby_Name_Input.GetComponent<TMP_InputField>().interactable = true;
							Password_Input.GetComponent<TMP_InputField>().interactable = true;
							LobbyLoadGame.GetComponentInChildren<TMP_Dropdown>().interactable = false;

							UseRandomSolGalaxy.GetComponentInChildren<Toggle>().interactable = true;

							SendLobbyData();
						}

						else
						{
							game_settings_link.game_mode_to_pass = 3;
						}
					}

				}

				else
				{
					// Before time_out_timer, an unconnected client keeps pinging through
					// SteamClientScript. After it, an unconnected client whose simulation
					// game_mode is not 1 leaves the lobby, closes sessions with the server, the
					// host and every recorded player, and loads the main menu.
					if (Globals.client_game_timer < Globals.time_out_timer)
					{
						if (!connected)
						{
							gameObject.GetComponent<SteamClientScript>().Ping();
						}

					}
					else
					{
						if (!connected && Globals.simulation_master.GetComponent<Simulation_Master>().game_mode != 1)
						{

							SteamMatchmaking.LeaveLobby(Globals.networking_manager_ego.GetComponent<SteamLobbyScript>().m_Lobby);
							SteamNetworking.CloseP2PSessionWithUser(Globals.networking_manager_ego.GetComponent<SteamClientScript>().steamIDGameServer);
							SteamNetworking.CloseP2PSessionWithUser(Globals.networking_manager_ego.GetComponent<SteamLobbyP2PScript>().host);
							foreach (CSteamID player in Globals.networking_manager_ego.GetComponent<SteamLobbyP2PScript>().players)
							{
								SteamNetworking.CloseP2PSessionWithUser(player);
							}


							LoadingScreenProBase.LoadScene("main_menu");

						}
					}
				}
			}

		}
	}

	/// <summary>
	/// Rebuilds players from scratch on each call and pings each other member. The slot bookkeeping
	/// below runs only when game_mode_to_pass is 2.
	/// </summary>
	public void getMembers() //This happens when muliplayer menu is loaded, but for now just do when someone joins
	{
		players = new CSteamID[7];

		CSteamID lobby_id = gameObject.GetComponent<SteamLobbyScript>().m_Lobby;

		host = SteamMatchmaking.GetLobbyOwner(lobby_id); //If we are host Should already have it set



		// The owner forces mode 2 here so the bookkeeping below runs for it.
		if (host == SteamUser.GetSteamID())//otherwise should already be set, for host this needed because this is called later
		{
			game_settings_link.game_mode_to_pass = 2;
		}

		// First pass: any remote-human slot whose owner is no longer a lobby member is reset. The
		// owner id is cleared only when no saved lobby is loaded, so a loaded lobby keeps its
		// recorded owner.
		if (game_settings_link.game_mode_to_pass == 2)
		{
			//Check first to see if anyone left, if so then rest company to available
			for (int i = 0; i < 8; i++)
			{

				if (game_settings_link.companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_remote_human)
				{

					bool found = false;

					for (int j = 0; j < SteamMatchmaking.GetNumLobbyMembers(lobby_id); j++)
					{
						CSteamID current_player = SteamMatchmaking.GetLobbyMemberByIndex(lobby_id, j);

						if (game_settings_link.companies_to_setup[i].owner == current_player)
						{
							found = true;
						}

					}

					if (!found)
					{
						game_settings_link.ResetCompany(i);

						if (!game_settings_link.LobbyLoaded)
						{
							game_settings_link.companies_to_setup[i].owner = CSteamID.Nil;
						}

					}

				}

			}
		}


		// Second pass over every member, this user included. Example: members [self, B, C] give
		// players = [B, C, then five defaults], and both B and C are pinged.
		int player_slot = 0;
		for (int i = 0; i < SteamMatchmaking.GetNumLobbyMembers(lobby_id); i++)
		{
			CSteamID current_player = SteamMatchmaking.GetLobbyMemberByIndex(lobby_id, i);

			if (current_player != SteamUser.GetSteamID())
			{

				players[player_slot++] = current_player;
				PingUser(current_player);

			}


			// Each member is checked against the eight slots. A slot they already own is revived
			// if it shows no company: remote and not ready for others, local and ready for this
			// user. A local-human slot is marked ready.
			if (game_settings_link.game_mode_to_pass == 2)
			{
				bool found = false;

				//Look for anyone already claiming a company
				for (int j = 0; j < 8; j++)
				{
					if (game_settings_link.companies_to_setup[j].owner == current_player)
					{
						found = true;

						if (game_settings_link.companies_to_setup[j].controller_type == Constants.ControllerType.no_company_to_control)
						{
							if (current_player != SteamUser.GetSteamID())
							{
								game_settings_link.companies_to_setup[j].controller_type = Constants.ControllerType.controller_type_remote_human;
								game_settings_link.companies_to_setup[j].ready = false;

							}
							else
							{
								game_settings_link.companies_to_setup[j].controller_type = Constants.ControllerType.controller_type_local_human;
								game_settings_link.companies_to_setup[j].ready = true;
							}

							game_settings_link.companies_to_setup[j].difficulty = game_settings_link.player_difficulty;
							game_settings_link.companies_to_setup[j].owner = current_player;
						}

						else if (game_settings_link.companies_to_setup[j].controller_type == Constants.ControllerType.controller_type_local_human) //Just auto ready up host as he can force start if needed
						{
							game_settings_link.companies_to_setup[j].ready = true;
						}

					}

				}

				//look for one that is not ai is pos 7 for some people may need to give a company to our new company
				if (!found)
				{
					//Someone joined lobby
					for (int k = 0; k < 8; k++)
					{
						if (game_settings_link.companies_to_setup[k].controller_type == Constants.ControllerType.controller_type_ai || game_settings_link.companies_to_setup[k].controller_type == Constants.ControllerType.no_company_to_control)
						{
							// In a fresh lobby the slot gets an unused colour, marked taken in
							// available_colors, and a generated name. The local human is ready
							// only if this user owns the lobby.
							if (!game_settings_link.LobbyLoaded)
							{
								int available_color = game_settings_link.FindAvailableColorForCompany();
								game_settings_link.available_colors[available_color] = false; //Mark that color is now in use

								game_settings_link.companies_to_setup[k].company_color = game_settings_link.possible_colors[available_color];
								game_settings_link.companies_to_setup[k].company_name = game_settings_link.FindAvailableNameForAICompany();

								if (current_player != SteamUser.GetSteamID())
								{
									game_settings_link.companies_to_setup[k].controller_type = Constants.ControllerType.controller_type_remote_human;
									game_settings_link.companies_to_setup[k].ready = false;
								}
								else
								{
									game_settings_link.companies_to_setup[k].controller_type = Constants.ControllerType.controller_type_local_human;

									if (SteamMatchmaking.GetLobbyOwner(gameObject.GetComponent<SteamLobbyScript>().m_Lobby) == SteamUser.GetSteamID())
									{
										game_settings_link.companies_to_setup[k].ready = true;
									}
									else
									{
										game_settings_link.companies_to_setup[k].ready = false;
									}
								}

								game_settings_link.companies_to_setup[k].difficulty = game_settings_link.player_difficulty;
								game_settings_link.companies_to_setup[k].owner = current_player;
								break;
							}
							else
							{
								if (current_player != SteamUser.GetSteamID())
								{
									game_settings_link.companies_to_setup[k].controller_type = Constants.ControllerType.controller_type_remote_human;
									game_settings_link.companies_to_setup[k].ready = false;

								}
								else
								{
									game_settings_link.companies_to_setup[k].controller_type = Constants.ControllerType.controller_type_local_human;
									game_settings_link.companies_to_setup[k].ready = true;
								}

								game_settings_link.companies_to_setup[k].difficulty = game_settings_link.player_difficulty;
								game_settings_link.companies_to_setup[k].owner = current_player;
								break;
							}

						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Sends a 4-byte packet holding only packet type 0, reliably on channel 0. MemoryStream over a
	/// fixed array cannot grow, so a write past four bytes would throw.
	/// </summary>
	void PingUser(CSteamID user)
	{
		byte[] packet = new byte[4];

		using (MemoryStream memoryStream = new MemoryStream(packet))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{

				uint packet_type = 0;

				//header here
				binaryWriter.Write(packet_type); //type 
			}
		}

		SteamNetworking.SendP2PPacket(user, packet, (uint)packet.Length, EP2PSend.k_EP2PSendReliable, 0);
	}

	/// <summary>
	/// Same 4-byte layout as PingUser, but with the PingReply message type.
	/// </summary>
	public void PingReplyUser(CSteamID user)
	{

		byte[] packet = new byte[4];

		using (MemoryStream memoryStream = new MemoryStream(packet))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{

				uint packet_type = (uint)Constants.MsgType.PingReply;

				//header here
				binaryWriter.Write(packet_type); //type 
			}
		}

		SteamNetworking.SendP2PPacket(user, packet, (uint)packet.Length, EP2PSend.k_EP2PSendReliable, 0); //k_EP2PSendReliableWithBuffering for more packets lose frames

	}


	public void PingReplyRecievedUser(CSteamID user)
	{
		//reply for ping timeout with ping !!ping reply is odd because if sent by server  messages must begin with SteamNetworking.SendP2PPacket(client cs steam id, data, (uint)data.Length, EP2PSend.k_EP2PSendReliable, 0);  sent by client messages must begin with SteamNetworking.SendP2PPacket(server cs steam id, data, (uint)data.Length, EP2PSend.k_EP2PSendReliable, 0);	
	}

	/// <summary>
	/// Calls AcceptP2PSessionWithUser for every incoming request and only logs whether it
	/// succeeded.
	/// </summary>
	void OnP2PSessionRequest(P2PSessionRequest_t pCallback)
	{
		Debug.Log(string.Concat("OnP2PSesssionRequest Called steamIDRemote: ", pCallback.m_steamIDRemote));

		if (SteamNetworking.AcceptP2PSessionWithUser(pCallback.m_steamIDRemote))
		{
			Debug.Log("player connected");
		}
		else
		{
			Debug.Log("player connect error");
		}
	}

	/// <summary>
	/// Branches on which peer failed: the game server, the lobby host, or another player. Only a
	/// server failure changes state.
	/// </summary>
	void OnP2PSessionConnectFail(P2PSessionConnectFail_t pCallback) //First 2 for client?
	{
		Debug.Log(string.Concat("OnP2PSessionConnectFail Called steamIDRemote: ", pCallback.m_steamIDRemote));



		if (gameObject.GetComponent<SteamClientScript>().steamIDGameServer == pCallback.m_steamIDRemote)
		{

			// The connection had been made, so everything tied to the server is dropped. Every
			// tracked entity is destroyed and the list cleared, then areYouNextHost decides
			// whether this peer enables SteamServerScript and calls HostMigrated.
			if (connected)
			{
				connected = false;
				Globals.networking_manager_ego.GetComponent<SteamClientScript>().NotificationChatMSg("Lost connection to server");
				Debug.Log("Lost Connection to Server");
				gameObject.GetComponent<SteamClientScript>().steamIDGameServer = CSteamID.Nil;
				Globals.local_player = null;
				Globals.local_players_server_entity_id = 0;
				//Cleanup, destroy all
				foreach (GameObject entity in gameObject.GetComponent<SteamEntityManager>().entity_list)
				{
					Destroy(entity);
				}

				gameObject.GetComponent<SteamEntityManager>().entity_list.Clear();


				if (areYouNextHost())
				{
					Debug.Log("I am the next host");
					Globals.networking_manager_ego.GetComponent<SteamServerScript>().enabled = true;

					Globals.networking_manager_ego.GetComponent<SteamServerScript>().HostMigrated();

				}

				else
				{
					Debug.Log("I am not the next host");
				}
			}

			else
			{
				gameObject.GetComponent<SteamClientScript>().ConnectToServer();
			}
		}

		else
		{
			if (host == pCallback.m_steamIDRemote)
			{
				Debug.Log("Lost Connection to Host Player");
			}
			else
			{
				Debug.Log("Lost Connection to other Player");

			}

		}

	}

	/// <summary>
	/// Walks slots 0 to 7 in order, and the first human slot that is not the old host's decides. A
	/// remote human owned by someone else returns false; this user's local slot returns true. Slots
	/// owned by the departed host are skipped. Example: [remote owned by host, local, remote X]
	/// returns true; [remote X, local] returns false.
	/// </summary>
	bool areYouNextHost()
	{
		for (int i = 0; i < 8; i++)
		{
			if (Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[i].controller_type == Constants.ControllerType.controller_type_remote_human)
			{
				//kinda have a deadlock here if all disconnect

				if (Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[i].company_owner_steam_id != host)
				{
					return false;
				}
			}

			if (Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[i].controller_type == Constants.ControllerType.controller_type_local_human)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Every string is written with a length prefix, and GetMaxByteCount gives an upper bound on
	/// each string's UTF-8 size. The whole buffer is sent, so any unused tail goes out as zero
	/// bytes. RecieveLobbyData reads the fields in this same order.
	/// </summary>
	void SendLobbyData() //Send all info in middle of prelobby to prelobby to send to all who load in
	{
		int len_of_names = 0;
		for (int i = 0; i < 8; i++)
		{
			len_of_names += game_settings_link.companies_to_setup[i].company_name.Length;

		}
		int packet_size = 297 + System.Text.Encoding.UTF8.GetMaxByteCount(len_of_names) + System.Text.Encoding.UTF8.GetMaxByteCount(AI_Difficulty_Button.GetComponentInChildren<TextMeshProUGUI>().text.Length)+ System.Text.Encoding.UTF8.GetMaxByteCount(Player_Difficulty_Button.GetComponentInChildren<TextMeshProUGUI>().text.Length) + System.Text.Encoding.UTF8.GetMaxByteCount(Gamemode_Button.GetComponentInChildren<TextMeshProUGUI>().text.Length) 
																		   + System.Text.Encoding.UTF8.GetMaxByteCount(LobbyMode_Button.GetComponentInChildren<TextMeshProUGUI>().text.Length) + System.Text.Encoding.UTF8.GetMaxByteCount(Lobby_Name_Input.GetComponentInChildren<TMP_InputField>().text.Length) + System.Text.Encoding.UTF8.GetMaxByteCount(Password_Input.GetComponentInChildren<TMP_InputField>().text.Length)
																		   + System.Text.Encoding.UTF8.GetMaxByteCount(LobbyLoadGame.GetComponentInChildren<TMP_Dropdown>().captionText.text.Length);


		byte[] packet = new byte[packet_size];

		using (MemoryStream memoryStream = new MemoryStream(packet))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{

				// RecieveLobbyData starts at size_of_galaxy, so whoever hands it the reader must
				// already have read these two uint header fields.
				uint packet_type = 2;
				uint sub_type = 4;
				//header here
				binaryWriter.Write(packet_type); //type 
				binaryWriter.Write(sub_type); //sub type

				binaryWriter.Write(game_settings_link.size_of_galaxy);
				binaryWriter.Write(game_settings_link.number_of_stars);
				binaryWriter.Write(game_settings_link.use_random_sol_galaxy);


				for (int i = 0; i < 8; i++)
				{
					binaryWriter.Write((int)game_settings_link.companies_to_setup[i].controller_type);
					binaryWriter.Write((string)game_settings_link.companies_to_setup[i].company_name);
					binaryWriter.Write((int)game_settings_link.companies_to_setup[i].difficulty);
					// The colour goes as an eight-digit RGBA hex string with no leading '#'; the
					// receiver adds the '#' before parsing.
					string color_html = ColorUtility.ToHtmlStringRGBA(game_settings_link.companies_to_setup[i].company_color);
					binaryWriter.Write(color_html);
					binaryWriter.Write((ulong)game_settings_link.companies_to_setup[i].owner);
					binaryWriter.Write(game_settings_link.companies_to_setup[i].ready);
				}

				binaryWriter.Write(game_settings_link.humans_starting_cash);
				binaryWriter.Write(game_settings_link.humans_starting_loan);
				binaryWriter.Write(game_settings_link.ai_starting_cash);
				binaryWriter.Write(game_settings_link.ai_starting_loan);

				binaryWriter.Write(AI_Difficulty_Button.GetComponentInChildren<TextMeshProUGUI>().text);
				binaryWriter.Write(Player_Difficulty_Button.GetComponentInChildren<TextMeshProUGUI>().text);
				binaryWriter.Write(Gamemode_Button.GetComponentInChildren<TextMeshProUGUI>().text);
				binaryWriter.Write(LobbyMode_Button.GetComponentInChildren<TextMeshProUGUI>().text);
				binaryWriter.Write(Lobby_Name_Input.GetComponentInChildren<TMP_InputField>().text);
				binaryWriter.Write(Password_Input.GetComponentInChildren<TMP_InputField>().text);
				binaryWriter.Write(LobbyLoadGame.GetComponentInChildren<TMP_Dropdown>().captionText.text);
			}
		}


		// Sent reliably to each of the seven entries in players, on the default channel.
		foreach (CSteamID player in players)
		{
			SteamNetworking.SendP2PPacket(player, packet, (uint)packet.Length, EP2PSend.k_EP2PSendReliable); //k_EP2PSendReliableWithBuffering for more packets fewer but less stable more lose frames
		}


	}

	/// <summary>
	/// Applies the host's snapshot. For each slot, the colour it held before is freed in
	/// available_colors and the new one is marked taken, keeping the palette flags in step.
	/// Afterwards every host-only control is locked.
	/// </summary>
	public void RecieveLobbyData(BinaryReader p)
	{

		game_settings_link.size_of_galaxy = p.ReadSingle();
		game_settings_link.number_of_stars = p.ReadInt32();
		game_settings_link.use_random_sol_galaxy = p.ReadBoolean();


		for (int i = 0; i < 8; i++)
		{
			game_settings_link.companies_to_setup[i].controller_type = (Constants.ControllerType)p.ReadInt32();
			string company_name = p.ReadString();
			game_settings_link.companies_to_setup[i].difficulty = (Constants.Difficulty)p.ReadInt32();
			string color_html = p.ReadString();
			Color color_converted;
			ColorUtility.TryParseHtmlString("#" + color_html, out color_converted);


			//mark available colors
			for (int j = 0; j < game_settings_link.possible_colors.Length; j++)
			{
				if (game_settings_link.companies_to_setup[i].company_color == game_settings_link.possible_colors[j]) //Was because two people enter on the same color
				{
					game_settings_link.available_colors[j] = true;
				}
			}

			game_settings_link.companies_to_setup[i].owner = (CSteamID)p.ReadUInt64();
			bool ready = p.ReadBoolean();

			// A human slot owned by this user becomes local. Its name, readiness and colour come
			// from the packet only while the local name is still empty, so the host's echo does
			// not overwrite the user's own edits. Other human slots take all values as remote.
			if (game_settings_link.companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_local_human || game_settings_link.companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_remote_human)
			{
				if (game_settings_link.companies_to_setup[i].owner == SteamUser.GetSteamID())
				{
					game_settings_link.companies_to_setup[i].controller_type = Constants.ControllerType.controller_type_local_human;

					if (game_settings_link.companies_to_setup[i].company_name == string.Empty)
					{
						game_settings_link.companies_to_setup[i].company_name = company_name;
						game_settings_link.companies_to_setup[i].ready = ready;
						gameObject.GetComponent<SteamLobbyScript>().readyGameButtonMultiplayer.GetComponentInChildren<TextMeshProUGUI>().text = "Ready";

						game_settings_link.companies_to_setup[i].company_color = color_converted;
					}


				}
				else
				{
					game_settings_link.companies_to_setup[i].controller_type = Constants.ControllerType.controller_type_remote_human;
					game_settings_link.companies_to_setup[i].company_name = company_name;
					game_settings_link.companies_to_setup[i].ready = ready;
					game_settings_link.companies_to_setup[i].company_color = color_converted;
				}
			}

			else
			{
				game_settings_link.companies_to_setup[i].ready = ready;
				game_settings_link.companies_to_setup[i].company_name = company_name; // need to do this to see each others updates
				game_settings_link.companies_to_setup[i].company_color = color_converted;
			}

			for (int j = 0; j < game_settings_link.possible_colors.Length; j++)
			{
				if (game_settings_link.companies_to_setup[i].company_color == game_settings_link.possible_colors[j]) //Was because two people enter on the same color
				{
					game_settings_link.available_colors[j] = false;
				}
			}
		}

		// All four amounts are stored, but only the human cash and loan values are shown on
		// sliders below.
		game_settings_link.humans_starting_cash = p.ReadSingle();
		game_settings_link.humans_starting_loan = p.ReadSingle();
		game_settings_link.ai_starting_cash = p.ReadSingle();
		game_settings_link.ai_starting_loan = p.ReadSingle();

		AI_Difficulty_Button.GetComponentInChildren<TextMeshProUGUI>().text = p.ReadString();
		Player_Difficulty_Button.GetComponentInChildren<TextMeshProUGUI>().text = p.ReadString();
		Gamemode_Button.GetComponentInChildren<TextMeshProUGUI>().text = p.ReadString();
		LobbyMode_Button.GetComponentInChildren<TextMeshProUGUI>().text = p.ReadString();
		Lobby_Name_Input.GetComponentInChildren<TMP_InputField>().text = p.ReadString();
		Password_Input.GetComponentInChildren<TMP_InputField>().text = p.ReadString();
		LobbyLoadGame.GetComponentInChildren<TMP_Dropdown>().captionText.text = p.ReadString();

		UseRandomSolGalaxy.GetComponentInChildren<Toggle>().isOn = game_settings_link.use_random_sol_galaxy;

		//Update sliders
		Galaxy_Size_Slider.GetComponentInChildren<Slider>().value = game_settings_link.size_of_galaxy;
		Number_Of_Stars_Slider.GetComponentInChildren<Slider>().value = game_settings_link.number_of_stars;
		Starting_Cash_Slider.GetComponentInChildren<Slider>().value = game_settings_link.humans_starting_cash;
		Starting_Loan_Slider.GetComponentInChildren<Slider>().value = game_settings_link.humans_starting_loan;




		AI_Difficulty_Button.GetComponent<Button>().interactable = false;
		Player_Difficulty_Button.GetComponent<Button>().interactable = false;
		Gamemode_Button.GetComponent<Button>().interactable = false;
		LobbyMode_Button.GetComponent<Button>().interactable = false;
		Lobby_Name_Input.GetComponent<TMP_InputField>().interactable = false;
		Password_Input.GetComponent<TMP_InputField>().interactable = false;
		LobbyLoadGame.GetComponentInChildren<TMP_Dropdown>().interactable = false;
		Galaxy_Size_Slider.GetComponentInChildren<Slider>().interactable = false;
		Number_Of_Stars_Slider.GetComponentInChildren<Slider>().interactable = false;
		Starting_Cash_Slider.GetComponentInChildren<Slider>().interactable = false;
		Starting_Loan_Slider.GetComponentInChildren<Slider>().interactable = false;

		UseRandomSolGalaxy.GetComponentInChildren<Toggle>().interactable = false;


	}

	/// <summary>
	/// Restores the owner's editable state. The game-mode button and the load-game dropdown stay
	/// locked; Update re-enables the game-mode button for the owner on its next tick.
	/// </summary>
	public void ResetUI()
	{
		AI_Difficulty_Button.GetComponent<Button>().interactable = true;
		Player_Difficulty_Button.GetComponent<Button>().interactable = true;
		Gamemode_Button.GetComponent<Button>().interactable = false;
		Galaxy_Size_Slider.GetComponentInChildren<Slider>().interactable = true;
		Number_Of_Stars_Slider.GetComponentInChildren<Slider>().interactable = true;
		Starting_Cash_Slider.GetComponentInChildren<Slider>().interactable = true;
		Starting_Loan_Slider.GetComponentInChildren<Slider>().interactable = true;
		LobbyMode_Button.GetComponent<Button>().interactable = true;
		Lobby_Name_Input.GetComponent<TMP_InputField>().interactable = true;
		Password_Input.GetComponent<TMP_InputField>().interactable = true;
		LobbyLoadGame.GetComponentInChildren<TMP_Dropdown>().interactable = false;
		UseRandomSolGalaxy.GetComponentInChildren<Toggle>().interactable = true;
	}


	/// <summary>
	/// Only unlocks the difficulty buttons and the four sliders; their values are left as they are.
	/// </summary>
	public void SetUICasual()
	{
		AI_Difficulty_Button.GetComponent<Button>().interactable = true;
		Player_Difficulty_Button.GetComponent<Button>().interactable = true;
		Galaxy_Size_Slider.GetComponentInChildren<Slider>().interactable = true;
		Number_Of_Stars_Slider.GetComponentInChildren<Slider>().interactable = true;
		Starting_Cash_Slider.GetComponentInChildren<Slider>().interactable = true;
		Starting_Loan_Slider.GetComponentInChildren<Slider>().interactable = true;
	}

	/// <summary>
	/// Counts every slot that has a company, AI or human, and scales the map from that count.
	/// Example: four companies give galaxy size 14000 and 30 stars, with cash 100000 and loan 0.
	/// Setting Slider.value raises onValueChanged when the value changes, so listeners see the new
	/// values before the controls are locked.
	/// </summary>
	public void SetUICompetitive()
	{
		int num_of_players = 0;
		for (int i = 0; i < 8; i++)
		{
			if (game_settings_link.companies_to_setup[i].controller_type != Constants.ControllerType.no_company_to_control)
			{
				num_of_players += 1;
			}
		}

		AI_Difficulty_Button.GetComponentInChildren<TextMeshProUGUI>().text = "AI Difficulty: Normal";
		Player_Difficulty_Button.GetComponentInChildren<TextMeshProUGUI>().text = "Player Difficulty: Normal";
		game_settings_link.ChangeAIDifficultyForCustomGame(Constants.Difficulty.difficulty_normal);
		game_settings_link.ChangePlayerDifficultyForCustomGame(Constants.Difficulty.difficulty_normal);

		Galaxy_Size_Slider.GetComponentInChildren<Slider>().value = 10000 + 1000 * num_of_players;
		Number_Of_Stars_Slider.GetComponentInChildren<Slider>().value = 10 + 5 * num_of_players;
		Starting_Cash_Slider.GetComponentInChildren<Slider>().value = 100000.0f;
		Starting_Loan_Slider.GetComponentInChildren<Slider>().value = 0.0f;

		AI_Difficulty_Button.GetComponent<Button>().interactable = false;
		Player_Difficulty_Button.GetComponent<Button>().interactable = false;
		Galaxy_Size_Slider.GetComponentInChildren<Slider>().interactable = false;
		Number_Of_Stars_Slider.GetComponentInChildren<Slider>().interactable = false;
		Starting_Cash_Slider.GetComponentInChildren<Slider>().interactable = false;
		Starting_Loan_Slider.GetComponentInChildren<Slider>().interactable = false;
	}

	/// <summary>
	/// Sends a 4-byte packet holding only type 3 to the given player, reliably on the default
	/// channel.
	/// </summary>
	public void KickPlayer(CSteamID player)
	{
		byte[] packet = new byte[4];

		using (MemoryStream memoryStream = new MemoryStream(packet))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{

				uint packet_type = 3;
				//header here
				binaryWriter.Write(packet_type); //type 
			}
		}

		SteamNetworking.SendP2PPacket(player, packet, (uint)packet.Length, EP2PSend.k_EP2PSendReliable);
	}



	/// <summary>
	/// The 8 covers the type and the id. GetMaxByteCount(n) is (n+1)*3 for UTF-8, which leaves room
	/// for the string's length prefix. Example: "Acme" gives 8 + 15 = 23 bytes, of which 13 are
	/// written and the rest sent as zeros. Sent to the host only.
	/// </summary>
	public void SendCompanyNameUpdate(int company_id, string name)
	{
		int packet_size = 8 + System.Text.Encoding.UTF8.GetMaxByteCount(name.Length);
		byte[] packet = new byte[packet_size];

		using (MemoryStream memoryStream = new MemoryStream(packet))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				uint packet_type = 6;
				binaryWriter.Write(packet_type); //type  
				binaryWriter.Write(company_id);
				binaryWriter.Write(name);
			}
		}

		SteamNetworking.SendP2PPacket(host, packet, (uint)packet.Length, EP2PSend.k_EP2PSendReliable); //k_EP2PSendReliableWithBuffering for more packets lose frames

	}

	/// <summary>
	/// Exactly 9 bytes: a 4-byte type, a 4-byte id and a 1-byte bool.
	/// </summary>
	public void SendPlayerReadyUpdate(int company_id, bool ready)
	{
		int packet_size = 9;
		byte[] packet = new byte[packet_size];

		using (MemoryStream memoryStream = new MemoryStream(packet))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				uint packet_type = 8;

				binaryWriter.Write(packet_type); //type  
				binaryWriter.Write(company_id);
				binaryWriter.Write(ready);
			}
		}

		SteamNetworking.SendP2PPacket(host, packet, (uint)packet.Length, EP2PSend.k_EP2PSendReliable, 0); //k_EP2PSendReliableWithBuffering for more packets lose frames

	}

	/// <summary>
	/// 24 bytes holds the 4-byte type, the 4-byte id, a 1-byte length prefix and the 8 hex
	/// characters, 17 bytes in all, with the rest sent as zeros.
	/// </summary>
	public void SendCompanyColorUpdate(int company_id, Color colour)
	{
		int packet_size = 24;
		byte[] packet = new byte[packet_size];

		using (MemoryStream memoryStream = new MemoryStream(packet))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				uint packet_type = 9;
				binaryWriter.Write(packet_type); //type  
				binaryWriter.Write(company_id);
				string color_html = ColorUtility.ToHtmlStringRGBA(colour);
				binaryWriter.Write(color_html);
			}
		}

		SteamNetworking.SendP2PPacket(host, packet, (uint)packet.Length, EP2PSend.k_EP2PSendReliable); //k_EP2PSendReliableWithBuffering for more packets lose frames

	}


	/// <summary>
	/// Both fields are read before the range check, so the reader is fully consumed even when the
	/// update is ignored. Valid ids are 0 to 7.
	/// </summary>
	public void RecieveCompanyNameUpdate(BinaryReader p)
	{
		int company_id = p.ReadInt32();
		string name = p.ReadString();

		if (company_id < 0 || company_id >= 8)
		{
			return;
		}

		game_settings_link.companies_to_setup[company_id].company_name = name;
	}

	/// <summary>
	/// Reads both fields before the range check, as in RecieveCompanyNameUpdate, and only then sets
	/// the slot's ready flag.
	/// </summary>
	public void RecievePlayerReadyUpdate(BinaryReader p)
	{
		int company_id = p.ReadInt32();
		bool ready = p.ReadBoolean();

		if (company_id < 0 || company_id >= 8)
		{
			return;
		}

		game_settings_link.companies_to_setup[company_id].ready = ready;
	}

	/// <summary>
	/// Example: slot 2 moving from possible_colors[1] to possible_colors[4] sets
	/// available_colors[1] true, then available_colors[4] false. A colour outside the palette marks
	/// no entry as taken.
	/// </summary>
	public void RecieveCompanyColorUpdate(BinaryReader p)
	{
		int company_id = p.ReadInt32();
		string color_html = p.ReadString();

		if (company_id < 0 || company_id >= 8)
		{
			return;
		}

		Color color_converted;
		ColorUtility.TryParseHtmlString("#" + color_html, out color_converted);
		//Free up old color
		for (int j = 0; j < game_settings_link.possible_colors.Length; j++)
		{
			if (game_settings_link.companies_to_setup[company_id].company_color == game_settings_link.possible_colors[j])
			{
				game_settings_link.available_colors[j] = true;
			}
		}

		game_settings_link.companies_to_setup[company_id].company_color = color_converted;

		//Mark unavailable again

		for (int j = 0; j < game_settings_link.possible_colors.Length; j++)
		{
			if (game_settings_link.companies_to_setup[company_id].company_color == game_settings_link.possible_colors[j])
			{
				game_settings_link.available_colors[j] = false;
			}
		}
	}

}
