// Stand-in for Graph Maker's WMG_List<T> (asset-store chart library, not available here): the list behind a chart's values; setting past the end grows it.
using System.Collections;
using System.Collections.Generic;

public class WMG_List<T> : IEnumerable<T>
{
	private readonly List<T> items = new List<T>();

	public int Count { get { return items.Count; } }

	public T this[int index]
	{
		get { return items[index]; }
		set {
			while (items.Count <= index) items.Add(default(T));
			items[index] = value;
		}
	}

	public void Add(T item) { items.Add(item); }
	public void Clear() { items.Clear(); }
	public void RemoveAt(int index) { items.RemoveAt(index); }

	public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
	IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
}
