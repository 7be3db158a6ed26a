// Stand-in for the Unity engine's Resources folder and editor Gizmos (Unity is not available here):
// Resources.Load finds what the host registered under a path, or null; Gizmos draw nothing.
using System.Collections.Generic;

namespace UnityEngine {
    public static class Resources {
        /// <summary>Stand-in only: the assets a Resources folder would hold, by path.</summary>
        public static readonly Dictionary<string, Object> assets = new();
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var a) ? a as T : null;
    }

    public static class Gizmos {
        public static Color color { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
