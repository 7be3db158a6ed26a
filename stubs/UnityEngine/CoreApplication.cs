// Stand-in for the Unity engine's Application, Debug, PlayerPrefs and SceneManager (Unity is not
// available here). PlayerPrefs live in PlayerPrefs.txt in the working folder; scenes are built by the
// builder the host registers with SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, WebGLPlayer, WindowsEditor, OSXEditor, LinuxEditor }

    public static class Application {
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always true in this stub; Unity returns false when code runs in the Editor outside Play
        /// mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// This stub returns a fixed string, where Unity returns the version set in the project's
        /// player settings.
        /// </summary>
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() => Engine.Quit();
        /// <summary>
        /// Only prints the URL; Unity asks the system to open it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine($"Open URL: {url}");
    }

    public static class Debug {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.Error.WriteLine($"Warning: {message}");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.Error.WriteLine($"Error: {message}");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) {
            Engine.Exceptions.Add(exception);
            Console.Error.WriteLine($"Exception: {exception}");
        }
    }

    public static class PlayerPrefs {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values {
            get {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FileName))
                    foreach (var line in File.ReadAllLines(FileName)) {
                        var i = line.IndexOf('\t');
                        if (i > 0) values[Uri.UnescapeDataString(line[..i])] = Uri.UnescapeDataString(line[(i + 1)..]);
                    }
                return values;
            }
        }

        internal static void Reload() => values = null;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        public static void Save() {
            if (values == null) return;
            File.WriteAllLines(FileName, values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name { get; internal set; }
    }

    public static class SceneManager {
        static string activeScene = "Main";
        /// <summary>Stand-in only: the host's scene builder, called with the scene name to build it in code.</summary>
        public static Action<string> sceneBuilder;

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        /// <summary>Builds the named scene now through the registered builder.</summary>
        public static void LoadScene(string sceneName) {
            // Unlike Unity, which finishes the load in the next frame, this stub destroys the
            // current scene's objects and builds the new scene before returning.
            Engine.UnloadScene();
            activeScene = sceneName;
            sceneBuilder?.Invoke(sceneName);
        }

        /// <summary>Loads the scene at the end of this frame; code awaiting it resumes once the new objects are
        /// awake, before they start.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) {
            var op = new AsyncOperation();
            Engine.EndOfFrame(() => {
                LoadScene(sceneName);
                op.Finish();
            });
            return op;
        }
    }
}
