// Stand-in for the Unity Localization package's LocalizedString, Locale and LocaleIdentifier (a Unity
// package, not available here). A LocalizedString names an entry of a string table; GetLocalizedString
// looks it up in the selected locale's table, falls back to the fallback locale's, and fills in the
// Arguments: {0}, {1} by position, {name} from a public property or field of an argument, each with an
// optional ",alignment" and ":format" as in string.Format, formatted for the selected locale.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization {
    public struct LocaleIdentifier {
        public LocaleIdentifier(string code) => Code = code;

        public string Code { get; }
    }

    public class Locale {
        internal Locale(string code, string localeName) {
            Identifier = new LocaleIdentifier(code);
            LocaleName = localeName;
            name = $"{localeName} ({code})";
        }

        public LocaleIdentifier Identifier { get; }
        public string LocaleName { get; set; }
        public string name { get; set; }
    }

    public class LocalizedString {
        public delegate void ChangeHandler(string value);

        readonly string table;
        readonly string entry;
        ChangeHandler changed;

        public LocalizedString(string tableReference, string entryReference) {
            table = tableReference;
            entry = entryReference;
        }

        public IList<object> Arguments { get; set; }

        /// <summary>Called with the current text when a handler subscribes, and again whenever the
        /// selected locale changes.</summary>
        public event ChangeHandler StringChanged {
            // Subscribing runs the handler at once, on the same call, with the current text; in
            // the Unity package the first call can come later, once the table has loaded
            // asynchronously.
            add {
                if (changed == null) LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
                changed += value;
                value?.Invoke(GetLocalizedString());
            }
            remove {
                changed -= value;
                if (changed == null) LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
            }
        }

        void OnLocaleChanged(Locale locale) => changed?.Invoke(GetLocalizedString());

        public string GetLocalizedString() {
            var locale = LocalizationSettings.SelectedLocale;
            var text = LocalizationSettings.FindEntry(table, entry, locale);
            if (text == null) return $"No translation found for '{entry}' in {table}";
            if (Arguments == null) return text;
            return Format(text, Arguments, LocalizationSettings.CultureOf(locale));
        }

        string Format(string template, IList<object> args, CultureInfo culture) {
            var result = new StringBuilder();
            for (var i = 0; i < template.Length; i++) {
                var c = template[i];
                if ((c == '{' || c == '}') && i + 1 < template.Length && template[i + 1] == c) {
                    result.Append(c);
                    i++;
                } else if (c == '{') {
                    var end = template.IndexOf('}', i);
                    if (end < 0) throw new FormatException($"Unclosed placeholder in '{entry}' of {table}: {template}");
                    result.Append(FormatPlaceholder(template.Substring(i + 1, end - i - 1), args, culture));
                    i = end;
                } else {
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        string FormatPlaceholder(string placeholder, IList<object> args, CultureInfo culture) {
            string format = null;
            var colon = placeholder.IndexOf(':');
            if (colon >= 0) {
                format = placeholder.Substring(colon + 1);
                placeholder = placeholder.Substring(0, colon);
            }
            var alignment = 0;
            var comma = placeholder.IndexOf(',');
            if (comma >= 0) {
                alignment = int.Parse(placeholder.Substring(comma + 1).Trim(), CultureInfo.InvariantCulture);
                placeholder = placeholder.Substring(0, comma);
            }
            var selector = placeholder.Trim();

            var value = Select(selector, args);
            var text = value is IFormattable formattable ? formattable.ToString(format, culture) : value?.ToString() ?? "";
            return alignment >= 0 ? text.PadLeft(alignment) : text.PadRight(-alignment);
        }

        object Select(string selector, IList<object> args) {
            if (int.TryParse(selector, NumberStyles.None, CultureInfo.InvariantCulture, out var index)) {
                if (index < args.Count) return args[index];
            } else {
                // A named placeholder reads a public property or field of the first argument that
                // has one, for every entry; in the Unity package only Smart String entries resolve
                // names, and plain entries use string.Format.
                foreach (var arg in args) {
                    if (arg == null) continue;
                    var type = arg.GetType();
                    var property = type.GetProperty(selector, BindingFlags.Public | BindingFlags.Instance);
                    if (property != null && property.GetIndexParameters().Length == 0) return property.GetValue(arg);
                    var field = type.GetField(selector, BindingFlags.Public | BindingFlags.Instance);
                    if (field != null) return field.GetValue(arg);
                }
            }
            throw new FormatException($"No argument for {{{selector}}} in '{entry}' of {table} (arguments given: {args.Count})");
        }
    }
}
