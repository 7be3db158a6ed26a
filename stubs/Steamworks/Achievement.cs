// Stand-in for Steamworks.Data.Achievement of the Facepunch.Steamworks library (the Steam client, not available here).
namespace Steamworks.Data {
    public struct Achievement {
        private readonly string identifier;

        public Achievement(string name) {
            identifier = name;
        }

        public string Identifier => identifier;

        // True once the achievement has been unlocked (false while the client isn't initialized).
        public bool State => SteamClient.initialized && SteamClient.unlockedAchievements.Contains(identifier);

        // Unlocks the achievement; false when the client isn't initialized.
        public bool Trigger() {
            if (!SteamClient.initialized) return false;
            SteamClient.unlockedAchievements.Add(identifier);
            return true;
        }
    }
}
