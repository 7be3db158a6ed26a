/// <summary>
/// Six kinds of buff, reported by each buff through its BuffType property.
/// </summary>
public enum BuffType
{
    ArcaneHex,
    BallisticMark,
    CrushingWound,
    IncendiaryBurn,
    FracturingGale,
    CycloneEmpowerment
}
