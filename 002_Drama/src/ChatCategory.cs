/// <summary>
/// Chat kinds numbered 0 to 3; Max, 4, equals their count.
/// </summary>
public enum ChatCategory
{
    SYSTEM,
    Channel,
    All,
    Alliance,
    Max,
}
