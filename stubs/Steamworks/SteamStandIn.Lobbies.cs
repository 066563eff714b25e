// Stand-in for Steam's lobby service (Steam is not available here): lobbies, their data, members, chat and game server, kept in this process.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
	internal static partial class SteamStandIn
	{
		internal sealed class LobbyChatEntry
		{
			public ulong user;
			public EChatEntryType type;
			public byte[] data;
		}

		internal sealed class Lobby
		{
			public ulong id;
			public ulong owner;
			public ELobbyType type;
			public int max_members;
			public readonly List<ulong> members = new List<ulong>();
			public readonly Dictionary<string, string> data = new Dictionary<string, string>();
			public readonly List<LobbyChatEntry> chat = new List<LobbyChatEntry>();
			public readonly List<ulong> invited = new List<ulong>();
			public bool has_game_server;
			public uint game_server_ip;
			public ushort game_server_port;
			public ulong game_server_id;
		}

		private sealed class LobbyFilter
		{
			public string key;
			public string text;
			public int? number;
			public bool near;
		}

		internal static readonly Dictionary<ulong, Lobby> lobbies = new Dictionary<ulong, Lobby>();
		private static readonly List<LobbyFilter> lobby_filters = new List<LobbyFilter>();
		private static int lobby_slots_filter;
		private static readonly List<ulong> lobby_search_result = new List<ulong>();
		private static ulong next_lobby = 1;

		/// <summary>Called after a lobby changed (members, data, chat, game server); null does nothing.</summary>
		internal static Action<Lobby> LobbyChanged;

		internal static Lobby FindLobby(CSteamID id)
		{
			lock (gate) { return lobbies.TryGetValue(id.m_SteamID, out Lobby l) ? l : null; }
		}

		/// <summary>Queues a callback for the members of a lobby that live in this process.</summary>
		internal static void PostToMembers<T>(Lobby l, T value, ulong except = 0)
		{
			bool local;
			lock (gate) { local = l.members.Contains(LocalUser.m_SteamID) && LocalUser.m_SteamID != except; }
			if (local) CallbackDispatcher.Post(value);
		}

		internal static SteamAPICall_t CreateLobby(ELobbyType type, int max)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			Lobby l;
			lock (gate) {
				// Universe 1, account type 8 (chat), lobby instance flag; numbered after the creating user.
				ulong id = 0x0186000000000000UL | ((LocalUser.m_SteamID & 0xFFFFUL) << 16) | (next_lobby++ & 0xFFFFUL);
				l = new Lobby { id = id, owner = LocalUser.m_SteamID, type = type, max_members = max };
				l.members.Add(LocalUser.m_SteamID);
				lobbies[id] = l;
			}
			CallbackDispatcher.PostResult(call, new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = l.id });
			CallbackDispatcher.Post(new LobbyEnter_t { m_ulSteamIDLobby = l.id, m_EChatRoomEnterResponse = 1 });
			LobbyChanged?.Invoke(l);
			return call;
		}

		internal static SteamAPICall_t JoinLobby(CSteamID id)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			Lobby l = FindLobby(id);
			uint response = 2; // does not exist
			if (l != null) {
				lock (gate) {
					if (l.members.Contains(LocalUser.m_SteamID)) {
						response = 1;
					} else if (l.members.Count >= l.max_members) {
						response = 4; // full
					} else {
						l.members.Add(LocalUser.m_SteamID);
						response = 1;
					}
				}
			}
			CallbackDispatcher.PostResult(call, new LobbyEnter_t { m_ulSteamIDLobby = id.m_SteamID, m_EChatRoomEnterResponse = response });
			if (response == 1) {
				PostToMembers(l, new LobbyChatUpdate_t { m_ulSteamIDLobby = l.id, m_ulSteamIDUserChanged = LocalUser.m_SteamID, m_ulSteamIDMakingChange = LocalUser.m_SteamID, m_rgfChatMemberStateChange = (uint)EChatMemberStateChange.k_EChatMemberStateChangeEntered }, LocalUser.m_SteamID);
				LobbyChanged?.Invoke(l);
			}
			return call;
		}

		internal static void LeaveLobby(CSteamID id)
		{
			Lobby l = FindLobby(id);
			if (l == null) return;
			lock (gate) {
				if (!l.members.Remove(LocalUser.m_SteamID)) return;
				if (l.owner == LocalUser.m_SteamID) l.owner = l.members.Count > 0 ? l.members[0] : 0;
				if (l.members.Count == 0) lobbies.Remove(l.id);
			}
			PostToMembers(l, new LobbyChatUpdate_t { m_ulSteamIDLobby = l.id, m_ulSteamIDUserChanged = LocalUser.m_SteamID, m_ulSteamIDMakingChange = LocalUser.m_SteamID, m_rgfChatMemberStateChange = (uint)EChatMemberStateChange.k_EChatMemberStateChangeLeft }, LocalUser.m_SteamID);
			LobbyChanged?.Invoke(l);
		}

		internal static bool SetLobbyData(CSteamID id, string key, string value)
		{
			Lobby l = FindLobby(id);
			if (l == null || key == null) return false;
			lock (gate) {
				if (l.owner != LocalUser.m_SteamID) return false;
				l.data[key] = value ?? string.Empty;
			}
			PostToMembers(l, new LobbyDataUpdate_t { m_ulSteamIDLobby = l.id, m_ulSteamIDMember = l.id, m_bSuccess = 1 });
			LobbyChanged?.Invoke(l);
			return true;
		}

		internal static string GetLobbyData(CSteamID id, string key)
		{
			Lobby l = FindLobby(id);
			if (l == null || key == null) return string.Empty;
			lock (gate) { return l.data.TryGetValue(key, out string v) ? v : string.Empty; }
		}

		internal static bool RequestLobbyData(CSteamID id)
		{
			Lobby l = FindLobby(id);
			CallbackDispatcher.Post(new LobbyDataUpdate_t { m_ulSteamIDLobby = id.m_SteamID, m_ulSteamIDMember = id.m_SteamID, m_bSuccess = (byte)(l != null ? 1 : 0) });
			return true;
		}

		internal static void AddLobbyFilter(string key, string text, int? number, bool near)
		{
			lock (gate) { lobby_filters.Add(new LobbyFilter { key = key, text = text, number = number, near = near }); }
		}

		internal static void AddLobbySlotsFilter(int slots)
		{
			lock (gate) { lobby_slots_filter = slots; }
		}

		internal static SteamAPICall_t RequestLobbyList()
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			int count;
			lock (gate) {
				IEnumerable<Lobby> found = lobbies.Values.Where(l =>
					(l.type == ELobbyType.k_ELobbyTypePublic || l.type == ELobbyType.k_ELobbyTypeInvisible)
					&& l.members.Count > 0
					&& l.max_members - l.members.Count >= lobby_slots_filter
					&& lobby_filters.All(f => f.near || Matches(l, f)));
				LobbyFilter near = lobby_filters.LastOrDefault(f => f.near);
				if (near != null) found = found.OrderBy(l => Math.Abs(NumberOf(l, near.key) - (long)near.number.Value));
				lobby_search_result.Clear();
				lobby_search_result.AddRange(found.Select(l => l.id));
				count = lobby_search_result.Count;
				lobby_filters.Clear();
				lobby_slots_filter = 0;
			}
			CallbackDispatcher.PostResult(call, new LobbyMatchList_t { m_nLobbiesMatching = (uint)count });
			return call;
		}

		private static bool Matches(Lobby l, LobbyFilter f)
		{
			string v = l.data.TryGetValue(f.key, out string s) ? s : string.Empty;
			if (f.number.HasValue) return int.TryParse(v, out int n) && n == f.number.Value;
			return v == f.text;
		}

		private static long NumberOf(Lobby l, string key)
		{
			return l.data.TryGetValue(key, out string s) && double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? (long)d : 0;
		}

		internal static CSteamID GetLobbyByIndex(int index)
		{
			lock (gate) { return index >= 0 && index < lobby_search_result.Count ? new CSteamID(lobby_search_result[index]) : CSteamID.Nil; }
		}

		internal static bool SendLobbyChatMsg(CSteamID id, byte[] data, int length)
		{
			Lobby l = FindLobby(id);
			if (l == null || data == null) return false;
			int chat_id;
			lock (gate) {
				if (!l.members.Contains(LocalUser.m_SteamID)) return false;
				byte[] copy = new byte[Math.Min(length, data.Length)];
				Buffer.BlockCopy(data, 0, copy, 0, copy.Length);
				l.chat.Add(new LobbyChatEntry { user = LocalUser.m_SteamID, type = EChatEntryType.k_EChatEntryTypeChatMsg, data = copy });
				chat_id = l.chat.Count - 1;
			}
			PostToMembers(l, new LobbyChatMsg_t { m_ulSteamIDLobby = l.id, m_ulSteamIDUser = LocalUser.m_SteamID, m_eChatEntryType = (byte)EChatEntryType.k_EChatEntryTypeChatMsg, m_iChatID = (uint)chat_id });
			LobbyChanged?.Invoke(l);
			return true;
		}

		internal static int GetLobbyChatEntry(CSteamID id, int chatId, out CSteamID user, byte[] data, int size, out EChatEntryType type)
		{
			user = CSteamID.Nil;
			type = EChatEntryType.k_EChatEntryTypeChatMsg;
			Lobby l = FindLobby(id);
			if (l == null) return 0;
			lock (gate) {
				if (chatId < 0 || chatId >= l.chat.Count) return 0;
				LobbyChatEntry e = l.chat[chatId];
				user = new CSteamID(e.user);
				type = e.type;
				int n = Math.Min(e.data.Length, Math.Min(size, data.Length));
				Buffer.BlockCopy(e.data, 0, data, 0, n);
				return n;
			}
		}

		internal static bool InviteUserToLobby(CSteamID id, CSteamID invitee)
		{
			Lobby l = FindLobby(id);
			if (l == null || !invitee.IsValid()) return false;
			lock (gate) { if (!l.invited.Contains(invitee.m_SteamID)) l.invited.Add(invitee.m_SteamID); }
			LobbyChanged?.Invoke(l);
			return true;
		}

		internal static bool SetLobbyType(CSteamID id, ELobbyType type)
		{
			Lobby l = FindLobby(id);
			if (l == null) return false;
			lock (gate) {
				if (l.owner != LocalUser.m_SteamID) return false;
				l.type = type;
			}
			LobbyChanged?.Invoke(l);
			return true;
		}

		internal static void SetLobbyGameServer(CSteamID id, uint ip, ushort port, CSteamID server)
		{
			Lobby l = FindLobby(id);
			if (l == null) return;
			lock (gate) {
				if (l.owner != LocalUser.m_SteamID) return;
				l.has_game_server = true;
				l.game_server_ip = ip;
				l.game_server_port = port;
				l.game_server_id = server.m_SteamID;
			}
			PostToMembers(l, new LobbyGameCreated_t { m_ulSteamIDLobby = l.id, m_ulSteamIDGameServer = server.m_SteamID, m_unIP = ip, m_usPort = port });
			LobbyChanged?.Invoke(l);
		}

		internal static bool GetLobbyGameServer(CSteamID id, out uint ip, out ushort port, out CSteamID server)
		{
			ip = 0; port = 0; server = CSteamID.Nil;
			Lobby l = FindLobby(id);
			if (l == null) return false;
			lock (gate) {
				if (!l.has_game_server) return false;
				ip = l.game_server_ip;
				port = l.game_server_port;
				server = new CSteamID(l.game_server_id);
				return true;
			}
		}
	}
}
