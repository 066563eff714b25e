using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Links a cargo rule button to the routes window and the cargo type it stands for.
/// </summary>
public class RouteStopCargoRuleButton : MonoBehaviour
{
    public Routes_Window_Script route_window_script_link; // keep it from having to check the stack all the time, link at start.
    public int which_route_stop_rule_cargo_type;
}
