// Stand-in for Master Audio's namespace DarkTonic.MasterAudio (asset-store audio package, not available here): a script imports it but calls nothing in it.
namespace DarkTonic.MasterAudio
{
	internal static class NamespaceMarker
	{
	}
}
