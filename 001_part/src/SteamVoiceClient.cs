/*
 * Decompresses one received voice packet and plays it on this object's AudioSource, adding that
 * component if it is missing and replacing its clip on every packet.
 */
using UnityEngine;
using System.IO;
using Steamworks;

public class SteamVoiceClient : MonoBehaviour
{
    public void ProccessRecievedAudio(byte[] DestBuffer, uint BytesWritten, uint BytesWritten2 = 22 * 1024)
    {
        // 22 * 1024 bytes hold at most 11264 16-bit samples, and the same size is passed to the
        // decoder as its capacity.
        byte[] DecompressedBuffer = new byte[BytesWritten2];
        uint bytesDecompressed = BytesWritten2;

        uint nBytesWritten = (uint)BytesWritten;
        uint samplerate = SteamUser.GetVoiceOptimalSampleRate();
        var result = SteamUser.DecompressVoice(DestBuffer, nBytesWritten, DecompressedBuffer, (uint)DecompressedBuffer.Length, out bytesDecompressed, samplerate);
        if (result == EVoiceResult.k_EVoiceResultOK && bytesDecompressed > 0)
        {
            var audioSource = this.gameObject.GetComponent<AudioSource>();
            if (!audioSource)
            {
                audioSource = this.gameObject.AddComponent<AudioSource>();
            }
            if (audioSource.clip)
            {
                // The previous packet's clip is destroyed before it is replaced, so clips do not
                // pile up.
                Destroy(audioSource.clip);
            }
            audioSource.clip = AudioClip.Create("Voice", (int)samplerate * 2, 1, (int)samplerate, false);
            float[] testarr = new float[bytesDecompressed / 2];

            for (int i = 0; i < testarr.Length; i++)
            {
                // Little-endian byte pairs become signed shorts scaled into -1..1: bytes 0x00,0x80
                // give -32768, so -1.0.
                testarr[i] = ((short)(DecompressedBuffer[i * 2] | DecompressedBuffer[i * 2 + 1] << 8)) / 32768.0f;
            }
            audioSource.clip.SetData(testarr, 0);
            audioSource.Play();
        }
    }
}
