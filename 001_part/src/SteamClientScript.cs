/*
 * Client side of a Steam peer-to-peer game session. It sends small fixed-layout messages to the
 * server held in steamIDGameServer, and it turns the server's binary packets into changes to the
 * local simulation. ReadP2PPacket switches on a leading uint message type. Packet messages go to
 * HandlePacket, which switches on a second uint and hands the reader to a Recieve method. That
 * method reads fields in a fixed order and either updates an object found by id through a
 * Simulation_Master manager or creates it. Position packets keep the previous and latest samples
 * with their arrival times, and Update moves ships, spaceport host planets and utility ships
 * between them every frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Steamworks;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// SteamNetworkingScript, SteamLobbyScript, SteamLobbyP2PScript, SteamEntityManager and
/// SteamVoiceClient are reached through GetComponent on this same GameObject, so they must sit
/// beside it. The world-state handlers reach the scene's Simulation_Master through
/// Globals.simulation_master without a null check, so they rely on the main game scene being loaded
/// when their packets arrive.
/// </summary>
public class SteamClientScript : MonoBehaviour {
    /// <summary>
    /// Celestial ids of dust clouds already spawned by RecieveDustUpdate. A packet whose id is
    /// already listed returns before its prefab name and transform are read, so each id produces at
    /// most one dust instance.
    /// </summary>
    public List<int> dust_ids = new List<int>();

    /// <summary>
    /// Every outgoing SendP2PPacket goes to this peer, and incoming Ping and PingReply messages are
    /// compared against it. It starts as Nil and is set by InitiateServerConnection, or by a
    /// GameJoinInvite only while it is still Nil, so a later invite cannot replace a server that is
    /// already chosen.
    /// </summary>
    public CSteamID steamIDGameServer = CSteamID.Nil;
    /// <summary>
    /// Reassigned from gui_script_maingame_link.chatParet each time a chat line is shown, so both
    /// chat methods always parent new lines under the chat list of the scene that is currently
    /// loaded.
    /// </summary>
    private GameObject chat;
    public GameObject messagePrefab;
    /// <summary>
    /// Activated when a GameJoinInvite arrives while the main menu scene is active. The null check
    /// lets invites arrive in scenes where no button is assigned.
    /// </summary>
    public GameObject joinGameButton;
    /// <summary>
    /// Integer id of the shader property "_Color". It is looked up once in Start and reused with
    /// Material.SetColor for every orbit line tint, which avoids a string lookup on each call.
    /// </summary>
    private int shader_color_property_id;

    /// <summary>
    /// Within this class it is written only by NotifyClientOfGameStateChangeRecievePacket, which
    /// handles the GameStateChange notify sub-packet.
    /// </summary>
    public Constants.GameState game_state;

    /// <summary>
    /// Runs once before the first Update. RecievePlanetUpdate reads the cached id whenever it tints
    /// an orbit line.
    /// </summary>
    private void Start() {
        shader_color_property_id = Shader.PropertyToID("_Color");
    }
    /// <summary>
    /// Per-frame smoothing of networked motion. It runs only while a Simulation_Master exists and
    /// its game_mode equals 3. The three passes are independent, and each one writes transforms
    /// from the actual_* values that the position handlers restart at every new sample.
    /// </summary>
    void Update() {
        //The following is meant to handle all decentralted processes.  This is meant to use working around an authorative server to make the game as smooth as possible
        if (Globals.simulation_master != null && Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 3) {
            UpdateShips();
            UpdatePlanets();
            UpdateUtilityShips();
        }
    }
    /// <summary>
    /// Joins a game server picked from a lobby; an invalid lobby id makes it do nothing. The
    /// parameter has the same name as the field, which is why the assignment uses this. In a ranked
    /// lobby the client leaves the Steam lobby and clears m_Lobby before connecting. The reliable
    /// ping is sent before the main_game scene load begins.
    /// </summary>
    public void InitiateServerConnection(CSteamID steamIDGameServer, CSteamID lobby) {
        if (lobby.IsValid()) {
            this.steamIDGameServer = steamIDGameServer;
            if (GetComponent<SteamLobbyScript>().ranked) {
                SteamMatchmaking.LeaveLobby(lobby);
                GetComponent<SteamLobbyScript>().m_Lobby = CSteamID.Nil;
            }
            print("joining server");
            ConnectToServer();
            LoadingScreenProBase.LoadScene("main_game");
        }
    }
    /// <summary>
    /// Arms a new connection. time_out_timer becomes client_game_timer plus 100000, so a timer
    /// reading 2500 gives 102500. The local server entity id goes back to 0, and a reliable Ping is
    /// sent to steamIDGameServer. An in-game GameJoinInvite also calls this once it has adopted the
    /// first server id.
    /// </summary>
    public void ConnectToServer() {
        Globals.time_out_timer = Globals.client_game_timer + 100000;
        Globals.local_players_server_entity_id = 0;
        Ping();
    }
    /// <summary>
    /// Builds a 4-byte message holding only the Ping type as a little-endian uint. The MemoryStream
    /// writes straight into bytes, so once the using blocks close the array already holds the
    /// header and can be sent as is.
    /// </summary>
    public void Ping() {
        byte[] bytes = new byte[4];
        using (MemoryStream ms = new MemoryStream(bytes))
        using (var writer = new BinaryWriter(ms)) {
            writer.Write((uint)Constants.MsgType.Ping);
        }
        SendP2PPacket(bytes, true);
    }
    /// <summary>
    /// Same 4-byte layout as Ping but with the PingReply type. ReadP2PPacket calls it when the ping
    /// came from the server rather than from a lobby peer.
    /// </summary>
    void PingReply() {
        byte[] bytes = new byte[4];
        using (MemoryStream ms = new MemoryStream(bytes))
        using (var writer = new BinaryWriter(ms)) {
            writer.Write((uint)Constants.MsgType.PingReply);
        }
        SendP2PPacket(bytes, true);
    }
    /// <summary>
    /// Single exit point for client-to-server traffic. Each message is passed to
    /// SteamNetworkingScript addressed to steamIDGameServer, with 1 as the third argument and the
    /// caller's reliability flag.
    /// </summary>
    public void SendP2PPacket(byte[] bytes, bool reliable) {
        GetComponent<SteamNetworkingScript>().SendP2PPacket(bytes, steamIDGameServer, 1, reliable);
    }
    /// <summary>
    /// Entry point for every received message. The first uint selects the message type, and the
    /// chosen branch reads whatever follows. A type not listed in the switch leaves the rest of the
    /// reader untouched. Ping and PingReply are split by sender: the server is handled here and any
    /// other peer by SteamLobbyP2PScript.
    /// </summary>
    public void ReadP2PPacket(BinaryReader b, CSteamID SteamIdRemote) {
        switch ((Constants.MsgType)b.ReadUInt32()) {
            case Constants.MsgType.Ping:
                if (SteamIdRemote == steamIDGameServer) { PingReply(); } else { GetComponent<SteamLobbyP2PScript>().PingReplyUser(SteamIdRemote); }
                break;
            case Constants.MsgType.PingReply:
                // A reply from the server needs no action here. Replies from other peers are
                // passed to SteamLobbyP2PScript, which records them.
                if (SteamIdRemote == steamIDGameServer) { } else { GetComponent<SteamLobbyP2PScript>().PingReplyRecievedUser(SteamIdRemote); }
                break;
            // Game data. HandlePacket reads a second uint that picks the handler for the rest of
            // the payload.
            case Constants.MsgType.Packet:
                HandlePacket(b);
                break;
            case Constants.MsgType.LobbyKick:
                print("Client Read Packet LobbyKick");
                GetComponent<SteamLobbyScript>().LeaveLobby(true);
                break;
            // Kicked from the running game. The P2P session with the server is closed and the main
            // menu scene is loaded, while steamIDGameServer keeps its current value.
            case Constants.MsgType.GameKick:
                print("Client Read Packet GameKick");
                SteamNetworking.CloseP2PSessionWithUser(steamIDGameServer);
                LoadingScreenProBase.LoadScene("main_menu");
                break;
            // Another player has left. HandleGameEntityDisconnect removes that player's entity and
            // closes the session with them.
            case Constants.MsgType.GameEntityDisconnect:
                print("Client Read Packet Game Entity Disconnect");
                HandleGameEntityDisconnect(b);
                break;
            case Constants.MsgType.LobbyCompanyNameUpdate:
                print("Client Read Packet Lobby Company Name Update");
                GetComponent<SteamLobbyP2PScript>().RecieveCompanyNameUpdate(b);
                break;
            case Constants.MsgType.LobbyCompanyColorUpdate:
                print("Client Read Packet Lobby Company Color Update");
                GetComponent<SteamLobbyP2PScript>().RecieveCompanyColorUpdate(b);
                break;
            case Constants.MsgType.GameJoinInvite:
                print("Client Read Packet Game Join Invite");
                //if current scene is main menu, show button
                if (SceneManager.GetActiveScene().buildIndex == 0) {  //main menu
                    if (joinGameButton != null) {
                        joinGameButton.SetActive(true);
                    }
                    if (steamIDGameServer == CSteamID.Nil) { steamIDGameServer = SteamIdRemote; }
                } else if (steamIDGameServer == CSteamID.Nil) {
                    steamIDGameServer = SteamIdRemote;
                    ConnectToServer();
                }
                break;
            case Constants.MsgType.LobbyPlayerReadyUpdate:
                print("Client Read Packet Player Ready Update");
                GetComponent<SteamLobbyP2PScript>().RecievePlayerReadyUpdate(b);
                break;
        }
    }
    /// <summary>
    /// Second-level dispatch for Packet messages. The uint after the message type names the
    /// payload, and each case reads the rest itself. gameGalaxyCreate and unknown types read
    /// nothing more. The star, planet, spaceport, company, flight, ship, passenger, AI and update
    /// handlers dereference Globals.simulation_master, so they expect the main game to be loaded.
    /// </summary>
    void HandlePacket(BinaryReader p) {
        Constants.PacketType entity_type = (Constants.PacketType)p.ReadUInt32();
        switch (entity_type) {
            case Constants.PacketType.entityMovement:
                GetComponent<SteamEntityManager>().NetworkMovementConfirmed(p);
                break;
            // Receiving the initial player packet is what marks the lobby P2P link as connected.
            // The player id itself is read only when the main game's simulation master exists;
            // otherwise the rest of the payload is left unread.
            case Constants.PacketType.entityInitialPlayer:
                //now connected properly
                GetComponent<SteamLobbyP2PScript>().connected = true;
                if (Globals.simulation_master != null) { //loading client's main game
                    GetComponent<SteamEntityManager>().NetworkInitialPlayerID(p);
                }
                break;
            case Constants.PacketType.chat:
                RecieveGameChatMSg(p);
                break;
            case Constants.PacketType.voice:
                RecieveVoice(p);
                break;
            case Constants.PacketType.lobbyData:
                GetComponent<SteamLobbyP2PScript>().RecieveLobbyData(p);
                break;
            case Constants.PacketType.backToLobby:
                RecieveBackToLobby(p);
                break;
            case Constants.PacketType.gameGalaxyCreate:
                break;
            case Constants.PacketType.gameUpdate:
                RecieveGameUpdate(p);
                break;
            case Constants.PacketType.starUpdate:
                RecieveStarUpdate(p);
                break;
            case Constants.PacketType.planetUpdate:
                RecievePlanetUpdate(p);
                break;
            case Constants.PacketType.planetPositionUpdate:
                RecievePlanetPositionUpdate(p);
                break;
            case Constants.PacketType.spaceportUpdate:
                RecieveSpaceportUpdate(p);
                break;
            case Constants.PacketType.companyUpdate:
                RecieveCompanyUpdate(p);
                break;
            case Constants.PacketType.flightUpdate:
                RecieveFlightUpdate(p);
                break;
            case Constants.PacketType.shipUpdate:
                RecieveShipUpdate(p);
                break;
            case Constants.PacketType.shipPositionUpdate:
                RecieveShipPositionUpdate(p);
                break;
            case Constants.PacketType.passengerUpdate:
                RecievePassengerUpdate(p);
                break;
            // Notifications are dropped while no simulation master exists, because nearly every
            // sub-packet handler goes through it.
            case Constants.PacketType.notify:
                if (Globals.simulation_master != null) {
                    HandelNotifyRemotePlayer(p);
                }
                break;
            case Constants.PacketType.dust:
                RecieveDustUpdate(p);
                break;
            case Constants.PacketType.aiUpdate:
                RecieveAIUpdate(p);
                break;
            case Constants.PacketType.companyData:
                RecieveCompanyData(p);
                break;
            case Constants.PacketType.shipUtilityUpdate:
                RecieveUtilityShipUpdate(p);
                break;
            case Constants.PacketType.shipUtilityPositionUpdate:
                RecieveUtilityShipPositionUpdate(p);
                break;
            }
    }
    /// <summary>
    /// Third-level dispatch: a notify packet carries one more uint that names the event. Every case
    /// except GameStateChange forwards the reader to Simulation_Master or to one of its manager
    /// links, which read the event body. GameStateChange is stored locally in game_state.
    /// </summary>
    void HandelNotifyRemotePlayer(BinaryReader p) {
        Constants.NotifySubPacketType entity_type = (Constants.NotifySubPacketType)p.ReadUInt32();
        switch (entity_type) {
            ///////////////////////
            // Notification Packet subtypes, entry point for remote client processing
            /////////////////////////
            case Constants.NotifySubPacketType.StarshipOwnerChange:
                Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.NotifyClientOfStarshipOwnerOfChangeRecievePacket(p);
                break;
            case Constants.NotifySubPacketType.GameSpeedChange:
                Globals.simulation_master.GetComponent<Simulation_Master>().NotifyClientOfGameSpeedChangeRecievePacket(p);
                break;
            case Constants.NotifySubPacketType.NewNewsStory:
                Globals.simulation_master.GetComponent<Simulation_Master>().NotifyClientOfNewNewsStoryRecievePacket(p);
                break;
            case Constants.NotifySubPacketType.StarShipLanding:
                Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.NotifyClientOfStarShipLandingRecievePacket(p);
                break;
            case Constants.NotifySubPacketType.NewPirateAssault:
                Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.NotifyClientOfStartPirateAssaultOnShipRecievePacket(p);
                break;
            case Constants.NotifySubPacketType.RemovePirateAssault:
                Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.NotifyClientOfRemovePirateShipAttackingRecievePacket(p);
                break;
            case Constants.NotifySubPacketType.NewUtilityShip:
                Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.NotifyClientOfNewUtilityShipRecievePacket(p);
                break;
            case Constants.NotifySubPacketType.RemoveUtilityShip:
                Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.NotifyClientOfRemoveUtilityShipRecievePacket(p);
                break;
            case Constants.NotifySubPacketType.GameStateChange:
                NotifyClientOfGameStateChangeRecievePacket(p);
                break;
            case Constants.NotifySubPacketType.NewSubsidies:
                Globals.simulation_master.GetComponent<Simulation_Master>().conditions_and_subsidies_link.NotifyClientOfNewSubsidiesRecievePacket(p);
                break;
            case Constants.NotifySubPacketType.RemoveSubsidies:
                Globals.simulation_master.GetComponent<Simulation_Master>().conditions_and_subsidies_link.NotifyClientOfRemoveSubsidiesRecievePacket(p);
                break;
            case Constants.NotifySubPacketType.LandStarship:
                Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.NotifyClientOfLandStarshipRecievePacket(p);
                break;
            case Constants.NotifySubPacketType.LaunchStarship:
                Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.NotifyClientOfLaunchStarshipRecievePacket(p);
                break;
        }
    }
    /// <summary>
    /// Sends one chat line to the server. The buffer size is an upper bound: 8 bytes for the two
    /// uint headers, up to 5 for BinaryWriter's 7-bit encoded length prefix, and at most 3 UTF-8
    /// bytes per UTF-16 char. For "hi" that is 8 + 5 + 6 = 19 bytes, of which 11 are written, and
    /// the zero tail is sent as well. A MemoryStream over a fixed array cannot grow, so a write
    /// past this bound would throw.
    /// </summary>
    public void SendGameChatMsg(string message) {
        int size = 8 + 5 + 3 * message.Length;
        byte[] bytes = new byte[size];
        using (MemoryStream ms = new MemoryStream(bytes))
        using (var writer = new BinaryWriter(ms)) {
            writer.Write((uint)Constants.MsgType.Packet);
            writer.Write((uint)Constants.PacketType.chat);
            // Written as a length-prefixed UTF-8 string. On the receiving side, RecieveGameChatMSg
            // reads a sender id first and then the text with ReadString.
            writer.Write(message);
        }
        SendP2PPacket(bytes, true);
        print("Send Chat message");
    }
    /// <summary>
    /// Shows a chat line from the server. The packet carries the sender's 64-bit Steam id before
    /// the text. A Nil id marks a system line, shown in italics without a name; any other id is
    /// prefixed with that user's Steam persona name. The scroll bar is set to 0 before the text is
    /// filled in.
    /// </summary>
    void RecieveGameChatMSg(BinaryReader p) {
        CSteamID steamIDFriend = (CSteamID)p.ReadUInt64();
        string message = p.ReadString();
        // In your client, inside the typical 'onRecieveMessage()' method
        print("RecieveGameChatMSg");
        // Create the message
        GameObject message_object = Instantiate(messagePrefab);
        // Grab the contents parent
        chat = Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.chatParet;
        // Make the parent of the message prefab the contents parent
        message_object.transform.SetParent(chat.transform);
        //Scroll to bottom automatically
        chat.GetComponentInParent<ScrollRect>().verticalScrollbar.value = 0;
        // Reset scale, position, and rotation
        message_object.transform.localScale = Vector3.one;
        // SetParent keeps the world transform by default, so scale, local position and rotation
        // are reset afterwards to place the message at the chat parent's origin.
        message_object.transform.localPosition = Vector3.zero;
        message_object.transform.localEulerAngles = Vector3.zero;
        if (steamIDFriend == CSteamID.Nil) {
            message_object.GetComponent<TMPro.TextMeshProUGUI>().fontStyle = TMPro.FontStyles.Italic;
            message_object.GetComponent<TMPro.TextMeshProUGUI>().text = "" + message;
        } else {
            // Set the text
            message_object.GetComponent<TMPro.TextMeshProUGUI>().text = " " + SteamFriends.GetFriendPersonaName(steamIDFriend) + ": " + message;
        }
    }
    /// <summary>
    /// Adds an italic line built from the given text to the main-game chat list. Unlike
    /// RecieveGameChatMSg it reads no packet, adds no name prefix and leaves the scroll bar where
    /// it is.
    /// </summary>
    public void NotificationChatMSg(string Message) {
        // Create the message
        GameObject message_object = Instantiate(messagePrefab);
        // Grab the contents parent
        chat = Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.chatParet;
        // Make the parent of the message prefab the contents parent
        message_object.transform.SetParent(chat.transform);
        // Reset scale, position, and rotation
        message_object.transform.localScale = Vector3.one;
        message_object.transform.localPosition = Vector3.zero;
        message_object.transform.localEulerAngles = Vector3.zero;
        // Set the text
        message_object.GetComponent<TMPro.TextMeshProUGUI>().fontStyle = TMPro.FontStyles.Italic;
        message_object.GetComponent<TMPro.TextMeshProUGUI>().text = Message;
    }
    /// <summary>
    /// Plays a received voice chunk. The layout is an int entity id, a uint byte count, then that
    /// many bytes. A count above int.MaxValue is rejected because ReadBytes takes an int. On a
    /// seekable stream, so is any count larger than the bytes left: with Length 100 and Position
    /// 10, a count of 91 throws EndOfStreamException and 90 passes.
    /// </summary>
    void RecieveVoice(BinaryReader p) {
        int entity_id = p.ReadInt32();
        uint length = p.ReadUInt32();
        if (length > int.MaxValue || (p.BaseStream.CanSeek && length > p.BaseStream.Length - p.BaseStream.Position)) {
            throw new EndOfStreamException();
        }
        byte[] voiceMessage = p.ReadBytes((int)length);
        // Passed unchanged as the third argument of ProccessRecievedAudio for every chunk,
        // whichever voice client plays it.
        uint pcbWritten = 22528;
        // A sender found in SteamEntityManager's entity list plays through that entity's own
        // SteamVoiceClient. A result of -1 means no such entity, and the audio goes to the voice
        // client on this object.
        int actual_entity = GetComponent<SteamEntityManager>().FindEntityInEntityList(entity_id);
        if (actual_entity != -1) {
            //if from another party member, have the entity reproduce
            GetComponent<SteamEntityManager>().entity_list[actual_entity].GetComponent<SteamVoiceClient>().ProccessRecievedAudio(voiceMessage, length, pcbWritten);
        } else {
            //if from host, play on connection object
            GetComponent<SteamVoiceClient>().ProccessRecievedAudio(voiceMessage, length, pcbWritten);
        }
    }
    /// <summary>
    /// Closes the P2P session with the current server and logs the bool Steam returned.
    /// steamIDGameServer itself is left unchanged.
    /// </summary>
    public void LeaveGame() {
        bool test = SteamNetworking.CloseP2PSessionWithUser(steamIDGameServer);
        print("SteamNetworking.CloseP2PSessionWithUser(" + steamIDGameServer + ") - " + test);
    }
    public CSteamID GetClientSteamID() {
        return SteamUser.GetSteamID();
    }
    void RecieveBackToLobby(BinaryReader p) {
        CSteamID inviter_id = (CSteamID)p.ReadUInt64();
    }
    /// <summary>
    /// Asks the server to remove a player with a 12-byte message: the GameKick type as a uint, then
    /// the target's 64-bit Steam id, sent reliably. The same message type arriving from the server
    /// is handled in ReadP2PPacket as a kick of this client.
    /// </summary>
    public void KickPlayer(CSteamID player) {
        byte[] bytes = new byte[sizeof(uint) + (1) * sizeof(ulong)];
        using (MemoryStream ms = new MemoryStream(bytes))
        using (var writer = new BinaryWriter(ms)) {
            writer.Write((uint)Constants.MsgType.GameKick);
            writer.Write((ulong)player);
        }
        SendP2PPacket(bytes, true);
    }
    /// <summary>
    /// Applies the server's game clock and global values. The fields arrive in this order: date,
    /// day, month, year, simulation_time_counter, speed setting, pause flag, total expected
    /// celestial objects, one reputation float per entry of the local galactic_company_reputations,
    /// then the Earth and Sol celestial ids. A set pause flag forces speed 0 whatever setting was
    /// sent.
    /// </summary>
    void RecieveGameUpdate(BinaryReader p) {
        Globals.simulation_master.GetComponent<Simulation_Master>().current_date = p.ReadInt32();
        Globals.simulation_master.GetComponent<Simulation_Master>().current_day = p.ReadInt32();
        Globals.simulation_master.GetComponent<Simulation_Master>().current_month = p.ReadInt32();
        Globals.simulation_master.GetComponent<Simulation_Master>().current_year = p.ReadInt32();
        Globals.simulation_master.GetComponent<Simulation_Master>().simulation_time_counter = p.ReadSingle();
        int current_setting = p.ReadInt32();
        bool is_paused = p.ReadBoolean();
        // When paused, game_is_paused is raised before UpdateGameSpeed(0) runs. When running, the
        // received speed is applied first and the flag is cleared afterwards.
        if (is_paused) { //It was tripped in the last time step server side
            Globals.simulation_master.GetComponent<Simulation_Master>().game_is_paused = true;
            Globals.simulation_master.GetComponent<Simulation_Master>().UpdateGameSpeed(0);
        } else {
            Globals.simulation_master.GetComponent<Simulation_Master>().UpdateGameSpeed(current_setting);
            Globals.simulation_master.GetComponent<Simulation_Master>().game_is_paused = false;
        }

        Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.total_expected_objects = p.ReadInt32();

        // The day-end UI refresh runs after the date and speed fields are written, but before the
        // reputations and the Earth and Sol ids in this same packet are read.
        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.EndOfDayUIUpdate();

        // The count comes from the local array length, not from the packet, so sender and receiver
        // must agree on it. With a mismatch, every later field, including the Earth and Sol ids,
        // is read from the wrong offset.
        for (int i = 0; i < Globals.simulation_master.GetComponent<Simulation_Master>().galactic_company_reputations.Length; i++) {
            Globals.simulation_master.GetComponent<Simulation_Master>().galactic_company_reputations[i] = p.ReadSingle();
        }

        // Earth and Sol ids are read last and stored globally. The planet handlers compare against
        // the Earth id only to decide when to write debug logs.
        Globals.earth_celestial_object_id = p.ReadInt32();
        Globals.sol_celestial_object_id = p.ReadInt32();

    }
    /// <summary>
    /// Reads an int element count and validates it before any array is allocated. A negative count
    /// throws EndOfStreamException. On a seekable stream, so does any count larger than the
    /// remaining bytes could hold. With 41 bytes left and 4-byte elements the limit is 41 / 4 = 10,
    /// so 10 passes and 11 throws. Non-seekable streams get only the negative check.
    /// </summary>
    private static int ReadElementCount(BinaryReader p, int element_size) {
        int count = p.ReadInt32();
        if (count < 0 || (p.BaseStream.CanSeek && count > (p.BaseStream.Length - p.BaseStream.Position) / element_size)) {
            throw new EndOfStreamException();
        }
        return count;
    }
    /// <summary>
    /// Creates or refreshes a star. Type, position and id are always read first, and the id decides
    /// the branch. A known star keeps its type and position and receives population, reputations,
    /// seven price multipliers, eight production and seven usage figures, colour and security
    /// level. An unknown star is instantiated from its class prefab at the sent position under
    /// Simulation_Master and then gets the same fields in the same order, so both branches consume
    /// one layout.
    /// </summary>
    void RecieveStarUpdate(BinaryReader p) {
        int star_type = p.ReadInt32();
        float star_position_x = p.ReadSingle();
        float star_position_y = p.ReadSingle();
        float star_position_z = p.ReadSingle();
        int star_celestial_object_id = p.ReadInt32();
        // FindCelestialObjectIndexFromID returns -1 for an id not yet known, which sends the
        // packet into the creation branch.
        int actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindCelestialObjectIndexFromID(star_celestial_object_id);
        if (actual_index != -1) {
            Star existing_star = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[actual_index].GetComponent<Star>();
            // Population travels as a 64-bit integer, unlike the float economy fields that follow
            // it.
            existing_star.population_of_star_system = p.ReadInt64();
            string star_name = p.ReadString();
            // The reputation array is replaced by a fresh one sized from the packet.
            // ReadElementCount bounds that size by the remaining bytes at 4 per float.
            int system_company_reputations_length = ReadElementCount(p, sizeof(float));
            existing_star.system_company_reputations = new float[system_company_reputations_length];
            for (int i = 0; i < existing_star.system_company_reputations.Length; i++) {
                existing_star.system_company_reputations[i] = p.ReadSingle();
            }

            existing_star.cargo_food_system_price_multiplier = p.ReadSingle();
            existing_star.cargo_rare_raw_resources_system_price_multiplier = p.ReadSingle();
            existing_star.cargo_consumer_goods_system_price_multiplier = p.ReadSingle();
            existing_star.cargo_machinery_system_price_multiplier = p.ReadSingle();

            existing_star.cargo_raw_materials_system_price_multiplier = p.ReadSingle();
            existing_star.cargo_water_system_price_multiplier = p.ReadSingle();
            existing_star.cargo_dilithium_crystals_system_price_multiplier = p.ReadSingle();
            existing_star.system_food_production = p.ReadSingle();
            existing_star.system_rare_raw_resources_production = p.ReadSingle();
            existing_star.system_consumer_goods_production = p.ReadSingle();
            existing_star.system_machinery_production = p.ReadSingle();
            existing_star.system_raw_resources_production = p.ReadSingle();
            existing_star.system_water_production = p.ReadSingle();
            existing_star.system_dilithium_crystals_production = p.ReadSingle();
            existing_star.system_dilithium_fuel_production = p.ReadSingle();
            existing_star.system_food_usage = p.ReadSingle();
            existing_star.system_rare_raw_resources_usage = p.ReadSingle();
            existing_star.system_consumer_goods_usage = p.ReadSingle();
            existing_star.system_machinery_usage = p.ReadSingle();
            existing_star.system_raw_resources_usage = p.ReadSingle();
            existing_star.system_water_usage = p.ReadSingle();
            existing_star.system_dilithium_crystals_usage = p.ReadSingle();
            string playerColor = p.ReadString();
            Color compColor;
            // The colour arrives as a hex string without the leading '#', which TryParseHtmlString
            // requires. Its success result is not checked, so whatever colour it outputs is stored
            // and applied to the star's interaction handle sprite.
            ColorUtility.TryParseHtmlString("#" + playerColor, out compColor);
            existing_star.system_original_color = compColor;
            existing_star.star_interaction_handle.GetComponent<SpriteRenderer>().color = existing_star.system_original_color;
            existing_star.system_security_level = p.ReadSingle();
        } else {
            // Random_Galaxy_Generator maps the star class to a prefab. When it returns none, an
            // error is logged and the rest of the star's fields stay unread.
            GameObject prefab = Globals.simulation_master.GetComponent<Simulation_Master>().GetComponent<Random_Galaxy_Generator>().GetStarPrefabFromClass(star_type);
            if (prefab == null) {
                Debug.LogError("null prefab???");
            } else {

                GameObject new_star = Instantiate(prefab, new Vector3(star_position_x, star_position_y, star_position_z), Globals.simulation_master.GetComponent<Simulation_Master>().transform.rotation, Globals.simulation_master.GetComponent<Simulation_Master>().transform);
                // The star is registered with the celestial object manager before its id and data
                // are assigned from the packet.
                Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.AddStarToCelestialObjectManagerSequential(new_star.GetComponent<Star>());

                new_star.GetComponent<Star>().celestial_object_id = star_celestial_object_id;
                new_star.GetComponent<Star>().population_of_star_system = p.ReadInt64();
                // A new star takes the sent name as its GameObject name, whereas a known star's
                // name is read but left unchanged.
                new_star.name = p.ReadString();
                new_star.GetComponent<Star>().is_scaled_down = false;
                int system_company_reputations_length = ReadElementCount(p, sizeof(float));
                new_star.GetComponent<Star>().system_company_reputations = new float[system_company_reputations_length];
                for (int i = 0; i < new_star.GetComponent<Star>().system_company_reputations.Length; i++) {
                    new_star.GetComponent<Star>().system_company_reputations[i] = p.ReadSingle();
                }
                new_star.GetComponent<Star>().DeactivateSystem(false);
                Star new_star_script = new_star.GetComponent<Star>();
                new_star_script.cargo_food_system_price_multiplier = p.ReadSingle();
                new_star_script.cargo_rare_raw_resources_system_price_multiplier = p.ReadSingle();
                new_star_script.cargo_consumer_goods_system_price_multiplier = p.ReadSingle();
                new_star_script.cargo_machinery_system_price_multiplier = p.ReadSingle();
                new_star_script.cargo_raw_materials_system_price_multiplier = p.ReadSingle();
                new_star_script.cargo_water_system_price_multiplier = p.ReadSingle();
                new_star_script.cargo_dilithium_crystals_system_price_multiplier = p.ReadSingle();
                new_star_script.system_food_production = p.ReadSingle();
                new_star_script.system_rare_raw_resources_production = p.ReadSingle();
                new_star_script.system_consumer_goods_production = p.ReadSingle();
                new_star_script.system_machinery_production = p.ReadSingle();
                new_star_script.system_raw_resources_production = p.ReadSingle();
                new_star_script.system_water_production = p.ReadSingle();
                new_star_script.system_dilithium_crystals_production = p.ReadSingle();
                new_star_script.system_dilithium_fuel_production = p.ReadSingle();
                new_star_script.system_food_usage = p.ReadSingle();
                new_star_script.system_rare_raw_resources_usage = p.ReadSingle();
                new_star_script.system_consumer_goods_usage = p.ReadSingle();
                new_star_script.system_machinery_usage = p.ReadSingle();
                new_star_script.system_raw_resources_usage = p.ReadSingle();
                new_star_script.system_water_usage = p.ReadSingle();
                new_star_script.system_dilithium_crystals_usage = p.ReadSingle();
                string playerColor = p.ReadString();
                Color compColor;
                ColorUtility.TryParseHtmlString("#" + playerColor, out compColor);
                new_star_script.system_original_color = compColor;
                new_star_script.star_interaction_handle.GetComponent<SpriteRenderer>().color = new_star_script.system_original_color;
                new_star_script.system_security_level = p.ReadSingle();
            }
        }
    }
    /// <summary>
    /// Spawns one decorative dust object per celestial id. The id is recorded before the body is
    /// read, and a known id returns without reading the prefab name, position or Euler angles. The
    /// name is matched against the clone names of twelve Random_Galaxy_Generator prefabs. Any other
    /// name spawns nothing, although its id stays recorded.
    /// </summary>
    void RecieveDustUpdate(BinaryReader p) {
        int celestial_id = p.ReadInt32();
        if (!dust_ids.Contains(celestial_id)) {
            dust_ids.Add(celestial_id);
            string dust_prefab_name = p.ReadString();
            float dust_x = p.ReadSingle();
            float dust_y = p.ReadSingle();
            float dust_z = p.ReadSingle();
            float dust_euler_x = p.ReadSingle();
            float dust_euler_y = p.ReadSingle();
            float dust_euler_z = p.ReadSingle();
            switch (dust_prefab_name) {
                case "Galaxy_Dust_1(Clone)":
                    Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_1_prefab, new Vector3(dust_x, dust_y, dust_z), Quaternion.Euler(new Vector3(dust_euler_x, dust_euler_y, dust_euler_z)), Globals.simulation_master.transform);
                    break;
                case "Galaxy_Dust_2(Clone)":
                    Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_2_prefab, new Vector3(dust_x, dust_y, dust_z), Quaternion.Euler(new Vector3(dust_euler_x, dust_euler_y, dust_euler_z)), Globals.simulation_master.transform);
                    break;
                case "Galaxy_Dust_3(Clone)":
                    Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_3_prefab, new Vector3(dust_x, dust_y, dust_z), Quaternion.Euler(new Vector3(dust_euler_x, dust_euler_y, dust_euler_z)), Globals.simulation_master.transform);
                    break;
                case "Galaxy_Dust_4(Clone)":
                    Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_4_prefab, new Vector3(dust_x, dust_y, dust_z), Quaternion.Euler(new Vector3(dust_euler_x, dust_euler_y, dust_euler_z)), Globals.simulation_master.transform);
                    break;
                case "Galaxy_Dust_5(Clone)":
                    Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_5_prefab, new Vector3(dust_x, dust_y, dust_z), Quaternion.Euler(new Vector3(dust_euler_x, dust_euler_y, dust_euler_z)), Globals.simulation_master.transform);
                    break;
                case "Galaxy_Dust_6(Clone)":
                    Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_6_prefab, new Vector3(dust_x, dust_y, dust_z), Quaternion.Euler(new Vector3(dust_euler_x, dust_euler_y, dust_euler_z)), Globals.simulation_master.transform);
                    break;
                case "Galaxy_Dust_7(Clone)":
                    Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_7_prefab, new Vector3(dust_x, dust_y, dust_z), Quaternion.Euler(new Vector3(dust_euler_x, dust_euler_y, dust_euler_z)), Globals.simulation_master.transform);
                    break;
                case "Galaxy_Dust_8_center(Clone)":
                    Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_8_prefab, new Vector3(dust_x, dust_y, dust_z), Quaternion.Euler(new Vector3(dust_euler_x, dust_euler_y, dust_euler_z)), Globals.simulation_master.transform);
                    break;
                case "Galaxy_Dust_9_red_nebula_a(Clone)":
                    Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_9_nebula_a, new Vector3(dust_x, dust_y, dust_z), Quaternion.Euler(new Vector3(dust_euler_x, dust_euler_y, dust_euler_z)), Globals.simulation_master.transform);
                    break;
                case "Galaxy_Dust_10_red_nebula_b(Clone)":
                    Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_10_nebula_b, new Vector3(dust_x, dust_y, dust_z), Quaternion.Euler(new Vector3(dust_euler_x, dust_euler_y, dust_euler_z)), Globals.simulation_master.transform);
                    break;
                case "Galaxy_Dust_11_edge_blue(Clone)":
                    Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_11_blue_edges, new Vector3(dust_x, dust_y, dust_z), Quaternion.Euler(new Vector3(dust_euler_x, dust_euler_y, dust_euler_z)), Globals.simulation_master.transform);
                    break;
                case "Galaxy_Dust_12_red_nebula_c(Clone)":
                    Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().galaxy_dust_12_nebula_c, new Vector3(dust_x, dust_y, dust_z), Quaternion.Euler(new Vector3(dust_euler_x, dust_euler_y, dust_euler_z)), Globals.simulation_master.transform);
                    break;
            }
        }
    }
    /// <summary>
    /// Creates or refreshes a planetoid. Both branches read the same layout: id, type, parent id,
    /// orbit distance, radius, orbit speed, rotation speed, ring type, name, position and Y
    /// rotation, then the economy block, reputations, storage, waiting passengers, colour, food
    /// curve values and surface buildings. A known planet has its fields overwritten. An unknown
    /// one is built under its star, with rings and an orbit line, and then filled in the same
    /// order.
    /// </summary>
    void RecievePlanetUpdate(BinaryReader p) {
        int planet_id = p.ReadInt32();

        // The id is looked up once here; -1 selects the creation branch further down.
        int actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindCelestialObjectIndexFromID(planet_id);
        if (actual_index != -1) {
            Planetoid existing_planet = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[actual_index].GetComponent<Planetoid>();
            existing_planet.planetoid_type = p.ReadInt32();
            existing_planet.parent_celestial_id = p.ReadInt32();
            existing_planet.orbiting_distance = p.ReadSingle();
            existing_planet.spawned_radius = p.ReadSingle();
            existing_planet.orbiting_speed = p.ReadSingle();
            existing_planet.rotation_speed = p.ReadSingle();
            existing_planet.ring_type = p.ReadInt32();
            existing_planet.name = p.ReadString();
            float planet_position_x = p.ReadSingle();
            float planet_position_y = p.ReadSingle();
            float planet_position_z = p.ReadSingle();
            float planetEulerRotationY = p.ReadSingle();
            // While F3DPlanet is enabled, the sent pose is applied directly. The spaceport
            // handlers disable it on host planets, and for those the pose becomes a network
            // sample. The previous sample moves to old, the packet becomes new with the current
            // client_game_timer, and the transform snaps to the old sample so that UpdatePlanet
            // can move it from there.
            if (existing_planet.GetComponent<F3DPlanet>().enabled) {
                existing_planet.gameObject.transform.position = new Vector3(planet_position_x, planet_position_y, planet_position_z);
                existing_planet.gameObject.transform.eulerAngles = new Vector3(0, planetEulerRotationY, 0);
            } else {
                existing_planet.old_sent_position_x = existing_planet.new_sent_position_x;
                existing_planet.old_sent_position_y = existing_planet.new_sent_position_y;
                existing_planet.old_sent_position_z = existing_planet.new_sent_position_z;
                existing_planet.old_sent_rotation_y = existing_planet.new_sent_rotation_y;
                existing_planet.new_sent_position_x = planet_position_x;
                existing_planet.new_sent_position_y = planet_position_y;
                existing_planet.new_sent_position_z = planet_position_z;
                existing_planet.new_sent_rotation_y = planetEulerRotationY;
                existing_planet.actual_position_x = existing_planet.old_sent_position_x;
                existing_planet.actual_position_y = existing_planet.old_sent_position_y;
                existing_planet.actual_position_z = existing_planet.old_sent_position_z;
                existing_planet.actual_rotation_y = existing_planet.old_sent_rotation_y;

                existing_planet.old_sent_time = existing_planet.new_sent_time;
                existing_planet.new_sent_time = Globals.client_game_timer;
                existing_planet.transform.position = new Vector3(existing_planet.old_sent_position_x, existing_planet.old_sent_position_y, existing_planet.old_sent_position_z);
                existing_planet.transform.eulerAngles = new Vector3(existing_planet.transform.eulerAngles.x, existing_planet.old_sent_rotation_y, existing_planet.transform.eulerAngles.z);
            }
            existing_planet.habitibility = p.ReadSingle();
            existing_planet.tourism_demand_base = p.ReadSingle();
            existing_planet.raw_materials_availability = p.ReadSingle();
            existing_planet.rare_resources_availability = p.ReadSingle();
            existing_planet.water_availability = p.ReadSingle();
            existing_planet.dilithium_crystal_availability = p.ReadSingle();
            // Population is read as a 64-bit integer and people_who_die_every_week as a 32-bit
            // int. Every other field in this economy block is a float, so any change in type must
            // be mirrored in the byte order.
            existing_planet.population = p.ReadInt64();
            existing_planet.machinery_amount = p.ReadSingle();
            existing_planet.development = p.ReadSingle();
            existing_planet.food_demand_supply = p.ReadSingle();
            existing_planet.water_demand_supply = p.ReadSingle();
            existing_planet.refugee_supply = p.ReadSingle();
            existing_planet.people_who_die_every_week = p.ReadInt32();
            existing_planet.population_growth_through_births = p.ReadSingle();
            existing_planet.goods_demand_supply = p.ReadSingle();
            existing_planet.raw_materials_demand_supply = p.ReadSingle();
            existing_planet.rare_resources_demand_supply = p.ReadSingle();
            existing_planet.machinery_demand_supply = p.ReadSingle();
            existing_planet.dilithium_crystal_demand_supply = p.ReadSingle();
            existing_planet.dilithium_fuel_supply = p.ReadSingle();
            existing_planet.tourist_demand = p.ReadSingle();
            existing_planet.tourist_supply = p.ReadSingle();
            existing_planet.business_demand = p.ReadSingle();
            existing_planet.business_supply = p.ReadSingle();
            existing_planet.colonist_demand = p.ReadSingle();
            existing_planet.colonist_supply = p.ReadSingle();
            existing_planet.visible_food_demand_supply = p.ReadSingle();
            existing_planet.visible_water_demand_supply = p.ReadSingle();
            existing_planet.visible_consumer_goods_demand_supply = p.ReadSingle();
            existing_planet.visible_raw_materials_demand_supply = p.ReadSingle();
            existing_planet.visible_rare_resources_demand_supply = p.ReadSingle();
            existing_planet.visible_machinery_demand_supply = p.ReadSingle();
            existing_planet.visible_tourist_demand = p.ReadSingle();
            existing_planet.visible_tourist_supply = p.ReadSingle();
            existing_planet.visible_business_demand = p.ReadSingle();
            existing_planet.visible_business_supply = p.ReadSingle();
            existing_planet.visible_colonist_demand = p.ReadSingle();
            existing_planet.visible_colonist_supply = p.ReadSingle();
            existing_planet.visible_refugee_supply = p.ReadSingle();
            existing_planet.visible_dilithium_crystal_demand_supply = p.ReadSingle();
            existing_planet.visible_dilithium_fuel_supply = p.ReadSingle();
            existing_planet.water_weekly_usage = p.ReadSingle();
            existing_planet.dilithium_crystal_weekly_usage = p.ReadSingle();
            existing_planet.dilithium_fuel_weekly_usage = p.ReadSingle();
            existing_planet.food_weekly_usage = p.ReadSingle();
            existing_planet.raw_materials_weekly_usage = p.ReadSingle();
            existing_planet.consumer_goods_weekly_usage = p.ReadSingle();
            existing_planet.rare_resources_weekly_usage = p.ReadSingle();
            existing_planet.water_weekly_production = p.ReadSingle();
            existing_planet.dilithium_crystal_weekly_production = p.ReadSingle();
            existing_planet.dilithium_fuel_weekly_production = p.ReadSingle();
            existing_planet.food_weekly_production = p.ReadSingle();
            existing_planet.raw_materials_weekly_production = p.ReadSingle();
            existing_planet.consumer_goods_weekly_production = p.ReadSingle();
            existing_planet.rare_resources_weekly_production = p.ReadSingle();
            existing_planet.machinery_weekly_production = p.ReadSingle();
            existing_planet.machinery_weekly_possible_production = p.ReadSingle();

            // The reputation array is replaced by a new one sized from the packet and bounded by
            // ReadElementCount.
            int local_company_reputation_size = ReadElementCount(p, sizeof(float));
            existing_planet.local_company_reputation = new float[local_company_reputation_size];
            for (int i = 0; i < existing_planet.local_company_reputation.Length; i++) {
                existing_planet.local_company_reputation[i] = p.ReadSingle();
            }

            existing_planet.spaceport_id = p.ReadInt32();
            existing_planet.local_fuel_cost = p.ReadSingle();
            existing_planet.food_storage = p.ReadSingle();
            existing_planet.water_storage = p.ReadSingle();
            existing_planet.dilithium_crystal_storage = p.ReadSingle();
            existing_planet.dilithium_fuel_storage = p.ReadSingle();
            existing_planet.raw_material_storage = p.ReadSingle();
            existing_planet.consumer_goods_storage = p.ReadSingle();
            existing_planet.rare_raw_materials_storage = p.ReadSingle();
            existing_planet.refugees_storage = p.ReadSingle();
            existing_planet.machinery_storage = p.ReadSingle();

            // Waiting passenger ids overwrite the list by position, and extra ones are appended.
            // Entries past the received count are kept, so a count of 2 against a local list of 5
            // changes only the first two.
            int passengers_size = p.ReadInt32();
            for (int i = 0; i < passengers_size; i++) {
                if (i < existing_planet.passengers_waiting.Count) {
                    existing_planet.passengers_waiting[i] = p.ReadInt32();
                } else {
                    existing_planet.passengers_waiting.Add(p.ReadInt32());
                }
            }
            string playerColor = p.ReadString();
            Color compColor;
            ColorUtility.TryParseHtmlString("#" + playerColor, out compColor);
            existing_planet.planetoid_original_color = compColor;
            existing_planet.planetoid_interaction_handle.GetComponent<SpriteRenderer>().color = existing_planet.planetoid_original_color;
            // The orbit line takes the planet colour at alpha 0.24. orbit_line_link is
            // dereferenced, so a known planet must already have had its line created, as the
            // creation branch does.
            existing_planet.orbit_line_link.material.SetColor(shader_color_property_id, new Color(existing_planet.planetoid_original_color.r, existing_planet.planetoid_original_color.g, existing_planet.planetoid_original_color.b, 0.24f));

            existing_planet.food_production_curve = p.ReadSingle();
            existing_planet.food_planetoid_size_influence = p.ReadSingle();

            // Buildings are matched by list position. Positions already present are rewritten in
            // place, and later ones are instantiated, parented to the planet, given their
            // properties and appended with spotlight and highlight arrow off. The parent is found
            // as celestial_objects[celestial_object_id], which relies on a celestial object's list
            // position equalling its id.
            int buildings_size = p.ReadInt32();
            for (int i = 0; i < buildings_size; i++) {  //this always assumes non-crypted buildings
                if (i < existing_planet.surface_buildings.Count) {
                    existing_planet.surface_buildings[i].surface_building_id = p.ReadInt32();
                    existing_planet.surface_buildings[i].surface_building_type = (Constants.surface_building_type)p.ReadInt32();
                    existing_planet.surface_buildings[i].owning_company = p.ReadInt32();
                    existing_planet.surface_buildings[i].planetoid_on = p.ReadInt32();
                    float building_angle_from_center_x = p.ReadSingle();
                    float building_angle_from_center_y = p.ReadSingle();
                    float building_angle_from_center_z = p.ReadSingle();
                    existing_planet.surface_buildings[i].angle_from_center_of_planet = new Vector3(building_angle_from_center_x, building_angle_from_center_y, building_angle_from_center_z);
                } else {
                    // For a building beyond the local count, the fields go into locals first,
                    // because the object has to be instantiated before SetBuildingProperties can
                    // receive them.
                    int building_buildings_buildings_id = p.ReadInt32();
                    Constants.surface_building_type building_type = (Constants.surface_building_type)p.ReadInt32();
                    int owning_company = p.ReadInt32();
                    int planetoid_on = p.ReadInt32();
                    float building_angle_from_center_x = p.ReadSingle();
                    float building_angle_from_center_y = p.ReadSingle();
                    float building_angle_from_center_z = p.ReadSingle();
                    GameObject surface_building = Instantiate(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.surface_building_prefab);
                    surface_building.transform.SetParent(((Celestial_Object)Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[existing_planet.celestial_object_id]).transform);
                    surface_building.transform.localPosition = Vector3.zero;
                    surface_building.transform.localEulerAngles = new Vector3(building_angle_from_center_x, building_angle_from_center_y, building_angle_from_center_z);
                    surface_building.transform.localScale = Vector3.one;
                    surface_building.GetComponent<Surface_Building>().SetBuildingProperties(building_buildings_buildings_id, building_type, owning_company, planetoid_on, new Vector3(building_angle_from_center_x, building_angle_from_center_y, building_angle_from_center_z));
                    Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[existing_planet.celestial_object_id].GetComponent<Planetoid>().surface_buildings.Add(surface_building.GetComponent<Surface_Building>());
                    surface_building.GetComponent<Surface_Building>().CameraLeftHostPlanetoid();
                    surface_building.GetComponent<Surface_Building>().spotlight.SetActive(false);
                    surface_building.GetComponent<Surface_Building>().highlighting_arrow.SetActive(false);
                }

            }

        } else {
            // Unknown planet: its parent must already exist. Otherwise an error is logged and the
            // method returns with the rest of the packet unread, so no planet is created from this
            // packet.
            int planetType = p.ReadInt32();
            int parent_celestial_id = p.ReadInt32();
            actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindCelestialObjectIndexFromID(parent_celestial_id);
            if (actual_index == -1) {
                Debug.LogError("planet update for unkown planet, can't create planet of unknow parent, id " + planet_id + ", parent id " + parent_celestial_id);
                return;
            }
            GameObject parent = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[actual_index].gameObject;
            // orbitingBarycenter keeps the direct parent. star_parent is set true when that parent
            // has no Star component, meaning the new body orbits a planetoid. parent is then
            // replaced by that planetoid's own parent, looked up from its parent_celestial_id, so
            // parent always ends up as the star.
            GameObject orbitingBarycenter = parent;
            bool star_parent = false;
            if (parent.GetComponent<Star>() == null) {
                star_parent = true;
                actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindCelestialObjectIndexFromID(parent.GetComponent<Planetoid>().parent_celestial_id);
                parent = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[actual_index].gameObject;
            }
            float orbiting_distance = p.ReadSingle();
            float spawned_radius = p.ReadSingle();
            float orbitingSpeed = p.ReadSingle();
            float rotationSpeed = p.ReadSingle();
            int ring_type = p.ReadInt32();
            // The new body starts at the star's position, pushed orbiting_distance along +z, with
            // the star's rotation. It is scaled uniformly by spawned_radius before it is parented
            // to the star.
            GameObject spawned_planet = Instantiate(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.planetoid_types[planetType].planetoid_type_prefab, new Vector3(parent.transform.position.x, parent.transform.position.y, parent.transform.position.z + orbiting_distance), parent.transform.rotation); // just here to get a new one to play with
            spawned_planet.GetComponent<Planetoid>().orbiting_distance = orbiting_distance;
            spawned_planet.GetComponent<Planetoid>().spawned_radius = spawned_radius;
            spawned_planet.transform.localScale = new Vector3(spawned_radius, spawned_radius, spawned_radius);
            spawned_planet.transform.parent = parent.transform;
            // OrbitPoint is the star for a planet and the planetoid for a moon. A moon therefore
            // circles its planet while its transform stays a child of the star.
            if (!star_parent) {
                spawned_planet.GetComponent<F3DPlanet>().OrbitPoint = parent.transform;
            } else {
                spawned_planet.GetComponent<F3DPlanet>().OrbitPoint = orbitingBarycenter.transform;
            }
            spawned_planet.GetComponent<Planetoid>().orbiting_speed = orbitingSpeed;
            spawned_planet.GetComponent<F3DPlanet>().OrbitRate = spawned_planet.GetComponent<Planetoid>().orbiting_speed;
            spawned_planet.GetComponent<F3DPlanet>().ShowOrbit = true;
            spawned_planet.GetComponent<Planetoid>().rotation_speed = rotationSpeed;
            spawned_planet.GetComponent<F3DPlanet>().RotationRate = spawned_planet.GetComponent<Planetoid>().rotation_speed;
            // parent_celestial_id stores the direct parent: the star's own id for a planet, and
            // the received planetoid id for a moon.
            if (!star_parent) {
                spawned_planet.GetComponent<Planetoid>().parent_celestial_id = parent.GetComponent<Star>().celestial_object_id;
            } else {
                spawned_planet.GetComponent<Planetoid>().parent_celestial_id = parent_celestial_id;
            }

            GameObject ring_objct = null;  // add after, so no instantiate confliction
            // Ring types 1 to 4 each instantiate their ring prefab as a child at the planet's
            // pose. Any other value adds no ring and leaves ring_type as the prefab has it.
            if (ring_type == 1) {
                ring_objct = Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().planet_rings1_prefab, spawned_planet.transform.position, spawned_planet.transform.rotation, spawned_planet.transform);
                spawned_planet.GetComponent<Planetoid>().ring_type = 1;
            } else if (ring_type == 2) {
                ring_objct = Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().planet_rings2_prefab, spawned_planet.transform.position, spawned_planet.transform.rotation, spawned_planet.transform);
                spawned_planet.GetComponent<Planetoid>().ring_type = 2;
            } else if (ring_type == 3) {
                ring_objct = Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().planet_rings3_prefab, spawned_planet.transform.position, spawned_planet.transform.rotation, spawned_planet.transform);
                spawned_planet.GetComponent<Planetoid>().ring_type = 3;
            } else if (ring_type == 4) {
                ring_objct = Instantiate(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().planet_rings4_prefab, spawned_planet.transform.position, spawned_planet.transform.rotation, spawned_planet.transform);
                spawned_planet.GetComponent<Planetoid>().ring_type = 4;
            }

            // The planet orbit line is a circle of radius d around the star's world position, with
            // (int)(65 + d^0.62) points. For d = 100 that is 65 + 17.4, giving 82 points. It has
            // width 1.5 and update_position_each_frame switched off.
            if (!star_parent) {
                Vectrosity.VectorLine line = new Vectrosity.VectorLine("OrbitLine", new List<UnityEngine.Vector3>((int)(65 + Mathf.Pow(orbiting_distance, 0.62f))), 1.5f, Vectrosity.LineType.Continuous);
                line.material = new Material(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().lineMaterial);
                line.MakeCircle(parent.transform.position, UnityEngine.Vector3.up, orbiting_distance);
                line.material.SetColor(shader_color_property_id, new Color(1f, 1f, 1f, 0.274f));
                line.Draw3DAuto();
                line.rectTransform.gameObject.layer = 0;   //weirdly VectorLines sets the line to a layer that hinders rendering at that spot
                line.rectTransform.gameObject.tag = "Orbit_Path";
                spawned_planet.GetComponent<Planetoid>().orbit_line_link = line;
                line.rectTransform.gameObject.AddComponent<orbit_line_script>();

                line.rectTransform.gameObject.GetComponent<orbit_line_script>().parent_celestial_object_transform = parent.transform;
                line.rectTransform.gameObject.GetComponent<orbit_line_script>().vector_line_link = line;
                line.rectTransform.gameObject.GetComponent<orbit_line_script>().update_position_each_frame = false;
                // The handle scale is 20 divided by the planet's current local x, y or z scale and
                // by the star's x scale. A planet local scale of 2 under a star scaled 5 gives 20
                // / 2 / 5 = 2 on each axis.
                spawned_planet.GetComponent<Planetoid>().planetoid_interaction_handle.transform.localScale = new Vector3(20f / spawned_planet.transform.localScale.x / parent.transform.localScale.x, 20f / spawned_planet.transform.localScale.y / parent.transform.localScale.x, 20f / spawned_planet.transform.localScale.z / parent.transform.localScale.x);  //should all be equal, in case that isn't true, dirty remove for consitency
            } else {
                // The moon orbit line has 80 + d^0.62 points at width 1.1. It is drawn in the
                // planetoid's local space through drawTransform, so the radius is divided by the
                // planetoid's lossy x scale: d = 30 at scale 10 gives a local radius of 3. Unlike
                // planet lines, its position is updated every frame through orbit_line_script.
                Vectrosity.VectorLine line = new Vectrosity.VectorLine("OrbitLine", new List<UnityEngine.Vector3>((int)(80 + Mathf.Pow(orbiting_distance, 0.62f))), 1.1f, Vectrosity.LineType.Continuous);
                line.material = new Material(Globals.simulation_master.GetComponent<Random_Galaxy_Generator>().lineMaterial);
                line.drawTransform = orbitingBarycenter.transform;
                line.MakeCircle(UnityEngine.Vector3.zero, UnityEngine.Vector3.up, orbiting_distance / orbitingBarycenter.transform.lossyScale.x);
                line.material.SetColor(shader_color_property_id, new Color(1f, 1f, 1f, 0.274f));
                line.Draw3DAuto();
                line.rectTransform.gameObject.layer = 0;   //weirdly VectorLines sets the line to a layer that hinders rendering at that spot
                line.rectTransform.gameObject.tag = "Orbit_Path";
                spawned_planet.GetComponent<Planetoid>().orbit_line_link = line;
                line.rectTransform.gameObject.AddComponent<orbit_line_script>();

                line.rectTransform.gameObject.GetComponent<orbit_line_script>().parent_celestial_object_transform = orbitingBarycenter.transform;
                line.rectTransform.gameObject.GetComponent<orbit_line_script>().vector_line_link = line;
                line.rectTransform.gameObject.GetComponent<orbit_line_script>().update_position_each_frame = true;
                // Same handle sizing as for planets, with 15 in place of 20.
                spawned_planet.GetComponent<Planetoid>().planetoid_interaction_handle.transform.localScale = new Vector3(15f / spawned_planet.transform.localScale.x / parent.transform.localScale.x, 15f / spawned_planet.transform.localScale.y / parent.transform.localScale.x, 15f / spawned_planet.transform.localScale.z / parent.transform.localScale.x);  //should all be equal, in case that isn't true, dirty remove for consitency

            }
            // ScaleRelativeToCamera takes the handle scale just computed as its starting scale.
            spawned_planet.GetComponent<Planetoid>().planetoid_interaction_handle.GetComponent<ScaleRelativeToCamera>().initialScale = spawned_planet.GetComponent<Planetoid>().planetoid_interaction_handle.transform.localScale;
            spawned_planet.GetComponent<Planetoid>().celestial_object_id = planet_id;
            spawned_planet.GetComponent<Planetoid>().celestial_object_type = Constants.Celestial_Object_Type.planetoid;
            // Inserted at list position planet_id, matching the id-as-index lookups used for
            // celestial objects. List.Insert throws if planet_id is greater than the current
            // count.
            Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects.Insert(planet_id, spawned_planet.GetComponent<Planetoid>());

            if (!star_parent) {
                parent.GetComponent<Star>().DeactivateSystem(false);
            } else {
                parent.GetComponent<Star>().DeactivateSystem(false);
            }

            // Looked up again by id to fetch the object just inserted. From here the packet is
            // read in the same order as in the known-planet branch.
            actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindCelestialObjectIndexFromID(planet_id);
            Planetoid existing_planet = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[actual_index].GetComponent<Planetoid>();
            existing_planet.name = p.ReadString();
            float planet_position_x = p.ReadSingle();
            float planet_position_y = p.ReadSingle();
            float planet_position_z = p.ReadSingle();
            float planetEulerRotationY = p.ReadSingle();
            // A freshly created body takes the sent pose directly; none of its interpolation
            // samples are set here.
            existing_planet.gameObject.transform.position = new Vector3(planet_position_x, planet_position_y, planet_position_z);
            existing_planet.gameObject.transform.eulerAngles = new Vector3(0, planetEulerRotationY, 0);
            if (actual_index == Globals.earth_celestial_object_id) {
                Debug.Log("earth pos update: " + planet_position_x + " " + planet_position_y + " " + planet_position_z);
            }

            existing_planet.habitibility = p.ReadSingle();
            existing_planet.tourism_demand_base = p.ReadSingle();
            existing_planet.raw_materials_availability = p.ReadSingle();
            existing_planet.rare_resources_availability = p.ReadSingle();
            existing_planet.water_availability = p.ReadSingle();
            existing_planet.dilithium_crystal_availability = p.ReadSingle();
            existing_planet.population = p.ReadInt64();
            existing_planet.machinery_amount = p.ReadSingle();
            existing_planet.development = p.ReadSingle();
            existing_planet.food_demand_supply = p.ReadSingle();
            existing_planet.water_demand_supply = p.ReadSingle();
            existing_planet.refugee_supply = p.ReadSingle();
            existing_planet.people_who_die_every_week = p.ReadInt32();
            existing_planet.population_growth_through_births = p.ReadSingle();
            existing_planet.goods_demand_supply = p.ReadSingle();
            existing_planet.raw_materials_demand_supply = p.ReadSingle();
            existing_planet.rare_resources_demand_supply = p.ReadSingle();
            existing_planet.machinery_demand_supply = p.ReadSingle();
            existing_planet.dilithium_crystal_demand_supply = p.ReadSingle();
            existing_planet.dilithium_fuel_supply = p.ReadSingle();
            existing_planet.tourist_demand = p.ReadSingle();
            existing_planet.tourist_supply = p.ReadSingle();
            existing_planet.business_demand = p.ReadSingle();
            existing_planet.business_supply = p.ReadSingle();
            existing_planet.colonist_demand = p.ReadSingle();
            existing_planet.colonist_supply = p.ReadSingle();
            existing_planet.visible_food_demand_supply = p.ReadSingle();
            existing_planet.visible_water_demand_supply = p.ReadSingle();
            existing_planet.visible_consumer_goods_demand_supply = p.ReadSingle();
            existing_planet.visible_raw_materials_demand_supply = p.ReadSingle();
            existing_planet.visible_rare_resources_demand_supply = p.ReadSingle();
            existing_planet.visible_machinery_demand_supply = p.ReadSingle();
            existing_planet.visible_tourist_demand = p.ReadSingle();
            existing_planet.visible_tourist_supply = p.ReadSingle();
            existing_planet.visible_business_demand = p.ReadSingle();
            existing_planet.visible_business_supply = p.ReadSingle();
            existing_planet.visible_colonist_demand = p.ReadSingle();
            existing_planet.visible_colonist_supply = p.ReadSingle();
            existing_planet.visible_refugee_supply = p.ReadSingle();
            existing_planet.visible_dilithium_crystal_demand_supply = p.ReadSingle();
            existing_planet.visible_dilithium_fuel_supply = p.ReadSingle();
            existing_planet.water_weekly_usage = p.ReadSingle();
            existing_planet.dilithium_crystal_weekly_usage = p.ReadSingle();
            existing_planet.dilithium_fuel_weekly_usage = p.ReadSingle();
            existing_planet.food_weekly_usage = p.ReadSingle();
            existing_planet.raw_materials_weekly_usage = p.ReadSingle();
            existing_planet.consumer_goods_weekly_usage = p.ReadSingle();
            existing_planet.rare_resources_weekly_usage = p.ReadSingle();
            existing_planet.water_weekly_production = p.ReadSingle();
            existing_planet.dilithium_crystal_weekly_production = p.ReadSingle();
            existing_planet.dilithium_fuel_weekly_production = p.ReadSingle();
            existing_planet.food_weekly_production = p.ReadSingle();
            existing_planet.raw_materials_weekly_production = p.ReadSingle();
            existing_planet.consumer_goods_weekly_production = p.ReadSingle();
            existing_planet.rare_resources_weekly_production = p.ReadSingle();
            existing_planet.machinery_weekly_production = p.ReadSingle();
            existing_planet.machinery_weekly_possible_production = p.ReadSingle();

            int local_company_reputation_size = ReadElementCount(p, sizeof(float));
            existing_planet.local_company_reputation = new float[local_company_reputation_size];
            for (int i = 0; i < existing_planet.local_company_reputation.Length; i++) {
                existing_planet.local_company_reputation[i] = p.ReadSingle();
            }
            // Per-company trackers sized by MAX_NUMBER_OF_COMPANIES are allocated only when a
            // planet is created. Updates to known planets leave them untouched.
            existing_planet.local_company_reputation_tracker = new float[Constants.MAX_NUMBER_OF_COMPANIES];
            existing_planet.local_company_passenger_delivery_tracker = new float[Constants.MAX_NUMBER_OF_COMPANIES];
            existing_planet.spaceport_id = p.ReadInt32();
            existing_planet.local_fuel_cost = p.ReadSingle();
            existing_planet.food_storage = p.ReadSingle();
            existing_planet.water_storage = p.ReadSingle();
            existing_planet.dilithium_crystal_storage = p.ReadSingle();
            existing_planet.dilithium_fuel_storage = p.ReadSingle();
            existing_planet.raw_material_storage = p.ReadSingle();
            existing_planet.consumer_goods_storage = p.ReadSingle();
            existing_planet.rare_raw_materials_storage = p.ReadSingle();
            existing_planet.refugees_storage = p.ReadSingle();
            existing_planet.machinery_storage = p.ReadSingle();

            // On creation every waiting passenger id is appended, with no position matching.
            int passengers_size = p.ReadInt32();
            for (int i = 0; i < passengers_size; i++) {
                existing_planet.passengers_waiting.Add(p.ReadInt32());
            }
            string playerColor = p.ReadString();
            Color compColor;
            ColorUtility.TryParseHtmlString("#" + playerColor, out compColor);
            existing_planet.planetoid_original_color = compColor;
            existing_planet.planetoid_interaction_handle.GetComponent<SpriteRenderer>().color = existing_planet.planetoid_original_color;
            existing_planet.orbit_line_link.material.SetColor(shader_color_property_id, new Color(existing_planet.planetoid_original_color.r, existing_planet.planetoid_original_color.g, existing_planet.planetoid_original_color.b, 0.24f));

            existing_planet.food_production_curve = p.ReadSingle();
            existing_planet.food_planetoid_size_influence = p.ReadSingle();

            int buildings_size = p.ReadInt32();
            // Every received building is instantiated and appended here, with no position matching
            // against existing buildings.
            for (int i = 0; i < buildings_size; i++) {  //this always assumes non-crypted buildings
                int building_buildings_buildings_id = p.ReadInt32();
                Constants.surface_building_type building_type = (Constants.surface_building_type)p.ReadInt32();
                int owning_company = p.ReadInt32();
                int planetoid_on = p.ReadInt32();
                float building_angle_from_center_x = p.ReadSingle();
                float building_angle_from_center_y = p.ReadSingle();
                float building_angle_from_center_z = p.ReadSingle();
                GameObject surface_building = Instantiate(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.surface_building_prefab);
                surface_building.transform.SetParent(((Celestial_Object)Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[existing_planet.celestial_object_id]).transform);
                surface_building.transform.localPosition = Vector3.zero;
                surface_building.transform.localEulerAngles = new Vector3(building_angle_from_center_x, building_angle_from_center_y, building_angle_from_center_z);
                surface_building.transform.localScale = Vector3.one;
                surface_building.GetComponent<Surface_Building>().SetBuildingProperties(building_buildings_buildings_id, building_type, owning_company, planetoid_on, new Vector3(building_angle_from_center_x, building_angle_from_center_y, building_angle_from_center_z));
                Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[existing_planet.celestial_object_id].GetComponent<Planetoid>().surface_buildings.Add(surface_building.GetComponent<Surface_Building>());
                surface_building.GetComponent<Surface_Building>().CameraLeftHostPlanetoid();
                surface_building.GetComponent<Surface_Building>().spotlight.SetActive(false);
                surface_building.GetComponent<Surface_Building>().highlighting_arrow.SetActive(false);
            }


        }
    }
    /// <summary>
    /// Network sample for a planet's pose. The previous latest sample becomes old, the packet
    /// values become new, the arrival time is stamped from client_game_timer, and both actual_* and
    /// the transform restart at the old sample. Unknown ids are ignored with the body unread. Each
    /// frame, UpdatePlanet then moves actual_* toward the new sample.
    /// </summary>
    void RecievePlanetPositionUpdate(BinaryReader p) {
        int planet_id = p.ReadInt32();
        int actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.FindCelestialObjectIndexFromID(planet_id);
        if (actual_index != -1) {
            Planetoid existing_planet = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[actual_index].GetComponent<Planetoid>();
            existing_planet.old_sent_position_x = existing_planet.new_sent_position_x;
            existing_planet.old_sent_position_y = existing_planet.new_sent_position_y;
            existing_planet.old_sent_position_z = existing_planet.new_sent_position_z;
            existing_planet.old_sent_rotation_y = existing_planet.new_sent_rotation_y;
            existing_planet.new_sent_position_x = p.ReadSingle();
            existing_planet.new_sent_position_y = p.ReadSingle();
            existing_planet.new_sent_position_z = p.ReadSingle();
            existing_planet.new_sent_rotation_y = p.ReadSingle();
            if (actual_index == Globals.earth_celestial_object_id) {
                Debug.Log("old earth pos update: " + existing_planet.old_sent_position_x + " " + existing_planet.old_sent_position_y + " " + existing_planet.old_sent_position_z + " old time: " + existing_planet.old_sent_time);
                Debug.Log("earth pos update: " + existing_planet.new_sent_position_x + " " + existing_planet.new_sent_position_y + " " + existing_planet.new_sent_position_z + " new time: " + existing_planet.new_sent_time);
            }
            existing_planet.actual_position_x = existing_planet.old_sent_position_x;
            existing_planet.actual_position_y = existing_planet.old_sent_position_y;
            existing_planet.actual_position_z = existing_planet.old_sent_position_z;
            existing_planet.actual_rotation_y = existing_planet.old_sent_rotation_y;

            existing_planet.old_sent_time = existing_planet.new_sent_time;
            existing_planet.new_sent_time = Globals.client_game_timer;
            existing_planet.transform.position = new Vector3(existing_planet.old_sent_position_x, existing_planet.old_sent_position_y, existing_planet.old_sent_position_z);
            existing_planet.transform.eulerAngles = new Vector3(existing_planet.transform.eulerAngles.x, existing_planet.old_sent_rotation_y, existing_planet.transform.eulerAngles.z);

        }
    }
    /// <summary>
    /// Keeps spaceports in step with the server by id and type. With the same id and type, fields
    /// and gates are refreshed in place. With the same id but another type, a new prefab is built,
    /// gate and hangar state are copied from the old one, and the old one is destroyed, without
    /// reading anything further from the packet. With an unknown id, a spaceport is created and
    /// attached to its host. Every path disables F3DPlanet on the host planet.
    /// </summary>
    void RecieveSpaceportUpdate(BinaryReader p) {

        int spaceport_id = p.ReadInt32();
        int spaceport_type = p.ReadInt32();
        // Id and type are both read before the branch. FindSpaceportIndexFromID gives -1 for an
        // unknown id, and the type comparison then chooses between refreshing and rebuilding.
        int actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.FindSpaceportIndexFromID(spaceport_id);
        if (actual_index != -1 && Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[actual_index].spaceport_type == spaceport_type) {
            Spaceport existing_spaceport = Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[actual_index];
            existing_spaceport.planetoid_id_of_host = p.ReadInt32();
            existing_spaceport.colony_founded_by_which_company = p.ReadInt32();
            existing_spaceport.colony_founded_date = p.ReadInt32();
            // The gate count comes from the local gate list, so the packet must carry an owner and
            // occupant pair for each gate. -5 stands for no owner or no ship. Owned gates take
            // their company's colour, looked up with the company id as list position, and an
            // occupying ship is reparented under the gate and set to landing mode with
            // LandingGearUp cleared. Unowned gates are drawn half-transparent white, and their
            // occupant value is not acted on.
            for (int i = 0; i < existing_spaceport.spaceport_gates.Count; i++) {   //first pass for visibilities
                existing_spaceport.spaceport_gates[i].owning_company = p.ReadInt32();
                existing_spaceport.spaceport_gates[i].occupied_by_starship = p.ReadInt32();

                if (existing_spaceport.spaceport_gates[i].owning_company != -5) {
                    existing_spaceport.spaceport_gates[i].gameObject.GetComponentInChildren<SpriteRenderer>().color = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[existing_spaceport.spaceport_gates[i].owning_company].company_color;

                    if (existing_spaceport.spaceport_gates[i].occupied_by_starship != -5) {
                        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[existing_spaceport.spaceport_gates[i].occupied_by_starship].transform.parent = existing_spaceport.spaceport_gates[i].transform;

                        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[existing_spaceport.spaceport_gates[i].occupied_by_starship].starship_render_object.GetComponent<DropshipElementController>().CurrentMode = DropshipModeTypes.LandingMode;
                        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[existing_spaceport.spaceport_gates[i].occupied_by_starship].starship_render_object.GetComponent<DropshipElementController>().CurrentPodMode = DropshipPodModeTypes.InDepolymentState;
                        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[existing_spaceport.spaceport_gates[i].occupied_by_starship].starship_render_object.GetComponent<DropshipElementController>().LandingGearUp = false;
                    }


                } else { existing_spaceport.spaceport_gates[i].gameObject.GetComponentInChildren<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f); }
            }

            // For each company the packet gives the monthly gate cost, then the initial buy cost,
            // then 13 hangar ints. Both cost arrays are reallocated at MAX_NUMBER_OF_COMPANIES
            // before filling.
            existing_spaceport.gate_initial_buy_cost = new float[Constants.MAX_NUMBER_OF_COMPANIES];
            existing_spaceport.per_gate_monthly_cost = new float[Constants.MAX_NUMBER_OF_COMPANIES];
            for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++) {
                existing_spaceport.per_gate_monthly_cost[i] = p.ReadSingle();
                existing_spaceport.gate_initial_buy_cost[i] = p.ReadSingle();
                for (int z = 0; z < 13; z++) {
                    existing_spaceport.spaceport_hangars[i, z] = p.ReadInt32();
                }
            }
            Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[existing_spaceport.planetoid_id_of_host].GetComponent<F3DPlanet>().enabled = false;
        } else if (actual_index != -1 && Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[actual_index].spaceport_type != spaceport_type) {// gotta delete the original and build new
            Spaceport actual_spaceport = Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[actual_index];
            // Keeps each old gate's owner and occupant in plain Spaceport_Gate instances, so the
            // values survive once the old object is destroyed.
            List<Spaceport_Gate> stored_gate_values = new List<Spaceport_Gate>();
            for (int i = 0; i < (actual_spaceport.spaceport_gates).Count; i++) {
                Spaceport_Gate new_gate = new Spaceport_Gate();
                new_gate.owning_company = actual_spaceport.spaceport_gates[i].owning_company;
                new_gate.occupied_by_starship = actual_spaceport.spaceport_gates[i].occupied_by_starship;
                stored_gate_values.Add(new_gate);
            }
            //load into spot instances
            GameObject stored_spaceport_game_object = Instantiate(Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceport_types[spaceport_type].spaceport_type_prefab);
            Spaceport new_spaceport_script = stored_spaceport_game_object.GetComponent<Spaceport>();
            new_spaceport_script.spaceport_id = actual_spaceport.spaceport_id;
            new_spaceport_script.planetoid_id_of_host = actual_spaceport.planetoid_id_of_host;
            new_spaceport_script.colony_founded_by_which_company = actual_spaceport.colony_founded_by_which_company;
            new_spaceport_script.colony_founded_date = actual_spaceport.colony_founded_date;
            // The cost arrays are allocated empty here rather than copied, while hangar counts are
            // copied for every company.
            new_spaceport_script.gate_initial_buy_cost = new float[Constants.MAX_NUMBER_OF_COMPANIES];
            new_spaceport_script.per_gate_monthly_cost = new float[Constants.MAX_NUMBER_OF_COMPANIES];
            int host_celestial_id = new_spaceport_script.planetoid_id_of_host;
            for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++) {

                for (int z = 0; z < 13; z++) {
                    new_spaceport_script.spaceport_hangars[i, z] = actual_spaceport.spaceport_hangars[i, z];
                }
            }

            //delete old spaceport
            actual_spaceport.gameObject.name = "remove_me_please";
            // The list slot is switched to the new spaceport first. gate_hover_details_link is
            // then detached, so it is not destroyed with the old object if it sits under it. Only
            // after that is the old object found by its temporary name and destroyed.
            Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[actual_index] = new_spaceport_script;
            Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.transform.parent = null;
            // Unity defers Destroy to the end of the frame, so the old spaceport stays in the
            // scene until then.
            Destroy(GameObject.Find("remove_me_please"));
            stored_spaceport_game_object.transform.parent = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[host_celestial_id].transform;
            Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[host_celestial_id].GetComponent<F3DPlanet>().enabled = false;
            stored_spaceport_game_object.transform.localPosition = Vector3.zero;   //space station position is the x 
            stored_spaceport_game_object.transform.localEulerAngles = new Vector3(0, 0, 0); //arms need to point out at starting rotation
            stored_spaceport_game_object.transform.localScale = Vector3.one;
            Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[host_celestial_id].GetComponent<Planetoid>().spaceport_id = new_spaceport_script.spaceport_id;  //because celestial objects can't have reference for dynamically typed variables, so save the index of being build inside the elements list
            // Gate values are restored by index, so the new prefab needs at least as many gates as
            // the old one had. Each gate is relinked to the new spaceport, renumbered by position
            // and tinted for its owner. An occupying ship is placed through PlaceShipInGate.
            for (int i = 0; i < stored_gate_values.Count; i++) {
                new_spaceport_script.spaceport_gates[i].owning_company = stored_gate_values[i].owning_company;
                new_spaceport_script.spaceport_gates[i].occupied_by_starship = stored_gate_values[i].occupied_by_starship;
                //attrach it to celestial object here, and to spaceport link above
                new_spaceport_script.spaceport_gates[i].spaceport_link = new_spaceport_script;
                new_spaceport_script.spaceport_gates[i].spaceport_gate_id = i;
                if (new_spaceport_script.spaceport_gates[i].owning_company != -5) {
                    new_spaceport_script.spaceport_gates[i].gameObject.GetComponentInChildren<SpriteRenderer>().color = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[new_spaceport_script.spaceport_gates[i].owning_company].company_color;
                }

                if (new_spaceport_script.spaceport_gates[i].occupied_by_starship != -5) {
                    new_spaceport_script.spaceport_gates[i].PlaceShipInGate(new_spaceport_script.spaceport_gates[i].occupied_by_starship, false, true);
                }
            }
            // Outside system and planet view the rebuilt spaceport is disabled.
            if (!Globals.simulation_master.GetComponent<Simulation_Master>().is_system_view_active && !Globals.simulation_master.GetComponent<Simulation_Master>().is_planet_view_active) {//if not in main view
                new_spaceport_script.disable();
            }

        } else {
            // Unknown spaceport: the host planetoid id, founder and founding date follow the type.
            // The new object is parented to its host at zero local offset, zero rotation and unit
            // scale, and the host's spaceport_id is pointed back at it.
            int new_type = spaceport_type;
            int planetoid_id = p.ReadInt32();
            //load into spot instances
            GameObject stored_spaceport_game_object = Instantiate(Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceport_types[new_type].spaceport_type_prefab);
            Spaceport stored_spaceport_script = stored_spaceport_game_object.GetComponent<Spaceport>();

            stored_spaceport_script.spaceport_id = spaceport_id;
            // Inserted at list position spaceport_id, matching the id-as-index use of spaceports.
            // List.Insert throws when the id is greater than the count.
            Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports.Insert(spaceport_id, stored_spaceport_script);
            stored_spaceport_script.spaceport_type = new_type;
            stored_spaceport_script.planetoid_id_of_host = planetoid_id;
            stored_spaceport_script.colony_founded_by_which_company = p.ReadInt32();
            stored_spaceport_script.colony_founded_date = p.ReadInt32();
            stored_spaceport_game_object.transform.parent = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planetoid_id].transform;
            Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planetoid_id].GetComponent<F3DPlanet>().enabled = false;
            stored_spaceport_game_object.transform.localPosition = Vector3.zero;   //space station position is the x 
            stored_spaceport_game_object.transform.localEulerAngles = new Vector3(0, 0, 0); //arms need to point out at starting rotation
            stored_spaceport_game_object.transform.localScale = Vector3.one;
            Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planetoid_id].GetComponent<Planetoid>().spaceport_id = stored_spaceport_script.spaceport_id;  //because celestial objects can't have reference for dynamically typed variables, so save the index of being build inside the elements list
            // If the camera is following the host, it is sent to a point 0.35 of the radius above
            // the planet's centre, with radius + radius * -0.5 as the second value. For a radius
            // of 10 that gives 3.5 above the centre and 5.
            if (Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<Main_Game_Camera_Script>().camera_positions_script_link.current_planetoid_to_follow == planetoid_id) {
                Camera.main.GetComponent<Main_Game_Camera_Script>().StartTransitionOfCamera(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planetoid_id].GetComponent<Planetoid>().transform.position + new Vector3(0, Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planetoid_id].GetComponent<Planetoid>().spawned_radius * 0.35f, 0), Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planetoid_id].GetComponent<Planetoid>().spawned_radius + Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planetoid_id].GetComponent<Planetoid>().spawned_radius * -0.5f, -35, 70, false, true, true, false, planetoid_id); //move the camera into locked orbit mode as they've founded the station                     
            }
            // Visibility follows the current view: the spaceport is enabled in system or planet
            // view and disabled otherwise.
            if (Globals.simulation_master.GetComponent<Simulation_Master>().is_system_view_active || Globals.simulation_master.GetComponent<Simulation_Master>().is_planet_view_active) {
                stored_spaceport_script.enable();
            } else {//if not in main view
                stored_spaceport_script.disable();
            }

            // Gates and costs are then read exactly as in the same-type branch.
            for (int i = 0; i < stored_spaceport_script.spaceport_gates.Count; i++) {   //first pass for visibilities
                stored_spaceport_script.spaceport_gates[i].owning_company = p.ReadInt32();
                stored_spaceport_script.spaceport_gates[i].occupied_by_starship = p.ReadInt32();
                if (stored_spaceport_script.spaceport_gates[i].owning_company != -5) {
                    stored_spaceport_script.spaceport_gates[i].gameObject.GetComponentInChildren<SpriteRenderer>().color = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[stored_spaceport_script.spaceport_gates[i].owning_company].company_color;

                    if (stored_spaceport_script.spaceport_gates[i].occupied_by_starship != -5) {
                        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[stored_spaceport_script.spaceport_gates[i].occupied_by_starship].transform.parent = stored_spaceport_script.spaceport_gates[i].transform;

                        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[stored_spaceport_script.spaceport_gates[i].occupied_by_starship].starship_render_object.GetComponent<DropshipElementController>().CurrentMode = DropshipModeTypes.LandingMode;
                        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[stored_spaceport_script.spaceport_gates[i].occupied_by_starship].starship_render_object.GetComponent<DropshipElementController>().CurrentPodMode = DropshipPodModeTypes.InDepolymentState;
                        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[stored_spaceport_script.spaceport_gates[i].occupied_by_starship].starship_render_object.GetComponent<DropshipElementController>().LandingGearUp = false;
                    }


                } else { stored_spaceport_script.spaceport_gates[i].gameObject.GetComponentInChildren<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f); }
            }

            stored_spaceport_script.gate_initial_buy_cost = new float[Constants.MAX_NUMBER_OF_COMPANIES];
            stored_spaceport_script.per_gate_monthly_cost = new float[Constants.MAX_NUMBER_OF_COMPANIES];
            for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++) {
                stored_spaceport_script.per_gate_monthly_cost[i] = p.ReadSingle();
                stored_spaceport_script.gate_initial_buy_cost[i] = p.ReadSingle();
                for (int z = 0; z < 13; z++) {
                    stored_spaceport_script.spaceport_hangars[i, z] = p.ReadInt32();
                }
            }
        }
    }
    /// <summary>
    /// Creates or refreshes a company. The layout is id, controller type, name, difficulty, hex
    /// colour, owner Steam id, cash, credit rating, three status flags, loans, ledger entries and
    /// monthly history. The sent controller type is then adjusted. A company owned by the local
    /// Steam user becomes the local human and sets Globals.local_computer_company_id and the
    /// company name UI. Any other non-AI company becomes a remote human.
    /// </summary>
    void RecieveCompanyUpdate(BinaryReader p) {
        int company_id = p.ReadInt32();
        int actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.FindCompanyIndexFromID(company_id);
        if (actual_index != -1) {
            Company existing_company = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[actual_index];
            existing_company.controller_type = (Constants.ControllerType)p.ReadInt32();
            existing_company.company_name = p.ReadString();
            existing_company.name = existing_company.company_name + "_gameobject";
            existing_company.difficulty = (Constants.Difficulty)p.ReadInt32();
            string playerColor = p.ReadString();
            Color compColor;
            ColorUtility.TryParseHtmlString("#" + playerColor, out compColor);
            existing_company.company_color = compColor;
            existing_company.company_owner_steam_id = (CSteamID)p.ReadUInt64();
            if (existing_company.company_owner_steam_id == SteamUser.GetSteamID()) {
                Globals.local_computer_company_id = company_id;
                existing_company.controller_type = Constants.ControllerType.controller_type_local_human;    //set us to human company
                Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.company_name_ui_text.text = existing_company.company_name;
                Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.company_name_ui_text.color = existing_company.company_color;
            } else if (existing_company.controller_type != Constants.ControllerType.controller_type_ai) {
                existing_company.controller_type = Constants.ControllerType.controller_type_remote_human; // set to remote human
            }
            existing_company.cash = p.ReadSingle();
            existing_company.credit_rating = p.ReadSingle();
            existing_company.is_archived = p.ReadBoolean();
            existing_company.is_eliminated = p.ReadBoolean();
            existing_company.in_danger_of_default = p.ReadBoolean();
            int total_loans = p.ReadInt32();
            // Loans are matched by position: existing ones are overwritten, extra ones are
            // appended, and surplus local ones are kept.
            for (int i = 0; i < total_loans; i++) {
                if (i < existing_company.loans.Count) {
                    existing_company.loans[i].loan_type = p.ReadInt32();
                    existing_company.loans[i].origination_id = p.ReadInt32();
                    existing_company.loans[i].loan_principle = p.ReadSingle();
                    existing_company.loans[i].loan_max_principle = p.ReadSingle();
                    existing_company.loans[i].loan_interest_rate = p.ReadSingle();
                    existing_company.loans[i].payment_months_remaining = p.ReadInt32();
                    existing_company.loans[i].can_be_called_early = p.ReadBoolean();
                } else {
                    Company.class_loans new_cls = new Company.class_loans();
                    new_cls.loan_type = p.ReadInt32();
                    new_cls.origination_id = p.ReadInt32();
                    new_cls.loan_principle = p.ReadSingle();
                    new_cls.loan_max_principle = p.ReadSingle();
                    new_cls.loan_interest_rate = p.ReadSingle();
                    new_cls.payment_months_remaining = p.ReadInt32();
                    new_cls.can_be_called_early = p.ReadBoolean();
                    existing_company.loans.Add(new_cls);
                }
            }
            int ledger_size = p.ReadInt32();
            // Ledger entries are matched by their ledger id, not by position. A resent entry is
            // updated in place and a new id is appended.
            for (int i = 0; i < ledger_size; i++) {
                int ledger_id = p.ReadInt32();
                int ledger_index = existing_company.FindLedgerIndexFromID(ledger_id);
                if (ledger_index != -1) {
                    Company.class_company_ledger cls = existing_company.company_ledger[ledger_index];
                    cls.entry_reason = (Constants.money_exchanged_reason)p.ReadInt32();
                    cls.credit_debit_value = p.ReadSingle();
                    cls.associated_starship_id = p.ReadInt32();
                    cls.associated_spaceport_id = p.ReadInt32();
                    cls.associated_route_id = p.ReadInt32();
                    cls.associated_cargo_type = (Constants.cargo_type)p.ReadInt32();
                    cls.associated_uservalue = p.ReadInt32();
                    cls.which_date = p.ReadInt32();
                    cls.which_day = p.ReadInt32();
                    cls.which_month = p.ReadInt32();
                    cls.which_year = p.ReadInt32();
                } else {
                    Company.class_company_ledger new_cls = new Company.class_company_ledger();
                    new_cls.ledger_entry_id = ledger_id;
                    new_cls.entry_reason = (Constants.money_exchanged_reason)p.ReadInt32();
                    new_cls.credit_debit_value = p.ReadSingle();
                    new_cls.associated_starship_id = p.ReadInt32();
                    new_cls.associated_spaceport_id = p.ReadInt32();
                    new_cls.associated_route_id = p.ReadInt32();
                    new_cls.associated_cargo_type = (Constants.cargo_type)p.ReadInt32();
                    new_cls.associated_uservalue = p.ReadInt32();
                    new_cls.which_date = p.ReadInt32();
                    new_cls.which_day = p.ReadInt32();
                    new_cls.which_month = p.ReadInt32();
                    new_cls.which_year = p.ReadInt32();
                    existing_company.company_ledger.Add(new_cls);

                }
            }
            int history_size = p.ReadInt32();
            // History entries are keyed by month and year. The UI refresh below runs once per
            // received history entry, so a packet with no history never triggers it.
            for (int i = 0; i < history_size; i++) {
                int year = p.ReadInt32();
                int month = p.ReadInt32();
                int history_index = existing_company.FindHistoryIndexFromID(month, year);
                if (history_index != -1) {//found
                    Company.class_financial_history cfh = existing_company.financial_history[history_index];
                    cfh.cash_on_hand = p.ReadSingle();
                    cfh.net_worth = p.ReadSingle();
                    cfh.months_revenue = p.ReadSingle();
                    cfh.months_expenses = p.ReadSingle();
                    cfh.months_profits = p.ReadSingle();
                    cfh.outstanding_loan_balance = p.ReadSingle();
                    cfh.current_credit_rating = p.ReadSingle();
                } else {
                    Company.class_financial_history new_cfh = new Company.class_financial_history();
                    new_cfh.which_year = year;
                    new_cfh.which_month = month;
                    new_cfh.cash_on_hand = p.ReadSingle();
                    new_cfh.net_worth = p.ReadSingle();
                    new_cfh.months_revenue = p.ReadSingle();
                    new_cfh.months_expenses = p.ReadSingle();
                    new_cfh.months_profits = p.ReadSingle();
                    new_cfh.outstanding_loan_balance = p.ReadSingle();
                    new_cfh.current_credit_rating = p.ReadSingle();
                    existing_company.financial_history.Add(new_cfh);
                }
                Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.RemoteClientAfterCompanyUpdateUpdateUI(company_id);
            }
        } else {
            // A new company is a bare GameObject with a Company component, placed under the
            // company manager and filled from the same layout.
            GameObject new_company_holder = new GameObject();
            Company new_company_actual = new_company_holder.AddComponent<Company>();
            new_company_holder.transform.parent = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.gameObject.transform;
            new_company_actual.company_id = company_id;
            new_company_actual.controller_type = (Constants.ControllerType)p.ReadInt32();
            new_company_actual.company_name = p.ReadString();
            new_company_holder.name = new_company_actual.company_name + "_gameobject";
            new_company_actual.difficulty = (Constants.Difficulty)p.ReadInt32();
            string playerColor = p.ReadString();
            Color compColor;
            ColorUtility.TryParseHtmlString("#" + playerColor, out compColor);
            new_company_actual.company_color = compColor;
            new_company_actual.company_owner_steam_id = (CSteamID)p.ReadUInt64();
            if (new_company_actual.company_owner_steam_id == SteamUser.GetSteamID()) {
                Globals.local_computer_company_id = company_id;
                new_company_actual.controller_type = Constants.ControllerType.controller_type_local_human;    //set us to human company
                Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.company_name_ui_text.text = new_company_actual.company_name;
                Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.company_name_ui_text.color = new_company_actual.company_color;
            } else if (new_company_actual.controller_type != Constants.ControllerType.controller_type_ai) {
                new_company_actual.controller_type = Constants.ControllerType.controller_type_remote_human; // set to remote human
            }
            new_company_actual.cash = p.ReadSingle();
            new_company_actual.credit_rating = p.ReadSingle();
            new_company_actual.is_archived = p.ReadBoolean();
            new_company_actual.is_eliminated = p.ReadBoolean();
            new_company_actual.in_danger_of_default = p.ReadBoolean();
            int total_loans = p.ReadInt32();
            for (int i = 0; i < total_loans; i++) {
                if (i < new_company_actual.loans.Count) {
                    new_company_actual.loans[i].loan_type = p.ReadInt32();
                    new_company_actual.loans[i].origination_id = p.ReadInt32();
                    new_company_actual.loans[i].loan_principle = p.ReadSingle();
                    new_company_actual.loans[i].loan_max_principle = p.ReadSingle();
                    new_company_actual.loans[i].loan_interest_rate = p.ReadSingle();
                    new_company_actual.loans[i].payment_months_remaining = p.ReadInt32();
                    new_company_actual.loans[i].can_be_called_early = p.ReadBoolean();
                } else {
                    Company.class_loans new_cls = new Company.class_loans();
                    new_cls.loan_type = p.ReadInt32();
                    new_cls.origination_id = p.ReadInt32();
                    new_cls.loan_principle = p.ReadSingle();
                    new_cls.loan_max_principle = p.ReadSingle();
                    new_cls.loan_interest_rate = p.ReadSingle();
                    new_cls.payment_months_remaining = p.ReadInt32();
                    new_cls.can_be_called_early = p.ReadBoolean();
                    new_company_actual.loans.Add(new_cls);
                }
            }
            int ledger_size = p.ReadInt32();
            for (int i = 0; i < ledger_size; i++) {
                int ledger_id = p.ReadInt32();
                int ledger_index = new_company_actual.FindLedgerIndexFromID(ledger_id);
                if (ledger_index != -1) {
                    Company.class_company_ledger cls = new_company_actual.company_ledger[ledger_index];
                    cls.entry_reason = (Constants.money_exchanged_reason)p.ReadInt32();
                    cls.credit_debit_value = p.ReadSingle();
                    cls.associated_starship_id = p.ReadInt32();
                    cls.associated_spaceport_id = p.ReadInt32();
                    cls.associated_route_id = p.ReadInt32();
                    cls.associated_cargo_type = (Constants.cargo_type)p.ReadInt32();
                    cls.associated_uservalue = p.ReadInt32();
                    cls.which_date = p.ReadInt32();
                    cls.which_day = p.ReadInt32();
                    cls.which_month = p.ReadInt32();
                    cls.which_year = p.ReadInt32();
                } else {
                    Company.class_company_ledger new_cls = new Company.class_company_ledger();
                    new_cls.ledger_entry_id = ledger_id;
                    new_cls.entry_reason = (Constants.money_exchanged_reason)p.ReadInt32();
                    new_cls.credit_debit_value = p.ReadSingle();
                    new_cls.associated_starship_id = p.ReadInt32();
                    new_cls.associated_spaceport_id = p.ReadInt32();
                    new_cls.associated_route_id = p.ReadInt32();
                    new_cls.associated_cargo_type = (Constants.cargo_type)p.ReadInt32();
                    new_cls.associated_uservalue = p.ReadInt32();
                    new_cls.which_date = p.ReadInt32();
                    new_cls.which_day = p.ReadInt32();
                    new_cls.which_month = p.ReadInt32();
                    new_cls.which_year = p.ReadInt32();
                    new_company_actual.company_ledger.Add(new_cls);

                }
            }
            int history_size = p.ReadInt32();
            for (int i = 0; i < history_size; i++) {
                int year = p.ReadInt32();
                int month = p.ReadInt32();
                int history_index = new_company_actual.FindHistoryIndexFromID(month, year);
                if (history_index != -1) {//found
                    Company.class_financial_history cfh = new_company_actual.financial_history[history_index];
                    cfh.cash_on_hand = p.ReadSingle();
                    cfh.net_worth = p.ReadSingle();
                    cfh.months_revenue = p.ReadSingle();
                    cfh.months_expenses = p.ReadSingle();
                    cfh.months_profits = p.ReadSingle();
                    cfh.outstanding_loan_balance = p.ReadSingle();
                    cfh.current_credit_rating = p.ReadSingle();
                } else {
                    Company.class_financial_history new_cfh = new Company.class_financial_history();
                    new_cfh.which_year = year;
                    new_cfh.which_month = month;
                    new_cfh.cash_on_hand = p.ReadSingle();
                    new_cfh.net_worth = p.ReadSingle();
                    new_cfh.months_revenue = p.ReadSingle();
                    new_cfh.months_expenses = p.ReadSingle();
                    new_cfh.months_profits = p.ReadSingle();
                    new_cfh.outstanding_loan_balance = p.ReadSingle();
                    new_cfh.current_credit_rating = p.ReadSingle();
                    new_company_actual.financial_history.Add(new_cfh);
                }
            }
            // The company is appended to companies only after every field has been read, so a read
            // that throws part way leaves it out of the list, although its GameObject already
            // exists. Lookups that index companies by company id, as the ship and gate colouring
            // do, rely on companies being added in id order.
            Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies.Add(new_company_actual);
        }
    }
    /// <summary>
    /// Creates or refreshes a flight route. An unknown id gets a new class_flights inserted at list
    /// position flight_id and is then looked up again. Assigned ships and stops are both matched by
    /// position. Each stop reads as many ticket prices, pickup rules and delivery rules as its
    /// local arrays hold, so those lengths must match the sender's. update_flight_paths is raised
    /// at the end.
    /// </summary>
    void RecieveFlightUpdate(BinaryReader p) {
        Flight_Manager.class_flights temp_flight = null;
        int flight_id = p.ReadInt32();
        int actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.FindFlightIndexFromID(flight_id);
        if (actual_index == -1) {//if not found it is a new route to be spawned in
            Debug.Log("Flight update for unkown flight, creating flight id " + flight_id);
            temp_flight = new Flight_Manager.class_flights();
            temp_flight.flight_id = flight_id;
            Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights.Insert(flight_id, temp_flight);
            actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.FindFlightIndexFromID(flight_id);
        }
        temp_flight = Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.flights[actual_index];
        temp_flight.owning_company_id = p.ReadInt32();
        temp_flight.company_flight_id = p.ReadInt32();
        temp_flight.flight_name = p.ReadString();
        int size = p.ReadInt32();
        for (int i = 0; i < size; i++) {
            if (i < temp_flight.ships_assigned_to_this_flight.Count) {
                temp_flight.ships_assigned_to_this_flight[i] = p.ReadInt32();
            } else {
                temp_flight.ships_assigned_to_this_flight.Add(p.ReadInt32());
            }
        }
        int planet_stops = p.ReadInt32();
        for (int i = 0; i < planet_stops; i++) {
            if (i < temp_flight.planetoid_stops_for_this_flight.Count) {
                Flight_Manager.class_flight_stops this_flight_stop = temp_flight.planetoid_stops_for_this_flight[i];
                this_flight_stop.which_planetoid_id = p.ReadInt32();
                this_flight_stop.which_starport_id = p.ReadInt32();
                for (int z = 0; z < this_flight_stop.slot_ticket_prices_for_this_destination.Length; z++) {
                    this_flight_stop.slot_ticket_prices_for_this_destination[z] = p.ReadSingle();
                }
                this_flight_stop.stop_status = (Constants.route_stop_status)p.ReadInt32();
                for (int z = 0; z < this_flight_stop.cargo_pickup_rules.Length; z++) {
                    this_flight_stop.cargo_pickup_rules[z] = (Constants.cargo_pickup_rules)p.ReadInt32();
                }
                for (int z = 0; z < this_flight_stop.cargo_delivery_rules.Length; z++) {
                    this_flight_stop.cargo_delivery_rules[z] = (Constants.cargo_delivery_rules)p.ReadInt32();
                }
            } else {
                Flight_Manager.class_flight_stops new_flight_stop = new Flight_Manager.class_flight_stops();
                new_flight_stop.which_planetoid_id = p.ReadInt32();
                new_flight_stop.which_starport_id = p.ReadInt32();
                for (int z = 0; z < new_flight_stop.slot_ticket_prices_for_this_destination.Length; z++) {
                    new_flight_stop.slot_ticket_prices_for_this_destination[z] = p.ReadSingle();
                }
                new_flight_stop.stop_status = (Constants.route_stop_status)p.ReadInt32();
                for (int z = 0; z < new_flight_stop.cargo_pickup_rules.Length; z++) {
                    new_flight_stop.cargo_pickup_rules[z] = (Constants.cargo_pickup_rules)p.ReadInt32();
                }
                for (int z = 0; z < new_flight_stop.cargo_delivery_rules.Length; z++) {
                    new_flight_stop.cargo_delivery_rules[z] = (Constants.cargo_delivery_rules)p.ReadInt32();
                }
                temp_flight.planetoid_stops_for_this_flight.Add(new_flight_stop);
            }
        }
        Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.update_flight_paths = true;
    }
    /// <summary>
    /// Creates or refreshes a starship. An unknown id instantiates the prefab for the sent type,
    /// appends it to starships under the manager's transform and looks it up again. After the
    /// fields are read, the method refreshes hidden status, the manage-ship panel, the owner's
    /// ships window, the repair wrench and the pirate icon.
    /// </summary>
    void RecieveShipUpdate(BinaryReader p) {
        int actual_index;
        int starship_id;
        starship_id = p.ReadInt32();
        int starship_type = p.ReadInt32();
        actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.FindStarshipIndexFromID(starship_id);
        if (actual_index == -1) {
            Debug.Log("Ship update for unkown ship, creating ship id " + starship_id);
            GameObject new_ship_type_object = Instantiate(Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[starship_type].starship_type_prefab);
            Starship new_ship_object = new_ship_type_object.GetComponent<Starship>();
            //Links
            new_ship_object.celestial_object_manager_link = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link;
            new_ship_object.spaceship_id = starship_id;
            new_ship_object.spaceship_type = starship_type;
            // Appended rather than inserted at its id, unlike flights and planets. It also joins
            // the list before any of its fields are read.
            Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships.Add(new_ship_object);
            new_ship_type_object.transform.parent = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.gameObject.transform;
            // not attaching locating or destnation  as no path planet to use 
            actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.FindStarshipIndexFromID(starship_id);
        }
        Starship temp_starship = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[actual_index];
        temp_starship.is_archived = p.ReadBoolean();

        // The pose is applied straight to the transform as a snapshot. In game_mode 3, UpdateShip
        // rewrites the transform from actual_* on the next frame, so the lasting motion comes from
        // RecieveShipPositionUpdate samples.
        float ship_position_x = p.ReadSingle();
        float ship_position_y = p.ReadSingle();
        float ship_position_z = p.ReadSingle();
        float ship_euler_rotation_x = p.ReadSingle();
        float ship_euler_rotation_y = p.ReadSingle();
        float ship_euler_rotation_z = p.ReadSingle();
        (temp_starship).gameObject.transform.position = new Vector3(ship_position_x, ship_position_y, ship_position_z);
        (temp_starship).gameObject.transform.eulerAngles = new Vector3(ship_euler_rotation_x, ship_euler_rotation_y, ship_euler_rotation_z);
        temp_starship.spaceship_name = p.ReadString();
        temp_starship.name = temp_starship.spaceship_name;
        temp_starship.owning_company = p.ReadInt32();
        // The company colour is fetched with owning_company as list position, so that company must
        // already be present in companies at that index.
        temp_starship.starship_icon_object.GetComponent<SpriteRenderer>().color = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[temp_starship.owning_company].company_color;
        temp_starship.wrench_icon.GetComponent<SpriteRenderer>().color = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[temp_starship.owning_company].company_color;
        temp_starship.flight_assigned_to = p.ReadInt32();
        temp_starship.current_stop_index_in_flight = p.ReadInt32();//index in flight plan to  delivery stop
        temp_starship.current_origin_planetoid = p.ReadInt32();//as read on map, not the actual location as starship likely in route away from the value
        temp_starship.current_destination_planetoid = p.ReadInt32();//as read on map, not the actual location as starship likely in route at   the value
        temp_starship.delivered_date = p.ReadInt32();
        temp_starship.disrepair_percentage = p.ReadSingle();// as disrepair's 100% sets the ship as disabled
        temp_starship.deterioration_percentage = p.ReadSingle();
        temp_starship.ship_status = (Constants.ShipStatus)p.ReadInt32();
        temp_starship.unavailable_planetoid_id_location = p.ReadInt32();
        temp_starship.unavailable_completion_date = p.ReadInt32();
        float starship_local_scale_base_x = p.ReadSingle();
        float starship_local_scale_base_y = p.ReadSingle();
        float starship_local_scale_base_z = p.ReadSingle();
        temp_starship.starship_local_scale_base = new Vector3(starship_local_scale_base_x, starship_local_scale_base_y, starship_local_scale_base_z);
        temp_starship.starship_scaled_up_for_interstellar_travel = p.ReadBoolean();
        temp_starship.visibility_flag = (Starship.starship_visible_flags)p.ReadInt32();

        // Four cargo slot groups and then three seating groups follow. Each is a capacity int
        // followed by an array whose length ReadElementCount bounds at 4 bytes per entry. Every
        // array is replaced, not resized.
        temp_starship.cargo_slot_type_1_size = p.ReadInt32();
        int type_1_slot_size = ReadElementCount(p, sizeof(int));
        temp_starship.slot_type_1_containing = new Constants.cargo_type[type_1_slot_size];
        for (int i = 0; i < temp_starship.slot_type_1_containing.Length; i++) {
            temp_starship.slot_type_1_containing[i] = (Constants.cargo_type)p.ReadInt32();
        }
        temp_starship.cargo_slot_type_2_size = p.ReadInt32();
        int type_2_slot_size = ReadElementCount(p, sizeof(int));
        temp_starship.slot_type_2_containing = new Constants.cargo_type[type_2_slot_size];
        for (int i = 0; i < temp_starship.slot_type_2_containing.Length; i++) {
            temp_starship.slot_type_2_containing[i] = (Constants.cargo_type)p.ReadInt32();
        }
        temp_starship.cargo_slot_type_3_size = p.ReadInt32();
        int type_3_slot_size = ReadElementCount(p, sizeof(int));
        temp_starship.slot_type_3_containing = new Constants.cargo_type[type_3_slot_size];
        for (int i = 0; i < temp_starship.slot_type_3_containing.Length; i++) {
            temp_starship.slot_type_3_containing[i] = (Constants.cargo_type)p.ReadInt32();
        }
        temp_starship.cargo_slot_type_4_size = p.ReadInt32();
        int type_4_slot_size = ReadElementCount(p, sizeof(int));
        temp_starship.slot_type_4_containing = new Constants.cargo_type[type_4_slot_size];
        for (int i = 0; i < temp_starship.slot_type_4_containing.Length; i++) {
            temp_starship.slot_type_4_containing[i] = (Constants.cargo_type)p.ReadInt32();
        }
        temp_starship.seating_slot_type_5_size = p.ReadInt32();
        int seating_5_slot_size = ReadElementCount(p, sizeof(int));
        temp_starship.slot_type_5_passengers = new int[seating_5_slot_size];
        for (int i = 0; i < temp_starship.slot_type_5_passengers.Length; i++) {
            temp_starship.slot_type_5_passengers[i] = p.ReadInt32();
        }
        temp_starship.seating_slot_type_6_size = p.ReadInt32();
        int seating_6_slot_size = ReadElementCount(p, sizeof(int));
        temp_starship.slot_type_6_passengers = new int[seating_6_slot_size];
        for (int i = 0; i < temp_starship.slot_type_6_passengers.Length; i++) {
            temp_starship.slot_type_6_passengers[i] = p.ReadInt32();
        }
        temp_starship.seating_slot_type_7_size = p.ReadInt32();
        int seating_7_slot_size = ReadElementCount(p, sizeof(int));
        temp_starship.slot_type_7_passengers = new int[seating_7_slot_size];
        for (int i = 0; i < temp_starship.slot_type_7_passengers.Length; i++) {
            temp_starship.slot_type_7_passengers[i] = p.ReadInt32();
        }
        temp_starship.seating_type_5_service_cost = p.ReadSingle();
        temp_starship.seating_type_6_service_cost = p.ReadSingle();
        temp_starship.seating_type_7_service_cost = p.ReadSingle();
        float departing_location_x = p.ReadSingle();
        float departing_location_y = p.ReadSingle();
        float departing_location_z = p.ReadSingle();
        temp_starship.departing_location = new Vector3(departing_location_x, departing_location_y, departing_location_z);
        temp_starship.most_recent_departing_or_arriving_day = p.ReadInt32();
        temp_starship.days_of_acceleration = p.ReadInt32();
        temp_starship.fuel_used_this_trip = p.ReadSingle();
        temp_starship.interstellar_fuel_used_this_trip = p.ReadSingle();
        temp_starship.is_orbiting = p.ReadBoolean();
        temp_starship.inside_which_star_system = p.ReadInt32();//to cut back on calculations on the star map
        temp_starship.moving_starship_script_link.base_move_rate = p.ReadSingle();
        temp_starship.moving_starship_script_link.acceleration_completed = p.ReadSingle();
        float current_destination_position_x = p.ReadSingle();
        float current_destination_position_y = p.ReadSingle();
        float current_destination_position_z = p.ReadSingle();
        temp_starship.moving_starship_script_link.current_destination_position = new Vector3(current_destination_position_x, current_destination_position_y, current_destination_position_z);
        temp_starship.moving_starship_script_link.intercept_speed = p.ReadSingle();
        temp_starship.moving_starship_script_link.intercept_time = p.ReadSingle();
        // The active state comes straight from the packet and is set before the hidden-status
        // evaluation runs.
        temp_starship.gameObject.SetActive(p.ReadBoolean());
        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.EvaluateShipHiddenStatus(starship_id);
        Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.UpdateManageShipPanel(starship_id);
        // The owned-ships list is rebuilt only when the ship belongs to the local company and the
        // ships window is open.
        if ((Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[actual_index].owning_company == Globals.local_computer_company_id) && (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships_window_gameobject_link.activeSelf)) {
            Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships_window_gameobject_link.GetComponent<Ships_Window_Script>().PopulateOwnedShipsList(-5, false, false, false);
        }
        // The wrench icon shows only for a ship that is waiting for or undergoing repair in space
        // and is not archived.
        if (temp_starship.ship_status == Constants.ShipStatus.waiting_for_repair_ship || temp_starship.ship_status == Constants.ShipStatus.repairing_in_space) {
            if (!temp_starship.is_archived) {
                temp_starship.wrench_icon.SetActive(true);
            } else {
                temp_starship.wrench_icon.SetActive(false);
            }
        } else {
            temp_starship.wrench_icon.SetActive(false);
        }
        // The pirate icon follows the manager's current assault state for this ship rather than
        // any field in the packet.
        if (Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.IsThereAnActivePirateAssaultOnShip(temp_starship.spaceship_id)) {
            temp_starship.pirate_icon.SetActive(true);
        } else {
            temp_starship.pirate_icon.SetActive(false);
        }

    }

    /// <summary>
    /// Utility ships are addressed by position in active_utility_ships. An index below the count
    /// overwrites that entry's fields and copies its move rates and flight progress onto its
    /// UtilityShipScript. Any other index spawns a ship through SpawnUtilityShip from the values
    /// read.
    /// </summary>
    void RecieveUtilityShipUpdate(BinaryReader p) {
        int which_utility_ship = p.ReadInt32();
        if (which_utility_ship < Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.active_utility_ships.Count) {
            //update only
            Starship_Manager.class_active_utility_ships this_ship = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.active_utility_ships[which_utility_ship];
            this_ship.utility_ship_owning_company = p.ReadInt32();
            this_ship.utility_ship_type = (Constants.utility_ship_type)p.ReadInt32();
            this_ship.utility_ship_planetoid_target = p.ReadInt32();
            this_ship.utility_ship_starship_target = p.ReadInt32();
            this_ship.origin_planetoid_id = p.ReadInt32();
            this_ship.origin_surface_building_id = p.ReadInt32();
            this_ship.base_move_rate_interstellar = p.ReadSingle();
            this_ship.base_move_rate_intrasystem = p.ReadSingle();
            this_ship.utility_ship_location.x = p.ReadSingle();
            this_ship.utility_ship_location.y = p.ReadSingle();
            this_ship.utility_ship_location.z = p.ReadSingle();
            this_ship.interstellar_flight_process = (Starship.starship_interstellar_flight_progress)p.ReadInt32();
            this_ship.current_target_destination_location.x = p.ReadSingle();
            this_ship.current_target_destination_location.y = p.ReadSingle();
            this_ship.current_target_destination_location.z = p.ReadSingle();
            this_ship.utility_ship_gameobject.GetComponent<UtilityShipScript>().base_move_rate_interstellar = this_ship.base_move_rate_interstellar;
            this_ship.utility_ship_gameobject.GetComponent<UtilityShipScript>().base_move_rate_intrasystem = this_ship.base_move_rate_intrasystem;
            this_ship.utility_ship_gameobject.GetComponent<UtilityShipScript>().interstellar_flight_progress = this_ship.interstellar_flight_process;
        } else {
            int what_owning_company = p.ReadInt32();
            Constants.utility_ship_type what_type = (Constants.utility_ship_type)p.ReadInt32();
            int what_planetoid_target = p.ReadInt32();
            int what_starship_target = p.ReadInt32();
            int origin_planetoid_id = p.ReadInt32();
            int origin_surface_building_id = p.ReadInt32();
            float base_move_rate_interstellar = p.ReadSingle();
            float base_move_rate_intrasystem = p.ReadSingle();
            // C# evaluates constructor arguments left to right, so the three ReadSingle calls fill
            // x, y and z in wire order.
            Vector3 init_position = new Vector3(p.ReadSingle(), p.ReadSingle(), p.ReadSingle());
            Starship.starship_interstellar_flight_progress init_process = (Starship.starship_interstellar_flight_progress)p.ReadInt32();
            Vector3 current_target_destination_location = new Vector3(p.ReadSingle(), p.ReadSingle(), p.ReadSingle());
            Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.SpawnUtilityShip(what_owning_company, what_type, what_planetoid_target, what_starship_target, origin_planetoid_id, origin_surface_building_id, init_position, init_process);
        }

    }

    /// <summary>
    /// Same sample shift as for planets, but with all three rotation axes. Old takes the previous
    /// new, the packet becomes new, the arrival time is stamped, and actual_* and the transform
    /// restart at old. Unknown ids are ignored.
    /// </summary>
    void RecieveShipPositionUpdate(BinaryReader p) {
        int actual_index;
        int starship_id;
        starship_id = p.ReadInt32();
        actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.FindStarshipIndexFromID(starship_id);
        if (actual_index != -1) {

            Starship temp_starship = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[actual_index];
            temp_starship.old_sent_position_x = temp_starship.new_sent_position_x;
            temp_starship.old_sent_position_y = temp_starship.new_sent_position_y;
            temp_starship.old_sent_position_z = temp_starship.new_sent_position_z;
            temp_starship.old_sent_rotation_x = temp_starship.new_sent_rotation_x;
            temp_starship.old_sent_rotation_y = temp_starship.new_sent_rotation_y;
            temp_starship.old_sent_rotation_z = temp_starship.new_sent_rotation_z;

            temp_starship.new_sent_position_x = p.ReadSingle();
            temp_starship.new_sent_position_y = p.ReadSingle();
            temp_starship.new_sent_position_z = p.ReadSingle();
            temp_starship.new_sent_rotation_x = p.ReadSingle();
            temp_starship.new_sent_rotation_y = p.ReadSingle();
            temp_starship.new_sent_rotation_z = p.ReadSingle();

            // old_sent_time takes the previous arrival time before new_sent_time is stamped. The
            // gap between the two becomes the denominator in interpolation: arrivals at 1000 and
            // 1500 give a window of 500.
            temp_starship.old_sent_time = temp_starship.new_sent_time;
            temp_starship.new_sent_time = Globals.client_game_timer;

            temp_starship.actual_position_x = temp_starship.old_sent_position_x;
            temp_starship.actual_position_y = temp_starship.old_sent_position_y;
            temp_starship.actual_position_z = temp_starship.old_sent_position_z;
            temp_starship.actual_rotation_x = temp_starship.old_sent_rotation_x;
            temp_starship.actual_rotation_y = temp_starship.old_sent_rotation_y;
            temp_starship.actual_rotation_z = temp_starship.old_sent_rotation_z;

            // The transform restarts at the old sample, so each frame UpdateShip moves it from
            // there toward the new sample at the slope between them.
            temp_starship.transform.position = new Vector3(temp_starship.old_sent_position_x, temp_starship.old_sent_position_y, temp_starship.old_sent_position_z);
            temp_starship.transform.localEulerAngles = new Vector3(temp_starship.old_sent_rotation_x, temp_starship.old_sent_rotation_y, temp_starship.old_sent_rotation_z);
        }
    }

    /// <summary>
    /// Position sample for a utility ship addressed by list index. An index at or beyond the count
    /// is ignored and the body left unread.
    /// </summary>
    void RecieveUtilityShipPositionUpdate(BinaryReader p) {
        int which_utility_ship = p.ReadInt32();
        if (which_utility_ship < Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.active_utility_ships.Count) {
            UtilityShipScript the_ship = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.active_utility_ships[which_utility_ship].utility_ship_gameobject.GetComponent<UtilityShipScript>();
            the_ship.old_sent_position_x = the_ship.new_sent_position_x;
            the_ship.old_sent_position_y = the_ship.new_sent_position_y;
            the_ship.old_sent_position_z = the_ship.new_sent_position_z;
            the_ship.old_sent_rotation_x = the_ship.new_sent_rotation_x;
            the_ship.old_sent_rotation_y = the_ship.new_sent_rotation_y;
            the_ship.old_sent_rotation_z = the_ship.new_sent_rotation_z;

            the_ship.new_sent_position_x = p.ReadSingle();
            the_ship.new_sent_position_y = p.ReadSingle();
            the_ship.new_sent_position_z = p.ReadSingle();
            the_ship.new_sent_rotation_x = p.ReadSingle();
            the_ship.new_sent_rotation_y = p.ReadSingle();
            the_ship.new_sent_rotation_z = p.ReadSingle();

            the_ship.old_sent_time = the_ship.new_sent_time;
            the_ship.new_sent_time = Globals.client_game_timer;

            the_ship.actual_position_x = the_ship.old_sent_position_x;
            the_ship.actual_position_y = the_ship.old_sent_position_y;
            the_ship.actual_position_z = the_ship.old_sent_position_z;
            the_ship.actual_rotation_x = the_ship.old_sent_rotation_x;
            the_ship.actual_rotation_y = the_ship.old_sent_rotation_y;
            the_ship.actual_rotation_z = the_ship.old_sent_rotation_z;

            the_ship.transform.position = new Vector3(the_ship.old_sent_position_x, the_ship.old_sent_position_y, the_ship.old_sent_position_z);
            the_ship.transform.localEulerAngles = new Vector3(the_ship.old_sent_rotation_x, the_ship.old_sent_rotation_y, the_ship.old_sent_rotation_z);
        }
    }

    /// <summary>
    /// Passengers are matched by id. An unknown id is appended as a new class_passenger rather than
    /// inserted at its id.
    /// </summary>
    void RecievePassengerUpdate(BinaryReader p) {
        int actual_index;
        int passenger_id;
        passenger_id = p.ReadInt32();
        actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().passenger_manager_link.FindPassengerIndexFromID(passenger_id);
        if (actual_index != -1) {
            Passenger_Manager.class_passenger existing_passenger = Globals.simulation_master.GetComponent<Simulation_Master>().passenger_manager_link.passengers[actual_index];
            existing_passenger.passenger_is_active = p.ReadBoolean();
            existing_passenger.which_passenger_type = (Constants.passenger_type)p.ReadInt32();
            existing_passenger.home_planetoid_id = p.ReadInt32();
            existing_passenger.next_hop_planetoid_id = p.ReadInt32();
            existing_passenger.final_destination_planetoid_id = p.ReadInt32();
            existing_passenger.waiting_start_day = p.ReadInt32();
            existing_passenger.desired_luxury_level = p.ReadSingle();
            existing_passenger.willing_to_pay_limit = p.ReadSingle();
        } else {
            Passenger_Manager.class_passenger new_passenger = new Passenger_Manager.class_passenger();
            new_passenger.passenger_id = passenger_id;
            new_passenger.passenger_is_active = p.ReadBoolean();
            new_passenger.which_passenger_type = (Constants.passenger_type)p.ReadInt32();
            new_passenger.home_planetoid_id = p.ReadInt32();
            new_passenger.next_hop_planetoid_id = p.ReadInt32();
            new_passenger.final_destination_planetoid_id = p.ReadInt32();
            new_passenger.waiting_start_day = p.ReadInt32();
            new_passenger.desired_luxury_level = p.ReadSingle();
            new_passenger.willing_to_pay_limit = p.ReadSingle();
            Globals.simulation_master.GetComponent<Simulation_Master>().passenger_manager_link.passengers.Add(new_passenger);
        }
    }

    /// <summary>
    /// Creates or refreshes an AI keyed by its id, which is also used as the company id on
    /// creation. A known AI reads two ints after the id; a new one reads difficulty and motivation
    /// type. Both then read bases with their owned gates, actions with id lists, flights with cargo
    /// types, ships and route opportunities. For a known AI the lists are matched by position and
    /// grown, never shortened here.
    /// </summary>
    void RecieveAIUpdate(BinaryReader p) {
        int actual_index;
        int ai_id;
        ai_id = p.ReadInt32();
        actual_index = Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.FindAIIndexFromID(ai_id);
        if (actual_index != -1) {
            int company_id = p.ReadInt32();
            int difficulty = p.ReadInt32();
            AI existing_ai = Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.ai_list[actual_index];
            int bases_size = p.ReadInt32();
            for (int i = 0; i < bases_size; i++) {
                if (i < existing_ai.bases.Count) {
                    existing_ai.bases[i].spaceport_id = p.ReadInt32();
                    existing_ai.bases[i].planet_id = p.ReadInt32();
                    int gates_size = p.ReadInt32();
                    for (int j = 0; j < gates_size; j++) {
                        if (j < existing_ai.bases[i].gates_owned.Count) {
                            existing_ai.bases[i].gates_owned[j] = p.ReadInt32();
                        } else {
                            existing_ai.bases[i].gates_owned.Add(p.ReadInt32());
                        }
                    }
                } else {
                    int spaceport_id = p.ReadInt32();
                    int planet_id = p.ReadInt32();
                    AI.AI_Base loaded_base = new AI.AI_Base(spaceport_id, planet_id);
                    int gates_size = p.ReadInt32();
                    for (int j = 0; j < gates_size; j++) {
                        loaded_base.gates_owned.Add(p.ReadInt32());
                    }
                    existing_ai.bases.Add(loaded_base);
                }

            }
            int actions_size = p.ReadInt32();
            for (int i = 0; i < actions_size; i++) {
                if (i < existing_ai.actions.Count) {
                    existing_ai.actions[i].action_type = (AI.AI_Action_Type)p.ReadInt32();
                    int new_ids_size = p.ReadInt32();
                    for (int j = 0; j < new_ids_size; j++) {
                        if (j < existing_ai.actions[i].ids.Count) {
                            existing_ai.actions[i].ids[j] = p.ReadInt32();
                        } else {
                            existing_ai.actions[i].ids.Add(p.ReadInt32());
                        }
                    }
                } else {
                    AI.AI_Action_Type action_type = (AI.AI_Action_Type)p.ReadInt32();
                    AI.AI_Action new_action = new AI.AI_Action(action_type, new int[0]);
                    int new_ids_size = p.ReadInt32();
                    for (int j = 0; j < new_ids_size; j++) {
                        new_action.ids.Add(p.ReadInt32());
                    }
                    existing_ai.actions.Add(new_action);
                }
            }
            int flights_size = p.ReadInt32();
            for (int i = 0; i < flights_size; i++) {
                if (i < existing_ai.flights.Count) {
                    existing_ai.flights[i].flight_id = p.ReadInt32();
                    existing_ai.flights[i].origin_planet_id = p.ReadInt32();
                    existing_ai.flights[i].destination_planet_id = p.ReadInt32();
                    existing_ai.flights[i].score = p.ReadSingle();
                    existing_ai.flights[i].distance = p.ReadSingle();
                    int cargo_types_size = p.ReadInt32();
                    List<Constants.cargo_type> new_cargo_types = new List<Constants.cargo_type>();
                    for (int j = 0; j < cargo_types_size; j++) {
                        new_cargo_types.Add((Constants.cargo_type)p.ReadInt32());
                    }
                    existing_ai.flights[i].ai_cargo_types = new_cargo_types;
                    existing_ai.flights[i].profit = p.ReadSingle();
                    existing_ai.flights[i].ships_assigned_to_this_flight = p.ReadInt32();
                    existing_ai.flights[i].flight_changed_recently_cooldown = p.ReadInt32();
                } else {
                    int flight_id = p.ReadInt32();
                    int origin_planet_id = p.ReadInt32();
                    int destination_planet_id = p.ReadInt32();
                    float score = p.ReadSingle();
                    float distance = p.ReadSingle();
                    int cargo_types_size = p.ReadInt32();
                    List<Constants.cargo_type> new_cargo_types = new List<Constants.cargo_type>();
                    for (int j = 0; j < cargo_types_size; j++) {
                        new_cargo_types.Add((Constants.cargo_type)p.ReadInt32());
                    }
                    AI.AI_Flight new_flight = new AI.AI_Flight(flight_id, origin_planet_id, destination_planet_id, score, distance, new_cargo_types);
                    new_flight.profit = p.ReadSingle();
                    new_flight.ships_assigned_to_this_flight = p.ReadInt32();
                    new_flight.flight_changed_recently_cooldown = p.ReadInt32();
                    existing_ai.flights.Add(new_flight);
                }

            }
            int ships_size = p.ReadInt32();
            for (int i = 0; i < ships_size; i++) {
                if (i < existing_ai.ships.Count) {
                    existing_ai.ships[i].ship_id = p.ReadInt32();
                    int cargo_types_size = p.ReadInt32();
                    List<Constants.cargo_type> new_cargo_types = new List<Constants.cargo_type>();
                    for (int j = 0; j < cargo_types_size; j++) {
                        new_cargo_types.Add((Constants.cargo_type)p.ReadInt32());
                    }
                    existing_ai.ships[i].ai_cargo_types = new_cargo_types;
                    existing_ai.ships[i].flight_id = p.ReadInt32();
                } else {
                    int ship_id = p.ReadInt32();
                    int cargo_types_size = p.ReadInt32();
                    List<Constants.cargo_type> new_cargo_types = new List<Constants.cargo_type>();
                    for (int j = 0; j < cargo_types_size; j++) {
                        new_cargo_types.Add((Constants.cargo_type)p.ReadInt32());
                    }
                    AI.AI_Ship new_ship = new AI.AI_Ship(ship_id, new_cargo_types);
                    new_ship.flight_id = p.ReadInt32();
                    existing_ai.ships.Add(new_ship);
                }

            }
            int opportunities_size = p.ReadInt32();
            for (int i = 0; i < opportunities_size; i++) {
                if (i < existing_ai.opportunities.Count) {
                    existing_ai.opportunities[i].origin_planet_id = p.ReadInt32();
                    existing_ai.opportunities[i].destination_planet_id = p.ReadInt32();
                    existing_ai.opportunities[i].score = p.ReadSingle();
                    // A known opportunity reads as many scores as its local array holds, whereas a
                    // new one always reads exactly 12.
                    for (int j = 0; j < existing_ai.opportunities[i].scores.Length; j++) {
                        existing_ai.opportunities[i].scores[j] = p.ReadSingle();
                    }
                    existing_ai.opportunities[i].distance = p.ReadSingle();
                } else {
                    int origin_planet_id = p.ReadInt32();
                    int destination_planet_id = p.ReadInt32();
                    float score = p.ReadSingle();
                    float[] scores = new float[12];
                    for (int j = 0; j < scores.Length; j++) {
                        scores[j] = p.ReadSingle();
                    }
                    float distance = p.ReadSingle();
                    AI.AI_Opportunities_Score temp_opportunities = new AI.AI_Opportunities_Score(origin_planet_id, destination_planet_id, score, scores, distance);
                    existing_ai.opportunities.Add(temp_opportunities);
                }
            }
        } else {
            // The new AI component starts disabled, so Unity does not call its Update on this
            // client. Its name comes from companies indexed by the AI id.
            GameObject new_ai_holder = new GameObject();
            AI new_ai = new_ai_holder.AddComponent<AI>();
            new_ai.enabled = false;
            new_ai_holder.transform.parent = Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.transform;
            new_ai.company_id = ai_id;
            new_ai_holder.name = "AI " + Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[new_ai.company_id].name;
            new_ai.difficulty = (Constants.Difficulty)p.ReadInt32();
            new_ai.motivation_type = (AI_Manager.AI_Motivation_Type)p.ReadInt32();
            new_ai.ai_manager_link = Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link;
            // Added to ai_list before its bases and plans are read, so the list still holds it if
            // a later read throws.
            Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.ai_list.Add(new_ai);

            int bases_size = p.ReadInt32();
            for (int i = 0; i < bases_size; i++) {
                int spaceport_id = p.ReadInt32();
                int planet_id = p.ReadInt32();
                AI.AI_Base loaded_base = new AI.AI_Base(spaceport_id, planet_id);
                int gates_size = p.ReadInt32();
                for (int j = 0; j < gates_size; j++) {
                    loaded_base.gates_owned.Add(p.ReadInt32());
                }
                new_ai.bases.Add(loaded_base);
            }
            int actions_size = p.ReadInt32();
            for (int i = 0; i < actions_size; i++) {
                AI.AI_Action_Type action_type = (AI.AI_Action_Type)p.ReadInt32();
                AI.AI_Action new_action = new AI.AI_Action(action_type, new int[0]);
                int new_ids_size = p.ReadInt32();
                for (int j = 0; j < new_ids_size; j++) {
                    new_action.ids.Add(p.ReadInt32());
                }
                new_ai.actions.Add(new_action);
            }
            int flights_size = p.ReadInt32();
            for (int i = 0; i < flights_size; i++) {
                int flight_id = p.ReadInt32();
                int origin_planet_id = p.ReadInt32();
                int destination_planet_id = p.ReadInt32();
                float score = p.ReadSingle();
                float distance = p.ReadSingle();
                int cargo_types_size = p.ReadInt32();
                List<Constants.cargo_type> new_cargo_types = new List<Constants.cargo_type>();
                for (int j = 0; j < cargo_types_size; j++) {
                    new_cargo_types.Add((Constants.cargo_type)p.ReadInt32());
                }
                AI.AI_Flight new_flight = new AI.AI_Flight(flight_id, origin_planet_id, destination_planet_id, score, distance, new_cargo_types);
                new_flight.profit = p.ReadSingle();
                new_flight.ships_assigned_to_this_flight = p.ReadInt32();
                new_flight.flight_changed_recently_cooldown = p.ReadInt32();
                new_ai.flights.Add(new_flight);
            }
            int ships_size = p.ReadInt32();
            for (int i = 0; i < ships_size; i++) {
                int ship_id = p.ReadInt32();
                int cargo_types_size = p.ReadInt32();
                List<Constants.cargo_type> new_cargo_types = new List<Constants.cargo_type>();
                for (int j = 0; j < cargo_types_size; j++) {
                    new_cargo_types.Add((Constants.cargo_type)p.ReadInt32());
                }
                AI.AI_Ship new_ship = new AI.AI_Ship(ship_id, new_cargo_types);
                new_ship.flight_id = p.ReadInt32();
                new_ai.ships.Add(new_ship);
            }
            int opportunities_size = p.ReadInt32();
            for (int i = 0; i < opportunities_size; i++) {
                int origin_planet_id = p.ReadInt32();
                int destination_planet_id = p.ReadInt32();
                float score = p.ReadSingle();
                float[] scores = new float[12];
                for (int j = 0; j < scores.Length; j++) {
                    scores[j] = p.ReadSingle();
                }
                float distance = p.ReadSingle();
                AI.AI_Opportunities_Score temp_opportunities = new AI.AI_Opportunities_Score(origin_planet_id, destination_planet_id, score, scores, distance);
                new_ai.opportunities.Add(temp_opportunities);
            }


        }
    }

    /// <summary>
    /// Removes a departed player. The layout is an int entity id, then the player's Steam id. If
    /// the entity is found, it is taken out of SteamEntityManager's list and destroyed. The P2P
    /// session with that Steam id is closed either way.
    /// </summary>
    void HandleGameEntityDisconnect(BinaryReader p) {
        int entity_id = p.ReadInt32();
        CSteamID steamidremote = (CSteamID)p.ReadUInt64();
        int actual_entity = GetComponent<SteamEntityManager>().FindEntityInEntityList(entity_id);
        if (actual_entity != -1) {
            GameObject disconnecting = GetComponent<SteamEntityManager>().entity_list[actual_entity];
            // Removed from the list before Destroy, so FindEntityInEntityList stops returning it
            // at once, even though Unity finishes the destruction at the end of the frame.
            GetComponent<SteamEntityManager>().entity_list.Remove(disconnecting);
            Destroy(disconnecting);
        }
        SteamNetworking.CloseP2PSessionWithUser(steamidremote);
    }
    /// <summary>
    /// Fills the new-game company setup for all MAX_NUMBER_OF_COMPANIES slots, then reads the
    /// player difficulty, starting cash and starting loan. Any human slot is marked local when its
    /// owner is this Steam user and remote otherwise. A slot colour equal to an entry of
    /// possible_colors marks that entry unavailable.
    /// </summary>
    void RecieveCompanyData(BinaryReader p) {
        for (int i = 0; i < Constants.MAX_NUMBER_OF_COMPANIES; i++) {
            Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].controller_type = (Constants.ControllerType)p.ReadInt32();
            Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].company_name = p.ReadString();
            Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].difficulty = (Constants.Difficulty)p.ReadInt32();
            string playerColor = p.ReadString();
            Color compColor;
            ColorUtility.TryParseHtmlString("#" + playerColor, out compColor);
            Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].company_color = compColor;
            Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].owner = (CSteamID)p.ReadUInt64();
            if (Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_local_human || Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_remote_human) {
                if (Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].owner == SteamUser.GetSteamID()) {
                    Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].controller_type = Constants.ControllerType.controller_type_local_human;
                } else {
                    Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].controller_type = Constants.ControllerType.controller_type_remote_human;
                }
            }
            for (int j = 0; j < Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.possible_colors.Length; j++) {
                if (Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.companies_to_setup[i].company_color == Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.possible_colors[j]) {
                    Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.available_colors[j] = false;
                }
            }
        }
        Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.player_difficulty = (Constants.Difficulty)p.ReadInt32();
        Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.humans_starting_cash = p.ReadSingle();
        Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.humans_starting_loan = p.ReadSingle();
        // Company setup runs only after every slot and the starting values have been filled from
        // the packet.
        Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.NewGameSetupCompanies();

    }


    /// <summary>
    /// Stores the received game state; nothing else in this class reacts to it.
    /// </summary>
    public void NotifyClientOfGameStateChangeRecievePacket(BinaryReader p) {
        game_state = (Constants.GameState)p.ReadInt32();
    }
    /// <summary>
    /// Interpolates every starship. The foreach requires that no starship is added or removed
    /// during the pass, and UpdateShip does neither.
    /// </summary>
    void UpdateShips() {
        foreach (Starship ship in Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships) {
            UpdateShip(ship);
        }
    }

    /// <summary>
    /// Moves a ship's six actual_* values one frame toward its latest sample and writes them to the
    /// world position and Euler angles.
    /// </summary>
    void UpdateShip(Starship ship) {
        // Positions pass false and move linearly; the rotations below pass true so that they turn
        // the short way round.
        ship.actual_position_x = interpolation(ship.new_sent_position_x, ship.old_sent_position_x, ship.actual_position_x, ship.new_sent_time, ship.old_sent_time, false);
        ship.actual_position_y = interpolation(ship.new_sent_position_y, ship.old_sent_position_y, ship.actual_position_y, ship.new_sent_time, ship.old_sent_time, false);
        ship.actual_position_z = interpolation(ship.new_sent_position_z, ship.old_sent_position_z, ship.actual_position_z, ship.new_sent_time, ship.old_sent_time, false);
        ship.actual_rotation_x = interpolation(ship.new_sent_rotation_x, ship.old_sent_rotation_x, ship.actual_rotation_x, ship.new_sent_time, ship.old_sent_time, true);
        ship.actual_rotation_y = interpolation(ship.new_sent_rotation_y, ship.old_sent_rotation_y, ship.actual_rotation_y, ship.new_sent_time, ship.old_sent_time, true);
        ship.actual_rotation_z = interpolation(ship.new_sent_rotation_z, ship.old_sent_rotation_z, ship.actual_rotation_z, ship.new_sent_time, ship.old_sent_time, true);
        ship.transform.position = new Vector3(ship.actual_position_x, ship.actual_position_y, ship.actual_position_z);
        ship.transform.eulerAngles = new Vector3(ship.actual_rotation_x, ship.actual_rotation_y, ship.actual_rotation_z);
    }
    /// <summary>
    /// Only planets that host a spaceport are moved here, found by indexing celestial_objects with
    /// planetoid_id_of_host. These are the planets whose F3DPlanet the spaceport handlers disable;
    /// other planets are not touched by this pass.
    /// </summary>
    void UpdatePlanets() {
        foreach (Spaceport planets in Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports) {
            UpdatePlanet(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planets.planetoid_id_of_host].GetComponent<Planetoid>());
        }
    }
    /// <summary>
    /// Planets carry only a Y rotation sample, so their X and Z Euler angles are written as 0.
    /// </summary>
    void UpdatePlanet(Planetoid planet) {
        planet.actual_position_x = interpolation(planet.new_sent_position_x, planet.old_sent_position_x, planet.actual_position_x, planet.new_sent_time, planet.old_sent_time, false);
        planet.actual_position_y = interpolation(planet.new_sent_position_y, planet.old_sent_position_y, planet.actual_position_y, planet.new_sent_time, planet.old_sent_time, false);
        planet.actual_position_z = interpolation(planet.new_sent_position_z, planet.old_sent_position_z, planet.actual_position_z, planet.new_sent_time, planet.old_sent_time, false);
        planet.actual_rotation_y = interpolation(planet.new_sent_rotation_y, planet.old_sent_rotation_y, planet.actual_rotation_y, planet.new_sent_time, planet.old_sent_time, true);

        planet.transform.position = new Vector3(planet.actual_position_x, planet.actual_position_y, planet.actual_position_z);
        planet.transform.eulerAngles = new Vector3(0, planet.actual_rotation_y, 0);
    }
    /// <summary>
    /// The same per-frame pass for utility ships, run through each entry's UtilityShipScript.
    /// </summary>
    void UpdateUtilityShips() {
        foreach (Starship_Manager.class_active_utility_ships ship in Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.active_utility_ships) {
            UpdateUtilityShip(ship.utility_ship_gameobject.GetComponent<UtilityShipScript>());
        }
    }

    void UpdateUtilityShip(UtilityShipScript ship) {
        ship.actual_position_x = interpolation(ship.new_sent_position_x, ship.old_sent_position_x, ship.actual_position_x, ship.new_sent_time, ship.old_sent_time, false);
        ship.actual_position_y = interpolation(ship.new_sent_position_y, ship.old_sent_position_y, ship.actual_position_y, ship.new_sent_time, ship.old_sent_time, false);
        ship.actual_position_z = interpolation(ship.new_sent_position_z, ship.old_sent_position_z, ship.actual_position_z, ship.new_sent_time, ship.old_sent_time, false);
        ship.actual_rotation_x = interpolation(ship.new_sent_rotation_x, ship.old_sent_rotation_x, ship.actual_rotation_x, ship.new_sent_time, ship.old_sent_time, true);
        ship.actual_rotation_y = interpolation(ship.new_sent_rotation_y, ship.old_sent_rotation_y, ship.actual_rotation_y, ship.new_sent_time, ship.old_sent_time, true);
        ship.actual_rotation_z = interpolation(ship.new_sent_rotation_z, ship.old_sent_rotation_z, ship.actual_rotation_z, ship.new_sent_time, ship.old_sent_time, true);
        ship.transform.position = new Vector3(ship.actual_position_x, ship.actual_position_y, ship.actual_position_z);
        ship.transform.eulerAngles = new Vector3(ship.actual_rotation_x, ship.actual_rotation_y, ship.actual_rotation_z);
    }

    /// <summary>
    /// Advances actual_value along the slope between two samples and stops it where it would cross
    /// the target. m = (new - old) / (newTime - oldTime), and the step is m times unscaledDeltaTime
    /// in milliseconds. A sample of 0 at time 1000 and 10 at time 1500 give m = 0.02, so a 16 ms
    /// frame adds 0.32.
    /// </summary>
    float interpolation(float new_sent_value, float old_sent_value, float actual_value, float new_sent_time, float old_sent_time, bool rotation) {
        //calculate the rate of change, rate of change= (y1-yo)/(x1-x0)
        float m;//the new value, m is the slope or rate of change
        float numerator = new_sent_value - old_sent_value;// (y1-y0)
        float denominator = new_sent_time - old_sent_time;// x1-x0
        float delta_time = Time.unscaledDeltaTime * 1000f;//conversion into the same timescale as the packets
        // Rotations take the short way. With old 350 and new 10 the gap exceeds 120, so old
        // becomes -10 and the numerator is 20 instead of -340. With old 10 and new 350, old
        // becomes 370 and the numerator is -20. Only the numerator uses the adjusted old value.
        if (rotation) {//if rotation and the value suggests a long way around, do other way
            if (old_sent_value - new_sent_value > 120f) {
                old_sent_value -= 360f;
            }
            if (new_sent_value - old_sent_value > 120f) {
                old_sent_value += 360f;
            }
            numerator = new_sent_value - old_sent_value;
        }
        // Equal arrival times, including two samples stamped in the same frame, give a zero
        // denominator, and the value jumps straight to the new sample.
        if (denominator != 0) {
            if (numerator != 0) {
                m = (numerator / denominator);
            } else {
                m = 0;
            }
            // A step is kept unless it crosses the target. From below, it must stay under new +
            // 0.000001; from at or above, it must stay at or above new - 0.000001. At 9.9 with a
            // step of 0.32 the value would pass 10, so it becomes 10. Once at 10, a further
            // positive step is kept, so the value keeps moving along m until the next sample
            // changes it.
            if (((actual_value + (m * delta_time)) >= new_sent_value - (0.000001f) && actual_value >= new_sent_value) || ((actual_value + (m * delta_time)) < new_sent_value + (0.000001f) && actual_value < new_sent_value)) {// if increasing but not too much, or decreasing but not too much
                actual_value = actual_value + (m * delta_time);
            } else {
                actual_value = new_sent_value;
            }
        } else {
            actual_value = new_sent_value;
        }

        return actual_value;
    }
}
