// Stand-in for Steamworks.NET's enums (the values the game names); Steam is not available here.
namespace Steamworks
{
	public enum EResult { k_EResultOK = 1, k_EResultFail = 2, k_EResultFileNotFound = 9 }
	public enum ELobbyType { k_ELobbyTypePrivate = 0, k_ELobbyTypeFriendsOnly = 1, k_ELobbyTypePublic = 2, k_ELobbyTypeInvisible = 3 }
	public enum ELobbyComparison { k_ELobbyComparisonEqual = 0 }
	public enum EChatEntryType { k_EChatEntryTypeChatMsg = 1 }
	public enum EChatRoomEnterResponse { k_EChatRoomEnterResponseSuccess = 1 }
	public enum EChatMemberStateChange { k_EChatMemberStateChangeEntered = 0x0001, k_EChatMemberStateChangeLeft = 0x0002 }
	public enum EP2PSend { k_EP2PSendUnreliable = 0, k_EP2PSendUnreliableNoDelay = 1, k_EP2PSendReliable = 2, k_EP2PSendReliableWithBuffering = 3 }
	public enum EFriendFlags { k_EFriendFlagImmediate = 0x04 }
	public enum EPersonaState { k_EPersonaStateOffline = 0, k_EPersonaStateOnline = 1 }
	public enum EServerMode { eServerModeAuthenticationAndSecure = 3 }
	public enum EVoiceResult { k_EVoiceResultOK = 0, k_EVoiceResultNotRecording = 2, k_EVoiceResultNoData = 3 }
	public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest = 1, k_ELeaderboardUploadScoreMethodForceUpdate = 2 }
	public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobalAroundUser = 1 }
	[System.Flags]
	public enum EItemState { k_EItemStateNone = 0, k_EItemStateSubscribed = 1, k_EItemStateInstalled = 4, k_EItemStateNeedsUpdate = 8 }
	public enum EItemUpdateStatus { k_EItemUpdateStatusInvalid = 0, k_EItemUpdateStatusPreparingConfig = 1, k_EItemUpdateStatusUploadingContent = 3, k_EItemUpdateStatusCommittingChanges = 5 }
	public enum EWorkshopFileType { k_EWorkshopFileTypeFirst = 0 }
	public enum ERemoteStoragePublishedFileVisibility { k_ERemoteStoragePublishedFileVisibilityPublic = 0 }
	public enum EUserUGCList { k_EUserUGCList_Published = 0 }
	public enum EUGCMatchingUGCType { k_EUGCMatchingUGCType_Items = 0 }
	public enum EUserUGCListSortOrder { k_EUserUGCListSortOrder_CreationOrderDesc = 0 }
	public enum EUGCReadAction { k_EUGCRead_Close = 2 }
}
