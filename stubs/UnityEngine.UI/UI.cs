// Stand-in for UnityEngine.UI: the namespace the game imports (it uses none of its types).
namespace UnityEngine.UI
{
	internal static class NamespaceAnchor { }
}
