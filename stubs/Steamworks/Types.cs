// Stand-in for Steamworks.NET's id and handle types (CSteamID, AppId_t, PublishedFileId_t, UGC/leaderboard handles, SteamAPICall_t); Steam is not available here.
namespace Steamworks
{
	public struct CSteamID : System.IEquatable<CSteamID>
	{
		public static readonly CSteamID Nil = new CSteamID();
		public ulong m_SteamID;

		public CSteamID(ulong ulSteamID) { m_SteamID = ulSteamID; }

		/// <summary>
		/// Only zero counts as invalid here; Steamworks also rejects ids whose account type or
		/// universe is out of range.
		/// </summary>
		public bool IsValid() { return m_SteamID != 0; }
		// Account type lives in bits 52-55; 8 is a chat room (a lobby).
		public bool IsLobby() { return ((m_SteamID >> 52) & 0xF) == 8; }
		public AccountID_t GetAccountID() { return new AccountID_t((uint)(m_SteamID & 0xFFFFFFFFUL)); }

		public static explicit operator CSteamID(ulong value) { return new CSteamID(value); }
		public static explicit operator ulong(CSteamID that) { return that.m_SteamID; }
		public static bool operator ==(CSteamID x, CSteamID y) { return x.m_SteamID == y.m_SteamID; }
		public static bool operator !=(CSteamID x, CSteamID y) { return x.m_SteamID != y.m_SteamID; }
		public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
		public override bool Equals(object other) { return other is CSteamID o && o.m_SteamID == m_SteamID; }
		public override int GetHashCode() { return m_SteamID.GetHashCode(); }
		public override string ToString() { return m_SteamID.ToString(); }
	}

	public struct AccountID_t
	{
		public uint m_AccountID;
		public AccountID_t(uint value) { m_AccountID = value; }
		public static bool operator ==(AccountID_t x, AccountID_t y) { return x.m_AccountID == y.m_AccountID; }
		public static bool operator !=(AccountID_t x, AccountID_t y) { return x.m_AccountID != y.m_AccountID; }
		public override bool Equals(object other) { return other is AccountID_t o && o.m_AccountID == m_AccountID; }
		public override int GetHashCode() { return m_AccountID.GetHashCode(); }
		public override string ToString() { return m_AccountID.ToString(); }
	}

	public struct AppId_t
	{
		public static readonly AppId_t Invalid = new AppId_t(0);
		public uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
		public static explicit operator AppId_t(uint value) { return new AppId_t(value); }
		public static explicit operator uint(AppId_t that) { return that.m_AppId; }
		public static bool operator ==(AppId_t x, AppId_t y) { return x.m_AppId == y.m_AppId; }
		public static bool operator !=(AppId_t x, AppId_t y) { return x.m_AppId != y.m_AppId; }
		public override bool Equals(object other) { return other is AppId_t o && o.m_AppId == m_AppId; }
		public override int GetHashCode() { return m_AppId.GetHashCode(); }
		public override string ToString() { return m_AppId.ToString(); }
	}

	public struct PublishedFileId_t
	{
		public ulong m_PublishedFileId;
		public PublishedFileId_t(ulong value) { m_PublishedFileId = value; }
		public static explicit operator PublishedFileId_t(ulong value) { return new PublishedFileId_t(value); }
		public static explicit operator ulong(PublishedFileId_t that) { return that.m_PublishedFileId; }
		public static bool operator ==(PublishedFileId_t x, PublishedFileId_t y) { return x.m_PublishedFileId == y.m_PublishedFileId; }
		public static bool operator !=(PublishedFileId_t x, PublishedFileId_t y) { return x.m_PublishedFileId != y.m_PublishedFileId; }
		public override bool Equals(object other) { return other is PublishedFileId_t o && o.m_PublishedFileId == m_PublishedFileId; }
		public override int GetHashCode() { return m_PublishedFileId.GetHashCode(); }
		public override string ToString() { return m_PublishedFileId.ToString(); }
	}

	public struct UGCHandle_t
	{
		public static readonly UGCHandle_t Invalid = new UGCHandle_t(0xffffffffffffffff);
		public ulong m_UGCHandle;
		public UGCHandle_t(ulong value) { m_UGCHandle = value; }
		public static bool operator ==(UGCHandle_t x, UGCHandle_t y) { return x.m_UGCHandle == y.m_UGCHandle; }
		public static bool operator !=(UGCHandle_t x, UGCHandle_t y) { return x.m_UGCHandle != y.m_UGCHandle; }
		public override bool Equals(object other) { return other is UGCHandle_t o && o.m_UGCHandle == m_UGCHandle; }
		public override int GetHashCode() { return m_UGCHandle.GetHashCode(); }
		public override string ToString() { return m_UGCHandle.ToString(); }
	}

	public struct UGCQueryHandle_t
	{
		public ulong m_UGCQueryHandle;
		public UGCQueryHandle_t(ulong value) { m_UGCQueryHandle = value; }
		public override string ToString() { return m_UGCQueryHandle.ToString(); }
	}

	public struct UGCUpdateHandle_t
	{
		public ulong m_UGCUpdateHandle;
		public UGCUpdateHandle_t(ulong value) { m_UGCUpdateHandle = value; }
		public override string ToString() { return m_UGCUpdateHandle.ToString(); }
	}

	public struct SteamAPICall_t
	{
		public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
		public ulong m_SteamAPICall;
		public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
		public override string ToString() { return m_SteamAPICall.ToString(); }
	}

	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;
		public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
		public override string ToString() { return m_SteamLeaderboard.ToString(); }
	}

	public struct SteamLeaderboardEntries_t
	{
		public ulong m_SteamLeaderboardEntries;
		public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
		public override string ToString() { return m_SteamLeaderboardEntries.ToString(); }
	}
}
