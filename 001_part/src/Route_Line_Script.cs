/*
 * Pairs a LineRenderer with the integer route index it belongs to.
 */
using UnityEngine;

public class Route_Line_Script : MonoBehaviour
{
    public LineRenderer line_renderer_link;
    public int which_route_is_this_for;
}
