/// <summary>
/// Table record of one ram (ShipObjectRamData.txt): the attack its ship strikes with when it
/// clashes with an enemy ship.
/// </summary>
public class ShipObjectRamData : BinaryData
{
	public int attack;	// AttackData id
	public float interval;	// seconds between strikes
}
