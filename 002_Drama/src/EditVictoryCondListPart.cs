/// <summary>
/// A row of the victory condition list: one condition's name.
/// </summary>
public class EditVictoryCondListPart : EditListPart
{
}
