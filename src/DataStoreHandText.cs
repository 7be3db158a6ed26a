/*
 * Holds the springs and result behind the floating text for a scored hand, and formats that result
 * as hand name, gold gained and multiplier.
 */
using SimpleUnitySprings;

public class DataStoreHandText
{
    public Spring scaleSpring;
    public Spring translateSpring;

    public EvaluationResult result;

    public DataStoreHandText()
    {
        // Arguments follow Create's order of stiffness, damping, mass, epsilon and velocity
        // threshold; translation is damped three times as much as scale.
        scaleSpring = new Spring(0, 0, SpringConfig.Create(600, 20, 1, 0.1f, 0.00001f));
        translateSpring = new Spring(0, 0, SpringConfig.Create(600, 60, 1, 0.1f, 0.00001f));
    }

    public static string GetHandText(DataStoreHand dataStoreHand)
    {
        return GetHandText(dataStoreHand.dataStoreHandText.result); 
    }

    public static string GetHandText(EvaluationResult result)
    {
        return $"{LocalizationHelper.Exclamationize(HandEvaluator.ToHumanString(result.handType))} +{NumberFormatter.FormatBigInteger(result.score)}<sprite name=\"gold\">" + GetMultiplierString(result);
    }

    private static string GetMultiplierString(EvaluationResult result)
    {
        // Multipliers of 1 or less add nothing; x2 prints as is, while x1500 goes through
        // FormatBigInteger.
        if (result.multiplier <= 1)
            return "";

        if (result.multiplier < 1000)
            return " " + LocalizationHelper.Paranthesize(LocalizationHelper.Exclamationize($"x{result.multiplier}"));
        else
            return " " + LocalizationHelper.Paranthesize(LocalizationHelper.Exclamationize($"x{NumberFormatter.FormatBigInteger((BigDecimal)(double)result.multiplier)}"));
    
    }
}
