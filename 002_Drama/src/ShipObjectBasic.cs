/// <summary>
/// A basic facility of a ship (one of the _baseobj_0N_ nodes): the core its heroes' ship skills
/// fire from.
/// </summary>
public class ShipObjectBasic : ShipObject
{
	public override bool IsBasicFacility
	{
		get { return true; }
	}
}
