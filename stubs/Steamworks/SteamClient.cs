// Stand-in for Steamworks.SteamClient of the Facepunch.Steamworks library (the Steam client, not available here).
// A local client that is always running: no network, achievements are kept in this process's memory.
using System.Collections.Generic;

namespace Steamworks {
    public static class SteamClient {
        // True between Init and Shutdown; achievements can be read and set only then.
        internal static bool initialized;

        // Identifiers of the achievements unlocked so far (read and written by Steamworks.Data.Achievement).
        internal static readonly HashSet<string> unlockedAchievements = new HashSet<string>();

        // Connects to the local client. It is always running, so this succeeds.
        public static void Init(uint appid, bool asyncCallbacks = true) {
            initialized = true;
        }

        public static void Shutdown() {
            initialized = false;
        }

        // Delivers pending callbacks; the local client raises none, so there is nothing to deliver.
        public static void RunCallbacks() {
        }
    }
}
