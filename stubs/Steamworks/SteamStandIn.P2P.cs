// Stand-in for Steam's P2P packet relay (Steam is not available here): every SendP2PPacket / IsP2PPacketAvailable / ReadP2PPacket goes through here.
// Between processes on this machine packets travel as UDP datagrams on 127.0.0.1 only. Each endpoint (the user, and this host's
// game server from GameServer.Init on) listens on a port made from its id:
//   port = 20000 + (id & 0xFFFFFFFF) % 10000   for a user,
//   port = 30000 + (id & 0xFFFFFFFF) % 10000   for a game server (account type, bits 52-55 of the id, is 4).
// Datagram = "SP", kind (0 data, 1 goodbye), from id, to id, channel, message number, fragment index, fragment count (all little-endian),
// then up to 60000 payload bytes; a longer packet goes as several fragments and is put back together before delivery.
// Packets to a peer are sent from a socket connected to the peer's port, so an ICMP "port unreachable" (nobody listening,
// the peer's process gone) shows as an error on that socket and becomes P2PSessionConnectFail_t. An endpoint that shuts down
// (SteamAPI.Shutdown, GameServer.Shutdown, process exit) sends "goodbye" to its peers, which then get P2PSessionConnectFail_t too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Steamworks
{
	internal static partial class SteamStandIn
	{
		private const int header_size = 31;
		private const int fragment_size = 60000;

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
			public Socket socket;
			public bool listening;
			public uint next_message;
			public readonly Dictionary<ulong, Socket> links = new Dictionary<ulong, Socket>();
			public readonly List<P2PPacket> inbox = new List<P2PPacket>();
			public readonly HashSet<ulong> open_sessions = new HashSet<ulong>();
			public readonly Dictionary<ulong, List<P2PPacket>> waiting = new Dictionary<ulong, List<P2PPacket>>();
		}

		private static readonly Dictionary<ulong, P2PEndpoint> endpoints = new Dictionary<ulong, P2PEndpoint>();

		internal static int PortOf(ulong id)
		{
			bool server = ((id >> 52) & 0xF) == 4;
			return (server ? 30000 : 20000) + (int)((id & 0xFFFFFFFFUL) % 10000);
		}

		internal static P2PEndpoint Endpoint(bool gameServer)
		{
			CSteamID id = gameServer ? GameServerId : LocalUser;
			P2PEndpoint ep;
			lock (gate) {
				if (!endpoints.TryGetValue(id.m_SteamID, out ep)) {
					ep = new P2PEndpoint { id = id, game_server = gameServer };
					endpoints[id.m_SteamID] = ep;
				}
				if (ep.listening || (gameServer && !game_server_running)) return ep;
				ep.listening = true;
			}
			Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			try {
				s.ReceiveBufferSize = 4 << 20;
				s.Bind(new IPEndPoint(IPAddress.Loopback, PortOf(id.m_SteamID)));
			} catch (SocketException e) {
				Console.Error.WriteLine("steam stand-in: cannot listen on 127.0.0.1:" + PortOf(id.m_SteamID) + " for " + id + ": " + e.Message);
				s.Dispose();
				return ep;
			}
			ep.socket = s;
			new Thread(() => ReceiveLoop(ep, s)) { IsBackground = true, Name = "steam p2p " + id }.Start();
			return ep;
		}

		internal static void RemoveEndpoint(bool gameServer)
		{
			P2PEndpoint ep;
			List<ulong> peers;
			lock (gate) {
				if (!endpoints.TryGetValue((gameServer ? GameServerId : LocalUser).m_SteamID, out ep)) return;
				endpoints.Remove(ep.id.m_SteamID);
				peers = new List<ulong>(ep.links.Keys);
			}
			foreach (ulong peer in peers) Goodbye(ep, peer);
			ep.socket?.Dispose();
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
				return true;
			}
			int count = Math.Max(1, (copy.Length + fragment_size - 1) / fragment_size);
			if (count > ushort.MaxValue) return false;
			Socket link;
			uint message;
			lock (gate) {
				link = Link(self, to.m_SteamID);
				message = self.next_message++;
			}
			try {
				for (int i = 0; i < count; i++) {
					int offset = i * fragment_size;
					int n = Math.Min(fragment_size, copy.Length - offset);
					link.Send(Datagram(0, self.id.m_SteamID, to.m_SteamID, channel, message, i, count, copy, offset, n));
				}
			} catch (SocketException) {
				LinkFailed(self, to.m_SteamID, link);
				return true;
			} catch (ObjectDisposedException) {
				return true;
			}
			CheckLink(self, to.m_SteamID, link);
			return true;
		}

		private static Socket Link(P2PEndpoint self, ulong to)
		{
			if (!self.links.TryGetValue(to, out Socket link)) {
				link = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				link.Connect(new IPEndPoint(IPAddress.Loopback, PortOf(to)));
				self.links[to] = link;
			}
			return link;
		}

		private static byte[] Datagram(byte kind, ulong from, ulong to, int channel, uint message, int index, int count, byte[] data, int offset, int length)
		{
			byte[] d = new byte[header_size + length];
			using (BinaryWriter w = new BinaryWriter(new MemoryStream(d))) {
				w.Write((byte)'S');
				w.Write((byte)'P');
				w.Write(kind);
				w.Write(from);
				w.Write(to);
				w.Write(channel);
				w.Write(message);
				w.Write((ushort)index);
				w.Write((ushort)count);
			}
			if (length > 0) Buffer.BlockCopy(data, offset, d, header_size, length);
			return d;
		}

		/// <summary>Reads the pending socket error left by an ICMP "port unreachable" for an earlier send.</summary>
		private static void CheckLink(P2PEndpoint self, ulong to, Socket link)
		{
			int error;
			try {
				error = (int)link.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Error);
			} catch (ObjectDisposedException) {
				return;
			}
			if (error != 0) LinkFailed(self, to, link);
		}

		/// <summary>Looks at every link of an endpoint for a peer that went away; the pumps call it every frame.</summary>
		internal static void CheckLinks(bool gameServer)
		{
			P2PEndpoint ep;
			List<KeyValuePair<ulong, Socket>> links;
			lock (gate) {
				if (!endpoints.TryGetValue((gameServer ? GameServerId : LocalUser).m_SteamID, out ep)) return;
				links = new List<KeyValuePair<ulong, Socket>>(ep.links);
			}
			foreach (KeyValuePair<ulong, Socket> l in links) CheckLink(ep, l.Key, l.Value);
		}

		/// <summary>The peer cannot be reached or said goodbye: the session ends and the endpoint hears P2PSessionConnectFail_t.</summary>
		private static void LinkFailed(P2PEndpoint self, ulong peer, Socket link)
		{
			bool known;
			Socket current;
			lock (gate) {
				self.links.TryGetValue(peer, out current);
				if (link != null && current != link) return;
				known = self.links.Remove(peer);
				known |= self.open_sessions.Remove(peer);
				known |= self.waiting.Remove(peer);
			}
			current?.Dispose();
			if (known) CallbackDispatcher.Post(new P2PSessionConnectFail_t { m_steamIDRemote = new CSteamID(peer) }, self.game_server);
		}

		/// <summary>A user's process ended: every local endpoint that had a session with it hears P2PSessionConnectFail_t.</summary>
		internal static void PeerGone(ulong peer)
		{
			List<P2PEndpoint> all;
			lock (gate) { all = new List<P2PEndpoint>(endpoints.Values); }
			foreach (P2PEndpoint ep in all) LinkFailed(ep, peer, null);
		}

		private static void Goodbye(P2PEndpoint self, ulong peer, bool tell = true)
		{
			Socket link;
			lock (gate) {
				if (!self.links.TryGetValue(peer, out link)) return;
				self.links.Remove(peer);
			}
			try {
				if (tell) link.Send(Datagram(1, self.id.m_SteamID, peer, 0, 0, 0, 1, null, 0, 0));
			} catch (SocketException) {
			}
			link.Dispose();
		}

		private static void ReceiveLoop(P2PEndpoint ep, Socket s)
		{
			byte[] buffer = new byte[65536];
			// Fragments being put back together, by sender.
			Dictionary<ulong, (uint message, int next, MemoryStream data)> partial = new Dictionary<ulong, (uint, int, MemoryStream)>();
			EndPoint source = new IPEndPoint(IPAddress.Loopback, 0);
			while (true) {
				int n;
				try {
					n = s.ReceiveFrom(buffer, ref source);
				} catch (SocketException) {
					// A reset from an earlier send (Windows reports those here) is not the end; a shut-down endpoint is.
					lock (gate) { if (!endpoints.TryGetValue(ep.id.m_SteamID, out P2PEndpoint current) || current != ep) return; }
					continue;
				} catch (ObjectDisposedException) {
					return;
				}
				if (n < header_size || buffer[0] != 'S' || buffer[1] != 'P') continue;
				byte kind = buffer[2];
				ulong from = BitConverter.ToUInt64(buffer, 3);
				ulong to = BitConverter.ToUInt64(buffer, 11);
				int channel = BitConverter.ToInt32(buffer, 19);
				uint message = BitConverter.ToUInt32(buffer, 23);
				int index = BitConverter.ToUInt16(buffer, 27);
				int count = BitConverter.ToUInt16(buffer, 29);
				if (to != ep.id.m_SteamID) continue;
				if (kind == 1) {
					partial.Remove(from);
					LinkFailed(ep, from, null);
					continue;
				}
				if (count <= 1) {
					byte[] data = new byte[n - header_size];
					Buffer.BlockCopy(buffer, header_size, data, 0, data.Length);
					Receive(from, to, channel, data);
					continue;
				}
				if (index == 0) {
					partial[from] = (message, 0, new MemoryStream());
				} else if (!partial.TryGetValue(from, out var p) || p.message != message || p.next != index) {
					// A fragment went missing: the whole packet is lost, as an unreliable one may be.
					partial.Remove(from);
					continue;
				}
				var part = partial[from];
				part.data.Write(buffer, header_size, n - header_size);
				part.next = index + 1;
				partial[from] = part;
				if (part.next == count) {
					partial.Remove(from);
					Receive(from, to, channel, part.data.ToArray());
				}
			}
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
			bool had;
			lock (gate) {
				had = ep.open_sessions.Remove(remote.m_SteamID);
				had |= ep.waiting.Remove(remote.m_SteamID);
			}
			// As with Steam, the peer is not told; its next packet asks for a new session.
			Goodbye(ep, remote.m_SteamID, false);
			return had;
		}
	}
}
