// Stand-in for ModelShark's TooltipTrigger (Pro Tooltips, asset-store UI package, not available here): the texts a tooltip would show, by parameter name.
using System.Collections.Generic;
using UnityEngine;

namespace ModelShark
{
	public class TooltipTrigger : MonoBehaviour
	{
		private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

		public void SetText(string parameterName, string text)
		{
			parameters[parameterName] = text;
		}
	}
}
