// Stand-in for SteamVR's namespace Valve.VR.InteractionSystem (VR plugin, not available here): scripts import it but use nothing in it.
namespace Valve.VR.InteractionSystem
{
	internal static class NamespaceMarker
	{
	}
}
