/// <summary>
/// Cost kinds numbered 0 to 7 in order; CP, 0, is the default.
/// </summary>
public enum ConsumeType
{
    CP,
    Gold,
    Food,
    Stamina,
    Time,
    PvPCost,
    GachaPoint,
    DecoPoint,
}
