// Stand-in for the RTS camera package's namespace tortero (not available here): some scripts import it, while all of them use RtsCamera, RtsCameraKeys and RtsCameraMouse from the global namespace.
namespace tortero
{
	internal static class NamespaceMarker
	{
	}
}
