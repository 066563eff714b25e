// Stand-in for Steamworks.NET's SteamFriends (names, friends, avatars, overlay); Steam is not available here.
namespace Steamworks
{
	public static class SteamFriends
	{
		public static string GetPersonaName() { return SteamStandIn.LocalUserName; }

		public static string GetFriendPersonaName(CSteamID steamIDFriend) { return SteamStandIn.NameOf(steamIDFriend); }

		public static int GetFriendCount(EFriendFlags iFriendFlags)
		{
			lock (SteamStandIn.gate) { return SteamStandIn.friends.Count; }
		}

		public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags)
		{
			lock (SteamStandIn.gate) {
				return iFriend >= 0 && iFriend < SteamStandIn.friends.Count ? SteamStandIn.friends[iFriend] : CSteamID.Nil;
			}
		}

		public static EPersonaState GetFriendPersonaState(CSteamID steamIDFriend)
		{
			return SteamStandIn.IsOnline(steamIDFriend) ? EPersonaState.k_EPersonaStateOnline : EPersonaState.k_EPersonaStateOffline;
		}

		// No avatars: 0 is Steam's "no image" handle.
		public static int GetMediumFriendAvatar(CSteamID steamIDFriend) { return 0; }
		public static int GetLargeFriendAvatar(CSteamID steamIDFriend) { return 0; }

		public static void ActivateGameOverlayToWebPage(string pchURL) { }
	}
}
