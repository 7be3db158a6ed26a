/// <summary>
/// The four expedition kinds: explore, destroy, merge and upgrade.
/// </summary>
public enum ExpeditionType
{
    Explore,
    Destroy,
    Merge,
    Upgrade
}
