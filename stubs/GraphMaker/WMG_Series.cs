// Stand-in for Graph Maker's WMG_Series (asset-store chart library, not available here): one data series of a chart, values kept.
using UnityEngine;

public class WMG_Series : MonoBehaviour
{
	public string seriesName = string.Empty;
	public WMG_List<Vector2> pointValues = new WMG_List<Vector2>();
	public WMG_List<Color> pointColors = new WMG_List<Color>();
	public bool usePointColors;
	public Color lineColor = Color.white;
	public Color pointColor = Color.white;
}
