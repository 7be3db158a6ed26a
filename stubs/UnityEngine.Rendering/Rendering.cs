// Stand-in for the UnityEngine.Rendering namespace (Unity engine, not available here). src/ names it in a
// using directive but calls nothing in it; this one type keeps the directive resolvable.
namespace UnityEngine.Rendering {
    public enum ShadowCastingMode { Off, On }
}
