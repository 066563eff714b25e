/*
 * Drives the in-game pause menu. Its buttons resume play, open the options or save panels, leave
 * to the main menu, or quit; in non-ranked games of mode 2 they also build lists of players to
 * kick or online friends to invite. Start decides once whether the kick and invite buttons can be
 * used. Each list is rebuilt on every press: the old entries are destroyed, then one prefab is
 * instantiated per player and its button is wired to Steam calls made through components on
 * Globals.networking_manager_ego. Opening either the kick panel or the invite panel deactivates
 * the other.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using tortero;
using DarkTonic.MasterAudio;
using TMPro;
using Steamworks;

public class InGame_Menu_Script : MonoBehaviour {

    public Simulation_Master simulation_master_link;
    public GameObject Invite_Player_List_Menu;
    public GameObject Kick_Player_List_Menu;
    public GameObject Kick_Player_Button;
    public GameObject Invite_Player_Button;
    public GameObject OptionsMenu;
    public GameObject InvitePlayerListListParent;
    public GameObject KickPlayerListListParent;
    public GameObject PlayerKickListPrefab;
    public GameObject PlayerInviteListPrefab;
    public GameObject SaveNameInput;

    /// <summary>
    /// Start runs once, when the menu object first becomes active. The button state it sets is not
    /// checked again, so a later change of game mode or ranked flag does not update it.
    /// </summary>
    void Start () {	if (Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.game_mode_to_pass == 2
		    && !Globals.networking_manager_ego.GetComponent<SteamLobbyScript>().ranked) {
		Kick_Player_Button.GetComponent<Button>().interactable = true;
		Invite_Player_Button.GetComponent<Button>().interactable = true;
	} else {
		Kick_Player_Button.GetComponent<Button>().interactable = false;
		Invite_Player_Button.GetComponent<Button>().interactable = false;
	}
    }
	
    // Update is called once per frame
    void Update () {
		
    }

    public void ResumeGameButtonPress () {
	// Restores the stored speed setting rather than a fixed value, so the speed the player chose
	// before opening the menu comes back, unless the game had been paused with the pause key.
	if(!simulation_master_link.game_is_paused) {
	    simulation_master_link.UpdateGameSpeed(simulation_master_link.game_speed_setting);
	}
	gameObject.SetActive(false);
    }

    public void KickPlayerButtonPress () {
	clearKickPlayerList();
	Kick_Player_List_Menu.SetActive(true);
	Invite_Player_List_Menu.SetActive(false);
	// Every entity known to the server script is listed except the local user, so nobody is
	// offered themselves. Each button gets two listeners. One sends the kick for that entity's
	// SteamID, which each closure captures from its own foreach iteration. The other destroys the
	// entry, so the list shrinks without a full rebuild.
	foreach (SteamServerEntity entity in Globals.networking_manager_ego.GetComponent<SteamServerScript>().entity_list) {
                if (entity.SteamID != SteamUser.GetSteamID()) {
		    GameObject player = Instantiate(PlayerKickListPrefab);
		    player.transform.SetParent(KickPlayerListListParent.transform);
		    player.transform.localScale = Vector3.one;
		    player.transform.localPosition = Vector3.zero;
		    player.transform.localEulerAngles = Vector3.zero;
		    player.GetComponentInChildren<TextMeshProUGUI>().text = SteamFriends.GetFriendPersonaName(entity.SteamID);
		    player.GetComponentInChildren<Button>().onClick.AddListener(delegate {Globals.networking_manager_ego.GetComponent<SteamClientScript>().KickPlayer(entity.SteamID);});
		    player.GetComponentInChildren<Button>().onClick.AddListener(delegate {Destroy(player);});
                }
	}
    }

    public void InvitePlayerButtonPress () {
	clearInvitePLayerList();

	Invite_Player_List_Menu.SetActive(true);
	Kick_Player_List_Menu.SetActive(false);
	
	int FriendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
	    
	// Walks friend indices downward from count minus one to zero. With 3 immediate friends the
	// loop sees 2, 1, 0; with none it does not run.
	while (FriendCount-- > 0)
	{
            CSteamID friend = SteamFriends.GetFriendByIndex(FriendCount, EFriendFlags.k_EFriendFlagImmediate);
            bool alreadyInGame = false;
	    // Scans the whole entity list without stopping early. Any match marks the friend as
	    // already present, so they get no invite entry.
	    for (int i = 0; i < Globals.networking_manager_ego.GetComponent<SteamServerScript>().entity_list.Count; i++) {
		if (Globals.networking_manager_ego.GetComponent<SteamServerScript>().entity_list[i].SteamID == friend) {
                    alreadyInGame = true;
		} 
	    }

	    // An entry is made only for friends whose persona state is anything but offline and who
	    // are not already in the game.
	    if (SteamFriends.GetFriendPersonaState(friend) != EPersonaState.k_EPersonaStateOffline && !alreadyInGame) {
		GameObject player = Instantiate(PlayerInviteListPrefab);
		player.transform.SetParent(InvitePlayerListListParent.transform);
		player.transform.localScale = Vector3.one;
		player.transform.localPosition = Vector3.zero;
		player.transform.localEulerAngles = new Vector3(180, 0, 0);
		player.GetComponentInChildren<TextMeshProUGUI>().text = SteamFriends.GetFriendPersonaName(friend);
		player.GetComponent<RawImage>().texture = Globals.networking_manager_ego.GetComponent<SteamLobbyScript>().getAvatarMedium(friend);
		// One click fires both listeners in order: first the game join invite through the server
		// script, then a Steam lobby invite to the current lobby.
		player.GetComponent<Button>().onClick.AddListener(delegate {Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendGameJoinInvite(friend);});
                player.GetComponent<Button>().onClick.AddListener(delegate {SteamMatchmaking.InviteUserToLobby(Globals.networking_manager_ego.GetComponent<SteamLobbyScript>().m_Lobby, friend);});
	    }
	}
    }

    public void OptionsButtonPress () {
	OptionsMenu.SetActive(true);
	gameObject.SetActive(false);
    }

    public void LeaveGameButtonPress () {
        // For any game mode other than 1, the Steam side is torn down before the scene change. The
        // lobby is left, and P2P sessions are closed with the game server, the lobby host and
        // every listed player. Mode 1 goes straight to loading the main menu.
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode != 1) {
	    SteamMatchmaking.LeaveLobby(Globals.networking_manager_ego.GetComponent<SteamLobbyScript>().m_Lobby);
            SteamNetworking.CloseP2PSessionWithUser(Globals.networking_manager_ego.GetComponent<SteamClientScript>().steamIDGameServer);
            SteamNetworking.CloseP2PSessionWithUser(Globals.networking_manager_ego.GetComponent<SteamLobbyP2PScript>().host);
            foreach (CSteamID client in Globals.networking_manager_ego.GetComponent<SteamLobbyP2PScript>().players) {
                SteamNetworking.CloseP2PSessionWithUser(client);
            }	
        } 
	LoadingScreenProBase.LoadScene("main_menu");
    }

    public void ExitGameButtonPress () {
	StopEditorPlayback();
	Application.Quit();
    }

    private void StopEditorPlayback ()
    {
    }

    /// <summary>
    /// Swaps this menu for the save-name panel in its name-entry state with the overwrite prompt
    /// hidden. It refreshes the panel's list of existing saves and prefills the input with the
    /// current save's name from the save/load manager.
    /// </summary>
    public void SaveGameButtonPress () {
	gameObject.SetActive(false);
	SaveNameInput.SetActive(true);
	SaveNameInput.GetComponent<Save_Name_Input_Panel_Script>().SaveName.SetActive(true);
	SaveNameInput.GetComponent<Save_Name_Input_Panel_Script>().Overwrite.SetActive(false);
	SaveNameInput.GetComponent<Save_Name_Input_Panel_Script>().GetSaveGamesToLoad();
	SaveNameInput.GetComponent<Save_Name_Input_Panel_Script>().input.text = Globals.simulation_master.GetComponent<Simulation_Master>().save_load_manager_script_link.GameSave;
    }	

    /// <summary>
    /// GetComponentsInChildren also returns the parent's own Transform, so anything named Content
    /// is kept, including the parent when it has that name. Destroy is deferred to the end of the
    /// frame, and the array is captured before any new rows are instantiated, so freshly built rows
    /// are never in it.
    /// </summary>
    private void clearKickPlayerList () {
	//destroy all previous player panels so that the new ones arent conflicting
	Transform[] AllChildren = KickPlayerListListParent.GetComponentsInChildren<Transform>();
	foreach (Transform ChildObject in AllChildren)
	{
		if (ChildObject.gameObject.name != "Content")
		Destroy(ChildObject.gameObject);
	}
    }

    /// <summary>
    /// Same clearing rule as the kick list, applied to the invite list parent.
    /// </summary>
    private void clearInvitePLayerList () {
	//destroy all previous player panels so that the new ones arent conflicting
	Transform[] AllChildren = InvitePlayerListListParent.GetComponentsInChildren<Transform>();
	foreach (Transform ChildObject in AllChildren)
	{
		if (ChildObject.gameObject.name != "Content")
		Destroy(ChildObject.gameObject);
	}
    }
}
