/// <summary>
/// Empty joker of type None with no rarity. Its name and tooltip are empty strings with no
/// localization lookup. It keeps no state, and hands score through the base evaluation without ever
/// triggering.
/// </summary>
public class NoopJoker : BaseJoker<JokerNoData>
{
    public NoopJoker() : base(JokerType.None, JokerGeneralType.None, CardRarity.None, "", "")
    {
        
    }

    public override string GetLocalizedName(IDataStoreJokerStoredData storedData)
    {
        return "";
    }

    public override string GetLocalizedTooltipText(IDataStoreJokerStoredData storedData)
    {
        return "";
    }

    public override IDataStoreJokerStoredData CreateData()
    {
        return new JokerNoData();
    }
}
