// Stand-in for UnityEngine's display settings (Screen, Resolution, RefreshRate, FullScreenMode, Cursor,
// CursorMode, QualitySettings) (Unity engine, not available here). There is no window; the size, mode
// and quality level are kept so code can read them back.
namespace UnityEngine {
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct RefreshRate {
        public uint numerator;
        public uint denominator;
        public double value => denominator == 0 ? 0 : (double)numerator / denominator;
    }

    public struct Resolution {
        public int width { get; set; }
        public int height { get; set; }
        public RefreshRate refreshRateRatio { get; set; }

        public override string ToString() => $"{width} x {height} @ {refreshRateRatio.value:0.##}Hz";
    }

    public static class Screen {
        // The modes the stand-in display offers, smallest first, at 60 Hz.
        static readonly Resolution[] supported = {
            Mode(1280, 720), Mode(1600, 900), Mode(1920, 1080),
        };

        static Resolution Mode(int width, int height) =>
            new Resolution { width = width, height = height, refreshRateRatio = new RefreshRate { numerator = 60, denominator = 1 } };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static Resolution[] resolutions => (Resolution[])supported.Clone();
        /// <summary>The whole screen: there are no notches or rounded corners here.</summary>
        public static Rect safeArea => new Rect(0, 0, width, height);

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode) {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor {
        /// <summary>Nothing is drawn, so the cursor image has nowhere to go.</summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class QualitySettings {
        // The project's quality levels, 0 to 2 (its quality settings asset is not available here).
        static readonly string[] levels = { "Low", "Medium", "High" };
        static int level = levels.Length - 1;

        public static int GetQualityLevel() => level;

        /// <summary>An index outside the levels is ignored.</summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) {
            if (index >= 0 && index < levels.Length) level = index;
        }
    }
}
