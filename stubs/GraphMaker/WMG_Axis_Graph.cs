// Stand-in for Graph Maker's WMG_Axis_Graph, WMG_Axis and WMG_Legend (asset-store chart library, not available here): keeps series, axis values and labels, draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class WMG_Axis_Graph : MonoBehaviour
{
	public List<GameObject> lineSeries = new List<GameObject>();
	public WMG_Axis xAxis = new WMG_Axis();
	public WMG_Legend legend = new WMG_Legend();

	private bool initialized;

	public void Init() { initialized = true; }

	/// <summary>Appends a new series object under the graph.</summary>
	public WMG_Series addSeries()
	{
		GameObject series = new GameObject("Series" + (lineSeries.Count + 1));
		series.transform.SetParent(transform, false);
		WMG_Series s = series.AddComponent<WMG_Series>();
		lineSeries.Add(series);
		return s;
	}

	public void deleteSeriesAt(int index)
	{
		if (index < 0 || index >= lineSeries.Count) return;
		GameObject series = lineSeries[index];
		lineSeries.RemoveAt(index);
		if (series != null) Object.Destroy(series);
	}
}

public class WMG_Axis
{
	public float AxisMaxValue;
	public WMG_List<string> axisLabels = new WMG_List<string>();
	private int ticks;

	/// <summary>The axis holds one label a tick: setting the count grows or cuts the labels to it.</summary>
	public int AxisNumTicks
	{
		get { return ticks; }
		set
		{
			ticks = value;
			while (axisLabels.Count < value) axisLabels.Add("");
			while (axisLabels.Count > value) axisLabels.RemoveAt(axisLabels.Count - 1);
		}
	}
}

public class WMG_Legend
{
	private int updates;

	public void updateLegend() { updates++; }
}
