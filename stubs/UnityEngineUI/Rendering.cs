// Stand-in for Unity's UnityEngine.Rendering namespace (engine not available here).
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
