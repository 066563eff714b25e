// Stand-in for Unity sample assets' namespace UnitySampleAssets.Vehicles.Car (sample vehicle scripts, not available here): scripts import it but use nothing in it.
namespace UnitySampleAssets.Vehicles.Car
{
	internal static class NamespaceMarker
	{
	}
}
