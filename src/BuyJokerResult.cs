/// <summary>
/// Outcome of buying a joker: success or one of three failure reasons.
/// </summary>
public enum BuyJokerResult
{
    Success,
    FailHandsFull,
    FailNotEnoughMoney,
    FailInternal
}
