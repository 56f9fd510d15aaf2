// Stand-in for UnityEngine.Rendering: the enums the game sets.
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On }
}
