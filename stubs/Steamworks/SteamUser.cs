// Stand-in for Steamworks.NET's SteamUser (the local user and voice recording); Steam is not available here.
using System;

namespace Steamworks
{
	public static class SteamUser
	{
		public static CSteamID GetSteamID() { return SteamStandIn.LocalUser; }

		public static void StartVoiceRecording()
		{
			lock (SteamStandIn.gate) { SteamStandIn.voice_recording = true; }
		}

		public static void StopVoiceRecording()
		{
			lock (SteamStandIn.gate) { SteamStandIn.voice_recording = false; }
		}

		public static EVoiceResult GetAvailableVoice(out uint pcbCompressed, out uint pcbUncompressed_Deprecated, uint nUncompressedVoiceDesiredSampleRate_Deprecated)
		{
			pcbUncompressed_Deprecated = 0;
			lock (SteamStandIn.gate) {
				pcbCompressed = (uint)SteamStandIn.voice_buffer.Count;
				if (!SteamStandIn.voice_recording && pcbCompressed == 0) return EVoiceResult.k_EVoiceResultNotRecording;
			}
			return pcbCompressed > 0 ? EVoiceResult.k_EVoiceResultOK : EVoiceResult.k_EVoiceResultNoData;
		}

		/// <summary>"Compression" passes the recorded 16-bit PCM bytes through.</summary>
		public static EVoiceResult GetVoice(bool bWantCompressed, byte[] pDestBuffer, uint cbDestBufferSize, out uint nBytesWritten, bool bWantUncompressed_Deprecated, byte[] pUncompressedDestBuffer_Deprecated, uint cbUncompressedDestBufferSize_Deprecated, out uint nUncompressBytesWritten_Deprecated, uint nUncompressedVoiceDesiredSampleRate_Deprecated)
		{
			nBytesWritten = 0;
			nUncompressBytesWritten_Deprecated = 0;
			lock (SteamStandIn.gate) {
				if (SteamStandIn.voice_buffer.Count == 0) return SteamStandIn.voice_recording ? EVoiceResult.k_EVoiceResultNoData : EVoiceResult.k_EVoiceResultNotRecording;
				int n = (int)Math.Min(Math.Min(cbDestBufferSize, (uint)pDestBuffer.Length), (uint)SteamStandIn.voice_buffer.Count);
				SteamStandIn.voice_buffer.CopyTo(0, pDestBuffer, 0, n);
				SteamStandIn.voice_buffer.RemoveRange(0, n);
				nBytesWritten = (uint)n;
			}
			return EVoiceResult.k_EVoiceResultOK;
		}

		public static uint GetVoiceOptimalSampleRate() { return 11025; }

		public static EVoiceResult DecompressVoice(byte[] pCompressed, uint cbCompressed, byte[] pDestBuffer, uint cbDestBufferSize, out uint nBytesWritten, uint nDesiredSampleRate)
		{
			int n = (int)Math.Min(Math.Min(cbCompressed, (uint)pCompressed.Length), Math.Min(cbDestBufferSize, (uint)pDestBuffer.Length));
			Buffer.BlockCopy(pCompressed, 0, pDestBuffer, 0, n);
			nBytesWritten = (uint)n;
			return n > 0 ? EVoiceResult.k_EVoiceResultOK : EVoiceResult.k_EVoiceResultNoData;
		}
	}
}
