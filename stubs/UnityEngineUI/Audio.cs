// Stand-in for Unity's UnityEngine.Audio.AudioMixer (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public bool SetFloat(string name, float value) { parameters[name] = value; return true; }

	}
}
