/*
 * Drives one company slot in the pre-game lobby, redrawing it every frame from
 * game_settings.companies_to_setup[company_id]. Before LobbyLoaded is set, which controls are
 * shown or usable depends on the controller type (remote human, local human or AI) and on
 * game_mode_to_pass. Afterwards every occupied slot is shown read-only. Update also writes ready
 * flags back into the setup data for AI companies and, in mode 2, for local humans. NameUpdate,
 * called with the edited name, stores it, and in mode 3 also sends it through the Steam lobby
 * networking component.
 */
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LobbyCompanyScript : MonoBehaviour
{
    /// <summary>
    /// Index into companies_to_setup; plus one, it is also the number shown in the "AI Player"
    /// label.
    /// </summary>
    public int company_id;
    public Game_Settings_Script game_settings;
    
    public TextMeshProUGUI player_name;
    public TextMeshProUGUI company_name;
    public TMP_InputField company_name_edit;
    public Image colour;
    /// <summary>
    /// company holds the occupied-slot UI and add_button the empty-slot UI; every branch of Update
    /// shows one and hides the other.
    /// </summary>
    public GameObject company;
    public GameObject add_button;
    public GameObject remove_button;
    /// <summary>
    /// Its Image is tinted green when the company is ready and red otherwise.
    /// </summary>
    public GameObject ready;
    

    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!game_settings.LobbyLoaded)
        {
            // An occupied slot copies its name into both the label and the edit field, so
            // whichever one is shown below is current.
            if (game_settings.companies_to_setup[company_id].controller_type != Constants.ControllerType.no_company_to_control)
            {
                add_button.SetActive(false);
                company.SetActive(true);
                company_name.text = game_settings.companies_to_setup[company_id].company_name;
                company_name_edit.text = game_settings.companies_to_setup[company_id].company_name;
                colour.color = game_settings.companies_to_setup[company_id].company_color;

                // A remote human's name and colour are locked on this machine; the remove button
                // appears only in mode 2.
                if (game_settings.companies_to_setup[company_id].controller_type == Constants.ControllerType.controller_type_remote_human)
                {
                    company_name_edit.gameObject.SetActive(false);
                    company_name.gameObject.SetActive(true);
                    // The player label is the Steam persona name of the owner's Steam ID.
                    player_name.text = SteamFriends.GetFriendPersonaName(game_settings.companies_to_setup[company_id].owner);
                    colour.GetComponentInParent<Button>().interactable = false;

                    if (game_settings.game_mode_to_pass == 2)
                    {
                        remove_button.SetActive(true);
                    }

                    else
                    {
                        remove_button.SetActive(false);
                    }

                    if (game_settings.companies_to_setup[company_id].ready)
                    {
                        ready.GetComponent<Image>().color = Color.green;
                    }

                    else
                    {
                        ready.GetComponent<Image>().color = Color.red;
                    }
                }

                else if (game_settings.companies_to_setup[company_id].controller_type == Constants.ControllerType.controller_type_local_human)
                {
                    // A local human always gets the editable name field and colour button, and
                    // never a remove button.
                    company_name_edit.gameObject.SetActive(true);
                    company_name.gameObject.SetActive(false);
                    remove_button.SetActive(false);
                    player_name.text = SteamFriends.GetFriendPersonaName(game_settings.companies_to_setup[company_id].owner);
                    colour.GetComponentInParent<Button>().interactable = true;

                    // In mode 2 the local human is marked ready again every frame, so the
                    // indicator below always turns green.
                    if (game_settings.game_mode_to_pass == 2)
                    {
                        game_settings.companies_to_setup[company_id].ready = true;
                    }
                    
                    if (game_settings.companies_to_setup[company_id].ready)
                    {
                        ready.GetComponent<Image>().color = Color.green;
                    }

                    else
                    {
                        ready.GetComponent<Image>().color = Color.red;
                    }
                }

                else if (game_settings.companies_to_setup[company_id].controller_type == Constants.ControllerType.controller_type_ai)
                {
                    // company_id is zero-based, so slot 0 reads "AI Player 1".
                    player_name.text = "AI Player " + (company_id + 1);

                    // In mode 3 AI slots are read-only with no remove button; in every other mode
                    // they can be renamed, recoloured and removed.
                    if (game_settings.game_mode_to_pass != 3)
                    {
                        company_name_edit.gameObject.SetActive(true);
                        company_name.gameObject.SetActive(false);
                        remove_button.SetActive(true);
                        colour.GetComponentInParent<Button>().interactable = true;
                    }

                    else
                    {
                        company_name_edit.gameObject.SetActive(false);
                        company_name.gameObject.SetActive(true);
                        remove_button.SetActive(false);
                        colour.GetComponentInParent<Button>().interactable = false;
                    }

                    ready.GetComponent<Image>().color = Color.green;

                    // AI companies are counted as ready on every frame.
                    game_settings.companies_to_setup[company_id].ready = true;
                }
          
            }

            else
            {
                add_button.SetActive(true);
                company.SetActive(false);

                // An empty slot shows the add button, which can be clicked except in mode 3.
                if (game_settings.game_mode_to_pass != 3)
                {
                    add_button.GetComponent<Button>().interactable = true;

                }

                else
                {
                    add_button.GetComponent<Button>().interactable = false;
                }
            }
        }

        else
        {
            
                // Once the lobby is loaded, every occupied slot is locked whatever its controller
                // type.
                if (game_settings.companies_to_setup[company_id].controller_type != Constants.ControllerType.no_company_to_control)
                {
                add_button.SetActive(false);
                company.SetActive(true);
                company_name.text = game_settings.companies_to_setup[company_id].company_name;
                
                
                //Editing Info
                company_name_edit.gameObject.SetActive(false);
                company_name.gameObject.SetActive(true);
                colour.color = game_settings.companies_to_setup[company_id].company_color;
                colour.GetComponentInParent<Button>().interactable = false;
                remove_button.SetActive(false);
                
                if(game_settings.companies_to_setup[company_id].controller_type == Constants.ControllerType.controller_type_ai)
                {
                    game_settings.companies_to_setup[company_id].ready = true;
                }
                
                if (game_settings.companies_to_setup[company_id].ready)
                {
                    ready.GetComponent<Image>().color = Color.green;
                }

                else
                {
                    ready.GetComponent<Image>().color = Color.red;
                }
                
                
                // An owner of CSteamID.Nil has no Steam persona, so the label falls back to the AI
                // naming instead.
                if(game_settings.companies_to_setup[company_id].owner != CSteamID.Nil)
                {
                    player_name.text = SteamFriends.GetFriendPersonaName(game_settings.companies_to_setup[company_id].owner);
                }

                else
                {
                    player_name.text = "AI Player " + (company_id + 1);
                }

                

                }

                else
                {
                    // After loading, empty slots still show the add button but it cannot be
                    // clicked.
                    add_button.SetActive(true);
                    company.SetActive(false);
                    add_button.GetComponent<Button>().interactable = false;
                    
                    
                    
                    
                    
                }
            
        }
        

    }


    /// <summary>
    /// Stores the name directly in companies_to_setup; before the lobby loads, Update copies it
    /// back into the label and field on later frames.
    /// </summary>
    public void NameUpdate(string name)
    {
        game_settings.companies_to_setup[company_id].company_name = name;

		if (game_settings.game_mode_to_pass == 3)
        {
            // Only mode 3 sends the change over the network, through SteamLobbyP2PScript on
            // Globals.networking_manager_ego.
            Globals.networking_manager_ego.GetComponent<SteamLobbyP2PScript>().SendCompanyNameUpdate(company_id, name);
        }
    }
   
}
