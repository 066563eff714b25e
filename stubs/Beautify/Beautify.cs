// Stand-in for Beautify's image effect (namespace BeautifyEffect, asset-store post-processing, not available here): the camera effect's settings are kept, nothing is drawn.
using UnityEngine;

namespace BeautifyEffect
{
	public class Beautify : MonoBehaviour
	{
		public float brightness = 1f;
	}
}
