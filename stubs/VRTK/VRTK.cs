// Stand-in for VRTK's namespace VRTK (VR toolkit, not available here): scripts import it but use nothing in it.
namespace VRTK
{
	internal static class NamespaceMarker
	{
	}
}
