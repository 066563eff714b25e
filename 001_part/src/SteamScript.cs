/*
 * Checks at startup whether Steam initialised; if so it logs the player's persona name, otherwise
 * it hides this object, disables the multiplayer button with an error label and hides its extra
 * image.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Steamworks;

public class SteamScript : MonoBehaviour
{
    public GameObject multiplayer_button;
    public GameObject multiplayer_button_buggy_image;

    void Start()
    {
        if (SteamManager.Initialized)
        {
            string name = SteamFriends.GetPersonaName();
            Debug.Log(name);
        }
        else
        {
            gameObject.SetActive(false);
            multiplayer_button.GetComponent<Button>().interactable = false;
            multiplayer_button.GetComponentInChildren<TextMeshProUGUI>().text = "ERROR: NO STEAM LINK";
            multiplayer_button_buggy_image.SetActive(false);
        }
    }

    void Update()
    {
    }
}
