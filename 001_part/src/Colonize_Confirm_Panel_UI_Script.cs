/*
 * Shows a yes/no prompt for either colonizing a planetoid or upgrading its spaceport, and passes a
 * yes to the planet panel script. The caller must set planetoid_id and is_new_colonization before
 * activating the object, because OnEnable builds the message from them; Accept and Cancel both
 * hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class Colonize_Confirm_Panel_UI_Script : MonoBehaviour
{
    public GameObject Message_Text;

    public int planetoid_id;

    public PlanetUIPanelScript planet_ui_panel_script_link;

    public bool is_new_colonization;

    void OnEnable()
    {
        if (is_new_colonization)
        {
            // The price comes from COST_TO_COLONIZE indexed by the local company's difficulty, and
            // "n2" formats it with two decimals and digit grouping, e.g. 1500000 shows as
            // 1,500,000.00 in an en-US culture.
            Message_Text.GetComponent<TextMeshProUGUI>().text = "Are you sure you want to colonize " + Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planetoid_id].GetComponent<Planetoid>().name + " for $" + Constants.COST_TO_COLONIZE[(int)Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[Globals.local_computer_company_id].difficulty].ToString("n2") + "?";
        }
        else
        {
            // The upgrade price is looked up by the spaceport_type of the spaceport that the
            // planetoid's spaceport_id points to.
            Message_Text.GetComponent<TextMeshProUGUI>().text = "Are you sure you want to upgrade the spaceport on " + Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planetoid_id].GetComponent<Planetoid>().name + " for $" + Constants.cost_to_upgrade_to_next_spaceport_level[Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[planetoid_id].GetComponent<Planetoid>().spaceport_id].spaceport_type].ToString("n2") + "?";
        }
    }

    public void Accept()
    {
        if(is_new_colonization)
        {
            planet_ui_panel_script_link.ColonizePlanetAcceptButtonPressed(planetoid_id);
        }
        else
        {
            planet_ui_panel_script_link.UpgradeSpaceportAcceptButtonPressed(planetoid_id);
        }

        // Hides the panel only after the request has been passed on, so the next opening runs
        // OnEnable again with fresh values.
        this.gameObject.SetActive(false);
    }

    public void Cancel()
    {
        this.gameObject.SetActive(false);
    }
}
