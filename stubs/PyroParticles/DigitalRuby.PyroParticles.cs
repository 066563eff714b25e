// Stand-in for Pyro Particles' namespace DigitalRuby.PyroParticles (asset-store effects package, not available here): scripts import it but use nothing in it.
namespace DigitalRuby.PyroParticles
{
	internal static class NamespaceMarker
	{
	}
}
