/// <summary>
/// Enumerates payout object kinds; None is first, so it is the zero default.
/// </summary>
public enum PayoutObjectType
{
    None,
    Globe,
    Mask,
    JackInABox,
    Birdhouse,
    Horn,
    Planetarium,
    Monkey,
    Darts,
    Confetti,
    CrystalBall
}
