// Stand-in for Runtime Transform Gizmos' namespace RTG (asset-store gizmo package, not available here): scripts import it but use nothing in it.
namespace RTG
{
	internal static class NamespaceMarker
	{
	}
}
