/*
 * Turns a BigDecimal into a short display string such as "1.5k" or "1.2万". It finds the largest
 * power-of-ten threshold that is not above the value's magnitude, divides by it, truncates to one
 * decimal and appends that threshold's suffix. Each language's suffix list is built once into a
 * LocaleNumberFormat holding parallel threshold and suffix arrays, and these are kept in a
 * case-insensitive dictionary keyed by language code. FormatBigInteger gets its table through
 * GetActiveLocaleFormat, which uses the code from SetLocaleOverride if one is set and otherwise
 * the Unity Localization selected locale. Any code not in the dictionary gets the English table.
 */
using System.Numerics;
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public static class NumberFormatter
{
    /// <summary>
    /// One row of a locale table: values at or above 10^tenPowerExponent, up to the next row's
    /// threshold, are shown divided by that power with this suffix appended.
    /// </summary>
    private sealed class LocaleNumberFormatData
    {
        public int tenPowerExponent;
        public string suffix;
        public LocaleNumberFormatData(int tenPowerExponent, string suffix)
        {
            this.tenPowerExponent = tenPowerExponent;
            this.suffix = suffix;
        }
    }
    /// <summary>
    /// Lookup form of a locale table: thresholds[i] and suffixes[i] describe the same row.
    /// FindSuffixIndex binary-searches thresholds, so the rows must be in ascending exponent order.
    /// FormatBigInteger reads thresholds[1], so every table needs at least two rows.
    /// </summary>
    private sealed class LocaleNumberFormat
    {
        public readonly string[] suffixes;
        public readonly BigDecimal[] thresholds;

        /// <summary>
        /// Keeps the input list's order. Row 0 should have exponent 0 and an empty suffix, because
        /// FormatBigInteger treats index 0 as the unscaled case.
        /// </summary>
        public LocaleNumberFormat(List<LocaleNumberFormatData> localeNumberFormats)
        {
            suffixes = new string[localeNumberFormats.Count];
            thresholds = new BigDecimal[localeNumberFormats.Count];
            for (var i = 0; i < localeNumberFormats.Count; i++)
            {
                // The power is computed exactly as a BigInteger before being stored as a
                // BigDecimal, so even the 10^64 rows are exact. For example, exponent 6 gives
                // 1,000,000.
                thresholds[i] = BigInteger.Pow(10, localeNumberFormats[i].tenPowerExponent);
                suffixes[i] = localeNumberFormats[i].suffix;
            }
        }
    }
    /// <summary>
    /// Short-scale table: one row every 3 exponents from 10^0 to 10^63, 22 rows in all. Values of
    /// 10^66 and above stay on the last row, so the number part grows past three digits (10^66
    /// gives "1000Vg").
    /// </summary>
    private static readonly List<LocaleNumberFormatData> EnglishData = new List<LocaleNumberFormatData>
    {
        new LocaleNumberFormatData(0, ""),
        new LocaleNumberFormatData(3, "k"),
        new LocaleNumberFormatData(6, "M"),
        new LocaleNumberFormatData(9, "B"),
        new LocaleNumberFormatData(12, "T"),
        new LocaleNumberFormatData(15, "Qa"),
        new LocaleNumberFormatData(18, "Qi"),
        new LocaleNumberFormatData(21, "Sx"),
        new LocaleNumberFormatData(24, "Sp"),
        new LocaleNumberFormatData(27, "Oc"),
        new LocaleNumberFormatData(30, "No"),
        new LocaleNumberFormatData(33, "Dc"),
        new LocaleNumberFormatData(36, "Ud"),
        new LocaleNumberFormatData(39, "Dd"),
        new LocaleNumberFormatData(42, "Td"),
        new LocaleNumberFormatData(45, "Qad"),
        new LocaleNumberFormatData(48, "Qid"),
        new LocaleNumberFormatData(51, "Sxd"),
        new LocaleNumberFormatData(54, "Spd"),
        new LocaleNumberFormatData(57, "Od"),
        new LocaleNumberFormatData(60, "Nd"),
        new LocaleNumberFormatData(63, "Vg"),
    };

    /// <summary>
    /// Same exponents as the English table, but each suffix starts with a non-breaking space so the
    /// number and suffix stay on one line.
    /// </summary>
    private static readonly List<LocaleNumberFormatData> FrenchData = new List<LocaleNumberFormatData>
    {
        new LocaleNumberFormatData(0, ""),
        new LocaleNumberFormatData(3, "\u00A0k"),
        new LocaleNumberFormatData(6, "\u00A0mil"),
        new LocaleNumberFormatData(9, "\u00A0md"),
        new LocaleNumberFormatData(12, "\u00A0Bn"),
        new LocaleNumberFormatData(15, "\u00A0Brd"),
        new LocaleNumberFormatData(18, "\u00A0Tn"),
        new LocaleNumberFormatData(21, "\u00A0Trd"),
        new LocaleNumberFormatData(24, "\u00A0Qan"),
        new LocaleNumberFormatData(27, "\u00A0Qad"),
        new LocaleNumberFormatData(30, "\u00A0Qin"),
        new LocaleNumberFormatData(33, "\u00A0Qid"),
        new LocaleNumberFormatData(36, "\u00A0Sxn"),
        new LocaleNumberFormatData(39, "\u00A0Sxd"),
        new LocaleNumberFormatData(42, "\u00A0Spn"),
        new LocaleNumberFormatData(45, "\u00A0Spd"),
        new LocaleNumberFormatData(48, "\u00A0Ocn"),
        new LocaleNumberFormatData(51, "\u00A0Ocd"),
        new LocaleNumberFormatData(54, "\u00A0Non"),
        new LocaleNumberFormatData(57, "\u00A0Nod"),
        new LocaleNumberFormatData(60, "\u00A0Dcn"),
        new LocaleNumberFormatData(63, "\u00A0Dcd"),
    };

    private static readonly List<LocaleNumberFormatData> GermanData = new List<LocaleNumberFormatData>
    {
        new LocaleNumberFormatData(0, ""),
        new LocaleNumberFormatData(3, "Tsd."),
        new LocaleNumberFormatData(6, "Mio."),
        new LocaleNumberFormatData(9, "Mrd."),
        new LocaleNumberFormatData(12, "Bio."),
        new LocaleNumberFormatData(15, "Brd."),
        new LocaleNumberFormatData(18, "Trio."),
        new LocaleNumberFormatData(21, "Trd."),
        new LocaleNumberFormatData(24, "Qio."),
        new LocaleNumberFormatData(27, "Qrd."),
        new LocaleNumberFormatData(30, "Qnt."),
        new LocaleNumberFormatData(33, "Qtd."),
        new LocaleNumberFormatData(36, "Sxt."),
        new LocaleNumberFormatData(39, "Sxd."),
        new LocaleNumberFormatData(42, "Spn."),
        new LocaleNumberFormatData(45, "Spd."),
        new LocaleNumberFormatData(48, "Okt."),
        new LocaleNumberFormatData(51, "Okd."),
        new LocaleNumberFormatData(54, "Non."),
        new LocaleNumberFormatData(57, "Nod."),
        new LocaleNumberFormatData(60, "Dez."),
        new LocaleNumberFormatData(63, "Ded."),
    };

    private static readonly List<LocaleNumberFormatData> BrazilianPortugueseData = new List<LocaleNumberFormatData>
    {
        new LocaleNumberFormatData(0, ""),
        new LocaleNumberFormatData(3, "mil"),
        new LocaleNumberFormatData(6, "M"),
        new LocaleNumberFormatData(9, "B"),
        new LocaleNumberFormatData(12, "T"),
        new LocaleNumberFormatData(15, "Qa."),
        new LocaleNumberFormatData(18, "Qt."),
        new LocaleNumberFormatData(21, "Sx."),
        new LocaleNumberFormatData(24, "Sp."),
        new LocaleNumberFormatData(27, "Oc."),
        new LocaleNumberFormatData(30, "No."),
        new LocaleNumberFormatData(33, "Dc."),
        new LocaleNumberFormatData(36, "UDc."),
        new LocaleNumberFormatData(39, "DDc."),
        new LocaleNumberFormatData(42, "TDc."),
        new LocaleNumberFormatData(45, "QaDc."),
        new LocaleNumberFormatData(48, "QtDc."),
        new LocaleNumberFormatData(51, "SxDc."),
        new LocaleNumberFormatData(54, "SpDc."),
        new LocaleNumberFormatData(57, "OcDc."),
        new LocaleNumberFormatData(60, "NoDc."),
        new LocaleNumberFormatData(63, "Vg."),
    };

    private static readonly List<LocaleNumberFormatData> RussianData = new List<LocaleNumberFormatData>
    {
		new LocaleNumberFormatData(0, ""),
        new LocaleNumberFormatData(3, "\u00A0тыс."),
        new LocaleNumberFormatData(6, "\u00A0млн."),
        new LocaleNumberFormatData(9, "\u00A0млрд."),
        new LocaleNumberFormatData(12, "\u00A0трлн."),
        new LocaleNumberFormatData(15, "\u00A0квдрн."),
        new LocaleNumberFormatData(18, "\u00A0квнтн."),
        new LocaleNumberFormatData(21, "\u00A0скстн."),
        new LocaleNumberFormatData(24, "\u00A0сптн."),
        new LocaleNumberFormatData(27, "\u00A0октн."),
        new LocaleNumberFormatData(30, "\u00A0нонтн."),
        new LocaleNumberFormatData(33, "\u00A0дцн."),
        new LocaleNumberFormatData(36, "\u00A0ундцн."),
        new LocaleNumberFormatData(39, "\u00A0дуодцн."),
        new LocaleNumberFormatData(42, "\u00A0трдцн."),
        new LocaleNumberFormatData(45, "\u00A0квтрдцн."),
        new LocaleNumberFormatData(48, "\u00A0квндцн."),
        new LocaleNumberFormatData(51, "\u00A0сдцн."),
        new LocaleNumberFormatData(54, "\u00A0спдцн."),
        new LocaleNumberFormatData(57, "\u00A0октдцн."),
        new LocaleNumberFormatData(60, "\u00A0нвдцн."),
        new LocaleNumberFormatData(63, "\u00A0вгнтн."),
    };

    private static readonly List<LocaleNumberFormatData> LatamSpanishData = new List<LocaleNumberFormatData>
    {
        new LocaleNumberFormatData(0, ""),
        new LocaleNumberFormatData(3, "mil"),
        new LocaleNumberFormatData(6, "M"),
        new LocaleNumberFormatData(9, "mM"),
        new LocaleNumberFormatData(12, "B"),
        new LocaleNumberFormatData(15, "mB"),
        new LocaleNumberFormatData(18, "T"),
        new LocaleNumberFormatData(21, "mT"),
        new LocaleNumberFormatData(24, "C"),
        new LocaleNumberFormatData(27, "mC"),
        new LocaleNumberFormatData(30, "Q"),
        new LocaleNumberFormatData(33, "mQ"),
        new LocaleNumberFormatData(36, "Sex"),
        new LocaleNumberFormatData(39, "mSex"),
        new LocaleNumberFormatData(42, "Sep"),
        new LocaleNumberFormatData(45, "mSep"),
        new LocaleNumberFormatData(48, "O"),
        new LocaleNumberFormatData(51, "mO"),
        new LocaleNumberFormatData(54, "N"),
        new LocaleNumberFormatData(57, "mN"),
        new LocaleNumberFormatData(60, "D"),
        new LocaleNumberFormatData(63, "mD"),
    };

    private static readonly List<LocaleNumberFormatData> PolishData = new List<LocaleNumberFormatData>
    {
        new LocaleNumberFormatData(0, ""),
        new LocaleNumberFormatData(3, "tys"),
        new LocaleNumberFormatData(6, "mln"),
        new LocaleNumberFormatData(9, "mld"),
        new LocaleNumberFormatData(12, "bln"),
        new LocaleNumberFormatData(15, "bld"),
        new LocaleNumberFormatData(18, "tln"),
        new LocaleNumberFormatData(21, "tld"),
        new LocaleNumberFormatData(24, "kaln"),
        new LocaleNumberFormatData(27, "kald"),
        new LocaleNumberFormatData(30, "klin"),
        new LocaleNumberFormatData(33, "kild"),
        new LocaleNumberFormatData(36, "skln"),
        new LocaleNumberFormatData(39, "skld"),
        new LocaleNumberFormatData(42, "spln"),
        new LocaleNumberFormatData(45, "spld"),
        new LocaleNumberFormatData(48, "oln"),
        new LocaleNumberFormatData(51, "old"),
        new LocaleNumberFormatData(54, "nln"),
        new LocaleNumberFormatData(57, "nld"),
        new LocaleNumberFormatData(60, "dln"),
        new LocaleNumberFormatData(63, "dld"),
    };

    private static readonly List<LocaleNumberFormatData> TurkishData = new List<LocaleNumberFormatData>
    {
        new LocaleNumberFormatData(0, ""),
        new LocaleNumberFormatData(3, "bin"),
        new LocaleNumberFormatData(6, "Mn"),
        new LocaleNumberFormatData(9, "Mr"),
        new LocaleNumberFormatData(12, "T"),
        new LocaleNumberFormatData(15, "Kt"),
        new LocaleNumberFormatData(18, "Knt"),
        new LocaleNumberFormatData(21, "Sks"),
        new LocaleNumberFormatData(24, "Spt"),
        new LocaleNumberFormatData(27, "Okt"),
        new LocaleNumberFormatData(30, "Non"),
        new LocaleNumberFormatData(33, "Des"),
        new LocaleNumberFormatData(36, "Und"),
        new LocaleNumberFormatData(39, "Dod"),
        new LocaleNumberFormatData(42, "Trd"),
        new LocaleNumberFormatData(45, "Qad"),
        new LocaleNumberFormatData(48, "Qid"),
        new LocaleNumberFormatData(51, "Sxd"),
        new LocaleNumberFormatData(54, "Spd"),
        new LocaleNumberFormatData(57, "Ocd"),
        new LocaleNumberFormatData(60, "Nvd"),
        new LocaleNumberFormatData(63, "Vg"),
    };

    /// <summary>
    /// Uses myriad grouping: a row every 4 exponents up to 10^64, 17 rows in all. Numbers below
    /// 10^4 are printed whole, so 9999 stays "9999" while 12345 becomes "1.2万". The Traditional
    /// Chinese, Japanese and Korean tables follow the same steps.
    /// </summary>
    private static readonly List<LocaleNumberFormatData> SimplifiedChineseData = new List<LocaleNumberFormatData>
    {
        new LocaleNumberFormatData(0, ""),
        new LocaleNumberFormatData(4, "万"),
        new LocaleNumberFormatData(8, "亿"),
        new LocaleNumberFormatData(12, "兆"),
        new LocaleNumberFormatData(16, "京"),
        new LocaleNumberFormatData(20, "垓"),
        new LocaleNumberFormatData(24, "姊"),
        new LocaleNumberFormatData(28, "穰"),
        new LocaleNumberFormatData(32, "沟"),
        new LocaleNumberFormatData(36, "涧"),
        new LocaleNumberFormatData(40, "正"),
        new LocaleNumberFormatData(44, "载"),
        new LocaleNumberFormatData(48, "极"),
        new LocaleNumberFormatData(52, "恒河沙"),
        new LocaleNumberFormatData(56, "阿僧祇"),
        new LocaleNumberFormatData(60, "那由他"),
        new LocaleNumberFormatData(64, "不可思议"),
    };

    private static readonly List<LocaleNumberFormatData> TraditionalChineseData = new List<LocaleNumberFormatData>
    {
        new LocaleNumberFormatData(0, ""),
        new LocaleNumberFormatData(4, "萬"),
        new LocaleNumberFormatData(8, "億"),
        new LocaleNumberFormatData(12, "兆"),
        new LocaleNumberFormatData(16, "京"),
        new LocaleNumberFormatData(20, "垓"),
        new LocaleNumberFormatData(24, "梓"),
        new LocaleNumberFormatData(28, "穰"),
        new LocaleNumberFormatData(32, "溝"),
        new LocaleNumberFormatData(36, "澗"),
        new LocaleNumberFormatData(40, "正"),
        new LocaleNumberFormatData(44, "載"),
        new LocaleNumberFormatData(48, "極"),
        new LocaleNumberFormatData(52, "恆河沙"),
        new LocaleNumberFormatData(56, "阿僧祇"),
        new LocaleNumberFormatData(60, "那由他"),
        new LocaleNumberFormatData(64, "不可思議"),
    };

    private static readonly List<LocaleNumberFormatData> JapaneseData = new List<LocaleNumberFormatData>
    {
        new LocaleNumberFormatData(0, ""),
        new LocaleNumberFormatData(4, "万"),
        new LocaleNumberFormatData(8, "億"),
        new LocaleNumberFormatData(12, "兆"),
        new LocaleNumberFormatData(16, "京"),
        new LocaleNumberFormatData(20, "垓"),
        new LocaleNumberFormatData(24, "ジョ"),
        new LocaleNumberFormatData(28, "穣"),
        new LocaleNumberFormatData(32, "溝"),
        new LocaleNumberFormatData(36, "澗"),
        new LocaleNumberFormatData(40, "正"),
        new LocaleNumberFormatData(44, "載"),
        new LocaleNumberFormatData(48, "極"),
        new LocaleNumberFormatData(52, "恒河沙"),
        new LocaleNumberFormatData(56, "阿僧祇"),
        new LocaleNumberFormatData(60, "那由他"),
        new LocaleNumberFormatData(64, "不可思議"),
    };

    private static readonly List<LocaleNumberFormatData> KoreanData = new List<LocaleNumberFormatData>
    {
        new LocaleNumberFormatData(0, ""),
        new LocaleNumberFormatData(4, "만"),
        new LocaleNumberFormatData(8, "억"),
        new LocaleNumberFormatData(12, "조"),
        new LocaleNumberFormatData(16, "경"),
        new LocaleNumberFormatData(20, "해"),
        new LocaleNumberFormatData(24, "자"),
        new LocaleNumberFormatData(28, "양"),
        new LocaleNumberFormatData(32, "구"),
        new LocaleNumberFormatData(36, "간"),
        new LocaleNumberFormatData(40, "정"),
        new LocaleNumberFormatData(44, "재"),
        new LocaleNumberFormatData(48, "극"),
        new LocaleNumberFormatData(52, "항하사"),
        new LocaleNumberFormatData(56, "아승기"),
        new LocaleNumberFormatData(60, "나유타"),
        new LocaleNumberFormatData(64, "불가사의"),
    };

    /// <summary>
    /// Static initializers run in textual order, so every data list must be declared above this
    /// line and above LocaleFormats. Otherwise the LocaleNumberFormat constructor would receive a
    /// null list.
    /// </summary>
    private static readonly LocaleNumberFormat DefaultFormat = new LocaleNumberFormat(EnglishData);

    /// <summary>
    /// Keys are compared ignoring case, so "zh-hans" produced by SetLocaleOverride still finds
    /// "zh-Hans". Matching is on the whole code, so a regional code such as "fr-CA" matches no key
    /// and GetActiveLocaleFormat falls back to English. The "en" entry is the same instance as
    /// DefaultFormat.
    /// </summary>
    private static readonly Dictionary<string, LocaleNumberFormat> LocaleFormats =
        new Dictionary<string, LocaleNumberFormat>(StringComparer.OrdinalIgnoreCase)
        {
            { "en", DefaultFormat },
            { "fr", new LocaleNumberFormat(FrenchData) },
            { "de", new LocaleNumberFormat(GermanData) },
            { "pt", new LocaleNumberFormat(BrazilianPortugueseData) },
            { "ru", new LocaleNumberFormat(RussianData) },
            { "es", new LocaleNumberFormat(LatamSpanishData) },
            { "pl", new LocaleNumberFormat(PolishData) },
            { "tr", new LocaleNumberFormat(TurkishData) },
            { "zh-Hans", new LocaleNumberFormat(SimplifiedChineseData) },
            { "zh-Hant", new LocaleNumberFormat(TraditionalChineseData) },
            { "ja", new LocaleNumberFormat(JapaneseData) },
            { "ko", new LocaleNumberFormat(KoreanData) }
        };

    /// <summary>
    /// Static state read by every FormatBigInteger call. When non-null, it takes priority over the
    /// Unity-selected locale.
    /// </summary>
    private static string localeOverrideCode;

    public static void SetLocaleOverride(string localeCode)
    {
        // Null or empty clears the override, so the selected locale is used again. Lowercasing is
        // harmless because the dictionary ignores case.
        localeOverrideCode = string.IsNullOrEmpty(localeCode) ? null : localeCode.ToLowerInvariant();
    }

    /// <summary>
    /// Returns a new list of the table's suffixes in threshold order, including the empty first
    /// entry. Unlike formatting, this indexes the dictionary directly: an unknown code throws
    /// KeyNotFoundException instead of falling back to English, and a null code throws.
    /// </summary>
    public static List<string> GetAllPossiblePostfixes(string langCode)
    {
        return LocaleFormats[langCode].suffixes.ToList();
    }

    /// <summary>
    /// Shortens a value for display by truncating, never rounding. With the English table, 1999
    /// gives "1.9k", -1500 gives "-1.5k" and 5,000,000 gives "5M".
    /// </summary>
    public static string FormatBigInteger(BigDecimal n)
    {
        // Any value strictly between -1 and 1 prints as "0" without a sign, so -0.5 gives "0".
        // This also ensures the unscaled branch below never formats a zero, which "#" would render
        // as an empty string.
        if (n == 0 || (n < 1 && n > -1))
        {
            return "0";
        }

        // The locale is resolved on every call, so a locale change or override takes effect on the
        // next call without any cache to clear.
        var activeLocale = GetActiveLocaleFormat();
        var negative = n < 0;
        var absValue = BigDecimal.Abs(n);

        // Below the first non-empty threshold (10^3 for most tables, 10^4 for the myriad tables)
        // the whole number is printed with no suffix. For example, 999.9 truncates to 999 and
        // gives "999".
        if (absValue < activeLocale.thresholds[1])
        {
            return (negative ? "-" : "") + TruncateFloat((double)absValue, 0).ToString("#") +
                   activeLocale.suffixes[0];
        }

        // From here on the index is at least 1, because absValue is at or above thresholds[1].
        var index = FindSuffixIndex(absValue, activeLocale.thresholds);
        var divisor = activeLocale.thresholds[index];
        var num = absValue / divisor;

        // Example with the English table and 1,234,567: index 2 (10^6), num 1.234567, truncated to
        // 1.2, output "1.2M". Only the magnitude goes through TruncateFloat, and the sign is added
        // back in front.
        return (negative ? "-" : "") + TruncateFloat((double)num, 1).ToString("#.#") + activeLocale.suffixes[index];
    }

    /// <summary>
    /// Binary search for the last index whose threshold is less than or equal to value. thresholds
    /// must be sorted ascending.
    /// </summary>
    private static int FindSuffixIndex(BigDecimal value, BigDecimal[] thresholds)
    {
        var left = 0;
        var right = thresholds.Length - 1;

        // When the loop ends, left is the first index whose threshold exceeds value and right is
        // one less. Trace for 5,000,000 with the English table: middle 10 too high (right 9),
        // middle 4 too high (right 3), middle 1 fits (left 2), middle 2 fits (left 3), middle 3
        // too high (right 2). The result is 2, for "M".
        while (left <= right)
        {
            var middle = (left + right) / 2;

            if (thresholds[middle] <= value)
            {
                left = middle + 1;
            }
            else
            {
                right = middle - 1;
            }
        }

        // right is -1 only when value is below thresholds[0] (1), which the caller has already
        // ruled out. The clamp also keeps a value above the last threshold on the last row.
        return Mathf.Clamp(right, 0, thresholds.Length - 1);
    }

    /// <summary>
    /// Returns the English table for any code not in LocaleFormats, so formatting never fails
    /// because of an unsupported language.
    /// </summary>
    private static LocaleNumberFormat GetActiveLocaleFormat()
    {
        var code = GetCurrentLocaleCode();

        if (!LocaleFormats.ContainsKey(code))
        {
            return DefaultFormat;
        }

        return LocaleFormats[code];
    }

    private static string GetCurrentLocaleCode()
    {
        // An override set through SetLocaleOverride wins over the Unity locale.
        if (!string.IsNullOrEmpty(localeOverrideCode))
        {
            return localeOverrideCode;
        }

        // If reading the selected locale throws, for instance when SelectedLocale is null, the
        // code falls back to "en". A failure here therefore gives English suffixes instead of an
        // exception.
        try
        {
            LocaleIdentifier localeIdentifier = LocalizationSettings.SelectedLocale.Identifier;
            return localeIdentifier.Code;
        }
        catch (Exception)
        {
            return "en";
        }
    }

    /// <summary>
    /// Cuts value down to the given number of decimals by flooring. This equals truncation only for
    /// non-negative input, which is why callers pass magnitudes. For example, 1.99 with decimals 1
    /// gives floor(19.9) / 10 = 1.9.
    /// </summary>
    private static double TruncateFloat(double value, int decimals)
    {
        // A negative decimal count is treated as 0, so the result is the whole-number floor.
        if (decimals < 0)
        {
            decimals = 0;
        }
        // Mathf.Pow returns a float, which is widened to double for the multiply and the divide.
        var factor = Mathf.Pow(10, decimals);
        return Math.Floor(value * factor) / factor;
    }
}
