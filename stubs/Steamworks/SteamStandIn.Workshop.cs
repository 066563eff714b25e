// Stand-in for Steam's workshop (UGC) and remote-storage services (Steam is not available here): items are folders under the stand-in's folder, their records kept in this process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Steamworks
{
	internal static partial class SteamStandIn
	{
		internal sealed class WorkshopItem
		{
			public ulong id;
			public ulong owner;
			public AppId_t app;
			public EWorkshopFileType file_type;
			public string title = string.Empty;
			public string description = string.Empty;
			public string language = string.Empty;
			public string metadata = string.Empty;
			public string[] tags = new string[0];
			public readonly Dictionary<string, string> key_value_tags = new Dictionary<string, string>();
			public ERemoteStoragePublishedFileVisibility visibility;
			public uint time_created;
			public uint time_updated;
			public string content_folder;
			public ulong preview_file;
		}

		internal sealed class ItemUpdate
		{
			public ulong item;
			public string title, description, language, metadata, content, preview;
			public ERemoteStoragePublishedFileVisibility? visibility;
			public string[] tags;
			public readonly List<string> removed_keys = new List<string>();
			public readonly List<KeyValuePair<string, string>> added_keys = new List<KeyValuePair<string, string>>();
			public bool submitted;
		}

		internal static readonly Dictionary<ulong, WorkshopItem> workshop_items = new Dictionary<ulong, WorkshopItem>();
		internal static readonly List<ulong> subscribed_items = new List<ulong>();
		internal static readonly Dictionary<ulong, string> installed_items = new Dictionary<ulong, string>();
		/// <summary>UGC file handles (previews) and the files they name.</summary>
		internal static readonly Dictionary<ulong, string> ugc_files = new Dictionary<ulong, string>();
		private static readonly Dictionary<ulong, ItemUpdate> item_updates = new Dictionary<ulong, ItemUpdate>();
		private static readonly Dictionary<ulong, List<ulong>> ugc_queries = new Dictionary<ulong, List<ulong>>();
		private static ulong next_item = 1;
		private static ulong next_ugc_handle = 1;

		/// <summary>Called after an item was published, subscribed or unsubscribed; null does nothing.</summary>
		internal static Action<WorkshopItem> WorkshopChanged;

		private static uint Now() { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

		internal static string ItemFolder(ulong id) { return Path.Combine(Folder, "workshop", id.ToString()); }

		internal static SteamAPICall_t CreateItem(AppId_t app, EWorkshopFileType type)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			WorkshopItem item;
			lock (gate) {
				ulong id = ((LocalUser.m_SteamID & 0xFFFFFFUL) << 24) | (next_item++ & 0xFFFFFFUL);
				item = new WorkshopItem { id = id, owner = LocalUser.m_SteamID, app = app, file_type = type, time_created = Now(), time_updated = Now() };
				workshop_items[id] = item;
			}
			CallbackDispatcher.PostResult(call, new CreateItemResult_t { m_eResult = EResult.k_EResultOK, m_nPublishedFileId = new PublishedFileId_t(item.id) });
			return call;
		}

		internal static UGCUpdateHandle_t StartItemUpdate(PublishedFileId_t id)
		{
			lock (gate) {
				ulong h = next_ugc_handle++;
				item_updates[h] = new ItemUpdate { item = id.m_PublishedFileId };
				return new UGCUpdateHandle_t(h);
			}
		}

		internal static bool EditUpdate(UGCUpdateHandle_t handle, Action<ItemUpdate> edit)
		{
			lock (gate) {
				if (!item_updates.TryGetValue(handle.m_UGCUpdateHandle, out ItemUpdate u) || u.submitted) return false;
				edit(u);
				return true;
			}
		}

		internal static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			EResult result = EResult.k_EResultFail;
			WorkshopItem item = null;
			ItemUpdate u;
			lock (gate) {
				if (item_updates.TryGetValue(handle.m_UGCUpdateHandle, out u) && !u.submitted) {
					u.submitted = true;
					workshop_items.TryGetValue(u.item, out item);
				}
			}
			if (item != null) {
				result = EResult.k_EResultOK;
				try {
					if (u.content != null) {
						string target = Path.Combine(ItemFolder(item.id), "content");
						if (Directory.Exists(target)) Directory.Delete(target, true);
						CopyFolder(u.content, target);
						item.content_folder = target;
					}
					if (u.preview != null) {
						string target = Path.Combine(ItemFolder(item.id), "preview" + Path.GetExtension(u.preview));
						Directory.CreateDirectory(ItemFolder(item.id));
						File.Copy(u.preview, target, true);
						lock (gate) {
							if (item.preview_file == 0) item.preview_file = next_ugc_handle++;
							ugc_files[item.preview_file] = target;
						}
					}
				} catch (IOException) {
					result = EResult.k_EResultFileNotFound;
				}
				lock (gate) {
					if (u.title != null) item.title = u.title;
					if (u.description != null) item.description = u.description;
					if (u.language != null) item.language = u.language;
					if (u.metadata != null) item.metadata = u.metadata;
					if (u.visibility.HasValue) item.visibility = u.visibility.Value;
					if (u.tags != null) item.tags = u.tags;
					foreach (string k in u.removed_keys) item.key_value_tags.Remove(k);
					foreach (KeyValuePair<string, string> kv in u.added_keys) item.key_value_tags[kv.Key] = kv.Value;
					item.time_updated = Now();
				}
				WorkshopChanged?.Invoke(item);
			}
			CallbackDispatcher.PostResult(call, new SubmitItemUpdateResult_t { m_eResult = result });
			return call;
		}

		private static void CopyFolder(string source, string target)
		{
			if (!Directory.Exists(source)) throw new DirectoryNotFoundException(source);
			Directory.CreateDirectory(target);
			foreach (string file in Directory.GetFiles(source)) File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
			foreach (string dir in Directory.GetDirectories(source)) CopyFolder(dir, Path.Combine(target, Path.GetFileName(dir)));
		}

		internal static EItemUpdateStatus GetItemUpdateProgress(UGCUpdateHandle_t handle, out ulong processed, out ulong total)
		{
			// Copying happens inside SubmitItemUpdate, so an update is either not yet sent or already done.
			processed = 0;
			total = 0;
			return EItemUpdateStatus.k_EItemUpdateStatusInvalid;
		}

		internal static SteamAPICall_t SetSubscribed(PublishedFileId_t id, bool subscribe)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			WorkshopItem item;
			lock (gate) {
				workshop_items.TryGetValue(id.m_PublishedFileId, out item);
				if (item != null) {
					if (subscribe && !subscribed_items.Contains(item.id)) subscribed_items.Add(item.id);
					if (!subscribe) subscribed_items.Remove(item.id);
				}
			}
			EResult result = item != null ? EResult.k_EResultOK : EResult.k_EResultFileNotFound;
			if (subscribe) CallbackDispatcher.PostResult(call, new RemoteStorageSubscribePublishedFileResult_t { m_eResult = result, m_nPublishedFileId = id });
			else CallbackDispatcher.PostResult(call, new RemoteStorageUnsubscribePublishedFileResult_t { m_eResult = result, m_nPublishedFileId = id });
			if (item != null) WorkshopChanged?.Invoke(item);
			return call;
		}

		internal static uint GetItemState(PublishedFileId_t id)
		{
			lock (gate) {
				EItemState state = EItemState.k_EItemStateNone;
				bool subscribed = subscribed_items.Contains(id.m_PublishedFileId);
				bool installed = installed_items.ContainsKey(id.m_PublishedFileId);
				if (subscribed) state |= EItemState.k_EItemStateSubscribed;
				if (installed) state |= EItemState.k_EItemStateInstalled;
				if (subscribed && !installed) state |= EItemState.k_EItemStateNeedsUpdate;
				return (uint)state;
			}
		}

		internal static bool DownloadItem(PublishedFileId_t id)
		{
			WorkshopItem item;
			lock (gate) {
				workshop_items.TryGetValue(id.m_PublishedFileId, out item);
				if (item == null || item.content_folder == null) return false;
				installed_items[item.id] = item.content_folder;
			}
			CallbackDispatcher.Post(new DownloadItemResult_t { m_unAppID = item.app, m_nPublishedFileId = id, m_eResult = EResult.k_EResultOK });
			CallbackDispatcher.Post(new ItemInstalled_t { m_unAppID = item.app, m_nPublishedFileId = id });
			return true;
		}

		internal static bool GetItemInstallInfo(PublishedFileId_t id, out ulong size, out string folder, out uint timestamp)
		{
			size = 0; folder = string.Empty; timestamp = 0;
			lock (gate) {
				if (!installed_items.TryGetValue(id.m_PublishedFileId, out string f)) return false;
				folder = f;
				if (workshop_items.TryGetValue(id.m_PublishedFileId, out WorkshopItem item)) timestamp = item.time_updated;
			}
			if (Directory.Exists(folder)) size = (ulong)new DirectoryInfo(folder).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
			return true;
		}

		internal static SteamUGCDetails_t Details(WorkshopItem item)
		{
			string preview = null;
			if (item.preview_file != 0) ugc_files.TryGetValue(item.preview_file, out preview);
			return new SteamUGCDetails_t {
				m_nPublishedFileId = new PublishedFileId_t(item.id),
				m_eResult = EResult.k_EResultOK,
				m_eFileType = item.file_type,
				m_nCreatorAppID = item.app,
				m_nConsumerAppID = item.app,
				m_rgchTitle = item.title,
				m_rgchDescription = item.description,
				m_ulSteamIDOwner = item.owner,
				m_rtimeCreated = item.time_created,
				m_rtimeUpdated = item.time_updated,
				m_eVisibility = item.visibility,
				m_bAcceptedForUse = true,
				m_rgchTags = string.Join(",", item.tags),
				m_hFile = UGCHandle_t.Invalid,
				m_hPreviewFile = item.preview_file != 0 ? new UGCHandle_t(item.preview_file) : UGCHandle_t.Invalid,
				m_pchFileName = string.Empty,
				m_nPreviewFileSize = preview != null && File.Exists(preview) ? (int)new FileInfo(preview).Length : 0,
				m_rgchURL = string.Empty,
			};
		}

		internal static SteamAPICall_t RequestUGCDetails(PublishedFileId_t id)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			SteamUGCDetails_t details;
			lock (gate) {
				details = workshop_items.TryGetValue(id.m_PublishedFileId, out WorkshopItem item)
					? Details(item)
					: new SteamUGCDetails_t { m_nPublishedFileId = id, m_eResult = EResult.k_EResultFileNotFound, m_rgchTitle = string.Empty, m_rgchDescription = string.Empty };
			}
			CallbackDispatcher.PostResult(call, new SteamUGCRequestUGCDetailsResult_t { m_details = details });
			return call;
		}

		internal static UGCQueryHandle_t CreateUserQuery(AccountID_t account)
		{
			lock (gate) {
				ulong h = next_ugc_handle++;
				ugc_queries[h] = workshop_items.Values
					.Where(i => (uint)(i.owner & 0xFFFFFFFFUL) == account.m_AccountID)
					.OrderByDescending(i => i.time_created).ThenByDescending(i => i.id)
					.Select(i => i.id).ToList();
				return new UGCQueryHandle_t(h);
			}
		}

		internal static SteamAPICall_t SendQuery(UGCQueryHandle_t handle)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			uint count = 0;
			EResult result = EResult.k_EResultFail;
			lock (gate) {
				if (ugc_queries.TryGetValue(handle.m_UGCQueryHandle, out List<ulong> ids)) {
					count = (uint)ids.Count;
					result = EResult.k_EResultOK;
				}
			}
			CallbackDispatcher.PostResult(call, new SteamUGCQueryCompleted_t { m_handle = handle, m_eResult = result, m_unNumResultsReturned = count, m_unTotalMatchingResults = count });
			return call;
		}

		internal static bool GetQueryResult(UGCQueryHandle_t handle, uint index, out SteamUGCDetails_t details)
		{
			details = new SteamUGCDetails_t();
			lock (gate) {
				if (!ugc_queries.TryGetValue(handle.m_UGCQueryHandle, out List<ulong> ids) || index >= ids.Count) return false;
				if (!workshop_items.TryGetValue(ids[(int)index], out WorkshopItem item)) return false;
				details = Details(item);
				return true;
			}
		}

		internal static bool ReleaseQuery(UGCQueryHandle_t handle)
		{
			lock (gate) { return ugc_queries.Remove(handle.m_UGCQueryHandle); }
		}

		internal static string UGCFile(UGCHandle_t handle)
		{
			lock (gate) { return ugc_files.TryGetValue(handle.m_UGCHandle, out string path) && File.Exists(path) ? path : null; }
		}

		internal static ulong UGCOwner(UGCHandle_t handle)
		{
			lock (gate) { return workshop_items.Values.Where(i => i.preview_file == handle.m_UGCHandle).Select(i => i.owner).FirstOrDefault(); }
		}

		internal static SteamAPICall_t UGCDownload(UGCHandle_t handle)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			string path = UGCFile(handle);
			CallbackDispatcher.PostResult(call, new RemoteStorageDownloadUGCResult_t {
				m_eResult = path != null ? EResult.k_EResultOK : EResult.k_EResultFileNotFound,
				m_hFile = handle,
				m_nAppID = AppId,
				m_nSizeInBytes = path != null ? (int)new FileInfo(path).Length : 0,
				m_pchFileName = path != null ? Path.GetFileName(path) : string.Empty,
				m_ulSteamIDOwner = UGCOwner(handle),
			});
			return call;
		}

		internal static int UGCRead(UGCHandle_t handle, byte[] data, int size, uint offset)
		{
			string path = UGCFile(handle);
			if (path == null || data == null) return 0;
			byte[] all = File.ReadAllBytes(path);
			if (offset >= all.Length) return 0;
			int n = Math.Min(Math.Min(size, data.Length), all.Length - (int)offset);
			Buffer.BlockCopy(all, (int)offset, data, 0, n);
			return n;
		}
	}
}
