// Stand-in for Steamworks.NET's SteamUGC (workshop items); Steam is not available here.
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
	public static class SteamUGC
	{
		public static SteamAPICall_t CreateItem(AppId_t nConsumerAppId, EWorkshopFileType eFileType) { return SteamStandIn.CreateItem(nConsumerAppId, eFileType); }
		public static UGCUpdateHandle_t StartItemUpdate(AppId_t nConsumerAppId, PublishedFileId_t nPublishedFileID) { return SteamStandIn.StartItemUpdate(nPublishedFileID); }

		public static bool SetItemTitle(UGCUpdateHandle_t handle, string pchTitle) { return SteamStandIn.EditUpdate(handle, u => u.title = pchTitle); }
		public static bool SetItemDescription(UGCUpdateHandle_t handle, string pchDescription) { return SteamStandIn.EditUpdate(handle, u => u.description = pchDescription); }
		public static bool SetItemUpdateLanguage(UGCUpdateHandle_t handle, string pchLanguage) { return SteamStandIn.EditUpdate(handle, u => u.language = pchLanguage); }
		public static bool SetItemMetadata(UGCUpdateHandle_t handle, string pchMetaData) { return SteamStandIn.EditUpdate(handle, u => u.metadata = pchMetaData); }
		public static bool SetItemVisibility(UGCUpdateHandle_t handle, ERemoteStoragePublishedFileVisibility eVisibility) { return SteamStandIn.EditUpdate(handle, u => u.visibility = eVisibility); }
		public static bool SetItemTags(UGCUpdateHandle_t updateHandle, IList<string> pTags) { return SteamStandIn.EditUpdate(updateHandle, u => u.tags = pTags.ToArray()); }
		public static bool SetItemContent(UGCUpdateHandle_t handle, string pszContentFolder) { return SteamStandIn.EditUpdate(handle, u => u.content = pszContentFolder); }
		public static bool SetItemPreview(UGCUpdateHandle_t handle, string pszPreviewFile) { return SteamStandIn.EditUpdate(handle, u => u.preview = pszPreviewFile); }
		public static bool RemoveItemKeyValueTags(UGCUpdateHandle_t handle, string pchKey) { return SteamStandIn.EditUpdate(handle, u => u.removed_keys.Add(pchKey)); }
		public static bool AddItemKeyValueTag(UGCUpdateHandle_t handle, string pchKey, string pchValue) { return SteamStandIn.EditUpdate(handle, u => u.added_keys.Add(new KeyValuePair<string, string>(pchKey, pchValue))); }
		/// <summary>
		/// The change note is ignored here, while Steam stores it with the item.
		/// </summary>
		public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle, string pchChangeNote) { return SteamStandIn.SubmitItemUpdate(handle); }
		public static EItemUpdateStatus GetItemUpdateProgress(UGCUpdateHandle_t handle, out ulong punBytesProcessed, out ulong punBytesTotal) { return SteamStandIn.GetItemUpdateProgress(handle, out punBytesProcessed, out punBytesTotal); }

		public static SteamAPICall_t SubscribeItem(PublishedFileId_t nPublishedFileID) { return SteamStandIn.SetSubscribed(nPublishedFileID, true); }
		public static SteamAPICall_t UnsubscribeItem(PublishedFileId_t nPublishedFileID) { return SteamStandIn.SetSubscribed(nPublishedFileID, false); }

		public static uint GetNumSubscribedItems() { return SteamStandIn.GetNumSubscribedItems(); }

		public static uint GetSubscribedItems(PublishedFileId_t[] pvecPublishedFileID, uint cMaxEntries) { return SteamStandIn.GetSubscribedItems(pvecPublishedFileID, cMaxEntries); }

		public static uint GetItemState(PublishedFileId_t nPublishedFileID) { return SteamStandIn.GetItemState(nPublishedFileID); }

		/// <summary>
		/// Steam cuts the folder string to cchFolderSize. This stub ignores that limit.
		/// </summary>
		public static bool GetItemInstallInfo(PublishedFileId_t nPublishedFileID, out ulong punSizeOnDisk, out string pchFolder, uint cchFolderSize, out uint punTimeStamp)
		{
			return SteamStandIn.GetItemInstallInfo(nPublishedFileID, out punSizeOnDisk, out pchFolder, out punTimeStamp);
		}

		public static bool GetItemDownloadInfo(PublishedFileId_t nPublishedFileID, out ulong punBytesDownloaded, out ulong punBytesTotal)
		{
			bool installed = SteamStandIn.GetItemInstallInfo(nPublishedFileID, out ulong size, out string folder, out uint time);
			punBytesDownloaded = size;
			punBytesTotal = size;
			return installed;
		}

		public static bool DownloadItem(PublishedFileId_t nPublishedFileID, bool bHighPriority) { return SteamStandIn.DownloadItem(nPublishedFileID); }

		public static SteamAPICall_t RequestUGCDetails(PublishedFileId_t nPublishedFileID, uint unMaxAgeSeconds) { return SteamStandIn.RequestUGCDetails(nPublishedFileID); }

		/// <summary>
		/// Steam filters by list type, match type and app, sorts and pages. This stub ignores all
		/// of these and returns every item of the account, newest first.
		/// </summary>
		public static UGCQueryHandle_t CreateQueryUserUGCRequest(AccountID_t unAccountID, EUserUGCList eListType, EUGCMatchingUGCType eMatchingUGCType, EUserUGCListSortOrder eSortOrder, AppId_t nCreatorAppID, AppId_t nConsumerAppID, uint unPage)
		{
			return SteamStandIn.CreateUserQuery(unAccountID);
		}

		public static SteamAPICall_t SendQueryUGCRequest(UGCQueryHandle_t handle) { return SteamStandIn.SendQuery(handle); }
		public static bool GetQueryUGCResult(UGCQueryHandle_t handle, uint index, out SteamUGCDetails_t pDetails) { return SteamStandIn.GetQueryResult(handle, index, out pDetails); }
		public static bool ReleaseQueryUGCRequest(UGCQueryHandle_t handle) { return SteamStandIn.ReleaseQuery(handle); }
	}
}
