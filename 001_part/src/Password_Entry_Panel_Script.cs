/*
 * Shows a prompt for a password-protected Steam lobby. Enable stores the lobby id and the expected
 * password, hides the error marker and shows the panel. Submit joins the lobby on an exact text
 * match and then calls the menu's multiplayer search handler; otherwise it shows the error marker.
 */
using UnityEngine;
using TMPro;
using Steamworks;

public class Password_Entry_Panel_Script : MonoBehaviour
{
    public TMP_InputField password_input;
    public string password;
    public CSteamID lobby_id;

    public SteamLobbyScript lobby;
    public MenuScript main_menu;

    public GameObject Incorrect;

    public void Enable(CSteamID lobbyId, string password)
    {
        lobby_id = lobbyId;
        this.password = password;
        Incorrect.SetActive(false);
        gameObject.SetActive(true);
    }
    public void Submit()
    {
        // The check is ordinal, case-sensitive string equality against the value stored by Enable.
        if (password_input.text == password)
        {
            lobby.JoinLobby(lobby_id);
            main_menu.Multiplayer_Search_Games_Button_Press();
        }
        else
        {
            Incorrect.SetActive(true);
        }
    }
    /// <summary>
    /// Only hides the panel; the stored lobby id and password stay until the next Enable.
    /// </summary>
    public void Cancel()
    {
        gameObject.SetActive(false);
    }
}
