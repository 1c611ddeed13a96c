/// <summary>
/// Table record of a debug battle formation (BtlShipFormationDebugData.txt): the same columns as
/// BtlShipFormationData, kept in a table of its own; the title's debug battle and the formation
/// editor's "DEBUG DATA" choice read it.
/// </summary>
public class BtlShipFormationDebugData : BtlShipFormationData
{
}
