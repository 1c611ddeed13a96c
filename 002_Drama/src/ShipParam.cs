/// <summary>
/// Battle values of a ship: the HP summed from its facilities.
/// </summary>
[System.Serializable]
public class ShipParam
{
	public int hp;
	public int max_hp;
}
