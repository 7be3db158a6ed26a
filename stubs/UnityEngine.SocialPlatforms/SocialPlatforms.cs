// Stand-in for the UnityEngine.SocialPlatforms namespace (Unity engine, not available here). src/ names it
// in a using directive but calls nothing in it; this one type keeps the directive resolvable.
namespace UnityEngine.SocialPlatforms {
    public enum UserState { Online, Offline }
}
