/*
 * A row in a list of Steam lobbies, holding the lobby ID and the text objects for name, players,
 * mode, mods and status. Password and NoPassword switch the lock icon between its two sprites,
 * tinted red for protected lobbies and green for open ones.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class LobbyPane : MonoBehaviour
{
    public CSteamID lobby_id;

    public GameObject Password_Icon;
    public GameObject Name_text;
    public GameObject Players_text;
    public GameObject GameMode_text;
    public GameObject Mods_text;
    public GameObject Status_text;
    public Sprite password;
    public Sprite noPassword;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Password()
    {
        Password_Icon.GetComponent<Image>().sprite = password;
        Password_Icon.GetComponent<Image>().color = Color.red;
    }
    public void NoPassword()
    {
        Password_Icon.GetComponent<Image>().sprite = noPassword;
        Password_Icon.GetComponent<Image>().color = Color.green;
    }
}
