// Stand-in for Steamworks.NET's SteamUser (the local user and voice recording); Steam is not available here.
// The microphone: while recording, 16-bit mono PCM at 11025 Hz is taken, at the pace of real time, from the file named by
// the setting STEAM_VOICE_PCM (none: no voice).
using System;
using System.Diagnostics;
using System.IO;

namespace Steamworks
{
	public static class SteamUser
	{
		public static CSteamID GetSteamID() { return SteamStandIn.LocalUser; }

		private const int microphone_bytes_per_second = 11025 * 2;
		private static byte[] microphone;
		private static int microphone_position;
		private static readonly Stopwatch recording_for = new Stopwatch();
		private static long recorded;

		public static void StartVoiceRecording()
		{
			lock (SteamStandIn.gate) {
				if (SteamStandIn.voice_recording) return;
				SteamStandIn.voice_recording = true;
				string pcm = Environment.GetEnvironmentVariable("STEAM_VOICE_PCM");
				if (microphone == null && !string.IsNullOrEmpty(pcm) && File.Exists(pcm)) microphone = File.ReadAllBytes(pcm);
				recording_for.Restart();
				recorded = 0;
			}
		}

		public static void StopVoiceRecording()
		{
			lock (SteamStandIn.gate) {
				Record();
				SteamStandIn.voice_recording = false;
			}
		}

		/// <summary>Moves what the microphone heard since the last look into the voice buffer (caller holds the gate).</summary>
		private static void Record()
		{
			if (!SteamStandIn.voice_recording || microphone == null) return;
			long due = recording_for.ElapsedMilliseconds * microphone_bytes_per_second / 1000 & ~1L;
			int n = (int)Math.Min(due - recorded, microphone.Length - microphone_position);
			if (n <= 0) return;
			for (int i = 0; i < n; i++) SteamStandIn.voice_buffer.Add(microphone[microphone_position + i]);
			microphone_position += n;
			recorded += n;
		}

		public static EVoiceResult GetAvailableVoice(out uint pcbCompressed, out uint pcbUncompressed_Deprecated, uint nUncompressedVoiceDesiredSampleRate_Deprecated)
		{
			pcbUncompressed_Deprecated = 0;
			lock (SteamStandIn.gate) {
				Record();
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

		/// <summary>
		/// A fixed value here. Steam reports a rate for the device.
		/// </summary>
		public static uint GetVoiceOptimalSampleRate() { return 11025; }

		/// <summary>
		/// A plain copy, with no resampling to nDesiredSampleRate. Steam decodes its compressed
		/// voice.
		/// </summary>
		public static EVoiceResult DecompressVoice(byte[] pCompressed, uint cbCompressed, byte[] pDestBuffer, uint cbDestBufferSize, out uint nBytesWritten, uint nDesiredSampleRate)
		{
			int n = (int)Math.Min(Math.Min(cbCompressed, (uint)pCompressed.Length), Math.Min(cbDestBufferSize, (uint)pDestBuffer.Length));
			Buffer.BlockCopy(pCompressed, 0, pDestBuffer, 0, n);
			nBytesWritten = (uint)n;
			return n > 0 ? EVoiceResult.k_EVoiceResultOK : EVoiceResult.k_EVoiceResultNoData;
		}
	}
}
