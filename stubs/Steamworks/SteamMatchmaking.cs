// Stand-in for Steamworks.NET's SteamMatchmaking (lobbies); Steam is not available here.
namespace Steamworks
{
	public static class SteamMatchmaking
	{
		public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers) { return SteamStandIn.CreateLobby(eLobbyType, cMaxMembers); }
		public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby) { return SteamStandIn.JoinLobby(steamIDLobby); }
		public static void LeaveLobby(CSteamID steamIDLobby) { SteamStandIn.LeaveLobby(steamIDLobby); }

		public static CSteamID GetLobbyOwner(CSteamID steamIDLobby)
		{
			SteamStandIn.Lobby l = SteamStandIn.FindLobby(steamIDLobby);
			lock (SteamStandIn.gate) { return l != null ? new CSteamID(l.owner) : CSteamID.Nil; }
		}

		public static int GetNumLobbyMembers(CSteamID steamIDLobby)
		{
			SteamStandIn.Lobby l = SteamStandIn.FindLobby(steamIDLobby);
			lock (SteamStandIn.gate) { return l != null ? l.members.Count : 0; }
		}

		public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
		{
			SteamStandIn.Lobby l = SteamStandIn.FindLobby(steamIDLobby);
			lock (SteamStandIn.gate) { return l != null && iMember >= 0 && iMember < l.members.Count ? new CSteamID(l.members[iMember]) : CSteamID.Nil; }
		}

		public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue) { return SteamStandIn.SetLobbyData(steamIDLobby, pchKey, pchValue); }
		public static string GetLobbyData(CSteamID steamIDLobby, string pchKey) { return SteamStandIn.GetLobbyData(steamIDLobby, pchKey); }
		public static bool RequestLobbyData(CSteamID steamIDLobby) { return SteamStandIn.RequestLobbyData(steamIDLobby); }
		public static bool SetLobbyType(CSteamID steamIDLobby, ELobbyType eLobbyType) { return SteamStandIn.SetLobbyType(steamIDLobby, eLobbyType); }

		public static void AddRequestLobbyListStringFilter(string pchKeyToMatch, string pchValueToMatch, ELobbyComparison eComparisonType) { SteamStandIn.AddLobbyFilter(pchKeyToMatch, pchValueToMatch, null, false); }
		public static void AddRequestLobbyListNumericalFilter(string pchKeyToMatch, int nValueToMatch, ELobbyComparison eComparisonType) { SteamStandIn.AddLobbyFilter(pchKeyToMatch, null, nValueToMatch, false); }
		public static void AddRequestLobbyListNearValueFilter(string pchKeyToMatch, int nValueToBeCloseTo) { SteamStandIn.AddLobbyFilter(pchKeyToMatch, null, nValueToBeCloseTo, true); }
		public static void AddRequestLobbyListFilterSlotsAvailable(int nSlotsAvailable) { SteamStandIn.AddLobbySlotsFilter(nSlotsAvailable); }
		public static SteamAPICall_t RequestLobbyList() { return SteamStandIn.RequestLobbyList(); }
		public static CSteamID GetLobbyByIndex(int iLobby) { return SteamStandIn.GetLobbyByIndex(iLobby); }

		public static bool SendLobbyChatMsg(CSteamID steamIDLobby, byte[] pvMsgBody, int cubMsgBody) { return SteamStandIn.SendLobbyChatMsg(steamIDLobby, pvMsgBody, cubMsgBody); }

		public static int GetLobbyChatEntry(CSteamID steamIDLobby, int iChatID, out CSteamID pSteamIDUser, byte[] pvData, int cubData, out EChatEntryType peChatEntryType)
		{
			return SteamStandIn.GetLobbyChatEntry(steamIDLobby, iChatID, out pSteamIDUser, pvData, cubData, out peChatEntryType);
		}

		public static bool InviteUserToLobby(CSteamID steamIDLobby, CSteamID steamIDInvitee) { return SteamStandIn.InviteUserToLobby(steamIDLobby, steamIDInvitee); }

		public static void SetLobbyGameServer(CSteamID steamIDLobby, uint unGameServerIP, ushort unGameServerPort, CSteamID steamIDGameServer) { SteamStandIn.SetLobbyGameServer(steamIDLobby, unGameServerIP, unGameServerPort, steamIDGameServer); }

		public static bool GetLobbyGameServer(CSteamID steamIDLobby, out uint punGameServerIP, out ushort punGameServerPort, out CSteamID psteamIDGameServer)
		{
			return SteamStandIn.GetLobbyGameServer(steamIDLobby, out punGameServerIP, out punGameServerPort, out psteamIDGameServer);
		}
	}
}
