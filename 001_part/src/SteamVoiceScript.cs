/*
 * Records the microphone through Steam while push-to-talk is held, or all the time when
 * push-to-talk is off. On each frame while recording, any compressed voice is sent as a packet
 * with a 16-byte header, either through SteamClientScript or straight to each lobby player.
 */
using UnityEngine;
using System;
using System.IO;
using Steamworks;

public class SteamVoiceScript : MonoBehaviour
{

    /// <summary>
    /// Set by StartVoiceRecording and cleared by StopVoiceRecording; Update checks it so that each
    /// call happens once per press rather than on every frame.
    /// </summary>
    public bool talking;

    public bool push_to_talk = true;
    public KeyCode push_to_talk_key = KeyCode.Space;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Both key checks are skipped while Globals.typing is set, so typing neither starts nor
        // stops recording.
        if (Input.GetKey(push_to_talk_key) && Globals.typing == false && (talking == false && push_to_talk == true))
        {
            StartVoiceRecording();
        }
        if (!(Input.GetKey(push_to_talk_key)) && Globals.typing == false && (talking == true && push_to_talk == true))
        {
            StopVoiceRecording();
        }


        // With push-to-talk off, recording starts on the first frame and nothing here stops it.
        if ((talking == false && push_to_talk == false))
        {
            StartVoiceRecording();
        }


        if (talking == true)
        {
            ProccessRecordedAudio();
        }
    }




    public void SetPushToTalkKey(KeyCode keycode)
    {
        push_to_talk_key = keycode;

        // The chosen key is saved under its tag in the user settings file.
        ES2.Save(push_to_talk_key, "UserSettings.txt?tag=push to talk key");
    }


    private void StartVoiceRecording()
    {
        SteamUser.StartVoiceRecording();
        talking = true;
    }
    private void StopVoiceRecording()
    {
        SteamUser.StopVoiceRecording();
        talking = false;
    }


    void ProccessRecordedAudio()
    {
        uint nAvailableVoice = new uint();
        uint nAvailableUncompressed = new uint();
        var result = SteamUser.GetAvailableVoice(out nAvailableVoice, out nAvailableUncompressed, 0);
        if (result == EVoiceResult.k_EVoiceResultOK && nAvailableVoice > 0)
        {
            byte[] DestBuffer = new byte[nAvailableVoice];
            // Only compressed voice is requested, so the uncompressed buffer stays empty.
            byte[] DestUncompressedBuffer = new byte[0];
            uint nBytesWritten;
            uint nUncompressedBytesWritten;
            result = SteamUser.GetVoice(true, DestBuffer, nAvailableVoice, out nBytesWritten, false, DestUncompressedBuffer, (uint)DestBuffer.Length, out nUncompressedBytesWritten, 0);
            if (result == EVoiceResult.k_EVoiceResultOK && nBytesWritten > 0)
            {
                // The header is four 4-byte values (2, 3, -1 and the count of bytes written),
                // followed by the whole buffer. A 100-byte buffer gives a 116-byte packet, and the
                // count says how many of those bytes GetVoice filled.
                int iPacketLength = 16 + DestBuffer.Length;
                byte[] byteRenderingMessge = new byte[iPacketLength];
                using (MemoryStream memoryStream = new MemoryStream((byte[])byteRenderingMessge))
                using (BinaryWriter binaryWriter = new BinaryWriter((System.IO.Stream)memoryStream))
                {
                    binaryWriter.Write((UInt32)(2));
                    binaryWriter.Write((UInt32)(3));
                    binaryWriter.Write((int)(-1));
                    binaryWriter.Write((UInt32)(nBytesWritten));
                    binaryWriter.Write((byte[])DestBuffer);
                }

                if (Globals.simulation_master != null)
                {
                    Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(byteRenderingMessge, false);
                }
                else
                {
                    foreach (CSteamID player_members in this.gameObject.GetComponent<SteamLobbyP2PScript>().players)
                    {

                        // Packets go out unreliably on channel 0, so lost voice is dropped rather
                        // than resent.
                        SteamNetworking.SendP2PPacket(player_members, byteRenderingMessge, (uint)byteRenderingMessge.Length, EP2PSend.k_EP2PSendUnreliable, 0);
                    }
                }

            }

        }
    }

}
