using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One row in the route list, which opens that route in the routes window when clicked.
/// </summary>
public class Route_ScrollView_Pane_Script : MonoBehaviour
{
    public Routes_Window_Script route_window_script_link; // keep it from having to check the stack all the time, link at start.
    public TextMeshProUGUI route_pane_name_text;
    public TextMeshProUGUI route_pane_stops_text;
    public TextMeshProUGUI route_pane_ships_text;
    public TextMeshProUGUI route_pane_lifetime_profit_text;

    // This variable is important, because we don't do anything new here but just link and deliver
    // relevant data from the previous variables to the current lists. 
    // This variable accompanies data through the methods so we can pinpoint certain lists.
    public int which_route_index_is_this = -5;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Route_Pane_Clicked()
    {
        // Rebuilding the stop list saves any open editor against the route selected until now,
        // then fills in this route's details.
        route_window_script_link.PopulateRouteStopsScrollList(which_route_index_is_this, true);
    }
}
