// Stand-in for Steam's lobby service (Steam is not available here): lobbies, their data, members, chat and game server, kept as plain files
// so that every host on this machine sees them:
//   Folder/lobbies/<lobbyid>.json   {"id","owner","type","max_members","version","members":[ids],"data":{key:value},
//                                    "chat":[{"from","type","bytes"(base64)}] (append-only),"has_game_server","game_server_ip","game_server_port","game_server_id"}
//   Folder/lobbies/<lobbyid>.lock   held (exclusive open) while a host reads, changes and rewrites the lobby; files are written to a
//                                   temporary name and renamed, so plain readers never see half a file
//   Folder/invites/<userid>/<lobbyid>.<fromid>   an invitation waiting for that user
// Every change raises "version". Each host re-reads the lobbies it is in from SteamAPI.RunCallbacks (every 100 ms) and turns the
// difference from what it saw before into LobbyChatUpdate_t (entered/left), LobbyDataUpdate_t, LobbyGameCreated_t and LobbyChatMsg_t.
// A member whose process no longer runs (see Folder/users) is taken out of the lobby by the others, who see it leave.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;

namespace Steamworks
{
	internal static partial class SteamStandIn
	{
		internal sealed class LobbyChatEntry
		{
			public ulong from;
			public EChatEntryType type;
			public byte[] bytes;
		}

		internal sealed class Lobby
		{
			public ulong id;
			public ulong owner;
			public ELobbyType type;
			public int max_members;
			public long version;
			public List<ulong> members = new List<ulong>();
			public Dictionary<string, string> data = new Dictionary<string, string>();
			public List<LobbyChatEntry> chat = new List<LobbyChatEntry>();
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

		/// <summary>The last state this host saw of each lobby it looked at.</summary>
		internal static readonly Dictionary<ulong, Lobby> lobbies = new Dictionary<ulong, Lobby>();
		private static readonly List<LobbyFilter> lobby_filters = new List<LobbyFilter>();
		private static int lobby_slots_filter;
		private static readonly List<ulong> lobby_search_result = new List<ulong>();
		private static readonly Stopwatch since_lobby_poll = new Stopwatch();

		private static string LobbyFolder { get { return Directory.CreateDirectory(Path.Combine(Folder, "lobbies")).FullName; } }

		private static string LobbyPath(ulong id) { return Path.Combine(LobbyFolder, id + ".json"); }

		private static Lobby ReadLobby(ulong id)
		{
			string path = LobbyPath(id);
			for (int attempt = 0; attempt < 5; attempt++) {
				try {
					return JsonConvert.DeserializeObject<Lobby>(File.ReadAllText(path));
				} catch (FileNotFoundException) {
					return null;
				} catch (IOException) {
				} catch (JsonException) {
				}
				Thread.Sleep(2);
			}
			return null;
		}

		/// <summary>Reads, changes and rewrites a lobby file under its lock; the change returns false to leave the file as it was.
		/// The lobby is deleted when its last member has left. Returns the lobby as written (null: no such lobby or no change).</summary>
		private static Lobby ModifyLobby(ulong id, Func<Lobby, bool> change, Lobby created = null)
		{
			string path = LobbyPath(id);
			Stopwatch waited = Stopwatch.StartNew();
			FileStream held = null;
			while (held == null) {
				try {
					held = new FileStream(Path.ChangeExtension(path, ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
				} catch (IOException) {
					if (waited.ElapsedMilliseconds > 5000) return null;
					Thread.Sleep(1);
				}
			}
			using (held) {
				Lobby l = created ?? ReadLobby(id);
				if (l == null || !change(l)) return null;
				l.version++;
				if (l.members.Count == 0) {
					File.Delete(path);
				} else {
					WriteFileAtomic(path, JsonConvert.SerializeObject(l));
				}
				return l;
			}
		}

		/// <summary>Takes in a lobby's newest state (null: gone) and posts what changed to the local user, if it was and is a member.</summary>
		private static void SeeLobby(ulong id, Lobby now)
		{
			Lobby before;
			lock (gate) {
				lobbies.TryGetValue(id, out before);
				if (now == null) {
					lobbies.Remove(id);
					return;
				}
				if (before != null && now.version <= before.version) return;
				lobbies[id] = now;
			}
			ulong me = LocalUser.m_SteamID;
			if (before == null || !before.members.Contains(me) || !now.members.Contains(me)) return;
			// The game server is set by the owner while still a member, so it comes before members leaving (an owner who starts the game and leaves).
			if (now.has_game_server && (!before.has_game_server || before.game_server_id != now.game_server_id || before.game_server_ip != now.game_server_ip || before.game_server_port != now.game_server_port)) {
				CallbackDispatcher.Post(new LobbyGameCreated_t { m_ulSteamIDLobby = id, m_ulSteamIDGameServer = now.game_server_id, m_unIP = now.game_server_ip, m_usPort = now.game_server_port });
			}
			foreach (ulong m in now.members.Where(m => !before.members.Contains(m))) {
				CallbackDispatcher.Post(new LobbyChatUpdate_t { m_ulSteamIDLobby = id, m_ulSteamIDUserChanged = m, m_ulSteamIDMakingChange = m, m_rgfChatMemberStateChange = (uint)EChatMemberStateChange.k_EChatMemberStateChangeEntered });
			}
			foreach (ulong m in before.members.Where(m => !now.members.Contains(m))) {
				CallbackDispatcher.Post(new LobbyChatUpdate_t { m_ulSteamIDLobby = id, m_ulSteamIDUserChanged = m, m_ulSteamIDMakingChange = m, m_rgfChatMemberStateChange = (uint)EChatMemberStateChange.k_EChatMemberStateChangeLeft });
			}
			bool data_changed = before.owner != now.owner || before.type != now.type || before.max_members != now.max_members
				|| before.data.Count != now.data.Count || before.data.Any(kv => !now.data.TryGetValue(kv.Key, out string v) || v != kv.Value);
			if (data_changed) {
				CallbackDispatcher.Post(new LobbyDataUpdate_t { m_ulSteamIDLobby = id, m_ulSteamIDMember = id, m_bSuccess = 1 });
			}
			for (int i = before.chat.Count; i < now.chat.Count; i++) {
				CallbackDispatcher.Post(new LobbyChatMsg_t { m_ulSteamIDLobby = id, m_ulSteamIDUser = now.chat[i].from, m_eChatEntryType = (byte)now.chat[i].type, m_iChatID = (uint)i });
			}
		}

		/// <summary>From SteamAPI.RunCallbacks: re-reads the lobbies the local user is in, takes out members whose process ended, hands out invitations.</summary>
		internal static void PollLobbies()
		{
			if (since_lobby_poll.IsRunning && since_lobby_poll.ElapsedMilliseconds < 100) return;
			since_lobby_poll.Restart();
			bool scanned = ScanUsers();
			List<ulong> mine;
			lock (gate) { mine = lobbies.Values.Where(l => l.members.Contains(LocalUser.m_SteamID)).Select(l => l.id).ToList(); }
			foreach (ulong id in mine) {
				Lobby l = ReadLobby(id);
				List<ulong> dead = scanned && l != null ? l.members.Where(m => !UserAlive(m)).ToList() : new List<ulong>();
				if (dead.Count > 0) {
					l = ModifyLobby(id, x => RemoveMembers(x, dead)) ?? ReadLobby(id);
					foreach (ulong m in dead) PeerGone(m);
				}
				SeeLobby(id, l);
			}
			string invites = Path.Combine(Folder, "invites", LocalUser.m_SteamID.ToString());
			if (!Directory.Exists(invites)) return;
			foreach (string file in Directory.GetFiles(invites)) {
				string[] ids = Path.GetFileName(file).Split('.');
				File.Delete(file);
				if (ids.Length != 2 || !ulong.TryParse(ids[0], out ulong lobby) || !ulong.TryParse(ids[1], out ulong from)) continue;
				CallbackDispatcher.Post(new LobbyInvite_t { m_ulSteamIDUser = from, m_ulSteamIDLobby = lobby, m_ulGameID = AppId.m_AppId });
				// No overlay here to accept the invitation in: it is accepted at once.
				CallbackDispatcher.Post(new GameLobbyJoinRequested_t { m_steamIDLobby = new CSteamID(lobby) });
			}
		}

		private static bool RemoveMembers(Lobby l, List<ulong> leaving)
		{
			if (leaving.Count == 0) return false;
			l.members.RemoveAll(leaving.Contains);
			if (leaving.Contains(l.owner)) l.owner = l.members.Count > 0 ? l.members[0] : 0;
			return true;
		}

		/// <summary>The lobby as last seen; read from its file if this host has not seen it yet.</summary>
		internal static Lobby FindLobby(CSteamID id)
		{
			lock (gate) {
				if (lobbies.TryGetValue(id.m_SteamID, out Lobby l)) return l;
			}
			if (!id.IsValid()) return null;
			SeeLobby(id.m_SteamID, ReadLobby(id.m_SteamID));
			lock (gate) { return lobbies.TryGetValue(id.m_SteamID, out Lobby l) ? l : null; }
		}

		internal static SteamAPICall_t CreateLobby(ELobbyType type, int max)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			// Universe 1, account type 8 (chat), lobby instance flag; numbered after the creating user, then the first free number.
			ulong id = 0x0186000000000000UL | ((LocalUser.m_SteamID & 0xFFFFUL) << 16) | ((ulong)Environment.TickCount & 0xFFFFUL);
			while (File.Exists(LobbyPath(id))) id = (id & ~0xFFFFUL) | ((id + 1) & 0xFFFFUL);
			Lobby l = new Lobby { id = id, owner = LocalUser.m_SteamID, type = type, max_members = max };
			l.members.Add(LocalUser.m_SteamID);
			l = ModifyLobby(id, x => true, l);
			SeeLobby(id, l);
			CallbackDispatcher.PostResult(call, new LobbyCreated_t { m_eResult = l != null ? EResult.k_EResultOK : EResult.k_EResultFail, m_ulSteamIDLobby = l != null ? id : 0 });
			if (l != null) CallbackDispatcher.Post(new LobbyEnter_t { m_ulSteamIDLobby = id, m_EChatRoomEnterResponse = 1 });
			return call;
		}

		internal static SteamAPICall_t JoinLobby(CSteamID id)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			uint response = 2; // does not exist
			Lobby l = ModifyLobby(id.m_SteamID, x => {
				if (x.members.Contains(LocalUser.m_SteamID)) { response = 1; return false; }
				if (x.members.Count >= x.max_members) { response = 4; return false; } // full
				x.members.Add(LocalUser.m_SteamID);
				response = 1;
				return true;
			});
			SeeLobby(id.m_SteamID, l ?? ReadLobby(id.m_SteamID));
			CallbackDispatcher.PostResult(call, new LobbyEnter_t { m_ulSteamIDLobby = id.m_SteamID, m_EChatRoomEnterResponse = response });
			return call;
		}

		internal static void LeaveLobby(CSteamID id)
		{
			Lobby l = ModifyLobby(id.m_SteamID, x => RemoveMembers(x, new List<ulong> { LocalUser.m_SteamID }));
			if (l != null) SeeLobby(id.m_SteamID, l.members.Count > 0 ? l : null);
		}

		/// <summary>A change only the owner may make; false for anyone else.</summary>
		private static bool OwnerChange(CSteamID id, Func<Lobby, bool> change)
		{
			Lobby seen = FindLobby(id);
			if (seen == null || seen.owner != LocalUser.m_SteamID) return false;
			bool allowed = false;
			Lobby l = ModifyLobby(id.m_SteamID, x => {
				allowed = x.owner == LocalUser.m_SteamID;
				return allowed && change(x);
			});
			if (l != null) SeeLobby(id.m_SteamID, l);
			return allowed;
		}

		internal static bool SetLobbyData(CSteamID id, string key, string value)
		{
			if (key == null) return false;
			value = value ?? string.Empty;
			return OwnerChange(id, x => {
				if (x.data.TryGetValue(key, out string old) && old == value) return false;
				x.data[key] = value;
				return true;
			});
		}

		internal static string GetLobbyData(CSteamID id, string key)
		{
			Lobby l = FindLobby(id);
			if (l == null || key == null) return string.Empty;
			lock (gate) { return l.data.TryGetValue(key, out string v) ? v : string.Empty; }
		}

		internal static bool RequestLobbyData(CSteamID id)
		{
			Lobby l = ReadLobby(id.m_SteamID);
			SeeLobby(id.m_SteamID, l);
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
			List<Lobby> all = new List<Lobby>();
			foreach (string file in Directory.GetFiles(LobbyFolder, "*.json")) {
				if (!ulong.TryParse(Path.GetFileNameWithoutExtension(file), out ulong id)) continue;
				Lobby l = ReadLobby(id);
				SeeLobby(id, l);
				// A lobby left behind by a host that ended without leaving it is not listed.
				if (l != null && UserAlive(l.owner)) all.Add(l);
			}
			int count;
			lock (gate) {
				IEnumerable<Lobby> found = all.Where(l =>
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
			if (data == null) return false;
			byte[] copy = new byte[Math.Max(0, Math.Min(length, data.Length))];
			Buffer.BlockCopy(data, 0, copy, 0, copy.Length);
			Lobby l = ModifyLobby(id.m_SteamID, x => {
				if (!x.members.Contains(LocalUser.m_SteamID)) return false;
				x.chat.Add(new LobbyChatEntry { from = LocalUser.m_SteamID, type = EChatEntryType.k_EChatEntryTypeChatMsg, bytes = copy });
				return true;
			});
			if (l == null) return false;
			SeeLobby(id.m_SteamID, l);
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
				user = new CSteamID(e.from);
				type = e.type;
				int n = Math.Min(e.bytes.Length, Math.Min(size, data.Length));
				Buffer.BlockCopy(e.bytes, 0, data, 0, n);
				return n;
			}
		}

		internal static bool InviteUserToLobby(CSteamID id, CSteamID invitee)
		{
			Lobby l = FindLobby(id);
			if (l == null || !invitee.IsValid()) return false;
			string dir = Directory.CreateDirectory(Path.Combine(Folder, "invites", invitee.m_SteamID.ToString())).FullName;
			File.WriteAllText(Path.Combine(dir, id.m_SteamID + "." + LocalUser.m_SteamID), string.Empty);
			return true;
		}

		internal static bool SetLobbyType(CSteamID id, ELobbyType type)
		{
			return OwnerChange(id, x => {
				if (x.type == type) return false;
				x.type = type;
				return true;
			});
		}

		internal static void SetLobbyGameServer(CSteamID id, uint ip, ushort port, CSteamID server)
		{
			OwnerChange(id, x => {
				x.has_game_server = true;
				x.game_server_ip = ip;
				x.game_server_port = port;
				x.game_server_id = server.m_SteamID;
				return true;
			});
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
