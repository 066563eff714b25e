/*
 * Tracks the local player's company during a game and mirrors its progress to Steam stats,
 * achievements and leaderboards. Each frame, Update reads cash, fully developed colonies, net
 * worth and the current year from the simulation. It raises stored high-water marks and pushes
 * changes through UpdateStats, UpdateAchievements and the leaderboard requests. Leaderboard work
 * runs one request at a time: the upload and download flags mark a request in flight, later
 * requests wait in LeaderBoardEntries, and each completion handler starts the next one. OnEnable
 * registers the Steam handlers before Start asks for the current stats, whose arrival loads
 * achievements and stats into the public fields.
 */
using UnityEngine;
using Steamworks;
using System;
using System.Collections.Generic;

public class SteamStatsLeaderBoardAchievementScript : MonoBehaviour
{

	/// <summary>
	/// Reused buffer that GetDownloadedLeaderboardEntry fills for each downloaded row, before its
	/// rank, user and score are copied into the panel.
	/// </summary>
	private LeaderboardEntry_t leaderboardEntry;
	/// <summary>
	/// True while an upload is in flight, from UploadLeaderBoardEntry until
	/// OnLeaderboardScoreUploaded or a failed find clears it. Together with download it is the busy
	/// flag that sends new requests to the queue.
	/// </summary>
	public bool upload = false;
	/// <summary>
	/// True while a download is in flight, from DownloadLeaderBoardEntry until
	/// OnLeaderboardScoresDownloadedAroundUser or a failed find clears it.
	/// </summary>
	public bool download = false;
	/// <summary>
	/// Picks the upload method for the in-flight upload: true forces the new score over the stored
	/// one, false keeps the better of the two.
	/// </summary>
	public bool ranked = false;
	private bool top5 = false;
	/// <summary>
	/// Score for the in-flight upload, held here because the FindLeaderboard result arrives later
	/// and must know what to send.
	/// </summary>
	public int score = 0;
	/// <summary>
	/// Handle to the set of entries from the last download, read row by row in the download
	/// handler.
	/// </summary>
	private SteamLeaderboardEntries_t m_SteamLeaderboardEntries;
	private Texture2D m_Icon;

	/// <summary>
	/// These Callbacks fire for any matching Steam event, while the CallResults below fire only for
	/// the API call handle passed to their Set.
	/// </summary>
	protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserStatsStored_t> m_UserStatsStored;
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;
	protected Callback<UserStatsUnloaded_t> m_UserStatsUnloaded;
	protected Callback<UserAchievementIconFetched_t> m_UserAchievementIconFetched;

	private CallResult<UserStatsReceived_t> UserStatsReceived;
	private CallResult<LeaderboardFindResult_t> LeaderboardFindResult;
	private CallResult<LeaderboardScoresDownloaded_t> LeaderboardScoresDownloadedTop;
	private CallResult<LeaderboardScoresDownloaded_t> LeaderboardScoresDownloadedAroundUser;
	private CallResult<LeaderboardScoresDownloaded_t> LeaderboardScoresDownloadedTop5;
	private CallResult<LeaderboardScoreUploaded_t> LeaderboardScoreUploaded;
	private CallResult<LeaderboardUGCSet_t> LeaderboardUGCSet;
	private CallResult<NumberOfCurrentPlayers_t> NumberOfCurrentPlayers;
	private CallResult<GlobalAchievementPercentagesReady_t> GlobalAchievementPercentagesReady;
	private CallResult<GlobalStatsReceived_t> GlobalStatsReceived;

	/// <summary>
	/// Each s_ field mirrors the Steam stat with the same name minus the prefix; GetStats fills
	/// them and UpdateStats writes them back.
	/// </summary>
	public int s_maxCash = 0;
	public int s_version = 0;
	public int s_peopleTransported = 0;
	public int s_builtColonies = 0;
	public int s_builtColoniesMaxDevelopment = 0;
	public int s_interstellarFlights = 0;

	/// <summary>
	/// Each a_ field mirrors the achievement with the same name minus the prefix; once true,
	/// UpdateAchievements no longer sets it.
	/// </summary>
	public bool a_maxCash1M = false;
	public bool a_maxCash10M = false;
	public bool a_maxCash100M = false;
	public bool a_peopleTransported1B = false;
	public bool a_builtColonies1 = false;
	public bool a_builtColoniesMaxDevelopment1 = false;
	public bool a_interstellarFlights1 = false;
	public bool a_10yearMilestone = false;
	public bool a_25yearMilestone = false;
	public bool a_50yearMilestone = false;

	/// <summary>
	/// Highest net worth uploaded during this run; starting at 0 means the first positive net worth
	/// triggers an upload.
	/// </summary>
	public float networth = 0.0f;
	/// <summary>
	/// Highest net-worth-per-year value uploaded during this run, compared the same way as
	/// networth.
	/// </summary>
	public float networthOverTime = 0.0f;

	/// <summary>
	/// One queued leaderboard request: when upload is true it sends score using the ranked method,
	/// otherwise it downloads the rows around the user.
	/// </summary>
	[Serializable]
	public class LeaderBoardEntry
	{
		public string leaderboard;
		public int score;
		public bool upload;
		public bool ranked;
		public bool download;
	}

	/// <summary>
	/// First-in, first-out queue, with index 0 started next. It holds at most one upload and one
	/// download per board name, because the enqueue methods merge duplicates.
	/// </summary>
	public List<LeaderBoardEntry> LeaderBoardEntries = new List<LeaderBoardEntry>();

	/// <summary>
	/// Set once each by Update when the year passes a threshold; UpdateAchievements reads them to
	/// grant the milestone achievements.
	/// </summary>
	public bool isAfter10Years = false;
	public bool isAfter25Years = false;
	public bool isAfter50Years = false;

	/// <summary>
	/// Default skill, also restored by the reset in GetStats.
	/// </summary>
	public float s_skill = 1000.0f;

	/// <summary>
	/// Prefix for leaderboard names, such as "Normal" in the names GetStats uses; while it is
	/// empty, Update does no leaderboard work.
	/// </summary>
	public string difficulty = string.Empty;

	/// <summary>
	/// Creates every handler before any Steam request is made, so replies to the calls in Start and
	/// Update have somewhere to land.
	/// </summary>
	public void OnEnable()
	{
		m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnUserAchievementStored);
		m_UserStatsUnloaded = Callback<UserStatsUnloaded_t>.Create(OnUserStatsUnloaded);
		m_UserAchievementIconFetched = Callback<UserAchievementIconFetched_t>.Create(OnUserAchievementIconFetched);

		UserStatsReceived = CallResult<UserStatsReceived_t>.Create(OnUserStatsReceived);
		LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
		LeaderboardScoresDownloadedAroundUser = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloadedAroundUser);
		LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
		NumberOfCurrentPlayers = CallResult<NumberOfCurrentPlayers_t>.Create(OnNumberOfCurrentPlayers);
		GlobalAchievementPercentagesReady = CallResult<GlobalAchievementPercentagesReady_t>.Create(OnGlobalAchievementPercentagesReady);
		LeaderboardUGCSet = CallResult<LeaderboardUGCSet_t>.Create(OnLeaderboardUGCSet);
		GlobalStatsReceived = CallResult<GlobalStatsReceived_t>.Create(OnGlobalStatsReceived);
	}

	/// <summary>
	/// The reply arrives through the OnUserStatsReceived callback, which loads achievements and
	/// stats.
	/// </summary>
	void Start()
	{
		SteamUserStats.RequestCurrentStats();
	}

	/// <summary>
	/// Polls the simulation each frame and reports only values that beat their stored maximum, so
	/// repeated frames with no change send nothing.
	/// </summary>
	void Update()
	{
		// Skips all work when there is no simulation, or when the local company id is -5.
		if (Globals.simulation_master != null && Globals.local_computer_company_id != -5)
		{
			// High-water mark: the stat is written only when cash rises above the previous
			// maximum, so a falling balance never lowers maxCash; the value is truncated to int.
			if (Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[Globals.local_computer_company_id].cash > s_maxCash)
			{
				s_maxCash = (int)Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[Globals.local_computer_company_id].cash;
				UpdateStats();
				UpdateAchievements();
			}

			// Recounted from zero every frame, so the count reflects the current state of the
			// spaceports.
			int colonies = 0;

			foreach (Spaceport sp in Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports)
			{
				// Counts a spaceport only if the local company founded its colony and the host
				// planetoid's development is exactly 1.0f.
				if (sp.colony_founded_by_which_company == Globals.local_computer_company_id && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[sp.planetoid_id_of_host].GetComponent<Planetoid>().development == 1.0f)
				{
					colonies++;
				}
			}

			// Only an increase is stored, so losing a colony never lowers
			// builtColoniesMaxDevelopment.
			if (colonies > s_builtColoniesMaxDevelopment)
			{
				s_builtColoniesMaxDevelopment = colonies;
				UpdateStats();
				UpdateAchievements();
			}

			if (difficulty != string.Empty)
			{
				// Uploads whenever net worth beats the best value seen this run; it is sent
				// unranked, so Steam keeps the better score.
				if (Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetCompanysNetWorth(Globals.local_computer_company_id) > networth)
				{
					var nw = Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetCompanysNetWorth(Globals.local_computer_company_id);
					networth = nw;

					UploadLeaderBoardEntry(difficulty + " Net Worth", (int)nw, false);
				}

				// Requires a positive date before the per-year ratio is computed.
				if (Globals.simulation_master.GetComponent<Simulation_Master>().current_date > 0)
				{
					// Divides net worth by one plus the number of 360-day years elapsed. For
					// example, date 720 gives a divisor of 1 + 2 = 3, so a net worth of 900000
					// becomes 300000, which is uploaded if it beats networthOverTime.
					if ((Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetCompanysNetWorth(Globals.local_computer_company_id) / (1 + (Globals.simulation_master.GetComponent<Simulation_Master>().current_date / 360))) > networthOverTime)
					{
						var nw = Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetCompanysNetWorth(Globals.local_computer_company_id) / (1 + (Globals.simulation_master.GetComponent<Simulation_Master>().current_date / 360));
						networthOverTime = nw;

						UploadLeaderBoardEntry(difficulty + " Net Worth Over Time", (int)nw, false);
					}
				}

				// The flag is set first so this block runs only once. The upload and download
				// queue behind any request in flight, then the panel is filled and the game is
				// paused. UpdateAchievements runs last, so it sees the new flag and grants the
				// milestone.
				if (Globals.simulation_master.GetComponent<Simulation_Master>().current_year >= 2060 && isAfter10Years == false)
				{
					isAfter10Years = true;

					var nw = (int)Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetCompanysNetWorth(Globals.local_computer_company_id);
					UploadLeaderBoardEntry(difficulty + " Net Worth After 10 Years", nw, false);
					DownloadLeaderBoardEntry(difficulty + " Net Worth After 10 Years");
					Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.LeaderBoard_panel.GetComponent<CompanyLeaderBoardMenuScript>().PopulateLeaderBoard("10 Year Milestone", true, false, true);

					// Pausing uses both a zero game speed and the paused flag.
					Globals.simulation_master.GetComponent<Simulation_Master>().UpdateGameSpeed(0);
					Globals.simulation_master.GetComponent<Simulation_Master>().game_is_paused = true;

					UpdateAchievements();
				}

				// Same sequence for 2075, with the 25-year board and a longer panel message.
				if (Globals.simulation_master.GetComponent<Simulation_Master>().current_year >= 2075 && isAfter25Years == false)
				{
					isAfter25Years = true;

					var nw = (int)Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetCompanysNetWorth(Globals.local_computer_company_id);

					UploadLeaderBoardEntry(difficulty + " Net Worth After 25 Years", nw, false);
					DownloadLeaderBoardEntry(difficulty + " Net Worth After 25 Years");
					Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.LeaderBoard_panel.GetComponent<CompanyLeaderBoardMenuScript>().PopulateLeaderBoard("25 Year Milestone\nYou can continue playing, however new content is sparse beyond this point.  More will be added throughout Early Access", true, true, true);

					Globals.simulation_master.GetComponent<Simulation_Master>().UpdateGameSpeed(0);
					Globals.simulation_master.GetComponent<Simulation_Master>().game_is_paused = true;

					UpdateAchievements();
				}

				// Same sequence for 2100, with the 50-year board.
				if (Globals.simulation_master.GetComponent<Simulation_Master>().current_year >= 2100 && isAfter50Years == false)
				{
					isAfter50Years = true;

					var nw = (int)Globals.simulation_master.GetComponent<Financial_Calculations_Script>().GetCompanysNetWorth(Globals.local_computer_company_id);

					UploadLeaderBoardEntry(difficulty + " Net Worth After 50 Years", nw, false);
					DownloadLeaderBoardEntry(difficulty + " Net Worth After 50 Years");
					Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.LeaderBoard_panel.GetComponent<CompanyLeaderBoardMenuScript>().PopulateLeaderBoard("50 Year Milestone\nYou can continue playing, however new content is sparse beyond this point.  More will be added throughout Early Access", true, true, true);

					Globals.simulation_master.GetComponent<Simulation_Master>().UpdateGameSpeed(0);
					Globals.simulation_master.GetComponent<Simulation_Master>().game_is_paused = true;

					UpdateAchievements();
				}
			}
		}
	}

	/// <summary>
	/// Stats for the local Steam user load achievements first and then stats, so a version reset in
	/// GetStats can clear the achievement flags just read. Stats for any other user go to
	/// SteamLobbyScript on the same GameObject to refresh the lobby skill rating.
	/// </summary>
	private void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
		if (pCallback.m_steamIDUser == Steamworks.SteamUser.GetSteamID())
		{
			GetAchievements();
			GetStats();
		}
		else
		{
			gameObject.GetComponent<SteamLobbyScript>().UpdateLobbySkillRating();
		}
	}

	/// <summary>
	/// CallResult overload for an explicit stats request; it only logs the game id, result and
	/// user.
	/// </summary>
	private void OnUserStatsReceived(UserStatsReceived_t pCallback, bool bIOFailure)
	{
		UnityEngine.Debug.Log("[" + 1102 + " - UserStatsReceived] - " + pCallback.m_nGameID + " -- " + pCallback.m_eResult + " -- " + pCallback.m_steamIDUser);
	}

	private void OnUserStatsStored(UserStatsStored_t pCallback)
	{
	}

	private void OnUserAchievementStored(UserAchievementStored_t pCallback)
	{
	}

	/// <summary>
	/// When the board is found without an I/O failure, it starts the upload and/or download named
	/// by the flags and hands each call handle to its CallResult, so the completion handler
	/// continues the chain.
	/// </summary>
	private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		if (pCallback.m_bLeaderboardFound != 0 && !bIOFailure)
		{
			if (upload == true)
			{
				if (ranked)
				{
					// ForceUpdate replaces even a higher stored score, which is how the reset in
					// GetStats writes 0 to every board.
					SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(pCallback.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, score, null, 0);
					LeaderboardScoreUploaded.Set(hSteamAPICall);
				}
				else
				{
					// KeepBest leaves the stored score unless the new one is better.
					SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(pCallback.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
					LeaderboardScoreUploaded.Set(hSteamAPICall);
				}
			}

			if (download == true)
			{
				// The range -2 to 2 is relative to the user, giving up to five rows: two above,
				// the user, and two below.
				SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(pCallback.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -2, 2);
				LeaderboardScoresDownloadedAroundUser.Set(hSteamAPICall);
			}
		}
		else
		{
			// The board was not found, so this request ends here and the next queued one starts.
			upload = false;
			download = false;
			ranked = false;

			StartNextQueuedLeaderBoardEntry();
		}
	}

	/// <summary>
	/// Clears the download flag, then copies each row into the matching row of the panel's
	/// world_companies: rank after "#", Steam persona name, and score after "$". Afterwards it
	/// starts the next queued request.
	/// </summary>
	private void OnLeaderboardScoresDownloadedAroundUser(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
	{
		m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;

		download = false;

		if (pCallback.m_cEntryCount > 0)
		{
			for (int i = 0; i < pCallback.m_cEntryCount; i++)
			{
				int[] pDetails = new int[3];
				SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, i, out leaderboardEntry, pDetails, 3);

				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.LeaderBoard_panel.GetComponent<CompanyLeaderBoardMenuScript>().world_companies[i].gameObject.SetActive(true);
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.LeaderBoard_panel.GetComponent<CompanyLeaderBoardMenuScript>().world_companies[i].position.GetComponent<TMPro.TextMeshProUGUI>().text = "#" + leaderboardEntry.m_nGlobalRank;
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.LeaderBoard_panel.GetComponent<CompanyLeaderBoardMenuScript>().world_companies[i].player_name.GetComponent<TMPro.TextMeshProUGUI>().text = SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.LeaderBoard_panel.GetComponent<CompanyLeaderBoardMenuScript>().world_companies[i].net_worth.GetComponent<TMPro.TextMeshProUGUI>().text = "$" + leaderboardEntry.m_nScore;
			}
		}

		StartNextQueuedLeaderBoardEntry();
	}

	/// <summary>
	/// Clears the upload flags so the next queued request can start at once.
	/// </summary>
	private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
	{
		upload = false;
		ranked = false;

		if (pCallback.m_nGlobalRankNew == 1 && pCallback.m_bScoreChanged == 1)
		{
		}

		StartNextQueuedLeaderBoardEntry();
	}

	// Takes the oldest queued request, if any, and starts it.
	private void StartNextQueuedLeaderBoardEntry()
	{
		if (LeaderBoardEntries.Count > 0)
		{
			var entry = LeaderBoardEntries[0];
			LeaderBoardEntries.RemoveAt(0);

			//do next item in list
			if (entry.upload)
			{
				UploadLeaderBoardEntry(entry.leaderboard, entry.score, entry.ranked);
			}
			else
			{
				DownloadLeaderBoardEntry(entry.leaderboard);
			}
		}
	}

	private void OnNumberOfCurrentPlayers(NumberOfCurrentPlayers_t pCallback, bool bIOFailure)
	{
		UnityEngine.Debug.Log("[" + NumberOfCurrentPlayers_t.k_iCallback + " - NumberOfCurrentPlayers] - " + pCallback.m_bSuccess + " -- " + pCallback.m_cPlayers);
	}

	private void OnUserStatsUnloaded(UserStatsUnloaded_t pCallback)
	{
		UnityEngine.Debug.Log("[" + UserStatsUnloaded_t.k_iCallback + " - UserStatsUnloaded] - " + pCallback.m_steamIDUser);
	}

	private void OnUserAchievementIconFetched(UserAchievementIconFetched_t pCallback)
	{
	}

	private void OnGlobalAchievementPercentagesReady(GlobalAchievementPercentagesReady_t pCallback, bool bIOFailure)
	{
		UnityEngine.Debug.Log("[" + GlobalAchievementPercentagesReady_t.k_iCallback + " - GlobalAchievementPercentagesReady] - " + pCallback.m_nGameID + " -- " + pCallback.m_eResult);
	}

	private void OnLeaderboardUGCSet(LeaderboardUGCSet_t pCallback, bool bIOFailure)
	{
		UnityEngine.Debug.Log("[" + LeaderboardUGCSet_t.k_iCallback + " - LeaderboardUGCSet] - " + pCallback.m_eResult + " -- " + pCallback.m_hSteamLeaderboard);
	}

	private void OnGlobalStatsReceived(GlobalStatsReceived_t pCallback, bool bIOFailure)
	{
		UnityEngine.Debug.Log("[" + GlobalStatsReceived_t.k_iCallback + " - GlobalStatsReceived] - " + pCallback.m_nGameID + " -- " + pCallback.m_eResult);
	}

	/// <summary>
	/// When idle, it marks an upload in flight, stores score and ranked, and looks up the board.
	/// When busy, it queues the request instead.
	/// </summary>
	public void UploadLeaderBoardEntry(string leaderboard, int score, bool ranked)
	{
		if (upload == false && download == false)
		{
			upload = true;
			this.score = score;
			this.ranked = ranked;
			GetLeaderBoards(leaderboard);
		}
		else
		{
			bool pushToMapQueue = true;
			// Merges with a queued upload to the same board. For example, queuing 500 and then 800
			// for "Normal Net Worth" leaves one entry with 800 and the later ranked value.
			foreach (LeaderBoardEntry entry in LeaderBoardEntries)
			{
				if (entry.leaderboard == leaderboard && entry.upload == true)
				{
					pushToMapQueue = false;
					entry.score = score;
					entry.ranked = ranked;
					break;
				}
			}
			if (pushToMapQueue)
			{
				LeaderBoardEntry lbe = new LeaderBoardEntry();
				lbe.leaderboard = leaderboard;
				lbe.score = score;
				lbe.upload = true;
				lbe.ranked = ranked;
				LeaderBoardEntries.Add(lbe);
			}
		}
	}

	/// <summary>
	/// When idle, it marks a download in flight and looks up the board; when busy, a second queued
	/// download of the same board is dropped.
	/// </summary>
	public void DownloadLeaderBoardEntry(string leaderboard)
	{
		if (upload == false && download == false)
		{
			download = true;
			GetLeaderBoards(leaderboard);
		}
		else
		{
			bool pushToMapQueue = true;
			foreach (LeaderBoardEntry entry in LeaderBoardEntries)
			{
				if (entry.leaderboard == leaderboard && entry.download == true)
				{
					pushToMapQueue = false;
					break;
				}
			}
			if (pushToMapQueue)
			{
				LeaderBoardEntry lbe = new LeaderBoardEntry();
				lbe.leaderboard = leaderboard;
				lbe.download = true;
				LeaderBoardEntries.Add(lbe);
			}
		}
	}

	/// <summary>
	/// Shared first step of uploads and downloads; OnLeaderboardFindResult reads the flags to
	/// decide which follow-up call to make.
	/// </summary>
	private void GetLeaderBoards(string leaderboard)
	{
		SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard(leaderboard);
		LeaderboardFindResult.Set(hSteamAPICall);
	}

	/// <summary>
	/// Reads seven stats into the s_ fields. When the stored version differs from 101, it resets
	/// all stats and achievements on Steam, restores the local defaults, and writes them back.
	/// </summary>
	private void GetStats()
	{
		SteamUserStats.GetStat("maxCash", out s_maxCash);
		SteamUserStats.GetStat("skill", out s_skill);
		SteamUserStats.GetStat("version", out s_version);
		SteamUserStats.GetStat("peopleTransported", out s_peopleTransported);
		SteamUserStats.GetStat("builtColonies", out s_builtColonies);
		SteamUserStats.GetStat("builtColoniesMaxDevelopment", out s_builtColoniesMaxDevelopment);
		SteamUserStats.GetStat("interstellarFlights", out s_interstellarFlights);

		if (s_version != 101)
		{
			SteamUserStats.ResetAllStats(true);

			s_maxCash = 0;
			s_skill = 1000.0f;
			s_version = 101;
			s_peopleTransported = 0;
			s_builtColonies = 0;
			s_builtColoniesMaxDevelopment = 0;
			s_interstellarFlights = 0;

			a_maxCash1M = false;
			a_maxCash10M = false;
			a_maxCash100M = false;
			a_peopleTransported1B = false;
			a_builtColonies1 = false;
			a_builtColoniesMaxDevelopment1 = false;
			a_interstellarFlights1 = false;
			a_10yearMilestone = false;
			a_25yearMilestone = false;
			a_50yearMilestone = false;

			UpdateStats();

			// Twenty boards, four difficulties times five kinds, are forced to 0. When idle, the
			// first starts at once and the other nineteen queue.
			UploadLeaderBoardEntry("Easy Net Worth", 0, true);
			UploadLeaderBoardEntry("Easy Net Worth Over Time", 0, true);
			UploadLeaderBoardEntry("Easy Net Worth After 10 Years", 0, true);
			UploadLeaderBoardEntry("Easy Net Worth After 25 Years", 0, true);
			UploadLeaderBoardEntry("Easy Net Worth After 50 Years", 0, true);
			UploadLeaderBoardEntry("Normal Net Worth", 0, true);
			UploadLeaderBoardEntry("Normal Net Worth Over Time", 0, true);
			UploadLeaderBoardEntry("Normal Net Worth After 10 Years", 0, true);
			UploadLeaderBoardEntry("Normal Net Worth After 25 Years", 0, true);
			UploadLeaderBoardEntry("Normal Net Worth After 50 Years", 0, true);
			UploadLeaderBoardEntry("Hard Net Worth", 0, true);
			UploadLeaderBoardEntry("Hard Net Worth Over Time", 0, true);
			UploadLeaderBoardEntry("Hard Net Worth After 10 Years", 0, true);
			UploadLeaderBoardEntry("Hard Net Worth After 25 Years", 0, true);
			UploadLeaderBoardEntry("Hard Net Worth After 50 Years", 0, true);
			UploadLeaderBoardEntry("Unfair Net Worth", 0, true);
			UploadLeaderBoardEntry("Unfair Net Worth Over Time", 0, true);
			UploadLeaderBoardEntry("Unfair Net Worth After 10 Years", 0, true);
			UploadLeaderBoardEntry("Unfair Net Worth After 25 Years", 0, true);
			UploadLeaderBoardEntry("Unfair Net Worth After 50 Years", 0, true);
		}
	}

	/// <summary>
	/// Writes all seven stats, then StoreStats commits them in one call.
	/// </summary>
	public void UpdateStats()
	{
		SteamUserStats.SetStat("maxCash", s_maxCash);
		SteamUserStats.SetStat("skill", s_skill);
		SteamUserStats.SetStat("version", s_version);
		SteamUserStats.SetStat("peopleTransported", s_peopleTransported);
		SteamUserStats.SetStat("builtColonies", s_builtColonies);
		SteamUserStats.SetStat("builtColoniesMaxDevelopment", s_builtColoniesMaxDevelopment);
		SteamUserStats.SetStat("interstellarFlights", s_interstellarFlights);
		SteamUserStats.StoreStats();
	}

	/// <summary>
	/// Copies each achievement's unlocked state into its a_ field.
	/// </summary>
	private void GetAchievements()
	{
		SteamUserStats.GetAchievement("maxCash1M", out a_maxCash1M);
		SteamUserStats.GetAchievement("maxCash10M", out a_maxCash10M);
		SteamUserStats.GetAchievement("maxCash100M", out a_maxCash100M);
		SteamUserStats.GetAchievement("peopleTransported1B", out a_peopleTransported1B);
		SteamUserStats.GetAchievement("builtColonies1", out a_builtColonies1);
		SteamUserStats.GetAchievement("builtColoniesMaxDevelopment1", out a_builtColoniesMaxDevelopment1);
		SteamUserStats.GetAchievement("interstellarFlights1", out a_interstellarFlights1);
		SteamUserStats.GetAchievement("10yearMilestone", out a_10yearMilestone);
		SteamUserStats.GetAchievement("25yearMilestone", out a_25yearMilestone);
		SteamUserStats.GetAchievement("50yearMilestone", out a_50yearMilestone);
	}

	/// <summary>
	/// Each achievement is set only while its flag is false and its condition holds. The flag
	/// stores SetAchievement's return, so a failed call stays false and is retried on the next
	/// call. StoreStats runs once at the end to commit everything.
	/// </summary>
	public void UpdateAchievements()
	{
		// Thresholds stack: for example, an s_maxCash of 12000000 grants the 1M and 10M
		// achievements in one call but not the 100M one.
		if (a_maxCash1M == false && s_maxCash >= 1000000)
		{
			a_maxCash1M = SteamUserStats.SetAchievement("maxCash1M");
		}

		if (a_maxCash10M == false && s_maxCash >= 10000000)
		{
			a_maxCash10M = SteamUserStats.SetAchievement("maxCash10M");
		}

		if (a_maxCash100M == false && s_maxCash >= 100000000)
		{
			a_maxCash100M = SteamUserStats.SetAchievement("maxCash100M");
		}

		if (a_peopleTransported1B == false && s_peopleTransported >= 1000000000)
		{
			a_peopleTransported1B = SteamUserStats.SetAchievement("peopleTransported1B");
		}

		// These three need only a count above zero.
		if (a_builtColonies1 == false && s_builtColonies > 0)
		{
			a_builtColonies1 = SteamUserStats.SetAchievement("builtColonies1");
		}

		if (a_builtColoniesMaxDevelopment1 == false && s_builtColoniesMaxDevelopment > 0)
		{
			a_builtColoniesMaxDevelopment1 = SteamUserStats.SetAchievement("builtColoniesMaxDevelopment1");
		}

		if (a_interstellarFlights1 == false && s_interstellarFlights > 0)
		{
			a_interstellarFlights1 = SteamUserStats.SetAchievement("interstellarFlights1");
		}

		// The milestone achievements follow the isAfter flags that Update sets just before calling
		// this.
		if (a_10yearMilestone == false && isAfter10Years)
		{
			a_10yearMilestone = SteamUserStats.SetAchievement("10yearMilestone");
		}

		if (a_25yearMilestone == false && isAfter25Years)
		{
			a_25yearMilestone = SteamUserStats.SetAchievement("25yearMilestone");
		}

		if (a_50yearMilestone == false && isAfter50Years)
		{
			a_50yearMilestone = SteamUserStats.SetAchievement("50yearMilestone");
		}

		SteamUserStats.StoreStats();
	}
}
