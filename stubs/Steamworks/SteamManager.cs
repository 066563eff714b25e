// Stand-in for the SteamManager component that ships with Steamworks.NET (global namespace); Steam is not available here.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	// The stand-in is always signed in; the host pumps Steamworks.SteamAPI.RunCallbacks every frame.
	public static bool Initialized { get { return Steamworks.SteamAPI.Init(); } }
}
