// Stand-in for DOTween's namespace DG.Tweening (asset-store tweening library, not available here): the scripts import it but call nothing in it.
namespace DG.Tweening
{
	internal static class NamespaceMarker
	{
	}
}
