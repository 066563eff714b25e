// Stand-in for FastLineRenderer's FastLineRendererProperties (namespace DigitalRuby.FastLineRenderer, asset-store line package, not available here): the flight manager only keeps a list of them.
namespace DigitalRuby.FastLineRenderer
{
	public class FastLineRendererProperties
	{
	}
}
