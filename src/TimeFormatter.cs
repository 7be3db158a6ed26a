/*
 * Turns second counts into display text using unit suffixes chosen by the selected Unity locale.
 * The locale code is looked up in a case-insensitive table, and codes not in the table fall back
 * to the h/m/s default. FormatTime builds a compact hours, minutes and seconds string.
 * FormatTimeAsColonSeparated gives fixed days:hours:minutes:seconds, and GetAllLocalizedPostfixes
 * returns one locale's suffixes.
 */
using System;
using System.Collections.Generic;

public class TimeFormatter
{
    /// <summary>
    /// Buffer shared by every FormatTime call. Each call clears it before adding parts and joins it
    /// before returning.
    /// </summary>
    private static readonly List<string> parts = new List<string>();
    
    public static string GetSecondsChar()
{
    var locale = GetActiveLocaleFormat();
    return locale.seconds;
}

private sealed class LocaleTimeFormat
{
    public readonly string hours;
    public readonly string minutes;
    public readonly string seconds;
    /// <summary>
    /// Placed between parts. The Chinese, Japanese and Korean entries use an empty string, so their
    /// parts join with no separator.
    /// </summary>
    public readonly string concatenator;

    public LocaleTimeFormat(string hours, string minutes, string seconds, string concatenator = ", ")
    {
        this.hours = hours;
        this.minutes = minutes;
        this.seconds = seconds;
        this.concatenator = concatenator;
    }
}
    private static readonly LocaleTimeFormat DefaultFormat = new LocaleTimeFormat("h", "m", "s");

    /// <summary>
    /// Keys match ignoring case, so "EN" finds "en". A code with a region such as "en-US" is not a
    /// key and gets DefaultFormat.
    /// </summary>
    private static readonly Dictionary<string, LocaleTimeFormat> LocaleFormats =
    new Dictionary<string, LocaleTimeFormat>(StringComparer.OrdinalIgnoreCase)
    {
        { "en",     DefaultFormat },
        { "fr",     new LocaleTimeFormat("h", "m", "s") },
        { "de",     new LocaleTimeFormat("h", "m", "s") },
        { "pt",     new LocaleTimeFormat("h", "m", "s") },
        { "ru",     new LocaleTimeFormat("ч", "м", "c") },
        { "es",     new LocaleTimeFormat("h", "m", "s") },
        { "pl",     new LocaleTimeFormat("g", "m", "s") },
        { "tr",     new LocaleTimeFormat("sa", "dk", "sn") },
        { "zh-Hans", new LocaleTimeFormat("时", "分", "秒", "") },
        { "zh-Hant", new LocaleTimeFormat("時", "分", "秒", "") },
        { "ja",     new LocaleTimeFormat("時", "分", "秒", "") },
        { "ko",     new LocaleTimeFormat("시", "분", "초", "") }
    };

    public static List<string> GetAllLocalizedPostfixes(string localeCode)
    {
        // The indexer throws KeyNotFoundException for a code missing from the table, unlike the
        // fallback used when formatting. Suffixes come back in seconds, minutes, hours order.
        var locale = LocaleFormats[localeCode];
        List<string> res = new List<string>();
        res.Add(locale.seconds);
        res.Add(locale.minutes);
        res.Add(locale.hours);
        return res;
    }
    public static string FormatTime(double seconds)
    {
        var locale = GetActiveLocaleFormat();
        // Any value up to and including one second, zero and negatives too, prints as zero
        // seconds.
        if (seconds <= 1)
        {
            return $"0{locale.seconds}";
        }
        
        var timespan = TimeSpan.FromSeconds(seconds);
        parts.Clear();
        // TotalHours folds whole days into hours, and zero minute or second parts are skipped.
        // 90061 seconds gives "25h, 1m, 1s", and fractional seconds are dropped.
        if(timespan.TotalHours >= 1) parts.Add($"{(int)timespan.TotalHours}{locale.hours}");
        if(timespan.Minutes > 0) parts.Add($"{timespan.Minutes}{locale.minutes}");
        if(timespan.Seconds > 0) parts.Add($"{timespan.Seconds}{locale.seconds}");
        return string.Join(locale.concatenator, parts);
    }

    /// <summary>
    /// Unlike FormatTime, days get their own field and zeros are kept: 90061 seconds gives
    /// 01:01:01:01.
    /// </summary>
    public static string FormatTimeAsColonSeparated(double totalSeconds)
    {
        TimeSpan time = TimeSpan.FromSeconds(totalSeconds);

        // Format the days, hours, minutes, and seconds with leading zeros and colons
        return string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}",
            time.Days,
            time.Hours,
            time.Minutes,
            time.Seconds);
    }
    
    // Gets the formatting rules for the actively selected locale
    private static LocaleTimeFormat GetActiveLocaleFormat()
    {
        string currentLocaleCode = GetCurrentLocaleCode();

        if (LocaleFormats.TryGetValue(currentLocaleCode, out var format))
        {
            return format;
        }

        // Fallback if the specific locale is not in our dictionary
        return DefaultFormat;
    }
    
    // Retrieves the ISO language code of the currently active Unity Locale
    private static string GetCurrentLocaleCode()
    {
        // A null SelectedLocale, or any other exception while reading it, falls back to "en".
        try
        {
            var identifier = UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocale.Identifier;
            return identifier.Code; // e.g., "zh-Hans", "en", "ja"
        }
        catch (Exception)
        {
            return "en";
        }
    }
}
