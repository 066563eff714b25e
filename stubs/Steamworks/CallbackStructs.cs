// Stand-in for Steamworks.NET's callback and call-result structs (the fields the game reads); Steam is not available here.
namespace Steamworks
{
	// Matchmaking / lobbies
	public struct FavoritesListChanged_t { public const int k_iCallback = 502; public uint m_nIP; public uint m_nQueryPort; public uint m_nConnPort; public uint m_nAppID; public uint m_nFlags; public bool m_bAdd; public AccountID_t m_unAccountId; }
	public struct LobbyInvite_t { public const int k_iCallback = 503; public ulong m_ulSteamIDUser; public ulong m_ulSteamIDLobby; public ulong m_ulGameID; }
	public struct LobbyEnter_t { public const int k_iCallback = 504; public ulong m_ulSteamIDLobby; public uint m_rgfChatPermissions; public bool m_bLocked; public uint m_EChatRoomEnterResponse; }
	public struct LobbyDataUpdate_t { public const int k_iCallback = 505; public ulong m_ulSteamIDLobby; public ulong m_ulSteamIDMember; public byte m_bSuccess; }
	public struct LobbyChatUpdate_t { public const int k_iCallback = 506; public ulong m_ulSteamIDLobby; public ulong m_ulSteamIDUserChanged; public ulong m_ulSteamIDMakingChange; public uint m_rgfChatMemberStateChange; }
	public struct LobbyChatMsg_t { public const int k_iCallback = 507; public ulong m_ulSteamIDLobby; public ulong m_ulSteamIDUser; public byte m_eChatEntryType; public uint m_iChatID; }
	public struct LobbyGameCreated_t { public const int k_iCallback = 509; public ulong m_ulSteamIDLobby; public ulong m_ulSteamIDGameServer; public uint m_unIP; public ushort m_usPort; }
	public struct LobbyMatchList_t { public const int k_iCallback = 510; public uint m_nLobbiesMatching; }
	public struct LobbyKicked_t { public const int k_iCallback = 512; public ulong m_ulSteamIDLobby; public ulong m_ulSteamIDAdmin; public byte m_bKickedDueToDisconnect; }
	public struct LobbyCreated_t { public const int k_iCallback = 513; public EResult m_eResult; public ulong m_ulSteamIDLobby; }
	public struct FavoritesListAccountsUpdated_t { public const int k_iCallback = 516; public EResult m_eResult; }
	public struct GameLobbyJoinRequested_t { public const int k_iCallback = 333; public CSteamID m_steamIDLobby; }

	// Networking
	public struct P2PSessionRequest_t { public CSteamID m_steamIDRemote; }
	public struct P2PSessionConnectFail_t { public CSteamID m_steamIDRemote; }

	// Game server
	public struct SteamServersConnected_t { }
	public struct SteamServerConnectFailure_t { }
	public struct SteamServersDisconnected_t { }
	public struct GSPolicyResponse_t { }
	public struct ValidateAuthTicketResponse_t { public CSteamID m_SteamID; }

	// Stats, achievements, leaderboards
	public struct UserStatsReceived_t { public ulong m_nGameID; public EResult m_eResult; public CSteamID m_steamIDUser; }
	public struct UserStatsStored_t { }
	public struct UserAchievementStored_t { }
	public struct UserStatsUnloaded_t { public const int k_iCallback = 1108; public CSteamID m_steamIDUser; }
	public struct UserAchievementIconFetched_t { }
	public struct LeaderboardFindResult_t { public SteamLeaderboard_t m_hSteamLeaderboard; public byte m_bLeaderboardFound; }
	public struct LeaderboardScoresDownloaded_t { public SteamLeaderboard_t m_hSteamLeaderboard; public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries; public int m_cEntryCount; }
	public struct LeaderboardScoreUploaded_t { public byte m_bScoreChanged; public int m_nGlobalRankNew; }
	public struct NumberOfCurrentPlayers_t { public const int k_iCallback = 1107; public byte m_bSuccess; public int m_cPlayers; }
	public struct GlobalAchievementPercentagesReady_t { public const int k_iCallback = 1110; public ulong m_nGameID; public EResult m_eResult; }
	public struct LeaderboardUGCSet_t { public const int k_iCallback = 1111; public EResult m_eResult; public SteamLeaderboard_t m_hSteamLeaderboard; }
	public struct GlobalStatsReceived_t { public const int k_iCallback = 1112; public ulong m_nGameID; public EResult m_eResult; }
	public struct LeaderboardEntry_t { public CSteamID m_steamIDUser; public int m_nGlobalRank; public int m_nScore; }

	// Workshop (UGC) and remote storage
	public struct SteamUGCDetails_t
	{
		public PublishedFileId_t m_nPublishedFileId;
		public EResult m_eResult;
		public EWorkshopFileType m_eFileType;
		public AppId_t m_nCreatorAppID;
		public AppId_t m_nConsumerAppID;
		public string m_rgchTitle;
		public string m_rgchDescription;
		public ulong m_ulSteamIDOwner;
		public uint m_rtimeCreated;
		public uint m_rtimeUpdated;
		public uint m_rtimeAddedToUserList;
		public ERemoteStoragePublishedFileVisibility m_eVisibility;
		public bool m_bBanned;
		public bool m_bAcceptedForUse;
		public bool m_bTagsTruncated;
		public string m_rgchTags;
		public UGCHandle_t m_hFile;
		public UGCHandle_t m_hPreviewFile;
		public string m_pchFileName;
		public int m_nFileSize;
		public int m_nPreviewFileSize;
		public string m_rgchURL;
		public uint m_unVotesUp;
		public uint m_unVotesDown;
		public float m_flScore;
		public uint m_unNumChildren;
	}
	public struct SteamUGCQueryCompleted_t { public const int k_iCallback = 3401; public UGCQueryHandle_t m_handle; public EResult m_eResult; public uint m_unNumResultsReturned; public uint m_unTotalMatchingResults; public bool m_bCachedData; }
	public struct SteamUGCRequestUGCDetailsResult_t { public const int k_iCallback = 3402; public SteamUGCDetails_t m_details; public bool m_bCachedData; }
	public struct CreateItemResult_t { public const int k_iCallback = 3403; public EResult m_eResult; public PublishedFileId_t m_nPublishedFileId; public bool m_bUserNeedsToAcceptWorkshopLegalAgreement; }
	public struct SubmitItemUpdateResult_t { public const int k_iCallback = 3404; public EResult m_eResult; public bool m_bUserNeedsToAcceptWorkshopLegalAgreement; }
	public struct ItemInstalled_t { public const int k_iCallback = 3405; public AppId_t m_unAppID; public PublishedFileId_t m_nPublishedFileId; }
	public struct DownloadItemResult_t { public const int k_iCallback = 3406; public AppId_t m_unAppID; public PublishedFileId_t m_nPublishedFileId; public EResult m_eResult; }
	public struct UserFavoriteItemsListChanged_t { public const int k_iCallback = 3407; public PublishedFileId_t m_nPublishedFileId; public EResult m_eResult; public bool m_bWasAddRequest; }
	public struct SetUserItemVoteResult_t { public const int k_iCallback = 3408; public PublishedFileId_t m_nPublishedFileId; public EResult m_eResult; public bool m_bVoteUp; }
	public struct GetUserItemVoteResult_t { public const int k_iCallback = 3409; public PublishedFileId_t m_nPublishedFileId; public EResult m_eResult; public bool m_bVotedUp; public bool m_bVotedDown; public bool m_bVoteSkipped; }
	public struct RemoteStorageSubscribePublishedFileResult_t { public const int k_iCallback = 1313; public EResult m_eResult; public PublishedFileId_t m_nPublishedFileId; }
	public struct RemoteStorageUnsubscribePublishedFileResult_t { public const int k_iCallback = 1315; public EResult m_eResult; public PublishedFileId_t m_nPublishedFileId; }
	public struct RemoteStorageDownloadUGCResult_t { public const int k_iCallback = 1317; public EResult m_eResult; public UGCHandle_t m_hFile; public AppId_t m_nAppID; public int m_nSizeInBytes; public string m_pchFileName; public ulong m_ulSteamIDOwner; }
}
