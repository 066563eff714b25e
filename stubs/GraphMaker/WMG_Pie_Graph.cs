// Stand-in for Graph Maker's WMG_Pie_Graph (asset-store chart library, not available here): slice values, labels and colours kept, draws nothing.
using UnityEngine;

public class WMG_Pie_Graph : MonoBehaviour
{
	public WMG_List<float> sliceValues = new WMG_List<float>();
	public WMG_List<string> sliceLabels = new WMG_List<string>();
	public WMG_List<Color> sliceColors = new WMG_List<Color>();

	private bool initialized;

	public void Init() { initialized = true; }
}
