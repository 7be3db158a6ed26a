/*
 * Builds strings from the "Main" string table and adds locale-specific punctuation. Each
 * punctuation helper reads the selected locale code on every call, so results follow locale
 * switches. Locales not listed get the plain ASCII forms.
 */
using System.Collections.Generic;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class LocalizationHelper {
	private static readonly string TABLE_NAME = "Main";

	public static LocalizedString GetLocalizedStringObject(string localizationKey, object args = null) {
		var localized = new LocalizedString(TABLE_NAME, localizationKey);
		if (args != null) {
			// The single args object becomes a one-element argument array for the string's format
			// placeholders.
			localized.Arguments = new object[] { args };
		}
		return localized;
	}

	public static string GetLocalizedString(string localizationKey, object args = null) {
		var localized = GetLocalizedStringObject(localizationKey, args);
		return localized.GetLocalizedString();
	}

	/// <summary>
	/// With two or more arguments this params overload is chosen; a single argument goes to the
	/// overload above.
	/// </summary>
	public static string GetLocalizedString(string localizationKey, params object[] args) {
		var localized = new LocalizedString(TABLE_NAME, localizationKey);
		localized.Arguments = args;
		return localized.GetLocalizedString();
	}

	public static string Exclamationize(string str) {
		// For Spanish, "Hola" becomes "¡Hola!"; for French, the mark follows a non-breaking space.
		return (LocalizationSettings.SelectedLocale.Identifier.Code == "es" ? "¡" : "") + str + GetExclamation();
	}

	public static string Paranthesize(string str) {
		var leftParen = "(";
		var rightParen = ")";
		if (LocalizationSettings.SelectedLocale.Identifier.Code == "zh-Hans" || LocalizationSettings.SelectedLocale.Identifier.Code == "zh-Hant") {
			// Chinese locales use full-width parentheses.
			leftParen = "（";
			rightParen = "）";
		}
		return $"{leftParen}{str}{rightParen}";
	}

	public static string Listify(IEnumerable<string> strs) {
		if (LocalizationSettings.SelectedLocale.Identifier.Code == "es") {
			// Spanish joins items with slashes, Chinese with the enumeration comma, and others
			// with ampersands.
			return string.Join(" / ", strs);
		} else if (LocalizationSettings.SelectedLocale.Identifier.Code == "zh-Hans" || LocalizationSettings.SelectedLocale.Identifier.Code == "zh-Hant") {
			return string.Join("、", strs);
		} else {
			return string.Join(" & ", strs);
		}
	}

	public static string GetExclamation() {
		if (LocalizationSettings.SelectedLocale.Identifier.Code == "zh-Hans" ||
		    LocalizationSettings.SelectedLocale.Identifier.Code == "zh-Hant" ||
		    LocalizationSettings.SelectedLocale.Identifier.Code == "ja") {
			return "！";
		} else if (LocalizationSettings.SelectedLocale.Identifier.Code == "fr") {
			return "\u00A0" + "!";
		} else {
			return "!";
		}
	}

	public static string GetColon() {
		var loc = LocalizationSettings.SelectedLocale.Identifier.Code;
		if (loc == "fr") {
			// French puts a space before the colon.
			return " :";
		} else if (loc == "zh-Hans" || loc == "zh-Hant" || loc == "ja") {
			return "：";
		} else {
			return ":";
		}
	}
}
