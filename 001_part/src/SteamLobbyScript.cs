/*
 * Runs Steam matchmaking lobbies for the menu scene. OnEnable registers Steam callbacks and call
 * results, and every other method reacts to them. Finding, searching and ranked play all send a
 * filtered lobby-list request whose answer reaches LobbiesFound, where the search and ranked flags
 * set beforehand decide whether lobbies are listed as panes, the first one is joined, or a new
 * ranked lobby is created. Joining or creating ends in OnLobbyEnter or OnLobbyCreated, which store
 * m_Lobby, the lobby id most other methods use. The owner publishes lobby data keys that browsing
 * players read back, and StartGame's game-server assignment connects members through
 * OnLobbyGameCreated.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text;
using Steamworks;

public class SteamLobbyScript : MonoBehaviour
{
	/// <summary>
	/// The lobby currently joined or created; LeaveLobby resets it to CSteamID.Nil, and
	/// OnGameLobbyJoinRequested compares it with Nil to tell whether a lobby is open.
	/// </summary>
	public CSteamID m_Lobby;
	public MenuScript main_menu;

	public Game_Settings_Script game_settings;

	// Callbacks
	protected Callback<FavoritesListChanged_t> m_FavoritesListChanged;
	protected Callback<LobbyInvite_t> m_LobbyInvite;
	protected Callback<LobbyEnter_t> m_LobbyEnter;
	protected Callback<LobbyDataUpdate_t> m_LobbyDataUpdate;
	protected Callback<LobbyChatUpdate_t> m_LobbyChatUpdate;
	protected Callback<LobbyChatMsg_t> m_LobbyChatMsg;
	protected Callback<LobbyGameCreated_t> m_LobbyGameCreated;
	protected Callback<LobbyKicked_t> m_LobbyKicked;
	protected Callback<FavoritesListAccountsUpdated_t> m_FavoritesListAccountsUpdated;

	protected Callback<GameLobbyJoinRequested_t> m_GameLobbyJoinRequested;

	//CallResults
	private CallResult<LobbyEnter_t> OnLobbyEnterCallResult;
	private CallResult<LobbyMatchList_t> OnLobbyMatchListCallResult;
	private CallResult<LobbyCreated_t> OnLobbyCreatedCallResult;

	/// <summary>
	/// Number of matching lobbies from the last OnLobbyMatchList, read by LobbiesFound as its loop
	/// bound.
	/// </summary>
	private int lobbies;

	public SteamServerScript server;
	public SteamClientScript client;

	public GameObject startGameButtonMultiplayer;
	public GameObject startGameButtonSinglePlayer;
	public GameObject readyGameButtonMultiplayer;

	public GameObject friends;
	public GameObject friendPrefab;

	public GameObject members;
	public GameObject memberPrefab;

	public GameObject chat;
	public GameObject messagePrefab;

	public GameObject lobbyPrefab;
	public GameObject lobbiesParent;

	public TextMeshProUGUI LobbyModeText;
	public TextMeshProUGUI LobbyNameText;
	public TextMeshProUGUI PasswordText;
	public TextMeshProUGUI LobbyGameModeText;
	public GameObject LobbyLoadGame;

	public GameObject PasswordEntryPanel;

	public GameObject NoLobbiesFound;

	public TextMeshProUGUI rankedWaitingTimer;
	public TextMeshProUGUI rankedWaitingStatus;

	/// <summary>
	/// In LobbiesFound, true lists every usable lobby as a pane, and false joins the first usable
	/// lobby instead.
	/// </summary>
	public bool search = false;
	/// <summary>
	/// Selects ranked handling in LobbiesFound, OnLobbyEnter, OnLobbyChatUpdate, OnLobbyCreated and
	/// the Update timer; LeaveLobby clears it.
	/// </summary>
	public bool ranked = false;

	/// <summary>
	/// Seconds since the last automatic refresh; Update calls SearchGames each time it reaches
	/// search_timer_limit while the lobby list or the empty-list panel is visible.
	/// </summary>
	public float search_timer = 0f;
	public float search_timer_limit = 5f;

	/// <summary>
	/// Seconds spent waiting in a ranked lobby; the owner starts the game at ranked_timer_limit or
	/// when the lobby holds 8 members.
	/// </summary>
	public float ranked_timer = 0f;
	public float ranked_timer_limit = 60f;

	/// <summary>
	/// Average member skill written by UpdateLobbySkillRating.
	/// </summary>
	public float ranked_skill = 0f;

	/// <summary>
	/// Two OnLobbyEnter overloads exist: the one-argument form serves the LobbyEnter callback and
	/// does the full handling, and the two-argument form serves the JoinLobby call result and only
	/// stores the lobby id.
	/// </summary>
	public void OnEnable()
	{
		m_FavoritesListChanged = Callback<FavoritesListChanged_t>.Create( new Callback<FavoritesListChanged_t>.DispatchDelegate( OnFavoritesListChanged ) );
		m_LobbyInvite = Callback<LobbyInvite_t>.Create( new Callback<LobbyInvite_t>.DispatchDelegate( OnLobbyInvite ) );
		m_LobbyEnter = Callback<LobbyEnter_t>.Create( new Callback<LobbyEnter_t>.DispatchDelegate( OnLobbyEnter ) );
		m_LobbyDataUpdate = Callback<LobbyDataUpdate_t>.Create( new Callback<LobbyDataUpdate_t>.DispatchDelegate( OnLobbyDataUpdate ) );
		m_LobbyChatUpdate = Callback<LobbyChatUpdate_t>.Create( new Callback<LobbyChatUpdate_t>.DispatchDelegate( OnLobbyChatUpdate ) );
		m_LobbyChatMsg = Callback<LobbyChatMsg_t>.Create( new Callback<LobbyChatMsg_t>.DispatchDelegate( OnLobbyChatMsg ) );
		m_LobbyGameCreated = Callback<LobbyGameCreated_t>.Create( new Callback<LobbyGameCreated_t>.DispatchDelegate( OnLobbyGameCreated ) );
		m_LobbyKicked = Callback<LobbyKicked_t>.Create( new Callback<LobbyKicked_t>.DispatchDelegate( OnLobbyKicked ) );
		m_FavoritesListAccountsUpdated = Callback<FavoritesListAccountsUpdated_t>.Create( new Callback<FavoritesListAccountsUpdated_t>.DispatchDelegate( OnFavoritesListAccountsUpdated ) );
		m_GameLobbyJoinRequested = Callback<GameLobbyJoinRequested_t>.Create( new Callback<GameLobbyJoinRequested_t>.DispatchDelegate (OnGameLobbyJoinRequested));

		OnLobbyEnterCallResult = CallResult<LobbyEnter_t>.Create(OnLobbyEnter);
		OnLobbyMatchListCallResult = CallResult<LobbyMatchList_t>.Create(OnLobbyMatchList);
		OnLobbyCreatedCallResult = CallResult<LobbyCreated_t>.Create(OnLobbyCreated);
	}

	private void Update()
	{
		// All the menu logic below runs only while scene index 0 is loaded.
		if (Application.loadedLevel == 0) {
			if ((NoLobbiesFound != null && NoLobbiesFound.activeInHierarchy) || (lobbiesParent != null && lobbiesParent.activeInHierarchy)) {
				search_timer += Time.deltaTime;

				if (search_timer >= search_timer_limit) {
					search_timer = 0f;
					search = true;

					SearchGames ();
				}
			}

			if (ranked) {
				ranked_timer += Time.deltaTime;

				// Whole seconds split into minutes and seconds, e.g. 75.4 gives 75 / 60 = 1 and 75
				// % 60 = 15, shown as "Time: 1:15".
				rankedWaitingTimer.text = "Time: " + string.Format ("{0}:{1:00}", (int)ranked_timer / 60, (int)ranked_timer % 60);

				// The LobbyGameServerSet check stops StartGame from being called again on later
				// frames once a server is assigned; non-owners never reset the timer here.
				if ((ranked_timer >= ranked_timer_limit || SteamMatchmaking.GetNumLobbyMembers (m_Lobby) == 8) && !LobbyGameServerSet ()) {
					//See if we are the owner of the lobby, if true create a game
					//If false set its own game server to the steamcsid of the lobby owner
					//this will connect each client to the owner who hosts the game an starts the game after
					//the wait time or the lobby reaching full.
					
					if (SteamMatchmaking.GetLobbyOwner (m_Lobby) == SteamUser.GetSteamID ())
					{
						ranked_timer = 0f;
						//start game, only if host
						StartGame();
					}
				}
			} 

			// Mode 1 shows only the single-player start button, and any other mode shows the
			// multiplayer controls, where the owner gets settings and a start button and other
			// members get the ready button.
			if (game_settings.game_mode_to_pass != 1) {
				startGameButtonSinglePlayer.SetActive (false);

				if (SteamMatchmaking.GetLobbyOwner (m_Lobby) == SteamUser.GetSteamID ()) {
					LobbyModeText.transform.parent.gameObject.SetActive (true);
					LobbyNameText.transform.parent.parent.gameObject.SetActive (true);
					PasswordText.transform.parent.parent.gameObject.SetActive (true);
					LobbyLoadGame.SetActive (true);

					readyGameButtonMultiplayer.SetActive (false);

					// The start button appears only once the local server is initialized and
					// connected to Steam.
					if (server.m_bInitialized && server.m_bConnectedToSteam) {
						startGameButtonMultiplayer.SetActive (true);
						readyGameButtonMultiplayer.SetActive (false);

						startGameButtonMultiplayer.GetComponent<Button> ().interactable = true;

						// Any local human company still not ready disables the button, e.g. two
						// human slots with one unready leaves it non-interactable.
						for (int i = 0; i < game_settings.companies_to_setup.Length; i++) {
							if (game_settings.companies_to_setup [i].controller_type == Constants.ControllerType.controller_type_local_human) {
								if (!game_settings.companies_to_setup [i].ready) {
									startGameButtonMultiplayer.GetComponent<Button> ().interactable = false;
								}
							}
						}
					} else {
						startGameButtonMultiplayer.SetActive (false);
					}
				} else {
					startGameButtonMultiplayer.SetActive (false);
					readyGameButtonMultiplayer.SetActive (true);

					LobbyModeText.transform.parent.gameObject.SetActive (true);
					LobbyNameText.transform.parent.parent.gameObject.SetActive (true);
					PasswordText.transform.parent.parent.gameObject.SetActive (true);
					LobbyLoadGame.SetActive (true);
				}
			} else if(game_settings.game_mode_to_pass == 1) {
				startGameButtonMultiplayer.SetActive (false);
				readyGameButtonMultiplayer.SetActive (false);
				startGameButtonSinglePlayer.SetActive (true);

				LobbyModeText.transform.parent.gameObject.SetActive (false);
				LobbyNameText.transform.parent.parent.gameObject.SetActive (false);
				PasswordText.transform.parent.parent.gameObject.SetActive (false);
				LobbyLoadGame.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the friend and member panes from scratch; clearing first keeps panes from being
	/// duplicated.
	/// </summary>
	private void OnFavoritesListChanged( FavoritesListChanged_t pCallback )
	{
		Debug.Log( "[" + FavoritesListChanged_t.k_iCallback + " - FavoritesListChanged] - " + pCallback.m_nIP + " -- " + pCallback.m_nQueryPort + " -- " + pCallback.m_nConnPort + " -- " + pCallback.m_nAppID + " -- " + pCallback.m_nFlags + " -- " + pCallback.m_bAdd + " -- " + pCallback.m_unAccountId );
		clearLobby();
		getFriends();
		getMembers();
	}

	private void OnLobbyInvite( LobbyInvite_t pCallback )
	{
		Debug.Log( "[" + LobbyInvite_t.k_iCallback + " - LobbyInvite] - " + pCallback.m_ulSteamIDUser + " -- " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_ulGameID );
	}

	private void OnLobbyEnter( LobbyEnter_t pCallback )
	{
		Debug.Log( "[" + LobbyEnter_t.k_iCallback + " - LobbyEnter] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_rgfChatPermissions + " -- " + pCallback.m_bLocked + " -- " + pCallback.m_EChatRoomEnterResponse );

		// A failed entry is ignored and m_Lobby keeps its previous value.
		if (pCallback.m_EChatRoomEnterResponse != (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess) {
			return;
		}

		m_Lobby = new CSteamID(pCallback.m_ulSteamIDLobby);

		// In normal play the owner republishes lobby data before the lobby screen opens; in ranked
		// play only the P2P member list is refreshed.
		if (!ranked) {
			if (SteamMatchmaking.GetLobbyOwner (m_Lobby) == SteamUser.GetSteamID ()) {
				UpdateLobbyData ();
			}
			JoinedLobby ();
		} else {
			this.gameObject.GetComponent<SteamLobbyP2PScript> ().getMembers ();
		}
	}
	
	/// <summary>
	/// Result of the JoinLobby call; the LobbyEnter callback, not this, drives the UI.
	/// </summary>
	private void OnLobbyEnter( LobbyEnter_t pCallback, bool bIOFailure )
	{
		Debug.Log( "[" + LobbyEnter_t.k_iCallback + " - LobbyEnter] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_rgfChatPermissions + " -- " + pCallback.m_bLocked + " -- " + pCallback.m_EChatRoomEnterResponse );

		m_Lobby = new CSteamID(pCallback.m_ulSteamIDLobby);
	}

	private void OnLobbyDataUpdate( LobbyDataUpdate_t pCallback )
	{
		Debug.Log( "[" + LobbyDataUpdate_t.k_iCallback + " - LobbyDataUpdate] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_ulSteamIDMember + " -- " + pCallback.m_bSuccess );

		// Fills in the pane whose lobby_id matches the updated lobby, using data requested by
		// LobbiesFound; panes are only looked up while the lobby list is active.
		if (lobbiesParent.activeSelf) {
			LobbyPane[] lobbys = lobbiesParent.GetComponentsInChildren<LobbyPane> ();
			foreach (LobbyPane lobby in lobbys) {
				if (lobby.lobby_id == new CSteamID(pCallback.m_ulSteamIDLobby)) {
					// A non-empty "password" key makes the pane open the password entry panel with
					// the stored password; otherwise a click joins directly and then runs the
					// search-games button handler.
					if (SteamMatchmaking.GetLobbyData (new CSteamID(pCallback.m_ulSteamIDLobby), "password") != string.Empty) {
						lobby.GetComponent<LobbyPane> ().Password ();
						lobby.GetComponent<Button> ().onClick.AddListener (() => {
							PasswordEntryPanel.GetComponent<Password_Entry_Panel_Script> ().Enable (new CSteamID(pCallback.m_ulSteamIDLobby), SteamMatchmaking.GetLobbyData (new CSteamID(pCallback.m_ulSteamIDLobby), "password"));
						});
					} else {
						lobby.GetComponent<LobbyPane> ().NoPassword();
						lobby.GetComponent<Button> ().onClick.AddListener (() => {
							JoinLobby (new CSteamID(pCallback.m_ulSteamIDLobby));

						});
						lobby.GetComponent<Button> ().onClick.AddListener (() => {
							main_menu.Multiplayer_Search_Games_Button_Press ();
						});
					}
						
					// Each label shows one lobby data key as published by UpdateLobbyData; an
					// unset key shows as empty text.
					lobby.GetComponent<LobbyPane> ().Name_text.GetComponent<TextMeshProUGUI> ().text = SteamMatchmaking.GetLobbyData (new CSteamID(pCallback.m_ulSteamIDLobby), "name");
					lobby.GetComponent<LobbyPane> ().Players_text.GetComponent<TextMeshProUGUI> ().text = SteamMatchmaking.GetLobbyData (new CSteamID(pCallback.m_ulSteamIDLobby), "players");
					lobby.GetComponent<LobbyPane> ().GameMode_text.GetComponent<TextMeshProUGUI> ().text = SteamMatchmaking.GetLobbyData (new CSteamID(pCallback.m_ulSteamIDLobby), "game_mode");
					lobby.GetComponent<LobbyPane> ().Mods_text.GetComponent<TextMeshProUGUI> ().text = SteamMatchmaking.GetLobbyData (new CSteamID(pCallback.m_ulSteamIDLobby), "mods");
					lobby.GetComponent<LobbyPane> ().Status_text.GetComponent<TextMeshProUGUI> ().text = SteamMatchmaking.GetLobbyData (new CSteamID(pCallback.m_ulSteamIDLobby), "status");
				}
			}
		}
	}

	private void OnLobbyChatUpdate( LobbyChatUpdate_t pCallback ) {
		Debug.Log( "[" + LobbyChatUpdate_t.k_iCallback + " - LobbyChatUpdate] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_ulSteamIDUserChanged + " -- " + pCallback.m_ulSteamIDMakingChange + " -- " + pCallback.m_rgfChatMemberStateChange );

		// Any join, leave or kick rebuilds the lobby panes; in ranked play the owner also
		// recomputes the lobby's average skill so the near-value skill filter stays current.
		if (!ranked) {
			clearLobby();
			getFriends();
			getMembers();
		} else {
			this.gameObject.GetComponent<SteamLobbyP2PScript> ().getMembers ();

			if (SteamMatchmaking.GetLobbyOwner (m_Lobby) == SteamUser.GetSteamID()) {
				UpdateLobbySkillRating ();
			}
		}
	}

	private void OnLobbyChatMsg( LobbyChatMsg_t pCallback ) {
		Debug.Log("[" + LobbyChatMsg_t.k_iCallback + " - LobbyChatMsg] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_ulSteamIDUser + " -- " + pCallback.m_eChatEntryType + " -- " + pCallback.m_iChatID );

		CSteamID SteamIDUser;
		// The chat entry is copied into a fixed 4096-byte buffer, and the whole buffer is decoded
		// as UTF-8 for the log and the message text.
		byte[] Data = new byte[4096];
		EChatEntryType ChatEntryType;
		int retVal = SteamMatchmaking.GetLobbyChatEntry( new CSteamID(pCallback.m_ulSteamIDLobby), (int)pCallback.m_iChatID, out SteamIDUser, Data, Data.Length, out ChatEntryType );

		Debug.Log("SteamMatchmaking.GetLobbyChatEntry(" + new CSteamID(pCallback.m_ulSteamIDLobby) + ", " + (int)pCallback.m_iChatID + ", out SteamIDUser, Data, Data.Length, out ChatEntryType) : " + retVal + " -- " + SteamIDUser + " -- " + Encoding.UTF8.GetString( Data ) + " -- " + ChatEntryType );

		GameObject message = GameObject.Instantiate(messagePrefab) as GameObject;
		message.transform.SetParent(chat.transform);

		// A vertical scrollbar value of 0 is the bottom, so the view jumps to the newest message.
		chat.GetComponentInParent<ScrollRect>().verticalScrollbar.value = 0f;

		message.transform.localScale = Vector3.one;
		message.transform.localPosition = Vector3.zero;
		message.transform.localEulerAngles = Vector3.zero;

		message.GetComponent<TextMeshProUGUI>().text =  " " + SteamFriends.GetFriendPersonaName(SteamIDUser) + ": " + Encoding.UTF8.GetString( Data );
	}

	private void OnLobbyGameCreated( LobbyGameCreated_t pCallback )
	{
		Debug.Log( "[" + LobbyGameCreated_t.k_iCallback + " - LobbyGameCreated] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_ulSteamIDGameServer + " -- " + pCallback.m_unIP + " -- " + pCallback.m_usPort );

		// Fires when the lobby's game server is assigned, e.g. by the owner's StartGame, and
		// connects this client to that server.
		JoinGame (new CSteamID(pCallback.m_ulSteamIDGameServer));
	}

	private void OnLobbyMatchList( LobbyMatchList_t pCallback, bool bIOFailure )
	{
		// Only the count is kept here; LobbiesFound then reads each lobby with GetLobbyByIndex.
		lobbies = (int)pCallback.m_nLobbiesMatching;
		Debug.Log( "[" + LobbyMatchList_t.k_iCallback + " - LobbyMatchList] - " + pCallback.m_nLobbiesMatching );

		LobbiesFound();
	}

	private void OnLobbyKicked( LobbyKicked_t pCallback )
	{
		Debug.Log( "[" + LobbyKicked_t.k_iCallback + " - LobbyKicked] - " + pCallback.m_ulSteamIDLobby + " -- " + pCallback.m_ulSteamIDAdmin + " -- " + pCallback.m_bKickedDueToDisconnect );
	}

	private void OnLobbyCreated( LobbyCreated_t pCallback, bool bIOFailure )
	{
		Debug.Log( "[" + LobbyCreated_t.k_iCallback + " - LobbyCreated] - " + pCallback.m_eResult + " -- " + pCallback.m_ulSteamIDLobby );

		// Creating a lobby enables the local server component, since the creator is the owner who
		// hosts.
		m_Lobby = new CSteamID(pCallback.m_ulSteamIDLobby);
		server.enabled = true;

		// Ranked lobbies are tagged gamemode 1 with the creator's skill so RankedGame filters can
		// find them; other lobbies get a password key based on the mode text.
		if (ranked) {
			SteamMatchmaking.SetLobbyData (m_Lobby, "gamemode", "1");
			SteamMatchmaking.SetLobbyData (m_Lobby, "skill", "" + gameObject.GetComponent<SteamStatsLeaderBoardAchievementScript> ().s_skill);
		} else {
			if (LobbyModeText.text == "Lobby: Password") {
				// A password of one character or less is replaced by the literal "password".
				if (PasswordText.text.Length > 1) {
					SteamMatchmaking.SetLobbyData (m_Lobby, "password", PasswordText.text);
				} else {
					SteamMatchmaking.SetLobbyData (m_Lobby, "password", "password");
				}
			} else {
				SteamMatchmaking.SetLobbyData (m_Lobby, "password", string.Empty);
			}
		}
	}

	private void OnFavoritesListAccountsUpdated( FavoritesListAccountsUpdated_t pCallback )
	{
		Debug.Log( "[" + FavoritesListAccountsUpdated_t.k_iCallback + " - FavoritesListAccountsUpdated] - " + pCallback.m_eResult );
	}

	private void OnGameLobbyJoinRequested( GameLobbyJoinRequested_t pCallback )
	{
		Debug.Log( "[" + GameLobbyJoinRequested_t.k_iCallback + " - GameLobbyJoinRequested] - " + pCallback.m_steamIDLobby );
		// A Nil lobby id and the lobby already joined are both ignored; a different lobby is left
		// before the new one is joined.
		if (pCallback.m_steamIDLobby != CSteamID.Nil) {
			if (m_Lobby == CSteamID.Nil) {
				// Follow the game
				JoinLobby (pCallback.m_steamIDLobby);
			} else if (m_Lobby != pCallback.m_steamIDLobby) {
				//leave lobby
				LeaveLobby(false);
				JoinLobby (pCallback.m_steamIDLobby);
			}
		}
	}


	

	/// <summary>
	/// Destroys old panes before rebuilding. GetComponentsInChildren also returns lobbiesParent's
	/// own Transform, so only objects named "Content" survive.
	/// </summary>
	public void LobbiesFound()
	{
		Transform[] children = lobbiesParent.GetComponentsInChildren<Transform>();
		foreach (Transform child in children) {
			if (child.gameObject.name != "Content") {
				Destroy (child.gameObject);
			}
		}
		print ("found " + lobbies + " lobbies");
			
		// With no matches, a normal search shows the empty-list panel, and ranked play creates its
		// own invisible 8-slot lobby for others to find.
		if(lobbies == 0) {
			if (!ranked) {
				main_menu.Lobbies_Menu.SetActive (true);

				NoLobbiesFound.SetActive (true);
			} else {
				SteamAPICall_t nugget = SteamMatchmaking.CreateLobby (ELobbyType.k_ELobbyTypeInvisible, 8);
				OnLobbyCreatedCallResult.Set(nugget);

				// Sets up the ranked match as mode 2 with normal difficulty and fixed custom
				// settings.
				game_settings.game_mode_to_pass = 2;
				game_settings.player_difficulty = Constants.Difficulty.difficulty_normal;
				game_settings.SetSettingsForCustomGame (10000f, 6f, 250000f, 0f, false);
				// Random.Range with int bounds excludes the maximum, so this yields 0 or 1 and
				// picks each galaxy option half the time.
				if (UnityEngine.Random.Range (0, 2) == 0) {
					game_settings.use_random_sol_galaxy = false;
				} else {
					game_settings.use_random_sol_galaxy = true;
				}
				game_settings.SetGamemode (true);
			}
		} else {
			NoLobbiesFound.SetActive (false);

			for (int i=0; i<lobbies; i++)
			{				
				CSteamID lobby = SteamMatchmaking.GetLobbyByIndex( i );
				// Lobbies that are invalid or have no members are skipped, so fewer panes than the
				// count can appear.
				if (lobby.IsValid () && lobby.IsLobby () && SteamMatchmaking.GetNumLobbyMembers( lobby ) > 0) {
					print ("lobbie " + (i + 1) + " found");

					if (search) {
						main_menu.Lobbies_Menu.SetActive (true);


						GameObject lobbyPane = GameObject.Instantiate (lobbyPrefab) as GameObject;
						lobbyPane.transform.SetParent (lobbiesParent.transform);
						lobbyPane.transform.localScale = Vector3.one;
						lobbyPane.transform.localPosition = Vector3.zero;
						lobbyPane.transform.localEulerAngles = Vector3.zero;
						lobbyPane.GetComponent<LobbyPane> ().lobby_id = lobby;
						// Only requests the data; the pane's labels and click handler are filled
						// later in OnLobbyDataUpdate.
						SteamMatchmaking.RequestLobbyData (lobby);
					} else {
						JoinLobby (lobby);

						if (!ranked) {
							main_menu.Multiplayer_Find_Game_Button_Press ();
						}

						// Outside search mode only the first usable lobby is joined.
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// A saved lobby mode maps to a Steam lobby type, where "Lobby: Password" and any unknown text
	/// become public; with nothing saved the lobby is private and the mode text is set to match.
	/// Both paths set mode 2 and open the custom game menu before the lobby exists.
	/// </summary>
	public void CreateLobby()
	{
		if (ES2.Exists ("UserSettings.txt?tag=lobby mode")) {
			string mode = ES2.Load<string> ("UserSettings.txt?tag=lobby mode");
			LobbyModeText.text = mode;
			ELobbyType type = ELobbyType.k_ELobbyTypePublic;
			if (LobbyModeText.text == "Lobby: Private") {
				type = ELobbyType.k_ELobbyTypePrivate;
			} else if (LobbyModeText.text == "Lobby: Friends Only") {
				type = ELobbyType.k_ELobbyTypeFriendsOnly;
			} else if (LobbyModeText.text == "Lobby: Password") {
				type = ELobbyType.k_ELobbyTypePublic;
			} else {
				type = ELobbyType.k_ELobbyTypePublic;
			}

			SteamAPICall_t nugget = SteamMatchmaking.CreateLobby (type, 8);
			OnLobbyCreatedCallResult.Set(nugget);

			print ("SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePublic, 8) : " + nugget);

			game_settings.game_mode_to_pass = 2;
			main_menu.Custom_Select_Button_Press (10000f, 5f, 300000f, 0f, false);
		} else {
			SteamAPICall_t nugget = SteamMatchmaking.CreateLobby (ELobbyType.k_ELobbyTypePrivate, 8);
			OnLobbyCreatedCallResult.Set(nugget);

			print ("SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePublic, 8) : " + nugget);


			game_settings.game_mode_to_pass = 2;
			main_menu.Custom_Select_Button_Press (10000f, 5f, 300000f, 0f, false);

			//default
			LobbyModeText.text = "Lobby: Private";

		}

	}

	/// <summary>
	/// Same filters as SearchGames, but with search false LobbiesFound joins the first match. Each
	/// filter covers only the next RequestLobbyList: gamemode 0, status "In Lobby" and at least one
	/// free slot.
	/// </summary>
	public void FindGame()
	{
		search = false;
		ranked = false;

		SteamMatchmaking.AddRequestLobbyListNumericalFilter("gamemode", 0, ELobbyComparison.k_ELobbyComparisonEqual);
		// is the Lobby in game yet 
		SteamMatchmaking.AddRequestLobbyListStringFilter("status", "In Lobby", ELobbyComparison.k_ELobbyComparisonEqual);
		SteamMatchmaking.AddRequestLobbyListFilterSlotsAvailable(1);
		
		SteamAPICall_t nugget = SteamMatchmaking.RequestLobbyList();
		OnLobbyMatchListCallResult.Set(nugget);
	}

	/// <summary>
	/// Runs a non-ranked lobby search with the same filters as FindGame, but with search true so
	/// LobbiesFound lists each match as a pane; Update also calls it as the auto-refresh.
	/// </summary>
	public void SearchGames()
	{
		search = true;
		ranked = false;

		SteamMatchmaking.AddRequestLobbyListNumericalFilter("gamemode", 0, ELobbyComparison.k_ELobbyComparisonEqual);
		// is the Lobby in game yet 
		SteamMatchmaking.AddRequestLobbyListStringFilter("status", "In Lobby", ELobbyComparison.k_ELobbyComparisonEqual);
		SteamMatchmaking.AddRequestLobbyListFilterSlotsAvailable(1);

		SteamAPICall_t nugget = SteamMatchmaking.RequestLobbyList();
		OnLobbyMatchListCallResult.Set(nugget);
	}

	/// <summary>
	/// Ranked search looks only for gamemode 1 lobbies, sorted by closeness of their "skill" key to
	/// the player's own skill, without the status and slot filters.
	/// </summary>
	public void RankedGame()
	{
		search = false;
		ranked = true;

		SteamMatchmaking.AddRequestLobbyListNumericalFilter("gamemode", 1, ELobbyComparison.k_ELobbyComparisonEqual);
		SteamMatchmaking.AddRequestLobbyListNearValueFilter ("skill", (int)gameObject.GetComponent<SteamStatsLeaderBoardAchievementScript> ().s_skill);

		SteamAPICall_t nugget = SteamMatchmaking.RequestLobbyList();
		OnLobbyMatchListCallResult.Set(nugget);
	}

	/// <summary>
	/// The outcome arrives twice: through OnLobbyEnterCallResult and through the LobbyEnter
	/// callback.
	/// </summary>
	public void JoinLobby( CSteamID lobby )
	{
		print ("Joining lobby ");
		SteamAPICall_t nugget = SteamMatchmaking.JoinLobby(lobby);
		OnLobbyEnterCallResult.Set(nugget);
		print ("SteamMatchmaking.JoinLobby(" + m_Lobby + ") : " + nugget);
	}

	/// <summary>
	/// Does nothing when no lobby is open; the kicked flag is only logged. Disables hosting,
	/// returns to the main menu and clears panes and search state.
	/// </summary>
	public void LeaveLobby( bool kicked)
	{
		if( m_Lobby != CSteamID.Nil )
		{
			SteamMatchmaking.LeaveLobby( m_Lobby );
			m_Lobby = CSteamID.Nil;
			Debug.Log("SteamMatchmaking.LeaveLobby(" + m_Lobby + ", kicked: " + kicked + " )");
			server.enabled = false;
			main_menu.Force_Main_Menu ();
			clearLobby();
			clearChat();

			search = false;
			ranked = false;
			ranked_timer = 0f;
		}
	}

	private void JoinedLobby()
	{
		print ("Joined lobby");
		main_menu.Multiplayer_Force_Lobby_Enter();

		// A lobby created here keeps mode 2, and a lobby joined from elsewhere switches to mode 3.
		if (game_settings.game_mode_to_pass != 2) {
			game_settings.game_mode_to_pass = 3;
		}
			
		getFriends();
		getMembers();

		uint ip;
		ushort porT;
		CSteamID serverSteamID;
		// If the lobby already has a game server, the joiner connects at once instead of waiting
		// for LobbyGameCreated.
		if (SteamMatchmaking.GetLobbyGameServer( m_Lobby, out ip, out porT, out serverSteamID )) {
			JoinGame( serverSteamID );
		}
	}



	public void StartGame()
	{
		print ("Start Game");
		// The server expects as many players as the lobby holds at this moment.
		gameObject.GetComponent<SteamServerScript> ().expected_players = SteamMatchmaking.GetNumLobbyMembers (m_Lobby);
		// Assigning the game server, with zero IP and port and only the server's Steam ID, is what
		// members receive as LobbyGameCreated.
		SteamMatchmaking.SetLobbyGameServer( m_Lobby, 0u, 0, server.GetServerSteamID() );
	}

	/// <summary>
	/// True once a game server has been set for m_Lobby, which Update uses to start a ranked game
	/// only once.
	/// </summary>
	private bool LobbyGameServerSet()
	{
		uint ip;
		ushort port;
		CSteamID serverSteamID;
		return SteamMatchmaking.GetLobbyGameServer (m_Lobby, out ip, out port, out serverSteamID);
	}

	private void JoinGame( CSteamID serverSteamID )
	{
		print ("Join Game");
		// The client component is enabled before connecting, and the lobby panes and chat are
		// cleared once the connection starts.
		client.enabled = true;
		client.InitiateServerConnection( serverSteamID, m_Lobby );
		clearLobby();
		clearChat();
	}

	private void InviteUserToLobby( CSteamID friend )
	{
		Debug.Log( "Invite to lobby " + SteamFriends.GetFriendPersonaName( friend ) );
		SteamMatchmaking.InviteUserToLobby(m_Lobby, friend );
	}

	private void getFriends()
	{
		// Lists immediate friends who are online and not yet in the lobby; each friend is checked
		// against every member, so the work is friends times members.
		for( int i=SteamFriends.GetFriendCount( EFriendFlags.k_EFriendFlagImmediate )-1; i >= 0; --i )
		{
			CSteamID friend = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);
			bool in_lobby = false;

			for( int j=SteamMatchmaking.GetNumLobbyMembers( m_Lobby )-1; j >= 0; --j )
			{
				CSteamID lobby_member = SteamMatchmaking.GetLobbyMemberByIndex(m_Lobby, j);
				if (lobby_member == friend)
				{
					in_lobby = true;
				}
			}

			if( SteamFriends.GetFriendPersonaState( friend ) != EPersonaState.k_EPersonaStateOffline && !in_lobby)
			{
				GameObject friendPane = GameObject.Instantiate( friendPrefab ) as GameObject;
				friendPane.transform.SetParent( friends.transform );
				friendPane.transform.localScale = Vector3.one;
				friendPane.transform.localPosition = Vector3.zero;
				friendPane.transform.localEulerAngles = new Vector3( 180, 0, 0 );
				friendPane.GetComponentInChildren<TextMeshProUGUI>().text = SteamFriends.GetFriendPersonaName( friend );
				friendPane.GetComponent<RawImage>().texture = getAvatarMedium( friend );
				// The friend variable is declared inside the loop, so each button's lambda invites
				// its own friend.
				friendPane.GetComponent<Button>().onClick.AddListener( () => { InviteUserToLobby( friend ); } );
			}
		}
	}

	/// <summary>
	/// Returns null when the avatar's size is unknown or zero. Otherwise it copies RGBA pixels at 4
	/// bytes each, so a 64×64 image needs 16384 bytes, into a linear RGBA32 texture without
	/// mipmaps.
	/// </summary>
	public Texture2D getAvatarMedium( CSteamID m_Friend )
	{
		int num = SteamFriends.GetMediumFriendAvatar( m_Friend );
		Texture2D result = null;
		uint size_x = 0u;
		uint size_y = 0u;
		bool worked = SteamUtils.GetImageSize(num, out size_x, out size_y);
		if (worked && size_x > 0u && size_y > 0u)
		{
			byte[] array = new byte[(int)((uint)((int)size_x * (int)size_y * 4))];
			worked = SteamUtils.GetImageRGBA(num, array, (int)((int)size_x * (int)size_y * 4));
			result = new Texture2D((int)size_x, (int)size_y, TextureFormat.RGBA32, false, true);
			result.LoadRawTextureData(array);
			result.Apply();
		}
		return result;
	}

	/// <summary>
	/// Same conversion as getAvatarMedium, using the large avatar handle.
	/// </summary>
	private Texture2D getAvatarLarge( CSteamID m_Friend )
	{
		int num = SteamFriends.GetLargeFriendAvatar( m_Friend );
		print ("SteamFriends.GetLargeFriendAvatar(" + m_Friend + ") - " + num);
		Texture2D result = null;
		uint size_x = 0u;
		uint size_y = 0u;
		bool worked = SteamUtils.GetImageSize(num, out size_x, out size_y);
		if (worked && size_x > 0u && size_y > 0u)
		{
			byte[] array = new byte[(int)((uint)((int)size_x * (int)size_y * 4))];
			worked = SteamUtils.GetImageRGBA(num, array, (int)((int)size_x * (int)size_y * 4));
			result = new Texture2D((int)size_x, (int)size_y, TextureFormat.RGBA32, false, true);
			result.LoadRawTextureData(array);
			result.Apply();
		}
		return result;
	}

	private void getMembers()
	{
		// Refreshes the P2P member list before the panes are rebuilt.
		this.gameObject.GetComponent<SteamLobbyP2PScript> ().getMembers();

		for( int i=SteamMatchmaking.GetNumLobbyMembers( m_Lobby )-1; i >= 0; --i )
		{
			CSteamID member = SteamMatchmaking.GetLobbyMemberByIndex(m_Lobby, i);

			GameObject lobby_member = GameObject.Instantiate( memberPrefab ) as GameObject;
			lobby_member.transform.SetParent( members.transform );
			lobby_member.GetComponentInChildren<TextMeshProUGUI>().text = SteamFriends.GetFriendPersonaName( member );
			lobby_member.GetComponent<RawImage>().texture = getAvatarMedium( member );
			lobby_member.transform.localScale = Vector3.one;
			lobby_member.transform.localPosition = Vector3.zero;
			lobby_member.transform.localEulerAngles = new Vector3( 180, 0, 0 );
		} 

		// Republishes lobby data after each member rebuild, so the "players" count follows the
		// current company setup.
		UpdateLobbyData ();
	}

	public void SendLobbyChatMsg (string message)
	{
		print ("Send Lobby Chat Message: " + message);
		// Sends the text as UTF-8 bytes without a terminator; OnLobbyChatMsg is where received
		// messages are shown.
		byte[] Data = Encoding.UTF8.GetBytes( message );
		SteamMatchmaking.SendLobbyChatMsg( m_Lobby, Data, Data.Length );
		print ("SteamMatchmaking.SendLobbyChatMsg(" + m_Lobby + ", " + Data + ", " + Data.Length + " ):");
	}

	/// <summary>
	/// As in LobbiesFound, each container's own Transform is included, so only objects named
	/// "Content" are kept.
	/// </summary>
	private void clearLobby()
	{

		Transform[] members_children = members.GetComponentsInChildren<Transform>();
		foreach (Transform child in members_children) {
			if (child.gameObject.name != "Content") {
				Destroy (child.gameObject);
			}
		}

		Transform[] friends_children = friends.GetComponentsInChildren<Transform>();
		foreach (Transform child in friends_children) {
			if (child.gameObject.name != "Content") {
				Destroy (child.gameObject);
			}
		}
	}

	private void clearChat()
	{
		Transform[] chat_children = chat.GetComponentsInChildren<Transform>();
		foreach (Transform child in chat_children) {
			if (child.gameObject.name != "Content") {
				Destroy (child.gameObject);
			}
		}
	}

	public void SetLobbyMode( ELobbyType mode )
	{
		SteamMatchmaking.SetLobbyType( m_Lobby, mode );
	}

	public void UpdateLobbyData()
	{
		// Each mode text maps to a lobby type, and only "Lobby: Password" stores a non-empty
		// password; unknown text becomes public with no password.
		if (LobbyModeText.text == "Lobby: Private") {
			SetLobbyMode( ELobbyType.k_ELobbyTypePrivate );
			SteamMatchmaking.SetLobbyData (m_Lobby, "password", string.Empty);
		} else if (LobbyModeText.text == "Lobby: Friends Only") {
			SetLobbyMode( ELobbyType.k_ELobbyTypeFriendsOnly );
			SteamMatchmaking.SetLobbyData (m_Lobby, "password", string.Empty);
		} else if (LobbyModeText.text == "Lobby: Password") {
			SetLobbyMode( ELobbyType.k_ELobbyTypePublic );

			if (PasswordText.text.Length > 1) {
				SteamMatchmaking.SetLobbyData (m_Lobby, "password", PasswordText.text);
			} else {
				SteamMatchmaking.SetLobbyData (m_Lobby, "password", "password");
			}
		} else {
			SetLobbyMode( ELobbyType.k_ELobbyTypePublic );
			SteamMatchmaking.SetLobbyData (m_Lobby, "password", string.Empty);
		}

		// Counts every company slot that has a controller of any type, e.g. three assigned slots
		// publish "players" as "3/8".
		int human_count = 0;
		foreach (Game_Settings_Script.class_company_setup_data data in game_settings.companies_to_setup) {
			if (data.controller_type != Constants.ControllerType.no_company_to_control) {
				human_count++;
			}
		}

		// A name of one character or less is replaced by the player's persona name plus "'s Game".
		if (LobbyNameText.text.Length > 1) {
			SteamMatchmaking.SetLobbyData (m_Lobby, "name", LobbyNameText.text);
		} else {
			SteamMatchmaking.SetLobbyData (m_Lobby, "name", SteamFriends.GetPersonaName () + "'s Game");
		}
		SteamMatchmaking.SetLobbyData (m_Lobby, "players", human_count + "/8");
		SteamMatchmaking.SetLobbyData (m_Lobby, "game_mode", LobbyGameModeText.text);
		// Normal lobbies are tagged gamemode 0 and status "In Lobby", which the FindGame and
		// SearchGames filters require.
		SteamMatchmaking.SetLobbyData (m_Lobby, "gamemode", "0");
		SteamMatchmaking.SetLobbyData (m_Lobby, "mods", "--");
		SteamMatchmaking.SetLobbyData (m_Lobby, "status", "In Lobby");
		// The name and password text are saved so they can be restored later.
		ES2.Save (LobbyNameText.text, "UserSettings.txt?tag=lobby name");
		ES2.Save (PasswordText.text, "UserSettings.txt?tag=lobby password");
	}

	public void UpdateLobbySkillRating()
	{
		//get lobby skill rating
		float current_lobby_skill = 0;

		// A member whose skill stat reads 0 adds 0 to the sum and gets a stats request, so a later
		// recalculation can use the real value.
		for (int j = 0; j < SteamMatchmaking.GetNumLobbyMembers (m_Lobby); j++) {
			CSteamID lobbyMember = SteamMatchmaking.GetLobbyMemberByIndex (m_Lobby, j);
			float persons_skill = 0;
			SteamUserStats.GetUserStat (lobbyMember, "skill", out persons_skill);
			current_lobby_skill += persons_skill;

			if (persons_skill == 0 && lobbyMember != SteamUser.GetSteamID ()) {
				SteamUserStats.RequestUserStats (lobbyMember);
			}
		}

		// Averages over all members, zeros included, e.g. 1200, 800 and 0 give 2000 / 3 ≈ 666.67.
		ranked_skill = current_lobby_skill / SteamMatchmaking.GetNumLobbyMembers (m_Lobby);

		SteamMatchmaking.SetLobbyData (m_Lobby, "skill", "" + ranked_skill);
	}
}
