/// <summary>
/// A row of the placement list: a placement's code name; its button adds that ship.
/// </summary>
public class EditPlacementListPart : EditListPart
{
}
