/*
 * Holds the text and image slots that display one owned starship and that starship's id.
 * ClickedOwnedShipPane asks the linked ships window to show details for that id, passing true as
 * the second argument.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class OwnedShipPane_Script : MonoBehaviour
{
    public TextMeshProUGUI starship_name_text;
    public TextMeshProUGUI starship_type_name_text;
    public TextMeshProUGUI starship_age_text;
    public TextMeshProUGUI starship_profit_text;
    public TextMeshProUGUI starship_assigned_route_text;
    public TextMeshProUGUI starship_status_text;

    public Image starship_type_image;
    
    /// <summary>
    /// This id is passed as is to PopulateStarshipSelectedDetails, so it must match the ships
    /// window's own numbering.
    /// </summary>
    public int starship_id;

    public Ships_Window_Script ships_window_script_link;

    public void ClickedOwnedShipPane()
    {
        ships_window_script_link.PopulateStarshipSelectedDetails(starship_id, true);
    }

}
