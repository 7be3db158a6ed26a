// Stand-in for the Unity Localization package's UnityEngine.Localization.Components namespace (a Unity
// package, not available here). src/ names it in a using directive but calls nothing in it; this one
// type keeps the directive resolvable.
namespace UnityEngine.Localization.Components {
    internal static class NamespaceMarker {
    }
}
