using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One row in the route stop list. It hands its stop index back to the routes window when clicked.
/// </summary>
public class RouteStopScroolview_Pane_Script : MonoBehaviour
{
    public Routes_Window_Script route_window_script_link; // keep it from having to check the stack all the time, link at start.
    public TextMeshProUGUI route_stop_number_text;
    public TextMeshProUGUI route_stop_planetoid_text;
    public TextMeshProUGUI route_stop_system_text;

    // This variable is important, because we don't do anything new here but just link and deliver
    // relevant data from the previous variables to the current lists. 
    // This variable accompanies data through the methods so we can pinpoint certain lists.
    public int which_route_stop_index_is_this = -5;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // This funciton brings up the information on the right side of the Route Window
    public void RouteStopPaneClicked()
    {
        // Uses the route currently selected in the window, so a route must be selected before any
        // stop pane can be clicked.
        route_window_script_link.PopulateRouteStopSelectedInfo(route_window_script_link.which_route_selected, which_route_stop_index_is_this, true);
    }
}
