// Stand-in for the Unity Localization package's LocalizationSettings and ILocalesProvider (a Unity
// package, not available here). The project's localization data is read from the Localization folder
// next to the running assemblies: Locales.json (the available locales, the fallback locale and the
// startup selectors) and one <table>.<locale code>.json per string table and locale (key -> text);
// a table file that does not exist is an empty table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine.Localization.Settings {
    public interface ILocalesProvider {
        List<Locale> Locales { get; }
    }

    public static class LocalizationSettings {
        sealed class LocalesProvider : ILocalesProvider {
            public List<Locale> Locales { get; } = new List<Locale>();
        }

        static LocalesProvider available;
        static Locale selected;
        static string fallbackCode;
        static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();
        static readonly Dictionary<string, CultureInfo> cultures = new Dictionary<string, CultureInfo>();
        static readonly HashSet<string> reportedMissing = new HashSet<string>();

        static string DataFolder => Path.Combine(AppContext.BaseDirectory, "Localization");

        /// <summary>Raised when SelectedLocale is set to a locale other than the selected one.</summary>
        public static event Action<Locale> SelectedLocaleChanged;

        public static ILocalesProvider AvailableLocales {
            get {
                Initialize();
                return available;
            }
        }

        public static Locale SelectedLocale {
            get {
                Initialize();
                return selected;
            }
            set {
                Initialize();
                if (selected?.Identifier.Code == value?.Identifier.Code) return;
                selected = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }

        /// <summary>Stand-in only: forgets the selected locale, the loaded tables and the listeners, as a
        /// new start of the player would; the next use reads the data and picks the startup locale again.</summary>
        internal static void Reload() {
            available = null;
            selected = null;
            fallbackCode = null;
            tables.Clear();
            reportedMissing.Clear();
            SelectedLocaleChanged = null;
        }

        /// <summary>Reads the locale list and picks the startup locale: the first startup selector that
        /// names an available locale wins ("playerPrefsKey": the code stored under that PlayerPrefs key;
        /// "code": that locale).</summary>
        static void Initialize() {
            if (available != null) return;
            var path = Path.Combine(DataFolder, "Locales.json");
            if (!File.Exists(path)) throw new FileNotFoundException($"Localization data not found: {path}", path);
            using var document = JsonDocument.Parse(File.ReadAllText(path));
            var root = document.RootElement;

            var provider = new LocalesProvider();
            foreach (var locale in root.GetProperty("locales").EnumerateArray())
                provider.Locales.Add(new Locale(locale.GetProperty("code").GetString(), locale.GetProperty("name").GetString()));
            available = provider;
            fallbackCode = root.GetProperty("fallback").GetString();

            foreach (var selector in root.GetProperty("startupSelectors").EnumerateArray()) {
                string code = null;
                if (selector.TryGetProperty("playerPrefsKey", out var key)) {
                    if (PlayerPrefs.HasKey(key.GetString())) code = PlayerPrefs.GetString(key.GetString());
                } else if (selector.TryGetProperty("code", out var fixedCode)) {
                    code = fixedCode.GetString();
                }
                selected = provider.Locales.Find(l => l.Identifier.Code == code);
                if (selected != null) break;
            }
        }

        /// <summary>The entry's text in the locale's table, else in the fallback locale's; null if neither
        /// has it.</summary>
        internal static string FindEntry(string table, string key, Locale locale) {
            Initialize();
            if (key != null) {
                if (locale != null && Table(table, locale.Identifier.Code).TryGetValue(key, out var text)) return text;
                if (Table(table, fallbackCode).TryGetValue(key, out text)) return text;
            }
            if (reportedMissing.Add(table + "/" + key))
                Debug.LogWarning($"No translation found for '{key}' in {table} ({locale?.Identifier.Code})");
            return null;
        }

        static Dictionary<string, string> Table(string table, string code) {
            var file = $"{table}.{code}.json";
            if (!tables.TryGetValue(file, out var entries)) {
                var path = Path.Combine(DataFolder, file);
                entries = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>();
                tables[file] = entries;
            }
            return entries;
        }

        /// <summary>The culture arguments are formatted in for the locale (invariant if the platform has none).</summary>
        internal static CultureInfo CultureOf(Locale locale) {
            var code = locale?.Identifier.Code ?? fallbackCode ?? "";
            if (!cultures.TryGetValue(code, out var culture)) {
                try {
                    culture = CultureInfo.GetCultureInfo(code);
                } catch (CultureNotFoundException) {
                    culture = CultureInfo.InvariantCulture;
                }
                cultures[code] = culture;
            }
            return culture;
        }
    }
}
