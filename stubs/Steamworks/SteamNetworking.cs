// Stand-in for Steamworks.NET's SteamNetworking and SteamGameServerNetworking (P2P packets); Steam is not available here. Both hand over to SteamStandIn.
namespace Steamworks
{
	public static class SteamNetworking
	{
		public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] pubData, uint cubData, EP2PSend eP2PSendType, int nChannel = 0) { return SteamStandIn.SendP2P(false, steamIDRemote, pubData, cubData, eP2PSendType, nChannel); }
		public static bool IsP2PPacketAvailable(out uint pcubMsgSize, int nChannel = 0) { return SteamStandIn.IsP2PPacketAvailable(false, out pcubMsgSize, nChannel); }
		public static bool ReadP2PPacket(byte[] pubDest, uint cubDest, out uint pcubMsgSize, out CSteamID psteamIDRemote, int nChannel = 0) { return SteamStandIn.ReadP2PPacket(false, pubDest, cubDest, out pcubMsgSize, out psteamIDRemote, nChannel); }
		public static bool AcceptP2PSessionWithUser(CSteamID steamIDRemote) { return SteamStandIn.AcceptP2PSession(false, steamIDRemote); }
		public static bool CloseP2PSessionWithUser(CSteamID steamIDRemote) { return SteamStandIn.CloseP2PSession(false, steamIDRemote); }
	}

	public static class SteamGameServerNetworking
	{
		public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] pubData, uint cubData, EP2PSend eP2PSendType, int nChannel = 0) { return SteamStandIn.SendP2P(true, steamIDRemote, pubData, cubData, eP2PSendType, nChannel); }
		public static bool IsP2PPacketAvailable(out uint pcubMsgSize, int nChannel = 0) { return SteamStandIn.IsP2PPacketAvailable(true, out pcubMsgSize, nChannel); }
		public static bool ReadP2PPacket(byte[] pubDest, uint cubDest, out uint pcubMsgSize, out CSteamID psteamIDRemote, int nChannel = 0) { return SteamStandIn.ReadP2PPacket(true, pubDest, cubDest, out pcubMsgSize, out psteamIDRemote, nChannel); }
		public static bool AcceptP2PSessionWithUser(CSteamID steamIDRemote) { return SteamStandIn.AcceptP2PSession(true, steamIDRemote); }
		public static bool CloseP2PSessionWithUser(CSteamID steamIDRemote) { return SteamStandIn.CloseP2PSession(true, steamIDRemote); }
	}
}
