// Stand-in for Steam's P2P packet relay (Steam is not available here): every SendP2PPacket / IsP2PPacketAvailable / ReadP2PPacket goes through here.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	internal static partial class SteamStandIn
	{
		internal sealed class P2PPacket
		{
			public ulong from;
			public int channel;
			public byte[] data;
		}

		/// <summary>One P2P endpoint of this process: the local user, or this host's game server.</summary>
		internal sealed class P2PEndpoint
		{
			public CSteamID id;
			public bool game_server;
			public readonly List<P2PPacket> inbox = new List<P2PPacket>();
			public readonly HashSet<ulong> open_sessions = new HashSet<ulong>();
			public readonly Dictionary<ulong, List<P2PPacket>> waiting = new Dictionary<ulong, List<P2PPacket>>();
		}

		private static readonly Dictionary<ulong, P2PEndpoint> endpoints = new Dictionary<ulong, P2PEndpoint>();

		/// <summary>Packets for an endpoint that is not in this process; null drops them.</summary>
		internal static Action<ulong, ulong, int, EP2PSend, byte[]> SendRemote;

		internal static P2PEndpoint Endpoint(bool gameServer)
		{
			CSteamID id = gameServer ? GameServerId : LocalUser;
			lock (gate) {
				if (!endpoints.TryGetValue(id.m_SteamID, out P2PEndpoint ep)) {
					ep = new P2PEndpoint { id = id, game_server = gameServer };
					endpoints[id.m_SteamID] = ep;
				}
				return ep;
			}
		}

		internal static void RemoveEndpoint(bool gameServer)
		{
			lock (gate) { endpoints.Remove((gameServer ? GameServerId : LocalUser).m_SteamID); }
		}

		internal static bool SendP2P(bool fromGameServer, CSteamID to, byte[] data, uint length, EP2PSend type, int channel)
		{
			if (!to.IsValid() || data == null || length > data.Length) return false;
			P2PEndpoint self = Endpoint(fromGameServer);
			byte[] copy = new byte[length];
			Buffer.BlockCopy(data, 0, copy, 0, (int)length);
			P2PEndpoint local;
			lock (gate) {
				self.open_sessions.Add(to.m_SteamID);
				endpoints.TryGetValue(to.m_SteamID, out local);
			}
			if (local != null) {
				Receive(self.id.m_SteamID, to.m_SteamID, channel, copy);
			} else {
				SendRemote?.Invoke(self.id.m_SteamID, to.m_SteamID, channel, type, copy);
			}
			return true;
		}

		/// <summary>A packet arrives at one of this process's endpoints (from this process or from outside).</summary>
		internal static void Receive(ulong from, ulong to, int channel, byte[] data)
		{
			bool request = false;
			P2PEndpoint ep;
			lock (gate) {
				if (!endpoints.TryGetValue(to, out ep)) return;
				P2PPacket packet = new P2PPacket { from = from, channel = channel, data = data };
				if (ep.open_sessions.Contains(from)) {
					ep.inbox.Add(packet);
				} else {
					// Held until the receiver accepts the session, as Steam does.
					if (!ep.waiting.TryGetValue(from, out List<P2PPacket> list)) {
						list = new List<P2PPacket>();
						ep.waiting[from] = list;
						request = true;
					}
					list.Add(packet);
				}
			}
			if (request) {
				CallbackDispatcher.Post(new P2PSessionRequest_t { m_steamIDRemote = new CSteamID(from) }, ep.game_server);
			}
		}

		internal static bool IsP2PPacketAvailable(bool gameServer, out uint size, int channel)
		{
			P2PEndpoint ep = Endpoint(gameServer);
			lock (gate) {
				foreach (P2PPacket p in ep.inbox) {
					if (p.channel == channel) { size = (uint)p.data.Length; return true; }
				}
			}
			size = 0;
			return false;
		}

		internal static bool ReadP2PPacket(bool gameServer, byte[] dest, uint destSize, out uint size, out CSteamID remote, int channel)
		{
			P2PEndpoint ep = Endpoint(gameServer);
			lock (gate) {
				for (int i = 0; i < ep.inbox.Count; i++) {
					P2PPacket p = ep.inbox[i];
					if (p.channel != channel) continue;
					ep.inbox.RemoveAt(i);
					size = (uint)Math.Min(p.data.Length, Math.Min(destSize, dest.Length));
					Buffer.BlockCopy(p.data, 0, dest, 0, (int)size);
					remote = new CSteamID(p.from);
					return true;
				}
			}
			size = 0;
			remote = CSteamID.Nil;
			return false;
		}

		internal static bool AcceptP2PSession(bool gameServer, CSteamID remote)
		{
			P2PEndpoint ep = Endpoint(gameServer);
			lock (gate) {
				ep.open_sessions.Add(remote.m_SteamID);
				if (ep.waiting.TryGetValue(remote.m_SteamID, out List<P2PPacket> list)) {
					ep.waiting.Remove(remote.m_SteamID);
					ep.inbox.AddRange(list);
				}
			}
			return true;
		}

		internal static bool CloseP2PSession(bool gameServer, CSteamID remote)
		{
			P2PEndpoint ep = Endpoint(gameServer);
			lock (gate) {
				bool had = ep.open_sessions.Remove(remote.m_SteamID);
				had |= ep.waiting.Remove(remote.m_SteamID);
				return had;
			}
		}
	}
}
