// Stand-in for Steamworks.NET's SteamRemoteStorage (downloading UGC files such as workshop previews); Steam is not available here.
using System.IO;

namespace Steamworks
{
	public static class SteamRemoteStorage
	{
		public static SteamAPICall_t UGCDownload(UGCHandle_t hContent, uint unPriority) { return SteamStandIn.UGCDownload(hContent); }

		public static bool GetUGCDownloadProgress(UGCHandle_t hContent, out int pnBytesDownloaded, out int pnBytesExpected)
		{
			string path = SteamStandIn.UGCFile(hContent);
			pnBytesExpected = path != null ? (int)new FileInfo(path).Length : 0;
			pnBytesDownloaded = pnBytesExpected;
			return path != null;
		}

		public static bool GetUGCDetails(UGCHandle_t hContent, out AppId_t pnAppID, out string ppchName, out int pnFileSizeInBytes, out CSteamID pSteamIDOwner)
		{
			string path = SteamStandIn.UGCFile(hContent);
			pnAppID = SteamStandIn.AppId;
			ppchName = path != null ? Path.GetFileName(path) : string.Empty;
			pnFileSizeInBytes = path != null ? (int)new FileInfo(path).Length : 0;
			pSteamIDOwner = new CSteamID(SteamStandIn.UGCOwner(hContent));
			return path != null;
		}

		public static int UGCRead(UGCHandle_t hContent, byte[] pvData, int cubDataToRead, uint cOffset, EUGCReadAction eAction) { return SteamStandIn.UGCRead(hContent, pvData, cubDataToRead, cOffset); }
	}
}
