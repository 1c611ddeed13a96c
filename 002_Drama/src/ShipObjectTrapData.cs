/// <summary>
/// Table record of one facility trap (ShipObjectTrapData.txt): the attack it sets off when an enemy
/// unit comes near.
/// </summary>
public class ShipObjectTrapData : BinaryData
{
	public int attack_id;	// AttackData id
	public float range;	// trigger distance
	public float interval;	// seconds between triggers
	public int count;	// triggers before it is spent, 0 = no limit
}
