using UnityEngine.Localization.Settings;

public class RomanConverter
{
    private static readonly string[] Digits =
    {
        "零","一","二","三","四","五","六","七","八","九"
    };
    
    private static string ToChinese(int n)
    {
        // Helper to check if string ends with the character "零"
        bool EndsWithZero(System.Text.StringBuilder sb)
        {
            return sb.Length > 0 && sb[sb.Length - 1] == '零';
        }

        if (n < 0 || n > 9999)
        {
            return n.ToString();
        }

        if (n == 0)
        {
            return "零";
        }

        int qian = n / 1000;
        int bai = (n % 1000) / 100;
        int shi = (n % 100) / 10;
        int ge = n % 10;

        var sb = new System.Text.StringBuilder();
        // Generate thousands
        if (qian > 0)
        {
            sb.Append(Digits[qian]).Append("千");
        }
        // Generate hundreds
        if (bai > 0)
        {
            sb.Append(Digits[bai]).Append("百");
        }
        else if (qian > 0)
        {
            // If thousands > 0 but hundreds == 0, we need to check tens or ones
            if (shi > 0 || ge > 0)
            {
                // Only add "零" if the string hasn't already ended with it
                if(!EndsWithZero(sb))
                {
                    sb.Append("零");
                }
            }
        }

        // Generate tens
        if (shi > 0)
        {
            // Typical Chinese style: "十五 (15)" instead of "一十五"
            if (shi == 1 && qian == 0 && bai == 0)
            {
                sb.Append("十");
            }
            else
            {
                sb.Append(Digits[shi]).Append("十");
            }
        }
        else if (ge > 0)
        {
            if (bai > 0 || qian > 0)
            {
                 // Only add "零" if the string hasn't already ended with it
                 if(!EndsWithZero(sb))
                 {
                     sb.Append("零");
                 }
            }
        }

        // Generate ones
        if (ge > 0)
        {
            sb.Append(Digits[ge]);
        }

        return sb.ToString();
    }
    
    public static string ToRoman(int number)
    {
        if (LocalizationSettings.SelectedLocale.Identifier.Code == "zh-Hans" || LocalizationSettings.SelectedLocale.Identifier.Code == "zh-Hant")
        {
            return "·" + ToChinese(number);
        }
        
        if(number < 1) throw new System.ArgumentOutOfRangeException(nameof(number), "Input must be 1+");   
        
        if(number > 3999) {
            return number.ToString();
        }
        string[] thousands = {"", "M", "MM", "MMM"};
        string[] hundreds = {"", "C", "CC", "CCC", "CD", "D", "DC", "DCC", "DCCC", "CM"};
        string[] tens = {"", "X", "XX", "XXX", "XL", "L", "LX", "LXX", "LXXX", "XC"};
        string[] ones = {"", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX"};
        return thousands[number / 1000] + 
               hundreds[(number % 1000) / 100] + 
               tens[(number % 100) / 10] + 
               ones[number % 10];
    }
}
