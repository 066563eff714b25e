/*
 * Runs the host side of a Steam multiplayer session. It starts a Steam game server, accepts
 * peer-to-peer sessions, and gives each remote player a SteamServerEntity child object in
 * entity_list. It decodes incoming messages such as pings, chat, movement, voice, kicks and player
 * requests, and hands those requests to the simulation's managers. It also streams simulation
 * state back to clients. Update drives everything: it pumps Steam callbacks, sends movement and
 * positions every 333 timer ticks, and every 1003 ticks advances the gameState machine, announces
 * the state and sends a rotating batch of object updates.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using Steamworks;
using UnityEngine.UI;

/// <summary>
/// Calls GetComponent for SteamNetworkingScript and SteamLobbyScript on its own GameObject, so both
/// must sit beside it. Every outgoing buffer starts with a UInt32 MsgType; Packet messages then
/// carry a UInt32 PacketType, and receivers depend on that order.
/// </summary>
public class SteamServerScript : MonoBehaviour
{
	/// <summary>
	/// Holds the eight setup slots in companies_to_setup, indexed 0 to 7. PlayerConnected matches a
	/// connecting player to a slot by owner. CreateCompany claims a free or AI slot.
	/// SendCompanyData writes all eight to the client.
	/// </summary>
	public Game_Settings_Script game_settings_script_link;
	/// <summary>
	/// Instantiated once per accepted player and parented under this object. It must carry a
	/// SteamServerEntity component, because PlayerConnected reads it straight after Instantiate.
	/// </summary>
	public GameObject clientPrefab;
	/// <summary>
	/// Incremented before it is assigned, so the first player gets last_entity_id + 1. Ids are
	/// never reused, even after a player leaves.
	/// </summary>
	public int last_entity_id;
	/// <summary>
	/// PlayerConnected sets this to players_connecting and CheckGameState moves it on. In any state
	/// other than players_ready, Update keeps the simulation paused and the periodic position and
	/// game-update sends are skipped.
	/// </summary>
	public Constants.GameState gameState = Constants.GameState.players_in_lobby;
	/// <summary>
	/// CheckGameState leaves players_connecting only when the entity count is at least this value.
	/// SaveGameLoaded and HostMigrated set it to 1.
	/// </summary>
	public int expected_players;
	/// <summary>
	/// Can hold the local Steam user's own entity, because CheckGameState compares entries against
	/// SteamUser.GetSteamID. Most broadcasts skip that entry. Chat, movement, game-state,
	/// back-to-lobby and disconnect sends go to every entry, the local one included.
	/// </summary>
	public List<SteamServerEntity> entity_list = new List<SteamServerEntity> ();

	/// <summary>
	/// Deadlines measured in Globals.client_game_timer units. Update fires a send once the timer is
	/// strictly greater than the deadline, then moves the deadline forward.
	/// </summary>
	private int next_movement_send_timer;
	private int next_update_send_timer;
	private int next_join_send_timer;


	/// <summary>
	/// Round-robin cursors into the simulation's lists. SendGameUpdates sends from each cursor
	/// forward and wraps it to 0 when it reaches the list's count.
	/// </summary>
	public int last_obj_send_index;
	public int last_spaceport_send_index;
	public int last_companies_send_index;
	public int last_flight_send_index;
	public int last_ships_send_index;
	public int last_utility_ships_send_index;
	public int last_passenger_send_index;
	public int last_ai_send_index;

	/// <summary>
	/// Batch sizes for one SendGameUpdates call: 10 celestial objects and 10 starships, and 1 of
	/// each other kind. A list of n entries therefore takes ceil(n / batch) update ticks to cover.
	/// </summary>
	private int max_obj_send_per_pacekt = 10;
	private int max_spaceport_send_per_pacekt = 1;
	private int max_companies_send_per_pacekt = 1;
	private int max_flight_send_per_pacekt = 1;
	private int max_ships_send_per_pacekt = 10;
	private int max_utility_ships_send_per_pacekt = 1;
	private int max_passenger_send_per_pacekt = 1;
	private int max_ai_send_per_pacekt = 1;

	/// <summary>
	/// Set when a player left without being kicked, when a loaded save has remote human companies,
	/// or after a host migration. SendReconnectRequestToDisconnectedPlayers clears it, then sets it
	/// again if any owner is still absent.
	/// </summary>
	private bool disconnected_players;
	/// <summary>
	/// Records that Update, not the player, paused the simulation. Only this pause is lifted
	/// automatically when play reaches players_ready.
	/// </summary>
	private bool forced_pause;

	#region UNITY
	private const string VERSION = "1.0.0.0";
	/// <summary>
	/// These three ports go to GameServer.Init in its argument order, after the IP argument.
	/// </summary>
	private const ushort AUTHENTICATION_PORT = 8766;
	private const ushort SERVER_PORT = 27015;
	private const ushort MASTER_SERVER_UPDATER_PORT = 27016;

	/// <summary>
	/// The Callback objects are kept in fields so they stay referenced while the component lives.
	/// Their handlers run only from inside GameServer.RunCallbacks in Update.
	/// </summary>
	protected Callback<SteamServersConnected_t> m_CallbackSteamServersConnected;
	protected Callback<SteamServerConnectFailure_t> m_CallbackSteamServersConnectFailure;
	protected Callback<SteamServersDisconnected_t> m_CallbackSteamServersDisconnected;
	protected Callback<GSPolicyResponse_t> m_CallbackPolicyResponse;
	protected Callback<ValidateAuthTicketResponse_t> m_CallbackGSAuthTicketResponse;
	protected Callback<P2PSessionRequest_t> m_CallbackP2PSessionRequest;
	protected Callback<P2PSessionConnectFail_t> m_CallbackP2PSessionConnectFail;

	/// <summary>
	/// Stays false when GameServer.Init fails; Update then returns at once and no Steam or game
	/// traffic is handled.
	/// </summary>
	public bool m_bInitialized = false;
	/// <summary>
	/// Set and cleared only by the Steam connection callbacks. While true, Update pushes the server
	/// details to Steam every frame.
	/// </summary>
	public bool m_bConnectedToSteam = false;

	/// <summary>
	/// Pushed by SendUpdatedServerDetailsToSteam, which replaces the test name, map and player
	/// count set in OnEnable once the server connects.
	/// </summary>
	public string m_strServerName = "Interstellar Transport Company"; 
	public string m_strMapName = "Interstellar Transport Company"; 
	public int m_nMaxPlayers = 8; 
	#endregion 


	/// <summary>
	/// Registers the callbacks before Init so that no early event is lost. It then starts the
	/// server in authenticated secure mode, sets the listing details, logs on anonymously and
	/// enables heartbeats.
	/// </summary>
	private void OnEnable()
	{
		m_CallbackSteamServersConnected = Callback<SteamServersConnected_t>.CreateGameServer( OnSteamServersConnected );
		m_CallbackSteamServersConnectFailure = Callback<SteamServerConnectFailure_t>.CreateGameServer( OnSteamServersConnectFailure );
		m_CallbackSteamServersDisconnected = Callback<SteamServersDisconnected_t>.CreateGameServer( OnSteamServersDisconnected );
		m_CallbackPolicyResponse = Callback<GSPolicyResponse_t>.CreateGameServer( OnPolicyResponse );
		m_CallbackGSAuthTicketResponse = Callback<ValidateAuthTicketResponse_t>.CreateGameServer( OnValidateAuthTicketResponse );
		m_CallbackP2PSessionRequest = Callback<P2PSessionRequest_t>.CreateGameServer( OnP2PSessionRequest );
		m_CallbackP2PSessionConnectFail = Callback<P2PSessionConnectFail_t>.CreateGameServer( OnP2PSessionConnectFail );

		// Cleared before Init, so a failed start leaves both flags false and the early return
		// below leaves Update inert.
		m_bInitialized = false; 
		m_bConnectedToSteam = false; 

		EServerMode eMode = EServerMode.eServerModeAuthenticationAndSecure;
		// Passing 0 as the first argument gives no specific address to bind. A false result skips
		// logon and heartbeats entirely.
		m_bInitialized = GameServer.Init(0, AUTHENTICATION_PORT, SERVER_PORT, MASTER_SERVER_UPDATER_PORT, eMode, VERSION);
		if(m_bInitialized == false)
		{
			Debug.Log("SteamGameServer_Init call failed");
			return;
		}

		SteamGameServer.SetModDir(string.Empty); 
		SteamGameServer.SetProduct("SteamworksExample");
		SteamGameServer.SetGameDescription("Steamworks Example");

		SteamGameServer.SetPasswordProtected(false); 

		// These initial listing values last only until OnSteamServersConnected calls
		// SendUpdatedServerDetailsToSteam with the m_ fields.
		SteamGameServer.SetMaxPlayerCount(8); 
		SteamGameServer.SetServerName ("Test Server");
		SteamGameServer.SetMapName ("Test Map");
		// The logon result arrives later, through OnSteamServersConnected or
		// OnSteamServersConnectFailure, once Update pumps RunCallbacks.
		SteamGameServer.LogOnAnonymous();
		SteamGameServer.EnableHeartbeats (true);

		Debug.Log("Started.");
	}
	/// <summary>
	/// Undoes OnEnable in reverse order: heartbeats stop, the server logs off, and then the Steam
	/// game server API is shut down.
	/// </summary>
	private void OnDisable()
	{
		SteamGameServer.EnableHeartbeats (false);
		SteamGameServer.LogOff();

		GameServer.Shutdown();

		Debug.Log("Shutdown.");
	}

	/// <summary>
	/// Runs each frame. It first pumps Steam and then performs the timed sends. Last, it forces a
	/// pause while the session is not in players_ready, and releases that pause when play starts.
	/// </summary>
	private void Update()
	{
		if (m_bInitialized == false)
		{
			return;
		}

		// Without this call none of the Callback handlers fire, so connection state, P2P session
		// requests and connection failures would never be processed.
		GameServer.RunCallbacks();

		if (m_bConnectedToSteam)
		{
			SendUpdatedServerDetailsToSteam();
		}

		// Example: if the timer reads 1000, the next deadline is 1333, and the next send happens
		// on the first frame where the timer exceeds 1333.
		if (Globals.client_game_timer > next_movement_send_timer) {
			next_movement_send_timer = Globals.client_game_timer + 333;
			SendMovementVariables ();

			// Planet, ship and utility-ship positions are sent only during play. Movement packets
			// go out in every state, so lobby and loading clients still see each other.
			if (gameState == Constants.GameState.players_ready) {
				SendPlanetPositionUpdate ();
				SendShipPositionUpdate ();
				SendUtilityShipPositionUpdate ();
			}
		}

		// CheckGameState runs before the state notice, so clients learn about a transition on the
		// same tick it happens. Game updates follow only when the new state is players_ready.
		if (Globals.client_game_timer > next_update_send_timer) {
			next_update_send_timer = Globals.client_game_timer + 1003;


			CheckGameState ();
			NotifyClientOfGameStateChangeSendPacket ();

			if (gameState == Constants.GameState.players_ready) {
				SendGameUpdates ();
			}
		}



		if (disconnected_players && Globals.client_game_timer > next_join_send_timer) {
			next_join_send_timer = Globals.client_game_timer + 5000;
		}

		// Speed 0 and the paused flag are applied again every frame while the session is not
		// ready. Any change made during that time is overwritten on the next frame.
		if (gameState != Constants.GameState.players_ready) {
			if (Globals.simulation_master != null) {
				Globals.simulation_master.GetComponent<Simulation_Master> ().UpdateGameSpeed (0);
				Globals.simulation_master.GetComponent<Simulation_Master> ().game_is_paused = true;
				forced_pause = true;
			}
		} else {
			// Restores the stored game_speed_setting only when this script caused the pause. A
			// pause the host chose during play is left alone.
			if (Globals.simulation_master != null && forced_pause) {
				Globals.simulation_master.GetComponent<Simulation_Master> ().UpdateGameSpeed (Globals.simulation_master.GetComponent<Simulation_Master> ().game_speed_setting);
				Globals.simulation_master.GetComponent<Simulation_Master> ().game_is_paused = false;
				forced_pause = false;
			}
		}
	}
	#region Steam Callbacks

	/// <summary>
	/// Marks the server as connected and immediately pushes the configured name, map and player
	/// limit, replacing the test values.
	/// </summary>
	private void OnSteamServersConnected(SteamServersConnected_t pLogonSuccess)
	{
		Debug.Log("Connected to Steam successfully");

		m_bConnectedToSteam = true;
		SendUpdatedServerDetailsToSteam();
	}

	/// <summary>
	/// Clearing the flag stops Update from pushing server details until a later connect callback
	/// sets it again.
	/// </summary>
	private void OnSteamServersConnectFailure(SteamServerConnectFailure_t pConnectFailure)
	{
		m_bConnectedToSteam = false; 
		Debug.Log("Failed to connect to Steam");
	}

	private void OnSteamServersDisconnected(SteamServersDisconnected_t pLoggedOff)
	{
		m_bConnectedToSteam = false; 
		Debug.Log("Got logged out of Steam");
	}

	/// <summary>
	/// Called after logon with the Steam policy result. It only logs whether the server is VAC
	/// secured, and its SteamID.
	/// </summary>
	private void OnPolicyResponse(GSPolicyResponse_t pPolicyResponse)
	{
		// Check if we are VAC secured
		if (SteamGameServer.BSecure()) {
			Debug.Log ("VAC Secure!");

		} else {
			Debug.Log ("VAC not Secure!");
		}

		Debug.Log("Game server SteamID:" + SteamGameServer.GetSteamID() );  
	}

	private void OnValidateAuthTicketResponse(ValidateAuthTicketResponse_t pResponse)
	{
		Debug.Log( "OnValidateAuthTicketResponse Called steamID: " + pResponse.m_SteamID );
	}

	/// <summary>
	/// The session must be accepted before any packet from that peer can be read or sent.
	/// PlayerConnected then registers the peer, and it ignores peers already in entity_list.
	/// </summary>
	private void OnP2PSessionRequest( P2PSessionRequest_t pCallback)
	{ 
		Debug.Log( "OnP2PSesssionRequest Called steamIDRemote: " + pCallback.m_steamIDRemote );
		if( SteamGameServerNetworking.AcceptP2PSessionWithUser( pCallback.m_steamIDRemote ) )
		{ 
			PlayerConnected( pCallback.m_steamIDRemote );
		}
		else {
			Debug.Log ("player connect error");
		}
	}

	/// <summary>
	/// A failed P2P session is handled as a voluntary leave, not a kick. The entity is removed, a
	/// "Left" chat goes out and disconnected_players is set.
	/// </summary>
	private void OnP2PSessionConnectFail( P2PSessionConnectFail_t pCallback)
	{ 
		Debug.Log( "OnP2PSessionConnectFail Called steamIDRemote: " + pCallback.m_steamIDRemote );
		HandelClientDisconnet (pCallback.m_steamIDRemote, false);
	}

	/// <summary>
	/// Update calls this every frame while connected, so edits to m_nMaxPlayers, m_strServerName or
	/// m_strMapName reach the server listing without any further call.
	/// </summary>
	private void SendUpdatedServerDetailsToSteam()
	{ 
		SteamGameServer.SetMaxPlayerCount(m_nMaxPlayers);
		SteamGameServer.SetPasswordProtected(false);
		SteamGameServer.SetServerName(m_strServerName);
		SteamGameServer.SetBotPlayerCount(0); 
		SteamGameServer.SetMapName(m_strMapName);
	}

	/// <summary>
	/// Returns the game server's own SteamID, which differs from the local user's SteamUser ID used
	/// to filter broadcasts.
	/// </summary>
	public CSteamID GetServerSteamID()
	{
		return SteamGameServer.GetSteamID ();
	}
	#endregion

	#region Sending

	/// <summary>
	/// Every send in this class goes through here on channel 0, through SteamNetworkingScript on
	/// the same GameObject. The reliable flag picks guaranteed or best-effort delivery.
	/// </summary>
	public void SendP2PPacket(byte[] bytes, CSteamID ClientID, bool reliable)
	{
		GetComponent<SteamNetworkingScript> ().SendP2PPacketToClient (bytes, ClientID, (int)0, reliable);
	}

	/// <summary>
	/// Sends one shared buffer to each non-null entity except the local Steam user's own entity.
	/// </summary>
	public void SendP2PPacketToAll(byte[] bytes, bool reliable)
	{
		foreach (SteamServerEntity Entity in entity_list)
		{
			if(Entity != null && Entity.SteamID != SteamUser.GetSteamID())
			{
				SendP2PPacket (bytes, Entity.SteamID, reliable);
			}
		}
	}
	#endregion

	#region Receiving


	/// <summary>
	/// Expects the reader at the start of the message. The first UInt32 chooses the handler, and
	/// each handler reads the rest of the stream in its own fixed order.
	/// </summary>
	public void ReadP2PPacket(BinaryReader b, CSteamID SteamIdRemote)
	{
		Constants.MsgType type = (Constants.MsgType) b.ReadUInt32();

		// Types not listed here, and PingReply, are consumed and ignored without any reply.
		switch (type) {
		case Constants.MsgType.Ping:
			PingReply (SteamIdRemote);
			break;
		case Constants.MsgType.PingReply:
			break;
		case Constants.MsgType.Packet:
			HandlePacket (b, SteamIdRemote);
			break;
		case Constants.MsgType.GameKick:
			KickPlayer (b, SteamIdRemote);
			break;
		}
	}

	/// <summary>
	/// Reads the second UInt32 header field. Only chat, movement, voice and notify are acted on
	/// from clients; every other packet type is dropped.
	/// </summary>
	private void HandlePacket(BinaryReader p, CSteamID SteamIdRemote)
	{

		Constants.PacketType type = (Constants.PacketType)p.ReadUInt32 ();
		switch (type) {
		case Constants.PacketType.chat:
			RecieveGameChatMSG (p, SteamIdRemote);
			break;
		case Constants.PacketType.entityMovement:
			NetworkPlayerMovementRequest (p, SteamIdRemote);
			break;
		case Constants.PacketType.voice:
			RelayVoice (p, SteamIdRemote);
			break;
		case Constants.PacketType.notify:
			HandelNotifyRemotePlayer (p, SteamIdRemote);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Reads a third UInt32 for the request kind, then passes the reader, now positioned after that
	/// header, to the manager that owns the data. That manager reads the remaining fields. Kinds
	/// not listed here are ignored.
	/// </summary>
	private void HandelNotifyRemotePlayer(BinaryReader p, CSteamID SteamIdRemote)
	{
		Constants.NotifySubPacketType type = (Constants.NotifySubPacketType)p.ReadUInt32 ();
		print ("Server Handle Notify Sub Packet: " + type);
		switch (type) {
		case Constants.NotifySubPacketType.updatedCargoRuleForRouteStop:

			Globals.simulation_master.GetComponent<Simulation_Master> ().flight_manager_link.NotifyHostOfUpdatedRouteStopCargoRulesReceivePacket (p);
			break;
		case Constants.NotifySubPacketType.NewStopOnRoute:

			Globals.simulation_master.GetComponent<Simulation_Master> ().flight_manager_link.NotifyHostOfNewStopOnRouteRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.GateLeaseChange:

			Globals.simulation_master.GetComponent<Simulation_Master> ().spaceport_manager_link.NotifyHostOfGateLeaseChangeRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.BuyShip:

			Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.NotifyHostOfBuyShipRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.NewFlight:

			Globals.simulation_master.GetComponent<Simulation_Master> ().flight_manager_link.NotifyHostOfNewFlightRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.RouteNameChange:

			Globals.simulation_master.GetComponent<Simulation_Master> ().flight_manager_link.NotifyHostOfRouteNameChangeRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.RouteDelete:

			Globals.simulation_master.GetComponent<Simulation_Master> ().flight_manager_link.NotifyHostOfRouteDeleteRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.RouteStopDelete:

			Globals.simulation_master.GetComponent<Simulation_Master> ().flight_manager_link.NotifyHostOfRouteStopDeleteRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.AssignStarshipToRoute:

			Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.NotifyHostOfAssignStarshipToRouteRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.ChangeStarshipStatus:

			Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.NotifyHostOfChangeStarshipStatusRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.RequestStarshipChangeToRunning:

			Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.NotifyHostOfAttemptToSwitchShipFromStoppedToRunningReceivePacket (p);
			break;
		case Constants.NotifySubPacketType.ColonizePlanetoid:

			Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.NotifyHostOfColonizePlanetoidRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.NewLoan:

			Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.NotifyHostOfNewLoanRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.PayoffLoan:

			Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.NotifyHostOfPayoffLoanRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.ChangeLineOfCredit:

			Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.NotifyHostOfLineOfCreditChangeRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.RetireShip:

			Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.NotifyHostOfRetireStarShipRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.SurfaceBuildingChange:

			Globals.simulation_master.GetComponent<Simulation_Master> ().NotifyHostOfSurfaceBuildingChangeRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.UpgradeSpaceport:

			Globals.simulation_master.GetComponent<Simulation_Master> ().spaceport_manager_link.NotifyHostOfUpgradeSpaceportRecievePacket (p);
			break;
		case Constants.NotifySubPacketType.ShipNameChange:
			Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.NotifyHostOfShipNameChangeRecievePacket (p);
			break;
		}
	}


	/// <summary>
	/// Writes a 4-byte message holding only MsgType.Ping and sends it reliably. SendGameJoinInvite
	/// sends it ahead of the invite itself.
	/// </summary>
	private void Ping(CSteamID SteamIdRemote)
	{
		//send ping request
		byte[] array = new byte[4];
		using (MemoryStream memoryStream = new MemoryStream (array)) {
			using (BinaryWriter binaryWriter = new BinaryWriter (memoryStream)) {
				binaryWriter.Write((UInt32)Constants.MsgType.Ping);
			}
		}
		SendP2PPacket (array, SteamIdRemote, true);
	}

	/// <summary>
	/// A ping from a peer not yet in entity_list registers that peer as a player before the reply
	/// goes out. Pinging is therefore a second way to join, besides a P2P session request.
	/// </summary>
	private void PingReply(CSteamID SteamIdRemote)
	{
		bool IsAlreadyConnected = false;
		// check if already a player
		foreach (SteamServerEntity Entity in entity_list)
		{
			if(Entity != null && Entity.SteamID == SteamIdRemote)
			{
				IsAlreadyConnected = true;
			}
		}

		// if not, make them one
		if(IsAlreadyConnected == false)
		{
			PlayerConnected (SteamIdRemote);
		}

		//send ping reply
		byte[] array = new byte[4];
		using (MemoryStream memoryStream = new MemoryStream (array)) {
			using (BinaryWriter binaryWriter = new BinaryWriter (memoryStream)) {
				binaryWriter.Write((UInt32)Constants.MsgType.PingReply);
			}
		}
		SendP2PPacket (array, SteamIdRemote, true);
	}



	/// <summary>
	/// Registers a new peer. It announces the peer, creates its entity, moves the session back to
	/// players_connecting and gives the peer a company, either its existing setup slot or one from
	/// CreateCompany. It then sends the company setup data and the peer's initial id packet.
	/// </summary>
	private void PlayerConnected(CSteamID SteamIdRemote)
	{
		// Despite its name, this flag starts true and is cleared when the SteamID is already
		// listed, so the block below runs only for a new peer.
		bool IsAlreadyConnected = true;
		foreach (SteamServerEntity Entity in entity_list)
		{
			if(Entity.SteamID == SteamIdRemote)
			{
				Debug.Log ("Player already connected: " + SteamIdRemote);
				IsAlreadyConnected = false;
			}
		}

		//add to entity list
		if (IsAlreadyConnected) {
			// The chat goes out before Add, so the newcomer is not yet in entity_list and does not
			// receive its own "Connecting" notice.
			SendGameChatMSG (SteamFriends.GetFriendPersonaName (SteamIdRemote) + " Connecting");
			Debug.Log ("Player connected: " + SteamIdRemote);
			GameObject tempClient = Instantiate (clientPrefab);
			tempClient.transform.parent = this.gameObject.transform;
			SteamServerEntity script = tempClient.GetComponent<SteamServerEntity> ();
			entity_list.Add (script);
			script.SteamID = SteamIdRemote;
			script.entity_state = Constants.EntityState.connecting;
			// Setting this even in the middle of a game makes Update pause the simulation.
			// CheckGameState then repeats the connect, create and ready sequence for everyone.
			gameState = Constants.GameState.players_connecting;
			SteamMatchmaking.SetLobbyData(this.gameObject.GetComponent<SteamLobbyScript>().m_Lobby,  "status", "Players Connecting");

			// Example: with last_entity_id at 2, the new entity gets id 3 and is named "Client_3".
			last_entity_id = last_entity_id +1;
			script.server_entity_id = last_entity_id;
			tempClient.name = "Client_"+ last_entity_id;

			script.entity_name = SteamFriends.GetFriendPersonaName(script.SteamID);

			// A returning player is matched to the setup slot whose owner equals their SteamID,
			// and that slot index becomes company_id. Only players with no slot get a new company.
			bool have_company = false;
			for (int i = 0; i < 8; i++) {
				if (game_settings_script_link.companies_to_setup [i].owner == SteamIdRemote) {
					script.company_id = i;
					have_company = true;
					break;
				}
			}
			if (!have_company) {
				CreateCompany (script);
			}



			// Company data is sent first, and the initial packet after it carries the company_id
			// just chosen. Both go only to the new peer, reliably.
			SendCompanyData (script);

			//send player back their initial connect packet
			SendInitialPlayerPacket(script);

		}
	}



	/// <summary>
	/// The while loop body ends in break, so the list is scanned at most once. The result is null
	/// when no entity has the id.
	/// </summary>
	private SteamServerEntity GetEntityFromId(int entityID)
	{
		SteamServerEntity tempEntity = null;

		while (tempEntity == null) {
			foreach (SteamServerEntity Entity in entity_list)
			{
				if (Entity.server_entity_id == entityID) {
					tempEntity = Entity;
					break;
				}
			}
			break;
		}
		return tempEntity;
	}

	/// <summary>
	/// Same single-pass lookup, keyed by SteamID; it returns null when the peer is not registered.
	/// </summary>
	private SteamServerEntity GetEntityFromSteamId(CSteamID steamID)
	{
		SteamServerEntity tempEntity = null;

		while (tempEntity == null) {
			foreach (SteamServerEntity Entity in entity_list)
			{
				if (Entity.SteamID == steamID) {
					tempEntity = Entity;
					break;
				}
			}
			break;
		}
		return tempEntity;
	}

	/// <summary>
	/// Re-broadcasts a client's chat line reliably to every entity, the sender included. The
	/// sender's SteamID is added so receivers can tell who wrote it.
	/// </summary>
	private void RecieveGameChatMSG (BinaryReader p, CSteamID SteamIdRemote)
	{
		// player wants to send to all players
		//send the message to all players including the one that sent it to them

		String Message = p.ReadString ();
		print ("Relay chat");

		// GetMaxByteCount(n) gives (n + 1) * 3. For "hi" that is 9, so the buffer is 27 bytes
		// while only 19 are written. The whole array, trailing zero bytes included, is sent.
		int length = 18 + System.Text.Encoding.UTF8.GetMaxByteCount(Message.Length);

			
		//size is 18 = 4byte msgtype + 4byte packettype + 8byte steamid (unity representation as uint64) + at most 3 bytes per char in the string plus its length prefix.
		byte[] array = new byte[length];
		using (MemoryStream memoryStream = new MemoryStream (array)) {
			using (BinaryWriter binaryWriter = new BinaryWriter (memoryStream)) {
				binaryWriter.Write ((UInt32)Constants.MsgType.Packet);
				binaryWriter.Write ((UInt32)Constants.PacketType.chat);
				// Written as a 64-bit value, between the packet type and the message text.
				binaryWriter.Write ((UInt64)(SteamIdRemote));
				binaryWriter.Write (Message);
			}
		}
		//relay the message to all players
		foreach (SteamServerEntity Entity in entity_list)
		{
			if(Entity != null)
			{
				print ("transmit chat");
				SendP2PPacket(array, Entity.SteamID, true);
			}
		}
	}

	/// <summary>
	/// Sends a server-generated notice using the same chat layout that RecieveGameChatMSG relays.
	/// Join, leave, kick and host-change messages all go through it.
	/// </summary>
	private void SendGameChatMSG (string message)
	{
		// player wants to send to all players
		//send the message to all players including the one that sent it to them

		print ("Relay chat");

		int length = 16 + System.Text.Encoding.UTF8.GetMaxByteCount(message.Length);


		//size is 16 = 4byte msgtype + 4byte packettype + 8byte steamid (unity representation as uint64) + at most 3 bytes per char in the string plus its length prefix.
		byte[] array = new byte[length];
		using (MemoryStream memoryStream = new MemoryStream (array)) {
			using (BinaryWriter binaryWriter = new BinaryWriter (memoryStream)) {
				binaryWriter.Write ((UInt32)Constants.MsgType.Packet);
				binaryWriter.Write ((UInt32)Constants.PacketType.chat);
				// A Nil sender id is written here so receivers can tell a server notice from a
				// player's chat line.
				binaryWriter.Write ((UInt64)(CSteamID.Nil));
				binaryWriter.Write (message);
			}
		}
		//relay the message to all players
		foreach (SteamServerEntity Entity in entity_list)
		{
			if(Entity != null)
			{
				print ("transmit chat");
				SendP2PPacket(array, Entity.SteamID, true);
			}
		}
	}

	/// <summary>
	/// For each entity past the connecting state, it builds one pose snapshot and sends it
	/// unreliably to every entity, the described player and the local user included. With k such
	/// entities and m listed, that is k * m sends per call.
	/// </summary>
	private void SendMovementVariables()
	{
		foreach (SteamServerEntity Entity in entity_list)
		{
			if (Entity == null)
			{
				continue;
			}

			if (Entity.entity_state != Constants.EntityState.connecting)
			{
				byte[] array;

				if (Entity.vr) {
					// The fixed fields take 49 bytes when the ids are 4-byte ints and the pose
					// values 4-byte floats, as the reads in NetworkPlayerMovementRequest assume.
					// 50 leaves one byte for a short name's length prefix. The VR branch adds 12
					// hand floats, 48 bytes, for 98.
					int length = 98 + System.Text.Encoding.UTF8.GetMaxByteCount(Entity.entity_name.Length);
					array = new byte[length];
				} else {
					int length = 50 + System.Text.Encoding.UTF8.GetMaxByteCount(Entity.entity_name.Length);
					array = new byte[length];
				}

				//write into byte[] array from that memory location
				using (MemoryStream memoryStream = new MemoryStream(array))
				{
					using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
					{
						binaryWriter.Write((UInt32)Constants.MsgType.Packet);
						binaryWriter.Write((UInt32)Constants.PacketType.entityMovement);
						binaryWriter.Write(Entity.server_entity_id);
						binaryWriter.Write((int)Entity.entity_state);
						binaryWriter.Write(Entity.entity_name);
						binaryWriter.Write(Entity.company_id);
						binaryWriter.Write(Entity.current_system_id);
						//body
						binaryWriter.Write(Entity.actual_head_position_x);
						binaryWriter.Write(Entity.actual_head_position_y);
						binaryWriter.Write(Entity.actual_head_position_z);
						binaryWriter.Write(Entity.actual_head_rotation_x);
						binaryWriter.Write(Entity.actual_head_rotation_y);
						binaryWriter.Write(Entity.actual_head_rotation_z);
						// Receivers read this flag to know whether the 12 hand values follow.
						// Writing the flag and the hand block must stay in step with the reads in
						// NetworkPlayerMovementRequest.
						binaryWriter.Write(Entity.vr);
						if (Entity.vr) {
							binaryWriter.Write(Entity.actual_left_hand_position_x);
							binaryWriter.Write(Entity.actual_left_hand_position_y);
							binaryWriter.Write(Entity.actual_left_hand_position_z);
							binaryWriter.Write(Entity.actual_left_hand_rotation_x);
							binaryWriter.Write(Entity.actual_left_hand_rotation_y);
							binaryWriter.Write(Entity.actual_left_hand_rotation_z);

							binaryWriter.Write(Entity.actual_right_hand_position_x);
							binaryWriter.Write(Entity.actual_right_hand_position_y);
							binaryWriter.Write(Entity.actual_right_hand_position_z);
							binaryWriter.Write(Entity.actual_right_hand_rotation_x);
							binaryWriter.Write(Entity.actual_right_hand_rotation_y);
							binaryWriter.Write(Entity.actual_right_hand_rotation_z);
						}


					}
				}
				foreach (SteamServerEntity EntityToSend in entity_list)
				{
					if(EntityToSend != null)
					{
						SendP2PPacket(array, EntityToSend.SteamID, false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads a client's movement report, in order: entity id, reported state, system id, six head
	/// values, the VR flag and, only when VR is set, twelve hand values. The stream has no field
	/// tags, so the read order is the format.
	/// </summary>
	private void NetworkPlayerMovementRequest(BinaryReader p, CSteamID SteamIdRemote)
	{
		//read from memory location
		int entityID = 0;
		entityID = p.ReadInt32();

		// The entity is found by the id inside the packet, not by the sender's SteamID.
		SteamServerEntity entity = GetEntityFromId(entityID);
		if (entity != null) {

			Constants.EntityState Entity_State = (Constants.EntityState)p.ReadInt32 ();
			// Any movement packet moves an entity out of connecting. CheckGameState counts that as
			// connected, and connecting entities stop being skipped by SendMovementVariables.
			if (entity.entity_state == Constants.EntityState.connecting) {
				entity.entity_state = Constants.EntityState.connected;
			}
			// The first packet reporting ready announces "Joined" and marks the entity ready. That
			// is how remote entities finish players_creating in CheckGameState.
			if (Entity_State == Constants.EntityState.ready && entity.entity_state != Constants.EntityState.ready) {
				SendGameChatMSG (SteamFriends.GetFriendPersonaName (SteamIdRemote) + " Joined");
				entity.entity_state = Constants.EntityState.ready;
			}
			entity.current_system_id = p.ReadInt32 ();
			entity.actual_head_position_x = p.ReadSingle ();
			entity.actual_head_position_y = p.ReadSingle ();
			entity.actual_head_position_z = p.ReadSingle ();

			entity.actual_head_rotation_x = p.ReadSingle ();
			entity.actual_head_rotation_y = p.ReadSingle ();
			entity.actual_head_rotation_z = p.ReadSingle ();
			entity.vr = p.ReadBoolean ();
			if (entity.vr) {
				entity.actual_left_hand_position_x = p.ReadSingle ();
				entity.actual_left_hand_position_y = p.ReadSingle ();
				entity.actual_left_hand_position_z = p.ReadSingle ();

				entity.actual_left_hand_rotation_x = p.ReadSingle ();
				entity.actual_left_hand_rotation_y = p.ReadSingle ();
				entity.actual_left_hand_rotation_z = p.ReadSingle ();

				entity.actual_right_hand_position_x = p.ReadSingle ();
				entity.actual_right_hand_position_y = p.ReadSingle ();
				entity.actual_right_hand_position_z = p.ReadSingle ();

				entity.actual_right_hand_rotation_x = p.ReadSingle ();
				entity.actual_right_hand_rotation_y = p.ReadSingle ();
				entity.actual_right_hand_rotation_z = p.ReadSingle ();
			}

		} else {
			Debug.LogError ("entity is null");
		}
	}

	/// <summary>
	/// Tells one client its server entity id, name and company. CheckGameState sends it again on
	/// every update tick while the entity is still connecting.
	/// </summary>
	private void SendInitialPlayerPacket(SteamServerEntity entity)
	{
		//send the id reply
		// upon connecting, send client their id
		int length = (5 * sizeof(int)) + System.Text.Encoding.UTF8.GetMaxByteCount(entity.entity_name.Length);
		byte[] array = new byte[length];
		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);
				binaryWriter.Write((UInt32)Constants.PacketType.entityInitialPlayer);
				binaryWriter.Write(entity.server_entity_id);
				binaryWriter.Write((int)Constants.EntityState.connecting);
				binaryWriter.Write(entity.entity_name);
				binaryWriter.Write(entity.company_id);
			}
		}

		//send to player
		SendP2PPacket(array, entity.SteamID, true);
	}



	/// <summary>
	/// The stream is the entity id, a UInt32 byte count and that many voice bytes. The id read here
	/// is discarded; the relayed copy carries the entity id looked up from the sender's SteamID.
	/// </summary>
	private void RelayVoice(BinaryReader p, CSteamID SteamIdRemote)
	{
		//read from memory location

		int entityID = p.ReadInt32();
		UInt32 VoiceBytes = p.ReadUInt32 ();

		byte[] VoiceData = p.ReadBytes ((int)VoiceBytes);

		print ("Relay voice");
		//prepack the voice we are relaying, so it doesnt do it for each player we send this to.
		int length = 16 + VoiceData.Length;
		byte[] array = new byte[length];
		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);
				binaryWriter.Write((UInt32)Constants.PacketType.voice);
				// Taken from the sender's SteamID, so the relayed packet names whoever actually
				// sent it.
				binaryWriter.Write(GetEntityFromSteamId(SteamIdRemote).server_entity_id);
				binaryWriter.Write(VoiceBytes);
				binaryWriter.Write(VoiceData);
			}
		}
		foreach (SteamServerEntity Entity in entity_list)
		{
			if(Entity != null && Entity.SteamID != Steamworks.SteamUser.GetSteamID())
			{
				print ("transmit voice");
				//send the message to all players including the one that sent it to them
				SendP2PPacket(array, Entity.SteamID, false);
			}
		}
	}

	/// <summary>
	/// Advances the session through players_connecting, players_connected, players_creating and
	/// players_ready. The checks are separate ifs, not else-ifs, so one call can pass through
	/// several stages.
	/// </summary>
	private void CheckGameState()
	{
		if (gameState == Constants.GameState.players_connecting) {

			bool all_connected = true;
			// Counts every entity, connecting ones included, and compares the total with
			// expected_players once all have connected.
			int players_connected = 0;
			foreach (SteamServerEntity Entity in entity_list) {
				players_connected++;
				if (Entity.entity_state == Constants.EntityState.connecting) {
					// Entities still connecting get their initial packet again, in case the
					// earlier one did not lead to a movement report.
					SendInitialPlayerPacket (Entity);
					all_connected = false;
				}
			}

			Debug.Log ("connected: " + all_connected + " expected players: " + expected_players + " players: " + players_connected);

			if (all_connected && players_connected >= expected_players) {
				gameState = Constants.GameState.players_connected;
				SteamMatchmaking.SetLobbyData(this.gameObject.GetComponent<SteamLobbyScript>().m_Lobby,  "status", "Players Connected");
			}
		}

		// Remote entities move to creating and receive the full world state. The local user's
		// entity is marked ready at once, because it already runs the simulation.
		if (gameState == Constants.GameState.players_connected) {
			gameState = Constants.GameState.players_creating;
			SteamMatchmaking.SetLobbyData(this.gameObject.GetComponent<SteamLobbyScript>().m_Lobby,  "status", "Players Creating");
			foreach (SteamServerEntity Entity in entity_list) {

				if (Entity.SteamID != SteamUser.GetSteamID ()) {
					Entity.entity_state = Constants.EntityState.creating;
					SendFullGameUpdateToClient (Entity);
				} else {
					Entity.entity_state = Constants.EntityState.ready;
				}
			}
		}
		// Example: if only the local user's entity is listed and it is no longer connecting, with
		// expected_players 1, a single call goes from players_connecting straight to
		// players_ready.
		if (gameState == Constants.GameState.players_creating) {
			bool all_players_loaded = true;
			foreach (SteamServerEntity Entity in entity_list) {
				if (Entity.entity_state != Constants.EntityState.ready) {
					all_players_loaded = false;
				}
			}
			if (all_players_loaded) {
				gameState = Constants.GameState.players_ready;
				SteamMatchmaking.SetLobbyData(this.gameObject.GetComponent<SteamLobbyScript>().m_Lobby,  "status", "Game Started");
			}
		}
	}

	/// <summary>
	/// Sends the lobby id, taken from SteamLobbyScript, reliably to every entity, the local one
	/// included. The 16 bytes are two UInt32 headers plus the 64-bit lobby id.
	/// </summary>
	public void SendBackToLobby()
	{
		byte[] array = new byte[16];
		using (MemoryStream memoryStream = new MemoryStream (array)) {
			using (BinaryWriter binaryWriter = new BinaryWriter (memoryStream)) {
				binaryWriter.Write ((UInt32)Constants.MsgType.Packet);
				binaryWriter.Write ((UInt32)Constants.PacketType.backToLobby);
				binaryWriter.Write ((UInt64)(this.GetComponent<SteamLobbyScript> ().m_Lobby));
			}
		}

		foreach (SteamServerEntity Entity in entity_list)
		{
			if(Entity != null)
			{
				SendP2PPacket(array, Entity.SteamID, true);
			}
		}
	}

	/// <summary>
	/// The packet carries the SteamID of the player to remove. That player first gets a 4-byte
	/// GameKick message, then HandelClientDisconnet runs with kicked set.
	/// </summary>
	public void KickPlayer(BinaryReader p, CSteamID SteamIdRemote)
	{
		CSteamID user = (CSteamID)p.ReadUInt64 ();
		byte[] array = new byte[4];
		using (MemoryStream memoryStream = new MemoryStream (array)) {
			using (BinaryWriter binaryWriter = new BinaryWriter (memoryStream)) {
				binaryWriter.Write((UInt32)Constants.MsgType.GameKick);
			}
		}
		SendP2PPacket (array, user, true);
		// The kick message is sent before the session is closed, while the peer can still be
		// reached.
		HandelClientDisconnet (user, true);
	}
	/// <summary>
	/// Broadcasts the shared clock, speed, pause and reputation header unreliably to remote
	/// entities. It then sends one rotating batch of each object kind from the cursors, so large
	/// worlds are spread over many update ticks.
	/// </summary>
	private void SendGameUpdates()
	{
		//game state sending

		int length = 45 + (Globals.simulation_master.GetComponent<Simulation_Master>().galactic_company_reputations.Length *4);
		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);
				binaryWriter.Write ((UInt32)Constants.PacketType.gameUpdate);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().current_date);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().current_day);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().current_month);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().current_year);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().simulation_time_counter);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().game_speed_setting);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().game_is_paused);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects.Count);

				foreach (float reputation in Globals.simulation_master.GetComponent<Simulation_Master>().galactic_company_reputations) {
					binaryWriter.Write (reputation);
				}

				binaryWriter.Write (Globals.earth_celestial_object_id);
				binaryWriter.Write (Globals.sol_celestial_object_id);
			}
		}

		//server game update packet sendout
		//make staggered packets so that they dont get large enough to need to send reliable
		foreach (SteamServerEntity Entity in entity_list)
		{
			if(Entity != null && Entity.SteamID != Steamworks.SteamUser.GetSteamID())
			{
				SendP2PPacket (array, Entity.SteamID, false);
			}
		}


		//prevent sending too many packets if lots of active celestial_objects or else the system becomes overloaded.
		for (int i = last_obj_send_index+max_obj_send_per_pacekt, j = last_obj_send_index ; j < Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects.Count && j < i ; j++) {
			last_obj_send_index = j+1;
			// Only stars and planetoids are sent; objects of any other type still advance the
			// cursor.
			if (Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects [j].celestial_object_type == Constants.Celestial_Object_Type.star) {
				SendStarUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects [j].GetComponent<Star> (), null, false);
			} else if (Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects [j].celestial_object_type == Constants.Celestial_Object_Type.planetoid) {
				SendPlanetUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects [j].GetComponent<Planetoid> (), null, false);
			}
		}
		if (last_obj_send_index == Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects.Count) {
			last_obj_send_index = 0;
		}

		//ships sending
		for (int i = last_ships_send_index+max_ships_send_per_pacekt, j = last_ships_send_index ; j < Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.starships.Count && j < i ; j++) {
			last_ships_send_index = j+1;
			SendShipUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.starships[j], null, false);
		}
		if (last_ships_send_index == Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.starships.Count) {
			last_ships_send_index = 0;
		}


		//spaceport sending
		for (int i = last_spaceport_send_index+max_spaceport_send_per_pacekt, j = last_spaceport_send_index ; j < Globals.simulation_master.GetComponent<Simulation_Master> ().spaceport_manager_link.spaceports.Count && j < i ; j++) {
			last_spaceport_send_index = j+1;
			SendSpaceportUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().spaceport_manager_link.spaceports [j], null, false);
		}
		if (last_spaceport_send_index == Globals.simulation_master.GetComponent<Simulation_Master> ().spaceport_manager_link.spaceports.Count) {
			last_spaceport_send_index = 0;
		}

		//companies sending
		for (int i = last_companies_send_index+max_companies_send_per_pacekt, j = last_companies_send_index ; j < Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.companies.Count && j < i ; j++) {
			last_companies_send_index = j+1;
			// The third argument here is send_full_history, not reliability. False makes each
			// company send and clear only its pending ledger and history entries, and company
			// packets are always reliable.
			SendCompanyUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.companies [j], null, false);
		}
		if (last_companies_send_index == Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.companies.Count) {
			last_companies_send_index = 0;
		}

		//flights sending
		for (int i = last_flight_send_index+max_flight_send_per_pacekt, j = last_flight_send_index ; j < Globals.simulation_master.GetComponent<Simulation_Master> ().flight_manager_link.flights.Count && j < i ; j++) {
			last_flight_send_index = j+1;
			SendFlightUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().flight_manager_link.flights [j], null, false);
		}
		if (last_flight_send_index == Globals.simulation_master.GetComponent<Simulation_Master> ().flight_manager_link.flights.Count) {
			last_flight_send_index = 0;
		}

		//utility shipss
		for (int i = last_utility_ships_send_index+max_utility_ships_send_per_pacekt, j = last_utility_ships_send_index ; j < Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.active_utility_ships.Count && j < i ; j++) {
			last_utility_ships_send_index = j+1;
			// The list index j doubles as the utility ship's network id.
			SendUtilityShipUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.active_utility_ships [j], j, null, false);
		}
		if (last_utility_ships_send_index == Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.active_utility_ships.Count) {
			last_utility_ships_send_index = 0;
		}

		// passengers
		for (int i = last_passenger_send_index+max_passenger_send_per_pacekt, j = last_passenger_send_index ; j < Globals.simulation_master.GetComponent<Simulation_Master> ().passenger_manager_link.passengers.Count && j < i ; j++) {
			last_passenger_send_index = j+1;
			SendPassengerUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().passenger_manager_link.passengers [j], null, false);
		}
		if (last_passenger_send_index == Globals.simulation_master.GetComponent<Simulation_Master> ().passenger_manager_link.passengers.Count) {
			last_passenger_send_index = 0;
		}

		// AI
		for (int i = last_ai_send_index+max_ai_send_per_pacekt, j = last_ai_send_index ; j < Globals.simulation_master.GetComponent<Simulation_Master> ().ai_manager_link.ai_list.Count && j < i ; j++) {
			last_ai_send_index = j+1;
			// SendAIUpdate takes no reliability flag; broadcast AI updates are always unreliable.
			SendAIUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().ai_manager_link.ai_list [j], null);
		}
		if (last_ai_send_index == Globals.simulation_master.GetComponent<Simulation_Master> ().ai_manager_link.ai_list.Count) {
			last_ai_send_index = 0;
		}
	}



	/// <summary>
	/// Brings one client that is entering play up to date. It sends the header and then every star,
	/// planetoid, ship, spaceport, company with full history, flight, passenger and AI to that
	/// entity, reliably, followed by subsidies and dust objects.
	/// </summary>
	private void SendFullGameUpdateToClient(SteamServerEntity Entity)
	{
		Debug.Log ("Send Full Game Update");
		int length = 45 + (Globals.simulation_master.GetComponent<Simulation_Master>().galactic_company_reputations.Length *4);
		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);
				binaryWriter.Write ((UInt32)Constants.PacketType.gameUpdate);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().current_date);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().current_day);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().current_month);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().current_year);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().simulation_time_counter);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().game_speed_setting);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().game_is_paused);
				binaryWriter.Write (Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects.Count);

				foreach (float reputation in Globals.simulation_master.GetComponent<Simulation_Master>().galactic_company_reputations) {
					binaryWriter.Write (reputation);
				}

				binaryWriter.Write (Globals.earth_celestial_object_id);
				binaryWriter.Write (Globals.sol_celestial_object_id);
			}
		}

		Debug.Log ("transmit game update");
		// The header goes first, so the client has the clock and object count before any object
		// packets arrive.
		SendP2PPacket (array, Entity.SteamID, true);
		for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects.Count; i++) {
			if (Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects [i].celestial_object_type == Constants.Celestial_Object_Type.star) {
				SendStarUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects [i].GetComponent<Star> (), Entity, true);
			} else if (Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects [i].celestial_object_type == Constants.Celestial_Object_Type.planetoid) {
				SendPlanetUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects [i].GetComponent<Planetoid> (), Entity, true);
			}
		}

		for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.starships.Count; i++) {
			SendShipUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.starships [i], Entity, true);
		}

		for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master> ().spaceport_manager_link.spaceports.Count; i++) {
			SendSpaceportUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().spaceport_manager_link.spaceports [i], Entity, true);
		}

		for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.companies.Count; i++) {
			SendCompanyUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.companies [i], Entity, true);
		}

		for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master> ().flight_manager_link.flights.Count; i++) {
			SendFlightUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().flight_manager_link.flights [i], Entity, true);
		}

		// Unlike the other loops, these utility ship updates are broadcast to all remote entities,
		// unreliably. The cursor is left at the list count, so the next SendGameUpdates call sends
		// no utility ship and wraps the cursor to 0.
		for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.active_utility_ships.Count; i++) {
			last_utility_ships_send_index = i+1;
			SendUtilityShipUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.active_utility_ships [i] , i, null, false);
		}

		for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master> ().passenger_manager_link.passengers.Count; i++) {
			SendPassengerUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().passenger_manager_link.passengers [i], Entity, true);
		}

		for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master> ().ai_manager_link.ai_list.Count; i++) {
			SendAIUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().ai_manager_link.ai_list [i], Entity);
		}

		// NotifyClientNewSubsidiesSendPacket receives only the subsidy, not Entity, so the target
		// of these packets is decided there.
		for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master> ().conditions_and_subsidies_link.conditions_and_subsidies.Count; i++) {
			Globals.simulation_master.GetComponent<Simulation_Master> ().conditions_and_subsidies_link.NotifyClientNewSubsidiesSendPacket (Globals.simulation_master.GetComponent<Simulation_Master> ().conditions_and_subsidies_link.conditions_and_subsidies [i]);
		}

		// Every transform under the simulation master on layer 8 is sent as dust. Ids follow the
		// order GetComponentsInChildren returns, so they are positions in that walk, not stored
		// ids.
		Transform[] All = Globals.simulation_master.GetComponentsInChildren<Transform> ();
		int id = 0;
		foreach (Transform tempdust in All) {
			if (tempdust.gameObject.layer == 8) {
				SendDust (id, tempdust, Entity);
				id++;
			}
		}
	}

	/// <summary>
	/// Sends one dust object's name, position and Euler angles. A null Entity broadcasts to remote
	/// entities; a given Entity gets only its own copy. Both paths are reliable.
	/// </summary>
	private void SendDust(int id, Transform dust, SteamServerEntity Entity)
	{
		// The fixed part is 36 bytes: two headers, the id and six floats. The name's length prefix
		// fits in the GetMaxByteCount slack.
		int length = (9 * sizeof(int))  + System.Text.Encoding.UTF8.GetMaxByteCount(dust.name.Length);
		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);
				binaryWriter.Write ((UInt32)Constants.PacketType.dust);
				binaryWriter.Write (id);
				binaryWriter.Write (dust.name);
				binaryWriter.Write (dust.gameObject.transform.position.x);
				binaryWriter.Write (dust.gameObject.transform.position.y);
				binaryWriter.Write (dust.gameObject.transform.position.z);
				binaryWriter.Write (dust.gameObject.transform.eulerAngles.x);
				binaryWriter.Write (dust.gameObject.transform.eulerAngles.y);
				binaryWriter.Write (dust.gameObject.transform.eulerAngles.z);
			}
		}

		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, true);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}

	/// <summary>
	/// Sends positions only for planetoids that host a spaceport, once per spaceport. A planetoid
	/// with two spaceports is sent twice.
	/// </summary>
	private void SendPlanetPositionUpdate()
	{
		for(int i = 0 ; i < Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports.Count; i++)
		{
			// planetoid_id_of_host is used directly as an index into celestial_objects, so
			// celestial ids must match list positions.
			SendPlanetPositionUpdate (Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects [Globals.simulation_master.GetComponent<Simulation_Master> ().spaceport_manager_link.spaceports [i].planetoid_id_of_host].GetComponent<Planetoid> (), null);
		}
	}

	private void SendShipPositionUpdate()
	{
		for(int i = 0 ; i < Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships.Count; i++)
		{
			SendShipPositionUpdate (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[i], null);
		}
	}

	private void SendUtilityShipPositionUpdate()
	{
		for(int i = 0 ; i < Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.active_utility_ships.Count; i++)
		{
			SendUtilityShipPositionUpdate (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.active_utility_ships[i].utility_ship_gameobject.GetComponent<UtilityShipScript>(), i , null);
		}
	}

	/// <summary>
	/// Serializes a star's position, population, name, reputations, cargo multipliers, production
	/// and usage, color and security level.
	/// </summary>
	private void SendStarUpdate(Star star, SteamServerEntity Entity, bool reliable)
	{
		// Sized as 168 bytes plus 4 per reputation plus the name's maximum UTF-8 size; the fields
		// are written in a fixed order.
		int length = (42 * sizeof(int)) + (4 *star.system_company_reputations.Length) + System.Text.Encoding.UTF8.GetMaxByteCount(star.name.Length);

		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);

				binaryWriter.Write ((UInt32)Constants.PacketType.starUpdate);
				binaryWriter.Write (star.star_class);
				binaryWriter.Write (star.transform.position.x);
				binaryWriter.Write (star.transform.position.y);
				binaryWriter.Write (star.transform.position.z);
				binaryWriter.Write (star.celestial_object_id);
				binaryWriter.Write (star.population_of_star_system);
				binaryWriter.Write (star.name);
				// The reputation count is written before the values, so the reader knows how many
				// floats to take.
				binaryWriter.Write(star.system_company_reputations.Length);
				foreach (float floats in star.system_company_reputations) {
					binaryWriter.Write (floats);
				}
				binaryWriter.Write (star.cargo_food_system_price_multiplier);
				binaryWriter.Write (star.cargo_rare_raw_resources_system_price_multiplier);
				binaryWriter.Write (star.cargo_consumer_goods_system_price_multiplier);
				binaryWriter.Write (star.cargo_machinery_system_price_multiplier);
				binaryWriter.Write (star.cargo_raw_materials_system_price_multiplier);
				binaryWriter.Write (star.cargo_water_system_price_multiplier);
				binaryWriter.Write (star.cargo_dilithium_crystals_system_price_multiplier);
				binaryWriter.Write (star.system_food_production);
				binaryWriter.Write (star.system_rare_raw_resources_production);
				binaryWriter.Write (star.system_consumer_goods_production);
				binaryWriter.Write (star.system_machinery_production);
				binaryWriter.Write (star.system_raw_resources_production);
				binaryWriter.Write (star.system_water_production);
				binaryWriter.Write (star.system_dilithium_crystals_production);
				binaryWriter.Write (star.system_dilithium_fuel_production);
				binaryWriter.Write (star.system_food_usage);
				binaryWriter.Write (star.system_rare_raw_resources_usage);
				binaryWriter.Write (star.system_consumer_goods_usage);
				binaryWriter.Write (star.system_machinery_usage);
				binaryWriter.Write (star.system_raw_resources_usage);
				binaryWriter.Write (star.system_water_usage);
				binaryWriter.Write (star.system_dilithium_crystals_usage);

				// The color goes as an RGBA hex string with no leading '#', for example
				// "FF8000FF".
				string html = ColorUtility.ToHtmlStringRGBA (star.system_original_color);
				binaryWriter.Write (html);
				binaryWriter.Write (star.system_security_level);
			}
		}

		// A null Entity means a broadcast to every remote entity with the caller's reliability. A
		// named Entity always gets a reliable copy and ignores the flag. The other update senders
		// below follow this same rule.
		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, reliable);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}

	/// <summary>
	/// Serializes a planetoid's orbit, economy, storage, reputations, waiting passengers, color and
	/// surface buildings. Variable-length lists are each written with their count first.
	/// </summary>
	public void SendPlanetUpdate(Planetoid planet, SteamServerEntity Entity, bool reliable)
	{
		// Each surface building writes four int-sized values and three vector components, which is
		// what the 28 bytes per building cover.
		int length = (90 * sizeof(int)) + (4 *planet.local_company_reputation.Length) + (4 *planet.passengers_waiting.Count) + System.Text.Encoding.UTF8.GetMaxByteCount(planet.name.Length) + (28 * planet.surface_buildings.Count);

		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);

				binaryWriter.Write ((UInt32)Constants.PacketType.planetUpdate);
				binaryWriter.Write (planet.celestial_object_id);
				binaryWriter.Write (planet.planetoid_type);
				binaryWriter.Write (planet.parent_celestial_id);
				binaryWriter.Write (planet.orbiting_distance);
				binaryWriter.Write (planet.spawned_radius);
				binaryWriter.Write (planet.orbiting_speed);
				binaryWriter.Write (planet.rotation_speed);
				binaryWriter.Write (planet.ring_type);
				binaryWriter.Write (planet.name);
				binaryWriter.Write (planet.transform.position.x);
				binaryWriter.Write (planet.transform.position.y);
				binaryWriter.Write (planet.transform.position.z);
				binaryWriter.Write (planet.transform.eulerAngles.y);
				binaryWriter.Write (planet.habitibility);
				binaryWriter.Write (planet.tourism_demand_base);
				binaryWriter.Write (planet.raw_materials_availability);
				binaryWriter.Write (planet.rare_resources_availability);
				binaryWriter.Write (planet.water_availability);
				binaryWriter.Write (planet.dilithium_crystal_availability);
				binaryWriter.Write (planet.population);
				binaryWriter.Write (planet.machinery_amount);
				binaryWriter.Write (planet.development);
				binaryWriter.Write (planet.food_demand_supply);
				binaryWriter.Write (planet.water_demand_supply);
				binaryWriter.Write (planet.refugee_supply);
				binaryWriter.Write (planet.people_who_die_every_week);
				binaryWriter.Write (planet.population_growth_through_births);
				binaryWriter.Write (planet.goods_demand_supply);
				binaryWriter.Write (planet.raw_materials_demand_supply);
				binaryWriter.Write (planet.rare_resources_demand_supply);
				binaryWriter.Write (planet.machinery_demand_supply);
				binaryWriter.Write (planet.dilithium_crystal_demand_supply);
				binaryWriter.Write (planet.dilithium_fuel_supply);
				binaryWriter.Write (planet.tourist_demand);
				binaryWriter.Write (planet.tourist_supply);
				binaryWriter.Write (planet.business_demand);
				binaryWriter.Write (planet.business_supply);
				binaryWriter.Write (planet.colonist_demand);
				binaryWriter.Write (planet.colonist_supply);
				binaryWriter.Write (planet.visible_food_demand_supply);
				binaryWriter.Write (planet.visible_water_demand_supply);
				binaryWriter.Write (planet.visible_consumer_goods_demand_supply);
				binaryWriter.Write (planet.visible_raw_materials_demand_supply);
				binaryWriter.Write (planet.visible_rare_resources_demand_supply);
				binaryWriter.Write (planet.visible_machinery_demand_supply);
				binaryWriter.Write (planet.visible_tourist_demand);
				binaryWriter.Write (planet.visible_tourist_supply);
				binaryWriter.Write (planet.visible_business_demand);
				binaryWriter.Write (planet.visible_business_supply);
				binaryWriter.Write (planet.visible_colonist_demand);
				binaryWriter.Write (planet.visible_colonist_supply);
				binaryWriter.Write (planet.visible_refugee_supply);
				binaryWriter.Write (planet.visible_dilithium_crystal_demand_supply);
				binaryWriter.Write (planet.visible_dilithium_fuel_supply);
				binaryWriter.Write (planet.water_weekly_usage);
				binaryWriter.Write (planet.dilithium_crystal_weekly_usage);
				binaryWriter.Write (planet.dilithium_fuel_weekly_usage);
				binaryWriter.Write (planet.food_weekly_usage);
				binaryWriter.Write (planet.raw_materials_weekly_usage);
				binaryWriter.Write (planet.consumer_goods_weekly_usage);
				binaryWriter.Write (planet.rare_resources_weekly_usage);
				binaryWriter.Write (planet.water_weekly_production);
				binaryWriter.Write (planet.dilithium_crystal_weekly_production);
				binaryWriter.Write (planet.dilithium_fuel_weekly_production);
				binaryWriter.Write (planet.food_weekly_production);
				binaryWriter.Write (planet.raw_materials_weekly_production);
				binaryWriter.Write (planet.consumer_goods_weekly_production);
				binaryWriter.Write (planet.rare_resources_weekly_production);
				binaryWriter.Write (planet.machinery_weekly_production);
				binaryWriter.Write (planet.machinery_weekly_possible_production);

				binaryWriter.Write(planet.local_company_reputation.Length);
				foreach (float floats in planet.local_company_reputation) {
					binaryWriter.Write (floats);
				}

				binaryWriter.Write (planet.spaceport_id);
				binaryWriter.Write (planet.local_fuel_cost);
				binaryWriter.Write (planet.food_storage);
				binaryWriter.Write (planet.water_storage);
				binaryWriter.Write (planet.dilithium_crystal_storage);
				binaryWriter.Write (planet.dilithium_fuel_storage);
				binaryWriter.Write (planet.raw_material_storage);
				binaryWriter.Write (planet.consumer_goods_storage);
				binaryWriter.Write (planet.rare_raw_materials_storage);
				binaryWriter.Write (planet.refugees_storage);
				binaryWriter.Write (planet.machinery_storage);

				// Waiting passengers are written as their int ids, after a count.
				binaryWriter.Write(planet.passengers_waiting.Count);
				foreach (int ints in planet.passengers_waiting) {
					binaryWriter.Write (ints);
				}
				string html = ColorUtility.ToHtmlStringRGBA (planet.planetoid_original_color);
				binaryWriter.Write (html);
				binaryWriter.Write (planet.food_production_curve);
				binaryWriter.Write (planet.food_planetoid_size_influence);

				binaryWriter.Write(planet.surface_buildings.Count);
				foreach (Surface_Building surface_building in planet.surface_buildings) {
					binaryWriter.Write (surface_building.surface_building_id);
					binaryWriter.Write ((int)surface_building.surface_building_type);
					binaryWriter.Write (surface_building.owning_company);
					binaryWriter.Write (surface_building.planetoid_on);
					binaryWriter.Write (surface_building.angle_from_center_of_planet.x);
					binaryWriter.Write (surface_building.angle_from_center_of_planet.y);
					binaryWriter.Write (surface_building.angle_from_center_of_planet.z);
				}
			}
		}

		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, reliable);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}

	/// <summary>
	/// Sends a planetoid's id, position and y rotation reliably. The 28 bytes hold two headers, the
	/// id and four floats.
	/// </summary>
	private void SendPlanetPositionUpdate(Planetoid planet, SteamServerEntity Entity)
	{
		int length = (7 * sizeof(int));

		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);

				binaryWriter.Write ((UInt32)Constants.PacketType.planetPositionUpdate);
				binaryWriter.Write (planet.celestial_object_id);
				binaryWriter.Write (planet.transform.position.x);
				binaryWriter.Write (planet.transform.position.y);
				binaryWriter.Write (planet.transform.position.z);
				binaryWriter.Write (planet.transform.eulerAngles.y);
			}
		}

		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, true);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}

	/// <summary>
	/// Serializes a spaceport's identity, gate ownership and occupancy, and a fixed table of 8 cost
	/// pairs, each with 13 hangar values.
	/// </summary>
	public void SendSpaceportUpdate(Spaceport spaceport, SteamServerEntity Entity, bool reliable)
	{
		int length = (7 * sizeof(int)) + (8 *spaceport.spaceport_gates.Count) + (8 * 2 * sizeof(int)) + (8 * 13 * sizeof(int));

		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);

				binaryWriter.Write ((UInt32)Constants.PacketType.spaceportUpdate);
				binaryWriter.Write (spaceport.spaceport_id);
				binaryWriter.Write (spaceport.spaceport_type);
				binaryWriter.Write (spaceport.planetoid_id_of_host);
				binaryWriter.Write (spaceport.colony_founded_by_which_company);
				binaryWriter.Write (spaceport.colony_founded_date);
				// Gates are written without a count: two values per gate, in list order.
				foreach (Spaceport_Gate gate in spaceport.spaceport_gates) {
					binaryWriter.Write (gate.owning_company);
					binaryWriter.Write (gate.occupied_by_starship);
				}
				// The 8-by-13 loop matches the 8 * 2 and 8 * 13 terms in the length, and assumes
				// spaceport_hangars and the cost arrays have at least those sizes.
				for (int i = 0; i < 8; i++) {
					binaryWriter.Write (spaceport.per_gate_monthly_cost[i]);
					binaryWriter.Write (spaceport.gate_initial_buy_cost[i]);
					for (int j = 0; j < 13; j++) {
						binaryWriter.Write (spaceport.spaceport_hangars [i, j]);
					}
				}
			}
		}

		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, reliable);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}

	/// <summary>
	/// With send_full_history the packet carries the whole ledger and financial history. Without
	/// it, only the entries queued in the to_send lists are written, and those lists are then
	/// cleared.
	/// </summary>
	public void SendCompanyUpdate(Company company, SteamServerEntity Entity, bool send_full_history)
	{
		int length = 0;
		if (send_full_history) {
			// Each loan is budgeted 25 bytes, each ledger entry 48 and each history entry 36. The
			// name's maximum UTF-8 size is added.
			length = 67 + (25 * company.loans.Count) + (48 * company.company_ledger.Count) + (36 * company.financial_history.Count) + System.Text.Encoding.UTF8.GetMaxByteCount(company.company_name.Length);
		} else {
			length = 67 + (25 * company.loans.Count) + (48 * company.company_ledger_to_send.Count) + (36 * company.financial_history_to_send.Count) + System.Text.Encoding.UTF8.GetMaxByteCount(company.company_name.Length);
		}

		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);

				binaryWriter.Write ((UInt32)Constants.PacketType.companyUpdate);

				binaryWriter.Write (company.company_id);
				binaryWriter.Write (((int) company.controller_type));
				binaryWriter.Write (company.company_name);
				binaryWriter.Write (((int) company.difficulty));
				string html = ColorUtility.ToHtmlStringRGBA(company.company_color);
				binaryWriter.Write(html);
				binaryWriter.Write ((UInt64)company.company_owner_steam_id);
				binaryWriter.Write (company.cash);
				binaryWriter.Write (company.credit_rating);
				binaryWriter.Write (company.is_archived);
				binaryWriter.Write (company.is_eliminated);
				binaryWriter.Write (company.in_danger_of_default);
				binaryWriter.Write (company.loans.Count);
				foreach (Company.class_loans loan in company.loans) {
					binaryWriter.Write (loan.loan_type);
					binaryWriter.Write (loan.origination_id);
					binaryWriter.Write (loan.loan_principle);
					binaryWriter.Write (loan.loan_max_principle);
					binaryWriter.Write (loan.loan_interest_rate);
					binaryWriter.Write (loan.payment_months_remaining);
					binaryWriter.Write (loan.can_be_called_early);
				}
				if (send_full_history) {
					binaryWriter.Write (company.company_ledger.Count);
					foreach (Company.class_company_ledger ledger_entry in company.company_ledger) {
						binaryWriter.Write (ledger_entry.ledger_entry_id);
						binaryWriter.Write (((int) ledger_entry.entry_reason));
						binaryWriter.Write (ledger_entry.credit_debit_value);
						binaryWriter.Write (ledger_entry.associated_starship_id);
						binaryWriter.Write (ledger_entry.associated_spaceport_id);
						binaryWriter.Write (ledger_entry.associated_route_id);
						binaryWriter.Write (((int)ledger_entry.associated_cargo_type));
						binaryWriter.Write (ledger_entry.associated_uservalue);
						binaryWriter.Write (ledger_entry.which_date);
						binaryWriter.Write (ledger_entry.which_day);
						binaryWriter.Write (ledger_entry.which_month);
						binaryWriter.Write (ledger_entry.which_year);
					}

					binaryWriter.Write (company.financial_history.Count);
					foreach (Company.class_financial_history history in company.financial_history) {
						binaryWriter.Write (history.which_year);
						binaryWriter.Write (history.which_month);
						binaryWriter.Write (history.cash_on_hand);
						binaryWriter.Write (history.net_worth);
						binaryWriter.Write (history.months_revenue);
						binaryWriter.Write (history.months_expenses);
						binaryWriter.Write (history.months_profits);
						binaryWriter.Write (history.outstanding_loan_balance);
						binaryWriter.Write (history.current_credit_rating);
					}
				} else {
					binaryWriter.Write (company.company_ledger_to_send.Count);
					foreach (Company.class_company_ledger ledger_entry in company.company_ledger_to_send) {
						binaryWriter.Write (ledger_entry.ledger_entry_id);
						binaryWriter.Write (((int) ledger_entry.entry_reason));
						binaryWriter.Write (ledger_entry.credit_debit_value);
						binaryWriter.Write (ledger_entry.associated_starship_id);
						binaryWriter.Write (ledger_entry.associated_spaceport_id);
						binaryWriter.Write (ledger_entry.associated_route_id);
						binaryWriter.Write (((int)ledger_entry.associated_cargo_type));
						binaryWriter.Write (ledger_entry.associated_uservalue);
						binaryWriter.Write (ledger_entry.which_date);
						binaryWriter.Write (ledger_entry.which_day);
						binaryWriter.Write (ledger_entry.which_month);
						binaryWriter.Write (ledger_entry.which_year);
					}
					// Clearing here means each queued ledger entry goes out in exactly one packet.
					// If the false path were used for a single Entity, other clients would never
					// get those entries.
					company.company_ledger_to_send.Clear ();

					binaryWriter.Write (company.financial_history_to_send.Count);
					foreach (Company.class_financial_history history in company.financial_history_to_send) {
						binaryWriter.Write (history.which_year);
						binaryWriter.Write (history.which_month);
						binaryWriter.Write (history.cash_on_hand);
						binaryWriter.Write (history.net_worth);
						binaryWriter.Write (history.months_revenue);
						binaryWriter.Write (history.months_expenses);
						binaryWriter.Write (history.months_profits);
						binaryWriter.Write (history.outstanding_loan_balance);
						binaryWriter.Write (history.current_credit_rating);
					}
					company.financial_history_to_send.Clear ();
				}
			}
		}

		// Company packets are always reliable in both branches, because lost pending ledger
		// entries could not be sent again.
		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, true);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}

	/// <summary>
	/// Sends the eight setup slots, then the shared difficulty and starting cash and loan, reliably
	/// to one entity.
	/// </summary>
	private void SendCompanyData(SteamServerEntity Entity)
	{
		int string_sizes = 0;
		for (int i = 0; i < 8; i++) {
			string_sizes += game_settings_script_link.companies_to_setup [i].company_name.Length;
		}
		// All eight names are summed first and GetMaxByteCount is applied once to the total, which
		// adds 3 spare bytes to the 264 fixed bytes.
		int length = 264 + System.Text.Encoding.UTF8.GetMaxByteCount(string_sizes);
		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);

				binaryWriter.Write ((UInt32)Constants.PacketType.companyData);

				for (int i = 0; i < 8; i++) {
					binaryWriter.Write (((int) game_settings_script_link.companies_to_setup [i].controller_type));
					binaryWriter.Write (game_settings_script_link.companies_to_setup [i].company_name);
					binaryWriter.Write (((int) game_settings_script_link.companies_to_setup [i].difficulty));
					string html = ColorUtility.ToHtmlStringRGBA(game_settings_script_link.companies_to_setup [i].company_color);
					binaryWriter.Write(html);
					binaryWriter.Write ((UInt64)game_settings_script_link.companies_to_setup [i].owner);
				}
				binaryWriter.Write (((int) game_settings_script_link.player_difficulty));
				binaryWriter.Write (game_settings_script_link.humans_starting_cash);
				binaryWriter.Write (game_settings_script_link.humans_starting_loan);
			}
		}

		SendP2PPacket (array, Entity.SteamID, true);
	}

	/// <summary>
	/// Serializes a route: ids, name, assigned ship ids and each stop's planetoid, starport, ticket
	/// prices, status and cargo rules. The 168 bytes per stop cover these per-stop values.
	/// </summary>
	public void SendFlightUpdate(Flight_Manager.class_flights flight, SteamServerEntity Entity, bool reliable)
	{
		int length = (7 * sizeof(int)) + (4 * flight.ships_assigned_to_this_flight.Count) + (168 * flight.planetoid_stops_for_this_flight.Count) + System.Text.Encoding.UTF8.GetMaxByteCount(flight.flight_name.Length);

		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);
				binaryWriter.Write ((UInt32)Constants.PacketType.flightUpdate);
				binaryWriter.Write (flight.flight_id);
				binaryWriter.Write (flight.owning_company_id);
				binaryWriter.Write (flight.company_flight_id);
				binaryWriter.Write (flight.flight_name);
				binaryWriter.Write(flight.ships_assigned_to_this_flight.Count);
				foreach (int ships in flight.ships_assigned_to_this_flight) {
					binaryWriter.Write (ships);
				}
				binaryWriter.Write(flight.planetoid_stops_for_this_flight.Count);
				// The ticket, pickup and delivery arrays inside a stop are written without counts,
				// so the reader must know their fixed lengths.
				foreach (Flight_Manager.class_flight_stops planetoid_stop in flight.planetoid_stops_for_this_flight) {
					binaryWriter.Write (planetoid_stop.which_planetoid_id);
					binaryWriter.Write (planetoid_stop.which_starport_id);
					foreach (float tickets in planetoid_stop.slot_ticket_prices_for_this_destination) {
						binaryWriter.Write (tickets);
					}
					binaryWriter.Write (((int)planetoid_stop.stop_status));
					foreach (Constants.cargo_pickup_rules pickup_rule in planetoid_stop.cargo_pickup_rules) {
						binaryWriter.Write (((int)pickup_rule));
					}
					foreach (Constants.cargo_delivery_rules deliver_rule in planetoid_stop.cargo_delivery_rules) {
						binaryWriter.Write (((int)deliver_rule));
					}
				}
			}
		}

		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, reliable);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}

	/// <summary>
	/// Serializes a starship's transform, ownership, route position, condition, status, scale,
	/// cargo and seating slots, trip data and the moving script's motion state.
	/// </summary>
	public void SendShipUpdate(Starship ship, SteamServerEntity Entity, bool reliable)
	{
		int length = 229 + System.Text.Encoding.UTF8.GetMaxByteCount(ship.spaceship_name.Length) + (4 * ship.slot_type_1_containing.Length) + (4 * ship.slot_type_2_containing.Length) + (4 * ship.slot_type_3_containing.Length) + (4 * ship.slot_type_4_containing.Length) + (4 * ship.slot_type_5_passengers.Length) + (4 * ship.slot_type_6_passengers.Length) + (4 * ship.slot_type_7_passengers.Length);

		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);

				binaryWriter.Write ((UInt32)Constants.PacketType.shipUpdate);
				binaryWriter.Write (ship.spaceship_id);
				binaryWriter.Write (ship.spaceship_type);
				binaryWriter.Write (ship.is_archived);
				binaryWriter.Write (ship.gameObject.transform.position.x);
				binaryWriter.Write (ship.gameObject.transform.position.y);
				binaryWriter.Write (ship.gameObject.transform.position.z);
				binaryWriter.Write (ship.gameObject.transform.eulerAngles.x);
				binaryWriter.Write (ship.gameObject.transform.eulerAngles.y);
				binaryWriter.Write (ship.gameObject.transform.eulerAngles.z);
				binaryWriter.Write (ship.spaceship_name);
				binaryWriter.Write (ship.owning_company);
				binaryWriter.Write (ship.flight_assigned_to);
				binaryWriter.Write (ship.current_stop_index_in_flight);
				binaryWriter.Write (ship.current_origin_planetoid);
				binaryWriter.Write (ship.current_destination_planetoid);
				binaryWriter.Write (ship.delivered_date);
				binaryWriter.Write (ship.disrepair_percentage);
				binaryWriter.Write (ship.deterioration_percentage);
				binaryWriter.Write (((int)ship.ship_status));
				binaryWriter.Write (ship.unavailable_planetoid_id_location);
				binaryWriter.Write (ship.unavailable_completion_date);
				binaryWriter.Write (ship.starship_local_scale_base.x);
				binaryWriter.Write (ship.starship_local_scale_base.y);
				binaryWriter.Write (ship.starship_local_scale_base.z);
				binaryWriter.Write (ship.starship_scaled_up_for_interstellar_travel);
				binaryWriter.Write (((int)ship.visibility_flag));
				binaryWriter.Write (ship.cargo_slot_type_1_size);
				// Each of the seven slot arrays is written with its length first, and each element
				// takes 4 bytes in the length estimate.
				binaryWriter.Write(ship.slot_type_1_containing.Length);
				foreach (Constants.cargo_type ships in ship.slot_type_1_containing) {
					binaryWriter.Write (((int)ships));
				}
				binaryWriter.Write (ship.cargo_slot_type_2_size);
				binaryWriter.Write(ship.slot_type_2_containing.Length);
				foreach (Constants.cargo_type ships in ship.slot_type_2_containing) {
					binaryWriter.Write (((int)ships));
				}
				binaryWriter.Write (ship.cargo_slot_type_3_size);
				binaryWriter.Write(ship.slot_type_3_containing.Length);
				foreach (Constants.cargo_type ships in ship.slot_type_3_containing) {
					binaryWriter.Write (((int)ships));
				}
				binaryWriter.Write (ship.cargo_slot_type_4_size);
				binaryWriter.Write(ship.slot_type_4_containing.Length);
				foreach (Constants.cargo_type ships in ship.slot_type_4_containing) {
					binaryWriter.Write (((int)ships));
				}
				binaryWriter.Write (ship.seating_slot_type_5_size);
				binaryWriter.Write(ship.slot_type_5_passengers.Length);
				foreach (int passengers in ship.slot_type_5_passengers) {
					binaryWriter.Write (passengers);
				}
				binaryWriter.Write (ship.seating_slot_type_6_size);
				binaryWriter.Write(ship.slot_type_6_passengers.Length);
				foreach (int passengers in ship.slot_type_6_passengers) {
					binaryWriter.Write (passengers);
				}
				binaryWriter.Write (ship.seating_slot_type_7_size);
				binaryWriter.Write(ship.slot_type_7_passengers.Length);
				foreach (int passengers in ship.slot_type_7_passengers) {
					binaryWriter.Write (passengers);
				}
				binaryWriter.Write (ship.seating_type_5_service_cost);
				binaryWriter.Write (ship.seating_type_6_service_cost);
				binaryWriter.Write (ship.seating_type_7_service_cost);
				binaryWriter.Write (ship.departing_location.x);
				binaryWriter.Write (ship.departing_location.y);
				binaryWriter.Write (ship.departing_location.z);
				binaryWriter.Write (ship.most_recent_departing_or_arriving_day);
				binaryWriter.Write (ship.days_of_acceleration);
				binaryWriter.Write (ship.fuel_used_this_trip);
				binaryWriter.Write (ship.interstellar_fuel_used_this_trip);
				binaryWriter.Write (ship.is_orbiting);
				binaryWriter.Write (ship.inside_which_star_system);

                // Motion values come from moving_starship_script_link, so that script must be set
                // on every ship passed in.
                binaryWriter.Write(ship.moving_starship_script_link.base_move_rate);
                binaryWriter.Write(ship.moving_starship_script_link.acceleration_completed);
                binaryWriter.Write(ship.moving_starship_script_link.current_destination_position.x);
                binaryWriter.Write(ship.moving_starship_script_link.current_destination_position.y);
                binaryWriter.Write(ship.moving_starship_script_link.current_destination_position.z);
                binaryWriter.Write(ship.moving_starship_script_link.intercept_speed);
                binaryWriter.Write(ship.moving_starship_script_link.intercept_time);
				// Sends whether the ship's GameObject is active.
				binaryWriter.Write (ship.gameObject.activeSelf);
			}
		}

		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, reliable);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}


	/// <summary>
	/// Serializes one active utility ship. Its id is its index in active_utility_ships, so the id
	/// stays valid only while that list keeps its order.
	/// </summary>
	public void SendUtilityShipUpdate(Starship_Manager.class_active_utility_ships utility_ship, int id, SteamServerEntity Entity, bool reliable)
	{
		int length = (13 * sizeof(int)) + (5 * sizeof(float));

		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);

				binaryWriter.Write ((UInt32)Constants.PacketType.shipUtilityUpdate);
				binaryWriter.Write (id);
				binaryWriter.Write (utility_ship.utility_ship_owning_company);
				binaryWriter.Write (((int)utility_ship.utility_ship_type));
				binaryWriter.Write (utility_ship.utility_ship_planetoid_target);
				binaryWriter.Write (utility_ship.utility_ship_starship_target);
				binaryWriter.Write (utility_ship.origin_planetoid_id);
				binaryWriter.Write (utility_ship.origin_surface_building_id);
				binaryWriter.Write (utility_ship.base_move_rate_interstellar);
				binaryWriter.Write (utility_ship.base_move_rate_intrasystem);
				binaryWriter.Write (utility_ship.utility_ship_location.x);
				binaryWriter.Write (utility_ship.utility_ship_location.y);
				binaryWriter.Write (utility_ship.utility_ship_location.z);
				binaryWriter.Write (((int)utility_ship.interstellar_flight_process));
				binaryWriter.Write (utility_ship.current_target_destination_location.x);
				binaryWriter.Write (utility_ship.current_target_destination_location.y);
				binaryWriter.Write (utility_ship.current_target_destination_location.z);

			}
		}

		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, reliable);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}

	/// <summary>
	/// Sends a ship's id, position and Euler angles reliably. The 36 bytes hold two headers, the id
	/// and six floats.
	/// </summary>
	private void SendShipPositionUpdate(Starship ship, SteamServerEntity Entity)
	{
		int length = (3 * sizeof(int)) + (6 * sizeof(float));

		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);

				binaryWriter.Write ((UInt32)Constants.PacketType.shipPositionUpdate);
				binaryWriter.Write (ship.spaceship_id);
				binaryWriter.Write (ship.gameObject.transform.position.x);
				binaryWriter.Write (ship.gameObject.transform.position.y);
				binaryWriter.Write (ship.gameObject.transform.position.z);
				binaryWriter.Write (ship.gameObject.transform.eulerAngles.x);
				binaryWriter.Write (ship.gameObject.transform.eulerAngles.y);
				binaryWriter.Write (ship.gameObject.transform.eulerAngles.z);
			}
		}

		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, true);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}

	/// <summary>
	/// Same layout as SendShipPositionUpdate. The id is the utility ship's index in the list, as in
	/// SendUtilityShipUpdate.
	/// </summary>
	private void SendUtilityShipPositionUpdate(UtilityShipScript ship, int id, SteamServerEntity Entity)
	{
		int length = (3 * sizeof(int)) + (6 * sizeof(float));

		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);

				binaryWriter.Write ((UInt32)Constants.PacketType.shipUtilityPositionUpdate);
				binaryWriter.Write (id);
				binaryWriter.Write (ship.gameObject.transform.position.x);
				binaryWriter.Write (ship.gameObject.transform.position.y);
				binaryWriter.Write (ship.gameObject.transform.position.z);
				binaryWriter.Write (ship.gameObject.transform.eulerAngles.x);
				binaryWriter.Write (ship.gameObject.transform.eulerAngles.y);
				binaryWriter.Write (ship.gameObject.transform.eulerAngles.z);
			}
		}

		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, true);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}

	/// <summary>
	/// Serializes one passenger: active flag, type, home, next hop, final destination, waiting
	/// start day, desired luxury and payment limit, in 44 bytes.
	/// </summary>
	private void SendPassengerUpdate(Passenger_Manager.class_passenger passenger, SteamServerEntity Entity, bool reliable)
	{
		int length = (11 * sizeof(int));

		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);
				binaryWriter.Write((UInt32)Constants.PacketType.passengerUpdate);
				binaryWriter.Write (passenger.passenger_id);
				binaryWriter.Write (passenger.passenger_is_active);
				binaryWriter.Write (((int)passenger.which_passenger_type));
				binaryWriter.Write (passenger.home_planetoid_id);
				binaryWriter.Write (passenger.next_hop_planetoid_id);
				binaryWriter.Write (passenger.final_destination_planetoid_id);
				binaryWriter.Write (passenger.waiting_start_day);
				binaryWriter.Write (passenger.desired_luxury_level);
				binaryWriter.Write (passenger.willing_to_pay_limit);
			}
		}

		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, reliable);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}

	/// <summary>
	/// Totals the nested list sizes first so the buffer can hold bases with their gates, actions
	/// with their ids, flights and ships with their cargo types, and opportunities.
	/// </summary>
	private void SendAIUpdate(AI ai, SteamServerEntity Entity)
	{
		int gate_ids = 0;
		for (int i = 0; i < ai.bases.Count; i++) {
			gate_ids += ai.bases [i].gates_owned.Count;
		}
		int ids = 0;
		for (int i = 0; i < ai.actions.Count; i++) {
			ids += ai.actions[i].ids.Count;
		}
		int cargo_types = 0;
		for (int i = 0; i < ai.flights.Count; i++) {
			cargo_types += ai.flights [i].ai_cargo_types.Count;
		}
		for (int i = 0; i < ai.ships.Count; i++) {
			cargo_types += ai.ships [i].ai_cargo_types.Count;
		}

		// Example: one base with 2 gates and nothing else gives 40 + 12 + 8 = 60 bytes.
		int length = (10 * sizeof(int)) + (3 * sizeof(int) * ai.bases.Count) + (2 * sizeof(int) * ai.actions.Count) + (9 * sizeof(int) * ai.flights.Count) + (3 * sizeof(int) * ai.ships.Count) + (16 * sizeof(int) * ai.opportunities.Count) + (4 * ids) + (4 * gate_ids) + (4 * cargo_types);

		byte[] array = new byte[length];

		using (MemoryStream memoryStream = new MemoryStream(array))
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write((UInt32)Constants.MsgType.Packet);
				binaryWriter.Write((UInt32)Constants.PacketType.aiUpdate);
				binaryWriter.Write (ai.company_id);
				binaryWriter.Write (((int)ai.difficulty));
				binaryWriter.Write (((int)ai.motivation_type));
				binaryWriter.Write (ai.bases.Count);
				for (int i = 0; i < ai.bases.Count; i++) {
					binaryWriter.Write (ai.bases [i].spaceport_id);
					binaryWriter.Write (ai.bases [i].planet_id);
					binaryWriter.Write (ai.bases [i].gates_owned.Count);
					for (int j = 0; j < ai.bases [i].gates_owned.Count; j++) {
						binaryWriter.Write (ai.bases [i].gates_owned [j]);
					}
				}
				binaryWriter.Write (ai.actions.Count);
				for (int i = 0; i < ai.actions.Count; i++) {
					binaryWriter.Write (((int)ai.actions [i].action_type));
					binaryWriter.Write (ai.actions [i].ids.Count);
					for (int j = 0; j < ai.actions [i].ids.Count; j++) {
						binaryWriter.Write (ai.actions [i].ids [j]);
					}
				}
				binaryWriter.Write (ai.flights.Count);
				for (int i = 0; i < ai.flights.Count; i++) {
					binaryWriter.Write (ai.flights [i].flight_id);
					binaryWriter.Write (ai.flights [i].origin_planet_id);
					binaryWriter.Write (ai.flights [i].destination_planet_id);
					binaryWriter.Write (ai.flights [i].score);
					binaryWriter.Write (ai.flights [i].distance);
					binaryWriter.Write (ai.flights [i].ai_cargo_types.Count);
					foreach(Constants.cargo_type type in ai.flights [i].ai_cargo_types){
						binaryWriter.Write (((int)type));
					}
					binaryWriter.Write (ai.flights [i].profit);
					binaryWriter.Write (ai.flights [i].ships_assigned_to_this_flight);
					binaryWriter.Write (ai.flights [i].flight_changed_recently_cooldown);
				}
				binaryWriter.Write (ai.ships.Count);
				for (int i = 0; i < ai.ships.Count; i++) {
					binaryWriter.Write (ai.ships [i].ship_id);
					binaryWriter.Write (ai.ships [i].ai_cargo_types.Count);
					foreach(Constants.cargo_type type in ai.ships [i].ai_cargo_types){
						binaryWriter.Write (((int)type));
					}
					binaryWriter.Write (ai.ships [i].flight_id);
				}
				binaryWriter.Write (ai.opportunities.Count);
				for (int i = 0; i < ai.opportunities.Count; i++) {
					binaryWriter.Write (ai.opportunities [i].origin_planet_id);
					binaryWriter.Write (ai.opportunities [i].destination_planet_id);
					binaryWriter.Write (ai.opportunities [i].score);
					foreach(float score in ai.opportunities [i].scores){
						binaryWriter.Write (score);
					}
					binaryWriter.Write (ai.opportunities [i].distance);
				}
			}
		}

		// Broadcasts are unreliable, and a named Entity gets a reliable copy.
		if (Entity == null) {
			foreach (SteamServerEntity SteamEntity in entity_list) {
				if (SteamEntity != null && SteamEntity.SteamID != Steamworks.SteamUser.GetSteamID ()) {
					SendP2PPacket (array, SteamEntity.SteamID, false);
				}
			}
		} else {
			SendP2PPacket (array, Entity.SteamID, true);
		}
	}

	/// <summary>
	/// Removes a peer. It announces the removal to all entities, drops and destroys the entity,
	/// closes the P2P session and posts a kick or leave chat. Only a leave sets
	/// disconnected_players.
	/// </summary>
	private void HandelClientDisconnet(CSteamID SteamIdRemote, bool kicked)
	{
		SteamServerEntity tempEntity = GetEntityFromSteamId(SteamIdRemote);
		// The notice is sent while the leaving entity is still listed, so the leaver receives it
		// too.
		SendEntityDisconnet (tempEntity.server_entity_id, SteamIdRemote);
		entity_list.Remove (tempEntity);
		Destroy (tempEntity.gameObject);
		// The session is closed after the sends above, so those reliable messages to this peer are
		// queued before it closes.
		SteamGameServerNetworking.CloseP2PSessionWithUser (SteamIdRemote);

		if (kicked) {
			SendGameChatMSG (SteamFriends.GetFriendPersonaName (SteamIdRemote) + " Was Kicked");
		} else {
			disconnected_players = true;
			SendGameChatMSG (SteamFriends.GetFriendPersonaName (SteamIdRemote) + " Left");
		}
	}

	/// <summary>
	/// Sends the removed entity's id and SteamID reliably to every listed entity.
	/// </summary>
	private void SendEntityDisconnet(int entityIDRemoved, CSteamID SteamIdRemote)
	{
		//previously, entities were just faded out, from the lacking of a timely update. If enough intercept the disconnect message,
		//the game freezes. because of this, the game will remove the character in game if it knows for sure they left.
		byte[] array = new byte[16];
		using (MemoryStream memoryStream = new MemoryStream (array)) {
			using (BinaryWriter binaryWriter = new BinaryWriter (memoryStream)) {
				// A top-level message type, not a Packet, so ReadP2PPacket-style readers branch on
				// it before any packet type.
				binaryWriter.Write ((UInt32)Constants.MsgType.GameEntityDisconnect);
				binaryWriter.Write (entityIDRemoved);
				binaryWriter.Write ((UInt64)(SteamIdRemote));
			}
		}
		//relay the message to all players
		foreach (SteamServerEntity Entity in entity_list)
		{
			if(Entity != null)
			{
				print ("transmit entity disconnect");
				SendP2PPacket(array, Entity.SteamID, true);
			}
		}
	}

	/// <summary>
	/// After a save loads, only the host is counted as expected. Any company controlled by a remote
	/// human flags disconnected players to be invited back.
	/// </summary>
	public void SaveGameLoaded()
	{
		expected_players = 1;

		foreach (Company company in Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.companies) {
			if (company.controller_type == Constants.ControllerType.controller_type_remote_human) {
				disconnected_players = true;
			}
		}
	}

	/// <summary>
	/// Makes this machine the host. It sets game mode 2, locks the speed buttons and enables kick
	/// and invite. It also re-enables AI, ship movement scripts and the F3DPlanet component on
	/// spaceport host planets, then announces the new host.
	/// </summary>
	public void HostMigrated()
	{
		expected_players = 1;
		Globals.simulation_master.GetComponent <Simulation_Master> ().game_mode = 2;
		game_settings_script_link.game_mode_to_pass = 2;
		Globals.simulation_master.GetComponent <Simulation_Master> ().gui_script_maingame_link.speed_pause_button.GetComponent<Button>().interactable = false;
		Globals.simulation_master.GetComponent <Simulation_Master> ().gui_script_maingame_link.speed_increase_button.GetComponent<Button>().interactable = false;
		Globals.simulation_master.GetComponent <Simulation_Master> ().gui_script_maingame_link.speed_decrease_button.GetComponent<Button>().interactable = false;
		Globals.simulation_master.GetComponent <Simulation_Master> ().monitor_camera_rig.GetComponent<RtsCamera> ().Smoothing = true;
		Globals.simulation_master.GetComponent <Simulation_Master> ().ingame_menu_script_link.Kick_Player_Button.GetComponent<Button>().interactable = true;
		Globals.simulation_master.GetComponent <Simulation_Master> ().ingame_menu_script_link.Invite_Player_Button.GetComponent<Button>().interactable = true;
		disconnected_players = true;

		foreach (AI ai in Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.ai_list) {
			ai.enabled = true;
		}

		foreach (Starship starship in Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships) {
			starship.moving_starship_script_link.enabled = true;
		}
		for(int i = 0 ; i < Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports.Count; i++)
		{
			// Indexes celestial_objects by planetoid_id_of_host, so ids must match list positions.
			Globals.simulation_master.GetComponent<Simulation_Master> ().celestial_object_link.celestial_objects [Globals.simulation_master.GetComponent<Simulation_Master> ().spaceport_manager_link.spaceports [i].planetoid_id_of_host].GetComponent<F3DPlanet>().enabled = true;
		}
		SendGameChatMSG (SteamFriends.GetPersonaName () + " is the new host");
	}

	/// <summary>
	/// Invites back the owners of remote-human companies who have no entity. The flag is cleared
	/// first and set again for each owner still absent, so it stays true until all have returned.
	/// </summary>
	private void SendReconnectRequestToDisconnectedPlayers()
	{
		disconnected_players = false;
		print ("Send Reconnect Request To Disconnected Players");
		foreach (Company company in Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.companies) {
			if (company.controller_type == Constants.ControllerType.controller_type_remote_human || company.controller_type == Constants.ControllerType.controller_type_remote_human) {
				bool still_has_connection = false;
				foreach (SteamServerEntity Entity in entity_list)
				{
					if(Entity != null && Entity.SteamID == company.company_owner_steam_id)
					{
						still_has_connection = true;
					}
				}
				if (!still_has_connection) {
					disconnected_players = true;
					SendGameJoinInvite (company.company_owner_steam_id);
				}
			}
		}
	}

	/// <summary>
	/// Pings the player and then sends a 4-byte GameJoinInvite message reliably.
	/// </summary>
	public void SendGameJoinInvite (CSteamID entity)
	{
		Ping (entity);

		print ("Send Reconnect Request To Disconnected Player: " + SteamFriends.GetFriendPersonaName(entity));
		byte[] array = new byte[4];
		using (MemoryStream memoryStream = new MemoryStream (array)) {
			using (BinaryWriter binaryWriter = new BinaryWriter (memoryStream)) {
				binaryWriter.Write ((UInt32)Constants.MsgType.GameJoinInvite);
			}
		}
		SendP2PPacket (array, entity, true);
	}

	/// <summary>
	/// Gives a new player a company. It takes the first empty setup slot and defines a new company
	/// there. If none is empty, it takes the highest-indexed AI slot and turns off that company's
	/// AI.
	/// </summary>
	private void CreateCompany(SteamServerEntity entity)
	{
		bool available = false;
		for (int i = 0; i < 8; i++) {
			if (game_settings_script_link.companies_to_setup [i].controller_type == Constants.ControllerType.no_company_to_control) {
				available = true;
				game_settings_script_link.companies_to_setup [i].controller_type = Constants.ControllerType.controller_type_remote_human;
				// The chosen color is marked unavailable so that no later company receives the
				// same color.
				int color = game_settings_script_link.FindAvailableColorForCompany ();
				game_settings_script_link.available_colors [color] = false;
				game_settings_script_link.companies_to_setup [i].company_color = game_settings_script_link.possible_colors [color];
				game_settings_script_link.companies_to_setup [i].company_name = game_settings_script_link.FindAvailableNameForAICompany ();
				game_settings_script_link.companies_to_setup [i].owner = entity.SteamID;
				game_settings_script_link.companies_to_setup [i].difficulty = game_settings_script_link.player_difficulty;
				Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.DefineNewCompany (game_settings_script_link.companies_to_setup [i].controller_type, game_settings_script_link.companies_to_setup [i].company_name, game_settings_script_link.companies_to_setup [i].difficulty, game_settings_script_link.companies_to_setup [i].company_color, game_settings_script_link.companies_to_setup [i].owner, game_settings_script_link.humans_starting_cash, game_settings_script_link.humans_starting_loan);
				// The id is looked up by SteamID after DefineNewCompany, because the new company's
				// index need not equal the setup slot index i.
				entity.company_id = Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.FindCompanyIDFromSteamID (entity.SteamID);

				// sync ai companies financial states with player starting companies.
				int sync_id = Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.FindCompanyIDFromSteamID (entity.SteamID);
				// For each history month of company 0, a new entry is added to the new company, so
				// its history covers the same months.
				foreach (Company.class_financial_history history in Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.companies[0].financial_history) {
					Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.companies [sync_id].AddFinancialHistoryEntry(history.which_year, history.which_month);
				}
				break;
			}
		}
		if (!available) {
			// The search runs from index 7 down to 0, and the company at that same index has its
			// owner and AI changed. Setup slots and company indices are therefore assumed to match
			// here.
			for (int i = 8-1; i >= 0; i--) {
				if (game_settings_script_link.companies_to_setup [i].controller_type == Constants.ControllerType.controller_type_ai) {
					game_settings_script_link.companies_to_setup [i].controller_type = Constants.ControllerType.controller_type_remote_human;
					game_settings_script_link.companies_to_setup [i].owner = entity.SteamID;
					game_settings_script_link.companies_to_setup [i].difficulty = game_settings_script_link.player_difficulty;
					Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.companies [i].company_owner_steam_id = entity.SteamID;
					entity.company_id = Globals.simulation_master.GetComponent<Simulation_Master> ().company_manager_link.FindCompanyIDFromSteamID (entity.SteamID);
					Globals.simulation_master.GetComponent<Simulation_Master> ().ai_manager_link.GetAIFromCompanyID (i).enabled = false;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Sends the current gameState reliably to every entity, the local user included. The 16 bytes
	/// are three UInt32 headers plus the state as an int. Update calls it on every 1003-tick
	/// update.
	/// </summary>
	public void NotifyClientOfGameStateChangeSendPacket ()
	{
		//notify client of game state

		byte[] array = new byte[16];
		using (MemoryStream memoryStream = new MemoryStream (array)) {
			using (BinaryWriter binaryWriter = new BinaryWriter (memoryStream)) {
				binaryWriter.Write ((UInt32)Constants.MsgType.Packet);
				binaryWriter.Write ((UInt32)Constants.PacketType.notify);
				binaryWriter.Write ((UInt32)Constants.NotifySubPacketType.GameStateChange);
				binaryWriter.Write ((int)gameState);
			}
		}
		// Goes through the SteamServerScript found on Globals.networking_manager_ego instead of
		// this instance, so that object's entity_list decides the recipients.
		foreach (SteamServerEntity SteamEntity in Globals.networking_manager_ego.GetComponent<SteamServerScript> ().entity_list) {
			if (SteamEntity != null) {
				Globals.networking_manager_ego.GetComponent<SteamServerScript> ().SendP2PPacket (array, SteamEntity.SteamID, true);
			}
		}
	}
	#endregion
}
