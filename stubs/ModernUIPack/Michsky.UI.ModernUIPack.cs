// Stand-in for Modern UI Pack's namespace Michsky.UI.ModernUIPack (asset-store UI widgets, not available here): scripts import it but use nothing in it.
namespace Michsky.UI.ModernUIPack
{
	internal static class NamespaceMarker
	{
	}
}
