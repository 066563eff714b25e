// Stand-in for Steamworks.NET's SteamUserStats (stats, achievements, leaderboards); Steam is not available here.
namespace Steamworks
{
	public static class SteamUserStats
	{
		public static bool RequestCurrentStats()
		{
			SteamStandIn.LoadLocalStats();
			CallbackDispatcher.Post(new UserStatsReceived_t { m_nGameID = SteamStandIn.AppId.m_AppId, m_eResult = EResult.k_EResultOK, m_steamIDUser = SteamStandIn.LocalUser });
			return true;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			bool ok = SteamStandIn.GetStat(SteamStandIn.LocalUser.m_SteamID, pchName, out double v);
			pData = (int)v;
			return ok;
		}

		public static bool GetStat(string pchName, out float pData)
		{
			bool ok = SteamStandIn.GetStat(SteamStandIn.LocalUser.m_SteamID, pchName, out double v);
			pData = (float)v;
			return ok;
		}

		public static bool SetStat(string pchName, int nData) { return SteamStandIn.SetStat(pchName, nData); }
		public static bool SetStat(string pchName, float fData) { return SteamStandIn.SetStat(pchName, fData); }
		public static bool StoreStats() { return SteamStandIn.StoreStats(); }
		public static bool ResetAllStats(bool bAchievementsToo) { return SteamStandIn.ResetAllStats(bAchievementsToo); }

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			return SteamStandIn.GetAchievement(pchName, out pbAchieved);
		}

		public static bool SetAchievement(string pchName)
		{
			return SteamStandIn.SetAchievement(pchName);
		}

		public static bool GetUserStat(CSteamID steamIDUser, string pchName, out float pData)
		{
			bool ok = SteamStandIn.GetStat(steamIDUser.m_SteamID, pchName, out double v);
			pData = (float)v;
			return ok;
		}

		public static SteamAPICall_t RequestUserStats(CSteamID steamIDUser) { return SteamStandIn.RequestUserStats(steamIDUser); }

		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName) { return SteamStandIn.FindLeaderboard(pchLeaderboardName); }

		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			// Score details are dropped here, unlike Steamworks, which stores them with the entry.
			return SteamStandIn.UploadLeaderboardScore(hSteamLeaderboard, eLeaderboardUploadScoreMethod, nScore);
		}

		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			// The request type is ignored here, unlike Steamworks, where it picks global,
			// around-user or friends entries.
			return SteamStandIn.DownloadLeaderboardEntries(hSteamLeaderboard, nRangeStart, nRangeEnd);
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			return SteamStandIn.GetDownloadedLeaderboardEntry(hSteamLeaderboardEntries, index, out pLeaderboardEntry);
		}
	}
}
