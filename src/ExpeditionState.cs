/// <summary>
/// Expedition lifecycle: ready, on an expedition, then completed and awaiting a claim.
/// </summary>
public enum ExpeditionState
{
    Ready,
    OnExpedition,
    CompletedAndAwaitingClaim
}
