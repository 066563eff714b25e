// Stand-in for Steam's workshop (UGC) and remote-storage services (Steam is not available here), kept as files in the stand-in's folder:
// Folder/workshop/<item id>/item.json (the item's record), content/ (the uploaded folder) and preview.<ext>;
// Folder/workshop_users/<steamid>.json = {"subscribed": [ids], "installed": {id: time}}, the downloaded copies in Folder/downloads/<steamid>/<item id>.
// An upload moves on by one step a callback pump (PreparingConfig, UploadingContent in 32 KB pieces, CommittingChanges) and is then published.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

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
			public Dictionary<string, string> key_value_tags = new Dictionary<string, string>();
			public ERemoteStoragePublishedFileVisibility visibility;
			public uint time_created;
			public uint time_updated;
			public string preview;
		}

		internal sealed class UserItems
		{
			public List<ulong> subscribed = new List<ulong>();
			public Dictionary<ulong, uint> installed = new Dictionary<ulong, uint>();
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

		private sealed class Upload
		{
			public ItemUpdate update;
			public SteamAPICall_t call;
			public EItemUpdateStatus status = EItemUpdateStatus.k_EItemUpdateStatusPreparingConfig;
			public ulong processed, total;
		}

		/// <summary>The callback that moves the uploads on, one step a pump.</summary>
		private struct UploadStep_t { public ulong handle; }

		private static readonly Dictionary<ulong, ItemUpdate> item_updates = new Dictionary<ulong, ItemUpdate>();
		private static readonly Dictionary<ulong, Upload> uploads = new Dictionary<ulong, Upload>();
		private static readonly Dictionary<ulong, List<ulong>> ugc_queries = new Dictionary<ulong, List<ulong>>();
		private static ulong next_ugc_handle = 1;
		private static Callback<UploadStep_t> upload_steps;
		private const ulong upload_piece = 32 * 1024;

		private static uint Now() { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

		internal static string ItemFolder(ulong id) { return Path.Combine(Folder, "workshop", id.ToString()); }

		private static string UserItemsPath() { return Path.Combine(Directory.CreateDirectory(Path.Combine(Folder, "workshop_users")).FullName, LocalUser.m_SteamID + ".json"); }

		private static string DownloadFolder(ulong id) { return Path.Combine(Folder, "downloads", LocalUser.m_SteamID.ToString(), id.ToString()); }

		internal static WorkshopItem ReadItem(ulong id) { return ReadJson<WorkshopItem>(Path.Combine(ItemFolder(id), "item.json")); }

		private static void WriteItem(WorkshopItem item)
		{
			Directory.CreateDirectory(ItemFolder(item.id));
			WriteFileAtomic(Path.Combine(ItemFolder(item.id), "item.json"), JsonConvert.SerializeObject(item, Formatting.Indented));
		}

		private static List<WorkshopItem> AllItems()
		{
			string dir = Path.Combine(Folder, "workshop");
			if (!Directory.Exists(dir)) return new List<WorkshopItem>();
			return Directory.GetDirectories(dir).Select(d => ulong.TryParse(Path.GetFileName(d), out ulong id) ? ReadItem(id) : null).Where(i => i != null).ToList();
		}

		internal static UserItems ReadUserItems() { return ReadJson<UserItems>(UserItemsPath()) ?? new UserItems(); }

		private static void WriteUserItems(UserItems items) { WriteFileAtomic(UserItemsPath(), JsonConvert.SerializeObject(items, Formatting.Indented)); }

		private static ulong FolderSize(string dir) { return Directory.Exists(dir) ? (ulong)new DirectoryInfo(dir).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0; }

		internal static SteamAPICall_t CreateItem(AppId_t app, EWorkshopFileType type)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			// Steam assigns item ids on its servers. This stub puts the low 24 bits of the local
			// SteamID above 24 free bits and takes one past the highest id in that block. For
			// example, SteamID bits 0x123 give the prefix 0x123000000, so the first item is
			// 0x123000001.
			ulong prefix = (LocalUser.m_SteamID & 0xFFFFFFUL) << 24;
			ulong last = AllItems().Select(i => i.id).Where(i => (i & ~0xFFFFFFUL) == prefix).DefaultIfEmpty(prefix).Max();
			WorkshopItem item = new WorkshopItem { id = last + 1, owner = LocalUser.m_SteamID, app = app, file_type = type, time_created = Now(), time_updated = Now() };
			WriteItem(item);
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
			lock (gate) {
				if (item_updates.TryGetValue(handle.m_UGCUpdateHandle, out ItemUpdate u) && !u.submitted) {
					u.submitted = true;
					uploads[handle.m_UGCUpdateHandle] = new Upload { update = u, call = call };
					upload_steps ??= Callback<UploadStep_t>.Create(UploadStep);
				} else {
					CallbackDispatcher.PostResult(call, new SubmitItemUpdateResult_t { m_eResult = EResult.k_EResultFail });
					return call;
				}
			}
			// Steam reports the real transfer. This stub moves one step on each callback pump.
			// Content counts out 32 KB a pump, so 100 KB takes four pumps (32, 64, 96 and 100 KB)
			// before committing.
			CallbackDispatcher.Post(new UploadStep_t { handle = handle.m_UGCUpdateHandle });
			return call;
		}

		private static void UploadStep(UploadStep_t step)
		{
			Upload up;
			lock (gate) { if (!uploads.TryGetValue(step.handle, out up)) return; }
			switch (up.status) {
				case EItemUpdateStatus.k_EItemUpdateStatusPreparingConfig:
					up.total = FolderSize(up.update.content) + (up.update.preview != null && File.Exists(up.update.preview) ? (ulong)new FileInfo(up.update.preview).Length : 0);
					up.status = EItemUpdateStatus.k_EItemUpdateStatusUploadingContent;
					break;
				case EItemUpdateStatus.k_EItemUpdateStatusUploadingContent:
					up.processed = Math.Min(up.total, up.processed + upload_piece);
					if (up.processed >= up.total) up.status = EItemUpdateStatus.k_EItemUpdateStatusCommittingChanges;
					break;
				default:
					lock (gate) { uploads.Remove(step.handle); }
					// The item record and files change only on this last pump, so a failed copy
					// leaves the item as it was before the update.
					CallbackDispatcher.PostResult(up.call, new SubmitItemUpdateResult_t { m_eResult = Publish(up.update) });
					return;
			}
			CallbackDispatcher.Post(step);
		}

		/// <summary>Copies the update's folder and preview into the item and writes its record.</summary>
		private static EResult Publish(ItemUpdate u)
		{
			WorkshopItem item = ReadItem(u.item);
			if (item == null) return EResult.k_EResultFileNotFound;
			try {
				if (u.content != null) {
					string target = Path.Combine(ItemFolder(item.id), "content");
					if (Directory.Exists(target)) Directory.Delete(target, true);
					CopyFolder(u.content, target);
				}
				if (u.preview != null) {
					item.preview = "preview" + Path.GetExtension(u.preview);
					File.Copy(u.preview, Path.Combine(ItemFolder(item.id), item.preview), true);
				}
			} catch (IOException) {
				return EResult.k_EResultFileNotFound;
			}
			if (u.title != null) item.title = u.title;
			if (u.description != null) item.description = u.description;
			if (u.language != null) item.language = u.language;
			if (u.metadata != null) item.metadata = u.metadata;
			if (u.visibility.HasValue) item.visibility = u.visibility.Value;
			if (u.tags != null) item.tags = u.tags;
			foreach (string k in u.removed_keys) item.key_value_tags.Remove(k);
			foreach (KeyValuePair<string, string> kv in u.added_keys) item.key_value_tags[kv.Key] = kv.Value;
			item.time_updated = Now();
			WriteItem(item);
			return EResult.k_EResultOK;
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
			processed = 0;
			total = 0;
			lock (gate) {
				if (!uploads.TryGetValue(handle.m_UGCUpdateHandle, out Upload up)) return EItemUpdateStatus.k_EItemUpdateStatusInvalid;
				processed = up.processed;
				total = up.total;
				return up.status;
			}
		}

		internal static SteamAPICall_t SetSubscribed(PublishedFileId_t id, bool subscribe)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			WorkshopItem item = ReadItem(id.m_PublishedFileId);
			if (item != null) {
				UserItems mine = ReadUserItems();
				if (subscribe && !mine.subscribed.Contains(item.id)) mine.subscribed.Add(item.id);
				if (!subscribe) {
					mine.subscribed.Remove(item.id);
					mine.installed.Remove(item.id);
					if (Directory.Exists(DownloadFolder(item.id))) Directory.Delete(DownloadFolder(item.id), true);
				}
				WriteUserItems(mine);
			}
			EResult result = item != null ? EResult.k_EResultOK : EResult.k_EResultFileNotFound;
			if (subscribe) CallbackDispatcher.PostResult(call, new RemoteStorageSubscribePublishedFileResult_t { m_eResult = result, m_nPublishedFileId = id });
			else CallbackDispatcher.PostResult(call, new RemoteStorageUnsubscribePublishedFileResult_t { m_eResult = result, m_nPublishedFileId = id });
			return call;
		}

		internal static uint GetNumSubscribedItems() { return (uint)ReadUserItems().subscribed.Count; }

		internal static uint GetSubscribedItems(PublishedFileId_t[] ids, uint max)
		{
			List<ulong> subscribed = ReadUserItems().subscribed;
			uint n = Math.Min(Math.Min(max, (uint)ids.Length), (uint)subscribed.Count);
			for (int i = 0; i < n; i++) ids[i] = new PublishedFileId_t(subscribed[i]);
			return n;
		}

		internal static uint GetItemState(PublishedFileId_t id)
		{
			UserItems mine = ReadUserItems();
			WorkshopItem item = ReadItem(id.m_PublishedFileId);
			EItemState state = EItemState.k_EItemStateNone;
			bool subscribed = mine.subscribed.Contains(id.m_PublishedFileId);
			bool installed = mine.installed.TryGetValue(id.m_PublishedFileId, out uint time) && Directory.Exists(DownloadFolder(id.m_PublishedFileId));
			if (subscribed) state |= EItemState.k_EItemStateSubscribed;
			if (installed) state |= EItemState.k_EItemStateInstalled;
			if (subscribed && (!installed || (item != null && item.time_updated > time))) state |= EItemState.k_EItemStateNeedsUpdate;
			return (uint)state;
		}

		/// <summary>Copies the item's uploaded folder to this user's downloads; done at once, reported on the next pump.</summary>
		internal static bool DownloadItem(PublishedFileId_t id)
		{
			WorkshopItem item = ReadItem(id.m_PublishedFileId);
			string content = item != null ? Path.Combine(ItemFolder(item.id), "content") : null;
			if (content == null || !Directory.Exists(content)) return false;
			string target = DownloadFolder(item.id);
			if (Directory.Exists(target)) Directory.Delete(target, true);
			CopyFolder(content, target);
			UserItems mine = ReadUserItems();
			mine.installed[item.id] = item.time_updated;
			WriteUserItems(mine);
			CallbackDispatcher.Post(new DownloadItemResult_t { m_unAppID = item.app, m_nPublishedFileId = id, m_eResult = EResult.k_EResultOK });
			CallbackDispatcher.Post(new ItemInstalled_t { m_unAppID = item.app, m_nPublishedFileId = id });
			return true;
		}

		internal static bool GetItemInstallInfo(PublishedFileId_t id, out ulong size, out string folder, out uint timestamp)
		{
			size = 0; folder = string.Empty; timestamp = 0;
			if (!ReadUserItems().installed.TryGetValue(id.m_PublishedFileId, out timestamp) || !Directory.Exists(DownloadFolder(id.m_PublishedFileId))) return false;
			folder = DownloadFolder(id.m_PublishedFileId).Replace('\\', '/');
			size = FolderSize(folder);
			return true;
		}

		/// <summary>An item's preview file is fetched through a UGC handle equal to the item's id.</summary>
		internal static SteamUGCDetails_t Details(WorkshopItem item)
		{
			string preview = item.preview != null ? Path.Combine(ItemFolder(item.id), item.preview) : null;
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
				m_hPreviewFile = preview != null ? new UGCHandle_t(item.id) : UGCHandle_t.Invalid,
				m_pchFileName = string.Empty,
				m_nPreviewFileSize = preview != null && File.Exists(preview) ? (int)new FileInfo(preview).Length : 0,
				m_rgchURL = string.Empty,
			};
		}

		internal static SteamAPICall_t RequestUGCDetails(PublishedFileId_t id)
		{
			SteamAPICall_t call = CallbackDispatcher.NewCall();
			WorkshopItem item = ReadItem(id.m_PublishedFileId);
			SteamUGCDetails_t details = item != null
				? Details(item)
				: new SteamUGCDetails_t { m_nPublishedFileId = id, m_eResult = EResult.k_EResultFileNotFound, m_rgchTitle = string.Empty, m_rgchDescription = string.Empty };
			CallbackDispatcher.PostResult(call, new SteamUGCRequestUGCDetailsResult_t { m_details = details });
			return call;
		}

		internal static UGCQueryHandle_t CreateUserQuery(AccountID_t account)
		{
			List<ulong> ids = AllItems()
				.Where(i => (uint)(i.owner & 0xFFFFFFFFUL) == account.m_AccountID)
				.OrderByDescending(i => i.time_created).ThenByDescending(i => i.id)
				.Select(i => i.id).ToList();
			lock (gate) {
				ulong h = next_ugc_handle++;
				ugc_queries[h] = ids;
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
			ulong id;
			lock (gate) {
				if (!ugc_queries.TryGetValue(handle.m_UGCQueryHandle, out List<ulong> ids) || index >= ids.Count) return false;
				id = ids[(int)index];
			}
			WorkshopItem item = ReadItem(id);
			if (item == null) return false;
			details = Details(item);
			return true;
		}

		internal static bool ReleaseQuery(UGCQueryHandle_t handle)
		{
			lock (gate) { return ugc_queries.Remove(handle.m_UGCQueryHandle); }
		}

		internal static string UGCFile(UGCHandle_t handle)
		{
			WorkshopItem item = handle == UGCHandle_t.Invalid ? null : ReadItem(handle.m_UGCHandle);
			string path = item?.preview != null ? Path.Combine(ItemFolder(item.id), item.preview) : null;
			return path != null && File.Exists(path) ? path : null;
		}

		internal static ulong UGCOwner(UGCHandle_t handle)
		{
			return handle == UGCHandle_t.Invalid ? 0 : ReadItem(handle.m_UGCHandle)?.owner ?? 0;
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
