// Stand-in for ModelShark's TooltipManager (Pro Tooltips, asset-store UI package, not available here): tooltip settings are kept.
using UnityEngine;

namespace ModelShark
{
	public class TooltipManager : MonoBehaviour
	{
		public bool tooltipsEnabled = true;
		public float tooltipDelay;
	}
}
