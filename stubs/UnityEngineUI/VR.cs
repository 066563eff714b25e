// Stand-in for Unity's UnityEngine.VR (VRSettings, VRDevice); no headset on this machine (engine not available here).
namespace UnityEngine.VR
{
	public static class VRSettings
	{
		public static bool enabled;
		public static bool showDeviceView = true;
		public static float renderScale = 1f;
		public static float renderViewportScale = 1f;
	}

	public static class VRDevice
	{
		public static bool isPresent { get { return false; } }
		public static string model { get { return string.Empty; } }
	}
}
