/*
 * Checks the localization table and switching languages. The first test scans the game's source
 * text with regular expressions for every key the code can ask for, adds keys built from enum
 * names, and requires each one in the English table. It then runs the game's own text builders for
 * every enum value and rejects any "No translation found" result. Other tests check argument
 * filling, French number formats, listeners and punctuation, and that the chosen language comes
 * back from PlayerPrefs after the engine is reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using Xunit;

public class LocalizationTests : GameTest {
    /// <summary>
    /// Captures, without its quotes, a quoted upper-case key made of underscore-joined parts that
    /// starts with a letter: "UPGRADE_AUTOBONUS_TOOLTIP" matches, while "Main" or "_X" do not.
    /// </summary>
    const string Key = "\"([A-Z][A-Z0-9]*(?:_[A-Z0-9]+)*)\"";

    // Walks up from the test build's folder, then (for builds with --artifacts-path elsewhere) from this file's.
    static string SrcFolder([CallerFilePath] string thisFile = "") {
        // The test build's folder is tried first, then this source file's folder as given by
        // CallerFilePath; the first ancestor holding src/Game.csproj wins.
        foreach (var start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(thisFile) })
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) return Path.Combine(d.FullName, "src");
        throw new DirectoryNotFoundException("src/Game.csproj not found above " + AppContext.BaseDirectory);
    }

    /// <summary>
    /// Puts an underscore wherever a lower-case letter or digit meets an upper-case one, then
    /// upper-cases it: HandMultiplierRare becomes HAND_MULTIPLIER_RARE. Runs of capitals stay
    /// joined, so XPBoost becomes XPBOOST.
    /// </summary>
    static string Snake(object name) => Regex.Replace(name.ToString(), "(?<=[a-z0-9])(?=[A-Z])", "_").ToUpperInvariant();

    [Fact]
    public void EveryKeyTheCodeAsksForIsInTheTable() {
        var src = SrcFolder();
        var table = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(src, "Localization", "Main.en.json")));
        var keys = new HashSet<string>();
        foreach (var file in Directory.GetFiles(src, "*.cs")) {
            // Lines holding only a comment are blanked, so keys named in comments are not
            // collected; a comment after code on the same line is kept.
            var text = Regex.Replace(File.ReadAllText(file), @"^\s*//.*$", "", RegexOptions.Multiline);
            // literal keys: GetLocalizedString[Object]("KEY" ...) and new LocalizedString("Main", "KEY")
            foreach (Match m in Regex.Matches(text, @"(?:GetLocalizedString(?:Object)?\(\s*|new\s+LocalizedString\(\s*""Main""\s*,\s*)" + Key))
                keys.Add(m.Groups[1].Value);
            // a file that passes a key held in a variable, switch, helper or list: all its key-shaped literals
            if (Regex.IsMatch(text, @"GetLocalizedString(?:Object)?\(\s*[^""\s)]"))
                foreach (Match m in Regex.Matches(text, Key)) keys.Add(m.Groups[1].Value);
        }
        // joker name/tooltip keys given to the joker constructors
        foreach (Match m in Regex.Matches(File.ReadAllText(Path.Combine(src, "Jokers.cs")), Key)) keys.Add(m.Groups[1].Value);
        // keys the host gives the scene's StaticTextLocalizers and other data
        foreach (var file in Directory.GetFiles(Path.Combine(src, "..", "host"), "*.cs"))
            foreach (Match m in Regex.Matches(File.ReadAllText(file), @"ocalizationKey\s*=\s*" + Key)) keys.Add(m.Groups[1].Value);
        // keys the scene data holds, built from the enums
        foreach (var b in Enum.GetValues<BuffType>()) { keys.Add($"BUFF_{Snake(b)}_NAME"); keys.Add($"BUFF_{Snake(b)}_DESCRIPTION"); }
        foreach (var c in Enum.GetValues<CardPowerType>().Where(c => c != CardPowerType.None)) keys.Add($"CARD_POWER_TYPE_{Snake(c)}");
        // A floor on the count catches a scan that found almost nothing, which would let the next
        // check pass with nothing to check.
        Assert.True(keys.Count > 400, $"scan found only {keys.Count} keys");
        // Comparing with an empty array makes a failure print the missing keys, sorted.
        Assert.Equal(new string[0], keys.Where(k => !table.ContainsKey(k)).OrderBy(k => k));

        // the keys the game builds at run time, through the game's own code for every enum value
        var texts = new List<string>();
        // These keys are put together at run time, so the game's own builders are called instead
        // of scanning for them; tooltip(1) renders level 1.
        foreach (var u in Upgrades.GetUpgrades()) { texts.Add(u.name.GetLocalizedString()); texts.Add(u.tooltip(1)); }
        texts.AddRange(Enum.GetValues<HandType>().Select(HandEvaluator.ToHumanString));
        texts.AddRange(Enum.GetValues<CardRarity>().Select(CardData.RarityToText));
        foreach (var q in Enum.GetValues<QuestObjectiveType>()) {
            // Progress 1 of 3 gives each objective type both a pre-accept text and a progress text
            // to render.
            var d = new QuestObjectiveDefinition { questObjectiveType = q, amountRequired = 3 };
            texts.Add(d.ToPreAcceptString()); texts.Add(d.ToProgressString(1));
        }
        Assert.Equal(new string[0], texts.Where(t => t.StartsWith("No translation found")));
    }

    [Fact]
    public void UpgradeTooltipAndSettingsLabelShowTheirArguments() {
        // The tooltip at level 2 shows 20%. The next two lines pass the argument by position as a
        // string, then by name through an anonymous object.
        Assert.Equal("Automatic flips of this hand earn 20% more.", Upgrades.Get(UpgradeKey.AutoBonus).tooltip(2));
        Assert.Equal("Automatic flips of this hand earn 70% more.", LocalizationHelper.GetLocalizedString("UPGRADE_AUTOBONUS_TOOLTIP", "70"));
        Assert.Equal("Sound effects: 40%", LocalizationHelper.GetLocalizedString("SETTINGS_SFX_VOLUME_LABEL", new { percent = 40 }));
    }

    [Fact]
    public void SwitchingToFrenchChangesFormatsAndFiresListeners() {
        // Clearing the override lets number formats follow the selected locale, which the later
        // comparison of 1234567890 depends on.
        NumberFormatter.SetLocaleOverride(null);
        Assert.Equal("en", LocalizationSettings.SelectedLocale.Identifier.Code);
        var number = NumberFormatter.FormatBigInteger(1234567890);
        Assert.Equal("Wow!", LocalizationHelper.Exclamationize("Wow"));
        var changes = new List<string>();
        LocalizationSettings.SelectedLocaleChanged += l => changes.Add(l.Identifier.Code);
        var label = LocalizationHelper.GetLocalizedStringObject("SETTINGS_SFX_VOLUME_LABEL", new { percent = 5 });
        var shown = new List<string>();
        // The label reports its current text as soon as a listener attaches, so shown already
        // holds the English text before any switch.
        label.StringChanged += shown.Add;
        Assert.Equal(new[] { "Sound effects: 5%" }, shown);

        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales.Single(l => l.Identifier.Code == "fr");
        // Choosing French a second time must fire nothing more: changes stays at one "fr", and the
        // label gets exactly one new string.
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales.Single(l => l.Identifier.Code == "fr");

        Assert.Equal(new[] { "fr" }, changes);
        Assert.Equal(2, shown.Count);
        Assert.NotEqual(number, NumberFormatter.FormatBigInteger(1234567890));
        Assert.Equal("Wow\u00A0!", LocalizationHelper.Exclamationize("Wow"));
        Assert.Equal(" :", LocalizationHelper.GetColon());
    }

    [Fact]
    public void LanguageSettingSurvivesARestart() {
        Assert.Equal("en", LocalizationSettings.SelectedLocale.Identifier.Code);
        var locales = LocalizationSettings.AvailableLocales.Locales;
        // The slider's value is an index into the available locales; the converter turns it into
        // the code stored under locale_str.
        var slider = new UnityEvent<float>();
        // the language setting as SettingsController registers it
        new Setting<string, float> {
            key = "locale_str",
            defaultValue = "en",
            onChangedOrLoaded = code => LocalizationSettings.SelectedLocale = locales.First(l => l.Identifier.Code == code),
            converter = index => locales[(int)index].Identifier.Code,
            eventToListenTo = slider
        }.Register();
        slider.Invoke(locales.FindIndex(l => l.Identifier.Code == "fr"));
        Assert.Equal("fr", LocalizationSettings.SelectedLocale.Identifier.Code);
        // Saving writes the choice out, so it outlives Engine.Reset; after the reset French must
        // come back without the setting being registered again.
        PlayerPrefs.Save();

        Engine.Reset();

        Assert.Equal("fr", PlayerPrefs.GetString("locale_str"));
        Assert.Equal("fr", LocalizationSettings.SelectedLocale.Identifier.Code);
    }
}
