/*
 * Each frame, drains queued Steam P2P packets and hands each one, wrapped in a BinaryReader, to
 * the client or server script on the same object. It then refreshes the shared millisecond timer
 * in Globals and, about every 333 ms, has the local player send its position. Host-side reading
 * happens only while SteamServerScript is enabled. Sends choose reliable or unreliable no-delay
 * delivery, through either the client or the game-server interface.
 */
using Steamworks;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SteamNetworkingScript : MonoBehaviour
{
    void Start()
    {
        // Publishes this GameObject in Globals, where other scripts can look it up.
        Globals.networking_manager_ego = gameObject;
    }

    void Update()
    {
        // Check for new P2P packets.
        if (gameObject.GetComponent<SteamServerScript>().enabled)
        {   // We are the host.
            // A host reads client packets from channel 1 before its own client packets in the same
            // frame.
            ReadP2PPacketFromClient();
        }
        ReadP2PPacketFromServer();
        // Update the global game timer.
        UpdateClientGameTimer();
        // Send updated position of local player, 3x a second.
        if (Globals.client_game_timer > Globals.next_send_timer)
        {
            // Example: at a timer of 10000 ms the next send is allowed once the timer passes
            // 10333, giving roughly three sends per second.
            Globals.next_send_timer = Globals.client_game_timer + 333;
            // Unity object comparison makes this false for a null or destroyed player.
            if (Globals.local_player)
            {   // Preventing fuckups.
                Globals.local_player.GetComponent<SteamEntity>().SendUpdatedPosition();
            }
        }
    }

    public void UpdateClientGameTimer()
    {
        int current_timer;
        // Unscaled time keeps counting when Time.timeScale changes; 12.3456 s becomes 12345 ms.
        current_timer = (int)(Time.unscaledTime * 1000.0f);
        // Keeping the old value first lets the two globals differ by one frame's elapsed
        // milliseconds.
        Globals.client_previous_game_timer_actual = Globals.client_game_timer;
        Globals.client_game_timer = current_timer;
    }

    public void SendP2PPacket(byte[] bytes, CSteamID SteamID, int channel, bool reliable)
    {
        if (reliable)
        {
            SteamNetworking.SendP2PPacket(SteamID, bytes, (uint)bytes.Length, EP2PSend.k_EP2PSendReliable, channel);
        }
        else
        {
            SteamNetworking.SendP2PPacket(SteamID, bytes, (uint)bytes.Length, EP2PSend.k_EP2PSendUnreliableNoDelay, channel);
        }
    }

    /// <summary>
    /// Uses the game-server interface, so the host addresses a client from its server identity.
    /// </summary>
    public void SendP2PPacketToClient(byte[] bytes, CSteamID SteamID, int channel, bool reliable)
    {
        if (reliable)
        {
            SteamGameServerNetworking.SendP2PPacket(SteamID, bytes, (uint)bytes.Length, EP2PSend.k_EP2PSendReliable, channel);
        }
        else
        {
            SteamGameServerNetworking.SendP2PPacket(SteamID, bytes, (uint)bytes.Length, EP2PSend.k_EP2PSendUnreliableNoDelay, channel);
        }
    }

    private void ReadP2PPacketFromServer()
    {
        // Loop while there is still data.
        uint dwSize;
        // While the multiplayer scene is loaded, reading stops and packets remain queued in Steam.
        while (SteamNetworking.IsP2PPacketAvailable(out dwSize, 0) && !SceneManager.GetSceneByBuildIndex(Constants.MULTIPLAYER_SCENE_INDEX).isLoaded)
        {   // We have P2P packets, and we are now in space.
            var data = new Byte[dwSize];
            uint length;
            CSteamID ID;
            SteamNetworking.ReadP2PPacket(data, dwSize, out length, out ID, 0);
            using (var ms = new MemoryStream(data))
            using (var reader = new BinaryReader(ms))
            {
                // Each packet gets a fresh reader starting at byte zero, with ID identifying the
                // sender.
                gameObject.GetComponent<SteamClientScript>().ReadP2PPacket(reader, ID);
            }
        }
    }

    private void ReadP2PPacketFromClient()
    {
        // Loop while there is still data.
        uint dwSize;
        // Unlike the client loop, this one reads no matter which scenes are loaded.
        while (SteamGameServerNetworking.IsP2PPacketAvailable(out dwSize, 1))
        {   // We have P2P packets.
            var data = new Byte[dwSize];
            uint length;
            CSteamID ID;
            SteamGameServerNetworking.ReadP2PPacket(data, dwSize, out length, out ID, 1);
            using (var ms = new MemoryStream(data))
            using (var reader = new BinaryReader(ms))
            {
                gameObject.GetComponent<SteamServerScript>().ReadP2PPacket(reader, ID);
            }
        }
    }
}
